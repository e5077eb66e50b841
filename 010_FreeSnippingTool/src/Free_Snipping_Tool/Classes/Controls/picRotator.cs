/*
 * Holds one gTrackBar that fills a 160 by 23 control; no property or event exposes the track bar's
 * value outside the class.
 */
using System.Windows.Forms;
using gTrackBar;

namespace Free_Snipping_Tool.Classes.Controls
{
    public class picRotator : UserControl
    {
        private System.ComponentModel.IContainer components;

        public picRotator()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gTrackBar1 = new gTrackBar.gTrackBar();
            this.SuspendLayout();
            // 
            // gTrackBar1
            // 
            this.gTrackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gTrackBar1.Location = new System.Drawing.Point(0, 0);
            this.gTrackBar1.Name = "gTrackBar1";
            this.gTrackBar1.Size = new System.Drawing.Size(160, 23);
            this.gTrackBar1.TabIndex = 0;
            this.gTrackBar1.Text = "gTrackBar1";
            // 
            // picRotator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gTrackBar1);
            this.Name = "picRotator";
            this.Size = new System.Drawing.Size(160, 23);
            this.ResumeLayout(false);

        }

        private gTrackBar.gTrackBar gTrackBar1;
    }
}

/*
 * Fixed 400 by 360 dialog, centred on screen with no minimize or maximize, that lists library
 * names in a read-only text box filling a group box.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Free_Snipping_Tool.Classes.Settings
{
    public class Opensource : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RichTextBox richTextBox1;

        public Opensource(){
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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.richTextBox1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(384, 321);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Open Source Libraries";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(3, 18);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(378, 300);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "AForge.NET\nActivator\nDocumentFormat.OpenXml\nFFMpegCore\nNHotkey\nNet.Codecrete.QrC" +
    "odeGenerator\nNInisparser\nNLog\nNPOI\nSharpAvi\nWindows\nSixLabors.ImageSharp\ngTrackBar" +
    "\nItext\nInnovaSolutions.ImageSharp.Drawing\nSvg.Net";
            // 
            // Opensource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 321);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(400, 360);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 360);
            this.Name = "Opensource";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Opensource Libraries";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

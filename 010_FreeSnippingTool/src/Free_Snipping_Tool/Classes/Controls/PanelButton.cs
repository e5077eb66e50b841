/*
 * PanelButton is a tile showing an image above a title. Hovering the label tints the panels, and
 * leaving it turns them white again. Clicks on any nested child are raised as the tile's own
 * Click, but only while it has a parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Free_Snipping_Tool.Classes.Controls
{
    public class PanelButton : UserControl
    {
        private Image image;
        private System.ComponentModel.IContainer components;

        public string Title
        {
            set { label1.Text = value; }
            get { return label1.Text; }
        }

        /// <summary>
        /// The image is kept in the field and also shown in pictureBox1.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                pictureBox1.Image = value;
            }
        }
        public PanelButton()
        {
            InitializeComponent();
            // Has to follow InitializeComponent, because it hooks the child controls that call
            // creates.
            WireAllControls(this);
        }

        private void label1_MouseHover(object sender, EventArgs e)
        {
            // Light blue tints across the panels and label, with panel3 acting as an accent line
            // under the title.
            panel1.BackColor = Color.FromArgb(255, 246, 252, 255);
            panel2.BackColor = Color.FromArgb(255, 255, 255, 255);
            panel3.BackColor = Color.FromArgb(255, 185, 227, 253);
            label1.BackColor = Color.FromArgb(255, 246, 252, 255);
        }
        private void label1_MouseLeave(object sender, EventArgs e)
        {
            panel1.BackColor = Color.FromArgb(255, 255, 255, 255);
            panel2.BackColor = Color.FromArgb(255, 255, 255, 255);
            panel3.BackColor = Color.FromArgb(255, 255, 255, 255);
            label1.BackColor = Color.FromArgb(255, 255, 255, 255);
        }
        /// <summary>
        /// Recurses through every nested child, so controls inside panel2 get the handler too.
        /// </summary>
        private void WireAllControls(Control cont)
        {
            foreach (Control ctl in cont.Controls)
            {
                ctl.Click += ctl_Click;
                if (ctl.Controls.Count > 0)
                    WireAllControls(ctl);
            }
        }
        /// <summary>
        /// Calling OnClick raises this control's Click event, so subscribers see clicks on any
        /// child as clicks on the tile.
        /// </summary>
        private void ctl_Click(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                OnClick(e);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelButton));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((global::System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.panel1.Location = new System.Drawing.Point(5, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(82, 107);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Location = new System.Drawing.Point(2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(87, 116);
            this.panel2.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 21);
            this.label1.TabIndex = 4;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label1.MouseHover += new System.EventHandler(this.label1_MouseHover);
            this.label1.MouseLeave += new System.EventHandler(this.label1_MouseLeave);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Location = new System.Drawing.Point(10, 111);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(66, 2);
            this.panel3.TabIndex = 3;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(17, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(52, 80);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // PanelButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(222)))), ((int)(((byte)(235)))));
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "PanelButton";
            this.Size = new System.Drawing.Size(91, 120);
            ((global::System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        private Panel panel1;
        private Panel panel2;
        private Label label1;
        private Panel panel3;
        private PictureBox pictureBox1;
    }
}

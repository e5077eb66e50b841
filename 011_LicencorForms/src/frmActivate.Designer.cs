using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Licencor.Forms
{
	public partial class frmActivate : Form
	{
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose ();
			}

			base.Dispose (disposing);
		}

		void InitializeComponent ()
		{
			this.groupBox1 = new GroupBox ();
			this.linkBuy = new LinkLabel ();
			this.txtProductKey = new TextBox ();
			this.lblMessage = new Label ();
			this.btnActivate = new Button ();
			this.groupBox1.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add (this.linkBuy);
			this.groupBox1.Controls.Add (this.txtProductKey);
			this.groupBox1.Controls.Add (this.lblMessage);
			this.groupBox1.Controls.Add (this.btnActivate);
			this.groupBox1.Dock = DockStyle.Fill;
			this.groupBox1.Location = new Point (10, 10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size (492, 154);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Enter key and click Activate button";
			// 
			// linkBuy
			// 
			this.linkBuy.AutoSize = true;
			this.linkBuy.Location = new Point (9, 37);
			this.linkBuy.Name = "linkBuy";
			this.linkBuy.Size = new Size (152, 17);
			this.linkBuy.TabIndex = 9;
			this.linkBuy.TabStop = true;
			this.linkBuy.Text = "Buy Activation key now";
			this.linkBuy.LinkClicked += new LinkLabelLinkClickedEventHandler (this.linkBuy_LinkClicked);
			// 
			// txtProductKey
			// 
			this.txtProductKey.Font = new Font ("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtProductKey.Location = new Point (11, 62);
			this.txtProductKey.MaxLength = 35;
			this.txtProductKey.Name = "txtProductKey";
			this.txtProductKey.Size = new Size (387, 34);
			this.txtProductKey.TabIndex = 8;
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right));
			this.lblMessage.BackColor = Color.WhiteSmoke;
			this.lblMessage.Location = new Point (11, 106);
			this.lblMessage.Margin = new Padding (4, 0, 4, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size (387, 33);
			this.lblMessage.TabIndex = 7;
			this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// btnActivate
			// 
			this.btnActivate.BackColor = SystemColors.Control;
			this.btnActivate.BackgroundImageLayout = ImageLayout.Stretch;
			this.btnActivate.Location = new Point (404, 62);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new Size (80, 34);
			this.btnActivate.TabIndex = 3;
			this.btnActivate.Text = "Activate";
			this.btnActivate.UseVisualStyleBackColor = false;
			this.btnActivate.Click += new EventHandler (this.btnActivate_Click);
			// 
			// frmActivate
			// 
			this.AutoScaleDimensions = new SizeF (8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size (512, 174);
			this.Controls.Add (this.groupBox1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "frmActivate";
			this.Padding = new Padding (10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Activate";
			this.TopMost = true;
			this.FormClosing += new FormClosingEventHandler (this.frmActivate_FormClosing);
			this.groupBox1.ResumeLayout (false);
			this.groupBox1.PerformLayout ();
			this.ResumeLayout (false);
		}

		private IContainer components;
		private GroupBox groupBox1;
		private LinkLabel linkBuy;
		private TextBox txtProductKey;
		private Label lblMessage;
		private Button btnActivate;
	}
}

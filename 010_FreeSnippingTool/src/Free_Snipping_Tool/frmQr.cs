/*
 * Shows a QR code for a URL passed to the constructor and lets the user save it, copy its image,
 * or copy the URL text. The constructor stores the URL before building the controls. The Load
 * handler encodes that URL into a bitmap in the picture box. The save and copy-image handlers read
 * that bitmap back from the picture box, so they depend on Load having run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QRCoder;

namespace Free_Snipping_Tool
{
    public class frmQR : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnSaveQR;
        private System.Windows.Forms.Button btnCopyQR;
        private System.Windows.Forms.Button btnCopyLink;

        string url = Module.String.Invoke(94);
        public frmQR(string _url)
        {
            // Field initializers run before the constructor body, so the passed URL always
            // replaces the field's initial value.
            url = _url;
            InitializeComponent();
        }

        private void frmQR_Load(object sender, EventArgs e)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q);
            QRCode qrCode = new QRCode(qrCodeData);
            // Each QR module is drawn as 5×5 pixels and false omits the quiet-zone margin, so a
            // 29-module code yields a 145×145 bitmap.
            Bitmap qrCodeImage = qrCode.GetGraphic(5, Color.Black, Color.White, false);
            pictureBox1.Image = qrCodeImage;
        }
        private void btnSaveQR_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = Module.String.Invoke(2214);
            saveDialog.OverwritePrompt = true;
            saveDialog.DefaultExt = Module.String.Invoke(2215);
            saveDialog.FilterIndex = Module.Int.Invoke(1028);
            saveDialog.AddExtension = true;
            saveDialog.RestoreDirectory = true;
            saveDialog.Title = Module.String.Invoke(2216);
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // A name without this suffix (compared case-insensitively) writes nothing, yet any
                // accepted name is saved as PNG.
                if (saveDialog.FileName.EndsWith(Module.String.Invoke(2217), StringComparison.OrdinalIgnoreCase))
                {
                    pictureBox1.Image.Save(saveDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }

        private void btnCopyQR_Click(object sender, EventArgs e)
        {
            Clipboard.SetImage(pictureBox1.Image);
        }

        private void btnCopyLink_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(url);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control positions and sizes come from the form's resources via ApplyResources; this
        /// method also wires the button and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQR));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSaveQR = new System.Windows.Forms.Button();
            this.btnCopyQR = new System.Windows.Forms.Button();
            this.btnCopyLink = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, Module.String.Invoke(2218));
            this.pictureBox1.Name = Module.String.Invoke(2219);
            this.pictureBox1.TabStop = Module.Bool.Invoke(12);
            // 
            // btnSaveQR
            // 
            resources.ApplyResources(this.btnSaveQR, Module.String.Invoke(2220));
            this.btnSaveQR.Name = Module.String.Invoke(2221);
            this.btnSaveQR.UseVisualStyleBackColor = Module.Bool.Invoke(13);
            this.btnSaveQR.Click += new System.EventHandler(this.btnSaveQR_Click);
            // 
            // btnCopyQR
            // 
            resources.ApplyResources(this.btnCopyQR, Module.String.Invoke(2222));
            this.btnCopyQR.Name = Module.String.Invoke(2223);
            this.btnCopyQR.UseVisualStyleBackColor = Module.Bool.Invoke(14);
            this.btnCopyQR.Click += new System.EventHandler(this.btnCopyQR_Click);
            // 
            // btnCopyLink
            // 
            resources.ApplyResources(this.btnCopyLink, Module.String.Invoke(2224));
            this.btnCopyLink.Name = Module.String.Invoke(2225);
            this.btnCopyLink.UseVisualStyleBackColor = Module.Bool.Invoke(15);
            this.btnCopyLink.Click += new System.EventHandler(this.btnCopyLink_Click);
            // 
            // frmQR
            // 
            resources.ApplyResources(this, Module.String.Invoke(2226));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCopyLink);
            this.Controls.Add(this.btnCopyQR);
            this.Controls.Add(this.btnSaveQR);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = Module.Bool.Invoke(16);
            this.Name = Module.String.Invoke(2227);
            this.ShowInTaskbar = Module.Bool.Invoke(17);
            this.Load += new System.EventHandler(this.frmQR_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(Module.Bool.Invoke(18));
            this.PerformLayout();

        }
    }
}

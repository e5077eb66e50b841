using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Free_Snipping_Tool.GUI
{
    public static class CustomMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text, "Free Snipping Tool");
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>
    /// Saves the snip in another image format.
    /// </summary>
    public class frmConvertImage : Form
    {
        private readonly Image image;
        private readonly ComboBox cmbFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 12, Top = 12, Width = 120 };
        private readonly Button btnConvert = new Button { Text = "Save as...", Left = 140, Top = 11, Width = 100 };

        public frmConvertImage(Image image, string link)
        {
            this.image = image;
            Text = "Convert image";
            ClientSize = new Size(252, 44);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            cmbFormat.Items.AddRange(new object[] { "PNG", "JPG", "GIF", "BMP", "TIF" });
            cmbFormat.SelectedIndex = 1;
            btnConvert.Click += btnConvert_Click;
            Controls.Add(cmbFormat);
            Controls.Add(btnConvert);
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            ImageFormat[] formats = { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Bmp, ImageFormat.Tiff };
            string ext = cmbFormat.Text.ToLowerInvariant();
            using (var dialog = new SaveFileDialog { Filter = cmbFormat.Text + " (*." + ext + ")|*." + ext })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                image.Save(dialog.FileName, formats[cmbFormat.SelectedIndex]);
                Close();
            }
        }
    }
}

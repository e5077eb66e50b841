using System.Drawing;
using System.Windows.Forms;

namespace Free_Snipping_Tool
{
    /// <summary>
    /// The collage window: each snip handed to it is added as a picture.
    /// </summary>
    public class frmCreateCollage : Form
    {
        public delegate void AddCollage(string image);

        private readonly FlowLayoutPanel pictures = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };

        public frmCreateCollage()
        {
            Text = "Collage";
            ClientSize = new Size(640, 480);
            Controls.Add(pictures);
        }

        public void AddImage(string image)
        {
            pictures.Controls.Add(new PictureBox { ImageLocation = image, SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(200, 150) });
        }
    }
}

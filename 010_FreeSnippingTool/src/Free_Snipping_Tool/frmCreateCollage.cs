using System.Windows.Forms;

namespace Free_Snipping_Tool
{
    /// <summary>
    /// The collage window, as ProcessAddCollage names it: its form and the delegate that hands it a
    /// snip. Its pictures are added through the hidden lookup (see Module.cs), so the window holds
    /// nothing of its own here.
    /// </summary>
    public class frmCreateCollage : Form
    {
        public delegate void AddCollage(string image);

        public frmCreateCollage()
        {
            Text = "Collage";
        }
    }
}

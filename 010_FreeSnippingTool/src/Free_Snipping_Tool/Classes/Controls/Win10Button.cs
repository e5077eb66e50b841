/*
 * User control with fields for a panel, a picture box and a label; its constructor only calls
 * InitializeComponent.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace Free_Snipping_Tool.Classes.Controls
{
    public partial class Win10Button : UserControl
    {
        private IContainer components;
        private Panel panel1;
        private PictureBox pictureBox1;
        private Label label1;

        public Win10Button()
        {
            InitializeComponent();
        }
    }
}

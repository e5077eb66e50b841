/*
 * Attaches a tooltip with the given message to a button, but only when the showtips user setting
 * is true.
 */
using System.Windows.Forms;
using ToolTip = System.Windows.Forms.ToolTip;

namespace Free_Snipping_Tool.Classes
{
    public static class Tooltipp
    {
       
        public static void Show(string title, string message , Button button)
        {
            if (Properties.Settings.Default.showtips)
            {
                // Each call builds a new ToolTip component.
                ToolTip ToolTip1 = new ToolTip();
                ToolTip1.SetToolTip(button, message);
            }
        }
    }
}

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Free_Snipping_Tool.Library;

namespace Free_Snipping_Tool.Classes.Controls
{
    /// <summary>
    /// The window messages and hit-test answers the clip-art control handles.
    /// </summary>
    public static class WM
    {
        public const int PAINT = 0x000F;
        public const int ERASEBKGND = 0x0014;
        public const int NCHITTEST = 0x0084;
        public const int PRINT = 0x0317;
        public const int PRINTCLIENT = 0x0318;
        public const int OFFSETWINDOWORG = 0x0400 + 1;
        public const int HTCLIENT = 1;
        public const int HTCAPTION = 2;
        public const int HTLEFT = 10;
        public const int HTRIGHT = 11;
        public const int HTTOPLEFT = 13;
        public const int HTTOPRIGHT = 14;
        public const int HTBOTTOMLEFT = 16;
        public const int HTBOTTOMRIGHT = 17;
    }

    public static class LayeredWindowDrawingExtension
    {
        public const int PRF_CLIENT = 0x04;
        public const int PRF_CHILDREN = 0x10;
        public const int WS_EX_LAYERED = 0x80000;

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return SendMessage(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam);
        }

        /// <summary>
        /// Moves the clip art one step down in its parent's drawing order.
        /// </summary>
        public static void ShiftClipartDown(Control clipart)
        {
            Control parent = clipart.Parent;
            if (parent == null)
                return;
            int index = parent.Controls.GetChildIndex(clipart);
            if (index < parent.Controls.Count - 1)
                parent.Controls.SetChildIndex(clipart, index + 1);
        }
    }

    /// <summary>
    /// What a press on the editor canvas does.
    /// </summary>
    public enum InteractionModes
    {
        Draw,
        Clipart,
        Add
    }

    public static class ImageGenerator
    {
        /// <summary>
        /// Returns the bitmap with the title, subject and comment written into its properties
        /// (EXIF image description, artist and user comment).
        /// </summary>
        public static Image QuickWrite(Bitmap bitmap, string title, string subject, string comment)
        {
            MetadataExtensions.SetText(bitmap, 0x010E, title);
            MetadataExtensions.SetText(bitmap, 0x013B, subject);
            MetadataExtensions.SetText(bitmap, 0x9286, comment);
            return bitmap;
        }
    }
}

/*
 * Win32 entry points for a screen copy, a monitor's DPI and the foreground window's title. A
 * screen copy follows the usual GDI order: get the desktop window's DC, create a compatible memory
 * DC and bitmap, select the bitmap in and BitBlt into it, then select the old object back and free
 * everything with DeleteObject, DeleteDC and ReleaseDC.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

public static partial class MainApp {

    /// <summary>
    /// The Win32 functions the host calls: the screen copy for screenshots (user32/gdi32), the
    /// per-monitor DPI (shcore) and the foreground window's title (user32), as Windows documents
    /// them.
    /// </summary>
    internal static class Native {

        [DllImport("user32.dll")]
        internal static extern nint GetDesktopWindow();

        [DllImport("user32.dll")]
        internal static extern nint GetWindowDC(nint hWnd);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(nint hWnd, nint hDC);

        [DllImport("gdi32.dll")]
        internal static extern nint CreateCompatibleDC(nint hdc);

        /// <summary>
        /// Pass the window DC here, not the memory DC: a new memory DC holds a one-pixel monochrome
        /// bitmap, so a bitmap compatible with it would be monochrome.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern nint CreateCompatibleBitmap(nint hdc, int cx, int cy);

        /// <summary>
        /// Returns the object it replaces, which must be selected back before the bitmap can be
        /// deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern nint SelectObject(nint hdc, nint h);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool BitBlt(nint hdc, int x, int y, int cx, int cy, nint hdcSrc, int x1, int y1, System.Drawing.CopyPixelOperation rop);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(nint ho);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteDC(nint hdc);

        /// <summary>dwFlags 0 is MONITOR_DEFAULTTONULL.</summary>
        [DllImport("user32.dll")]
        internal static extern nint MonitorFromPoint(System.Drawing.Point pt, uint dwFlags);

        /// <summary>dpiType 0 is MDT_EFFECTIVE_DPI. Windows 8.1 and later.</summary>
        [DllImport("shcore.dll")]
        internal static extern int GetDpiForMonitor(nint hmonitor, int dpiType, ref uint dpiX, ref uint dpiY);

        [DllImport("user32.dll")]
        internal static extern nint GetForegroundWindow();

        /// <summary>
        /// The count leaves out the terminating null, so the buffer for GetWindowText needs this
        /// length plus one.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetWindowTextLength(nint hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetWindowText(nint hWnd, StringBuilder lpString, int nMaxCount);
    }
}

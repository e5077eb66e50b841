/*
 * Computes where to place a window of a given size next to the Windows notification area. The tray
 * window is found by its shell class names and its rectangle is measured. The quadrant of the
 * screen holding the tray's centre picks a corner and an anchor point beside the tray. GetPosition
 * then offsets the window from that anchor by its size times the monitor's DPI scale, keeps it on
 * the tray's screen, and returns coordinates divided back by the scale.
 */
#nullable enable

using System;
using System.Drawing;
using System.Windows.Forms;

namespace util
{
    class Tray
    {
        private enum placement
        {
            TOPLEFT,
            TOPRIGHT,
            BOTTOMLEFT,
            BOTTOMRIGHT
        }

        private struct position
        {
            public int x;
            public int y;
            public placement placement;

            public override string ToString()
            {
                return $"(x={x},y={this.y},p={this.placement})";
            }
        }

        // calc left/top position relative to tray icon (if visible)
        public static void GetPosition(int width, int height, out int r_left, out int r_top)
        {
            // The anchor and corner come first because both the monitor lookup and the direction
            // of the size offset depend on them.
            var trayRelPos = GetTrayRelativePos();

            System.Windows.Forms.Screen scr = Screen.FromPoint(new Point(trayRelPos.x, trayRelPos.y));
            
            // The code treats width and height as unscaled units, while tray and screen
            // coordinates are scaled, so sizes are multiplied by these factors before being
            // compared with the bounds.
            GetDpiScale(scr, out double dsx, out double dsy);

            // Every placement value has a case below, so these -1 starting values are always
            // overwritten.
            double left = -1;
            double top = -1;

            // For right-hand corners the window's right edge lands on the anchor; e.g. anchor x
            // 1900, width 300, scale 1.25 gives left 1525. Bottom corners do the same vertically
            // with height.
            switch (trayRelPos.placement)
            {
                case placement.TOPLEFT:
                    left = trayRelPos.x;
                    top = trayRelPos.y;
                    break;
                case placement.TOPRIGHT:
                    left = trayRelPos.x - width * dsx;
                    top = trayRelPos.y;
                    break;
                case placement.BOTTOMLEFT:
                    left = trayRelPos.x;
                    top = trayRelPos.y - height * dsy;
                    break;
                case placement.BOTTOMRIGHT:
                    left = trayRelPos.x - width * dsx;
                    top = trayRelPos.y - height * dsy;
                    break;
            }
            //output in normal coordinates (divide by Dpi scale)
            r_left = (int)(Math.Max(scr.Bounds.Left, Math.Min(left, 
                scr.Bounds.Left + scr.Bounds.Width - width * dsx)) / dsx);

            // The position is clamped to the screen's right and bottom edges and never past its
            // left and top edges, then divided back by the scale; e.g. top 900 at scale 1.5 gives 600.
            r_top = (int)(Math.Max(scr.Bounds.Top, Math.Min(top, 
                scr.Bounds.Top + scr.Bounds.Height - height * dsy)) / dsy);
        }

        // get system tray handle
        private static IntPtr GetTrayHandle()
        {
            // The tray area is looked up as the "TrayNotifyWnd" child of the "Shell_TrayWnd"
            // taskbar window, and a zero handle is returned when the taskbar is not found.
            var shell = winapi.FindWindow("Shell_TrayWnd", null);
            if (shell.Equals(IntPtr.Zero))
            {
                return IntPtr.Zero;
            }
            return winapi.FindWindowEx(shell, IntPtr.Zero, "TrayNotifyWnd", null);
        }

        // get windows tray rectangle
        private static Rectangle GetTrayRectangle()
        {
            winapi.GetWindowRect(GetTrayHandle(), out var trayrect);
            // Right and bottom are counted as inclusive here, so left 1500 and right 1919 give a
            // width of 420.
            return new Rectangle(
                new Point(trayrect.left, trayrect.top),
                new Size(trayrect.right - trayrect.left + 1, trayrect.bottom - trayrect.top + 1));
        }

        // return tray position and on which corner of the screen it's placed
        private static position GetTrayRelativePos()
        {
            //first get the whole rectangle of tray
            Rectangle rectTray = GetTrayRectangle();

            // This centre point decides both which monitor the tray is on and which quadrant of
            // that monitor it sits in.
            Point centerTray = new(rectTray.X + rectTray.Width / 2, rectTray.Y + rectTray.Height / 2);

            Screen screenTray = Screen.FromPoint(centerTray);

            int x = 0;
            int y = 0;

            placement placementTray = placement.BOTTOMRIGHT;

            // A tray wider than tall is treated as lying in a horizontal taskbar at the top or
            // bottom; otherwise it is treated as lying in a vertical taskbar at a side.
            bool horizMode = rectTray.Width > rectTray.Height;

            var centerScreen = new Point(screenTray.Bounds.X + screenTray.Bounds.Width / 2, screenTray.Bounds.Y + screenTray.Bounds.Height / 2);

            // Each axis is compared with the screen centre; e.g. on a 1920x1080 screen the centre
            // is (960,540), so a tray centred at (1800,1060) gives BOTTOMRIGHT.
            placementTray = (centerTray.X < centerScreen.X)
                ? (centerTray.Y < centerScreen.Y ? placement.TOPLEFT : placement.BOTTOMLEFT)
                : (centerTray.Y < centerScreen.Y ? placement.TOPRIGHT : placement.BOTTOMRIGHT);

            // In horizontal mode x is the tray's centre and y is the tray edge facing the middle
            // of the screen; in vertical mode y is the centre and x is the inner edge.
            switch (placementTray)
            {
                case placement.TOPLEFT:
                    x = horizMode ? centerTray.X : rectTray.X + rectTray.Width;
                    y = horizMode ? rectTray.Y + rectTray.Height : centerTray.Y;
                    break;
                case placement.TOPRIGHT:
                    x = horizMode ? centerTray.X : rectTray.X;
                    y = horizMode ? rectTray.Y + rectTray.Height : centerTray.Y;
                    break;
                case placement.BOTTOMLEFT:
                    x = horizMode ? centerTray.X : rectTray.X + rectTray.Width;
                    y = horizMode ? rectTray.Y : centerTray.Y;
                    break;
                case placement.BOTTOMRIGHT:
                    x = horizMode ? centerTray.X : rectTray.X;
                    y = horizMode ? rectTray.Y : centerTray.Y;
                    break;
            }

            return new position() {x = x, y = y, placement = placementTray};
        }

        // get screen Dpi scale
        private static void GetDpiScale(Screen scr, out double dsx, out double dsy)
        {
            // Starting at 1 means a failed DPI query leaves the coordinates unscaled.
            dsx = 1;
            dsy = 1;

            try
            {
                // The monitor is looked up from a point one pixel inside the screen's top-left
                // corner, so it belongs to this screen.
                winapi.GetDpiForMonitor(winapi.MonitorFromPoint(new Point(scr.Bounds.Left + 1, scr.Bounds.Top + 1), 2), 0, out uint dpix, out uint dpiy);

                // 96 DPI counts as scale 1, so 144 DPI gives 1.5.
                dsx = dpix / 96.0;
                dsy = dpiy / 96.0;
            }
            catch
            {
            }
        }
    }
}

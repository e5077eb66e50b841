// Stand-in for the outside library `DesktopCaptureCS` (no registry serves it). The drawing program
// (007) only creates a DesktopCapture for its companion-app bridge and calls none of its members,
// so this holds the constructor alone.
namespace DesktopCaptureCS
{
    public class DesktopCapture
    {
        public DesktopCapture()
        {
        }
    }
}

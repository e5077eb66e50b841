/*
 * Declares a display-affinity enum nested in the partial CPtoWPF class, with explicit numeric
 * values on the later members.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.FSharp.Core;
using System.IO;
using System.Windows.Interop;
using System.Windows.Forms;
using Path = System.Windows.Shapes.Path;
using static CrossPlatformUIWin.Utils;

namespace CrossPlatformUIWin;

public static partial class CPtoWPF
{
    public enum DWAffinity {
        /// <summary>
        /// No initializer, so its value is 0.
        /// </summary>
        WDA_NONE,
        WDA_MONITOR = 0x00000001,
        /// <summary>
        /// 0x11 also has the 0x1 bit set, so a bitwise test for WDA_MONITOR matches this too.
        /// </summary>
        WDA_EXCLUDEFROMCAPTURE = 0x00000011,

    }

}

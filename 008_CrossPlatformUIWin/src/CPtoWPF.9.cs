using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CrossPlatformUI.Internal;
using Microsoft.FSharp.Core;
using b.m;
using System.IO;
using System.Windows.Interop;
using System.Windows.Forms;
using Path = System.Windows.Shapes.Path;
using static CrossPlatformUI.Win.Utils;

namespace CrossPlatformUI.Win;

public static partial class CPtoWPF
{
    /// <summary>
    /// Values match the Win32 WDA_* display affinity constants, so they must keep these numbers.
    /// </summary>
    public enum DWAffinity {
        WDA_NONE,
        WDA_MONITOR = 0x00000001,
        WDA_EXCLUDEFROMCAPTURE = 0x00000011,

    }

}

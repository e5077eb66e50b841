/*
 * Converts colors between System.Drawing and WPF types, and exposes a cached F# function that
 * builds WPF brushes from System.Drawing colors.
 */
using Microsoft.FSharp.Core;
using System.Windows.Media;

namespace CrossPlatformUIWin;
public static class Utils
{
    /// <summary>
    /// Built once, so every colToBrush read returns this same function; each call makes a new
    /// opaque brush and drops the input alpha.
    /// </summary>
    private static readonly FSharpFunc<System.Drawing.Color, SolidColorBrush> colorToBrushConverter = FSharpFunc<System.Drawing.Color, SolidColorBrush>.FromConverter((System.Drawing.Color x) => new SolidColorBrush(System.Windows.Media.Color.FromRgb(x.R, x.G, x.B)));

    public static System.Windows.Media.Color toWPFCol(System.Drawing.Color col) => System.Windows.Media.Color.FromRgb(col.R, col.G, col.B);
    /// <summary>
    /// Alpha is fixed at 255, so a WPF color with A=128 comes back fully opaque.
    /// </summary>
    public static System.Drawing.Color toFormsCol(System.Windows.Media.Color col) => System.Drawing.Color.FromArgb(255, col.R, col.G, col.B);
    public static FSharpFunc<System.Drawing.Color, SolidColorBrush> colToBrush => colorToBrushConverter;
}

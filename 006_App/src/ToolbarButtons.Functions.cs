using System;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;

// The pen-size dots of the toolbar's size menu: dotSize gives the dot's diameter for a size
// index (0 = very small .. 4 = very large) and dotBitmaps draws its four button states through
// the host's dot drawer (image size, dot diameter, dot colour, background colour).
public static partial class ToolbarButtons
{
    internal static double dotSize(int index)
    {
        return 2.0 + index * 3.0;
    }

    internal static Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> dotBitmaps<NativeBitmapImage>(FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> dotDrawer, double size, bool forMenu)
    {
        Color background = forMenu ? Colors.darkGray : Colors.transparent;
        BitmapImage<NativeBitmapImage> draw(Color dot, Color back) => dotDrawer.Invoke(new Tuple<int, double, Color, Color>(30, size, dot, back));
        return new Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>(
            draw(Colors.black, background),
            draw(Colors.darkGray, Colors.gray),
            draw(Colors.white, Colors.darkGray),
            draw(Colors.white, Colors.cyan));
    }
}

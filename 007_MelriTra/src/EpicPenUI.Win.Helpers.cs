using System;
using System.Windows.Forms;
using Microsoft.FSharp.Core;

public static partial class EpicPenUI
{
  /// <summary>
  /// Loads a tray icon (.ico) embedded in the program under the given name.
  /// </summary>
  internal static System.Drawing.Icon loadTrayIcon(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars, string name)
  {
    System.Reflection.Assembly assembly = typeof(EpicPenUI).Assembly;
    string resourceName = Array.Find(assembly.GetManifestResourceNames(), s => s.EndsWith("." + name + ".ico", StringComparison.Ordinal));
    if (resourceName == null)
      throw new System.IO.FileNotFoundException("Embedded tray icon not found", name + ".ico");
    using (System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName))
    {
      return new System.Drawing.Icon(stream);
    }
  }

  /// <summary>
  /// Draws a square image of the given size with a centred dot of the given diameter (both in
  /// device-independent units, multiplied by scale for the pixels) on a background colour, as
  /// the toolbar's pen-size buttons show it.
  /// </summary>
  internal static System.Windows.Media.Imaging.BitmapImage drawDotImage(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars, int size, double diameter, CrossPlatformUI.Color background, CrossPlatformUI.Color dot, int scale)
  {
    int pixels = size * scale;
    System.Windows.Media.DrawingVisual visual = new System.Windows.Media.DrawingVisual();
    using (System.Windows.Media.DrawingContext context = visual.RenderOpen())
    {
      context.DrawRectangle(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(background.A, background.R, background.G, background.B)), null, new System.Windows.Rect(0.0, 0.0, pixels, pixels));
      double radius = diameter * scale / 2.0;
      context.DrawEllipse(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(dot.A, dot.R, dot.G, dot.B)), null, new System.Windows.Point(pixels / 2.0, pixels / 2.0), radius, radius);
    }
    System.Windows.Media.Imaging.RenderTargetBitmap bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(pixels, pixels, 96.0, 96.0, System.Windows.Media.PixelFormats.Pbgra32);
    bitmap.Render(visual);
    System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
    System.IO.MemoryStream stream = new System.IO.MemoryStream();
    encoder.Save(stream);
    stream.Position = 0L;
    return pars.imageFormatConverter.Invoke(new Tuple<string, System.IO.Stream>("dot.png", stream));
  }

  /// <summary>
  /// A key's name as the toolbar's tooltips and the settings panel show it.
  /// </summary>
  internal sealed partial class KeyToStringConverter
  {
    public override string Invoke(Keys key)
    {
      switch (key)
      {
        case Keys.Control:
        case Keys.ControlKey:
        case Keys.LControlKey:
        case Keys.RControlKey:
          return "Ctrl";
        case Keys.Shift:
        case Keys.ShiftKey:
        case Keys.LShiftKey:
        case Keys.RShiftKey:
          return "Shift";
        case Keys.Alt:
        case Keys.Menu:
        case Keys.LMenu:
        case Keys.RMenu:
          return "Alt";
        case Keys.LWin:
        case Keys.RWin:
          return "Win";
        case Keys.OemMinus:
          return "-";
        case Keys.Oemplus:
          return "=";
        case Keys.OemOpenBrackets:
          return "[";
        case Keys.OemCloseBrackets:
          return "]";
        case Keys.OemBackslash:
          return "\\";
        case Keys.OemPeriod:
          return ".";
        case Keys.Oemcomma:
          return ",";
        case Keys.OemSemicolon:
          return ";";
      }
      if (key >= Keys.D0 && key <= Keys.D9)
        return ((int)(key - Keys.D0)).ToString();
      if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
        return "Num " + (int)(key - Keys.NumPad0);
      return key.ToString();
    }
  }

  /// <summary>
  /// The toolbar's openURL: opens the address in the user's browser.
  /// </summary>
  internal sealed partial class OpenURLInBrowser
  {
    public override Unit Invoke(string url)
    {
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
      return null;
    }
  }

  /// <summary>
  /// Asks where to save a screenshot (title and file-type label given) and opens that file for
  /// writing. None when the user cancels; the error text when the file cannot be opened.
  /// </summary>
  internal sealed partial class ScreenshotSaveDialog
  {
    public override FSharpOption<FSharpResult<System.IO.FileStream, string>> Invoke(Tuple<string, string> t)
    {
      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        dialog.Title = t.Item1;
        dialog.Filter = t.Item2 + "|*.png";
        dialog.DefaultExt = "png";
        dialog.FileName = "Screenshot " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + ".png";
        if (dialog.ShowDialog() != DialogResult.OK)
          return null;
        try
        {
          return FSharpOption<FSharpResult<System.IO.FileStream, string>>.Some(FSharpResult<System.IO.FileStream, string>.NewOk(new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write)));
        }
        catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
        {
          return FSharpOption<FSharpResult<System.IO.FileStream, string>>.Some(FSharpResult<System.IO.FileStream, string>.NewError(e.Message));
        }
      }
    }
  }
}

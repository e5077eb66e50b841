/*
 * Connects a WPF Window to shared reactive state once the window loads or gets its native handle.
 * Screen-edge distances go into win.screenEdgeDist, container width, height and opacity drive the
 * window, activation feeds win.active, and win.clickThrough switches a native extended-style bit.
 * Each subscription is prepended to the caller's dispList ref so it can be disposed later. The
 * other helpers wrap window actions as F# unit functions, which toAction turns into an Action.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static EpicPenCommonUtils.Utils;

namespace CrossPlatformUIWin
{
  public static partial class CPtoWPF
  {
    /// <summary>
    /// The subscriptions are created only inside the Loaded handler, so the list returned here is
    /// dispList.contents as it stood when this method ran.
    /// </summary>
    public static FSharpList<IDisposable> afterLoaded(Window window, FSharpRef<FSharpList<IDisposable>> dispList, BehaviorSubject<double> osRecomendedUIScale)
    {
      window.Loaded += (sender, _arg10) =>
      {
        IObservable<Tuple<double, double, double, double, string>> screenDist = screenEdgeDist(osRecomendedUIScale, window);
        IDisposable val1 = robustSubscribe(FSharpFunc<Tuple<double, double, double, double, string>, Unit>.FromConverter(new Converter<Tuple<double, double, double, double, string>, Unit>(dist => { win.screenEdgeDist.OnNext(FSharpOption<Tuple<double, double, double, double, string>>.Some(dist)); return null; })), screenDist);
        dispList.contents = FSharpList<IDisposable>.Cons(val1, dispList.contents);
        IDisposable val2 = robustSubscribe(FSharpFunc<FSharpOption<double>, Unit>.FromConverter(new Converter<FSharpOption<double>, Unit>(w =>
        {
          // A null option is F# None and leaves the width unchanged. DistinctUntilChanged above
          // skips repeated equal widths.
          if (w != null) { window.Width = w.Value; return null; }
          else { return null; }
        })), container.width.DistinctUntilChanged());
        dispList.contents = FSharpList<IDisposable>.Cons(val2, dispList.contents);
        IDisposable val3 = robustSubscribe(FSharpFunc<FSharpOption<double>, Unit>.FromConverter(new Converter<FSharpOption<double>, Unit>(h =>
        {
          if (h != null) { window.Height = h.Value; return null; }
          else { return null; }
        })), container.height.DistinctUntilChanged());
        dispList.contents = FSharpList<IDisposable>.Cons(val3, dispList.contents);
      };
      return dispList.contents;
    }

    public static FSharpList<IDisposable> opacitySubscribe(Window window, FSharpRef<FSharpList<IDisposable>> dispList)
    {
      window.Loaded += (sender, _arg11) =>
      {
        // The opacity value is read when the dispatcher runs this action, not when Loaded is
        // raised.
        DispatcherOperation operation = window.Dispatcher.InvokeAsync(new Action(() => { window.Opacity = container.opacity.Value; }));
      };
      window.Activated += (sender, _arg12) => { win.active.OnNext(true); };
      window.Deactivated += (sender, _arg13) => { win.active.OnNext(false); };
      FSharpRef<FSharpOption<FSharpFunc<Tuple<IntPtr, int, int>, int>>> setWindowLong = new FSharpRef<FSharpOption<FSharpFunc<Tuple<IntPtr, int, int>, int>>>(null);
      FSharpRef<FSharpOption<int>> extendedStyle = new FSharpRef<FSharpOption<int>>(null);
      window.SourceInitialized += (sender, _arg14) =>
      {
        // A pointer size of 8 bytes means a 64-bit process, which needs the Ptr variants of the
        // window-long calls.
        bool is64Bit = Marshal.SizeOf(typeof(IntPtr)) == 8;
        // The handle exists from SourceInitialized on, which is why this setup runs here and not
        // in the constructor.
        IntPtr hwnd = (new WindowInteropHelper(window)).Handle;
        // -20 is GWL_EXSTYLE. The extended style is captured once, here, and every later change is
        // built from this baseline.
        if (is64Bit)
        { setWindowLong.contents = FSharpOption<FSharpFunc<Tuple<IntPtr, int, int>, int>>.Some(FSharpFunc<Tuple<IntPtr, int, int>, int>.FromConverter(new Converter<Tuple<IntPtr, int, int>, int>(tupledArg => { return SetWindowLongPtr(tupledArg.Item1, tupledArg.Item2, tupledArg.Item3); }))); extendedStyle.contents = FSharpOption<int>.Some(GetWindowLongPtr(hwnd, -20)); }
        else
        { setWindowLong.contents = FSharpOption<FSharpFunc<Tuple<IntPtr, int, int>, int>>.Some(FSharpFunc<Tuple<IntPtr, int, int>, int>.FromConverter(new Converter<Tuple<IntPtr, int, int>, int>(tupledArg => { return SetWindowLong(tupledArg.Item1, tupledArg.Item2, tupledArg.Item3); }))); extendedStyle.contents = FSharpOption<int>.Some(GetWindowLong(hwnd, -20)); }
        // On true, 32 (WS_EX_TRANSPARENT) is ORed into the captured style. On false, the captured
        // style is written back unchanged, so click-through turns off again.
        IDisposable val1 = robustSubscribe(FSharpFunc<bool, Unit>.FromConverter(new Converter<bool, Unit>(_arg3 =>
        {
          FSharpOption<FSharpFunc<Tuple<IntPtr, int, int>, int>> setWindowLongA = setWindowLong.contents;
          // setWindowLong is assigned just before this subscription is made, so this empty branch
          // only covers a None value.
          if (setWindowLongA == null) { }
          else
          {
            FSharpFunc<Tuple<IntPtr, int, int>, int> setWindowLongB = setWindowLongA.Value;
            int result = setWindowLongB.Invoke(new Tuple<IntPtr, int, int>(hwnd, -20, _arg3 ? extendedStyle.contents.Value | 32 : extendedStyle.contents.Value | 0));
          }
          return null;
        })), win.clickThrough);
        dispList.contents = FSharpList<IDisposable>.Cons(val1, dispList.contents);
      };
      return dispList.contents;
    }

    public static FSharpFunc<Unit, Unit> activateWindow(Window window)
    {
      return FSharpFunc<Unit, Unit>.FromConverter(new Converter<Unit, Unit>(x => { bool activated = window.Activate(); return null; }));
    }

    public static FSharpFunc<Unit, Unit> refreshTopmost(Window window)
    {
      return FSharpFunc<Unit, Unit>.FromConverter(new Converter<Unit, Unit>(_arg15 =>
      {
        // In off mode the topmost flag is left alone. Otherwise it is switched from false to true
        // so that Windows re-applies topmost ordering.
        if (win.topMostMode.Value.IsOffMode) { return null; }
        else { window.Topmost = false; window.Topmost = true; return null; }
      }));
    }

    public static FSharpFunc<Unit, Unit> endHandler(Window window)
    {
      return FSharpFunc<Unit, Unit>.FromConverter(new Converter<Unit, Unit>(unitVar => { window.Close(); return null; }));
    }

    public static Action toAction(FSharpFunc<Unit, Unit> func)
    {
      // null is the runtime value of F# unit.
      return new Action(() => { func.Invoke(null); });
    }
  }
}

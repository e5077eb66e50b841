/*
 * Small F# function objects used by a toolbar window. Two forward a whiteboard mode into the tools
 * view model's ask subject, but only while its asw flag is true. One maps a boolean to 178 or 208,
 * and two paint the palette and current-colour rectangles from view-model colours. A rectangle's
 * MouseDown and MouseEnter events become F# observables whose handlers push OtherButton into a
 * pressed or hovered subject and call air, and a matching add, remove and delegate-factory set
 * does the same plumbing for the window's Closing event. Four-integer tuples are formatted into a
 * trace line, and a disposer and a shared reference to a list of disposables round it out.
 */
using Microsoft.FSharp.Core;

public static partial class EpicPenUI {
  internal sealed partial class gw : Microsoft.FSharp.Core.FSharpFunc<Unit, Unit> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal gw(ViewModel.ahm.ToolsViewModel toolsViewModel) {
      this.toolsViewModel = toolsViewModel;
    }

    public override Unit Invoke(Unit unitVar0) {
      // The switch to Black happens only when toolsViewModel.asw.Value is true; otherwise nothing
      // is sent. Both branches return null, which is how F# represents the unit value.
      if (toolsViewModel.asw.Value) {
        toolsViewModel.ask.OnNext(ViewModel.ahm.WhiteboardMode.Black);
        return null;
      } else {
        return null;
      }
    }
  }

  /// <summary>
  /// Maps a boolean flag to a fixed double: true gives 178.0 and false gives 178.0 + 30.0 = 208.0,
  /// so the false case is always exactly 30 larger.
  /// </summary>
  [System.Serializable]
  internal sealed class gx : Microsoft.FSharp.Core.FSharpFunc<bool, double> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal gx() {
    }

    public override double Invoke(bool hidePro) {
      if (hidePro) {
        return 178.0;
      } else {
        return 178.0 + 30.0;
      }
    }
  }

  /// <summary>
  /// Uses the same gate as gw but forwards whatever whiteboard mode it receives instead of a fixed
  /// Black. When asw.Value is false the mode is dropped, not kept for later.
  /// </summary>
  [System.Serializable]
  internal sealed class gy : Microsoft.FSharp.Core.FSharpFunc<ViewModel.ahm.WhiteboardMode, Unit> {
    public ViewModel.ahm.ToolsViewModel toolsViewModel;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal gy(ViewModel.ahm.ToolsViewModel toolsViewModel) {
      this.toolsViewModel = toolsViewModel;
    }

    public override Unit Invoke(ViewModel.ahm.WhiteboardMode wbm) {
      if (toolsViewModel.asw.Value) {
        toolsViewModel.ask.OnNext(wbm);
        return null;
      } else {
        return null;
      }
    }
  }

  /// <summary>
  /// Applies a four-colour palette to the window's four palette rectangles in tuple order: Item1
  /// goes to palletButton1 through Item4 to palletButton4.
  /// </summary>
  [System.Serializable]
  internal sealed class gz : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<ViewModel.ahm.Color, ViewModel.ahm.Color, ViewModel.ahm.Color, ViewModel.ahm.Color>, Unit> {
    public EpicPenUI.ToolBarWindow toolBarWindow;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal gz(EpicPenUI.ToolBarWindow toolBarWindow) {
      this.toolBarWindow = toolBarWindow;
    }

    public override Unit Invoke(System.Tuple<ViewModel.ahm.Color, ViewModel.ahm.Color, ViewModel.ahm.Color, ViewModel.ahm.Color> tupledArg) {
      ViewModel.ahm.Color color1 = tupledArg.Item1;
      ViewModel.ahm.Color color2 = tupledArg.Item2;
      ViewModel.ahm.Color color3 = tupledArg.Item3;
      ViewModel.ahm.Color color4 = tupledArg.Item4;
      // Each colour's aru, arv and arw are passed as the red, green and blue bytes of
      // Color.FromRgb, which yields a fully opaque colour. A fresh SolidColorBrush is built for
      // every button on every call.
      toolBarWindow.palletButton1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(color1.aru, color1.arv, color1.arw));
      toolBarWindow.palletButton2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(color2.aru, color2.arv, color2.arw));
      toolBarWindow.palletButton3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(color3.aru, color3.arv, color3.arw));
      toolBarWindow.palletButton4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(color4.aru, color4.arv, color4.arw));
      return null;
    }
  }

  /// <summary>
  /// Repaints currentColorRect with one view-model colour, using the same aru, arv, arw to red,
  /// green, blue mapping as gz.
  /// </summary>
  [System.Serializable]
  internal sealed class ha : Microsoft.FSharp.Core.FSharpFunc<ViewModel.ahm.Color, Unit> {
    public EpicPenUI.ToolBarWindow toolBarWindow;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal ha(EpicPenUI.ToolBarWindow toolBarWindow) {
      this.toolBarWindow = toolBarWindow;
    }

    public override Unit Invoke(ViewModel.ahm.Color col) {
      toolBarWindow.currentColorRect.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(col.aru, col.arv, col.arw));
      return null;
    }
  }

  /// <summary>
  /// Add handler for the rectangle's MouseDown event, given as the first argument to CreateEvent in
  /// hl. Its remove counterpart hc must target the same rectangle so that unsubscribing detaches
  /// the delegate that was attached.
  /// </summary>
  [System.Serializable]
  internal sealed class hb : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Unit> {
    public System.Windows.Shapes.Rectangle rect;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hb(System.Windows.Shapes.Rectangle rect) {
      this.rect = rect;
    }

    public override Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
      rect.MouseDown += eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Remove counterpart of hb, detaching a MouseDown delegate from the same rectangle.
  /// </summary>
  [System.Serializable]
  internal sealed class hc : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Unit> {
    public System.Windows.Shapes.Rectangle rect;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hc(System.Windows.Shapes.Rectangle rect) {
      this.rect = rect;
    }

    public override Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
      rect.MouseDown -= eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Adapts a curried F# callback, taking the sender and then MouseButtonEventArgs, to the
  /// two-argument shape that MouseButtonEventHandler requires. The factory he creates one of these
  /// for each delegate it builds.
  /// </summary>
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Closure), System.Runtime.CompilerServices.SpecialName, System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class hd {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Unit>> callback;

    public hd(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Unit>> callback) {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, System.Windows.Input.MouseButtonEventArgs delegateArg1) {
      // InvokeFast supplies both arguments in one call. This avoids building an intermediate
      // partially applied function when the callback supports two-argument invocation; otherwise
      // it applies them one at a time.
      Microsoft.FSharp.Core.FSharpFunc<object, System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Delegate factory passed to CreateEvent. It turns the callback supplied by the F# event
  /// machinery into a real MouseButtonEventHandler whose target is a new hd instance.
  /// </summary>
  [System.Serializable]
  internal sealed class he : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Unit>>, System.Windows.Input.MouseButtonEventHandler> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal he() {
    }

    public override System.Windows.Input.MouseButtonEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Unit>> callback) {
      return new System.Windows.Input.MouseButtonEventHandler(new EpicPenUI.hd(callback).Invoke);
    }
  }

  /// <summary>
  /// Observer for one rectangle's MouseDown events, built once per rectangle in hl. It holds that
  /// rectangle along with the shared tools view model and pressed subject.
  /// </summary>
  [System.Serializable]
  internal sealed class hf : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Unit> {
    public ViewModel.ahm.ToolsViewModel toolsViewModel;
    public System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonPressed;
    public System.Windows.Shapes.Rectangle rect;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hf(ViewModel.ahm.ToolsViewModel toolsViewModel, System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonPressed, System.Windows.Shapes.Rectangle rect) {
      this.toolsViewModel = toolsViewModel;
      this.buttonPressed = buttonPressed;
      this.rect = rect;
    }

    public override Unit Invoke(System.Windows.Input.MouseButtonEventArgs args) {
      // OtherButton is published before air is called, so subscribers to buttonPressed, which
      // Subject runs synchronously, see the press first. The event arguments are never read, so
      // any mouse button triggers this.
      this.buttonPressed.OnNext(ToolbarButtons.MenuButtons.OtherButton);
      EpicPenUI.air(this.toolsViewModel, this.rect);
      return null;
    }
  }

  /// <summary>
  /// Add handler for the rectangle's MouseEnter event. Together with hh it is used in hl's second
  /// CreateEvent call.
  /// </summary>
  [System.Serializable]
  internal sealed class hg : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventHandler, Unit> {
    public System.Windows.Shapes.Rectangle rect;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hg(System.Windows.Shapes.Rectangle rect) {
      this.rect = rect;
    }

    public override Unit Invoke(System.Windows.Input.MouseEventHandler eventDelegate) {
      rect.MouseEnter += eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Remove counterpart of hg, detaching a MouseEnter delegate from the same rectangle.
  /// </summary>
  [System.Serializable]
  internal sealed class hh : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventHandler, Unit> {
    public System.Windows.Shapes.Rectangle rect;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hh(System.Windows.Shapes.Rectangle rect) {
      this.rect = rect;
    }

    public override Unit Invoke(System.Windows.Input.MouseEventHandler eventDelegate) {
      rect.MouseEnter -= eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Same adapter as hd but for MouseEventArgs, giving the shape MouseEventHandler needs for
  /// MouseEnter.
  /// </summary>
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Closure), System.Runtime.CompilerServices.SpecialName, System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class hi {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventArgs, Unit>> callback;

    public hi(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventArgs, Unit>> callback) {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, System.Windows.Input.MouseEventArgs delegateArg1) {
      Microsoft.FSharp.Core.FSharpFunc<object, System.Windows.Input.MouseEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Delegate factory for the MouseEnter event, wrapping each callback in a new hi.
  /// </summary>
  [System.Serializable]
  internal sealed class hj : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventArgs, Unit>>, System.Windows.Input.MouseEventHandler> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal hj() {
    }

    public override System.Windows.Input.MouseEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventArgs, Unit>> callback) {
      return new System.Windows.Input.MouseEventHandler(new EpicPenUI.hi(callback).Invoke);
    }
  }

  /// <summary>
  /// Observer for MouseEnter on one rectangle. Every entry is reported as a hover, and an entry
  /// made while the left button is held also counts as a press.
  /// </summary>
  [System.Serializable]
  internal sealed class hk : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseEventArgs, Unit> {
    public ViewModel.ahm.ToolsViewModel toolsViewModel;
    public System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonHovered;
    public System.Windows.Shapes.Rectangle rect;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hk(ViewModel.ahm.ToolsViewModel toolsViewModel, System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonHovered, System.Windows.Shapes.Rectangle rect) {
      this.toolsViewModel = toolsViewModel;
      this.buttonHovered = buttonHovered;
      this.rect = rect;
    }

    public override Unit Invoke(System.Windows.Input.MouseEventArgs e) {
      this.buttonHovered.OnNext(ToolbarButtons.MenuButtons.OtherButton);
      // Checking LeftButton lets a drag call air for each rectangle entered. For example, pressing
      // on one rectangle and sliding onto a second runs air for the first through hf and for the
      // second here. On this path buttonPressed is not signalled; only buttonHovered is.
      if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed) {
        EpicPenUI.air(this.toolsViewModel, this.rect);
        return null;
      } else {
        return null;
      }
    }
  }

  /// <summary>
  /// Wires one rectangle into the shared subjects. Call it once per rectangle: every call builds
  /// and subscribes a fresh pair of events, so wiring the same rectangle twice makes each press and
  /// hover fire twice.
  /// </summary>
  [System.Serializable]
  internal sealed class hl : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Shapes.Rectangle, Unit> {
    public ViewModel.ahm.ToolsViewModel toolsViewModel;
    public System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonPressed;
    public System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonHovered;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hl(ViewModel.ahm.ToolsViewModel toolsViewModel, System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonPressed, System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons> buttonHovered) {
      this.toolsViewModel = toolsViewModel;
      this.buttonPressed = buttonPressed;
      this.buttonHovered = buttonHovered;
    }

    public override Unit Invoke(System.Windows.Shapes.Rectangle rect) {
      // CreateEvent takes the add handler, the remove handler and the delegate factory and yields
      // an F# event. AddToObservable then subscribes hf to it, and because it returns unit rather
      // than a subscription handle, nothing here detaches the handler later.
      Microsoft.FSharp.Control.CommonExtensions.AddToObservable<System.Windows.Input.MouseButtonEventArgs>(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.Input.MouseButtonEventHandler, System.Windows.Input.MouseButtonEventArgs>(new EpicPenUI.hb(rect), new EpicPenUI.hc(rect), new EpicPenUI.he()), new EpicPenUI.hf(this.toolsViewModel, this.buttonPressed, rect));
      // Same pattern for MouseEnter, feeding hk with the hovered subject instead of the pressed
      // one.
      Microsoft.FSharp.Control.CommonExtensions.AddToObservable<System.Windows.Input.MouseEventArgs>(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.Input.MouseEventHandler, System.Windows.Input.MouseEventArgs>(new EpicPenUI.hg(rect), new EpicPenUI.hh(rect), new EpicPenUI.hj()), new EpicPenUI.hk(this.toolsViewModel, this.buttonHovered, rect));
      return null;
    }
  }

  /// <summary>
  /// Innermost of four pass-through layers around a curried formatter. It applies the last integer
  /// and returns the finished string unchanged.
  /// </summary>
  [System.Serializable]
  internal sealed class hm : Microsoft.FSharp.Core.FSharpFunc<int, string> {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<int, string> inner;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hm(Microsoft.FSharp.Core.FSharpFunc<int, string> inner) {
      this.inner = inner;
    }

    public override string Invoke(int value) {
      return this.inner.Invoke(value);
    }
  }

  /// <summary>
  /// Applies one integer to the wrapped function and wraps the remaining one-argument function in
  /// hm.
  /// </summary>
  [System.Serializable]
  internal sealed class hn : Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>> {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>> inner;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hn(Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>> inner) {
      this.inner = inner;
    }

    public override Microsoft.FSharp.Core.FSharpFunc<int, string> Invoke(int value) {
      Microsoft.FSharp.Core.FSharpFunc<int, string> next = this.inner.Invoke(value);
      return new EpicPenUI.hm(next);
    }
  }

  /// <summary>
  /// Applies one integer and wraps the remaining two-argument curried function in hn.
  /// </summary>
  [System.Serializable]
  internal sealed class ho : Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>> {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>> inner;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal ho(Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>> inner) {
      this.inner = inner;
    }

    public override Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>> Invoke(int value) {
      Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>> next = this.inner.Invoke(value);
      return new EpicPenUI.hn(next);
    }
  }

  /// <summary>
  /// Outermost layer, wrapping the four-integer formatter in hq. Each layer only forwards its
  /// argument, so the result equals applying the formatter directly to the four values in order.
  /// </summary>
  [System.Serializable]
  internal sealed class hp : Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>> {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>> inner;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hp(Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>> inner) {
      this.inner = inner;
    }

    public override Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>> Invoke(int value) {
      Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>> next = this.inner.Invoke(value);
      return new EpicPenUI.ho(next);
    }
  }

  /// <summary>
  /// Writes a tuple of four integers as one trace line and returns unit.
  /// </summary>
  [System.Serializable]
  internal sealed class hq : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, int, int, int>, Unit> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal hq() {
    }

    public override Unit Invoke(System.Tuple<int, int, int, int> tupledArg) {
      int first = tupledArg.Item1;
      int second = tupledArg.Item2;
      int third = tupledArg.Item3;
      int fourth = tupledArg.Item4;
      // The format has four %i placeholders, filled in tuple order. For example, (10, 20, 300,
      // 400) yields "screenEdgeDist 10, 20 - 300, 400".
      Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>> formatter = Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>>, Unit, string, string, System.Tuple<int, int, int, int>>("screenEdgeDist %i, %i - %i, %i"));
      // InvokeFast applies all four integers at once through the hp chain. Trace.WriteLine then
      // hands the string to the configured trace listeners.
      System.Diagnostics.Trace.WriteLine(Microsoft.FSharp.Core.FSharpFunc<int, int>.InvokeFast<int, int, string>(new EpicPenUI.hp(formatter), first, second, third, fourth));
      return null;
    }
  }

  /// <summary>
  /// Add handler for the window's Closing event. With hs and hu it forms the same add, remove and
  /// delegate-factory trio as the mouse events, ready for CreateEvent.
  /// </summary>
  [System.Serializable]
  internal sealed class hr : Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventHandler, Unit> {
    public EpicPenUI.ToolBarWindow toolBarWindow;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hr(EpicPenUI.ToolBarWindow toolBarWindow) {
      this.toolBarWindow = toolBarWindow;
    }

    public override Unit Invoke(System.ComponentModel.CancelEventHandler eventDelegate) {
      toolBarWindow.Closing += eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Remove counterpart of hr, detaching a Closing handler from the same window.
  /// </summary>
  [System.Serializable]
  internal sealed class hs : Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventHandler, Unit> {
    public EpicPenUI.ToolBarWindow toolBarWindow;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hs(EpicPenUI.ToolBarWindow toolBarWindow) {
      this.toolBarWindow = toolBarWindow;
    }

    public override Unit Invoke(System.ComponentModel.CancelEventHandler eventDelegate) {
      toolBarWindow.Closing -= eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Adapts a curried callback, taking the sender and then CancelEventArgs, to CancelEventHandler's
  /// two-argument shape. The CancelEventArgs object is passed through as is, so a callback that
  /// sets Cancel can stop the window from closing.
  /// </summary>
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Closure), System.Runtime.CompilerServices.SpecialName, System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class ht {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventArgs, Unit>> callback;

    public ht(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventArgs, Unit>> callback) {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, System.ComponentModel.CancelEventArgs delegateArg1) {
      Microsoft.FSharp.Core.FSharpFunc<object, System.ComponentModel.CancelEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Delegate factory for Closing, wrapping each callback in a new ht.
  /// </summary>
  [System.Serializable]
  internal sealed class hu : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventArgs, Unit>>, System.ComponentModel.CancelEventHandler> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal hu() {
    }

    public override System.ComponentModel.CancelEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventArgs, Unit>> callback) {
      return new System.ComponentModel.CancelEventHandler(new EpicPenUI.ht(callback).Invoke);
    }
  }

  /// <summary>
  /// Disposes the single IDisposable it is given and returns unit; a null argument throws
  /// NullReferenceException at the Dispose call.
  /// </summary>
  [System.Serializable]
  internal sealed class hv : Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Unit> {
    [System.Diagnostics.DebuggerNonUserCode()]
    internal hv() {
    }

    public override Unit Invoke(System.IDisposable d) {
      d.Dispose();
      return null;
    }
  }

  [System.Serializable]
  internal sealed partial class hw : Microsoft.FSharp.Core.FSharpFunc<System.ComponentModel.CancelEventArgs, Unit> {
    /// <summary>
    /// A mutable F# reference cell holding an immutable list. Because hw keeps the cell rather than
    /// the list, entries stored through the shared cell after construction are still visible
    /// through disposables.Value.
    /// </summary>
    public Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>> disposables;

    [System.Diagnostics.DebuggerNonUserCode()]
    internal hw(Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>> disposables) {
      this.disposables = disposables;
    }
  }
}

/*
 * Bridges a WPF Window to F# function values and Rx subjects in both directions. Key presses and
 * releases are converted to Windows Forms keys and published with the modifier keys held at that
 * moment, and Alt+F4 is turned into a close request. Window location, desktop size, UI scale and
 * opacity also flow between the window and subjects. Each event is wired through three parts: a
 * factory wraps a curried F# callback in a WPF delegate, an attacher adds that delegate to the
 * event, and a detacher removes that same delegate instance. The Loaded handler subscribes the
 * window to size and scale streams and records each subscription in a shared list so it can be
 * disposed.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System.Reactive.Subjects;

namespace CrossPlatformUIWin
{
public static partial class CPtoWPF
{
  /// <summary>
  /// Sets the captured window's Title from a string; like every setter here it returns null, which
  /// is how F# represents the unit value.
  /// </summary>
  [Serializable]
  internal sealed class WindowTitleSetter : FSharpFunc<string, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal WindowTitleSetter(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(string l)
    {
      window.Title = l;
      return null;
    }
  }
  /// <summary>
  /// Adds a handler to the window's KeyDown event, and KeyDownDetacher removes one. Removal only
  /// works with the same delegate instance that was added, because each delegate from
  /// KeyEventHandlerFactory targets a fresh adapter object, and two such delegates never compare
  /// equal.
  /// </summary>
  [Serializable]
  internal sealed class KeyDownAttacher : FSharpFunc<System.Windows.Input.KeyEventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal KeyDownAttacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(System.Windows.Input.KeyEventHandler eventDelegate)
    {
      window.KeyDown += eventDelegate;
      return null;
    }
  }
  [Serializable]
  internal sealed class KeyDownDetacher : FSharpFunc<System.Windows.Input.KeyEventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal KeyDownDetacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(System.Windows.Input.KeyEventHandler eventDelegate)
    {
      window.KeyDown -= eventDelegate;
      return null;
    }
  }
  /// <summary>
  /// Holds a curried F# callback that takes the sender and then the KeyEventArgs, and exposes it as
  /// a two-argument method a KeyEventHandler can point at.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class KeyEventCallbackAdapter
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<System.Windows.Input.KeyEventArgs, Unit>> callback;
    public KeyEventCallbackAdapter(FSharpFunc<object, FSharpFunc<System.Windows.Input.KeyEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }
    internal void Invoke(object delegateArg0, System.Windows.Input.KeyEventArgs delegateArg1)
    {
      // InvokeFast passes both arguments in one call. When the callback is an optimized
      // two-argument closure, this skips building a partially applied function; otherwise it
      // applies the sender first and the args second.
      FSharpFunc<object, System.Windows.Input.KeyEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }
  /// <summary>
  /// Turns a curried key callback into a KeyEventHandler. Each call creates a new adapter and so a
  /// distinct delegate, which the caller must keep in order to detach it later. Instance is a
  /// shared singleton with no state.
  /// </summary>
  [Serializable]
  internal sealed class KeyEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.Input.KeyEventArgs, Unit>>, System.Windows.Input.KeyEventHandler>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal KeyEventHandlerFactory()
    {
    }
    public override System.Windows.Input.KeyEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.Input.KeyEventArgs, Unit>> callback)
    {
      return new System.Windows.Input.KeyEventHandler(new CPtoWPF.KeyEventCallbackAdapter(callback).Invoke);
    }
    internal static readonly CPtoWPF.KeyEventHandlerFactory Instance = new CPtoWPF.KeyEventHandlerFactory();
  }
  [Serializable]
  internal sealed partial class CloseShortcutHandler : FSharpFunc<System.Windows.Input.KeyEventArgs, Unit>
  {
    /// <summary>
    /// WPF reports Alt+F4 as Key.System, with the real key in SystemKey, so both must be checked.
    /// Alt+F4 gives Key.System and SystemKey F4 and matches; plain F4 gives Key F4 and does not.
    /// Other keys return without touching the event.
    /// </summary>
    public override Unit Invoke(System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key == System.Windows.Input.Key.System && e.SystemKey == System.Windows.Input.Key.F4)
      {
        // Publishes a close request to closeClicked subscribers instead of closing the window
        // here.
        win.closeClicked.OnNext(null);
        // Marks the event handled so that handlers later on the route skip it.
        e.Handled = true;
        return null;
      }
      return null;
    }
  }
  [Serializable]
  internal sealed class KeyToFormsKeyConverter : FSharpFunc<System.Windows.Input.Key, FSharpOption<System.Windows.Forms.Keys>>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal KeyToFormsKeyConverter()
    {
    }
    /// <summary>
    /// Forwards to ToWinFormsKey, which returns None for WPF keys that have no Windows Forms
    /// counterpart.
    /// </summary>
    public override FSharpOption<System.Windows.Forms.Keys> Invoke(System.Windows.Input.Key key)
    {
      return CPtoWPF.ToWinFormsKey(key);
    }
    internal static readonly CPtoWPF.KeyToFormsKeyConverter Instance = new CPtoWPF.KeyToFormsKeyConverter();
  }
  /// <summary>
  /// Predicate on (flag, key) pairs that keeps only pairs whose flag is true and ignores the key.
  /// For example, (true, Keys.Control) passes and (false, Keys.Shift) is rejected.
  /// </summary>
  [Serializable]
  internal sealed class ActiveModifierFilter : FSharpFunc<System.Tuple<bool, System.Windows.Forms.Keys>, bool>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal ActiveModifierFilter()
    {
    }
    public override bool Invoke(System.Tuple<bool, System.Windows.Forms.Keys> tupledArg)
    {
      return tupledArg.Item1;
    }
    internal static readonly CPtoWPF.ActiveModifierFilter Instance = new CPtoWPF.ActiveModifierFilter();
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed partial class KeyDownPublisher
  {
    /// <summary>
    /// Publishes each key press on keyDown as the modifier array paired with the converted key. The
    /// modifiers come from Keyboard.Modifiers at the moment the event is handled, not from the
    /// event args.
    /// </summary>
    internal void Invoke(object _arg6, System.Windows.Input.KeyEventArgs k)
    {
      System.Windows.Forms.Keys[] formsModifiers = CPtoWPF.GetModifierKeys(System.Windows.Input.Keyboard.Modifiers);
      FSharpOption<System.Windows.Forms.Keys> fKey = CPtoWPF.ToWinFormsKey(k.Key);
      // An F# None option is a null reference, so a key that ToWinFormsKey cannot map publishes
      // nothing, and the modifiers computed above are discarded.
      if (fKey == null)
      {
      }
      else
      {
        FSharpOption<System.Windows.Forms.Keys> opt = fKey;
        System.Windows.Forms.Keys formsKey = opt.Value;
        // Example: pressing A while Control is held publishes GetModifierKeys' array for Control
        // together with Keys.A.
        win.keyDown.OnNext(new System.Tuple<System.Windows.Forms.Keys[], System.Windows.Forms.Keys>(formsModifiers, formsKey));
        return;
      }
    }
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed partial class KeyUpPublisher
  {
    /// <summary>
    /// Mirrors the key-down publisher but feeds keyUp. It reads Keyboard.Modifiers only after the
    /// key is known to map, so unmapped releases skip the modifier lookup.
    /// </summary>
    internal void Invoke(object _arg7, System.Windows.Input.KeyEventArgs k)
    {
      FSharpOption<System.Windows.Forms.Keys> fKey = CPtoWPF.ToWinFormsKey(k.Key);
      if (fKey == null)
      {
      }
      else
      {
        FSharpOption<System.Windows.Forms.Keys> opt = fKey;
        System.Windows.Forms.Keys formsKey = opt.Value;
        // The modifiers reflect the keyboard state while the release is handled, so they can
        // differ from those sent with the matching press.
        win.keyUp.OnNext(new System.Tuple<System.Windows.Forms.Keys[], System.Windows.Forms.Keys>(CPtoWPF.GetModifierKeys(System.Windows.Input.Keyboard.Modifiers), formsKey));
        return;
      }
    }
  }
  /// <summary>
  /// Captures one key and returns true for every other key. Used as a filter over [A; B; A] with A
  /// captured, it keeps only [B], so every occurrence is removed, not just the first.
  /// </summary>
  [Serializable]
  internal sealed class KeyNotEqualPredicate : FSharpFunc<System.Windows.Input.Key, bool>
  {
    public System.Windows.Input.Key key;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal KeyNotEqualPredicate(System.Windows.Input.Key key)
    {
      this.key = key;
    }
    public override bool Invoke(System.Windows.Input.Key x)
    {
      return key != x;
    }
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed partial class KeyDownTracker
  {
    /// <summary>
    /// Converts WPF keys to Windows Forms keys inside InputKeyPressHandler.
    /// </summary>
    public FSharpFunc<System.Windows.Input.Key, FSharpOption<System.Windows.Forms.Keys>> InputKeyToFormsKey;
    /// <summary>
    /// Ref cell holding a ModifierKeys value and a Key array, which InputKeyPressHandler reads and
    /// replaces. The down, up and focus trackers see each other's updates only if they are given
    /// the same cell.
    /// </summary>
    public FSharpRef<System.Tuple<System.Windows.Input.ModifierKeys, System.Windows.Input.Key[]>> pressedKeys;
    internal void Invoke(object _arg8, System.Windows.Input.KeyEventArgs k)
    {
      // A press is passed as Some((key, true)). KeyUpTracker passes false for a release and
      // FocusChangedTracker passes None, so one handler covers all three cases against the same
      // state.
      CPtoWPF.InputKeyPressHandler(win, InputKeyToFormsKey, pressedKeys, FSharpOption<System.Tuple<System.Windows.Input.Key, bool>>.Some(new System.Tuple<System.Windows.Input.Key, bool>(k.Key, true)));
    }
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed partial class KeyUpTracker
  {
    public FSharpFunc<System.Windows.Input.Key, FSharpOption<System.Windows.Forms.Keys>> InputKeyToFormsKey;
    public FSharpRef<System.Tuple<System.Windows.Input.ModifierKeys, System.Windows.Input.Key[]>> pressedKeys;
    internal void Invoke(object _arg9, System.Windows.Input.KeyEventArgs k)
    {
      // Same call as on key down, but the flag false marks the key as released.
      CPtoWPF.InputKeyPressHandler(win, InputKeyToFormsKey, pressedKeys, FSharpOption<System.Tuple<System.Windows.Input.Key, bool>>.Some(new System.Tuple<System.Windows.Input.Key, bool>(k.Key, false)));
    }
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed partial class FocusChangedTracker
  {
    public FSharpFunc<System.Windows.Input.Key, FSharpOption<System.Windows.Forms.Keys>> InputKeyToFormsKey;
    public FSharpRef<System.Tuple<System.Windows.Input.ModifierKeys, System.Windows.Input.Key[]>> pressedKeys;
    internal void Invoke(object _arg10, System.Windows.Input.KeyboardFocusChangedEventArgs l)
    {
      // null is the F# None option: a focus change carries no key, so the handler gets only the
      // shared state and the converter.
      CPtoWPF.InputKeyPressHandler(win, InputKeyToFormsKey, pressedKeys, null);
    }
  }
  [Serializable]
  internal sealed partial class LocationPublisher : FSharpFunc<EventArgs, Unit>
  {
    public System.Windows.Window window;
    /// <summary>
    /// On each LocationChanged, pushes Top and then Left. Subscribers to top therefore run before
    /// left has received the new value.
    /// </summary>
    public override Unit Invoke(EventArgs _arg11)
    {
      win.top.OnNext(window.Top);
      win.left.OnNext(window.Left);
      return null;
    }
  }
  /// <summary>
  /// Adds a handler to LocationChanged, and LocationChangedDetacher removes one. As with key
  /// handlers, removal needs the exact delegate instance the factory returned.
  /// </summary>
  [Serializable]
  internal sealed class LocationChangedAttacher : FSharpFunc<EventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal LocationChangedAttacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(EventHandler eventDelegate)
    {
      window.LocationChanged += eventDelegate;
      return null;
    }
  }
  [Serializable]
  internal sealed class LocationChangedDetacher : FSharpFunc<EventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal LocationChangedDetacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(EventHandler eventDelegate)
    {
      window.LocationChanged -= eventDelegate;
      return null;
    }
  }
  /// <summary>
  /// Same adapter shape as the key version, but for events using the plain EventHandler signature.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class EventArgsCallbackAdapter
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;
    public EventArgsCallbackAdapter(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
    {
      this.callback = callback;
    }
    internal void Invoke(object delegateArg0, EventArgs delegateArg1)
    {
      FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }
  /// <summary>
  /// Builds an EventHandler around a new EventArgsCallbackAdapter on every call, so each result is
  /// a distinct delegate that must be kept for detaching.
  /// </summary>
  [Serializable]
  internal sealed class LocationChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal LocationChangedHandlerFactory()
    {
    }
    public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
    {
      return new EventHandler(new CPtoWPF.EventArgsCallbackAdapter(callback).Invoke);
    }
    internal static readonly CPtoWPF.LocationChangedHandlerFactory Instance = new CPtoWPF.LocationChangedHandlerFactory();
  }
  /// <summary>
  /// Adds a handler to the window's Loaded event, and WindowLoadedDetacher removes one, which must
  /// be the same delegate instance.
  /// </summary>
  [Serializable]
  internal sealed class WindowLoadedAttacher : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal WindowLoadedAttacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      window.Loaded += eventDelegate;
      return null;
    }
  }
  [Serializable]
  internal sealed class WindowLoadedDetacher : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal WindowLoadedDetacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      window.Loaded -= eventDelegate;
      return null;
    }
  }
  /// <summary>
  /// Adapter for RoutedEventHandler delegates; it works like the key and EventArgs adapters.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class RoutedEventCallbackAdapter
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;
    public RoutedEventCallbackAdapter(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }
    internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1)
    {
      FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }
  /// <summary>
  /// Builds a RoutedEventHandler around a new RoutedEventCallbackAdapter on each call.
  /// </summary>
  [Serializable]
  internal sealed class WindowLoadedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal WindowLoadedHandlerFactory()
    {
    }
    public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      return new System.Windows.RoutedEventHandler(new CPtoWPF.RoutedEventCallbackAdapter(callback).Invoke);
    }
    internal static readonly CPtoWPF.WindowLoadedHandlerFactory Instance = new CPtoWPF.WindowLoadedHandlerFactory();
  }
  [Serializable]
  internal sealed partial class ScreenEdgeDistPublisher : FSharpFunc<Tuple<double, double, double, double, string>, Unit>
  {
    /// <summary>
    /// Wraps each distance tuple in Some before publishing, because the screenEdgeDist subject
    /// carries options rather than bare tuples.
    /// </summary>
    public override Unit Invoke(Tuple<double, double, double, double, string> dist)
    {
      win.screenEdgeDist.OnNext(FSharpOption<Tuple<double, double, double, double, string>>.Some(dist));
      return null;
    }
  }
  [Serializable]
  internal sealed class WidthSetter : FSharpFunc<double, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal WidthSetter(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(double w)
    {
      window.Width = w;
      return null;
    }
  }
  [Serializable]
  internal sealed class WindowHeightSetter : FSharpFunc<double, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal WindowHeightSetter(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(double h)
    {
      window.Height = h;
      return null;
    }
  }
  [Serializable]
  internal sealed class ScaleTransformSetter : FSharpFunc<double, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal ScaleTransformSetter(System.Windows.Window window)
    {
      this.window = window;
    }
    /// <summary>
    /// Content must be a FrameworkElement: null content throws NullReferenceException and any other
    /// type throws InvalidCastException. LayoutTransform applies before layout, so a scale of 1.5
    /// measures and arranges the content at 1.5 times its size on both axes, rather than only
    /// drawing it larger.
    /// </summary>
    public override Unit Invoke(double scale)
    {
      ((System.Windows.FrameworkElement)((System.Windows.Controls.ContentControl)window).Content).LayoutTransform = new System.Windows.Media.ScaleTransform(scale, scale);
      return null;
    }
  }
  [Serializable]
  internal sealed partial class DesktopSizeSubscriber : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
  {
    /// <summary>
    /// Shared list that collects the subscriptions made on Loaded, newest first. Disposing its
    /// entries stops the stream-driven updates to the window.
    /// </summary>
    public FSharpRef<FSharpList<IDisposable>> dispList;
    public System.Windows.Window window;
    /// <summary>
    /// Scale subject passed to screenEdgeDist along with the window.
    /// </summary>
    public BehaviorSubject<double> osRecomendedUIScale;
    public override Unit Invoke(System.Windows.RoutedEventArgs _arg12)
    {
      // Builds the edge-distance stream from the scale subject and the window; its values go out
      // through ScreenEdgeDistPublisher.
      System.IObservable<Tuple<double, double, double, double, string>> guideObservable = CPtoWPF.screenEdgeDist(osRecomendedUIScale, window);
      IDisposable item = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double, double, double, string>>((FSharpFunc<Tuple<double, double, double, double, string>, Unit>)new CPtoWPF.ScreenEdgeDistPublisher(win), guideObservable);
      // Each subscription is consed onto the front of the list. After this handler runs, the list
      // starts with the scale, height, width and distance subscriptions in that order, ahead of
      // any earlier entries.
      dispList.contents = FSharpList<IDisposable>.Cons(item, dispList.contents);
      CPtoWPF.WidthSetter widthSetter = new CPtoWPF.WidthSetter(window);
      BehaviorSubject<double> desktopWidth = win.desktopWidth;
      // DistinctUntilChanged drops a repeat of the previous value, so a sequence of 1920, 1920,
      // 1280 sets Width twice. A BehaviorSubject replays its current value to each new subscriber,
      // so the window takes the current width as soon as this runs.
      item = EpicPenCommonUtils.Utils.robustSubscribe<double>((FSharpFunc<double, Unit>)widthSetter, System.Reactive.Linq.Observable.DistinctUntilChanged(desktopWidth));
      dispList.contents = FSharpList<IDisposable>.Cons(item, dispList.contents);
      CPtoWPF.WindowHeightSetter heightSetter = new CPtoWPF.WindowHeightSetter(window);
      // The local named desktopWidth is reused: here it holds desktopHeight, and below it holds
      // uiScale.
      desktopWidth = win.desktopHeight;
      item = EpicPenCommonUtils.Utils.robustSubscribe<double>((FSharpFunc<double, Unit>)heightSetter, System.Reactive.Linq.Observable.DistinctUntilChanged(desktopWidth));
      dispList.contents = FSharpList<IDisposable>.Cons(item, dispList.contents);
      CPtoWPF.ScaleTransformSetter scaleSetter = new CPtoWPF.ScaleTransformSetter(window);
      desktopWidth = win.uiScale;
      // Scale changes go through ScaleTransformSetter with the same filtering of repeated values
      // and the same immediate replay.
      item = EpicPenCommonUtils.Utils.robustSubscribe<double>((FSharpFunc<double, Unit>)scaleSetter, System.Reactive.Linq.Observable.DistinctUntilChanged(desktopWidth));
      dispList.contents = FSharpList<IDisposable>.Cons(item, dispList.contents);
      return null;
    }
  }
  /// <summary>
  /// Adds a handler to Loaded, the same operation as WindowLoadedAttacher; RoutedLoadedDetacher
  /// removes one.
  /// </summary>
  [Serializable]
  internal sealed class RoutedLoadedAttacher : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal RoutedLoadedAttacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      window.Loaded += eventDelegate;
      return null;
    }
  }
  [Serializable]
  internal sealed class RoutedLoadedDetacher : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal RoutedLoadedDetacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      window.Loaded -= eventDelegate;
      return null;
    }
  }
  /// <summary>
  /// Forwards a curried routed-event callback exactly as RoutedEventCallbackAdapter does.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed class RoutedEventCallbackForwarder
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;
    public RoutedEventCallbackForwarder(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }
    internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1)
    {
      FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }
  /// <summary>
  /// Builds a RoutedEventHandler around a new forwarder on each call; keep the result in order to
  /// detach it.
  /// </summary>
  [Serializable]
  internal sealed class RoutedEventHandlerForwarderFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal RoutedEventHandlerForwarderFactory()
    {
    }
    public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      return new System.Windows.RoutedEventHandler(new CPtoWPF.RoutedEventCallbackForwarder(callback).Invoke);
    }
    internal static readonly CPtoWPF.RoutedEventHandlerForwarderFactory Instance = new CPtoWPF.RoutedEventHandlerForwarderFactory();
  }
  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [System.Runtime.CompilerServices.SpecialName]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  internal sealed partial class WindowOpacitySetter
  {
    public System.Windows.Window window;
    /// <summary>
    /// Reads container.opacity.Value when the queued action runs, not when it was queued, so a
    /// value changed in between is the one applied.
    /// </summary>
    internal void Invoke()
    {
      window.Opacity = container.opacity.Value;
    }
  }
  [Serializable]
  internal sealed partial class OpacityDispatcher : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
  {
    public System.Windows.Window window;
    public override Unit Invoke(System.Windows.RoutedEventArgs _arg13)
    {
      // InvokeAsync queues the opacity assignment on the window's dispatcher rather than running
      // it inside the Loaded handler. The returned operation is held only in a local and never
      // awaited, so Invoke returns before the opacity is set.
      System.Windows.Threading.DispatcherOperation dispatcherOperation = window.Dispatcher.InvokeAsync(new System.Action(new CPtoWPF.WindowOpacitySetter(container, window).Invoke));
      return null;
    }
  }
  /// <summary>
  /// Adds a handler to the window's Activated event, and ActivatedDetacher removes one, which must
  /// be the same delegate instance.
  /// </summary>
  [Serializable]
  internal sealed class ActivatedAttacher : FSharpFunc<EventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal ActivatedAttacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(EventHandler eventDelegate)
    {
      window.Activated += eventDelegate;
      return null;
    }
  }
  [Serializable]
  internal sealed class ActivatedDetacher : FSharpFunc<EventHandler, Unit>
  {
    public System.Windows.Window window;
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal ActivatedDetacher(System.Windows.Window window)
    {
      this.window = window;
    }
    public override Unit Invoke(EventHandler eventDelegate)
    {
      window.Activated -= eventDelegate;
      return null;
    }
  }
}
}

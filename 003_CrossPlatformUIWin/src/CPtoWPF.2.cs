/*
 * Wraps WPF window events and values as F# function objects so F# code can attach, detach and
 * react to them. The factory classes turn a curried F# callback (sender, then event args) into a
 * WPF delegate. The attacher and detacher pairs add or remove that delegate on a window's
 * DpiChanged, Loaded, KeyDown or LocationChanged event, and detaching only works when given the
 * delegate instance that was attached. The DPI and Loaded handlers compute or forward a UI scale
 * into a BehaviorSubject and a shared FSharpRef<double>, then hand it to handleEvent together with
 * win. The key handlers convert WPF keys to Windows Forms keys and publish them with their
 * modifiers on win's keyDown and keyUp, or pass key state and a shared pressed-keys ref to
 * InputKeyPressHandler.
 */
using System;
using System.Windows;
using System.Reactive.Subjects;
using CrossPlatformUIWin;
using Microsoft.FSharp.Core;
using System.Windows.Input;
using WinFormsKeys = System.Windows.Forms.Keys;

namespace CrossPlatformUIWin;

public static partial class CPtoWPF
{
    internal sealed partial class SizeChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>>, SizeChangedEventHandler>
    {
        /// <summary>
        /// One shared instance serves every caller, so callers use this field instead of
        /// constructing new factories.
        /// </summary>
        internal static readonly SizeChangedHandlerFactory Instance = new SizeChangedHandlerFactory();
    }

    /// <summary>
    /// Ignores the size-change arguments. It fits wherever a SizeChangedEventArgs -&gt; unit
    /// callback is required but nothing should happen.
    /// </summary>
    [Serializable]
    internal sealed class NoOpSizeChangedArgsFunc : FSharpFunc<SizeChangedEventArgs, Unit>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal NoOpSizeChangedArgsFunc()
        {

        }

        public override Unit Invoke(SizeChangedEventArgs _arg1)
        {
            // F# represents the unit value as null, so returning null here is the normal unit
            // result and not a missing value.
            return null;
        }

        internal static readonly NoOpSizeChangedArgsFunc Instance = new NoOpSizeChangedArgsFunc();
    }

    /// <summary>
    /// The creator assigns the public fields after construction, because there is no constructor
    /// that sets them. Invoke forwards the incoming scale to handleEvent without writing it into
    /// currentScale first, which is unlike LoadedDpiScaleHandler.
    /// </summary>
    [Serializable]
    internal sealed class ScaleChangeHandler : FSharpFunc<double, Unit>
    {
        public BehaviorSubject<double> uiScale;

        /// <summary>
        /// FSharpRef is a mutable cell shared by reference. Every holder of the same ref object
        /// sees a write to contents, such as the one LoadedDpiScaleHandler makes.
        /// </summary>
        public FSharpRef<double> currentScale;

        public override Unit Invoke(double scale)
        {
            handleEvent(win, uiScale, currentScale, scale);
            return null;
        }
    }

    /// <summary>
    /// Captures the window at construction, so each adder only ever attaches to that one window's
    /// DpiChanged event.
    /// </summary>
    [Serializable]
    internal sealed class DpiChangedAdder : FSharpFunc<DpiChangedEventHandler, Unit>
    {
        public Window nativeWindow;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DpiChangedAdder(Window nativeWindow)
        {
            this.nativeWindow = nativeWindow;
        }

        /// <summary>
        /// Together with DpiChangedRemover, this forms the add and remove pair for DpiChanged. Removal works only
        /// if it is given the same delegate instance that was added.
        /// </summary>
        public override Unit Invoke(DpiChangedEventHandler eventDelegate)
        {
            nativeWindow.DpiChanged += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// The window captured here must be the one given to the matching DpiChangedAdder, or the
    /// removal targets a different event source and has no effect.
    /// </summary>
    [Serializable]
    internal sealed class DpiChangedRemover : FSharpFunc<DpiChangedEventHandler, Unit>
    {
        public Window nativeWindow;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DpiChangedRemover(Window nativeWindow)
        {
            this.nativeWindow = nativeWindow;
        }

        /// <summary>
        /// Must receive the exact delegate passed to DpiChangedAdder, or the handler stays attached.
        /// </summary>
        public override Unit Invoke(DpiChangedEventHandler eventDelegate)
        {
            nativeWindow.DpiChanged -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds the curried F# callback. Invoke has the (object, DpiChangedEventArgs) shape, so its
    /// method group can be turned into a DpiChangedEventHandler.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class DpiChangedCallback
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<DpiChangedEventArgs, Unit>> callback;

        public DpiChangedCallback(FSharpFunc<object, FSharpFunc<DpiChangedEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, DpiChangedEventArgs delegateArg1)
        {
            // InvokeFast applies sender and args in one call instead of invoking callback with the
            // sender and then calling the returned function with the args. The Unit result is
            // discarded.
            FSharpFunc<object, DpiChangedEventArgs>.InvokeFast<Unit>(
                callback, delegateArg0, delegateArg1
            );
        }
    }

    /// <summary>
    /// Each Invoke builds a fresh DpiChangedCallback and delegate. Two calls with the same callback
    /// therefore give delegates with different targets, so the caller must keep the returned
    /// delegate to detach it later.
    /// </summary>
    [Serializable]
    internal sealed class DpiChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<DpiChangedEventArgs, Unit>>, DpiChangedEventHandler>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DpiChangedHandlerFactory()
        {

        }

        public override DpiChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<DpiChangedEventArgs, Unit>> callback)
        {
            return new DpiChangedEventHandler(new DpiChangedCallback(callback).Invoke);
        }

        /// <summary>
        /// Shared singleton. The factory carries no fields, so one instance is enough.
        /// </summary>
        internal static readonly DpiChangedHandlerFactory Instance = new DpiChangedHandlerFactory();
    }

    /// <summary>
    /// Forwards the new DPI of a DpiChanged event as a scale factor. PixelsPerDip is pixels per
    /// inch divided by 96, so 144 DPI publishes 1.5 and 96 DPI publishes 1.0.
    /// </summary>
    [Serializable]
    internal sealed class DpiChangedScalePublisher : FSharpFunc<DpiChangedEventArgs, Unit>
    {
        public Subject<double> onStartAndDPIChangeSubject;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal DpiChangedScalePublisher(Subject<double> onStartAndDPIChangeSubject)
        {
            this.onStartAndDPIChangeSubject = onStartAndDPIChangeSubject;
        }

        public override Unit Invoke(DpiChangedEventArgs args)
        {
            // A plain Subject keeps no value, so subscribers that subscribe after this OnNext miss
            // the value it pushed.
            onStartAndDPIChangeSubject.OnNext(args.NewDpi.PixelsPerDip);
            return null;
        }
    }

    [Serializable]
    internal sealed class AddLoadedHandler : FSharpFunc<RoutedEventHandler, Unit>
    {
        /// <summary>
        /// The window whose Loaded event this adder targets. RemoveLoadedHandler must capture the
        /// same window for detaching to work.
        /// </summary>
        public Window nativeWindow;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal AddLoadedHandler(Window nativeWindow)
        {
            this.nativeWindow = nativeWindow;
        }

        /// <summary>
        /// Loaded is raised through FrameworkElement, so the window is cast to reach it. This pairs
        /// with RemoveLoadedHandler for detaching.
        /// </summary>
        public override Unit Invoke(RoutedEventHandler eventDelegate)
        {
            ((FrameworkElement)nativeWindow).Loaded += eventDelegate;
            return null;
        }
    }

    [Serializable]
    internal sealed class RemoveLoadedHandler : FSharpFunc<RoutedEventHandler, Unit>
    {
        public Window nativeWindow;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RemoveLoadedHandler(Window nativeWindow)
        {
            this.nativeWindow = nativeWindow;
        }

        /// <summary>
        /// Detaches the handler attached by AddLoadedHandler. It needs the same delegate instance to take effect.
        /// </summary>
        public override Unit Invoke(RoutedEventHandler eventDelegate)
        {
            ((FrameworkElement)nativeWindow).Loaded -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds a curried F# callback, like DpiChangedCallback does, with Invoke shaped as (object,
    /// RoutedEventArgs) so it can back a RoutedEventHandler.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class RoutedEventBridge
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback;

        public RoutedEventBridge(FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, RoutedEventArgs delegateArg1)
        {
            // Applies sender and event args in one call. Any exception from the callback
            // propagates to whoever raised the routed event.
            FSharpFunc<object, RoutedEventArgs>.InvokeFast<Unit>(
              callback, delegateArg0, delegateArg1
           );
        }
    }

    [Serializable]
    internal sealed class RoutedEventBridgeFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>>, RoutedEventHandler>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal RoutedEventBridgeFactory()
        {

        }

        /// <summary>
        /// Same wrapping as DpiChangedHandlerFactory, but for routed events.
        /// </summary>
        public override RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback)
        {
            return new RoutedEventHandler(
                new RoutedEventBridge(callback).Invoke
            );
        }

        /// <summary>
        /// Shared singleton. Every Invoke still creates a new delegate, so detaching needs the
        /// exact delegate returned earlier.
        /// </summary>
        internal static readonly RoutedEventBridgeFactory Instance = new RoutedEventBridgeFactory();
    }

    /// <summary>
    /// Runs on Loaded. WindowInteropHelper.Handle is IntPtr.Zero until the window's native handle
    /// exists, and by Loaded it does. It reads the DPI of the monitor the window is on, turns it
    /// into a scale, stores it in currentScale and passes it to handleEvent with win.
    /// </summary>
    [Serializable]
    internal sealed class LoadedDpiScaleHandler : FSharpFunc<RoutedEventArgs, Unit>
    {
        /// <summary>
        /// GDI GetDeviceCaps index names for the logical pixels-per-inch values. They are used only
        /// in the desktop fallback below.
        /// </summary>
        private const int LOGPIXELSX = 88;

        private const int LOGPIXELSY = 90;

        public Window nativeWindow;

        public BehaviorSubject<double> uiScale;

        public FSharpRef<double> currentScale;

        public override Unit Invoke(RoutedEventArgs _arg2)
        {
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(nativeWindow).Handle;

            IntPtr monitorFromWindow = MonitorFromWindow(handle, 0);

            // Both start at 0, so a GetDpiForMonitor call that leaves them untouched is caught by
            // the x2 == 0 check.
            uint x2 = 0;

            uint y2 = 0;

            double scale;

            try 
            {
                // Asks for the effective DPI of the monitor (type 0). If this call throws or yields
                // no DPI, the catch block below fills x2 and y2 from the desktop's device caps
                // instead, so the scale is still computed either way.
                var hresult = GetDpiForMonitor(monitorFromWindow, 0, ref x2, ref y2);
                // A zero horizontal DPI is turned into an exception so that the same catch block
                // handles both a throwing call and a call that produced no DPI.
                if (x2 == 0) throw new InvalidOperationException();
            } catch (Exception exception) {
                // Unwraps RuntimeWrappedException so that ex holds the thrown object itself. The
                // fallback below runs the same way whichever exception arrived.
                Exception ex = (Exception)(object)((exception is System.Runtime.CompilerServices.RuntimeWrappedException runtimeWrappedException) ? runtimeWrappedException.WrappedException : exception);
                // Graphics.FromHwnd(IntPtr.Zero) gives a Graphics object for the whole screen.
                // GetHdc exposes its device context so GetDeviceCaps can read the system DPI.
                var graphicHandle = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
                var desktop = graphicHandle.GetHdc();
                var dpiX = GetDeviceCaps(desktop, LOGPIXELSX);
                var dpiY = GetDeviceCaps(desktop, LOGPIXELSY);
                // GetDeviceCaps returns int. The values are cast so they fit the same uint
                // variables the monitor query fills.
                x2 = (uint)dpiX;
                y2 = (uint)dpiY;
            }
            // Only the horizontal DPI drives the scale. Dividing by 96.0 forces floating-point
            // division, so 144 gives 1.5 and 120 gives 1.25 instead of a truncated integer.
            scale = x2 / 96.0;
            // The ref is written before handleEvent is called, so anything reading currentScale
            // during that call already sees the new value.
            currentScale.contents = scale;
            CPtoWPF.handleEvent(win, uiScale, currentScale, currentScale.contents);
            return null;
        }
    }

    /// <summary>
    /// Lets a function written for FrameworkElement be used where a function on Window is expected.
    /// The cast is an upcast and always succeeds because Window derives from FrameworkElement.
    /// </summary>
    [Serializable]
    internal sealed class WindowToElementAdapter : FSharpFunc<Window, Unit>
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<FrameworkElement, Unit> elementAction;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal WindowToElementAdapter(FSharpFunc<FrameworkElement, Unit> elementAction)
        {
            this.elementAction = elementAction;
        }

        public override Unit Invoke(Window window)
        {
            return elementAction.Invoke((FrameworkElement)window);
        }
    }

    /// <summary>
    /// A BehaviorSubject keeps the latest value and replays it to each new subscriber, so late
    /// subscribers still get the last scale pushed here.
    /// </summary>
    [Serializable]
    internal sealed class ScaleValuePusher : FSharpFunc<double, Unit>
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public BehaviorSubject<double> scaleSubject;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ScaleValuePusher(BehaviorSubject<double> scaleSubject)
        {
            this.scaleSubject = scaleSubject;
        }

        public override Unit Invoke(double value)
        {
            scaleSubject.OnNext(value);
            return null;
        }
    }

    /// <summary>
    /// Sets the captured window's Title each time it is called. The last call wins.
    /// </summary>
    [Serializable]
    internal sealed class WindowTitleSetter : FSharpFunc<string, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal WindowTitleSetter(Window window)
        {
            this.window = window;
        }

        public override Unit Invoke(string l)
        {
            window.Title = l;
            return null;
        }
    }

    [Serializable]
    internal sealed class KeyDownAttacher : FSharpFunc<KeyEventHandler, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal KeyDownAttacher(Window window)
        {
            this.window = window;
        }

        public override Unit Invoke(KeyEventHandler eventDelegate)
        {
            // Together with KeyDownDetacher, this forms the add and remove pair for KeyDown on this window.
            window.KeyDown += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Removes only a handler delegate that matches one KeyDownAttacher added to the same window.
    /// Otherwise KeyDown keeps its existing handlers.
    /// </summary>
    [Serializable]
    internal sealed class KeyDownDetacher : FSharpFunc<KeyEventHandler, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal KeyDownDetacher(Window window)
        {
            this.window = window;
        }

        public override Unit Invoke(KeyEventHandler eventDelegate)
        {
            window.KeyDown -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds the curried key callback. Invoke has the KeyEventHandler shape (object, KeyEventArgs)
    /// so it can back that delegate.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class KeyEventCallbackAdapter
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<KeyEventArgs, Unit>> callback;

        public KeyEventCallbackAdapter(FSharpFunc<object, FSharpFunc<KeyEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, KeyEventArgs delegateArg1)
        {
            // Passes sender and key args in one application. Setting e.Handled inside the callback
            // is visible to later handlers, because both see the same KeyEventArgs.
            FSharpFunc<object, KeyEventArgs>.InvokeFast<Unit>(
               callback, delegateArg0, delegateArg1
            );
        }
    }

    [Serializable]
    internal sealed class KeyEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<KeyEventArgs, Unit>>, KeyEventHandler>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal KeyEventHandlerFactory()
        {

        }

        /// <summary>
        /// Builds the KeyEventHandler passed to KeyDownAttacher and KeyDownDetacher. Detaching needs this same instance.
        /// </summary>
        public override KeyEventHandler Invoke(FSharpFunc<object, FSharpFunc<KeyEventArgs, Unit>> callback)
        {
            return new KeyEventHandler(
                new KeyEventCallbackAdapter(callback).Invoke
            );
        }

        internal static readonly KeyEventHandlerFactory Instance = new KeyEventHandlerFactory();
    }

    /// <summary>
    /// When Alt is held, WPF reports Key.System and puts the real key in SystemKey. Alt+F4
    /// therefore shows up as Key.System with SystemKey F4, and it is matched that way here.
    /// </summary>
    [Serializable]
    internal sealed class CloseShortcutHandler : FSharpFunc<KeyEventArgs, Unit>
    {
        public override Unit Invoke(KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.System && e.SystemKey == Key.F4) {
                (win.closeClicked).OnNext(null);
                // Marking the event handled tells later handlers on the route that this key press
                // is already dealt with.
                e.Handled = true;
                return null;
            }
            return null;
        }
    }

    /// <summary>
    /// Exposes ToWinFormsKey as an F# function. It returns an option that is None, represented as
    /// null, when a WPF key has no Windows Forms counterpart.
    /// </summary>
    [Serializable]
    internal sealed class KeyToFormsKeyConverter : FSharpFunc<System.Windows.Input.Key, FSharpOption<WinFormsKeys>>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal KeyToFormsKeyConverter()
        {

        }

        public override FSharpOption<WinFormsKeys> Invoke(System.Windows.Input.Key key)
        {
            return ToWinFormsKey(key);
        }

        internal static readonly KeyToFormsKeyConverter Instance = new KeyToFormsKeyConverter();
    }

    /// <summary>
    /// A predicate that returns the flag of a (flag, key) pair. Used as a filter, it keeps only the
    /// pairs whose flag is true.
    /// </summary>
    [Serializable]
    internal sealed class ActiveModifierFilter : FSharpFunc<Tuple<bool, WinFormsKeys>, bool>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal ActiveModifierFilter()
        {

        }

        public override bool Invoke(Tuple<bool, WinFormsKeys> tupledArg)
        {
            return tupledArg.Item1;
        }

        internal static readonly ActiveModifierFilter Instance = new ActiveModifierFilter();
    }

    /// <summary>
    /// Reads the modifier state from Keyboard.Modifiers when the key event arrives, not from the
    /// event args. Keys that have no Windows Forms mapping are dropped without publishing anything.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class KeyDownPublisher
    {
        internal void Invoke(object _arg4, KeyEventArgs k)
        {
            var modifiers = GetModifierKeys(
                Keyboard.Modifiers
            );
            var formsKey = ToWinFormsKey(k.Key);

            // F# represents None as null, so this null check is how an unmapped key is detected.
            if (formsKey == null) {
                return;
            } else {
                // Pairs the modifier array with the converted key. For example, Ctrl held while S
                // is pressed publishes the converted modifiers together with the Forms key for S.
                var keyArgs = new System.Tuple<WinFormsKeys[], WinFormsKeys>(
                    modifiers, 
                    formsKey.Value
                );
                (win.keyDown).OnNext(keyArgs);
                return;
            }
        }
    }

    /// <summary>
    /// Same conversion as KeyDownPublisher, but it publishes on keyUp. Modifiers are again read
    /// from Keyboard.Modifiers when the release event is handled.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class KeyUpPublisher
    {
        internal void Invoke(object _arg5, KeyEventArgs k)
        {
            var formsKey = ToWinFormsKey(k.Key);

            if (formsKey == null) {
                return;
            } else {
                var keyArgs = new System.Tuple<WinFormsKeys[], WinFormsKeys>( 
                    GetModifierKeys(
                        Keyboard.Modifiers
                    ), formsKey.Value 
                );
                (win.keyUp).OnNext(keyArgs);
                return;
            } 
        }
    }

    /// <summary>
    /// Returns true for every key except the captured one. Filtering a key list with it removes
    /// every occurrence of that key and keeps the order of the others.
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

    /// <summary>
    /// On key down, passes Some(key, true) to InputKeyPressHandler together with the converter and
    /// the shared pressedKeys ref. KeyUpTracker and FocusChangedTracker pass the same ref, so all
    /// three act on one shared state.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class KeyDownTracker
    {
        public FSharpFunc<System.Windows.Input.Key, FSharpOption<WinFormsKeys>> InputKeyToFormsKey;

        /// <summary>
        /// A mutable cell holding the current modifier set and key array. The key-down, key-up and
        /// focus handlers that share this same ref object all see each other's updates.
        /// </summary>
        public FSharpRef<System.Tuple<ModifierKeys, System.Windows.Input.Key[]>> pressedKeys;

        internal void Invoke(object _arg6, KeyEventArgs k)
        {
            InputKeyPressHandler(win, InputKeyToFormsKey, pressedKeys, FSharpOption<System.Tuple<System.Windows.Input.Key, bool>>.Some(new System.Tuple<System.Windows.Input.Key, bool>(k.Key, true)));
        }
    }

    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class KeyUpTracker
    {
        public FSharpFunc<System.Windows.Input.Key, FSharpOption<WinFormsKeys>> InputKeyToFormsKey;

        public FSharpRef<System.Tuple<ModifierKeys, System.Windows.Input.Key[]>> pressedKeys;

        /// <summary>
        /// Same as KeyDownTracker, but the flag is false, which tells InputKeyPressHandler this is
        /// a release.
        /// </summary>
        internal void Invoke(object _arg7, KeyEventArgs k)
        {
            InputKeyPressHandler(
                win, 
                InputKeyToFormsKey, 
                pressedKeys, 
                FSharpOption<System.Tuple<System.Windows.Input.Key, bool>>.Some(new System.Tuple<System.Windows.Input.Key, bool>(k.Key, false))
            );
        }
    }

    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class FocusChangedTracker
    {
        public FSharpFunc<System.Windows.Input.Key, FSharpOption<WinFormsKeys>> InputKeyToFormsKey;

        public FSharpRef<System.Tuple<ModifierKeys, System.Windows.Input.Key[]>> pressedKeys;

        /// <summary>
        /// Passes null, meaning None, so InputKeyPressHandler is called on a focus change with no
        /// key information and only the shared pressedKeys state.
        /// </summary>
        internal void Invoke(object _arg8, KeyboardFocusChangedEventArgs l)
        {
            InputKeyPressHandler(win, InputKeyToFormsKey, pressedKeys, null);
        }
    }

    [Serializable]
    internal sealed class LocationChangedAttacher : FSharpFunc<EventHandler, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal LocationChangedAttacher(Window window)
        {
            this.window = window;
        }

        public override Unit Invoke(EventHandler eventDelegate)
        {
            // Together with LocationChangedDetacher, this forms the add and remove pair for LocationChanged.
            window.LocationChanged += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// The window captured here must be the one used by LocationChangedAttacher, and the delegate
    /// must be that same instance, or nothing is removed.
    /// </summary>
    [Serializable]
    internal sealed class LocationChangedDetacher : FSharpFunc<EventHandler, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal LocationChangedDetacher(Window window)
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
    /// Holds the curried callback. Invoke has the (object, EventArgs) shape so it can back a plain
    /// EventHandler such as the one LocationChanged uses.
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class EventArgsCallbackAdapter
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public EventArgsCallbackAdapter(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, EventArgs delegateArg1)
        {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(
               callback, delegateArg0, delegateArg1
            );
        }
    }

    [Serializable]
    internal sealed class LocationChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal LocationChangedHandlerFactory()
        {

        }

        /// <summary>
        /// Builds a new EventHandler on each call. Callers must keep the returned delegate to pass
        /// to LocationChangedDetacher later.
        /// </summary>
        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
        {
            return new EventHandler(
                new EventArgsCallbackAdapter(callback).Invoke
            );
        }

        internal static readonly LocationChangedHandlerFactory Instance = new LocationChangedHandlerFactory();
    }

    [Serializable]
    internal sealed class WindowLoadedAttacher : FSharpFunc<RoutedEventHandler, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal WindowLoadedAttacher(Window window)
        {
            this.window = window;
        }

        /// <summary>
        /// This second Loaded add and remove pair works on the same event as AddLoadedHandler and RemoveLoadedHandler, but through
        /// a different captured window field.
        /// </summary>
        public override Unit Invoke(RoutedEventHandler eventDelegate)
        {
            ((FrameworkElement)window).Loaded += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Removes a Loaded handler only when it is given the delegate that WindowLoadedAttacher added
    /// to the same window.
    /// </summary>
    [Serializable]
    internal sealed class WindowLoadedDetacher : FSharpFunc<RoutedEventHandler, Unit>
    {
        public Window window;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal WindowLoadedDetacher(Window window)
        {
            this.window = window;
        }

        public override Unit Invoke(RoutedEventHandler eventDelegate)
        {
            ((FrameworkElement)window).Loaded -= eventDelegate;
            return null;
        }
    }

    [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed partial class RoutedEventCallbackAdapter
    {
        /// <summary>
        /// The curried F# callback this adapter forwards routed events to. It takes the sender
        /// first and then the RoutedEventArgs.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback;
    }
}

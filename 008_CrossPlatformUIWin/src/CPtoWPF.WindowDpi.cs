/*
 * Adapts WPF window events and a Win32 window message into F# function objects so that F#-style
 * event code can subscribe to them, and turns per-monitor DPI into a UI scale stream. Each
 * Add/Remove class attaches or detaches one given delegate on a window event, and each bridge
 * factory wraps a curried F# callback taking sender then args in the .NET delegate type that event
 * needs. On Loaded, LoadedDpiScaleHandler reads the monitor DPI, stores DPI/96 in the shared
 * currentScale reference and passes it to handleEvent with no rectangle. Once the window has a
 * native handle, DpiHookInstaller adds a message hook that pushes a scale and a rectangle for
 * message 0x02E0 into a subject, and ScaleChangeHandler forwards such pairs to handleEvent.
 * DpiScaleUpdater uses reflection to force the render target's DPI scale to 1.0.
 */
using Microsoft.FSharp.Core;
using System;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace CrossPlatformUIWin
{
    public static partial class CPtoWPF
    {
        internal sealed partial class WindowBoundsGetter : FSharpFunc<Unit, Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle>>
        {
            /// <summary>
            /// Returns the working area of the screen holding the window, then the window's own
            /// screen bounds, in that order.
            /// </summary>
            public override Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle> Invoke(Unit unit)
            {
                // The window is found through its content element rather than taken directly, and
                // it is that window's presentation source that decides whether screen coordinates
                // are available.
                var contentWindow = System.Windows.Window.GetWindow((System.Windows.FrameworkElement)window.Content);
                // PointToScreen needs a visual connected to a presentation source, so before the
                // window has one the top-left falls back to (0, 0) and the bounds start at the
                // screen origin.
                var topLeft = System.Windows.PresentationSource.FromVisual(contentWindow) == null
                    ? new System.Windows.Point(0.0, 0.0)
                    : window.PointToScreen(new System.Windows.Point(0.0, 0.0));
                // Coordinates and sizes are truncated to int. ActualWidth and ActualHeight are the
                // window's rendered size, so a window sized to content still gives a real value.
                var bounds = new System.Drawing.Rectangle(
                    new System.Drawing.Point((int)topLeft.X, (int)topLeft.Y),
                    new System.Drawing.Size((int)window.ActualWidth, (int)window.ActualHeight));
                // Screen.GetWorkingArea picks the screen that contains the largest part of the
                // rectangle, so a window spanning two monitors gets the working area of the one it
                // mostly covers.
                return new Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle>(Forms.Screen.GetWorkingArea(bounds), bounds);
            }
        }

        /// <summary>
        /// Callback that ignores its argument; the single shared Instance avoids allocating a new
        /// object for each use.
        /// </summary>
        internal sealed class NoOpUnitFunc : FSharpFunc<Unit, Unit>
        {
            internal NoOpUnitFunc()
            {
            }

            public override Unit Invoke(Unit unit)
            {
                // F# represents unit as null, so returning null is the normal unit result.
                return null;
            }

            internal static readonly NoOpUnitFunc Instance = new NoOpUnitFunc();
        }

        /// <summary>
        /// Ignores the event args and returns unit; a shared instance is kept in Instance.
        /// </summary>
        internal sealed class NoOpEventArgsFunc : FSharpFunc<EventArgs, Unit>
        {
            internal NoOpEventArgsFunc()
            {
            }

            public override Unit Invoke(EventArgs args)
            {
                return null;
            }

            internal static readonly NoOpEventArgsFunc Instance = new NoOpEventArgsFunc();
        }

        /// <summary>
        /// Attaches the delegate it is given to the window's LocationChanged event, with
        /// RemoveLocationChangedHandler below as its counterpart.
        /// </summary>
        internal sealed class AddLocationChangedHandler : FSharpFunc<EventHandler, Unit>
        {
            public System.Windows.Window window;

            internal AddLocationChangedHandler(System.Windows.Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                window.LocationChanged += eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Detaching with -= works by delegate equality, so this must get the same delegate
        /// instance that AddLocationChangedHandler attached or the handler stays subscribed.
        /// </summary>
        internal sealed class RemoveLocationChangedHandler : FSharpFunc<EventHandler, Unit>
        {
            public System.Windows.Window window;

            internal RemoveLocationChangedHandler(System.Windows.Window window)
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
        /// Holds a curried F# callback and exposes it with the (sender, args) signature of
        /// EventHandler.
        /// </summary>
        internal sealed class EventHandlerBridge
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public EventHandlerBridge(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, EventArgs delegateArg1)
            {
                // InvokeFast applies both arguments to the curried function in one call instead of
                // creating the partial application for the sender first.
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }

        internal sealed class EventHandlerBridgeFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal EventHandlerBridgeFactory()
            {
            }

            /// <summary>
            /// Each call builds a new bridge and delegate, so two calls with the same callback give
            /// two delegates that are not equal; to detach, keep the one returned here.
            /// </summary>
            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new EventHandlerBridge(callback).Invoke);
            }

            internal static readonly EventHandlerBridgeFactory Instance = new EventHandlerBridgeFactory();
        }

        /// <summary>
        /// Attaches a delegate to SizeChanged; RemoveSizeChangedHandler must later receive the same
        /// delegate to detach it.
        /// </summary>
        internal sealed class AddSizeChangedHandler : FSharpFunc<System.Windows.SizeChangedEventHandler, Unit>
        {
            public System.Windows.Window window;

            internal AddSizeChangedHandler(System.Windows.Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(System.Windows.SizeChangedEventHandler eventDelegate)
            {
                window.SizeChanged += eventDelegate;
                return null;
            }
        }

        internal sealed class RemoveSizeChangedHandler : FSharpFunc<System.Windows.SizeChangedEventHandler, Unit>
        {
            public System.Windows.Window window;

            internal RemoveSizeChangedHandler(System.Windows.Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(System.Windows.SizeChangedEventHandler eventDelegate)
            {
                window.SizeChanged -= eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Adapts a curried F# callback to the (sender, SizeChangedEventArgs) shape that
        /// SizeChangedEventHandler requires.
        /// </summary>
        internal sealed class SizeChangedBridge
        {
            public FSharpFunc<object, FSharpFunc<System.Windows.SizeChangedEventArgs, Unit>> callback;

            public SizeChangedBridge(FSharpFunc<object, FSharpFunc<System.Windows.SizeChangedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, System.Windows.SizeChangedEventArgs delegateArg1)
            {
                FSharpFunc<object, System.Windows.SizeChangedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }

        internal sealed class SizeChangedBridgeFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.SizeChangedEventArgs, Unit>>, System.Windows.SizeChangedEventHandler>
        {
            internal SizeChangedBridgeFactory()
            {
            }

            /// <summary>
            /// A fresh bridge is made per call, so the returned delegate is the only one that will
            /// match when removing the handler.
            /// </summary>
            public override System.Windows.SizeChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.SizeChangedEventArgs, Unit>> callback)
            {
                return new System.Windows.SizeChangedEventHandler(new SizeChangedBridge(callback).Invoke);
            }

            internal static readonly SizeChangedBridgeFactory Instance = new SizeChangedBridgeFactory();
        }

        /// <summary>
        /// Discards the size-change args and returns unit; reused through Instance.
        /// </summary>
        internal sealed class NoOpSizeChangedArgsFunc : FSharpFunc<System.Windows.SizeChangedEventArgs, Unit>
        {
            internal NoOpSizeChangedArgsFunc()
            {
            }

            public override Unit Invoke(System.Windows.SizeChangedEventArgs args)
            {
                return null;
            }

            internal static readonly NoOpSizeChangedArgsFunc Instance = new NoOpSizeChangedArgsFunc();
        }

        /// <summary>
        /// Attaches to SourceInitialized, which WPF raises once the native window handle exists.
        /// </summary>
        internal sealed class AddSourceInitializedHandler : FSharpFunc<EventHandler, Unit>
        {
            public System.Windows.Window nativeWindow;

            internal AddSourceInitializedHandler(System.Windows.Window nativeWindow)
            {
                this.nativeWindow = nativeWindow;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                nativeWindow.SourceInitialized += eventDelegate;
                return null;
            }
        }

        internal sealed class RemoveSourceInitializedHandler : FSharpFunc<EventHandler, Unit>
        {
            public System.Windows.Window nativeWindow;

            internal RemoveSourceInitializedHandler(System.Windows.Window nativeWindow)
            {
                this.nativeWindow = nativeWindow;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                nativeWindow.SourceInitialized -= eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Same adaptation as EventHandlerBridge: the curried callback is applied to sender and
        /// args together.
        /// </summary>
        internal sealed class PlainEventBridge
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public PlainEventBridge(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, EventArgs delegateArg1)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }

        internal sealed class PlainEventBridgeFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal PlainEventBridgeFactory()
            {
            }

            /// <summary>
            /// Returns a new EventHandler per call; equality for later removal depends on keeping
            /// this instance.
            /// </summary>
            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new PlainEventBridge(callback).Invoke);
            }

            internal static readonly PlainEventBridgeFactory Instance = new PlainEventBridgeFactory();
        }

        /// <summary>
        /// Overrides the DPI scale held by a window's composition target through reflection, using
        /// members the caller has already looked up and passed in.
        /// </summary>
        internal sealed class DpiScaleUpdater : FSharpFunc<EventArgs, Unit>
        {
            public System.Windows.Window nativeWindow;
            public FieldInfo currentDPIScale;
            public MethodInfo NotifyRendererOfDpiChange;
            public MethodInfo UpdateWorldTransform;
            public MethodInfo UpdateWindowSettings;

            internal DpiScaleUpdater(System.Windows.Window nativeWindow, FieldInfo currentDPIScale, MethodInfo NotifyRendererOfDpiChange, MethodInfo UpdateWorldTransform, MethodInfo UpdateWindowSettings)
            {
                this.nativeWindow = nativeWindow;
                this.currentDPIScale = currentDPIScale;
                this.NotifyRendererOfDpiChange = NotifyRendererOfDpiChange;
                this.UpdateWorldTransform = UpdateWorldTransform;
                this.UpdateWindowSettings = UpdateWindowSettings;
            }

            /// <summary>
            /// Needs a presentation source: before the window has one, FromVisual yields null and
            /// reading CompositionTarget fails, so this must run once the native window exists.
            /// </summary>
            public override Unit Invoke(EventArgs args)
            {
                System.Windows.Media.CompositionTarget target = System.Windows.PresentationSource.FromVisual(nativeWindow).CompositionTarget;
                // The currentDPIScale field is read from the composition target and returns an
                // object whose private dpiScale field holds the scale.
                object scaleHolder = currentDPIScale.GetValue(target);
                FieldInfo scaleField = scaleHolder.GetType().GetField("dpiScale", BindingFlags.Instance | BindingFlags.NonPublic);
                // The scale is set to 1.0 on both axes before any notification, so the three calls
                // below all see the new value.
                scaleField.SetValue(scaleHolder, new System.Windows.DpiScale(1.0, 1.0));
                // Order matters: the renderer is told of the change first, then the world
                // transform is rebuilt from the same holder object that was just modified, then
                // the window settings are refreshed.
                NotifyRendererOfDpiChange.Invoke(target, new object[] { true });
                UpdateWorldTransform.Invoke(target, new object[] { scaleHolder });
                UpdateWindowSettings.Invoke(target, Array.Empty<object>());
                return null;
            }
        }

        internal sealed partial class ScaleChangeHandler : FSharpFunc<Tuple<double, FSharpOption<_RECT>>, Unit>
        {
            public BehaviorSubject<double> uiScale;
            /// <summary>
            /// Reference cell shared with LoadedDpiScaleHandler, so both paths read and update the
            /// same current scale.
            /// </summary>
            public FSharpRef<double> currentScale;

            public override Unit Invoke(Tuple<double, FSharpOption<_RECT>> tupledArg)
            {
                handleEvent(win, uiScale, currentScale, tupledArg);
                return null;
            }
        }

        /// <summary>
        /// Adds a delegate to SourceInitialized, like AddSourceInitializedHandler, with
        /// UnsubscribeSourceInitialized as its counterpart.
        /// </summary>
        internal sealed class SubscribeSourceInitialized : FSharpFunc<EventHandler, Unit>
        {
            public System.Windows.Window nativeWindow;

            internal SubscribeSourceInitialized(System.Windows.Window nativeWindow)
            {
                this.nativeWindow = nativeWindow;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                nativeWindow.SourceInitialized += eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Removal only succeeds for the same delegate instance that SubscribeSourceInitialized
        /// attached.
        /// </summary>
        internal sealed class UnsubscribeSourceInitialized : FSharpFunc<EventHandler, Unit>
        {
            public System.Windows.Window nativeWindow;

            internal UnsubscribeSourceInitialized(System.Windows.Window nativeWindow)
            {
                this.nativeWindow = nativeWindow;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                nativeWindow.SourceInitialized -= eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Another EventHandler adapter that calls the curried callback with sender and args in one
        /// step.
        /// </summary>
        internal sealed class EventArgsBridge
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public EventArgsBridge(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, EventArgs delegateArg1)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }

        internal sealed class EventArgsBridgeFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal EventArgsBridgeFactory()
            {
            }

            /// <summary>
            /// Each call yields a distinct delegate wrapping a new bridge.
            /// </summary>
            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new EventArgsBridge(callback).Invoke);
            }

            internal static readonly EventArgsBridgeFactory Instance = new EventArgsBridgeFactory();
        }

        /// <summary>
        /// Window message hook that turns message 0x02E0 into a (scale, rectangle) pair on the
        /// subject.
        /// </summary>
        internal sealed class DpiChangedHookHandler
        {
            public Subject<Tuple<double, FSharpOption<_RECT>>> onStartAndDPIChangeSubject;

            public DpiChangedHookHandler(Subject<Tuple<double, FSharpOption<_RECT>>> onStartAndDPIChangeSubject)
            {
                this.onStartAndDPIChangeSubject = onStartAndDPIChangeSubject;
            }

            /// <summary>
            /// Always returns zero; handled is set only for the matched message, so every other
            /// message continues to WPF's normal processing.
            /// </summary>
            internal IntPtr Invoke(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
            {
                if (msg == 0x02E0)
                {
                    // The bits of wParam from bit 16 upward are divided by 96 to give the scale;
                    // for example, 144 in those bits gives 144 / 96 = 1.5.
                    double scale = (wParam.ToInt64() >> 16) / 96.0;
                    // lParam is treated as a pointer to a rectangle and copied into a managed
                    // _RECT before it is pushed.
                    _RECT rect = Marshal.PtrToStructure<_RECT>(lParam);
                    onStartAndDPIChangeSubject.OnNext(new Tuple<double, FSharpOption<_RECT>>(scale, FSharpOption<_RECT>.Some(rect)));
                    // Marking the message handled keeps WPF from also processing it after the
                    // subject has been notified.
                    handled = true;
                }
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Installs the DPI message hook on the window's native handle, pushing into the given
        /// subject.
        /// </summary>
        internal sealed class DpiHookInstaller : FSharpFunc<EventArgs, Unit>
        {
            public System.Windows.Window nativeWindow;
            public Subject<Tuple<double, FSharpOption<_RECT>>> onStartAndDPIChangeSubject;

            internal DpiHookInstaller(System.Windows.Window nativeWindow, Subject<Tuple<double, FSharpOption<_RECT>>> onStartAndDPIChangeSubject)
            {
                this.nativeWindow = nativeWindow;
                this.onStartAndDPIChangeSubject = onStartAndDPIChangeSubject;
            }

            public override Unit Invoke(EventArgs args)
            {
                // The handle exists only once the native window has been created, so this is meant
                // to run from SourceInitialized; each call adds another hook, and two calls would
                // push every matched message twice.
                HwndSource.FromHwnd(new WindowInteropHelper(nativeWindow).Handle)
                    .AddHook(new HwndSourceHook(new DpiChangedHookHandler(onStartAndDPIChangeSubject).Invoke));
                return null;
            }
        }

        /// <summary>
        /// Attaches to Loaded; RemoveLoadedHandler detaches the same delegate.
        /// </summary>
        internal sealed class AddLoadedHandler : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
        {
            public System.Windows.Window nativeWindow;

            internal AddLoadedHandler(System.Windows.Window nativeWindow)
            {
                this.nativeWindow = nativeWindow;
            }

            public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
            {
                nativeWindow.Loaded += eventDelegate;
                return null;
            }
        }

        internal sealed class RemoveLoadedHandler : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
        {
            public System.Windows.Window nativeWindow;

            internal RemoveLoadedHandler(System.Windows.Window nativeWindow)
            {
                this.nativeWindow = nativeWindow;
            }

            public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
            {
                nativeWindow.Loaded -= eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Adapts a curried F# callback to RoutedEventHandler's (sender, RoutedEventArgs)
        /// signature.
        /// </summary>
        internal sealed class RoutedEventBridge
        {
            public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

            public RoutedEventBridge(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1)
            {
                FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }

        internal sealed class RoutedEventBridgeFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
        {
            internal RoutedEventBridgeFactory()
            {
            }

            public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
            {
                // A new bridge is built for every call, so the returned delegate must be kept for
                // removal.
                return new System.Windows.RoutedEventHandler(new RoutedEventBridge(callback).Invoke);
            }

            internal static readonly RoutedEventBridgeFactory Instance = new RoutedEventBridgeFactory();
        }

        internal sealed partial class LoadedDpiScaleHandler : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
        {
            public System.Windows.Window nativeWindow;
            public BehaviorSubject<double> uiScale;
            public FSharpRef<double> currentScale;

            public override Unit Invoke(System.Windows.RoutedEventArgs args)
            {
                // MonitorFromWindow is called with flag 0, and the per-monitor DPI query follows.
                // If that query throws or yields no DPI, the catch falls back to the device caps
                // of the screen device context.
                IntPtr handle = new WindowInteropHelper(nativeWindow).Handle;
                IntPtr monitor = MonitorFromWindow(handle, 0u);
                uint dpiX = 0u;
                uint dpiY = 0u;
                try
                {
                    GetDpiForMonitor(monitor, 0, ref dpiX, ref dpiY);
                    // A zero DPI is treated as a failure so that the device-caps fallback below
                    // also covers a query that returns without filling the values.
                    if (dpiX == 0u) throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
                    IntPtr hdc = graphics.GetHdc();
                    // The screen device context from a Graphics over the zero handle gives logical
                    // pixels per inch for each axis.
                    int logPixelsX = GetDeviceCaps(hdc, 88);
                    int logPixelsY = GetDeviceCaps(hdc, 90);
                    dpiX = (uint)logPixelsX;
                    dpiY = (uint)logPixelsY;
                }
                // Only the horizontal DPI sets the scale: 96 gives 1.0, 120 gives 1.25 and 144
                // gives 1.5. It is stored in the shared reference before handleEvent runs, so
                // handleEvent sees the new value.
                currentScale.contents = dpiX / 96.0;
                // Null is F#'s None for the option, since at load there is no suggested rectangle,
                // unlike the pairs from the message hook.
                handleEvent(win, uiScale, currentScale, new Tuple<double, FSharpOption<_RECT>>(currentScale.contents, null));
                return null;
            }
        }

        /// <summary>
        /// Lets an action written for any FrameworkElement be used where a function of Window is
        /// needed; Window derives from FrameworkElement.
        /// </summary>
        internal sealed class WindowToElementAdapter : FSharpFunc<System.Windows.Window, Unit>
        {
            public FSharpFunc<System.Windows.FrameworkElement, Unit> elementAction;

            internal WindowToElementAdapter(FSharpFunc<System.Windows.FrameworkElement, Unit> elementAction)
            {
                this.elementAction = elementAction;
            }

            public override Unit Invoke(System.Windows.Window window)
            {
                // The action's own unit result is returned unchanged.
                return elementAction.Invoke(window);
            }
        }

        /// <summary>
        /// Pushes each value into a BehaviorSubject, which keeps the latest value and replays it to
        /// later subscribers.
        /// </summary>
        internal sealed class ScaleValuePusher : FSharpFunc<double, Unit>
        {
            public BehaviorSubject<double> scaleSubject;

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
        /// Sets the window's Top, in WPF device-independent units, from a double.
        /// </summary>
        internal sealed class TopSetter : FSharpFunc<double, Unit>
        {
            public System.Windows.Window window;

            internal TopSetter(System.Windows.Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(double top)
            {
                window.Top = top;
                return null;
            }
        }

        /// <summary>
        /// Sets the window's Left in device-independent units; together with TopSetter it lets F#
        /// code position the window.
        /// </summary>
        internal sealed class LeftSetter : FSharpFunc<double, Unit>
        {
            public System.Windows.Window window;

            internal LeftSetter(System.Windows.Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(double left)
            {
                window.Left = left;
                return null;
            }
        }
    }
}

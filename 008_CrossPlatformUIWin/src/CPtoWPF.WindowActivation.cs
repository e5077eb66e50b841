/*
 * Connects F# function values to WPF window and control events, and feeds the results into
 * observable subjects such as win.active and scrollViewer.scrollOffset. Handler factories turn
 * curried F# callbacks into EventHandler delegates, which subscriber and unsubscriber objects
 * attach to or detach from a window or ScrollViewer. Click-through is set up in two steps that
 * share two FSharpRef cells. First, an initializer waits for the native handle, reads the extended
 * style and picks a setter for the process bitness. Then an applier, subscribed to
 * win.clickThrough, rewrites that style for each value. Other closures activate, close or
 * re-topmost a window, run work on its dispatcher, and add or remove child elements.
 */
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using System;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using static EpicPenCommonUtils.Utils;

namespace CrossPlatformUIWin
{
    public static partial class CPtoWPF
    {
        /// <summary>
        /// Holds a curried F# callback. Its Invoke method is the target of the EventHandler that
        /// ActivatedEventHandlerFactory builds, so WPF raises the event straight into the F#
        /// function.
        /// </summary>
        internal sealed class ActivatedCallbackInvoker
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public ActivatedCallbackInvoker(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, EventArgs args)
            {
                // InvokeFast applies sender and args in one call when the callback is an optimized
                // two-argument closure, and one argument at a time otherwise. The Unit result is
                // dropped because EventHandler returns void.
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
            }
        }

        /// <summary>
        /// Converts an F# callback into an EventHandler. It takes no state, so one shared Instance
        /// serves every caller.
        /// </summary>
        internal sealed class ActivatedEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal ActivatedEventHandlerFactory()
            {
            }

            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                // Each call creates a new invoker and so a new delegate. Delegates bound to
                // different invoker objects are not equal, so removing a handler with -= works
                // only with the exact instance returned here, and callers must keep it.
                return new EventHandler(new ActivatedCallbackInvoker(callback).Invoke);
            }

            internal static readonly ActivatedEventHandlerFactory Instance = new ActivatedEventHandlerFactory();
        }

        internal sealed partial class ActivatedActiveSetter
        {
            /// <summary>
            /// Reports activation as true on win.active. DeactivatedActiveSetter reports false, so
            /// subscribers see the window's activation state change in step with WPF.
            /// </summary>
            internal void Invoke(EventArgs args)
            {
                win.active.OnNext(true);
            }
        }

        /// <summary>
        /// Attaches a handler to Window.Deactivated. To detach it later, DeactivatedUnsubscriber
        /// must get the very same delegate instance.
        /// </summary>
        internal sealed class DeactivatedSubscriber : FSharpFunc<EventHandler, Unit>
        {
            public Window window;

            internal DeactivatedSubscriber(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                window.Deactivated += eventDelegate;
                // F# represents unit as null, so null is the normal return value for every
                // Unit-returning closure here.
                return null;
            }
        }

        /// <summary>
        /// Reverses DeactivatedSubscriber. If the delegate is not the instance that was attached,
        /// the -= removes nothing.
        /// </summary>
        internal sealed class DeactivatedUnsubscriber : FSharpFunc<EventHandler, Unit>
        {
            public Window window;

            internal DeactivatedUnsubscriber(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                window.Deactivated -= eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Same role as ActivatedCallbackInvoker, but bound to the Deactivated event's handler.
        /// </summary>
        internal sealed class DeactivatedCallbackInvoker
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public DeactivatedCallbackInvoker(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, EventArgs args)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
            }
        }

        internal sealed class DeactivatedEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal DeactivatedEventHandlerFactory()
            {
            }

            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                // Like the activated factory, each call yields a distinct delegate that must be
                // kept for later unsubscription.
                return new EventHandler(new DeactivatedCallbackInvoker(callback).Invoke);
            }

            internal static readonly DeactivatedEventHandlerFactory Instance = new DeactivatedEventHandlerFactory();
        }

        internal sealed partial class DeactivatedActiveSetter
        {
            internal void Invoke(EventArgs args)
            {
                // Pushes false so that win.active returns to inactive whenever the window loses
                // activation.
                win.active.OnNext(false);
            }
        }

        /// <summary>
        /// Attaches to SourceInitialized, which WPF raises once the window's native HWND has been
        /// created. Code that needs a real handle can start from here.
        /// </summary>
        internal sealed class SourceInitializedSubscriber : FSharpFunc<EventHandler, Unit>
        {
            public Window window;

            internal SourceInitializedSubscriber(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                window.SourceInitialized += eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Detaches a SourceInitialized handler. It needs the same delegate instance that was
        /// attached.
        /// </summary>
        internal sealed class SourceInitializedUnsubscriber : FSharpFunc<EventHandler, Unit>
        {
            public Window window;

            internal SourceInitializedUnsubscriber(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                window.SourceInitialized -= eventDelegate;
                return null;
            }
        }

        internal sealed class SourceInitializedCallbackInvoker
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public SourceInitializedCallbackInvoker(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, EventArgs args)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
            }
        }

        /// <summary>
        /// Builds SourceInitialized handlers from F# callbacks, with a new delegate per call.
        /// </summary>
        internal sealed class SourceInitializedEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal SourceInitializedEventHandlerFactory()
            {
            }

            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new SourceInitializedCallbackInvoker(callback).Invoke);
            }

            internal static readonly SourceInitializedEventHandlerFactory Instance = new SourceInitializedEventHandlerFactory();
        }

        /// <summary>
        /// Unpacks the (hwnd, index, value) tuple into SetWindowLongPtr and returns its int result.
        /// ClickThroughInitializer picks this variant when the process is 64-bit.
        /// </summary>
        internal sealed class SetWindowLongPtrFunc : FSharpFunc<Tuple<nint, int, int>, int>
        {
            internal SetWindowLongPtrFunc()
            {
            }

            public override int Invoke(Tuple<nint, int, int> args)
            {
                nint hwnd = args.Item1;
                int index = args.Item2;
                int value = args.Item3;
                return SetWindowLongPtr(hwnd, index, value);
            }

            internal static readonly SetWindowLongPtrFunc Instance = new SetWindowLongPtrFunc();
        }

        /// <summary>
        /// Counterpart of SetWindowLongPtrFunc for 32-bit processes; it passes the same tuple
        /// fields to SetWindowLong.
        /// </summary>
        internal sealed class SetWindowLongFunc : FSharpFunc<Tuple<nint, int, int>, int>
        {
            internal SetWindowLongFunc()
            {
            }

            public override int Invoke(Tuple<nint, int, int> args)
            {
                nint hwnd = args.Item1;
                int index = args.Item2;
                int value = args.Item3;
                return SetWindowLong(hwnd, index, value);
            }

            internal static readonly SetWindowLongFunc Instance = new SetWindowLongFunc();
        }

        /// <summary>
        /// Writes the window's extended style for each click-through value. It relies on
        /// ClickThroughInitializer having filled the shared ref cells first.
        /// </summary>
        internal sealed class ClickThroughApplier : FSharpFunc<bool, Unit>
        {
            // GWL_EXSTYLE
            private const int ExtendedStyleIndex = -20;
            // WS_EX_TRANSPARENT
            private const int TransparentStyle = 32;

            /// <summary>
            /// Shared with ClickThroughInitializer and None until that initializer runs. It holds
            /// whichever of the two setter functions matches the process bitness.
            /// </summary>
            public FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> setWindowLong;
            /// <summary>
            /// The extended style as read once at initialization. Every write starts from this
            /// snapshot, not from the window's current style.
            /// </summary>
            public FSharpRef<FSharpOption<int>> extendedStyle;
            public nint hwnd;

            internal ClickThroughApplier(FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> setWindowLong, FSharpRef<FSharpOption<int>> extendedStyle, nint hwnd)
            {
                this.setWindowLong = setWindowLong;
                this.extendedStyle = extendedStyle;
                this.hwnd = hwnd;
            }

            public override Unit Invoke(bool clickThrough)
            {
                FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>> setter = setWindowLong.contents;
                // FSharpOption represents None as null. Values that arrive before initialization
                // are ignored, not queued.
                if (setter == null)
                {
                    return null;
                }
                // Example: with a saved style of 256, true writes 256 | 32 = 288 and false writes
                // 256. If the saved style already contained bit 32, both branches write the same
                // value.
                if (clickThrough)
                {
                    // extendedStyle is Some whenever setter is, because the initializer sets both
                    // cells in the same branch, so .Value does not meet None here.
                    setter.Value.Invoke(new Tuple<nint, int, int>(hwnd, ExtendedStyleIndex, extendedStyle.contents.Value | TransparentStyle));
                }
                else
                {
                    // Writes back the style as it was read at initialization. Any style changes
                    // made to the window since then are replaced.
                    setter.Value.Invoke(new Tuple<nint, int, int>(hwnd, ExtendedStyleIndex, extendedStyle.contents.Value | 0));
                }
                return null;
            }
        }

        internal sealed partial class ClickThroughInitializer : FSharpFunc<EventArgs, Unit>
        {
            /// <summary>
            /// Ref cell holding the disposables list. The click-through subscription is prepended
            /// to it so that it can be disposed together with the other entries.
            /// </summary>
            public FSharpRef<FSharpList<IDisposable>> dispList;
            public Window window;
            public FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> setWindowLong;
            public FSharpRef<FSharpOption<int>> extendedStyle;

            /// <summary>
            /// Must run after the native window exists, such as from a SourceInitialized handler,
            /// because the style is read from and written to its HWND.
            /// </summary>
            public override Unit Invoke(EventArgs args)
            {
                // A pointer size of 8 bytes means a 64-bit process, which needs the pointer-sized
                // window-long functions.
                bool is64Bit = Marshal.SizeOf(typeof(nint)) == 8;
                // WindowInteropHelper.Handle is zero until the window's native source is created.
                // Running this earlier would read and write styles against a zero handle.
                nint hwnd = new WindowInteropHelper(window).Handle;
                if (is64Bit)
                {
                    setWindowLong.contents = FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>.Some(SetWindowLongPtrFunc.Instance);
                    // Index -20 is the same extended-style index that ClickThroughApplier writes.
                    // The value read here becomes the base for every later click-through toggle.
                    extendedStyle.contents = FSharpOption<int>.Some(GetWindowLongPtr(hwnd, -20));
                }
                else
                {
                    setWindowLong.contents = FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>.Some(SetWindowLongFunc.Instance);
                    extendedStyle.contents = FSharpOption<int>.Some(GetWindowLong(hwnd, -20));
                }
                // The applier shares these same ref cells and this hwnd. From now on, each value
                // published on win.clickThrough rewrites the window's extended style.
                IDisposable subscription = robustSubscribe<bool>(new ClickThroughApplier(setWindowLong, extendedStyle, hwnd), win.clickThrough);
                // Cons prepends the new subscription, so the list holds the newest subscriptions
                // first.
                dispList.contents = FSharpList<IDisposable>.Cons(subscription, dispList.contents);
                return null;
            }
        }

        /// <summary>
        /// Wraps Window.Activate as a unit-to-unit F# function so it can be passed wherever such a
        /// closure is expected.
        /// </summary>
        internal sealed class WindowActivator : FSharpFunc<Unit, Unit>
        {
            public Window window;

            internal WindowActivator(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(Unit unit)
            {
                window.Activate();
                return null;
            }
        }

        internal sealed partial class TopmostRefresher : FSharpFunc<Unit, Unit>
        {
            public Window window;

            public override Unit Invoke(Unit unit)
            {
                // When topMostMode's current value is the first union case (Tag 0), the window's
                // Topmost setting is left untouched.
                if (win.topMostMode.Value.Tag == 0)
                {
                    return null;
                }
                // Setting true alone would not change anything when Topmost is already true.
                // Passing through false makes the true assignment a real change that WPF applies
                // again.
                window.Topmost = false;
                window.Topmost = true;
                return null;
            }
        }

        /// <summary>
        /// Wraps Window.Close as a unit-to-unit closure.
        /// </summary>
        internal sealed class WindowCloser : FSharpFunc<Unit, Unit>
        {
            public Window window;

            internal WindowCloser(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(Unit unit)
            {
                window.Close();
                return null;
            }
        }

        /// <summary>
        /// Adapts an F# unit function to a parameterless Action, passing null as the unit argument.
        /// </summary>
        internal sealed class ActionInvoker
        {
            public FSharpFunc<Unit, Unit> func;

            public ActionInvoker(FSharpFunc<Unit, Unit> func)
            {
                this.func = func;
            }

            internal void Invoke()
            {
                func.Invoke(null);
            }
        }

        internal sealed class DispatcherInvoker : FSharpFunc<FSharpFunc<Unit, Unit>, Unit>
        {
            public Window window;

            internal DispatcherInvoker(Window window)
            {
                this.window = window;
            }

            public override Unit Invoke(FSharpFunc<Unit, Unit> func)
            {
                // Dispatcher.Invoke runs the function on the window's UI thread and blocks the
                // caller until it finishes. If the caller is already on that thread, the function
                // runs directly.
                window.Dispatcher.Invoke(new Action(new ActionInvoker(func).Invoke));
                return null;
            }
        }

        /// <summary>
        /// Upcasts a Grid to FrameworkElement, so a single element action can be reused for
        /// Grid-typed pipelines.
        /// </summary>
        internal sealed class GridElementAdapter : FSharpFunc<Grid, Unit>
        {
            public FSharpFunc<FrameworkElement, Unit> elementAction;

            internal GridElementAdapter(FSharpFunc<FrameworkElement, Unit> elementAction)
            {
                this.elementAction = elementAction;
            }

            public override Unit Invoke(Grid grid)
            {
                return elementAction.Invoke(grid);
            }
        }

        /// <summary>
        /// Adds an element to the captured children collection and returns the index that
        /// UIElementCollection.Add reports.
        /// </summary>
        internal sealed class ChildAdder : FSharpFunc<UIElement, int>
        {
            public UIElementCollection children;

            internal ChildAdder(UIElementCollection children)
            {
                this.children = children;
            }

            public override int Invoke(UIElement element)
            {
                return children.Add(element);
            }
        }

        /// <summary>
        /// Drops the int result of the wrapped function, for example the index from ChildAdder, so
        /// it fits where a UIElement-to-Unit function is required.
        /// </summary>
        internal sealed class ElementFuncDiscarder : FSharpFunc<UIElement, Unit>
        {
            public FSharpFunc<UIElement, int> func1;

            internal ElementFuncDiscarder(FSharpFunc<UIElement, int> func1)
            {
                this.func1 = func1;
            }

            public override Unit Invoke(UIElement element)
            {
                func1.Invoke(element);
                return null;
            }
        }

        /// <summary>
        /// Removes an element from the captured children collection. The bool-free signature gives
        /// callers no feedback on whether anything was removed.
        /// </summary>
        internal sealed class ElementRemover : FSharpFunc<UIElement, Unit>
        {
            public UIElementCollection children;

            internal ElementRemover(UIElementCollection children)
            {
                this.children = children;
            }

            public override Unit Invoke(UIElement element)
            {
                children.Remove(element);
                return null;
            }
        }

        /// <summary>
        /// Attaches a ScrollChanged handler to the ScrollViewer held in the field named grid.
        /// ScrollChangedUnsubscriber must receive the same delegate to detach it.
        /// </summary>
        internal sealed class ScrollChangedSubscriber : FSharpFunc<ScrollChangedEventHandler, Unit>
        {
            public ScrollViewer grid;

            internal ScrollChangedSubscriber(ScrollViewer grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(ScrollChangedEventHandler eventDelegate)
            {
                grid.ScrollChanged += eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Detaches a ScrollChanged handler, matched by delegate instance.
        /// </summary>
        internal sealed class ScrollChangedUnsubscriber : FSharpFunc<ScrollChangedEventHandler, Unit>
        {
            public ScrollViewer grid;

            internal ScrollChangedUnsubscriber(ScrollViewer grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(ScrollChangedEventHandler eventDelegate)
            {
                grid.ScrollChanged -= eventDelegate;
                return null;
            }
        }

        internal sealed class ScrollChangedCallbackInvoker
        {
            public FSharpFunc<object, FSharpFunc<ScrollChangedEventArgs, Unit>> callback;

            public ScrollChangedCallbackInvoker(FSharpFunc<object, FSharpFunc<ScrollChangedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// Same two-argument InvokeFast pattern as the window-event invokers, but typed for
            /// ScrollChangedEventArgs.
            /// </summary>
            internal void Invoke(object sender, ScrollChangedEventArgs args)
            {
                FSharpFunc<object, ScrollChangedEventArgs>.InvokeFast<Unit>(callback, sender, args);
            }
        }

        internal sealed class ScrollChangedEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<ScrollChangedEventArgs, Unit>>, ScrollChangedEventHandler>
        {
            internal ScrollChangedEventHandlerFactory()
            {
            }

            /// <summary>
            /// Returns a fresh ScrollChangedEventHandler on each call. Keep the result for
            /// unsubscription.
            /// </summary>
            public override ScrollChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<ScrollChangedEventArgs, Unit>> callback)
            {
                return new ScrollChangedEventHandler(new ScrollChangedCallbackInvoker(callback).Invoke);
            }

            internal static readonly ScrollChangedEventHandlerFactory Instance = new ScrollChangedEventHandlerFactory();
        }

        internal sealed partial class ScrollOffsetPublisher : FSharpFunc<ScrollChangedEventArgs, Unit>
        {
            public override Unit Invoke(ScrollChangedEventArgs args)
            {
                // Only the vertical offset is published. A purely horizontal scroll still raises
                // ScrollChanged and republishes the unchanged vertical value.
                scrollViewer.scrollOffset.OnNext(args.VerticalOffset);
                return null;
            }
        }

        /// <summary>
        /// Upcasts a ScrollViewer to FrameworkElement so that it can share the generic element
        /// action.
        /// </summary>
        internal sealed class ScrollViewerAdapter : FSharpFunc<ScrollViewer, Unit>
        {
            public FSharpFunc<FrameworkElement, Unit> elementAction;

            internal ScrollViewerAdapter(FSharpFunc<FrameworkElement, Unit> elementAction)
            {
                this.elementAction = elementAction;
            }

            public override Unit Invoke(ScrollViewer viewer)
            {
                return elementAction.Invoke(viewer);
            }
        }

        /// <summary>
        /// Upcasts a Canvas to FrameworkElement so that it can share the generic element action.
        /// </summary>
        internal sealed class CanvasAdapter : FSharpFunc<Canvas, Unit>
        {
            public FSharpFunc<FrameworkElement, Unit> elementAction;

            internal CanvasAdapter(FSharpFunc<FrameworkElement, Unit> elementAction)
            {
                this.elementAction = elementAction;
            }

            public override Unit Invoke(Canvas canvas)
            {
                return elementAction.Invoke(canvas);
            }
        }

        /// <summary>
        /// Behaves like ChildAdder: it adds to the captured collection and returns the new index.
        /// </summary>
        internal sealed class ElementAdder : FSharpFunc<UIElement, int>
        {
            public UIElementCollection children;

            internal ElementAdder(UIElementCollection children)
            {
                this.children = children;
            }

            public override int Invoke(UIElement element)
            {
                return children.Add(element);
            }
        }

        /// <summary>
        /// Behaves like ElementFuncDiscarder: it runs the wrapped function and drops its int result
        /// so it can serve as a Unit-returning action.
        /// </summary>
        internal sealed class ElementFuncSink : FSharpFunc<UIElement, Unit>
        {
            public FSharpFunc<UIElement, int> func1;

            internal ElementFuncSink(FSharpFunc<UIElement, int> func1)
            {
                this.func1 = func1;
            }

            public override Unit Invoke(UIElement element)
            {
                func1.Invoke(element);
                return null;
            }
        }
    }
}

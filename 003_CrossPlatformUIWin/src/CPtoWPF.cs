/*
 * Adapts between F# function values and WPF events, animations and window geometry. Each small
 * class holds the object it acts on, such as a grid, an animation or a window, and exposes one
 * Invoke. The Add and Remove pairs attach or detach a .NET delegate. The To…Handler singletons
 * turn a curried F# callback into a delegate through a per-call holder object. The …Complete
 * classes run an optional finishing function when an animation ends. GetScreenBounds measures how
 * far a window may move within its monitor's work area, and AddDisposable grows a shared list of
 * disposables. Every Unit-returning Invoke returns null, which is how F# represents unit at
 * runtime.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using System.Reactive.Subjects;
using FSharp.Control.Reactive;
using CrossPlatformUI.UiBlueprint;

namespace CrossPlatformUIWin;

public static partial class CPtoWPF {
    internal sealed partial class GridLoadedAdd : FSharpFunc<RoutedEventHandler, Unit> {
        /// <summary>
        /// Attaches the delegate to the captured element's Loaded event and returns unit as null.
        /// </summary>
        public override Unit Invoke(RoutedEventHandler eventDelegate) {
            grid.Loaded += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a Loaded handler. Removal only takes effect for a delegate equal to the one added:
    /// same target object and method. Pass the delegate instance that was subscribed, because
    /// converting the same callback again yields a different delegate.
    /// </summary>
    internal sealed class GridLoadedRemove : FSharpFunc<RoutedEventHandler, Unit> {
        public FrameworkElement grid;

        internal GridLoadedRemove(FrameworkElement grid) {
            this.grid = grid;
        }

        /// <summary>
        /// If the delegate was never attached, the -= leaves the event unchanged and does not
        /// throw.
        /// </summary>
        public override Unit Invoke(RoutedEventHandler eventDelegate) {
            grid.Loaded -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds a curried F# callback so that an instance method can serve as the target of a
    /// RoutedEventHandler.
    /// </summary>
    internal sealed class RoutedEventCallback {
        public FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback;

        public RoutedEventCallback(FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback) {
            this.callback = callback;
        }

        /// <summary>
        /// InvokeFast applies sender and args in one call when the callback is an optimized
        /// two-argument closure. Otherwise it applies them one at a time, so both curried forms
        /// behave the same.
        /// </summary>
        internal void Invoke(object sender, RoutedEventArgs args) {
            FSharpFunc<object, RoutedEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    internal sealed class ToRoutedEventHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>>, RoutedEventHandler> {
        internal ToRoutedEventHandler() {
        }

        /// <summary>
        /// Builds a fresh holder on every call. Two conversions of the same callback therefore give
        /// unequal delegates, which matters when a later removal must match the added one.
        /// </summary>
        public override RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback) {
            return new RoutedEventHandler(new RoutedEventCallback(callback).Invoke);
        }

        /// <summary>
        /// One shared instance suffices because the converter holds no state.
        /// </summary>
        internal static readonly ToRoutedEventHandler Instance = new ToRoutedEventHandler();
    }

    internal sealed partial class ContainerLoaded {
        /// <summary>
        /// Pushes null into the captured container's loaded stream. Subscribers learn only that
        /// loading happened; the routed event arguments are dropped.
        /// </summary>
        internal void Invoke(RoutedEventArgs args) {
            container.loaded.OnNext(null);
        }
    }

    /// <summary>
    /// Subscribes a handler to the Completed event of one DoubleAnimation captured at construction.
    /// </summary>
    internal sealed class AnimationCompletedAdd : FSharpFunc<EventHandler, Unit> {
        public DoubleAnimation anim;

        internal AnimationCompletedAdd(DoubleAnimation anim) {
            this.anim = anim;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            anim.Completed += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Counterpart of AnimationCompletedAdd; it needs the same delegate instance to actually
    /// unsubscribe.
    /// </summary>
    internal sealed class AnimationCompletedRemove : FSharpFunc<EventHandler, Unit> {
        public DoubleAnimation anim;

        internal AnimationCompletedRemove(DoubleAnimation anim) {
            this.anim = anim;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            anim.Completed -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Wraps a curried (sender, EventArgs) callback so it can back an EventHandler delegate.
    /// </summary>
    internal sealed class AnimationCallback {
        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public AnimationCallback(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object sender, EventArgs args) {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Each Invoke allocates a new AnimationCallback, so the delegates it returns are never equal
    /// to each other.
    /// </summary>
    internal sealed class ToAnimationHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> {
        internal ToAnimationHandler() {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            return new EventHandler(new AnimationCallback(callback).Invoke);
        }

        internal static readonly ToAnimationHandler Instance = new ToAnimationHandler();
    }

    /// <summary>
    /// Animation completion step that discards the event arguments.
    /// </summary>
    internal sealed class AnimationComplete : FSharpFunc<EventArgs, Unit> {
        public FSharpOption<FSharpFunc<Unit, Unit>> complete;

        internal AnimationComplete(FSharpOption<FSharpFunc<Unit, Unit>> complete) {
            this.complete = complete;
        }

        /// <summary>
        /// Hands the optional finishing function and a unit argument to CallOptional. Whether
        /// anything runs depends on that option.
        /// </summary>
        public override Unit Invoke(EventArgs x) {
            CallOptional(complete, null);
            return null;
        }
    }

    /// <summary>
    /// Factory for fade-style animations that share one delay, duration and easing function.
    /// </summary>
    internal sealed class CreateDoubleAnimation : FSharpFunc<int, DoubleAnimation> {
        public FSharpOption<TimeSpan> delay;
        public TimeSpan duration;
        public ExponentialEase ease;

        internal CreateDoubleAnimation(FSharpOption<TimeSpan> delay, TimeSpan duration, ExponentialEase ease) {
            this.delay = delay;
            this.duration = duration;
            this.ease = ease;
        }

        /// <summary>
        /// The index argument does not affect the result, so every call yields an equivalent
        /// animation.
        /// </summary>
        public override DoubleAnimation Invoke(int index) {
            // Only To is set (1.0), so the animation starts from the property's current value. For
            // example, an opacity of 0.3 is animated up to 1.0 over the duration.
            var animation = new DoubleAnimation(1d, new Duration(duration));
            // A None option is null at runtime, which gives TimeSpan.Zero. With a delay of Some
            // 200 ms and a 300 ms duration, the value starts moving at 200 ms and reaches 1.0 at
            // 500 ms.
            animation.BeginTime = delay != null ? delay.Value : TimeSpan.Zero;
            // The same ExponentialEase object is assigned to every animation this factory creates.
            animation.EasingFunction = ease;
            return animation;
        }
    }

    /// <summary>
    /// Completed-event subscription for a DoubleAnimation, with the same shape as
    /// AnimationCompletedAdd.
    /// </summary>
    internal sealed class DoubleAnimationCompletedAdd : FSharpFunc<EventHandler, Unit> {
        public DoubleAnimation animation;

        internal DoubleAnimationCompletedAdd(DoubleAnimation animation) {
            this.animation = animation;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            animation.Completed += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Unsubscribes from Completed; it has an effect only for the delegate instance that was added.
    /// </summary>
    internal sealed class DoubleAnimationCompletedRemove : FSharpFunc<EventHandler, Unit> {
        public DoubleAnimation animation;

        internal DoubleAnimationCompletedRemove(DoubleAnimation animation) {
            this.animation = animation;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            animation.Completed -= eventDelegate;
            return null;
        }
    }

    internal sealed class DoubleAnimationCallback {
        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public DoubleAnimationCallback(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object sender, EventArgs args) {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Stateless converter; the shared Instance is enough.
    /// </summary>
    internal sealed class ToDoubleAnimationHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> {
        internal ToDoubleAnimationHandler() {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            return new EventHandler(new DoubleAnimationCallback(callback).Invoke);
        }

        internal static readonly ToDoubleAnimationHandler Instance = new ToDoubleAnimationHandler();
    }

    /// <summary>
    /// Runs the optional finishing function through CallOptional when a DoubleAnimation completes.
    /// </summary>
    internal sealed class DoubleAnimationComplete : FSharpFunc<EventArgs, Unit> {
        public FSharpOption<FSharpFunc<Unit, Unit>> complete;

        internal DoubleAnimationComplete(FSharpOption<FSharpFunc<Unit, Unit>> complete) {
            this.complete = complete;
        }

        public override Unit Invoke(EventArgs x) {
            CallOptional(complete, null);
            return null;
        }
    }

    /// <summary>
    /// Subscribes to Completed on a ThicknessAnimation, which animates margins or padding as
    /// Thickness values.
    /// </summary>
    internal sealed class ThicknessCompletedAdd : FSharpFunc<EventHandler, Unit> {
        public ThicknessAnimation anim;

        internal ThicknessCompletedAdd(ThicknessAnimation anim) {
            this.anim = anim;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            anim.Completed += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Removes a Completed handler from the captured ThicknessAnimation.
    /// </summary>
    internal sealed class ThicknessCompletedRemove : FSharpFunc<EventHandler, Unit> {
        public ThicknessAnimation anim;

        internal ThicknessCompletedRemove(ThicknessAnimation anim) {
            this.anim = anim;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            anim.Completed -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Adapts a curried callback to the (object, EventArgs) signature of
    /// ThicknessAnimation.Completed.
    /// </summary>
    internal sealed class ThicknessCallback {
        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public ThicknessCallback(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object sender, EventArgs args) {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// A new ThicknessCallback per call, so the returned delegates are distinct.
    /// </summary>
    internal sealed class ToThicknessHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> {
        internal ToThicknessHandler() {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            return new EventHandler(new ThicknessCallback(callback).Invoke);
        }

        internal static readonly ToThicknessHandler Instance = new ToThicknessHandler();
    }

    /// <summary>
    /// Completion step for thickness animations; the EventArgs value is ignored.
    /// </summary>
    internal sealed class ThicknessComplete : FSharpFunc<EventArgs, Unit> {
        public FSharpOption<FSharpFunc<Unit, Unit>> complete;

        internal ThicknessComplete(FSharpOption<FSharpFunc<Unit, Unit>> complete) {
            this.complete = complete;
        }

        public override Unit Invoke(EventArgs x) {
            CallOptional(complete, null);
            return null;
        }
    }

    /// <summary>
    /// Returns its argument unchanged. None (null) and Some both pass straight through, and the
    /// list is not copied.
    /// </summary>
    internal sealed class IdentityTimelines : FSharpFunc<FSharpOption<FSharpList<Timeline>>, FSharpOption<FSharpList<Timeline>>> {
        internal IdentityTimelines() {
        }

        public override FSharpOption<FSharpList<Timeline>> Invoke(FSharpOption<FSharpList<Timeline>> x) {
            return x;
        }

        internal static readonly IdentityTimelines Instance = new IdentityTimelines();
    }

    /// <summary>
    /// Records disposables in a mutable reference cell that the creator and this function share.
    /// </summary>
    internal sealed class AddDisposable : FSharpFunc<IDisposable, Unit> {
        public FSharpRef<FSharpList<IDisposable>> dispList;

        internal AddDisposable(FSharpRef<FSharpList<IDisposable>> dispList) {
            this.dispList = dispList;
        }

        /// <summary>
        /// Prepends, so the head of the list is always the most recently added item. Adding a, then
        /// b gives [b; a]. Duplicates are kept.
        /// </summary>
        public override Unit Invoke(IDisposable disp) {
            dispList.contents = FSharpList<IDisposable>.Cons(disp, dispList.contents);
            return null;
        }
    }

    /// <summary>
    /// Reports how far the captured window can move in each direction and still stay inside its
    /// monitor's work area, along with that monitor's device name.
    /// </summary>
    internal sealed class GetScreenBounds : FSharpFunc<Unit, Tuple<double, double, double, double, string>> {
        public Window window;

        internal GetScreenBounds(Window window) {
            this.window = window;
        }

        public override Tuple<double, double, double, double, string> Invoke(Unit unit) {
            // Content must be a FrameworkElement. Any other non-null type makes this cast throw
            // InvalidCastException.
            var content = (FrameworkElement)window.Content;
            Rect windowRect;
            // PointToScreen throws InvalidOperationException when the visual has no
            // PresentationSource, for example before the window is shown. This check guards both
            // screen conversions below.
            var hasSource = PresentationSource.FromVisual(Window.GetWindow(content)) != null;
            if (!hasSource) {
                // The empty rectangle at the origin makes Screen.FromRectangle choose the monitor
                // that contains, or is nearest to, the desktop origin.
                windowRect = default(Rect);
            } else {
                // Converts the window's own corners to screen pixels. The values are then
                // truncated toward zero for the integer Rectangle: corners (100.6, 50.2) and
                // (900.9, 650.0) give a rect at (100, 50) of size 800 by 599.
                var topLeft = window.PointToScreen(new System.Windows.Point(0d, 0d));
                var bottomRight = window.PointToScreen(new System.Windows.Point(window.ActualWidth, window.ActualHeight));
                windowRect = new Rect(
                    new System.Windows.Point((int)topLeft.X, (int)topLeft.Y),
                    new System.Windows.Size((int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y)));
            }
            // FromRectangle picks the monitor that overlaps the window most, or the closest one
            // when there is no overlap. WorkingArea leaves out docked bars such as the taskbar.
            var screen = System.Windows.Forms.Screen.FromRectangle(
                new System.Drawing.Rectangle((int)windowRect.X, (int)windowRect.Y, (int)windowRect.Width, (int)windowRect.Height));
            var workArea = screen.WorkingArea;
            // Mapping both corners back through the window converts the work area into
            // window-relative units. Area.X is then the distance from the window's left edge to
            // the work area's left edge.
            // Without a presentation source the work area is used as it stands.
            var area = hasSource
                ? new Rect(
                    window.PointFromScreen(new System.Windows.Point(workArea.Left, workArea.Top)),
                    window.PointFromScreen(new System.Windows.Point(workArea.Right, workArea.Bottom)))
                : new Rect(workArea.Left, workArea.Top, workArea.Width, workArea.Height);
            // Example with area.X = -100 and area.Right = 1500 for a 400-wide window: the window
            // may shift 100 left and 1100 right. The rendered sizes are used, so a window sized to
            // content still gives real limits.
            return new Tuple<double, double, double, double, string>(
                -area.X, area.Right - window.ActualWidth, -area.Y, area.Bottom - window.ActualHeight, screen.DeviceName);
        }
    }

    /// <summary>
    /// Does nothing and returns unit. It holds no state, so the one shared Instance serves every
    /// caller.
    /// </summary>
    internal sealed class IgnoreUnit : FSharpFunc<Unit, Unit> {
        internal IgnoreUnit() {
        }

        public override Unit Invoke(Unit unit) {
            return null;
        }

        internal static readonly IgnoreUnit Instance = new IgnoreUnit();
    }

    /// <summary>
    /// No-op that takes EventArgs, for places where an event must be handled but carries nothing
    /// useful.
    /// </summary>
    internal sealed class IgnoreEventArgs : FSharpFunc<EventArgs, Unit> {
        internal IgnoreEventArgs() {
        }

        public override Unit Invoke(EventArgs args) {
            return null;
        }

        internal static readonly IgnoreEventArgs Instance = new IgnoreEventArgs();
    }

    /// <summary>
    /// Subscribes to the captured window's LocationChanged, raised when the window moves on screen.
    /// </summary>
    internal sealed class LocationChangedAdd : FSharpFunc<EventHandler, Unit> {
        public Window window;

        internal LocationChangedAdd(Window window) {
            this.window = window;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            window.LocationChanged += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a LocationChanged handler; only a delegate equal to the attached one is removed.
    /// </summary>
    internal sealed class LocationChangedRemove : FSharpFunc<EventHandler, Unit> {
        public Window window;

        internal LocationChangedRemove(Window window) {
            this.window = window;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            window.LocationChanged -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds the curried callback whose Invoke method becomes the target of a LocationChanged
    /// EventHandler.
    /// </summary>
    internal sealed class LocationCallback {
        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public LocationCallback(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object sender, EventArgs args) {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Each conversion creates its own LocationCallback, so keep the resulting delegate to remove
    /// it later.
    /// </summary>
    internal sealed class ToLocationHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> {
        internal ToLocationHandler() {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            return new EventHandler(new LocationCallback(callback).Invoke);
        }

        internal static readonly ToLocationHandler Instance = new ToLocationHandler();
    }

    /// <summary>
    /// Subscribes to the window's SizeChanged, which receives SizeChangedEventArgs carrying the
    /// previous and new sizes.
    /// </summary>
    internal sealed class SizeChangedAdd : FSharpFunc<SizeChangedEventHandler, Unit> {
        public Window window;

        internal SizeChangedAdd(Window window) {
            this.window = window;
        }

        public override Unit Invoke(SizeChangedEventHandler eventDelegate) {
            window.SizeChanged += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a SizeChanged handler from the captured window.
    /// </summary>
    internal sealed class SizeChangedRemove : FSharpFunc<SizeChangedEventHandler, Unit> {
        public Window window;

        internal SizeChangedRemove(Window window) {
            this.window = window;
        }

        public override Unit Invoke(SizeChangedEventHandler eventDelegate) {
            window.SizeChanged -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Binds a curried (sender, SizeChangedEventArgs) callback to a SizeChangedEventHandler target.
    /// </summary>
    internal sealed class SizeChangedCallback {
        public FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback;

        public SizeChangedCallback(FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object sender, SizeChangedEventArgs args) {
            FSharpFunc<object, SizeChangedEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    internal sealed partial class ToSizeChangedHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>>, SizeChangedEventHandler> {
        /// <summary>
        /// Constructed only internally, and the class holds no fields.
        /// </summary>
        internal ToSizeChangedHandler() {
        }

        /// <summary>
        /// Creates a new delegate with its own holder on every call, so repeated conversions are
        /// not equal for removal.
        /// </summary>
        public override SizeChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback) {
            return new SizeChangedEventHandler(new SizeChangedCallback(callback).Invoke);
        }
    }
}

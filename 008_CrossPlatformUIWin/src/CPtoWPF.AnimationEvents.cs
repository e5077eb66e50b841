/*
 * Adapts WPF events and animations to F# function values. Adder and remover classes attach or
 * detach a delegate on a FrameworkElement's StylusUp, MouseWheel or Loaded event, or on a
 * DoubleAnimation's or ThicknessAnimation's Completed event. Singleton factories turn a curried F#
 * callback (sender, then args) into the matching WPF delegate by wrapping it in a small callback
 * holder whose Invoke supplies both arguments at once. Forwarders push wheel deltas and a load
 * signal into subjects on their container, and completion notifiers hand an optional continuation
 * to InvokeOptional. Other helpers build a delayed, eased DoubleAnimation, collect disposables
 * into a shared list, and turn two rectangles into scaled edge offsets.
 */
using System;
using System.Windows.Controls;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using System.Windows;
using System.Windows.Input;
using System.Reactive.Subjects;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;
using System.Drawing;

namespace CrossPlatformUIWin
{
    public static partial class CPtoWPF
    {
        /// <summary>
        /// Stateless factory, shared through Instance, that turns a curried stylus callback into a
        /// StylusEventHandler. Each call wraps the callback in a new holder, so two calls with the
        /// same callback give delegates that do not compare equal. Keep the returned handler and
        /// pass that same instance to both the adder and the remover.
        /// </summary>
        [Serializable]
        internal sealed class StylusEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<StylusEventArgs, Unit>>, StylusEventHandler>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal StylusEventHandlerFactory()
            { }
            public override StylusEventHandler Invoke(FSharpFunc<object, FSharpFunc<StylusEventArgs, Unit>> callback)
            {
                // The delegate is bound to the holder's Invoke, so WPF's two-argument call reaches
                // the curried F# function.
                return new StylusEventHandler(new StylusEventCallback(callback).Invoke);
            }
            /// <summary>
            /// The single shared instance; the class holds no state, so one instance serves every
            /// caller.
            /// </summary>
            internal static readonly StylusEventHandlerFactory Instance = new StylusEventHandlerFactory();
        }

        internal sealed partial class StylusEventWrapper : FSharpFunc<StylusEventHandler, Unit>
        {
            /// <summary>
            /// Stores the element on which Invoke subscribes the given handler to StylusUp.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode]
            internal StylusEventWrapper(FrameworkElement grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(StylusEventHandler eventDelegate)
            {
                // Each call adds one more subscription, so passing the same handler twice makes it
                // run twice per StylusUp.
                grid.StylusUp += eventDelegate;
                // F# represents unit as null in compiled code, so null is the unit result here and
                // in the other Invoke overrides.
                return null;
            }
        }
        /// <summary>
        /// Counterpart of StylusEventWrapper. Removal only takes effect for a delegate equal to one
        /// that was added, meaning the same target holder and method.
        /// </summary>
        [Serializable]
        internal sealed class StylusUpRemover : FSharpFunc<StylusEventHandler, Unit>
        {
            public FrameworkElement grid;
            [System.Diagnostics.DebuggerNonUserCode]
            internal StylusUpRemover(FrameworkElement grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(StylusEventHandler eventDelegate)
            {
                grid.StylusUp -= eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Closure that holds the curried callback and exposes it as a plain two-argument method
        /// for a StylusEventHandler.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class StylusEventCallback
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<StylusEventArgs, Unit>> callback;
            public StylusEventCallback(FSharpFunc<object, FSharpFunc<StylusEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, StylusEventArgs delegateArg1)
            {
                // InvokeFast applies sender and args in one step. It calls a two-argument closure
                // directly and otherwise applies the function once per argument.
                FSharpFunc<object, StylusEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Subscribes a handler to the element's MouseWheel event; it pairs with MouseWheelRemover
        /// for the same element and handler.
        /// </summary>
        [Serializable]
        internal sealed class MouseWheelAdder : FSharpFunc<MouseWheelEventHandler, Unit>
        {
            public FrameworkElement grid;
            [System.Diagnostics.DebuggerNonUserCode]
            internal MouseWheelAdder(FrameworkElement grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(MouseWheelEventHandler eventDelegate)
            {
                grid.MouseWheel += eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Unsubscribes from MouseWheel; this has no effect unless the delegate equals one that
        /// MouseWheelAdder added.
        /// </summary>
        [Serializable]
        internal sealed class MouseWheelRemover : FSharpFunc<MouseWheelEventHandler, Unit>
        {
            public FrameworkElement grid;
            [System.Diagnostics.DebuggerNonUserCode]
            internal MouseWheelRemover(FrameworkElement grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(MouseWheelEventHandler eventDelegate)
            {
                grid.MouseWheel -= eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Holds a curried wheel callback and adapts it to the MouseWheelEventHandler signature
        /// through Invoke.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class MouseWheelEventCallback
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<MouseWheelEventArgs, Unit>> callback;
            public MouseWheelEventCallback(FSharpFunc<object, FSharpFunc<MouseWheelEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, MouseWheelEventArgs delegateArg1)
            {
                FSharpFunc<object, MouseWheelEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared factory for MouseWheelEventHandler. As with the stylus factory, each call makes a
        /// distinct delegate, so keep the result for later removal.
        /// </summary>
        [Serializable]
        internal sealed class MouseWheelEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseWheelEventArgs, Unit>>, MouseWheelEventHandler>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal MouseWheelEventHandlerFactory()
            { }
            public override MouseWheelEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseWheelEventArgs, Unit>> callback)
            {
                return new MouseWheelEventHandler(new MouseWheelEventCallback(callback).Invoke);
            }
            internal static readonly MouseWheelEventHandlerFactory Instance = new MouseWheelEventHandlerFactory();

        }
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed partial class MouseWheelSubjectForwarder
        {
            /// <summary>
            /// Uses only the event args and drops the sender. The integer Delta is widened to
            /// double, so a Delta of -120 reaches subscribers as -120.0.
            /// </summary>
            internal void Invoke(MouseWheelEventArgs e)
            {
                container.mouseWheel.OnNext((double)e.Delta);
            }
        }
        /// <summary>
        /// Subscribes a handler to the element's Loaded event.
        /// </summary>
        [Serializable]
        internal sealed class LoadedAdder : FSharpFunc<RoutedEventHandler, Unit>
        {
            public FrameworkElement grid;
            [System.Diagnostics.DebuggerNonUserCode]
            internal LoadedAdder(FrameworkElement grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(RoutedEventHandler eventDelegate)
            {
                grid.Loaded += eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Unsubscribes from Loaded; it needs the same delegate instance that was added.
        /// </summary>
        [Serializable]
        internal sealed class LoadedRemover : FSharpFunc<RoutedEventHandler, Unit>
        {
            public FrameworkElement grid;
            [System.Diagnostics.DebuggerNonUserCode]
            internal LoadedRemover(FrameworkElement grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(RoutedEventHandler eventDelegate)
            {
                grid.Loaded -= eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Holds a curried routed-event callback and adapts it to RoutedEventHandler through
        /// Invoke.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class RoutedEventCallback
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback;
            public RoutedEventCallback(FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, RoutedEventArgs delegateArg1)
            {
                FSharpFunc<object, RoutedEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared factory that wraps a curried callback into a new RoutedEventHandler on each call.
        /// </summary>
        [Serializable]
        internal sealed class RoutedEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>>, RoutedEventHandler>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal RoutedEventHandlerFactory()
            { }
            public override RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>> callback)
            {
                return new RoutedEventHandler(new RoutedEventCallback(callback).Invoke);
            }
            internal static readonly RoutedEventHandlerFactory Instance = new RoutedEventHandlerFactory();

        }
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed partial class LoadedSubjectForwarder
        {
            /// <summary>
            /// The routed args are ignored and only the fact that Loaded fired is passed on, as a
            /// unit value (null) pushed into the loaded subject.
            /// </summary>
            internal void Invoke(RoutedEventArgs _arg2)
            {
                container.loaded.OnNext((Unit)null);
            }
        }
        /// <summary>
        /// Subscribes a handler to the DoubleAnimation's Completed event.
        /// </summary>
        [Serializable]
        internal sealed class CompletedAdder : FSharpFunc<EventHandler, Unit>
        {
            public DoubleAnimation anim;
            [System.Diagnostics.DebuggerNonUserCode]
            internal CompletedAdder(DoubleAnimation anim)
            {
                this.anim = anim;
            }
            public override Unit Invoke(EventHandler eventDelegate)
            {
                anim.Completed += eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Unsubscribes from the DoubleAnimation's Completed event; it needs the delegate that
        /// CompletedAdder received.
        /// </summary>
        [Serializable]
        internal sealed class CompletedRemover : FSharpFunc<EventHandler, Unit>
        {
            public DoubleAnimation anim;
            [System.Diagnostics.DebuggerNonUserCode]
            internal CompletedRemover(DoubleAnimation anim)
            {
                this.anim = anim;
            }
            public override Unit Invoke(EventHandler eventDelegate)
            {
                anim.Completed -= eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Holds a curried callback taking sender and EventArgs, exposed as an EventHandler target.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class EventArgsCallback
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;
            public EventArgsCallback(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, EventArgs delegateArg1)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared factory that builds a plain EventHandler around a new EventArgsCallback on each
        /// call.
        /// </summary>
        [Serializable]
        internal sealed class EventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal EventHandlerFactory()
            { }
            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new EventArgsCallback(callback).Invoke);
            }
            internal static readonly EventHandlerFactory Instance = new EventHandlerFactory();
        }
        /// <summary>
        /// Completed handler body that ignores its EventArgs and passes the stored optional
        /// continuation, with unit, to InvokeOptional.
        /// </summary>
        [Serializable]
        internal sealed class CompletionNotifier : FSharpFunc<EventArgs, Unit>
        {
            public FSharpOption<FSharpFunc<Unit, Unit>> complete;
            [System.Diagnostics.DebuggerNonUserCode]
            internal CompletionNotifier(FSharpOption<FSharpFunc<Unit, Unit>> complete)
            {
                this.complete = complete;
            }
            public override Unit Invoke(EventArgs x)
            {
                CPtoWPF.InvokeOptional(complete, (Unit)null);
                return null;
            }
        }
        /// <summary>
        /// Builds a fresh DoubleAnimation on each call from the stored delay, duration and ease;
        /// the int argument is ignored.
        /// </summary>
        [Serializable]
        internal sealed class DoubleAnimationFactory : FSharpFunc<int, DoubleAnimation>
        {
            public FSharpOption<TimeSpan> delay;
            public TimeSpan duration;
            public ExponentialEase ease;
            [System.Diagnostics.DebuggerNonUserCode]
            internal DoubleAnimationFactory(FSharpOption<TimeSpan> delay, TimeSpan duration, ExponentialEase ease)
            {
                this.delay = delay;
                this.duration = duration;
                this.ease = ease;
            }
            public override DoubleAnimation Invoke(int _arg3)
            {
                // The constructor sets only To (1.0) and leaves From unset, so the animation runs
                // from the property's current value up to 1.0 over the stored duration.
                DoubleAnimation a = new DoubleAnimation(1.0, new Duration(duration));
                // A missing delay becomes TimeSpan.Zero, so the animation starts at once; Some of
                // 0.5 seconds starts it half a second later. A null BeginTime would stop the
                // timeline from ever starting in WPF, which is why a value is always set.
                a.BeginTime = new TimeSpan?(OptionModule.DefaultValue<TimeSpan>(TimeSpan.Zero, delay));
                // The same ease instance is assigned to every animation this factory produces.
                a.EasingFunction = ease;
                return a;
            }
        }
        /// <summary>
        /// Subscribes a handler to the Completed event of the animation it was built with; its
        /// behaviour matches CompletedAdder.
        /// </summary>
        [Serializable]
        internal sealed class DoubleAnimationCompletedAdder : FSharpFunc<EventHandler, Unit>
        {
            public DoubleAnimation animation;
            [System.Diagnostics.DebuggerNonUserCode]
            internal DoubleAnimationCompletedAdder(DoubleAnimation animation)
            {
                this.animation = animation;
            }
            public override Unit Invoke(EventHandler eventDelegate)
            {
                animation.Completed += eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Removes a Completed handler from the stored animation; it needs the same delegate that
        /// was added.
        /// </summary>
        [Serializable]
        internal sealed class DoubleAnimationCompletedRemover : FSharpFunc<EventHandler, Unit>
        {
            public DoubleAnimation animation;
            [System.Diagnostics.DebuggerNonUserCode]
            internal DoubleAnimationCompletedRemover(DoubleAnimation animation)
            {
                this.animation = animation;
            }
            public override Unit Invoke(EventHandler eventDelegate)
            {
                animation.Completed -= eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Holds a curried sender/EventArgs callback and forwards both arguments through InvokeFast
        /// when the EventHandler fires.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class EventArgsCallbackWrapper
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;
            public EventArgsCallbackWrapper(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, EventArgs delegateArg1)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared factory that wraps a callback in a new EventArgsCallbackWrapper per call and
        /// returns an EventHandler bound to it.
        /// </summary>
        [Serializable]
        internal sealed class EventArgsHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal EventArgsHandlerFactory()
            { }
            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new EventArgsCallbackWrapper(callback).Invoke);
            }
            internal static readonly EventArgsHandlerFactory Instance = new EventArgsHandlerFactory();
        }
        /// <summary>
        /// Ignores the EventArgs and hands the optional continuation, with unit, to InvokeOptional,
        /// as CompletionNotifier does.
        /// </summary>
        [Serializable]
        internal sealed class CompletionNotifierAlt : FSharpFunc<EventArgs, Unit>
        {
            public FSharpOption<FSharpFunc<Unit, Unit>> complete;
            [System.Diagnostics.DebuggerNonUserCode]
            internal CompletionNotifierAlt(FSharpOption<FSharpFunc<Unit, Unit>> complete)
            {
                this.complete = complete;
            }
            public override Unit Invoke(EventArgs x)
            {
                CPtoWPF.InvokeOptional(complete, (Unit)null);
                return null;
            }
        }
        /// <summary>
        /// Subscribes a handler to the ThicknessAnimation's Completed event.
        /// </summary>
        [Serializable]
        internal sealed class ThicknessCompletedAdder : FSharpFunc<EventHandler, Unit>
        {
            public ThicknessAnimation anim;
            [System.Diagnostics.DebuggerNonUserCode]
            internal ThicknessCompletedAdder(ThicknessAnimation anim)
            {
                this.anim = anim;
            }
            public override Unit Invoke(EventHandler eventDelegate)
            {
                anim.Completed += eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Unsubscribes from the ThicknessAnimation's Completed event; removal matches by delegate
        /// equality.
        /// </summary>
        [Serializable]
        internal sealed class ThicknessCompletedRemover : FSharpFunc<EventHandler, Unit>
        {
            public ThicknessAnimation anim;
            [System.Diagnostics.DebuggerNonUserCode]
            internal ThicknessCompletedRemover(ThicknessAnimation anim)
            {
                this.anim = anim;
            }
            public override Unit Invoke(EventHandler eventDelegate)
            {
                anim.Completed -= eventDelegate;
                return null;
            }
        }
        /// <summary>
        /// Holds a curried callback for EventHandler-shaped events and passes sender and args in
        /// one InvokeFast call.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class EventArgsCallbackForwarder
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;
            public EventArgsCallbackForwarder(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, EventArgs delegateArg1)
            {
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared factory that yields a new EventHandler around an EventArgsCallbackForwarder on
        /// each call.
        /// </summary>
        [Serializable]
        internal sealed class EventArgsCallbackFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal EventArgsCallbackFactory()
            { }
            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                return new EventHandler(new EventArgsCallbackForwarder(callback).Invoke);
            }
            internal static readonly EventArgsCallbackFactory Instance = new EventArgsCallbackFactory();
        }
        /// <summary>
        /// Completed-event body that ignores its args and passes the optional continuation, with
        /// unit, to InvokeOptional.
        /// </summary>
        [Serializable]
        internal sealed class CompletionNotifierOptional : FSharpFunc<EventArgs, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<FSharpFunc<Unit, Unit>> complete;
            [System.Diagnostics.DebuggerNonUserCode]
            internal CompletionNotifierOptional(FSharpOption<FSharpFunc<Unit, Unit>> complete)
            {
                this.complete = complete;
            }
            public override Unit Invoke(EventArgs x)
            {
                CPtoWPF.InvokeOptional(complete, (Unit)null);
                return null;
            }
        }
        /// <summary>
        /// Returns its argument unchanged, whether Some list or None, and is shared through
        /// Instance.
        /// </summary>
        [Serializable]
        internal sealed class TimelineListIdentity : FSharpFunc<FSharpOption<FSharpList<Timeline>>, FSharpOption<FSharpList<Timeline>>>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal TimelineListIdentity()
            { }
            public override FSharpOption<FSharpList<Timeline>> Invoke(FSharpOption<FSharpList<Timeline>> x)
            {
                return x;
            }
            internal static readonly TimelineListIdentity Instance = new TimelineListIdentity();
        }
        /// <summary>
        /// Appends disposables to a ref cell that the caller also holds, so every collector built
        /// on the same cell fills one list.
        /// </summary>
        [Serializable]
        internal sealed class DisposableCollector : FSharpFunc<IDisposable, Unit>
        {
            public FSharpRef<FSharpList<IDisposable>> dispList;
            [System.Diagnostics.DebuggerNonUserCode]
            internal DisposableCollector(FSharpRef<FSharpList<IDisposable>> dispList)
            {
                this.dispList = dispList;
            }
            public override Unit Invoke(IDisposable disp)
            {
                // Cons puts the newest item at the head: adding a then b leaves [b; a], so walking
                // the list from the head visits items in reverse order of addition.
                dispList.contents = FSharpList<IDisposable>.Cons(disp, dispList.contents);
                return null;
            }
        }
        /// <summary>
        /// Turns a scale factor and two rectangles (outer d, inner e) into four inset values
        /// ordered left, right, top, bottom, each divided by the scale.
        /// </summary>
        [Serializable]
        internal sealed class RectangleDeltaConverter : FSharpFunc<Tuple<double, Tuple<Rectangle, Rectangle>>, Tuple<int, int, int, int>>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal RectangleDeltaConverter()
            { }
            public override Tuple<int, int, int, int> Invoke(Tuple<double, Tuple<Rectangle, Rectangle>> tupledArg)
            {
                double a = tupledArg.Item1;
                Tuple<Rectangle, Rectangle> c = tupledArg.Item2;
                Rectangle d = c.Item1, e = c.Item2;
                // Each inset is the gap between matching edges times 1/a, cut toward zero by the
                // int cast. With a = 2, d = (0,0,100,100) and e at Left 10, Top 20, Right 70,
                // Bottom 70, the result is (5, 15, 10, 15). An odd gap of 7 gives 3.5, which
                // becomes 3. Insets are negative where e reaches past d.
                return new Tuple<int, int, int, int>((int)(1.0 / a * (e.Left - d.Left)), (int)(1.0 / a * (d.Right - e.Right)), (int)(1.0 / a * (e.Top - d.Top)), (int)(1.0 / a * (d.Bottom - e.Bottom)));
            }
            /// <summary>
            /// Shared stateless instance of the converter.
            /// </summary>
            internal static readonly RectangleDeltaConverter Instance = new RectangleDeltaConverter();
        }
        [Serializable]
        internal sealed partial class WindowBoundsGetter : FSharpFunc<Unit, Tuple<Rectangle, Rectangle>>
        {
            /// <summary>
            /// Window captured at construction; the function maps unit to a pair of rectangles.
            /// </summary>
            public Window window;
            [System.Diagnostics.DebuggerNonUserCode]
            internal WindowBoundsGetter(Window window)
            {
                this.window = window;
            }
        }
    }
}

/*
 * Connects WPF element events to curried F# callbacks that take the sender and then the event
 * args. Paired function objects add or remove a WPF delegate on a stored FrameworkElement. This
 * covers MouseDown (two pairs), MouseUp, MouseEnter, MouseLeave, MouseMove and StylusDown;
 * SizeChanged has a remover. Stateless factories, each exposed through a shared Instance, wrap a
 * callback in a fresh adapter object and return the matching WPF delegate. A caller keeps the
 * returned delegate and passes that same instance first to the adding object and later to the
 * removing one, because removal only matches the exact delegate added. Two handlers act on events
 * directly: one publishes the element's ActualWidth after a resize, and the other starts a window
 * drag on a left-button press while a shared flag allows it.
 */
using System.Diagnostics;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.FSharp.Core;
namespace CrossPlatformUIWin
{
  public static partial class CPtoWPF
  {
    internal sealed partial class SizeChangedUnsubscriber : FSharpFunc<SizeChangedEventHandler, Unit>
    {
      /// <summary>
      /// Stores the element whose SizeChanged event this object removes handlers from; it has to be
      /// the element the handler was added to, or nothing is removed.
      /// </summary>
      [DebuggerNonUserCode]
      internal SizeChangedUnsubscriber(FrameworkElement grid)
      {
        this.grid = grid;
      }
      /// <summary>
      /// Removes the given delegate from grid.SizeChanged. Removing a delegate that was never
      /// added, or a different but equivalent one, leaves the event unchanged.
      /// </summary>
      public override Unit Invoke(SizeChangedEventHandler eventDelegate)
      {
        this.grid.SizeChanged -= eventDelegate;
        // The F# unit value is represented as null, so this is the normal result of a
        // unit-returning F# function object.
        return (Unit) null;
      }
    }

    /// <summary>
    /// Holds a curried F# callback and exposes it through an instance method whose signature fits
    /// SizeChangedEventHandler. SizeChangedHandlerFactory creates one instance per delegate it
    /// builds.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class SizeChangedHandlerAdapter
    {
      /// <summary>
      /// Callback taking the sender first and then the SizeChangedEventArgs; hidden from debugger
      /// variable views.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback;

      public SizeChangedHandlerAdapter(
        FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }

      /// <summary>
      /// Method the WPF delegate points at; it forwards sender and args to the callback and returns
      /// nothing.
      /// </summary>
      internal void Invoke(object delegateArg0, SizeChangedEventArgs delegateArg1)
      {
        // InvokeFast applies both arguments in one call when the callback supports two-argument
        // application. Otherwise it applies the sender first and then the args to the resulting
        // function.
        FSharpFunc<object, SizeChangedEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Converts a curried SizeChanged callback into a SizeChangedEventHandler. It holds no state,
    /// so the single shared Instance serves every caller.
    /// </summary>
    [Serializable]
    internal sealed class SizeChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>>, SizeChangedEventHandler>
    {
      [DebuggerNonUserCode]
      internal SizeChangedHandlerFactory()
      {
      }

      public override SizeChangedEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback)
      {
        // Each call makes a new adapter and so a new delegate. Two calls with the same callback
        // give delegates that do not compare equal, so the returned delegate must be kept if it is
        // to be removed later.
        return new SizeChangedEventHandler(new CPtoWPF.SizeChangedHandlerAdapter(callback).Invoke);
      }

      /// <summary>
      /// One shared instance, since the factory carries no per-use data.
      /// </summary>
      internal static readonly CPtoWPF.SizeChangedHandlerFactory Instance = new CPtoWPF.SizeChangedHandlerFactory();
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed partial class SizeChangedWidthPublisher
    {
      /// <summary>
      /// Element whose width is published; it is read when the event fires, not taken from the
      /// event args.
      /// </summary>
      public FrameworkElement grid;

      /// <summary>
      /// Ignores the event args and reads grid.ActualWidth directly, then pushes it with OnNext to
      /// the actualWidth observer held by container. For example, if the element becomes 300 units
      /// wide, 300.0 is sent.
      /// </summary>
      internal void Invoke(SizeChangedEventArgs _arg1)
      {
        this.container.actualWidth.OnNext(this.grid.ActualWidth);
      }
    }

    /// <summary>
    /// Adds a MouseButtonEventHandler to grid.MouseDown. MouseDownDetacher undoes this only when
    /// given the same delegate instance.
    /// </summary>
    [Serializable]
    internal sealed class MouseDownAttacher : FSharpFunc<MouseButtonEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseDownAttacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseButtonEventHandler eventDelegate)
      {
        this.grid.MouseDown += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Counterpart of MouseDownAttacher: removes the delegate from grid.MouseDown and returns unit.
    /// </summary>
    [Serializable]
    internal sealed class MouseDownDetacher : FSharpFunc<MouseButtonEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseDownDetacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseButtonEventHandler eventDelegate)
      {
        this.grid.MouseDown -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Holds a curried MouseButtonEventArgs callback behind a method that fits
    /// MouseButtonEventHandler. MouseButtonHandlerFactory creates one per delegate.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class MouseButtonHandlerAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;
      public MouseButtonHandlerAdapter(
        FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, MouseButtonEventArgs delegateArg1)
      {
        // Passes sender and args to the callback in one step where the callback allows it.
        FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Builds a MouseButtonEventHandler around a new MouseButtonHandlerAdapter on every call; the
    /// shared Instance is enough because the factory stores nothing.
    /// </summary>
    [Serializable]
    internal sealed class MouseButtonHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
      [DebuggerNonUserCode]
      internal MouseButtonHandlerFactory()
      {
      }
      public override MouseButtonEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
      {
        return new MouseButtonEventHandler(new CPtoWPF.MouseButtonHandlerAdapter(callback).Invoke);
      }
      internal static readonly CPtoWPF.MouseButtonHandlerFactory Instance = new CPtoWPF.MouseButtonHandlerFactory();
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed partial class WindowDragHandler
    {
      public FrameworkElement grid;
      /// <summary>
      /// Starts dragging the window that hosts grid when a mouse button goes down. Both checks run
      /// at event time, so a change to the shared flag takes effect on the next press without
      /// re-subscribing.
      /// </summary>
      internal void Invoke(MouseButtonEventArgs a)
      {
        // DragMove throws InvalidOperationException unless the left button is down, so a
        // right-click, for example, returns here before reaching it.
        if (a.LeftButton != MouseButtonState.Pressed)
          return;
        // Reads the dragWindowOnMouseDown flag shared through container. Window.GetWindow looks up
        // the Window that contains grid, so grid needs to sit inside a Window for DragMove to be
        // called.
        if (this.container.dragWindowOnMouseDown.Value)
          Window.GetWindow(this.grid).DragMove();
      }
    }

    /// <summary>
    /// Second add object for grid.MouseDown, with the same behaviour as MouseDownAttacher. The
    /// delegate it adds is removed by passing the same instance to MouseDownDetachHandler.
    /// </summary>
    [Serializable]
    internal sealed class MouseDownAttachHandler : FSharpFunc<MouseButtonEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseDownAttachHandler(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseButtonEventHandler eventDelegate)
      {
        this.grid.MouseDown += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Removes a delegate from grid.MouseDown; pairs with MouseDownAttachHandler.
    /// </summary>
    [Serializable]
    internal sealed class MouseDownDetachHandler : FSharpFunc<MouseButtonEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseDownDetachHandler(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseButtonEventHandler eventDelegate)
      {
        this.grid.MouseDown -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Same forwarding as MouseButtonHandlerAdapter, backing the delegates built by
    /// MouseButtonDelegateFactory.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class MouseButtonDelegateAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;
      public MouseButtonDelegateAdapter(
        FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, MouseButtonEventArgs delegateArg1)
      {
        FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Wraps each callback in a new MouseButtonDelegateAdapter, so every call returns a distinct
    /// MouseButtonEventHandler.
    /// </summary>
    [Serializable]
    internal sealed class MouseButtonDelegateFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {

      [DebuggerNonUserCode]
      internal MouseButtonDelegateFactory()
      {
      }

      public override MouseButtonEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
      {
        return new MouseButtonEventHandler(new CPtoWPF.MouseButtonDelegateAdapter(callback).Invoke);
      }

      internal static readonly CPtoWPF.MouseButtonDelegateFactory Instance = new CPtoWPF.MouseButtonDelegateFactory();
    }

    /// <summary>
    /// Adds a MouseButtonEventHandler to grid.MouseUp. It is undone by MouseUpDetacher with the
    /// same delegate instance.
    /// </summary>
    [Serializable]
    internal sealed class MouseUpAttacher : FSharpFunc<MouseButtonEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseUpAttacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseButtonEventHandler eventDelegate)
      {
        this.grid.MouseUp += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Removes the delegate from grid.MouseUp; a delegate that was not added there is ignored.
    /// </summary>
    [Serializable]
    internal sealed class MouseUpDetacher : FSharpFunc<MouseButtonEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseUpDetacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseButtonEventHandler eventDelegate)
      {
        this.grid.MouseUp -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Adapter from a curried MouseButtonEventArgs callback to MouseButtonEventHandler, created per
    /// delegate by MouseButtonCallbackFactory.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class MouseButtonCallbackAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;
      public MouseButtonCallbackAdapter(
        FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, MouseButtonEventArgs delegateArg1)
      {
        FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Stateless factory returning a fresh MouseButtonEventHandler for each callback through
    /// MouseButtonCallbackAdapter.
    /// </summary>
    [Serializable]
    internal sealed class MouseButtonCallbackFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {

      [DebuggerNonUserCode]
      internal MouseButtonCallbackFactory()
      {
      }

      public override MouseButtonEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
      {
        return new MouseButtonEventHandler(new CPtoWPF.MouseButtonCallbackAdapter(callback).Invoke);
      }

      internal static readonly CPtoWPF.MouseButtonCallbackFactory Instance = new CPtoWPF.MouseButtonCallbackFactory();
    }

    /// <summary>
    /// Adds a MouseEventHandler to grid.MouseEnter. These events carry MouseEventArgs rather than
    /// button args, hence the separate handler type.
    /// </summary>
    [Serializable]
    internal sealed class MouseEnterAttacher : FSharpFunc<MouseEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseEnterAttacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseEventHandler eventDelegate)
      {
        this.grid.MouseEnter += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Removes a MouseEventHandler from grid.MouseEnter; pairs with MouseEnterAttacher.
    /// </summary>
    [Serializable]
    internal sealed class MouseEnterDetacher : FSharpFunc<MouseEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseEnterDetacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseEventHandler eventDelegate)
      {
        this.grid.MouseEnter -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Holds a curried MouseEventArgs callback behind a method that fits MouseEventHandler;
    /// MouseEventHandlerFactory makes one per delegate.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class MouseEventArgsHandlerAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;
      public MouseEventArgsHandlerAdapter(
        FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1)
      {
        FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Produces a new MouseEventHandler around a fresh MouseEventArgsHandlerAdapter for every
    /// callback passed in.
    /// </summary>
    [Serializable]
    internal sealed class MouseEventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
    {

      [DebuggerNonUserCode]
      internal MouseEventHandlerFactory()
      {
      }

      public override MouseEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
      {
        return new MouseEventHandler(new CPtoWPF.MouseEventArgsHandlerAdapter(callback).Invoke);
      }

      internal static readonly CPtoWPF.MouseEventHandlerFactory Instance = new CPtoWPF.MouseEventHandlerFactory();
    }

    /// <summary>
    /// Adds a MouseEventHandler to grid.MouseLeave. Only the same delegate instance passed to
    /// MouseLeaveDetacher removes it.
    /// </summary>
    [Serializable]
    internal sealed class MouseLeaveAttacher : FSharpFunc<MouseEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseLeaveAttacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseEventHandler eventDelegate)
      {
        this.grid.MouseLeave += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Removes a MouseEventHandler from grid.MouseLeave.
    /// </summary>
    [Serializable]
    internal sealed class MouseLeaveDetacher : FSharpFunc<MouseEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseLeaveDetacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseEventHandler eventDelegate)
      {
        this.grid.MouseLeave -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Forwards sender and MouseEventArgs to a curried callback; created per delegate by
    /// MouseEventDelegateFactory.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class MouseEventArgsDelegateAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;
      public MouseEventArgsDelegateAdapter(
        FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1)
      {
        FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Wraps each callback in a new MouseEventArgsDelegateAdapter and returns the resulting
    /// MouseEventHandler.
    /// </summary>
    [Serializable]
    internal sealed class MouseEventDelegateFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
    {

      [DebuggerNonUserCode]
      internal MouseEventDelegateFactory()
      {
      }

      public override MouseEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
      {
        return new MouseEventHandler(new CPtoWPF.MouseEventArgsDelegateAdapter(callback).Invoke);
      }

      internal static readonly CPtoWPF.MouseEventDelegateFactory Instance = new CPtoWPF.MouseEventDelegateFactory();
    }

    /// <summary>
    /// Adds a MouseEventHandler to grid.MouseMove, which fires repeatedly while the pointer moves
    /// over the element, so the callback runs on every such event.
    /// </summary>
    [Serializable]
    internal sealed class MouseMoveAttacher : FSharpFunc<MouseEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseMoveAttacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseEventHandler eventDelegate)
      {
        this.grid.MouseMove += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Removes a MouseEventHandler from grid.MouseMove; pairs with MouseMoveAttacher.
    /// </summary>
    [Serializable]
    internal sealed class MouseMoveDetacher : FSharpFunc<MouseEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal MouseMoveDetacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(MouseEventHandler eventDelegate)
      {
        this.grid.MouseMove -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Adapter from a curried MouseEventArgs callback to MouseEventHandler, created per delegate by
    /// MouseEventCallbackFactory.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class MouseEventArgsCallbackAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;
      public MouseEventArgsCallbackAdapter(
        FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1)
      {
        FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Stateless factory whose Invoke returns a distinct MouseEventHandler per call via
    /// MouseEventArgsCallbackAdapter.
    /// </summary>
    [Serializable]
    internal sealed class MouseEventCallbackFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
    {

      [DebuggerNonUserCode]
      internal MouseEventCallbackFactory() {}

      public override MouseEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
      {
        return new MouseEventHandler(new CPtoWPF.MouseEventArgsCallbackAdapter(callback).Invoke);
      }

      internal static readonly CPtoWPF.MouseEventCallbackFactory Instance = new CPtoWPF.MouseEventCallbackFactory();
    }

    /// <summary>
    /// Adds a StylusDownEventHandler to grid.StylusDown. StylusDownDetacher removes it when given
    /// the same delegate instance.
    /// </summary>
    [Serializable]
    internal sealed class StylusDownAttacher : FSharpFunc<StylusDownEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal StylusDownAttacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(StylusDownEventHandler eventDelegate)
      {
        this.grid.StylusDown += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Removes a StylusDownEventHandler from grid.StylusDown.
    /// </summary>
    [Serializable]
    internal sealed class StylusDownDetacher : FSharpFunc<StylusDownEventHandler, Unit>
    {
      public FrameworkElement grid;
      [DebuggerNonUserCode]
      internal StylusDownDetacher(FrameworkElement grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(StylusDownEventHandler eventDelegate)
      {
        this.grid.StylusDown -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Holds a curried StylusDownEventArgs callback behind a method that fits
    /// StylusDownEventHandler; StylusDownHandlerFactory makes one per delegate.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class StylusDownHandlerAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<StylusDownEventArgs, Unit>> callback;
      public StylusDownHandlerAdapter(
        FSharpFunc<object, FSharpFunc<StylusDownEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }
      internal void Invoke(object delegateArg0, StylusDownEventArgs delegateArg1)
      {
        FSharpFunc<object, StylusDownEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Turns a curried stylus-down callback into a new StylusDownEventHandler on each call; the
    /// shared Instance stores nothing.
    /// </summary>
    [Serializable]
    internal sealed class StylusDownHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<StylusDownEventArgs, Unit>>, StylusDownEventHandler>
    {

      [DebuggerNonUserCode]
      internal StylusDownHandlerFactory() {}

      public override StylusDownEventHandler Invoke(
        FSharpFunc<object, FSharpFunc<StylusDownEventArgs, Unit>> callback)
      {
        return new StylusDownEventHandler(new CPtoWPF.StylusDownHandlerAdapter(callback).Invoke);
      }

      internal static readonly CPtoWPF.StylusDownHandlerFactory Instance = new CPtoWPF.StylusDownHandlerFactory();
    }

    [Serializable]
    internal sealed partial class StylusEventWrapper : FSharpFunc<StylusEventHandler, Unit>
    {
      /// <summary>
      /// Element this function object over StylusEventHandler is bound to, held like the grid field
      /// of the add and remove objects above.
      /// </summary>
      public FrameworkElement grid;
    }
  }
}

/*
 * Supplies small F# function objects that connect the toolbar's color picker and decoration to
 * WPF. Several events get three pieces. An add function subscribes a delegate to a Rectangle or
 * Ellipse event, a remove function unsubscribes it, and a factory turns a curried sender-then-args
 * F# callback into the matching WPF delegate through a wrapper object. Other functions push values
 * into Rx subjects (selected color, hovered or pressed button), filter buttons by equality, and
 * set images, fills and row heights on a ToolBarWindow. Removal needs the very delegate that was
 * added, so callers keep what the factories return.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ColorPickerControl;
using Microsoft.FSharp.Core;

public static partial class EpicPenUI
{
    /// <summary>
    /// Turns a curried sender-then-args callback into a WPF SizeChangedEventHandler; each call
    /// builds a new delegate, so a handler detached later must be the same instance this returned.
    /// </summary>
    [Serializable]
    internal sealed class MakeSizeChangedHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>>, SizeChangedEventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeSizeChangedHandler()
        {
        }

        public override SizeChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<SizeChangedEventArgs, Unit>> callback)
        {
            // The delegate is bound to Invoke on a fresh cc instance holding the callback, so two
            // calls with the same callback yield delegates with different targets.
            return new cc(callback).Invoke;
        }
    }

    /// <summary>
    /// Tests whether the second int of the tuple is strictly above a limit chosen by the flag: 100
    /// when the flag is true, 70 when it is false.
    /// </summary>
    [Serializable]
    internal sealed class ExceedsMinimumHeight : FSharpFunc<Tuple<bool, Tuple<int, int, int, int>>, bool>
    {
        [DebuggerNonUserCode]
        internal ExceedsMinimumHeight()
        {
        }

        public override bool Invoke(Tuple<bool, Tuple<int, int, int, int>> tupledArg)
        {
            bool eventTask = tupledArg.Item1;
            Tuple<int, int, int, int> tuple = tupledArg.Item2;
            // Only Item2 is read. With (false, (0, 85, 0, 0)) the limit is 70 and the result is
            // true. With (true, (0, 85, 0, 0)) the result is false. A value equal to the limit
            // also gives false, because the comparison is strict.
            int num = tuple.Item2;
            int num2;
            if (eventTask)
            {
                num2 = 100;
            }
            else
            {
                num2 = 70;
            }
            return num > num2;
        }
    }

    /// <summary>
    /// Makes the triangle beside the color picker visible on the captured ToolBarWindow.
    /// </summary>
    [Serializable]
    internal sealed class ShowColorPickerTriangle : FSharpFunc<bool, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal ShowColorPickerTriangle(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(bool canShowOnRight)
        {
            ((UIElement)toolBarWindow.colorPicketRightTriangle).Visibility = Visibility.Visible;
            // F# represents unit as null, so null is what these Unit-returning functions hand
            // back.
            return null;
        }
    }

    /// <summary>
    /// Forwards a color to a BehaviorSubject. The subject notifies current subscribers and keeps
    /// the color as its current value, which later subscribers receive at once.
    /// </summary>
    [Serializable]
    internal sealed class PushSelectedColor : FSharpFunc<ViewModel.ahm.Color, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BehaviorSubject<ViewModel.ahm.Color> subject;

        [DebuggerNonUserCode]
        internal PushSelectedColor(BehaviorSubject<ViewModel.ahm.Color> subject)
        {
            this.subject = subject;
        }

        public override Unit Invoke(ViewModel.ahm.Color color)
        {
            ((SubjectBase<ViewModel.ahm.Color>)subject).OnNext(color);
            return null;
        }
    }

    /// <summary>
    /// Adapts an action over the view model's color type so it can accept a System.Drawing.Color,
    /// converting through ain before calling the captured action.
    /// </summary>
    [Serializable]
    internal sealed class ConvertDrawingColor : FSharpFunc<System.Drawing.Color, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ViewModel.ahm.Color, Unit> action;

        [DebuggerNonUserCode]
        internal ConvertDrawingColor(FSharpFunc<ViewModel.ahm.Color, Unit> action)
        {
            this.action = action;
        }

        public override Unit Invoke(System.Drawing.Color x)
        {
            // The action's result is returned as is; if ain throws, the action is not called.
            return action.Invoke(EpicPenUI.ain(x));
        }
    }

    /// <summary>
    /// Subscribes a delegate to MouseUp on the captured Rectangle; each call adds another
    /// subscription, so adding the same delegate twice makes it run twice per event.
    /// </summary>
    [Serializable]
    internal sealed class AddRectangleMouseUp : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Rectangle eventTarget;

        [DebuggerNonUserCode]
        internal AddRectangleMouseUp(Rectangle eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseUp += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a delegate from the Rectangle's MouseUp. Only a delegate equal to one added earlier
    /// is removed, so pass the instance built by MakeMouseUpHandler rather than a newly built one.
    /// A delegate that was never added is ignored.
    /// </summary>
    [Serializable]
    internal sealed class RemoveRectangleMouseUp : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Rectangle eventTarget;

        [DebuggerNonUserCode]
        internal RemoveRectangleMouseUp(Rectangle eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseUp -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds a curried callback so that its Invoke method can serve as the target of a
    /// MouseButtonEventHandler.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class MouseUpDelegateWrapper
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

        public MouseUpDelegateWrapper(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, MouseButtonEventArgs args)
        {
            // InvokeFast passes sender and args in one call when the callback is an optimized
            // two-argument closure, and otherwise applies them one after the other.
            FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Factory for the MouseUp pair above: wraps a curried callback in a new wrapper and returns
    /// that wrapper's Invoke as the delegate the add and remove functions take.
    /// </summary>
    [Serializable]
    internal sealed class MakeMouseUpHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeMouseUpHandler()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseUpDelegateWrapper(callback).Invoke;
        }
    }

    /// <summary>
    /// Chooses between two controller actions on each mouse event: when aly returns true it runs
    /// alx, otherwise alw, and returns that action's result.
    /// </summary>
    [Serializable]
    internal sealed class ToggleColorPicker : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        public ColourPickerController ColorPickerControl;

        [DebuggerNonUserCode]
        internal ToggleColorPicker(ColourPickerController ColorPickerControl)
        {
            this.ColorPickerControl = ColorPickerControl;
        }

        public override Unit Invoke(MouseButtonEventArgs args)
        {
            // aly is queried on every event, so the branch follows the controller's state at that
            // moment rather than any state kept in this object.
            if (this.ColorPickerControl.aly.Invoke((Unit)null))
            {
                return this.ColorPickerControl.alx.Invoke((Unit)null);
            }
            return this.ColorPickerControl.alw.Invoke((Unit)null);
        }
    }

    /// <summary>
    /// Same scheme as the MouseUp pair, but for MouseEnter, which takes a MouseEventHandler instead
    /// of a MouseButtonEventHandler.
    /// </summary>
    [Serializable]
    internal sealed class AddRectangleMouseEnter : FSharpFunc<MouseEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Rectangle eventTarget;

        [DebuggerNonUserCode]
        internal AddRectangleMouseEnter(Rectangle eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseEnter += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Removal succeeds only for the delegate instance that MakeMouseEnterHandler returned and that
    /// was added earlier.
    /// </summary>
    [Serializable]
    internal sealed class RemoveRectangleMouseEnter : FSharpFunc<MouseEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Rectangle eventTarget;

        [DebuggerNonUserCode]
        internal RemoveRectangleMouseEnter(Rectangle eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseEnter -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Binds a curried sender-then-args callback to the MouseEventHandler signature used by
    /// MouseEnter.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class MouseEnterDelegateWrapper
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;

        public MouseEnterDelegateWrapper(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, MouseEventArgs args)
        {
            FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Each call creates its own wrapper, so keep the returned delegate if it has to be removed
    /// later.
    /// </summary>
    [Serializable]
    internal sealed class MakeMouseEnterHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeMouseEnterHandler()
        {
        }

        public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
        {
            return new MouseEnterDelegateWrapper(callback).Invoke;
        }
    }

    /// <summary>
    /// Publishes ColorPickerButton to the hovered-button subject on each call. A plain Subject
    /// keeps no value, so subscribers that attach afterwards do not see earlier hovers.
    /// </summary>
    [Serializable]
    internal sealed class NotifyColorPickerHovered : FSharpFunc<MouseEventArgs, Unit>
    {
        public Subject<ToolbarButtons.MenuButtons> buttonHovered;

        [DebuggerNonUserCode]
        internal NotifyColorPickerHovered(Subject<ToolbarButtons.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(MouseEventArgs args)
        {
            ((SubjectBase<ToolbarButtons.MenuButtons>)buttonHovered).OnNext(ToolbarButtons.MenuButtons.ColorPickerButton);
            return null;
        }
    }

    /// <summary>
    /// Subscribes to MouseDown on the Rectangle, which WPF raises for any mouse button.
    /// </summary>
    [Serializable]
    internal sealed class AddRectangleMouseDown : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Rectangle eventTarget;

        [DebuggerNonUserCode]
        internal AddRectangleMouseDown(Rectangle eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseDown += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches only a delegate equal to one added earlier; a fresh delegate from
    /// MakeMouseDownHandler would not match.
    /// </summary>
    [Serializable]
    internal sealed class RemoveRectangleMouseDown : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Rectangle eventTarget;

        [DebuggerNonUserCode]
        internal RemoveRectangleMouseDown(Rectangle eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseDown -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Delegate target for MouseDown, built the same way as the MouseUp and MouseEnter wrappers.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class MouseDownDelegateWrapper
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

        public MouseDownDelegateWrapper(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, MouseButtonEventArgs args)
        {
            FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Each call returns a delegate over a new wrapper, even for the same callback.
    /// </summary>
    [Serializable]
    internal sealed class MakeMouseDownHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeMouseDownHandler()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseDownDelegateWrapper(callback).Invoke;
        }
    }

    /// <summary>
    /// Publishes ColorPickerButton to the pressed-button subject; as with hovering, late
    /// subscribers miss earlier presses.
    /// </summary>
    [Serializable]
    internal sealed class NotifyColorPickerPressed : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        public Subject<ToolbarButtons.MenuButtons> buttonPressed;

        [DebuggerNonUserCode]
        internal NotifyColorPickerPressed(Subject<ToolbarButtons.MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }

        public override Unit Invoke(MouseButtonEventArgs args)
        {
            ((SubjectBase<ToolbarButtons.MenuButtons>)buttonPressed).OnNext(ToolbarButtons.MenuButtons.ColorPickerButton);
            return null;
        }
    }

    /// <summary>
    /// Drops the button value and runs a unit action, letting a unit callback be used where a
    /// function over buttons is expected.
    /// </summary>
    [Serializable]
    internal sealed class IgnoreButtonAndRun : FSharpFunc<ToolbarButtons.MenuButtons, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> action;

        [DebuggerNonUserCode]
        internal IgnoreButtonAndRun(FSharpFunc<Unit, Unit> action)
        {
            this.action = action;
        }

        public override Unit Invoke(ToolbarButtons.MenuButtons x)
        {
            return action.Invoke((Unit)null);
        }
    }

    /// <summary>
    /// Predicate that is true when a button equals the captured one under F# generic structural
    /// equality.
    /// </summary>
    [Serializable]
    internal sealed class IsSameButton : FSharpFunc<ToolbarButtons.MenuButtons, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ToolbarButtons.MenuButtons x;

        [DebuggerNonUserCode]
        internal IsSameButton(ToolbarButtons.MenuButtons x)
        {
            this.x = x;
        }

        public override bool Invoke(ToolbarButtons.MenuButtons y)
        {
            return x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// Inverts a button predicate; wrapped around IsSameButton it is true for every button except
    /// the captured one.
    /// </summary>
    [Serializable]
    internal sealed class NegateButtonPredicate : FSharpFunc<ToolbarButtons.MenuButtons, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ToolbarButtons.MenuButtons, bool> predicate;

        [DebuggerNonUserCode]
        internal NegateButtonPredicate(FSharpFunc<ToolbarButtons.MenuButtons, bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool Invoke(ToolbarButtons.MenuButtons x)
        {
            return !predicate.Invoke(x);
        }
    }

    /// <summary>
    /// Keeps the triangle visible against the selected color: white fill when the color equals
    /// ahm.black, and black fill for every other color.
    /// </summary>
    [Serializable]
    internal sealed class UpdateTriangleFill : FSharpFunc<ViewModel.ahm.Color, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal UpdateTriangleFill(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(ViewModel.ahm.Color color)
        {
            Polygon obj = toolBarWindow.colorPicketRightTriangle;
            SolidColorBrush obj2;
            // Equality is exact, so a very dark color that is not equal to ahm.black still gets a
            // black fill.
            if (color.Equals((object)ViewModel.ahm.black, LanguagePrimitives.GenericEqualityComparer))
            {
                obj2 = new SolidColorBrush(Colors.White);
            }
            else
            {
                obj2 = new SolidColorBrush(Colors.Black);
            }
            ((Shape)obj).Fill = (Brush)obj2;
            return null;
        }
    }

    /// <summary>
    /// Sets the three shadow images from the bitmap pairs returned by Images.getImageSource,
    /// passing each pair through the same pick function to choose one bitmap.
    /// </summary>
    [Serializable]
    internal sealed class ApplyShadowImages : FSharpFunc<FSharpFunc<Tuple<BitmapImage, BitmapImage>, BitmapImage>, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal ApplyShadowImages(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(FSharpFunc<Tuple<BitmapImage, BitmapImage>, BitmapImage> pick)
        {
            // Each name is looked up and assigned in turn, so if a later lookup throws, the images
            // already assigned stay changed.
            toolBarWindow.topShadow.Source = (ImageSource)pick.Invoke(Images.getImageSource("shadow_top"));
            toolBarWindow.BottomShadow.Source = (ImageSource)pick.Invoke(Images.getImageSource("shadow_bottom"));
            toolBarWindow.middleShadow.Source = (ImageSource)pick.Invoke(Images.getImageSource("shadow_middle"));
            return null;
        }
    }

    /// <summary>
    /// Sets the middle shadow row to a fixed height: 327 when hidePro is true, otherwise 357 plus
    /// 30, which is 387.
    /// </summary>
    [Serializable]
    internal sealed class SetShadowMiddleHeight : FSharpFunc<bool, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal SetShadowMiddleHeight(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(bool hidePro)
        {
            RowDefinition obj = toolBarWindow.showdowMiddleRow;
            double height;
            if (hidePro)
            {
                height = 327.0;
            }
            else
            {
                height = 357.0 + 30.0;
            }
            // A GridLength built from one number is an absolute pixel size, so the row stops
            // sizing to its content or by star proportion.
            obj.Height = new GridLength(height);
            return null;
        }
    }

    /// <summary>
    /// Same selection scheme as the shadows, applied to the single logo image.
    /// </summary>
    [Serializable]
    internal sealed class ApplyLogoImage : FSharpFunc<FSharpFunc<Tuple<BitmapImage, BitmapImage>, BitmapImage>, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal ApplyLogoImage(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(FSharpFunc<Tuple<BitmapImage, BitmapImage>, BitmapImage> pick)
        {
            toolBarWindow.logoImage.Source = (ImageSource)pick.Invoke(Images.getImageSource("logo"));
            return null;
        }
    }

    /// <summary>
    /// Subscribes to MouseLeftButtonDown on an Ellipse, which fires only for the left button,
    /// unlike the Rectangle MouseDown pair.
    /// </summary>
    [Serializable]
    internal sealed class AddEllipseLeftButtonDown : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Ellipse eventTarget;

        [DebuggerNonUserCode]
        internal AddEllipseLeftButtonDown(Ellipse eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseLeftButtonDown += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a delegate from the Ellipse; only a delegate equal to one added earlier is removed.
    /// </summary>
    [Serializable]
    internal sealed class RemoveEllipseLeftButtonDown : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Ellipse eventTarget;

        [DebuggerNonUserCode]
        internal RemoveEllipseLeftButtonDown(Ellipse eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            ((UIElement)eventTarget).MouseLeftButtonDown -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Delegate target for the Ellipse left-button handler, built the same way as the Rectangle
    /// wrappers.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class EllipseLeftButtonDownWrapper
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

        public EllipseLeftButtonDownWrapper(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, MouseButtonEventArgs args)
        {
            // Nothing here catches exceptions, so one thrown by the callback propagates into WPF's
            // event routing.
            FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    [Serializable]
    internal sealed partial class dh : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        [DebuggerNonUserCode]
        internal dh()
        {
        }
    }
}

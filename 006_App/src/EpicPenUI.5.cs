/*
 * Small F# function objects (FSharpFunc subclasses) that wire the toolbar window's Image controls
 * to mouse events and update the eye button's picture and tooltip. Some attach or detach a WPF
 * delegate on a captured Image, and some turn a curried (sender, args) F# callback into that
 * delegate. Others do the work when an event fires: toggling a view-model value, publishing a
 * menu-button value to a Subject, or moving the window. Each object holds what it needs in public
 * fields set by its constructor, so its Invoke can run later. The delegate passed to an Add
 * function must be the same instance passed to the matching Remove function, or detaching does
 * nothing.
 */
using System;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using ViewModel.ahm;

public static partial class EpicPenUI
{
    internal sealed partial class dh : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        /// <summary>
        /// Builds a WPF mouse-button delegate bound to the Invoke method of a new dg wrapping the
        /// callback, so each call yields a distinct delegate instance.
        /// </summary>
        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseButtonEventHandler(new EpicPenUI.dg(callback).Invoke);
        }
    }

    /// <summary>
    /// Calls DragMove on the captured window whenever it is invoked, ignoring the event arguments;
    /// returning null is how F# unit is represented.
    /// </summary>
    [Serializable]
    internal sealed class DragMoveHandler : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        public ToolBarWindow toolBarWindow;

        internal DragMoveHandler(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(MouseButtonEventArgs _arg12)
        {
            toolBarWindow.DragMove();
            return null;
        }
    }

    /// <summary>
    /// Defers a localized-string lookup until a language is known; the captured list of (Lang,
    /// text) pairs is passed to UIStrings.getString on every call rather than resolved once.
    /// </summary>
    [Serializable]
    internal sealed class SettingNameFunc : FSharpFunc<Lang, string>
    {
        public FSharpList<Tuple<Lang, string>> str;

        internal SettingNameFunc(FSharpList<Tuple<Lang, string>> str)
        {
            this.str = str;
        }

        public override string Invoke(Lang l)
        {
            return UIStrings.getString(l, str);
        }
    }

    /// <summary>
    /// Formats a label from (text, (flag, type)) by appending the text in parentheses on a new line
    /// only when the flag is true.
    /// </summary>
    [Serializable]
    internal sealed class AddLinkFunc : FSharpFunc<Tuple<string, Tuple<bool, string>>, string>
    {
        internal AddLinkFunc()
        {
        }

        public override string Invoke(Tuple<string, Tuple<bool, string>> tupledArg)
        {
            string str1 = tupledArg.Item1;
            Tuple<bool, string> item21 = tupledArg.Item2;
            string typ = item21.Item2;
            bool hl = item21.Item1;
            // "%s%s" produces a two-argument curried formatter that simply concatenates its
            // inputs, applied later by InvokeFast.
            FSharpFunc<string, FSharpFunc<string, string>> f1 = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(
                new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s"));
            // Example: ("abc", (true, "Pen")) gives link "\n(abc)" and result "Pen\n(abc)"; with
            // the flag false the first element is dropped and the result is just "Pen".
            string link = hl
                ? PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(
                    new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("\n(%s)")).Invoke(str1)
                : "";
            return FSharpFunc<string, string>.InvokeFast(f1, typ, link);
        }
    }

    /// <summary>
    /// Unpacks a four-part hot-key tuple (modifiers, two optional modifiers, key) and forwards the
    /// parts unchanged to UIUtils.hotKeyToStr.
    /// </summary>
    [Serializable]
    internal sealed class HotKeyToStrFunc : FSharpFunc<Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key>, string>
    {
        internal HotKeyToStrFunc()
        {
        }

        public override string Invoke(Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key> tupledArg)
        {
            ModifierKeys bl = tupledArg.Item1;
            FSharpOption<ModifierKeys> item21 = tupledArg.Item2;
            FSharpOption<ModifierKeys> item31 = tupledArg.Item3;
            Key key = tupledArg.Item4;
            return UIUtils.hotKeyToStr(bl, item21, item31, key);
        }
    }

    /// <summary>
    /// Picks the eye button bitmap from the button state and an open/closed flag, then assigns one
    /// of the two images returned for that name.
    /// </summary>
    [Serializable]
    internal sealed class UpdateEyeImageFunc : FSharpFunc<Tuple<bool, Tuple<UIUtils.ButtonState, bool>>, Unit>
    {
        public ToolBarWindow toolBarWindow;

        internal UpdateEyeImageFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(Tuple<bool, Tuple<UIUtils.ButtonState, bool>> tupledArg)
        {
            bool isHlEye = tupledArg.Item1;
            Tuple<UIUtils.ButtonState, bool> item21 = tupledArg.Item2;
            bool isEye = item21.Item2;
            UIUtils.ButtonState tag = item21.Item1;
            Image eyeImage = toolBarWindow.eyeImage;
            string imageName;
            // Tag 1 selects the "_hover" name and tag 2 the "_click" name; every other tag falls
            // to the plain name. Each case also switches between the "eye_" and "eye_closed_"
            // prefixes.
            switch (tag.Tag)
            {
                case 1:
                    imageName = isEye ? "eye_button_hover" : "eye_closed_button_hover";
                    break;
                case 2:
                    imageName = isEye ? "eye_button_click" : "eye_closed_button_click";
                    break;
                default:
                    imageName = isEye ? "eye_button" : "eye_closed_button";
                    break;
            }
            // getImageSource returns a pair for one name; the first tuple flag chooses Item1 when
            // true and Item2 otherwise, so the same state can show either variant.
            Tuple<BitmapImage, BitmapImage> patternInput = Images.getImageSource(imageName);
            BitmapImage imgHl = patternInput.Item1;
            BitmapImage img = patternInput.Item2;
            eyeImage.Source = (ImageSource)(isHlEye ? imgHl : img);
            return null;
        }
    }

    /// <summary>
    /// Attaches a delegate to the captured Image's MouseUp event; pairs with
    /// RemoveMouseUpHandlerFunc below.
    /// </summary>
    [Serializable]
    internal sealed class AddMouseUpHandlerFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        public Image eventTarget;

        internal AddMouseUpHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseUp += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a MouseUp delegate; removing an instance that was never added leaves the event
    /// unchanged.
    /// </summary>
    [Serializable]
    internal sealed class RemoveMouseUpHandlerFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        public Image eventTarget;

        internal RemoveMouseUpHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseUp -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Adapts a curried F# callback into a MouseButtonEventHandler; InvokeFast applies sender and
    /// args in one call instead of two partial applications.
    /// </summary>
    [Serializable]
    internal sealed class EyeMouseButtonHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        internal EyeMouseButtonHandlerFunc()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            // A new lambda is created on every Invoke, so the caller must keep this returned
            // delegate to remove it later.
            return new MouseButtonEventHandler((delegateArg0, delegateArg1) =>
                FSharpFunc<object, MouseButtonEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1));
        }
    }

    /// <summary>
    /// Flips a boolean held by the view model's ase member on each mouse event by reading its
    /// current Value and pushing the negation.
    /// </summary>
    [Serializable]
    internal sealed class ToggleStampFunc : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        public ToolsViewModel toolsViewModel;

        internal ToggleStampFunc(ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(MouseButtonEventArgs _arg15)
        {
            // Reading Value and then calling OnNext is not atomic; two calls in a row toggle twice
            // and restore the original value.
            toolsViewModel.ase.OnNext(!toolsViewModel.ase.Value);
            return null;
        }
    }

    /// <summary>
    /// Attaches a MouseDown delegate to the captured Image; the matching remover is
    /// RemoveMouseDownHandlerFunc.
    /// </summary>
    [Serializable]
    internal sealed class AddMouseDownHandlerFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        public Image eventTarget;

        internal AddMouseDownHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseDown += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a MouseDown delegate previously attached to the same Image.
    /// </summary>
    [Serializable]
    internal sealed class RemoveMouseDownHandlerFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        public Image eventTarget;

        internal RemoveMouseDownHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseDown -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Same callback-to-delegate adaptation as the eye handler, used for tool-box button presses.
    /// </summary>
    [Serializable]
    internal sealed class ToolBoxButtonPressedHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        internal ToolBoxButtonPressedHandlerFunc()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseButtonEventHandler((delegateArg0, delegateArg1) =>
                FSharpFunc<object, MouseButtonEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1));
        }
    }

    /// <summary>
    /// Publishes a fixed menu-button value to the captured Subject on every press, whatever the
    /// event arguments.
    /// </summary>
    [Serializable]
    internal sealed class ToolBoxButtonPressedFunc : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        public Subject<ToolbarButtons.MenuButtons> buttonPressed;

        internal ToolBoxButtonPressedFunc(Subject<ToolbarButtons.MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }

        public override Unit Invoke(MouseButtonEventArgs _arg16)
        {
            // Subject.OnNext delivers only to observers subscribed at this moment; later
            // subscribers do not receive this value.
            buttonPressed.OnNext(ToolbarButtons.MenuButtons.OtherButton);
            return null;
        }
    }

    /// <summary>
    /// Attaches a MouseEnter delegate to the captured Image; this event uses MouseEventHandler, not
    /// MouseButtonEventHandler.
    /// </summary>
    [Serializable]
    internal sealed class AddMouseEnterHandlerFunc : FSharpFunc<MouseEventHandler, Unit>
    {
        public Image eventTarget;

        internal AddMouseEnterHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseEventHandler eventDelegate)
        {
            eventTarget.MouseEnter += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a MouseEnter delegate; it must be the instance given to AddMouseEnterHandlerFunc.
    /// </summary>
    [Serializable]
    internal sealed class RemoveMouseEnterHandlerFunc : FSharpFunc<MouseEventHandler, Unit>
    {
        public Image eventTarget;

        internal RemoveMouseEnterHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseEventHandler eventDelegate)
        {
            eventTarget.MouseEnter -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Adapts a curried hover callback into a MouseEventHandler by passing sender and args together
    /// through InvokeFast.
    /// </summary>
    [Serializable]
    internal sealed class ToolBoxButtonHoveredHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
    {
        internal ToolBoxButtonHoveredHandlerFunc()
        {
        }

        public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
        {
            return new MouseEventHandler((delegateArg0, delegateArg1) =>
                FSharpFunc<object, MouseEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1));
        }
    }

    /// <summary>
    /// Publishes the same fixed menu-button value to the hover Subject each time the pointer
    /// enters.
    /// </summary>
    [Serializable]
    internal sealed class ToolBoxButtonHoveredFunc : FSharpFunc<MouseEventArgs, Unit>
    {
        public Subject<ToolbarButtons.MenuButtons> buttonHovered;

        internal ToolBoxButtonHoveredFunc(Subject<ToolbarButtons.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(MouseEventArgs _arg17)
        {
            buttonHovered.OnNext(ToolbarButtons.MenuButtons.OtherButton);
            return null;
        }
    }

    /// <summary>
    /// Replaces the eye image's tooltip with a new ToolTip that shows the given text, scaled by a
    /// factor chosen from the flag.
    /// </summary>
    [Serializable]
    internal sealed class EyeToolTipFunc : FSharpFunc<Tuple<bool, string>, Unit>
    {
        public ToolBarWindow toolBarWindow;

        internal EyeToolTipFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(Tuple<bool, string> tupledArg)
        {
            bool b = tupledArg.Item1;
            string text = tupledArg.Item2;
            // true gives a 2.0 scale on both axes and false gives 1.0; LayoutTransform enlarges
            // the tooltip's measured size, not only its rendering.
            double size = b ? 2.0 : 1.0;
            ScaleTransform tfmScale = new ScaleTransform(size, size);

            // A fresh ToolTip is built on every call, so the old one is dropped rather than
            // edited.
            ToolTip tip = new ToolTip();
            ((ContentControl) tip).Content = (object) text;
            ((FrameworkElement) tip).LayoutTransform = (Transform) tfmScale;

            ((FrameworkElement) toolBarWindow.eyeImage).ToolTip = (object) tip;

            return null;
        }
    }

    /// <summary>
    /// Attaches a MouseDown delegate to the captured edit Image; it matches
    /// RemoveEditMouseDownHandlerFunc.
    /// </summary>
    [Serializable]
    internal sealed class AddEditMouseDownHandlerFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        public Image eventTarget;

        internal AddEditMouseDownHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseDown += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Detaches a MouseDown delegate from the edit Image; removal compares delegate instances.
    /// </summary>
    [Serializable]
    internal sealed class RemoveEditMouseDownHandlerFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        public Image eventTarget;

        internal RemoveEditMouseDownHandlerFunc(Image eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseDown -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Adapts a curried edit-button callback into a MouseButtonEventHandler; each call returns a
    /// new delegate.
    /// </summary>
    [Serializable]
    internal sealed class EditMouseButtonHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        internal EditMouseButtonHandlerFunc()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseButtonEventHandler((delegateArg0, delegateArg1) =>
                FSharpFunc<object, MouseButtonEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1));
        }
    }

    [Serializable]
    internal sealed partial class ek : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        /// <summary>
        /// Holds the view model and toolbar window for ek's handler, which receives
        /// MouseButtonEventArgs and returns unit.
        /// </summary>
        public ToolsViewModel toolsViewModel;
        public ToolBarWindow toolBarWindow;
    }
}

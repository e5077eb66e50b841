/*
 * Small function objects used while setting up the toolbar window. Most of them take a value, or
 * just unit, and push it into a reactive subject on the window, the tools view model, a container
 * or a content item, so subscribers elsewhere react. A few combine other functions. ComposeUnit
 * and ComposeMouse run one function, then pass its unit result to a second. Mutable state lives in
 * F# ref cells that the caller passes in, such as a click counter and a list of disposables, so
 * every holder of the same cell sees each change. Showing content is deferred: an async sleeps for
 * one millisecond, then queues a ShowContent action on the window's dispatch subject.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using CrossPlatformUI;
using ViewModel;
using Images;
using ToolbarButtonUtils;
using static Microsoft.FSharp.Core.Operators;
using static CrossPlatformUI.Color;

public static partial class ToolbarWindow
{
    // Passes the scaled desktop size on to the toolbar window
    internal sealed partial class am<Key> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<FSharpOption<double>, double>>, Unit>
    {
        /// <summary>
        /// The argument is nested as (height option, (width option, scale)). Each dimension that is
        /// present is multiplied by scale before it is pushed, so width 1920 with scale 1.25 sends
        /// 2400 to desktopWidth. A None skips that subject, so its observers get no new value.
        /// </summary>
        public override Unit Invoke(Tuple<FSharpOption<double>, Tuple<FSharpOption<double>, double>> tupledArg)
        {
            FSharpOption<double> height = tupledArg.Item1;
            FSharpOption<double> width = tupledArg.Item2.Item1;
            double scale = tupledArg.Item2.Item2;
            if (width != null)
            {
                toolBarWindow.desktopWidth.OnNext(width.Value * scale);
            }
            if (height != null)
            {
                toolBarWindow.desktopHeight.OnNext(height.Value * scale);
            }
            // F# represents the unit value as null in .NET, so returning null is the normal unit
            // result here and in the other Invoke methods.
            return null;
        }
    }

    [Serializable]
    internal sealed class UpdateTopMost<Key> : FSharpFunc<Unit, Unit>
    {
        public Window<Key> toolBarWindow;

        internal UpdateTopMost(Window<Key> toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Emits unit on the window's updateTopMost subject; the signal carries no data, and
            // its subscribers decide what to do with it.
            toolBarWindow.updateTopMost.OnNext(null);
            return null;
        }
    }

    [Serializable]
    internal sealed class IgnoreResult : FSharpFunc<Unit, Unit>
    {
        internal IgnoreResult()
        {
        }

        public override Unit Invoke(Unit _arg1)
        {
            return null;
        }

        internal static readonly IgnoreResult Instance = new IgnoreResult();
    }

    [Serializable]
    internal sealed class ActivateWindow<Key> : FSharpFunc<Unit, Unit>
    {
        public Window<Key> toolBarWindow;

        internal ActivateWindow(Window<Key> toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            toolBarWindow.activate.OnNext(null);
            // Activation is pushed first, then the stateless shared instance is called, which only
            // returns unit.
            return IgnoreResult.Instance.Invoke(null);
        }
    }

    [Serializable]
    internal sealed class DoNothing : FSharpFunc<Unit, Unit>
    {
        internal DoNothing()
        {
        }

        public override Unit Invoke(Unit unitVar0)
        {
            return null;
        }

        /// <summary>
        /// One shared instance is enough because the class holds no state; the other no-op classes
        /// below follow the same pattern.
        /// </summary>
        internal static readonly DoNothing Instance = new DoNothing();
    }

    [Serializable]
    internal sealed class HideToolbar : FSharpFunc<Unit, Unit>
    {
        public ToolsViewModel toolsViewModel;
        /// <summary>
        /// Ref cell shared with the caller, so the reset below is seen by everything holding the
        /// same cell.
        /// </summary>
        public FSharpRef<int> notifyIconClicksSinceDock;

        internal HideToolbar(ToolsViewModel toolsViewModel, FSharpRef<int> notifyIconClicksSinceDock)
        {
            this.toolsViewModel = toolsViewModel;
            this.notifyIconClicksSinceDock = notifyIconClicksSinceDock;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Hides the toolbar through the view model, then sets the counter to zero. For
            // example, three clicks recorded since docking becomes 0.
            toolsViewModel.Visible.OnNext(false);
            notifyIconClicksSinceDock.Value = 0;
            return null;
        }
    }

    [Serializable]
    internal sealed class IgnoreArgument : FSharpFunc<Unit, Unit>
    {
        internal IgnoreArgument()
        {
        }

        public override Unit Invoke(Unit _arg1)
        {
            return null;
        }

        internal static readonly IgnoreArgument Instance = new IgnoreArgument();
    }

    [Serializable]
    internal sealed class ComposeUnit : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<Unit, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal ComposeUnit(FSharpFunc<Unit, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(Unit x)
        {
            // func1 always runs before func2, and func2 receives func1's unit result, so swapping
            // the fields reverses the order of the side effects.
            return func2.Invoke(func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class AddDisposable : FSharpFunc<IDisposable, Unit>
    {
        /// <summary>
        /// Ref cell holding an immutable list; the caller keeps the same cell and later reads the
        /// accumulated disposables from it.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> disposables;

        internal AddDisposable(FSharpRef<FSharpList<IDisposable>> disposables)
        {
            this.disposables = disposables;
        }

        public override Unit Invoke(IDisposable disp)
        {
            // Prepends to the immutable list and stores the new list back in the cell, so [a]
            // becomes [b; a]. The newest item comes first, and a disposable added twice appears
            // twice.
            disposables.Value = FSharpList<IDisposable>.Cons(disp, disposables.Value);
            return null;
        }
    }

    [Serializable]
    internal sealed class HideContainer<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public Container<Key, NativeBitmapImage> toolBarWindowContainer;

        internal HideContainer(Container<Key, NativeBitmapImage> toolBarWindowContainer)
        {
            this.toolBarWindowContainer = toolBarWindowContainer;
        }

        public override Unit Invoke(Unit _arg2)
        {
            // The incoming unit is ignored; the action always pushes false to the container's
            // visible subject.
            toolBarWindowContainer.visible.OnNext(false);
            return null;
        }
    }

    [Serializable]
    internal sealed class SetContentVisible<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;

        internal SetContentVisible(ToolbarContent<Key, NativeBitmapImage> toolbarContent)
        {
            this.toolbarContent = toolbarContent;
        }

        public override Unit Invoke(bool isVisible)
        {
            // The flag is forwarded unchanged, so the visibility follows whatever boolean the
            // source emits.
            toolbarContent.amy.visible.OnNext(isVisible);
            return null;
        }
    }

    [Serializable]
    internal sealed class IgnoreMouseArgs : FSharpFunc<MouseArgs, Unit>
    {
        internal IgnoreMouseArgs()
        {
        }

        public override Unit Invoke(MouseArgs _arg1)
        {
            return null;
        }

        internal static readonly IgnoreMouseArgs Instance = new IgnoreMouseArgs();
    }

    [Serializable]
    internal sealed class SubjectOnNext : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> objectArg;

        internal SubjectOnNext(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit arg00)
        {
            // Forwards the received unit to the subject, turning a plain function call into a
            // reactive emission.
            objectArg.OnNext(arg00);
            return null;
        }
    }

    [Serializable]
    internal sealed class ComposeMouse : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<MouseArgs, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal ComposeMouse(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            // func1 consumes the mouse arguments, and func2 gets only func1's unit result, so
            // func2 cannot see the mouse data.
            return func2.Invoke(func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class ShowContent<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;

        internal ShowContent(ToolbarContent<Key, NativeBitmapImage> toolbarContent)
        {
            this.toolbarContent = toolbarContent;
        }

        public override Unit Invoke(Unit _arg3)
        {
            // 1.0 sets the content's opacity subject to fully opaque.
            toolbarContent.amy.opacity.OnNext(1d);
            return null;
        }
    }

    [Serializable]
    internal sealed class DispatchShowContent<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public Window<Key> toolBarWindow;
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;
        public FSharpAsyncBuilder builder;

        internal DispatchShowContent(Window<Key> toolBarWindow, ToolbarContent<Key, NativeBitmapImage> toolbarContent, FSharpAsyncBuilder builder)
        {
            this.toolBarWindow = toolBarWindow;
            this.toolbarContent = toolbarContent;
            this.builder = builder;
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg1)
        {
            // Opacity is not set here. A ShowContent action is queued on the window's dispatch
            // subject, and whichever subscriber handles dispatch runs it. Zero is an async that
            // completes at once with unit.
            toolBarWindow.dispatch.OnNext(new ShowContent<Key, NativeBitmapImage>(toolbarContent));
            return builder.Zero();
        }
    }

    // Waits briefly, then shows the toolbar content on the UI thread
    [Serializable]
    internal sealed class DelayedShowContent<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public Window<Key> toolBarWindow;
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;
        public FSharpAsyncBuilder builder;

        internal DelayedShowContent(Window<Key> toolBarWindow, ToolbarContent<Key, NativeBitmapImage> toolbarContent, FSharpAsyncBuilder builder)
        {
            this.toolBarWindow = toolBarWindow;
            this.toolbarContent = toolbarContent;
            this.builder = builder;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            FSharpFunc<Unit, FSharpAsync<Unit>> showContent = new DispatchShowContent<Key, NativeBitmapImage>(toolBarWindow, toolbarContent, builder);
            // Sleep(1) waits one millisecond. Bind starts showContent only after that sleep
            // completes, and nothing happens until the returned async is actually run.
            return builder.Bind(FSharpAsync.Sleep(1), showContent);
        }
    }

    [Serializable]
    internal sealed class GetContainer<Key, NativeBitmapImage> : FSharpFunc<string, Container<Key, NativeBitmapImage>>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal GetContainer(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Container<Key, NativeBitmapImage> Invoke(string str)
        {
            // A thin wrapper that forwards the string key to the captured lookup function.
            return getContainer.Invoke(str);
        }
    }

    [Serializable]
    internal sealed class GetChildren<Key, NativeBitmapImage> : FSharpFunc<string, BehaviorSubject<Content<Key, NativeBitmapImage>[]>>
    {
        public FSharpFunc<string, BehaviorSubject<Content<Key, NativeBitmapImage>[]>> getChildren;

        internal GetChildren(FSharpFunc<string, BehaviorSubject<Content<Key, NativeBitmapImage>[]>> getChildren)
        {
            this.getChildren = getChildren;
        }

        public override BehaviorSubject<Content<Key, NativeBitmapImage>[]> Invoke(string str)
        {
            // Forwards the key to the captured children lookup and returns that subject unchanged.
            return getChildren.Invoke(str);
        }
    }

    [Serializable]
    internal sealed class SetImage<NativeBitmapImage> : FSharpFunc<BitmapImage<NativeBitmapImage>, Unit>
    {
        public BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> image;

        internal SetImage(BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> image)
        {
            this.image = image;
        }

        public override Unit Invoke(BitmapImage<NativeBitmapImage> im)
        {
            // Each image is wrapped in Some, so subscribers of the option subject receive the new
            // image.
            image.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(im));
            return null;
        }
    }

    [Serializable]
    internal sealed class GetImageSetter<Key, NativeBitmapImage> : FSharpFunc<string, FSharpFunc<BitmapImage<NativeBitmapImage>, Unit>>
    {
        public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

        internal GetImageSetter(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent)
        {
            this.getContent = getContent;
        }

        public override FSharpFunc<BitmapImage<NativeBitmapImage>, Unit> Invoke(string str)
        {
            Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
            // Only the Image case yields a setter; its second item is the subject holding the
            // optional bitmap.
            if (content is Content<Key, NativeBitmapImage>.Image imageContent)
            {
                return new SetImage<NativeBitmapImage>(imageContent.Item2);
            }
            // Any other content kind under this key throws MatchFailureException, so callers must
            // pass the key of image content.
            throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 238, 18);
        }
    }

    [Serializable]
    internal sealed class IsWhiteboardModeSelected : FSharpFunc<Tuple<bool, WhiteboardMode>, bool>
    {
        internal IsWhiteboardModeSelected()
        {
        }

        public override bool Invoke(Tuple<bool, WhiteboardMode> _arg2)
        {
            // True only when the flag is true and the mode's union case Tag is 1. For example,
            // (true, mode with Tag 1) gives true, and (false, any mode) gives false.
            return _arg2.Item1 && _arg2.Item2.Tag == 1;
        }

        internal static readonly IsWhiteboardModeSelected Instance = new IsWhiteboardModeSelected();
    }

    // Switches the logo image and its ellipse background between light and dark
    [Serializable]
    internal sealed class UpdateLogo<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public Images.agm<NativeBitmapImage> Images;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpFunc<string, FSharpFunc<BitmapImage<NativeBitmapImage>, Unit>> getImageSetter;

        internal UpdateLogo(Images.agm<NativeBitmapImage> Images, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<string, FSharpFunc<BitmapImage<NativeBitmapImage>, Unit>> getImageSetter)
        {
            this.Images = Images;
            this.getContainer = getContainer;
            this.getImageSetter = getImageSetter;
        }

        public override Unit Invoke(bool flipLogoEllipseColor)
        {
            // True selects the dark logo and, below, a white ellipse; false selects the regular
            // logo with a black ellipse, so the logo and its ellipse always switch together.
            BitmapImage<NativeBitmapImage> logo = flipLogoEllipseColor ? this.Images.ToolbarLogoDark() : this.Images.ToolbarLogo();
            // The "logoEllipseImage" key must resolve to image content, otherwise the setter
            // lookup throws.
            getImageSetter.Invoke("logoEllipseImage").Invoke(logo);
            CrossPlatformUI.Color ellipseColor = flipLogoEllipseColor ? Colors.white : Colors.black;
            // Background takes an option, so the chosen color is wrapped in Some before it is
            // pushed to the "logoEllipse" container.
            getContainer.Invoke("logoEllipse").background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(ellipseColor));
            return null;
        }
    }

    [Serializable]
    internal sealed partial class bl<Key> : FSharpFunc<Unit, Unit>
    {
        public ToolsViewModel toolsViewModel;
        public Window<Key> toolBarWindow;
        /// <summary>
        /// Subjects for pressed and hovered menu buttons, kept so values pushed through them reach
        /// the subscribers the caller wired up.
        /// </summary>
        public Subject<MenuButtons> buttonPressed;
        public Subject<MenuButtons> buttonHovered;

        internal bl(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, Subject<MenuButtons> buttonPressed, Subject<MenuButtons> buttonHovered)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
            this.buttonHovered = buttonHovered;
        }
    }
}

/*
 * Holds the F# closure classes behind the toolbar window's event handlers, each overriding Invoke
 * and returning null, the compiled form of F# unit. Some set the color picker triangle, shadow
 * sizes and eye button image through containers and content looked up by name; others push a value
 * onto a view-model or reactive subject when a mouse event arrives. HotkeyTextFormatter turns a
 * key with its modifiers into display text. The grid animation runs as a chain: DelayedGridUpdate
 * sleeps three seconds, then DispatchGridAnimation posts a DebouncedGridAnimation onto the
 * window's dispatch stream. That last step animates only if its token still matches the shared
 * reference cell.
 */
using System;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

public static partial class ToolbarWindow
{
    internal sealed partial class ColorContainerHandler<Key, NativeBitmapImage> : FSharpFunc<ViewModel.Color, Unit>
    {
        /// <summary>
        /// Picks a triangle color that contrasts with the chosen one: white only when the color
        /// equals ViewModel.black, black for every other color. The new value goes out as Some on
        /// the container's background subject, so subscribers restyle the triangle.
        /// </summary>
        public override Unit Invoke(ViewModel.Color color)
        {
            var background = getContainer.Invoke("colorPicketRightTriangle").background;
            var triangleColor = color.Equals(ViewModel.black) ? CrossPlatformUI.Colors.white : CrossPlatformUI.Colors.black;
            background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(triangleColor));
            return null;
        }
    }

    /// <summary>
    /// Resizes the middle shadow and moves the bottom shadow from a pair of flags: Item1 means the
    /// colors area is expanded, Item2 selects the shorter shadow.
    /// </summary>
    internal sealed class ShadowLayoutUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, bool>, Unit>
    {
        /// <summary>
        /// Looks up a named layout container; called once per container on every Invoke, so lookups
        /// are never cached here.
        /// </summary>
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        internal ShadowLayoutUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(Tuple<bool, bool> tupledArg)
        {
            bool expandedColors = tupledArg.Item1;
            // The base shadow height is 30 + 357 + 30 = 417; "hide pro tools" makes it 60 less
            // (the term of the other rendering's shadow closure, ToolbarWindow.4.2.cs).
            var shadowHeight = 30.0 + (tupledArg.Item2 ? 327.0 : 357.0 + 30.0);
            // Expanded colors add 15 on top of either height, so the four cases give 357, 372, 417
            // and 432; for example expanded with Item2 false gives 15 + 417 = 432.
            var extraHeight = expandedColors ? 15.0 : 0.0;
            getContainer.Invoke("middleShadow").height.OnNext(FSharpOption<double>.Some(extraHeight + shadowHeight));
            // The bottom shadow's top margin is set to the same sum as the middle shadow's height,
            // so both always change by the same amount; the left margin stays at 526.
            getContainer.Invoke("BottomShadow").margin.OnNext(new Tuple<double, double, double, double>(526.0, extraHeight + shadowHeight, 0.0, 0.0));
            return null;
        }
    }

    /// <summary>
    /// Mouse handler that ignores its argument, for events that need a handler but no action.
    /// </summary>
    internal sealed class NoOpMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
        internal NoOpMouseHandler()
        {
        }

        public override Unit Invoke(CrossPlatformUI.MouseArgs args)
        {
            return null;
        }

        /// <summary>
        /// One shared instance serves every use, since the class holds no state.
        /// </summary>
        internal static readonly NoOpMouseHandler Instance = new NoOpMouseHandler();
    }

    /// <summary>
    /// Returns its argument unchanged; the static Instance gives one shared object for each type
    /// argument T.
    /// </summary>
    internal sealed class IdentityFunction<T> : FSharpFunc<T, T>
    {
        internal IdentityFunction()
        {
        }

        public override T Invoke(T x)
        {
            return x;
        }

        internal static readonly IdentityFunction<T> Instance = new IdentityFunction<T>();
    }

    /// <summary>
    /// Chooses the eye button bitmap from its button state and whether the eye is open, then binds
    /// it to the content named eyeImage.
    /// </summary>
    internal sealed class EyeImageSelector<Key, NativeBitmapImage> : FSharpFunc<Tuple<UIUtils.ButtonState, bool>, Unit>
    {
        public Images.ImageLibrary<NativeBitmapImage> Images;
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        internal EyeImageSelector(Images.ImageLibrary<NativeBitmapImage> Images, FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
        {
            this.Images = Images;
            this.getContent = getContent;
        }

        public override Unit Invoke(Tuple<UIUtils.ButtonState, bool> tupledArg)
        {
            var buttonState = tupledArg.Item1;
            var eyeOpen = tupledArg.Item2;
            string imageName;
            // Tag 1 selects the hover images, tag 2 the click images, and any other tag the plain
            // ones; within each case, eyeOpen picks the open-eye or closed-eye name.
            switch (buttonState.Tag)
            {
                case 1:
                    imageName = eyeOpen ? "eye_button_hover" : "eye_closed_button_hover";
                    break;
                case 2:
                    imageName = eyeOpen ? "eye_button_click" : "eye_closed_button_click";
                    break;
                default:
                    imageName = eyeOpen ? "eye_button" : "eye_closed_button";
                    break;
            }
            // The image source is looked up by the chosen name, passed through Identity's function
            // and handed to the binder for eyeImage; the binder's result is returned as this
            // handler's result.
            var image = Identity<CrossPlatformUI.BitmapImage<NativeBitmapImage>>().Invoke(this.Images.getImageSource(imageName));
            return BindImage<Key, NativeBitmapImage>(getContent, "eyeImage").Invoke(image);
        }
    }

    /// <summary>
    /// Click handler that inverts the InkVisible flag on the tools view model; the mouse arguments
    /// are not used.
    /// </summary>
    internal sealed class ToggleVisibilityHandler
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        public ToggleVisibilityHandler(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        internal void Invoke(CrossPlatformUI.MouseArgs args)
        {
            // This flips ink visibility. The current value is read right before each click, so
            // two clicks in a row return the ink to its starting state.
            toolsViewModel.InkVisible.OnNext(!toolsViewModel.InkVisible.Value);
        }
    }

    /// <summary>
    /// Reports every click as MenuButtons.OtherButton, whatever the mouse arguments hold, so
    /// listeners cannot tell which button it came from.
    /// </summary>
    internal sealed class ButtonPressedNotifier
    {
        public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;

        public ButtonPressedNotifier(System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }

        internal void Invoke(CrossPlatformUI.MouseArgs args)
        {
            buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
        }
    }

    /// <summary>
    /// Like ButtonPressedNotifier, but for hover: every event pushes OtherButton onto the hovered
    /// subject.
    /// </summary>
    internal sealed class ButtonHoveredNotifier
    {
        public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        public ButtonHoveredNotifier(System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        internal void Invoke(CrossPlatformUI.MouseArgs args)
        {
            buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
        }
    }

    /// <summary>
    /// Identity over keys, used as the mapping function when the modifier list is copied.
    /// </summary>
    internal sealed class KeyIdentity<Key> : FSharpFunc<Key, Key>
    {
        internal KeyIdentity()
        {
        }

        public override Key Invoke(Key m)
        {
            return m;
        }

        internal static readonly KeyIdentity<Key> Instance = new KeyIdentity<Key>();
    }

    internal sealed class HotkeyTextFormatter<Key, NativeBitmapImage> : FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string>
    {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        internal HotkeyTextFormatter(CreateWindowParams<Key, NativeBitmapImage> winPars)
        {
            this.winPars = winPars;
        }

        /// <summary>
        /// The third tuple item is never read; only the main key and its modifier list shape the
        /// text.
        /// </summary>
        public override string Invoke(Tuple<Key, FSharpList<Key>, bool> hotkey)
        {
            var modifiers = ListModule.Map<Key, Key>(KeyIdentity<Key>.Instance, hotkey.Item2);
            // Builds a list of two lists, modifiers first and then the main key alone, so the
            // flattened order puts modifiers before the key; for example modifiers [A; B] and key
            // C flatten to [A; B; C].
            var keyGroups = FSharpList<FSharpList<Key>>.Cons(modifiers,
                FSharpList<FSharpList<Key>>.Cons(FSharpList<Key>.Cons(hotkey.Item1, FSharpList<Key>.Empty), FSharpList<FSharpList<Key>>.Empty));
            var keyTexts = ListModule.Map<Key, string>(winPars.keyToStr, ListModule.Concat<Key>(keyGroups));
            // Each key becomes text through winPars.keyToStr and the pieces are joined with " + ",
            // giving "A + B + C" for the example above; with no modifiers the result is just the
            // key's text with no separator.
            return StringModule.Concat(" + ", keyTexts);
        }
    }

    internal sealed class ToolsRefreshNotifier
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        public ToolsRefreshNotifier(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// A click asks for a tools refresh by pushing unit, which is null in compiled form, onto
        /// refreshTools.
        /// </summary>
        internal void Invoke(CrossPlatformUI.MouseArgs args)
        {
            toolsViewModel.refreshTools.OnNext(null);
        }
    }

    /// <summary>
    /// Final step of the delayed grid move, run on the window's dispatch stream; it compares its
    /// own token with the shared reference cell before doing anything.
    /// </summary>
    internal sealed class DebouncedGridAnimation<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<Guid> translatingGrid1DebounceToken;
        public double topMarginOriginal;
        public double topMarginShawdowOriginal;
        public Guid localDebounceToken;

        internal DebouncedGridAnimation(ViewModel.ToolsViewModel toolsViewModel, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal, Guid localDebounceToken)
        {
            this.toolsViewModel = toolsViewModel;
            this.getContainer = getContainer;
            this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
            this.topMarginOriginal = topMarginOriginal;
            this.topMarginShawdowOriginal = topMarginShawdowOriginal;
            this.localDebounceToken = localDebounceToken;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Debounce check: if the shared cell now holds a different token than this instance's,
            // a newer request has replaced it and nothing happens. The move also runs only while
            // the tools are expanded, and both values are read at run time, not when the request
            // was made.
            if (translatingGrid1DebounceToken.contents.Equals(localDebounceToken) && toolsViewModel.isExpanded.Value)
            {
                // Target top is the original margin, minus 15 in compact mode; for example an
                // original of 100 gives 85 when compact and 100 otherwise.
                var gridAnimation = Tuple.Create(
                    getContainer.Invoke("translatingGrid1"),
                    CrossPlatformUI.AnimationType.Top,
                    FSharpOption<double>.None,
                    topMarginOriginal + (toolsViewModel.isCompact.Value ? -15.0 : 0.0),
                    FSharpOption<TimeSpan>.None,
                    TimeSpan.FromMilliseconds(0.0),
                    UIUtils.animationEase,
                    FSharpOption<FSharpFunc<Unit, Unit>>.None);
                // The shadow grid gets the same settings as the main grid, only with its own
                // container and its own original margin, so the two move by the same offset.
                var shadowAnimation = Tuple.Create(
                    getContainer.Invoke("translatingShawdowGrid"),
                    CrossPlatformUI.AnimationType.Top,
                    FSharpOption<double>.None,
                    topMarginShawdowOriginal + (toolsViewModel.isCompact.Value ? -15.0 : 0.0),
                    FSharpOption<TimeSpan>.None,
                    TimeSpan.FromMilliseconds(0.0),
                    UIUtils.animationEase,
                    FSharpOption<FSharpFunc<Unit, Unit>>.None);
                var animations = ListModule.OfArray(new[] { gridAnimation, shadowAnimation });
                // Both animations go out as one list through translatingGrid1's animate subject,
                // so they are started together rather than one after the other.
                getContainer.Invoke("translatingGrid1").animate.OnNext(animations);
            }
            return null;
        }
    }

    internal sealed class DispatchGridAnimation<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public ViewModel.ToolsViewModel toolsViewModel;
        public CrossPlatformUI.Window<Key> toolBarWindow;
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<Guid> translatingGrid1DebounceToken;
        public double topMarginOriginal;
        public double topMarginShawdowOriginal;
        public Guid localDebounceToken;

        internal DispatchGridAnimation(ViewModel.ToolsViewModel toolsViewModel, CrossPlatformUI.Window<Key> toolBarWindow, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal, Guid localDebounceToken)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.getContainer = getContainer;
            this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
            this.topMarginOriginal = topMarginOriginal;
            this.topMarginShawdowOriginal = topMarginShawdowOriginal;
            this.localDebounceToken = localDebounceToken;
        }

        public override FSharpAsync<Unit> Invoke(Unit args)
        {
            // Posting onto the window's dispatch stream defers the token and layout check until
            // the dispatcher runs the function, not when this async step runs.
            toolBarWindow.dispatch.OnNext(new DebouncedGridAnimation<Key, NativeBitmapImage>(toolsViewModel, getContainer, translatingGrid1DebounceToken, topMarginOriginal, topMarginShawdowOriginal, localDebounceToken));
            // Returns an async that completes at once with no work, since the real effect has
            // already been posted.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    /// <summary>
    /// Continuation of an F# async bind: when activated it runs computation and then passes its
    /// result to binder, keeping the activation context so later steps still see it.
    /// </summary>
    internal sealed class AsyncBindContinuation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
        public FSharpAsync<Unit> computation;
        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        internal AsyncBindContinuation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
        {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
        }
    }

    internal sealed class DelayedGridUpdate<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public ViewModel.ToolsViewModel toolsViewModel;
        public CrossPlatformUI.Window<Key> toolBarWindow;
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<Guid> translatingGrid1DebounceToken;
        public double topMarginOriginal;
        public double topMarginShawdowOriginal;
        public Guid localDebounceToken;

        internal DelayedGridUpdate(ViewModel.ToolsViewModel toolsViewModel, CrossPlatformUI.Window<Key> toolBarWindow, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal, Guid localDebounceToken)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.getContainer = getContainer;
            this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
            this.topMarginOriginal = topMarginOriginal;
            this.topMarginShawdowOriginal = topMarginShawdowOriginal;
            this.localDebounceToken = localDebounceToken;
        }

        /// <summary>
        /// Nothing sleeps when Invoke is called; the returned async waits 3000 ms only when it is
        /// started, and then runs the dispatch step.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            var sleep = FSharpAsync.Sleep(3000);
            var dispatchAnimation = new DispatchGridAnimation<Key, NativeBitmapImage>(toolsViewModel, toolBarWindow, getContainer, translatingGrid1DebounceToken, topMarginOriginal, topMarginShawdowOriginal, localDebounceToken);
            // Joins the sleep to the dispatch step through AsyncBindContinuation, so the grid
            // animation is posted only after the full three seconds.
            return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindContinuation(sleep, dispatchAnimation));
        }
    }

    internal sealed partial class DebouncedToolbarAnimation<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public System.Reactive.Subjects.BehaviorSubject<bool> isDocked;
        public ViewModel.ToolsViewModel toolsViewModel;
        public CrossPlatformUI.Window<Key> toolBarWindow;
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        /// <summary>
        /// A reference cell, so every closure given the same cell sees a token written through any
        /// other holder; this sharing is what lets a newer token cancel older pending moves.
        /// </summary>
        public FSharpRef<Guid> translatingGrid1DebounceToken;
        public double topMarginOriginal;
        public double topMarginShawdowOriginal;

        internal DebouncedToolbarAnimation(System.Reactive.Subjects.BehaviorSubject<bool> isDocked, ViewModel.ToolsViewModel toolsViewModel, CrossPlatformUI.Window<Key> toolBarWindow, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal)
        {
            this.isDocked = isDocked;
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.getContainer = getContainer;
            this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
            this.topMarginOriginal = topMarginOriginal;
            this.topMarginShawdowOriginal = topMarginShawdowOriginal;
        }
    }
}

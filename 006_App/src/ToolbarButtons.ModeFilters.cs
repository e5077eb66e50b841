/*
 * Defines small F# function objects (FSharpFunc subclasses) and mouse handlers that the toolbar
 * code passes around as values. There are predicates over BrushMode and over (RallaTraMode, bool)
 * pairs, Unit-to-Unit actions that push into view-model subjects, identity functions, and a
 * tooltip factory. Stateless ones are shared through one static instance each, while the others
 * capture view-model subjects in public fields set by their constructor. ToolbarBuilder takes six
 * colours, clears the grid subject and lays the colours out as a two-column, three-row block of
 * clickable 15×15 swatches, handing every mouse subscription to handleDis. MenuRenderInfo only
 * stores the view models, the button subject, the disposal callback and a curried tooltip factory
 * for use elsewhere in the partial class.
 */
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Color = CrossPlatformUI.Color;
using static ViewModel;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Collections;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using static CrossPlatformUI;
using static ToolbarButtonUtils;

public static partial class ToolbarButtons
{
    /// <summary>
    /// Function value that returns its argument unchanged, for places that expect an
    /// FSharpFunc&lt;T, T&gt;.
    /// </summary>
    [Serializable]
    internal sealed class IdentityFunc<T> : FSharpFunc<T, T>
    {
        /// <summary>
        /// The class has no state, so this one instance per closed type T can be shared by every
        /// caller.
        /// </summary>
        internal static readonly IdentityFunc<T> IdentityInstance = new IdentityFunc<T>();

        public override T Invoke(T x)
        {
            return x;
        }
    }

    /// <summary>
    /// Creates the tooltip observable for a toolbar button from its texts and optional hotkey
    /// </summary>
    [Serializable]
    internal sealed class TooltipLocalizer<Key> : OptimizedClosures.FSharpFunc<FSharpList<Tuple<Lang, string>>, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>, IObservable<Tuple<string, FSharpOption<string>>>>
    {
        /// <summary>
        /// The three fields are captured once by the constructor and read on each Invoke, so every
        /// tooltip built through one instance shares the same view models and hotkey formatter.
        /// </summary>
        public ToolsViewModel toolsViewModel;
        public SettingsViewModel<Key> settingsViewModel;
        public FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotKeyToStr;

        internal TooltipLocalizer(ToolsViewModel toolsViewModel, SettingsViewModel<Key> settingsViewModel, FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotKeyToStr)
        {
            this.toolsViewModel = toolsViewModel;
            this.settingsViewModel = settingsViewModel;
            this.hotKeyToStr = hotKeyToStr;
        }

        /// <summary>
        /// The OptimizedClosures base lets F# callers pass the list of language/text pairs and the
        /// optional hotkey subject in a single call; both are forwarded after the captured fields,
        /// in the order toolsViewModel, settingsViewModel, hotKeyToStr, str, hotkey.
        /// </summary>
        public override IObservable<Tuple<string, FSharpOption<string>>> Invoke(FSharpList<Tuple<Lang, string>> str, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>> hotkey)
        {
            return createTooltipObv<Key>(toolsViewModel, settingsViewModel, hotKeyToStr, str, hotkey);
        }
    }

    /// <summary>
    /// Predicate over BrushMode that is true only for the cursor case.
    /// </summary>
    [Serializable]
    internal sealed class CursorModeFilter : FSharpFunc<BrushMode, bool>
    {
        internal static readonly CursorModeFilter BasicBrushInstance = new CursorModeFilter();

        public override bool Invoke(BrushMode brushMode)
        {
            // Selected while the cursor mode is on.
            return brushMode.IsCursor;
        }
    }

    [Serializable]
    internal sealed class HighlightedCursorFilter : FSharpFunc<BrushMode, bool>
    {
        internal static readonly HighlightedCursorFilter AltBrushInstance = new HighlightedCursorFilter();

        public override bool Invoke(BrushMode brushMode)
        {
            // Selected while the highlighted cursor is on.
            return brushMode.IsHighlightedCursor;
        }
    }

    /// <summary>
    /// Identity over an optional button: Some and None are both returned as they came in.
    /// </summary>
    [Serializable]
    internal sealed class IdentityButtonOption<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<Button<Key, NativeBitmapImage>>, FSharpOption<Button<Key, NativeBitmapImage>>>
    {
        internal static readonly IdentityButtonOption<Key, NativeBitmapImage> ButtonIdentityInstance = new IdentityButtonOption<Key, NativeBitmapImage>();

        public override FSharpOption<Button<Key, NativeBitmapImage>> Invoke(FSharpOption<Button<Key, NativeBitmapImage>> x)
        {
            return x;
        }
    }

    /// <summary>
    /// Predicate over a (mode, flag) pair; the flag alone is enough to make it true.
    /// </summary>
    [Serializable]
    internal sealed class BrightModeOneFilter : FSharpFunc<Tuple<RallaTraMode, bool>, bool>
    {
        internal static readonly BrightModeOneFilter BrightModeOneInstance = new BrightModeOneFilter();

        /// <summary>
        /// Example: a mode not enabled for the text tool paired with true gives true; the same mode
        /// paired with false gives false.
        /// </summary>
        public override bool Invoke(Tuple<RallaTraMode, bool> tupledArg)
        {
            RallaTraMode mode = tupledArg.Item1;
            bool isSet = tupledArg.Item2;
            // Passes when the peer mode allows the text tool or the flag is set; either is enough.
            return mode.IsEnabledForTextTool || isSet;
        }
    }

    /// <summary>
    /// Predicate over BrushMode that is true only for the eraser case.
    /// </summary>
    [Serializable]
    internal sealed class EraserModeFilter : FSharpFunc<BrushMode, bool>
    {
        internal static readonly EraserModeFilter FourthBrushInstance = new EraserModeFilter();

        public override bool Invoke(BrushMode brushMode)
        {
            return brushMode.IsEraser;
        }
    }

    /// <summary>
    /// Action that ignores its unit argument and pushes BrushMode.Eraser into the
    /// toolsViewModel.BrushMode subject, so subscribers of that subject see the eraser chosen.
    /// </summary>
    [Serializable]
    internal sealed class SelectEraserCommand : FSharpFunc<Unit, Unit>
    {
        public ToolsViewModel toolsViewModel;

        internal SelectEraserCommand(ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            toolsViewModel.BrushMode.OnNext(BrushMode.Eraser);
            // F# represents unit as null, so returning null is the unit result.
            return null;
        }
    }

    /// <summary>
    /// Forwards the unit value into the captured subject, giving its subscribers one notification
    /// per invocation.
    /// </summary>
    [Serializable]
    internal sealed class UndoRequestAction : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> objectArg;

        internal UndoRequestAction(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit value)
        {
            objectArg.OnNext(value);
            return null;
        }
    }

    /// <summary>
    /// Same body as UndoRequestAction; which subject it drives depends only on what the constructor
    /// receives.
    /// </summary>
    [Serializable]
    internal sealed class ClearRequestAction : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> objectArg;

        internal ClearRequestAction(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit value)
        {
            objectArg.OnNext(value);
            return null;
        }
    }

    /// <summary>
    /// Like BrightModeOneFilter but tests IsEnabledForWhiteboard instead of IsEnabledForTextTool.
    /// </summary>
    [Serializable]
    internal sealed class BrightModeTwoFilter : FSharpFunc<Tuple<RallaTraMode, bool>, bool>
    {
        internal static readonly BrightModeTwoFilter BrightModeTwoInstance = new BrightModeTwoFilter();

        public override bool Invoke(Tuple<RallaTraMode, bool> tupledArg)
        {
            RallaTraMode mode = tupledArg.Item1;
            bool isSet = tupledArg.Item2;
            // Passes when the peer mode allows the boards or the flag is set.
            return mode.IsEnabledForWhiteboard || isSet;
        }
    }

    [Serializable]
    internal sealed class BlackboardModeFilter : FSharpFunc<Tuple<RallaTraMode, bool>, bool>
    {
        internal static readonly BlackboardModeFilter BrightModeTwoAltInstance = new BlackboardModeFilter();

        public override bool Invoke(Tuple<RallaTraMode, bool> tupledArg)
        {
            RallaTraMode mode = tupledArg.Item1;
            bool isSet = tupledArg.Item2;
            // Same test as BrightModeTwoFilter.
            return mode.IsEnabledForWhiteboard || isSet;
        }
    }

    /// <summary>
    /// Predicate that is true for either screenshot variant, whole screen or region.
    /// </summary>
    [Serializable]
    internal sealed class CameraModeFilter : FSharpFunc<BrushMode, bool>
    {
        internal static readonly CameraModeFilter TenthBrushInstance = new CameraModeFilter();

        public override bool Invoke(BrushMode brushMode)
        {
            return brushMode.IsScreenshot || brushMode.IsScreenshotOfRegion;
        }
    }

    [Serializable]
    internal sealed class MenuToggleAction : FSharpFunc<Unit, Unit>
    {
        public ToolsViewModel toolsViewModel;

        internal MenuToggleAction(ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // The screenshot button asks for a screenshot: a region or, as the settings choose,
            // the whole desktop.
            toolsViewModel.TakeScreenshotClicked.OnNext(null);
            return null;
        }
    }

    /// <summary>
    /// Mouse-down handler for one colour swatch; the click subject is the swatch's own
    /// MiniColorPallet subject.
    /// </summary>
    [Serializable]
    internal sealed class SideMenuClickHandler
    {
        public Subject<MenuButtons> buttonPressed;
        public bool isSideMenu;
        public Subject<Unit> click;

        public SideMenuClickHandler(Subject<MenuButtons> buttonPressed, bool isSideMenu, Subject<Unit> click)
        {
            this.buttonPressed = buttonPressed;
            this.isSideMenu = isSideMenu;
            this.click = click;
        }

        internal void Invoke(MouseArgs mouseArgs)
        {
            // Make chooseMenu more stabil with side menu bar
            if (!isSideMenu)
            {
                // Outside the side menu, OtherButton reaches buttonPressed before the click is
                // raised, so its subscribers learn that a non-menu button was used; inside the
                // side menu only the click fires.
                buttonPressed.OnNext(MenuButtons.OtherButton);
            }
            // Raised in both cases and always after any buttonPressed notification.
            click.OnNext(null);
        }
    }

    /// <summary>
    /// Mouse-enter handler that raises the click only when the left button is already held.
    /// </summary>
    [Serializable]
    internal sealed class LeftButtonDownHandler
    {
        public Subject<Unit> click;

        public LeftButtonDownHandler(Subject<Unit> click)
        {
            this.click = click;
        }

        internal void Invoke(MouseArgs mouseArgs)
        {
            // With this check, dragging across the swatches with the left button down picks each
            // swatch the pointer enters, while a plain hover does nothing.
            if (mouseArgs.leftButtonDown)
            {
                click.OnNext(null);
            }
        }
    }

    /// <summary>
    /// Fills the grid with one colored button per color, each with its tooltip and click subject
    /// </summary>
    [Serializable]
    internal sealed class ToolbarBuilder<Key, NativeBitmapImage> : FSharpFunc<Tuple<Color, Tuple<Color, Tuple<Color, Tuple<Color, Tuple<Color, Color>>>>>, Unit>
    {
        public ToolsViewModel toolsViewModel;
        public Subject<MenuButtons> buttonPressed;
        public FSharpFunc<IDisposable, Unit> handleDis;
        public BehaviorSubject<Content<Key, NativeBitmapImage>[]> gridChildren;
        public bool isSideMenu;
        public Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>[] tooltips;

        internal ToolbarBuilder(ToolsViewModel toolsViewModel, Subject<MenuButtons> buttonPressed, FSharpFunc<IDisposable, Unit> handleDis, BehaviorSubject<Content<Key, NativeBitmapImage>[]> gridChildren, bool isSideMenu, Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>[] tooltips)
        {
            this.toolsViewModel = toolsViewModel;
            this.buttonPressed = buttonPressed;
            this.handleDis = handleDis;
            this.gridChildren = gridChildren;
            this.isSideMenu = isSideMenu;
            this.tooltips = tooltips;
        }

        /// <summary>
        /// The six colours arrive as a right-nested tuple and are unpacked first to last below.
        /// </summary>
        public override Unit Invoke(Tuple<Color, Tuple<Color, Tuple<Color, Tuple<Color, Tuple<Color, Color>>>>> tupledArg)
        {
            Color color1 = tupledArg.Item1;
            var rest = tupledArg.Item2;
            Color color2 = rest.Item1;
            Color color3 = rest.Item2.Item1;
            Color color4 = rest.Item2.Item2.Item1;
            Color color5 = rest.Item2.Item2.Item2.Item1;
            // The array below reads tooltips[0] through tooltips[5], so fewer than six entries
            // throw IndexOutOfRangeException after the grid has already been emptied.
            Color color6 = rest.Item2.Item2.Item2.Item2;

            // This clears the current grid children
            gridChildren.OnNext(Array.Empty<Content<Key, NativeBitmapImage>>());

            // The incoming tuple is unpacked first to last, but buttons are built last to first:
            // MiniColorPallet1Clicked gets the sixth colour and tooltips[0], MiniColorPallet6Clicked gets the
            // first colour and tooltips[5]. Reordering either list changes which colour each click
            // subject reports.
            var buttons = new[]
            {
                Tuple.Create(color6, tooltips[0], toolsViewModel.MiniColorPallet1Clicked),
                Tuple.Create(color5, tooltips[1], toolsViewModel.MiniColorPallet2Clicked),
                Tuple.Create(color4, tooltips[2], toolsViewModel.MiniColorPallet3Clicked),
                Tuple.Create(color3, tooltips[3], toolsViewModel.MiniColorPallet4Clicked),
                Tuple.Create(color2, tooltips[4], toolsViewModel.MiniColorPallet5Clicked),
                Tuple.Create(color1, tooltips[5], toolsViewModel.MiniColorPallet6Clicked),
            };

            // Each pass builds one swatch, wires its two mouse handlers and adds it to the grid;
            // index sets its place in the block.
            for (int index = 0; index < buttons.Length; index++)
            {
                Color color = buttons[index].Item1;
                var tip = buttons[index].Item2;
                Subject<Unit> clickEvent = buttons[index].Item3;

                // Every swatch is a fresh container fixed at 15×15, matching the 15.0 margin
                // steps, so neighbouring swatches touch without overlapping.
                var container = createNewContainer<Key, NativeBitmapImage>();
                container.width.OnNext(FSharpOption<double>.Some(15.0));
                container.height.OnNext(FSharpOption<double>.Some(15.0));

                // Align the buttons
                double widthMargin = index % 2 == 1 ? 15.0 : 0.0;
                // Odd indices go to the right column and each pair moves down one row: index 0
                // gives (0, 0), 1 gives (15, 0), 2 gives (0, 15), 3 gives (15, 15), 4 gives (0,
                // 30) and 5 gives (15, 30).
                double heighthMargin = (index / 2) * 15.0;
                container.margin.OnNext(new Tuple<double, double, double, double>(widthMargin, heighthMargin, 0.0, 0.0));

                container.background.OnNext(FSharpOption<Color>.Some(color));
                container.verticalAlignment.OnNext(VerticalAlignment.Top);
                container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
                container.tooltip.OnNext(FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>.Some(tip));
                container.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
                // Each swatch makes two subscriptions, and both are given to handleDis so the
                // caller can dispose them; none are kept in this class.
                handleDis.Invoke(container.mouseDown.Subscribe(new Action<MouseArgs>(new SideMenuClickHandler(buttonPressed, isSideMenu, clickEvent).Invoke)));
                handleDis.Invoke(container.mouseEnter.Subscribe(new Action<MouseArgs>(new LeftButtonDownHandler(clickEvent).Invoke)));
                // The swatch is wrapped as Rectangle content with a BehaviorSubject<double>
                // starting at 0.0 and passed with gridChildren to addChild.
                addChild<Key, NativeBitmapImage>(gridChildren, Content<Key, NativeBitmapImage>.NewRectangle(container, new BehaviorSubject<double>(0.0)));
            }
            // Unit result; the work is done through the subjects and handleDis.
            return null;
        }
    }

    [Serializable]
    internal sealed partial class MenuRenderInfo<Key, NativeBitmapImage> : FSharpFunc<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>, Unit>
    {
        /// <summary>
        /// This part of the class only stores its constructor arguments; every field is public and
        /// is set once by the constructor.
        /// </summary>
        public ToolsViewModel toolsViewModel;
        public SettingsViewModel<Key> settingsViewModel;
        // A subject that signal that a toolbar button has been used
        public Subject<MenuButtons> buttonPressed;
        public FSharpFunc<IDisposable, Unit> handleDis;
        /// <summary>
        /// Curried tooltip factory: it first takes the list of (Lang, text) pairs, then the
        /// optional hotkey subject, and returns an observable of (text, optional string) pairs.
        /// </summary>
        public FSharpFunc<FSharpList<Tuple<Lang, string>>, FSharpFunc<FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>, IObservable<Tuple<string, FSharpOption<string>>>>> createTooltipObv;

        internal MenuRenderInfo(ToolsViewModel toolsViewModel, SettingsViewModel<Key> settingsViewModel, Subject<MenuButtons> buttonPressed, FSharpFunc<IDisposable, Unit> handleDis, FSharpFunc<FSharpList<Tuple<Lang, string>>, FSharpFunc<FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>, IObservable<Tuple<string, FSharpOption<string>>>>> createTooltipObv)
        {
            this.toolsViewModel = toolsViewModel;
            this.settingsViewModel = settingsViewModel;
            this.buttonPressed = buttonPressed;
            this.handleDis = handleDis;
            this.createTooltipObv = createTooltipObv;
        }
    }
}

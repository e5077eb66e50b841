/*
 * Builds the toolbar window and wires it to the view models. createWindow reads the saved start
 * position, builds the Window and its subjects, and lets createToolbarTree build the named content
 * tree. The tree is exposed to the rest of the code only through three name-lookup functions
 * (ContentByName, ContainerByName and ChildrenByName). These, a few shared refs and subjects, and
 * the action closures defined here go into one ToolbarBindings, which is then invoked. The tree
 * must exist before that call, because the bindings' closures look elements up by name. The tray
 * click action returned at the end shares the same view model, window and buttonPressed subject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using static ViewModel;
using Color = CrossPlatformUI.Color;

// The toolbar window itself: createWindow builds the toolbar's content tree (the named
// containers that the closures of ToolbarBindings look up), the window that shows it, and runs
// ToolbarBindings to join every toolbar job to the view models. Also here: the few closures and
// helpers that the bindings create and no file of this rendering held.
public static partial class ToolbarWindow
{
    /// <summary>
    /// Hides the toolbar's window container, as when the program is about to quit.
    /// </summary>
    [Serializable]
    internal sealed class HideContainer<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// The same container that createWindow passes to NewWindow as the window's own container,
        /// not the root grid inside it.
        /// </summary>
        public Container<Key, NativeBitmapImage> toolBarWindowContainer;

        internal HideContainer(Container<Key, NativeBitmapImage> toolBarWindowContainer)
        {
            this.toolBarWindowContainer = toolBarWindowContainer;
        }

        public override Unit Invoke(Unit _arg2)
        {
            toolBarWindowContainer.visible.OnNext(false);
            return null;
        }
    }

    /// <summary>
    /// Shows or hides the toolbar's root grid with the toolbar's visible flag.
    /// </summary>
    [Serializable]
    internal sealed class SetContainerVisible<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;

        internal SetContainerVisible(ToolbarContent<Key, NativeBitmapImage> toolbarContent)
        {
            this.toolbarContent = toolbarContent;
        }

        public override Unit Invoke(bool isVisible)
        {
            // The grid container is the root container that createWindow builds, so this shows or
            // hides the whole tree from createToolbarTree at once.
            toolbarContent.gridContainer.visible.OnNext(isVisible);
            return null;
        }
    }

    /// <summary>
    /// Pushes each unit it receives into the wrapped subject; createWindow chains it behind
    /// MouseClickForwarder, so mouse-up events on the window container reach mouseUpExt as plain
    /// unit values.
    /// </summary>
    [Serializable]
    internal sealed class ForwardToSubject : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> objectArg;

        internal ForwardToSubject(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit arg00)
        {
            objectArg.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// Drops the mouse arguments of a click and runs the given action.
    /// </summary>
    [Serializable]
    internal sealed class MouseClickForwarder : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<Unit, Unit> func2;

        internal MouseClickForwarder(FSharpFunc<Unit, Unit> func2)
        {
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            // The action takes unit, passed as null, which is how F# unit is represented.
            return func2.Invoke(null);
        }
    }

    /// <summary>
    /// The menu's quit entry: the toolbar goes to the background (the tray icon brings it back).
    /// </summary>
    [Serializable]
    internal sealed class HideToolbar : FSharpFunc<Unit, Unit>
    {
        public ToolsViewModel toolsViewModel;
        public FSharpRef<int> notifyIconClicksSinceDock;

        internal HideToolbar(ToolsViewModel toolsViewModel, FSharpRef<int> notifyIconClicksSinceDock)
        {
            this.toolsViewModel = toolsViewModel;
            this.notifyIconClicksSinceDock = notifyIconClicksSinceDock;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            toolsViewModel.Visible.OnNext(false);
            // Resets the shared counter that the bindings also hold, so tray icon clicks are
            // counted again from zero after each hide.
            notifyIconClicksSinceDock.contents = 0;
            return null;
        }
    }

    /// <summary>
    /// The notice shown once when the toolbar goes to the background: the program still runs.
    /// </summary>
    [Serializable]
    internal sealed class RunningInBackgroundNotice<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        internal RunningInBackgroundNotice(CreateWindowParams<Key, NativeBitmapImage> winPars)
        {
            this.winPars = winPars;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            ToolsViewModel toolsViewModel = winPars.toolsViewModel;
            // The flag is set before the balloon is shown, so once it is true every later call
            // does nothing; the title and text use the language current at the time of the call.
            if (!toolsViewModel.RunningInBackgroundNotificationAlreadyBeenShown.Value)
            {
                toolsViewModel.RunningInBackgroundNotificationAlreadyBeenShown.OnNext(true);
                Lang lang = toolsViewModel.Lang.Value;
                winPars.showBalloonTip.Invoke(new Tuple<string, string>(UIStrings.getString(lang, UIStrings.Strings.notifications_epicpenisstillrunning), UIStrings.getString(lang, UIStrings.Strings.notifications_epicpenrunsinthebackground)));
            }
            return null;
        }
    }

    /// <summary>
    /// The widest of the menu entries' widths, which the sliding menu takes as its own width.
    /// </summary>
    internal sealed partial class ListValueSelector
    {
        public override double Invoke(IList<double> widths)
        {
            // Starting from 0 means an empty list yields 0 and negative widths never win; for
            // example [80, 120, 95] gives 120.
            double widest = 0.0;
            foreach (double width in widths)
            {
                widest = Math.Max(widest, width);
            }
            return widest;
        }
    }

    /// <summary>
    /// The text block of a named TextBlock content.
    /// </summary>
    internal static TextBlock FindContent<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string name)
    {
        Content<Key, NativeBitmapImage> content = getContent.Invoke(name);
        // With the getContent that createWindow builds, an unknown name throws
        // KeyNotFoundException from the dictionary, and a known name that is not a TextBlock
        // throws MatchFailureException here.
        if (content is Content<Key, NativeBitmapImage>.TextBlock textBlock)
        {
            return textBlock.Item2;
        }
        throw new MatchFailureException("ToolbarWindow.fs", 0, 0);
    }

    /// <summary>
    /// Hides the update notice and drops the subscriptions of its buttons.
    /// </summary>
    internal static void HideUpdateScreen<Key, NativeBitmapImage>(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<FSharpList<IDisposable>> updateDispList, Unit unitVar)
    {
        // Every stored subscription is disposed, and then the list is emptied, so a second call
        // disposes nothing twice. unitVar is not read.
        foreach (IDisposable disposable in updateDispList.contents)
        {
            disposable.Dispose();
        }
        updateDispList.contents = FSharpList<IDisposable>.Empty;
        getContainer.Invoke("updateGrid").visible.OnNext(false);
    }

    public sealed partial class ToolbarContent<Key, NativeBitmapImage>
    {
        public ToolbarContent(Container<Key, NativeBitmapImage> rootGridContainer, BehaviorSubject<Content<Key, NativeBitmapImage>[]> rootGridChildren)
        {
            rootContainer = rootGridContainer;
            rootChildren = rootGridChildren;
        }

        public Container<Key, NativeBitmapImage> gridContainer => rootContainer;

        public BehaviorSubject<Content<Key, NativeBitmapImage>[]> gridChildren2 => rootChildren;

        public bool Equals(ToolbarContent<Key, NativeBitmapImage> obj)
        {
            // Equality compares both held objects by reference, so two instances are equal only
            // when they wrap the very same container and children subject.
            return obj != null && ReferenceEquals(rootContainer, obj.rootContainer) && ReferenceEquals(rootChildren, obj.rootChildren);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ToolbarContent<Key, NativeBitmapImage>);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // The comparer is ignored; this is the same reference comparison.
            return Equals(obj as ToolbarContent<Key, NativeBitmapImage>);
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // Combines the two references' hashes by XOR, with null counting as 0; the comparer is
            // not used.
            return (rootContainer == null ? 0 : rootContainer.GetHashCode()) ^ (rootChildren == null ? 0 : rootChildren.GetHashCode());
        }
    }

    /// <summary>
    /// The toolbar's elements by name, as the bindings look them up.
    /// </summary>
    internal sealed class ToolbarTree<Key, NativeBitmapImage>
    {
        /// <summary>
        /// Name to content. Add assigns through the indexer, so a duplicate name replaces the
        /// earlier lookup entry, while the earlier element stays in its parent's children.
        /// </summary>
        internal readonly Dictionary<string, Content<Key, NativeBitmapImage>> contents = new Dictionary<string, Content<Key, NativeBitmapImage>>();

        /// <summary>
        /// Every element is anchored top-left with margin (left, top, 0, 0), so left and top act as
        /// absolute offsets inside the parent. A null parent only registers the element, as for
        /// rootGrid.
        /// </summary>
        internal Content<Key, NativeBitmapImage> Add(BehaviorSubject<Content<Key, NativeBitmapImage>[]> parent, string name, Content<Key, NativeBitmapImage> content, double left, double top, FSharpOption<double> width, FSharpOption<double> height)
        {
            Container<Key, NativeBitmapImage> container = getContentContainer(content);
            container.name.OnNext(FSharpOption<string>.Some(name));
            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            container.verticalAlignment.OnNext(VerticalAlignment.Top);
            container.margin.OnNext(new Tuple<double, double, double, double>(left, top, 0.0, 0.0));
            container.width.OnNext(width);
            container.height.OnNext(height);
            contents[name] = content;
            if (parent != null)
            {
                addChild(parent, content);
            }
            return content;
        }

        internal BehaviorSubject<Content<Key, NativeBitmapImage>[]> Grid(BehaviorSubject<Content<Key, NativeBitmapImage>[]> parent, string name, double left, double top, double width, double height)
        {
            // Each grid gets its own children subject, which starts empty and is returned so that
            // later calls can nest elements inside it.
            var children = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
            Add(parent, name, Content<Key, NativeBitmapImage>.NewGrid(createNewContainer<Key, NativeBitmapImage>(), children), left, top, Size(width), Size(height));
            return children;
        }

        internal void Image(BehaviorSubject<Content<Key, NativeBitmapImage>[]> parent, string name, double left, double top, double width, double height)
        {
            // The bitmap subject starts as None (null), so the image shows nothing until the
            // bindings set one.
            Add(parent, name, Content<Key, NativeBitmapImage>.NewImage(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null)), left, top, Size(width), Size(height));
        }

        internal TextBlock Text(BehaviorSubject<Content<Key, NativeBitmapImage>[]> parent, string name, double left, double top, double right, double fontSize, Color color)
        {
            TextBlock textBlock = createNewTextBlock();
            textBlock.fontSize.OnNext(fontSize);
            textBlock.color.OnNext(color);
            // Text blocks get no fixed size. The margin that Add sets is then replaced to include
            // the right margin; for example, a menu entry ends with (12, 7, 20, 0).
            Content<Key, NativeBitmapImage> content = Add(parent, name, Content<Key, NativeBitmapImage>.NewTextBlock(createNewContainer<Key, NativeBitmapImage>(), textBlock), left, top, null, null);
            getContentContainer(content).margin.OnNext(new Tuple<double, double, double, double>(left, top, right, 0.0));
            return textBlock;
        }

        /// <summary>
        /// A width or height of 0 or less leaves the element sized by its content.
        /// </summary>
        private static FSharpOption<double> Size(double size)
        {
            // For example, Size(30) gives Some 30 and Size(0) gives None.
            return size > 0.0 ? FSharpOption<double>.Some(size) : null;
        }

        internal Container<Key, NativeBitmapImage> Container(string name)
        {
            // Throws KeyNotFoundException for a name that was never added.
            return getContentContainer(contents[name]);
        }
    }

    [Serializable]
    internal sealed class ContentByName<Key, NativeBitmapImage> : FSharpFunc<string, Content<Key, NativeBitmapImage>>
    {
        public ToolbarTree<Key, NativeBitmapImage> tree;

        internal ContentByName(ToolbarTree<Key, NativeBitmapImage> tree)
        {
            this.tree = tree;
        }

        public override Content<Key, NativeBitmapImage> Invoke(string name)
        {
            // The dictionary indexer throws on an unknown name, so a misspelled name in the
            // bindings fails at its first lookup.
            return tree.contents[name];
        }
    }

    [Serializable]
    internal sealed class ContainerByName<Key, NativeBitmapImage> : FSharpFunc<string, Container<Key, NativeBitmapImage>>
    {
        public ToolbarTree<Key, NativeBitmapImage> tree;

        internal ContainerByName(ToolbarTree<Key, NativeBitmapImage> tree)
        {
            this.tree = tree;
        }

        public override Container<Key, NativeBitmapImage> Invoke(string name)
        {
            return tree.Container(name);
        }
    }

    [Serializable]
    internal sealed class ChildrenByName<Key, NativeBitmapImage> : FSharpFunc<string, BehaviorSubject<Content<Key, NativeBitmapImage>[]>>
    {
        public ToolbarTree<Key, NativeBitmapImage> tree;

        internal ChildrenByName(ToolbarTree<Key, NativeBitmapImage> tree)
        {
            this.tree = tree;
        }

        public override BehaviorSubject<Content<Key, NativeBitmapImage>[]> Invoke(string name)
        {
            Content<Key, NativeBitmapImage> content = tree.contents[name];
            // Only Grid contents carry a children subject; asking for an image or text block by
            // name throws MatchFailureException.
            if (content is Content<Key, NativeBitmapImage>.Grid grid)
            {
                return grid.Item2;
            }
            throw new MatchFailureException("ToolbarWindow.fs", 0, 0);
        }
    }

    /// <summary>
    /// The toolbar's content tree. Coordinates are those of the window: the toolbar column sits
    /// at x 540 (34 wide, the shadows from 526), slide menus open left and right of it, and the
    /// context menu, side windows and update notice open at x 570 to its right (or left of it,
    /// when the closures find no room on the right).
    /// </summary>
    internal static ToolbarTree<Key, NativeBitmapImage> createToolbarTree<Key, NativeBitmapImage>(Container<Key, NativeBitmapImage> rootContainer, BehaviorSubject<Content<Key, NativeBitmapImage>[]> rootChildren)
    {
        var tree = new ToolbarTree<Key, NativeBitmapImage>();
        // The root has no parent. Its 1150 by 720 size matches the width and height subjects the
        // window is created with in createWindow.
        tree.Add(null, "rootGrid", Content<Key, NativeBitmapImage>.NewGrid(rootContainer, rootChildren), 0.0, 0.0, FSharpOption<double>.Some(1150.0), FSharpOption<double>.Some(720.0));
        Color menuColor = UIUtils.UIColors.nearBlack;

        // The toolbar column; hidden while the installer's upgrade window shows instead.
        var down = tree.Grid(rootChildren, "translateToolbarDownGrid", 0.0, 0.0, 1150.0, 720.0);
        // This grid is 560 high and clips to its bounds, so any part of the toolbar column lower
        // than y 560 is cut off.
        var clip = tree.Grid(down, "toolbarVerticleClipTranslationGrid", 0.0, 0.0, 1150.0, 560.0);
        tree.Container("toolbarVerticleClipTranslationGrid").clipToBounds.OnNext(true);
        var shadows = tree.Grid(clip, "translatingShawdowGrid", 0.0, 12.0, 0.0, 0.0);
        // The three shadow pieces stack from -14 to 431 (14 + 417 + 14 high). They are 62 wide
        // from x 526, so they reach 14 past the column on each side: 526 + 62 = 588 = 574 + 14.
        tree.Image(shadows, "topShadow", 526.0, -14.0, 62.0, 14.0);
        tree.Image(shadows, "middleShadow", 526.0, 0.0, 62.0, 417.0);
        tree.Image(shadows, "BottomShadow", 526.0, 417.0, 62.0, 14.0);
        // The column runs from x 540 to 574, and 574 is where slidingMenuGrid starts.
        var toolbar = tree.Grid(clip, "translatingGrid1", 540.0, 12.0, 34.0, 0.0);
        tree.Grid(toolbar, "toolbarBlackBG", 0.0, 0.0, 34.0, 404.0);
        tree.Container("toolbarBlackBG").background.OnNext(FSharpOption<Color>.Some(menuColor));
        tree.Add(toolbar, "logoEllipse", Content<Key, NativeBitmapImage>.NewEllipse(createNewContainer<Key, NativeBitmapImage>()), 2.0, 2.0, FSharpOption<double>.Some(30.0), FSharpOption<double>.Some(30.0));
        tree.Container("logoEllipse").cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
        tree.Image(toolbar, "logoEllipseImage", 2.0, 2.0, 30.0, 30.0);
        tree.Image(toolbar, "logoImage", 2.0, 2.0, 30.0, 30.0);
        // The two images sit exactly over logoEllipse at (2, 2), 30 by 30. Making them hit-test
        // invisible lets clicks reach the ellipse, which carries the hand cursor.
        tree.Container("logoEllipseImage").hitTestVisible.OnNext(false);
        tree.Container("logoImage").hitTestVisible.OnNext(false);
        // The button rows: a 30 wide column, with the slide menus' side parts to its left
        // (clipped where the column starts) and to its right.
        tree.Grid(toolbar, "translatingGrid1Children", 2.0, 34.0, 30.0, 0.0);
        // Its left offset is 2 - 540 = -538 and it is 540 wide, so it ends at x 2, where the
        // button column begins; clipping keeps menu parts from spilling past that edge.
        tree.Grid(toolbar, "leftMenuGrid", 2.0 - 540.0, 34.0, 540.0, 0.0);
        tree.Container("leftMenuGrid").clipToBounds.OnNext(true);
        // Starts at 32, the right edge of the 30-wide button column placed at 2.
        tree.Grid(toolbar, "rightMenuGrid", 32.0, 34.0, 480.0, 0.0);
        tree.Container("rightMenuGrid").clipToBounds.OnNext(true);
        var colors = tree.Grid(toolbar, "colorsGrid", 2.0, 297.0, 30.0, 45.0);
        // The 6 by 6 triangle at (24, 39) fills the bottom-right corner of the 30 by 45 colors
        // grid: 24 + 6 = 30 and 39 + 6 = 45.
        tree.Grid(colors, "colorPicketRightTriangle", 24.0, 39.0, 6.0, 6.0);
        // At y 372 the 30-high eye image ends at 402, inside the 404-high black background.
        tree.Image(toolbar, "eyeImage", 2.0, 372.0, 30.0, 30.0);
        tree.Container("eyeImage").cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));

        // The context menu that slides out beside the toolbar.
        var sliding = tree.Grid(rootChildren, "slidingMenuGrid", 574.0, 280.0, 0.0, 0.0);
        // Starts hidden; the entries below are laid out in advance.
        tree.Container("slidingMenuGrid").visible.OnNext(false);
        var rollOut = tree.Grid(sliding, "rollOutContainer1", 0.0, 0.0, 0.0, 0.0);
        var menu = tree.Grid(rollOut, "menuGrid", 0.0, 0.0, 0.0, 0.0);
        tree.Container("menuGrid").background.OnNext(FSharpOption<Color>.Some(menuColor));
        var stack = tree.Grid(menu, "menuStackPanel", 0.0, 0.0, 0.0, 0.0);
        // Six entries, each in a 30-high Parent grid at y i * 30; for example, the settings entry
        // (i = 2) sits at 60 and the quit entry at 150. The Parent names and the 30 height are the
        // same ones UpdateUpgradeTextAction uses to show or collapse entries.
        string[] entries = { "menuAboutTextBlock", "menuHelpTextBlock", "menuSettingsTextBlock", "menuUpgradeTextBlock", "menuActivateProTextBlock", "menuQuitTextBlock" };
        for (int i = 0; i < entries.Length; i++)
        {
            var entry = tree.Grid(stack, entries[i] + "Parent", 0.0, i * 30.0, 0.0, 30.0);
            tree.Container(entries[i] + "Parent").cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
            tree.Text(entry, entries[i], 12.0, 7.0, 20.0, 12.0, UIUtils.UIColors.white);
        }

        // The side windows (settings, help, about, upgrade) and the installer's upgrade window.
        var sideWindows = tree.Grid(rootChildren, "windowContainer", 570.0, 28.0, 0.0, 0.0);
        // Starts hidden and clips to its bounds, so side window content does not draw outside it.
        tree.Container("windowContainer").visible.OnNext(false);
        tree.Container("windowContainer").clipToBounds.OnNext(true);
        tree.Grid(sideWindows, "windowContainerInner", 0.0, 0.0, 0.0, 0.0);
        // Same position as windowContainer, but neither hidden nor clipped here.
        tree.Grid(rootChildren, "innerInstallerSideWindowContainer", 570.0, 28.0, 0.0, 0.0);

        // The update notice, with an arrow pointing at the toolbar from either side.
        var update = tree.Grid(rootChildren, "updateGrid", 572.0, 40.0, 300.0, 60.0);
        tree.Container("updateGrid").background.OnNext(FSharpOption<Color>.Some(menuColor));
        tree.Container("updateGrid").visible.OnNext(false);
        tree.Container("updateGrid").cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
        // Each arrow is 8 by 16 at y 22, which centres it on the 60-high grid (22 + 8 = 30). One
        // sits just outside the left edge at -8 and the other just outside the right edge at 300.
        tree.Grid(update, "updateLeftArrowPolygon", -8.0, 22.0, 8.0, 16.0);
        tree.Container("updateLeftArrowPolygon").background.OnNext(FSharpOption<Color>.Some(menuColor));
        tree.Grid(update, "updateRightArrowPolygon", 300.0, 22.0, 8.0, 16.0);
        tree.Container("updateRightArrowPolygon").background.OnNext(FSharpOption<Color>.Some(menuColor));
        tree.Text(update, "updateAvailableTextBlock", 11.0, 6.0, 11.0, 14.0, UIUtils.UIColors.white);
        tree.Text(update, "clickToDownloadTextBlock", 11.0, 27.0, 11.0, 11.0, UIUtils.UIColors.gray);
        // The 250 left offset is only a starting value; IgnoreMarginUpdater replaces this margin
        // once the label's width is known.
        tree.Text(update, "ignoreTextBlock", 250.0, 25.0, 11.0, 11.0, UIUtils.UIColors.cyan);
        tree.Container("ignoreTextBlock").cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));

        // The advert popup's place, and the two debug read-outs (shown in debug builds).
        tree.Grid(rootChildren, "advertisingGridContainer", 0.0, 0.0, 0.0, 0.0);
        // Both debug read-outs sit at y 560 and 580, below the 560-high clipped toolbar area.
        var debug1 = tree.Grid(rootChildren, "debugTextBlockBorder1", 0.0, 560.0, 0.0, 0.0);
        tree.Text(debug1, "debugTextBlock1", 0.0, 0.0, 0.0, 10.0, UIUtils.UIColors.red);
        var debug2 = tree.Grid(rootChildren, "debugTextBlockBorder2", 0.0, 580.0, 0.0, 0.0);
        tree.Text(debug2, "debugTextBlock2", 0.0, 0.0, 0.0, 10.0, UIUtils.UIColors.red);
        return tree;
    }

    /// <summary>
    /// Builds the toolbar window and joins all its jobs to the view models. Returns the window
    /// content and the action the tray icon's click runs (bring the toolbar back).
    /// </summary>
    public static Tuple<Content<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> createWindow<Key, NativeBitmapImage>(CreateWindowParams<Key, NativeBitmapImage> winPars)
    {
        ToolsViewModel toolsViewModel = winPars.toolsViewModel;
        FSharpOption<Tuple<int, int>> startUpPosition = toolsViewModel.StartUpPosition.Value;
        // Without a saved position, the window starts at (-520, 100); since the column sits at x
        // 540 inside the window, it then appears at screen x 20.
        double left = startUpPosition != null ? startUpPosition.Value.Item1 : -520.0;
        double top = startUpPosition != null ? startUpPosition.Value.Item2 : 100.0;
        // Among its subjects are the 1150 by 720 size, matching rootGrid, the "Toolbar" title, a
        // borderless style, top-most mode, the scale hint from winPars, and two identity point
        // transforms.
        var toolBarWindow = new Window<Key>(new Subject<Unit>(), new BehaviorSubject<TopMostMode>(TopMostMode.TopMost), new BehaviorSubject<bool>(false),
            new BehaviorSubject<Tuple<Point, FSharpOption<string>>>(new Tuple<Point, FSharpOption<string>>(new Point(left, top), null)),
            new BehaviorSubject<double>(left), new BehaviorSubject<double>(top), new BehaviorSubject<bool>(false),
            new BehaviorSubject<double>(1150.0), new BehaviorSubject<double>(720.0), new BehaviorSubject<FSharpOption<Rectangle>>(null),
            new Subject<Unit>(), new Subject<Unit>(), new Subject<FSharpFunc<Unit, Unit>>(), new BehaviorSubject<bool>(false), new BehaviorSubject<bool>(true),
            new BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>>(null), new Subject<Unit>(), new Subject<Unit>(), new Subject<Unit>(),
            new BehaviorSubject<double>(winPars.initialWindowScaleHint), new BehaviorSubject<string>("Toolbar"), new BehaviorSubject<Style>(Style.Borderless), new Subject<Unit>(),
            new Subject<Tuple<Key[], Key>>(), new Subject<Tuple<Key[], Key>>(), new BehaviorSubject<Tuple<Key[], Key[]>>(new Tuple<Key[], Key[]>(Array.Empty<Key>(), Array.Empty<Key>())),
            new BehaviorSubject<FSharpFunc<Point, Point>>(FSharpFunc<Point, Point>.FromConverter(p => p)), new BehaviorSubject<FSharpFunc<Point, Point>>(FSharpFunc<Point, Point>.FromConverter(p => p)));
        // This is kept apart from rootContainer: the window container gets the mouse-up hook and
        // HideContainer, while rootContainer is the tree's root grid.
        Container<Key, NativeBitmapImage> toolBarWindowContainer = createNewContainer<Key, NativeBitmapImage>();
        Container<Key, NativeBitmapImage> rootContainer = createNewContainer<Key, NativeBitmapImage>();
        var rootChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
        ToolbarTree<Key, NativeBitmapImage> tree = createToolbarTree(rootContainer, rootChildren);
        // Wraps the same root container and children as the tree, so SetContainerVisible acts on
        // the tree's root.
        var toolbarContent = new ToolbarContent<Key, NativeBitmapImage>(rootContainer, rootChildren);
        // The toolbar fades in once the window has been shown (DelayedToolbarUpdate).
        rootContainer.opacity.OnNext(0.0);

        // One ref is shared by HideToolbar and the bindings, so a reset in one is seen by the
        // other.
        var notifyIconClicksSinceDock = new FSharpRef<int>(0);
        var buttonPressed = new Subject<ToolbarButtonUtils.MenuButtons>();
        var mouseUpExt = new Subject<Unit>();
        // Every mouse-up on the window container is turned into a unit on mouseUpExt. This
        // subscription is not added to the disposables list.
        Microsoft.FSharp.Control.CommonExtensions.AddToObservable(toolBarWindowContainer.mouseUp, new MouseClickForwarder(new ForwardToSubject(mouseUpExt)));
        var bindings = new ToolbarBindings<Key, NativeBitmapImage>
        {
            winPars = winPars,
            Images = new Images.ImageLibrary<NativeBitmapImage>(winPars.imageFormatConverter, true),
            isDocked = new BehaviorSubject<bool>(false),
            toolsViewModel = toolsViewModel,
            isWindowVisible = toolsViewModel.Visible,
            toolBarWindowContainer = toolBarWindowContainer,
            toolBarWindow = toolBarWindow,
            getContent = new ContentByName<Key, NativeBitmapImage>(tree),
            getContainer = new ContainerByName<Key, NativeBitmapImage>(tree),
            getChildren = new ChildrenByName<Key, NativeBitmapImage>(tree),
            toolbarContent = toolbarContent,
            mouseUpExt = mouseUpExt,
            notifyIconClicksSinceDock = notifyIconClicksSinceDock,
            disposables = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty),
            showRunningBackgroundNotification = new FSharpRef<FSharpFunc<Unit, Unit>>(new RunningInBackgroundNotice<Key, NativeBitmapImage>(winPars)),
            hideToolbar = new HideToolbar(toolsViewModel, notifyIconClicksSinceDock),
            buttonPressed = buttonPressed,
            buttonHovered = new Subject<ToolbarButtonUtils.MenuButtons>(),
        };
        // Runs only after every field is set and the tree is built, because the bindings' closures
        // read these fields and look elements up by name.
        bindings.Invoke(null);
        // The window's content is a new Grid over the same root container and children, so the
        // tree built above is what the window shows.
        Content<Key, NativeBitmapImage> window = Content<Key, NativeBitmapImage>.NewWindow(toolBarWindowContainer, new BehaviorSubject<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewGrid(rootContainer, rootChildren)), toolBarWindow);
        // The returned tray action shares toolsViewModel, toolBarWindow and buttonPressed with the
        // bindings, so it acts on the same state as the rest of the toolbar.
        return new Tuple<Content<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>(window, new ScheduleToolbarRefreshFunc<Key>(toolsViewModel, toolBarWindow, buttonPressed));
    }
}

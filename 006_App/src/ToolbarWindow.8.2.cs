/*
 * Builds small function objects that the toolbar hands to its UI layer: deferred openers for a
 * side window, a deferred toolbar hide, a converter from content arrays to grid parts, a
 * button-state colorizer, a width updater and a menu click handler. Each "Delayed" opener
 * schedules its matching "Now" opener through UIUtils.delayFunc, and only then does the "Now"
 * opener force the Lazy window. The window then goes through an adapter into the supplied open
 * function, together with an option argument. The colorizer and updaters act only by pushing
 * values into BehaviorSubjects that the UI observes.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;

public static partial class ToolbarWindow {

    /// <summary>
    /// Forwards an option argument unchanged to the wrapped function, so the open function's result
    /// can be returned under the exact FSharpFunc type the adapter declares.
    /// </summary>
    internal sealed class OptionFuncWrapper : FSharpFunc<FSharpOption<object>, Unit> {
        public FSharpFunc<FSharpOption<object>, Unit> inner;

        internal OptionFuncWrapper(FSharpFunc<FSharpOption<object>, Unit> inner) {
            this.inner = inner;
        }

        public override Unit Invoke(FSharpOption<object> arg) {
            return inner.Invoke(arg);
        }
    }

    /// <summary>
    /// Lets the open function, which takes its own parameter type, be used where a function of the
    /// upgrade window is required.
    /// </summary>
    internal sealed class OpenSideWindowAdapter<Key, NativeBitmapImage> : FSharpFunc<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>, FSharpFunc<FSharpOption<object>, Unit>> {
        public FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> inner;

        internal OpenSideWindowAdapter(FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> inner) {
            this.inner = inner;
        }

        public override FSharpFunc<FSharpOption<object>, Unit> Invoke(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> window) {
            // The cast must succeed for the supplied window, otherwise an InvalidCastException is
            // thrown before anything opens.
            var open = inner.Invoke((SideWindows.aa<Key, NativeBitmapImage>)window);
            return new OptionFuncWrapper(open);
        }
    }

    /// <summary>
    /// Opens the side window unpinned; this is the work that OpenSideWindowDelayed schedules.
    /// </summary>
    internal sealed class OpenSideWindowNow<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
        public FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow;

        internal OpenSideWindowNow(Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow, FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow) {
            this.upgradeWindow = upgradeWindow;
            this.openSideWindow = openSideWindow;
        }

        public override Unit Invoke(Unit unitVar) {
            // InvokeFast applies the adapter to the window and then applies the returned function
            // to the option; null is F#'s None, so no pin value is passed. Reading
            // upgradeWindow.Value creates the window on first use and reuses it after that.
            return FSharpFunc<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>, FSharpOption<object>>.InvokeFast<Unit>(
                new OpenSideWindowAdapter<Key, NativeBitmapImage>(openSideWindow),
                upgradeWindow.Value,
                null);
        }
    }

    /// <summary>
    /// Leaves the Lazy unforced until the scheduled call runs, so no window is created when this
    /// object is merely invoked.
    /// </summary>
    internal sealed class OpenSideWindowDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
        public FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow;

        internal OpenSideWindowDelayed(Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow, FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow) {
            this.upgradeWindow = upgradeWindow;
            this.openSideWindow = openSideWindow;
        }

        public override Unit Invoke(Unit unitVar) {
            // The same upgradeWindow and openSideWindow references are handed over, so every
            // scheduled open shares one Lazy window instance.
            UIUtils.delayFunc(20, new OpenSideWindowNow<Key, NativeBitmapImage>(upgradeWindow, openSideWindow));
            return null;
        }
    }

    /// <summary>
    /// Same forwarding as OptionFuncWrapper, kept as a separate type for the pinned path.
    /// </summary>
    internal sealed class PinnedOptionFuncWrapper : FSharpFunc<FSharpOption<object>, Unit> {
        public FSharpFunc<FSharpOption<object>, Unit> inner;

        internal PinnedOptionFuncWrapper(FSharpFunc<FSharpOption<object>, Unit> inner) {
            this.inner = inner;
        }

        public override Unit Invoke(FSharpOption<object> arg) {
            return inner.Invoke(arg);
        }
    }

    internal sealed class PinnedOpenSideWindowAdapter<Key, NativeBitmapImage> : FSharpFunc<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>, FSharpFunc<FSharpOption<object>, Unit>> {
        public FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> inner;

        internal PinnedOpenSideWindowAdapter(FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> inner) {
            this.inner = inner;
        }

        public override FSharpFunc<FSharpOption<object>, Unit> Invoke(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> window) {
            var open = inner.Invoke((SideWindows.aa<Key, NativeBitmapImage>)window);
            return new PinnedOptionFuncWrapper(open);
        }
    }

    /// <summary>
    /// Pinned counterpart of OpenSideWindowNow; the only difference is the option value it passes.
    /// </summary>
    internal sealed class OpenPinnedSideWindowNow<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
        public FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow;

        internal OpenPinnedSideWindowNow(Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow, FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow) {
            this.upgradeWindow = upgradeWindow;
            this.openSideWindow = openSideWindow;
        }

        public override Unit Invoke(Unit unitVar) {
            // Some holding a boxed nullable true is passed instead of None, so the open function
            // receives a pin value rather than an absent one.
            return FSharpFunc<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>, FSharpOption<object>>.InvokeFast<Unit>(
                new PinnedOpenSideWindowAdapter<Key, NativeBitmapImage>(openSideWindow),
                upgradeWindow.Value,
                FSharpOption<object>.Some(new bool?(true)));
        }
    }

    /// <summary>
    /// Defers OpenPinnedSideWindowNow through the same delay call and delay value, 20, that the
    /// unpinned path uses.
    /// </summary>
    internal sealed class OpenPinnedSideWindowDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
        public FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow;

        internal OpenPinnedSideWindowDelayed(Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow, FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> openSideWindow) {
            this.upgradeWindow = upgradeWindow;
            this.openSideWindow = openSideWindow;
        }

        public override Unit Invoke(Unit unitVar) {
            UIUtils.delayFunc(20, new OpenPinnedSideWindowNow<Key, NativeBitmapImage>(upgradeWindow, openSideWindow));
            return null;
        }
    }

    internal sealed class HideToolbarDelayed : FSharpFunc<Unit, Unit> {
        public FSharpFunc<Unit, Unit> hideToolbar;

        internal HideToolbarDelayed(FSharpFunc<Unit, Unit> hideToolbar) {
            this.hideToolbar = hideToolbar;
        }

        /// <summary>
        /// Hands the given action to delayFunc, so the toolbar is hidden only when the scheduled
        /// call runs, not during this call.
        /// </summary>
        public override Unit Invoke(Unit unitVar) {
            UIUtils.delayFunc(20, hideToolbar);
            return null;
        }
    }

    /// <summary>
    /// Stateless, so one shared Instance per pair of type arguments is enough.
    /// </summary>
    internal sealed class GridChildrenSelector<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>[], Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>[]> {
        internal static readonly GridChildrenSelector<Key, NativeBitmapImage> Instance = new GridChildrenSelector<Key, NativeBitmapImage>();

        internal GridChildrenSelector() {
        }

        /// <summary>
        /// Splits each Grid content into its container and its children subject, keeping the input
        /// order and length, so index i of the result matches index i of the input.
        /// </summary>
        public override Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>[] Invoke(CrossPlatformUI.Content<Key, NativeBitmapImage>[] array) {
            // A null array is rejected up front rather than failing inside the loop.
            if (array == null) {
                throw new ArgumentNullException("array");
            }
            var result = new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>[array.Length];
            for (var i = 0; i < result.Length; i++) {
                var content = array[i];
                // Every element must be a Grid; the first one that is not stops the whole
                // conversion with a MatchFailureException, and no partial result is returned.
                if (!content.IsGrid) {
                    throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 1190, 75);
                }
                var grid = (CrossPlatformUI.Content<Key, NativeBitmapImage>.Grid)(object)content;
                result[i] = Tuple.Create(grid.Item1, grid.Item2);
            }
            return result;
        }
    }

    /// <summary>
    /// Wraps a colour in Some because the background subject carries an optional colour.
    /// </summary>
    internal sealed class SomeColor : FSharpFunc<CrossPlatformUI.Color, FSharpOption<CrossPlatformUI.Color>> {
        internal static readonly SomeColor Instance = new SomeColor();

        internal SomeColor() {
        }

        public override FSharpOption<CrossPlatformUI.Color> Invoke(CrossPlatformUI.Color color) {
            return FSharpOption<CrossPlatformUI.Color>.Some(color);
        }
    }

    /// <summary>
    /// Colours one button: the container's background and the text colour of its first child follow
    /// the pointer state.
    /// </summary>
    internal sealed class ButtonStateColorizer<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit> {
        public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren;
        public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
        /// <summary>
        /// Three foreground colours (for, the text) and three background colours (back), one each
        /// for the normal, hover and down states.
        /// </summary>
        public CrossPlatformUI.Color forNorm;
        public CrossPlatformUI.Color forHover;
        public CrossPlatformUI.Color forDown;
        public CrossPlatformUI.Color backNorm;
        public CrossPlatformUI.Color backHover;
        public CrossPlatformUI.Color backDown;

        internal ButtonStateColorizer(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren, CrossPlatformUI.Container<Key, NativeBitmapImage> grid, CrossPlatformUI.Color forNorm, CrossPlatformUI.Color forHover, CrossPlatformUI.Color forDown, CrossPlatformUI.Color backNorm, CrossPlatformUI.Color backHover, CrossPlatformUI.Color backDown) {
            this.gridChildren = gridChildren;
            this.grid = grid;
            this.forNorm = forNorm;
            this.forHover = forHover;
            this.forDown = forDown;
            this.backNorm = backNorm;
            this.backHover = backHover;
            this.backDown = backDown;
        }

        public override Unit Invoke(UIUtils.ButtonState state) {
            var background = grid.background;
            CrossPlatformUI.Color back;
            // Only Hover and Down get their own colours; every other tag falls back to the normal
            // colour.
            switch (state.Tag) {
                case UIUtils.ButtonState.Tags.Hover:
                    back = backHover;
                    break;
                case UIUtils.ButtonState.Tags.Down:
                    back = backDown;
                    break;
                default:
                    back = backNorm;
                    break;
            }
            // The background is pushed before the child is checked, so a non-text first child
            // still leaves the new background applied when the exception below is thrown.
            background.OnNext(SomeColor.Instance.Invoke(back));

            // Same state-to-colour choice as above, applied to the text colour.
            CrossPlatformUI.Color fore;
            switch (state.Tag) {
                case UIUtils.ButtonState.Tags.Hover:
                    fore = forHover;
                    break;
                case UIUtils.ButtonState.Tags.Down:
                    fore = forDown;
                    break;
                default:
                    fore = forNorm;
                    break;
            }

            // Reads the latest children array held by the subject; an empty array makes this index
            // throw before any text colour is set.
            var first = gridChildren.Value[0];
            // Only a TextBlock first child is recoloured, through the colour subject on its second
            // item.
            if (first.IsTextBlock) {
                var textBlock = (CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock)(object)first;
                textBlock.Item2.color.OnNext(fore);
                return null;
            }
            // Any other kind of first child ends the call with a MatchFailureException.
            throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 1208, 22);
        }
    }

    /// <summary>
    /// Keeps the grid's width equal to a measured width plus fixed left and right margins.
    /// </summary>
    internal sealed class GridWidthUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, Unit> {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
        public double right;
        public double left;

        internal GridWidthUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> grid, double right, double left) {
            this.grid = grid;
            this.right = right;
            this.left = left;
        }

        /// <summary>
        /// Only the first value of the pair is used; the second is ignored. For example, with x =
        /// 100, left = 8 and right = 12, the width becomes Some(120).
        /// </summary>
        public override Unit Invoke(Tuple<double, double> tupledArg) {
            var x = tupledArg.Item1;
            grid.width.OnNext(FSharpOption<double>.Some(x + left + right));
            return null;
        }
    }

    /// <summary>
    /// Discards the mouse arguments and returns Unit, which lets a parameterless action be chained
    /// after a mouse event.
    /// </summary>
    internal sealed class IgnoreMouseArgs : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        internal static readonly IgnoreMouseArgs Instance = new IgnoreMouseArgs();

        internal IgnoreMouseArgs() {
        }

        public override Unit Invoke(CrossPlatformUI.MouseArgs args) {
            return null;
        }
    }

    internal sealed class ComposedMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> first;
        public FSharpFunc<Unit, Unit> second;

        internal ComposedMouseHandler(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> first, FSharpFunc<Unit, Unit> second) {
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// first runs before second and its Unit result becomes second's argument, so the mouse
        /// arguments never reach second.
        /// </summary>
        public override Unit Invoke(CrossPlatformUI.MouseArgs args) {
            return second.Invoke(first.Invoke(args));
        }
    }

    /// <summary>
    /// Closes the side menu by pushing false to its visibility subject, which observers of the
    /// subject react to.
    /// </summary>
    internal sealed class HideSideMenu : FSharpFunc<Unit, Unit> {
        public BehaviorSubject<bool> sideMenuVisible;

        internal HideSideMenu(BehaviorSubject<bool> sideMenuVisible) {
            this.sideMenuVisible = sideMenuVisible;
        }

        public override Unit Invoke(Unit unitVar) {
            sideMenuVisible.OnNext(false);
            return null;
        }
    }

    /// <summary>
    /// Builds a mouse handler that runs a menu item's click action and then closes the side menu.
    /// </summary>
    internal sealed class MenuClickHandler {
        public BehaviorSubject<bool> sideMenuVisible;
        public FSharpFunc<Unit, Unit> click;

        public MenuClickHandler(BehaviorSubject<bool> sideMenuVisible, FSharpFunc<Unit, Unit> click) {
            this.sideMenuVisible = sideMenuVisible;
            this.click = click;
        }

        /// <summary>
        /// The composed handler and the hide action are created anew on every click; neither keeps
        /// state, so nothing carries over between clicks.
        /// </summary>
        internal void Invoke(CrossPlatformUI.MouseArgs args) {
            FSharpFunc<CrossPlatformUI.MouseArgs, Unit> handler = new ComposedMouseHandler(IgnoreMouseArgs.Instance, click);
            FSharpFunc<Unit, Unit> hide = new HideSideMenu(sideMenuVisible);
            // The order is click first, then hide; if the click action throws, the side menu stays
            // open.
            hide.Invoke(handler.Invoke(args));
        }
    }

    internal sealed partial class ModeButtonInitializer<Key, NativeBitmapImage> : FSharpFunc<Tuple<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>, Unit> {
        /// <summary>
        /// Kept for the mode button setup, which takes a container with its children subject, two
        /// colour triples and an action, the same shapes that GridChildrenSelector and
        /// ButtonStateColorizer use.
        /// </summary>
        public FSharpFunc<IDisposable, Unit> handleDis;
        public BehaviorSubject<bool> sideMenuVisible;

        internal ModeButtonInitializer(FSharpFunc<IDisposable, Unit> handleDis, BehaviorSubject<bool> sideMenuVisible) {
            this.handleDis = handleDis;
            this.sideMenuVisible = sideMenuVisible;
        }
    }
}

/*
 * Function objects for the toolbar window, each deriving from FSharpFunc so they can be passed
 * where F# functions are expected. Most of them share a getContainer lookup and push to reactive
 * subjects. The two animation handlers build lists of Top animations and send the whole list
 * through the translatingGrid1 container's animate subject. The show/hide handler and the
 * debounced animation share a Guid reference: hiding writes a fresh Guid into it, and the
 * debounced step writes its own value before starting a delayed async update.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;

public static partial class ToolbarWindow
{
    internal sealed partial class DebouncedToolbarAnimation<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// Does nothing unless the window is currently visible; otherwise it animates both grids
        /// and starts the delayed update.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            if (toolsViewModel.CurrentlyVisibleWindow.Value)
            {
                var translatingGrid1Container = getContainer.Invoke("translatingGrid1");
                // The target top is the original margin when docked and the margin plus 12 when
                // undocked, so a margin of 10 undocked gives 22; the start value is None and the
                // duration is 200 ms.
                var translatingGrid1Change = Tuple.Create(
                    translatingGrid1Container,
                    AnimationType.Top,
                    FSharpOption<double>.None,
                    (isDocked.Value ? -0.0 : 12.0) + topMarginOriginal,
                    FSharpOption<TimeSpan>.None,
                    TimeSpan.FromMilliseconds(200.0),
                    UIUtils.animationEase,
                    FSharpOption<FSharpFunc<Unit, Unit>>.None);

                var transltingShawdowGridContainer = getContainer.Invoke("translatingShawdowGrid");
                var transltingShawdowGridChange = Tuple.Create(
                    transltingShawdowGridContainer,
                    AnimationType.Top,
                    FSharpOption<double>.None,
                    (isDocked.Value ? -0.0 : 12.0) + topMarginShawdowOriginal,
                    FSharpOption<TimeSpan>.None,
                    TimeSpan.FromMilliseconds(200.0),
                    UIUtils.animationEase,
                    FSharpOption<FSharpFunc<Unit, Unit>>.None);

                // Both changes go out in a single OnNext on translatingGrid1's subject, even
                // though one of them targets the shadow grid's container.
                var changes = ListModule.OfArray(new[] { translatingGrid1Change, transltingShawdowGridChange });
                getContainer.Invoke("translatingGrid1").animate.OnNext(changes);

                //Stop Grid1 opening if InkVisible button clicked during opening.
                var changed = Guid.NewGuid();
                // ToolbarVisibilityHandler overwrites this same shared reference on every hide, so
                // after a hide the Guid stored here no longer matches the one passed on.
                translatingGrid1DebounceToken.contents = changed;
                // The async body is wrapped in Delay, so nothing in DelayedGridUpdate runs until
                // FSharpAsync.Start, which passes no cancellation token.
                var delayedUpdate = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(
                    new DelayedGridUpdate<Key, NativeBitmapImage>(toolsViewModel, toolBarWindow, getContainer, translatingGrid1DebounceToken, topMarginOriginal, topMarginShawdowOriginal, changed));
                FSharpAsync.Start(delayedUpdate, FSharpOption<CancellationToken>.None);
            }
            return null;
        }
    }

    [Serializable]
    internal sealed class ToolbarVisibilityHandler<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        /// <summary>
        /// Docked state, read on each call to choose the clip animation and its duration.
        /// </summary>
        public BehaviorSubject<bool> isDocked;
        public ViewModel.ToolsViewModel toolsViewModel;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        /// <summary>
        /// Shared with the debounced animation; a hide writes a fresh Guid here.
        /// </summary>
        public FSharpRef<Guid> translatingGrid1DebounceToken;
        public double topMarginOriginal;
        public double topMarginShawdowOriginal;

        internal ToolbarVisibilityHandler(BehaviorSubject<bool> isDocked, ViewModel.ToolsViewModel toolsViewModel, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal)
        {
            this.isDocked = isDocked;
            this.toolsViewModel = toolsViewModel;
            this.getContainer = getContainer;
            this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
            this.topMarginOriginal = topMarginOriginal;
            this.topMarginShawdowOriginal = topMarginShawdowOriginal;
        }

        public override Unit Invoke(bool visible)
        {
            // Only hiding replaces the token; showing leaves it as it is.
            if (!visible)
            {
                translatingGrid1DebounceToken.contents = Guid.NewGuid();
            }

            // The offset is -30, or -45 when the extra button is visible, so hiddenTop is -390 or
            // -405.
            double toolbarOffset = -30.0 + ((toolsViewModel.IsExtraButtonVisible.Value ? -15.0 : 0.0) + 0.0);
            // Worked example: visible, no extra button, topMarginOriginal 10 animates from -380 to
            // 10; hiding reverses it, from 10 to -380.
            double hiddenTop = toolbarOffset + (-330.0 - 30.0);

            // Showing animates from the hidden top to 0 and hiding from 0 to the hidden top; the
            // original top margin is added to both the start value and the target.
            var translatingGrid1Change = Tuple.Create(
                getContainer.Invoke("translatingGrid1"),
                AnimationType.Top,
                FSharpOption<double>.Some((visible ? hiddenTop : 0.0) + topMarginOriginal),
                (visible ? 0.0 : hiddenTop) + topMarginOriginal,
                FSharpOption<TimeSpan>.None,
                TimeSpan.FromMilliseconds(200.0),
                UIUtils.animationEase,
                FSharpOption<FSharpFunc<Unit, Unit>>.None);

            // When docked, showing moves the clip grid from 360 to 0 and hiding moves it from 0 to
            // 360 over 200 ms; undocked, both values are 0 and the duration is 0.
            double clipFrom = visible ? (isDocked.Value ? 480.0 - 120.0 : 0.0) : 0.0;
            double clipTo = visible ? 0.0 : (isDocked.Value ? 480.0 - 120.0 : 0.0);
            double clipDuration = isDocked.Value ? 200.0 : 0.0;
            var clipChange = Tuple.Create(
                getContainer.Invoke("toolbarVerticleClipTranslationGrid"),
                AnimationType.Top,
                FSharpOption<double>.Some(clipFrom),
                clipTo,
                FSharpOption<TimeSpan>.None,
                TimeSpan.FromMilliseconds(clipDuration),
                UIUtils.animationEase,
                FSharpOption<FSharpFunc<Unit, Unit>>.None);

            // This is the same value as hiddenTop, offset by the shadow's own original margin
            // instead of the grid's.
            double shadowFrom = visible ? -330.0 - 30.0 + toolbarOffset : 0.0;
            double shadowTo = visible ? 0.0 : -330.0 - 30.0 + toolbarOffset;
            var transltingShawdowGridChange = Tuple.Create(
                getContainer.Invoke("translatingShawdowGrid"),
                AnimationType.Top,
                FSharpOption<double>.Some(shadowFrom + topMarginShawdowOriginal),
                shadowTo + topMarginShawdowOriginal,
                FSharpOption<TimeSpan>.None,
                TimeSpan.FromMilliseconds(200.0),
                UIUtils.animationEase,
                FSharpOption<FSharpFunc<Unit, Unit>>.None);

            // All three animations are sent together in one list through translatingGrid1's
            // animate subject.
            var changes = ListModule.OfArray(new[] { translatingGrid1Change, clipChange, transltingShawdowGridChange });
            getContainer.Invoke("translatingGrid1").animate.OnNext(changes);
            return null;
        }
    }

    [Serializable]
    internal sealed class ButtonDisposableCollector : FSharpFunc<IDisposable, Unit>
    {
        /// <summary>
        /// Shared mutable list that collects the disposables of the toolbar buttons.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> buttonDisps;

        internal ButtonDisposableCollector(FSharpRef<FSharpList<IDisposable>> buttonDisps)
        {
            this.buttonDisps = buttonDisps;
        }

        public override Unit Invoke(IDisposable d)
        {
            // Prepends, so the list holds the newest first; duplicates are kept, and nothing here
            // disposes them.
            buttonDisps.contents = FSharpList<IDisposable>.Cons(d, buttonDisps.contents);
            return null;
        }
    }

    [Serializable]
    internal sealed class ColorPickerLayoutUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<Tuple<bool, bool>, Tuple<bool, bool>>, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams> colorPickerParams;

        internal ColorPickerLayoutUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams> colorPickerParams)
        {
            this.getContainer = getContainer;
            this.colorPickerParams = colorPickerParams;
        }

        public override Unit Invoke(Tuple<Tuple<bool, bool>, Tuple<bool, bool>> tupledArg)
        {
            // The first flag only affects the sliding menu: its top gets +30 when the second flag
            // is set and this one is not.
            bool firstFlag = tupledArg.Item1.Item1;
            // "Hide pro tools" makes the toolbar 60 shorter (the terms of the other rendering's
            // layout closure, ToolbarWindow.6.2.cs).
            bool hideProTools = tupledArg.Item1.Item2;
            bool secondFlag = tupledArg.Item2.Item1;
            bool hasExtraButton = tupledArg.Item2.Item2;

            // Height is 30 + (284 or 344) + 30 + 15 when the extra button is present, for example
            // 404 for the full toolbar without it, 419 with it, and 344 with pro tools hidden.
            getContainer.Invoke("toolbarBlackBG").height.OnNext(
                FSharpOption<double>.Some(30.0 + ((hideProTools ? 284.0 : 344.0) + 30.0 + (hasExtraButton ? 15.0 : 0.0))));

            var colorsGridMargin = getContainer.Invoke("colorsGrid").margin.Value;
            // With pro tools hidden the top is 252, otherwise 312, and 15 is subtracted when there
            // is no extra button, for example 297 for the full toolbar without it.
            double colorsGridTop = (hideProTools ? 252.0 : 282.0 + 30.0) + (hasExtraButton ? 0.0 : -15.0);
            getContainer.Invoke("colorsGrid").margin.OnNext(
                new Tuple<double, double, double, double>(colorsGridMargin.Item1, colorsGridTop, colorsGridMargin.Item3, colorsGridMargin.Item4));

            var slidingMenuGridMargin = getContainer.Invoke("slidingMenuGrid").margin.Value;
            // Example: full toolbar, both flags false, no extra button gives 300 - 30 + 0 + 30 -
            // 20 = 280.
            double slidingMenuGridTop = (hideProTools ? 240.0 : 300.0) + (secondFlag && !firstFlag ? 30.0 : -30.0) + (hasExtraButton ? 15.0 : 0.0) + 30.0 - 20.0;
            getContainer.Invoke("slidingMenuGrid").margin.OnNext(
                new Tuple<double, double, double, double>(slidingMenuGridMargin.Item1, slidingMenuGridTop, slidingMenuGridMargin.Item3, slidingMenuGridMargin.Item4));

            // Reads back the height pushed above, so that push must come first; 404 gives 404 -
            // 240 + 74 = 238.
            double colorPickerHeight = getContainer.Invoke("toolbarBlackBG").height.Value.Value - 240.0 + 74.0;
            var currentParams = colorPickerParams.Value;
            // Keeps the current left and right margins and replaces only the height.
            colorPickerParams.OnNext(new ColorPickerControl.ColorPickerLayoutParams(currentParams.leftMarginValue, currentParams.rightMarginValue, colorPickerHeight));
            return null;
        }
    }

    [Serializable]
    internal sealed class ScreenEdgeOverlapPredicate : FSharpFunc<FSharpOption<Tuple<double, double, double, double>>, bool>
    {
        internal ScreenEdgeOverlapPredicate()
        {
        }

        /// <summary>
        /// An F# None arrives as null and yields false; Some yields true only when its second
        /// element exceeds 282.
        /// </summary>
        public override bool Invoke(FSharpOption<Tuple<double, double, double, double>> screenEdgeDis)
        {
            if (screenEdgeDis != null)
            {
                return screenEdgeDis.Value.Item2 > 282;
            }
            return false;
        }

        /// <summary>
        /// It captures no state, so a single shared instance serves every caller.
        /// </summary>
        internal static readonly ScreenEdgeOverlapPredicate Instance = new ScreenEdgeOverlapPredicate();
    }

    [Serializable]
    internal sealed class ShowBuyScreenForwarder : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> showBuyScreen;

        internal ShowBuyScreenForwarder(Subject<Unit> showBuyScreen)
        {
            this.showBuyScreen = showBuyScreen;
        }

        public override Unit Invoke(Unit value)
        {
            // Passes the received unit value straight on to the subject's subscribers.
            showBuyScreen.OnNext(value);
            return null;
        }
    }

    [Serializable]
    internal sealed class ButtonHoveredNotifier2 : FSharpFunc<Unit, Unit>
    {
        public Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        internal ButtonHoveredNotifier2(Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Ignores its input and always reports OtherButton.
            buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
            return null;
        }
    }

    [Serializable]
    internal sealed partial class MarketingPopUpAdapter<NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit>
    {
        /// <summary>
        /// Function held by the adapter; it takes the pro-button parameters and returns unit.
        /// </summary>
        public FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopUp;
    }
}

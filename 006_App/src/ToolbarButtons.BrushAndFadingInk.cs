/*
 * Defines the F# function objects that the toolbar's brush, colour and fading-ink controls use as
 * callbacks. The render callbacks take a container, its children subject and a flag. They push
 * layout and colour values into the UI's subjects, and attach subscriptions to view-model colour
 * streams. A shared BehaviorSubject of boxed options carries the selected mode. The boxers write a
 * mode into it, the matchers compare button values against it, and the robust handlers unwrap it
 * back into the view model's BrushMode or FadingInkMode subject. The filters gate each mode on its
 * union tag and the current isPro value.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using System;
using System.Linq;
using System.Reactive.Subjects;


public static partial class ToolbarButtons
{
    internal sealed partial class MenuRenderInfo<Key, NativeBitmapImage> : FSharpFunc<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, bool>, Unit>
    {
        /// <summary>
        /// Paints the container red, builds one tooltip per palette slot, and hands everything to a
        /// ToolbarBuilder. The builder is then subscribed to the combined stream of all six palette
        /// colours. Item3 is passed to the builder unchanged.
        /// </summary>
        public override Unit Invoke(Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, bool> tupledArg)
        {
            var container = tupledArg.Item1;
            var children = tupledArg.Item2;
            var flag = tupledArg.Item3;

            ((SubjectBase<FSharpOption<CrossPlatformUI.Color>>)container.background).OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.red));

            // Curries createTooltipObv with the localized label and the hotkey setting wrapped in
            // Some, so each tooltip text can follow its hotkey setting.
            IObservable<Tuple<string, FSharpOption<string>>> tooltipFor(FSharpList<Tuple<ViewModel.Lang, string>> text, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> colorSetting) =>
                FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>>.InvokeFast(
                    createTooltipObv,
                    text,
                    FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>.Some(colorSetting));

            // Kept in slot order 1 to 6, matching the order of the palette colour streams combined
            // below.
            var tooltipObservables = new IObservable<Tuple<string, FSharpOption<string>>>[]
            {
                tooltipFor(UIStrings.Strings.settings_miniColorPallet1, settingsViewModel.MiniColorPallet1HotKey),
                tooltipFor(UIStrings.Strings.settings_miniColorPallet2, settingsViewModel.MiniColorPallet2HotKey),
                tooltipFor(UIStrings.Strings.settings_miniColorPallet3, settingsViewModel.MiniColorPallet3HotKey),
                tooltipFor(UIStrings.Strings.settings_miniColorPallet4, settingsViewModel.MiniColorPallet4HotKey),
                tooltipFor(UIStrings.Strings.settings_miniColorPallet5, settingsViewModel.MiniColorPallet5HotKey),
                tooltipFor(UIStrings.Strings.settings_miniColorPallet6, settingsViewModel.MiniColorPallet6HotKey)
            };

            // Pairs each tooltip observable with the element created from it, so the builder
            // receives both the source stream and its rendered content.
            var tooltips = tooltipObservables
                .Select(obv => new Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>(
                    obv, EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(obv)))
                .ToArray();

            // Item2 and Item3 are forwarded unchanged, so the builder adds its buttons to the same
            // children subject this callback was given.
            var builder = new ToolbarBuilder<Key, NativeBitmapImage>(toolsViewModel, buttonPressed, handleDis, children, flag, tooltips);

            // Nests five binary combineLatest calls over the six palette colours, with slot 6
            // outermost. Under Rx combineLatest rules, nothing is emitted until every one of the
            // six streams has produced a value. After that, a change in any single slot emits the
            // latest nested tuple of all six, and the builder must accept that nested shape.
            var paletteColors =
                FSharp.Control.Reactive.ObservableModule.combineLatest(toolsViewModel.MiniColorPallet6Color,
                    FSharp.Control.Reactive.ObservableModule.combineLatest(toolsViewModel.MiniColorPallet5Color,
                        FSharp.Control.Reactive.ObservableModule.combineLatest(toolsViewModel.MiniColorPallet4Color,
                            FSharp.Control.Reactive.ObservableModule.combineLatest(toolsViewModel.MiniColorPallet3Color,
                                FSharp.Control.Reactive.ObservableModule.combineLatest(toolsViewModel.MiniColorPallet2Color, toolsViewModel.MiniColorPallet1Color)))));

            EpicPenCommonUtils.Utils.robustSubscribe(builder, paletteColors);
            // Null is the F# unit value; every Invoke in this file that returns Unit ends this
            // way.
            return null;
        }
    }

    /// <summary>
    /// Maps the flag to a size: true gives 45.0 and false gives 30.0.
    /// </summary>
    internal sealed class BoolToDoubleMap : FSharpFunc<bool, double>
    {
        /// <summary>
        /// Stateless, so one shared instance serves every caller.
        /// </summary>
        internal static readonly BoolToDoubleMap Instance = new BoolToDoubleMap();

        internal BoolToDoubleMap()
        {
        }

        public override double Invoke(bool isLarge)
        {
            if (isLarge)
            {
                return 45.0;
            }
            return 30.0;
        }
    }

    /// <summary>
    /// Keeps a container's background in step with a view-model colour stream; each emitted colour
    /// replaces the previous background.
    /// </summary>
    internal sealed class RectangleColorUpdater<Key, NativeBitmapImage> : FSharpFunc<ViewModel.Color, Unit>
    {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> rect;

        internal RectangleColorUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> rect)
        {
            this.rect = rect;
        }

        public override Unit Invoke(ViewModel.Color col)
        {
            // Converts the view-model colour to the cross-platform UI colour type before wrapping
            // it in Some, since background holds an optional colour.
            var color = UIUtils.vmColToAbsCol(col);
            ((SubjectBase<FSharpOption<CrossPlatformUI.Color>>)rect.background).OnNext(FSharpOption<CrossPlatformUI.Color>.Some(color));
            return null;
        }
    }

    internal sealed class ColorPickerRenderInfo<Key, NativeBitmapImage> : FSharpFunc<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, bool>, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;
        public FSharpFunc<IDisposable, Unit> handleDis;

        internal ColorPickerRenderInfo(ViewModel.ToolsViewModel toolsViewModel, FSharpFunc<IDisposable, Unit> handleDis)
        {
            this.toolsViewModel = toolsViewModel;
            this.handleDis = handleDis;
        }

        /// <summary>
        /// Uses only the children subject from the tuple; the container and the flag are ignored.
        /// Builds a 30 by 30 swatch pinned to the top-left with a hand cursor.
        /// </summary>
        public override Unit Invoke(Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, bool> tupledArg)
        {
            var children = tupledArg.Item2;

            var colorRect = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
            ((SubjectBase<FSharpOption<double>>)colorRect.width).OnNext(FSharpOption<double>.Some(30.0));
            ((SubjectBase<FSharpOption<double>>)colorRect.height).OnNext(FSharpOption<double>.Some(30.0));
            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)colorRect.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)colorRect.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
            ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)colorRect.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));

            // The swatch's background follows toolsViewModel.CurrentColor through
            // RectangleColorUpdater. The subscription returned by robustSubscribe is handed to
            // handleDis rather than dropped.
            handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe<ViewModel.Color>(new RectangleColorUpdater<Key, NativeBitmapImage>(colorRect), toolsViewModel.CurrentColor));

            // Wraps the swatch as Rectangle content and appends it to the children subject.
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(children, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewRectangle(colorRect, new BehaviorSubject<double>(0.0)));
            return null;
        }
    }

    internal sealed class ColorPickerAction<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> colorPickerControl;

        internal ColorPickerAction(ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> colorPickerControl)
        {
            this.colorPickerControl = colorPickerControl;
        }

        /// <summary>
        /// Toggles the picker: it reads the current visibility through isShowingFunc, hides it if
        /// shown, otherwise shows it. It returns whichever action's result.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            if (colorPickerControl.isShowingFunc.Invoke(null))
            {
                return colorPickerControl.hideAction.Invoke(null);
            }
            return colorPickerControl.showAction.Invoke(null);
        }
    }

    internal sealed class BrushModeMatcher : FSharpFunc<ViewModel.BrushMode, bool>
    {
        public ViewModel.BrushMode Mode;

        internal BrushModeMatcher(ViewModel.BrushMode mode)
        {
            this.Mode = mode;
        }

        /// <summary>
        /// Compares the stored mode with the argument using F# generic equality, so union cases
        /// compare by value rather than by reference.
        /// </summary>
        public override bool Invoke(ViewModel.BrushMode other)
        {
            return Mode.Equals((object)other, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    internal sealed class CursorModeSetter : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal CursorModeSetter(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Pushes BrushMode.Cursor into the view model whenever invoked, regardless of the current
        /// mode.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            ((SubjectBase<ViewModel.BrushMode>)toolsViewModel.BrushMode).OnNext(ViewModel.BrushMode.Cursor);
            return null;
        }
    }

    internal sealed class BrushModeBoxer : FSharpFunc<ViewModel.BrushMode, Unit>
    {
        public BehaviorSubject<FSharpOption<object>> Selection;

        internal BrushModeBoxer(BehaviorSubject<FSharpOption<object>> selection)
        {
            this.Selection = selection;
        }

        /// <summary>
        /// Boxes the mode into Some(object) so the same selection subject can carry either a
        /// BrushMode or a FadingInkMode.
        /// </summary>
        public override Unit Invoke(ViewModel.BrushMode mode)
        {
            ((SubjectBase<FSharpOption<object>>)Selection).OnNext(FSharpOption<object>.Some(mode));
            return null;
        }
    }

    internal sealed class BrushModeAllowedFilter : FSharpFunc<ViewModel.BrushMode, bool>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal BrushModeAllowedFilter(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Allows tag 0 unconditionally and tag 1 only while isPro is true. Any other tag is
        /// refused. isPro.Value is read on each call, so a change in pro status takes effect on the
        /// next check.
        /// </summary>
        public override bool Invoke(ViewModel.BrushMode mode)
        {
            switch (mode.Tag)
            {
                case 0:
                    return true;
                case 1:
                    return toolsViewModel.isPro.Value;
                default:
                    return false;
            }
        }
    }

    internal sealed class BrushModeRobustHandler : FSharpFunc<FSharpOption<object>, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal BrushModeRobustHandler(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// A null option is F# None, meaning nothing is selected, and leaves BrushMode untouched.
        /// Some must hold a BrushMode, or the cast throws.
        /// </summary>
        public override Unit Invoke(FSharpOption<object> selected)
        {
            if (selected != null)
            {
                ((SubjectBase<ViewModel.BrushMode>)toolsViewModel.BrushMode).OnNext((ViewModel.BrushMode)selected.Value);
            }
            return null;
        }
    }

    internal sealed class BrushModeGateFilter : FSharpFunc<ViewModel.BrushMode, bool>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal BrushModeGateFilter(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Same tag rule as BrushModeAllowedFilter: tag 0 is always true, tag 1 follows the current
        /// isPro value, and anything else is false.
        /// </summary>
        public override bool Invoke(ViewModel.BrushMode mode)
        {
            switch (mode.Tag)
            {
                case 0:
                    return true;
                case 1:
                    return toolsViewModel.isPro.Value;
                default:
                    return false;
            }
        }
    }

    internal sealed class FadingInkBoxer : FSharpFunc<ViewModel.FadingInkMode, Unit>
    {
        public BehaviorSubject<FSharpOption<object>> Selection;

        internal FadingInkBoxer(BehaviorSubject<FSharpOption<object>> selection)
        {
            this.Selection = selection;
        }

        /// <summary>
        /// Boxes a fading-ink mode into the shared object-option selection, mirroring
        /// BrushModeBoxer.
        /// </summary>
        public override Unit Invoke(ViewModel.FadingInkMode mode)
        {
            ((SubjectBase<FSharpOption<object>>)Selection).OnNext(FSharpOption<object>.Some(mode));
            return null;
        }
    }

    internal sealed class DistinctFadingInkModeFilter : FSharpFunc<ViewModel.FadingInkMode, bool>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal DistinctFadingInkModeFilter(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Tag 0 always passes; every other tag passes only while isPro is true.
        /// </summary>
        public override bool Invoke(ViewModel.FadingInkMode mode)
        {
            if (mode.Tag == 0)
            {
                return true;
            }
            return toolsViewModel.isPro.Value;
        }
    }

    internal sealed class FadingInkModeRobustHandler : FSharpFunc<FSharpOption<object>, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal FadingInkModeRobustHandler(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Ignores None (null). Otherwise the boxed value is cast to FadingInkMode and pushed, so
        /// the selection must hold a fading-ink mode here.
        /// </summary>
        public override Unit Invoke(FSharpOption<object> selected)
        {
            if (selected != null)
            {
                ((SubjectBase<ViewModel.FadingInkMode>)toolsViewModel.FadingInkMode).OnNext((ViewModel.FadingInkMode)selected.Value);
            }
            return null;
        }
    }

    internal sealed class FadingInkDisabledFilter : FSharpFunc<ViewModel.FadingInkMode, bool>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        internal FadingInkDisabledFilter(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Inverse on tag 0 compared with DistinctFadingInkModeFilter: tag 0 gives false, and other
        /// tags give the current isPro value. For example, with isPro false, every mode gives
        /// false.
        /// </summary>
        public override bool Invoke(ViewModel.FadingInkMode mode)
        {
            if (mode.Tag == 0)
            {
                return false;
            }
            return toolsViewModel.isPro.Value;
        }
    }

    internal sealed class ButtonSelectionMatcher<Key, NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.Button<Key, NativeBitmapImage>, bool>
    {
        public BehaviorSubject<FSharpOption<object>> Selection;

        internal ButtonSelectionMatcher(BehaviorSubject<FSharpOption<object>> selection)
        {
            this.Selection = selection;
        }

        /// <summary>
        /// Reads Selection.Value at call time and compares it with the button's valueOption using
        /// F# structural equality. Two None values, both null, compare equal, and so do two Some
        /// values holding equal modes.
        /// </summary>
        public override bool Invoke(ToolbarButtonUtils.Button<Key, NativeBitmapImage> button)
        {
            return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(button.valueOption, Selection.Value);
        }
    }

    internal sealed class ButtonSelectionChecker<Key, NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.Button<Key, NativeBitmapImage>, bool>
    {
        public BehaviorSubject<FSharpOption<object>> Selection;

        internal ButtonSelectionChecker(BehaviorSubject<FSharpOption<object>> selection)
        {
            this.Selection = selection;
        }

        public override bool Invoke(ToolbarButtonUtils.Button<Key, NativeBitmapImage> button)
        {
            // Identical comparison to ButtonSelectionMatcher: true when the button's valueOption
            // equals the current selection.
            return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(button.valueOption, Selection.Value);
        }
    }

    /// <summary>
    /// Holds the view model, the selection subject and the fading-ink buttons that akm needs on
    /// each invocation.
    /// </summary>
    internal sealed class FadingInkSelector<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;
        public BehaviorSubject<FSharpOption<object>> Selection;
        public ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] fadingInkButtonsArr;

        internal FadingInkSelector(ViewModel.ToolsViewModel toolsViewModel, BehaviorSubject<FSharpOption<object>> selection, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] fadingInkButtonsArr)
        {
            this.toolsViewModel = toolsViewModel;
            this.Selection = selection;
            this.fadingInkButtonsArr = fadingInkButtonsArr;
        }

        /// <summary>
        /// Pushes into FadingInkMode the mode returned by akm from the view model, the selection
        /// and the button array; the trailing null is F# unit.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            ((SubjectBase<ViewModel.FadingInkMode>)toolsViewModel.FadingInkMode).OnNext(akm<Key, NativeBitmapImage>(toolsViewModel, Selection, fadingInkButtonsArr, null));
            return null;
        }
    }

    internal sealed class FadingInkRefresher<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;
        public BehaviorSubject<FSharpOption<object>> Selection;
        public ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] fadingInkButtonsArr;

        internal FadingInkRefresher(ViewModel.ToolsViewModel toolsViewModel, BehaviorSubject<FSharpOption<object>> selection, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] fadingInkButtonsArr)
        {
            this.toolsViewModel = toolsViewModel;
            this.Selection = selection;
            this.fadingInkButtonsArr = fadingInkButtonsArr;
        }

        /// <summary>
        /// Same pattern as FadingInkSelector, but the mode pushed into FadingInkMode comes from akn
        /// with the same arguments.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            ((SubjectBase<ViewModel.FadingInkMode>)toolsViewModel.FadingInkMode).OnNext(akn<Key, NativeBitmapImage>(toolsViewModel, Selection, fadingInkButtonsArr, null));
            return null;
        }
    }
}

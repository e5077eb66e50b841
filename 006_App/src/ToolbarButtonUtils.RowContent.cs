/*
 * Builds the on-screen content for one row of toolbar menu buttons, plus small function objects
 * for container visibility and slide offsets. ButtonRowContentFactory is an F# two-argument
 * function: given a button's index and description, it creates a 30-by-30 container placed at
 * index times 30 pixels. It draws the button's bitmaps or custom content into that container and
 * attaches its tooltip. Unless the row is a back row, it also wires click, press and hover
 * handlers. Each subscription made here is handed to the shared handleDis callback, so the caller
 * controls its lifetime.
 */
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using FSharp.Control.Reactive;
using static EpicPenCommonUtils.Utils;
using static CrossPlatformUI;
using static EpicPenUIImplementationUtils;

public static partial class ToolbarButtonUtils
{
    internal sealed partial class ButtonRowContentFactory<Key, NativeBitmapImage>
        : OptimizedClosures.FSharpFunc<int, Button<Key, NativeBitmapImage>, Content<Key, NativeBitmapImage>>
    {
        /// <summary>
        /// Only stores the values it will capture; the same factory runs once per button in a row,
        /// so all buttons share these subjects, grids and the isBack setting.
        /// </summary>
        internal ButtonRowContentFactory(
            SubjectBase<MenuButtons> buttonHovered,
            SubjectBase<MenuButtons> buttonPressed,
            FSharpFunc<IDisposable, Unit> handleDis,
            FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup,
            IObservable<bool> useHighRes,
            SlideMenu<Key, NativeBitmapImage> slideMenu,
            BehaviorSubject<int> currentValueIndex,
            BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue,
            bool menuHasProButtons,
            FSharpRef<MenuPositionMode> menuPosModeVar,
            Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid,
            Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid,
            Container<Key, NativeBitmapImage> translatingButtonsGrid,
            SlideMenu<Key, NativeBitmapImage> menuRow,
            bool isBack)
        {
            this.buttonHovered = buttonHovered;
            this.buttonPressed = buttonPressed;
            this.handleDis = handleDis;
            this.showMarketingPopup = showMarketingPopup;
            this.useHighRes = useHighRes;
            this.slideMenu = slideMenu;
            this.currentValueIndex = currentValueIndex;
            this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
            this.menuHasProButtons = menuHasProButtons;
            this.menuPosModeVar = menuPosModeVar;
            this.rightMenuGrid = rightMenuGrid;
            this.leftMenuGrid = leftMenuGrid;
            this.translatingButtonsGrid = translatingButtonsGrid;
            this.menuRow = menuRow;
            this.isBack = isBack;
        }

        public override Content<Key, NativeBitmapImage> Invoke(int i, Button<Key, NativeBitmapImage> b)
        {
            // Starts as None and is shared by the pro-state subscriber and the click handler, so
            // both read and change the same tooltip-cancel flag for this button.
            FSharpRef<FSharpOption<bool>>
                cancelTooltip = new FSharpRef<FSharpOption<bool>>((FSharpOption<bool>)null);
            //if pro button, subscribe to isPurchased property and update corresponding observables for UI state.
            if (b.proParams != null)
            {
                // Only pro buttons subscribe to their purchase flag, and the subscription goes to
                // handleDis with the others.
                handleDis.Invoke(robustSubscribe<bool>(new ProStateSetter(cancelTooltip), b.proParams.Value.proFlag));
            }

            var maybeImages = b.renderInfo;
            // A pro button is disabled while its flag is false, because the flag is negated; every
            // other button gets a constant false.
            IObservable<bool> disabled = b.proParams != null
                ? ObservableModule.map<bool, bool>(NotFilter.Instance, b.proParams.Value.proFlag)
                : new BehaviorSubject<bool>(false);//We only disable pro buttons

            // The overlay exists only when the menu contains pro buttons and this button is drawn
            // from bitmaps. It reuses the normal-state bitmap and the disabled stream, so it
            // follows purchase state. For custom-rendered buttons it stays None.
            FSharpOption<Tuple<BitmapImage<NativeBitmapImage>,
                IObservable<bool>,
                IObservable<bool>, Color, double>> proOverlay =
                menuHasProButtons && maybeImages is ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps proBitmaps
                    ? FSharpOption<Tuple<BitmapImage<NativeBitmapImage>,
                        IObservable<bool>,
                        IObservable<bool>, Color, double>>.Some
                        (new Tuple<BitmapImage<NativeBitmapImage>, IObservable<bool>, IObservable<bool>, Color, double>(
                            proBitmaps._menuButtonStates.Value.Item1,
                            new BehaviorSubject<bool>(false),
                            disabled, UIUtils.UIColors.nearBlack, 2))
                    : null;

            //z is same size as menu buttons
            var z = createNewContainer<Key, NativeBitmapImage>();
            // Top-left alignment leaves the margin below as the only thing that positions the
            // button within the row.
            z.verticalAlignment.OnNext(VerticalAlignment.Top);
            z.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            z.width.OnNext(FSharpOption<double>.Some(30));
            z.height.OnNext(FSharpOption<double>.Some(30));
            // The left margin places buttons side by side: index 0 sits at 0 and index 3 at 90,
            // matching the 30-pixel width.
            z.margin.OnNext(new Tuple<double, double, double, double>(
                i * 30d, 0, 0, 0));
            z.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));

            // Starts empty; the renderer below may push arrow content into it, and it is returned
            // together with the container.
            var arrowImage = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());

            if (maybeImages is ButtonRenderInfo<Key, NativeBitmapImage>.Custom custom)
            {
                // Custom renderers draw straight into the container and the arrow subject
                // themselves.
                custom.item.Invoke(new Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>(z, arrowImage, true));
            }
            else
            {
                // Render info is expected to be either Custom or ButtonBitmaps; any other case
                // makes this cast throw InvalidCastException.
                var buttonImages = (ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps)maybeImages;

                var menuButtonState = buttonImages._menuButtonStates.Value;

                // The state tuple supplies the clicked image, the optional not-clicked image, and
                // the normal and selected bitmaps passed to imageToButton below.
                var yourImageWhenClicked = menuButtonState.Item3;
                var maybeImageWhenNotClicked = menuButtonState.Item4;
                var normal = menuButtonState.Item1;
                var selected = menuButtonState.Item2;

                // Emits true whenever the row's selected value equals this button's value. The
                // synchronization context is captured when Invoke runs, so updates are delivered
                // on that context.
                var isCurrentValue = ObservableModule.map<FSharpOption<object>, bool>(
                    new OptionEqualityFilter(b.valueOption),
                    menuRow.valueSubject.ObserveOn(SynchronizationContext.Current));

                // Draws the bitmaps into the container, switching on isCurrentValue and adding the
                // optional pro overlay; handleDis and useHighRes are passed through as well.
                UIUtils.imageToButton<Key, NativeBitmapImage>(normal, selected, yourImageWhenClicked, maybeImageWhenNotClicked,
                  proOverlay,
                  isCurrentValue,
                  null,
                  handleDis, useHighRes, z, arrowImage);
            }

            // A submenu tooltip stream, when present, replaces the button's own tooltip.
            var maybeTooltip = b.subMenuTooltipStream != null ? b.subMenuTooltipStream.Value : b.tooltipStream;

            var tooltipContent = createTooltipElement<Key, NativeBitmapImage>(maybeTooltip);

            z.tooltip.OnNext(
                FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>.Some(
                    new Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>(maybeTooltip, tooltipContent)));

            // Back-row buttons are display-only: they get no click, press or hover handlers.
            if (!isBack)
            {
                //on click
                handleDis.Invoke(z.mouseUp.Subscribe(new Action<MouseArgs>(
                    new ButtonClickHandler<Key, NativeBitmapImage>(buttonPressed, showMarketingPopup, slideMenu, currentValueIndex,
                        showProToolMarketingIndexValue, menuPosModeVar, rightMenuGrid, leftMenuGrid, translatingButtonsGrid,
                        menuRow, i, b, cancelTooltip).Invoke)));

                //on mouse down pass mousedown to main menu observer
                handleDis.Invoke(z.mouseDown.Subscribe(new Action<MouseArgs>(
                    new MenuRowPressHandler<Key, NativeBitmapImage>(buttonPressed, menuRow).Invoke)));

                //on mouse enter pass mouseenter to main menu observer
                handleDis.Invoke(z.mouseEnter.Subscribe(new Action<MouseArgs>(
                    new MenuRowHoverHandler<Key, NativeBitmapImage>(buttonHovered, menuRow).Invoke)));
            }

            // Wraps the container and its arrow subject as grid content for the row.
            return Content<Key, NativeBitmapImage>.NewGrid(z, arrowImage);
        }
    }

    [Serializable]
    internal sealed class ContainerVisibilityHandler<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        /// <summary>
        /// The container whose visibility is driven inversely by the incoming bool.
        /// </summary>
        public Container<Key, NativeBitmapImage> toolBarButtonGrid;

        internal ContainerVisibilityHandler(Container<Key, NativeBitmapImage> toolBarButtonGrid)
        {
            this.toolBarButtonGrid = toolBarButtonGrid;
        }

        /// <summary>
        /// Shows the grid when v is false and hides it when v is true; returning null stands for
        /// the F# unit value.
        /// </summary>
        public override Unit Invoke(bool v)
        {
            toolBarButtonGrid.visible.OnNext(!v);
            return null;
        }
    }

    [Serializable]
    internal sealed class SlideOffsetMapper : FSharpFunc<double, double>
    {
        internal SlideOffsetMapper()
        {
        }

        public override double Invoke(double i)
        {
            // Shifts an offset two pixels left, so 100 becomes 98.
            return i - 2d;
        }

        /// <summary>
        /// One shared instance is enough because the mapper holds no state.
        /// </summary>
        internal static readonly SlideOffsetMapper Instance = new SlideOffsetMapper();
    }

    [Serializable]
    internal sealed class NormalOffsetMapper : FSharpFunc<double, double>
    {
        internal NormalOffsetMapper()
        {
        }

        public override double Invoke(double i)
        {
            // Applies the same two-pixel shift plus one 30-pixel button width, so 100 becomes 128,
            // exactly 30 more than SlideOffsetMapper gives.
            return i - 2d + 30d;
        }

        /// <summary>
        /// One shared instance is enough because the mapper holds no state.
        /// </summary>
        internal static readonly NormalOffsetMapper Instance = new NormalOffsetMapper();
    }
}

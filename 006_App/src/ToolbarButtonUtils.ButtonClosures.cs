/*
 * Holds the per-button content factory and the small closure classes that the toolbar's slide menu
 * wires to mouse events and streams. The factory builds one 30-by-30 container per button, renders
 * it through a custom renderer or imageToButton, attaches the tooltip and subscribes the mouse
 * handlers, passing each subscription to handleDis. The handlers that move the menu call
 * AnimateSlideMenu with the same group of captured objects: slideMenu, currentValueIndex,
 * showProToolMarketingIndexValue, menuPosModeVar, the containers of the left and right menu grids,
 * and translatingButtonsGrid. A button's pro state is kept in an FSharpRef cell: a proFlag
 * subscription writes it and the click handler reads it.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Reactive.Subjects;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;

public static partial class ToolbarButtonUtils
{
    internal sealed partial class ButtonContentFactory<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<int, Button<Key, NativeBitmapImage>, Content<Key, NativeBitmapImage>>
    {
        /// <summary>
        /// Builds the content for the button at position i. Every subscription made here goes
        /// through handleDis, so whoever owns handleDis controls how long these handlers live.
        /// </summary>
        public override Content<Key, NativeBitmapImage> Invoke(int i, Button<Key, NativeBitmapImage> button)
        {
            // Starts as None and is filled only when opts.proFlag emits. Until then, a click
            // counts as not unlocked and takes the marketing path, not the sub-menu.
            FSharpRef<FSharpOption<bool>> buttonIsProRef = new FSharpRef<FSharpOption<bool>>(null);

            {   var matchValue = button.proParams;
                // proParams is an F# option, so this null check is the None test. The two matches
                // below repeat it.
                if (matchValue != null)
                {   var opts = matchValue.Value;
                    // Keeps the latest proFlag value in buttonIsProRef, so the mouse-up handler
                    // can read it without subscribing at click time.
                    handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>((FSharpFunc<bool, Unit>)(new ButtonIsProSetter(buttonIsProRef)), opts.proFlag));
                }
            }
            // Both branches below assign it, so it is set before proBorders copies it.
            IObservable<bool> isProObservable;
            {   var matchValue = button.proParams;
                if (matchValue != null)
                {   var opts = matchValue.Value;
                    // Emits the negation of proFlag. It is true while the flag is false, and that
                    // value drives the highlight borders.
                    isProObservable = FSharp.Control.Reactive.ObservableModule.map<bool, bool>((FSharpFunc<bool, bool>)BoolNegation.Instance, opts.proFlag);
                }
                else
                {
                    // A button without proParams never gets the highlight. The constant false
                    // stream still gives imageToButton a value to read.
                    isProObservable = new BehaviorSubject<bool>(false);
                }
            }

            // Stays None for buttons without proParams, and imageToButton receives that None
            // unchanged.
            FSharpOption<Tuple<BitmapImage<NativeBitmapImage>, IObservable<bool>, IObservable<bool>, Color, double>> _proObject;
            // Holds the same observable, not a copy. imageToButton receives it inside _proObject
            // as its border stream.
            IObservable<bool> proBorders = isProObservable;

            {   var matchValue = button.proParams;
                if (matchValue != null)
                {   var opts = matchValue.Value;
                    // Bundles the marketing image, the shared showingProMarketing stream, the
                    // border stream and the magenta colour for imageToButton.
                    _proObject = FSharpOption<Tuple<BitmapImage<NativeBitmapImage>, IObservable<bool>, IObservable<bool>, Color, double>>.Some(new Tuple<BitmapImage<NativeBitmapImage>, IObservable<bool>, IObservable<bool>, Color, double>(opts.marketingImage, showingProMarketing, proBorders, UIUtils.UIColors.magenta, 0.0));
                }
                else
                {
                    _proObject = null;
                }
            }

            // Each button gets its own container, fixed to 30 by 30 and anchored top-left. Its
            // place in the row comes only from its left margin.
            Container<Key, NativeBitmapImage> container = createNewContainer<Key, NativeBitmapImage>();

            container.verticalAlignment.OnNext(VerticalAlignment.Top);

            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);

            container.width.OnNext(FSharpOption<double>.Some(30.0));

            container.height.OnNext(FSharpOption<double>.Some(30.0));

            // The left margin is i * 30, the same as the button width, so buttons sit edge to
            // edge. For example, index 3 starts at 90.
            container.margin.OnNext(new Tuple<double, double, double, double>(i * 30.0, 0.0, 0.0, 0.0));

            // The hand cursor covers the whole 30-by-30 area, which is also where the mouse events
            // below are subscribed.
            container.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));

            // Starts empty. Either the custom renderer or imageToButton pushes the real child
            // content into this subject.
            BehaviorSubject<Content<Key, NativeBitmapImage>[]> elements = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(((Content<Key, NativeBitmapImage>[])new Content<Key, NativeBitmapImage>[] { }));

            {
                // renderInfo decides who fills the elements subject and the container's visuals.
                // Only one of the two paths runs for a button.
                var matchValue = button.renderInfo;
                // Any render info that is not Custom is cast to ButtonBitmaps. A third case would
                // throw InvalidCastException here.
                if (matchValue is ButtonRenderInfo<Key, NativeBitmapImage>.Custom)
                {
                    ButtonRenderInfo<Key, NativeBitmapImage>.Custom _custom = (ButtonRenderInfo<Key, NativeBitmapImage>.Custom)matchValue;
                    // A custom renderer receives the container and the elements subject, and fills
                    // both itself.
                    _custom.item.Invoke(new Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>(container, elements, false));
                }
                else
                {
                    var images = ((ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps)matchValue)._buttonStates;
                    // The four state images come from _buttonStates. Selection follows
                    // slideMenu.selectedStream, and hover state is shared through isHovering.
                    UIUtils.imageToButton<Key, NativeBitmapImage>(images.Item1, images.Item2, images.Item3, images.Item4, _proObject, slideMenu.selectedStream, FSharpOption<BehaviorSubject<bool>>.Some(isHovering), handleDis, useHighRes, container, elements);
                }
            }

            // The tooltip element is built once per button, from the same tooltipStream that goes
            // into the container's tooltip tuple.
            Content<Key, NativeBitmapImage> tooltipElement = EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(button.tooltipStream);
            // The tooltip text stream and its rendered element are set together, so the element
            // always shows the stream it was built from.
            container.tooltip.OnNext(FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>.Some(new Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>(button.tooltipStream, tooltipElement)));

            // Mouse-up is where the press takes effect: selection, the slide, and then either the
            // sub-menu or the upgrade prompt.
            handleDis.Invoke(container.mouseUp.Subscribe(new ButtonPressHandler<Key, NativeBitmapImage>(buttonPressed, showMarketingPopup, slideMenu, showProToolMarketingIndexValue, button, buttonIsProRef).Invoke));

            // Mouse-down only forwards the press to buttonPressed, so listeners hear about it
            // before the mouse-up action runs.
            handleDis.Invoke(container.mouseDown.Subscribe(new ButtonPressForwarder<Key, NativeBitmapImage>(buttonPressed, slideMenu).Invoke));

            // Mouse-enter is the only hover event subscribed here. Its handler receives
            // buttonHovered, slideMenu and menuVisible.
            handleDis.Invoke(container.mouseEnter.Subscribe(new ButtonHoverHandler<Key, NativeBitmapImage>(buttonHovered, slideMenu, menuVisible).Invoke));

            {
                var mStack = slideMenu.scrollHandlers;
                // Scroll handlers are optional. When slideMenu.scrollHandlers is None, no wheel
                // subscription is made.
                if (mStack != null)
                {
                    var stack = mStack.Value;
                    // Item1 and Item2 of the scroll handler tuple are passed to MouseWheelHandler
                    // as its push and pop functions, in that order.
                    var pushFn = stack.Item1;
                    var popFn = stack.Item2;
                    handleDis.Invoke(container.mouseWheel.Subscribe(new MouseWheelHandler(pushFn, popFn).Invoke));
                }
            }

            // The grid pairs the container with the live elements subject, so later pushes to
            // elements change what is shown.
            return Content<Key, NativeBitmapImage>.NewGrid(container, elements);
        }
    }

    /// <summary>
    /// Handles an (animate, position) pair by asking AnimateSlideMenu to move the menu to the given
    /// position. The left grid's container is passed as the item and the right grid's as the other.
    /// </summary>
    [Serializable]
    internal sealed class MenuPositionChangeHandler<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, MenuPositionMode>, Unit>
    {
        public SlideMenu<Key, NativeBitmapImage> slideMenu;
        public BehaviorSubject<int> currentValueIndex;
        public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;
        /// <summary>
        /// A mutable ref cell passed by reference, so each holder of it sees values written through
        /// it by any other holder.
        /// </summary>
        public FSharpRef<MenuPositionMode> menuPosModeVar;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid;
        public Container<Key, NativeBitmapImage> translatingButtonsGrid;

        [DebuggerNonUserCode]
        internal MenuPositionChangeHandler(SlideMenu<Key, NativeBitmapImage> slideMenu, BehaviorSubject<int> currentValueIndex, BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue, FSharpRef<MenuPositionMode> menuPosModeVar, Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid, Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid, Container<Key, NativeBitmapImage> translatingButtonsGrid)
        {
            this.slideMenu = slideMenu;
            this.currentValueIndex = currentValueIndex;
            this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
            this.menuPosModeVar = menuPosModeVar;
            this.rightMenuGrid = rightMenuGrid;
            this.leftMenuGrid = leftMenuGrid;
            this.translatingButtonsGrid = translatingButtonsGrid;
        }

        /// <summary>
        /// The animate flag from the tuple is read into a local, but the call below passes its own
        /// literal instead.
        /// </summary>
        public override Unit Invoke(Tuple<bool, MenuPositionMode> tupledArg)
        {
            var animate = tupledArg.Item1;
            var position = tupledArg.Item2;
            var item = leftMenuGrid.Item1;
            var other = rightMenuGrid.Item1;

            // Always passes false for animation, whatever value arrives in the tuple.
            ToolbarButtonUtils.AnimateSlideMenu<Key, NativeBitmapImage>(slideMenu, currentValueIndex, showProToolMarketingIndexValue, menuPosModeVar, false, true, position, false, item, other, translatingButtonsGrid);
            // null is the F# unit value, the only result this closure returns.
            return null;
        }
    }

    /// <summary>
    /// Keeps only true values. Example: Invoke(true) is true and Invoke(false) is false, so on
    /// bools it returns its input unchanged.
    /// </summary>
    [Serializable]
    internal sealed class FilterPredicate : FSharpFunc<bool, bool>
    {
        [DebuggerNonUserCode]
        internal FilterPredicate()
        {
        }

        public override bool Invoke(bool y)
        {
            bool expectedValue = true;
            return expectedValue == y;
        }

        internal static readonly FilterPredicate Instance = new FilterPredicate();
    }

    /// <summary>
    /// Moves the slide menu back to Centre when its trigger emits, with the same captured objects
    /// as MenuPositionChangeHandler.
    /// </summary>
    [Serializable]
    internal sealed class CentreMenuOpenHandler<Key, NativeBitmapImage> : FSharpFunc<Tuple<FSharpOption<int>, FSharpOption<object>>, Unit>
    {
        public SlideMenu<Key, NativeBitmapImage> slideMenu;
        public BehaviorSubject<int> currentValueIndex;
        public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;
        public FSharpRef<MenuPositionMode> menuPosModeVar;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid;
        public Container<Key, NativeBitmapImage> translatingButtonsGrid;

        [DebuggerNonUserCode]
        internal CentreMenuOpenHandler(SlideMenu<Key, NativeBitmapImage> slideMenu, BehaviorSubject<int> currentValueIndex, BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue, FSharpRef<MenuPositionMode> menuPosModeVar, Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid, Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid, Container<Key, NativeBitmapImage> translatingButtonsGrid)
        {
            this.slideMenu = slideMenu;
            this.currentValueIndex = currentValueIndex;
            this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
            this.menuPosModeVar = menuPosModeVar;
            this.rightMenuGrid = rightMenuGrid;
            this.leftMenuGrid = leftMenuGrid;
            this.translatingButtonsGrid = translatingButtonsGrid;
        }

        /// <summary>
        /// The call below does not depend on either option in the tuple, so each emission makes the
        /// same slide request.
        /// </summary>
        public override Unit Invoke(Tuple<FSharpOption<int>, FSharpOption<object>> tupledArg)
        {
            var _arg1 = tupledArg.Item1;
            var _arg2 = tupledArg.Item2;
            var item = leftMenuGrid.Item1;
            var other = rightMenuGrid.Item1;

            // Always targets Centre with animation on, using the current index as it stands.
            ToolbarButtonUtils.AnimateSlideMenu<Key, NativeBitmapImage>(slideMenu, currentValueIndex, showProToolMarketingIndexValue, menuPosModeVar, true, false, MenuPositionMode.Centre, false, item, other, translatingButtonsGrid);
            return null;
        }
    }

    /// <summary>
    /// Stores each flag value in a shared ref cell that other closures can read later.
    /// </summary>
    [Serializable]
    internal sealed class ProStateSetter : FSharpFunc<bool, Unit>
    {
        public FSharpRef<FSharpOption<bool>> buttonIsProRef;

        [DebuggerNonUserCode]
        internal ProStateSetter(FSharpRef<FSharpOption<bool>> buttonIsProRef)
        {
            this.buttonIsProRef = buttonIsProRef;
        }

        public override Unit Invoke(bool p)
        {
            // Overwrites the previous value. After the first call the cell holds Some(true) or
            // Some(false) and this setter never sets it back to None.
            buttonIsProRef.contents = FSharpOption<bool>.Some(p);
            return null;
        }
    }

    /// <summary>
    /// Example: Invoke(true) is false and Invoke(false) is true.
    /// </summary>
    [Serializable]
    internal sealed class NotFilter : FSharpFunc<bool, bool>
    {
        [DebuggerNonUserCode]
        internal NotFilter()
        {
        }

        public override bool Invoke(bool value)
        {
            return !value;
        }

        internal static readonly NotFilter Instance = new NotFilter();
    }

    /// <summary>
    /// Matches options that are structurally equal to the captured x: None equals only None, and
    /// two Some values are compared by F# generic equality of their contents.
    /// </summary>
    [Serializable]
    internal sealed class OptionEqualityFilter : FSharpFunc<FSharpOption<object>, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<object> x;

        [DebuggerNonUserCode]
        internal OptionEqualityFilter(FSharpOption<object> x)
        {
            this.x = x;
        }

        public override bool Invoke(FSharpOption<object> y)
        {
            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<object>>(x, y);
        }
    }

    /// <summary>
    /// Runs a click on a menu row button: it records the button's index, slides the menu to Centre,
    /// and then either toggles the sub-menu or starts the marketing prompt, depending on proParams
    /// and the cached flag.
    /// </summary>
    [Serializable]
    [CompilerGenerated]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class ButtonClickHandler<Key, NativeBitmapImage>
    {
        public SubjectBase<MenuButtons> buttonPressed;
        public FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup;
        public SlideMenu<Key, NativeBitmapImage> slideMenu;
        public BehaviorSubject<int> currentValueIndex;
        public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;
        public FSharpRef<MenuPositionMode> menuPosModeVar;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid;
        public Container<Key, NativeBitmapImage> translatingButtonsGrid;
        public SlideMenu<Key, NativeBitmapImage> menuRow;
        /// <summary>
        /// The button's position in its row. It becomes the new currentValueIndex on each click.
        /// </summary>
        public int Index;
        public Button<Key, NativeBitmapImage> Button2;
        public FSharpRef<FSharpOption<bool>> buttonIsProRef;

        public ButtonClickHandler(SubjectBase<MenuButtons> buttonPressed, FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup, SlideMenu<Key, NativeBitmapImage> slideMenu, BehaviorSubject<int> currentValueIndex, BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue, FSharpRef<MenuPositionMode> menuPosModeVar, Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid, Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid, Container<Key, NativeBitmapImage> translatingButtonsGrid, SlideMenu<Key, NativeBitmapImage> menuRow, int index, Button<Key, NativeBitmapImage> button2, FSharpRef<FSharpOption<bool>> buttonIsProRef)
        {
            this.buttonPressed = buttonPressed;
            this.showMarketingPopup = showMarketingPopup;
            this.slideMenu = slideMenu;
            this.currentValueIndex = currentValueIndex;
            this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
            this.menuPosModeVar = menuPosModeVar;
            this.rightMenuGrid = rightMenuGrid;
            this.leftMenuGrid = leftMenuGrid;
            this.translatingButtonsGrid = translatingButtonsGrid;
            this.menuRow = menuRow;
            this.Index = index;
            this.Button2 = button2;
            this.buttonIsProRef = buttonIsProRef;
        }

        /// <summary>
        /// The mouse arguments are not read. Every click takes the same path, whatever the pointer
        /// position or button.
        /// </summary>
        internal void Invoke(MouseArgs _arg7)
        {
            // Publishes the new index before the slide, so slideMenuToNextButton centres on the
            // button just clicked.
            this.currentValueIndex.OnNext(this.Index);

            {
                var item = leftMenuGrid.Item1;
                var other = rightMenuGrid.Item1;

                // All three bool arguments are true here, while the position-change and
                // centre-open handlers pass other combinations.
                ToolbarButtonUtils.AnimateSlideMenu<Key, NativeBitmapImage>(slideMenu, currentValueIndex, showProToolMarketingIndexValue, menuPosModeVar, true, true, MenuPositionMode.Centre, true, item, other, translatingButtonsGrid);
            }

            {
                // A button without proParams skips the pro check and toggles its sub-menu
                // directly, with no options.
                var matchValue = Button2.proParams;
                if (matchValue != null)
                {
                    var opts = matchValue.Value;
                    {
                        var matchValue2 = buttonIsProRef.contents;
                        // Only a confirmed true opens the sub-menu. Both false and a flag not yet
                        // received lead to twitchButton and the marketing prompt.
                        if (matchValue2 != null && matchValue2.Value)
                        {   ToolbarButtonUtils.toggleSubMenu<Key, NativeBitmapImage>(menuRow, Button2, FSharpOption<object>.None);
                        }
                        else
                        {   ToolbarButtonUtils.twitchButton<Key, NativeBitmapImage>(showMarketingPopup, buttonPressed, slideMenu, showProToolMarketingIndexValue, Button2, opts);
                        }
                    }
                }
                else
                {   ToolbarButtonUtils.toggleSubMenu<Key, NativeBitmapImage>(menuRow, Button2, FSharpOption<object>.None);
                }
            }
        }
    }

    /// <summary>
    /// Forwards a press on a whole menu row as that row's menuType.
    /// </summary>
    [CompilerGenerated]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class MenuRowPressHandler<Key, NativeBitmapImage>
    {
        public SubjectBase<MenuButtons> buttonPressed;
        public SlideMenu<Key, NativeBitmapImage> menuRow;

        public MenuRowPressHandler(SubjectBase<MenuButtons> buttonPressed, SlideMenu<Key, NativeBitmapImage> menuRow)
        {
            this.buttonPressed = buttonPressed;
            this.menuRow = menuRow;
        }

        /// <summary>
        /// The mouse arguments are ignored. Each event sends menuRow.menuType to buttonPressed, so
        /// repeated presses send repeated values.
        /// </summary>
        internal void Invoke(MouseArgs _arg8)
        {
            this.buttonPressed.OnNext(this.menuRow.menuType);
        }
    }

    /// <summary>
    /// Forwards hovering over a menu row as that row's menuType.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [CompilerGenerated]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal sealed class MenuRowHoverHandler<Key, NativeBitmapImage>
    {
        public SubjectBase<MenuButtons> buttonHovered;
        public SlideMenu<Key, NativeBitmapImage> menuRow;

        public MenuRowHoverHandler(SubjectBase<MenuButtons> buttonHovered, SlideMenu<Key, NativeBitmapImage> menuRow)
        {
            this.buttonHovered = buttonHovered;
            this.menuRow = menuRow;
        }

        /// <summary>
        /// As with the press handler, each event sends the same menuType, here to buttonHovered.
        /// </summary>
        internal void Invoke(MouseArgs _arg9)
        {
            this.buttonHovered.OnNext(this.menuRow.menuType);
        }
    }


    [Serializable]
    internal sealed partial class ButtonRowContentFactory<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<int, Button<Key, NativeBitmapImage>, Content<Key, NativeBitmapImage>>
    {
        public SubjectBase<MenuButtons> buttonHovered;
        public SubjectBase<MenuButtons> buttonPressed;
        public FSharpFunc<IDisposable, Unit> handleDis;
        public FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup;
        public IObservable<bool> useHighRes;
        public SlideMenu<Key, NativeBitmapImage> slideMenu;
        /// <summary>
        /// A BehaviorSubject, so a new subscriber gets the latest index at once and then each new
        /// one.
        /// </summary>
        public BehaviorSubject<int> currentValueIndex;
        public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;
        /// <summary>
        /// menuHasProButtons and isBack are value-type bools, so each instance holds its own copy
        /// rather than a shared cell.
        /// </summary>
        public bool menuHasProButtons;
        /// <summary>
        /// The same kind of shared ref cell the menu handlers capture, so position changes made
        /// through it are visible to them.
        /// </summary>
        public FSharpRef<MenuPositionMode> menuPosModeVar;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> rightMenuGrid;
        public Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> leftMenuGrid;
        public Container<Key, NativeBitmapImage> translatingButtonsGrid;
        public SlideMenu<Key, NativeBitmapImage> menuRow;
        public bool isBack;
    }
}

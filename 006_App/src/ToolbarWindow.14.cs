/*
 * Wires the toolbar window's behaviour in one pass when the initializer is invoked. It subscribes
 * handler objects to view-model observables, window observables and mouse events, and builds the
 * color picker, the marketing and advertising popups, the toolbar buttons, four lazily created
 * side windows and the sliding menu. Most derived streams come from a few shared sources: the
 * mapped screenEdgeDist, uiScale, buttonPressed and buttonHovered. Subjects and ref cells created
 * here, such as menuExpanded, canMenuFitRight, sideWindowWidth, openSideWindow and a Guid cell,
 * are passed to more than one handler, and that sharing is how those handlers coordinate. Order
 * matters in places: child lists are emptied before createButtons fills them, and menu entries are
 * paired with menu items by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Color = CrossPlatformUI.Color;
using FSharpObservable = Microsoft.FSharp.Control.ObservableModule;
using MenuColors = System.Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>;
using MenuEntry = System.Tuple<System.Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, System.Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>;
using MouseArgs = CrossPlatformUI.MouseArgs;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Rectangle = CrossPlatformUI.Rectangle;
using ScreenEdge = System.Tuple<int, int, int, int>;
using TextBlock = CrossPlatformUI.TextBlock;
using Utils = EpicPenCommonUtils.Utils;

public static partial class ToolbarWindow
{
    internal sealed partial class ToolbarInitializer<Key, NativeBitmapImage>
    {
        /// <summary>
        /// Takes unit so the initializer can act as an F# function. Everything it needs comes from
        /// the enclosing instance's fields, such as toolsViewModel, toolBarWindow, winPars and
        /// getContainer. It returns nothing and leaves its work behind as live subscriptions.
        /// </summary>
        internal void Invoke(Unit arg)
        {
            // The about-to-quit signal goes to a handler built over the window container, and the
            // visibility flag goes to one built over the toolbar content. Both are subscribed
            // through subscribeOnThread rather than robustSubscribe.
            IDisposable dis_aboutToQuit = Utils.subscribeOnThread<Unit>(new QuitHandler<Key, NativeBitmapImage>(toolBarWindowContainer), toolsViewModel.AboutToQuit);
            IDisposable dis_isWindowVisible = Utils.subscribeOnThread<bool>(new VisibilityHandler<Key, NativeBitmapImage>(toolbarContent), isWindowVisible);

            // Each mouse-up on the window container is first turned into unit by MouseUpToUnit and
            // then passed to the notifier, which holds the view model's ToolbarClicked stream.
            FSharpFunc<Unit, Unit> notifyToolbarClicked = new ToolbarClickedNotifier(toolsViewModel.ToolbarClicked);
            CommonExtensions.AddToObservable<MouseArgs>(toolBarWindowContainer.mouseUp, new ToolbarMouseUpHandler(MouseUpToUnit.Instance, notifyToolbarClicked));

            // Delay defers building the startup workflow until it starts. StartImmediate runs it
            // on the calling thread up to its first asynchronous wait, so its synchronous part
            // completes before the next line. The null argument is None for the optional
            // cancellation token.
            FSharpAsyncBuilder asyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            FSharpAsync<Unit> startupAsync = asyncBuilder.Delay<Unit>(new StartupWorkflow<Key, NativeBitmapImage>(toolBarWindow, toolbarContent, asyncBuilder));
            FSharpAsync.StartImmediate(startupAsync, null);

            // These curried lookups by element name are used by most of the wiring below.
            // findContainer and findChildren wrap getContainer and getChildren. setImage takes a
            // name and then a bitmap, as in setImage "logoImage" followed by Images.Logo().
            FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> findContainer = new ContainerLookup<Key, NativeBitmapImage>(getContainer);
            FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> findChildren = new ChildrenLookup<Key, NativeBitmapImage>(getChildren);
            FSharpFunc<string, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, Unit>> setImage = new ImageSetter<Key, NativeBitmapImage>(getContent);

            // combineLatest emits only after both InkVisible and WhiteboardMode have produced a
            // value, then again on every change of either. InkVisibilityMapper reduces each pair
            // to one bool. distinctUntilChanged drops repeats, so a mode change that yields true
            // after an earlier true does not reach the handler.
            IObservable<Tuple<bool, ViewModel.WhiteboardMode>> inkVisibleAndMode = ObservableModule.combineLatest<bool, ViewModel.WhiteboardMode>(toolsViewModel.InkVisible, toolsViewModel.WhiteboardMode);
            IObservable<bool> inkVisibleState = ObservableModule.distinctUntilChanged<bool>(ObservableModule.map<Tuple<bool, ViewModel.WhiteboardMode>, bool>(InkVisibilityMapper.Instance, inkVisibleAndMode));
            IDisposable dis_WhiteboardModeInkVisible = Utils.robustSubscribe<bool>(new InkVisibilityHandler<Key, NativeBitmapImage>(Images, getContainer, setImage), inkVisibleState);

            // External mouse-up events go to a handler that is given the same buttonPressed and
            // buttonHovered subjects the buttons, popups and side windows below also receive.
            IDisposable dis_mouseUp = Utils.subscribeOnThread<Unit>(new ExternalMouseUpHandler<Key>(toolsViewModel, toolBarWindow, buttonPressed, buttonHovered), mouseUpExt);

            // Each closed signal is turned into unit by ClosedToUnit before reaching hideToolbar,
            // and this subscription is passed to handleDis.
            IDisposable dis_closed = Utils.robustSubscribe<Unit>(new ClosedHandler(ClosedToUnit.Instance, hideToolbar), toolBarWindow.closed);
            handleDis.Invoke(dis_closed);

            // onRootMouseDown is chosen once by the branches below and used only at the rootGrid
            // mouse-down subscription further down, so every branch must assign it.
            FSharpFunc<Unit, Unit> onRootMouseDown;
            if (!winPars.isInstaller)
            {
                // The start-up position is read once from the subject's current value, and a null
                // option is None. For Some (100, 200) the window receives left 100.0 and top
                // 200.0.
                FSharpOption<Tuple<int, int>> startUpPosition = toolsViewModel.StartUpPosition.Value;
                if (startUpPosition != null)
                {
                    toolBarWindow.left.OnNext((double)startUpPosition.Value.Item1);
                    toolBarWindow.top.OnNext((double)startUpPosition.Value.Item2);
                    onRootMouseDown = RootMouseDownNoOp.Instance;
                }
                else
                {
                    // With no stored position nothing is pushed into left or top, and a different
                    // root mouse-down action is used.
                    onRootMouseDown = RootMouseDownNoPosition.Instance;
                }
            }
            else
            {
                // In installer mode the raw toolBarWindow.screenEdgeDist is filtered. The
                // predicate is built from an equality test against the tuple (0, 0, 0, 0) combined
                // with a negation, and the handler receives the values that pass.
                ScreenEdge screenEdgeNoErr = new ScreenEdge(0, 0, 0, 0);
                FSharpFunc<ScreenEdge, bool> predicate = new ScreenEdgeFilter(new ScreenEdgeEquals(screenEdgeNoErr), BoolNegation.Instance);
                IObservable<ScreenEdge> knownScreenEdge = ObservableModule.filter<ScreenEdge>(predicate, toolBarWindow.screenEdgeDist);
                IDisposable dis_screenEdge = Utils.robustSubscribe<ScreenEdge>(new ScreenEdgeHandler<Key>(toolBarWindow), knownScreenEdge);
                handleDis.Invoke(dis_screenEdge);
                // The root mouse-down action is given this same screen-edge subscription, which is
                // also passed to handleDis above.
                onRootMouseDown = new ScreenEdgeDisposer(dis_screenEdge);
            }

            // Screenshot save requests carry a callback that takes a FileStream. Their handler
            // gets winPars, the view model and makeTopMost, while completed pen strokes go to a
            // handler over the window.
            IDisposable dis_getScreenShotSaveStream = Utils.subscribeOnThread<FSharpFunc<FileStream, Unit>>(new ScreenShotSaveHandler<Key, NativeBitmapImage>(winPars, toolsViewModel, makeTopMost), toolsViewModel.getScreenShotSaveStream);
            handleDis.Invoke(dis_getScreenShotSaveStream);
            IDisposable dis_penStrokeCompleted = Utils.subscribeOnThread<Unit>(new PenStrokeHandler<Key>(toolBarWindow), toolsViewModel.PenStrokeCompleted);
            handleDis.Invoke(dis_penStrokeCompleted);

            // setText takes an element name and then a string, and getTextBlock returns the
            // TextBlock for a name. The six menu text block names are listed in menu order: About,
            // Help, Settings, Upgrade, Activate Pro, Quit. The same list drives the width
            // calculation and the placement handler below.
            FSharpFunc<string, FSharpFunc<string, Unit>> setText = new TextSetter<Key, NativeBitmapImage>(getContent);
            FSharpFunc<string, TextBlock> getTextBlock = new TextBlockLookup<Key, NativeBitmapImage>(getContent);
            FSharpList<string> menuTextBlocks = FSharpList<string>.Cons("menuAboutTextBlock", FSharpList<string>.Cons("menuHelpTextBlock", FSharpList<string>.Cons("menuSettingsTextBlock", FSharpList<string>.Cons("menuUpgradeTextBlock", FSharpList<string>.Cons("menuActivateProTextBlock", FSharpList<string>.Cons("menuQuitTextBlock", FSharpList<string>.Empty))))));
            // Each name is set up once through the same function, which also receives handleDis
            // and getTextBlock.
            FSharpFunc<string, Unit> setUpMenuTextBlock = new MenuTextBlockSetup<Key, NativeBitmapImage>(getContainer, handleDis, getTextBlock);
            foreach (string key in menuTextBlocks)
            {
                setUpMenuTextBlock.Invoke(key);
            }

            // One width stream is built per menu text block. combineLatestSeq emits only after all
            // six have produced a width, then passes a list of the latest six values to
            // MenuWidthAggregate, which turns it into a single number.
            IEnumerable<IObservable<double>> menuItemWidths = SeqModule.Map<string, IObservable<double>>(new MenuItemWidth<Key, NativeBitmapImage>(getContainer), menuTextBlocks);
            IObservable<double> menuWidth = ObservableModule.map<IList<double>, double>(MenuWidthAggregate.Instance, ObservableModule.combineLatestSeq<double>(menuItemWidths));
            // addMargins composes MenuWidthMargin with 12.0 and MenuWidthPadding with 20.0.
            // MenuGridWidthMapper then wraps the result as an option, and the handler passes that
            // option to the setter.
            FSharpFunc<double, double> addMargins = new MenuWidthComposer(new MenuWidthMargin(12.0), new MenuWidthPadding(20.0));
            FSharpFunc<double, FSharpOption<double>> toMenuGridWidth = new MenuGridWidthMapper(addMargins, MenuWidthToOption.Instance);
            // getContainer is called once here, so the setter holds the width subject of
            // slidingMenuGrid as it exists at this point.
            FSharpFunc<FSharpOption<double>, Unit> setMenuGridWidth = new MenuGridWidthSetter(getContainer.Invoke("slidingMenuGrid").width);
            IDisposable dis_menuWidth = Utils.robustSubscribe<double>(new MenuWidthHandler(toMenuGridWidth, setMenuGridWidth), menuWidth);
            handleDis.Invoke(dis_menuWidth);

            // The view model's Lang is subscribed through langSubscribe with a handler holding
            // only setText, so it can address text only by element name.
            IDisposable dis_toolbarLang = UIUtils.langSubscribe(new ToolbarLangHandler(setText), toolsViewModel.Lang);
            handleDis.Invoke(dis_toolbarLang);

            // From here on most consumers use this mapped stream. The installer filter above and
            // RawScreenEdgeHandler near the end read toolBarWindow.screenEdgeDist directly.
            IObservable<ScreenEdge> screenEdgeDist = ObservableModule.map<ScreenEdge, ScreenEdge>(ScreenEdgeMapper.Instance, toolBarWindow.screenEdgeDist);
            BehaviorSubject<double> uiScale = toolBarWindow.uiScale;
            // isUiScaled is derived from uiScale by UiScaleMapper and is passed only to the
            // upgrade and about side window parameters.
            IObservable<bool> isUiScaled = ObservableModule.map<double, bool>(UiScaleMapper.Instance, uiScale);
            // uiScale is a BehaviorSubject and replays its current value, so this pair emits as
            // soon as the mapped screen edge first emits, then on every change of either.
            IObservable<Tuple<double, ScreenEdge>> scaleAndScreenEdge = ObservableModule.combineLatest<double, ScreenEdge>(uiScale, screenEdgeDist);
            IDisposable dis_screenfitup = Utils.robustSubscribe<Tuple<double, ScreenEdge>>(new ScreenFitHandler(setText), scaleAndScreenEdge);

            // Two debug border ids are each passed through the same setup function, which holds
            // winPars and getContainer.
            FSharpList<string> ids = FSharpList<string>.Cons("debugTextBlockBorder1", FSharpList<string>.Cons("debugTextBlockBorder2", FSharpList<string>.Empty));
            FSharpFunc<string, Unit> setUpDebugBorder = new DebugBorderSetup<Key, NativeBitmapImage>(winPars, getContainer);
            foreach (string key in ids)
            {
                setUpDebugBorder.Invoke(key);
            }

            // A fixed safe-region rectangle is pushed into the window. Then ScreenLayoutChanged is
            // signalled with null, which is unit in F#, so the layout-change signal follows the
            // new region.
            toolBarWindow.safeRegion.OnNext(FSharpOption<Rectangle>.Some(new Rectangle(540.0, 40.0, 30.0, 80.0)));
            toolsViewModel.ScreenLayoutChanged.OnNext(null);

            // The left and top pair emits only after both have a value; for left 100.0 and top
            // 200.0 the handler gets (100.0, 200.0). FSharpObservable.Add subscribes without
            // returning an IDisposable, so this subscription cannot be removed here.
            IObservable<Tuple<double, double>> windowLocation = ObservableModule.combineLatest<double, double>(toolBarWindow.left, toolBarWindow.top);
            FSharpObservable.Add<Tuple<double, double>>(new DimensionsHandler(toolsViewModel), windowLocation);
            // WindowPosition carries optional integer pairs and is subscribed with a singleton
            // handler that holds no arguments from this method.
            IDisposable dis_windowPosition = Utils.robustSubscribe<FSharpOption<Tuple<int, int>>>(WindowPositionHandler.Instance, toolsViewModel.WindowPosition);

            // Menu placement needs both the mapped screen edge and the combined menu width, so
            // nothing emits until both have. distinctUntilChanged compares the tuples by value: a
            // new width with the same flag still passes, but an identical pair is dropped.
            IObservable<Tuple<ScreenEdge, double>> screenEdgeAndMenuWidth = ObservableModule.combineLatest<ScreenEdge, double>(screenEdgeDist, menuWidth);
            IObservable<Tuple<bool, double>> menuPlacement = ObservableModule.distinctUntilChanged<Tuple<bool, double>>(ObservableModule.map<Tuple<ScreenEdge, double>, Tuple<bool, double>>(MenuPlacementMapper.Instance, screenEdgeAndMenuWidth));
            // mapOnThread is applied to the placement stream before subscribing. The handler also
            // gets getContainer, handleDis, findContainer and the menu text block names.
            IDisposable dis_isFromTopIsShown = Utils.robustSubscribe<Tuple<bool, double>>(new MenuPlacementHandler<Key, NativeBitmapImage>(getContainer, handleDis, findContainer, menuTextBlocks), Utils.mapOnThread<Tuple<bool, double>>(menuPlacement));
            handleDis.Invoke(dis_isFromTopIsShown);

            // The layout subject starts with fixed values. It is handed both to createColorPicker,
            // through its parameters, and later to ProColorsHandler, so both work on the same
            // subject.
            BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams> colorPickerLayout = new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(new ColorPickerControl.ColorPickerLayoutParams(576.0, 590.0, 150.0));
            IObservable<Tuple<bool, ScreenEdge>> proAndScreenEdge = ObservableModule.combineLatest<bool, ScreenEdge>(toolsViewModel.isPro, screenEdgeDist);
            // colorPickerMode is computed from the Pro flag and the mapped screen edge, then
            // passed through mapOnThread. The same stream feeds ColorPickerModeHandler and the
            // picker's own parameters.
            IObservable<bool> colorPickerMode = Utils.mapOnThread<bool>(ObservableModule.map<Tuple<bool, ScreenEdge>, bool>(ColorPickerModeMapper.Instance, proAndScreenEdge));
            FSharpObservable.Add<bool>(new ColorPickerModeHandler<Key, NativeBitmapImage>(findContainer), colorPickerMode);
            // The optional double subject given to the picker starts as None.
            ColorPickerControl.CreateColorPickerParams createColorPickerParams = new ColorPickerControl.CreateColorPickerParams(colorPickerLayout, new BehaviorSubject<FSharpOption<double>>(null), colorPickerMode, toolsViewModel.isPro);
            // Picked colors go through ColorConverter and then CurrentColorSetter into the view
            // model's CurrentColor, which also feeds CurrentColorHandler below. The callback is
            // passed inside a ref cell.
            FSharpFunc<Color, Unit> onColorPicked = new ColorPickedHandler(ColorConverter.Instance, new CurrentColorSetter(toolsViewModel.CurrentColor));
            ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> colorPicker = ColorPickerControl.createColorPicker<Key, NativeBitmapImage>(createColorPickerParams, Operators.Ref<FSharpFunc<Color, Unit>>(onColorPicked));
            // The picker's content becomes a child of the toolbar content's colorPickerContainer.
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(toolbarContent.colorPickerContainer, colorPicker.colorPickerContent);

            // Only presses that match ColorPickerButton and also pass ColorPickerButtonCondition
            // are turned into unit and passed to the picker's hideAction.
            FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> colorPickerButtonFilter = new ColorPickerButtonFilter(new ColorPickerButtonMatch(ToolbarButtonUtils.MenuButtons.ColorPickerButton), ColorPickerButtonCondition.Instance);
            IObservable<ToolbarButtonUtils.MenuButtons> colorPickerButtons = ObservableModule.filter<ToolbarButtonUtils.MenuButtons>(colorPickerButtonFilter, buttonPressed);
            IDisposable dis_fromButton = Utils.robustSubscribe<ToolbarButtonUtils.MenuButtons>(new ColorPickerButtonHandler(ColorPickerButtonToUnit.Instance, colorPicker.hideAction), colorPickerButtons);
            FSharpObservable.Add<ViewModel.Color>(new CurrentColorHandler<Key, NativeBitmapImage>(findContainer), toolsViewModel.CurrentColor);

            // With shadow support the three shadow elements get their images; without it those
            // same three containers are hidden. The lookups are by exact name, including the
            // capitalised "BottomShadow".
            if (winPars.supportsShadows)
            {
                setImage.Invoke("topShadow").Invoke(Images.ShadowTop());
                setImage.Invoke("BottomShadow").Invoke(Images.ShadowBottom());
                setImage.Invoke("middleShadow").Invoke(Images.ShadowMiddle());
            }
            else
            {
                findContainer.Invoke("topShadow").visible.OnNext(false);
                findContainer.Invoke("BottomShadow").visible.OnNext(false);
                findContainer.Invoke("middleShadow").visible.OnNext(false);
            }

            // expandedColors drives a handler holding the view model and findContainer.
            IDisposable dis_expandedColors = Utils.subscribeOnThread<bool>(new ExpandedColorsHandler<Key, NativeBitmapImage>(toolsViewModel, findContainer), toolsViewModel.expandedColors);
            setImage.Invoke("logoImage").Invoke(Images.Logo());
            // The logo ellipse is flagged to drag the window on mouse down.
            findContainer.Invoke("logoEllipse").dragWindowOnMouseDown.OnNext(true);
            // Root-grid mouse-down events use the onRootMouseDown action chosen in the start-up
            // position or installer branch above.
            IDisposable dis_mouseDown = Utils.robustSubscribe<MouseArgs>(new RootMouseDownHandler(onRootMouseDown), findContainer.Invoke("rootGrid").mouseDown);
            handleDis.Invoke(dis_mouseDown);

            // Each margin subject is fed its own current Value again, so every existing subscriber
            // receives that margin once more.
            BehaviorSubject<Tuple<double, double, double, double>> rollOutMargin = findContainer.Invoke("rollOutContainer1").margin;
            rollOutMargin.OnNext(findContainer.Invoke("rollOutContainer1").margin.Value);
            BehaviorSubject<Tuple<double, double, double, double>> menuGridMargin = findContainer.Invoke("menuGrid").margin;
            menuGridMargin.OnNext(findContainer.Invoke("menuGrid").margin.Value);

            // The eye image's button-state subject is combined with InkVisible, which is passed
            // through mapOnThread and DistinctUntilChanged. The handler receives Images and
            // setImage and starts once both sources have emitted.
            BehaviorSubject<UIUtils.ButtonState> eyeImageButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(findContainer.Invoke("eyeImage"));
            IObservable<bool> inkVisibleOnThread = Utils.mapOnThread<bool>(toolsViewModel.InkVisible);
            IObservable<Tuple<UIUtils.ButtonState, bool>> eyeImageState = ObservableModule.combineLatest<UIUtils.ButtonState, bool>(eyeImageButtonState, System.Reactive.Linq.Observable.DistinctUntilChanged<bool>(inkVisibleOnThread));
            IDisposable dis_eyeImageState = Utils.robustSubscribe<Tuple<UIUtils.ButtonState, bool>>(new EyeImageStateHandler<NativeBitmapImage>(Images, setImage), eyeImageState);
            handleDis.Invoke(dis_eyeImageState);
            // Up, down and enter events on eyeImage are subscribed directly with Subscribe and an
            // Action. The down handler holds buttonPressed and the enter handler holds
            // buttonHovered.
            IDisposable dis_eyeImageMouseUp = findContainer.Invoke("eyeImage").mouseUp.Subscribe(new Action<MouseArgs>(new EyeImageMouseUpHandler(toolsViewModel).Invoke));
            handleDis.Invoke(dis_eyeImageMouseUp);
            IDisposable dis_eyeImageMouseDown = findContainer.Invoke("eyeImage").mouseDown.Subscribe(new Action<MouseArgs>(new EyeImageMouseDownHandler(buttonPressed).Invoke));
            handleDis.Invoke(dis_eyeImageMouseDown);
            IDisposable dis_eyeImageMouseEnter = findContainer.Invoke("eyeImage").mouseEnter.Subscribe(new Action<MouseArgs>(new EyeImageMouseEnterHandler(buttonHovered).Invoke));
            handleDis.Invoke(dis_eyeImageMouseEnter);

            // hotkeyToString turns a key, a list of keys and a flag into a string using winPars.
            // It is reused for this tooltip, for createButtons and for the settings side window.
            FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotkeyToString = new HotkeyFormatter<Key, NativeBitmapImage>(winPars);
            // The tooltip stream is built from the ink-visible tooltip text and the
            // InkVisibleHotkey subject. The same stream is stored in the tuple and also used to
            // build the tooltip element.
            IObservable<Tuple<string, FSharpOption<string>>> inkVisibleTooltip = ToolbarButtonUtils.createTooltipObv<Key>(toolsViewModel, winPars.settingsViewModel, hotkeyToString, UIStrings.Strings.tooltips_inkvisible, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>.Some(winPars.settingsViewModel.InkVisibleHotkey));
            Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>> tooltip = new Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>(inkVisibleTooltip, CrossPlatformUI.EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(inkVisibleTooltip));
            findContainer.Invoke("eyeImage").tooltip.OnNext(FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>>.Some(tooltip));

            // The Guid ref cell is shared by InkVisibleDownHandler and InkVisibleChangedHandler,
            // so a Guid stored into it by one is the value the other reads.
            FSharpRef<Guid> subscription = Operators.Ref<Guid>(Guid.NewGuid());
            // Both top margins are read once here. The handlers receive these numbers rather than
            // the margin subjects, so later margin changes do not reach them.
            double translatingGridTop = findContainer.Invoke("translatingGrid1").margin.Value.Item2;
            double translatingShadowGridTop = findContainer.Invoke("translatingShawdowGrid").margin.Value.Item2;
            // This is a second mouse-down subscription on eyeImage, with a handler holding the
            // view model, alongside the one holding buttonPressed above.
            IDisposable dis_eyeImageMouseDownIgnore = findContainer.Invoke("eyeImage").mouseDown.Subscribe(new Action<MouseArgs>(new EyeImageMouseDownInkHandler(toolsViewModel).Invoke));
            handleDis.Invoke(dis_eyeImageMouseDownIgnore);
            IDisposable dis_inkVisibleDown = Utils.robustSubscribe<Unit>(new InkVisibleDownHandler<Key, NativeBitmapImage>(isDocked, toolsViewModel, toolBarWindow, findContainer, subscription, translatingGridTop, translatingShadowGridTop), toolsViewModel.InkVisibleDown);
            // skip drops the first InkVisible value, and distinctUntilChanged drops repeats. For
            // the values true, false, false, true, the handler sees false and then true, on the
            // thread chosen by mapOnThread.
            IObservable<bool> inkVisibleChanges = Utils.mapOnThread<bool>(ObservableModule.distinctUntilChanged<bool>(ObservableModule.skip<bool>(1, toolsViewModel.InkVisible)));
            IDisposable dis_inkVisibleChanged = Utils.robustSubscribe<bool>(new InkVisibleChangedHandler<Key, NativeBitmapImage>(isDocked, toolsViewModel, findContainer, subscription, translatingGridTop, translatingShadowGridTop), inkVisibleChanges);
            handleDis.Invoke(dis_inkVisibleChanged);

            // menuExpanded starts false. upgradeRequested is a broadcast subject that the
            // marketing popup, settings and about side windows are built over, and
            // UpgradeRequestedHandler listens to it.
            BehaviorSubject<bool> menuExpanded = new BehaviorSubject<bool>(false);
            Subject<Unit> upgradeRequested = global::FSharp.Control.Reactive.Subject<Unit>.broadcast;
            // subscriptions accumulates IDisposables through addSubscription, which is passed to
            // createButtons and used for the Pro-colors and menu-expanded subscriptions.
            FSharpRef<FSharpList<IDisposable>> subscriptions = Operators.Ref<FSharpList<IDisposable>>(ListModule.Empty<IDisposable>());
            FSharpFunc<IDisposable, Unit> addSubscription = new SubscriptionCollector(subscriptions);

            // The Pro flag and expandedColors are combined, and the handler holds the view model,
            // findContainer and the color picker layout subject.
            IObservable<Tuple<bool, bool>> proAndExpandedColors = ObservableModule.combineLatest<bool, bool>(toolsViewModel.isPro, toolsViewModel.expandedColors);
            addSubscription.Invoke(Utils.subscribeOnThread<Tuple<bool, bool>>(new ProColorsHandler<Key, NativeBitmapImage>(toolsViewModel, findContainer, colorPickerLayout), proAndExpandedColors));
            // These three child lists are set to empty arrays before createButtons receives the
            // same subjects further down.
            findChildren.Invoke("translatingGrid1Children").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            findChildren.Invoke("leftMenuGrid").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            findChildren.Invoke("rightMenuGrid").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

            // Marketing popup visibility is derived from the mapped screen edge by its own mapper
            // and passed through mapOnThread.
            IObservable<bool> marketingPopupVisibility = Utils.mapOnThread<bool>(ObservableModule.map<ScreenEdge, bool>(MarketingPopupVisibilityMapper.Instance, screenEdgeDist));
            // The marketing popup's upgrade callback is built over upgradeRequested, and its hover
            // callback over buttonHovered.
            PopupCommon.CreateProToolMarketingPopupParams<Key> marketingPopupParams = new PopupCommon.CreateProToolMarketingPopupParams<Key>(marketingPopupVisibility, toolsViewModel.isPro, toolsViewModel.Lang, new MarketingUpgradeHandler(upgradeRequested), uiScale, new MarketingHoverHandler(buttonHovered), winPars.openUrl, toolBarWindow);
            PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage> marketingPopup = ProToolMarketingPopoupCrossPlatform.createCreateProToolMarketingPopup<NativeBitmapImage, Key>(marketingPopupParams);
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(findChildren.Invoke("rootGrid"), marketingPopup.popupContent);
            // The popup's show handler is wrapped as onProButton for createButtons, and its hide
            // handler is used further down.
            FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup = marketingPopup.showHandler;
            FSharpFunc<Unit, Unit> hideMarketingPopup = marketingPopup.hideHandler;
            FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> onProButton = new ProButtonHandler<NativeBitmapImage>(showMarketingPopup);

            IObservable<bool> advertisingVisibility = Utils.mapOnThread<bool>(ObservableModule.map<ScreenEdge, bool>(AdvertisingVisibilityMapper.Instance, screenEdgeDist));
            // The advertising cache path is winPars.dataFolder combined with "advertisingCache".
            // The press and hover callbacks are built over buttonPressed and buttonHovered.
            PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> advertisingParams = new PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>(advertisingVisibility, toolsViewModel.isPro, toolsViewModel.Lang, winPars.advertisingConfig, uiScale, Path.Combine(winPars.dataFolder, "advertisingCache"), new AdvertisingPressHandler(buttonPressed), new AdvertisingHoverHandler(buttonHovered), new AdvertisingLinkHandler<Key, NativeBitmapImage>(winPars), winPars.openUrl, toolBarWindow);
            PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage> advertisingPopup = AdvertisingPopupCrossPlatform.createAdvertisingPopup<Key, NativeBitmapImage>(advertisingParams);
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(findChildren.Invoke("advertisingGridContainer"), advertisingPopup.popupContent);
            // Only presses that match Advertising and pass AdvertisingButtonCondition reach the
            // advertising hide handler. By contrast, every buttonPressed value reaches the
            // marketing popup's hide handler.
            FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> advertisingButtonFilter = new AdvertisingButtonFilter(new AdvertisingButtonMatch(ToolbarButtonUtils.MenuButtons.Advertising), AdvertisingButtonCondition.Instance);
            IObservable<ToolbarButtonUtils.MenuButtons> advertisingButtons = ObservableModule.filter<ToolbarButtonUtils.MenuButtons>(advertisingButtonFilter, buttonPressed);
            IDisposable dis_advertisingButton = Utils.robustSubscribe<ToolbarButtonUtils.MenuButtons>(new AdvertisingButtonHandler(AdvertisingButtonToUnit.Instance, advertisingPopup.hideHandler), advertisingButtons);
            IDisposable dis_hideMarketingPopup = Utils.robustSubscribe<ToolbarButtonUtils.MenuButtons>(new MarketingPopupButtonHandler(MarketingPopupButtonToUnit.Instance, hideMarketingPopup), buttonPressed);

            // createButtons fills the three child subjects emptied above. It also receives the
            // mapped screen edge, the hover and press streams, addSubscription, onProButton, the
            // color picker, a setter over menuExpanded and hotkeyToString.
            ToolbarButtons.createButtons<Key, NativeBitmapImage>(findChildren.Invoke("translatingGrid1Children"), findChildren.Invoke("leftMenuGrid"), findChildren.Invoke("rightMenuGrid"), toolsViewModel, winPars.settingsViewModel, screenEdgeDist, buttonHovered, buttonPressed, addSubscription, onProButton, true, new BehaviorSubject<bool>(true), colorPicker, new MenuExpandedSetter(menuExpanded), Images, winPars.buttonOptions, hotkeyToString, toolsViewModel.previewFeatures);

            // Button presses and menuExpanded are each subscribed, and both subscriptions are
            // stored through addSubscription.
            addSubscription.Invoke(Utils.robustSubscribe<ToolbarButtonUtils.MenuButtons>(new MenuExpandedButtonHandler(menuExpanded), buttonPressed));
            addSubscription.Invoke(Utils.robustSubscribe<bool>(new MenuExpandedHandler<Key, NativeBitmapImage>(findContainer), menuExpanded));

            // The mapped and raw screen-edge streams each get a singleton handler, and both
            // subscriptions are passed to handleDis.
            IDisposable dis_mappedScreenEdge = Utils.robustSubscribe<ScreenEdge>(MappedScreenEdgeHandler.Instance, screenEdgeDist);
            handleDis.Invoke(dis_mappedScreenEdge);
            IDisposable dis_rawScreenEdge = Utils.robustSubscribe<ScreenEdge>(RawScreenEdgeHandler.Instance, toolBarWindow.screenEdgeDist);
            handleDis.Invoke(dis_rawScreenEdge);
            // The closed signal also drives DisposeOnClosed, which holds disposables.
            IDisposable dis_disposeOnClosed = Utils.robustSubscribe<Unit>(new DisposeOnClosed(disposables), toolBarWindow.closed);
            handleDis.Invoke(dis_disposeOnClosed);

            // sideWindowWidth starts at 0.0 and canMenuFitRight at true. MenuFitMapper computes
            // the fit from the mapped screen edge and the side window width, and
            // distinctUntilChanged passes only changes on to canMenuFitRight.
            BehaviorSubject<double> sideWindowWidth = new BehaviorSubject<double>(0.0);
            BehaviorSubject<bool> canMenuFitRight = new BehaviorSubject<bool>(true);
            IObservable<Tuple<ScreenEdge, double>> screenEdgeAndSideWindow = ObservableModule.combineLatest<ScreenEdge, double>(screenEdgeDist, sideWindowWidth);
            IObservable<bool> menuFitsRight = ObservableModule.distinctUntilChanged<bool>(ObservableModule.map<Tuple<ScreenEdge, double>, bool>(MenuFitMapper.Instance, screenEdgeAndSideWindow));
            IDisposable dis_menuFitsRight = Utils.robustSubscribe<bool>(new CanMenuFitRightSetter(canMenuFitRight), menuFitsRight);
            handleDis.Invoke(dis_menuFitsRight);

            // The tracker's ref cell starts at true, matching canMenuFitRight's initial value.
            FSharpRef<bool> lastCanMenuFitRight = Operators.Ref<bool>(true);
            IDisposable dis_canMenuFitRight = Utils.robustSubscribe<bool>(new CanMenuFitRightTracker(lastCanMenuFitRight), canMenuFitRight);
            // Both inputs are BehaviorSubjects, so the side-window layout handler gets (0.0, true)
            // right away and then each later combination.
            IObservable<Tuple<double, bool>> sideWindowLayout = ObservableModule.combineLatest<double, bool>(sideWindowWidth, canMenuFitRight);
            IDisposable dis_sideWindowLayout = Utils.robustSubscribe<Tuple<double, bool>>(new SideWindowLayoutHandler<Key, NativeBitmapImage>(findContainer), sideWindowLayout);
            // The format yields text such as "canMenuFitRight: true". It is passed to DebugLogger
            // for each value, starting with the initial true that the subject replays on
            // subscribe.
            FSharpFunc<bool, string> formatCanMenuFitRight = ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<bool, string>>(new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("canMenuFitRight: %b"));
            FSharpFunc<bool, Unit> logCanMenuFitRight = new CanMenuFitRightLogger(new CanMenuFitRightFormatter(formatCanMenuFitRight), DebugLogger.Instance);
            IDisposable dis_logCanMenuFitRight = Utils.robustSubscribe<bool>(logCanMenuFitRight, canMenuFitRight);

            // Two handlers listen to the same windowContainer mouseEnter stream, and both hold
            // buttonHovered.
            IDisposable dis_windowContainerEnter = Utils.robustSubscribe<MouseArgs>(new WindowContainerEnterHandler(buttonHovered), findContainer.Invoke("windowContainer").mouseEnter);
            IDisposable dis_windowContainerHover = Utils.robustSubscribe<MouseArgs>(new WindowContainerHoverHandler(buttonHovered), findContainer.Invoke("windowContainer").mouseEnter);
            handleDis.Invoke(dis_windowContainerHover);

            // openSideWindow starts as None, written as null. SideWindowOpener and
            // SideWindowCloser both hold it.
            FSharpRef<FSharpOption<SideWindows.ISideWindow<Key, NativeBitmapImage>>> openSideWindow = Operators.Ref<FSharpOption<SideWindows.ISideWindow<Key, NativeBitmapImage>>>(null);

            // Each side window's parameters are built now, but Lazy defers creating the window
            // until its Value is first read.
            SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> settingsParams = new SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage>(winPars.settingsViewModel, winPars.toolsViewModel, hotkeyToString, winPars.keyToString, toolsViewModel.Lang, toolsViewModel.SystemLang, toolsViewModel.isPro, canMenuFitRight, uiScale, true, winPars.loadImage, winPars.supportsShadows, winPars.availableKeys, winPars.pickFolder, toolBarWindow, winPars.osType, winPars.settingsFlag, toolsViewModel.previewFeatures, new SettingsUpgradeHandler(upgradeRequested), winPars.isStoreVersion);
            Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsSideWindow = LazyExtensions.Create<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>>(new SettingsSideWindowFactory<Key, NativeBitmapImage>(settingsParams));

            SideWindows.CreateHelpSideWindowParam helpParams = new SideWindows.CreateHelpSideWindowParam(toolsViewModel.Lang, canMenuFitRight, winPars.supportsShadows, winPars.openUrl);
            Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpSideWindow = LazyExtensions.Create<SideWindows.HelpSideWindow<Key, NativeBitmapImage>>(new HelpSideWindowFactory<Key, NativeBitmapImage>(helpParams));

            SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage> upgradeParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeViewModel, toolsViewModel.Lang, canMenuFitRight, uiScale, isUiScaled, Images, winPars.supportsShadows, winPars.openUrl, toolBarWindow, winPars.isStoreVersion, winPars.upgradeCallback, winPars.activateCallback, SideWindows.UpgradeSideWindowMode.Normal, toolsViewModel.previewFeatures, UpgradeSideWindowNoOp.Instance);
            Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeSideWindow = LazyExtensions.Create<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>>(new UpgradeSideWindowFactory<Key, NativeBitmapImage>(upgradeParams));

            SideWindows.CreateAboutSideWindowParam<NativeBitmapImage> aboutParams = new SideWindows.CreateAboutSideWindowParam<NativeBitmapImage>(winPars.aboutViewModel, toolsViewModel.Lang, canMenuFitRight, isUiScaled, new AboutUpgradeHandler(upgradeRequested), winPars.loadImage, winPars.supportsShadows, winPars.openUrl, new AboutDispatcher(toolBarWindow.dispatch), winPars.aboutInfo);
            Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutSideWindow = LazyExtensions.Create<SideWindows.AboutSideWindow<Key, NativeBitmapImage>>(new AboutSideWindowFactory<Key, NativeBitmapImage>(aboutParams));

            // Installer mode is checked first, so when both flags are set only the installer
            // window is built. Each branch hides translateToolbarDownGrid, constructs an upgrade
            // side window directly rather than through Lazy, adds it to
            // innerInstallerSideWindowContainer and resets it.
            if (winPars.isInstaller)
            {
                getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(false);
                SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage> installerParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeViewModel, toolsViewModel.Lang, canMenuFitRight, uiScale, isUiScaled, Images, winPars.supportsShadows, winPars.openUrl, toolBarWindow, winPars.isStoreVersion, winPars.upgradeCallback, winPars.activateCallback, SideWindows.UpgradeSideWindowMode.Installer, toolsViewModel.previewFeatures, InstallerUpgradeNoOp.Instance);
                SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> installerWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(installerParams);
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"), ((SideWindows.ISideWindow<Key, NativeBitmapImage>)installerWindow).SideWindow);
                ((SideWindows.ISideWindow<Key, NativeBitmapImage>)installerWindow).Reset(FSharpOption<object>.Some(new Tuple<bool, bool>(true, false)));
            }
            else if (winPars.isTrialExpired)
            {
                getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(false);
                // Only the trial-expired window gets a close handler holding getContainer; the
                // installer and normal upgrade windows get no-op instances.
                SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage> trialExpiredParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeViewModel, toolsViewModel.Lang, canMenuFitRight, uiScale, isUiScaled, Images, winPars.supportsShadows, winPars.openUrl, toolBarWindow, winPars.isStoreVersion, winPars.upgradeCallback, winPars.activateCallback, SideWindows.UpgradeSideWindowMode.TrialExpired, toolsViewModel.previewFeatures, new TrialExpiredCloseHandler<Key, NativeBitmapImage>(getContainer));
                SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> trialExpiredWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(trialExpiredParams);
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"), ((SideWindows.ISideWindow<Key, NativeBitmapImage>)trialExpiredWindow).SideWindow);
                ((SideWindows.ISideWindow<Key, NativeBitmapImage>)trialExpiredWindow).Reset(FSharpOption<object>.Some(new Tuple<bool, bool>(true, true)));
            }

            // showSideWindow takes a side window and then an optional argument. It holds
            // buttonPressed, sideWindowWidth, canMenuFitRight and openSideWindow, which ties every
            // opened side window to the menu-fit and closing logic.
            FSharpFunc<SideWindows.ISideWindow<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> showSideWindow = new SideWindowOpener<Key, NativeBitmapImage>(buttonPressed, findContainer, sideWindowWidth, canMenuFitRight, openSideWindow);
            // Each upgrade request from any of the three sources goes to the lazy upgrade side
            // window through showSideWindow.
            IDisposable dis_upgradeRequested = Utils.robustSubscribe<Unit>(new UpgradeRequestedHandler<Key, NativeBitmapImage>(upgradeSideWindow, showSideWindow), upgradeRequested);

            // Like the startup workflow, this one runs synchronously on the calling thread up to
            // its first wait. It receives findChildren and all four Lazy side windows.
            FSharpAsyncBuilder sideWindowsBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            FSharpAsync<Unit> sideWindowsAsync = sideWindowsBuilder.Delay<Unit>(new SideWindowsWorkflow<Key, NativeBitmapImage>(findChildren, settingsSideWindow, helpSideWindow, upgradeSideWindow, aboutSideWindow, sideWindowsBuilder));
            FSharpAsync.StartImmediate(sideWindowsAsync, null);

            // Every button press is reduced to unit and sent to SideWindowCloser, which shares
            // openSideWindow with the opener.
            IObservable<Unit> anyButtonPressed = ObservableModule.map<ToolbarButtonUtils.MenuButtons, Unit>(ButtonPressedToUnit.Instance, buttonPressed);
            IDisposable dis_closeSideWindow = Utils.robustSubscribe<Unit>(new SideWindowCloser<Key, NativeBitmapImage>(findContainer, openSideWindow), anyButtonPressed);

            // The normal and hover color triples are shared by all six menu entries.
            MenuColors menuColors = new MenuColors(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray);
            MenuColors menuHoverColors = new MenuColors(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray);
            // The entries follow the same order as menuTextBlocks. About, Help and Settings pass
            // their own lazy window to showSideWindow, Upgrade and Activate Pro both use the
            // upgrade window, and Quit uses hideToolbar.
            FSharpList<MenuEntry> menuEntries = FSharpList<MenuEntry>.Cons(new MenuEntry(menuColors, menuHoverColors, new AboutMenuAction<Key, NativeBitmapImage>(aboutSideWindow, showSideWindow)),
                FSharpList<MenuEntry>.Cons(new MenuEntry(menuColors, menuHoverColors, new HelpMenuAction<Key, NativeBitmapImage>(helpSideWindow, showSideWindow)),
                FSharpList<MenuEntry>.Cons(new MenuEntry(menuColors, menuHoverColors, new SettingsMenuAction<Key, NativeBitmapImage>(settingsSideWindow, showSideWindow)),
                FSharpList<MenuEntry>.Cons(new MenuEntry(menuColors, menuHoverColors, new UpgradeMenuAction<Key, NativeBitmapImage>(upgradeSideWindow, showSideWindow)),
                FSharpList<MenuEntry>.Cons(new MenuEntry(menuColors, menuHoverColors, new ActivateProMenuAction<Key, NativeBitmapImage>(upgradeSideWindow, showSideWindow)),
                FSharpList<MenuEntry>.Cons(new MenuEntry(menuColors, menuHoverColors, new QuitMenuAction(hideToolbar)),
                FSharpList<MenuEntry>.Empty))))));
            // Menu items come from the current children of menuStackPanel, read once. Zip pairs
            // them with the entries by position and stops at the shorter sequence, so the child
            // order must match the entry order.
            Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>[] menuItems = MenuItemContainers<Key, NativeBitmapImage>.Instance.Invoke(findChildren.Invoke("menuStackPanel").Value);
            IEnumerable<Tuple<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, MenuEntry>> menuItemsWithEntries = SeqModule.Zip<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, MenuEntry>(menuItems, menuEntries);
            // Each item and entry pair is set up with handleDis and menuExpanded.
            SeqModule.Iterate<Tuple<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, MenuEntry>>(new MenuEntrySetup<Key, NativeBitmapImage>(handleDis, menuExpanded), menuItemsWithEntries);

            // The Pro flag drives a handler holding findContainer, and only active values that
            // pass ActiveFilter reach WindowActivatedHandler.
            IDisposable dis_isPro = Utils.subscribeOnThread<bool>(new ProStateHandler<Key, NativeBitmapImage>(findContainer), toolsViewModel.isPro);
            handleDis.Invoke(dis_isPro);
            IObservable<bool> windowActivated = ObservableModule.filter<bool>(ActiveFilter.Instance, toolBarWindow.active);
            IDisposable dis_windowActivated = Utils.robustSubscribe<bool>(new WindowActivatedHandler(toolsViewModel, buttonPressed, buttonHovered), windowActivated);
            handleDis.Invoke(dis_windowActivated);
            // A second Lang subscription with its own handler over setText.
            IDisposable dis_ignoreLang = UIUtils.langSubscribe(new SecondaryLangHandler(setText), toolsViewModel.Lang);
            handleDis.Invoke(dis_ignoreLang);
            // ignoreTextBlock's expected size pairs drive a handler holding getContainer.
            IDisposable dis_ignoreTextBlockSize = Utils.robustSubscribe<Tuple<double, double>>(new IgnoreTextBlockSizeHandler<Key, NativeBitmapImage>(getContainer), getTextBlock.Invoke("ignoreTextBlock").expectedSize);
            handleDis.Invoke(dis_ignoreTextBlockSize);
            // Screenshot error strings go to a handler holding winPars and the view model.
            IDisposable dis_screenShotError = Utils.subscribeOnThread<string>(new ScreenShotErrorHandler<Key, NativeBitmapImage>(winPars, toolsViewModel), toolsViewModel.ScreenShotError);

            // updateNoticeState starts true and is shared by the visibility handler and
            // showUpdateNotice. updateNoticeSubscriptions starts empty and is shared by the reset
            // and show functions.
            FSharpRef<bool> updateNoticeState = Operators.Ref<bool>(true);
            IObservable<bool> updateNoticePlacement = ObservableModule.distinctUntilChanged<bool>(ObservableModule.map<ScreenEdge, bool>(UpdateNoticeMapper.Instance, screenEdgeDist));
            FSharpObservable.Add<bool>(new UpdateNoticeVisibilityHandler<Key, NativeBitmapImage>(findContainer, updateNoticeState), updateNoticePlacement);
            FSharpRef<FSharpList<IDisposable>> updateNoticeSubscriptions = Operators.Ref<FSharpList<IDisposable>>(ListModule.Empty<IDisposable>());
            FSharpFunc<Unit, Unit> resetUpdateNotice = new UpdateNoticeReset<Key, NativeBitmapImage>(findContainer, updateNoticeSubscriptions);
            // The reset runs once now, before showUpdateNotice exists, and is then passed to it.
            resetUpdateNotice.Invoke(null);
            FSharpFunc<string, Unit> showUpdateNotice = new UpdateNoticeShow<Key, NativeBitmapImage>(winPars, findContainer, updateNoticeState, updateNoticeSubscriptions, resetUpdateNotice);

            // ignoreTextBlock's button state drives a handler holding getTextBlock.
            BehaviorSubject<UIUtils.ButtonState> ignoreTextBlockState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(findContainer.Invoke("ignoreTextBlock"));
            FSharpObservable.Add<UIUtils.ButtonState>(new IgnoreTextBlockStateHandler(getTextBlock), ignoreTextBlockState);

            // Each update-screen info is delayed by two seconds and passed through mapOnThread
            // before reaching showUpdateNotice.
            IObservable<ViewModel.UpdateScreenInfo> delayedUpdateScreen = Utils.mapOnThread<ViewModel.UpdateScreenInfo>(ObservableModule.delay<ViewModel.UpdateScreenInfo>(TimeSpan.FromSeconds(2.0), toolsViewModel.ShowUpdateScreen));
            FSharpObservable.Add<ViewModel.UpdateScreenInfo>(new UpdateScreenHandler(showUpdateNotice), delayedUpdateScreen);

            // The raw InkWindowPressed stream is merged with the output of DelayedInkWindowPressed
            // built with half a second, so the handler sees values from both. Each value that
            // reaches it is turned into unit and passed to makeTopMost.
            IObservable<bool> delayedInkWindowPressed = new DelayedInkWindowPressed(TimeSpan.FromSeconds(0.5)).Invoke(toolsViewModel.InkWindowPressed);
            IObservable<bool> inkWindowPressed = ObservableModule.merge<bool>(delayedInkWindowPressed, toolsViewModel.InkWindowPressed);
            IDisposable dis_inkWindowPressed = Utils.subscribeOnThread<bool>(new InkWindowPressedHandler(InkWindowPressedToUnit.Instance, makeTopMost), inkWindowPressed);
            handleDis.Invoke(dis_inkWindowPressed);
            // The window handler sees InkWindowPressed with consecutive repeats dropped.
            IDisposable dis_inkWindowPressedWindow = Utils.subscribeOnThread<bool>(new InkWindowPressedWindowHandler<Key>(toolBarWindow), ObservableModule.distinctUntilChanged<bool>(toolsViewModel.InkWindowPressed));
            handleDis.Invoke(dis_inkWindowPressedWindow);
        }
    }
}

/*
 * Wires up the toolbar's reactive UI at startup. Invoke takes the window, view-model streams and
 * lookup functions held by the initializer and connects them through Rx and F# observable
 * subscriptions, each given a small handler object. Lookups built early resolve named UI elements
 * by string and are reused by most later steps. Derived streams such as screenEdge, menuWidth and
 * canMenuFitRight are built once and shared by placement, popups and side windows. Many
 * subscriptions go to handleDis, while button-related ones are collected in a separate list
 * through addButtonDisposable.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using RxObservable = FSharp.Control.Reactive.ObservableModule;
using FsObservable = Microsoft.FSharp.Control.ObservableModule;
using MenuColors = System.Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>;
using static UIUtils;

public static partial class ToolbarWindow
{
  internal sealed partial class ToolbarInitializer<Key, NativeBitmapImage>
  {
    /// <summary>
    /// Takes F# unit so the initializer can be called as an F# function. Order matters here:
    /// several steps read a subject's current .Value, and derived streams must exist before later
    /// steps combine them. For example, screenEdge is built before placement, the colour picker,
    /// the popups and the menu-fit logic use it.
    /// </summary>
    internal void Invoke(Unit unit)
    {
      // Quit notifications reach the window container through Utils.subscribeOnThread rather than
      // a direct subscription.
      Utils.subscribeOnThread(new AboutToQuitHandler<Key, NativeBitmapImage>(toolBarWindowContainer), toolsViewModel.AboutToQuit);
      Utils.subscribeOnThread(new SetContainerVisibility<Key, NativeBitmapImage>(toolbarContent), isWindowVisible);
      // Mouse-up on the window container is pushed into toolsViewModel.ToolbarClicked by a
      // composed handler whose first stage is IgnoreMouseAction.
      CommonExtensions.AddToObservable(toolBarWindowContainer.mouseUp, new ComposedMouseHandler(IgnoreMouseAction.Instance, new SubjectForwarder(toolsViewModel.ToolbarClicked)));

      var opacityBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
      // StartImmediate runs the workflow on the current thread until its first asynchronous wait.
      // The null argument is F#'s None, so the default cancellation token is used.
      FSharpAsync.StartImmediate(opacityBuilder.Delay<Unit>(new DelayedOpacityReset<Key, NativeBitmapImage>(toolBarWindow, toolbarContent, opacityBuilder)), null);

      // The three lookups are wrapped as FSharpFunc so F# APIs can take them. setImage is curried:
      // setImage.Invoke(name).Invoke(bitmap).
      FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> container = new ContainerLookup<Key, NativeBitmapImage>(getContainer);
      FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> children = new ChildrenLookup<Key, NativeBitmapImage>(getChildren);
      FSharpFunc<string, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, Unit>> setImage = new ContentLookup<Key, NativeBitmapImage>(getContent);

      // combineLatest emits only after both InkVisible and WhiteboardMode have emitted once, then
      // again whenever either changes. distinctUntilChanged drops repeated mapped results, so the
      // applier runs only when the combined value actually changes.
      var inkShown = RxObservable.distinctUntilChanged(RxObservable.map(VisibilityCombiner.Instance, RxObservable.combineLatest<bool, ViewModel.WhiteboardMode>(toolsViewModel.InkVisible, toolsViewModel.WhiteboardMode)));
      Utils.robustSubscribe(new InkVisibilityApplier<Key, NativeBitmapImage>(Images, getContainer, setImage), inkShown);

      Utils.subscribeOnThread(new ButtonPressHandler<Key>(toolsViewModel, toolBarWindow, buttonPressed, buttonHovered), mouseUpExt);
      // When the window reports closed, hideToolbar is invoked through the combiner. The
      // subscription is registered with handleDis so it is released with the rest.
      handleDis.Invoke(Utils.robustSubscribe(new HideToolbarCombiner(ToolbarHideRelay.Instance, hideToolbar), toolBarWindow.closed));

      // resetPosition is chosen once here and later run by the rootGrid mouse-down handler.
      FSharpFunc<Unit, Unit> resetPosition;
      if (!winPars.installerFlag)
      {
        // StartUpPosition is read synchronously. A null value is F#'s None, meaning no saved
        // position. For Some(100, 200), left receives 100 and top receives 200.
        var startUpPosition = toolsViewModel.StartUpPosition.Value;
        if (startUpPosition != null)
        {
          toolBarWindow.left.OnNext(startUpPosition.Value.Item1);
          toolBarWindow.top.OnNext(startUpPosition.Value.Item2);
          resetPosition = StartPositionHolder.Instance;
        }
        else
        {
          resetPosition = DefaultPositionHolder.Instance;
        }
      }
      else
      {
        // In installer mode the screen-edge subscription is handed to handleDis and also to the
        // position holder, so the reset action can act on that same subscription.
        var edgeSubscription = Utils.robustSubscribe(new ScreenEdgeObserver<Key>(toolBarWindow), toolBarWindow.screenEdgeDist);
        handleDis.Invoke(edgeSubscription);
        resetPosition = new PositionDisposableHolder(edgeSubscription);
      }

      handleDis.Invoke(Utils.subscribeOnThread(new ScreenShotSaveHandler<Key, NativeBitmapImage>(winPars, toolsViewModel, makeTopMost), toolsViewModel.getScreenShotSaveStream));
      handleDis.Invoke(Utils.subscribeOnThread(new PenStrokeCompletedHandler<Key>(toolBarWindow), toolsViewModel.PenStrokeCompleted));

      FSharpFunc<string, FSharpFunc<string, Unit>> setMenuText = new MenuTextSetter<Key, NativeBitmapImage>(getContent);
      FSharpFunc<string, CrossPlatformUI.TextBlock> menuTextBlock = new MenuTextBlockLookup<Key, NativeBitmapImage>(getContent);
      // The six menu text-block names. The same list drives width binding, the menu-width sum and
      // placement, and its order matches the six menuEntries built further down.
      var menuItems = ListModule.OfArray(new[] { "menuAboutTextBlock", "menuHelpTextBlock", "menuSettingsTextBlock", "menuUpgradeTextBlock", "menuActivateProTextBlock", "menuQuitTextBlock" });
      // Each menu text block's width is bound to its container, and every binding is registered
      // for disposal.
      foreach (var name in menuItems)
        handleDis.Invoke(CrossPlatformUI.EpicPenUIImplementationUtils.bindTextBlockContainerWidth<Key, NativeBitmapImage>(menuTextBlock.Invoke(name), getContainer.Invoke(name)));

      // combineLatestSeq emits only after every one of the six containers has reported a layout.
      // Until then menuWidth is silent, and so is anything built from it.
      var menuWidth = RxObservable.map(ColumnWidthSumHolder.Instance, RxObservable.combineLatestSeq(SeqModule.Map(new ContainerLayoutMapper<Key, NativeBitmapImage>(getContainer), menuItems)));
      // Builds a double-to-option mapping from the constants 12 and 20 and OptionalDoubleWrapper.
      // The result is fed into the width of slidingMenuGrid.
      FSharpFunc<double, FSharpOption<double>> menuWidthToOption = new OptionalWrapComposer(new MinMaxCompositionFunction(new ConstantAddFunction(12d), new ConstantSubtractFunction(20d)), OptionalDoubleWrapper.Instance);
      handleDis.Invoke(Utils.robustSubscribe(new WidthRobustSubscriber(menuWidthToOption, new WidthBinder(getContainer.Invoke("slidingMenuGrid").width)), menuWidth));
      handleDis.Invoke(UIUtils.langSubscribe(new LanguageMenuApplier(setMenuText), toolsViewModel.Lang));

      // screenEdge is an F# option of a four-int tuple, as the menuFits combineLatest types show.
      // It feeds placement, the colour picker, both popups, the menu-fit test and toolbar
      // visibility.
      var screenEdge = RxObservable.map(ScreenEdgeTransform.Instance, toolBarWindow.screenEdgeDist);
      var uiScale = toolBarWindow.uiScale;
      var scaleAboveThreshold = RxObservable.map(ScaleThresholdPredicate.Instance, uiScale);
      // Menu text positioning is recomputed whenever either uiScale or screenEdge changes, once
      // both have emitted.
      Utils.robustSubscribe(new MenuPositionHandler(setMenuText), RxObservable.combineLatest(uiScale, screenEdge));

      foreach (var name in new[] { "debugTextBlockBorder1", "debugTextBlockBorder2" })
        getContainer.Invoke(name).visible.OnNext(winPars.debugTextVisible);

      // A fixed safe region is pushed as Some rectangle.
      toolBarWindow.safeRegion.OnNext(FSharpOption<CrossPlatformUI.Rectangle>.Some(new CrossPlatformUI.Rectangle(540d, 40d, 34d, 80d)));
      // OnNext(null) sends F# unit, signalling one layout change after the setup above.
      toolsViewModel.ScreenLayoutChanged.OnNext(null);
      // Pairs left with top and hands each pair to ToolbarPositionSaver. This emits only after
      // both coordinates have a value.
      FsObservable.Add(new ToolbarPositionSaver(toolsViewModel), RxObservable.combineLatest<double, double>(toolBarWindow.left, toolBarWindow.top));
      Utils.robustSubscribe(WindowPositionSaver.Instance, toolsViewModel.WindowPosition);

      // Placement waits for both screenEdge and menuWidth. It skips unchanged results and hands
      // each new one to the thread helper before the applier receives it.
      var placement = Utils.mapOnThread(RxObservable.distinctUntilChanged(RxObservable.map(ToolbarVisibilityMapper.Instance, RxObservable.combineLatest(screenEdge, menuWidth))));
      handleDis.Invoke(Utils.robustSubscribe(new ToolbarPlacementApplier<Key, NativeBitmapImage>(getContainer, handleDis, container, menuItems), placement));

      // The initial colour-picker layout. ProColorsLayoutHandler later pushes new values into this
      // same subject.
      var colorPickerLayout = new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(new ColorPickerControl.ColorPickerLayoutParams(576d, 590d, 150d));
      var colorPickerVisible = Utils.mapOnThread(RxObservable.map(ColorPickerVisibilityMapper.Instance, RxObservable.combineLatest(toolsViewModel.isPro, screenEdge)));
      FsObservable.Add(new ColorPickerVisibilityApplier<Key, NativeBitmapImage>(container), colorPickerVisible);
      // The BehaviorSubject starting with null starts as None.
      var colorPickerParams = new ColorPickerControl.CreateColorPickerParams(colorPickerLayout, new BehaviorSubject<FSharpOption<double>>(null), colorPickerVisible, toolsViewModel.isPro);
      // The colour callback sits in a ref cell. Picker colours are converted by
      // CrossPlatformColorConverter and then written to toolsViewModel.CurrentColor.
      var colorPicker = ColorPickerControl.createColorPicker<Key, NativeBitmapImage>(colorPickerParams, Operators.Ref<FSharpFunc<CrossPlatformUI.Color, Unit>>(new ColorConvertingPipe(CrossPlatformColorConverter.Instance, new CurrentColorSetter(toolsViewModel.CurrentColor))));
      CrossPlatformUI.addChild<Key, NativeBitmapImage>(toolbarContent.rootChildren, colorPicker.Content);
      // Keeps only button presses that match the colour-picker menu button and pass the identity
      // predicate. Those toggle the picker.
      var colorPickerPressed = RxObservable.filter(new FilterPredicateCombiner(new ColorPickerButtonMatcher(ToolbarButtonUtils.MenuButtons.ColorPickerButton), IdentityPredicate.Instance), buttonPressed);
      Utils.robustSubscribe(new ColorPickerSelectedRelay(ColorPickerSelectedHandler.Instance, colorPicker.Toggle), colorPickerPressed);
      // Every CurrentColor value, including ones set by the picker above, is applied to the
      // containers.
      FsObservable.Add(new ColorValueApplier<Key, NativeBitmapImage>(container), toolsViewModel.CurrentColor);

      // With drop shadow enabled the three shadow containers get their images. Otherwise they are
      // hidden and no images are loaded.
      if (winPars.dropShadowEnabled)
      {
        setImage.Invoke("topShadow").Invoke(Images.ShadowTop());
        setImage.Invoke("BottomShadow").Invoke(Images.ShadowBottom());
        setImage.Invoke("middleShadow").Invoke(Images.ShadowMiddle());
      }
      else
      {
        container.Invoke("topShadow").visible.OnNext(false);
        container.Invoke("BottomShadow").visible.OnNext(false);
        container.Invoke("middleShadow").visible.OnNext(false);
      }

      Utils.subscribeOnThread(new ExpandedColorsHandler<Key, NativeBitmapImage>(toolsViewModel, container), toolsViewModel.expandedColors);
      setImage.Invoke("logoImage").Invoke(Images.Logo());
      // The logo ellipse is flagged to drag the window when pressed.
      container.Invoke("logoEllipse").dragWindowOnMouseDown.OnNext(true);
      // Runs the resetPosition chosen above on every rootGrid mouse-down.
      handleDis.Invoke(Utils.robustSubscribe(new RootGridMouseDownHandler(resetPosition), container.Invoke("rootGrid").mouseDown));

      // Pushes each container's current margin back through its own subject, so the same value is
      // emitted again to its subscribers.
      container.Invoke("rollOutContainer1").margin.OnNext(container.Invoke("rollOutContainer1").margin.Value);
      container.Invoke("menuGrid").margin.OnNext(container.Invoke("menuGrid").margin.Value);

      var eyeImage = container.Invoke("eyeImage");
      // Combines the eye's button state with InkVisible, which is deduplicated and passed through
      // the thread helper. Nothing is emitted until both sides have a value.
      var eyeState = RxObservable.combineLatest<ButtonState, bool>(UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(eyeImage), Observable.DistinctUntilChanged(Utils.mapOnThread<bool>(toolsViewModel.InkVisible)));
      handleDis.Invoke(Utils.robustSubscribe(new EyeButtonStateHandler<NativeBitmapImage>(Images, setImage), eyeState));
      // Mouse-up, mouse-down and mouse-enter on the eye each get their own handler. Every
      // subscription is registered for disposal.
      handleDis.Invoke(eyeImage.mouseUp.Subscribe(new Action<CrossPlatformUI.MouseArgs>(new EyeMouseUpHandler(toolsViewModel).Invoke)));
      handleDis.Invoke(eyeImage.mouseDown.Subscribe(new Action<CrossPlatformUI.MouseArgs>(new EyeMouseDownHandler(buttonPressed).Invoke)));
      handleDis.Invoke(eyeImage.mouseEnter.Subscribe(new Action<CrossPlatformUI.MouseArgs>(new EyeMouseEnterHandler(buttonHovered).Invoke)));

      // Resolves a (key, key list, bool) tuple to display text. It is shared by tooltips, buttons,
      // advertising and the settings window.
      FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotkeyText = new TooltipTextResolver<Key, NativeBitmapImage>(winPars);
      var inkTooltip = ToolbarButtonUtils.createTooltipObv<Key>(toolsViewModel, winPars.settingsModel, hotkeyText, UIStrings.Strings.tooltips_inkvisible, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>.Some(winPars.settingsModel.InkVisibleHotkey));
      // The tooltip is Some of the text stream paired with an element built from that same stream.
      eyeImage.tooltip.OnNext(FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>>.Some(Tuple.Create(inkTooltip, CrossPlatformUI.EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(inkTooltip))));

      // One mutable Guid cell is handed to both translating-grid handlers, so a value written by
      // one is seen by the other.
      var translationId = Operators.Ref(Guid.NewGuid());
      // Baseline top margins (Item2) are read once here, before either handler below runs.
      double translatingGridTop = container.Invoke("translatingGrid1").margin.Value.Item2;
      double shadowGridTop = container.Invoke("translatingShawdowGrid").margin.Value.Item2;
      // A second mouse-down subscription on the eye, so each press reaches both this handler and
      // the one subscribed earlier.
      handleDis.Invoke(eyeImage.mouseDown.Subscribe(new Action<CrossPlatformUI.MouseArgs>(new EyeMouseDownToggleHandler(toolsViewModel).Invoke)));
      Utils.robustSubscribe(new TranslatingGridDragHandler<Key, NativeBitmapImage>(isDocked, toolsViewModel, toolBarWindow, container, translationId, translatingGridTop, shadowGridTop), toolsViewModel.InkVisibleDown);
      // skip(1) drops the value InkVisible holds at subscription, so only later changes count. If
      // InkVisible emits true, then true, then false, the handler sees only false.
      var inkVisibleChanges = Utils.mapOnThread(RxObservable.distinctUntilChanged(RxObservable.skip<bool>(1, toolsViewModel.InkVisible)));
      handleDis.Invoke(Utils.robustSubscribe(new TranslatingGridVisibilityHandler<Key, NativeBitmapImage>(isDocked, toolsViewModel, container, translationId, translatingGridTop, shadowGridTop), inkVisibleChanges));

      // Starts false. ButtonsFlagSetter and PressedFlagSetter write it, and the screen flag
      // applier and the menu rows read it.
      var buttonsFlag = new BehaviorSubject<bool>(false);
      // A broadcast unit subject asking for the upgrade side window. Marketing close, the settings
      // upgrade request and about close feed it, and UpgradeWindowSetup consumes it.
      var showUpgrade = FSharp.Control.Reactive.Subject<Unit>.broadcast;
      // Button-related subscriptions are collected in their own ref list, separate from handleDis.
      var buttonDisposables = Operators.Ref(ListModule.Empty<IDisposable>());
      FSharpFunc<IDisposable, Unit> addButtonDisposable = new DisposableCollector2(buttonDisposables);
      // The handler receives nested pairs, (isTrial, (isPro, expandedColors)), after all three
      // streams have emitted.
      addButtonDisposable.Invoke(Utils.subscribeOnThread(new ProColorsLayoutHandler<Key, NativeBitmapImage>(toolsViewModel, container, colorPickerLayout), RxObservable.combineLatest(toolsViewModel.isTrial, RxObservable.combineLatest<bool, bool>(toolsViewModel.isPro, toolsViewModel.expandedColors))));
      // The three button hosts start empty before createButtons fills them.
      children.Invoke("translatingGrid1Children").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
      children.Invoke("leftMenuGrid").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
      children.Invoke("rightMenuGrid").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

      var marketingVisible = Utils.mapOnThread(RxObservable.map(FullyVisibleMapper.Instance, screenEdge));
      var marketingParams = new PopupCommon.CreateProToolMarketingPopupParams<Key>(marketingVisible, toolsViewModel.isPro, toolsViewModel.Lang, new MarketingClosedHandler(showUpgrade), uiScale, new MarketingHoverHandler(buttonHovered), winPars.urlOpener, toolBarWindow);
      var marketingPopup = ProToolMarketingPopoupCrossPlatform.createCreateProToolMarketingPopup<NativeBitmapImage, Key>(marketingParams);
      CrossPlatformUI.addChild<Key, NativeBitmapImage>(children.Invoke("rootGrid"), marketingPopup.Content);
      FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showProButton = new ProButtonParamsHandler<NativeBitmapImage>(marketingPopup.Show);

      var advertisingVisible = Utils.mapOnThread(RxObservable.map(AdvertisingVisibilityMapper.Instance, screenEdge));
      // Advertising assets are cached under an advertisingCache folder inside
      // winPars.storageDirectory.
      var advertisingParams = new PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>(advertisingVisible, toolsViewModel.isPro, toolsViewModel.Lang, winPars.advertisingModel, uiScale, Path.Combine(winPars.storageDirectory, "advertisingCache"), new AdvertisingPressHandler(buttonPressed), new AdvertisingHoverHandler(buttonHovered), new AdvertisingTextResolver<Key, NativeBitmapImage>(winPars), winPars.urlOpener, toolBarWindow);
      var advertisingPopup = AdvertisingPopupCrossPlatform.createAdvertisingPopup<Key, NativeBitmapImage>(advertisingParams);
      CrossPlatformUI.addChild<Key, NativeBitmapImage>(children.Invoke("advertisingGridContainer"), advertisingPopup.Content);
      // Only presses matching the advertising menu button toggle the advertising popup.
      var advertisingPressed = RxObservable.filter(new AdvertisingFilterCombiner(new AdvertisingMenuMatcher(ToolbarButtonUtils.MenuButtons.Advertising), AdvertisingIdentityPredicate.Instance), buttonPressed);
      Utils.robustSubscribe(new AdvertisingSelectedRelay(AdvertisingSelectedHandler.Instance, advertisingPopup.Toggle), advertisingPressed);
      // Receives every button press unfiltered, together with the marketing popup's Hide.
      Utils.robustSubscribe(new ProMenuSelectedRelay(ProMenuSelectedHandler.Instance, marketingPopup.Hide), buttonPressed);

      ToolbarButtons.createButtons<Key, NativeBitmapImage>(children.Invoke("translatingGrid1Children"), children.Invoke("leftMenuGrid"), children.Invoke("rightMenuGrid"), toolsViewModel, winPars.settingsModel, screenEdge, buttonHovered, buttonPressed, addButtonDisposable, showProButton, true, new BehaviorSubject<bool>(true), colorPicker, new ButtonsFlagSetter(buttonsFlag), Images, winPars.dotImageFactory, hotkeyText, toolsViewModel.previewFeatures);
      addButtonDisposable.Invoke(Utils.robustSubscribe(new PressedFlagSetter(buttonsFlag), buttonPressed));
      addButtonDisposable.Invoke(Utils.robustSubscribe(new ScreenFlagApplier<Key, NativeBitmapImage>(container), buttonsFlag));
      handleDis.Invoke(Utils.robustSubscribe(ScreenEdgeStateHandler.Instance, toolBarWindow.screenEdgeDist));
      // When the window closes, the disposables collection is disposed through CloseDisposer.
      handleDis.Invoke(Utils.robustSubscribe(new CloseDisposer(disposables), toolBarWindow.closed));

      // The side-window offset starts at 0 and the menu is assumed to fit on the right until
      // menuFits first emits.
      var sideWindowOffset = new BehaviorSubject<double>(0d);
      var canMenuFitRight = new BehaviorSubject<bool>(true);
      // menuFits is recomputed from screenEdge and sideWindowOffset and deduplicated before it is
      // copied into canMenuFitRight.
      var menuFits = RxObservable.distinctUntilChanged(RxObservable.map(MenuFitPredicate.Instance, RxObservable.combineLatest<FSharpOption<Tuple<int, int, int, int>>, double>(screenEdge, sideWindowOffset)));
      handleDis.Invoke(Utils.robustSubscribe(new BoolSetterHandler(canMenuFitRight), menuFits));
      var canMenuFitRightRef = Operators.Ref(true);
      Utils.robustSubscribe(new FlagRefSetter(canMenuFitRightRef), canMenuFitRight);
      // Container margins follow both the offset and the fit flag, starting from (0, true).
      Utils.robustSubscribe(new MarginTupleApplier<Key, NativeBitmapImage>(container), RxObservable.combineLatest<double, bool>(sideWindowOffset, canMenuFitRight));
      // %b formats a bool as true or false, so a false value logs "canMenuFitRight: false".
      FSharpFunc<bool, string> formatFit = ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("canMenuFitRight: %b"));
      Utils.robustSubscribe(new FormatLogCombiner(new FormatStringHandler(formatFit), DebugLogger.Instance), canMenuFitRight);
      Utils.robustSubscribe(new WindowHoverHandler(buttonHovered), container.Invoke("windowContainer").mouseEnter);
      // Entering the window container is reported through the buttonHovered relay.
      handleDis.Invoke(Utils.robustSubscribe(new WindowHoverRelay(buttonHovered), container.Invoke("windowContainer").mouseEnter));

      // Starts as None. showSideWindow and SideWindowCloser both receive this cell.
      var openSideWindow = Operators.Ref<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>>(null);
      var settingsParams = new SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage>(winPars.settingsModel, winPars.toolsModel, hotkeyText, winPars.keyFormatter, toolsViewModel.Lang, toolsViewModel.SystemLang, toolsViewModel.isPro, canMenuFitRight, uiScale, true, winPars.imageConverter, winPars.dropShadowEnabled, winPars.hotKeyList, winPars.folderPathChooser, toolBarWindow, winPars.platformType, winPars.testFlag, toolsViewModel.previewFeatures, new UpgradeRequestRelay(showUpgrade), winPars.rallaTraFlag);
      // Each side window is wrapped in a Lazy, so it is built on first access. Its parameters are
      // built now.
      var settingsWindow = LazyExtensions.Create<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>>(new SettingsSideWindowFactory<Key, NativeBitmapImage>(settingsParams));
      var helpParams = new SideWindows.CreateHelpSideWindowParam(toolsViewModel.Lang, canMenuFitRight, winPars.dropShadowEnabled, winPars.urlOpener);
      var helpWindow = LazyExtensions.Create<SideWindows.HelpSideWindow<Key, NativeBitmapImage>>(new HelpSideWindowFactory<Key, NativeBitmapImage>(helpParams));
      var upgradeParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeModel, toolsViewModel.Lang, canMenuFitRight, uiScale, scaleAboveThreshold, Images, winPars.dropShadowEnabled, winPars.urlOpener, toolBarWindow, winPars.rallaTraFlag, winPars.rallaTraPeerRequest, winPars.rallaTraNoPeerRequest, SideWindows.UpgradeSideWindowMode.Normal, toolsViewModel.previewFeatures, UpgradeNoOpHandler.Instance, winPars.testFlag);
      var upgradeWindow = LazyExtensions.Create<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>>(new UpgradeSideWindowFactory<Key, NativeBitmapImage>(upgradeParams));
      var aboutParams = new SideWindows.CreateAboutSideWindowParam<NativeBitmapImage>(winPars.aboutModel, toolsViewModel.Lang, canMenuFitRight, scaleAboveThreshold, new AboutCloseHandler(showUpgrade), winPars.imageConverter, winPars.dropShadowEnabled, winPars.urlOpener, new DispatchRelay(toolBarWindow.dispatch), winPars.proUiHidden);
      var aboutWindow = LazyExtensions.Create<SideWindows.AboutSideWindow<Key, NativeBitmapImage>>(new AboutSideWindowFactory<Key, NativeBitmapImage>(aboutParams));

      // Installer mode takes precedence over the trial-expired screen. Either branch builds its
      // upgrade window immediately, hides translateToolbarDownGrid and places the window in
      // innerInstallerSideWindowContainer.
      if (winPars.installerFlag)
      {
        // Inside this branch installerFlag is true, so this pushes false.
        getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(!winPars.installerFlag);
        var installerParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeModel, toolsViewModel.Lang, canMenuFitRight, uiScale, scaleAboveThreshold, Images, winPars.dropShadowEnabled, winPars.urlOpener, toolBarWindow, winPars.rallaTraFlag, winPars.rallaTraPeerRequest, winPars.rallaTraNoPeerRequest, SideWindows.UpgradeSideWindowMode.Installer, toolsViewModel.previewFeatures, InstallerNoOpHandler.Instance, winPars.testFlag);
        var installerWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(installerParams);
        CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"), installerWindow.SideWindow);
        // The Reset argument is a boxed (bool, bool) tuple wrapped in Some. The installer passes
        // (true, false) and the trial-expired path passes (true, true).
        installerWindow.Reset(FSharpOption<object>.Some(Tuple.Create(true, false)));
      }
      else if (winPars.trialExpiredVisible)
      {
        getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(false);
        var trialParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeModel, toolsViewModel.Lang, canMenuFitRight, uiScale, scaleAboveThreshold, Images, winPars.dropShadowEnabled, winPars.urlOpener, toolBarWindow, winPars.rallaTraFlag, winPars.rallaTraPeerRequest, winPars.rallaTraNoPeerRequest, SideWindows.UpgradeSideWindowMode.TrialExpired, toolsViewModel.previewFeatures, new TrialExpiredCloseHandler<Key, NativeBitmapImage>(getContainer), winPars.testFlag);
        var trialWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(trialParams);
        CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"), trialWindow.SideWindow);
        trialWindow.Reset(FSharpOption<object>.Some(Tuple.Create(true, true)));
      }

      // A curried function: first the side window, then an optional reset argument.
      FSharpFunc<SideWindows.SideWindowBase<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> showSideWindow = new SideWindowResetHandler<Key, NativeBitmapImage>(buttonPressed, container, sideWindowOffset, canMenuFitRight, openSideWindow);
      Utils.robustSubscribe(new UpgradeWindowSetup<Key, NativeBitmapImage>(upgradeWindow, showSideWindow), showUpgrade);

      var startupBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
      // A second immediate async start receives the four lazy windows and the children lookup. The
      // null argument is again None.
      FSharpAsync.StartImmediate(startupBuilder.Delay<Unit>(new ToolbarAsyncStartup<Key, NativeBitmapImage>(children, settingsWindow, helpWindow, upgradeWindow, aboutWindow, startupBuilder)), null);
      // Button presses are mapped by MenuButtonsMapper and drive closing of whatever side window
      // openSideWindow holds.
      Utils.robustSubscribe(new SideWindowCloser<Key, NativeBitmapImage>(container, openSideWindow), RxObservable.map(MenuButtonsMapper.Instance, buttonPressed));

      // Each menu entry is two colour triples plus an action: (black, black, darkGray) and (white,
      // cyan, gray).
      Tuple<MenuColors, MenuColors, FSharpFunc<Unit, Unit>> MenuEntry(FSharpFunc<Unit, Unit> action) =>
        Tuple.Create(new MenuColors(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new MenuColors(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), action);

      var menuEntries = ListModule.OfArray(new[]
      {
        MenuEntry(new AboutMenuItemAction<Key, NativeBitmapImage>(aboutWindow, showSideWindow)),
        MenuEntry(new HelpMenuItemAction<Key, NativeBitmapImage>(helpWindow, showSideWindow)),
        MenuEntry(new SettingsMenuItemAction<Key, NativeBitmapImage>(settingsWindow, showSideWindow)),
        MenuEntry(new UpgradeMenuItemAction<Key, NativeBitmapImage>(upgradeWindow, showSideWindow)),
        MenuEntry(new ActivateProMenuItemAction<Key, NativeBitmapImage>(upgradeWindow, showSideWindow)),
        MenuEntry(new QuitMenuItemAction(hideToolbar))
      });
      // Splits the current children of menuStackPanel into rows.
      var menuRows = MenuStackPanelSplitter<Key, NativeBitmapImage>.Instance.Invoke(children.Invoke("menuStackPanel").Value);
      // Zip pairs row i with entry i and stops at the shorter sequence, so extra rows or entries
      // are ignored.
      SeqModule.Iterate(new ContainerFlagBinder<Key, NativeBitmapImage>(handleDis, buttonsFlag), SeqModule.Zip(menuRows, menuEntries));

      handleDis.Invoke(Utils.subscribeOnThread(new ProTrialStateHandler<Key, NativeBitmapImage>(container), RxObservable.combineLatest<bool, bool>(toolsViewModel.isTrial, toolsViewModel.isPro)));
      // Only window-active values that pass ActiveFilterPredicate reach the handler.
      handleDis.Invoke(Utils.robustSubscribe(new ActiveStateHandler(toolsViewModel, buttonPressed, buttonHovered), RxObservable.filter(ActiveFilterPredicate.Instance, toolBarWindow.active)));
      handleDis.Invoke(UIUtils.langSubscribe(new LangMenuHandler(setMenuText), toolsViewModel.Lang));
      handleDis.Invoke(Utils.robustSubscribe(new IgnoreTextSizeHandler<Key, NativeBitmapImage>(getContainer), menuTextBlock.Invoke("ignoreTextBlock").expectedSize));
      Utils.subscribeOnThread(new ScreenShotErrorHandler<Key, NativeBitmapImage>(winPars, toolsViewModel), toolsViewModel.ScreenShotError);

      var toolbarShownRef = Operators.Ref(true);
      // Toolbar visibility follows deduplicated screen-edge presence. The shared toolbarShownRef
      // flag starts true.
      FsObservable.Add(new ToolbarVisibilityApplier<Key, NativeBitmapImage>(container, toolbarShownRef), RxObservable.distinctUntilChanged(RxObservable.map(PositionPresenceMapper.Instance, screenEdge)));
      var updateDisposables = Operators.Ref(ListModule.Empty<IDisposable>());
      FSharpFunc<Unit, Unit> flushUpdateDisposables = new DisposableFlusher<Key, NativeBitmapImage>(container, updateDisposables);
      // Runs the flush once on the still-empty list before the update-screen handler is built.
      flushUpdateDisposables.Invoke(null);
      // The update-screen handler gets the container lookup, toolbarShownRef, the
      // update-disposables list and the flush function.
      FSharpFunc<string, Unit> showUpdateScreen = new UpdateScreenInfoHandler<Key, NativeBitmapImage>(winPars, container, toolbarShownRef, updateDisposables, flushUpdateDisposables);

      FsObservable.Add(new IgnoreTextButtonStateHandler(menuTextBlock), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container.Invoke("ignoreTextBlock")));
      // Update-screen requests are delayed by two seconds and then passed through the thread
      // helper before they are shown.
      FsObservable.Add(new UpdateScreenShowHandler(showUpdateScreen), Utils.mapOnThread(RxObservable.delay(TimeSpan.FromSeconds(2d), toolsViewModel.ShowUpdateScreen)));

      var inkWindowPressed = toolsViewModel.InkWindowPressed;
      // Merges inkWindowPressed with the stream DelayedPressedObservable derives from it using a
      // 0.5-second span. The handler gets both the direct value and the derived one.
      var topMostRequests = RxObservable.merge<bool>(new DelayedPressedObservable(TimeSpan.FromSeconds(0.5)).Invoke(inkWindowPressed), inkWindowPressed);
      handleDis.Invoke(Utils.subscribeOnThread(new TopMostSubscriptionHandler(TopMostToggleHandler.Instance, makeTopMost), topMostRequests));
      // Only changes in inkWindowPressed reach the window's top-most handler. Repeated equal
      // values are dropped.
      handleDis.Invoke(Utils.subscribeOnThread(new ClosedTopMostHandler<Key>(toolBarWindow), RxObservable.distinctUntilChanged<bool>(inkWindowPressed)));
    }
  }
}

/*
 * Wires up the toolbar window once the layout exists: it subscribes handlers to view-model
 * observables and window subjects, fills named elements with images, text and visibility, builds
 * the color picker, the pro and advertising popups, the toolbar buttons, the menu and the side
 * windows, and starts two async workflows. Data moves from sources such as toolsViewModel,
 * toolBarWindow.screenEdgeDist, uiScale and the shared buttonPressed and buttonHovered subjects
 * through Rx operators (combineLatest, map, filter, distinctUntilChanged) into closures that find
 * elements by name through getContainer, getChildren and getContent. Most subscriptions are handed
 * to handleDis, and button-related ones go to the buttonSubscriptions list. Order matters in
 * places: child lists are emptied before createButtons fills them, and several ref cells
 * (inkToggleId, openSideWindow, updateScreenFlag) are shared between handlers created here.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using static EpicPenCommonUtils.Utils;
using RxObservable = FSharp.Control.Reactive.ObservableModule;
using FsObservable = Microsoft.FSharp.Control.ObservableModule;
using EdgeDistances = System.Tuple<int, int, int, int>;
using MenuButtons = ToolbarButtonUtils.MenuButtons;
using MenuColors = System.Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>;

public static partial class ToolbarWindow
{
    internal sealed partial class ji<Key, NativeBitmapImage>
    {
        /// <summary>
        /// Runs the whole setup in one pass, in order; later steps read element state, such as
        /// margins and the menuStackPanel children, that earlier steps may already have changed.
        /// </summary>
        internal void Invoke(Unit unit)
        {
            // The AboutToQuit handler and the visibility handler are marshalled onto the UI thread
            // by subscribeOnThread, so they may touch UI elements directly.
            subscribeOnThread<Unit>(new aw<Key, NativeBitmapImage>(toolBarWindowContainer), toolsViewModel.AboutToQuit);
            subscribeOnThread<bool>(new ax<Key, NativeBitmapImage>(toolbarContent), isWindowVisible);
            // Container mouse-up events are forwarded to a handler that wraps the view model's
            // ToolbarClicked.
            CommonExtensions.AddToObservable<CrossPlatformUI.MouseArgs>(toolBarWindowContainer.mouseUp,
                new ba(ay.anf, new az(toolsViewModel.ToolbarClicked)));

            // Delay defers the window-tracking workflow until it is started. StartImmediate then
            // runs it on the current thread up to its first asynchronous wait, and passing None
            // gives it no cancellation token.
            var windowTrackingBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            var windowTracking = windowTrackingBuilder.Delay<Unit>(
                new be<Key, NativeBitmapImage>(toolBarWindow, toolbarContent, windowTrackingBuilder));
            FSharpAsync.StartImmediate(windowTracking, FSharpOption<CancellationToken>.None);

            // These three lookups resolve element names at call time. setImage is curried:
            // setImage "logoImage" returns a function that takes the bitmap to assign.
            FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> findContainer = new bf<Key, NativeBitmapImage>(getContainer);
            FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> findChildren = new bg<Key, NativeBitmapImage>(getChildren);
            FSharpFunc<string, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, Unit>> setImage = new bi<Key, NativeBitmapImage>(getContent);

            // combineLatest emits only after both InkVisible and WhiteboardMode have produced a
            // value, and distinctUntilChanged drops repeats. Mapped values true, true, false
            // therefore reach the image handler as true, false.
            var inkOrWhiteboard = RxObservable.distinctUntilChanged(
                RxObservable.map<Tuple<bool, ViewModel.WhiteboardMode>, bool>(bj.ani,
                    RxObservable.combineLatest<bool, ViewModel.WhiteboardMode>(toolsViewModel.InkVisible, toolsViewModel.WhiteboardMode)));
            robustSubscribe<bool>(new bk<Key, NativeBitmapImage>(Images, getContainer, setImage), inkOrWhiteboard);

            // mouseUpExt events go on the UI thread to a handler that shares the buttonPressed and
            // buttonHovered subjects with the buttons created later.
            subscribeOnThread<Unit>(new bl<Key>(toolsViewModel, toolBarWindow, buttonPressed, buttonHovered), mouseUpExt);

            // Closing the window triggers hideToolbar, and the subscription is registered with
            // handleDis.
            handleDis.Invoke(robustSubscribe<Unit>(new bn(bm.anj, hideToolbar), toolBarWindow.closed));

            // Assigned in each branch below and used later as the rootGrid mouse-down handler.
            FSharpFunc<Unit, Unit> onRootGridMouseDown;
            if (!winPars.amv)
            {
                // StartUpPosition holds an F# option, and None is represented as null, so the null
                // check below selects the branch with no saved position.
                var startUpPosition = toolsViewModel.StartUpPosition.Value;
                if (startUpPosition != null)
                {
                    // The saved integer coordinates are converted to double and pushed into left
                    // and top before the position tracking below subscribes to them.
                    toolBarWindow.left.OnNext((double)startUpPosition.Value.Item1);
                    toolBarWindow.top.OnNext((double)startUpPosition.Value.Item2);
                    onRootGridMouseDown = bo.ank;
                }
                else
                {
                    onRootGridMouseDown = bp.anl;
                }
            }
            else
            {
                // Edge distances pass through a filter whose predicate is built around the tuple
                // (0, 0, 0, 0), and only values it accepts reach the handler.
                var edgeDistChanged = RxObservable.filter<EdgeDistances>(
                    new bt(new bq(new EdgeDistances(0, 0, 0, 0)), br.anm), toolBarWindow.screenEdgeDist);
                var edgeDistSubscription = robustSubscribe<EdgeDistances>(new bu<Key>(toolBarWindow), edgeDistChanged);
                handleDis.Invoke(edgeDistSubscription);
                // The same subscription object is both registered for disposal and captured by the
                // root-grid mouse-down handler.
                onRootGridMouseDown = new bv(edgeDistSubscription);
            }

            // Screenshot save-stream requests are handled on the UI thread with access to
            // makeTopMost, and the subscription is disposed through handleDis.
            handleDis.Invoke(subscribeOnThread<FSharpFunc<System.IO.FileStream, Unit>>(
                new bw<Key, NativeBitmapImage>(winPars, toolsViewModel, makeTopMost), toolsViewModel.getScreenShotSaveStream));
            handleDis.Invoke(subscribeOnThread<Unit>(new bz<Key>(toolBarWindow), toolsViewModel.PenStrokeCompleted));

            FSharpFunc<string, FSharpFunc<string, Unit>> setText = new cb<Key, NativeBitmapImage>(getContent);
            FSharpFunc<string, CrossPlatformUI.TextBlock> findTextBlock = new cc<Key, NativeBitmapImage>(getContent);
            // The order of these six names matters. menuTextWidths follows it, the handler at the
            // menu-fit step receives the list, and the menu entries built further down are listed
            // in the same order.
            var menuTextBlocks = ListModule.OfArray(new[]
            {
                "menuAboutTextBlock",
                "menuHelpTextBlock",
                "menuSettingsTextBlock",
                "menuUpgradeTextBlock",
                "menuActivateProTextBlock",
                "menuQuitTextBlock"
            });
            // Each menu text block is prepared individually, and any subscriptions made there can
            // be registered through handleDis.
            FSharpFunc<string, Unit> setUpMenuTextBlock = new cd<Key, NativeBitmapImage>(getContainer, handleDis, findTextBlock);
            foreach (var name in menuTextBlocks)
            {
                setUpMenuTextBlock.Invoke(name);
            }

            // combineLatestSeq emits a list of the latest widths only once every one of the six
            // text blocks has reported a width. After that, any single change emits a new list.
            var menuTextWidths = RxObservable.combineLatestSeq<double>(
                SeqModule.Map<string, IObservable<double>>(new cg<Key, NativeBitmapImage>(getContainer), menuTextBlocks));
            // menuWidth reduces each list of widths to a single double.
            IObservable<double> menuWidth = RxObservable.map<IList<double>, double>(ch.ano, menuTextWidths);
            var slidingMenuWidth = new cm(new ck(new ci(12d), new cj(20d)), cl.anp);
            // Each new menu width is passed, together with slidingMenuWidth, to a handler that
            // writes slidingMenuGrid's width subject.
            handleDis.Invoke(robustSubscribe<double>(
                new co(slidingMenuWidth, new cn(getContainer.Invoke("slidingMenuGrid").width)), menuWidth));
            // Text is refreshed through setText whenever the language observable emits.
            handleDis.Invoke(UIUtils.langSubscribe(new cp(setText), toolsViewModel.Lang));

            // screenEdgeDist is a mapped view of the window's edge distances. Every later pipeline
            // that subscribes to it creates its own subscription to the source.
            IObservable<EdgeDistances> screenEdgeDist = RxObservable.map<EdgeDistances, EdgeDistances>(cq.anq, toolBarWindow.screenEdgeDist);
            var uiScale = toolBarWindow.uiScale;
            // scaleCondition maps each uiScale value to a bool and is passed to the upgrade and
            // about side windows.
            IObservable<bool> scaleCondition = RxObservable.map<double, bool>(cr.anr, uiScale);
            // The combined scale and edge-distance pair is given to a handler holding setText.
            robustSubscribe<Tuple<double, EdgeDistances>>(new cx(setText),
                RxObservable.combineLatest<double, EdgeDistances>(uiScale, screenEdgeDist));

            FSharpFunc<string, Unit> setUpDebugBorder = new cy<Key, NativeBitmapImage>(winPars, getContainer);
            foreach (var name in new[] { "debugTextBlockBorder1", "debugTextBlockBorder2" })
            {
                setUpDebugBorder.Invoke(name);
            }

            // The safe region is a fixed rectangle wrapped in Some. Downstream code reads this
            // option.
            toolBarWindow.safeRegion.OnNext(FSharpOption<CrossPlatformUI.Rectangle>.Some(new CrossPlatformUI.Rectangle(540d, 40d, 30d, 80d)));
            // Passing null emits F# unit, which signals a layout change after the subscriptions
            // above are in place.
            toolsViewModel.ScreenLayoutChanged.OnNext(null);
            // Once both left and top have values, every move emits the pair to a handler built on
            // toolsViewModel.
            FsObservable.Add<Tuple<double, double>>(new cz(toolsViewModel),
                RxObservable.combineLatest<double, double>(toolBarWindow.left, toolBarWindow.top));
            robustSubscribe<FSharpOption<Tuple<int, int>>>(dc.ans, toolsViewModel.WindowPosition);

            // The fit decision pairs a bool with a double computed from edge distances and menu
            // width. distinctUntilChanged suppresses identical pairs, and mapOnThread delivers
            // them on the UI thread.
            var menuFit = mapOnThread<Tuple<bool, double>>(RxObservable.distinctUntilChanged(
                RxObservable.map<Tuple<EdgeDistances, double>, Tuple<bool, double>>(dg.ant,
                    RxObservable.combineLatest<EdgeDistances, double>(screenEdgeDist, menuWidth))));
            // The menu-fit handler receives the same menuTextBlocks list, so its layout work lines
            // up with the six names above.
            handleDis.Invoke(robustSubscribe<Tuple<bool, double>>(
                new dn<Key, NativeBitmapImage>(getContainer, handleDis, findContainer, menuTextBlocks), menuFit));

            // As a BehaviorSubject, colorPickerLayout replays its latest parameters to the picker.
            // The pro-tools handler below also receives it and can replace them.
            var colorPickerLayout = new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(
                new ColorPickerControl.ColorPickerLayoutParams(576d, 590d, 150d));
            // The picker condition combines isPro with edge distances. It drives the dq handler
            // and is also passed into the picker's own parameters.
            IObservable<bool> colorPickerCondition = mapOnThread<bool>(
                RxObservable.map<Tuple<bool, EdgeDistances>, bool>(dp.anv,
                    RxObservable.combineLatest<bool, EdgeDistances>(toolsViewModel.isPro, screenEdgeDist)));
            FsObservable.Add<bool>(new dq<Key, NativeBitmapImage>(findContainer), colorPickerCondition);
            var colorPickerParams = new ColorPickerControl.CreateColorPickerParams(
                colorPickerLayout,
                new BehaviorSubject<FSharpOption<double>>(FSharpOption<double>.None),
                colorPickerCondition,
                toolsViewModel.isPro);
            // The colour callback is placed in a mutable F# ref cell, so whoever holds the cell
            // can swap the function. Its initial value wraps the view model's CurrentColor.
            var colorPicker = ColorPickerControl.createColorPicker<Key, NativeBitmapImage>(colorPickerParams,
                Operators.Ref<FSharpFunc<CrossPlatformUI.Color, Unit>>(new dt(dr.anw, new ds(toolsViewModel.CurrentColor))));
            // The picker's content is attached under toolbarContent.amz.
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(toolbarContent.amz, colorPicker.axq);

            // Only presses of ColorPickerButton pass this filter and reach the picker's axs
            // member.
            var colorPickerButtonPressed = RxObservable.filter<MenuButtons>(
                new dw(new du(MenuButtons.ColorPickerButton), dv.anx), buttonPressed);
            robustSubscribe<MenuButtons>(new dy(dx.any, colorPicker.axs), colorPickerButtonPressed);
            // Every CurrentColor change goes to a handler that finds containers by name.
            FsObservable.Add<ViewModel.Color>(new ea<Key, NativeBitmapImage>(findContainer), toolsViewModel.CurrentColor);

            // winPars.aly decides whether the three shadow elements get images or are hidden. The
            // names are case-sensitive, and "BottomShadow" is capitalised differently from the
            // other two.
            if (winPars.aly)
            {
                var topShadow = Images.ShadowTop();
                setImage.Invoke("topShadow").Invoke(topShadow);
                var bottomShadow = Images.ShadowBottom();
                setImage.Invoke("BottomShadow").Invoke(bottomShadow);
                var middleShadow = Images.ShadowMiddle();
                setImage.Invoke("middleShadow").Invoke(middleShadow);
            }
            else
            {
                findContainer.Invoke("topShadow").visible.OnNext(false);
                findContainer.Invoke("BottomShadow").visible.OnNext(false);
                findContainer.Invoke("middleShadow").visible.OnNext(false);
            }

            // The handler receives expandedColors and HideProTools together as a pair, starting
            // once both have emitted.
            subscribeOnThread<Tuple<bool, bool>>(new eb<Key, NativeBitmapImage>(winPars, findContainer),
                RxObservable.combineLatest<bool, bool>(toolsViewModel.expandedColors, toolsViewModel.HideProTools));
            var logo = Images.Logo();
            setImage.Invoke("logoImage").Invoke(logo);
            // Setting this flag makes a mouse-down on the logo ellipse drag the window.
            findContainer.Invoke("logoEllipse").dragWindowOnMouseDown.OnNext(true);
            // The rootGrid mouse-down runs whichever function was chosen in the start-up position
            // branch.
            handleDis.Invoke(robustSubscribe<CrossPlatformUI.MouseArgs>(new ec(onRootGridMouseDown), findContainer.Invoke("rootGrid").mouseDown));

            // Each margin subject is given its current value again, so that every subscriber
            // receives the existing margin once more.
            findContainer.Invoke("rollOutContainer1").margin.OnNext(findContainer.Invoke("rollOutContainer1").margin.Value);
            findContainer.Invoke("menuGrid").margin.OnNext(findContainer.Invoke("menuGrid").margin.Value);

            // The eye image's hover or press state is combined with a thread-marshalled,
            // de-duplicated InkVisible. Each pair is given to a handler that sets the eye image.
            var eyeImageState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(findContainer.Invoke("eyeImage"));
            var inkVisibleOnThread = mapOnThread<bool>(toolsViewModel.InkVisible);
            var eyeState = RxObservable.combineLatest<UIUtils.ButtonState, bool>(eyeImageState,
                System.Reactive.Linq.Observable.DistinctUntilChanged(inkVisibleOnThread));
            handleDis.Invoke(robustSubscribe<Tuple<UIUtils.ButtonState, bool>>(new ef<NativeBitmapImage>(Images, setImage), eyeState));
            // The eye image gets three separate mouse handlers: mouse-up goes to the view model,
            // mouse-down to buttonPressed, and mouse-enter to buttonHovered. A second mouse-down
            // handler is added further down.
            handleDis.Invoke(findContainer.Invoke("eyeImage").mouseUp.Subscribe(
                new Action<CrossPlatformUI.MouseArgs>(new eg(toolsViewModel).Invoke)));
            handleDis.Invoke(findContainer.Invoke("eyeImage").mouseDown.Subscribe(
                new Action<CrossPlatformUI.MouseArgs>(new eh(buttonPressed).Invoke)));
            handleDis.Invoke(findContainer.Invoke("eyeImage").mouseEnter.Subscribe(
                new Action<CrossPlatformUI.MouseArgs>(new ei(buttonHovered).Invoke)));

            // hotkeyText turns a key, a list of keys and a flag into display text. The same
            // function is passed to the tooltips, the buttons and the settings window.
            FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotkeyText = new ek<Key, NativeBitmapImage>(winPars);
            // The ink-visibility tooltip text includes the hotkey subject wrapped in Some, so its
            // text can follow hotkey changes.
            var inkVisibleTooltip = ToolbarButtonUtils.createTooltipObv<Key>(toolsViewModel, winPars.alt, hotkeyText,
                UIStrings.Strings.tooltips_inkvisible,
                FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>.Some(winPars.alt.InkVisibleHotkey));
            // The tooltip observable is paired with the element created from it, and the pair is
            // assigned to eyeImage.tooltip as Some.
            var inkVisibleTooltipElement = Tuple.Create(inkVisibleTooltip,
                CrossPlatformUI.EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(inkVisibleTooltip));
            findContainer.Invoke("eyeImage").tooltip.OnNext(
                FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>>
                    .Some(inkVisibleTooltipElement));

            // This one ref cell is shared by the InkVisibleDown handler and the InkVisible change
            // handler below, which lets the two coordinate on the same identifier.
            var inkToggleId = Operators.Ref<Guid>(Guid.NewGuid());
            // Both top margins are read once here. The handlers below receive these captured
            // numbers, not live margins.
            double translatingGridTop = findContainer.Invoke("translatingGrid1").margin.Value.Item2;
            double translatingShadowGridTop = findContainer.Invoke("translatingShawdowGrid").margin.Value.Item2;
            handleDis.Invoke(findContainer.Invoke("eyeImage").mouseDown.Subscribe(
                new Action<CrossPlatformUI.MouseArgs>(new en(toolsViewModel).Invoke)));
            // Each InkVisibleDown event runs a handler that has docking state, the window, the
            // element lookup, the shared id and both captured tops.
            robustSubscribe<Unit>(new eu<Key, NativeBitmapImage>(isDocked, toolsViewModel, toolBarWindow, findContainer,
                inkToggleId, translatingGridTop, translatingShadowGridTop), toolsViewModel.InkVisibleDown);
            // skip(1) drops the first InkVisible value, and distinctUntilChanged drops repeats.
            // For example, true, true, false becomes true, false after skip, and true, false after
            // distinct.
            var inkVisibleChanged = mapOnThread<bool>(RxObservable.distinctUntilChanged(RxObservable.skip<bool>(1, toolsViewModel.InkVisible)));
            handleDis.Invoke(robustSubscribe<bool>(new ex<Key, NativeBitmapImage>(winPars, isDocked, toolsViewModel, findContainer,
                inkToggleId, translatingGridTop, translatingShadowGridTop), inkVisibleChanged));

            // The menu starts hidden, and menuVisible replays its latest state to new subscribers.
            var menuVisible = new BehaviorSubject<bool>(false);
            var showUpgrade = global::FSharp.Control.Reactive.Subject<Unit>.broadcast;
            // Button subscriptions are collected in this ref-held F# list through
            // addButtonSubscription, separately from handleDis.
            var buttonSubscriptions = Operators.Ref(ListModule.Empty<IDisposable>());
            FSharpFunc<IDisposable, Unit> addButtonSubscription = new ez(buttonSubscriptions);
            var proToolsState = RxObservable.combineLatest<bool, Tuple<bool, bool>>(toolsViewModel.isPro,
                RxObservable.combineLatest<bool, bool>(toolsViewModel.HideProTools, toolsViewModel.expandedColors));
            // The pro-tools handler is given isPro, HideProTools and expandedColors together,
            // along with colorPickerLayout, so it can re-lay-out the picker.
            addButtonSubscription.Invoke(subscribeOnThread<Tuple<bool, Tuple<bool, bool>>>(
                new fa<Key, NativeBitmapImage>(winPars, findContainer, colorPickerLayout), proToolsState));
            // The three child lists are emptied before createButtons receives them as its button
            // containers.
            findChildren.Invoke("translatingGrid1Children").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            findChildren.Invoke("leftMenuGrid").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            findChildren.Invoke("rightMenuGrid").OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

            // The popup's display condition is derived only from edge distances and is delivered
            // on the UI thread.
            IObservable<bool> proPopupCondition = mapOnThread<bool>(RxObservable.map<EdgeDistances, bool>(fb.aoi, screenEdgeDist));
            // The popup shares showUpgrade, uiScale, the window and buttonHovered with the rest of
            // the toolbar.
            var proPopupParams = new PopupCommon.CreateProToolMarketingPopupParams<Key>(proPopupCondition, toolsViewModel.isPro,
                toolsViewModel.Lang, new fc(showUpgrade), uiScale, new fd(buttonHovered), winPars.amc, toolBarWindow);
            var proPopup = ProToolMarketingPopoupCrossPlatform.createCreateProToolMarketingPopup<NativeBitmapImage, Key>(proPopupParams);
            // The popup's content is added to rootGrid's children. Its aqy and aqz members are
            // kept as the show and hide functions used below.
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(findChildren.Invoke("rootGrid"), proPopup.aqx);
            var showProPopup = proPopup.aqy;
            var hideProPopup = proPopup.aqz;
            // onProButton is handed to createButtons and calls into showProPopup.
            FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> onProButton = new fe<NativeBitmapImage>(showProPopup);

            IObservable<bool> advertisingCondition = mapOnThread<bool>(RxObservable.map<EdgeDistances, bool>(ff.aoj, screenEdgeDist));
            // Advertising data is cached in an "advertisingCache" folder under the directory
            // winPars.amk.
            var advertisingParams = new PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>(advertisingCondition,
                toolsViewModel.isPro, toolsViewModel.Lang, winPars.alw, uiScale,
                System.IO.Path.Combine(winPars.amk, "advertisingCache"),
                new fg(buttonPressed), new fh(buttonHovered), new fi<Key, NativeBitmapImage>(winPars), winPars.amc, toolBarWindow);
            var advertisingPopup = AdvertisingPopupCrossPlatform.createAdvertisingPopup<Key, NativeBitmapImage>(advertisingParams);
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(findChildren.Invoke("advertisingGridContainer"), advertisingPopup.arj);
            // Only presses of the Advertising button reach the popup's arl member.
            var advertisingPressed = RxObservable.filter<MenuButtons>(new fl(new fj(MenuButtons.Advertising), fk.aok), buttonPressed);
            robustSubscribe<MenuButtons>(new fn(fm.aol, advertisingPopup.arl), advertisingPressed);
            // Every button press, whichever button it is, goes to a handler that holds
            // hideProPopup.
            robustSubscribe<MenuButtons>(new fp(fo.aom, hideProPopup), buttonPressed);

            // createButtons fills the three child lists emptied above. It wires its handlers to
            // the shared hover and press subjects and registers its subscriptions through
            // addButtonSubscription.
            ToolbarButtons.createButtons<Key, NativeBitmapImage>(
                false,
                findChildren.Invoke("translatingGrid1Children"),
                findChildren.Invoke("leftMenuGrid"),
                findChildren.Invoke("rightMenuGrid"),
                toolsViewModel,
                winPars.alt,
                screenEdgeDist,
                buttonHovered,
                buttonPressed,
                addButtonSubscription,
                onProButton,
                true,
                new BehaviorSubject<bool>(true),
                colorPicker,
                new fq(menuVisible),
                Images,
                winPars.amb,
                hotkeyText,
                winPars.amg,
                winPars.amh,
                winPars.amj,
                winPars.ami,
                toolsViewModel.previewFeatures);
            // menuVisible is updated from button presses, and the next line applies its value to
            // the containers.
            addButtonSubscription.Invoke(robustSubscribe<MenuButtons>(new fr(menuVisible), buttonPressed));
            addButtonSubscription.Invoke(robustSubscribe<bool>(new fs<Key, NativeBitmapImage>(findContainer), menuVisible));
            // One handler watches the mapped edge distances and another watches the raw source,
            // and both are disposed through handleDis.
            handleDis.Invoke(robustSubscribe<EdgeDistances>(ft.aon, screenEdgeDist));
            handleDis.Invoke(robustSubscribe<EdgeDistances>(fy.aoo, toolBarWindow.screenEdgeDist));
            // On close, a handler given the disposables collection runs.
            handleDis.Invoke(robustSubscribe<Unit>(new gb(disposables), toolBarWindow.closed));

            // sideWindowOffset starts at 0 and canMenuFitRight starts at true. Both are
            // BehaviorSubjects, so combineLatest on them emits immediately for these two.
            var sideWindowOffset = new BehaviorSubject<double>(0d);
            var canMenuFitRight = new BehaviorSubject<bool>(true);
            // Whether the menu fits on the right is recomputed from edge distances and the
            // side-window offset. Only changes are pushed into canMenuFitRight.
            var menuFitsRight = RxObservable.distinctUntilChanged(RxObservable.map<Tuple<EdgeDistances, double>, bool>(gc.aoq,
                RxObservable.combineLatest<EdgeDistances, double>(screenEdgeDist, sideWindowOffset)));
            handleDis.Invoke(robustSubscribe<bool>(new gd(canMenuFitRight), menuFitsRight));
            // This ref cell mirrors canMenuFitRight so that it can be read synchronously.
            var menuFitsRightFlag = Operators.Ref<bool>(true);
            robustSubscribe<bool>(new ge(menuFitsRightFlag), canMenuFitRight);
            // The offset and the fit flag together drive layout changes on named containers.
            robustSubscribe<Tuple<double, bool>>(new gf<Key, NativeBitmapImage>(findContainer),
                RxObservable.combineLatest<double, bool>(sideWindowOffset, canMenuFitRight));
            // The printf format yields a function from bool to text. For example, false gives
            // "canMenuFitRight: false".
            var formatCanMenuFitRight = ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<bool, string>>(
                new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("canMenuFitRight: %b"));
            robustSubscribe<bool>(new gi(new gg(formatCanMenuFitRight), gh.aor), canMenuFitRight);
            // Two handlers are subscribed to windowContainer's mouse-enter, and both receive every
            // event.
            robustSubscribe<CrossPlatformUI.MouseArgs>(new gj(buttonHovered), findContainer.Invoke("windowContainer").mouseEnter);
            handleDis.Invoke(robustSubscribe<CrossPlatformUI.MouseArgs>(new gk(buttonHovered), findContainer.Invoke("windowContainer").mouseEnter));

            // A null F# option is None, so no side window is open at start.
            var openSideWindow = Operators.Ref<FSharpOption<SideWindows.aa<Key, NativeBitmapImage>>>(null);
            var settingsParams = new SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage>(
                winPars.alt,
                winPars.als,
                hotkeyText,
                winPars.amd,
                toolsViewModel.Lang,
                toolsViewModel.SystemLang,
                toolsViewModel.isPro,
                canMenuFitRight,
                uiScale,
                true,
                winPars.alx,
                winPars.aly,
                winPars.amq,
                winPars.amp,
                toolBarWindow,
                winPars.amr,
                winPars.amx,
                toolsViewModel.previewFeatures,
                new gl(showUpgrade),
                winPars.ams);
            // Each side window is wrapped in a Lazy and built only when its Value is first read.
            var settingsSideWindow = LazyExtensions.Create<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>>(
                new gm<Key, NativeBitmapImage>(settingsParams));
            // The help window's parameters share canMenuFitRight and the language with the others.
            var helpParams = new SideWindows.CreateHelpSideWindowParam(toolsViewModel.Lang, canMenuFitRight, winPars.aly, winPars.amc);
            var helpSideWindow = LazyExtensions.Create<SideWindows.HelpSideWindow<Key, NativeBitmapImage>>(
                new gn<Key, NativeBitmapImage>(helpParams));
            // The upgrade window's parameters end with false, and the installer version built
            // below passes true in the same position.
            var upgradeParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.alv, toolsViewModel.Lang,
                canMenuFitRight, uiScale, scaleCondition, Images, winPars.aly, winPars.amc, toolBarWindow,
                winPars.ams, winPars.amt, winPars.amu, false, toolsViewModel.previewFeatures);
            var upgradeSideWindow = LazyExtensions.Create<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>>(
                new go<Key, NativeBitmapImage>(upgradeParams));
            var aboutParams = new SideWindows.CreateAboutSideWindowParam<NativeBitmapImage>(winPars.alu, toolsViewModel.Lang,
                canMenuFitRight, scaleCondition, new gp(showUpgrade), winPars.alx, winPars.aly, winPars.amc,
                new gq(toolBarWindow.dispatch), winPars.amm, winPars.amw);
            var aboutSideWindow = LazyExtensions.Create<SideWindows.AboutSideWindow<Key, NativeBitmapImage>>(
                new gr<Key, NativeBitmapImage>(aboutParams));

            // Inside this branch winPars.amv is true, so !winPars.amv always hides
            // translateToolbarDownGrid. The installer window is built eagerly here, not lazily.
            if (winPars.amv)
            {
                getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(!winPars.amv);
                var installerParams = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.alv, toolsViewModel.Lang,
                    canMenuFitRight, uiScale, scaleCondition, Images, winPars.aly, winPars.amc, toolBarWindow,
                    winPars.ams, winPars.amt, winPars.amu, true, toolsViewModel.previewFeatures);
                var installerSideWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(installerParams);
                // The installer window is cast to SideWindows.aa to reach its SideWindow content
                // and Reset. It is then reset with a boxed true.
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"),
                    ((SideWindows.aa<Key, NativeBitmapImage>)installerSideWindow).SideWindow);
                ((SideWindows.aa<Key, NativeBitmapImage>)installerSideWindow).Reset(FSharpOption<object>.Some(true));
            }

            // showSideWindow is curried: it takes a side window and then an optional argument. It
            // shares openSideWindow, sideWindowOffset and canMenuFitRight with the handlers around
            // it.
            FSharpFunc<SideWindows.aa<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> showSideWindow =
                new gs<Key, NativeBitmapImage>(buttonPressed, findContainer, sideWindowOffset, canMenuFitRight, openSideWindow);
            // Every emission on the showUpgrade broadcast subject, which the popup, settings and
            // about windows can trigger, is given to a handler holding the lazy upgrade window and
            // showSideWindow.
            robustSubscribe<Unit>(new gv<Key, NativeBitmapImage>(upgradeSideWindow, showSideWindow), showUpgrade);

            var sideWindowLoaderBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // The loader workflow receives the four lazy side windows and starts at once on the
            // current thread, like the window-tracking workflow.
            var sideWindowLoader = sideWindowLoaderBuilder.Delay<Unit>(new ha<Key, NativeBitmapImage>(findChildren,
                settingsSideWindow, helpSideWindow, upgradeSideWindow, aboutSideWindow, sideWindowLoaderBuilder));
            FSharpAsync.StartImmediate(sideWindowLoader, FSharpOption<CancellationToken>.None);

            // Each button press is reduced to unit and given to a handler that reads
            // openSideWindow.
            robustSubscribe<Unit>(new hc<Key, NativeBitmapImage>(findContainer, openSideWindow),
                RxObservable.map<MenuButtons, Unit>(hb.aov, buttonPressed));

            // Every menu entry uses the same two colour triples and differs only in its action.
            Tuple<MenuColors, MenuColors, FSharpFunc<Unit, Unit>> menuEntry(FSharpFunc<Unit, Unit> action) =>
                Tuple.Create(
                    Tuple.Create(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray),
                    Tuple.Create(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray),
                    action);
            // The six actions follow menuTextBlocks: about, help, settings, upgrade, activate pro
            // and quit. The last two-but-one entries both use upgradeSideWindow.
            var menuEntries = ListModule.OfArray(new[]
            {
                menuEntry(new hg<Key, NativeBitmapImage>(aboutSideWindow, showSideWindow)),
                menuEntry(new hk<Key, NativeBitmapImage>(helpSideWindow, showSideWindow)),
                menuEntry(new ho<Key, NativeBitmapImage>(settingsSideWindow, showSideWindow)),
                menuEntry(new ht<Key, NativeBitmapImage>(upgradeSideWindow, showSideWindow)),
                menuEntry(new hx<Key, NativeBitmapImage>(upgradeSideWindow, showSideWindow)),
                menuEntry(new hy(hideToolbar))
            });
            // The current children of menuStackPanel are turned into the menu button sequence.
            var menuButtons = hz<Key, NativeBitmapImage>.aow.Invoke(findChildren.Invoke("menuStackPanel").Value);
            // Seq.zip pairs buttons with entries in order and stops at the shorter sequence, so
            // unmatched buttons or entries get no handler.
            var menuItems = SeqModule.Zip(menuButtons, menuEntries);
            // Each pair is wired with access to handleDis and menuVisible.
            SeqModule.Iterate(new ii<Key, NativeBitmapImage>(handleDis, menuVisible), menuItems);

            handleDis.Invoke(subscribeOnThread<bool>(new ik<Key, NativeBitmapImage>(winPars, findContainer), toolsViewModel.isPro));
            // Window activation values are filtered before they reach a handler holding the view
            // model and the shared button subjects.
            handleDis.Invoke(robustSubscribe<bool>(new io(toolsViewModel, buttonPressed, buttonHovered),
                RxObservable.filter<bool>(il.apa, toolBarWindow.active)));
            handleDis.Invoke(UIUtils.langSubscribe(new ip(setText), toolsViewModel.Lang));
            // The ignore text block's expected size feeds a layout handler.
            handleDis.Invoke(robustSubscribe<Tuple<double, double>>(new iq<Key, NativeBitmapImage>(getContainer),
                findTextBlock.Invoke("ignoreTextBlock").expectedSize));
            subscribeOnThread<string>(new ir<Key, NativeBitmapImage>(winPars, toolsViewModel), toolsViewModel.ScreenShotError);

            // updateScreenFlag starts true. It is shared by the edge-distance handler and the
            // update screen.
            var updateScreenFlag = Operators.Ref<bool>(true);
            FsObservable.Add<bool>(new iu<Key, NativeBitmapImage>(findContainer, updateScreenFlag),
                RxObservable.distinctUntilChanged(RxObservable.map<EdgeDistances, bool>(it.apb, screenEdgeDist)));
            var updateScreenSubscriptions = Operators.Ref(ListModule.Empty<IDisposable>());
            FSharpFunc<Unit, Unit> resetUpdateScreen = new iw<Key, NativeBitmapImage>(findContainer, updateScreenSubscriptions);
            // The update screen is reset once before showUpdateScreen is built, with null serving
            // as F# unit.
            resetUpdateScreen.Invoke(null);
            FSharpFunc<string, Unit> showUpdateScreen = new ja<Key, NativeBitmapImage>(winPars, findContainer,
                updateScreenFlag, updateScreenSubscriptions, resetUpdateScreen);
            var ignoreTextBlock = findContainer.Invoke("ignoreTextBlock");
            FsObservable.Add<UIUtils.ButtonState>(new jc(findTextBlock),
                UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(ignoreTextBlock));
            // Update-screen requests are delayed by two seconds and then moved onto the UI thread
            // before showUpdateScreen runs.
            FsObservable.Add<ViewModel.UpdateScreenInfo>(new jd(showUpdateScreen),
                mapOnThread<ViewModel.UpdateScreenInfo>(
                    RxObservable.delay<ViewModel.UpdateScreenInfo>(TimeSpan.FromSeconds(2d), toolsViewModel.ShowUpdateScreen)));

            // A copy of InkWindowPressed transformed with 0.5 seconds is merged with the original,
            // so the handler receives each value from both streams.
            var inkWindowPressedDelayed = new je(TimeSpan.FromSeconds(0.5)).Invoke(toolsViewModel.InkWindowPressed);
            var inkWindowPressed = RxObservable.merge<bool>(inkWindowPressedDelayed, toolsViewModel.InkWindowPressed);
            handleDis.Invoke(subscribeOnThread<bool>(new jg(jf.apf, makeTopMost), inkWindowPressed));
            // A separate handler sees InkWindowPressed only when its value changes.
            handleDis.Invoke(subscribeOnThread<bool>(new jh<Key>(toolBarWindow),
                RxObservable.distinctUntilChanged<bool>(toolsViewModel.InkWindowPressed)));
        }
    }
}

/*
 * Wires the toolbar window at startup: Invoke subscribes handler objects to view-model subjects,
 * window subjects and container mouse events, binds images and tooltips, inserts the colour
 * picker, marketing and advertising popups, builds the toolbar and side-menu buttons and creates
 * the side windows lazily. Containers, content elements and child arrays are looked up by name
 * through getContainer, getContent and getChildren. Many subscription handles are consed onto the
 * shared disposables cell, which DisposeAllAction receives when the window closes; the translating
 * buttons collect theirs in a second cell. Derived streams such as screenEdgeDistances, menuWidth
 * and canMenuFitRight feed several layout handlers, and FSharpRef cells like sideMenu, tooltipGuid
 * and shouldToggleBeOn are shared between handlers. Subjects that later consumers read, such as
 * the fit flags and the emptied child arrays, are created or set before those consumers are built.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static EpicPenCommonUtils.Utils;
using static FSharp.Control.Reactive.ObservableModule;

public static partial class ToolbarWindow
{
    internal sealed partial class ToolbarBindings<Key, NativeBitmapImage>
    {
        /// <summary>
        /// Runs the whole setup once, with F# unit as its argument; its result is the
        /// subscriptions, OnNext calls and child insertions it makes. Several streams are observed
        /// on SynchronizationContext.Current as evaluated during this call, so it has to run on a
        /// thread that has the UI context; Rx's ObserveOn rejects a null context with
        /// ArgumentNullException.
        /// </summary>
        internal void Invoke(Unit unitArg)
        {
            // Reused for every subscription handle; after the next assignment, a handle stays
            // reachable from this method only if it was consed onto disposables.contents or
            // disposeTranslatingButtons.contents.
            IDisposable local;
            Subject<Unit> fst = toolsViewModel.AboutToQuit;
            // When AboutToQuit fires, HideContainer, built around toolBarWindowContainer, receives
            // the unit value. subscribeOnThread takes the handler first and the source second, the
            // same argument order robustSubscribe uses throughout.
            local = subscribeOnThread(new ToolbarWindow.HideContainer<Key, NativeBitmapImage>(toolBarWindowContainer), fst);
            // Each value from isWindowVisible is handed to SetContainerVisible, which holds
            // toolbarContent rather than the outer container.
            local = subscribeOnThread(new ToolbarWindow.SetContainerVisible<Key, NativeBitmapImage>(toolbarContent), isWindowVisible);
            Subject<CrossPlatformUI.MouseArgs> fst2 = toolBarWindowContainer.mouseUp;
            Subject<Unit> snd = toolsViewModel.ToolbarClicked;
            // Mouse-up events on the outer container reach ToolbarClicked in two hops:
            // MouseClickForwarder gets the MouseArgs and calls forwardToolbarClick, a
            // ForwardToSubject wrapper around the ToolbarClicked subject. AddToObservable returns
            // unit, so no handle exists to collect here.
            FSharpFunc<Unit, Unit> forwardToolbarClick = new ToolbarWindow.ForwardToSubject(snd);
            CommonExtensions.AddToObservable(fst2, new ToolbarWindow.MouseClickForwarder(forwardToolbarClick));
            // DefaultAsyncBuilder.Delay wraps DelayedToolbarUpdate in an async workflow without
            // running it. StartImmediate then starts it on the current thread, where it runs
            // synchronously until its first asynchronous wait; the null argument means no
            // cancellation token is passed, so the default one is used.
            FSharpAsync<Unit> fSharpAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ToolbarWindow.DelayedToolbarUpdate<Key, NativeBitmapImage>(toolBarWindow, toolbarContent));
            FSharpAsync.StartImmediate(fSharpAsync, null);
            // LogoUpdater gets the image source together with getContent and getContainer, the two
            // name-based lookups that most handlers below also receive.
            ToolbarWindow.LogoUpdater<Key, NativeBitmapImage> logoUpdater = new ToolbarWindow.LogoUpdater<Key, NativeBitmapImage>(this.Images, getContent, getContainer);
            ToolbarWindow.ActiveWhiteboardPredicate activeWhiteboard = ToolbarWindow.ActiveWhiteboardPredicate.Instance;
            // The pair given to ActiveWhiteboardPredicate is (InkVisible, WhiteboardMode), in that
            // order, because combineLatest takes snd2 first. Both are BehaviorSubjects, so the
            // combination emits as soon as it is subscribed.
            BehaviorSubject<ViewModel.WhiteboardMode> fst3 = toolsViewModel.WhiteboardMode;
            BehaviorSubject<bool> snd2 = toolsViewModel.InkVisible;
            // ActiveWhiteboardPredicate reduces the pair from InkVisible and WhiteboardMode.
            // DistinctUntilChanged then lets the logo update only when that result flips.
            local = robustSubscribe(logoUpdater, Observable.DistinctUntilChanged(map(activeWhiteboard, combineLatest(snd2, fst3))));
            // Values from mouseUpExt go to ButtonStateResetter, which holds the same buttonPressed
            // and buttonHovered subjects that the toolbar buttons created below receive.
            local = subscribeOnThread(new ToolbarWindow.ButtonStateResetter<Key>(toolsViewModel, toolBarWindow, buttonPressed, buttonHovered), mouseUpExt);
            Subject<Unit> closed = toolBarWindow.closed;
            // When the window's closed subject fires, DockNotificationShown receives the
            // notifyIconClicksSinceDock counter and the showRunningBackgroundNotification callback
            // along with the view model.
            local = robustSubscribe(new ToolbarWindow.DockNotificationShown(toolsViewModel, notifyIconClicksSinceDock, showRunningBackgroundNotification), closed);
            // Cons puts the newest handle at the head, so disposables.contents lists handles in
            // reverse order of subscription. DisposeAllAction and SideMenuSubscriber are given the
            // cell itself, not a snapshot of the list, so handles consed after they are built are
            // still in the cell they hold.
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // getScreenShotSaveStream carries functions that take an open FileStream. Each such
            // writer function is handed to SaveScreenshotHandler, which also holds winPars, the
            // view model and the window.
            Subject<FSharpFunc<FileStream, Unit>> fst4 = toolsViewModel.getScreenShotSaveStream;
            local = subscribeOnThread(new ToolbarWindow.SaveScreenshotHandler<Key, NativeBitmapImage>(winPars, toolsViewModel, toolBarWindow), fst4);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // closed is reused to hold PenStrokeCompleted; each completed stroke reaches
            // ToolbarActivator, which holds the window.
            closed = toolsViewModel.PenStrokeCompleted;
            local = subscribeOnThread(new ToolbarWindow.ToolbarActivator<Key>(toolBarWindow), closed);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // Six menu text-block names, in the order About, Help, Settings, Upgrade, ActivatePro,
            // Quit. The same list is reused for the combined width stream and for
            // MenuPositionSetter. It has as many entries as buttonsParams further down.
            FSharpList<string> fSharpList = FSharpList<string>.Cons("menuAboutTextBlock", FSharpList<string>.Cons("menuHelpTextBlock", FSharpList<string>.Cons("menuSettingsTextBlock", FSharpList<string>.Cons("menuUpgradeTextBlock", FSharpList<string>.Cons("menuActivateProTextBlock", FSharpList<string>.Cons("menuQuitTextBlock", FSharpList<string>.Empty))))));
            FSharpList<string> fSharpList2 = fSharpList;
            // Walks the F# list by hand. The empty list is the only node whose TailOrNull is null,
            // so the loop stops there, and HeadOrDefault is read only on a non-empty node. With
            // the six names the body runs six times, from menuAboutTextBlock to menuQuitTextBlock.
            for (;;)
            {
                var tailOrNull = fSharpList2.TailOrNull;
                if (tailOrNull == null)
                {
                    break;
                }
                string arg00 = fSharpList2.HeadOrDefault;
                // For each name, the content element and the container registered under that same
                // name are passed to bindTextBlockContainerWidth. The returned handle goes into
                // disposables.
                local = EpicPenUIImplementationUtils.bindTextBlockContainerWidth<Key, NativeBitmapImage>(ToolbarWindow.FindContent<Key, NativeBitmapImage>(getContent, arg00), getContainer.Invoke(arg00));
                disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
                fSharpList2 = tailOrNull;
            }
            // menuWidth maps each of the six names to its container's width stream and combines
            // them. CombineLatest over a sequence emits a list only after every source has
            // produced a value: if five widths are known and the sixth is not, nothing is emitted.
            // After that, any single width change emits the full six-element list, which
            // ListValueSelector reduces to one double.
            IObservable<double> menuWidth = map(ToolbarWindow.ListValueSelector.Instance, Observable.CombineLatest<double>(SeqModule.Map(new ToolbarWindow.WidthObservableSelector<Key, NativeBitmapImage>(getContainer), fSharpList)));
            // ToolbarOffsetCalculator receives each reduced menu width together with this pusher,
            // which wraps the width subject of slidingMenuGrid.
            ToolbarWindow.OptionalDoublePusher slidingMenuWidthPusher = new ToolbarWindow.OptionalDoublePusher(getContainer.Invoke("slidingMenuGrid").width);
            local = robustSubscribe(new ToolbarWindow.ToolbarOffsetCalculator(slidingMenuWidthPusher), menuWidth);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // The handler's type shows what langMap delivers: for each Lang value, a function that
            // picks a string from a list of (Lang, text) pairs. MenuTextUpdater applies it through
            // getContent. A second langMap subscription near the end does the same with
            // UpdateTextLocalizer.
            FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit> textUpdater = new ToolbarWindow.MenuTextUpdater<Key, NativeBitmapImage>(getContent);
            BehaviorSubject<ViewModel.Lang> obv = toolsViewModel.Lang;
            local = robustSubscribe(textUpdater, UIUtils.langMap(obv));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // screenEdgeDist holds an optional 5-tuple of four doubles and a string.
            // ScreenBoundsOffset maps it to an optional 4-tuple. That derived stream feeds the
            // debug logger, menu placement, colour picker fit, both popups, createButtons,
            // canMenuFitRight and the arrow updater. Each of those subscribes to screenEdgeDist
            // again through its own map, because the mapped stream is not shared.
            BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>> behaviorSubject2 = toolBarWindow.screenEdgeDist;
            IObservable<FSharpOption<Tuple<double, double, double, double>>> screenEdgeDistances = map(ToolbarWindow.ScreenBoundsOffset.Instance, behaviorSubject2);
            BehaviorSubject<double> behaviorSubject3 = toolBarWindow.uiScale;
            // useHighRes is a bool that HighDpiScaleChecker derives from uiScale, and the upgrade
            // and about side windows receive it. The raw uiScale subject, behaviorSubject3, goes
            // to the popups and the settings window.
            IObservable<bool> useHighRes = map(ToolbarWindow.HighDpiScaleChecker.Instance, behaviorSubject3);
            // The debug logger is subscribed only when debugTextBlockVisible is set, and it
            // receives (uiScale, screen-edge distances) pairs.
            if (winPars.debugTextBlockVisible)
            {
                local = robustSubscribe(new ToolbarWindow.ScreenEdgeDistanceLogger<Key, NativeBitmapImage>(getContent), combineLatest(behaviorSubject3, screenEdgeDistances));
            }
            // The same flag is pushed into the visible subject of both debug border containers, so
            // the borders are shown exactly when the logger above is subscribed.
            FSharpList<string> fSharpList3 = FSharpList<string>.Cons("debugTextBlockBorder1", FSharpList<string>.Cons("debugTextBlockBorder2", FSharpList<string>.Empty));
            FSharpList<string> fSharpList4 = fSharpList3;
            for (;;)
            {
                var tailOrNull2 = fSharpList4.TailOrNull;
                if (tailOrNull2 == null)
                {
                    break;
                }
                string borderName = fSharpList4.HeadOrDefault;
                ((SubjectBase<bool>)getContainer.Invoke(borderName).visible).OnNext(winPars.debugTextBlockVisible);
                fSharpList4 = tailOrNull2;
            }
            ((SubjectBase<FSharpOption<CrossPlatformUI.Rectangle>>)toolBarWindow.safeRegion).OnNext(FSharpOption<CrossPlatformUI.Rectangle>.Some(new CrossPlatformUI.Rectangle(540.0, 40.0, 34.0, 80.0)));
            ((SubjectBase<Unit>)toolsViewModel.ScreenLayoutChanged).OnNext(null);
            // Just above, safeRegion receives a fixed Some rectangle and ScreenLayoutChanged fires
            // once with F# unit (null). Each topLeft value, a point paired with an optional
            // string, then goes to ToolsPointPublisher; the current value is handed over as soon
            // as AddToObservable subscribes.
            BehaviorSubject<Tuple<CrossPlatformUI.Point, FSharpOption<string>>> behaviorSubject4 = toolBarWindow.topLeft;
            FSharpFunc<Tuple<CrossPlatformUI.Point, FSharpOption<string>>, Unit> topLeftPublisher = new ToolbarWindow.ToolsPointPublisher(toolsViewModel);
            CommonExtensions.AddToObservable(behaviorSubject4, topLeftPublisher);
            // Menu placement combines screenEdgeDistances with menuWidth, so it produces nothing
            // until all six menu widths have arrived. MenuFitsRightCalculator reduces each pair,
            // DistinctUntilChanged keeps repeated results from reaching MenuPositionSetter, and
            // ObserveOn runs the setter on the UI context captured here.
            local = robustSubscribe(new ToolbarWindow.MenuPositionSetter<Key, NativeBitmapImage>(getContainer, disposables, fSharpList), Observable.ObserveOn(Observable.DistinctUntilChanged(map(ToolbarWindow.MenuFitsRightCalculator.Instance, combineLatest(screenEdgeDistances, menuWidth))), SynchronizationContext.Current));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // fst5 starts with fixed colour-picker layout numbers and is handed to the picker.
            // ColorPickerLayoutUpdater later receives the same subject, so any value it pushes
            // replaces this starting layout for the picker.
            BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams> fst5 = new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(new ColorPickerControl.ColorPickerLayoutParams(576.0, 590.0, 150.0));
            ToolbarWindow.ColorPickerFitsCheck mapping = ToolbarWindow.ColorPickerFitsCheck.Instance;
            BehaviorSubject<bool> snd3 = toolsViewModel.isPro;
            IObservable<Tuple<bool, FSharpOption<Tuple<double, double, double, double>>>> source = combineLatest(snd3, screenEdgeDistances);
            // This decides the right-triangle visibility from isPro and the screen offsets, on the
            // UI context. The same stream is passed to the colour picker.
            IObservable<bool> colorPickerFitsRight = Observable.ObserveOn(map(mapping, source), SynchronizationContext.Current);
            CommonExtensions.AddToObservable(colorPickerFitsRight, new ToolbarWindow.RightTriangleVisibilitySetter<Key, NativeBitmapImage>(getContainer));
            // Besides the layout subject, the picker gets a second optional-double subject that
            // starts at None (F# represents None as null), the colorPickerFitsRight stream and
            // isPro.
            ColorPickerControl.CreateColorPickerParams colorPickerParams = new ColorPickerControl.CreateColorPickerParams(fst5, new BehaviorSubject<FSharpOption<double>>(null), colorPickerFitsRight, toolsViewModel.isPro);
            BehaviorSubject<ViewModel.Color> colorSubject = toolsViewModel.CurrentColor;
            FSharpFunc<ViewModel.Color, Unit> colorForwarder = new ToolbarWindow.ColorSubjectForwarder(colorSubject);
            // Colours chosen in the picker flow back through writeBackHandler. ColorConverterSink
            // takes a CrossPlatformUI.Color and passes the result to ColorSubjectForwarder, which
            // holds CurrentColor. The handler sits in a mutable FSharpRef, so anything holding the
            // cell can replace it after the picker is created.
            FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> writeBackHandler = new FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>>(new ToolbarWindow.ColorConverterSink(colorForwarder));
            ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> colourPickerController = ColorPickerControl.createColorPicker<Key, NativeBitmapImage>(colorPickerParams, writeBackHandler);
            // The picker's content is inserted into toolbarContent.gridChildren2. The controller
            // also exposes hideAction, which is used next.
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(toolbarContent.gridChildren2, colourPickerController.colorPickerContent);
            FSharpFunc<Unit, Unit> hideColorPicker = colourPickerController.hideAction;
            ToolbarWindow.MenuButtonsUnitAdapter hideColorPickerOnOtherButton = new ToolbarWindow.MenuButtonsUnitAdapter(hideColorPicker);
            ToolbarButtonUtils.MenuButtons colorPickerButton = ToolbarButtonUtils.MenuButtons.ColorPickerButton;
            FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> isColorPickerButton = new ToolbarWindow.MenuButtonsEqualityTest(colorPickerButton);
            // Any press on a menu button other than ColorPickerButton hides the colour picker. The
            // equality test is negated and used to filter buttonPressed, and the adapter takes a
            // MenuButtons value while wrapping a unit-to-unit hideAction.
            local = robustSubscribe(hideColorPickerOnOtherButton, filter(new ToolbarWindow.MenuButtonsPredicateNegation(isColorPickerButton), buttonPressed));
            colorSubject = toolsViewModel.CurrentColor;
            // Each CurrentColor value, including the current one replayed on subscription, goes to
            // ColorContainerHandler.
            CommonExtensions.AddToObservable(colorSubject, new ToolbarWindow.ColorContainerHandler<Key, NativeBitmapImage>(getContainer));
            CrossPlatformUI.BitmapImage<NativeBitmapImage> bitmapImage;
            // With renderDropShadow set, the three shadow elements get their images. Otherwise
            // their containers' visible subjects are set to false and no image is bound.
            if (winPars.renderDropShadow)
            {
                bitmapImage = this.Images.getImageSource("shadow_top");
                BindImage<Key, NativeBitmapImage>(getContent, "topShadow").Invoke(bitmapImage);
                bitmapImage = this.Images.getImageSource("shadow_bottom");
                BindImage<Key, NativeBitmapImage>(getContent, "BottomShadow").Invoke(bitmapImage);
                bitmapImage = this.Images.getImageSource("shadow_middle");
                BindImage<Key, NativeBitmapImage>(getContent, "middleShadow").Invoke(bitmapImage);
            }
            else
            {
                ((SubjectBase<bool>)getContainer.Invoke("topShadow").visible).OnNext(false);
                ((SubjectBase<bool>)getContainer.Invoke("BottomShadow").visible).OnNext(false);
                ((SubjectBase<bool>)getContainer.Invoke("middleShadow").visible).OnNext(false);
            }
            snd3 = toolsViewModel.expandedColors;
            // snd3 is reused for expandedColors, and ShadowLayoutUpdater reacts to
            // (expandedColors, HideProTools) pairs.
            local = subscribeOnThread(new ToolbarWindow.ShadowLayoutUpdater<Key, NativeBitmapImage>(getContainer), combineLatest(snd3, toolsViewModel.HideProTools));
            bitmapImage = this.Images.getImageSource("logo");
            // The logo image is bound to logoImage. Right after that, the logoEllipse container's
            // dragWindowOnMouseDown subject receives true.
            BindImage<Key, NativeBitmapImage>(getContent, "logoImage").Invoke(bitmapImage);
            ((SubjectBase<bool>)getContainer.Invoke("logoEllipse").dragWindowOnMouseDown).OnNext(true);
            fst2 = getContainer.Invoke("rootGrid").mouseDown;
            // rootGrid mouse-down is subscribed to NoOpMouseHandler and the handle is kept. The
            // two OnNext calls that follow push the current margin Value of rollOutContainer1 and
            // menuGrid back into their own subjects, so subscribers receive the same margins
            // again.
            local = robustSubscribe(ToolbarWindow.NoOpMouseHandler.Instance, fst2);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            ((SubjectBase<Tuple<double, double, double, double>>)getContainer.Invoke("rollOutContainer1").margin).OnNext(getContainer.Invoke("rollOutContainer1").margin.Value);
            ((SubjectBase<Tuple<double, double, double, double>>)getContainer.Invoke("menuGrid").margin).OnNext(getContainer.Invoke("menuGrid").margin.Value);
            ToolbarWindow.EyeImageSelector<Key, NativeBitmapImage> factory = new ToolbarWindow.EyeImageSelector<Key, NativeBitmapImage>(this.Images, getContent);
            // source2 is a BehaviorSubject of UIUtils.ButtonState derived from the eyeImage
            // container, and it is paired with InkVisible for EyeImageSelector.
            BehaviorSubject<UIUtils.ButtonState> source2 = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer.Invoke("eyeImage"));
            snd3 = toolsViewModel.InkVisible;
            // The eye image tracks both its button state and InkVisible. InkVisible is moved onto the UI
            // context and de-duplicated first.
            local = robustSubscribe(factory, combineLatest(source2, Observable.DistinctUntilChanged(Observable.ObserveOn(snd3, SynchronizationContext.Current))));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // Raw Subscribe calls wire the eyeImage mouse events. Mouse-up goes to
            // ToggleVisibilityHandler, mouse-down to ButtonPressedNotifier and mouse-enter to
            // ButtonHoveredNotifier. Each Invoke is wrapped as an Action of MouseArgs, and each
            // handle is kept in disposables.
            local = getContainer.Invoke("eyeImage").mouseUp.Subscribe(new System.Action<CrossPlatformUI.MouseArgs>(new ToolbarWindow.ToggleVisibilityHandler(toolsViewModel).Invoke));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            local = getContainer.Invoke("eyeImage").mouseDown.Subscribe(new System.Action<CrossPlatformUI.MouseArgs>(new ToolbarWindow.ButtonPressedNotifier(buttonPressed).Invoke));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            local = getContainer.Invoke("eyeImage").mouseEnter.Subscribe(new System.Action<CrossPlatformUI.MouseArgs>(new ToolbarWindow.ButtonHoveredNotifier(buttonHovered).Invoke));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // getTooltip turns a (Key, list of Key, bool) hotkey tuple into text using winPars.
            // createButtons and the settings side window reuse it.
            FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> getTooltip = new ToolbarWindow.HotkeyTextFormatter<Key, NativeBitmapImage>(winPars);
            // The eye tooltip stream is built from the InkVisible tooltip string and the
            // InkVisibleHotkey subject. That stream and the element created from it are paired,
            // and the pair is pushed as Some into eyeImage's tooltip subject.
            IObservable<Tuple<string, FSharpOption<string>>> obs = ToolbarButtonUtils.createTooltipObv<Key>(toolsViewModel, winPars.settingsViewModel, getTooltip, UIStrings.Strings.tooltips_inkvisible, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>.Some(winPars.settingsViewModel.InkVisibleHotkey));
            CrossPlatformUI.Content<Key, NativeBitmapImage> tooltip = EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(obs);
            Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>> tupledArg = new Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>(obs, tooltip);
            ((SubjectBase<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>>>)getContainer.Invoke("eyeImage").tooltip).OnNext(FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CrossPlatformUI.Content<Key, NativeBitmapImage>>>.Some(tupledArg));
            // tooltipGuid starts as a fresh Guid. DebouncedToolbarAnimation and
            // ToolbarVisibilityHandler are given the same cell, so a value one stores is the one
            // the other reads.
            FSharpRef<Guid> tooltipGuid = new FSharpRef<Guid>(Guid.NewGuid());
            // Item2 of each margin tuple is read only once, at setup. Later changes to the
            // translatingGrid1 or translatingShawdowGrid margins are not reflected in toolbarTopMargin
            // or shadowTopMargin.
            Tuple<double, double, double, double> origin = getContainer.Invoke("translatingGrid1").margin.Value;
            double toolbarTopMargin = origin.Item2;
            origin = getContainer.Invoke("translatingShawdowGrid").margin.Value;
            double shadowTopMargin = origin.Item2;
            // A second mouse-down subscription on eyeImage; both this one and
            // ButtonPressedNotifier run on each press.
            local = getContainer.Invoke("eyeImage").mouseDown.Subscribe(new System.Action<CrossPlatformUI.MouseArgs>(new ToolbarWindow.ToolsRefreshNotifier(toolsViewModel).Invoke));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            closed = toolsViewModel.InkVisibleDown;
            // InkVisibleDown drives DebouncedToolbarAnimation, which is given isDocked, the shared
            // tooltipGuid and the two top margins read above.
            local = robustSubscribe(new ToolbarWindow.DebouncedToolbarAnimation<Key, NativeBitmapImage>(isDocked, toolsViewModel, toolBarWindow, getContainer, tooltipGuid, toolbarTopMargin, shadowTopMargin), closed);
            ToolbarWindow.ToolbarVisibilityHandler<Key, NativeBitmapImage> onDocked = new ToolbarWindow.ToolbarVisibilityHandler<Key, NativeBitmapImage>(isDocked, toolsViewModel, getContainer, tooltipGuid, toolbarTopMargin, shadowTopMargin);
            snd3 = toolsViewModel.InkVisible;
            // Skip(1) drops the value that InkVisible replays on subscription, so onDocked sees
            // only changes made after setup. If InkVisible holds true and then emits false, false,
            // true, the handler receives false and then true, both on the UI context.
            local = robustSubscribe(onDocked, Observable.ObserveOn(Observable.DistinctUntilChanged(Observable.Skip(snd3, 1)), SynchronizationContext.Current));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // shouldAppearSubject starts false. createButtons gets a ShowSideMenuAction over it,
            // every button press goes through HideSideMenuAction, and SideMenuSubscriber holds it.
            // SlidingMenuVisibilityAction reads it and receives the initial false as soon as it
            // subscribes.
            BehaviorSubject<bool> shouldAppearSubject = new BehaviorSubject<bool>(false);
            // The marketing popup, settings window and about window each hold this subject through
            // their wrappers. UpgradeWindowInvoker is subscribed to it further down, so values
            // they push reach it.
            Subject<Unit> showBuyScreenSubject = new Subject<Unit>();
            // A second handle list, separate from disposables. ButtonDisposableCollector is passed
            // to createButtons as its collector, and two subscriptions below are also consed onto
            // this cell directly.
            FSharpRef<FSharpList<IDisposable>> disposeTranslatingButtons = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);
            FSharpFunc<IDisposable, Unit> defaultContainerChildren = new ToolbarWindow.ButtonDisposableCollector(disposeTranslatingButtons);
            ToolbarWindow.ColorPickerLayoutUpdater<Key, NativeBitmapImage> translatingToolbarStateChanged = new ToolbarWindow.ColorPickerLayoutUpdater<Key, NativeBitmapImage>(getContainer, fst5);
            BehaviorSubject<bool> fst6 = toolsViewModel.expandedColors;
            BehaviorSubject<bool> snd4 = toolsViewModel.isPro;
            // snd5 is (isPro, expandedColors), and it is built before fst6 is reassigned to
            // isTrial, so it keeps expandedColors. The updater therefore receives ((isTrial,
            // HideProTools), (isPro, expandedColors)) and also holds fst5, the colour-picker
            // layout subject.
            IObservable<Tuple<bool, bool>> snd5 = combineLatest(snd4, fst6);
            fst6 = toolsViewModel.isTrial;
            local = subscribeOnThread(translatingToolbarStateChanged, combineLatest(combineLatest(fst6, toolsViewModel.HideProTools), snd5));
            disposeTranslatingButtons.contents = FSharpList<IDisposable>.Cons(local, disposeTranslatingButtons.contents);
            ((SubjectBase<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>)getChildren.Invoke("translatingGrid1Children")).OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            ((SubjectBase<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>)getChildren.Invoke("leftMenuGrid")).OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            ((SubjectBase<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>)getChildren.Invoke("rightMenuGrid")).OnNext(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
            // The three child subjects just above were set to empty arrays, so createButtons later
            // fills containers that start empty. shouldFitRight for the marketing popup comes from
            // ScreenEdgeOverlapPredicate. The variable is later reassigned to a
            // ScreenEdgeWidthPredicate stream for the advertising popup, so each popup gets its
            // own test on the distances.
            IObservable<bool> shouldFitRight = Observable.ObserveOn(map(ToolbarWindow.ScreenEdgeOverlapPredicate.Instance, screenEdgeDistances), SynchronizationContext.Current);
            // The popup's content goes into rootGrid. Its showAction is wrapped as
            // openFreemiumPromotion for createButtons, and its hideAction runs on every button
            // press.
            PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage> proToolMarketingPopupController = ProToolMarketingPopoupCrossPlatform.createCreateProToolMarketingPopup<NativeBitmapImage, Key>(new PopupCommon.CreateProToolMarketingPopupParams<Key>(shouldFitRight, toolsViewModel.isPro, toolsViewModel.Lang, new ToolbarWindow.ShowBuyScreenForwarder(showBuyScreenSubject), behaviorSubject3, new ToolbarWindow.ButtonHoveredNotifier2(buttonHovered), winPars.openURL, toolBarWindow));
            CrossPlatformUI.Content<Key, NativeBitmapImage> content = proToolMarketingPopupController.popupContent;
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("rootGrid"), content);
            FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> item2 = proToolMarketingPopupController.showAction;
            FSharpFunc<Unit, Unit> hideMarketingPopup = proToolMarketingPopupController.hideAction;
            FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> openFreemiumPromotion = new ToolbarWindow.MarketingPopUpAdapter<NativeBitmapImage>(item2);
            shouldFitRight = Observable.ObserveOn(map(ToolbarWindow.ScreenEdgeWidthPredicate.Instance, screenEdgeDistances), SynchronizationContext.Current);
            // The advertising cache path is built under winPars.localStorageDir.
            PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage> advertisingPopupController = AdvertisingPopupCrossPlatform.createAdvertisingPopup<Key, NativeBitmapImage>(new PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>(shouldFitRight, toolsViewModel.isPro, toolsViewModel.Lang, winPars.advertisingViewModel, behaviorSubject3, Path.Combine(winPars.localStorageDir, "advertisingCache"), new ToolbarWindow.AdvertisingPressedAction(buttonPressed), new ToolbarWindow.AdvertisingHoveredAction(buttonHovered), new ToolbarWindow.ImageLoader<Key, NativeBitmapImage>(winPars), winPars.openURL, toolBarWindow));
            content = advertisingPopupController.adPopupContent;
            CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("advertisingGridContainer"), content);
            FSharpFunc<Unit, Unit> closeWindow = advertisingPopupController.hideAdAction;
            // The ad is hidden on a press of any button other than Advertising, using the same
            // negate-and-filter pattern as the colour picker. The marketing popup's hide, by
            // contrast, runs on every press without a filter.
            ToolbarWindow.ButtonToUnitAdapter closeAdvertisingOnOtherButton = new ToolbarWindow.ButtonToUnitAdapter(closeWindow);
            ToolbarButtonUtils.MenuButtons advertising = ToolbarButtonUtils.MenuButtons.Advertising;
            FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> isAdvertisingButton = new ToolbarWindow.ButtonEqualityPredicate(advertising);
            local = robustSubscribe(closeAdvertisingOnOtherButton, filter(new ToolbarWindow.NegatedButtonPredicate(isAdvertisingButton), buttonPressed));
            local = robustSubscribe(new ToolbarWindow.HideMarketingPopupAction(hideMarketingPopup), buttonPressed);
            // createButtons fills translatingGrid1Children, leftMenuGrid and rightMenuGrid. It
            // receives the view models, the shared hover and press subjects, the handle collector,
            // the promotion opener, the colour picker controller and the side-menu trigger. It
            // also gets a BehaviorSubject starting at true that nothing else here holds.
            ToolbarButtons.createButtons<Key, NativeBitmapImage>(getChildren.Invoke("translatingGrid1Children"), getChildren.Invoke("leftMenuGrid"), getChildren.Invoke("rightMenuGrid"), toolsViewModel, winPars.settingsViewModel, screenEdgeDistances, buttonHovered, buttonPressed, defaultContainerChildren, openFreemiumPromotion, true, new BehaviorSubject<bool>(true), colourPickerController, new ToolbarWindow.ShowSideMenuAction(shouldAppearSubject), this.Images, winPars.createDotImage, getTooltip, toolsViewModel.previewFeatures);
            local = robustSubscribe(new ToolbarWindow.HideSideMenuAction(shouldAppearSubject), buttonPressed);
            disposeTranslatingButtons.contents = FSharpList<IDisposable>.Cons(local, disposeTranslatingButtons.contents);
            local = robustSubscribe(new ToolbarWindow.SlidingMenuVisibilityAction<Key, NativeBitmapImage>(getContainer), shouldAppearSubject);
            disposeTranslatingButtons.contents = FSharpList<IDisposable>.Cons(local, disposeTranslatingButtons.contents);
            behaviorSubject2 = toolBarWindow.screenEdgeDist;
            local = robustSubscribe(ToolbarWindow.ScreenEdgeLogger.Instance, behaviorSubject2);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            Subject<Unit> closedSubject = toolBarWindow.closed;
            // When the window closes, DisposeAllAction receives the disposables cell, and its own
            // handle is consed onto that same list right after.
            local = robustSubscribe(new ToolbarWindow.DisposeAllAction(disposables), closedSubject);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // sidesHeightSubject starts at 0.0 and canMenuFitRight at true. ScreenEdgeLessThanTest
            // reduces (distances, height) pairs to a bool, and because of DistinctUntilChanged,
            // canMenuFitRight is pushed only when that result flips. The side windows,
            // MenuMarginUpdater2 and the logging subscription all read canMenuFitRight.
            BehaviorSubject<double> sidesHeightSubject = new BehaviorSubject<double>(0.0);
            BehaviorSubject<bool> canMenuFitRight = new BehaviorSubject<bool>(true);
            local = robustSubscribe(new ToolbarWindow.ValueForwardAction(canMenuFitRight), Observable.DistinctUntilChanged(map(ToolbarWindow.ScreenEdgeLessThanTest.Instance, combineLatest(screenEdgeDistances, sidesHeightSubject))));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // isFirstSideWindowRequest starts true and is held by SetCanFitRightAction. That
            // handler gets every canMenuFitRight value, including the initial true replayed on
            // subscription.
            FSharpRef<bool> isFirstSideWindowRequest = new FSharpRef<bool>(true);
            local = robustSubscribe(new ToolbarWindow.SetCanFitRightAction(isFirstSideWindowRequest), canMenuFitRight);
            local = robustSubscribe(new ToolbarWindow.MenuMarginUpdater2<Key, NativeBitmapImage>(getContainer), combineLatest(sidesHeightSubject, canMenuFitRight));
            // %b formats a bool as true or false, so canFitRightFormat maps false to
            // "canMenuFitRight: false". BoolToStringAdapter and DiscardStringAction wrap it for
            // each canMenuFitRight value.
            FSharpFunc<bool, string> canFitRightFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<bool, string>>(new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("canMenuFitRight: %b"));
            FSharpFunc<bool, string> format1 = new ToolbarWindow.BoolToStringAdapter(canFitRightFormat);
            local = robustSubscribe(new ToolbarWindow.DiscardStringAction(format1), canMenuFitRight);
            // windowContainer mouse-enter has two subscribers, MouseOverOtherButtonAction and
            // MouseEnterOtherButtonAction, and both hold buttonHovered.
            fst2 = getContainer.Invoke("windowContainer").mouseEnter;
            local = robustSubscribe(new ToolbarWindow.MouseOverOtherButtonAction(buttonHovered), fst2);
            fst2 = getContainer.Invoke("windowContainer").mouseEnter;
            local = robustSubscribe(new ToolbarWindow.MouseEnterOtherButtonAction(buttonHovered), fst2);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // sideMenu starts as None (null). Every side-window opener below and
            // HidePreviousWindow hold this same cell.
            FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> sideMenu = new FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>>(null);
            SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> createSettingsSideWindowParam = new SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage>(winPars.settingsViewModel, winPars.toolsViewModel, getTooltip, winPars.keyToStr, toolsViewModel.Lang, toolsViewModel.SystemLang, toolsViewModel.isPro, canMenuFitRight, behaviorSubject3, true, winPars.imageFormatConverter, winPars.renderDropShadow, winPars.validHotKeys, winPars.userChooseFolderPath, toolBarWindow, winPars.osType, winPars.testMode, toolsViewModel.previewFeatures, new ToolbarWindow.ShowBuyScreenAction(showBuyScreenSubject), winPars.rallaTraEnabled);
            // Each side window is wrapped in a Lazy built from a factory, so it is constructed on
            // the first access to Value rather than here.
            Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsSideWindow = LazyExtensions.Create(new ToolbarWindow.SettingsSideWindowFactory<Key, NativeBitmapImage>(createSettingsSideWindowParam));
            SideWindows.CreateHelpSideWindowParam createHelpSideWindowParam = new SideWindows.CreateHelpSideWindowParam(toolsViewModel.Lang, canMenuFitRight, winPars.renderDropShadow, winPars.openURL);
            Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpSideWindow = LazyExtensions.Create(new ToolbarWindow.HelpSideWindowFactory<Key, NativeBitmapImage>(createHelpSideWindowParam));
            // The normal upgrade parameters use UpgradeSideWindowMode.Normal with NoOpAction as
            // the callback. The installer and trial-expired branches build their own parameters
            // and a separate, non-lazy window.
            SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage> createUpgradeSideWindowParam = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeViewModel, toolsViewModel.Lang, canMenuFitRight, behaviorSubject3, useHighRes, this.Images, winPars.renderDropShadow, winPars.openURL, toolBarWindow, winPars.rallaTraEnabled, winPars.rallaTraRequestPeer, winPars.rallaTraRequestNoPeer, SideWindows.UpgradeSideWindowMode.Normal, toolsViewModel.previewFeatures, ToolbarWindow.NoOpAction.Instance, winPars.testMode);
            Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeSideWindow = LazyExtensions.Create(new ToolbarWindow.UpgradeSideWindowFactory<Key, NativeBitmapImage>(createUpgradeSideWindowParam));
            ViewModel.AboutViewModel aboutViewModel = winPars.aboutViewModel;
            ToolbarWindow.ShowBuyScreenHandler showBuyScreen = new ToolbarWindow.ShowBuyScreenHandler(showBuyScreenSubject);
            FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> loadImage = winPars.imageFormatConverter;
            // doesAllowProDemoButtons is taken from renderDropShadow and passed to the about
            // window unchanged.
            bool doesAllowProDemoButtons = winPars.renderDropShadow;
            Subject<FSharpFunc<Unit, Unit>> dispatch = toolBarWindow.dispatch;
            // runOnUIThread wraps the window's dispatch subject, a Subject of unit functions, and
            // is passed to the about window.
            ToolbarWindow.FunctionPublisher runOnUIThread = new ToolbarWindow.FunctionPublisher(dispatch);
            Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutSideWindow = LazyExtensions.Create(new ToolbarWindow.AboutWindowFactory<Key, NativeBitmapImage>(new SideWindows.CreateAboutSideWindowParam<NativeBitmapImage>(aboutViewModel, toolsViewModel.Lang, canMenuFitRight, useHighRes, showBuyScreen, loadImage, doesAllowProDemoButtons, winPars.openURL, runOnUIThread, winPars.hideProRelatedUI)));
            SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> installerSideWindow;
            // One of three cases applies. installerMode builds an installer-mode upgrade window;
            // otherwise showTrialExpiredUI builds a trial-expired one; otherwise no extra window
            // is built. Inside this branch !installerMode is always false, so
            // translateToolbarDownGrid is hidden, just as in the trial branch.
            if (winPars.installerMode)
            {
                ((SubjectBase<bool>)getContainer.Invoke("translateToolbarDownGrid").visible).OnNext(!winPars.installerMode);
                createUpgradeSideWindowParam = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeViewModel, toolsViewModel.Lang, canMenuFitRight, behaviorSubject3, useHighRes, this.Images, winPars.renderDropShadow, winPars.openURL, toolBarWindow, winPars.rallaTraEnabled, winPars.rallaTraRequestPeer, winPars.rallaTraRequestNoPeer, SideWindows.UpgradeSideWindowMode.Installer, toolsViewModel.previewFeatures, ToolbarWindow.NoOpHandler.Instance, winPars.testMode);
                // The window is constructed directly, and its SideWindow content goes into
                // innerInstallerSideWindowContainer. Reset then receives Some((true, false)).
                installerSideWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(createUpgradeSideWindowParam);
                content = installerSideWindow.SideWindow;
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"), content);
                installerSideWindow.Reset(FSharpOption<object>.Some(new Tuple<bool, bool>(true, false)));
            }
            else if (winPars.showTrialExpiredUI)
            {
                ((SubjectBase<bool>)getContainer.Invoke("translateToolbarDownGrid").visible).OnNext(false);
                // Same steps as the installer branch, except for the TrialExpired mode, a
                // ShowDownGridHandler callback over getContainer, and Reset with Some((true,
                // true)).
                createUpgradeSideWindowParam = new SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage>(winPars.upgradeViewModel, toolsViewModel.Lang, canMenuFitRight, behaviorSubject3, useHighRes, this.Images, winPars.renderDropShadow, winPars.openURL, toolBarWindow, winPars.rallaTraEnabled, winPars.rallaTraRequestPeer, winPars.rallaTraRequestNoPeer, SideWindows.UpgradeSideWindowMode.TrialExpired, toolsViewModel.previewFeatures, new ToolbarWindow.ShowDownGridHandler<Key, NativeBitmapImage>(getContainer), winPars.testMode);
                installerSideWindow = new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(createUpgradeSideWindowParam);
                content = installerSideWindow.SideWindow;
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(getChildren.Invoke("innerInstallerSideWindowContainer"), content);
                installerSideWindow.Reset(FSharpOption<object>.Some(new Tuple<bool, bool>(true, true)));
            }
            // Each value pushed to showBuyScreenSubject goes to UpgradeWindowInvoker, along with
            // the shared side-height, fit and sideMenu state and the lazy upgrade window.
            local = robustSubscribe(new ToolbarWindow.UpgradeWindowInvoker<Key, NativeBitmapImage>(getContainer, buttonPressed, sidesHeightSubject, canMenuFitRight, sideMenu, upgradeSideWindow), showBuyScreenSubject);
            // A second delayed workflow is started immediately in the same way, with getChildren
            // and all four lazy side windows.
            fSharpAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ToolbarWindow.DelayedWindowSetup<Key, NativeBitmapImage>(getChildren, settingsSideWindow, helpSideWindow, upgradeSideWindow, aboutSideWindow));
            FSharpAsync.StartImmediate(fSharpAsync, null);
            // Each button press is mapped by NoOpMenuButtonHandler before it reaches
            // HidePreviousWindow, which holds sideMenu.
            local = robustSubscribe(new ToolbarWindow.HidePreviousWindow<Key, NativeBitmapImage>(getContainer, sideMenu), map(ToolbarWindow.NoOpMenuButtonHandler.Instance, buttonPressed));
            ToolbarWindow.SideMenuSubscriber<Key, NativeBitmapImage> createTranslatingMenuButtons = new ToolbarWindow.SideMenuSubscriber<Key, NativeBitmapImage>(disposables, shouldAppearSubject);
            // Six entries, in order: About, Help, Settings, Upgrade, a DelayedUpgradeAction over
            // the same upgrade window, and DelayedHideAction over hideToolbar. Every entry carries
            // the same two colour triples; only the action differs.
            FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>> buttonsParams = FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>(new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), new ToolbarWindow.AboutWindowDelayed<Key, NativeBitmapImage>(getContainer, buttonPressed, sidesHeightSubject, canMenuFitRight, sideMenu, aboutSideWindow)), FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>(new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), new ToolbarWindow.HelpWindowDelayed<Key, NativeBitmapImage>(getContainer, buttonPressed, sidesHeightSubject, canMenuFitRight, sideMenu, helpSideWindow)), FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>(new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), new ToolbarWindow.SettingsWindowDelayed<Key, NativeBitmapImage>(getContainer, buttonPressed, sidesHeightSubject, canMenuFitRight, sideMenu, settingsSideWindow)), FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>(new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), new ToolbarWindow.UpgradeWindowDelayed<Key, NativeBitmapImage>(getContainer, buttonPressed, sidesHeightSubject, canMenuFitRight, sideMenu, upgradeSideWindow)), FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>(new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), new ToolbarWindow.DelayedUpgradeAction<Key, NativeBitmapImage>(getContainer, buttonPressed, sidesHeightSubject, canMenuFitRight, sideMenu, upgradeSideWindow)), FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>(new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.black, UIUtils.UIColors.black, UIUtils.UIColors.darkGray), new Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>(UIUtils.UIColors.white, UIUtils.UIColors.cyan, UIUtils.UIColors.gray), new ToolbarWindow.DelayedHideAction(hideToolbar)), FSharpList<Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>.Empty))))));
            // Reads menuStackPanel's current children. A null array throws ArgumentNullException
            // before anything is paired.
            CrossPlatformUI.Content<Key, NativeBitmapImage>[] value = getChildren.Invoke("menuStackPanel").Value;
            if (value == null)
            {
                throw new ArgumentNullException("array");
            }
            Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>[] array2 = new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>[value.Length];
            FSharpFunc<Tuple<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>, Unit> iterator = createTranslatingMenuButtons;
            // Each child must be a Grid, and its container and children subject are taken as a
            // pair. Any other tag throws MatchFailureException, which stops setup before the menu
            // buttons are wired.
            for (int i = 0; i < array2.Length; i++)
            {
                CrossPlatformUI.Content<Key, NativeBitmapImage> menuItem = value[i];
                array2[i] = (menuItem.Tag == CrossPlatformUI.Content<Key, NativeBitmapImage>.Tags.Grid) ? new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>(((CrossPlatformUI.Content<Key, NativeBitmapImage>.Grid)menuItem).Item1, ((CrossPlatformUI.Content<Key, NativeBitmapImage>.Grid)menuItem).Item2) : throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 1223, 75);
            }
            // Seq.zip pairs children with buttonsParams by position and stops at the shorter of
            // the two. With six Grid children each child gets one entry; with four, the
            // DelayedUpgradeAction and hide entries are dropped. SideMenuSubscriber is applied to
            // each pair.
            SeqModule.Iterate(iterator, SeqModule.Zip(array2, buttonsParams));
            ToolbarWindow.UpdateUpgradeTextAction<Key, NativeBitmapImage> factory2 = new ToolbarWindow.UpdateUpgradeTextAction<Key, NativeBitmapImage>(getContainer);
            snd4 = toolsViewModel.isPro;
            BehaviorSubject<bool> snd6 = toolsViewModel.isTrial;
            // The upgrade menu text follows isTrial and isPro together.
            local = subscribeOnThread(factory2, combineLatest(snd6, snd4));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // Values from the window's active subject that pass NotPredicate go to
            // ToolbarHoverHandler, which holds the view model and the press and hover subjects.
            ToolbarWindow.ToolbarHoverHandler toolbarHoverHandler = new ToolbarWindow.ToolbarHoverHandler(toolsViewModel, buttonPressed, buttonHovered);
            snd4 = toolBarWindow.active;
            local = robustSubscribe(toolbarHoverHandler, filter(ToolbarWindow.NotPredicate.Instance, snd4));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            textUpdater = new ToolbarWindow.UpdateTextLocalizer<Key, NativeBitmapImage>(getContent);
            obv = toolsViewModel.Lang;
            local = robustSubscribe(textUpdater, UIUtils.langMap(obv));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            // The ignore text block's expected size, a (double, double) pair, drives
            // IgnoreMarginUpdater.
            BehaviorSubject<Tuple<double, double>> behaviorSubject8 = ToolbarWindow.FindContent<Key, NativeBitmapImage>(getContent, "ignoreTextBlock").expectedSize;
            local = robustSubscribe(new ToolbarWindow.IgnoreMarginUpdater<Key, NativeBitmapImage>(getContainer), behaviorSubject8);
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            Subject<string> toggleLabelWithToggleKey = toolsViewModel.ScreenShotError;
            // Each ScreenShotError string goes to ScreenshotErrorReporter, which holds winPars and
            // the view model.
            local = subscribeOnThread(new ToolbarWindow.ScreenshotErrorReporter<Key, NativeBitmapImage>(winPars, toolsViewModel), toggleLabelWithToggleKey);
            // shouldToggleBeOn starts true and is shared by ArrowVisibilityUpdater and
            // UpdateInfoHandler. IsFarFromEdge reduces the distances to a bool, and only changes
            // in that bool reach the arrow updater.
            FSharpRef<bool> shouldToggleBeOn = new FSharpRef<bool>(true);
            FSharpFunc<bool, Unit> arrowVisibilityUpdater = new ToolbarWindow.ArrowVisibilityUpdater<Key, NativeBitmapImage>(getContainer, shouldToggleBeOn);
            CommonExtensions.AddToObservable(Observable.DistinctUntilChanged(map(ToolbarWindow.IsFarFromEdge.Instance, screenEdgeDistances)), arrowVisibilityUpdater);
            // children collects handles for the update screen. HideUpdateScreen is called once now
            // with this cell and F# unit (null), and UpdateInfoHandler holds the same cell.
            FSharpRef<FSharpList<IDisposable>> children = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);
            ToolbarWindow.HideUpdateScreen<Key, NativeBitmapImage>(getContainer, children, null);
            // The button state of ignoreTextBlock drives IgnoreButtonColorUpdater, including the
            // current state replayed on subscription.
            BehaviorSubject<UIUtils.ButtonState> ignoreButtonStateSubject = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer.Invoke("ignoreTextBlock"));
            FSharpFunc<UIUtils.ButtonState, Unit> ignoreButtonColorUpdater = new ToolbarWindow.IgnoreButtonColorUpdater<Key, NativeBitmapImage>(getContent);
            CommonExtensions.AddToObservable(ignoreButtonStateSubject, ignoreButtonColorUpdater);
            FSharpFunc<ViewModel.UpdateScreenInfo, Unit> updateInfoHandler = new ToolbarWindow.UpdateInfoHandler<Key, NativeBitmapImage>(winPars, getContainer, shouldToggleBeOn, children);
            ReplaySubject<ViewModel.UpdateScreenInfo> fst7 = toolsViewModel.ShowUpdateScreen;
            TimeSpan timeSpan = TimeSpan.FromSeconds(2.0);
            // ShowUpdateScreen is a ReplaySubject, so values pushed before this subscription are
            // replayed to it. Delay shifts each value by two seconds on Rx's default scheduler,
            // and ObserveOn brings it back to the UI context. A value replayed at setup therefore
            // reaches UpdateInfoHandler about 2 s later.
            CommonExtensions.AddToObservable(Observable.ObserveOn(Observable.Delay(fst7, timeSpan), SynchronizationContext.Current), updateInfoHandler);
            ToolbarWindow.TopMostRefresher<Key> topMostRefresher = new ToolbarWindow.TopMostRefresher<Key>(toolBarWindow);
            snd4 = toolsViewModel.InkWindowPressed;
            snd6 = toolsViewModel.InkWindowPressed;
            timeSpan = TimeSpan.FromSeconds(0.5);
            IObservable<bool> delayedInkVisible = Observable.Delay(snd6, timeSpan);
            // InkWindowPressed is merged with a copy of itself delayed by half a second, so
            // TopMostRefresher runs twice per value: a value at t = 0 arrives at 0 and again at
            // about 0.5 s.
            local = subscribeOnThread(topMostRefresher, Observable.Merge<bool>(snd4, delayedInkVisible));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
            ToolbarWindow.ClickThroughUpdater<Key> onInkVisibleStateChange = new ToolbarWindow.ClickThroughUpdater<Key>(toolBarWindow);
            snd4 = toolsViewModel.InkWindowPressed;
            // ClickThroughUpdater receives InkWindowPressed only when it changes, whereas the
            // refresher above also gets repeated values.
            local = subscribeOnThread(onInkVisibleStateChange, Observable.DistinctUntilChanged(snd4));
            disposables.contents = FSharpList<IDisposable>.Cons(local, disposables.contents);
        }
    }
}

/*
 * Builds the toolbar's drawing-tool buttons and wires each group to the tools and settings view
 * models through Rx subjects. Each button gets a localized tooltip stream, bitmap sets looked up
 * by name, and, where given, a selected-state observable, a click action and pro-feature
 * parameters. Buttons that choose among several modes are grouped into slide-menu rows. Each of
 * those rows is backed by a BehaviorSubject that is kept in step with a view model stream in both
 * directions. The rows are then flattened in a fixed order and folded into the layout grids, and
 * the observable produced by that fold is what the method returns.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using static CrossPlatformUI;
using Color = CrossPlatformUI.Color;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static ViewModel;
using static FSharp.Control.Reactive.ObservableModule;
using static ToolbarButtonUtils;

public static partial class ToolbarButtons {
  /// <summary>
  /// Key and NativeBitmapImage pass straight through to every Button, RowButton and render info
  /// type, so the builder never inspects keys or bitmaps itself. Images come only from Images and
  /// dotDrawer, and hotkeys are turned into text only through hotKeyToStr inside the tooltip
  /// localizer.
  /// </summary>
  public static IObservable<double> createButtons<Key, NativeBitmapImage>(
      BehaviorSubject<Content<Key, NativeBitmapImage>[]> translatingGrid1Children,
      BehaviorSubject<Content<Key, NativeBitmapImage>[]> leftMenuGrid,
      BehaviorSubject<Content<Key, NativeBitmapImage>[]> rightMenuGrid,
      ToolsViewModel toolsViewModel,
      SettingsViewModel<Key> settingsViewModel,
      IObservable<FSharpOption<Tuple<double, double, double, double>>> screenEdgeDist,
      Subject<MenuButtons> buttonHovered,
      Subject<MenuButtons> buttonPressed,
      FSharpFunc<IDisposable, Unit> handleDis,
      FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup,
      bool may2019Update,
      IObservable<bool> useHighRes,
      ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> colorPickerControl,
      FSharpFunc<Unit, Unit> makeSideMenuVisible,
      Images.ImageLibrary<NativeBitmapImage> Images,
      FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> dotDrawer,
      FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotKeyToStr,
      PreviewFeatures previewFeatures) {

    // TooltipLocalizer is used as a curried F# function. It takes the localized text list first
    // and an optional hotkey subject second, and gives a stream of tooltip text paired with an
    // optional second string. The same instance is also handed to the custom menu render info
    // below.
    FSharpFunc<FSharpList<Tuple<Lang, string>>, FSharpFunc<FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>, IObservable<Tuple<string, FSharpOption<string>>>>> tooltipLocalizer =
        new TooltipLocalizer<Key>(toolsViewModel, settingsViewModel, hotKeyToStr);
    // Shared size stream handed to nearly every button, starting at 30.0; a value pushed here
    // reaches all of those buttons at once. The gesture space button is the exception, taking its
    // size from the expanded colors state instead.
    var buttonSize = new BehaviorSubject<double>(30.0);

    // InvokeFast supplies both curried arguments in one call. A null hotKey becomes a null option,
    // which is how F# represents None, so buttons without a shortcut pass null, as the menu and
    // pen size buttons do.
    IObservable<Tuple<string, FSharpOption<string>>> tooltip(FSharpList<Tuple<Lang, string>> text, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey) =>
        FSharpFunc<FSharpList<Tuple<Lang, string>>, FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>>.InvokeFast(
            tooltipLocalizer, text, hotKey == null ? null : FSharpOption<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>>.Some(hotKey));

    // Used for the second tooltip line of a mode button, such as the fading ink duration or the
    // pen size name. It never carries a hotkey and is wrapped in Some because the Button
    // constructor takes it as an option.
    FSharpOption<IObservable<Tuple<string, FSharpOption<string>>>> subTooltip(FSharpList<Tuple<Lang, string>> text) =>
        FSharpOption<IObservable<Tuple<string, FSharpOption<string>>>>.Some(tooltip(text, null));

    // Tuple order is normal, hover, click, selected. All four names are resolved through the image
    // library immediately, while the button is being built.
    Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> imageSet(string normal, string hover, string click, string selected) =>
        new Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>(
            Images.getImageSource(normal), Images.getImageSource(hover), Images.getImageSource(click), Images.getImageSource(selected));

    // A null menu means the button has no separate menu bitmaps and is passed through as None; a
    // non-null set is wrapped in Some.
    ButtonRenderInfo<Key, NativeBitmapImage> renderInfo(
        Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> button,
        Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> menu) =>
        ButtonRenderInfo<Key, NativeBitmapImage>.NewButtonBitmaps(button, menu == null ? null
            : FSharpOption<Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>>.Some(menu));

    // Derives both bitmap sets from one base name. For "pen" the button set is pen_button,
    // pen_button_hover, pen_button_click and pen_button_selected. The menu set is pen_menu,
    // pen_menu_hover, pen_menu_click and pen_menu_click again, because the menu has no separate
    // selected image. Any base name passed here therefore needs seven images in the library.
    ButtonRenderInfo<Key, NativeBitmapImage> buttonAndMenuImages(string name) =>
        renderInfo(imageSet(name + "_button", name + "_button_hover", name + "_button_click", name + "_button_selected"),
                   imageSet(name + "_menu", name + "_menu_hover", name + "_menu_click", name + "_menu_click"));

    // Small wrappers that turn plain values into the F# options the Button and SlideMenu
    // constructors expect; passing null to those constructors instead leaves the option absent.
    FSharpOption<object> valueOf(object value) => FSharpOption<object>.Some(value);
    FSharpOption<IObservable<bool>> selectedWhen(IObservable<bool> isSelected) => FSharpOption<IObservable<bool>>.Some(isSelected);
    FSharpOption<FSharpFunc<Unit, Unit>> action(FSharpFunc<Unit, Unit> onClick) => FSharpOption<FSharpFunc<Unit, Unit>>.Some(onClick);
    // Packs the two callbacks a slide menu takes into one optional tuple, first then second.
    FSharpOption<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>>> slideActions(FSharpFunc<Unit, Unit> first, FSharpFunc<Unit, Unit> second) =>
        FSharpOption<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>>>.Some(new Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>>(first, second));
    // SynchronizationContext.Current is read each time this helper is called, which is while
    // createButtons runs. The selected and visible states built from it are therefore delivered on
    // the context of the thread that built the toolbar.
    IObservable<BrushMode> brushModeOnUiThread() => toolsViewModel.BrushMode.ObserveOn(SynchronizationContext.Current);
    // Both helpers turn a params array into an F# list, keeping argument order.
    FSharpList<Button<Key, NativeBitmapImage>> buttonList(params Button<Key, NativeBitmapImage>[] items) => ListModule.OfArray(items);
    FSharpList<RowButton<Key, NativeBitmapImage>> rowList(params RowButton<Key, NativeBitmapImage>[] items) => ListModule.OfArray(items);

    // Cursor buttons
    var cursorButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_cursor, settingsViewModel.CursorHotkey), null, valueOf(BrushMode.Cursor),
        buttonAndMenuImages("cursor2"),
        selectedWhen(map(CursorModeFilter.BasicBrushInstance, brushModeOnUiThread())), null, MenuButtons.CursorModeTypeButton, null, buttonSize);

    // Shares the cursor hotkey and the CursorModeTypeButton kind with the plain cursor button. It
    // also carries pro parameters gated by toolsViewModel.isPro, with its own marketing strings
    // and marketing image.
    var highlightedCursorButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_highlightedcursor, settingsViewModel.CursorHotkey), null, valueOf(BrushMode.HighlightedCursor),
        buttonAndMenuImages("highlighted_cursor"),
        selectedWhen(map(HighlightedCursorFilter.AltBrushInstance, brushModeOnUiThread())), null, MenuButtons.CursorModeTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(
            new ProButtonParams<NativeBitmapImage>(toolsViewModel.isPro, 7, "highlighted_cursor",
                UIStrings.Strings.marketing_highlightedcursor,
                UIStrings.Strings.marketing_highlightedcursordescription,
                Images.getImageSource("highlighted_cursor_button_selected_marketing"))),
        buttonSize);

    // The order here fixes the order of entries in the cursor slide menu.
    var cursorButtons = buttonList(cursorButton, highlightedCursorButton);

    // Fading ink buttons
    Button<Key, NativeBitmapImage> fadingInkButton(FSharpList<Tuple<Lang, string>> modeName, FadingInkMode mode, string name, bool isPro) =>
        new Button<Key, NativeBitmapImage>(
            tooltip(UIStrings.Strings.tooltips_fadingink, settingsViewModel.ToggleFadingInkHotkey), subTooltip(modeName), valueOf(mode),
            buttonAndMenuImages(name), null, null, MenuButtons.PenTypeButton,
            isPro
                ? FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(toolsViewModel.isPro, 1, "fading_ink",
                    UIStrings.Strings.marketing_fadingink, UIStrings.Strings.marketing_fadinginkdescription,
                    Images.getImageSource(name + "_button_selected_marketing")))
                : null,
            buttonSize);

    // Only the Off entry is built with isPro false and so has no pro parameters. Each of the four
    // timed entries takes its marketing image from its base name, for example
    // fading_ink_1s_disabled_button_selected_marketing. All five share the fading ink tooltip and
    // hotkey and differ only in mode value, sub-tooltip and images.
    var fadingInkOffButton = fadingInkButton(UIStrings.Strings.fadinginkmode_off, FadingInkMode.Off, "fading_ink_disabled", false);
    var fadingInkShortButton = fadingInkButton(UIStrings.Strings.fadinginkmode_short, FadingInkMode.Short, "fading_ink_1s_disabled", true);
    var fadingInkMediumButton = fadingInkButton(UIStrings.Strings.fadinginkmode_medium, FadingInkMode.Medium, "fading_ink_2s_disabled", true);
    var fadingInkLongButton = fadingInkButton(UIStrings.Strings.fadinginkmode_long, FadingInkMode.Long, "fading_ink_5s_disabled", true);
    var fadingInkVeryLongButton = fadingInkButton(UIStrings.Strings.fadinginkmode_verylong, FadingInkMode.VeryLong, "fading_ink_10s_disabled", true);

    // The list order is Off, Short, Medium, Long, VeryLong. The fading ink row's two slide actions
    // receive these same buttons as an array.
    var fadingInkButtons = buttonList(fadingInkOffButton, fadingInkShortButton, fadingInkMediumButton, fadingInkLongButton, fadingInkVeryLongButton);

    // Pen button
    var penButton = FSharpOption<Button<Key, NativeBitmapImage>>.Some(new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_pen, settingsViewModel.PencilHotkey), null, valueOf(BrushMode.Pencil),
        buttonAndMenuImages("pen"), null, null, MenuButtons.PenTypeButton, null, buttonSize));

    // Highlighter button
    var highlighterButton = FSharpOption<Button<Key, NativeBitmapImage>>.Some(new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_highlighter, settingsViewModel.HighlighterHotkey), null, valueOf(BrushMode.Highlighter),
        buttonAndMenuImages("highlighter"), null, null, MenuButtons.PenTypeButton, null, buttonSize));

    // Text button
    var textButton = FSharpOption<Button<Key, NativeBitmapImage>>.Some(new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_text, settingsViewModel.TextHotKey), null, valueOf(BrushMode.Text),
        buttonAndMenuImages("text"), null, null, MenuButtons.PenTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(
            map(BrightModeOneFilter.BrightModeOneInstance, combineLatest(settingsViewModel.RallaTraPermittedMode, toolsViewModel.isPro)), 1, "text",
            UIStrings.Strings.settings_text, UIStrings.Strings.marketing_textdescription, Images.getImageSource("text_button_selected_marketing"))),
        buttonSize));

    // Choose keeps only the entries for which the chooser returns Some. All three pen options are
    // built as Some, so when passed through, the list holds pen, highlighter and text in that
    // order.
    var penButtons = ListModule.Choose(IdentityButtonOption<Key, NativeBitmapImage>.ButtonIdentityInstance,
        ListModule.OfArray(new[] { penButton, highlighterButton, textButton }));

    // Shape buttons
    var lineButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_line, settingsViewModel.LineHotKey), null, valueOf(BrushMode.Line),
        buttonAndMenuImages("line"), null, null, MenuButtons.ShapeTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(toolsViewModel.isPro, 2, "line",
            UIStrings.Strings.settings_line, UIStrings.Strings.marketing_linedescription, Images.getImageSource("line_button_selected_marketing"))),
        buttonSize);

    var ellipseButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_ellipse, settingsViewModel.EllipseHotKey), null, valueOf(BrushMode.Ellipse),
        buttonAndMenuImages("ellipse"), null, null, MenuButtons.ShapeTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(toolsViewModel.isPro, 2, "ellipse",
            UIStrings.Strings.settings_ellipse, UIStrings.Strings.marketing_ellipsedescription, Images.getImageSource("ellipse_button_selected_marketing"))),
        buttonSize);

    // The rectangle button carries BrushMode.Rectangle as its value but uses the square image
    // family for its button, menu and marketing bitmaps.
    var rectangleButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_rectangle, settingsViewModel.RectangleHotKey), null, valueOf(BrushMode.Rectangle),
        buttonAndMenuImages("square"), null, null, MenuButtons.ShapeTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(toolsViewModel.isPro, 2, "rectangle",
            UIStrings.Strings.settings_rectangle, UIStrings.Strings.marketing_rectangledescription, Images.getImageSource("square_button_selected_marketing"))),
        buttonSize);

    var arrowButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_arrow, settingsViewModel.ArrowHotKey), null, valueOf(BrushMode.Arrow),
        buttonAndMenuImages("arrow"), null, null, MenuButtons.ShapeTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(toolsViewModel.isPro, 2, "arrow",
            UIStrings.Strings.settings_arrow, UIStrings.Strings.marketing_arrowdescription, Images.getImageSource("arrow_button_selected_marketing"))),
        buttonSize);

    // Shape slide menu order is line, ellipse, rectangle, arrow. All four carry pro parameters
    // gated only by toolsViewModel.isPro.
    var shapeButtons = buttonList(lineButton, ellipseButton, rectangleButton, arrowButton);

    // Eraser button
    var eraserButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_eraser, settingsViewModel.EraserHotkey), null, null,
        renderInfo(imageSet("eraser_button", "eraser_button_hover", "eraser_button_click", "eraser_button_selected"),
                   imageSet("eraser_button", "eraser_button_hover", "eraser_button_click", "eraser_button_selected")),
        selectedWhen(map(EraserModeFilter.FourthBrushInstance, brushModeOnUiThread())),
        action(new SelectEraserCommand(toolsViewModel)), MenuButtons.OtherButton, null, buttonSize);

    // Undo button
    var undoButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_undo, settingsViewModel.UndoHotkey), null, null,
        renderInfo(imageSet("undo_button", "undo_button_hover", "undo_button_click", "undo_button_click"),
                   imageSet("undo_button", "undo_button_hover", "undo_button_click", "undo_button_click")),
        null, action(new UndoRequestAction(toolsViewModel.UndoClicked)), MenuButtons.OtherButton, null, buttonSize);

    // Clear button
    var clearButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_clear, settingsViewModel.ClearScreenHotkey), null, null,
        renderInfo(imageSet("bin_button", "bin_button_hover", "bin_button_click", "bin_button_click"),
                   imageSet("bin_button", "bin_button_hover", "bin_button_click", "bin_button_click")),
        null, action(new ClearRequestAction(toolsViewModel.ClearClicked)), MenuButtons.OtherButton, null, buttonSize);

    // Whiteboard button
    var whiteboardButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_whiteboard, settingsViewModel.WhiteboardHotKey), null, valueOf(WhiteboardMode.White),
        buttonAndMenuImages("whiteboard"), null, null, MenuButtons.WhiteboardTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(
            map(BrightModeTwoFilter.BrightModeTwoInstance, combineLatest(settingsViewModel.RallaTraPermittedMode, toolsViewModel.isPro)), 7, "whiteboard",
            UIStrings.Strings.settings_whiteboard, UIStrings.Strings.marketing_whiteboarddescription, Images.getImageSource("whiteboard_menu_click_marketing"))),
        buttonSize);

    // Blackboard button
    var blackboardButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_blackboard, settingsViewModel.BlackboardHotKey), null, valueOf(WhiteboardMode.Black),
        buttonAndMenuImages("blackboard"), null, null, MenuButtons.WhiteboardTypeButton,
        FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(new ProButtonParams<NativeBitmapImage>(
            map(BlackboardModeFilter.BrightModeTwoAltInstance, combineLatest(settingsViewModel.RallaTraPermittedMode, toolsViewModel.isPro)), 7, "blackboard",
            UIStrings.Strings.settings_blackboard, UIStrings.Strings.marketing_blackboarddescription, Images.getImageSource("blackboard_menu_click_marketing"))),
        buttonSize);

    // White comes first in the whiteboard slide menu. Both whiteboard entries gate on
    // RallaTraPermittedMode combined with isPro, and their marketing image is a menu click image
    // rather than a button selected one.
    var whiteboardButtons = buttonList(whiteboardButton, blackboardButton);

    // Screenshot button
    var screenshotButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_screenshot, settingsViewModel.TakeScreenshotHotkey), null, null,
        renderInfo(imageSet("camera_button", "camera_button_hover", "camera_button_click", "camera_button_click"),
                   imageSet("camera_button", "camera_button_hover", "camera_button_click", "camera_button_click")),
        selectedWhen(map(CameraModeFilter.TenthBrushInstance, brushModeOnUiThread())),
        action(new MenuToggleAction(toolsViewModel)), MenuButtons.OtherButton, null, buttonSize);

    // Menu button
    var menuButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_menu, null), null, null,
        renderInfo(imageSet("menu_button", "menu_button_hover", "menu_button_click", "menu_button_click"), null),
        null, action(makeSideMenuVisible), MenuButtons.ContextMenuButton, null, buttonSize);

    // Reuses the menu tooltip but renders through MenuRenderInfo, which receives the view models,
    // the pressed subject, the disposal handler and the shared tooltip localizer. It has no click
    // action, and its size is the expanded colors flag mapped to a double rather than buttonSize.
    var gestureSpaceButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_menu, null), null, null,
        ButtonRenderInfo<Key, NativeBitmapImage>.NewCustom(new MenuRenderInfo<Key, NativeBitmapImage>(toolsViewModel, settingsViewModel, buttonPressed, handleDis, tooltipLocalizer)),
        null, null, MenuButtons.ContextMenuButton, null,
        map(BoolToDoubleMap.Instance, toolsViewModel.expandedColors));

    // Color picker button
    var colorPickerButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_menu, null), null, null,
        ButtonRenderInfo<Key, NativeBitmapImage>.NewCustom(new ColorPickerRenderInfo<Key, NativeBitmapImage>(toolsViewModel, handleDis)),
        null, action(new ColorPickerAction<Key, NativeBitmapImage>(colorPickerControl)), MenuButtons.ColorPickerButton, null, buttonSize);

    // Cursor button
    var selectCursorButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_cursor, settingsViewModel.CursorHotkey), null, null,
        renderInfo(imageSet("cursor_button", "cursor_button_hover", "cursor_button_click", "cursor_button_selected"), null),
        selectedWhen(map(new BrushModeMatcher(BrushMode.Cursor), brushModeOnUiThread())),
        action(new CursorModeSetter(toolsViewModel)), MenuButtons.OtherButton, null, buttonSize);

    #region Initialize row buttons

    // Holds the cursor row's selection as a boxed option. It is seeded from the view model's
    // current brush mode, so the row shows that mode before any change arrives.
    var cursorMode = new BehaviorSubject<FSharpOption<object>>(valueOf(toolsViewModel.BrushMode.Value));
    // View model to row direction: distinct brush modes that pass BrushModeAllowedFilter are boxed
    // into cursorMode on the UI thread. A mode the filter rejects leaves the row's last value in
    // place. The subscription is handed to handleDis.
    handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(new BrushModeBoxer(cursorMode),
        filter(new BrushModeAllowedFilter(toolsViewModel), toolsViewModel.BrushMode.DistinctUntilChanged())));
    // Row to view model direction. A BehaviorSubject replays its current value to each new
    // subscriber, so Skip(1) stops the seed from being written straight back. Only later
    // selections are forwarded.
    handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(new BrushModeRobustHandler(toolsViewModel), cursorMode.Skip(1)));
    // Passes null for both the row action and the slide actions. Visibility is derived from the
    // brush mode observed on the UI thread.
    var cursorRow = rowList(RowButton<Key, NativeBitmapImage>.NewSlideMenu(new SlideMenu<Key, NativeBitmapImage>(
        MenuButtons.CursorModeTypeButton, cursorButtons, cursorMode, null,
        map(new BrushModeGateFilter(toolsViewModel), brushModeOnUiThread()), null)));

    // Fading ink
    var fadingInkMode = new BehaviorSubject<FSharpOption<object>>(valueOf(FadingInkMode.Off));
    // Same two-way pattern as the cursor row, but the subject is seeded with Off rather than read
    // from the view model. The row shows Off until a value from the view model's fading ink stream
    // passes the filter.
    handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(new FadingInkBoxer(fadingInkMode),
        filter(new DistinctFadingInkModeFilter(toolsViewModel), toolsViewModel.FadingInkMode.DistinctUntilChanged())));
    // Skip(1) keeps the Off seed from being pushed into the view model.
    handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(new FadingInkModeRobustHandler(toolsViewModel), fadingInkMode.Skip(1)));
    // This row's visibility follows the fading ink mode rather than the brush mode, observed on
    // the context captured here.
    var fadingInkVisible = map(new FadingInkDisabledFilter(toolsViewModel), toolsViewModel.FadingInkMode.ObserveOn(SynchronizationContext.Current));
    // The selector and refresher get the buttons as an array, in fadingInkButtons order, together
    // with the same fadingInkMode subject the row displays.
    var fadingInkButtonArray = ListModule.ToArray(fadingInkButtons);
    var fadingInkRow = rowList(RowButton<Key, NativeBitmapImage>.NewSlideMenu(new SlideMenu<Key, NativeBitmapImage>(
        MenuButtons.FadingInkTypeButton, fadingInkButtons, fadingInkMode, null, fadingInkVisible,
        slideActions(new FadingInkSelector<Key, NativeBitmapImage>(toolsViewModel, fadingInkMode, fadingInkButtonArray),
                     new FadingInkRefresher<Key, NativeBitmapImage>(toolsViewModel, fadingInkMode, fadingInkButtonArray)))));

    // Pen mode
    var penModeButton = new BehaviorSubject<FSharpOption<object>>(valueOf(BrushMode.Pencil));
    // The pen row state is seeded with Pencil. Only distinct brush modes that pass
    // BrushModeEnabledFilter are sent into it.
    handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(new BrushModeOptionSender(penModeButton),
        filter(new BrushModeEnabledFilter(toolsViewModel), toolsViewModel.BrushMode.DistinctUntilChanged())));
    // Skip(1) drops the Pencil seed before selections are forwarded to the view model.
    handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(new OptionalBrushModeForwarder(toolsViewModel), penModeButton.Skip(1)));
    var penVisible = map(new BrushModeEnabledCheck(toolsViewModel), brushModeOnUiThread());
    // Both slide actions get this array and penModeButton, so they work on the same entries and
    // state the row displays.
    var penButtonArray = ListModule.ToArray(penButtons);
    var penRow = rowList(RowButton<Key, NativeBitmapImage>.NewSlideMenu(new SlideMenu<Key, NativeBitmapImage>(
        MenuButtons.PenTypeButton, penButtons, penModeButton, null, penVisible,
        slideActions(new PenButtonsModeUpdater<Key, NativeBitmapImage>(toolsViewModel, penModeButton, penButtonArray),
                     new PenButtonsResetUpdater<Key, NativeBitmapImage>(toolsViewModel, penModeButton, penButtonArray)))));

    // Shape mode
    var shapeMode = new BehaviorSubject<FSharpOption<object>>(valueOf(BrushMode.Line));
    // The shape row state starts at Line and is fed by distinct brush modes that pass
    // PenTypeFilter. The Skip(1) below keeps that seed out of the view model.
    handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(new BrushModeOptionEmitter(shapeMode),
        filter(PenTypeFilter.Instance, toolsViewModel.BrushMode.DistinctUntilChanged())));
    handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(new OptionalBrushModeRelay(toolsViewModel), shapeMode.Skip(1)));
    var shapeVisible = map(ShapeVisibilityMapper.Instance, brushModeOnUiThread());
    var shapeButtonArray = ListModule.ToArray(shapeButtons);
    var shapeRow = rowList(RowButton<Key, NativeBitmapImage>.NewSlideMenu(new SlideMenu<Key, NativeBitmapImage>(
        MenuButtons.ShapeTypeButton, shapeButtons, shapeMode, null, shapeVisible,
        slideActions(new ShapeButtonsModeUpdater<Key, NativeBitmapImage>(toolsViewModel, shapeMode, shapeButtonArray),
                     new ShapeButtonsResetUpdater<Key, NativeBitmapImage>(toolsViewModel, shapeMode, shapeButtonArray)))));

    // The eraser sits alone in its own row as a normal button, not a slide menu.
    var eraserRow = rowList(RowButton<Key, NativeBitmapImage>.NewNormalButton(eraserButton));

    // Pen sizes
    var penSizeSelector = new BehaviorSubject<PenSize>(PenSize.Medium);
    // combineLatest nests to the right, so each value is EachToolHasOwnSize paired with a nested
    // tuple of the arrow, rectangle, ellipse, line, text, highlighter and pen sizes, with the
    // brush mode innermost. Nothing is emitted until all nine streams have produced a value. After
    // that, a change in any one of them re-emits with the latest values of the others.
    // PenSizeCombiner receives each tuple and targets penSizeSelector.
    EpicPenCommonUtils.Utils.robustSubscribe(new PenSizeCombiner(penSizeSelector),
        combineLatest(settingsViewModel.EachToolHasOwnSize,
            combineLatest(toolsViewModel.ArrowSize,
                combineLatest(toolsViewModel.RectangleSize,
                    combineLatest(toolsViewModel.EllipseSize,
                        combineLatest(toolsViewModel.LineSize,
                            combineLatest(toolsViewModel.TextSize,
                                combineLatest(toolsViewModel.HighlighterSize,
                                    combineLatest(toolsViewModel.PenSize, toolsViewModel.BrushMode)))))))));
    // DistinctUntilChanged means PenSizeRouter only sees a size that differs from the last one. A
    // combined re-emission that settles on the same size is not routed again.
    EpicPenCommonUtils.Utils.robustSubscribe(new PenSizeRouter<Key>(toolsViewModel, settingsViewModel), penSizeSelector.DistinctUntilChanged());

    // Returns the four dot bitmaps in the same normal, hover, click, selected order imageSet uses.
    // index picks the size through dotSize, and forMenu selects the menu variant.
    Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> dotImages(int index, bool forMenu) {
      var dots = dotBitmaps<NativeBitmapImage>(dotDrawer, dotSize(index), forMenu);
      return new Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>(
          Identity<BitmapImage<NativeBitmapImage>>().Invoke(dots.Item1),
          Identity<BitmapImage<NativeBitmapImage>>().Invoke(dots.Item2),
          Identity<BitmapImage<NativeBitmapImage>>().Invoke(dots.Item3),
          Identity<BitmapImage<NativeBitmapImage>>().Invoke(dots.Item4));
    }

    // Size buttons carry no hotkey. Their sub-tooltip names the size, and index selects the dot
    // drawn for both their button and menu bitmaps.
    Button<Key, NativeBitmapImage> penSizeButton(FSharpList<Tuple<Lang, string>> sizeName, PenSize size, int index) =>
        new Button<Key, NativeBitmapImage>(
            tooltip(UIStrings.Strings.tooltips_penSize, null), subTooltip(sizeName), valueOf(size),
            renderInfo(dotImages(index, false), dotImages(index, true)),
            null, null, MenuButtons.PenSizeButton, null, buttonSize);

    // Indexes 0 to 4 follow the list order VerySmall to VeryLarge. Index and size must stay in
    // step if entries are added or reordered.
    var penSizeButtons = buttonList(
        penSizeButton(UIStrings.Strings.pensize_vsmall, PenSize.VerySmall, 0),
        penSizeButton(UIStrings.Strings.pensize_small, PenSize.Small, 1),
        penSizeButton(UIStrings.Strings.pensize_medium, PenSize.Medium, 2),
        penSizeButton(UIStrings.Strings.pensize_large, PenSize.Large, 3),
        penSizeButton(UIStrings.Strings.pensize_vlarge, PenSize.VeryLarge, 4));

    // Make pen sizes buttons into a slide menu
    var penSizeMode = new BehaviorSubject<FSharpOption<object>>(valueOf(penSizeSelector.Value));
    // penSizeSelector and penSizeMode are linked both ways: each selector value is published into
    // the row's option subject, and distinct row values are handed back to the selector.
    // penSizeMode starts from whatever penSizeSelector holds at this point, Medium unless the
    // combined size stream has already pushed a value.
    EpicPenCommonUtils.Utils.robustSubscribe(new PenSizeOptionPublisher(penSizeMode), penSizeSelector);
    // DistinctUntilChanged on the row side ends the round trip. When a size comes back from the
    // selector as an equal option value, it is not passed to the selector a second time.
    EpicPenCommonUtils.Utils.robustSubscribe(new PenSizeDistinctHandler(penSizeSelector), penSizeMode.DistinctUntilChanged());
    // This row's visibility is a constant false subject. Its two slide actions raise the view
    // model's size increase and decrease clicks rather than writing to penSizeMode.
    var penSizeRow = rowList(RowButton<Key, NativeBitmapImage>.NewSlideMenu(new SlideMenu<Key, NativeBitmapImage>(
        MenuButtons.PenSizeButton, penSizeButtons, penSizeMode, null, new BehaviorSubject<bool>(false),
        slideActions(new SettingsToggleAction(toolsViewModel.PenSizeIncreasedClick), new ToolbarRowAction(toolsViewModel.PenSizeDecreaseClick)))));

    // Undo and clear each become a separate normal row button, in that order, by mapping each
    // button to a row entry.
    var undoClearRow = ListModule.Map(ButtonToRowMapper<Key, NativeBitmapImage>.Instance, buttonList(undoButton, clearButton));

    // Whiteboard mode type
    var whiteboardModeButton = new BehaviorSubject<WhiteboardMode>(WhiteboardMode.White);
    // whiteboardModeButton holds the plain whiteboard mode, starting at White. It receives
    // distinct view model modes that pass the filter built around an equality test against
    // WhiteboardMode.Off.
    handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(new WhiteboardModeRelay(whiteboardModeButton),
        filter(new NegatedWhiteboardModeFilter(new WhiteboardModeEqualityTest(WhiteboardMode.Off)), toolsViewModel.WhiteboardMode.DistinctUntilChanged())));
    // whiteboardMode is the option form the slide menu needs, seeded from whiteboardModeButton.
    // The two subscriptions below keep the pair in step, and DistinctUntilChanged on the option
    // side stops a value that returns unchanged.
    var whiteboardMode = new BehaviorSubject<FSharpOption<object>>(valueOf(whiteboardModeButton.Value));
    EpicPenCommonUtils.Utils.robustSubscribe(new WhiteboardModeSubjectForwarder(whiteboardMode), whiteboardModeButton);
    EpicPenCommonUtils.Utils.robustSubscribe(new OptionToWhiteboardModeForwarder(whiteboardModeButton), whiteboardMode.DistinctUntilChanged());
    // Skip(1) keeps the seed from being forwarded; later selections reach the tools and settings
    // view models through ForwardToolsWhiteboardMode.
    handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(new ForwardToolsWhiteboardMode<Key>(toolsViewModel, settingsViewModel), whiteboardMode.Skip(1)));
    // Unlike the other slide menus, this row has its own click action, which is also given
    // whiteboardModeButton. Its visibility follows the view model's whiteboard mode on the UI
    // thread.
    var whiteboardRow = rowList(RowButton<Key, NativeBitmapImage>.NewSlideMenu(new SlideMenu<Key, NativeBitmapImage>(
        MenuButtons.WhiteboardTypeButton, whiteboardButtons, whiteboardMode,
        action(new ResetOrRestoreWhiteboardMode<Key>(toolsViewModel, settingsViewModel, whiteboardModeButton)),
        map(IsWhiteboardModeVisible.Instance, toolsViewModel.WhiteboardMode.ObserveOn(SynchronizationContext.Current)),
        slideActions(new ContextMenuOpenAction<Key>(toolsViewModel, settingsViewModel), new ContextMenuCloseAction<Key>(toolsViewModel, settingsViewModel)))));

    // All four entries are built as Some, so after Choose the row holds screenshot, menu, gesture
    // space and color picker in that order, each as a normal button.
    var otherRow = ListModule.Choose(IdentityRowButtonOption<Key, NativeBitmapImage>.Instance, ListModule.OfArray(new[] {
        FSharpOption<RowButton<Key, NativeBitmapImage>>.Some(RowButton<Key, NativeBitmapImage>.NewNormalButton(screenshotButton)),
        FSharpOption<RowButton<Key, NativeBitmapImage>>.Some(RowButton<Key, NativeBitmapImage>.NewNormalButton(menuButton)),
        FSharpOption<RowButton<Key, NativeBitmapImage>>.Some(RowButton<Key, NativeBitmapImage>.NewNormalButton(gestureSpaceButton)),
        FSharpOption<RowButton<Key, NativeBitmapImage>>.Some(RowButton<Key, NativeBitmapImage>.NewNormalButton(colorPickerButton))
    }));

    var selectCursorRow = rowList(RowButton<Key, NativeBitmapImage>.NewNormalButton(selectCursorButton));

    // Eye button
    var eyeButton = new Button<Key, NativeBitmapImage>(
        tooltip(UIStrings.Strings.tooltips_menu, null), null, null,
        renderInfo(imageSet("eye_button", "eye_button_hover", "eye_button_click", "eye_button_click"), null),
        null, action(new EyeToggleAction(toolsViewModel)), MenuButtons.ContextMenuButton, null, buttonSize);
    // The eye button gets a row of its own, which is last in the row list below.
    var eyeRow = rowList(RowButton<Key, NativeBitmapImage>.NewNormalButton(eyeButton));

    // Fixes the order in which buttons are folded into the layout: cursor, fading ink, pen, shape,
    // eraser, pen size, undo and clear, whiteboard, other, select cursor, eye.
    var rows = ListModule.OfArray(new[] {
        cursorRow, fadingInkRow, penRow, shapeRow, eraserRow, penSizeRow, undoClearRow, whiteboardRow, otherRow, selectCursorRow, eyeRow
    });
    #endregion Initialize row buttons

    // Concat flattens the rows into one list of row buttons, so row boundaries are dropped. Each
    // slide menu or normal button is one element of the fold.
    var buttons = ListModule.Concat(rows);

    #region Build layout buttons
    // Starting state for the fold, typed as IObservable<double> so each fold step can replace it
    // with a new observable.
    IObservable<double> initialHeight = new BehaviorSubject<double>(0.0);
    // The fold threads an IObservable<double> through every row button in list order;
    // RowHeightCombiner builds the next observable from the previous one and the current button.
    // The grids, screen edge distances, hover and press subjects, marketing popup callback, update
    // flag and high-resolution stream are used only here. The observable left after the last row
    // button is what createButtons returns.
    return ListModule.Fold<RowButton<Key, NativeBitmapImage>, IObservable<double>>(
        new RowHeightCombiner<Key, NativeBitmapImage>(translatingGrid1Children, leftMenuGrid, rightMenuGrid, screenEdgeDist, buttonHovered, buttonPressed, handleDis, showMarketingPopup, may2019Update, useHighRes, buttonSize),
        initialHeight, buttons);
    #endregion
  }
}

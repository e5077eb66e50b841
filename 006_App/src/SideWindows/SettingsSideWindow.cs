/*
 * Builds the settings side panel from reactive view-model subjects. The constructor fills an
 * ordered list of row descriptions: headers, checkboxes, radio buttons, colour rows, combo boxes,
 * hotkey rows and buttons. It hands those rows and one shared colour picker to a layout builder,
 * which returns the placed rows and a running total height. It then adds the rows to a scrolling
 * grid. BehaviorSubjects carry values in both directions: clicking a control writes into a
 * view-model subject, and changes to that subject update the control. A hotkey picker overlay is
 * driven by pressedKeys, which is fed from the host window's key stream. Opening a picker first
 * disposes the subscriptions of the previous one. Reset and Close show and hide the panel through
 * its visibility subject. The internal helpers draw checkbox marks, build the pro tag, test
 * hotkeys and switch the language.
 */
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
using static EpicPenUIImplementationUtils;
using EpicPenCommonUtils;
using Utils = EpicPenCommonUtils.Utils;
using static ViewModel;
using App.Settings;
using ButtonState = UIUtils.ButtonState;
using System.Collections.Generic;
using Microsoft.FSharp.Reflection;
using Choice = Microsoft.FSharp.Core.FSharpChoice<System.Tuple<System.Reactive.Subjects.BehaviorSubject<bool>, bool, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>>, System.Reactive.Subjects.BehaviorSubject<string>, Microsoft.FSharp.Core.Unit>;
using Text = Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>;
using Color = CrossPlatformUI.Color;

namespace SideWindows
{
/// <summary>
/// Side window that holds the settings panel; its type parameters appear in the opposite order in
/// the base class, so Key and NativeBitmapImage must be swapped when passed on.
/// </summary>
[Serializable]
public class SettingsSideWindow<NativeBitmapImage, Key> : SideWindowBase<Key, NativeBitmapImage>
{
/// <summary>
/// Keys accepted as hotkeys, copied from the constructor parameters; isValidHotKey searches this
/// list.
/// </summary>
internal FSharpList<Key> validHotKeys;

/// <summary>
/// Maps each language's display name to its Lang case, for only the cases that pass
/// LangChangeFilter; langValueChanged looks a chosen combo string up here, and looking up a missing
/// string throws.
/// </summary>
internal FSharpMap<string, Lang> langStringMap;

/// <summary>
/// Kept after construction because the helpers read the language and pro subjects from it.
/// </summary>
internal CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

/// <summary>
/// The keys held down while the hotkey picker is open: (modifiers, other keys).
/// </summary>
internal BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;

/// <summary>
/// Builds the panel: a header, a scrolling list of setting rows (general, quick colours, ghost
/// mode, whiteboard, screenshot, language, the rallaTra option, hotkeys, activation) laid out by
/// BuildRowControls, the colour picker and the hotkey picker.
/// </summary>
public SettingsSideWindow(CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars)
{
this.pars = pars;
this.validHotKeys = pars.validHotKeys;
// Reflects every case of the Lang union, keeps those passing LangChangeFilter, and maps each kept
// case to a (name, Lang) pair through LangNameMapper before building the map; if two cases gave
// the same name, the later one would win.
this.langStringMap = MapModule.OfSeq(ListModule.Map(SettingsBindings.LangNameMapper.Instance, ListModule.Filter(new SettingsBindings.LangChangeFilter<NativeBitmapImage, Key>(this), ListModule.OfArray(FSharpType.GetUnionCases(typeof(Lang), null)))));
SettingsViewModel<Key> vm = pars.settingsViewModel;
ToolsViewModel tools = pars.toolsViewModel;

// One layout object names every element it creates, so getContent and getContainer can find them
// later by string, as getTextBlock and GetWidth do.
SideWindowLayout<Key, NativeBitmapImage> layout = new SideWindowLayout<Key, NativeBitmapImage>();
this.getContent = layout.getContent;
this.getContainer = layout.getContainer;
// Local shorthand that positions content by left and top offsets with a width and height.
Content<Key, NativeBitmapImage> at(Content<Key, NativeBitmapImage> content, double left, double top, double width, double height) => SideWindowLayout<Key, NativeBitmapImage>.At(content, left, top, width, height);
// The grid that receives the rows is 450 wide and sits 24 in from the left, inside a 510-wide
// scroll viewer placed 48 below the top, which leaves room for the header.
Content<Key, NativeBitmapImage> generalGrid = at(layout.Grid("standardGeneralGrid"), 24.0, 12.0, 450.0, 0.0);
Content<Key, NativeBitmapImage> scrollViewer = at(layout.ScrollViewer("scrollViewer", layout.Grid("standardGeneralGridParent", generalGrid)), 0.0, 48.0, 510.0, 0.0);
// Stretching lets the scroll viewer fill the panel's remaining height rather than a fixed one.
getContentContainer(scrollViewer).verticalAlignment.OnNext(VerticalAlignment.Stretch);
// The hotkey picker is a white overlay in the scroll viewer's spot (48 from the top, 510 wide, 220
// high), stacking a title, two instruction lines, the pressed-key text and an okay button at tops
// 24, 64, 88, 120 and 160.
Content<Key, NativeBitmapImage> hotkeyPicker = SideWindowLayout<Key, NativeBitmapImage>.Background(at(layout.Grid("hotkeyPickerGrid",
    at(layout.Text("hotkeyPickerTitleTextBlock", 18.0, UIUtils.UIColors.darkGray), 24.0, 24.0, 0.0, 0.0),
    at(layout.Text("pressModKeyTextBlock", 14.0, UIUtils.UIColors.darkGray), 24.0, 64.0, 0.0, 0.0),
    at(layout.Text("pressKeyCombinationTextBlock", 14.0, UIUtils.UIColors.darkGray), 24.0, 88.0, 0.0, 0.0),
    at(layout.Text("hotKeyButtonsTextBlock", 18.0, UIUtils.UIColors.cyan), 24.0, 120.0, 0.0, 0.0),
    SideWindowLayout<Key, NativeBitmapImage>.Background(at(layout.Grid("setHotkeyOkayButton", at(layout.Text("setHotkeyOkayButtonTextblock", 14.0, Colors.black), 12.0, 4.0, 0.0, 0.0)), 24.0, 160.0, 120.0, 28.0), UIUtils.UIColors.gray)), 0.0, 48.0, 510.0, 220.0), UIUtils.UIColors.white);
// Starts hidden until a hotkey row opens it.
getContentContainer(hotkeyPicker).visible.OnNext(false);
// Stacks the header, the scroll viewer and the overlay; GetWidth reads this grid's width by its
// name.
Content<Key, NativeBitmapImage> alignmentGrid = at(layout.Grid("alignmentGrid", at(layout.Text("headerTextBlock", 18.0, UIUtils.UIColors.darkGray), 0.0, 12.0, 0.0, 24.0), scrollViewer, hotkeyPicker), 0.0, 0.0, 510.0, 0.0);
getContentContainer(alignmentGrid).verticalAlignment.OnNext(VerticalAlignment.Stretch);
// The outer white grid is what SideWindow returns and what Reset and Close show and hide.
this.settingsWindow = SideWindowLayout<Key, NativeBitmapImage>.Background(layout.Grid("settingsWindowGrid", alignmentGrid), UIUtils.UIColors.white);

// The rows, each with its hide-when-pro flag.
IObservable<FSharpFunc<Text, string>> getStr = UIUtils.langMap(pars.lang);
// add stores false beside every row; only the call-to-action row further down is added with true.
List<Tuple<SettingsWindowRow<Key>, bool>> rows = new List<Tuple<SettingsWindowRow<Key>, bool>>();
void add(SettingsWindowRow<Key> row) => rows.Add(new Tuple<SettingsWindowRow<Key>, bool>(row, false));
// The header text is recomputed from the current language lookup each time getStr emits, so
// headers follow language changes.
void header(Text title) => add(SettingsWindowRow<Key>.NewHeader(FSharp.Control.Reactive.ObservableModule.map(FSharpFunc<FSharpFunc<Text, string>, string>.FromConverter(get => get.Invoke(title)), getStr)));
// flip is set for settings whose stored value reads opposite to the label, such as
// GhostModeDisabled under an enable-ghost-mode title.
void checkbox(BehaviorSubject<bool> value, bool flip, Text title, bool proOnly) => add(SettingsWindowRow<Key>.NewCheckbox(value, flip, title, proOnly));
SettingsWindowRow<Key> radio<T>(BehaviorSubject<T> value, T option, Text title, bool proOnly, IObservable<bool> proEnabled)
{
    // The radio rows share one untyped subject per setting, kept in step with the typed one.
    BehaviorSubject<object> selected = new BehaviorSubject<object>(value.Value);
    // Typed changes flow into the object subject so the radio row sees the new selection.
    Utils.robustSubscribe(FSharpFunc<T, Unit>.FromConverter(v => { selected.OnNext(v); return null; }), value);
    // A new object value is cast to T and pushed back only when it differs from the typed value;
    // without this test the two subscriptions would keep echoing each other.
    Utils.robustSubscribe(FSharpFunc<object, Unit>.FromConverter(v => { if (!v.Equals(value.Value)) value.OnNext((T)v); return null; }), selected);
    return SettingsWindowRow<Key>.NewRadioButton(selected, new SettingsBindings.ObjectModeForwarder(selected), option, title, proOnly, proEnabled);
}
// Constant true, used for rows that are always enabled.
IObservable<bool> always = Observable.Return(true);

header(UIStrings.Strings.settings_general);
// The only row added with true, pointing to the upgrade window.
rows.Add(new Tuple<SettingsWindowRow<Key>, bool>(SettingsWindowRow<Key>.NewCallToAction(UIStrings.Strings.settings_unlocknewsettings, UIStrings.Strings.settings_tryepicpenproforfree, pars.openUpgradeWindow), true));
checkbox(vm.RememberContentWhenClosed, false, UIStrings.Strings.settings_rememberwhenclosed, false);
checkbox(tools.HideProTools, false, UIStrings.Strings.settings_hideprotools, false);
checkbox(vm.EachToolHasOwnSize, false, UIStrings.Strings.settings_eachtoolhasownsize, true);
checkbox(vm.showTooltipForCurrentTool, false, UIStrings.Strings.settings_displayactivetool, false);
checkbox(vm.ToolbarDoesNotMoveWhenSystemTrayIconClicked, false, UIStrings.Strings.settings_toolbardoesnotmove, false);
checkbox(vm.mouseWheelAdjustPenSize, false, UIStrings.Strings.settings_mousewheeladjustspensize, false);
checkbox(vm.checkForUpdates, false, UIStrings.Strings.settings_checkforupdates, false);
// An OS type tag of 1 selects the mac login wording; any other tag keeps the Windows wording.
checkbox(vm.StartOnWindowsLogin, false, pars.osType.Tag == 1 ? UIStrings.Strings.settings_startonmaclogin : UIStrings.Strings.settings_startonwindowslogin, false);
checkbox(vm.SendCrashDataToTANK, false, UIStrings.Strings.settings_sendcrashdata, false);
checkbox(vm.SendAnonymousUsageTelemetry, false, UIStrings.Strings.settings_sendtelemetry, false);
// Choice3Of3 carries no payload, so the reset button gets nothing beside it; both of its subjects
// are fixed at true.
add(SettingsWindowRow<Key>.NewButtonAndCheckboxOrTextblock(vm.ResetGeneralSettingsClick, new BehaviorSubject<bool>(true), UIStrings.Strings.settings_resettodefault, Choice.NewChoice3Of3(null), new BehaviorSubject<bool>(true)));

header(UIStrings.Strings.settings_quickcolors);
// The final flag is false for palettes 1 to 3 and true for palettes 4 to 6.
add(SettingsWindowRow<Key>.NewColor(tools.MiniColorPallet1Color, UIStrings.Strings.settings_miniColorPallet1, always, false));
add(SettingsWindowRow<Key>.NewColor(tools.MiniColorPallet2Color, UIStrings.Strings.settings_miniColorPallet2, always, false));
add(SettingsWindowRow<Key>.NewColor(tools.MiniColorPallet3Color, UIStrings.Strings.settings_miniColorPallet3, always, false));
add(SettingsWindowRow<Key>.NewColor(tools.MiniColorPallet4Color, UIStrings.Strings.settings_miniColorPallet4, always, true));
add(SettingsWindowRow<Key>.NewColor(tools.MiniColorPallet5Color, UIStrings.Strings.settings_miniColorPallet5, always, true));
add(SettingsWindowRow<Key>.NewColor(tools.MiniColorPallet6Color, UIStrings.Strings.settings_miniColorPallet6, always, true));

header(UIStrings.Strings.settings_ghostmode_ghostmode);
add(SettingsWindowRow<Key>.NewDescriptionTextBox(UIStrings.Strings.settings_ghostmode_enablingthiswill));
// Flipped because the subject stores GhostModeDisabled while the label offers to enable ghost
// mode.
checkbox(vm.GhostModeDisabled, true, UIStrings.Strings.settings_ghostmode_enableghostmode, true);

header(UIStrings.Strings.settings_whiteboard);
// Both radio rows bind the same bool subject: false means all screens and true means one screen.
add(radio(vm.WhiteboardShowsOnSingleScreen, false, UIStrings.Strings.settings_whiteboardappearsonallscreens, false, always));
add(radio(vm.WhiteboardShowsOnSingleScreen, true, UIStrings.Strings.settings_whiteboardappearsononescreen, false, always));
// Turns the stored monitor index into an optional string, used as the combo box's selected item.
IObservable<FSharpOption<string>> screenSelected = FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.StringOptionFromIndex.Instance, vm.WhiteboardSingleScreenIndex);
// The menu items are rebuilt whenever the language, the selected screen or the monitor count
// changes; a pick is written back through IndexToSubjectSetter, and the row's bool callback
// forwards into ShowMonitorIdentities.
add(SettingsWindowRow<Key>.NewComboBox(
    FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.MenuItemsBuilder.Instance, FSharp.Control.Reactive.ObservableModule.combineLatest(getStr, FSharp.Control.Reactive.ObservableModule.combineLatest(screenSelected, vm.NumberOfMonitors))),
    screenSelected, new SettingsBindings.IndexToSubjectSetter<NativeBitmapImage, Key>(this), new SettingsBindings.BoolSubjectForwarder(vm.ShowMonitorIdentities), 24.0, false, always));

header(UIStrings.Strings.settings_screenshot);
// Flipped like the ghost mode row, since the label speaks of the entire desktop while the subject
// holds ScreenshotOfRegion.
checkbox(vm.ScreenshotOfRegion, true, UIStrings.Strings.settings_alwaystakescreenshotofentiredesktop, false);
add(radio(vm.SaveScreenShotMode, SaveScreenShotMode.Ask, UIStrings.Strings.settings_alwaysaskwheretosave, false, always));
add(radio(vm.SaveScreenShotMode, SaveScreenShotMode.PresetFolder, UIStrings.Strings.settings_alwaysaveto, false, always));
// Edits the folder path used by the preset-folder option above.
add(SettingsWindowRow<Key>.NewScreenshotDir(vm.SaveScreenFolderPath));

// The language header combines the current and system languages with their lookups, so its message
// can change when either language changes.
add(SettingsWindowRow<Key>.NewHeader(FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.LangChangeMessageBuilder.Instance,
    FSharp.Control.Reactive.ObservableModule.combineLatest(getStr, FSharp.Control.Reactive.ObservableModule.combineLatest(UIUtils.langMap(pars.systemLang), FSharp.Control.Reactive.ObservableModule.combineLatest(pars.lang, pars.systemLang))))));
// Each entry of langStringMap gets a label built from both the system-language and
// current-language lookups; the list is rebuilt when either one emits.
IObservable<FSharpList<Tuple<string, string>>> langItems = FSharp.Control.Reactive.ObservableModule.map(FSharpFunc<Tuple<FSharpFunc<Text, string>, FSharpFunc<Text, string>>, FSharpList<Tuple<string, string>>>.FromConverter(get =>
    SeqModule.ToList(SeqModule.Map(new SettingsBindings.LanguageEntryLabel<NativeBitmapImage, Key>(pars, get.Item1, get.Item2), this.langStringMap))),
    FSharp.Control.Reactive.ObservableModule.combineLatest(UIUtils.langMap(pars.systemLang), getStr));
// The selection comes from mapping the current language to its key string; a new choice goes to
// LangValueChangedHandler with this window, and the bool callback is ignored.
add(SettingsWindowRow<Key>.NewComboBox(langItems, FSharp.Control.Reactive.ObservableModule.map(new SettingsBindings.LangToKeyLookup<NativeBitmapImage, Key>(this), pars.lang),
    new SettingsBindings.LangValueChangedHandler<NativeBitmapImage, Key>(this), SettingsBindings.BoolIgnoreHandler.Instance, 24.0, false, always));

// When the parameters disable rallaTra, its rows are never created, rather than being created and
// hidden.
if (pars.rallaTraEnabled)
{
    header(UIStrings.Strings.settings_rallatra_useprofeaturesforfree);
    add(SettingsWindowRow<Key>.NewDescriptionTextBox(UIStrings.Strings.settings_rallatra_sharedeviceresources));
    // These radio rows are enabled by a value combined from the permitted mode and the pro state.
    IObservable<bool> rallaTraEnabled = FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.BrightModeEnabledCheck.Instance, FSharp.Control.Reactive.ObservableModule.combineLatest(vm.RallaTraPermittedMode, pars.isPro));
    add(radio(vm.RallaTraPrefferedMode, RallaTraMode.Disabled, UIStrings.Strings.settings_rallatra_op1, false, rallaTraEnabled));
    add(radio(vm.RallaTraPrefferedMode, RallaTraMode.EnabledForTextTool, UIStrings.Strings.settings_rallatra_op2, false, rallaTraEnabled));
    add(radio(vm.RallaTraPrefferedMode, RallaTraMode.EnabledForWhiteboard, UIStrings.Strings.settings_rallatra_op3, false, rallaTraEnabled));
}

header(UIStrings.Strings.settings_hotkeys);
// Choice1Of3 places a HotkeysEnabled checkbox beside the reset button; flip is set because the
// label says disable while the subject holds enabled.
add(SettingsWindowRow<Key>.NewButtonAndCheckboxOrTextblock(vm.ResetHotkeysClick, new BehaviorSubject<bool>(true), UIStrings.Strings.settings_resettodefault,
    Choice.NewChoice1Of3(new Tuple<BehaviorSubject<bool>, bool, Text>(vm.HotkeysEnabled, true, UIStrings.Strings.settings_disablehotkeys)), new BehaviorSubject<bool>(true)));
// The list is empty, so every hotkey row receives the same empty language list.
FSharpList<Lang> smallFontLangs = FSharpList<Lang>.Empty;
// Each hotkey setting is a subject of (key, modifier keys, flag), paired with an always-true
// subject, its label and the language list.
Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, Text, FSharpList<Lang>> hotkey(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> value, Text title) =>
    new Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, Text, FSharpList<Lang>>(value, new BehaviorSubject<bool>(true), title, smallFontLangs);
// AppendSubjectTuple adds a fifth bool subject to each tuple; openPicker is built from this same
// list, so adding an entry gives both a row and a picker trigger.
FSharpList<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, Text, FSharpList<Lang>, BehaviorSubject<bool>>> hotkeys = ListModule.Map(SettingsBindings.AppendSubjectTuple<Key>.Instance, ListModule.OfArray(new[]
{
    hotkey(vm.ToggleToolbarVisibleHotKey, UIStrings.Strings.settings_toggletoolbarvisibility),
    hotkey(vm.InkVisibleHotkey, UIStrings.Strings.settings_togglevisibility),
    hotkey(vm.CursorHotkey, UIStrings.Strings.settings_cursor),
    hotkey(vm.ToggleFadingInkHotkey, UIStrings.Strings.settings_togglefadingink),
    hotkey(vm.PencilHotkey, UIStrings.Strings.settings_pencil),
    hotkey(vm.HighlighterHotkey, UIStrings.Strings.settings_highlighter),
    hotkey(vm.TextHotKey, UIStrings.Strings.settings_text),
    hotkey(vm.LineHotKey, UIStrings.Strings.settings_line),
    hotkey(vm.EllipseHotKey, UIStrings.Strings.settings_ellipse),
    hotkey(vm.RectangleHotKey, UIStrings.Strings.settings_rectangle),
    hotkey(vm.ArrowHotKey, UIStrings.Strings.settings_arrow),
    hotkey(vm.EraserHotkey, UIStrings.Strings.settings_eraser),
    hotkey(vm.UndoHotkey, UIStrings.Strings.settings_undo),
    hotkey(vm.ClearScreenHotkey, UIStrings.Strings.settings_clearscreen),
    hotkey(vm.WhiteboardHotKey, UIStrings.Strings.settings_whiteboard),
    hotkey(vm.BlackboardHotKey, UIStrings.Strings.settings_blackboard),
    hotkey(vm.TakeScreenshotHotkey, UIStrings.Strings.settings_takescreenshot),
    hotkey(vm.StrokeSizeUpHotkey, UIStrings.Strings.settings_strokesizeplus),
    hotkey(vm.StrokeSizeDownHotkey, UIStrings.Strings.settings_strokesizeminus),
    hotkey(vm.LastColorHotkey, UIStrings.Strings.settings_togglelastcolor),
    hotkey(vm.MiniColorPallet1HotKey, UIStrings.Strings.settings_miniColorPallet1),
    hotkey(vm.MiniColorPallet2HotKey, UIStrings.Strings.settings_miniColorPallet2),
    hotkey(vm.MiniColorPallet3HotKey, UIStrings.Strings.settings_miniColorPallet3),
    hotkey(vm.MiniColorPallet4HotKey, UIStrings.Strings.settings_miniColorPallet4),
    hotkey(vm.MiniColorPallet5HotKey, UIStrings.Strings.settings_miniColorPallet5),
    hotkey(vm.MiniColorPallet6HotKey, UIStrings.Strings.settings_miniColorPallet6)
}));
// Appended through the row factory, so these rows take whatever hide flag it assigns rather than
// add's false.
rows.AddRange(ListModule.Map(SettingsBindings.HotkeyRowFactory<Key>.Instance, hotkeys));

header(UIStrings.Strings.settings_activation);
// Choice2Of3 shows DeactivateError as text beside the button, and the last subject is the pro
// state rather than a fixed true.
add(SettingsWindowRow<Key>.NewButtonAndCheckboxOrTextblock(vm.DeactivateClick, new BehaviorSubject<bool>(true), UIStrings.Strings.settings_deactivate, Choice.NewChoice2Of3(vm.DeactivateError), pars.isPro));

// The rows, the colour picker over them, and the grid's height from the rows' total.
BehaviorSubject<double> colorPickerTopMargin = new BehaviorSubject<double>(0.0);
// The picker's top margin and arrow offset both start at zero; the layout builder gets these
// subjects so it can move the one shared picker to the colour row that opens it.
BehaviorSubject<double> colorPickerArrorVerticalOffset = new BehaviorSubject<double>(0.0);
// Starts as a handler that ignores colours; because it is a reference, it can be replaced so that
// picked colours reach the open row's subject.
FSharpRef<FSharpFunc<Color, Unit>> colorPickerColorSetter = new FSharpRef<FSharpFunc<Color, Unit>>(SettingsBindings.ColorIgnoreHandler.Instance);
// One picker serves all colour rows; its layout follows the margin subject, and its arrow offset
// is wrapped as an option.
ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker = ColorPickerControl.createColorPicker<Key, NativeBitmapImage>(new ColorPickerControl.CreateColorPickerParams(
    FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.ColorPickerLayoutFactory.Instance, colorPickerTopMargin),
    FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.DoubleToOptionConverter.Instance, colorPickerArrorVerticalOffset),
    pars.showOnRightObv, pars.isPro), colorPickerColorSetter);
// The cast relies on at keeping the Grid case of the grid it positions; Item1 is its container and
// Item2 its children subject.
Content<Key, NativeBitmapImage>.Grid general = (Content<Key, NativeBitmapImage>.Grid)generalGrid;
// The builder walks the rows from a zero offset and an empty list, returning the total height and
// each row's content with its offset.
Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>> built = new SettingsBindings.SettingsLayoutBuilder<NativeBitmapImage, Key>(this, colorPickerTopMargin, colorPickerArrorVerticalOffset, colorPickerColorSetter, picker, general.Item1, new SettingsBindings.OffsetCombiner<NativeBitmapImage, Key>(this))
    .Invoke(ListModule.OfSeq(rows), Observable.Return(0.0), FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>.Empty);
// Rows are added in the builder's order; the picker is added after them, so it is the last child
// of the grid.
foreach (Tuple<Content<Key, NativeBitmapImage>, IObservable<double>> row in built.Item2)
{
    addChild(general.Item2, row.Item1);
}
addChild(general.Item2, picker.colorPicker);
// The grid's height follows the builder's total, so the scroll viewer can reach the last row.
Utils.robustSubscribe(new SettingsBindings.GeneralGridHeightSetter<NativeBitmapImage, Key>(this), built.Item1);

// Header text follows the language; the header and content margins below follow which side the
// panel is shown on.
Utils.robustSubscribe(new SettingsBindings.HeaderTextUpdater<NativeBitmapImage, Key>(this), getStr);
Utils.robustSubscribe(new SettingsBindings.HeaderMarginUpdater<NativeBitmapImage, Key>(this), FSharp.Control.Reactive.ObservableModule.combineLatest(pars.showOnRightObv, getTextBlock("headerTextBlock").expectedSize));
Utils.robustSubscribe(new SettingsBindings.ContentMarginSetter<NativeBitmapImage, Key>(this), pars.showOnRightObv);
// The modifier-key instruction text follows the language.
Utils.robustSubscribe(new SettingsBindings.PressModKeyTextUpdater<NativeBitmapImage, Key>(this), getStr);

// The hotkey picker: the keys held, and the row whose picker is open.
this.pressedKeys = new BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>>(new Tuple<FSharpList<Key>, FSharpList<Key>>(FSharpList<Key>.Empty, FSharpList<Key>.Empty));
// Emits (modifiers, key) whenever the held keys form a combination that ValidKeyComboEmitter
// accepts.
Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed = new Subject<Tuple<FSharpList<Key>, Key>>();
// Without a host window, pressedKeys gets no updates from a key stream.
if (pars.window != null)
{
    Utils.robustSubscribe(new SettingsBindings.PressedKeysUpdater<NativeBitmapImage, Key>(this, this.pressedKeys), pars.window.pressedKeys);
}
// Every change to pressedKeys is checked for a valid combination, including the initial empty
// value.
Utils.robustSubscribe(new SettingsBindings.ValidKeyComboEmitter<Key>(validKeyComboPressed), this.pressedKeys);
// Each hotkey row yields an optional open request; CombineLatest waits until every row has emitted
// once, then FirstSomeSelector picks the first row asking to open, or none.
IObservable<FSharpOption<Tuple<Text, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> openPicker =
    FSharp.Control.Reactive.ObservableModule.map(SettingsBindings.FirstSomeSelector<Key>.Instance, Observable.CombineLatest(ListModule.Map(SettingsBindings.PressKeyComboObservableFactory<Key>.Instance, hotkeys)));
// The opener shares pressedKeys and the combo stream with the picker it sets up.
SettingsBindings.HotkeyPickerOpener<NativeBitmapImage, Key> opener = new SettingsBindings.HotkeyPickerOpener<NativeBitmapImage, Key>(this, this.pressedKeys, validKeyComboPressed);
// Holds the current picker's subscriptions so that the next request can dispose them.
FSharpRef<FSharpList<IDisposable>> pickerSubscriptions = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);
// Opening another picker, or closing this one, ends the previous picker's subscriptions.
Utils.robustSubscribe(FSharpFunc<FSharpOption<Tuple<Text, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, Unit>.FromConverter(args =>
{
    // Old subscriptions are disposed before the opener makes new ones, so at most one picker
    // listens to key combinations at a time.
    foreach (IDisposable subscription in pickerSubscriptions.contents)
    {
        subscription.Dispose();
    }
    // Whatever list the opener returns becomes the set disposed on the next request.
    pickerSubscriptions.contents = opener.Invoke(args);
    return null;
}), openPicker);
}

/// <summary>
/// Shows the panel; the argument is not used.
/// </summary>
public override void Reset(FSharpOption<object> _arg1)
{
getContentContainer<Key, NativeBitmapImage>(settingsWindow).visible.OnNext(true);
}

public override void Dispose()
{
}

/// <summary>
/// Only hides the panel; the rows and their subscriptions stay, so a later Reset shows the panel as
/// it was.
/// </summary>
public override void Close()
{
getContentContainer<Key, NativeBitmapImage>(settingsWindow).visible.OnNext(false);
}

public override Content<Key, NativeBitmapImage> SideWindow
{
get
{
  return settingsWindow;
}
}

/// <summary>
/// Reads the width of the grid named alignmentGrid, which the constructor positions with width 510;
/// Value.Value fails if that width is unset.
/// </summary>
public override double GetWidth()
{
return getContainer.Invoke("alignmentGrid").width.Value.Value;
}

/// <summary>
/// Root content of the panel, set once in the constructor.
/// </summary>
internal Content<Key, NativeBitmapImage> settingsWindow;

/// <summary>
/// Name lookups into the layout, set in the constructor before any row is built.
/// </summary>
internal FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

internal FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

/// <summary>
/// Receives the chosen combo key; null, which is F# None, does nothing, and a Lang equal to
/// langSubject's current value raises no change, so reselecting the same language is silent.
/// </summary>
internal void langValueChanged(FSharpOption<string> value)
{
if (value != null)
{
var option = value;
var str = option.Value;
// Throws when str is not a key of langStringMap.
var newLang = langStringMap[str];
if (pars.langSubject.Value.Equals(newLang, LanguagePrimitives.GenericEqualityComparer))
{
}
else
{
pars.langSubject.OnNext(newLang);
return;
};
}
}

/// <summary>
/// Draws a cross mark, two black 1-pixel lines from (3,3) to (15,15) and from (15,3) to (3,15), on
/// a canvas sized to the box. The mark is shown or hidden from the bool and the flip flag. The box
/// is coloured from the pro state and the button state, and mouse-up on the box or its label
/// toggles the bool.
/// </summary>
internal void setUpCheckBox(BehaviorSubject<bool> boolVal, bool flipVal, Container<Key, NativeBitmapImage> checkBoxContainer, BehaviorSubject<Content<Key, NativeBitmapImage>[]> checkBoxChildren, Container<Key, NativeBitmapImage> textBlockContainer, TextBlock textBlock, bool proOnly)
{
var container3 = createNewContainer<Key, NativeBitmapImage>();
var children3 = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
var strokePropertiesCopy1 = createStrokeProperties();
strokePropertiesCopy1.thickness.OnNext(1.0);
strokePropertiesCopy1.color.OnNext(Colors.black);
var shape1 = Shape.NewLine(strokePropertiesCopy1, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(new BehaviorSubject<Point>(new Point(3.0, 3.0)), new BehaviorSubject<Point>(new Point(15.0, 15.0))));
addChild<Key, NativeBitmapImage>(children3, Content<Key, NativeBitmapImage>.NewContentShape(shape1, new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
var shape2 = Shape.NewLine(strokePropertiesCopy1, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(new BehaviorSubject<Point>(new Point(15.0, 3.0)), new BehaviorSubject<Point>(new Point(3.0, 15.0))));
addChild<Key, NativeBitmapImage>(children3, Content<Key, NativeBitmapImage>.NewContentShape(shape2, new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
// The canvas follows the checkbox container's size.
IDisposable disposable1 = bindContainerSize<Key, NativeBitmapImage>(checkBoxContainer, container3);
addChild<Key, NativeBitmapImage>(checkBoxChildren, Content<Key, NativeBitmapImage>.NewCanvas(container3, children3));
var visibleObservable = strokePropertiesCopy1.visible;
// Both lines share strokePropertiesCopy1, so one visible subject shows or hides the whole mark.
disposable1 = Utils.robustSubscribe<bool>(new SettingsBindings.CheckedVisibilityToggle(flipVal, visibleObservable), boolVal);
var colorUpdater = new SettingsBindings.CheckBoxColorUpdater<NativeBitmapImage, Key>(checkBoxContainer, proOnly);
var cursorObservable = Observable.Merge<ButtonState>(UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(checkBoxContainer), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(textBlockContainer));
// The colour is recomputed whenever the pro state or the button state of either the box or its
// label changes.
disposable1 = Utils.robustSubscribe<Tuple<bool, ButtonState>>(colorUpdater, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, ButtonState>(pars.isProSubject, cursorObservable));
var mouseUp = Observable.Merge<MouseArgs>(checkBoxContainer.mouseUp, textBlockContainer.mouseUp);
// Mouse-ups pass a predicate built from this window and proOnly before the toggle, so a pro-only
// box can be kept from changing.
disposable1 = Utils.robustSubscribe<MouseArgs>(new SettingsBindings.BoolToggler(boolVal), FSharp.Control.Reactive.ObservableModule.filter<MouseArgs>(new SettingsBindings.ProEnabledPredicate<NativeBitmapImage, Key>(this, proOnly), mouseUp));
// Both the box and its label show a hand cursor, since either one toggles the setting.
checkBoxContainer.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
textBlockContainer.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
}

/// <summary>
/// Looks up content by name and returns its text block; any other content case raises
/// MatchFailureException, so the name must belong to a layout.Text element.
/// </summary>
internal TextBlock getTextBlock(string str)
{
var content = getContent.Invoke(str);
switch (content.Tag)
{
  case (Content<Key, NativeBitmapImage>.Tags.TextBlock):
  {
  var textBlock = ((Content<Key, NativeBitmapImage>.TextBlock)content).Item2;
  return textBlock;
  }

  default:
  throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\SettingsWindow.fs", 351, 33);
};
}

/// <summary>
/// Builds an 18-high tag with a magenta background and white, italic, centred text in the current
/// language. The tag's visibility follows isPro, and its layout is recomputed from topMargin and
/// the text's measured size.
/// </summary>
internal Content<c, d> createProTag<c, d>(double topMargin, IObservable<bool> isPro)
{
var proTagContainer = createNewContainerAlt<c, d>();
proTagContainer.height.OnNext(FSharpOption<double>.Some(18.0));
var proTagChildren = new BehaviorSubject<Content<c, d>[]>(Array.Empty<Content<c, d>>());
var proTagBackgroundContainer = createNewContainerAlt<c, d>();
// The background copies the tag container's height and width, so resizing the tag resizes its
// background too.
IDisposable disposable1 = Utils.robustSubscribe<FSharpOption<double>>(new SettingsBindings.OptionalDoubleSink(proTagBackgroundContainer.height), proTagContainer.height);
disposable1 = Utils.robustSubscribe<FSharpOption<double>>(new SettingsBindings.OptionalDoubleForwarder(proTagBackgroundContainer.width), proTagContainer.width);
proTagBackgroundContainer.background.OnNext(FSharpOption<Color>.Some(Colors.magenta));
addChild<c, d>(proTagChildren, Content<c, d>.NewRectangle(proTagBackgroundContainer, new BehaviorSubject<double>(4.0)));
var proTagTextContainer = createNewContainerAlt<c, d>();
proTagTextContainer.height.OnNext(FSharpOption<double>.Some(18.0));
var proTagTextBlock = createNewTextBlock();
// The tag text follows langSubject through its language lookup.
disposable1 = Utils.robustSubscribe<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>(new SettingsBindings.ProOnlyTextUpdater(proTagTextBlock), UIUtils.langMap(pars.langSubject));
proTagTextBlock.color.OnNext(Colors.white);
proTagTextBlock.fontWeight.OnNext(FontWeight.Regular);
proTagTextBlock.textAlignment.OnNext(TextAlignment.Centre);
proTagTextBlock.verticalAlignment.OnNext(VerticalTextAlignment.Centre);
proTagTextBlock.fontStyle.OnNext(FontStyle.Italic);
// The whole tag grid shows or hides as isPro emits.
disposable1 = Utils.robustSubscribe<bool>(new SettingsBindings.GridVisibilityUpdater<c, d>(proTagContainer), isPro);
// Each new measured text size updates the tag and text containers together with topMargin.
disposable1 = Utils.robustSubscribe<Tuple<double, double>>(new SettingsBindings.GridLayoutUpdater<c, d>(topMargin, proTagContainer, proTagTextContainer), proTagTextBlock.expectedSize);
addChild<c, d>(proTagChildren, Content<c, d>.NewTextBlock(proTagTextContainer, proTagTextBlock));
return Content<c, d>.NewGrid(proTagContainer, proTagChildren);
}

/// <summary>
/// True when any key in validHotKeys passes KeyEqualityTest against key; an empty list gives false.
/// </summary>
internal bool isValidHotKey(Key key)
{
return ListModule.Exists<Key>(new SettingsBindings.KeyEqualityTest<Key>(key), validHotKeys);
}
}
}

/*
 * Builds the closures that snapshot the toolbar and settings view models into a settings record
 * and persist it, and that shut the application down or show the optional RallaTra view.
 * saveSettingsFunc captures view models, shared FSharpRef cells and the UI-scale subject, and each
 * time its closure is invoked it reads their current values into a Settings.EPSettings and hands
 * that to pars.wh.akx, returning the resulting async. quitFunc and abandonEpicPen both take that
 * save closure and complete it before anything else happens. They differ in order and outcome:
 * quitFunc blocks on the save, calls pars.xr and then signals Quitting, while abandonEpicPen
 * signals Quitting before calling pars.xr and ends the process.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using ViewModel;


namespace MelriTra
{
    public static partial class Intialise
    {

        /// <summary>
        /// Returns a unit-to-async closure rather than saving immediately, so every value is read
        /// when the closure is invoked, not when it is created. The FSharpRef cells and the
        /// BehaviorSubject are dereferenced inside the closure, so changes made to them after
        /// construction are picked up by the next save.
        /// </summary>
        private static FSharpFunc<Unit, FSharpAsync<Unit>> saveSettingsFunc<Key, NativeBitmapImage>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            ToolsViewModel toolbarViewModel,
            Lang systemLang,
            FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate,
            FSharpRef<bool> trialExpiredUIShown,
            SettingsViewModel<Key> settingsViewModel,
            FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence,
            BehaviorSubject<double> toolbarUIScale)
        {
            return FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg3 =>
            {

                // Starts as the default value and is always overwritten by one of the two branches
                // below.
                var lang = default(Settings.LangugaeMode);

                // A language equal to the detected system language is stored as System rather than
                // pinned to that language. For example, if systemLang is X and the toolbar shows
                // X, System is saved; if the toolbar shows Y, Specified(Y) is saved instead.
                if (toolbarViewModel.Lang.Value.Equals(systemLang))
                {
                    lang = Settings.LangugaeMode.System;
                }
                else
                {
                    lang = Settings.LangugaeMode.NewSpecified(toolbarViewModel.Lang.Value);
                }

                // Read once here so the mapping into Settings.PrefferedRallaTraMode below works on
                // a single value.
                var rallaTraMode = settingsViewModel.RallaTraPrefferedMode.Value;

                // Most fields are wrapped in Some, so they are always present in the saved record.
                // Pen size, the hotkeys, the mini-palette colours, the toolbar position and scale,
                // the licence and the trial date are passed through as they are. windowPositionOpt
                // calls pars.xd at save time. The preferred mode maps tag 1 to TextTool, tag 2 to
                // Whiteboard, and any other tag to Disabled. The async returned by pars.wh.akx is
                // handed back unrun, so callers must run or bind it.
                return pars.wh.akx.Invoke(new Settings.EPSettings<Key>(penSize: toolbarViewModel.PenSize.Value,
                                              textSize: FSharpOption<PenSize>.Some(toolbarViewModel.TextSize.Value),
                                              highlighterSize: FSharpOption<PenSize>.Some(toolbarViewModel.HighlighterSize.Value),
                                              lineSize: FSharpOption<PenSize>.Some(toolbarViewModel.LineSize.Value),
                                              arrowSize: FSharpOption<PenSize>.Some(toolbarViewModel.ArrowSize.Value),
                                              ellipseSize: FSharpOption<PenSize>.Some(toolbarViewModel.EllipseSize.Value),
                                              rectangleSize: FSharpOption<PenSize>.Some(toolbarViewModel.RectangleSize.Value),
                                              fadingInkMode: FSharpOption<FadingInkMode>.Some(toolbarViewModel.FadingInkMode.Value),
                                              rememberContentWhenClosed: settingsViewModel.RememberContentWhenClosed.Value,
                                              eachToolHasOwnSize: FSharpOption<bool>.Some(settingsViewModel.EachToolHasOwnSize.Value),
                                              ghostModeDisabled: FSharpOption<bool>.Some(settingsViewModel.GhostModeDisabled.Value),
                                              showTooltipForCurrentTool: FSharpOption<bool>.Some(settingsViewModel.showTooltipForCurrentTool.Value),
                                              mouseWheelAdjustPenSize: FSharpOption<bool>.Some(settingsViewModel.mouseWheelAdjustPenSize.Value),
                                              toolbarDoesNotMoveWhenSystemTrayIconUsed: FSharpOption<bool>.Some(settingsViewModel.ToolbarDoesNotMoveWhenSystemTrayIconClicked.Value),
                                              startOnWindowsLogin: FSharpOption<bool>.Some(settingsViewModel.StartOnWindowsLogin.Value),
                                              checkForUpdates: FSharpOption<bool>.Some(settingsViewModel.checkForUpdates.Value),
                                              whiteboardShowsOnSingleScreen: FSharpOption<bool>.Some(settingsViewModel.WhiteboardShowsOnSingleScreen.Value),
                                              whiteboardSingleScreenIndex: FSharpOption<int>.Some(settingsViewModel.WhiteboardSingleScreenIndex.Value),
                                              expandedColors: FSharpOption<bool>.Some(toolbarViewModel.expandedColors.Value),
                                              sendCrashDataToTANK: settingsViewModel.SendCrashDataToTANK.Value,
                                              hotKeysEnabled: settingsViewModel.HotkeysEnabled.Value,
                                              currentColor: FSharpOption<ViewModel.Color>.Some(toolbarViewModel.CurrentColor.Value),
                                              inkVisibleHotkey: settingsViewModel.InkVisibleHotkey.Value,
                                              cursorHotkey: settingsViewModel.CursorHotkey.Value,
                                              toggleFadingInkHotkey: settingsViewModel.ToggleFadingInkHotkey.Value,
                                              pencilHotkey: settingsViewModel.PencilHotkey.Value,
                                              highlighterHotkey: settingsViewModel.HighlighterHotkey.Value,
                                              eraserHotkey: settingsViewModel.EraserHotkey.Value,
                                              undoHotkey: settingsViewModel.UndoHotkey.Value,
                                              clearScreenHotkey: settingsViewModel.ClearScreenHotkey.Value,
                                              takeScreenshotHotkey: settingsViewModel.TakeScreenshotHotkey.Value,
                                              strokeSizeUpHotkey: settingsViewModel.StrokeSizeUpHotkey.Value,
                                              strokeSizeDownHotkey: settingsViewModel.StrokeSizeDownHotkey.Value,
                                              lineHotkey: settingsViewModel.LineHotKey.Value,
                                              ellipseHotkey: settingsViewModel.EllipseHotKey.Value,
                                              rectangleHotkey: settingsViewModel.RectangleHotKey.Value,
                                              arrowHotkey: settingsViewModel.ArrowHotKey.Value,
                                              textHotkey: settingsViewModel.TextHotKey.Value,
                                              whiteboardHotkey: settingsViewModel.WhiteboardHotKey.Value,
                                              blackboardHotkey: settingsViewModel.BlackboardHotKey.Value,
                                              lastColorHotkey: settingsViewModel.LastColorHotkey.Value,
                                              toggleToolbarVisibleHotKey: settingsViewModel.ToggleToolbarVisibleHotKey.Value,

                                              miniColorPallet1HotKey: settingsViewModel.MiniColorPallet1HotKey.Value,
                                              miniColorPallet2HotKey: settingsViewModel.MiniColorPallet2HotKey.Value,
                                              miniColorPallet3HotKey: settingsViewModel.MiniColorPallet3HotKey.Value,
                                              miniColorPallet4HotKey: settingsViewModel.MiniColorPallet4HotKey.Value,
                                              miniColorPallet5HotKey: settingsViewModel.MiniColorPallet5HotKey.Value,
                                              miniColorPallet6HotKey: settingsViewModel.MiniColorPallet6HotKey.Value,

                                              windowPositionOpt: FSharpOption<Tuple<int, int>>.Some(pars.xd.Invoke(null)),
                                              toolbarPosition: toolbarViewModel.WindowPosition.Value,
                                              toolbarUIScale: toolbarUIScale.Value,
                                              licenceSettings: Operators.op_Dereference<FSharpOption<Settings.LicenceSettings>>(currentLicence),
                                              trialExpirationDate: Operators.op_Dereference<FSharpOption<DateTimeOffset>>(trialExpirationDate),
                                              trialExpiredUIShown: FSharpOption<bool>.Some(Operators.op_Dereference<bool>(trialExpiredUIShown)),
                                              saveScreenShotMode: FSharpOption<SaveScreenShotMode>.Some(settingsViewModel.SaveScreenShotMode.Value),
                                              savedScreenFolderPath: FSharpOption<string>.Some(settingsViewModel.SaveScreenFolderPath.Value),
                                              screenshotOfRegion: FSharpOption<bool>.Some(settingsViewModel.ScreenshotOfRegion.Value),

                                              lineToolTipShown: FSharpOption<bool>.Some(toolbarViewModel.LineToolTipShown.Value),
                                              ellipseToolTipShown: FSharpOption<bool>.Some(toolbarViewModel.EllipseToolTipShown.Value),
                                              rectangleToolTipShown: FSharpOption<bool>.Some(toolbarViewModel.RectangleToolTipShown.Value),
                                              arrowToolTipShown: FSharpOption<bool>.Some(toolbarViewModel.ArrowToolTipShown.Value),

                                              langugaeMode: FSharpOption<Settings.LangugaeMode>.Some(lang),
                                              inkFileLocation: FSharpOption<string>.Some(pars.wo),

                                              miniColorPallet1Color: toolbarViewModel.MiniColorPallet1Color.Value,
                                              miniColorPallet2Color: toolbarViewModel.MiniColorPallet2Color.Value,
                                              miniColorPallet3Color: toolbarViewModel.MiniColorPallet3Color.Value,
                                              miniColorPallet4Color: toolbarViewModel.MiniColorPallet4Color.Value,
                                              miniColorPallet5Color: toolbarViewModel.MiniColorPallet5Color.Value,
                                              miniColorPallet6Color: toolbarViewModel.MiniColorPallet6Color.Value,
                                              runningInBackgroundNotificationAlreadyBeenShown: FSharpOption<bool>.Some(toolbarViewModel.RunningInBackgroundNotificationAlreadyBeenShown.Value),

                                              prefferedRallaTraMode: FSharpOption<Settings.PrefferedRallaTraMode>.Some(
                                                    rallaTraMode.Tag == 1 ? Settings.PrefferedRallaTraMode.TextTool
                                                    : rallaTraMode.Tag == 2 ? Settings.PrefferedRallaTraMode.Whiteboard
                                                    : Settings.PrefferedRallaTraMode.Disabled
                                                )

                                              ));
            });
        }


        /// <summary>
        /// The returned closure saves settings synchronously and then shuts down through the
        /// Quitting subject. It takes the save closure as a parameter so it persists exactly the
        /// same snapshot logic as an ordinary save.
        /// </summary>
        private static FSharpFunc<Unit, Unit> quitFunc<Key, NativeBitmapImage>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings)
        {
            return FSharpFunc<Unit, Unit>.FromConverter(_arg12 =>
            {
                // Invoking the save closure produces a fresh async each time, so repeated quits
                // each take a new snapshot.
                var com = saveSettings.Invoke(null);
                // Blocks the calling thread until the save completes, so the settings are written
                // before pars.xr runs and before any Quitting subscriber reacts.
                FSharpAsync.RunSynchronously(com, null, null);
                // Receives the StartOnWindowsLogin value as it stands at quit time, after the save
                // has captured the same value.
                pars.xr.Invoke(settingsViewModel.StartOnWindowsLogin.Value);
                // F# unit is represented as null in .NET, so null is the unit payload for this
                // OnNext call. Signalling last means subscribers see a completed save.
                toolbarViewModel.Quitting.OnNext(null);
                // Null is the unit result the FSharpFunc<Unit, Unit> signature requires.
                return null;
            });
        }


        /// <summary>
        /// Returns a closure that shows the RallaTra view only when pars.xw holds a value, and
        /// otherwise does nothing.
        /// </summary>
        private static FSharpFunc<Unit, Unit> showRallaTra<Key, NativeBitmapImage>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars)
        {
            return FSharpFunc<Unit, Unit>.FromConverter(unitVar0 =>
            {
                // pars.xw is an F# option, and None is represented as null, so the null check
                // below is the None case.
                var rallaTraInfo = pars.xw;
                if (rallaTraInfo != null)
                {
                    // The unit result of vt is passed straight back as this closure's result.
                    return rallaTraInfo.Value.vt.Invoke(null);
                }
                // With no value present, the closure returns unit without side effects.
                return null;
            });
        }


        /// <summary>
        /// Returns an async closure that saves settings and then ends the process. Unlike quitFunc,
        /// it never blocks a thread waiting for the save, because the shutdown steps run as a
        /// continuation bound after the save async.
        /// </summary>
        private static FSharpFunc<Unit, FSharpAsync<Unit>> abandonEpicPen<Key, NativeBitmapImage>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings)
        {
            // The default F# async builder supplies Bind and Zero, the same operations a
            // computation expression would use.
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // Bind runs the save async first and only then runs the continuation, so a failed save
            // never reaches the Quitting signal or the exit.
            return FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg27 =>
                builder.Bind(saveSettings.Invoke(null), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg28 =>
                {
                    // Quitting fires before pars.xr here, the reverse of quitFunc's order. Anyone
                    // changing either path should check whether subscribers depend on that order.
                    toolbarViewModel.Quitting.OnNext(null);
                    pars.xr.Invoke(settingsViewModel.StartOnWindowsLogin.Value);
                    // Environment.Exit ends the process with exit code 0 immediately, so the code
                    // below it does not run in practice.
                    System.Environment.Exit(0);
                    // Zero exists only to give the continuation its required FSharpAsync<Unit>
                    // return type.
                    return builder.Zero();
                })));
        }

    }

}

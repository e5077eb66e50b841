/*
 * Builds and shows the language window, saves the current settings and starts quitting or licence
 * activation as deferred F# async work. It also compares version number arrays and reads build
 * details from a JSON resource embedded in the entry assembly. vc builds the window from
 * view-model subjects and starts a workflow that shows it later. vd copies every current
 * view-model value, plus the contents of the trialExpirationDate, trialExpiredUIShown and
 * currentLicence ref cells, into one Settings.EPSettings record and hands it to the file system's
 * saveSettings. StartQuit and vf take most of vd's arguments and pass them to the workflows they
 * build, so these ref cells are read whenever vd runs, not when the workflow is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
namespace MelriTra
{
    public static partial class Intialise
    {
        /// <summary>
        /// Returns as soon as the window is built and the show workflow has started, without
        /// waiting for the window to appear. The peer-choice text and action get fallbacks when
        /// pars.RallaTraInfo is None, so the window always receives both.
        /// </summary>
        internal static void vc<Key, NativeBitmapImage>(
            Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            ViewModel.ToolsViewModel toolbarViewModel,
            ViewModel.AdvertisingViewModel advertisingViewModel,
            System.Reactive.Subjects.BehaviorSubject<bool> isShiftKeyDown,
            System.Reactive.Subjects.BehaviorSubject<ViewModel.LicencingStatus> licencingStatus,
            System.Reactive.Subjects.BehaviorSubject<double> toolbarUIScale,
            Microsoft.FSharp.Core.Unit unitVar
        ){
            // A Unit-to-Unit callback closed over licencingStatus, passed as createLangWindow's
            // window argument.
            FSharpFunc<Unit, Unit> window = new Intialise.SetNotLicenced(licencingStatus);
            FSharpFunc<bool, Unit> licenceCallback = Intialise.gs.Instance;
            // Maps every licencing status through IsLicenced into a bool stream. Because the
            // source is a BehaviorSubject, each new subscriber first gets the current status, then
            // every later change.
            System.IObservable<bool> showAd = FSharp.Control.Reactive.ObservableModule.map<ViewModel.LicencingStatus, bool>(
                Intialise.IsLicenced.Instance,
                licencingStatus
            );
            // In this tuple Item1 is the content and Item2 is the window. A None RallaTraInfo is
            // null at run time, which is what the two conditional arguments test. When it is None,
            // a subject fixed at "no data" and NoAction are passed instead of the mapped
            // peer-choice text and choosePeer.
            Tuple<Content<Key, NativeBitmapImage>, Window<Key>> langWindowAndContent = LangWindow.createLangWindow<Key, NativeBitmapImage>(
                toolbarViewModel.Lang,
                toolbarViewModel.isPro,
                toolbarUIScale,
                toolbarViewModel.expandedColors,
                advertisingViewModel.showAdvert,
                licenceCallback,
                window,
                showAd,
                pars.RallaTraInfo != null ? FSharp.Control.Reactive.ObservableModule.map<Intialise.RallaTraPeerChoiceState, string>(Intialise.DescribePeerChoice.Instance, pars.RallaTraInfo.Value.peerChoiceState) : new System.Reactive.Subjects.BehaviorSubject<string>("no data"),
                pars.RallaTraInfo != null ? pars.RallaTraInfo.Value.choosePeer : Intialise.NoAction.Instance,
                toolbarViewModel.InkVisible,
                isShiftKeyDown,
                pars.isProcessTrusted
            );
            Window<Key> langWindow = langWindowAndContent.Item2;
            Content<Key, NativeBitmapImage> langContent = langWindowAndContent.Item1;
            // The content goes to initialWindowToNativeWindow before the window is given to the
            // deferred show workflow below.
            pars.initialWindowToNativeWindow.Invoke(langContent);

            // Delay keeps ShowLanguageWindowLater's body from running until the workflow is
            // started on the next line.
            FSharpAsync<Unit> langUITasks = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Intialise.ShowLanguageWindowLater<Key>(langWindow, ExtraTopLevelOperators.DefaultAsyncBuilder));
            // Passing null for the optional cancellation token means the default token is used;
            // the workflow runs on its own and vc does not wait for it.
            FSharpAsync.Start(langUITasks, null);
        }

        /// <summary>
        /// Copies a snapshot of the toolbar and settings view models into one settings record and
        /// returns the async that saveSettings gives back for it; vd does not run that async
        /// itself. Values that change after vd is called are not part of that snapshot.
        /// </summary>
        internal static FSharpAsync<Unit> vd<Key, NativeBitmapImage>(
            Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            ViewModel.ToolsViewModel toolbarViewModel,
            ViewModel.SettingsViewModel<Key> settingsViewModel,
            ViewModel.Lang systemLang,
            string telemetryAnonymousDeviceIdSalt,
            FSharpRef<FSharpOption<System.DateTimeOffset>> trialExpirationDate,
            FSharpRef<bool> trialExpiredUIShown,
            FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence,
            System.Reactive.Subjects.BehaviorSubject<double> toolbarUIScale,
            Microsoft.FSharp.Core.Unit unitVar0
        ){
            // The run-on-startup setting is applied at once, before the settings record exists, so
            // it takes effect even if the returned save is never run.
            pars.setRunOnStartupSet.Invoke(settingsViewModel.StartOnWindowsLogin.Value);

            FSharpFunc<Settings.EPSettings<Key>, FSharpAsync<Unit>> writeSettings = pars.fileSystem.saveSettings;

            // The record takes penSize plain but each other tool size wrapped in Some, so only
            // this size is copied without an option.
            ViewModel.PenSize penSize = toolbarViewModel.PenSize.Value;
            ViewModel.PenSize textSizeValue = toolbarViewModel.TextSize.Value;
            FSharpOption<ViewModel.PenSize> textSize = FSharpOption<ViewModel.PenSize>.Some(textSizeValue);
            ViewModel.PenSize highlighterSizeValue = toolbarViewModel.HighlighterSize.Value;
            FSharpOption<ViewModel.PenSize> highlighterSize = FSharpOption<ViewModel.PenSize>.Some(highlighterSizeValue);
            ViewModel.PenSize lineSizeValue = toolbarViewModel.LineSize.Value;
            FSharpOption<ViewModel.PenSize> lineSize = FSharpOption<ViewModel.PenSize>.Some(lineSizeValue);
            ViewModel.PenSize arrowSizeValue = toolbarViewModel.ArrowSize.Value;
            FSharpOption<ViewModel.PenSize> arrowSize = FSharpOption<ViewModel.PenSize>.Some(arrowSizeValue);
            ViewModel.PenSize ellipseSizeValue = toolbarViewModel.EllipseSize.Value;
            FSharpOption<ViewModel.PenSize> ellipseSize = FSharpOption<ViewModel.PenSize>.Some(ellipseSizeValue);
            ViewModel.PenSize rectangleSizeValue = toolbarViewModel.RectangleSize.Value;
            FSharpOption<ViewModel.PenSize> rectangleSize = FSharpOption<ViewModel.PenSize>.Some(rectangleSizeValue);
            ViewModel.FadingInkMode fadingInkModeValue = toolbarViewModel.FadingInkMode.Value;
            FSharpOption<ViewModel.FadingInkMode> fadingInkMode = FSharpOption<ViewModel.FadingInkMode>.Some(fadingInkModeValue);
            // rememberContentWhenClosed and hotkeysEnabled below are also passed plain; most other
            // flags are wrapped in Some.
            bool rememberContentWhenClosed = settingsViewModel.RememberContentWhenClosed.Value;
            bool eachToolHasOwnSizeValue = settingsViewModel.EachToolHasOwnSize.Value;
            FSharpOption<bool> eachToolHasOwnSize = FSharpOption<bool>.Some(eachToolHasOwnSizeValue);
            bool ghostModeDisabledValue = settingsViewModel.GhostModeDisabled.Value;
            FSharpOption<bool> ghostModeDisabled = FSharpOption<bool>.Some(ghostModeDisabledValue);
            bool toolbarDoesNotMoveValue = settingsViewModel.ToolbarDoesNotMoveWhenSystemTrayIconClicked.Value;
            FSharpOption<bool> toolbarDoesNotMove = FSharpOption<bool>.Some(toolbarDoesNotMoveValue);
            bool startOnWindowsLoginValue = settingsViewModel.StartOnWindowsLogin.Value;
            FSharpOption<bool> startOnWindowsLogin = FSharpOption<bool>.Some(startOnWindowsLoginValue);
            bool checkForUpdatesValue = settingsViewModel.checkForUpdates.Value;
            FSharpOption<bool> checkForUpdates = FSharpOption<bool>.Some(checkForUpdatesValue);
            bool whiteboardSingleScreenValue = settingsViewModel.WhiteboardShowsOnSingleScreen.Value;
            FSharpOption<bool> whiteboardSingleScreen = FSharpOption<bool>.Some(whiteboardSingleScreenValue);
            int whiteboardScreenIndexValue = settingsViewModel.WhiteboardSingleScreenIndex.Value;
            FSharpOption<int> whiteboardScreenIndex = FSharpOption<int>.Some(whiteboardScreenIndexValue);
            bool expandedColorsValue = toolbarViewModel.expandedColors.Value;
            FSharpOption<bool> expandedColors = FSharpOption<bool>.Some(expandedColorsValue);
            bool sendTelemetryValue = settingsViewModel.SendAnonymousUsageTelemetry.Value;
            FSharpOption<bool> sendTelemetry = FSharpOption<bool>.Some(sendTelemetryValue);
            bool showTooltipValue = settingsViewModel.showTooltipForCurrentTool.Value;
            FSharpOption<bool> showTooltip = FSharpOption<bool>.Some(showTooltipValue);
            bool mouseWheelAdjustValue = settingsViewModel.mouseWheelAdjustPenSize.Value;
            FSharpOption<bool> mouseWheelAdjust = FSharpOption<bool>.Some(mouseWheelAdjustValue);
            bool hotkeysEnabled = settingsViewModel.HotkeysEnabled.Value;
            ViewModel.Color currentColorValue = toolbarViewModel.CurrentColor.Value;
            FSharpOption<ViewModel.Color> currentColor = FSharpOption<ViewModel.Color>.Some(currentColorValue);
            // Each hotkey is copied as a (Key, list of Key, bool) tuple exactly as the settings
            // view model holds it.
            Tuple<Key, FSharpList<Key>, bool> inkVisibleHotkey = settingsViewModel.InkVisibleHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> cursorHotkey = settingsViewModel.CursorHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> toggleFadingInkHotkey = settingsViewModel.ToggleFadingInkHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> pencilHotkey = settingsViewModel.PencilHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> highlighterHotkey = settingsViewModel.HighlighterHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> eraserHotkey = settingsViewModel.EraserHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> undoHotkey = settingsViewModel.UndoHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> clearScreenHotkey = settingsViewModel.ClearScreenHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> takeScreenshotHotkey = settingsViewModel.TakeScreenshotHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> strokeSizeUpHotkey = settingsViewModel.StrokeSizeUpHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> strokeSizeDownHotkey = settingsViewModel.StrokeSizeDownHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> lineHotkey = settingsViewModel.LineHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> ellipseHotkey = settingsViewModel.EllipseHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> rectangleHotkey = settingsViewModel.RectangleHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> arrowHotkey = settingsViewModel.ArrowHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> textHotkey = settingsViewModel.TextHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> whiteboardHotkey = settingsViewModel.WhiteboardHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> blackboardHotkey = settingsViewModel.BlackboardHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> lastColorHotkey = settingsViewModel.LastColorHotkey.Value;
            Tuple<Key, FSharpList<Key>, bool> toggleToolbarVisibleHotkey = settingsViewModel.ToggleToolbarVisibleHotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet1Hotkey = settingsViewModel.MiniColorPallet1HotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet2Hotkey = settingsViewModel.MiniColorPallet2HotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet3Hotkey = settingsViewModel.MiniColorPallet3HotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet4Hotkey = settingsViewModel.MiniColorPallet4HotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet5Hotkey = settingsViewModel.MiniColorPallet5HotKey.Value;
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet6Hotkey = settingsViewModel.MiniColorPallet6HotKey.Value;
            // Invoke(null) passes the F# unit value. The returned pair fills the record's
            // toolbarPosition slot.
            Tuple<int, int> toolbarPositionValue = pars.getVirtualDesktopSize.Invoke(null);
            FSharpOption<Tuple<int, int>> toolbarPosition = FSharpOption<Tuple<int, int>>.Some(toolbarPositionValue);
            // Already an option, so a None window position is saved as None rather than being
            // wrapped.
            FSharpOption<Tuple<int, int>> windowPosition = toolbarViewModel.WindowPosition.Value;
            double uiScale = toolbarUIScale.Value;
            // These read the ref cells' contents at this moment, so a licence or trial date stored
            // after vd runs is not in this record.
            FSharpOption<Settings.LicenceSettings> licence = currentLicence.contents;
            FSharpOption<System.DateTimeOffset> trialExpiration = trialExpirationDate.contents;
            bool trialExpiredShownValue = trialExpiredUIShown.contents;
            FSharpOption<bool> trialExpiredShown = FSharpOption<bool>.Some(trialExpiredShownValue);
            ViewModel.SaveScreenShotMode saveScreenShotModeValue = settingsViewModel.SaveScreenShotMode.Value;
            FSharpOption<ViewModel.SaveScreenShotMode> saveScreenShotMode = FSharpOption<ViewModel.SaveScreenShotMode>.Some(saveScreenShotModeValue);
            string saveScreenFolderPathValue = settingsViewModel.SaveScreenFolderPath.Value;
            FSharpOption<string> saveScreenFolderPath = FSharpOption<string>.Some(saveScreenFolderPathValue);
            bool screenshotOfRegionValue = settingsViewModel.ScreenshotOfRegion.Value;
            FSharpOption<bool> screenshotOfRegion = FSharpOption<bool>.Some(screenshotOfRegionValue);
            Settings.LangugaeMode languageMode;

            // F# generic equality compares the chosen language with the system language. If both
            // are, say, the same language, the mode saved is System. If the user picked a
            // different one, that language is saved through NewSpecified.
            if (toolbarViewModel.Lang.Value.Equals(systemLang, LanguagePrimitives.GenericEqualityComparer))
            {
                languageMode = Settings.LangugaeMode.System;
            }
            else
            {
                languageMode = Settings.LangugaeMode.NewSpecified(toolbarViewModel.Lang.Value);
            }

            FSharpOption<Settings.LangugaeMode> languageModeSetting = FSharpOption<Settings.LangugaeMode>.Some(languageMode);
            FSharpOption<bool> lineToolTipShown = FSharpOption<bool>.Some(toolbarViewModel.LineToolTipShown.Value);
            FSharpOption<bool> ellipseToolTipShown = FSharpOption<bool>.Some(toolbarViewModel.EllipseToolTipShown.Value);
            FSharpOption<bool> rectangleToolTipShown = FSharpOption<bool>.Some(toolbarViewModel.RectangleToolTipShown.Value);
            FSharpOption<bool> arrowToolTipShown = FSharpOption<bool>.Some(toolbarViewModel.ArrowToolTipShown.Value);
            // langSetting is the same option under another name; it is what the record receives.
            FSharpOption<Settings.LangugaeMode> langSetting = languageModeSetting;
            // pars.installId is saved unchanged alongside the other settings.
            FSharpOption<string> stringSetting = FSharpOption<string>.Some(pars.installId);
            CrossPlatformUI.Color miniColorPallet1Color = toolbarViewModel.MiniColorPallet1Color.Value;
            CrossPlatformUI.Color miniColorPallet2Color = toolbarViewModel.MiniColorPallet2Color.Value;
            CrossPlatformUI.Color miniColorPallet3Color = toolbarViewModel.MiniColorPallet3Color.Value;
            CrossPlatformUI.Color miniColorPallet4Color = toolbarViewModel.MiniColorPallet4Color.Value;
            CrossPlatformUI.Color miniColorPallet5Color = toolbarViewModel.MiniColorPallet5Color.Value;
            CrossPlatformUI.Color miniColorPallet6Color = toolbarViewModel.MiniColorPallet6Color.Value;
            FSharpOption<bool> runningInBackgroundNotificationShown = FSharpOption<bool>.Some(toolbarViewModel.RunningInBackgroundNotificationAlreadyBeenShown.Value);
            // The option is rebuilt from the union Tag: 0 gives Disabled, 1 gives TextTool and 2
            // gives Whiteboard. Any other tag also falls back to Disabled, so the saved mode is
            // always one of these three.
            FSharpOption<Settings.PrefferedRallaTraMode> rallaTraMode = settingsViewModel.RallaTraPrefferedMode.Value.Tag == 0
                ? FSharpOption<Settings.PrefferedRallaTraMode>.Some(Settings.PrefferedRallaTraMode.Disabled)
                : settingsViewModel.RallaTraPrefferedMode.Value.Tag == 1
                    ? FSharpOption<Settings.PrefferedRallaTraMode>.Some(Settings.PrefferedRallaTraMode.TextTool)
                    : settingsViewModel.RallaTraPrefferedMode.Value.Tag == 2
                        ? FSharpOption<Settings.PrefferedRallaTraMode>.Some(Settings.PrefferedRallaTraMode.Whiteboard)
                        : FSharpOption<Settings.PrefferedRallaTraMode>.Some(Settings.PrefferedRallaTraMode.Disabled);
            // The constructor is positional, so the arguments must keep exactly this order.
            // Swapping two options of the same type, such as two tooltip flags, would still
            // compile but would save each value in the other's field.
            FSharpAsync<Unit> result = writeSettings.Invoke(
                new Settings.EPSettings<Key>(
                    penSize,
                    textSize,
                    highlighterSize,
                    lineSize,
                    arrowSize,
                    ellipseSize,
                    rectangleSize,
                    fadingInkMode,
                    rememberContentWhenClosed,
                    eachToolHasOwnSize,
                    ghostModeDisabled,
                    showTooltip,
                    mouseWheelAdjust,
                    toolbarDoesNotMove,
                    startOnWindowsLogin,
                    checkForUpdates,
                    whiteboardSingleScreen,
                    whiteboardScreenIndex,
                    expandedColors,
                    sendTelemetry,
                    hotkeysEnabled,
                    currentColor,
                    inkVisibleHotkey,
                    cursorHotkey,
                    toggleFadingInkHotkey,
                    pencilHotkey,
                    highlighterHotkey,
                    eraserHotkey,
                    undoHotkey,
                    clearScreenHotkey,
                    takeScreenshotHotkey,
                    strokeSizeUpHotkey,
                    strokeSizeDownHotkey,
                    lineHotkey,
                    ellipseHotkey,
                    rectangleHotkey,
                    arrowHotkey,
                    textHotkey,
                    whiteboardHotkey,
                    blackboardHotkey,
                    lastColorHotkey,
                    toggleToolbarVisibleHotkey,
                    miniColorPallet1Hotkey,
                    miniColorPallet2Hotkey,
                    miniColorPallet3Hotkey,
                    miniColorPallet4Hotkey,
                    miniColorPallet5Hotkey,
                    miniColorPallet6Hotkey,
                    toolbarPosition,
                    windowPosition,
                    uiScale,
                    licence,
                    trialExpiration,
                    trialExpiredShown,
                    saveScreenShotMode,
                    saveScreenFolderPath,
                    screenshotOfRegion,
                    lineToolTipShown,
                    ellipseToolTipShown,
                    rectangleToolTipShown,
                    arrowToolTipShown,
                    langSetting,
                    stringSetting,
                    miniColorPallet1Color,
                    miniColorPallet2Color,
                    miniColorPallet3Color,
                    miniColorPallet4Color,
                    miniColorPallet5Color,
                    miniColorPallet6Color,
                    runningInBackgroundNotificationShown,
                    rallaTraMode,
                    FSharpOption<string>.Some(telemetryAnonymousDeviceIdSalt)));
            // The async is returned as saveSettings built it; the caller decides whether and when
            // to run it.
            return result;
        }

        /// <summary>
        /// Announces that the program is about to quit and then starts a deferred save-and-quit
        /// workflow. Its arguments are the ones vd takes plus the SynchronizationContext. StartQuit
        /// returns once the workflow is started, without waiting for it to finish.
        /// </summary>
        internal static void StartQuit<Key, NativeBitmapImage>(
            Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            ViewModel.ToolsViewModel toolbarViewModel,
            ViewModel.SettingsViewModel<Key> settingsViewModel,
            ViewModel.Lang systemLang,
            string telemetryAnonymousDeviceIdSalt,
            FSharpRef<FSharpOption<System.DateTimeOffset>> trialExpirationDate,
            FSharpRef<bool> trialExpiredUIShown,
            System.Threading.SynchronizationContext context,
            FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence,
            System.Reactive.Subjects.BehaviorSubject<double> toolbarUIScale,
            Microsoft.FSharp.Core.Unit unitVar0
        ){
            // OnNext(null) sends the F# unit value. AboutToQuit subscribers are notified
            // synchronously, before the quit workflow is even built.
            toolbarViewModel.AboutToQuit.OnNext(null);
            FSharpAsync<Unit> quitTask = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(
                new Intialise.DelayedSaveSettingsAndQuit<Key, NativeBitmapImage>(
                    pars,
                    toolbarViewModel,
                    settingsViewModel,
                    systemLang,
                    telemetryAnonymousDeviceIdSalt,
                    trialExpirationDate,
                    trialExpiredUIShown,
                    context,
                    currentLicence,
                    toolbarUIScale)
            );
            // As in vc, null means the default cancellation token and the workflow runs without
            // StartQuit waiting for it.
            FSharpAsync.Start(quitTask, null);
        }

        /// <summary>
        /// Wraps activation in a delayed async, so ActivateWithCode's body runs only when the
        /// caller runs the result, and again on each run. activationCode is optional: None is a
        /// valid value, and Some holds six ushort parts.
        /// </summary>
        internal static FSharpAsync<ViewModel.ActivationResult> vf<Key, NativeBitmapImage>(
            Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            ViewModel.ToolsViewModel toolbarViewModel,
            ViewModel.SettingsViewModel<Key> settingsViewModel,
            ViewModel.AdvertisingViewModel advertisingViewModel,
            ViewModel.Lang systemLang,
            string telemetryAnonymousDeviceIdSalt,
            FSharpRef<FSharpOption<System.DateTimeOffset>> trialExpirationDate,
            FSharpRef<bool> trialExpiredUIShown,
            System.Reactive.Subjects.BehaviorSubject<ViewModel.LicencingStatus> licencingStatus,
            FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence,
            Licensing.Activator activator,
            System.Reactive.Subjects.BehaviorSubject<double> toolbarUIScale,
            FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode
        ){
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ViewModel.ActivationResult>(
                new Intialise.ActivateWithCode<Key, NativeBitmapImage>(
                    pars,
                    toolbarViewModel,
                    settingsViewModel,
                    advertisingViewModel,
                    systemLang,
                    telemetryAnonymousDeviceIdSalt,
                    trialExpirationDate,
                    trialExpiredUIShown,
                    licencingStatus,
                    currentLicence,
                    activator,
                    toolbarUIScale,
                    activationCode)
            );
        }

        /// <summary>
        /// Compares two version arrays part by part from index onward and returns true only if ver1
        /// is strictly newer. Passing 0 compares from the first part. For example, [1,4,0] against
        /// [1,3,9] returns true at index 1 because 4 &gt; 3, while equal arrays return false.
        /// </summary>
        internal static bool IsVersionNewer(int[] ver1, int[] ver2, int index)
        {
            while (true)
            {
                // Reaching the end of ver1 with every part equal means the versions are equal, so
                // the answer is false. ver2 must be at least as long as ver1, or indexing ver2
                // throws once the loop goes past ver2's end. For example, [1,2] against [1,2,5]
                // returns false, but [1,2,5] against [1,2] throws at index 2.
                if (index == ver1.Length)
                {
                    return false;
                }
                // The first part that differs decides the result, so later parts are never
                // examined. For example, [2,0] is newer than [1,9].
                if (ver1[index] > ver2[index])
                {
                    return true;
                }
                if (ver1[index] < ver2[index])
                {
                    return false;
                }
                // The loop moves on only when the two parts are equal.
                index = index + 1;
            }
        }

        /// <summary>
        /// Reads the embedded build-info JSON as a flat object of string values and turns it into a
        /// BuildInfoRecord. Every key used below must be present or the dictionary lookup throws
        /// KeyNotFoundException. A value that is not a JSON string, such as a bare number, makes
        /// deserialisation throw a JsonException.
        /// </summary>
        public static BuildInfoRecord<string, System.DateTimeOffset, string, string, EpicPenCommonUtils.ReleaseChannel, string, EpicPenCommonUtils.Product,string> parseBuildInfo()
        {
            // find the resource name, because we don't know what it is.
            // It'll be the one that ends in "buildInfo.json"
            var manifestResourceNames = Assembly.GetEntryAssembly().GetManifestResourceNames();
            // First throws InvalidOperationException if no resource name matches. If several names
            // match, the first in the array order returned is used.
            var resourceName = manifestResourceNames.Where(s => s.EndsWith("buildInfo.json")).First();
            
            // The resource stream is deserialised straight into the dictionary, so nested objects
            // are not supported.
            Dictionary<string, string> p= JsonSerializer.Deserialize<Dictionary<string, string>>(Assembly.GetEntryAssembly().GetManifestResourceStream(resourceName));

            // Enum.Parse is called with ignoreCase true, so "Stable" and "stable" give the same
            // member. A name that matches no member throws ArgumentException. The same applies to
            // channel below.
            var product = (EpicPenCommonUtils.Product)Enum.Parse(typeof(EpicPenCommonUtils.Product), p["product"], true);
            var channel = (EpicPenCommonUtils.ReleaseChannel)Enum.Parse(typeof(EpicPenCommonUtils.ReleaseChannel), p["channel"], true);
            var branchName = p["branchName"];
            // DateTimeOffset.Parse uses the current culture's formats. An ISO 8601 value parses
            // the same in any culture, but a culture-specific date layout may not.
            DateTimeOffset buildDate = DateTimeOffset.Parse(p["buildDate"]);
            // The version is kept as the raw string; it is not split into numbers here.
            var version = p["version"];
            // The constructor order (branch, date, build id, build number, channel, SHA, product,
            // version) differs from the JSON key order and must match BuildInfoRecord's type parameters.
            return new BuildInfoRecord<string, DateTimeOffset, string, string, EpicPenCommonUtils.ReleaseChannel,
                string, EpicPenCommonUtils.Product,string>(branchName, buildDate, p["buildId"], p["buildNumber"],
                channel, p["gitSHA"], product, version);
        }
    }
}

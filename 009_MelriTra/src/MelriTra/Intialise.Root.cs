/*
 * Starts the drawing program and keeps its parts connected. The root method reads the saved
 * settings, blocking until they load, and pushes them into new view models through applySettings
 * and setIfSome. It then has the host build the interface and subscribes to the view models'
 * subjects, so that changes save settings, hotkeys drive tools, and undo, licence, update and quit
 * events reach their handlers. Shared state lives in FSharpRef cells and BehaviorSubjects created
 * once here and captured by every handler object. parseActivationCode turns a typed or passed code
 * into six 16-bit groups, and TelemetryToLog appends telemetry events to a local log file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using static MelriTra.InkWindow;
using static ViewModel;
using Stroke = MelriTra.InkCanvas.Stroke;
using TelemetryLogger = MelriTra.TelemetryLoggerRecord<Microsoft.FSharp.Core.FSharpFunc<System.Tuple<EpicPenCommonUtils.TelemetryEventType, string, Microsoft.FSharp.Collections.FSharpMap<string, object>, string, System.Guid, bool>, Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>>;

namespace MelriTra
{
    public static partial class Intialise
    {
        /// <summary>
        /// The telemetry sender's stand-in: the telemetry server is not part of this program, so
        /// each event goes to the local telemetry log instead; there is nothing to flush.
        /// </summary>
        [Serializable]
        internal sealed class TelemetryToLog<Key> : FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>
        {
            /// <summary>
            /// The file system whose log function receives every event line; it is set once by the
            /// constructor.
            /// </summary>
            public Common.EPFileSystem<Key> fileSystem;

            internal TelemetryToLog(Common.EPFileSystem<Key> fileSystem)
            {
                this.fileSystem = fileSystem;
            }

            /// <summary>
            /// Runs once per event and returns straight away: the write is started but not awaited,
            /// so events logged close together may reach the file in any order.
            /// </summary>
            public override Unit Invoke(Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool> telemetryEvent)
            {
                // Item1 to Item5 (type, message, state map, install id and session id) go into a
                // JSON object; the sixth item, a bool, is not written.
                string line;
                try
                {
                    line = JsonConvert.SerializeObject(new { type = telemetryEvent.Item1.ToString(), message = telemetryEvent.Item2, state = telemetryEvent.Item3, installId = telemetryEvent.Item4, sessionId = telemetryEvent.Item5 });
                }
                catch (Exception e)
                {
                    line = telemetryEvent.Item1 + " " + telemetryEvent.Item2 + " (" + e.Message + ")";
                }
                // The "o" round-trip format gives an ISO 8601 UTC stamp with fractional seconds.
                // Some("logs") and "telemetry.txt" pick the log's folder and file, and the line
                // goes as a one-element array.
                FSharpAsync.Start(fileSystem.log.Invoke(new Tuple<FSharpOption<string>, string, string[]>(FSharpOption<string>.Some("logs"), "telemetry.txt", new[] { DateTime.UtcNow.ToString("o") + " " + line })), null);
                // Null is the F# Unit value expected from Invoke.
                return null;
            }
        }

        /// <summary>Reads an activation code written as six groups of four hex digits joined by '-'.</summary>
        internal static FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> parseActivationCode(string code)
        {
            // Leading and trailing spaces are cut before splitting; a null code throws here rather
            // than returning None. Example: " 00ff-1234-ABCD-0000-ffff-0001 " splits into six
            // groups and yields 255, 4660, 43981, 0, 65535 and 1.
            string[] groups = code.Trim().Split('-');
            ushort[] values = new ushort[6];
            // Too few or too many groups, as with "00ff-1234", give None, which is null in F#
            // option form.
            if (groups.Length != 6)
            {
                return null;
            }
            for (int i = 0; i < 6; i++)
            {
                // Exactly four characters per group keeps each value within 0 to 0xFFFF, so
                // TryParse cannot overflow. HexNumber takes no "0x" prefix but does allow
                // surrounding white space, so a group like " abc" parses as 0x0ABC.
                if (groups[i].Length != 4 || !ushort.TryParse(groups[i], System.Globalization.NumberStyles.HexNumber, null, out values[i]))
                {
                    return null;
                }
            }
            return FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>>.Some(new Tuple<ushort, ushort, ushort, ushort, ushort, ushort>(values[0], values[1], values[2], values[3], values[4], values[5]));
        }

        /// <summary>
        /// An F# option's None is represented as null, so a null check tells None from Some; on
        /// None the subject keeps the value it already holds.
        /// </summary>
        private static void setIfSome<T>(BehaviorSubject<T> subject, FSharpOption<T> value)
        {
            if (value != null)
            {
                subject.OnNext(value.Value);
            }
        }

        /// <summary>
        /// Puts saved settings into the view models. Fields the settings leave empty keep the view
        /// models' own values.
        /// </summary>
        internal static void applySettings<Key>(Settings.EPSettings<Key> settings, Lang systemLang, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel)
        {
            // Settings that are plain values, not options, such as pen size and the hotkeys, are
            // pushed every time. Each OnNext reaches the subject's current subscribers, so this
            // runs before the save subscriptions are made, and those skip the value the subject
            // replays to them.
            toolbarViewModel.PenSize.OnNext(settings.penSize);
            setIfSome(toolbarViewModel.TextSize, settings.textSize);
            setIfSome(toolbarViewModel.HighlighterSize, settings.highlighterSize);
            setIfSome(toolbarViewModel.LineSize, settings.lineSize);
            setIfSome(toolbarViewModel.ArrowSize, settings.arrowSize);
            setIfSome(toolbarViewModel.EllipseSize, settings.ellipseSize);
            setIfSome(toolbarViewModel.RectangleSize, settings.rectangleSize);
            setIfSome(toolbarViewModel.FadingInkMode, settings.fadingInkMode);
            settingsViewModel.RememberContentWhenClosed.OnNext(settings.rememberContentWhenClosed);
            setIfSome(settingsViewModel.EachToolHasOwnSize, settings.eachToolHasOwnSize);
            setIfSome(settingsViewModel.GhostModeDisabled, settings.ghostModeDisabled);
            setIfSome(settingsViewModel.showTooltipForCurrentTool, settings.showTooltipForCurrentTool);
            setIfSome(settingsViewModel.mouseWheelAdjustPenSize, settings.mouseWheelAdjustPenSize);
            setIfSome(settingsViewModel.ToolbarDoesNotMoveWhenSystemTrayIconClicked, settings.toolbarDoesNotMoveWhenSystemTrayIconUsed);
            setIfSome(settingsViewModel.StartOnWindowsLogin, settings.startOnWindowsLogin);
            setIfSome(settingsViewModel.checkForUpdates, settings.checkForUpdates);
            setIfSome(settingsViewModel.WhiteboardShowsOnSingleScreen, settings.whiteboardShowsOnSingleScreen);
            setIfSome(settingsViewModel.WhiteboardSingleScreenIndex, settings.whiteboardSingleScreenIndex);
            setIfSome(toolbarViewModel.expandedColors, settings.expandedColors);
            setIfSome(settingsViewModel.SendAnonymousUsageTelemetry, settings.sendCrashDataToTANK);
            setIfSome(settingsViewModel.SendCrashDataToTANK, settings.sendCrashDataToTANK);
            settingsViewModel.HotkeysEnabled.OnNext(settings.hotKeysEnabled);
            setIfSome(toolbarViewModel.CurrentColor, settings.currentColor);
            settingsViewModel.InkVisibleHotkey.OnNext(settings.inkVisibleHotkey);
            settingsViewModel.CursorHotkey.OnNext(settings.cursorHotkey);
            settingsViewModel.ToggleFadingInkHotkey.OnNext(settings.toggleFadingInkHotkey);
            settingsViewModel.PencilHotkey.OnNext(settings.pencilHotkey);
            settingsViewModel.HighlighterHotkey.OnNext(settings.highlighterHotkey);
            settingsViewModel.EraserHotkey.OnNext(settings.eraserHotkey);
            settingsViewModel.UndoHotkey.OnNext(settings.undoHotkey);
            settingsViewModel.ClearScreenHotkey.OnNext(settings.clearScreenHotkey);
            settingsViewModel.TakeScreenshotHotkey.OnNext(settings.takeScreenshotHotkey);
            settingsViewModel.StrokeSizeUpHotkey.OnNext(settings.strokeSizeUpHotkey);
            settingsViewModel.StrokeSizeDownHotkey.OnNext(settings.strokeSizeDownHotkey);
            settingsViewModel.LineHotKey.OnNext(settings.lineHotkey);
            settingsViewModel.EllipseHotKey.OnNext(settings.ellipseHotkey);
            settingsViewModel.RectangleHotKey.OnNext(settings.rectangleHotkey);
            settingsViewModel.ArrowHotKey.OnNext(settings.arrowHotkey);
            settingsViewModel.TextHotKey.OnNext(settings.textHotkey);
            settingsViewModel.WhiteboardHotKey.OnNext(settings.whiteboardHotkey);
            settingsViewModel.BlackboardHotKey.OnNext(settings.blackboardHotkey);
            settingsViewModel.LastColorHotkey.OnNext(settings.lastColorHotkey);
            settingsViewModel.ToggleToolbarVisibleHotKey.OnNext(settings.toggleToolbarVisibleHotKey);
            settingsViewModel.MiniColorPallet1HotKey.OnNext(settings.miniColorPallet1HotKey);
            settingsViewModel.MiniColorPallet2HotKey.OnNext(settings.miniColorPallet2HotKey);
            settingsViewModel.MiniColorPallet3HotKey.OnNext(settings.miniColorPallet3HotKey);
            settingsViewModel.MiniColorPallet4HotKey.OnNext(settings.miniColorPallet4HotKey);
            settingsViewModel.MiniColorPallet5HotKey.OnNext(settings.miniColorPallet5HotKey);
            settingsViewModel.MiniColorPallet6HotKey.OnNext(settings.miniColorPallet6HotKey);
            // The position is compared with null rather than read as an option; null means no
            // position was saved, and the toolbar keeps the view model's starting place.
            if (settings.toolbarPosition != null)
            {
                toolbarViewModel.WindowPosition.OnNext(settings.toolbarPosition);
                // The toolbar window opens where it was left.
                toolbarViewModel.StartUpPosition.OnNext(settings.toolbarPosition);
            }
            setIfSome(settingsViewModel.SaveScreenShotMode, settings.saveScreenShotMode);
            setIfSome(settingsViewModel.SaveScreenFolderPath, settings.savedScreenFolderPath);
            setIfSome(settingsViewModel.ScreenshotOfRegion, settings.screenshotOfRegion);
            setIfSome(toolbarViewModel.LineToolTipShown, settings.lineToolTipShown);
            setIfSome(toolbarViewModel.EllipseToolTipShown, settings.ellipseToolTipShown);
            setIfSome(toolbarViewModel.RectangleToolTipShown, settings.rectangleToolTipShown);
            setIfSome(toolbarViewModel.ArrowToolTipShown, settings.arrowToolTipShown);
            if (settings.langugaeMode != null)
            {
                // A Specified mode carries its own language; any other mode follows the system
                // language captured at start. With no mode stored at all, the view model's current
                // language stays.
                toolbarViewModel.Lang.OnNext(settings.langugaeMode.Value.IsSpecified ? ((Settings.LangugaeMode.Specified)settings.langugaeMode.Value).Item : systemLang);
            }
            toolbarViewModel.MiniColorPallet1Color.OnNext(settings.miniColorPallet1Color);
            toolbarViewModel.MiniColorPallet2Color.OnNext(settings.miniColorPallet2Color);
            toolbarViewModel.MiniColorPallet3Color.OnNext(settings.miniColorPallet3Color);
            toolbarViewModel.MiniColorPallet4Color.OnNext(settings.miniColorPallet4Color);
            toolbarViewModel.MiniColorPallet5Color.OnNext(settings.miniColorPallet5Color);
            toolbarViewModel.MiniColorPallet6Color.OnNext(settings.miniColorPallet6Color);
            setIfSome(toolbarViewModel.RunningInBackgroundNotificationAlreadyBeenShown, settings.runningInBackgroundNotificationAlreadyBeenShown);
            // The stored mode is converted by ToRallaTraMode before it reaches the view model
            // subject.
            if (settings.prefferedRallaTraMode != null)
            {
                settingsViewModel.RallaTraPrefferedMode.OnNext(Intialise.ToRallaTraMode(settings.prefferedRallaTraMode.Value));
            }
        }

        /// <summary>
        /// Both overloads route through robustSubscribe, which takes the handler first and the
        /// observable second; the returned subscription is dropped at every call site below, so
        /// these stay for the program's life.
        /// </summary>
        private static IDisposable subscribe<T>(IObservable<T> observable, FSharpFunc<T, Unit> handler)
        {
            return EpicPenCommonUtils.Utils.robustSubscribe(handler, observable);
        }

        private static IDisposable subscribe<T>(IObservable<T> observable, Action<T> handler)
        {
            // Wraps a C# Action as an F# function so lambdas can be passed; the null return is
            // Unit.
            return EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<T, Unit>.FromConverter(value =>
            {
                handler(value);
                return null;
            }), observable);
        }

        /// <summary>
        /// The start-up module's root: loads the settings, builds the view models and the user
        /// interface through the host, loads an ink window per screen, and wires every part of
        /// the program to them: saving settings on change, hotkeys, undo, redo and clear,
        /// screenshots, the language window, licence activation and deactivation, adverts, the
        /// daily update check, crash handling, saving ink and text on exit, and quitting.
        /// </summary>
        public static Unit intialiseEpicPen<Key, a, NativeBitmapImage>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars)
        {
            // Captured on the calling thread before anything else, so quitting can later be posted
            // back to it; with no current context, a plain SynchronizationContext posts to the
            // thread pool instead.
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            // One list shared by the trace appender, the crash handlers, the saved-file readers
            // and the shortcut handlers, so a crash report can include the trace lines written so
            // far.
            List<string> globalTraceStack = new List<string>();
            FSharpFunc<string, Unit> globalTraceWriteLine = new TraceStackAppender(globalTraceStack);
            globalTraceWriteLine.Invoke("intialiseEpicPen " + pars.appVersion + " " + pars.gitSHA);

            // Every request the program makes goes through the configured proxy, when there is one.
            if (pars.webProxy != null)
            {
                // Item1 is the proxy host and Item2 its port; requests that use the default proxy
                // pick this up, and the activator below is given the same pair.
                WebRequest.DefaultWebProxy = new WebProxy(pars.webProxy.Value.Item1, pars.webProxy.Value.Item2);
            }

            // Settings: the saved ones, or the host's defaults on the first start.
            FSharpOption<Settings.EPSettings<Key>> savedSettings = FSharpAsync.RunSynchronously(pars.fileSystem.openSettings.Invoke(null), null, null);
            // A None result from openSettings means nothing was saved, and is also the test used
            // later to spot the first start.
            Settings.EPSettings<Key> initalSettings = savedSettings == null ? pars.defaultSettings : savedSettings.Value;
            // When the settings hold no salt, a new GUID string is used; the first save at the end
            // of this method then writes it, so later runs reuse it.
            string telemetryAnonymousDeviceIdSalt = initalSettings.telemetryAnonymousDeviceIdSalt != null ? initalSettings.telemetryAnonymousDeviceIdSalt.Value : Guid.NewGuid().ToString();
            Guid sessionId = Guid.NewGuid();
            // The logger pairs the event writer with a flush that does nothing: the Zero async
            // completes at once.
            TelemetryLogger logger = new TelemetryLogger(new TelemetryToLog<Key>(pars.fileSystem), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Zero()));
            // Events logged through this function carry the session id created above, so every
            // line from one run can be grouped.
            FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> log = new LogWithSession<Key, NativeBitmapImage>(pars, logger, initalSettings, sessionId);

            // View models.
            ToolsViewModel toolbarViewModel = new ToolsViewModel(pars.testMode, pars.debugMode);
            SettingsViewModel<Key> settingsViewModel = new SettingsViewModel<Key>();
            AdvertisingViewModel advertisingViewModel = new AdvertisingViewModel();
            UpgradeViewModel upgradeViewModel = new UpgradeViewModel();
            EpicPenUIViewModel epicPenUIViewModel = new EpicPenUIViewModel();
            // Read once here and passed on, so a language setting of the system mode resolves to
            // this value for the whole run.
            Lang systemLang = toolbarViewModel.SystemLang.Value;
            int[] version = Intialise.ParseVersion(pars.appVersion);
            // ParseVersion must give at least three numbers, or this indexing throws; the licence
            // state starts as not licensed until activation reports otherwise.
            AboutViewModel aboutViewModel = new AboutViewModel(pars.gitSHA, pars.buildDate, pars.testMode, pars.debugMode, pars.releaseChannel, new Tuple<int, int, int>(version[0], version[1], version[2]), LicencingStatus.NotLicenced);
            // The about panel shows the licence state the program sets.
            BehaviorSubject<LicencingStatus> licencingStatus = aboutViewModel.LicencingStatus;

            // Crash handling: unhandled exceptions are logged, reported if the user agrees, and end
            // the program. The unobserved-task hook (bu..bz) is not subscribed: under Mono a web
            // request that failed, and was handled, leaves a faulted task whose finalizer raises
            // it, and the blocking report would then hold the finalizer thread at exit.
            FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException = new FSharpRef<FSharpOption<FSharpFunc<object, Unit>>>(FSharpOption<FSharpFunc<object, Unit>>.Some(new UnhandledExceptionLogger<Key, NativeBitmapImage>(pars, globalTraceStack, logger, initalSettings, sessionId)));
            // The ref holds Some logger and is shared with the delegate, so the handler and the
            // code that owns the ref see the same current value.
            new AddUnhandledExceptionHandler(AppDomain.CurrentDomain).Invoke(new UnhandledExceptionEventHandler(new UnhandledExceptionDelegate<Key, NativeBitmapImage>(pars, globalTraceStack, logger, logUnhandledException, toolbarViewModel).Invoke));

            // The settings into the view models; the licence and trial into their refs.
            applySettings(initalSettings, systemLang, toolbarViewModel, settingsViewModel);
            // Only on the first start does the host's own run-at-login state override the
            // defaults; afterwards the saved choice wins.
            if (savedSettings == null)
            {
                // The first start: the host's run-at-login entry (set by the installer) stands.
                settingsViewModel.StartOnWindowsLogin.OnNext(pars.isRunOnStartupSet.Invoke(null));
            }
            // These three refs are the mutable licence and trial state; each save path and the
            // activation code below read them, so writes here show up in the next save.
            FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence = new FSharpRef<FSharpOption<Settings.LicenceSettings>>(initalSettings.licenceSettings);
            FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate = new FSharpRef<FSharpOption<DateTimeOffset>>(initalSettings.trialExpirationDate);
            FSharpRef<bool> trialExpiredUIShown = new FSharpRef<bool>(initalSettings.trialExpiredUIShown != null && initalSettings.trialExpiredUIShown.Value);
            // Example: no licence, a trial that ended yesterday and the notice never shown gives
            // true. A licence, a trial date still ahead, no trial date, or a notice already shown
            // each give false.
            bool showTrialExpiredUI = currentLicence.contents == null && trialExpirationDate.contents != null && trialExpirationDate.contents.Value < DateTimeOffset.UtcNow && !trialExpiredUIShown.contents;
            if (showTrialExpiredUI)
            {
                // Set before the interface is built, so the refs handed to every save path already
                // hold true.
                trialExpiredUIShown.contents = true;
            }
            // Every licence state change, including the current value the subject replays, goes to
            // this handler along with the toolbar view model.
            subscribe(licencingStatus, new gf<Key, NativeBitmapImage>(pars, toolbarViewModel));

            // The user interface, built by the host; it hands back the toolbar's scale.
            RallaTraInfo rallaTra = pars.RallaTraInfo == null ? null : pars.RallaTraInfo.Value;
            // The peer add and remove callbacks are real only when peer info was passed; otherwise
            // no-op instances fill the slots, and the bool flags tell the interface whether peer
            // mode and an installer are present.
            ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Key, NativeBitmapImage> uiParams = new ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Key, NativeBitmapImage>(
                pars.product, epicPenUIViewModel, toolbarViewModel, settingsViewModel, aboutViewModel, upgradeViewModel, advertisingViewModel, null,
                pars.localStorageDir, initalSettings.toolbarUIScale, globalTraceWriteLine, pars.debugMode, pars.imageFormatConverter,
                rallaTra != null, rallaTra != null ? (FSharpFunc<Unit, Unit>)new AddPeer(rallaTra) : NoAddPeer.Instance, rallaTra != null ? (FSharpFunc<Unit, Unit>)new RemovePeer(rallaTra) : NoRemovePeer.Instance,
                pars.installerMode != null, showTrialExpiredUI, pars.testMode);
            // The host builds the interface and returns the toolbar scale subject; it is saved
            // with the settings and watched for changes like the other values below.
            BehaviorSubject<double> toolbarUIScale = pars.initialiseUI.Invoke(uiParams);

            // Saving the settings whenever a saved value changes (the current value each subject
            // replays on subscription is skipped).
            FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings = FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ => Intialise.vd<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null));
            // The three observers hold the same fields and differ only in the value type they
            // accept, so one change of any kind triggers the same save.
            ObjectChangedObserver<Key, NativeBitmapImage> objectChanged = new ObjectChangedObserver<Key, NativeBitmapImage> { pars = pars, toolbarViewModel = toolbarViewModel, settingsViewModel = settingsViewModel, systemLang = systemLang, telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt, trialExpirationDate = trialExpirationDate, trialExpiredUIShown = trialExpiredUIShown, currentLicence = currentLicence, toolbarUIScale = toolbarUIScale };
            BoolChangedObserver<Key, NativeBitmapImage> boolChanged = new BoolChangedObserver<Key, NativeBitmapImage> { pars = pars, toolbarViewModel = toolbarViewModel, settingsViewModel = settingsViewModel, systemLang = systemLang, telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt, trialExpirationDate = trialExpirationDate, trialExpiredUIShown = trialExpiredUIShown, currentLicence = currentLicence, toolbarUIScale = toolbarUIScale };
            IntChangedObserver<Key, NativeBitmapImage> intChanged = new IntChangedObserver<Key, NativeBitmapImage> { pars = pars, toolbarViewModel = toolbarViewModel, settingsViewModel = settingsViewModel, systemLang = systemLang, telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt, trialExpirationDate = trialExpirationDate, trialExpiredUIShown = trialExpiredUIShown, currentLicence = currentLicence, toolbarUIScale = toolbarUIScale };
            // The array is typed IObservable<object>. Subjects of reference types fit through
            // covariance, but the double scale does not, since variance skips value types, so it
            // is boxed with Select; bools and the int index need their own observers for the same
            // reason.
            IObservable<object>[] savedObjects =
            {
                toolbarViewModel.PenSize, toolbarViewModel.TextSize, toolbarViewModel.HighlighterSize, toolbarViewModel.LineSize, toolbarViewModel.ArrowSize,
                toolbarViewModel.EllipseSize, toolbarViewModel.RectangleSize, toolbarViewModel.FadingInkMode, toolbarViewModel.WindowPosition, toolbarViewModel.Lang,
                toolbarViewModel.MiniColorPallet1Color, toolbarViewModel.MiniColorPallet2Color, toolbarViewModel.MiniColorPallet3Color,
                toolbarViewModel.MiniColorPallet4Color, toolbarViewModel.MiniColorPallet5Color, toolbarViewModel.MiniColorPallet6Color,
                settingsViewModel.InkVisibleHotkey, settingsViewModel.CursorHotkey, settingsViewModel.ToggleFadingInkHotkey, settingsViewModel.PencilHotkey,
                settingsViewModel.HighlighterHotkey, settingsViewModel.EraserHotkey, settingsViewModel.UndoHotkey, settingsViewModel.ClearScreenHotkey,
                settingsViewModel.TakeScreenshotHotkey, settingsViewModel.StrokeSizeUpHotkey, settingsViewModel.StrokeSizeDownHotkey, settingsViewModel.LineHotKey,
                settingsViewModel.EllipseHotKey, settingsViewModel.RectangleHotKey, settingsViewModel.ArrowHotKey, settingsViewModel.TextHotKey,
                settingsViewModel.WhiteboardHotKey, settingsViewModel.BlackboardHotKey, settingsViewModel.LastColorHotkey, settingsViewModel.ToggleToolbarVisibleHotKey,
                settingsViewModel.MiniColorPallet1HotKey, settingsViewModel.MiniColorPallet2HotKey, settingsViewModel.MiniColorPallet3HotKey,
                settingsViewModel.MiniColorPallet4HotKey, settingsViewModel.MiniColorPallet5HotKey, settingsViewModel.MiniColorPallet6HotKey,
                settingsViewModel.SaveScreenShotMode, settingsViewModel.SaveScreenFolderPath, settingsViewModel.RallaTraPrefferedMode,
                toolbarUIScale.Select(scale => (object)scale),
            };
            // Example: moving the toolbar pushes a new WindowPosition, which reaches objectChanged
            // and starts a save; the value replayed at subscription is dropped.
            foreach (IObservable<object> saved in savedObjects)
            {
                saved.Skip(1).Subscribe(objectChanged);
            }
            BehaviorSubject<bool>[] savedBools =
            {
                toolbarViewModel.expandedColors, toolbarViewModel.LineToolTipShown, toolbarViewModel.EllipseToolTipShown, toolbarViewModel.RectangleToolTipShown,
                toolbarViewModel.ArrowToolTipShown, toolbarViewModel.RunningInBackgroundNotificationAlreadyBeenShown,
                settingsViewModel.RememberContentWhenClosed, settingsViewModel.EachToolHasOwnSize, settingsViewModel.GhostModeDisabled,
                settingsViewModel.showTooltipForCurrentTool, settingsViewModel.mouseWheelAdjustPenSize, settingsViewModel.ToolbarDoesNotMoveWhenSystemTrayIconClicked,
                settingsViewModel.StartOnWindowsLogin, settingsViewModel.checkForUpdates, settingsViewModel.WhiteboardShowsOnSingleScreen,
                settingsViewModel.SendAnonymousUsageTelemetry, settingsViewModel.HotkeysEnabled, settingsViewModel.ScreenshotOfRegion,
            };
            foreach (BehaviorSubject<bool> saved in savedBools)
            {
                saved.Skip(1).Subscribe(boolChanged);
            }
            // The single-screen index is an int subject, so it gets the int observer.
            settingsViewModel.WhiteboardSingleScreenIndex.Skip(1).Subscribe(intChanged);
            // The current colour has its own handler, given the same save state as the observers
            // above.
            toolbarViewModel.CurrentColor.Skip(1).Subscribe(new ColorChangedHandler<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale).Invoke);
            // The two reset buttons restore defaults for general settings and for hotkeys
            // separately; the reset values then reach the save observers like any user change.
            subscribe(settingsViewModel.ResetGeneralSettingsClick, new RestoreDefaultSettings<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, Intialise.PreferredRallaTraModeToViewModel.Instance));
            subscribe(settingsViewModel.ResetHotkeysClick, new RestoreDefaultHotkeys<Key, NativeBitmapImage>(pars, settingsViewModel));

            // Colours, pen sizes and the last-colour toggle.
            FSharpRef<Color> lastColor = new FSharpRef<Color>(toolbarViewModel.CurrentColor.Value);
            FSharpRef<Color> currentColor = new FSharpRef<Color>(toolbarViewModel.CurrentColor.Value);
            subscribe(toolbarViewModel.CurrentColor, new TrackLastColor(lastColor, currentColor));
            BehaviorSubject<CrossPlatformUI.Color>[] paletteColors = { toolbarViewModel.MiniColorPallet1Color, toolbarViewModel.MiniColorPallet2Color, toolbarViewModel.MiniColorPallet3Color, toolbarViewModel.MiniColorPallet4Color, toolbarViewModel.MiniColorPallet5Color, toolbarViewModel.MiniColorPallet6Color };
            Subject<Unit>[] paletteClicks = { toolbarViewModel.MiniColorPallet1Clicked, toolbarViewModel.MiniColorPallet2Clicked, toolbarViewModel.MiniColorPallet3Clicked, toolbarViewModel.MiniColorPallet4Clicked, toolbarViewModel.MiniColorPallet5Clicked, toolbarViewModel.MiniColorPallet6Clicked };
            // Each iteration copies its palette subject into a local, so each lambda captures its
            // own slot. The colour is read at click time, so a palette colour edited later is what
            // gets applied.
            for (int i = 0; i < paletteClicks.Length; i++)
            {
                BehaviorSubject<CrossPlatformUI.Color> paletteColor = paletteColors[i];
                subscribe(paletteClicks[i], _ => toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(paletteColor.Value)));
            }
            // The step list runs up to VeryLarge; StepPenSize moves through it, true for a larger
            // size and false for a smaller one.
            FSharpList<PenSize> penSizesList = ListModule.OfArray(ViewModel.Utils.CreatePenSizeList(PenSize.VeryLarge));
            FSharpFunc<bool, Unit> setStrokeSize = new StepPenSize<Key>(toolbarViewModel, settingsViewModel, penSizesList);
            subscribe(toolbarViewModel.PenSizeIncreasedClick, _ => setStrokeSize.Invoke(true));
            subscribe(toolbarViewModel.PenSizeDecreaseClick, _ => setStrokeSize.Invoke(false));

            // Undo, redo and clear over the history of every window's strokes and text.
            FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory = new FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>>(FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty);
            FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead = new FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>>(FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty);
            // Undo states are pushed here for the ink windows, which the loading handler is given.
            Subject<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> newUndoStateObv = new Subject<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>();
            FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows = new FSharpRef<FSharpList<InkWindowInfo>>(FSharpList<InkWindowInfo>.Empty);
            subscribe(toolbarViewModel.UndoClicked, _ =>
            {
                // The oldest state is what the windows showed once loaded: Undo stops there.
                if (strokeHistory.contents.IsEmpty)
                {
                    settingsViewModel.NoMoreRedoSubject.OnNext(null);
                    return;
                }
                Intialise.Undo(strokeHistory, strokeHistoryPlusHead, null);
                // After Undo, the new head of strokeHistoryPlusHead is sent; if that list is now
                // empty, an empty map goes out instead.
                newUndoStateObv.OnNext(strokeHistoryPlusHead.contents.IsEmpty ? MapModule.Empty<int, Tuple<Stroke[], TextItem[]>>() : strokeHistoryPlusHead.contents.Head);
            });
            subscribe(toolbarViewModel.ClearClicked, new ResetInkWindowsHandler(strokeHistory, strokeHistoryPlusHead, currentInkWindows));
            // Erasing the canvas from settings drops the whole history but sends no new state.
            subscribe(settingsViewModel.EraseCanvasSubject, _ => Intialise.ClearHistory(strokeHistory, strokeHistoryPlusHead, null));

            // The ink windows, one a screen, loaded again whenever the screens change. The primary
            // screen's ink and text of the last run come back when the user keeps content.
            bool rememberContent = settingsViewModel.RememberContentWhenClosed.Value;
            BehaviorSubject<Stroke[]> inkStrokes = new BehaviorSubject<Stroke[]>(rememberContent ? readSavedArray<Key, NativeBitmapImage, Stroke>(pars, globalTraceStack, inkFileName(0, true)) : new Stroke[0]);
            IEnumerable<TextItem> initialTextItems = rememberContent ? readSavedArray<Key, NativeBitmapImage, TextItem>(pars, globalTraceStack, textFileName(0, true)) : new TextItem[0];
            // Whiteboard and shift state start off and are shared by every ink window the loading
            // handler builds.
            BehaviorSubject<bool> whiteScreen = new BehaviorSubject<bool>(false);
            BehaviorSubject<bool> isShiftKeyDown = new BehaviorSubject<bool>(false);
            // The two fresh refs hold state private to the loading handler, starting at None and
            // 0.
            FSharpFunc<Unit, Unit> loadAndResChange = new LoadAndResChangeHandler<Key, NativeBitmapImage>(pars, globalTraceStack, logger, toolbarViewModel.previewFeatures, toolbarViewModel, initalSettings, sessionId, log, settingsViewModel, epicPenUIViewModel, inkStrokes, initialTextItems, newUndoStateObv, strokeHistory, strokeHistoryPlusHead, GetUndoStateFromMap.Instance, whiteScreen, isShiftKeyDown, currentInkWindows, new FSharpRef<FSharpOption<IDisposable>>(null), new FSharpRef<int>(0));
            Action reloadInkWindows = () =>
            {
                loadAndResChange.Invoke(null);
                Intialise.ClearHistory(strokeHistory, strokeHistoryPlusHead, null);
                settingsViewModel.NumberOfMonitors.OnNext(currentInkWindows.contents.Length);
                toolbarViewModel.ScreenLayoutChanged.OnNext(null);
            };
            // Called once now, synchronously, so currentInkWindows is filled before the hotkeys,
            // quit handlers and first save are set up.
            reloadInkWindows();
            subscribe(pars.displaySettingsChanged, _ => reloadInkWindows());

            // Hotkeys, each registered with the host through makeShortcutHandler.
            Action<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, string, bool, bool, Action> hotKey = (subject, name, requireToolbarVisible, proTool, down) =>
                Intialise.MakeShortcutHandler<Key, NativeBitmapImage, a>(pars, globalTraceStack, toolbarViewModel, name, settingsViewModel, requireToolbarVisible, proTool, FSharpFunc<Unit, Unit>.FromConverter(_ =>
                {
                    down();
                    return null;
                }), default(a)).Invoke(subject);
            Action<BrushMode> setBrushMode = mode => toolbarViewModel.BrushMode.OnNext(mode);
            // Example: with White on, the whiteboard hotkey turns it Off; with Black on, it
            // switches to White.
            Action<WhiteboardMode> toggleWhiteboard = mode => toolbarViewModel.WhiteboardMode.OnNext(toolbarViewModel.WhiteboardMode.Value.Equals(mode) ? WhiteboardMode.Off : mode);
            hotKey(settingsViewModel.InkVisibleHotkey, "InkVisibleHotkey", false, false, () => toolbarViewModel.InkVisible.OnNext(!toolbarViewModel.InkVisible.Value));
            hotKey(settingsViewModel.CursorHotkey, "CursorHotkey", false, false, () => new SwitchToCursorMode(toolbarViewModel).Invoke(null));
            // Any fading mode other than Off is switched Off; Off goes to Medium.
            hotKey(settingsViewModel.ToggleFadingInkHotkey, "ToggleFadingInkHotkey", false, true, () => toolbarViewModel.FadingInkMode.OnNext(toolbarViewModel.FadingInkMode.Value.IsOff ? FadingInkMode.Medium : FadingInkMode.Off));
            hotKey(settingsViewModel.PencilHotkey, "PencilHotkey", true, false, () => setBrushMode(BrushMode.Pencil));
            hotKey(settingsViewModel.HighlighterHotkey, "HighlighterHotkey", true, false, () => setBrushMode(BrushMode.Highlighter));
            hotKey(settingsViewModel.EraserHotkey, "EraserHotkey", true, false, () => setBrushMode(BrushMode.Eraser));
            // Undo from a hotkey goes through UndoUnlessCursorMode, not straight to UndoClicked.
            hotKey(settingsViewModel.UndoHotkey, "UndoHotkey", false, false, () => new UndoUnlessCursorMode(toolbarViewModel).Invoke(null));
            // Clear from a hotkey pushes the same subject as the toolbar button, so both take one
            // path.
            hotKey(settingsViewModel.ClearScreenHotkey, "ClearScreenHotkey", false, false, () => toolbarViewModel.ClearClicked.OnNext(null));
            hotKey(settingsViewModel.TakeScreenshotHotkey, "TakeScreenshotHotkey", false, false, () => new StartScreenshot<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel).Invoke(null));
            hotKey(settingsViewModel.StrokeSizeUpHotkey, "StrokeSizeUpHotkey", false, false, () => setStrokeSize.Invoke(true));
            hotKey(settingsViewModel.StrokeSizeDownHotkey, "StrokeSizeDownHotkey", false, false, () => setStrokeSize.Invoke(false));
            hotKey(settingsViewModel.LineHotKey, "LineHotKey", true, true, () => setBrushMode(BrushMode.Line));
            hotKey(settingsViewModel.EllipseHotKey, "EllipseHotKey", true, true, () => setBrushMode(BrushMode.Ellipse));
            hotKey(settingsViewModel.RectangleHotKey, "RectangleHotKey", true, true, () => setBrushMode(BrushMode.Rectangle));
            hotKey(settingsViewModel.ArrowHotKey, "ArrowHotKey", true, true, () => setBrushMode(BrushMode.Arrow));
            hotKey(settingsViewModel.TextHotKey, "TextHotKey", true, true, () => setBrushMode(BrushMode.Text));
            hotKey(settingsViewModel.WhiteboardHotKey, "WhiteboardHotKey", false, true, () => toggleWhiteboard(WhiteboardMode.White));
            hotKey(settingsViewModel.BlackboardHotKey, "BlackboardHotKey", false, true, () => toggleWhiteboard(WhiteboardMode.Black));
            hotKey(settingsViewModel.LastColorHotkey, "LastColorHotkey", false, false, () => new RestoreLastColor(toolbarViewModel, lastColor).Invoke(null));
            hotKey(settingsViewModel.ToggleToolbarVisibleHotKey, "ToggleToolbarVisibleHotKey", false, false, () => toolbarViewModel.Visible.OnNext(!toolbarViewModel.Visible.Value));
            BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>[] paletteHotKeys = { settingsViewModel.MiniColorPallet1HotKey, settingsViewModel.MiniColorPallet2HotKey, settingsViewModel.MiniColorPallet3HotKey, settingsViewModel.MiniColorPallet4HotKey, settingsViewModel.MiniColorPallet5HotKey, settingsViewModel.MiniColorPallet6HotKey };
            // Palette hotkeys fire the palette click subjects, so they reuse the click path above;
            // for i = 0 the name is "MiniColorPallet1HotKey".
            for (int i = 0; i < paletteHotKeys.Length; i++)
            {
                Subject<Unit> paletteClick = paletteClicks[i];
                hotKey(paletteHotKeys[i], "MiniColorPallet" + (i + 1) + "HotKey", false, false, () => paletteClick.OnNext(null));
            }
            // The handlers go in tuple order: the released handler first, then the pressed one,
            // both setting isShiftKeyDown. The enabled and suspended streams let the host turn the
            // shift key on and off with the other hotkeys.
            pars.createShiftHotKey.Invoke(new Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>(new ShiftKeyReleased(isShiftKeyDown), new ShiftKeyPressed(isShiftKeyDown), settingsViewModel.HotkeysEnabled, settingsViewModel.HotkeysTemporailySuspended));
            // Changing brush mode resets the shift state.
            subscribe(toolbarViewModel.BrushMode, new ClearShiftOnBrushModeChange(isShiftKeyDown));

            // Screenshots.
            subscribe(toolbarViewModel.TakeScreenshotClicked, new StartScreenshot<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel));

            // Licence: activation (from the upgrade panel, the installer or the -a argument),
            // deactivation, and re-checking a stored licence with the licence server.
            Licensing.Activator activator = Licensing.createActivator(FSharpFunc<Unit, string>.FromConverter(_ => pars.machineHardwareUniqueId), FSharpFunc<Unit, FSharpOption<Tuple<string, int>>>.FromConverter(_ => pars.webProxy));
            FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>> submitActivationCode = new SubmitActivationCode<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, advertisingViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, licencingStatus, currentLicence, activator, toolbarUIScale);
            // Stored in the upgrade view model's ref, so the upgrade panel submits codes through
            // the same path as the start-up activation below.
            upgradeViewModel.Activate.contents = submitActivationCode;
            subscribe(settingsViewModel.DeactivateClick, new gk<Key>(settingsViewModel, licencingStatus, currentLicence, activator));
            // Source order: the stored licence's code, then the installer's code, then the value
            // after the activation argument. Any later source that parses replaces the earlier, so
            // a valid command-line code wins.
            FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> startActivationCode = null;
            if (currentLicence.contents != null)
            {
                startActivationCode = FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>>.Some(currentLicence.contents.Value.activationCode);
            }
            // An installer code given through installerMode is used; otherwise the host is asked
            // for one.
            FSharpOption<string> installerCode = pars.installerMode != null && pars.installerMode.Value.activationCode != null ? pars.installerMode.Value.activationCode : pars.tryGetInstallerActivationCode.Invoke(null);
            string[] commandLine = Environment.GetCommandLineArgs();
            int activationArgument = Array.FindIndex(commandLine, argument => IsActivationArgument.Instance.Invoke(argument));
            // If the activation argument is the last one, nothing follows it and it is ignored.
            if (activationArgument >= 0 && activationArgument + 1 < commandLine.Length)
            {
                installerCode = FSharpOption<string>.Some(commandLine[activationArgument + 1]);
            }
            // A code that does not parse is dropped, and the stored licence's code, if any, is
            // used instead.
            if (installerCode != null && parseActivationCode(installerCode.Value) != null)
            {
                startActivationCode = parseActivationCode(installerCode.Value);
            }
            if (startActivationCode != null)
            {
                // A stored licence is also submitted again at every start; the result is ignored
                // here and reaches the view models through the submit handler.
                FSharpAsync.Start(FSharpAsync.Ignore(submitActivationCode.Invoke(startActivationCode.Value)), null);
            }
            else
            {
                // Not licensed: adverts start once the toolbar first shows.
                FSharpOption<int> daysLeftInTrial = null;
                // FirstAsync completes after the first true value, so the handler runs once, when
                // the toolbar first shows; daysLeftInTrial is passed as None.
                EpicPenCommonUtils.Utils.robustSubscribe<bool>(new OnToolbarFirstVisible<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, daysLeftInTrial), toolbarViewModel.Visible.Where(visible => visible).FirstAsync());
            }

            // The optional peer mode.
            if (rallaTra != null)
            {
                // Peer subscriptions exist only when peer info was given; the peer choice state
                // feeds the upgrade panel, the settings and the permitted mode.
                subscribe(rallaTra.peerChoiceState, new UpdateIsRallaTraPeer(upgradeViewModel));
                subscribe(rallaTra.peerChoiceState, new DisablePreferredModeWhenDeclined<Key>(settingsViewModel));
                subscribe(settingsViewModel.RallaTraPrefferedMode, new ApplyPreferredRallaTraMode<Key, NativeBitmapImage>(pars, Intialise.RallaTraModeNeedsPeer.Instance));
                // combineLatest emits only after both the mapped peer choice and the preferred
                // mode have emitted, then again on each change of either.
                subscribe(FSharp.Control.Reactive.ObservableModule.combineLatest(new MapPeerChoiceState(new IsPeerChoiceAccepted()).Invoke(rallaTra.peerChoiceState), settingsViewModel.RallaTraPrefferedMode), new UpdatePermittedRallaTraMode<Key>(settingsViewModel));
            }

            // The language window, in debug builds.
            if (pars.debugMode)
            {
                Intialise.vc<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, isShiftKeyDown, licencingStatus, toolbarUIScale, null);
            }

            // The daily update check.
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // The three string refs start as an empty string, the app version and an empty string,
            // and ParseVersion is passed for version comparisons. Delay defers the loop's body
            // until the async is started.
            FSharpAsync<Unit> updateCheck = builder.Delay(new UpdateCheckLoop<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, new FSharpRef<string>(""), new FSharpRef<string>(pars.appVersion), new FSharpRef<string>(""), FSharpFunc<string, int[]>.FromConverter(Intialise.ParseVersion), builder));
            // Started without waiting, so start-up does not block on the check.
            FSharpAsync.Start(updateCheck, null);

            // Quitting: the ink and text are saved, the windows hidden, the settings saved, then
            // the program ends. The host may also ask for it, or end the session.
            FSharpFunc<Unit, Unit> saveOnExit = new SaveOnExit<Key, NativeBitmapImage>(pars, settingsViewModel, logger, globalTraceWriteLine, inkFileName(0, true), textFileName(0, true), currentInkWindows);
            // Order: ink and text are saved while the windows still exist, then the windows are
            // hidden.
            subscribe(toolbarViewModel.AboutToQuit, _ =>
            {
                saveOnExit.Invoke(null);
                new HideInkWindowsOnQuit<Key, NativeBitmapImage>(pars, logger, initalSettings, sessionId, currentInkWindows).Invoke(null);
            });
            // One quit function serves the toolbar, the upgrade panel and the host's kill request;
            // it is given the context captured at start.
            FSharpFunc<Unit, Unit> quit = new StartQuitOnContext<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, context, currentLicence, toolbarUIScale);
            subscribe(toolbarViewModel.QuitClicked, quit);
            subscribe(upgradeViewModel.quit, quit);
            subscribe(pars.processKillRequested, quit);
            // Session end does not go through the shared quit: it saves ink and text, then runs
            // the synchronous save-and-quit handler.
            subscribe(pars.sessionEnding, _ =>
            {
                saveOnExit.Invoke(null);
                new SaveSettingsAndQuitSynchronously<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale).Invoke(null);
            });
            // The host's request to show the toolbar sets Visible to true; this can also start the
            // adverts subscription above, on the first showing.
            subscribe(pars.showMainToolbar, _ => toolbarViewModel.Visible.OnNext(true));

            // The first save, so new settings (the telemetry salt among them) are on disk.
            FSharpAsync.Start(saveSettings.Invoke(null), null);
            Intialise.WriteLog<Key, NativeBitmapImage>(pars, logger, initalSettings, sessionId, "Epic Pen started");
            // Null is the F# Unit value.
            return null;
        }
    }
}

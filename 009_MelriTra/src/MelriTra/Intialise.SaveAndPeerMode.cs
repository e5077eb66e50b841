using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Text;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

namespace MelriTra
{
    public static partial class Intialise
    {
#if OTHER_COPY // other copy of ShowLanguageWindowLater/BindUnit in Intialise.PeerAndLanguage.cs (AsyncBind)
        internal sealed partial class AsyncBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }
#endif

#if OTHER_COPY // other copy of ShowLanguageWindowLater/BindUnit in Intialise.PeerAndLanguage.cs (DelayedLanguageWindowAction)
        internal sealed class DelayedLanguageWindowAction<Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public CrossPlatformUI.Window<Key> langWindow;
            public FSharpAsyncBuilder builder;

            internal DelayedLanguageWindowAction(CrossPlatformUI.Window<Key> langWindow, FSharpAsyncBuilder builder)
            {
                this.langWindow = langWindow;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Waits one second before the language window step runs.
                FSharpAsync<Unit> sleep = FSharpAsync.Sleep(1000);
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new ik<Key>(langWindow, builder);
                // The sleep is bound to the next step, so the step starts only after the delay has
                // finished.
                return AsyncPrimitives.MakeAsync<Unit>(new AsyncBind(sleep, next));
            }
        }
#endif

        internal sealed class RunAsyncSynchronously : FSharpFunc<FSharpAsync<Unit>, Unit>
        {
            internal RunAsyncSynchronously()
            {
            }

            public override Unit Invoke(FSharpAsync<Unit> arg00)
            {
                // Blocks the calling thread until the computation completes; null arguments mean
                // the default timeout and no cancellation token.
                return FSharpAsync.RunSynchronously(arg00, null, null);
            }

            internal static readonly RunAsyncSynchronously Instance = new RunAsyncSynchronously();
        }

        internal sealed class SerializeStrokesToJson : FSharpFunc<IEnumerable<InkCanvas.Stroke>, string>
        {
            internal SerializeStrokesToJson()
            {
            }

            public override string Invoke(IEnumerable<InkCanvas.Stroke> arg00)
            {
                // An empty stroke sequence serialises to the JSON array "[]", so an empty file
                // entry is still written rather than skipped.
                return JsonConvert.SerializeObject(arg00);
            }

            internal static readonly SerializeStrokesToJson Instance = new SerializeStrokesToJson();
        }

        internal sealed class GetInkBytes : FSharpFunc<string, byte[]>
        {
            public Encoding objectArg;

            internal GetInkBytes(Encoding objectArg)
            {
                this.objectArg = objectArg;
            }

            public override byte[] Invoke(string arg00)
            {
                return objectArg.GetBytes(arg00);
            }
        }

        internal sealed class SerializeInk : FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]>
        {
            internal SerializeInk()
            {
            }

            public override byte[] Invoke(IEnumerable<InkCanvas.Stroke> ink)
            {
                string json = SerializeStrokesToJson.Instance.Invoke(ink);
                // JSON text is encoded as UTF-8 bytes; for example the two-character text "[]"
                // becomes two bytes.
                return new GetInkBytes(Encoding.UTF8).Invoke(json);
            }

            internal static readonly SerializeInk Instance = new SerializeInk();
        }

        internal sealed class SerializeTextItemsToJson : FSharpFunc<IEnumerable<InkWindow.TextItem>, string>
        {
            internal SerializeTextItemsToJson()
            {
            }

            public override string Invoke(IEnumerable<InkWindow.TextItem> arg00)
            {
                return JsonConvert.SerializeObject(arg00);
            }

            internal static readonly SerializeTextItemsToJson Instance = new SerializeTextItemsToJson();
        }

        internal sealed class GetTextBytes : FSharpFunc<string, byte[]>
        {
            public Encoding objectArg;

            internal GetTextBytes(Encoding objectArg)
            {
                this.objectArg = objectArg;
            }

            public override byte[] Invoke(string arg00)
            {
                return objectArg.GetBytes(arg00);
            }
        }

        internal sealed class SerializeTextItems : FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]>
        {
            internal SerializeTextItems()
            {
            }

            public override byte[] Invoke(IEnumerable<InkWindow.TextItem> textItems)
            {
                string json = SerializeTextItemsToJson.Instance.Invoke(textItems);
                // Text items use the same JSON-then-UTF-8 path as strokes, so both saved files
                // share one encoding.
                return new GetTextBytes(Encoding.UTF8).Invoke(json);
            }

            internal static readonly SerializeTextItems Instance = new SerializeTextItems();
        }

        internal sealed class IsPrimaryWindow : FSharpFunc<InkWindow.InkWindowInfo, bool>
        {
            internal IsPrimaryWindow()
            {
            }

            public override bool Invoke(InkWindow.InkWindowInfo w)
            {
                // A window is primary exactly when its primary flag is true; IsSecondaryWindow
                // uses the negation of the same flag.
                return w.primary;
            }

            internal static readonly IsPrimaryWindow Instance = new IsPrimaryWindow();
        }

        internal sealed class RunSaveInkSynchronously : FSharpFunc<FSharpAsync<Unit>, Unit>
        {
            internal RunSaveInkSynchronously()
            {
            }

            public override Unit Invoke(FSharpAsync<Unit> arg00)
            {
                return FSharpAsync.RunSynchronously(arg00, null, null);
            }

            internal static readonly RunSaveInkSynchronously Instance = new RunSaveInkSynchronously();
        }

        internal sealed class RunSaveTextSynchronously : FSharpFunc<FSharpAsync<Unit>, Unit>
        {
            internal RunSaveTextSynchronously()
            {
            }

            public override Unit Invoke(FSharpAsync<Unit> arg00)
            {
                return FSharpAsync.RunSynchronously(arg00, null, null);
            }

            internal static readonly RunSaveTextSynchronously Instance = new RunSaveTextSynchronously();
        }

        internal sealed class IsSecondaryWindow : FSharpFunc<InkWindow.InkWindowInfo, bool>
        {
            internal IsSecondaryWindow()
            {
            }

            public override bool Invoke(InkWindow.InkWindowInfo w)
            {
                return !w.primary;
            }

            internal static readonly IsSecondaryWindow Instance = new IsSecondaryWindow();
        }

        internal sealed partial class SaveInkWindowContent<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpFunc<string, Unit> globalTraceWriteLine;
            public FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk;
            public FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems;
            public InkWindow.InkWindowInfo window;

            internal SaveInkWindowContent(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Unit> globalTraceWriteLine, FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk, FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems, InkWindow.InkWindowInfo window)
            {
                this.pars = pars;
                this.globalTraceWriteLine = globalTraceWriteLine;
                this.serializeInk = serializeInk;
                this.serializeTextItems = serializeTextItems;
                this.window = window;
            }
        }

        internal sealed class SaveSecondaryWindows<Key, NativeBitmapImage> : FSharpFunc<FSharpList<InkWindow.InkWindowInfo>, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpFunc<string, Unit> globalTraceWriteLine;
            public FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk;
            public FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems;

            internal SaveSecondaryWindows(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Unit> globalTraceWriteLine, FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk, FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems)
            {
                this.pars = pars;
                this.globalTraceWriteLine = globalTraceWriteLine;
                this.serializeInk = serializeInk;
                this.serializeTextItems = serializeTextItems;
            }

            public override Unit Invoke(FSharpList<InkWindow.InkWindowInfo> list)
            {
                // Each secondary window's save is handed to that window's own dispatch function
                // rather than run here, so the window decides how and when its content is written.
                foreach (InkWindow.InkWindowInfo window in list)
                {
                    // The content object captures this window so the save uses that window's
                    // strokes and text items; an empty list performs no saves.
                    window.dispatch.Invoke(new SaveInkWindowContent<Key, NativeBitmapImage>(pars, globalTraceWriteLine, serializeInk, serializeTextItems, window));
                }
                return null;
            }
        }

        internal sealed class SaveOnExit<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
            public FSharpFunc<string, Unit> globalTraceWriteLine;
            public string inkFileName;
            public string textFileName;
            public FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows;

            internal SaveOnExit(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.SettingsViewModel<Key> settingsViewModel, TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, FSharpFunc<string, Unit> globalTraceWriteLine, string inkFileName, string textFileName, FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows)
            {
                this.pars = pars;
                this.settingsViewModel = settingsViewModel;
                this.logger = logger;
                this.globalTraceWriteLine = globalTraceWriteLine;
                this.inkFileName = inkFileName;
                this.textFileName = textFileName;
                this.currentInkWindows = currentInkWindows;
            }

            public override Unit Invoke(Unit _arg11)
            {
                // The pending telemetry is flushed and waited on before anything else, so events
                // logged during shutdown are sent even if a later save step throws.
                RunAsyncSynchronously.Instance.Invoke(logger.tryFlush.Invoke(null));

                FSharpOption<RallaTraInfo> rallaTra = pars.RallaTraInfo;
                if (rallaTra != null)
                {
                    RallaTraInfo info = rallaTra.Value;
                    // The service is stopped only when isServiceStopped reports false; when it
                    // returns true, stopService is skipped.
                    if (!info.isServiceStopped.Invoke(null))
                    {
                        info.stopService.Invoke(null);
                    }
                }

                // Content is saved only when the user asked for it; telemetry flush and the
                // sharing-service stop above run on every close regardless.
                if (settingsViewModel.RememberContentWhenClosed.Value)
                {
                    FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk = SerializeInk.Instance;
                    FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems = SerializeTextItems.Instance;
                    globalTraceWriteLine.Invoke("Saving primary screen ink");

                    // ListModule.Find throws KeyNotFoundException when no window in the list
                    // satisfies the predicate, so the current window list must always hold one
                    // window whose primary flag is true before this runs.
                    InkWindow.InkWindowInfo primary = ListModule.Find(IsPrimaryWindow.Instance, currentInkWindows.Value);

                    byte[] inkBytes = serializeInk.Invoke(primary.getStrokes.Invoke(null));
                    // The first tuple element is passed as null, which F# reads as None for an
                    // option, so no directory or alternative location is supplied and only the
                    // file name is used.
                    FSharpAsync<Unit> saveInk = pars.fileSystem.saveBinaryFile.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(null, inkFileName, inkBytes));
                    // Each write is run to completion before the next starts, so the ink file is
                    // fully written before the text file and the process cannot exit with a save
                    // still pending.
                    RunSaveInkSynchronously.Instance.Invoke(saveInk);

                    byte[] textBytes = serializeTextItems.Invoke(primary.getText.Invoke(null));
                    FSharpAsync<Unit> saveText = pars.fileSystem.saveBinaryFile.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(null, textFileName, textBytes));
                    RunSaveTextSynchronously.Instance.Invoke(saveText);

                    // Secondary windows are every window whose primary flag is false, so primary
                    // and secondary together cover the whole list exactly once.
                    FSharpList<InkWindow.InkWindowInfo> secondaryWindows = ListModule.Filter(IsSecondaryWindow.Instance, currentInkWindows.Value);
                    return new SaveSecondaryWindows<Key, NativeBitmapImage>(pars, globalTraceWriteLine, serializeInk, serializeTextItems).Invoke(secondaryWindows);
                }
                return null;
            }
        }

        internal sealed class IgnoreRallaTraMode : FSharpFunc<ViewModel.RallaTraMode, Unit>
        {
            internal IgnoreRallaTraMode()
            {
            }

            public override Unit Invoke(ViewModel.RallaTraMode mode)
            {
                // Discards the mode; used where a subscription needs a handler but no action is
                // wanted.
                return null;
            }

            internal static readonly IgnoreRallaTraMode Instance = new IgnoreRallaTraMode();
        }

        internal sealed class DisablePreferredModeWhenDeclined<Key> : FSharpFunc<RallaTraPeerChoiceState, Unit>
        {
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            internal DisablePreferredModeWhenDeclined(ViewModel.SettingsViewModel<Key> settingsViewModel)
            {
                this.settingsViewModel = settingsViewModel;
            }

            public override Unit Invoke(RallaTraPeerChoiceState state)
            {
                // Only a decline resets the preferred mode to Disabled; Accepted and other states
                // leave the user's preference untouched.
                if (state.Tag == RallaTraPeerChoiceState.Tags.Declined)
                {
                    settingsViewModel.RallaTraPrefferedMode.OnNext(ViewModel.RallaTraMode.Disabled);
                    return null;
                }
                return null;
            }
        }

        internal sealed class UpdateIsRallaTraPeer : FSharpFunc<RallaTraPeerChoiceState, Unit>
        {
            public ViewModel.UpgradeViewModel upgradeViewModel;

            internal UpdateIsRallaTraPeer(ViewModel.UpgradeViewModel upgradeViewModel)
            {
                this.upgradeViewModel = upgradeViewModel;
            }

            public override Unit Invoke(RallaTraPeerChoiceState state)
            {
                BehaviorSubject<bool> isPeer = upgradeViewModel.IsRallaTraPeer;
                // The peer flag follows the choice state directly: true for Accepted, false for
                // every other state.
                isPeer.OnNext(state.Tag == RallaTraPeerChoiceState.Tags.Accepted);
                return null;
            }
        }

        internal sealed class ApplyPreferredRallaTraMode<Key, NativeBitmapImage> : FSharpFunc<ViewModel.RallaTraMode, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpFunc<ViewModel.RallaTraMode, bool> rallaTraModeNeedsPeer;

            internal ApplyPreferredRallaTraMode(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpFunc<ViewModel.RallaTraMode, bool> rallaTraModeNeedsPeer)
            {
                this.pars = pars;
                this.rallaTraModeNeedsPeer = rallaTraModeNeedsPeer;
            }

            public override Unit Invoke(ViewModel.RallaTraMode prefferedMode)
            {
                bool needsPeer = rallaTraModeNeedsPeer.Invoke(prefferedMode);
                FSharpOption<RallaTraInfo> rallaTra = pars.RallaTraInfo;
                if (rallaTra != null)
                {
                    RallaTraInfo info = rallaTra.Value;
                    // A peer counts as active only in the Accepted state; any other state,
                    // including Declined, is treated as not a peer.
                    bool isPeer = info.peerChoiceState.Value.Tag == RallaTraPeerChoiceState.Tags.Accepted;
                    // Peering is started only when the mode needs it and it is not already on, and
                    // stopped only in the opposite case, so repeating the same mode makes no call.
                    if (needsPeer && !isPeer)
                    {
                        return info.startPeer.Invoke(null);
                    }
                    if (!needsPeer && isPeer)
                    {
                        return info.stopPeer.Invoke(null);
                    }
                    // When the need and the current state already agree, nothing is changed.
                    return null;
                }
                // Without the sharing service every preferred mode is ignored.
                return null;
            }
        }

        internal sealed class IsPeerChoiceAccepted : FSharpFunc<RallaTraPeerChoiceState, bool>
        {
            internal IsPeerChoiceAccepted()
            {
            }

            public override bool Invoke(RallaTraPeerChoiceState state)
            {
                return state.Tag == RallaTraPeerChoiceState.Tags.Accepted;
            }

            internal static readonly IsPeerChoiceAccepted Instance = new IsPeerChoiceAccepted();
        }

        internal sealed class MapPeerChoiceState : FSharpFunc<BehaviorSubject<RallaTraPeerChoiceState>, IObservable<bool>>
        {
            public FSharpFunc<RallaTraPeerChoiceState, bool> f;

            internal MapPeerChoiceState(FSharpFunc<RallaTraPeerChoiceState, bool> f)
            {
                this.f = f;
            }

            public override IObservable<bool> Invoke(BehaviorSubject<RallaTraPeerChoiceState> source)
            {
                // Maps every value of the subject, and because the source is a BehaviorSubject a
                // new subscriber first receives the current state.
                return FSharp.Control.Reactive.ObservableModule.map<RallaTraPeerChoiceState, bool>(f, source);
            }
        }

        internal sealed class UpdatePermittedRallaTraMode<Key> : FSharpFunc<Tuple<bool, ViewModel.RallaTraMode>, Unit>
        {
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            internal UpdatePermittedRallaTraMode(ViewModel.SettingsViewModel<Key> settingsViewModel)
            {
                this.settingsViewModel = settingsViewModel;
            }

            public override Unit Invoke(Tuple<bool, ViewModel.RallaTraMode> tupledArg)
            {
                bool permitted = tupledArg.Item1;
                ViewModel.RallaTraMode mode = tupledArg.Item2;
                // When not permitted, the permitted mode is forced to Disabled whatever mode was
                // requested; otherwise the requested mode is published unchanged.
                if (!permitted)
                {
                    settingsViewModel.RallaTraPermittedMode.OnNext(ViewModel.RallaTraMode.Disabled);
                    return null;
                }
                settingsViewModel.RallaTraPermittedMode.OnNext(mode);
                return null;
            }
        }

        internal sealed class SaveRunOnStartupSetting<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            internal SaveRunOnStartupSetting(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.SettingsViewModel<Key> settingsViewModel)
            {
                this.pars = pars;
                this.settingsViewModel = settingsViewModel;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                // Passes the current value of the run-at-login setting, read at the moment of the
                // call rather than when this object was built.
                return pars.setRunOnStartupSet.Invoke(settingsViewModel.StartOnWindowsLogin.Value);
            }
        }

#if OTHER_COPY // other copy of the save-settings function vd in Intialise.Functions.cs (LicenceCheck)
        internal sealed partial class LicenceCheck<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.Lang systemLang;
            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
            public FSharpRef<bool> trialExpiredUIShown;
            public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
            public BehaviorSubject<double> toolbarUIScale;
            public FSharpFunc<Unit, Unit> saveRunOnStartupSetting;
        }
#endif
    }
}

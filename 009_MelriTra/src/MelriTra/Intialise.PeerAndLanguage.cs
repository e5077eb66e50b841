using static CrossPlatformUI;
using static MelriTra.InkCanvas;
using static MelriTra.InkWindow;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using static Settings;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Text;
using static ViewModel;
namespace MelriTra
{
    /// <summary>
    /// Functionality for intialising Epic Pen
    /// </summary>
    public static partial class Intialise
    {
#if OTHER_COPY // other copy of the deactivation closures gj/gk in Intialise.ReloadAndRelease.cs (hl)
        internal sealed partial class hl<Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal hl(SettingsViewModel<Key> settingsViewModel, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<LicenceSettings>> currentLicence, Licensing.Activator activator, FSharpAsyncBuilder builder)
            {
                this.settingsViewModel = settingsViewModel;
                this.licencingStatus = licencingStatus;
                this.currentLicence = currentLicence;
                this.activator = activator;
                abc = builder;
            }

            /// <summary>
            /// Runs only when the delayed async is started, so each start of the deactivation
            /// issues a fresh call to the activator instead of reusing one already made.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Publishes Deactivating before the request is even built, so anything bound to
                // DeactivationState reacts right away rather than after the network call.
                settingsViewModel.DeactivationState.OnNext(DeactivationState.Deactivating);
                FSharpAsync<FSharpResult<Unit, DeactivationFailure>> computation = activator.attemptDeactivation.Invoke(null);
                // hj receives the Result of the deactivation call and does the follow-up work on
                // the view model, the licencing status and the current licence reference.
                FSharpFunc<FSharpResult<Unit, DeactivationFailure>, FSharpAsync<Unit>> binder = new hj<Key>(settingsViewModel, licencingStatus, currentLicence, abc);
                return AsyncPrimitives.MakeAsync<Unit>(new hk(computation, binder));
            }
        }
#endif

#if OTHER_COPY // other copy of the deactivation closures gj/gk in Intialise.ReloadAndRelease.cs (StartAsync)
        [System.Serializable]
        internal sealed class StartAsync : FSharpFunc<FSharpAsync<Unit>, Unit>
        {
            internal StartAsync()
            {
            }

            /// <summary>
            /// Fire-and-forget: the computation runs on the thread pool with no cancellation token,
            /// and any exception it raises is not returned to this caller.
            /// </summary>
            public override Unit Invoke(FSharpAsync<Unit> computation)
            {
                FSharpAsync.Start(computation, null);
                return null;
            }

            internal static readonly StartAsync Instance = new StartAsync();
        }
#endif

#if OTHER_COPY // other copy of the deactivation closures gj/gk in Intialise.ReloadAndRelease.cs (Deactivate)
        [System.Serializable]
        internal sealed class Deactivate<Key> : FSharpFunc<Unit, Unit>
        {
            public SettingsViewModel<Key> settingsViewModel;
            public BehaviorSubject<LicencingStatus> licencingStatus;
            public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;
            public Licensing.Activator activator;

            internal Deactivate(SettingsViewModel<Key> settingsViewModel, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<LicenceSettings>> currentLicence, Licensing.Activator activator)
            {
                this.settingsViewModel = settingsViewModel;
                this.licencingStatus = licencingStatus;
                this.currentLicence = currentLicence;
                this.activator = activator;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // Delay keeps the body from running until StartAsync starts it; without it,
                // DeactivationState would change and the activator would be called while this
                // object is still being built.
                FSharpAsync<Unit> deactivation = builder.Delay<Unit>(new hl<Key>(settingsViewModel, licencingStatus, currentLicence, activator, builder));
                // Starts the deactivation with FSharpAsync.Start and returns at once, so the
                // caller never waits for the licence server; the state change and result handling
                // happen later on a thread-pool thread.
                return StartAsync.Instance.Invoke(deactivation);
            }
        }
#endif

#if OTHER_COPY // other copy of the quit closure HideInkWindowsOnQuit in Intialise.ReloadAndRelease.cs (CloseInkWindows)
        [System.Serializable]
        internal sealed class CloseInkWindows : FSharpFunc<FSharpList<InkWindowInfo>, Unit>
        {
            internal CloseInkWindows()
            {
            }

            public override Unit Invoke(FSharpList<InkWindowInfo> list)
            {
                // Each window is closed through its own callback, in list order; an exception from
                // one callback stops the loop, and the windows after it stay open.
                foreach (InkWindowInfo inkWindow in list)
                    inkWindow.dispatch.Invoke(inkWindow.hide);
                return null;
            }

            internal static readonly CloseInkWindows Instance = new CloseInkWindows();
        }
#endif

#if OTHER_COPY // other copy of the quit closure HideInkWindowsOnQuit in Intialise.ReloadAndRelease.cs (Quit)
        [System.Serializable]
        internal sealed class Quit : FSharpFunc<Unit, Unit>
        {
            public FSharpTypeFunc writeLog;
            public FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows;

            internal Quit(FSharpTypeFunc writeLog, FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows)
            {
                this.writeLog = writeLog;
                this.currentInkWindows = currentInkWindows;
            }

            public override Unit Invoke(Unit _arg9)
            {
                ((FSharpFunc<string, Unit>)writeLog.Specialize<string>()).Invoke("Epic Pen Quitting");
                // Reads currentInkWindows.Value at quit time, so windows opened after this object
                // was created are closed as well. An empty list closes nothing.
                return CloseInkWindows.Instance.Invoke(currentInkWindows.Value);
            }
        }
#endif

        [System.Serializable]
        internal sealed class PushLicencingStatus : FSharpFunc<LicencingStatus, Unit>
        {
            public BehaviorSubject<LicencingStatus> licencingStatus;

            internal PushLicencingStatus(BehaviorSubject<LicencingStatus> licencingStatus)
            {
                this.licencingStatus = licencingStatus;
            }

            public override Unit Invoke(LicencingStatus status)
            {
                // The latest value is kept and replayed to new subscribers, so this sets the
                // current state rather than sending a one-off event.
                licencingStatus.OnNext(status);
                return null;
            }
        }

        [System.Serializable]
        internal sealed class AddPeer : FSharpFunc<Unit, Unit>
        {
            public RallaTraInfo rallaTraInfo;

            internal AddPeer(RallaTraInfo rallaTraInfo)
            {
                this.rallaTraInfo = rallaTraInfo;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                return rallaTraInfo.startPeer.Invoke(null);
            }
        }

        [System.Serializable]
        internal sealed class NoAddPeer : FSharpFunc<Unit, Unit>
        {
            internal NoAddPeer()
            {
            }

            public override Unit Invoke(Unit _arg1)
            {
                return null;
            }

            internal static readonly NoAddPeer Instance = new NoAddPeer();
        }

        [System.Serializable]
        internal sealed class RemovePeer : FSharpFunc<Unit, Unit>
        {
            public RallaTraInfo rallaTraInfo;

            internal RemovePeer(RallaTraInfo rallaTraInfo)
            {
                this.rallaTraInfo = rallaTraInfo;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                return rallaTraInfo.stopPeer.Invoke(null);
            }
        }

        [System.Serializable]
        internal sealed class NoRemovePeer : FSharpFunc<Unit, Unit>
        {
            internal NoRemovePeer()
            {
            }

            public override Unit Invoke(Unit _arg1)
            {
                return null;
            }

            internal static readonly NoRemovePeer Instance = new NoRemovePeer();
        }

        [System.Serializable]
        internal sealed class SetNotLicenced : FSharpFunc<Unit, Unit>
        {
            public BehaviorSubject<LicencingStatus> licencingStatus;

            internal SetNotLicenced(BehaviorSubject<LicencingStatus> licencingStatus)
            {
                this.licencingStatus = licencingStatus;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                // Overwrites any current status; BehaviorSubject replays NotLicenced to every
                // later subscriber until another status is pushed.
                licencingStatus.OnNext(LicencingStatus.NotLicenced);
                return null;
            }
        }

#if OTHER_COPY // debug action that fakes a licence; stays out, as no switch may pass the licence check (SimulateLicence)
        /// <summary>
        /// Simulate a licence being activated, either as a trial or as a paid licence
        /// </summary>
        [System.Serializable]
        internal sealed class SimulateLicence : FSharpFunc<bool, Unit>
        {
            public BehaviorSubject<LicencingStatus> licencingStatus;

            internal SimulateLicence(BehaviorSubject<LicencingStatus> licencingStatus)
            {
                this.licencingStatus = licencingStatus;
            }

            /// <summary>
            /// isTrial true builds a trial licence that expires five days from the current UTC
            /// time; false builds a licence with no trial info. Both are pushed to subscribers just
            /// like a real licensing status.
            /// </summary>
            public override Unit Invoke(bool isTrial)
            {
                LicencingStatus status;
                if (isTrial)
                    status = LicencingStatus.NewLicenced(new LicenceInfo(ViewModel.LicenceType.Business, "Jane Smith ltd", "", FSharpOption<TrialLicenceInfo>.Some(new TrialLicenceInfo(System.DateTimeOffset.UtcNow.AddDays(5d), false))));
                else
                    status = LicencingStatus.NewLicenced(new LicenceInfo(ViewModel.LicenceType.Business, "Joe Smith ltd", "", FSharpOption<TrialLicenceInfo>.None));
                licencingStatus.OnNext(status);
                return null;
            }
        }
#endif

        [System.Serializable]
        internal sealed class IsLicenced : FSharpFunc<LicencingStatus, bool>
        {
            internal IsLicenced()
            {
            }

            public override bool Invoke(LicencingStatus status)
            {
                // Only the Licenced case counts; a licence carrying trial info is still Licenced
                // and returns true.
                return status is LicencingStatus.Licenced;
            }

            internal static readonly IsLicenced Instance = new IsLicenced();
        }

        [System.Serializable]
        internal sealed class DescribePeerChoice : FSharpFunc<RallaTraPeerChoiceState, string>
        {
            internal DescribePeerChoice()
            {
            }

            public override string Invoke(RallaTraPeerChoiceState choice)
            {
                // Tags 1 and 2 are the two explicit choices; every other tag, including any case
                // added later, reads as no choice made.
                switch (choice.Tag)
                {
                    case 1:
                        return "Peer";
                    case 2:
                        return "Not a peer";
                    default:
                        return "No choice made";
                }
            }

            internal static readonly DescribePeerChoice Instance = new DescribePeerChoice();
        }

        [System.Serializable]
        internal sealed class NoAction : FSharpFunc<Unit, Unit>
        {
            internal NoAction()
            {
            }

            public override Unit Invoke(Unit _arg1)
            {
                return null;
            }

            internal static readonly NoAction Instance = new NoAction();
        }

        [System.Serializable]
        internal sealed class ShowLanguageWindow<Key> : FSharpFunc<Unit, Unit>
        {
            public Window<Key> langWindow;

            internal ShowLanguageWindow(Window<Key> langWindow)
            {
                this.langWindow = langWindow;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                langWindow.show.OnNext(null);
                return null;
            }
        }

        [System.Serializable]
        internal sealed class DispatchShowLanguageWindow<Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Window<Key> langWindow;
            public FSharpAsyncBuilder builder;

            internal DispatchShowLanguageWindow(Window<Key> langWindow, FSharpAsyncBuilder builder)
            {
                this.langWindow = langWindow;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg23)
            {
                //the window has to be shown on its own dispatcher
                langWindow.dispatch.OnNext(new ShowLanguageWindow<Key>(langWindow));
                return builder.Zero();
            }
        }

        [System.Serializable]
        internal sealed class BindUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal BindUnit(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Bind continues with binder after computation completes; any exception or
                // cancellation in computation skips binder.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        [System.Serializable]
        internal sealed class ShowLanguageWindowLater<Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Window<Key> langWindow;
            public FSharpAsyncBuilder builder;

            internal ShowLanguageWindowLater(Window<Key> langWindow, FSharpAsyncBuilder builder)
            {
                this.langWindow = langWindow;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Waits one second without blocking a thread, then dispatches the show request;
                // the language window therefore appears about 1000 ms after this async is started.
                FSharpAsync<Unit> computation = FSharpAsync.Sleep(1000);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new DispatchShowLanguageWindow<Key>(langWindow, builder);
                // Sequences the sleep and the dispatch: the binder runs only after the sleep has
                // completed.
                return AsyncPrimitives.MakeAsync<Unit>(new BindUnit(computation, binder));
            }
        }

#if OTHER_COPY // other copy of SerializeStrokesToJson (Intialise.SaveAndPeerMode.cs)
        [System.Serializable]
        internal sealed class SerializeStrokesToJson : FSharpFunc<IEnumerable<Stroke>, string>
        {
            internal SerializeStrokesToJson()
            {
            }

            public override string Invoke(IEnumerable<Stroke> strokes)
            {
                // Uses Json.NET's default settings, so field names and formats follow the Stroke
                // type's public members and any attributes on them.
                return JsonConvert.SerializeObject(strokes);
            }

            internal static readonly SerializeStrokesToJson Instance = new SerializeStrokesToJson();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (EncodeStrokesJson)
        [System.Serializable]
        internal sealed class EncodeStrokesJson : FSharpFunc<string, byte[]>
        {
            public Encoding encoding;

            internal EncodeStrokesJson(Encoding encoding)
            {
                this.encoding = encoding;
            }

            public override byte[] Invoke(string json)
            {
                return encoding.GetBytes(json);
            }
        }
#endif

#if OTHER_COPY // other copy of SerializeInk (Intialise.SaveAndPeerMode.cs)
        [System.Serializable]
        internal sealed class SerializeInk : FSharpFunc<IEnumerable<Stroke>, byte[]>
        {
            internal SerializeInk()
            {
            }

            public override byte[] Invoke(IEnumerable<Stroke> ink)
            {
                string json = SerializeStrokesToJson.Instance.Invoke(ink);
                // UTF-8 from Encoding.UTF8 adds no byte-order mark through GetBytes, so the bytes
                // start straight with the JSON text; for example "[]" becomes two bytes.
                return new EncodeStrokesJson(Encoding.UTF8).Invoke(json);
            }

            internal static readonly SerializeInk Instance = new SerializeInk();
        }
#endif

#if OTHER_COPY // other copy of SerializeTextItemsToJson (Intialise.SaveAndPeerMode.cs)
        [System.Serializable]
        internal sealed class SerializeTextItemsToJson : FSharpFunc<IEnumerable<TextItem>, string>
        {
            internal SerializeTextItemsToJson()
            {
            }

            public override string Invoke(IEnumerable<TextItem> textItems)
            {
                // An empty sequence serialises to "[]"; a null sequence serialises to "null".
                return JsonConvert.SerializeObject(textItems);
            }

            internal static readonly SerializeTextItemsToJson Instance = new SerializeTextItemsToJson();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (EncodeTextItemsJson)
        [System.Serializable]
        internal sealed class EncodeTextItemsJson : FSharpFunc<string, byte[]>
        {
            public Encoding encoding;

            internal EncodeTextItemsJson(Encoding encoding)
            {
                this.encoding = encoding;
            }

            public override byte[] Invoke(string json)
            {
                return encoding.GetBytes(json);
            }
        }
#endif

#if OTHER_COPY // other copy of SerializeTextItems (Intialise.SaveAndPeerMode.cs)
        [System.Serializable]
        internal sealed class SerializeTextItems : FSharpFunc<IEnumerable<TextItem>, byte[]>
        {
            internal SerializeTextItems()
            {
            }

            public override byte[] Invoke(IEnumerable<TextItem> textItems)
            {
                string json = SerializeTextItemsToJson.Instance.Invoke(textItems);
                // Encoded the same way as ink so that both payloads share the UTF-8 JSON format.
                return new EncodeTextItemsJson(Encoding.UTF8).Invoke(json);
            }

            internal static readonly SerializeTextItems Instance = new SerializeTextItems();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (IsFlaggedWindow)
        [System.Serializable]
        internal sealed class IsFlaggedWindow : FSharpFunc<InkWindowInfo, bool>
        {
            internal IsFlaggedWindow()
            {
            }

            public override bool Invoke(InkWindowInfo w)
            {
                // Used as a filter predicate together with IsNotFlaggedWindow to divide the
                // windows into two groups on the primary flag.
                return w.primary;
            }

            internal static readonly IsFlaggedWindow Instance = new IsFlaggedWindow();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (RunSynchronously)
        [System.Serializable]
        internal sealed class RunSynchronously : FSharpFunc<FSharpAsync<Unit>, Unit>
        {
            internal RunSynchronously()
            {
            }

            public override Unit Invoke(FSharpAsync<Unit> computation)
            {
                // Blocks the calling thread until the computation finishes and rethrows any
                // exception from it; calling this on a thread the computation itself needs would
                // deadlock.
                return FSharpAsync.RunSynchronously<Unit>(computation, null, null);
            }

            internal static readonly RunSynchronously Instance = new RunSynchronously();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (RunSynchronouslyOther)
        [System.Serializable]
        internal sealed class RunSynchronouslyOther : FSharpFunc<FSharpAsync<Unit>, Unit>
        {
            internal RunSynchronouslyOther()
            {
            }

            public override Unit Invoke(FSharpAsync<Unit> computation)
            {
                // Behaves exactly like RunSynchronously: it blocks until the computation completes
                // and rethrows its exceptions.
                return FSharpAsync.RunSynchronously<Unit>(computation, null, null);
            }

            internal static readonly RunSynchronouslyOther Instance = new RunSynchronouslyOther();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (IsNotFlaggedWindow)
        [System.Serializable]
        internal sealed class IsNotFlaggedWindow : FSharpFunc<InkWindowInfo, bool>
        {
            internal IsNotFlaggedWindow()
            {
            }

            public override bool Invoke(InkWindowInfo w)
            {
                return !w.primary;
            }

            internal static readonly IsNotFlaggedWindow Instance = new IsNotFlaggedWindow();
        }
#endif

#if OTHER_COPY // other copy of the save-on-exit closures in Intialise.SaveAndPeerMode.cs (SaveInkWindowContent)
        [System.Serializable]
        internal sealed partial class SaveInkWindowContent<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
        {
            /// <summary>
            /// Holds everything the per-window action needs, including the serialisers for ink and
            /// text, so the action can run later without looking them up again.
            /// </summary>
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpFunc<string, Unit> globalTraceWriteLine;
            public FSharpFunc<IEnumerable<Stroke>, byte[]> serializeInk;
            public FSharpFunc<IEnumerable<TextItem>, byte[]> serializeTextItems;
            public InkWindowInfo window;

            internal SaveInkWindowContent(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Unit> globalTraceWriteLine, FSharpFunc<IEnumerable<Stroke>, byte[]> serializeInk, FSharpFunc<IEnumerable<TextItem>, byte[]> serializeTextItems, InkWindowInfo window)
            {
                this.pars = pars;
                this.globalTraceWriteLine = globalTraceWriteLine;
                this.serializeInk = serializeInk;
                this.serializeTextItems = serializeTextItems;
                this.window = window;
            }
        }
#endif
    }
}

/*
 * Closure classes behind the Intialise setup: they rebuild one ink window per screen when the tool
 * loads or the screen layout changes, clear or hide those windows, mirror licence status onto the
 * toolbar, and run licence deactivation asynchronously. The window handlers share state through
 * FSharpRef cells passed in at construction: the current window list, the pressed-state
 * subscription and a load counter. A layout change closes the old windows, builds new ones, swaps
 * the pressed-state subscription and only then stores the new list. Deactivation runs as a chain:
 * gk starts an async built by gj, gj asks the activator for a deactivation computation, gi binds
 * that computation to gh, and gh publishes the outcome to the settings view model and licence
 * state.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive;
using Unit = Microsoft.FSharp.Core.Unit;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

namespace MelriTra
{
public static partial class Intialise
{
    /// <summary>
    /// Invoked with unit on every load or screen-layout change; it replaces the whole set of ink
    /// windows rather than adjusting existing ones.
    /// </summary>
    [Serializable]
    internal sealed class LoadAndResChangeHandler<Key, NativeBitmapImage> : FSharpFunc<
        Unit, Unit>
    {
        public Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars;
        public List<string> globalTraceStack;
        public TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>,string,Guid,bool>,Unit>,FSharpFunc<Unit,FSharpAsync<Unit>>> logger;
        public ViewModel.PreviewFeatures previewFeatures;
        public ViewModel.ToolsViewModel toolbarViewModel;
        public Settings.EPSettings<Key> initalSettings;
        public Guid sessionId;
        public FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>>,Unit> log;
        public ViewModel.SettingsViewModel<Key> settingsViewModel;
        public ViewModel.EpicPenUIViewModel epicPenUIViewModel;
        public BehaviorSubject<InkCanvas.Stroke[]> inkStrokes;
        public IEnumerable<InkWindow.TextItem> initialTextItems;
        public Subject<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>> newUndoStateObv;
        /// <summary>
        /// Undo history refs; this handler never reads them, it only hands them and
        /// getUndoStateFromMap to LoadScreenInkWindow for each new window.
        /// </summary>
        public FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistory;
        public FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistoryPlusHead;
        public FSharpFunc<int,FSharpFunc<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>> getUndoStateFromMap;
        public BehaviorSubject<bool> whiteScreen;
        public BehaviorSubject<bool> isShiftKeyDown;
        /// <summary>
        /// Windows from the last build; read at the start of each call and overwritten only after a
        /// successful rebuild.
        /// </summary>
        public FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows;
        /// <summary>
        /// None until the first rebuild; afterwards Some of the subscription that feeds
        /// toolbarViewModel.InkWindowPressed, so the next rebuild can dispose it.
        /// </summary>
        public FSharpRef<FSharpOption<IDisposable>> mousePressedDisp;
        /// <summary>
        /// Counts every invocation, including those that take the branch that skips the rebuild.
        /// </summary>
        public FSharpRef<int> loadCount;
        [DebuggerNonUserCode]
        internal LoadAndResChangeHandler(Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>,string,Guid,bool>,Unit>,FSharpFunc<Unit,FSharpAsync<Unit>>> logger, ViewModel.PreviewFeatures previewFeatures, ViewModel.ToolsViewModel toolbarViewModel, Settings.EPSettings<Key> initalSettings, Guid sessionId, FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>>,Unit> log, ViewModel.SettingsViewModel<Key> settingsViewModel, ViewModel.EpicPenUIViewModel epicPenUIViewModel, BehaviorSubject<InkCanvas.Stroke[]> inkStrokes, IEnumerable<InkWindow.TextItem> initialTextItems, Subject<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>> newUndoStateObv, FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistoryPlusHead, FSharpFunc<int,FSharpFunc<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>> getUndoStateFromMap, BehaviorSubject<bool> whiteScreen, BehaviorSubject<bool> isShiftKeyDown, FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows, FSharpRef<FSharpOption<IDisposable>> mousePressedDisp, FSharpRef<int> loadCount)
        {
            this.pars = pars;
            this.globalTraceStack = globalTraceStack;
            this.logger = logger;
            this.previewFeatures = previewFeatures;
            this.toolbarViewModel = toolbarViewModel;
            this.initalSettings = initalSettings;
            this.sessionId = sessionId;
            this.log = log;
            this.settingsViewModel = settingsViewModel;
            this.epicPenUIViewModel = epicPenUIViewModel;
            this.inkStrokes = inkStrokes;
            this.initialTextItems = initialTextItems;
            this.newUndoStateObv = newUndoStateObv;
            this.strokeHistory = strokeHistory;
            this.strokeHistoryPlusHead = strokeHistoryPlusHead;
            this.getUndoStateFromMap = getUndoStateFromMap;
            this.whiteScreen = whiteScreen;
            this.isShiftKeyDown = isShiftKeyDown;
            this.currentInkWindows = currentInkWindows;
            this.mousePressedDisp = mousePressedDisp;
            this.loadCount = loadCount;
        }

        public override Unit Invoke(Unit _arg6)
            {
               // Read before the counter is bumped, so only the very first call sees zero; later
               // layout changes pass false to LoadScreenInkWindow.
               bool isFirstLoad = loadCount.contents==0;
                        
                        // Incremented before any branching, so a call that skips the rebuild still
                        // makes every later call a non-first load.
                        loadCount.contents = loadCount.contents+1;

                        Intialise.AddToTraceStack(globalTraceStack,"loadAndResChange fired");
                        
                        //get ink windows array
                        FSharpList<InkWindow.InkWindowInfo> origiInkWindows = currentInkWindows.contents;

                        FSharpList<InkWindow.InkWindowInfo> _origiInkWindows = origiInkWindows;
                        // An F# list's final empty node has a null tail, so this loop visits each
                        // element once and stops there; an empty list runs no iterations.
                        FSharpList<InkWindow.InkWindowInfo> l = _origiInkWindows.TailOrNull;
                        while (l != null) {
                            // HeadOrDefault is only read while a tail exists, so it is always a
                            // real element here, never the empty node's default.
                            InkWindow.InkWindowInfo matchValue = _origiInkWindows.HeadOrDefault;
                            // Each window built on the previous load or layout is handed a CloseInkWindow
                            // wrapping its own info before new windows are built, so old overlays
                            // are dealt with first and none outlive the layout change.
                            matchValue.dispatch.Invoke(new Intialise.CloseInkWindow(matchValue));
                            _origiInkWindows = l;
                            l = _origiInkWindows.TailOrNull;
                        }

                       // FSharpOption None is represented as null, so windows are rebuilt when
                       // installerMode is None or the product is Lite. Otherwise the old windows
                       // have already been closed and the method returns with currentInkWindows,
                       // mousePressedDisp and the toolbar subscription untouched.
                       if(pars.installerMode == null || pars.product == EpicPenCommonUtils.Product.Lite)
                            {
                    // Trace entries bracket the layout query, so the stack shows whether a call
                    // reached it.
                    Intialise.AddToTraceStack(globalTraceStack,"getScreenLayoutInfo() <- about to call");             
                        // Passing null is how unit is supplied to an F# function from C#; the
                        // result is an array of ScreenInfo, one per screen.
                        var screenLayout = pars.getScreenLayoutInfo.Invoke(null);
                        
                        // Sends a Trace event named screenLayoutChanged whose property map holds
                        // the layout array and its length, e.g. two screens give numOfScreens 2.
                        Intialise.LogTelemetry(pars, logger, initalSettings, sessionId, new Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>(EpicPenCommonUtils.TelemetryEventType.Trace, "screenLayoutChanged", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Cons(new Tuple<string, object>("screenLayout", SeqModule.ToArray(screenLayout)), FSharpList<Tuple<string, object>>.Cons(new Tuple<string, object>("numOfScreens", screenLayout.Length), FSharpList<Tuple<string, object>>.Empty)))));
                        

                        // MapIndexed hands LoadScreenInkWindow each screen's zero-based index with
                        // its ScreenInfo, and ToList forces every window to be built here rather
                        // than lazily. isFirstLoad travels with each one, so all windows of the
                        // first load get true and all of every later layout get false.
                        origiInkWindows = SeqModule.ToList(SeqModule.MapIndexed<InkWindow.ScreenInfo, InkWindow.InkWindowInfo>(new Intialise.LoadScreenInkWindow<Key, NativeBitmapImage>(pars, globalTraceStack, previewFeatures, toolbarViewModel, initalSettings, log, settingsViewModel, epicPenUIViewModel, inkStrokes, initialTextItems, newUndoStateObv, strokeHistory, strokeHistoryPlusHead, getUndoStateFromMap, whiteScreen, isShiftKeyDown, isFirstLoad), screenLayout));
                        
                        
                        // The old subscription watched the closed windows; disposing it before
                        // subscribing anew keeps stale windows from writing into InkWindowPressed.
                        var prev = mousePressedDisp.contents;
                        if (prev!=null) {prev.Value.Dispose();} 
                        
                       // One pressed-state observable per new window, in the same order as the
                       // window list.
                       var pressedObvs = ListModule.Map<InkWindow.InkWindowInfo, IObservable<bool>>(Intialise.WindowIsPressed.Instance, origiInkWindows);
                       // CombineLatest emits only after every window's observable has produced a
                       // value, and then on every change; AnyWindowPressed reduces the list of flags
                       // to one bool. With an empty window list CombineLatest has no sources.
                       var anyPressed = global::FSharp.Control.Reactive.ObservableModule.map<IList<bool>, bool>(Intialise.AnyWindowPressed.Instance, Observable.CombineLatest<bool>(pressedObvs));
                       // robustSubscribe forwards each combined flag into the toolbar's
                       // InkWindowPressed subject through PushToSubject.
                       var mousesub = EpicPenCommonUtils.Utils.robustSubscribe<bool>(
                            new Intialise.PushToSubject(toolbarViewModel.InkWindowPressed), anyPressed
                            );

                        // Stored before currentInkWindows is replaced, so when this call finishes
                        // both refs describe the same set of windows.
                        mousePressedDisp.contents  = FSharpOption<IDisposable>.Some(mousesub);
                            

                            //update ink windows array
                        currentInkWindows.contents = origiInkWindows;
                        // Null is the C# form of F# unit, which every Invoke in these classes
                        // returns.
                        return null;
                        }
                        else{
                            return null;
                            }
                        }

    }

    /// <summary>
    /// Clears all drawing: each current window is given false through its clear, then
    /// PushCurrentState resets the undo history refs.
    /// </summary>
    [Serializable]
    internal sealed class ResetInkWindowsHandler : FSharpFunc<
        Unit, Unit>
    {
        /// <summary>
        /// Both history refs are passed unchanged to PushCurrentState once the windows are cleared.
        /// </summary>
        public FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistory;
        public FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistoryPlusHead;
        public FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows;
        [DebuggerNonUserCode]
        internal ResetInkWindowsHandler(FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int,Tuple<InkCanvas.Stroke[],InkWindow.TextItem[]>>>> strokeHistoryPlusHead, FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows)
        {
            this.strokeHistory = strokeHistory;
            this.strokeHistoryPlusHead = strokeHistoryPlusHead;
            this.currentInkWindows = currentInkWindows;
        }

        /// <summary>
        /// Walks the windows stored by the last rebuild, so it acts on whatever set
        /// currentInkWindows holds at the time of the call.
        /// </summary>
        public override Unit Invoke(Unit _arg7)
            {
                        //get ink windows array
                        FSharpList<InkWindow.InkWindowInfo> origiInkWindows0 = currentInkWindows.contents;

                        FSharpList<InkWindow.InkWindowInfo> _origiInkWindows0 = origiInkWindows0;
                        FSharpList<InkWindow.InkWindowInfo> l0 = _origiInkWindows0.TailOrNull;
                        while (l0 != null) {
                            InkWindow.InkWindowInfo matchValue = _origiInkWindows0.HeadOrDefault;
                            // Each window's clear is called with false; with no windows the loop
                            // is skipped and the history push still happens.
                            matchValue.clear.Invoke(false);
                            _origiInkWindows0 = l0;
                            l0 = _origiInkWindows0.TailOrNull;
                        }
                // Runs only after every window has had clear called, once per reset.
                Intialise.PushCurrentState(strokeHistory,strokeHistoryPlusHead,null);
                        return null;
                        }    }

    /// <summary>
    /// Handles each licence-status value: it pushes a pro flag and a trial flag to the toolbar view
    /// model.
    /// </summary>
    [Serializable]
    internal sealed class gf<Key, NativeBitmapImage> : FSharpFunc<
        ViewModel.LicencingStatus, Unit>
    {
        public Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars;
        public ViewModel.ToolsViewModel toolbarViewModel;
        [DebuggerNonUserCode]
        internal gf(Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel)
        {
            this.pars = pars;
            this.toolbarViewModel = toolbarViewModel;
        }

        /// <summary>
        /// Example: NotLicenced with forcePro false gives isPro false and isTrial false; Licenced
        /// with trialInfo set gives isPro true and isTrial true.
        /// </summary>
        public override Unit Invoke(ViewModel.LicencingStatus status)
            {
                // When not licenced, pro status falls back to pars.forcePro; any licence counts as pro.
                toolbarViewModel.isPro.OnNext(status.IsNotLicenced ? pars.forcePro : true);
                // Any status that is not NotLicenced is cast to Licenced, so the cast assumes
                // those are the only two cases. isTrial is true only when the licence carries
                // trialInfo.
                toolbarViewModel.isTrial.OnNext(status.IsNotLicenced
                    ? false
                    : ((ViewModel.LicencingStatus.Licenced)status).Item.trialInfo != null);
                return null;
            }
    }

    /// <summary>
    /// Adapts WriteLog to a single string argument so it can be passed where a one-argument
    /// function is expected.
    /// </summary>
    [Serializable]
    internal sealed class WriteLogMessage<Key, NativeBitmapImage> : FSharpFunc<
        string, Unit>
    {
        /// <summary>
        /// The four fields are exactly the extra arguments WriteLog needs besides the message.
        /// </summary>
        public Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars;
        public TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>,string,Guid,bool>,Unit>,FSharpFunc<Unit,FSharpAsync<Unit>>> logger;
        public Settings.EPSettings<Key> initalSettings;
        public Guid sessionId;
        [DebuggerNonUserCode]
        internal WriteLogMessage(Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars, TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>,string,Guid,bool>,Unit>,FSharpFunc<Unit,FSharpAsync<Unit>>> logger, Settings.EPSettings<Key> initalSettings, Guid sessionId)
        {
            this.pars = pars;
            this.logger = logger;
            this.initalSettings = initalSettings;
            this.sessionId = sessionId;
        }

        public override Unit Invoke(string arg00)
            {
                // The message goes to WriteLog unchanged, with the captured parameters, logger,
                // settings and session id.
                Intialise.WriteLog(pars, logger, initalSettings, sessionId, arg00);
                return null;
            }
    }

    /// <summary>
    /// Continuation for a finished deactivation attempt: it turns the Result into view-model
    /// updates and returns an async that does nothing more.
    /// </summary>
    [Serializable]
    internal sealed class gh<Key> : FSharpFunc<
        FSharpResult<
        Unit, ViewModel.DeactivationFailure>, FSharpAsync<
        Unit>>
    {
        /// <summary>
        /// These fields are shared with gj and gk, which construct this class with the same
        /// references.
        /// </summary>
        public ViewModel.SettingsViewModel<Key> settingsViewModel;
        public BehaviorSubject<ViewModel.LicencingStatus> licencingStatus;
        public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
        [DebuggerNonUserCode]
        internal gh(ViewModel.SettingsViewModel<Key> settingsViewModel, BehaviorSubject<ViewModel.LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence)
        {
            this.settingsViewModel = settingsViewModel;
            this.licencingStatus = licencingStatus;
            this.currentLicence = currentLicence;
        }

        /// <summary>
        /// Runs on whichever thread the deactivation async resumes on, so the OnNext calls below
        /// happen there too.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(FSharpResult<Unit,ViewModel.DeactivationFailure> result)
            {
                // Idle is pushed before the result is inspected, so the deactivating state ends
                // whether the attempt succeeded or failed.
                settingsViewModel.DeactivationState.OnNext(ViewModel.DeactivationState.Idle);
                if (result.Tag == FSharpResult<Unit, ViewModel.DeactivationFailure>.Tags.Ok) {
                    // On success the stored licence becomes None (null), the licence status
                    // becomes NotLicenced, and the error text is cleared to an empty string.
                    currentLicence.contents = null;
                    // Subscribers to licencingStatus, such as a gf instance, then see NotLicenced
                    // and update the toolbar flags from it.
                    licencingStatus.OnNext(ViewModel.LicencingStatus.NotLicenced);
                    settingsViewModel.DeactivateError.OnNext("");
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else {
                    // Only the Unknown failure case maps to "Deactivation Error"; every other
                    // failure case is reported as "Network Error". The licence and licence status
                    // are left as they were on failure.
                    ViewModel.DeactivationFailure e = result.ErrorValue; string msg = (e.Tag == ViewModel.DeactivationFailure.Tags.Unknown) ? "Deactivation Error" : "Network Error";
                    settingsViewModel.DeactivateError.OnNext(msg);
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
            }    }

    /// <summary>
    /// Body of the async that gj builds: given the async context it runs the deactivation
    /// computation, then hands its result to the binder.
    /// </summary>
    [Serializable]
    internal sealed class gi : FSharpFunc<
        AsyncActivation<
        Unit>, AsyncReturn>
    {
        /// <summary>
        /// The deactivation computation returned by the activator.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<FSharpResult<
            Unit, ViewModel.DeactivationFailure>> computation;
        /// <summary>
        /// Receives the computation's Result; gj always supplies a gh here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<FSharpResult<
            Unit, ViewModel.DeactivationFailure>, FSharpAsync<
            Unit>> binder;
        [DebuggerNonUserCode]
        internal gi(FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> computation, FSharpFunc<FSharpResult<Unit, ViewModel.DeactivationFailure>, FSharpAsync<Unit>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        /// <summary>
        /// Bind chains the two inside the same activation context, so cancellation and exceptions
        /// flow through the async machinery rather than being caught here.
        /// </summary>
        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
        {
            return AsyncPrimitives.Bind<Unit, FSharpResult<Unit, ViewModel.DeactivationFailure>>(ctxt, this.computation, this.binder);
        }
    }

    /// <summary>
    /// Builds the deactivation async: it marks the state as Deactivating, obtains the activator's
    /// computation and wraps it with gi and gh.
    /// </summary>
    [Serializable]
    internal sealed class gj<Key> : FSharpFunc<
        Unit, FSharpAsync<
        Unit>>
    {
        public ViewModel.SettingsViewModel<Key> settingsViewModel;
        public BehaviorSubject<ViewModel.LicencingStatus> licencingStatus;
        public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
        public Licensing.Activator activator;
        [DebuggerNonUserCode]
        internal gj(ViewModel.SettingsViewModel<Key> settingsViewModel, BehaviorSubject<ViewModel.LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, Licensing.Activator activator)
        {
            this.settingsViewModel = settingsViewModel;
            this.licencingStatus = licencingStatus;
            this.currentLicence = currentLicence;
            this.activator = activator;
        }

        /// <summary>
        /// Because gk wraps this in Delay, this body runs only when the async starts, not when gk
        /// is invoked.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Deactivating is published before the attempt, and gh later resets it to Idle, so a
            // view bound to DeactivationState sees the whole attempt.
            settingsViewModel.DeactivationState.OnNext(ViewModel.DeactivationState.Deactivating);
            // attemptDeactivation takes unit (null) and returns an async whose Result gh
            // interprets.
            FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> computation = this.activator.attemptDeactivation.Invoke(null);
            return AsyncPrimitives.MakeAsync<Unit>(new Intialise.gi(computation, new Intialise.gh<Key>(settingsViewModel, licencingStatus, currentLicence)));
        }
    }

    /// <summary>
    /// Synchronous entry point for deactivation: calling it starts the whole async chain and
    /// returns at once.
    /// </summary>
    [Serializable]
    internal sealed class gk<Key> : FSharpFunc<
        Unit, Unit>
    {
        public ViewModel.SettingsViewModel<Key> settingsViewModel;
        public BehaviorSubject<ViewModel.LicencingStatus> licencingStatus;
        public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
        public Licensing.Activator activator;
        [DebuggerNonUserCode]
        internal gk(ViewModel.SettingsViewModel<Key> settingsViewModel, BehaviorSubject<ViewModel.LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, Licensing.Activator activator)
        {
            this.settingsViewModel = settingsViewModel;
            this.licencingStatus = licencingStatus;
            this.currentLicence = currentLicence;
            this.activator = activator;
        }

        /// <summary>
        /// Returns immediately; all deactivation work, and the state updates it causes, happen
        /// later on the async.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            // FSharpAsync.Start runs the delayed computation on the thread pool; the null argument
            // is an absent cancellation token, so the default one is used. Nothing awaits the
            // result here.
            Microsoft.FSharp.Control.FSharpAsync.Start(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Intialise.gj<Key>(settingsViewModel, licencingStatus, currentLicence, activator)), null);
            return null;
        }
    }

    /// <summary>
    /// Runs when the tool quits: logs the quit event, then hands each current window its own hide
    /// through its dispatch.
    /// </summary>
    [Serializable]
    internal sealed class HideInkWindowsOnQuit<Key, NativeBitmapImage> : FSharpFunc<
        Unit, Unit>
    {
        /// <summary>
        /// The logging fields go to WriteLog; only currentInkWindows is used for the windows
        /// themselves.
        /// </summary>
        public Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars;
        public TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>,string,Guid,bool>,Unit>,FSharpFunc<Unit,FSharpAsync<Unit>>> logger;
        public Settings.EPSettings<Key> initalSettings;
        public Guid sessionId;
        public FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows;
        [DebuggerNonUserCode]
        internal HideInkWindowsOnQuit(Intialise.IntialiseEpicPenParams<Key,NativeBitmapImage> pars, TelemetryLoggerRecord<FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType,string,FSharpMap<string,object>,string,Guid,bool>,Unit>,FSharpFunc<Unit,FSharpAsync<Unit>>> logger, Settings.EPSettings<Key> initalSettings, Guid sessionId, FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows)
        {
            this.pars = pars;
            this.logger = logger;
            this.initalSettings = initalSettings;
            this.sessionId = sessionId;
            this.currentInkWindows = currentInkWindows;
        }

        /// <summary>
        /// With an empty window list only the log line is written.
        /// </summary>
        public override Unit Invoke(Unit _arg8)
            {
                // Logged before any window is touched, so the entry is recorded even if a dispatch
                // throws.
                Intialise.WriteLog(pars, logger, initalSettings, sessionId,"Epic Pen Quitting");
                
                //get ink windows array
                FSharpList<InkWindow.InkWindowInfo> origiInkWindows0 = currentInkWindows.contents;

                FSharpList<InkWindow.InkWindowInfo> _origiInkWindows0 = origiInkWindows0;
                FSharpList<InkWindow.InkWindowInfo> l0 = _origiInkWindows0.TailOrNull;
                while (l0 != null) {
                    InkWindow.InkWindowInfo matchValue = _origiInkWindows0.HeadOrDefault;
                    // Each window is sent its own hide value through its own dispatch, mirroring
                    // how the load handler sends CloseInkWindow, so every window handles its hide
                    // itself.
                    matchValue.dispatch.Invoke(matchValue.hide);
                    _origiInkWindows0 = l0;
                    l0 = _origiInkWindows0.TailOrNull;
                }
                return null;
            }    }
}
}

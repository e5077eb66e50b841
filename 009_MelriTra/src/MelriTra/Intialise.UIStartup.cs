/*
 * Builds the shutdown sequence as chains of F# async steps. Each step is a small function object
 * that captures the values it needs and creates the next step when it is invoked. The delayed path
 * starts at DelayedSaveSettingsAndQuit: it pauses 20 ms, switches onto a SynchronizationContext,
 * runs the async returned by Intialise.vd, then emits on toolbarViewModel.Quitting and calls
 * Environment.Exit(0). The direct path starts at SaveSettingsAndQuit and skips the pause and the
 * switch. Each Bind* class joins one step to the next with AsyncPrimitives.Bind, and the same
 * FSharpRef cells and subject are handed along unchanged, so every step shares one set of mutable
 * state with the code that built the chain.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static Settings;
using System;
using System.Reactive.Subjects;
using System.Threading;
using static ViewModel;
namespace MelriTra {
    public static partial class Intialise {
        /// <summary>
        /// A unit -&gt; unit callback that runs the vm function of the value in pars.RallaTraInfo, if there
        /// is one, and otherwise does nothing.
        /// </summary>
        [Serializable]
        internal sealed class ShowRallaTraWindow<Key, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<
                                                               Microsoft.FSharp.Core.Unit,
                                                               Microsoft.FSharp.Core.Unit> {
            /// <summary>
            /// RallaTraInfo is read from this object on each call rather than copied in the
            /// constructor, so the option seen is whatever pars holds at call time.
            /// </summary>
            public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            /// <summary>
            /// DebuggerNonUserCode makes debuggers treat the constructor as non-user code, so
            /// stepping passes over it.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode]
            internal ShowRallaTraWindow(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars) {
                this.pars = pars;
            }

            /// <summary>
            /// Takes and returns F# unit; in .NET that value is represented as null, which is why
            /// null is passed and returned below.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
                var rallaTraOption = pars.RallaTraInfo;

                // F# represents None as null, so this is the None check; casting to object makes
                // it a plain reference comparison with no operator overload involved.
                if ((object)rallaTraOption != null) {
                    var rallaTraInfo = rallaTraOption.Value;

                    // The unit result of show becomes this callback's result; there is no catch,
                    // so an exception from show propagates to the caller.
                    return rallaTraInfo.show.Invoke((Microsoft.FSharp.Core.Unit)null);
                }

                // None case: nothing is shown and unit (null) is returned.
                return null;
            }
        }

        /// <summary>
        /// Final step of the delayed path, used as the binder in BindSaveSettings and called only
        /// when the save async has completed.
        /// </summary>
        [global::System.Serializable]
        internal sealed class QuitAfterSaveSettings : FSharpFunc<Unit, FSharpAsync<Unit>> {
            /// <summary>
            /// Only the Quitting subject of this view model is used here.
            /// </summary>
            public ToolsViewModel toolbarViewModel;

            [System.Diagnostics.DebuggerNonUserCode]
            internal QuitAfterSaveSettings(ToolsViewModel toolbarViewModel) {
                this.toolbarViewModel = toolbarViewModel;
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg29) {
                // Emitted before Environment.Exit so that Quitting subscribers are notified while
                // the process still runs; after Exit nothing would be sent. The null argument is
                // F# unit.
                toolbarViewModel.Quitting.OnNext(null);
                // Exit code 0; Environment.Exit terminates the process, so control does not come
                // back from this call.
                Environment.Exit(0);

                // An empty completed async that only satisfies the FSharpAsync<Unit> return type;
                // Exit ends the process before it would be used.
                return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Async body joining the settings save to the quit step. MakeAsync wraps it, so nothing runs
        /// until the resulting async is started.
        /// </summary>
        [Serializable]
        internal sealed class BindSaveSettings : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>,
                                                  global::Microsoft.FSharp.Control.AsyncReturn> {
            /// <summary>
            /// The async run first; in this class it is the one returned by Intialise.vd.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            /// <summary>
            /// Called with the unit result of computation; here it is a QuitAfterSaveSettings.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [System.Diagnostics.DebuggerNonUserCode]
            internal BindSaveSettings(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Receives the activation (continuations and cancellation) from the async runtime when
            /// the MakeAsync wrapper is started.
            /// </summary>
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(
                global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
                // Bind runs computation to completion and only then calls binder. If
                // saveSettingsAsync throws or is cancelled, binder is skipped. Quitting and
                // Environment.Exit therefore happen only after a normal finish.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit,
                    global::Microsoft.FSharp.Core.Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Third step of the delayed path, reached after the switch onto the target context; it
        /// creates the async from Intialise.vd with the captured values and chains
        /// QuitAfterSaveSettings after it.
        /// </summary>
        [Serializable]
        internal sealed class SaveSettingsOnContext<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
            /// <summary>
            /// DebuggerBrowsable Never hides these captured fields from debugger variable windows;
            /// they remain ordinary public fields.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ToolsViewModel toolbarViewModel;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsViewModel<Key> settingsViewModel;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Lang systemLang;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string telemetryAnonymousDeviceIdSalt;

            /// <summary>
            /// FSharpRef is a mutable reference cell, and the same cell instance is passed through
            /// every step into Intialise.vd, so a write to its contents is seen by every holder.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> trialExpiredUIShown;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;

            /// <summary>
            /// The subject object itself is passed on, not a snapshot of its current value.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public BehaviorSubject<double> toolbarUIScale;

            [System.Diagnostics.DebuggerNonUserCode]
            internal SaveSettingsOnContext(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
                        ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, Lang systemLang,
                        string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate,
                        FSharpRef<bool> trialExpiredUIShown, FSharpRef<FSharpOption<LicenceSettings>> currentLicence,
                        BehaviorSubject<double> toolbarUIScale) {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.systemLang = systemLang;
                this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
                this.trialExpirationDate = trialExpirationDate;
                this.trialExpiredUIShown = trialExpiredUIShown;
                this.currentLicence = currentLicence;
                this.toolbarUIScale = toolbarUIScale;
            }

            /// <summary>
            /// Bind calls this from the continuation that follows the context switch, so the save
            /// async is created, and begins, on the target context.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg28) {
                FSharpAsync<Unit> saveSettingsAsync = Intialise.vd(pars, toolbarViewModel, settingsViewModel, systemLang,
                    telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence,
                    toolbarUIScale, null);

                // Created here but invoked only by Bind once the settings save completes.
                var binder = new QuitAfterSaveSettings(toolbarViewModel);

                // The returned async is run by the surrounding Bind as soon as this call returns,
                // so the save follows the switch with no other step in between.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(
                    new BindSaveSettings(saveSettingsAsync, binder));
            }
        }

        /// <summary>
        /// Async body joining the context switch to the settings save. Every later step, including the
        /// shutdown, starts on the target context.
        /// </summary>
        [Serializable]
        internal sealed class BindSwitchToContext : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>,
                                                  global::Microsoft.FSharp.Control.AsyncReturn> {
            /// <summary>
            /// The SwitchToContext async; it completes when the target context runs the
            /// continuation posted to it.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            /// <summary>
            /// A SaveSettingsOnContext, called once the switch has finished.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [System.Diagnostics.DebuggerNonUserCode]
            internal BindSwitchToContext(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// If the switch is cancelled or faults, Bind does not call binder, so no save, no
            /// Quitting signal and no exit follow.
            /// </summary>
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(
                global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit,
                    global::Microsoft.FSharp.Core.Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Second step of the delayed path. It moves onto context and only then creates the save
        /// step, so the settings save cannot begin before the switch.
        /// </summary>
        [Serializable]
        internal sealed class SwitchToContextThenSaveSettings<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
            /// <summary>
            /// Holds the same nine values as SaveSettingsOnContext plus context; all of them are
            /// passed on untouched.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ToolsViewModel toolbarViewModel;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsViewModel<Key> settingsViewModel;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Lang systemLang;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string telemetryAnonymousDeviceIdSalt;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> trialExpiredUIShown;

            /// <summary>
            /// Target of the switch. Only DelayedSaveSettingsAndQuit and this class carry it;
            /// SaveSettingsOnContext has no such field because it already runs on the context by
            /// then.
            /// </summary>
            public SynchronizationContext context;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public BehaviorSubject<double> toolbarUIScale;

            [System.Diagnostics.DebuggerNonUserCode]
            internal SwitchToContextThenSaveSettings(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
                        ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, Lang systemLang,
                        string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate,
                        FSharpRef<bool> trialExpiredUIShown, SynchronizationContext context,
                        FSharpRef<FSharpOption<LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale) {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.systemLang = systemLang;
                this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
                this.trialExpirationDate = trialExpirationDate;
                this.trialExpiredUIShown = trialExpiredUIShown;
                this.context = context;
                this.currentLicence = currentLicence;
                this.toolbarUIScale = toolbarUIScale;
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg27) {
                // If context is null, F# Async.SwitchToContext continues on the thread pool, and
                // the settings would then be saved off the UI thread.
                FSharpAsync<Unit> fsAsync = FSharpAsync.SwitchToContext(context);

                // Built before the switch runs, but it only stores references, so creating it here
                // does not move the save ahead of the switch.
                var binder =
                    new SaveSettingsOnContext<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang,
                                                    telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown,
                                                    currentLicence, toolbarUIScale);

                // MakeAsync defers both the switch and the save until the Bind in BindSleep starts
                // this async after the pause.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(new BindSwitchToContext(fsAsync, binder));
            }
        }

        /// <summary>
        /// Async body joining the 20 ms sleep to SwitchToContextThenSaveSettings; the switch step
        /// is created and run only after the sleep completes.
        /// </summary>
        [Serializable]
        internal sealed class BindSleep : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>,
                                                  global::Microsoft.FSharp.Control.AsyncReturn> {
            /// <summary>
            /// The Async.Sleep(20) value; cancellation during the wait ends the chain before any
            /// switch, save or exit.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            /// <summary>
            /// A SwitchToContextThenSaveSettings carrying context and the nine values for the save.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [System.Diagnostics.DebuggerNonUserCode]
            internal BindSleep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(
                global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
                // Same Bind rule as the other joins: binder runs only after a normal finish of
                // computation.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit,
                    global::Microsoft.FSharp.Core.Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry of the delayed path: sleep 20 ms, switch to context, save the settings, signal
        /// Quitting, exit the process. Each step receives the captured values unchanged and builds
        /// the next.
        /// </summary>
        [Serializable]
        internal sealed class DelayedSaveSettingsAndQuit<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
            /// <summary>
            /// The ten captured values come from the code that creates this step and pass unchanged
            /// through every later step.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ToolsViewModel toolbarViewModel;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsViewModel<Key> settingsViewModel;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Lang systemLang;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string telemetryAnonymousDeviceIdSalt;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> trialExpiredUIShown;

            /// <summary>
            /// Passed down to SwitchToContextThenSaveSettings, where it becomes the target of
            /// Async.SwitchToContext.
            /// </summary>
            public SynchronizationContext context;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public BehaviorSubject<double> toolbarUIScale;

            [System.Diagnostics.DebuggerNonUserCode]
            internal DelayedSaveSettingsAndQuit(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
                        ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, Lang systemLang,
                        string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate,
                        FSharpRef<bool> trialExpiredUIShown, SynchronizationContext context,
                        FSharpRef<FSharpOption<LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale) {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.systemLang = systemLang;
                this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
                this.trialExpirationDate = trialExpirationDate;
                this.trialExpiredUIShown = trialExpiredUIShown;
                this.context = context;
                this.currentLicence = currentLicence;
                this.toolbarUIScale = toolbarUIScale;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar) {
                // Pause for 20 ms first. The sleep comes before the switch so that the save step
                // lands on context wherever Async.Sleep resumes. Swapping the two steps would let
                // the settings save start on whatever thread the timer resumed on.
                FSharpAsync<Unit> fsAsync = FSharpAsync.Sleep(20);

                // Example: if the async starts at time 0, this binder runs no earlier than about
                // 20 ms later, and the save is then created only after context has processed the
                // posted continuation.
                var binder =
                    new SwitchToContextThenSaveSettings<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang,
                                                    telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown,
                                                    context, currentLicence, toolbarUIScale);

                // Invoke returns at once with an unstarted async; the 20 ms pause begins only when
                // that async is run.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(new BindSleep(fsAsync, binder));
            }
        }

        /// <summary>
        /// Shutdown for the direct path. It is reached only after the direct settings save completes
        /// normally and behaves the same as QuitAfterSaveSettings.
        /// </summary>
        [Serializable]
        internal sealed class QuitAfterDirectSaveSettings : FSharpFunc<Unit, FSharpAsync<Unit>> {
            /// <summary>
            /// Only its Quitting subject is used.
            /// </summary>
            public ToolsViewModel toolbarViewModel;

            [System.Diagnostics.DebuggerNonUserCode]
            internal QuitAfterDirectSaveSettings(ToolsViewModel toolbarViewModel) {
                this.toolbarViewModel = toolbarViewModel;
            }

            /// <summary>
            /// Called by Bind with the unit result of the direct save async.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg30) {
                // Same order as QuitAfterSaveSettings: notify Quitting first, then end the process
                // with code 0.
                toolbarViewModel.Quitting.OnNext(null);
                Environment.Exit(0);

                // Zero only fills the return type; the process has ended before it matters.
                return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Async body joining the direct settings save to its shutdown step.
        /// </summary>
        [Serializable]
        internal sealed class BindDirectSaveSettings : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>,
                                                  global::Microsoft.FSharp.Control.AsyncReturn> {
            /// <summary>
            /// The async returned by Intialise.vd in SaveSettingsAndQuit.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            /// <summary>
            /// A QuitAfterDirectSaveSettings.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [System.Diagnostics.DebuggerNonUserCode]
            internal BindDirectSaveSettings(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Bind passes this activation on, so the caller's cancellation reaches both the direct
            /// save and the quit step.
            /// </summary>
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(
                global::Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit,
                    global::Microsoft.FSharp.Core.Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Direct path: save the settings, then signal Quitting and exit. It takes the same captured
        /// values as the delayed path, minus context.
        /// </summary>
        [Serializable]
        internal sealed class SaveSettingsAndQuit<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
            /// <summary>
            /// Unlike the delayed-path fields, these carry no DebuggerBrowsable attribute and so
            /// appear in debugger views.
            /// </summary>
            public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ToolsViewModel toolbarViewModel;

            public SettingsViewModel<Key> settingsViewModel;

            public Lang systemLang;

            public string telemetryAnonymousDeviceIdSalt;

            /// <summary>
            /// The same shared reference cells as in the delayed path; Intialise.vd receives them
            /// without copying their contents.
            /// </summary>
            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

            public FSharpRef<bool> trialExpiredUIShown;

            public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;

            public BehaviorSubject<double> toolbarUIScale;

            [System.Diagnostics.DebuggerNonUserCode]
            internal SaveSettingsAndQuit(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
                        ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, Lang systemLang,
                        string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate,
                        FSharpRef<bool> trialExpiredUIShown, FSharpRef<FSharpOption<LicenceSettings>> currentLicence,
                        BehaviorSubject<double> toolbarUIScale) {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.systemLang = systemLang;
                this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
                this.trialExpirationDate = trialExpirationDate;
                this.trialExpiredUIShown = trialExpiredUIShown;
                this.currentLicence = currentLicence;
                this.toolbarUIScale = toolbarUIScale;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar) {
                // This has no pause and no context switch, so the settings save begins on whichever
                // thread starts this async.
                FSharpAsync<Unit> saveSettingsAsync = Intialise.vd(pars, toolbarViewModel, settingsViewModel, systemLang,
                        telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null);

                // Only the view model is needed for the quit step; the other captured values go
                // solely into the save async.
                var binder = new QuitAfterDirectSaveSettings(toolbarViewModel);

                // An exception or cancellation in saveSettingsAsync stops the chain here, so the
                // process is not exited by this path.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(new BindDirectSaveSettings(saveSettingsAsync, binder));
            }
        }

        [Serializable]
        internal sealed partial class SaveSettingsAndQuitSynchronously<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
            /// <summary>
            /// Holds the same nine values as SaveSettingsAndQuit and no context; its function type
            /// returns Unit directly instead of an FSharpAsync.
            /// </summary>
            public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ToolsViewModel toolbarViewModel;

            public SettingsViewModel<Key> settingsViewModel;

            public Lang systemLang;

            public string telemetryAnonymousDeviceIdSalt;

            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

            public FSharpRef<bool> trialExpiredUIShown;

            /// <summary>
            /// Kept as the shared cell object, as in the async steps, so its contents stay linked
            /// to every other holder.
            /// </summary>
            public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;

            /// <summary>
            /// The subject object is stored itself, not its current scale value.
            /// </summary>
            public BehaviorSubject<double> toolbarUIScale;
        }
    }
}

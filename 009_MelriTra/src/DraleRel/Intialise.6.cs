/*
 * Builds the licence activation flow as chained F# async continuation objects, plus two observers
 * that start the async returned by oo. CheckActivationCode asks the activator's ug function for an
 * async over a six-part code, and BindActivationFunc passes its result into
 * HandleActivationResult. That handler updates the shared currentLicence ref cell and pushes a
 * status to licencingStatus. It then chains a no-op step, the oo async and a final step that
 * returns the unchanged activation result. State moves only through the captured fields and the
 * shared ref cell and subject, and the chained steps run only once the outer async is started.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Settings;
using System.Reactive.Subjects;
using ViewModel;

namespace DraleRel {


public static partial class Intialise {

     // Re-runs the initialisation whenever the observed source fires
     internal sealed partial class RestartOnNotificationObserver<Key> : IObserver<object> {

        /// <summary>
        /// The notified object is ignored. Each notification builds a new async through oo from the
        /// observer's captured values and starts it.
        /// </summary>
        void IObserver<object>.OnNext(object o) {
            FSharpAsync<Unit> restart = oo<Key>(pars,toolbarViewModel,systemLang,settingsViewModel,currentLicence,toolbarUIScale,null);

            // FSharpAsync.Start does not wait, so OnNext returns before the started async
            // finishes. The null argument is F# None, so no cancellation token is passed and the
            // default one applies.
            FSharpAsync.Start(restart, null) ;
        }

        /// <summary>
        /// Errors from the source are dropped; the observer keeps no state to clear.
        /// </summary>
        void IObserver<object>.OnError(Exception e) {
        }

        /// <summary>
        /// Completion is ignored as well, and any async already started keeps running.
        /// </summary>
        void IObserver<object>.OnCompleted() {
        }
     }

     // Re-runs the initialisation whenever the cooldown resets
     internal sealed class RestartOnResetObserver<Key> : IObserver<bool> {

        /// <summary>
        /// These fields have no constructor and are passed straight to oo, so they must all be
        /// assigned before the first OnNext arrives.
        /// </summary>
        public IntialiseEpicPenParams<Key> pars;
        public ToolsViewModel toolbarViewModel;
        public Lang systemLang;
        public SettingsViewModel<Key> settingsViewModel;
        public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;
        public BehaviorSubject<double> toolbarUIScale;

        /// <summary>
        /// The bool value is never inspected, so both true and false start a new run.
        /// </summary>
        void IObserver<bool>.OnNext(bool o) {
            FSharpAsync<Unit> restart = oo<Key>(pars,toolbarViewModel,systemLang,settingsViewModel,currentLicence,toolbarUIScale,null);

            // This is the same fire-and-forget start as in the notification observer, with no
            // cancellation token passed.
            FSharpAsync.Start(restart, null) ;
        }

        void IObserver<bool>.OnError(Exception e) {
        }

        void IObserver<bool>.OnCompleted() {
        }
     }

     // Completes the async with the given activation result
     internal sealed class ReturnResultFunc : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {

        public ActivationResult result;

        internal ReturnResultFunc(ActivationResult result) {
            this.result = result;
        }

        /// <summary>
        /// Calls the success continuation with the stored result, so this step completes without
        /// any further async work.
        /// </summary>
        public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
            return ctxt.OnSuccess(result);
        }
     }

     // Builds an async which just returns the given activation result
     internal sealed class ReturnResultDelay : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {

        public ActivationResult result;

        internal ReturnResultDelay(ActivationResult result) {
            this.result = result;
        }

        /// <summary>
        /// A fresh async is built on each call. It serves as the binder after the oo async, where
        /// that async's Unit result is discarded.
        /// </summary>
        public override FSharpAsync<ActivationResult> Invoke(Unit unitVar) {
            return AsyncPrimitives.MakeAsync<ActivationResult>(new ReturnResultFunc(result));
        }
     }

     // Runs the restart computation, then continues with the binder
     internal sealed class RestartThenReturnFunc : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {

        public FSharpAsync<Unit> computation;
        public FSharpFunc<Unit, FSharpAsync<ActivationResult>> binder;

        internal RestartThenReturnFunc(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<ActivationResult>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
            // Bind runs computation under ctxt and, once it yields Unit, calls binder and
            // continues with the async it returns. An exception or cancellation in computation
            // goes to ctxt's other continuations, so the binder is not called.
            return AsyncPrimitives.Bind<ActivationResult, Unit>(ctxt, computation, binder);
        }
     }

     // Starts the initialisation again and afterwards hands back the activation result
     internal sealed class RestartAndReturnResult<Key> : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {

        public IntialiseEpicPenParams<Key> pars;
        public ToolsViewModel toolbarViewModel;
        public Lang systemLang;
        public SettingsViewModel<Key> settingsViewModel;
        public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;
        public BehaviorSubject<double> toolbarUIScale;
        public ActivationResult result;

        internal RestartAndReturnResult(IntialiseEpicPenParams<Key> pars, ToolsViewModel toolbarViewModel, Lang systemLang, SettingsViewModel<Key> settingsViewModel, FSharpRef<FSharpOption<LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale, ActivationResult result) {
            this.pars = pars;
            this.toolbarViewModel = toolbarViewModel;
            this.systemLang = systemLang;
            this.settingsViewModel = settingsViewModel;
            this.currentLicence = currentLicence;
            this.toolbarUIScale = toolbarUIScale;
            this.result = result;
        }

        /// <summary>
        /// This runs only when the delayed step is reached, after the licence and status updates in
        /// HandleActivationResult, so oo is not called while that handler's Invoke runs.
        /// </summary>
        public override FSharpAsync<ActivationResult> Invoke(Unit unitVar) {
            FSharpAsync<Unit> restart = oo<Key>(pars,toolbarViewModel,systemLang,settingsViewModel,currentLicence,toolbarUIScale,null);
            FSharpFunc<Unit, FSharpAsync<ActivationResult>> thenReturn = new ReturnResultDelay(result);

            // Example: for result Failure(InvalidCode) the async runs the oo async first and then
            // completes with Failure(InvalidCode), so callers see the activation result unchanged.
            return AsyncPrimitives.MakeAsync<ActivationResult>(new RestartThenReturnFunc(restart, thenReturn));
        }
     }

     // Hands back an already built computation
     internal sealed class ReturnComputationFunc : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {

        public FSharpAsync<ActivationResult> computation2;

        internal ReturnComputationFunc(FSharpAsync<ActivationResult> computation2) {
            this.computation2 = computation2;
        }

        /// <summary>
        /// The Unit argument is ignored, and the same stored async is returned on every call
        /// without being rebuilt.
        /// </summary>
        public override FSharpAsync<ActivationResult> Invoke(Unit unitVar) {
            return computation2;
        }
     }

     // Runs the licencing status update, then continues with the next part
     internal sealed class StatusThenRestartFunc : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {

        public FSharpAsync<Unit> computation1;
        public FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2;

        internal StatusThenRestartFunc(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2) {
            this.computation1 = computation1;
            this.part2 = part2;
        }

        public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
            // computation1's Unit result is bound to part2. In HandleActivationResult computation1
            // is a no-op, so control passes straight into the delayed restart step.
            return AsyncPrimitives.Bind<ActivationResult, Unit>(ctxt, computation1, part2);
        }
     }

     // Checks the response of the activation and updates the licence accordingly
     internal sealed class HandleActivationResult<Key> : FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> {

        public IntialiseEpicPenParams<Key> pars;
        public ToolsViewModel toolbarViewModel;
        public Lang systemLang;
        public SettingsViewModel<Key> settingsViewModel;
        public BehaviorSubject<LicencingStatus> licencingStatus;
        public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;
        public BehaviorSubject<double> toolbarUIScale;
        public Tuple<UInt16,UInt16,UInt16,UInt16,UInt16,UInt16> activationCode;

        internal HandleActivationResult(IntialiseEpicPenParams<Key> pars, ToolsViewModel toolbarViewModel, Lang systemLang, SettingsViewModel<Key> settingsViewModel, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale, Tuple<UInt16,UInt16,UInt16,UInt16,UInt16,UInt16> activationCode) {
            this.pars = pars;
            this.toolbarViewModel = toolbarViewModel;
            this.systemLang = systemLang;
            this.settingsViewModel = settingsViewModel;
            this.licencingStatus = licencingStatus;
            this.currentLicence = currentLicence;
            this.toolbarUIScale = toolbarUIScale;
            this.activationCode = activationCode;
        }

        public override FSharpAsync<ActivationResult> Invoke(ActivationResult _arg10) {

            // Any result that is not a Failure is treated as a Success by the cast in the else
            // branch.
            if (_arg10 is ActivationResult.Failure failure) {

                ActivationFailure reason = failure.Item;

                // InvalidCode and LicenceRevoked clear the stored licence and report NotLicenced.
                // Any other reason is only traced, leaving the licence and status as they were.
                switch (reason.Tag) {
                    case ActivationFailure.Tags.InvalidCode:
                    case ActivationFailure.Tags.LicenceRevoked:
                        // Null stores F# None in the shared ref cell. The same cell is passed on
                        // to the oo call below, so any read of it there sees None.
                        currentLicence.contents = null;
                        licencingStatus.OnNext(LicencingStatus.NotLicenced) ;
                        break;
                    default:
                        Trace.TraceInformation("activation fail: " + reason.ToString()) ;
                        break;
                }

            } else {

                var licencingInfo = ((ActivationResult.Success)_arg10).Item;

                // The new licence pairs the code that was sent with the returned info and wraps
                // the info's signature in Some.
                var newLicence = new LicenceSettings(activationCode, licencingInfo, FSharpOption<string>.Some(licencingInfo.signature));

                //Write the new licence to memory
                currentLicence.contents = FSharpOption<LicenceSettings>.Some(newLicence);

                // The status is pushed after the ref cell is written, so subscribers reacting to
                // NewLicenced find the new licence already in currentLicence.
                licencingStatus.OnNext(LicencingStatus.NewLicenced(licencingInfo)) ;
            }

            // Zero is an async that completes with Unit and does nothing; it forms the first step
            // of the chain.
            FSharpAsync<Unit> statusUpdated = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();

            // Delay defers building the oo async until this step is reached. The original _arg10
            // is carried along so that the final result equals the activation result.
            var computation2 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ActivationResult>(new RestartAndReturnResult<Key>(pars, toolbarViewModel, systemLang, settingsViewModel, currentLicence, toolbarUIScale, _arg10));
            FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2 = new ReturnComputationFunc(computation2);

            // The order is no-op, then the oo async, then the activation result. Example:
            // Success(info) stores Some(licence) and sends NewLicenced synchronously in this
            // method, and the returned async then runs oo and completes with Success(info).
            return AsyncPrimitives.MakeAsync<ActivationResult>(new StatusThenRestartFunc(statusUpdated, part2));
        }
     }

     // Runs the activation computation, then hands its result to the binder
     internal sealed class BindActivationFunc : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {

        public FSharpAsync<ActivationResult> computation;
        public FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> binder;

        internal BindActivationFunc(FSharpAsync<ActivationResult> computation, FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
            // The binder is called with the value computation produces, and its async decides the
            // overall result.
            return AsyncPrimitives.Bind<ActivationResult, ActivationResult>(ctxt, computation, binder);
        }
     }

     //checking whether activationcode and hardwarekey is correct before action
     internal sealed class CheckActivationCode<Key> : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {

        public IntialiseEpicPenParams<Key> pars;
        public ToolsViewModel toolbarViewModel;
        public Lang systemLang;
        public SettingsViewModel<Key> settingsViewModel;
        public BehaviorSubject<LicencingStatus> licencingStatus;
        public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;
        public Licensing.Activator activator;
        public BehaviorSubject<double> toolbarUIScale;
        public Tuple<UInt16,UInt16,UInt16,UInt16,UInt16,UInt16> activationCode;

        internal CheckActivationCode(IntialiseEpicPenParams<Key> pars, ToolsViewModel toolbarViewModel, Lang systemLang, SettingsViewModel<Key> settingsViewModel, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<LicenceSettings>> currentLicence, Licensing.Activator activator, BehaviorSubject<double> toolbarUIScale, Tuple<UInt16,UInt16,UInt16,UInt16,UInt16,UInt16> activationCode) {
            this.pars = pars;
            this.toolbarViewModel = toolbarViewModel;
            this.systemLang = systemLang;
            this.settingsViewModel = settingsViewModel;
            this.licencingStatus = licencingStatus;
            this.currentLicence = currentLicence;
            this.activator = activator;
            this.toolbarUIScale = toolbarUIScale;
            this.activationCode = activationCode;
        }

        public override FSharpAsync<ActivationResult> Invoke(Unit unitVar) {
            // The async comes from the activator's ug function for this code. Whether any work
            // begins at this call depends on that function.
            FSharpAsync<ActivationResult> activation = activator.ug.Invoke(activationCode);
            // The handler receives the same code tuple, so a successful result can be stored with
            // the code that produced it.
            FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> handleResult = new HandleActivationResult<Key>(pars, toolbarViewModel, systemLang, settingsViewModel, licencingStatus, currentLicence, toolbarUIScale, activationCode);

            // Example: once started, this async produces the activator's result r, runs the
            // handler's updates for r, runs oo, and completes with r.
            return AsyncPrimitives.MakeAsync<ActivationResult>(new BindActivationFunc(activation, handleResult));
        }
     }

     /// <summary>
     /// Holds one handler that takes UnhandledExceptionEventArgs and returns Unit; nothing in this
     /// class sets or calls it.
     /// </summary>
     public class EPExceptionHandler {


        /// <summary>
        /// Starts as null; being internal, it can only be assigned by code in the same assembly.
        /// </summary>
        internal FSharpFunc<System.UnhandledExceptionEventArgs,Unit> handler = null;


     }

}

}

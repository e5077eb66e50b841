/*
 * Builds the asynchronous chain that submits a six-part activation code and reacts to the answer,
 * written as explicit F# closure classes instead of an async expression. SubmitActivationCode
 * delays SubmitActivationCodeBody, which wraps the code in Some, passes it to vf and binds the
 * outcome to a binder that returns it unchanged. ActivateWithCode asks the activator to attempt
 * activation and binds the result to ActivationResultHandler. That handler updates the licence
 * state, then runs ApplyLicenceStep with the same result through ActivationFollowUpBind. Every
 * step holds the same FSharpRef cells and BehaviorSubjects, so a write made by one step is seen by
 * every later step and by subscribers.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static ViewModel;
namespace MelriTra {
  public static partial class Intialise {

    internal sealed partial class ReturnDelayedComputation : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {
      /// <summary>
      /// Ignores the unit argument and returns the computation it was built with, here the delayed
      /// ApplyLicenceStep. As the part2 continuation of ActivationFollowUpBind, it is called only
      /// after the licence update has finished.
      /// </summary>
      public override FSharpAsync<ActivationResult> Invoke(Unit unitVar0) {
        return computation2;
      }
    }

    /// <summary>
    /// Sequences two asyncs. It runs computation1 to completion, discards its unit result, then
    /// calls part2 to get the computation whose ActivationResult becomes the overall result. If
    /// computation1 fails or is cancelled, Bind passes that through ctxt and part2 is never called.
    /// </summary>
    [Serializable]
    internal sealed class ActivationFollowUpBind : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {
      /// <summary>
      /// The licence update chosen by ActivationResultHandler: either a no-op Zero or the chain
      /// that stores the licence.
      /// </summary>
      public FSharpAsync<Unit> computation1;
      public FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2;

      internal ActivationFollowUpBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2) {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
        return AsyncPrimitives.Bind<ActivationResult, Unit>(ctxt, computation1, part2);
      }
    }

    /// <summary>
    /// The binder that receives the outcome of an activation attempt. It holds the surrounding
    /// state so it can update the licence, then hand the same result on to ApplyLicenceStep.
    /// licencingStatus and activationCode are used only in the licence update; the remaining fields
    /// are passed on unchanged.
    /// </summary>
    [Serializable]
    internal sealed class ActivationResultHandler<Key, NativeBitmapImage> : FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public SettingsViewModel<Key> settingsViewModel;
      public AdvertisingViewModel advertisingViewModel;
      public Lang systemLang;
      public string telemetryAnonymousDeviceIdSalt;
      /// <summary>
      /// Reference cells. The handler and the steps it creates hold the same cell, so assigning
      /// contents in one is visible to all of them.
      /// </summary>
      public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
      public FSharpRef<bool> trialExpiredUIShown;
      /// <summary>
      /// A BehaviorSubject keeps its latest value. OnNext pushes the new value to current
      /// subscribers, and later subscribers receive it as soon as they subscribe.
      /// </summary>
      public BehaviorSubject<LicencingStatus> licencingStatus;
      public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
      public BehaviorSubject<double> toolbarUIScale;
      /// <summary>
      /// Passed to StoreLicenceThenApplyTrial on success; not read on the failure path.
      /// </summary>
      public FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode;

      internal ActivationResultHandler(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, AdvertisingViewModel advertisingViewModel, Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale, FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode) {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.settingsViewModel = settingsViewModel;
        this.advertisingViewModel = advertisingViewModel;
        this.systemLang = systemLang;
        this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
        this.trialExpirationDate = trialExpirationDate;
        this.trialExpiredUIShown = trialExpiredUIShown;
        this.licencingStatus = licencingStatus;
        this.currentLicence = currentLicence;
        this.toolbarUIScale = toolbarUIScale;
        this.activationCode = activationCode;
      }

      /// <summary>
      /// First chooses the licence update for this result, then always chains ApplyLicenceStep
      /// after it. The follow-up step therefore runs for both successful and failed activations.
      /// </summary>
      public override FSharpAsync<ActivationResult> Invoke(ActivationResult result) {
        FSharpAsync<Unit> licenceUpdate;
        // A result that is not a Failure is handled as a Success.
        ActivationResult.Failure failure = result as ActivationResult.Failure;
        if (failure == null) {
          ActivationResult.Success success = (ActivationResult.Success)result;
          LicenceInfo licenceInfo = success.Item;
          FSharpOption<RallaTraInfo> rallaTra = pars.RallaTraInfo;
          // In F#, None is represented as null. When RallaTraInfo is present, stopPeer runs
          // synchronously as soon as the handler is invoked, before the returned licence update
          // has even started.
          if (rallaTra != null) {
            rallaTra.Value.stopPeer.Invoke(null);
          }
          // Zero is an async that completes at once with unit. It is paired with the store step in
          // BindLicenceThenTrial.
          FSharpAsync<Unit> rallaTraStep = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
          // Delay means StoreLicenceThenApplyTrial is not invoked when this line runs. It is
          // invoked only when the returned computation is started, and again on each restart.
          FSharpAsync<Unit> storeLicence = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new StoreLicenceThenApplyTrial(trialExpirationDate, licencingStatus, currentLicence, activationCode, licenceInfo));
          FSharpFunc<Unit, FSharpAsync<Unit>> storeLicenceStep = new ContinueWithComputation(storeLicence);
          licenceUpdate = AsyncPrimitives.MakeAsync<Unit>(new BindLicenceThenTrial(rallaTraStep, storeLicenceStep));
        } else {
          ActivationFailure reason = failure.Item;
          // Only failures with tag 2 or 3 drop the licence. Any other failure leaves
          // currentLicence and licencingStatus as they were, and then only the follow-up step
          // runs.
          switch (reason.Tag) {
            case 2:
            case 3:
              // Setting contents to null makes the cell None. This happens before OnNext, so a
              // subscriber that reacts to NotLicenced and reads this cell already finds no
              // licence.
              currentLicence.contents = null;
              licencingStatus.OnNext(LicencingStatus.NotLicenced);
              break;
          }
          // On failure there is nothing to await before the follow-up step.
          licenceUpdate = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }

        // The original result is passed to ApplyLicenceStep unchanged, so that step can tell a
        // success from a failure itself.
        FSharpAsync<ActivationResult> continuation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ActivationResult>(new ApplyLicenceStep<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, advertisingViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, result));
        FSharpFunc<Unit, FSharpAsync<ActivationResult>> continuationStep = new ReturnDelayedComputation(continuation);
        // licenceUpdate runs first, then continuation. The ActivationResult produced by
        // ApplyLicenceStep is what the caller receives.
        return AsyncPrimitives.MakeAsync<ActivationResult>(new ActivationFollowUpBind(licenceUpdate, continuationStep));
      }
    }

    /// <summary>
    /// Runs the activation attempt, then feeds its ActivationResult to the binder
    /// (ActivationResultHandler) within the same async context.
    /// </summary>
    [Serializable]
    internal sealed class ActivationBind : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {
      public FSharpAsync<ActivationResult> computation;
      public FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> binder;

      internal ActivationBind(FSharpAsync<ActivationResult> computation, FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
        return AsyncPrimitives.Bind<ActivationResult, ActivationResult>(ctxt, computation, binder);
      }
    }

    /// <summary>
    /// Body of a delayed async. It starts an activation attempt for the captured code and attaches
    /// the result handler, with the same shared state as ActivationResultHandler plus the
    /// activator.
    /// </summary>
    [Serializable]
    internal sealed class ActivateWithCode<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public SettingsViewModel<Key> settingsViewModel;
      public AdvertisingViewModel advertisingViewModel;
      public Lang systemLang;
      public string telemetryAnonymousDeviceIdSalt;
      public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
      public FSharpRef<bool> trialExpiredUIShown;
      public BehaviorSubject<LicencingStatus> licencingStatus;
      public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
      /// <summary>
      /// Source of attemptActivation, which maps a six-part code to an async ActivationResult.
      /// </summary>
      public Licensing.Activator activator;
      public BehaviorSubject<double> toolbarUIScale;
      public FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode;

      internal ActivateWithCode(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, AdvertisingViewModel advertisingViewModel, Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, Licensing.Activator activator, BehaviorSubject<double> toolbarUIScale, FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode) {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.settingsViewModel = settingsViewModel;
        this.advertisingViewModel = advertisingViewModel;
        this.systemLang = systemLang;
        this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
        this.trialExpirationDate = trialExpirationDate;
        this.trialExpiredUIShown = trialExpiredUIShown;
        this.licencingStatus = licencingStatus;
        this.currentLicence = currentLicence;
        this.activator = activator;
        this.toolbarUIScale = toolbarUIScale;
        this.activationCode = activationCode;
      }

      /// <summary>
      /// activationCode must be Some. Because F# represents None as null, calling Value on None
      /// throws a NullReferenceException. The handler runs only after the attempt's async
      /// completes.
      /// </summary>
      public override FSharpAsync<ActivationResult> Invoke(Unit unitVar) {
        FSharpAsync<ActivationResult> activation = activator.attemptActivation.Invoke(activationCode.Value);
        FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> handler = new ActivationResultHandler<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, advertisingViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, licencingStatus, currentLicence, toolbarUIScale, activationCode);
        return AsyncPrimitives.MakeAsync<ActivationResult>(new ActivationBind(activation, handler));
      }
    }

    /// <summary>
    /// Completes the async at once with the stored result, through the success continuation of
    /// ctxt.
    /// </summary>
    [Serializable]
    internal sealed class ActivationReturn : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {
      public ActivationResult result;

      internal ActivationReturn(ActivationResult result) {
        this.result = result;
      }

      public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
        return AsyncActivation<ActivationResult>.Success(ctxt, result);
      }
    }

    /// <summary>
    /// Stateless, so a single shared Instance is used. It turns a result back into an async that
    /// yields that same value, so binding to it changes nothing: Success x in gives Success x out.
    /// </summary>
    [Serializable]
    internal sealed class ActivationReturnBinder : FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> {
      internal ActivationReturnBinder() {
      }

      public override FSharpAsync<ActivationResult> Invoke(ActivationResult result) {
        return AsyncPrimitives.MakeAsync<ActivationResult>(new ActivationReturn(result));
      }

      internal static readonly ActivationReturnBinder Instance = new ActivationReturnBinder();
    }

    /// <summary>
    /// Same shape as ActivationBind: runs computation, then passes its result to binder.
    /// </summary>
    [Serializable]
    internal sealed class ActivationResultBind : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn> {
      public FSharpAsync<ActivationResult> computation;
      public FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> binder;

      internal ActivationResultBind(FSharpAsync<ActivationResult> computation, FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt) {
        return AsyncPrimitives.Bind<ActivationResult, ActivationResult>(ctxt, computation, binder);
      }
    }

    /// <summary>
    /// Body that runs each time the async returned by SubmitActivationCode is started. It captures
    /// the state and a plain code tuple.
    /// </summary>
    [Serializable]
    internal sealed class SubmitActivationCodeBody<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<ActivationResult>> {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public SettingsViewModel<Key> settingsViewModel;
      public AdvertisingViewModel advertisingViewModel;
      public Lang systemLang;
      public string telemetryAnonymousDeviceIdSalt;
      public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
      public FSharpRef<bool> trialExpiredUIShown;
      public BehaviorSubject<LicencingStatus> licencingStatus;
      public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
      public Licensing.Activator activator;
      public BehaviorSubject<double> toolbarUIScale;
      /// <summary>
      /// Held as a plain tuple; it becomes an option only when wrapped in Some on the call below.
      /// </summary>
      public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode;

      internal SubmitActivationCodeBody(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, AdvertisingViewModel advertisingViewModel, Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, Licensing.Activator activator, BehaviorSubject<double> toolbarUIScale, Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode) {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.settingsViewModel = settingsViewModel;
        this.advertisingViewModel = advertisingViewModel;
        this.systemLang = systemLang;
        this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
        this.trialExpirationDate = trialExpirationDate;
        this.trialExpiredUIShown = trialExpiredUIShown;
        this.licencingStatus = licencingStatus;
        this.currentLicence = currentLicence;
        this.activator = activator;
        this.toolbarUIScale = toolbarUIScale;
        this.activationCode = activationCode;
      }

      public override FSharpAsync<ActivationResult> Invoke(Unit unitVar) {
        // Some guarantees a non-null option for whatever reads the code later.
        FSharpAsync<ActivationResult> activation = vf<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, advertisingViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, licencingStatus, currentLicence, activator, toolbarUIScale, FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>>.Some(activationCode));
        FSharpFunc<ActivationResult, FSharpAsync<ActivationResult>> returnResult = ActivationReturnBinder.Instance;
        // Binding vf's result to the pass-through binder returns that result unchanged.
        return AsyncPrimitives.MakeAsync<ActivationResult>(new ActivationResultBind(activation, returnResult));
      }
    }

    /// <summary>
    /// Entry function from a six-part code to an async ActivationResult. Each call captures the
    /// code in a fresh body closure and does no work itself.
    /// </summary>
    [Serializable]
    internal sealed class SubmitActivationCode<Key, NativeBitmapImage> : FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>> {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public SettingsViewModel<Key> settingsViewModel;
      public AdvertisingViewModel advertisingViewModel;
      public Lang systemLang;
      public string telemetryAnonymousDeviceIdSalt;
      public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
      public FSharpRef<bool> trialExpiredUIShown;
      public BehaviorSubject<LicencingStatus> licencingStatus;
      public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
      public Licensing.Activator activator;
      public BehaviorSubject<double> toolbarUIScale;

      internal SubmitActivationCode(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, AdvertisingViewModel advertisingViewModel, Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, Licensing.Activator activator, BehaviorSubject<double> toolbarUIScale) {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.settingsViewModel = settingsViewModel;
        this.advertisingViewModel = advertisingViewModel;
        this.systemLang = systemLang;
        this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
        this.trialExpirationDate = trialExpirationDate;
        this.trialExpiredUIShown = trialExpiredUIShown;
        this.licencingStatus = licencingStatus;
        this.currentLicence = currentLicence;
        this.activator = activator;
        this.toolbarUIScale = toolbarUIScale;
      }

      public override FSharpAsync<ActivationResult> Invoke(Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode) {
        // Delay re-invokes the body on every start, so running the returned async twice submits
        // the code twice.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ActivationResult>(new SubmitActivationCodeBody<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, advertisingViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, licencingStatus, currentLicence, activator, toolbarUIScale, activationCode));
      }
    }

    /// <summary>
    /// Predicate for the activation command-line switch.
    /// </summary>
    [Serializable]
    internal sealed class IsActivationArgument : FSharpFunc<string, bool> {
      internal IsActivationArgument() {
      }

      public override bool Invoke(string s) {
        // string.Equals(string, string) is an ordinal, case-sensitive comparison. "-a" gives true,
        // while "-A", "-a " and null all give false.
        return string.Equals(s, "-a");
      }

      internal static readonly IsActivationArgument Instance = new IsActivationArgument();
    }

    /// <summary>
    /// A constant predicate that ignores its unit argument; its single shared Instance always
    /// returns true.
    /// </summary>
    [Serializable]
    internal sealed class AlwaysTrue : FSharpFunc<Unit, bool> {
      internal AlwaysTrue() {
      }

      public override bool Invoke(Unit unitVar) {
        return true;
      }

      internal static readonly AlwaysTrue Instance = new AlwaysTrue();
    }

    [Serializable]
    internal sealed partial class jr : FSharpFunc<AsyncActivation<string>, AsyncReturn> {
      public string respStr;
    }
  }
}

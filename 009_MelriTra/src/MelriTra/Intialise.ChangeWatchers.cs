/*
 * Holds closure objects used by the Intialise class: change handlers, two shutdown entry points
 * and a chain of async steps that records licence data. The colour handler and the object, bool
 * and int observers ignore the value they receive. On every call they start the async returned by
 * vd on the thread pool, passing the same nine captured values. One quit closure blocks on the
 * SaveSettingsAndQuit workflow, and the other forwards to StartQuit with a captured
 * SynchronizationContext. The licence chain runs as nested binds: it stores a licence if an
 * activation code exists, then sets the trial expiry date if trial info exists, and only then
 * publishes a Licenced status. The FSharpRef cells are passed by reference, so a write through one
 * closure is seen by every other holder of the same cell.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Reflection;
using System.Threading;
using System.Reactive.Subjects;

namespace MelriTra
{
    public static partial class Intialise
    {
	internal sealed partial class SaveSettingsAndQuitSynchronously<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
	{
	    /// <summary>
	    /// Only stores the captured values. No work starts until Invoke is called.
	    /// </summary>
	    [System.Diagnostics.DebuggerNonUserCode]
	    internal SaveSettingsAndQuitSynchronously(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, ViewModel.Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale)
	    {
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
	    /// Blocks the calling thread until the whole async workflow from SaveSettingsAndQuit
	    /// finishes, so it must not be called from a thread that workflow needs in order to
	    /// progress, such as a UI context it posts back to.
	    /// </summary>
	    public override Unit Invoke(Unit _arg12)
	    {
		// Delay wraps the SaveSettingsAndQuit closure, so its body does not run while the async is
		// being built. It runs only once RunSynchronously starts the workflow on the next line.
		FSharpAsync<Unit> saveAndQuit = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Intialise.SaveSettingsAndQuit<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale));
		// The two nulls mean no timeout and the default cancellation token. The caller therefore
		// waits for as long as the workflow takes, and gets unit back when it ends.
		return FSharpAsync.RunSynchronously<Unit>(saveAndQuit, null, null);
	    }
	}

	/// <summary>
	/// Carries the same captured values as the other closures, plus a SynchronizationContext, and
	/// forwards all of them to StartQuit whenever it is invoked with unit.
	/// </summary>
	[Serializable]
	internal sealed class StartQuitOnContext<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
	{
	    public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

	    public ViewModel.ToolsViewModel toolbarViewModel;

	    public ViewModel.SettingsViewModel<Key> settingsViewModel;

	    public ViewModel.Lang systemLang;

	    public string telemetryAnonymousDeviceIdSalt;

	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public FSharpRef<bool> trialExpiredUIShown;

	    /// <summary>
	    /// Captured when the closure is built rather than when Invoke runs, so StartQuit receives
	    /// the context of the thread that created this object.
	    /// </summary>
	    public SynchronizationContext context;

	    public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

	    public BehaviorSubject<double> toolbarUIScale;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal StartQuitOnContext(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, ViewModel.Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, SynchronizationContext context, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale)
	    {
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

	    /// <summary>
	    /// Passes the captured SynchronizationContext through to StartQuit, unlike the change
	    /// handlers, which start vd with no context. The return value is always null, which is the F#
	    /// representation of unit.
	    /// </summary>
	    public override Unit Invoke(Unit _arg13)
	    {
		Intialise.StartQuit<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, context, currentLicence, toolbarUIScale, null);
		return null;
	    }
	}

	/// <summary>
	/// Plain class rather than an FSharpFunc. Its internal Invoke takes a ViewModel.Color, so it
	/// can be bound to a delegate for colour-change notifications.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	[System.Runtime.CompilerServices.SpecialName]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class ColorChangedHandler<Key, NativeBitmapImage>
	{
	    public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

	    public ViewModel.ToolsViewModel toolbarViewModel;

	    public ViewModel.SettingsViewModel<Key> settingsViewModel;

	    public ViewModel.Lang systemLang;

	    public string telemetryAnonymousDeviceIdSalt;

	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public FSharpRef<bool> trialExpiredUIShown;

	    public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

	    public BehaviorSubject<double> toolbarUIScale;

	    public ColorChangedHandler(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, ViewModel.Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale)
	    {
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
	    /// The colour argument is never read, so any colour change triggers the same work, whatever
	    /// the new value is.
	    /// </summary>
	    internal void Invoke(ViewModel.Color delegateArg0)
	    {
		// The FSharpRef fields are shared cells, not copies. vd receives the cells themselves, so
		// anything it does with them uses their contents at that moment, not at the time this
		// handler was built.
		FSharpAsync<Unit> saveSettings = Intialise.vd<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null);
		// Start queues the async on the thread pool with the default cancellation token and
		// returns at once. Nothing waits for an earlier run to finish, so two runs can overlap
		// when changes arrive close together.
		FSharpAsync.Start(saveSettings, null);
	    }
	}

	/// <summary>
	/// Predicate over reflected methods that matches on name alone. Every overload named Subscribe
	/// matches, whatever its parameters.
	/// </summary>
	[Serializable]
	internal sealed class IsSubscribeMethod : FSharpFunc<MethodInfo, bool>
	{
	    [System.Diagnostics.DebuggerNonUserCode]
	    internal IsSubscribeMethod()
	    {
	    }

	    public override bool Invoke(MethodInfo methodInfo)
	    {
		// string.Equals with no comparison argument is ordinal and case-sensitive. So "subscribe"
		// or "SUBSCRIBE" returns false. A null methodInfo throws before the comparison.
		return string.Equals(methodInfo.Name, "Subscribe");
	    }

	    /// <summary>
	    /// The closure holds no state, so one shared instance serves every caller.
	    /// </summary>
	    internal static readonly Intialise.IsSubscribeMethod Instance = new Intialise.IsSubscribeMethod();
	}

	/// <summary>
	/// Has no constructor that takes the captured values. Its public fields are assigned by whoever
	/// creates it, and any field left unassigned reaches vd as null.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	[System.Runtime.CompilerServices.SpecialName]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class ObjectChangedObserver<Key, NativeBitmapImage> : IObserver<object>
	{
	    public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

	    public ViewModel.ToolsViewModel toolbarViewModel;

	    public ViewModel.SettingsViewModel<Key> settingsViewModel;

	    public ViewModel.Lang systemLang;

	    public string telemetryAnonymousDeviceIdSalt;

	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public FSharpRef<bool> trialExpiredUIShown;

	    public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

	    public BehaviorSubject<double> toolbarUIScale;

	    /// <summary>
	    /// The received object is ignored. Each notification starts a fresh, independent run of
	    /// vd's async on the thread pool.
	    /// </summary>
	    void System.IObserver<System.Object>.OnNext(object o)
	    {
		FSharpAsync<Unit> saveSettings = Intialise.vd<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null);
		FSharpAsync.Start(saveSettings, null);
	    }

	    /// <summary>
	    /// An error from the source is absorbed here with no reaction. Under the Rx contract no
	    /// further OnNext follows, so changes from that source stop triggering vd.
	    /// </summary>
	    void System.IObserver<System.Object>.OnError(Exception e)
	    {
	    }

	    void System.IObserver<System.Object>.OnCompleted()
	    {
	    }
	}

	/// <summary>
	/// Same behaviour as ObjectChangedObserver, typed for bool sources. Its fields must likewise be
	/// set after construction.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	[System.Runtime.CompilerServices.SpecialName]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class BoolChangedObserver<Key, NativeBitmapImage> : IObserver<bool>
	{
	    public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

	    public ViewModel.ToolsViewModel toolbarViewModel;

	    public ViewModel.SettingsViewModel<Key> settingsViewModel;

	    public ViewModel.Lang systemLang;

	    public string telemetryAnonymousDeviceIdSalt;

	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public FSharpRef<bool> trialExpiredUIShown;

	    public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

	    public BehaviorSubject<double> toolbarUIScale;

	    /// <summary>
	    /// The value is ignored, so a change to false triggers vd exactly as a change to true does.
	    /// </summary>
	    void System.IObserver<bool>.OnNext(bool o)
	    {
		FSharpAsync<Unit> saveSettings = Intialise.vd<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null);
		FSharpAsync.Start(saveSettings, null);
	    }

	    void System.IObserver<bool>.OnError(Exception e)
	    {
	    }

	    void System.IObserver<bool>.OnCompleted()
	    {
	    }
	}

	/// <summary>
	/// Same behaviour as the other observers, typed for int sources. Every value, including 0 and
	/// negative numbers, starts a run.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	[System.Runtime.CompilerServices.SpecialName]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class IntChangedObserver<Key, NativeBitmapImage> : IObserver<int>
	{
	    public Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

	    public ViewModel.ToolsViewModel toolbarViewModel;

	    public ViewModel.SettingsViewModel<Key> settingsViewModel;

	    public ViewModel.Lang systemLang;

	    public string telemetryAnonymousDeviceIdSalt;

	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public FSharpRef<bool> trialExpiredUIShown;

	    public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

	    public BehaviorSubject<double> toolbarUIScale;

	    void System.IObserver<int>.OnNext(int o)
	    {
		FSharpAsync<Unit> saveSettings = Intialise.vd<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null);
		FSharpAsync.Start(saveSettings, null);
	    }

	    void System.IObserver<int>.OnError(Exception e)
	    {
	    }

	    void System.IObserver<int>.OnCompleted()
	    {
	    }
	}

	/// <summary>
	/// Final step of the licence chain. It announces the licence only after the earlier steps have
	/// written the shared cells.
	/// </summary>
	[Serializable]
	internal sealed class PublishLicencedStatus : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
	    public BehaviorSubject<ViewModel.LicencingStatus> licencingStatus;

	    public ViewModel.LicenceInfo info;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal PublishLicencedStatus(BehaviorSubject<ViewModel.LicencingStatus> licencingStatus, ViewModel.LicenceInfo info)
	    {
		this.licencingStatus = licencingStatus;
		this.info = info;
	    }

	    public override FSharpAsync<Unit> Invoke(Unit unitVar)
	    {
		// BehaviorSubject.OnNext notifies current subscribers synchronously on this thread. It
		// also keeps the value, so later subscribers receive this Licenced status straight away.
		licencingStatus.OnNext(ViewModel.LicencingStatus.NewLicenced(info));
		// Zero completes immediately with unit, so the chain ends right after the publish.
		return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
	    }
	}

	/// <summary>
	/// Continuation that ignores its unit input and returns the stored async. This makes the
	/// delayed publish the second half of the bind.
	/// </summary>
	[Serializable]
	internal sealed class ThenPublishStatus : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpAsync<Unit> computation2;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal ThenPublishStatus(FSharpAsync<Unit> computation2)
	    {
		this.computation2 = computation2;
	    }

	    public override FSharpAsync<Unit> Invoke(Unit unitVar0)
	    {
		return this.computation2;
	    }
	}

	/// <summary>
	/// Activation function for MakeAsync. When the async runs, it binds computation1 to part2.
	/// </summary>
	[Serializable]
	internal sealed class BindTrialThenPublish : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpAsync<Unit> computation1;

	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal BindTrialThenPublish(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
	    {
		this.computation1 = computation1;
		this.part2 = part2;
	    }

	    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
	    {
		// Bind runs computation1 and passes its unit result to part2, then runs the async that
		// part2 returns. If computation1 fails, part2 is never called.
		return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
	    }
	}

	/// <summary>
	/// Middle step of the chain: records trial data, then hands off to the publish.
	/// </summary>
	[Serializable]
	internal sealed class ApplyTrialInfoThenPublish : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public BehaviorSubject<ViewModel.LicencingStatus> licencingStatus;

	    public ViewModel.LicenceInfo info;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal ApplyTrialInfoThenPublish(FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, BehaviorSubject<ViewModel.LicencingStatus> licencingStatus, ViewModel.LicenceInfo info)
	    {
		this.trialExpirationDate = trialExpirationDate;
		this.licencingStatus = licencingStatus;
		this.info = info;
	    }

	    public override FSharpAsync<Unit> Invoke(Unit unitVar)
	    {
		FSharpOption<ViewModel.TrialLicenceInfo> trialInfo = info.trialInfo;
		// A null option is None. In that case trialExpirationDate keeps whatever it held before;
		// it is not cleared. For example, a licence without trial info leaves an earlier expiry
		// date in place.
		if (trialInfo != null)
		{
		    // Written before the publish is even built. So any subscriber to licencingStatus
		    // already reads the new date when it is notified.
		    this.trialExpirationDate.contents = FSharpOption<DateTimeOffset>.Some(trialInfo.Value.expirayDate);
		}
		// Zero adds no wait, so binding it first makes the publish follow directly after the trial
		// write above.
		FSharpAsync<Unit> storeTrial = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		// Delay keeps PublishLicencedStatus.Invoke from running until the bind reaches it, which
		// preserves the write-then-publish order.
		FSharpAsync<Unit> publish = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Intialise.PublishLicencedStatus(licencingStatus, info));
		FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new Intialise.ThenPublishStatus(publish);
		// MakeAsync turns the activation function into an FSharpAsync. That async is returned to
		// whatever delayed this closure and runs as part of that workflow.
		return AsyncPrimitives.MakeAsync<Unit>(new Intialise.BindTrialThenPublish(storeTrial, continuation));
	    }
	}

	/// <summary>
	/// Continuation that ignores its unit input and returns the delayed trial step, making it the
	/// second half of BindLicenceThenTrial.
	/// </summary>
	[Serializable]
	internal sealed class ThenApplyTrialInfo : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpAsync<Unit> computation2;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal ThenApplyTrialInfo(FSharpAsync<Unit> computation2)
	    {
		this.computation2 = computation2;
	    }

	    public override FSharpAsync<Unit> Invoke(Unit unitVar0)
	    {
		return this.computation2;
	    }
	}

	/// <summary>
	/// Same binding shape as BindTrialThenPublish, but one level up: it joins the licence step to
	/// the trial step.
	/// </summary>
	[Serializable]
	internal sealed class BindLicenceThenTrial : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpAsync<Unit> computation1;

	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal BindLicenceThenTrial(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
	    {
		this.computation1 = computation1;
		this.part2 = part2;
	    }

	    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
	    {
		return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
	    }
	}

	/// <summary>
	/// Head of the licence chain. When run, it produces the order: store licence, then set trial
	/// date, then publish Licenced.
	/// </summary>
	[Serializable]
	internal sealed class StoreLicenceThenApplyTrial : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
	    public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;

	    public BehaviorSubject<ViewModel.LicencingStatus> licencingStatus;

	    public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

	    /// <summary>
	    /// F# option holding six ushort values; None is represented as null.
	    /// </summary>
	    public FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode;

	    public ViewModel.LicenceInfo info;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal StoreLicenceThenApplyTrial(FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, BehaviorSubject<ViewModel.LicencingStatus> licencingStatus, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> activationCode, ViewModel.LicenceInfo info)
	    {
		this.trialExpirationDate = trialExpirationDate;
		this.licencingStatus = licencingStatus;
		this.currentLicence = currentLicence;
		this.activationCode = activationCode;
		this.info = info;
	    }

	    public override FSharpAsync<Unit> Invoke(Unit unitVar)
	    {
		// The licence is stored only when an activation code is present. Otherwise currentLicence
		// keeps its previous contents.
		if (this.activationCode != null)
		{
		    // Builds the licence record from the code, the licence info and the signature from
		    // that same info. This keeps the stored licence consistent with what is about to be
		    // published.
		    Settings.LicenceSettings licenceSettings = new Settings.LicenceSettings(this.activationCode.Value, info, FSharpOption<string>.Some(info.signature));
		    // Replaces any earlier licence in the shared cell. Other closures holding this cell
		    // see the new value from here on.
		    this.currentLicence.contents = FSharpOption<Settings.LicenceSettings>.Some(licenceSettings);
		}
		FSharpAsync<Unit> storeLicence = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		// Delayed, so the trial write and the publish inside ApplyTrialInfoThenPublish happen only
		// after the licence write above.
		FSharpAsync<Unit> applyTrial = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Intialise.ApplyTrialInfoThenPublish(this.trialExpirationDate, this.licencingStatus, this.info));
		FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new Intialise.ThenApplyTrialInfo(applyTrial);
		// Wraps the bind of Zero and the trial step into one async, which the caller runs as a
		// single workflow.
		return AsyncPrimitives.MakeAsync<Unit>(new Intialise.BindLicenceThenTrial(storeLicence, continuation));
	    }
	}

	/// <summary>
	/// General continuation that ignores its unit input and returns the stored async, for use as
	/// the second argument of a bind.
	/// </summary>
	[Serializable]
	internal sealed class ContinueWithComputation : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public FSharpAsync<Unit> computation2;

	    [System.Diagnostics.DebuggerNonUserCode]
	    internal ContinueWithComputation(FSharpAsync<Unit> computation2)
	    {
		this.computation2 = computation2;
	    }

	    public override FSharpAsync<Unit> Invoke(Unit unitVar0)
	    {
		return this.computation2;
	    }
	}
    }
}

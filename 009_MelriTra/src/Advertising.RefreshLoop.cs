/*
 * Builds a one-shot start-up chain for adverts out of F# async continuation objects. It waits 500
 * ms, runs updateAdvertismentList, then subscribes py to the view model's showAdvert subject and
 * runs showAdvertisments followed by EndAfterShowLoop. LoopStart is the entry point, and each step
 * class captures the same arguments and hands them to the next. Because of this, every stage
 * shares the FSharpRef cells for the advert list and debounce token and the Random instance. The
 * two Bind classes run one async after another, and TryWithIgnore wraps the whole chain so an
 * exception at any stage ends it with unit instead of a failure.
 */
using FSharp.Control.Reactive;
using System;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Text.Json;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;

public static partial class Advertising
{
  internal sealed partial class qc<HK> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>>
  {
    /// <summary>
    /// Runs as the continuation after updateAdvertismentList. The advertismentList cell it forwards
    /// is the same reference that was handed to updateAdvertismentList, so any change made there is
    /// visible to py and showAdvertisments.
    /// </summary>
    public override FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar)
    {
      IDisposable subscription;
      // The subject is read from the view model when qc runs, not when the chain is built.
      System.Reactive.Subjects.Subject<Microsoft.FSharp.Core.Unit> showAdvert = this.viewModel.showAdvert;
      // The subscription is made before showAdvertisments's computation is built and started. The returned
      // handle is held only in this local variable.
      subscription = EpicPenCommonUtils.Utils.robustSubscribe<Microsoft.FSharp.Core.Unit>(new Advertising.py<HK>(viewModel, isPro, version, testMode, fileSystem, advertismentList, rand), showAdvert);
      FSharpAsync<Microsoft.FSharp.Core.Unit> asyncnx = Advertising.showAdvertisments<HK>(viewModel, version, testMode, isPro, fileSystem, advertismentList, rand, true);
      FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = Advertising.EndAfterShowLoop.Instance;
      // EndAfterShowLoop runs only after showAdvertisments's async completes successfully.
      return AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Advertising.ShowLoopThenEndBind(asyncnx, binder));
    }
  }

  /// <summary>
  /// Async body that runs computation within the caller's activation. When computation returns
  /// unit, it calls binder to get the next async and runs that. An exception or cancellation in
  /// computation goes to ctxt's handlers and binder is skipped.
  /// </summary>
  [Serializable]
  internal sealed class RefreshThenSubscribeBind : FSharpFunc<AsyncActivation<Microsoft.FSharp.Core.Unit>, AsyncReturn>
  {
    /// <summary>
    /// The first async of the pair; in this file it is the updateAdvertismentList computation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpAsync<Microsoft.FSharp.Core.Unit> computation;

    /// <summary>
    /// Produces the follow-up async; here it is a qc instance carrying the forwarded arguments.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;

    [DebuggerNonUserCode]
    internal RefreshThenSubscribeBind(FSharpAsync<Microsoft.FSharp.Core.Unit> computation, FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder)
    {
      this.computation = computation;
      this.binder = binder;
    }

    public override AsyncReturn Invoke(AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
    {
      return AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
    }
  }

  /// <summary>
  /// Second stage, called by DelayThenRefreshBind once the sleep ends. lang, daysLeftInTrial and
  /// the debounce token are used only by this stage, while the other fields are forwarded to qc.
  /// </summary>
  [Serializable]
  internal sealed class RefreshAdvertsStep<HK> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>>
  {
    public BehaviorSubject<ViewModel.Lang> lang;

    public ViewModel.AdvertisingViewModel viewModel;

    public BehaviorSubject<bool> isPro;

    public string version;

    public bool testMode;

    public Common.EPFileSystem<HK> fileSystem;

    public FSharpOption<int> daysLeftInTrial;

    /// <summary>
    /// Shared mutable cell: every stage built from one LoopStart holds this same reference, so
    /// writes made through it by any step are seen by the others.
    /// </summary>
    public FSharpRef<Advertising.AdvertismentList> advertismentList;

    /// <summary>
    /// Passed only to updateAdvertismentList; being an FSharpRef, its value can be changed there
    /// and the change persists in the cell captured by LoopStart.
    /// </summary>
    public FSharpRef<Guid> updateAdvertmentListDebounceToken;

    public Random rand;

    [DebuggerNonUserCode]
    internal RefreshAdvertsStep(BehaviorSubject<ViewModel.Lang> lang, ViewModel.AdvertisingViewModel viewModel, BehaviorSubject<bool> isPro, string version, bool testMode, Common.EPFileSystem<HK> fileSystem, FSharpOption<int> daysLeftInTrial, FSharpRef<Advertising.AdvertismentList> advertismentList, FSharpRef<Guid> updateAdvertmentListDebounceToken, Random rand)
    {
      this.lang = lang;
      this.viewModel = viewModel;
      this.isPro = isPro;
      this.version = version;
      this.testMode = testMode;
      this.fileSystem = fileSystem;
      this.daysLeftInTrial = daysLeftInTrial;
      this.advertismentList = advertismentList;
      this.updateAdvertmentListDebounceToken = updateAdvertmentListDebounceToken;
      this.rand = rand;
    }

    public override FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar)
    {
      // qc is bound to this computation, so it runs only after updateAdvertismentList's async completes without
      // error. If updateAdvertismentList fails, qc never runs and the showAdvert subscription is never made.
      FSharpAsync<Microsoft.FSharp.Core.Unit> asyncnx = Advertising.updateAdvertismentList(version, testMode, lang, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken, null);
      FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new Advertising.qc<HK>(viewModel, isPro, version, testMode, fileSystem, advertismentList, rand);
      // MakeAsync only wraps the bind, so nothing here runs until the enclosing async is started.
      return AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Advertising.RefreshThenSubscribeBind(asyncnx, binder));
    }
  }

  /// <summary>
  /// Same sequencing as RefreshThenSubscribeBind, used to run the sleep first and then
  /// RefreshAdvertsStep.
  /// </summary>
  [Serializable]
  internal sealed class DelayThenRefreshBind : FSharpFunc<AsyncActivation<Microsoft.FSharp.Core.Unit>, AsyncReturn>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpAsync<Microsoft.FSharp.Core.Unit> computation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;

    [DebuggerNonUserCode]
    internal DelayThenRefreshBind(FSharpAsync<Microsoft.FSharp.Core.Unit> computation, FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder)
    {
      this.computation = computation;
      this.binder = binder;
    }

    public override AsyncReturn Invoke(AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
    {
      return AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
    }
  }

  /// <summary>
  /// First stage, called by the Delay in LoopStart when the async starts; it keeps the full
  /// argument set only to pass it on to RefreshAdvertsStep.
  /// </summary>
  [Serializable]
  internal sealed class DelayedStartStep<HK> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>>
  {
    public BehaviorSubject<ViewModel.Lang> lang;

    public ViewModel.AdvertisingViewModel viewModel;

    public BehaviorSubject<bool> isPro;

    public string version;

    public bool testMode;

    public Common.EPFileSystem<HK> fileSystem;

    public FSharpOption<int> daysLeftInTrial;

    public FSharpRef<Advertising.AdvertismentList> advertismentList;

    public FSharpRef<Guid> updateAdvertmentListDebounceToken;

    public Random rand;

    [DebuggerNonUserCode]
    internal DelayedStartStep(BehaviorSubject<ViewModel.Lang> lang, ViewModel.AdvertisingViewModel viewModel, BehaviorSubject<bool> isPro, string version, bool testMode, Common.EPFileSystem<HK> fileSystem, FSharpOption<int> daysLeftInTrial, FSharpRef<Advertising.AdvertismentList> advertismentList, FSharpRef<Guid> updateAdvertmentListDebounceToken, Random rand)
    {
      this.lang = lang;
      this.viewModel = viewModel;
      this.isPro = isPro;
      this.version = version;
      this.testMode = testMode;
      this.fileSystem = fileSystem;
      this.daysLeftInTrial = daysLeftInTrial;
      this.advertismentList = advertismentList;
      this.updateAdvertmentListDebounceToken = updateAdvertmentListDebounceToken;
      this.rand = rand;
    }

    public override FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar)
    {
      // FSharpAsync.Sleep takes milliseconds, so the refresh starts half a second after the chain
      // begins, without blocking a thread while waiting.
      FSharpAsync<Microsoft.FSharp.Core.Unit> asyncnx = FSharpAsync.Sleep(500);
      FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new Advertising.RefreshAdvertsStep<HK>(lang, viewModel, isPro, version, testMode, fileSystem, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken, rand);
      return AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Advertising.DelayThenRefreshBind(asyncnx, binder));
    }
  }

  /// <summary>
  /// Handler given to TryWith. Returning Some(Zero()) for every exception marks it as handled and
  /// continues with a unit async that does nothing, so the caller never sees the failure.
  /// </summary>
  [Serializable]
  internal sealed class IgnoreExceptionHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<Microsoft.FSharp.Core.Unit>>>
  {
    /// <summary>
    /// Holds no state, so one shared instance serves every TryWithIgnore.
    /// </summary>
    internal static readonly IgnoreExceptionHandler Instance = new IgnoreExceptionHandler();

    [DebuggerNonUserCode]
    internal IgnoreExceptionHandler()
    {
    }

    public override FSharpOption<FSharpAsync<Microsoft.FSharp.Core.Unit>> Invoke(Exception exn)
    {
      return FSharpOption<FSharpAsync<Microsoft.FSharp.Core.Unit>>.Some(ExtraTopLevelOperators.DefaultAsyncBuilder.Zero());
    }
  }

  /// <summary>
  /// Wraps computation in try/with using IgnoreExceptionHandler. Since the later steps are bound
  /// inside computation, an exception thrown in qc or showAdvertisments also ends in a normal unit
  /// completion here.
  /// </summary>
  [Serializable]
  internal sealed class TryWithIgnore : FSharpFunc<AsyncActivation<Microsoft.FSharp.Core.Unit>, AsyncReturn>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpAsync<Microsoft.FSharp.Core.Unit> computation;

    [DebuggerNonUserCode]
    internal TryWithIgnore(FSharpAsync<Microsoft.FSharp.Core.Unit> computation)
    {
      this.computation = computation;
    }

    public override AsyncReturn Invoke(AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
    {
      return AsyncPrimitives.TryWith<Microsoft.FSharp.Core.Unit>(ctxt, this.computation, Advertising.IgnoreExceptionHandler.Instance);
    }
  }

  /// <summary>
  /// Entry point as a unit-to-async function. Each call builds a fresh chain around the same
  /// captured objects, so two started chains would share the FSharpRef cells and the Random.
  /// </summary>
  [Serializable]
  internal sealed class LoopStart<HK> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>>
  {
    public BehaviorSubject<ViewModel.Lang> lang;

    public ViewModel.AdvertisingViewModel viewModel;

    public BehaviorSubject<bool> isPro;

    public string version;

    public bool testMode;

    public Common.EPFileSystem<HK> fileSystem;

    public FSharpOption<int> daysLeftInTrial;

    public FSharpRef<Advertising.AdvertismentList> advertismentList;

    public FSharpRef<Guid> updateAdvertmentListDebounceToken;

    public Random rand;

    [DebuggerNonUserCode]
    internal LoopStart(BehaviorSubject<ViewModel.Lang> lang, ViewModel.AdvertisingViewModel viewModel, BehaviorSubject<bool> isPro, string version, bool testMode, Common.EPFileSystem<HK> fileSystem, FSharpOption<int> daysLeftInTrial, FSharpRef<Advertising.AdvertismentList> advertismentList, FSharpRef<Guid> updateAdvertmentListDebounceToken, Random rand)
    {
      this.lang = lang;
      this.viewModel = viewModel;
      this.isPro = isPro;
      this.version = version;
      this.testMode = testMode;
      this.fileSystem = fileSystem;
      this.daysLeftInTrial = daysLeftInTrial;
      this.advertismentList = advertismentList;
      this.updateAdvertmentListDebounceToken = updateAdvertmentListDebounceToken;
      this.rand = rand;
    }

    /// <summary>
    /// Builds the whole chain (sleep, then updateAdvertismentList, then qc) inside one try/with, so a failure at any
    /// stage ends the chain quietly.
    /// </summary>
    public override FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar)
    {
      // Delay defers the call to DelayedStartStep.Invoke until this async is started, so the Sleep
      // and the later steps are created on each run rather than at this point.
      FSharpAsync<Microsoft.FSharp.Core.Unit> asyncnx = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Microsoft.FSharp.Core.Unit>(new Advertising.DelayedStartStep<HK>(lang, viewModel, isPro, version, testMode, fileSystem, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken, rand));
      return AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Advertising.TryWithIgnore(asyncnx));
    }
  }
}

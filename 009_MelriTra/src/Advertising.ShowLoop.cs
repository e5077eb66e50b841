/*
 * Runs the random advertisement rounds as F# async workflows built by hand from closure classes,
 * each holding the arguments of showAdvertisments. In each round, px reads the shared list, sums
 * the enabled weights and builds cumulative share intervals. It then passes a first random draw
 * against a threshold, picks an ad with a second draw, and binds media loading to the display
 * step. After the ad shows, pu checks the list's optional interval and the loop flag, then sleeps
 * and uses ps to start a fresh round. py starts one non-looping round without waiting for it.
 */
using static Common;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Reactive.Subjects;
using static ViewModel;
public static partial class Advertising {
  /// <summary>
  /// Async step that runs the media-loading workflow and, once it yields a Media value, passes that
  /// value to the binder, whose returned workflow completes the step.
  /// </summary>
  internal sealed class LoadMediaThenShowBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<ViewModel.Advertising.Media> computation;
    public FSharpFunc<ViewModel.Advertising.Media, FSharpAsync<Unit>> binder;
    public LoadMediaThenShowBind(FSharpAsync<ViewModel.Advertising.Media> computation, FSharpFunc<ViewModel.Advertising.Media, FSharpAsync<Unit>> binder) {
      this.computation = computation;
      this.binder = binder;
    }
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, ViewModel.Advertising.Media>(ctxt, this.computation, this.binder);
    }
  }

  /// <summary>
  /// Activation that completes at once with unit, which F# represents as null.
  /// </summary>
  internal sealed class RepeatDoneActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public RepeatDoneActivation() {}
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncActivation<Unit>.Success(ctxt, null);
    }
    /// <summary>
    /// A single shared instance is enough because the class has no state.
    /// </summary>
    internal static readonly Advertising.RepeatDoneActivation Instance = new Advertising.RepeatDoneActivation();
  }

  /// <summary>
  /// Final binder after a repeated round, so the repeat step finishes with unit instead of the
  /// inner run's continuation.
  /// </summary>
  internal sealed class EndAfterRepeat : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public EndAfterRepeat() {}
    public override FSharpAsync<Unit> Invoke(Unit _arg21) {
      return AsyncPrimitives.MakeAsync<Unit>(Advertising.RepeatDoneActivation.Instance);
    }
    internal static readonly Advertising.EndAfterRepeat Instance = new Advertising.EndAfterRepeat();
  }

  /// <summary>
  /// Binds a full nested showAdvertisments run to EndAfterRepeat, so this step finishes only after
  /// that run and every repeat it schedules has finished.
  /// </summary>
  internal sealed class RepeatThenEndBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<Unit> computation;
    public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
    public RepeatThenEndBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
      this.computation = computation;
      this.binder = binder;
    }
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
    }
  }

  /// <summary>
  /// Continuation run after the sleep between rounds; it holds the same captured arguments as px,
  /// so the next round sees the same list reference, random source and loop flag.
  /// </summary>
  internal sealed class ps<HK> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public AdvertisingViewModel viewModel;
    public string version;
    public bool testMode;
    public BehaviorSubject<bool> isPro;
    public EPFileSystem<HK> fileSystem;
    public FSharpRef<AdvertismentList> advertismentList;
    public Random rand;
    public bool loop;
    public ps(AdvertisingViewModel viewModel, string version, bool testMode, BehaviorSubject<bool> isPro, EPFileSystem<HK> fileSystem, FSharpRef<AdvertismentList> advertismentList, Random rand, bool loop) {
      this.viewModel = viewModel;
      this.version = version;
      this.testMode = testMode;
      this.isPro = isPro;
      this.fileSystem = fileSystem;
      this.advertismentList = advertismentList;
      this.rand = rand;
      this.loop = loop;
    }
    public override FSharpAsync<Unit> Invoke(Unit _arg20) {
      // Each repeat starts a fresh showAdvertisments run with the same arguments, including loop. The cycle
      // continues until a round has no interval or its first draw fails.
      FSharpAsync<Unit> next = Advertising.showAdvertisments<HK>(this.viewModel, this.version, this.testMode, this.isPro, this.fileSystem, this.advertismentList, this.rand, this.loop);
      // Because each repeat is nested inside the previous one's bind, the outermost run completes
      // only when the last round stops repeating.
      FSharpFunc<Unit, FSharpAsync<Unit>> done = Advertising.EndAfterRepeat.Instance;
      return AsyncPrimitives.MakeAsync<Unit>(new Advertising.RepeatThenEndBind(next, done));
    }
  }

  /// <summary>
  /// Runs the sleep workflow first and then the binder ps, so the next round starts only after the
  /// full delay.
  /// </summary>
  internal sealed class SleepThenRepeatBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<Unit> computation;
    public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
    public SleepThenRepeatBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
      this.computation = computation;
      this.binder = binder;
    }
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
    }
  }

  /// <summary>
  /// Runs after an ad round has shown; it decides whether to sleep and start another round.
  /// </summary>
  internal sealed class pu<HK> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public AdvertisingViewModel viewModel;
    public string version;
    public bool testMode;
    public BehaviorSubject<bool> isPro;
    public EPFileSystem<HK> fileSystem;
    public FSharpRef<AdvertismentList> advertismentList;
    public Random rand;
    public bool loop;
    /// <summary>
    /// Snapshot of the list that the finished round drew from, kept apart from the reference above,
    /// so the delay comes from that round's list even if the reference has since been replaced.
    /// </summary>
    public AdvertismentList advertismentList0;
    public pu(AdvertisingViewModel viewModel, string version, bool testMode, BehaviorSubject<bool> isPro, EPFileSystem<HK> fileSystem, FSharpRef<AdvertismentList> advertismentList, Random rand, bool loop, AdvertismentList advertismentList0) {
      this.viewModel = viewModel;
      this.version = version;
      this.testMode = testMode;
      this.isPro = isPro;
      this.fileSystem = fileSystem;
      this.advertismentList = advertismentList;
      this.rand = rand;
      this.loop = loop;
      this.advertismentList0 = advertismentList0;
    }
    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      // A missing interval ends the cycle here whatever the loop flag is.
      FSharpOption<TimeSpan> interval = this.advertismentList0.zg.Item2;
      if (interval != null) {
        TimeSpan delay = interval.Value;
        if (this.loop) {
          // The cast truncates, so a delay of 2.9999 ms sleeps 2 ms and 1.5 s sleeps 1500 ms.
          return AsyncPrimitives.MakeAsync<Unit>(new Advertising.SleepThenRepeatBind(FSharpAsync.Sleep((int)delay.TotalMilliseconds), new Advertising.ps<HK>(this.viewModel, this.version, this.testMode, this.isPro, this.fileSystem, this.advertismentList, this.rand, this.loop)));
        }
      } else {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
      // Reached when an interval exists but loop is false, so the round ends without sleeping.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  /// <summary>
  /// Binder that ignores its unit argument and returns the stored workflow; because that workflow
  /// was built with Delay, pu's check runs only when this binder is invoked after the ad step.
  /// </summary>
  internal sealed class ContinueWithRepeat : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public FSharpAsync<Unit> computation2;
    public ContinueWithRepeat(FSharpAsync<Unit> computation2) {
      this.computation2 = computation2;
    }
    public override FSharpAsync<Unit> Invoke(Unit unitVar0) {
      return this.computation2;
    }
  }

  /// <summary>
  /// Sequences the ad-showing step before the repeat step, so the repeat decision waits until the
  /// media has loaded and the display workflow has completed.
  /// </summary>
  internal sealed class ShowThenRepeatBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<Unit> computation1;
    public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
    public ShowThenRepeatBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2) {
      this.computation1 = computation1;
      this.part2 = part2;
    }
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
    }
  }

  /// <summary>
  /// Body of one advertising round.
  /// </summary>
  internal sealed class px<HK> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public AdvertisingViewModel viewModel;
    public string version;
    public bool testMode;
    public BehaviorSubject<bool> isPro;
    public EPFileSystem<HK> fileSystem;
    public FSharpRef<AdvertismentList> advertismentList;
    public Random rand;
    public bool loop;
    public px(AdvertisingViewModel viewModel, string version, bool testMode, BehaviorSubject<bool> isPro, EPFileSystem<HK> fileSystem, FSharpRef<AdvertismentList> advertismentList, Random rand, bool loop) {
      this.viewModel = viewModel;
      this.version = version;
      this.testMode = testMode;
      this.isPro = isPro;
      this.fileSystem = fileSystem;
      this.advertismentList = advertismentList;
      this.rand = rand;
      this.loop = loop;
    }
    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      // The reference is read once at the start of each round, so a list assigned to it between
      // rounds is used by the next round, not by the current one.
      AdvertismentList list = this.advertismentList.contents;
      FSharpList<Advertisment> enabled = ListModule.Filter<Advertisment>(Advertising.IsEnabledForTotal.Instance, list.advertismentsField);
      double total;
      // An F# empty list node has a null tail, so this test is true exactly when no ad passed the
      // filter.
      if (enabled.TailOrNull == null) {
        total = 0.0;
      } else {
        double sum = 0.0;
        FSharpList<Advertisment> current = enabled;
        FSharpList<Advertisment> rest = current.TailOrNull;
        // Stops when the tail is null, which happens only after the empty list node, so every
        // enabled ad's weight is added. An empty filtered list gives a total of 0.
        while (rest != null) {
          Advertisment item = current.HeadOrDefault;
          sum += item.weightField;
          current = rest;
          rest = current.TailOrNull;
        }
        total = sum;
      }
      // MapFold threads a running value from 0.0 through the ads that pass IsEnabledForShares, and each result
      // is then mapped using the total computed above.
      FSharpList<Tuple<double, Advertisment>> intervals = ListModule.Map<Tuple<double, Advertisment>, Tuple<double, Advertisment>>(new Advertising.ScaleShareEnd(total), ListModule.MapFold<Advertisment, double, Tuple<double, Advertisment>>(Advertising.AccumulateShareEnd.Instance, 0.0, ListModule.Filter<Advertisment>(Advertising.IsEnabledForShares.Instance, list.advertismentsField)).Item1);
      // The first draw gates the whole round. NextDouble returns a value in [0, 1), so a threshold
      // in list.zg.Item1 of 0 or less never shows an ad, and 1 or more always does. When this
      // draw fails the method returns here before pu is built, so no repeat is scheduled even when
      // loop is true.
      if (this.rand.NextDouble() < list.zg.Item1) {
        // The second draw is independent of the first and is only used to choose among the share
        // intervals.
        double pick = this.rand.NextDouble();
        FSharpOption<Tuple<double, Advertisment>> found = ListModule.TryFind<Tuple<double, Advertisment>>(new Advertising.ShareHoldsPick(pick), intervals);
        FSharpAsync<Unit> playing;
        // No interval matched the pick, for example when no ad passes IsEnabledForShares; nothing
        // is shown, but the repeat step below still runs.
        if (found == null) {
          playing = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        } else {
          Advertisment selected = found.Value.Item2;
          // Delay defers loading the media until the returned workflow is actually run by LoadMediaThenShowBind.
          FSharpAsync<ViewModel.Advertising.Media> media = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ViewModel.Advertising.Media>(new Advertising.LoadChosenMedia<HK>(this.fileSystem, selected));
          // The selected ad is captured along with the view model, version, test mode and isPro,
          // so the display binder gets the ad's data together with the loaded media.
          FSharpFunc<ViewModel.Advertising.Media, FSharpAsync<Unit>> show = new Advertising.pn(this.viewModel, this.version, this.testMode, this.isPro, selected);
          playing = AsyncPrimitives.MakeAsync<Unit>(new Advertising.LoadMediaThenShowBind(media, show));
        }
        // Delay keeps pu from running until the bind reaches it, and passing list gives pu this
        // round's snapshot for its interval check.
        FSharpAsync<Unit> repeat = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Advertising.pu<HK>(this.viewModel, this.version, this.testMode, this.isPro, this.fileSystem, this.advertismentList, this.rand, this.loop, list));
        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new Advertising.ContinueWithRepeat(repeat);
        return AsyncPrimitives.MakeAsync<Unit>(new Advertising.ShowThenRepeatBind(playing, continuation));
      }
      // The first draw failed, so the workflow completes at once with unit.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  /// <summary>
  /// Unit-to-unit callback that starts a single advertising round and returns without waiting for
  /// it.
  /// </summary>
  internal sealed class py<HK> : FSharpFunc<Unit, Unit> {
    public AdvertisingViewModel viewModel;
    public BehaviorSubject<bool> isPro;
    public string version;
    public bool testMode;
    public EPFileSystem<HK> fileSystem;
    public FSharpRef<AdvertismentList> advertismentList;
    public Random rand;
    public py(AdvertisingViewModel viewModel, BehaviorSubject<bool> isPro, string version, bool testMode, EPFileSystem<HK> fileSystem, FSharpRef<AdvertismentList> advertismentList, Random rand) {
      this.viewModel = viewModel;
      this.isPro = isPro;
      this.version = version;
      this.testMode = testMode;
      this.fileSystem = fileSystem;
      this.advertismentList = advertismentList;
      this.rand = rand;
    }
    public override Unit Invoke(Unit _arg3) {
      // Loop is passed as false, so this round never schedules a repeat, even when the list has an
      // interval.
      FSharpAsync<Unit> computation = Advertising.showAdvertisments<HK>(this.viewModel, this.version, this.testMode, this.isPro, this.fileSystem, this.advertismentList, this.rand, false);
      // A null cancellation token makes Start use the default token; the call returns at once and
      // the round runs asynchronously.
      FSharpAsync.Start(computation, null);
      return null;
    }
  }

  /// <summary>
  /// Activation that completes at once with unit; EndAfterShowLoop wraps it as a finished workflow.
  /// </summary>
  internal sealed class ShowLoopDoneActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public ShowLoopDoneActivation() {}
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncActivation<Unit>.Success(ctxt, null);
    }
    internal static readonly Advertising.ShowLoopDoneActivation Instance = new Advertising.ShowLoopDoneActivation();
  }

  /// <summary>
  /// Binder that ignores its unit input and returns a workflow completing with unit, used to close
  /// off a bound showing run.
  /// </summary>
  internal sealed class EndAfterShowLoop : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public EndAfterShowLoop() {}
    public override FSharpAsync<Unit> Invoke(Unit _arg22) {
      return AsyncPrimitives.MakeAsync<Unit>(Advertising.ShowLoopDoneActivation.Instance);
    }
    internal static readonly Advertising.EndAfterShowLoop Instance = new Advertising.EndAfterShowLoop();
  }

  /// <summary>
  /// Runs the given workflow to completion and then the binder, so this step ends only after the
  /// whole inner run has finished.
  /// </summary>
  internal sealed class ShowLoopThenEndBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<Unit> computation;
    public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
    public ShowLoopThenEndBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
      this.computation = computation;
      this.binder = binder;
    }
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
    }
  }

  internal sealed partial class qc<HK> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public AdvertisingViewModel viewModel;
    public BehaviorSubject<bool> isPro;
    public string version;
    public bool testMode;
    public EPFileSystem<HK> fileSystem;
    public FSharpRef<AdvertismentList> advertismentList;
    public Random rand;
    /// <summary>
    /// Captures the same arguments as py, in the same order, with no loop flag.
    /// </summary>
    public qc(AdvertisingViewModel viewModel, BehaviorSubject<bool> isPro, string version, bool testMode, EPFileSystem<HK> fileSystem, FSharpRef<AdvertismentList> advertismentList, Random rand) {
      this.viewModel = viewModel;
      this.isPro = isPro;
      this.version = version;
      this.testMode = testMode;
      this.fileSystem = fileSystem;
      this.advertismentList = advertismentList;
      this.rand = rand;
    }
  }
}

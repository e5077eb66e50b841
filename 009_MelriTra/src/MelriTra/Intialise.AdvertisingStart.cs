/*
 * Runs the start-up step that follows licence handling, built as F# async closures:
 * ApplyLicenceStep runs Intialise.vd and then StartAdvertisingIfUnlicensed, which hands back the
 * activation result unchanged. Unless that result is a Success without trial information, it also
 * waits for the toolbar's Visible subject to first carry true. At that point OnToolbarFirstVisible
 * starts a detached async that sleeps five seconds and then calls
 * Advertising.initialiseAdvertising. The remaining small classes are the continuations that chain
 * these steps through AsyncPrimitives.Bind, and the FSharpRef cells for trial and licence state
 * are passed on to vd by reference.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using static ViewModel;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System.Runtime.CompilerServices;

namespace MelriTra
{
    public static partial class Intialise
    {
        /// <summary>
        /// Continuation that runs computation1 and, once it completes, feeds its unit result into
        /// part2 and carries on with the async that part2 returns, all in the caller's activation
        /// context.
        /// </summary>
        internal sealed class CombineUnitActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation1;
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            internal CombineUnitActivation(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Bind keeps ctxt's cancellation and exception paths, so a failure in computation1
                // skips part2 and surfaces through ctxt.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Activation body that completes at once with the unit value; one shared instance is
        /// enough because it holds no state.
        /// </summary>
        internal sealed class ReturnUnitActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            internal static readonly ReturnUnitActivation Instance = new ReturnUnitActivation();

            internal ReturnUnitActivation()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // A null Unit is F#'s unit value, so this reports plain success with nothing to
                // carry.
                return AsyncActivation<Unit>.Success(ctxt, null);
            }
        }

        /// <summary>
        /// Binder used as the last link of a unit chain: whatever ran before it, it yields an async
        /// that just succeeds.
        /// </summary>
        internal sealed class ReturnUnit : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal static readonly ReturnUnit Instance = new ReturnUnit();

            internal ReturnUnit()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                return AsyncPrimitives.MakeAsync<Unit>(ReturnUnitActivation.Instance);
            }
        }

        /// <summary>
        /// Runs the advertising initialisation computation, then continues with binder, which
        /// InitialiseAdvertisingStep sets to ReturnUnit.
        /// </summary>
        internal sealed class BindAdvertisingActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal BindAdvertisingActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Second half of the delayed start: called with unit after the five-second sleep, it
        /// builds the async that performs the advertising setup.
        /// </summary>
        internal sealed class InitialiseAdvertisingStep<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ToolsViewModel toolbarViewModel;
            public AdvertisingViewModel advertisingViewModel;
            /// <summary>
            /// None for a full licence or for a non-Success activation result, otherwise the
            /// rounded-up day count that StartAdvertisingIfUnlicensed computed.
            /// </summary>
            public FSharpOption<int> daysLeftInTrial;

            internal InitialiseAdvertisingStep(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel, FSharpOption<int> daysLeftInTrial)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
                this.daysLeftInTrial = daysLeftInTrial;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Language and pro flag are read from the toolbar view model when this runs, after
                // the delay, not when the subscription was made.
                FSharpAsync<Unit> initialise = global::Advertising.initialiseAdvertising<Key>(toolbarViewModel.Lang, advertisingViewModel, toolbarViewModel.isPro, pars.appVersion, pars.testMode, pars.fileSystem, daysLeftInTrial);
                // Wrapping initialise in Bind with ReturnUnit gives an async whose result is unit
                // once advertising initialisation finishes.
                return AsyncPrimitives.MakeAsync<Unit>(new BindAdvertisingActivation(initialise, ReturnUnit.Instance));
            }
        }

        /// <summary>
        /// Same shape as BindAdvertisingActivation; here computation is the sleep and binder is
        /// InitialiseAdvertisingStep.
        /// </summary>
        internal sealed class BindSleepActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal BindSleepActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Body for DefaultAsyncBuilder.Delay, so the sleep and everything after it are built only
        /// when the started async first runs.
        /// </summary>
        internal sealed class DelayedAdvertisingStart<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ToolsViewModel toolbarViewModel;
            public AdvertisingViewModel advertisingViewModel;
            public FSharpOption<int> daysLeftInTrial;

            internal DelayedAdvertisingStart(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel, FSharpOption<int> daysLeftInTrial)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
                this.daysLeftInTrial = daysLeftInTrial;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // 5000 ms, so advertising starts about five seconds after the toolbar first
                // becomes visible.
                FSharpAsync<Unit> sleep = FSharpAsync.Sleep(5000);
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new InitialiseAdvertisingStep<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, daysLeftInTrial);
                // Sleep first, then the advertising step; cancelling the async during the sleep
                // stops the step from running.
                return AsyncPrimitives.MakeAsync<Unit>(new BindSleepActivation(sleep, next));
            }
        }

        /// <summary>
        /// Subscriber for the first true value of the toolbar's Visible subject; the bool it
        /// receives is therefore always true and is not read.
        /// </summary>
        internal sealed class OnToolbarFirstVisible<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ToolsViewModel toolbarViewModel;
            public AdvertisingViewModel advertisingViewModel;
            public FSharpOption<int> daysLeftInTrial;

            internal OnToolbarFirstVisible(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel, FSharpOption<int> daysLeftInTrial)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
                this.daysLeftInTrial = daysLeftInTrial;
            }

            public override Unit Invoke(bool visible)
            {
                // Delay defers creating the sleep until the async is started on the next line.
                FSharpAsync<Unit> start = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new DelayedAdvertisingStart<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, daysLeftInTrial));
                // Started detached on the thread pool with the default cancellation token (null is
                // None), so this handler returns without waiting for the advertising setup.
                FSharpAsync.Start(start, null);
                return null;
            }
        }

        /// <summary>
        /// Identity predicate handed to ObservableModule.filter so only true visibility values
        /// pass.
        /// </summary>
        internal sealed class IsTrue : FSharpFunc<bool, bool>
        {
            internal static readonly IsTrue Instance = new IsTrue();

            internal IsTrue()
            {
            }

            public override bool Invoke(bool x)
            {
                return x;
            }
        }

        /// <summary>
        /// Activation body that completes with the stored ActivationResult.
        /// </summary>
        internal sealed class ReturnResultActivation : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn>
        {
            public ActivationResult result;

            internal ReturnResultActivation(ActivationResult result)
            {
                this.result = result;
            }

            public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt)
            {
                return AsyncActivation<ActivationResult>.Success(ctxt, result);
            }
        }

        /// <summary>
        /// Delayed body that builds a fresh async around the stored result each time it is invoked.
        /// </summary>
        internal sealed class ReturnResult : FSharpFunc<Unit, FSharpAsync<ActivationResult>>
        {
            public ActivationResult result;

            internal ReturnResult(ActivationResult result)
            {
                this.result = result;
            }

            public override FSharpAsync<ActivationResult> Invoke(Unit unitVar)
            {
                return AsyncPrimitives.MakeAsync<ActivationResult>(new ReturnResultActivation(result));
            }
        }

        /// <summary>
        /// Binder that ignores its unit argument and returns the already built computation2.
        /// </summary>
        internal sealed class ReturnComputation : FSharpFunc<Unit, FSharpAsync<ActivationResult>>
        {
            public FSharpAsync<ActivationResult> computation2;

            internal ReturnComputation(FSharpAsync<ActivationResult> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<ActivationResult> Invoke(Unit unitVar)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs a unit computation1 and then the ActivationResult async from part2, so the combined
        /// async yields part2's result.
        /// </summary>
        internal sealed class CombineResultActivation : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation1;
            public FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2;

            internal CombineResultActivation(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<ActivationResult>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt)
            {
                return AsyncPrimitives.Bind<ActivationResult, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Decides from the activation result whether advertising is needed, arms the first-visible
        /// trigger if so, and then yields the same result.
        /// </summary>
        internal sealed class StartAdvertisingIfUnlicensed<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<ActivationResult>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ToolsViewModel toolbarViewModel;
            public AdvertisingViewModel advertisingViewModel;
            public ActivationResult result;

            internal StartAdvertisingIfUnlicensed(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel, ActivationResult result)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
                this.result = result;
            }

            public override FSharpAsync<ActivationResult> Invoke(Unit unitVar)
            {
                // Starts as None; only a Success carrying trial info sets it.
                FSharpOption<int> daysLeftInTrial = null;
                // False unless the result is a Success with no trialInfo, so any other
                // ActivationResult case is treated as unlicensed and gets advertising without a
                // day count.
                bool isFullLicence = false;
                if (result is ActivationResult.Success success)
                {
                    FSharpOption<TrialLicenceInfo> trialInfo = success.Item.trialInfo;
                    if (trialInfo != null)
                    {
                        // Time remaining until trial expiry in UTC; negative when the expiry date
                        // has passed.
                        TimeSpan timeLeft = trialInfo.Value.expirayDate - DateTimeOffset.UtcNow;
                        // The cast truncates toward zero and Max clamps to at least 1: 2.7 days
                        // left gives 2, 0.4 gives 1, and an expiry 3.2 days ago gives -3 and then
                        // 1.
                        daysLeftInTrial = FSharpOption<int>.Some(Math.Max(1, (int)timeLeft.TotalDays));
                    }
                    else
                    {
                        // A Success without trial info counts as a full licence, which skips
                        // advertising entirely.
                        isFullLicence = true;
                    }
                }

                if (!isFullLicence)
                {
                    OnToolbarFirstVisible<Key, NativeBitmapImage> onVisible = new OnToolbarFirstVisible<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, daysLeftInTrial);
                    // A BehaviorSubject replays its current value to new subscribers, so if the
                    // toolbar is already visible the trigger fires straight away.
                    BehaviorSubject<bool> visible = toolbarViewModel.Visible;
                    // filter keeps only true values and FirstAsync completes after the first one,
                    // so onVisible runs at most once per activation.
                    EpicPenCommonUtils.Utils.robustSubscribe<bool>(onVisible, System.Reactive.Linq.Observable.FirstAsync<bool>(FSharp.Control.Reactive.ObservableModule.filter<bool>(IsTrue.Instance, visible)));
                }

                // Zero is an async that completes with unit, so the combine below just runs and
                // then returns the result.
                FSharpAsync<Unit> advertisingStep = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                // Delay puts off wrapping the result until the combined async reaches that step.
                FSharpAsync<ActivationResult> returnResult = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ActivationResult>(new ReturnResult(result));
                // The subscription above is already set up before this async is returned, so
                // callers do not wait on visibility or on the five-second delay.
                return AsyncPrimitives.MakeAsync<ActivationResult>(new CombineResultActivation(advertisingStep, new ReturnComputation(returnResult)));
            }
        }

        /// <summary>
        /// Runs the licence computation from vd and then binder, which turns unit into the
        /// ActivationResult async.
        /// </summary>
        internal sealed class BindLicenceActivation : FSharpFunc<AsyncActivation<ActivationResult>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<ActivationResult>> binder;

            internal BindLicenceActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<ActivationResult>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<ActivationResult> ctxt)
            {
                return AsyncPrimitives.Bind<ActivationResult, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry of this chain: runs Intialise.vd with the licence-related state and then
        /// StartAdvertisingIfUnlicensed with the same activation result.
        /// </summary>
        internal sealed class ApplyLicenceStep<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<ActivationResult>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ToolsViewModel toolbarViewModel;
            public SettingsViewModel<Key> settingsViewModel;
            public AdvertisingViewModel advertisingViewModel;
            public Lang systemLang;
            public string telemetryAnonymousDeviceIdSalt;
            /// <summary>
            /// Mutable cells shared by reference, so changes made to them by vd are visible to
            /// anyone else holding the same cells.
            /// </summary>
            public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
            public FSharpRef<bool> trialExpiredUIShown;
            public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
            public BehaviorSubject<double> toolbarUIScale;
            /// <summary>
            /// The activation outcome; it is not passed to vd and reaches only the advertising
            /// check.
            /// </summary>
            public ActivationResult result;

            internal ApplyLicenceStep(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, AdvertisingViewModel advertisingViewModel, Lang systemLang, string telemetryAnonymousDeviceIdSalt, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale, ActivationResult result)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.advertisingViewModel = advertisingViewModel;
                this.systemLang = systemLang;
                this.telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
                this.trialExpirationDate = trialExpirationDate;
                this.trialExpiredUIShown = trialExpiredUIShown;
                this.currentLicence = currentLicence;
                this.toolbarUIScale = toolbarUIScale;
                this.result = result;
            }

            public override FSharpAsync<ActivationResult> Invoke(Unit unitVar)
            {
                // The last argument, null, is passed to vd as is.
                FSharpAsync<Unit> applyLicence = Intialise.vd<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, systemLang, telemetryAnonymousDeviceIdSalt, trialExpirationDate, trialExpiredUIShown, currentLicence, toolbarUIScale, null);
                FSharpFunc<Unit, FSharpAsync<ActivationResult>> next = new StartAdvertisingIfUnlicensed<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, result);
                // vd completes before the advertising decision is made, and an exception from vd
                // skips it and fails the returned async.
                return AsyncPrimitives.MakeAsync<ActivationResult>(new BindLicenceActivation(applyLicence, next));
            }
        }

        internal sealed partial class ReturnDelayedComputation : FSharpFunc<Unit, FSharpAsync<ActivationResult>>
        {
            /// <summary>
            /// Computation that this class hands back as its result when invoked.
            /// </summary>
            public FSharpAsync<ActivationResult> computation2;

            internal ReturnDelayedComputation(FSharpAsync<ActivationResult> computation2)
            {
                this.computation2 = computation2;
            }
        }
    }
}

/*
 * Builds a repeating F# async update check out of hand-written function objects instead of an
 * async expression. UpdateCheckLoop hands the builder's While a guard (UpdateLoopGuard) and a
 * delayed UpdateCheckIteration. Each round runs a delayed RequestUpdate inside a try-with whose
 * handler discards any exception, then binds a 24-hour sleep after it. The view models, parameters
 * and the three string reference cells pass from one closure to the next, so every round receives
 * the same cells. Nothing runs until the caller starts the async returned by
 * UpdateCheckLoop.Invoke.
 */
using System;
using System.Diagnostics;

using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

using static ViewModel;
namespace MelriTra
{
    public static partial class Intialise
    {
        // Swallows any exception from the guarded step and carries on.
        [Serializable]
        internal sealed class IgnoreExceptionHandler : FSharpFunc<Exception, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder builder;

            [DebuggerNonUserCode()]
            internal IgnoreExceptionHandler(FSharpAsyncBuilder a)
            {
                this.builder = a;
            }

            public override FSharpAsync<Unit> Invoke(Exception exn)
            {
                // Zero is an async that completes at once with unit, so a failed round finishes
                // normally and the sequence moves on to the sleep.
                return builder.Zero();
            }
        }

        /// <summary>
        /// Adapts a plain exception handler to the filter shape TryWith expects: a Some result
        /// means the exception is handled here, while None would let it propagate.
        /// </summary>
        [Serializable]
        internal sealed class CatchFilter : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler;

            [DebuggerNonUserCode()]
            internal CatchFilter(FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler)
            {
                this.catchHandler = catchHandler;
            }

            public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception exn)
            {
                // The result is Some for every exception, so the handler runs for all of them and
                // none escapes the guarded step.
                return FSharpOption<FSharpAsync<Unit>>.Some(catchHandler.Invoke(exn));
            }
        }

        /// <summary>
        /// Activation that runs the stored computation under TryWith, sending any exception it
        /// raises through CatchFilter to catchHandler.
        /// </summary>
        [Serializable]
        internal sealed class TryWithActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler;

            [DebuggerNonUserCode()]
            internal TryWithActivation(FSharpAsync<Unit> computation, FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler)
            {
                this.computation = computation;
                this.catchHandler = catchHandler;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new CatchFilter(catchHandler));
            }
        }

        /// <summary>
        /// Activation that succeeds at once with unit; it holds no state, so the one shared
        /// Instance serves every use.
        /// </summary>
        [Serializable]
        internal sealed class CompletedActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode()]
            internal CompletedActivation()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // F# represents unit as null at runtime, so null here is the unit result.
                return AsyncActivation<Unit>.Success(ctxt, null);
            }

            internal static readonly CompletedActivation Instance = new CompletedActivation();
        }

        /// <summary>
        /// Continuation that ignores its argument and yields an already-completed async, so the
        /// step after the sleep ends the round with unit.
        /// </summary>
        [Serializable]
        internal sealed class ReturnUnitFromBuilder : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder builder;

            [DebuggerNonUserCode()]
            internal ReturnUnitFromBuilder(FSharpAsyncBuilder a)
            {
                this.builder = a;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                return AsyncPrimitives.MakeAsync<Unit>(CompletedActivation.Instance);
            }
        }

        /// <summary>
        /// Activation that runs computation and feeds its unit result to binder, so binder's async
        /// starts only after computation finishes.
        /// </summary>
        [Serializable]
        internal sealed class BindActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode()]
            internal BindActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        // Waits one day before the next round.
        [Serializable]
        internal sealed class DailySleep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder builder;

            [DebuggerNonUserCode()]
            internal DailySleep(FSharpAsyncBuilder a)
            {
                this.builder = a;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // 24 hours is 86,400,000 milliseconds, well under int.MaxValue (2,147,483,647), so
                // the cast at the Sleep call does not overflow.
                TimeSpan day = TimeSpan.FromHours(24d);
                double milliseconds = day.TotalMilliseconds;
                FSharpAsync<Unit> sleep = FSharpAsync.Sleep((int)milliseconds);
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new ReturnUnitFromBuilder(builder);
                // Wrapping the sleep in MakeAsync means the wait begins only when this async is
                // run, not when Invoke is called.
                return AsyncPrimitives.MakeAsync<Unit>(new BindActivation(sleep, next));
            }
        }

        /// <summary>
        /// Continuation that ignores the unit result of the previous step and returns the same
        /// stored computation every time.
        /// </summary>
        [Serializable]
        internal sealed class ContinueWith : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode()]
            internal ContinueWith(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Activation for running one step after another: Bind runs computation1 to completion and
        /// only then asks part2 for the next async.
        /// </summary>
        [Serializable]
        internal sealed class SequenceActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCode()]
            internal SequenceActivation(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        // One round: run the update step, ignore its errors, then wait a day.
        [Serializable]
        internal sealed class UpdateCheckIteration<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// The reference cells are shared, not copied, so a value written into them during one
            /// round is visible to the caller and to later rounds.
            /// </summary>
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public FSharpRef<string> mainWebsite;
            public FSharpRef<string> latestVersion;
            public FSharpRef<string> latestVersionDownload;
            public FSharpFunc<string, int[]> versionToArray;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder builder;

            [DebuggerNonUserCode()]
            internal UpdateCheckIteration(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> mainWebsite, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder a)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.mainWebsite = mainWebsite;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = a;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Delay puts off invoking RequestUpdate until this body runs, so each round builds
                // a fresh request instead of reusing one built earlier.
                FSharpAsync<Unit> body = builder.Delay<Unit>(new RequestUpdate<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, mainWebsite, latestVersion, latestVersionDownload, versionToArray, builder));
                FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler = new IgnoreExceptionHandler(builder);
                FSharpAsync<Unit> computation1 = AsyncPrimitives.MakeAsync<Unit>(new TryWithActivation(body, catchHandler));
                // The sleep comes after the guarded check, so the first check runs as soon as the
                // loop starts, and each later one a day after the previous round's check finished.
                FSharpAsync<Unit> wait = builder.Delay<Unit>(new DailySleep(builder));
                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new ContinueWith(wait);
                // Because the try-with result is bound to the sleep, a failed check still reaches
                // the wait instead of ending the loop.
                return AsyncPrimitives.MakeAsync<Unit>(new SequenceActivation(computation1, part2));
            }
        }

        /// <summary>
        /// Entry closure: invoking it returns the whole loop as a single async value.
        /// </summary>
        [Serializable]
        internal sealed class UpdateCheckLoop<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public FSharpRef<string> mainWebsite;
            public FSharpRef<string> latestVersion;
            public FSharpRef<string> latestVersionDownload;
            public FSharpFunc<string, int[]> versionToArray;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder builder;

            [DebuggerNonUserCode()]
            internal UpdateCheckLoop(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> mainWebsite, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder a)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.mainWebsite = mainWebsite;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = a;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // While evaluates UpdateLoopGuard before each round and stops once it returns
                // false; the delayed body makes every round call UpdateCheckIteration.Invoke
                // again, so each round gets newly built computations.
                return builder.While(UpdateLoopGuard.Instance, builder.Delay<Unit>(new UpdateCheckIteration<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, mainWebsite, latestVersion, latestVersionDownload, versionToArray, builder)));
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        public partial class EPExceptionHandler
        {
            /// <summary>
            /// Function from the unhandled-exception event arguments to unit, held as a field of
            /// the handler object.
            /// </summary>
            internal FSharpFunc<UnhandledExceptionEventArgs, Unit> handler;
        }
    }
}

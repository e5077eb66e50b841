using System;
using System.Net;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    public static partial class Intialise
    {
        internal sealed partial class SendCrashReportClosure<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// This runs only when the delayed report step starts. A new request object is created
            /// for each run rather than one being shared.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                HttpWebRequest webRequest = WebRequest.CreateHttp("https://licencing.appvendor.example/reporterror");
                // The report is posted as a UTF-8 JSON body, matching the content type below.
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json; charset=utf-8";
                FSharpAsyncBuilder defaultBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // Delay postpones the send until the async is run, so nothing goes over the
                // network while this chain is being assembled.
                FSharpAsync<Unit> sendReport = defaultBuilder.Delay<Unit>(new WriteCrashReportBody(crashDumStr, webRequest, defaultBuilder));
                FSharpFunc<Unit, FSharpAsync<Unit>> afterSend = new ShowCrashReportNumber<Key, NativeBitmapImage>(pars, builder, lang, webRequest);
                // The send runs first, and its unit result is then handed to the follow-up step.
                // An exception from either one propagates to the enclosing TryWith.
                return AsyncPrimitives.MakeAsync<Unit>(new CrashReportBindActivation(sendReport, afterSend));
            }
        }

#if OTHER_COPY // other copy of ReturnUnitActivation (Intialise.AdvertisingStart.cs)
        internal sealed class ReturnUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            internal ReturnUnit()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Completes the activation with the unit value, which is null in this
                // representation.
                return AsyncActivation<Unit>.Success(ctxt, null);
            }

            /// <summary>
            /// The class holds no state, so one shared instance serves every use.
            /// </summary>
            internal static readonly ReturnUnit Instance = new ReturnUnit();
        }
#endif

        internal sealed class AfterErrorNotice : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpAsyncBuilder builder;

            internal AfterErrorNotice(FSharpAsyncBuilder builder)
            {
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit noticeShown)
            {
                // Whatever the notice returns is discarded. The failure path then completes
                // normally with unit, so the caller continues as if the send had succeeded.
                return AsyncPrimitives.MakeAsync<Unit>(ReturnUnitActivation.Instance);
            }
        }

        internal sealed class NoticeThenReturn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal NoticeThenReturn(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // The notice computation is run first, and the binder runs only after it
                // completes.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        internal sealed class ReportFailed<Key, NativeBitmapImage> : FSharpFunc<Exception, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpAsyncBuilder builder;
            public ViewModel.Lang lang;

            internal ReportFailed(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, ViewModel.Lang lang)
            {
                this.pars = pars;
                this.builder = builder;
                this.lang = lang;
            }

            public override FSharpAsync<Unit> Invoke(Exception ex)
            {
                // The notice text is looked up in the user's language. The tuple carries a title
                // string, a message string and a true flag, passed to the host's notice function.
                FSharpAsync<Unit> notice = pars.infoMessageBox.Invoke(new Tuple<string, string, bool>(UIStrings.getString(lang, UIStrings.Strings.crash_therewasanerror),
                    UIStrings.getString(lang, UIStrings.Strings.crash_error), true));
                FSharpFunc<Unit, FSharpAsync<Unit>> afterNotice = new AfterErrorNotice(builder);
                // The notice is awaited before the failure path finishes, so the pause and
                // callback wait until the notice step completes.
                return AsyncPrimitives.MakeAsync<Unit>(new NoticeThenReturn(notice, afterNotice));
            }
        }

        internal sealed class SomeHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
        {
            public FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler;

            internal SomeHandler(FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler)
            {
                this.catchHandler = catchHandler;
            }

            public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception exn)
            {
                // This always returns Some, so every exception type is treated as handled and none
                // is rethrown by TryWith.
                return FSharpOption<FSharpAsync<Unit>>.Some(catchHandler.Invoke(exn));
            }
        }

        internal sealed class TryReport : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler;

            internal TryReport(FSharpAsync<Unit> computation, FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler)
            {
                this.computation = computation;
                this.catchHandler = catchHandler;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new SomeHandler(catchHandler));
            }
        }

        internal sealed class FinishStartup<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpAsyncBuilder builder;

            internal FinishStartup(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit slept)
            {
                // The host callback runs only after the second pause. Unit is represented as null
                // here. It is called exactly once per run of this sequence, on both the success
                // and the failure path.
                pars.environmentExit.Invoke(null);
                return builder.Zero();
            }
        }

        internal sealed class SleepThenFinish : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal SleepThenFinish(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // The pause completes before the binder invokes the host callback.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (DelayedFinish)
        internal sealed class DelayedFinish<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpAsyncBuilder builder;

            internal DelayedFinish(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // This is the second one-second pause, and it comes between the report step and
                // the completion callback.
                FSharpAsync<Unit> pause = FSharpAsync.Sleep(1000);
                FSharpFunc<Unit, FSharpAsync<Unit>> finish = new FinishStartup<Key, NativeBitmapImage>(pars, builder);
                return AsyncPrimitives.MakeAsync<Unit>(new SleepThenFinish(pause, finish));
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (ThenComputation)
        internal sealed class ThenComputation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpAsync<Unit> computation2;

            internal ThenComputation(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                // The same async value is returned each time. It is built with Delay, so each run
                // starts its own pause.
                return computation2;
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (SequenceSteps)
        internal sealed class SequenceSteps : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation1;
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            internal SequenceSteps(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // The first computation must finish before part2 runs. An exception from it skips
                // part2.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (AfterStartupCheck)
        internal sealed class AfterStartupCheck<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpAsyncBuilder builder;
            public ViewModel.Lang lang;
            public CrashReportInfo crashDumStr;
            public bool result;

            internal AfterStartupCheck(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, ViewModel.Lang lang, CrashReportInfo crashDumStr, bool result)
            {
                this.pars = pars;
                this.builder = builder;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
                this.result = result;
            }

            public override FSharpAsync<Unit> Invoke(Unit slept)
            {
                FSharpAsync<Unit> report;
                if (result)
                {
                    // Delay ensures the request is created only when the report step actually
                    // runs, not when this branch is taken.
                    FSharpAsync<Unit> sendReport = builder.Delay<Unit>(new SendCrashReportClosure<Key, NativeBitmapImage>(pars, builder, lang, crashDumStr));
                    FSharpFunc<Exception, FSharpAsync<Unit>> onError = new ReportFailed<Key, NativeBitmapImage>(pars, builder, lang);
                    // TryWith covers the whole send. Any exception thrown while building or
                    // sending the request is routed to ReportFailed instead of escaping. This lets
                    // the second pause and the completion callback still run after a failed send.
                    report = AsyncPrimitives.MakeAsync<Unit>(new TryReport(sendReport, onError));
                }
                else
                {
                    // When the startup check did not pass, no report is sent. The sequence still
                    // continues to the second pause and the completion callback.
                    report = builder.Zero();
                }
                FSharpAsync<Unit> finish = builder.Delay<Unit>(new DelayedFinish<Key, NativeBitmapImage>(pars, builder));
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new ThenComputation(finish);
                // The report step runs to completion before the finishing step starts. That
                // includes the error notice when sending fails. The finishing step is wrapped in
                // Delay, so its one-second pause only begins after the report step ends.
                return AsyncPrimitives.MakeAsync<Unit>(new SequenceSteps(report, next));
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (SleepThenAfterCheck)
        internal sealed class SleepThenAfterCheck : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal SleepThenAfterCheck(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // The first pause finishes before the check result is acted on.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (OnStartupResult)
        internal sealed class OnStartupResult<Key, NativeBitmapImage> : FSharpFunc<bool, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpAsyncBuilder builder;
            public ViewModel.Lang lang;
            public CrashReportInfo crashDumStr;

            internal OnStartupResult(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, ViewModel.Lang lang, CrashReportInfo crashDumStr)
            {
                this.pars = pars;
                this.builder = builder;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
            }

            /// <summary>
            /// canContinue decides later, after the pause, whether the report is sent.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(bool canContinue)
            {
                // This pause runs whatever the check result was. Together with the pause in
                // DelayedFinish, at least 1000 + 1000 = 2000 ms pass between the check result and
                // the completion callback, plus however long the report takes.
                FSharpAsync<Unit> pause = FSharpAsync.Sleep(1000);
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new AfterStartupCheck<Key, NativeBitmapImage>(pars, builder, lang, crashDumStr, canContinue);
                return AsyncPrimitives.MakeAsync<Unit>(new SleepThenAfterCheck(pause, next));
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (AwaitStartupResult)
        internal sealed class AwaitStartupResult : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<bool> computation;
            public FSharpFunc<bool, FSharpAsync<Unit>> binder;

            internal AwaitStartupResult(FSharpAsync<bool> computation, FSharpFunc<bool, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Awaits the startup check, then passes its bool result on to OnStartupResult.
                return AsyncPrimitives.Bind<Unit, bool>(ctxt, computation, binder);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs (AskUserToSendReport)
        internal sealed partial class AskUserToSendReport<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public FSharpAsyncBuilder builder;
            public ViewModel.Lang lang;
            public CrashReportInfo crashDumStr;

            internal AskUserToSendReport(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, ViewModel.Lang lang, CrashReportInfo crashDumStr)
            {
                this.pars = pars;
                this.builder = builder;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
            }
        }
#endif
    }
}

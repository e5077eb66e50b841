/*
 * Runs the crash-report flow as a chain of F# async closures. FlushThenReportClosure flushes the
 * telemetry logger, and then BuildCrashReportClosure builds a CrashReportInfo snapshot and runs
 * the crash-dump step under TryWithActivation with IgnoreExceptionHandler. It then asks the user
 * through pars.crashMessageBox whether to send a report. After the answer, AnswerReceivedClosure
 * waits one second, HandleAnswerClosure sends the report only on a yes, and
 * PauseBeforeResumeClosure waits another second before FinishStartup takes over. Each *Bind class
 * runs one computation and then its binder with AsyncPrimitives.Bind, and each *Continuation
 * ignores its unit input and returns a prebuilt computation.
 */
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MelriTra
{
    public static partial class Intialise
    {
        /// <summary>
        /// Last step of the chain: once started, it waits one second and then continues into
        /// FinishStartup through SleepThenFinish. Startup therefore resumes about one second after
        /// the report step, or after the no-op when the user declined.
        /// </summary>
        [Serializable]
        internal sealed class PauseBeforeResumeClosure<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Used here only to construct FinishStartup.
            /// </summary>
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            [DebuggerNonUserCode]
            internal PauseBeforeResumeClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars)
            {
                this.pars = pars;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // 1000 ms is one second; FSharpAsync.Sleep waits without blocking a thread.
                FSharpAsync<Unit> computation = FSharpAsync.Sleep(1000);
                // FinishStartup is created now but is only invoked with unit after the sleep
                // completes.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new FinishStartup<Key, NativeBitmapImage>(pars, ExtraTopLevelOperators.DefaultAsyncBuilder);
                return AsyncPrimitives.MakeAsync(new SleepThenFinish(computation, binder));
            }
        }

        /// <summary>
        /// Adapter that lets an existing computation act as the binder of a bind. It discards the
        /// unit result of the step before it.
        /// </summary>
        [Serializable]
        internal sealed class ResumeContinuation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal ResumeContinuation(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Returns the same instance on every call; because it was made with Delay, its
                // body runs each time it is started.
                return computation2;
            }
        }

        /// <summary>
        /// Activation body that sequences the report step (or the no-op) and then the resume step.
        /// </summary>
        [Serializable]
        internal sealed class ReportThenResumeBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCode]
            internal ReportThenResumeBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Bind starts computation1 in ctxt and, when it completes, passes its unit result
                // to part2, whose async continues in the same context. If computation1 raises,
                // part2 is never reached.
                return AsyncPrimitives.Bind(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Runs after the fade delay, with result holding the user's answer from the message box.
        /// </summary>
        [Serializable]
        internal sealed class HandleAnswerClosure<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ViewModel.Lang lang;

            public CrashReportInfo crashDumStr;

            /// <summary>
            /// True means the user agreed to send the report.
            /// </summary>
            public bool result;

            [DebuggerNonUserCode]
            internal HandleAnswerClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.Lang lang, CrashReportInfo crashDumStr, bool result)
            {
                this.pars = pars;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
                this.result = result;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsync<Unit> sendReport;
                // Only a yes answer builds the send step.
                if (result)
                {
                    // Delay defers SendCrashReportClosure until this step actually runs, so
                    // nothing is sent while the chain is being assembled.
                    FSharpAsync<Unit> delayed = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SendCrashReportClosure<Key, NativeBitmapImage>(pars, ExtraTopLevelOperators.DefaultAsyncBuilder, lang, crashDumStr));
                    // TryReport pairs the delayed send with ReportFailed, which receives pars and
                    // lang but not the report data.
                    sendReport = AsyncPrimitives.MakeAsync(new TryReport(delayed, new ReportFailed<Key, NativeBitmapImage>(pars, ExtraTopLevelOperators.DefaultAsyncBuilder, lang)));
                }
                else
                {
                    // Zero completes at once with unit, so a no answer goes straight to the resume
                    // step.
                    sendReport = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                // The resume step is built on both paths, so startup continues whether or not a
                // report was sent.
                FSharpAsync<Unit> resume = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new PauseBeforeResumeClosure<Key, NativeBitmapImage>(pars));
                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new ResumeContinuation(resume);
                // The report step runs first, then resume; this order keeps the second pause after
                // any sending.
                return AsyncPrimitives.MakeAsync(new ReportThenResumeBind(sendReport, part2));
            }
        }

        /// <summary>
        /// Sequences the one-second fade wait before HandleAnswerClosure.
        /// </summary>
        [Serializable]
        internal sealed class HandleAnswerBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal HandleAnswerBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Binder that receives the bool returned by the crash message box.
        /// </summary>
        [Serializable]
        internal sealed class AnswerReceivedClosure<Key, NativeBitmapImage> : FSharpFunc<bool, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ViewModel.Lang lang;

            public CrashReportInfo crashDumStr;

            [DebuggerNonUserCode]
            internal AnswerReceivedClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.Lang lang, CrashReportInfo crashDumStr)
            {
                this.pars = pars;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
            }

            public override FSharpAsync<Unit> Invoke(bool result)
            {
                // wait for the overlay to fade out
                FSharpAsync<Unit> computation = FSharpAsync.Sleep(1000);
                // The answer is captured in the closure because the binder after the sleep only
                // receives unit.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new HandleAnswerClosure<Key, NativeBitmapImage>(pars, lang, crashDumStr, result);
                return AsyncPrimitives.MakeAsync(new HandleAnswerBind(computation, binder));
            }
        }

        /// <summary>
        /// The only bind in this chain whose first computation yields a non-unit value: the bool
        /// answer is handed to AnswerReceivedClosure.
        /// </summary>
        [Serializable]
        internal sealed class AskForReportBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<bool> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<bool, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal AskForReportBind(FSharpAsync<bool> computation, FSharpFunc<bool, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Picks the prompt text for the current product and shows it through pars.crashMessageBox.
        /// </summary>
        [Serializable]
        internal sealed class AskForReportClosure<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Supplies crashMessageBox and product.
            /// </summary>
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ViewModel.Lang lang;

            public CrashReportInfo crashDumStr;

            [DebuggerNonUserCode]
            internal AskForReportClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.Lang lang, CrashReportInfo crashDumStr)
            {
                this.pars = pars;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The message box takes a string pair and yields the user's yes/no answer
                // asynchronously.
                FSharpFunc<Tuple<string, string>, FSharpAsync<bool>> invoke = pars.crashMessageBox;
                Tuple<string, string> arg;
                // The pair is the question first and the caption second, as both cases below show.
                switch (pars.product)
                {
                    case Product.EpicPen:
                        // Localized through lang, which was read from the toolbar view model when
                        // the crash was handled.
                        arg = new Tuple<string, string>(UIStrings.getString(lang, UIStrings.Strings.crash_wouldyouliketosendareport), UIStrings.getString(lang, UIStrings.Strings.crash_epicpenhascrashed));
                        break;

                    case Product.Tokyo:
                        // Fixed English text that ignores lang.
                        arg = new Tuple<string, string>("Would you like to send Brightline Software ltd an error report? This may help us figure out what went wrong and make Tokyo better in the future. We don't send any private or identifying information.", "Tokyo has crashed");
                        break;

                    default:
                        // Any other Product value throws before the box is shown. That fails this
                        // async, so the answer, report and resume steps of this chain never run.
                        throw new MatchFailureException("D:\\a\\1\\s\\EpicPen\\Initialise.fs", 208, 38);
                }

                // Calling invoke only builds the async; the box appears when the bind starts it.
                FSharpAsync<bool> computation = invoke.Invoke(arg);
                FSharpFunc<bool, FSharpAsync<Unit>> binder = new AnswerReceivedClosure<Key, NativeBitmapImage>(pars, lang, crashDumStr);
                return AsyncPrimitives.MakeAsync(new AskForReportBind(computation, binder));
            }
        }

        /// <summary>
        /// Same adapter role as ResumeContinuation, here for the prompt step.
        /// </summary>
        [Serializable]
        internal sealed class AskForReportContinuation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal AskForReportContinuation(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs the guarded crash-dump step first and the prompt second.
        /// </summary>
        [Serializable]
        internal sealed class SendThenAskBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCode]
            internal SendThenAskBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Runs after the logger flush and gathers everything the report carries at the moment of
        /// the crash.
        /// </summary>
        [Serializable]
        internal sealed class BuildCrashReportClosure<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            /// <summary>
            /// Copied into an F# list when the report is built, so later additions to this List are
            /// not in the report.
            /// </summary>
            public List<string> globalTraceStack;

            public ViewModel.ToolsViewModel toolbarViewModel;

            /// <summary>
            /// Passed unchanged into the report.
            /// </summary>
            public object args;

            [DebuggerNonUserCode]
            internal BuildCrashReportClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel, object args)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.toolbarViewModel = toolbarViewModel;
                this.args = args;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The language is read once here and reused for the prompt and for the report
                // send.
                ViewModel.Lang lang = toolbarViewModel.Lang.Value;
                // Captured once and used both for the timestamp string and by CrashDumpWriter, so
                // the two agree.
                DateTime utcNow = DateTime.UtcNow;
                // The "o" round-trip format of a UTC DateTime ends with a Z suffix.
                string timestamp = utcNow.ToString("o");
                // A tag of 1 gives "mac"; any other tag, for example 0, gives "windows".
                string os = (pars.OSType.Tag != 1) ? "windows" : "mac";

                FSharpList<InkWindow.ScreenInfo> screens;
                // The screen query can fail during a crash; any exception falls back to an empty
                // list, so the report is still built.
                try
                {
                    screens = pars.getScreenLayoutInfo.Invoke(null);
                }
                catch
                {
                    screens = FSharpList<InkWindow.ScreenInfo>.Empty;
                }

                // The flag after Is64BitOperatingSystem is true for every release channel except
                // Stable. Is64BitOperatingSystem describes the OS, not the process.
                CrashReportInfo crashReportInfo = new CrashReportInfo(timestamp, pars.gitSHA, pars.appVersion, os, pars.OSBuildInfo, Environment.Is64BitOperatingSystem, pars.releaseChannel != ReleaseChannel.Stable, pars.axiom, screens, args, SeqModule.ToList(globalTraceStack));

                // CrashDumpWriter receives the same utcNow and report instance as the prompt step.
                FSharpAsync<Unit> delayedSend = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new CrashDumpWriter<Key, NativeBitmapImage>(pars, ExtraTopLevelOperators.DefaultAsyncBuilder, utcNow, crashReportInfo));
                // Exceptions from the dump step are passed to IgnoreExceptionHandler instead of
                // failing the chain, so the prompt is still reached when that handler completes
                // normally.
                FSharpAsync<Unit> sendReport = AsyncPrimitives.MakeAsync(new TryWithActivation(delayedSend, new IgnoreExceptionHandler(ExtraTopLevelOperators.DefaultAsyncBuilder)));
                FSharpAsync<Unit> askForReport = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AskForReportClosure<Key, NativeBitmapImage>(pars, lang, crashReportInfo));
                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new AskForReportContinuation(askForReport);
                // Dump step first, then the user prompt.
                return AsyncPrimitives.MakeAsync(new SendThenAskBind(sendReport, part2));
            }
        }

        /// <summary>
        /// Sequences the logger flush before BuildCrashReportClosure.
        /// </summary>
        [Serializable]
        internal sealed class FlushThenReportBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal FlushThenReportBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry of the chain: it flushes telemetry and then starts building the report.
        /// </summary>
        [Serializable]
        internal sealed class FlushThenReportClosure<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public List<string> globalTraceStack;

            /// <summary>
            /// Only tryFlush is used from this record.
            /// </summary>
            public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;

            public ViewModel.ToolsViewModel toolbarViewModel;

            public object args;

            [DebuggerNonUserCode]
            internal FlushThenReportClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, ViewModel.ToolsViewModel toolbarViewModel, object args)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.logger = logger;
                this.toolbarViewModel = toolbarViewModel;
                this.args = args;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // F# unit is represented as null when invoked from C#. If the flush raises, the
                // report is never built.
                FSharpAsync<Unit> flush = logger.tryFlush.Invoke(null);
                // toolbarViewModel is passed on only so that the language can be read at crash
                // time.
                FSharpFunc<Unit, FSharpAsync<Unit>> part = new BuildCrashReportClosure<Key, NativeBitmapImage>(pars, globalTraceStack, toolbarViewModel, args);
                return AsyncPrimitives.MakeAsync(new FlushThenReportBind(flush, part));
            }
        }

        /// <summary>
        /// Same adapter role as the other continuations: it ignores unit and returns the stored
        /// computation.
        /// </summary>
        [Serializable]
        internal sealed class FlushThenReportContinuation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal FlushThenReportContinuation(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                return computation2;
            }
        }

        [Serializable]
        internal sealed partial class ReportThenRunHandlerBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            /// <summary>
            /// Runs first within this bind.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            /// <summary>
            /// Receives the unit result of computation1 and supplies the async that runs next.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
        }
    }
}

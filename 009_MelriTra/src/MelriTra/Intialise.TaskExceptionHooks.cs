using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Control;
using EpicPenCommonUtils;
using Newtonsoft.Json;
namespace MelriTra
{
    public static partial class Intialise
    {
#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (AskUserToSendReport)
        internal sealed partial class AskUserToSendReport<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Both prompt strings are looked up in the language captured when the report was
                // built. They are not looked up in the current setting.
                FSharpAsync<bool> askUser = pars.crashMessageBox.Invoke(new Tuple<string, string>(UIStrings.getString(lang, UIStrings.Strings.crash_wouldyouliketosendareport), UIStrings.getString(lang, UIStrings.Strings.crash_epicpenhascrashed)));
                FSharpFunc<bool, FSharpAsync<Unit>> onAnswer = new Intialise.OnStartupResult<Key, NativeBitmapImage>(pars, builder, lang, crashDumStr);
                return AsyncPrimitives.MakeAsync<Unit>(new Intialise.AwaitStartupResult(askUser, onAnswer));
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (AskForReportContinuation)
        [Serializable]
        internal sealed class AskForReportContinuation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCodeAttribute]
            internal AskForReportContinuation(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            /// <summary>
            /// The unit argument is ignored. The stored computation is returned as is, so this can
            /// serve as the continuation after the send step.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (SendThenAskBind)
        [Serializable]
        internal sealed class SendThenAskBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCodeAttribute]
            internal SendThenAskBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Bind runs computation1 to completion, then hands its result to part2 on the same
                // activation.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (BuildAndTraceCrashReport)
        [Serializable]
        internal sealed class BuildAndTraceCrashReport<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public List<string> globalTraceStack;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public object args;
            
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder builder;

            [DebuggerNonUserCodeAttribute]
            internal BuildAndTraceCrashReport(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel, object args, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.toolbarViewModel = toolbarViewModel;
                this.args = args;
                this.builder = builder;
            }

            /// <summary>
            /// Builds the crash report from the params, the trace lines and the event argument. It
            /// traces the report, then composes a flow of sending followed by asking the user.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The language is read once, when the report is built. The same value is later
                // passed to the prompt.
                ViewModel.Lang lang = toolbarViewModel.Lang.Value;
                DateTime now = DateTime.UtcNow;
                // UtcNow has Kind Utc, so the round-trip "o" format gives seven fractional-second
                // digits and a trailing "Z".
                string timestamp = now.ToString("o");
                // A Tag of 1 gives "mac", and every other tag value gives "windows".
                string platform = pars.OSType.Tag == 1 ? "mac" : "windows";

                FSharpList<InkWindow.ScreenInfo> screens;
                // Reading the screens must not stop a crash report. Any exception here falls back
                // to an empty screen list, and the report still goes out.
                try
                {
                    screens = pars.getScreenLayoutInfo.Invoke(null);
                }
                catch (Exception)
                {
                    screens = FSharpList<InkWindow.ScreenInfo>.Empty;
                }

                // SeqModule.ToList copies the trace lines into an F# list at this moment. Lines
                // added to globalTraceStack later do not change this report.
                Intialise.CrashReportInfo report = new Intialise.CrashReportInfo(timestamp, pars.gitSHA, pars.appVersion, platform, pars.OSBuildInfo, Environment.Is64BitOperatingSystem, pars.releaseChannel, pars.axiom, screens, args, SeqModule.ToList(globalTraceStack));
                // The payload is serialized and traced before any sending. A failed send still
                // leaves the full report in the trace output.
                string payload = JsonConvert.SerializeObject(report);
                Utils.trace<string>(ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("CRASH TELEMETRY PAYLOAD: %s")).Invoke(payload));

                // Delay defers building the send step until the composed flow runs it. Nothing is
                // sent while the report is only being assembled.
                FSharpAsync<Unit> send = builder.Delay(new Intialise.CrashDumpWriter<Key, NativeBitmapImage>(pars, builder, now, report));
                FSharpFunc<Exception, FSharpAsync<Unit>> onError = new Intialise.IgnoreExceptionHandler(builder);
                FSharpAsync<Unit> trySend = AsyncPrimitives.MakeAsync<Unit>(new Intialise.TryWithActivation(send, onError));
                // The prompt is also delayed, so its strings are built only after the send step
                // has completed.
                FSharpAsync<Unit> askUser = builder.Delay(new Intialise.AskUserToSendReport<Key, NativeBitmapImage>(pars, builder, lang, report));
                FSharpFunc<Unit, FSharpAsync<Unit>> then = new Intialise.AskForReportContinuation(askUser);
                // Order matters here: the send finishes first, and only then does the user prompt
                // run. The report goes out whatever the user later answers.
                return AsyncPrimitives.MakeAsync<Unit>(new Intialise.SendThenAskBind(trySend, then));
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (RunCrashReportSynchronously)
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class RunCrashReportSynchronously<Key, NativeBitmapImage>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public List<string> globalTraceStack;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public object args;

            public RunCrashReportSynchronously(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel, object args)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.toolbarViewModel = toolbarViewModel;
                this.args = args;
            }

            /// <summary>
            /// Runs on the pool thread started from ReportCrashOnPoolThread.Invoke. The builder here is
            /// the shared default async builder.
            /// </summary>
            internal Unit Invoke()
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                FSharpAsync<Unit> computation = builder.Delay(new Intialise.BuildAndTraceCrashReport<Key, NativeBitmapImage>(pars, globalTraceStack, toolbarViewModel, args, builder));
                // Passing null for the timeout and the cancellation token means no time limit and
                // the default token, so this waits for as long as the send and the prompt take.
                return FSharpAsync.RunSynchronously(computation, null, null);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (ReportCrashOnPoolThread)
        [Serializable]
        internal sealed class ReportCrashOnPoolThread<Key, NativeBitmapImage> : FSharpFunc<object, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public List<string> globalTraceStack;

            public ViewModel.ToolsViewModel toolbarViewModel;

            [DebuggerNonUserCodeAttribute]
            internal ReportCrashOnPoolThread(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.toolbarViewModel = toolbarViewModel;
            }

            /// <summary>
            /// Here args is the event argument passed in by the exception hooks. It is carried into
            /// the report unchanged.
            /// </summary>
            public override Unit Invoke(object args)
            {
                // Task.Run moves the crash flow onto a pool thread, and .Result blocks the raising
                // thread until the flow finishes, including the wait for the user's answer. If the
                // flow throws, the error comes back wrapped in an AggregateException from .Result.
                _ = Task.Run<Unit>(new Func<Unit>(new Intialise.RunCrashReportSynchronously<Key, NativeBitmapImage>(pars, globalTraceStack, toolbarViewModel, args).Invoke)).Result;
                // Unit is represented as null. Returning null is the normal result.
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (AddUnhandledExceptionHandler)
        [Serializable]
        internal sealed class AddUnhandledExceptionHandler : FSharpFunc<UnhandledExceptionEventHandler, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public AppDomain eventTarget;

            [DebuggerNonUserCodeAttribute]
            internal AddUnhandledExceptionHandler(AppDomain eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            /// <summary>
            /// AppDomain events hold the delegate until it is removed. A handler added twice runs
            /// twice.
            /// </summary>
            public override Unit Invoke(UnhandledExceptionEventHandler eventDelegate)
            {
                // This is Event::Add()
                eventTarget.UnhandledException += eventDelegate;
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (RemoveUnhandledExceptionHandler)
        [Serializable]
        internal sealed class RemoveUnhandledExceptionHandler : FSharpFunc<UnhandledExceptionEventHandler, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public AppDomain eventTarget;
        
            [DebuggerNonUserCodeAttribute]
            internal RemoveUnhandledExceptionHandler(AppDomain eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(UnhandledExceptionEventHandler eventDelegate)
            {
                // This is Event::Remove()
                eventTarget.UnhandledException -= eventDelegate;
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (UnhandledExceptionCallback)
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class UnhandledExceptionCallback
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback;

            public UnhandledExceptionCallback(FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// Adapts the curried F# callback to the two-argument .NET delegate shape, passing the
            /// sender and the event args together.
            /// </summary>
            internal void Invoke(object delegateArg0, UnhandledExceptionEventArgs delegateArg1)
            {
                FSharpFunc<object, UnhandledExceptionEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (CreateUnhandledExceptionHandler)
        [Serializable]
        internal sealed class CreateUnhandledExceptionHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>>, UnhandledExceptionEventHandler>
        {
            [DebuggerNonUserCodeAttribute]
            internal CreateUnhandledExceptionHandler()
            {
            }

            public override UnhandledExceptionEventHandler Invoke(FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback)
            {
                {
                    return new UnhandledExceptionEventHandler(new Intialise.UnhandledExceptionCallback(callback).Invoke);
                }
            }

            /// <summary>
            /// The class holds no state, so a single shared instance is enough.
            /// </summary>
            internal static readonly Intialise.CreateUnhandledExceptionHandler Instance = new Intialise.CreateUnhandledExceptionHandler();
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (ForwardUnhandledException)
        [Serializable]
        internal sealed class ForwardUnhandledException : FSharpFunc<UnhandledExceptionEventArgs, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, Unit> handleException;

            [DebuggerNonUserCodeAttribute]
            internal ForwardUnhandledException(FSharpFunc<object, Unit> handleException)
            {
                this.handleException = handleException;
            }

            public override Unit Invoke(UnhandledExceptionEventArgs arg00)
            {
                return handleException.Invoke(arg00);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (CallExceptionHandler)
        [Serializable]
        internal sealed class CallExceptionHandler : FSharpFunc<UnhandledExceptionEventArgs, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public Intialise.EPExceptionHandler objectArg;

            [DebuggerNonUserCodeAttribute]
            internal CallExceptionHandler(Intialise.EPExceptionHandler objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(UnhandledExceptionEventArgs arg00)
            {
                // Forwards only the event args. The sender has already been dropped by
                // WrapInExceptionHandler.
                objectArg.UnhandledExceptionHandler(arg00);
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (WrapInExceptionHandler)
        [Serializable]
        internal sealed class WrapInExceptionHandler : FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>>
        {
            public FSharpFunc<object, Unit> handleException;

            [DebuggerNonUserCodeAttribute]
            internal WrapInExceptionHandler(FSharpFunc<object, Unit> handleException)
            {
                this.handleException = handleException;
            }

            /// <summary>
            /// The sender is ignored. Each raised event creates a new EPExceptionHandler around the
            /// same handleException function.
            /// </summary>
            public override FSharpFunc<UnhandledExceptionEventArgs, Unit> Invoke(object _arg1)
            {
                Intialise.EPExceptionHandler handler = new Intialise.EPExceptionHandler(new Intialise.ForwardUnhandledException(handleException));
                return new Intialise.CallExceptionHandler(handler);
            }
        }
#endif

#if OTHER_COPY // other copy of the crash-report closures of Intialise.CrashReportFlow.cs and Intialise.UnhandledExceptionHooks.cs (HandleExceptionDelegate)
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class HandleExceptionDelegate
        {
            public FSharpFunc<object, Unit> handleException;

            public HandleExceptionDelegate(FSharpFunc<object, Unit> handleException)
            {
                this.handleException = handleException;
            }

            /// <summary>
            /// Builds a new WrapInExceptionHandler on every event, so no handler state carries over
            /// from one unhandled exception to the next.
            /// </summary>
            internal void Invoke(object delegateArg0, UnhandledExceptionEventArgs delegateArg1)
            {
                FSharpFunc<object, UnhandledExceptionEventArgs>.InvokeFast(new Intialise.WrapInExceptionHandler(handleException), delegateArg0, delegateArg1);
            }
        }
#endif

        [Serializable]
        internal sealed class AddUnobservedTaskExceptionHandler : FSharpFunc<EventHandler<UnobservedTaskExceptionEventArgs>, Unit>
        {
            [DebuggerNonUserCodeAttribute]
            internal AddUnobservedTaskExceptionHandler()
            {
            }

            public override Unit Invoke(EventHandler<UnobservedTaskExceptionEventArgs> eventDelegate)
            {
                {
                    // This is Event::Add()
                    TaskScheduler.UnobservedTaskException += eventDelegate;
                    return null;
                }
            }

            internal static readonly Intialise.AddUnobservedTaskExceptionHandler Instance = new Intialise.AddUnobservedTaskExceptionHandler();
        }

        [Serializable]
        internal sealed class RemoveUnobservedTaskExceptionHandler : FSharpFunc<EventHandler<UnobservedTaskExceptionEventArgs>, Unit>
        {
            [DebuggerNonUserCodeAttribute]
            internal RemoveUnobservedTaskExceptionHandler()
            {
            }

            /// <summary>
            /// TaskScheduler.UnobservedTaskException is a static event for the whole process.
            /// Removal only works with the same delegate instance that was added.
            /// </summary>
            public override Unit Invoke(EventHandler<UnobservedTaskExceptionEventArgs> eventDelegate)
            {
                {
                    // This is Event::Remove()
                    TaskScheduler.UnobservedTaskException -= eventDelegate;
                    return null;
                }
            }

            internal static readonly Intialise.RemoveUnobservedTaskExceptionHandler Instance = new Intialise.RemoveUnobservedTaskExceptionHandler();
        }

        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class UnobservedTaskExceptionCallback
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<UnobservedTaskExceptionEventArgs, Unit>> callback;

            public UnobservedTaskExceptionCallback(FSharpFunc<object, FSharpFunc<UnobservedTaskExceptionEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, UnobservedTaskExceptionEventArgs delegateArg1)
            {
                FSharpFunc<object, UnobservedTaskExceptionEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1);
            }
        }

        [Serializable]
        internal sealed class CreateUnobservedTaskExceptionHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<UnobservedTaskExceptionEventArgs, Unit>>, EventHandler<UnobservedTaskExceptionEventArgs>>
        {
            [DebuggerNonUserCodeAttribute]
            internal CreateUnobservedTaskExceptionHandler()
            {
            }

            public override EventHandler<UnobservedTaskExceptionEventArgs> Invoke(FSharpFunc<object, FSharpFunc<UnobservedTaskExceptionEventArgs, Unit>> callback)
            {
                {
                    return new EventHandler<UnobservedTaskExceptionEventArgs>(new Intialise.UnobservedTaskExceptionCallback(callback).Invoke);
                }
            }

            internal static readonly Intialise.CreateUnobservedTaskExceptionHandler Instance = new Intialise.CreateUnobservedTaskExceptionHandler();
        }

        [Serializable]
        internal sealed class ForwardUnobservedTaskException : FSharpFunc<UnobservedTaskExceptionEventArgs, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, Unit> handleException;

            [DebuggerNonUserCodeAttribute]
            internal ForwardUnobservedTaskException(FSharpFunc<object, Unit> handleException)
            {
                this.handleException = handleException;
            }

            public override Unit Invoke(UnobservedTaskExceptionEventArgs arg00)
            {
                return handleException.Invoke(arg00);
            }
        }

        [Serializable]
        internal sealed class SubscribeOnContextTypeFunc : FSharpTypeFunc
        {
            [DebuggerNonUserCodeAttribute]
            internal SubscribeOnContextTypeFunc()
            {
            }

            [DebuggerNonUserCodeAttribute]
            public override object Specialize<T>()
            {
                {
                    // Each call to Specialize returns a new closure for the requested element
                    // type.
                    return new Intialise.SubscribeOnContextFunc<T>(this);
                }
            }

            internal static readonly Intialise.SubscribeOnContextTypeFunc Instance = new Intialise.SubscribeOnContextTypeFunc();
        }

        [Serializable]
        internal sealed class SubscribeOnContextFunc<T> : OptimizedClosures.FSharpFunc<FSharpFunc<T, Unit>, IObservable<T>, IDisposable>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public Intialise.SubscribeOnContextTypeFunc owner;

            [DebuggerNonUserCodeAttribute]
            internal SubscribeOnContextFunc(Intialise.SubscribeOnContextTypeFunc owner)
            {
                this.owner = owner;
            }

            public override IDisposable Invoke(FSharpFunc<T, Unit> func, IObservable<T> obv)
            {
                // SynchronizationContext.Current is read when this runs, so the subscription must
                // be made on the thread whose context should receive the callbacks.
                IObservable<T> observed = FSharp.Control.Reactive.ObservableModule.observeOnContext(SynchronizationContext.Current, obv);
                return Utils.robustSubscribe(func, observed);
            }
        }

        [Serializable]
        internal sealed class BehaviorSubjectPublisher : FSharpFunc<Unit, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public BehaviorSubject<Unit> objectArg;

            [DebuggerNonUserCodeAttribute]
            internal BehaviorSubjectPublisher(BehaviorSubject<Unit> objectArg)
            {
                this.objectArg = objectArg;
            }

            /// <summary>
            /// OnNext on a BehaviorSubject also stores the value as the latest one, which is then
            /// replayed to later subscribers.
            /// </summary>
            public override Unit Invoke(Unit arg00)
            {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        [Serializable]
        internal sealed partial class SubjectPublisher : FSharpFunc<Unit, Unit>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public System.Reactive.Subjects.Subject<Unit> objectArg;

            [DebuggerNonUserCodeAttribute]
            internal SubjectPublisher(System.Reactive.Subjects.Subject<Unit> objectArg)
            {
                this.objectArg = objectArg;
            }
        }
    }
}

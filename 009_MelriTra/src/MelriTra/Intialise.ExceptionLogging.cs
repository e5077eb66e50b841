using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    public static partial class Intialise
    {
        internal sealed partial class UnhandledExceptionLogger<Key, NativeBitmapImage> : FSharpFunc<object, Unit>
        {
            /// <summary>
            /// Handles unhandled exceptions. It gathers environment details, the recent trace and
            /// screen info into one telemetry event of type Exception, named "unhandledException".
            /// </summary>
            public override Unit Invoke(object args)
            {
                // Copy the trace into an array first, so that lines appended while the report is
                // being built do not change what gets sent.
                string[] traceStack = SeqModule.ToArray<string>(globalTraceStack);
                string osType = pars.OSType.IsMac ? "mac" : "windows";
                object screens;
                // Reading screens can itself throw while the app is already failing. The error is
                // swallowed so the exception report is still sent.
                try
                {
                    screens = pars.getScreenLayoutInfo.Invoke(null);
                }
                catch (Exception)
                {
                    // An empty list stands in for the screen data when it cannot be read, so the
                    // "screens" key is always present.
                    screens = FSharpList<object>.Empty;
                }
                // The map keys are the property names the telemetry receives. Renaming a key
                // changes the field name that is reported.
                var properties = new FSharpMap<string, object>(new[]
                {
                    new Tuple<string, object>("axiom", (object)pars.axiom),
                    new Tuple<string, object>("ex", args),
                    new Tuple<string, object>("traceStack", traceStack),
                    new Tuple<string, object>("releaseChannel", pars.releaseChannel.ToString()),
                    new Tuple<string, object>("OSType", osType),
                    new Tuple<string, object>("OSBuildInfo", (object)pars.OSBuildInfo),
                    new Tuple<string, object>("Is64BitOS", Environment.Is64BitOperatingSystem),
                    new Tuple<string, object>("gitsha", (object)pars.gitSHA),
                    new Tuple<string, object>("screens", screens)
                });
                // The exception object itself goes under "ex". The trace is sent as the snapshot
                // array, not as the live list.
                Intialise.LogTelemetry<Key, NativeBitmapImage>(pars, logger, initalSettings, sessionId, new Tuple<TelemetryEventType, string, FSharpMap<string, object>>(TelemetryEventType.Exception, "unhandledException", properties));
                // F# unit is represented as null on the .NET side.
                return null;
            }
        }

#if OTHER_COPY // other copy of TwoArgFormatter/SecondArgFormatter in Intialise.CrashReportInfo.cs (ForwardingStringFunc)
        [Serializable]
        internal sealed class ForwardingStringFunc : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> func;

            [DebuggerNonUserCode]
            internal ForwardingStringFunc(FSharpFunc<string, string> func)
            {
                this.func = func;
            }
            public override string Invoke(string value)
            {
                // Pure forwarding; the result and any exception come from the wrapped function.
                return func.Invoke(value);
            }
        }
#endif

#if OTHER_COPY // other copy of TwoArgFormatter/SecondArgFormatter in Intialise.CrashReportInfo.cs (ForwardingCurriedStringFunc)
        [Serializable]
        internal sealed class ForwardingCurriedStringFunc : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> curried;

            [DebuggerNonUserCode]
            internal ForwardingCurriedStringFunc(FSharpFunc<string, FSharpFunc<string, string>> curried)
            {
                this.curried = curried;
            }
            public override FSharpFunc<string, string> Invoke(string value)
            {
                FSharpFunc<string, string> inner = curried.Invoke(value);
                // The inner function is wrapped again, so each partially applied result forwards
                // its calls to the one returned by the curried function.
                return new Intialise.ForwardingStringFunc(inner);
            }
        }
#endif

#if OTHER_COPY // other copy of TraceStackAppender in Intialise.CrashReportInfo.cs (TraceLogAppender)
        [Serializable]
        internal sealed class TraceLogAppender : FSharpFunc<string, Unit>
        {
            public List<string> globalTraceStack;

            [DebuggerNonUserCode]
            internal TraceLogAppender(List<string> globalTraceStack)
            {
                this.globalTraceStack = globalTraceStack;
            }
            public override Unit Invoke(string ln)
            {
                // Appends the line through the truncating helper, so the shared list is kept from
                // growing without limit.
                Intialise.AddToTraceStack(globalTraceStack, ln);
                return null;
            }
        }
#endif

        [Serializable]
        internal sealed partial class EventSubscriber<T> : FSharpFunc<IObservable<T>, IDisposable>
        {
            public FSharpFunc<T, Unit> func;

            [DebuggerNonUserCode]
            internal EventSubscriber(FSharpFunc<T, Unit> func)
            {
                this.func = func;
            }
        }

        [Serializable]
        internal sealed class OnEventTypeFunc : FSharpTypeFunc
        {
            /// <summary>
            /// Stateless, so one shared instance serves every use.
            /// </summary>
            internal static readonly Intialise.OnEventTypeFunc Instance = new Intialise.OnEventTypeFunc();

            [DebuggerNonUserCode]
            internal OnEventTypeFunc()
            {
            }
            [DebuggerNonUserCode]
            public override object Specialize<T>()
            {
                // Makes a new closure for each type argument requested. Only the type function is
                // captured.
                return new Intialise.OnEventFunc<T>(this);
            }
        }

        [Serializable]
        internal sealed class OnEventFunc<T> : OptimizedClosures.FSharpFunc<FSharpFunc<T, Unit>, IObservable<T>, IDisposable>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Intialise.OnEventTypeFunc typeFunc;

            [DebuggerNonUserCode]
            internal OnEventFunc(Intialise.OnEventTypeFunc typeFunc)
            {
                this.typeFunc = typeFunc;
            }
            public override IDisposable Invoke(FSharpFunc<T, Unit> func, IObservable<T> obv)
            {
                // Subscribes the handler to the observable and returns the subscription. Disposing
                // it stops the handler from being called.
                return Intialise.SubscribeWith<T>(func).Invoke(obv);
            }
        }

#if OTHER_COPY // other copy of BehaviorSubjectPublisher in Intialise.TaskExceptionHooks.cs
        [Serializable]
        internal sealed class BehaviorSubjectPublisher : FSharpFunc<Unit, Unit>
        {
            public BehaviorSubject<Unit> bs;

            [DebuggerNonUserCode]
            internal BehaviorSubjectPublisher(BehaviorSubject<Unit> bs)
            {
                this.bs = bs;
            }
            public override Unit Invoke(Unit value)
            {
                // A BehaviorSubject keeps this last value, so subscribers that join later still
                // receive it.
                bs.OnNext(value);
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of SubjectPublisher in Intialise.TaskExceptionHooks.cs and Intialise.SettingsClosures.cs
        [Serializable]
        internal sealed class SubjectPublisher : FSharpFunc<Unit, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Subject<Unit> subject;

            [DebuggerNonUserCode]
            internal SubjectPublisher(Subject<Unit> subject)
            {
                this.subject = subject;
            }
            public override Unit Invoke(Unit value)
            {
                // A plain Subject keeps no value. Subscribers that join after this call miss it.
                subject.OnNext(value);
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of AsyncReturnUnit (Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class AsyncReturnUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            internal static readonly Intialise.AsyncReturnUnit Instance = new Intialise.AsyncReturnUnit();

            [DebuggerNonUserCode]
            internal AsyncReturnUnit()
            {
            }
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Completes at once with unit, so binding to this ends the chain with no further
                // work.
                return AsyncActivation<Unit>.Success(ctxt, (Unit)null);
            }
        }
#endif

#if OTHER_COPY // other copy of ReturnUnitAsync (Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class ReturnUnitAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal static readonly Intialise.ReturnUnitAsync Instance = new Intialise.ReturnUnitAsync();

            [DebuggerNonUserCode]
            internal ReturnUnitAsync()
            {
            }
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // A fresh async is made on each call, but every one shares the same stateless
                // body.
                return AsyncPrimitives.MakeAsync<Unit>(Intialise.AsyncReturnUnit.Instance);
            }
        }
#endif

#if OTHER_COPY // other copy of BindAfterAdvertising (Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class BindAfterAdvertising : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindAfterAdvertising(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Runs the computation, then passes its unit result to the binder on the same
                // async context.
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }
#endif

#if OTHER_COPY // other copy of InitialiseAdvertisingStep (Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class InitialiseAdvertisingStep<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.AdvertisingViewModel advertisingViewModel;

            [DebuggerNonUserCode]
            internal InitialiseAdvertisingStep(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.AdvertisingViewModel advertisingViewModel)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
            }
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The advertising computation is built here but only runs when it is bound below.
                // Language and pro status are read now, at the moment this step runs.
                FSharpAsync<Unit> advertising = Advertising.initialiseAdvertising<Key>(toolbarViewModel.Lang, advertisingViewModel, toolbarViewModel.isPro, pars.platform, pars.webAccess, pars.urlOpener, null);
                FSharpFunc<Unit, FSharpAsync<Unit>> next = Intialise.ReturnUnitAsync.Instance;
                // Runs advertising, then finishes with unit through the shared step.
                return AsyncPrimitives.MakeAsync<Unit>(new Intialise.BindAfterAdvertising(advertising, next));
            }
        }
#endif

#if OTHER_COPY // other copy of BindAfterDelay (Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class BindAfterDelay : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindAfterDelay(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Runs the delay first; the advertising step only begins once it has completed.
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }
#endif

#if OTHER_COPY // other copy of DelayedAdvertisingStart (Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class DelayedAdvertisingStart<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.AdvertisingViewModel advertisingViewModel;

            [DebuggerNonUserCode]
            internal DelayedAdvertisingStart(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.AdvertisingViewModel advertisingViewModel)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
            }
            /// <summary>
            /// Builds the chain of a sleep followed by the advertising step. It runs each time this
            /// is invoked.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Wait 5000 ms before advertising starts, so it does not compete with startup
                // work.
                var delay = FSharpAsync.Sleep(5000);
                var next = new Intialise.InitialiseAdvertisingStep<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel);
                return AsyncPrimitives.MakeAsync<Unit>(new Intialise.BindAfterDelay(delay, next));
            }
        }
#endif

#if OTHER_COPY // other copy of StartAdvertisingOnTrigger (OnToolbarFirstVisible in Intialise.AdvertisingStart.cs)
        [Serializable]
        internal sealed class StartAdvertisingOnTrigger<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.AdvertisingViewModel advertisingViewModel;

            [DebuggerNonUserCode]
            internal StartAdvertisingOnTrigger(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.AdvertisingViewModel advertisingViewModel)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.advertisingViewModel = advertisingViewModel;
            }
            /// <summary>
            /// The bool from the trigger is not read. Every trigger starts its own delayed
            /// advertising run.
            /// </summary>
            public override Unit Invoke(bool triggered)
            {
                // Delay wraps the steps so that nothing, including the sleep, runs until the
                // computation is started.
                FSharpAsync<Unit> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new Intialise.DelayedAdvertisingStart<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel));
                // Starts the work in the background without waiting for it. The null option means
                // no cancellation token is passed.
                FSharpAsync.Start(computation, (FSharpOption<System.Threading.CancellationToken>)null);
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of Identity in Intialise.SettingsClosures.cs
        [Serializable]
        internal sealed class Identity : FSharpFunc<bool, bool>
        {
            /// <summary>
            /// Returns its input unchanged. The single shared instance is enough because it holds
            /// no state.
            /// </summary>
            internal static readonly Intialise.Identity Instance = new Intialise.Identity();

            [DebuggerNonUserCode]
            internal Identity()
            {
            }
            public override bool Invoke(bool x)
            {
                return x;
            }
        }
#endif

#if OTHER_COPY // other copy of RestoreDefaultSettings (Intialise.SettingsClosures.cs)
        /// <summary>
        /// Resets the settings and palette colours to the defaults held in pars.
        /// </summary>
        [Serializable]
        internal sealed class RestoreDefaultSettings<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            [DebuggerNonUserCode]
            internal RestoreDefaultSettings(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
            }
            public override Unit Invoke(Unit unitVar)
            {
                // Every setting is pushed through its subject, so anything subscribed sees the
                // default right away. This one is passed as is, while the others below are read
                // through Value.
                settingsViewModel.RememberContentWhenClosed.OnNext(pars.defaultSettings.rememberContentWhenClosed);
                settingsViewModel.EachToolHasOwnSize.OnNext(pars.defaultSettings.eachToolHasOwnSize.Value);
                settingsViewModel.GhostModeDisabled.OnNext(pars.defaultSettings.ghostModeDisabled.Value);
                settingsViewModel.showTooltipForCurrentTool.OnNext(pars.defaultSettings.showTooltipForCurrentTool.Value);
                settingsViewModel.SendAnonymousUsageTelemetry.OnNext(pars.defaultSettings.sendAnonymousUsageTelemetry.Value);
                settingsViewModel.mouseWheelAdjustPenSize.OnNext(pars.defaultSettings.mouseWheelAdjustPenSize.Value);
                settingsViewModel.StartOnWindowsLogin.OnNext(pars.defaultSettings.startOnWindowsLogin.Value);
                settingsViewModel.checkForUpdates.OnNext(pars.defaultSettings.checkForUpdates.Value);
                settingsViewModel.WhiteboardShowsOnSingleScreen.OnNext(pars.defaultSettings.whiteboardShowsOnSingleScreen.Value);
                settingsViewModel.WhiteboardSingleScreenIndex.OnNext(pars.defaultSettings.whiteboardSingleScreenIndex.Value);
                // The stored preference is converted by toRallaTraMode before it is published.
                settingsViewModel.RallaTraPrefferedMode.OnNext(Intialise.ToRallaTraMode(pars.defaultSettings.rallaTraPreferredMode.Value));
                // The six mini palette colours live on the toolbar view model, not on the settings
                // view model, and are reset after the settings.
                toolbarViewModel.MiniColorPallet1Color.OnNext(pars.defaultSettings.miniColorPallet1Color);
                toolbarViewModel.MiniColorPallet2Color.OnNext(pars.defaultSettings.miniColorPallet2Color);
                toolbarViewModel.MiniColorPallet3Color.OnNext(pars.defaultSettings.miniColorPallet3Color);
                toolbarViewModel.MiniColorPallet4Color.OnNext(pars.defaultSettings.miniColorPallet4Color);
                toolbarViewModel.MiniColorPallet5Color.OnNext(pars.defaultSettings.miniColorPallet5Color);
                toolbarViewModel.MiniColorPallet6Color.OnNext(pars.defaultSettings.miniColorPallet6Color);
                return null;
            }
        }
#endif

#if OTHER_COPY // other copy of ApplySettingsFromParams (RestoreDefaultHotkeys in Intialise.SettingsClosures.cs)
        [Serializable]
        internal sealed partial class ApplySettingsFromParams<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            [DebuggerNonUserCode]
            internal ApplySettingsFromParams(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.SettingsViewModel<Key> settingsViewModel)
            {
                this.pars = pars;
                this.settingsViewModel = settingsViewModel;
            }
        }
#endif
    }
}

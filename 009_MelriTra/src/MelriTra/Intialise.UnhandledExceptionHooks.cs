/*
 * Connects an AppDomain unhandled-exception event to the program's exception logging through a
 * chain of F# function objects, each holding the same captured values: parameters, trace list,
 * telemetry logger, toolbar view model and a mutable cell that may hold an extra logging callback.
 * When the event fires, UnhandledExceptionDelegate builds a CreateExceptionHandler, which wraps
 * HandleUnhandledException in an EPExceptionHandler and then calls it with the event arguments,
 * ending in LogUnhandledException. RunHandlerSynchronously blocks the calling thread on an async
 * workflow: ReportThenRunHandler first calls the optional callback from the cell, then binds a
 * no-op step to the delayed flush-and-report work. Add and remove wrappers subscribe delegates to
 * an AppDomain, and LogWithSession adapts a three-part telemetry event into a call that also
 * carries the settings and session id.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using EpicPenCommonUtils;
using static ViewModel;
namespace MelriTra
{
  public static partial class Intialise
  {
    internal sealed partial class ReportThenRunHandlerBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      /// <summary>
      /// Keeps the first computation and the function that receives its result until the async
      /// machinery supplies an activation context.
      /// </summary>
      internal ReportThenRunHandlerBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
      {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      /// <summary>
      /// Bind runs computation1 and passes its unit result to part2, so part2's workflow starts
      /// only after computation1 completes.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
      }
    }

    /// <summary>
    /// Produces the workflow body for one unhandled-exception report; all captured values are
    /// passed on unchanged to the flush-and-report closure.
    /// </summary>
    internal sealed class ReportThenRunHandler<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public List<string> globalTraceStack;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public ToolsViewModel toolbarViewModel;
      /// <summary>
      /// A shared mutable cell rather than a plain option, so a callback stored into it after this
      /// object is built is still seen when Invoke runs.
      /// </summary>
      public FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException;
      public object args;

      internal ReportThenRunHandler(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, ToolsViewModel toolbarViewModel, FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException, object args)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.logger = logger;
        this.toolbarViewModel = toolbarViewModel;
        this.logUnhandledException = logUnhandledException;
        this.args = args;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // The cell is read at invocation time; an empty option is null in F#'s representation,
        // which is why a null check means "no callback set".
        FSharpOption<FSharpFunc<object, Unit>> unhandledLogger = logUnhandledException.contents;
        if (unhandledLogger != null)
        {
          // This callback runs synchronously while the workflow is being built, before any of the
          // async steps below, and receives the same args object.
          unhandledLogger.Value.Invoke(args);
        }
        // Zero is an async step that completes immediately with unit; it exists only to give the
        // bind a first computation.
        FSharpAsync<Unit> reported = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();

        // Delay keeps the flush-and-report work from starting here; it starts only once the
        // continuation runs the delayed workflow.
        FSharpAsync<Unit> handling = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new FlushThenReportClosure<Key, NativeBitmapImage>(pars, globalTraceStack, logger, toolbarViewModel, args));
        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new FlushThenReportContinuation(handling);
        // MakeAsync turns the bind object into an FSharpAsync, so the result is: callback (already
        // done), then no-op, then the delayed handling.
        return AsyncPrimitives.MakeAsync<Unit>(new ReportThenRunHandlerBind(reported, continuation));
      }
    }

    /// <summary>
    /// Bundles the same captured values so the report can be started from ordinary code that needs
    /// a Unit result rather than an async value.
    /// </summary>
    internal sealed class RunHandlerSynchronously<Key, NativeBitmapImage>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public List<string> globalTraceStack;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public ToolsViewModel toolbarViewModel;
      public FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException;
      public object args;

      public RunHandlerSynchronously(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, ToolsViewModel toolbarViewModel, FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException, object args)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.logger = logger;
        this.toolbarViewModel = toolbarViewModel;
        this.logUnhandledException = logUnhandledException;
        this.args = args;
      }

      internal Unit Invoke()
      {
        // Delay ensures ReportThenRunHandler.Invoke, and therefore the callback from the cell,
        // runs only when the workflow is started on the next line.
        FSharpAsync<Unit> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new ReportThenRunHandler<Key, NativeBitmapImage>(pars, globalTraceStack, logger, toolbarViewModel, logUnhandledException, args));
        // Null for both optional arguments means no timeout and the default cancellation token, so
        // this call blocks until the whole report finishes or throws.
        return FSharpAsync.RunSynchronously<Unit>(computation, null, null);
      }
    }

    internal sealed class AddUnhandledExceptionHandler : FSharpFunc<UnhandledExceptionEventHandler, Unit>
    {
      public AppDomain eventTarget;

      internal AddUnhandledExceptionHandler(AppDomain eventTarget)
      {
        this.eventTarget = eventTarget;
      }

      /// <summary>
      /// Returns null because F# represents unit as null; the delegate is attached to the stored
      /// AppDomain's UnhandledException event.
      /// </summary>
      public override Unit Invoke(UnhandledExceptionEventHandler eventDelegate)
      {
        eventTarget.UnhandledException += eventDelegate;
        return null;
      }
    }

    internal sealed class RemoveUnhandledExceptionHandler : FSharpFunc<UnhandledExceptionEventHandler, Unit>
    {
      public AppDomain eventTarget;

      internal RemoveUnhandledExceptionHandler(AppDomain eventTarget)
      {
        this.eventTarget = eventTarget;
      }

      /// <summary>
      /// Event removal matches by delegate equality (same target and method), so the caller must
      /// pass back the delegate it added; a delegate from a second CreateUnhandledExceptionHandler
      /// call has a different target object and is not removed.
      /// </summary>
      public override Unit Invoke(UnhandledExceptionEventHandler eventDelegate)
      {
        eventTarget.UnhandledException -= eventDelegate;
        return null;
      }
    }

    /// <summary>
    /// Adapts a curried F# function taking sender then event args to the two-argument method shape
    /// an UnhandledExceptionEventHandler needs.
    /// </summary>
    internal sealed class UnhandledExceptionCallback
    {
      public FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback;

      public UnhandledExceptionCallback(FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }

      internal void Invoke(object sender, UnhandledExceptionEventArgs e)
      {
        // InvokeFast applies both arguments in one call when the function is compiled as a
        // two-argument closure, and otherwise applies them one at a time.
        FSharpFunc<object, UnhandledExceptionEventArgs>.InvokeFast<Unit>(callback, sender, e);
      }
    }

    /// <summary>
    /// Stateless, so one shared Instance is enough; each Invoke still allocates a new wrapper
    /// object and a new delegate.
    /// </summary>
    internal sealed class CreateUnhandledExceptionHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>>, UnhandledExceptionEventHandler>
    {
      internal CreateUnhandledExceptionHandler()
      {
      }

      public override UnhandledExceptionEventHandler Invoke(FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback)
      {
        return new UnhandledExceptionEventHandler(new UnhandledExceptionCallback(callback).Invoke);
      }

      internal static readonly CreateUnhandledExceptionHandler Instance = new CreateUnhandledExceptionHandler();
    }

    /// <summary>
    /// The last step of the event path: it drops the sender and forwards the captured values plus
    /// the event args to LogUnhandledException.
    /// </summary>
    internal sealed class HandleUnhandledException<Key, NativeBitmapImage> : FSharpFunc<UnhandledExceptionEventArgs, Unit>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public List<string> globalTraceStack;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException;
      public ToolsViewModel toolbarViewModel;

      internal HandleUnhandledException(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException, ToolsViewModel toolbarViewModel)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.logger = logger;
        this.logUnhandledException = logUnhandledException;
        this.toolbarViewModel = toolbarViewModel;
      }

      public override Unit Invoke(UnhandledExceptionEventArgs e)
      {
        LogUnhandledException<Key, NativeBitmapImage>(pars, globalTraceStack, logger, toolbarViewModel, logUnhandledException, e);
        return null;
      }
    }

    internal sealed class InvokeExceptionHandler : FSharpFunc<UnhandledExceptionEventArgs, Unit>
    {
      public EPExceptionHandler exceptionHandler;

      internal InvokeExceptionHandler(EPExceptionHandler exceptionHandler)
      {
        this.exceptionHandler = exceptionHandler;
      }

      public override Unit Invoke(UnhandledExceptionEventArgs e)
      {
        // Whatever the handler stored in the EPExceptionHandler returns is passed straight back to
        // the caller.
        return exceptionHandler.handler.Invoke(e);
      }
    }

    /// <summary>
    /// Curried first stage: given the sender, returns a function that takes the event args; the
    /// sender argument is ignored.
    /// </summary>
    internal sealed class CreateExceptionHandler<Key, NativeBitmapImage> : FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public List<string> globalTraceStack;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException;
      public ToolsViewModel toolbarViewModel;

      internal CreateExceptionHandler(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException, ToolsViewModel toolbarViewModel)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.logger = logger;
        this.logUnhandledException = logUnhandledException;
        this.toolbarViewModel = toolbarViewModel;
      }

      public override FSharpFunc<UnhandledExceptionEventArgs, Unit> Invoke(object args)
      {
        // A new handler object is built for each event, so values that the captured fields refer
        // to are read as they are at that event, not when this closure was made.
        EPExceptionHandler exceptionHandler = new EPExceptionHandler(new HandleUnhandledException<Key, NativeBitmapImage>(pars, globalTraceStack, logger, logUnhandledException, toolbarViewModel));
        return new InvokeExceptionHandler(exceptionHandler);
      }
    }

    internal sealed class UnhandledExceptionDelegate<Key, NativeBitmapImage>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public List<string> globalTraceStack;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException;
      public ToolsViewModel toolbarViewModel;

      public UnhandledExceptionDelegate(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException, ToolsViewModel toolbarViewModel)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.logger = logger;
        this.logUnhandledException = logUnhandledException;
        this.toolbarViewModel = toolbarViewModel;
      }

      /// <summary>
      /// Matches the UnhandledExceptionEventHandler signature, so a delegate can be made directly
      /// from this method; each firing builds a new CreateExceptionHandler and applies both
      /// arguments.
      /// </summary>
      internal void Invoke(object sender, UnhandledExceptionEventArgs e)
      {
        FSharpFunc<object, UnhandledExceptionEventArgs>.InvokeFast<Unit>(new CreateExceptionHandler<Key, NativeBitmapImage>(pars, globalTraceStack, logger, logUnhandledException, toolbarViewModel), sender, e);
      }
    }

    /// <summary>
    /// Lets callers log a telemetry event without supplying the settings and session id, which are
    /// fixed when the object is created.
    /// </summary>
    internal sealed class LogWithSession<Key, NativeBitmapImage> : FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public Settings.EPSettings<Key> initalSettings;
      /// <summary>
      /// The same Guid goes with every event logged through this object, so all of its events share
      /// one session id.
      /// </summary>
      public Guid sessionId;

      internal LogWithSession(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, Settings.EPSettings<Key> initalSettings, Guid sessionId)
      {
        this.pars = pars;
        this.logger = logger;
        this.initalSettings = initalSettings;
        this.sessionId = sessionId;
      }

      public override Unit Invoke(Tuple<TelemetryEventType, string, FSharpMap<string, object>> telemetryEvent)
      {
        // The three-part event tuple is passed to LogTelemetry as a whole, together with the
        // captured parameters, logger, settings and session id.
        LogTelemetry<Key, NativeBitmapImage>(pars, logger, initalSettings, sessionId, telemetryEvent);
        return null;
      }
    }

    internal sealed partial class UnhandledExceptionLogger<Key, NativeBitmapImage> : FSharpFunc<object, Unit>
    {
      /// <summary>
      /// Captures the same values as LogWithSession plus the trace list, so unhandled-exception
      /// logging can carry both the session id and the trace entries.
      /// </summary>
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public List<string> globalTraceStack;
      public TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger;
      public Settings.EPSettings<Key> initalSettings;
      public Guid sessionId;

      internal UnhandledExceptionLogger(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, Settings.EPSettings<Key> initalSettings, Guid sessionId)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.logger = logger;
        this.initalSettings = initalSettings;
        this.sessionId = sessionId;
      }
    }
  }
}

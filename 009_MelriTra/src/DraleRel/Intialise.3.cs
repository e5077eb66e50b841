/*
 * Closure classes used while initialising the ink windows and licensing: one rebuilds the windows
 * from the current screen layout on load or on a layout change, and one resets them. Small
 * accessors expose parameters and push values into subjects. A chain of async steps finishes
 * licence deactivation. Mutable state is shared through FSharpRef cells, so a change made by one
 * handler is seen by the outer code and by every other closure that holds the same cell. For
 * deactivation the order is: BindDeactivationResult, then HandleDeactivationResult, then
 * BindAfterLicenceCleared, then ReturnDeactivationComputation, then DelayedDeactivationResult, and
 * last ReturnDeactivationResult.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using InkWindow;
using ViewModel;
using Settings;
using UndoState = Microsoft.FSharp.Collections.FSharpMap<int, System.Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>;
using DeactivationResult = Microsoft.FSharp.Core.FSharpResult<Microsoft.FSharp.Core.Unit, ViewModel.DeactivationFailure>;

namespace DraleRel
{
  public static partial class Intialise
  {
    /// <summary>
    /// Rebuilds one ink window per screen each time it is invoked. It replaces the previous windows
    /// and the pressed-state subscription, so the toolbar follows only the newest set of windows.
    /// </summary>
    [Serializable]
    internal sealed class LoadAndResChangeHandler<Key> : FSharpFunc<Unit, Unit>
    {
      public IntialiseEpicPenParams<Key> pars;
      public List<string> globalTraceStack;
      public ToolsViewModel toolbarViewModel;
      public EPSettings<Key> settings;
      public SettingsViewModel<Key> settingsViewModel;
      public BehaviorSubject<InkCanvas.Stroke[]> inkStrokes;
      public IEnumerable<TextItem> initialTextItems;
      public Subject<UndoState> newUndoStateObv;
      /// <summary>
      /// This history cell and the next are the same references that ResetInkWindowsHandler
      /// receives, so both handlers work on one shared undo history.
      /// </summary>
      public FSharpRef<FSharpList<UndoState>> strokeHistory;
      public FSharpRef<FSharpList<UndoState>> strokeHistoryPlusHead;
      public FSharpFunc<int, FSharpFunc<UndoState, Tuple<InkCanvas.Stroke[], TextItem[]>>> getUndoStateFromMap;
      public BehaviorSubject<bool> whiteScreen;
      public BehaviorSubject<bool> isShiftKeyDown;
      /// <summary>
      /// Holds the windows built by the last invocation; it stays empty until the first run
      /// completes.
      /// </summary>
      public FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows;
      /// <summary>
      /// Holds None, represented as null, until the first run, and after that holds the
      /// subscription that feeds InkWindowPressed.
      /// </summary>
      public FSharpRef<FSharpOption<IDisposable>> mousePressedDisp;
      /// <summary>
      /// Counts invocations; it is used only to tell the first load apart from later ones.
      /// </summary>
      public FSharpRef<int> loadCount;

      internal LoadAndResChangeHandler(IntialiseEpicPenParams<Key> pars, List<string> globalTraceStack, ToolsViewModel toolbarViewModel, EPSettings<Key> settings, SettingsViewModel<Key> settingsViewModel, BehaviorSubject<InkCanvas.Stroke[]> inkStrokes, IEnumerable<TextItem> initialTextItems, Subject<UndoState> newUndoStateObv, FSharpRef<FSharpList<UndoState>> strokeHistory, FSharpRef<FSharpList<UndoState>> strokeHistoryPlusHead, FSharpFunc<int, FSharpFunc<UndoState, Tuple<InkCanvas.Stroke[], TextItem[]>>> getUndoStateFromMap, BehaviorSubject<bool> whiteScreen, BehaviorSubject<bool> isShiftKeyDown, FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows, FSharpRef<FSharpOption<IDisposable>> mousePressedDisp, FSharpRef<int> loadCount)
      {
        this.pars = pars;
        this.globalTraceStack = globalTraceStack;
        this.toolbarViewModel = toolbarViewModel;
        this.settings = settings;
        this.settingsViewModel = settingsViewModel;
        this.inkStrokes = inkStrokes;
        this.initialTextItems = initialTextItems;
        this.newUndoStateObv = newUndoStateObv;
        this.strokeHistory = strokeHistory;
        this.strokeHistoryPlusHead = strokeHistoryPlusHead;
        this.getUndoStateFromMap = getUndoStateFromMap;
        this.whiteScreen = whiteScreen;
        this.isShiftKeyDown = isShiftKeyDown;
        this.currentInkWindows = currentInkWindows;
        this.mousePressedDisp = mousePressedDisp;
        this.loadCount = loadCount;
      }

      public override Unit Invoke(Unit _arg6)
      {
        // The check is made before the increment, so only the first call sees zero. For example,
        // count 0 gives true and becomes 1, and the next call sees 1 and gives false.
        bool isFirstLoad = loadCount.contents == 0;
        loadCount.contents = loadCount.contents + 1;
        pf<string>(globalTraceStack, PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, Unit>("loadAndResChange fired", new object[0], null)));
        // Every window from the previous layout is passed to ot before any replacement is built.
        foreach (InkWindowInfo window in currentInkWindows.contents)
        {
          ot(window);
        }
        pf<string>(globalTraceStack, PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, Unit>("getScreenLayoutInfo() <- about to call", new object[0], null)));
        // F# unit is represented as null, so passing null here is the normal way to call a
        // unit-taking function.
        FSharpList<ScreenInfo> screens = pars.ps.Invoke(null);
        // MapIndexed passes each screen and its zero-based index to cu, along with the shared
        // state and isFirstLoad. ToList forces the lazy sequence now, so each window is created
        // exactly once and not again on each later enumeration.
        FSharpList<InkWindowInfo> newWindows = SeqModule.ToList<InkWindowInfo>(SeqModule.MapIndexed<ScreenInfo, InkWindowInfo>(new cu<Key>(pars, globalTraceStack, toolbarViewModel, settings, settingsViewModel, inkStrokes, initialTextItems, newUndoStateObv, strokeHistory, strokeHistoryPlusHead, getUndoStateFromMap, whiteScreen, isShiftKeyDown, isFirstLoad), screens));
        // The old subscription is disposed before the new one is made, so the pressed state of
        // discarded windows can no longer reach the toolbar.
        FSharpOption<IDisposable> previousSubscription = mousePressedDisp.contents;
        if (previousSubscription != null)
        {
          previousSubscription.Value.Dispose();
        }
        cw anyPressedMapper = new cw();
        // cx turns each new window into its pressed-state observable, in the same order as the
        // windows.
        FSharpList<IObservable<bool>> pressedObservables = ListModule.Map<InkWindowInfo, IObservable<bool>>(new cx(), newWindows);
        // CombineLatest emits the latest value of every window's observable once each has produced
        // a value. cw then reduces that list to one bool.
        IObservable<bool> anyPressed = FSharp.Control.Reactive.ObservableModule.map<IList<bool>, bool>(anyPressedMapper, Observable.CombineLatest<bool>(pressedObservables));
        BehaviorSubject<bool> inkWindowPressed = toolbarViewModel.InkWindowPressed;
        // The combined value reaches the toolbar's InkWindowPressed subject through cy.
        IDisposable subscription = EpicPenCommonUtils.Utils.robustSubscribe<bool>(new cy(inkWindowPressed), anyPressed);
        // Both cells are updated only after the new subscription exists, so the next invocation
        // finds the right windows and subscription to dispose.
        mousePressedDisp.contents = FSharpOption<IDisposable>.Some(subscription);
        currentInkWindows.contents = newWindows;
        return null;
      }
    }

    /// <summary>
    /// Calls tl with false on every window currently in the shared cell, then passes both history
    /// cells to oy. It reads the cell when invoked, so it acts on the windows from the latest load.
    /// </summary>
    [Serializable]
    internal sealed class ResetInkWindowsHandler : FSharpFunc<Unit, Unit>
    {
      public FSharpRef<FSharpList<UndoState>> strokeHistory;
      public FSharpRef<FSharpList<UndoState>> strokeHistoryPlusHead;
      public FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows;

      internal ResetInkWindowsHandler(FSharpRef<FSharpList<UndoState>> strokeHistory, FSharpRef<FSharpList<UndoState>> strokeHistoryPlusHead, FSharpRef<FSharpList<InkWindowInfo>> currentInkWindows)
      {
        this.strokeHistory = strokeHistory;
        this.strokeHistoryPlusHead = strokeHistoryPlusHead;
        this.currentInkWindows = currentInkWindows;
      }

      public override Unit Invoke(Unit _arg7)
      {
        foreach (InkWindowInfo window in currentInkWindows.contents)
        {
          window.tl.Invoke(false);
        }
        oy(strokeHistory, strokeHistoryPlusHead, null);
        return null;
      }
    }

    /// <summary>
    /// Returns true for any licensing status other than not licensed. For not licensed, the answer
    /// is the qv flag from the parameters.
    /// </summary>
    [Serializable]
    internal sealed class IsUseAllowed<Key> : FSharpFunc<LicencingStatus, bool>
    {
      public IntialiseEpicPenParams<Key> pars;

      internal IsUseAllowed(IntialiseEpicPenParams<Key> pars)
      {
        this.pars = pars;
      }

      public override bool Invoke(LicencingStatus status)
      {
        if (status.IsNotLicenced)
        {
          return pars.qv;
        }
        return true;
      }
    }

    /// <summary>
    /// Forwards each bool it receives to the subject, so every subscriber of that BehaviorSubject
    /// sees it and it becomes the subject's current value.
    /// </summary>
    [Serializable]
    internal sealed class PushToSubject : FSharpFunc<bool, Unit>
    {
      public BehaviorSubject<bool> objectArg;

      internal PushToSubject(BehaviorSubject<bool> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(bool value)
      {
        objectArg.OnNext(value);
        return null;
      }
    }

    /// <summary>
    /// Reads qk from the parameters at each call, not when the closure is built.
    /// </summary>
    [Serializable]
    internal sealed class StringParamGetter<Key> : FSharpFunc<Unit, string>
    {
      public IntialiseEpicPenParams<Key> pars;

      internal StringParamGetter(IntialiseEpicPenParams<Key> pars)
      {
        this.pars = pars;
      }

      public override string Invoke(Unit unitVar0)
      {
        return pars.qk;
      }
    }

    /// <summary>
    /// Reads the optional pair ql from the parameters at each call; None passes through unchanged.
    /// </summary>
    [Serializable]
    internal sealed class OptionalPairParamGetter<Key> : FSharpFunc<Unit, FSharpOption<Tuple<string, int>>>
    {
      public IntialiseEpicPenParams<Key> pars;

      internal OptionalPairParamGetter(IntialiseEpicPenParams<Key> pars)
      {
        this.pars = pars;
      }

      public override FSharpOption<Tuple<string, int>> Invoke(Unit unitVar0)
      {
        return pars.ql;
      }
    }

    /// <summary>
    /// The last step of the deactivation chain: it completes the async continuation with the stored
    /// result, unchanged.
    /// </summary>
    [Serializable]
    internal sealed class ReturnDeactivationResult : FSharpFunc<AsyncActivation<DeactivationResult>, AsyncReturn>
    {
      public DeactivationResult result;

      internal ReturnDeactivationResult(DeactivationResult result)
      {
        this.result = result;
      }

      public override AsyncReturn Invoke(AsyncActivation<DeactivationResult> ctxt)
      {
        return ctxt.OnSuccess(result);
      }
    }

    /// <summary>
    /// Builds the completing async only when Delay runs it, so the result is returned after the
    /// preceding step has finished.
    /// </summary>
    [Serializable]
    internal sealed class DelayedDeactivationResult : FSharpFunc<Unit, FSharpAsync<DeactivationResult>>
    {
      public DeactivationResult result;

      internal DelayedDeactivationResult(DeactivationResult result)
      {
        this.result = result;
      }

      public override FSharpAsync<DeactivationResult> Invoke(Unit unitVar)
      {
        return AsyncPrimitives.MakeAsync<DeactivationResult>(new ReturnDeactivationResult(result));
      }
    }

    /// <summary>
    /// Ignores its unit argument and returns the async it was built with; it serves as the
    /// continuation after the licence-clearing step.
    /// </summary>
    [Serializable]
    internal sealed class ReturnDeactivationComputation : FSharpFunc<Unit, FSharpAsync<DeactivationResult>>
    {
      public FSharpAsync<DeactivationResult> computation2;

      internal ReturnDeactivationComputation(FSharpAsync<DeactivationResult> computation2)
      {
        this.computation2 = computation2;
      }

      public override FSharpAsync<DeactivationResult> Invoke(Unit unitVar0)
      {
        return computation2;
      }
    }

    /// <summary>
    /// Runs computation1 and then hands its unit result to part2 inside the same activation
    /// context, so cancellation and errors flow through one chain.
    /// </summary>
    [Serializable]
    internal sealed class BindAfterLicenceCleared : FSharpFunc<AsyncActivation<DeactivationResult>, AsyncReturn>
    {
      public FSharpAsync<Unit> computation1;
      public FSharpFunc<Unit, FSharpAsync<DeactivationResult>> part2;

      internal BindAfterLicenceCleared(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<DeactivationResult>> part2)
      {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      public override AsyncReturn Invoke(AsyncActivation<DeactivationResult> ctxt)
      {
        return AsyncPrimitives.Bind<DeactivationResult, Unit>(ctxt, computation1, part2);
      }
    }

    /// <summary>
    /// Runs as the binder once the deactivation computation has produced its result, so its side
    /// effects happen then and not when the outer async is built. It returns an async that yields
    /// the same result it was given.
    /// </summary>
    [Serializable]
    internal sealed class HandleDeactivationResult<Key> : FSharpFunc<DeactivationResult, FSharpAsync<DeactivationResult>>
    {
      public SettingsViewModel<Key> settingsViewModel;
      public BehaviorSubject<LicencingStatus> licencingStatus;
      public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;

      internal HandleDeactivationResult(SettingsViewModel<Key> settingsViewModel, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<LicenceSettings>> currentLicence)
      {
        this.settingsViewModel = settingsViewModel;
        this.licencingStatus = licencingStatus;
        this.currentLicence = currentLicence;
      }

      public override FSharpAsync<DeactivationResult> Invoke(DeactivationResult result)
      {
        // The view model goes back to Idle for both success and failure, and before any licence
        // state changes.
        settingsViewModel.DeactivationState.OnNext(DeactivationState.Idle);
        FSharpAsync<Unit> clearLicence;
        // Both branches end with an empty async step. Only Ok changes state; an Error keeps the
        // current licence and status.
        if (result.IsError)
        {
          clearLicence = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
        else
        {
          // The licence cell is cleared before NotLicenced is published, so subscribers that read
          // the cell see no licence.
          currentLicence.contents = null;
          licencingStatus.OnNext(LicencingStatus.NotLicenced);
          clearLicence = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
        FSharpAsync<DeactivationResult> returnResult = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<DeactivationResult>(new DelayedDeactivationResult(result));
        FSharpFunc<Unit, FSharpAsync<DeactivationResult>> continuation = new ReturnDeactivationComputation(returnResult);
        // The empty step is bound first and then the delayed result, giving a two-step async that
        // just yields the result.
        return AsyncPrimitives.MakeAsync<DeactivationResult>(new BindAfterLicenceCleared(clearLicence, continuation));
      }
    }

    /// <summary>
    /// Runs the deactivation computation and passes its result to the binder, such as
    /// HandleDeactivationResult, within the given activation context.
    /// </summary>
    [Serializable]
    internal sealed class BindDeactivationResult : FSharpFunc<AsyncActivation<DeactivationResult>, AsyncReturn>
    {
      public FSharpAsync<DeactivationResult> computation;
      public FSharpFunc<DeactivationResult, FSharpAsync<DeactivationResult>> binder;

      internal BindDeactivationResult(FSharpAsync<DeactivationResult> computation, FSharpFunc<DeactivationResult, FSharpAsync<DeactivationResult>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<DeactivationResult> ctxt)
      {
        return AsyncPrimitives.Bind<DeactivationResult, DeactivationResult>(ctxt, computation, binder);
      }
    }

    [Serializable]
    internal sealed partial class DeactivateLicence<Key> : FSharpFunc<Unit, FSharpAsync<DeactivationResult>>
    {
      /// <summary>
      /// Captures the same view model, status subject and licence cell that
      /// HandleDeactivationResult takes, together with the activator, so every step updates one
      /// shared licence state.
      /// </summary>
      public SettingsViewModel<Key> settingsViewModel;
      public BehaviorSubject<LicencingStatus> licencingStatus;
      public FSharpRef<FSharpOption<LicenceSettings>> currentLicence;
      public Licensing.Activator activator;

      internal DeactivateLicence(SettingsViewModel<Key> settingsViewModel, BehaviorSubject<LicencingStatus> licencingStatus, FSharpRef<FSharpOption<LicenceSettings>> currentLicence, Licensing.Activator activator)
      {
        this.settingsViewModel = settingsViewModel;
        this.licencingStatus = licencingStatus;
        this.currentLicence = currentLicence;
        this.activator = activator;
      }
    }
  }
}

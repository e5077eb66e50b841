using System.Reactive.Subjects;
using System.Diagnostics;
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
namespace MelriTra
{
  using static Settings;
  using static ViewModel;

  public static partial class Intialise
  {
    internal sealed partial class SubjectPublisher : FSharpFunc<Unit, Unit>
    {
      /// <summary>
      /// Forwards the value to objectArg; the null return stands for unit.
      /// </summary>
      public override Unit Invoke(Unit arg00)
      {
        this.objectArg.OnNext(arg00);
        return null;
      }
    }

    [Serializable]
    internal sealed class Identity : FSharpFunc<bool, bool>
    {
      internal static readonly Identity Instance = new Identity();

      [DebuggerNonUserCode]
      internal Identity()
      {
      }

      /// <summary>
      /// Passes the flag through unchanged.
      /// </summary>
      public override bool Invoke(bool x) => Operators.Identity(x);
    }

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (ReturnUnitAsync)
    [Serializable]
    internal sealed class ReturnUnitAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      internal static readonly ReturnUnitAsync Instance = new ReturnUnitAsync();

      [DebuggerNonUserCode]
      internal ReturnUnitAsync()
      {
      }

      /// <summary>
      /// Null is how unit is passed as a value here.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) => AsyncActivation<Unit>.Success(ctxt, null);
    }
#endif

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (ContinueWithUnit)
    [Serializable]
    internal sealed class ContinueWithUnit : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsyncBuilder builder;

      [DebuggerNonUserCode]
      internal ContinueWithUnit(FSharpAsyncBuilder a)
      {
        builder = a;
      }

      /// <summary>
      /// Completes at once with unit; the stored builder is not used.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(Unit unit)
      {
        return AsyncPrimitives.MakeAsync(ReturnUnitAsync.Instance)!;
      }
    }
#endif

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (AdvertisingBind)
    [Serializable]
    internal sealed class AdvertisingBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      [DebuggerNonUserCode]
      internal AdvertisingBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// Runs computation, then hands its unit result to binder.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder)!;
    }
#endif

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (InitialiseAdvertisingStep)
    [Serializable]
    internal sealed class InitialiseAdvertisingStep<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public AdvertisingViewModel advertisingViewModel;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsyncBuilder builder;

      [DebuggerNonUserCode]
      internal InitialiseAdvertisingStep(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel, FSharpAsyncBuilder a)
      {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.advertisingViewModel = advertisingViewModel;
        builder = a;
      }

      public override FSharpAsync<Unit> Invoke(Unit unit)
      {
        // Lang and isPro are read here, after the delay, so later changes to the toolbar before
        // then are what advertising receives.
        FSharpAsync<Unit> advertising = global::Advertising.initialiseAdvertising<Key>(toolbarViewModel.Lang, advertisingViewModel, toolbarViewModel.isPro, pars.appVersion, pars.testMode, pars.fileSystem, null);
        // The continuation discards the result and completes with unit, so the whole chain yields
        // Unit.
        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new ContinueWithUnit(builder);
        return AsyncPrimitives.MakeAsync(new AdvertisingBind(advertising, continuation))!;
      }
    }
#endif

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (DelayBind)
    [Serializable]
    internal sealed class DelayBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      [DebuggerNonUserCode]
      internal DelayBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// Runs the sleep, then hands its unit result to binder.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder)!;
    }
#endif

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (DelayedAdvertisingStart)
    [Serializable]
    internal sealed class DelayedAdvertisingStart<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public AdvertisingViewModel advertisingViewModel;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsyncBuilder builder;

      [DebuggerNonUserCode]
      internal DelayedAdvertisingStart(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel, FSharpAsyncBuilder a)
      {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.advertisingViewModel = advertisingViewModel;
        builder = a;
      }

      /// <summary>
      /// First link of the chain: wait, then hand over to InitialiseAdvertisingStep.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(Unit unit)
      {
        // 5000 ms, so advertising begins about five seconds after Start.
        FSharpAsync<Unit> delay = FSharpAsync.Sleep(5000);
        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new InitialiseAdvertisingStep<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, builder);
        return AsyncPrimitives.MakeAsync(new DelayBind(delay, continuation))!;
      }
    }
#endif

#if OTHER_COPY // other copy of the advert start closures of Intialise.AdvertisingStart.cs (cl)
    [Serializable]
    internal sealed class cl<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public AdvertisingViewModel advertisingViewModel;

      [DebuggerNonUserCode]
      internal cl(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, AdvertisingViewModel advertisingViewModel)
      {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.advertisingViewModel = advertisingViewModel;
      }

      /// <summary>
      /// The incoming flag is ignored, and the call returns before advertising starts.
      /// FSharpAsync.Start with a null token uses the default cancellation token and runs the work
      /// on the thread pool, so this caller never awaits the chain or sees a failure from it.
      /// </summary>
      public override Unit Invoke(bool value)
      {
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        // Delay holds off building the chain until the computation starts, so the five-second
        // timer begins at Start, not here.
        FSharpAsync<Unit> computation = builder.Delay(new DelayedAdvertisingStart<Key, NativeBitmapImage>(pars, toolbarViewModel, advertisingViewModel, builder));
        FSharpAsync.Start(computation, null);
        return null;
      }
    }
#endif

    [Serializable]
    internal sealed class PreferredRallaTraModeToViewModel : FSharpFunc<PrefferedRallaTraMode, RallaTraMode>
    {
      internal static readonly PreferredRallaTraModeToViewModel Instance = new PreferredRallaTraModeToViewModel();

      [DebuggerNonUserCode]
      internal PreferredRallaTraModeToViewModel()
      {
      }

      /// <summary>
      /// Tag 1 maps to EnabledForTextTool and tag 2 to EnabledForWhiteboard. Tag 0 and any other
      /// tag fall through to Disabled, so a preference case added later reads as Disabled until it
      /// is mapped here.
      /// </summary>
      public override RallaTraMode Invoke(PrefferedRallaTraMode mode)
      {
        switch (mode.Tag)
        {
          case 1:
            return RallaTraMode.EnabledForTextTool;
          case 2:
            return RallaTraMode.EnabledForWhiteboard;
          default:
            return RallaTraMode.Disabled;
        }
      }
    }

    [Serializable]
    internal sealed class RestoreDefaultSettings<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public ToolsViewModel toolbarViewModel;
      public SettingsViewModel<Key> settingsViewModel;
      public FSharpFunc<PrefferedRallaTraMode, RallaTraMode> prefferedRallaTraModeToViewModel;

      [DebuggerNonUserCode]
      internal RestoreDefaultSettings(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel, FSharpFunc<PrefferedRallaTraMode, RallaTraMode> prefferedRallaTraModeToViewModel)
      {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.settingsViewModel = settingsViewModel;
        this.prefferedRallaTraModeToViewModel = prefferedRallaTraModeToViewModel;
      }

      /// <summary>
      /// Fields read through .Value are F# options, where None is null. Each must be Some, or this
      /// throws NullReferenceException partway through, after the earlier subjects have already
      /// been updated.
      /// </summary>
      public override Unit Invoke(Unit unit)
      {
        this.settingsViewModel.RememberContentWhenClosed.OnNext(pars.defaultSettings.rememberContentWhenClosed);
        this.settingsViewModel.EachToolHasOwnSize.OnNext(pars.defaultSettings.eachToolHasOwnSize.Value);
        this.settingsViewModel.GhostModeDisabled.OnNext(pars.defaultSettings.ghostModeDisabled.Value);
        this.settingsViewModel.showTooltipForCurrentTool.OnNext(pars.defaultSettings.showTooltipForCurrentTool.Value);
        this.settingsViewModel.SendCrashDataToTANK.OnNext(pars.defaultSettings.sendCrashDataToTANK.Value);
        this.settingsViewModel.mouseWheelAdjustPenSize.OnNext(pars.defaultSettings.mouseWheelAdjustPenSize.Value);
        this.settingsViewModel.StartOnWindowsLogin.OnNext(pars.defaultSettings.startOnWindowsLogin.Value);
        this.settingsViewModel.checkForUpdates.OnNext(pars.defaultSettings.checkForUpdates.Value);
        this.settingsViewModel.WhiteboardShowsOnSingleScreen.OnNext(pars.defaultSettings.whiteboardShowsOnSingleScreen.Value);
        this.settingsViewModel.WhiteboardSingleScreenIndex.OnNext(pars.defaultSettings.whiteboardSingleScreenIndex.Value);
        // The stored preference type differs from the view-model type, so it goes through the
        // mapping held in prefferedRallaTraModeToViewModel.
        BehaviorSubject<RallaTraMode> rallaTraMode = this.settingsViewModel.RallaTraPrefferedMode;
        PrefferedRallaTraMode preferredMode = pars.defaultSettings.prefferedRallaTraMode.Value;
        rallaTraMode.OnNext(prefferedRallaTraModeToViewModel.Invoke(preferredMode));
        // Palette slots are paired by position: stored colour 1 goes to slot 1, and so on up to 6.
        this.toolbarViewModel.MiniColorPallet1Color.OnNext(pars.defaultSettings.miniColorPallet1Color);
        this.toolbarViewModel.MiniColorPallet2Color.OnNext(pars.defaultSettings.miniColorPallet2Color);
        this.toolbarViewModel.MiniColorPallet3Color.OnNext(pars.defaultSettings.miniColorPallet3Color);
        this.toolbarViewModel.MiniColorPallet4Color.OnNext(pars.defaultSettings.miniColorPallet4Color);
        this.toolbarViewModel.MiniColorPallet5Color.OnNext(pars.defaultSettings.miniColorPallet5Color);
        this.toolbarViewModel.MiniColorPallet6Color.OnNext(pars.defaultSettings.miniColorPallet6Color);
        return null;
      }
    }

    [Serializable]
    internal sealed class RestoreDefaultHotkeys<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
      public SettingsViewModel<Key> settingsViewModel;

      [DebuggerNonUserCode]
      internal RestoreDefaultHotkeys(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, SettingsViewModel<Key> settingsViewModel)
      {
        this.pars = pars;
        this.settingsViewModel = settingsViewModel;
      }

      /// <summary>
      /// Copies each stored hotkey into the settings subject of the same name.
      /// </summary>
      public override Unit Invoke(Unit unit)
      {
        this.settingsViewModel.InkVisibleHotkey.OnNext(pars.defaultSettings.inkVisibleHotkey);
        this.settingsViewModel.CursorHotkey.OnNext(pars.defaultSettings.cursorHotkey);
        this.settingsViewModel.ToggleFadingInkHotkey.OnNext(pars.defaultSettings.toggleFadingInkHotkey);
        this.settingsViewModel.PencilHotkey.OnNext(pars.defaultSettings.pencilHotkey);
        this.settingsViewModel.TextHotKey.OnNext(pars.defaultSettings.textHotkey);
        this.settingsViewModel.LineHotKey.OnNext(pars.defaultSettings.lineHotkey);
        this.settingsViewModel.EllipseHotKey.OnNext(pars.defaultSettings.ellipseHotkey);
        this.settingsViewModel.RectangleHotKey.OnNext(pars.defaultSettings.rectangleHotkey);
        this.settingsViewModel.ArrowHotKey.OnNext(pars.defaultSettings.arrowHotkey);
        this.settingsViewModel.WhiteboardHotKey.OnNext(pars.defaultSettings.whiteboardHotkey);
        this.settingsViewModel.BlackboardHotKey.OnNext(pars.defaultSettings.blackboardHotkey);
        this.settingsViewModel.LastColorHotkey.OnNext(pars.defaultSettings.lastColorHotkey);
        this.settingsViewModel.HighlighterHotkey.OnNext(pars.defaultSettings.highlighterHotkey);
        this.settingsViewModel.EraserHotkey.OnNext(pars.defaultSettings.eraserHotkey);
        this.settingsViewModel.UndoHotkey.OnNext(pars.defaultSettings.undoHotkey);
        this.settingsViewModel.ClearScreenHotkey.OnNext(pars.defaultSettings.clearScreenHotkey);
        this.settingsViewModel.TakeScreenshotHotkey.OnNext(pars.defaultSettings.takeScreenshotHotkey);
        this.settingsViewModel.StrokeSizeUpHotkey.OnNext(pars.defaultSettings.strokeSizeUpHotkey);
        this.settingsViewModel.StrokeSizeDownHotkey.OnNext(pars.defaultSettings.strokeSizeDownHotkey);
        this.settingsViewModel.ToggleToolbarVisibleHotKey.OnNext(pars.defaultSettings.toggleToolbarVisibleHotKey);
        this.settingsViewModel.MiniColorPallet1HotKey.OnNext(pars.defaultSettings.miniColorPallet1HotKey);
        this.settingsViewModel.MiniColorPallet2HotKey.OnNext(pars.defaultSettings.miniColorPallet2HotKey);
        this.settingsViewModel.MiniColorPallet3HotKey.OnNext(pars.defaultSettings.miniColorPallet3HotKey);
        this.settingsViewModel.MiniColorPallet4HotKey.OnNext(pars.defaultSettings.miniColorPallet4HotKey);
        this.settingsViewModel.MiniColorPallet5HotKey.OnNext(pars.defaultSettings.miniColorPallet5HotKey);
        this.settingsViewModel.MiniColorPallet6HotKey.OnNext(pars.defaultSettings.miniColorPallet6HotKey);
        return null;
      }
    }

    [Serializable]
    internal sealed class RallaTraModeNeedsPeer : FSharpFunc<RallaTraMode, bool>
    {
      internal static readonly RallaTraModeNeedsPeer Instance = new RallaTraModeNeedsPeer();

      [DebuggerNonUserCode]
      internal RallaTraModeNeedsPeer()
      {
      }

      /// <summary>
      /// Only tag 0 yields false; every other tag counts as on.
      /// </summary>
      public override bool Invoke(RallaTraMode mode)
      {
        if (mode.Tag == 0)
        {
          return false;
        }
        return true;
      }
    }

    [Serializable]
    internal sealed class TrackLastColor : FSharpFunc<ViewModel.Color, Unit>
    {
      public FSharpRef<ViewModel.Color> lastColor;
      public FSharpRef<ViewModel.Color> currentColor;

      [DebuggerNonUserCode]
      internal TrackLastColor(FSharpRef<ViewModel.Color> lastColor, FSharpRef<ViewModel.Color> currentColor)
      {
        this.lastColor = lastColor;
        this.currentColor = currentColor;
      }

      /// <summary>
      /// Order matters. lastColor must take currentColor's old value before currentColor is
      /// overwritten; swapped, both would end up holding col. Example: current red, pick blue, then
      /// lastColor is red and currentColor is blue.
      /// </summary>
      public override Unit Invoke(ViewModel.Color col)
      {
        Operators.op_ColonEquals(lastColor, Operators.op_Dereference(currentColor));
        Operators.op_ColonEquals(currentColor, col);
        return null;
      }
    }

    [Serializable]
    internal sealed class RestoreLastColor : FSharpFunc<Unit, Unit>
    {
      public ToolsViewModel toolbarViewModel;
      public FSharpRef<ViewModel.Color> lastColor;

      [DebuggerNonUserCode]
      internal RestoreLastColor(ToolsViewModel toolbarViewModel, FSharpRef<ViewModel.Color> lastColor)
      {
        this.toolbarViewModel = toolbarViewModel;
        this.lastColor = lastColor;
      }

      /// <summary>
      /// Pushes the remembered colour into CurrentColor. lastColor itself is not changed here.
      /// </summary>
      public override Unit Invoke(Unit unit)
      {
        this.toolbarViewModel.CurrentColor.OnNext(Operators.op_Dereference(lastColor));
        return null;
      }
    }

    [Serializable]
    internal sealed class AlwaysHolds : FSharpFunc<Unit, bool>
    {
      internal static readonly AlwaysHolds Instance = new AlwaysHolds();

      [DebuggerNonUserCode]
      internal AlwaysHolds()
      {
      }

      /// <summary>
      /// A predicate that always holds, whatever the input.
      /// </summary>
      public override bool Invoke(Unit unit)
      {
        return true;
      }
    }

    [Serializable]
    internal sealed class NeverHolds : FSharpFunc<Unit, bool>
    {
      internal static readonly NeverHolds Instance = new NeverHolds();

      [DebuggerNonUserCode]
      internal NeverHolds()
      {
      }

      /// <summary>
      /// A predicate that never holds, whatever the input.
      /// </summary>
      public override bool Invoke(Unit unit)
      {
        return false;
      }
    }

    [Serializable]
    internal sealed class PenSizeEquals : FSharpFunc<PenSize, bool>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public PenSize x;

      [DebuggerNonUserCode]
      internal PenSizeEquals(PenSize x)
      {
        this.x = x;
      }

      /// <summary>
      /// True when y equals the captured size under F# generic structural equality, which makes
      /// this usable as a predicate for finding a size in a list.
      /// </summary>
      public override bool Invoke(PenSize y)
      {
        return x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    [Serializable]
    internal sealed partial class StepPenSize<Key> : FSharpFunc<bool, Unit>
    {
      public ToolsViewModel toolbarViewModel;
      public SettingsViewModel<Key> settingsViewModel;
      public FSharpList<PenSize> penSizesList;
    }
  }
}

/*
 * Small F#-style function objects that wire whiteboard-mode and ink-visibility state between
 * reactive subjects and toolbar rows. Forwarders move a mode between a
 * BehaviorSubject<WhiteboardMode> and an option-of-object subject, boxing on the way in and
 * unboxing on the way out. Actions that change ToolsViewModel.WhiteboardMode first pass the aku
 * check on the tools and settings view models; the eye toggle has no such check. RowHeightCombiner
 * is a two-argument folder step: each row is initialised with the running height observable and
 * then adds its own height to it.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using WhiteboardMode = ViewModel.WhiteboardMode;
using ToolsViewModel = ViewModel.ToolsViewModel;
using MenuButtons = ToolbarButtonUtils.MenuButtons;

public static partial class ToolbarButtons
{
  internal sealed partial class NegatedWhiteboardModeFilter : FSharpFunc<WhiteboardMode, bool>
  {
    /// <summary>
    /// Wraps an existing predicate so the result is its logical opposite for every mode.
    /// </summary>
    internal NegatedWhiteboardModeFilter(FSharpFunc<WhiteboardMode, bool> func1)
    {
      this.func1 = func1;
    }

    public override bool Invoke(WhiteboardMode x)
    {
      return !func1.Invoke(x);
    }
  }

  /// <summary>
  /// Pushes each mode it receives into the option subject, always as Some.
  /// </summary>
  internal sealed class WhiteboardModeSubjectForwarder : FSharpFunc<WhiteboardMode, Unit>
  {
    public BehaviorSubject<FSharpOption<object>> OptionSubject;

    internal WhiteboardModeSubjectForwarder(BehaviorSubject<FSharpOption<object>> optionSubject)
    {
      OptionSubject = optionSubject;
    }

    public override Unit Invoke(WhiteboardMode mode)
    {
      // Boxing to object is needed because the subject carries FSharpOption<object>, not the mode
      // type.
      object boxed = mode;
      OptionSubject.OnNext(FSharpOption<object>.Some(boxed));
      // F# represents the unit value as null, so null is the normal return for a Unit-returning
      // function.
      return null;
    }
  }

  /// <summary>
  /// Opposite direction of WhiteboardModeSubjectForwarder: unboxes the option payload back into a
  /// typed mode subject.
  /// </summary>
  internal sealed class OptionToWhiteboardModeForwarder : FSharpFunc<FSharpOption<object>, Unit>
  {
    public BehaviorSubject<WhiteboardMode> value;

    internal OptionToWhiteboardModeForwarder(BehaviorSubject<WhiteboardMode> value)
    {
      this.value = value;
    }

    public override Unit Invoke(FSharpOption<object> option)
    {
      value.OnNext(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<WhiteboardMode>(option.Value));
      return null;
    }
  }

  /// <summary>
  /// Forwards an option-carried mode into the tools view model, but only when the aku check passes.
  /// </summary>
  internal sealed class ForwardToolsWhiteboardMode<Key> : FSharpFunc<FSharpOption<object>, Unit>
  {
    public ToolsViewModel toolsViewModel;
    public ViewModel.SettingsViewModel<Key> settingsViewModel;

    internal ForwardToolsWhiteboardMode(ToolsViewModel toolsViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel)
    {
      this.toolsViewModel = toolsViewModel;
      this.settingsViewModel = settingsViewModel;
    }

    public override Unit Invoke(FSharpOption<object> wbm)
    {
      // F# encodes None as null, so the null test means only a Some value is forwarded; None is
      // ignored.
      if (aku<Key>(toolsViewModel, settingsViewModel, null) && wbm != null)
      {
        object mode = wbm.Value;
        toolsViewModel.WhiteboardMode.OnNext(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<WhiteboardMode>(mode));
      }
      return null;
    }
  }

  /// <summary>
  /// Toggles whiteboard mode between Off and a remembered mode held in the value subject.
  /// </summary>
  internal sealed class ResetOrRestoreWhiteboardMode<Key> : FSharpFunc<Unit, Unit>
  {
    public ToolsViewModel toolsViewModel;
    public ViewModel.SettingsViewModel<Key> settingsViewModel;
    public BehaviorSubject<WhiteboardMode> value;

    internal ResetOrRestoreWhiteboardMode(ToolsViewModel toolsViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, BehaviorSubject<WhiteboardMode> value)
    {
      this.toolsViewModel = toolsViewModel;
      this.settingsViewModel = settingsViewModel;
      this.value = value;
    }

    public override Unit Invoke(Unit unitVar0)
    {
      if (aku<Key>(toolsViewModel, settingsViewModel, null))
      {
        BehaviorSubject<WhiteboardMode> target = toolsViewModel.WhiteboardMode;
        WhiteboardMode current = toolsViewModel.WhiteboardMode.Value;
        // If the current mode equals Off, the remembered mode is restored; any other mode switches
        // to Off. For example Black becomes Off, and Off becomes whatever value currently holds,
        // say White.
        WhiteboardMode next = current.Equals((object)WhiteboardMode.Off, LanguagePrimitives.GenericEqualityComparer)
          ? value.Value
          : WhiteboardMode.Off;
        // The new mode is pushed with OnNext; value itself is left unchanged.
        target.OnNext(next);
      }
      return null;
    }
  }

  /// <summary>
  /// Shared stateless predicate, reused through Instance rather than allocated per use.
  /// </summary>
  internal sealed class IsWhiteboardModeVisible : FSharpFunc<WhiteboardMode, bool>
  {
    internal static readonly IsWhiteboardModeVisible Instance = new IsWhiteboardModeVisible();

    internal IsWhiteboardModeVisible()
    {
    }

    public override bool Invoke(WhiteboardMode mode)
    {
      // Only union cases with tag 0 or 1 count as visible; every other case returns false.
      switch (mode.Tag)
      {
        case 0:
        case 1:
          return true;
        default:
          return false;
      }
    }
  }

  internal sealed class ContextMenuOpenAction<Key> : FSharpFunc<Unit, Unit>
  {
    public ToolsViewModel toolsViewModel;
    public ViewModel.SettingsViewModel<Key> settingsViewModel;

    internal ContextMenuOpenAction(ToolsViewModel toolsViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel)
    {
      this.toolsViewModel = toolsViewModel;
      this.settingsViewModel = settingsViewModel;
    }

    /// <summary>
    /// Sets the mode to White when the aku check passes; otherwise does nothing.
    /// </summary>
    public override Unit Invoke(Unit unitVar0)
    {
      if (aku<Key>(toolsViewModel, settingsViewModel, null))
        toolsViewModel.WhiteboardMode.OnNext(WhiteboardMode.White);
      return null;
    }
  }

  internal sealed class ContextMenuCloseAction<Key> : FSharpFunc<Unit, Unit>
  {
    public ToolsViewModel toolsViewModel;
    public ViewModel.SettingsViewModel<Key> settingsViewModel;

    internal ContextMenuCloseAction(ToolsViewModel toolsViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel)
    {
      this.toolsViewModel = toolsViewModel;
      this.settingsViewModel = settingsViewModel;
    }

    /// <summary>
    /// Mirrors ContextMenuOpenAction but sets Black instead of White.
    /// </summary>
    public override Unit Invoke(Unit unitVar0)
    {
      if (aku<Key>(toolsViewModel, settingsViewModel, null))
        toolsViewModel.WhiteboardMode.OnNext(WhiteboardMode.Black);
      return null;
    }
  }

  /// <summary>
  /// Returns the optional row button unchanged, used where a mapping function is required but no
  /// change is wanted.
  /// </summary>
  internal sealed class IdentityRowButtonOption<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>>, FSharpOption<ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>>>
  {
    internal static readonly IdentityRowButtonOption<Key, NativeBitmapImage> Instance = new IdentityRowButtonOption<Key, NativeBitmapImage>();

    internal IdentityRowButtonOption()
    {
    }

    public override FSharpOption<ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>> Invoke(FSharpOption<ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>> x)
    {
      return x;
    }
  }

  /// <summary>
  /// Flips ink visibility with no guard, unlike the whiteboard actions above.
  /// </summary>
  internal sealed class EyeToggleAction : FSharpFunc<Unit, Unit>
  {
    public ToolsViewModel toolsViewModel;

    internal EyeToggleAction(ToolsViewModel toolsViewModel)
    {
      this.toolsViewModel = toolsViewModel;
    }

    public override Unit Invoke(Unit unitVar0)
    {
      // Reads the subject's current Value and pushes its negation, so two calls restore the
      // starting state.
      toolsViewModel.InkVisible.OnNext(!toolsViewModel.InkVisible.Value);
      return null;
    }
  }

  internal sealed class SumDoublePair : FSharpFunc<Tuple<double, double>, double>
  {
    internal static readonly SumDoublePair Instance = new SumDoublePair();

    internal SumDoublePair()
    {
    }

    /// <summary>
    /// Item1 is the row's own height and Item2 the running total, as built by combineLatest in
    /// RowHeightCombiner.
    /// </summary>
    public override double Invoke(Tuple<double, double> tupledArg)
    {
      return tupledArg.Item1 + tupledArg.Item2;
    }
  }

  /// <summary>
  /// Holds the grids, subjects and callbacks that intialiseRowButton needs, so a fold only has to
  /// pass the running height and the next row.
  /// </summary>
  internal sealed class RowHeightCombiner<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<IObservable<double>, ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>, IObservable<double>>
  {
    public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> translatingGrid1Children;
    public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> leftMenuGrid;
    public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rightMenuGrid;
    public IObservable<FSharpOption<Tuple<double, double, double, double>>> screenEdgeDist;
    public Subject<MenuButtons> buttonHovered;
    public Subject<MenuButtons> buttonPressed;
    public FSharpFunc<IDisposable, Unit> handleDis;
    public FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup;
    public bool may2019Update;
    public IObservable<bool> useHighRes;
    public BehaviorSubject<double> standardHeight;

    internal RowHeightCombiner(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> translatingGrid1Children, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> leftMenuGrid, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rightMenuGrid, IObservable<FSharpOption<Tuple<double, double, double, double>>> screenEdgeDist, Subject<MenuButtons> buttonHovered, Subject<MenuButtons> buttonPressed, FSharpFunc<IDisposable, Unit> handleDis, FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup, bool may2019Update, IObservable<bool> useHighRes, BehaviorSubject<double> standardHeight)
    {
      this.translatingGrid1Children = translatingGrid1Children;
      this.leftMenuGrid = leftMenuGrid;
      this.rightMenuGrid = rightMenuGrid;
      this.screenEdgeDist = screenEdgeDist;
      this.buttonHovered = buttonHovered;
      this.buttonPressed = buttonPressed;
      this.handleDis = handleDis;
      this.showMarketingPopup = showMarketingPopup;
      this.may2019Update = may2019Update;
      this.useHighRes = useHighRes;
      this.standardHeight = standardHeight;
    }

    /// <summary>
    /// Each call both initialises the row, as a side effect, and returns a new observable that
    /// becomes the next fold state.
    /// </summary>
    public override IObservable<double> Invoke(IObservable<double> state, ToolbarButtonUtils.RowButton<Key, NativeBitmapImage> row)
    {
      IObservable<double> rowHeight;
      // A slide menu has no height of its own here, so it uses the shared standard height;
      // otherwise the row is treated as a normal button and its item height is used.
      if (row is ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>.SlideMenu)
        rowHeight = standardHeight;
      else
        rowHeight = ((ToolbarButtonUtils.RowButton<Key, NativeBitmapImage>.NormalButton)row).item.height;

      // The row receives the height accumulated so far, not including itself, as produced by the
      // rows before it in the fold.
      ToolbarButtonUtils.intialiseRowButton<Key, NativeBitmapImage>(translatingGrid1Children, leftMenuGrid, rightMenuGrid, screenEdgeDist, buttonHovered, buttonPressed, handleDis, showMarketingPopup, may2019Update, useHighRes, state, row);
      // combineLatest emits only after both sources have emitted once, then recomputes on either
      // change. For example, with a running total of 40 and a row height of 30 the result is 70,
      // and if the row height later becomes 35 it emits 75.
      return FSharp.Control.Reactive.ObservableModule.map<Tuple<double, double>, double>(SumDoublePair.Instance, FSharp.Control.Reactive.ObservableModule.combineLatest<double, double>(rowHeight, state));
    }
  }
}

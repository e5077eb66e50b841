/*
 * Connects the toolbar's pen and shape buttons to the tools view model through Rx subjects, using
 * small F# function objects. A selection travels as a boxed value inside an F# option on a shared
 * BehaviorSubject. Emitters box a brush mode or pen size and push Some. Forwarders unbox it and
 * push it onto ToolsViewModel.BrushMode or a size subject. Predicates compare each button's
 * valueOption with the subject's current value to tell which button is selected, and the size
 * closures pick one pen size from a snapshot and route it to the right per-tool size subject.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static ViewModel;
using static ToolbarButtonUtils;
public static partial class ToolbarButtons
{
  /// <summary>
  /// Boxes a brush mode and publishes it as Some on the shared selection subject, so one
  /// object-typed subject can carry values from any button; the null return is the .NET form of F#
  /// unit.
  /// </summary>
  [Serializable]
  internal sealed class BrushModeOptionSender : FSharpFunc<BrushMode, Unit> {
    /// <summary>
    /// Shared selection subject; as a BehaviorSubject it keeps the last value, which the predicates
    /// below read synchronously through Value.
    /// </summary>
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal BrushModeOptionSender(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override Unit Invoke(BrushMode o) {
      object boxed = o;
      this.subject.OnNext(FSharpOption<object>.Some(boxed));
      return null;
    }
  }

  /// <summary>
  /// Enables a mode by its union case tag: tags 2 and 3 are always enabled, tag 5 follows isPro as
  /// read at call time, and every other tag is disabled; for example a tag 5 mode is enabled only
  /// while isPro.Value is true.
  /// </summary>
  [Serializable]
  internal sealed class BrushModeEnabledFilter : FSharpFunc<BrushMode, bool> {
    public ToolsViewModel toolsViewModel;
    [System.Diagnostics.DebuggerNonUserCode]
    internal BrushModeEnabledFilter(ToolsViewModel toolsViewModel) {
      this.toolsViewModel = toolsViewModel;
    }
    public override bool Invoke(BrushMode mode) {
      switch (mode.Tag) {
        case 2:
        case 3:
          return true;
        case 5:
          return this.toolsViewModel.isPro.Value;
        default:
          return false;
      }
    }
  }

  /// <summary>
  /// Turns an optional boxed value back into a brush mode and pushes it onto the view model's
  /// BrushMode subject.
  /// </summary>
  [Serializable]
  internal sealed class OptionalBrushModeForwarder : FSharpFunc<FSharpOption<object>, Unit> {
    public ToolsViewModel toolsViewModel;
    [System.Diagnostics.DebuggerNonUserCode]
    internal OptionalBrushModeForwarder(ToolsViewModel toolsViewModel) {
      this.toolsViewModel = toolsViewModel;
    }
    public override Unit Invoke(FSharpOption<object> b) {
      // F# represents None as null, so this check drops None and only Some values reach BrushMode.
      if ((object) b != null) {
        FSharpOption<object> o = b;
        object value = o.Value;
        // UnboxGeneric throws if the boxed value is not a BrushMode, so the subject this forwarder
        // listens to must only carry brush modes.
        this.toolsViewModel.BrushMode.OnNext(
        LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<BrushMode>(value));
        return null;
      }
      else {
        return null;
      }
    }
  }

  /// <summary>
  /// Uses the same tag rule as BrushModeEnabledFilter: tags 2 and 3 give true, tag 5 reads
  /// isPro.Value on each call so later changes affect later calls, and all others give false.
  /// </summary>
  [Serializable]
  internal sealed class BrushModeEnabledCheck : FSharpFunc<BrushMode, bool> {
    public ToolsViewModel toolsViewModel;
    [System.Diagnostics.DebuggerNonUserCode]
    internal BrushModeEnabledCheck(ToolsViewModel toolsViewModel) {
      this.toolsViewModel = toolsViewModel;
    }
    public override bool Invoke(BrushMode mode) {
      switch (mode.Tag) {
        case 2:
        case 3:
          return true;
        case 5:
          return this.toolsViewModel.isPro.Value;
        default:
          return false;
      }
    }
  }

  /// <summary>
  /// True when the button's valueOption equals the subject's current value under F# generic
  /// equality, which compares option cases and then the boxed contents with Equals; two None values
  /// also compare equal.
  /// </summary>
  [Serializable]
  internal sealed class ButtonSelectedPredicate<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ButtonSelectedPredicate(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override bool Invoke(Button<Key, NativeBitmapImage> button) {
      return
      LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<object>>(button.valueOption,
      this.subject.Value);
    }
  }

  /// <summary>
  /// Same comparison as ButtonSelectedPredicate; the subject is read when invoked, so the result
  /// follows the current selection rather than the one at construction.
  /// </summary>
  [Serializable]
  internal sealed class ButtonSelectedMatcher<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ButtonSelectedMatcher(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override bool Invoke(Button<Key, NativeBitmapImage> button) {
      return
      LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<object>>(button.valueOption,
      this.subject.Value);
    }
  }

  /// <summary>
  /// Ignores its unit argument and pushes whatever ako returns for the captured view model,
  /// selection subject and pen button array onto BrushMode.
  /// </summary>
  [Serializable]
  internal sealed class PenButtonsModeUpdater<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
    public ToolsViewModel toolsViewModel;
    public BehaviorSubject<FSharpOption<object>> subject;
    public Button<Key, NativeBitmapImage>[] penButtonsArr;
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenButtonsModeUpdater(ToolsViewModel toolsViewModel, BehaviorSubject<FSharpOption<object>> subject,
    Button<Key, NativeBitmapImage>[] penButtonsArr) {
      this.toolsViewModel = toolsViewModel;
      this.subject = subject;
      this.penButtonsArr = penButtonsArr;
    }
    public override Unit Invoke(Unit unitVar0) {
      this.toolsViewModel.BrushMode.OnNext(ako(this.toolsViewModel, this.subject, this.penButtonsArr,
      null));
      return null;
    }
  }

  /// <summary>
  /// Ignores its unit argument and pushes akp's result for the captured view model, selection
  /// subject and pen button array onto BrushMode.
  /// </summary>
  [Serializable]
  internal sealed class PenButtonsResetUpdater<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
    public ToolsViewModel toolsViewModel;
    public BehaviorSubject<FSharpOption<object>> subject;
    public Button<Key, NativeBitmapImage>[] penButtonsArr;
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenButtonsResetUpdater(ToolsViewModel toolsViewModel, BehaviorSubject<FSharpOption<object>> subject,
    Button<Key, NativeBitmapImage>[] penButtonsArr) {
      this.toolsViewModel = toolsViewModel;
      this.subject = subject;
      this.penButtonsArr = penButtonsArr;
    }
    public override Unit Invoke(Unit unitVar0) {
      this.toolsViewModel.BrushMode.OnNext(akp(this.toolsViewModel, this.subject,
      this.penButtonsArr, null));
      return null;
    }
  }

  /// <summary>
  /// Boxes a brush mode and publishes it as Some on the selection subject, in the same way as
  /// BrushModeOptionSender.
  /// </summary>
  [Serializable]
  internal sealed class BrushModeOptionEmitter : FSharpFunc<BrushMode, Unit> {
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal BrushModeOptionEmitter(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override Unit Invoke(BrushMode o) {
      object boxed = o;
      this.subject.OnNext(FSharpOption<object>.Some(boxed));
      return null;
    }
  }

  /// <summary>
  /// Accepts a mode only when it equals Line, Rectangle, Ellipse or Arrow, tested in that order
  /// with an early return on the first match; any other mode gives false. It holds no state, so the
  /// static Instance is shared.
  /// </summary>
  [Serializable]
  internal sealed class PenTypeFilter : FSharpFunc<BrushMode, bool> {
    internal static readonly PenTypeFilter Instance = new PenTypeFilter();
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenTypeFilter() {
    }
    public override bool Invoke(BrushMode b) {
      BrushMode shape = BrushMode.Line;
      // Equals with the generic equality comparer compares the union values structurally, not by
      // reference.
      bool isLine = b.Equals((object) shape, LanguagePrimitives.GenericEqualityComparer);
      if (isLine) {
        return true;
      }
      else {
        shape = BrushMode.Rectangle;
        bool isRectangle = b.Equals((object) shape, LanguagePrimitives.GenericEqualityComparer);
        if (isRectangle) {
          return true;
        }
        else {
          shape = BrushMode.Ellipse;
          bool isEllipse = b.Equals((object) shape, LanguagePrimitives.GenericEqualityComparer);
          if (isEllipse) {
            return true;
          }
          else {
            shape = BrushMode.Arrow;
            return b.Equals((object) shape, LanguagePrimitives.GenericEqualityComparer);
          }
        }
      }
    }
  }

  /// <summary>
  /// Pushes the brush mode from a Some onto BrushMode and does nothing for None, which arrives as
  /// null; a boxed value of another type makes the unbox throw.
  /// </summary>
  [Serializable]
  internal sealed class OptionalBrushModeRelay : FSharpFunc<FSharpOption<object>, Unit> {
    public ToolsViewModel toolsViewModel;
    [System.Diagnostics.DebuggerNonUserCode]
    internal OptionalBrushModeRelay(ToolsViewModel toolsViewModel) {
      this.toolsViewModel = toolsViewModel;
    }
    public override Unit Invoke(FSharpOption<object> b) {
      if ((object) b != null) {
        FSharpOption<object> o = b;
        object value = o.Value;
        this.toolsViewModel.BrushMode.OnNext(
        LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<BrushMode>(value));
        return null;
      }
      else {
        return null;
      }
    }
  }

  /// <summary>
  /// Maps a brush mode to true for tags 6 through 9 and to false for every other tag; the static
  /// Instance is shared because the mapper holds no state.
  /// </summary>
  [Serializable]
  internal sealed class ShapeVisibilityMapper : FSharpFunc<BrushMode, bool> {
    internal static readonly ShapeVisibilityMapper Instance = new ShapeVisibilityMapper();
    [System.Diagnostics.DebuggerNonUserCode]
    internal ShapeVisibilityMapper() {
    }
    public override bool Invoke(BrushMode mode) {
      switch (mode.Tag) {
        case 6:
        case 7:
        case 8:
        case 9:
          return true;
        default:
          return false;
      }
    }
  }

  /// <summary>
  /// True when the button's valueOption equals the subject's current value, compared structurally
  /// at call time; None matches None.
  /// </summary>
  [Serializable]
  internal sealed class ButtonBoundPredicate<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ButtonBoundPredicate(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override bool Invoke(Button<Key, NativeBitmapImage> button) {
      return
      LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<object>>(button.valueOption,
      this.subject.Value);
    }
  }

  /// <summary>
  /// Same structural comparison of the button's valueOption against the subject's current value as
  /// ButtonBoundPredicate.
  /// </summary>
  [Serializable]
  internal sealed class ButtonBoundMatcher<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ButtonBoundMatcher(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override bool Invoke(Button<Key, NativeBitmapImage> button) {
      return
      LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<object>>(button.valueOption,
      this.subject.Value);
    }
  }

  /// <summary>
  /// Ignores its unit argument and pushes akq's result for the captured view model, subject and
  /// shape button array onto BrushMode.
  /// </summary>
  [Serializable]
  internal sealed class ShapeButtonsModeUpdater<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
    public ToolsViewModel toolsViewModel;
    public BehaviorSubject<FSharpOption<object>> bs;
    public Button<Key, NativeBitmapImage>[] shapeButtonsArr;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ShapeButtonsModeUpdater(ToolsViewModel toolsViewModel, BehaviorSubject<FSharpOption<object>> bs,
    Button<Key, NativeBitmapImage>[] shapeButtonsArr) {
      this.toolsViewModel = toolsViewModel;
      this.bs = bs;
      this.shapeButtonsArr = shapeButtonsArr;
    }
    public override Unit Invoke(Unit unitVar0) {
      this.toolsViewModel.BrushMode.OnNext(akq(this.toolsViewModel, bs, shapeButtonsArr,
      null));
      return null;
    }
  }

  /// <summary>
  /// Ignores its unit argument and pushes akr's result for the captured view model, subject and
  /// shape button array onto BrushMode.
  /// </summary>
  [Serializable]
  internal sealed class ShapeButtonsResetUpdater<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
    public ToolsViewModel toolsViewModel;
    public BehaviorSubject<FSharpOption<object>> bs;
    public Button<Key, NativeBitmapImage>[] shapeButtonsArr;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ShapeButtonsResetUpdater(ToolsViewModel toolsViewModel, BehaviorSubject<FSharpOption<object>> bs,
    Button<Key, NativeBitmapImage>[] shapeButtonsArr) {
      this.toolsViewModel = toolsViewModel;
      this.bs = bs;
      this.shapeButtonsArr = shapeButtonsArr;
    }
    public override Unit Invoke(Unit unitVar0) {
      this.toolsViewModel.BrushMode.OnNext(akr(this.toolsViewModel, bs,
      shapeButtonsArr, null));
      return null;
    }
  }

  /// <summary>
  /// Picks one pen size from a combined snapshot and pushes it to the subject. The nested tuple
  /// holds, in order, the sketch flag, then the medium, mini, large and big pen sizes, the
  /// highlighter size, the default highlighter size, the default pen size and finally the brush
  /// mode.
  /// </summary>
  [Serializable]
  internal sealed class PenSizeCombiner : FSharpFunc<Tuple<bool, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize,
  Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, BrushMode>>>>>>>>, Unit> {
    public BehaviorSubject<PenSize> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenSizeCombiner(BehaviorSubject<PenSize> subject) {
      this.subject = subject;
    }
    public override Unit Invoke(Tuple<bool, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize,
    Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, BrushMode>>>>>>>> tupledArg) {
      bool isSketchMode = tupledArg.Item1;
      Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize, Tuple<PenSize,
      Tuple<PenSize, BrushMode>>>>>>> sizes = tupledArg.Item2;
      // Each field is reached by following Item2 down the nesting; at the deepest level Item1 is
      // the default pen size and Item2 is the brush mode.
      PenSize currentDefaultHighlighterSize = sizes.Item2.Item2.Item2.Item2.Item2.Item1;
      PenSize currentMediumPen = sizes.Item1;
      PenSize currentDefaultPenSize =
      sizes.Item2.Item2.Item2.Item2.Item2.Item2.Item1;
      PenSize currentBigPen = sizes.Item2.Item2.Item2.Item1;
      PenSize currentHighlighterSize = sizes.Item2.Item2.Item2.Item2.Item1;
      PenSize currentMiniPen = sizes.Item2.Item1;
      BrushMode brushMode = sizes.Item2.Item2.Item2.Item2.Item2.Item2.Item2;
      PenSize currentLargePen = sizes.Item2.Item2.Item1;
      // Outside sketch mode the brush mode is ignored and the default pen size is always emitted.
      if (!isSketchMode) {
        this.subject.OnNext(currentDefaultPenSize);
        return null;
      }
      else {
        // In sketch mode the tag chooses the size: 3 gives the highlighter size, 5 the default
        // highlighter size, 6 big, 7 mini, 8 medium and 9 large, and any other tag gives the
        // default pen size. For example, a tag 7 mode emits currentMiniPen.
        switch (brushMode.Tag) {
          case 3:
            this.subject.OnNext(currentHighlighterSize);
            return null;
          case 5:
            this.subject.OnNext(currentDefaultHighlighterSize);
            return null;
          case 6:
            this.subject.OnNext(currentBigPen);
            return null;
          case 7:
            this.subject.OnNext(currentMiniPen);
            return null;
          case 8:
            this.subject.OnNext(currentMediumPen);
            return null;
          case 9:
            this.subject.OnNext(currentLargePen);
            return null;
          default:
            this.subject.OnNext(currentDefaultPenSize);
            return null;
        }
      }
    }
  }

  /// <summary>
  /// Stores an incoming pen size on the view model, choosing the target subject from the settings
  /// flag and the current brush mode.
  /// </summary>
  [Serializable]
  internal sealed class PenSizeRouter<Key> : FSharpFunc<PenSize, Unit> {
    public ToolsViewModel toolsViewModel;
    public SettingsViewModel<Key> settingsViewModel;
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenSizeRouter(ToolsViewModel toolsViewModel, SettingsViewModel<Key> settingsViewModel) {
      this.toolsViewModel = toolsViewModel;
      this.settingsViewModel = settingsViewModel;
    }
    public override Unit Invoke(PenSize penSize) {
      // When tools do not each have their own size, every value goes to PenSize whatever the mode.
      if (this.settingsViewModel.EachToolHasOwnSize.Value) {
        // The target depends on BrushMode's value at call time, so the mode must be set before the
        // size arrives: tag 3 writes TextSize, 5 HighlighterSize, 6 LineSize, 7 RectangleSize, 8
        // ArrowSize, 9 EllipseSize, and any other tag writes PenSize.
        switch (this.toolsViewModel.BrushMode.Value.Tag) {
          case 3:
            this.toolsViewModel.TextSize.OnNext(penSize);
            return null;
          case 5:
            this.toolsViewModel.HighlighterSize.OnNext(penSize);
            return null;
          case 6:
            this.toolsViewModel.LineSize.OnNext(penSize);
            return null;
          case 7:
            this.toolsViewModel.RectangleSize.OnNext(penSize);
            return null;
          case 8:
            this.toolsViewModel.ArrowSize.OnNext(penSize);
            return null;
          case 9:
            this.toolsViewModel.EllipseSize.OnNext(penSize);
            return null;
          default:
            this.toolsViewModel.PenSize.OnNext(penSize);
            return null;
        }
      }
      else {
        this.toolsViewModel.PenSize.OnNext(penSize);
        return null;
      }
    }
  }

  /// <summary>
  /// Boxes a pen size and publishes it as Some, so sizes can share the same object-option subject
  /// type as brush modes.
  /// </summary>
  [Serializable]
  internal sealed class PenSizeOptionPublisher : FSharpFunc<PenSize, Unit> {
    public BehaviorSubject<FSharpOption<object>> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenSizeOptionPublisher(BehaviorSubject<FSharpOption<object>> subject) {
      this.subject = subject;
    }
    public override Unit Invoke(PenSize o) {
      object boxed = o;
      this.subject.OnNext(FSharpOption<object>.Some(boxed));
      return null;
    }
  }

  /// <summary>
  /// Unboxes the option's content as a PenSize and pushes it to currentToolSize. It needs a Some
  /// holding a PenSize: None arrives as null, which Value cannot read, and another boxed type fails
  /// the unbox.
  /// </summary>
  [Serializable]
  internal sealed class PenSizeDistinctHandler : FSharpFunc<FSharpOption<object>, Unit> {
    public BehaviorSubject<PenSize> currentToolSize;
    [System.Diagnostics.DebuggerNonUserCode]
    internal PenSizeDistinctHandler(BehaviorSubject<PenSize> currentToolSize) {
      this.currentToolSize = currentToolSize;
    }
    public override Unit Invoke(FSharpOption<object> o) {
      this.currentToolSize.OnNext(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<PenSize>(
      o.Value));
      return null;
    }
  }

  /// <summary>
  /// Forwards the unit signal to the wrapped subject, so calling this F# function notifies that
  /// subject's subscribers.
  /// </summary>
  [Serializable]
  internal sealed class SettingsToggleAction : FSharpFunc<Unit, Unit> {
    public Subject<Unit> objectArg;
    [System.Diagnostics.DebuggerNonUserCode]
    internal SettingsToggleAction(Subject<Unit> objectArg) {
      this.objectArg = objectArg;
    }
    public override Unit Invoke(Unit value) {
      this.objectArg.OnNext(value);
      return null;
    }
  }

  /// <summary>
  /// Forwards the unit signal to the wrapped subject, in the same way as SettingsToggleAction.
  /// </summary>
  [Serializable]
  internal sealed class ToolbarRowAction : FSharpFunc<Unit, Unit> {
    public Subject<Unit> objectArg;
    [System.Diagnostics.DebuggerNonUserCode]
    internal ToolbarRowAction(Subject<Unit> objectArg) {
      this.objectArg = objectArg;
    }
    public override Unit Invoke(Unit value) {
      this.objectArg.OnNext(value);
      return null;
    }
  }

  /// <summary>
  /// Wraps each button in RowButton's NormalButton case; stateless, so one static Instance exists
  /// per pair of type arguments.
  /// </summary>
  [Serializable]
  internal sealed class ButtonToRowMapper<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, RowButton<Key, NativeBitmapImage>> {
    internal static readonly ButtonToRowMapper<Key, NativeBitmapImage> Instance = new ButtonToRowMapper<Key, NativeBitmapImage>();
    [System.Diagnostics.DebuggerNonUserCode]
    internal ButtonToRowMapper() {
    }
    public override RowButton<Key, NativeBitmapImage> Invoke(Button<Key, NativeBitmapImage> Item) {
      return RowButton<Key, NativeBitmapImage>.NewNormalButton(Item);
    }
  }

  /// <summary>
  /// Pushes each whiteboard mode it receives onto the wrapped subject.
  /// </summary>
  [Serializable]
  internal sealed class WhiteboardModeRelay : FSharpFunc<WhiteboardMode, Unit> {
    public BehaviorSubject<WhiteboardMode> subject;
    [System.Diagnostics.DebuggerNonUserCode]
    internal WhiteboardModeRelay(BehaviorSubject<WhiteboardMode> subject) {
      this.subject = subject;
    }
    public override Unit Invoke(WhiteboardMode value) {
      this.subject.OnNext(value);
      return null;
    }
  }

  /// <summary>
  /// Captures one whiteboard mode and returns true only for modes equal to it under structural
  /// equality.
  /// </summary>
  [Serializable]
  internal sealed class WhiteboardModeEqualityTest : FSharpFunc<WhiteboardMode, bool> {
    public WhiteboardMode x;
    [System.Diagnostics.DebuggerNonUserCode]
    internal WhiteboardModeEqualityTest(WhiteboardMode x) {
      this.x = x;
    }
    public override bool Invoke(WhiteboardMode y) {
      return
      this.x.Equals((object) y, LanguagePrimitives.GenericEqualityComparer);
    }
  }

  [Serializable]
  internal sealed partial class NegatedWhiteboardModeFilter : FSharpFunc<WhiteboardMode, bool> {
    /// <summary>
    /// Holds the wrapped whiteboard-mode predicate; the attribute hides it from debugger variable
    /// views.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<WhiteboardMode, bool> func1;
  }
}

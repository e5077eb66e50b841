/*
 * Steps a toolbar selection one button forward or back within an ordered array of buttons, for the
 * fading-ink, pen and shape groups, and evaluates a flag that combines toolbar state with a
 * settings mode. Each stepping method reads the current selection from a BehaviorSubject holding
 * an optional boxed value and finds its button with a predicate built from that subject. It then
 * moves one slot, clamped at the array ends, and unboxes the chosen button's value to the group's
 * mode type. A target button carrying proParams is refused unless ShowBrightToolbarProp is true,
 * and in that case the current value comes back unchanged. The stepping methods only compute a
 * value and never write back to the subject.
 */
using static ViewModel;
using static ToolbarButtonUtils;
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;

public static partial class ToolbarButtons {
  public static Microsoft.FSharp.Core.FSharpFunc<a, a> Identity<a>() {
    return IdentityFunc<a>.IdentityInstance;
  }
  /// <summary>
  /// Picks the fading-ink mode one step after the current one. Array.findIndex throws
  /// KeyNotFoundException when no button matches, so the current selection must correspond to some
  /// button in the array.
  /// </summary>
  internal static ViewModel.FadingInkMode akm<Key, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<object>> bs, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] fadingInkButtonsArr, Microsoft.FSharp.Core.Unit unitVar0) {
    int count_ = Microsoft.FSharp.Collections.ArrayModule.FindIndex(new ButtonSelectionMatcher<Key, NativeBitmapImage>(bs), fadingInkButtonsArr);
    // Clamping to the last index makes stepping forward at the end a no-op: with 4 buttons and the
    // match at index 3, Min(3, 4) picks index 3 again.
    ToolbarButtonUtils.Button<Key, NativeBitmapImage> nextButton = fadingInkButtonsArr[System.Math.Min(fadingInkButtonsArr.Length - 1, count_ + 1)];
    // A button with proParams is only reachable while the bright toolbar is shown; otherwise the
    // selection stays put by echoing the subject's current value, which must then be Some.
    if (nextButton.proParams != null && !toolsViewModel.ShowBrightToolbarProp.Value) {
      return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.FadingInkMode>(bs.Value.Value);
    }
    // The chosen button's valueOption must be Some, and its payload must box a FadingInkMode, or
    // the unbox throws.
    return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.FadingInkMode>(nextButton.valueOption.Value);
  }
  /// <summary>
  /// Mirror of akm that steps backward, with the same preconditions on the subject and the array.
  /// </summary>
  internal static ViewModel.FadingInkMode akn<Key, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<object>> bs, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] fadingInkButtonsArr, Microsoft.FSharp.Core.Unit unitVar0) {
    int count_1 = Microsoft.FSharp.Collections.ArrayModule.FindIndex(new ButtonSelectionChecker<Key, NativeBitmapImage>(bs), fadingInkButtonsArr);
    // At the first button, Max(0, -1) yields 0, so stepping back from index 0 stays on index 0.
    ToolbarButtonUtils.Button<Key, NativeBitmapImage> prevButton = fadingInkButtonsArr[System.Math.Max(0, count_1 - 1)];
    if (prevButton.proParams != null && !toolsViewModel.ShowBrightToolbarProp.Value) {
      return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.FadingInkMode>(bs.Value.Value);
    }
    return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.FadingInkMode>(prevButton.valueOption.Value);
  }
  /// <summary>
  /// Same forward step as akm but over the pen buttons, producing a BrushMode; the search uses a
  /// different predicate type, built from the same subject.
  /// </summary>
  internal static ViewModel.BrushMode ako<Key, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<object>> bs, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] penButtonsArr, Microsoft.FSharp.Core.Unit unitVar0) {
    int count_2 = Microsoft.FSharp.Collections.ArrayModule.FindIndex(new ButtonSelectedPredicate<Key, NativeBitmapImage>(bs), penButtonsArr);
    ToolbarButtonUtils.Button<Key, NativeBitmapImage> nextButton = penButtonsArr[System.Math.Min(penButtonsArr.Length - 1, count_2 + 1)];
    if (nextButton.proParams != null && !toolsViewModel.ShowBrightToolbarProp.Value) {
      return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(bs.Value.Value);
    }
    return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(nextButton.valueOption.Value);
  }
  /// <summary>
  /// Backward counterpart of ako over the pen buttons, clamped at index 0 and gated on proParams
  /// the same way.
  /// </summary>
  internal static ViewModel.BrushMode akp<Key, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<object>> bs, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] penButtonsArr, Microsoft.FSharp.Core.Unit unitVar0) {
    int count_3 = Microsoft.FSharp.Collections.ArrayModule.FindIndex(new ButtonSelectedMatcher<Key, NativeBitmapImage>(bs), penButtonsArr);
    ToolbarButtonUtils.Button<Key, NativeBitmapImage> prevButton = penButtonsArr[System.Math.Max(0, count_3 - 1)];
    if (prevButton.proParams != null && !toolsViewModel.ShowBrightToolbarProp.Value) {
      return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(bs.Value.Value);
    }
    return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(prevButton.valueOption.Value);
  }
  /// <summary>
  /// Forward step over the shape buttons, also yielding a BrushMode, with the same clamp at the
  /// last index and the same proParams gate.
  /// </summary>
  internal static ViewModel.BrushMode akq<Key, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<object>> bs, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] shapeButtonsArr, Microsoft.FSharp.Core.Unit unitVar0) {
    int count_4 = Microsoft.FSharp.Collections.ArrayModule.FindIndex(new ButtonBoundPredicate<Key, NativeBitmapImage>(bs), shapeButtonsArr);
    ToolbarButtonUtils.Button<Key, NativeBitmapImage> nextButton = shapeButtonsArr[System.Math.Min(shapeButtonsArr.Length - 1, count_4 + 1)];
    if (nextButton.proParams != null && !toolsViewModel.ShowBrightToolbarProp.Value) {
      return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(bs.Value.Value);
    }
    return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(nextButton.valueOption.Value);
  }
  /// <summary>
  /// Backward counterpart of akq over the shape buttons.
  /// </summary>
  internal static ViewModel.BrushMode akr<Key, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<object>> bs, ToolbarButtonUtils.Button<Key, NativeBitmapImage>[] shapeButtonsArr, Microsoft.FSharp.Core.Unit unitVar0) {
    int count_5 = Microsoft.FSharp.Collections.ArrayModule.FindIndex(new ButtonBoundMatcher<Key, NativeBitmapImage>(bs), shapeButtonsArr);
    ToolbarButtonUtils.Button<Key, NativeBitmapImage> prevButton = shapeButtonsArr[System.Math.Max(0, count_5 - 1)];
    if (prevButton.proParams != null && !toolsViewModel.ShowBrightToolbarProp.Value) {
      return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(bs.Value.Value);
    }
    return Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.BrushMode>(prevButton.valueOption.Value);
  }
  /// <summary>
  /// Returns true when the bright toolbar is shown or the settings mode is a particular union case;
  /// both values are read at call time.
  /// </summary>
  internal static bool aku<Key>(ViewModel.ToolsViewModel toolsViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, Microsoft.FSharp.Core.Unit unitVar0) {
    bool isBright = toolsViewModel.ShowBrightToolbarProp.Value;
    ViewModel.RallaTraMode rallaTraMode = settingsViewModel.RallaTraPermittedMode.Value;
    // Tag is the F# union case index, so only the case at position 2 qualifies: with isBright
    // false and a tag of 0 or 1, the result is false.
    if (isBright || rallaTraMode.Tag == 2) {
      return true;
    }
    return false;
  }
}

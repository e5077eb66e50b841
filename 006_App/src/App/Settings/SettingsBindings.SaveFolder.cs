/*
 * Closures that turn observed values into UI property updates: pro status, selection, button
 * state, localized text lookups and measured sizes are each pushed onto a control property with
 * OnNext. Pro-only settings show dark gray when the user is not pro. Clicking starts an async flow
 * that shows the folder picker and writes the chosen path to SaveScreenFolderPath. Layout closures
 * derive heights, widths and margins from measured text sizes using fixed paddings and an 18-unit
 * minimum height.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;
using static UIStrings;
using static UIUtils;
using static ViewModel;
using Color = CrossPlatformUI.Color;

namespace App.Settings
{
  internal static partial class SettingsBindings
  {
    internal sealed partial class BoolTextVisibilitySetter : FSharpFunc<bool, Unit>
    {
      /// <summary>
      /// Uses dark gray when the setting is pro-only and the user is not pro, otherwise black.
      /// Returning null is the compiled form of F# unit.
      /// </summary>
      public override Unit Invoke(bool isPro)
      {
        Color color = proOnly && !isPro ? Colors.darkGray : Colors.black;
        textBlock2.color.OnNext(color);
        return null;
      }
    }

    [Serializable]
    internal sealed class LanguageTextSetterThird : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
    {
      /// <summary>
      /// Per-language variants of one string, resolved by the lookup function passed to Invoke.
      /// </summary>
      public FSharpList<Tuple<Lang, string>> text;
      public TextBlock tb;

      internal LanguageTextSetterThird(FSharpList<Tuple<Lang, string>> text, TextBlock tb)
      {
        this.text = text;
        this.tb = tb;
      }

      /// <summary>
      /// Each time a new lookup function arrives (for example after a language change), the text is
      /// resolved again and pushed to the text block.
      /// </summary>
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
      {
        tb.text.OnNext(getString.Invoke(text));
        return null;
      }
    }

    [Serializable]
    internal sealed class CheckMarkVisibilityObserver<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
    {
      /// <summary>
      /// When true, the check mark dims for users who are not pro.
      /// </summary>
      public bool proOnly;
      public Container<Key, NativeBitmapImage> ellipse;

      internal CheckMarkVisibilityObserver(bool proOnly, Container<Key, NativeBitmapImage> ellipse)
      {
        this.proOnly = proOnly;
        this.ellipse = ellipse;
      }

      /// <summary>
      /// Follows the same pro-only rule as BoolTextVisibilitySetter, but sets an ellipse
      /// background, which is optional and so is wrapped in Some.
      /// </summary>
      public override Unit Invoke(bool isPro)
      {
        Color color = proOnly && !isPro ? Colors.darkGray : Colors.black;
        ellipse.background.OnNext(FSharpOption<Color>.Some(color));
        return null;
      }
    }

    [Serializable]
    internal sealed class CircleVisibilityBinding<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
    {
      public Container<Key, NativeBitmapImage> circle;

      internal CircleVisibilityBinding(Container<Key, NativeBitmapImage> circle)
      {
        this.circle = circle;
      }

      /// <summary>
      /// The circle's visibility follows the selection flag directly.
      /// </summary>
      public override Unit Invoke(bool selected)
      {
        circle.visible.OnNext(selected);
        return null;
      }
    }

    [Serializable]
    internal sealed class EqualityPredicate : FSharpFunc<object, bool>
    {
      public object value;

      internal EqualityPredicate(object value)
      {
        this.value = value;
      }

      public override bool Invoke(object y)
      {
        // Uses F# generic equality, so structurally equal values that are different instances
        // still match the captured value.
        return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(value, y);
      }
    }

    [Serializable]
    internal sealed class ProBackgroundFallbackBinding<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
    {
      public bool proOnly;
      public Container<Key, NativeBitmapImage> ellipse;

      internal ProBackgroundFallbackBinding(bool proOnly, Container<Key, NativeBitmapImage> ellipse)
      {
        this.proOnly = proOnly;
        this.ellipse = ellipse;
      }

      /// <summary>
      /// Applies the same pro-only dimming as CheckMarkVisibilityObserver, but falls back to a
      /// light gray (184, 184, 184) instead of black.
      /// </summary>
      public override Unit Invoke(bool isPro)
      {
        Color color = proOnly && !isPro ? Colors.darkGray : new Color(255, 184, 184, 184);
        ellipse.background.OnNext(FSharpOption<Color>.Some(color));
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonStateBackgroundBinding<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, ButtonState>, Unit>
    {
      public bool proOnly;
      public Container<Key, NativeBitmapImage> ellipse;

      internal ButtonStateBackgroundBinding(bool proOnly, Container<Key, NativeBitmapImage> ellipse)
      {
        this.proOnly = proOnly;
        this.ellipse = ellipse;
      }

      /// <summary>
      /// The pro lock takes precedence over the button state. For example, proOnly true, isPro
      /// false and Hover gives dark gray. When unlocked, Hover and MouseDown give the lighter 204
      /// gray, and Normal or any other state gives 184 gray.
      /// </summary>
      public override Unit Invoke(Tuple<bool, ButtonState> tupledArg)
      {
        bool isPro = tupledArg.Item1;
        ButtonState state = tupledArg.Item2;

        Color color;
        if (proOnly && !isPro)
        {
          color = Colors.darkGray;
        }
        else
        {
          switch (state.Tag)
          {
            case ButtonState.Tags.Hover:
            case ButtonState.Tags.MouseDown:
              color = new Color(255, 204, 204, 204);
              break;
            default:
              color = new Color(255, 184, 184, 184);
              break;
          }
        }

        ellipse.background.OnNext(FSharpOption<Color>.Some(color));
        return null;
      }
    }

    [Serializable]
    internal sealed class DeferredValueSetter : FSharpFunc<MouseArgs, Unit>
    {
      public object value;
      public FSharpFunc<object, Unit> setVal;

      internal DeferredValueSetter(object value, FSharpFunc<object, Unit> setVal)
      {
        this.value = value;
        this.setVal = setVal;
      }

      /// <summary>
      /// Ignores the mouse arguments. Each click writes the same captured value through setVal.
      /// </summary>
      public override Unit Invoke(MouseArgs args)
      {
        return setVal.Invoke(value);
      }
    }

    [Serializable]
    internal sealed class GridHeightClamp<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
    {
      public Container<Key, NativeBitmapImage> grid;

      internal GridHeightClamp(Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }

      /// <summary>
      /// Reads Value with no None check, so a height must already be known. The 18-unit floor gives
      /// 18 for a measured 12 and 24 for a measured 24.
      /// </summary>
      public override Unit Invoke(FSharpOption<double> tbHeight)
      {
        grid.height.OnNext(FSharpOption<double>.Some(Math.Max(tbHeight.Value, 18d)));
        return null;
      }
    }

    [Serializable]
    internal sealed class GridTopMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public Container<Key, NativeBitmapImage> grid;

      internal GridTopMarginSetter(Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }

      public override Unit Invoke(double top)
      {
        // Only the second component follows the input. The others stay fixed at 12, 0 and 7.
        grid.margin.OnNext(new Tuple<double, double, double, double>(12d, top, 0d, 7d));
        return null;
      }
    }

    [Serializable]
    internal sealed class PaddedHeightSelector : FSharpFunc<double, double>
    {
      internal static readonly PaddedHeightSelector Instance = new PaddedHeightSelector();

      internal PaddedHeightSelector()
      {
      }

      public override double Invoke(double tbHeight)
      {
        // Uses the same 18 floor as GridHeightClamp plus 7, the value used as the last margin
        // component in GridTopMarginSetter. For example, 12 gives 25 and 30 gives 37.
        return Math.Max(tbHeight, 18d) + 7d;
      }
    }

    [Serializable]
    internal sealed class OptionHeightScaler : FSharpFunc<FSharpOption<double>, double>
    {
      internal static readonly OptionHeightScaler Instance = new OptionHeightScaler();

      internal OptionHeightScaler()
      {
      }

      public override double Invoke(FSharpOption<double> option)
      {
        // F# represents None as null at runtime, so None maps to 0 and Some x maps to x.
        if (option == null)
        {
          return 0d;
        }
        return option.Value;
      }
    }

    [Serializable]
    internal sealed class SaveModeMatcher : FSharpFunc<SaveScreenShotMode, bool>
    {
      public SaveScreenShotMode saveMode;

      internal SaveModeMatcher(SaveScreenShotMode saveMode)
      {
        this.saveMode = saveMode;
      }

      public override bool Invoke(SaveScreenShotMode y)
      {
        // The F# generic equality comparer compares union cases structurally, so a mode matches
        // another value of the same case.
        return saveMode.Equals(y, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    [Serializable]
    internal sealed class ButtonStateStyler<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, ButtonState>, Unit>
    {
      public Container<Key, NativeBitmapImage> gridInner;
      public TextBlock tb;

      internal ButtonStateStyler(Container<Key, NativeBitmapImage> gridInner, TextBlock tb)
      {
        this.gridInner = gridInner;
        this.tb = tb;
      }

      /// <summary>
      /// A disabled button ignores the state and uses light gray with dark gray text. An enabled
      /// button uses light gray with cyan text for Normal, dark gray with white text for MouseDown,
      /// and cyan with white text for every other state, such as Hover.
      /// </summary>
      public override Unit Invoke(Tuple<bool, ButtonState> tupledArg)
      {
        bool enabled = tupledArg.Item1;
        ButtonState state = tupledArg.Item2;

        Color background;
        Color foreground;
        if (!enabled)
        {
          background = UIColors.veryLightGray;
          foreground = UIColors.darkGray;
        }
        else
        {
          switch (state.Tag)
          {
            case ButtonState.Tags.Normal:
              background = UIColors.veryLightGray;
              foreground = UIColors.cyan;
              break;
            case ButtonState.Tags.MouseDown:
              background = UIColors.darkGray;
              foreground = UIColors.white;
              break;
            default:
              background = UIColors.cyan;
              foreground = UIColors.white;
              break;
          }
        }

        gridInner.background.OnNext(FSharpOption<Color>.Some(background));
        tb.color.OnNext(foreground);
        // Null is None here, so a disabled button gets no hand cursor.
        gridInner.cursor.OnNext(enabled ? FSharpOption<Cursor>.Some(Cursor.Hand) : null);
        return null;
      }
    }

    [Serializable]
    internal sealed partial class SavedFolderApplier<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>>
    {
        internal SavedFolderApplier(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

      /// <summary>
      /// Receives the picker's result once the picker async has finished.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(FSharpOption<string> selectedFolder)
      {
        // A None result leaves the stored path as it was. Only Some updates the view model.
        if (selectedFolder != null)
        {
          @this.pars.settingsViewModel.SaveScreenFolderPath.OnNext(selectedFolder.Value);
        }
        // Zero is an async that completes immediately with unit, so nothing runs after the path is
        // written.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }

    [Serializable]
    internal sealed class AsyncBindContinuation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      public FSharpAsync<FSharpOption<string>> computation;
      public FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>> binder;

      internal AsyncBindContinuation(FSharpAsync<FSharpOption<string>> computation, FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        // Runs computation within the given activation and passes its result to binder, continuing
        // with the async that binder returns.
        return AsyncPrimitives.Bind<Unit, FSharpOption<string>>(ctxt, computation, binder);
      }
    }

    [Serializable]
    internal sealed partial class AsyncLoadFolderWorkflow<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal AsyncLoadFolderWorkflow(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // Invoking with null (unit) only builds the picker async. Nothing is shown until the
        // surrounding async runs.
        FSharpAsync<FSharpOption<string>> pickFolder = @this.pars.userChooseFolderPath.Invoke(null);
        FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>> applyFolder = new SavedFolderApplier<NativeBitmapImage, Key>(@this);
        // MakeAsync wraps the bind so the picker and SavedFolderApplier run in sequence when
        // started.
        return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindContinuation(pickFolder, applyFolder));
      }
    }

    [Serializable]
    internal sealed class ClickStartsLoad<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
    {
        internal ClickStartsLoad(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

      public override Unit Invoke(MouseArgs args)
      {
        // Because of Delay, the workflow body, including building the picker async, runs only when
        // the workflow starts and not when the click closure is created.
        FSharpAsync<Unit> workflow = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new AsyncLoadFolderWorkflow<NativeBitmapImage, Key>(@this));
        // StartImmediate runs on the calling thread up to the first asynchronous wait. Null is
        // None, so no cancellation token is passed.
        FSharpAsync.StartImmediate(workflow, null);
        return null;
      }
    }

    [Serializable]
    internal sealed class IsPresetFolderCheck<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, bool>
    {
        internal IsPresetFolderCheck(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

      public override bool Invoke(MouseArgs args)
      {
        // Reads the current mode at click time, so the result follows later mode changes without
        // rebinding.
        SaveScreenShotMode mode = @this.pars.settingsViewModel.SaveScreenShotMode.Value;
        // True only when the mode is PresetFolder.
        return mode.Equals(SaveScreenShotMode.PresetFolder, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    [Serializable]
    internal sealed class DesktopFolderLabelSetter : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string>, Unit>
    {
      public TextBlock tb;

      internal DesktopFolderLabelSetter(TextBlock tb)
      {
        this.tb = tb;
      }

      public override Unit Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString = tupledArg.Item1;
        string folder = tupledArg.Item2;

        // string.Equals compares ordinally and case-sensitively, so only an exact match with the
        // Desktop path shows the localized desktop label. Any other path is shown as it is.
        string label = string.Equals(folder, Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
          ? getString.Invoke(Strings.settings_desktop)
          : folder;
        tb.text.OnNext(label);
        return null;
      }
    }

    [Serializable]
    internal sealed class GridTopMarginWide<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public Container<Key, NativeBitmapImage> grid;

      internal GridTopMarginWide(Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }

      public override Unit Invoke(double top)
      {
        // Same as GridTopMarginSetter, except the last component is 12 instead of 7.
        grid.margin.OnNext(new Tuple<double, double, double, double>(12d, top, 0d, 12d));
        return null;
      }
    }

    [Serializable]
    internal sealed class FixedDoubleOffsetMapper : FSharpFunc<double, double>
    {
      public double offset;

      internal FixedDoubleOffsetMapper(double offset)
      {
        this.offset = offset;
      }

      public override double Invoke(double y)
      {
        // Adds the captured offset. For example, offset 5 and y 10 give 15.
        return offset + y;
      }
    }

    [Serializable]
    internal sealed class CallToActionWidthObserver<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
    {
      public TextBlock tb;
      public Container<Key, NativeBitmapImage> tbContainer;

      internal CallToActionWidthObserver(TextBlock tb, Container<Key, NativeBitmapImage> tbContainer)
      {
        this.tb = tb;
        this.tbContainer = tbContainer;
      }

      public override Unit Invoke(FSharpOption<double> w)
      {
        // Subtracts fixed amounts totalling 233. For example, a width of 500 leaves 267, which
        // becomes both the text's maximum width and its container's width.
        double width = w.Value - 12d - 17d - 180d - 12d - 12d;
        tb.maxWidth.OnNext(FSharpOption<double>.Some(width));
        tbContainer.width.OnNext(FSharpOption<double>.Some(width));
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonInnerWidthSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
    {
      public Container<Key, NativeBitmapImage> buttonInnerGrid;

      internal ButtonInnerWidthSetter(Container<Key, NativeBitmapImage> buttonInnerGrid)
      {
        this.buttonInnerGrid = buttonInnerGrid;
      }

      public override Unit Invoke(FSharpOption<double> w)
      {
        // Shrinks by 4, the same total as the two 2-unit terms in ButtonHeightCalculator. Expects
        // a known width, because Value is read without a check.
        buttonInnerGrid.width.OnNext(FSharpOption<double>.Some(w.Value - 4d));
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonInnerHeightSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
    {
      public Container<Key, NativeBitmapImage> buttonInnerGrid;

      internal ButtonInnerHeightSetter(Container<Key, NativeBitmapImage> buttonInnerGrid)
      {
        this.buttonInnerGrid = buttonInnerGrid;
      }

      public override Unit Invoke(FSharpOption<double> h)
      {
        // Applies the same 4-unit reduction vertically, so the inner grid stays inset on all
        // sides.
        buttonInnerGrid.height.OnNext(FSharpOption<double>.Some(h.Value - 4d));
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonHeightCalculator<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public Container<Key, NativeBitmapImage> buttonGrid;

      internal ButtonHeightCalculator(Container<Key, NativeBitmapImage> buttonGrid)
      {
        this.buttonGrid = buttonGrid;
      }

      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        // Item1 is not used. The height is the text height plus 16, so text height 20 gives 36.
        double textHeight = tupledArg.Item2;
        buttonGrid.height.OnNext(FSharpOption<double>.Some(2d + 6d + textHeight + 6d + 2d));
        return null;
      }
    }

    [Serializable]
    internal sealed partial class ButtonGridLayout<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<double, double>>, Unit>
    {
      /// <summary>
      /// Containers captured for the layout closure that receives an optional width together with a
      /// pair of doubles.
      /// </summary>
      public Container<Key, NativeBitmapImage> standardGeneralGridContainer;
      public Container<Key, NativeBitmapImage> bgGrid;
      public Container<Key, NativeBitmapImage> tbContainer;
      public Container<Key, NativeBitmapImage> buttonGrid;
      public Container<Key, NativeBitmapImage> tbContainer0;
    }
  }
}

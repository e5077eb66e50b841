/*
 * Small F# function objects for a settings window: button styling, label text, margins and
 * language-list entries, each fed to a caller elsewhere. The button types form a chain.
 * ButtonStateSelector pairs a button with its hover-state observable, ButtonStateMapper joins that
 * with the enabled flag, and ButtonSubscriptionFactory wires the click and styling handlers. The
 * output type of each of these matches the input of the next, and ButtonSubscriptionRunner takes
 * the factory's input. Per button, ClickHandler and ApplyButtonState share one mutable enabled
 * flag, so a click is acted on only after styling has seen an enabled value.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Reflection;
using CrossPlatformUI;

namespace App.Settings
{
  internal static partial class BindingClosures
  {
    internal sealed class ButtonStateSelector<NativeBitmapImage, Key>
      : FSharpFunc<
          Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>,
          Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>>
    {
      internal static readonly ButtonStateSelector<NativeBitmapImage, Key> Instance = new ButtonStateSelector<NativeBitmapImage, Key>();

      internal ButtonStateSelector() { }

      /// <summary>
      /// Passes the original triple through unchanged and adds the observable from
      /// UIUtils.UIElementToButtonsStateObv for the same button, so the next stage gets both.
      /// </summary>
      public override Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>
        Invoke(Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> tupledArg)
      {
        var but = tupledArg.Item1;
        var stateB = tupledArg.Item2;
        var clk = tupledArg.Item3;
        return Tuple.Create(
          Tuple.Create(but, stateB, clk),
          UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(but));
      }
    }

    internal sealed class ButtonStateMapper<NativeBitmapImage, Key>
      : FSharpFunc<
          Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>,
          Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>>
    {
      internal static readonly ButtonStateMapper<NativeBitmapImage, Key> Instance = new ButtonStateMapper<NativeBitmapImage, Key>();

      internal ButtonStateMapper() { }

      /// <summary>
      /// Unpacks the nested tuple and combines the enabled subject with the button-state subject
      /// using combineLatest. The result emits (enabled, state) pairs. The button and click
      /// callback are passed along for the subscription stage.
      /// </summary>
      public override Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>
        Invoke(Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> tupledArg)
      {
        var inner = tupledArg.Item1;
        var stateBehavObv = tupledArg.Item2;
        var but = inner.Item1;
        var stateB = inner.Item2;
        var clk = inner.Item3;
        return Tuple.Create(
          FSharp.Control.Reactive.ObservableModule.combineLatest<bool, UIUtils.ButtonState>(stateB, stateBehavObv),
          but,
          clk);
      }
    }

    /// <summary>
    /// Runs OnClick on a mouse-up only when the shared flag is true. While it is false, the click
    /// is dropped and unit is returned.
    /// </summary>
    internal sealed class ClickHandler : FSharpFunc<MouseArgs, Unit>
    {
      public FSharpFunc<Unit, Unit> OnClick;
      public FSharpRef<bool> stateLocal;

      internal ClickHandler(FSharpFunc<Unit, Unit> onClick, FSharpRef<bool> stateLocal)
      {
        this.OnClick = onClick;
        this.stateLocal = stateLocal;
      }

      /// <summary>
      /// Reads stateLocal at click time rather than capturing its value, so later enable/disable
      /// updates take effect immediately.
      /// </summary>
      public override Unit Invoke(MouseArgs args)
      {
        if (stateLocal.Value)
          return OnClick.Invoke(null);
        return null;
      }
    }

    internal sealed class ApplyButtonState<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
    {
      public TextBlock textBlock;
      public Container<Key, NativeBitmapImage> Button;
      public FSharpRef<bool> stateLocal;

      internal ApplyButtonState(TextBlock textBlock, Container<Key, NativeBitmapImage> button, FSharpRef<bool> stateLocal)
      {
        this.textBlock = textBlock;
        this.Button = button;
        this.stateLocal = stateLocal;
      }

      /// <summary>
      /// Records the enabled flag for ClickHandler, then restyles the button. For example, (true,
      /// mouse-enter) gives cyan, black text and a hand cursor. (false, anything) gives gray, dark
      /// gray text and no cursor.
      /// </summary>
      public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
      {
        var state = tupledArg.Item1;
        var btnState = tupledArg.Item2;
        stateLocal.Value = state;
        // Disabled wins over any hover state. An enabled button in a state that is neither enter
        // nor leave also falls back to gray.
        Color background =
          !state ? UIUtils.UIColors.gray :
          btnState.IsMouseEnter ? UIUtils.UIColors.cyan :
          btnState.IsMouseLeave ? UIUtils.UIColors.magenta :
          UIUtils.UIColors.gray;
        Button.background.OnNext(FSharpOption<Color>.Some(background));
        textBlock.color.OnNext(state ? Colors.black : Colors.darkGray);
        // A null FSharpOption is the F# None, so a disabled button gets no cursor override.
        Button.cursor.OnNext(state ? FSharpOption<Cursor>.Some(Cursor.Hand) : null);
        return null;
      }
    }

    internal sealed class ButtonSubscriptionFactory<NativeBitmapImage, Key>
      : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable>
    {
      public TextBlock textBlock;

      internal ButtonSubscriptionFactory(TextBlock textBlock)
      {
        this.textBlock = textBlock;
      }

      /// <summary>
      /// Builds one fresh flag per button, starting false, so clicks are ignored until the combined
      /// observable first reports enabled.
      /// </summary>
      public override IDisposable Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> tupledArg)
      {
        var obv = tupledArg.Item1;
        var but = tupledArg.Item2;
        var clk = tupledArg.Item3;
        var stateLocal = Operators.Ref(false);

        // The click handler is attached before the styling subscription. Both see the same
        // stateLocal reference.
        CommonExtensions.AddToObservable<MouseArgs>(but.mouseUp, new ClickHandler(clk, stateLocal));

        // The styling handler runs for each (enabled, state) pair from obv. The IDisposable from
        // subscribeOnThread is returned to the caller.
        return EpicPenCommonUtils.Utils.subscribeOnThread<Tuple<bool, UIUtils.ButtonState>>(
          new ApplyButtonState<NativeBitmapImage, Key>(textBlock, but, stateLocal), obv);
      }
    }

    internal sealed class IgnoreDisposable : FSharpFunc<IDisposable, Unit>
    {
      internal static readonly IgnoreDisposable Instance = new IgnoreDisposable();

      internal IgnoreDisposable() { }

      /// <summary>
      /// Discards its argument and returns unit. This lets it fill a slot that expects an
      /// IDisposable consumer.
      /// </summary>
      public override Unit Invoke(IDisposable disposable)
      {
        return null;
      }
    }

    internal sealed class ButtonSubscriptionRunner<NativeBitmapImage, Key>
      : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, Unit>
    {
      public FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> func1;
      public FSharpFunc<IDisposable, Unit> func2;

      internal ButtonSubscriptionRunner(
        FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> func1,
        FSharpFunc<IDisposable, Unit> func2)
      {
        this.func1 = func1;
        this.func2 = func2;
      }

      /// <summary>
      /// Composes the two functions: the tuple goes to func1, and the IDisposable it yields goes
      /// straight to func2.
      /// </summary>
      public override Unit Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> x)
      {
        return func2.Invoke(func1.Invoke(x));
      }
    }

    internal sealed class SetButtonHeight : FSharpFunc<FSharpOption<double>, Unit>
    {
      public BehaviorSubject<double> buttonHeight;

      internal SetButtonHeight(BehaviorSubject<double> buttonHeight)
      {
        this.buttonHeight = buttonHeight;
      }

      /// <summary>
      /// A None height (null) is ignored, so the subject keeps its last value. Some h is pushed as
      /// the new height.
      /// </summary>
      public override Unit Invoke(FSharpOption<double> h)
      {
        if (h != null)
          buttonHeight.OnNext(h.Value);
        return null;
      }
    }

    internal sealed class CenterTextMargin<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public Container<Key, NativeBitmapImage> tbContainer;

      internal CenterTextMargin(Container<Key, NativeBitmapImage> tbContainer)
      {
        this.tbContainer = tbContainer;
      }

      /// <summary>
      /// Uses only the second element; the first is ignored. The vertical value is floor((18 - h) /
      /// 2): h = 12 gives 3, h = 13 gives 2, and h = 20 gives -1, so heights over 18 produce a
      /// negative value.
      /// </summary>
      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        var h = tupledArg.Item2;
        tbContainer.margin.OnNext(Tuple.Create(36d, Math.Floor((18d - h) / 2d), 0d, 0d));
        return null;
      }
    }

    internal sealed class LangButtonLabelUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
    {
      public FSharpList<Tuple<ViewModel.Lang, string>> text;
      public TextBlock checkBoxTextBox;

      internal LangButtonLabelUpdater(FSharpList<Tuple<ViewModel.Lang, string>> text, TextBlock checkBoxTextBox)
      {
        this.text = text;
        this.checkBoxTextBox = checkBoxTextBox;
      }

      /// <summary>
      /// Each call resolves the stored string list with the supplied getter and pushes the result
      /// to the text block. Calling it again with another getter relabels the same block.
      /// </summary>
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString)
      {
        checkBoxTextBox.text.OnNext(getString.Invoke(text));
        return null;
      }
    }

    internal sealed class SetGridMargin<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public Container<Key, NativeBitmapImage> grid;

      internal SetGridMargin(Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }

      /// <summary>
      /// Emits the tuple (0, top, 0, 7), so only the second component follows the input.
      /// </summary>
      public override Unit Invoke(double top)
      {
        grid.margin.OnNext(Tuple.Create(0d, top, 0d, 7d));
        return null;
      }
    }

    internal sealed class ComputeOffset : FSharpFunc<Tuple<bool, Tuple<double, double>>, double>
    {
      internal static readonly ComputeOffset Instance = new ComputeOffset();

      internal ComputeOffset() { }

      /// <summary>
      /// When b is true, the result is w + l + 7; otherwise it is l alone. For example, w = 100 and
      /// l = 20 give 127 when true and 20 when false.
      /// </summary>
      public override double Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
      {
        var b = tupledArg.Item1;
        var w = tupledArg.Item2.Item1;
        var l = tupledArg.Item2.Item2;
        return b ? w + l + 7d : l;
      }
    }

    internal sealed class IsNotDefaultLanguage<NativeBitmapImage, Key> : FSharpFunc<UnionCaseInfo, bool>
    {
      public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

      internal IsNotDefaultLanguage(SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars)
      {
        this.pars = pars;
      }

      /// <summary>
      /// Builds the union value from the case info with no field values, so this only works for
      /// field-less cases. That construction happens even when pars.agf is true.
      /// </summary>
      public override bool Invoke(UnionCaseInfo info)
      {
        var lang = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.Lang>(
          FSharpValue.MakeUnion(info, new object[0], null));
        // With pars.agf set, every case passes. Otherwise only ViewModel.Lang.T0 is rejected.
        if (pars.agf)
          return true;
        return !lang.Equals(ViewModel.Lang.T0, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    internal sealed class LanguageToTuple : FSharpFunc<UnionCaseInfo, Tuple<string, ViewModel.Lang>>
    {
      internal static readonly LanguageToTuple Instance = new LanguageToTuple();

      internal LanguageToTuple() { }

      /// <summary>
      /// Turns a field-less union case into a pair of the value's ToString text and the value
      /// itself.
      /// </summary>
      public override Tuple<string, ViewModel.Lang> Invoke(UnionCaseInfo info)
      {
        var lang = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.Lang>(
          FSharpValue.MakeUnion(info, new object[0], null));
        return Tuple.Create(lang.ToString(), lang);
      }
    }

    internal sealed class ApplyStringFunc : FSharpFunc<string, string>
    {
      public FSharpFunc<string, string> Inner;

      internal ApplyStringFunc(FSharpFunc<string, string> inner)
      {
        this.Inner = inner;
      }

      /// <summary>
      /// Forwards to the wrapped function unchanged.
      /// </summary>
      public override string Invoke(string value)
      {
        return Inner.Invoke(value);
      }
    }

    internal sealed class CurriedStringFunc : FSharpFunc<string, FSharpFunc<string, string>>
    {
      public FSharpFunc<string, FSharpFunc<string, string>> Outer;

      internal CurriedStringFunc(FSharpFunc<string, FSharpFunc<string, string>> outer)
      {
        this.Outer = outer;
      }

      /// <summary>
      /// Applies Outer to the first string and wraps the partial function it returns, so the second
      /// string can be supplied separately.
      /// </summary>
      public override FSharpFunc<string, string> Invoke(string value)
      {
        return new ApplyStringFunc(Outer.Invoke(value));
      }
    }

    internal sealed class LanguageEntryLabel<NativeBitmapImage, Key> : FSharpFunc<KeyValuePair<string, ViewModel.Lang>, Tuple<string, string>>
    {
      public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;
      public FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getSysStr;
      public FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr;

      internal LanguageEntryLabel(
        SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars,
        FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getSysStr,
        FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
      {
        this.pars = pars;
        this.getSysStr = getSysStr;
        this.getStr = getStr;
      }

      /// <summary>
      /// Maps the language tag to its localized name table. Any tag not listed, including English,
      /// falls back to the English table.
      /// </summary>
      private static FSharpList<Tuple<ViewModel.Lang, string>> LanguageNames(ViewModel.Lang lang)
      {
        switch (lang.Tag)
        {
          case ViewModel.Lang.Tags.Japanese: return UIStrings.Strings.settings_languages_japanese;
          case ViewModel.Lang.Tags.Korean: return UIStrings.Strings.settings_languages_korean;
          case ViewModel.Lang.Tags.Portuguese: return UIStrings.Strings.settings_languages_portuguese;
          case ViewModel.Lang.Tags.Spanish: return UIStrings.Strings.settings_languages_spanish;
          case ViewModel.Lang.Tags.Russian: return UIStrings.Strings.settings_languages_russian;
          case ViewModel.Lang.Tags.Turkish: return UIStrings.Strings.settings_languages_turkish;
          case ViewModel.Lang.Tags.Chinese: return UIStrings.Strings.settings_languages_chinese;
          case ViewModel.Lang.Tags.German: return UIStrings.Strings.settings_languages_german;
          case ViewModel.Lang.Tags.French: return UIStrings.Strings.settings_languages_french;
          case ViewModel.Lang.Tags.Dutch: return UIStrings.Strings.settings_languages_dutch;
          default: return UIStrings.Strings.settings_languages_English;
        }
      }

      /// <summary>
      /// Builds the display label for one language entry and pairs it with the entry's string key.
      /// </summary>
      public override Tuple<string, string> Invoke(KeyValuePair<string, ViewModel.Lang> info)
      {
        var lang = info.Value;
        var names = LanguageNames(lang);

        // The "%s%s" format concatenates its two arguments, here the label and the suffix.
        var format = ExtraTopLevelOperators.PrintFormatToString(
          new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s"));
        var label = getStr.Invoke(names);

        // The suffix appears only for the entry whose language equals pars.afu.Value, and only
        // while pars.aft.Value differs from it. Every other entry gets an empty suffix.
        var showSystemName =
          lang.Equals(pars.afu.Value, LanguagePrimitives.GenericEqualityComparer) &&
          !pars.aft.Value.Equals(pars.afu.Value, LanguagePrimitives.GenericEqualityComparer);

        // For example, a label "A" and a getSysStr result "B" produce " - (B)", so the final text
        // is "A - (B)".
        var suffix = showSystemName
          ? ExtraTopLevelOperators.PrintFormatToString(
              new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>(" - (%s)")).Invoke(getSysStr.Invoke(names))
          : "";

        // InvokeFast feeds label, then suffix, through the curried format wrapper, giving label
        // followed by suffix.
        var str = FSharpFunc<string, string>.InvokeFast(new CurriedStringFunc(format), label, suffix);
        return Tuple.Create(str, info.Key);
      }
    }
  }
}

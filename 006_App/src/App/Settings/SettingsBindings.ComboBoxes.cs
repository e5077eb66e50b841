/*
 * Closure objects that turn values from settings-row observables into UI updates by calling OnNext
 * on subjects held by TextBlock, Container and ComboBox instances. Each class is an FSharpFunc
 * that captures its target elements or settings in fields at construction, and its Invoke reacts
 * to one value: a size pair, a localized-string lookup, a top offset, a pro flag, a button state
 * or a combo-box selection. Classes with no captured state expose a shared static Instance instead
 * of being built per use. Toggle buttons pass through several of them in turn: ButtonStateFilter
 * attaches a button-state observable to a (container, enabled subject, click) triple,
 * ButtonStateCombiner merges the enabled flag with that state, and ButtonRowInvoker hands the
 * result to BindToggleButton. ButtonStateHandler and ClickWhenActive coordinate only when they are
 * given the same FSharpRef<bool>: the handler writes the enabled flag into it and the click
 * closure reads it.
 */
using System;
using static CrossPlatformUI;
using EpicPenCommonUtils;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Diagnostics;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static ViewModel;
using Color = CrossPlatformUI.Color;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;

namespace App.Settings
{
  internal static partial class SettingsBindings
  {
    internal sealed partial class ContainerSizeObserver<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      /// <summary>
      /// Captures the container whose height subject follows the second element of each size pair
      /// it receives.
      /// </summary>
      [DebuggerNonUserCode]
      internal ContainerSizeObserver(Container<Key, NativeBitmapImage> tbContainer)
        {
        this.tbContainer = tbContainer;
      }

      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        // Only the second element is used, which ButtonLayoutUpdater also treats as the height;
        // the first element is ignored, so the container width is left as it was.
        var x = tupledArg.Item2;
        ((SubjectBase<FSharpOption<double>>)tbContainer.height).OnNext(FSharpOption<double>.Some(x));
        // Returning null is how F# unit is represented, so every Unit-returning Invoke in this
        // class ends this way.
        return null;
      }
    }

    /// <summary>
    /// Holds a list of per-language strings and the TextBlock that shows one of them; each lookup
    /// function that arrives re-resolves the text, so a language change refreshes the block.
    /// </summary>
    [Serializable]
    internal sealed class LanguageTextUpdaterThird : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
    {
      public FSharpList<Tuple<Lang, string>> text;

      public TextBlock tb;

      [DebuggerNonUserCode]
      internal LanguageTextUpdaterThird(FSharpList<Tuple<Lang, string>> text, TextBlock tb)
        {
        this.text = text;
        this.tb = tb;
      }

      /// <summary>
      /// Whatever getString picks from the list is pushed unchanged into the text subject, so the
      /// lookup function decides the fallback for a language with no entry.
      /// </summary>
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
      {
        ((SubjectBase<string>)tb.text).OnNext(getString.Invoke(text));
        return null;
      }
    }

    /// <summary>
    /// Positions a container vertically: each top value becomes the margin tuple (12, top, 0, 7),
    /// so a top of 20 yields (12, 20, 0, 7).
    /// </summary>
    [Serializable]
    internal sealed class ContainerOffsetSubscriber<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public Container<Key, NativeBitmapImage> tbContainer;

      [DebuggerNonUserCode]
      internal ContainerOffsetSubscriber(Container<Key, NativeBitmapImage> tbContainer)
        {
        this.tbContainer = tbContainer;
      }

      public override Unit Invoke(double top)
      {
        ((SubjectBase<Tuple<double, double, double, double>>)tbContainer.margin).OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
        return null;
      }
    }

    [Serializable]
    internal sealed class AddSevenOffset : FSharpFunc<double, double>
    {
      [DebuggerNonUserCode]
      internal AddSevenOffset()
        {
      }

      public override double Invoke(double a)
      {
        return a + 7.0;
      }

      internal static readonly SettingsBindings.AddSevenOffset Instance = new SettingsBindings.AddSevenOffset();
    }

    [Serializable]
    internal sealed class OptionDoubleScaler : FSharpFunc<FSharpOption<double>, double>
    {
      [DebuggerNonUserCode]
      internal OptionDoubleScaler()
        {
      }

      public override double Invoke(FSharpOption<double> option)
      {
        // F# represents None as null, so this null check is what separates a missing value from
        // Some.
        if (option != null)
        {
          FSharpOption<double> fSharpOption = option;
          return fSharpOption.Value;

        }
        return 0.0;
      }

      internal static readonly SettingsBindings.OptionDoubleScaler Instance = new SettingsBindings.OptionDoubleScaler();
    }

    [Serializable]
    internal sealed class ButtonTextLocalizer : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
    {
      public FSharpList<Tuple<Lang, string>> buttonText;

      public TextBlock tb;

      [DebuggerNonUserCode]
      internal ButtonTextLocalizer(FSharpList<Tuple<Lang, string>> buttonText, TextBlock tb)
        {
        this.buttonText = buttonText;
        this.tb = tb;
      }

      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
      {
        ((SubjectBase<string>)tb.text).OnNext(getString.Invoke(buttonText));
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonLayoutUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public Container<Key, NativeBitmapImage> buttonGrid;

      public Container<Key, NativeBitmapImage> tbContainer;

      [DebuggerNonUserCode]
      internal ButtonLayoutUpdater(Container<Key, NativeBitmapImage> buttonGrid, Container<Key, NativeBitmapImage> tbContainer)
        {
        this.buttonGrid = buttonGrid;
        this.tbContainer = tbContainer;
      }

      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        // Worked example for a size of (100, 20): the padded width is 102, the grid gets width 150
        // and height 24, and the text container gets margin (24, 2, 0, 0), width 102 and height
        // 28.
        double item = tupledArg.Item1;
        double num = tupledArg.Item2;
        // Two units of horizontal padding go on the text width before the grid adds its own 48.
        double num2 = item + 2.0;
        ((SubjectBase<Tuple<double, double, double, double>>)tbContainer.margin).OnNext(new Tuple<double, double, double, double>(24.0, 2.0, 0.0, 0.0));
        ((SubjectBase<FSharpOption<double>>)buttonGrid.width).OnNext(FSharpOption<double>.Some(num2 + 48.0));
        ((SubjectBase<FSharpOption<double>>)buttonGrid.height).OnNext(FSharpOption<double>.Some(num + 4.0));
        ((SubjectBase<FSharpOption<double>>)tbContainer.width).OnNext(FSharpOption<double>.Some(num2 + 0.0));
        ((SubjectBase<FSharpOption<double>>)tbContainer.height).OnNext(FSharpOption<double>.Some(num + 8.0));
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonStateCombiner<NativeBitmapImage, Key> : FSharpFunc<Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>, Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>>
    {
      [DebuggerNonUserCode]
      internal ButtonStateCombiner()
        {
      }

      public override Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> Invoke(Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> tupledArg)
      {
        Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> tuple = tupledArg;
        BehaviorSubject<UIUtils.ButtonState> item = tuple.Item2;
        BehaviorSubject<bool> item2 = tuple.Item1.Item2;
        FSharpFunc<Unit, Unit> item3 = tuple.Item1.Item3;
        Container<Key, NativeBitmapImage> item4 = tuple.Item1.Item1;
        // Both inputs are BehaviorSubjects, which replay their current value on subscription, so
        // the combined stream emits a pair as soon as it is subscribed and again whenever either
        // side changes.
        Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> result = new Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>(ObservableModule.combineLatest<bool, UIUtils.ButtonState>((IObservable<bool>)item2, (IObservable<UIUtils.ButtonState>)item), item4, item3);
        return result;
      }

      /// <summary>
      /// A static field in a generic class exists once per closed type, so there is one Instance
      /// for each NativeBitmapImage/Key combination.
      /// </summary>
      internal static readonly SettingsBindings.ButtonStateCombiner<NativeBitmapImage, Key> Instance = new SettingsBindings.ButtonStateCombiner<NativeBitmapImage, Key>();
    }

    [Serializable]
    internal sealed class ButtonStateFilter<NativeBitmapImage, Key> : FSharpFunc<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>>
    {
      [DebuggerNonUserCode]
      internal ButtonStateFilter()
        {
      }

      public override Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> Invoke(Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> tupledArg)
      {
        Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> tuple = tupledArg;
        Container<Key, NativeBitmapImage> item = tuple.Item1;
        BehaviorSubject<bool> item2 = tuple.Item2;
        FSharpFunc<Unit, Unit> item3 = tuple.Item3;
        // UIElementToButtonsStateObv is called once per triple, so each container gets its own
        // state subject rather than sharing one.
        Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> result = new Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>(new Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(item, item2, item3), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(item));
        return result;
      }

      internal static readonly SettingsBindings.ButtonStateFilter<NativeBitmapImage, Key> Instance = new SettingsBindings.ButtonStateFilter<NativeBitmapImage, Key>();
    }

    [Serializable]
    internal sealed class ButtonClickForwarder : FSharpFunc<Unit, Unit>
    {
      public Subject<Unit> buttonClick;

      [DebuggerNonUserCode]
      internal ButtonClickForwarder(Subject<Unit> buttonClick)
        {
        this.buttonClick = buttonClick;
      }

      public override Unit Invoke(Unit value)
      {
        ((SubjectBase<Unit>)buttonClick).OnNext(value);
        return null;
      }
    }

    [Serializable]
    internal sealed class ClickWhenActive : FSharpFunc<MouseArgs, Unit>
    {
      public FSharpFunc<Unit, Unit> clk;

      public FSharpRef<bool> stateLocal;

      [DebuggerNonUserCode]
      internal ClickWhenActive(FSharpFunc<Unit, Unit> clk, FSharpRef<bool> stateLocal)
        {
        this.clk = clk;
        this.stateLocal = stateLocal;
      }

      /// <summary>
      /// The mouse arguments are ignored; the flag is read when the event fires, so whatever value
      /// was last written into the ref decides whether clk runs.
      /// </summary>
      public override Unit Invoke(MouseArgs mouseArgs)
      {
        if (stateLocal.contents)
        {
          return clk.Invoke(null);
        }
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonStateHandler<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
    {
      public TextBlock tb;

      public Container<Key, NativeBitmapImage> but;

      public FSharpRef<bool> stateLocal;

      [DebuggerNonUserCode]
      internal ButtonStateHandler(TextBlock tb, Container<Key, NativeBitmapImage> but, FSharpRef<bool> stateLocal)
        {
        this.tb = tb;
        this.but = but;
        this.stateLocal = stateLocal;
      }

      public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
      {
        Tuple<bool, UIUtils.ButtonState> tuple = tupledArg;
        bool item = tuple.Item1;
        UIUtils.ButtonState item2 = tuple.Item2;
        // The flag is stored before the visuals change, so a ClickWhenActive holding the same ref
        // sees the new value from this point on.
        stateLocal.contents = item;
        ((SubjectBase<FSharpOption<Color>>)but.background).OnNext(FSharpOption<Color>.Some(item ? (item2.Tag == UIUtils.ButtonState.MouseDown.Tag ? Colors.magenta : (item2.Tag == UIUtils.ButtonState.Normal.Tag ? UIUtils.UIColors.gray : Colors.cyan)) : UIUtils.UIColors.gray));
        ((SubjectBase<Color>)tb.color).OnNext(item ? Colors.black : Colors.darkGray);
        ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)but.cursor).OnNext(item ? FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand) : null);
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonRowInvoker<NativeBitmapImage, Key> : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, Unit>
    {
      public TextBlock tb;

      [DebuggerNonUserCode]
      internal ButtonRowInvoker(TextBlock tb)
        {
        this.tb = tb;
      }

      public override Unit Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> x)
      {
        IDisposable item = SettingsBindings.BindToggleButton<NativeBitmapImage, Key>(tb, x.Item1, x.Item2, x.Item3);
        return null;
      }
    }

    [Serializable]
    internal sealed class ButtonHeightSetter : FSharpFunc<FSharpOption<double>, Unit>
    {
      public BehaviorSubject<double> buttonHeight;

      [DebuggerNonUserCode]
      internal ButtonHeightSetter(BehaviorSubject<double> buttonHeight)
        {
        this.buttonHeight = buttonHeight;
      }

      public override Unit Invoke(FSharpOption<double> h)
      {
        // A None height is skipped, so the subject keeps its previous height instead of dropping
        // to zero.
        if (h != null)
        {
          FSharpOption<double> fSharpOption = h;
          ((SubjectBase<double>)buttonHeight).OnNext(fSharpOption.Value);
          return null;
        }
        return null;
      }
    }

    [Serializable]
    internal sealed class CenteredMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public Container<Key, NativeBitmapImage> tbContainer;

      [DebuggerNonUserCode]
      internal CenteredMarginUpdater(Container<Key, NativeBitmapImage> tbContainer)
        {
        this.tbContainer = tbContainer;
      }

      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        double item = tupledArg.Item2;
        ((SubjectBase<Tuple<double, double, double, double>>)tbContainer.margin).OnNext(new Tuple<double, double, double, double>(36.0, (double)Math.Floor((18.0 - item) / 2.0), 0.0, 0.0));
        return null;
      }
    }

    [Serializable]
    internal sealed class LanguageTextSetterSecond : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
    {
      public FSharpList<Tuple<Lang, string>> text;

      public TextBlock tb;

      [DebuggerNonUserCode]
      internal LanguageTextSetterSecond(FSharpList<Tuple<Lang, string>> text, TextBlock tb)
        {
        this.text = text;
        this.tb = tb;
      }

      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
      {
        ((SubjectBase<string>)tb.text).OnNext(getString.Invoke(text));
        return null;
      }
    }

    [Serializable]
    internal sealed class ContainerOffsetRefresher<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public Container<Key, NativeBitmapImage> grid;

      [DebuggerNonUserCode]
      internal ContainerOffsetRefresher(Container<Key, NativeBitmapImage> grid)
        {
        this.grid = grid;
      }

      public override Unit Invoke(double top)
      {
        ((SubjectBase<Tuple<double, double, double, double>>)grid.margin).OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
        return null;
      }
    }

    [Serializable]
    internal sealed class OffsetSelector : FSharpFunc<Tuple<bool, Tuple<double, double>>, double>
    {
      [DebuggerNonUserCode]
      internal OffsetSelector()
        {
      }

      public override double Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
      {
        Tuple<bool, Tuple<double, double>> tuple = tupledArg;
        bool item = tuple.Item1;
        Tuple<double, double> item2 = tuple.Item2;
        double item3 = item2.Item2;
        double item4 = item2.Item1;
        // Example: (true, (20, 10)) yields 37, while (false, (20, 10)) yields 10, so the first
        // element only counts when the flag is set.
        double result = item ? item4 + item3 + 7.0 : item3;
        return result;
      }

      internal static readonly SettingsBindings.OffsetSelector Instance = new SettingsBindings.OffsetSelector();
    }

    [Serializable]
    internal sealed class ComboBoxItemsBinder : FSharpFunc<FSharpList<Tuple<string, string>>, Unit>
    {
      public ComboBox langugaeComboBox;

      [DebuggerNonUserCode]
      internal ComboBoxItemsBinder(ComboBox langugaeComboBox)
        {
        this.langugaeComboBox = langugaeComboBox;
      }

      public override Unit Invoke(FSharpList<Tuple<string, string>> v)
      {
        ((SubjectBase<FSharpList<Tuple<string, string>>>)langugaeComboBox.items).OnNext(v);
        return null;
      }
    }

    [Serializable]
    internal sealed class ComboBoxSelectionObserver : FSharpFunc<FSharpOption<string>, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public BehaviorSubject<FSharpOption<string>> objectArg;

      [DebuggerNonUserCode]
      internal ComboBoxSelectionObserver(BehaviorSubject<FSharpOption<string>> objectArg)
        {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(FSharpOption<string> value)
      {
        ((SubjectBase<FSharpOption<string>>)objectArg).OnNext(value);
        return null;
      }
    }

    [Serializable]
    internal sealed class ComboBoxSelectionUpdater : FSharpFunc<FSharpOption<string>, Unit>
    {
      public FSharpFunc<FSharpOption<string>, Unit> valueChanged;

      [DebuggerNonUserCode]
      internal ComboBoxSelectionUpdater(FSharpFunc<FSharpOption<string>, Unit> valueChanged)
        {
        this.valueChanged = valueChanged;
      }

      public override Unit Invoke(FSharpOption<string> value)
      {
        return valueChanged.Invoke(value);
      }
    }

    [Serializable]
    internal sealed class ComboBoxDropDownHandler : FSharpFunc<bool, Unit>
    {
      public bool proOnly;

      public ComboBox langugaeComboBox;

      [DebuggerNonUserCode]
      internal ComboBoxDropDownHandler(bool proOnly, ComboBox langugaeComboBox)
        {
        this.proOnly = proOnly;
        this.langugaeComboBox = langugaeComboBox;
      }

      public override Unit Invoke(bool isPro)
      {
        ((SubjectBase<bool>)langugaeComboBox.enabled).OnNext(proOnly && !isPro ? false : true);
        return null;
      }
    }

    [Serializable]
    internal sealed class ComboBoxOffsetUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public double leftMargin;

      public Container<Key, NativeBitmapImage> langugaeComboBoxContainer;

      [DebuggerNonUserCode]
      internal ComboBoxOffsetUpdater(double leftMargin, Container<Key, NativeBitmapImage> langugaeComboBoxContainer)
        {
        this.leftMargin = leftMargin;
        this.langugaeComboBoxContainer = langugaeComboBoxContainer;
      }

      public override Unit Invoke(double top)
      {
        ((SubjectBase<Tuple<double, double, double, double>>)langugaeComboBoxContainer.margin).OnNext(new Tuple<double, double, double, double>(leftMargin + 12.0, top, 0.0, 7.0));
        return null;
      }
    }

    [Serializable]
    internal sealed class AddOffset : FSharpFunc<double, double>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public double x;

      [DebuggerNonUserCode]
      internal AddOffset(double x)
        {
        this.x = x;
      }

      public override double Invoke(double y)
      {
        return x + y;
      }
    }

    [Serializable]
    internal sealed class ColumnWidthObserver<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public Container<Key, NativeBitmapImage> tbContainer;

      [DebuggerNonUserCode]
      internal ColumnWidthObserver(Container<Key, NativeBitmapImage> tbContainer)
        {
        this.tbContainer = tbContainer;
      }

      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        double item = tupledArg.Item2;
        ((SubjectBase<Tuple<double, double, double, double>>)tbContainer.margin).OnNext(new Tuple<double, double, double, double>(36.0, 2.0, 0.0, 0.0));
        ((SubjectBase<FSharpOption<double>>)tbContainer.height).OnNext(FSharpOption<double>.Some(item));
        return null;
      }
    }

    [Serializable]
    internal sealed partial class BoolTextVisibilitySetter : FSharpFunc<bool, Unit>
    {
      /// <summary>
      /// Decides whether the TextBlock's behaviour depends on pro status; it is fixed at
      /// construction.
      /// </summary>
      public bool proOnly;

      public TextBlock textBlock2;

      [DebuggerNonUserCode]
      internal BoolTextVisibilitySetter(bool proOnly, TextBlock textBlock2)
        {
        this.proOnly = proOnly;
        this.textBlock2 = textBlock2;
      }
    }
  }
}

/*
 * Small function objects for the toolbar window, each an F# function value that the toolbar setup
 * can pass around, compose and subscribe with. Most of them push values into reactive subjects:
 * menu button state, window position, activation, text block text and optional widths. Composition
 * classes chain two functions, running the first and feeding its result to the second. Rectangles
 * travel as four-int tuples; one class compares them and another centers the toolbar on them. Text
 * and width helpers look up UI content and containers by string name and expect the looked-up
 * content to be of the matching kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using CrossPlatformUI;
using ViewModel;

public static partial class ToolbarWindow {

  internal sealed partial class ResetMenuButtonsIfInactive<Key> : FSharpFunc<Unit, Unit> {
    /// <summary>
    /// In debug mode the menu buttons are never reset. Otherwise, when the toolbar window is not
    /// active, both the hovered and pressed streams are pushed OtherButton, so no real menu button
    /// stays marked as hovered or pressed. The function always returns the F# unit value, which is
    /// null.
    /// </summary>
    public override Unit Invoke(Unit unitVar0) {
      bool resetButtons;
      // The debug flag takes precedence, so the window's active state is read only outside debug
      // mode.
      if (!toolsViewModel.debug) {
        resetButtons = !toolBarWindow.active.Value;
      } else {
        resetButtons = false;
      }
      if (resetButtons) {
        // Hovered is pushed before pressed; subscribers to each stream see the new value in that
        // order.
        buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
        buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
      }
      return null;
    }
  }

  /// <summary>
  /// A do-nothing unit function, kept as a single shared instance.
  /// </summary>
  internal sealed class NoOp : FSharpFunc<Unit, Unit> {
    internal NoOp() {
    }
    public override Unit Invoke(Unit _arg1) {
      return null;
    }
    internal static readonly NoOp Instance = new NoOp();
  }

  internal sealed class ComposeUnit : FSharpFunc<Unit, Unit> {
    public FSharpFunc<Unit, Unit> func1;
    public FSharpFunc<Unit, Unit> func2;
    internal ComposeUnit(FSharpFunc<Unit, Unit> func1, FSharpFunc<Unit, Unit> func2) {
      this.func1 = func1;
      this.func2 = func2;
    }
    /// <summary>
    /// Runs func1 first and passes its unit result to func2, so the side effects of func1 happen
    /// before those of func2.
    /// </summary>
    public override Unit Invoke(Unit x) {
      return func2.Invoke(func1.Invoke(x));
    }
  }

  internal sealed class NoOp2 : FSharpFunc<Unit, Unit> {
    internal NoOp2() {
    }
    public override Unit Invoke(Unit _arg1) {
      return null;
    }
    internal static readonly NoOp2 Instance = new NoOp2();
  }

  internal sealed class NoOp3 : FSharpFunc<Unit, Unit> {
    internal NoOp3() {
    }
    public override Unit Invoke(Unit _arg1) {
      return null;
    }
    internal static readonly NoOp3 Instance = new NoOp3();
  }

  /// <summary>
  /// Captures one rectangle tuple and tests others against it.
  /// </summary>
  internal sealed class RectEquals : FSharpFunc<Tuple<int, int, int, int>, bool> {
    public Tuple<int, int, int, int> x;
    internal RectEquals(Tuple<int, int, int, int> x) {
      this.x = x;
    }
    public override bool Invoke(Tuple<int, int, int, int> y) {
      // All four components must match; for example (1,2,3,4) against (1,2,3,5) gives false.
      return x.Item1 == y.Item1 && x.Item2 == y.Item2 && x.Item3 == y.Item3 && x.Item4 == y.Item4;
    }
  }

  /// <summary>
  /// Boolean negation as a function value; composed after RectEquals it gives a "differs from x"
  /// test.
  /// </summary>
  internal sealed class Not : FSharpFunc<bool, bool> {
    internal Not() {
    }
    public override bool Invoke(bool value) {
      return !value;
    }
    internal static readonly Not Instance = new Not();
  }

  internal sealed class ComposeRectPredicate : FSharpFunc<Tuple<int, int, int, int>, bool> {
    public FSharpFunc<Tuple<int, int, int, int>, bool> func1;
    public FSharpFunc<bool, bool> func2;
    internal ComposeRectPredicate(FSharpFunc<Tuple<int, int, int, int>, bool> func1, FSharpFunc<bool, bool> func2) {
      this.func1 = func1;
      this.func2 = func2;
    }
    /// <summary>
    /// Applies the rectangle predicate and then the bool function, for example RectEquals followed
    /// by Not.
    /// </summary>
    public override bool Invoke(Tuple<int, int, int, int> x) {
      return func2.Invoke(func1.Invoke(x));
    }
  }

  internal sealed class CenterToolbarOnRect<Key> : FSharpFunc<Tuple<int, int, int, int>, Unit> {
    public Window<Key> toolBarWindow;
    internal CenterToolbarOnRect(Window<Key> toolBarWindow) {
      this.toolBarWindow = toolBarWindow;
    }
    /// <summary>
    /// The tuple is read as two pairs: Item1 and Item2 are averaged for the horizontal position,
    /// Item3 and Item4 for the vertical one. For (100, 301, 50, 150), left becomes 401/2 = 200
    /// because integer division truncates, and top becomes 100.
    /// </summary>
    public override Unit Invoke(Tuple<int, int, int, int> tupledArg) {
      int left = (tupledArg.Item1 + tupledArg.Item2) / 2;
      // Left is pushed before top, so a subscriber to both streams briefly sees the new left with
      // the old top.
      toolBarWindow.left.OnNext((double)left);
      int top = (tupledArg.Item3 + tupledArg.Item4) / 2;
      toolBarWindow.top.OnNext((double)top);
      return null;
    }
  }

  /// <summary>
  /// Wraps an IDisposable so it can be disposed wherever a unit function is expected.
  /// </summary>
  internal sealed class DisposeAction : FSharpFunc<Unit, Unit> {
    public IDisposable dis;
    internal DisposeAction(IDisposable dis) {
      this.dis = dis;
    }
    public override Unit Invoke(Unit unitVar0) {
      dis.Dispose();
      return null;
    }
  }

  internal sealed class SaveScreenshot<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FileStream, Unit>, Unit> {
    public CreateWindowParams<Key, NativeBitmapImage> winPars;
    public ToolsViewModel toolsViewModel;
    public FSharpFunc<Unit, Unit> makeTopMost;
    internal SaveScreenshot(CreateWindowParams<Key, NativeBitmapImage> winPars, ToolsViewModel toolsViewModel, FSharpFunc<Unit, Unit> makeTopMost) {
      this.winPars = winPars;
      this.toolsViewModel = toolsViewModel;
      this.makeTopMost = makeTopMost;
    }
    /// <summary>
    /// Builds the save dialog title and file filter in the current language and asks
    /// getScreenshotOut for an output stream. None (null in F#) skips saving. An Error result is
    /// forwarded to ScreenShotError. An Ok stream is handed to the callback for writing and then
    /// disposed. makeTopMost runs after every path that returns normally; an exception from the
    /// callback propagates before Dispose and makeTopMost.
    /// </summary>
    public override Unit Invoke(FSharpFunc<FileStream, Unit> callback) {
      string title = UIStrings.getString(toolsViewModel.Lang.Value, UIStrings.Strings.screenshot_savefiledialog_savescreenshot);
      string filter = UIStrings.getString(toolsViewModel.Lang.Value, UIStrings.Strings.screenshot_savefiledialog_pngfile);
      FSharpOption<FSharpResult<FileStream, string>> screenshotOut = winPars.getScreenshotOut.Invoke(new Tuple<string, string>(title, filter));
      // An F# None option is represented as null, so this check separates "no result" from a
      // Result value.
      if (screenshotOut != null) {
        FSharpResult<FileStream, string> result = screenshotOut.Value;
        if (result.IsError) {
          toolsViewModel.ScreenShotError.OnNext(result.ErrorValue);
        } else {
          FileStream stream = result.ResultValue;
          callback.Invoke(stream);
          // The stream is disposed only after the callback returns, so the callback must finish
          // writing synchronously.
          stream.Dispose();
        }
      }
      // Runs whether or not a file was saved, so the toolbar is raised again after the dialog.
      makeTopMost.Invoke(null);
      return null;
    }
  }

  internal sealed class NoOp4 : FSharpFunc<Unit, Unit> {
    internal NoOp4() {
    }
    public override Unit Invoke(Unit _arg1) {
      return null;
    }
    internal static readonly NoOp4 Instance = new NoOp4();
  }

  internal sealed class ActivateToolbar<Key> : FSharpFunc<Unit, Unit> {
    public Window<Key> toolBarWindow;
    internal ActivateToolbar(Window<Key> toolBarWindow) {
      this.toolBarWindow = toolBarWindow;
    }
    public override Unit Invoke(Unit _arg4) {
      // Signals activation through the subject; the trailing NoOp4 call only yields unit.
      toolBarWindow.activate.OnNext(null);
      return NoOp4.Instance.Invoke(null);
    }
  }

  internal sealed class SetText : FSharpFunc<string, Unit> {
    public BehaviorSubject<string> objectArg;
    internal SetText(BehaviorSubject<string> objectArg) {
      this.objectArg = objectArg;
    }
    /// <summary>
    /// The value is stored in a BehaviorSubject, so current subscribers get it now and later
    /// subscribers get it on subscribe.
    /// </summary>
    public override Unit Invoke(string arg00) {
      objectArg.OnNext(arg00);
      return null;
    }
  }

  internal sealed class GetTextBlockSetter<Key, NativeBitmapImage> : FSharpFunc<string, FSharpFunc<string, Unit>> {
    public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;
    internal GetTextBlockSetter(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent) {
      this.getContent = getContent;
    }
    /// <summary>
    /// Resolves the named content and returns a setter bound to that text block's text subject. A
    /// name whose content is not the TextBlock case throws MatchFailureException.
    /// </summary>
    public override FSharpFunc<string, Unit> Invoke(string str) {
      Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
      if (content is Content<Key, NativeBitmapImage>.TextBlock textBlockContent) {
        return new SetText(textBlockContent.Item2.text);
      }
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 324, 18);
    }
  }

  internal sealed class GetTextBlock<Key, NativeBitmapImage> : FSharpFunc<string, TextBlock> {
    public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;
    internal GetTextBlock(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent) {
      this.getContent = getContent;
    }
    /// <summary>
    /// Same lookup as GetTextBlockSetter, but returns the TextBlock itself; any other content case
    /// throws MatchFailureException.
    /// </summary>
    public override TextBlock Invoke(string str) {
      Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
      if (content is Content<Key, NativeBitmapImage>.TextBlock textBlockContent) {
        return textBlockContent.Item2;
      }
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 327, 18);
    }
  }

  internal sealed class BindTextBlockContainerWidth<Key, NativeBitmapImage> : FSharpFunc<string, Unit> {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public FSharpFunc<IDisposable, Unit> handleDis;
    public FSharpFunc<string, TextBlock> getTextBlock;
    internal BindTextBlockContainerWidth(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<IDisposable, Unit> handleDis, FSharpFunc<string, TextBlock> getTextBlock) {
      this.getContainer = getContainer;
      this.handleDis = handleDis;
      this.getTextBlock = getTextBlock;
    }
    /// <summary>
    /// The text block and the container are looked up under the same name and bound together. The
    /// resulting subscription goes to handleDis, which takes over its disposal.
    /// </summary>
    public override Unit Invoke(string name) {
      IDisposable dis = EpicPenUIImplementationUtils.bindTextBlockContainerWidth<Key, NativeBitmapImage>(getTextBlock.Invoke(name), getContainer.Invoke(name));
      return handleDis.Invoke(dis);
    }
  }

  internal sealed class DefaultValue : FSharpFunc<FSharpOption<double>, double> {
    public double value;
    internal DefaultValue(double value) {
      this.value = value;
    }
    /// <summary>
    /// Unwraps the option, using the captured value for None.
    /// </summary>
    public override double Invoke(FSharpOption<double> option) {
      return OptionModule.DefaultValue<double>(value, option);
    }
  }

  internal sealed class MapWidth : FSharpFunc<BehaviorSubject<FSharpOption<double>>, IObservable<double>> {
    public FSharpFunc<FSharpOption<double>, double> f;
    internal MapWidth(FSharpFunc<FSharpOption<double>, double> f) {
      this.f = f;
    }
    /// <summary>
    /// Each optional width emitted by the subject becomes a plain double via f.
    /// </summary>
    public override IObservable<double> Invoke(BehaviorSubject<FSharpOption<double>> source) {
      return FSharp.Control.Reactive.ObservableModule.map<FSharpOption<double>, double>(f, (IObservable<FSharpOption<double>>)source);
    }
  }

  internal sealed class GetContainerWidth<Key, NativeBitmapImage> : FSharpFunc<string, IObservable<double>> {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    internal GetContainerWidth(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer) {
      this.getContainer = getContainer;
    }
    /// <summary>
    /// Gives the container's width as an observable double with None mapped to 0, so Some 42
    /// becomes 42 and an unset width becomes 0. Because the source is a BehaviorSubject, a
    /// subscriber gets the current width right away.
    /// </summary>
    public override IObservable<double> Invoke(string name) {
      BehaviorSubject<FSharpOption<double>> width = getContainer.Invoke(name).width;
      return new MapWidth(new DefaultValue(0d)).Invoke(width);
    }
  }

  internal sealed partial class CombineWidths : FSharpFunc<IList<double>, double> {
    internal CombineWidths() {
    }
    internal static readonly CombineWidths Instance = new CombineWidths();
  }

  internal sealed class Add : FSharpFunc<double, double> {
    public double x;
    internal Add(double x) {
      this.x = x;
    }
    /// <summary>
    /// Adds the captured x, so Add(10) applied to 5 gives 15.
    /// </summary>
    public override double Invoke(double y) {
      return x + y;
    }
  }

  internal sealed class Add2 : FSharpFunc<double, double> {
    public double x;
    internal Add2(double x) {
      this.x = x;
    }
    public override double Invoke(double y) {
      return x + y;
    }
  }

  internal sealed class ComposeDouble : FSharpFunc<double, double> {
    public FSharpFunc<double, double> func1;
    public FSharpFunc<double, double> func2;
    internal ComposeDouble(FSharpFunc<double, double> func1, FSharpFunc<double, double> func2) {
      this.func1 = func1;
      this.func2 = func2;
    }
    /// <summary>
    /// Applies func1 and then func2, so Add(10) followed by Add2(5) turns 100 into 115.
    /// </summary>
    public override double Invoke(double x) {
      return func2.Invoke(func1.Invoke(x));
    }
  }

  internal sealed class SomeDouble : FSharpFunc<double, FSharpOption<double>> {
    internal SomeDouble() {
    }
    /// <summary>
    /// Wraps the double in Some so it can be stored where an optional width is expected.
    /// </summary>
    public override FSharpOption<double> Invoke(double arg0) {
      return FSharpOption<double>.Some(arg0);
    }
    internal static readonly SomeDouble Instance = new SomeDouble();
  }

  internal sealed class ComposeToOption : FSharpFunc<double, FSharpOption<double>> {
    public FSharpFunc<double, double> func1;
    public FSharpFunc<double, FSharpOption<double>> func2;
    internal ComposeToOption(FSharpFunc<double, double> func1, FSharpFunc<double, FSharpOption<double>> func2) {
      this.func1 = func1;
      this.func2 = func2;
    }
    /// <summary>
    /// Runs the double transform first and wraps its result second, so 100 through Add(15) and then
    /// SomeDouble gives Some 115.
    /// </summary>
    public override FSharpOption<double> Invoke(double x) {
      return func2.Invoke(func1.Invoke(x));
    }
  }

  internal sealed class SetOptionalDouble : FSharpFunc<FSharpOption<double>, Unit> {
    public BehaviorSubject<FSharpOption<double>> objectArg;
    internal SetOptionalDouble(BehaviorSubject<FSharpOption<double>> objectArg) {
      this.objectArg = objectArg;
    }
    /// <summary>
    /// Pushes the option into the width subject; pushing None clears the stored value for later
    /// readers.
    /// </summary>
    public override Unit Invoke(FSharpOption<double> arg00) {
      objectArg.OnNext(arg00);
      return null;
    }
  }

  internal sealed class ComposeToUnit : FSharpFunc<double, Unit> {
    public FSharpFunc<double, FSharpOption<double>> func1;
    public FSharpFunc<FSharpOption<double>, Unit> func2;
    internal ComposeToUnit(FSharpFunc<double, FSharpOption<double>> func1, FSharpFunc<FSharpOption<double>, Unit> func2) {
      this.func1 = func1;
      this.func2 = func2;
    }
    /// <summary>
    /// Chains the double-to-option step and the subject setter, so a computed double ends up stored
    /// as Some of that value.
    /// </summary>
    public override Unit Invoke(double x) {
      return func2.Invoke(func1.Invoke(x));
    }
  }

  /// <summary>
  /// Takes a function that reduces a list of (Lang, string) translations to one string and uses it
  /// to write every menu label.
  /// </summary>
  internal sealed class SetToolbarTextBlocks : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit> {
    public FSharpFunc<string, FSharpFunc<string, Unit>> getTextBlockSetter;
    internal SetToolbarTextBlocks(FSharpFunc<string, FSharpFunc<string, Unit>> getTextBlockSetter) {
      this.getTextBlockSetter = getTextBlockSetter;
    }
    /// <summary>
    /// Six menu labels are resolved through getStr and written, in order, to the text blocks named
    /// about, help, settings, upgrade, activate pro and quit. The quit setter's unit result is
    /// returned. If one of these names does not resolve to a TextBlock, MatchFailureException is
    /// thrown and only the labels before it have been updated.
    /// </summary>
    public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr) {
      string about = getStr.Invoke(UIStrings.Strings.menu_about);
      getTextBlockSetter.Invoke("menuAboutTextBlock").Invoke(about);
      string help = getStr.Invoke(UIStrings.Strings.menu_help);
      getTextBlockSetter.Invoke("menuHelpTextBlock").Invoke(help);
      string settings = getStr.Invoke(UIStrings.Strings.menu_settings);
      getTextBlockSetter.Invoke("menuSettingsTextBlock").Invoke(settings);
      string upgrade = getStr.Invoke(UIStrings.Strings.menu_upgrade);
      getTextBlockSetter.Invoke("menuUpgradeTextBlock").Invoke(upgrade);
      string activatePro = getStr.Invoke(UIStrings.Strings.menu_activatepro);
      getTextBlockSetter.Invoke("menuActivateProTextBlock").Invoke(activatePro);
      string close = getStr.Invoke(UIStrings.Strings.menu_close);
      return getTextBlockSetter.Invoke("menuQuitTextBlock").Invoke(close);
    }
  }

  internal sealed partial class TransformRect : FSharpFunc<Tuple<int, int, int, int>, Tuple<int, int, int, int>> {
    internal TransformRect() {
    }
  }
}

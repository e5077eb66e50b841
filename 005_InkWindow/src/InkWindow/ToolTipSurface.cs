/*
 * Builds the ink window's overlay of hints and drives it from reactive state.
 * createToolTipSurfaceStandard assembles three pieces (two of them through NamedLayout), then
 * subscribes handler classes, written as FSharpFunc subclasses, to combined observables; each
 * handler looks named parts up in the layout and pushes new values into their subjects. The two
 * hint panels each keep a token and a flag in shared FSharpRef cells. Each trigger stores a fresh
 * Guid, fades in only when the panel is not already showing, and starts an async sleep whose
 * continuation fades out only if its captured Guid is still the stored one, so a newer trigger
 * supersedes every older timer. Layout handlers turn measured text widths into widths and margins,
 * so every name must be registered before the subscriptions that read it run.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;
using static ViewModel;
using static UIStrings;

namespace InkWindow {
  public static partial class ToolTipSurface {

    /// <summary>
    /// Shows the shift hint and schedules its fade-out 7.5 seconds later. The unit argument is not
    /// read.
    /// </summary>
    internal static void kickOffFadeInAndOut<Key, NativeBitmapImage>(Window<Key> window, Container<Key, NativeBitmapImage> toolTipContainer, FSharpRef<Guid> fadeOutAnimToken, FSharpRef<bool> fadeInOutAnimInProgress, Unit unitVar0) {
      // Storing a fresh token makes every earlier scheduled fade-out stale: FadeOutAfterDelay
      // compares its captured copy against this cell and does nothing on a mismatch.
      var guid = Guid.NewGuid();
      fadeOutAnimToken.contents = guid;
      if (fadeInOutAnimInProgress.contents) {

      } else {
        // The flag stays true until the matching fade-out runs, so a second call within that
        // window does not restart the fade-in from 0; it only pushes the fade-out back.
        fadeInOutAnimInProgress.contents = true;
        // A one-item animation list: opacity from 0 to 1 over 0.5 s with linear easing and no
        // completion callback.
        toolTipContainer.animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(toolTipContainer, AnimationType.Opacity, FSharpOption<double>.Some(0d), 1d, null, TimeSpan.FromSeconds(0.5), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
      }
      // Delay defers building the sleep until the computation starts, and guid is passed by value,
      // so this run keeps the token of the trigger that started it.
      var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new FadeOutDelayed<Key, NativeBitmapImage>(window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress, guid));
      // Start launches the computation without waiting, so this method returns at once and the
      // fade-out comes later from the async continuation. Example: calls at t = 0 and t = 3 s
      // leave only the second token stored, so the fade-out begins at about t = 10.5 s.
      FSharpAsync.Start(computation, null);
    }

    /// <summary>
    /// A layout of named pieces: each piece can be found again by its name.
    /// </summary>
    private sealed class NamedLayout<Key, NativeBitmapImage> {
      /// <summary>
      /// Maps each registered name to its piece; add fills it, and getContent and getContainer read
      /// from it.
      /// </summary>
      internal readonly System.Collections.Generic.Dictionary<string, Content<Key, NativeBitmapImage>> contents = new System.Collections.Generic.Dictionary<string, Content<Key, NativeBitmapImage>>();

      /// <summary>
      /// Tags the piece's container with the name, then stores the piece. A repeated name replaces
      /// the earlier entry, so later lookups reach only the newest piece. Returns the same content
      /// so that calls can nest inside grid and border.
      /// </summary>
      internal Content<Key, NativeBitmapImage> add(string name, Content<Key, NativeBitmapImage> content) {
        getContentContainer(content).name.OnNext(FSharpOption<string>.Some(name));
        contents[name] = content;
        return content;
      }

      /// <summary>
      /// C# evaluates the arguments first, so the children are registered before the grid that
      /// holds them. The grid receives the array as the current value of a BehaviorSubject.
      /// </summary>
      internal Content<Key, NativeBitmapImage> grid(string name, params Content<Key, NativeBitmapImage>[] children) =>
        add(name, Content<Key, NativeBitmapImage>.NewGrid(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(children)));

      /// <summary>
      /// Every hint line starts white at the given size, and the left alignment set below lets the
      /// left margins from LayoutToolTip place it exactly.
      /// </summary>
      internal Content<Key, NativeBitmapImage> textBlock(string name, double fontSize) {
        var textBlock = createNewTextBlock();
        textBlock.fontSize.OnNext(fontSize);
        textBlock.color.OnNext(Colors.white);
        var content = add(name, Content<Key, NativeBitmapImage>.NewTextBlock(createNewContainer<Key, NativeBitmapImage>(), textBlock));
        getContentContainer(content).horizontalAlignment.OnNext(HorizontalAlignment.Left);
        return content;
      }

      /// <summary>
      /// The single thickness value is applied to all four sides.
      /// </summary>
      internal Content<Key, NativeBitmapImage> border(string name, CrossPlatformUI.Color color, double thickness, Content<Key, NativeBitmapImage> child) =>
        add(name, Content<Key, NativeBitmapImage>.NewBorder(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<Content<Key, NativeBitmapImage>>(child),
          new Border(new BehaviorSubject<CrossPlatformUI.Color>(color), new BehaviorSubject<Tuple<double, double, double, double>>(new Tuple<double, double, double, double>(thickness, thickness, thickness, thickness)))));

      /// <summary>
      /// The lookup runs each time the function is invoked, so a name missing from contents throws
      /// KeyNotFoundException from the dictionary at that moment.
      /// </summary>
      internal FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent => FSharpFunc<string, Content<Key, NativeBitmapImage>>.FromConverter(name => contents[name]);

      /// <summary>
      /// Same lookup, but returns the piece's container, which carries margin, width, height,
      /// alignment and opacity.
      /// </summary>
      internal FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer => FSharpFunc<string, Container<Key, NativeBitmapImage>>.FromConverter(name => getContentContainer(contents[name]));
    }

    /// <summary>
    /// Measured size of a named text block. The handlers treat Item1 as the width.
    /// </summary>
    private static IObservable<Tuple<double, double>> expectedSize<Key, NativeBitmapImage>(NamedLayout<Key, NativeBitmapImage> layout, string name) =>
      getTextBlock<Key, NativeBitmapImage>(layout.getContent.Invoke, name).expectedSize;

    /// <summary>
    /// The ink window's hints: the "hold Shift" hint shown in the middle of the screen the first
    /// times a shape tool is chosen; the corner panel naming the current tool with "press Esc to
    /// exit", shown for a few seconds after the tool changes while tool tips are on and the
    /// toolbar is hidden; and the screen's number, shown while monitors are being identified.
    /// </summary>
    public static Content<Key, NativeBitmapImage> createToolTipSurfaceStandard<Key, NativeBitmapImage>(
      ToolsViewModel toolsViewModel,
      BehaviorSubject<bool> lineToolWasShown,
      BehaviorSubject<bool> ellipseToolWasShown,
      BehaviorSubject<bool> rectangleToolWasShown,
      BehaviorSubject<bool> arrowToolWasShown,
      BehaviorSubject<bool> showTooltipForBrushMode,
      BehaviorSubject<BrushMode> brushMode,
      BehaviorSubject<Lang> lang,
      BehaviorSubject<double> uiScale,
      FSharpFunc<IDisposable, Unit> addToDispList,
      Window<Key> window,
      Container<Key, NativeBitmapImage> windowContainer,
      OSType osType,
      IObservable<bool> showMonitorId,
      int index) {
      // langMap produces a function that picks the current language's string from a list of (Lang,
      // string) pairs. Handlers receive it paired with the mode and call it when they set text.
      var langMap = UIUtils.langMap(lang);
      // Only real tool changes reach the show handlers, so sending the same mode again does not
      // retrigger a hint. The text handlers use brushMode itself, without de-duplication.
      var brushModeChanges = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged(brushMode);
      var hintBackground = new CrossPlatformUI.Color(0xCC, 0x20, 0x20, 0x20);

      // The "hold Shift" hint: the text around the key, and the key's name in a frame.
      var toolTip = new NamedLayout<Key, NativeBitmapImage>();
      // The nesting builds from the leaves outward, so all seven names are in toolTip's map once
      // this call returns.
      var toolTipContent = toolTip.grid("toolTip",
        toolTip.border("toolTipBorder", hintBackground, 0.0,
          toolTip.grid("toolTipInnerGrid",
            toolTip.textBlock("preShiftTextBlock", 16.0),
            toolTip.border("shiftBorder", Colors.white, 1.0, toolTip.grid("shiftBorderInnerGrid")),
            toolTip.textBlock("shiftTextBlock", 16.0),
            toolTip.textBlock("postShiftTextBlock", 16.0))));
      var toolTipContainer = getContentContainer(toolTipContent);
      // Fixed height of 48, which LayoutToolTip uses to centre the panel vertically. Left and top
      // alignment make the margin that LayoutToolTip sets act as an absolute offset.
      toolTipContainer.height.OnNext(FSharpOption<double>.Some(48.0));
      toolTipContainer.horizontalAlignment.OnNext(HorizontalAlignment.Left);
      toolTipContainer.verticalAlignment.OnNext(VerticalAlignment.Top);
      // Starts fully transparent. In this file, only kickOffFadeInAndOut raises its opacity, and
      // FadeOutToolTip lowers it again.
      toolTipContainer.opacity.OnNext(0.0);
      toolTipContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(hintBackground));
      // The frame around the key name is 32 tall inside the 48-tall panel. Its width and left
      // offset come from LayoutToolTip.
      toolTip.getContainer.Invoke("shiftBorder").height.OnNext(FSharpOption<double>.Some(32.0));
      toolTip.getContainer.Invoke("shiftBorder").horizontalAlignment.OnNext(HorizontalAlignment.Left);
      // Token and in-progress flag shared by reference among ShowToolWithShiftHintText,
      // kickOffFadeInAndOut and the fade-out continuation.
      var fadeOutAnimToken = new FSharpRef<Guid>(Guid.Empty);
      var fadeInOutAnimInProgress = new FSharpRef<bool>(false);
      // combineLatest re-runs the handler when either source changes, so toggling
      // showTooltipForBrushMode while a shape tool is selected also reaches the shown-flag check.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new ShowToolWithShiftHintText<Key, NativeBitmapImage>(toolsViewModel, lineToolWasShown, ellipseToolWasShown, rectangleToolWasShown, arrowToolWasShown, window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress),
        FSharp.Control.Reactive.ObservableModule.combineLatest(showTooltipForBrushMode, brushModeChanges)));
      // Re-runs on every brushMode value and every language change, so the three text parts follow
      // the current tool and language.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new SetShiftHintText<Key, NativeBitmapImage>(window, toolTip.getContent),
        FSharp.Control.Reactive.ObservableModule.combineLatest(brushMode, langMap)));
      // Any change of window size or of one of the three measured text widths lays the panel out
      // again. The nesting fixes the tuple shape that LayoutToolTip unpacks: (height, (width,
      // (post, (shift, pre)))).
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new LayoutToolTip<Key, NativeBitmapImage>(toolTip.getContainer, toolTipContainer),
        FSharp.Control.Reactive.ObservableModule.combineLatest(windowContainer.height,
          FSharp.Control.Reactive.ObservableModule.combineLatest(windowContainer.width,
            FSharp.Control.Reactive.ObservableModule.combineLatest(expectedSize(toolTip, "postShiftTextBlock"),
              FSharp.Control.Reactive.ObservableModule.combineLatest(expectedSize(toolTip, "shiftTextBlock"), expectedSize(toolTip, "preShiftTextBlock")))))));

      // The corner panel: the tool's name over "press Esc to exit".
      var noToolbarToolTip = new NamedLayout<Key, NativeBitmapImage>();
      // Same building order as the shift hint. The backing border is placed first in the inner
      // grid, and the two text blocks are laid over it by margins.
      var noToolbarToolTipContent = noToolbarToolTip.grid("noToolbarToolTip",
        noToolbarToolTip.grid("toolTipInnerGrid",
          noToolbarToolTip.border("toolTipInnerBorder", hintBackground, 0.0, noToolbarToolTip.grid("toolTipInnerBorderGrid")),
          noToolbarToolTip.textBlock("brushModeTextBlock", 20.0),
          noToolbarToolTip.textBlock("pressEscTextBlock", 12.0)));
      var noToolbarToolTipContainer = getContentContainer(noToolbarToolTipContent);
      // Height of 72. PositionNoToolbarToolTip reads this value, so it must be set before that
      // subscription is made.
      noToolbarToolTipContainer.height.OnNext(FSharpOption<double>.Some(72.0));
      // Width stays 0 until OnMeasuredContent sets it from the text widths. ShowNoToolbarToolTip
      // reads it to compute the slide-in target.
      noToolbarToolTipContainer.width.OnNext(FSharpOption<double>.Some(0.0));
      noToolbarToolTipContainer.horizontalAlignment.OnNext(HorizontalAlignment.Left);
      noToolbarToolTipContainer.verticalAlignment.OnNext(VerticalAlignment.Top);
      noToolbarToolTipContainer.opacity.OnNext(0.0);
      // Starts hidden and transparent. UpdateNoToolbarToolTipVisibility controls visible, while
      // ShowNoToolbarToolTip and its fade-out control opacity, so the panel appears only when both
      // allow it.
      noToolbarToolTipContainer.visible.OnNext(false);
      noToolbarToolTip.getContainer.Invoke("toolTipInnerGrid").horizontalAlignment.OnNext(HorizontalAlignment.Left);
      // Margins read as (left, top, right, bottom). The backing is inset 16 from the left and ends
      // 24 above the bottom of the 72-tall panel, so it covers the top 48. The tool name gets the
      // same margins so that it sits on the backing.
      noToolbarToolTip.getContainer.Invoke("toolTipInnerBorder").margin.OnNext(new Tuple<double, double, double, double>(16.0, 0.0, 0.0, 24.0));
      noToolbarToolTip.getContainer.Invoke("toolTipInnerBorder").horizontalAlignment.OnNext(HorizontalAlignment.Left);
      noToolbarToolTip.getContainer.Invoke("brushModeTextBlock").margin.OnNext(new Tuple<double, double, double, double>(16.0, 0.0, 0.0, 24.0));
      // The Esc line starts 48 down, in the 24-tall strip below the backing.
      noToolbarToolTip.getContainer.Invoke("pressEscTextBlock").margin.OnNext(new Tuple<double, double, double, double>(0.0, 48.0, 0.0, 0.0));
      // Both lines are centred within the widths that OnMeasuredContent assigns to them.
      getTextBlock<Key, NativeBitmapImage>(noToolbarToolTip.getContent.Invoke, "brushModeTextBlock").textAlignment.OnNext(TextAlignment.Centre);
      getTextBlock<Key, NativeBitmapImage>(noToolbarToolTip.getContent.Invoke, "pressEscTextBlock").textAlignment.OnNext(TextAlignment.Centre);
      // This token and flag are separate from the shift hint's pair, so the two panels time out
      // independently.
      var animStartToken = new FSharpRef<Guid>(Guid.Empty);
      var toolTipVisible = new FSharpRef<bool>(false);
      // Tuple shape is (showTooltipForBrushMode, (brushMode, (window.active,
      // toolsViewModel.Visible))). The handler does not read window.active, but including it makes
      // the handler re-evaluate whenever activation changes.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new UpdateNoToolbarToolTipVisibility<Key, NativeBitmapImage>(toolsViewModel, noToolbarToolTipContainer),
        FSharp.Control.Reactive.ObservableModule.combineLatest(showTooltipForBrushMode,
          FSharp.Control.Reactive.ObservableModule.combineLatest(brushMode,
            FSharp.Control.Reactive.ObservableModule.combineLatest(window.active, toolsViewModel.Visible)))));
      // Each real tool change, and each toggle of showTooltipForBrushMode, restarts the 3-second
      // show timer.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new ShowNoToolbarToolTip<Key, NativeBitmapImage>(window, windowContainer, noToolbarToolTipContainer, animStartToken, toolTipVisible),
        FSharp.Control.Reactive.ObservableModule.combineLatest(showTooltipForBrushMode, brushModeChanges)));
      // The tool name follows both the mode and the language. Modes without a tooltip string get
      // empty text.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new SetBrushModeText<Key, NativeBitmapImage>(noToolbarToolTip.getContent),
        FSharp.Control.Reactive.ObservableModule.combineLatest(brushMode, langMap)));
      // The Esc line depends only on the language.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new SetPressEscText<Key, NativeBitmapImage>(noToolbarToolTip.getContent), langMap));
      // The two font sizes are in the tuple only as triggers; the handler reads just the two
      // measured widths.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new OnMeasuredContent<Key, NativeBitmapImage>(noToolbarToolTip.getContent, noToolbarToolTip.getContainer, noToolbarToolTipContainer),
        FSharp.Control.Reactive.ObservableModule.combineLatest(getTextBlock<Key, NativeBitmapImage>(noToolbarToolTip.getContent.Invoke, "brushModeTextBlock").fontSize,
          FSharp.Control.Reactive.ObservableModule.combineLatest(getTextBlock<Key, NativeBitmapImage>(noToolbarToolTip.getContent.Invoke, "pressEscTextBlock").fontSize,
            FSharp.Control.Reactive.ObservableModule.combineLatest(expectedSize(noToolbarToolTip, "brushModeTextBlock"), expectedSize(noToolbarToolTip, "pressEscTextBlock"))))));
      // The filter drops None heights because the handler reads height.Value directly.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new PositionNoToolbarToolTip<Key, NativeBitmapImage>(noToolbarToolTipContainer),
        FSharp.Control.Reactive.ObservableModule.filter(FSharpFunc<FSharpOption<double>, bool>.FromConverter(height => height != null), windowContainer.height)));

      // The screen's number, large in the middle of the screen.
      var monitorIdTextBlock = createNewTextBlock();
      // index counts from 0, so the first screen shows 1.
      monitorIdTextBlock.text.OnNext((index + 1).ToString());
      monitorIdTextBlock.fontSize.OnNext(160.0);
      monitorIdTextBlock.fontWeight.OnNext(FontWeight.Bold);
      monitorIdTextBlock.color.OnNext(Colors.white);
      monitorIdTextBlock.textAlignment.OnNext(TextAlignment.Centre);
      // Fixed 240-by-240 box on the shared backing colour. It stays hidden until showMonitorId
      // emits, and the subscription below shows or hides it on each value.
      var monitorIdContainer = createNewContainer<Key, NativeBitmapImage>();
      monitorIdContainer.name.OnNext(FSharpOption<string>.Some("monitorId"));
      monitorIdContainer.visible.OnNext(false);
      monitorIdContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(hintBackground));
      monitorIdContainer.width.OnNext(FSharpOption<double>.Some(240.0));
      monitorIdContainer.height.OnNext(FSharpOption<double>.Some(240.0));
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        FSharpFunc<bool, Unit>.FromConverter(show => {
          monitorIdContainer.visible.OnNext(show);
          return null;
        }), showMonitorId));

      // The root grid stacks the three pieces, and each piece places itself through its own
      // alignment and margin.
      var surfaceContainer = createNewContainer<Key, NativeBitmapImage>();
      surfaceContainer.name.OnNext(FSharpOption<string>.Some("toolTipSurface"));
      // The hints never take the mouse, so drawing goes on underneath them.
      surfaceContainer.hitTestVisible.OnNext(false);
      return Content<Key, NativeBitmapImage>.NewGrid(surfaceContainer, new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(new[] {
        toolTipContent,
        noToolbarToolTipContent,
        Content<Key, NativeBitmapImage>.NewTextBlock(monitorIdContainer, monitorIdTextBlock)
      }));
    }

    /// <summary>
    /// Maps a mode to its list of localized names, covering eight modes; any other tag gives None.
    /// A None result blanks the corner panel's text and keeps the panel hidden outside test mode.
    /// </summary>
    internal static FSharpOption<FSharpList<Tuple<Lang, string>>> getBrushModeToolTip(BrushMode mode) {
      switch (mode.Tag) {
        case BrushMode.Tags.Pencil:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_pen);
        case BrushMode.Tags.Highlighter:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_highlighter);
        case BrushMode.Tags.Eraser:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_eraser);
        case BrushMode.Tags.Text:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_text);
        case BrushMode.Tags.Line:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_line);
        case BrushMode.Tags.Ellipse:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_ellipse);
        case BrushMode.Tags.Rectangle:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_rectangle);
        case BrushMode.Tags.Arrow:
          return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_arrow);
        default:
          return null;
      }
    }

    /// <summary>
    /// Fade-out action for the shift hint: opacity from 1 to 0 over 0.5 s with linear easing. It
    /// does no token check of its own, because FadeOutAfterDelay checks before handing it to
    /// window.dispatch.
    /// </summary>
    [Serializable]
    internal sealed class FadeOutToolTip<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
      public Container<Key, NativeBitmapImage> toolTipContainer;
      [System.Diagnostics.DebuggerNonUserCode]
      internal FadeOutToolTip(Container<Key, NativeBitmapImage> toolTipContainer) {
        this.toolTipContainer = toolTipContainer;
      }

      public override Unit Invoke(Unit unitVar0) {
        toolTipContainer.animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(toolTipContainer, AnimationType.Opacity, FSharpOption<double>.Some(1d), 0d, null, TimeSpan.FromSeconds(0.5), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
        return null;
      }
    }

    /// <summary>
    /// Continuation that runs after the 7.5-second sleep. It holds the trigger's token in
    /// currentToken and the shared cells by reference.
    /// </summary>
    [Serializable]
    internal sealed class FadeOutAfterDelay<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public Window<Key> window;
      public Container<Key, NativeBitmapImage> toolTipContainer;
      public FSharpRef<Guid> fadeOutAnimToken;
      public FSharpRef<bool> fadeInOutAnimInProgress;
      public Guid currentToken;
      [System.Diagnostics.DebuggerNonUserCode]
      internal FadeOutAfterDelay(Window<Key> window, Container<Key, NativeBitmapImage> toolTipContainer, FSharpRef<Guid> fadeOutAnimToken, FSharpRef<bool> fadeInOutAnimInProgress, Guid currentToken) {
        this.window = window;
        this.toolTipContainer = toolTipContainer;
        this.fadeOutAnimToken = fadeOutAnimToken;
        this.fadeInOutAnimInProgress = fadeInOutAnimInProgress;
        this.currentToken = currentToken;
      }

      public override FSharpAsync<Unit> Invoke(Unit _arg1) {
        // Only the latest trigger passes this check. If kickOffFadeInAndOut ran again during the
        // sleep, the cell holds a newer Guid and this run ends without effect.
        if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Guid>(currentToken, fadeOutAnimToken.contents)) {
          // The fade-out is handed to window.dispatch, while the flag is cleared here straight
          // away. A trigger that arrives during the 0.5 s fade-out therefore starts a new fade-in
          // from 0.
          window.dispatch.OnNext(new FadeOutToolTip<Key, NativeBitmapImage>(toolTipContainer));
          fadeInOutAnimInProgress.contents = false;
          return (ExtraTopLevelOperators.DefaultAsyncBuilder.Zero());
        }
        return (ExtraTopLevelOperators.DefaultAsyncBuilder.Zero());
      }
    }

    /// <summary>
    /// Async body that runs computation and then binder through AsyncPrimitives.Bind. Here that
    /// means the sleep, followed by the token check.
    /// </summary>
    [Serializable]
    internal sealed class FadeOutBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
      [System.Diagnostics.DebuggerNonUserCode]
      internal FadeOutBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }

    /// <summary>
    /// Delay body for kickOffFadeInAndOut. Each time the computation is started, it builds a fresh
    /// 7500 ms sleep bound to a FadeOutAfterDelay carrying the same captured state.
    /// </summary>
    [Serializable]
    internal sealed class FadeOutDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public Window<Key> window;
      public Container<Key, NativeBitmapImage> toolTipContainer;
      public FSharpRef<Guid> fadeOutAnimToken;
      public FSharpRef<bool> fadeInOutAnimInProgress;
      public Guid currentToken;
      [System.Diagnostics.DebuggerNonUserCode]
      internal FadeOutDelayed(Window<Key> window, Container<Key, NativeBitmapImage> toolTipContainer, FSharpRef<Guid> fadeOutAnimToken, FSharpRef<bool> fadeInOutAnimInProgress, Guid currentToken) {
        this.window = window;
        this.toolTipContainer = toolTipContainer;
        this.fadeOutAnimToken = fadeOutAnimToken;
        this.fadeInOutAnimInProgress = fadeInOutAnimInProgress;
        this.currentToken = currentToken;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // After 7500 ms the hint has been fully visible for about 7 s following its 0.5 s fade-in,
        // and it then takes 0.5 s to fade out.
        FSharpAsync<Unit> computation = FSharpAsync.Sleep(7500);
        FSharpFunc<Unit, FSharpAsync<Unit>> binder = new FadeOutAfterDelay<Key, NativeBitmapImage>(window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress, currentToken);
        return AsyncPrimitives.MakeAsync<Unit>(new FadeOutBind(computation, binder));
      }
    }

    [Serializable]
    internal sealed class LogFormat2Arg2 : FSharpFunc<string, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat2Arg2(FSharpFunc<string, string> rest) {
        this.rest = rest;
      }

      public override string Invoke(string arg) {
        return rest.Invoke(arg);
      }
    }

    /// <summary>
    /// First stage: it applies the first string and wraps the resulting function in LogFormat2Arg2.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat2 : FSharpFunc<string, FSharpFunc<string, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat2(FSharpFunc<string, FSharpFunc<string, string>> rest) {
        this.rest = rest;
      }

      public override FSharpFunc<string, string> Invoke(string arg) {
        FSharpFunc<string, string> next = rest.Invoke(arg);
        return new LogFormat2Arg2(next);
      }
    }

    /// <summary>
    /// Action passed to window.dispatch that records the line hint as shown. Later line selections
    /// then skip the hint unless test mode is on.
    /// </summary>
    [Serializable]
    internal sealed class MarkLineToolShown : FSharpFunc<Unit, Unit> {
      public BehaviorSubject<bool> lineToolWasShown;
      [System.Diagnostics.DebuggerNonUserCode]
      internal MarkLineToolShown(BehaviorSubject<bool> lineToolWasShown) {
        this.lineToolWasShown = lineToolWasShown;
      }

      public override Unit Invoke(Unit unitVar0) {
        lineToolWasShown.OnNext(true);
        return null;
      }
    }

    /// <summary>
    /// Same as MarkLineToolShown, but for the ellipse tool's flag.
    /// </summary>
    [Serializable]
    internal sealed class MarkEllipseToolShown : FSharpFunc<Unit, Unit> {
      public BehaviorSubject<bool> ellipseToolWasShown;
      [System.Diagnostics.DebuggerNonUserCode]
      internal MarkEllipseToolShown(BehaviorSubject<bool> ellipseToolWasShown) {
        this.ellipseToolWasShown = ellipseToolWasShown;
      }

      public override Unit Invoke(Unit unitVar0) {
        ellipseToolWasShown.OnNext(true);
        return null;
      }
    }

    /// <summary>
    /// Same as MarkLineToolShown, but for the rectangle tool's flag.
    /// </summary>
    [Serializable]
    internal sealed class MarkRectangleToolShown : FSharpFunc<Unit, Unit> {
      public BehaviorSubject<bool> rectangleToolWasShown;
      [System.Diagnostics.DebuggerNonUserCode]
      internal MarkRectangleToolShown(BehaviorSubject<bool> rectangleToolWasShown) {
        this.rectangleToolWasShown = rectangleToolWasShown;
      }

      public override Unit Invoke(Unit unitVar0) {
        rectangleToolWasShown.OnNext(true);
        return null;
      }
    }

    /// <summary>
    /// Same as MarkLineToolShown, but for the arrow tool's flag.
    /// </summary>
    [Serializable]
    internal sealed class MarkArrowToolShown : FSharpFunc<Unit, Unit> {
      public BehaviorSubject<bool> arrowToolWasShown;
      [System.Diagnostics.DebuggerNonUserCode]
      internal MarkArrowToolShown(BehaviorSubject<bool> arrowToolWasShown) {
        this.arrowToolWasShown = arrowToolWasShown;
      }

      public override Unit Invoke(Unit unitVar0) {
        arrowToolWasShown.OnNext(true);
        return null;
      }
    }

    /// <summary>
    /// Final stage of a curried formatter that takes string, string, bool and string; it forwards
    /// the last string and returns the result.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat4Arg4 : FSharpFunc<string, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat4Arg4(FSharpFunc<string, string> rest) {
        this.rest = rest;
      }

      public override string Invoke(string arg) {
        return rest.Invoke(arg);
      }
    }

    /// <summary>
    /// Third stage: it applies the bool and wraps the result in LogFormat4Arg4.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat4Arg3 : FSharpFunc<bool, FSharpFunc<string, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<bool, FSharpFunc<string, string>> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat4Arg3(FSharpFunc<bool, FSharpFunc<string, string>> rest) {
        this.rest = rest;
      }

      public override FSharpFunc<string, string> Invoke(bool arg) {
        FSharpFunc<string, string> next = rest.Invoke(arg);
        return new LogFormat4Arg4(next);
      }
    }

    /// <summary>
    /// Second stage: it applies the second string and wraps the result in LogFormat4Arg3.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat4Arg2 : FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat4Arg2(FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>> rest) {
        this.rest = rest;
      }

      public override FSharpFunc<bool, FSharpFunc<string, string>> Invoke(string arg) {
        FSharpFunc<bool, FSharpFunc<string, string>> next = rest.Invoke(arg);
        return new LogFormat4Arg3(next);
      }
    }

    /// <summary>
    /// First stage: it applies the first string and wraps the result in LogFormat4Arg2, so that the
    /// chain ends in the formatted string.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat4 : FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>>> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat4(FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>>> rest) {
        this.rest = rest;
      }

      public override FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>> Invoke(string arg) {
        FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>> next = rest.Invoke(arg);
        return new LogFormat4Arg2(next);
      }
    }

    /// <summary>
    /// Handler for (showTooltipForBrushMode, de-duplicated brushMode) pairs. For the four shape
    /// tools it shows the shift hint the first time each tool is chosen; the other modes fall
    /// through the switch without touching the hint.
    /// </summary>
    [Serializable]
    internal sealed class ShowToolWithShiftHintText<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, BrushMode>, Unit> {
      public ToolsViewModel toolsViewModel;
      public BehaviorSubject<bool> lineToolWasShown;
      public BehaviorSubject<bool> ellipseToolWasShown;
      public BehaviorSubject<bool> rectangleToolWasShown;
      public BehaviorSubject<bool> arrowToolWasShown;
      public Window<Key> window;
      public Container<Key, NativeBitmapImage> toolTipContainer;
      public FSharpRef<Guid> fadeOutAnimToken;
      public FSharpRef<bool> fadeInOutAnimInProgress;
      [System.Diagnostics.DebuggerNonUserCode]
      internal ShowToolWithShiftHintText(ToolsViewModel toolsViewModel, BehaviorSubject<bool> lineToolWasShown, BehaviorSubject<bool> ellipseToolWasShown, BehaviorSubject<bool> rectangleToolWasShown, BehaviorSubject<bool> arrowToolWasShown, Window<Key> window, Container<Key, NativeBitmapImage> toolTipContainer, FSharpRef<Guid> fadeOutAnimToken, FSharpRef<bool> fadeInOutAnimInProgress) {
        this.toolsViewModel = toolsViewModel;
        this.lineToolWasShown = lineToolWasShown;
        this.ellipseToolWasShown = ellipseToolWasShown;
        this.rectangleToolWasShown = rectangleToolWasShown;
        this.arrowToolWasShown = arrowToolWasShown;
        this.window = window;
        this.toolTipContainer = toolTipContainer;
        this.fadeOutAnimToken = fadeOutAnimToken;
        this.fadeInOutAnimInProgress = fadeInOutAnimInProgress;
      }

      public override Unit Invoke(Tuple<bool, BrushMode> tupledArg) {
        // Item1 comes from showTooltipForBrushMode in the subscription and does not gate the hint
        // here.
        var shiftPressed = tupledArg.Item1;
        var mode = tupledArg.Item2;
        // In test mode the hint appears on every selection, whatever the shown flags hold.
        var testMode = toolsViewModel.testMode;
        switch (mode.Tag) {
          case BrushMode.Tags.Line:
            // Reads the flag's current value, but the true it is set to arrives through
            // window.dispatch after the fade has started. Example: the first line-tool selection
            // finds false, so it shows the hint and marks it; a later selection finds true and
            // skips it.
            if (!lineToolWasShown.Value || testMode) {
              kickOffFadeInAndOut<Key, NativeBitmapImage>(window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress, null);
              window.dispatch.OnNext(new MarkLineToolShown(lineToolWasShown));
            }
            break;
          case BrushMode.Tags.Ellipse:
            if (!ellipseToolWasShown.Value || testMode) {
              kickOffFadeInAndOut<Key, NativeBitmapImage>(window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress, null);
              window.dispatch.OnNext(new MarkEllipseToolShown(ellipseToolWasShown));
            }
            break;
          case BrushMode.Tags.Rectangle:
            if (!rectangleToolWasShown.Value || testMode) {
              kickOffFadeInAndOut<Key, NativeBitmapImage>(window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress, null);
              window.dispatch.OnNext(new MarkRectangleToolShown(rectangleToolWasShown));
            }
            break;
          case BrushMode.Tags.Arrow:
            if (!arrowToolWasShown.Value || testMode) {
              kickOffFadeInAndOut<Key, NativeBitmapImage>(window, toolTipContainer, fadeOutAnimToken, fadeInOutAnimInProgress, null);
              window.dispatch.OnNext(new MarkArrowToolShown(arrowToolWasShown));
            }
            break;
        }
        FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<string, string>>>>, Unit, string, string, Tuple<string, string, bool, string>>("%s fadeInAndOut() %s %b %s"));
        string logLine = FSharpFunc<string, string>.InvokeFast<bool, string, string>(new LogFormat4(format), DateTime.UtcNow.ToString("o"), mode.ToString(), shiftPressed, window.title.Value);
        return null;
      }
    }

    [Serializable]
    internal sealed class LogFormat3Arg3 : FSharpFunc<string, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat3Arg3(FSharpFunc<string, string> rest) {
        this.rest = rest;
      }

      public override string Invoke(string arg) {
        return rest.Invoke(arg);
      }
    }

    /// <summary>
    /// Second stage: it applies the second string and wraps the result in LogFormat3Arg3.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat3Arg2 : FSharpFunc<string, FSharpFunc<string, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat3Arg2(FSharpFunc<string, FSharpFunc<string, string>> rest) {
        this.rest = rest;
      }

      public override FSharpFunc<string, string> Invoke(string arg) {
        FSharpFunc<string, string> next = rest.Invoke(arg);
        return new LogFormat3Arg3(next);
      }
    }

    /// <summary>
    /// First stage: it applies the first string and wraps the result in LogFormat3Arg2.
    /// </summary>
    [Serializable]
    internal sealed class LogFormat3 : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> rest;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LogFormat3(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> rest) {
        this.rest = rest;
      }

      public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string arg) {
        FSharpFunc<string, FSharpFunc<string, string>> next = rest.Invoke(arg);
        return new LogFormat3Arg2(next);
      }
    }

    /// <summary>
    /// Fills the three text blocks of the shift hint from the hold-Shift string for the current
    /// mode, and re-runs whenever the mode or the language changes.
    /// </summary>
    [Serializable]
    internal sealed class SetShiftHintText<Key, NativeBitmapImage> : FSharpFunc<Tuple<BrushMode, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, Unit> {
      public Window<Key> window;
      public FSharpFunc<string, Content<Key, NativeBitmapImage>> toolTipGetContent;
      [System.Diagnostics.DebuggerNonUserCode]
      internal SetShiftHintText(Window<Key> window, FSharpFunc<string, Content<Key, NativeBitmapImage>> toolTipGetContent) {
        this.window = window;
        this.toolTipGetContent = toolTipGetContent;
      }

      public override Unit Invoke(Tuple<BrushMode, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg) {
        var mode = tupledArg.Item1;
        var getStr = tupledArg.Item2;
        FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>, Unit, string, string, Tuple<string, string, string>>("%s tooltip.setstring %s %s"));
        string logLine = FSharpFunc<string, string>.InvokeFast<string, string>(new LogFormat3(format), DateTime.UtcNow.ToString("o"), mode.ToString(), window.title.Value);
        // Only the four shape tools have a hint string. For any other mode the three blocks keep
        // their last text.
        FSharpOption<FSharpList<Tuple<Lang, string>>> hint;
        switch (mode.Tag) {
          case BrushMode.Tags.Line:
            hint = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftline);
            break;
          case BrushMode.Tags.Ellipse:
            hint = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftellipse);
            break;
          case BrushMode.Tags.Rectangle:
            hint = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftrectangle);
            break;
          case BrushMode.Tags.Arrow:
            hint = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftarrow);
            break;
          default:
            hint = null;
            break;
        }
        if (hint != null) {
          // The localized string must contain at least two '*' markers: the text before the first,
          // the key name between them, and the text after the second. Example: 'A *B* C' gives 'A
          // ', 'B' and ' C'. With fewer than two markers the array is too short and indexing
          // throws IndexOutOfRangeException; any text after a third marker is dropped.
          string[] parts = getStr.Invoke(hint.Value).Split('*');
          string preShiftText = parts[0];
          string shiftText = parts[1];
          string postShiftText = parts[2];
          // The new texts change the measured widths that the LayoutToolTip subscription watches.
          getTextBlock<Key, NativeBitmapImage>(toolTipGetContent.Invoke, "preShiftTextBlock").text.OnNext(preShiftText);
          getTextBlock<Key, NativeBitmapImage>(toolTipGetContent.Invoke, "shiftTextBlock").text.OnNext(shiftText);
          getTextBlock<Key, NativeBitmapImage>(toolTipGetContent.Invoke, "postShiftTextBlock").text.OnNext(postShiftText);
          return null;
        }
        return null;
      }
    }

    /// <summary>
    /// Puts the localized name of the current tool into the corner panel.
    /// </summary>
    [Serializable]
    internal sealed class SetBrushModeText<Key, NativeBitmapImage> : FSharpFunc<Tuple<BrushMode, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, Unit> {
      public FSharpFunc<string, Content<Key, NativeBitmapImage>> noToolbarToolTipGetContent;
      [System.Diagnostics.DebuggerNonUserCode]
      internal SetBrushModeText(FSharpFunc<string, Content<Key, NativeBitmapImage>> noToolbarToolTipGetContent) {
        this.noToolbarToolTipGetContent = noToolbarToolTipGetContent;
      }

      public override Unit Invoke(Tuple<BrushMode, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg) {
        var mode = tupledArg.Item1;
        var getStr = tupledArg.Item2;
        var toolTip = getBrushModeToolTip(mode);
        // A None result becomes an empty string, so the text from the previous tool does not
        // remain.
        string first = toolTip == null ? "" : getStr.Invoke(toolTip.Value);
        getTextBlock<Key, NativeBitmapImage>(noToolbarToolTipGetContent.Invoke, "brushModeTextBlock").text.OnNext(first);
        return null;
      }
    }

    /// <summary>
    /// Decides whether the corner panel is visible. Its fades are handled separately by
    /// ShowNoToolbarToolTip.
    /// </summary>
    [Serializable]
    internal sealed class UpdateNoToolbarToolTipVisibility<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<BrushMode, Tuple<bool, bool>>>, Unit> {
      public ToolsViewModel toolsViewModel;
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      [System.Diagnostics.DebuggerNonUserCode]
      internal UpdateNoToolbarToolTipVisibility(ToolsViewModel toolsViewModel, Container<Key, NativeBitmapImage> noToolbarToolTipContainer) {
        this.toolsViewModel = toolsViewModel;
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
      }

      public override Unit Invoke(Tuple<bool, Tuple<BrushMode, Tuple<bool, bool>>> tupledArg) {
        // Unpacks (showTooltipForBrushMode, (brushMode, (window.active, toolsViewModel.Visible)));
        // booleanVal is toolsViewModel.Visible.
        var noToolbarToolTipHoveredOverRecently = tupledArg.Item1;
        var tuple = tupledArg.Item2;
        var booleanVal = tuple.Item2.Item2;
        var brushMode = tuple.Item1;
        // Test mode keeps the panel visible whatever the other inputs are.
        if (toolsViewModel.testMode) {
          noToolbarToolTipContainer.visible.OnNext(true);
          return null;
        }
        // Visible only when tool tips are on, the toolbar is hidden and the mode has a tooltip
        // string. Example: tips on, toolbar hidden and Eraser give true; the same with the toolbar
        // shown gives false. Visible can be true while the opacity is 0.
        noToolbarToolTipContainer.visible.OnNext(
            noToolbarToolTipHoveredOverRecently && !booleanVal && getBrushModeToolTip(brushMode) != null);
        return null;
      }
    }

    /// <summary>
    /// Sets the panel's vertical position from each known window height.
    /// </summary>
    [Serializable]
    internal sealed class PositionNoToolbarToolTip<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<double>, Unit> {
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      [System.Diagnostics.DebuggerNonUserCode]
      internal PositionNoToolbarToolTip(Container<Key, NativeBitmapImage> noToolbarToolTipContainer) {
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
      }

      public override Unit Invoke(FSharpOption<double> height) {
        // The top margin places the panel's bottom 64 above the window's bottom. Example: a window
        // height of 1080 and a panel height of 72 give 1080 - 72 - 64 = 944. The panel height must
        // be Some; setup sets it to 72 before subscribing.
        double num1 = height.Value - noToolbarToolTipContainer.height.Value.Value - 64d;
        noToolbarToolTipContainer.margin.OnNext(new Tuple<double, double, double, double>(0, num1, 0, 0));
        return null;
      }
    }

    /// <summary>
    /// Fade-out action run through window.dispatch after the 3-second sleep. Unlike the shift hint,
    /// the token check happens here, inside the dispatched action.
    /// </summary>
    [Serializable]
    internal sealed class FadeOutNoToolbarToolTip<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      public FSharpRef<Guid> animStartToken;
      public FSharpRef<bool> toolTipVisible;
      public Guid currentStartToken;
      [System.Diagnostics.DebuggerNonUserCode]
      internal FadeOutNoToolbarToolTip(Container<Key, NativeBitmapImage> noToolbarToolTipContainer, FSharpRef<Guid> animStartToken, FSharpRef<bool> toolTipVisible, Guid currentStartToken) {
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
        this.animStartToken = animStartToken;
        this.toolTipVisible = toolTipVisible;
        this.currentStartToken = currentStartToken;
      }

      public override Unit Invoke(Unit unitVar0) {
        // If the tool changed during the sleep, a newer ShowNoToolbarToolTip has replaced the
        // token. This run then does nothing, and the newer timer decides when the panel fades.
        if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Guid>(currentStartToken, animStartToken.contents)) {
          // Opacity from 1 to 0 over 0.5 s with linear easing.
          noToolbarToolTipContainer.animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(noToolbarToolTipContainer, AnimationType.Opacity, FSharpOption<double>.Some(1d), 0d, null, TimeSpan.FromSeconds(0.5), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
          // Clearing the flag makes the next show slide in again from the right instead of only
          // resetting the timer.
          toolTipVisible.contents = false;
          return null;
        }
        return null;
      }
    }

    /// <summary>
    /// Continuation after the sleep. It always hands the fade-out to window.dispatch, passing along
    /// the captured token for the check made there.
    /// </summary>
    [Serializable]
    internal sealed class FadeOutNoToolbarToolTipAfterDelay<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public Window<Key> window;
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      public FSharpRef<Guid> animStartToken;
      public FSharpRef<bool> toolTipVisible;
      public Guid currentStartToken;
      [System.Diagnostics.DebuggerNonUserCode]
      internal FadeOutNoToolbarToolTipAfterDelay(Window<Key> window, Container<Key, NativeBitmapImage> noToolbarToolTipContainer, FSharpRef<Guid> animStartToken, FSharpRef<bool> toolTipVisible, Guid currentStartToken) {
        this.window = window;
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
        this.animStartToken = animStartToken;
        this.toolTipVisible = toolTipVisible;
        this.currentStartToken = currentStartToken;
      }

      public override FSharpAsync<Unit> Invoke(Unit _arg3) {
        window.dispatch.OnNext(new FadeOutNoToolbarToolTip<Key, NativeBitmapImage>(noToolbarToolTipContainer, animStartToken, toolTipVisible, currentStartToken));
        return (ExtraTopLevelOperators.DefaultAsyncBuilder.Zero());
      }
    }

    /// <summary>
    /// Async body that runs the 3-second sleep and then the dispatching continuation through
    /// AsyncPrimitives.Bind.
    /// </summary>
    [Serializable]
    internal sealed class NoToolbarToolTipBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
      [System.Diagnostics.DebuggerNonUserCode]
      internal NoToolbarToolTipBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }

    /// <summary>
    /// Delay body for ShowNoToolbarToolTip. Each time it is started, it builds a fresh sleep bound
    /// to a continuation that carries this trigger's token.
    /// </summary>
    [Serializable]
    internal sealed class NoToolbarToolTipDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public Window<Key> window;
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      public FSharpRef<Guid> animStartToken;
      public FSharpRef<bool> toolTipVisible;
      public Guid currentStartToken;
      [System.Diagnostics.DebuggerNonUserCode]
      internal NoToolbarToolTipDelayed(Window<Key> window, Container<Key, NativeBitmapImage> noToolbarToolTipContainer, FSharpRef<Guid> animStartToken, FSharpRef<bool> toolTipVisible, Guid currentStartToken) {
        this.window = window;
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
        this.animStartToken = animStartToken;
        this.toolTipVisible = toolTipVisible;
        this.currentStartToken = currentStartToken;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // The fade-out begins 3000 ms after the last tool change.
        FSharpAsync<Unit> computation = FSharpAsync.Sleep(3000);
        FSharpFunc<Unit, FSharpAsync<Unit>> binder = new FadeOutNoToolbarToolTipAfterDelay<Key, NativeBitmapImage>(window, noToolbarToolTipContainer, animStartToken, toolTipVisible, currentStartToken);
        return AsyncPrimitives.MakeAsync<Unit>(new NoToolbarToolTipBind(computation, binder));
      }
    }

    /// <summary>
    /// Shows the corner panel on each tool change or tool-tip toggle and restarts its 3-second
    /// timer.
    /// </summary>
    [Serializable]
    internal sealed class ShowNoToolbarToolTip<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, BrushMode>, Unit> {
      public Window<Key> window;
      public Container<Key, NativeBitmapImage> windowContainer;
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      public FSharpRef<Guid> animStartToken;
      public FSharpRef<bool> toolTipVisible;
      [System.Diagnostics.DebuggerNonUserCode]
      internal ShowNoToolbarToolTip(Window<Key> window, Container<Key, NativeBitmapImage> windowContainer, Container<Key, NativeBitmapImage> noToolbarToolTipContainer, FSharpRef<Guid> animStartToken, FSharpRef<bool> toolTipVisible) {
        this.window = window;
        this.windowContainer = windowContainer;
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
        this.animStartToken = animStartToken;
        this.toolTipVisible = toolTipVisible;
      }

      public override Unit Invoke(Tuple<bool, BrushMode> tupledArg) {
        FSharpFunc<string, string> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("Begin animation noToolbarToolTip %s"));
        string logLine = format.Invoke(DateTime.UtcNow.ToString("o"));
        // The new token is stored first, so every earlier pending fade-out finds a mismatch and is
        // skipped.
        this.animStartToken.contents = Guid.NewGuid();
        var currentStartToken = this.animStartToken.contents;
        // The panel slides in only if it is not already showing. While it is showing, a tool
        // change just resets the timer, and the text updates in place.
        if (!toolTipVisible.contents) {
          toolTipVisible.contents = true;
          // Two animations: the left edge moves from 400 past its target to the target over 0.2 s
          // with exponential easing of 7, and opacity goes to 1 at once (0 s). Target = window
          // width - 64 - panel width. Example: a width of 1920 and a panel of 156 slide from 2100
          // to 1700. Both widths must be Some; the panel's width is 0 until it has been measured.
          noToolbarToolTipContainer.animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(noToolbarToolTipContainer, AnimationType.Left, FSharpOption<double>.Some(windowContainer.width.Value.Value - 64d - noToolbarToolTipContainer.width.Value.Value + 400d), windowContainer.width.Value.Value - 64d - noToolbarToolTipContainer.width.Value.Value, null, TimeSpan.FromSeconds(0.2), AnimationEase.NewExpodential(7d), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(noToolbarToolTipContainer, AnimationType.Opacity, null, 1d, null, TimeSpan.FromSeconds(0d), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty)));
        }
        // This trigger's own timer, holding its own copy of the token.
        var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new NoToolbarToolTipDelayed<Key, NativeBitmapImage>(window, noToolbarToolTipContainer, animStartToken, toolTipVisible, currentStartToken));
        FSharpAsync.Start(computation, null);
        return null;
      }
    }

    /// <summary>
    /// Sets the localized "press Esc to exit" line; only the language affects it.
    /// </summary>
    [Serializable]
    internal sealed class SetPressEscText<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit> {
      public FSharpFunc<string, Content<Key, NativeBitmapImage>> noToolbarToolTipGetContent;
      [System.Diagnostics.DebuggerNonUserCode]
      internal SetPressEscText(FSharpFunc<string, Content<Key, NativeBitmapImage>> noToolbarToolTipGetContent) {
        this.noToolbarToolTipGetContent = noToolbarToolTipGetContent;
      }

      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr) {
        getTextBlock<Key, NativeBitmapImage>(noToolbarToolTipGetContent.Invoke, "pressEscTextBlock").text.OnNext(getStr.Invoke(Strings.pressesctoexit));
        return null;
      }
    }

    /// <summary>
    /// Pushes each bool it receives into the wrapped subject.
    /// </summary>
    [Serializable]
    internal sealed class SetShiftPressed : FSharpFunc<bool, Unit> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public BehaviorSubject<bool> subject;
      [System.Diagnostics.DebuggerNonUserCode]
      internal SetShiftPressed(BehaviorSubject<bool> subject) {
        this.subject = subject;
      }

      public override Unit Invoke(bool value) {
        this.subject.OnNext(value);
        return null;
      }
    }

    /// <summary>
    /// Lays out the shift hint horizontally from the three measured text widths, then centres the
    /// whole panel in the window.
    /// </summary>
    [Serializable]
    internal sealed class LayoutToolTip<Key, NativeBitmapImage> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<FSharpOption<double>, Tuple<Tuple<double, double>, Tuple<Tuple<double, double>, Tuple<double, double>>>>>, Unit> {
      public FSharpFunc<string, Container<Key, NativeBitmapImage>> toolTipGetContainer;
      public Container<Key, NativeBitmapImage> toolTipContainer;
      [System.Diagnostics.DebuggerNonUserCode]
      internal LayoutToolTip(FSharpFunc<string, Container<Key, NativeBitmapImage>> toolTipGetContainer, Container<Key, NativeBitmapImage> toolTipContainer) {
        this.toolTipGetContainer = toolTipGetContainer;
        this.toolTipContainer = toolTipContainer;
      }

      public override Unit Invoke(Tuple<FSharpOption<double>, Tuple<FSharpOption<double>, Tuple<Tuple<double, double>, Tuple<Tuple<double, double>, Tuple<double, double>>>>> tupledArg) {
        var windowHeight = tupledArg.Item1;
        var tuple = tupledArg.Item2;
        // Unpacks (height, (width, (post, (shift, pre)))) and uses Item1 of each measured size as
        // the width.
        double shiftWidth = tuple.Item2.Item2.Item1.Item1;
        double preShiftWidth = tuple.Item2.Item2.Item2.Item1;
        double postShiftWidth = tuple.Item2.Item1.Item1;
        var windowWidth = tuple.Item1;
        // 16 of left padding, then the text before the key, then a gap of 8 before the key frame.
        double shiftBorderLeft = 16d + preShiftWidth + 8d;
        Tuple<double, double, double, double> margin = toolTipGetContainer.Invoke("shiftBorder").margin.Value;
        toolTipGetContainer.Invoke("shiftBorder").margin.OnNext(new Tuple<double, double, double, double>(shiftBorderLeft, margin.Item2, margin.Item3, margin.Item4));
        // The frame adds 8 of padding on each side of the key name.
        double shiftBorderWidth = 8d + shiftWidth + 8d;
        toolTipGetContainer.Invoke("shiftBorder").width.OnNext(FSharpOption<double>.Some(shiftBorderWidth));
        margin = toolTipGetContainer.Invoke("shiftTextBlock").margin.Value;
        // The key name sits 8 in from the frame's left edge, at 16 + pre + 8 + 8.
        toolTipGetContainer.Invoke("shiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(16d + preShiftWidth + 8d + 8d, margin.Item2, margin.Item3, margin.Item4));
        // The text after the key starts right at the frame's right edge.
        double postShiftLeft = shiftBorderLeft + shiftBorderWidth;
        margin = toolTipGetContainer.Invoke("postShiftTextBlock").margin.Value;
        // The top margins of the text blocks are forced to 0, while their other sides keep their
        // current values.
        toolTipGetContainer.Invoke("postShiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(postShiftLeft, 0d, margin.Item3, margin.Item4));
        margin = toolTipGetContainer.Invoke("preShiftTextBlock").margin.Value;
        toolTipGetContainer.Invoke("preShiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(margin.Item1, 0d, margin.Item3, margin.Item4));
        margin = toolTipGetContainer.Invoke("shiftTextBlock").margin.Value;
        toolTipGetContainer.Invoke("shiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(margin.Item1, 0d, margin.Item3, margin.Item4));
        toolTipGetContainer.Invoke("preShiftTextBlock").width.OnNext(FSharpOption<double>.Some(preShiftWidth));
        toolTipGetContainer.Invoke("shiftTextBlock").width.OnNext(FSharpOption<double>.Some(shiftWidth));
        toolTipGetContainer.Invoke("postShiftTextBlock").width.OnNext(FSharpOption<double>.Some(postShiftWidth));
        // Example: pre 100, shift 40 and post 80 give a frame left of 124, a frame width of 56,
        // the key text at 132, the post text at 180, and a panel width of 180 + 80 + 16 = 276.
        double toolTipWidth = postShiftLeft + postShiftWidth + 16d;
        // Centres the panel in the window. Example: a 1920 x 1080 window and the 276-wide, 48-tall
        // panel give a left margin of 822 and a top margin of 516. Both window sizes must be Some
        // here, because .Value is read directly.
        toolTipContainer.margin.OnNext(new Tuple<double, double, double, double>((windowWidth.Value - toolTipWidth) / 2d, (windowHeight.Value - toolTipContainer.height.Value.Value) / 2d, 0d, 0d));
        toolTipContainer.width.OnNext(FSharpOption<double>.Some(toolTipWidth));
        // The backing border and the inner grid take the full panel width.
        toolTipGetContainer.Invoke("toolTipBorder").width.OnNext(FSharpOption<double>.Some(toolTipWidth));
        toolTipGetContainer.Invoke("toolTipInnerGrid").width.OnNext(FSharpOption<double>.Some(toolTipWidth));
        return null;
      }
    }

    /// <summary>
    /// Sizes the corner panel and its parts from the measured widths of its two lines.
    /// </summary>
    [Serializable]
    internal sealed class OnMeasuredContent<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, Tuple<double, Tuple<Tuple<double, double>, Tuple<double, double>>>>, Unit> {
      public FSharpFunc<string, Content<Key, NativeBitmapImage>> noToolbarToolTipGetContent;
      public FSharpFunc<string, Container<Key, NativeBitmapImage>> noToolbarToolTipGetContainer;
      public Container<Key, NativeBitmapImage> noToolbarToolTipContainer;
      [System.Diagnostics.DebuggerNonUserCode]
      internal OnMeasuredContent(FSharpFunc<string, Content<Key, NativeBitmapImage>> noToolbarToolTipGetContent, FSharpFunc<string, Container<Key, NativeBitmapImage>> noToolbarToolTipGetContainer, Container<Key, NativeBitmapImage> noToolbarToolTipContainer) {
        this.noToolbarToolTipGetContent = noToolbarToolTipGetContent;
        this.noToolbarToolTipGetContainer = noToolbarToolTipGetContainer;
        this.noToolbarToolTipContainer = noToolbarToolTipContainer;
      }

      public override Unit Invoke(Tuple<double, Tuple<double, Tuple<Tuple<double, double>, Tuple<double, double>>>> tupledArg) {
        var tuple = tupledArg.Item2;
        // tupledArg is (brushFont, (escFont, (brushSize, escSize))); width is the tool name's
        // width and width1 is the Esc line's width.
        double width = tuple.Item2.Item1.Item1;
        double width1 = tuple.Item2.Item2.Item1;
        // The panel fits the wider of the two lines, with 16 of padding on each side of the tool
        // name and 28 on each side of the Esc text. Example: widths of 120 and 100 give max(152,
        // 156) = 156.
        var toolTipWidth = System.Math.Max(16d + width + 16d, 28d + width1 + 28d);
        noToolbarToolTipContainer.width.OnNext(FSharpOption<double>.Some(toolTipWidth));
        // The inner grid is twice the panel width. The backing and the tool name are 32 narrower,
        // which matches their 16 left margin plus 16 on the right. Example: 156 gives 312 and 124.
        noToolbarToolTipGetContainer.Invoke("toolTipInnerGrid").width.OnNext(FSharpOption<double>.Some(toolTipWidth * 2d));
        noToolbarToolTipGetContainer.Invoke("toolTipInnerBorder").width.OnNext(FSharpOption<double>.Some(toolTipWidth - 32d));
        noToolbarToolTipGetContainer.Invoke("brushModeTextBlock").width.OnNext(FSharpOption<double>.Some(toolTipWidth - 32d));
        // The Esc line spans the full panel width and is centred within it.
        noToolbarToolTipGetContainer.Invoke("pressEscTextBlock").width.OnNext(FSharpOption<double>.Some(toolTipWidth));
        return null;
      }
    }
  }
}

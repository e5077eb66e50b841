/*
 * Builds a dimmed overlay on which the user drags out a region of the window, sees its size, and
 * then gets Save, Copy and Cancel buttons beside it, all held as reactive UI state.
 * initialiseCaptureSurface builds the element tree and wires the subscriptions. Drags pass
 * DragEnabledFilter and ScaleDragPoints into DragHandler, which calls updateDrag on each move and
 * showCaptureButtons at the end. These share four mutable cells: rectDragable, currentRect,
 * dragInProgress and closing. ScreenshotModeHandler must switch rectDragable on before any drag is
 * accepted, and showCaptureButtons switches it off again. Save and Copy read currentRect in a
 * delayed ReleaseCapture, and every cancel goes through cancelOnce except a drag too small to give
 * a rect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using EpicPenCommonUtils;
using static CrossPlatformUI;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

namespace InkWindow
{
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class CaptureSurface
  {
    /// <summary>
    /// Emits a (text, None) pair for str each time UIUtils.langMap(lang) emits a lookup function,
    /// so a tooltip built on it follows language changes without being rebuilt.
    /// </summary>
    internal static IObservable<Tuple<string, FSharpOption<string>>> localizedWithHotKey(BehaviorSubject<ViewModel.Lang> lang, FSharpList<Tuple<ViewModel.Lang, string>> str, string hotKeyStr)
    {
      return FSharp.Control.Reactive.ObservableModule.map(new CaptureSurface.LangTextMapper(str), UIUtils.langMap(lang));
    }

    /// <summary>
    /// The rectangle two drag corners span, for any drag direction, in UI units. Example: (20,15)
    /// and (10,10) give (10,10,10,5).
    /// </summary>
    internal static CaptureSurface.FRect rectBetween(Point a, Point b)
    {
      // Width and height can't come out negative, so later code can read xValue and yValue as the
      // top-left corner whichever way the drag went.
      return new CaptureSurface.FRect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
    }

    /// <summary>
    /// To whole pixels; the int cast truncates toward zero, so -0.5 becomes 0.
    /// </summary>
    internal static MelriTra.InkWindow.Rect toPixelRect(CaptureSurface.FRect rect)
    {
      // Fractional parts are dropped: (11.9, 11.2, 99.7, 49.5) gives (11, 11, 99, 49).
      // pointsToCaptureRect relies on this after its +1/scale and shrink steps.
      return new MelriTra.InkWindow.Rect((int)rect.xValue, (int)rect.yValue, (int)rect.widthValue, (int)rect.heightValue);
    }

    /// <summary>
    /// Orders two rects whose x values are equal by y, then width, then height.
    /// </summary>
    internal static int compareAfterX(CaptureSurface.FRect a, CaptureSurface.FRect b, Unit unitVar)
    {
      // FRect.CompareTo calls this only after the x values tie. The comparer is passed explicitly
      // to compareAfterXWith so the IStructuralComparable path can supply its own.
      return compareAfterXWith(LanguagePrimitives.GenericComparer, a, b, unitVar);
    }

    /// <summary>
    /// Returns at the first non-zero result, so y decides before any size does: (0,1,9,9) sorts
    /// before (0,2,0,0).
    /// </summary>
    internal static int compareAfterXWith(global::System.Collections.IComparer comp, CaptureSurface.FRect a, CaptureSurface.FRect b, Unit unitVar)
    {
      int c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, a.yValue, b.yValue);
      if (c != 0)
      {
        return c;
      }
      // Reached only when the y values compare equal.
      c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, a.widthValue, b.widthValue);
      if (c != 0)
      {
        return c;
      }
      // Height breaks the last tie. A result of 0 means y, width and height all compare equal.
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, a.heightValue, b.heightValue);
    }

    /// <summary>
    /// Field by field equality, with NaN equal to NaN as F#'s equality has it.
    /// </summary>
    internal static bool fieldsEqual(CaptureSurface.FRect a, CaptureSurface.FRect b, Unit unitVar)
    {
      // Checks x first and stops at the first field that differs.
      return a.xValue.Equals(b.xValue) && a.yValue.Equals(b.yValue) && a.widthValue.Equals(b.widthValue) && a.heightValue.Equals(b.heightValue);
    }

    /// <summary>
    /// Hides the selection outlines; the cutout, the buttons and the stored rect stay as they are.
    /// </summary>
    internal static void hideSelectionOutlines(FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, Unit unitVar)
    {
      // Only the visible subject of each StrokeProperties changes. The corner subjects keep their
      // points, and updateSelectionRectangle shows the outline again by setting them and visible.
      foreach (var rectangle in selectionRectangles)
      {
        rectangle.Item1.visible.OnNext(false);
      }
    }

    /// <summary>
    /// Cancels the capture at most once per drag: nothing happens while a drag is in progress or
    /// once closing is set, which the next drag's start clears.
    /// </summary>
    internal static void cancelOnce(FSharpFunc<Unit, Unit> cancel, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<bool> dragInProgress, FSharpRef<bool> closing, Unit unitVar)
    {
      // Both flags must be false. dragInProgress stays set from the first drag move until shortly
      // after the drag ends, so the mouse-up that finishes a drag does not reach cancel.
      if (!dragInProgress.contents && !closing.contents)
      {
        // Set before cancel runs. Any later mouse-up, stylus-up, toolbar click or Cancel click
        // then finds closing set and returns without calling cancel again.
        closing.contents = true;
        // The outlines are hidden before cancel is invoked, so they are gone whatever cancel does
        // next.
        hideSelectionOutlines(selectionRectangles, null);
        cancel.Invoke(null);
      }
    }

    /// <summary>
    /// Floors a UI point onto the pixel grid. At scale 1.5, 10.5 becomes floor(15.75)/1.5 = 10.
    /// </summary>
    internal static Point floorToPixelGrid(double scale, Point point)
    {
      // Negative values floor away from zero: at scale 2, -0.2 becomes floor(-0.4)/2 = -0.5.
      return new Point(Math.Floor(point.X * scale) / scale, Math.Floor(point.Y * scale) / scale);
    }

    /// <summary>
    /// Builds one 30 by 30 button, placed by its left margin inside the 90-wide strip. Save, Copy
    /// and Cancel use lefts 0, 30 and 60, so the three fill the strip exactly. The returned grid
    /// holds a fill image layer and a stroke image layer. Both subscriptions go to addToDispList,
    /// so they end together with the surface.
    /// </summary>
    private static Content<Keys, NativeBitmapImage> captureButton<Keys, NativeBitmapImage>(
      string name,
      FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>> fillImage,
      FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>> strokeImage,
      BehaviorSubject<CrossPlatformUI.Color> accentColor,
      IObservable<Tuple<string, FSharpOption<string>>> tooltip,
      double left,
      FSharpFunc<CrossPlatformUI.MouseArgs, Unit> clicked,
      FSharpFunc<IDisposable, Unit> addToDispList)
    {
      var buttonContainer = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
      buttonContainer.name.OnNext(FSharpOption<string>.Some(name));
      buttonContainer.width.OnNext(FSharpOption<double>.Some(30.0));
      buttonContainer.height.OnNext(FSharpOption<double>.Some(30.0));
      buttonContainer.horizontalAlignment.OnNext(HorizontalAlignment.Left);
      buttonContainer.verticalAlignment.OnNext(VerticalAlignment.Top);
      buttonContainer.margin.OnNext(new Tuple<double, double, double, double>(left, 0, 0, 0));
      buttonContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(Colors.transparent));
      buttonContainer.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
      // The same tooltip observable feeds both the tooltip text and the element built from it, so
      // both follow language changes.
      buttonContainer.tooltip.OnNext(FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Keys, NativeBitmapImage>>>.Some(
        new Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Keys, NativeBitmapImage>>(tooltip, EpicPenUIImplementationUtils.createTooltipElement<Keys, NativeBitmapImage>(tooltip))));
      // Both image subjects start empty. They get their first images when
      // UIElementToButtonsStateObv emits a state into ButtonStateImages.
      var fill = new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null);
      var stroke = new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null);
      var children = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
      // The fill layer is added first and the stroke layer second. Each layer reads its own
      // subject.
      CrossPlatformUI.addChild(children, Content<Keys, NativeBitmapImage>.NewImage(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>(), fill));
      CrossPlatformUI.addChild(children, Content<Keys, NativeBitmapImage>.NewImage(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>(), stroke));
      // A white button on a dark stroke, filled with the accent colour under the mouse and dark
      // while pressed.
      var accent = accentColor.Value;
      // The accent colour is read once, above, so a later accentColor change does not recolour
      // buttons that already exist. All six images are built here, up front. ButtonStateImages
      // only chooses which of them the two subjects hold.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
        new CaptureSurface.ButtonStateImages<NativeBitmapImage>(
          fillImage.Invoke(Colors.white), fillImage.Invoke(accent), fillImage.Invoke(Colors.darkGray),
          strokeImage.Invoke(Colors.darkGray), strokeImage.Invoke(Colors.white), strokeImage.Invoke(Colors.white),
          fill, stroke),
        UIUtils.UIElementToButtonsStateObv(buttonContainer)));
      // The click action runs on mouse-up over the container, not on mouse-down.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(clicked, buttonContainer.mouseUp));
      return Content<Keys, NativeBitmapImage>.NewGrid(buttonContainer, children);
    }

    /// <summary>
    /// The screenshot surface: while a capture mode is on, the screen is dimmed and a drag marks
    /// out the region, outlined, with its size in pixels beside it. At the end of the drag the
    /// Save, Copy and Cancel buttons slide in next to the region; Save and Copy hand the region in
    /// screen pixels to release (with true for Copy), and Cancel, a click outside the region or a
    /// click on the toolbar calls cancel.
    /// </summary>
    public static Content<Keys, NativeBitmapImage> initialiseCaptureSurface<Keys, NativeBitmapImage>(
      BehaviorSubject<ViewModel.BrushMode> brushMode,
      BehaviorSubject<bool> screenshotOfRegion,
      FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release,
      FSharpFunc<Unit, Unit> cancel,
      BehaviorSubject<ViewModel.Lang> lang,
      IObservable<Unit> toolbarClicked,
      Window<Keys> window,
      Container<Keys, NativeBitmapImage> windowContainer,
      FSharpFunc<Window<Keys>, Tuple<MelriTra.InkWindow.CutoutController, Container<Keys, NativeBitmapImage>, Content<Keys, NativeBitmapImage>>> createNativeCutout,
      Images.ImageLibrary<NativeBitmapImage> images,
      BehaviorSubject<CrossPlatformUI.Color> accentColor,
      ViewModel.OSType osType,
      FSharpFunc<IDisposable, Unit> addToDispList,
      bool testMode,
      FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger)
    {
      // Every element below is registered here by name. The lookups that follow throw
      // KeyNotFoundException for a name that was never registered, and registering a name twice
      // keeps only the latest content.
      var contents = new Dictionary<string, Content<Keys, NativeBitmapImage>>();
      // Besides storing the content, named writes the name onto its container, so the element
      // carries the same name in the UI tree.
      Func<string, Content<Keys, NativeBitmapImage>, Content<Keys, NativeBitmapImage>> named = (name, content) =>
      {
        CrossPlatformUI.getContentContainer(content).name.OnNext(FSharpOption<string>.Some(name));
        contents[name] = content;
        return content;
      };
      Func<string, Content<Keys, NativeBitmapImage>> newGrid = name =>
        named(name, Content<Keys, NativeBitmapImage>.NewGrid(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>(), new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>())));
      // The wiring below reaches elements only through these three lookups, so each name string
      // used with them must match one given to named or newGrid.
      var captureSurfaceGetContent = FSharpFunc<string, Content<Keys, NativeBitmapImage>>.FromConverter(name => contents[name]);
      var captureSurfaceGetContainer = FSharpFunc<string, Container<Keys, NativeBitmapImage>>.FromConverter(name => CrossPlatformUI.getContentContainer(contents[name]));
      // A Canvas yields its children from the Canvas case and anything else is cast to Grid.
      // Asking for the children of a text block therefore throws InvalidCastException.
      var captureSurfaceGetChildren = FSharpFunc<string, BehaviorSubject<Content<Keys, NativeBitmapImage>[]>>.FromConverter(name =>
        contents[name].IsCanvas ? ((Content<Keys, NativeBitmapImage>.Canvas)contents[name]).Item2 : ((Content<Keys, NativeBitmapImage>.Grid)contents[name]).Item2);

      // The nesting built further down is this. captureSurface holds the cutout element and
      // captureGrid. captureGrid holds captureGridInner (capturePath and captureCanvas),
      // captureDragGrid and captureButtonsGrid. captureButtonsGrid holds the reveal grid with the
      // three buttons, plus the two size labels.
      var captureSurface = newGrid("captureSurface");
      var captureGrid = newGrid("captureGrid");
      var captureGridInner = newGrid("captureGridInner");
      var capturePath = newGrid("capturePath");
      var captureCanvas = named("captureCanvas", Content<Keys, NativeBitmapImage>.NewCanvas(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>(), new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>())));
      var captureDragGrid = newGrid("captureDragGrid");
      var captureButtonsGrid = newGrid("captureButtonsGrid");
      var captureButtonsRevealGrid = newGrid("captureButtonsRevealGrid");
      var dimensionsTop = named("captureDimensionsTopTextBlock", Content<Keys, NativeBitmapImage>.NewTextBlock(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>(), CrossPlatformUI.createNewTextBlock()));
      var dimensionsBottom = named("captureDimensionsBottomTextBlock", Content<Keys, NativeBitmapImage>.NewTextBlock(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>(), CrossPlatformUI.createNewTextBlock()));
      var getTextBlock = new CaptureSurface.CaptureTextBlockGetter<Keys, NativeBitmapImage>(captureSurfaceGetContent);

      var captureSurfaceContainer = captureSurfaceGetContainer.Invoke("captureSurface");
      // Hidden until SurfaceVisibilityHandler sees a visible window together with a screenshot
      // brush mode.
      captureSurfaceContainer.visible.OnNext(false);
      var captureDragGridContainer = captureSurfaceGetContainer.Invoke("captureDragGrid");
      captureDragGridContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(Colors.transparent));
      var captureButtonsGridContainer = captureSurfaceGetContainer.Invoke("captureButtonsGrid");
      // 90 by 30 is exactly three 30-wide buttons side by side. updateDrag subtracts 90 from the
      // rect's right edge to right-align the strip, and it reads this height of 30 to place the
      // strip above or inside the rect.
      captureButtonsGridContainer.width.OnNext(FSharpOption<double>.Some(90.0));
      captureButtonsGridContainer.height.OnNext(FSharpOption<double>.Some(30.0));
      captureButtonsGridContainer.horizontalAlignment.OnNext(HorizontalAlignment.Left);
      captureButtonsGridContainer.verticalAlignment.OnNext(VerticalAlignment.Top);
      // With clipping on, the reveal grid that updateDrag offsets by 46 lies outside these 30
      // units, and showCaptureButtons animates it in from that offset.
      captureButtonsGridContainer.clipToBounds.OnNext(true);
      // Shown by updateDrag on each drag move. ScreenshotModeHandler hides it again when a region
      // capture starts.
      captureButtonsGridContainer.visible.OnNext(false);
      var captureButtonsRevealGridContainer = captureSurfaceGetContainer.Invoke("captureButtonsRevealGrid");
      foreach (var label in new[] { "captureDimensionsTopTextBlock", "captureDimensionsBottomTextBlock" })
      {
        var labelContainer = captureSurfaceGetContainer.Invoke(label);
        // The labels ignore hit testing, so they don't take clicks inside the strip.
        labelContainer.hitTestVisible.OnNext(false);
        labelContainer.verticalAlignment.OnNext(VerticalAlignment.Top);
        // The top label sits at 0 and the bottom one 16 below it, inside the strip. updateDrag
        // writes the same width and height text into both and sets their alignment.
        labelContainer.margin.OnNext(new Tuple<double, double, double, double>(0, label.Contains("Top") ? 0 : 16, 0, 0));
        getTextBlock.Invoke(label).color.OnNext(Colors.white);
      }

      // The platform's dimming mask with the region cut out of it.
      var cutout = createNativeCutout.Invoke(window);
      // Item1 controls the hole (inner rect and colour). Item2 is the container that is sized,
      // shown and clicked. Item3 is the element added to captureSurface further down.
      var cutoutController = cutout.Item1;
      var cutoutContainer = cutout.Item2;
      cutoutController.color.OnNext(new CrossPlatformUI.Color(0x80, 0, 0, 0));
      // Stays hidden until updateDrag first shows it.
      cutoutContainer.visible.OnNext(false);
      // Disposing the list therefore also calls the controller's Dispose function.
      addToDispList.Invoke(new CaptureSurface.CutoutControllerDisposable { cutoutController = cutoutController });

      // Two outlines around the region: a white one just outside it and a black one just inside.
      var selectionRectangles = ListModule.OfArray(new[] { false, true }.Select(shouldExpand =>
      {
        // Runs once for false and once for true, in that order. Each entry becomes (stroke, (p1,
        // p2), shouldExpand), and updateDrag maps false to expand 0 and true to expand -1.
        var stroke = CrossPlatformUI.createStrokeProperties();
        stroke.visible.OnNext(false);
        stroke.color.OnNext(shouldExpand ? Colors.black : Colors.white);
        // Both points start at zeroPoint and get real values only from updateSelectionRectangle.
        var p1 = new BehaviorSubject<Point>(CrossPlatformUI.zeroPoint);
        var p2 = new BehaviorSubject<Point>(CrossPlatformUI.zeroPoint);
        CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureCanvas"), Content<Keys, NativeBitmapImage>.NewContentShape(
          Shape.NewRectangle(stroke, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(p1, p2)),
          new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
        return new Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>(stroke, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(p1, p2), shouldExpand);
      }).ToArray());

      // Drag events pass DragEnabledFilter only while this is true. ScreenshotModeHandler sets it
      // when region capture is entered, and showCaptureButtons clears it.
      var rectDragable = new BehaviorSubject<bool>(false);
      // Holds the last pixel rect stored by showCaptureButtons, or None. ReleaseCapture reads it
      // when Save or Copy finally runs.
      var currentRect = new FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>>(null);
      // True from the first drag move, set in updateDrag, until ClearDragInProgress runs on the
      // window dispatch after that drag ends.
      var dragInProgress = new FSharpRef<bool>(false);
      // Set by cancelOnce and cleared at the start of each drag, so cancel fires at most once
      // between two drags.
      var closing = new FSharpRef<bool>(false);

      // Save releases with clipboard false and Copy with clipboard true. Both log a trace event
      // first and share currentRect with the drag handlers.
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureButtonsRevealGrid"), CaptureSurface.captureButton<Keys, NativeBitmapImage>("captureSaveButton",
        new CaptureSurface.FolderFillImage<NativeBitmapImage>(images), new CaptureSurface.FolderStrokeImage<NativeBitmapImage>(images), accentColor,
        localizedWithHotKey(lang, UIStrings.Strings.screenshot_save, ""), 0.0,
        new CaptureSurface.SaveClickHandler<Keys>(release, window, logger, selectionRectangles, currentRect), addToDispList));
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureButtonsRevealGrid"), CaptureSurface.captureButton<Keys, NativeBitmapImage>("captureCopyButton",
        new CaptureSurface.ClipboardFillImage<NativeBitmapImage>(images), new CaptureSurface.ClipboardStrokeImage<NativeBitmapImage>(images), accentColor,
        localizedWithHotKey(lang, UIStrings.Strings.screenshot_copytoclipboard, ""), 30.0,
        new CaptureSurface.CopyClickHandler<Keys>(release, window, logger, selectionRectangles, currentRect), addToDispList));
      // Cancel goes through cancelOnce with the same flags as the cutout and toolbar paths, so the
      // button can't cancel mid-drag or twice.
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureButtonsRevealGrid"), CaptureSurface.captureButton<Keys, NativeBitmapImage>("captureCancelButton",
        new CaptureSurface.CloseFillImage<NativeBitmapImage>(images), new CaptureSurface.CloseStrokeImage<NativeBitmapImage>(images), accentColor,
        localizedWithHotKey(lang, UIStrings.Strings.screenshot_cancel, ""), 60.0,
        new CaptureSurface.CancelClickHandler(cancel, selectionRectangles, dragInProgress, closing), addToDispList));

      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureButtonsGrid"), captureButtonsRevealGrid);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureButtonsGrid"), dimensionsTop);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureButtonsGrid"), dimensionsBottom);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureGridInner"), capturePath);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureGridInner"), captureCanvas);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureGrid"), captureGridInner);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureGrid"), captureDragGrid);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureGrid"), captureButtonsGrid);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureSurface"), cutout.Item3);
      CrossPlatformUI.addChild(captureSurfaceGetChildren.Invoke("captureSurface"), captureGrid);

      if (testMode)
      {
        // Guide lines one device pixel apart, to check the outlines land on whole pixels.
        foreach (var i in ListModule.Initialize(10, CaptureSurface.IntIdentity.Instance))
        {
          new CaptureSurface.TestLineAdder<Keys, NativeBitmapImage>(window, captureSurfaceGetChildren).Invoke(i);
        }
      }

      // The surface size follows the window container. combineLatest waits until both height and
      // width have a value (choose drops None values), and after that every change resizes all
      // seven containers together.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
        new CaptureSurface.SurfaceSizeHandler<Keys, NativeBitmapImage>(cutoutContainer, captureSurfaceContainer, captureSurfaceGetContainer.Invoke("captureGrid"), captureSurfaceGetContainer.Invoke("captureGridInner"), captureSurfaceGetContainer.Invoke("capturePath"), captureDragGridContainer, captureSurfaceGetContainer.Invoke("captureCanvas")),
        FSharp.Control.Reactive.ObservableModule.combineLatest(
          FSharp.Control.Reactive.ObservableModule.choose(CaptureSurface.OptionIdentity.Instance, windowContainer.height),
          FSharp.Control.Reactive.ObservableModule.choose(CaptureSurface.OptionIdentity2.Instance, windowContainer.width))));
      // Outline thickness follows uiScale as 1/scale UI units: 0.5 at scale 2, which is one pixel
      // once scaled.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(new CaptureSurface.SelectionThicknessHandler(selectionRectangles), window.uiScale));
      // Visibility needs both a visible window container and a Screenshot or ScreenshotOfRegion
      // brush mode. A change in either source re-evaluates it.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new CaptureSurface.SurfaceVisibilityHandler<Keys, NativeBitmapImage>(captureSurfaceContainer),
        FSharp.Control.Reactive.ObservableModule.combineLatest(windowContainer.visible, brushMode)));
      // Because of distinctUntilChanged, ScreenshotModeHandler runs only when the brush mode
      // crosses into or out of the capture modes, not on every brushMode emission. A rectDragable
      // cleared by showCaptureButtons therefore stays cleared until capture mode is left and
      // entered again.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
        new CaptureSurface.ScreenshotModeHandler<Keys, NativeBitmapImage>(screenshotOfRegion, window, cutoutController, captureSurfaceContainer, captureDragGridContainer, captureButtonsGridContainer, captureButtonsRevealGridContainer, selectionRectangles, rectDragable, currentRect),
        FSharp.Control.Reactive.ObservableModule.distinctUntilChanged(FSharp.Control.Reactive.ObservableModule.map(CaptureSurface.IsCaptureBrushMode.Instance, brushMode))));

      // Raw drags on captureDragGrid are filtered by rectDragable first and only then snapped to
      // the pixel grid. Events arriving while dragging is off never reach DragHandler.
      var drags = FSharp.Control.Reactive.ObservableModule.map(
        new CaptureSurface.ScaleDragPoints<Keys>(window),
        FSharp.Control.Reactive.ObservableModule.filter(
          new CaptureSurface.DragEnabledFilter(rectDragable),
          MelriTra.MouseUtils.getDragObservableCrossPlatform(captureDragGridContainer, new BehaviorSubject<bool>(false), new BehaviorSubject<bool>(false), osType.IsWindows)));
      // DragHandler receives every start, move and end of an accepted drag. With cancelOnce, it is
      // the only code that changes dragInProgress and closing.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
        new CaptureSurface.DragHandler<Keys, NativeBitmapImage>(cancel, window, cutoutController, cutoutContainer, captureSurfaceContainer, captureDragGridContainer, captureButtonsGridContainer, captureButtonsRevealGridContainer, getTextBlock.Invoke("captureDimensionsTopTextBlock"), getTextBlock.Invoke("captureDimensionsBottomTextBlock"), selectionRectangles, rectDragable, currentRect, dragInProgress, closing),
        drags));

      // A click on the dimmed screen outside the region, or on the toolbar, cancels the capture;
      // the end of a drag is not taken for such a click.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
        new CaptureSurface.CancelClickHandler2(cancel, selectionRectangles, dragInProgress, closing),
        cutoutContainer.mouseUp));
      // Same guard as the mouse-up path, for a stylus lifting on the cutout.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
        new CaptureSurface.CancelClickHandler3(cancel, selectionRectangles, dragInProgress, closing),
        cutoutContainer.stylusUp));
      // Toolbar clicks count only while the surface is visible, so they cancel nothing when no
      // capture is on screen.
      addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
        FSharpFunc<Unit, Unit>.FromConverter(_ =>
        {
          if (captureSurfaceContainer.visible.Value)
          {
            cancelOnce(cancel, selectionRectangles, dragInProgress, closing, null);
          }
          return null;
        }),
        toolbarClicked));

      return captureSurface;
    }

    /// <summary>
    /// Runs DelayedRelease on a newly started Task, so the click handler returns at once. About 100
    /// ms later, ReleaseCapture reaches the window through its dispatch.
    /// </summary>
    internal static void releaseAfterDelay<Keys>(Window<Keys> window, FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect, bool clipboard)
    {
      new global::System.Threading.Tasks.Task(new global::System.Action(new CaptureSurface.DelayedRelease<Keys>(window, release, selectionRectangles, currentRect, clipboard).Invoke)).Start();
    }

    /// <summary>
    /// Returns the scaling as a function value. pointsToCaptureRect applies it with the current
    /// uiScale.
    /// </summary>
    internal static FSharpFunc<CaptureSurface.FRect, CaptureSurface.FRect> scaleRect(double scale)
    {
      return new CaptureSurface.ScaleRectFunc(scale);
    }

    /// <summary>
    /// pointsToCaptureRect calls this with -1, which moves x and y in by 1 and takes 2 off width
    /// and height.
    /// </summary>
    internal static FSharpFunc<CaptureSurface.FRect, CaptureSurface.FRect> expandRect(double amount)
    {
      return new CaptureSurface.ExpandRectFunc(amount);
    }

    /// <summary>
    /// Turns two drag points in UI units into a whole-pixel rect. The steps are: rectBetween, times
    /// uiScale, 1/scale added to width and height, shrunk by 1 per side, then truncated. At scale
    /// 1, (10,10) and (110,60) give (10,10,100,50), then (10,10,101,51), then (11,11,99,49). The
    /// result is None when the final width or height is below 1.
    /// </summary>
    internal static FSharpOption<MelriTra.InkWindow.Rect> pointsToCaptureRect<Keys>(Window<Keys> window, Tuple<Point, Point> points)
    {
      // uiScale is read fresh on each call, so a scale change between a drag move and the drag end
      // changes the result.
      double scale = window.uiScale.Value;
      var matchValue = points;
      var end = matchValue.Item2;
      var start = matchValue.Item1;
      FSharpFunc<Point, Point> topres = window.windowSpaceToScreenSpace.Value;
      Point screenStart = topres.Invoke(start);
      Point screenEnd = topres.Invoke(end);
      FRect afterFlip;
      FRect trueCaptureRect = CaptureSurface.rectBetween(points.Item1, points.Item2);
      afterFlip = scaleRect(window.uiScale.Value).Invoke(trueCaptureRect);
      // Adding 1/scale gives a zero-size drag a width and height of 1 before the shrink. At scale
      // 2, a 1.5-unit span becomes 3 + 0.5 = 3.5.
      FRect transformedCaptureRect = new FRect(afterFlip.xValue, afterFlip.yValue, afterFlip.widthValue + 1.0 / scale, afterFlip.heightValue + 1.0 / scale);
      FSharpFunc<double, FSharpFunc<double, string>> format = PrintfModule.PrintFormatToStringThen(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<double, FSharpFunc<double, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<double, double>>("pointsToCaptureRect: x: %f, width: %f"));
      string captureRectText = FSharpFunc<double, double>.InvokeFast<string>(new CaptureSurface.TwoDoubleFormatter(format), transformedCaptureRect.xValue, transformedCaptureRect.widthValue);
      // The result is shrunk by 1 on every side and then passed to toPixelRect. A region narrower or
      // shorter than 1 after this is treated as no region at all.
      MelriTra.InkWindow.Rect captureRect = CaptureSurface.toPixelRect(CaptureSurface.expandRect(-1.0).Invoke(transformedCaptureRect));
      // At scale 1 a click without movement gives 0 + 1 - 2 = -1, and a 1-unit drag gives 0. A
      // drag has to span at least 2 units (2 + 1 - 2 = 1) to count.
      if ((captureRect.width < 1) || (captureRect.height < 1))
      {
        return null;
      }

      return FSharpOption<MelriTra.InkWindow.Rect>.Some(captureRect);
    }

    /// <summary>
    /// This stores the final capture rectangle, animates the button strip into view and locks
    /// further dragging. When rect is None, it only locks further dragging.
    /// </summary>
    internal static void showCaptureButtons<Keys, NativeBitmapImage>(Window<Keys> window, Container<Keys, NativeBitmapImage> captureButtonsRevealGrid, BehaviorSubject<bool> rectDragable, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect, FSharpOption<Tuple<Point, Point>> rect, bool shouldShowButtonsInsideRect)
    {
      // Only DragHandler passes Some, at drag end, after checking that pointsToCaptureRect yields
      // a rect. ScreenshotModeHandler passes None.
      if (rect != null)
      {
        FSharpOption<FSharpOption<MelriTra.InkWindow.Rect>> matchValue;
        if (rect != null)
        {
          var points = rect.Value;
          // pointsToCaptureRect runs again here with the current uiScale, and its result, even
          // None, is what currentRect will hold.
          matchValue = FSharpOption<FSharpOption<MelriTra.InkWindow.Rect>>.Some(CaptureSurface.pointsToCaptureRect<Keys>(window, points));
        }
        else
        {
          matchValue = null;
        }

        FSharpOption<FSharpOption<MelriTra.InkWindow.Rect>> finalRect = matchValue;
        if (finalRect != null)
        {
          // Overwritten on each completed drag, so Save and Copy use the latest region.
          currentRect.contents = finalRect.Value;
        }

        if (rect != null)
        {
          var start = rect.Value.Item1;
          var end = rect.Value.Item2;
          // True for a downward drag with the buttons outside the rect and for an upward drag with
          // the buttons inside it. In both cases updateDrag left the reveal grid at an offset of
          // -46.
          if ((start.Y < end.Y) == !shouldShowButtonsInsideRect)
          {
            // Animates Top from -(30+16) = -46 to -16 over 200 ms with AnimationEase.Expodential
            // 7. The start value equals the offset updateDrag gave the reveal grid.
            captureButtonsRevealGrid.animate.OnNext(FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(captureButtonsRevealGrid, AnimationType.Top, FSharpOption<double>.Some(-(((double)30) + 16)), -((double)16), null, TimeSpan.FromMilliseconds((double)200), AnimationEase.NewExpodential((double)7), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
          }
          else
          {
            // The mirror case: from +46 to +16, matching the positive offset updateDrag gives for
            // a downward drag inside or an upward drag outside.
            captureButtonsRevealGrid.animate.OnNext(FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(captureButtonsRevealGrid, AnimationType.Top, FSharpOption<double>.Some(((double)30) + 16), ((double)16), null, TimeSpan.FromMilliseconds((double)200), AnimationEase.NewExpodential((double)7), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
          }
        }

        // Locking dragging here keeps a second drag from replacing the region once the buttons are
        // up. Only ScreenshotModeHandler turns it back on.
        rectDragable.OnNext(false);
        return;
      }

      // With rect None, no rectangle is stored and no animation runs, but dragging is still
      // switched off.
      rectDragable.OnNext(false);
    }

    /// <summary>
    /// Sets one outline from a pixel rect. p1 gets the top-left corner and p2 gets width and height
    /// values, both divided by uiScale to return to UI units. At scale 1 with rect (11,11,99,49),
    /// expand 0 gives (10,10) and (101,51), and expand -1 gives (11,11) and (99,49). captureRect
    /// must be Some, as updateDrag ensures before calling.
    /// </summary>
    internal static void updateSelectionRectangle<Keys>(Window<Keys> window, FSharpOption<MelriTra.InkWindow.Rect> captureRect, StrokeProperties s, BehaviorSubject<Point> p2, BehaviorSubject<Point> p1, int expand, Unit unitVar)
    {
      FSharpOption<MelriTra.InkWindow.Rect> matchValue = captureRect;
      MelriTra.InkWindow.Rect value = matchValue.Value;
      Point start;
      // The extra -1 puts the outline one pixel outside the rect when expand is 0. An expand of -1
      // cancels it.
      start = new Point((((double)((value.x - expand) - 1)) / window.uiScale.Value), (((double)((value.y - expand) - 1)) / window.uiScale.Value));
      Point end;
      // The +2 adds one pixel on each side, matching the -1 shift of the start point.
      end = new Point((((double)((value.width + (expand * 2)) + 2)) / window.uiScale.Value), (((double)((value.height + (expand * 2)) + 2)) / window.uiScale.Value));
      FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> inputFormat = PrintfModule.PrintFormatToStringThen(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<int, int, int, int>>("input rect: x,y: (%i, %i), width, height: (%i, %i)"));
      string traceText = FSharpFunc<int, int>.InvokeFast<int, int, string>(new CaptureSurface.FourIntFormatter(inputFormat), value.x, value.y, value.width, value.height);
      FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> selectionFormat = PrintfModule.PrintFormatToStringThen(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<double, double, double, double>>("selectionRect: x,y: (%f, %f), width, height: (%f, %f)"));
      traceText = FSharpFunc<double, double>.InvokeFast<double, double, string>(new CaptureSurface.FourDoubleFormatter(selectionFormat), start.X, start.Y, end.X, end.Y);
      // The points are set before visible, so the outline appears at its new place rather than at
      // the old one.
      p1.OnNext(start);
      p2.OnNext(end);
      s.visible.OnNext(true);
      return;
    }

    /// <summary>
    /// Handles each drag move. It marks the drag as in progress, updates both outlines and the
    /// cutout hole from captureRect, places the button strip and reveal grid beside rect, and
    /// writes the size labels. rect is the pointer span in UI units. captureRect is the pixel rect,
    /// or None for a drag too small; then the outlines hide and the labels clear.
    /// </summary>
    internal static void updateDrag<Keys, NativeBitmapImage>(Window<Keys> window, MelriTra.InkWindow.CutoutController cutoutController, Container<Keys, NativeBitmapImage> cutoutContainer, Container<Keys, NativeBitmapImage> captureButtonsGrid, Container<Keys, NativeBitmapImage> captureButtonsRevealGrid, TextBlock captureDimensionsTopTextBlock, TextBlock captureDimensionsBottomTextBlock, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<bool> dragInProgress, Point startPoint, Point dragPoint, CaptureSurface.FRect rect, FSharpOption<MelriTra.InkWindow.Rect> captureRect, bool showInsideRect, Unit unitVar)
    {
      // Set on every move. Only ClearDragInProgress, scheduled at drag end, resets it.
      dragInProgress.contents = true;
      FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> toprect = selectionRectangles;
      // TailOrNull is null only on the empty end node, so the loop visits each entry of
      // selectionRectangles exactly once.
      FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> rectidxs = toprect.TailOrNull;
      while (rectidxs != null)
      {
        Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool> matchValue = toprect.HeadOrDefault;
        StrokeProperties s = matchValue.Item1;
        var matchValue1 = matchValue.Item2;
        var p1 = matchValue1.Item1;
        var p2 = matchValue1.Item2;
        var shouldExpand = matchValue.Item3;
        if (captureRect != null)
        {
          // shouldExpand true gives expand -1 for the black outline. False gives 0 for the white
          // one.
          updateSelectionRectangle<Keys>(window, captureRect, s, p2, p1, shouldExpand ? (-1) : (0), null);
        }
        else
        {
          // A drag too small for a rect hides the outlines instead of leaving them at their last
          // position.
          s.visible.OnNext(false);
        }

        toprect = rectidxs;
        rectidxs = toprect.TailOrNull;
      }

      if (captureRect != null)
      {
        FSharpOption<MelriTra.InkWindow.Rect> matchValue0 = captureRect;
        MelriTra.InkWindow.Rect cutoutRect = matchValue0.Value;
        // The hole uses the pixel rect divided by uiScale, without the outline offsets: at scale
        // 2, x 22 becomes 11. When captureRect is None, the hole keeps its previous values.
        cutoutController.innerRectX.OnNext(((double)cutoutRect.x) / window.uiScale.Value);
        cutoutController.innerRectY.OnNext(((double)cutoutRect.y) / window.uiScale.Value);
        cutoutController.innerRectWidth.OnNext(((double)cutoutRect.width) / window.uiScale.Value);
        cutoutController.innerRectHeight.OnNext(((double)cutoutRect.height) / window.uiScale.Value);
      }

      // Shown on every move, so the dimming appears with the first move of a drag.
      cutoutContainer.visible.OnNext(true);
      // A rightward drag puts the 90-wide strip's right edge on the rect's right edge and
      // right-aligns the labels. Otherwise both go to the rect's left edge. Example: rect x 100
      // and width 300 give a left margin of 310.
      if (startPoint.X < dragPoint.X)
      {
        captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(rect.xValue + rect.widthValue - ((double)90), 0, 0, 0));
        captureDimensionsTopTextBlock.textAlignment.OnNext(TextAlignment.Right);
        captureDimensionsBottomTextBlock.textAlignment.OnNext(TextAlignment.Right);
      }
      else
      {
        captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(rect.xValue, 0, 0, 0));
        captureDimensionsTopTextBlock.textAlignment.OnNext(TextAlignment.Left);
        captureDimensionsBottomTextBlock.textAlignment.OnNext(TextAlignment.Left);
      }

      captureButtonsRevealGrid.margin.OnNext(new Tuple<double, double, double, double>((double)0, 0, 0, 0));
      // A downward drag puts the strip at the rect's bottom edge and an upward drag at its top
      // edge. showInsideRect moves it 30 units, the strip height, to the inner side and flips the
      // sign of the 46-unit reveal offset.
      if (startPoint.Y < dragPoint.Y)
      {
        // The reveal offset is +46 inside and -46 outside. showCaptureButtons later animates from
        // these same values.
        captureButtonsRevealGrid.margin.OnNext(new Tuple<double, double, double, double>((double)0, (((((double)30) + 16) * (showInsideRect ? ((double)1) : (-((double)1))))), 0, 0));
        Tuple<double, double, double, double> oldMargin = captureButtonsGrid.margin.Value;
        var oldLeft = oldMargin.Item1;
        // Example: rect y 100 and height 200 give top 300 outside, and 300 - 30 = 270 inside. The
        // strip's height must hold a value; setup gives it 30.
        captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(oldLeft, ((rect.yValue + rect.heightValue) + (showInsideRect ? (-captureButtonsGrid.height.Value.Value) : 0.0)), 0, 0));
      }
      else
      {
        captureButtonsRevealGrid.margin.OnNext(new Tuple<double, double, double, double>((double)0, (((((double)30) + 16) * (showInsideRect ? (-((double)1)) : ((double)1)))), 0, 0));
        Tuple<double, double, double, double> oldMargin = captureButtonsGrid.margin.Value;
        var oldLeft = oldMargin.Item1;
        // Example: rect y 100 gives top 100 inside, and 100 - 30 = 70 outside, just above the
        // rect.
        captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(oldLeft, (rect.yValue + (showInsideRect ? 0.0 : (-captureButtonsGrid.height.Value.Value))), 0, 0));
      }

      captureButtonsGrid.visible.OnNext(true);
      if (captureRect != null)
      {
        FSharpOption<MelriTra.InkWindow.Rect> matchValue2 = captureRect;
        MelriTra.InkWindow.Rect cutoutRect = matchValue2.Value;
        // Both labels show the pixel width and height as "w, h", for example "99, 49" for the rect
        // traced in pointsToCaptureRect.
        FSharpFunc<int, FSharpFunc<int, string>> topFormat = PrintfModule.PrintFormatToStringThen(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<int, FSharpFunc<int, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<int, int>>("%i, %i"));
        captureDimensionsTopTextBlock.text.OnNext(FSharpFunc<int, int>.InvokeFast<string>(new CaptureSurface.TopDimensionsFormatter(topFormat), cutoutRect.width, cutoutRect.height));
        FSharpFunc<int, FSharpFunc<int, string>> bottomFormat = PrintfModule.PrintFormatToStringThen(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<int, FSharpFunc<int, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<int, int>>("%i, %i"));
        captureDimensionsBottomTextBlock.text.OnNext(FSharpFunc<int, int>.InvokeFast<string>(new CaptureSurface.BottomDimensionsFormatter(bottomFormat), cutoutRect.width, cutoutRect.height));
        return;
      }

      // With no rect the labels are emptied, so no stale size stays on screen.
      captureDimensionsTopTextBlock.text.OnNext("");
      captureDimensionsBottomTextBlock.text.OnNext("");
      return;
    }

    /// <summary>
    /// An immutable rectangle of doubles. It serves for UI-unit spans from rectBetween and for
    /// their scaled pixel versions before truncation to MelriTra.InkWindow.Rect. Ordering and
    /// equality go through x, y, width and height in that order.
    /// </summary>
    [global::System.Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FRect : IEquatable<CaptureSurface.FRect>, global::System.Collections.IStructuralEquatable, global::System.IComparable<CaptureSurface.FRect>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
      /// <summary>
      /// The internal backing fields are read directly by the helpers in CaptureSurface. The public
      /// properties only return them.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal double xValue;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public double x
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.xValue;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal double yValue;

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public double y
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.yValue;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal double widthValue;

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public double width
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.widthValue;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal double heightValue;

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public double height
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.heightValue;
        }
      }

      /// <summary>
      /// Nothing is checked. A negative width or height is stored as given, which ExpandRectFunc
      /// with a negative amount can produce, for example width 0 shrunk by 1 becoming -2.
      /// </summary>
      public FRect(double x, double y, double width, double height)
      {
        this.xValue = x;
        this.yValue = y;
        this.widthValue = width;
        this.heightValue = height;
      }

      public override string ToString()
      {
        // Uses F#'s structured %+A format on the record itself.
        return PrintFormatToString(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<CaptureSurface.FRect, string>, Unit, string, string, CaptureSurface.FRect>("%+A")).Invoke(this);
      }

      /// <summary>
      /// A null rect sorts before any non-null one, and two nulls compare equal. Otherwise x
      /// decides and ties go to compareAfterX.
      /// </summary>
      public int CompareTo(CaptureSurface.FRect obj)
      {
        if ((object)this != null)
        {
          if ((object)obj != null)
          {
            int num;
            global::System.Collections.IComparer comparer = LanguagePrimitives.GenericComparer;
            double x = this.xValue;
            double x2 = obj.xValue;
            int num2;
            // The <, > and == tests settle ordinary numbers. Only when none of them holds, as when
            // either x is NaN, does the generic comparison decide.
            if (x < x2)
            {
              num2 = -1;
            }
            else if (x > x2)
            {
              num2 = 1;
            }
            else if (x == x2)
            {
              num2 = 0;
            }
            else
            {
              num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comparer, x, x2);
            }
            num = num2;
            if (num < 0)
            {
              return num;
            }
            else if (num > 0)
            {
              return num;
            }
            else
            {
              // The x values are equal here, so compareAfterX compares the remaining fields.
              return CaptureSurface.compareAfterX(this, obj, null);
            }
          }
          else
          {
            return 1;
          }
        }
        else if ((object)obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int CompareTo(object obj)
      {
        // A non-FRect argument throws InvalidCastException. A null argument casts to a null FRect
        // and compares as null.
        return this.CompareTo((CaptureSurface.FRect)(obj));
      }

      /// <summary>
      /// Orders the same way as CompareTo(FRect), but the supplied comparer is used for the NaN
      /// fallback and for the later fields.
      /// </summary>
      public int CompareTo(object obj, global::System.Collections.IComparer comp)
      {
        CaptureSurface.FRect y = (CaptureSurface.FRect)(obj);
        if ((object)this != null)
        {
          if ((object)((CaptureSurface.FRect)(obj)) != null)
          {
            int num;
            double x = this.xValue;
            double x2 = y.xValue;
            int num2;
            if (x < x2)
            {
              num2 = -1;
            }
            else if (x > x2)
            {
              num2 = 1;
            }
            else if (x == x2)
            {
              num2 = 0;
            }
            else
            {
              num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, x, x2);
            }
            num = num2;
            if (num < 0)
            {
              return num;
            }
            else if (num > 0)
            {
              return num;
            }
            else
            {
              return CaptureSurface.compareAfterXWith(comp, this, y, null);
            }
          }
          else
          {
            return 1;
          }
        }
        else if ((object)((CaptureSurface.FRect)(obj)) != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      /// <summary>
      /// Mixes the fields into a running value in the order height, width, y, x, so rects that are
      /// equal under comp hash alike. A null rect hashes to 0.
      /// </summary>
      public int GetHashCode(global::System.Collections.IEqualityComparer comp)
      {
        if ((object)this != null)
        {
          int num = 0;
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.heightValue) + (((num << 6) + (num >> 2))));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.widthValue) + (((num << 6) + (num >> 2))));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.yValue) + (((num << 6) + (num >> 2))));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.xValue) + (((num << 6) + (num >> 2))));
          return num;
        }
        else
        {
          return 0;
        }
      }

      /// <summary>
      /// Uses F#'s generic equality comparer, the one that pairs with Equals(FRect).
      /// </summary>
      public sealed override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Compares with ==, so under this overload a rect with a NaN field is not equal even to
      /// itself, while Equals(FRect) counts NaN as equal through fieldsEqual. An argument that is
      /// not an FRect gives false.
      /// </summary>
      public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
      {
        if ((object)this != null)
        {
          CaptureSurface.FRect y1 = obj as CaptureSurface.FRect;
          if ((object)y1 != null)
          {
            if (this.xValue == y1.xValue)
            {
              if (this.yValue == y1.yValue)
              {
                if (this.widthValue == y1.widthValue)
                {
                  return this.heightValue == y1.heightValue;
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }

      /// <summary>
      /// Null equals only null. Otherwise fieldsEqual decides.
      /// </summary>
      public bool Equals(CaptureSurface.FRect obj)
      {
        if ((object)this != null)
        {
          if ((object)obj != null)
          {
            return CaptureSurface.fieldsEqual(this, obj, null);
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (object)obj == null;
        }
      }

      /// <summary>
      /// Anything that is not an FRect, null included, gives false.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        CaptureSurface.FRect y = obj as CaptureSurface.FRect;
        if ((object)y != null)
        {
          return this.Equals((CaptureSurface.FRect)(y));
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Looks up a registered element by name and returns its TextBlock. Any other kind of content
    /// throws MatchFailureException, and an unknown name throws from the dictionary lookup.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CaptureTextBlockGetter<Keys, NativeBitmapImage> : FSharpFunc<string, TextBlock>
    {
      public FSharpFunc<string, Content<Keys, NativeBitmapImage>> captureSurfaceGetContent;

      internal CaptureTextBlockGetter(FSharpFunc<string, Content<Keys, NativeBitmapImage>> captureSurfaceGetContent)
      {
        this.captureSurfaceGetContent = captureSurfaceGetContent;
      }

      public override TextBlock Invoke(string name)
      {
        Content<Keys, NativeBitmapImage> content = this.captureSurfaceGetContent.Invoke(name);
        if (content.IsTextBlock)
        {
          return ((Content<Keys, NativeBitmapImage>.TextBlock)content).Item2;
        }
        throw new global::Microsoft.FSharp.Core.MatchFailureException("D:\\a\\1\\s\\EpicPenInkWindow\\CaptureSurface.fs", 39, 18);
      }
    }

    /// <summary>
    /// Adapts the controller's Dispose function to IDisposable so addToDispList can own it
    /// alongside the subscriptions.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CutoutControllerDisposable : IDisposable
    {
      public MelriTra.InkWindow.CutoutController cutoutController;

      void global::System.IDisposable.Dispose()
      {
        this.cutoutController.Dispose.Invoke(null);
      }
    }

    /// <summary>
    /// Sizes all seven capture containers identically to the window container, so the cutout,
    /// outlines and drag grid cover the same area.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SurfaceSizeHandler<Keys, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public Container<Keys, NativeBitmapImage> cutoutContainer;

      public Container<Keys, NativeBitmapImage> captureSurfaceContainer;

      public Container<Keys, NativeBitmapImage> captureGrid;

      public Container<Keys, NativeBitmapImage> captureGridInner;

      public Container<Keys, NativeBitmapImage> capturePath;

      public Container<Keys, NativeBitmapImage> captureDragGrid;

      public Container<Keys, NativeBitmapImage> captureCanvas;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal SurfaceSizeHandler(Container<Keys, NativeBitmapImage> cutoutContainer, Container<Keys, NativeBitmapImage> captureSurfaceContainer, Container<Keys, NativeBitmapImage> captureGrid, Container<Keys, NativeBitmapImage> captureGridInner, Container<Keys, NativeBitmapImage> capturePath, Container<Keys, NativeBitmapImage> captureDragGrid, Container<Keys, NativeBitmapImage> captureCanvas)
      {
        this.cutoutContainer = cutoutContainer;
        this.captureSurfaceContainer = captureSurfaceContainer;
        this.captureGrid = captureGrid;
        this.captureGridInner = captureGridInner;
        this.capturePath = capturePath;
        this.captureDragGrid = captureDragGrid;
        this.captureCanvas = captureCanvas;
      }

      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        // Item1 is height and Item2 is width, following the order of the sources given to
        // combineLatest. Swapping those arguments would swap the sizes.
        double height = tupledArg.Item1;
        double width = tupledArg.Item2;
        this.captureSurfaceContainer.width.OnNext(FSharpOption<double>.Some(width));
        this.captureGrid.width.OnNext(FSharpOption<double>.Some(width));
        this.captureGridInner.width.OnNext(FSharpOption<double>.Some(width));
        this.capturePath.width.OnNext(FSharpOption<double>.Some(width));
        this.captureCanvas.width.OnNext(FSharpOption<double>.Some(width));
        this.captureDragGrid.width.OnNext(FSharpOption<double>.Some(width));
        this.cutoutContainer.width.OnNext(FSharpOption<double>.Some(width));
        this.captureSurfaceContainer.height.OnNext(FSharpOption<double>.Some(height));
        this.captureGrid.height.OnNext(FSharpOption<double>.Some(height));
        this.captureGridInner.height.OnNext(FSharpOption<double>.Some(height));
        this.capturePath.height.OnNext(FSharpOption<double>.Some(height));
        this.captureCanvas.height.OnNext(FSharpOption<double>.Some(height));
        this.captureDragGrid.height.OnNext(FSharpOption<double>.Some(height));
        this.cutoutContainer.height.OnNext(FSharpOption<double>.Some(height));
        return null;
      }
    }

    /// <summary>
    /// Identity on options for ObservableModule.choose: Some values pass through unwrapped and None
    /// values are dropped. This one serves the height stream.
    /// </summary>
    [global::System.Serializable]
    internal sealed class OptionIdentity : FSharpFunc<FSharpOption<double>, FSharpOption<double>>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal OptionIdentity()
      {
      }

      public override FSharpOption<double> Invoke(FSharpOption<double> x)
      {
        return x;
      }

      internal static readonly CaptureSurface.OptionIdentity Instance = new CaptureSurface.OptionIdentity();
    }

    /// <summary>
    /// Same as OptionIdentity, for the width stream.
    /// </summary>
    [global::System.Serializable]
    internal sealed class OptionIdentity2 : FSharpFunc<FSharpOption<double>, FSharpOption<double>>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal OptionIdentity2()
      {
      }

      public override FSharpOption<double> Invoke(FSharpOption<double> x)
      {
        return x;
      }

      internal static readonly CaptureSurface.OptionIdentity2 Instance = new CaptureSurface.OptionIdentity2();
    }

    /// <summary>
    /// Sets each outline's thickness to 1/scale whenever uiScale changes: 0.8 at scale 1.25.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SelectionThicknessHandler : FSharpFunc<double, Unit>
    {
      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal SelectionThicknessHandler(FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles)
      {
        this.selectionRectangles = selectionRectangles;
      }

      public override Unit Invoke(double scale)
      {
        FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> toprect = this.selectionRectangles;
        FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> rectidxs = toprect.TailOrNull;
        while (rectidxs != null)
        {
          Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool> matchValue = toprect.HeadOrDefault;
          StrokeProperties s = matchValue.Item1;
          var shouldExpand = matchValue.Item3;
          s.thickness.OnNext((shouldExpand ? 1 : 1) / scale);
          toprect = rectidxs;
          rectidxs = toprect.TailOrNull;
        }

        return null;
      }
    }

    [global::System.Serializable]
    internal sealed class TestLineScaleHandler : FSharpFunc<double, Unit>
    {
      public int i;

      public StrokeProperties stroke;

      public BehaviorSubject<Point> p1;

      public BehaviorSubject<Point> p2;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal TestLineScaleHandler(int i, StrokeProperties stroke, BehaviorSubject<Point> p1, BehaviorSubject<Point> p2)
      {
        this.i = i;
        this.stroke = stroke;
        this.p1 = p1;
        this.p2 = p2;
      }

      public override Unit Invoke(double scale)
      {
        this.stroke.thickness.OnNext(((double)1) / scale);
        this.p1.OnNext(new Point((this.i * 4.0) / scale, (double)0));
        this.p2.OnNext(new Point(3 / scale, 300 / scale));
        return null;
      }
    }

    /// <summary>
    /// Adds one red rectangle to captureCanvas for index i and keeps it placed by subscribing
    /// TestLineScaleHandler to uiScale.
    /// </summary>
    [global::System.Serializable]
    internal sealed class TestLineAdder<Keys, NativeBitmapImage> : FSharpFunc<int, Unit>
    {
      public Window<Keys> window;

      public FSharpFunc<string, BehaviorSubject<Content<Keys, NativeBitmapImage>[]>> captureSurfaceGetChildren;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal TestLineAdder(Window<Keys> window, FSharpFunc<string, BehaviorSubject<Content<Keys, NativeBitmapImage>[]>> captureSurfaceGetChildren)
      {
        this.window = window;
        this.captureSurfaceGetChildren = captureSurfaceGetChildren;
      }

      public override Unit Invoke(int i)
      {
        StrokeProperties stroke = CrossPlatformUI.createStrokeProperties();
        stroke.visible.OnNext(true);
        stroke.color.OnNext(Colors.red);
        BehaviorSubject<Point> startRef = new BehaviorSubject<Point>(CrossPlatformUI.zeroPoint);
        BehaviorSubject<Point> endRef = new BehaviorSubject<Point>(CrossPlatformUI.zeroPoint);
        IDisposable sub;
        BehaviorSubject<double> obj = this.window.uiScale;
        FSharpFunc<double, Unit> fSharpFunc = new CaptureSurface.TestLineScaleHandler(i, stroke, startRef, endRef);
        sub = EpicPenCommonUtils.Utils.robustSubscribe<double>(fSharpFunc, obj);
        Shape shape = Shape.NewRectangle(stroke, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(startRef, endRef));
        Content<Keys, NativeBitmapImage> final = Content<Keys, NativeBitmapImage>.NewContentShape(shape, new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>());
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(this.captureSurfaceGetChildren.Invoke("captureCanvas"), final);
        return null;
      }
    }

    /// <summary>
    /// Identity given to ListModule.Initialize, producing the indices 0 to 9 for the test lines.
    /// </summary>
    [global::System.Serializable]
    internal sealed class IntIdentity : FSharpFunc<int, int>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal IntIdentity()
      {
      }

      public override int Invoke(int x)
      {
        return x;
      }

      internal static readonly CaptureSurface.IntIdentity Instance = new CaptureSurface.IntIdentity();
    }

    [global::System.Serializable]
    internal sealed partial class LangTextMapper : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Tuple<string, FSharpOption<string>>>
    {
      /// <summary>
      /// The per-language strings. Each lookup function that langMap emits is applied to this list.
      /// </summary>
      public FSharpList<Tuple<ViewModel.Lang, string>> str;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal LangTextMapper(FSharpList<Tuple<ViewModel.Lang, string>> str)
      {
        this.str = str;
      }

      /// <summary>
      /// The text for str in the current language, with no hot key.
      /// </summary>
      public override Tuple<string, FSharpOption<string>> Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
      {
        return new Tuple<string, FSharpOption<string>>(getStr.Invoke(this.str), null);
      }
    }

    /// <summary>
    /// Fetches the named image from images in the given colour. captureButton calls it for the
    /// normal, hover and down colours of the Save fill.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FolderFillImage<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>>
    {
      public Images.ImageLibrary<NativeBitmapImage> images;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FolderFillImage(Images.ImageLibrary<NativeBitmapImage> images)
      {
        this.images = images;
      }

      public override BitmapImage<NativeBitmapImage> Invoke(CrossPlatformUI.Color color)
      {
        return this.images.Image(color, "screenshot_folder_fill");
      }
    }

    /// <summary>
    /// Stroke image for Save, fetched once for each of the three states.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FolderStrokeImage<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>>
    {
      public Images.ImageLibrary<NativeBitmapImage> images;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FolderStrokeImage(Images.ImageLibrary<NativeBitmapImage> images)
      {
        this.images = images;
      }

      public override BitmapImage<NativeBitmapImage> Invoke(CrossPlatformUI.Color color)
      {
        return this.images.Image(color, "screenshot_folder_stroke");
      }
    }

    /// <summary>
    /// Fill image for Copy, fetched the same way.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ClipboardFillImage<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>>
    {
      public Images.ImageLibrary<NativeBitmapImage> images;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ClipboardFillImage(Images.ImageLibrary<NativeBitmapImage> images)
      {
        this.images = images;
      }

      public override BitmapImage<NativeBitmapImage> Invoke(CrossPlatformUI.Color color)
      {
        return this.images.Image(color, "screenshot_clipboard_fill");
      }
    }

    /// <summary>
    /// Stroke image for Copy.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ClipboardStrokeImage<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>>
    {
      public Images.ImageLibrary<NativeBitmapImage> images;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ClipboardStrokeImage(Images.ImageLibrary<NativeBitmapImage> images)
      {
        this.images = images;
      }

      public override BitmapImage<NativeBitmapImage> Invoke(CrossPlatformUI.Color color)
      {
        return this.images.Image(color, "screenshot_clipboard_stroke");
      }
    }

    /// <summary>
    /// Fill image for Cancel.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CloseFillImage<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>>
    {
      public Images.ImageLibrary<NativeBitmapImage> images;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CloseFillImage(Images.ImageLibrary<NativeBitmapImage> images)
      {
        this.images = images;
      }

      public override BitmapImage<NativeBitmapImage> Invoke(CrossPlatformUI.Color color)
      {
        return this.images.Image(color, "screenshot_close_fill");
      }
    }

    /// <summary>
    /// Stroke image for Cancel.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CloseStrokeImage<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Color, BitmapImage<NativeBitmapImage>>
    {
      public Images.ImageLibrary<NativeBitmapImage> images;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CloseStrokeImage(Images.ImageLibrary<NativeBitmapImage> images)
      {
        this.images = images;
      }

      public override BitmapImage<NativeBitmapImage> Invoke(CrossPlatformUI.Color color)
      {
        return this.images.Image(color, "screenshot_close_stroke");
      }
    }

    /// <summary>
    /// Maps a button state to its pair of images. Normal and Hover choose their own pair, and any
    /// other state chooses the down pair. Each call sets both subjects, so fill and stroke always
    /// show the same state.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ButtonStateImages<NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit>
    {
      public BitmapImage<NativeBitmapImage> normalFillImage;

      public BitmapImage<NativeBitmapImage> hoverFillImage;

      public BitmapImage<NativeBitmapImage> downFillImage;

      public BitmapImage<NativeBitmapImage> normalStrokeImage;

      public BitmapImage<NativeBitmapImage> hoverStrokeImage;

      public BitmapImage<NativeBitmapImage> downStrokeImage;

      public BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> fillImage;

      public BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> strokeImage;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ButtonStateImages(BitmapImage<NativeBitmapImage> normalFillImage, BitmapImage<NativeBitmapImage> hoverFillImage, BitmapImage<NativeBitmapImage> downFillImage, BitmapImage<NativeBitmapImage> normalStrokeImage, BitmapImage<NativeBitmapImage> hoverStrokeImage, BitmapImage<NativeBitmapImage> downStrokeImage, BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> fillImage, BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> strokeImage)
      {
        this.normalFillImage = normalFillImage;
        this.hoverFillImage = hoverFillImage;
        this.downFillImage = downFillImage;
        this.normalStrokeImage = normalStrokeImage;
        this.hoverStrokeImage = hoverStrokeImage;
        this.downStrokeImage = downStrokeImage;
        this.fillImage = fillImage;
        this.strokeImage = strokeImage;
      }

      public override Unit Invoke(UIUtils.ButtonState state)
      {
        BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> matchValue = this.fillImage;
        matchValue.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(state.IsNormal ? this.normalFillImage : (state.IsHover ? this.hoverFillImage : this.downFillImage)));
        BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> matchValue1 = this.strokeImage;
        matchValue1.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(state.IsNormal ? this.normalStrokeImage : (state.IsHover ? this.hoverStrokeImage : this.downStrokeImage)));
        return null;
      }
    }

    /// <summary>
    /// Runs on the window dispatch after the delay. currentRect is passed as it is, so release
    /// receives None when no rect was stored.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ReleaseCapture : FSharpFunc<Unit, Unit>
    {
      public FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect;

      /// <summary>
      /// True for Copy and false for Save.
      /// </summary>
      public bool clipboard;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ReleaseCapture(FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect, bool clipboard)
      {
        this.release = release;
        this.selectionRectangles = selectionRectangles;
        this.currentRect = currentRect;
        this.clipboard = clipboard;
      }

      /// <summary>
      /// The rectangle is read from currentRect when this runs, not when the button was clicked. A
      /// change during the delay is therefore included. hideSelectionOutlines is called after release.
      /// </summary>
      public override Unit Invoke(Unit unitVar)
      {
        FSharpFunc<string, string> format = PrintfModule.PrintFormatToStringThen(new global::Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("capture rect: %s"));
        string captureRectText = format.Invoke(this.currentRect.contents != null ? ((object)this.currentRect.contents.Value).ToString() : "norect");
        this.release.Invoke(new Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>(this.currentRect.contents, this.clipboard));
        CaptureSurface.hideSelectionOutlines(this.selectionRectangles, null);
        return null;
      }
    }

    /// <summary>
    /// Carries what ReleaseCapture needs onto the Task. Invoke is the Task's body.
    /// </summary>
    [global::System.Serializable]
    internal sealed class DelayedRelease<Keys>
    {
      public Window<Keys> window;

      public FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect;

      public bool clipboard;

      public DelayedRelease(Window<Keys> window, FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect, bool clipboard)
      {
        this.window = window;
        this.release = release;
        this.selectionRectangles = selectionRectangles;
        this.currentRect = currentRect;
        this.clipboard = clipboard;
      }

      internal void Invoke()
      {
        // Blocks only the Task's thread, for 100 ms, before handing the release to the window.
        global::System.Threading.Thread.Sleep(100);
        // The release, and the outline change after it, run as work dispatched to the window
        // rather than on this Task.
        this.window.dispatch.OnNext(new CaptureSurface.ReleaseCapture(this.release, this.selectionRectangles, this.currentRect, this.clipboard));
        return;
      }
    }

    /// <summary>
    /// On mouse-up over Save, logs a trace event and then schedules the release with clipboard
    /// false.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SaveClickHandler<Keys> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
      public FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release;

      public Window<Keys> window;

      public FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal SaveClickHandler(FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release, Window<Keys> window, FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect)
      {
        this.release = release;
        this.window = window;
        this.logger = logger;
        this.selectionRectangles = selectionRectangles;
        this.currentRect = currentRect;
      }

      public override Unit Invoke(CrossPlatformUI.MouseArgs args)
      {
        // The event carries an empty property map, so only its type and name identify it.
        Tuple<TelemetryEventType, string, FSharpMap<string, object>> tupledArg = new Tuple<TelemetryEventType, string, FSharpMap<string, object>>(TelemetryEventType.Trace, "screenshotSaveClicked", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty));
        this.logger.Invoke(tupledArg);
        CaptureSurface.releaseAfterDelay<Keys>(this.window, this.release, this.selectionRectangles, this.currentRect, false);
        return null;
      }
    }

    /// <summary>
    /// Same as SaveClickHandler, except that it logs screenshotCopyClicked and passes clipboard
    /// true.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CopyClickHandler<Keys> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
      public FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release;

      public Window<Keys> window;

      public FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CopyClickHandler(FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit> release, Window<Keys> window, FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect)
      {
        this.release = release;
        this.window = window;
        this.logger = logger;
        this.selectionRectangles = selectionRectangles;
        this.currentRect = currentRect;
      }

      public override Unit Invoke(CrossPlatformUI.MouseArgs args)
      {
        Tuple<TelemetryEventType, string, FSharpMap<string, object>> tupledArg = new Tuple<TelemetryEventType, string, FSharpMap<string, object>>(TelemetryEventType.Trace, "screenshotCopyClicked", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty));
        this.logger.Invoke(tupledArg);
        CaptureSurface.releaseAfterDelay<Keys>(this.window, this.release, this.selectionRectangles, this.currentRect, true);
        return null;
      }
    }

    /// <summary>
    /// Mouse-up on the Cancel button. The MouseArgs are ignored and cancelOnce applies its flags.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CancelClickHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
      public FSharpFunc<Unit, Unit> cancel;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<bool> dragInProgress;

      public FSharpRef<bool> closing;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CancelClickHandler(FSharpFunc<Unit, Unit> cancel, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<bool> dragInProgress, FSharpRef<bool> closing)
      {
        this.cancel = cancel;
        this.selectionRectangles = selectionRectangles;
        this.dragInProgress = dragInProgress;
        this.closing = closing;
      }

      public override Unit Invoke(CrossPlatformUI.MouseArgs x)
      {
        CaptureSurface.cancelOnce(this.cancel, this.selectionRectangles, this.dragInProgress, this.closing, null);
        return null;
      }
    }

    /// <summary>
    /// Mouse-up on the dimmed cutout area, outside the region.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CancelClickHandler2 : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
      public FSharpFunc<Unit, Unit> cancel;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<bool> dragInProgress;

      public FSharpRef<bool> closing;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CancelClickHandler2(FSharpFunc<Unit, Unit> cancel, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<bool> dragInProgress, FSharpRef<bool> closing)
      {
        this.cancel = cancel;
        this.selectionRectangles = selectionRectangles;
        this.dragInProgress = dragInProgress;
        this.closing = closing;
      }

      public override Unit Invoke(CrossPlatformUI.MouseArgs x)
      {
        CaptureSurface.cancelOnce(this.cancel, this.selectionRectangles, this.dragInProgress, this.closing, null);
        return null;
      }
    }

    /// <summary>
    /// Stylus lift on the dimmed cutout area. It shares the closing flag with the mouse path, so
    /// one gesture cancels at most once.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CancelClickHandler3 : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
      public FSharpFunc<Unit, Unit> cancel;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public FSharpRef<bool> dragInProgress;

      public FSharpRef<bool> closing;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CancelClickHandler3(FSharpFunc<Unit, Unit> cancel, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, FSharpRef<bool> dragInProgress, FSharpRef<bool> closing)
      {
        this.cancel = cancel;
        this.selectionRectangles = selectionRectangles;
        this.dragInProgress = dragInProgress;
        this.closing = closing;
      }

      public override Unit Invoke(CrossPlatformUI.MouseArgs x)
      {
        CaptureSurface.cancelOnce(this.cancel, this.selectionRectangles, this.dragInProgress, this.closing, null);
        return null;
      }
    }

    [global::System.Serializable]
    internal sealed partial class ScaleRectFunc : FSharpFunc<CaptureSurface.FRect, CaptureSurface.FRect>
    {
      /// <summary>
      /// The multiplier from UI units to pixels.
      /// </summary>
      public double scale;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ScaleRectFunc(double scale)
      {
        this.scale = scale;
      }

      /// <summary>
      /// With uiScale as scale, UI units to pixels: at 1.5, (10,10,10,5) becomes (15,15,15,7.5).
      /// </summary>
      public override CaptureSurface.FRect Invoke(CaptureSurface.FRect rect)
      {
        return new CaptureSurface.FRect(rect.xValue * this.scale, rect.yValue * this.scale, rect.widthValue * this.scale, rect.heightValue * this.scale);
      }
    }

    [global::System.Serializable]
    internal sealed partial class ExpandRectFunc : FSharpFunc<CaptureSurface.FRect, CaptureSurface.FRect>
    {
      /// <summary>
      /// The amount added on each side: x and y move by -amount, width and height change by
      /// 2*amount. With -1, (10,10,101,51) becomes (11,11,99,49).
      /// </summary>
      public double amount;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ExpandRectFunc(double amount)
      {
        this.amount = amount;
      }

      /// <summary>
      /// Grows the rect by amount on every side; a negative amount shrinks it.
      /// </summary>
      public override CaptureSurface.FRect Invoke(CaptureSurface.FRect rect)
      {
        return new CaptureSurface.FRect(rect.xValue - this.amount, rect.yValue - this.amount, rect.widthValue + this.amount * 2.0, rect.heightValue + this.amount * 2.0);
      }
    }

    /// <summary>
    /// The last stage of the two-double chain: applies the second value and yields the string.
    /// </summary>
    [global::System.Serializable]
    internal sealed class TwoDoubleFormatterArg2 : FSharpFunc<double, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<double, string> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal TwoDoubleFormatterArg2(FSharpFunc<double, string> format)
      {
        this.format = format;
      }

      public override string Invoke(double value)
      {
        return this.format.Invoke(value);
      }
    }

    /// <summary>
    /// Curried adapter over a two-double printf function. It applies the first value and wraps the
    /// rest in TwoDoubleFormatterArg2, so InvokeFast can feed x and width in one call.
    /// </summary>
    [global::System.Serializable]
    internal sealed class TwoDoubleFormatter : FSharpFunc<double, FSharpFunc<double, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<double, FSharpFunc<double, string>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal TwoDoubleFormatter(FSharpFunc<double, FSharpFunc<double, string>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<double, string> Invoke(double value)
      {
        FSharpFunc<double, string> rest = this.format.Invoke(value);
        return new CaptureSurface.TwoDoubleFormatterArg2(rest);
      }
    }

    /// <summary>
    /// Item1 is the window container's visibility and Item2 is the brush mode.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SurfaceVisibilityHandler<Keys, NativeBitmapImage> : FSharpFunc<Tuple<bool, ViewModel.BrushMode>, Unit>
    {
      public Container<Keys, NativeBitmapImage> captureSurfaceContainer;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal SurfaceVisibilityHandler(Container<Keys, NativeBitmapImage> captureSurfaceContainer)
      {
        this.captureSurfaceContainer = captureSurfaceContainer;
      }

      public override Unit Invoke(Tuple<bool, ViewModel.BrushMode> tupledArg)
      {
        bool b = tupledArg.Item1;
        ViewModel.BrushMode mode = tupledArg.Item2;
        // A visible window in mode Screenshot gives true. A hidden window gives false in any mode.
        this.captureSurfaceContainer.visible.OnNext(b && (mode.IsScreenshot || mode.IsScreenshotOfRegion));
        return null;
      }
    }

    /// <summary>
    /// Runs when the capture modes are entered (true) or left (false). Leaving only turns off hit
    /// testing. Entering in region mode resets the session: outlines hidden, drag grid hittable,
    /// strip hidden, hole zeroed, dragging on. Entering otherwise switches dragging off through
    /// showCaptureButtons.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ScreenshotModeHandler<Keys, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
      public BehaviorSubject<bool> screenshotOfRegion;

      public Window<Keys> window;

      public MelriTra.InkWindow.CutoutController cutoutController;

      public Container<Keys, NativeBitmapImage> captureSurfaceContainer;

      public Container<Keys, NativeBitmapImage> captureDragGrid;

      public Container<Keys, NativeBitmapImage> captureButtonsGrid;

      public Container<Keys, NativeBitmapImage> captureButtonsRevealGrid;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public BehaviorSubject<bool> rectDragable;

      public FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ScreenshotModeHandler(BehaviorSubject<bool> screenshotOfRegion, Window<Keys> window, MelriTra.InkWindow.CutoutController cutoutController, Container<Keys, NativeBitmapImage> captureSurfaceContainer, Container<Keys, NativeBitmapImage> captureDragGrid, Container<Keys, NativeBitmapImage> captureButtonsGrid, Container<Keys, NativeBitmapImage> captureButtonsRevealGrid, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, BehaviorSubject<bool> rectDragable, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect)
      {
        this.screenshotOfRegion = screenshotOfRegion;
        this.window = window;
        this.cutoutController = cutoutController;
        this.captureSurfaceContainer = captureSurfaceContainer;
        this.captureDragGrid = captureDragGrid;
        this.captureButtonsGrid = captureButtonsGrid;
        this.captureButtonsRevealGrid = captureButtonsRevealGrid;
        this.selectionRectangles = selectionRectangles;
        this.rectDragable = rectDragable;
        this.currentRect = currentRect;
      }

      public override Unit Invoke(bool isScreenshotMode)
      {
        // The surface takes input only in a capture mode, whatever its visibility.
        this.captureSurfaceContainer.hitTestVisible.OnNext(isScreenshotMode);
        // screenshotOfRegion is read at the moment of the mode change, not observed, so changing
        // it mid-session has no effect until the modes are entered again.
        if (this.screenshotOfRegion.Value)
        {
          if (isScreenshotMode)
          {
            CaptureSurface.hideSelectionOutlines(this.selectionRectangles, null);
            this.captureDragGrid.hitTestVisible.OnNext(true);
            this.captureButtonsGrid.visible.OnNext(false);
            // Zeroing the hole drops the previous session's region, so a cutout left visible from
            // an earlier drag shows no stale hole.
            this.cutoutController.innerRectHeight.OnNext((double)0);
            this.cutoutController.innerRectWidth.OnNext((double)0);
            this.cutoutController.innerRectX.OnNext((double)0);
            this.cutoutController.innerRectY.OnNext((double)0);
            // Enabled last, after the reset, so the first accepted drag starts from a clean state.
            this.rectDragable.OnNext(true);
            return null;
          }
          else
          {
            return null;
          }
        }
        else if (isScreenshotMode)
        {
          // This passes None as rect, so showCaptureButtons only switches dragging off.
          CaptureSurface.showCaptureButtons<Keys, NativeBitmapImage>(this.window, this.captureButtonsRevealGrid, this.rectDragable, this.currentRect, null, false);
          return null;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// True for Screenshot and ScreenshotOfRegion, false for every other brush mode.
    /// </summary>
    [global::System.Serializable]
    internal sealed class IsCaptureBrushMode : FSharpFunc<ViewModel.BrushMode, bool>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal IsCaptureBrushMode()
      {
      }

      public override bool Invoke(ViewModel.BrushMode mode)
      {
        return !mode.IsScreenshot ? mode.IsScreenshotOfRegion : true;
      }

      internal static readonly CaptureSurface.IsCaptureBrushMode Instance = new CaptureSurface.IsCaptureBrushMode();
    }

    /// <summary>
    /// The last stage of the four-int chain: applies the fourth value and yields the string.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourIntFormatterArg4 : FSharpFunc<int, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, string> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourIntFormatterArg4(FSharpFunc<int, string> format)
      {
        this.format = format;
      }

      public override string Invoke(int value)
      {
        return this.format.Invoke(value);
      }
    }

    /// <summary>
    /// The third stage: applies the third value and wraps the rest.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourIntFormatterArg3 : FSharpFunc<int, FSharpFunc<int, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpFunc<int, string>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourIntFormatterArg3(FSharpFunc<int, FSharpFunc<int, string>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<int, string> Invoke(int value)
      {
        FSharpFunc<int, string> rest = this.format.Invoke(value);
        return new CaptureSurface.FourIntFormatterArg4(rest);
      }
    }

    /// <summary>
    /// The second stage: applies the second value and wraps the rest.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourIntFormatterArg2 : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourIntFormatterArg2(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<int, FSharpFunc<int, string>> Invoke(int value)
      {
        FSharpFunc<int, FSharpFunc<int, string>> rest = this.format.Invoke(value);
        return new CaptureSurface.FourIntFormatterArg3(rest);
      }
    }

    /// <summary>
    /// The first stage of a curried adapter over a four-int printf function. Each stage applies one
    /// value and wraps what remains, so InvokeFast can pass x, y, width and height in one call.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourIntFormatter : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourIntFormatter(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> Invoke(int value)
      {
        FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> rest = this.format.Invoke(value);
        return new CaptureSurface.FourIntFormatterArg2(rest);
      }
    }

    /// <summary>
    /// The last stage of the four-double chain: applies the fourth value and yields the string.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourDoubleFormatterArg4 : FSharpFunc<double, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<double, string> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourDoubleFormatterArg4(FSharpFunc<double, string> format)
      {
        this.format = format;
      }

      public override string Invoke(double value)
      {
        return this.format.Invoke(value);
      }
    }

    /// <summary>
    /// The third stage of the four-double chain.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourDoubleFormatterArg3 : FSharpFunc<double, FSharpFunc<double, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<double, FSharpFunc<double, string>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourDoubleFormatterArg3(FSharpFunc<double, FSharpFunc<double, string>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<double, string> Invoke(double value)
      {
        FSharpFunc<double, string> rest = this.format.Invoke(value);
        return new CaptureSurface.FourDoubleFormatterArg4(rest);
      }
    }

    /// <summary>
    /// The second stage of the four-double chain.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourDoubleFormatterArg2 : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourDoubleFormatterArg2(FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<double, FSharpFunc<double, string>> Invoke(double value)
      {
        FSharpFunc<double, FSharpFunc<double, string>> rest = this.format.Invoke(value);
        return new CaptureSurface.FourDoubleFormatterArg3(rest);
      }
    }

    /// <summary>
    /// The first stage of the four-double adapter, fed the outline's start and end values by
    /// updateSelectionRectangle.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FourDoubleFormatter : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal FourDoubleFormatter(FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> Invoke(double value)
      {
        FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> rest = this.format.Invoke(value);
        return new CaptureSurface.FourDoubleFormatterArg2(rest);
      }
    }

    /// <summary>
    /// The second stage: applies the height and yields the top label text.
    /// </summary>
    [global::System.Serializable]
    internal sealed class TopDimensionsFormatterArg2 : FSharpFunc<int, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, string> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal TopDimensionsFormatterArg2(FSharpFunc<int, string> format)
      {
        this.format = format;
      }

      public override string Invoke(int value)
      {
        return this.format.Invoke(value);
      }
    }

    /// <summary>
    /// The first stage: applies the width to the top label's format.
    /// </summary>
    [global::System.Serializable]
    internal sealed class TopDimensionsFormatter : FSharpFunc<int, FSharpFunc<int, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpFunc<int, string>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal TopDimensionsFormatter(FSharpFunc<int, FSharpFunc<int, string>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<int, string> Invoke(int value)
      {
        FSharpFunc<int, string> rest = this.format.Invoke(value);
        return new CaptureSurface.TopDimensionsFormatterArg2(rest);
      }
    }

    /// <summary>
    /// The second stage: applies the height and yields the bottom label text.
    /// </summary>
    [global::System.Serializable]
    internal sealed class BottomDimensionsFormatterArg2 : FSharpFunc<int, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, string> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal BottomDimensionsFormatterArg2(FSharpFunc<int, string> format)
      {
        this.format = format;
      }

      public override string Invoke(int value)
      {
        return this.format.Invoke(value);
      }
    }

    /// <summary>
    /// The first stage: applies the width to the bottom label's format.
    /// </summary>
    [global::System.Serializable]
    internal sealed class BottomDimensionsFormatter : FSharpFunc<int, FSharpFunc<int, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpFunc<int, string>> format;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal BottomDimensionsFormatter(FSharpFunc<int, FSharpFunc<int, string>> format)
      {
        this.format = format;
      }

      public override FSharpFunc<int, string> Invoke(int value)
      {
        FSharpFunc<int, string> rest = this.format.Invoke(value);
        return new CaptureSurface.BottomDimensionsFormatterArg2(rest);
      }
    }

    /// <summary>
    /// Resets dragInProgress. It is sent through window.dispatch, so the reset runs as work
    /// dispatched to the window rather than in the async continuation.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ClearDragInProgress : FSharpFunc<Unit, Unit>
    {
      public FSharpRef<bool> dragInProgress;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ClearDragInProgress(FSharpRef<bool> dragInProgress)
      {
        this.dragInProgress = dragInProgress;
      }

      public override Unit Invoke(Unit unitVar)
      {
        this.dragInProgress.contents = false;
        return null;
      }
    }

    /// <summary>
    /// The continuation after the 10 ms sleep: it dispatches ClearDragInProgress to the window and
    /// completes at once.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ClearDragInProgressBinder<Keys> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Window<Keys> window;

      public FSharpRef<bool> dragInProgress;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ClearDragInProgressBinder(Window<Keys> window, FSharpRef<bool> dragInProgress)
      {
        this.window = window;
        this.dragInProgress = dragInProgress;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        this.window.dispatch.OnNext(new CaptureSurface.ClearDragInProgress(this.dragInProgress));
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }

    /// <summary>
    /// Chains the sleep and the binder into one async computation.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ClearDragInProgressBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ClearDragInProgressBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
      }
    }

    /// <summary>
    /// Builds the async body started at drag end: sleep 10 ms, then dispatch the reset. Until that
    /// runs, dragInProgress stays true, so the mouse-up that ended the drag can't reach cancel
    /// through cancelOnce.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ClearDragInProgressDelay<Keys> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Window<Keys> window;

      public FSharpRef<bool> dragInProgress;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ClearDragInProgressDelay(Window<Keys> window, FSharpRef<bool> dragInProgress)
      {
        this.window = window;
        this.dragInProgress = dragInProgress;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        FSharpAsync<Unit> computation = FSharpAsync.Sleep(10);
        FSharpFunc<Unit, FSharpAsync<Unit>> binder = new CaptureSurface.ClearDragInProgressBinder<Keys>(this.window, this.dragInProgress);
        return AsyncPrimitives.MakeAsync<Unit>(new CaptureSurface.ClearDragInProgressBind(computation, binder));
      }
    }

    /// <summary>
    /// Receives (start, end, state), already snapped to the pixel grid, for each accepted drag
    /// event. Each time, it computes the UI-unit rect and the pixel rect and decides whether the
    /// strip fits outside the rect. It then branches on the state: Start resets, End finishes or
    /// cancels, and anything else is a move for updateDrag.
    /// </summary>
    [global::System.Serializable]
    internal sealed class DragHandler<Keys, NativeBitmapImage> : FSharpFunc<Tuple<Point, Point, MelriTra.MouseUtils.DragState>, Unit>
    {
      public FSharpFunc<Unit, Unit> cancel;

      public Window<Keys> window;

      public MelriTra.InkWindow.CutoutController cutoutController;

      public Container<Keys, NativeBitmapImage> cutoutContainer;

      public Container<Keys, NativeBitmapImage> captureSurfaceContainer;

      public Container<Keys, NativeBitmapImage> captureDragGrid;

      public Container<Keys, NativeBitmapImage> captureButtonsGrid;

      public Container<Keys, NativeBitmapImage> captureButtonsRevealGrid;

      public TextBlock captureDimensionsTopTextBlock;

      public TextBlock captureDimensionsBottomTextBlock;

      public FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles;

      public BehaviorSubject<bool> rectDragable;

      public FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect;

      public FSharpRef<bool> dragInProgress;

      public FSharpRef<bool> closing;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal DragHandler(FSharpFunc<Unit, Unit> cancel, Window<Keys> window, MelriTra.InkWindow.CutoutController cutoutController, Container<Keys, NativeBitmapImage> cutoutContainer, Container<Keys, NativeBitmapImage> captureSurfaceContainer, Container<Keys, NativeBitmapImage> captureDragGrid, Container<Keys, NativeBitmapImage> captureButtonsGrid, Container<Keys, NativeBitmapImage> captureButtonsRevealGrid, TextBlock captureDimensionsTopTextBlock, TextBlock captureDimensionsBottomTextBlock, FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> selectionRectangles, BehaviorSubject<bool> rectDragable, FSharpRef<FSharpOption<MelriTra.InkWindow.Rect>> currentRect, FSharpRef<bool> dragInProgress, FSharpRef<bool> closing)
      {
        this.cancel = cancel;
        this.window = window;
        this.cutoutController = cutoutController;
        this.cutoutContainer = cutoutContainer;
        this.captureSurfaceContainer = captureSurfaceContainer;
        this.captureDragGrid = captureDragGrid;
        this.captureButtonsGrid = captureButtonsGrid;
        this.captureButtonsRevealGrid = captureButtonsRevealGrid;
        this.captureDimensionsTopTextBlock = captureDimensionsTopTextBlock;
        this.captureDimensionsBottomTextBlock = captureDimensionsBottomTextBlock;
        this.selectionRectangles = selectionRectangles;
        this.rectDragable = rectDragable;
        this.currentRect = currentRect;
        this.dragInProgress = dragInProgress;
        this.closing = closing;
      }

      public override Unit Invoke(Tuple<Point, Point, MelriTra.MouseUtils.DragState> tupledArg)
      {
        var matchValue = tupledArg;
        var start = matchValue.Item1;
        var end = matchValue.Item2;
        var ds = matchValue.Item3;
        CaptureSurface.FRect rect = CaptureSurface.rectBetween(start, end);
        FSharpOption<MelriTra.InkWindow.Rect> captureRect = CaptureSurface.pointsToCaptureRect<Keys>(this.window, new Tuple<Point, Point>(start, end));
        bool shouldShowButtonsInsideRect;
        // A downward drag wants the strip below the rect, so the strip goes inside when the rect's
        // bottom plus 30 passes the surface height. An upward drag wants it above, so it goes
        // inside when rect.y minus the strip height is below 0. Example: surface height 1000, rect
        // y 900, height 80 gives 980 + 30 = 1010 > 1000, so inside.
        if (start.Y < end.Y)
        {
          // captureSurfaceContainer.height must already hold a value, which SurfaceSizeHandler
          // sets once the window container has both a height and a width.
          shouldShowButtonsInsideRect = (rect.yValue + rect.heightValue) + ((double)30) > this.captureSurfaceContainer.height.Value.Value;
        }
        else
        {
          shouldShowButtonsInsideRect = rect.yValue - this.captureButtonsGrid.height.Value.Value < (double)0;
        }

        var shouldShowButtonsInsideRect_ = shouldShowButtonsInsideRect;
        // Start clears closing so this drag's later cancel can fire, stops the strip taking input
        // and hides both outlines. dragInProgress is not set here but on the first move.
        if (ds.IsStart)
        {
          this.closing.contents = false;
          // Buttons left from a previous drag stop taking clicks while a new region is drawn.
          this.captureButtonsGrid.hitTestVisible.OnNext(false);
          FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> toprect = this.selectionRectangles;
          FSharpList<Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool>> rectidxs = toprect.TailOrNull;
          while (rectidxs != null)
          {
            Tuple<StrokeProperties, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>, bool> matchValue0 = toprect.HeadOrDefault;
            StrokeProperties s = matchValue0.Item1;
            s.visible.OnNext(false);
            toprect = rectidxs;
            rectidxs = toprect.TailOrNull;
          }

          return null;
        }
        else if (ds.IsEnd)
        {
          // Clearing dragInProgress waits for a 10 ms sleep and a dispatch, so the mouse-up that
          // ends this drag still finds the flag set.
          FSharpAsync<Unit> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new CaptureSurface.ClearDragInProgressDelay<Keys>(this.window, this.dragInProgress));
          FSharpAsync.Start(computation, FSharpOption<System.Threading.CancellationToken>.None);
          // The buttons become clickable and the drag grid stops taking input, so no new drag
          // starts from it.
          this.captureButtonsGrid.hitTestVisible.OnNext(true);
          this.captureDragGrid.hitTestVisible.OnNext(false);
          // A drag too small for a pixel rect, as traced in pointsToCaptureRect, cancels the whole
          // capture directly, without cancelOnce or its closing flag.
          if (CaptureSurface.pointsToCaptureRect<Keys>(this.window, new Tuple<Point, Point>(start, end)) != null)
          {
            Tuple<Point, Point> captureRectAndShowButtonsInside = new Tuple<Point, Point>(start, end);
            // The points are passed rather than the rect, because showCaptureButtons recomputes
            // the rect and uses start and end to choose the slide direction.
            CaptureSurface.showCaptureButtons<Keys, NativeBitmapImage>(this.window, this.captureButtonsRevealGrid, this.rectDragable, this.currentRect, FSharpOption<Tuple<Point, Point>>.Some(captureRectAndShowButtonsInside), shouldShowButtonsInsideRect_);
            return null;
          }

          return this.cancel.Invoke(null);
        }
        else
        {
          // Any state other than Start or End is handled as a move.
          CaptureSurface.updateDrag<Keys, NativeBitmapImage>(this.window, this.cutoutController, this.cutoutContainer, this.captureButtonsGrid, this.captureButtonsRevealGrid, this.captureDimensionsTopTextBlock, this.captureDimensionsBottomTextBlock, this.selectionRectangles, this.dragInProgress, start, end, rect, captureRect, shouldShowButtonsInsideRect_, null);
          return null;
        }
      }
    }

    /// <summary>
    /// Drops the stylus points and snaps start and end to the pixel grid, keeping the drag state.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ScaleDragPoints<Keys> : FSharpFunc<Tuple<Point, Point, FSharpOption<CrossPlatformUI.StylusPoint[]>, MelriTra.MouseUtils.DragState>, Tuple<Point, Point, MelriTra.MouseUtils.DragState>>
    {
      public Window<Keys> window;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ScaleDragPoints(Window<Keys> window)
      {
        this.window = window;
      }

      public override Tuple<Point, Point, MelriTra.MouseUtils.DragState> Invoke(Tuple<Point, Point, FSharpOption<CrossPlatformUI.StylusPoint[]>, MelriTra.MouseUtils.DragState> tupledArg)
      {
        Point start = tupledArg.Item1;
        Point end = tupledArg.Item2;
        var ds = tupledArg.Item4;
        double scale = this.window.uiScale.Value;
        // Both points pass through floorToPixelGrid with the current uiScale before reaching the drag handler.
        Point scaledStartPoint = CaptureSurface.floorToPixelGrid(scale, start);
        Point scaledEndPoint = CaptureSurface.floorToPixelGrid(scale, end);
        return new Tuple<Point, Point, MelriTra.MouseUtils.DragState>(scaledStartPoint, scaledEndPoint, ds);
      }
    }

    /// <summary>
    /// Passes each drag event, whatever its state, only while rectDragable is true, without looking
    /// at the event's content. An End arriving after dragging was switched off is dropped like any
    /// other event.
    /// </summary>
    [global::System.Serializable]
    internal sealed class DragEnabledFilter : FSharpFunc<Tuple<Point, Point, FSharpOption<CrossPlatformUI.StylusPoint[]>, MelriTra.MouseUtils.DragState>, bool>
    {
      public BehaviorSubject<bool> rectDragable;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal DragEnabledFilter(BehaviorSubject<bool> rectDragable)
      {
        this.rectDragable = rectDragable;
      }

      public override bool Invoke(Tuple<Point, Point, FSharpOption<CrossPlatformUI.StylusPoint[]>, MelriTra.MouseUtils.DragState> dragArgs)
      {
        return this.rectDragable.Value;
      }
    }
  }
}

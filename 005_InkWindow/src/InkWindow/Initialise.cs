/*
 * Builds one screen's ink window and wires it to the shared view model. loadInkWindowStandard
 * creates the window, a dictionary of named layout grids, a list of disposables and the undo
 * state, then calls initialiseInkWindow. That method subscribes view-model streams to window and
 * container properties and builds the ink, text, shapes, tooltip, capture and highlighted-cursor
 * surfaces. It queues each surface through addChildDeferred rather than adding it at once, so
 * nothing reaches a grid until loadInkWindowStandard replays the queue after initialiseInkWindow
 * returns. Subscriptions go through addToDispList and the list is handed to DisposeWindow when the
 * window closes; the shared undoInProgress flag keeps strokes set by undo or clearing from being
 * recorded as new undo states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static MelriTra.InkCanvas;
using static MelriTra.InkWindow;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Reflection;
using static CrossPlatformUI;

namespace InkWindow
{
    public static partial class Initialise
    {
        //a function to easily add to the startup functions
        internal static void addChildDeferred<a,b>(FSharpRef<FSharpList<FSharpFunc<Unit,Unit>>> defferedAddChilds, BehaviorSubject<Content<a,b>[]> container, Content<a,b> child){
            // Prepends a thunk instead of calling addChild, so the list holds the newest entry
            // first and no child is attached until a caller invokes the thunks;
            // loadInkWindowStandard reverses the list to run them in call order.
            defferedAddChilds.contents = FSharpList<FSharpFunc<Unit,Unit>>.Cons(
                FSharpFunc<Unit,Unit>.FromConverter(_ => {
                    CrossPlatformUI.addChild(container, child);
                    // F# unit is represented as null in C#, so null is the thunk's return value.
                    return null;
                }),
                defferedAddChilds.contents
            );
        }

        // the point at the given angle (radians) on the unit circle around (0,0)
        internal static Point circlePointAt(double angle){
            return ConvertAngle.Instance.Invoke(angle);
        }

        // easy use of the useful reflection for union types
        internal static string getUnionCaseName<a>(a x){
            // GetUnionFields returns the case info and its field values; only the case's name is
            // kept, and null passes None for the optional binding flags.
            return FSharpValue.GetUnionFields(x, typeof(a), null).Item1.Name;
        }

        /// <summary>
        /// Wires one window's behaviour and builds its surfaces, queueing each surface on
        /// defferedAddChilds in stacking order, then returns the handles callers use to close,
        /// show, hide, dispatch to, read and clear the window.
        /// </summary>
        internal static InkWindowInfo initialiseInkWindow<Keys, NativeBitmapImage>(
            LoadInkWindowParams<Keys, NativeBitmapImage> pars,
            Images.ImageLibrary<NativeBitmapImage> images,
            Content<Keys, NativeBitmapImage> windowContent,
            Container<Keys, NativeBitmapImage> windowContainer,
            Window<Keys> window,
            FSharpFunc<string, Container<Keys, NativeBitmapImage>> getContainer,
            FSharpFunc<string, BehaviorSubject<Content<Keys, NativeBitmapImage>[]>> getChildren,
            FSharpFunc<IDisposable, Unit> addToDispList,
            BehaviorSubject<double> uiScale,
            FSharpRef<bool> undoInProgress,
            FSharpFunc<Stroke[], Unit> newInkUndoState, 
            Subject<TextItem[]> newTextUndoState, 
            BehaviorSubject<bool> windowHasFocus,
            FSharpRef<FSharpList<FSharpFunc<Unit,Unit>>> defferedAddChilds,
            Unit unitVar0
        ){

            windowContainer.loaded.Subscribe(_ => {
                // where a click through change is dependent on more than one variable
                var whiteboardAndBrushMode = pars.viewModel.WhiteboardMode
                    .CombineLatest(pars.viewModel.BrushMode, (whiteboardMode, brushMode) => Tuple.Create(whiteboardMode, brushMode));

                // Click-through is true when ink is hidden, or when the brush is Cursor or
                // HighlightedCursor with the whiteboard off; for example InkVisible true, Cursor,
                // whiteboard Off gives true, while the same with whiteboard White gives false.
                // DistinctUntilChanged pushes only real changes, and CombineLatest emits nothing
                // until every source has emitted once.
                addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
                    FSharpFunc<bool, Unit>.FromConverter(clickThrough => {
                        window.clickThrough.OnNext(clickThrough);
                        return null;
                    }),
                    pars.viewModel.InkVisible
                        .CombineLatest(whiteboardAndBrushMode, (inkVisible, modes) => {
                            var whiteboardMode = modes.Item1;
                            var brushMode = modes.Item2;

                            // The highlighted cursor counts as cursor mode, so it also lets clicks
                            // through.
                            var inCursorMode = brushMode.IsCursor || brushMode.IsHighlightedCursor;

                            return !inkVisible || (inCursorMode && whiteboardMode.IsOff);
                        })
                        .DistinctUntilChanged()));
            });

            // Sets the whiteboard grid's colour and opacity from the global mode, narrowed to one
            // screen when singleScreenWhiteboardMode is set.
            addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
                FSharpFunc<Tuple<FSharpOption<int>, ViewModel.WhiteboardMode>, Unit>.FromConverter(t => {
                    var singleScreenWhiteboardMode = t.Item1;
                    var mode = t.Item2;
                    // A null option is None, so every screen follows the mode; Some 1 on the
                    // window whose index is 0 turns White into Off here, giving transparent with
                    // opacity 0.
                    if (singleScreenWhiteboardMode != null 
                            && singleScreenWhiteboardMode.Value != pars.index){
                        mode = ViewModel.WhiteboardMode.Off;
                    }

                    Color color;
                    if (mode.IsWhite){
                        color = Colors.white;
                    }
                    else if (mode.IsBlack){
                        color = Colors.black;
                    }
                    else{
                        color = Colors.transparent;
                    }

                    // The background is always Some colour, transparent when off, and opacity
                    // below hides the grid as well.
                    getContainer.Invoke("whiteboard").background.OnNext(FSharpOption<Color>.Some(color));

                    var opacity = mode.IsOff ? 0 : 1;
                    getContainer.Invoke("whiteboard").opacity.OnNext(opacity);
                    return null;
                }),
                pars.singleScreenWhiteboardMode
                    .CombineLatest(pars.viewModel.WhiteboardMode, (singleScreenWhiteboardMode, mode) => Tuple.Create(singleScreenWhiteboardMode, mode))));

            // The ink surface returns its content, the container used for opacity and mouse-wheel
            // wiring below, and the controller that reads and sets strokes.
            var (contentStandard, inkCanvasContainer, inkCanvasController) = 
                InkSurface.createInkSurfaceStandard(
                    pars.viewModel,
                    uiScale,
                    pars.initialInkStrokes,
                    pars.toolsTrackTheirOwnSize,
                    window,
                    windowContainer,
                    pars.createWPFInkCanvas,
                    addToDispList,
                    pars.previewFeatures,
                    pars.logger
                    );

            // Queued only; it joins inkCanvasGrid when loadInkWindowStandard replays the queue.
            addChildDeferred(defferedAddChilds, getChildren.Invoke("inkCanvasGrid"), contentStandard);

            // Each canvas change is recorded as an ink undo state holding all current strokes,
            // except while undoInProgress is set, so strokes set from an undo state or by clearing
            // are not recorded again.
            inkCanvasController.newUndoState.Subscribe(_ => {
                if (!undoInProgress.contents){
                    newInkUndoState.Invoke(inkCanvasController.getCurrentStrokes.Invoke(null));
                }
            });

            // Applies a restored undo state: strokes go to the canvas with undoInProgress held
            // true around the call, then the text items go out on newTextUndoState, which the text
            // surface receives.
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                FSharpFunc<Tuple<Stroke[], TextItem[]>, Unit>.FromConverter(t => {
                    var strokes = t.Item1;
                    var textItems = t.Item2;

                    // Setting the flag before and clearing it after setCurrentStrokes is what
                    // suppresses any undo state the canvas raises during the call.
                    undoInProgress.contents = true;
                    inkCanvasController.setCurrentStrokes.Invoke(strokes);
                    undoInProgress.contents = false;

                    newTextUndoState.OnNext(textItems);
                    return null;
                })
            ,pars.newUndoState));

            /* ---- Other content ---- */
            var (cs, clearText, getText) = 
                TextSurface.createTextSurface(
                    pars.initialText, 
                    pars.viewModel.BrushMode, 
                    pars.viewModel.FadingInkMode, 
                    windowHasFocus, 
                    pars.viewModel, 
                    pars.toolsTrackTheirOwnSize, 
                    pars.viewModel.CurrentColor, 
                    newTextUndoState,
                    FSharpFunc<TextItem[], Unit>.FromConverter(tcs => pars.addNewUndoState.Invoke(UndoState.NewText(tcs))),

                    // a mouse control which only listens to left button down events
                    getContainer.Invoke("rootGrid").mouseMove.Where(args => args.leftButtonDown)
                        .Merge(getContainer.Invoke("rootGrid").mouseDown)
                        .Select(args => args.point),

                    windowContainer,
                    images,
                    addToDispList,
                    pars.logger
                    );

            // The text surface is queued first for rootGrid, ahead of shapes, tooltips, capture
            // and the highlighted cursor.
            addChildDeferred(defferedAddChilds, getChildren.Invoke("rootGrid"), cs);

            // Samples the unit circle once at 1° to 360°; i = 90 gives π/2, and i = 360 gives 2π,
            // the same point as angle 0, so each ellipse stroke closes on itself. Every ellipse
            // reuses this array.
            var circlePoints = Enumerable.Range(1, 360)
                .Select(i => circlePointAt(i * (Math.PI / 180)))
                .ToArray();

            // Called by the shapes surface when a shape is finished: the shape becomes a polyline
            // stroke, fading or permanent, and then an ink undo state is recorded.
            var drawingFinishCallback = FSharpFunc<Tuple<ShapesSurface.DrawnShape, Color, double, bool>, Unit>.FromConverter(t => {
                var (drawnShape, color, width, isVisible) = t;
                // Reads the fading mode at the time the shape finishes; a None result means the
                // stroke is added without fading, otherwise its two spans are the fade in and fade
                // out times.
                var fadingInkModeTuple = Utils.fadingInkModeToTimeSpans(pars.viewModel.FadingInkMode.Value);

                // A line is a two-point stroke from Item1 to Item2.
                if (drawnShape.IsLine) {
                    var line = (ShapesSurface.DrawnShape.Line)drawnShape;
                    var topRight = line.Item2;
                    var bottomLeft = line.Item1;
                    if (fadingInkModeTuple != null){
                        var inTime = fadingInkModeTuple.Value.Item1;
                        var outTime = fadingInkModeTuple.Value.Item2;

                        inkCanvasController.addFadingStroke.Invoke(new Tuple<Point[], Color, double, bool, TimeSpan, TimeSpan>(
                            new []{bottomLeft, topRight},
                            color,
                            width,
                            isVisible,
                            inTime,
                            outTime));
                    } else {
                        inkCanvasController.addStroke.Invoke(new Tuple<Point[], Color, double, bool>(
                            new []{bottomLeft, topRight},
                            color,
                            width,
                            isVisible));
                    }
                } else if (drawnShape.IsRectangle) {
                    // Item1 is the first corner, Item2 the width and Item3 the height; corner
                    // (10,20) with width 30 and height 5 gives (10,20), (40,20), (40,25), (10,25)
                    // and back to (10,20), the repeated first point closing the outline.
                    var rectangle = (ShapesSurface.DrawnShape.Rectangle)drawnShape;
                    var width2 = rectangle.Item2;
                    var topLeft = rectangle.Item1;
                    var height2 = rectangle.Item3;
                    var topRight = new Point(topLeft.X + width2, topLeft.Y);
                    var bottomRight = new Point(topLeft.X + width2, topLeft.Y + height2);
                    var bottomLeft = new Point(topLeft.X, topLeft.Y + height2);

                    Point[] points = new []{topLeft, topRight, bottomRight, bottomLeft, topLeft};

                    if (fadingInkModeTuple != null){
                        var inTime = fadingInkModeTuple.Value.Item1;
                        var outTime = fadingInkModeTuple.Value.Item2;

                        inkCanvasController.addFadingStroke.Invoke(new Tuple<Point[], Color, double, bool, TimeSpan, TimeSpan>(
                            points,
                            color,
                            width,
                            isVisible,
                            inTime,
                            outTime));
                    } else {
                        inkCanvasController.addStroke.Invoke(new Tuple<Point[], Color, double, bool>(
                            points,
                            color,
                            width,
                            isVisible));
                    }
                } else if (drawnShape.IsEllipse) {
                    var ellipse = (ShapesSurface.DrawnShape.Ellipse)drawnShape;
                    var height2 = ellipse.Item3;
                    var width2 = ellipse.Item2;
                    var topLeft = ellipse.Item1;

                    // Scales the shared unit-circle points by the two radii and moves them to the
                    // centre, Item1. A 0 width or height collapses the ellipse into a line.
                    Point[] points = Array.ConvertAll(circlePoints, (circle) => new CrossPlatformUI.Point(
                                    circle.X * width2 + topLeft.X,
                                    circle.Y * height2 + topLeft.Y
                                ));

                    // Same fading choice as the other shapes, using the 360 scaled points.
                    if (fadingInkModeTuple != null){
                        var inTime = fadingInkModeTuple.Value.Item1;
                        var outTime = fadingInkModeTuple.Value.Item2;

                        inkCanvasController.addFadingStroke.Invoke(new Tuple<Point[], Color, double, bool, TimeSpan, TimeSpan>(
                            points,
                            color,
                            width,
                            isVisible,
                            inTime,
                            outTime));
                    } else {
                        inkCanvasController.addStroke.Invoke(new Tuple<Point[], Color, double, bool>(
                            points,
                            color,
                            width,
                            isVisible));
                    }
                } else if (drawnShape.IsArrow){
                    // The arrow is a single stroke: the shaft from src to dst, then from dst out
                    // to wing1, back to dst and out to wing2; repeating dst makes both wings start
                    // at the tip.
                    var arrow = (ShapesSurface.DrawnShape.Arrow)drawnShape;
                    var src = arrow.Item1;
                    var dst = arrow.Item2;
                    var wing1 = arrow.Item3;
                    var wing2 = arrow.Item4;

                    var points = new CrossPlatformUI.Point[]{src, dst, dst, wing1, dst, wing2};

                    if (fadingInkModeTuple != null){
                        var inTime = fadingInkModeTuple.Value.Item1;
                        var outTime = fadingInkModeTuple.Value.Item2;

                        inkCanvasController.addFadingStroke.Invoke(new Tuple<Point[], Color, double, bool, TimeSpan, TimeSpan>(
                            points,
                            color,
                            width,
                            isVisible,
                            inTime,
                            outTime));
                    } else {
                        inkCanvasController.addStroke.Invoke(new Tuple<Point[], Color, double, bool>(
                            points,
                            color,
                            width,
                            isVisible));
                    }
                }

                // Records all current strokes as an undo state after the shape is added, whichever
                // branch ran, including for an unmatched shape case.
                return newInkUndoState.Invoke(inkCanvasController.getCurrentStrokes.Invoke(null));
            });

            // The shapes surface receives drawingFinishCallback and calls it with each finished
            // shape.
            var shapesContent = ShapesSurface.createShapesSurface<Keys, NativeBitmapImage>(
                pars.viewModel.BrushMode,
                pars.viewModel.CurrentColor,
                pars.viewModel,
                pars.toolsTrackTheirOwnSize,
                drawingFinishCallback,
                pars.isShiftKeyDown,
                uiScale,
                pars.osType,
                addToDispList,
                pars.previewFeatures,
                pars.logger
            );

            // Queued after the text surface, so it is added after it in rootGrid.
            addChildDeferred(defferedAddChilds, getChildren.Invoke("rootGrid"), shapesContent);

            var toolTipContent = ToolTipSurface.createToolTipSurfaceStandard(
                                pars.viewModel,
                                pars.viewModel.LineToolTipShown,
                                pars.viewModel.EllipseToolTipShown,
                                pars.viewModel.RectangleToolTipShown,
                                pars.viewModel.ArrowToolTipShown,
                                pars.showTooltipForBrushMode,
                                pars.viewModel.BrushMode,
                                pars.viewModel.Lang,
                                uiScale,
                                addToDispList,
                                window,
                                windowContainer,
                                pars.osType,
                                pars.showMonitorId,
                                pars.index
                           );

            // Tooltips are queued after shapes and before the capture and highlighted-cursor
            // surfaces.
            addChildDeferred(defferedAddChilds, getChildren.Invoke("rootGrid"), toolTipContent);

            // Both refs start at the current mode, so before any change previous and current are
            // equal.
            FSharpRef<ViewModel.BrushMode> previousBrushMode = new FSharpRef<ViewModel.BrushMode>(pars.viewModel.BrushMode.Value);
            FSharpRef<ViewModel.BrushMode> curBrushMode = new FSharpRef<ViewModel.BrushMode>(pars.viewModel.BrushMode.Value);
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                FSharpFunc<ViewModel.BrushMode, Unit>.FromConverter(brushMode => {
                    // On each distinct mode change the refs shift; going from Pen to Screenshot
                    // leaves previous as Pen and current as Screenshot, which is the mode
                    // captureFinished and captureCancelled return to.
                    previousBrushMode.contents = curBrushMode.contents;
                    curBrushMode.contents = brushMode;
                    return null;
                }),
                pars.viewModel.BrushMode.DistinctUntilChanged()));

            // When a capture finishes the earlier brush mode comes back, except that a previous
            // Screenshot mode becomes Cursor; the region and flag then go to takeScreenshot.
            var captureFinished = FSharpFunc<Tuple<FSharpOption<MelriTra.InkWindow.Rect>, bool>, Unit>.FromConverter(t => {
                var range = t.Item1;
                var flag = t.Item2;

                var nextBrushMode = previousBrushMode.contents.IsScreenshot
                    ? ViewModel.BrushMode.Cursor
                    : previousBrushMode.contents;
                pars.viewModel.BrushMode.OnNext(nextBrushMode);

                // A null range is None and passes on as None; otherwise the region is paired with
                // this window's screen info.
                var rangeOnScreen = range == null
                    ? null
                    : FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>.Some(
                        new Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>(range.Value, pars.screenInfo));

                return pars.takeScreenshot.Invoke(
                    new Tuple<FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>, bool>(rangeOnScreen, flag));
            });

            // Cancelling returns to the previous mode as it is, with no Screenshot-to-Cursor
            // substitution.
            var captureCancelled = FSharpFunc<Unit, Unit>.FromConverter(_ => {
                pars.viewModel.BrushMode.OnNext(previousBrushMode.contents);
                return null;
            });

            var captureContent = CaptureSurface.initialiseCaptureSurface(
                pars.viewModel.BrushMode, 
                pars.screenshotOfRegion,
                captureFinished,
                captureCancelled,
                pars.viewModel.Lang,
                pars.viewModel.ToolbarClicked,
                window,
                windowContainer, 
                pars.createNativeCutout, 
                images,
                pars.accentColor,
                pars.osType,
                addToDispList,
                pars.testMode,
                pars.logger
            );

            // The capture surface is queued after the tooltips.
            addChildDeferred(defferedAddChilds, getChildren.Invoke("rootGrid"), captureContent);

            // The highlighted cursor is the last queued surface, so it is added after every other
            // rootGrid surface, before the border markers.
            var highlightCursor = HighlightedCursorSurface.createHighlightedCursorSurface<Keys, Keys, NativeBitmapImage>(
                                                                pars.viewModel,
                                                                addToDispList,
                                                                pars.globalMouseLocation,
                                                                pars.globalMouseDownState,
                                                                pars.toolsTrackTheirOwnSize,
                                                                window,
                                                                windowHasFocus,
                                                                pars.previewFeatures
                                                            );

            addChildDeferred(defferedAddChilds, getChildren.Invoke("rootGrid"), highlightCursor);

            // The text, ink canvas and shapes containers; a wheel turn over any of them can change
            // the pen size.
            var contentsForWhiteboard = FSharpList<Container<Keys,NativeBitmapImage>>.Cons(CrossPlatformUI.getContentContainer(cs), 
                                    FSharpList<Container<Keys,NativeBitmapImage>>.Cons(inkCanvasContainer, 
                                    FSharpList<Container<Keys,NativeBitmapImage>>.Cons(CrossPlatformUI.getContentContainer(shapesContent), 
                                    FSharpList<Container<Keys,NativeBitmapImage>>.Empty)));

            foreach (var content in contentsForWhiteboard){
                addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                    FSharpFunc<double, Unit>.FromConverter(args => {
                        // Only when the mouseWheelChangesSize setting is on at the time of the
                        // event; otherwise the wheel is ignored.
                        if (pars.mouseWheelChangesSize.Value){
                            // A negative delta such as -120 calls penSizeUp; any other value, zero
                            // included, calls penSizeDown.
                            if (args < 0){
                                return pars.penSizeUp.Invoke(null);
                            }
                            else{
                                return pars.penSizeDown.Invoke(null);
                            }
                        }
                        return null;
                    }),
                    content.mouseWheel));
            }

            // Cutout mode is Screenshot or ScreenshotOfRegion. In it the window stays opaque and
            // only the ink canvas follows InkVisible; in every other mode the whole window follows
            // InkVisible and the canvas stays at 1.
            addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
                FSharpFunc<Tuple<bool, bool>, Unit>.FromConverter(t => {
                    var cutoutMode = t.Item1;
                    var isInkVisible = t.Item2;
                    if (cutoutMode){
                        windowContainer.opacity.OnNext(1);
                        inkCanvasContainer.opacity.OnNext(isInkVisible ? 1 : 0);
                        return null;
                    }
                    windowContainer.opacity.OnNext(isInkVisible ? 1 : 0);
                    inkCanvasContainer.opacity.OnNext(1);
                    return null;
                }),
                pars.viewModel.BrushMode.Select(_arg4 => _arg4.IsScreenshot || _arg4.IsScreenshotOfRegion)
                    .DistinctUntilChanged()
                    .CombineLatest(pars.viewModel.InkVisible, (cutoutMode, isInkVisible) => Tuple.Create(cutoutMode, isInkVisible))));

            // Each makeTopMost signal is forwarded to the window's updateTopMost.
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                FSharpFunc<Unit, Unit>.FromConverter(x => {
                    window.updateTopMost.OnNext(null);
                    return null;
                }),
                pars.makeTopMost));

            // Runs after all the wiring above but before any queued child is added, since the
            // queue is replayed only after this method returns.
            pars.initialWindowToNativeWindow.Invoke(windowContent);

            // An exception thrown while pushing close is rethrown wrapped, with the original as
            // its inner exception.
            var closeFunc = FSharpFunc<Unit, Unit>.FromConverter(x => {
                try {
                    window.close.OnNext(null);
                } catch (Exception e) {
                    throw new Exception("Error occured when trying to close Ink Window", e);
                }
                return null;
            });
            // Show, hide and dispatch pass their argument straight to the window's subjects.
            var showFunc = FSharpFunc<Unit, Unit>.FromConverter(x => {
                window.show.OnNext(x);
                return null;
            });
            var hideFunc = FSharpFunc<Unit, Unit>.FromConverter(x => {
                window.hide.OnNext(x);
                return null;
            });
            var dispatchFunc = FSharpFunc<FSharpFunc<Unit, Unit>, Unit>.FromConverter(f => {
                window.dispatch.OnNext(f);
                return null;
            });
            // Returns the canvas's current strokes array as a sequence.
            var extractStrokesFromCanvasFunc = FSharpFunc<Unit, IEnumerable<Stroke>>.FromConverter(
                x => inkCanvasController.getCurrentStrokes.Invoke(x).AsEnumerable());
            // Clears text, then empties the canvas with undoInProgress held true so the clearing
            // is not recorded as an ink undo state.
            var clearFunc = FSharpFunc<bool, Unit>.FromConverter(lastScreen => {
                clearText.Invoke(null);
                undoInProgress.contents = true;
                inkCanvasController.setCurrentStrokes.Invoke(Array.Empty<Stroke>());
                undoInProgress.contents = false;
                return null;
            });

            // True while a drag on the window container is in a phase other than End; it starts
            // false and DistinctUntilChanged emits only transitions.
            var isDragging = new BehaviorSubject<bool>(false);
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                FSharpFunc<bool, Unit>.FromConverter(value => {
                    isDragging.OnNext(value);
                    return null;
                }),
                MelriTra.MouseUtils.getDragObservableCrossPlatform(
                        windowContainer,
                        new BehaviorSubject<bool>(false),
                        new BehaviorSubject<bool>(false),
                        pars.osType.IsWindows)
                    .Select(drag => !drag.Item4.IsEnd)
                    .DistinctUntilChanged()));

            // The BehaviorSubject holding unit emits one unit to each new subscriber straight
            // away.
            var inkWindowInfo = new InkWindowInfo(
                closeFunc,
                showFunc,
                hideFunc,
                dispatchFunc,
                extractStrokesFromCanvasFunc,
                getText,
                clearFunc,
                isDragging,
                new BehaviorSubject<Unit>(null).Select<Unit, Unit>(_ => null),
                pars.index,
                pars.primary
            );
            return inkWindowInfo;
        }

        /// <summary>
        /// Builds one ink window for one screen: the window and its layout (the whiteboard, the
        /// ink canvas grid, the grid every other surface goes into, and the border markers with
        /// the screen's name that show until the window has loaded), the icon images, and the
        /// undo plumbing. It then wires the surfaces with initialiseInkWindow, adds the queued
        /// children in the order they were queued, and hands back the window's controls.
        /// </summary>
        public static InkWindowInfo loadInkWindowStandard<Keys, NativeBitmapImage>(LoadInkWindowParams<Keys, NativeBitmapImage> pars)
        {
            // Mutable list of every subscription and resource for this window; AddToDispList wraps
            // the ref and the list is handed to DisposeWindow on close.
            var dispList = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);
            FSharpFunc<IDisposable, Unit> addToDispList = new AddToDispList(dispList);

            // The window's state as subjects: two start at the screen's bounds.x and bounds.y,
            // TopMost and Borderless are set, and the rest start at false, 1, empty, None or
            // identity point maps.
            var window = new Window<Keys>(new Subject<Unit>(), new BehaviorSubject<TopMostMode>(TopMostMode.TopMost), new BehaviorSubject<bool>(false),
                new BehaviorSubject<Tuple<Point, FSharpOption<string>>>(new Tuple<Point, FSharpOption<string>>(zeroPoint, null)),
                new BehaviorSubject<double>(pars.screenInfo.bounds.x), new BehaviorSubject<double>(pars.screenInfo.bounds.y), new BehaviorSubject<bool>(false),
                new BehaviorSubject<double>(1), new BehaviorSubject<double>(1), new BehaviorSubject<FSharpOption<Rectangle>>(null),
                new Subject<Unit>(), new Subject<Unit>(), new Subject<FSharpFunc<Unit, Unit>>(), new BehaviorSubject<bool>(false), new BehaviorSubject<bool>(true),
                new BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>>(null), new Subject<Unit>(), new Subject<Unit>(), new Subject<Unit>(),
                new BehaviorSubject<double>(1), new BehaviorSubject<string>(""), new BehaviorSubject<Style>(Style.Borderless), new Subject<Unit>(),
                new Subject<Tuple<Keys[], Keys>>(), new Subject<Tuple<Keys[], Keys>>(), new BehaviorSubject<Tuple<Keys[], Keys[]>>(new Tuple<Keys[], Keys[]>(Array.Empty<Keys>(), Array.Empty<Keys>())),
                new BehaviorSubject<FSharpFunc<Point, Point>>(FSharpFunc<Point, Point>.FromConverter(p => p)), new BehaviorSubject<FSharpFunc<Point, Point>>(FSharpFunc<Point, Point>.FromConverter(p => p)));
            // The window's uiScale is shared with every surface built below.
            var uiScale = window.uiScale;

            // Every named piece of the layout, found again through getContent.
            var contents = new Dictionary<string, Content<Keys, NativeBitmapImage>>();
            // Names the content's container and registers it for lookup; registering a name again
            // replaces the earlier entry.
            Func<string, Content<Keys, NativeBitmapImage>, Content<Keys, NativeBitmapImage>> named = (name, content) => {
                getContentContainer(content).name.OnNext(FSharpOption<string>.Some(name));
                contents[name] = content;
                return content;
            };
            // Each grid starts with an empty children array.
            Func<string, Content<Keys, NativeBitmapImage>> newGrid = name =>
                named(name, Content<Keys, NativeBitmapImage>.NewGrid(createNewContainer<Keys, NativeBitmapImage>(), new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>())));
            // Looking up an unknown name throws KeyNotFoundException.
            var getContent = FSharpFunc<string, Content<Keys, NativeBitmapImage>>.FromConverter(name => contents[name]);
            var getContainer = FSharpFunc<string, Container<Keys, NativeBitmapImage>>.FromConverter(name => getContentContainer(contents[name]));
            // Only grids have children; asking for a non-grid name such as titleTextBlock fails
            // the cast.
            var getChildren = FSharpFunc<string, BehaviorSubject<Content<Keys, NativeBitmapImage>[]>>.FromConverter(name => ((Content<Keys, NativeBitmapImage>.Grid)contents[name]).Item2);
            var getTextBlock = new GetTextBlock<Keys, NativeBitmapImage>(getContent);

            var rootGrid = newGrid("rootGrid");
            var whiteboard = newGrid("whiteboard");
            var inkCanvasGrid = newGrid("inkCanvasGrid");
            // Holds the accent-coloured border, 4 thick on each side, and the title; the colour is
            // read once from accentColor when the window is built.
            var borderMarkersGrid = newGrid("BorderMarkersGrid");
            var borderMarker = Content<Keys, NativeBitmapImage>.NewBorder(createNewContainer<Keys, NativeBitmapImage>(),
                new BehaviorSubject<Content<Keys, NativeBitmapImage>>(newGrid("BorderMarkersInnerGrid")),
                new Border(new BehaviorSubject<Color>(pars.accentColor.Value), new BehaviorSubject<Tuple<double, double, double, double>>(new Tuple<double, double, double, double>(4, 4, 4, 4))));
            var titleTextBlock = named("titleTextBlock", Content<Keys, NativeBitmapImage>.NewTextBlock(createNewContainer<Keys, NativeBitmapImage>(), createNewTextBlock()));
            // The title sits 16 in from the top-left corner.
            getContainer.Invoke("titleTextBlock").margin.OnNext(new Tuple<double, double, double, double>(16, 16, 0, 0));
            getContainer.Invoke("titleTextBlock").horizontalAlignment.OnNext(HorizontalAlignment.Left);
            getContainer.Invoke("titleTextBlock").verticalAlignment.OnNext(VerticalAlignment.Top);
            addChild(getChildren.Invoke("BorderMarkersGrid"), borderMarker);
            addChild(getChildren.Invoke("BorderMarkersGrid"), titleTextBlock);
            // The markers ignore hit testing so they do not catch pointer input meant for the
            // surfaces under them.
            getContainer.Invoke("BorderMarkersGrid").hitTestVisible.OnNext(false);
            // The whiteboard is added to rootGrid before inkCanvasGrid, so later children come
            // after it.
            addChild(getChildren.Invoke("rootGrid"), whiteboard);
            addChild(getChildren.Invoke("rootGrid"), inkCanvasGrid);

            // The window's own container, named and transparent; its loaded event starts the
            // click-through wiring and OnWindowLoaded.
            var windowContainer = createNewContainer<Keys, NativeBitmapImage>();
            windowContainer.name.OnNext(FSharpOption<string>.Some("inkWindow"));
            windowContainer.background.OnNext(FSharpOption<Color>.Some(Colors.transparent));
            var windowContent = Content<Keys, NativeBitmapImage>.NewWindow(windowContainer, new BehaviorSubject<Content<Keys, NativeBitmapImage>>(rootGrid), window);

            // The window covers its screen: the screen's pixels divided by its scale.
            new ResizeWindow<Keys, NativeBitmapImage>(windowContainer, window).Invoke(
                new Tuple<double, Tuple<double, double>>(pars.screenInfo.bounds.height, new Tuple<double, double>(pars.screenInfo.bounds.width, pars.screenInfo.scale)));

            // Take(1) limits OnWindowLoaded to the first loaded event.
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                new OnWindowLoaded<Keys, NativeBitmapImage>(window, getContainer, uiScale, addToDispList, pars.screenInfo, getTextBlock),
                windowContainer.loaded.Take(1)));
            // The hook's returned disposable joins the list and is disposed with the window.
            addToDispList.Invoke(pars.createInkWindowHook.Invoke(window));
            // Mirrors the window's active state for the text and highlighted-cursor surfaces.
            var windowHasFocus = new BehaviorSubject<bool>(false);
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<bool, Unit>.FromConverter(active => {
                windowHasFocus.OnNext(active);
                return null;
            }), window.active));
            // When the window closes, the whole disposal list, this subscription included, goes to
            // DisposeWindow.
            addToDispList.Invoke(window.closed.Subscribe(_ => new DisposeWindow(dispList).Invoke(null)));

            // Icons come from the embedded images.zip resource; the last argument is true only
            // above scale 1.0, so 1.5 gives true and 1.0 gives false.
            var images = Images.loadImageLibrary(
                typeof(Initialise).Assembly.GetManifestResourceStream("InkWindow.images.zip"),
                pars.imageFormatConverter, pars.colorTintImage, pars.screenInfo.scale > 1.0);

            // Shared with initialiseInkWindow: set around programmatic stroke changes so they do
            // not produce undo states.
            var undoInProgress = new FSharpRef<bool>(false);
            var newInkUndoState = new NewInkUndoState(StrokeUndoState.Instance, pars.addNewUndoState);
            var newTextUndoState = new Subject<TextItem[]>();
            // Filled by initialiseInkWindow through addChildDeferred and replayed below.
            var defferedAddChilds = new FSharpRef<FSharpList<FSharpFunc<Unit, Unit>>>(FSharpList<FSharpFunc<Unit, Unit>>.Empty);

            // The final null is the unit argument.
            var inkWindowInfo = initialiseInkWindow(pars, images, windowContent, windowContainer, window, getContainer, getChildren,
                addToDispList, uiScale, undoInProgress, newInkUndoState, newTextUndoState, windowHasFocus, defferedAddChilds, null);

            // The queue holds the newest first; run in call order, the surfaces stack the way
            // initialiseInkWindow queued them, with the border markers on top.
            foreach (var addDeferredChild in ListModule.Reverse(defferedAddChilds.contents)) {
                addDeferredChild.Invoke(null);
            }
            // Added after every queued surface, so the border markers and title come last in
            // rootGrid.
            addChild(getChildren.Invoke("rootGrid"), borderMarkersGrid);
            return inkWindowInfo;
        }
    }
}

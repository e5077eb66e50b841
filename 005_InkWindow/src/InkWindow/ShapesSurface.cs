/*
 * Builds a canvas of outline previews that follow a mouse drag while a line, rectangle, ellipse or
 * arrow tool is selected. When the drag ends, it turns that drag into a finished shape and hands
 * it to the finish callback with the colour and width. Every drag emission writes to a shared set
 * of point subjects (line ends, box corner and size, arrow wings), and the preview shapes are
 * bound to those subjects. dragToShape and arrowWings compute the shape itself, so the preview and
 * the final shape use the same corner and wing maths. A dragOpen flag, captured by the drag
 * subscription, makes sure each drag finishes at most once.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;

namespace InkWindow
{
    /// <summary>
    /// The line, rectangle, ellipse and arrow tools: a drag draws a preview, and the release hands
    /// the finished shape to the ink window, which turns it into a stroke. Holding Shift snaps a
    /// line or arrow to the nearest 45 degrees and makes a rectangle or ellipse square.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class ShapesSurface
    {
        /// <summary>
        /// A finished shape: a line from Item1 to Item2; a rectangle from its top-left Item1 with
        /// width Item2 and height Item3; an ellipse around its centre Item1 with the radii Item2
        /// and Item3; an arrow from Item1 to Item2 with its head's wing tips Item3 and Item4.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class DrawnShape
        {
            public static class Tags
            {
                public const int Line = 0;
                public const int Rectangle = 1;
                public const int Ellipse = 2;
                public const int Arrow = 3;
            }

            /// <summary>
            /// Each case class returns exactly one of the Tags constants, and the Is* properties
            /// only compare against it, so a new case needs both a new constant and its own
            /// override.
            /// </summary>
            public abstract int Tag { get; }
            public bool IsLine => Tag == Tags.Line;
            public bool IsRectangle => Tag == Tags.Rectangle;
            public bool IsEllipse => Tag == Tags.Ellipse;
            public bool IsArrow => Tag == Tags.Arrow;

            /// <summary>
            /// The case constructors are internal, so code outside this assembly builds shapes only
            /// through these factories.
            /// </summary>
            public static DrawnShape NewLine(Point item1, Point item2) => new Line(item1, item2);
            public static DrawnShape NewRectangle(Point item1, double item2, double item3) => new Rectangle(item1, item2, item3);
            public static DrawnShape NewEllipse(Point item1, double item2, double item3) => new Ellipse(item1, item2, item3);
            public static DrawnShape NewArrow(Point item1, Point item2, Point item3, Point item4) => new Arrow(item1, item2, item3, item4);

            [Serializable]
            public sealed class Line : DrawnShape
            {
                /// <summary>
                /// The fields are readonly, so a shape cannot change once it has been built.
                /// </summary>
                internal readonly Point item1;
                internal readonly Point item2;
                internal Line(Point item1, Point item2) { this.item1 = item1; this.item2 = item2; }
                public override int Tag => Tags.Line;
                public Point Item1 => item1;
                public Point Item2 => item2;
            }

            [Serializable]
            public sealed class Rectangle : DrawnShape
            {
                internal readonly Point item1;
                internal readonly double item2;
                internal readonly double item3;
                internal Rectangle(Point item1, double item2, double item3) { this.item1 = item1; this.item2 = item2; this.item3 = item3; }
                public override int Tag => Tags.Rectangle;
                public Point Item1 => item1;
                public double Item2 => item2;
                public double Item3 => item3;
            }

            [Serializable]
            public sealed class Ellipse : DrawnShape
            {
                internal readonly Point item1;
                internal readonly double item2;
                internal readonly double item3;
                internal Ellipse(Point item1, double item2, double item3) { this.item1 = item1; this.item2 = item2; this.item3 = item3; }
                public override int Tag => Tags.Ellipse;
                public Point Item1 => item1;
                public double Item2 => item2;
                public double Item3 => item3;
            }

            [Serializable]
            public sealed class Arrow : DrawnShape
            {
                internal readonly Point item1;
                internal readonly Point item2;
                internal readonly Point item3;
                internal readonly Point item4;
                internal Arrow(Point item1, Point item2, Point item3, Point item4) { this.item1 = item1; this.item2 = item2; this.item3 = item3; this.item4 = item4; }
                public override int Tag => Tags.Arrow;
                public Point Item1 => item1;
                public Point Item2 => item2;
                public Point Item3 => item3;
                public Point Item4 => item4;
            }
        }

        /// <summary>
        /// The two wing tips of an arrow head at dst: 30 degrees either side of the shaft, pointing
        /// back towards src, with a length that grows with the pen width.
        /// </summary>
        internal static Tuple<Point, Point> arrowWings(Point src, Point dst, double penWidth)
        {
            // Atan2 of src minus dst gives the direction from the tip back along the shaft, so
            // both wings fall behind the tip. For src (0,0) and dst (10,0) the angle is pi.
            double angle = Math.Atan2(src.Y - dst.Y, src.X - dst.X);
            // A pen width of 2 gives a wing length of 12 + 6 = 18.
            double length = 12.0 + penWidth * 3.0;
            // pi / 6 is 30 degrees. In the example above the wings land at about (10 - 15.59, -9)
            // and (10 - 15.59, 9).
            double spread = Math.PI / 6.0;
            return new Tuple<Point, Point>(
                new Point(dst.X + length * Math.Cos(angle + spread), dst.Y + length * Math.Sin(angle + spread)),
                new Point(dst.X + length * Math.Cos(angle - spread), dst.Y + length * Math.Sin(angle - spread)));
        }

        /// <summary>
        /// The shape a drag from start to end draws with the given tool, or None for a tool that
        /// draws no shape or a drag that has not moved.
        /// </summary>
        internal static FSharpOption<DrawnShape> dragToShape(ViewModel.BrushMode brushMode, Point start, Point end, double penWidth)
        {
            // This is an exact equality test, so any movement at all, however small, still
            // produces a shape. The null returned for no movement is F# None.
            if (start.X == end.X && start.Y == end.Y)
            {
                return null;
            }
            // These values make the box independent of drag direction. A start of (50,80) and an
            // end of (10,20) give a top-left of (10,20), a width of 40 and a height of 60.
            var topLeft = new Point(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y));
            double width = Math.Abs(end.X - start.X);
            double height = Math.Abs(end.Y - start.Y);
            if (brushMode.IsLine)
            {
                // Unlike the box shapes, a line keeps the raw start and end, so its direction is
                // preserved.
                return FSharpOption<DrawnShape>.Some(DrawnShape.NewLine(start, end));
            }
            if (brushMode.IsRectangle)
            {
                return FSharpOption<DrawnShape>.Some(DrawnShape.NewRectangle(topLeft, width, height));
            }
            if (brushMode.IsEllipse)
            {
                // The ellipse is stored as a centre and radii. The example above gives a centre of
                // (30,50) with radii 20 and 30.
                return FSharpOption<DrawnShape>.Some(DrawnShape.NewEllipse(new Point(topLeft.X + width / 2.0, topLeft.Y + height / 2.0), width / 2.0, height / 2.0));
            }
            if (brushMode.IsArrow)
            {
                // The wings use the raw start and end, so the head is always drawn at the release
                // point.
                var wings = arrowWings(start, end, penWidth);
                return FSharpOption<DrawnShape>.Some(DrawnShape.NewArrow(start, end, wings.Item1, wings.Item2));
            }
            // Modes other than the four shape tools give None.
            return null;
        }

        /// <summary>
        /// The pen size the current tool draws with: its own size when tools track their own size,
        /// the pen's otherwise.
        /// </summary>
        internal static ViewModel.PenSize shapePenSize(ViewModel.ToolsViewModel viewModel, bool toolsTrackTheirOwnSize, ViewModel.BrushMode brushMode)
        {
            // Even when tools track their own size, a mode that is not one of the four shape tools
            // falls through to the pen's size.
            if (toolsTrackTheirOwnSize)
            {
                if (brushMode.IsLine) return viewModel.LineSize.Value;
                if (brushMode.IsRectangle) return viewModel.RectangleSize.Value;
                if (brushMode.IsEllipse) return viewModel.EllipseSize.Value;
                if (brushMode.IsArrow) return viewModel.ArrowSize.Value;
            }
            return viewModel.PenSize.Value;
        }

        /// <summary>
        /// Each preview is given its own new animation subject, which is not kept anywhere here.
        /// </summary>
        private static Content<Keys, NativeBitmapImage> previewShape<Keys, NativeBitmapImage>(Shape shape) =>
            Content<Keys, NativeBitmapImage>.NewContentShape(shape, new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>());

        public static Content<Keys, NativeBitmapImage> createShapesSurface<Keys, NativeBitmapImage>(
            BehaviorSubject<ViewModel.BrushMode> brushMode,
            BehaviorSubject<ViewModel.Color> currentColor,
            ViewModel.ToolsViewModel viewModel,
            BehaviorSubject<bool> toolsTrackTheirOwnSize,
            FSharpFunc<Tuple<DrawnShape, Color, double, bool>, Unit> drawingFinishCallback,
            BehaviorSubject<bool> isShiftKeyDown,
            BehaviorSubject<double> uiScale,
            ViewModel.OSType osType,
            FSharpFunc<IDisposable, Unit> addToDispList,
            ViewModel.PreviewFeatures previewFeatures,
            FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger)
        {
            var shapesContainer = createNewContainer<Keys, NativeBitmapImage>();
            shapesContainer.name.OnNext(FSharpOption<string>.Some("shapesSurface"));
            // A transparent background makes the whole surface take the mouse while a shape tool
            // is chosen.
            shapesContainer.background.OnNext(FSharpOption<Color>.Some(Colors.transparent));
            // The preview shapes are appended to this children subject, and the same subject is
            // returned as the canvas children.
            var shapesChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());

            // One outline for each kind of preview: the line (also the arrow's shaft), the
            // rectangle, the ellipse and the arrow's two wings.
            var lineStroke = createStrokeProperties();
            var rectangleStroke = createStrokeProperties();
            var ellipseStroke = createStrokeProperties();
            var wingStroke = createStrokeProperties();
            // This array lets every preview be hidden, or restyled with colour and thickness, in a
            // single loop.
            var strokes = new[] { lineStroke, rectangleStroke, ellipseStroke, wingStroke };
            foreach (var s in strokes)
            {
                // The previews start hidden, so nothing shows until the first drag emission that
                // is not an End.
                s.visible.OnNext(false);
            }
            // These subjects are shared between previews. boxTopLeft and boxSize feed both the
            // rectangle and the ellipse, and lineEnd is the anchor for the shaft and both wings.
            // boxSize holds the width in X and the height in Y.
            var lineStart = new BehaviorSubject<Point>(zeroPoint);
            var lineEnd = new BehaviorSubject<Point>(zeroPoint);
            var boxTopLeft = new BehaviorSubject<Point>(zeroPoint);
            var boxSize = new BehaviorSubject<Point>(zeroPoint);
            var wing1 = new BehaviorSubject<Point>(zeroPoint);
            var wing2 = new BehaviorSubject<Point>(zeroPoint);
            addChild(shapesChildren, previewShape<Keys, NativeBitmapImage>(Shape.NewLine(lineStroke, Tuple.Create(lineStart, lineEnd))));
            addChild(shapesChildren, previewShape<Keys, NativeBitmapImage>(Shape.NewRectangle(rectangleStroke, Tuple.Create(boxTopLeft, boxSize))));
            addChild(shapesChildren, previewShape<Keys, NativeBitmapImage>(Shape.NewEllipse(ellipseStroke, Tuple.Create(boxTopLeft, boxSize))));
            // Both wing lines share wingStroke, so a single visible flag shows or hides the whole
            // head.
            addChild(shapesChildren, previewShape<Keys, NativeBitmapImage>(Shape.NewLine(wingStroke, Tuple.Create(lineEnd, wing1))));
            addChild(shapesChildren, previewShape<Keys, NativeBitmapImage>(Shape.NewLine(wingStroke, Tuple.Create(lineEnd, wing2))));

            var isShapeTool = brushMode.Select(mode => mode.IsLine || mode.IsRectangle || mode.IsEllipse || mode.IsArrow);
            addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread(
                FSharpFunc<bool, Unit>.FromConverter(shapeTool =>
                {
                    // Visibility and hit testing change together, so a hidden surface never takes
                    // the mouse. DistinctUntilChanged skips a repeat push when switching from one
                    // shape tool to another.
                    shapesContainer.visible.OnNext(shapeTool);
                    shapesContainer.hitTestVisible.OnNext(shapeTool);
                    return null;
                }),
                isShapeTool.DistinctUntilChanged()));

            // Lines and arrows snap to eight directions while Shift is held; rectangles and
            // ellipses keep their sides equal instead.
            var eightWaySnap = new BehaviorSubject<bool>(false);
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                FSharpFunc<ViewModel.BrushMode, Unit>.FromConverter(mode =>
                {
                    // The snap flag is true only for lines and arrows and false for every other
                    // mode. It is passed into the drag observable together with the Shift state.
                    eightWaySnap.OnNext(mode.IsLine || mode.IsArrow);
                    return null;
                }),
                brushMode));

            var drags = MelriTra.MouseUtils.getDragObservableCrossPlatform(shapesContainer, isShiftKeyDown, eightWaySnap, osType.IsWindows);
            // The drags re-emit the last End when Shift or the snap changes: only the first End
            // of a drag draws its shape.
            var dragOpen = false;
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(
                FSharpFunc<Tuple<Point, Point, FSharpOption<StylusPoint[]>, MelriTra.MouseUtils.DragState>, Unit>.FromConverter(drag =>
                {
                    // The mode, colour and pen size are read from their current values on every
                    // emission, so a change in the middle of a drag affects both the preview and
                    // the finished shape.
                    var mode = brushMode.Value;
                    var start = drag.Item1;
                    var end = drag.Item2;
                    var state = drag.Item4;
                    var color = ViewModel.Utils.VMColorToCPColor(currentColor.Value);
                    var penWidth = MelriTra.Core.penSizeToFloat2.Invoke(shapePenSize(viewModel, toolsTrackTheirOwnSize.Value, mode));
                    // The shape is computed on every emission but is only used when the drag ends.
                    var shape = dragToShape(mode, start, end, penWidth);
                    if (state.IsEnd)
                    {
                        if (!dragOpen)
                        {
                            // An End with no drag open is ignored. This covers the re-emitted Ends
                            // described above.
                            return null;
                        }
                        dragOpen = false;
                        foreach (var s in strokes)
                        {
                            s.visible.OnNext(false);
                        }
                        // A drag that never moved hides the previews and draws nothing, without
                        // logging or calling the callback.
                        if (shape != null)
                        {
                            logger.Invoke(new Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>(
                                EpicPenCommonUtils.TelemetryEventType.Trace, "shapeDrawn", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty)));
                            // The final tuple item is passed as false from this surface.
                            drawingFinishCallback.Invoke(new Tuple<DrawnShape, Color, double, bool>(shape.Value, color, penWidth, false));
                        }
                        return null;
                    }
                    // Any state other than End counts as an open drag.
                    dragOpen = true;
                    foreach (var s in strokes)
                    {
                        s.color.OnNext(color);
                        s.thickness.OnNext(penWidth);
                    }
                    lineStart.OnNext(start);
                    lineEnd.OnNext(end);
                    // These values use the same maths as dragToShape's topLeft, width and height,
                    // so the rectangle and ellipse previews match their final shapes.
                    boxTopLeft.OnNext(new Point(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y)));
                    boxSize.OnNext(new Point(Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y)));
                    // The wings are updated on every move, whatever the tool. They stay hidden
                    // unless the arrow tool is selected.
                    var wings = arrowWings(start, end, penWidth);
                    wing1.OnNext(wings.Item1);
                    wing2.OnNext(wings.Item2);
                    // The line stroke also draws the arrow's shaft, so it shows for both line and
                    // arrow.
                    lineStroke.visible.OnNext(mode.IsLine || mode.IsArrow);
                    rectangleStroke.visible.OnNext(mode.IsRectangle);
                    ellipseStroke.visible.OnNext(mode.IsEllipse);
                    wingStroke.visible.OnNext(mode.IsArrow);
                    return null;
                }),
                drags));

            // The container and its children are returned together as a single canvas.
            return Content<Keys, NativeBitmapImage>.NewCanvas(shapesContainer, shapesChildren);
        }
    }
}

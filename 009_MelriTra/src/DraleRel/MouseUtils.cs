/*
 * Turns a canvas's mouse and stylus events into a stream of drag tuples: start point, end point,
 * optional pressure samples and drag state. Start events fill shared start-point cells, and later
 * Dragging and End tuples read those cells, so a move or release is paired with where its drag
 * began. While Shift is held, the end point is recomputed from the drag angle. With eight-way snap
 * on, near-horizontal and near-vertical drags lock to an axis and the rest go onto a 45-degree
 * diagonal; with snap off, every drag goes onto a diagonal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using EpicPenCommonUtils;
using static CrossPlatformUI;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    public static partial class MouseUtils
    {
        /// <summary>
        /// A three-valued drag phase with one shared instance per tag: 0 is Start, 1 is Dragging
        /// and 2 is End. Equality, hashing and ordering all go by tag alone, so Start &lt; Dragging
        /// &lt; End.
        /// </summary>
        [Serializable]
        public sealed class DragState : IEquatable<DragState>, IStructuralEquatable, IComparable<DragState>, IComparable, IStructuralComparable
        {
            private static readonly DragState start = new DragState(0);
            private static readonly DragState dragging = new DragState(1);
            private static readonly DragState end = new DragState(2);

            private readonly int tag;

            internal DragState(int tag)
            {
                this.tag = tag;
            }

            public static DragState Start => start;
            public bool IsStart => Tag == 0;
            public static DragState Dragging => dragging;
            public bool IsDragging => Tag == 1;
            public static DragState End => end;
            public bool IsEnd => Tag == 2;
            public int Tag => tag;

            public override string ToString()
            {
                switch (tag)
                {
                    case 0: return "Start";
                    case 1: return "Dragging";
                    default: return "End";
                }
            }

            public int CompareTo(DragState obj)
            {
                if (obj == null)
                    return 1;
                // Returns the tag difference; for example, End compared with Start gives 2 - 0 =
                // 2. A null argument sorts before every state.
                return tag == obj.tag ? 0 : tag - obj.tag;
            }

            /// <summary>
            /// The cast has no type check, so a non-DragState argument throws InvalidCastException,
            /// while null reaches the typed overload and gives 1.
            /// </summary>
            public int CompareTo(object obj) => CompareTo((DragState)obj);

            public int CompareTo(object obj, IComparer comp) => CompareTo((DragState)obj);

            public int GetHashCode(IEqualityComparer comp) => tag;

            public override int GetHashCode() => tag;

            public bool Equals(object obj, IEqualityComparer comp)
            {
                var other = obj as DragState;
                return other != null && tag == other.tag;
            }

            public bool Equals(DragState obj) => obj != null && tag == obj.tag;

            public override bool Equals(object obj)
            {
                var other = obj as DragState;
                return other != null && Equals(other);
            }
        }

        /// <summary>
        /// Gives the end X under Shift for angles the caller leaves to it. With snap on, angles
        /// from 67.5 to 112.5 degrees keep the start X; within 45 degrees of horizontal, X follows
        /// the pointer. Between 45 and 135 degrees, X moves by the vertical distance: start (0,0)
        /// and drag (3,10) is about 73 degrees, so without snap X becomes 0 + 10 = 10, a diagonal.
        /// </summary>
        internal static double snapEndX(bool eightWaySnap, Point startPoint, Point dragPoint, double angle) =>
            angle > (90.0 - 22.5) && angle <= (90.0 + 22.5) && eightWaySnap ? startPoint.X :
            angle > (-45) && angle <= (45) ? dragPoint.X :
            angle > (180.0 - 45) || angle <= (-180.0 + 45) ? dragPoint.X :
            angle > (90) && angle <= (90.0 + 45) ? startPoint.X - (dragPoint.Y - startPoint.Y) :
            angle <= (90) && angle > (90.0 - 45) ? startPoint.X + (dragPoint.Y - startPoint.Y) :
            dragPoint.Y;

        /// <summary>
        /// Within 45 degrees of horizontal, Y is set from the horizontal distance, signed to keep
        /// the drag's up or down direction. For example, start (0,0) and drag (10,-3) is about
        /// -16.7 degrees and gives 0 - 10 = -10. Nearer vertical, Y follows the pointer.
        /// </summary>
        internal static double snapEndY(Point startPoint, Point dragPoint, double angle) =>
             angle <= (-180.0 + 45) ? startPoint.Y + (dragPoint.X - startPoint.X) :
             angle > (0) && angle <= (45) ? startPoint.Y + (dragPoint.X - startPoint.X) :
             angle > (-45) && angle <= (0) ? startPoint.Y - (dragPoint.X - startPoint.X) :
             angle <= (-180.0 + 45) || angle > (180.0 - 45) ? startPoint.Y - (dragPoint.X - startPoint.X) :
             dragPoint.Y;

        /// <summary>
        /// Direction of the drag in degrees, from -180 to 180: 0 points right and 90 points down
        /// (screen Y grows downwards).
        /// </summary>
        internal static double dragAngle(Point startPoint, Point dragPoint) =>
            Math.Atan2(dragPoint.Y - startPoint.Y, dragPoint.X - startPoint.X) * (180.0 / Math.PI);

        /// <summary>
        /// Entering with the button held starts a drag, and leaving with it held ends one. Where
        /// the platform already turns stylus input into mouse events (stylusPromotedToMouse), the
        /// stylus events are not listened to, so a pen drag is not seen twice. Each drag carries
        /// the pressure samples of the event that produced it.
        /// </summary>
        public static IObservable<Tuple<Point, Point, FSharpOption<StylusPoint[]>, MouseUtils.DragState>> getDragObservableCrossPlatform<Keys, NativeBitmapImage>(Container<Keys, NativeBitmapImage> canvas, IObservable<bool> isShiftDown, IObservable<bool> eightWaySnap, bool stylusPromotedToMouse)
        {
            // A press starts a drag, and so does the pointer entering with the left button already
            // held.
            var mouseDowns = canvas.mouseDown
                .Merge(canvas.mouseEnter.Where(args => args.leftButtonDown));

            // This stream is empty when stylus input is promoted, so only the mouse streams report
            // a pen.
            var stylusDowns = stylusPromotedToMouse ? Observable.Empty<MouseArgs>() : canvas.stylusDown
                .Merge(canvas.stylusEnter.Where(args => args.leftButtonDown));

            var mouseUps = canvas.mouseUp
                .Merge(canvas.mouseLeave.Where(args => args.leftButtonDown));

            var stylusUps = stylusPromotedToMouse ? Observable.Empty<MouseArgs>() : canvas.stylusUp
                .Merge(canvas.stylusLeave.Where(args => args.leftButtonDown));

            var startDrag = stylusDowns.Merge(mouseDowns);

            var stopDrag = stylusUps.Merge(mouseUps);

            // A move with the left button held pairs with the last recorded start point, which is
            // (0,0) before the first start.
            var continueDrag = canvas.mouseMove.Where(args => args.leftButtonDown);

            // This cell is written on each start by the subscription below and read when an up or
            // leave builds its End tuple.
            FSharpRef<Point> lastDownPoint = new FSharpRef<Point>(new Point(0, 0));

            var startDown = EpicPenCommonUtils.Utils.robustSubscribe(FuncConvert.FromAction(new Action<MouseArgs>(args => lastDownPoint.contents = args.point)), startDrag);

            var endDrag = stopDrag
                .Select(args => Tuple.Create(lastDownPoint.contents, args.point, args.pressure, MouseUtils.DragState.End));

            // A second cell, filled the same way, is read by the Dragging tuples.
            FSharpRef<Point> lastMouseDownPoint = new FSharpRef<Point>(new Point(0, 0));

            var mouseDown = EpicPenCommonUtils.Utils.robustSubscribe(FuncConvert.FromAction(new Action<MouseArgs>(args => lastMouseDownPoint.contents = args.point)), startDrag);

            // Start tuples carry the press point as both start and end, so a new drag begins with
            // zero length.
            var drags = continueDrag.Select(args => Tuple.Create(lastMouseDownPoint.contents, args.point, args.pressure, MouseUtils.DragState.Dragging))
                .Merge(startDrag.Select(args => Tuple.Create(args.point, args.point, args.pressure, MouseUtils.DragState.Start)))
                .Merge(endDrag);

            // Nothing is emitted until snap, Shift and drags have each produced a value. A change
            // in Shift or snap alone re-emits the latest drag tuple with a recomputed end point.
            // DistinctUntilChanged stops a repeated Shift value from doing this.
            return
                eightWaySnap.CombineLatest(
                    isShiftDown.DistinctUntilChanged().CombineLatest(drags, (a, b) => Tuple.Create(a, b)),
                    (a, b) => Tuple.Create(a, b))
                .Select(argPair =>
                 {
                     bool snapOn = argPair.Item1;
                     Point startPoint = argPair.Item2.Item2.Item1;
                     bool shiftDown = argPair.Item2.Item1;
                     DragState dragState = argPair.Item2.Item2.Item4;
                     Point dragPoint = argPair.Item2.Item2.Item2;
                     double angle = dragAngle(startPoint, dragPoint);
                     // With Shift and snap on, Y locks to the start within 22.5 degrees of 0 or
                     // 180. Start (0,0) and drag (10,3) is about 16.7 degrees, so Y becomes 0 and
                     // X stays 10, giving (10,0). Without snap, the same drag goes through
                     // snapEndY to 0 + 10 = 10, giving the diagonal (10,10).
                     double endY = shiftDown ?
                                             snapOn && ((angle > (0 - 22.5) && angle <= (0 + 22.5)) || angle <= -180.0 + 22.5 || angle > (180.0 - 22.5)) ? startPoint.Y :
                                             angle <= 45 && angle >= 0 && snapOn ? startPoint.Y + (dragPoint.X - startPoint.X) :
                                             snapEndY(startPoint, dragPoint, angle) : dragPoint.Y;

                     // Upward drags from -135 to -45 degrees are handled here. With snap on, X
                     // locks to the start within 22.5 degrees of straight up; otherwise X moves by
                     // the vertical distance, mirrored on either side of -90. All other angles go
                     // to snapEndX.
                     double endX = shiftDown ?
                     angle > (-90 - 22.5) && angle <= (-90 + 22.5) && snapOn ? startPoint.X :
                     angle > -90 && angle <= -90 + 45 ? startPoint.X - (dragPoint.Y - startPoint.Y) :
                     angle <= -90 && angle > -90.0 - 45 ? startPoint.X + (dragPoint.Y - startPoint.Y) :
                     snapEndX(snapOn, startPoint, dragPoint, angle) :
                     dragPoint.X;

                     // Pressure samples pass through unchanged from the drag tuple.
                     return Tuple.Create(startPoint, new Point(endX, endY), argPair.Item2.Item2.Item3, dragState);
                 });
        }
    }
}

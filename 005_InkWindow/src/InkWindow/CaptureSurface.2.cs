/*
 * Drives a screenshot region selector out of small function objects that push values into reactive
 * subjects. RectDragableFilter and DragPointSnapper take the same four-part drag tuple, and the
 * snapper yields the three-part tuple DragHandler takes. DragHandler turns the two drag points
 * into an unscaled FRect for layout and, through PointsToCaptureRect, into an integer rectangle in
 * uiScale-multiplied coordinates; it then redraws the selection rectangles, cutout, button bar and
 * size labels. On drag end it hands the points to ReleaseInternal, which stores the rectangle in
 * the shared currentRect ref that CaptureReleaser later passes to release. The refs dragInProgress
 * and closing, and the subject rectDragable, carry state between the handlers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Utils = EpicPenCommonUtils.Utils;
using Point = CrossPlatformUI.Point;
using StrokeProperties = CrossPlatformUI.StrokeProperties;
using TextBlock = CrossPlatformUI.TextBlock;
using CaptureRect = EpicPen.InkWindow.Rect;
using CutoutController = EpicPen.InkWindow.CutoutController;
using DragState = EpicPen.MouseUtils.DragState;
using SelectionRectangle = System.Tuple<CrossPlatformUI.StrokeProperties, System.Tuple<System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Point>, System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Point>>, bool>;
using LocalizedStrings = Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>;

namespace InkWindow
{
    public static class CaptureSurface
    {
        /// <summary>
        /// Immutable rectangle of doubles with structural equality, ordering and hashing.
        /// Comparison and equality run field by field in the order x, y, width, height.
        /// </summary>
        [Serializable]
        public sealed class FRect : IEquatable<FRect>, IStructuralEquatable, IComparable<FRect>, IComparable, IStructuralComparable
        {
            public FRect(double x, double y, double width, double height)
            {
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
            }

            public double x { get; }
            public double y { get; }
            public double width { get; }
            public double height { get; }

            /// <summary>
            /// Formats with the F# "%+A" structured printer, so the text lists the record's fields
            /// rather than the type name.
            /// </summary>
            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<FRect, string>>(
                    new PrintfFormat<FSharpFunc<FRect, string>, Unit, string, string, FRect>("%+A")).Invoke(this);
            }

            /// <summary>
            /// The three ordered tests settle every pair without NaN; only when a NaN is involved
            /// do all three fail and the passed comparer decide.
            /// </summary>
            private static int CompareField(double left, double right, IComparer comparer)
            {
                if (left < right)
                {
                    return -1;
                }
                if (left > right)
                {
                    return 1;
                }
                if (left == right)
                {
                    return 0;
                }
                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comparer, left, right);
            }

            /// <summary>
            /// Lexicographic order: a later field is read only when all earlier ones tie. Example:
            /// (1,5,0,0) against (1,2,9,9) ties on x, then y gives 5 &gt; 2, so the result is 1 and
            /// width is never compared.
            /// </summary>
            private int CompareFields(FRect other, IComparer comparer)
            {
                int result = CompareField(x, other.x, comparer);
                if (result != 0)
                {
                    return result;
                }
                result = CompareField(y, other.y, comparer);
                if (result != 0)
                {
                    return result;
                }
                result = CompareField(width, other.width, comparer);
                if (result != 0)
                {
                    return result;
                }
                return CompareField(height, other.height, comparer);
            }

            /// <summary>
            /// A non-null rectangle sorts after null, so the result is 1 for a null argument.
            /// </summary>
            public int CompareTo(FRect obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                return CompareFields(obj, LanguagePrimitives.GenericComparer);
            }

            /// <summary>
            /// A non-FRect argument makes the cast throw InvalidCastException; null casts to a null
            /// FRect and gives 1.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo((FRect)obj);
            }

            /// <summary>
            /// Same as CompareTo(FRect) except that NaN ties are settled by the caller's comparer
            /// instead of the F# generic one.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                FRect other = (FRect)obj;
                if (other == null)
                {
                    return 1;
                }
                return CompareFields(other, comp);
            }

            /// <summary>
            /// Folds the four field hashes in the order height, width, y, x. Each step adds a
            /// field's hash to the accumulator shifted left by 6 plus the accumulator shifted right
            /// by 2, then adds a fixed constant. Because all four fields feed in, rectangles with
            /// equal fields hash alike.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                int hash = 0;
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, height) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, width) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, y) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, x) + ((hash << 6) + (hash >> 2)));
                return hash;
            }

            /// <summary>
            /// Uses the F# generic equality comparer, so the result matches the hash produced for
            /// structural F# equality.
            /// </summary>
            public override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Compares fields with ==, so here a NaN field makes the result false even against the
            /// same instance. Equals(FRect) treats NaN as equal instead.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                FRect other = obj as FRect;
                if (other == null)
                {
                    return false;
                }
                return x == other.x && y == other.y && width == other.width && height == other.height;
            }

            /// <summary>
            /// Two NaNs count as equal, so an FRect with NaN fields still equals itself under
            /// Equals(FRect).
            /// </summary>
            private static bool FieldEquals(double left, double right)
            {
                if (left == right)
                {
                    return true;
                }
                return double.IsNaN(left) && double.IsNaN(right);
            }

            /// <summary>
            /// Null is never equal; otherwise all four fields must match under FieldEquals.
            /// </summary>
            public bool Equals(FRect obj)
            {
                if (obj == null)
                {
                    return false;
                }
                return FieldEquals(x, obj.x) && FieldEquals(y, obj.y) && FieldEquals(width, obj.width) && FieldEquals(height, obj.height);
            }

            /// <summary>
            /// Any non-FRect argument, including null, gives false.
            /// </summary>
            public override bool Equals(object obj)
            {
                FRect other = obj as FRect;
                if (other != null)
                {
                    return Equals(other);
                }
                return false;
            }
        }

        /// <summary>
        /// Looks up a piece of content by name through the supplied getter and returns the text
        /// block held in its TextBlock case.
        /// </summary>
        internal sealed class CaptureTextBlockGetter<Keys, NativeBitmapImage> : FSharpFunc<string, TextBlock>
        {
            private readonly FSharpFunc<string, CrossPlatformUI.Content<Keys, NativeBitmapImage>> captureSurfaceGetContent;

            internal CaptureTextBlockGetter(FSharpFunc<string, CrossPlatformUI.Content<Keys, NativeBitmapImage>> captureSurfaceGetContent)
            {
                this.captureSurfaceGetContent = captureSurfaceGetContent;
            }

            public override TextBlock Invoke(string name)
            {
                CrossPlatformUI.Content<Keys, NativeBitmapImage> content = captureSurfaceGetContent.Invoke(name);
                if (content.IsTextBlock)
                {
                    return ((CrossPlatformUI.Content<Keys, NativeBitmapImage>.TextBlock)content).Item2;
                }
                // Any other kind of content under that name ends here with a
                // MatchFailureException, so callers must pass only names of text blocks.
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenInkWindow\\CaptureSurface.fs", 39, 18);
            }
        }

        /// <summary>
        /// Pushes one size to seven containers at once, so the capture surface, its grids, path,
        /// canvas, drag grid and cutout keep the same dimensions.
        /// </summary>
        internal sealed class CaptureSurfaceResizer<Keys, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, Unit>
        {
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> cutoutContainer;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureGrid;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureGridInner;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> capturePath;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureDragGrid;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureCanvas;

            internal CaptureSurfaceResizer(
                CrossPlatformUI.Container<Keys, NativeBitmapImage> cutoutContainer,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureGrid,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureGridInner,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> capturePath,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureDragGrid,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureCanvas)
            {
                this.cutoutContainer = cutoutContainer;
                this.captureSurfaceContainer = captureSurfaceContainer;
                this.captureGrid = captureGrid;
                this.captureGridInner = captureGridInner;
                this.capturePath = capturePath;
                this.captureDragGrid = captureDragGrid;
                this.captureCanvas = captureCanvas;
            }

            public override Unit Invoke(Tuple<double, double> size)
            {
                // The tuple order is (height, width): Item1 is the height, not the width.
                double height = size.Item1;
                double width = size.Item2;
                // Each width and height is sent as Some value, replacing any earlier value or None
                // in the container's subject.
                captureSurfaceContainer.width.OnNext(FSharpOption<double>.Some(width));
                captureGrid.width.OnNext(FSharpOption<double>.Some(width));
                captureGridInner.width.OnNext(FSharpOption<double>.Some(width));
                capturePath.width.OnNext(FSharpOption<double>.Some(width));
                captureCanvas.width.OnNext(FSharpOption<double>.Some(width));
                captureDragGrid.width.OnNext(FSharpOption<double>.Some(width));
                cutoutContainer.width.OnNext(FSharpOption<double>.Some(width));
                captureSurfaceContainer.height.OnNext(FSharpOption<double>.Some(height));
                captureGrid.height.OnNext(FSharpOption<double>.Some(height));
                captureGridInner.height.OnNext(FSharpOption<double>.Some(height));
                capturePath.height.OnNext(FSharpOption<double>.Some(height));
                captureCanvas.height.OnNext(FSharpOption<double>.Some(height));
                captureDragGrid.height.OnNext(FSharpOption<double>.Some(height));
                cutoutContainer.height.OnNext(FSharpOption<double>.Some(height));
                // Null is the F# unit value that FSharpFunc<_, Unit> must return.
                return null;
            }
        }

        /// <summary>
        /// Keeps every selection stroke at a thickness of 1 divided by the UI scale, so its width
        /// in scaled coordinates stays 1. Example: scale 2 gives 0.5, scale 1.25 gives 0.8.
        /// </summary>
        internal sealed class SelectionThicknessUpdater : FSharpFunc<double, Unit>
        {
            private readonly FSharpList<SelectionRectangle> selectionRectangles;

            internal SelectionThicknessUpdater(FSharpList<SelectionRectangle> selectionRectangles)
            {
                this.selectionRectangles = selectionRectangles;
            }

            public override Unit Invoke(double scale)
            {
                // Iterates the list captured at construction; rectangles added to another list
                // afterwards are not updated.
                foreach (SelectionRectangle rectangle in selectionRectangles)
                {
                    rectangle.Item1.thickness.OnNext(1.0 / scale);
                }
                return null;
            }
        }

        /// <summary>
        /// Recomputes one guide rectangle's stroke and geometry from the UI scale, dividing fixed
        /// scaled-coordinate amounts by the scale.
        /// </summary>
        internal sealed class GuideLineScaler : FSharpFunc<double, Unit>
        {
            private readonly int i;
            private readonly StrokeProperties stroke;
            private readonly BehaviorSubject<Point> p1;
            private readonly BehaviorSubject<Point> p2;

            internal GuideLineScaler(int i, StrokeProperties stroke, BehaviorSubject<Point> p1, BehaviorSubject<Point> p2)
            {
                this.i = i;
                this.stroke = stroke;
                this.p1 = p1;
                this.p2 = p2;
            }

            public override Unit Invoke(double scale)
            {
                stroke.thickness.OnNext(1.0 / scale);
                // p1 is the position and p2 the size of the rectangle. Example: i = 5 and scale 2
                // give position (10, 0) and size (1.5, 150), so after scaling each guide sits 4
                // units further right per index and is 3 by 300.
                p1.OnNext(new Point(i * 4.0 / scale, 0.0));
                p2.OnNext(new Point(3.0 / scale, 300.0 / scale));
                return null;
            }
        }

        /// <summary>
        /// Builds a visible red rectangle shape for guide index i, links its geometry to
        /// window.uiScale through a GuideLineScaler, and appends the shape to the "captureCanvas"
        /// children. Every call adds another shape and another subscription.
        /// </summary>
        internal sealed class GuideLineAdder<Keys, NativeBitmapImage> : FSharpFunc<int, Unit>
        {
            private readonly CrossPlatformUI.Window<Keys> window;
            private readonly FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>> captureSurfaceGetChildren;

            internal GuideLineAdder(CrossPlatformUI.Window<Keys> window, FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>> captureSurfaceGetChildren)
            {
                this.window = window;
                this.captureSurfaceGetChildren = captureSurfaceGetChildren;
            }

            public override Unit Invoke(int i)
            {
                StrokeProperties stroke = CrossPlatformUI.createStrokeProperties();
                stroke.visible.OnNext(true);
                stroke.color.OnNext(CrossPlatformUI.Colors.red);
                // Both points start at the zero point and only take real values once the scaler
                // receives a scale.
                BehaviorSubject<Point> p1 = new BehaviorSubject<Point>(CrossPlatformUI.zeroPoint);
                BehaviorSubject<Point> p2 = new BehaviorSubject<Point>(CrossPlatformUI.zeroPoint);
                Utils.robustSubscribe<double>(new GuideLineScaler(i, stroke, p1, p2), window.uiScale);
                CrossPlatformUI.Content<Keys, NativeBitmapImage> shape = CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewContentShape(
                    CrossPlatformUI.Shape.NewRectangle(stroke, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(p1, p2)),
                    new Subject<Tuple<CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>());
                // The children subject is looked up by name on each call, so "captureCanvas" must
                // name a container whose children can be fetched.
                CrossPlatformUI.addChild<Keys, NativeBitmapImage>(captureSurfaceGetChildren.Invoke("captureCanvas"), shape);
                return null;
            }
        }

        /// <summary>
        /// Builds an observable of label text: whenever the language mapping emits a new lookup
        /// function, the string for str in that language is emitted. The second tuple element is
        /// always None.
        /// </summary>
        internal sealed class LocalizedTextSource : OptimizedClosures.FSharpFunc<LocalizedStrings, string, IObservable<Tuple<string, FSharpOption<string>>>>
        {
            private readonly BehaviorSubject<ViewModel.Lang> lang;

            internal LocalizedTextSource(BehaviorSubject<ViewModel.Lang> lang)
            {
                this.lang = lang;
            }

            public override IObservable<Tuple<string, FSharpOption<string>>> Invoke(LocalizedStrings str, string hotKeyStr)
            {
                IObservable<FSharpFunc<LocalizedStrings, string>> getStrings = UIUtils.langMap(lang);
                FSharpFunc<FSharpFunc<LocalizedStrings, string>, Tuple<string, FSharpOption<string>>> toText =
                    FSharpFunc<FSharpFunc<LocalizedStrings, string>, Tuple<string, FSharpOption<string>>>.FromConverter(
                        getStr => new Tuple<string, FSharpOption<string>>(getStr.Invoke(str), null));
                return ObservableModule.map<FSharpFunc<LocalizedStrings, string>, Tuple<string, FSharpOption<string>>>(toText, getStrings);
            }
        }

        /// <summary>
        /// Maps a button state to the pair of fill and stroke bitmaps that should be shown for it.
        /// </summary>
        internal sealed class ButtonImageUpdater<NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            private readonly CrossPlatformUI.BitmapImage<NativeBitmapImage> normalFillImage;
            private readonly CrossPlatformUI.BitmapImage<NativeBitmapImage> hoverFillImage;
            private readonly CrossPlatformUI.BitmapImage<NativeBitmapImage> downFillImage;
            private readonly CrossPlatformUI.BitmapImage<NativeBitmapImage> normalStrokeImage;
            private readonly CrossPlatformUI.BitmapImage<NativeBitmapImage> hoverStrokeImage;
            private readonly CrossPlatformUI.BitmapImage<NativeBitmapImage> downStrokeImage;
            private readonly BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> fillImage;
            private readonly BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> strokeImage;

            internal ButtonImageUpdater(
                CrossPlatformUI.BitmapImage<NativeBitmapImage> normalFillImage,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> hoverFillImage,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> downFillImage,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> normalStrokeImage,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> hoverStrokeImage,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> downStrokeImage,
                BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> fillImage,
                BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> strokeImage)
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

            /// <summary>
            /// Hover gives the hover image, Down the down image, and any other state the normal
            /// image.
            /// </summary>
            private static CrossPlatformUI.BitmapImage<NativeBitmapImage> Pick(
                UIUtils.ButtonState state,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> normal,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> hover,
                CrossPlatformUI.BitmapImage<NativeBitmapImage> down)
            {
                if (state.IsHover)
                {
                    return hover;
                }
                if (state.IsDown)
                {
                    return down;
                }
                return normal;
            }

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                // Fill and stroke are set together from the same state, and both are always Some,
                // so neither image is ever cleared here.
                fillImage.OnNext(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(Pick(state, normalFillImage, hoverFillImage, downFillImage)));
                strokeImage.OnNext(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(Pick(state, normalStrokeImage, hoverStrokeImage, downStrokeImage)));
                return null;
            }
        }

        /// <summary>
        /// Hides every selection rectangle by setting its stroke invisible; the rectangle geometry
        /// is left as it was.
        /// </summary>
        internal sealed class SelectionHider : FSharpFunc<Unit, Unit>
        {
            private readonly FSharpList<SelectionRectangle> selectionRectangles;

            internal SelectionHider(FSharpList<SelectionRectangle> selectionRectangles)
            {
                this.selectionRectangles = selectionRectangles;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                foreach (SelectionRectangle rectangle in selectionRectangles)
                {
                    rectangle.Item1.visible.OnNext(false);
                }
                return null;
            }
        }

        /// <summary>
        /// Finishes a capture: passes the stored rectangle and the clipboard flag to release, then
        /// calls reset.
        /// </summary>
        internal sealed class CaptureReleaser : FSharpFunc<Unit, Unit>
        {
            private readonly FSharpFunc<Tuple<FSharpOption<CaptureRect>, bool>, Unit> release;
            private readonly FSharpRef<FSharpOption<CaptureRect>> currentRect;
            private readonly FSharpFunc<Unit, Unit> reset;
            private readonly bool clipboard;

            internal CaptureReleaser(FSharpFunc<Tuple<FSharpOption<CaptureRect>, bool>, Unit> release, FSharpRef<FSharpOption<CaptureRect>> currentRect, FSharpFunc<Unit, Unit> reset, bool clipboard)
            {
                this.release = release;
                this.currentRect = currentRect;
                this.reset = reset;
                this.clipboard = clipboard;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                // currentRect is read when the releaser runs, not when it was created, so it sees
                // the last rectangle stored by ReleaseInternal.
                FSharpOption<CaptureRect> rect = currentRect.Value;
                // None is traced as "norect"; release is still called with None in that case.
                string rectText = rect == null ? "norect" : rect.Value.ToString();
                Utils.trace("capture rect: " + rectText);
                // release runs before reset, so release gets the rectangle before anything reset
                // clears.
                release.Invoke(new Tuple<FSharpOption<CaptureRect>, bool>(currentRect.Value, clipboard));
                return reset.Invoke(null);
            }
        }

        /// <summary>
        /// Handles a Save or Copy request: the clipboard flag chooses the target and is passed
        /// through to CaptureReleaser.
        /// </summary>
        internal sealed class CapturePressedHandler<Keys> : FSharpFunc<bool, Unit>
        {
            private readonly CrossPlatformUI.Window<Keys> window;
            private readonly FSharpFunc<Tuple<FSharpOption<CaptureRect>, bool>, Unit> release;
            private readonly FSharpRef<FSharpOption<CaptureRect>> currentRect;
            private readonly FSharpFunc<Unit, Unit> reset;

            internal CapturePressedHandler(CrossPlatformUI.Window<Keys> window, FSharpFunc<Tuple<FSharpOption<CaptureRect>, bool>, Unit> release, FSharpRef<FSharpOption<CaptureRect>> currentRect, FSharpFunc<Unit, Unit> reset)
            {
                this.window = window;
                this.release = release;
                this.currentRect = currentRect;
                this.reset = reset;
            }

            public override Unit Invoke(bool clipboard)
            {
                // The task blocks its own thread for 100 ms and then posts the releaser to
                // window.dispatch instead of running it on that thread. The method returns right
                // away, so the capture happens after the click handler has finished.
                Task task = new Task(() =>
                {
                    Thread.Sleep(100);
                    window.dispatch.OnNext(new CaptureReleaser(release, currentRect, reset, clipboard));
                });
                task.Start();
                return null;
            }
        }

        /// <summary>
        /// Cancels an in-progress capture selection once: hides all selection rectangles and calls
        /// cancel.
        /// </summary>
        internal sealed class CaptureCanceller : FSharpFunc<Unit, Unit>
        {
            private readonly FSharpFunc<Unit, Unit> cancel;
            private readonly FSharpList<SelectionRectangle> selectionRectangles;
            private readonly FSharpRef<bool> dragInProgress;
            private readonly FSharpRef<bool> closing;

            internal CaptureCanceller(FSharpFunc<Unit, Unit> cancel, FSharpList<SelectionRectangle> selectionRectangles, FSharpRef<bool> dragInProgress, FSharpRef<bool> closing)
            {
                this.cancel = cancel;
                this.selectionRectangles = selectionRectangles;
                this.dragInProgress = dragInProgress;
                this.closing = closing;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                // Nothing happens while a drag is running or once a cancel has already begun;
                // DragHandler clears closing at the next drag start.
                if (!dragInProgress.Value && !closing.Value)
                {
                    // Set before cancel runs, so a second call made during or after cancel returns
                    // without acting.
                    closing.Value = true;
                    foreach (SelectionRectangle rectangle in selectionRectangles)
                    {
                        rectangle.Item1.visible.OnNext(false);
                    }
                    return cancel.Invoke(null);
                }
                return null;
            }
        }

        /// <summary>
        /// Click handler for a capture button: logs a Trace telemetry event with an empty property
        /// map, then requests the capture.
        /// </summary>
        internal sealed class CaptureButtonClickHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
        {
            private readonly FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger;
            private readonly FSharpFunc<bool, Unit> capturePressed;
            private readonly string eventName;
            private readonly bool clipboard;

            internal CaptureButtonClickHandler(FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger, FSharpFunc<bool, Unit> capturePressed, string eventName, bool clipboard)
            {
                this.logger = logger;
                this.capturePressed = capturePressed;
                this.eventName = eventName;
                this.clipboard = clipboard;
            }

            internal static CaptureButtonClickHandler ForSave(FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger, FSharpFunc<bool, Unit> capturePressed)
            {
                // Save sends clipboard = false to capturePressed.
                return new CaptureButtonClickHandler(logger, capturePressed, "screenshotSaveClicked", false);
            }

            internal static CaptureButtonClickHandler ForCopy(FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger, FSharpFunc<bool, Unit> capturePressed)
            {
                // Copy sends clipboard = true to capturePressed.
                return new CaptureButtonClickHandler(logger, capturePressed, "screenshotCopyClicked", true);
            }

            public override Unit Invoke(CrossPlatformUI.MouseArgs args)
            {
                logger.Invoke(new Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>(
                    EpicPenCommonUtils.TelemetryEventType.Trace,
                    eventName,
                    new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty)));
                return capturePressed.Invoke(clipboard);
            }
        }

        /// <summary>
        /// Normalises two corner points into an integer rectangle whose origin is the smaller x and
        /// y and whose size is the absolute difference.
        /// </summary>
        internal sealed class PointsToRect : FSharpFunc<Tuple<Point, Point>, CaptureRect>
        {
            internal static readonly PointsToRect Instance = new PointsToRect();

            public override CaptureRect Invoke(Tuple<Point, Point> points)
            {
                Point a = points.Item1;
                Point b = points.Item2;
                // The int casts truncate toward zero. Example: (10.7, 20) and (3.2, 5.9) give x 3,
                // y 5, width (int)7.5 = 7, height (int)14.1 = 14.
                return new CaptureRect((int)Math.Min(a.X, b.X), (int)Math.Min(a.Y, b.Y), (int)Math.Abs(a.X - b.X), (int)Math.Abs(a.Y - b.Y));
            }
        }

        /// <summary>
        /// Same normalisation as PointsToRect but kept as doubles, in the unscaled coordinates of
        /// the drag points.
        /// </summary>
        internal sealed class PointsToFRect : FSharpFunc<Tuple<Point, Point>, FRect>
        {
            internal static readonly PointsToFRect Instance = new PointsToFRect();

            public override FRect Invoke(Tuple<Point, Point> points)
            {
                Point a = points.Item1;
                Point b = points.Item2;
                return new FRect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
            }
        }

        /// <summary>
        /// Multiplies every field by the factor, turning unscaled coordinates into scaled ones.
        /// Example: scale 1.5 turns (10, 10, 100, 50) into (15, 15, 150, 75).
        /// </summary>
        internal sealed class ScaleFRect : OptimizedClosures.FSharpFunc<double, FRect, FRect>
        {
            internal static readonly ScaleFRect Instance = new ScaleFRect();

            public override FRect Invoke(double scale, FRect rect)
            {
                return new FRect(rect.x * scale, rect.y * scale, rect.width * scale, rect.height * scale);
            }
        }

        /// <summary>
        /// Grows the rectangle by amount on every side; a negative amount shrinks it. Example:
        /// amount -1 on (15, 15, 150.667, 75.667) gives (16, 16, 148.667, 73.667).
        /// </summary>
        internal sealed class ExpandFRect : OptimizedClosures.FSharpFunc<double, FRect, FRect>
        {
            internal static readonly ExpandFRect Instance = new ExpandFRect();

            public override FRect Invoke(double amount, FRect rect)
            {
                return new FRect(rect.x - amount, rect.y - amount, rect.width + amount * 2.0, rect.height + amount * 2.0);
            }
        }

        /// <summary>
        /// Floors each field toward negative infinity, so -0.5 becomes -1, which differs from the
        /// truncation in FRectToRect.
        /// </summary>
        internal sealed class FloorFRect : OptimizedClosures.FSharpFunc<double, FRect, FRect>
        {
            internal static readonly FloorFRect Instance = new FloorFRect();

            public override FRect Invoke(double scale, FRect rect)
            {
                return new FRect(Math.Floor(rect.x), Math.Floor(rect.y), Math.Floor(rect.width), Math.Floor(rect.height));
            }
        }

        /// <summary>
        /// Converts to the integer rectangle by casting, which truncates toward zero: 148.667
        /// becomes 148 and -0.5 becomes 0.
        /// </summary>
        internal sealed class FRectToRect : FSharpFunc<FRect, CaptureRect>
        {
            internal static readonly FRectToRect Instance = new FRectToRect();

            public override CaptureRect Invoke(FRect rect)
            {
                return new CaptureRect((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
            }
        }

        /// <summary>
        /// Turns two unscaled drag points into the integer capture rectangle in scaled coordinates,
        /// or None when it would be under 1 in either dimension.
        /// </summary>
        internal sealed class PointsToCaptureRect<Keys> : FSharpFunc<Tuple<Point, Point>, FSharpOption<CaptureRect>>
        {
            private readonly CrossPlatformUI.Window<Keys> window;
            private readonly FSharpFunc<Tuple<Point, Point>, FRect> pointsToFRect;
            private readonly FSharpFunc<double, FSharpFunc<FRect, FRect>> scaleFRect;
            private readonly FSharpFunc<double, FSharpFunc<FRect, FRect>> expandFRect;
            private readonly FSharpFunc<FRect, CaptureRect> fRectToRect;

            internal PointsToCaptureRect(
                CrossPlatformUI.Window<Keys> window,
                FSharpFunc<Tuple<Point, Point>, FRect> pointsToFRect,
                FSharpFunc<double, FSharpFunc<FRect, FRect>> scaleFRect,
                FSharpFunc<double, FSharpFunc<FRect, FRect>> expandFRect,
                FSharpFunc<FRect, CaptureRect> fRectToRect)
            {
                this.window = window;
                this.pointsToFRect = pointsToFRect;
                this.scaleFRect = scaleFRect;
                this.expandFRect = expandFRect;
                this.fRectToRect = fRectToRect;
            }

            public override FSharpOption<CaptureRect> Invoke(Tuple<Point, Point> points)
            {
                double scale = window.uiScale.Value;
                // Example with points (10, 10) and (110, 60) at scale 1.5: the unscaled rectangle
                // (10, 10, 100, 50) becomes (15, 15, 150, 75).
                FRect scaled = scaleFRect.Invoke(window.uiScale.Value).Invoke(pointsToFRect.Invoke(points));
                // Adds 1/scale to width and height, giving (15, 15, 150.667, 75.667) in the
                // example.
                FRect grown = new FRect(scaled.x, scaled.y, scaled.width + 1.0 / scale, scaled.height + 1.0 / scale);
                Utils.trace(string.Format(CultureInfo.InvariantCulture, "pointsToCaptureRect: x: {0:F6}, width: {1:F6}", grown.x, grown.width));
                // Shrinks by 1 on each side and then truncates: the example becomes (16, 16,
                // 148.667, 73.667) and then (16, 16, 148, 73).
                CaptureRect rect = fRectToRect.Invoke(expandFRect.Invoke(-1.0).Invoke(grown));
                // A zero-size drag gives a width of 0 + 0.667 - 2 = -1.333, which truncates to -1,
                // so a click without movement yields None.
                if (rect.width < 1 || rect.height < 1)
                {
                    return null;
                }
                return FSharpOption<CaptureRect>.Some(rect);
            }
        }

        /// <summary>
        /// Completes a drag selection: stores the capture rectangle, slides the button bar in from
        /// the side it was placed on, and stops further rectangle dragging.
        /// </summary>
        internal sealed class ReleaseInternal<Keys, NativeBitmapImage> : FSharpFunc<Tuple<FSharpOption<Tuple<Point, Point>>, bool>, Unit>
        {
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsRevealGrid;
            private readonly BehaviorSubject<bool> rectDragable;
            private readonly FSharpRef<FSharpOption<CaptureRect>> currentRect;
            private readonly FSharpFunc<Tuple<Point, Point>, FSharpOption<CaptureRect>> pointsToCaptureRect;

            internal ReleaseInternal(
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsRevealGrid,
                BehaviorSubject<bool> rectDragable,
                FSharpRef<FSharpOption<CaptureRect>> currentRect,
                FSharpFunc<Tuple<Point, Point>, FSharpOption<CaptureRect>> pointsToCaptureRect)
            {
                this.captureButtonsRevealGrid = captureButtonsRevealGrid;
                this.rectDragable = rectDragable;
                this.currentRect = currentRect;
                this.pointsToCaptureRect = pointsToCaptureRect;
            }

            /// <summary>
            /// Animates the Top of the reveal grid from one value to another over 200 ms with
            /// exponential easing at strength 7, sent as a one-item animation list with no
            /// completion callback.
            /// </summary>
            private void AnimateReveal(double from, double to)
            {
                var animation = new Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(
                    captureButtonsRevealGrid,
                    CrossPlatformUI.AnimationType.Top,
                    FSharpOption<double>.Some(from),
                    to,
                    null,
                    TimeSpan.FromMilliseconds(200.0),
                    CrossPlatformUI.AnimationEase.NewExpodential(7.0),
                    new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null));
                captureButtonsRevealGrid.animate.OnNext(
                    FSharpList<Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(
                        animation,
                        FSharpList<Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
            }

            public override Unit Invoke(Tuple<FSharpOption<Tuple<Point, Point>>, bool> args)
            {
                FSharpOption<Tuple<Point, Point>> points = args.Item1;
                bool flipped = args.Item2;
                // With None, no rect is stored and no animation runs; only further drags stop.
                if (points == null)
                {
                    rectDragable.OnNext(false);
                    return null;
                }
                // Replaces any earlier rectangle; this may store None when the selection is too
                // small, and CaptureReleaser then releases None.
                currentRect.Value = pointsToCaptureRect.Invoke(points.Value);
                Point first = points.Value.Item1;
                Point second = points.Value.Item2;
                // True for a downward drag that is not flipped and for an upward drag that is
                // flipped; both slide from -46 to -16. The other two cases slide from 46 to 16.
                // These start values match the reveal margin that DragHandler sets for the same
                // case.
                if ((first.Y < second.Y) == !flipped)
                {
                    AnimateReveal(-30.0 - 16.0, -16.0);
                }
                else
                {
                    AnimateReveal(30.0 + 16.0, 16.0);
                }
                // After a release the surface ignores new drags until ScreenshotModeHandler sets
                // rectDragable back to true.
                rectDragable.OnNext(false);
                return null;
            }
        }

        /// <summary>
        /// True for either screenshot brush mode, the whole-screen one and the region one.
        /// </summary>
        internal sealed class IsScreenshotBrushMode : FSharpFunc<ViewModel.BrushMode, bool>
        {
            internal static readonly IsScreenshotBrushMode Instance = new IsScreenshotBrushMode();

            public override bool Invoke(ViewModel.BrushMode mode)
            {
                return mode.IsScreenshot || mode.IsScreenshotRegion;
            }
        }

        /// <summary>
        /// Shows the capture surface only when the enabled flag is true and the brush mode is one
        /// of the screenshot modes; any other combination hides it.
        /// </summary>
        internal sealed class CaptureSurfaceVisibilityUpdater<Keys, NativeBitmapImage> : FSharpFunc<Tuple<bool, ViewModel.BrushMode>, Unit>
        {
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer;

            internal CaptureSurfaceVisibilityUpdater(CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer)
            {
                this.captureSurfaceContainer = captureSurfaceContainer;
            }

            public override Unit Invoke(Tuple<bool, ViewModel.BrushMode> args)
            {
                bool enabled = args.Item1;
                ViewModel.BrushMode mode = args.Item2;
                captureSurfaceContainer.visible.OnNext(enabled && IsScreenshotBrushMode.Instance.Invoke(mode));
                return null;
            }
        }

        /// <summary>
        /// Reacts to entering or leaving screenshot mode: hit testing always follows the mode, and
        /// the rest depends on whether a region screenshot is configured.
        /// </summary>
        internal sealed class ScreenshotModeHandler<Keys, NativeBitmapImage> : FSharpFunc<bool, Unit>
        {
            private readonly BehaviorSubject<bool> screenshotOfRegion;
            private readonly CutoutController cutoutController;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureDragGrid;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsGrid;
            private readonly BehaviorSubject<bool> rectDragable;
            private readonly FSharpFunc<Unit, Unit> reset;
            private readonly FSharpFunc<Tuple<FSharpOption<Tuple<Point, Point>>, bool>, Unit> releaseInternal;

            internal ScreenshotModeHandler(
                BehaviorSubject<bool> screenshotOfRegion,
                CutoutController cutoutController,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureDragGrid,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsGrid,
                BehaviorSubject<bool> rectDragable,
                FSharpFunc<Unit, Unit> reset,
                FSharpFunc<Tuple<FSharpOption<Tuple<Point, Point>>, bool>, Unit> releaseInternal)
            {
                this.screenshotOfRegion = screenshotOfRegion;
                this.cutoutController = cutoutController;
                this.captureSurfaceContainer = captureSurfaceContainer;
                this.captureDragGrid = captureDragGrid;
                this.captureButtonsGrid = captureButtonsGrid;
                this.rectDragable = rectDragable;
                this.reset = reset;
                this.releaseInternal = releaseInternal;
            }

            public override Unit Invoke(bool isScreenshotMode)
            {
                // The surface takes mouse input only while screenshot mode is on, in both the
                // region and the non-region case.
                captureSurfaceContainer.hitTestVisible.OnNext(isScreenshotMode);
                // The region flag is read at the moment of the call, not when the handler was
                // built.
                if (screenshotOfRegion.Value)
                {
                    if (isScreenshotMode)
                    {
                        // reset runs first, then the drag grid, button bar and cutout are set up
                        // for a fresh selection.
                        reset.Invoke(null);
                        captureDragGrid.hitTestVisible.OnNext(true);
                        captureButtonsGrid.visible.OnNext(false);
                        // Collapsing the cutout's inner rectangle to zero size at the origin
                        // leaves no selected area shown until the first drag move.
                        cutoutController.innerRectHeight.OnNext(0.0);
                        cutoutController.innerRectWidth.OnNext(0.0);
                        cutoutController.innerRectX.OnNext(0.0);
                        cutoutController.innerRectY.OnNext(0.0);
                        // Re-arms dragging that ReleaseInternal turned off after the previous
                        // selection.
                        rectDragable.OnNext(true);
                    }
                    return null;
                }
                if (isScreenshotMode)
                {
                    // Without a region, entering screenshot mode goes straight to the None branch
                    // of ReleaseInternal, which only turns rectDragable off; leaving the mode does
                    // nothing more.
                    return releaseInternal.Invoke(new Tuple<FSharpOption<Tuple<Point, Point>>, bool>(null, false));
                }
                return null;
            }
        }

        /// <summary>
        /// Drag predicate that ignores the drag data and passes events only while rectDragable is
        /// true, read afresh for every event.
        /// </summary>
        internal sealed class RectDragableFilter : FSharpFunc<Tuple<Point, Point, FSharpOption<double>, DragState>, bool>
        {
            private readonly BehaviorSubject<bool> rectDragable;

            internal RectDragableFilter(BehaviorSubject<bool> rectDragable)
            {
                this.rectDragable = rectDragable;
            }

            public override bool Invoke(Tuple<Point, Point, FSharpOption<double>, DragState> drag)
            {
                return rectDragable.Value;
            }
        }

        /// <summary>
        /// Snaps both drag points to whole steps of the scaled grid, expressed in unscaled
        /// coordinates, so drawn edges line up with the integer capture rectangle.
        /// </summary>
        internal sealed class DragPointSnapper<Keys> : FSharpFunc<Tuple<Point, Point, FSharpOption<double>, DragState>, Tuple<Point, Point, DragState>>
        {
            private readonly CrossPlatformUI.Window<Keys> window;

            internal DragPointSnapper(CrossPlatformUI.Window<Keys> window)
            {
                this.window = window;
            }

            /// <summary>
            /// Example: 10.5 at scale 1.5 gives Floor(15.75) = 15, and 15 / 1.5 = 10. A scale of 0
            /// would divide by zero.
            /// </summary>
            private static double AdjustForScale(double scalar, double scale)
            {
                return Math.Floor(scalar * scale) / scale;
            }

            private static Point SnapPoint(Point point, double scale)
            {
                return new Point(AdjustForScale(point.X, scale), AdjustForScale(point.Y, scale));
            }

            public override Tuple<Point, Point, DragState> Invoke(Tuple<Point, Point, FSharpOption<double>, DragState> drag)
            {
                double scale = window.uiScale.Value;
                // The third element of the incoming drag tuple, an optional double, is dropped;
                // only the points and drag state go on.
                return new Tuple<Point, Point, DragState>(SnapPoint(drag.Item1, scale), SnapPoint(drag.Item2, scale), drag.Item4);
            }
        }

        /// <summary>
        /// Clears dragInProgress; DragHandler posts it through window.dispatch shortly after a drag
        /// ends.
        /// </summary>
        internal sealed class DragEndedResetter : FSharpFunc<Unit, Unit>
        {
            private readonly FSharpRef<bool> dragInProgress;

            internal DragEndedResetter(FSharpRef<bool> dragInProgress)
            {
                this.dragInProgress = dragInProgress;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                dragInProgress.Value = false;
                return null;
            }
        }

        /// <summary>
        /// Handles one drag event. Start hides the old selection, End releases or cancels, and
        /// every other state redraws the selection rectangles, cutout, button bar and size labels
        /// from the current points.
        /// </summary>
        internal sealed class DragHandler<Keys, NativeBitmapImage> : FSharpFunc<Tuple<Point, Point, DragState>, Unit>
        {
            private readonly CrossPlatformUI.Window<Keys> window;
            private readonly FSharpFunc<Unit, Unit> cancel;
            private readonly CutoutController cutoutController;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> cutoutContainer;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureDragGrid;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsGrid;
            private readonly CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsRevealGrid;
            private readonly TextBlock captureDimensionsTopTextBlock;
            private readonly TextBlock captureDimensionsBottomTextBlock;
            private readonly FSharpList<SelectionRectangle> selectionRectangles;
            private readonly FSharpRef<bool> dragInProgress;
            private readonly FSharpRef<bool> closing;
            private readonly FSharpFunc<Tuple<Point, Point>, FRect> pointsToFRect;
            private readonly FSharpFunc<Tuple<Point, Point>, FSharpOption<CaptureRect>> pointsToCaptureRect;
            private readonly FSharpFunc<Tuple<FSharpOption<Tuple<Point, Point>>, bool>, Unit> releaseInternal;

            internal DragHandler(
                CrossPlatformUI.Window<Keys> window,
                FSharpFunc<Unit, Unit> cancel,
                CutoutController cutoutController,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> cutoutContainer,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureSurfaceContainer,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureDragGrid,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsGrid,
                CrossPlatformUI.Container<Keys, NativeBitmapImage> captureButtonsRevealGrid,
                TextBlock captureDimensionsTopTextBlock,
                TextBlock captureDimensionsBottomTextBlock,
                FSharpList<SelectionRectangle> selectionRectangles,
                FSharpRef<bool> dragInProgress,
                FSharpRef<bool> closing,
                FSharpFunc<Tuple<Point, Point>, FRect> pointsToFRect,
                FSharpFunc<Tuple<Point, Point>, FSharpOption<CaptureRect>> pointsToCaptureRect,
                FSharpFunc<Tuple<FSharpOption<Tuple<Point, Point>>, bool>, Unit> releaseInternal)
            {
                this.window = window;
                this.cancel = cancel;
                this.cutoutController = cutoutController;
                this.cutoutContainer = cutoutContainer;
                this.captureSurfaceContainer = captureSurfaceContainer;
                this.captureDragGrid = captureDragGrid;
                this.captureButtonsGrid = captureButtonsGrid;
                this.captureButtonsRevealGrid = captureButtonsRevealGrid;
                this.captureDimensionsTopTextBlock = captureDimensionsTopTextBlock;
                this.captureDimensionsBottomTextBlock = captureDimensionsBottomTextBlock;
                this.selectionRectangles = selectionRectangles;
                this.dragInProgress = dragInProgress;
                this.closing = closing;
                this.pointsToFRect = pointsToFRect;
                this.pointsToCaptureRect = pointsToCaptureRect;
                this.releaseInternal = releaseInternal;
            }

            /// <summary>
            /// Converts an integer value in scaled coordinates back to unscaled ones at the current
            /// UI scale. Example: 16 at scale 1.5 gives 10.667.
            /// </summary>
            private double ToUi(int value)
            {
                return (double)value / window.uiScale.Value;
            }

            public override Unit Invoke(Tuple<Point, Point, DragState> drag)
            {
                Point start = drag.Item1;
                Point end = drag.Item2;
                DragState state = drag.Item3;
                // selection is unscaled and drives the layout of the button bar; captureRect is in
                // scaled coordinates and drives the outlines, cutout and size text.
                FRect selection = pointsToFRect.Invoke(new Tuple<Point, Point>(start, end));
                FSharpOption<CaptureRect> captureRect = pointsToCaptureRect.Invoke(new Tuple<Point, Point>(start, end));
                // flipped is worked out before the state is checked, so both height subjects must
                // already hold Some value even for Start and End events, or reading them fails.
                bool flipped;
                if (start.Y < end.Y)
                {
                    // Downward drag: flipped when the bottom edge plus 30 would pass the surface
                    // height. Example: y 400, height 180 and surface height 600 give 610 > 600, so
                    // flipped.
                    flipped = selection.y + selection.height + 30.0 > captureSurfaceContainer.height.Value.Value;
                }
                else
                {
                    // Upward drag: flipped when placing the button bar above the top edge would
                    // give a negative position.
                    flipped = selection.y - captureButtonsGrid.height.Value.Value < 0.0;
                }

                // Start only resets state; nothing is drawn until the first move event.
                if (state.IsStart)
                {
                    Utils.trace("CaptureSurface.DragState.Start");
                    // Clearing closing lets CaptureCanceller act again for this new selection.
                    closing.Value = false;
                    // The buttons take no input during the drag; End turns them back on.
                    captureButtonsGrid.hitTestVisible.OnNext(false);
                    foreach (SelectionRectangle rectangle in selectionRectangles)
                    {
                        rectangle.Item1.visible.OnNext(false);
                    }
                    return null;
                }

                if (state.IsEnd)
                {
                    Utils.trace("CaptureSurface.DragState.End");
                    // dragInProgress is cleared about 10 ms later through window.dispatch, so for
                    // that short time after release CaptureCanceller still treats a drag as
                    // running and does nothing.
                    Task.Delay(10).ContinueWith(
                        _ => window.dispatch.OnNext(new DragEndedResetter(dragInProgress)),
                        TaskScheduler.Default);
                    captureButtonsGrid.hitTestVisible.OnNext(true);
                    // Turning the drag grid off stops further drags on the surface until
                    // ScreenshotModeHandler turns it back on.
                    captureDragGrid.hitTestVisible.OnNext(false);
                    // The rectangle is recomputed from the same points; a selection smaller than 1
                    // in either dimension cancels instead of releasing.
                    if (pointsToCaptureRect.Invoke(new Tuple<Point, Point>(start, end)) != null)
                    {
                        return releaseInternal.Invoke(new Tuple<FSharpOption<Tuple<Point, Point>>, bool>(
                            FSharpOption<Tuple<Point, Point>>.Some(new Tuple<Point, Point>(start, end)), flipped));
                    }
                    return cancel.Invoke(null);
                }

                // Set on every move event, so CaptureCanceller is blocked for the whole drag.
                dragInProgress.Value = true;
                foreach (SelectionRectangle rectangle in selectionRectangles)
                {
                    StrokeProperties stroke = rectangle.Item1;
                    BehaviorSubject<Point> topLeft = rectangle.Item2.Item1;
                    BehaviorSubject<Point> size = rectangle.Item2.Item2;
                    // Rectangles flagged true use inset -1 and trace the capture rectangle
                    // exactly; the others use inset 0 and sit one step outside it on every side.
                    int inset = rectangle.Item3 ? -1 : 0;
                    if (captureRect != null)
                    {
                        CaptureRect rect = captureRect.Value;
                        // With rect x 16, inset 0 and scale 1.5: (16 - 0 - 1) / 1.5 = 10; with
                        // inset -1: 16 / 1.5 = 10.667.
                        Point position = new Point(ToUi(rect.x - inset - 1), ToUi(rect.y - inset - 1));
                        // With width 148, inset 0 gives 150 / 1.5 = 100, two steps wider than the
                        // rectangle; inset -1 gives 148 / 1.5 = 98.667.
                        Point extent = new Point(ToUi(rect.width + inset * 2 + 2), ToUi(rect.height + inset * 2 + 2));
                        Utils.trace(string.Format(CultureInfo.InvariantCulture, "input rect: x,y: ({0}, {1}), width, height: ({2}, {3})", rect.x, rect.y, rect.width, rect.height));
                        Utils.trace(string.Format(CultureInfo.InvariantCulture, "selectionRect: x,y: ({0:F6}, {1:F6}), width, height: ({2:F6}, {3:F6})", position.X, position.Y, extent.X, extent.Y));
                        topLeft.OnNext(position);
                        size.OnNext(extent);
                        stroke.visible.OnNext(true);
                    }
                    else
                    {
                        // With no valid rectangle the outlines are hidden, but their last position
                        // and size stay in the subjects.
                        stroke.visible.OnNext(false);
                    }
                }

                // When the rectangle is None the cutout keeps its previous inner rectangle, yet
                // the cutout is still made visible below.
                if (captureRect != null)
                {
                    CaptureRect rect = captureRect.Value;
                    cutoutController.innerRectX.OnNext(ToUi(rect.x));
                    cutoutController.innerRectY.OnNext(ToUi(rect.y));
                    cutoutController.innerRectWidth.OnNext(ToUi(rect.width));
                    cutoutController.innerRectHeight.OnNext(ToUi(rect.height));
                }
                cutoutContainer.visible.OnNext(true);

                // Dragging to the right puts the bar's left edge 90 short of the selection's right
                // edge and right-aligns the size labels; dragging left or straight down puts it at
                // the selection's left edge, left-aligned.
                if (start.X < end.X)
                {
                    captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(selection.x + selection.width - 90.0, 0.0, 0.0, 0.0));
                    captureDimensionsTopTextBlock.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Right);
                    captureDimensionsBottomTextBlock.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Right);
                }
                else
                {
                    captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(selection.x, 0.0, 0.0, 0.0));
                    captureDimensionsTopTextBlock.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Left);
                    captureDimensionsBottomTextBlock.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Left);
                }
                captureButtonsRevealGrid.margin.OnNext(new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 0.0));

                // The top margin set next depends on the left margin just chosen above, which is
                // read back from the subject.
                if (start.Y < end.Y)
                {
                    // Downward drag: the reveal grid starts 46 above its slot, or 46 below when
                    // flipped, matching the starting value ReleaseInternal animates from.
                    captureButtonsRevealGrid.margin.OnNext(new Tuple<double, double, double, double>(0.0, (30.0 + 16.0) * (flipped ? 1.0 : -1.0), 0.0, 0.0));
                    double left = captureButtonsGrid.margin.Value.Item1;
                    double offset = flipped ? -captureButtonsGrid.height.Value.Value : 0.0;
                    // Below the selection normally; when flipped the bar is lifted by its own
                    // height so it sits inside the bottom of the selection.
                    captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(left, selection.y + selection.height + offset, 0.0, 0.0));
                }
                else
                {
                    // Upward drag: the reveal offset is 46 below, or 46 above when flipped.
                    captureButtonsRevealGrid.margin.OnNext(new Tuple<double, double, double, double>(0.0, (30.0 + 16.0) * (flipped ? -1.0 : 1.0), 0.0, 0.0));
                    double left = captureButtonsGrid.margin.Value.Item1;
                    double offset = flipped ? 0.0 : -captureButtonsGrid.height.Value.Value;
                    // Above the selection normally, by subtracting the bar height; when flipped
                    // the bar is placed at the selection's top edge, inside it.
                    captureButtonsGrid.margin.OnNext(new Tuple<double, double, double, double>(left, selection.y + offset, 0.0, 0.0));
                }
                captureButtonsGrid.visible.OnNext(true);

                // Both labels show the same text, the capture size in scaled coordinates. Example:
                // the 148 by 73 rectangle shows "148, 73".
                if (captureRect != null)
                {
                    CaptureRect rect = captureRect.Value;
                    captureDimensionsTopTextBlock.text.OnNext(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", rect.width, rect.height));
                    captureDimensionsBottomTextBlock.text.OnNext(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", rect.width, rect.height));
                    return null;
                }
                // With no valid rectangle both labels are cleared instead of keeping a stale size.
                captureDimensionsTopTextBlock.text.OnNext("");
                captureDimensionsBottomTextBlock.text.OnNext("");
                return null;
            }
        }
    }
}

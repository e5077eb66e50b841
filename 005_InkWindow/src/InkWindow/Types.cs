/*
 * Defines the immutable value types and callback records that connect an ink window to its
 * platform canvas and to the code that loads and tracks it. Stroke points, strokes, rectangles,
 * screen descriptions and text items compare field by field. The tool unions are fixed singletons
 * compared by their integer tag. StandardInkCanvas, CutoutController, LoadInkWindowParams and
 * InkWindowInfo hold only FSharpFunc callbacks, observables, subjects and plain values, so
 * behaviour lives in the functions a caller puts into them rather than in methods here. Core maps
 * a pen size's tag to a width by a clamped lookup in a fixed table, so an out-of-range tag falls
 * back to the nearest end entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

// The ink window's model types (the types file of EpicPenInkWindow), shared by the ink windows
// (005), the Windows host (007) and the core (009). Records keep F# field order in their
// constructors; unions keep their case order as tags.
namespace MelriTra
{
    /// <summary>
    /// Groups the two stroke types; their properties are get-only and set once in the constructor,
    /// though a Stroke's points array can still be written through by whoever holds it.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class InkCanvas
    {
        /// <summary>
        /// A sampled position paired with the pressure recorded for it; equality needs both the
        /// Point values and the pressures to match.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class StrokePoint : IEquatable<StrokePoint>
        {
            public CrossPlatformUI.Point point { get; }
            public double pressureFactor { get; }

            public StrokePoint(CrossPlatformUI.Point point, double pressureFactor)
            {
                this.point = point;
                this.pressureFactor = pressureFactor;
            }

            /// <summary>
            /// The static object.Equals on point makes two null points equal and a single null give
            /// false without throwing; double.Equals counts NaN as equal to NaN, which == would
            /// not.
            /// </summary>
            public bool Equals(StrokePoint other) =>
                other != null && Equals(point, other.point) && pressureFactor.Equals(other.pressureFactor);
            public override bool Equals(object obj) => Equals(obj as StrokePoint);
            /// <summary>
            /// The point hash is multiplied by 397 before the pressure hash is XORed in, and a null
            /// point contributes 0; both parts come from fields Equals compares, so equal points
            /// hash alike.
            /// </summary>
            public override int GetHashCode() => ((point == null ? 0 : point.GetHashCode()) * 397) ^ pressureFactor.GetHashCode();
        }

        /// <summary>
        /// One drawn stroke: its sampled points plus the thickness, colour and highlighter flag it
        /// is rendered with.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Stroke : IEquatable<Stroke>
        {
            public StrokePoint[] points { get; }
            public double thickness { get; }
            public CrossPlatformUI.Color color { get; }
            public bool isHighlighter { get; }

            public Stroke(StrokePoint[] points, double thickness, CrossPlatformUI.Color color, bool isHighlighter)
            {
                this.points = points;
                this.thickness = thickness;
                this.color = color;
                this.isHighlighter = isHighlighter;
            }

            /// <summary>
            /// Two null arrays pass the reference check and one null array fails; otherwise
            /// SequenceEqual compares element by element through StrokePoint.Equals. Strokes built
            /// from separate arrays holding equal points in the same order are therefore equal.
            /// </summary>
            public bool Equals(Stroke other) =>
                other != null
                && (points == other.points || (points != null && other.points != null && points.SequenceEqual(other.points)))
                && thickness.Equals(other.thickness) && Equals(color, other.color) && isHighlighter == other.isHighlighter;
            public override bool Equals(object obj) => Equals(obj as Stroke);
            /// <summary>
            /// Only the point count, thickness and highlighter flag feed the hash, so equal strokes
            /// always hash alike; strokes with the same count that differ only in colour or point
            /// values collide but are still told apart by Equals.
            /// </summary>
            public override int GetHashCode() => ((points == null ? 0 : points.Length) * 397) ^ thickness.GetHashCode() ^ isHighlighter.GetHashCode();
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class InkWindow
    {
        /// <summary>
        /// Integer rectangle given by a position x, y and a size width, height, compared on all
        /// four fields.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Rect : IEquatable<Rect>
        {
            public int x { get; }
            public int y { get; }
            public int width { get; }
            public int height { get; }

            public Rect(int x, int y, int width, int height)
            {
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
            }

            public bool Equals(Rect other) =>
                other != null && x == other.x && y == other.y && width == other.width && height == other.height;
            public override bool Equals(object obj) => Equals(obj as Rect);
            /// <summary>
            /// Folds the four fields with multiply-by-397 and XOR. For Rect(1, 2, 3, 4): 1*397 =
            /// 397, ^2 gives 399, *397 gives 158403, ^3 gives 158400, *397 gives 62884800, ^4 gives
            /// 62884804.
            /// </summary>
            public override int GetHashCode() => (((x * 397) ^ y) * 397 ^ width) * 397 ^ height;
            /// <summary>
            /// Doubled braces print literal braces, so Rect(1, 2, 3, 4) prints as {x = 1; y = 2;
            /// width = 3; height = 4}.
            /// </summary>
            public override string ToString() => $"{{x = {x}; y = {y}; width = {width}; height = {height}}}";
        }

        /// <summary>
        /// Description of one screen: a display name, whether it is primary, an id, its bounds and
        /// a scale value.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class ScreenInfo : IEquatable<ScreenInfo>
        {
            public string freindlyName { get; }
            public bool primary { get; }
            public string id { get; }
            public Rect bounds { get; }
            public double scale { get; }

            public ScreenInfo(string freindlyName, bool primary, string id, Rect bounds, double scale)
            {
                this.freindlyName = freindlyName;
                this.primary = primary;
                this.id = id;
                this.bounds = bounds;
                this.scale = scale;
            }

            /// <summary>
            /// String == compares ordinally and case-sensitively; bounds go through Rect.Equals via
            /// the static Equals, so two null bounds are equal, and scale uses double.Equals.
            /// </summary>
            public bool Equals(ScreenInfo other) =>
                other != null && freindlyName == other.freindlyName && primary == other.primary && id == other.id
                && Equals(bounds, other.bounds) && scale.Equals(other.scale);
            public override bool Equals(object obj) => Equals(obj as ScreenInfo);
            /// <summary>
            /// Only id and bounds are hashed. A null id hashes like an empty one, so such screens
            /// collide but Equals still separates them; screens differing only in name, primary
            /// flag or scale also collide.
            /// </summary>
            public override int GetHashCode() => (id ?? "").GetHashCode() ^ (bounds == null ? 0 : bounds.GetHashCode());
        }

        /// <summary>
        /// A piece of placed text with its pen size, position and colour.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class TextItem : IEquatable<TextItem>
        {
            public string Text { get; }
            public ViewModel.PenSize Size { get; }
            public CrossPlatformUI.Point Position { get; }
            public CrossPlatformUI.Color Color { get; }

            public TextItem(string Text, ViewModel.PenSize Size, CrossPlatformUI.Point Position, CrossPlatformUI.Color Color)
            {
                this.Text = Text;
                this.Size = Size;
                this.Position = Position;
                this.Color = Color;
            }

            /// <summary>
            /// Size, Position and Color go through the static Equals, so nulls on both sides match
            /// and a null on one side fails instead of throwing.
            /// </summary>
            public bool Equals(TextItem other) =>
                other != null && Text == other.Text && Equals(Size, other.Size) && Equals(Position, other.Position) && Equals(Color, other.Color);
            public override bool Equals(object obj) => Equals(obj as TextItem);
            /// <summary>
            /// The hash uses only the text and position, which Equals also checks, so equal items
            /// hash alike.
            /// </summary>
            public override int GetHashCode() => (Text ?? "").GetHashCode() ^ (Position == null ? 0 : Position.GetHashCode());
        }

        /// <summary>A change to one window's content: its strokes, its text, or both.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class UndoState
        {
            /// <summary>
            /// Tag numbers for the three cases; each case class returns one of these from Tag, and
            /// code that switches on Tag depends on them staying 0, 1 and 2.
            /// </summary>
            public static class Tags
            {
                public const int Stroke = 0;
                public const int Text = 1;
                public const int Composit = 2;
            }

            /// <summary>
            /// Each case class overrides Tag, so the Is properties below need no type tests.
            /// </summary>
            public abstract int Tag { get; }
            public bool IsStroke => Tag == Tags.Stroke;
            public bool IsText => Tag == Tags.Text;
            public bool IsComposit => Tag == Tags.Composit;

            /// <summary>
            /// The case constructors are internal, so code in other assemblies builds cases through
            /// these factories. The case keeps the array instance it is given, so later writes to
            /// that array show through the undo entry.
            /// </summary>
            public static UndoState NewStroke(InkCanvas.Stroke[] item) => new Stroke(item);
            public static UndoState NewText(TextItem[] item) => new Text(item);
            /// <summary>
            /// Composit carries both a stroke array and a text array in one entry, as Item1 and
            /// Item2 in that order.
            /// </summary>
            public static UndoState NewComposit(InkCanvas.Stroke[] item1, TextItem[] item2) => new Composit(item1, item2);

            [Serializable]
            public sealed class Stroke : UndoState
            {
                public InkCanvas.Stroke[] Item { get; }
                internal Stroke(InkCanvas.Stroke[] item) { Item = item; }
                public override int Tag => Tags.Stroke;
            }

            [Serializable]
            public sealed class Text : UndoState
            {
                public TextItem[] Item { get; }
                internal Text(TextItem[] item) { Item = item; }
                public override int Tag => Tags.Text;
            }

            [Serializable]
            public sealed class Composit : UndoState
            {
                public InkCanvas.Stroke[] Item1 { get; }
                public TextItem[] Item2 { get; }
                internal Composit(InkCanvas.Stroke[] item1, TextItem[] item2) { Item1 = item1; Item2 = item2; }
                public override int Tag => Tags.Composit;
            }
        }

        /// <summary>The cursor the ink canvas shows for the current tool.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class InkCursor : IEquatable<InkCursor>
        {
            /// <summary>
            /// The private constructor leaves the four static instances as the values code builds
            /// here. Tags 0 to 3 keep ToString's name lookup in range, and Equals compares tags
            /// only.
            /// </summary>
            private InkCursor(int tag) { Tag = tag; }
            public int Tag { get; }

            public static InkCursor None { get; } = new InkCursor(0);
            public static InkCursor Pen { get; } = new InkCursor(1);
            public static InkCursor Highlighter { get; } = new InkCursor(2);
            public static InkCursor Eraser { get; } = new InkCursor(3);

            public bool IsNone => Tag == 0;
            public bool IsPen => Tag == 1;
            public bool IsHighlighter => Tag == 2;
            public bool IsEraser => Tag == 3;

            public bool Equals(InkCursor other) => other != null && Tag == other.Tag;
            public override bool Equals(object obj) => Equals(obj as InkCursor);
            public override int GetHashCode() => Tag;
            /// <summary>
            /// The tag indexes the name array, so Pen with tag 1 prints as "Pen" and Eraser with
            /// tag 3 prints as "Eraser".
            /// </summary>
            public override string ToString() => new[] { "None", "Pen", "Highlighter", "Eraser" }[Tag];
        }

        /// <summary>What a pointer does on the ink canvas: draw, erase whole strokes, or nothing.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class StandardInkCanvasEditMode : IEquatable<StandardInkCanvasEditMode>
        {
            /// <summary>
            /// Same singleton pattern as InkCursor, with tags 0 to 2; Regular is tag 0.
            /// </summary>
            private StandardInkCanvasEditMode(int tag) { Tag = tag; }
            public int Tag { get; }

            public static StandardInkCanvasEditMode Regular { get; } = new StandardInkCanvasEditMode(0);
            public static StandardInkCanvasEditMode Eraser { get; } = new StandardInkCanvasEditMode(1);
            public static StandardInkCanvasEditMode None { get; } = new StandardInkCanvasEditMode(2);

            public bool IsRegular => Tag == 0;
            public bool IsEraser => Tag == 1;
            public bool IsNone => Tag == 2;

            public bool Equals(StandardInkCanvasEditMode other) => other != null && Tag == other.Tag;
            public override bool Equals(object obj) => Equals(obj as StandardInkCanvasEditMode);
            public override int GetHashCode() => Tag;
            /// <summary>
            /// None has tag 2 here, while in InkCursor None is tag 0, so tags from the two unions
            /// are not interchangeable.
            /// </summary>
            public override string ToString() => new[] { "Regular", "Eraser", "None" }[Tag];
        }

        /// <summary>The platform's ink canvas, as callbacks and event streams.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class StandardInkCanvas
        {
            /// <summary>
            /// The record adds no logic of its own: what setting a cursor, strokes, colour or size
            /// does depends on the functions the platform puts in. The record keeps default
            /// reference equality.
            /// </summary>
            public FSharpFunc<InkCursor, Unit> SetCursor { get; }
            public FSharpFunc<InkCanvas.Stroke[], Unit> SetStrokes { get; }
            public FSharpFunc<CrossPlatformUI.Color, Unit> SetColor { get; }
            public FSharpFunc<double, Unit> SetPenSize { get; }
            public FSharpFunc<StandardInkCanvasEditMode, Unit> SetEditMode { get; }
            public FSharpFunc<bool, Unit> SetHighlighter { get; }
            public FSharpFunc<InkCanvas.Stroke, Unit> AddStroke { get; }
            /// <summary>
            /// A fading stroke is the stroke plus two TimeSpan values packed into one tuple
            /// argument.
            /// </summary>
            public FSharpFunc<Tuple<InkCanvas.Stroke, TimeSpan, TimeSpan>, Unit> AddFadingStroke { get; }
            public FSharpFunc<Unit, Unit> ClearFadingStrokes { get; }
            /// <summary>
            /// GetStrokes takes Unit and returns the canvas's current strokes as an array.
            /// </summary>
            public FSharpFunc<Unit, InkCanvas.Stroke[]> GetStrokes { get; }
            /// <summary>
            /// These streams carry Unit and no data, so a subscriber that needs the resulting
            /// strokes has to read them back through GetStrokes.
            /// </summary>
            public IObservable<Unit> StrokeCollected { get; }
            public IObservable<Unit> StrokeErased { get; }
            public IObservable<Unit> StrokesReplaced { get; }
            /// <summary>
            /// Dispose is a plain function value, not IDisposable, so a using statement cannot
            /// release the canvas; the owner has to invoke it.
            /// </summary>
            public FSharpFunc<Unit, Unit> Dispose { get; }

            public StandardInkCanvas(
                FSharpFunc<InkCursor, Unit> SetCursor,
                FSharpFunc<InkCanvas.Stroke[], Unit> SetStrokes,
                FSharpFunc<CrossPlatformUI.Color, Unit> SetColor,
                FSharpFunc<double, Unit> SetPenSize,
                FSharpFunc<StandardInkCanvasEditMode, Unit> SetEditMode,
                FSharpFunc<bool, Unit> SetHighlighter,
                FSharpFunc<InkCanvas.Stroke, Unit> AddStroke,
                FSharpFunc<Tuple<InkCanvas.Stroke, TimeSpan, TimeSpan>, Unit> AddFadingStroke,
                FSharpFunc<Unit, Unit> ClearFadingStrokes,
                FSharpFunc<Unit, InkCanvas.Stroke[]> GetStrokes,
                IObservable<Unit> StrokeCollected,
                IObservable<Unit> StrokeErased,
                IObservable<Unit> StrokesReplaced,
                FSharpFunc<Unit, Unit> Dispose)
            {
                this.SetCursor = SetCursor;
                this.SetStrokes = SetStrokes;
                this.SetColor = SetColor;
                this.SetPenSize = SetPenSize;
                this.SetEditMode = SetEditMode;
                this.SetHighlighter = SetHighlighter;
                this.AddStroke = AddStroke;
                this.AddFadingStroke = AddFadingStroke;
                this.ClearFadingStrokes = ClearFadingStrokes;
                this.GetStrokes = GetStrokes;
                this.StrokeCollected = StrokeCollected;
                this.StrokeErased = StrokeErased;
                this.StrokesReplaced = StrokesReplaced;
                this.Dispose = Dispose;
            }
        }

        /// <summary>The platform's screenshot mask: a filled colour with a rectangular hole.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class CutoutController
        {
            /// <summary>
            /// Each BehaviorSubject keeps its latest value and hands it to new subscribers at once.
            /// The hole is split over four separate subjects, so moving it pushes up to four values
            /// one after another, and listeners can see the states in between.
            /// </summary>
            public BehaviorSubject<CrossPlatformUI.Color> color { get; }
            public BehaviorSubject<double> innerRectX { get; }
            public BehaviorSubject<double> innerRectY { get; }
            public BehaviorSubject<double> innerRectWidth { get; }
            public BehaviorSubject<double> innerRectHeight { get; }
            /// <summary>
            /// Like the ink canvas, the cutout is released only by invoking this function.
            /// </summary>
            public FSharpFunc<Unit, Unit> Dispose { get; }

            public CutoutController(BehaviorSubject<CrossPlatformUI.Color> color, BehaviorSubject<double> innerRectX, BehaviorSubject<double> innerRectY, BehaviorSubject<double> innerRectWidth, BehaviorSubject<double> innerRectHeight, FSharpFunc<Unit, Unit> Dispose)
            {
                this.color = color;
                this.innerRectX = innerRectX;
                this.innerRectY = innerRectY;
                this.innerRectWidth = innerRectWidth;
                this.innerRectHeight = innerRectHeight;
                this.Dispose = Dispose;
            }
        }

        /// <summary>Everything one ink window needs from the core and the host.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class LoadInkWindowParams<Keys, NativeBitmapImage>
        {
            /// <summary>
            /// The screen this window covers, and the tools view model whose state drives the pen,
            /// colour and size.
            /// </summary>
            public ScreenInfo screenInfo { get; }
            public ViewModel.ToolsViewModel viewModel { get; }
            /// <summary>
            /// The subjects are held by reference, so a value pushed into one here is seen by every
            /// other holder of the same subject.
            /// </summary>
            public BehaviorSubject<bool> showTooltipForBrushMode { get; }
            public BehaviorSubject<bool> mouseWheelChangesSize { get; }
            public BehaviorSubject<bool> toolsTrackTheirOwnSize { get; }
            public BehaviorSubject<bool> screenshotOfRegion { get; }
            /// <summary>
            /// Content the window starts with, before any value arrives on newUndoState.
            /// </summary>
            public InkCanvas.Stroke[] initialInkStrokes { get; }
            public TextItem[] initialText { get; }
            /// <summary>
            /// Each value is a complete pair of stroke and text arrays for the window to show.
            /// </summary>
            public IObservable<Tuple<InkCanvas.Stroke[], TextItem[]>> newUndoState { get; }
            public bool testMode { get; }
            /// <summary>
            /// The window reports each change as an UndoState: strokes only, text only, or both in
            /// a Composit.
            /// </summary>
            public FSharpFunc<UndoState, Unit> addNewUndoState { get; }
            public FSharpFunc<Unit, Unit> penSizeDown { get; }
            public FSharpFunc<Unit, Unit> penSizeUp { get; }
            public BehaviorSubject<bool> whiteScreen { get; }
            /// <summary>
            /// The optional first element is either None or a rectangle paired with the screen it
            /// lies on; a bool travels with it in the same tuple.
            /// </summary>
            public FSharpFunc<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool>, Unit> takeScreenshot { get; }
            public BehaviorSubject<bool> isShiftKeyDown { get; }
            /// <summary>
            /// Position of this window among those being loaded, and whether it is the primary one;
            /// InkWindowInfo carries the same two values back.
            /// </summary>
            public int index { get; }
            public bool primary { get; }
            public bool debugMode { get; }
            /// <summary>
            /// Takes the window, three subjects for colour, fading mode and a double, plus two
            /// plain doubles, and returns the canvas's callback record along with its container and
            /// content.
            /// </summary>
            public FSharpFunc<Tuple<CrossPlatformUI.Window<Keys>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<StandardInkCanvas, CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>> createWPFInkCanvas { get; }
            /// <summary>
            /// Takes the window and returns the cutout's controller with its container and content,
            /// the same shape createWPFInkCanvas returns.
            /// </summary>
            public FSharpFunc<CrossPlatformUI.Window<Keys>, Tuple<CutoutController, CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>> createNativeCutout { get; }
            public FSharpFunc<CrossPlatformUI.Content<Keys, NativeBitmapImage>, Unit> initialWindowToNativeWindow { get; }
            /// <summary>
            /// Builds the generic native image from a string and a stream passed together.
            /// </summary>
            public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter { get; }
            /// <summary>
            /// Curried: applying a colour yields a function that maps one bitmap image to a tinted
            /// one, so a single colour can be applied to many images.
            /// </summary>
            public FSharpFunc<CrossPlatformUI.Color, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> colorTintImage { get; }
            public BehaviorSubject<CrossPlatformUI.Color> accentColor { get; }
            public IObservable<Unit> makeTopMost { get; }
            public ViewModel.OSType osType { get; }
            public IObservable<bool> showMonitorId { get; }
            /// <summary>
            /// None or Some of an int.
            /// </summary>
            public IObservable<FSharpOption<int>> singleScreenWhiteboardMode { get; }
            public FSharpFunc<CrossPlatformUI.Window<Keys>, IDisposable> createInkWindowHook { get; }
            public string appVersion { get; }
            /// <summary>
            /// None or Some of a pair of doubles.
            /// </summary>
            public IObservable<FSharpOption<Tuple<double, double>>> globalMouseLocation { get; }
            public BehaviorSubject<bool> globalMouseDownState { get; }
            public ViewModel.PreviewFeatures previewFeatures { get; }
            /// <summary>
            /// Each call passes the event type, a string and a map of named values in one tuple.
            /// </summary>
            public FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger { get; }

            public LoadInkWindowParams(
                ScreenInfo screenInfo,
                ViewModel.ToolsViewModel viewModel,
                BehaviorSubject<bool> showTooltipForBrushMode,
                BehaviorSubject<bool> mouseWheelChangesSize,
                BehaviorSubject<bool> toolsTrackTheirOwnSize,
                BehaviorSubject<bool> screenshotOfRegion,
                InkCanvas.Stroke[] initialInkStrokes,
                TextItem[] initialText,
                IObservable<Tuple<InkCanvas.Stroke[], TextItem[]>> newUndoState,
                bool testMode,
                FSharpFunc<UndoState, Unit> addNewUndoState,
                FSharpFunc<Unit, Unit> penSizeDown,
                FSharpFunc<Unit, Unit> penSizeUp,
                BehaviorSubject<bool> whiteScreen,
                FSharpFunc<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool>, Unit> takeScreenshot,
                BehaviorSubject<bool> isShiftKeyDown,
                int index,
                bool primary,
                bool debugMode,
                FSharpFunc<Tuple<CrossPlatformUI.Window<Keys>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<StandardInkCanvas, CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>> createWPFInkCanvas,
                FSharpFunc<CrossPlatformUI.Window<Keys>, Tuple<CutoutController, CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>> createNativeCutout,
                FSharpFunc<CrossPlatformUI.Content<Keys, NativeBitmapImage>, Unit> initialWindowToNativeWindow,
                FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter,
                FSharpFunc<CrossPlatformUI.Color, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> colorTintImage,
                BehaviorSubject<CrossPlatformUI.Color> accentColor,
                IObservable<Unit> makeTopMost,
                ViewModel.OSType osType,
                IObservable<bool> showMonitorId,
                IObservable<FSharpOption<int>> singleScreenWhiteboardMode,
                FSharpFunc<CrossPlatformUI.Window<Keys>, IDisposable> createInkWindowHook,
                string appVersion,
                IObservable<FSharpOption<Tuple<double, double>>> globalMouseLocation,
                BehaviorSubject<bool> globalMouseDownState,
                ViewModel.PreviewFeatures previewFeatures,
                FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger)
            {
                // Every argument is stored as given, with no copies and no null checks, so arrays
                // and subjects stay shared with the caller.
                this.screenInfo = screenInfo;
                this.viewModel = viewModel;
                this.showTooltipForBrushMode = showTooltipForBrushMode;
                this.mouseWheelChangesSize = mouseWheelChangesSize;
                this.toolsTrackTheirOwnSize = toolsTrackTheirOwnSize;
                this.screenshotOfRegion = screenshotOfRegion;
                this.initialInkStrokes = initialInkStrokes;
                this.initialText = initialText;
                this.newUndoState = newUndoState;
                this.testMode = testMode;
                this.addNewUndoState = addNewUndoState;
                this.penSizeDown = penSizeDown;
                this.penSizeUp = penSizeUp;
                this.whiteScreen = whiteScreen;
                this.takeScreenshot = takeScreenshot;
                this.isShiftKeyDown = isShiftKeyDown;
                this.index = index;
                this.primary = primary;
                this.debugMode = debugMode;
                this.createWPFInkCanvas = createWPFInkCanvas;
                this.createNativeCutout = createNativeCutout;
                this.initialWindowToNativeWindow = initialWindowToNativeWindow;
                this.imageFormatConverter = imageFormatConverter;
                this.colorTintImage = colorTintImage;
                this.accentColor = accentColor;
                this.makeTopMost = makeTopMost;
                this.osType = osType;
                this.showMonitorId = showMonitorId;
                this.singleScreenWhiteboardMode = singleScreenWhiteboardMode;
                this.createInkWindowHook = createInkWindowHook;
                this.appVersion = appVersion;
                this.globalMouseLocation = globalMouseLocation;
                this.globalMouseDownState = globalMouseDownState;
                this.previewFeatures = previewFeatures;
                this.logger = logger;
            }
        }

        /// <summary>What the core holds of a loaded ink window.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class InkWindowInfo
        {
            /// <summary>
            /// Callbacks the window hands back to whoever loaded it; each takes Unit.
            /// </summary>
            public FSharpFunc<Unit, Unit> close { get; }
            public FSharpFunc<Unit, Unit> show { get; }
            public FSharpFunc<Unit, Unit> hide { get; }
            /// <summary>
            /// dispatch accepts a whole Unit-to-Unit function value rather than plain data.
            /// </summary>
            public FSharpFunc<FSharpFunc<Unit, Unit>, Unit> dispatch { get; }
            /// <summary>
            /// Reads return IEnumerable sequences, not arrays, so callers cannot count on indexing
            /// them.
            /// </summary>
            public FSharpFunc<Unit, IEnumerable<InkCanvas.Stroke>> getStrokes { get; }
            public FSharpFunc<Unit, IEnumerable<TextItem>> getText { get; }
            /// <summary>
            /// clear takes a bool that goes to the window's clear callback.
            /// </summary>
            public FSharpFunc<bool, Unit> clear { get; }
            /// <summary>
            /// isDragging reports bool changes, and loaded signals with Unit.
            /// </summary>
            public IObservable<bool> isDragging { get; }
            public IObservable<Unit> loaded { get; }
            public int index { get; }
            public bool primary { get; }

            /// <summary>
            /// The arguments are stored in field order and no checks are made.
            /// </summary>
            public InkWindowInfo(FSharpFunc<Unit, Unit> close, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> hide, FSharpFunc<FSharpFunc<Unit, Unit>, Unit> dispatch, FSharpFunc<Unit, IEnumerable<InkCanvas.Stroke>> getStrokes, FSharpFunc<Unit, IEnumerable<TextItem>> getText, FSharpFunc<bool, Unit> clear, IObservable<bool> isDragging, IObservable<Unit> loaded, int index, bool primary)
            {
                this.close = close;
                this.show = show;
                this.hide = hide;
                this.dispatch = dispatch;
                this.getStrokes = getStrokes;
                this.getText = getText;
                this.clear = clear;
                this.isDragging = isDragging;
                this.loaded = loaded;
                this.index = index;
                this.primary = primary;
            }
        }
    }

    /// <summary>Pen sizes as widths, in device-independent pixels.</summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Core
    {
        // Indexed by the PenSize tag: VerySmall, Small, Medium, Large, VeryLarge.
        private static FSharpFunc<ViewModel.PenSize, double> bySize(params double[] widths) =>
            FSharpFunc<ViewModel.PenSize, double>.FromConverter(size => widths[Math.Min(Math.Max(size.Tag, 0), widths.Length - 1)]);

        /// <summary>Ink canvas pen width of a pen size (the drawing attributes' width and height).</summary>
        public static FSharpFunc<ViewModel.PenSize, double> penSizeToFloat2 { get; } = bySize(2.0, 4.0, 8.0, 16.0, 32.0);

        /// <summary>Diameter of the laser-pointer dot for a pen size.</summary>
        public static FSharpFunc<ViewModel.PenSize, double> penSizeToHighlightedCursorFloat { get; } = bySize(10.0, 16.0, 24.0, 36.0, 52.0);
    }
}

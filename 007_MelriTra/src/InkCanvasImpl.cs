/*
 * Builds the WPF side of an ink window: an InkCanvas inside a Grid exposed through a
 * StandardInkCanvas, and a cutout overlay exposed through a CutoutController. Strokes are
 * converted both ways between the shared MelriTra stroke model and WPF ink strokes, with pressure
 * halved going in and doubled coming out. Fading ink works by moving a stroke onto its own overlay
 * canvas in the same grid, animating its opacity to zero and then removing the overlay. Rx
 * subscriptions are collected in an F# list held in a ref cell and disposed when the canvas or
 * cutout grid unloads.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class InkCanvasImpl
{
    /// <summary>
    /// Converts one shared-model stroke to a WPF stroke, point by point, using thickness for both
    /// width and height.
    /// </summary>
    public static System.Windows.Ink.Stroke standardInkStrokeToWPFInkStroke(MelriTra.InkCanvas.Stroke inkStroke)
    {
        MelriTra.InkCanvas.StrokePoint[] inkStrokePoints = inkStroke.points;
        // A stroke without a points array cannot be converted; the exception names the stroke
        // argument.
        if (inkStrokePoints == null)
            throw new ArgumentNullException(nameof(inkStroke));
        System.Windows.Input.StylusPoint[] availPoints = new System.Windows.Input.StylusPoint[inkStrokePoints.Length];
        for (int i = 0; i < availPoints.Length; i++)
        {
            var p = inkStrokePoints[i];
            // StylusPoint accepts pressure only from 0 to 1, so model pressures from 0 to 2 fit
            // after halving: a model pressure of 1.0 becomes 0.5, and GetStrokesProvider doubles
            // it back.
            availPoints[i] = new System.Windows.Input.StylusPoint(
                p.point.X,
                p.point.Y,
                (float)(p.pressureFactor / 2.0));
        }
        var stylusPointCollection = new System.Windows.Input.StylusPointCollection(availPoints);

        var s = new System.Windows.Ink.Stroke(
            stylusPointCollection,
            new System.Windows.Ink.DrawingAttributes
            {
                Color = System.Windows.Media.Color.FromRgb(inkStroke.color.R, inkStroke.color.G, inkStroke.color.B),
                Height = inkStroke.thickness,
                Width = inkStroke.thickness,
                IsHighlighter = inkStroke.isHighlighter,
            });
        return s;
    }

    /// <summary>
    /// Resolves the non-public members once: InkCanvas.UpdateDynamicRenderer(DrawingAttributes),
    /// the canvas's _inkPresenter field, that presenter's _renderer field and TurnHighContrastOff
    /// on the renderer's runtime type. The presenter and renderer are read at build time, so the
    /// returned function acts on the objects present then. Each call of the returned function
    /// reuses these lookups.
    /// </summary>
    internal static FSharpFunc<Unit, Unit> BuildRendererRefreshAction(BehaviorSubject<ViewModel.Color> currentColor, InkCanvas inkCanvas)
    {
        MethodInfo? m = typeof(InkCanvas).GetMethod("UpdateDynamicRenderer", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(System.Windows.Ink.DrawingAttributes) }, null);
        FieldInfo? inkPresenterField = typeof(InkCanvas).GetField("_inkPresenter", BindingFlags.NonPublic | BindingFlags.Instance);
        InkPresenter? inkPresenter = (InkPresenter?)inkPresenterField.GetValue(inkCanvas);
        FieldInfo? rendererInfo = typeof(InkPresenter).GetField("_renderer", BindingFlags.NonPublic | BindingFlags.Instance);
        object? inkRenderer = rendererInfo.GetValue(inkPresenter);
        MethodInfo? turnOffHighContrastInfo = inkRenderer.GetType().GetMethod("TurnHighContrastOff", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);

        // Each call takes the canvas's current default attributes, swaps in the color from
        // currentColor, switches the renderer's high-contrast mode off and pushes the attributes
        // to the live renderer.
        return FuncConvert.FromAction<Unit>(unitArg =>
        {
            // Cloned so that changing the color here leaves DefaultDrawingAttributes itself
            // untouched; size and highlighter come along from the clone.
            var attr = inkCanvas.DefaultDrawingAttributes.Clone();
            object? _ = turnOffHighContrastInfo.Invoke(inkRenderer, Array.Empty<object>());
            ViewModel.Color color = currentColor.Value;
            attr.Color = System.Windows.Media.Color.FromRgb(color.Red, color.Green, color.Blue);
            object? _2 = m.Invoke(inkCanvas, new object[] { attr });
        });
    }

    /// <summary>
    /// Makes a transparent, pressure-sensitive canvas; used both for the main drawing surface and
    /// for every fading overlay.
    /// </summary>
    internal static InkCanvas CreateInkCanvas(BehaviorSubject<ViewModel.Color> currentColor)
    {
        var inkCanvas = new InkCanvas()
        {
            UseCustomCursor = true
        };
        inkCanvas.DefaultDrawingAttributes.IgnorePressure = false;
        inkCanvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

        // The renderer refresh is built and run on Loaded, so the presenter and renderer fields
        // are read from a canvas that is already loaded.
        inkCanvas.Loaded += (sender, e) =>
        {
            FSharpFunc<Unit, Unit> lambda = BuildRendererRefreshAction(currentColor, inkCanvas);
            lambda.Invoke(null);
        };

        return inkCanvas;
    }

    /// <summary>
    /// Returns the canvas controller, the coordinate container bound to the canvas and the grid as
    /// displayable content. The grid holds the main canvas first, with fading overlays added above
    /// it.
    /// </summary>
    public static Tuple<MelriTra.InkWindow.StandardInkCanvas, CrossPlatformUI.Container<System.Windows.Forms.Keys, BitmapImage>, CrossPlatformUI.Content<a, b>> createWPFInkCanvas<a, b>(
        CrossPlatformUI.Window<System.Windows.Forms.Keys> window,
        BehaviorSubject<ViewModel.Color> currentColor,
        BehaviorSubject<ViewModel.FadingInkMode> fadingInkMode,
        BehaviorSubject<double> uiScale,
        double width,
        double height)
    {
        // Shared by closure with bindContainerProperties and the handlers below; new disposables
        // are consed onto the front, so the Unloaded walk disposes them newest first.
        var dispList = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);
        FSharpFunc<IDisposable, Unit> addToDispList = FuncConvert.FromAction<IDisposable>(d => { dispList.contents = FSharpList<IDisposable>.Cons(d, dispList.contents); });

        var grid = new Grid();

        var inkCanvas = CreateInkCanvas(currentColor);

        // Walks the list captured when Unloaded fires and disposes each entry in turn.
        inkCanvas.Unloaded += (sender, e) =>
        {
            FSharpList<IDisposable> dispList2 = dispList.contents;
            while (!dispList2.IsEmpty)
            {
                IDisposable d = dispList2.Head;
                d.Dispose();

                dispList2 = dispList2.Tail;
            }
        };

        _ = grid.Children.Add(inkCanvas);

        var coordContainer = CrossPlatformUI.createNewContainer<System.Windows.Forms.Keys, BitmapImage>();

        CrossPlatformUIWin.CPtoWPF.bindContainerProperties(
            addToDispList,
            dispList,
            FSharpOption<CrossPlatformUI.Window<System.Windows.Forms.Keys>>.Some(window),
            coordContainer,
            new BehaviorSubject<FSharpOption<UIElement>>(null),
            inkCanvas,
            CrossPlatformUI.Content<System.Windows.Forms.Keys, BitmapImage>.NewWPFElement(inkCanvas));

        // Hand-drawn strokes fade only when the current fading mode maps to a pair of times
        // (visible time, fade time); a None result leaves the stroke on the main canvas.
        inkCanvas.StrokeCollected += (sender, args) =>
        {
            FSharpOption<Tuple<TimeSpan, TimeSpan>> x = InkWindow.Utils.fadingInkModeToTimeSpans(fadingInkMode.Value);
            if (x == null)
                return;

            var timeSpans = x;
            TimeSpan visibleBeforeFadeTime = timeSpans.Value.Item1;
            TimeSpan fadeTime = timeSpans.Value.Item2;

            System.Windows.Ink.Stroke oldStroke = args.Stroke;
            // The stroke is taken off the main canvas and put on its own overlay, so only that
            // stroke's opacity is animated.
            _ = inkCanvas.Strokes.Remove(oldStroke);

            var inkCanvasFade = CreateInkCanvas(currentColor);

            // BitmapCache renders the overlay once as a bitmap so the opacity animation does not
            // redraw the ink each frame, and disabling hit testing lets pen input pass through to
            // the main canvas.
            inkCanvasFade.CacheMode = new BitmapCache();
            inkCanvasFade.IsHitTestVisible = false;

            inkCanvasFade.Strokes.Add(oldStroke);

            _ = grid.Children.Add(inkCanvasFade);

            // With visible time 2 s and fade time 1 s, opacity stays 1 for 2 s, reaches 0 at 3 s,
            // and Completed then removes the overlay; HoldEnd keeps it at 0 until that removal.
            var animTimeLine = new DoubleAnimation(1d, 0d, new Duration(fadeTime), FillBehavior.HoldEnd)
            {
                BeginTime = visibleBeforeFadeTime,
            };

            animTimeLine.Completed += (s, e) =>
            {
                grid.Children.Remove(inkCanvasFade);
            };
            inkCanvasFade.BeginAnimation(UIElement.OpacityProperty, animTimeLine);
        };

        // The two subjects feed combineLatest; both already hold values, so the handler runs once
        // on subscription with black and false, then on every change to either.
        var isHighlighter = new BehaviorSubject<bool>(false);
        var currentColorOnly = new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.black);
        // The handler sets IsHighlighter and then the RGB color on the live default attributes.
        var disp = EpicPenCommonUtils.Utils.robustSubscribe(FuncConvert.FromAction<Tuple<CrossPlatformUI.Color, bool>>(p => { inkCanvas.DefaultDrawingAttributes.IsHighlighter = p.Item2; var color = new CrossPlatformUI.Color((byte)(p.Item2 ? 0x80 : 0xFF), p.Item1.R, p.Item1.G, p.Item1.B); inkCanvas.DefaultDrawingAttributes.Color = System.Windows.Media.Color.FromRgb(color.R, color.G, color.B); }), ObservableModule.combineLatest<CrossPlatformUI.Color, bool>(currentColorOnly, isHighlighter));
        dispList.contents = FSharpList<IDisposable>.Cons(disp, dispList.contents);

        // Overlays started through the controller's fade action; mutated by the fade and clear
        // closures below.
        var fadingInkCanvases = FSharpList<InkCanvas>.Empty;

        // Each FromEvent attaches its handler on subscription and detaches it on disposal; mapping
        // to unit tells subscribers only that the event happened.
        var strokesReceivedSubject = Observable.FromEvent<InkCanvasStrokeCollectedEventHandler, InkCanvasStrokeCollectedEventArgs>(
            handler => (sender, e) => handler(e),
            h => inkCanvas.StrokeCollected += h,
            h => inkCanvas.StrokeCollected -= h).Select(_ => (Unit)null);

        var clearSubject = Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(
            handler => (sender, e) => handler(e),
            h => inkCanvas.StrokeErased += h,
            h => inkCanvas.StrokeErased -= h).Select(_ => (Unit)null);

        var undoSubject = Observable.FromEvent<InkCanvasStrokesReplacedEventHandler, InkCanvasStrokesReplacedEventArgs>(
            handler => (sender, e) => handler(e),
            h => inkCanvas.StrokesReplaced += h,
            h => inkCanvas.StrokesReplaced -= h).Select(_ => (Unit)null);

        var c = new MelriTra.InkWindow.StandardInkCanvas(
            FuncConvert.FromAction<MelriTra.InkWindow.InkCursor>(cursor =>
            {
                // Pen, highlighter and eraser get their cursors from Cursors; any other cursor
                // sets null.
                inkCanvas.Cursor = cursor.IsPen ?
                    Cursors.Pencil :
                    (cursor.IsHighlighter ?
                        Cursors.Highighter :
                        (cursor.IsEraser ?
                            Cursors.Eraser :
                            null));
            }),
            FuncConvert.FromAction<MelriTra.InkCanvas.Stroke[]>(strokes =>
            {
                InkCanvas inkCanvasLocal = inkCanvas;
                // A null stroke array is treated as empty, and the whole Strokes collection is
                // replaced rather than edited.
                var strokes2 = new System.Windows.Ink.StrokeCollection((strokes == null ? Array.Empty<MelriTra.InkCanvas.Stroke>() : strokes).Select(s => standardInkStrokeToWPFInkStroke(s)));
                inkCanvasLocal.Strokes = strokes2;

                // Built anew on each call, so the reflection lookups run again and the renderer
                // takes the current color.
                BuildRendererRefreshAction(currentColor, inkCanvas).Invoke(null);
            }),
            FuncConvert.FromAction<CrossPlatformUI.Color>(color => currentColorOnly.OnNext(color)),
            FuncConvert.FromAction<double>(size =>
            {
                // A clone is changed and assigned back so the canvas gets a whole new attributes
                // object that keeps the existing color and highlighter flag.
                var newDrawingAttributes = inkCanvas.DefaultDrawingAttributes.Clone();
                newDrawingAttributes.Width = size;
                newDrawingAttributes.Height = size;
                inkCanvas.DefaultDrawingAttributes = newDrawingAttributes;
            }),
            FuncConvert.FromAction<MelriTra.InkWindow.StandardInkCanvasEditMode>(mode =>
            {
                // Regular mode draws ink, eraser mode removes whole strokes, and any other mode
                // disables editing.
                inkCanvas.EditingMode = mode.IsRegular ?
                    InkCanvasEditingMode.Ink :
                    (mode.IsEraser ?
                        InkCanvasEditingMode.EraseByStroke :
                        InkCanvasEditingMode.None);
            }),
            FuncConvert.FromAction<bool>(highlighter => isHighlighter.OnNext(highlighter)),
            FuncConvert.FromAction<MelriTra.InkCanvas.Stroke>(stroke =>
            {
                var strokeC = standardInkStrokeToWPFInkStroke(stroke);
                inkCanvas.Strokes.Add(strokeC);
            }),
            FuncConvert.FromAction<Tuple<MelriTra.InkCanvas.Stroke, TimeSpan, TimeSpan>>(args =>
            {
                MelriTra.InkCanvas.Stroke oldStroke = args.Item1;
                var visibleBeforeFadeTime = args.Item2;
                var fadeTime = args.Item3;

                var inkCanvasFade = CreateInkCanvas(currentColor);

                inkCanvasFade.CacheMode = new BitmapCache();
                inkCanvasFade.IsHitTestVisible = false;

                var standardInkStroke = standardInkStrokeToWPFInkStroke(oldStroke);

                inkCanvasFade.Strokes.Add(standardInkStroke);

                _ = grid.Children.Add(inkCanvasFade);

                fadingInkCanvases = FSharpList<InkCanvas>.Cons(inkCanvasFade, fadingInkCanvases);

                var animTimeLine = new DoubleAnimation(1d, 0d, new Duration(fadeTime), FillBehavior.HoldEnd)
                {
                    BeginTime = visibleBeforeFadeTime,
                };

                animTimeLine.Completed += (sender, e) =>
                {
                    grid.Children.Remove(inkCanvasFade);
                    // Drops exactly this overlay from the list, matched by reference.
                    fadingInkCanvases = ListModule.Filter(FuncConvert.FromFunc<InkCanvas, bool>(x => !object.ReferenceEquals(inkCanvasFade, x)), fadingInkCanvases);
                };
                inkCanvasFade.BeginAnimation(UIElement.OpacityProperty, animTimeLine);
            }),
            FuncConvert.FromAction<Unit>(unitArg =>
            {
                var t = fadingInkCanvases;
                while (!t.IsEmpty)
                {
                    var i = t.Head;

                    try
                    {
                        grid.Children.Remove(i);
                    }
                    catch (Exception) { }

                    t = t.Tail;
                }
                fadingInkCanvases = FSharpList<InkCanvas>.Empty;
            }),
            new GetStrokesProvider(inkCanvas),
            strokesReceivedSubject,
            clearSubject,
            undoSubject,
            FuncConvert.FromAction<Unit>(unitArg => { }));

        return new Tuple<MelriTra.InkWindow.StandardInkCanvas, CrossPlatformUI.Container<System.Windows.Forms.Keys, BitmapImage>, CrossPlatformUI.Content<a, b>>(
            c,
            coordContainer,
            CrossPlatformUI.Content<a, b>.NewWPFElement(grid));
    }

    /// <summary>
    /// Builds a filled frame with a rectangular hole: an Exclude geometry subtracts the inner
    /// rectangle, driven by the controller, from an outer rectangle that tracks the container size.
    /// Disposables are released when the grid unloads.
    /// </summary>
    public static Tuple<MelriTra.InkWindow.CutoutController, CrossPlatformUI.Container<System.Windows.Forms.Keys, BitmapImage>, CrossPlatformUI.Content<a, b>> createWPFCutout<a, b>(CrossPlatformUI.Window<System.Windows.Forms.Keys> window)
    {
        var grid = new Grid();

        var dispList = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);

        grid.Unloaded += (sender, e) =>
        {
            FSharpList<IDisposable> dispList2 = dispList.contents;
            while (!dispList2.IsEmpty)
            {
                IDisposable d = dispList2.Head;
                d.Dispose();

                dispList2 = dispList2.Tail;
            }
        };

        var coordContainer = CrossPlatformUI.createNewContainer<System.Windows.Forms.Keys, BitmapImage>();

        System.Windows.Shapes.Path p = new System.Windows.Shapes.Path();
        var g = new CombinedGeometry { GeometryCombineMode = GeometryCombineMode.Exclude };

        // The color starts black and the four inner-rectangle values start at 0, so until they
        // change the hole is empty and the fill covers the whole area.
        var cutout = new MelriTra.InkWindow.CutoutController(
            new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.black),
            new BehaviorSubject<double>(0.0),
            new BehaviorSubject<double>(0.0),
            new BehaviorSubject<double>(0.0),
            new BehaviorSubject<double>(0.0),
            FuncConvert.FromAction<Unit>(unitArg => { }));

        // Every color the controller emits becomes the path's fill brush.
        dispList.contents = FSharpList<IDisposable>.Cons(
            EpicPenCommonUtils.Utils.robustSubscribe(FuncConvert.FromAction<CrossPlatformUI.Color>(c => { p.Fill = CrossPlatformUIWin.CPtoWPF.colToBrush(c); }), cutout.color),
            dispList.contents);

        RectangleGeometry outerRect = new RectangleGeometry();
        FSharpFunc<Tuple<FSharpOption<double>, FSharpOption<double>>, Unit> outerRectCallback = FuncConvert.FromAction<Tuple<FSharpOption<double>, FSharpOption<double>>>(t =>
        {
            FSharpOption<double> height = t.Item1;
            FSharpOption<double> width = t.Item2;
            // The outer rectangle is set only once both height and width are Some; until then it
            // keeps its default empty rect.
            if (height != null && width != null)
            {
                outerRect.Rect = new Rect(0, 0, width.Value, height.Value);
            }
        });

        dispList.contents = FSharpList<IDisposable>.Cons(
            EpicPenCommonUtils.Utils.robustSubscribe(outerRectCallback, ObservableModule.combineLatest(coordContainer.height, coordContainer.width)),
            dispList.contents);

        g.Geometry1 = outerRect;
        RectangleGeometry innerRect = new RectangleGeometry();

        // combineLatest nests as (height, (width, (y, x))), which this unpacks. With a container
        // of 800 by 600 and x=100, y=50, width=200, height=150, everything is filled except the
        // area from (100, 50) to (300, 200).
        FSharpFunc<Tuple<double, Tuple<double, Tuple<double, double>>>, Unit> innerRectDimensionsCallback = FuncConvert.FromAction<Tuple<double, Tuple<double, Tuple<double, double>>>>(t =>
        {
            double height = t.Item1;
            double width = t.Item2.Item1;
            double top = t.Item2.Item2.Item1;
            double left = t.Item2.Item2.Item2;
            innerRect.Rect = new Rect(left, top, width, height);
        });

        dispList.contents = FSharpList<IDisposable>.Cons(
            EpicPenCommonUtils.Utils.robustSubscribe(
                innerRectDimensionsCallback,
                ObservableModule.combineLatest(
                    cutout.innerRectHeight,
                    ObservableModule.combineLatest(
                        cutout.innerRectWidth,
                        ObservableModule.combineLatest(
                            cutout.innerRectY,
                            cutout.innerRectX)))),
            dispList.contents);

        g.Geometry2 = innerRect;

        p.Data = g;

        _ = grid.Children.Add(p);

        return new Tuple<MelriTra.InkWindow.CutoutController, CrossPlatformUI.Container<System.Windows.Forms.Keys, BitmapImage>, CrossPlatformUI.Content<a, b>>(
            cutout,
            coordContainer,
            CrossPlatformUI.Content<a, b>.NewWPFElement(grid));
    }

    internal sealed partial class GetStrokesProvider : FSharpFunc<Unit, MelriTra.InkCanvas.Stroke[]>
    {
        /// <summary>
        /// Read at each Invoke, so every call reflects the canvas's strokes at that moment.
        /// </summary>
        public InkCanvas inkCanvas;

        internal GetStrokesProvider(InkCanvas inkCanvas)
        {
            this.inkCanvas = inkCanvas;
        }

        /// <summary>
        /// The canvas's strokes in the shared model, the reverse of standardInkStrokeToWPFInkStroke:
        /// pressure is doubled back and the width gives the thickness.
        /// </summary>
        public override MelriTra.InkCanvas.Stroke[] Invoke(Unit unitVar)
        {
            // Each call builds fresh arrays; later changes to the canvas do not alter a result
            // already returned.
            return inkCanvas.Strokes.Select(s =>
            {
                System.Windows.Ink.DrawingAttributes attributes = s.DrawingAttributes;
                MelriTra.InkCanvas.StrokePoint[] points = s.StylusPoints
                    .Select(p => new MelriTra.InkCanvas.StrokePoint(new CrossPlatformUI.Point(p.X, p.Y), p.PressureFactor * 2.0))
                    .ToArray();
                return new MelriTra.InkCanvas.Stroke(
                    points,
                    attributes.Width,
                    new CrossPlatformUI.Color(attributes.Color.A, attributes.Color.R, attributes.Color.G, attributes.Color.B),
                    attributes.IsHighlighter);
            }).ToArray();
        }
    }

    public static class Cursors
    {
        /// <summary>
        /// The ink cursors by name. The product's own cursor art is not in the repository, so
        /// Windows' standard cursors stand in: the pen for "pencil" and "highlighter", the cross
        /// for "eraser".
        /// </summary>
        public static System.Windows.Input.Cursor getCursor(string name)
        {
            switch (name)
            {
                case "eraser":
                    return System.Windows.Input.Cursors.Cross;
                default:
                    return System.Windows.Input.Cursors.Pen;
            }
        }

        /// <summary>
        /// These three properties pass straight through to HotKeyRuntime.InkCursors and are what
        /// the controller's cursor action uses.
        /// </summary>
        public static System.Windows.Input.Cursor Pencil => HotKeyRuntime.InkCursors.PencilCursor;

        public static System.Windows.Input.Cursor Eraser => HotKeyRuntime.InkCursors.EraserCursor;

        public static System.Windows.Input.Cursor Highighter => HotKeyRuntime.InkCursors.HighlighterCursor;
    }
}

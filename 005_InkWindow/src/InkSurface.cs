/*
 * Builds an ink-drawing surface by asking a caller-supplied factory for a canvas, its container
 * and its content. It then wires view-model observables (brush mode, colour, pen and highlighter
 * sizes, and a size-tracking flag) to the canvas setters through small function objects. Every
 * subscription made here is handed to addToDispList, so the caller owns their disposal. The caller
 * gets back the content, the container and a controller. The controller exposes stroke add, get
 * and set, pen colour and size subjects, and an undo-state stream merged from the canvas stroke
 * events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using MelriTraCommonUtils;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static class InkSurface
{
    /// <summary>
    /// Tag values of ViewModel.BrushMode that UpdateHitTestVisibility and UpdateBrushMode match on;
    /// any other tag falls into their default branches, which turn drawing off.
    /// </summary>
    internal const int PenModeTag = 1;

    internal const int HighlighterModeTag = 2;

    internal const int EraserModeTag = 3;

    /// <summary>
    /// Bundles the handles a caller uses to drive the canvas after creation;
    /// createInkSurfaceStandard fills every field, and the type only stores them.
    /// </summary>
    [Serializable]
    public sealed class InkSurfaceController
    {
        /// <summary>
        /// Takes points, colour, width and a highlighter flag; createInkSurfaceStandard supplies an
        /// AddStrokeToCanvas here.
        /// </summary>
        public FSharpFunc<Tuple<CrossPlatformUI.Point[], CrossPlatformUI.Color, double, bool>, Unit> addStroke { get; }
        
        public FSharpFunc<Unit, MelriTra.InkCanvas.Stroke[]> getCurrentStrokes { get; }
        
        public FSharpFunc<MelriTra.InkCanvas.Stroke[], Unit> setCurrentStrokes { get; }
        
        /// <summary>
        /// Values pushed here reach the canvas SetColor, but the subject's initial value is
        /// skipped.
        /// </summary>
        public BehaviorSubject<CrossPlatformUI.Color> currentPenColor { get; }
        
        /// <summary>
        /// Its initial 1.0 reaches SetPenSize as soon as it is subscribed, because a
        /// BehaviorSubject replays its current value to new subscribers.
        /// </summary>
        public BehaviorSubject<double> currentPenSize { get; }
        
        /// <summary>
        /// Emits whenever the canvas reports a collected, erased or replaced stroke.
        /// </summary>
        public IObservable<Unit> newUndoState { get; }

        public InkSurfaceController(FSharpFunc<Tuple<CrossPlatformUI.Point[], CrossPlatformUI.Color, double, bool>, Unit> addStroke, FSharpFunc<Unit, MelriTra.InkCanvas.Stroke[]> getCurrentStrokes, FSharpFunc<MelriTra.InkCanvas.Stroke[], Unit> setCurrentStrokes, BehaviorSubject<CrossPlatformUI.Color> currentPenColor, BehaviorSubject<double> currentPenSize, IObservable<Unit> newUndoState)
        {
            this.addStroke = addStroke;
            this.getCurrentStrokes = getCurrentStrokes;
            this.setCurrentStrokes = setCurrentStrokes;
            this.currentPenColor = currentPenColor;
            this.currentPenSize = currentPenSize;
            this.newUndoState = newUndoState;
        }

        public override string ToString()
        {
            // Formats the controller with the F# "%+A" structural printer.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<InkSurface.InkSurfaceController, string>>(new PrintfFormat<FSharpFunc<InkSurface.InkSurfaceController, string>, Unit, string, string, InkSurface.InkSurfaceController>("%+A")).Invoke(this);
        }
    }

    /// <summary>
    /// Reads the window container's width and height once, through two Value unwrappings each, so
    /// those values must be present when this is called; later size changes are not passed to the
    /// factory.
    /// </summary>
    public static Tuple<CrossPlatformUI.Content<Keys, NativeBitmapImage>, CrossPlatformUI.Container<Keys, NativeBitmapImage>, InkSurface.InkSurfaceController> createInkSurfaceStandard<Keys, NativeBitmapImage>(ViewModel.ToolsViewModel toolsViewModel, BehaviorSubject<double> uiScale, MelriTra.InkCanvas.Stroke[] initialInkStrokes, BehaviorSubject<bool> toolsTrackTheirOwnSize, CrossPlatformUI.Window<Keys> window, CrossPlatformUI.Container<Keys, NativeBitmapImage> windowContainer, FSharpFunc<Tuple<CrossPlatformUI.Window<Keys>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<double>, double, double>, Tuple<MelriTra.InkWindow.StandardInkCanvas, CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>> createWPFInkCanvas, FSharpFunc<IDisposable, Unit> addToDispList)
    {
        // The factory receives the tools' current colour subject and the UI scale, so it can
        // follow those streams on its own.
        var tupledArg = createWPFInkCanvas.Invoke(new Tuple<CrossPlatformUI.Window<Keys>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<double>, double, double>(window, toolsViewModel.CurrentColor, uiScale, windowContainer.width.Value.Value, windowContainer.height.Value.Value));
        var inkCanvasStandardContent = tupledArg.Item3;
        var inkCanvasStandardContainer = tupledArg.Item2;
        var inkCanvasStandard = tupledArg.Item1;
        // Initial strokes are not set here; they are pushed into the canvas only when the
        // container emits loaded.
        var loaded = inkCanvasStandardContainer.loaded;
        var loadStrokes = new LoadInitialStrokes(initialInkStrokes, inkCanvasStandard);
        var loadedSource = loaded;
        var loadedSubscription = Utils.robustSubscribe<Unit>(loadStrokes, loadedSource);
        addToDispList.Invoke(loadedSubscription);
        var brushModeSource = toolsViewModel.BrushMode;
        // The container's hit-test visibility follows the brush mode, so input reaches the canvas
        // only in the three drawing modes.
        var hitTestSubscription = Utils.robustSubscribe<ViewModel.BrushMode>(new UpdateHitTestVisibility<Keys, NativeBitmapImage>(inkCanvasStandardContainer), brushModeSource);
        addToDispList.Invoke(hitTestSubscription);
        var addStroke = new AddStrokeToCanvas(inkCanvasStandard);
        // combineLatest emits only after all four sources have produced a value, then again on any
        // change. The inner pair is (highlighter size, pen size), which UpdatePenSizeFromTools
        // reads in that order.
        var penSizeSubscription = Utils.subscribeOnThread<Tuple<bool, Tuple<ViewModel.BrushMode, Tuple<ViewModel.PenSize, ViewModel.PenSize>>>>(new UpdatePenSizeFromTools(inkCanvasStandard), ObservableModule.combineLatest<bool, Tuple<ViewModel.BrushMode, Tuple<ViewModel.PenSize, ViewModel.PenSize>>>(toolsTrackTheirOwnSize, ObservableModule.combineLatest<ViewModel.BrushMode, Tuple<ViewModel.PenSize, ViewModel.PenSize>>(toolsViewModel.BrushMode, ObservableModule.combineLatest<ViewModel.PenSize, ViewModel.PenSize>(toolsViewModel.HighlighterSize, toolsViewModel.PenSize))));
        addToDispList.Invoke(penSizeSubscription);
        // The canvas colour can also be set through the controller's currentPenColor, so whichever
        // source emits last decides it.
        var colorSubscription = Utils.subscribeOnThread<ViewModel.Color>(new UpdateColor(inkCanvasStandard), toolsViewModel.CurrentColor);
        addToDispList.Invoke(colorSubscription);
        var brushModeSubscription = Utils.subscribeOnThread<ViewModel.BrushMode>(new UpdateBrushMode(inkCanvasStandard), toolsViewModel.BrushMode);
        addToDispList.Invoke(brushModeSubscription);
        var mouseUp = inkCanvasStandardContainer.mouseUp;
        var ignoreMouseArgs = IgnoreMouseArgs.Instance;
        // Each mouse-up on the container signals PenStrokeCompleted, whatever the current brush
        // mode is.
        var onMouseUp = new ComposeMouseHandler(ignoreMouseArgs, new SignalPenStrokeCompleted(toolsViewModel.PenStrokeCompleted));
        var mouseUpSource = mouseUp;
        var mouseUpSubscription = Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(onMouseUp, mouseUpSource);
        addToDispList.Invoke(mouseUpSubscription);
        // This subject also calls SetPenSize, so it competes with the tools-driven size
        // subscription above; the most recent emission from either decides the canvas size.
        var currentPenSize = new BehaviorSubject<double>(1.0);
        var penSizeSource = currentPenSize;
        // Uses a plain subscribe, not the robust or thread-bound variants used for the view-model
        // streams.
        var currentPenSizeSubscription = ObservableModule.subscribe<double>(new SetCanvasPenSize(inkCanvasStandard), penSizeSource);
        addToDispList.Invoke(currentPenSizeSubscription);
        // The initial black is not applied, so the canvas keeps the tools colour until a caller
        // pushes one.
        var currentPenColor = new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.black);
        var currentPenColorSubscription = ObservableModule.subscribe<CrossPlatformUI.Color>(new SetCanvasColor(inkCanvasStandard), Observable.Skip(currentPenColor, 1));
        addToDispList.Invoke(currentPenColorSubscription);
        // Any of these three canvas events counts as a new undo state.
        var source = ListModule.OfArray<IObservable<Unit>>(new IObservable<Unit>[]{inkCanvasStandard.StrokeCollected, inkCanvasStandard.StrokeErased, inkCanvasStandard.StrokesReplaced});
        var newUndoState = ObservableModule.mergeSeq<Unit>((IEnumerable<IObservable<Unit>>)source);
        // The merged stream is subscribed here only for tracing; the controller receives the same
        // merged observable.
        var undoTraceSubscription = Utils.robustSubscribe<Unit>(TraceNewUndoState.Instance, newUndoState);
        addToDispList.Invoke(undoTraceSubscription);
        // GetStrokes and SetStrokes are handed to the controller directly, so the controller reads
        // and writes the live canvas.
        return new Tuple<CrossPlatformUI.Content<Keys, NativeBitmapImage>, CrossPlatformUI.Container<Keys, NativeBitmapImage>, InkSurface.InkSurfaceController>(inkCanvasStandardContent, inkCanvasStandardContainer, new InkSurface.InkSurfaceController(addStroke, inkCanvasStandard.GetStrokes, inkCanvasStandard.SetStrokes, currentPenColor, currentPenSize, newUndoState));
    }

    /// <summary>
    /// Forwards an already converted colour to the canvas; unlike UpdateColor, it does no
    /// view-model conversion.
    /// </summary>
    [Serializable]
    private sealed class SetCanvasColor : FSharpFunc<CrossPlatformUI.Color, Unit>
    {
        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;

        internal SetCanvasColor(MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.inkCanvasStandard = inkCanvasStandard;
        }

        public override Unit Invoke(CrossPlatformUI.Color color)
        {
            return this.inkCanvasStandard.SetColor.Invoke(color);
        }
    }
    
    /// <summary>
    /// Each time loaded fires, the canvas strokes are replaced with the same initial array, so a
    /// second load discards strokes drawn since the first.
    /// </summary>
    [Serializable]
    internal sealed class LoadInitialStrokes : FSharpFunc<Unit, Unit>
    {
        public MelriTra.InkCanvas.Stroke[] initialInkStrokes;

        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;
         
        [DebuggerNonUserCode()]
        internal LoadInitialStrokes(MelriTra.InkCanvas.Stroke[] initialInkStrokes, MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.initialInkStrokes = initialInkStrokes;
            this.inkCanvasStandard = inkCanvasStandard;
        }
        
        public override Unit Invoke(Unit unit)
        {
            return this.inkCanvasStandard.SetStrokes.Invoke(this.initialInkStrokes);
        }
    }

    [Serializable]
    internal sealed class UpdateHitTestVisibility<Keys, NativeBitmapImage> : FSharpFunc<ViewModel.BrushMode, Unit>
    {
        public CrossPlatformUI.Container<Keys, NativeBitmapImage> inkCanvasStandardContainer;

        [DebuggerNonUserCode()]
        internal UpdateHitTestVisibility(CrossPlatformUI.Container<Keys, NativeBitmapImage> inkCanvasStandardContainer)
        {
            this.inkCanvasStandardContainer = inkCanvasStandardContainer;
        }
        
        /// <summary>
        /// Pen, highlighter and eraser modes make the container hit-test visible; any other mode
        /// hides it from input.
        /// </summary>
        public override Unit Invoke(ViewModel.BrushMode brushMode)
        {
            var hitTestVisible = inkCanvasStandardContainer.hitTestVisible;
            bool drawing;
            switch (brushMode.Tag)
            {
                case PenModeTag:
                case HighlighterModeTag:
                case EraserModeTag:
                    drawing = true;
                    break;
                
                default:
                    drawing = false;
                    break;
            }
            hitTestVisible.OnNext(drawing);
            // null is how the F# unit value appears in C#.
            return null;
        }
    }

    /// <summary>
    /// Backs the controller's addStroke by turning raw points into a canvas stroke.
    /// </summary>
    [Serializable]
    internal sealed class AddStrokeToCanvas : FSharpFunc<Tuple<CrossPlatformUI.Point[], CrossPlatformUI.Color, double, bool>, Unit>
    {
        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;

        [DebuggerNonUserCode()]
        internal AddStrokeToCanvas(MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.inkCanvasStandard = inkCanvasStandard;
        }
        
        public override Unit Invoke(Tuple<CrossPlatformUI.Point[], CrossPlatformUI.Color, double, bool> tupledArg)
        {
            var pts = tupledArg.Item1;
            var color = tupledArg.Item2;
            var floatVal = tupledArg.Item3;
            var highlighter = tupledArg.Item4;
            var width = floatVal;
            // Every point gets the same fixed second argument 0.5, so no per-point value from the
            // input survives; an empty points array yields a stroke with no points, passed on
            // unchanged.
            var stroke = new MelriTra.InkCanvas.Stroke(Array.ConvertAll<CrossPlatformUI.Point, MelriTra.InkCanvas.StrokePoint>(pts, point => new MelriTra.InkCanvas.StrokePoint(point, 0.5)), width, color, highlighter);
            return this.inkCanvasStandard.AddStroke.Invoke(stroke);
        }
    }

    [Serializable]
    internal sealed class UpdatePenSizeFromTools : FSharpFunc<Tuple<bool, Tuple<ViewModel.BrushMode, Tuple<ViewModel.PenSize, ViewModel.PenSize>>>, Unit>
    {
        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;

        [DebuggerNonUserCode()]
        internal UpdatePenSizeFromTools(MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.inkCanvasStandard = inkCanvasStandard;
        }
        
        /// <summary>
        /// Picks the pen size for the canvas from the combined tools state. For example, with
        /// (true, (Highlighter, (h, p))) the canvas gets h, while (false, (Highlighter, (h, p)))
        /// gives p.
        /// </summary>
        public override Unit Invoke(Tuple<bool, Tuple<ViewModel.BrushMode, Tuple<ViewModel.PenSize, ViewModel.PenSize>>> tupledArg)
        {
            var highlighterOverride = tupledArg.Item1;
            var mode = (tupledArg.Item2).Item1;
            var sizes = (tupledArg.Item2).Item2;
            var highlighterSize = sizes.Item1;
            var penSize = sizes.Item2;
            ViewModel.PenSize size;
            // The highlighter size is used only when the flag is set and the mode tag is the
            // highlighter tag; every other combination uses the pen size.
            if (highlighterOverride)
            {
                size = mode.Tag == HighlighterModeTag ? highlighterSize : penSize;
            }
            else
            {
                size = penSize;
            }

            ViewModel.PenSize selectedSize = size;
            // The view-model size becomes a number through penSizeToFloat before it reaches the
            // canvas.
            double floatSize = MelriTra.Core.penSizeToFloat.Invoke(selectedSize);
            return this.inkCanvasStandard.SetPenSize.Invoke(floatSize);
        }
    }

    [Serializable]
    internal sealed class UpdateColor : FSharpFunc<ViewModel.Color, Unit>
    {
        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;

        [DebuggerNonUserCode()]
        internal UpdateColor(MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.inkCanvasStandard = inkCanvasStandard;
        }
        
        /// <summary>
        /// Converts the view-model colour with vmColToAbsCol before applying it.
        /// </summary>
        public override Unit Invoke(ViewModel.Color color)
        {
            return this.inkCanvasStandard.SetColor.Invoke(UIUtils.vmColToAbsCol(color));
        }
    }

    [Serializable]
    internal sealed class UpdateBrushMode : FSharpFunc<ViewModel.BrushMode, Unit>
    {
        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;

        [DebuggerNonUserCode()]
        internal UpdateBrushMode(MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.inkCanvasStandard = inkCanvasStandard;
        }
        
        public override Unit Invoke(ViewModel.BrushMode mode)
        {
            // Each branch sets the cursor, then the edit mode, then the highlighter flag, and
            // returns the result of that last call. Eraser mode uses EraseByStroke and clears the
            // highlighter flag. Unknown tags turn both the cursor and editing off.
            switch (mode.Tag)
            {
                case PenModeTag:
                    this.inkCanvasStandard.SetCursor.Invoke(MelriTra.InkWindow.InkCursor.Pencil);
                    this.inkCanvasStandard.SetEditMode.Invoke(MelriTra.InkWindow.StandardInkCanvasEditMode.Ink);
                    return this.inkCanvasStandard.SetHighlighter.Invoke(false);
                
                case HighlighterModeTag:
                    this.inkCanvasStandard.SetCursor.Invoke(MelriTra.InkWindow.InkCursor.Highlighter);
                    this.inkCanvasStandard.SetEditMode.Invoke(MelriTra.InkWindow.StandardInkCanvasEditMode.Ink);
                    return this.inkCanvasStandard.SetHighlighter.Invoke(true);
                
                case EraserModeTag:
                    this.inkCanvasStandard.SetCursor.Invoke(MelriTra.InkWindow.InkCursor.Eraser);
                    this.inkCanvasStandard.SetEditMode.Invoke(MelriTra.InkWindow.StandardInkCanvasEditMode.EraseByStroke);
                    return this.inkCanvasStandard.SetHighlighter.Invoke(false);
                
                default:
                    this.inkCanvasStandard.SetCursor.Invoke(MelriTra.InkWindow.InkCursor.None);
                    this.inkCanvasStandard.SetEditMode.Invoke(MelriTra.InkWindow.StandardInkCanvasEditMode.None);
                    return this.inkCanvasStandard.SetHighlighter.Invoke(false);
            }
        }
    }

    /// <summary>
    /// Drops the mouse arguments and yields unit, so a Unit-to-Unit handler can be chained after it
    /// in ComposeMouseHandler.
    /// </summary>
    [Serializable]
    internal sealed class IgnoreMouseArgs : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
        [DebuggerNonUserCode()]
        internal IgnoreMouseArgs()
        {
        }
        
        public override Unit Invoke(CrossPlatformUI.MouseArgs mouseArgs)
        {
            return null;
        }

        /// <summary>
        /// Holds no state, so one shared instance serves every surface.
        /// </summary>
        internal static readonly IgnoreMouseArgs Instance = new IgnoreMouseArgs();
    }

    [Serializable]
    internal sealed class SignalPenStrokeCompleted : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Subject<Unit> penStrokeCompleted;

        [DebuggerNonUserCode()]
        internal SignalPenStrokeCompleted(Subject<Unit> penStrokeCompleted)
        {
            this.penStrokeCompleted = penStrokeCompleted;
        }
        
        /// <summary>
        /// Pushes unit into the view model's PenStrokeCompleted subject, so its subscribers run
        /// synchronously on this call.
        /// </summary>
        public override Unit Invoke(Unit value)
        {
            this.penStrokeCompleted.OnNext(value);
            return null;
        }
    }

    [Serializable]
    internal sealed class ComposeMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;

        [DebuggerNonUserCode()]
        internal ComposeMouseHandler(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }
        
        /// <summary>
        /// Runs func1 on the mouse arguments and feeds its result to func2, the same order as F#
        /// forward composition.
        /// </summary>
        public override Unit Invoke(CrossPlatformUI.MouseArgs x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class SetCanvasPenSize : FSharpFunc<double, Unit>
    {
        public MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard;

        [DebuggerNonUserCode()]
        internal SetCanvasPenSize(MelriTra.InkWindow.StandardInkCanvas inkCanvasStandard)
        {
            this.inkCanvasStandard = inkCanvasStandard;
        }
        
        /// <summary>
        /// Passes the size straight to the canvas with no conversion; it is used for the
        /// controller's currentPenSize values.
        /// </summary>
        public override Unit Invoke(double size)
        {
            return this.inkCanvasStandard.SetPenSize.Invoke(size);
        }
    }

    [Serializable]
    internal sealed class TraceNewUndoState : FSharpFunc<Unit, Unit>
    {
        [DebuggerNonUserCode()]
        internal TraceNewUndoState()
        {
        }
        
        /// <summary>
        /// Only writes a trace line; it has no effect on undo handling itself.
        /// </summary>
        public override Unit Invoke(Unit unit)
        {
            Utils.trace("InkSurfaceStandard.newUndoState");
            return null;
        }

        /// <summary>
        /// Holds no state, so a single instance is shared across surfaces.
        /// </summary>
        internal static readonly TraceNewUndoState Instance = new TraceNewUndoState();
    }
}

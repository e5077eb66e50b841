/*
 * Loads one ink window through loadInkWindowStandard with every host callback replaced by
 * in-memory recorders, so tests can drive its inputs and read what it reports back. TestInkCanvas
 * keeps its strokes in a list and fires its own collected and replaced subjects. The harness hands
 * that canvas to the window through the canvas factory, and records each undo state and screenshot
 * request. It also keeps the content the window sets as its own. Children, Name and Find walk that
 * content to reach named containers, Mouse and Stroke build inputs, and WaitFor polls for results
 * that arrive on pool threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static MelriTra.InkCanvas;
using static MelriTra.InkWindow;
using Content = CrossPlatformUI.Content<object, object>;
using Container = CrossPlatformUI.Container<object, object>;

namespace MelriTra.Tests
{
    /// <summary>
    /// An ink canvas standing in for the platform's: it keeps its strokes in a list, and a
    /// pen stroke drawn on it fires StrokeCollected as the platform's canvas does.
    /// </summary>
    internal sealed class TestInkCanvas
    {
        /// <summary>
        /// The canvas's content; Draw and the window's add-stroke callback both append here, and
        /// the replace callback clears and refills it.
        /// </summary>
        public readonly List<Stroke> Strokes = new List<Stroke>();
        /// <summary>
        /// Passed to StandardInkCanvas as its collected observable; only Draw fires it.
        /// </summary>
        private readonly Subject<Unit> collected = new Subject<Unit>();
        private readonly Subject<Unit> erased = new Subject<Unit>();
        /// <summary>
        /// Fired by the replace callback once the list holds the new strokes.
        /// </summary>
        private readonly Subject<Unit> replaced = new Subject<Unit>();

        /// <summary>
        /// Each read builds a new StandardInkCanvas over the same list and subjects, so every copy
        /// sees the same strokes; the callbacks taking a cursor, colour, double, edit mode or bool
        /// ignore their argument.
        /// </summary>
        public StandardInkCanvas Canvas => new StandardInkCanvas(
            FuncConvert.FromAction<InkCursor>(_ => { }),
            FuncConvert.FromAction<Stroke[]>(strokes =>
            {
                // A replace is a full swap: the old strokes go before the new ones are added.
                Strokes.Clear();
                // A null array leaves the canvas empty instead of throwing.
                Strokes.AddRange(strokes ?? new Stroke[0]);
                // Notifies only after the list is refilled, so a handler that reads the strokes
                // back sees the new set.
                replaced.OnNext(null);
            }),
            FuncConvert.FromAction<CrossPlatformUI.Color>(_ => { }),
            FuncConvert.FromAction<double>(_ => { }),
            FuncConvert.FromAction<StandardInkCanvasEditMode>(_ => { }),
            FuncConvert.FromAction<bool>(_ => { }),
            FuncConvert.FromAction<Stroke>(stroke => Strokes.Add(stroke)),
            FuncConvert.FromAction<Tuple<Stroke, TimeSpan, TimeSpan>>(_ => { }),
            FuncConvert.FromAction<Unit>(_ => { }),
            FuncConvert.FromFunc<Unit, Stroke[]>(_ => Strokes.ToArray()),
            collected, erased, replaced,
            FuncConvert.FromAction<Unit>(_ => { }));

        /// <summary>
        /// Adds the stroke before firing collected, so a handler that reads back through getStrokes
        /// already finds it; the reverse order would let the window record an undo state without
        /// the stroke.
        /// </summary>
        public void Draw(Stroke stroke)
        {
            Strokes.Add(stroke);
            collected.OnNext(null);
        }
    }

    /// <summary>
    /// One ink window loaded through loadInkWindowStandard, with the host's callbacks recorded.
    /// The window's dispatch queue runs each function at once, as the window's thread would.
    /// </summary>
    internal sealed class InkWindowHarness
    {
        /// <summary>
        /// The tool state the window observes; tests switch brush, whiteboard and fading modes by
        /// pushing values into its subjects.
        /// </summary>
        public readonly ViewModel.ToolsViewModel Tools = new ViewModel.ToolsViewModel(false, false);
        public readonly TestInkCanvas Canvas = new TestInkCanvas();
        /// <summary>
        /// Every undo state the window reports, in order; tests compare the count before and after
        /// an action to check that it added none.
        /// </summary>
        public readonly List<UndoState> UndoStates = new List<UndoState>();
        /// <summary>
        /// Tests push a stroke and text set here for the window to restore, as undo does.
        /// </summary>
        public readonly Subject<Tuple<Stroke[], TextItem[]>> NewUndoState = new Subject<Tuple<Stroke[], TextItem[]>>();
        /// <summary>
        /// Screenshot requests, guarded by a lock because tests read this list with WaitFor while
        /// the request is still being added.
        /// </summary>
        public readonly List<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool>> Screenshots = new List<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool>>();
        public readonly BehaviorSubject<bool> ShiftDown = new BehaviorSubject<bool>(false);
        /// <summary>
        /// A null FSharpOption is None: no screen is picked for a single-screen whiteboard.
        /// </summary>
        public readonly BehaviorSubject<FSharpOption<int>> SingleScreenWhiteboard = new BehaviorSubject<FSharpOption<int>>(null);
        /// <summary>
        /// None means the mouse is off this screen; tests push Some (x, y) to move it.
        /// </summary>
        public readonly BehaviorSubject<FSharpOption<Tuple<double, double>>> MouseLocation = new BehaviorSubject<FSharpOption<Tuple<double, double>>>(null);
        /// <summary>
        /// An 800 by 600 screen at the origin with scale 1.0, so mouse coordinates and screen
        /// pixels are the same numbers.
        /// </summary>
        public readonly ScreenInfo Screen = new ScreenInfo("Test screen", true, "test", new Rect(0, 0, 800, 600), 1.0);
        /// <summary>
        /// Set by the set-content callback while loadInkWindowStandard runs.
        /// </summary>
        public Content WindowContent;
        public InkWindowInfo Info;

        /// <summary>
        /// Clears the context, builds the parameters, loads the window and then wires its dispatch
        /// queue; that last step must follow the load because Window reads WindowContent.
        /// </summary>
        public InkWindowHarness()
        {
            // Handlers run where the values arrive, as on the window's own thread.
            SynchronizationContext.SetSynchronizationContext(null);
            // Most arguments are fixed inputs or callbacks that ignore their values; the image
            // loader returns the image's name and the colour tint returns each image unchanged.
            var pars = new LoadInkWindowParams<object, object>(
                Screen, Tools,
                new BehaviorSubject<bool>(true), new BehaviorSubject<bool>(true), new BehaviorSubject<bool>(false), new BehaviorSubject<bool>(true),
                new Stroke[0], new TextItem[0], NewUndoState, false,
                FuncConvert.FromAction<UndoState>(state => UndoStates.Add(state)),
                FuncConvert.FromAction<Unit>(_ => { }), FuncConvert.FromAction<Unit>(_ => { }),
                new BehaviorSubject<bool>(false),
                FuncConvert.FromAction<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool>>(shot => { lock (Screenshots) Screenshots.Add(shot); }),
                ShiftDown, 0, true, false,
                FuncConvert.FromFunc<Tuple<CrossPlatformUI.Window<object>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<StandardInkCanvas, Container, Content>>(_ =>
                {
                    // The container the window places the test canvas in.
                    var container = CrossPlatformUI.createNewContainer<object, object>();
                    // The name lets Find locate the test canvas inside the loaded tree.
                    container.name.OnNext(FSharpOption<string>.Some("testInkCanvas"));
                    // Returns the shared test canvas with an empty grid around its container.
                    return Tuple.Create(Canvas.Canvas, container, Content.NewGrid(container, new BehaviorSubject<Content[]>(new Content[0])));
                }),
                FuncConvert.FromFunc<CrossPlatformUI.Window<object>, Tuple<CutoutController, Container, Content>>(_ =>
                {
                    var container = CrossPlatformUI.createNewContainer<object, object>();
                    // A cutout controller with a black colour, zero for its four doubles and a
                    // callback that does nothing.
                    var cutout = new CutoutController(new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.black),
                        new BehaviorSubject<double>(0), new BehaviorSubject<double>(0), new BehaviorSubject<double>(0), new BehaviorSubject<double>(0),
                        FuncConvert.FromAction<Unit>(__ => { }));
                    return Tuple.Create(cutout, container, Content.NewGrid(container, new BehaviorSubject<Content[]>(new Content[0])));
                }),
                FuncConvert.FromAction<Content>(content => WindowContent = content),
                FuncConvert.FromFunc<Tuple<string, Stream>, object>(image => image.Item1),
                FuncConvert.FromFunc<CrossPlatformUI.Color, FSharpFunc<CrossPlatformUI.BitmapImage<object>, CrossPlatformUI.BitmapImage<object>>>(_ => FuncConvert.FromFunc<CrossPlatformUI.BitmapImage<object>, CrossPlatformUI.BitmapImage<object>>(image => image)),
                new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.cyan),
                new Subject<Unit>(), global::ViewModel.OSType.Windows,
                new BehaviorSubject<bool>(false), SingleScreenWhiteboard,
                FuncConvert.FromFunc<CrossPlatformUI.Window<object>, IDisposable>(_ => new NoHook()),
                "1.0",
                MouseLocation, new BehaviorSubject<bool>(false),
                new global::ViewModel.PreviewFeatures(),
                FuncConvert.FromAction<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>>(_ => { }));
            // The load calls the set-content callback, so WindowContent is set once this returns.
            Info = global::InkWindow.Initialise.loadInkWindowStandard(pars);
            // Each posted function runs at once on the posting thread, with null as its unit
            // argument.
            Window.dispatch.Subscribe(f => f.Invoke(null));
        }

        /// <summary>
        /// Throws InvalidCastException if the window's content is not a Window; Item3 is the window
        /// itself.
        /// </summary>
        public CrossPlatformUI.Window<object> Window => ((Content.Window)WindowContent).Item3;

        /// <summary>
        /// Returns one level only: a Grid or Canvas gives the current value of its children
        /// subject, a Border or Window its single child, any other case none, a ScrollViewer
        /// included.
        /// </summary>
        public static IEnumerable<Content> Children(Content content)
        {
            switch (content)
            {
                case Content.Grid grid: return grid.Item2.Value;
                case Content.Canvas canvas: return canvas.Item2.Value;
                case Content.Border border: return new[] { border.Item2.Value };
                case Content.Window window: return new[] { window.Item2.Value };
                default: return new Content[0];
            }
        }

        /// <summary>
        /// Shapes and WPF elements are skipped, as getContentContainer is not called on them; a
        /// None name also gives null.
        /// </summary>
        public static string Name(Content content) =>
            content.IsContentShape || content.IsWPFElement ? null : CrossPlatformUI.getContentContainer(content).name.Value?.Value;

        public Content Find(string name) => Find(WindowContent, name);

        /// <summary>
        /// Depth-first and pre-order, so the first match in tree order wins and null means no
        /// match; a null name matches the first element without a name.
        /// </summary>
        public static Content Find(Content root, string name)
        {
            if (Name(root) == name)
            {
                return root;
            }
            return Children(root).Select(child => Find(child, name)).FirstOrDefault(found => found != null);
        }

        public Container FindContainer(string name) => CrossPlatformUI.getContentContainer(Find(name));

        /// <summary>
        /// The left button is down by default; tests pass false for the mouseUp that ends a drag.
        /// </summary>
        public static CrossPlatformUI.MouseArgs Mouse(double x, double y, bool leftButtonDown = true) =>
            new CrossPlatformUI.MouseArgs(new CrossPlatformUI.Point(x, y), leftButtonDown, null, FuncConvert.FromAction<Unit>(_ => { }));

        /// <summary>
        /// Reads the numbers as x, y pairs with a pressure of 1.0 each, so Stroke(10, 10, 20, 25,
        /// 30, 40) has three points; an odd last number is dropped by the integer division.
        /// </summary>
        public static Stroke Stroke(params double[] xy) =>
            new Stroke(Enumerable.Range(0, xy.Length / 2).Select(i => new StrokePoint(new CrossPlatformUI.Point(xy[2 * i], xy[2 * i + 1]), 1.0)).ToArray(),
                4.0, CrossPlatformUI.Colors.black, false);

        /// <summary>
        /// Waits for a condition that a pool thread brings about.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            // Polls every 10 ms for at most five seconds.
            var until = DateTime.UtcNow.AddSeconds(5);
            while (!condition() && DateTime.UtcNow < until)
            {
                Thread.Sleep(10);
            }
            // Checks once more after the loop, so a condition met right at the deadline still
            // counts.
            return condition();
        }
    }

    /// <summary>
    /// Returned by the window's hook factory; disposing it does nothing.
    /// </summary>
    internal sealed class NoHook : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

/*
 * Drives an ink window loaded by InkWindowHarness, as the platform and the core would, and checks
 * what it reports. Each test builds its own harness, picks a tool through the ToolsViewModel and
 * then sends mouse events to named containers or pushes values into the harness's subjects.
 * Results are read from the test canvas, the recorded undo states and screenshot requests, the
 * window's getStrokes and getText, and the properties of named containers. The screenshot test
 * waits, because its request is reported asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Microsoft.FSharp.Core;
using Xunit;
using static MelriTra.InkCanvas;
using static MelriTra.InkWindow;
using Content = CrossPlatformUI.Content<object, object>;
using Container = CrossPlatformUI.Container<object, object>;

namespace MelriTra.Tests
{
    public class InkWindowTests
    {
        [Fact]
        public void LoadedWindowJoinsEverySurface()
        {
            var h = new InkWindowHarness();

            // rootGrid's direct children must have exactly these names in exactly this order;
            // adding, removing or reordering a surface breaks this assertion.
            var rootGrid = h.Find("rootGrid");
            var surfaces = InkWindowHarness.Children(rootGrid).Select(InkWindowHarness.Name).ToArray();
            Assert.Equal(new[] { "whiteboard", "inkCanvasGrid", "textSurfaceGrid", "shapesSurface", "toolTipSurface", "captureSurface", "parentContainer", "BorderMarkersGrid" }, surfaces);
            // The canvas returned by the harness's factory must end up inside inkCanvasGrid.
            Assert.NotNull(InkWindowHarness.Find(h.Find("inkCanvasGrid"), "testInkCanvas"));
            // The window covers its screen, and the core's controls reach it.
            Assert.Equal(800.0, h.WindowContent is Content.Window w ? w.Item1.width.Value.Value : 0);
            // The index and primary flag come back as the harness passed them.
            Assert.Equal(0, h.Info.index);
            Assert.True(h.Info.primary);
        }

        [Fact]
        public void PenStrokeIsKeptAndUndone()
        {
            var h = new InkWindowHarness();
            // Pencil makes the drawn stroke count as pen ink.
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Pencil);
            var stroke = InkWindowHarness.Stroke(10, 10, 20, 25, 30, 40);

            // Fires the canvas's collected event, which the window turns into an undo state.
            h.Canvas.Draw(stroke);

            Assert.Equal(new[] { stroke }, h.Info.getStrokes.Invoke(null));
            var recorded = Assert.IsType<UndoState.Stroke>(h.UndoStates.Last());
            // The recorded state holds the whole stroke set after the change, here one stroke.
            Assert.Equal(new[] { stroke }, recorded.Item);

            // Undo: the core hands back the state before the stroke.
            var undoStates = h.UndoStates.Count;
            // Restoring empty stroke and text sets makes the window replace the canvas content
            // with nothing.
            h.NewUndoState.OnNext(Tuple.Create(new Stroke[0], new TextItem[0]));

            Assert.Empty(h.Info.getStrokes.Invoke(null));
            // Restoring a state is not itself a change to undo.
            Assert.Equal(undoStates, h.UndoStates.Count);
        }

        [Fact]
        public void ClearEmptiesInkAndTextWithoutAnUndoState()
        {
            var h = new InkWindowHarness();
            h.Canvas.Draw(InkWindowHarness.Stroke(1, 1, 5, 5));
            var undoStates = h.UndoStates.Count;

            // Clears through the window's clear function with true as its argument.
            h.Info.clear.Invoke(true);

            Assert.Empty(h.Info.getStrokes.Invoke(null));
            Assert.Empty(h.Info.getText.Invoke(null));
            // The count is unchanged, so the clear recorded no undo state.
            Assert.Equal(undoStates, h.UndoStates.Count);
        }

        [Fact]
        public void RectangleDrawnWithShiftBecomesASquareStroke()
        {
            var h = new InkWindowHarness();
            // With Shift held, the rectangle tool makes a square from the drag.
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Rectangle);
            h.ShiftDown.OnNext(true);
            var shapes = h.FindContainer("shapesSurface");

            // Dragging from (10, 10) to (50, 30) spans 40 by 20; the square takes the 40 side,
            // giving corners (10, 10), (50, 10), (50, 50) and (10, 50).
            shapes.mouseDown.OnNext(InkWindowHarness.Mouse(10, 10));
            shapes.mouseMove.OnNext(InkWindowHarness.Mouse(50, 30));
            shapes.mouseUp.OnNext(InkWindowHarness.Mouse(50, 30, false));

            // The shape lands on the canvas as one closed stroke of five points, ending where it
            // starts.
            var stroke = Assert.Single(h.Canvas.Strokes);
            Assert.Equal(new[] { 10.0, 10, 50, 10, 50, 50, 10, 50, 10, 10 },
                stroke.points.SelectMany(p => new[] { p.point.X, p.point.Y }));
            var recorded = Assert.IsType<UndoState.Stroke>(h.UndoStates.Last());
            Assert.Equal(new[] { stroke }, recorded.Item);
        }

        [Fact]
        public void LaserPointerFollowsTheMouse()
        {
            var h = new InkWindowHarness();
            // Looked up before the tool changes, so the test checks the same container the mode
            // acts on.
            var cursor = h.FindContainer("cursorCircleContainer");
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.HighlightedCursor);
            // Puts the mouse at (300, 200) on this screen.
            h.MouseLocation.OnNext(FSharpOption<Tuple<double, double>>.Some(Tuple.Create(300.0, 200.0)));

            Assert.True(cursor.visible.Value);
            // The circle is centred on the mouse.
            var size = cursor.margin.Value;
            var circle = (CrossPlatformUI.Shape.Ellipse)((Content.ContentShape)InkWindowHarness.Children(h.Find("cursorCircleContainer")).Single()).Item1;
            // The ellipse's size; its X is the diameter.
            var diameter = circle.Item2.Item2.Value.X;
            // With a diameter of 20, for example, the margin would be (290, 190); the comparison
            // allows six decimal places.
            Assert.Equal(300.0 - diameter / 2, size.Item1, 6);
            Assert.Equal(200.0 - diameter / 2, size.Item2, 6);

            // Off the screen, the pointer is hidden.
            h.MouseLocation.OnNext(null);
            Assert.False(cursor.visible.Value);
        }

        [Fact]
        public void WhiteboardDecidesWhetherCursorModeClicksThrough()
        {
            var h = new InkWindowHarness();
            var windowContainer = ((Content.Window)h.WindowContent).Item1;
            // Fires the window container's loaded event before any click-through check is made.
            windowContainer.loaded.OnNext(null);
            var whiteboard = h.FindContainer("whiteboard");

            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Cursor);
            // In cursor mode with no board shown, clicks pass through to the desktop.
            Assert.True(h.Window.clickThrough.Value);

            h.Tools.WhiteboardMode.OnNext(ViewModel.WhiteboardMode.Black);
            // The black board is drawn as a fully opaque black background.
            Assert.Equal(CrossPlatformUI.Colors.black, whiteboard.background.Value.Value);
            Assert.Equal(1.0, whiteboard.opacity.Value);
            // The board takes the clicks, even in cursor mode.
            Assert.False(h.Window.clickThrough.Value);

            // A board shown on another screen only leaves this one see-through.
            h.SingleScreenWhiteboard.OnNext(FSharpOption<int>.Some(1));
            // Picking screen 1 for the board makes it transparent on this window, the one for
            // screen 0.
            Assert.Equal(0.0, whiteboard.opacity.Value);
        }

        /// <summary>
        /// Presses at (x, y) to open a live text box and types into it; when a drag is given, it
        /// moves the box by the move circle, then commits by pressing far away and returns the
        /// first committed item with that text.
        /// </summary>
        private static TextItem typeText(InkWindowHarness h, Container preview, double x, double y, string text, double dragX, double dragY)
        {
            preview.mouseDown.OnNext(InkWindowHarness.Mouse(x, y));
            // The press puts a TextBox as the first child of liveTextGrid.
            var liveText = (Content.TextBox)InkWindowHarness.Children(h.Find("liveTextGrid")).First();
            liveText.Item2.text.OnNext(text);
            if (dragX != 0 || dragY != 0)
            {
                var moveCircle = h.FindContainer("moveCircle");
                var grid = h.FindContainer("liveTextGrid").margin.Value;
                var circle = moveCircle.margin.Value;
                moveCircle.mouseDown.OnNext(InkWindowHarness.Mouse(0, 0));
                // The circle's place on the surface is the grid margin plus the circle margin, so
                // adding the offset moves the text by exactly (dragX, dragY).
                preview.mouseMove.OnNext(InkWindowHarness.Mouse(grid.Item1 + circle.Item1 + dragX, grid.Item2 + circle.Item2 + dragY));
                moveCircle.mouseUp.OnNext(InkWindowHarness.Mouse(0, 0, false));
            }
            // A press elsewhere commits the text.
            preview.mouseDown.OnNext(InkWindowHarness.Mouse(700, 500));
            return h.Info.getText.Invoke(null).First(item => item.Text == text);
        }

        [Fact]
        public void TextIsPlacedAndMoved()
        {
            var h = new InkWindowHarness();
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Text);
            // The text tool's preview surface is the last child of textSurfaceGrid.
            var preview = CrossPlatformUI.getContentContainer(InkWindowHarness.Children(h.Find("textSurfaceGrid")).Last());

            var placed = typeText(h, preview, 100, 100, "placed", 0, 0);
            // Both texts start at (100, 100); the second is dragged by (50, 30), so it ends 50 to
            // the right and 30 below the first.
            var moved = typeText(h, preview, 100, 100, "moved", 50, 30);

            Assert.Equal(placed.Position.X + 50, moved.Position.X, 6);
            Assert.Equal(placed.Position.Y + 30, moved.Position.Y, 6);
            var textState = Assert.IsType<UndoState.Text>(h.UndoStates.Last());
            // The latest text undo state lists the items newest first.
            Assert.Equal(new[] { "moved", "placed" }, textState.Item.Select(item => item.Text));
        }

        /// <summary>
        /// Switches to the region screenshot tool and drags a box on captureDragGrid from (x1, y1)
        /// to (x2, y2).
        /// </summary>
        private static void dragRegion(InkWindowHarness h, double x1, double y1, double x2, double y2)
        {
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.ScreenshotOfRegion);
            var dragGrid = h.FindContainer("captureDragGrid");
            dragGrid.mouseDown.OnNext(InkWindowHarness.Mouse(x1, y1));
            dragGrid.mouseMove.OnNext(InkWindowHarness.Mouse(x2, y2));
            dragGrid.mouseUp.OnNext(InkWindowHarness.Mouse(x2, y2, false));
        }

        [Fact]
        public void RegionSelectedForAScreenshotGivesItsRectangle()
        {
            var h = new InkWindowHarness();
            // Pencil is chosen first, so the test can check the tool goes back to it.
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Pencil);
            // A 100 by 50 box; inside its one-pixel outline that leaves (11, 11) with size 99 by
            // 49.
            dragRegion(h, 10, 10, 110, 60);

            // Releasing the mouse on the save button asks the host for the shot.
            h.FindContainer("captureSaveButton").mouseUp.OnNext(InkWindowHarness.Mouse(0, 0, false));

            // The request arrives asynchronously, so the test waits up to five seconds for it.
            Assert.True(InkWindowHarness.WaitFor(() => { lock (h.Screenshots) return h.Screenshots.Count == 1; }));
            var shot = h.Screenshots[0];
            // The region inside the one-pixel outline, in screen pixels, and saved rather than
            // copied.
            Assert.Equal(new Rect(11, 11, 99, 49), shot.Item1.Value.Item1);
            Assert.Equal(h.Screen, shot.Item1.Value.Item2);
            Assert.False(shot.Item2);
            // The tool goes back to the one used before the capture.
            Assert.True(h.Tools.BrushMode.Value.IsPencil);
        }

        [Fact]
        public void RegionWithoutAWholePixelCancelsTheCapture()
        {
            var h = new InkWindowHarness();
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Highlighter);
            // A drag one pixel wide leaves no whole pixel inside the outline (1 - 1 = 0), so
            // nothing is captured.
            dragRegion(h, 10, 10, 11, 40);

            // The capture ends and the highlighter comes back.
            Assert.True(h.Tools.BrushMode.Value.IsHighlighter);
            Assert.Empty(h.Screenshots);
        }

        [Fact]
        public void FadingInkIsRemovedAfterItsTime()
        {
            var h = new InkWindowHarness();
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Pencil);
            h.Tools.FadingInkMode.OnNext(ViewModel.FadingInkMode.Short);
            // The children subject of the grid that holds one canvas per fading stroke.
            var fadingInk = ((Content.Grid)h.Find("penToolFadingStrokeInkContainer")).Item2;
            // Stands in for the renderer: it plays each new fading canvas's animation.
            var animations = new List<Tuple<Container, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>();
            // Subscribes to each new children list and records the animation steps each child's
            // container emits from then on.
            fadingInk.Subscribe(children =>
            {
                foreach (var child in children)
                {
                    CrossPlatformUI.getContentContainer(child).animate.Subscribe(steps => animations.AddRange(steps));
                }
            });
            var surface = h.FindContainer("parentContainer");
            // The stroke is drawn with the window marked active.
            h.Window.active.OnNext(true);

            // Drags from (10, 10) to (40, 30) on the drawing surface.
            surface.mouseDown.OnNext(InkWindowHarness.Mouse(10, 10));
            surface.mouseMove.OnNext(InkWindowHarness.Mouse(40, 30));
            surface.mouseUp.OnNext(InkWindowHarness.Mouse(40, 30, false));

            // The drag leaves exactly one fading stroke canvas.
            var stroke = Assert.Single(fadingInk.Value);
            var segments = InkWindowHarness.Children(stroke).ToArray();
            Assert.NotEmpty(segments);
            // The first opacity step is the fade-out.
            var fade = animations.First(step => step.Item2.IsOpacity);
            // Short fading ink stays for a second, then fades out over 0.8 s.
            Assert.Equal(TimeSpan.FromSeconds(1), fade.Item5.Value);
            Assert.Equal(TimeSpan.FromSeconds(0.8), fade.Item6);
            // The fade ends at opacity 0.
            Assert.Equal(0.0, fade.Item4);

            // Runs the step's completion callback, as a renderer would when the animation ends; it
            // removes the stroke.
            fade.Rest.Item1.Value.Invoke(null);

            Assert.Empty(fadingInk.Value);
        }
    }
}

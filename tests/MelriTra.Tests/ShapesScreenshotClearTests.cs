using System;
using System.IO;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;
using static MelriTra.InkWindow;

namespace MelriTra.Tests
{
    /// <summary>
    /// A shape drawn and then keys or tools changed, the whole-desktop screenshot, and undo after
    /// clear.
    /// </summary>
    public partial class CoreTests
    {
        [Fact]
        public void OneDragDrawsOneShapeWhateverChangesAfter()
        {
            var h = new InkWindowHarness();
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Rectangle);
            h.ShiftDown.OnNext(true);
            var shapes = h.FindContainer("shapesSurface");
            shapes.mouseDown.OnNext(InkWindowHarness.Mouse(10, 10));
            shapes.mouseMove.OnNext(InkWindowHarness.Mouse(50, 30));
            shapes.mouseUp.OnNext(InkWindowHarness.Mouse(50, 30, false));
            var undoStates = h.UndoStates.Count;

            h.ShiftDown.OnNext(false);
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Line);
            h.Tools.BrushMode.OnNext(ViewModel.BrushMode.Ellipse);

            Assert.Single(h.Canvas.Strokes);
            Assert.Equal(undoStates, h.UndoStates.Count);
        }

        [Fact]
        public void TheWholeDesktopShotReachesTheScreenCopy()
        {
            // The host's capture, as the core calls it for a shot of the entire desktop (None).
            var capture = MainApp.GetCaptureWorkflow<bool, string>().Invoke(
                Tuple.Create<FSharpOption<Tuple<Rect, ScreenInfo>>, bool, ViewModel.SettingsViewModel<System.Windows.Forms.Keys>, ViewModel.ToolsViewModel>(null, false, null, null));

            var error = Record.Exception(() => FSharpAsync.RunSynchronously(capture, null, null));

            // Mono's user32 has no screen copy: the shot gets as far as its first call.
            Assert.Contains("GetDesktopWindow", Assert.IsType<EntryPointNotFoundException>(error).Message);
        }

        [Fact]
        public void UndoAfterClearAndAStrokeLeavesTheCanvasEmpty()
        {
            CoreHost host = new CoreHost(folder, proxy.Port).Start();
            TestWindow window = Assert.Single(host.Windows);
            window.Draw(CoreHost.AStroke(1));
            window.Draw(CoreHost.AStroke(2));

            host.Tools.ClearClicked.OnNext(null);
            window.Draw(CoreHost.AStroke(3));
            host.Tools.UndoClicked.OnNext(null);

            Assert.Empty(window.Strokes);
        }
    }
}

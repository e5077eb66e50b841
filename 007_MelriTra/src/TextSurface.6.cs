/*
 * Moves text elements onto a shared commit canvas and reads the committed text back as TextItem
 * values; all of it is wrapped as F# function objects. CommitTextBlocks clears the canvas, then
 * reparents each element through MoveToCommitCanvas, and yu later enumerates the canvas children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class TextSurface
{
    internal sealed partial class yu : FSharpFunc<Unit, IEnumerable<TextItem>>
    {
        public override IEnumerable<TextItem> Invoke(Unit unitVar0)
        {
            // The cast is lazy, so a child that is not a TextBlock only fails once the result is
            // enumerated.
            var canvasTextBlocks = SeqModule.Cast<TextBlock>(commitCanvas.Children);
            return SeqModule.Map<TextBlock, TextItem>(
                new ys(),
                SeqModule.Filter<TextBlock>(new yt(), canvasTextBlocks));
        }
    }

    [System.Serializable]
    internal sealed class MoveToCommitCanvas : FSharpFunc<UIElement, Unit>
    {
        public Canvas commitCanvas;

        internal MoveToCommitCanvas(Canvas commitCanvas)
        {
            this.commitCanvas = commitCanvas;
        }

        public override Unit Invoke(UIElement tb)
        {
            // A WPF element can have only one logical parent, so it is detached from its current
            // Canvas before being added.
            var parent = ((FrameworkElement)tb).Parent;
            if (parent is Canvas c)
            {
                c.Children.Remove(tb);
            }
            commitCanvas.Children.Add(tb);
            // Null is how F# Unit is returned from C#.
            return null;
        }
    }

    [System.Serializable]
    internal sealed class CommitTextBlocks : FSharpFunc<UIElement[], Unit>
    {
        public Canvas commitCanvas;
        public TextBlock hackTextBlock;

        internal CommitTextBlocks(Canvas commitCanvas, TextBlock hackTextBlock)
        {
            this.commitCanvas = commitCanvas;
            this.hackTextBlock = hackTextBlock;
        }

        public override Unit Invoke(UIElement[] textState)
        {
            // Clearing first drops the previous commit, so the canvas holds only this call's
            // elements.
            commitCanvas.Children.Clear();
            var moveToCommitCanvas = new MoveToCommitCanvas(commitCanvas);
            // hackTextBlock goes first, so it sits lowest in the children's draw order, and
            // textState follows in array order.
            foreach (var tb in new UIElement[] { hackTextBlock }.Concat(textState))
            {
                moveToCommitCanvas.Invoke(tb);
            }
            return null;
        }
    }

    public static class Cursors
    {
        /// <summary>
        /// Each cursor is built once, when the class is first used, and the same instance is shared
        /// afterwards.
        /// </summary>
        public static Cursor Pencil { get; } = PenCursor.cursorFromXaml();

        public static Cursor Eraser { get; } = EraserCursor.cursorFromXaml();

        public static Cursor Highighter { get; } = HighlighterCursor.cursorFromXaml();
    }
}

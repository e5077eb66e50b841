/*
 * Loads the pencil, eraser and highlighter cursors once by name, before the class is first used,
 * and keeps a shared number for the current cursor kind.
 */
using System.Windows.Input;

namespace HotKeyRuntime
{
    internal static class InkCursors
    {
        internal static readonly Cursor PencilCursor;
        internal static readonly Cursor EraserCursor;
        internal static readonly Cursor HighlighterCursor;
        /// <summary>
        /// Plain mutable static; nothing here ties its values to the three cursors.
        /// </summary>
        internal static int CurrentCursorKind;
        static InkCursors()
        {
            PencilCursor = InkCanvasImpl.Cursors.getCursor("pencil");
            EraserCursor = InkCanvasImpl.Cursors.getCursor("eraser");
            HighlighterCursor = InkCanvasImpl.Cursors.getCursor("highlighter");
        }
    }
}

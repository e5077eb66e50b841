/*
 * Lists the kinds a Shape's Type can hold, as an enum nested in the ShapesTypes class.
 */
namespace Free_Snipipng_Tool.Classes
{
    public class ShapesTypes
    {
        //Contains all the possible shapes

        public enum ShapeTypes
        {
            Rectangle,
            Line,
            Pen,
            Highlight,
            Arrow,
            CropRect,
            Marker,
            Undo,
            Circle,
            Text,
            Clipart,
            Number,
            /// <summary>
            /// UndoRedo.Undo assigns None to the shape left last in the list after removing the
            /// latest one.
            /// </summary>
            None
        }
    }
}

using System.Collections.Generic;

namespace Free_Snipipng_Tool.Classes
{
    /// <summary>
    /// lstShape holds drawn shapes oldest first; redoShape holds undone ones, most recently undone
    /// last.
    /// </summary>
    public class UndoRedo
    {
        //This will have the shapes that will be undone
        public List<Shape> lstShape = new List<Shape>();

        //This will have the shapes that will be redone
        public List<Shape> redoShape = new List<Shape>();

        public void AddShape(Shape shape)
        {
            /********************************
		 * Input: the shape object that we want to add
		 * Output: VOID
		 * Funcionality: added the shape we want into our list of shapes and clears the redo list since
		 * we are undoing to a certain point and everything else that was undone needs to bo cleared
		 ********************************/
            lstShape.Add(shape);
            redoShape.Clear();
        }

        public void Undo()
        {
            /********************************
		 * Input: none
		 * Output: VOID
		 * Funcionality: Undos the current iteration of the paint
		 ********************************/
            if (lstShape.Count != 0)
            {
                // Undo takes the newest shape; with nothing drawn, Undo does nothing.
                Shape shape = lstShape[lstShape.Count - 1];
                lstShape.Remove(shape);
                redoShape.Add(shape);
                if (lstShape.Count != 0)
                {
                    // The shape that becomes newest has its Type overwritten with None.
                    lstShape[lstShape.Count - 1].Type = ShapesTypes.ShapeTypes.None;
                }
            }
        }

        public void Redo()
        {
            /********************************
		 * Input: none
		 * Output: VOID
		 * Funcionality: redos an iteration that was undone of the screen
		 ********************************/
            if (redoShape.Count != 0)
            {
                // Takes the most recently undone shape, so redos replay undos in reverse order.
                Shape shape = redoShape[redoShape.Count - 1];
                lstShape.Add(shape);
                redoShape.Remove(shape);
            }
        }

        public UndoRedo() : base()
        {
        }
    }

}

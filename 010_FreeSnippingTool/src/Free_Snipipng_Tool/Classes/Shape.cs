using System.Collections.Generic;
using System.Drawing;

namespace Free_Snipipng_Tool.Classes
{
    /// <summary>
    /// One drawn item of a snip. For lines, arrows, circles and rectangles Width and Height hold the
    /// second corner; for numbers, clip art and text they hold the size.
    /// </summary>
    public class Shape
    {
        public ShapesTypes.ShapeTypes shape;
        // The editor's mark on the shape, apart from what is drawn (shape); undo clears it on the
        // shape that becomes the newest.
        public ShapesTypes.ShapeTypes Type;
        public Pen pen;
        public Brush brush;
        public int X, Y, Width, Height;
        public bool Fill;
        public bool blur;
        public string Number;
        public string Text;
        public Image Image;
        public List<Point> Points = new List<Point>();
    }
}

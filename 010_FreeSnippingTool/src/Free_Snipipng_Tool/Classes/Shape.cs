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

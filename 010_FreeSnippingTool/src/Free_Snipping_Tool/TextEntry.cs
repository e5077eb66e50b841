using System.Drawing;
using Free_Snipipng_Tool.Classes;

namespace Free_Snipping_Tool
{
    /// <summary>
    /// The font of the text tool, and the drawing of its text shapes.
    /// </summary>
    public class TextEntry
    {
        public Font Font = new Font(FontFamily.GenericSansSerif, 16f);

        /// <summary>
        /// Writes the shape's text at its place, wrapped to its size when it has one.
        /// </summary>
        public void DrawShape(Shape shape, Graphics g, Color color)
        {
            using (var brush = new SolidBrush(color))
            {
                if (shape.Width > 0 && shape.Height > 0)
                    g.DrawString(shape.Text, Font, brush, new RectangleF(shape.X, shape.Y, shape.Width, shape.Height));
                else
                    g.DrawString(shape.Text, Font, brush, shape.X, shape.Y);
            }
        }
    }
}

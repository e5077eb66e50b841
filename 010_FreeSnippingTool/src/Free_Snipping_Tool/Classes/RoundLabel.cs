using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Free_Snipping_Tool.Classes
{
    /// <summary>
    /// Paints its own rounded background from _BackColor rather than BackColor, with the text
    /// centered both ways.
    /// </summary>
    public class RoundLabel : Label
    {
        private Color backColor;

        /// <summary>
        /// Browsable so the designer lists the property.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public Color _BackColor
        {
            get
            {
                return (backColor);
            }

            set
            {
                backColor = value;
            }
        }

        public RoundLabel()
        {
            // Double buffering keeps the fill and then the text from flickering on repaint.
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics G = e.Graphics;

            G.SmoothingMode = SmoothingMode.AntiAlias;
            // The shape and the text are both laid out in the full client area, not the
            // invalidated clip rectangle.
            using (SolidBrush B = new SolidBrush(_BackColor))
                G.FillPath(B, _getRoundRectangle(ClientRectangle));
            using (SolidBrush BT = new SolidBrush(ForeColor))
                G.DrawString(Text, Font, BT, ClientRectangle, new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center,
                });
        }

        /// <summary>
        /// Corner arcs use an 8x8 box. For a 100x30 rectangle at the origin, the top edge runs from
        /// x 8 to 84.
        /// </summary>
        private GraphicsPath _getRoundRectangle(Rectangle rectangle)
        {
            //First create a gfx path
            GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();

            //Then we start the figures, then we'll add the edges to form a bounding box
            gfxPath.StartFigure();

            //I -> II
            gfxPath.AddLine(rectangle.Left + 8, rectangle.Top, rectangle.Right - 16,
                            rectangle.Top); //We start at 8 not 0
            // Angles are in degrees, measured clockwise from the positive x axis. A start of 270
            // with a sweep of 90 is the top-right quarter.
            gfxPath.AddArc(rectangle.Right - 16, rectangle.Top, 8, 8, 270, 90);
            //III
            gfxPath.AddLine(rectangle.Right, rectangle.Top + 8, rectangle.Right, rectangle.Bottom - 16);
            gfxPath.AddArc(rectangle.Right - 16, rectangle.Bottom - 16, 8, 8, 0, 90);
            //IV
            gfxPath.AddLine(rectangle.Right - 16, rectangle.Bottom, rectangle.Left + 8, rectangle.Bottom);
            gfxPath.AddArc(rectangle.Left, rectangle.Bottom - 16, 8, 8, 90, 90);
            //Back to 1
            gfxPath.AddLine(rectangle.Left, rectangle.Bottom - 16, rectangle.Left, rectangle.Top + 8);
            gfxPath.AddArc(rectangle.Left, rectangle.Top, 8, 8, 180, 90);

            //Than we close it
            gfxPath.CloseFigure();
            return gfxPath;
        }
    }
}

/*
 * Draws an image into a rectangle as a nine-slice. The padding cuts both the destination and the
 * source into a centre, four edges and four corners, and each destination cell is filled from the
 * matching source cell. Corners keep the padding size, the top and bottom edges stretch only
 * across, the side edges stretch only down, and the centre stretches both ways. The shorter
 * overload takes the whole image as the source, and both overloads lay out their cells through
 * GetSizingRectangles.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Free_Snipping_Tool.Classes
{
    public static class GraphicsExtensions
    {
        public static void DrawImageWithPadding(this Graphics gr, Image image, Rectangle destination, Padding padding)
        {
            gr.DrawImageWithPadding(image, destination, new Rectangle(0, 0, image.Width, image.Height), padding);
        }

        public static void DrawImageWithPadding(this Graphics gr, Image image, Rectangle destination, Rectangle source, Padding padding)
        {
            // Cells by index: 0 is the centre, 1 to 3 the top row, 4 and 5 the left and right
            // edges, and 6 to 8 the bottom row; the same index pairs a destination cell with its
            // source cell.
            Rectangle[] sizingRectangles = GetSizingRectangles(destination, padding);
            Rectangle[] sourceRectangles = GetSizingRectangles(source, padding);
            Rectangle center = sizingRectangles[0];
            gr.DrawImage(image, center, sourceRectangles[0], GraphicsUnit.Pixel);
            for (int i = 1; i < 9; i++)
            {
                // Cells with no area are skipped, e.g. the left column when padding.Left is 0.
                if (sizingRectangles[i].Width > 0 &&
                    sizingRectangles[i].Height > 0)
                {
                    if (center.Width > 0 &&
                        center.Height > 0)
                    {
                        gr.DrawImage(image, sizingRectangles[i], sourceRectangles[i], GraphicsUnit.Pixel);
                    }
                    else if ((i < 4) ||
                             (i > 5))
                    {
                        gr.DrawImage(image, sizingRectangles[i], sourceRectangles[i], GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // Reached only for the side edges, when left and right padding together
                        // reach the destination width: with width 15 and padding left 20, right
                        // 10, the left edge spans 0 to 20, so it and its source cell are cut back
                        // to their outer rectangles before drawing.
                        Rectangle partialCenter = sizingRectangles[i];
                        partialCenter.Intersect(destination);
                        if (partialCenter.Width > 0 && partialCenter.Height > 0)
                        {
                            Rectangle partialCenterSource = sourceRectangles[i];
                            partialCenterSource.Intersect(source);
                            gr.DrawImage(image, partialCenter, partialCenterSource, GraphicsUnit.Pixel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Offsets are relative to the rectangle's location. Example: 100x40 at (0,0) with
        /// padding 10 on every side gives a center of (10,10,80,20), a top-right corner of
        /// (90,0,10,10) and a bottom row starting at y 30 with height 10.
        /// </summary>
        private static Rectangle[] GetSizingRectangles(Rectangle rectangle, Padding padding)
        {
            Rectangle[] sizingRectangles = new Rectangle[9];
            int left = padding.Left;
            int top = padding.Top;
            int right = rectangle.Width - padding.Right;
            int bottom = rectangle.Height - padding.Bottom;
            // Goes negative when the padding exceeds the rectangle, e.g. width 15 with left and
            // right padding 10 gives -5, which the caller's centre test catches.
            int innerWidth = right - left;
            int innerHeight = bottom - top;
            int outerWidth = rectangle.Width;
            int outerHeight = rectangle.Height;
            sizingRectangles[0] = new Rectangle(left, top, innerWidth, innerHeight);
            sizingRectangles[1] = new Rectangle(0, 0, left, top);
            sizingRectangles[2] = new Rectangle(left, 0, innerWidth, top);
            sizingRectangles[3] = new Rectangle(right, 0, outerWidth - right, top);
            sizingRectangles[4] = new Rectangle(0, top, left, innerHeight);
            sizingRectangles[5] = new Rectangle(right, top, outerWidth - right, innerHeight);
            sizingRectangles[6] = new Rectangle(0, bottom, left, outerHeight - bottom);
            sizingRectangles[7] = new Rectangle(left, bottom, innerWidth, outerHeight - bottom);
            sizingRectangles[8] = new Rectangle(right, bottom, outerWidth - right, outerHeight - bottom);
            for (int i = 0; i < 9; i++)
            {
                sizingRectangles[i].Offset(rectangle.Location);
            }
            return sizingRectangles;
        }
    }
}

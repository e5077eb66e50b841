/*
 * Pixelates part of a bitmap in place and returns the same bitmap instance. It walks the rectangle
 * in 7-pixel steps, averages the colour of a sample block taken inside the rectangle, and paints a
 * square of that average at each step. GetPixel and SetPixel are called once per pixel touched.
 */
using System.Drawing;

namespace Free_Snipping_Tool.Classes
{
    public static class Blur
    {
        public static Bitmap Img(Bitmap image , Rectangle rectangle, int blurSize)
        {

            for (var xx = rectangle.X; xx < rectangle.X + rectangle.Width; xx += 7)
            {
                for (var yy = rectangle.Y; yy < rectangle.Y + rectangle.Height; yy += 7)
                {
                    // The sample block starts past the cell origin; for blurSize 5 the offset is
                    // (int)(4/2F)+1 = 3, so a cell at xx=10 samples x 13 through 17.
                    var blockX = xx + (int)((blurSize - 1) / 2F) + 1;
                    var blockY = yy + (int)((blurSize - 1) / 2F) + 1;
                    var blockWidth = blurSize;
                    var blockHeight = blurSize;

                    // These clamps keep the sample block's start and size inside the rectangle, so
                    // only pixels within the rectangle are averaged.
                    if (blockX >= rectangle.X + rectangle.Width)
                        blockX = rectangle.X + rectangle.Width - 1;

                    if (blockY >= rectangle.Y + rectangle.Height)
                        blockY = rectangle.Y + rectangle.Height - 1;

                    if (blockX + blockWidth > rectangle.X + rectangle.Width)
                        blockWidth = rectangle.X + rectangle.Width - blockX;

                    if (blockY + blockHeight > rectangle.Y + rectangle.Height)
                        blockHeight = rectangle.Y + rectangle.Height - blockY;

                    var r = 0;
                    var g = 0;
                    var b = 0;
                    var blockTotal = blockWidth * blockHeight;

                    for (var x = blockX; x < blockX + blockWidth; x++)
                        for (var y = blockY; y < blockY + blockHeight; y++)
                        {
                            var pixel = image.GetPixel(x, y);

                            r += pixel.R;
                            g += pixel.G;
                            b += pixel.B;
                        }

                    // Integer division truncates, so each average channel stays in the range 0 to
                    // 255.
                    r /= blockTotal;
                    g /= blockTotal;
                    b /= blockTotal;

                    // The painted square is limited by the image bounds, not the rectangle.
                    // Color.FromArgb with three values gives a fully opaque colour, so the
                    // original alpha is replaced.
                    for (var x = xx; x < xx + blurSize && x < image.Width; x++)
                        for (var y = yy; y < yy + blurSize && y < image.Height; y++)
                            image.SetPixel(x, y, Color.FromArgb(r, g, b));
                }
            }
            return image;
        }
    }
}

/*
 * Makes resized and rotated copies of images with GDI+. RotateImage moves the image centre to the
 * origin and rotates it. It then sizes a new bitmap to the rotated bounding box from boundingBox
 * and draws the source through three transformed corners, recentred in that bitmap.
 * RotateImageByAngle wraps RotateImage for any Image, and ResizeImage fits an image inside a box
 * while keeping its proportions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Free_Snipping_Tool.Classes
{
    public class ImageHelper
    {
        /// <summary>
        /// Where each clip art was put (by its screen position), so a second rotation starts from
        /// its place.
        /// </summary>
        public System.Collections.Generic.Dictionary<Point, Point> AngleMap = new System.Collections.Generic.Dictionary<Point, Point>();

        public Image RotateImageByAngle(Image image, float angle)
        {
            return image == null ? null : RotateImage(new Bitmap(image), angle);
        }

        /// <summary>
        /// Scales the image to fit within width by height, keeping its proportions.
        /// </summary>
        public Image ResizeImage(Image image, int width, int height)
        {
            if (image == null)
                return null;
            // The smaller ratio wins: 400x200 into 100x100 gives min(0.25, 0.5) = 0.25, so 100x50;
            // a box larger than the image enlarges it.
            float scale = Math.Min((float)width / image.Width, (float)height / image.Height);
            // Each side stays at least 1 pixel: 1000x10 into 50x50 gives scale 0.05 and 50x0.5,
            // stored as 50x1.
            var resized = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
            using (Graphics g = Graphics.FromImage(resized))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, resized.Width, resized.Height);
            }
            return resized;
        }

        public Bitmap RotateImage(Bitmap bmpSrc, float theta)
        {
            Matrix mRotate = new Matrix();
            // These are integer halves, so a 101-pixel width shifts by 50; rotating about the
            // origin then turns the image about its centre.
            mRotate.Translate(bmpSrc.Width / -2, bmpSrc.Height / -2, MatrixOrder.Append);
            mRotate.RotateAt(theta, new PointF(0, 0), MatrixOrder.Append);
            using (GraphicsPath gp = new GraphicsPath())
            { // transform image points by rotation matrix
                // DrawImage takes the upper-left, upper-right and lower-left destination points
                // and infers the fourth, so three corners are enough.
                gp.AddPolygon(new PointF[] { new PointF(0, 0), new PointF(bmpSrc.Width, 0), new PointF(0, bmpSrc.Height) });
                gp.Transform(mRotate);
                PointF[] pts = gp.PathPoints;

                // create destination bitmap sized to contain rotated source image
                Rectangle bbox = boundingBox(bmpSrc, mRotate);
                Bitmap bmpDest = new System.Drawing.Bitmap(bbox.Width, bbox.Height);

                using (Graphics gDest = Graphics.FromImage(bmpDest))
                { // draw source into dest
                    Matrix mDest = new Matrix();
                    mDest.Translate(bmpDest.Width / 2, bmpDest.Height / 2, MatrixOrder.Append);
                    gDest.Transform = mDest;
                    gDest.DrawImage(bmpSrc, pts);
                    return bmpDest;
                }
            }
        }

        private Rectangle boundingBox(Image img, Matrix matrix)
        {
            Rectangle rect;
            using (GraphicsPath gp = new GraphicsPath())
            {
                gp.AddPolygon(new PointF[] { new PointF(0, 0), new PointF(img.Width, 0), new PointF(img.Width, img.Height), new PointF(0, img.Height) });
                gp.Transform(matrix);
                RectangleF r = gp.GetBounds();
                // Flooring left and top and taking the ceiling of right and bottom covers partly
                // filled pixels; bounds from -35.4 to 35.4 become x -36 and width 72.
                rect = new Rectangle((int)Math.Floor(r.X), (int)Math.Floor(r.Y), (int)Math.Ceiling(r.Right) - (int)Math.Floor(r.X), (int)Math.Ceiling(r.Bottom) - (int)Math.Floor(r.Y));
            }
            return rect;
        }
    }
}

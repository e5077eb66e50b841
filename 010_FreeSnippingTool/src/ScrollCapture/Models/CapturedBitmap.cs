using System;
using System.Collections.Generic;
using System.Drawing;

namespace ScrollCapture.Models
{
    /// <summary>
    /// One strip of a scroll capture. VerticalOffset is where the editor placed it: the bottom edge
    /// for every strip but the last, the top edge for the last.
    /// </summary>
    public class CapturedBitmap
    {
        public Bitmap Image { get; set; }
        public int VerticalOffset { get; set; }

        public CapturedBitmap(Bitmap image, int verticalOffset = 0)
        {
            Image = image;
            VerticalOffset = verticalOffset;
        }
    }

    /// <summary>
    /// A saved scroll capture: its strips, how they are stitched, and when it was taken.
    /// </summary>
    public class CaptureProjectModel
    {
        public IList<CapturedBitmap> Captures { get; set; }
        public StitchAdjustments Adjustments { get; set; }
        public DateTime Date { get; set; }
    }
}

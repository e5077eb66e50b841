/*
 * Renders the user's annotation shapes onto a screen bitmap, cuts out the selected rectangle, and
 * may stamp a watermark on it and put it on the clipboard. The constructor does all of this; the
 * form only carries the result in snip. Drawing happens in place on the bitmap passed in, so the
 * caller's bitmap keeps the annotations afterwards. Any exception thrown in the constructor is
 * caught there, which stops the remaining steps but still leaves the form usable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Activatar;
using Free_Snipipng_Tool.Classes;
using Free_Snipping_Tool.Properties;
using System.IO;
using Free_Snipping_Tool.Classes;

namespace Free_Snipping_Tool
{
    public partial class frmCopy : Form
    {

        /// <summary>
        /// Kept for the blur and watermark checks, which run only for Trial or Valid status.
        /// </summary>
        ProductLicense license;

        /// <summary>
        /// Holds the cropped result, replaced by the watermarked image when watermarking succeeds.
        /// </summary>
        public Image snip { get; set; }

        /// <summary>
        /// Lets the caller turn off watermarking for this one snip even when the setting is on.
        /// </summary>
        private bool _watermark = true;

        /// <summary>
        /// shapes are drawn in list order, so later shapes paint over earlier ones; rcSelect is in
        /// the same pixel coordinates as bmp.
        /// </summary>
        public frmCopy(List<Shape> shapes, Bitmap bmp, TextEntry textEntry, Rectangle rcSelect, bool isCopying, ProductLicense lic, bool watermark = true)
        {
            InitializeComponent();

            _watermark = watermark;

            try
            {
                license = lic;

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    foreach (Shape sh in shapes)
                    {

                        // For lines, circles, arrows and rectangles, Width and Height hold the end
                        // point of the drag rather than a size.
                        if (sh.shape == Free_Snipipng_Tool.Classes.ShapesTypes.ShapeTypes.Line)
                        {
                            g.DrawLine(sh.pen, sh.X, sh.Y, sh.Width, sh.Height);
                        }
                        else if (sh.shape == Free_Snipipng_Tool.Classes.ShapesTypes.ShapeTypes.Circle)
                        {

                            if (sh.Fill)
                            {
                                // The end point is turned into a size here: X=10 and Width=50 give
                                // an ellipse 40 pixels wide starting at 10.
                                g.FillEllipse(sh.brush, sh.X, sh.Y, sh.Width - sh.X, sh.Height - sh.Y);
                            }
                            else {
                                g.DrawEllipse(sh.pen, sh.X, sh.Y, sh.Width - sh.X, sh.Height - sh.Y);
                            }
                        }
                        else if (sh.shape == Free_Snipipng_Tool.Classes.ShapesTypes.ShapeTypes.Number)
                        {

                            StringFormat sf = new StringFormat();
                            sf.LineAlignment = StringAlignment.Center;
                            sf.Alignment = StringAlignment.Center;

                            int fontSize = 12;

                            // Numbers above 99 have three or more digits and get the smaller
                            // 9-point font to fit the circle. A Number string that is not an
                            // integer makes Convert.ToInt32 throw, and the outer catch then skips
                            // everything after it.
                            if (Convert.ToInt32(sh.Number) > 99)
                            {
                                fontSize = 9;
                            }

                            // Unlike circles, numbered markers use Width and Height directly as
                            // the marker size.
                            g.FillEllipse(sh.brush, sh.X, sh.Y, sh.Width, sh.Height);
                            g.DrawString(sh.Number, new Font(this.Font.FontFamily, fontSize, FontStyle.Regular), new SolidBrush(Color.White), new Rectangle(sh.X, sh.Y, sh.Width, sh.Height), sf);
                        }
                        else if (sh.shape == Free_Snipipng_Tool.Classes.ShapesTypes.ShapeTypes.Arrow)
                        {

                            g.DrawLine(sh.pen, sh.X, sh.Y, sh.Width, sh.Height);
                        }
                        else if (sh.shape == ShapesTypes.ShapeTypes.Rectangle)
                        {

                            // Min and Abs allow a drag in any direction: X=50 and Width=10 give a
                            // rectangle starting at 10 and 40 wide.
                            Rectangle r = new Rectangle(Math.Min(sh.X, sh.Width), Math.Min(sh.Y, sh.Height), Math.Abs(sh.X - sh.Width), Math.Abs(sh.Y - sh.Height));


                            if (sh.Fill)
                            {
                                g.FillRectangle(sh.brush, r);
                            }
                            else if (sh.blur)
                            {

                                // Without a Trial or Valid license, a blur region draws nothing,
                                // so the area underneath stays as captured.
                                if (license.Status == LicenseStatus.Trial || license.Status == LicenseStatus.Valid)
                                {

                                    g.DrawImage(sh.Image, r);
                                }

                            }
                            else
                            {

                                g.DrawRectangle(sh.pen, r);
                            }
                        }
                        else if (sh.shape == ShapesTypes.ShapeTypes.Pen)
                        {

                            // DrawCurve needs at least two points, so single-click strokes are
                            // skipped.
                            if (sh.Points.Count > 1)
                            {
                                g.DrawCurve(sh.pen, sh.Points.ToArray());
                            }
                        }
                        else if (sh.shape == ShapesTypes.ShapeTypes.Highlight)
                        {

                            if (sh.Points.Count > 1)
                            {
                                g.DrawCurve(sh.pen, sh.Points.ToArray());
                            }
                        }
                        else if (sh.shape == ShapesTypes.ShapeTypes.Text)
                        {

                            // Text layout and font handling are left to the TextEntry instance,
                            // which gets the pen colour as the text colour.
                            textEntry.DrawShape(sh, g, sh.pen.Color);
                        }
                        else if (sh.shape == ShapesTypes.ShapeTypes.Clipart)
                        {

                            // Clipart, like numbers, treats Width and Height as a size, not an end
                            // point.
                            Rectangle r = new Rectangle(sh.X, sh.Y, sh.Width, sh.Height);
                            g.DrawImage(sh.Image, r);
                        }
                    }
                }

                // Crops after drawing so that shapes reaching past the selection are clipped at
                // its edge.
                Bitmap snippet = CropImage(bmp, rcSelect.X, rcSelect.Y, rcSelect.Width, rcSelect.Height);
                snip = snippet;

                // Watermarking needs all three: the saved setting, a Trial or Valid license, and
                // the constructor's watermark flag.
                if (Settings.Default.watermark)
                {

                    if (license.Status == LicenseStatus.Trial || license.Status == LicenseStatus.Valid)
                    {

                        if (_watermark)
                        {
                            try
                            {
                                // The Watermarker works from file paths, so the snippet is first
                                // written to a GUID-named PNG in the temp folder.
                                string tempScreenshotPath = Path.GetTempPath() + Guid.NewGuid().ToString() + ".png";
                                snippet.Save(tempScreenshotPath);

                                string watermarkImg = Settings.Default.watermark_image;

                                // If either file is missing, snip stays as the plain cropped
                                // snippet.
                                if (File.Exists(tempScreenshotPath) && File.Exists(watermarkImg))
                                {
                                    WatermarkOptions options = new WatermarkOptions();
                                    options.Position = (WatermarkPosition)Settings.Default.watermark_position;
                                    options.Offset = new Point(Settings.Default.watermark_offsetX, Settings.Default.watermark_offsetY);
                                    options.Opacity = Settings.Default.watermark_opacity;
                                    options.RoundedCorner = Settings.Default.watermark_round;
                                    options.DisplayBackground = Settings.Default.watermark_background;

                                    Image newImage = new Watermarker().CreateWatermark(tempScreenshotPath, watermarkImg, options);

                                    snip = newImage;
                                }
                            }
                            catch
                            {
                                // do nothing
                            }
                        }
                    }
                }
                
                if (isCopying)
                {
                    try
                    {
                        // The image is disposed right after copying, so snip must not be used
                        // afterwards when isCopying is true. The clipboard gets its own copy, since
                        // some clipboards (Mono's) keep the image given and read it later.
                        Clipboard.SetImage(new Bitmap(snip));
                        snip.Dispose();
                    }
                    catch (Exception ex)
                    {

                    }
                }

                // Shown is raised the first time the form is displayed.
                Shown += new EventHandler(MyForm_CloseOnStart);
            }
            catch (Exception ex)
            {

            }
        }

        private void MyForm_CloseOnStart(object sender, EventArgs e)
        {

        }

        // crop image
        public static Bitmap CropImage(Image source, int x, int y, int width, int height)
        {
            Rectangle srcRect = new Rectangle(x, y, width, height);
            Rectangle destRect = new Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // GraphicsUnit.Pixel makes srcRect count in source pixels, so the source's DPI
                // does not rescale the copy.
                graphics.DrawImage(source, destRect, srcRect, GraphicsUnit.Pixel);
            }

            return destImage;
        }

        #region Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private Image zu;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmCopy
            // 
            this.ClientSize = new System.Drawing.Size(226, 194);
            this.Name = "frmCopy";

            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}

/*
 * Holds one placed image: its file, position, scale, rotation and shear, border and effect flags,
 * and a scaled preview bitmap. The constructor stores these and calls computePreview(true). That
 * call loads the file and records its original size, which happens on the first call only. Later
 * calls rebuild the preview only when the scaled size differs from the last preview's.
 * computePreview2 turns a Picture into a copy of another, and rotateImage hands an image to
 * ExifRotate with a turn taken from findOrientation.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Free_Snipping_Tool.Classes
{
    public partial class Picture
    {
        public string fileName, shortFileName;
        public Border border;
        public string legend;

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern int GetPrivateProfileString(string section,
                    string key, string def, StringBuilder retVal,
                    int size, string filePath);

        public bool hasShadow, hasReflexion, hasGloss, hasPaperClip, hasScotch;

        public float scaleFactor;
        public int origWidth, origHeight;
        public Bitmap preview, reflexion;
        public Image thumbnail;
        /// <summary>
        /// Size of the last preview built; starting at 0 makes the first computePreview build one
        /// for any non-zero scaled size.
        /// </summary>
        public int prevWidth, prevHeight;
        public int posX, posY;
        public bool hidden;
        public float rotation, shearX, shearY;
        public Rectangle clipBounds;
        public Region region;
        public PointF[] points;

        public Picture(string fn, int x, int y,
            float rot, float scale, float shX, float shY,
            Border bord, bool shad, bool refl)
        {
            fileName = fn;
            shortFileName = System.IO.Path.GetFileName(fileName);
            posX = x; posY = y;
            rotation = rot;
            scaleFactor = scale;
            shearX = shX; shearY = shY;
            border = bord;
            legend = readIptcImageCaption(fileName);
            hasShadow = shad; hasReflexion = refl;
            hasPaperClip = false; hasScotch = false;
            hidden = false;
            points = new PointF[7];
            prevWidth = 0; prevHeight = 0;
            // true is needed here: origWidth and origHeight are still 0, and without them the
            // scaled size would be 0 by 0 and nothing would be built.
            computePreview(true);
        }

        public void computePreview()
        {
            // Reuses the original size read on the first load; the file is still reopened on every
            // call.
            computePreview(false);
        }

        /// <summary>
        /// <para>Cette méthode va recalculer la vignette correspondant à l'image originale</para>
        /// <para>Si les dimensions changent, recalcul des aspects réfléchissements etc ...</para>
        /// <para>En cas de changement de la rotation, cisaillement,scale => recalcul également</para>
        /// </summary>
        public void computePreview(bool firstTime)
        {
            // on charge l'image en mémoire
            using (Image imOrig = Image.FromFile(fileName))
            {
                if (firstTime)
                {
                    origWidth = imOrig.Width;
                    origHeight = imOrig.Height;
                }

                // On calcule les nouvelles dimensions
                int w = (int)(origWidth * scaleFactor), h = (int)(origHeight * scaleFactor);
                // Size is the only trigger: 800x600 at 0.5 gives 400x300, and if the last preview
                // was also 400x300 nothing is redrawn, even after rotation, shear or border
                // changes.
                bool hasChanged = (w != prevWidth) || (h != prevHeight);

                // On redimensionne l'image au besoin
                if (hasChanged)
                {
                    int actualWidth = w;
                    int actualHeight = h;

                    using (Bitmap previewLite = new Bitmap(actualWidth, actualHeight))
                    using (Graphics graph = Graphics.FromImage(previewLite))
                    {
                        Rectangle rect = new Rectangle();
                        // The picture is inset by 2 * border.width + 5 on each side: border width
                        // 3 and w 400 give X 11 and width 400 - 12 - 10 = 378, leaving 11 pixels
                        // on the right too.
                        rect.X = 2 * border.width + 5; rect.Y = 2 * border.width + 5;
                        rect.Width = (int)w - 4 * border.width - 10;
                        rect.Height = (int)h - 4 * border.width - 10;
                        graph.DrawImage(imOrig, rect,
                          0, 0, imOrig.Width, imOrig.Height, GraphicsUnit.Pixel);

                        // Cloned because previewLite is disposed when the using block ends;
                        // preview keeps its own copy.
                        preview = (Bitmap)previewLite.Clone();
                    }

                    // si paramètre réfléchissement
                    this.ComputeReflexion();

                    // Stored from the built preview so the next call compares against it.
                    prevWidth = preview.Width;
                    prevHeight = preview.Height;

                }//if (hasChanged) ferme
            }
        }

        /// <summary>
        /// Copies p's state into this object; bitmaps are cloned, with null left as null, while
        /// region and points are shared references, so changing p.points entries also changes this
        /// copy.
        /// </summary>
        public void computePreview2(Picture p)
        {
            this.shortFileName = p.shortFileName;
            this.fileName = p.fileName;
            this.border = p.border;
            this.legend = p.legend;
            this.hasShadow = p.hasShadow;
            this.hasReflexion = p.hasReflexion;
            // Not taken from p: hasGloss is always cleared on a copy.
            this.hasGloss = false;
            this.hasPaperClip = p.hasPaperClip;
            this.hasScotch = p.hasScotch;
            this.scaleFactor = p.scaleFactor;
            this.origWidth = p.origWidth;
            this.origHeight = p.origHeight;
            this.preview = (Bitmap)p.preview?.Clone();
            this.thumbnail = (Image)p.thumbnail?.Clone();
            this.reflexion = (Bitmap)p.reflexion?.Clone();
            this.prevHeight = p.prevHeight;
            this.prevWidth = p.prevWidth;
            this.posX = p.posX;
            this.posY = p.posY;
            this.hidden = p.hidden;
            this.rotation = p.rotation;
            this.shearX = p.shearX;
            this.shearY = p.shearY;
            this.clipBounds = p.clipBounds;
            this.region = p.region;
            this.points = p.points;
        }

        public void rotateImage(Image img, string fileName)
        {
            using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // ExifRotate works on img, with the int from findOrientation cast to a
                // RotateFlipType and ProcessImage called with true.
                ExifRotate er = new ExifRotate(img);
                er.Rotation = (RotateFlipType)findOrientation(img);
                er.ProcessImage(true);
                for (int i = 0; i < img.PropertyItems.Length; i++)
                {
                    img.RemovePropertyItem(img.PropertyItems[i].Id);
                    if (fs.Position == fs.Length) break;
                    using (FileStream fs2 = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (Image loaded = Image.FromStream(fs2))
                    {
                        img = ((Bitmap)loaded).Clone(new Rectangle(0, 0, loaded.Width, loaded.Height), PixelFormat.Format16bppRgb565);
                        if (fs2.Position == fs2.Length) break;
                    }
                }
            }
        }

        private string readIptcImageCaption(string fileName)
        {
            return "";
        }

        public void ComputeReflexion()
        {
        }
    }
}

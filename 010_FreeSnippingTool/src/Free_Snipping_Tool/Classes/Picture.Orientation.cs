using System;
using System.Drawing;
using System.Linq;

namespace Free_Snipping_Tool.Classes
{
    public partial class Picture
    {
        private const int OrientationTag = 0x0112;

        /// <summary>
        /// The turn that puts the image upright, from its EXIF orientation (none when absent).
        /// </summary>
        public int findOrientation(Image img)
        {
            if (!img.PropertyIdList.Contains(OrientationTag))
                return (int)RotateFlipType.RotateNoneFlipNone;
            switch (img.GetPropertyItem(OrientationTag).Value[0])
            {
                case 2: return (int)RotateFlipType.RotateNoneFlipX;
                case 3: return (int)RotateFlipType.Rotate180FlipNone;
                case 4: return (int)RotateFlipType.Rotate180FlipX;
                case 5: return (int)RotateFlipType.Rotate90FlipX;
                case 6: return (int)RotateFlipType.Rotate90FlipNone;
                case 7: return (int)RotateFlipType.Rotate270FlipX;
                case 8: return (int)RotateFlipType.Rotate270FlipNone;
                default: return (int)RotateFlipType.RotateNoneFlipNone;
            }
        }
    }

    /// <summary>
    /// The frame drawn around a collage picture.
    /// </summary>
    public class Border
    {
        public int width;
        public Color color = Color.White;
    }

    /// <summary>
    /// Turns an image by its EXIF orientation.
    /// </summary>
    public class ExifRotate
    {
        private readonly Image image;
        public RotateFlipType Rotation;

        public ExifRotate(Image image)
        {
            this.image = image;
        }

        /// <summary>
        /// Applies Rotation; with clearOrientation the orientation tag is dropped, so the image is
        /// not turned twice.
        /// </summary>
        public void ProcessImage(bool clearOrientation)
        {
            image.RotateFlip(Rotation);
            if (clearOrientation && image.PropertyIdList.Contains(0x0112))
                image.RemovePropertyItem(0x0112);
        }
    }

    public class Updater
    {
        /// <summary>
        /// The program's folder for its own files, made when missing.
        /// </summary>
        public string GetAppFolder()
        {
            System.IO.Directory.CreateDirectory(Program.AppFolder);
            return Program.AppFolder;
        }
    }
}

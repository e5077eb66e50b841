using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;

namespace Free_Snipping_Tool.Library
{
    public static class CommonFunctions
    {
        private static readonly Random random = new Random();
        private const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        public static string RandomString(int length)
        {
            lock (random)
                return new string(Enumerable.Range(0, length).Select(i => chars[random.Next(chars.Length)]).ToArray());
        }

        public static string SaveImageFilter()
        {
            return "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|BMP (*.bmp)|*.bmp|TIFF (*.tif)|*.tif";
        }

        /// <summary>
        /// Copies the text to unmanaged memory (UTF-16) for a message to another program.
        /// </summary>
        public static IntPtr ValueToPointer(string value)
        {
            return Marshal.StringToHGlobalUni(value);
        }
    }

    public static class StaticHelper
    {
        public static string DefaultFolders = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
    }

    /// <summary>
    /// The links and licence key stored in a saved snip.
    /// </summary>
    public class Metadata
    {
        public string URL { get; set; }
        public string Imgur { get; set; }
        public string FTP { get; set; }
        public string Flickr { get; set; }
        public string ImageShack { get; set; }
        public string ImgBB { get; set; }
        public string Dropbox { get; set; }
        public string S3 { get; set; }
        public string WebRequest { get; set; }
        public string GoogleDrive { get; set; }
        public string OneDrive { get; set; }
        public string LicenseKey { get; set; }

        public override string ToString()
        {
            return string.Join("\n", GetType().GetProperties().Select(p => p.Name + ": " + p.GetValue(this)));
        }
    }

    public static class MetadataExtensions
    {
        /// <summary>
        /// Stores the metadata as the image's description (EXIF ImageDescription, ASCII).
        /// </summary>
        public static void SetMetadata(this Image image, Metadata metadata)
        {
            SetText(image, 0x010E, metadata.ToString());
        }

        internal static void SetText(Image image, int id, string text)
        {
            var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            item.Id = id;
            item.Type = 2;
            item.Value = Encoding.ASCII.GetBytes((text ?? "") + "\0");
            item.Len = item.Value.Length;
            try
            {
                image.SetPropertyItem(item);
            }
            catch (NotSupportedException)
            {
                // libgdiplus (under Mono) keeps no properties on an image: there it goes without.
            }
        }
    }

    /// <summary>
    /// The details of a saved snip.
    /// </summary>
    public class ImageRecord
    {
        public int ID { get; set; }
        public string FileLocation { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime AdditionDate { get; set; }
        public string ImageType { get; set; }
    }

    /// <summary>
    /// The snip details database file; opening it creates it unless readOnly is set.
    /// </summary>
    public class SQLDatabase
    {
        public string Path { get; }

        public SQLDatabase(string path, bool readOnly)
        {
            Path = path;
            if (!readOnly && !File.Exists(path))
                File.Create(path).Dispose();
        }
    }

    public static class EventManager
    {
        public static event Action<string> UploadComplete;

        public static void OnUploadComplete(string share)
        {
            UploadComplete?.Invoke(share);
        }
    }
}

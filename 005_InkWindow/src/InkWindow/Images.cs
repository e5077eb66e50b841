/*
 * Loads PNG icons from a zip archive, converts them with a platform-supplied function and hands
 * them out tinted in a requested color. loadImageLibrary opens the archive and starts with an
 * empty cache. The first call to Image fills the cache through loadAllImages, which pairs each
 * plain entry with its "@2x" twin. Named accessors such as Cross go through Image, which looks up
 * the cached pair and applies the tint function. getImageSource instead reads the archive by name
 * on every call and does not use the cache.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;

namespace InkWindow
{
    /// <summary>
    /// Holds the icon images used by the ink window.
    /// </summary>
    public static partial class Images
    {
        /// <summary>
        /// Loads icon images from a zip archive and returns them tinted in a given color.
        /// </summary>
        [Serializable]
        public class ImageLibrary<NativeBitmapImage>
        {
            /// <summary>
            /// Turns an entry name and a stream at position 0 into the platform bitmap; the stream
            /// is disposed as soon as it returns, so it must be read fully before then.
            /// </summary>
            internal FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter;
            /// <summary>
            /// Curried: takes a color, then returns a function mapping an untinted image pair to a
            /// tinted one.
            /// </summary>
            internal FSharpFunc<Color, FSharpFunc<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> colorTintImage;

            internal ZipArchive imagesFile;
            internal FSharpRef<FSharpMap<string, BitmapImage<NativeBitmapImage>>> loadedImages;
            internal FSharpRef<bool> highRes;
            
            #region Image returns

            /// <summary>
            /// Always tinted white, whatever color the caller uses elsewhere.
            /// </summary>
            public BitmapImage<NativeBitmapImage> Cross() => Image(Colors.white, "cross");

            public BitmapImage<NativeBitmapImage> ScreenshotClipboardFill(Color color) =>
                Image(color,
                    "screenshot_clipboard_fill");

            public BitmapImage<NativeBitmapImage> ScreenshotClipboardStroke(Color color) =>
                Image(color,
                    "screenshot_clipboard_stroke");

            public BitmapImage<NativeBitmapImage> ScreenshotCloseFill(Color color) => Image(color,
                "screenshot_close_fill");

            public BitmapImage<NativeBitmapImage> ScreenshotCloseStroke(Color color) =>
                Image(color,
                    "screenshot_close_stroke");

            public BitmapImage<NativeBitmapImage> ScreenshotFolderFill(Color color) =>
                Image(color,
                    "screenshot_folder_fill");

            public BitmapImage<NativeBitmapImage> ScreenshotFolderStroke(Color color) =>
                Image(color,
                    "screenshot_folder_stroke");

            /// <summary>
            /// Returns a function rather than data; each call of that function yields a new empty
            /// array.
            /// </summary>
            public FSharpFunc<Unit, byte[]> Blank() => FSharpFunc<Unit, byte[]>.FromConverter(
                _ => new byte[] { }
            );

            #endregion

            /// <summary>
            /// Creates an image from the named file, in normal and high resolution.
            /// </summary>
            /// <param name="fileName">The name of the file containing the image data.</param>
            /// <returns>A new image object that can be used (say) as a button background.</returns>
            public BitmapImage<NativeBitmapImage> getImageSource(string fileName) =>
                new BitmapImage<NativeBitmapImage>(
                    image: processImageData(this, fileName, false),
                    imageX2: processImageData(this, fileName, true)
                );

            internal void loadAllImages(bool highRes)
            {
                var loadedImages = this.loadedImages;
                Func<ZipArchiveEntry, Tuple<string, BitmapImage<NativeBitmapImage>>> tempConverter =
                    o =>
                    {
                        var highResName = Path.GetFileNameWithoutExtension(o.Name) + "@2x.png";
                        var highResEntry = imagesFile.Entries.FirstOrDefault(e => string.Equals(e.Name, highResName)) ?? o;
                        var img = new BitmapImage<NativeBitmapImage>(
                            image: processImageEntry(this, o),
                            imageX2: processImageEntry(this, highResEntry));
                        // Strips the suffixes so "cross.png" becomes key "cross"; Replace removes
                        // every occurrence, not just the one at the end.
                        return new Tuple<string, BitmapImage<NativeBitmapImage>>(
                            o.Name.Replace("@2x","").Replace(".png", ""), img);
                    };

                Func<ZipArchiveEntry, bool> isImage =
                    o =>
                    {
                        // Compares the entry's "@2x" state with the highRes argument, but the
                        // result only feeds the trace line below.
                        var item2 = o.Name.Contains("@2x.png") == highRes && o.Name.EndsWith(".png");
                        Trace.TraceInformation(string.Format("name: {0} use: {1}", o.Name, item2 ? "true" : "false"));

                        // Keeps every ".png" entry without "@2x.png", whatever highRes is; "@2x"
                        // entries are reached only through the lookup in tempConverter.
                        return !o.Name.Contains("@2x.png") && o.Name.EndsWith(".png");
                    };
                // Map.ofSeq adds in order, so if entries in different folders share a file name
                // the later one wins; the whole cache is replaced, not merged.
                loadedImages.contents = MapModule.OfSeq(
                    imagesFile.Entries.Where(isImage)
                        .Select(tempConverter)
                );
            }

            internal BitmapImage<NativeBitmapImage> Image(Color color, string str)
            {
                var _this = this;

                // Lazy load on first use; an archive with no plain PNG entries leaves the map
                // empty, so every call scans it again.
                if (_this.loadedImages.contents.Count == 0)
                {
                    _this.loadAllImages(_this.highRes.contents);
                }
                // Throws KeyNotFoundException when the archive had no "name.png" entry for this
                // key.
                BitmapImage<NativeBitmapImage> defaultImage = _this.loadedImages.contents[str];
                return _this.colorTintImage.Invoke(color).Invoke(defaultImage);
            }

            internal void setRes(bool highRes)
            {
                ImageLibrary<NativeBitmapImage> _this = this;
                // Stores the flag before reloading, so later lazy loads in Image pass the same
                // value.
                _this.highRes.contents = highRes;
                _this.loadAllImages(_this.highRes.contents);
            }
        }

        /// <summary>
        /// Reads one image of the archive through the platform's converter. The entry name is
        /// handed on together with its stream.
        /// </summary>
        internal static NativeBitmapImage processImageEntry<NativeBitmapImage>(ImageLibrary<NativeBitmapImage> images, ZipArchiveEntry entry)
        {
            // The entry is copied into memory so the converter gets a seekable stream independent
            // of the archive.
            using (var stream = new MemoryStream())
            {
                using (var entryStream = entry.Open())
                {
                    entryStream.CopyTo(stream);
                }
                // Rewinds after the copy; without this the converter would start at the end and
                // read no data.
                stream.Position = 0;
                return images.imageFormatConverter.Invoke(new Tuple<string, Stream>(entry.Name, stream));
            }
        }

        /// <summary>
        /// Reads the named image of the archive, or its "@2x" version for high resolution when the
        /// archive has one.
        /// </summary>
        internal static NativeBitmapImage processImageData<NativeBitmapImage>(ImageLibrary<NativeBitmapImage> images, string fileName, bool highRes)
        {
            // Strips any extension, so "cross" and "cross.png" both resolve to "cross.png".
            var name = Path.GetFileNameWithoutExtension(fileName);
            var entry = (highRes ? images.imagesFile.Entries.FirstOrDefault(e => string.Equals(e.Name, name + "@2x.png")) : null)
                ?? images.imagesFile.Entries.First(e => string.Equals(e.Name, name + ".png"));
            return processImageEntry(images, entry);
        }

        /// <summary>
        /// Opens the icon archive for the platform's image type and tint function.
        /// </summary>
        public static ImageLibrary<NativeBitmapImage> loadImageLibrary<NativeBitmapImage>(Stream imagesZip, FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter, FSharpFunc<Color, FSharpFunc<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> colorTintImage, bool highRes)
        {
            // The archive is opened in read mode over the caller's stream and reads from it each
            // time an image is loaded.
            return new ImageLibrary<NativeBitmapImage>
            {
                imageFormatConverter = imageFormatConverter,
                colorTintImage = colorTintImage,
                imagesFile = new ZipArchive(imagesZip, ZipArchiveMode.Read),
                loadedImages = new FSharpRef<FSharpMap<string, BitmapImage<NativeBitmapImage>>>(MapModule.Empty<string, BitmapImage<NativeBitmapImage>>()),
                highRes = new FSharpRef<bool>(highRes)
            };
        }
    }
}

/*
 * Supplies colour-tinted icon bitmaps built from PNG entries in a zip archive. NativeApple loads
 * the archive into a map the first time any icon is requested, and again whenever setRes is
 * called. The map goes from icon name to a BitmapImage that pairs a base image with its "@2x"
 * counterpart, or with the base image again when no @2x entry exists. The icon accessors look up
 * that cached pair and pass it through colorTintImage. The nested FSharpFunc classes are the
 * filters and mappers the load uses. imagesFile and colorTintImage start as null and are read on
 * first use, so they must be assigned before any icon is requested.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using CrossPlatformUI;
namespace InkWindow
{
    public static partial class Images
    {
        [Serializable]
        public class NativeApple<NativeBitmapImage>
        {
            internal FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter = null;
            /// <summary>
            /// Curried: the colour is applied first, giving a function from an image to its tinted
            /// version; tintedImage applies both steps.
            /// </summary>
            internal FSharpFunc<Color, FSharpFunc<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> colorTintImage = null;
            internal ZipArchive imagesFile = null;
            /// <summary>
            /// The map is held in a ref cell so loadAllImages can swap in a whole new map. An empty
            /// map means nothing is loaded yet, and tintedImage uses that to trigger loading.
            /// </summary>
            internal FSharpRef<FSharpMap<string, BitmapImage<NativeBitmapImage>>> loadedImages = new FSharpRef<FSharpMap<string, BitmapImage <NativeBitmapImage>>>(MapModule.Empty<string, BitmapImage<NativeBitmapImage> > ());
            internal FSharpRef<bool> highRes = new FSharpRef<bool>(false);
            public BitmapImage<NativeBitmapImage> Cross() 
            {
                // Unlike the other accessors, Cross takes no colour and is always tinted white.
                return tintedImage(Colors.white, "cross");
            }

            public BitmapImage<NativeBitmapImage> ScreenshotClipboardFill(Color color) 
            {
                return tintedImage(color, "screenshot_clipboard_fill");
            }

            public BitmapImage<NativeBitmapImage> ScreenshotClipboardStroke(Color color) 
            {
                return tintedImage(color, "screenshot_clipboard_stroke");
            }

            public BitmapImage<NativeBitmapImage> ScreenshotCloseFill(Color color) 
            {
                return tintedImage(color, "screenshot_close_fill");
            }

            public BitmapImage<NativeBitmapImage> ScreenshotCloseStroke(Color color) 
            {
                return tintedImage(color, "screenshot_close_stroke");
            }

            public BitmapImage<NativeBitmapImage> ScreenshotFolderFill(Color color) 
            {
                return tintedImage(color, "screenshot_folder_fill");
            }

            public BitmapImage<NativeBitmapImage> ScreenshotFolderStroke(Color color) 
            {
                return tintedImage(color, "screenshot_folder_stroke");
            }

            /// <summary>
            /// Returns a shared function object; invoking it yields a zero-length byte array.
            /// </summary>
            public FSharpFunc<Microsoft.FSharp.Core.Unit, byte[]> Blank() 
            {
                return BlankImage.Instance;
            }

            internal BitmapImage<object> getImageSource(FSharpFunc<Tuple<string, Stream>, object> imageFormatConverter, string fileName) 
            {
                // MakeImageSource captures this NativeApple, the converter and the file name, so
                // the two images are produced only when it is invoked below.
                FSharpFunc<bool, object> make_image = new MakeImageSource<NativeBitmapImage>(this, imageFormatConverter, fileName);
                // The result of Invoke(false) becomes the first image of the pair and the result
                // of Invoke(true) the second.
                return new BitmapImage<object>(make_image.Invoke(false), make_image.Invoke(true));
            }

            // Function that actually loads ALL the images into memory
            internal void loadAllImages(bool highRes)
            {
                // Only base PNGs are selected here; their @2x partners are located per entry
                // inside MakeImageEntry.
                var source = imagesFile.Entries.Where(o => IsPngEntry.Instance.Invoke(o));
                var make_entry = new MakeImageEntry<NativeBitmapImage>(this);
                var images = source.Select(o => make_entry.Invoke(o));

                // Replaces the whole cache with a map built from the (name, image pair) tuples.
                loadedImages.Value = MapModule.OfSeq(images);
            }

            internal void setRes(bool a)
            {
                var b = this;
                highRes.Value = a;
                // Reloads immediately, even if the cache is already populated, so previously built
                // pairs are discarded.
                b.loadAllImages(highRes.Value);
            }

            internal BitmapImage<NativeBitmapImage> tintedImage(Color color, string str)
            {
                var b = this;
                // Lazy first load: no archive entry is read until an icon is first requested.
                if (loadedImages.Value.Count == 0)
                {
                    b.loadAllImages(highRes.Value);
                }
                // The FSharpMap indexer throws KeyNotFoundException when the name is absent, for
                // example if the archive has no "cross.png".
                var imageObject = loadedImages.Value[str];
                return colorTintImage.Invoke(color).Invoke(imageObject);
            }
        }

        [Serializable]
        internal sealed class BlankImage : FSharpFunc<Unit, Byte[]>
        {
            internal BlankImage()
            {
            }

            public override byte[] Invoke(Unit unitVar)
            {
                return Array.Empty<byte>();
            }

            internal static readonly BlankImage Instance = new BlankImage();
        }

        [Serializable]
        internal sealed class EntryName : FSharpFunc<ZipArchiveEntry, String>
        {
            internal EntryName()
            {
            }

            public override String Invoke(ZipArchiveEntry o)
            {
                return o.Name;
            }

            internal static readonly EntryName Instance = new EntryName();
        }

        [Serializable]
        internal sealed class StringEquals : FSharpFunc<string, bool>
        {
            public String x;

            internal StringEquals(string x)
            {
                this.x = x;
            }

            public override bool Invoke(string y)
            {
                // string.Equals is an ordinal comparison and treats two nulls as equal.
                return string.Equals(x, y);
            }
        }

        [Serializable]
        internal sealed class IsPngEntry : FSharpFunc<ZipArchiveEntry, bool>
        {
            internal IsPngEntry()
            {
            }

            public override bool Invoke(ZipArchiveEntry o)
            {
                return (!o.Name.Contains("@2x.png") && o.Name.EndsWith(".png"));
            }

            internal static readonly IsPngEntry Instance = new IsPngEntry();
        }

        [Serializable]
        internal sealed class EntryNameEquals : FSharpFunc<ZipArchiveEntry, bool>
        {
            public String fileName;

            internal EntryNameEquals(string fileName)
            {
                this.fileName = fileName;
            }

            public override bool Invoke(ZipArchiveEntry o)
            {
                // Name is only the entry's file name without its folder, so a matching name in any
                // folder of the archive counts.
                return string.Equals(o.Name, fileName);
            }
        }

        [Serializable]
        internal sealed partial class MakeImageEntry<NativeBitmapImage> : FSharpFunc<ZipArchiveEntry, Tuple<String, BitmapImage<NativeBitmapImage>>>
        {
            public NativeApple<NativeBitmapImage> @this;

            public override Tuple<string, BitmapImage<NativeBitmapImage>> Invoke(ZipArchiveEntry o)
            {
                string fileName = Path.GetFileNameWithoutExtension(o.Name) + "@2x.png";
                FSharpOption<ZipArchiveEntry> entryOption = SeqModule.TryFind(new EntryNameEquals(fileName), @this.imagesFile.Entries);
                // A TryFind that finds nothing returns None, which is represented as null. In that
                // case the base entry is used again, so both images in the pair come from the same
                // file.
                var entry = entryOption != null ? entryOption.Value : o;
                FSharpFunc<ZipArchiveEntry, NativeBitmapImage> make_image = new nq<NativeBitmapImage>(this.@this);
                return new Tuple<String, BitmapImage<NativeBitmapImage>>
                (o.Name.Replace("@2x", "").Replace(".png", ""),
                    new BitmapImage<NativeBitmapImage>(make_image.Invoke(o), make_image.Invoke(entry)));
            }
        }

        [Serializable]
        internal sealed partial class MakeImageSource<NativeBitmapImage> : FSharpFunc<bool, object>
        {
            /// <summary>
            /// These fields are set by getImageSource and read when the instance is invoked with
            /// false and then true.
            /// </summary>
            public NativeApple<NativeBitmapImage> @this;
            public FSharpFunc<Tuple<String, Stream>, Object> imageFormatConverter;
            public String fileName;
        }
    }
}

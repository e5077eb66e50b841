/*
 * Builds a name-keyed table of bitmaps from a zip archive embedded in the assembly, pairing each
 * PNG with its "@2x" variant. ImageResources opens the archive once, and Images.imagesFile exposes
 * it. ImageLibrary's constructor runs loadAllImages, which filters entries with HighResFilter,
 * turns each one into a key and image pair with HighResPairBuilder, and stores the map in a ref
 * cell. loadImage copies each entry into memory and passes it to the converter the caller
 * supplied.
 */
using System;
using System.IO.Compression;
using System.Reflection;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class Images
{
    /// <summary>
    /// Every read returns the same archive, opened once by the ImageResources static constructor
    /// and shared by all libraries.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static ZipArchive imagesFile
    {
        get
        {
            return global::App.Settings.ImageResources.imagesArchive;
        }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static string[] resourceNames
    {
        get
        {
            return global::App.Settings.ImageResources.resourceNames;
        }
    }

    [Serializable]
    internal sealed class NameEqualsFilter : FSharpFunc<string, bool>
    {
        public string highResName;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal NameEqualsFilter(string highResName)
        {
            this.highResName = highResName;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; two nulls compare equal.
        /// </summary>
        public override bool Invoke(string y)
        {
            return string.Equals(this.highResName, y);
        }
    }

    [Serializable]
    internal sealed class EntryNameSelector : FSharpFunc<ZipArchiveEntry, string>
    {
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal EntryNameSelector()
        {
        }

        /// <summary>
        /// Returns the entry's file name without its folder path; one shared Instance serves all
        /// callers.
        /// </summary>
        public override string Invoke(ZipArchiveEntry o)
        {
            return o.Name;
        }

        internal static readonly EntryNameSelector Instance;

        static EntryNameSelector()
        {
            Instance = new EntryNameSelector();
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class ImageLibrary<NativeBitmapImage>
    {
        /// <summary>
        /// Turns an entry's file name and a stream positioned at its first byte into the platform
        /// bitmap; it runs twice per loaded image.
        /// </summary>
        internal FSharpFunc<global::System.Tuple<string, global::System.IO.Stream>, NativeBitmapImage> imageFormatConverter;

        /// <summary>
        /// Ref cell holding an immutable map from key to image; loadAllImages replaces the whole
        /// map rather than adding to it.
        /// </summary>
        internal FSharpRef<FSharpMap<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> loadedImages;

        internal FSharpRef<bool> highRes;

        /// <summary>
        /// Loads every image of the embedded archive at once; each holds both its normal and its
        /// double-resolution bitmap.
        /// </summary>
        public ImageLibrary(FSharpFunc<global::System.Tuple<string, global::System.IO.Stream>, NativeBitmapImage> imageFormatConverter, bool highRes)
        {
            this.imageFormatConverter = imageFormatConverter;
            this.loadedImages = new FSharpRef<FSharpMap<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>>>(MapModule.Empty<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>>());
            this.highRes = new FSharpRef<bool>(highRes);
            // Loading is eager: the converter runs for every selected entry before the constructor
            // returns, and any exception it throws propagates out of the constructor.
            this.loadAllImages(highRes);
        }

        /// <summary>
        /// The image by its file name without "@2x" and ".png". A name the archive lacks throws
        /// KeyNotFoundException.
        /// </summary>
        public CrossPlatformUI.BitmapImage<NativeBitmapImage> getImageSource(string name)
        {
            return this.loadedImages.contents[name];
        }

        public FSharpFunc<global::Microsoft.FSharp.Core.Unit, byte[]> Blank()
        {
            return Images.EmptyBytesFunc.Instance;
        }

        internal void loadAllImages(bool highRes)
        {
            FSharpRef<FSharpMap<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> loadedImages = this.loadedImages;
            HighResPairBuilder<NativeBitmapImage> pairBuilder = new HighResPairBuilder<NativeBitmapImage>(this);
            global::System.Collections.ObjectModel.ReadOnlyCollection<ZipArchiveEntry> entries = Images.imagesFile.Entries;
            loadedImages.contents = MapModule.OfSeq(SeqModule.Map(pairBuilder, SeqModule.Filter(new Images.HighResFilter(highRes), entries)));
        }
    }

    /// <summary>
    /// The entry's bitmap, made by the library's converter from the entry's name and a stream of
    /// its bytes.
    /// </summary>
    internal static NativeBitmapImage loadImage<NativeBitmapImage>(ImageLibrary<NativeBitmapImage> library, ZipArchiveEntry entry)
    {
        // The converter may read the stream lazily, so it gets a copy that stays open.
        global::System.IO.MemoryStream copy = new global::System.IO.MemoryStream();
        using (global::System.IO.Stream stream = entry.Open())
        {
            stream.CopyTo(copy);
        }
        // Rewinds the copy, since CopyTo leaves its position at the end and the converter would
        // otherwise read nothing.
        copy.Position = 0;
        return library.imageFormatConverter.Invoke(new global::System.Tuple<string, global::System.IO.Stream>(entry.Name, copy));
    }

    [Serializable]
    internal sealed class EmptyBytesFunc : FSharpFunc<global::Microsoft.FSharp.Core.Unit, byte[]>
    {
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal EmptyBytesFunc()
        {
        }

        public override byte[] Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
        {
            return global::System.Array.Empty<byte>();
        }

        internal static readonly EmptyBytesFunc Instance;

        static EmptyBytesFunc()
        {
            Instance = new EmptyBytesFunc();
        }
    }

    [Serializable]
    internal sealed class EntryNameEquals : FSharpFunc<ZipArchiveEntry, bool>
    {
        public string fileName;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal EntryNameEquals(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Matches on Name, not the full path, so a file of that name in any folder of the archive
        /// matches; the comparison is ordinal and case-sensitive.
        /// </summary>
        public override bool Invoke(ZipArchiveEntry o)
        {
            return string.Equals(o.Name, this.fileName);
        }
    }

    [Serializable]
    internal sealed partial class HighResPairBuilder<NativeBitmapImage> : FSharpFunc<ZipArchiveEntry, global::System.Tuple<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>>>
    {
        internal HighResPairBuilder(ImageLibrary<NativeBitmapImage> @this)
        {
            this.@this = @this;
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public ImageLibrary<NativeBitmapImage> @this;

        public override global::System.Tuple<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>> Invoke(ZipArchiveEntry o)
        {
            string highResName = string.Concat(global::System.IO.Path.GetFileNameWithoutExtension(o.Name), "@2x.png");
            global::System.Collections.ObjectModel.ReadOnlyCollection<ZipArchiveEntry> entries = Images.imagesFile.Entries;
            // TryFind returns the first matching entry or None, which F# represents as null, hence
            // the null test below.
            FSharpOption<ZipArchiveEntry> match = SeqModule.TryFind(new Images.EntryNameEquals(highResName), entries);
            // Without a "@2x" companion the normal entry stands in for both resolutions, so the
            // image still gets two bitmaps.
            ZipArchiveEntry highResEntry = match == null ? o : match.Value;
            // The converter runs once per resolution, even when both come from the same entry, and
            // each call gets its own stream copy.
            CrossPlatformUI.BitmapImage<NativeBitmapImage> image = new CrossPlatformUI.BitmapImage<NativeBitmapImage>(Images.loadImage<NativeBitmapImage>(this.@this, o), Images.loadImage<NativeBitmapImage>(this.@this, highResEntry));
            // Every "@2x" and ".png" is stripped: "pen.png" becomes "pen", and "a.png.b.png" would
            // become "a.b".
            return new global::System.Tuple<string, CrossPlatformUI.BitmapImage<NativeBitmapImage>>(o.Name.Replace("@2x", "").Replace(".png", ""), image);
        }
    }

    [Serializable]
    internal sealed class BoolToStringFunc : FSharpFunc<bool, string>
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> partialFunc;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal BoolToStringFunc(FSharpFunc<bool, string> partialFunc)
        {
            this.partialFunc = partialFunc;
        }

        public override string Invoke(bool value)
        {
            return this.partialFunc.Invoke(value);
        }
    }

    [Serializable]
    internal sealed class CurriedNameFunc : FSharpFunc<string, FSharpFunc<bool, string>>
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<bool, string>> curriedFunc;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal CurriedNameFunc(FSharpFunc<string, FSharpFunc<bool, string>> curriedFunc)
        {
            this.curriedFunc = curriedFunc;
        }

        /// <summary>
        /// Applies the name, then wraps the resulting bool function so the flag can be applied
        /// next.
        /// </summary>
        public override FSharpFunc<bool, string> Invoke(string name)
        {
            FSharpFunc<bool, string> partial = this.curriedFunc.Invoke(name);
            return new Images.BoolToStringFunc(partial);
        }
    }

    [Serializable]
    internal sealed class HighResFilter : FSharpFunc<ZipArchiveEntry, bool>
    {
        public bool highRes;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal HighResFilter(bool highRes)
        {
            this.highRes = highRes;
        }

        public override bool Invoke(ZipArchiveEntry o)
        {
            FSharpFunc<string, FSharpFunc<bool, string>> formatter = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<bool, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<bool, string>>, global::Microsoft.FSharp.Core.Unit, string, string, global::System.Tuple<string, bool>>("name: %s use: %b"));
            Images.CurriedNameFunc message = new Images.CurriedNameFunc(formatter);
            string name = o.Name;
            bool use;
            // The "use" value only feeds the trace message: it is true when the entry's "@2x.png"
            // status matches the highRes flag and the name ends in ".png".
            if (o.Name.Contains("@2x.png") == this.highRes)
            {
                use = o.Name.EndsWith(".png");
            }
            else
            {
                use = false;
            }
            // InvokeFast supplies name and flag in one call, producing for example "name: pen.png
            // use: true" at information level.
            global::System.Diagnostics.Trace.TraceInformation(FSharpFunc<string, bool>.InvokeFast<string>(message, name, use));
            if (o.Name.Contains("@2x.png"))
            {
                return false;
            }

            return o.Name.EndsWith(".png");
        }
    }
}

namespace App.Settings
{
    /// <summary>
    /// Both fields are set once by the static constructor, before either is first read.
    /// </summary>
    internal static class ImageResources
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly ZipArchive imagesArchive;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly string[] resourceNames;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int ResourceIndex;

        static ImageResources()
        {
            resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            // Wraps the manifest resource stream in a read-mode archive that this type never
            // disposes.
            imagesArchive = new ZipArchive(Assembly.GetExecutingAssembly().GetManifestResourceStream("EpicPenUI.images.zip"));
        }
    }
}

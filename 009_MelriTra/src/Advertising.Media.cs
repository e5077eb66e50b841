/*
 * Prepares an advertisement's two media files, builds the view-model media for them, and publishes
 * the advertisement to the view model when the user is not pro. CacheAndLoadMedia derives file
 * names from the media case and runs CacheMediaFile on both files in order. Only after that does
 * it produce either a video holding the file names or an image whose bytes LoadCachedImage reads
 * back from the "advertisingCache" folder. PublishAdvertisment pairs that media with the
 * translations whose codes match a ViewModel.Lang case. All work is expressed as F# async values
 * on the default async builder.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;

public static partial class Advertising
{
    private static FSharpAsyncBuilder AsyncBuilder => ExtraTopLevelOperators.DefaultAsyncBuilder;

    /// <summary>
    /// Opens the primary file, then the x2 file, from "advertisingCache" and returns an Image
    /// holding both byte arrays. The refs are read only when the async runs, so it sees the names
    /// the caller set beforehand.
    /// </summary>
    private static FSharpAsync<ViewModel.Advertising.Media> LoadCachedImage<HK>(Common.EPFileSystem<HK> fileSystem, FSharpRef<string> mediaFileName, FSharpRef<string> x2MediaFileName)
    {
        return AsyncBuilder.Bind(
            fileSystem.openBinaryFile.Invoke(new Tuple<FSharpOption<string>, string>(FSharpOption<string>.Some("advertisingCache"), mediaFileName.contents)),
            FSharpFunc<FSharpOption<Stream>, FSharpAsync<ViewModel.Advertising.Media>>.FromConverter(x1ImageByteStream =>
                AsyncBuilder.Bind(
                    fileSystem.openBinaryFile.Invoke(new Tuple<FSharpOption<string>, string>(FSharpOption<string>.Some("advertisingCache"), x2MediaFileName.contents)),
                    FSharpFunc<FSharpOption<Stream>, FSharpAsync<ViewModel.Advertising.Media>>.FromConverter(x2ImageByteStream =>
                    {
                        // The memory buffers are disposed after ToArray has copied their bytes, so
                        // the arrays stay valid.
                        using (MemoryStream x1sr = new MemoryStream())
                        using (MemoryStream x2sr = new MemoryStream())
                        {
                            x1ImageByteStream.Value.CopyTo(x1sr);
                            x2ImageByteStream.Value.CopyTo(x2sr);
                            ViewModel.Advertising.Media media = ViewModel.Advertising.Media.NewImage(x1sr.ToArray(), x2sr.ToArray());
                            return AsyncBuilder.Return(media);
                        }
                    }))));
    }

    /// <summary>
    /// Wrapped in Delay, so nothing is computed or cached until the returned async is started.
    /// </summary>
    internal static FSharpAsync<ViewModel.Advertising.Media> CacheAndLoadMedia<HK>(Common.EPFileSystem<HK> fileSystem, Advertisment chosenAdvertisment)
    {
        return AsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<ViewModel.Advertising.Media>>.FromConverter(_ =>
        {
            Guid mediaId;
            Guid x2MediaId;
            if (chosenAdvertisment.mediaField is Media.Video video)
            {
                mediaId = video.item1;
                x2MediaId = video.item2;
            }
            else
            {
                Media.Image image = (Media.Image)chosenAdvertisment.mediaField;
                mediaId = image.item1;
                x2MediaId = image.item2;
            }

            FSharpRef<string> mediaFileName = new FSharpRef<string>(null);
            FSharpRef<string> x2MediaFileName = new FSharpRef<string>(null);
            // For example, a video with ids A and B gives "A.mp4" and "B.mp4", and an image gives
            // "A.png" and "B.png".
            if (chosenAdvertisment.mediaField is Media.Video)
            {
                mediaFileName.contents = string.Format("{0}.mp4", mediaId.ToString());
                x2MediaFileName.contents = string.Format("{0}.mp4", x2MediaId.ToString());
            }
            else
            {
                mediaFileName.contents = string.Format("{0}.png", mediaId.ToString());
                x2MediaFileName.contents = string.Format("{0}.png", x2MediaId.ToString());
            }

            // The primary file comes first, then the x2 file, and each name is paired with the id
            // passed to CacheMediaFile.
            FSharpList<Tuple<string, Guid>> files = FSharpList<Tuple<string, Guid>>.Cons(
                new Tuple<string, Guid>(mediaFileName.contents, mediaId),
                FSharpList<Tuple<string, Guid>>.Cons(
                    new Tuple<string, Guid>(x2MediaFileName.contents, x2MediaId),
                    FSharpList<Tuple<string, Guid>>.Empty));

            // For runs CacheMediaFile for one file after the other, not in parallel.
            FSharpAsync<Unit> cacheFiles = AsyncBuilder.For(
                files,
                FSharpFunc<Tuple<string, Guid>, FSharpAsync<Unit>>.FromConverter(file => CacheMediaFile(fileSystem, file.Item1, file.Item2)));

            FSharpAsync<ViewModel.Advertising.Media> loadMedia = AsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<ViewModel.Advertising.Media>>.FromConverter(__ =>
            {
                // On the image path, RunSynchronously blocks the thread running this async until
                // both files have been read into memory.
                ViewModel.Advertising.Media media = chosenAdvertisment.mediaField is Media.Video
                    ? ViewModel.Advertising.Media.NewVideo(mediaFileName.contents, x2MediaFileName.contents)
                    : FSharpAsync.RunSynchronously(
                        AsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<ViewModel.Advertising.Media>>.FromConverter(___ => LoadCachedImage(fileSystem, mediaFileName, x2MediaFileName))),
                        null,
                        null);
                return AsyncBuilder.Return(media);
            }));

            // Combine finishes cacheFiles before it starts loadMedia, so the files are cached
            // before they are named or read.
            return AsyncBuilder.Combine(cacheFiles, loadMedia);
        }));
    }

    /// <summary>
    /// Compares the code with the ViewModel.Lang case names, ignoring case, so a code "Xy" would
    /// match a case named "xY". A code with no match yields None, which makes ListModule.Choose
    /// drop that translation.
    /// </summary>
    private static FSharpOption<Tuple<ViewModel.Lang, string>> TryParseLanguage(Tuple<string, string> entry)
    {
        string langCode = entry.Item1;
        string value = entry.Item2;
        FSharpOption<UnionCaseInfo> unionCase = ArrayModule.TryFind(
            FSharpFunc<UnionCaseInfo, bool>.FromConverter(typeInfo => string.Equals(typeInfo.Name.ToLowerInvariant(), langCode.ToLowerInvariant())),
            FSharpType.GetUnionCases(typeof(ViewModel.Lang), null));
        if (unionCase == null)
        {
            return null;
        }
        // MakeUnion is given no field values, so a matched case is built as a case without fields.
        ViewModel.Lang lang = (ViewModel.Lang)FSharpValue.MakeUnion(unionCase.Value, Array.Empty<object>(), null);
        return FSharpOption<Tuple<ViewModel.Lang, string>>.Some(new Tuple<ViewModel.Lang, string>(lang, value));
    }

    internal static FSharpAsync<Unit> PublishAdvertisment(ViewModel.AdvertisingViewModel viewModel, string version, bool testMode, BehaviorSubject<bool> isPro, Advertisment chosenAdvertisment, ViewModel.Advertising.Media media)
    {
        // Pro users get no advertisement, but the same empty async is returned either way.
        if (!isPro.Value)
        {
            FSharpList<Tuple<ViewModel.Lang, string>> languages = ListModule.Choose(
                FSharpFunc<Tuple<string, string>, FSharpOption<Tuple<ViewModel.Lang, string>>>.FromConverter(TryParseLanguage),
                chosenAdvertisment.translationsField);
            // The impression and click actions are built by advertisementAction from the same
            // version, test flag and advertisement.
            viewModel.Advertisment.OnNext(new ViewModel.Advertising.Advertisment(
                media,
                chosenAdvertisment.urlField,
                chosenAdvertisment.textField,
                languages,
                advertisementAction(version, testMode, "impression", chosenAdvertisment),
                advertisementAction(version, testMode, "click", chosenAdvertisment)));
        }
        return AsyncBuilder.Zero();
    }
}

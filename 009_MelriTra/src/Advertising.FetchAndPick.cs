/*
 * Defines the immutable advert record and the function objects that the advert loop composes. The
 * advert list is fetched into a shared FSharpRef and kept only while a shared Guid token stays
 * unchanged, and a language change renews that token and starts a new fetch. Reports of
 * impressions and clicks are started in the background with every exception swallowed. Picking an
 * advert takes the enabled adverts, turns their weights into running shares scaled to the total,
 * and takes the first share that holds a random pick. The chosen advert's media is then cached
 * through CacheMediaFile and handed on to be published.
 */
using System;
using System.IO;
using System.Net;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

/// <summary>
/// The advert record's fields and the closures of the advert loop that no other file holds:
/// fetching the advert list, reporting impressions and clicks, caching media, picking an advert
/// by weight. The advert server is not part of this program; every request to it that fails is
/// ignored, so the program runs on without adverts.
/// </summary>
public static partial class Advertising
{
    public sealed partial class Advertisment
    {
        /// <summary>
        /// All fields are readonly and set only by the constructor, so a record never changes once
        /// built; each property below just returns its field.
        /// </summary>
        internal readonly string idField;
        internal readonly string nameField;
        internal readonly bool enabledField;
        internal readonly double weightField;
        internal readonly FSharpOption<ViewModel.Lang> langField;
        internal readonly FSharpList<string> regionsField;
        /// <summary>
        /// The media value is a Video or an Image case, each holding two Guids: the normal-size
        /// file and the double-size one.
        /// </summary>
        internal readonly Media mediaField;
        internal readonly string urlField;
        internal readonly string textField;
        /// <summary>
        /// Each pair is a language code and a text; codes that match no Lang case are dropped when
        /// the advert is published.
        /// </summary>
        internal readonly FSharpList<Tuple<string, string>> translationsField;

        public Advertisment(string id, string name, bool enabled, double weight, FSharpOption<ViewModel.Lang> lang, FSharpList<string> regions, Media media, string url, string text, FSharpList<Tuple<string, string>> translations)
        {
            idField = id;
            nameField = name;
            enabledField = enabled;
            weightField = weight;
            langField = lang;
            regionsField = regions;
            mediaField = media;
            urlField = url;
            textField = text;
            translationsField = translations;
        }

        /// <summary>
        /// The index gives the property's position in the record's field order, 0 to 9, which F#
        /// reflection reads.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string id => idField;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string name => nameField;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool enabled => enabledField;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double weight => weightField;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<ViewModel.Lang> lang => langField;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpList<string> regions => regionsField;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public Media media => mediaField;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public string url => urlField;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public string text => textField;

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public FSharpList<Tuple<string, string>> translations => translationsField;
    }

    /// <summary>The advert server's address for one kind of request.</summary>
    internal static string advertServerUrl(string path)
    {
        // Each server path, such as "adverts" or "media/" plus a Guid, is appended to one base
        // address.
        return "https://adverts.vendor.example/" + path;
    }

    /// <summary>
    /// Reports to the advert server that an advert was shown ("impression") or clicked
    /// ("click"). The report runs in the background and a failed one is dropped.
    /// </summary>
    [Serializable]
    internal sealed class ReportAdvertAction : FSharpFunc<Unit, Unit>
    {
        public string version;
        public bool testMode;
        /// <summary>
        /// Becomes the server path of the report, so "click" gives a request to the click endpoint.
        /// </summary>
        public string funcName;
        public Advertisment advertisement;

        internal ReportAdvertAction(string version, bool testMode, string funcName, Advertisment advertisement)
        {
            this.version = version;
            this.testMode = testMode;
            this.funcName = funcName;
            this.advertisement = advertisement;
        }

        public override Unit Invoke(Unit unitVar)
        {
            // %b prints F# booleans in lower case, so testMode appears as "true" or "false" here.
            FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>>> format = ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>>>, Unit, string, string, Tuple<string, string, string, string, bool>>("%s?advertId=%s&advertName=%s&version=%s&testMode=%b"));
            // Arguments are applied in the format's order: with path "click", id "a1", name
            // "Spring", version "2.0" and testMode true, the query reads
            // ?advertId=a1&advertName=Spring&version=2.0&testMode=true after the click address.
            string url = new FormatFirstArgument(format).Invoke(advertServerUrl(funcName)).Invoke(advertisement.idField).Invoke(advertisement.nameField).Invoke(version).Invoke(testMode);
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            FSharpAsync<Unit> report = builder.Bind(WebExtensions.AsyncGetResponse(WebRequest.CreateHttp(url)), FSharpFunc<WebResponse, FSharpAsync<Unit>>.FromConverter(response =>
            {
                // Only completion of the request matters; the body is never read and the response
                // is released at once.
                response.Dispose();
                return AsyncPrimitives.MakeAsync<Unit>(new ReportDoneActivation());
            }));
            // TryWith turns any exception into an empty result, and Start runs the report without
            // waiting, so Invoke returns before the request finishes.
            FSharpAsync.Start(builder.TryWith(report, FSharpFunc<Exception, FSharpAsync<Unit>>.FromConverter(e => builder.Zero())), null);
            // F# represents the unit value as null.
            return null;
        }
    }

    /// <summary>
    /// Fetches the advert list for the current language. The result is kept only if no newer
    /// refresh started meanwhile (the debounce token is unchanged).
    /// </summary>
    [Serializable]
    internal sealed class ob : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public string version;
        public bool testMode;
        public BehaviorSubject<ViewModel.Lang> lang;
        public FSharpOption<int> daysLeftInTrial;
        public FSharpRef<AdvertismentList> advertismentList;
        public FSharpRef<Guid> updateAdvertmentListDebounceToken;

        internal ob(string version, bool testMode, BehaviorSubject<ViewModel.Lang> lang, FSharpOption<int> daysLeftInTrial, FSharpRef<AdvertismentList> advertismentList, FSharpRef<Guid> updateAdvertmentListDebounceToken)
        {
            this.version = version;
            this.testMode = testMode;
            this.lang = lang;
            this.daysLeftInTrial = daysLeftInTrial;
            this.advertismentList = advertismentList;
            this.updateAdvertmentListDebounceToken = updateAdvertmentListDebounceToken;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // The token is read before the request so it can be compared once the response is in.
            Guid token = updateAdvertmentListDebounceToken.contents;
            // None for daysLeftInTrial gives an empty value, as in "daysLeftInTrial=".
            // string.Format writes bools as "True" or "False", unlike the %b report format, and
            // takes the language current when the fetch is built.
            string url = string.Format("{0}?lang={1}&version={2}&testMode={3}&daysLeftInTrial={4}", advertServerUrl("adverts"), lang.Value, version, testMode, daysLeftInTrial == null ? "" : daysLeftInTrial.Value.ToString());
            HttpWebRequest request = WebRequest.CreateHttp(url);
            request.Accept = "*/*";
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return builder.Bind(WebExtensions.AsyncGetResponse(request), FSharpFunc<WebResponse, FSharpAsync<Unit>>.FromConverter(response =>
            {
                string json;
                // Disposing the reader also closes the response stream it wraps.
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    json = reader.ReadToEnd();
                }
                // Json.NET yields null for an empty body, which the check below treats as no list.
                AdvertismentList list = JsonConvert.DeserializeObject<AdvertismentList>(json, new Common.OptionConverter());
                // If a language change renewed the token while this request was running, the
                // result is stale and dropped. Example: fetch A reads token T1, a change sets T2
                // and starts fetch B, and when A answers last, T1 differs from T2, so B's list
                // stays.
                if (list != null && updateAdvertmentListDebounceToken.contents == token)
                {
                    // Writing the shared ref is the only output; there is no notification of the
                    // new list.
                    advertismentList.contents = list;
                }
                return builder.Zero();
            }));
        }
    }

    /// <summary>
    /// On every language change: a new debounce token, then a refresh of the advert list.
    /// </summary>
    [Serializable]
    internal sealed class oc : FSharpFunc<ViewModel.Lang, Unit>
    {
        public BehaviorSubject<ViewModel.Lang> lang;
        public string version;
        public bool testMode;
        public FSharpOption<int> daysLeftInTrial;
        public FSharpRef<AdvertismentList> advertismentList;
        public FSharpRef<Guid> updateAdvertmentListDebounceToken;

        internal oc(BehaviorSubject<ViewModel.Lang> lang, string version, bool testMode, FSharpOption<int> daysLeftInTrial, FSharpRef<AdvertismentList> advertismentList, FSharpRef<Guid> updateAdvertmentListDebounceToken)
        {
            this.lang = lang;
            this.version = version;
            this.testMode = testMode;
            this.daysLeftInTrial = daysLeftInTrial;
            this.advertismentList = advertismentList;
            this.updateAdvertmentListDebounceToken = updateAdvertmentListDebounceToken;
        }

        public override Unit Invoke(ViewModel.Lang newLang)
        {
            // Renewing the token first makes any fetch still running discard its result.
            updateAdvertmentListDebounceToken.contents = Guid.NewGuid();
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            FSharpAsync<Unit> update = updateAdvertismentList(version, testMode, lang, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken, null);
            // Failures of the fetch, such as a network error or bad JSON, are swallowed here, so
            // the previous list stays in place.
            FSharpAsync.Start(builder.TryWith(update, FSharpFunc<Exception, FSharpAsync<Unit>>.FromConverter(e => builder.Zero())), null);
            return null;
        }
    }

    /// <summary>Only enabled adverts are weighed and shown.</summary>
    [Serializable]
    internal sealed class IsEnabledForTotal : FSharpFunc<Advertisment, bool>
    {
        /// <summary>
        /// The filter keeps no state, so one shared instance serves every call.
        /// </summary>
        internal static readonly IsEnabledForTotal Instance = new IsEnabledForTotal();

        public override bool Invoke(Advertisment advertisment)
        {
            return advertisment.enabledField;
        }
    }

    /// <summary>
    /// Same test as IsEnabledForTotal, kept as a separate instance for the pass that builds the
    /// shares.
    /// </summary>
    [Serializable]
    internal sealed class IsEnabledForShares : FSharpFunc<Advertisment, bool>
    {
        internal static readonly IsEnabledForShares Instance = new IsEnabledForShares();

        public override bool Invoke(Advertisment advertisment)
        {
            return advertisment.enabledField;
        }
    }

    /// <summary>Running total of the weights: each advert gets the end of its share.</summary>
    [Serializable]
    internal sealed class AccumulateShareEnd : OptimizedClosures.FSharpFunc<double, Advertisment, Tuple<Tuple<double, Advertisment>, double>>
    {
        internal static readonly AccumulateShareEnd Instance = new AccumulateShareEnd();

        /// <summary>
        /// Shaped for a fold that carries state: the first item is the output element, the second
        /// the running sum passed on to the next advert.
        /// </summary>
        public override Tuple<Tuple<double, Advertisment>, double> Invoke(double sum, Advertisment advertisment)
        {
            // Example: weights 2, 1 and 1 give share ends 2, 3 and 4, so each advert owns the span
            // between the previous end and its own.
            double end = sum + advertisment.weightField;
            return new Tuple<Tuple<double, Advertisment>, double>(new Tuple<double, Advertisment>(end, advertisment), end);
        }
    }

    /// <summary>Scales a share's end to the 0..1 range of the total weight.</summary>
    [Serializable]
    internal sealed class ScaleShareEnd : FSharpFunc<Tuple<double, Advertisment>, Tuple<double, Advertisment>>
    {
        public double total;

        internal ScaleShareEnd(double total)
        {
            this.total = total;
        }

        public override Tuple<double, Advertisment> Invoke(Tuple<double, Advertisment> share)
        {
            // With a total of 4, the ends 2, 3 and 4 become 0.5, 0.75 and 1.0.
            return new Tuple<double, Advertisment>(share.Item1 / total, share.Item2);
        }
    }

    /// <summary>The advert whose share the random pick falls in.</summary>
    [Serializable]
    internal sealed class ShareHoldsPick : FSharpFunc<Tuple<double, Advertisment>, bool>
    {
        public double pick;

        internal ShareHoldsPick(double pick)
        {
            this.pick = pick;
        }

        public override bool Invoke(Tuple<double, Advertisment> share)
        {
            // The comparison is strict, so a pick equal to an end goes to the next advert. With
            // ends 0.5, 0.75 and 1.0, a pick of 0.5 fails the first share and holds the second.
            return pick < share.Item1;
        }
    }

    /// <summary>
    /// Wraps the chosen advert and file system so the media loading runs only when this function is
    /// invoked.
    /// </summary>
    [Serializable]
    internal sealed class LoadChosenMedia<HK> : FSharpFunc<Unit, FSharpAsync<ViewModel.Advertising.Media>>
    {
        public Common.EPFileSystem<HK> fileSystem;
        public Advertisment chosenAdvertisment;

        internal LoadChosenMedia(Common.EPFileSystem<HK> fileSystem, Advertisment chosenAdvertisment)
        {
            this.fileSystem = fileSystem;
            this.chosenAdvertisment = chosenAdvertisment;
        }

        public override FSharpAsync<ViewModel.Advertising.Media> Invoke(Unit unitVar)
        {
            // CacheAndLoadMedia is itself delayed, so the files are cached and read only once the
            // returned async is started.
            return CacheAndLoadMedia<HK>(fileSystem, chosenAdvertisment);
        }
    }

    /// <summary>
    /// Takes the loaded media and publishes it together with the chosen advert; nothing reaches the
    /// view model when isPro is true.
    /// </summary>
    [Serializable]
    internal sealed class pn : FSharpFunc<ViewModel.Advertising.Media, FSharpAsync<Unit>>
    {
        public ViewModel.AdvertisingViewModel viewModel;
        public string version;
        public bool testMode;
        public BehaviorSubject<bool> isPro;
        public Advertisment chosenAdvertisment;

        internal pn(ViewModel.AdvertisingViewModel viewModel, string version, bool testMode, BehaviorSubject<bool> isPro, Advertisment chosenAdvertisment)
        {
            this.viewModel = viewModel;
            this.version = version;
            this.testMode = testMode;
            this.isPro = isPro;
            this.chosenAdvertisment = chosenAdvertisment;
        }

        public override FSharpAsync<Unit> Invoke(ViewModel.Advertising.Media media)
        {
            return PublishAdvertisment(viewModel, version, testMode, isPro, chosenAdvertisment, media);
        }
    }

    /// <summary>
    /// Makes sure one media file is in the advert cache, downloading it from the advert server
    /// when it is not there yet.
    /// </summary>
    private static FSharpAsync<Unit> CacheMediaFile<HK>(Common.EPFileSystem<HK> fileSystem, string fileName, Guid mediaId)
    {
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        // The lookup and the save both use the "advertisingCache" folder and the same file name,
        // so a file saved once is found by the next call.
        return builder.Bind(fileSystem.openBinaryFile.Invoke(new Tuple<FSharpOption<string>, string>(FSharpOption<string>.Some("advertisingCache"), fileName)), FSharpFunc<FSharpOption<Stream>, FSharpAsync<Unit>>.FromConverter(cached =>
        {
            if (cached != null)
            {
                // Only presence counts; the cached bytes are not read, and the stream is disposed
                // to release the file.
                cached.Value.Dispose();
                return builder.Zero();
            }
            // The Guid is written in its hyphenated form after "media/". A failed download is not
            // caught here and fails the returned async.
            return builder.Bind(WebExtensions.AsyncGetResponse(WebRequest.CreateHttp(advertServerUrl("media/" + mediaId))), FSharpFunc<WebResponse, FSharpAsync<Unit>>.FromConverter(response =>
            {
                byte[] bytes;
                // The whole body is buffered in memory before saving, so the save receives one
                // complete byte array.
                using (MemoryStream memory = new MemoryStream())
                using (Stream stream = response.GetResponseStream())
                {
                    stream.CopyTo(memory);
                    bytes = memory.ToArray();
                }
                // The async result of the save becomes the result of this branch.
                return fileSystem.saveBinaryFile.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(FSharpOption<string>.Some("advertisingCache"), fileName, bytes));
            }));
        }));
    }
}

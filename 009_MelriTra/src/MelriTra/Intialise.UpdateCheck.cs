/*
 * Checks a remote update server at startup and acts on its answer, through a chain of F# async
 * closures. RequestUpdate picks a channel path from the OS and release channel, sends the running
 * version in a header and binds the reply to ReadUpdateResponse, which reads the body and binds it
 * to ParseUpdateResponse. ParseUpdateResponse deserializes the JSON, writes the website, latest
 * version and download URL into FSharpRef cells that the later steps read, and may shut the app
 * down over the beta build list. It then delays CheckRoadblock, which may shut down over a
 * roadblock and in turn delays ShowUpdateScreenIfOutdated, which compares versions and posts an
 * update notice. Each closure carries the same captured state and builder and passes them on
 * unchanged.
 */
using System;
using System.Net;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

namespace MelriTra
{
    public static partial class Intialise
    {
        internal sealed partial class ShowUpdateScreenIfOutdated<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Runs last in the chain, when the async built by CheckRoadblock reaches it, so
            /// latestVersion and latestVersionDownload already hold the values ParseUpdateResponse
            /// wrote.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpFunc<int[], FSharpFunc<int[], FSharpFunc<int, bool>>> compareVersions = IsNewerVersion.Instance;
                int[] latestVersionArray = versionToArray.Invoke(latestVersion.Value);
                // The curried comparer gets the latest version array first, the running version
                // array second and 0 third; its bool result is taken as "outdated".
                bool isOutdated = FSharpFunc<int[], int[]>.InvokeFast<int, bool>(compareVersions, latestVersionArray, versionToArray.Invoke(pars.appVersion), 0);

                // Both conditions must hold to show the screen on its own. pars.testMode alone also
                // shows it, even when checks are off or the version is current.
                bool shouldAutoUpdate = isOutdated && settingsViewModel.checkForUpdates.Value;

                if (shouldAutoUpdate || pars.testMode)
                {
                    // The link gets the running version appended as a query parameter. For
                    // example, a download value "D?x=1" and appVersion "2.0.1" give
                    // "D?x=1&clientVersion=2.0.1", so the stored download value is expected to
                    // carry a query already.
                    var message = new ViewModel.UpdateScreenInfo(
                        pars.appVersion,
                        latestVersion.Value,
                        string.Format("{0}&clientVersion={1}", latestVersionDownload.Value, pars.appVersion));

                    toolbarViewModel.ShowUpdateScreen.OnNext(message);
                }

                // Zero completes with unit; the screen is only requested through the observable,
                // not awaited.
                return builder.Zero();
            }
        }

        /// <summary>
        /// Stops the app with the server's message and page when a roadblock is present. It then
        /// still goes on to the update-screen step, because nothing returns early after shutdown.
        /// </summary>
        internal sealed class CheckRoadblock<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Same captured state as ParseUpdateResponse minus mainWebsite, plus the parsed
            /// response and the shutdown function, so the next step can be built from these fields
            /// alone.
            /// </summary>
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public FSharpRef<string> latestVersion;
            public FSharpRef<string> latestVersionDownload;
            public FSharpFunc<string, int[]> versionToArray;
            public FSharpAsyncBuilder builder;
            public Common.UpdateReponse updateResponse;
            public FSharpFunc<Tuple<string, string>, Unit> shutdown;

            internal CheckRoadblock(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder builder, Common.UpdateReponse updateResponse, FSharpFunc<Tuple<string, string>, Unit> shutdown)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = builder;
                this.updateResponse = updateResponse;
                this.shutdown = shutdown;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpOption<Common.AxiomResponse> roadblock = updateResponse.axiom;
                if (roadblock != null)
                {
                    // F# represents None as null, so a non-null option means the response carried
                    // a roadblock; its message and page go to the shutdown function as a pair.
                    shutdown.Invoke(Tuple.Create(roadblock.Value.mess, roadblock.Value.url));
                }
                FSharpAsync<Unit> roadblockCheck = builder.Zero();

                // Delay defers building ShowUpdateScreenIfOutdated's work until the combined async
                // runs, not while this Invoke executes.
                FSharpAsync<Unit> showUpdateScreen = builder.Delay(new ShowUpdateScreenIfOutdated<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, latestVersion, latestVersionDownload, versionToArray, builder));

                // Combine runs the empty roadblockCheck first, then the update-screen step, so the
                // shutdown above has already happened before the version comparison.
                return builder.Combine(roadblockCheck, showUpdateScreen);
            }
        }

        /// <summary>
        /// Third link in the chain: turns the response body text into state and runs the beta build
        /// check before handing on to CheckRoadblock.
        /// </summary>
        internal sealed class ParseUpdateResponse<Key, NativeBitmapImage> : FSharpFunc<string, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public FSharpRef<string> mainWebsite;
            public FSharpRef<string> latestVersion;
            public FSharpRef<string> latestVersionDownload;
            public FSharpFunc<string, int[]> versionToArray;
            public FSharpAsyncBuilder builder;

            internal ParseUpdateResponse(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> mainWebsite, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.mainWebsite = mainWebsite;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(string responseText)
            {
                // OptionConverter lets the JSON map onto the FSharpOption fields that the null
                // tests here and in CheckRoadblock read.
                Common.UpdateReponse updateResponse = JsonConvert.DeserializeObject<Common.UpdateReponse>(responseText, new Common.OptionConverter());

                // These refs are shared with CheckRoadblock and ShowUpdateScreenIfOutdated. They must
                // be written before those steps run, because those steps read them.
                mainWebsite.Value = updateResponse.website;
                latestVersion.Value = updateResponse.currentVersion;
                // The pro or regular download URL is chosen once, from isPro at the moment of
                // parsing, and later steps only see that choice.
                latestVersionDownload.Value = toolbarViewModel.isPro.Value ? updateResponse.proDownloadUrl : updateResponse.downloadUrl;

                // A single shutdown function is created per response and reused by the roadblock
                // check, so both checks end the app the same way.
                FSharpFunc<Tuple<string, string>, Unit> shutdown = new ShutdownWithNotice<Key, NativeBitmapImage>(pars, toolbarViewModel);

                // Only when the server sends a beta list is the running version pars.appVersion matched
                // against it. If there is no list, the check is skipped. If the list is empty,
                // TryFind returns None, so every build is shut down.
                FSharpOption<string[]> betaHashes = updateResponse.validBuilds;
                if (betaHashes != null)
                {
                    // Runs the predicate built from the running version over the server's list; a
                    // null result means no element matched.
                    FSharpOption<string> match = SeqModule.TryFind(new lt(pars.appVersion), betaHashes.Value);
                    if (match == null)
                    {
                        shutdown.Invoke(Tuple.Create(
                            "The beta period for this build of MelriTra has expired. Please update at https://www.vendor.example/update",
                            "https://www.vendor.example/update"));
                    }
                }
                // As in CheckRoadblock, the check's own async is empty; any shutdown has already
                // run synchronously, and the next step is combined after it.
                FSharpAsync<Unit> timeBombCheck = builder.Zero();

                FSharpAsync<Unit> roadblockCheck = builder.Delay(new CheckRoadblock<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, latestVersion, latestVersionDownload, versionToArray, builder, updateResponse, shutdown));

                return builder.Combine(timeBombCheck, roadblockCheck);
            }
        }

        /// <summary>
        /// Second link in the chain: takes the web response and turns it into body text for
        /// ParseUpdateResponse.
        /// </summary>
        internal sealed class ReadUpdateResponse<Key, NativeBitmapImage> : FSharpFunc<WebResponse, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public FSharpRef<string> mainWebsite;
            public FSharpRef<string> latestVersion;
            public FSharpRef<string> latestVersionDownload;
            public FSharpFunc<string, int[]> versionToArray;
            public FSharpAsyncBuilder builder;

            internal ReadUpdateResponse(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> mainWebsite, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.mainWebsite = mainWebsite;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(WebResponse response)
            {
                // Reading the body uses the default async builder, separate from the captured
                // builder that sequences the rest of the chain.
                FSharpAsyncBuilder defaultBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                FSharpAsync<string> readBody = defaultBuilder.Delay(new ReadResponseText(response, defaultBuilder));

                // Bind waits for the body string and passes it to ParseUpdateResponse's Invoke.
                return builder.Bind(readBody, new ParseUpdateResponse<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, mainWebsite, latestVersion, latestVersionDownload, versionToArray, builder));
            }
        }

        /// <summary>
        /// First link in the chain: builds and sends the update request; nothing goes over the
        /// network until the returned async is run.
        /// </summary>
        internal sealed class RequestUpdate<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public FSharpRef<string> mainWebsite;
            public FSharpRef<string> latestVersion;
            public FSharpRef<string> latestVersionDownload;
            public FSharpFunc<string, int[]> versionToArray;
            public FSharpAsyncBuilder builder;

            internal RequestUpdate(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> mainWebsite, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.mainWebsite = mainWebsite;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                string channel;
                // Any channel other than Stable counts as beta. Mac gives "mac/beta" or "mac";
                // other systems give "beta" or an empty string, so a stable non-Mac request goes
                // to the base path with a trailing slash.
                if (pars.OSType.Tag == ViewModel.OSType.Tags.Mac)
                {
                    channel = pars.releaseChannel != EpicPenCommonUtils.ReleaseChannel.Stable ? "mac/beta" : "mac";
                }
                else
                {
                    channel = pars.releaseChannel != EpicPenCommonUtils.ReleaseChannel.Stable ? "beta" : "";
                }

                string url = string.Format("https://updates.vendor.example/{0}", channel);

                // These ServicePointManager settings are process-wide statics: every later request
                // in the process is held to TLS 1.2, not just this one. They are set before the
                // request is created.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest req = WebRequest.CreateHttp(url);

                req.Accept = "*/*";

                // The server receives the running version pars.appVersion under one of two header names,
                // chosen by pars.axiom.
                req.Headers.Add(pars.axiom ? "x-melritra-version" : "x-melritra--version", pars.appVersion);

                // AsyncGetResponse only describes the call; the request is sent when the chain's
                // async is run, and Bind then hands the response to ReadUpdateResponse.
                FSharpAsync<WebResponse> getResponse = WebExtensions.AsyncGetResponse(req);

                return builder.Bind(getResponse, new ReadUpdateResponse<Key, NativeBitmapImage>(pars, toolbarViewModel, settingsViewModel, mainWebsite, latestVersion, latestVersionDownload, versionToArray, builder));
            }
        }
    }
}

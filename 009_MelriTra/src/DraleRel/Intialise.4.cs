/*
 * Checks a remote update service and waits a day after each check. PollForUpdates runs one
 * CheckForUpdates, discards any exception it raises, then delays 24 hours. CheckForUpdates builds
 * a channel URL from platform and debug mode, fetches and deserializes the JSON reply, and writes
 * the results into the three shared FSharpRef cells. It may then show a beta-expiry notice before
 * passing the reply to ApplyUpdateResponse.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using CrossPlatformUI;

namespace DraleRel
{
    public static partial class Intialise
    {
        //do not let a failed check stop the daily polling
        internal static async Task PollForUpdates<Key>(
            IntialiseEpicPenParams<Key> pars,
            ViewModel.ToolsViewModel toolbarViewModel,
            ViewModel.SettingsViewModel<Key> settingsViewModel,
            FSharpRef<string> mainWebsite,
            FSharpRef<string> latestVersion,
            FSharpRef<string> latestVersionDownload)
        {
            try
            {
                await CheckForUpdates(pars, toolbarViewModel, settingsViewModel, mainWebsite, latestVersion, latestVersionDownload);
            }
            catch (Exception)
            {
            }

            // The delay runs after success and failure alike, so the returned task finishes only
            // about 24 hours after the check.
            await Task.Delay(TimeSpan.FromHours(24.0));
        }

        private static async Task CheckForUpdates<Key>(
            IntialiseEpicPenParams<Key> pars,
            ViewModel.ToolsViewModel toolbarViewModel,
            ViewModel.SettingsViewModel<Key> settingsViewModel,
            FSharpRef<string> mainWebsite,
            FSharpRef<string> latestVersion,
            FSharpRef<string> latestVersionDownload)
        {
            string channel;
            // Mac in debug mode gives "mac/beta". Non-Mac release builds give an empty channel, so
            // the URL ends at the bare root path.
            if (pars.platform.Tag == RuntimePlatform.Tags.Mac)
            {
                channel = pars.debugMode ? "mac/beta" : "mac";
            }
            else
            {
                channel = pars.debugMode ? "beta" : "";
            }

            var url = string.Format("https://updates.drawing-app.example/{0}", channel);

            // These ServicePointManager settings are process-wide and force TLS 1.2 for every
            // later request, not just this one.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var request = WebRequest.CreateHttp(url);
            request.Accept = "*/*";
            request.Headers.Add(pars.isMicrosoft ? "x-epicpen-version" : "x-epicpen--version", pars.version);

            // A failing HTTP status throws here, and the exception reaches PollForUpdates' catch.
            var response = await request.GetResponseAsync();

            string json;
            using (var stream = new StreamReader(response.GetResponseStream()))
            {
                json = stream.ReadToEnd();
            }

            var update = JsonConvert.DeserializeObject<Common.UpdateReponse>(json, new Common.OptionConverter());
            mainWebsite.Value = update.mainWebsite;
            latestVersion.Value = update.latestVersion;
            // The pro or free link is picked from isPro as it stands at check time.
            latestVersionDownload.Value = toolbarViewModel.isPro.Value ? update.proVersionDownload : update.freeVersionDownload;

            var betaPeriodExpiryIDs = update.betaPeriodExpiryIDs;
            // No notice is shown when the list is absent. It is shown only when a list exists and
            // does not contain this build's version.
            if (betaPeriodExpiryIDs != null && !betaPeriodExpiryIDs.Value.Any(id => id == pars.version))
            {
                NotifyNewUpdates(pars, toolbarViewModel, "The beta period for this build of Epic Pen has expired. Please update at https://drawing-app.example/update", "https://drawing-app.example/update");
            }

            await ApplyUpdateResponse(pars, toolbarViewModel, settingsViewModel, latestVersion, latestVersionDownload, update);
        }
    }
}

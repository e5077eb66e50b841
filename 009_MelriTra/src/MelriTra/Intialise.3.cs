/*
 * Sends an encrypted crash report by HTTP POST and shows the user a localized message containing
 * the report number the server returns. It also runs F# async computations as awaitable tasks, and
 * on any exception hands it to uj with the same parameters and language.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

namespace MelriTra
{
    public static partial class Intialise
    {
        internal static async Task SendCrashReport<Key, NativeBitmapImage>(IntialiseMelriTraParams<Key, NativeBitmapImage> pars, ViewModel.Lang lang, CrashReportInfo crashDumStr)
        {
            HttpWebRequest request = WebRequest.CreateHttp("https://licensing.pentool.example/reporterror");
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";

            try
            {
                // The crash info is serialized, encrypted with the crash report key, then wrapped
                // with the number 3 in a CrashReport that is serialized again as the body.
                string json = JsonConvert.SerializeObject(
                    new CrashReport(
                        Encrypt.symetricEncrypt(Encrypt.crashReportKey, JsonConvert.SerializeObject(crashDumStr)),
                        3));

                using (Stream stream = request.GetRequestStream())
                using (var writer = new StreamWriter(stream))
                {
                    await writer.WriteAsync(json);
                }
            }
            catch (Exception e)
            {
                // A failure while building or writing the body is only logged, and the method
                // still goes on to await a response.
                Overlay.log(e.ToString());
            }

            var response = (HttpWebResponse)await request.GetResponseAsync();

            // Any status other than 200 throws before the body is read; errors from
            // GetResponseAsync also propagate to the caller.
            if (response.StatusCode != HttpStatusCode.OK) throw new Exception("Bad Status Code");

            using (Stream responseStream = response.GetResponseStream())
            using (var reader = new StreamReader(responseStream))
            {
                // The whole response body is taken as the report number and replaces the
                // placeholder in the localized text.
                string crashReportNunber = reader.ReadToEnd();

                string message = UIStrings.getString(lang, UIStrings.Strings.crash_yourreportwassent)
                    .Replace("[[crash_report_number]]", crashReportNunber);

                // The message, the localized thank-you text and false go to pars.wk as one tuple,
                // and the async it returns is awaited.
                await RunAsync(pars.wk.Invoke(Tuple.Create(message, UIStrings.getString(lang, UIStrings.Strings.crash_thankyou), false)));
            }
        }

        internal static async Task RunWithCrashReport<Key, NativeBitmapImage>(IntialiseMelriTraParams<Key, NativeBitmapImage> pars, ViewModel.Lang lang, FSharpAsync<Unit> computation)
        {
            try
            {
                await RunAsync(computation);
            }
            catch (Exception exn)
            {
                await RunAsync(uj(pars, lang, exn));
            }
        }

        internal static void EmptyCache<Key, NativeBitmapImage>(IntialiseMelriTraParams<Key, NativeBitmapImage> pars)
        {
            pars.xn.Invoke(null);
        }

        private static Task RunAsync(FSharpAsync<Unit> computation)
        {
            // Passing null for the options and cancellation token starts the computation with the
            // defaults.
            return FSharpAsync.StartAsTask(computation, null, null);
        }
    }
}

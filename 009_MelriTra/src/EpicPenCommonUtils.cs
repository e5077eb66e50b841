using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Core;

namespace EpicPenCommonUtils
{
    /// <summary>
    /// The product a build is for; read from the build information by name.
    /// </summary>
    public enum Product
    {
        EpicPen,
        Tokyo,
        Lite
    }

    public enum ReleaseChannel
    {
        Stable,
        Preview,
        Dev
    }

    /// <summary>
    /// The kind of an event handed to the telemetry logger.
    /// </summary>
    public enum TelemetryEventType
    {
        Trace,
        Exception
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Utils
    {
        private static readonly Subject<string> traceLines = new Subject<string>();

        /// <summary>
        /// Every line given to trace, for the crash report's trace log.
        /// </summary>
        public static IObservable<string> traced => traceLines;

        /// <summary>
        /// Writes the value to the debug trace and hands it on to traced.
        /// </summary>
        public static void trace<T>(T value)
        {
            string line = value == null ? "" : value.ToString();
            System.Diagnostics.Trace.WriteLine(line);
            traceLines.OnNext(line);
        }

        /// <summary>
        /// Subscribes the handler so that an exception thrown by it, or an error ending the
        /// observable, is traced instead of ending the subscription or escaping onto the thread
        /// that pushed the value: the next value still reaches the handler.
        /// </summary>
        public static IDisposable robustSubscribe<T>(FSharpFunc<T, Unit> handler, IObservable<T> observable)
        {
            return observable.Subscribe(
                value =>
                {
                    try
                    {
                        handler.Invoke(value);
                    }
                    catch (Exception ex)
                    {
                        trace("robustSubscribe: " + ex);
                    }
                },
                ex => trace("robustSubscribe: observable failed: " + ex));
        }

        /// <summary>
        /// The values, delivered on the thread that calls this (through its synchronization
        /// context, such as the UI thread's). Without a context the values stay where they are.
        /// </summary>
        public static IObservable<T> mapOnThread<T>(IObservable<T> observable)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            return context == null ? observable : observable.ObserveOn(context);
        }

        /// <summary>
        /// robustSubscribe, with the handler run on the thread that calls this.
        /// </summary>
        public static IDisposable subscribeOnThread<T>(FSharpFunc<T, Unit> handler, IObservable<T> observable)
        {
            return robustSubscribe(handler, mapOnThread(observable));
        }

        /// <summary>
        /// The web pages the program opens in the browser, and the referrer tags that tell which
        /// part of the program a visit came from.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Module)]
        public static class URLs
        {
            public static string MelriTraTrialPage => "https://product.example/trial";

            [CompilationMapping(SourceConstructFlags.Module)]
            public static class Refs
            {
                public static string MarketingPopupFreeTrial => "epicpen_client_marketing_popup_free_trial";
            }

            /// <summary>
            /// The URL with ref=refTag added to its query ("?" or "&amp;" as the URL needs).
            /// </summary>
            public static string AddRefToURL(string refTag, string url)
            {
                return url + (url.Contains("?") ? "&" : "?") + "ref=" + Uri.EscapeDataString(refTag);
            }
        }
    }
}

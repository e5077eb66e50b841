using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static MelriTra.InkWindow;
using Stroke = MelriTra.InkCanvas.Stroke;

namespace MelriTra.Tests
{
    /// <summary>
    /// The stand-in for every server the program talks to, reached through the program's own
    /// webProxy setting: it listens on 127.0.0.1 and refuses every request with 403, noting
    /// which host each request was for.
    /// </summary>
    internal sealed class RefusingProxy : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> requests = new List<string>();
        private volatile bool stopped;

        public RefusingProxy()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public string[] Requests
        {
            get { lock (requests) { return requests.ToArray(); } }
        }

        private void Serve()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                using (client)
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        string requestLine = new StreamReader(stream, Encoding.ASCII).ReadLine();
                        lock (requests) { requests.Add(requestLine ?? ""); }
                        byte[] refusal = Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        stream.Write(refusal, 0, refusal.Length);
                    }
                    catch (Exception) { }
                }
            }
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
        }
    }

    /// <summary>An ink window standing in for the platform's: its strokes are a list.</summary>
    internal sealed class TestWindow
    {
        public readonly List<Stroke> Strokes = new List<Stroke>();
        public LoadInkWindowParams<string, object> Params;

        /// <summary>A stroke drawn by the user, reported to the core as the window does.</summary>
        public void Draw(Stroke stroke)
        {
            Strokes.Add(stroke);
            Params.addNewUndoState.Invoke(UndoState.NewStroke(Strokes.ToArray()));
        }

        /// <summary>
        /// Its canvas has loaded: as the platform's, it is given the loaded strokes and reports
        /// them replaced.
        /// </summary>
        public void Load() => Params.addNewUndoState.Invoke(UndoState.NewStroke(Strokes.ToArray()));
    }

    /// <summary>
    /// Starts the program's core the way the host does, with test callbacks: the settings in a
    /// temporary folder, one screen unless set, no real UI, and the refusing proxy as web proxy.
    /// </summary>
    internal sealed class CoreHost
    {
        public ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<string, object> UI;
        public readonly List<TestWindow> Windows = new List<TestWindow>();
        public int ExitCalls;
        /// <summary>The host's run-at-login entry, as the registry's Run value would hold it.</summary>
        public bool RunAtLogin;
        /// <summary>The number of screens, the first of them the primary.</summary>
        public int Screens = 1;

        public CoreHost(string folder, int proxyPort)
        {
            Common.EPFileSystem<string> fileSystem = Common.createFileSystem<string>(new Common.OpenFileParams<string>(
                FSharpFunc<object, string>.FromConverter(o => o.ToString()),
                FSharpFunc<object, string>.FromConverter(o => o.ToString()),
                FSharpFunc<object, string>.FromConverter(o => o.ToString()),
                folder,
                FSharpFunc<Unit, Settings.EPSettings<string>>.FromConverter(_ => DefaultSettings())));
            Params = new Intialise.IntialiseEpicPenParams<string, object>(
                Product.EpicPen, "1.0.0.0", "test", ReleaseChannel.Stable, true, false, false, DateTimeOffset.UtcNow, false,
                fileSystem, DefaultSettings(), ViewModel.OSType.Windows, "test",
                FSharpFunc<Unit, FSharpList<ScreenInfo>>.FromConverter(_ => ListModule.OfSeq(Enumerable.Range(0, Screens).Select(i => new ScreenInfo("screen", i == 0, "screen", new Rect(1920 * i, 0, 1920, 1080), 1.0)))),
                FSharpFunc<Tuple<string, string>, FSharpAsync<bool>>.FromConverter(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Return(false)),
                FSharpFunc<Tuple<string, string, bool>, FSharpAsync<Unit>>.FromConverter(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Zero()),
                "test-install", false, new Subject<Unit>(),
                FSharpFunc<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool, ViewModel.SettingsViewModel<string>, ViewModel.ToolsViewModel>, FSharpAsync<FSharpResult<byte[], string>>>.FromConverter(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpResult<byte[], string>.NewError("no screen"))),
                FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<string, FSharpList<string>, bool>>, Unit>>.FromConverter(_ => FSharpFunc<BehaviorSubject<Tuple<string, FSharpList<string>, bool>>, Unit>.FromConverter(__ => null)),
                FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit>.FromConverter(_ => null),
                FSharpFunc<LoadInkWindowParams<string, object>, InkWindowInfo>.FromConverter(LoadWindow),
                FSharpFunc<Unit, FSharpOption<string>>.FromConverter(_ => null),
                FSharpFunc<ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<string, object>, BehaviorSubject<double>>.FromConverter(ui =>
                {
                    UI = ui;
                    return new BehaviorSubject<double>(ui.initialToolbarUIScaleHint);
                }),
                folder, "machine", FSharpFunc<Unit, FSharpOption<string>>.FromConverter(_ => FSharpOption<string>.Some("test")),
                FSharpOption<Tuple<string, int>>.Some(new Tuple<string, int>("127.0.0.1", proxyPort)),
                "None", FSharpFunc<Intialise.CommonKeys, string>.FromConverter(k => k.ToString()),
                FSharpFunc<Unit, Tuple<int, int>>.FromConverter(_ => new Tuple<int, int>(1920, 1080)),
                false, new Subject<Unit>(),
                FSharpFunc<string, Unit>.FromConverter(_ => null), FSharpFunc<string, Unit>.FromConverter(_ => null),
                null, null, FSharpFunc<CrossPlatformUI.Content<string, object>, Unit>.FromConverter(_ => null), null, null,
                false, new Subject<Unit>(), FSharpFunc<Unit, bool>.FromConverter(_ => RunAtLogin),
                FSharpFunc<Unit, Unit>.FromConverter(_ => { ExitCalls++; return null; }),
                FSharpFunc<bool, Unit>.FromConverter(on => { RunAtLogin = on; return null; }), null, FSharpFunc<byte[], Unit>.FromConverter(_ => null),
                FSharpFunc<Unit, bool>.FromConverter(_ => true), FSharpFunc<Unit, Unit>.FromConverter(_ => null),
                null, null, new Subject<Unit>(), new Subject<Tuple<double, double, string>>(), new BehaviorSubject<bool>(false));
        }

        public readonly Intialise.IntialiseEpicPenParams<string, object> Params;

        public ViewModel.ToolsViewModel Tools => UI.toolsViewModel;

        public ViewModel.SettingsViewModel<string> SettingsModel => UI.settingsViewModel;

        public CoreHost Start()
        {
            Intialise.intialiseEpicPen<string, object, object>(Params);
            // The canvases load once the start has handed back the window threads.
            Windows.ForEach(window => window.Load());
            return this;
        }

        private InkWindowInfo LoadWindow(LoadInkWindowParams<string, object> p)
        {
            TestWindow window = new TestWindow { Params = p };
            window.Strokes.AddRange(p.initialInkStrokes);
            // The text surface records its loaded items as its first state.
            p.addNewUndoState.Invoke(UndoState.NewText(p.initialText));
            Utils.robustSubscribe(FSharpFunc<Tuple<Stroke[], TextItem[]>, Unit>.FromConverter(state =>
            {
                window.Strokes.Clear();
                window.Strokes.AddRange(state.Item1);
                return null;
            }), p.newUndoState);
            Windows.Add(window);
            return new InkWindowInfo(
                FSharpFunc<Unit, Unit>.FromConverter(_ => null), FSharpFunc<Unit, Unit>.FromConverter(_ => null), FSharpFunc<Unit, Unit>.FromConverter(_ => null),
                FSharpFunc<FSharpFunc<Unit, Unit>, Unit>.FromConverter(f => f.Invoke(null)),
                FSharpFunc<Unit, IEnumerable<Stroke>>.FromConverter(_ => window.Strokes.ToArray()),
                FSharpFunc<Unit, IEnumerable<TextItem>>.FromConverter(_ => new TextItem[0]),
                FSharpFunc<bool, Unit>.FromConverter(_ => { window.Strokes.Clear(); return null; }),
                new BehaviorSubject<bool>(false), new Subject<Unit>(), p.index, p.primary);
        }

        private static Tuple<string, FSharpList<string>, bool> HotKey(string key) =>
            new Tuple<string, FSharpList<string>, bool>(key, ListModule.OfArray(new[] { "Control" }), true);

        /// <summary>The settings of a first start.</summary>
        public static Settings.EPSettings<string> DefaultSettings()
        {
            FSharpOption<ViewModel.PenSize> medium = FSharpOption<ViewModel.PenSize>.Some(ViewModel.PenSize.Medium);
            FSharpOption<bool> yes = FSharpOption<bool>.Some(true);
            FSharpOption<bool> no = FSharpOption<bool>.Some(false);
            CrossPlatformUI.Color black = new CrossPlatformUI.Color(255, 0, 0, 0);
            return new Settings.EPSettings<string>(
                ViewModel.PenSize.Medium, medium, medium, medium, medium, medium, medium,
                FSharpOption<ViewModel.FadingInkMode>.Some(ViewModel.FadingInkMode.Off),
                false, no, no, yes, yes, no, no, yes, no, FSharpOption<int>.Some(0), no, no, true,
                FSharpOption<ViewModel.Color>.Some(new ViewModel.Color(255, 0, 0)),
                HotKey("A"), HotKey("B"), HotKey("C"), HotKey("D"), HotKey("E"), HotKey("F"), HotKey("G"), HotKey("H"), HotKey("I"),
                HotKey("J"), HotKey("K"), HotKey("L"), HotKey("M"), HotKey("N"), HotKey("O"), HotKey("P"), HotKey("Q"), HotKey("R"),
                HotKey("S"), HotKey("T"), HotKey("D1"), HotKey("D2"), HotKey("D3"), HotKey("D4"), HotKey("D5"), HotKey("D6"),
                null, null, 1.0, null, null, no,
                FSharpOption<ViewModel.SaveScreenShotMode>.Some(ViewModel.SaveScreenShotMode.Ask), FSharpOption<string>.Some(Path.GetTempPath()), no,
                no, no, no, no, FSharpOption<Settings.LangugaeMode>.Some(Settings.LangugaeMode.System), null,
                black, black, black, black, black, black, no,
                FSharpOption<Settings.PrefferedRallaTraMode>.Some(Settings.PrefferedRallaTraMode.Disabled), null);
        }

        /// <summary>Waits until the condition holds, or fails after a few seconds.</summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("timed out waiting for " + what);
                }
                Thread.Sleep(50);
            }
        }

        public static Stroke AStroke(double x) =>
            new Stroke(new[] { new InkCanvas.StrokePoint(new CrossPlatformUI.Point(x, x), 0.5) }, 4.0, new CrossPlatformUI.Color(255, 0, 0, 0), false);
    }
}

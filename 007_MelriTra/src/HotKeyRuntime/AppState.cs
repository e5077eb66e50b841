using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Keys = System.Windows.Forms.Keys;
using HotKey = System.Tuple<System.Windows.Forms.Keys, Microsoft.FSharp.Collections.FSharpList<System.Windows.Forms.Keys>, bool>;

namespace HotKeyRuntime
{
    /// <summary>
    /// The host's module-level values, read through MainApp's getters (named after each getter
    /// below). They are computed once, on first use: the build information from the embedded
    /// buildInfo.json, the data folders, the default settings and the file system over them, and
    /// the signature check of the product's own binaries.
    /// </summary>
    internal static class AppState
    {
        /// <summary>MainApp.buildInfo.</summary>
        internal static readonly MelriTra.BuildInfoRecord<string, DateTimeOffset, string, string, EpicPenCommonUtils.ReleaseChannel, string, EpicPenCommonUtils.Product, string> BuildInfo = MelriTra.Intialise.parseBuildInfo();

        /// <summary>MainApp.product.</summary>
        internal static readonly EpicPenCommonUtils.Product ActiveProduct = BuildInfo.product;

        /// <summary>MainApp.releaseChannel.</summary>
        internal static readonly EpicPenCommonUtils.ReleaseChannel Channel = BuildInfo.channel;

        /// <summary>MainApp.setWindowLong: set once a window handle is known; none yet.</summary>
        internal static readonly FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> PollHandler = new FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>>(null);

        /// <summary>MainApp.extendedStyle: the window's extended style once read; none yet.</summary>
        internal static readonly FSharpRef<FSharpOption<int>> PendingIndex = new FSharpRef<FSharpOption<int>>(null);

        /// <summary>
        /// MainApp.ApplicationPaths: the product's data folders (roaming, local, and the roaming
        /// folder of older versions).
        /// </summary>
        internal static readonly Tuple<string, string, string> ProductInfo = DataFolders(ActiveProduct);

        /// <summary>MainApp.ApplicationVersion.</summary>
        internal static readonly string ProductName = BuildInfo.version;

        /// <summary>MainApp.ProcessArguments: the command line without the program's path.</summary>
        internal static readonly string[] Tags = ArrayModule.Skip(1, Environment.GetCommandLineArgs());

        /// <summary>MainApp.ApplicationArguments: the same arguments, boxed.</summary>
        internal static readonly object[] Arguments = Array.ConvertAll(Tags, a => (object)a);

        /// <summary>MainApp.ApplicationType.</summary>
        internal static readonly Type ViewType = typeof(MainApp.EpicPenApp);

        /// <summary>MainApp.ApplicationTitle: the product's name as users see it.</summary>
        internal static readonly string InstallPath = ActiveProduct == EpicPenCommonUtils.Product.Tokyo ? "Tokyo" : "Epic Pen";

        /// <summary>MainApp.ApplicationUrl: where the program runs from.</summary>
        internal static readonly string UpdateUrl = System.Reflection.Assembly.GetEntryAssembly().CodeBase;

        /// <summary>MainApp.appDataDir: settings, ink and logs.</summary>
        internal static readonly string UserName = ProductInfo.Item1;

        /// <summary>MainApp.localAppDataDir.</summary>
        internal static readonly string TempPath = ProductInfo.Item2;

        /// <summary>MainApp.oldAppDataDir.</summary>
        internal static readonly string LogPath = ProductInfo.Item3;

        /// <summary>MainApp.defaultSettings: what a first start, or "restore defaults", uses.</summary>
        internal static readonly Settings.EPSettings<Keys> UserSettings = DefaultSettings();

        /// <summary>MainApp.fileSystem.</summary>
        internal static readonly Common.EPFileSystem<Keys> FileStore = MainApp.createNativeFileSystem();

        /// <summary>MainApp.saveAsync.</summary>
        internal static readonly FSharpFunc<Settings.EPSettings<Keys>, FSharpAsync<Unit>> SaveSettingsAction = FileStore.saveSettings;

        /// <summary>
        /// MainApp.RunOnStartupState: whether Windows started the program at login (the Run value
        /// passes "-startup"), and when.
        /// </summary>
        internal static readonly Tuple<bool, FSharpOption<DateTime>> LastCheck =
            Array.IndexOf(Tags, "-startup") >= 0
                ? new Tuple<bool, FSharpOption<DateTime>>(true, FSharpOption<DateTime>.Some(DateTime.Now))
                : new Tuple<bool, FSharpOption<DateTime>>(false, null);

        /// <summary>
        /// MainApp.InstallId: the id the installer recorded; on a first start without one, a new
        /// id, recorded in the same place for the next starts.
        /// </summary>
        internal static readonly string Culture = MainApp.ReadOrCreateInstallId();

        /// <summary>
        /// MainApp.SignatureResults: for each of the product's own binaries beside the program, its
        /// Authenticode check and its first signing timestamp.
        /// </summary>
        internal static readonly Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>>[] SignatureResults = CheckSignatures();

        /// <summary>MainApp.SignatureTimestampSequence.</summary>
        internal static readonly IEnumerable<FSharpOption<DateTime>> ExpiryDates = SeqModule.Map(MainApp.SignatureTimestampOption.Instance, SignatureResults);

        /// <summary>MainApp.TimestampSequence: the timestamps, read once.</summary>
        internal static readonly IEnumerable<FSharpOption<DateTime>> ExpiryDateSource = SeqModule.Cache(ExpiryDates);

        /// <summary>MainApp.TimestampEnumerator.</summary>
        internal static readonly IEnumerator<FSharpOption<DateTime>> ExpiryDateCursor = ExpiryDateSource.GetEnumerator();

        /// <summary>
        /// MainApp.axiom: the product's binaries were found beside the program and each carries a
        /// valid signature with a timestamp.
        /// </summary>
        internal static readonly bool IsVerified = SignatureResults.Length > 0 && !ArrayModule.Exists(MainApp.IsSignatureChecked.Instance, SignatureResults) && AllTimestamped();

        private static bool AllTimestamped()
        {
            while (ExpiryDateCursor.MoveNext())
            {
                if (ExpiryDateCursor.Current == null)
                    return false;
            }
            return true;
        }

        private static Tuple<string, string, string> DataFolders(EpicPenCommonUtils.Product product)
        {
            string folder = product == EpicPenCommonUtils.Product.Tokyo ? "Tokyo" : "EpicPen";
            string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return new Tuple<string, string, string>(
                System.IO.Path.Combine(roaming, folder),
                System.IO.Path.Combine(local, folder),
                System.IO.Path.Combine(roaming, product == EpicPenCommonUtils.Product.Tokyo ? "Tokyo" : "Epic Pen"));
        }

        private static Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>>[] CheckSignatures()
        {
            string[] files = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory);
            return Array.ConvertAll(ArrayModule.Filter(MainApp.IsProductBinary.Instance, files), path =>
            {
                AuthenticodeExaminer.FileInspector inspector = new AuthenticodeExaminer.FileInspector(path);
                IEnumerable<DateTime> timestamps = SeqModule.Collect<AuthenticodeExaminer.AuthenticodeSignature, IEnumerable<DateTime>, DateTime>(MainApp.SignatureTimestamps.Instance, inspector.GetSignatures());
                return new Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>>(inspector.Validate(), SeqModule.TryHead(timestamps));
            });
        }

        // A hotkey's third item is its on/off flag, which HotKeyManager needs before it matches; the
        // settings panel keeps the flag when the user binds a key, so it starts on.
        private static readonly HotKey NoHotKey = new HotKey(Keys.None, FSharpList<Keys>.Empty, true);

        private static FSharpOption<T> Some<T>(T value) => FSharpOption<T>.Some(value);

        /// <summary>
        /// A medium pen (every tool too), black ink, fading off, ink kept across runs, region
        /// screenshots saved where the user is asked, the system language, hot keys on but none
        /// bound (the user binds them in the settings panel), the toolbar at scale 1 where Windows
        /// puts it, the six mini-palette colours; run at login, crash reports and peer mode off;
        /// the update check on. No licence, trial or position is stored yet.
        /// </summary>
        private static Settings.EPSettings<Keys> DefaultSettings()
        {
            FSharpOption<ViewModel.PenSize> medium = Some(ViewModel.PenSize.Medium);
            return new Settings.EPSettings<Keys>(
                ViewModel.PenSize.Medium, medium, medium, medium, medium, medium, medium,
                Some(ViewModel.FadingInkMode.Off),
                true,
                Some(false), Some(false), Some(true), Some(true), Some(false), Some(false), Some(true),
                Some(false), Some(0), Some(false), Some(false),
                true,
                Some(new ViewModel.Color(0, 0, 0)),
                NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey,
                NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey,
                NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey, NoHotKey,
                null, null,
                1.0,
                null, null, Some(false),
                Some(ViewModel.SaveScreenShotMode.Ask), null, Some(true),
                Some(false), Some(false), Some(false), Some(false),
                Some(Settings.LangugaeMode.System), null,
                CrossPlatformUI.Colors.red, CrossPlatformUI.Colors.green, CrossPlatformUI.Colors.cyan,
                CrossPlatformUI.Colors.magenta, CrossPlatformUI.Colors.black, CrossPlatformUI.Colors.white,
                Some(false), Some(Settings.PrefferedRallaTraMode.Disabled), null);
        }
    }
}

using System;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using Keys = System.Windows.Forms.Keys;

public static partial class MainApp {

    /// <summary>
    /// The program's start. A second start hands its arguments to the running instance over the
    /// command pipe and ends ("-kill" makes that instance quit; any other start shows its toolbar
    /// unless "-startup" is given). The first start builds the WPF application and its hidden
    /// parent window; once the window has loaded, StartMouseListener hands the host's callbacks to
    /// intialiseEpicPen and starts the global mouse hook. The command pipe is served for the life
    /// of the process.
    /// </summary>
    [STAThread]
    public static int Main(string[] args) {
        bool firstInstance;
        using (System.Threading.Mutex instanceMutex = new System.Threading.Mutex(true, "QuaneVio.EpicPen.instance", out firstInstance)) {
            if (!firstInstance) {
                MainApp.SendToRunningInstance(args, 5000);
                return 0;
            }
            // With no instance running there is nothing to stop.
            if (Array.IndexOf(args, "-kill") >= 0) {
                return 0;
            }
            MainApp.Run(args);
        }
        return 0;
    }

    /// <summary>
    /// The line that tells the running instance about a new start; HandleCommandLine reads it.
    /// </summary>
    internal static string CommandLineMessage(string[] args) {
        return "EpicPenStart: " + string.Join(" ", args);
    }

    /// <summary>
    /// Sends the arguments to the running instance's command pipe. False when no instance
    /// accepted the connection within the time given.
    /// </summary>
    internal static bool SendToRunningInstance(string[] args, int timeoutMilliseconds) {
        try {
            using (System.IO.Pipes.NamedPipeClientStream client = new System.IO.Pipes.NamedPipeClientStream(".", "QuaneVio.EpicPen.commandPipe", System.IO.Pipes.PipeDirection.InOut)) {
                client.Connect(timeoutMilliseconds);
                StreamWriter writer = new StreamWriter(client);
                writer.WriteLine(MainApp.CommandLineMessage(args));
                writer.Flush();
                client.WaitForPipeDrain();
            }
            return true;
        } catch (TimeoutException) {
            return false;
        } catch (IOException) {
            return false;
        }
    }

    /// <summary>
    /// The installer starts the program with its own arguments (the wizard's window, the setup
    /// program, its choices and the activation code typed into it); the core then shows the
    /// installer's panel instead of the ink windows. A start without them is no installer start.
    /// </summary>
    internal static FSharpOption<MelriTra.Intialise.InstallerMode> InstallerModeOfArgs(string[] args) {
        string[] installerKeys = new[] { "-wizard_hwnd", "-setup_exe_path", "-silent_mode", "-run_on_startup", "-send_anonymous_usage_telemetry", "-ac" };
        if (Array.Exists(installerKeys, key => Array.IndexOf(args, key) >= 0)) {
            return MainApp.ParseInstallerMode(args, null);
        }
        return null;
    }

    internal static void Run(string[] args) {
        Subject<Unit> processKillRequested = new Subject<Unit>();
        Subject<Unit> showMainToolbar = new Subject<Unit>();
        Subject<Unit> sessionEnding = new Subject<Unit>();
        Subject<Tuple<double, double, string>> globalMouseLocation = new Subject<Tuple<double, double, string>>();
        BehaviorSubject<bool> globalMouseDownState = new BehaviorSubject<bool>(false);
        FSharpRef<Gma.System.MouseKeyHook.IKeyboardMouseEvents> mouseListenerRef = new FSharpRef<Gma.System.MouseKeyHook.IKeyboardMouseEvents>(null);

        EpicPenApp app = new EpicPenApp();
        // The program ends through the core's environmentExit, not when a window closes.
        app.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

        // The hidden parent window: its handle anchors the hot keys and receives the session-end
        // message. Its Initialized event is held back (BeginInit) until its handle exists, since
        // the session-end hook is added to that handle.
        System.Windows.Window parentWindow = new System.Windows.Window();
        parentWindow.BeginInit();
        parentWindow.WindowStyle = System.Windows.WindowStyle.None;
        parentWindow.ResizeMode = System.Windows.ResizeMode.NoResize;
        parentWindow.ShowInTaskbar = false;
        parentWindow.ShowActivated = false;
        parentWindow.Width = 0.0;
        parentWindow.Height = 0.0;

        CommonExtensions.AddToObservable<EventArgs>(
            RuntimeHelpers.CreateEvent<EventHandler, EventArgs>(new MainApp.AddInitializedHandler(parentWindow), new MainApp.RemoveInitializedHandler(parentWindow), MainApp.ToEventArgsHandler.Instance),
            new MainApp.AddSessionEndingHook(parentWindow, sessionEnding));
        new System.Windows.Interop.WindowInteropHelper(parentWindow).EnsureHandle();
        parentWindow.EndInit();

        // Screens added, removed or resized, and a session switch (which can change the screens).
        IObservable<Unit> displaySettingsChanged = System.Reactive.Linq.Observable.Merge<Unit>(
            FSharp.Control.Reactive.ObservableModule.map<object, Unit>(MainApp.NoOpObject.Instance, RuntimeHelpers.CreateEvent<EventHandler, EventArgs>(MainApp.AddDisplayChangedHandler.Instance, MainApp.RemoveDisplayChangedHandler.Instance, MainApp.ToEventHandler.Instance)),
            FSharp.Control.Reactive.ObservableModule.map<object, Unit>(MainApp.NoOpUnitObject.Instance, RuntimeHelpers.CreateEvent<Microsoft.Win32.SessionSwitchEventHandler, Microsoft.Win32.SessionSwitchEventArgs>(MainApp.AddSessionSwitchHandler.Instance, MainApp.RemoveSessionSwitchHandler.Instance, MainApp.ToSessionSwitchHandler.Instance)));

        // Windows starts the program at login with "-startup"; the Run value must equal this.
        string regKeyPath = "\"" + System.Reflection.Assembly.GetEntryAssembly().Location + "\" -startup";
        Microsoft.Win32.RegistryKey runKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");

        EpicPenCommonUtils.ReleaseChannel channel = MainApp.releaseChannel;
        MelriTra.Intialise.IntialiseEpicPenParams<Keys, BitmapImage> initialisePars = new MelriTra.Intialise.IntialiseEpicPenParams<Keys, BitmapImage>(
            MainApp.product,
            MainApp.ApplicationVersion,
            MainApp.buildInfo.gitSHA,
            channel,
            false,
            channel == EpicPenCommonUtils.ReleaseChannel.Dev,
            System.Diagnostics.Debugger.IsAttached,
            MainApp.buildInfo.buildDate,
            MainApp.axiom,
            MainApp.fileSystem,
            MainApp.defaultSettings,
            ViewModel.OSType.Windows,
            Environment.OSVersion.VersionString,
            new MainApp.ListScreens(false, MainApp.ScreenToScreenInfo.Instance),
            MainApp.YesNoPrompt.Instance,
            MainApp.ShowMessageFunc.Instance,
            MainApp.InstallId,
            MainApp.RunOnStartupState.Item1,
            showMainToolbar,
            MainApp.GetCaptureWorkflow<bool, string>(),
            new MainApp.HotKeyFactory(parentWindow),
            new MainApp.RegisterDefaultHotKeys(parentWindow),
            MainApp.LoadInkWindow.Instance,
            MainApp.ReadActivationCode.Instance,
            MainApp.InitialiseUI.Instance,
            MainApp.appDataDir,
            MainApp.ReadMachineHardwareId(),
            MainApp.ReadMachineName.Instance,
            null,
            Keys.None,
            MainApp.CommonKeysToNative.Instance,
            MainApp.GetVirtualDesktopSize.Instance,
            false,
            displaySettingsChanged,
            MainApp.OpenURL.Instance,
            MainApp.ShowMessageBox.Instance,
            MainApp.CreateWpfInkCanvasFunc.Instance,
            MainApp.CreateCutoutFunc.Instance,
            MainApp.ConvertWpfWindow.Instance,
            MainApp.LoadBitmapFromStream.Instance,
            MainApp.TintBitmapImage.Instance,
            false,
            sessionEnding,
            new MainApp.RegistryRunOnStartupCheck(regKeyPath, runKey),
            MainApp.ExitProcess.Instance,
            new MainApp.SetRunOnStartup(regKeyPath, runKey),
            MainApp.CreateNoOpDisposable.Instance,
            MainApp.SetClipboardPng.Instance,
            MainApp.AlwaysTrue.Instance,
            MainApp.NoOpUnit.Instance,
            null,
            MainApp.InstallerModeOfArgs(args),
            processKillRequested,
            globalMouseLocation,
            globalMouseDownState);

        CommonExtensions.AddToObservable<System.Windows.RoutedEventArgs>(
            RuntimeHelpers.CreateEvent<System.Windows.RoutedEventHandler, System.Windows.RoutedEventArgs>(new MainApp.AddLoadedHandler(parentWindow), new MainApp.RemoveLoadedHandler(parentWindow), MainApp.ToRoutedEventHandler.Instance),
            new MainApp.StartMouseListener(globalMouseLocation, globalMouseDownState, mouseListenerRef, initialisePars));

        FSharpAsync.Start(new MainApp.PipeListenLoop(processKillRequested, showMainToolbar).Invoke(null), null);

        app.Run(parentWindow);
    }

    /// <summary>
    /// The processor's id from WMI, which binds a licence to this machine; empty where WMI gives
    /// none.
    /// </summary>
    internal static string ReadMachineHardwareId() {
        try {
            using (System.Management.ManagementClass processors = new System.Management.ManagementClass("win32_processor")) {
                FSharpOption<string> id = Microsoft.FSharp.Collections.SeqModule.TryPick<System.Management.ManagementObject, string>(MainApp.ReadProcessorId.Instance, Microsoft.FSharp.Collections.SeqModule.Cast<System.Management.ManagementObject>(processors.GetInstances()));
                return id == null ? "" : id.Value;
            }
        } catch (System.Management.ManagementException) {
            return "";
        }
    }

    /// <summary>
    /// Writes or removes the login Run value ("Epic Pen") that RegistryRunOnStartupCheck reads.
    /// </summary>
    internal static void SetRunOnLoginRegistryValue(string regKeyPath, Microsoft.Win32.RegistryKey registryKey, bool runOnStartUp) {
        if (runOnStartUp) {
            registryKey.SetValue("Epic Pen", regKeyPath);
        } else {
            registryKey.DeleteValue("Epic Pen", false);
        }
    }

    /// <summary>
    /// Where the installer leaves values for the program, in HKEY_CURRENT_USER.
    /// </summary>
    internal static string InstallerKeyPath {
        get {
            return "Software\\QuaneVio\\" + (MainApp.product == EpicPenCommonUtils.Product.Tokyo ? "Tokyo" : "EpicPen");
        }
    }

    /// <summary>
    /// A value the installer left for the program (the activation code, the install id) under the
    /// product's key in HKEY_CURRENT_USER; None where it left none.
    /// </summary>
    internal static FSharpOption<string> TryGetInstallerValue(string name) {
        try {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MainApp.InstallerKeyPath)) {
                string value = key == null ? null : key.GetValue(name) as string;
                return string.IsNullOrEmpty(value) ? null : FSharpOption<string>.Some(value);
            }
        } catch (System.Security.SecurityException) {
            return null;
        }
    }

    /// <summary>
    /// The image recoloured to col: each pixel takes col's colour and keeps its own alpha, scaled
    /// by col's. The toolbar's icons are single-colour shapes on transparency.
    /// </summary>
    internal static BitmapImage TintImage(CrossPlatformUI.Color col, BitmapImage image) {
        if (image == null) {
            return null;
        }
        System.Windows.Media.Imaging.FormatConvertedBitmap bgra = new System.Windows.Media.Imaging.FormatConvertedBitmap(image, System.Windows.Media.PixelFormats.Bgra32, null, 0.0);
        int stride = bgra.PixelWidth * 4;
        byte[] pixels = new byte[stride * bgra.PixelHeight];
        bgra.CopyPixels(pixels, stride, 0);
        for (int i = 0; i < pixels.Length; i += 4) {
            pixels[i] = col.B;
            pixels[i + 1] = col.G;
            pixels[i + 2] = col.R;
            pixels[i + 3] = (byte)(pixels[i + 3] * col.A / 255);
        }
        System.Windows.Media.Imaging.BitmapSource tinted = System.Windows.Media.Imaging.BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, image.DpiX, image.DpiY, System.Windows.Media.PixelFormats.Bgra32, null, pixels, stride);
        System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
        encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(tinted));
        MemoryStream stream = new MemoryStream();
        encoder.Save(stream);
        stream.Position = 0L;
        return MainApp.LoadBitmapFromStream.Instance.Invoke(new Tuple<string, Stream>("tinted.png", stream));
    }

    internal static string ReadOrCreateInstallId() {
        FSharpOption<string> recorded = MainApp.TryGetInstallerValue("installId");
        if (recorded != null) {
            return recorded.Value;
        }
        string installId = Guid.NewGuid().ToString();
        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(MainApp.InstallerKeyPath)) {
            key.SetValue("installId", installId);
        }
        return installId;
    }

    internal static Guid NewCallSessionGuid(Unit unitVar) {
        return Guid.NewGuid();
    }

    /// <summary>
    /// openURL: opens the address in the user's browser.
    /// </summary>
    internal sealed partial class OpenURL {
        public override Unit Invoke(string url) {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            return null;
        }
    }

    /// <summary>
    /// Decodes an image file (PNG, ICO...) fully, so the stream can be closed, and freezes it so
    /// any thread can use it. The name is not needed to decode.
    /// </summary>
    internal sealed partial class LoadBitmapFromStream {
        public override BitmapImage Invoke(Tuple<string, Stream> tupledArg) {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            image.StreamSource = tupledArg.Item2;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }

    /// <summary>
    /// Copies the region from the screen and encodes it as PNG.
    /// </summary>
    internal sealed partial class BitmapCaptureStep<TError> {
        public override FSharpAsync<FSharpResult<byte[], TError>> Invoke(Unit unitVar) {
            byte[] pngBytes;
            using (System.Drawing.Bitmap bitmap = MainApp.CaptureScreenRect(this.rect, null)) {
                using (MemoryStream stream = new MemoryStream()) {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    pngBytes = stream.ToArray();
                }
            }
            return AsyncPrimitives.MakeAsync<FSharpResult<byte[], TError>>(new MainApp.SuccessResult<TError>(FSharpResult<byte[], TError>.NewOk(pngBytes)));
        }
    }

    /// <summary>
    /// Puts the PNG on the clipboard both as PNG (keeping transparency) and as a bitmap for
    /// programs that read only that.
    /// </summary>
    internal sealed partial class PngBytesHolder {
        internal void Invoke() {
            System.Windows.DataObject data = new System.Windows.DataObject();
            data.SetData("PNG", new MemoryStream(this.pngBytes), false);
            data.SetImage(System.Windows.Media.Imaging.BitmapFrame.Create(new MemoryStream(this.pngBytes), System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad));
            System.Windows.Clipboard.SetDataObject(data, true);
        }
    }

    /// <summary>
    /// The host's side of the companion app's calls. The update and screen-share calls are only
    /// traced: this host ships no updater or screen share for them to drive.
    /// </summary>
    internal sealed partial class ElectronDotNetApi {

        internal ElectronDotNetApi(System.Windows.Window parentWindow, StreamWriter writer, IObservable<Tuple<Guid, System.Text.Json.JsonDocument>> responses, MainApp.ElectronIPC.ElectronAPI electronAPI, DesktopCaptureCS.DesktopCapture desktopCapture) {
            this.parentWindow = parentWindow;
            this.writer = writer;
            this.responses = responses;
            this.electronAPI = electronAPI;
            this.desktopCapture = desktopCapture;
        }

        private static System.Threading.Tasks.Task<Unit> Traced(string message) {
            EpicPenCommonUtils.Utils.trace<string>(message);
            return System.Threading.Tasks.Task.FromResult<Unit>(null);
        }

        public override System.Threading.Tasks.Task<Unit> Updates_OnUpdateDownloaded(string p0) {
            return Traced("Updates_OnUpdateDownloaded: " + p0);
        }

        public override System.Threading.Tasks.Task<Unit> Updates_OnUpdateNotAvailable() {
            return Traced("Updates_OnUpdateNotAvailable");
        }

        public override System.Threading.Tasks.Task<Unit> Updates_OnUpdateAvailable() {
            return Traced("Updates_OnUpdateAvailable");
        }

        public override System.Threading.Tasks.Task<Unit> InitScreenShare(string p0) {
            return Traced("InitScreenShare: " + p0);
        }

        /// <summary>Sends the text back to the companion app through its log call.</summary>
        public override System.Threading.Tasks.Task<Unit> Echo(string p0) {
            return this.electronAPI.log.Invoke(p0);
        }
    }

    public static partial class ElectronIPC {

        /// <summary>
        /// One call to the companion app: a JSON line with a fresh id, the method name and its
        /// arguments.
        /// </summary>
        internal static System.Threading.Tasks.Task<Unit> SendCall(MainApp.ElectronIPC.ElectronAPI api, string method, object[] args) {
            string line = System.Text.Json.JsonSerializer.Serialize(new System.Collections.Generic.Dictionary<string, object> {
                { "id", Guid.NewGuid() },
                { "method", method },
                { "args", args },
            });
            api.pipeWriter.WriteLine(line);
            return System.Threading.Tasks.Task.FromResult<Unit>(null);
        }

        internal sealed partial class UpdatesQuitAndInstallFunc {
            public override System.Threading.Tasks.Task<Unit> Invoke(Unit unitVar) {
                return MainApp.ElectronIPC.SendCall(this.api, "updates_quitAndInstall", new object[0]);
            }
        }

        internal sealed partial class LogFunc {
            public override System.Threading.Tasks.Task<Unit> Invoke(string message) {
                return MainApp.ElectronIPC.SendCall(this.api, "log", new object[] { message });
            }
        }
    }
}

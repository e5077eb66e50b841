/*
 * Connects the Windows desktop to the rest of the app. Static getters expose values held in
 * HotKeyRuntime.AppState. Helpers parse installer command-line flags, measure per-monitor DPI and
 * copy screen pixels through GDI. Many small function objects adapt WPF, WinForms, registry,
 * mouse-hook and system-event APIs into the F# function values that initialisation takes. A
 * named-pipe loop accepts one connection at a time, reads one line from it, and turns
 * "EpicPenStart: " messages into kill or show-toolbar signals on Rx subjects. When the window
 * raises Loaded, StartMouseListener runs initialisation and then starts an STA thread whose global
 * mouse hook posts DPI-scaled positions and button state back to the UI synchronization context.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using Keys = System.Windows.Forms.Keys;

public static partial class MainApp {

    /// <summary>
    /// Every property from here down to axiom only returns a member of HotKeyRuntime.AppState. The
    /// value is whatever that shared state holds at the moment of reading, and nothing is cached or
    /// computed here. The member that is read, not the property's own name, tells you what comes
    /// back.
    /// </summary>
    public static MelriTra.BuildInfoRecord<string, DateTimeOffset, string, string, EpicPenCommonUtils.ReleaseChannel, string, EpicPenCommonUtils.Product, string> buildInfo {
        get {
            return HotKeyRuntime.AppState.BuildInfo;
        }
    }

    public static EpicPenCommonUtils.Product product {
        get {
            return HotKeyRuntime.AppState.ActiveProduct;
        }
    }

    public static EpicPenCommonUtils.ReleaseChannel releaseChannel {
        get {
            return HotKeyRuntime.AppState.Channel;
        }
    }

    /// <summary>
    /// This is a mutable F# reference cell taken from shared state. Every reader gets the same
    /// cell, so assigning its contents replaces the optional function for all of them at once.
    /// </summary>
    public static FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> setWindowLong {
        get {
            return HotKeyRuntime.AppState.PollHandler;
        }
    }

    /// <summary>
    /// This is also a shared reference cell. A value written through contents is seen by every
    /// later reader, and None means the cell currently holds no value.
    /// </summary>
    public static FSharpRef<FSharpOption<int>> extendedStyle {
        get {
            return HotKeyRuntime.AppState.PendingIndex;
        }
    }

    internal static Tuple<string, string, string> ApplicationPaths {
        get {
            return HotKeyRuntime.AppState.ProductInfo;
        }
    }

    internal static string ApplicationVersion {
        get {
            return HotKeyRuntime.AppState.ProductName;
        }
    }

    internal static object[] ApplicationArguments {
        get {
            return HotKeyRuntime.AppState.Arguments;
        }
    }

    internal static Type ApplicationType {
        get {
            return HotKeyRuntime.AppState.ViewType;
        }
    }

    internal static string ApplicationTitle {
        get {
            return HotKeyRuntime.AppState.InstallPath;
        }
    }

    internal static string ApplicationUrl {
        get {
            return HotKeyRuntime.AppState.UpdateUrl;
        }
    }

    public static string oldAppDataDir {
        get {
            return HotKeyRuntime.AppState.LogPath;
        }
    }

    public static string localAppDataDir {
        get {
            return HotKeyRuntime.AppState.TempPath;
        }
    }

    public static string appDataDir {
        get {
            return HotKeyRuntime.AppState.UserName;
        }
    }

    public static Settings.EPSettings<Keys> defaultSettings {
        get {
            return HotKeyRuntime.AppState.UserSettings;
        }
    }

    /// <summary>
    /// Builds a new file system on each call. It is given three converters that turn stored key
    /// values into WinForms Keys, the path read from appDataDir, and a provider that returns
    /// defaultSettings only when asked. The fileSystem property below is different: it returns the
    /// one instance held in shared state.
    /// </summary>
    public static Common.EPFileSystem<Keys> createNativeFileSystem() {
        return Common.createFileSystem<Keys>(new Common.OpenFileParams<Keys>(MainApp.ModifierToKeys.Instance, MainApp.LongToKeys.Instance, MainApp.KeyNameToKeys.Instance, appDataDir, MainApp.DefaultSettingsProvider.Instance));
    }

    public static Common.EPFileSystem<Keys> fileSystem {
        get {
            return HotKeyRuntime.AppState.FileStore;
        }
    }

    /// <summary>
    /// Applying this curried F# function to settings returns an async. The async does nothing until
    /// it is started.
    /// </summary>
    public static FSharpFunc<Settings.EPSettings<Keys>, FSharpAsync<Unit>> saveAsync {
        get {
            return HotKeyRuntime.AppState.SaveSettingsAction;
        }
    }

    internal static Tuple<bool, FSharpOption<DateTime>> RunOnStartupState {
        get {
            return HotKeyRuntime.AppState.LastCheck;
        }
    }

    internal static string InstallId {
        get {
            return HotKeyRuntime.AppState.Culture;
        }
    }

    internal static string[] ProcessArguments {
        get {
            return HotKeyRuntime.AppState.Tags;
        }
    }

    internal static Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>>[] SignatureResults {
        get {
            return HotKeyRuntime.AppState.SignatureResults;
        }
    }

    internal static System.Collections.Generic.IEnumerable<FSharpOption<DateTime>> SignatureTimestampSequence {
        get {
            return HotKeyRuntime.AppState.ExpiryDates;
        }
    }

    internal static System.Collections.Generic.IEnumerable<FSharpOption<DateTime>> TimestampSequence {
        get {
            return HotKeyRuntime.AppState.ExpiryDateSource;
        }
    }

    /// <summary>
    /// This is one shared enumerator instance. A MoveNext by any caller advances it for every
    /// caller, so no caller may assume it still sits before the first element.
    /// </summary>
    internal static System.Collections.Generic.IEnumerator<FSharpOption<DateTime>> TimestampEnumerator {
        get {
            return HotKeyRuntime.AppState.ExpiryDateCursor;
        }
    }

    public static bool axiom {
        get {
            return HotKeyRuntime.AppState.IsVerified;
        }
    }

    /// <summary>
    /// Finds the first argument exactly equal to key, using a case-sensitive ordinal comparison,
    /// and returns the argument right after it. The result is None when the key is absent or when
    /// it is the last argument. For example, ["-silent_mode", "true"] gives Some "true", while
    /// ["-silent_mode"] gives None. A null args array throws from TryFindIndex.
    /// </summary>
    internal static FSharpOption<string> TryGetArgValue(string[] args, string key) {
        FSharpOption<int> keyIndex = ArrayModule.TryFindIndex<string>(new MainApp.ArgKeyMatcher(key), args);

        if (keyIndex == null) {

            return null;
        }

        // The value must follow its key directly. The key at index 2 therefore reads its value
        // from index 3.
        int valueIndex = 1 + keyIndex.Value;

        // A key in the last position has no value, and returning None here avoids an
        // IndexOutOfRangeException.
        if (valueIndex >= args.Length) {

            return null;
        }
        return FSharpOption<string>.Some(args[valueIndex]);
    }

    /// <summary>
    /// Reads the installer flags into an InstallerMode. A flag that is absent falls back to a
    /// default: no handle, false, or an empty path. A flag that is present but malformed throws
    /// from its parser rather than falling back. The unit parameter is ignored.
    /// </summary>
    internal static FSharpOption<MelriTra.Intialise.InstallerMode> ParseInstallerMode(string[] args, Unit unitVar) {
        FSharpOption<string> hwndArg = TryGetArgValue(args, "-wizard_hwnd");
        FSharpOption<ulong> wizardHwnd;

        if (hwndArg != null) {

            // ulong.Parse throws FormatException for text that is not a number and
            // OverflowException for a number out of range, so a bad handle ends parsing with an
            // exception.
            wizardHwnd = FSharpOption<ulong>.Some(ulong.Parse(hwndArg.Value));
        } else {

            wizardHwnd = null;
        }

        FSharpOption<string> setupExePath = TryGetArgValue(args, "-setup_exe_path");

        FSharpOption<string> silentArg = TryGetArgValue(args, "-silent_mode");
        bool silentMode;

        if (silentArg != null) {

            // bool.Parse accepts "true" or "false" in any letter case, with surrounding whitespace
            // allowed. Anything else, including "1" or "yes", throws FormatException.
            silentMode = bool.Parse(silentArg.Value);
        } else {

            silentMode = false;
        }

        FSharpOption<string> startupArg = TryGetArgValue(args, "-run_on_startup");
        bool runOnStartup;

        if (startupArg != null) {

            runOnStartup = bool.Parse(startupArg.Value);
        } else {

            runOnStartup = false;
        }

        FSharpOption<string> telemetryArg = TryGetArgValue(args, "-send_anonymous_usage_telemetry");
        bool telemetry;

        if (telemetryArg != null) {

            telemetry = bool.Parse(telemetryArg.Value);
        } else {

            telemetry = false;
        }

        // "-ac" is looked up with the same key-then-next-value rule as TryGetArgValue, written out
        // inline here.
        FSharpOption<int> acIndex = ArrayModule.TryFindIndex<string>(MainApp.AcArgMatcher.Instance, args);
        FSharpOption<string> acArg = null;

        if (acIndex != null && 1 + acIndex.Value < args.Length) {

            acArg = FSharpOption<string>.Some(args[1 + acIndex.Value]);
        }

        FSharpOption<string> activationCode;

        // A literal "0" counts as no activation code. So ["-ac", "0"] gives None, while ["-ac",
        // "X1"] gives Some "X1".
        if (acArg != null && !string.Equals(acArg.Value, "0")) {

            activationCode = FSharpOption<string>.Some(acArg.Value);
        } else {

            activationCode = null;
        }

        ulong hwnd;

        if (wizardHwnd != null) {

            hwnd = wizardHwnd.Value;
        } else {

            // Without -wizard_hwnd the handle is 0, and without -setup_exe_path the path is an
            // empty string, so InstallerMode always receives concrete values for both.
            hwnd = 0UL;
        }

        string exePath;

        if (setupExePath != null) {

            exePath = setupExePath.Value;
        } else {

            exePath = "";
        }
        // The result is always Some. An absent flag only changes the defaults, and only a parse
        // exception keeps this line from being reached.
        return FSharpOption<MelriTra.Intialise.InstallerMode>.Some(new MelriTra.Intialise.InstallerMode(activationCode, silentMode, runOnStartup, telemetry, hwnd, exePath));
    }

    /// <summary>
    /// Returns a screen's DPI scale relative to 96 DPI, where 1.0 means unscaled. The monitor is
    /// found from the centre point of the screen's bounds, and its DPI is then queried. If the
    /// query throws, the scale is 1.0.
    /// </summary>
    internal static double GetScreenDpiScale(System.Windows.Forms.Screen screen) {

        // The monitor is picked by the centre of the screen's bounds. For example, a 1920x1080
        // screen whose bounds start at (1920,0) gives the point (2880,540).
        System.Drawing.Point point = new System.Drawing.Point(screen.Bounds.Left + screen.Bounds.Width / 2, screen.Bounds.Top + screen.Bounds.Height / 2);

        nint handle = MainApp.Native.MonitorFromPoint(point, 0u);

        // Both outputs start at 96, the 100% baseline, so when the query fails the division below
        // yields exactly 1.0.
        uint num = 96u;
        uint num1 = 96u;

        try {

            // Any exception from the DPI query is swallowed, and the screen is then treated as
            // unscaled.
            MainApp.Native.GetDpiForMonitor(handle, 0, ref num, ref num1);
        } catch (Exception) {
        }
        // Only the horizontal DPI is used. 144 DPI gives 144 / 96 = 1.5, and 120 DPI gives 1.25.
        return num / 96d;
    }

    /// <summary>
    /// Copies desktop pixels into a new GDI+ Bitmap. The source is either the whole virtual desktop
    /// or one rectangle given relative to its screen. The steps are: take the desktop window's DC,
    /// make a compatible memory DC and bitmap of the target size, BitBlt into it, turn the result
    /// into a managed Bitmap, then release the GDI objects in reverse order.
    /// </summary>
    internal static System.Drawing.Bitmap CaptureScreenRect(FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>> rect, Unit unitVar) {

        // None is the whole virtual desktop.
        System.Drawing.Rectangle desktop = System.Windows.Forms.SystemInformation.VirtualScreen;

        // A given rect is relative to its screen, so the screen's bounds origin is added to it.
        // For example, a rect at x=10, y=20 on a screen whose bounds start at (1920,0) is copied
        // from desktop point (1930,20), using the rect's own width and height.
        MelriTra.InkWindow.Rect rect2 = rect == null ? new MelriTra.InkWindow.Rect(desktop.X, desktop.Y, desktop.Width, desktop.Height)
            : new MelriTra.InkWindow.Rect(rect.Value.Item1.x + rect.Value.Item2.bounds.x, rect.Value.Item1.y + rect.Value.Item2.bounds.y, rect.Value.Item1.width, rect.Value.Item1.height);

        nint desktopWindow = MainApp.Native.GetDesktopWindow();

        // The source DC belongs to the desktop window and spans the whole virtual desktop, so the
        // offsets above are desktop coordinates.
        nint windowDC = MainApp.Native.GetWindowDC(desktopWindow);

        nint compatibleDC = MainApp.Native.CreateCompatibleDC(windowDC);

        // The bitmap is made compatible with the screen DC rather than the new memory DC, because
        // a fresh memory DC starts with only a 1x1 monochrome bitmap selected.
        nint compatibleBitmap = MainApp.Native.CreateCompatibleBitmap(windowDC, rect2.width, rect2.height);

        // The object that was selected before is kept so it can be put back before the bitmap is
        // deleted. A bitmap still selected into a DC should not be deleted.
        nint previousObject = MainApp.Native.SelectObject(compatibleDC, compatibleBitmap);

        FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>>(new PrintfFormat<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>, Unit, string, string, Tuple<int, int, int, int>>("BitBlt x y width height: %i %i %i %i"));
        string str = FSharpFunc<int, int>.InvokeFast<int, int, string>(new MainApp.BitBltFormatStep4(format), rect2.x, rect2.y, rect2.width, rect2.height);

        // The pixels land at (0,0) of the memory bitmap. SourceCopy copies them unchanged, and
        // CaptureBlt also takes in layered windows drawn over the desktop.
        bool copied = MainApp.Native.BitBlt(compatibleDC, 0, 0, rect2.width, rect2.height, windowDC, rect2.x, rect2.y, System.Drawing.CopyPixelOperation.SourceCopy | System.Drawing.CopyPixelOperation.CaptureBlt);
        str = PrintfModule.PrintFormatToStringThen<FSharpFunc<bool, string>>(new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("BitBlt b: %b")).Invoke(copied);

        // FromHbitmap makes its own GDI+ copy of the pixels, which is why the GDI bitmap can be
        // deleted right after this line.
        System.Drawing.Bitmap bitmap = System.Drawing.Image.FromHbitmap(compatibleBitmap);

        // Cleanup runs in the reverse order of creation: restore the old object, delete the
        // bitmap, delete the memory DC, and finally release the window DC.
        MainApp.Native.SelectObject(compatibleDC, previousObject);

        MainApp.Native.DeleteObject(compatibleBitmap);

        MainApp.Native.DeleteDC(compatibleDC);

        MainApp.Native.ReleaseDC(desktopWindow, windowDC);
        // The caller owns the returned Bitmap and must dispose it.
        return bitmap;
    }

    /// <summary>
    /// Returns the cached capture function for this pair of type arguments. Of its four-part input,
    /// only the optional region is used.
    /// </summary>
    internal static FSharpFunc<Tuple<FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>, TContext, ViewModel.SettingsViewModel<Keys>, ViewModel.ToolsViewModel>, FSharpAsync<FSharpResult<byte[], TError>>> GetCaptureWorkflow<TContext, TError>() {
        return MainApp.CaptureBitmapWorkflow<TContext, TError>.Instance;
    }

    /// <summary>
    /// Converts a WPF ModifierKeys value, stored as a boxed long, into the matching WinForms Keys
    /// value. It is handed to the file system as the converter for stored modifiers.
    /// </summary>
    internal sealed class ModifierToKeys : FSharpFunc<object, Keys> {
        internal ModifierToKeys() {
        }
        public override Keys Invoke(object value) {
            // The argument must be a boxed long. A boxed int or any other type throws
            // InvalidCastException at this unboxing.
            System.Windows.Input.ModifierKeys modifier = (System.Windows.Input.ModifierKeys)(int)(long)value;
            switch (modifier) {
            case System.Windows.Input.ModifierKeys.Alt:
                return Keys.Alt;
            case System.Windows.Input.ModifierKeys.Control:
                return Keys.Control;
            case System.Windows.Input.ModifierKeys.Shift:
                return Keys.Shift;
            // The Windows modifier maps to the left Windows key, because WinForms Keys has no
            // Windows modifier flag.
            case System.Windows.Input.ModifierKeys.Windows:
                return Keys.LWin;
            // Only the four single modifiers map. None (0) or a combination such as Alt|Control
            // (3) throws MatchFailureException.
            default:
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPen.Win\\EpicPen.Win.fs", 453, 15);
            }
        }
        internal static readonly ModifierToKeys Instance = new ModifierToKeys();
    }

    /// <summary>
    /// Treats a boxed long as the numeric value of a Keys member with no lookup in between. The
    /// long is narrowed to int first.
    /// </summary>
    internal sealed class LongToKeys : FSharpFunc<object, Keys> {
        internal LongToKeys() {
        }
        public override Keys Invoke(object value) {
            return (Keys)(int)(long)value;
        }
        internal static readonly LongToKeys Instance = new LongToKeys();
    }

    /// <summary>
    /// Maps a WPF Key to WinForms Keys by its enum name rather than its number, since the two enums
    /// number their keys differently. For example, Key.A becomes "A" and then Keys.A. The argument
    /// must be a boxed long, as in the other converters.
    /// </summary>
    internal sealed class KeyNameToKeys : FSharpFunc<object, Keys> {
        internal KeyNameToKeys() {
        }
        public override Keys Invoke(object value) {
            System.Windows.Input.Key key = (System.Windows.Input.Key)(int)(long)value;
            string name = key.ToString();
            Keys result = Keys.O;
            Enum.TryParse<Keys>(name, out result);
            return result;
        }
        internal static readonly KeyNameToKeys Instance = new KeyNameToKeys();
    }

    /// <summary>
    /// Supplies defaultSettings to the file system. It reads the property on each invocation rather
    /// than keeping an earlier value.
    /// </summary>
    internal sealed class DefaultSettingsProvider : FSharpFunc<Unit, Settings.EPSettings<Keys>> {
        internal DefaultSettingsProvider() {
        }
        public override Settings.EPSettings<Keys> Invoke(Unit unitVar0) {
            return MainApp.defaultSettings;
        }
        internal static readonly DefaultSettingsProvider Instance = new DefaultSettingsProvider();
    }

    /// <summary>
    /// Tells whether a path names one of the product's own binaries. The file name must start with
    /// a prefix chosen from the current product and end in .dll or .exe.
    /// </summary>
    internal sealed class IsProductBinary : FSharpFunc<string, bool> {
        internal IsProductBinary() {
        }
        public override bool Invoke(string path) {
            string fileName = System.IO.Path.GetFileName(path);
            string prefix;
            // The product is read on every call, so the prefix follows the current shared state.
            if (MainApp.product == EpicPenCommonUtils.Product.EpicPen) {
                prefix = "epicpen";
            } else {
                prefix = "tokyo";
            }
            // The prefix test ignores case. So "C:\app\EpicPenCore.dll" matches when the product
            // is EpicPen, and "TokyoHelper.exe" matches for any other product.
            if (fileName.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)) {
                // The extension checks use the default culture-sensitive, case-sensitive
                // comparison. So "EpicPenCore.DLL" is rejected even though its prefix matches.
                if (fileName.EndsWith(".dll")) {
                    return true;
                }
                return fileName.EndsWith(".exe");
            }
            return false;
        }
        internal static readonly IsProductBinary Instance = new IsProductBinary();
    }

    /// <summary>
    /// Turns a timestamp signature into its UTC instant. Reading .Value throws
    /// InvalidOperationException when the signature carries no timestamp date, so every input must
    /// have one.
    /// </summary>
    internal sealed class TimestampToUtcDate : FSharpFunc<AuthenticodeExaminer.TimestampSignature, DateTime> {
        internal TimestampToUtcDate() {
        }
        public override DateTime Invoke(AuthenticodeExaminer.TimestampSignature signature) {
            DateTimeOffset timestamp = signature.TimestampDateTime.Value;
            return timestamp.UtcDateTime;
        }
        internal static readonly TimestampToUtcDate Instance = new TimestampToUtcDate();
    }

    /// <summary>
    /// Projects every timestamp of an Authenticode signature to a UTC DateTime. Map is lazy, so the
    /// conversion, and any exception it throws, happens only when the sequence is enumerated.
    /// </summary>
    internal sealed class SignatureTimestamps : FSharpFunc<AuthenticodeExaminer.AuthenticodeSignature, System.Collections.Generic.IEnumerable<DateTime>> {
        internal SignatureTimestamps() {
        }
        public override System.Collections.Generic.IEnumerable<DateTime> Invoke(AuthenticodeExaminer.AuthenticodeSignature signature) {
            System.Collections.Generic.IReadOnlyList<AuthenticodeExaminer.TimestampSignature> timestamps = signature.TimestampSignatures;
            return SeqModule.Map<AuthenticodeExaminer.TimestampSignature, DateTime>(MainApp.TimestampToUtcDate.Instance, timestamps);
        }
        internal static readonly SignatureTimestamps Instance = new SignatureTimestamps();
    }

    /// <summary>
    /// Returns false only for a Valid check result and true for every other result.
    /// </summary>
    internal sealed class IsSignatureChecked : FSharpFunc<Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>>, bool> {
        internal IsSignatureChecked() {
        }
        public override bool Invoke(Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>> tupledArg) {
            switch (tupledArg.Item1) {
            case AuthenticodeExaminer.SignatureCheckResult.Valid:
                return false;
            default:
                return true;
            }
        }
        internal static readonly IsSignatureChecked Instance = new IsSignatureChecked();
    }

    internal sealed class SignatureTimestampOption : FSharpFunc<Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>>, FSharpOption<DateTime>> {
        internal SignatureTimestampOption() {
        }
        public override FSharpOption<DateTime> Invoke(Tuple<AuthenticodeExaminer.SignatureCheckResult, FSharpOption<DateTime>> tupledArg) {
            return tupledArg.Item2;
        }
        internal static readonly SignatureTimestampOption Instance = new SignatureTimestampOption();
    }

    /// <summary>
    /// Predicate used by TryGetArgValue: an exact, case-sensitive ordinal comparison against key.
    /// So "-Silent_Mode" does not match "-silent_mode".
    /// </summary>
    internal sealed class ArgKeyMatcher : FSharpFunc<string, bool> {

        public string key;

        internal ArgKeyMatcher(string key) {
            this.key = key;
        }

        public override bool Invoke(string y) {
            return string.Equals(key, y);
        }
    }

    /// <summary>
    /// Predicate matching the activation-code flag "-ac" exactly, used by ParseInstallerMode.
    /// </summary>
    internal sealed class AcArgMatcher : FSharpFunc<string, bool> {
        internal AcArgMatcher() {
        }
        public override bool Invoke(string y) {
            return string.Equals("-ac", y);
        }
        internal static readonly AcArgMatcher Instance = new AcArgMatcher();
    }

    /// <summary>
    /// Reports whether the run-on-startup registry value points at regKeyPath. Both the key and the
    /// expected path are captured when the object is built.
    /// </summary>
    internal sealed class RegistryRunOnStartupCheck : FSharpFunc<Unit, bool> {

        public string regKeyPath;

        public Microsoft.Win32.RegistryKey registryKey;

        internal RegistryRunOnStartupCheck(string regKeyPath, Microsoft.Win32.RegistryKey registryKey) {
            this.regKeyPath = regKeyPath;
            this.registryKey = registryKey;
        }

        public override bool Invoke(Unit unitVar0) {
            bool success;
            try {
                // The value named "Epic Pen" must equal regKeyPath exactly. A value that is
                // missing reads as null and fails the comparison, and a value that is not a string
                // throws on the cast. Any exception, including one from the key itself, yields
                // false.
                success = string.Equals((string)this.registryKey.GetValue("Epic Pen"), this.regKeyPath);
            } catch (Exception) {
                success = false;
            }
            return success;
        }
    }

    /// <summary>
    /// Forwards the wanted on/off state, together with the captured path and key, to
    /// SetRunOnLoginRegistryValue, and returns unit.
    /// </summary>
    internal sealed class SetRunOnStartup : FSharpFunc<bool, Unit> {

        public string regKeyPath;

        public Microsoft.Win32.RegistryKey registryKey;

        internal SetRunOnStartup(string regKeyPath, Microsoft.Win32.RegistryKey registryKey) {
            this.regKeyPath = regKeyPath;
            this.registryKey = registryKey;
        }

        public override Unit Invoke(bool runOnStartUp) {
            MainApp.SetRunOnLoginRegistryValue(this.regKeyPath, this.registryKey, runOnStartUp);
            return null;
        }
    }

    /// <summary>
    /// Converts a WinForms Screen into the app's ScreenInfo. It copies the bounds and measures that
    /// screen's DPI scale at conversion time.
    /// </summary>
    internal sealed class ScreenToScreenInfo : FSharpFunc<System.Windows.Forms.Screen, MelriTra.InkWindow.ScreenInfo> {
        internal ScreenToScreenInfo() {
        }
        public override MelriTra.InkWindow.ScreenInfo Invoke(System.Windows.Forms.Screen screen) {
            string deviceName = screen.DeviceName;

            // The device name serves as both the name and the id.
            string id = screen.DeviceName;

            bool primary = screen.Primary;

            int x = screen.Bounds.X;

            int y = screen.Bounds.Y;

            int width = screen.Bounds.Width;
            return new MelriTra.InkWindow.ScreenInfo(deviceName, primary, id, new MelriTra.InkWindow.Rect(x, y, width, screen.Bounds.Height), MainApp.GetScreenDpiScale(screen));
        }
        internal static readonly ScreenToScreenInfo Instance = new ScreenToScreenInfo();
    }

    /// <summary>
    /// Loop condition for PipeListenLoop. It never turns false, so the pipe loop never ends on its
    /// own.
    /// </summary>
    internal sealed class AlwaysTrue : FSharpFunc<Unit, bool> {
        internal AlwaysTrue() {
        }
        public override bool Invoke(Unit unitVar) {
            return true;
        }
        internal static readonly AlwaysTrue Instance = new AlwaysTrue();
    }

    /// <summary>
    /// End-of-connection step. It disposes the reader and, while the pipe still reports a client,
    /// waits for the pipe to drain and then disposes the server end.
    /// </summary>
    internal sealed class DisposePipeReader : FSharpFunc<Unit, FSharpAsync<Unit>> {

        public System.IO.Pipes.NamedPipeServerStream namedPipeServerStream;

        public System.IO.StreamReader streamReader;

        internal DisposePipeReader(System.IO.Pipes.NamedPipeServerStream namedPipeServerStream, System.IO.StreamReader streamReader) {
            this.namedPipeServerStream = namedPipeServerStream;
            this.streamReader = streamReader;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            // Runs once per connection, only after the message has been handled. The reader is
            // disposed first.
            this.streamReader.Dispose();

            if (this.namedPipeServerStream.IsConnected) {

                // WaitForPipeDrain blocks until the client has read everything written to the
                // pipe, so nothing unread is lost when the server end closes.
                this.namedPipeServerStream.WaitForPipeDrain();
                this.namedPipeServerStream.Dispose();
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    /// <summary>
    /// Continuation that ignores its unit input and returns the async given at construction. Here
    /// that async is the pipe cleanup.
    /// </summary>
    internal sealed class ComputationThen : FSharpFunc<Unit, FSharpAsync<Unit>> {

        public FSharpAsync<Unit> computation2;

        internal ComputationThen(FSharpAsync<Unit> computation2) {
            this.computation2 = computation2;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar0) {
            return this.computation2;
        }
    }

    /// <summary>
    /// Async step that runs computation1 and then the async produced by part2, which is the message
    /// handling followed by cleanup.
    /// </summary>
    internal sealed class BindThen : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {

        public FSharpAsync<Unit> computation1;

        public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

        internal BindThen(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2) {
            this.computation1 = computation1;
            this.part2 = part2;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
        }
    }

    /// <summary>
    /// Acts on one line read from the command pipe, then schedules cleanup of that connection. A
    /// start message carrying -kill signals processKillRequested. Any other start message shows the
    /// main toolbar unless it carries -startup.
    /// </summary>
    internal sealed class HandleCommandLine : FSharpFunc<string, FSharpAsync<Unit>> {

        public Subject<Unit> processKillRequested;

        public Subject<Unit> showMainToolbar;

        public System.IO.Pipes.NamedPipeServerStream namedPipeServerStream;

        public System.IO.StreamReader streamReader;

        internal HandleCommandLine(Subject<Unit> processKillRequested, Subject<Unit> showMainToolbar, System.IO.Pipes.NamedPipeServerStream namedPipeServerStream, System.IO.StreamReader streamReader) {
            this.processKillRequested = processKillRequested;
            this.showMainToolbar = showMainToolbar;
            this.namedPipeServerStream = namedPipeServerStream;
            this.streamReader = streamReader;
        }

        public override FSharpAsync<Unit> Invoke(string str) {
            FSharpAsync<Unit> getProcessMessage;

            // Only lines starting with "EpicPenStart: ", trailing space included, take effect. A
            // null line (the client closed before sending anything), an empty line or any other
            // text goes straight to cleanup.
            if (!string.IsNullOrEmpty(str) && str.StartsWith("EpicPenStart: ")) {

                // The rest is split on single spaces with empty entries kept. So "EpicPenStart:
                // -startup  -kill" yields "-startup", "", "-kill", and an empty token never
                // matches a flag.
                string[] array = str.Substring("EpicPenStart: ".Length).Split(new[] { ' ' }, StringSplitOptions.None);
                bool seenFlag = false;
                int num = 0;

                // The search stops at the first match, so seenFlag ends true exactly when some
                // token equals "-kill".
                while (!seenFlag && num < array.Length) {
                    seenFlag = string.Equals("-kill", array[num]);
                    num = num + 1;
                }

                // -kill takes precedence. "EpicPenStart: -startup -kill" only requests the kill
                // and never shows the toolbar.
                if (seenFlag) {

                    this.processKillRequested.OnNext(null);
                    getProcessMessage = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                } else {

                    seenFlag = false;
                    num = 0;

                    while (!seenFlag && num < array.Length) {
                        seenFlag = string.Equals("-startup", array[num]);
                        num = num + 1;
                    }

                    // "EpicPenStart: -foo" shows the toolbar, while "EpicPenStart: -startup"
                    // signals nothing. OnNext runs the subscribers synchronously on the thread
                    // running this async.
                    if (!seenFlag) {

                        this.showMainToolbar.OnNext(null);
                    }
                    getProcessMessage = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
            } else {

                getProcessMessage = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
            // Cleanup is wrapped in Delay, so disposal happens when the chain reaches it, after
            // the subjects have been signalled, and not while the chain is being built.
            FSharpAsync<Unit> cleanup = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new MainApp.DisposePipeReader(this.namedPipeServerStream, this.streamReader));
            FSharpFunc<Unit, FSharpAsync<Unit>> next = new MainApp.ComputationThen(cleanup);
            // The message step and the cleanup are chained in that order. An exception from the
            // message step propagates and skips the cleanup step.
            return AsyncPrimitives.MakeAsync<Unit>(new MainApp.BindThen(getProcessMessage, next));
        }
    }

    /// <summary>
    /// Async step that awaits the line read from the pipe and passes it, possibly null, to
    /// HandleCommandLine.
    /// </summary>
    internal sealed class ReadCommandBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {

        public FSharpAsync<string> computation;

        public FSharpFunc<string, FSharpAsync<Unit>> binder;

        internal ReadCommandBind(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<Unit>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, string>(ctxt, this.computation, this.binder);
        }
    }

    /// <summary>
    /// Runs once a client has connected. It reads one line from the pipe and hands it, together
    /// with the reader and pipe, to HandleCommandLine.
    /// </summary>
    internal sealed class ReadPipeLine : FSharpFunc<Unit, FSharpAsync<Unit>> {

        public Subject<Unit> processKillRequested;

        public Subject<Unit> showMainToolbar;

        public System.IO.Pipes.NamedPipeServerStream namedPipeServerStream;

        internal ReadPipeLine(Subject<Unit> processKillRequested, Subject<Unit> showMainToolbar, System.IO.Pipes.NamedPipeServerStream namedPipeServerStream) {
            this.processKillRequested = processKillRequested;
            this.showMainToolbar = showMainToolbar;
            this.namedPipeServerStream = namedPipeServerStream;
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg2) {
            // The same reader object goes on to HandleCommandLine, so the reader disposed after
            // handling is exactly the one opened here.
            System.IO.StreamReader streamReader = new System.IO.StreamReader(this.namedPipeServerStream);

            // Exactly one line is read per connection. ReadLineAsync yields null if the stream
            // ends before any characters arrive.
            FSharpAsync<string> rResult = FSharpAsync.AwaitTask<string>(streamReader.ReadLineAsync());
            FSharpFunc<string, FSharpAsync<Unit>> rNext = new MainApp.HandleCommandLine(this.processKillRequested, this.showMainToolbar, this.namedPipeServerStream, streamReader);
            return AsyncPrimitives.MakeAsync<Unit>(new MainApp.ReadCommandBind(rResult, rNext));
        }
    }

    /// <summary>
    /// Async step that awaits the client connection and then runs the read step built for that
    /// pipe.
    /// </summary>
    internal sealed class WaitForConnectionBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {

        public FSharpAsync<Unit> computation;

        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        internal WaitForConnectionBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
        }
    }

    /// <summary>
    /// Body of one pipe-loop iteration. It creates a new server pipe, awaits a client, reads one
    /// line, acts on it and cleans up.
    /// </summary>
    internal sealed class CreatePipeServer : FSharpFunc<Unit, FSharpAsync<Unit>> {

        public Subject<Unit> processKillRequested;

        public Subject<Unit> showMainToolbar;

        internal CreatePipeServer(Subject<Unit> processKillRequested, Subject<Unit> showMainToolbar) {
            this.processKillRequested = processKillRequested;
            this.showMainToolbar = showMainToolbar;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            System.IO.Pipes.PipeSecurity pipeSecurity = new System.IO.Pipes.PipeSecurity();

            System.Security.Principal.SecurityIdentifier identity = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);

            System.IO.Pipes.PipeAccessRule rule = new System.IO.Pipes.PipeAccessRule(identity, System.IO.Pipes.PipeAccessRights.ReadWrite, System.Security.AccessControl.AccessControlType.Allow);
            pipeSecurity.AddAccessRule(rule);

            // The pipe is opened for both directions, allows up to 10 instances of the same name,
            // uses byte mode and asynchronous I/O, and has 1024-byte buffers. The loop awaits each
            // connection before creating the next instance, so one instance at a time waits here.
            System.IO.Pipes.NamedPipeServerStream namedPipeServerStream = new System.IO.Pipes.NamedPipeServerStream("QuaneVio.EpicPen.commandPipe", System.IO.Pipes.PipeDirection.InOut, 10, System.IO.Pipes.PipeTransmissionMode.Byte, System.IO.Pipes.PipeOptions.Asynchronous, 1024, 1024);
            // Nothing is read until a client connects, and the iteration waits here for as long as
            // that takes.
            FSharpAsync<Unit> rResult = FSharpAsync.AwaitTask(namedPipeServerStream.WaitForConnectionAsync());
            FSharpFunc<Unit, FSharpAsync<Unit>> rNext = new MainApp.ReadPipeLine(this.processKillRequested, this.showMainToolbar, namedPipeServerStream);
            return AsyncPrimitives.MakeAsync<Unit>(new MainApp.WaitForConnectionBind(rResult, rNext));
        }
    }

    /// <summary>
    /// Builds the endless command-pipe listener. Both subjects are shared by every connection, so
    /// subscribers see signals from any client.
    /// </summary>
    internal sealed class PipeListenLoop : FSharpFunc<Unit, FSharpAsync<Unit>> {

        public Subject<Unit> processKillRequested;

        public Subject<Unit> showMainToolbar;

        internal PipeListenLoop(Subject<Unit> processKillRequested, Subject<Unit> showMainToolbar) {
            this.processKillRequested = processKillRequested;
            this.showMainToolbar = showMainToolbar;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            // Delay rebuilds CreatePipeServer's async on every pass, which is what gives each
            // connection a fresh pipe. The loop ends only if an iteration throws, because the
            // exception escapes While.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.While(MainApp.AlwaysTrue.Instance, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new MainApp.CreatePipeServer(this.processKillRequested, this.showMainToolbar)));
        }
    }

    /// <summary>
    /// Last link of the curried formatter chain. It passes the fourth integer to the partially
    /// applied format and returns the finished string.
    /// </summary>
    internal sealed class BitBltFormatStep1 : FSharpFunc<int, string> {

        public FSharpFunc<int, string> format;

        internal BitBltFormatStep1(FSharpFunc<int, string> format) {
            this.format = format;
        }

        public override string Invoke(int arg40) {
            return this.format.Invoke(arg40);
        }
    }

    /// <summary>
    /// Takes the third integer and wraps the remaining one-argument formatter in BitBltFormatStep1.
    /// </summary>
    internal sealed class BitBltFormatStep2 : FSharpFunc<int, FSharpFunc<int, string>> {

        public FSharpFunc<int, FSharpFunc<int, string>> format;

        internal BitBltFormatStep2(FSharpFunc<int, FSharpFunc<int, string>> format) {
            this.format = format;
        }

        public override FSharpFunc<int, string> Invoke(int arg30) {
            FSharpFunc<int, string> rest = this.format.Invoke(arg30);
            return new MainApp.BitBltFormatStep1(rest);
        }
    }

    internal sealed class BitBltFormatStep3 : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> {

        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> format;

        internal BitBltFormatStep3(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> format) {
            this.format = format;
        }

        public override FSharpFunc<int, FSharpFunc<int, string>> Invoke(int arg20) {
            FSharpFunc<int, FSharpFunc<int, string>> rest = this.format.Invoke(arg20);
            return new MainApp.BitBltFormatStep2(rest);
        }
    }

    /// <summary>
    /// First link of the chain. It takes x, and the chain then takes y, width and height one step
    /// at a time. For example, 0, 0, 1920, 1080 produce "BitBlt x y width height: 0 0 1920 1080".
    /// </summary>
    internal sealed class BitBltFormatStep4 : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> {

        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> format;

        internal BitBltFormatStep4(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> format) {
            this.format = format;
        }

        public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> Invoke(int arg10) {
            FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> rest = this.format.Invoke(arg10);
            return new MainApp.BitBltFormatStep3(rest);
        }
    }

    /// <summary>
    /// Async body that completes at once, successfully, with the stored Result value. This holds
    /// even when that Result is itself an error case.
    /// </summary>
    internal sealed class SuccessResult<TError> : FSharpFunc<AsyncActivation<FSharpResult<byte[], TError>>, AsyncReturn> {

        public FSharpResult<byte[], TError> value;

        internal SuccessResult(FSharpResult<byte[], TError> value) {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpResult<byte[], TError>> ctxt) {
            return AsyncActivation<FSharpResult<byte[], TError>>.Success(ctxt, this.value);
        }
    }

    internal sealed partial class BitmapCaptureStep<TError> : FSharpFunc<Unit, FSharpAsync<FSharpResult<byte[], TError>>> {

        /// <summary>
        /// The optional capture region: None, or a screen-relative rect paired with its screen.
        /// </summary>
        public FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>> rect;

        internal BitmapCaptureStep(FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>> rect) {
            this.rect = rect;
        }
    }

    internal sealed class CaptureBitmapWorkflow<TContext, TError> : FSharpFunc<Tuple<FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>, TContext, ViewModel.SettingsViewModel<Keys>, ViewModel.ToolsViewModel>, FSharpAsync<FSharpResult<byte[], TError>>> {
        internal CaptureBitmapWorkflow() {
        }

        /// <summary>
        /// Only the first tuple item is used; the context and view models are ignored. Delay means
        /// the capture step runs each time the returned async is started, not when this function is
        /// applied.
        /// </summary>
        public override FSharpAsync<FSharpResult<byte[], TError>> Invoke(Tuple<FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>, TContext, ViewModel.SettingsViewModel<Keys>, ViewModel.ToolsViewModel> tupledArg) {
            FSharpOption<Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>> rect = tupledArg.Item1;
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpResult<byte[], TError>>(new MainApp.BitmapCaptureStep<TError>(rect));
        }
        internal static readonly CaptureBitmapWorkflow<TContext, TError> Instance = new CaptureBitmapWorkflow<TContext, TError>();
    }

    /// <summary>
    /// Lists all monitors as ScreenInfo values for screen-layout queries.
    /// </summary>
    internal sealed class ListScreens : FSharpFunc<Unit, FSharpList<MelriTra.InkWindow.ScreenInfo>> {

        public bool testMode;

        public FSharpFunc<System.Windows.Forms.Screen, MelriTra.InkWindow.ScreenInfo> screenToScreenInfo;

        internal ListScreens(bool testMode, FSharpFunc<System.Windows.Forms.Screen, MelriTra.InkWindow.ScreenInfo> screenToScreenInfo) {
            this.testMode = testMode;
            this.screenToScreenInfo = screenToScreenInfo;
        }

        public override FSharpList<MelriTra.InkWindow.ScreenInfo> Invoke(Unit unitVar0) {
            // Screens are read fresh on every call, so the list follows the current monitor layout
            // and keeps Screen.AllScreens order. Each entry's DPI is measured during conversion.
            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
            FSharpList<MelriTra.InkWindow.ScreenInfo> screenInfos = SeqModule.ToList<MelriTra.InkWindow.ScreenInfo>(SeqModule.Map<System.Windows.Forms.Screen, MelriTra.InkWindow.ScreenInfo>(this.screenToScreenInfo, screens));

            if (this.testMode) {

                return ListModule.Skip<MelriTra.InkWindow.ScreenInfo>(0, screenInfos);
            }
            return screenInfos;
        }
    }

    /// <summary>
    /// Async body that completes at once with the stored bool.
    /// </summary>
    internal sealed class BoolResult : FSharpFunc<AsyncActivation<bool>, AsyncReturn> {

        public bool value;

        internal BoolResult(bool value) {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<bool> ctxt) {
            return AsyncActivation<bool>.Success(ctxt, this.value);
        }
    }

    /// <summary>
    /// Shows a Yes/No message box when its async runs.
    /// </summary>
    internal sealed class ShowYesNoAsync : FSharpFunc<Unit, FSharpAsync<bool>> {

        public string message;

        public string caption;

        internal ShowYesNoAsync(string message, string caption) {
            this.message = message;
            this.caption = caption;
        }

        public override FSharpAsync<bool> Invoke(Unit unitVar) {
            // The box blocks the thread running the async until the user answers. Only Yes gives
            // true, and the error icon is used every time.
            bool answeredYes = System.Windows.MessageBoxResult.Yes == System.Windows.MessageBox.Show(this.message, this.caption, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Error);
            return AsyncPrimitives.MakeAsync<bool>(new MainApp.BoolResult(answeredYes));
        }
    }

    /// <summary>
    /// Takes a (message, caption) pair and returns an async prompt that is shown only when that
    /// async is started.
    /// </summary>
    internal sealed class YesNoPrompt : FSharpFunc<Tuple<string, string>, FSharpAsync<bool>> {
        internal YesNoPrompt() {
        }

        public override FSharpAsync<bool> Invoke(Tuple<string, string> tupledArg) {
            string message = tupledArg.Item1;
            string caption = tupledArg.Item2;
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<bool>(new MainApp.ShowYesNoAsync(message, caption));
        }
        internal static readonly YesNoPrompt Instance = new YesNoPrompt();
    }

    /// <summary>
    /// Shared async body that completes at once with unit.
    /// </summary>
    internal sealed class UnitSuccess : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
        internal UnitSuccess() {
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncActivation<Unit>.Success(ctxt, null);
        }
        internal static readonly UnitSuccess Instance = new UnitSuccess();
    }

    /// <summary>
    /// Shows an OK-only message box when its async runs. showError chooses between the error icon
    /// and no icon.
    /// </summary>
    internal sealed class ShowMessageAsync : FSharpFunc<Unit, FSharpAsync<Unit>> {

        public string message;

        public string caption;

        public bool showError;

        internal ShowMessageAsync(string message, string caption, bool showError) {
            this.message = message;
            this.caption = caption;
            this.showError = showError;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            System.Windows.MessageBoxImage image;
            if (this.showError) {
                image = System.Windows.MessageBoxImage.Error;
            } else {
                image = System.Windows.MessageBoxImage.None;
            }
            // This call blocks until the box is dismissed, so the async completes only after the
            // user closes it.
            System.Windows.MessageBox.Show(this.message, this.caption, System.Windows.MessageBoxButton.OK, image);
            return AsyncPrimitives.MakeAsync<Unit>(MainApp.UnitSuccess.Instance);
        }
    }

    /// <summary>
    /// Takes (message, caption, showError) and returns an async that shows the box only when it is
    /// started.
    /// </summary>
    internal sealed class ShowMessageFunc : FSharpFunc<Tuple<string, string, bool>, FSharpAsync<Unit>> {
        internal ShowMessageFunc() {
        }

        public override FSharpAsync<Unit> Invoke(Tuple<string, string, bool> tupledArg) {
            string message = tupledArg.Item1;
            string caption = tupledArg.Item2;
            bool showError = tupledArg.Item3;
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new MainApp.ShowMessageAsync(message, caption, showError));
        }
        internal static readonly ShowMessageFunc Instance = new ShowMessageFunc();
    }

    /// <summary>
    /// Registers one hot key, described by the given subject, with HotKeyManager. It uses the
    /// callbacks, state streams, dispatcher and window handle captured when the function was built.
    /// </summary>
    internal sealed class CreateHotKeyFunc : FSharpFunc<BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>>, Unit> {

        public FSharpFunc<Unit, Unit> keyUp;

        public FSharpFunc<Unit, Unit> keyDown;

        public IObservable<bool> keyDownStates;

        public IObservable<bool> keyUpStates;

        public System.Windows.Threading.Dispatcher dispacter;

        public nint window;

        internal CreateHotKeyFunc(FSharpFunc<Unit, Unit> keyUp, FSharpFunc<Unit, Unit> keyDown, IObservable<bool> keyDownStates, IObservable<bool> keyUpStates, System.Windows.Threading.Dispatcher dispacter, nint window) {
            this.keyUp = keyUp;
            this.keyDown = keyDown;
            this.keyDownStates = keyDownStates;
            this.keyUpStates = keyUpStates;
            this.dispacter = dispacter;
            this.window = window;
        }

        public override Unit Invoke(BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>> hotKey) {
            HotKeyManager.createHotKey(this.keyUp, this.keyDown, this.dispacter, this.window, this.keyDownStates, this.keyUpStates, hotKey);
            return null;
        }
    }

    /// <summary>
    /// Builds the hot-key registration function. It takes the key-up and key-down callbacks and the
    /// two state streams, and adds the parent window's dispatcher and HWND.
    /// </summary>
    internal sealed class HotKeyFactory : FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>>, Unit>> {

        public System.Windows.Window parentWindow;

        internal HotKeyFactory(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override FSharpFunc<BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>>, Unit> Invoke(Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>> tupledArg) {
            FSharpFunc<Unit, Unit> keyUp = tupledArg.Item1;

            FSharpFunc<Unit, Unit> keyDown = tupledArg.Item2;

            IObservable<bool> keyDownStates = tupledArg.Item3;

            IObservable<bool> keyUpStates = tupledArg.Item4;

            System.Windows.Threading.Dispatcher dispacter = this.parentWindow.Dispatcher;

            // WindowInteropHelper.Handle is zero until the window has an HWND, so this factory
            // must be applied after the handle exists. The handle captured here is reused for
            // every hot key registered through the returned function.
            nint window = new System.Windows.Interop.WindowInteropHelper(this.parentWindow).Handle;
            return new MainApp.CreateHotKeyFunc(keyUp, keyDown, keyDownStates, keyUpStates, dispacter, window);
        }
    }

    /// <summary>
    /// Registers the built-in Shift hot keys on the parent window, using the same callbacks and
    /// state streams for all of them.
    /// </summary>
    internal sealed class RegisterDefaultHotKeys : FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit> {

        public System.Windows.Window parentWindow;

        internal RegisterDefaultHotKeys(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override Unit Invoke(Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>> tupledArg) {
            FSharpFunc<Unit, Unit> keyUp = tupledArg.Item1;

            FSharpFunc<Unit, Unit> keyDown = tupledArg.Item2;

            IObservable<bool> keyDownStates = tupledArg.Item3;

            IObservable<bool> keyUpStates = tupledArg.Item4;
            // There are four registrations: left Shift and right Shift alone, then each of them
            // again with Shift in the accompanying key list.
            FSharpList<Tuple<Keys, FSharpList<Keys>>> keys =
                FSharpList<Tuple<Keys, FSharpList<Keys>>>.Cons(new Tuple<Keys, FSharpList<Keys>>(Keys.LShiftKey, FSharpList<Keys>.Empty),
                FSharpList<Tuple<Keys, FSharpList<Keys>>>.Cons(new Tuple<Keys, FSharpList<Keys>>(Keys.RShiftKey, FSharpList<Keys>.Empty),
                FSharpList<Tuple<Keys, FSharpList<Keys>>>.Cons(new Tuple<Keys, FSharpList<Keys>>(Keys.LShiftKey, FSharpList<Keys>.Cons(Keys.Shift, FSharpList<Keys>.Empty)),
                FSharpList<Tuple<Keys, FSharpList<Keys>>>.Cons(new Tuple<Keys, FSharpList<Keys>>(Keys.RShiftKey, FSharpList<Keys>.Cons(Keys.Shift, FSharpList<Keys>.Empty)),
                FSharpList<Tuple<Keys, FSharpList<Keys>>>.Empty))));

            foreach (Tuple<Keys, FSharpList<Keys>> entry in keys) {

                Keys key = entry.Item1;

                FSharpList<Keys> rest = entry.Item2;
                // Each entry gets its own BehaviorSubject, seeded with (key, list, true).
                BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>> hotKey = new BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>>(new Tuple<Keys, FSharpList<Keys>, bool>(key, rest, true));
                // The dispatcher and handle are read again for each key, so all four registrations
                // need the window's HWND to exist already.
                HotKeyManager.createHotKey(keyUp, keyDown, this.parentWindow.Dispatcher, new System.Windows.Interop.WindowInteropHelper(this.parentWindow).Handle, keyDownStates, keyUpStates, hotKey);
            }
            return null;
        }
    }

    /// <summary>
    /// Forwards the parameters to the standard ink-window loader, fixing Keys and BitmapImage as
    /// its types.
    /// </summary>
    internal sealed class LoadInkWindow : FSharpFunc<MelriTra.InkWindow.LoadInkWindowParams<Keys, BitmapImage>, MelriTra.InkWindow.InkWindowInfo> {
        internal LoadInkWindow() {
        }

        public override MelriTra.InkWindow.InkWindowInfo Invoke(MelriTra.InkWindow.LoadInkWindowParams<Keys, BitmapImage> pars) {
            return InkWindow.Initialise.loadInkWindowStandard<Keys, BitmapImage>(pars);
        }
        internal static readonly LoadInkWindow Instance = new LoadInkWindow();
    }

    /// <summary>
    /// Returns the installer-stored value named "activationCode", or None as TryGetInstallerValue
    /// reports it.
    /// </summary>
    internal sealed class ReadActivationCode : FSharpFunc<Unit, FSharpOption<string>> {
        internal ReadActivationCode() {
        }

        public override FSharpOption<string> Invoke(Unit unitVar0) {
            return MainApp.TryGetInstallerValue("activationCode");
        }
        internal static readonly ReadActivationCode Instance = new ReadActivationCode();
    }

    /// <summary>
    /// Forwards to EpicPenUI.initialiseUI and returns the BehaviorSubject of double that it
    /// produces.
    /// </summary>
    internal sealed class InitialiseUI : FSharpFunc<ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, BitmapImage>, BehaviorSubject<double>> {
        internal InitialiseUI() {
        }

        public override BehaviorSubject<double> Invoke(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, BitmapImage> pars) {
            return EpicPenUI.initialiseUI(pars);
        }
        internal static readonly InitialiseUI Instance = new InitialiseUI();
    }

    /// <summary>
    /// Exact, case-sensitive match on the property name "ProcessorID". A property spelled
    /// "ProcessorId" would not match.
    /// </summary>
    internal sealed class IsProcessorIdProperty : FSharpFunc<System.Management.PropertyData, bool> {
        internal IsProcessorIdProperty() {
        }

        public override bool Invoke(System.Management.PropertyData o) {
            return string.Equals(o.Name, "ProcessorID");
        }
        internal static readonly IsProcessorIdProperty Instance = new IsProcessorIdProperty();
    }

    /// <summary>
    /// Reads the ProcessorID property of a WMI management object. The result is None when the
    /// property is absent or its value is not a string.
    /// </summary>
    internal sealed class ReadProcessorId : FSharpFunc<System.Management.ManagementObject, FSharpOption<string>> {
        internal ReadProcessorId() {
        }

        public override FSharpOption<string> Invoke(System.Management.ManagementObject o) {
            MainApp.IsProcessorIdProperty isProcessorId = MainApp.IsProcessorIdProperty.Instance;

            // Cast and TryFind walk the property collection lazily and stop at the first property
            // that matches.
            FSharpOption<System.Management.PropertyData> option = SeqModule.TryFind<System.Management.PropertyData>(isProcessorId, SeqModule.Cast<System.Management.PropertyData>(o.Properties));

            if (option == null) {

                return null;
            }

            // `as string` turns a null or non-string value into null, and null returns None below.
            string value = option.Value.Value as string;

            if (value != null) {

                return FSharpOption<string>.Some(value);
            }
            return null;
        }
        internal static readonly ReadProcessorId Instance = new ReadProcessorId();
    }

    /// <summary>
    /// Always returns Some, holding Environment.MachineName.
    /// </summary>
    internal sealed class ReadMachineName : FSharpFunc<Unit, FSharpOption<string>> {
        internal ReadMachineName() {
        }

        public override FSharpOption<string> Invoke(Unit unitVar0) {
            return FSharpOption<string>.Some(Environment.MachineName);
        }
        internal static readonly ReadMachineName Instance = new ReadMachineName();
    }

    /// <summary>
    /// Maps the app's platform-neutral keys to WinForms Keys. Ctrl, Esc and Shift are tested in
    /// that order, and every other case becomes Keys.Z.
    /// </summary>
    internal sealed class CommonKeysToNative : FSharpFunc<MelriTra.Intialise.CommonKeys, Keys> {
        internal CommonKeysToNative() {
        }

        public override Keys Invoke(MelriTra.Intialise.CommonKeys _arg7) {
            if (_arg7.IsCtrl) {

                return Keys.Control;
            }
            if (_arg7.IsEsc) {

                return Keys.Escape;
            }
            if (_arg7.IsShift) {

                return Keys.Shift;
            }
            return Keys.Z;
        }
        internal static readonly CommonKeysToNative Instance = new CommonKeysToNative();
    }

    /// <summary>
    /// Returns the width and height of the rectangle that bounds all monitors, without its origin.
    /// Two 1920x1080 monitors side by side give (3840, 1080).
    /// </summary>
    internal sealed class GetVirtualDesktopSize : FSharpFunc<Unit, Tuple<int, int>> {
        internal GetVirtualDesktopSize() {
        }

        public override Tuple<int, int> Invoke(Unit unitVar0) {
            return new Tuple<int, int>(System.Windows.Forms.SystemInformation.VirtualScreen.Width, System.Windows.Forms.SystemInformation.VirtualScreen.Height);
        }
        internal static readonly GetVirtualDesktopSize Instance = new GetVirtualDesktopSize();
    }

    /// <summary>
    /// Does nothing and returns unit. It serves wherever a unit callback is required.
    /// </summary>
    internal sealed class NoOpUnit : FSharpFunc<Unit, Unit> {
        internal NoOpUnit() {
        }

        public override Unit Invoke(Unit _arg1) {
            return null;
        }
        internal static readonly NoOpUnit Instance = new NoOpUnit();
    }

    /// <summary>
    /// Accepts any object, ignores it and returns unit.
    /// </summary>
    internal sealed class NoOpObject : FSharpFunc<object, Unit> {
        internal NoOpObject() {
        }

        public override Unit Invoke(object _arg1) {
            return null;
        }
        internal static readonly NoOpObject Instance = new NoOpObject();
    }

    /// <summary>
    /// Subscribes to the static DisplaySettingsChanged event. Because the event is static, the
    /// handler stays subscribed until RemoveDisplayChangedHandler is given the very same delegate
    /// instance.
    /// </summary>
    internal sealed class AddDisplayChangedHandler : FSharpFunc<EventHandler, Unit> {
        internal AddDisplayChangedHandler() {
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += eventDelegate;
            return null;
        }
        internal static readonly AddDisplayChangedHandler Instance = new AddDisplayChangedHandler();
    }

    /// <summary>
    /// Unsubscribes a handler from DisplaySettingsChanged. It only has an effect for the exact
    /// delegate instance that was added.
    /// </summary>
    internal sealed class RemoveDisplayChangedHandler : FSharpFunc<EventHandler, Unit> {
        internal RemoveDisplayChangedHandler() {
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= eventDelegate;
            return null;
        }
        internal static readonly RemoveDisplayChangedHandler Instance = new RemoveDisplayChangedHandler();
    }

    /// <summary>
    /// Holds a curried F# callback so that a .NET EventHandler can call it with sender and args.
    /// </summary>
    internal sealed class EventHandlerAdapter {

        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public EventHandlerAdapter(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, EventArgs delegateArg1) {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }

    /// <summary>
    /// Wraps a curried F# callback in an EventHandler. Each call creates a new delegate, so the
    /// caller must keep the instance it added in order to remove it later.
    /// </summary>
    internal sealed class ToEventHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> {
        internal ToEventHandler() {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            return new EventHandler(new MainApp.EventHandlerAdapter(callback).Invoke);
        }
        internal static readonly ToEventHandler Instance = new ToEventHandler();
    }

    /// <summary>
    /// Accepts any object, ignores it and returns unit.
    /// </summary>
    internal sealed class NoOpUnitObject : FSharpFunc<object, Unit> {
        internal NoOpUnitObject() {
        }

        public override Unit Invoke(object _arg1) {
            return null;
        }
        internal static readonly NoOpUnitObject Instance = new NoOpUnitObject();
    }

    /// <summary>
    /// Subscribes to the static SessionSwitch event, which fires on session changes such as lock
    /// and unlock. The same rule about static events applies: remove the exact delegate that was
    /// added.
    /// </summary>
    internal sealed class AddSessionSwitchHandler : FSharpFunc<Microsoft.Win32.SessionSwitchEventHandler, Unit> {
        internal AddSessionSwitchHandler() {
        }

        public override Unit Invoke(Microsoft.Win32.SessionSwitchEventHandler eventDelegate) {
            Microsoft.Win32.SystemEvents.SessionSwitch += eventDelegate;
            return null;
        }
        internal static readonly AddSessionSwitchHandler Instance = new AddSessionSwitchHandler();
    }

    /// <summary>
    /// Unsubscribes a handler from SessionSwitch. It only has an effect for the delegate instance
    /// that was added.
    /// </summary>
    internal sealed class RemoveSessionSwitchHandler : FSharpFunc<Microsoft.Win32.SessionSwitchEventHandler, Unit> {
        internal RemoveSessionSwitchHandler() {
        }

        public override Unit Invoke(Microsoft.Win32.SessionSwitchEventHandler eventDelegate) {
            Microsoft.Win32.SystemEvents.SessionSwitch -= eventDelegate;
            return null;
        }
        internal static readonly RemoveSessionSwitchHandler Instance = new RemoveSessionSwitchHandler();
    }

    /// <summary>
    /// Holds a curried F# callback so that a SessionSwitchEventHandler can call it with sender and
    /// args.
    /// </summary>
    internal sealed class SessionSwitchAdapter {

        public FSharpFunc<object, FSharpFunc<Microsoft.Win32.SessionSwitchEventArgs, Unit>> callback;

        public SessionSwitchAdapter(FSharpFunc<object, FSharpFunc<Microsoft.Win32.SessionSwitchEventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, Microsoft.Win32.SessionSwitchEventArgs delegateArg1) {
            FSharpFunc<object, Microsoft.Win32.SessionSwitchEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }

    /// <summary>
    /// Wraps a callback in a new SessionSwitchEventHandler on every call. Keep the returned
    /// instance if it must be removed later.
    /// </summary>
    internal sealed class ToSessionSwitchHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<Microsoft.Win32.SessionSwitchEventArgs, Unit>>, Microsoft.Win32.SessionSwitchEventHandler> {
        internal ToSessionSwitchHandler() {
        }

        public override Microsoft.Win32.SessionSwitchEventHandler Invoke(FSharpFunc<object, FSharpFunc<Microsoft.Win32.SessionSwitchEventArgs, Unit>> callback) {
            return new Microsoft.Win32.SessionSwitchEventHandler(new MainApp.SessionSwitchAdapter(callback).Invoke);
        }
        internal static readonly ToSessionSwitchHandler Instance = new ToSessionSwitchHandler();
    }

    internal sealed partial class OpenURL : FSharpFunc<string, Unit> {
        internal OpenURL() {
        }
        internal static readonly OpenURL Instance = new OpenURL();
    }

    /// <summary>
    /// Shows a plain WinForms message box and blocks until it is closed.
    /// </summary>
    internal sealed class ShowMessageBox : FSharpFunc<string, Unit> {
        internal ShowMessageBox() {
        }

        public override Unit Invoke(string x) {
            System.Windows.Forms.MessageBox.Show(x);
            return null;
        }
        internal static readonly ShowMessageBox Instance = new ShowMessageBox();
    }

    /// <summary>
    /// Unpacks the six-part tuple and passes it to InkCanvasImpl.createWPFInkCanvas in the same
    /// order: window, ink colour, fade mode, fade period, per-screen DPI scale and initial scale.
    /// </summary>
    internal sealed class CreateWpfInkCanvasFunc : FSharpFunc<Tuple<CrossPlatformUI.Window<Keys>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<MelriTra.InkWindow.StandardInkCanvas, CrossPlatformUI.Container<Keys, BitmapImage>, CrossPlatformUI.Content<Keys, BitmapImage>>> {
        internal CreateWpfInkCanvasFunc() {
        }

        public override Tuple<MelriTra.InkWindow.StandardInkCanvas, CrossPlatformUI.Container<Keys, BitmapImage>, CrossPlatformUI.Content<Keys, BitmapImage>> Invoke(Tuple<CrossPlatformUI.Window<Keys>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double> args) {
            CrossPlatformUI.Window<Keys> win = args.Item1;

            BehaviorSubject<ViewModel.Color> inkColor = args.Item2;

            BehaviorSubject<ViewModel.FadingInkMode> inkFade = args.Item3;

            BehaviorSubject<double> fadingInkPeriod = args.Item4;

            double dpiScalePerScreen = args.Item5;

            double initialScale = args.Item6;
            return InkCanvasImpl.createWPFInkCanvas<Keys, BitmapImage>(win, inkColor, inkFade, fadingInkPeriod, dpiScalePerScreen, initialScale);
        }
        internal static readonly CreateWpfInkCanvasFunc Instance = new CreateWpfInkCanvasFunc();
    }

    /// <summary>
    /// Forwards the window to InkCanvasImpl.createWPFCutout and returns its controller, container
    /// and content.
    /// </summary>
    internal sealed class CreateCutoutFunc : FSharpFunc<CrossPlatformUI.Window<Keys>, Tuple<MelriTra.InkWindow.CutoutController, CrossPlatformUI.Container<Keys, BitmapImage>, CrossPlatformUI.Content<Keys, BitmapImage>>> {
        internal CreateCutoutFunc() {
        }

        public override Tuple<MelriTra.InkWindow.CutoutController, CrossPlatformUI.Container<Keys, BitmapImage>, CrossPlatformUI.Content<Keys, BitmapImage>> Invoke(CrossPlatformUI.Window<Keys> window) {
            return InkCanvasImpl.createWPFCutout<Keys, BitmapImage>(window);
        }
        internal static readonly CreateCutoutFunc Instance = new CreateCutoutFunc();
    }

    /// <summary>
    /// Converts abstract content into a WPF Window and discards the result, so only the
    /// conversion's side effects remain.
    /// </summary>
    internal sealed class ConvertWpfWindow : FSharpFunc<CrossPlatformUI.Content<Keys, BitmapImage>, Unit> {
        internal ConvertWpfWindow() {
        }

        public override Unit Invoke(CrossPlatformUI.Content<Keys, BitmapImage> x) {
            CrossPlatformUIWin.CPtoWPF.abstractToWPF<System.Windows.Window>(x);
            return null;
        }
        internal static readonly ConvertWpfWindow Instance = new ConvertWpfWindow();
    }

    internal sealed partial class LoadBitmapFromStream : FSharpFunc<Tuple<string, System.IO.Stream>, BitmapImage> {
        internal LoadBitmapFromStream() {
        }
        internal static readonly LoadBitmapFromStream Instance = new LoadBitmapFromStream();
    }

    /// <summary>
    /// Tints both the normal and the 2x version of an image with the same colour, so the two
    /// resolutions stay matched.
    /// </summary>
    internal sealed class TintBitmapImage : OptimizedClosures.FSharpFunc<CrossPlatformUI.Color, CrossPlatformUI.BitmapImage<BitmapImage>, CrossPlatformUI.BitmapImage<BitmapImage>> {
        internal TintBitmapImage() {
        }

        public override CrossPlatformUI.BitmapImage<BitmapImage> Invoke(CrossPlatformUI.Color col, CrossPlatformUI.BitmapImage<BitmapImage> img) {
            return new CrossPlatformUI.BitmapImage<BitmapImage>(MainApp.TintImage(col, img.image), MainApp.TintImage(col, img.imageX2));
        }
        internal static readonly TintBitmapImage Instance = new TintBitmapImage();
    }

    /// <summary>
    /// Ends the process at once with exit code 0. Environment.Exit does not return.
    /// </summary>
    internal sealed class ExitProcess : FSharpFunc<Unit, Unit> {
        internal ExitProcess() {
        }

        public override Unit Invoke(Unit unitVar0) {
            Environment.Exit(0);
            return null;
        }
        internal static readonly ExitProcess Instance = new ExitProcess();
    }

    /// <summary>
    /// Disposable whose Dispose does nothing.
    /// </summary>
    internal sealed class NoOpDisposable : IDisposable {

        void IDisposable.Dispose() {
        }
    }

    /// <summary>
    /// Ignores the window and returns a new no-op disposable, so disposing the result has no
    /// effect.
    /// </summary>
    internal sealed class CreateNoOpDisposable : FSharpFunc<CrossPlatformUI.Window<Keys>, IDisposable> {
        internal CreateNoOpDisposable() {
        }

        public override IDisposable Invoke(CrossPlatformUI.Window<Keys> win) {
            return new MainApp.NoOpDisposable();
        }
        internal static readonly CreateNoOpDisposable Instance = new CreateNoOpDisposable();
    }

    internal sealed partial class PngBytesHolder {

        /// <summary>
        /// The PNG data for the holder's action, captured when the holder is built.
        /// </summary>
        public byte[] pngBytes;

        public PngBytesHolder(byte[] pngBytes) {
            this.pngBytes = pngBytes;
        }
    }

    /// <summary>
    /// Runs the holder's action for these bytes on the application's dispatcher thread and waits
    /// for it to finish.
    /// </summary>
    internal sealed class SetClipboardPng : FSharpFunc<byte[], Unit> {
        internal SetClipboardPng() {
        }

        public override Unit Invoke(byte[] pngBytes) {
            // Dispatcher.Invoke is synchronous, so the caller blocks until the action completes.
            // The action also runs on the thread that owns the application's UI, whichever thread
            // calls this. It needs Application.Current to exist.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(new MainApp.PngBytesHolder(pngBytes).Invoke));
            return null;
        }
        internal static readonly SetClipboardPng Instance = new SetClipboardPng();
    }

    /// <summary>
    /// Does nothing and returns unit.
    /// </summary>
    internal sealed class NoOpUnitAction : FSharpFunc<Unit, Unit> {
        internal NoOpUnitAction() {
        }

        public override Unit Invoke(Unit _arg1) {
            return null;
        }
        internal static readonly NoOpUnitAction Instance = new NoOpUnitAction();
    }

    /// <summary>
    /// Subscribes a handler to the parent window's Loaded event.
    /// </summary>
    internal sealed class AddLoadedHandler : FSharpFunc<System.Windows.RoutedEventHandler, Unit> {

        public System.Windows.Window parentWindow;

        internal AddLoadedHandler(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate) {
            this.parentWindow.Loaded += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Unsubscribes a handler from the parent window's Loaded event, matched by delegate instance.
    /// </summary>
    internal sealed class RemoveLoadedHandler : FSharpFunc<System.Windows.RoutedEventHandler, Unit> {

        public System.Windows.Window parentWindow;

        internal RemoveLoadedHandler(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate) {
            this.parentWindow.Loaded -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds a curried F# callback so that a RoutedEventHandler can call it with sender and args.
    /// </summary>
    internal sealed class RoutedEventAdapter {

        public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

        public RoutedEventAdapter(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1) {
            FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }

    /// <summary>
    /// Wraps a callback in a new RoutedEventHandler on every call. The same instance is needed to
    /// remove it later.
    /// </summary>
    internal sealed class ToRoutedEventHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler> {
        internal ToRoutedEventHandler() {
        }

        public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback) {
            return new System.Windows.RoutedEventHandler(new MainApp.RoutedEventAdapter(callback).Invoke);
        }
        internal static readonly ToRoutedEventHandler Instance = new ToRoutedEventHandler();
    }

    /// <summary>
    /// Carries one mouse position from the hook thread to the UI context and publishes it there as
    /// a DPI-scaled offset within the named screen.
    /// </summary>
    internal sealed class MouseLocationPublisher {

        public Subject<Tuple<double, double, string>> globalMouseLocation;

        public string screenName;

        public double scale;

        public int relativeX;

        public int relativeY;

        public MouseLocationPublisher(Subject<Tuple<double, double, string>> globalMouseLocation, string screenName, double scale, int relativeX, int relativeY) {
            this.globalMouseLocation = globalMouseLocation;
            this.screenName = screenName;
            this.scale = scale;
            this.relativeX = relativeX;
            this.relativeY = relativeY;
        }

        internal void Invoke(object state) {
            // Pixel offsets are divided by the screen's scale. For example, a relative x of 1500
            // on a 1.5 screen publishes 1000.
            this.globalMouseLocation.OnNext(new Tuple<double, double, string>(this.relativeX / this.scale, this.relativeY / this.scale, this.screenName));
        }
    }

    /// <summary>
    /// Handles a raw mouse move on the hook thread. It finds the screen under the cursor, converts
    /// the position to an offset from that screen's top-left corner, and posts the result to the UI
    /// context.
    /// </summary>
    internal sealed class MouseMoveHandler : FSharpFunc<Gma.System.MouseKeyHook.MouseEventExtArgs, Unit> {

        public Subject<Tuple<double, double, string>> globalMouseLocation;

        public System.Threading.SynchronizationContext mainSynchronizationContext;

        internal MouseMoveHandler(Subject<Tuple<double, double, string>> globalMouseLocation, System.Threading.SynchronizationContext mainSynchronizationContext) {
            this.globalMouseLocation = globalMouseLocation;
            this.mainSynchronizationContext = mainSynchronizationContext;
        }

        public override Unit Invoke(Gma.System.MouseKeyHook.MouseEventExtArgs args) {
            // The screen is the one containing the point, or the nearest screen if none contains
            // it.
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(args.X, args.Y));
            string screenName = screen.DeviceName;
            double scale = MainApp.GetScreenDpiScale(screen);
            // For example, X=2500 on a screen whose bounds start at 1920 gives 580, and at scale
            // 1.25 the published x is 464.
            int relativeX = args.X - screen.Bounds.X;
            int relativeY = args.Y - screen.Bounds.Y;
            // Post queues the publish on the UI context without waiting, so the subject is fed on
            // the UI thread and the hook thread is not held up.
            this.mainSynchronizationContext.Post(new System.Threading.SendOrPostCallback(new MainApp.MouseLocationPublisher(this.globalMouseLocation, screenName, scale, relativeX, relativeY).Invoke), null);
            return null;
        }
    }

    /// <summary>
    /// Casts the event args to MouseEventExtArgs. Args of any other type throw
    /// InvalidCastException.
    /// </summary>
    internal sealed class ExtractMouseMoveArgs : FSharpFunc<System.Reactive.EventPattern<object>, Gma.System.MouseKeyHook.MouseEventExtArgs> {
        internal ExtractMouseMoveArgs() {
        }

        public override Gma.System.MouseKeyHook.MouseEventExtArgs Invoke(System.Reactive.EventPattern<object> pattern) {
            return (Gma.System.MouseKeyHook.MouseEventExtArgs)pattern.EventArgs;
        }
        internal static readonly ExtractMouseMoveArgs Instance = new ExtractMouseMoveArgs();
    }

    /// <summary>
    /// Publishes on the UI context whether a mouse button is down, taken from the captured event
    /// args.
    /// </summary>
    internal sealed class MouseDownPublisher {

        public BehaviorSubject<bool> globalMouseDownState;

        public Gma.System.MouseKeyHook.MouseEventExtArgs mouseEventArgs;

        public MouseDownPublisher(BehaviorSubject<bool> globalMouseDownState, Gma.System.MouseKeyHook.MouseEventExtArgs mouseEventArgs) {
            this.globalMouseDownState = globalMouseDownState;
            this.mouseEventArgs = mouseEventArgs;
        }

        internal void Invoke(object state) {
            this.globalMouseDownState.OnNext(this.mouseEventArgs.IsMouseButtonDown);
        }
    }

    /// <summary>
    /// Posts each button event to the UI context, so the subject only ever changes on the UI
    /// thread.
    /// </summary>
    internal sealed class MouseDownHandler : FSharpFunc<Gma.System.MouseKeyHook.MouseEventExtArgs, Unit> {

        public BehaviorSubject<bool> globalMouseDownState;

        public System.Threading.SynchronizationContext mainSynchronizationContext;

        internal MouseDownHandler(BehaviorSubject<bool> globalMouseDownState, System.Threading.SynchronizationContext mainSynchronizationContext) {
            this.globalMouseDownState = globalMouseDownState;
            this.mainSynchronizationContext = mainSynchronizationContext;
        }

        public override Unit Invoke(Gma.System.MouseKeyHook.MouseEventExtArgs args) {
            this.mainSynchronizationContext.Post(new System.Threading.SendOrPostCallback(new MainApp.MouseDownPublisher(this.globalMouseDownState, args).Invoke), null);
            return null;
        }
    }

    /// <summary>
    /// Casts button event args to MouseEventExtArgs, the same way as for mouse moves.
    /// </summary>
    internal sealed class ExtractMouseButtonArgs : FSharpFunc<System.Reactive.EventPattern<object>, Gma.System.MouseKeyHook.MouseEventExtArgs> {
        internal ExtractMouseButtonArgs() {
        }

        public override Gma.System.MouseKeyHook.MouseEventExtArgs Invoke(System.Reactive.EventPattern<object> pattern) {
            return (Gma.System.MouseKeyHook.MouseEventExtArgs)pattern.EventArgs;
        }
        internal static readonly ExtractMouseButtonArgs Instance = new ExtractMouseButtonArgs();
    }

    /// <summary>
    /// Body of the mouse listener thread. It installs the global hook, publishes moves and button
    /// state, and then keeps this thread's message loop running.
    /// </summary>
    internal sealed class MouseHookThread {

        public Subject<Tuple<double, double, string>> globalMouseLocation;

        public BehaviorSubject<bool> globalMouseDownState;

        public FSharpRef<Gma.System.MouseKeyHook.IKeyboardMouseEvents> mouseListenerRef;

        public System.Threading.SynchronizationContext mainSynchronizationContext;

        public MouseHookThread(Subject<Tuple<double, double, string>> globalMouseLocation, BehaviorSubject<bool> globalMouseDownState, FSharpRef<Gma.System.MouseKeyHook.IKeyboardMouseEvents> mouseListenerRef, System.Threading.SynchronizationContext mainSynchronizationContext) {
            this.globalMouseLocation = globalMouseLocation;
            this.globalMouseDownState = globalMouseDownState;
            this.mouseListenerRef = mouseListenerRef;
            this.mainSynchronizationContext = mainSynchronizationContext;
        }

        internal void Invoke() {
            // The hook is created on this thread, so its events are delivered through this
            // thread's message loop.
            Gma.System.MouseKeyHook.IKeyboardMouseEvents mouseEvents = Gma.System.MouseKeyHook.Hook.GlobalEvents();
            // The hook object is stored in the shared reference cell, so any code holding the same
            // cell can reach it, for example to dispose it.
            this.mouseListenerRef.contents = mouseEvents;
            EpicPenCommonUtils.Utils.robustSubscribe<Gma.System.MouseKeyHook.MouseEventExtArgs>(new MainApp.MouseMoveHandler(this.globalMouseLocation, this.mainSynchronizationContext), FSharp.Control.Reactive.ObservableModule.map<System.Reactive.EventPattern<object>, Gma.System.MouseKeyHook.MouseEventExtArgs>(MainApp.ExtractMouseMoveArgs.Instance, System.Reactive.Linq.Observable.FromEventPattern(mouseEvents, "MouseMoveExt")));
            // Down and up events are merged into one stream, so globalMouseDownState follows every
            // press and release.
            EpicPenCommonUtils.Utils.robustSubscribe<Gma.System.MouseKeyHook.MouseEventExtArgs>(new MainApp.MouseDownHandler(this.globalMouseDownState, this.mainSynchronizationContext), FSharp.Control.Reactive.ObservableModule.map<System.Reactive.EventPattern<object>, Gma.System.MouseKeyHook.MouseEventExtArgs>(MainApp.ExtractMouseButtonArgs.Instance, System.Reactive.Linq.Observable.Merge<System.Reactive.EventPattern<object>>(System.Reactive.Linq.Observable.FromEventPattern(mouseEvents, "MouseDownExt"), System.Reactive.Linq.Observable.FromEventPattern(mouseEvents, "MouseUpExt"))));
            // Dispatcher.Run pumps messages until this thread's dispatcher shuts down. Without it
            // the hook would receive no events and the thread would end.
            System.Windows.Threading.Dispatcher.Run();
        }
    }

    /// <summary>
    /// Loaded handler. It runs the main initialisation with the captured parameters and only then
    /// starts the mouse-hook thread.
    /// </summary>
    internal sealed class StartMouseListener : FSharpFunc<System.Windows.RoutedEventArgs, Unit> {

        public Subject<Tuple<double, double, string>> globalMouseLocation;

        public BehaviorSubject<bool> globalMouseDownState;

        public FSharpRef<Gma.System.MouseKeyHook.IKeyboardMouseEvents> mouseListenerRef;

        public MelriTra.Intialise.IntialiseEpicPenParams<Keys, BitmapImage> initialisePars;

        internal StartMouseListener(Subject<Tuple<double, double, string>> globalMouseLocation, BehaviorSubject<bool> globalMouseDownState, FSharpRef<Gma.System.MouseKeyHook.IKeyboardMouseEvents> mouseListenerRef, MelriTra.Intialise.IntialiseEpicPenParams<Keys, BitmapImage> initialisePars) {
            this.globalMouseLocation = globalMouseLocation;
            this.globalMouseDownState = globalMouseDownState;
            this.mouseListenerRef = mouseListenerRef;
            this.initialisePars = initialisePars;
        }

        public override Unit Invoke(System.Windows.RoutedEventArgs _arg4) {
            // Every field of the given parameters is copied unchanged except RallaTraInfo, which
            // is always passed as None. Initialisation finishes before the mouse hook thread is
            // started.
            MelriTra.Intialise.intialiseEpicPen<Keys, object, BitmapImage>(new MelriTra.Intialise.IntialiseEpicPenParams<Keys, BitmapImage>(this.initialisePars.product, this.initialisePars.appVersion, this.initialisePars.gitSHA, this.initialisePars.releaseChannel, this.initialisePars.testMode, this.initialisePars.debugMode, this.initialisePars.visualStudioDebugMode, this.initialisePars.buildDate, this.initialisePars.axiom, this.initialisePars.fileSystem, this.initialisePars.defaultSettings, this.initialisePars.OSType, this.initialisePars.OSBuildInfo, this.initialisePars.getScreenLayoutInfo, this.initialisePars.crashMessageBox, this.initialisePars.infoMessageBox, this.initialisePars.installId, this.initialisePars.runOnLoginMode, this.initialisePars.showMainToolbar, this.initialisePars.takeScreenshot, this.initialisePars.createHotKey, this.initialisePars.createShiftHotKey, this.initialisePars.loadInkWindow, this.initialisePars.tryGetInstallerActivationCode, this.initialisePars.initialiseUI, this.initialisePars.localStorageDir, this.initialisePars.machineHardwareUniqueId, this.initialisePars.getMachineFriendlyName, this.initialisePars.webProxy, this.initialisePars.defaultKey, this.initialisePars.commonKeysToNative, this.initialisePars.getVirtualDesktopSize, this.initialisePars.appStoreBuild, this.initialisePars.displaySettingsChanged, this.initialisePars.openURL, this.initialisePars.showMessageBox, this.initialisePars.createWPFInkCanvas, this.initialisePars.createNativeCutout, this.initialisePars.initialWindowToNativeWindow, this.initialisePars.imageFormatConverter, this.initialisePars.colorTintImage, this.initialisePars.forcePro, this.initialisePars.sessionEnding, this.initialisePars.isRunOnStartupSet, this.initialisePars.environmentExit, this.initialisePars.setRunOnStartupSet, this.initialisePars.createInkWindowHook, this.initialisePars.pngBytesToClipboard, this.initialisePars.isProcessTrusted, this.initialisePars.requestProcessTrust, (FSharpOption<MelriTra.Intialise.RallaTraInfo>)null, this.initialisePars.installerMode, this.initialisePars.processKillRequested, this.initialisePars.globalMouseLocation, this.initialisePars.globalMouseDownState));
            // This is the context of the thread raising Loaded, which is the window's UI thread.
            // The hook handlers post their updates to it.
            System.Threading.SynchronizationContext mainSynchronizationContext = System.Threading.SynchronizationContext.Current;
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(new MainApp.MouseHookThread(this.globalMouseLocation, this.globalMouseDownState, this.mouseListenerRef, mainSynchronizationContext).Invoke));
            thread.Name = "Mouse Listener Thread";
            // The thread uses an STA apartment and carries a name. IsBackground stays false, so
            // while its dispatcher runs, this thread keeps the process alive. ExitProcess ends the
            // process anyway through Environment.Exit.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            return null;
        }
    }

    internal sealed class ForegroundWindowWatcher {

        public System.Windows.Window parentWindow;

        public ForegroundWindowWatcher(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        internal void Invoke(nint hWinEventHook, int @event, nint hWnd, int idObject, int idChild, int eventThread, int eventTime) {
            nint foregroundWindow = MainApp.Native.GetForegroundWindow();
            int length = MainApp.Native.GetWindowTextLength(foregroundWindow);
            System.Text.StringBuilder title = new System.Text.StringBuilder(length);
            MainApp.Native.GetWindowText(foregroundWindow, title, length + 1);
            string message = "EVENT_SYSTEM_FOREGROUND title: " + title.ToString();
            System.Windows.Interop.WindowInteropHelper interopHelper = new System.Windows.Interop.WindowInteropHelper(this.parentWindow);
        }
    }

    /// <summary>
    /// Subscribes a handler to the parent window's Initialized event.
    /// </summary>
    internal sealed class AddInitializedHandler : FSharpFunc<EventHandler, Unit> {

        public System.Windows.Window parentWindow;

        internal AddInitializedHandler(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            this.parentWindow.Initialized += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Unsubscribes a handler from the parent window's Initialized event, matched by delegate
    /// instance.
    /// </summary>
    internal sealed class RemoveInitializedHandler : FSharpFunc<EventHandler, Unit> {

        public System.Windows.Window parentWindow;

        internal RemoveInitializedHandler(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override Unit Invoke(EventHandler eventDelegate) {
            this.parentWindow.Initialized -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds a curried F# callback so that a plain EventHandler can call it with sender and args.
    /// </summary>
    internal sealed class EventArgsAdapter {

        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public EventArgsAdapter(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, EventArgs delegateArg1) {
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }

    /// <summary>
    /// Wraps a callback in a new EventHandler on every call. Keep the instance if it must be
    /// removed.
    /// </summary>
    internal sealed class ToEventArgsHandler : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> {
        internal ToEventArgsHandler() {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback) {
            return new EventHandler(new MainApp.EventArgsAdapter(callback).Invoke);
        }
        internal static readonly ToEventArgsHandler Instance = new ToEventArgsHandler();
    }

    /// <summary>
    /// Window-message hook that raises sessionEnding when Windows asks whether the session may end.
    /// </summary>
    internal sealed class SessionEndingHook {

        public Subject<Unit> sessionEnding;

        public SessionEndingHook(Subject<Unit> sessionEnding) {
            this.sessionEnding = sessionEnding;
        }

        internal nint Invoke(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled) {
            // 17 is WM_QUERYENDSESSION. handled is left false and zero is returned, so WPF's
            // default processing of the message still runs.
            if (msg == 17) {
                this.sessionEnding.OnNext(null);
            }
            return IntPtr.Zero;
        }
    }

    /// <summary>
    /// Event handler that attaches SessionEndingHook to the parent window's message stream. It
    /// ignores its event args.
    /// </summary>
    internal sealed class AddSessionEndingHook : FSharpFunc<EventArgs, Unit> {

        public System.Windows.Window parentWindow;

        public Subject<Unit> sessionEnding;

        internal AddSessionEndingHook(System.Windows.Window parentWindow, Subject<Unit> sessionEnding) {
            this.parentWindow = parentWindow;
            this.sessionEnding = sessionEnding;
        }

        public override Unit Invoke(EventArgs _arg9) {
            // HwndSource.FromHwnd returns null while the window has no HWND. This must therefore
            // run after the handle is created, or AddHook throws NullReferenceException.
            System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this.parentWindow).Handle).AddHook(new System.Windows.Interop.HwndSourceHook(new MainApp.SessionEndingHook(this.sessionEnding).Invoke));
            return null;
        }
    }

    /// <summary>
    /// Holds the parent window, a desktop capture object and a call-session id together.
    /// </summary>
    internal sealed class CaptureContext {

        public System.Windows.Window parentWindow;

        public DesktopCaptureCS.DesktopCapture desktopCapture;

        public string callSessionId;

        public CaptureContext(System.Windows.Window parentWindow, DesktopCaptureCS.DesktopCapture desktopCapture, string callSessionId) {
            this.parentWindow = parentWindow;
            this.desktopCapture = desktopCapture;
            this.callSessionId = callSessionId;
        }
    }

    /// <summary>
    /// Resumable-code body that stores a precomputed string as the task result.
    /// </summary>
    internal sealed class ConstantResult {

        public string value;

        public ConstantResult(string value) {
            this.value = value;
        }

        internal bool Invoke(ref ResumableStateMachine<TaskStateMachineData<string>> sm) {
            sm.Data.Result = this.value;
            // Returning true tells the state machine that the code finished without suspending, so
            // the task completes at once with value.
            return true;
        }
    }

    /// <summary>
    /// Creates a new call-session GUID each time it is invoked and returns code that yields it as a
    /// string in the standard hyphenated 8-4-4-4-12 form.
    /// </summary>
    internal sealed class GenerateSessionId : FSharpFunc<Unit, ResumableCode<TaskStateMachineData<string>, string>> {
        internal GenerateSessionId() {
        }

        public override ResumableCode<TaskStateMachineData<string>, string> Invoke(Unit unitVar) {
            Guid sessionGuid = MainApp.NewCallSessionGuid(null);
            string sessionId = sessionGuid.ToString();
            return new ResumableCode<TaskStateMachineData<string>, string>(new MainApp.ConstantResult(sessionId).Invoke);
        }
        internal static readonly GenerateSessionId Instance = new GenerateSessionId();
    }

    /// <summary>
    /// Resumable code that calls the generator when the task runs, so each run yields a newly
    /// generated id.
    /// </summary>
    internal sealed class SessionIdRunner {

        public FSharpFunc<Unit, ResumableCode<TaskStateMachineData<string>, string>> generator;

        public SessionIdRunner(FSharpFunc<Unit, ResumableCode<TaskStateMachineData<string>, string>> generator) {
            this.generator = generator;
        }

        internal bool Invoke(ref ResumableStateMachine<TaskStateMachineData<string>> sm) {
            // The generator is applied to unit, and the code it returns runs on the same state
            // machine.
            return this.generator.Invoke(null).Invoke(ref sm);
        }
    }

    internal sealed partial class ElectronDotNetApi : MainApp.ElectronIPC.DotNetAPI {

        public System.Windows.Window parentWindow;

        /// <summary>
        /// Writer for the IPC pipe; CreateDotNetApi turns on AutoFlush for it before building this
        /// object.
        /// </summary>
        public System.IO.StreamWriter writer;

        /// <summary>
        /// Incoming responses, each tagged with the Guid of the request it answers.
        /// </summary>
        public IObservable<Tuple<Guid, System.Text.Json.JsonDocument>> responses;

        public MainApp.ElectronIPC.ElectronAPI electronAPI;

        public DesktopCaptureCS.DesktopCapture desktopCapture;

        /// <summary>
        /// Returns a newly generated call-session id on each call. Nothing in the code suspends, so
        /// RunDynamic hands back a task that has already completed.
        /// </summary>
        public override System.Threading.Tasks.Task<string> RequestUserCallSessionId() {
            FSharpFunc<Unit, ResumableCode<TaskStateMachineData<string>, string>> generator = MainApp.GenerateSessionId.Instance;
            ResumableCode<TaskStateMachineData<string>, string> code = new ResumableCode<TaskStateMachineData<string>, string>(new MainApp.SessionIdRunner(generator).Invoke);
            return TaskBuilder.RunDynamic<string>(code);
        }
    }

    /// <summary>
    /// Builds the .NET side of the IPC link from a pipe writer, the response stream and the peer
    /// API. The parent window is fixed when the factory is constructed.
    /// </summary>
    internal sealed class CreateDotNetApi : FSharpFunc<Tuple<System.IO.StreamWriter, IObservable<Tuple<Guid, System.Text.Json.JsonDocument>>, MainApp.ElectronIPC.ElectronAPI>, MainApp.ElectronIPC.DotNetAPI> {

        public System.Windows.Window parentWindow;

        internal CreateDotNetApi(System.Windows.Window parentWindow) {
            this.parentWindow = parentWindow;
        }

        public override MainApp.ElectronIPC.DotNetAPI Invoke(Tuple<System.IO.StreamWriter, IObservable<Tuple<Guid, System.Text.Json.JsonDocument>>, MainApp.ElectronIPC.ElectronAPI> tupledArg) {
            System.IO.StreamWriter writer = tupledArg.Item1;
            IObservable<Tuple<Guid, System.Text.Json.JsonDocument>> responses = tupledArg.Item2;
            MainApp.ElectronIPC.ElectronAPI electronAPI = tupledArg.Item3;
            // Each API instance gets its own DesktopCapture.
            DesktopCaptureCS.DesktopCapture desktopCapture = new DesktopCaptureCS.DesktopCapture();
            // AutoFlush makes every write reach the pipe at once. Without it, messages could sit
            // in the writer's buffer and the peer would never see them.
            writer.AutoFlush = true;
            return new MainApp.ElectronDotNetApi(this.parentWindow, writer, responses, electronAPI, desktopCapture);
        }
    }

    /// <summary>
    /// WPF Application subclass. OnStartup only calls the base class, so the startup arguments in e
    /// are not read here.
    /// </summary>
    [Serializable]
    public class EpicPenApp : System.Windows.Application {
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            base.OnStartup(e);
        }
    }

    public static partial class ElectronIPC {

        /// <summary>
        /// Converts a JSON scalar into a boxed .NET value. Every number becomes a double, so 3
        /// comes back as 3.0 and integers above 2^53 can lose precision. Objects, arrays and null
        /// throw MatchFailureException.
        /// </summary>
        internal static object ConvertJsonElement(System.Text.Json.JsonElement element) {
            switch (element.ValueKind) {
            case System.Text.Json.JsonValueKind.String:
                return element.GetString();
            case System.Text.Json.JsonValueKind.Number:
                return element.GetDouble();
            case System.Text.Json.JsonValueKind.True:
                return true;
            case System.Text.Json.JsonValueKind.False:
                return false;
            default:
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPen.Win\\EpicPen.Win.fs", 132, 34);
            }
        }

        /// <summary>
        /// Returns the argument after key. The result is None when the key is absent or when it is
        /// the last argument, because TryItem returns None past the end. The nested option is
        /// flattened: for ["--pipe", "x"] and key "--pipe" the result is Some "x".
        /// </summary>
        internal static FSharpOption<string> TryGetElectronArg(string[] args, string key) {
            FSharpOption<int> keyIndex = SeqModule.TryFindIndex<string>(new MainApp.ElectronIPC.ArgKeyMatcherElectron(key), args);
            FSharpOption<int> valueIndex;

            if (keyIndex != null) {

                valueIndex = FSharpOption<int>.Some(1 + keyIndex.Value);
            } else {

                valueIndex = null;
            }

            FSharpOption<FSharpOption<string>> value;

            if (valueIndex != null) {

                value = FSharpOption<FSharpOption<string>>.Some(ArrayModule.TryItem<string>(valueIndex.Value, args));
            } else {

                value = null;
            }

            if (value == null) {

                return null;
            }
            return value.Value;
        }

        /// <summary>
        /// IPC peer API. Its members send requests over pipeWriter and read replies from
        /// responseObjects.
        /// </summary>
        [Serializable]
        public class ElectronAPI {

            /// <summary>
            /// Incoming responses tagged with the Guid of the request they answer.
            /// </summary>
            internal IObservable<Tuple<Guid, System.Text.Json.JsonDocument>> responseObjects;

            /// <summary>
            /// Writer used to send requests to the peer.
            /// </summary>
            internal System.IO.StreamWriter pipeWriter;

            /// <summary>
            /// Each read of this property creates a new function object bound to this instance.
            /// </summary>
            public FSharpFunc<Unit, System.Threading.Tasks.Task<Unit>> updates_quitAndInstall {
                get {
                    return new MainApp.ElectronIPC.UpdatesQuitAndInstallFunc(this);
                }
            }

            /// <summary>
            /// Like the property above: a new function bound to this instance is created on each
            /// read.
            /// </summary>
            public FSharpFunc<string, System.Threading.Tasks.Task<Unit>> log {
                get {
                    return new MainApp.ElectronIPC.LogFunc(this);
                }
            }
        }

        internal sealed partial class UpdatesQuitAndInstallFunc : FSharpFunc<Unit, System.Threading.Tasks.Task<Unit>> {

            /// <summary>
            /// The API whose writer and response stream the function uses.
            /// </summary>
            public MainApp.ElectronIPC.ElectronAPI api;

            internal UpdatesQuitAndInstallFunc(MainApp.ElectronIPC.ElectronAPI api) {
                this.api = api;
            }
        }

        internal sealed partial class LogFunc : FSharpFunc<string, System.Threading.Tasks.Task<Unit>> {

            public MainApp.ElectronIPC.ElectronAPI api;

            internal LogFunc(MainApp.ElectronIPC.ElectronAPI api) {
                this.api = api;
            }
        }

        /// <summary>
        /// Matches reflected methods by exact, case-sensitive name. Every overload that shares the
        /// name matches.
        /// </summary>
        internal sealed class MethodNameMatcher : FSharpFunc<System.Reflection.MethodInfo, bool> {

            public string methodName;

            internal MethodNameMatcher(string methodName) {
                this.methodName = methodName;
            }

            public override bool Invoke(System.Reflection.MethodInfo methodInfo) {
                return string.Equals(methodInfo.Name, this.methodName);
            }
        }

        /// <summary>
        /// Exact ordinal match of an argument against key, used by TryGetElectronArg.
        /// </summary>
        internal sealed class ArgKeyMatcherElectron : FSharpFunc<string, bool> {

            public string key;

            internal ArgKeyMatcherElectron(string key) {
                this.key = key;
            }

            public override bool Invoke(string str) {
                return string.Equals(str, this.key);
            }
        }

        /// <summary>
        /// Returns its option unchanged.
        /// </summary>
        internal sealed class IdentityOption : FSharpFunc<FSharpOption<string>, FSharpOption<string>> {
            internal IdentityOption() {
            }

            public override FSharpOption<string> Invoke(FSharpOption<string> x) {
                return x;
            }
            internal static readonly IdentityOption Instance = new IdentityOption();
        }

        /// <summary>
        /// Groups what a connection attempt needs: the API factory, the pipe name, and the
        /// completion source through which the connected (ElectronAPI, T) pair is delivered.
        /// </summary>
        internal sealed class ConnectApiState<T> where T : MainApp.ElectronIPC.DotNetAPI {

            public FSharpFunc<Tuple<System.IO.StreamWriter, IObservable<Tuple<Guid, System.Text.Json.JsonDocument>>, MainApp.ElectronIPC.ElectronAPI>, T> apiFactory;

            public string pipeName;

            public System.Threading.Tasks.TaskCompletionSource<Tuple<MainApp.ElectronIPC.ElectronAPI, T>> completionSource;

            public ConnectApiState(FSharpFunc<Tuple<System.IO.StreamWriter, IObservable<Tuple<Guid, System.Text.Json.JsonDocument>>, MainApp.ElectronIPC.ElectronAPI>, T> apiFactory, string pipeName, System.Threading.Tasks.TaskCompletionSource<Tuple<MainApp.ElectronIPC.ElectronAPI, T>> completionSource) {
                this.apiFactory = apiFactory;
                this.pipeName = pipeName;
                this.completionSource = completionSource;
            }
        }

        public static class IPCUtils {

            /// <summary>
            /// Selects the response whose Guid equals the request id, so a reply is paired only
            /// with the request that carries the same id.
            /// </summary>
            internal sealed class ResponseIdMatcher : FSharpFunc<Tuple<Guid, System.Text.Json.JsonDocument>, bool> {

                public Guid requestId;

                internal ResponseIdMatcher(Guid requestId) {
                    this.requestId = requestId;
                }

                public override bool Invoke(Tuple<Guid, System.Text.Json.JsonDocument> tupledArg) {
                    Guid id = tupledArg.Item1;
                    // For Guid this is plain value equality: two Guids match when all 128 bits are
                    // equal.
                    return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Guid>(id, this.requestId);
                }
            }
        }

        /// <summary>
        /// Base class for the .NET side of the IPC link. Each abstract member is an operation the
        /// peer may call, and each returns a task.
        /// </summary>
        [Serializable]
        public abstract class DotNetAPI {

            /// <summary>
            /// Internal counter kept per API instance.
            /// </summary>
            internal int messageCounter;

            /// <summary>
            /// Each Task&lt;Unit&gt; completes with the F# unit value, which is represented as
            /// null.
            /// </summary>
            public abstract System.Threading.Tasks.Task<Unit> Updates_OnUpdateDownloaded(string p0);

            public abstract System.Threading.Tasks.Task<Unit> Updates_OnUpdateNotAvailable();

            public abstract System.Threading.Tasks.Task<Unit> Updates_OnUpdateAvailable();

            public abstract System.Threading.Tasks.Task<string> RequestUserCallSessionId();

            public abstract System.Threading.Tasks.Task<Unit> InitScreenShare(string p0);

            public abstract System.Threading.Tasks.Task<Unit> Echo(string p0);
        }
    }
}

/*
 * Defines immutable data carriers for start-up: two generic records, a large parameter record, an
 * installer-mode record, a three-case choice type and a peer-mode record. The host builds an
 * IntialiseEpicPenParams, and may embed a RallaTraInfo and an InstallerMode as options inside it.
 * Start-up code then reads everything back through the read-only properties. None of the
 * constructors validate their input; each stores its arguments as given. The only mutable state
 * that passes through these types is the BehaviorSubject instances, which the creator and every
 * reader share by reference. InstallerMode and RallaTraPeerChoiceState carry structural equality,
 * hashing and ordering, so they can be compared by value or used as keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    /// <summary>
    /// An anonymous record {| log; tryFlush |}: the telemetry logger handed to the start-up
    /// module. log sends one event; tryFlush sends what is pending.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TelemetryLoggerRecord<Tlog, TtryFlush>
    {
        /// <summary>
        /// The logger is typed by a generic parameter, so the record carries whatever function or
        /// object the creator chose, and nothing in this type ever invokes it.
        /// </summary>
        internal readonly Tlog _log;
        /// <summary>
        /// It is set once in the constructor and is readonly, so a record instance never changes
        /// which flush callback it carries.
        /// </summary>
        internal readonly TtryFlush _tryFlush;

        /// <summary>
        /// Both arguments are stored without checks, so null is accepted here and only shows up
        /// when a consumer calls through the property.
        /// </summary>
        public TelemetryLoggerRecord(Tlog log, TtryFlush tryFlush)
        {
            _log = log;
            _tryFlush = tryFlush;
        }

        /// <summary>
        /// This is field index 0 in the F# record mapping, so reflection over the record reads log
        /// first and tryFlush second, the same order as the constructor parameters.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Tlog log => _log;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public TtryFlush tryFlush => _tryFlush;
    }

    /// <summary>
    /// An anonymous record of the build information read from the embedded buildInfo.json; its
    /// fields stand in name order, as F# puts them.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class BuildInfoRecord<TbranchName, TbuildDate, TbuildId, TbuildNumber, Tchannel, TgitSHA, Tproduct, Tversion>
    {
        /// <summary>
        /// Each of the eight fields has its own generic parameter, so the record imposes no format:
        /// buildDate or buildNumber can be text or a parsed value, depending on what the creator
        /// passes.
        /// </summary>
        internal readonly TbranchName _branchName;
        internal readonly TbuildDate _buildDate;
        internal readonly TbuildId _buildId;
        internal readonly TbuildNumber _buildNumber;
        internal readonly Tchannel _channel;
        internal readonly TgitSHA _gitSHA;
        internal readonly Tproduct _product;
        internal readonly Tversion _version;

        /// <summary>
        /// The parameters follow the alphabetical field order. A caller building this by position
        /// must pass branchName first and version last, and swapping two parameters whose type
        /// arguments match still compiles.
        /// </summary>
        public BuildInfoRecord(TbranchName branchName, TbuildDate buildDate, TbuildId buildId, TbuildNumber buildNumber, Tchannel channel, TgitSHA gitSHA, Tproduct product, Tversion version)
        {
            _branchName = branchName;
            _buildDate = buildDate;
            _buildId = buildId;
            _buildNumber = buildNumber;
            _channel = channel;
            _gitSHA = gitSHA;
            _product = product;
            _version = version;
        }

        /// <summary>
        /// Unlike the other records here, these properties carry no field-index mapping, so only
        /// their names identify them.
        /// </summary>
        public TbranchName branchName => _branchName;
        public TbuildDate buildDate => _buildDate;
        public TbuildId buildId => _buildId;
        public TbuildNumber buildNumber => _buildNumber;
        public Tchannel channel => _channel;
        public TgitSHA gitSHA => _gitSHA;
        public Tproduct product => _product;
        public Tversion version => _version;
    }

    public static partial class Intialise
    {
        /// <summary>
        /// What the host hands to intialiseEpicPen: build facts, the file system, the default
        /// settings, and the callbacks through which the start-up module reaches the platform.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class IntialiseEpicPenParams<Key, NativeBitmapImage>
        {
            /// <summary>
            /// Product, version text, commit id, release channel and build date describe the
            /// running build and are stored exactly as supplied.
            /// </summary>
            internal readonly EpicPenCommonUtils.Product _product;
            internal readonly string _appVersion;
            internal readonly string _gitSHA;
            internal readonly EpicPenCommonUtils.ReleaseChannel _releaseChannel;
            /// <summary>
            /// These are three independent flags. Nothing in this record ties testMode, debugMode
            /// and visualStudioDebugMode together, so any combination can be passed.
            /// </summary>
            internal readonly bool _testMode;
            internal readonly bool _debugMode;
            internal readonly bool _visualStudioDebugMode;
            internal readonly DateTimeOffset _buildDate;
            internal readonly bool _axiom;
            /// <summary>
            /// The file system and default settings share the Key type parameter with the hotkey
            /// and UI callbacks, so a single native key type runs through the whole record.
            /// </summary>
            internal readonly Common.EPFileSystem<Key> _fileSystem;
            internal readonly Settings.EPSettings<Key> _defaultSettings;
            internal readonly ViewModel.OSType _OSType;
            /// <summary>
            /// Typed as object, so any platform-specific build description fits here; readers must
            /// cast it to use it.
            /// </summary>
            internal readonly object _OSBuildInfo;
            /// <summary>
            /// A FSharpFunc from Unit is a thunk. Each invocation runs the host function again, so
            /// the screen layout is fetched fresh on every call rather than cached in this record.
            /// </summary>
            internal readonly FSharpFunc<Unit, FSharpList<InkWindow.ScreenInfo>> _getScreenLayoutInfo;
            /// <summary>
            /// Both message boxes return F# async workflows, which do nothing until the consumer
            /// starts them. crashMessageBox produces a bool answer, while infoMessageBox only
            /// signals that it has completed.
            /// </summary>
            internal readonly FSharpFunc<Tuple<string, string>, FSharpAsync<bool>> _crashMessageBox;
            internal readonly FSharpFunc<Tuple<string, string, bool>, FSharpAsync<Unit>> _infoMessageBox;
            /// <summary>
            /// installId, localStorageDir and machineHardwareUniqueId are plain strings with no
            /// validation, so empty or null values are stored unchanged.
            /// </summary>
            internal readonly string _installId;
            internal readonly bool _runOnLoginMode;
            /// <summary>
            /// An observable of Unit is a bare signal where only the arrival of a notification
            /// matters. showMainToolbar, displaySettingsChanged, sessionEnding and
            /// processKillRequested all follow this shape.
            /// </summary>
            internal readonly IObservable<Unit> _showMainToolbar;
            /// <summary>
            /// takeScreenshot takes an optional (Rect, ScreenInfo) pair, a bool and both view
            /// models. It returns an async Result: Ok carries a byte array and Error carries a
            /// string.
            /// </summary>
            internal readonly FSharpFunc<Tuple<FSharpOption<Tuple<InkWindow.Rect, InkWindow.ScreenInfo>>, bool, ViewModel.SettingsViewModel<Key>, ViewModel.ToolsViewModel>, FSharpAsync<FSharpResult<byte[], string>>> _takeScreenshot;
            /// <summary>
            /// createHotKey is curried. The first call takes two callbacks and two bool observables
            /// and returns a second function. That function takes a BehaviorSubject of (Key, list
            /// of Key, bool) and returns unit. createShiftHotKey takes the same first tuple but
            /// returns unit directly.
            /// </summary>
            internal readonly FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>> _createHotKey;
            internal readonly FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit> _createShiftHotKey;
            /// <summary>
            /// loadInkWindow and initialiseUI each take a parameter record generic in both Key and
            /// NativeBitmapImage, so the platform fixes both type arguments once, here.
            /// </summary>
            internal readonly FSharpFunc<InkWindow.LoadInkWindowParams<Key, NativeBitmapImage>, InkWindow.InkWindowInfo> _loadInkWindow;
            /// <summary>
            /// This returns an option, so callers must handle None rather than expect a string.
            /// </summary>
            internal readonly FSharpFunc<Unit, FSharpOption<string>> _tryGetInstallerActivationCode;
            /// <summary>
            /// The BehaviorSubject&lt;double&gt; this hands back holds a current value, which each
            /// new subscriber receives as soon as it subscribes.
            /// </summary>
            internal readonly FSharpFunc<ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Key, NativeBitmapImage>, BehaviorSubject<double>> _initialiseUI;
            internal readonly string _localStorageDir;
            internal readonly string _machineHardwareUniqueId;
            internal readonly FSharpFunc<Unit, FSharpOption<string>> _getMachineFriendlyName;
            /// <summary>
            /// None means no proxy is given; Some carries a (string, int) pair.
            /// </summary>
            internal readonly FSharpOption<Tuple<string, int>> _webProxy;
            /// <summary>
            /// defaultKey and commonKeysToNative are how code written against the shared CommonKeys
            /// values obtains the platform's own Key values.
            /// </summary>
            internal readonly Key _defaultKey;
            internal readonly FSharpFunc<CommonKeys, Key> _commonKeysToNative;
            /// <summary>
            /// Each invocation asks the host again and returns an (int, int) pair.
            /// </summary>
            internal readonly FSharpFunc<Unit, Tuple<int, int>> _getVirtualDesktopSize;
            internal readonly bool _appStoreBuild;
            internal readonly IObservable<Unit> _displaySettingsChanged;
            internal readonly FSharpFunc<string, Unit> _openURL;
            internal readonly FSharpFunc<string, Unit> _showMessageBox;
            /// <summary>
            /// createWPFInkCanvas takes a window, subjects for colour, fading mode and a double,
            /// plus two plain doubles. It returns the ink canvas together with its container and
            /// content.
            /// </summary>
            internal readonly FSharpFunc<Tuple<CrossPlatformUI.Window<Key>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<InkWindow.StandardInkCanvas, CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.Content<Key, NativeBitmapImage>>> _createWPFInkCanvas;
            /// <summary>
            /// This returns a CutoutController in place of the canvas, along with the same kind of
            /// container and content pair as createWPFInkCanvas.
            /// </summary>
            internal readonly FSharpFunc<CrossPlatformUI.Window<Key>, Tuple<InkWindow.CutoutController, CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.Content<Key, NativeBitmapImage>>> _createNativeCutout;
            internal readonly FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit> _initialWindowToNativeWindow;
            /// <summary>
            /// Converts a (string, Stream) pair into the platform bitmap type chosen by
            /// NativeBitmapImage.
            /// </summary>
            internal readonly FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> _imageFormatConverter;
            /// <summary>
            /// The function is curried. Applying a colour returns a function from one bitmap image
            /// to another, so one colour can be applied once and the result reused for many images.
            /// </summary>
            internal readonly FSharpFunc<CrossPlatformUI.Color, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> _colorTintImage;
            internal readonly bool _forcePro;
            internal readonly IObservable<Unit> _sessionEnding;
            /// <summary>
            /// isRunOnStartupSet reads the setting and setRunOnStartupSet writes it, both through
            /// the host; this record keeps no copy of the value.
            /// </summary>
            internal readonly FSharpFunc<Unit, bool> _isRunOnStartupSet;
            internal readonly FSharpFunc<Unit, Unit> _environmentExit;
            internal readonly FSharpFunc<bool, Unit> _setRunOnStartupSet;
            /// <summary>
            /// The IDisposable returned for a window belongs to whoever calls this, and disposing
            /// it is the only handle this record offers for ending that hook.
            /// </summary>
            internal readonly FSharpFunc<CrossPlatformUI.Window<Key>, IDisposable> _createInkWindowHook;
            internal readonly FSharpFunc<byte[], Unit> _pngBytesToClipboard;
            /// <summary>
            /// isProcessTrusted and requestProcessTrust form a query and request pair. Both are
            /// plain thunks, so any waiting or re-checking is up to the caller.
            /// </summary>
            internal readonly FSharpFunc<Unit, bool> _isProcessTrusted;
            internal readonly FSharpFunc<Unit, Unit> _requestProcessTrust;
            /// <summary>
            /// Both options are None unless the host supplies them. Code reading them must handle
            /// the None case before touching RallaTraInfo or InstallerMode.
            /// </summary>
            internal readonly FSharpOption<RallaTraInfo> _RallaTraInfo;
            internal readonly FSharpOption<InstallerMode> _installerMode;
            internal readonly IObservable<Unit> _processKillRequested;
            /// <summary>
            /// Each notification carries two doubles and a string.
            /// </summary>
            internal readonly IObservable<Tuple<double, double, string>> _globalMouseLocation;
            /// <summary>
            /// The host passes the subject itself, so the host and the start-up code share one
            /// instance: either side can push values, and both see the latest.
            /// </summary>
            internal readonly BehaviorSubject<bool> _globalMouseDownState;

            /// <summary>
            /// Field indices run from 0 to 54 in the same order as the fields and the constructor
            /// parameters. Inserting a field means renumbering every later index.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public EpicPenCommonUtils.Product product => _product;
            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public string appVersion => _appVersion;
            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public string gitSHA => _gitSHA;
            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public EpicPenCommonUtils.ReleaseChannel releaseChannel => _releaseChannel;
            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public bool testMode => _testMode;
            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public bool debugMode => _debugMode;
            [CompilationMapping(SourceConstructFlags.Field, 6)]
            public bool visualStudioDebugMode => _visualStudioDebugMode;
            [CompilationMapping(SourceConstructFlags.Field, 7)]
            public DateTimeOffset buildDate => _buildDate;
            [CompilationMapping(SourceConstructFlags.Field, 8)]
            public bool axiom => _axiom;
            [CompilationMapping(SourceConstructFlags.Field, 9)]
            public Common.EPFileSystem<Key> fileSystem => _fileSystem;
            [CompilationMapping(SourceConstructFlags.Field, 10)]
            public Settings.EPSettings<Key> defaultSettings => _defaultSettings;
            [CompilationMapping(SourceConstructFlags.Field, 11)]
            public ViewModel.OSType OSType => _OSType;
            /// <summary>
            /// This returns the same object reference the host passed in, uncast.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 12)]
            public object OSBuildInfo => _OSBuildInfo;
            [CompilationMapping(SourceConstructFlags.Field, 13)]
            public FSharpFunc<Unit, FSharpList<InkWindow.ScreenInfo>> getScreenLayoutInfo => _getScreenLayoutInfo;
            [CompilationMapping(SourceConstructFlags.Field, 14)]
            public FSharpFunc<Tuple<string, string>, FSharpAsync<bool>> crashMessageBox => _crashMessageBox;
            [CompilationMapping(SourceConstructFlags.Field, 15)]
            public FSharpFunc<Tuple<string, string, bool>, FSharpAsync<Unit>> infoMessageBox => _infoMessageBox;
            [CompilationMapping(SourceConstructFlags.Field, 16)]
            public string installId => _installId;
            [CompilationMapping(SourceConstructFlags.Field, 17)]
            public bool runOnLoginMode => _runOnLoginMode;
            [CompilationMapping(SourceConstructFlags.Field, 18)]
            public IObservable<Unit> showMainToolbar => _showMainToolbar;
            /// <summary>
            /// The result is an async workflow, so nothing is captured until the caller runs it;
            /// failure comes back as an Error string rather than as a null array.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 19)]
            public FSharpFunc<Tuple<FSharpOption<Tuple<InkWindow.Rect, InkWindow.ScreenInfo>>, bool, ViewModel.SettingsViewModel<Key>, ViewModel.ToolsViewModel>, FSharpAsync<FSharpResult<byte[], string>>> takeScreenshot => _takeScreenshot;
            [CompilationMapping(SourceConstructFlags.Field, 20)]
            public FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>> createHotKey => _createHotKey;
            [CompilationMapping(SourceConstructFlags.Field, 21)]
            public FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit> createShiftHotKey => _createShiftHotKey;
            [CompilationMapping(SourceConstructFlags.Field, 22)]
            public FSharpFunc<InkWindow.LoadInkWindowParams<Key, NativeBitmapImage>, InkWindow.InkWindowInfo> loadInkWindow => _loadInkWindow;
            [CompilationMapping(SourceConstructFlags.Field, 23)]
            public FSharpFunc<Unit, FSharpOption<string>> tryGetInstallerActivationCode => _tryGetInstallerActivationCode;
            [CompilationMapping(SourceConstructFlags.Field, 24)]
            public FSharpFunc<ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Key, NativeBitmapImage>, BehaviorSubject<double>> initialiseUI => _initialiseUI;
            [CompilationMapping(SourceConstructFlags.Field, 25)]
            public string localStorageDir => _localStorageDir;
            [CompilationMapping(SourceConstructFlags.Field, 26)]
            public string machineHardwareUniqueId => _machineHardwareUniqueId;
            [CompilationMapping(SourceConstructFlags.Field, 27)]
            public FSharpFunc<Unit, FSharpOption<string>> getMachineFriendlyName => _getMachineFriendlyName;
            /// <summary>
            /// A caller must match on the option; there is no default proxy value.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 28)]
            public FSharpOption<Tuple<string, int>> webProxy => _webProxy;
            [CompilationMapping(SourceConstructFlags.Field, 29)]
            public Key defaultKey => _defaultKey;
            [CompilationMapping(SourceConstructFlags.Field, 30)]
            public FSharpFunc<CommonKeys, Key> commonKeysToNative => _commonKeysToNative;
            [CompilationMapping(SourceConstructFlags.Field, 31)]
            public FSharpFunc<Unit, Tuple<int, int>> getVirtualDesktopSize => _getVirtualDesktopSize;
            [CompilationMapping(SourceConstructFlags.Field, 32)]
            public bool appStoreBuild => _appStoreBuild;
            [CompilationMapping(SourceConstructFlags.Field, 33)]
            public IObservable<Unit> displaySettingsChanged => _displaySettingsChanged;
            [CompilationMapping(SourceConstructFlags.Field, 34)]
            public FSharpFunc<string, Unit> openURL => _openURL;
            [CompilationMapping(SourceConstructFlags.Field, 35)]
            public FSharpFunc<string, Unit> showMessageBox => _showMessageBox;
            [CompilationMapping(SourceConstructFlags.Field, 36)]
            public FSharpFunc<Tuple<CrossPlatformUI.Window<Key>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<InkWindow.StandardInkCanvas, CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.Content<Key, NativeBitmapImage>>> createWPFInkCanvas => _createWPFInkCanvas;
            [CompilationMapping(SourceConstructFlags.Field, 37)]
            public FSharpFunc<CrossPlatformUI.Window<Key>, Tuple<InkWindow.CutoutController, CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.Content<Key, NativeBitmapImage>>> createNativeCutout => _createNativeCutout;
            [CompilationMapping(SourceConstructFlags.Field, 38)]
            public FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit> initialWindowToNativeWindow => _initialWindowToNativeWindow;
            [CompilationMapping(SourceConstructFlags.Field, 39)]
            public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter => _imageFormatConverter;
            [CompilationMapping(SourceConstructFlags.Field, 40)]
            public FSharpFunc<CrossPlatformUI.Color, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> colorTintImage => _colorTintImage;
            [CompilationMapping(SourceConstructFlags.Field, 41)]
            public bool forcePro => _forcePro;
            [CompilationMapping(SourceConstructFlags.Field, 42)]
            public IObservable<Unit> sessionEnding => _sessionEnding;
            [CompilationMapping(SourceConstructFlags.Field, 43)]
            public FSharpFunc<Unit, bool> isRunOnStartupSet => _isRunOnStartupSet;
            [CompilationMapping(SourceConstructFlags.Field, 44)]
            public FSharpFunc<Unit, Unit> environmentExit => _environmentExit;
            [CompilationMapping(SourceConstructFlags.Field, 45)]
            public FSharpFunc<bool, Unit> setRunOnStartupSet => _setRunOnStartupSet;
            /// <summary>
            /// Each call creates a new disposable, so calling this twice for one window yields two
            /// separate hooks to dispose.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 46)]
            public FSharpFunc<CrossPlatformUI.Window<Key>, IDisposable> createInkWindowHook => _createInkWindowHook;
            [CompilationMapping(SourceConstructFlags.Field, 47)]
            public FSharpFunc<byte[], Unit> pngBytesToClipboard => _pngBytesToClipboard;
            [CompilationMapping(SourceConstructFlags.Field, 48)]
            public FSharpFunc<Unit, bool> isProcessTrusted => _isProcessTrusted;
            [CompilationMapping(SourceConstructFlags.Field, 49)]
            public FSharpFunc<Unit, Unit> requestProcessTrust => _requestProcessTrust;
            /// <summary>
            /// This property has the same name as its type, so inside this record the bare name
            /// RallaTraInfo refers to the property.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 50)]
            public FSharpOption<RallaTraInfo> RallaTraInfo => _RallaTraInfo;
            [CompilationMapping(SourceConstructFlags.Field, 51)]
            public FSharpOption<InstallerMode> installerMode => _installerMode;
            [CompilationMapping(SourceConstructFlags.Field, 52)]
            public IObservable<Unit> processKillRequested => _processKillRequested;
            [CompilationMapping(SourceConstructFlags.Field, 53)]
            public IObservable<Tuple<double, double, string>> globalMouseLocation => _globalMouseLocation;
            /// <summary>
            /// This returns the subject the constructor received, not a copy, so a value pushed
            /// through it reaches every holder of that subject.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 54)]
            public BehaviorSubject<bool> globalMouseDownState => _globalMouseDownState;

            /// <summary>
            /// All 55 parameters are stored one-to-one with no checks and no defaults, so every
            /// slot must be filled and nulls pass straight through.
            /// </summary>
            public IntialiseEpicPenParams(
                EpicPenCommonUtils.Product product,
                string appVersion,
                string gitSHA,
                EpicPenCommonUtils.ReleaseChannel releaseChannel,
                bool testMode,
                bool debugMode,
                bool visualStudioDebugMode,
                DateTimeOffset buildDate,
                bool axiom,
                Common.EPFileSystem<Key> fileSystem,
                Settings.EPSettings<Key> defaultSettings,
                ViewModel.OSType OSType,
                object OSBuildInfo,
                FSharpFunc<Unit, FSharpList<InkWindow.ScreenInfo>> getScreenLayoutInfo,
                FSharpFunc<Tuple<string, string>, FSharpAsync<bool>> crashMessageBox,
                FSharpFunc<Tuple<string, string, bool>, FSharpAsync<Unit>> infoMessageBox,
                string installId,
                bool runOnLoginMode,
                IObservable<Unit> showMainToolbar,
                FSharpFunc<Tuple<FSharpOption<Tuple<InkWindow.Rect, InkWindow.ScreenInfo>>, bool, ViewModel.SettingsViewModel<Key>, ViewModel.ToolsViewModel>, FSharpAsync<FSharpResult<byte[], string>>> takeScreenshot,
                FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>> createHotKey,
                FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit> createShiftHotKey,
                FSharpFunc<InkWindow.LoadInkWindowParams<Key, NativeBitmapImage>, InkWindow.InkWindowInfo> loadInkWindow,
                FSharpFunc<Unit, FSharpOption<string>> tryGetInstallerActivationCode,
                FSharpFunc<ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Key, NativeBitmapImage>, BehaviorSubject<double>> initialiseUI,
                string localStorageDir,
                string machineHardwareUniqueId,
                FSharpFunc<Unit, FSharpOption<string>> getMachineFriendlyName,
                FSharpOption<Tuple<string, int>> webProxy,
                Key defaultKey,
                FSharpFunc<CommonKeys, Key> commonKeysToNative,
                FSharpFunc<Unit, Tuple<int, int>> getVirtualDesktopSize,
                bool appStoreBuild,
                IObservable<Unit> displaySettingsChanged,
                FSharpFunc<string, Unit> openURL,
                FSharpFunc<string, Unit> showMessageBox,
                FSharpFunc<Tuple<CrossPlatformUI.Window<Key>, BehaviorSubject<ViewModel.Color>, BehaviorSubject<ViewModel.FadingInkMode>, BehaviorSubject<double>, double, double>, Tuple<InkWindow.StandardInkCanvas, CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.Content<Key, NativeBitmapImage>>> createWPFInkCanvas,
                FSharpFunc<CrossPlatformUI.Window<Key>, Tuple<InkWindow.CutoutController, CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.Content<Key, NativeBitmapImage>>> createNativeCutout,
                FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit> initialWindowToNativeWindow,
                FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter,
                FSharpFunc<CrossPlatformUI.Color, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>> colorTintImage,
                bool forcePro,
                IObservable<Unit> sessionEnding,
                FSharpFunc<Unit, bool> isRunOnStartupSet,
                FSharpFunc<Unit, Unit> environmentExit,
                FSharpFunc<bool, Unit> setRunOnStartupSet,
                FSharpFunc<CrossPlatformUI.Window<Key>, IDisposable> createInkWindowHook,
                FSharpFunc<byte[], Unit> pngBytesToClipboard,
                FSharpFunc<Unit, bool> isProcessTrusted,
                FSharpFunc<Unit, Unit> requestProcessTrust,
                FSharpOption<RallaTraInfo> RallaTraInfo,
                FSharpOption<InstallerMode> installerMode,
                IObservable<Unit> processKillRequested,
                IObservable<Tuple<double, double, string>> globalMouseLocation,
                BehaviorSubject<bool> globalMouseDownState)
            {
                // The order of assignment has no effect. Each field is set exactly once, and the
                // record cannot change afterwards.
                _product = product;
                _appVersion = appVersion;
                _gitSHA = gitSHA;
                _releaseChannel = releaseChannel;
                _testMode = testMode;
                _debugMode = debugMode;
                _visualStudioDebugMode = visualStudioDebugMode;
                _buildDate = buildDate;
                _axiom = axiom;
                _fileSystem = fileSystem;
                _defaultSettings = defaultSettings;
                _OSType = OSType;
                _OSBuildInfo = OSBuildInfo;
                _getScreenLayoutInfo = getScreenLayoutInfo;
                _crashMessageBox = crashMessageBox;
                _infoMessageBox = infoMessageBox;
                _installId = installId;
                _runOnLoginMode = runOnLoginMode;
                _showMainToolbar = showMainToolbar;
                _takeScreenshot = takeScreenshot;
                _createHotKey = createHotKey;
                _createShiftHotKey = createShiftHotKey;
                _loadInkWindow = loadInkWindow;
                _tryGetInstallerActivationCode = tryGetInstallerActivationCode;
                _initialiseUI = initialiseUI;
                _localStorageDir = localStorageDir;
                _machineHardwareUniqueId = machineHardwareUniqueId;
                _getMachineFriendlyName = getMachineFriendlyName;
                _webProxy = webProxy;
                _defaultKey = defaultKey;
                _commonKeysToNative = commonKeysToNative;
                _getVirtualDesktopSize = getVirtualDesktopSize;
                _appStoreBuild = appStoreBuild;
                _displaySettingsChanged = displaySettingsChanged;
                _openURL = openURL;
                _showMessageBox = showMessageBox;
                _createWPFInkCanvas = createWPFInkCanvas;
                _createNativeCutout = createNativeCutout;
                _initialWindowToNativeWindow = initialWindowToNativeWindow;
                _imageFormatConverter = imageFormatConverter;
                _colorTintImage = colorTintImage;
                _forcePro = forcePro;
                _sessionEnding = sessionEnding;
                _isRunOnStartupSet = isRunOnStartupSet;
                _environmentExit = environmentExit;
                _setRunOnStartupSet = setRunOnStartupSet;
                _createInkWindowHook = createInkWindowHook;
                _pngBytesToClipboard = pngBytesToClipboard;
                _isProcessTrusted = isProcessTrusted;
                _requestProcessTrust = requestProcessTrust;
                _RallaTraInfo = RallaTraInfo;
                _installerMode = installerMode;
                _processKillRequested = processKillRequested;
                _globalMouseLocation = globalMouseLocation;
                _globalMouseDownState = globalMouseDownState;
            }
        }

        /// <summary>
        /// How the installer started the program: an activation code to apply, whether to stay
        /// quiet, run at login, send telemetry, the installer window and the installed exe.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class InstallerMode : IEquatable<InstallerMode>, IStructuralEquatable, IComparable<InstallerMode>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// vp backs the activationCode property. It is the first field compared in ordering and
            /// the last one mixed into the hash.
            /// </summary>
            internal readonly FSharpOption<string> vp;
            internal readonly bool _silentMode;
            internal readonly bool _runOnStartup;
            internal readonly bool _telemetry;
            /// <summary>
            /// The window handle is kept as an unsigned 64-bit number, so it fits handles of either
            /// pointer width. Equality compares it by value.
            /// </summary>
            internal readonly ulong _hwnd;
            internal readonly string _exePath;

            /// <summary>
            /// The constructor stores its arguments unchecked; a null exePath is accepted and
            /// treated as equal to another null in Equals.
            /// </summary>
            public InstallerMode(FSharpOption<string> activationCode, bool silentMode, bool runOnStartup, bool telemetry, ulong hwnd, string exePath)
            {
                vp = activationCode;
                _silentMode = silentMode;
                _runOnStartup = runOnStartup;
                _telemetry = telemetry;
                _hwnd = hwnd;
                _exePath = exePath;
            }

            /// <summary>
            /// None means the installer supplied no code.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public FSharpOption<string> activationCode => vp;

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public bool silentMode => _silentMode;

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public bool runOnStartup => _runOnStartup;

            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public bool telemetry => _telemetry;

            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public ulong hwnd => _hwnd;

            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public string exePath => _exePath;

            /// <summary>
            /// The activation code first, then the rest as Intialise.CompareInstallerMode orders it.
            /// </summary>
            public int CompareTo(InstallerMode obj)
            {
                // A null argument counts as smaller, so any InstallerMode compares greater than
                // null.
                if (obj == null)
                {
                    return 1;
                }
                // The activation code decides first. Under F# generic comparison, None sorts
                // before Some, and two Some values compare by their strings.
                int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, vp, obj.vp);
                // Only when the codes tie does the comparison fall through to
                // Intialise.CompareInstallerMode, which receives this record, the other record and
                // null.
                return result != 0 ? result : Intialise.CompareInstallerMode(this, obj, null);
            }

            public int CompareTo(object obj)
            {
                // Casting null succeeds and reaches the null branch, which returns 1. An object of
                // any other type throws InvalidCastException at the cast.
                return CompareTo((InstallerMode)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                // This uses the same cast rule as the untyped CompareTo: null gives 1, and a
                // foreign type throws.
                InstallerMode that = (InstallerMode)obj;
                if (that == null)
                {
                    return 1;
                }
                // Here the supplied comparer orders the activation code, but the tie-break call to
                // CompareInstallerModeObject receives null rather than comp.
                int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, vp, that.vp);
                return result != 0 ? result : Intialise.CompareInstallerModeObject(this, that, null);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                // Each step mixes one field into num: it adds the constant, the field's hash, and
                // num shifted left by 6 and right by 2. Arithmetic is unchecked, so overflow
                // wraps.
                int num = 0;
                // For example, with a null exePath, num starts at 0, and this step gives
                // -1640531527 + 0 + 0 + 0 = -1640531527.
                num = -1640531527 + ((_exePath == null ? 0 : _exePath.GetHashCode()) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (_hwnd.GetHashCode() + ((num << 6) + (num >> 2)));
                // Each boolean contributes 1 when true and 0 when false.
                num = -1640531527 + ((_telemetry ? 1 : 0) + ((num << 6) + (num >> 2)));
                num = -1640531527 + ((_runOnStartup ? 1 : 0) + ((num << 6) + (num >> 2)));
                num = -1640531527 + ((_silentMode ? 1 : 0) + ((num << 6) + (num >> 2)));
                // Fields are folded in reverse declaration order, so the activation code goes in
                // last. The set of fields is the same one Equals checks, which keeps equal records
                // hashing alike.
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, vp) + ((num << 6) + (num >> 2)));
                return num;
            }

            public override int GetHashCode()
            {
                // This uses F#'s generic equality comparer for the activation code, so the hash
                // agrees with the typed Equals.
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                // Two records are equal only when all six fields match: the code through comp, the
                // three flags and hwnd by value, and exePath by ordinal string comparison, where
                // two nulls count as equal.
                return obj is InstallerMode that
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, vp, that.vp)
                    && _silentMode == that._silentMode && _runOnStartup == that._runOnStartup && _telemetry == that._telemetry && _hwnd == that._hwnd && string.Equals(_exePath, that._exePath);
            }

            public bool Equals(InstallerMode obj)
            {
                // This passes F#'s equivalence-relation comparer for the activation code. A null
                // argument fails the type test inside and yields false.
                return Equals(obj, LanguagePrimitives.GenericEqualityERComparer);
            }

            public override bool Equals(object obj)
            {
                // Objects of any other type, and null, return false rather than throwing.
                return obj is InstallerMode that && Equals(that);
            }
        }

        /// <summary>
        /// The user's answer to the peer-mode offer: none yet, accepted or declined.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class RallaTraPeerChoiceState : IEquatable<RallaTraPeerChoiceState>, IStructuralEquatable, IComparable<RallaTraPeerChoiceState>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// The integer tags follow the case order, and Tag returns one of these three values.
            /// </summary>
            public static class Tags
            {
                public const int NoChoice = 0;
                public const int Accepted = 1;
                public const int Declined = 2;
            }

            internal readonly int _tag;

            /// <summary>
            /// Each case has one cached instance. Because the constructor is internal, code outside
            /// the assembly can only obtain these three.
            /// </summary>
            internal static readonly RallaTraPeerChoiceState _unique_NoChoice = new RallaTraPeerChoiceState(0);
            internal static readonly RallaTraPeerChoiceState _unique_Accepted = new RallaTraPeerChoiceState(1);
            internal static readonly RallaTraPeerChoiceState _unique_Declined = new RallaTraPeerChoiceState(2);

            internal RallaTraPeerChoiceState(int _tag)
            {
                this._tag = _tag;
            }

            public int Tag => _tag;

            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static RallaTraPeerChoiceState NoChoice => _unique_NoChoice;

            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static RallaTraPeerChoiceState Accepted => _unique_Accepted;

            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            public static RallaTraPeerChoiceState Declined => _unique_Declined;

            /// <summary>
            /// The Is properties test the tag rather than reference identity, so they hold for any
            /// instance that carries that tag.
            /// </summary>
            public bool IsNoChoice => _tag == 0;

            public bool IsAccepted => _tag == 1;

            public bool IsDeclined => _tag == 2;

            public override string ToString()
            {
                // Formats with F#'s %+A specifier, which prints the case name; for example, the
                // Accepted case gives "Accepted".
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<RallaTraPeerChoiceState, string>, Unit, string, string, RallaTraPeerChoiceState>("%+A")).Invoke(this);
            }

            public int CompareTo(RallaTraPeerChoiceState obj)
            {
                // Cases are ordered by tag difference: NoChoice < Accepted < Declined. For
                // example, Declined against NoChoice gives 2 - 0 = 2, and any case compared with
                // null gives 1.
                return obj == null ? 1 : _tag - obj._tag;
            }

            public int CompareTo(object obj)
            {
                return CompareTo((RallaTraPeerChoiceState)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                // The comparer argument is ignored, because the tags alone define the order. A
                // foreign type throws at the cast.
                return CompareTo((RallaTraPeerChoiceState)obj);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                // The hash is the tag itself (0, 1 or 2), which matches Equals comparing tags.
                return _tag;
            }

            public override int GetHashCode()
            {
                return _tag;
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                // Equality looks only at tags, so no comparer is needed.
                return obj is RallaTraPeerChoiceState that && _tag == that._tag;
            }

            public bool Equals(RallaTraPeerChoiceState obj)
            {
                // A null argument is never equal.
                return obj != null && _tag == obj._tag;
            }

            public override bool Equals(object obj)
            {
                return obj is RallaTraPeerChoiceState that && Equals(that);
            }
        }

        /// <summary>
        /// The optional peer mode the host can offer: the user's choice; the calls that stop and
        /// start being a peer; the peer-choice action the language window offers; showing the
        /// peer mode's own window; and stopping its service on exit unless it already stopped.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class RallaTraInfo
        {
            /// <summary>
            /// The subject holds the current choice and replays it to each new subscriber. A value
            /// pushed by any holder is seen by all of them.
            /// </summary>
            internal readonly BehaviorSubject<RallaTraPeerChoiceState> _peerChoiceState;
            /// <summary>
            /// Six callbacks take unit and one returns a bool. The record only stores them; nothing
            /// here decides when they run or in what order.
            /// </summary>
            internal readonly FSharpFunc<Unit, Unit> _stopPeer;
            internal readonly FSharpFunc<Unit, Unit> _startPeer;
            internal readonly FSharpFunc<Unit, Unit> _choosePeer;
            internal readonly FSharpFunc<Unit, Unit> _show;
            internal readonly FSharpFunc<Unit, Unit> _stopService;
            /// <summary>
            /// This predicate asks the host each time it is invoked, so its answer can change
            /// between calls.
            /// </summary>
            internal readonly FSharpFunc<Unit, bool> _isServiceStopped;

            /// <summary>
            /// All seven arguments are stored unchecked, so a missing callback only fails when
            /// something invokes it.
            /// </summary>
            public RallaTraInfo(BehaviorSubject<RallaTraPeerChoiceState> peerChoiceState, FSharpFunc<Unit, Unit> stopPeer, FSharpFunc<Unit, Unit> startPeer, FSharpFunc<Unit, Unit> choosePeer, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> stopService, FSharpFunc<Unit, bool> isServiceStopped)
            {
                _peerChoiceState = peerChoiceState;
                _stopPeer = stopPeer;
                _startPeer = startPeer;
                _choosePeer = choosePeer;
                _show = show;
                _stopService = stopService;
                _isServiceStopped = isServiceStopped;
            }

            /// <summary>
            /// Field indices run from 0 to 6 in constructor order; adding a field means keeping the
            /// two in step.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public BehaviorSubject<RallaTraPeerChoiceState> peerChoiceState => _peerChoiceState;

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public FSharpFunc<Unit, Unit> stopPeer => _stopPeer;

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public FSharpFunc<Unit, Unit> startPeer => _startPeer;

            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public FSharpFunc<Unit, Unit> choosePeer => _choosePeer;

            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public FSharpFunc<Unit, Unit> show => _show;

            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public FSharpFunc<Unit, Unit> stopService => _stopService;

            [CompilationMapping(SourceConstructFlags.Field, 6)]
            public FSharpFunc<Unit, bool> isServiceStopped => _isServiceStopped;
        }
    }
}

/*
 * Holds a generic, immutable settings record and three small value types that it stores.
 * EPSettings keeps seventy-two readonly fields, sets each one exactly once in its constructor, and
 * exposes them through properties. Its equality checks the fields one by one in declaration order
 * and stops at the first difference. LicenceSettings pairs equality with a hash that folds its
 * three fields together. LangugaeMode and PrefferedRallaTraMode are tagged cases whose equality,
 * ordering and hashing depend on an integer tag and, for a Specified language, on the language it
 * carries. Nothing can be changed after construction, so changing one setting means building a new
 * EPSettings and passing every constructor argument again.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

// The saved user settings and the small types they hold. The compare and hash members of
// EPSettings stand in Settings.cs, Settings.StructuralCompare.cs, Settings.StructuralHash.cs, Settings.GetHashCode.cs and Settings.CompareTo.cs;
// this file holds its fields.
public static partial class Settings
{
    /// <summary>
    /// The user's saved settings, written to settings.json. Fields are named after their
    /// properties with a leading underscore (the licence and trial fields atv..atx keep their
    /// compiled names) and read through the properties, whose names are the JSON keys and the
    /// constructor's parameter names.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IStructuralEquatable, IComparable<EPSettings<Key>>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The one pen size that is not an option. Every other tool size below may be None, but
        /// this one always holds a value.
        /// </summary>
        internal readonly ViewModel.PenSize _penSize;
        /// <summary>
        /// The per-tool sizes from here to _rectangleSize are optional. Equality treats None and
        /// Some as different, so a record with no text size is unequal to one that stores any text
        /// size.
        /// </summary>
        internal readonly FSharpOption<ViewModel.PenSize> _textSize;
        internal readonly FSharpOption<ViewModel.PenSize> _highlighterSize;
        internal readonly FSharpOption<ViewModel.PenSize> _lineSize;
        internal readonly FSharpOption<ViewModel.PenSize> _arrowSize;
        internal readonly FSharpOption<ViewModel.PenSize> _ellipseSize;
        internal readonly FSharpOption<ViewModel.PenSize> _rectangleSize;
        internal readonly FSharpOption<ViewModel.FadingInkMode> _fadingInkMode;
        /// <summary>
        /// A plain bool, not an option, so it always has a definite value. Only _hotKeysEnabled
        /// among the flags shares this.
        /// </summary>
        internal readonly bool _rememberContentWhenClosed;
        internal readonly FSharpOption<bool> _eachToolHasOwnSize;
        internal readonly FSharpOption<bool> _ghostModeDisabled;
        internal readonly FSharpOption<bool> _showTooltipForCurrentTool;
        internal readonly FSharpOption<bool> _mouseWheelAdjustPenSize;
        internal readonly FSharpOption<bool> _toolbarDoesNotMoveWhenSystemTrayIconUsed;
        internal readonly FSharpOption<bool> _startOnWindowsLogin;
        internal readonly FSharpOption<bool> _checkForUpdates;
        internal readonly FSharpOption<bool> _whiteboardShowsOnSingleScreen;
        /// <summary>
        /// Stored exactly as passed. The constructor does no range check, so a negative index or
        /// one past the last screen is kept unchanged.
        /// </summary>
        internal readonly FSharpOption<int> _whiteboardSingleScreenIndex;
        internal readonly FSharpOption<bool> _expandedColors;
        internal readonly FSharpOption<bool> _sendCrashDataToTANK;
        internal readonly bool _hotKeysEnabled;
        internal readonly FSharpOption<ViewModel.Color> _currentColor;
        /// <summary>
        /// Each hotkey is a three-part tuple: a Key, a list of Keys and a flag. The hotkey tuples
        /// are not options, and the constructor does not reject null. Equality compares the list
        /// item by item in order, so [A; B] and [B; A] make two hotkeys unequal.
        /// </summary>
        internal readonly Tuple<Key, FSharpList<Key>, bool> _inkVisibleHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _cursorHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _toggleFadingInkHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _pencilHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _highlighterHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _eraserHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _undoHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _clearScreenHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _takeScreenshotHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _strokeSizeUpHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _strokeSizeDownHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _lineHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _ellipseHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _rectangleHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _arrowHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _textHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _whiteboardHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _blackboardHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _lastColorHotkey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _toggleToolbarVisibleHotKey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _miniColorPallet1HotKey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _miniColorPallet2HotKey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _miniColorPallet3HotKey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _miniColorPallet4HotKey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _miniColorPallet5HotKey;
        internal readonly Tuple<Key, FSharpList<Key>, bool> _miniColorPallet6HotKey;
        /// <summary>
        /// An optional pair of ints. Equality compares both parts, so (10, 20) and (20, 10) differ.
        /// </summary>
        internal readonly FSharpOption<Tuple<int, int>> _windowPositionOpt;
        internal readonly FSharpOption<Tuple<int, int>> _toolbarPosition;
        /// <summary>
        /// The only floating-point field. Its equality depends on the comparer: under the ER
        /// comparer used by Equals(EPSettings) a NaN scale equals a NaN scale, while a PER comparer
        /// passed to Equals(object, IEqualityComparer) makes NaN unequal to itself.
        /// </summary>
        internal readonly double _toolbarUIScale;
        /// <summary>
        /// Read through the licenceSettings property. The constructor and the equality chain use
        /// the name atv directly, so a rename has to be made in all three places.
        /// </summary>
        internal readonly FSharpOption<Settings.LicenceSettings> atv;
        /// <summary>
        /// Read through trialExpirationDate. DateTimeOffset equality compares the instant, so 12:00
        /// at +02:00 and 10:00 at +00:00 count as the same value.
        /// </summary>
        internal readonly FSharpOption<DateTimeOffset> atw;
        /// <summary>
        /// Read through trialExpiredUIShown.
        /// </summary>
        internal readonly FSharpOption<bool> atx;
        internal readonly FSharpOption<ViewModel.SaveScreenShotMode> _saveScreenShotMode;
        internal readonly FSharpOption<string> _savedScreenFolderPath;
        internal readonly FSharpOption<bool> _screenshotOfRegion;
        internal readonly FSharpOption<bool> _lineToolTipShown;
        internal readonly FSharpOption<bool> _ellipseToolTipShown;
        internal readonly FSharpOption<bool> _rectangleToolTipShown;
        internal readonly FSharpOption<bool> _arrowToolTipShown;
        internal readonly FSharpOption<Settings.LangugaeMode> _langugaeMode;
        internal readonly FSharpOption<string> _inkFileLocation;
        /// <summary>
        /// The six palette colours are not options, so a value has to be supplied for each one. The
        /// constructor stores whatever it is given, null included.
        /// </summary>
        internal readonly CrossPlatformUI.Color _miniColorPallet1Color;
        internal readonly CrossPlatformUI.Color _miniColorPallet2Color;
        internal readonly CrossPlatformUI.Color _miniColorPallet3Color;
        internal readonly CrossPlatformUI.Color _miniColorPallet4Color;
        internal readonly CrossPlatformUI.Color _miniColorPallet5Color;
        internal readonly CrossPlatformUI.Color _miniColorPallet6Color;
        internal readonly FSharpOption<bool> _runningInBackgroundNotificationAlreadyBeenShown;
        internal readonly FSharpOption<Settings.PrefferedRallaTraMode> _prefferedRallaTraMode;
        /// <summary>
        /// An optional string, stored and compared like any other field. Equality is ordinal string
        /// equality through the comparer.
        /// </summary>
        internal readonly FSharpOption<string> _telemetryAnonymousDeviceIdSalt;

        /// <summary>
        /// Each property's sequence number, from 0 to 71, gives the record's field order as F#
        /// reflection reads it. That order matches the constructor's parameters, so a new field
        /// needs the next number and a parameter in the same position.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public ViewModel.PenSize penSize => _penSize;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<ViewModel.PenSize> textSize => _textSize;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<ViewModel.PenSize> highlighterSize => _highlighterSize;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<ViewModel.PenSize> lineSize => _lineSize;
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<ViewModel.PenSize> arrowSize => _arrowSize;
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<ViewModel.PenSize> ellipseSize => _ellipseSize;
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public FSharpOption<ViewModel.PenSize> rectangleSize => _rectangleSize;
        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public FSharpOption<ViewModel.FadingInkMode> fadingInkMode => _fadingInkMode;
        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public bool rememberContentWhenClosed => _rememberContentWhenClosed;
        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public FSharpOption<bool> eachToolHasOwnSize => _eachToolHasOwnSize;
        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public FSharpOption<bool> ghostModeDisabled => _ghostModeDisabled;
        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public FSharpOption<bool> showTooltipForCurrentTool => _showTooltipForCurrentTool;
        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public FSharpOption<bool> mouseWheelAdjustPenSize => _mouseWheelAdjustPenSize;
        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public FSharpOption<bool> toolbarDoesNotMoveWhenSystemTrayIconUsed => _toolbarDoesNotMoveWhenSystemTrayIconUsed;
        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public FSharpOption<bool> startOnWindowsLogin => _startOnWindowsLogin;
        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public FSharpOption<bool> checkForUpdates => _checkForUpdates;
        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public FSharpOption<bool> whiteboardShowsOnSingleScreen => _whiteboardShowsOnSingleScreen;
        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public FSharpOption<int> whiteboardSingleScreenIndex => _whiteboardSingleScreenIndex;
        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public FSharpOption<bool> expandedColors => _expandedColors;
        [CompilationMapping(SourceConstructFlags.Field, 19)]
        public FSharpOption<bool> sendCrashDataToTANK => _sendCrashDataToTANK;
        [CompilationMapping(SourceConstructFlags.Field, 20)]
        public bool hotKeysEnabled => _hotKeysEnabled;
        [CompilationMapping(SourceConstructFlags.Field, 21)]
        public FSharpOption<ViewModel.Color> currentColor => _currentColor;
        [CompilationMapping(SourceConstructFlags.Field, 22)]
        public Tuple<Key, FSharpList<Key>, bool> inkVisibleHotkey => _inkVisibleHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 23)]
        public Tuple<Key, FSharpList<Key>, bool> cursorHotkey => _cursorHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 24)]
        public Tuple<Key, FSharpList<Key>, bool> toggleFadingInkHotkey => _toggleFadingInkHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 25)]
        public Tuple<Key, FSharpList<Key>, bool> pencilHotkey => _pencilHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 26)]
        public Tuple<Key, FSharpList<Key>, bool> highlighterHotkey => _highlighterHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 27)]
        public Tuple<Key, FSharpList<Key>, bool> eraserHotkey => _eraserHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 28)]
        public Tuple<Key, FSharpList<Key>, bool> undoHotkey => _undoHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 29)]
        public Tuple<Key, FSharpList<Key>, bool> clearScreenHotkey => _clearScreenHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 30)]
        public Tuple<Key, FSharpList<Key>, bool> takeScreenshotHotkey => _takeScreenshotHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 31)]
        public Tuple<Key, FSharpList<Key>, bool> strokeSizeUpHotkey => _strokeSizeUpHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 32)]
        public Tuple<Key, FSharpList<Key>, bool> strokeSizeDownHotkey => _strokeSizeDownHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 33)]
        public Tuple<Key, FSharpList<Key>, bool> lineHotkey => _lineHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 34)]
        public Tuple<Key, FSharpList<Key>, bool> ellipseHotkey => _ellipseHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 35)]
        public Tuple<Key, FSharpList<Key>, bool> rectangleHotkey => _rectangleHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 36)]
        public Tuple<Key, FSharpList<Key>, bool> arrowHotkey => _arrowHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 37)]
        public Tuple<Key, FSharpList<Key>, bool> textHotkey => _textHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 38)]
        public Tuple<Key, FSharpList<Key>, bool> whiteboardHotkey => _whiteboardHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 39)]
        public Tuple<Key, FSharpList<Key>, bool> blackboardHotkey => _blackboardHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 40)]
        public Tuple<Key, FSharpList<Key>, bool> lastColorHotkey => _lastColorHotkey;
        [CompilationMapping(SourceConstructFlags.Field, 41)]
        public Tuple<Key, FSharpList<Key>, bool> toggleToolbarVisibleHotKey => _toggleToolbarVisibleHotKey;
        [CompilationMapping(SourceConstructFlags.Field, 42)]
        public Tuple<Key, FSharpList<Key>, bool> miniColorPallet1HotKey => _miniColorPallet1HotKey;
        [CompilationMapping(SourceConstructFlags.Field, 43)]
        public Tuple<Key, FSharpList<Key>, bool> miniColorPallet2HotKey => _miniColorPallet2HotKey;
        [CompilationMapping(SourceConstructFlags.Field, 44)]
        public Tuple<Key, FSharpList<Key>, bool> miniColorPallet3HotKey => _miniColorPallet3HotKey;
        [CompilationMapping(SourceConstructFlags.Field, 45)]
        public Tuple<Key, FSharpList<Key>, bool> miniColorPallet4HotKey => _miniColorPallet4HotKey;
        [CompilationMapping(SourceConstructFlags.Field, 46)]
        public Tuple<Key, FSharpList<Key>, bool> miniColorPallet5HotKey => _miniColorPallet5HotKey;
        [CompilationMapping(SourceConstructFlags.Field, 47)]
        public Tuple<Key, FSharpList<Key>, bool> miniColorPallet6HotKey => _miniColorPallet6HotKey;
        [CompilationMapping(SourceConstructFlags.Field, 48)]
        public FSharpOption<Tuple<int, int>> windowPositionOpt => _windowPositionOpt;
        [CompilationMapping(SourceConstructFlags.Field, 49)]
        public FSharpOption<Tuple<int, int>> toolbarPosition => _toolbarPosition;
        [CompilationMapping(SourceConstructFlags.Field, 50)]
        public double toolbarUIScale => _toolbarUIScale;
        /// <summary>
        /// Exposes atv under its record name.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 51)]
        public FSharpOption<Settings.LicenceSettings> licenceSettings => atv;
        /// <summary>
        /// Exposes atw under its record name.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 52)]
        public FSharpOption<DateTimeOffset> trialExpirationDate => atw;
        /// <summary>
        /// Exposes atx under its record name.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 53)]
        public FSharpOption<bool> trialExpiredUIShown => atx;
        [CompilationMapping(SourceConstructFlags.Field, 54)]
        public FSharpOption<ViewModel.SaveScreenShotMode> saveScreenShotMode => _saveScreenShotMode;
        [CompilationMapping(SourceConstructFlags.Field, 55)]
        public FSharpOption<string> savedScreenFolderPath => _savedScreenFolderPath;
        [CompilationMapping(SourceConstructFlags.Field, 56)]
        public FSharpOption<bool> screenshotOfRegion => _screenshotOfRegion;
        [CompilationMapping(SourceConstructFlags.Field, 57)]
        public FSharpOption<bool> lineToolTipShown => _lineToolTipShown;
        [CompilationMapping(SourceConstructFlags.Field, 58)]
        public FSharpOption<bool> ellipseToolTipShown => _ellipseToolTipShown;
        [CompilationMapping(SourceConstructFlags.Field, 59)]
        public FSharpOption<bool> rectangleToolTipShown => _rectangleToolTipShown;
        [CompilationMapping(SourceConstructFlags.Field, 60)]
        public FSharpOption<bool> arrowToolTipShown => _arrowToolTipShown;
        [CompilationMapping(SourceConstructFlags.Field, 61)]
        public FSharpOption<Settings.LangugaeMode> langugaeMode => _langugaeMode;
        [CompilationMapping(SourceConstructFlags.Field, 62)]
        public FSharpOption<string> inkFileLocation => _inkFileLocation;
        [CompilationMapping(SourceConstructFlags.Field, 63)]
        public CrossPlatformUI.Color miniColorPallet1Color => _miniColorPallet1Color;
        [CompilationMapping(SourceConstructFlags.Field, 64)]
        public CrossPlatformUI.Color miniColorPallet2Color => _miniColorPallet2Color;
        [CompilationMapping(SourceConstructFlags.Field, 65)]
        public CrossPlatformUI.Color miniColorPallet3Color => _miniColorPallet3Color;
        [CompilationMapping(SourceConstructFlags.Field, 66)]
        public CrossPlatformUI.Color miniColorPallet4Color => _miniColorPallet4Color;
        [CompilationMapping(SourceConstructFlags.Field, 67)]
        public CrossPlatformUI.Color miniColorPallet5Color => _miniColorPallet5Color;
        [CompilationMapping(SourceConstructFlags.Field, 68)]
        public CrossPlatformUI.Color miniColorPallet6Color => _miniColorPallet6Color;
        [CompilationMapping(SourceConstructFlags.Field, 69)]
        public FSharpOption<bool> runningInBackgroundNotificationAlreadyBeenShown => _runningInBackgroundNotificationAlreadyBeenShown;
        [CompilationMapping(SourceConstructFlags.Field, 70)]
        public FSharpOption<Settings.PrefferedRallaTraMode> prefferedRallaTraMode => _prefferedRallaTraMode;
        [CompilationMapping(SourceConstructFlags.Field, 71)]
        public FSharpOption<string> telemetryAnonymousDeviceIdSalt => _telemetryAnonymousDeviceIdSalt;

        /// <summary>
        /// Takes all seventy-two values in sequence-number order and assigns each to its field
        /// without checking, defaulting or copying. Whatever the caller passes, including null for
        /// a tuple or a colour, becomes the stored value.
        /// </summary>
        public EPSettings(
            ViewModel.PenSize penSize,
            FSharpOption<ViewModel.PenSize> textSize,
            FSharpOption<ViewModel.PenSize> highlighterSize,
            FSharpOption<ViewModel.PenSize> lineSize,
            FSharpOption<ViewModel.PenSize> arrowSize,
            FSharpOption<ViewModel.PenSize> ellipseSize,
            FSharpOption<ViewModel.PenSize> rectangleSize,
            FSharpOption<ViewModel.FadingInkMode> fadingInkMode,
            bool rememberContentWhenClosed,
            FSharpOption<bool> eachToolHasOwnSize,
            FSharpOption<bool> ghostModeDisabled,
            FSharpOption<bool> showTooltipForCurrentTool,
            FSharpOption<bool> mouseWheelAdjustPenSize,
            FSharpOption<bool> toolbarDoesNotMoveWhenSystemTrayIconUsed,
            FSharpOption<bool> startOnWindowsLogin,
            FSharpOption<bool> checkForUpdates,
            FSharpOption<bool> whiteboardShowsOnSingleScreen,
            FSharpOption<int> whiteboardSingleScreenIndex,
            FSharpOption<bool> expandedColors,
            FSharpOption<bool> sendCrashDataToTANK,
            bool hotKeysEnabled,
            FSharpOption<ViewModel.Color> currentColor,
            Tuple<Key, FSharpList<Key>, bool> inkVisibleHotkey,
            Tuple<Key, FSharpList<Key>, bool> cursorHotkey,
            Tuple<Key, FSharpList<Key>, bool> toggleFadingInkHotkey,
            Tuple<Key, FSharpList<Key>, bool> pencilHotkey,
            Tuple<Key, FSharpList<Key>, bool> highlighterHotkey,
            Tuple<Key, FSharpList<Key>, bool> eraserHotkey,
            Tuple<Key, FSharpList<Key>, bool> undoHotkey,
            Tuple<Key, FSharpList<Key>, bool> clearScreenHotkey,
            Tuple<Key, FSharpList<Key>, bool> takeScreenshotHotkey,
            Tuple<Key, FSharpList<Key>, bool> strokeSizeUpHotkey,
            Tuple<Key, FSharpList<Key>, bool> strokeSizeDownHotkey,
            Tuple<Key, FSharpList<Key>, bool> lineHotkey,
            Tuple<Key, FSharpList<Key>, bool> ellipseHotkey,
            Tuple<Key, FSharpList<Key>, bool> rectangleHotkey,
            Tuple<Key, FSharpList<Key>, bool> arrowHotkey,
            Tuple<Key, FSharpList<Key>, bool> textHotkey,
            Tuple<Key, FSharpList<Key>, bool> whiteboardHotkey,
            Tuple<Key, FSharpList<Key>, bool> blackboardHotkey,
            Tuple<Key, FSharpList<Key>, bool> lastColorHotkey,
            Tuple<Key, FSharpList<Key>, bool> toggleToolbarVisibleHotKey,
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet1HotKey,
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet2HotKey,
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet3HotKey,
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet4HotKey,
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet5HotKey,
            Tuple<Key, FSharpList<Key>, bool> miniColorPallet6HotKey,
            FSharpOption<Tuple<int, int>> windowPositionOpt,
            FSharpOption<Tuple<int, int>> toolbarPosition,
            double toolbarUIScale,
            FSharpOption<Settings.LicenceSettings> licenceSettings,
            FSharpOption<DateTimeOffset> trialExpirationDate,
            FSharpOption<bool> trialExpiredUIShown,
            FSharpOption<ViewModel.SaveScreenShotMode> saveScreenShotMode,
            FSharpOption<string> savedScreenFolderPath,
            FSharpOption<bool> screenshotOfRegion,
            FSharpOption<bool> lineToolTipShown,
            FSharpOption<bool> ellipseToolTipShown,
            FSharpOption<bool> rectangleToolTipShown,
            FSharpOption<bool> arrowToolTipShown,
            FSharpOption<Settings.LangugaeMode> langugaeMode,
            FSharpOption<string> inkFileLocation,
            CrossPlatformUI.Color miniColorPallet1Color,
            CrossPlatformUI.Color miniColorPallet2Color,
            CrossPlatformUI.Color miniColorPallet3Color,
            CrossPlatformUI.Color miniColorPallet4Color,
            CrossPlatformUI.Color miniColorPallet5Color,
            CrossPlatformUI.Color miniColorPallet6Color,
            FSharpOption<bool> runningInBackgroundNotificationAlreadyBeenShown,
            FSharpOption<Settings.PrefferedRallaTraMode> prefferedRallaTraMode,
            FSharpOption<string> telemetryAnonymousDeviceIdSalt)
        {
            this._penSize = penSize;
            this._textSize = textSize;
            this._highlighterSize = highlighterSize;
            this._lineSize = lineSize;
            this._arrowSize = arrowSize;
            this._ellipseSize = ellipseSize;
            this._rectangleSize = rectangleSize;
            this._fadingInkMode = fadingInkMode;
            this._rememberContentWhenClosed = rememberContentWhenClosed;
            this._eachToolHasOwnSize = eachToolHasOwnSize;
            this._ghostModeDisabled = ghostModeDisabled;
            this._showTooltipForCurrentTool = showTooltipForCurrentTool;
            this._mouseWheelAdjustPenSize = mouseWheelAdjustPenSize;
            this._toolbarDoesNotMoveWhenSystemTrayIconUsed = toolbarDoesNotMoveWhenSystemTrayIconUsed;
            this._startOnWindowsLogin = startOnWindowsLogin;
            this._checkForUpdates = checkForUpdates;
            this._whiteboardShowsOnSingleScreen = whiteboardShowsOnSingleScreen;
            this._whiteboardSingleScreenIndex = whiteboardSingleScreenIndex;
            this._expandedColors = expandedColors;
            this._sendCrashDataToTANK = sendCrashDataToTANK;
            this._hotKeysEnabled = hotKeysEnabled;
            this._currentColor = currentColor;
            this._inkVisibleHotkey = inkVisibleHotkey;
            this._cursorHotkey = cursorHotkey;
            this._toggleFadingInkHotkey = toggleFadingInkHotkey;
            this._pencilHotkey = pencilHotkey;
            this._highlighterHotkey = highlighterHotkey;
            this._eraserHotkey = eraserHotkey;
            this._undoHotkey = undoHotkey;
            this._clearScreenHotkey = clearScreenHotkey;
            this._takeScreenshotHotkey = takeScreenshotHotkey;
            this._strokeSizeUpHotkey = strokeSizeUpHotkey;
            this._strokeSizeDownHotkey = strokeSizeDownHotkey;
            this._lineHotkey = lineHotkey;
            this._ellipseHotkey = ellipseHotkey;
            this._rectangleHotkey = rectangleHotkey;
            this._arrowHotkey = arrowHotkey;
            this._textHotkey = textHotkey;
            this._whiteboardHotkey = whiteboardHotkey;
            this._blackboardHotkey = blackboardHotkey;
            this._lastColorHotkey = lastColorHotkey;
            this._toggleToolbarVisibleHotKey = toggleToolbarVisibleHotKey;
            this._miniColorPallet1HotKey = miniColorPallet1HotKey;
            this._miniColorPallet2HotKey = miniColorPallet2HotKey;
            this._miniColorPallet3HotKey = miniColorPallet3HotKey;
            this._miniColorPallet4HotKey = miniColorPallet4HotKey;
            this._miniColorPallet5HotKey = miniColorPallet5HotKey;
            this._miniColorPallet6HotKey = miniColorPallet6HotKey;
            this._windowPositionOpt = windowPositionOpt;
            this._toolbarPosition = toolbarPosition;
            this._toolbarUIScale = toolbarUIScale;
            // The three licence and trial parameters go into the compiled-name fields atv, atw and
            // atx rather than underscore fields.
            this.atv = licenceSettings;
            this.atw = trialExpirationDate;
            this.atx = trialExpiredUIShown;
            this._saveScreenShotMode = saveScreenShotMode;
            this._savedScreenFolderPath = savedScreenFolderPath;
            this._screenshotOfRegion = screenshotOfRegion;
            this._lineToolTipShown = lineToolTipShown;
            this._ellipseToolTipShown = ellipseToolTipShown;
            this._rectangleToolTipShown = rectangleToolTipShown;
            this._arrowToolTipShown = arrowToolTipShown;
            this._langugaeMode = langugaeMode;
            this._inkFileLocation = inkFileLocation;
            this._miniColorPallet1Color = miniColorPallet1Color;
            this._miniColorPallet2Color = miniColorPallet2Color;
            this._miniColorPallet3Color = miniColorPallet3Color;
            this._miniColorPallet4Color = miniColorPallet4Color;
            this._miniColorPallet5Color = miniColorPallet5Color;
            this._miniColorPallet6Color = miniColorPallet6Color;
            this._runningInBackgroundNotificationAlreadyBeenShown = runningInBackgroundNotificationAlreadyBeenShown;
            this._prefferedRallaTraMode = prefferedRallaTraMode;
            this._telemetryAnonymousDeviceIdSalt = telemetryAnonymousDeviceIdSalt;
        }

        /// <summary>
        /// Uses the ER equality comparer, so NaN values in floating-point fields count as equal.
        /// Two records whose only difference is that both scales are NaN therefore compare equal
        /// here.
        /// </summary>
        public bool Equals(EPSettings<Key> obj)
        {
            return Equals(obj, LanguagePrimitives.GenericEqualityERComparer);
        }

        /// <summary>
        /// A null argument or one of another type fails the type test and gives false before any
        /// field is compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is EPSettings<Key> settings && Equals(settings);
        }

        /// <summary>
        /// Field by field, each through the given comparer; a null argument or one of another
        /// type is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // The pattern test also rejects null, because a null reference never matches a type
            // pattern.
            if (!(obj is EPSettings<Key> that))
            {
                return false;
            }
            // A generic local helper that sends one pair of fields and the caller's comparer to
            // the F# equality intrinsic. Because the comparer is passed through, nested values
            // such as options, tuples and lists are compared structurally with the same NaN rule.
            bool Same<T>(T left, T right) => LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<T>(comp, left, right);
            // The && chain short-circuits, so checking stops at the first unequal field in
            // declaration order. Two records that differ only in _penSize are settled after one
            // comparison. A new field has to be added here as well, or records that differ only in
            // that field will compare equal.
            return
                Same(_penSize, that._penSize)
                && Same(_textSize, that._textSize)
                && Same(_highlighterSize, that._highlighterSize)
                && Same(_lineSize, that._lineSize)
                && Same(_arrowSize, that._arrowSize)
                && Same(_ellipseSize, that._ellipseSize)
                && Same(_rectangleSize, that._rectangleSize)
                && Same(_fadingInkMode, that._fadingInkMode)
                && Same(_rememberContentWhenClosed, that._rememberContentWhenClosed)
                && Same(_eachToolHasOwnSize, that._eachToolHasOwnSize)
                && Same(_ghostModeDisabled, that._ghostModeDisabled)
                && Same(_showTooltipForCurrentTool, that._showTooltipForCurrentTool)
                && Same(_mouseWheelAdjustPenSize, that._mouseWheelAdjustPenSize)
                && Same(_toolbarDoesNotMoveWhenSystemTrayIconUsed, that._toolbarDoesNotMoveWhenSystemTrayIconUsed)
                && Same(_startOnWindowsLogin, that._startOnWindowsLogin)
                && Same(_checkForUpdates, that._checkForUpdates)
                && Same(_whiteboardShowsOnSingleScreen, that._whiteboardShowsOnSingleScreen)
                && Same(_whiteboardSingleScreenIndex, that._whiteboardSingleScreenIndex)
                && Same(_expandedColors, that._expandedColors)
                && Same(_sendCrashDataToTANK, that._sendCrashDataToTANK)
                && Same(_hotKeysEnabled, that._hotKeysEnabled)
                && Same(_currentColor, that._currentColor)
                && Same(_inkVisibleHotkey, that._inkVisibleHotkey)
                && Same(_cursorHotkey, that._cursorHotkey)
                && Same(_toggleFadingInkHotkey, that._toggleFadingInkHotkey)
                && Same(_pencilHotkey, that._pencilHotkey)
                && Same(_highlighterHotkey, that._highlighterHotkey)
                && Same(_eraserHotkey, that._eraserHotkey)
                && Same(_undoHotkey, that._undoHotkey)
                && Same(_clearScreenHotkey, that._clearScreenHotkey)
                && Same(_takeScreenshotHotkey, that._takeScreenshotHotkey)
                && Same(_strokeSizeUpHotkey, that._strokeSizeUpHotkey)
                && Same(_strokeSizeDownHotkey, that._strokeSizeDownHotkey)
                && Same(_lineHotkey, that._lineHotkey)
                && Same(_ellipseHotkey, that._ellipseHotkey)
                && Same(_rectangleHotkey, that._rectangleHotkey)
                && Same(_arrowHotkey, that._arrowHotkey)
                && Same(_textHotkey, that._textHotkey)
                && Same(_whiteboardHotkey, that._whiteboardHotkey)
                && Same(_blackboardHotkey, that._blackboardHotkey)
                && Same(_lastColorHotkey, that._lastColorHotkey)
                && Same(_toggleToolbarVisibleHotKey, that._toggleToolbarVisibleHotKey)
                && Same(_miniColorPallet1HotKey, that._miniColorPallet1HotKey)
                && Same(_miniColorPallet2HotKey, that._miniColorPallet2HotKey)
                && Same(_miniColorPallet3HotKey, that._miniColorPallet3HotKey)
                && Same(_miniColorPallet4HotKey, that._miniColorPallet4HotKey)
                && Same(_miniColorPallet5HotKey, that._miniColorPallet5HotKey)
                && Same(_miniColorPallet6HotKey, that._miniColorPallet6HotKey)
                && Same(_windowPositionOpt, that._windowPositionOpt)
                && Same(_toolbarPosition, that._toolbarPosition)
                && Same(_toolbarUIScale, that._toolbarUIScale)
                && Same(atv, that.atv)
                && Same(atw, that.atw)
                && Same(atx, that.atx)
                && Same(_saveScreenShotMode, that._saveScreenShotMode)
                && Same(_savedScreenFolderPath, that._savedScreenFolderPath)
                && Same(_screenshotOfRegion, that._screenshotOfRegion)
                && Same(_lineToolTipShown, that._lineToolTipShown)
                && Same(_ellipseToolTipShown, that._ellipseToolTipShown)
                && Same(_rectangleToolTipShown, that._rectangleToolTipShown)
                && Same(_arrowToolTipShown, that._arrowToolTipShown)
                && Same(_langugaeMode, that._langugaeMode)
                && Same(_inkFileLocation, that._inkFileLocation)
                && Same(_miniColorPallet1Color, that._miniColorPallet1Color)
                && Same(_miniColorPallet2Color, that._miniColorPallet2Color)
                && Same(_miniColorPallet3Color, that._miniColorPallet3Color)
                && Same(_miniColorPallet4Color, that._miniColorPallet4Color)
                && Same(_miniColorPallet5Color, that._miniColorPallet5Color)
                && Same(_miniColorPallet6Color, that._miniColorPallet6Color)
                && Same(_runningInBackgroundNotificationAlreadyBeenShown, that._runningInBackgroundNotificationAlreadyBeenShown)
                && Same(_prefferedRallaTraMode, that._prefferedRallaTraMode)
                && Same(_telemetryAnonymousDeviceIdSalt, that._telemetryAnonymousDeviceIdSalt);
        }
    }

    /// <summary>
    /// A stored licence: the activation code as typed (six groups), the licence the server
    /// returned for it, and that licence's signature.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LicenceSettings : IEquatable<LicenceSettings>, IStructuralEquatable
    {
        /// <summary>
        /// Six unsigned 16-bit parts, each from 0 to 65535. The tuple is compared and hashed part
        /// by part.
        /// </summary>
        internal readonly Tuple<ushort, ushort, ushort, ushort, ushort, ushort> _activationCode;
        internal readonly ViewModel.LicenceInfo _licenceInfo;
        /// <summary>
        /// None when no signature is stored. Equality then needs the other value to be None as
        /// well.
        /// </summary>
        internal readonly FSharpOption<string> _signature;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode => _activationCode;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public ViewModel.LicenceInfo licenceInfo => _licenceInfo;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> signature => _signature;

        /// <summary>
        /// Stores the three values as given, with no check on the code parts or the signature.
        /// </summary>
        public LicenceSettings(Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode, ViewModel.LicenceInfo licenceInfo, FSharpOption<string> signature)
        {
            _activationCode = activationCode;
            _licenceInfo = licenceInfo;
            _signature = signature;
        }

        /// <summary>
        /// Uses the ER comparer, the same choice as EPSettings, so a LicenceSettings field inside
        /// EPSettings is compared the same way whether it is reached through EPSettings or called
        /// directly.
        /// </summary>
        public bool Equals(LicenceSettings obj)
        {
            return Equals(obj, LanguagePrimitives.GenericEqualityERComparer);
        }

        public override bool Equals(object obj)
        {
            return obj is LicenceSettings that && Equals(that);
        }

        /// <summary>
        /// Rejects null and other types, then compares code, licence info and signature in that
        /// order, stopping at the first mismatch.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is LicenceSettings that
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _activationCode, that._activationCode)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _licenceInfo, that._licenceInfo)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _signature, that._signature);
        }

        /// <summary>
        /// Folds the three field hashes into num, taking the fields in reverse declaration order.
        /// Each step adds the constant, the field hash, num shifted left by 6 and num
        /// arithmetically shifted right by 2. For example, if the signature's hash is 5, the first
        /// step gives -1640531527 + 5 + 0 = -1640531522, and that value is shifted and added in the
        /// next step. Under C#'s default unchecked arithmetic these sums wrap around instead of
        /// throwing.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int num = 0;
            // The signature is folded first while num is still 0, so this step only adds the
            // constant and the signature's hash.
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _signature) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _licenceInfo) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _activationCode) + ((num << 6) + (num >> 2)));
            return num;
        }

        public override int GetHashCode()
        {
            // Uses the F# generic equality comparer. Any two values that Equals treats as equal
            // get the same hash, which dictionary and set lookups depend on.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// The saved language choice: follow the system language, or a language the user picked.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public class LangugaeMode : IEquatable<LangugaeMode>, IStructuralEquatable, IComparable<LangugaeMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The tag numbers match the _tag values and the case numbers in the CompilationMapping
        /// attributes below.
        /// </summary>
        public static class Tags
        {
            public const int System = 0;
            public const int Specified = 1;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// One shared System instance. Equality and ordering go by tag, not by reference, so
        /// another tag-0 object would still equal it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LangugaeMode _unique_System = new LangugaeMode(0);

        /// <summary>
        /// Internal, so code outside the assembly can only get instances through System and
        /// NewSpecified. Specified passes tag 1 through this constructor.
        /// </summary>
        internal LangugaeMode(int _tag)
        {
            this._tag = _tag;
        }

        public int Tag => _tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static LangugaeMode System => _unique_System;

        public bool IsSystem => _tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static LangugaeMode NewSpecified(ViewModel.Lang item)
        {
            return new Specified(item);
        }

        public bool IsSpecified => _tag == 1;

        /// <summary>
        /// The Specified case is a subclass carrying the chosen language, which is why LangugaeMode
        /// itself is not sealed. Specified's constructor is the one place here that passes tag 1.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Specified : LangugaeMode
        {
            internal readonly ViewModel.Lang item;

            internal Specified(ViewModel.Lang item) : base(1)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public ViewModel.Lang Item => item;
        }

        /// <summary>
        /// Called by the DebuggerDisplay attribute. It formats the value with F#'s structured %A
        /// printing, so the debugger shows the case name and any language it carries.
        /// </summary>
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<LangugaeMode, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            // Formats the same way through %+A, giving the case name and, for Specified, its
            // language.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<LangugaeMode, string>, Unit, string, string, LangugaeMode>("%+A")).Invoke(this);
        }

        public int CompareTo(LangugaeMode obj)
        {
            // Passes the F# generic comparer to the three-argument overload.
            return CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for an object of another type. Null passes the
            // cast and then compares as smaller than this value, giving 1.
            return CompareTo((LangugaeMode)obj);
        }

        /// <summary>Tags decide first; two Specified values then compare their languages.</summary>
        public int CompareTo(object obj, IComparer comp)
        {
            // The cast throws for a non-LangugaeMode argument. Null makes this value sort after
            // it.
            LangugaeMode that = (LangugaeMode)obj;
            if (that == null)
            {
                return 1;
            }
            // A tag difference decides the order. System (0) against Specified (1) gives 0 - 1 =
            // -1, so System sorts before every Specified value.
            if (_tag != that._tag)
            {
                return _tag - that._tag;
            }
            // Once the tags are known to match, tag 1 means both objects are Specified and the
            // casts succeed. Their languages then decide the order through the comparer.
            if (_tag == 1)
            {
                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, ((Specified)this).item, ((Specified)that).item);
            }
            // Two System values always compare equal.
            return 0;
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // A Specified value folds its language's hash once, starting from num = 1. Since 1 <<
            // 6 is 64 and 1 >> 2 is 0, the result is the language hash plus 64 - 1640531527, which
            // is the language hash minus 1640531463.
            if (_tag == 1)
            {
                int num = 1;
                return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, ((Specified)this).item) + ((num << 6) + (num >> 2)));
            }
            // System hashes to its tag, 0.
            return _tag;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Null, another type or a different tag gives false before any language is looked at.
            if (!(obj is LangugaeMode that) || _tag != that._tag)
            {
                return false;
            }
            // System values are equal once their tags match. Specified values also need equal
            // languages, compared through the caller's comparer.
            return _tag != 1 || LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, ((Specified)this).item, ((Specified)that).item);
        }

        public bool Equals(LangugaeMode obj)
        {
            // Uses the ER comparer, like the other record types here.
            return Equals(obj, LanguagePrimitives.GenericEqualityERComparer);
        }

        public override bool Equals(object obj)
        {
            // A type test comes first, so null and other types give false.
            return obj is LangugaeMode that && Equals(that);
        }
    }

    /// <summary>
    /// The saved peer-mode preference: off, on for the text tool, or on for the whiteboard.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class PrefferedRallaTraMode : IEquatable<PrefferedRallaTraMode>, IStructuralEquatable, IComparable<PrefferedRallaTraMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The tag numbers match the case numbers in the CompilationMapping attributes and set the
        /// sort order: Disabled, then TextTool, then Whiteboard.
        /// </summary>
        public static class Tags
        {
            public const int Disabled = 0;
            public const int TextTool = 1;
            public const int Whiteboard = 2;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// One shared instance per case. The constructor is internal, so outside code gets these
        /// three objects, but equality still compares tags rather than references.
        /// </summary>
        internal static readonly PrefferedRallaTraMode _unique_Disabled = new PrefferedRallaTraMode(0);
        internal static readonly PrefferedRallaTraMode _unique_TextTool = new PrefferedRallaTraMode(1);
        internal static readonly PrefferedRallaTraMode _unique_Whiteboard = new PrefferedRallaTraMode(2);

        internal PrefferedRallaTraMode(int _tag)
        {
            this._tag = _tag;
        }

        public int Tag => _tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static PrefferedRallaTraMode Disabled => _unique_Disabled;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static PrefferedRallaTraMode TextTool => _unique_TextTool;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static PrefferedRallaTraMode Whiteboard => _unique_Whiteboard;

        public bool IsDisabled => _tag == 0;

        public bool IsTextTool => _tag == 1;

        public bool IsWhiteboard => _tag == 2;

        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<PrefferedRallaTraMode, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<PrefferedRallaTraMode, string>, Unit, string, string, PrefferedRallaTraMode>("%+A")).Invoke(this);
        }

        public int CompareTo(PrefferedRallaTraMode obj)
        {
            // Returns the raw tag difference, not -1, 0 or 1. Whiteboard against Disabled gives 2
            // - 0 = 2, and TextTool against Whiteboard gives -1. Null gives 1, so null sorts
            // first.
            return obj == null ? 1 : _tag - obj._tag;
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for a non-PrefferedRallaTraMode argument. Null
            // passes the cast and gives 1.
            return CompareTo((PrefferedRallaTraMode)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            // Ignores the comparer, because the cases carry no data and the tag decides on its
            // own.
            return CompareTo((PrefferedRallaTraMode)obj);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // The hash is the tag itself (0, 1 or 2), whatever comparer is given.
            return _tag;
        }

        public override int GetHashCode()
        {
            // Matches the comparer overload, so both give the same hash for the same case.
            return _tag;
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Equal exactly when the other object is the same type and has the same tag. Null and
            // other types give false.
            return obj is PrefferedRallaTraMode that && _tag == that._tag;
        }

        public bool Equals(PrefferedRallaTraMode obj)
        {
            // A null argument gives false. Otherwise only the tags are compared.
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            // A type test comes first, then the typed Equals compares the tags.
            return obj is PrefferedRallaTraMode that && Equals(that);
        }
    }
}

/*
 * Defines the ViewModel's small two-case state types and the fields and getters of the settings
 * view model that expose observable settings. RallaTraMode, DeactivationState and
 * DeactivationFailure each keep an integer tag, and their equality, ordering, hashing and text are
 * all computed from that tag alone. DeactivationState and DeactivationFailure each hand out one
 * shared static instance per case. SettingsViewModel keeps each setting in an Rx subject and
 * exposes it through a getter that returns the same subject object, so readers and writers share
 * that one stream.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class ViewModel
{
    public sealed partial class RallaTraMode : IEquatable<RallaTraMode>, IStructuralEquatable, IComparable<RallaTraMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The comparer argument is ignored; two modes are equal when both are RallaTraMode and
        /// their tags match, and null or another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            RallaTraMode other = obj as RallaTraMode;
            return other != null && _tag == other._tag;
        }

        public bool Equals(RallaTraMode obj)
        {
            return obj != null && _tag == obj._tag;
        }

        /// <summary>
        /// Routes through the typed Equals so both overloads always agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            RallaTraMode other = obj as RallaTraMode;
            return other != null && Equals(other);
        }
    }

    /// <summary>
    /// Holds a two-case state; the debugger shows the ToString text without quotes.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public sealed class DeactivationState : IEquatable<DeactivationState>, IStructuralEquatable, IComparable<DeactivationState>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// 0 means Idle and 1 means Deactivating; every member below reads only this value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared instances returned by the static Idle and Deactivating getters, so repeated reads
        /// give the same object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly DeactivationState _unique_Idle = new DeactivationState(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly DeactivationState _unique_Deactivating = new DeactivationState(1);

        /// <summary>
        /// Stores the tag as given; the shared instances above pass 0 and 1.
        /// </summary>
        internal DeactivationState(int tag)
        {
            _tag = tag;
        }

        public static DeactivationState Idle
        {
            get { return _unique_Idle; }
        }

        public bool IsIdle
        {
            // Reads Tag, so any instance with tag 0 counts as idle, not only the shared one.
            get { return Tag == 0; }
        }

        public static DeactivationState Deactivating
        {
            get { return _unique_Deactivating; }
        }

        public bool IsDeactivating
        {
            get { return Tag == 1; }
        }

        public int Tag
        {
            get { return _tag; }
        }

        internal object __DebugDisplay()
        {
            return ToString();
        }

        public override string ToString()
        {
            // Any tag other than 0 prints as "Deactivating".
            return _tag == 0 ? "Idle" : "Deactivating";
        }

        /// <summary>
        /// A non-null state sorts after null; otherwise the tag difference orders them, for example
        /// Idle against Deactivating gives 0 - 1 = -1, so Idle comes first.
        /// </summary>
        public int CompareTo(DeactivationState obj)
        {
            if (obj == null)
            {
                return 1;
            }
            return _tag - obj._tag;
        }

        /// <summary>
        /// The cast turns null into a null state, which yields 1, while an object of another type
        /// throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((DeactivationState)obj);
        }

        /// <summary>
        /// The comparer is ignored, so this gives the same result as the typed overload.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((DeactivationState)obj);
        }

        /// <summary>
        /// The hash is the tag itself (Idle 0, Deactivating 1), which matches Equals because both
        /// use only the tag.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            return _tag;
        }

        public override int GetHashCode()
        {
            // The comparer passed here is ignored by the overload, which returns the tag.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            DeactivationState other = obj as DeactivationState;
            // Null or an object of another type gives false.
            return other != null && _tag == other._tag;
        }

        public bool Equals(DeactivationState obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            // Checks the type first, then reuses the typed Equals.
            DeactivationState other = obj as DeactivationState;
            return other != null && Equals(other);
        }
    }

    /// <summary>
    /// Holds a two-case failure kind with the same tag-based equality, ordering and hashing as
    /// DeactivationState.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public sealed class DeactivationFailure : IEquatable<DeactivationFailure>, IStructuralEquatable, IComparable<DeactivationFailure>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// These constants match the tags used by the shared instances, but IsNetwork, IsUnknown
        /// and ToString test the literals 0 and 1, so both must change together.
        /// </summary>
        public static class Tags
        {
            public const int Network = 0;
            public const int Unknown = 1;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly DeactivationFailure _unique_Network = new DeactivationFailure(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly DeactivationFailure _unique_Unknown = new DeactivationFailure(1);

        internal DeactivationFailure(int tag)
        {
            _tag = tag;
        }

        public static DeactivationFailure Network
        {
            get { return _unique_Network; }
        }

        public bool IsNetwork
        {
            get { return Tag == 0; }
        }

        public static DeactivationFailure Unknown
        {
            get { return _unique_Unknown; }
        }

        public bool IsUnknown
        {
            get { return Tag == 1; }
        }

        public int Tag
        {
            get { return _tag; }
        }

        internal object __DebugDisplay()
        {
            return ToString();
        }

        public override string ToString()
        {
            // Any tag other than 0 prints as "Unknown".
            return _tag == 0 ? "Network" : "Unknown";
        }

        public int CompareTo(DeactivationFailure obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Network (0) orders before Unknown (1); a non-null value orders after null.
            return _tag - obj._tag;
        }

        public int CompareTo(object obj)
        {
            return CompareTo((DeactivationFailure)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((DeactivationFailure)obj);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // The hash equals the tag, in line with tag-only equality.
            return _tag;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            DeactivationFailure other = obj as DeactivationFailure;
            return other != null && _tag == other._tag;
        }

        public bool Equals(DeactivationFailure obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            DeactivationFailure other = obj as DeactivationFailure;
            // Uses the same path as DeactivationState: type check, then typed Equals.
            return other != null && Equals(other);
        }
    }

    [Serializable]
    public partial class SettingsViewModel<Key>
    {
        /// <summary>
        /// Each BehaviorSubject keeps its latest value and sends it at once to every new
        /// subscriber, so views see the current setting as soon as they subscribe.
        /// </summary>
        internal BehaviorSubject<bool> rememberContentWhenClosed;
        internal BehaviorSubject<bool> eachToolHasOwnSize;
        internal BehaviorSubject<bool> ghostModeDisabled;
        internal BehaviorSubject<bool> toolbarDoesNotMoveWhenSystemTrayIconClicked;
        internal BehaviorSubject<bool> startOnWindowsLogin;
        internal BehaviorSubject<bool> sendAnonymousUsageTelemetry;
        internal BehaviorSubject<bool> tooltipForCurrentToolShown;
        internal BehaviorSubject<bool> mouseWheelPenSizeEnabled;
        internal BehaviorSubject<bool> updateCheckEnabled;
        internal BehaviorSubject<bool> whiteboardShowsOnSingleScreen;
        /// <summary>
        /// Holds a screen index as a plain int; this class does not keep it below the value in
        /// numberOfMonitors.
        /// </summary>
        internal BehaviorSubject<int> whiteboardSingleScreenIndex;
        internal BehaviorSubject<int> numberOfMonitors;
        internal BehaviorSubject<bool> showMonitorIdentities;
        /// <summary>
        /// A plain Subject carries click events with no payload and keeps no replay, so a
        /// subscriber added after a click does not see it.
        /// </summary>
        internal Subject<Unit> resetGeneralSettingsClick;
        /// <summary>
        /// Each hotkey value is a tuple of a key, an F# immutable list of keys, and a flag; a
        /// change is published by pushing a whole new tuple.
        /// </summary>
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> inkVisibleHotkey;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> cursorHotkey;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> toggleFadingInkHotkey;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> PencilHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> HighlighterHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> EraserHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> UndoHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> ClearScreenHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> TakeScreenshotHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> StrokeSizeUpHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> StrokeSizeDownHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> LastColorHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> LineHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> EllipseHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> RectangleHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> ArrowHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> TextHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> WhiteboardHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> BlackboardHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> ToggleToolbarVisibleHotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> MiniColorPallet1HotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> MiniColorPallet2HotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> MiniColorPallet3HotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> MiniColorPallet4HotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> MiniColorPallet5HotkeySubject;
        internal BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> MiniColorPallet6HotkeySubject;
        /// <summary>
        /// Two separate flags; nothing here ties the suspended flag to the enabled flag.
        /// </summary>
        internal BehaviorSubject<bool> HotkeysEnabledSubject;
        internal BehaviorSubject<bool> HotkeysTemporailySuspendedSubject;
        internal Subject<Unit> ResetHotkeysClickSubject;
        /// <summary>
        /// Preferred and permitted modes are separate streams of RallaTraMode, whose values compare
        /// equal by tag alone.
        /// </summary>
        internal BehaviorSubject<RallaTraMode> RallaTraPrefferedModeSubject;
        internal BehaviorSubject<RallaTraMode> RallaTraPermittedModeSubject;
        internal BehaviorSubject<SaveScreenShotMode> SaveScreenShotModeSubject;
        internal BehaviorSubject<string> SaveScreenFolderPathSubject;
        internal BehaviorSubject<bool> ScreenshotOfRegionSubject;
        /// <summary>
        /// The deactivation click, the current DeactivationState and an error string live in three
        /// independent subjects, so any link between them must come from subscribers.
        /// </summary>
        internal Subject<Unit> DeactivateClickSubject;
        internal BehaviorSubject<DeactivationState> DeactivationStateSubject;
        internal BehaviorSubject<string> DeactivateErrorSubject;

        /// <summary>
        /// Getters return the internal subject itself, so a consumer can both subscribe and push
        /// new values with OnNext.
        /// </summary>
        public BehaviorSubject<bool> RememberContentWhenClosed
        {
            get { return rememberContentWhenClosed; }
        }

        public BehaviorSubject<bool> EachToolHasOwnSize
        {
            get { return eachToolHasOwnSize; }
        }

        public BehaviorSubject<bool> GhostModeDisabled
        {
            get { return ghostModeDisabled; }
        }

        public BehaviorSubject<bool> ToolbarDoesNotMoveWhenSystemTrayIconClicked
        {
            get { return toolbarDoesNotMoveWhenSystemTrayIconClicked; }
        }

        public BehaviorSubject<bool> StartOnWindowsLogin
        {
            get { return startOnWindowsLogin; }
        }

        public BehaviorSubject<bool> SendAnonymousUsageTelemetry
        {
            get { return sendAnonymousUsageTelemetry; }
        }

        /// <summary>
        /// Returns the tooltipForCurrentToolShown field, whose name differs from the property name.
        /// </summary>
        public BehaviorSubject<bool> showTooltipForCurrentTool
        {
            get { return tooltipForCurrentToolShown; }
        }

        /// <summary>
        /// Returns the mouseWheelPenSizeEnabled field.
        /// </summary>
        public BehaviorSubject<bool> mouseWheelAdjustPenSize
        {
            get { return mouseWheelPenSizeEnabled; }
        }

        /// <summary>
        /// Returns the updateCheckEnabled field.
        /// </summary>
        public BehaviorSubject<bool> checkForUpdates
        {
            get { return updateCheckEnabled; }
        }

        public BehaviorSubject<bool> WhiteboardShowsOnSingleScreen
        {
            get { return whiteboardShowsOnSingleScreen; }
        }

        public BehaviorSubject<int> WhiteboardSingleScreenIndex
        {
            get { return whiteboardSingleScreenIndex; }
        }

        public BehaviorSubject<int> NumberOfMonitors
        {
            get { return numberOfMonitors; }
        }

        public BehaviorSubject<bool> ShowMonitorIdentities
        {
            get { return showMonitorIdentities; }
        }

        /// <summary>
        /// Returns a plain Subject, so only clicks pushed after subscribing reach a handler.
        /// </summary>
        public Subject<Unit> ResetGeneralSettingsClick
        {
            get { return resetGeneralSettingsClick; }
        }

        /// <summary>
        /// All subscribers of a hotkey getter share one tuple stream, so a value pushed by one
        /// consumer reaches every other.
        /// </summary>
        public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> InkVisibleHotkey
        {
            get { return inkVisibleHotkey; }
        }

        public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> CursorHotkey
        {
            get { return cursorHotkey; }
        }

        public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> ToggleFadingInkHotkey
        {
            get { return toggleFadingInkHotkey; }
        }
    }
}

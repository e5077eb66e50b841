/*
 * Sets the starting state of SettingsViewModel as Rx subjects, and defines two F# union types
 * about licencing, ActivationResult and LicencingStatus. The constructor gives each
 * BehaviorSubject a starting value, which that subject replays to every later subscriber. The
 * Subject<Unit> members carry one-off events and hold no value. Both union types give their cases
 * a Tag number. They build hashing, equality and, for LicencingStatus, ordering on that tag first
 * and on the case payload second. By default they go through F#'s generic comparers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class ViewModel
{
    public partial class SettingsViewModel<Key>
    {
        /// <summary>
        /// Backs SendCrashDataToTANK and starts false in the constructor. As a BehaviorSubject it
        /// hands its latest value to anyone who subscribes later.
        /// </summary>
        internal BehaviorSubject<bool> sendCrashDataToTANK;
        /// <summary>
        /// Carries erase requests. As a plain Subject it keeps no value, so a subscriber sees only
        /// the requests raised after it subscribes.
        /// </summary>
        internal Subject<Unit> eraseCanvasSubject;
        /// <summary>
        /// An event stream of the same kind as eraseCanvasSubject, reached through
        /// NoMoreRedoSubject.
        /// </summary>
        internal Subject<Unit> noMoreRedoSubject;

        /// <summary>
        /// Settings start at their defaults until the saved settings are pushed in. A hotkey
        /// starts as the default Key with no modifiers, which stands for "no hotkey".
        /// </summary>
        public SettingsViewModel()
        {
            // One tuple is the starting value of every hotkey subject below: default(Key), an
            // empty modifier list and false. Tuple items and FSharpList are read-only, so sharing
            // the one instance gives each subject the same start without any way to change it
            // through another.
            Tuple<Key, FSharpList<Key>, bool> noHotkey = new Tuple<Key, FSharpList<Key>, bool>(default(Key), FSharpList<Key>.Empty, false);
            // The Boolean subjects that start true are rememberContentWhenClosed,
            // tooltipForCurrentToolShown, updateCheckEnabled, HotkeysEnabledSubject and
            // ScreenshotOfRegionSubject. Every other BehaviorSubject<bool> in this constructor
            // starts false.
            this.rememberContentWhenClosed = new BehaviorSubject<bool>(true);
            this.eachToolHasOwnSize = new BehaviorSubject<bool>(false);
            this.ghostModeDisabled = new BehaviorSubject<bool>(false);
            this.toolbarDoesNotMoveWhenSystemTrayIconClicked = new BehaviorSubject<bool>(false);
            this.startOnWindowsLogin = new BehaviorSubject<bool>(false);
            this.sendAnonymousUsageTelemetry = new BehaviorSubject<bool>(false);
            this.tooltipForCurrentToolShown = new BehaviorSubject<bool>(true);
            this.mouseWheelPenSizeEnabled = new BehaviorSubject<bool>(false);
            this.updateCheckEnabled = new BehaviorSubject<bool>(true);
            this.whiteboardShowsOnSingleScreen = new BehaviorSubject<bool>(false);
            // Index 0 is paired with a starting count of one monitor, which keeps the starting
            // index inside the range 0 to count minus one.
            this.whiteboardSingleScreenIndex = new BehaviorSubject<int>(0);
            this.numberOfMonitors = new BehaviorSubject<int>(1);
            this.showMonitorIdentities = new BehaviorSubject<bool>(false);
            // A Subject<Unit> rather than a BehaviorSubject: a click is an event, not a state, so
            // nothing replays an earlier click to a later subscriber.
            this.resetGeneralSettingsClick = new Subject<Unit>();
            // Each hotkey subject holds a (key, modifiers, flag) triple. A subscriber that reads a
            // hotkey before any other value is pushed gets default(Key), no modifiers and false.
            this.inkVisibleHotkey = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.cursorHotkey = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.toggleFadingInkHotkey = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.PencilHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.HighlighterHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.EraserHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.UndoHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.ClearScreenHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.TakeScreenshotHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.StrokeSizeUpHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.StrokeSizeDownHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.LastColorHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.LineHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.EllipseHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.RectangleHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.ArrowHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.TextHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.WhiteboardHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.BlackboardHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.ToggleToolbarVisibleHotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.MiniColorPallet1HotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.MiniColorPallet2HotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.MiniColorPallet3HotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.MiniColorPallet4HotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.MiniColorPallet5HotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.MiniColorPallet6HotkeySubject = new BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>(noHotkey);
            this.HotkeysEnabledSubject = new BehaviorSubject<bool>(true);
            this.HotkeysTemporailySuspendedSubject = new BehaviorSubject<bool>(false);
            this.ResetHotkeysClickSubject = new Subject<Unit>();
            // The preferred and permitted RallaTra modes both start Disabled, so the two agree
            // until either one is pushed a new value.
            this.RallaTraPrefferedModeSubject = new BehaviorSubject<ViewModel.RallaTraMode>(RallaTraMode.Disabled);
            this.RallaTraPermittedModeSubject = new BehaviorSubject<ViewModel.RallaTraMode>(RallaTraMode.Disabled);
            this.SaveScreenShotModeSubject = new BehaviorSubject<ViewModel.SaveScreenShotMode>(ViewModel.SaveScreenShotMode.Ask);
            this.SaveScreenFolderPathSubject = new BehaviorSubject<string>("");
            this.ScreenshotOfRegionSubject = new BehaviorSubject<bool>(true);
            // Like the other click streams, this holds no value to replay.
            this.DeactivateClickSubject = new Subject<Unit>();
            // A BehaviorSubject, so a new subscriber receives the current deactivation state at
            // once, starting from Idle.
            this.DeactivationStateSubject = new BehaviorSubject<ViewModel.DeactivationState>(ViewModel.DeactivationState.Idle);
            this.DeactivateErrorSubject = new BehaviorSubject<string>("");
            this.sendCrashDataToTANK = new BehaviorSubject<bool>(false);
            // These two event streams start with no subscribers and no value, so an OnNext before
            // anyone subscribes reaches no one.
            this.eraseCanvasSubject = new Subject<Unit>();
            this.noMoreRedoSubject = new Subject<Unit>();
        }

        public BehaviorSubject<bool> SendCrashDataToTANK
        {
            // Returns the field itself, not its value, so an OnNext on the result changes the
            // setting for every subscriber.
            get { return sendCrashDataToTANK; }
        }

        /// <summary>
        /// A request to drop the undo history, as when the canvas is cleared for good.
        /// </summary>
        public Subject<Unit> EraseCanvasSubject
        {
            // Each call returns the one Subject made in the constructor, so raising and listening
            // both go through this same instance.
            get { return eraseCanvasSubject; }
        }

        /// <summary>
        /// Raised when redo is asked for with nothing left to redo.
        /// </summary>
        public Subject<Unit> NoMoreRedoSubject
        {
            // As with EraseCanvasSubject, every caller shares the single instance set in the
            // constructor.
            get { return noMoreRedoSubject; }
        }
    }

    public abstract partial class ActivationResult
    {
        /// <summary>
        /// Equals compares these numbers through Tag before it looks at payloads, so a Success
        /// never equals a Failure.
        /// </summary>
        public static class Tags
        {
            public const int Success = 0;
            public const int Failure = 1;
        }

        [Serializable]
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Success : ActivationResult
        {
            /// <summary>
            /// Hidden from the debugger's member list; Item shows the same value.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly LicenceInfo item;

            /// <summary>
            /// Internal, so code outside this assembly cannot build a case directly.
            /// </summary>
            [DebuggerNonUserCode]
            internal Success(LicenceInfo item) { this.item = item; }

            /// <summary>
            /// Marks Item as field 0 of case 0, which F# reflection uses to read the payload of a
            /// Success.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public LicenceInfo Item { [DebuggerNonUserCode] get { return this.item; } }
        }

        [Serializable]
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Failure : ActivationResult
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly ActivationFailure item;

            [DebuggerNonUserCode]
            internal Failure(ActivationFailure item) { this.item = item; }

            /// <summary>
            /// Marks Item as field 0 of case 1, the Failure payload.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public ActivationFailure Item { [DebuggerNonUserCode] get { return this.item; } }
        }

        /// <summary>
        /// Hashes the payload with the given comparer and adds a per-case offset. If both payloads
        /// hash to h, a Failure gives h + -1640531526 and a Success gives h + -1640531527, so the
        /// two cases still differ by one. Any value that is not a Failure is cast to Success.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this is Failure failure)
            {
                return -1640531526 + failure.item.GetHashCode(comp);
            }
            return -1640531527 + ((Success)this).item.GetHashCode(comp);
        }

        /// <summary>
        /// Sealed, so every case hashes through the comparer overload with F#'s generic equality
        /// comparer.
        /// </summary>
        public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

        /// <summary>
        /// Equal when both are the same case with equal payloads.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // A null or non-ActivationResult argument becomes null here, and the method returns
            // false.
            ActivationResult other = obj as ActivationResult;
            if (other == null || other.Tag != this.Tag)
            {
                return false;
            }
            // The tags already match, so other is the same case as this and the cast cannot fail.
            if (this is Failure failure)
            {
                return failure.item.Equals(((Failure)other).item, comp);
            }
            return ((Success)this).item.Equals(((Success)other).item, comp);
        }

        /// <summary>
        /// The typed overload, comparing payloads with F#'s generic equality comparer.
        /// </summary>
        public bool Equals(ActivationResult obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }

        /// <summary>
        /// Sealed alongside GetHashCode, so values that are equal here also hash alike.
        /// </summary>
        public sealed override bool Equals(object obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }
    }

    /// <summary>
    /// NotLicenced (tag 0) or Licenced with the licence details (tag 1).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class LicencingStatus
    {
        /// <summary>
        /// Tag below returns 1 for Licenced and 0 for everything else, which matches these
        /// constants.
        /// </summary>
        public static class Tags
        {
            public const int NotLicenced = 0;
            public const int Licenced = 1;
        }

        /// <summary>
        /// The case with no payload. NotLicenced always returns the one instance held in
        /// _unique_NotLicenced.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(NotLicencedDebugProxy))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class _NotLicenced : LicencingStatus
        {
            /// <summary>
            /// Internal, so outside code obtains this case through the NotLicenced property.
            /// </summary>
            [DebuggerNonUserCode]
            internal _NotLicenced() { }
        }

        /// <summary>
        /// The shared instance behind NotLicenced, built once when the type initializes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LicencingStatus _unique_NotLicenced = new _NotLicenced();

        /// <summary>
        /// The internal base constructor keeps the creation of cases inside this assembly.
        /// </summary>
        [DebuggerNonUserCode]
        internal LicencingStatus() { }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static LicencingStatus NotLicenced
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_NotLicenced; } }

        /// <summary>
        /// Builds a new Licenced on each call, so two licences with equal details are different
        /// objects. Compare them with Equals, not by reference.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static LicencingStatus NewLicenced(LicenceInfo item) { return new Licenced(item); }

        public bool IsNotLicenced { [DebuggerNonUserCode] get { return this is _NotLicenced; } }

        public bool IsLicenced { [DebuggerNonUserCode] get { return this is Licenced; } }

        /// <summary>
        /// Derived from the runtime type: a Licenced instance gives 1, and any other instance gives
        /// 0.
        /// </summary>
        public int Tag { [DebuggerNonUserCode] get { return this is Licenced ? 1 : 0; } }

        /// <summary>
        /// Formats this value with F#'s %A structured printing for the DebuggerDisplay attribute on
        /// the type; nq there shows the text without quotes.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<LicencingStatus, string>, Unit, string, string>("%+0.8A")).Invoke(this); }

        /// <summary>
        /// Uses the same F# printing as the debugger view, here with the "%+A" format.
        /// </summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<LicencingStatus, string>, Unit, string, string, LicencingStatus>("%+A")).Invoke(this); }

        /// <summary>
        /// NotLicenced sorts before Licenced; two licences compare by their details.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            // The cast throws InvalidCastException when obj is another type. A null obj passes the
            // cast and is handled next.
            LicencingStatus other = (LicencingStatus)obj;
            if (other == null)
            {
                // Any value sorts after null.
                return 1;
            }
            if (this.Tag != other.Tag)
            {
                // Different cases order by tag difference: NotLicenced (0) against Licenced (1)
                // gives 0 − 1 = −1.
                return this.Tag - other.Tag;
            }
            // Two NotLicenced values compare equal. Two Licenced values defer to their
            // LicenceInfo, using the given comparer.
            return this is Licenced licenced ? licenced.item.CompareTo(((Licenced)other).item, comp) : 0;
        }

        /// <summary>
        /// Both single-argument overloads use F#'s generic comparer for the LicenceInfo step.
        /// </summary>
        public int CompareTo(LicencingStatus obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }

        public int CompareTo(object obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }

        public int GetHashCode(IEqualityComparer comp)
        {
            // NotLicenced hashes to 0. Licenced hashes its details and adds -1640531526, the same
            // offset ActivationResult gives its Failure case.
            return this is Licenced licenced ? -1640531526 + licenced.item.GetHashCode(comp) : 0;
        }

        public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Null or an object of another type makes other null, and the method returns false.
            LicencingStatus other = obj as LicencingStatus;
            if (other == null || other.Tag != this.Tag)
            {
                return false;
            }
            // The tags match here, so two NotLicenced values are equal. For Licenced, the cast of
            // other is sure to succeed.
            return !(this is Licenced licenced) || licenced.item.Equals(((Licenced)other).item, comp);
        }

        public bool Equals(LicencingStatus obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }

        /// <summary>
        /// Sealed, so object.Equals and GetHashCode stay paired through the generic comparer.
        /// </summary>
        public sealed override bool Equals(object obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }
    }
}

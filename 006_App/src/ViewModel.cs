/*
 * Publishes the toolbar's state and events as Reactive Extensions subjects, and defines two small
 * enumeration-like union types whose integer tags drive their ordering and hashing. ToolsViewModel
 * returns its backing subjects themselves rather than read-only views, so any holder of the view
 * model can both push values with OnNext and subscribe to the same object. BehaviorSubject
 * properties keep a current value that each new subscriber receives at once. Plain Subject
 * properties only pass signals to subscribers already attached, and ShowUpdateScreen replays
 * earlier values to late subscribers. SaveScreenShotMode and RallaTraMode expose one shared static
 * instance per case.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class ViewModel
{
    public partial class ToolsViewModel
    {
        /// <summary>
        /// The four colours travel together as one tuple, so a subscriber always receives a
        /// complete set, and a new subscriber gets the latest set immediately.
        /// </summary>
        public BehaviorSubject<Tuple<Color, Color, Color, Color>> ColorPallet
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return colorPalletSubject; } }

        /// <summary>
        /// Unit is FSharp.Core's no-value type, so this subject carries only the fact that an undo
        /// click happened; a subscriber attached after the click never sees it.
        /// </summary>
        public Subject<Unit> UndoClicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return undoClickedSubject; } }

        /// <summary>
        /// Being a BehaviorSubject, this always holds a mode value, and its Value property can be
        /// read at any time without subscribing.
        /// </summary>
        public BehaviorSubject<ViewModel.WhiteboardMode> WhiteboardMode
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return whiteboardModeSubject; } }

        public Subject<Unit> ClearClicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return clearClickedSubject; } }

        public Subject<Unit> TakeScreenshotClicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return takeScreenshotClickedSubject; } }

        /// <summary>
        /// The payload is an error message string; because this is a plain Subject, a message
        /// pushed before anything subscribes is dropped.
        /// </summary>
        public Subject<string> ScreenShotError
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return screenShotErrorSubject; } }

        public Subject<Unit> QuitClicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return quitClickedSubject; } }

        public Subject<Unit> PickColorClicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return pickColorClickedSubject; } }

        public Subject<Unit> PenStrokeCompleted
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return penStrokeCompletedSubject; } }

        /// <summary>
        /// Each of the six mini palette slots has a click subject here and a separate colour
        /// BehaviorSubject below, matched by the number in the name.
        /// </summary>
        public Subject<Unit> MiniColorPallet1Clicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet1ClickedSubject; } }

        public Subject<Unit> MiniColorPallet2Clicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet2ClickedSubject; } }

        public Subject<Unit> MiniColorPallet3Clicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet3ClickedSubject; } }

        public Subject<Unit> MiniColorPallet4Clicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet4ClickedSubject; } }

        public Subject<Unit> MiniColorPallet5Clicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet5ClickedSubject; } }

        public Subject<Unit> MiniColorPallet6Clicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet6ClickedSubject; } }

        /// <summary>
        /// The slot colours are BehaviorSubjects, so a newly bound subscriber shows the slot's
        /// current colour without waiting for the next change.
        /// </summary>
        public BehaviorSubject<CrossPlatformUI.Color> MiniColorPallet1Color
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet1ColorSubject; } }

        public BehaviorSubject<CrossPlatformUI.Color> MiniColorPallet2Color
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet2ColorSubject; } }

        public BehaviorSubject<CrossPlatformUI.Color> MiniColorPallet3Color
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet3ColorSubject; } }

        public BehaviorSubject<CrossPlatformUI.Color> MiniColorPallet4Color
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet4ColorSubject; } }

        public BehaviorSubject<CrossPlatformUI.Color> MiniColorPallet5Color
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet5ColorSubject; } }

        public BehaviorSubject<CrossPlatformUI.Color> MiniColorPallet6Color
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return miniColorPallet6ColorSubject; } }

        /// <summary>
        /// Increase and decrease are separate Unit signals, so any step size is applied by whatever
        /// subscribes, not by these subjects.
        /// </summary>
        public Subject<Unit> PenSizeIncreasedClick
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return penSizeIncreasedClickSubject; } }

        public Subject<Unit> PenSizeDecreaseClick
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return penSizeDecreaseClickSubject; } }

        /// <summary>
        /// Each value pushed here is an F# function from FileStream to unit; a subscriber can run
        /// it by calling Invoke with an open stream.
        /// </summary>
        public Subject<FSharpFunc<FileStream, Unit>> getScreenShotSaveStream
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return screenShotSaveStreamSubject; } }

        /// <summary>
        /// Unlike the plain Subject events, a ReplaySubject hands buffered earlier values to
        /// subscribers that attach later.
        /// </summary>
        public ReplaySubject<ViewModel.UpdateScreenInfo> ShowUpdateScreen
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return showUpdateScreenSubject; } }

        /// <summary>
        /// The option's None case appears as null from C#, so subscribers must check for null
        /// before reading the coordinate pair.
        /// </summary>
        public BehaviorSubject<FSharpOption<Tuple<int, int>>> StartUpPosition
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return startUpPositionSubject; } }

        /// <summary>
        /// Uses the same optional pair of integers as StartUpPosition, so the same null check for
        /// None applies.
        /// </summary>
        public BehaviorSubject<FSharpOption<Tuple<int, int>>> WindowPosition
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return windowPositionSubject; } }

        /// <summary>
        /// isPro and isTrial are separate boolean BehaviorSubjects, and nothing here keeps the two
        /// flags consistent with each other.
        /// </summary>
        public BehaviorSubject<bool> isPro
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return isProSubject; } }

        public BehaviorSubject<bool> isTrial
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return isTrialSubject; } }

        public BehaviorSubject<bool> expandedColors
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return expandedColorsSubject; } }

        /// <summary>
        /// Each tool's tooltip flag is a separate BehaviorSubject, so setting one leaves the others
        /// unchanged.
        /// </summary>
        public BehaviorSubject<bool> LineToolTipShown
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return lineToolTipShownSubject; } }

        public BehaviorSubject<bool> EllipseToolTipShown
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return ellipseToolTipShownSubject; } }

        public BehaviorSubject<bool> RectangleToolTipShown
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return rectangleToolTipShownSubject; } }

        public BehaviorSubject<bool> ArrowToolTipShown
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return arrowToolTipShownSubject; } }

        public BehaviorSubject<bool> InkWindowPressed
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return inkWindowPressedSubject; } }

        /// <summary>
        /// The property name and its backing field name differ; the getter returns
        /// runningInBackgroundNotificationSubject.
        /// </summary>
        public BehaviorSubject<bool> RunningInBackgroundNotificationAlreadyBeenShown
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return runningInBackgroundNotificationSubject; } }

        /// <summary>
        /// AboutToQuit and Quitting are separate signals, and nothing in this class orders one
        /// before the other.
        /// </summary>
        public Subject<Unit> AboutToQuit
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return aboutToQuitSubject; } }

        public Subject<Unit> Quitting
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return quittingSubject; } }

        public Subject<Unit> ToolbarClicked
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return toolbarClickedSubject; } }

        public Subject<Unit> Focus
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return focusSubject; } }

        /// <summary>
        /// The scale is a double held as a current value, so code bound later still gets the latest
        /// factor.
        /// </summary>
        public BehaviorSubject<double> UIScale
        { [System.Diagnostics.DebuggerNonUserCode]
          get { return uiScaleSubject; } }
    }

    /// <summary>
    /// A union-style value with two cases, Ask (tag 0) and PresetFolder (tag 1); its comparisons,
    /// hash code and equality tests all look only at the tag.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class SaveScreenShotMode : IEquatable<SaveScreenShotMode>, IStructuralEquatable, IComparable<SaveScreenShotMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The case number fixed at construction; every comparison, hash and equality test below
        /// reads this field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// Created once when the type is initialised, so every use of Ask returns this same
        /// instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SaveScreenShotMode _unique_Ask = new SaveScreenShotMode(0);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SaveScreenShotMode Ask
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_Ask; } }
        /// <summary>
        /// Reads through Tag, so the test is a single integer comparison, with no type check or
        /// cast.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsAsk
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SaveScreenShotMode _unique_PresetFolder = new SaveScreenShotMode(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SaveScreenShotMode PresetFolder
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_PresetFolder; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsPresetFolder
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        /// <summary>
        /// The attribute keeps this type's fields, properties and nested types when the IL trimmer
        /// runs, so the reflection-based %A printing below can still find them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(SaveScreenShotMode))]
        [DebuggerNonUserCode]
        internal SaveScreenShotMode(int _tag) { this._tag = _tag; }
        /// <summary>
        /// Public read-only view of _tag, with 0 for Ask and 1 for PresetFolder.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Uses FSharp.Core's printf-style %A formatting, which renders the case name, for example
        /// Ask, in the debugger display.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<SaveScreenShotMode, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<SaveScreenShotMode, string>, Unit, string, string, SaveScreenShotMode>("%+A")).Invoke(this); }
        /// <summary>Compares this instance with another object.</summary>
        /// <returns>Returns zero when the Tag of the object being compared equals this instance's tag. Returns and unspecified non-zero value otherwise.</returns>
        public int CompareTo(SaveScreenShotMode obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>Compares this instance with another object.</summary>
        /// <returns>Returns zero when the Tag of the object being compared equals this instance's tag. Returns and unspecified non-zero value otherwise.</returns>
        public int CompareTo(object obj) { return this.CompareTo((SaveScreenShotMode)obj); }
        /// <summary>Compares this instance with another object.</summary>
        /// <returns>Returns zero when the Tag of the object being compared equals this instance's tag. Returns and unspecified non-zero value otherwise.</returns>
        public int CompareTo(object obj, IComparer comp)
        {
            // The cast runs before any check: a null obj casts to null without error, but an
            // object of another type throws InvalidCastException.
            SaveScreenShotMode obj2 = (SaveScreenShotMode)obj;
            if (this == null)
            {
                // Two nulls count as equal, and null orders before any case.
                return obj == null ? 0 : -1;
            }
            // A non-null instance orders after null; otherwise the result is the tag difference,
            // for example PresetFolder against Ask gives 1 - 0 = 1. The comparer argument is never
            // used.
            return obj == null ? 1 : this._tag - obj2._tag;
        }
        /// <summary>Returns the hash code for this instance.</summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        /// <summary>Returns the hash code for this instance.</summary>
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
        /// <summary>Tests this instance for equality with another object using the given comparer.</summary>
        /// <returns>True when tags and field values are equal, false otherwise.</returns>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Uses an as-cast rather than a direct cast, so an object of another type gives false
            // instead of throwing.
            SaveScreenShotMode obj2;
            // Equality compares tags only, so two instances built with the same tag are equal even
            // when they are different objects.
            return (this != null) ? ((obj2 = (obj as SaveScreenShotMode)) != null) && this._tag == obj2._tag : (obj == null);
        }
        /// <summary>Tests this instance for equality with another object.</summary>
        public bool Equals(SaveScreenShotMode obj)
        { return this != null ? obj != null && this._tag == obj._tag : obj == null; }
        /// <summary>Tests this instance for equality with another object.</summary>
        /// <returns>True when tags and field values are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // A null obj or an object of another type becomes null here and yields false before
            // the typed Equals is reached.
            SaveScreenShotMode obj2 = obj as SaveScreenShotMode;
            // Delegates to the typed Equals, which compares tags.
            return obj2 != null && ((IEquatable<SaveScreenShotMode>)this).Equals(obj2);
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed partial class RallaTraMode : IEquatable<RallaTraMode>, IStructuralEquatable, IComparable<RallaTraMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// A union-style value with three cases, Disabled (0), EnabledForTextTool (1) and
        /// EnabledForWhiteboard (2); the tag alone decides ordering and hash code.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// Shared instance for tag 0, built when the type is initialised, like the other two cases
        /// below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly RallaTraMode _unique_Disabled = new RallaTraMode(0);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static RallaTraMode Disabled
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_Disabled; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsDisabled
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        /// <summary>
        /// Shared instance for tag 1; the order of these tags sets the sort order that CompareTo
        /// yields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly RallaTraMode _unique_EnabledForTextTool = new RallaTraMode(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static RallaTraMode EnabledForTextTool
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_EnabledForTextTool; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEnabledForTextTool
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        /// <summary>
        /// Shared instance for tag 2, the highest tag, so it sorts after both other cases.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly RallaTraMode _unique_EnabledForWhiteboard = new RallaTraMode(2);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static RallaTraMode EnabledForWhiteboard
        { [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
          get { return _unique_EnabledForWhiteboard; } }
        /// <summary>
        /// Like the other Is properties, reads Tag and compares it with the case number.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEnabledForWhiteboard
        { [DebuggerNonUserCode]
          get { return Tag == 2; } }
        /// <summary>
        /// Keeps fields, properties and nested types through trimming, so the reflection-based %A
        /// formatting still works.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(RallaTraMode))]
        [DebuggerNonUserCode]
        internal RallaTraMode(int _tag) { this._tag = _tag; }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Renders the case name via FSharp.Core's %A formatting, for example EnabledForTextTool.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<RallaTraMode, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<RallaTraMode, string>, Unit, string, string, RallaTraMode>("%+A")).Invoke(this); }
        /// <summary>Compares this instance with another object.</summary>
        /// <returns>Returns zero when the Tag of the object being compared equals this instance's tag. Returns and unspecified non-zero value otherwise.</returns>
        public int CompareTo(RallaTraMode obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>Compares this instance with another object.</summary>
        /// <returns>Returns zero when the Tag of the object being compared equals this instance's tag. Returns and unspecified non-zero value otherwise.</returns>
        public int CompareTo(object obj) { return this.CompareTo((RallaTraMode)obj); }
        /// <summary>Compares this instance with another object.</summary>
        /// <returns>Returns zero when the Tag of the object being compared equals this instance's tag. Returns and unspecified non-zero value otherwise.</returns>
        public int CompareTo(object obj, IComparer comp)
        {
            // As in SaveScreenShotMode, a null obj casts without error, while an object of another
            // type throws here before any null test.
            RallaTraMode obj2 = (RallaTraMode)obj;
            if (this == null)
            {
                return obj == null ? 0 : -1;
            }
            // Returns the tag difference, for example EnabledForWhiteboard against Disabled gives
            // 2 - 0 = 2. The tags range only from 0 to 2, so the subtraction cannot overflow.
            return obj == null ? 1 : this._tag - obj2._tag;
        }
        /// <summary>Returns the hash code for this instance.</summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        /// <summary>Returns the hash code for this instance.</summary>
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
    }
}

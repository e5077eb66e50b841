/*
 * Defines five F# union types whose cases carry no data: Lang, BrushMode, PenSize, WhiteboardMode
 * and FadingInkMode. Each type builds one instance per case in a static field, marked with its tag
 * number, and hands it out through a static property with a matching Is test. Comparison, hashing
 * and equality all work on the integer tag alone. Ordering is the tag difference, the hash is the
 * tag, and two values are equal when they are the same type with the same tag. The Tags constants,
 * the CompilationMapping indexes and the numbers passed to each constructor must agree, since F#
 * reflection and printing find the cases through them.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

public static partial class ViewModel
{
    /// <summary>
    /// The interface language. T0 is the "system" entry, which settings offer only in evaluation mode; the other cases each name one language of the text lists in UIStrings.Strings. Settings list the cases with FSharpType.GetUnionCases, which reads the Tags class below, so every case needs its constant there.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class Lang : IEquatable<Lang>, IStructuralEquatable, IComparable<Lang>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// One constant per case, named as the case. F# reflection reads the names from here, so GetUnionCases and MakeUnion see exactly these cases in this order.
        /// </summary>
        public static class Tags
        {
            /// <summary>
            /// T0 has tag 0, so CompareTo places it before every named language and its hash is 0.
            /// </summary>
            public const int T0 = 0;
            public const int EN = 1;
            public const int French = 2;
            public const int Dutch = 3;
            public const int Portuguese = 4;
            public const int Spanish = 5;
            public const int German = 6;
            public const int Russian = 7;
            public const int Turkish = 8;
            public const int Japanese = 9;
            public const int Korean = 10;
            /// <summary>
            /// The highest tag. A language added after it would take 12, and its static field and
            /// CompilationMapping index must use the same number.
            /// </summary>
            public const int Chinese = 11;
        }

        /// <summary>
        /// The only per-instance state; every comparison, hash and equality test in Lang reads this
        /// number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// Case instances are made once when the class initializes, so each property below returns
        /// the same reference on every call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_T0 = new Lang(0);
        /// <summary>
        /// CompilationMapping(UnionCase, 0) on the getter tells F# reflection that this property
        /// yields case 0.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang T0
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_T0; } }
        /// <summary>
        /// Tests the tag, not the reference, so it is true for any Lang whose tag is 0.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsT0
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_EN = new Lang(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang EN
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_EN; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEN
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_French = new Lang(2);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang French
        { [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
          get { return _unique_French; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsFrench
        { [DebuggerNonUserCode]
          get { return Tag == 2; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Dutch = new Lang(3);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Dutch
        { [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
          get { return _unique_Dutch; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsDutch
        { [DebuggerNonUserCode]
          get { return Tag == 3; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Portuguese = new Lang(4);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Portuguese
        { [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
          get { return _unique_Portuguese; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsPortuguese
        { [DebuggerNonUserCode]
          get { return Tag == 4; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Spanish = new Lang(5);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Spanish
        { [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
          get { return _unique_Spanish; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSpanish
        { [DebuggerNonUserCode]
          get { return Tag == 5; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_German = new Lang(6);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang German
        { [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
          get { return _unique_German; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsGerman
        { [DebuggerNonUserCode]
          get { return Tag == 6; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Russian = new Lang(7);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Russian
        { [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
          get { return _unique_Russian; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsRussian
        { [DebuggerNonUserCode]
          get { return Tag == 7; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Turkish = new Lang(8);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Turkish
        { [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
          get { return _unique_Turkish; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsTurkish
        { [DebuggerNonUserCode]
          get { return Tag == 8; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Japanese = new Lang(9);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Japanese
        { [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
          get { return _unique_Japanese; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsJapanese
        { [DebuggerNonUserCode]
          get { return Tag == 9; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Korean = new Lang(10);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Korean
        { [CompilationMapping(SourceConstructFlags.UnionCase, 10)]
          get { return _unique_Korean; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsKorean
        { [DebuggerNonUserCode]
          get { return Tag == 10; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Lang _unique_Chinese = new Lang(11);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Lang Chinese
        { [CompilationMapping(SourceConstructFlags.UnionCase, 11)]
          get { return _unique_Chinese; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsChinese
        { [DebuggerNonUserCode]
          get { return Tag == 11; } }
        /// <summary>
        /// Internal, so Lang values come from the static properties. DynamicDependency keeps the
        /// type's fields, nested types and properties from being trimmed while this constructor is
        /// kept, so F# reflection and printing can still find them by name.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Lang))]
        [DebuggerNonUserCode]
        internal Lang(int _tag) { this._tag = _tag; }
        /// <summary>
        /// The public view of _tag, which matches the Tags constants; for example, French.Tag is 2.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Feeds the DebuggerDisplay attribute, printing the case name, such as Korean, through
        /// F#'s %A formatter.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Lang, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Lang, string>, Unit, string, string, Lang>("%+A")).Invoke(this); }
        /// <summary>
        /// Orders by tag difference: EN (1) against German (6) gives 1 − 6 = −5, and German against
        /// EN gives 5. Any Lang compared with a null argument gives 1.
        /// </summary>
        public int CompareTo(Lang obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>
        /// The cast throws InvalidCastException for an argument of another type. A null argument
        /// passes through and yields 1.
        /// </summary>
        public int CompareTo(object obj) { return this.CompareTo((Lang)obj); }
        /// <summary>
        /// The comparer goes unused; the tag alone decides the order.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((Lang)obj); }
        /// <summary>
        /// The hash is the tag itself, so Japanese hashes to 9 and the twelve cases get the
        /// distinct hashes 0 to 11.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        /// <summary>
        /// Routes through the comparer overload, so both hash methods return the same number.
        /// </summary>
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
        /// <summary>
        /// The comparer is ignored. obj must be a Lang with the same tag; anything else, including
        /// null, gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            Lang obj2 = obj as Lang;
            return obj2 != null && this._tag == obj2._tag;
        }
        /// <summary>
        /// The typed overload applies the same tag test; a null argument is never equal.
        /// </summary>
        public bool Equals(Lang obj)
        { return obj != null && this._tag == obj._tag; }
        /// <summary>
        /// Casts, then defers to Equals(Lang), so all three Equals overloads agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            Lang obj2 = obj as Lang;
            return obj2 != null && this.Equals(obj2);
        }
    }

    /// <summary>
    /// The active tool. Cursor (0) and HighlightedCursor (1) leave the screen usable, so the ink windows go click-through in them; Screenshot (10) and ScreenshotOfRegion (11) are the capture modes.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class BrushMode : IEquatable<BrushMode>, IStructuralEquatable, IComparable<BrushMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Code outside this class tests some tags by number: 0 and 1 are the cursor modes, 6 to 9 the shapes, 10 and 11 the capture modes.
        /// </summary>
        public static class Tags
        {
            /// <summary>
            /// Cursor is tag 0, so CompareTo puts it before every other mode.
            /// </summary>
            public const int Cursor = 0;
            public const int HighlightedCursor = 1;
            public const int Pencil = 2;
            public const int Highlighter = 3;
            public const int Eraser = 4;
            public const int Text = 5;
            public const int Line = 6;
            public const int Ellipse = 7;
            public const int Rectangle = 8;
            public const int Arrow = 9;
            public const int Screenshot = 10;
            /// <summary>
            /// The last tag. Inserting a case before it would renumber it and every later case,
            /// moving the numbers that are tested from outside the class.
            /// </summary>
            public const int ScreenshotOfRegion = 11;
        }

        /// <summary>
        /// Every member below compares, hashes and tests cases by this one number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// One shared instance per case, built at type initialization, so BrushMode.Cursor returns
        /// the same reference on every call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Cursor = new BrushMode(0);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Cursor
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_Cursor; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsCursor
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_HighlightedCursor = new BrushMode(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode HighlightedCursor
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_HighlightedCursor; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsHighlightedCursor
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Pencil = new BrushMode(2);
        /// <summary>
        /// The getter is marked as union case 2 for F# reflection; the number matches Tags.Pencil
        /// and the tag given to _unique_Pencil.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Pencil
        { [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
          get { return _unique_Pencil; } }
        /// <summary>
        /// Like every Is property here, this checks the tag rather than the reference.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsPencil
        { [DebuggerNonUserCode]
          get { return Tag == 2; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Highlighter = new BrushMode(3);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Highlighter
        { [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
          get { return _unique_Highlighter; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsHighlighter
        { [DebuggerNonUserCode]
          get { return Tag == 3; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Eraser = new BrushMode(4);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Eraser
        { [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
          get { return _unique_Eraser; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEraser
        { [DebuggerNonUserCode]
          get { return Tag == 4; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Text = new BrushMode(5);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Text
        { [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
          get { return _unique_Text; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsText
        { [DebuggerNonUserCode]
          get { return Tag == 5; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Line = new BrushMode(6);
        /// <summary>
        /// Line opens the run of shape tags. Its CompilationMapping index, its Tags constant and
        /// its instance's tag are all 6.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Line
        { [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
          get { return _unique_Line; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsLine
        { [DebuggerNonUserCode]
          get { return Tag == 6; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Ellipse = new BrushMode(7);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Ellipse
        { [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
          get { return _unique_Ellipse; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEllipse
        { [DebuggerNonUserCode]
          get { return Tag == 7; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Rectangle = new BrushMode(8);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Rectangle
        { [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
          get { return _unique_Rectangle; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsRectangle
        { [DebuggerNonUserCode]
          get { return Tag == 8; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Arrow = new BrushMode(9);
        /// <summary>
        /// Arrow closes the run of shape tags at 9; a new shape placed after it would not be
        /// contiguous with the others.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Arrow
        { [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
          get { return _unique_Arrow; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsArrow
        { [DebuggerNonUserCode]
          get { return Tag == 9; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_Screenshot = new BrushMode(10);
        /// <summary>
        /// Screenshot is case 10; its index must stay in step with Tags.Screenshot.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode Screenshot
        { [CompilationMapping(SourceConstructFlags.UnionCase, 10)]
          get { return _unique_Screenshot; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsScreenshot
        { [DebuggerNonUserCode]
          get { return Tag == 10; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly BrushMode _unique_ScreenshotOfRegion = new BrushMode(11);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrushMode ScreenshotOfRegion
        { [CompilationMapping(SourceConstructFlags.UnionCase, 11)]
          get { return _unique_ScreenshotOfRegion; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsScreenshotOfRegion
        { [DebuggerNonUserCode]
          get { return Tag == 11; } }
        /// <summary>
        /// Internal, so modes come only from the static properties. DynamicDependency keeps the
        /// fields, nested types and properties that F# reflection and printing read from being
        /// trimmed.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(BrushMode))]
        [DebuggerNonUserCode]
        internal BrushMode(int _tag) { this._tag = _tag; }
        /// <summary>
        /// For example, ScreenshotOfRegion.Tag is 11 and Text.Tag is 5.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Prints the case name, such as Eraser, for the debugger through F#'s %A formatter.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<BrushMode, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<BrushMode, string>, Unit, string, string, BrushMode>("%+A")).Invoke(this); }
        /// <summary>
        /// Orders by tag difference: Pencil (2) against Arrow (9) gives −7. Sorting therefore puts
        /// the cursor modes first, then the drawing tools, the shapes and the capture modes. A null
        /// argument gives 1.
        /// </summary>
        public int CompareTo(BrushMode obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>
        /// The cast throws InvalidCastException when obj is not a BrushMode.
        /// </summary>
        public int CompareTo(object obj) { return this.CompareTo((BrushMode)obj); }
        /// <summary>
        /// The comparer goes unused; tags alone decide.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((BrushMode)obj); }
        /// <summary>
        /// The hash is the tag, so Eraser hashes to 4.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
        /// <summary>
        /// The comparer is ignored. Only a BrushMode with the same tag is equal; null and other
        /// types give false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            BrushMode obj2 = obj as BrushMode;
            return obj2 != null && this._tag == obj2._tag;
        }
        /// <summary>
        /// Null is never equal; otherwise the tags decide.
        /// </summary>
        public bool Equals(BrushMode obj)
        { return obj != null && this._tag == obj._tag; }
        /// <summary>
        /// Defers to Equals(BrushMode) after the cast, so the overloads cannot disagree.
        /// </summary>
        public override bool Equals(object obj)
        {
            BrushMode obj2 = obj as BrushMode;
            return obj2 != null && this.Equals(obj2);
        }
    }

    /// <summary>
    /// The five stroke sizes, smallest first, so CompareTo orders them by size.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class PenSize : IEquatable<PenSize>, IStructuralEquatable, IComparable<PenSize>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Tags rise with the size.
        /// </summary>
        public static class Tags
        {
            /// <summary>
            /// VerySmall has tag 0, so it sorts before every other size.
            /// </summary>
            public const int VerySmall = 0;
            public const int Small = 1;
            public const int Medium = 2;
            public const int Large = 3;
            /// <summary>
            /// The largest tag. A new size placed between two others would need the later tags
            /// renumbered to keep the order by size.
            /// </summary>
            public const int VeryLarge = 4;
        }

        /// <summary>
        /// The only state; the size order comes entirely from this number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// One shared instance per size, created when the class initializes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PenSize _unique_VerySmall = new PenSize(0);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static PenSize VerySmall
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_VerySmall; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsVerySmall
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PenSize _unique_Small = new PenSize(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static PenSize Small
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_Small; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSmall
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PenSize _unique_Medium = new PenSize(2);
        /// <summary>
        /// Medium is the middle case with tag 2, and its getter's CompilationMapping index is also
        /// 2.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static PenSize Medium
        { [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
          get { return _unique_Medium; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsMedium
        { [DebuggerNonUserCode]
          get { return Tag == 2; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PenSize _unique_Large = new PenSize(3);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static PenSize Large
        { [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
          get { return _unique_Large; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsLarge
        { [DebuggerNonUserCode]
          get { return Tag == 3; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PenSize _unique_VeryLarge = new PenSize(4);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static PenSize VeryLarge
        { [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
          get { return _unique_VeryLarge; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsVeryLarge
        { [DebuggerNonUserCode]
          get { return Tag == 4; } }
        /// <summary>
        /// Internal, so sizes come from the static properties. DynamicDependency keeps the fields,
        /// nested types and properties that F# reflection reads from being trimmed.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(PenSize))]
        [DebuggerNonUserCode]
        internal PenSize(int _tag) { this._tag = _tag; }
        /// <summary>
        /// For example, Large.Tag is 3.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Prints the case name, such as Medium, for the debugger view.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<PenSize, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<PenSize, string>, Unit, string, string, PenSize>("%+A")).Invoke(this); }
        /// <summary>
        /// Large (3) against Small (1) gives 2, so Large sorts after Small, and VerySmall against
        /// VeryLarge gives −4. Any size compared with a null argument gives 1.
        /// </summary>
        public int CompareTo(PenSize obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>
        /// The cast throws InvalidCastException for a non-PenSize argument.
        /// </summary>
        public int CompareTo(object obj) { return this.CompareTo((PenSize)obj); }
        /// <summary>
        /// The comparer goes unused, since the tag already orders by size.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((PenSize)obj); }
        /// <summary>
        /// The hash equals the tag, so Medium hashes to 2.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
        /// <summary>
        /// The comparer is ignored; the argument must be a PenSize with the same tag.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            PenSize obj2 = obj as PenSize;
            return obj2 != null && this._tag == obj2._tag;
        }
        /// <summary>
        /// Null is never equal; otherwise the tags decide.
        /// </summary>
        public bool Equals(PenSize obj)
        { return obj != null && this._tag == obj._tag; }
        /// <summary>
        /// Casts, then defers to Equals(PenSize), keeping the overloads consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            PenSize obj2 = obj as PenSize;
            return obj2 != null && this.Equals(obj2);
        }
    }

    /// <summary>
    /// The board drawn behind the ink: White is the whiteboard, Black the blackboard, Off shows the desktop.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class WhiteboardMode : IEquatable<WhiteboardMode>, IStructuralEquatable, IComparable<WhiteboardMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Off is 2; the ink windows test that number to decide click-through.
        /// </summary>
        public static class Tags
        {
            /// <summary>
            /// White has tag 0 and sorts first.
            /// </summary>
            public const int White = 0;
            public const int Black = 1;
            public const int Off = 2;
        }

        /// <summary>
        /// The only state; comparisons, hashes and the Is tests read it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// One shared instance per board mode, built when the class initializes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WhiteboardMode _unique_White = new WhiteboardMode(0);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static WhiteboardMode White
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_White; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsWhite
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WhiteboardMode _unique_Black = new WhiteboardMode(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static WhiteboardMode Black
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_Black; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsBlack
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WhiteboardMode _unique_Off = new WhiteboardMode(2);
        /// <summary>
        /// Off's getter is marked as case 2, the same number as Tags.Off and its instance's tag.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static WhiteboardMode Off
        { [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
          get { return _unique_Off; } }
        /// <summary>
        /// IsOff is the tag test for 2 in named form.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsOff
        { [DebuggerNonUserCode]
          get { return Tag == 2; } }
        /// <summary>
        /// Internal, so modes come from the static properties. DynamicDependency keeps the members
        /// F# reflection reads from being trimmed.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(WhiteboardMode))]
        [DebuggerNonUserCode]
        internal WhiteboardMode(int _tag) { this._tag = _tag; }
        /// <summary>
        /// For example, Black.Tag is 1.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Prints the case name, such as White, for the debugger view.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<WhiteboardMode, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<WhiteboardMode, string>, Unit, string, string, WhiteboardMode>("%+A")).Invoke(this); }
        /// <summary>
        /// Orders by tag difference: White against Off gives 0 − 2 = −2. A null argument gives 1.
        /// </summary>
        public int CompareTo(WhiteboardMode obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>
        /// The cast throws InvalidCastException when obj is not a WhiteboardMode.
        /// </summary>
        public int CompareTo(object obj) { return this.CompareTo((WhiteboardMode)obj); }
        /// <summary>
        /// The comparer goes unused.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((WhiteboardMode)obj); }
        /// <summary>
        /// The hash is the tag, so Black hashes to 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
        /// <summary>
        /// The comparer is ignored. Only a WhiteboardMode with the same tag is equal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            WhiteboardMode obj2 = obj as WhiteboardMode;
            return obj2 != null && this._tag == obj2._tag;
        }
        /// <summary>
        /// Null is never equal.
        /// </summary>
        public bool Equals(WhiteboardMode obj)
        { return obj != null && this._tag == obj._tag; }
        /// <summary>
        /// Defers to Equals(WhiteboardMode) after the cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            WhiteboardMode obj2 = obj as WhiteboardMode;
            return obj2 != null && this.Equals(obj2);
        }
    }

    /// <summary>
    /// How quickly strokes fade away. Off keeps them; the other cases fade faster to slower.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class FadingInkMode : IEquatable<FadingInkMode>, IStructuralEquatable, IComparable<FadingInkMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Off is 0, the only mode that needs no pro licence.
        /// </summary>
        public static class Tags
        {
            public const int Off = 0;
            public const int Short = 1;
            public const int Medium = 2;
            public const int Long = 3;
            /// <summary>
            /// The highest tag, 4.
            /// </summary>
            public const int VeryLong = 4;
        }

        /// <summary>
        /// The only state; ordering, hashing and equality read it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// One shared instance per fade mode, made when the class initializes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FadingInkMode _unique_Off = new FadingInkMode(0);
        /// <summary>
        /// Off's getter is marked as case 0 for F# reflection.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static FadingInkMode Off
        { [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
          get { return _unique_Off; } }
        /// <summary>
        /// Tests the tag, so it is true for any FadingInkMode with tag 0.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsOff
        { [DebuggerNonUserCode]
          get { return Tag == 0; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FadingInkMode _unique_Short = new FadingInkMode(1);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static FadingInkMode Short
        { [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
          get { return _unique_Short; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsShort
        { [DebuggerNonUserCode]
          get { return Tag == 1; } }
        /// <summary>
        /// FadingInkMode.Medium and PenSize.Medium share tag 2 but are different types. Equals
        /// between them is false, and CompareTo(object) throws on the cast.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FadingInkMode _unique_Medium = new FadingInkMode(2);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static FadingInkMode Medium
        { [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
          get { return _unique_Medium; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsMedium
        { [DebuggerNonUserCode]
          get { return Tag == 2; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FadingInkMode _unique_Long = new FadingInkMode(3);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static FadingInkMode Long
        { [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
          get { return _unique_Long; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsLong
        { [DebuggerNonUserCode]
          get { return Tag == 3; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FadingInkMode _unique_VeryLong = new FadingInkMode(4);
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static FadingInkMode VeryLong
        { [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
          get { return _unique_VeryLong; } }
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsVeryLong
        { [DebuggerNonUserCode]
          get { return Tag == 4; } }
        /// <summary>
        /// Internal, so modes come from the static properties. DynamicDependency keeps the members
        /// F# reflection and printing read from being trimmed.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(FadingInkMode))]
        [DebuggerNonUserCode]
        internal FadingInkMode(int _tag) { this._tag = _tag; }
        /// <summary>
        /// For example, VeryLong.Tag is 4.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        { [DebuggerNonUserCode]
          get { return this._tag; } }
        /// <summary>
        /// Prints the case name, such as Short, for the debugger view.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<FadingInkMode, string>, Unit, string, string>("%+0.8A")).Invoke(this); }
        /// <summary>Prints the value into a string</summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<FadingInkMode, string>, Unit, string, string, FadingInkMode>("%+A")).Invoke(this); }
        /// <summary>
        /// Short (1) against VeryLong (4) gives −3, and Off sorts before every other mode. A null
        /// argument gives 1.
        /// </summary>
        public int CompareTo(FadingInkMode obj)
        { return this == null ? obj == null ? 0 : -1 : obj == null ? 1 : this._tag - obj._tag; }
        /// <summary>
        /// The cast throws InvalidCastException for a non-FadingInkMode argument.
        /// </summary>
        public int CompareTo(object obj) { return this.CompareTo((FadingInkMode)obj); }
        /// <summary>
        /// The comparer goes unused; the tag decides.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((FadingInkMode)obj); }
        /// <summary>
        /// The hash is the tag, so Long hashes to 3, the same number as PenSize.Large. Equals still
        /// tells the two apart by type.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        { return this == null ? 0 : this._tag; }
        public override int GetHashCode()
        { return ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer); }
        /// <summary>
        /// The comparer is ignored; obj must be a FadingInkMode with the same tag.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            FadingInkMode obj2 = obj as FadingInkMode;
            return obj2 != null && this._tag == obj2._tag;
        }
        /// <summary>
        /// Null is never equal; otherwise the tags decide.
        /// </summary>
        public bool Equals(FadingInkMode obj)
        { return obj != null && this._tag == obj._tag; }
        /// <summary>
        /// Casts, then defers to Equals(FadingInkMode), so the three overloads agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            FadingInkMode obj2 = obj as FadingInkMode;
            return obj2 != null && this.Equals(obj2);
        }
    }
}

/*
 * Defines closed sets of layout, cursor, font, window-stacking, window-frame and text-alignment
 * choices, each case held as one shared instance in a static field and identified by an integer
 * tag. Tags follow declaration order from 0, and equality, hashing and ordering all reduce to that
 * tag, so reordering or inserting a case changes hashes and CompareTo results. Static properties
 * hand out the shared instances; the constructors are internal, so outside this assembly no other
 * values can be made. The factories in this class pick their defaults from these sets, such as
 * Stretch alignment, Regular weight and Left text alignment.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    /// <summary>
    /// Where a container sits across its parent's width; Stretch fills it.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class HorizontalAlignment : IEquatable<HorizontalAlignment>, IStructuralEquatable, IComparable<HorizontalAlignment>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case number 0 to 3 in declaration order; Equals, GetHashCode and CompareTo read nothing
        /// else.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// One shared instance per case, created when the type initialises; the static properties
        /// return these, so choosing an alignment allocates nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HorizontalAlignment _unique_Left = new HorizontalAlignment(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HorizontalAlignment _unique_Centre = new HorizontalAlignment(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HorizontalAlignment _unique_Right = new HorizontalAlignment(2);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HorizontalAlignment _unique_Stretch = new HorizontalAlignment(3);

        /// <summary>
        /// DynamicDependency keeps this type's fields, properties and nested types when the
        /// application is trimmed, so reflection over the type, such as the %A printer's, still
        /// finds them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(HorizontalAlignment))]
        [DebuggerNonUserCode]
        internal HorizontalAlignment(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Always returns the same instance, so reference comparison with Left works, though Equals
        /// compares tags and does not rely on it.
        /// </summary>
        public static HorizontalAlignment Left
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Left; }
        }

        public bool IsLeft => Tag == 0;

        public static HorizontalAlignment Centre
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_Centre; }
        }

        public bool IsCentre => Tag == 1;

        public static HorizontalAlignment Right
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get { return _unique_Right; }
        }

        public bool IsRight => Tag == 2;

        /// <summary>
        /// The default both ways in createNewContainer, so a new container fills its parent until
        /// told otherwise.
        /// </summary>
        public static HorizontalAlignment Stretch
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
            get { return _unique_Stretch; }
        }

        public bool IsStretch => Tag == 3;

        public int Tag => _tag;

        /// <summary>
        /// Debugger view, built with the F# %A structured printer like ToString.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<HorizontalAlignment, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<HorizontalAlignment, string>, Unit, string, string, HorizontalAlignment>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(HorizontalAlignment obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// Casts without a type check: an argument of another type throws InvalidCastException,
        /// while null passes the cast and yields 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((HorizontalAlignment)obj);

        /// <summary>
        /// The comparer is ignored, and the order is the plain tag difference; Stretch (3) against
        /// Left (0) gives 3, so Stretch sorts after Left.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((HorizontalAlignment)obj);

        /// <summary>
        /// The hash is the tag itself, 0 to 3, which agrees with Equals because equal values always
        /// have equal tags.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is ignored; anything that is not a HorizontalAlignment becomes null and is
        /// unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as HorizontalAlignment);

        /// <summary>
        /// Compares tags, not references, so two instances of one case agree even when one did not
        /// come from the static properties.
        /// </summary>
        public bool Equals(HorizontalAlignment obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as HorizontalAlignment);
    }

    /// <summary>
    /// Where a container sits down its parent's height; Stretch fills it.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class VerticalAlignment : IEquatable<VerticalAlignment>, IStructuralEquatable, IComparable<VerticalAlignment>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Top 0, Centre 1, Bottom 2, Stretch 3; the only state the equality, hash and order
        /// members read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared per-case instances, made once during type initialisation and returned by the
        /// static properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly VerticalAlignment _unique_Top = new VerticalAlignment(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly VerticalAlignment _unique_Centre = new VerticalAlignment(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly VerticalAlignment _unique_Bottom = new VerticalAlignment(2);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly VerticalAlignment _unique_Stretch = new VerticalAlignment(3);

        /// <summary>
        /// Keeps fields, properties and nested types through trimming, so reflection-based printing
        /// of the type still works.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(VerticalAlignment))]
        [DebuggerNonUserCode]
        internal VerticalAlignment(int _tag)
        {
            this._tag = _tag;
        }

        public static VerticalAlignment Top
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Top; }
        }

        public bool IsTop => Tag == 0;

        public static VerticalAlignment Centre
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_Centre; }
        }

        public bool IsCentre => Tag == 1;

        public static VerticalAlignment Bottom
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get { return _unique_Bottom; }
        }

        public bool IsBottom => Tag == 2;

        /// <summary>
        /// createNewContainer starts every container at Stretch vertically as well as horizontally.
        /// </summary>
        public static VerticalAlignment Stretch
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
            get { return _unique_Stretch; }
        }

        public bool IsStretch => Tag == 3;

        public int Tag => _tag;

        /// <summary>
        /// Debugger view through the same F# %A printer as ToString.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<VerticalAlignment, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<VerticalAlignment, string>, Unit, string, string, VerticalAlignment>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(VerticalAlignment obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// The cast throws InvalidCastException for any other type; a null argument compares as
        /// greater, returning 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((VerticalAlignment)obj);

        /// <summary>
        /// The comparer is unused. Bottom (2) against Top (0) gives 2 and Top against Stretch gives
        /// 0 - 3 = -3, so values sort Top, Centre, Bottom, Stretch.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((VerticalAlignment)obj);

        /// <summary>
        /// The hash equals the tag, so the four cases hash to 0, 1, 2 and 3 and never collide with
        /// each other.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is unused; a non-VerticalAlignment becomes null through the as cast and is
        /// unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as VerticalAlignment);

        /// <summary>
        /// Equality by tag, independent of which instance of the case is held.
        /// </summary>
        public bool Equals(VerticalAlignment obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as VerticalAlignment);
    }

    /// <summary>
    /// The mouse cursor over a container; a container with None shows its parent's cursor.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class Cursor : IEquatable<Cursor>, IStructuralEquatable, IComparable<Cursor>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Hand is 0 and IBeam is 1; comparison, hashing and equality use only this.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared case instances returned by Hand and IBeam.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Cursor _unique_Hand = new Cursor(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Cursor _unique_IBeam = new Cursor(1);

        /// <summary>
        /// Preserves the type's members through trimming so reflection over it still sees them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Cursor))]
        [DebuggerNonUserCode]
        internal Cursor(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Returns the single shared Hand instance.
        /// </summary>
        public static Cursor Hand
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Hand; }
        }

        public bool IsHand => Tag == 0;

        public static Cursor IBeam
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_IBeam; }
        }

        public bool IsIBeam => Tag == 1;

        public int Tag => _tag;

        /// <summary>
        /// Debugger text from the F# %A printer.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Cursor, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Cursor, string>, Unit, string, string, Cursor>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(Cursor obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// Throws InvalidCastException for an argument of another type; null compares as greater,
        /// giving 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((Cursor)obj);

        /// <summary>
        /// The comparer is ignored; IBeam.CompareTo(Hand) is 1 - 0 = 1, so IBeam sorts after Hand.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((Cursor)obj);

        /// <summary>
        /// The hash is the tag, so Hand hashes to 0 and IBeam to 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is ignored; any object that is not a Cursor is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as Cursor);

        /// <summary>
        /// True only for a non-null Cursor of the same case, decided by tag.
        /// </summary>
        public bool Equals(Cursor obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as Cursor);
    }

    /// <summary>
    /// Text weight with tags Regular 0, SemiBold 1 and Bold 2; createNewTextBlock and
    /// createNewTextBox both start at Regular.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class FontWeight : IEquatable<FontWeight>, IStructuralEquatable, IComparable<FontWeight>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The case number, the only state read by equality, hashing and ordering.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared case instances returned by the static properties; the text factories take Regular
        /// from here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FontWeight _unique_Regular = new FontWeight(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FontWeight _unique_SemiBold = new FontWeight(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FontWeight _unique_Bold = new FontWeight(2);

        /// <summary>
        /// Keeps fields, properties and nested types through trimming for reflection-based access.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(FontWeight))]
        [DebuggerNonUserCode]
        internal FontWeight(int _tag)
        {
            this._tag = _tag;
        }

        public static FontWeight Regular
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Regular; }
        }

        public bool IsRegular => Tag == 0;

        public static FontWeight SemiBold
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_SemiBold; }
        }

        public bool IsSemiBold => Tag == 1;

        /// <summary>
        /// The shared Bold instance; Bold.CompareTo(Regular) is 2 - 0 = 2, so it sorts last of the
        /// three.
        /// </summary>
        public static FontWeight Bold
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get { return _unique_Bold; }
        }

        public bool IsBold => Tag == 2;

        public int Tag => _tag;

        /// <summary>
        /// Debugger text from the F# %A printer.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<FontWeight, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<FontWeight, string>, Unit, string, string, FontWeight>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(FontWeight obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// Casts without checking: another type throws InvalidCastException, and null compares as
        /// greater, returning 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((FontWeight)obj);

        /// <summary>
        /// The comparer is ignored; SemiBold against Bold gives 1 - 2 = -1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((FontWeight)obj);

        /// <summary>
        /// Hash equals tag, 0 to 2.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is ignored; a non-FontWeight is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as FontWeight);

        /// <summary>
        /// Tag equality, so any instance of the same case matches.
        /// </summary>
        public bool Equals(FontWeight obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as FontWeight);
    }

    /// <summary>
    /// Normal (0) or Italic (1); createNewTextBlock starts at Normal.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class FontStyle : IEquatable<FontStyle>, IStructuralEquatable, IComparable<FontStyle>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The case number that equality, hashing and ordering read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared case instances returned by Normal and Italic.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FontStyle _unique_Normal = new FontStyle(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FontStyle _unique_Italic = new FontStyle(1);

        /// <summary>
        /// Keeps the type's members available through trimming for reflection.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(FontStyle))]
        [DebuggerNonUserCode]
        internal FontStyle(int _tag)
        {
            this._tag = _tag;
        }

        public static FontStyle Normal
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Normal; }
        }

        public bool IsNormal => Tag == 0;

        /// <summary>
        /// Returns the one shared Italic instance.
        /// </summary>
        public static FontStyle Italic
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_Italic; }
        }

        public bool IsItalic => Tag == 1;

        public int Tag => _tag;

        /// <summary>
        /// Debugger text from the F# %A printer.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<FontStyle, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<FontStyle, string>, Unit, string, string, FontStyle>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(FontStyle obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// Throws InvalidCastException for another type; null compares as greater, giving 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((FontStyle)obj);

        /// <summary>
        /// The comparer is unused; Italic against Normal gives 1 - 0 = 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((FontStyle)obj);

        /// <summary>
        /// Hash equals tag, so Normal hashes to 0 and Italic to 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is unused; any non-FontStyle is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as FontStyle);

        /// <summary>
        /// True only for a non-null FontStyle with the same tag.
        /// </summary>
        public bool Equals(FontStyle obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as FontStyle);
    }

    /// <summary>
    /// NotTopMost (tag 0) leaves the window's stacking alone; TopMost keeps it above other windows, and updateTopMost re-asserts that.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class TopMostMode : IEquatable<TopMostMode>, IStructuralEquatable, IComparable<TopMostMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// NotTopMost is 0 and TopMost is 1; the only state compared or hashed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared case instances returned by the static properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TopMostMode _unique_NotTopMost = new TopMostMode(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TopMostMode _unique_TopMost = new TopMostMode(1);

        /// <summary>
        /// Keeps the type's members through trimming for reflection-based printing.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(TopMostMode))]
        [DebuggerNonUserCode]
        internal TopMostMode(int _tag)
        {
            this._tag = _tag;
        }

        public static TopMostMode NotTopMost
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_NotTopMost; }
        }

        public bool IsNotTopMost => Tag == 0;

        /// <summary>
        /// Returns the one shared TopMost instance.
        /// </summary>
        public static TopMostMode TopMost
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_TopMost; }
        }

        public bool IsTopMost => Tag == 1;

        public int Tag => _tag;

        /// <summary>
        /// Debugger text from the F# %A printer.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TopMostMode, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TopMostMode, string>, Unit, string, string, TopMostMode>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(TopMostMode obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// Throws InvalidCastException for another type; null compares as greater, returning 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((TopMostMode)obj);

        /// <summary>
        /// The comparer is unused; TopMost against NotTopMost gives 1 - 0 = 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((TopMostMode)obj);

        /// <summary>
        /// Hash equals tag, 0 or 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is unused; any non-TopMostMode is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as TopMostMode);

        /// <summary>
        /// Equality by tag alone.
        /// </summary>
        public bool Equals(TopMostMode obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as TopMostMode);
    }

    /// <summary>
    /// Titlebar gives a window the system frame and title bar; Borderless draws only the content.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class Style : IEquatable<Style>, IStructuralEquatable, IComparable<Style>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Titlebar is 0 and Borderless is 1; equality, hash and order read only this.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared case instances returned by Titlebar and Borderless.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Style _unique_Titlebar = new Style(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Style _unique_Borderless = new Style(1);

        /// <summary>
        /// Preserves the type's members through trimming for reflection.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Style))]
        [DebuggerNonUserCode]
        internal Style(int _tag)
        {
            this._tag = _tag;
        }

        public static Style Titlebar
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Titlebar; }
        }

        public bool IsTitlebar => Tag == 0;

        /// <summary>
        /// Returns the one shared Borderless instance.
        /// </summary>
        public static Style Borderless
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_Borderless; }
        }

        public bool IsBorderless => Tag == 1;

        public int Tag => _tag;

        /// <summary>
        /// Debugger text from the F# %A printer.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Style, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Style, string>, Unit, string, string, Style>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by tag, in declaration order; a null argument sorts first.
        /// </summary>
        public int CompareTo(Style obj) => obj == null ? 1 : _tag - obj._tag;

        /// <summary>
        /// Throws InvalidCastException for another type; null compares as greater, returning 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((Style)obj);

        /// <summary>
        /// The comparer is ignored; Borderless against Titlebar gives 1 - 0 = 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((Style)obj);

        /// <summary>
        /// Hash equals tag, 0 or 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        /// <summary>
        /// The comparer is ignored; any non-Style is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as Style);

        /// <summary>
        /// True only for a non-null Style with the same tag.
        /// </summary>
        public bool Equals(Style obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as Style);
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed partial class TextAlignment : IEquatable<TextAlignment>, IStructuralEquatable, IComparable<TextAlignment>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Left 0, Centre 1, Right 2; the state that equality, hashing and ordering use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared case instances, created once and returned by the static properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TextAlignment _unique_Left = new TextAlignment(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TextAlignment _unique_Centre = new TextAlignment(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TextAlignment _unique_Right = new TextAlignment(2);

        /// <summary>
        /// Keeps the type's members through trimming for reflection-based access.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(TextAlignment))]
        [DebuggerNonUserCode]
        internal TextAlignment(int _tag)
        {
            this._tag = _tag;
        }
        /// <summary>
        /// The alignment that createNewTextBlock and createNewTextBox start with; always the same
        /// shared instance.
        /// </summary>
        public static TextAlignment Left
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Left; }
        }

        /// <summary>
        /// True for the Left case, tag 0, whichever instance of it is held.
        /// </summary>
        public bool IsLeft => Tag == 0;
    }

}

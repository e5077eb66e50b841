/*
 * Models drawable shapes as four tagged cases and gives Shape, ScrollViewer and StrokeProperties
 * structural equality and hashing. Line, Rectangle and Ellipse share their stroke and point-pair
 * fields through one abstract base, so hashing and equality need only two branches: Polygon and
 * the rest. Hashes fold fields last to first with the step -1640531527 + fieldHash + (h << 6) + (h
 * >> 2), and equality walks fields first to last, stopping at the first mismatch. A stroked shape
 * passes its comparer into StrokeProperties' own methods, so the comparer reaches every nested
 * field. Fields are reactive subjects, so the subject objects are compared, not the values they
 * currently carry.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    /// <summary>
    /// A drawn shape. Line, Rectangle and Ellipse run between two points (the ends, or the
    /// corners of the bounding box) with a stroke; a Polygon is filled with a colour.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Shape : IEquatable<Shape>, IStructuralEquatable
    {
        /// <summary>
        /// Set once by the case's constructor and never changed; Equals treats equal tags as proof
        /// that both objects are the same case class before it casts them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, so outside this assembly no new case can be derived, and every shape is one of
        /// the nested case classes below.
        /// </summary>
        [DebuggerNonUserCode]
        internal Shape(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// These numbers must match the values each case passes to its base constructor and the IsX
        /// checks; adding a case means updating all three places together.
        /// </summary>
        public static class Tags
        {
            public const int Line = 0;
            public const int Rectangle = 1;
            public const int Ellipse = 2;
            public const int Polygon = 3;
        }

        /// <summary>
        /// The tuple of subjects is stored as given, so the shape follows later values pushed into
        /// either point subject without being rebuilt.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Shape NewLine(StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) => new Line(item1, item2);

        public bool IsLine => Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Shape NewRectangle(StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) => new Rectangle(item1, item2);

        public bool IsRectangle => Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Shape NewEllipse(StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) => new Ellipse(item1, item2);

        public bool IsEllipse => Tag == 2;

        /// <summary>
        /// The whole vertex list lives in one subject, so observers hear of a change only when a
        /// new array is pushed, not when an element is written in place.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Shape NewPolygon(BehaviorSubject<Color> item1, BehaviorSubject<Point[]> item2) => new Polygon(item1, item2);

        public bool IsPolygon => Tag == 3;

        public int Tag => _tag;

        /// <summary>
        /// Debugger view, produced by the same F# structured printer that ToString uses.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Shape, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Shape, string>, Unit, string, string, Shape>("%+A")).Invoke(this);

        /// <summary>
        /// The tag, then the two fields from last to first, as in Content.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            // Seeding with the tag makes cases with identical fields hash differently. For a
            // Rectangle (tag 1) the shift term is (1 << 6) + (1 >> 2) = 64 + 0 = 64, so the first
            // fold is -1640531527 + hash(item2) + 64.
            int num = _tag;
            // Polygon has no stroke, so it folds its point-array subject first and then its colour
            // subject.
            if (this is Polygon polygon)
            {
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, polygon.item2) + ((num << 6) + (num >> 2)));
                return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, polygon.item1) + ((num << 6) + (num >> 2)));
            }
            // Every other tag belongs to Line, Rectangle or Ellipse, all of which derive from
            // StrokedShape, so this cast holds.
            StrokedShape stroked = (StrokedShape)this;
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, stroked.item2) + ((num << 6) + (num >> 2)));
            // The stroke is hashed by its own GetHashCode(comp) with the same comparer, keeping
            // the nested hash consistent with the nested Equals below.
            return -1640531527 + (stroked.item1.GetHashCode(comp) + ((num << 6) + (num >> 2)));
        }

        /// <summary>
        /// Routes the parameterless hash through the comparer overload, so both hashes fold the
        /// same fields in the same order.
        /// </summary>
        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            Shape other = obj as Shape;
            // A null, a non-shape, or a shape of another case is unequal before any field is read;
            // past this point both objects are the same case class.
            if (other == null || _tag != other._tag)
            {
                return false;
            }
            if (this is Polygon polygon)
            {
                // Safe because the tags matched and tag 3 is only ever given to Polygon.
                Polygon that = (Polygon)other;
                return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, polygon.item1, that.item1)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, polygon.item2, that.item2);
            }
            StrokedShape self = (StrokedShape)this;
            StrokedShape those = (StrokedShape)other;
            // Compares the stroke first, through StrokeProperties' structural Equals, and then the
            // point pair; && skips the pair once the strokes differ.
            return self.item1.Equals(those.item1, comp)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, those.item2);
        }

        /// <summary>
        /// Typed equality uses the F# equality-relation comparer, under which a floating NaN counts
        /// as equal to itself.
        /// </summary>
        public bool Equals(Shape obj) => Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        /// <summary>
        /// The as cast turns any non-shape into null, which the typed overload reports as unequal.
        /// </summary>
        public sealed override bool Equals(object obj) => Equals(obj as Shape);

        /// <summary>
        /// The fields that Line, Rectangle and Ellipse share.
        /// </summary>
        [Serializable]
        public abstract class StrokedShape : Shape
        {
            /// <summary>
            /// The stroke look that all three stroked cases carry; hashed and compared as a nested
            /// structural value.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly StrokeProperties item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2;

            /// <summary>
            /// Called only by Line, Rectangle and Ellipse, each passing its own fixed tag.
            /// </summary>
            internal StrokedShape(int _tag, StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) : base(_tag)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            public StrokeProperties Item1 => item1;

            public Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> Item2 => item2;
        }

        [Serializable]
        public class Line : StrokedShape
        {
            [DebuggerNonUserCode]
            internal Line(StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) : base(0, item1, item2)
            {
            }
        }

        [Serializable]
        public class Rectangle : StrokedShape
        {
            [DebuggerNonUserCode]
            internal Rectangle(StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) : base(1, item1, item2)
            {
            }
        }

        [Serializable]
        public class Ellipse : StrokedShape
        {
            [DebuggerNonUserCode]
            internal Ellipse(StrokeProperties item1, Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>> item2) : base(2, item1, item2)
            {
            }
        }

        [Serializable]
        public class Polygon : Shape
        {
            /// <summary>
            /// Fill colour subject; because a Polygon has no StrokeProperties, hashing and equality
            /// take their own branch for it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Color> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Point[]> item2;

            [DebuggerNonUserCode]
            internal Polygon(BehaviorSubject<Color> item1, BehaviorSubject<Point[]> item2) : base(3)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public BehaviorSubject<Color> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
            public BehaviorSubject<Point[]> Item2 => item2;
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed partial class ScrollViewer : IStructuralEquatable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _scrollOffset;

        /// <summary>
        /// How far the content is scrolled down.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BehaviorSubject<double> scrollOffset => _scrollOffset;

        public ScrollViewer(BehaviorSubject<double> scrollOffset)
        {
            _scrollOffset = scrollOffset;
        }

        /// <summary>
        /// With one field and a seed of 0, the shift term is (0 &lt;&lt; 6) + (0 &gt;&gt; 2) = 0,
        /// so the fold reduces to the constant plus the field's hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _scrollOffset);

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Anything that is not a ScrollViewer, null included, fails the type pattern and is
        /// unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => obj is ScrollViewer other && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _scrollOffset, other._scrollOffset);
    }

    public sealed partial class StrokeProperties
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _visible;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public BehaviorSubject<bool> rounded => _rounded;

        /// <summary>
        /// Dash and gap lengths in stroke thicknesses; empty draws a solid line.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public BehaviorSubject<double[]> dash => _dash;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public BehaviorSubject<bool> visible => _visible;

        public StrokeProperties(BehaviorSubject<double> thickness, BehaviorSubject<Color> color, BehaviorSubject<bool> rounded, BehaviorSubject<double[]> dash, BehaviorSubject<bool> visible)
        {
            _thickness = thickness;
            _color = color;
            _rounded = rounded;
            _dash = dash;
            _visible = visible;
        }

        /// <summary>
        /// Folds visible, dash, rounded, colour and thickness in that order, the reverse of the
        /// constructor's parameter order, starting from 0.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _visible) + ((hash << 6) + (hash >> 2));
            // The dash subject is hashed as an object; the lengths inside its current array do not
            // enter the hash.
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _dash) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _rounded) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _color) + ((hash << 6) + (hash >> 2));
            return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _thickness) + ((hash << 6) + (hash >> 2));
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Checks the fields in constructor order and stops at the first that differs; a null or a
        /// non-StrokeProperties object is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            StrokeProperties other = obj as StrokeProperties;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _thickness, other._thickness)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _color, other._color)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _rounded, other._rounded)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _dash, other._dash)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _visible, other._visible);
        }

        /// <summary>
        /// Typed equality uses the equality-relation comparer, the same one Shape passes down when
        /// a stroked shape is compared through Equals(Shape).
        /// </summary>
        public bool Equals(StrokeProperties obj) => Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        /// <summary>
        /// A non-StrokeProperties argument becomes null through the as cast and is reported
        /// unequal.
        /// </summary>
        public sealed override bool Equals(object obj) => Equals(obj as StrokeProperties);
    }
}

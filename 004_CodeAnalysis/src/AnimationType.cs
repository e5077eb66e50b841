/*
 * Defines two closed sets of animation options as union types with value semantics. AnimationType
 * is a set of fieldless cases, each identified by an integer tag, and every comparison, hash and
 * equality check on it reduces to that tag. AnimationEase has a shared Linear case and an
 * Expodential case that carries a double; its comparisons order by case first and then by that
 * double. ToString and the debugger display both render values through the F# printf %A formatter.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    public sealed partial class AnimationType : IEquatable<AnimationType>, IStructuralEquatable, IComparable<AnimationType>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case tags follow declaration order: Right is 3, Top 4, Bottom 5, Width 6 and Height 7.
        /// </summary>
        public bool IsRight => Tag == 3;

        /// <summary>
        /// Returns the same cached instance on every call rather than allocating a new one.
        /// </summary>
        public static AnimationType Top
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
            get { return _unique_Top; }
        }

        public bool IsTop => Tag == 4;

        public static AnimationType Bottom
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
            get { return _unique_Bottom; }
        }

        public bool IsBottom => Tag == 5;

        public static AnimationType Width
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
            get { return _unique_Width; }
        }

        public bool IsWidth => Tag == 6;

        public static AnimationType Height
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
            get { return _unique_Height; }
        }

        public bool IsHeight => Tag == 7;

        public int Tag => _tag;

        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AnimationType, string>>(
                new PrintfFormat<FSharpFunc<AnimationType, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AnimationType, string>>(
                new PrintfFormat<FSharpFunc<AnimationType, string>, Unit, string, string, AnimationType>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders by tag alone, so the result is the tag difference; for example, Top (4) against
        /// Height (7) gives -3. A null argument sorts below every instance and yields 1.
        /// </summary>
        public int CompareTo(AnimationType obj)
        {
            if (obj == null)
            {
                return 1;
            }
            return _tag - obj._tag;
        }

        /// <summary>
        /// The cast throws InvalidCastException for an argument of another type; null passes
        /// through and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((AnimationType)obj);
        }

        /// <summary>
        /// The comparer is ignored because no case carries data, so the result matches the typed
        /// CompareTo.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            var other = (AnimationType)obj;
            if (other == null)
            {
                return 1;
            }
            return _tag - other._tag;
        }

        /// <summary>
        /// The tag is the whole hash, which keeps hashing consistent with tag-only equality.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            return _tag;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is AnimationType other && _tag == other._tag;
        }

        /// <summary>
        /// Two values are equal exactly when their tags match; null is never equal.
        /// </summary>
        public bool Equals(AnimationType obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            return obj is AnimationType other && Equals(other);
        }
    }

    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class AnimationEase : IEquatable<AnimationEase>, IStructuralEquatable, IComparable<AnimationEase>, IComparable, IStructuralComparable
    {
        internal static readonly AnimationEase _unique_Linear = new _Linear();

        /// <summary>
        /// Internal, so derivation stays within this assembly.
        /// </summary>
        internal AnimationEase()
        {
        }

        public static AnimationEase Linear
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_Linear; }
        }

        public bool IsLinear => this is _Linear;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AnimationEase NewExpodential(double item)
        {
            return new Expodential(item);
        }

        public bool IsExpodential => this is Expodential;

        /// <summary>
        /// The tag comes from the runtime subclass rather than a stored field: 1 for Expodential, 0
        /// for Linear.
        /// </summary>
        public int Tag => this is Expodential ? 1 : 0;

        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AnimationEase, string>>(
                new PrintfFormat<FSharpFunc<AnimationEase, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AnimationEase, string>>(
                new PrintfFormat<FSharpFunc<AnimationEase, string>, Unit, string, string, AnimationEase>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Shared by both CompareTo overloads. Different cases order by tag, so Linear precedes any
        /// Expodential. Two Expodential values order by item; for example, 0.5 against 2.0 gives
        /// -1. A null argument yields 1.
        /// </summary>
        private int CompareWith(AnimationEase other, IComparer comp)
        {
            if (other == null)
            {
                return 1;
            }
            int tag = Tag;
            int otherTag = other.Tag;
            if (tag != otherTag)
            {
                return tag - otherTag;
            }
            // Equal tags of 1 mean other is also Expodential, so the cast on the next line cannot
            // fail.
            if (this is Expodential self)
            {
                double x = self.item;
                double y = ((Expodential)other).item;
                if (x < y)
                {
                    return -1;
                }
                if (x > y)
                {
                    return 1;
                }
                if (x == y)
                {
                    return 0;
                }
                // Reached only when none of <, > or == holds, which means at least one item is
                // NaN; the F# generic comparison with comp decides.
                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, x, y);
            }
            return 0;
        }

        public int CompareTo(AnimationEase obj)
        {
            return CompareWith(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((AnimationEase)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareWith((AnimationEase)obj, comp);
        }

        /// <summary>
        /// Linear hashes to 0. An Expodential mixes the hash of item under comp with fixed
        /// constants, so equal items give equal hashes.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this is Expodential self)
            {
                return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, self.item) + 64);
            }
            return 0;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Uses plain ==, so two Expodential values that both hold NaN are unequal here, while the
        /// typed Equals below treats them as equal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as AnimationEase;
            if (other == null || Tag != other.Tag)
            {
                return false;
            }
            if (this is Expodential self)
            {
                return self.item == ((Expodential)other).item;
            }
            return true;
        }

        public bool Equals(AnimationEase obj)
        {
            if (obj == null || Tag != obj.Tag)
            {
                return false;
            }
            if (this is Expodential self)
            {
                double x = self.item;
                double y = ((Expodential)obj).item;
                // NaN is never equal to itself under ==, so the explicit IsNaN check is what makes
                // two NaN items equal.
                return x == y || (double.IsNaN(x) && double.IsNaN(y));
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is AnimationEase other && Equals(other);
        }

        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        internal class _Linear : AnimationEase
        {
            internal _Linear()
            {
            }
        }

        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Expodential : AnimationEase
        {
            /// <summary>
            /// The ease parameter, set once in the constructor and exposed through Item.
            /// </summary>
            internal readonly double item;

            internal Expodential(double item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public double Item => item;
        }
    }
}

/*
 * Defines a closed set of four key values, Esc, Z, Ctrl and Shift, each identified by an integer
 * tag from 0 to 3 in declaration order. Each case is a static property that returns one shared
 * instance built during static initialization, and the matching Is properties test the tag.
 * Equality, hashing and ordering all work on the tag alone, so values sort by declaration order
 * rather than by name. Text forms come from F# structured formatting.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    public static partial class Intialise
    {
        /// <summary>
        /// Sealed with an internal constructor, so code outside the assembly cannot construct new
        /// instances and uses the shared case values; the interfaces let the values take part in
        /// both .NET and F# structural equality and comparison.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class CommonKeys : IEquatable<CommonKeys>, IStructuralEquatable, IComparable<CommonKeys>, IComparable, IStructuralComparable
        {
            /// <summary>The tag value.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _tag;

            /// <summary>
            /// Created once during static initialization with tag 0; Esc returns this same object
            /// every time, so every Esc read through the property is one reference.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly CommonKeys _unique_Esc = new CommonKeys(0);

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static CommonKeys Esc
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                get
                {
                    return _unique_Esc;
                }
            }

            /// <summary>
            /// Compares the tag rather than the reference, so it is also true for any tag-0
            /// instance made through the internal constructor.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsEsc
            {
                [DebuggerNonUserCode]
                get
                {
                    return Tag == 0;
                }
            }

            /// <summary>
            /// Tag 1; the shared instance behind Z.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly CommonKeys _unique_Z = new CommonKeys(1);

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static CommonKeys Z
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                get
                {
                    return _unique_Z;
                }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsZ
            {
                [DebuggerNonUserCode]
                get
                {
                    return Tag == 1;
                }
            }


            /// <summary>
            /// Tag 2 for Ctrl; tags follow declaration order, which is what CompareTo relies on for
            /// ordering.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly CommonKeys _unique_Ctrl = new CommonKeys(2);

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static CommonKeys Ctrl
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                get
                {
                    return _unique_Ctrl;
                }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsCtrl
            {
                [DebuggerNonUserCode]
                get
                {
                    return Tag == 2;
                }
            }

            /// <summary>
            /// Tag 3, the highest, so Shift sorts after every other case.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly CommonKeys _unique_Shift = new CommonKeys(3);

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static CommonKeys Shift
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
                get
                {
                    return _unique_Shift;
                }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsShift
            {
                [DebuggerNonUserCode]
                get
                {
                    return Tag == 3;
                }
            }

            /// <summary>
            /// Stores the tag unchecked; nothing here limits it to 0 to 3, so callers inside the
            /// assembly must pass one of the case tags.
            /// </summary>
            [DebuggerNonUserCode]
            internal CommonKeys(int _tag)
            {
                this._tag = _tag;
            }

            /// <summary>Gets the tag for this union case.</summary>
            /// <returns>The tag for this union case.</returns>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag
            {
                [DebuggerNonUserCode]
                get
                {
                    return _tag;
                }
            }

            [DebuggerNonUserCode]
            [SpecialName]
            internal object __DebugDisplay()
            {
                // Formats with %+0.8A for the debugger display, which shows the case name, such as
                // Shift.
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CommonKeys, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            /// <summary>Returns a string that represents the current union value.</summary>
            /// <returns>A string that represents the current value.</returns>
            public override string ToString()
            {
                // Uses F# %+A formatting, so Ctrl.ToString() gives the case name Ctrl rather than
                // its tag.
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CommonKeys, string>, Unit, string, string, CommonKeys>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Orders by tag: a null argument sorts below this instance (returns 1), and two nulls
            /// compare equal.
            /// </summary>
            public int CompareTo(CommonKeys obj)
            {
                if (this != null)
                {
                    if ((CommonKeys)obj != null)
                    {
                        int _tag = this._tag;
                        int _tag2 = ((CommonKeys)obj)._tag;
                        if (_tag == _tag2)
                        {
                            return 0;
                        }

                        // Returns the difference of the tags, not just its sign: Esc compared with
                        // Shift gives 0 - 3 = -3, and Shift compared with Z gives 3 - 1 = 2.
                        return _tag - _tag2;
                    }

                    return 1;
                }

                if ((CommonKeys)obj != null)
                {
                    return -1;
                }

                return 0;
            }
            /// <summary>
            /// The cast throws InvalidCastException for an object that is not CommonKeys; a null
            /// object passes the cast and compares as in the typed overload.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo((CommonKeys)obj);
            }

            /// <remarks>
            /// The tags are not compared in alphabetical order, i.e. this is not a string comparison of "Case1", "Case10", "Case11", ... "Case2".
            /// The tags are compared in the order they are defined, e.g. Case1 &lt; Case2.
            /// </remarks>
            public int CompareTo(object obj, IComparer comp)
            {
                // The comparer argument is not used; tags are compared directly, giving the same
                // results as CompareTo(CommonKeys), and the cast throws for other types.
                CommonKeys commonKeys = (CommonKeys)obj;
                if (this != null)
                {
                    if ((CommonKeys)obj != null)
                    {
                        int _tag = this._tag;
                        int _tag2 = commonKeys._tag;
                        if (_tag == _tag2)
                        {
                            return 0;
                        }

                        return _tag - _tag2;
                    }

                    return 1;
                }

                if ((CommonKeys)obj != null)
                {
                    return -1;
                }

                return 0;
            }

            /// <summary>
            /// The hash is the tag itself, so Esc, Z, Ctrl and Shift hash to 0, 1, 2 and 3; the
            /// comparer is not consulted.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    return _tag;
                }

                return 0;
            }

            /// <summary>Gets the structural hash of this instance.</summary>
            /// <returns>The structural hash.</returns>
            public sealed override int GetHashCode()
            {
                // Passes F#'s generic equality comparer, which the overload ignores, so the result
                // is still the tag.
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    // Any object that is not CommonKeys, including null, is unequal.
                    if (!(obj is CommonKeys commonKeys))
                    {
                        return false;
                    }

                    int _tag = this._tag;
                    int _tag2 = commonKeys._tag;
                    return _tag == _tag2;
                }

                return obj == null;
            }

            /// <summary>
            /// Equal exactly when both tags match; a null argument gives false.
            /// </summary>
            public bool Equals(CommonKeys obj)
            {
                if (this != null)
                {
                    if ((CommonKeys)obj != null)
                    {
                        int _tag = this._tag;
                        int _tag2 = ((CommonKeys)obj)._tag;
                        return _tag == _tag2;
                    }

                    return false;
                }

                return (CommonKeys)obj == null;
            }

            /// <summary>Tests for structural equality with another instance.</summary>
            /// <returns>True if the objects are structurally equal.</returns>
            /// <param name="obj">The other object.</param>
            public sealed override bool Equals(object obj)
            {
                // Null and objects of other types give false before the typed Equals runs.
                if (!(obj is CommonKeys obj2))
                {
                    return false;
                }

                return Equals(obj2);
            }
        }
    }
}

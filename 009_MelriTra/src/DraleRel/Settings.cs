/*
 * Orders two parameter records by comparing their 26 tuple fields pairwise in a fixed sequence,
 * then their string field. The first non-zero entry comparison decides the result. Each entry is
 * ranked by its key, then its list, then its flag. A null argument sorts before any instance.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace DraleRel
{
    public static partial class Settings
    {
        public sealed partial class CreateDefaultSettingsParams<Key> : IEquatable<CreateDefaultSettingsParams<Key>>, IStructuralEquatable, IComparable<CreateDefaultSettingsParams<Key>>, IComparable, IStructuralComparable
        {
            [System.Diagnostics.DebuggerNonUserCode]
            public int CompareTo(CreateDefaultSettingsParams<Key> obj)
            {
                if (((object)obj) == null)
                {
                    return 1;
                }

                // The two arrays must list fields in the same order, since that order sets which
                // field takes precedence.
                Tuple<Key, FSharpList<Key>, bool>[] ownEntries =
                {
                    aup, auq, aur, aus, aut, auu, auv, auw, aux, auy, auz,
                    ava, avb, avc, avd, ave, avf, avg, avh, avi, avj, avk, avl, avm, avn, avo
                };
                Tuple<Key, FSharpList<Key>, bool>[] otherEntries =
                {
                    obj.aup, obj.auq, obj.aur, obj.aus, obj.aut, obj.auu, obj.auv, obj.auw, obj.aux, obj.auy, obj.auz,
                    obj.ava, obj.avb, obj.avc, obj.avd, obj.ave, obj.avf, obj.avg, obj.avh, obj.avi, obj.avj, obj.avk, obj.avl, obj.avm, obj.avn, obj.avo
                };

                for (int index = 0; index < ownEntries.Length; index++)
                {
                    int result = CompareEntry(ownEntries[index], otherEntries[index]);
                    if (result != 0)
                    {
                        return result;
                    }
                }

                // Reached only when all 26 entry pairs compare equal, so the string is the final
                // tie-breaker.
                return string.CompareOrdinal(avp, obj.avp);
            }

            private static int CompareEntry(Tuple<Key, FSharpList<Key>, bool> left, Tuple<Key, FSharpList<Key>, bool> right)
            {
                IComparer comparer = LanguagePrimitives.GenericComparer;
                int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Key>(comparer, left.Item1, right.Item1);
                if (result != 0)
                {
                    return result;
                }
                // The lists are compared with the same generic comparer as the keys, and only when
                // the keys are equal.
                result = left.Item2.CompareTo((object)right.Item2, comparer);
                if (result != 0)
                {
                    return result;
                }
                // False sorts before true: a true left flag against a false right one gives 1 - 0
                // = 1.
                return (left.Item3 ? 1 : 0) - (right.Item3 ? 1 : 0);
            }
        }
    }
}

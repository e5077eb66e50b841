/*
 * Orders two parameter records structurally: the 26 tuple fields are compared pairwise in a fixed
 * order, and the string field avp breaks ties. Each tuple is compared by key, then by key list,
 * then by flag, and the first non-zero result wins. The supplied comparer is used for keys and
 * lists.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Settings
{
    public sealed partial class CreateDefaultSettingsParams<Key> : IEquatable<CreateDefaultSettingsParams<Key>>, System.Collections.IStructuralEquatable, System.IComparable<CreateDefaultSettingsParams<Key>>, System.IComparable, System.Collections.IStructuralComparable
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            // The cast throws if obj is another type; a null obj leaves that null, which sorts
            // before this record.
            CreateDefaultSettingsParams<Key> that = (CreateDefaultSettingsParams<Key>)obj;
            if (this != null)
            {
                if (that != null)
                {
                    Tuple<Key, FSharpList<Key>, bool>[] ownEntries =
                    {
                        aup, auq, aur, aus, aut, auu, auv, auw, aux, auy,
                        auz, ava, avb, avc, avd, ave, avf, avg, avh, avi,
                        avj, avk, avl, avm, avn, avo
                    };
                    Tuple<Key, FSharpList<Key>, bool>[] otherEntries =
                    {
                        that.aup, that.auq, that.aur, that.aus, that.aut, that.auu, that.auv, that.auw, that.aux, that.auy,
                        that.auz, that.ava, that.avb, that.avc, that.avd, that.ave, that.avf, that.avg, that.avh, that.avi,
                        that.avj, that.avk, that.avl, that.avm, that.avn, that.avo
                    };
                    // This is a lexicographic comparison, so reordering either array changes the
                    // result. Both arrays must list the fields in the same order.
                    for (int index = 0; index < ownEntries.Length; index++)
                    {
                        int result = CompareEntry(comp, ownEntries[index], otherEntries[index]);
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    // The string is compared ordinally and does not use comp.
                    return string.CompareOrdinal(avp, that.avp);
                }
                return 1;
            }
            if (that != null)
            {
                return -1;
            }
            return 0;
        }

        private static int CompareEntry(System.Collections.IComparer comp, Tuple<Key, FSharpList<Key>, bool> left, Tuple<Key, FSharpList<Key>, bool> right)
        {
            int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, left.Item1, right.Item1);
            if (result != 0)
            {
                return result;
            }
            // The lists are compared structurally with comp, element by element.
            result = left.Item2.CompareTo(right.Item2, comp);
            if (result != 0)
            {
                return result;
            }
            // False sorts before true: true against false gives 1 - 0 = 1.
            return (left.Item3 ? 1 : 0) - (right.Item3 ? 1 : 0);
        }
    }
}

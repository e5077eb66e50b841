/*
 * Orders two default-settings parameter records. Null sorts before any instance. After that, the
 * twenty-six shortcut tuples are compared in field order, and the first non-zero result decides.
 * Only when every shortcut ties does an ordinal comparison of name settle the order. Each shortcut
 * is compared by a private helper that checks its key, then its key list, then its flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Settings
{
    public sealed partial class CreateDefaultSettingsParams<Key>
        : IEquatable<Settings.CreateDefaultSettingsParams<Key>>,
          IComparable,
          IStructuralEquatable,
          IComparable<Settings.CreateDefaultSettingsParams<Key>>,
          IStructuralComparable
    {
        public int CompareTo(Settings.CreateDefaultSettingsParams<Key> obj)
        {
            if (this == null)
            {
                // Two nulls compare equal, and null sorts before an instance.
                return obj == null ? 0 : -1;
            }

            // A non-null instance sorts after null, which keeps the order consistent with the
            // branch above.
            if (obj == null)
                return 1;

            // One F# generic comparer is shared by every helper call, so keys and list elements of
            // any Key type are compared the same way throughout.
            IComparer genericComparer = LanguagePrimitives.GenericComparer;
            int num;

            // The comparison is lexicographic over the fields: if shortcut1 differs, shortcut2
            // through shortcut26 and name are never examined.
            num = CompareShortcut(genericComparer, shortcut1, obj.shortcut1);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut2, obj.shortcut2);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut3, obj.shortcut3);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut4, obj.shortcut4);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut5, obj.shortcut5);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut6, obj.shortcut6);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut7, obj.shortcut7);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut8, obj.shortcut8);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut9, obj.shortcut9);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut10, obj.shortcut10);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut11, obj.shortcut11);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut12, obj.shortcut12);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut13, obj.shortcut13);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut14, obj.shortcut14);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut15, obj.shortcut15);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut16, obj.shortcut16);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut17, obj.shortcut17);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut18, obj.shortcut18);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut19, obj.shortcut19);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut20, obj.shortcut20);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut21, obj.shortcut21);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut22, obj.shortcut22);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut23, obj.shortcut23);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut24, obj.shortcut24);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut25, obj.shortcut25);
            if (num != 0)
                return num;
            num = CompareShortcut(genericComparer, shortcut26, obj.shortcut26);
            if (num != 0)
                return num;

            // Ordinal comparison looks at UTF-16 code units and ignores culture, so "B" sorts
            // before "a" because 66 is less than 97; a null name sorts before any non-null name.
            return string.CompareOrdinal(name, obj.name);
        }

        /// <summary>
        /// Both tuples must be non-null, because the helper reads their items without a check. It
        /// returns negative, zero or positive, with the first differing item deciding.
        /// </summary>
        private static int CompareShortcut(IComparer c, Tuple<Key, FSharpList<Key>, bool> tuple1, Tuple<Key, FSharpList<Key>, bool> tuple2)
        {
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Key>(c, tuple1.Item1, tuple2.Item1);
            if (num != 0)
                return num;
            // The key lists are compared element by element with the same comparer, and a list
            // that is a prefix of the other sorts first.
            num = ((IStructuralComparable) tuple1.Item2).CompareTo((object) tuple2.Item2, c);
            if (num != 0)
                return num;
            bool f0 = tuple1.Item3;
            bool f1 = tuple2.Item3;
            // false sorts before true: with f0 true and f1 false the result is 1, and two equal
            // flags give 0.
            return f0 ? (f1 ? 0 : 1) : (f1 ? -1 : 0);
        }
    }
}

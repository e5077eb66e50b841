/*
 * Orders two default-settings parameter records by a structural comparer. The twenty-six key
 * bindings are compared field by field in declaration order, and the label breaks any remaining
 * tie. Each binding is a triple of a key, a list of keys and a flag. The helper CompareBinding
 * compares those three parts in that order, and the first nonzero result decides the whole
 * comparison.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Collections.Generic;

public static partial class Settings {
  public sealed partial class CreateDefaultSettingsParams<Key> : IEquatable<Settings.CreateDefaultSettingsParams<Key>>, IStructuralEquatable, IComparable<Settings.CreateDefaultSettingsParams<Key>>, IComparable, IStructuralComparable {
    /// <summary>
    /// The comparer is passed down to every key and key-list comparison, so Key values are ordered
    /// through it rather than only by their own ordering.
    /// </summary>
    public int CompareTo(object obj, IComparer comp) {
      Settings.CreateDefaultSettingsParams<Key> createDefaultSettingsParams = (Settings.CreateDefaultSettingsParams<Key>)obj;
      Settings.CreateDefaultSettingsParams<Key> createDefaultSettingsParams1 = createDefaultSettingsParams;
      // A null receiver equals a null argument and sorts before a non-null one; a null argument
      // sorts after a non-null receiver.
      if (this == null)
        return (Settings.CreateDefaultSettingsParams<Key>)obj == null ? 0 : -1;
      if ((Settings.CreateDefaultSettingsParams<Key>)obj == null)
        return 1;
      // Both arrays list the bindings in the same field order, so index i pairs matching fields; a
      // new binding must be added to both at the same position.
      Tuple<Key, FSharpList<Key>, bool>[] ownBindings = {
        this.binding1, this.binding2, this.binding3, this.binding4, this.binding5,
        this.binding6, this.binding7, this.binding8, this.binding9, this.binding10,
        this.binding11, this.binding12, this.binding13, this.binding14, this.binding15,
        this.binding16, this.binding17, this.binding18, this.binding19, this.binding20,
        this.binding21, this.binding22, this.binding23, this.binding24, this.binding25,
        this.binding26
      };
      Tuple<Key, FSharpList<Key>, bool>[] otherBindings = {
        createDefaultSettingsParams1.binding1, createDefaultSettingsParams1.binding2, createDefaultSettingsParams1.binding3, createDefaultSettingsParams1.binding4, createDefaultSettingsParams1.binding5,
        createDefaultSettingsParams1.binding6, createDefaultSettingsParams1.binding7, createDefaultSettingsParams1.binding8, createDefaultSettingsParams1.binding9, createDefaultSettingsParams1.binding10,
        createDefaultSettingsParams1.binding11, createDefaultSettingsParams1.binding12, createDefaultSettingsParams1.binding13, createDefaultSettingsParams1.binding14, createDefaultSettingsParams1.binding15,
        createDefaultSettingsParams1.binding16, createDefaultSettingsParams1.binding17, createDefaultSettingsParams1.binding18, createDefaultSettingsParams1.binding19, createDefaultSettingsParams1.binding20,
        createDefaultSettingsParams1.binding21, createDefaultSettingsParams1.binding22, createDefaultSettingsParams1.binding23, createDefaultSettingsParams1.binding24, createDefaultSettingsParams1.binding25,
        createDefaultSettingsParams1.binding26
      };
      // Lexicographic: if binding1 ties and binding2 yields -1, the result is -1 and neither later
      // bindings nor the label are examined.
      for (int i = 0; i < ownBindings.Length; i++) {
        int num = CompareBinding(ownBindings[i], otherBindings[i], comp);
        if (num < 0)
          return num;
        if (num > 0)
          return num;
      }
      // Ordinal comparison orders by UTF-16 code units, independent of culture; a null label sorts
      // before any non-null one.
      return string.CompareOrdinal(this.label, createDefaultSettingsParams1.label);
    }

    private static int CompareBinding(Tuple<Key, FSharpList<Key>, bool> left, Tuple<Key, FSharpList<Key>, bool> right, IComparer comp) {
      int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Key>(comp, left.Item1, right.Item1);
      if (num != 0)
        return num;
      num = left.Item2.CompareTo((object) right.Item2, comp);
      if (num != 0)
        return num;
      // The flag ranks false below true: (false, true) gives -1, (true, false) gives 1, and equal
      // flags give 0.
      if ((left.Item3 ? 1 : 0) < (right.Item3 ? 1 : 0))
        return -1;
      return (left.Item3 ? 1 : 0) > (right.Item3 ? 1 : 0) ? 1 : 0;
    }
  }
}

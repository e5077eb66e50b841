/*
 * Supplies the parameterless hash code for EPSettings by handing off to its structural hash
 * overload that takes a comparer.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

public static partial class Settings
{
    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IStructuralEquatable, IComparable<EPSettings<Key>>, IComparable, IStructuralComparable
    {
        public sealed override int GetHashCode()
        {
            // F#'s generic equality comparer decides how each component is hashed.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
    }
}

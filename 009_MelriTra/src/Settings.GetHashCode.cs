/*
 * Supplies the parameterless hash code for the generic settings record by forwarding to its
 * structural, comparer-taking overload.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

public static partial class Settings
{
    [Serializable]
    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IStructuralEquatable, IComparable<EPSettings<Key>>, IComparable, IStructuralComparable
    {
        public override int GetHashCode()
        {
            // The IEqualityComparer overload is the one IStructuralEquatable declares; this call
            // supplies F#'s default generic equality comparer to it.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
    }
}

/*
 * Implements the non-generic IComparable comparison for EPSettings by casting the argument and
 * delegating to the strongly typed CompareTo overload.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

public static partial class Settings
{
    public sealed partial class EPSettings<Key> : IEquatable<Settings.EPSettings<Key>>, IStructuralEquatable, IComparable<Settings.EPSettings<Key>>, IComparable, IStructuralComparable
    {
        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for an object of any other type, while a null
            // obj passes through as null.
            return CompareTo((Settings.EPSettings<Key>)obj);
        }
    }
}

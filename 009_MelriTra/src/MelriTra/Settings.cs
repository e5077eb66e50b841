/*
 * Gives the parameter type a non-generic comparison that casts its argument and hands it to the
 * typed CompareTo overload.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using Microsoft.FSharp.Core;

using static System.FormattableString;


namespace MelriTra
{
    public static partial class Settings
    {
        public sealed partial class CreateDefaultSettingsParams<Key> : IEquatable<CreateDefaultSettingsParams<Key>>, IStructuralEquatable, IComparable<CreateDefaultSettingsParams<Key>>, IComparable, IStructuralComparable
        {
            public int CompareTo(object obj)
            {
                // A non-null argument of any other type makes this cast throw
                // InvalidCastException; a null argument reaches the typed overload as null.
                return CompareTo((CreateDefaultSettingsParams<Key>)obj);
            }
        }
    }
}

// Stand-in for the hidden lookup `Module` that Properties/Resources.Designer.cs, frmQr.cs and
// ProcessAddCollage.cs read their resources, strings, numbers and code through. Its table is not in
// this repository, so this stand-in holds none of its values: every lookup throws
// HiddenLookupException, and what rests on it stops there.
using System;

namespace Free_Snipping_Tool
{
    internal static class Module
    {
        public static readonly Func<int, Delegate> Invoke = index => throw new HiddenLookupException(index);
        public static readonly Func<int, string> String = index => throw new HiddenLookupException(index);
        public static readonly Func<int, int> Int = index => throw new HiddenLookupException(index);
        public static readonly Func<int, bool> Bool = index => throw new HiddenLookupException(index);
    }

    public class HiddenLookupException : NotSupportedException
    {
        public HiddenLookupException(int index)
            : base("Entry " + index + " of the hidden lookup table is not in this build.")
        {
        }
    }
}

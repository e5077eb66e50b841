/*
 * Holds one process-wide random generator and a mutable counter, both hidden from the debugger's
 * variable views.
 */
using System;
using System.Diagnostics;

namespace App.Settings
{
    internal static class SharedRandomState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Random Generator = new Random();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static int Counter = 0;
    }
}

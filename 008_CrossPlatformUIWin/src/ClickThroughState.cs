/*
 * Shared mutable static state: two reference cells that start as None, one for an optional
 * function from (nint, int, int) to int and one for an optional extended style, plus a cached
 * integer.
 */
using Microsoft.FSharp.Core;
using System;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;  

namespace CrossPlatformUIWin;
internal static class ClickThroughState
{
    internal static readonly FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> SetWindowLongFunction = new FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>>(null);
    internal static readonly FSharpRef<FSharpOption<int>> ExtendedStyle = new FSharpRef<FSharpOption<int>>(null);
    internal static int CachedValue;
}

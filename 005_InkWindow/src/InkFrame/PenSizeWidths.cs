/*
 * Keeps, in one static field, the F# function that maps a PenSize to a double width, taken from
 * PenSizeConversion.PenSizeToWidth.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Data.Common;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Device;
using Device.Pen;
using Ink;
using InkWindow;
using InkWindow.TextSurface;
using ViewModel;
using Utils;
using System.Reactive.Disposables;
using CrossPlatformUI;

namespace InkFrame
{
    internal static class PenSizeWidths
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal static readonly FSharpFunc<PenSize, double> penSizeToWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal static int initializationState;

        /// <summary>
        /// Runs once, before any static member is first used, so readers of penSizeToWidth find it
        /// already set.
        /// </summary>
        static PenSizeWidths()
        {
            // Stored as an FSharpFunc value so it can be passed wherever an F# function is
            // expected.
            penSizeToWidth = InkWindow.TextSurface.PenSizeConversion.PenSizeToWidth;
        }
    }
}

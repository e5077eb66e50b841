/*
 * Converts a fading ink mode into an optional pair of time spans. It also derives a second pair,
 * one twentieth as long, for the highlighted cursor; modes other than the four listed yield None.
 */
using System;
using Microsoft.FSharp.Core;
using static ViewModel;

namespace InkWindow
{
    public static class Utils
    {
        public static FSharpOption<Tuple<TimeSpan, TimeSpan>> fadingInkModeToTimeSpans(FadingInkMode _arg1)
        {
            if (_arg1.IsShort)
            {
                // Item1 is the larger span of the pair in every mode, e.g. Short gives 1 s and 0.8
                // s.
                return FSharpOption<Tuple<TimeSpan, TimeSpan>>.Some(new Tuple<TimeSpan, TimeSpan>(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(0.8)));
            }
            else if (_arg1.IsMedium)
            {
                return FSharpOption<Tuple<TimeSpan, TimeSpan>>.Some(new Tuple<TimeSpan, TimeSpan>(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1)));
            }
            else if (_arg1.IsLong)
            {
                return FSharpOption<Tuple<TimeSpan, TimeSpan>>.Some(new Tuple<TimeSpan, TimeSpan>(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(1.5)));
            }
            else if (_arg1.IsVeryLong)
            {
                return FSharpOption<Tuple<TimeSpan, TimeSpan>>.Some(new Tuple<TimeSpan, TimeSpan>(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(2)));
            }

            // F# None is represented as null in C#, which is how the check in the method below
            // detects it.
            return null;
        }

        public static FSharpOption<Tuple<TimeSpan, TimeSpan>> fadingInkModeToHighlightedCursorTimeSpans(FadingInkMode mode)
        {
            var timeSpansOption = fadingInkModeToTimeSpans(mode);
            if (timeSpansOption == null)
            {
                return null;
            }
            var timeSpans = timeSpansOption.Value;
            var fastestTime = timeSpans.Item1;
            var slowestTime = timeSpans.Item2;
            // Each span is divided by 20: Medium's 2 s and 1 s become 100 ms and 50 ms.
            return FSharpOption<Tuple<TimeSpan, TimeSpan>>.Some(new Tuple<TimeSpan, TimeSpan>(TimeSpan.FromMilliseconds(fastestTime.TotalMilliseconds / 20), TimeSpan.FromMilliseconds(slowestTime.TotalMilliseconds / 20)));
        }
    }
}

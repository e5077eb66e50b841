/*
 * Drives two tooltip overlays by pushing computed widths, margins, text and animation lists into
 * the observable properties of named containers and text blocks. The shift tooltip lays out three
 * text blocks in a row (pre-shift, shift, post-shift), puts a border behind the middle one and
 * centres the whole row in the window; its text comes from one localized string split on '*'. The
 * no-toolbar tooltip shows the current brush mode and an escape hint, is sized to the wider of the
 * two, and slides in from the right. Show and fade calls share a Guid token held in an FSharpRef:
 * each call writes a fresh token, and its delayed task acts only if the token is still its own, so
 * repeated calls push the fade-out back. A shared bool ref records whether the fade-in already
 * ran, so a repeat call does not restart it.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;
using EpicPenCommonUtils;
using static UIStrings;
using static ViewModel;

namespace InkWindow
{
    public static partial class ToolTipSurface
    {
        //// Helpers --------------------------------------------------------

        private static Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> animation<Key, NativeBitmapImage>(
            Container<Key, NativeBitmapImage> container,
            AnimationType animationType,
            FSharpOption<double> from,
            double to,
            TimeSpan duration,
            AnimationEase ease) =>
            new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(
                container, animationType, from, to, null, duration, ease, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null));

        /// <summary>
        /// Gives the lowercase text used in the trace line of showShapeTooltip.
        /// </summary>
        private static string formatBool(bool value) => value ? "true" : "false";

        //// Public API -----------------------------------------------------

        public static TextBlock getTextBlock<Key, NativeBitmapImage>(
            Func<string, Content<Key, NativeBitmapImage>> getContent,
            string name)
        {
            // Looks the name up once and unwraps the TextBlock carried in Item2 of the TextBlock
            // case.
            if (getContent(name) is Content<Key, NativeBitmapImage>.TextBlock textBlockContent)
                return textBlockContent.Item2;
            // Any other content case under this name is treated as a match failure rather than
            // returning null.
            throw new MatchFailureException("ToolTipSurface.fs", 34, 18);
        }

        /// <summary>
        /// The tuple carries the window height, then the window width, then (width, _) pairs for
        /// the post-shift text, the shift text and the pre-shift text in that order; only the first
        /// item of each pair is read. Example with pre-shift 100, shift 40, post-shift 120: border
        /// left 16+100+8 = 124, border width 8+40+8 = 56, shift text left 132, post-shift left 180,
        /// total width 180+120+16 = 316. Both window sizes and the container height must be Some,
        /// because .Value is read on each.
        /// </summary>
        public static void updateShiftTextTooltip<Key, NativeBitmapImage>(
            Func<string, Container<Key, NativeBitmapImage>> toolTipGetContainer,
            Container<Key, NativeBitmapImage> toolTipContainer,
            Tuple<FSharpOption<double>, Tuple<FSharpOption<double>, Tuple<Tuple<double, double>, Tuple<Tuple<double, double>, Tuple<double, double>>>>> tupledArg)
        {
            FSharpOption<double> windowHeight = tupledArg.Item1;
            Tuple<FSharpOption<double>, Tuple<Tuple<double, double>, Tuple<Tuple<double, double>, Tuple<double, double>>>> tuple1 = tupledArg.Item2;
            var origin = 16.0;
            var padding = 8.0;
            var textBlockWidth = tuple1.Item2.Item2.Item1.Item1;
            var borderWidth = tuple1.Item2.Item2.Item2.Item1;
            var postShiftTextBlockWidth = tuple1.Item2.Item1.Item1;
            var windowWidth = tuple1.Item1;
            var shiftBorderLeft = origin + borderWidth + padding;
            // Reads the current margin so that only the left edge changes and top, right and
            // bottom stay as they were.
            var shiftBorderMargin = toolTipGetContainer("shiftBorder").margin.Value;
            toolTipGetContainer("shiftBorder").margin.OnNext(new Tuple<double, double, double, double>(shiftBorderLeft, shiftBorderMargin.Item2, shiftBorderMargin.Item3, shiftBorderMargin.Item4));
            var shiftBorderWidth = padding + textBlockWidth + padding;
            toolTipGetContainer("shiftBorder").width.OnNext(FSharpOption<double>.Some(shiftBorderWidth));
            var shiftTextMargin = toolTipGetContainer("shiftTextBlock").margin.Value;
            // The shift text sits one padding inside the border's left edge, 132 in the example
            // above.
            toolTipGetContainer("shiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(16.0 + borderWidth + 8.0 + 8.0, shiftTextMargin.Item2, shiftTextMargin.Item3, shiftTextMargin.Item4));
            // Post-shift text starts right where the border ends, so the three blocks touch.
            var postShiftLeft = shiftBorderLeft + shiftBorderWidth;
            var postShiftMargin = toolTipGetContainer("postShiftTextBlock").margin.Value;
            // Top is forced to 0 for each of the three text blocks so they share one baseline row.
            toolTipGetContainer("postShiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(postShiftLeft, 0.0, postShiftMargin.Item3, postShiftMargin.Item4));
            var preShiftMargin = toolTipGetContainer("preShiftTextBlock").margin.Value;
            toolTipGetContainer("preShiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(preShiftMargin.Item1, 0.0, preShiftMargin.Item3, preShiftMargin.Item4));
            var shiftTextMargin2 = toolTipGetContainer("shiftTextBlock").margin.Value;
            toolTipGetContainer("shiftTextBlock").margin.OnNext(new Tuple<double, double, double, double>(shiftTextMargin2.Item1, 0.0, shiftTextMargin2.Item3, shiftTextMargin2.Item4));
            toolTipGetContainer("preShiftTextBlock").width.OnNext(FSharpOption<double>.Some(borderWidth));
            toolTipGetContainer("preShiftTextBlock");
            toolTipGetContainer("shiftTextBlock").width.OnNext(FSharpOption<double>.Some(textBlockWidth));
            toolTipGetContainer("postShiftTextBlock").width.OnNext(FSharpOption<double>.Some(postShiftTextBlockWidth));
            // The trailing 16 mirrors the 16 origin on the left, giving equal outer margins.
            var totalWidth = postShiftLeft + postShiftTextBlockWidth + 16.0;
            // Centres the tooltip horizontally and vertically; the vertical part uses the
            // container's current height, so that height must already be set.
            toolTipContainer.margin.OnNext(new Tuple<double, double, double, double>((windowWidth.Value - totalWidth) / 2.0, (windowHeight.Value - toolTipContainer.height.Value.Value) / 2.0, 0.0, 0.0));
            toolTipContainer.width.OnNext(FSharpOption<double>.Some(totalWidth));
            // Border and inner grid follow the container width so the background covers the whole
            // row.
            toolTipGetContainer("toolTipBorder").width.OnNext(FSharpOption<double>.Some(totalWidth));
            toolTipGetContainer("toolTipInnerGrid").width.OnNext(FSharpOption<double>.Some(totalWidth));
        }

        /// <summary>
        /// Only the four shape modes have a hold-shift string; any other mode returns early and
        /// leaves the three text blocks as they were.
        /// </summary>
        public static void setShiftTextTooltipText<Key>(
            Window<Key> window,
            Func<string, TextBlock> toolTipGetTextBlock,
            Tuple<BrushMode, Func<FSharpList<Tuple<Lang, string>>, string>> tupledArg)
        {
            BrushMode brushMode = tupledArg.Item1;
            Func<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item2;
            // Trace line with an ISO 8601 round-trip timestamp, the brush mode and the window
            // title.
            EpicPenCommonUtils.Utils.trace(string.Format("{0} tooltip.setstring {1} {2}", DateTime.UtcNow.ToString("o"), brushMode.ToString(), window.title.Value));
            FSharpOption<FSharpList<Tuple<Lang, string>>> strList;
            if (brushMode.IsLine)
                strList = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftline);
            else if (brushMode.IsEllipse)
                strList = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftellipse);
            else if (brushMode.IsRectangle)
                strList = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftrectangle);
            else if (brushMode.IsArrow)
                strList = FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.shapesurface_holdshiftarrow);
            else
                strList = FSharpOption<FSharpList<Tuple<Lang, string>>>.None;
            // An F# None option is null in .NET, so this is the no-string case.
            if (strList == null)
                return;
            // The localized string must contain at least two '*' separators; with fewer, indexing
            // the array throws, and any parts after the third are ignored. For example "Hold
            // *Shift* to snap" gives "Hold ", "Shift" and " to snap", and the middle part goes to
            // the block drawn over the border.
            var strArray = getStr(strList.Value).Split(new[] { '*' });
            var tuple1 = new Tuple<string, string, string>(strArray[0], strArray[1], strArray[2]);
            var textBlock = tuple1.Item2;
            var textBlock1 = tuple1.Item1;
            var textBlock2 = tuple1.Item3;
            toolTipGetTextBlock("preShiftTextBlock").text.OnNext(textBlock1);
            toolTipGetTextBlock("shiftTextBlock").text.OnNext(textBlock);
            toolTipGetTextBlock("postShiftTextBlock").text.OnNext(textBlock2);
        }

        /// <summary>
        /// Maps eight brush modes to their tooltip strings and returns None for any other mode;
        /// callers use that None both to blank the text and to hide the tooltip.
        /// </summary>
        public static FSharpOption<FSharpList<Tuple<Lang, string>>> brushModeToStrList(BrushMode brushMode)
        {
            if (brushMode.IsLine)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_line);
            if (brushMode.IsEllipse)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_ellipse);
            if (brushMode.IsRectangle)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_rectangle);
            if (brushMode.IsArrow)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_arrow);
            if (brushMode.IsPencil)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_pen);
            if (brushMode.IsEraser)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_eraser);
            if (brushMode.IsHighlighter)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_highlighter);
            if (brushMode.IsText)
                return FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(Strings.tooltips_text);
            return FSharpOption<FSharpList<Tuple<Lang, string>>>.None;
        }

        public static void setBrushModeText(
            Func<string, TextBlock> noToolbarToolTipGetTextBlock,
            Tuple<BrushMode, Func<FSharpList<Tuple<Lang, string>>, string>> tupledArg)
        {
            BrushMode brushMode = tupledArg.Item1;
            Func<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item2;
            var strList = brushModeToStrList(brushMode);
            // A mode without a string clears the text instead of leaving the previous mode's text.
            var text = strList == null ? "" : getStr(strList.Value);
            noToolbarToolTipGetTextBlock("brushModeTextBlock").text.OnNext(text);
        }

        /// <summary>
        /// The tuple is (isActive, (brushMode, (_, fullBoardView))); the middle bool is not read.
        /// Test mode forces the tooltip visible. Otherwise it shows only while active, outside
        /// full-board view, and for a mode with a tooltip string.
        /// </summary>
        public static void initializeNoToolbarToolTip<Key, NativeBitmapImage>(
            ToolsViewModel toolsViewModel,
            Container<Key, NativeBitmapImage> noToolbarToolTipContainer,
            Tuple<bool, Tuple<BrushMode, Tuple<bool, bool>>> tupledArg)
        {
            var isActive = tupledArg.Item1;
            var tuple1 = tupledArg.Item2;
            var fullBoardView = tuple1.Item2.Item2;
            var brushMode = tuple1.Item1;
            bool testMode = toolsViewModel.testMode;
            if (testMode)
            {
                noToolbarToolTipContainer.visible.OnNext(true);
            }
            else
            {
                noToolbarToolTipContainer.visible.OnNext(isActive && !fullBoardView && brushModeToStrList(brushMode) != null);
            }
        }

        public static void updateNoToolbarToolTipPositionWhenResize<Key, NativeBitmapImage>(
            Container<Key, NativeBitmapImage> noToolbarToolTipContainer,
            FSharpOption<double> height)
        {
            // Keeps the bottom edge 64 above the window bottom: a height of 800 with a 40-high
            // tooltip gives a top of 696. The left margin is 0 here because the horizontal
            // position comes from the slide-in animation.
            var top = height.Value - noToolbarToolTipContainer.height.Value.Value - 64.0;
            noToolbarToolTipContainer.margin.OnNext(new Tuple<double, double, double, double>(0.0, top, 0.0, 0.0));
        }

        public static void updateNoToolbarToolTipSize<Key, NativeBitmapImage>(
            Func<string, Container<Key, NativeBitmapImage>> noToolbarToolTipGetContainer,
            Container<Key, NativeBitmapImage> noToolbarToolTipContainer,
            Tuple<double, Tuple<double, Tuple<Tuple<double, double>, Tuple<double, double>>>> tupledArg)
        {
            // tupledArg.Item1 and sizes.Item1 are not read; only the first items of the two size
            // pairs are used.
            var sizes = tupledArg.Item2;
            var brushModeTextWidth = sizes.Item2.Item1.Item1;
            var pressEscTextWidth = sizes.Item2.Item2.Item1;
            // Brush text gets 16 padding per side and the escape hint 28. A 200-wide brush text
            // gives 232 and a 150-wide hint gives 206, so the width is 232.
            var width = Math.Max(16.0 + brushModeTextWidth + 16.0, 28.0 + pressEscTextWidth + 28.0);
            noToolbarToolTipContainer.width.OnNext(FSharpOption<double>.Some(width));
            // The inner grid is twice as wide, while the inner border and the brush text are
            // narrowed by the 2×16 padding.
            noToolbarToolTipGetContainer("toolTipInnerGrid").width.OnNext(FSharpOption<double>.Some(width * 2.0));
            noToolbarToolTipGetContainer("toolTipInnerBorder").width.OnNext(FSharpOption<double>.Some(width - 32.0));
            noToolbarToolTipGetContainer("brushModeTextBlock").width.OnNext(FSharpOption<double>.Some(width - 32.0));
            noToolbarToolTipGetContainer("pressEscTextBlock").width.OnNext(FSharpOption<double>.Some(width));
        }

        public static void showNoToolbarToolTip<Key, NativeBitmapImage>(
            Window<Key> window,
            Container<Key, NativeBitmapImage> windowContainer,
            Container<Key, NativeBitmapImage> noToolbarToolTipContainer,
            FSharpRef<Guid> animStartToken,
            FSharpRef<bool> toolTipVisible)
        {
            EpicPenCommonUtils.Utils.trace(string.Format("Begin animation noToolbarToolTip {0}", DateTime.UtcNow.ToString("o")));
            // A fresh token marks this call as the latest, so any pending fade-out from an earlier
            // call is cancelled.
            animStartToken.Value = Guid.NewGuid();
            var currentStartToken = animStartToken.Value;
            // The slide-in runs only when the tooltip is hidden. A call while it is visible just
            // renews the token and so extends the display time.
            if (!toolTipVisible.Value)
            {
                toolTipVisible.Value = true;
                // Target left keeps a 64 gap to the window's right edge. The tooltip slides in
                // from 400 further right over 0.2 s with exponential ease 7, while opacity jumps
                // to 1 at once because that animation has zero duration.
                var targetLeft = windowContainer.width.Value.Value - 64.0 - noToolbarToolTipContainer.width.Value.Value;
                noToolbarToolTipContainer.animate.OnNext(ListModule.OfArray(new[]
                {
                    animation(noToolbarToolTipContainer, AnimationType.Left, FSharpOption<double>.Some(targetLeft + 400.0), targetLeft, TimeSpan.FromSeconds(0.2), AnimationEase.NewExpodential(7.0)),
                    animation(noToolbarToolTipContainer, AnimationType.Opacity, FSharpOption<double>.None, 1.0, TimeSpan.FromSeconds(0.0), AnimationEase.Linear)
                }));
            }
            // After 3 s the check runs on the window dispatcher, and only the call whose token is
            // still current fades the tooltip out over 0.5 s. It then clears the visible flag so
            // the next call slides in again.
            Task.Run(async () =>
            {
                await Task.Delay(3000);
                window.dispatch.OnNext(FuncConvert.FromAction(() =>
                {
                    if (currentStartToken.Equals(animStartToken.Value))
                    {
                        noToolbarToolTipContainer.animate.OnNext(ListModule.OfArray(new[]
                        {
                            animation(noToolbarToolTipContainer, AnimationType.Opacity, FSharpOption<double>.Some(1.0), 0.0, TimeSpan.FromSeconds(0.5), AnimationEase.Linear)
                        }));
                        toolTipVisible.Value = false;
                    }
                }));
            });
        }

        /// <summary>
        /// Fills the escape hint with its localized string.
        /// </summary>
        public static void setPressEscText(
            Func<string, TextBlock> noToolbarToolTipGetTextBlock,
            Func<FSharpList<Tuple<Lang, string>>, string> getStr)
        {
            noToolbarToolTipGetTextBlock("pressEscTextBlock").text.OnNext(getStr(Strings.pressesctoexit));
        }

        /// <summary>
        /// Uses the same token scheme as showNoToolbarToolTip with a 7.5 s hold. It fades in over
        /// 0.5 s only when no fade cycle is in progress, so rapid calls keep the tooltip shown
        /// without flicker.
        /// </summary>
        public static void fadeInAndOut<Key, NativeBitmapImage>(
            Window<Key> window,
            Container<Key, NativeBitmapImage> toolTipContainer,
            FSharpRef<Guid> fadeOutAnimToken,
            FSharpRef<bool> fadeInOutAnimInProgress)
        {
            var currentToken = Guid.NewGuid();
            fadeOutAnimToken.Value = currentToken;
            if (!fadeInOutAnimInProgress.Value)
            {
                fadeInOutAnimInProgress.Value = true;
                toolTipContainer.animate.OnNext(ListModule.OfArray(new[]
                {
                    animation(toolTipContainer, AnimationType.Opacity, FSharpOption<double>.Some(0.0), 1.0, TimeSpan.FromSeconds(0.5), AnimationEase.Linear)
                }));
            }
            Task.Run(async () =>
            {
                await Task.Delay(7500);
                // A newer call replaces the token, so a stale timer skips both the fade-out and
                // the flag reset.
                if (currentToken.Equals(fadeOutAnimToken.Value))
                {
                    window.dispatch.OnNext(FuncConvert.FromAction(() =>
                    {
                        toolTipContainer.animate.OnNext(ListModule.OfArray(new[]
                        {
                            animation(toolTipContainer, AnimationType.Opacity, FSharpOption<double>.Some(1.0), 0.0, TimeSpan.FromSeconds(0.5), AnimationEase.Linear)
                        }));
                    }));
                    fadeInOutAnimInProgress.Value = false;
                }
            });
        }

        /// <summary>
        /// Hands the action to the window's dispatch stream instead of running it on the caller's
        /// stack.
        /// </summary>
        public static void runDelayed<Key>(Window<Key> window, Action func)
        {
            window.dispatch.OnNext(FuncConvert.FromAction(func));
        }

        /// <summary>
        /// Each shape tooltip is shown once per shape, using its "was shown" subject, unless test
        /// mode forces it every time. Other brush modes only reach the trace. isActive is used only
        /// in that trace.
        /// </summary>
        public static void showShapeTooltip<Key>(
            Window<Key> window,
            ToolsViewModel toolsViewModel,
            BehaviorSubject<bool> rectangleToolWasShown,
            BehaviorSubject<bool> lineToolWasShown,
            BehaviorSubject<bool> ellipseToolWasShown,
            BehaviorSubject<bool> arrowToolWasShown,
            Action fadeInAndOut,
            Action<Action> runDelayed,
            Tuple<bool, BrushMode> tupledArg)
        {
            bool isActive = tupledArg.Item1;
            BrushMode brush = tupledArg.Item2;
            bool testMode = toolsViewModel.testMode;
            if (brush.IsLine)
            {
                if (!lineToolWasShown.Value || testMode)
                {
                    fadeInAndOut();
                    // The shown flag is set through runDelayed, after fadeInAndOut has been
                    // triggered, rather than inline.
                    runDelayed(() => lineToolWasShown.OnNext(true));
                }
            }
            else if (brush.IsEllipse)
            {
                if (!ellipseToolWasShown.Value || testMode)
                {
                    fadeInAndOut();
                    runDelayed(() => ellipseToolWasShown.OnNext(true));
                }
            }
            else if (brush.IsRectangle)
            {
                if (!rectangleToolWasShown.Value || testMode)
                {
                    fadeInAndOut();
                    runDelayed(() => rectangleToolWasShown.OnNext(true));
                }
            }
            else if (brush.IsArrow)
            {
                if (!arrowToolWasShown.Value || testMode)
                {
                    fadeInAndOut();
                    runDelayed(() => arrowToolWasShown.OnNext(true));
                }
            }
            // Traced on every call, including calls where no tooltip was shown.
            EpicPenCommonUtils.Utils.trace(string.Format("{0} fadeInAndOut() {1} {2} {3}", DateTime.UtcNow.ToString("o"), brush.ToString(), formatBool(isActive), window.title.Value));
        }
    }
}

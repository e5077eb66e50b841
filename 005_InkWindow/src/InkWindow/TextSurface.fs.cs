/*
 * Builds the text layer of the ink window from three stacked canvases: a fading canvas for text
 * that fades out, a commit canvas for placed text, and a preview canvas that holds the live,
 * editable text box with its caret, cursor marker and drag circle. Nearly all behaviour is wired
 * in createTextSurface, which subscribes small function objects to reactive subjects for brush
 * mode, pen size and colour, window focus and mouse events, handing each subscription to
 * addToDispList. A click in text mode commits any pending text through commitText and then moves
 * the live grid to the click, and losing window focus also commits. Committed text is kept twice,
 * as canvas children and in the shared textItems list of (TextItem, Content) pairs. Every commit,
 * erase or initial load pushes that list's TextItems through addNewUndoState, and RestoreUndoState
 * rebuilds both copies from an undo snapshot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace InkWindow
{
    using static CrossPlatformUI;
    using unit = Microsoft.FSharp.Core.Unit;
    using PenSize = ViewModel.PenSize;
    using BrushMode = ViewModel.BrushMode;
    using FadingInkMode = ViewModel.FadingInkMode;
    using ToolsViewModel = ViewModel.ToolsViewModel;
    using TextItem = MelriTra.InkWindow.TextItem;

    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class TextSurface
    {
        /// <summary>
        /// Exposes the shared SizeToNumFunc instance. It is the single mapping from a PenSize to
        /// the scale factor that font sizes, caret and cursor rectangles, the drag circle and the
        /// click offset all multiply by; see SizeToNumFunc for the formula and its five values.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpFunc<PenSize, double> sizeToNum
        {
            get
            {
                return SizeToNumFunc.Instance;
            }
        }

        /// <summary>
        /// A container for a text box, placed by its margin from the top-left corner.
        /// </summary>
        internal static Container<Keys, NativeBitmapImage> createNewContainerTB<Keys, NativeBitmapImage>()
        {
            Container<Keys, NativeBitmapImage> container = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            container.verticalAlignment.OnNext(VerticalAlignment.Top);
            return container;
        }

        /// <summary>
        /// Shows or hides the text caret.
        /// </summary>
        internal static void setTextCaratVisible<Keys, NativeBitmapImage>(Container<Keys, NativeBitmapImage> carat, bool showCarat)
        {
            carat.visible.OnNext(showCarat);
        }

        /// <summary>
        /// Maps the PenSize case tag to an index from 0 to 4. Tags 1 through 4 give their own
        /// number and any other tag gives 0. The index is returned as a double because
        /// SizeToNumFunc feeds it straight into an exponent.
        /// </summary>
        internal static double penSizeToIndex([In] PenSize _arg1)
        {
            double result;
            switch (_arg1.Tag)
            {
                case 1:
                    result = (double)1;
                    break;
                case 2:
                    result = (double)2;
                    break;
                case 3:
                    result = (double)3;
                    break;
                case 4:
                    result = (double)4;
                    break;
                // Any tag outside 1..4 ends up here, so index 0, the smallest scale, is the
                // fallback.
                default:
                    result = (double)0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Computes a (left, top, 0, 0) margin tuple from a pen size. Left is 1 minus the size
        /// factor and top is -9 minus a per-tag offset. With tag 2 (factor about 1.553) the result
        /// is about (-0.553, -14, 0, 0). With a tag outside 1..4 (factor about 0.407) it is about
        /// (0.593, -3, 0, 0).
        /// </summary>
        public static Tuple<double, double, double, double> penSpenSizeToMargin([In] PenSize penSize)
        {
            // The expression -5/5 × n - 1 + 2 reduces to 1 - n, so larger pen sizes push the
            // margin further left.
            double left = -5.0 / 5.0 * TextSurface.sizeToNum.@Invoke(penSize) - 1.0 + 2.0;
            // -45/5 × 1 evaluates to the constant -9.
            double topBase = -45.0 / 5.0 * 1.0;
            // The offsets per tag are: tag 1 gives -3, tag 2 gives 5, tag 3 gives 20, tag 4 gives
            // 46, and any other tag gives -6. They are subtracted from -9, so larger tags move the
            // result higher.
            int tag = penSize.Tag;
            double sizeOffset;
            if (tag != 1)
            {
                if (tag != 2)
                {
                    if (tag != 3)
                    {
                        if (tag != 4)
                        {
                            sizeOffset = -6.0;
                        }
                        else
                        {
                            sizeOffset = 46.0;
                        }
                    }
                    else
                    {
                        sizeOffset = 20.0;
                    }
                }
                else
                {
                    sizeOffset = 5.0;
                }
            }
            else
            {
                sizeOffset = -3.0;
            }
            // Example: tag 4 gives -9 - 46 = -55, and tag 1 gives -9 - (-3) = -6.
            double top = topBase - sizeOffset;
            double right = (double)0;
            double bottom = (double)0;
            return new Tuple<double, double, double, double>(left, top, right, bottom);
        }

        /// <summary>
        /// Turns a stored TextItem into displayable TextBox content, with its container placed at
        /// the item's position. Initial items and undo restores use it. The font size is the size
        /// factor times 30, the same rule ApplyPenSize uses for the live box, so a restored item is
        /// drawn at the size it had when it was typed.
        /// </summary>
        public static Content<Keys, NativeBitmapImage> textItemToUIElement<Keys, NativeBitmapImage>([In] TextItem textItem)
        {
            TextBox textBox = CrossPlatformUI.createNewTextBox();
            ((SubjectBase<VerticalTextAlignment>)textBox.verticalAlignment).OnNext(VerticalTextAlignment.Top);
            // Uses the top-left aligned container, so the item's Position is copied straight into
            // the first two margin values below.
            Container<Keys, NativeBitmapImage> container = TextSurface.createNewContainerTB<Keys, NativeBitmapImage>();
            ((SubjectBase<bool>)textBox.caratVisible).OnNext(false);
            ((SubjectBase<Color>)textBox.color).OnNext(textItem.Color);
            ((SubjectBase<Tuple<double, double, double, double>>)container.margin).OnNext(new Tuple<double, double, double, double>(textItem.Position.X, textItem.Position.Y, (double)0, (double)0));
            ((SubjectBase<double>)textBox.fontSize).OnNext(TextSurface.sizeToNum.@Invoke(textItem.Size) * 30.0);
            ((SubjectBase<FontWeight>)textBox.fontWeight).OnNext(FontWeight.SemiBold);
            ((SubjectBase<string>)textBox.fontFamily).OnNext("Segoe UI");
            ((SubjectBase<string>)textBox.text).OnNext(textItem.Text);
            // Keeps the container sized to the measured text. Whenever fontSize or expectedSize
            // changes, the container becomes (width + 0.2 × fontSize) by (height + 0.2 ×
            // fontSize). This matches the padding commitText used when the item was first
            // committed.
            TextSurface.FitContainerToText<Keys, NativeBitmapImage> fitToText = new TextSurface.FitContainerToText<Keys, NativeBitmapImage>(container);
            // combineLatest emits only after both fontSize and expectedSize have produced a value,
            // and then again on each change of either one.
            IDisposable disposable = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, Tuple<double, double>>>(fitToText, FSharp.Control.Reactive.ObservableModule.combineLatest<double, Tuple<double, double>>(textBox.fontSize, textBox.expectedSize));
            // The returned union case pairs the container with its text box. EraseAtPoint later
            // finds and removes this Content value by equality.
            return Content<Keys, NativeBitmapImage>.NewTextBox(container, textBox);
        }

        /// <summary>
        /// Creates a plain rectangle container that follows the current pen size and colour. It
        /// serves both as the caret and as the cursor marker. Hit testing is turned off on it, and
        /// the trailing unit argument is not read; callers pass null.
        /// </summary>
        internal static Container<Keys, NativeBitmapImage> createTextRect<Keys, NativeBitmapImage>(BehaviorSubject<ViewModel.Color> penColor, FSharpFunc<IDisposable, Microsoft.FSharp.Core.Unit> addToDispList, BehaviorSubject<PenSize> penSize, Microsoft.FSharp.Core.Unit unitVar0)
        {
            Container<Keys, NativeBitmapImage> container = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            ((SubjectBase<bool>)container.hitTestVisible).OnNext(false);
            Container<Keys, NativeBitmapImage> rect = container;
            // Both subscriptions go through addToDispList, so the rectangle keeps tracking pen
            // size and colour until that list is disposed. The size stream sets width and height
            // through SizeRectToPen, and the colour stream sets the background through ColorRect.
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe<PenSize>(new SizeRectToPen<Keys, NativeBitmapImage>(rect), penSize));
            addToDispList.Invoke(EpicPenCommonUtils.Utils.robustSubscribe<ViewModel.Color>(new ColorRect<Keys, NativeBitmapImage>(rect), penColor));
            return rect;
        }

        /// <summary>
        /// Plays one step of a blink cycle on the caret. Each entry of animData is (seconds,
        /// fromOpacity, toOpacity). The head entry is sent as a single opacity animation, and its
        /// completion callback, ContinueCaratAnimation, plays the tail next. anims keeps the full
        /// cycle so the loop can restart when the tail runs out.
        /// </summary>
        internal static void animateCarat<Keys, NativeBitmapImage>([In] Container<Keys, NativeBitmapImage> carat, [In] FSharpList<Tuple<double, double, double>> anims, [In] FSharpList<Tuple<double, double, double>> animData)
        {
            // This is a non-empty test, because TailOrNull is null only for the empty list. An
            // empty animData falls through to the MatchFailureException, so the cycle passed in as
            // anims must never be empty: ContinueCaratAnimation restarts from it.
            if (animData.TailOrNull != null)
            {
                FSharpList<Tuple<double, double, double>> current = animData;
                double toOpacity = current.HeadOrDefault.Item3;
                FSharpList<Tuple<double, double, double>> tail = current.TailOrNull;
                double fromOpacity = current.HeadOrDefault.Item2;
                // Example: a head of (0.5, 1.0, 0.0) fades the caret from opaque to transparent
                // over half a second. It uses exponential easing of strength 7 and no start delay,
                // and on completion it calls ContinueCaratAnimation with the remaining entries.
                double seconds = current.HeadOrDefault.Item1;
                ((SubjectBase<FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>>)carat.animate).OnNext(FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>.Cons(new Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>(carat, AnimationType.Opacity, FSharpOption<double>.Some(fromOpacity), toOpacity, (FSharpOption<TimeSpan>)null, TimeSpan.FromSeconds(seconds), AnimationEase.NewExpodential(7.0), new Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>(FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>.Some(new ContinueCaratAnimation<Keys, NativeBitmapImage>(carat, anims, tail)))), FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>.Empty));
                return;
            }
            // Reached only when animData is the empty list.
            throw new MatchFailureException("D:\\a\\1\\s\\EpicPenInkWindow\\TextSurface.fs", 188, 26);
        }

        /// <summary>
        /// Turns the live text box into a fixed, non-editable text item. It copies the text, font
        /// and colour into a new TextBox and places it where the live box sits on screen. It then
        /// adds the item to the commit or the fading canvas, records it in textItems and pushes a
        /// new undo state. Last, it clears the live box's text, which through their subscriptions
        /// also hides the drag circle and updates the shadow text and textBoxTag.
        /// </summary>
        internal static void commitText<Keys, NativeBitmapImage>(BehaviorSubject<ViewModel.Color> penColor, FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger, BehaviorSubject<FadingInkMode> fadingInkMode, FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState, FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems, BehaviorSubject<PenSize> penSize, BehaviorSubject<double> liveTextGridVerticalOffset, TextBox textBox, BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren, Container<Keys, NativeBitmapImage> liveTextGrid, Microsoft.FSharp.Core.Unit unitVar)
        {
            // Telemetry is logged first, with an empty property map, on every commit, including
            // commits triggered by loss of focus.
            logger.@Invoke(new Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>(EpicPenCommonUtils.TelemetryEventType.Trace, "textAdded", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty)));
            TextBox tb = CrossPlatformUI.createNewTextBox();
            ((SubjectBase<VerticalTextAlignment>)tb.verticalAlignment).OnNext(VerticalTextAlignment.Top);
            Container<Keys, NativeBitmapImage> container = TextSurface.createNewContainerTB<Keys, NativeBitmapImage>();
            ((SubjectBase<Color>)tb.color).OnNext(ViewModel.Utils.VMColorToCPColor(penColor.Value));
            // The live grid's margin is the click point minus 400 (see PlaceTextBox), and the live
            // box sits at 400 inside it. Adding 400 back gives the on-screen position, less the
            // caret-based vertical offset. Example: a grid margin of (-100.45, -200) with an
            // offset of 12 gives a committed margin of (299.55, 188).
            Tuple<double, double, double, double> gridMargin = liveTextGrid.margin.Value;
            double gridTop = gridMargin.Item2;
            double gridLeft = gridMargin.Item1;
            ((SubjectBase<Tuple<double, double, double, double>>)container.margin).OnNext(new Tuple<double, double, double, double>(gridLeft + 400.0, gridTop + 400.0 - liveTextGridVerticalOffset.Value, (double)0, (double)0));
            ((SubjectBase<bool>)tb.caratVisible).OnNext(false);
            ((SubjectBase<double>)tb.fontSize).OnNext(textBox.fontSize.Value);
            ((SubjectBase<FontWeight>)tb.fontWeight).OnNext(textBox.fontWeight.Value);
            ((SubjectBase<string>)tb.fontFamily).OnNext(textBox.fontFamily.Value);
            ((SubjectBase<string>)tb.text).OnNext(textBox.text.Value);
            ((SubjectBase<bool>)tb.editable).OnNext(false);
            // The size is fixed once from the live box's measurement rather than bound to it, with
            // 0.2 × fontSize of padding in both directions. Example: measured 200 by 60 at font
            // size 46.6 gives 209.3 by 69.3. The live container pads height by 2 × fontSize
            // instead, so the committed box is shorter.
            Tuple<double, double> expectedSize = textBox.expectedSize.Value;
            double textWidth = expectedSize.Item1;
            double textHeight = expectedSize.Item2;
            double fontSize = textBox.fontSize.Value;
            ((SubjectBase<FSharpOption<double>>)container.width).OnNext(FSharpOption<double>.Some(textWidth + fontSize * 0.2));
            ((SubjectBase<FSharpOption<double>>)container.height).OnNext(FSharpOption<double>.Some(textHeight + fontSize * 0.2));
            // The stored TextItem is read back from the new box and container. Its position is
            // therefore the committed margin, and its size is the surface's pen size at commit
            // time, not a value derived from the font size.
            string text = tb.text.Value;
            PenSize size = penSize.Value;
            Tuple<double, double, double, double> containerMargin = container.margin.Value;
            Point position = new Point(containerMargin.Item1, containerMargin.Item2);
            Color color = tb.color.Value;
            TextItem textItem = new TextItem(text, size, position, color);
            Content<Keys, NativeBitmapImage> content = CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewTextBox(container, tb);
            // fadingInkModeToTimeSpans yields None when text should stay, or Some(delay, duration)
            // when it should fade.
            FSharpOption<Tuple<TimeSpan, TimeSpan>> fadeTimes = Utils.fadingInkModeToTimeSpans(fadingInkMode.Value);
            if (fadeTimes == null)
            {
                // With no fade times, the item goes on the commit canvas, which EraseAtPoint
                // hit-tests and ClearSurface and RestoreUndoState reset.
                CrossPlatformUI.addChild<Keys, NativeBitmapImage>(commitCanvasChildren, content);
            }
            else
            {
                // Fading text goes on the fading canvas and animates opacity linearly from 1 to 0,
                // starting after delay and lasting duration. The completion callback is NoOp, so
                // nothing here removes the content when the fade ends; it still goes into
                // textItems and the undo state below.
                FSharpOption<Tuple<TimeSpan, TimeSpan>> fade = fadeTimes;
                TimeSpan fadeDuration = fade.Value.Item2;
                TimeSpan fadeDelay = fade.Value.Item1;
                CrossPlatformUI.addChild<Keys, NativeBitmapImage>(fadingCanvasChildren, content);
                // The animation is sent to the container inside the content, the one created above
                // for this commit.
                Container<Keys, NativeBitmapImage> contentContainer = CrossPlatformUI.getContentContainer<Keys, NativeBitmapImage>(content);
                ((SubjectBase<FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>>)contentContainer.animate).OnNext(FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>.Cons(new Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>(contentContainer, AnimationType.Opacity, FSharpOption<double>.Some((double)1), (double)0, FSharpOption<TimeSpan>.Some(fadeDelay), fadeDuration, AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>(FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>.Some(TextSurface.NoOp.Instance))), FSharpList<Tuple<Container<Keys, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>.Empty));
            }
            // New pairs are consed onto the head, so after a run of commits textItems lists the
            // newest item first.
            textItems.contents = FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>.Cons(new Tuple<TextItem, Content<Keys, NativeBitmapImage>>(textItem, content), textItems.contents);
            // The undo state is the whole list as an array in list order, not just the new item.
            // The live text is cleared only after this snapshot has been taken.
            addNewUndoState.@Invoke(ListModule.ToArray<TextItem>(ListModule.Map<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>(TextSurface.CommittedItemText<Keys, NativeBitmapImage>.Instance, textItems.contents)));
            ((SubjectBase<string>)textBox.text).OnNext("");
        }

        /// <summary>
        /// Guard used by both the click handler and the focus-lost handler. When the live box is
        /// empty, it commits nothing, logs nothing and records no undo state, so clicks on empty
        /// space leave the undo history unchanged.
        /// </summary>
        internal static void commitTextIfNotEmpty<Keys, NativeBitmapImage>(BehaviorSubject<ViewModel.Color> penColor, FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger, BehaviorSubject<FadingInkMode> fadingInkMode, FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState, FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems, BehaviorSubject<PenSize> penSize, BehaviorSubject<double> liveTextGridVerticalOffset, TextBox textBox, BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren, Container<Keys, NativeBitmapImage> liveTextGrid, Microsoft.FSharp.Core.Unit unitVar0)
        {
            if (!string.Equals(textBox.text.Value, ""))
            {
                // The final null is the unit argument that commitText does not read.
                TextSurface.commitText<Keys, NativeBitmapImage>(penColor, logger, fadingInkMode, addNewUndoState, textItems, penSize, liveTextGridVerticalOffset, textBox, commitCanvasChildren, fadingCanvasChildren, liveTextGrid, null);
            }
        }

        /// <summary>
        /// Builds and wires the whole text surface. The returned tuple holds the root grid to place
        /// in the window, a function that clears committed text, and a function that reads the
        /// current TextItems. Apart from the inputs, all state lives in locals that the handler
        /// objects capture, such as textItems, textBoxTag and the subjects below. Each subscription
        /// is handed to addToDispList.
        /// </summary>
        public static Tuple<Content<Keys, NativeBitmapImage>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>, FSharpFunc<Microsoft.FSharp.Core.Unit, IEnumerable<TextItem>>> createTextSurface<Keys, NativeBitmapImage>(IEnumerable<TextItem> initialTextItems, BehaviorSubject<BrushMode> brushMode, BehaviorSubject<FadingInkMode> fadingInkMode, BehaviorSubject<bool> windowHasFocus, ToolsViewModel viewModel, BehaviorSubject<bool> toolsTrackTheirOwnSize, BehaviorSubject<ViewModel.Color> penColor, IObservable<TextItem[]> newUndoState, FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState, IObservable<Point> eraseMousePos, Container<Keys, NativeBitmapImage> windowContainer, Images.ImageLibrary<NativeBitmapImage> images, FSharpFunc<IDisposable, Microsoft.FSharp.Core.Unit> addToDispList, FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger)
        {
            // The preview canvas receives the clicks that place the live box, the mouse moves for
            // dragging, and the cursor marker. Its hit testing is on only in text mode (see
            // SetPreviewHitTest).
            Container<Keys, NativeBitmapImage> previewCanvasContainer = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            // Each canvas keeps its children as an array held in a BehaviorSubject. addChild and
            // the erase and clear handlers replace that array, which is how the canvas content
            // changes.
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> previewCanvasChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            ((SubjectBase<FSharpOption<string>>)previewCanvasContainer.name).OnNext(FSharpOption<string>.Some("previewCanvasContainer"));
            Container<Keys, NativeBitmapImage> commitCanvasContainer = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            ((SubjectBase<FSharpOption<string>>)commitCanvasContainer.name).OnNext(FSharpOption<string>.Some("commitCanvasContainer"));
            Container<Keys, NativeBitmapImage> fadingCanvasContainer = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            ((SubjectBase<FSharpOption<string>>)fadingCanvasContainer.name).OnNext(FSharpOption<string>.Some("fadingCanvasContainer"));
            // This shared list of (TextItem, Content) pairs is rewritten by commitText,
            // EraseAtPoint, AddInitialTextItem, ClearSurface and RestoreUndoState, and read by
            // GetTextItems. Each of those writers edits the canvas children in the same call,
            // which keeps the two in step.
            FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems = new FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>>(FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>.Empty);
            // Any emission on caratRefresh repositions the caret. It is mapped to false in
            // refreshMoves below.
            Subject<object> caratRefresh = new Subject<object>();
            // Re-emits each pen size only after ApplyPenSize has pushed the new font sizes, so the
            // caret is repositioned after the size change has been applied.
            Subject<PenSize> penSizeDelayed = new Subject<PenSize>();
            // This subject is first used to track whether the mouse is over the preview canvas.
            // The variable is later reassigned to a second subject for the live grid.
            BehaviorSubject<bool> hoverSubject = new BehaviorSubject<bool>(false);
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new SetMouseOnPreview(hoverSubject), previewCanvasContainer.mouseEnter));
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new ClearMouseOnPreview(hoverSubject), previewCanvasContainer.mouseLeave));
            // mouseOnPreview keeps this first subject. The handlers created just above also hold
            // it, so reassigning hoverSubject later does not disturb them.
            BehaviorSubject<bool> mouseOnPreview = hoverSubject;
            // Starts at Medium and is overwritten once the combined view-model streams below first
            // emit.
            BehaviorSubject<PenSize> penSize = new BehaviorSubject<PenSize>(PenSize.Medium);
            SetPenSize setPenSize = new SetPenSize(penSize);
            SelectPenSize selectPenSize = TextSurface.SelectPenSize.Instance;
            IObservable<Tuple<BrushMode, Tuple<PenSize, PenSize>>> brushAndSizes = FSharp.Control.Reactive.ObservableModule.combineLatest<BrushMode, Tuple<PenSize, PenSize>>(viewModel.BrushMode, FSharp.Control.Reactive.ObservableModule.combineLatest<PenSize, PenSize>(viewModel.PenSize, viewModel.TextSize));
            // The surface's pen size is the view model's TextSize when toolsTrackTheirOwnSize is
            // true and its PenSize otherwise. combineLatest emits nothing until all four inputs
            // have produced a value, so Medium holds until then.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<PenSize>(setPenSize, FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>>, PenSize>(selectPenSize, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>>(toolsTrackTheirOwnSize, brushAndSizes))));
            // Two independent rectangles come from the same factory: cursorRect follows the mouse
            // over the preview, and carat marks the insertion point in the live box. Each gets its
            // own size and colour subscriptions.
            Container<Keys, NativeBitmapImage> cursorRect = TextSurface.createTextRect<Keys, NativeBitmapImage>(penColor, addToDispList, penSize, null);
            Container<Keys, NativeBitmapImage> carat = TextSurface.createTextRect<Keys, NativeBitmapImage>(penColor, addToDispList, penSize, null);
            Tuple<double, double, double, double> textMargin = new Tuple<double, double, double, double>(-2.0, -45.0, 0.0, 0.0);
            // PositionCarat sets this to 0.2 × the caret rectangle's height. commitText,
            // DragLiveTextGrid and PlaceTextBox subtract it from the live box's top margin.
            // Example: a caret rectangle 60 high gives 12, so the box is drawn 12 units higher.
            BehaviorSubject<double> liveTextGridVerticalOffset = new BehaviorSubject<double>(0.0);
            // This is the live text box the user types into. Its colour is black here and is
            // replaced by the pen colour once ApplyPenColor first runs.
            TextBox textBox = CrossPlatformUI.createNewTextBox();
            ((SubjectBase<VerticalTextAlignment>)textBox.verticalAlignment).OnNext(VerticalTextAlignment.Top);
            // The live box sits at (400, 400) inside the live grid. The grid itself is shifted by
            // -400 from the click, which brings the box back onto the click point.
            Container<Keys, NativeBitmapImage> tbContainer = TextSurface.createNewContainerTB<Keys, NativeBitmapImage>();
            ((SubjectBase<Tuple<double, double, double, double>>)tbContainer.margin).OnNext(new Tuple<double, double, double, double>(400.0, 400.0, (double)0, (double)0));
            ((SubjectBase<bool>)textBox.caratVisible).OnNext(false);
            ((SubjectBase<string>)textBox.fontFamily).OnNext("Segoe UI");
            ((SubjectBase<FontWeight>)textBox.fontWeight).OnNext(FontWeight.SemiBold);
            ((SubjectBase<Color>)textBox.color).OnNext(CrossPlatformUI.Colors.black);
            // The live container pads height by 2 × fontSize, not the 0.2 used for committed text.
            // Example: 60 measured at font size 46.6 gives a height of 153.2, with width padded by
            // 9.32.
            TextSurface.FitTextBoxContainer<Keys, NativeBitmapImage> fitTextBoxContainer = new TextSurface.FitTextBoxContainer<Keys, NativeBitmapImage>(tbContainer);
            IObservable<Tuple<double, Tuple<double, double>>> fontAndSize = FSharp.Control.Reactive.ObservableModule.combineLatest<double, Tuple<double, double>>(textBox.fontSize, textBox.expectedSize);
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, Tuple<double, double>>>(fitTextBoxContainer, fontAndSize));
            // Mirror of the live box as a TextItem. MirrorText, ApplyPenSize, ApplyPenColor,
            // DragLiveTextGrid and PlaceTextBox each replace one field and copy the rest. It
            // starts as empty text, VerySmall, the zero point and black until those subscriptions
            // fire.
            FSharpRef<TextItem> textBoxTag = new FSharpRef<TextItem>(new TextItem("", PenSize.VerySmall, CrossPlatformUI.zeroPoint, CrossPlatformUI.Colors.black));
            // The shadow box follows the live box's text through MirrorText and its font size
            // through ApplyPenSize. Hit testing is off on its container.
            TextBox shadowTextBox = CrossPlatformUI.createNewTextBox();
            ((SubjectBase<VerticalTextAlignment>)shadowTextBox.verticalAlignment).OnNext(VerticalTextAlignment.Top);
            Container<object, object> shadowContainer = TextSurface.createNewContainerTB<object, object>();
            ((SubjectBase<bool>)shadowTextBox.caratVisible).OnNext(false);
            ((SubjectBase<string>)shadowTextBox.fontFamily).OnNext("Segoe UI");
            ((SubjectBase<FontWeight>)shadowTextBox.fontWeight).OnNext(FontWeight.SemiBold);
            ((SubjectBase<bool>)shadowContainer.hitTestVisible).OnNext(false);
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<PenSize>(IgnorePenSize.Instance, penSize));
            // Each change to the live text goes into the shadow box and into the Text field of
            // textBoxTag.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<string>(new MirrorText(shadowTextBox, textBoxTag), textBox.text));
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<Tuple<int, int>>>(IgnoreSelection.Instance, textBox.selection));
            IObservable<bool> hasSelection = FSharp.Control.Reactive.ObservableModule.map<FSharpOption<Tuple<int, int>>, bool>(HasSelection.Instance, textBox.selection);
            // The caret is shown only while the brush mode equals Text and the window has focus. A
            // change in either input re-evaluates the result.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(new SetCaratVisible<Keys, NativeBitmapImage>(carat), FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, bool>, bool>(TextSurface.CaratVisibleWhenFocused.Instance, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, bool>(FSharp.Control.Reactive.ObservableModule.map<BrushMode, bool>(new TextSurface.IsCaratBrushMode(BrushMode.Text), brushMode), windowHasFocus))));
            // Repositions the caret from the live box's selection start and updates the vertical
            // offset used to place the box.
            TextSurface.PositionCarat<Keys, NativeBitmapImage> positionCarat = new TextSurface.PositionCarat<Keys, NativeBitmapImage>(carat, liveTextGridVerticalOffset, textBox);
            // Three sources reposition the caret: any selection change (mapped to true), a pen
            // size change that ApplyPenSize has already applied (false), and caratRefresh (false).
            // PositionCarat does not read the flag.
            IObservable<bool> selectionMoves = FSharp.Control.Reactive.ObservableModule.map<FSharpOption<Tuple<int, int>>, bool>(TextSurface.SelectionToTrue.Instance, textBox.selection);
            IObservable<bool> sizeMoves = FSharp.Control.Reactive.ObservableModule.map<PenSize, bool>(TextSurface.PenSizeToFalse.Instance, penSizeDelayed);
            IObservable<bool> refreshMoves = FSharp.Control.Reactive.ObservableModule.map<object, bool>(TextSurface.ObjectToFalse.Instance, caratRefresh);
            IObservable<bool> caratMoves = selectionMoves.Merge(sizeMoves).Merge(refreshMoves);
            // caratTrigger starts at false and, being a BehaviorSubject, delivers that value on
            // subscription. This positions the caret once straight away, before any selection or
            // size event.
            BehaviorSubject<bool> caratTrigger = new BehaviorSubject<bool>(false);
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(positionCarat, caratMoves.Merge(caratTrigger)));
            // The live grid holds the text box, the caret grid and the drag circle. Its margin is
            // what PlaceTextBox and DragLiveTextGrid move.
            Container<Keys, NativeBitmapImage> liveTextGrid = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> liveTextGridChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            ((SubjectBase<FSharpOption<string>>)liveTextGrid.name).OnNext(FSharpOption<string>.Some("liveTextGrid"));
            // This is the drag handle. It starts at 60 by 60 and is resized and repositioned by
            // ApplyPenSize on each pen size.
            Container<Keys, NativeBitmapImage> moveCircle = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            ((SubjectBase<FSharpOption<double>>)moveCircle.width).OnNext(FSharpOption<double>.Some(60.0));
            ((SubjectBase<FSharpOption<double>>)moveCircle.height).OnNext(FSharpOption<double>.Some(60.0));
            // Set to true by a press on the circle, and to false by a release on the circle or
            // anywhere on the preview. A release away from the circle therefore still ends the
            // drag.
            BehaviorSubject<bool> isDragging = new BehaviorSubject<bool>(false);
            IObservable<bool> dragStarts = FSharp.Control.Reactive.ObservableModule.map<MouseArgs, bool>(TextSurface.MoveCircleDownToTrue.Instance, moveCircle.mouseDown);
            IObservable<bool> dragEnds = FSharp.Control.Reactive.ObservableModule.map<MouseArgs, bool>(TextSurface.MoveCircleUpToFalse.Instance, moveCircle.mouseUp);
            IObservable<bool> previewReleases = FSharp.Control.Reactive.ObservableModule.map<MouseArgs, bool>(TextSurface.PreviewUpToFalse.Instance, previewCanvasContainer.mouseUp);
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(new SetDragging(isDragging), dragStarts.Merge(dragEnds).Merge(previewReleases)));
            FSharpRef<Point> dragStart = new FSharpRef<Point>(CrossPlatformUI.zeroPoint);
            // Moves the live grid by the pointer's travel since the press on the circle, and
            // records the new position in textBoxTag.
            TextSurface.DragLiveTextGrid<Keys, NativeBitmapImage> dragLiveTextGrid = new TextSurface.DragLiveTextGrid<Keys, NativeBitmapImage>(liveTextGridVerticalOffset, tbContainer, liveTextGrid, textBoxTag);
            TextSurface.IsDragging draggingFilter = new TextSurface.IsDragging(isDragging);
            // Each press on the circle yields the pointer in preview coordinates together with the
            // grid origin at that moment.
            IObservable<Tuple<Point, Point>> dragStartPoints = FSharp.Control.Reactive.ObservableModule.map<MouseArgs, Tuple<Point, Point>>(new TextSurface.DragStartPoints<Keys, NativeBitmapImage>(liveTextGrid, moveCircle), moveCircle.mouseDown);
            // combineLatest pairs each later mouse move over the preview with the most recent
            // press on the circle. The filter passes pairs only while isDragging is true, so moves
            // after release are dropped even though the last press is still held.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<Tuple<Point, Tuple<Point, Point>>>(dragLiveTextGrid, FSharp.Control.Reactive.ObservableModule.filter<Tuple<Point, Tuple<Point, Point>>>(draggingFilter, FSharp.Control.Reactive.ObservableModule.combineLatest<Point, Tuple<Point, Point>>(FSharp.Control.Reactive.ObservableModule.map<MouseArgs, Point>(MouseMovePoint.Instance, previewCanvasContainer.mouseMove), dragStartPoints))));
            ((SubjectBase<FSharpOption<string>>)moveCircle.name).OnNext(FSharpOption<string>.Some("moveCircle"));
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(SetMouseHandled.Instance, moveCircle.mouseDown));
            // The circle is visible only while the live text is non-empty, so it disappears when
            // commitText clears the box.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<string>(new ShowMoveCircle<Keys, NativeBitmapImage>(moveCircle), textBox.text));
            // The live box is editable only while the brush mode's tag is 5.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<BrushMode>(new SetEditable(textBox), brushMode));
            // Applies each pen size to the live and shadow font sizes, the circle and textBoxTag,
            // then re-emits on penSizeDelayed.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<PenSize>(new ApplyPenSize<Keys, NativeBitmapImage>(penSizeDelayed, textBox, shadowTextBox, moveCircle, textBoxTag), penSize));
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> moveCircleChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            Container<Keys, NativeBitmapImage> moveCircleCircle = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
            // bindContainerSize makes the ellipse, and the cross image below, take on the circle's
            // size as ApplyPenSize changes it.
            EpicPenUIImplementationUtils.bindContainerSize<Keys, NativeBitmapImage>(moveCircle, moveCircleCircle);
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(moveCircleChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewEllipse(moveCircleCircle));
            Container<Keys, NativeBitmapImage> crossContainer = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
            EpicPenUIImplementationUtils.bindContainerSize<Keys, NativeBitmapImage>(moveCircle, crossContainer);
            ((SubjectBase<bool>)crossContainer.hitTestVisible).OnNext(false);
            // The white cross image sits over the coloured ellipse. Its container has hit testing
            // off, so presses reach the circle.
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(moveCircleChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewImage(crossContainer, new BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(images.Image(CrossPlatformUI.Colors.white, "cross")))));
            // Each pen colour goes to the live text, the circle's fill and the Color field of
            // textBoxTag.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<ViewModel.Color>(new ApplyPenColor<Keys, NativeBitmapImage>(textBox, moveCircleCircle, textBoxTag), penColor));
            // The caret grid shares the text box's (400, 400) offset, so caret rectangles measured
            // inside the box line up with it.
            Container<Keys, NativeBitmapImage> caratGrid = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> caratGridChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            ((SubjectBase<Tuple<double, double, double, double>>)caratGrid.margin).OnNext(new Tuple<double, double, double, double>(400.0, 400.0, (double)0, (double)0));
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(caratGridChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewRectangle(carat, new BehaviorSubject<double>(0.0)));
            // Reassigned so that the same enter/leave pattern can track the live grid.
            // mouseOnPreview still refers to the earlier subject.
            hoverSubject = new BehaviorSubject<bool>(false);
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new TextSurface.SetMouseOnLiveGrid(hoverSubject), liveTextGrid.mouseEnter));
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new ClearMouseOnLiveGrid(hoverSubject), liveTextGrid.mouseLeave));
            BehaviorSubject<bool> mouseOnLiveGrid = hoverSubject;
            TextSurface.ShowCursorRect<Keys, NativeBitmapImage> showCursorRect = new TextSurface.ShowCursorRect<Keys, NativeBitmapImage>(cursorRect);
            TextSurface.CursorVisibleFilter cursorVisible = TextSurface.CursorVisibleFilter.Instance;
            // True only while the mouse is over the preview but not over the live grid, so the
            // cursor marker hides over the text being typed.
            IObservable<bool> mouseOnPreviewOnly = FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, bool>, bool>(TextSurface.MouseOnPreviewOnly.Instance, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, bool>(mouseOnLiveGrid, mouseOnPreview));
            // The cursor marker shows only when the brush mode equals Text and mouseOnPreviewOnly
            // is true.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(showCursorRect, FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, bool>, bool>(cursorVisible, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, bool>(FSharp.Control.Reactive.ObservableModule.map<BrushMode, bool>(new TextSurface.IsCursorBrushMode(BrushMode.Text), brushMode), mouseOnPreviewOnly))));
            // The caret grid takes on the live grid's size.
            EpicPenUIImplementationUtils.bindContainerSize<Keys, NativeBitmapImage>(liveTextGrid, caratGrid);
            // The child order of the live grid is: text box, caret grid, drag circle.
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(liveTextGridChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewTextBox(tbContainer, textBox));
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(liveTextGridChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(caratGrid, caratGridChildren));
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(liveTextGridChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(moveCircle, moveCircleChildren));
            // Sets the live grid to the preview's size plus 400 in each direction.
            TextSurface.SizeLiveTextGrid<Keys, NativeBitmapImage> sizeLiveTextGrid = new TextSurface.SizeLiveTextGrid<Keys, NativeBitmapImage>(liveTextGrid);
            // Width and height values of None are filtered out before being unwrapped, so
            // WidthValue and HeightValue never see None.
            IObservable<double> previewWidth = FSharp.Control.Reactive.ObservableModule.map<FSharpOption<double>, double>(TextSurface.WidthValue.Instance, FSharp.Control.Reactive.ObservableModule.filter<FSharpOption<double>>(TextSurface.HasWidth.Instance, previewCanvasContainer.width));
            IObservable<double> previewHeight = FSharp.Control.Reactive.ObservableModule.map<FSharpOption<double>, double>(TextSurface.HeightValue.Instance, FSharp.Control.Reactive.ObservableModule.filter<FSharpOption<double>>(TextSurface.HasHeight.Instance, previewCanvasContainer.height));
            // combineLatest(height, width) produces its arguments in the order that
            // SizeLiveTextGrid reads them, height first. Example: a preview of 1920 by 1080 gives
            // a live grid of 2320 by 1480.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(sizeLiveTextGrid, FSharp.Control.Reactive.ObservableModule.combineLatest<double, double>(previewHeight, previewWidth)));
            // The preview canvas holds the live grid, then the cursor marker.
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(previewCanvasChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(liveTextGrid, liveTextGridChildren));
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(previewCanvasChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewRectangle(cursorRect, new BehaviorSubject<double>(0.0)));
            ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)previewCanvasContainer.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.IBeam));
            // The cursor marker's top-left corner follows each mouse position over the preview.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new MoveCursorRect<Keys, NativeBitmapImage>(cursorRect), previewCanvasContainer.mouseMove));
            // Removes the committed item under a point when the brush mode is Eraser, and records
            // an undo state.
            TextSurface.EraseAtPoint<Keys, NativeBitmapImage> eraseAtPoint = new TextSurface.EraseAtPoint<Keys, NativeBitmapImage>(brushMode, addNewUndoState, commitCanvasContainer, commitCanvasChildren, textItems);
            // Erase points come from the external eraseMousePos stream and from presses on the
            // commit canvas.
            IObservable<Point> erasePoints = eraseMousePos.Merge(FSharp.Control.Reactive.ObservableModule.map<MouseArgs, Point>(TextSurface.EraseMouseDownPoint.Instance, commitCanvasContainer.mouseDown));
            // Moves over the commit canvas count only while the left button is down, which gives
            // drag-erasing.
            IObservable<Point> eraseDragPoints = FSharp.Control.Reactive.ObservableModule.map<MouseArgs, Point>(TextSurface.EraseMouseMovePoint.Instance, FSharp.Control.Reactive.ObservableModule.filter<MouseArgs>(TextSurface.IsLeftButtonDown.Instance, commitCanvasContainer.mouseMove));
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<Point>(eraseAtPoint, erasePoints.Merge(eraseDragPoints)));
            // Each initial item becomes content on the commit canvas and a pair in textItems.
            // Consing reverses the order: the last input item ends up at the head.
            SeqModule.Iterate<TextItem>(new TextSurface.AddInitialTextItem<Keys, NativeBitmapImage>(commitCanvasChildren, textItems), initialTextItems);
            // Records the loaded items as an undo state right after loading, before any user edit.
            addNewUndoState.@Invoke(ListModule.ToArray<TextItem>(ListModule.Map<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>(TextSurface.InitialItemText<Keys, NativeBitmapImage>.Instance, textItems.contents)));
            // Only false focus values pass the filter, so each loss of window focus commits the
            // pending live text if it is non-empty.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(new CommitOnFocusLost<Keys, NativeBitmapImage>(fadingInkMode, penColor, addNewUndoState, logger, commitCanvasChildren, fadingCanvasChildren, textItems, penSize, liveTextGridVerticalOffset, textBox, liveTextGrid), FSharp.Control.Reactive.ObservableModule.filter<bool>(TextSurface.IsNotFocused.Instance, windowHasFocus)));
            // Each press on the preview canvas goes to PlaceTextBox, which acts only in text mode.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new PlaceTextBox<Keys, NativeBitmapImage>(brushMode, fadingInkMode, penColor, addNewUndoState, logger, commitCanvasChildren, fadingCanvasChildren, textItems, penSize, liveTextGridVerticalOffset, textBox, tbContainer, liveTextGrid, textBoxTag), previewCanvasContainer.mouseDown));
            ((SubjectBase<FSharpOption<Color>>)previewCanvasContainer.background).OnNext(FSharpOption<Color>.Some(CrossPlatformUI.Colors.transparent));
            Container<Keys, NativeBitmapImage> textSurfaceGrid = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
            // The root grid's width and height below are copied once from the window container's
            // current values, not bound to them.
            BehaviorSubject<Content<Keys, NativeBitmapImage>[]> textSurfaceChildren = new BehaviorSubject<Content<Keys, NativeBitmapImage>[]>(Array.Empty<Content<Keys, NativeBitmapImage>>());
            ((SubjectBase<FSharpOption<string>>)textSurfaceGrid.name).OnNext(FSharpOption<string>.Some("textSurfaceGrid"));
            ((SubjectBase<FSharpOption<double>>)textSurfaceGrid.width).OnNext(windowContainer.width.Value);
            ((SubjectBase<FSharpOption<double>>)textSurfaceGrid.height).OnNext(windowContainer.height.Value);
            // Hit testing on the commit canvas is enabled only while the brush mode is Eraser.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(new SetCommitHitTest<Keys, NativeBitmapImage>(commitCanvasContainer), FSharp.Control.Reactive.ObservableModule.map<BrushMode, bool>(IsEraserMode.Instance, brushMode)));
            TextSurface.SetPreviewHitTest<Keys, NativeBitmapImage> setPreviewHitTest = new TextSurface.SetPreviewHitTest<Keys, NativeBitmapImage>(previewCanvasContainer);
            // Hit testing on the preview canvas is enabled only while the brush mode is Text.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<bool>(setPreviewHitTest, FSharp.Control.Reactive.ObservableModule.map<BrushMode, bool>(new TextSurface.IsPreviewBrushMode(BrushMode.Text), brushMode)));
            // Clears the commit canvas and textItems, without touching the fading canvas or
            // recording an undo state.
            FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> clearSurface = new TextSurface.ClearSurface<Keys, NativeBitmapImage>(commitCanvasChildren, textItems);
            // Reads the TextItems currently in textItems, in list order.
            FSharpFunc<Microsoft.FSharp.Core.Unit, IEnumerable<TextItem>> getTextItems = new TextSurface.GetTextItems<Keys, NativeBitmapImage>(textItems);
            // Each incoming undo snapshot replaces the committed text wholesale.
            addToDispList.@Invoke(EpicPenCommonUtils.Utils.robustSubscribe<TextItem[]>(new RestoreUndoState<Keys, NativeBitmapImage>(commitCanvasChildren, textItems), newUndoState));
            // The commit and preview canvases take on the root grid's size.
            EpicPenUIImplementationUtils.bindContainerSize<Keys, NativeBitmapImage>(textSurfaceGrid, commitCanvasContainer);
            EpicPenUIImplementationUtils.bindContainerSize<Keys, NativeBitmapImage>(textSurfaceGrid, previewCanvasContainer);
            // Children are added in this order: fading canvas, commit canvas, preview canvas.
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(textSurfaceChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(fadingCanvasContainer, fadingCanvasChildren));
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(textSurfaceChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(commitCanvasContainer, commitCanvasChildren));
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(textSurfaceChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(previewCanvasContainer, previewCanvasChildren));
            // Returns the root grid content, clearSurface and getTextItems. Everything else
            // reaches the outside only through the subscriptions already registered.
            return new Tuple<Content<Keys, NativeBitmapImage>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>, FSharpFunc<Microsoft.FSharp.Core.Unit, IEnumerable<TextItem>>>(CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(textSurfaceGrid, textSurfaceChildren), clearSurface, getTextItems);
        }

        /// <summary>
        /// Computes the size factor shared across the surface as exp(-0.9 + 0.67 × index). A single
        /// stateless instance is reused through sizeToNum.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SizeToNumFunc : Microsoft.FSharp.Core.FSharpFunc<PenSize, double>
        {
            [DebuggerNonUserCode]
            internal SizeToNumFunc()
            {
            }

            public override double Invoke(PenSize x)
            {
                // The index comes from penSizeToIndex, 0 to 4.
                double num = (double)TextSurface.penSizeToIndex(x);
                // Index 0 gives about 0.407, 1 about 0.795, 2 about 1.553, 3 about 3.034 and 4
                // about 5.930. Each step multiplies the factor by about 1.95.
                return Math.Exp(-0.9 + num * 0.67);
            }

            internal static readonly SizeToNumFunc Instance = new SizeToNumFunc();
        }

        /// <summary>
        /// Sizes a text item's container from its font size and measured text, padding each
        /// dimension by 0.2 × fontSize.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class FitContainerToText<Keys, NativeBitmapImage> : FSharpFunc<Tuple<double, Tuple<double, double>>, unit>
        {
            public Container<Keys, NativeBitmapImage> container;

            [DebuggerNonUserCode]
            internal FitContainerToText([In] Container<Keys, NativeBitmapImage> container)
            {
                this.container = container;
            }

            /// <summary>
            /// Example: font 46.6 with a measured size of 200 by 60 gives a container of 209.32 by
            /// 69.32.
            /// </summary>
            public override unit Invoke(Tuple<double, Tuple<double, double>> tupledArg)
            {
                double fontSize = tupledArg.Item1;
                double width = tupledArg.Item2.Item1;
                double height = tupledArg.Item2.Item2;
                ((SubjectBase<FSharpOption<double>>)container.width).OnNext(FSharpOption<double>.Some(width + fontSize * 0.2));
                ((SubjectBase<FSharpOption<double>>)container.height).OnNext(FSharpOption<double>.Some(height + fontSize * 0.2));
                return null;
            }
        }

        /// <summary>
        /// Sets the shared flag to true when the mouse enters the preview canvas.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetMouseOnPreview : FSharpFunc<MouseArgs, unit>
        {
            public BehaviorSubject<bool> bs;

            [DebuggerNonUserCode]
            internal SetMouseOnPreview(BehaviorSubject<bool> bs)
            {
                this.bs = bs;
            }

            public override unit Invoke(MouseArgs _arg1)
            {
                ((SubjectBase<bool>)this.bs).OnNext(true);
                return null;
            }
        }

        /// <summary>
        /// Sets the shared flag to false when the mouse leaves the preview canvas.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ClearMouseOnPreview : FSharpFunc<MouseArgs, unit>
        {
            public BehaviorSubject<bool> bs;

            [DebuggerNonUserCode]
            internal ClearMouseOnPreview(BehaviorSubject<bool> bs)
            {
                this.bs = bs;
            }

            public override unit Invoke(MouseArgs _arg2)
            {
                ((SubjectBase<bool>)this.bs).OnNext(false);
                return null;
            }
        }

        /// <summary>
        /// Pushes the chosen pen size into the surface's own penSize subject, which drives the font
        /// size, rectangles and circle.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetPenSize : FSharpFunc<PenSize, unit>
        {
            public BehaviorSubject<PenSize> penSize;

            [DebuggerNonUserCode]
            internal SetPenSize(BehaviorSubject<PenSize> penSize)
            {
                this.penSize = penSize;
            }

            public override unit Invoke(PenSize value)
            {
                ((SubjectBase<PenSize>)this.penSize).OnNext(value);
                return null;
            }
        }

        /// <summary>
        /// Chooses between the view model's pen size and text size.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SelectPenSize : FSharpFunc<Tuple<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>>, PenSize>
        {
            [DebuggerNonUserCode]
            internal SelectPenSize()
            {
            }

            public override PenSize Invoke(Tuple<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>> tupledArg)
            {
                bool trackOwnSize = tupledArg.Item1;
                // The brush mode in the middle of the tuple is not read. A brush mode change still
                // re-emits the same choice.
                Tuple<PenSize, PenSize> sizes = tupledArg.Item2.Item2;
                PenSize textSize = sizes.Item2;
                PenSize penSize = sizes.Item1;
                PenSize result;
                // When tools track their own size, text uses TextSize; otherwise it follows the
                // shared PenSize.
                if (trackOwnSize)
                {
                    result = textSize;
                }
                else
                {
                    result = penSize;
                }
                return result;
            }

            internal static readonly SelectPenSize Instance = new SelectPenSize();
        }

        /// <summary>
        /// Sizes a caret or cursor rectangle from the pen size: width is factor × 4.5 and height is
        /// factor × 25.2.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SizeRectToPen<Keys, NativeBitmapImage> : FSharpFunc<PenSize, unit>
        {
            public Container<Keys, NativeBitmapImage> rect;

            [DebuggerNonUserCode]
            internal SizeRectToPen([In] Container<Keys, NativeBitmapImage> rect)
            {
                this.rect = rect;
            }

            /// <summary>
            /// Example: factor 1.553 gives about 6.99 by 39.13, and factor 0.407 gives about 1.83
            /// by 10.25.
            /// </summary>
            public override unit Invoke(PenSize size)
            {
                ((SubjectBase<FSharpOption<double>>)rect.width).OnNext(FSharpOption<double>.Some(TextSurface.sizeToNum.@Invoke(size) * 12.0 * 0.4 * (105.0 / 112.0)));
                ((SubjectBase<FSharpOption<double>>)rect.height).OnNext(FSharpOption<double>.Some(TextSurface.sizeToNum.@Invoke(size) * 56.0 * 0.4 * (105.0 / 112.0) * 1.2));
                return null;
            }
        }

        /// <summary>
        /// Fills a caret or cursor rectangle with the pen colour, converted to the cross-platform
        /// colour type.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ColorRect<Keys, NativeBitmapImage> : FSharpFunc<ViewModel.Color, unit>
        {
            public Container<Keys, NativeBitmapImage> rect;

            [DebuggerNonUserCode]
            internal ColorRect([In] Container<Keys, NativeBitmapImage> rect)
            {
                this.rect = rect;
            }

            public override unit Invoke(ViewModel.Color col)
            {
                ((SubjectBase<FSharpOption<CrossPlatformUI.Color>>)rect.background).OnNext(FSharpOption<CrossPlatformUI.Color>.Some(ViewModel.Utils.VMColorToCPColor(col)));
                return null;
            }
        }

        /// <summary>
        /// Completion callback of one blink step. It starts the next step only while the caret is
        /// still visible, so hiding the caret stops the loop.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ContinueCaratAnimation<Keys, NativeBitmapImage> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        {
            public Container<Keys, NativeBitmapImage> carat;
            public FSharpList<Tuple<double, double, double>> anims;
            /// <summary>
            /// t holds the steps still to play after the current one, and anims holds the full
            /// cycle.
            /// </summary>
            public FSharpList<Tuple<double, double, double>> t;

            [DebuggerNonUserCode]
            internal ContinueCaratAnimation([In] Container<Keys, NativeBitmapImage> carat, [In] FSharpList<Tuple<double, double, double>> anims, [In] FSharpList<Tuple<double, double, double>> t)
            {
                this.carat = carat;
                this.anims = anims;
                this.t = t;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                // If the caret is hidden, the chain ends here, and nothing in this class restarts
                // it.
                if (this.carat.visible.Value)
                {
                    // A non-empty t continues the cycle; an empty t restarts from anims. Example:
                    // a cycle of [fade out, fade in] alternates indefinitely while the caret stays
                    // visible.
                    TextSurface.animateCarat<Keys, NativeBitmapImage>(this.carat, this.anims, (this.t.TailOrNull != null) ? this.t : this.anims);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Sizes the live text box's container from its font size and measured text. It pads width
        /// by 0.2 × fontSize and height by 2 × fontSize.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class FitTextBoxContainer<Keys, NativeBitmapImage> : FSharpFunc<Tuple<double, Tuple<double, double>>, unit>
        {
            public Container<Keys, NativeBitmapImage> tbContainer;

            [DebuggerNonUserCode]
            internal FitTextBoxContainer([In] Container<Keys, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            public override unit Invoke(Tuple<double, Tuple<double, double>> tupledArg)
            {
                double fontSize = tupledArg.Item1;
                double width = tupledArg.Item2.Item1;
                // Example: font 46.6 with a measured size of 200 by 60 gives 209.32 by 153.2.
                double height = tupledArg.Item2.Item2;
                ((SubjectBase<FSharpOption<double>>)tbContainer.width).OnNext(FSharpOption<double>.Some(width + fontSize * 0.2));
                ((SubjectBase<FSharpOption<double>>)tbContainer.height).OnNext(FSharpOption<double>.Some(height + fontSize * 2.0));
                return null;
            }
        }

        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IgnorePenSize : FSharpFunc<PenSize, unit>
        {
            [DebuggerNonUserCode]
            internal IgnorePenSize()
            {
            }

            public override unit Invoke(PenSize size)
            {
                return null;
            }

            internal static readonly IgnorePenSize Instance = new IgnorePenSize();
        }

        /// <summary>
        /// Copies each live text value into the shadow box and into textBoxTag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class MirrorText : FSharpFunc<string, unit>
        {
            public TextBox tb;
            public FSharpRef<TextItem> textBoxTag;

            [DebuggerNonUserCode]
            internal MirrorText([In] TextBox tb, [In] FSharpRef<TextItem> textBoxTag)
            {
                this.tb = tb;
                this.textBoxTag = textBoxTag;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(string str)
            {
                ((SubjectBase<string>)this.tb.text).OnNext(str);
                TextItem contents = this.textBoxTag.contents;
                var Size = contents.Size;
                var Position = contents.Position;
                var Color = contents.Color;
                // Only the Text field changes; size, position and colour are copied from the
                // previous tag.
                this.textBoxTag.contents = new TextItem(str, Size, Position, Color);
                return null;
            }
        }

        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IgnoreSelection : FSharpFunc<FSharpOption<Tuple<int, int>>, unit>
        {
            [DebuggerNonUserCode]
            internal IgnoreSelection()
            {
            }

            public override unit Invoke(FSharpOption<Tuple<int, int>> selection)
            {
                return null;
            }

            internal static readonly IgnoreSelection Instance = new IgnoreSelection();
        }

        /// <summary>
        /// True when a selection is present (Some) and false for None.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class HasSelection : FSharpFunc<FSharpOption<Tuple<int, int>>, bool>
        {
            [DebuggerNonUserCode]
            internal HasSelection()
            {
            }

            public override bool Invoke(FSharpOption<Tuple<int, int>> s)
            {
                return s != null;
            }

            internal static readonly HasSelection Instance = new HasSelection();
        }

        /// <summary>
        /// Shows or hides the caret container, forwarding the flag to setTextCaratVisible.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetCaratVisible<Keys, NativeBitmapImage> : FSharpFunc<bool, unit>
        {
            public Container<Keys, NativeBitmapImage> carat;

            [DebuggerNonUserCode]
            internal SetCaratVisible([In] Container<Keys, NativeBitmapImage> carat)
            {
                this.carat = carat;
            }

            public override unit Invoke(bool showCarat)
            {
                Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<bool, string>, Microsoft.FSharp.Core.Unit, string, string> format = new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<bool, string>, Microsoft.FSharp.Core.Unit, string, string, bool>("TextSurface.setTextCaratVisible %b");
                string message = PrintfModule.PrintFormatToStringThen<FSharpFunc<bool, string>>(format).Invoke(showCarat);
                TextSurface.setTextCaratVisible<Keys, NativeBitmapImage>(this.carat, showCarat);
                return null;
            }
        }

        /// <summary>
        /// Gives the caret's visibility from (isTextMode, hasFocus). The result is true only when
        /// both are true.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class CaratVisibleWhenFocused : FSharpFunc<Tuple<bool, bool>, bool>
        {
            [DebuggerNonUserCode]
            internal CaratVisibleWhenFocused()
            {
            }

            public override bool Invoke(Tuple<bool, bool> tupledArg)
            {
                bool isTextMode = tupledArg.Item1;
                bool hasFocus = tupledArg.Item2;
                bool result;
                if (hasFocus)
                {
                    result = isTextMode;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            internal static readonly CaratVisibleWhenFocused Instance = new CaratVisibleWhenFocused();
        }

        /// <summary>
        /// Compares each brush mode with the mode captured at construction, Text in the caret
        /// wiring, using F# generic equality.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsCaratBrushMode : FSharpFunc<BrushMode, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public BrushMode x;

            [DebuggerNonUserCode]
            internal IsCaratBrushMode(BrushMode x)
            {
                this.x = x;
            }

            public override bool Invoke(BrushMode y)
            {
                return this.x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        /// <summary>
        /// Places the caret at the selection start of the live box and updates the vertical offset
        /// that commit, drag and click handling apply to the box.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class PositionCarat<Keys, NativeBitmapImage> : FSharpFunc<bool, unit>
        {
            public Container<Keys, NativeBitmapImage> carat;
            public BehaviorSubject<double> liveTextGridVerticalOffset;
            public TextBox tb;

            [DebuggerNonUserCode]
            internal PositionCarat([In] Container<Keys, NativeBitmapImage> carat, [In] BehaviorSubject<double> liveTextGridVerticalOffset, [In] TextBox tb)
            {
                this.carat = carat;
                this.liveTextGridVerticalOffset = liveTextGridVerticalOffset;
                this.tb = tb;
            }

            public override unit Invoke(bool animate)
            {
                Tuple<int, int> noSelection = new Tuple<int, int>(0, 0);
                // When there is no selection, character index 0 is used, so the caret goes before
                // the first character.
                Tuple<int, int> selection = (this.tb.selection.Value != null) ? this.tb.selection.Value.Value : noSelection;
                // The rectangle is read as (left, top, third value, height). The third value is
                // not used.
                Tuple<double, double, double, double> rect = this.tb.getRectFromCharacterIndex.Value.@Invoke(selection.Item1);
                double rectTop = rect.Item2;
                double rectLeft = rect.Item1;
                double rectHeight = rect.Item4;
                double left;
                double top;
                double height;
                // An infinite left value from getRectFromCharacterIndex is treated as no usable
                // rectangle, and the caret goes to (0, 0) with zero height, which also makes the
                // offset 0.
                if (double.IsInfinity(rectLeft))
                {
                    left = 0.0;
                    top = (height = 0.0);
                }
                else
                {
                    left = rectLeft;
                    top = rectTop;
                    // Example: a rectangle of (12, 3, w, 60) gives an offset of 12 and a caret
                    // margin of (12, 3).
                    height = rectHeight;
                }
                ((SubjectBase<double>)this.liveTextGridVerticalOffset).OnNext(height * 0.2);
                ((SubjectBase<Tuple<double, double, double, double>>)this.carat.margin).OnNext(new Tuple<double, double, double, double>(left, top + 0.0, 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Maps each selection change to true, one of the three caret move sources.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SelectionToTrue : FSharpFunc<FSharpOption<Tuple<int, int>>, bool>
        {
            [DebuggerNonUserCode]
            internal SelectionToTrue()
            {
            }

            public override bool Invoke(FSharpOption<Tuple<int, int>> _arg5)
            {
                return true;
            }

            internal static readonly SelectionToTrue Instance = new SelectionToTrue();
        }

        /// <summary>
        /// Maps each applied pen size to false, one of the three caret move sources.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class PenSizeToFalse : FSharpFunc<PenSize, bool>
        {
            [DebuggerNonUserCode]
            internal PenSizeToFalse()
            {
            }

            public override bool Invoke(PenSize _arg6)
            {
                return false;
            }

            internal static readonly PenSizeToFalse Instance = new PenSizeToFalse();
        }

        /// <summary>
        /// Maps each caratRefresh emission to false.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ObjectToFalse : FSharpFunc<object, bool>
        {
            [DebuggerNonUserCode]
            internal ObjectToFalse()
            {
            }

            public override bool Invoke(object _arg7)
            {
                return false;
            }

            internal static readonly ObjectToFalse Instance = new ObjectToFalse();
        }

        /// <summary>
        /// Writes each press or release result into isDragging.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetDragging : FSharpFunc<bool, unit>
        {
            public BehaviorSubject<bool> bs;

            [DebuggerNonUserCode]
            internal SetDragging(BehaviorSubject<bool> bs)
            {
                this.bs = bs;
            }

            public override unit Invoke(bool value)
            {
                ((SubjectBase<bool>)this.bs).OnNext(value);
                return null;
            }
        }

        /// <summary>
        /// A press on the circle starts a drag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class MoveCircleDownToTrue : FSharpFunc<MouseArgs, bool>
        {
            [DebuggerNonUserCode]
            internal MoveCircleDownToTrue()
            {
            }

            public override bool Invoke(MouseArgs _arg8)
            {
                return true;
            }

            internal static readonly MoveCircleDownToTrue Instance = new MoveCircleDownToTrue();
        }

        /// <summary>
        /// A release on the circle ends a drag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class MoveCircleUpToFalse : FSharpFunc<MouseArgs, bool>
        {
            [DebuggerNonUserCode]
            internal MoveCircleUpToFalse()
            {
            }

            public override bool Invoke(MouseArgs _arg9)
            {
                return false;
            }

            internal static readonly MoveCircleUpToFalse Instance = new MoveCircleUpToFalse();
        }

        /// <summary>
        /// A release anywhere on the preview also ends a drag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class PreviewUpToFalse : FSharpFunc<MouseArgs, bool>
        {
            [DebuggerNonUserCode]
            internal PreviewUpToFalse()
            {
            }

            public override bool Invoke(MouseArgs _arg10)
            {
                return false;
            }

            internal static readonly PreviewUpToFalse Instance = new PreviewUpToFalse();
        }

        /// <summary>
        /// Second stage of a curried two-argument formatter, applying the second number to the
        /// partly applied format.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class DragLogSecondArg : FSharpFunc<double, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<double, string> format;

            [DebuggerNonUserCode]
            internal DragLogSecondArg([In] FSharpFunc<double, string> format)
            {
                this.format = format;
            }

            public override string Invoke(double arg20)
            {
                return this.format.@Invoke(arg20);
            }
        }

        /// <summary>
        /// First stage of the curried formatter. It applies the first number and wraps the rest in
        /// DragLogSecondArg.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class DragLogFirstArg : FSharpFunc<double, FSharpFunc<double, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<double, FSharpFunc<double, string>> format;

            [DebuggerNonUserCode]
            internal DragLogFirstArg([In] FSharpFunc<double, FSharpFunc<double, string>> format)
            {
                this.format = format;
            }

            public override FSharpFunc<double, string> Invoke(double arg10)
            {
                FSharpFunc<double, string> rest = this.format.@Invoke(arg10);
                return new TextSurface.DragLogSecondArg(rest);
            }
        }

        /// <summary>
        /// Moves the live grid while the circle is dragged, keeping the same displacement between
        /// pointer and grid that existed at the press.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class DragLiveTextGrid<Keys, NativeBitmapImage> : FSharpFunc<Tuple<Point, Tuple<Point, Point>>, unit>
        {
            public BehaviorSubject<double> liveTextGridVerticalOffset;
            public Container<Keys, NativeBitmapImage> tbContainer;
            public Container<Keys, NativeBitmapImage> liveTextGrid;
            public FSharpRef<TextItem> textBoxTag;

            [DebuggerNonUserCode]
            internal DragLiveTextGrid([In] BehaviorSubject<double> liveTextGridVerticalOffset, [In] Container<Keys, NativeBitmapImage> tbContainer, [In] Container<Keys, NativeBitmapImage> liveTextGrid, [In] FSharpRef<TextItem> textBoxTag)
            {
                this.liveTextGridVerticalOffset = liveTextGridVerticalOffset;
                this.tbContainer = tbContainer;
                this.liveTextGrid = liveTextGrid;
                this.textBoxTag = textBoxTag;
            }

            public override unit Invoke(Tuple<Point, Tuple<Point, Point>> tupledArg)
            {
                Point pointer = tupledArg.Item1;
                Point startGrid = tupledArg.Item2.Item2;
                Point startPointer = tupledArg.Item2.Item1;
                // New origin = start origin + pointer travel. Example: start origin (-100, -200),
                // press at (310, 215), pointer now at (330, 205), giving (-80, -210).
                double left = startGrid.X - (startPointer.X - pointer.X);
                // The box margin is reset to (400, 400 - offset) on each move, so it follows the
                // current caret offset during the drag.
                double top = startGrid.Y - (startPointer.Y - pointer.Y);
                ((SubjectBase<Tuple<double, double, double, double>>)this.tbContainer.margin).OnNext(new Tuple<double, double, double, double>(400.0, 400.0 - this.liveTextGridVerticalOffset.Value, 0.0, 0.0));
                Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<double, FSharpFunc<double, string>>, Microsoft.FSharp.Core.Unit, string, string> format = new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<double, FSharpFunc<double, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<double, double>>("moveCircle.mouseDown-liveTextGrid.margin.OnNext (%f, %f)");
                FSharpFunc<double, FSharpFunc<double, string>> formatter = PrintfModule.PrintFormatToStringThen<FSharpFunc<double, FSharpFunc<double, string>>>(format);
                string message = FSharpFunc<double, double>.InvokeFast<string>(new TextSurface.DragLogFirstArg(formatter), left - 400.0, top - 400.0);
                ((SubjectBase<Tuple<double, double, double, double>>)this.liveTextGrid.margin).OnNext(new Tuple<double, double, double, double>(left, top, 0.0, 0.0));
                TextItem contents = this.textBoxTag.contents;
                var Text = contents.Text;
                var Size = contents.Size;
                var Color = contents.Color;
                // The tag stores the on-screen position, which is the grid origin plus 400. In the
                // example above that is (320, 190).
                this.textBoxTag.contents = new TextItem(Text, Size, new Point(left + 400.0, top + 400.0), Color);
                return null;
            }
        }

        /// <summary>
        /// Lets pointer pairs through only while the current isDragging value is true.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsDragging : FSharpFunc<Tuple<Point, Tuple<Point, Point>>, bool>
        {
            public BehaviorSubject<bool> isDragging;

            [DebuggerNonUserCode]
            internal IsDragging(BehaviorSubject<bool> isDragging)
            {
                this.isDragging = isDragging;
            }

            public override bool Invoke(Tuple<Point, Tuple<Point, Point>> _arg11)
            {
                return this.isDragging.Value;
            }
        }

        /// <summary>
        /// Captures the pointer and the live grid origin at a press on the circle, for use as the
        /// start of a drag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class DragStartPoints<Keys, NativeBitmapImage> : FSharpFunc<MouseArgs, Tuple<Point, Point>>
        {
            public Container<Keys, NativeBitmapImage> liveTextGrid;
            public Container<Keys, NativeBitmapImage> moveCircle;

            [DebuggerNonUserCode]
            internal DragStartPoints([In] Container<Keys, NativeBitmapImage> liveTextGrid, [In] Container<Keys, NativeBitmapImage> moveCircle)
            {
                this.liveTextGrid = liveTextGrid;
                this.moveCircle = moveCircle;
            }

            public override Tuple<Point, Point> Invoke(MouseArgs args)
            {
                Tuple<double, double, double, double> gridMargin = this.liveTextGrid.margin.Value;
                double gridTop = gridMargin.Item2;
                double gridLeft = gridMargin.Item1;
                Tuple<double, double, double, double> circleMargin = this.moveCircle.margin.Value;
                double circleTop = circleMargin.Item2;
                double circleLeft = circleMargin.Item1;
                // The event point is offset by both the grid margin and the circle margin.
                // Example: point (5, 5), grid (-100, -200) and circle (355, 355) give a pointer of
                // (260, 160) and an origin of (-100, -200).
                return new Tuple<Point, Point>(new Point(args.point.X + gridLeft + circleLeft, args.point.Y + gridTop + circleTop), new Point(gridLeft, gridTop));
            }
        }

        /// <summary>
        /// Extracts the point from a mouse move on the preview.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class MouseMovePoint : FSharpFunc<MouseArgs, Point>
        {
            [DebuggerNonUserCode]
            internal MouseMovePoint()
            {
            }

            public override Point Invoke(MouseArgs args)
            {
                return args.point;
            }

            internal static readonly MouseMovePoint Instance = new MouseMovePoint();
        }

        /// <summary>
        /// Marks a press on the circle as handled through the event's setHandled callback.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetMouseHandled : FSharpFunc<MouseArgs, unit>
        {
            [DebuggerNonUserCode]
            internal SetMouseHandled()
            {
            }

            public override unit Invoke(MouseArgs args)
            {
                args.setHandled.@Invoke(null);
                return null;
            }

            internal static readonly SetMouseHandled Instance = new SetMouseHandled();
        }

        /// <summary>
        /// Shows the circle when the live text has at least one character and hides it when the
        /// text is empty.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ShowMoveCircle<Keys, NativeBitmapImage> : FSharpFunc<string, unit>
        {
            public Container<Keys, NativeBitmapImage> moveCircle;

            [DebuggerNonUserCode]
            internal ShowMoveCircle([In] Container<Keys, NativeBitmapImage> moveCircle)
            {
                this.moveCircle = moveCircle;
            }

            public override unit Invoke(string str)
            {
                ((SubjectBase<bool>)this.moveCircle.visible).OnNext(str.Length > 0);
                return null;
            }
        }

        /// <summary>
        /// Makes the live box editable only when the brush mode's union tag is 5.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetEditable : FSharpFunc<BrushMode, unit>
        {
            public TextBox tb;

            [DebuggerNonUserCode]
            internal SetEditable([In] TextBox tb)
            {
                this.tb = tb;
            }

            public override unit Invoke(BrushMode brushMode)
            {
                BehaviorSubject<bool> subject = this.tb.editable;
                int num;
                if (brushMode.Tag == 5)
                {
                    num = 1;
                }
                else
                {
                    num = 0;
                }
                ((SubjectBase<bool>)subject).OnNext(num != 0);
                return null;
            }
        }

        /// <summary>
        /// Applies a pen size to the live surface. It pushes the font sizes, circle size and
        /// position, and textBoxTag size first, and emits on penSizeDelayed last, so caret
        /// repositioning sees the new font size.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ApplyPenSize<Keys, NativeBitmapImage> : FSharpFunc<PenSize, unit>
        {
            public Subject<PenSize> penSizeDelayed;
            public TextBox tb;
            public TextBox shadowTextBox;
            public Container<Keys, NativeBitmapImage> moveCircle;
            public FSharpRef<TextItem> textBoxTag;

            [DebuggerNonUserCode]
            internal ApplyPenSize([In] Subject<PenSize> penSizeDelayed, [In] TextBox tb, [In] TextBox shadowTextBox, [In] Container<Keys, NativeBitmapImage> moveCircle, [In] FSharpRef<TextItem> textBoxTag)
            {
                this.penSizeDelayed = penSizeDelayed;
                this.tb = tb;
                this.shadowTextBox = shadowTextBox;
                this.moveCircle = moveCircle;
                this.textBoxTag = textBoxTag;
            }

            public override unit Invoke(PenSize size)
            {
                double sizeNum = TextSurface.sizeToNum.@Invoke(size);
                // The circle scale is at least 3. Factors of 0.407, 0.795 and 1.553 all give 3,
                // which means a 36 by 36 circle at margin (355, 355). Factor 5.930 gives about
                // 71.2 by 71.2 at about (311.1, 311.1).
                double circleSize = Math.Max(3.0, sizeNum);
                ((SubjectBase<double>)this.tb.fontSize).OnNext(TextSurface.sizeToNum.@Invoke(size) * 30.0);
                ((SubjectBase<double>)this.shadowTextBox.fontSize).OnNext(TextSurface.sizeToNum.@Invoke(size) * 30.0);
                ((SubjectBase<FSharpOption<double>>)this.moveCircle.width).OnNext(FSharpOption<double>.Some(circleSize * 12.0));
                ((SubjectBase<FSharpOption<double>>)this.moveCircle.height).OnNext(FSharpOption<double>.Some(circleSize * 12.0));
                ((SubjectBase<Tuple<double, double, double, double>>)this.moveCircle.margin).OnNext(new Tuple<double, double, double, double>(400.0 - circleSize * 15.0, 400.0 - circleSize * 15.0, 0.0, 0.0));
                // Only the Size field changes in the tag; text, position and colour are copied.
                TextItem contents = this.textBoxTag.contents;
                var Text = contents.Text;
                var Size = size;
                var Position = contents.Position;
                var Color = contents.Color;
                this.textBoxTag.contents = new TextItem(Text, Size, Position, Color);
                ((SubjectBase<PenSize>)this.penSizeDelayed).OnNext(size);
                return null;
            }
        }

        /// <summary>
        /// Applies a pen colour to the live text, to the circle's fill and to the Color field of
        /// textBoxTag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ApplyPenColor<Keys, NativeBitmapImage> : FSharpFunc<ViewModel.Color, unit>
        {
            public TextBox tb;
            public Container<Keys, NativeBitmapImage> moveCircleCircle;
            public FSharpRef<TextItem> textBoxTag;

            [DebuggerNonUserCode]
            internal ApplyPenColor([In] TextBox tb, [In] Container<Keys, NativeBitmapImage> moveCircleCircle, [In] FSharpRef<TextItem> textBoxTag)
            {
                this.tb = tb;
                this.moveCircleCircle = moveCircleCircle;
                this.textBoxTag = textBoxTag;
            }

            public override unit Invoke(ViewModel.Color col)
            {
                ((SubjectBase<CrossPlatformUI.Color>)this.tb.color).OnNext(ViewModel.Utils.VMColorToCPColor(col));
                ((SubjectBase<FSharpOption<CrossPlatformUI.Color>>)this.moveCircleCircle.background).OnNext(FSharpOption<CrossPlatformUI.Color>.Some(ViewModel.Utils.VMColorToCPColor(col)));
                TextItem contents = this.textBoxTag.contents;
                var Text = contents.Text;
                var Size = contents.Size;
                var Position = contents.Position;
                var Color = ViewModel.Utils.VMColorToCPColor(col);
                this.textBoxTag.contents = new TextItem(Text, Size, Position, Color);
                return null;
            }
        }

        /// <summary>
        /// Sets the live grid hover flag to true on mouse enter.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetMouseOnLiveGrid : FSharpFunc<MouseArgs, unit>
        {
            public BehaviorSubject<bool> bs;

            [DebuggerNonUserCode]
            internal SetMouseOnLiveGrid(BehaviorSubject<bool> bs)
            {
                this.bs = bs;
            }

            public override unit Invoke(MouseArgs _arg13)
            {
                ((SubjectBase<bool>)this.bs).OnNext(true);
                return null;
            }
        }

        /// <summary>
        /// Sets the live grid hover flag to false on mouse leave.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ClearMouseOnLiveGrid : FSharpFunc<MouseArgs, unit>
        {
            public BehaviorSubject<bool> bs;

            [DebuggerNonUserCode]
            internal ClearMouseOnLiveGrid(BehaviorSubject<bool> bs)
            {
                this.bs = bs;
            }

            public override unit Invoke(MouseArgs _arg14)
            {
                ((SubjectBase<bool>)this.bs).OnNext(false);
                return null;
            }
        }

        /// <summary>
        /// Shows or hides the cursor marker.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ShowCursorRect<Keys, NativeBitmapImage> : FSharpFunc<bool, unit>
        {
            public Container<Keys, NativeBitmapImage> cursorRect;

            [DebuggerNonUserCode]
            internal ShowCursorRect([In] Container<Keys, NativeBitmapImage> cursorRect)
            {
                this.cursorRect = cursorRect;
            }

            public override unit Invoke(bool mouseOnSurf)
            {
                ((SubjectBase<bool>)this.cursorRect.visible).OnNext(mouseOnSurf);
                return null;
            }
        }

        /// <summary>
        /// Gives the cursor marker's visibility from (isTextMode, mouseOnSurface). The result is
        /// true only when both are true.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class CursorVisibleFilter : FSharpFunc<Tuple<bool, bool>, bool>
        {
            [DebuggerNonUserCode]
            internal CursorVisibleFilter()
            {
            }

            public override bool Invoke(Tuple<bool, bool> tupledArg)
            {
                bool isTextMode = tupledArg.Item1;
                bool mouseOnSurface = tupledArg.Item2;
                bool result;
                if (isTextMode)
                {
                    result = mouseOnSurface;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            internal static readonly CursorVisibleFilter Instance = new CursorVisibleFilter();
        }

        /// <summary>
        /// Gives (mouseOnLiveGrid, mouseOnPreview) → bool. Being over the live grid always yields
        /// false; otherwise the preview hover value is passed through.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class MouseOnPreviewOnly : FSharpFunc<Tuple<bool, bool>, bool>
        {
            [DebuggerNonUserCode]
            internal MouseOnPreviewOnly()
            {
            }

            public override bool Invoke(Tuple<bool, bool> tupledArg)
            {
                bool mouseOnLiveGrid = tupledArg.Item1;
                bool mouseOnPreview = tupledArg.Item2;
                bool result;
                if (mouseOnLiveGrid)
                {
                    result = false;
                }
                else
                {
                    result = mouseOnPreview;
                }
                return result;
            }

            internal static readonly MouseOnPreviewOnly Instance = new MouseOnPreviewOnly();
        }

        /// <summary>
        /// Compares each brush mode with the captured one, Text in the cursor wiring, using F#
        /// generic equality.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsCursorBrushMode : FSharpFunc<BrushMode, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public BrushMode x;

            [DebuggerNonUserCode]
            internal IsCursorBrushMode(BrushMode x)
            {
                this.x = x;
            }

            public override bool Invoke(BrushMode y)
            {
                return this.x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        /// <summary>
        /// Sizes the live grid to the preview size plus 400 in each direction. From the text box's
        /// origin at 400, the grid then still extends a full preview width and height.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SizeLiveTextGrid<Keys, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, unit>
        {
            public Container<Keys, NativeBitmapImage> liveTextGrid;

            [DebuggerNonUserCode]
            internal SizeLiveTextGrid([In] Container<Keys, NativeBitmapImage> liveTextGrid)
            {
                this.liveTextGrid = liveTextGrid;
            }

            public override unit Invoke(Tuple<double, double> tupledArg)
            {
                double height = tupledArg.Item1;
                double width = tupledArg.Item2;
                ((SubjectBase<FSharpOption<double>>)this.liveTextGrid.width).OnNext(FSharpOption<double>.Some(width + 400.0));
                ((SubjectBase<FSharpOption<double>>)this.liveTextGrid.height).OnNext(FSharpOption<double>.Some(height + 400.0));
                return null;
            }
        }

        /// <summary>
        /// Unwraps a width; it runs only after HasWidth has filtered out None.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class WidthValue : FSharpFunc<FSharpOption<double>, double>
        {
            [DebuggerNonUserCode]
            internal WidthValue()
            {
            }

            public override double Invoke(FSharpOption<double> w)
            {
                return w.Value;
            }

            internal static readonly WidthValue Instance = new WidthValue();
        }

        /// <summary>
        /// Passes only widths that are Some.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class HasWidth : FSharpFunc<FSharpOption<double>, bool>
        {
            [DebuggerNonUserCode]
            internal HasWidth()
            {
            }

            public override bool Invoke(FSharpOption<double> w)
            {
                return w != null;
            }

            internal static readonly HasWidth Instance = new HasWidth();
        }

        /// <summary>
        /// Unwraps a height; it runs only after HasHeight has filtered out None.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class HeightValue : FSharpFunc<FSharpOption<double>, double>
        {
            [DebuggerNonUserCode]
            internal HeightValue()
            {
            }

            public override double Invoke(FSharpOption<double> h)
            {
                return h.Value;
            }

            internal static readonly HeightValue Instance = new HeightValue();
        }

        /// <summary>
        /// Passes only heights that are Some.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class HasHeight : FSharpFunc<FSharpOption<double>, bool>
        {
            [DebuggerNonUserCode]
            internal HasHeight()
            {
            }

            public override bool Invoke(FSharpOption<double> h)
            {
                return h != null;
            }

            internal static readonly HasHeight Instance = new HasHeight();
        }

        /// <summary>
        /// Places the cursor marker's top-left corner at the mouse point.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class MoveCursorRect<Keys, NativeBitmapImage> : FSharpFunc<MouseArgs, unit>
        {
            public Container<Keys, NativeBitmapImage> cursorRect;

            [DebuggerNonUserCode]
            internal MoveCursorRect([In] Container<Keys, NativeBitmapImage> cursorRect)
            {
                this.cursorRect = cursorRect;
            }

            public override unit Invoke(MouseArgs args)
            {
                Point point = args.point;
                ((SubjectBase<Tuple<double, double, double, double>>)this.cursorRect.margin).OnNext(new Tuple<double, double, double, double>(point.X, point.Y, 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Keeps canvas children that are not equal to the erased content, using F# generic
        /// equality.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsOtherContent<Keys, NativeBitmapImage> : FSharpFunc<Content<Keys, NativeBitmapImage>, bool>
        {
            public Content<Keys, NativeBitmapImage> content;

            [DebuggerNonUserCode]
            internal IsOtherContent([In] Content<Keys, NativeBitmapImage> content)
            {
                this.content = content;
            }

            public override bool Invoke(Content<Keys, NativeBitmapImage> x)
            {
                return !this.content.Equals((object)x, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        /// <summary>
        /// Keeps pairs whose content is not equal to the erased content. The TextItem half is not
        /// compared.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsOtherTextItem<Keys, NativeBitmapImage> : FSharpFunc<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, bool>
        {
            public Content<Keys, NativeBitmapImage> content;

            [DebuggerNonUserCode]
            internal IsOtherTextItem([In] Content<Keys, NativeBitmapImage> content)
            {
                this.content = content;
            }

            public override bool Invoke(Tuple<TextItem, Content<Keys, NativeBitmapImage>> tupledArg)
            {
                TextItem textItem = tupledArg.Item1;
                Content<Keys, NativeBitmapImage> itemContent = tupledArg.Item2;
                return !itemContent.Equals((object)this.content, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        /// <summary>
        /// Extracts the TextItem from each remaining pair to build the undo snapshot after an
        /// erase.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ErasedItemText<Keys, NativeBitmapImage> : FSharpFunc<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>
        {
            [DebuggerNonUserCode]
            internal ErasedItemText()
            {
            }

            public override TextItem Invoke(Tuple<TextItem, Content<Keys, NativeBitmapImage>> tupledArg)
            {
                return tupledArg.Item1;
            }

            internal static readonly ErasedItemText<Keys, NativeBitmapImage> Instance = new ErasedItemText<Keys, NativeBitmapImage>();
        }

        /// <summary>
        /// Erases the committed item under a point. It hit-tests the commit canvas, checks that the
        /// mode is Eraser, removes the content from the children and from textItems, and records an
        /// undo state.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class EraseAtPoint<Keys, NativeBitmapImage> : FSharpFunc<Point, unit>
        {
            public BehaviorSubject<BrushMode> brushMode;
            public FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState;
            public Container<Keys, NativeBitmapImage> commitCanvasContainer;
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;

            [DebuggerNonUserCode]
            internal EraseAtPoint([In] BehaviorSubject<BrushMode> brushMode, [In] FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState, [In] Container<Keys, NativeBitmapImage> commitCanvasContainer, [In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, [In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems)
            {
                this.brushMode = brushMode;
                this.addNewUndoState = addNewUndoState;
                this.commitCanvasContainer = commitCanvasContainer;
                this.commitCanvasChildren = commitCanvasChildren;
                this.textItems = textItems;
            }

            public override unit Invoke(Point pos)
            {
                // inputHitTest returns None when no committed content is under the point, and the
                // handler then does nothing.
                FSharpOption<Content<Keys, NativeBitmapImage>> hit = this.commitCanvasContainer.inputHitTest.Value.@Invoke(pos);
                if (hit == null)
                {
                    return null;
                }
                Content<Keys, NativeBitmapImage> content = hit.Value;
                BrushMode currentMode = this.brushMode.Value;
                BrushMode eraserMode = BrushMode.Eraser;
                // The mode is checked after the hit test because eraseMousePos can emit in any
                // mode. Outside Eraser mode nothing changes.
                if (!currentMode.Equals((object)eraserMode, LanguagePrimitives.GenericEqualityComparer))
                {
                    return null;
                }
                ((SubjectBase<Content<Keys, NativeBitmapImage>[]>)this.commitCanvasChildren).OnNext(ArrayModule.Filter<Content<Keys, NativeBitmapImage>>(new TextSurface.IsOtherContent<Keys, NativeBitmapImage>(content), this.commitCanvasChildren.Value));
                // Removes from textItems each pair whose content equals the hit content, keeping
                // the list in step with the filtered children.
                this.textItems.contents = ListModule.Filter<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>(new TextSurface.IsOtherTextItem<Keys, NativeBitmapImage>(content), this.textItems.contents);
                // One undo state is pushed for each erased item, so drag-erasing across three
                // items records three states.
                return this.addNewUndoState.@Invoke(ListModule.ToArray<TextItem>(ListModule.Map<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>(TextSurface.ErasedItemText<Keys, NativeBitmapImage>.Instance, this.textItems.contents)));
            }
        }

        /// <summary>
        /// Extracts the press point on the commit canvas for erasing.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class EraseMouseDownPoint : FSharpFunc<MouseArgs, Point>
        {
            [DebuggerNonUserCode]
            internal EraseMouseDownPoint()
            {
            }

            public override Point Invoke(MouseArgs args)
            {
                return args.point;
            }

            internal static readonly EraseMouseDownPoint Instance = new EraseMouseDownPoint();
        }

        /// <summary>
        /// Extracts the move point on the commit canvas for drag-erasing.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class EraseMouseMovePoint : FSharpFunc<MouseArgs, Point>
        {
            [DebuggerNonUserCode]
            internal EraseMouseMovePoint()
            {
            }

            public override Point Invoke(MouseArgs args)
            {
                return args.point;
            }

            internal static readonly EraseMouseMovePoint Instance = new EraseMouseMovePoint();
        }

        /// <summary>
        /// Passes moves only while the left button is down.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsLeftButtonDown : FSharpFunc<MouseArgs, bool>
        {
            [DebuggerNonUserCode]
            internal IsLeftButtonDown()
            {
            }

            public override bool Invoke(MouseArgs args)
            {
                return args.leftButtonDown;
            }

            internal static readonly IsLeftButtonDown Instance = new IsLeftButtonDown();
        }

        /// <summary>
        /// Adds one stored item to the commit canvas and to textItems. Both initial loading and
        /// RestoreUndoState use it.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class AddInitialTextItem<Keys, NativeBitmapImage> : FSharpFunc<TextItem, unit>
        {
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;

            [DebuggerNonUserCode]
            internal AddInitialTextItem([In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, [In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems)
            {
                this.commitCanvasChildren = commitCanvasChildren;
                this.textItems = textItems;
            }

            public override unit Invoke(TextItem ti)
            {
                Content<Keys, NativeBitmapImage> content = TextSurface.textItemToUIElement<Keys, NativeBitmapImage>(ti);
                CrossPlatformUI.addChild<Keys, NativeBitmapImage>(this.commitCanvasChildren, content);
                // The pair is consed onto the head, so adding items in order leaves the last one
                // first in the list.
                this.textItems.contents = FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>.Cons(new Tuple<TextItem, Content<Keys, NativeBitmapImage>>(ti, content), this.textItems.contents);
                return null;
            }
        }

        /// <summary>
        /// Extracts the TextItem from each pair for the undo state recorded after loading.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class InitialItemText<Keys, NativeBitmapImage> : FSharpFunc<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>
        {
            [DebuggerNonUserCode]
            internal InitialItemText()
            {
            }

            public override TextItem Invoke(Tuple<TextItem, Content<Keys, NativeBitmapImage>> tupledArg)
            {
                return tupledArg.Item1;
            }

            internal static readonly InitialItemText<Keys, NativeBitmapImage> Instance = new InitialItemText<Keys, NativeBitmapImage>();
        }

        /// <summary>
        /// Completion callback that does nothing, used for the fade-out animation.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class NoOp : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        {
            [DebuggerNonUserCode]
            internal NoOp()
            {
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                return null;
            }

            internal static readonly NoOp Instance = new NoOp();
        }

        /// <summary>
        /// Extracts the TextItem from each pair for the undo state recorded after a commit.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class CommittedItemText<Keys, NativeBitmapImage> : FSharpFunc<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>
        {
            [DebuggerNonUserCode]
            internal CommittedItemText()
            {
            }

            public override TextItem Invoke(Tuple<TextItem, Content<Keys, NativeBitmapImage>> tupledArg)
            {
                return tupledArg.Item1;
            }

            internal static readonly CommittedItemText<Keys, NativeBitmapImage> Instance = new CommittedItemText<Keys, NativeBitmapImage>();
        }

        /// <summary>
        /// Commits the pending live text when the window loses focus.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class CommitOnFocusLost<Keys, NativeBitmapImage> : FSharpFunc<bool, unit>
        {
            public BehaviorSubject<FadingInkMode> fadingInkMode;
            public BehaviorSubject<ViewModel.Color> penColor;
            public FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState;
            public FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger;
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren;
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;
            public BehaviorSubject<PenSize> penSize;
            public BehaviorSubject<double> liveTextGridVerticalOffset;
            public TextBox tb;
            public Container<Keys, NativeBitmapImage> liveTextGrid;

            [DebuggerNonUserCode]
            internal CommitOnFocusLost([In] BehaviorSubject<FadingInkMode> fadingInkMode, [In] BehaviorSubject<ViewModel.Color> penColor, [In] FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState, [In] FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger, [In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, [In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren, [In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems, [In] BehaviorSubject<PenSize> penSize, [In] BehaviorSubject<double> liveTextGridVerticalOffset, [In] TextBox tb, [In] Container<Keys, NativeBitmapImage> liveTextGrid)
            {
                this.fadingInkMode = fadingInkMode;
                this.penColor = penColor;
                this.addNewUndoState = addNewUndoState;
                this.logger = logger;
                this.commitCanvasChildren = commitCanvasChildren;
                this.fadingCanvasChildren = fadingCanvasChildren;
                this.textItems = textItems;
                this.penSize = penSize;
                this.liveTextGridVerticalOffset = liveTextGridVerticalOffset;
                this.tb = tb;
                this.liveTextGrid = liveTextGrid;
            }

            public override unit Invoke(bool x)
            {
                // x is always false here, because the stream is filtered to false values.
                TextSurface.commitTextIfNotEmpty<Keys, NativeBitmapImage>(this.penColor, this.logger, this.fadingInkMode, this.addNewUndoState, this.textItems, this.penSize, this.liveTextGridVerticalOffset, this.tb, this.commitCanvasChildren, this.fadingCanvasChildren, this.liveTextGrid, null);
                return null;
            }
        }

        /// <summary>
        /// Lets only false focus values through, that is, losses of focus.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsNotFocused : FSharpFunc<bool, bool>
        {
            [DebuggerNonUserCode]
            internal IsNotFocused()
            {
            }

            public override bool Invoke(bool value)
            {
                return !value;
            }

            internal static readonly IsNotFocused Instance = new IsNotFocused();
        }

        /// <summary>
        /// Second stage of a curried two-argument formatter, applying the second number.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ClickLogSecondArg : FSharpFunc<double, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<double, string> format;

            [DebuggerNonUserCode]
            internal ClickLogSecondArg([In] FSharpFunc<double, string> format)
            {
                this.format = format;
            }

            public override string Invoke(double arg20)
            {
                return this.format.@Invoke(arg20);
            }
        }

        /// <summary>
        /// First stage of the curried formatter. It applies the first number and wraps the rest in
        /// ClickLogSecondArg.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ClickLogFirstArg : FSharpFunc<double, FSharpFunc<double, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<double, FSharpFunc<double, string>> format;

            [DebuggerNonUserCode]
            internal ClickLogFirstArg([In] FSharpFunc<double, FSharpFunc<double, string>> format)
            {
                this.format = format;
            }

            public override FSharpFunc<double, string> Invoke(double arg10)
            {
                FSharpFunc<double, string> rest = this.format.@Invoke(arg10);
                return new TextSurface.ClickLogSecondArg(rest);
            }
        }

        /// <summary>
        /// Handles a press on the preview in text mode. It commits the pending text, moves the live
        /// grid so the box starts at the click, updates textBoxTag and requests focus for the box.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class PlaceTextBox<Keys, NativeBitmapImage> : FSharpFunc<MouseArgs, unit>
        {
            public BehaviorSubject<BrushMode> brushMode;
            public BehaviorSubject<FadingInkMode> fadingInkMode;
            public BehaviorSubject<ViewModel.Color> penColor;
            public FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState;
            public FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger;
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren;
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;
            public BehaviorSubject<PenSize> penSize;
            public BehaviorSubject<double> liveTextGridVerticalOffset;
            public TextBox tb;
            public Container<Keys, NativeBitmapImage> tbContainer;
            public Container<Keys, NativeBitmapImage> liveTextGrid;
            public FSharpRef<TextItem> textBoxTag;

            [DebuggerNonUserCode]
            internal PlaceTextBox([In] BehaviorSubject<BrushMode> brushMode, [In] BehaviorSubject<FadingInkMode> fadingInkMode, [In] BehaviorSubject<ViewModel.Color> penColor, [In] FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit> addNewUndoState, [In] FSharpFunc<Tuple<EpicPenCommonUtils.TelemetryEventType, string, FSharpMap<string, object>>, unit> logger, [In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, [In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> fadingCanvasChildren, [In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems, [In] BehaviorSubject<PenSize> penSize, [In] BehaviorSubject<double> liveTextGridVerticalOffset, [In] TextBox tb, [In] Container<Keys, NativeBitmapImage> tbContainer, [In] Container<Keys, NativeBitmapImage> liveTextGrid, [In] FSharpRef<TextItem> textBoxTag)
            {
                this.brushMode = brushMode;
                this.fadingInkMode = fadingInkMode;
                this.penColor = penColor;
                this.addNewUndoState = addNewUndoState;
                this.logger = logger;
                this.commitCanvasChildren = commitCanvasChildren;
                this.fadingCanvasChildren = fadingCanvasChildren;
                this.textItems = textItems;
                this.penSize = penSize;
                this.liveTextGridVerticalOffset = liveTextGridVerticalOffset;
                this.tb = tb;
                this.tbContainer = tbContainer;
                this.liveTextGrid = liveTextGrid;
                this.textBoxTag = textBoxTag;
            }

            public override unit Invoke(MouseArgs args)
            {
                BrushMode currentMode = this.brushMode.Value;
                BrushMode textMode = BrushMode.Text;
                // Presses in any other brush mode are ignored.
                if (currentMode.Equals((object)textMode, LanguagePrimitives.GenericEqualityComparer))
                {
                    // The commit must come first, because commitText reads the live grid margin
                    // and the vertical offset to place the committed copy. Moving the grid first
                    // would put the old text at the new click.
                    TextSurface.commitTextIfNotEmpty<Keys, NativeBitmapImage>(this.penColor, this.logger, this.fadingInkMode, this.addNewUndoState, this.textItems, this.penSize, this.liveTextGridVerticalOffset, this.tb, this.commitCanvasChildren, this.fadingCanvasChildren, this.liveTextGrid, null);
                    Point point = args.point;
                    // Left is shifted by factor - 2. Example: a click at (300, 200) with factor
                    // 1.553 gives left 299.55, and factor 0.407 gives 298.41.
                    double left = point.X + 5.0 / 5.0 * TextSurface.sizeToNum.@Invoke(this.penSize.Value) - 2.0;
                    // The box itself is reset to (400, 400 - offset) within the grid.
                    double top = point.Y;
                    ((SubjectBase<Tuple<double, double, double, double>>)this.tbContainer.margin).OnNext(new Tuple<double, double, double, double>(400.0, 400.0 - this.liveTextGridVerticalOffset.Value, 0.0, 0.0));
                    Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<double, FSharpFunc<double, string>>, Microsoft.FSharp.Core.Unit, string, string> format = new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<double, FSharpFunc<double, string>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<double, double>>("previewCanvasContainer.mouseDown-liveTextGrid.margin.OnNext (%f, %f)");
                    FSharpFunc<double, FSharpFunc<double, string>> formatter = PrintfModule.PrintFormatToStringThen<FSharpFunc<double, FSharpFunc<double, string>>>(format);
                    string message = FSharpFunc<double, double>.InvokeFast<string>(new TextSurface.ClickLogFirstArg(formatter), left - 400.0, top - 400.0);
                    ((SubjectBase<Tuple<double, double, double, double>>)this.liveTextGrid.margin).OnNext(new Tuple<double, double, double, double>(left - 400.0, top - 400.0, 0.0, 0.0));
                    // The grid was moved to (left - 400, top - 400), so the box lands on the
                    // click. The tag records (left, top), and focus is requested afterwards.
                    TextItem contents = this.textBoxTag.contents;
                    var Text = contents.Text;
                    var Size = contents.Size;
                    var Position = new Point(left, top);
                    var Color = contents.Color;
                    this.textBoxTag.contents = new TextItem(Text, Size, Position, Color);
                    ((SubjectBase<Microsoft.FSharp.Core.Unit>)this.tb.focus).OnNext(null);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Turns hit testing on the commit canvas on or off.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetCommitHitTest<Keys, NativeBitmapImage> : FSharpFunc<bool, unit>
        {
            public Container<Keys, NativeBitmapImage> commitCanvasContainer;

            [DebuggerNonUserCode]
            internal SetCommitHitTest([In] Container<Keys, NativeBitmapImage> commitCanvasContainer)
            {
                this.commitCanvasContainer = commitCanvasContainer;
            }

            public override unit Invoke(bool enabled)
            {
                ((SubjectBase<bool>)this.commitCanvasContainer.hitTestVisible).OnNext(enabled);
                return null;
            }
        }

        /// <summary>
        /// True for the Eraser brush mode and false for any other mode.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsEraserMode : FSharpFunc<BrushMode, bool>
        {
            [DebuggerNonUserCode]
            internal IsEraserMode()
            {
            }

            public override bool Invoke(BrushMode bm)
            {
                BrushMode eraserMode = BrushMode.Eraser;
                return bm.Equals((object)eraserMode, LanguagePrimitives.GenericEqualityComparer);
            }

            internal static readonly IsEraserMode Instance = new IsEraserMode();
        }

        /// <summary>
        /// Turns hit testing on the preview canvas on or off.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SetPreviewHitTest<Keys, NativeBitmapImage> : FSharpFunc<bool, unit>
        {
            public Container<Keys, NativeBitmapImage> previewCanvasContainer;

            [DebuggerNonUserCode]
            internal SetPreviewHitTest([In] Container<Keys, NativeBitmapImage> previewCanvasContainer)
            {
                this.previewCanvasContainer = previewCanvasContainer;
            }

            public override unit Invoke(bool enabled)
            {
                ((SubjectBase<bool>)this.previewCanvasContainer.hitTestVisible).OnNext(enabled);
                return null;
            }
        }

        /// <summary>
        /// Compares each brush mode with the captured one, Text in the preview wiring, using F#
        /// generic equality.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class IsPreviewBrushMode : FSharpFunc<BrushMode, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public BrushMode x;

            [DebuggerNonUserCode]
            internal IsPreviewBrushMode(BrushMode x)
            {
                this.x = x;
            }

            public override bool Invoke(BrushMode y)
            {
                return this.x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        /// <summary>
        /// Empties the commit canvas and textItems together. It leaves the fading canvas untouched
        /// and records no undo state.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class ClearSurface<Keys, NativeBitmapImage> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        {
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;

            [DebuggerNonUserCode]
            internal ClearSurface([In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, [In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems)
            {
                this.commitCanvasChildren = commitCanvasChildren;
                this.textItems = textItems;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                ((SubjectBase<Content<Keys, NativeBitmapImage>[]>)this.commitCanvasChildren).OnNext(Array.Empty<Content<Keys, NativeBitmapImage>>());
                this.textItems.contents = FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>.Empty;
                return null;
            }
        }

        /// <summary>
        /// Extracts the TextItem from each pair for GetTextItems.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class StoredItemText<Keys, NativeBitmapImage> : FSharpFunc<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>
        {
            [DebuggerNonUserCode]
            internal StoredItemText()
            {
            }

            public override TextItem Invoke(Tuple<TextItem, Content<Keys, NativeBitmapImage>> tupledArg)
            {
                return tupledArg.Item1;
            }

            internal static readonly StoredItemText<Keys, NativeBitmapImage> Instance = new StoredItemText<Keys, NativeBitmapImage>();
        }

        /// <summary>
        /// Reads the current TextItems from textItems.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class GetTextItems<Keys, NativeBitmapImage> : FSharpFunc<Microsoft.FSharp.Core.Unit, IEnumerable<TextItem>>
        {
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;

            [DebuggerNonUserCode]
            internal GetTextItems([In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems)
            {
                this.textItems = textItems;
            }

            public override IEnumerable<TextItem> Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                // Returns the mapped F# list, which is itself an IEnumerable, in list order with
                // the head first.
                return ListModule.Map<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, TextItem>(TextSurface.StoredItemText<Keys, NativeBitmapImage>.Instance, this.textItems.contents);
            }
        }

        /// <summary>
        /// Adds the content of a stored pair back to the commit canvas, leaving textItems
        /// unchanged.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class AddStoredChild<Keys, NativeBitmapImage> : FSharpFunc<Tuple<TextItem, Content<Keys, NativeBitmapImage>>, Microsoft.FSharp.Core.Unit>
        {
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;

            [DebuggerNonUserCode]
            internal AddStoredChild([In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren)
            {
                this.commitCanvasChildren = commitCanvasChildren;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<TextItem, Content<Keys, NativeBitmapImage>> tupledArg)
            {
                CrossPlatformUI.addChild<Keys, NativeBitmapImage>(this.commitCanvasChildren, tupledArg.Item2);
                return null;
            }
        }

        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed partial class RestoreUndoState<Keys, NativeBitmapImage> : FSharpFunc<TextItem[], Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// These are the same children subject and textItems reference that the surface writes
            /// elsewhere, so a restore is visible to EraseAtPoint, commitText and GetTextItems.
            /// </summary>
            public BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren;
            public FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems;

            [DebuggerNonUserCode]
            internal RestoreUndoState([In] BehaviorSubject<Content<Keys, NativeBitmapImage>[]> commitCanvasChildren, [In] FSharpRef<FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>> textItems)
            {
                this.commitCanvasChildren = commitCanvasChildren;
                this.textItems = textItems;
            }

            /// <summary>
            /// Replaces the committed text with the given items, as undo or redo left them. No
            /// undo state is recorded for it.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(TextItem[] items)
            {
                ((SubjectBase<Content<Keys, NativeBitmapImage>[]>)this.commitCanvasChildren).OnNext(Array.Empty<Content<Keys, NativeBitmapImage>>());
                // Both copies are emptied before rebuilding, so none of the old content survives a
                // restore.
                this.textItems.contents = FSharpList<Tuple<TextItem, Content<Keys, NativeBitmapImage>>>.Empty;
                AddInitialTextItem<Keys, NativeBitmapImage> addItem = new AddInitialTextItem<Keys, NativeBitmapImage>(this.commitCanvasChildren, this.textItems);
                // Items are added in array order. Each one is consed, so the last array element
                // ends up at the head of textItems.
                foreach (TextItem item in items)
                {
                    addItem.Invoke(item);
                }
                return null;
            }
        }
    }
}

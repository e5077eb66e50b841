/*
 * Builds a transparent overlay that draws a laser-pointer cursor (a circle plus a dot that follow
 * the global mouse) and fading ink trails for the pencil, highlighter and laser-pointer brush
 * modes. createHighlightedCursorSurface wires view-model subjects and pointer events to these
 * visuals. Each subscription is handed to addToDispList, and the function returns the root grid.
 * Pointer and stylus events on the root container feed a local down state and a stream of sample
 * arrays. Pairs of consecutive arrays become line segments on the current fading canvas. A
 * Guid-guarded async loop starts a new canvas every fadeTime, so each chunk of a stroke fades on
 * its own schedule. State shared between handlers lives in FSharpRef cells: the current chunk
 * canvas, the active stroke id, the laser-pointer trail canvas and the last laser-pointer mouse
 * location.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using AnimationStep = System.Tuple<CrossPlatformUI.AnimationType, Microsoft.FSharp.Core.FSharpOption<double>, double, Microsoft.FSharp.Core.FSharpOption<System.TimeSpan>, System.TimeSpan, CrossPlatformUI.AnimationEase, Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>;
using AnimationSubject = System.Reactive.Subjects.Subject<System.Tuple<CrossPlatformUI.AnimationType, Microsoft.FSharp.Core.FSharpOption<double>, double, Microsoft.FSharp.Core.FSharpOption<System.TimeSpan>, System.TimeSpan, CrossPlatformUI.AnimationEase, Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>;
using PointSample = System.Tuple<CrossPlatformUI.Point, Microsoft.FSharp.Core.FSharpOption<double>>;
using MouseLocation = Microsoft.FSharp.Core.FSharpOption<System.Tuple<double, double>>;
using RxObservable = FSharp.Control.Reactive.ObservableModule;
using FsObservable = Microsoft.FSharp.Control.ObservableModule;
using CommonUtils = EpicPenCommonUtils.Utils;

namespace InkWindow
{
    /// <summary>The module HighlightedCursorSurface.</summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class HighlightedCursorSurface
    {
        /// <summary>
        /// Wraps a C# delegate as an F# function value, because the FSharp.Core and
        /// FSharp.Control.Reactive calls in this file take FSharpFunc rather than Func; every
        /// lambda passed to them goes through here.
        /// </summary>
        private static FSharpFunc<T, TResult> func<T, TResult>(Func<T, TResult> f)
        {
            return FSharpFunc<T, TResult>.FromConverter(new Converter<T, TResult>(x => f(x)));
        }

        /// <summary>
        /// Each call returns a separate BehaviorSubject seeded with an empty array, so no two
        /// containers share a child list. Being a BehaviorSubject, it also gives late subscribers
        /// the current children.
        /// </summary>
        private static BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> emptyChildren<Keys, NativeBitmapImage>()
        {
            return new BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Keys, NativeBitmapImage>>());
        }

        /// <summary>
        /// Publishes a new filtered array rather than mutating the current one. Equality is F#
        /// structural equality through GenericEqualityComparer, so every child equal to content is
        /// dropped, not only the first. If content is absent, the same children are republished as
        /// a new array.
        /// </summary>
        private static void removeChild<Keys, NativeBitmapImage>(BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> children, CrossPlatformUI.Content<Keys, NativeBitmapImage> content)
        {
            children.OnNext(ArrayModule.Filter(func<CrossPlatformUI.Content<Keys, NativeBitmapImage>, bool>(x => !content.Equals(x, LanguagePrimitives.GenericEqualityComparer)), children.Value));
        }

        /// <summary>
        /// Sends one container animation as a one-item F# list. The step is an eight-field tuple,
        /// and .NET tuples nest an eighth item in a one-item Tuple as Rest, which is why onComplete
        /// is wrapped separately.
        /// </summary>
        private static void animateContainer<Keys, NativeBitmapImage>(
          CrossPlatformUI.Container<Keys, NativeBitmapImage> container
        , CrossPlatformUI.AnimationType animationType
        , FSharpOption<double> from
        , double to
        , FSharpOption<TimeSpan> delay
        , TimeSpan duration
        , CrossPlatformUI.AnimationEase ease
        , FSharpOption<FSharpFunc<Unit, Unit>> onComplete
        )
        {
            var step = new Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(
                container, animationType, from, to, delay, duration, ease, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(onComplete));
            container.animate.OnNext(ListModule.OfArray(new[] { step }));
        }

        /// <summary>
        /// Builds a shape animation with an explicit start value. The delay and completion callback
        /// are passed as null, which F# reads as None.
        /// </summary>
        private static AnimationStep shapeAnimation(CrossPlatformUI.AnimationType animationType, double from, double to, TimeSpan duration, CrossPlatformUI.AnimationEase ease)
        {
            return new AnimationStep(animationType, FSharpOption<double>.Some(from), to, null, duration, ease, null);
        }

        /// <summary>
        /// A fresh outline for a cursor circle or a fading segment.
        /// </summary>
        private static CrossPlatformUI.StrokeProperties newStroke(Unit unitVar)
        {
            return CrossPlatformUI.createStrokeProperties();
        }

        /// <summary>
        /// A circle drawn with the given outline, its top-left corner at position and its width and
        /// height in size, animated through animate.
        /// </summary>
        private static CrossPlatformUI.Content<Keys, NativeBitmapImage> circleContent<Keys, NativeBitmapImage>(AnimationSubject animate, CrossPlatformUI.StrokeProperties stroke, BehaviorSubject<CrossPlatformUI.Point> position, BehaviorSubject<CrossPlatformUI.Point> size)
        {
            return CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewContentShape(CrossPlatformUI.Shape.NewEllipse(stroke, new Tuple<BehaviorSubject<CrossPlatformUI.Point>, BehaviorSubject<CrossPlatformUI.Point>>(position, size)), animate);
        }

        /// <summary>
        /// One straight segment of a fading stroke.
        /// </summary>
        private static CrossPlatformUI.Content<Keys, NativeBitmapImage> lineContent<Keys, NativeBitmapImage>(CrossPlatformUI.StrokeProperties stroke, BehaviorSubject<CrossPlatformUI.Point> startPoint, BehaviorSubject<CrossPlatformUI.Point> endPoint, AnimationSubject animate)
        {
            return CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewContentShape(CrossPlatformUI.Shape.NewLine(stroke, new Tuple<BehaviorSubject<CrossPlatformUI.Point>, BehaviorSubject<CrossPlatformUI.Point>>(startPoint, endPoint)), animate);
        }

        /// <summary>
        /// Installs a new, empty canvas for the laser pointer's fading trail on top of the surface,
        /// and points the three refs at it; a canvas they pointed at before is left to its fade.
        /// </summary>
        private static void installFadingStrokeCanvas<Keys, NativeBitmapImage>(
          BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> parentChildren
        , FSharpRef<CrossPlatformUI.Container<Keys, NativeBitmapImage>> highlightedCursorFadingStrokeContainer
        , FSharpRef<BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>> highlightedCursorFadingStrokeChildren
        , FSharpRef<CrossPlatformUI.Content<Keys, NativeBitmapImage>> highlightedCursorFadingStrokeCanvas
        , Unit unitVar)
        {
            // The container is transparent and excluded from hit testing, so trails drawn on it do
            // not take pointer events away from parentContainer.
            var container = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
            container.name.OnNext(FSharpOption<string>.Some("highlightedCursorFadingStrokeContainer"));
            container.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
            container.hitTestVisible.OnNext(false);
            var children = emptyChildren<Keys, NativeBitmapImage>();
            var canvas = CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewCanvas(container, children);
            // All three refs are replaced together. createFadingCanvas reads the children ref, and
            // the mouse-up handler reads the container and canvas refs, so they must describe the
            // same canvas.
            highlightedCursorFadingStrokeContainer.contents = container;
            highlightedCursorFadingStrokeChildren.contents = children;
            highlightedCursorFadingStrokeCanvas.contents = canvas;
            // The canvas joins parentChildren only after the refs point at it, so anything reading
            // the refs from here on sees the installed canvas.
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(parentChildren, canvas);
        }

        /// <summary>
        /// Centres the laser pointer's circle and its dot on the mouse. The dot is as wide as the
        /// pointer's stroke.
        /// </summary>
        private static void centreCursorOnMouse<Keys, NativeBitmapImage>(
          ViewModel.ToolsViewModel viewModel
        , BehaviorSubject<bool> toolsTrackTheirOwnSize
        , CrossPlatformUI.Container<Keys, NativeBitmapImage> cursorCircleContainer
        , CrossPlatformUI.Container<Keys, NativeBitmapImage> dotContainer
        , CrossPlatformUI.Container<Keys, NativeBitmapImage> dotContainerChild
        , CrossPlatformUI.Container<Keys, NativeBitmapImage> dotContainerChildChild
        , ViewModel.BrushMode brushMode
        , CrossPlatformUI.Point currentSize
        , ViewModel.PenSize penSize
        , MouseLocation mouseLocation
        , Unit unitVar)
        {
            // mouseLocation must be Some; .Value on None would throw. The only caller checks
            // mouseLocation != null first.
            var x = mouseLocation.Value.Item1;
            var y = mouseLocation.Value.Item2;
            cursorCircleContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
            cursorCircleContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
            // Left/Top alignment makes the margin's first two values the top-left corner, and
            // subtracting half the size centres the circle. For example, with the mouse at (100,
            // 50) and a 20×20 circle, the margin is (90, 40, 0, 0).
            cursorCircleContainer.margin.OnNext(new Tuple<double, double, double, double>(x - currentSize.X / 2d, y - currentSize.Y / 2d, 0d, 0d));
            // The dot's diameter equals the brush thickness, so it shows roughly where ink would
            // land.
            var dotSize = penSizeToThickness(viewModel, toolsTrackTheirOwnSize, brushMode, penSize);
            dotContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
            dotContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
            dotContainer.margin.OnNext(new Tuple<double, double, double, double>(x - dotSize / 2d, y - dotSize / 2d, 0d, 0d));
            // All three nested containers get the same width and height, so the innermost ellipse
            // fills the positioned outer grid exactly.
            foreach (var container in new[] { dotContainer, dotContainerChild, dotContainerChildChild })
            {
                container.width.OnNext(FSharpOption<double>.Some(dotSize));
                container.height.OnNext(FSharpOption<double>.Some(dotSize));
            }
        }

        /// <summary>
        /// Diameter grows linearly with thickness and is equal in both axes. For example, thickness
        /// 2 gives (30 + 70) × 0.2 = 20, and thickness 0 gives 6.
        /// </summary>
        private static CrossPlatformUI.Point cursorSize(double thickness)
        {
            return new CrossPlatformUI.Point((30d + 35d * thickness) * 0.2, (30d + 35d * thickness) * 0.2);
        }

        /// <summary>
        /// Snaps the circle back to full size at offset (0, 0) with zero-duration animations,
        /// undoing the shrink applied on mouse down. It is used on release and whenever brush mode
        /// or pen size changes.
        /// </summary>
        private static void resetCursorAnimation(AnimationSubject animate, CrossPlatformUI.Point size)
        {
            var instant = TimeSpan.FromSeconds(0d);
            animate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Width, size.X, size.X, instant, CrossPlatformUI.AnimationEase.Linear));
            animate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Height, size.Y, size.Y, instant, CrossPlatformUI.AnimationEase.Linear));
            animate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Left, 0d, 0d, instant, CrossPlatformUI.AnimationEase.Linear));
            animate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Top, 0d, 0d, instant, CrossPlatformUI.AnimationEase.Linear));
        }

        /// <summary>
        /// Laser-pointer mode converts the given penSize with penSizeToHighlightedCursorFloat.
        /// Other modes convert with penSizeToFloat2. When toolsTrackTheirOwnSize is currently true,
        /// pencil uses viewModel.PenSize and highlighter uses viewModel.HighlighterSize; in every
        /// other case the given penSize is used. toolsTrackTheirOwnSize is read as a snapshot, so a
        /// change to it alone triggers no recomputation.
        /// </summary>
        internal static double penSizeToThickness(ViewModel.ToolsViewModel viewModel, BehaviorSubject<bool> toolsTrackTheirOwnSize, ViewModel.BrushMode brushMode, ViewModel.PenSize penSize)
        {
            var penSize1 = brushMode.IsHighlightedCursor ? MelriTra.Core.penSizeToHighlightedCursorFloat.Invoke(penSize) : MelriTra.Core.penSizeToFloat2.Invoke((toolsTrackTheirOwnSize.Value ? brushMode.IsPencil ? viewModel.PenSize.Value : brushMode.IsHighlighter ? viewModel.HighlighterSize.Value : penSize : penSize));
            return penSize1;
        }

        /// <summary>
        /// Creates one chunk canvas for the stroke in progress and makes it the target for new
        /// segments. The parent is chosen from the brush mode at call time: laser pointer uses the
        /// current contents of the laser-pointer children ref, highlighter uses the highlighter
        /// children, and any other mode uses the pen children. The chunk fades from its current
        /// opacity to 0 after fadeDelay, over fadeTime.
        /// </summary>
        internal static void createFadingCanvas<Keys, NativeBitmapImage>(
          ViewModel.ToolsViewModel viewModel
        , BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> penToolFadingStrokeInkChildren
        , BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> highlighterToolFadingStrokeInkChildren
        , FSharpRef<BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>> highlightedCursorFadingStrokeChildren
        , FSharpRef<FSharpOption<Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>>> tempFadingStrokeCanvas
        , TimeSpan fadeDelay
        , TimeSpan fadeTime
        )
        {
            var fadeCanvas = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
            fadeCanvas.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
            var fadeCanvasChildren = emptyChildren<Keys, NativeBitmapImage>();
            fadeCanvas.hitTestVisible.OnNext(false);
            var fadeCanvasContent = CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewCanvas(fadeCanvas, fadeCanvasChildren);
            var selectedBrushMode = viewModel.BrushMode.Value;
            // The parent is captured here rather than read from the ref later. The completion
            // callback therefore removes the chunk from the list it was added to, even if
            // installFadingStrokeCanvas has since swapped the ref.
            var localParentChildren = selectedBrushMode.IsHighlightedCursor ? highlightedCursorFadingStrokeChildren.contents : selectedBrushMode.IsHighlighter ? highlighterToolFadingStrokeInkChildren : penToolFadingStrokeInkChildren;
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(localParentChildren, fadeCanvasContent);
            animateContainer(
                fadeCanvas, CrossPlatformUI.AnimationType.Opacity
                , FSharpOption<double>.Some(fadeCanvas.opacity.Value)
                , 0d
                , FSharpOption<TimeSpan>.Some(TimeSpan.FromSeconds(fadeDelay.TotalSeconds))
                , TimeSpan.FromSeconds(fadeTime.TotalSeconds)
                , CrossPlatformUI.AnimationEase.Linear
                , FSharpOption<FSharpFunc<Unit, Unit>>.Some(func<Unit, Unit>(_ =>
                {
                    // On completion the opacity is pinned at 0, the container is told to dispose,
                    // and the chunk is removed from its parent.
                    fadeCanvas.opacity.OnNext(0d);
                    fadeCanvas.dispose.OnNext(null);
                    removeChild(localParentChildren, fadeCanvasContent);
                    return null;
                })));
            // Overwrites the previous target. Earlier chunks keep their own fade timers, so a long
            // stroke fades piece by piece in drawing order.
            tempFadingStrokeCanvas.contents = FSharpOption<Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>>.Some(Tuple.Create(fadeCanvas, fadeCanvasChildren, fadeCanvasContent));
        }

        /// <summary>
        /// Returns (fade delay, fade time), or None when no fading applies. Laser-pointer mode
        /// always defers to fadingInkModeToHighlightedCursorTimeSpans, even when the mode is Off.
        /// Highlighter with Off falls through the pencil check and returns None. Pencil with Off
        /// returns None. Any other brush mode returns None.
        /// </summary>
        internal static FSharpOption<Tuple<TimeSpan, TimeSpan>> fadeTimeSpans(ViewModel.ToolsViewModel viewModel, Unit unitVar0)
        {
            var brushMode = viewModel.BrushMode.Value;
            var fadingInkMode = viewModel.FadingInkMode.Value;
            if (brushMode.IsHighlightedCursor) return Utils.fadingInkModeToHighlightedCursorTimeSpans(fadingInkMode);
            if (brushMode.IsHighlighter) {
                var matchValue = fadingInkMode.IsOff;
                if (!matchValue) return Utils.fadingInkModeToTimeSpans(fadingInkMode);
            }
            if (brushMode.IsPencil) {
                var matchValue1 = fadingInkMode.IsOff;
                if (matchValue1)
                    return null;
                else 
                    return Utils.fadingInkModeToTimeSpans(fadingInkMode);
            }
            return null;
        }

        /// <summary>
        /// The laser pointer is shown regardless of focus. Other modes need the window to have
        /// focus and fading ink to be on. Focus is read as a snapshot, so callers only re-evaluate
        /// when their own triggers fire.
        /// </summary>
        internal static bool cursorShouldBeVisible(BehaviorSubject<bool> windowHasFocus, ViewModel.BrushMode brushMode, ViewModel.FadingInkMode fadingInkMode)
        {
            var focusState = windowHasFocus.Value;
            if (brushMode.IsHighlightedCursor) {
                return true;
            }
            else if (focusState == false) {
                return false;
            }
            else {
                return !(fadingInkMode.IsOff);
            }
        }

        /// <summary>
        /// Returns an async loop that, while the stroke it was started for is still current, sleeps
        /// fadeTime and then creates the next chunk canvas. Mouse-up clears currentStrokeId and a
        /// new press replaces it, and either ends this loop at its next guard check.
        /// </summary>
        private static FSharpAsync<Unit> keepCreatingFadingCanvases<Key, Keys, NativeBitmapImage>(
          ViewModel.ToolsViewModel viewModel
        , CrossPlatformUI.Window<Key> window
        , BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> penToolFadingStrokeInkChildren
        , BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> highlighterToolFadingStrokeInkChildren
        , FSharpRef<BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>> highlightedCursorFadingStrokeChildren
        , FSharpRef<FSharpOption<Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>>> tempFadingStrokeCanvas
        , FSharpRef<FSharpOption<Guid>> currentStrokeId
        , TimeSpan fadeTime
        , TimeSpan fadeDelay
        , Guid newStrokeId
        )
        {
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return builder.Delay(func<Unit, FSharpAsync<Unit>>(delayUnit =>
                builder.While(
                    func<Unit, bool>(guardUnit => currentStrokeId.contents != null && currentStrokeId.contents.Value == newStrokeId),
                    builder.Delay(func<Unit, FSharpAsync<Unit>>(loopUnit =>
                        builder.Bind(FSharpAsync.Sleep(fadeTime), func<Unit, FSharpAsync<Unit>>(sleepResult =>
                        {
                            // The chunk is created through window.dispatch instead of directly in
                            // the async continuation that follows Sleep.
                            window.dispatch.OnNext(func<Unit, Unit>(dispatchUnit =>
                            {
                                createFadingCanvas<Keys, NativeBitmapImage>(viewModel, penToolFadingStrokeInkChildren, highlighterToolFadingStrokeInkChildren, highlightedCursorFadingStrokeChildren, tempFadingStrokeCanvas, fadeDelay, fadeTime);
                                return null;
                            }));
                            return builder.Zero();
                        })))))));
        }

        /// <summary>
        /// Plays the laser pointer's release effect. A circle the size of the cursor, centred on
        /// (x, y), grows to 1.6 times its size over 0.35 s while its canvas fades out. The canvas
        /// is then removed from parentChildren. Note that y comes before x in the parameters, and
        /// the caller passes Item2 then Item1.
        /// </summary>
        internal static void showCursorFadeCircle<Key, Keys, NativeBitmapImage>(
          CrossPlatformUI.Window<Key> window
        , ViewModel.ToolsViewModel viewModel
        , BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> parentChildren
        , bool globalMouseDownState
        , double thickness
        , double y
        , double x
        , Unit unitVar
        )
        {
            var fadeStroke = newStroke(null);
            var fadePosition = new BehaviorSubject<CrossPlatformUI.Point>(CrossPlatformUI.zeroPoint);
            var fadeSize = new BehaviorSubject<CrossPlatformUI.Point>(CrossPlatformUI.zeroPoint);
            fadeStroke.visible.OnNext(true);
            fadeStroke.thickness.OnNext(thickness);
            fadeStroke.color.OnNext(ViewModel.Utils.VMColorToCPColor(viewModel.CurrentColor.Value));
            var initialSize = cursorSize(thickness);
            fadeSize.OnNext(initialSize);
            // Converts the centre to a top-left corner. For example, thickness 2 gives size 20,
            // and a centre of (100, 50) gives (90, 40).
            var initialTopLeft = new CrossPlatformUI.Point(x - initialSize.X / 2d, y - initialSize.Y / 2d);
            fadePosition.OnNext(initialTopLeft);
            var fadeAnimate = new AnimationSubject();
            var fadeCanvasContainer = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
            fadeCanvasContainer.name.OnNext(FSharpOption<string>.Some("HighlightedCursorSurfaceFadeCanvas"));
            fadeCanvasContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
            var fadeCanvasChildren = emptyChildren<Keys, NativeBitmapImage>();
            fadeCanvasContainer.hitTestVisible.OnNext(false);
            var cursorContent = circleContent<Keys, NativeBitmapImage>(fadeAnimate, fadeStroke, fadePosition, fadeSize);
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(fadeCanvasChildren, circleContent<Keys, NativeBitmapImage>(fadeAnimate, fadeStroke, fadePosition, fadeSize));
            var fadeCanvasContent = CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewCanvas(fadeCanvasContainer, fadeCanvasChildren);
            CrossPlatformUI.addChild<Keys, NativeBitmapImage>(parentChildren, fadeCanvasContent);
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // The animations are sent from the continuation after Sleep(0) rather than inline in
            // this method.
            var fadeOut = builder.Delay(func<Unit, FSharpAsync<Unit>>(delayUnit =>
                builder.Bind(FSharpAsync.Sleep(0), func<Unit, FSharpAsync<Unit>>(sleepResult =>
                {
                    var growDuration = TimeSpan.FromSeconds(0.35);
                    var growEase = CrossPlatformUI.AnimationEase.NewExpodential(7d);
                    fadeAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Width, initialSize.X, initialSize.X * 1.6, growDuration, growEase));
                    fadeAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Height, initialSize.Y, initialSize.Y * 1.6, growDuration, growEase));
                    // Left and Top move back by half the growth, so the circle grows about its
                    // centre. For example, 20 grows to 32, and left moves by 20 × 0.6 / 2 = 6,
                    // from 90 to 84.
                    fadeAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Left, initialTopLeft.X, initialTopLeft.X - initialSize.X * (1.6 - 1d) / 2d, growDuration, growEase));
                    fadeAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Top, initialTopLeft.Y, initialTopLeft.Y - initialSize.Y * (1.6 - 1d) / 2d, growDuration, growEase));
                    fadeCanvasContainer.opacity.OnNext(0d);
                    // The canvas opacity goes from 0.5 to 0 over 0.2 s with no delay. Its
                    // completion dispatches the removal of this canvas from parentChildren.
                    animateContainer(
                        fadeCanvasContainer, CrossPlatformUI.AnimationType.Opacity
                        , FSharpOption<double>.Some(0.5)
                        , 0d
                        , null
                        , TimeSpan.FromSeconds(0.2)
                        , CrossPlatformUI.AnimationEase.Linear
                        , FSharpOption<FSharpFunc<Unit, Unit>>.Some(func<Unit, Unit>(completeUnit =>
                        {
                            window.dispatch.OnNext(func<Unit, Unit>(dispatchUnit =>
                            {
                                removeChild(parentChildren, fadeCanvasContent);
                                return null;
                            }));
                            return null;
                        })));
                    return builder.Zero();
                }))));
            // StartImmediate runs the workflow on the current thread up to its first asynchronous
            // point.
            FSharpAsync.StartImmediate(fadeOut, null);
        }

        /// <summary>
        /// Assembles the surface and returns the root grid. All subscriptions are passed to
        /// addToDispList, so the caller owns their lifetime. globalMouseLocation and
        /// globalMouseDownState drive the cursor circle and dot. Events on parentContainer itself
        /// drive the fading trails.
        /// </summary>
        public static CrossPlatformUI.Content<Keys, NativeBitmapImage> createHighlightedCursorSurface<Key, Keys, NativeBitmapImage>(
        ViewModel.ToolsViewModel viewModel,
        FSharpFunc<IDisposable, Unit> addToDispList,
        IObservable<MouseLocation> globalMouseLocation,
        BehaviorSubject<bool> globalMouseDownState,
        BehaviorSubject<bool> toolsTrackTheirOwnSize,
        CrossPlatformUI.Window<Key> window,
        BehaviorSubject<bool> windowHasFocus,
        ViewModel.PreviewFeatures previewFeatures
        ){
        var parentContainer = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
        parentContainer.name.OnNext(FSharpOption<string>.Some("parentContainer"));
        parentContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
        var parentChildren = emptyChildren<Keys, NativeBitmapImage>();
        // A mouse event carries no pressure, while a stylus event carries its stylus points in
        // pressure. Each event source is filtered by this test so every event is handled as
        // exactly one kind.
        var isMouse = func<CrossPlatformUI.MouseArgs, bool>(args => args.pressure == null);
        var isStylus = func<CrossPlatformUI.MouseArgs, bool>(args => args.pressure != null);

        // localMouseDownState tracks presses on this surface only. It is separate from
        // globalMouseDownState, which animates the cursor circle and dot.
        var localMouseDownState = new BehaviorSubject<bool>(false);
        addToDispList.Invoke(RxObservable.subscribe(
            func<CrossPlatformUI.MouseArgs, Unit>(_ => { localMouseDownState.OnNext(true); return null; })
            , RxObservable.filter(isMouse, parentContainer.mouseDown)
        ));
        addToDispList.Invoke(RxObservable.subscribe(
            func<CrossPlatformUI.MouseArgs, Unit>(_ => { localMouseDownState.OnNext(false); return null; })
            , RxObservable.filter(isMouse, parentContainer.mouseUp)
        ));
        addToDispList.Invoke(RxObservable.subscribe(
            func<CrossPlatformUI.MouseArgs, Unit>(_ => { localMouseDownState.OnNext(true); return null; })
            , RxObservable.filter(isStylus, parentContainer.stylusDown)
        ));
        addToDispList.Invoke(RxObservable.subscribe(
            func<CrossPlatformUI.MouseArgs, Unit>(_ => { localMouseDownState.OnNext(false); return null; })
            , RxObservable.filter(isStylus, parentContainer.stylusUp)
        ));

        var blankMouseLocationSubject = new Subject<PointSample[]>();
        // Every down/up change injects an empty sample array into mouseLocations. When the next
        // real samples arrive, Pairwise pairs them with this empty array, so TryLast finds nothing
        // and the new stroke does not join the end of the previous one.
        addToDispList.Invoke(RxObservable.subscribe(
            func<bool, Unit>(_ =>
            {
                blankMouseLocationSubject.OnNext(Array.Empty<PointSample>());
                return null;
            }), localMouseDownState
        ));

        // A mouse event yields one sample without pressure. A stylus event yields one sample per
        // stylus point, each with Some pressure.
        var pointerSample = func<CrossPlatformUI.MouseArgs, PointSample[]>(args => new[] { new PointSample(args.point, null) });
        var stylusSamples = func<CrossPlatformUI.MouseArgs, PointSample[]>(args =>
            ArrayModule.Map(func<CrossPlatformUI.StylusPoint, PointSample>(sp => new PointSample(sp.point, FSharpOption<double>.Some(sp.pressure))), args.pressure.Value));
        // Merges down, up and move events from both devices, plus the blank markers, into one
        // stream of sample arrays.
        var mouseLocations = System.Reactive.Linq.Observable.Merge(ListModule.OfArray(new[] {
            RxObservable.map(pointerSample, RxObservable.filter(isMouse, parentContainer.mouseDown)),
            RxObservable.map(pointerSample, RxObservable.filter(isMouse, parentContainer.mouseUp)),
            RxObservable.map(pointerSample, RxObservable.filter(isMouse, parentContainer.mouseMove)),
            RxObservable.map(stylusSamples, RxObservable.filter(isStylus, parentContainer.stylusDown)),
            RxObservable.map(stylusSamples, RxObservable.filter(isStylus, parentContainer.stylusUp)),
            RxObservable.map(stylusSamples, RxObservable.filter(isStylus, parentContainer.stylusMove)),
            RxObservable.map(func<PointSample[], PointSample[]>(x => x), blankMouseLocationSubject)
        }));

        var penToolFadingStrokeInkContainer = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
        penToolFadingStrokeInkContainer.name.OnNext(FSharpOption<string>.Some("penToolFadingStrokeInkContainer"));
        penToolFadingStrokeInkContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
        var penToolFadingStrokeInkChildren = emptyChildren<Keys, NativeBitmapImage>();
        penToolFadingStrokeInkContainer.hitTestVisible.OnNext(false);
        var highlighterToolFadingStrokeInkContainer = CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>();
        highlighterToolFadingStrokeInkContainer.name.OnNext(FSharpOption<string>.Some("highlighterToolFadingStrokeInkContainer"));
        highlighterToolFadingStrokeInkContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
        var highlighterToolFadingStrokeInkChildren = emptyChildren<Keys, NativeBitmapImage>();
        highlighterToolFadingStrokeInkContainer.hitTestVisible.OnNext(false);
        // Highlighter trails are drawn at half opacity through their container.
        highlighterToolFadingStrokeInkContainer.opacity.OnNext(0.5);
        // These initial container and canvas values are placeholders. installFadingStrokeCanvas
        // replaces all three at once, and the placeholder canvas is never added to parentChildren.
        var highlightedCursorFadingStrokeContainer = new FSharpRef<CrossPlatformUI.Container<Keys, NativeBitmapImage>>(CrossPlatformUI.createNewContainer<Keys, NativeBitmapImage>());
        var highlightedCursorFadingStrokeChildren = new FSharpRef<BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>>(emptyChildren<Keys, NativeBitmapImage>());
        var highlightedCursorFadingStrokeCanvas = new FSharpRef<CrossPlatformUI.Content<Keys, NativeBitmapImage>>(CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewCanvas(highlightedCursorFadingStrokeContainer.contents, highlightedCursorFadingStrokeChildren.contents));
        installFadingStrokeCanvas<Keys, NativeBitmapImage>(parentChildren, highlightedCursorFadingStrokeContainer, highlightedCursorFadingStrokeChildren, highlightedCursorFadingStrokeCanvas, null);

        // The cursor circle starts hidden at half opacity. Its visibility is then driven by the
        // brush-mode and mouse-location subscription.
        var cursorCircleContainer = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
        cursorCircleContainer.name.OnNext(FSharpOption<string>.Some("cursorCircleContainer"));
        cursorCircleContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.transparent));
        var cursorCircleChildren = emptyChildren<Keys, NativeBitmapImage>();
        cursorCircleContainer.hitTestVisible.OnNext(false);
        cursorCircleContainer.visible.OnNext(false);
        cursorCircleContainer.opacity.OnNext(0.5);
        var ellipseStroke = newStroke(null);
        var ellipsePosition = new BehaviorSubject<CrossPlatformUI.Point>(CrossPlatformUI.zeroPoint);
        var ellipseSize = new BehaviorSubject<CrossPlatformUI.Point>(CrossPlatformUI.zeroPoint);
        // The dot is three nested containers: an outer grid positioned by its margin, a middle
        // grid scaled on each press, and an inner ellipse filled with the current colour.
        var dotContainer = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var dotContainerChildren = emptyChildren<Keys, NativeBitmapImage>();
        var dotContainerChild = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var dotContainerChildChildren = emptyChildren<Keys, NativeBitmapImage>();
        var dotContainerChildChild = CrossPlatformUI.createNewContainerAlt<Keys, NativeBitmapImage>();
        dotContainer.hitTestVisible.OnNext(false);
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(dotContainerChildChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewEllipse(dotContainerChildChild));
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(dotContainerChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(dotContainerChild, dotContainerChildChildren));
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(parentChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(dotContainer, dotContainerChildren));
        dotContainer.visible.OnNext(false);
        dotContainer.opacity.OnNext(0.5);
        // Holds the last global location seen in laser-pointer mode. The global mouse-up handler
        // reads it to place the release circle.
        var lastGlobalMouseLocation = new FSharpRef<MouseLocation>(null);
        // Nested combineLatest produces nested tuples (brushMode, (penSize, (size, location))),
        // and it fires only after all four sources have produced a value. The circle is visible
        // only in laser-pointer mode with the mouse on screen.
        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<Tuple<ViewModel.BrushMode, Tuple<ViewModel.PenSize, Tuple<CrossPlatformUI.Point, MouseLocation>>>, Unit>(tupledArg =>
            {
                var brushMode = tupledArg.Item1;
                var penSize = tupledArg.Item2.Item1;
                var currentSize = tupledArg.Item2.Item2.Item1;
                var mouseLocation = tupledArg.Item2.Item2.Item2;
                cursorCircleContainer.visible.OnNext(brushMode.IsHighlightedCursor && mouseLocation != null);
                if (brushMode.IsHighlightedCursor)
                {
                    // The location is stored only in laser-pointer mode, so after switching modes
                    // it keeps the last laser-pointer position, which may be None.
                    lastGlobalMouseLocation.contents = mouseLocation;
                    if (mouseLocation != null)
                    {
                        centreCursorOnMouse<Keys, NativeBitmapImage>(viewModel, toolsTrackTheirOwnSize, cursorCircleContainer, dotContainer, dotContainerChild, dotContainerChildChild, brushMode, currentSize, penSize, mouseLocation, null);
                    }
                }
                return null;
            }),
            RxObservable.combineLatest(viewModel.BrushMode, RxObservable.combineLatest(viewModel.PenSize, RxObservable.combineLatest(ellipseSize, globalMouseLocation)))));

        // tempFadingStrokeCanvas is the chunk that receives new segments, and stays None until the
        // first press with fading enabled. currentStrokeId identifies the active stroke for the
        // chunk loop.
        var tempFadingStrokeCanvas = new FSharpRef<FSharpOption<Tuple<CrossPlatformUI.Container<Keys, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]>, CrossPlatformUI.Content<Keys, NativeBitmapImage>>>>(null);
        var currentStrokeId = new FSharpRef<FSharpOption<Guid>>(null);
        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<bool, Unit>(downState =>
            {
                // A press with fade times gives the stroke a new Guid, creates the first chunk
                // synchronously so segments have a target at once, and starts the chunk loop.
                if (downState)
                {
                    var timeSpans = fadeTimeSpans(viewModel, null);
                    if (timeSpans != null)
                    {
                        var fadeDelay = timeSpans.Value.Item1;
                        var fadeTime = timeSpans.Value.Item2;
                        var newStrokeId = Guid.NewGuid();
                        currentStrokeId.contents = FSharpOption<Guid>.Some(newStrokeId);
                        createFadingCanvas<Keys, NativeBitmapImage>(viewModel, penToolFadingStrokeInkChildren, highlighterToolFadingStrokeInkChildren, highlightedCursorFadingStrokeChildren, tempFadingStrokeCanvas, fadeDelay, fadeTime);
                        FSharpAsync.StartImmediate(keepCreatingFadingCanvases<Key, Keys, NativeBitmapImage>(viewModel, window, penToolFadingStrokeInkChildren, highlighterToolFadingStrokeInkChildren, highlightedCursorFadingStrokeChildren, tempFadingStrokeCanvas, currentStrokeId, fadeTime, fadeDelay, newStrokeId), null);
                    }
                    return null;
                }
                // Release ends the chunk loop, while chunks already created keep their own fades.
                // In laser-pointer mode the whole trail canvas fades over 0.2 s and is then
                // removed.
                currentStrokeId.contents = null;
                if (viewModel.BrushMode.Value.IsHighlightedCursor)
                {
                    // The current canvas is captured before installFadingStrokeCanvas replaces the laser-pointer fading
                    // container. The fade-out completion then removes the old canvas, not the
                    // newly installed one.
                    var fadingStrokeCanvasLocal = highlightedCursorFadingStrokeCanvas.contents;
                    var fadingStrokeContainer = highlightedCursorFadingStrokeContainer.contents;
                    animateContainer(
                        fadingStrokeContainer, CrossPlatformUI.AnimationType.Opacity
                        , FSharpOption<double>.Some(fadingStrokeContainer.opacity.Value)
                        , 0d
                        , null
                        , TimeSpan.FromSeconds(0.2)
                        , CrossPlatformUI.AnimationEase.Linear
                        , FSharpOption<FSharpFunc<Unit, Unit>>.Some(func<Unit, Unit>(completeUnit =>
                        {
                            window.dispatch.OnNext(func<Unit, Unit>(dispatchUnit =>
                            {
                                removeChild(parentChildren, fadingStrokeCanvasLocal);
                                return null;
                            }));
                            return null;
                        })));
                    // installFadingStrokeCanvas installs a fresh fading container and canvas for the next laser-pointer
                    // stroke, while the old one is still animating out.
                    installFadingStrokeCanvas<Keys, NativeBitmapImage>(parentChildren, highlightedCursorFadingStrokeContainer, highlightedCursorFadingStrokeChildren, highlightedCursorFadingStrokeCanvas, null);
                }
                return null;
            }),
            System.Reactive.Linq.Observable.DistinctUntilChanged(localMouseDownState)));

        addToDispList.Invoke(CommonUtils.robustSubscribe(
            func<Unit, Unit>(_ =>
            {
                // Clearing empties the pen and highlighter trail lists. The laser-pointer trail
                // lives under parentChildren and is not touched here.
                penToolFadingStrokeInkChildren.OnNext(Array.Empty<CrossPlatformUI.Content<Keys, NativeBitmapImage>>());
                highlighterToolFadingStrokeInkChildren.OnNext(Array.Empty<CrossPlatformUI.Content<Keys, NativeBitmapImage>>());
                return null;
            }),
            viewModel.ClearClicked));

        // Drops pairs whose newer array is empty, that is, the blank markers sent on down/up
        // changes.
        var hasNewSamples = func<Tuple<PointSample[], PointSample[]>, bool>(tupledArg => ArrayModule.Length(tupledArg.Item2) > 0);
        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<Tuple<PointSample[], PointSample[]>, Unit>(tupledArg =>
            {
                var previousSamples = tupledArg.Item1;
                var samples = tupledArg.Item2;
                var isVisible = cursorShouldBeVisible(windowHasFocus, viewModel.BrushMode.Value, viewModel.FadingInkMode.Value);
                var mouseDown = localMouseDownState.Value;
                var timeSpans = fadeTimeSpans(viewModel, null);
                // Segments are drawn only when the trail should show, the surface is pressed, and
                // the current mode has fade times.
                if (isVisible && mouseDown && timeSpans != null)
                {
                    // If the previous array has samples, the first segment starts at its last
                    // sample, so consecutive events join up. Otherwise it starts at the first new
                    // sample. For example, previous [p] and new [a, b] give the pairs (p, a) and
                    // (a, b), while previous [] gives (a, a) and (a, b).
                    var lastSample = SeqModule.TryLast(previousSamples);
                    var firstSample = lastSample != null ? lastSample.Value : SeqModule.Head(samples);
                    SeqModule.Iterate(
                        func<Tuple<PointSample, PointSample>, Unit>(pair =>
                        {
                            var segmentStart = pair.Item1;
                            var segmentEnd = pair.Item2;
                            // Pressure is the mean of both ends, and only when both have pressure.
                            // For example, 0.4 and 0.6 give 0.5, and with thickness 3 the stroke
                            // is 3 × 2 × 0.5 = 3, so pressure 0.5 draws at nominal thickness.
                            var pressure = segmentStart.Item2 != null && segmentEnd.Item2 != null
                                ? FSharpOption<double>.Some((segmentStart.Item2.Value + segmentEnd.Item2.Value) / 2d)
                                : null;
                            var stroke = CrossPlatformUI.createStrokeProperties();
                            stroke.color.OnNext(ViewModel.Utils.VMColorToCPColor(viewModel.CurrentColor.Value));
                            stroke.visible.OnNext(true);
                            var thickness = penSizeToThickness(viewModel, toolsTrackTheirOwnSize, viewModel.BrushMode.Value, viewModel.PenSize.Value);
                            stroke.thickness.OnNext(pressure != null ? thickness * 2d * pressure.Value : thickness);
                            var startPoint = new BehaviorSubject<CrossPlatformUI.Point>(new CrossPlatformUI.Point(segmentStart.Item1.X, segmentStart.Item1.Y));
                            var endPoint = new BehaviorSubject<CrossPlatformUI.Point>(new CrossPlatformUI.Point(segmentEnd.Item1.X, segmentEnd.Item1.Y));
                            var lineAnimate = new AnimationSubject();
                            // The target chunk is read for each segment when it is drawn. If no
                            // chunk exists yet, the segment is skipped.
                            var fadingStrokeCanvas = tempFadingStrokeCanvas.contents;
                            if (fadingStrokeCanvas != null)
                            {
                                var fadingStrokeChildren = fadingStrokeCanvas.Value.Item2;
                                var lineContent = lineContent<Keys, NativeBitmapImage>(stroke, startPoint, endPoint, lineAnimate);
                                CrossPlatformUI.addChild<Keys, NativeBitmapImage>(fadingStrokeChildren, lineContent<Keys, NativeBitmapImage>(stroke, startPoint, endPoint, lineAnimate));
                            }
                            return null;
                        }),
                        SeqModule.Pairwise(SeqModule.Append(new[] { firstSample }, samples)));
                }
                return null;
            }),
            RxObservable.filter(hasNewSamples, FsObservable.Pairwise(System.Reactive.Linq.Observable.DistinctUntilChanged(mouseLocations)))));

        // ellipseAnimate is shared by the reset, shrink and brush-change handlers below, so
        // whichever sends last sets the circle's size.
        var ellipseAnimate = new AnimationSubject();
        addToDispList.Invoke(CommonUtils.robustSubscribe(
            func<ViewModel.Color, Unit>(color =>
            {
                // The current colour sets both the circle's outline and the dot's fill.
                var converted = ViewModel.Utils.VMColorToCPColor(color);
                ellipseStroke.color.OnNext(converted);
                dotContainerChildChild.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(converted));
                return null;
            }),
            viewModel.CurrentColor));

        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<Tuple<ViewModel.FadingInkMode, ViewModel.BrushMode>, Unit>(tupledArg =>
            {
                var fadingInkMode = tupledArg.Item1;
                var brushMode = tupledArg.Item2;
                ellipseStroke.visible.OnNext(cursorShouldBeVisible(windowHasFocus, brushMode, fadingInkMode));
                // The surface takes pointer input only when fading ink is on and the tool is
                // pencil or highlighter. In other cases hit testing is off.
                parentContainer.hitTestVisible.OnNext(!fadingInkMode.IsOff && (brushMode.IsPencil || brushMode.IsHighlighter));
                return null;
            }),
            RxObservable.combineLatest(viewModel.FadingInkMode, viewModel.BrushMode)));

        // true while the global location is Some, emitted only when that changes.
        var mouseIsOnScreen = System.Reactive.Linq.Observable.DistinctUntilChanged(RxObservable.map(func<MouseLocation, bool>(option => option != null), globalMouseLocation));
        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<Tuple<ViewModel.FadingInkMode, Tuple<bool, Tuple<ViewModel.BrushMode, Tuple<bool, ViewModel.PenSize>>>>, Unit>(tupledArg =>
            {
                var hasMouseLocation = tupledArg.Item2.Item1;
                var brushMode = tupledArg.Item2.Item2.Item1;
                var mouseDown = tupledArg.Item2.Item2.Item2.Item1;
                var penSize = tupledArg.Item2.Item2.Item2.Item2;
                // The dot shows only in laser-pointer mode, with the mouse on screen and the
                // global button down.
                dotContainer.visible.OnNext(brushMode.IsHighlightedCursor && hasMouseLocation && mouseDown);
                var thickness = penSizeToThickness(viewModel, toolsTrackTheirOwnSize, brushMode, penSize);
                ellipseStroke.thickness.OnNext(thickness);
                // The new size feeds ellipseSize, which the centring subscription combines with
                // the mouse location to reposition the circle.
                ellipseSize.OnNext(cursorSize(thickness));
                return null;
            }),
            RxObservable.combineLatest(viewModel.FadingInkMode, RxObservable.combineLatest(mouseIsOnScreen, RxObservable.combineLatest(viewModel.BrushMode, RxObservable.combineLatest(globalMouseDownState, viewModel.PenSize))))));

        addToDispList.Invoke(CommonUtils.robustSubscribe(
            func<bool, Unit>(_ =>
            {
                // Each global press pops the dot's middle container from scale 0 to 1 over 0.35 s.
                animateContainer(dotContainerChild, CrossPlatformUI.AnimationType.Scale, FSharpOption<double>.Some(0d), 1d, null, TimeSpan.FromSeconds(0.35), CrossPlatformUI.AnimationEase.NewExpodential(7d), null);
                return null;
            }),
            RxObservable.filter(func<bool, bool>(x => x), globalMouseDownState)));

        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<Tuple<ViewModel.BrushMode, ViewModel.PenSize>, Unit>(tupledArg =>
            {
                // A change of brush mode or pen size snaps the circle to the new full size,
                // cancelling any shrink in progress.
                resetCursorAnimation(ellipseAnimate, cursorSize(penSizeToThickness(viewModel, toolsTrackTheirOwnSize, tupledArg.Item1, tupledArg.Item2)));
                return null;
            }),
            RxObservable.combineLatest(viewModel.BrushMode, viewModel.PenSize)));

        // A global press shrinks the circle to 70% over 0.3 s and offsets it by 15%, so it stays
        // centred. For example, 20 shrinks to 14 with an offset of 3. A release restores full
        // size.
        addToDispList.Invoke(CommonUtils.subscribeOnThread(
            func<bool, Unit>(mouseDown =>
            {
                var thickness = penSizeToThickness(viewModel, toolsTrackTheirOwnSize, viewModel.BrushMode.Value, viewModel.PenSize.Value);
                var isVisible = cursorShouldBeVisible(windowHasFocus, viewModel.BrushMode.Value, viewModel.FadingInkMode.Value);
                if (isVisible)
                {
                    var currentSize = cursorSize(thickness);
                    if (mouseDown)
                    {
                        var shrinkDuration = TimeSpan.FromSeconds(0.3);
                        var shrinkEase = CrossPlatformUI.AnimationEase.NewExpodential(7d);
                        ellipseAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Width, currentSize.X, currentSize.X * 0.7, shrinkDuration, shrinkEase));
                        ellipseAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Height, currentSize.Y, currentSize.Y * 0.7, shrinkDuration, shrinkEase));
                        ellipseAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Left, 0d, currentSize.X * (1d - 0.7) / 2d, shrinkDuration, shrinkEase));
                        ellipseAnimate.OnNext(shapeAnimation(CrossPlatformUI.AnimationType.Top, 0d, currentSize.Y * (1d - 0.7) / 2d, shrinkDuration, shrinkEase));
                    }
                    else
                    {
                        resetCursorAnimation(ellipseAnimate, currentSize);
                    }
                }
                var isLaserPointer = viewModel.BrushMode.Value.IsHighlightedCursor;
                var lastLocation = lastGlobalMouseLocation.contents;
                var isVisibleNow = cursorShouldBeVisible(windowHasFocus, viewModel.BrushMode.Value, viewModel.FadingInkMode.Value);
                // The release circle is shown only on release in laser-pointer mode, when a
                // location has been recorded and the cursor should be visible.
                if (lastLocation != null && isVisibleNow && isLaserPointer && !mouseDown)
                {
                    showCursorFadeCircle<Key, Keys, NativeBitmapImage>(window, viewModel, parentChildren, mouseDown, thickness, lastLocation.Value.Item2, lastLocation.Value.Item1, null);
                }
                return null;
            }),
            globalMouseDownState));

        // The circle shape stays at ellipsePosition (zero) inside its canvas. It is placed on
        // screen by the container margin that centreCursorOnMouse sets.
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(cursorCircleChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewContentShape(CrossPlatformUI.Shape.NewEllipse(ellipseStroke, new Tuple<BehaviorSubject<CrossPlatformUI.Point>, BehaviorSubject<CrossPlatformUI.Point>>(ellipsePosition, ellipseSize)), ellipseAnimate));
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(parentChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewCanvas(cursorCircleContainer, cursorCircleChildren));
        // The pen and highlighter trail grids are added after the cursor circle canvas, following
        // the laser-pointer trail canvas and the dot grid.
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(parentChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(penToolFadingStrokeInkContainer, penToolFadingStrokeInkChildren));
        CrossPlatformUI.addChild<Keys, NativeBitmapImage>(parentChildren, CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(highlighterToolFadingStrokeInkContainer, highlighterToolFadingStrokeInkChildren));
        // The returned grid wraps parentContainer, whose pointer events feed localMouseDownState
        // and mouseLocations.
        return CrossPlatformUI.Content<Keys, NativeBitmapImage>.NewGrid(parentContainer, parentChildren);
        }
    }
}

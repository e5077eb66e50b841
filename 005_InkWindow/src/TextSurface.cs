/*
 * Builds the text tool's drawing layer from reactive UI containers: a commit canvas holding
 * finished text, and a preview canvas above it holding the live editable text box, a blinking
 * carat, a drag handle and a cursor rectangle. Nearly all behaviour is wired as subscriptions
 * through addToDispList, so brush mode, pen size, colour, focus and mouse events flow into UI
 * properties. A click in Text mode commits any pending text and moves the live box there, and
 * losing focus also commits. Committed items are kept newest first beside their UI content, and
 * each commit or erase pushes the whole list as an undo state, while newUndoState rebuilds the
 * canvas from an incoming state. The caller gets back the surface grid, a clear function and a
 * getter for the items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using EpicPen.InkWindow;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static EpicPenCommonUtils.Utils;
using UI = CrossPlatformUI;

public static partial class TextSurface
{
    /// <summary>
    /// Maps a pen size to the multiplier used for font sizes, rectangle sizes and offsets: Small 1,
    /// Medium 2, Large 3, VeryLarge 4. Any other tag, such as VerySmall, gives 0, which makes every
    /// product built from it 0.
    /// </summary>
    public static FSharpFunc<ViewModel.PenSize, double> sizeToNum { get; } =
        FuncConvert.FromFunc<ViewModel.PenSize, double>(penSize =>
        {
            switch (penSize.Tag)
            {
                case ViewModel.PenSize.Tags.Small: return 1d;
                case ViewModel.PenSize.Tags.Medium: return 2d;
                case ViewModel.PenSize.Tags.Large: return 3d;
                case ViewModel.PenSize.Tags.VeryLarge: return 4d;
                default: return 0d;
            }
        });

    /// <summary>
    /// Builds a margin tuple from the size. x is 1 minus the multiplier, and y is -9 minus a
    /// per-size offset, so Small gives (0, -6), Medium (-1, -14), Large (-2, -29), VeryLarge (-3,
    /// -55) and any other tag (1, -3). Right and bottom are always 0.
    /// </summary>
    public static Tuple<double, double, double, double> penSizeToMargin(ViewModel.PenSize penSize)
    {
        double x = -5d / 5d * sizeToNum.Invoke(penSize) - 1d + 2d;
        double sizeOffset;
        switch (penSize.Tag)
        {
            case ViewModel.PenSize.Tags.Small: sizeOffset = -3d + 0d; break;
            case ViewModel.PenSize.Tags.Medium: sizeOffset = -3d + 8d; break;
            case ViewModel.PenSize.Tags.Large: sizeOffset = 14d + 6d; break;
            case ViewModel.PenSize.Tags.VeryLarge: sizeOffset = 40d + 6d; break;
            default: sizeOffset = -3d - 3d; break;
        }
        double y = -45d / 5d * 1d - sizeOffset;
        return Tuple.Create(x, y, 0d, 0d);
    }

    /// <summary>
    /// Rebuilds the UI for a stored TextItem: a top-aligned box with the caret hidden, placed by
    /// margin at the item's position, in its colour, with font size multiplier × 30 (Medium → 60).
    /// The container follows the measured size plus a fifth of the font size, so font 60 with a
    /// measured (200, 70) gives 212 × 82.
    /// </summary>
    public static UI.Content<Keys, NativeBitmapImage> textItemToUIElement<Keys, NativeBitmapImage>(TextItem textItem)
    {
        var textBox = UI.createNewTextBox();
        textBox.verticalAlignment.OnNext(UI.VerticalTextAlignment.Top);
        var container = createNewContainerTB<Keys, NativeBitmapImage>();

        textBox.caratVisible.OnNext(false);
        textBox.color.OnNext(textItem.Color);
        container.margin.OnNext(Tuple.Create(textItem.Position.X, textItem.Position.Y, 0d, 0d));
        textBox.fontSize.OnNext(sizeToNum.Invoke(textItem.Size) * 30d);
        textBox.fontWeight.OnNext(UI.FontWeight.SemiBold);
        textBox.fontFamily.OnNext("Segoe UI");
        textBox.text.OnNext(textItem.Text);
        // CombineLatest waits until both font size and measured size have a value, then resizes on
        // each change of either.
        robustSubscribe(
            FuncConvert.FromAction<Tuple<double, Tuple<double, double>>>(sizes =>
            {
                var size = sizes.Item1;
                var (w, h) = sizes.Item2;
                container.width.OnNext(FSharpOption<double>.Some(w + size * 0.2));
                container.height.OnNext(FSharpOption<double>.Some(h + size * 0.2));
            }),
            Observable.CombineLatest(textBox.fontSize, textBox.expectedSize, (size, expected) => Tuple.Create(size, expected)));
        return UI.Content<Keys, NativeBitmapImage>.NewTextBox(container, textBox);
    }

    /// <summary>
    /// Every subscription made through the local subscribe helper hands its disposable to
    /// addToDispList, so the caller owns their lifetime.
    /// </summary>
    public static Tuple<UI.Content<Keys, NativeBitmapImage>, FSharpFunc<Unit, Unit>, FSharpFunc<Unit, IEnumerable<TextItem>>> createTextSurface<Keys, NativeBitmapImage>(
        IEnumerable<TextItem> initialTextItems,
        BehaviorSubject<ViewModel.BrushMode> brushMode,
        BehaviorSubject<bool> windowHasFocus,
        ViewModel.ToolsViewModel viewModel,
        BehaviorSubject<bool> toolsTrackTheirOwnSize,
        BehaviorSubject<ViewModel.Color> penColor,
        IObservable<TextItem[]> newUndoState,
        FSharpFunc<TextItem[], Unit> addNewUndoState,
        IObservable<UI.Point> eraseMousePos,
        UI.Container<Keys, NativeBitmapImage> windowContainer,
        Images.ImageSet<NativeBitmapImage> images,
        FSharpFunc<IDisposable, Unit> addToDispList)
    {
        void subscribe<T>(IObservable<T> source, Action<T> onNext) =>
            addToDispList.Invoke(robustSubscribe(FuncConvert.FromAction(onNext), source));

        // Each call creates a fresh child-list subject that starts empty.
        BehaviorSubject<UI.Content<Keys, NativeBitmapImage>[]> newChildren() =>
            new BehaviorSubject<UI.Content<Keys, NativeBitmapImage>[]>(Array.Empty<UI.Content<Keys, NativeBitmapImage>>());

        // Uses six fixed decimals and the invariant culture so trace output does not depend on
        // locale; 12.5 becomes "12.500000".
        string formatFloat(double value) => value.ToString("F6", CultureInfo.InvariantCulture);
        string formatBool(bool value) => value ? "true" : "false";

        // This appears above the live text rect.
        var previewCanvasContainer = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var previewCanvasChildren = newChildren();
        previewCanvasContainer.name.OnNext(FSharpOption<string>.Some("previewCanvasContainer"));
        // The commit canvas holds finished text and is added to the surface grid before the
        // preview canvas.
        var commitCanvasContainer = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var commitCanvasChildren = newChildren();
        commitCanvasContainer.name.OnNext(FSharpOption<string>.Some("commitCanvasContainer"));

        // Maintain the ordered list of our drawn text boxes.
        var textItems = new List<Tuple<TextItem, UI.Content<Keys, NativeBitmapImage>>>();
        // Returns the items in list order, which is newest first because commits insert at index
        // 0. This array is the value pushed as an undo state.
        TextItem[] currentTextItems() => textItems.Select(item => item.Item1).ToArray();

        var moveCaratRequests = new Subject<object>();
        // Emitted after the font size for a new pen size has been set, so the carat is re-measured
        // against the new font.
        var penSizeDelayed = new Subject<ViewModel.PenSize>();

        // True between mouse enter and leave on the preview canvas. It is combined below to decide
        // whether the cursor rectangle shows.
        var isMouseOnSurface = new BehaviorSubject<bool>(false);
        subscribe(previewCanvasContainer.mouseEnter, _ => isMouseOnSurface.OnNext(true));
        subscribe(previewCanvasContainer.mouseLeave, _ => isMouseOnSurface.OnNext(false));

        // Holds the effective text size, starting at Medium. When tools track their own size the
        // text size is used, otherwise the shared pen size. Brush mode is combined in only as a
        // trigger, so a mode change re-emits the current size. Nothing is emitted until all four
        // sources have produced a value.
        var penSize = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
        subscribe(
            Observable.CombineLatest(
                toolsTrackTheirOwnSize,
                Observable.CombineLatest(
                    viewModel.BrushMode,
                    Observable.CombineLatest(viewModel.PenSize, viewModel.TextSize, (pen, text) => Tuple.Create(pen, text)),
                    (bm, sizes) => Tuple.Create(bm, sizes)),
                (trackOwnSize, modeAndSizes) => trackOwnSize ? modeAndSizes.Item2.Item2 : modeAndSizes.Item2.Item1),
            penSize.OnNext);

        // Builds a coloured rectangle that ignores hit tests and is sized from the pen size.
        // Medium gives 2×12×0.4×0.9375 = 9 wide and 2×56×0.4×0.9375×1.2 = 50.4 high. It is used
        // for both the cursor marker and the carat, each with its own subscriptions.
        UI.Container<Keys, NativeBitmapImage> createPenRect()
        {
            var rect = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
            rect.hitTestVisible.OnNext(false);
            subscribe(penSize, size =>
            {
                rect.width.OnNext(FSharpOption<double>.Some(sizeToNum.Invoke(size) * 12d * 0.4 * (105d / 112d)));
                rect.height.OnNext(FSharpOption<double>.Some(sizeToNum.Invoke(size) * 56d * 0.4 * (105d / 112d) * 1.2));
            });
            subscribe(penColor, col => rect.background.OnNext(FSharpOption<UI.Color>.Some(ViewModel.Utils.VMColorToCPColor(col))));
            return rect;
        }

        var cursorRect = createPenRect();
        var carat = createPenRect();

        void showCarat()
        {
            // Each step is a duration in seconds followed by two opacity values for the animation.
            // The three durations add up to a one-second cycle that holds, fades to 0 and then
            // stays hidden.
            var anims = ListModule.OfArray(new[]
            {
                Tuple.Create(0.5, 1d, 1d),
                Tuple.Create(0.3, 1d, 0d),
                Tuple.Create(0.2, 0d, 0d)
            });

            // Plays the head step and, when it completes, recurses into the remaining steps,
            // wrapping to the full list when they run out. The list passed is never empty, because
            // anims has three steps and an empty rest is replaced by anims.
            void animateCarat(FSharpList<Tuple<double, double, double>> animData)
            {
                if (animData.IsEmpty)
                    throw new MatchFailureException("TextSurface.fs", 185, 22);
                var (timeDigit, op, num) = animData.Head;
                var rest = animData.Tail;
                carat.animate.OnNext(ListModule.Singleton(Tuple.Create(
                    carat,
                    UI.AnimationType.Opacity,
                    FSharpOption<double>.Some(op),
                    num,
                    (FSharpOption<TimeSpan>)null,
                    TimeSpan.FromSeconds(timeDigit),
                    UI.AnimationEase.NewExpodential(7d),
                    FSharpOption<FSharpFunc<Unit, Unit>>.Some(FuncConvert.FromAction(() =>
                    {
                        trace("animateCarat()");
                        // The loop only continues while the carat is visible, so hideCarat stops
                        // the blinking after the current step finishes.
                        if (carat.visible.Value)
                            animateCarat(rest.IsEmpty ? anims : rest);
                    })))));
            }

            animateCarat(anims);
            carat.visible.OnNext(true);
        }

        void hideCarat() => carat.visible.OnNext(false);

        void setTextCaratVisible(bool visible)
        {
            if (visible) showCarat();
            else hideCarat();
        }

        // A fifth of the measured carat height. It is subtracted from the live box's top when the
        // box is placed and when its text is committed.
        var liveTextGridVerticalOffset = new BehaviorSubject<double>(0d);

        // Live text.
        var liveTextTextBox = UI.createNewTextBox();
        liveTextTextBox.verticalAlignment.OnNext(UI.VerticalTextAlignment.Top);
        var liveTextBoxContainer = createNewContainerTB<Keys, NativeBitmapImage>();
        // The box sits at (400, 400) inside liveTextGrid, whose own margin is set 400 up and left
        // of the target point, so the box lands on that point.
        liveTextBoxContainer.margin.OnNext(Tuple.Create(400d, 400d, 0d, 0d));
        liveTextTextBox.caratVisible.OnNext(false);
        liveTextTextBox.fontFamily.OnNext("Segoe UI");
        liveTextTextBox.fontWeight.OnNext(UI.FontWeight.SemiBold);
        liveTextTextBox.color.OnNext(UI.Colors.black);
        subscribe(
            Observable.CombineLatest(liveTextTextBox.fontSize, liveTextTextBox.expectedSize, (size, expected) => Tuple.Create(size, expected)),
            sizes =>
            {
                var size = sizes.Item1;
                var (w, h) = sizes.Item2;
                liveTextBoxContainer.width.OnNext(FSharpOption<double>.Some(w + size * 0.2));
                // Height gets twice the font size of headroom, unlike the 0.2 used for the width
                // and for committed boxes.
                liveTextBoxContainer.height.OnNext(FSharpOption<double>.Some(h + size * 2d));
            });
        // A running TextItem describing the live text. Each change builds a new instance, so the
        // text, size, position and colour handlers each copy the other fields from the previous
        // one. It starts empty, at VerySmall, at the origin and in black.
        var liveTextTextBoxTag = new TextItem("", ViewModel.PenSize.VerySmall, UI.zeroPoint, UI.Colors.black);

        // A second text box that mirrors the live text and the font size; its container ignores
        // hit tests.
        var textBlock = UI.createNewTextBox();
        textBlock.verticalAlignment.OnNext(UI.VerticalTextAlignment.Top);
        var textBlockContainer = createNewContainerTB<object, object>();
        textBlock.caratVisible.OnNext(false);
        textBlock.fontFamily.OnNext("Segoe UI");
        textBlock.fontWeight.OnNext(UI.FontWeight.SemiBold);
        textBlockContainer.hitTestVisible.OnNext(false);

        subscribe(liveTextTextBox.text, str =>
        {
            textBlock.text.OnNext(str);
            var tag = liveTextTextBoxTag;
            liveTextTextBoxTag = new TextItem(str, tag.Size, tag.Position, tag.Color);
        });

        // The carat shows only while the brush is in Text mode and the window has focus; every
        // other combination hides it.
        subscribe(
            Observable.CombineLatest(
                brushMode.Select(bm => ViewModel.BrushMode.Text.Equals(bm)),
                windowHasFocus,
                (isTextMode, hasFocus) => hasFocus && isTextMode),
            showCaratNow =>
            {
                trace("TextSurface.setTextCaratVisible " + formatBool(showCaratNow));
                setTextCaratVisible(showCaratNow);
            });

        // Move the text carat to the current selection.
        subscribe(
            Observable.Merge(
                new BehaviorSubject<bool>(false),
                Observable.Merge(
                    moveCaratRequests.Select(_ => false),
                    Observable.Merge(
                        penSizeDelayed.Select(_ => false),
                        liveTextTextBox.selection.Select(_ => true)))),
            _ =>
            {
                var rectFromCharacterIndex = liveTextTextBox.getRectFromCharacterIndex.Value;
                var selection = liveTextTextBox.selection.Value;
                // With no selection the carat goes to character 0.
                var selectionStart = selection == null ? 0 : selection.Value.Item1;
                var rect = rectFromCharacterIndex.Invoke(selectionStart);
                // An infinite left edge means the measurement gave no usable rect, so the carat
                // falls back to the origin with zero height.
                var (caratLeft, caratTop, caratHeight) = double.IsInfinity(rect.Item1)
                    ? (0d, 0d, 0d)
                    : (rect.Item1, rect.Item2, rect.Item4);
                trace("TextSurface.move text carat");
                // For example, a carat height of 80 gives an offset of 16, which later raises the
                // live box by 16.
                liveTextGridVerticalOffset.OnNext(caratHeight * 0.2);
                carat.margin.OnNext(Tuple.Create(caratLeft, caratTop, 0d, 0d));
            });

        // Holds the live text box, the carat grid and the move handle. Its margin is the target
        // point minus 400 each way and its size is the preview size plus 400, so children placed
        // at 400 land on the target point.
        var liveTextGrid = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var liveTextGridChildren = newChildren();
        liveTextGrid.name.OnNext(FSharpOption<string>.Some("liveTextGrid"));

        var moveCircle = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
        moveCircle.width.OnNext(FSharpOption<double>.Some(60d));
        moveCircle.height.OnNext(FSharpOption<double>.Some(60d));

        // True from a press on the handle until the mouse is released over the handle or the
        // preview canvas.
        var isDragging = new BehaviorSubject<bool>(false);
        subscribe(
            Observable.Merge(
                previewCanvasContainer.mouseUp.Select(_ => false),
                Observable.Merge(
                    moveCircle.mouseUp.Select(_ => false),
                    moveCircle.mouseDown.Select(_ => true))),
            isDragging.OnNext);

        // On each press, records the pointer in preview coordinates (event point plus the grid and
        // handle margins) together with the grid's margin at that moment.
        var dragStarts = moveCircle.mouseDown.Select(args =>
        {
            var gridMargin = liveTextGrid.margin.Value;
            var circleMargin = moveCircle.margin.Value;
            return Tuple.Create(
                new UI.Point(args.point.X + gridMargin.Item1 + circleMargin.Item1, args.point.Y + gridMargin.Item2 + circleMargin.Item2),
                new UI.Point(gridMargin.Item1, gridMargin.Item2));
        });
        // Move events pair with the latest drag start and are dropped unless a drag is active. The
        // grid moves by the pointer's travel since the press: a start margin of (100, -100), a
        // press at (520, 310) and the pointer at (540, 330) give (120, -80).
        subscribe(
            Observable.CombineLatest(
                previewCanvasContainer.mouseMove.Select(args => args.point),
                dragStarts,
                (mousePos, dragStart) => Tuple.Create(mousePos, dragStart))
            .Where(_ => isDragging.Value),
            drag =>
            {
                var mousePos = drag.Item1;
                var downPos = drag.Item2.Item1;
                var gridStart = drag.Item2.Item2;
                var left = gridStart.X - (downPos.X - mousePos.X);
                var top = gridStart.Y - (downPos.Y - mousePos.Y);
                // Puts the text box back at its standard place in the grid, corrected by the carat
                // offset.
                liveTextBoxContainer.margin.OnNext(Tuple.Create(400d, 400d - liveTextGridVerticalOffset.Value, 0d, 0d));
                trace("moveCircle.mouseDown-liveTextGrid.margin.OnNext (" + formatFloat(left - 400d) + ", " + formatFloat(top - 400d) + ")");
                liveTextGrid.margin.OnNext(Tuple.Create(left, top, 0d, 0d));
                var tag = liveTextTextBoxTag;
                // The stored position is the grid margin plus 400, the same point the grid's
                // children are aligned to.
                liveTextTextBoxTag = new TextItem(tag.Text, tag.Size, new UI.Point(left + 400d, top + 400d), tag.Color);
            });

        moveCircle.name.OnNext(FSharpOption<string>.Some("moveCircle"));
        // Marks the press handled. On any press in Text mode, the preview canvas mouse-down
        // handler commits the text and moves the live box.
        subscribe(moveCircle.mouseDown, args => args.setHandled.Invoke(null));
        // The handle appears only when there is text to move.
        subscribe(liveTextTextBox.text, str => moveCircle.visible.OnNext(str.Length > 0));

        // Applies a new size: a font size of multiplier × 30, and a handle at least 3 multipliers
        // across. With scale 3 the handle is 36 wide at margin 355, so it ends at 391, just left
        // of and above the text origin at 400.
        subscribe(penSize, size =>
        {
            var circleScale = Math.Max(3d, sizeToNum.Invoke(size));
            liveTextTextBox.fontSize.OnNext(sizeToNum.Invoke(size) * 30d);
            textBlock.fontSize.OnNext(sizeToNum.Invoke(size) * 30d);
            moveCircle.width.OnNext(FSharpOption<double>.Some(circleScale * (60d / 5d)));
            moveCircle.height.OnNext(FSharpOption<double>.Some(circleScale * (60d / 5d)));
            moveCircle.margin.OnNext(Tuple.Create(400d - circleScale * (75d / 5d), 400d - circleScale * (75d / 5d), 0d, 0d));
            var tag = liveTextTextBoxTag;
            liveTextTextBoxTag = new TextItem(tag.Text, size, tag.Position, tag.Color);
            // Emitted last so the carat is re-measured only after the font size has changed.
            penSizeDelayed.OnNext(size);
        });

        var moveCircleChildren = newChildren();
        // The handle is drawn as an ellipse filled with the pen colour, with a cross image on top;
        // both are bound to the handle's size.
        var moveCircleCircle = UI.createNewContainer<Keys, NativeBitmapImage>();
        UI.EpicPenUIImplementationUtils.bindContainerSize(moveCircle, moveCircleCircle);
        UI.addChild(moveCircleChildren, UI.Content<Keys, NativeBitmapImage>.NewEllipse(moveCircleCircle));
        var moveCircleCross = UI.createNewContainer<Keys, NativeBitmapImage>();
        UI.EpicPenUIImplementationUtils.bindContainerSize(moveCircle, moveCircleCross);
        // The cross ignores hit tests, so presses on it go to the ellipse beneath.
        moveCircleCross.hitTestVisible.OnNext(false);
        var crossImage = images.Cross();
        UI.addChild(
            moveCircleChildren,
            UI.Content<Keys, NativeBitmapImage>.NewImage(
                moveCircleCross,
                new BehaviorSubject<FSharpOption<UI.BitmapImage<NativeBitmapImage>>>(FSharpOption<UI.BitmapImage<NativeBitmapImage>>.Some(crossImage))));

        // The pen colour drives the live text colour and the handle fill, and is copied into the
        // running TextItem.
        subscribe(penColor, col =>
        {
            liveTextTextBox.color.OnNext(ViewModel.Utils.VMColorToCPColor(col));
            moveCircleCircle.background.OnNext(FSharpOption<UI.Color>.Some(ViewModel.Utils.VMColorToCPColor(col)));
            var tag = liveTextTextBoxTag;
            liveTextTextBoxTag = new TextItem(tag.Text, tag.Size, tag.Position, ViewModel.Utils.VMColorToCPColor(col));
        });

        // The carat layer uses the same (400, 400) origin as the live text box and is sized with
        // liveTextGrid.
        var caratGrid = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var caratGridChildren = newChildren();
        caratGrid.margin.OnNext(Tuple.Create(400d, 400d, 0d, 0d));
        UI.addChild(caratGridChildren, UI.Content<Keys, NativeBitmapImage>.NewRectangle(carat, new BehaviorSubject<double>(0d)));

        var isMouseOverTextBox = new BehaviorSubject<bool>(false);
        subscribe(liveTextGrid.mouseEnter, _ => isMouseOverTextBox.OnNext(true));
        subscribe(liveTextGrid.mouseLeave, _ => isMouseOverTextBox.OnNext(false));

        subscribe(isMouseOverTextBox, over => trace("isMouseOverTextBox: " + formatBool(over)));
        subscribe(isMouseOnSurface, onSurface => trace("isMouseOnSurface: " + formatBool(onSurface)));

        // The cursor rectangle shows only in Text mode, while the mouse is on the preview canvas
        // and not over the live text grid.
        subscribe(
            Observable.CombineLatest(
                brushMode.Select(bm => ViewModel.BrushMode.Text.Equals(bm)),
                Observable.CombineLatest(isMouseOverTextBox, isMouseOnSurface, (overTextBox, onSurface) => !overTextBox && onSurface),
                (isTextMode, mouseOnFreeSurface) => isTextMode && mouseOnFreeSurface),
            mouseOnSurf => cursorRect.visible.OnNext(mouseOnSurf));

        UI.EpicPenUIImplementationUtils.bindContainerSize(liveTextGrid, caratGrid);
        UI.addChild(liveTextGridChildren, UI.Content<Keys, NativeBitmapImage>.NewTextBox(liveTextBoxContainer, liveTextTextBox));
        UI.addChild(liveTextGridChildren, UI.Content<Keys, NativeBitmapImage>.NewGrid(caratGrid, caratGridChildren));
        UI.addChild(liveTextGridChildren, UI.Content<Keys, NativeBitmapImage>.NewGrid(moveCircle, moveCircleChildren));

        // Null size options are skipped, and the grid is sized only once both width and height
        // have a value.
        var previewWidths = previewCanvasContainer.width.Where(w => w != null).Select(w => w.Value);
        subscribe(
            Observable.CombineLatest(
                previewCanvasContainer.height.Where(h => h != null).Select(h => h.Value),
                previewWidths,
                (height, width) => Tuple.Create(height, width)),
            size =>
            {
                // The 400 extra in each direction matches the grid's margin being offset by -400.
                liveTextGrid.width.OnNext(FSharpOption<double>.Some(size.Item2 + 400d));
                liveTextGrid.height.OnNext(FSharpOption<double>.Some(size.Item1 + 400d));
            });

        UI.addChild(previewCanvasChildren, UI.Content<Keys, NativeBitmapImage>.NewGrid(liveTextGrid, liveTextGridChildren));
        UI.addChild(previewCanvasChildren, UI.Content<Keys, NativeBitmapImage>.NewRectangle(cursorRect, new BehaviorSubject<double>(0d)));
        previewCanvasContainer.cursor.OnNext(FSharpOption<UI.Cursor>.Some(UI.Cursor.IBeam));
        subscribe(previewCanvasContainer.mouseMove, args =>
        {
            var point = args.point;
            cursorRect.margin.OnNext(Tuple.Create(point.X, point.Y, 0d, 0d));
        });

        // Erasing committed text items.
        subscribe(
            Observable.Merge(
                commitCanvasContainer.mouseMove.Where(args => args.leftButtonDown).Select(args => args.point),
                Observable.Merge(commitCanvasContainer.mouseDown.Select(args => args.point), eraseMousePos)),
            pos =>
            {
                // Any content the hit test finds is removed, by equality, from both the canvas
                // children and the item list, and the remaining items are pushed as a new undo
                // state.
                var hit = commitCanvasContainer.inputHitTest.Value.Invoke(pos);
                if (hit != null && brushMode.Value.Equals(ViewModel.BrushMode.Eraser))
                {
                    var content = hit.Value;
                    commitCanvasChildren.OnNext(commitCanvasChildren.Value.Where(child => !content.Equals(child)).ToArray());
                    textItems = textItems.Where(item => !item.Item2.Equals(content)).ToList();
                    addNewUndoState.Invoke(currentTextItems());
                }
            });

        // Initial items are appended to the canvas in input order but inserted at the front of the
        // list, so the list holds them in reverse order.
        foreach (var textItem in initialTextItems)
        {
            var content = textItemToUIElement<Keys, NativeBitmapImage>(textItem);
            UI.addChild(commitCanvasChildren, content);
            textItems.Insert(0, Tuple.Create(textItem, content));
        }
        // Records the starting set as the first undo state, even when it is empty.
        addNewUndoState.Invoke(currentTextItems());

        // Turns non-empty live text into a committed, non-editable box with the same font, colour
        // and on-screen position, then clears the live text. Empty text does nothing.
        void commitLiveText()
        {
            if (liveTextTextBox.text.Value != "")
            {
                var textBox = UI.createNewTextBox();
                textBox.verticalAlignment.OnNext(UI.VerticalTextAlignment.Top);
                var container = createNewContainerTB<Keys, NativeBitmapImage>();
                textBox.color.OnNext(ViewModel.Utils.VMColorToCPColor(penColor.Value));
                var gridMargin = liveTextGrid.margin.Value;
                // This is the point the live box occupies: the grid margin plus 400, raised by the
                // carat offset.
                container.margin.OnNext(Tuple.Create(gridMargin.Item1 + 400d, gridMargin.Item2 + 400d - liveTextGridVerticalOffset.Value, 0d, 0d));
                textBox.caratVisible.OnNext(false);
                textBox.fontSize.OnNext(liveTextTextBox.fontSize.Value);
                textBox.fontWeight.OnNext(liveTextTextBox.fontWeight.Value);
                textBox.fontFamily.OnNext(liveTextTextBox.fontFamily.Value);
                textBox.text.OnNext(liveTextTextBox.text.Value);
                textBox.editable.OnNext(false);
                var (expectedWidth, expectedHeight) = liveTextTextBox.expectedSize.Value;
                var fontSize = liveTextTextBox.fontSize.Value;
                // The size is taken once from the live box's measurement at commit time and does
                // not follow later changes.
                container.width.OnNext(FSharpOption<double>.Some(expectedWidth + fontSize * 0.2));
                container.height.OnNext(FSharpOption<double>.Some(expectedHeight + fontSize * 0.2));
                var containerMargin = container.margin.Value;
                // The stored item keeps the container's position, the current pen size and the
                // colour, so textItemToUIElement can rebuild it with the same multiplier × 30
                // font.
                var textItem = new TextItem(textBox.text.Value, penSize.Value, new UI.Point(containerMargin.Item1, containerMargin.Item2), textBox.color.Value);
                var content = UI.Content<Keys, NativeBitmapImage>.NewTextBox(container, textBox);
                UI.addChild(commitCanvasChildren, content);
                textItems.Insert(0, Tuple.Create(textItem, content));
                addNewUndoState.Invoke(currentTextItems());
                // Clearing the text also hides the move handle and empties the running TextItem's
                // text.
                liveTextTextBox.text.OnNext("");
            }
        }

        // Losing window focus commits any pending text.
        subscribe(windowHasFocus.Where(hasFocus => !hasFocus), _ => commitLiveText());

        // In Text mode a press commits the current text, moves the live box to the press point and
        // focuses it. x is shifted by the multiplier minus 2: Small -1, Medium 0, VeryLarge +2.
        // For example, Medium at (500, 300) sets the grid margin to (100, -100).
        subscribe(previewCanvasContainer.mouseDown, args =>
        {
            if (brushMode.Value.Equals(ViewModel.BrushMode.Text))
            {
                commitLiveText();
                var x = args.point.X + 5d / 5d * sizeToNum.Invoke(penSize.Value) - 2d;
                var y = args.point.Y;
                liveTextBoxContainer.margin.OnNext(Tuple.Create(400d, 400d - liveTextGridVerticalOffset.Value, 0d, 0d));
                trace("previewCanvasContainer.mouseDown-liveTextGrid.margin.OnNext (" + formatFloat(x - 400d) + ", " + formatFloat(y - 400d) + ")");
                liveTextGrid.margin.OnNext(Tuple.Create(x - 400d, y - 400d, 0d, 0d));
                var tag = liveTextTextBoxTag;
                liveTextTextBoxTag = new TextItem(tag.Text, tag.Size, new UI.Point(x, y), tag.Color);
                liveTextTextBox.focus.OnNext(null);
            }
        });

        previewCanvasContainer.background.OnNext(FSharpOption<UI.Color>.Some(UI.Colors.transparent));

        var textSurfaceGrid = UI.createNewContainerAlt<Keys, NativeBitmapImage>();
        var textSurfaceGridChildren = newChildren();
        textSurfaceGrid.name.OnNext(FSharpOption<string>.Some("textSurfaceGrid"));
        // The size is copied once from the window container's current values.
        textSurfaceGrid.width.OnNext(windowContainer.width.Value);
        textSurfaceGrid.height.OnNext(windowContainer.height.Value);

        // At most one canvas receives mouse input: the commit canvas in Eraser mode and the
        // preview canvas in Text mode. In other modes neither does.
        subscribe(brushMode.Select(bm => bm.Equals(ViewModel.BrushMode.Eraser)), enabled => commitCanvasContainer.hitTestVisible.OnNext(enabled));
        subscribe(brushMode.Select(bm => ViewModel.BrushMode.Text.Equals(bm)), enabled => previewCanvasContainer.hitTestVisible.OnNext(enabled));

        // Empties the canvas and the list without pushing an undo state.
        var clearText = FuncConvert.FromAction(() =>
        {
            commitCanvasChildren.OnNext(Array.Empty<UI.Content<Keys, NativeBitmapImage>>());
            textItems = new List<Tuple<TextItem, UI.Content<Keys, NativeBitmapImage>>>();
        });
        // Returns a new list of the committed items, in list order.
        var getTextItems = FuncConvert.FromFunc<IEnumerable<TextItem>>(() => textItems.Select(item => item.Item1).ToList());

        // Replaces all committed content with the items of an incoming undo state and rebuilds
        // each one's UI. The list then follows the state's order, and no new undo state is pushed.
        subscribe(newUndoState, textState =>
        {
            commitCanvasChildren.OnNext(Array.Empty<UI.Content<Keys, NativeBitmapImage>>());
            textItems = new List<Tuple<TextItem, UI.Content<Keys, NativeBitmapImage>>>();
            var restored = textState
                .Select(ti => Tuple.Create(ti, textItemToUIElement<Keys, NativeBitmapImage>(ti)))
                .ToList();
            foreach (var item in restored)
                UI.addChild(commitCanvasChildren, item.Item2);
            textItems = restored;
        });

        // Both canvases follow the surface grid's size, and the preview canvas is added second.
        UI.EpicPenUIImplementationUtils.bindContainerSize(textSurfaceGrid, commitCanvasContainer);
        UI.EpicPenUIImplementationUtils.bindContainerSize(textSurfaceGrid, previewCanvasContainer);
        UI.addChild(textSurfaceGridChildren, UI.Content<Keys, NativeBitmapImage>.NewGrid(commitCanvasContainer, commitCanvasChildren));
        UI.addChild(textSurfaceGridChildren, UI.Content<Keys, NativeBitmapImage>.NewGrid(previewCanvasContainer, previewCanvasChildren));

        return Tuple.Create(UI.Content<Keys, NativeBitmapImage>.NewGrid(textSurfaceGrid, textSurfaceGridChildren), clearText, getTextItems);
    }
}

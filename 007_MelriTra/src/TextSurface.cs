/*
 * Builds a WPF text tool: in text mode a click places a transparent editing box on the surface,
 * and its text becomes a fixed TextBlock on a separate layer when the user clicks elsewhere or the
 * window loses focus. Two canvases are stacked in the returned Grid. textUi holds committed text
 * plus a hidden placeholder, and textSurface holds the live editor, its move handle and two cursor
 * markers. Brush mode, window focus, pen size and colour subjects drive visibility, font size and
 * brushes. Commits, erases and the initial load push a snapshot of textUi's children through
 * addNewUndoState, and newUndoState replaces those children with a given snapshot.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.FSharp.Core;
using ViewModel;
using BrushMode = ViewModel.ViewModel.BrushMode;
using PenSize = ViewModel.ViewModel.PenSize;
using PenColor = ViewModel.ViewModel.Color;

public static partial class TextSurface {
    /// <summary>
    /// Returns the stacked grid, a function that empties committed text, and a function that reads
    /// back the TextItem tags of the committed text.
    /// </summary>
    public static Tuple<Grid, FSharpFunc<Unit, Unit>, FSharpFunc<Unit, IEnumerable<TextItem>>> createTextSurface(IEnumerable<UIElement> initialTextItems,BehaviorSubject<BrushMode> brushMode, BehaviorSubject<bool> windowHasFocus, BehaviorSubject<PenSize> penSize, BehaviorSubject<PenColor> penColor, IObservable<UIElement[]> newUndoState, FSharpFunc<UIElement[], Unit> addNewUndoState, IObservable<Point> eraseMousePos) {
        // textSurface takes the clicks and moves that place and drag the editor; its empty areas
        // are hit-testable only while its background is non-null, which the brush-mode
        // subscription near the end allows only in text mode.
        var textSurface = new Canvas {
            SnapsToDevicePixels = true, UseLayoutRounding = true
        };
        var textUi = new Canvas {
            SnapsToDevicePixels = true, UseLayoutRounding = true
        };
        // Both subjects only trigger the caret-marker placement below.
        var textToRedraw = new Subject<Unit>();
        var sizeSliderHasChanged = new Subject<PenSize>();
        // True while the pointer is over textSurface; combined later with textBoxHover to decide
        // whether the pointer marker shows.
        var hoverButtonShown = new BehaviorSubject<bool>(false);
        textSurface.MouseEnter += (sender, args) => {
            hoverButtonShown.OnNext(true);
        };
        textSurface.MouseLeave += (sender, args) => {
            hoverButtonShown.OnNext(false);
        };
        var hover = hoverButtonShown;
        // cursorRect follows the mouse as a placement preview, while cursorRectAnimation blinks at
        // the caret of the text box.
        var cursorRect = createCursorRect(penSize, penColor, null);
        var cursorRectAnimation = createCursorRect(penSize, penColor, null);
        // Each 1000 ms cycle holds opacity 1 for the first 500 ms, fades linearly to 0 by 800 ms,
        // stays at 0 until the cycle ends, and then jumps back to 1.
        var blinkAnimation = new DoubleAnimationUsingKeyFrames {
            Duration = new Duration(TimeSpan.FromMilliseconds(1000)),
            RepeatBehavior = RepeatBehavior.Forever
        };
        blinkAnimation.KeyFrames.Add(new DiscreteDoubleKeyFrame(1, KeyTime.FromPercent(0)));
        blinkAnimation.KeyFrames.Add(new DiscreteDoubleKeyFrame(1, KeyTime.FromPercent(0.5)));
        blinkAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromPercent(0.8)));
        cursorRectAnimation.BeginAnimation(UIElement.OpacityProperty, blinkAnimation);
        // Foreground and caret start transparent until focus or a colour change assigns the pen
        // colour. The margin is added back wherever caret or commit positions are computed.
        var newTextBox = new TextBox {
            FontFamily = new FontFamily("Segoe UI"), FontWeight = FontWeights.SemiBold, AcceptsReturn = true, BorderThickness = new Thickness(0), Background = new SolidColorBrush(Colors.Transparent).GetAsFrozen() as SolidColorBrush, CaretBrush = new SolidColorBrush(Colors.Transparent).GetAsFrozen() as SolidColorBrush, Foreground = new SolidColorBrush(Colors.Transparent).GetAsFrozen() as SolidColorBrush, SelectionBrush = new SolidColorBrush(Colors.Black), SelectionOpacity = 1, Margin = new Thickness(-2, -45, 0, 0), UseLayoutRounding = true, Tag = new TextItem("", penSize.Value, default(Point), penColor.Value)
        };
        // Mirrors the box's text at the same font size; its foreground is forced transparent in
        // the colour subscription, and it takes no mouse input.
        var sizeTextBlock = new TextBlock {
            FontFamily = new FontFamily("Segoe UI"), FontWeight = FontWeights.SemiBold, Background = new SolidColorBrush(Colors.Transparent).GetAsFrozen() as SolidColorBrush, IsHitTestVisible = false, Margin = new Thickness(0), UseLayoutRounding = true
        };
        penSize.Subscribe(value => {
            newTextBox.FontSize = sizeTextBlock.FontSize = ToFontSize(value);
        });
        newTextBox.TextChanged += (sender, args) => {
            sizeTextBlock.Text = newTextBox.Text;
        };
        newTextBox.GotFocus += (sender, args) => {
            newTextBox.Foreground = newTextBox.CaretBrush = new SolidColorBrush(penColor.Value.To_Mwf_Media_Color()).GetAsFrozen() as SolidColorBrush;
        };

        BrushMode textBrushMode = BrushMode.Text;
        // The blinking caret marker shows only while text mode is active and the window has focus;
        // CombineLatest waits until both subjects have emitted.
        brushMode.Select(mode => mode.Equals(textBrushMode)).CombineLatest(windowHasFocus, (isText, hasFocus) => Tuple.Create(isText, hasFocus)).Select(it => it.Item1 && it.Item2).Subscribe(enable => {
            cursorRectAnimation.Visibility = enable ? Visibility.Visible : Visibility.Hidden;
        });
        newTextBox.IsUndoEnabled = false;

        // A BehaviorSubject emits its value on subscription, so the caret marker is placed once
        // during set-up.
        var initialRedraw = new BehaviorSubject<bool>(false);
        Observable.Merge(
            Observable.Merge(
                Observable.Merge(
                    Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => newTextBox.SelectionChanged += h, h => newTextBox.SelectionChanged -= h).Select(_ => true),
                    sizeSliderHasChanged.Select(_ => true)),
                textToRedraw.Select(_ => true)),
            initialRedraw)
            .Subscribe(_ => {
                // The caret rectangle is relative to the text box. An empty one leaves the marker
                // where it is.
                var caret = newTextBox.GetRectFromCharacterIndex(newTextBox.CaretIndex);
                if (caret.IsEmpty) {
                    return;
                }
                cursorRectAnimation.Height = ToFontSize(penSize.Value);
                // Adding the margin converts to textItemCanvas coordinates. For example, a caret
                // at (12, 50) with margin (-2, -45) puts the marker at (10, 5).
                Canvas.SetLeft(cursorRectAnimation, newTextBox.Margin.Left + caret.Left);
                Canvas.SetTop(cursorRectAnimation, newTextBox.Margin.Top + caret.Top);
            });

        // Moving this grid's TranslateTransform moves the box, mirror, caret marker and handle
        // together; commitText reads the same transform to place the result.
        var textItemCanvas = new Grid {
            RenderTransform = new TranslateTransform()
        };
        var move = new TextMoveCircle {
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Cursor = Cursors.Hand,
            Visibility = Visibility.Hidden
        };
        // True from a press on the handle until the left button is released over the handle or the
        // surface; it gates dragging.
        var buttonDownObservable = new BehaviorSubject<bool>(false);
        Observable.Merge(
            Observable.Merge(
                Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => move.PreviewMouseLeftButtonDown += h, h => move.PreviewMouseLeftButtonDown -= h).Select(_ => true),
                Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => move.MouseLeftButtonUp += h, h => move.MouseLeftButtonUp -= h).Select(_ => false)),
            Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => textSurface.MouseLeftButtonUp += h, h => textSurface.MouseLeftButtonUp -= h).Select(_ => false))
            .Subscribe(buttonDownObservable.OnNext);

        // Each press records the pointer position and the current translation, which are the fixed
        // reference points for the drag.
        var moveStart = Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => move.PreviewMouseLeftButtonDown += h, h => move.PreviewMouseLeftButtonDown -= h).Select(args => {
            var translate = (TranslateTransform)textItemCanvas.RenderTransform;
            return Tuple.Create(args.EventArgs.GetPosition(textSurface), Tuple.Create(translate.X, translate.Y));
        });
        // CombineLatest pairs each surface move with the latest press, so the new offset is the
        // start translation plus the pointer's travel. For example, translation (100, 50) with a
        // press at (110, 60) and a move to (130, 65) gives (120, 55).
        Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => textSurface.MouseMove += h, h => textSurface.MouseMove -= h).Select(args => args.EventArgs.GetPosition(textSurface))
            .CombineLatest(moveStart, (position, start) => Tuple.Create(position, start))
            .Where(_ => buttonDownObservable.Value)
            .Subscribe(it => {
                var translate = (TranslateTransform)textItemCanvas.RenderTransform;
                translate.X = it.Item2.Item2.Item1 + it.Item1.X - it.Item2.Item1.X;
                translate.Y = it.Item2.Item2.Item2 + it.Item1.Y - it.Item2.Item1.Y;
                newTextBox.Focus();
            });
        // Handling the bubbling button-down stops it from reaching textSurface's handler, which
        // would otherwise commit the text and jump the box to the click point. The preview
        // handlers have already run.
        move.MouseLeftButtonDown += (sender, args) => {
            args.Handled = true;
        };

        // The handle is kept 10 px larger than the box; sizes are read only while the box is
        // visible, because ActualWidth and ActualHeight come from layout.
        newTextBox.TextChanged += (sender, args) => {
            if (newTextBox.IsVisible) {
                move.Height = newTextBox.ActualHeight + 10;
                move.Width = newTextBox.ActualWidth + 10;
            }
        };
        newTextBox.IsVisibleChanged += (sender, args) => {
            if (newTextBox.IsVisible) {
                newTextBox.Focus();
            }
        };

        // A size change also repositions the caret marker and resizes the handle.
        penSize.Subscribe(value => {
            sizeSliderHasChanged.OnNext(value);
            sizeTextBlock.Text = newTextBox.Text;
            move.Height = newTextBox.ActualHeight + 10;
            move.Width = newTextBox.ActualWidth + 10;
        });
        // A colour change recolours the text, caret and handle, and keeps the mirror text block
        // transparent.
        penColor.Subscribe(_ => {
            newTextBox.Foreground = newTextBox.CaretBrush = new SolidColorBrush(_.To_Mwf_Media_Color());
            sizeTextBlock.Foreground = new SolidColorBrush(Colors.Transparent);
            move.SetFillColor(new SolidColorBrush(_.To_Mwf_Media_Color()));
        });

        // Placing the blinking marker inside textItemCanvas makes it move with the box.
        var textSurfaceBackground = new Canvas {
            Opacity = 1
        };
        textSurfaceBackground.Children.Add(cursorRectAnimation);
        var textBoxHover = new BehaviorSubject<bool>(false);
        textItemCanvas.MouseEnter += (sender, args) => {
            textBoxHover.OnNext(true);
        };
        textItemCanvas.MouseLeave += (sender, args) => {
            textBoxHover.OnNext(false);
        };
        // The pointer marker shows only over the surface, outside the editor group, and in text
        // mode.
        var cursorRectShown = textBoxHover.CombineLatest(hover, (overTextBox, overSurface) => Tuple.Create(overTextBox, overSurface)).Select(it => !it.Item1 && it.Item2);
        brushMode.Select(mode => mode.Equals(textBrushMode)).CombineLatest(cursorRectShown, (isText, shown) => Tuple.Create(isText, shown)).Select(it => it.Item1 && it.Item2).Subscribe(enable => {
            cursorRect.Visibility = enable ? Visibility.Visible : Visibility.Hidden;
        });
        // Later children draw on top, so the handle is above the box and the caret marker.
        textItemCanvas.Children.Add(newTextBox);
        textItemCanvas.Children.Add(sizeTextBlock);
        textItemCanvas.Children.Add(textSurfaceBackground);
        textItemCanvas.Children.Add(move);

        textSurface.Children.Add(textItemCanvas);
        textSurface.Children.Add(cursorRect);
        textSurface.Cursor = Cursors.IBeam;
        // The pointer marker's top-left corner tracks the mouse.
        textSurface.MouseMove += (sender, args) => {
            var position = args.GetPosition(textSurface);
            Canvas.SetLeft(cursorRect, position.X);
            Canvas.SetTop(cursorRect, position.Y);
        };

        // This placeholder is re-added after every clear and is left out of snapshots, erasing and
        // reads.
        var hiddenTextBlock = new TextBlock {
            IsHitTestVisible = false, Text = "T", Opacity = 0
        };
        textUi.Children.Add(hiddenTextBlock);

        // The snapshot holds the same element instances that are on textUi, in child order.
        UIElement[] undoState() {
            return textUi.Children.Cast<UIElement>().Where(it => !ReferenceEquals(it, hiddenTextBlock)).ToArray();
        }

        // Eraser input comes from eraseMousePos, left presses on textUi, and textUi moves with the
        // left button held. Every source is ignored unless the mode is Eraser.
        Observable.Merge(
            Observable.Merge(
                eraseMousePos,
                Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => textUi.MouseLeftButtonDown += h, h => textUi.MouseLeftButtonDown -= h).Select(args => args.EventArgs.GetPosition(textUi))),
            Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => textUi.MouseMove += h, h => textUi.MouseMove -= h).Where(args => args.EventArgs.LeftButton == MouseButtonState.Pressed).Select(args => args.EventArgs.GetPosition(textUi)))
            .Subscribe(point => {
                if (!brushMode.Value.Equals(BrushMode.Eraser)) {
                    return;
                }
                // An element is hit when the point lies in its bounds transformed into textUi
                // coordinates. ToArray materialises the hits so Children is not modified during
                // enumeration.
                var erased = textUi.Children.OfType<FrameworkElement>()
                    .Where(it => !ReferenceEquals(it, hiddenTextBlock) && it.TransformToAncestor(textUi).TransformBounds(new Rect(it.RenderSize)).Contains(point))
                    .ToArray();
                foreach (var it in erased) {
                    textUi.Children.Remove(it);
                }
                // A snapshot is recorded only when something was removed, so sweeping over empty
                // space adds no undo entries.
                if (erased.Length > 0) {
                    addNewUndoState.Invoke(undoState());
                }
            });

        foreach (var item in initialTextItems) {
            textUi.Children.Add(item);
        }
        // The initial items form the first recorded undo state.
        addNewUndoState.Invoke(undoState());

        // Empty text commits nothing but still resets the box. The stored TextItem takes the
        // current pen size and colour.
        void commitText() {
            // Only non-empty text is committed, with position = translation + margin. For example,
            // a click at (200, 100) with margin (-2, -45) gives (198, 55).
            if (newTextBox.Text != "") {
                var textItem = (TextItem)newTextBox.Tag;
                var translate = (TranslateTransform)textItemCanvas.RenderTransform;
                var position = new Point(translate.X + newTextBox.Margin.Left, translate.Y + newTextBox.Margin.Top);
                var textBlock = new TextBlock { Text = newTextBox.Text, FontSize = newTextBox.FontSize, FontFamily = new FontFamily("Segoe UI"), FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(penColor.Value.To_Mwf_Media_Color()), IsHitTestVisible = false, UseLayoutRounding = true, Tag = new TextItem(newTextBox.Text, penSize.Value, position, penColor.Value) };
                Canvas.SetLeft(textBlock, position.X);
                Canvas.SetTop(textBlock, position.Y);
                textUi.Children.Add(textBlock);
                addNewUndoState.Invoke(undoState());
            }
            newTextBox.Text = "";
        }

        // Losing window focus commits any pending text.
        windowHasFocus.Where(hasFocus => !hasFocus).Subscribe(_ => {
            commitText();
        });
        // In text mode, a click commits the current text, moves the editor to the click point,
        // stores a fresh TextItem, redraws the caret marker and focuses the box. The F# unit value
        // is null in .NET.
        textSurface.MouseLeftButtonDown += (sender, args) => {
            if (brushMode.Value.Equals(BrushMode.Text)) {
                commitText();
                var position = args.GetPosition(textSurface);
                var translate = (TranslateTransform)textItemCanvas.RenderTransform;
                translate.X = position.X;
                translate.Y = position.Y;
                newTextBox.Tag = new TextItem("", penSize.Value, position, penColor.Value);
                textToRedraw.OnNext(null!);
                newTextBox.Focus();
            }
        };
        // A transparent, non-null background makes empty areas of the canvas receive mouse input.
        textSurface.Background = new SolidColorBrush(Colors.Transparent);

        // textUi's empty areas take presses and drags only in eraser mode; a null background lets
        // them pass through.
        brushMode.Select(mode => mode.Equals(BrushMode.Eraser)).Subscribe(enable => {
            textUi.Background = enable ? new SolidColorBrush(Colors.Transparent) : null!;
        });
        // Outside text mode, textSurface's empty areas pass mouse input through to textUi below.
        brushMode.Select(mode => mode.Equals(textBrushMode)).Subscribe(enable => {
            if (enable) {
                textSurface.Background = new SolidColorBrush(Colors.Transparent);
            }
            else {
                textSurface.Background = null!;
            }
        });

        // Clears the committed text and restores the placeholder without recording an undo state.
        var clearTextItems = FSharpFunc<Unit, Unit>.FromConverter(_ => {
            textUi.Children.Clear();
            textUi.Children.Add(hiddenTextBlock);
            return null!;
        });
        // Elements without a TextItem tag, such as the placeholder, are skipped, and the result is
        // a snapshot array.
        var getTextItems = FSharpFunc<Unit, IEnumerable<TextItem>>.FromConverter(_ =>
            textUi.Children.OfType<FrameworkElement>().Select(it => it.Tag).OfType<TextItem>().ToArray());
        // Restoring a snapshot does not call addNewUndoState, so undo and redo add no entries.
        // Clear detaches the current elements first, so instances from an earlier snapshot can be
        // re-added.
        newUndoState.Subscribe(items => {
            textUi.Children.Clear();
            textUi.Children.Add(hiddenTextBlock);
            foreach (var item in items) {
                textUi.Children.Add(item);
            }
        });

        // textUi sits underneath and textSurface on top, which is why the background switches
        // above decide which layer gets clicks.
        var grid = new Grid();
        grid.Children.Add(textUi);
        grid.Children.Add(textSurface);
        return Tuple.Create(grid, clearTextItems, getTextItems);
    }
}

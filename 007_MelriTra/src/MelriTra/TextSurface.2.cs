/*
 * Places an editable text box on a preview canvas and lets the user drag it by a circular handle,
 * using Reactive Extensions streams built from WPF mouse events. The box and the handle share a
 * Grid whose TranslateTransform holds the on-canvas position. A BehaviorSubject records whether a
 * drag is in progress, and pointer moves are combined with the latest press on the handle to
 * compute each new offset. The box's Tag carries the TextItem and is replaced with the updated
 * position after every drag step.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace MelriTra
{
    public static partial class TextSurface
    {
        public static void CreateTextItem(
            Canvas previewCanvas,
            TextItem itemData,
            Point position,
            double scale) 
        {
            var tbox = new TextBox()
            {
                Width = 100,
                Height = 30,
                IsEnabled = true,
                Tag = itemData,
                Background=Brushes.Transparent
            };

            // Dividing by scale keeps the handle a steady on-screen size when the canvas is
            // zoomed; at scale 4 the circle is 4 units, and at scale 10 the result of 1.6 is
            // raised to the floor of 2.
            double circleSize = Math.Max(16 / scale,2);
            double strokeThickness = Math.Max(2 / scale, 0.5);
            var moveCircle = new TextMoveCircle(previewCanvas, circleSize, strokeThickness, scale);
            // A newly created TextBox has empty text, so the handle starts hidden until the
            // TextChanged subscription below shows it.
            moveCircle.Visibility =(tbox.Text.Length >0) ? Visibility.Visible: Visibility.Hidden;

            var grid = new Grid() { RenderTransform = new TranslateTransform(position.X, position.Y) };
            grid.Children.Add(tbox);
            grid.Children.Add(moveCircle);

            previewCanvas.Children.Add(grid);

            var moveCircleDown = Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                eventDelegate => moveCircle.MouseLeftButtonDown += eventDelegate,
                eventDelegate => moveCircle.MouseLeftButtonDown -= eventDelegate);

            var moveCircleUp = Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                eventDelegate => moveCircle.MouseLeftButtonUp += eventDelegate,
                eventDelegate => moveCircle.MouseLeftButtonUp -= eventDelegate);

            var canvasUp = Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                eventDelegate => previewCanvas.MouseLeftButtonUp += eventDelegate,
                eventDelegate => previewCanvas.MouseLeftButtonUp -= eventDelegate);

            // Starts false so pointer moves before any press on the handle are ignored; a release
            // on either the handle or the canvas ends the drag.
            var isDragging = new BehaviorSubject < bool >(false);

            Observable.Merge(
                    moveCircleDown.Select(_ => true),
                    moveCircleUp.Select(_ => false),
                    canvasUp.Select(_ => false))
                .Subscribe(isDragging);

            // Captures the pointer position and the grid's offset at press time, so each move is
            // measured from the press rather than added up step by step.
            var mouseDown = moveCircleDown
                .Select(e => (e.EventArgs.GetPosition(previewCanvas),
                    (((TranslateTransform)grid.RenderTransform).X, ((TranslateTransform)grid.RenderTransform).Y)));

            var mouseMove = Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(
                    eventDelegate => previewCanvas.MouseMove += eventDelegate,
                    eventDelegate => previewCanvas.MouseMove -= eventDelegate)
                .Select(e => e.EventArgs.GetPosition(previewCanvas));

            mouseMove
                        .CombineLatest(mouseDown, (endPoint, down) => (endPoint, down))
                        .Where(_ => isDragging.Value)
                        .Subscribe(drag => {
                            // For example, a grid at (10,20), a press at (50,50) and the pointer
                            // now at (70,45) give a new offset of (30,15).
                            var (endPoint, (startPoint, (x, y))) = drag;
                            var newPointX = x + (endPoint.X - startPoint.X);
                            var newPointY = y + (endPoint.Y - startPoint.Y);
                            ((TranslateTransform)grid.RenderTransform).SetValue(TranslateTransform.XProperty, newPointX);
                            ((TranslateTransform)grid.RenderTransform).SetValue(TranslateTransform.YProperty, newPointY);
                            var item = (TextItem)tbox.Tag;
                            // Only the position changes, so a new TextItem is built with the font,
                            // size and colour of the old one.
                            tbox.Tag = new TextItem(item.FontFamily, item.FontSize, new Point(newPointX, newPointY), item.ItemColor);
                        });

            // Marking the press handled stops it from routing further up the element tree.
            moveCircleDown
                .Subscribe(e => e.EventArgs.Handled = true);

            Observable.FromEventPattern<TextChangedEventHandler, TextChangedEventArgs>(
                    eventDelegate => tbox.TextChanged += eventDelegate,
                    eventDelegate => tbox.TextChanged -= eventDelegate)
                .Subscribe(_ => moveCircle.Visibility = (tbox.Text.Length > 0) ? Visibility.Visible : Visibility.Hidden);
        }
    }
}

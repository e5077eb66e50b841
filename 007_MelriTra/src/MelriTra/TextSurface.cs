/*
 * Turns pen sizes and text items into WPF visuals for a drawing canvas and edits that canvas. The
 * pen size drives three things: a numeric scale, the text margin and the font size. Text items
 * become eraser-cursor TextBlocks, either from stored items or from the live text box's current
 * contents. Whenever the canvas children change, the caller's undo callback receives a snapshot of
 * the children with hackTextBlock left out.
 */
using System;
using Microsoft.FSharp.Core;
using FSharp.Control.Reactive;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Linq;
using System.Windows.Media;

namespace MelriTra {
  public static partial class TextSurface {
    /// <summary>
    /// Maps each pen size to its scale factor, from 0.4 to 6.0; the other methods multiply by this
    /// value.
    /// </summary>
    public static double sizeToNum(ViewModel.ViewModel.PenSize _arg1) {
      if(_arg1.IsXtraSmall)
      {
        return (double) 0.4;
      }
      else if(_arg1.IsSmall)
      {
        return (double) 0.7;
      }
      else if(_arg1.IsMedium)
      {
        return (double) 1.5;
      }
      else if(_arg1.IsLarge)
      {
        return (double) 3.2;
      }
      else
      {
        /* _arg1.IsXtraLarge */
        return (double) 6.0;
      }

    }

    public static System.Windows.Thickness penSizeToMargin(ViewModel.ViewModel.PenSize penSize) {
      System.Windows.Thickness margin = default(System.Windows.Thickness);
      // Simplifies to 1 minus the scale, so Medium (1.5) gives -0.5 and XtraLarge (6.0) gives -5.
      margin.Left = (((double) (-5) / (double) 5f) * sizeToNum(penSize) - 1.0) + 2.0;
      margin.Top = ((double) -45 / (double) 5f) * sizeToNum(penSize);
      double yOffset = ((double) -45 / (double) 5f) * 1.0;
      double offset;
      if(penSize.IsXtraSmall)
      {
        offset = -6.0;
      }
      else if(penSize.IsSmall)
      {
        offset = -3.0;
      }
      else if(penSize.IsMedium)
      {
        offset = 5.0;
      }
      else if(penSize.IsLarge)
      {
        offset = 20.0;
      }
      else
      {
        /* penSize.IsXtraLarge */
        offset = 46.0;
      }

      // This overwrites the Top set above: Top is -9 minus the size's offset, so Medium gives -14
      // and XtraLarge gives -55.
      margin.Top = yOffset - offset;
      return margin;
    }

    public static System.Windows.UIElement textItemToUIElement(TextSurface.TextItem textItem) {
      TextBlock textOutline = new TextBlock();
      // Freezing the brush makes it read-only and cheap to share.
      textOutline.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(textItem.color.Red, textItem.color.Green, textItem.color.Blue)).GetAsFrozen() as Brush;
      textOutline.Margin = penSizeToMargin(textItem.pensize);
      textOutline.RenderTransform = new TranslateTransform(textItem.location.X, textItem.location.Y);
      // Font size is the scale times 30, so Small gives 21 and Large gives 96.
      textOutline.FontSize = (double) sizeToNum(textItem.pensize) * (double) 30;
      textOutline.FontWeight = System.Windows.FontWeights.SemiBold;
      textOutline.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
      textOutline.Text = textItem._text;
      textOutline.Padding = new System.Windows.Thickness((double) 2, (double) 0, (double) 0, (double) 0);
      textOutline.UseLayoutRounding = true;
      textOutline.Cursor = Cursors.Eraser;
      // Keeps the source item on the element, so the item can be read back from the visual.
      textOutline.Tag = textItem;
      return textOutline;
    }

    internal static Rectangle createEraserRect(BehaviorSubject<ViewModel.ViewModel.PenSize> penSize, BehaviorSubject<ViewModel.ViewModel.Color> penColor, Unit unitVar0) {
      Rectangle eraserRect = new Rectangle();
      // Because hit testing skips the rectangle, the canvas can still find the elements beneath
      // it.
      eraserRect.IsHitTestVisible = false;
      eraserRect.RenderTransform = new TranslateTransform();
      eraserRect.CacheMode = new BitmapCache() { SnapsToDevicePixels = true };
      // Each subscription gets the rectangle, so later pen size and colour values reach it through
      // the updater objects; the returned handles are not kept.
      IDisposable _ = ObservableModule.subscribe<ViewModel.ViewModel.PenSize>(new EraserSizeUpdater(eraserRect), penSize);
      _ = ObservableModule.subscribe<ViewModel.ViewModel.Color>(new EraserColorUpdater(eraserRect), penColor);
      return eraserRect;
    }

    internal static void eraseAt(BehaviorSubject<ViewModel.ViewModel.BrushMode> brushMode, Microsoft.FSharp.Core.FSharpFunc<System.Windows.UIElement[], Unit> addNewUndoState, Canvas commitCanvas, TextBlock hackTextBlock, System.Windows.Point pos, int count) {
      while(true)
      {
        // Hit testing repeats at the same point, so every stacked element there is removed one at
        // a time until nothing is hit.
        System.Windows.IInputElement element = commitCanvas.InputHitTest(pos);
        if(element == null)
        {
          break;
        }

        // Removal only happens in Eraser mode; in any other mode the loop stops at the first hit.
        if((brushMode.Value).Equals(ViewModel.ViewModel.BrushMode.Eraser, LanguagePrimitives.GenericEqualityComparer))
        {
          commitCanvas.Children.Remove(element as UIElement);
        }
        else
        {
          break;
        }

        count = count + 1;
      }

      // count starts from the caller's value, so a positive starting count records an undo state
      // even if nothing was removed here.
      if(count > 0)
      {
        addNewUndoState.Invoke((commitCanvas.Children).Cast<UIElement>().Where((UIElement x) => !ReferenceEquals(x, hackTextBlock)).ToArray());
      }

    }

    internal static void commitLiveText(BehaviorSubject<ViewModel.ViewModel.Color> penColor, Microsoft.FSharp.Core.FSharpFunc<System.Windows.UIElement[], Unit> addNewUndoState, Canvas commitCanvas, TextBox liveTextTextBox, Grid liveTextGrid, TextBlock hackTextBlock, Unit unitVar0) {
      // An empty text box commits nothing and records no undo state.
      if(!string.Equals((liveTextTextBox).Text, ""))
      {
        // The grid's transform is cloned, so moving the live text grid later does not move the
        // committed copy.
        TranslateTransform _transform = liveTextGrid.RenderTransform.Clone() as TranslateTransform;
        TextBlock copyTextBlock = new TextBlock();
        copyTextBlock.Foreground = TextSurface.colorToBrush(penColor.Value).GetAsFrozen() as Brush;
        copyTextBlock.Margin = (liveTextTextBox).Margin;
        copyTextBlock.RenderTransform = _transform;
        copyTextBlock.FontSize = (liveTextTextBox).FontSize;
        copyTextBlock.FontWeight = (liveTextTextBox).FontWeight;
        copyTextBlock.FontFamily = (liveTextTextBox).FontFamily;
        copyTextBlock.Text = (liveTextTextBox).Text;
        copyTextBlock.Padding = new System.Windows.Thickness((double) 2, (double) 0, (double) 0, (double) 0);
        copyTextBlock.UseLayoutRounding = true;
        copyTextBlock.Cursor = Cursors.Eraser;
        copyTextBlock.Tag = (liveTextTextBox).Tag;
        int _ = (commitCanvas.Children).Add(copyTextBlock);
        addNewUndoState.Invoke((commitCanvas.Children).Cast<UIElement>().Where((UIElement x) => !ReferenceEquals(x, hackTextBlock)).ToArray());
        // Clearing the box after the snapshot keeps the committed text in the canvas, out of the
        // live box.
        liveTextTextBox.Text = "";
        (copyTextBlock).InvalidateVisual();
      }

    }
  }
}

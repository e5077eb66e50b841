/*
 * Defines small F# function objects that wire a WPF text surface to reactive state. Add/remove
 * pairs attach or detach a handler on one captured control's event, and converters wrap a curried
 * two-argument callback into the matching WPF delegate type. Mouse enter and leave push true or
 * false into a BehaviorSubject<bool>, and CursorVisibility turns such a flag into the cursor
 * rectangle's visibility while CursorMove drags that rectangle after the mouse. Pen size and color
 * handlers restyle the text box, text block and move circle together and rebuild the TextItem kept
 * in textBox.Tag, so that Tag must already hold a TextItem. The remaining types are tests on flag
 * pairs, brush modes and elements, plus EraseAtPoint, which hands a point to eraseTextLoop.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

using System.Reactive.Subjects;

using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class TextSurface
{
  /// <summary>
  /// Subscribes a handler to the captured text box's FocusableChanged event; FocusableChangedRemove
  /// holds the same kind of reference so the subscription can be undone.
  /// </summary>
  [Serializable] internal sealed class FocusableChangedAdd : FSharpFunc<DependencyPropertyChangedEventHandler, Unit> {
    public TextBox textBox;
    [DebuggerNonUserCode]
    internal FocusableChangedAdd(TextBox textBox) { this.textBox = textBox; }
    public override Unit Invoke(DependencyPropertyChangedEventHandler eventDelegate) {
      // Returning null is how F# represents the unit value.
      textBox.FocusableChanged += eventDelegate; return null; } }

  [Serializable] internal sealed class FocusableChangedRemove : FSharpFunc<DependencyPropertyChangedEventHandler, Unit> {
    public TextBox textBox;
    [DebuggerNonUserCode]
    internal FocusableChangedRemove(TextBox textBox) { this.textBox = textBox; }
    public override Unit Invoke(DependencyPropertyChangedEventHandler eventDelegate) {
      // Unsubscribing only takes effect if the handler is the same delegate instance that was
      // added.
      textBox.FocusableChanged -= eventDelegate; return null; } }

  /// <summary>
  /// Target object for a DependencyPropertyChangedEventHandler: WPF calls Invoke with sender and
  /// args, and InvokeFast passes both to the curried callback at once, calling a two-argument
  /// function directly when the callback is one instead of applying it step by step.
  /// </summary>
  [Serializable] [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)] [SpecialName] [CompilationMapping(SourceConstructFlags.Closure)] internal sealed class FocusableChangedDelegate {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<DependencyPropertyChangedEventArgs, Unit>> callback;
    public FocusableChangedDelegate(FSharpFunc<object, FSharpFunc<DependencyPropertyChangedEventArgs, Unit>> callback) {
      this.callback = callback; }
    internal void Invoke(object delegateArg0, DependencyPropertyChangedEventArgs delegateArg1) {
      FSharpFunc<object, DependencyPropertyChangedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1); } }

  [Serializable] internal sealed class FocusableChangedConverter : 
    FSharpFunc<FSharpFunc<object, FSharpFunc<DependencyPropertyChangedEventArgs, Unit>>, DependencyPropertyChangedEventHandler> {
    [DebuggerNonUserCode]
    internal FocusableChangedConverter() { } 
    public override DependencyPropertyChangedEventHandler Invoke(
      FSharpFunc<object, FSharpFunc<DependencyPropertyChangedEventArgs, Unit>> callback) {
      // Each call wraps the callback in a new target object, so two conversions of the same
      // callback produce delegates that do not compare equal; removal must reuse the instance that
      // was added.
      return new DependencyPropertyChangedEventHandler(new FocusableChangedDelegate(callback).Invoke); } }

  [Serializable] internal sealed class FocusedTrace : FSharpFunc<DependencyPropertyChangedEventArgs, Unit> {
    public TextBox textBox;
    [DebuggerNonUserCode]
    internal FocusedTrace(TextBox textBox) { this.textBox = textBox; }
    /// <summary>
    /// The event args are ignored; the trace reads textBox.IsFocused at the moment the event fires
    /// and prints it through %b as "focused: true" or "focused: false".
    /// </summary>
    public override Unit Invoke(DependencyPropertyChangedEventArgs a) {
      Trace.TraceInformation(PrintfModule.PrintFormatToStringThen<FSharpFunc<bool, string>>(
        new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("focused: %b"))
        .Invoke(textBox.IsFocused)); return null; } }

  /// <summary>
  /// Applies a new pen size to the text box, the text block and the move circle, updates the size
  /// stored in the box's TextItem, then publishes the size on penSizeDelayed.
  /// </summary>
  [Serializable] internal sealed class PenSizeChanged : FSharpFunc<ViewModel.ViewModel.PenSize, Unit> {
    public Subject<ViewModel.ViewModel.PenSize> penSizeDelayed;
    public TextBox textBox;
    public TextBlock textBlock;
    public TextSurface.TextMoveCircle moveCircle;
    [DebuggerNonUserCode]
    internal PenSizeChanged(Subject<ViewModel.ViewModel.PenSize> penSizeDelayed, TextBox textBox, TextBlock textBlock, TextSurface.TextMoveCircle moveCircle) {
      this.penSizeDelayed = penSizeDelayed;
      this.textBox = textBox;
      this.textBlock = textBlock;
      this.moveCircle = moveCircle;
    }
    public override Unit Invoke(ViewModel.ViewModel.PenSize size) {
      // The circle is sized from a value floored at 3, while the fonts use the raw value. For
      // sizeToNum = 1 the fonts become 30, the circle 36 by 36 and the margins -45; for 5 the
      // fonts become 150, the circle 60 by 60 and the margins -75.
      double hackSize = Math.Max(3.0, sizeToNum(size));
      textBox.FontSize = sizeToNum(size) * 30.0;
      textBlock.FontSize = sizeToNum(size) * 30.0;
      moveCircle.Width = hackSize * (60.0 / 5.0);
      moveCircle.Height = hackSize * (60.0 / 5.0);
      // A negative left and top margin of 15 per unit, against 12 per unit of width, shifts the
      // circle up and left by one and a quarter times its own size.
      moveCircle.Margin = new Thickness(-(hackSize * (75.0 / 5.0)), -(hackSize * (75.0 / 5.0)), 0.0, 0.0);
      TextSurface.TextItem item = (TextSurface.TextItem)textBox.Tag;
      // Only the size is replaced; text, move type and color are copied from the old item.
      // Subscribers to penSizeDelayed are notified after Tag already holds the new size.
      textBox.Tag = new TextSurface.TextItem(item.tiText, size, item.tiTextMoveType, item.tiColor);
      ((SubjectBase<ViewModel.ViewModel.PenSize>)penSizeDelayed).OnNext(size); return null; } }

  /// <summary>
  /// Sets a shape's fill to black when the pen color structurally equals ViewModel.white and to
  /// white for every other color.
  /// </summary>
  [Serializable] internal sealed class MoveCircleShapeFill : FSharpFunc<Shape, Unit> {
    public ViewModel.ViewModel.Color col;
    [DebuggerNonUserCode]
    internal MoveCircleShapeFill(ViewModel.ViewModel.Color col) { this.col = col; } 
    public override Unit Invoke(Shape item) {
      item.Fill = new SolidColorBrush(col.Equals(ViewModel.ViewModel.white, LanguagePrimitives.GenericEqualityComparer) ? Colors.Black : Colors.White); return null; } }

  [Serializable] internal sealed class PenColorChanged : FSharpFunc<ViewModel.ViewModel.Color, Unit> {
    public TextBox textBox;
    public TextBlock textBlock;
    public TextSurface.TextMoveCircle moveCircle;
    [DebuggerNonUserCode]
    internal PenColorChanged(TextBox textBox, TextBlock textBlock, TextSurface.TextMoveCircle moveCircle) {
      this.textBox = textBox;
      this.textBlock = textBlock;
      this.moveCircle = moveCircle;
    }
    /// <summary>
    /// Gives the text block foreground, the text box selection highlight and the circle's ellipse
    /// the pen color, each from its own toMediaBrush call.
    /// </summary>
    public override Unit Invoke(ViewModel.ViewModel.Color col) { 
      textBlock.Foreground = toMediaBrush(col);
      ((TextBoxBase)textBox).SelectionBrush = toMediaBrush(col);
      ((Shape)moveCircle.circleEllipse).Fill = toMediaBrush(col);
      // Every child of Layer_1 is cast to Shape during iteration, so a child that is not a Shape
      // makes the cast throw partway through, leaving earlier children already refilled.
      MoveCircleShapeFill func = new MoveCircleShapeFill(col);
      UIElementCollection source = ((Panel)moveCircle.Layer_1).Children;
      SeqModule.Iterate<Shape>(func, SeqModule.Cast<Shape>((IEnumerable)source));
      // As with the size handler, Tag must hold a TextItem; only its color is swapped.
      TextSurface.TextItem item = (TextSurface.TextItem)textBox.Tag;
      textBox.Tag = new TextSurface.TextItem(item.tiText, item.tiSize, item.tiTextMoveType, col); return null; } }

  /// <summary>
  /// Attaches a mouse handler to the captured grid's MouseEnter event.
  /// </summary>
  [Serializable] internal sealed class GridMouseEnterAdd : FSharpFunc<MouseEventHandler, Unit> {
    public Grid grid;
    [DebuggerNonUserCode]
    internal GridMouseEnterAdd(Grid grid) { this.grid = grid; } 
    public override Unit Invoke(MouseEventHandler eventDelegate) {
      grid.MouseEnter += eventDelegate; return null; } }

  /// <summary>
  /// Detaches a MouseEnter handler; the delegate must be the instance that was attached.
  /// </summary>
  [Serializable] internal sealed class GridMouseEnterRemove : FSharpFunc<MouseEventHandler, Unit> {
    public Grid grid;
    [DebuggerNonUserCode]
    internal GridMouseEnterRemove(Grid grid) { this.grid = grid; } 
    public override Unit Invoke(MouseEventHandler eventDelegate) {
      grid.MouseEnter -= eventDelegate; return null; } }

  /// <summary>
  /// Bridges WPF's (sender, args) MouseEventHandler call to a curried callback through InvokeFast.
  /// </summary>
  [Serializable] [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)] [SpecialName] [CompilationMapping(SourceConstructFlags.Closure)] internal sealed class GridMouseEnterDelegate {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;
    public GridMouseEnterDelegate(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback) { this.callback = callback; }
    internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1) { FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1); } }

  [Serializable] internal sealed class GridMouseEnterConverter : 
    FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler> {
    [DebuggerNonUserCode]
    internal GridMouseEnterConverter() { } 
    public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback) {
      // A fresh wrapper per call, so keep the returned delegate if it is to be removed later.
      return new MouseEventHandler(new GridMouseEnterDelegate(callback).Invoke);
    }

  }
  /// <summary>
  /// Records that the mouse is over the grid. Because the subject is a BehaviorSubject, a
  /// subscriber that joins later still gets the latest true or false at once.
  /// </summary>
  [Serializable] internal sealed class MouseEntered : FSharpFunc<MouseEventArgs, Unit> {
    public BehaviorSubject<bool> bs;
    [DebuggerNonUserCode]
    internal MouseEntered(BehaviorSubject<bool> bs) { this.bs = bs; }
    public override Unit Invoke(MouseEventArgs args) { ((SubjectBase<bool>)bs).OnNext(true); return null; } }

  /// <summary>
  /// Attaches a mouse handler to the captured grid's MouseLeave event.
  /// </summary>
  [Serializable] internal sealed class GridMouseLeaveAdd : FSharpFunc<MouseEventHandler, Unit> {
    public Grid grid;
    [DebuggerNonUserCode]
    internal GridMouseLeaveAdd(Grid grid) { this.grid = grid; } 
    public override Unit Invoke(MouseEventHandler eventDelegate) {
      grid.MouseLeave += eventDelegate; return null; } }

  /// <summary>
  /// Detaches a MouseLeave handler previously attached with the same delegate instance.
  /// </summary>
  [Serializable] internal sealed class GridMouseLeaveRemove : FSharpFunc<MouseEventHandler, Unit> {
    public Grid grid;
    [DebuggerNonUserCode]
    internal GridMouseLeaveRemove(Grid grid) { this.grid = grid; } 
    public override Unit Invoke(MouseEventHandler eventDelegate) {
      grid.MouseLeave -= eventDelegate; return null; } }

  /// <summary>
  /// Same bridging as the enter wrapper, for MouseLeave handlers.
  /// </summary>
  [Serializable] [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)] [SpecialName] [CompilationMapping(SourceConstructFlags.Closure)] internal sealed class GridMouseLeaveDelegate {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;
    public GridMouseLeaveDelegate(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback) { this.callback = callback; }
    internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1) { FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1); } }

  [Serializable] internal sealed class GridMouseLeaveConverter : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler> {
    [DebuggerNonUserCode]
    internal GridMouseLeaveConverter() { }
    public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback) {
       // Returns a new delegate on every call; equal callbacks do not yield equal delegates.
       return new MouseEventHandler(new GridMouseLeaveDelegate(callback).Invoke);  } }

  /// <summary>
  /// Counterpart of MouseEntered: publishes false into the same kind of subject.
  /// </summary>
  [Serializable] internal sealed class MouseLeft : FSharpFunc<MouseEventArgs, Unit> {
    public BehaviorSubject<bool> bs;
    [DebuggerNonUserCode]
    internal MouseLeft(BehaviorSubject<bool> bs) { this.bs = bs; } 
    public override Unit Invoke(MouseEventArgs args) { ((SubjectBase<bool>)bs).OnNext(false); return null; } }

  /// <summary>
  /// Shows the cursor rectangle while the flag is true; Hidden rather than Collapsed keeps the
  /// rectangle's layout space when it disappears.
  /// </summary>
  [Serializable] internal sealed class CursorVisibility : FSharpFunc<bool, Unit> {
    public Rectangle cursorRect;
    [DebuggerNonUserCode]
    internal CursorVisibility(Rectangle cursorRect) { this.cursorRect = cursorRect; } 
    public override Unit Invoke(bool mouseOnSurf) {
      cursorRect.Visibility = mouseOnSurf? Visibility.Visible : Visibility.Hidden; return null; } }

  /// <summary>
  /// Logical AND of a flag pair: only (true, true) gives true.
  /// </summary>
  [Serializable] internal sealed class BothTrue : FSharpFunc<Tuple<bool, bool>, bool> {
    [DebuggerNonUserCode]
    internal BothTrue() { }
    public override bool Invoke(Tuple<bool, bool> tupledArg) { bool item = tupledArg.Item1, item2 = tupledArg.Item2;
      return item? item2 : false; } }

  /// <summary>
  /// True only for (false, true); (true, true), (true, false) and (false, false) all give false.
  /// </summary>
  [Serializable] internal sealed class FirstFalseSecondTrue : FSharpFunc<Tuple<bool, bool>, bool> {
    [DebuggerNonUserCode]
    internal FirstFalseSecondTrue() { }
    public override bool Invoke(Tuple<bool, bool> tupledArg) { bool item = tupledArg.Item1, item2 = tupledArg.Item2;
      return !item? item2 : false; } }

  /// <summary>
  /// Holds one brush mode and tests others against it with F# structural equality, so it can be
  /// passed wherever a one-argument predicate on BrushMode is needed.
  /// </summary>
  [Serializable] internal sealed class BrushModeEquals : FSharpFunc<ViewModel.ViewModel.BrushMode, bool> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ViewModel.ViewModel.BrushMode x;
    [DebuggerNonUserCode]
    internal BrushModeEquals(ViewModel.ViewModel.BrushMode x) { this.x = x; }
    public override bool Invoke(ViewModel.ViewModel.BrushMode y) {
      return x.Equals(y, LanguagePrimitives.GenericEqualityComparer); } }

  /// <summary>
  /// Attaches a handler to the captured canvas's bubbling MouseMove event.
  /// </summary>
  [Serializable] internal sealed class PreviewMouseMoveAdd : FSharpFunc<MouseEventHandler, Unit> {
    public Canvas previewCanvas;
    [DebuggerNonUserCode]
    internal PreviewMouseMoveAdd(Canvas previewCanvas) { this.previewCanvas = previewCanvas; }
    public override Unit Invoke(MouseEventHandler eventDelegate) {
      previewCanvas.MouseMove += eventDelegate; return null; } }

  /// <summary>
  /// Removes a MouseMove handler; only the delegate instance that was added is removed.
  /// </summary>
  [Serializable] internal sealed class PreviewMouseMoveRemove : FSharpFunc<MouseEventHandler, Unit> {
    public Canvas previewCanvas;
    [DebuggerNonUserCode]
    internal PreviewMouseMoveRemove(Canvas previewCanvas) { this.previewCanvas = previewCanvas; }
    public override Unit Invoke(MouseEventHandler eventDelegate) {
      previewCanvas.MouseMove -= eventDelegate; return null; } }

  /// <summary>
  /// Adapts a curried (sender, args) callback to a MouseEventHandler target via InvokeFast.
  /// </summary>
  [Serializable] [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)] [SpecialName] [CompilationMapping(SourceConstructFlags.Closure)] internal sealed class PreviewMouseMoveDelegate {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;
    public PreviewMouseMoveDelegate(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback) {
      this.callback = callback; }
    internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1) {
      FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1); } }

  [Serializable] internal sealed class PreviewMouseMoveConverter : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler> {
    [DebuggerNonUserCode]
    internal PreviewMouseMoveConverter() { } 
    public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback) {
      // Each call builds a new wrapper and delegate around the callback.
      return new MouseEventHandler(new PreviewMouseMoveDelegate(callback).Invoke); } }

  [Serializable]
  internal sealed class CursorMove : FSharpFunc<MouseEventArgs, Unit>
  {
      public Canvas previewCanvas;
      public Rectangle cursorRect;
      [DebuggerNonUserCode]
      internal CursorMove(Canvas previewCanvas, Rectangle cursorRect)
      {
          this.previewCanvas = previewCanvas;
          this.cursorRect = cursorRect;
      }
      /// <summary>
      /// Moves the cursor rectangle to the mouse position measured in the canvas's coordinates; for
      /// a mouse at (120, 40) inside the canvas the translate becomes X = 120, Y = 40.
      /// </summary>
      public override Unit Invoke(MouseEventArgs args)
      {
          // The rectangle's RenderTransform must be a TranslateTransform or the casts below throw;
          // writing the transform, rather than Canvas.Left and Top, changes only rendering, not
          // layout.
          System.Windows.Point point = args.GetPosition(previewCanvas);
          ((TranslateTransform)((UIElement)cursorRect).RenderTransform).SetValue(
              TranslateTransform.XProperty, point.X);
          ((TranslateTransform)((UIElement)cursorRect).RenderTransform).SetValue(
              TranslateTransform.YProperty, point.Y);
          return null;
      }
  }

  /// <summary>
  /// Compares a fixed element with others through F# generic equality, which for UIElement reaches
  /// DependencyObject.Equals and so tests reference identity.
  /// </summary>
  [Serializable] internal sealed class ElementEquals : FSharpFunc<UIElement, bool> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public UIElement x;
    [DebuggerNonUserCode]
    internal ElementEquals(UIElement x) { this.x = x; }
    public override bool Invoke(UIElement y) { return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<UIElement>(x, y); } }

  /// <summary>
  /// Negates a wrapped element predicate; combined with ElementEquals it gives a test that is true
  /// for every element except the captured one.
  /// </summary>
  [Serializable] internal sealed class ElementNot : FSharpFunc<UIElement, bool> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<UIElement, bool> func1;
    [DebuggerNonUserCode]
    internal ElementNot(FSharpFunc<UIElement, bool> func1) { this.func1 = func1; } 
    public override bool Invoke(UIElement x) {
      return !func1.Invoke(x); } }

  /// <summary>
  /// Captures the brush mode subject, the undo callback, the commit canvas and a text block so that
  /// a single point is all a caller needs to supply.
  /// </summary>
  [Serializable] internal sealed class EraseAtPoint : FSharpFunc<System.Windows.Point, Unit> {
    public BehaviorSubject<ViewModel.ViewModel.BrushMode> brushMode;
    public FSharpFunc<UIElement[], Unit> addNewUndoState;
    public Canvas commitCanvas;
    public TextBlock hackTextBlock;
    [DebuggerNonUserCode]
    internal EraseAtPoint(BehaviorSubject<ViewModel.ViewModel.BrushMode> brushMode, FSharpFunc<UIElement[], Unit> addNewUndoState, Canvas commitCanvas, TextBlock hackTextBlock) {
      this.brushMode = brushMode;
      this.addNewUndoState = addNewUndoState;
      this.commitCanvas = commitCanvas;
      this.hackTextBlock = hackTextBlock;
    }
    public override Unit Invoke(System.Windows.Point pos) {
      // Each point is forwarded unchanged to eraseTextLoop together with the captured values and a
      // final argument of 0.
      eraseTextLoop(brushMode, addNewUndoState, commitCanvas, hackTextBlock, pos, 0); return null; } }

  [Serializable] internal sealed partial class CommitMouseDownAdd : FSharpFunc<MouseButtonEventHandler, Unit> {
    public Canvas commitCanvas; }
}

/*
 * Handles mouse input and text placement for a drawing surface made of a preview canvas and a
 * commit canvas. Small FSharpFunc objects add or remove mouse handlers on either canvas, turn
 * curried F# callbacks into WPF MouseButtonEventHandler and MouseEventHandler delegates, and read
 * pointer positions relative to the commit canvas. Other objects build element predicates, switch
 * hit-testing on or off, compare brush modes, and reset the commit canvas so that it holds only
 * one TextBlock. In text mode, a left click first commits the pending live text, then moves the
 * live text grid and its TextItem to the click, focuses the text box and pushes a signal to a
 * subject. Many of these objects share the same canvases, text box, grid and subjects, which are
 * passed in through their constructors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.FSharp.Core;
using System.Reactive.Subjects;
using FSharp.Control.Reactive;
using ViewModel.ViewModel;
using Color = ViewModel.ViewModel.Color;

public static partial class TextSurface
{
	internal sealed partial class xp : FSharpFunc<MouseButtonEventHandler, Unit>
	{
		/// <summary>
		/// Keeps the canvas whose left-button-down event Invoke subscribes to.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		internal xp(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		/// <summary>
		/// Subscribes the given delegate, and xq removes it again. Because .NET event removal
		/// matches by delegate equality, only the same delegate instance that was added will be
		/// removed.
		/// </summary>
		public override Unit Invoke(MouseButtonEventHandler eventDelegate)
		{
			commitCanvas.MouseLeftButtonDown += eventDelegate;
			// F# represents Unit as null, so null is the unit result here and in every other
			// Invoke below that returns Unit.
			return null;
		}
	}
	[Serializable]
	internal sealed class xq : FSharpFunc<MouseButtonEventHandler, Unit>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal xq(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		/// <summary>
		/// Removes a handler that was added through xp. It only has an effect if the same delegate
		/// instance is passed.
		/// </summary>
		public override Unit Invoke(MouseButtonEventHandler eventDelegate)
		{
			commitCanvas.MouseLeftButtonDown -= eventDelegate;
			return null;
		}
	}
	[Serializable]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class xr
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

		/// <summary>
		/// Stores a curried callback that takes the sender first and then the event args.
		/// </summary>
		public xr(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
		{
			this.callback = callback;
		}

		/// <summary>
		/// InvokeFast applies both arguments in one call when the callback supports two-argument
		/// invocation. Otherwise it applies them one at a time. Either way the sender comes first
		/// and the args second.
		/// </summary>
		internal void Invoke(object delegateArg0, MouseButtonEventArgs delegateArg1)
		{
			FSharpFunc<object, MouseButtonEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1);
		}
	}
	[Serializable]
	internal sealed class xs : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal xs()
		{
		}

		/// <summary>
		/// Each call wraps the callback in a new xr and creates a new delegate. A caller that wants
		/// to unsubscribe later must keep this returned handler, because converting the same
		/// callback again gives a different delegate that removal will not match.
		/// </summary>
		public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
		{
			return new MouseButtonEventHandler(new xr(callback).Invoke);
		}
	}
	[Serializable]
	internal sealed class xt : FSharpFunc<MouseButtonEventArgs, Point>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal xt(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		/// <summary>
		/// The position is relative to commitCanvas, not the window. For example, a click 10 px
		/// right of the canvas's left edge gives X = 10 wherever the canvas sits.
		/// </summary>
		public override Point Invoke(MouseButtonEventArgs args)
		{
			return args.GetPosition(commitCanvas);
		}
	}
	[Serializable]
	internal sealed class xu : FSharpFunc<MouseEventArgs, Point>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal xu(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		/// <summary>
		/// Does the same as xt but for plain mouse events such as MouseMove, which carry
		/// MouseEventArgs rather than MouseButtonEventArgs.
		/// </summary>
		public override Point Invoke(MouseEventArgs args)
		{
			return args.GetPosition(commitCanvas);
		}
	}
	[Serializable]
	internal sealed class xv : FSharpFunc<MouseEventHandler, Unit>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal xv(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		/// <summary>
		/// Adds a MouseMove handler to the commit canvas, and xw removes it.
		/// </summary>
		public override Unit Invoke(MouseEventHandler eventDelegate)
		{
			commitCanvas.MouseMove += eventDelegate;
			return null;
		}
	}
	[Serializable]
	internal sealed class xw : FSharpFunc<MouseEventHandler, Unit>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal xw(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		public override Unit Invoke(MouseEventHandler eventDelegate)
		{
			commitCanvas.MouseMove -= eventDelegate;
			return null;
		}
	}
	[Serializable]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class xx
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;

		public xx(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
		{
			this.callback = callback;
		}

		/// <summary>
		/// Works like xr: it forwards the sender and the MouseEventArgs to the curried callback in
		/// one InvokeFast call.
		/// </summary>
		internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1)
		{
			FSharpFunc<object, MouseEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1);
		}
	}
	[Serializable]
	internal sealed class xy : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal xy()
		{
		}

		/// <summary>
		/// Works like xs for move handlers, and each call likewise returns a new delegate.
		/// </summary>
		public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
		{
			return new MouseEventHandler(new xx(callback).Invoke);
		}
	}
	[Serializable]
	internal sealed class xz : FSharpFunc<MouseEventArgs, bool>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal xz()
		{
		}

		/// <summary>
		/// Reads the button state stored in the event args. A move with the left button released
		/// therefore gives false.
		/// </summary>
		public override bool Invoke(MouseEventArgs args)
		{
			return args.LeftButton == MouseButtonState.Pressed;
		}
	}
	[Serializable]
	internal sealed class ya : FSharpFunc<UIElement, int>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public UIElementCollection objectArg;

		[System.Diagnostics.DebuggerNonUserCode]
		internal ya(UIElementCollection objectArg)
		{
			this.objectArg = objectArg;
		}

		/// <summary>
		/// Adds the element to the captured collection and returns the index that
		/// UIElementCollection.Add reports.
		/// </summary>
		public override int Invoke(UIElement arg00)
		{
			return objectArg.Add(arg00);
		}
	}
	[Serializable]
	internal sealed class yb : FSharpFunc<UIElement, Unit>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<UIElement, int> func1;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yb(FSharpFunc<UIElement, int> func1)
		{
			this.func1 = func1;
		}

		/// <summary>
		/// Discards the index from func1 so that an adding function can be used where a
		/// Unit-returning function is required.
		/// </summary>
		public override Unit Invoke(UIElement x)
		{
			func1.Invoke(x);
			return null;
		}
	}
	[Serializable]
	internal sealed class yc : FSharpFunc<UIElement, bool>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public UIElement x;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yc(UIElement x)
		{
			this.x = x;
		}

		/// <summary>
		/// DependencyObject seals Equals to reference equality, so this is true only for the
		/// captured instance itself.
		/// </summary>
		public override bool Invoke(UIElement y)
		{
			return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(x, y);
		}
	}
	[Serializable]
	internal sealed class yd : FSharpFunc<UIElement, bool>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<UIElement, bool> func1;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yd(FSharpFunc<UIElement, bool> func1)
		{
			this.func1 = func1;
		}

		/// <summary>
		/// Negates func1. Wrapping yc in yd gives a predicate that is true for every element except
		/// the captured one.
		/// </summary>
		public override bool Invoke(UIElement x)
		{
			return !func1.Invoke(x);
		}
	}
	[Serializable]
	internal sealed class ye : FSharpFunc<UIElement, bool>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public UIElement x;

		[System.Diagnostics.DebuggerNonUserCode]
		internal ye(UIElement x)
		{
			this.x = x;
		}

		public override bool Invoke(UIElement y)
		{
			// Uses the same reference comparison as yc, against its own captured element.
			return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(x, y);
		}
	}
	[Serializable]
	internal sealed class yf : FSharpFunc<UIElement, bool>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<UIElement, bool> func1;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yf(FSharpFunc<UIElement, bool> func1)
		{
			this.func1 = func1;
		}

		public override bool Invoke(UIElement x)
		{
			// Negates func1 in the same way as yd.
			return !func1.Invoke(x);
		}
	}
	[Serializable]
	internal sealed class yg : FSharpFunc<bool, Unit>
	{
		public BehaviorSubject<Color> penColor;

		public FSharpFunc<UIElement[], Unit> addNewUndoState;

		public Canvas commitCanvas;

		public TextBox liveTextTextBox;

		public Grid liveTextGrid;

		public TextBlock hackTextBlock;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yg(BehaviorSubject<Color> penColor, FSharpFunc<UIElement[], Unit> addNewUndoState, Canvas commitCanvas, TextBox liveTextTextBox, Grid liveTextGrid, TextBlock hackTextBlock)
		{
			this.penColor = penColor;
			this.addNewUndoState = addNewUndoState;
			this.commitCanvas = commitCanvas;
			this.liveTextTextBox = liveTextTextBox;
			this.liveTextGrid = liveTextGrid;
			this.hackTextBlock = hackTextBlock;
		}

		/// <summary>
		/// Ignores the incoming bool and commits the live text. The trailing null passes the unit
		/// argument.
		/// </summary>
		public override Unit Invoke(bool x)
		{
			commitLiveText(penColor, addNewUndoState, commitCanvas, liveTextTextBox, liveTextGrid, hackTextBlock, null);
			return null;
		}
	}
	[Serializable]
	internal sealed class yh : FSharpFunc<bool, bool>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal yh()
		{
		}

		/// <summary>
		/// Logical negation. A true input gives false, and a false input gives true.
		/// </summary>
		public override bool Invoke(bool value)
		{
			return !value;
		}
	}
	[Serializable]
	internal sealed class yi : FSharpFunc<MouseButtonEventHandler, Unit>
	{
		public Canvas previewCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yi(Canvas previewCanvas)
		{
			this.previewCanvas = previewCanvas;
		}

		/// <summary>
		/// Adds and removes left-button-down handlers on the preview canvas, mirroring xp and xq
		/// for the commit canvas.
		/// </summary>
		public override Unit Invoke(MouseButtonEventHandler eventDelegate)
		{
			previewCanvas.MouseLeftButtonDown += eventDelegate;
			return null;
		}
	}
	[Serializable]
	internal sealed class yj : FSharpFunc<MouseButtonEventHandler, Unit>
	{
		public Canvas previewCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yj(Canvas previewCanvas)
		{
			this.previewCanvas = previewCanvas;
		}

		public override Unit Invoke(MouseButtonEventHandler eventDelegate)
		{
			previewCanvas.MouseLeftButtonDown -= eventDelegate;
			return null;
		}
	}
	[Serializable]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class yk
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

		public yk(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
		{
			this.callback = callback;
		}

		/// <summary>
		/// Forwards the sender and args to the curried callback, like xr does.
		/// </summary>
		internal void Invoke(object delegateArg0, MouseButtonEventArgs delegateArg1)
		{
			FSharpFunc<object, MouseButtonEventArgs>.InvokeFast(callback, delegateArg0, delegateArg1);
		}
	}
	[Serializable]
	internal sealed class yl : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal yl()
		{
		}

		/// <summary>
		/// Works like xs, and returns a new handler on every call.
		/// </summary>
		public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
		{
			return new MouseButtonEventHandler(new yk(callback).Invoke);
		}
	}
	[Serializable]
	internal sealed class ym : FSharpFunc<MouseButtonEventArgs, Unit>
	{
		public BehaviorSubject<BrushMode> brushMode;

		public BehaviorSubject<PenSize> penSize;

		public BehaviorSubject<Color> penColor;

		public FSharpFunc<UIElement[], Unit> addNewUndoState;

		public Canvas previewCanvas;

		public Canvas commitCanvas;

		public Subject<Unit> previewCanvasMouseDownDelayed;

		public TextBox liveTextTextBox;

		public Grid liveTextGrid;

		public TextBlock hackTextBlock;

		[System.Diagnostics.DebuggerNonUserCode]
		internal ym(BehaviorSubject<BrushMode> brushMode, BehaviorSubject<PenSize> penSize, BehaviorSubject<Color> penColor, FSharpFunc<UIElement[], Unit> addNewUndoState, Canvas previewCanvas, Canvas commitCanvas, Subject<Unit> previewCanvasMouseDownDelayed, TextBox liveTextTextBox, Grid liveTextGrid, TextBlock hackTextBlock)
		{
			this.brushMode = brushMode;
			this.penSize = penSize;
			this.penColor = penColor;
			this.addNewUndoState = addNewUndoState;
			this.previewCanvas = previewCanvas;
			this.commitCanvas = commitCanvas;
			this.previewCanvasMouseDownDelayed = previewCanvasMouseDownDelayed;
			this.liveTextTextBox = liveTextTextBox;
			this.liveTextGrid = liveTextGrid;
			this.hackTextBlock = hackTextBlock;
		}

		/// <summary>
		/// Handles a left button press on the preview canvas. The current brush mode decides
		/// whether it does anything.
		/// </summary>
		public override Unit Invoke(MouseButtonEventArgs args)
		{
			// Only text mode acts on the click. In every other mode the click is ignored and unit
			// is returned.
			if (brushMode.Value.Equals(BrushMode.Text, LanguagePrimitives.GenericEqualityComparer))
			{
				// The commit runs before the grid moves and before the Tag is replaced, so it
				// still sees the previous position and TextItem.
				commitLiveText(penColor, addNewUndoState, commitCanvas, liveTextTextBox, liveTextGrid, hackTextBlock, null);
				Point position = args.GetPosition(previewCanvas);
				// 5.0 / 5.0 is 1.0, so x is the click X plus sizeToNum of the pen size minus 2.
				// For example, if sizeToNum returned 8, a click at X = 100 would give x = 106. Y
				// is taken unchanged from the click.
				double x = position.X + 5.0 / 5.0 * sizeToNum(penSize.Value) - 2.0;
				double y = position.Y;
				// The cast requires the grid's RenderTransform to be a TranslateTransform. Any
				// other transform type throws InvalidCastException.
				TranslateTransform transform = (TranslateTransform)liveTextGrid.RenderTransform;
				transform.SetValue(TranslateTransform.XProperty, x);
				transform.SetValue(TranslateTransform.YProperty, y);
				// A new TextItem is built that keeps the text, colour and size and changes only
				// the position. This assumes the Tag holds a TextItem: a null Tag casts to null
				// and then fails when item.Text is read.
				TextItem item = (TextItem)liveTextTextBox.Tag;
				liveTextTextBox.Tag = new TextItem(item.Text, item.Color, new Point(x, y), item.Size);
				// Focusing the text box makes the following keystrokes go to the repositioned live
				// text.
				liveTextTextBox.Focus();
				// Pushes unit to the subscribers of previewCanvasMouseDownDelayed, but only after
				// the position, Tag and focus have all been updated.
				previewCanvasMouseDownDelayed.OnNext(null);
			}
			return null;
		}
	}
	[Serializable]
	internal sealed class yn : FSharpFunc<bool, Unit>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yn(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}

		public override Unit Invoke(bool enabled)
		{
			// Turns hit-testing on the commit canvas on or off. When it is off, that canvas
			// ignores mouse input.
			commitCanvas.IsHitTestVisible = enabled;
			return null;
		}
	}
	[Serializable]
	internal sealed class yo : FSharpFunc<BrushMode, bool>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal yo()
		{
		}

		public override bool Invoke(BrushMode bm)
		{
			// True only for the Eraser mode. Every other BrushMode gives false.
			return bm.Equals(BrushMode.Eraser, LanguagePrimitives.GenericEqualityComparer);
		}
	}
	[Serializable]
	internal sealed class yp : FSharpFunc<bool, Unit>
	{
		public Canvas previewCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yp(Canvas previewCanvas)
		{
			this.previewCanvas = previewCanvas;
		}

		public override Unit Invoke(bool enabled)
		{
			// Does the same as yn, but for the preview canvas.
			previewCanvas.IsHitTestVisible = enabled;
			return null;
		}
	}
	[Serializable]
	internal sealed class yq : FSharpFunc<BrushMode, bool>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public BrushMode x;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yq(BrushMode x)
		{
			this.x = x;
		}

		public override bool Invoke(BrushMode y)
		{
			// Compares the captured mode with the incoming one using F# structural equality.
			return x.Equals(y, LanguagePrimitives.GenericEqualityComparer);
		}
	}
	[Serializable]
	internal sealed class yr : FSharpFunc<Unit, Unit>
	{
		public Canvas commitCanvas;

		public TextBlock hackTextBlock;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yr(Canvas commitCanvas, TextBlock hackTextBlock)
		{
			this.commitCanvas = commitCanvas;
			this.hackTextBlock = hackTextBlock;
		}

		/// <summary>
		/// Clear runs first and hackTextBlock is added afterwards, so the canvas ends up with
		/// exactly that single child. Adding it before the Clear would remove it again.
		/// </summary>
		public override Unit Invoke(Unit unitVar0)
		{
			commitCanvas.Children.Clear();
			commitCanvas.Children.Add(hackTextBlock);
			return null;
		}
	}
	[Serializable]
	internal sealed class ys : FSharpFunc<TextBlock, TextItem>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal ys()
		{
		}

		/// <summary>
		/// Reads the TextItem stored in the TextBlock's Tag. A Tag of another type throws
		/// InvalidCastException, and a null Tag gives null.
		/// </summary>
		public override TextItem Invoke(TextBlock u)
		{
			return (TextItem)u.Tag;
		}
	}
	[Serializable]
	internal sealed class yt : FSharpFunc<TextBlock, bool>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal yt()
		{
		}

		public override bool Invoke(TextBlock t)
		{
			// True only when the Tag is set. This lets null Tags be filtered out before ys reads
			// them.
			return t.Tag != null;
		}
	}
	[Serializable]
	internal sealed partial class yu : FSharpFunc<Unit, IEnumerable<TextItem>>
	{
		public Canvas commitCanvas;

		[System.Diagnostics.DebuggerNonUserCode]
		internal yu(Canvas commitCanvas)
		{
			this.commitCanvas = commitCanvas;
		}
	}
}

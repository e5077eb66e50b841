/*
 * Connects WPF windows and elements to an F# reactive UI layer. It declares Win32 window, DPI and
 * display-affinity calls and builds an observable of window bounds that tracks moves, resizes and
 * UI scale. It also translates WPF keys and modifier state into WinForms keys and defines a
 * RECT-shaped struct with structural equality and ordering. The remaining classes are small F#
 * function objects: each captures one element or event-args object and applies a value to it when
 * invoked, so reactive pipelines can drive dependency properties or mark events handled.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CrossPlatformUIWin;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Reflection;
using FSharp.Control.Reactive;
using Keys = System.Windows.Forms.Keys;
using Screen = System.Windows.Forms.Screen;

namespace CrossPlatformUIWin
{
	public static partial class CPtoWPF
	{
		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		public static extern int GetWindowLong(IntPtr hwnd, int index);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
		public static extern int GetWindowLongPtr(IntPtr hwnd, int index);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
		public static extern int SetWindowLongPtr(IntPtr hwnd, int index, int newStyle);

		[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		/// <summary>
		/// Gives the monitor's DPI through the two ref arguments and returns a status code;
		/// `dpiType` selects which DPI kind is read.
		/// </summary>
		[DllImport("shcore.dll", EntryPoint = "GetDpiForMonitor")]
		public static extern uint GetDpiForMonitor
		(
			IntPtr hmonitor,
			int dpiType,
			ref uint dpiX,
			ref uint dpiY
		);

		[DllImport("user32.dll", EntryPoint = "MonitorFromWindow")]
		public static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

		/// <summary>
		/// The return value is nonzero when the affinity was applied.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowDisplayAffinity")]
		public static extern uint SetWindowDisplayAffinity(IntPtr hwnd, DWAffinity dwAffinity);

		/// <summary>
		/// Returns a ref cell rather than a value, so callers read or replace the optional `(hwnd,
		/// index, style)` function it holds. The cell lives in `ClickThroughState`.
		/// </summary>
		public static FSharpRef<FSharpOption<FSharpFunc<Tuple<IntPtr, int, int>, int>>> setWindowLong
		{
			get
			{
				return ClickThroughState.SetWindowLongFunction;
			}
		}

		/// <summary>
		/// Like `setWindowLong`, this is a ref cell from `ClickThroughState` holding an optional
		/// style value, so its contents can be assigned through this property.
		/// </summary>
		public static FSharpRef<FSharpOption<int>> extendedStyle
		{
			get
			{
				return ClickThroughState.ExtendedStyle;
			}
		}

		/// <summary>
		/// Emits the window's bounds, converted by `toBounds` against the current UI scale, each
		/// time the window moves, resizes or the scale changes. It must be called on a thread with
		/// a current `SynchronizationContext`, because the throttle's timer posts back through it.
		/// </summary>
		internal static IObservable<Tuple<int, int, int, int>> ObserveDpiBounds(BehaviorSubject<double> uiScale, Window window)
		{
			RectangleDeltaConverter toBounds = RectangleDeltaConverter.Instance;
			WindowBoundsGetter getBounds = new WindowBoundsGetter(window);
			NoOpUnitFunc ignoreUnit = NoOpUnitFunc.Instance;
			NoOpEventArgsFunc ignoreEventArgs = NoOpEventArgsFunc.Instance;
			IObservable<EventArgs> locationChanged = RuntimeHelpers.CreateEvent<EventHandler, EventArgs>(
				new AddLocationChangedHandler(window),
				new RemoveLocationChangedHandler(window),
				EventHandlerBridgeFactory.Instance);
			// Throttled location events are delivered on the captured context, so later `window`
			// reads in `getBounds` run on the UI thread that created the pipeline.
			SynchronizationContextScheduler scheduler = new SynchronizationContextScheduler(SynchronizationContext.Current);
			// Throttle lets only the last `LocationChanged` in a burst through, after 0.2 s with
			// no further move. The one-element list emits a single unit on subscription, so bounds
			// are read once immediately, before the window has moved.
			IObservable<Unit> moves = FSharp.Control.Reactive.ObservableModule.map<Unit, Unit>(
				ignoreUnit,
				Observable.Merge<Unit>(
					FSharp.Control.Reactive.ObservableModule.map<EventArgs, Unit>(
						ignoreEventArgs,
						Observable.Throttle<EventArgs>(locationChanged, TimeSpan.FromSeconds(0.2), scheduler)),
					Observable.ToObservable<Unit>(FSharpList<Unit>.Cons(null, FSharpList<Unit>.Empty))));
			IEvent<SizeChangedEventHandler, SizeChangedEventArgs> sizeChanged = RuntimeHelpers.CreateEvent<SizeChangedEventHandler, SizeChangedEventArgs>(
				new AddSizeChangedHandler(window),
				new RemoveSizeChangedHandler(window),
				SizeChangedBridgeFactory.Instance);
			// Each move or size change triggers a fresh read of the window through `getBounds`.
			// Size changes are not throttled.
			IObservable<Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle>> bounds = FSharp.Control.Reactive.ObservableModule.map<Unit, Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle>>(
				getBounds,
				Observable.Merge<Unit>(
					moves,
					FSharp.Control.Reactive.ObservableModule.map<SizeChangedEventArgs, Unit>(NoOpSizeChangedArgsFunc.Instance, sizeChanged)));
			// `combineLatest` waits until both sides have a value; the `BehaviorSubject` already
			// holds one, so output starts with the first bounds read. `DistinctUntilChanged` drops
			// results equal to the previous one, such as a move that ends where it began.
			return Observable.DistinctUntilChanged<Tuple<int, int, int, int>>(
				FSharp.Control.Reactive.ObservableModule.map<Tuple<double, Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle>>, Tuple<int, int, int, int>>(
					toBounds,
					FSharp.Control.Reactive.ObservableModule.combineLatest<double, Tuple<System.Drawing.Rectangle, System.Drawing.Rectangle>>(uiScale, bounds)));
		}

		/// <summary>
		/// First tries the WPF key's name as a WinForms `Keys` name, for example `Key.A` to
		/// `Keys.A` and `Key.F5` to `Keys.F5`. Names that don't match fall to the switch, and
		/// anything not listed there gives `null`, which is None.
		/// </summary>
		internal static FSharpOption<Keys> ToWinFormsKey(Key key)
		{
			Keys parsed;
			if (Enum.TryParse<Keys>(key.ToString(), out parsed))
			{
				return FSharpOption<Keys>.Some(parsed);
			}
			// `LeftShift` and `LeftCtrl` have no same-named `Keys` member, so left and right
			// variants both map here to the generic `Shift` or `Control` flag.
			switch (key)
			{
				case Key.LeftShift:
				case Key.RightShift:
					return FSharpOption<Keys>.Some(Keys.Shift);
				case Key.LeftCtrl:
				case Key.RightCtrl:
					return FSharpOption<Keys>.Some(Keys.Control);
				default:
					return null;
			}
		}

		/// <summary>
		/// Builds the result from `Keyboard.Modifiers` as it is when called. It pairs each of
		/// Control, Alt and Shift with whether its bit is set, keeps the pairs
		/// `ActiveModifierFilter` accepts, and returns their keys in that fixed order.
		/// </summary>
		internal static Keys[] GetModifierKeys(ModifierKeys modifiers)
		{
			Tuple<bool, Keys>[] active = ArrayModule.Filter<Tuple<bool, Keys>>(ActiveModifierFilter.Instance, new Tuple<bool, Keys>[]
			{
				new Tuple<bool, Keys>((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control, Keys.Control),
				new Tuple<bool, Keys>((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt, Keys.Alt),
				new Tuple<bool, Keys>((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift, Keys.Shift)
			});
			Keys[] result = new Keys[active.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = active[i].Item2;
			}
			return result;
		}

		/// <summary>
		/// The explicit offsets 0, 4, 8 and 12 lay out four 32-bit ints in the left, top, right,
		/// bottom order of the Win32 `RECT`, so the struct can be passed to native code expecting
		/// that layout.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Explicit)]
		[Struct]
		[CompilationMapping(SourceConstructFlags.ObjectType)]
		public struct _RECT : IEquatable<CPtoWPF._RECT>, IStructuralEquatable, IComparable<CPtoWPF._RECT>, IComparable, IStructuralComparable
		{
			[FieldOffset(0)]
			[DefaultValue]
			public int left;

			[FieldOffset(4)]
			[DefaultValue]
			public int top;

			[FieldOffset(8)]
			[DefaultValue]
			public int right;

			[FieldOffset(12)]
			[DefaultValue]
			public int bottom;

			/// <summary>
			/// Orders rectangles by left, then top, right and bottom, stopping at the first field
			/// that differs. Each step yields -1, 0 or 1 from two comparisons, which avoids the
			/// overflow a plain subtraction could cause. Example: lefts equal at 5, tops 3 and 7,
			/// so the result is 0 - 1 = -1.
			/// </summary>
			[DebuggerNonUserCode]
			public int CompareTo(CPtoWPF._RECT obj)
			{
				int num = (this.left > obj.left ? 1 : 0) - (this.left < obj.left ? 1 : 0);
				if (num != 0)
				{
					return num;
				}
				num = (this.top > obj.top ? 1 : 0) - (this.top < obj.top ? 1 : 0);
				if (num != 0)
				{
					return num;
				}
				num = (this.right > obj.right ? 1 : 0) - (this.right < obj.right ? 1 : 0);
				if (num != 0)
				{
					return num;
				}
				return (this.bottom > obj.bottom ? 1 : 0) - (this.bottom < obj.bottom ? 1 : 0);
			}

			/// <summary>
			/// The cast throws if `obj` is not a `_RECT`; a null `obj` fails on unboxing.
			/// </summary>
			[DebuggerNonUserCode]
			public int CompareTo(object obj)
			{
				return this.CompareTo((CPtoWPF._RECT)obj);
			}

			/// <summary>
			/// Compares the four fields directly in the same order as the typed overload, without
			/// consulting `comp`.
			/// </summary>
			[DebuggerNonUserCode]
			public int CompareTo(object obj, IComparer comp)
			{
				CPtoWPF._RECT other = (CPtoWPF._RECT)obj;
				int num = (this.left > other.left ? 1 : 0) - (this.left < other.left ? 1 : 0);
				if (num != 0)
				{
					return num;
				}
				num = (this.top > other.top ? 1 : 0) - (this.top < other.top ? 1 : 0);
				if (num != 0)
				{
					return num;
				}
				num = (this.right > other.right ? 1 : 0) - (this.right < other.right ? 1 : 0);
				if (num != 0)
				{
					return num;
				}
				return (this.bottom > other.bottom ? 1 : 0) - (this.bottom < other.bottom ? 1 : 0);
			}

			/// <summary>
			/// Folds the fields from `bottom` up to `left`. Each step adds the constant, the field
			/// and the previous value shifted left 6 and right 2, wrapping on overflow. Rectangles
			/// that are `Equals` hash alike because only the four fields feed in.
			/// </summary>
			[DebuggerNonUserCode]
			public int GetHashCode(IEqualityComparer comp)
			{
				int num = 0;
				num = -1640531527 + (this.bottom + ((num << 6) + (num >> 2)));
				num = -1640531527 + (this.right + ((num << 6) + (num >> 2)));
				num = -1640531527 + (this.top + ((num << 6) + (num >> 2)));
				return -1640531527 + (this.left + ((num << 6) + (num >> 2)));
			}

			[DebuggerNonUserCode]
			public override int GetHashCode()
			{
				return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
			}

			/// <summary>
			/// Returns false for null or any non-`_RECT` value, otherwise compares field by field
			/// and stops at the first mismatch.
			/// </summary>
			[DebuggerNonUserCode]
			public bool Equals(object obj, IEqualityComparer comp)
			{
				bool result;
				if (!(obj is CPtoWPF._RECT))
				{
					result = false;
				}
				else
				{
					CPtoWPF._RECT obj2 = (CPtoWPF._RECT)obj;
					if (this.left != obj2.left)
					{
						result = false;
					}
					else
					{
						if (this.top != obj2.top)
						{
							result = false;
						}
						else
						{
							if (this.right != obj2.right)
							{
								result = false;
							}
							else
							{
								result = (this.bottom == obj2.bottom);
							}
						}
					}
				}
				return result;
			}

			[DebuggerNonUserCode]
			public bool Equals(CPtoWPF._RECT obj)
			{
				bool result;
				if (this.left != obj.left)
				{
					result = false;
				}
				else
				{
					if (this.top != obj.top)
					{
						result = false;
					}
					else
					{
						if (this.right != obj.right)
						{
							result = false;
						}
						else
						{
							result = (this.bottom == obj.bottom);
						}
					}
				}
				return result;
			}

			/// <summary>
			/// Unlike the typed overload, this one accepts any object and answers false instead of
			/// throwing when the type differs.
			/// </summary>
			[DebuggerNonUserCode]
			public override bool Equals(object obj)
			{
				bool result;
				if (!(obj is CPtoWPF._RECT))
				{
					result = false;
				}
				else
				{
					result = this.Equals((CPtoWPF._RECT)obj);
				}
				return result;
			}
		}

		/// <summary>
		/// An F# record of the toolbar's inputs. The field numbers 1 to 3 in the mapping attributes
		/// fix the record's field order.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.RecordType)]
		[Serializable]
		public sealed class MiniToolbarParameters
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal System.Reactive.Subjects.Subject<Unit> toolbarShouldAppearSource;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal IObservable<bool> toolbarVisibleConstantlySource;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal IObservable<Screen> screenInfoSource;

			[CompilationMapping(SourceConstructFlags.Field, 1)]
			public System.Reactive.Subjects.Subject<Unit> toolbarShouldAppear
			{
				[DebuggerNonUserCode]
				get
				{
					return this.toolbarShouldAppearSource;
				}
			}

			[CompilationMapping(SourceConstructFlags.Field, 2)]
			public IObservable<bool> toolbarShouldBeVisibleConstantly
			{
				[DebuggerNonUserCode]
				get
				{
					return this.toolbarVisibleConstantlySource;
				}
			}

			[CompilationMapping(SourceConstructFlags.Field, 3)]
			public IObservable<Screen> screenInfo
			{
				[DebuggerNonUserCode]
				get
				{
					return this.screenInfoSource;
				}
			}

			/// <summary>
			/// `%+A` prints the record structurally with field names rather than the type name.
			/// </summary>
			public override string ToString()
			{
				return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CPtoWPF.MiniToolbarParameters, string>>(new PrintfFormat<FSharpFunc<CPtoWPF.MiniToolbarParameters, string>, Unit, string, string, CPtoWPF.MiniToolbarParameters>("%+A")).Invoke(this);
			}
		}

		/// <summary>
		/// Always returns the captured element wrapped in Some; this function never yields None.
		/// </summary>
		[Serializable]
		internal sealed class GridGetter : FSharpFunc<Unit, FSharpOption<object>>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal GridGetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			public override FSharpOption<object> Invoke(Unit unitVar0)
			{
				return FSharpOption<object>.Some((object)this.grid);
			}
		}

		/// <summary>
		/// Rounds the scale up to a whole number before caching, for example 1.25 becomes 2 and 2.0
		/// stays 2, so the bitmap is never rendered below the requested scale.
		/// </summary>
		[Serializable]
		internal sealed class RenderScaleSetter : FSharpFunc<double, Unit>
		{
			public BitmapCache cache;

			[DebuggerNonUserCode]
			internal RenderScaleSetter(BitmapCache cache)
			{
				this.cache = cache;
			}

			public override Unit Invoke(double o)
			{
				this.cache.RenderAtScale = Math.Ceiling(o);
				return null;
			}
		}

		/// <summary>
		/// Converts the option with `optionToNullable` before writing it to `Name`, so None reaches
		/// the property as that function's result.
		/// </summary>
		[Serializable]
		internal sealed class NameSetter : FSharpFunc<FSharpOption<string>, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal NameSetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			public override Unit Invoke(FSharpOption<string> w)
			{
				this.grid.SetValue(FrameworkElement.NameProperty, CPtoWPF.optionToNullable<string>(w));
				return null;
			}
		}

		/// <summary>
		/// None becomes `NaN`, which WPF treats as auto width, letting layout size the element
		/// again.
		/// </summary>
		[Serializable]
		internal sealed class WidthSetter2 : FSharpFunc<FSharpOption<double>, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal WidthSetter2(FrameworkElement grid)
			{
				this.grid = grid;
			}

			public override Unit Invoke(FSharpOption<double> w)
			{
				FrameworkElement grid = this.grid;
				DependencyProperty widthProperty = FrameworkElement.WidthProperty;
				FSharpOption<double> fSharpOption = w;
				double width;
				if (fSharpOption != null)
				{
					width = fSharpOption.Value;
				}
				else
				{
					width = double.NaN;
				}
				grid.SetValue(widthProperty, width);
				return null;
			}
		}

		/// <summary>
		/// None becomes `NaN`, so the element returns to auto height.
		/// </summary>
		[Serializable]
		internal sealed class HeightSetter : FSharpFunc<FSharpOption<double>, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal HeightSetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			public override Unit Invoke(FSharpOption<double> h)
			{
				FrameworkElement grid = this.grid;
				DependencyProperty heightProperty = FrameworkElement.HeightProperty;
				FSharpOption<double> fSharpOption = h;
				double height;
				if (fSharpOption != null)
				{
					height = fSharpOption.Value;
				}
				else
				{
					height = double.NaN;
				}
				grid.SetValue(heightProperty, height);
				return null;
			}
		}

		[Serializable]
		internal sealed class OpacitySetter : FSharpFunc<double, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal OpacitySetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// Removes any running opacity animation first; otherwise the animated value would keep
			/// overriding the local value set on the next line.
			/// </summary>
			public override Unit Invoke(double o)
			{
				((UIElement)this.grid).BeginAnimation(UIElement.OpacityProperty, (AnimationTimeline)null);
				this.grid.SetValue(UIElement.OpacityProperty, o);
				return null;
			}
		}

		[Serializable]
		internal sealed class ToolTipSetter : FSharpFunc<FSharpOption<UIElement>, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal ToolTipSetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// Builds a new `ToolTip` around the given content on each call. None clears the
			/// tooltip.
			/// </summary>
			public override Unit Invoke(FSharpOption<UIElement> toolTipOption)
			{
				FrameworkElement grid = this.grid;
				FSharpOption<UIElement> option = toolTipOption;
				ToolTip tip;
				if (option != null)
				{
					FSharpOption<UIElement> fSharpOption = option;
					UIElement value = fSharpOption.Value;
					ToolTip toolTip = new ToolTip();
					((ContentControl)toolTip).Content = value;
					tip = toolTip;
				}
				else
				{
					tip = null;
				}
				grid.ToolTip = tip;
				return null;
			}
		}

		[Serializable]
		internal sealed class MarginSetter : FSharpFunc<Tuple<double, double, double, double>, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal MarginSetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// The tuple maps to `Thickness` as left, top, right, bottom. As with opacity, any
			/// margin animation is cleared first so the new margin takes effect.
			/// </summary>
			public override Unit Invoke(Tuple<double, double, double, double> tupledArg)
			{
				double item = tupledArg.Item1;
				double item2 = tupledArg.Item2;
				double item3 = tupledArg.Item3;
				double item4 = tupledArg.Item4;
				((UIElement)this.grid).BeginAnimation(FrameworkElement.MarginProperty, (AnimationTimeline)null);
				this.grid.SetValue(FrameworkElement.MarginProperty, new Thickness(item, item2, item3, item4));
				return null;
			}
		}

		[Serializable]
		internal sealed class VisibilitySetter : FSharpFunc<bool, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal VisibilitySetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// False maps to `Hidden`, not `Collapsed`, so a hidden element still occupies its
			/// layout space.
			/// </summary>
			public override Unit Invoke(bool visible)
			{
				FrameworkElement grid = this.grid;
				DependencyProperty visibilityProperty = UIElement.VisibilityProperty;
				Visibility value;
				if (visible)
				{
					value = Visibility.Visible;
				}
				else
				{
					value = Visibility.Hidden;
				}
				grid.SetValue(visibilityProperty, value);
				return null;
			}
		}

		[Serializable]
		internal sealed class ClipToBoundsSetter : FSharpFunc<bool, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal ClipToBoundsSetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			public override Unit Invoke(bool clipToBounds)
			{
				this.grid.SetValue(UIElement.ClipToBoundsProperty, clipToBounds);
				return null;
			}
		}

		[Serializable]
		internal sealed class HitTestVisibleSetter : FSharpFunc<bool, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal HitTestVisibleSetter(FrameworkElement grid)
			{
				this.grid = grid;
			}

			public override Unit Invoke(bool hitTestVisible)
			{
				this.grid.SetValue(UIElement.IsHitTestVisibleProperty, hitTestVisible);
				return null;
			}
		}

		[Serializable]
		internal sealed class MouseArgsHandledSetter : FSharpFunc<Unit, Unit>
		{
			public MouseEventArgs mouseArgs;

			[DebuggerNonUserCode]
			internal MouseArgsHandledSetter(MouseEventArgs mouseArgs)
			{
				this.mouseArgs = mouseArgs;
			}

			/// <summary>
			/// Marking the routed event handled stops it reaching later handlers on the route,
			/// except those registered to receive handled events too.
			/// </summary>
			public override Unit Invoke(Unit unitVar0)
			{
				((RoutedEventArgs)this.mouseArgs).Handled = true;
				return null;
			}
		}

		[Serializable]
		internal sealed class PressureFactorGetter : FSharpFunc<StylusPoint, double>
		{
			/// <summary>
			/// One shared instance serves every call because the function keeps no state.
			/// </summary>
			internal static readonly CPtoWPF.PressureFactorGetter Instance = new CPtoWPF.PressureFactorGetter();

			[DebuggerNonUserCode]
			internal PressureFactorGetter()
			{
			}

			/// <summary>
			/// Returns the point's pressure factor widened from float to double.
			/// </summary>
			public override double Invoke(StylusPoint p)
			{
				return p.PressureFactor;
			}
		}

		[Serializable]
		internal sealed class StylusArgsHandledSetter : FSharpFunc<Unit, Unit>
		{
			public StylusEventArgs stylusArgs;

			[DebuggerNonUserCode]
			internal StylusArgsHandledSetter(StylusEventArgs stylusArgs)
			{
				this.stylusArgs = stylusArgs;
			}

			/// <summary>
			/// Sets `Handled` on the captured stylus event so the rest of its route skips it, in
			/// the same way as `MouseArgsHandledSetter`.
			/// </summary>
			public override Unit Invoke(Unit unitVar0)
			{
				((RoutedEventArgs)this.stylusArgs).Handled = true;
				return null;
			}
		}

		[Serializable]
		internal sealed class SizeChangedSubscriber : FSharpFunc<SizeChangedEventHandler, Unit>
		{
			public FrameworkElement grid;

			[DebuggerNonUserCode]
			internal SizeChangedSubscriber(FrameworkElement grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// Attaches the given delegate to `SizeChanged`. The matching unsubscriber must receive
			/// the same delegate instance for removal to succeed.
			/// </summary>
			public override Unit Invoke(SizeChangedEventHandler eventDelegate)
			{
				this.grid.SizeChanged += eventDelegate;
				return null;
			}
		}

		[Serializable]
		internal sealed partial class SizeChangedUnsubscriber : FSharpFunc<SizeChangedEventHandler, Unit>
		{
			public FrameworkElement grid;
		}
	}
}

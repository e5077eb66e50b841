/*
 * Builds a standard ink canvas through a factory the caller supplies, then connects the tools view
 * model to it: colour, pen size, brush mode, fading mode and clear clicks each drive a canvas
 * setter. Every subscription and the canvas itself go to the caller's dispose list, so disposing
 * that list tears the whole surface down. The caller gets back the canvas content, its container
 * and an InkSurfaceController. The controller lets other code add normal or fading strokes, read
 * or replace all strokes, push pen colour and size, and watch for new undo states.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using MelriTra;
using static MelriTra.InkWindow;
using static CrossPlatformUI;
using EpicPenCommonUtils;
using static ViewModel;
using Microsoft.FSharp.Core;
using static EpicPenCommonUtils.Utils;
using Microsoft.FSharp.Collections;
using System.Reactive.Subjects;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace InkWindow
{
	/// <summary>
	/// Represents a standard ink canvas that can be given an initial state and receive messages to
	/// change its color and pen size.
	/// </summary>
	public static class InkSurface
	{
		/// <summary>
		/// Turns raw points into one canvas stroke and hands it to the canvas. Each point becomes a
		/// StrokePoint with a fixed second value of 1.0. A null fadingOptions is how F# represents
		/// None, so the stroke goes to AddStroke. Some((a, b)) sends the stroke to AddFadingStroke
		/// with a and b in that order.
		/// </summary>
		internal static void addStrokeToCanvas(StandardInkCanvas inkCanvasStandard, Point[] points, CrossPlatformUI.Color color, double thickness, bool isHighlighter, FSharpOption<Tuple<TimeSpan, TimeSpan>> fadingOptions)
		{
			if (points == null) throw new ArgumentNullException("array");

			var stroke = new MelriTra.InkCanvas.Stroke(
				points.Select(x => new MelriTra.InkCanvas.StrokePoint(x, 1.0)).ToArray(),
				thickness,
				color,
				isHighlighter
			);

			if (fadingOptions != null)
			{
				var options = fadingOptions.Value;
				inkCanvasStandard.AddFadingStroke.Invoke(new Tuple<InkCanvas.Stroke, TimeSpan, TimeSpan>(stroke, options.Item1, options.Item2));
			}
			else
			{
				inkCanvasStandard.AddStroke.Invoke(stroke);
			}
		}

		/// <summary>
		/// Registered in the dispose list so that disposing the list also invokes the canvas's own
		/// Dispose function. The field must be set before disposal.
		/// </summary>
		[Serializable]
		internal sealed class DisposeListObject : IDisposable
		{
			public StandardInkCanvas inkCanvasStandard;

			void IDisposable.Dispose()
			{
				inkCanvasStandard.Dispose.Invoke(null);
			}
		}

		/// <summary>
		/// Immutable record handed back to callers. The two stroke functions go through
		/// addStrokeToCanvas. The strokes getter and setter are the canvas's own functions. The two
		/// subjects and the undo stream are the ones created in createInkSurfaceStandard, so values
		/// pushed into the subjects reach the canvas.
		/// </summary>
		[Serializable]
		[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
		public sealed class InkSurfaceController
		{
			internal readonly FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool>, Unit> _addStroke;
			internal readonly FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool, TimeSpan, TimeSpan>, Unit> _addFadingStroke;
			internal readonly FSharpFunc<Unit, InkCanvas.Stroke[]> _getCurrentStrokes;
			internal readonly FSharpFunc<InkCanvas.Stroke[], Unit> _setCurrentStrokes;
			internal readonly BehaviorSubject<CrossPlatformUI.Color> _currentPenColor;
			internal readonly BehaviorSubject<double> _currentPenSize;
			internal readonly IObservable<Unit> _newUndoState;

			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
			public FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool>, Unit> addStroke
			{
				[DebuggerNonUserCode]
				get { return this._addStroke; }
			}
			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
			public FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool, TimeSpan, TimeSpan>, Unit> addFadingStroke
			{
				[DebuggerNonUserCode]
				get { return this._addFadingStroke; }
			}
			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
			public FSharpFunc<Unit, InkCanvas.Stroke[]> getCurrentStrokes
			{
				[DebuggerNonUserCode]
				get { return this._getCurrentStrokes; }
			}
			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
			public FSharpFunc<InkCanvas.Stroke[], Unit> setCurrentStrokes
			{
				[DebuggerNonUserCode]
				get { return this._setCurrentStrokes; }
			}
			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
			public BehaviorSubject<CrossPlatformUI.Color> currentPenColor
			{
				[DebuggerNonUserCode]
				get { return this._currentPenColor; }
			}
			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
			public BehaviorSubject<double> currentPenSize
			{
				[DebuggerNonUserCode]
				get { return this._currentPenSize; }
			}
			[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 6)]
			public IObservable<Unit> newUndoState
			{
				[DebuggerNonUserCode]
				get { return this._newUndoState; }
			}
			/// <summary>
			/// Stores each argument as given, with no null checks, so the record is only as
			/// complete as what the caller passes.
			/// </summary>
			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(InkSurface.InkSurfaceController))]
			public InkSurfaceController(FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool>, Unit> addStroke, FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool, TimeSpan, TimeSpan>, Unit> addFadingStroke, FSharpFunc<Unit, InkCanvas.Stroke[]> getCurrentStrokes, FSharpFunc<InkCanvas.Stroke[], Unit> setCurrentStrokes, BehaviorSubject<CrossPlatformUI.Color> currentPenColor, BehaviorSubject<double> currentPenSize, IObservable<Unit> newUndoState)
			{
				this._addStroke = addStroke;
				this._addFadingStroke = addFadingStroke;
				this._getCurrentStrokes = getCurrentStrokes;
				this._setCurrentStrokes = setCurrentStrokes;
				this._currentPenColor = currentPenColor;
				this._currentPenSize = currentPenSize;
				this._newUndoState = newUndoState;
			}
			/// <summary>
			/// Formats the record with F#'s structural "%+A" printer, which prints each field with
			/// its name.
			/// </summary>
			public override string ToString()
			{
				return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<InkSurface.InkSurfaceController, string>>(new PrintfFormat<FSharpFunc<InkSurface.InkSurfaceController, string>, Unit, string, string, InkSurface.InkSurfaceController>("%+A")).Invoke(this);
			}
		}



		/// <summary>
		/// Creates the ink surface.
		/// </summary>
		/// <returns>The ink surface.</returns>
		/// <param name="toolsViewModel">Tools view model.</param>
		/// <param name="uiScale">UI scale.</param>
		/// <param name="initialInkStrokes">Initial ink strokes.</param>
		/// <param name="toolsTrackTheirOwnSize">Tools track their own size.</param>
		/// <param name="window">Window.</param>
		/// <param name="windowContainer">Window container.</param>
		/// <param name="addToDispList">Add to disp list.</param>
		/// <param name="previewFeatures">Preview features.</param>
		/// <param name="logger">Logger.</param>
	public static Tuple<Content<Keys, NativeBitmapImage>, Container<Keys, NativeBitmapImage>, InkSurface.InkSurfaceController> createInkSurfaceStandard<Keys, NativeBitmapImage>(
		ToolsViewModel toolsViewModel, 
		BehaviorSubject<double> uiScale,
		InkCanvas.Stroke[] initialInkStrokes, 
		BehaviorSubject<bool> toolsTrackTheirOwnSize,
		Window<Keys> window,
		Container<Keys, NativeBitmapImage> windowContainer,
		FSharpFunc<
			Tuple<
				Window<Keys>,
				BehaviorSubject<ViewModel.Color>,
				BehaviorSubject<FadingInkMode>,
				BehaviorSubject<double>,
				double,
				double>,
			Tuple<
				StandardInkCanvas,
				Container<Keys, NativeBitmapImage>,
				Content<Keys, NativeBitmapImage>>> createWPFInkCanvas,
		FSharpFunc<IDisposable, Unit> addToDispList,
		PreviewFeatures previewFeatures,
		FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> logger)
		{
			// The width and height are read once, at creation, from the container's current
			// values. Later resizes are not passed to the factory through this call.
			var setupValue =
				createWPFInkCanvas.Invoke(
					new Tuple<
						Window<Keys>,
						BehaviorSubject<ViewModel.Color>,
						BehaviorSubject<FadingInkMode>,
						BehaviorSubject<double>,
						double,
						double>(
							window,
							toolsViewModel.CurrentColor,
							toolsViewModel.FadingInkMode,
							uiScale,
							windowContainer.width.Value.Value,
							windowContainer.height.Value.Value));

			var content = setupValue.Item3;
			var inkCanvasStandardContainer = setupValue.Item2;
			var inkCanvasStandard = setupValue.Item1;

			// Stuff to to subscribe to model changes
			addToDispList.Invoke(robustSubscribe<Unit>(
				FSharpFunc<Unit, Unit>.FromConverter(_arg =>
				{
					// A clear click only removes fading strokes here. Regular strokes are not
					// touched by this subscription.
					return inkCanvasStandard.ClearFadingStrokes.Invoke(null);
				}),
				toolsViewModel.ClearClicked
			));

			// Registered right after the canvas is created, so the canvas is disposed along with
			// the other entries.
			addToDispList.Invoke(new DisposeListObject { inkCanvasStandard = inkCanvasStandard });
			addToDispList.Invoke(robustSubscribe<Unit>(FSharpFunc<Unit, Unit>.FromConverter(_arg2 =>
			{
				// Initial strokes are applied on every loaded event from the container, not only
				// the first. A reload therefore resets the canvas to initialInkStrokes.
				return inkCanvasStandard.SetStrokes.Invoke(initialInkStrokes);
			}), inkCanvasStandardContainer.loaded));

			// combineLatest emits only after both FadingInkMode and BrushMode have produced a
			// value. It then re-evaluates hit testing whenever either one changes.
			addToDispList.Invoke(robustSubscribe<Tuple<FadingInkMode, BrushMode>>(
				FSharpFunc<Tuple<FadingInkMode, BrushMode>, Unit>.FromConverter(arg =>
				{
					var tupledArg = new Tuple<FadingInkMode, BrushMode>(arg.Item1, arg.Item2);
					// The canvas takes pointer input only while ink does not fade (fading ink is
					// drawn on the highlighted cursor surface above it) and the pen, highlighter
					// or eraser is chosen. In every other mode, including the pointer tool, hit
					// testing is off, so clicks reach whatever lies beneath.
					inkCanvasStandardContainer.hitTestVisible.OnNext((tupledArg.Item1.IsOff) && (tupledArg.Item2.IsPencil || tupledArg.Item2.IsHighlighter || tupledArg.Item2.IsEraser));
					return null;
				}),
				FSharp.Control.Reactive.ObservableModule.combineLatest<FadingInkMode, BrushMode>(toolsViewModel.FadingInkMode, toolsViewModel.BrushMode)
			));

			addToDispList.Invoke(robustSubscribe<Unit>(FSharpFunc<Unit, Unit>.FromConverter(_arg3 =>
			{
				// Each collected stroke logs a Trace telemetry event with an empty property map.
				return logger.Invoke(new Tuple<TelemetryEventType, string, FSharpMap<string, object>>(TelemetryEventType.Trace, "strokeCollected", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty)));
			}), inkCanvasStandard.StrokeCollected));

			addToDispList.Invoke(robustSubscribe<Unit>(FSharpFunc<Unit, Unit>.FromConverter(_arg4 =>
			{
				// Mirrors the collected-stroke trace, but for erased strokes.
				return logger.Invoke(new Tuple<TelemetryEventType, string, FSharpMap<string, object>>(TelemetryEventType.Trace, "strokeErased", new FSharpMap<string, object>(FSharpList<Tuple<string, object>>.Empty)));
			}), inkCanvasStandard.StrokeErased));

			// Chooses the pen size from three nested combined streams. For example, if tools track
			// their own size and the brush is the highlighter, the highlighter size is used. If
			// tools track their own size and the brush is the pencil, the ink pen size is used. If
			// tools do not track their own size, the ink pen size is used whatever the brush. The
			// chosen size goes through penSizeToFloat2 before SetPenSize.
			addToDispList.Invoke(subscribeOnThread<Tuple<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>>>(
				FSharpFunc<Tuple<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>>, Unit>.FromConverter(tupledArg=>
				{
					bool item = tupledArg.Item1;
					BrushMode defaultPenAndTool = tupledArg.Item2.Item1;
					PenSize highlighter_size = tupledArg.Item2.Item2.Item1;
					PenSize ink_pen_size = tupledArg.Item2.Item2.Item2;
					return inkCanvasStandard.SetPenSize.Invoke(MelriTra.Core.penSizeToFloat2.Invoke(item ? (defaultPenAndTool.IsHighlighter ? highlighter_size : ink_pen_size) : ink_pen_size));
				}),
				FSharp.Control.Reactive.ObservableModule.combineLatest<bool, Tuple<BrushMode, Tuple<PenSize, PenSize>>>(toolsTrackTheirOwnSize, FSharp.Control.Reactive.ObservableModule.combineLatest<BrushMode, Tuple<PenSize, PenSize>>(toolsViewModel.BrushMode, FSharp.Control.Reactive.ObservableModule.combineLatest<PenSize, PenSize>(toolsViewModel.HighlighterSize, toolsViewModel.PenSize)))));

			// View-model colours are converted to the canvas colour type before SetColor.
			addToDispList.Invoke(subscribeOnThread<ViewModel.Color>(
				FSharpFunc<ViewModel.Color, Unit>.FromConverter(color => inkCanvasStandard.SetColor.Invoke(UIUtils.vmColToAbsCol(color))),
				toolsViewModel.CurrentColor
			));

			addToDispList.Invoke(subscribeOnThread<BrushMode>(
				FSharpFunc<BrushMode, Unit>.FromConverter(mode =>
				{
					// Every branch sets cursor, edit mode and highlighter flag together, so no
					// setting from the previous mode is left behind. Only the highlighter turns
					// the flag on, and only the eraser uses the Eraser edit mode. Any other mode,
					// such as the pointer, clears both the cursor and the edit mode.
					if (mode.IsPencil)
					{
						inkCanvasStandard.SetCursor.Invoke(InkCursor.Pen);
						inkCanvasStandard.SetEditMode.Invoke(StandardInkCanvasEditMode.Regular);
						return inkCanvasStandard.SetHighlighter.Invoke(false);
					}
					else if (mode.IsHighlighter)
					{
						inkCanvasStandard.SetCursor.Invoke(InkCursor.Highlighter);
						inkCanvasStandard.SetEditMode.Invoke(StandardInkCanvasEditMode.Regular);
						return inkCanvasStandard.SetHighlighter.Invoke(true);
					}
					else if (mode.IsEraser)
					{
						inkCanvasStandard.SetCursor.Invoke(InkCursor.Eraser);
						inkCanvasStandard.SetEditMode.Invoke(StandardInkCanvasEditMode.Eraser);
						return inkCanvasStandard.SetHighlighter.Invoke(false);
					}
					else
					{
						inkCanvasStandard.SetCursor.Invoke(InkCursor.None);
						inkCanvasStandard.SetEditMode.Invoke(StandardInkCanvasEditMode.None);
						return inkCanvasStandard.SetHighlighter.Invoke(false);
					}
				}),
				toolsViewModel.BrushMode
			));

			// Any mouse-up the container reports, whatever the brush mode, is forwarded as a
			// completed pen stroke to the view model.
			var objectArg = toolsViewModel.PenStrokeCompleted;
			FSharpFunc<Unit, Unit> func2 = FSharpFunc<Unit, Unit>.FromConverter(unit =>
			{
				objectArg.OnNext(unit);
				return null;
			});
			addToDispList.Invoke(robustSubscribe<MouseArgs>(FSharpFunc<MouseArgs, Unit>.FromConverter(x => func2.Invoke(null)), inkCanvasStandardContainer.mouseUp));

			var penSize = new BehaviorSubject<double>(1.0);

			addToDispList.Invoke(
				FSharp.Control.Reactive.ObservableModule.subscribe<double>(FSharpFunc<double, Unit>.FromConverter(size => inkCanvasStandard.SetPenSize.Invoke(size)), penSize)
			);

			// A colour pushed here writes through SetColor like the tools colour above. The initial
			// black is skipped, so the canvas keeps the tools colour until a caller pushes one.
			var penColor = new BehaviorSubject<CrossPlatformUI.Color>(Colors.black);
			addToDispList.Invoke(
				FSharp.Control.Reactive.ObservableModule.subscribe<CrossPlatformUI.Color>(FSharpFunc<CrossPlatformUI.Color, Unit>.FromConverter(color => inkCanvasStandard.SetColor.Invoke(color)), System.Reactive.Linq.Observable.Skip(penColor, 1))
			);


			// A new undo state is signalled whenever a stroke is collected, a stroke is erased or
			// the stroke set is replaced. This merged stream is also what the controller exposes
			// as newUndoState.
			var newUndoState =

				System.Reactive.Linq.Observable.Merge<Unit>(
				 new List<IObservable<Unit>>
				 {
					    inkCanvasStandard.StrokeCollected,
					    inkCanvasStandard.StrokeErased,
					    inkCanvasStandard.StrokesReplaced
				 });




			addToDispList.Invoke(
				robustSubscribe<Unit>(
					FSharpFunc<Unit, Unit>.FromConverter(arg =>
					{
						return null;
					}),
					newUndoState));

			// The two stroke functions unpack their tuples and call addStrokeToCanvas. The plain
			// one passes null (None), so the stroke never fades. The fading one wraps its last two
			// TimeSpans in Some, in the same order.
			var inkSurfaceController = new InkSurfaceController(
				FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool>, Unit>.FromConverter(tupledArg =>
				{
					var item = tupledArg.Item1;
					var item2 = tupledArg.Item2;
					var item3 = tupledArg.Item3;
					var item4 = tupledArg.Item4;
					// Passing null here selects the AddStroke branch of addStrokeToCanvas.
					InkSurface.addStrokeToCanvas(inkCanvasStandard, item, item2, item3, item4, null);
					return null;
				}),
				FSharpFunc<Tuple<Point[], CrossPlatformUI.Color, double, bool, TimeSpan, TimeSpan>, Unit>.FromConverter(tupledArg2 =>
				{
					var item5 = tupledArg2.Item1;
					var item6 = tupledArg2.Item2;
					var item7 = tupledArg2.Item3;
					var item8 = tupledArg2.Item4;
					var item9 = tupledArg2.Item5;
					var item10 = tupledArg2.Item6;
					var options = new Tuple<TimeSpan, TimeSpan>(item9, item10);
					// The two TimeSpans keep their tuple order (Item5, then Item6) when passed to
					// AddFadingStroke.
					InkSurface.addStrokeToCanvas(inkCanvasStandard, item5, item6, item7, item8, FSharpOption<Tuple<TimeSpan, TimeSpan>>.Some(options));
					return null;
				}),
				inkCanvasStandard.GetStrokes,
				inkCanvasStandard.SetStrokes,
				penColor,
				penSize,
				newUndoState);

			// The result order is content, then the canvas container, then the controller. Callers
			// read them by position.
			return new Tuple<Content<Keys, NativeBitmapImage>, Container<Keys, NativeBitmapImage>, InkSurface.InkSurfaceController>(content, inkCanvasStandardContainer, inkSurfaceController);


		}
	}
}

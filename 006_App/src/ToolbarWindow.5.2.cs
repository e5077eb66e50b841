/*
 * These are F# closure classes inside ToolbarWindow that turn hotkeys into labels, forward mouse
 * and unit events into Rx subjects, and run a delayed, debounced animation of two grids. The grid
 * path runs from DelayedTranslateGridsFunc, which sleeps 3000 ms and then hands off to
 * DispatchTranslateGridsFunc. That class pushes a TranslateGridsFunc onto the window's dispatch
 * subject, and TranslateGridsFunc animates only if its captured token still matches the shared
 * token cell. All of these classes share that FSharpRef token by reference, so a write to it made
 * after a closure was built is seen when that closure runs. StartAsyncFunc can launch such asyncs
 * without a cancellation token.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using ViewModel;
using CrossPlatformUI;

public static partial class ToolbarWindow
{
    /// <summary>
    /// Builds a display label for a hotkey triple of key, modifier list and flag. The flag is
    /// passed through but never reaches the returned string.
    /// </summary>
    [Serializable]
    internal sealed class HotkeyLabelFunc<Key, NativeBitmapImage> : FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string>
    {
	/// <summary>
	/// Supplies winPars.amd, which converts each key into its text.
	/// </summary>
	public CreateWindowParams<Key, NativeBitmapImage> winPars;

	[DebuggerNonUserCode]
	internal HotkeyLabelFunc(CreateWindowParams<Key, NativeBitmapImage> winPars)
	{
	    this.winPars = winPars;
	}

	public override string Invoke(Tuple<Key, FSharpList<Key>, bool> hotkey)
	{
	    FSharpList<Key> modifiers = hotkey.Item2;
	    Key s = hotkey.Item1;
	    bool isGlobal = hotkey.Item3;

	    // Modifiers are first mapped through ToolbarWindow.ej<Key>.aoc. The main key is left
	    // unmapped, and the flag is copied unchanged.
	    Tuple<Key, FSharpList<Key>, bool> mappedHotkey = new Tuple<Key, FSharpList<Key>, bool>(s, ListModule.Map<Key, Key>(ToolbarWindow.ej<Key>.aoc, modifiers), isGlobal);

	    FSharpList<Key> mappedModifiers = mappedHotkey.Item2;
	    Key mappedKey = mappedHotkey.Item1;
	    // Builds a list of two lists, the mapped modifiers followed by a one-item list holding the
	    // key, so the key always comes last.
	    FSharpList<FSharpList<Key>> lists = FSharpList<FSharpList<Key>>.Cons(
		mappedModifiers,
		    FSharpList<FSharpList<Key>>.Cons(
			FSharpList<Key>.Cons(mappedKey, FSharpList<Key>.Empty),
		        FSharpList<FSharpList<Key>>.Empty));

	    // With mapped modifiers [A; B] and key K, this yields [A; B; K]. With no modifiers it is
	    // just [K].
	    FSharpList<Key> chords = ListModule.Concat<Key>(lists);
	    FSharpList<string> names = ListModule.Map<Key, string>(this.winPars.amd, chords);

	    string separator = " + ";
	    // Joins the names with " + ", so [A; B; K] becomes "nameA + nameB + nameK". A lone key
	    // produces its name with no separator.
	    return StringModule.Concat(separator, names);
	}
    }

    /// <summary>
    /// Discards the mouse arguments so that a handler with a MouseArgs parameter can feed a
    /// unit-taking function.
    /// </summary>
    [Serializable]
    internal sealed class IgnoreMouseArgsFunc : FSharpFunc<MouseArgs, Unit>
    {
	[DebuggerNonUserCode]
	internal IgnoreMouseArgsFunc()
	{
	}

	public override Unit Invoke(MouseArgs _arg1)
	{
	    // In compiled F#, null is the value used for unit.
	    return null;
	}

	/// <summary>
	/// A single shared instance is enough because the class holds no state.
	/// </summary>
	internal static readonly IgnoreMouseArgsFunc Instance = new IgnoreMouseArgsFunc();
    }

    /// <summary>
    /// Adapts a Subject&lt;Unit&gt; into an F# function, so that calling it emits to the subject's
    /// subscribers.
    /// </summary>
    [Serializable]
    internal sealed class SubjectOnNextFunc : FSharpFunc<Unit, Unit>
    {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Subject<Unit> objectArg;

	[DebuggerNonUserCode]
	internal SubjectOnNextFunc(Subject<Unit> objectArg)
	{
	    this.objectArg = objectArg;
	}

	public override Unit Invoke(Unit arg00)
	{
	    ((SubjectBase<Unit>) this.objectArg).OnNext(arg00);
	    return null;
	}
    }

    /// <summary>
    /// Mouse handler that reports an event on ToolsViewModel.InkVisibleDown and sends none of the
    /// mouse data.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Closure)]
    [Serializable]
    internal sealed class InkVisibleDownHandler
    {
	public ToolsViewModel toolsViewModel;
	public InkVisibleDownHandler(ToolsViewModel toolsViewModel)
	{
	    this.toolsViewModel = toolsViewModel;
	}

	internal void Invoke(MouseArgs delegateArg0)
	{
	    FSharpFunc<MouseArgs, Unit> ignoreArgs = ToolbarWindow.IgnoreMouseArgsFunc.Instance;
	    FSharpFunc<Unit, Unit> onNext;
	    Subject<Unit> inkVisibleDown = this.toolsViewModel.InkVisibleDown;
	    // The subject is read from the view model on every call, so a replaced InkVisibleDown
	    // subject is picked up by the next event.
	    onNext = new ToolbarWindow.SubjectOnNextFunc(inkVisibleDown);
	    MouseArgs mouseArgs = delegateArg0;
	    // Composes the two functions. The mouse args become unit, and that unit is then emitted on
	    // InkVisibleDown.
	    onNext.Invoke(ignoreArgs.Invoke(mouseArgs));
	}
    }

    /// <summary>
    /// Wraps an animation subject as an F# function that forwards a whole list of animation tuples
    /// in one OnNext call.
    /// </summary>
    [Serializable]
    internal sealed class AnimateOnNextFunc<Key, NativeBitmapImage> : FSharpFunc<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, Unit>
    {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> objectArg;

	[DebuggerNonUserCode]
	internal AnimateOnNextFunc(Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> objectArg)
	{
	    this.objectArg = objectArg;
	}

	public override Unit Invoke(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> arg00)
	{
	    ((SubjectBase<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>) this.objectArg).OnNext(arg00);
	    return null;
	}
    }
    
    /// <summary>
    /// The deferred work that runs when a queued dispatch executes. It animates translatingGrid1
    /// and translatingShawdowGrid together using values captured when the closure was built.
    /// </summary>
    [Serializable]
    internal sealed class TranslateGridsFunc<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
	public ToolsViewModel toolsViewModel;
	public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;
	/// <summary>
	/// A mutable cell shared by reference with the code that created this closure. A newer value
	/// written there makes this closure do nothing.
	/// </summary>
	public FSharpRef<System.Guid> translatingGrid1DebounceToken;
	public double topMarginOriginal;
	public double topMarginShawdowOriginal;
	/// <summary>
	/// The token captured when this closure was made. It is compared against the shared cell when
	/// the closure runs.
	/// </summary>
	public System.Guid localDebounceToken;
	
	[DebuggerNonUserCode]
	internal TranslateGridsFunc(ToolsViewModel toolsViewModel, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<System.Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal, System.Guid localDebounceToken)
	{
	    this.toolsViewModel = toolsViewModel;
	    this.getGridContainer = getGridContainer;
	    this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
	    this.topMarginOriginal = topMarginOriginal;
	    this.topMarginShawdowOriginal = topMarginShawdowOriginal;
	    this.localDebounceToken = localDebounceToken;
	}
	public override Unit Invoke(Unit unitVar0)
	{
	    // Debounce check. If another request wrote a new Guid into the shared cell during the
	    // delay, this stale request falls through and returns unit without animating.
	    if(LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<System.Guid>(Operators.op_Dereference<System.Guid>(this.translatingGrid1DebounceToken), this.localDebounceToken))
	    {
		// Nothing is animated unless InkVisible currently holds true.
		if(this.toolsViewModel.InkVisible.Value == true)
		{
		    // The container is looked up by name here. The push below looks up translatingGrid1 a
		    // second time and sends both tuples through that container's animate subject as a
		    // single list.
		    Container<Key, NativeBitmapImage> top_grid1 = this.getGridContainer.Invoke("translatingGrid1");
		    AnimationType animation_type1 = AnimationType.Top;
		    FSharpOption<double> startValue1 = null;
		    // The margin value starts from the original top margin captured at creation.
		    double newTopMargin1 = 0.0 + this.topMarginOriginal;

		    // When expandedColors is true the value is lowered by 15. For example, an original
		    // margin of 40 becomes 25.
		    if (this.toolsViewModel.expandedColors.Value) {
			newTopMargin1 -= 15.0;
		    }

		    // Each tuple carries None for the start value and for the optional TimeSpan, a
		    // TimeSpan of 0 ms, UIUtils.animationEase, and None as its final option.
		    FSharpOption<TimeSpan> time_span1 = null;
		    AnimationEase animation_ease1 = UIUtils.animationEase;
		    FSharpOption<FSharpFunc<Unit, Unit>> func1 = null;
		    Tuple<FSharpOption<FSharpFunc<Unit,Unit>>> tuple_arg1 = new Tuple<FSharpOption<FSharpFunc<Unit,Unit>>>(func1);
		    // The shadow grid gets the same treatment, with its own original margin and the same
		    // 15 offset when expandedColors is true.
		    Container<Key, NativeBitmapImage> top_grid2 = this.getGridContainer.Invoke("translatingShawdowGrid");
		    AnimationType animation_type2 = AnimationType.Top;
		    FSharpOption<double> startValue2 = null;
		    double newTopMargin2 = 0.0 + this.topMarginShawdowOriginal;

                    if (this.toolsViewModel.expandedColors.Value) {
                        newTopMargin2 -= 15.0;
                    }

		    FSharpOption<TimeSpan> time_span2 = null;
		    AnimationEase animation_ease2 = UIUtils.animationEase;
		    FSharpOption<FSharpFunc<Unit, Unit>> func2 = null;
		    Tuple<FSharpOption<FSharpFunc<Unit, Unit>>> tuple_arg2 = 
			new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>> (func2);
		    ((SubjectBase<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit,Unit>>>>>>) this.getGridContainer.Invoke("translatingGrid1").animate).OnNext(
			FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(
				new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(top_grid1, animation_type1, startValue1, newTopMargin1, time_span1, TimeSpan.FromMilliseconds(0.0), animation_ease1, tuple_arg1),
				FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(
					new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(top_grid2, animation_type2, startValue2, newTopMargin2, time_span2, TimeSpan.FromMilliseconds(0.0), animation_ease2, tuple_arg2),
					FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty)));
		    return null;
		}
		return null;
	    }
	    return null;
	}
    }

    /// <summary>
    /// Second stage of the delayed path. Rather than animating directly, it queues the animation
    /// work on the window's dispatch subject.
    /// </summary>
    [Serializable]
    internal sealed class DispatchTranslateGridsFunc<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
	public ToolsViewModel toolsViewModel;
	public Window<Key> toolBarWindow;
	public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;
	public FSharpRef<System.Guid> translatingGrid1DebounceToken;
	public double topMarginOriginal;
	public double topMarginShawdowOriginal;
	public System.Guid localDebounceToken;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FSharpAsyncBuilder builder;

	[DebuggerNonUserCode]
	internal DispatchTranslateGridsFunc(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<System.Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal, System.Guid localDebounceToken, FSharpAsyncBuilder a)
	{
	    this.toolsViewModel = toolsViewModel;
	    this.toolBarWindow = toolBarWindow;
	    this.getGridContainer = getGridContainer;
	    this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
	    this.topMarginOriginal = topMarginOriginal;
	    this.topMarginShawdowOriginal = topMarginShawdowOriginal;
	    this.localDebounceToken = localDebounceToken;
	    this.builder = a;
	}

	public override FSharpAsync<Unit> Invoke(Unit _arg3)
	{
	    ((SubjectBase<FSharpFunc<Unit, Unit>>) this.toolBarWindow.dispatch).OnNext(new ToolbarWindow.TranslateGridsFunc<Key, NativeBitmapImage>(this.toolsViewModel, this.getGridContainer, this.translatingGrid1DebounceToken, this.topMarginOriginal, this.topMarginShawdowOriginal, this.localDebounceToken));
	    // Returns the builder's empty async, so the async finishes as soon as the work is queued
	    // and never waits for the animation.
	    return this.builder.Zero();
	}
    }

    /// <summary>
    /// Runs computation and then passes its unit result to binder inside the same async activation.
    /// This is how the sleep is chained to the dispatch step.
    /// </summary>
    [Serializable]
    internal sealed class BindAsyncFunc : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FSharpAsync<Unit> computation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

	[DebuggerNonUserCode]
	internal BindAsyncFunc(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
	{
	    this.computation = computation;
	    this.binder = binder;
	}

	public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
	{
	    return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
	}
    }
    
    /// <summary>
    /// First stage of the delayed path. Calling Invoke only builds a sleep followed by a dispatch,
    /// and nothing runs until the returned async is started.
    /// </summary>
    [Serializable]
    internal sealed class DelayedTranslateGridsFunc<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
	public ToolsViewModel toolsViewModel;
	public Window<Key> toolBarWindow;
	public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;
	public FSharpRef<System.Guid> translatingGrid1DebounceToken;
	public double topMarginOriginal;
	public double topMarginShawdowOriginal;
	public System.Guid localDebounceToken;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FSharpAsyncBuilder builder;

	[DebuggerNonUserCode]
	internal DelayedTranslateGridsFunc(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<System.Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal, System.Guid localDebounceToken, FSharpAsyncBuilder a)
	{
	    this.toolsViewModel = toolsViewModel;
	    this.toolBarWindow = toolBarWindow;
	    this.getGridContainer = getGridContainer;
	    this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
	    this.topMarginOriginal = topMarginOriginal;
	    this.topMarginShawdowOriginal = topMarginShawdowOriginal;
	    this.localDebounceToken = localDebounceToken;
	    this.builder = a;
	}

	public override FSharpAsync<Unit> Invoke(Unit unitVar)
	{
	    // A fixed 3000 ms delay that comes before the dispatch.
	    FSharpAsync<Unit> sleep = FSharpAsync.Sleep(3000);
	    FSharpFunc<Unit, FSharpAsync<Unit>> continuation;
	    // All captured values, including the same token cell and the local token, are passed down
	    // unchanged so that the later check compares the right pair.
	    continuation = new ToolbarWindow.DispatchTranslateGridsFunc<Key, NativeBitmapImage>(this.toolsViewModel, this.toolBarWindow, this.getGridContainer, this.translatingGrid1DebounceToken, this.topMarginOriginal, this.topMarginShawdowOriginal, this.localDebounceToken, this.builder);
	    // Wraps the bind of sleep and continuation into a single FSharpAsync<Unit>.
	    return AsyncPrimitives.MakeAsync<Unit>(new ToolbarWindow.BindAsyncFunc(sleep, continuation));
	}
    }

    /// <summary>
    /// Starts an async without waiting for it and without a cancellation token. Once started, a
    /// delayed translate can only be cancelled through the token check in TranslateGridsFunc.
    /// </summary>
    [Serializable]
    internal sealed class StartAsyncFunc : FSharpFunc<FSharpAsync<Unit>, Unit>
    {
	[DebuggerNonUserCode]
	internal StartAsyncFunc()
	{
	}

	public override Unit Invoke(FSharpAsync<Unit> arg00)
	{
	    FSharpAsync.Start(arg00, (FSharpOption<System.Threading.CancellationToken>) null);
	    return null;
	}

	/// <summary>
	/// Stateless, so one shared instance serves every call.
	/// </summary>
	internal static readonly StartAsyncFunc Instance = new StartAsyncFunc();
    }
    
    [Serializable]
    internal sealed partial class TranslateGridFunc<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
	/// <summary>
	/// A BehaviorSubject, so it always holds a current bool value.
	/// </summary>
	public BehaviorSubject<bool> isDocked;
	public ToolsViewModel toolsViewModel;
	public Window<Key> toolBarWindow;
	public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;
	/// <summary>
	/// The same shared token cell that each translate closure built from these fields receives and
	/// compares against.
	/// </summary>
	public FSharpRef<System.Guid> translatingGrid1DebounceToken;
	/// <summary>
	/// The original top margins of the two grids, passed unchanged to each translate closure.
	/// </summary>
	public double topMarginOriginal;
	public double topMarginShawdowOriginal;
	
	[DebuggerNonUserCode]
	internal TranslateGridFunc(BehaviorSubject<bool> isDocked, ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<System.Guid> translatingGrid1DebounceToken, double topMarginOriginal, double topMarginShawdowOriginal)
	{
	    this.isDocked = isDocked;
	    this.toolsViewModel = toolsViewModel;
	    this.toolBarWindow = toolBarWindow;
	    this.getGridContainer = getGridContainer;
	    this.translatingGrid1DebounceToken = translatingGrid1DebounceToken;
	    this.topMarginOriginal = topMarginOriginal;
	    this.topMarginShawdowOriginal = topMarginShawdowOriginal;
	}
    }
}

/*
 * Holds the small function objects that Intialise combines for the ink window's undo history,
 * screenshot error reporting and hotkey registration. An undo update (fp) reads the newest map at
 * the head of a shared history list, replaces the strokes, the text items or both for one index,
 * and passes the new map to oz together with both history references. A screenshot run (fs) starts
 * pars.qb and binds its result through fr to fq, which pushes any error message into
 * ScreenShotError. Hotkey setup (fy) logs the key to the trace stack, wraps the down action in ft,
 * builds an enabled stream from the pro flag and the hotkeys setting through fw, and hands
 * everything to pars.qc. The other types hold captured values or act as small helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Newtonsoft.Json;
using Microsoft.FSharp.Reflection;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DraleRel
{
    public static partial class Intialise
    {
        internal sealed partial class fm<Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpFunc<Unit, bool> guard = new ej();
                // Builds an async loop from the captured fields. The guard ej is checked before
                // each pass, and while it returns true the delayed fl body runs again. Delay means
                // nothing in fl runs until the loop starts the body, so the returned async does no
                // work until it is started.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.While(guard, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new fl<Key>(this.pars, this.toolbarViewModel, this.settingsViewModel, this.mainWebsite, this.latestVersion, this.latestVersionDownload)));
            }
        }

        /// <summary>
        /// Pairs a callback taking T with the shape of a function from an observable to a
        /// disposable. The constructor only stores the callback.
        /// </summary>
        [Serializable]
        internal sealed class fn<T> : FSharpFunc<IObservable<T>, IDisposable>
        {
            public FSharpFunc<T, Unit> func;

            [DebuggerNonUserCode]
            internal fn(FSharpFunc<T, Unit> func)
            {
                this.func = func;
            }
        }

        [Serializable]
        internal sealed class fo : OptimizedClosures.FSharpFunc<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>
        {
            [DebuggerNonUserCode]
            internal fo()
            {
            }

            /// <summary>
            /// Ignores both the index and the existing pair and returns a fresh pair of empty
            /// arrays. With a map-style update, every entry is cleared: for example, key 3 holding
            /// (strokes, texts) becomes (empty, empty). New arrays are made on each call, so no two
            /// entries share one.
            /// </summary>
            public override Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> Invoke(int index, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> _arg4)
            {
                return new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(new InkCanvas.Stroke[0], new InkWindow.TextItem[0]);
            }
        }

        [Serializable]
        internal sealed class fp : FSharpFunc<InkWindow.UndoState, Unit>
        {
            /// <summary>
            /// Ref cell shared with the code that created this object. Replacing its contents
            /// elsewhere changes what later calls see.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> strokeHistory;

            /// <summary>
            /// Its head is treated as the current state. An empty list means there is no state yet.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> strokeHistoryPlusHead;

            /// <summary>
            /// Key of the map entry this undo update reads and replaces.
            /// </summary>
            public int index;

            [DebuggerNonUserCode]
            internal fp(FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> strokeHistoryPlusHead, int index)
            {
                this.strokeHistory = strokeHistory;
                this.strokeHistoryPlusHead = strokeHistoryPlusHead;
                this.index = index;
            }

            public override Unit Invoke(InkWindow.UndoState undoState)
            {
                // Uses an empty map when the history has no head yet, so the first update still
                // produces a map with one entry.
                FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>> currentMap = this.strokeHistoryPlusHead.contents.IsEmpty ? MapModule.OfList<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>(FSharpList<Tuple<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>.Empty) : this.strokeHistoryPlusHead.contents.Head;
                // A missing index falls back to empty arrays. The strokes and the text items are
                // looked up separately but follow the same rule.
                InkCanvas.Stroke[] currentStrokes = currentMap.ContainsKey(this.index) ? currentMap[this.index].Item1 : new InkCanvas.Stroke[0];

                InkWindow.TextItem[] currentTextItems = currentMap.ContainsKey(this.index) ? currentMap[this.index].Item2 : new InkWindow.TextItem[0];
                InkWindow.UndoState state = undoState;
                Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> tuple;
                // Chooses what to replace. Text swaps only the text items and keeps the current
                // strokes. Composit swaps both. Any other case is cast to Stroke and swaps only
                // the strokes. Example: index 2 holds (S1, T1); a Text with T2 gives (S1, T2), and
                // a Stroke with S2 gives (S2, T1).
                if (state is InkWindow.UndoState.Text)
                {
                    InkWindow.UndoState.Text text = (InkWindow.UndoState.Text)state;
                    tuple = new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(currentStrokes, text.item);
                }
                else
                {
                    if (state is InkWindow.UndoState.Composit)
                    {
                        InkWindow.UndoState.Composit composit = (InkWindow.UndoState.Composit)state;
                        tuple = new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(composit.item1, composit.item2);
                    }
                    else
                    {
                        // The cast throws InvalidCastException if the state is none of the three
                        // cases named here.
                        InkWindow.UndoState.Stroke stroke = (InkWindow.UndoState.Stroke)state;
                        tuple = new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(stroke.item, currentTextItems);
                    }
                }
                Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> updated = tuple;
                InkWindow.TextItem[] textItems = updated.Item2;
                InkCanvas.Stroke[] strokes = updated.Item1;
                FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> history = this.strokeHistory;
                FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> historyPlusHead = this.strokeHistoryPlusHead;

                Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> entry = new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(strokes, textItems);
                // F# Map.Add returns a new map and replaces an existing value under the same key,
                // so the old head map stays unchanged. oz receives both ref cells along with the
                // new map.
                Intialise.oz(history, historyPlusHead, currentMap.Add(this.index, entry));
                // Unit is represented as null, so this is the normal return.
                return null;
            }

        }

        /// <summary>
        /// Continuation run after a screenshot attempt. Ok needs no action, and Error is reported
        /// through the toolbar view model.
        /// </summary>
        [Serializable]
        internal sealed class fq : FSharpFunc<FSharpResult<Unit, string>, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ToolsViewModel tupledArg3;

            [DebuggerNonUserCode]
            internal fq(ViewModel.ToolsViewModel tupledArg3)
            {
                this.tupledArg3 = tupledArg3;
            }

            public override FSharpAsync<Unit> Invoke(FSharpResult<Unit, string> _arg3)
            {
                // Tag 0 is Ok and tag 1 is Error for FSharpResult. Anything other than Error
                // finishes at once with an empty async.
                if (!_arg3.Tag.Equals(1))
                {
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                string errorValue = _arg3.ErrorValue;
                ((SubjectBase<string>)this.tupledArg3.ScreenShotError).OnNext(errorValue);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        [Serializable]
        internal sealed class fr : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpResult<Unit, string>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpResult<Unit, string>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal fr(FSharpAsync<FSharpResult<Unit, string>> computation, FSharpFunc<FSharpResult<Unit, string>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Starts the computation under the caller's activation context, passes its result to
            /// the binder, and continues with the async the binder returns. Cancellation and
            /// exceptions travel through the same context.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, FSharpResult<Unit, string>>(ctxt, this.computation, this.binder);
            }
        }

        [Serializable]
        internal sealed class fs<Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key> pars;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<InkWindow.Rect> tupledArg0;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool tupledArg1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.SettingsViewModel<Key> tupledArg2;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ToolsViewModel tupledArg3;

            [DebuggerNonUserCode]
            internal fs(Intialise.IntialiseEpicPenParams<Key> pars, FSharpOption<InkWindow.Rect> tupledArg0, bool tupledArg1, ViewModel.SettingsViewModel<Key> tupledArg2, ViewModel.ToolsViewModel tupledArg3)
            {
                this.pars = pars;
                this.tupledArg0 = tupledArg0;
                this.tupledArg1 = tupledArg1;
                this.tupledArg2 = tupledArg2;
                this.tupledArg3 = tupledArg3;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Packs the four captured arguments into one tuple, because pars.qb takes them
                // tupled. Only an async is built here, so qb's work runs when the returned async
                // is started.
                FSharpAsync<FSharpResult<Unit, string>> computation = this.pars.qb.Invoke(new Tuple<FSharpOption<InkWindow.Rect>, bool, ViewModel.SettingsViewModel<Key>, ViewModel.ToolsViewModel>(this.tupledArg0, this.tupledArg1, this.tupledArg2, this.tupledArg3));
                FSharpFunc<FSharpResult<Unit, string>, FSharpAsync<Unit>> binder = new Intialise.fq(this.tupledArg3);
                // Composes qb's result with fq, so a failed screenshot ends with its message in
                // ScreenShotError instead of failing the async.
                return AsyncPrimitives.MakeAsync<Unit>(new Intialise.fr(computation, binder));
            }
        }

        [Serializable]
        internal sealed class ft<Key> : FSharpFunc<Unit, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ToolsViewModel toolbarViewModel;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            public bool requireToolbarVisible;

            public FSharpFunc<Unit, Unit> downFunc;

            [DebuggerNonUserCode]
            internal ft(ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, bool requireToolbarVisible, FSharpFunc<Unit, Unit> downFunc)
            {
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.requireToolbarVisible = requireToolbarVisible;
                this.downFunc = downFunc;
            }

            /// <summary>
            /// C# evaluates arguments first, so downFunc runs before og is called. og then receives
            /// downFunc's Unit result together with the view models and the visibility flag.
            /// </summary>
            public override Unit Invoke(Unit x)
            {
                Intialise.og<Key>(this.toolbarViewModel, this.settingsViewModel, this.requireToolbarVisible, this.downFunc.Invoke(x));
                return null;
            }
        }

        [Serializable]
        internal sealed class fu<Key> : FSharpFunc<Key, string>
        {
            [DebuggerNonUserCode]
            internal fu()
            {
            }

            /// <summary>
            /// Uses the key's own ToString. For a reference-type Key, a null key throws
            /// NullReferenceException here.
            /// </summary>
            public override string Invoke(Key a)
            {
                Key x = a;
                return x.ToString();
            }
        }

        [Serializable]
        internal sealed class fv : FSharpFunc<Unit, Unit>
        {
            [DebuggerNonUserCode]
            internal fv()
            {
            }

            /// <summary>
            /// No-op handler, returning Unit as null.
            /// </summary>
            public override Unit Invoke(Unit _arg1)
            {
                return null;
            }
        }

        [Serializable]
        internal sealed class fw : FSharpFunc<Tuple<bool, bool>, bool>
        {
            public bool proTool;

            [DebuggerNonUserCode]
            internal fw(bool proTool)
            {
                this.proTool = proTool;
            }

            /// <summary>
            /// Decides whether hotkeys are active. For a pro user, the hotkeys setting decides. For
            /// a non-pro user, a pro-only tool is always off, and any other tool follows the
            /// setting. Examples: (true, false) gives false; (false, true) with proTool gives
            /// false; (false, true) without proTool gives true.
            /// </summary>
            public override bool Invoke(Tuple<bool, bool> tupledArg)
            {
                bool isPro = tupledArg.Item1;
                bool hotkeysEnabled = tupledArg.Item2;
                if (isPro)
                {
                    return hotkeysEnabled;
                }
                if (this.proTool)
                {
                    return false;
                }
                return hotkeysEnabled;
            }
        }

        [Serializable]
        internal sealed class fx : FSharpFunc<IObservable<bool>, IObservable<bool>>
        {
            [DebuggerNonUserCode]
            internal fx()
            {
            }

            public override IObservable<bool> Invoke(IObservable<bool> source)
            {
                // Drops repeated equal values, so true, true, false, false, true arrives as true,
                // false, true.
                return FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<bool>(source);
            }
        }

        [Serializable]
        internal sealed class fy<Key> : FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key> pars;

            /// <summary>
            /// Shared list of trace lines that pf appends to. It collects both the normal log line
            /// and the error lines.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public List<string> globalTraceStack;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ToolsViewModel toolbarViewModel;

            /// <summary>
            /// Raw settings text, written to the trace only when logging the hotkey fails, to help
            /// trace the bad value.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string settingsString;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            public bool requireToolbarVisible;

            /// <summary>
            /// Marks the hotkey as pro-only. It is passed to fw to block the hotkey for non-pro
            /// users.
            /// </summary>
            public bool proTool;

            public FSharpFunc<Unit, Unit> downFunc;

            [DebuggerNonUserCode]
            internal fy(Intialise.IntialiseEpicPenParams<Key> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel, string settingsString, ViewModel.SettingsViewModel<Key> settingsViewModel, bool requireToolbarVisible, bool proTool, FSharpFunc<Unit, Unit> downFunc)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsString = settingsString;
                this.settingsViewModel = settingsViewModel;
                this.requireToolbarVisible = requireToolbarVisible;
                this.proTool = proTool;
                this.downFunc = downFunc;
            }

            public override Unit Invoke(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey)
            {
                // Wraps the caller's down action so that each key press also runs og with the
                // toolbar and settings view models.
                FSharpFunc<Unit, Unit> downFunc2 = new Intialise.ft<Key>(this.toolbarViewModel, this.settingsViewModel, this.requireToolbarVisible, this.downFunc);

                try
                {
                    // BehaviorSubject.Value throws if the subject is disposed or has failed. Such
                    // errors, along with any from ToString, land in the catch below, and
                    // registration still goes ahead.
                    Tuple<Key, FSharpList<Key>, bool> value = hotKey.Value;
                    FSharpList<Key> modifiers = value.Item2;
                    Key key = value.Item1;
                    List<string> traceStack = this.globalTraceStack;
                    string format = "setHotKey: %P(); ";
                    object[] captures = new object[1];
                    captures[0] = key.ToString();
                    // Writes one trace line: the key text, then the modifiers joined with ", ".
                    // For example, key A with modifiers Ctrl and Shift gives "setHotKey: A; Ctrl,
                    // Shift".
                    Intialise.pf<string>(traceStack, PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, string>(format, captures, null)) + StringModule.Concat(", ", SeqModule.Map<Key, string>(new fu<Key>(), modifiers)));
                }
                catch (Exception ex)
                {
                    object unwrapped;

                    // Non-Exception throws arrive wrapped in RuntimeWrappedException. The wrapped
                    // object is pulled out so that its message can be logged.
                    if (ex is RuntimeWrappedException)
                    {
                        unwrapped = ((RuntimeWrappedException)ex).WrappedException;
                    }
                    else
                    {
                        unwrapped = ex;
                    }
                    Exception ex2 = (Exception)unwrapped;
                    // Logs the error message and then the settings text as two separate trace
                    // entries, in that order.
                    Intialise.pf<string>(this.globalTraceStack, PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, string>("setHotKey error: %P()", new object[]
                    {
                        ex2.Message
                    }, null)));
                    Intialise.pf<string>(this.globalTraceStack, PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, string>("setHotKey settingsString: %P()", new object[]
                    {
                        this.settingsString
                    }, null)));
                }
                FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>> setHotKey = this.pars.qc;
                FSharpFunc<Unit, Unit> upFunc = new Intialise.fv();
                FSharpFunc<Tuple<bool, bool>, bool> enabledSelector = new Intialise.fw(this.proTool);
                BehaviorSubject<bool> settingsHotkeysEnabled = this.settingsViewModel.HotkeysEnabled;
                BehaviorSubject<bool> isPro = this.toolbarViewModel.isPro;
                // combineLatest emits only after both sources have a value. Both are
                // BehaviorSubjects, which replay their current value on subscription, so the first
                // combined value is available straight away. Each later change to the pro flag or
                // the setting re-runs fw.
                IObservable<bool> hotkeysAllowed = FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, bool>, bool>(enabledSelector, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, bool>(isPro, settingsHotkeysEnabled));
                // Dedupes the result, because different input pairs can map to the same answer.
                // For example, toggling the setting for a non-pro user on a pro-only tool stays
                // false.
                IObservable<bool> hotkeysAllowedDistinct = Observable.DistinctUntilChanged<bool>(hotkeysAllowed);
                BehaviorSubject<bool> hotkeysSuspended = this.settingsViewModel.HotkeysTemporailySuspended;
                // pars.qc takes the up action, the down action, the allowed stream and the deduped
                // temporary-suspension stream. It returns a function that is applied to the hotkey
                // subject at once. The up action does nothing; only key-down has an effect.
                setHotKey.Invoke(new Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>(upFunc, downFunc2, hotkeysAllowedDistinct, Observable.DistinctUntilChanged<bool>(hotkeysSuspended))).Invoke(hotKey);
                return null;
            }
        }

        [Serializable]
        internal sealed class fz : FSharpFunc<Unit, Unit>
        {
            /// <summary>
            /// Window info captured for later use. The constructor only stores it.
            /// </summary>
            public InkWindow.InkWindowInfo w;

            [DebuggerNonUserCode]
            internal fz(InkWindow.InkWindowInfo w)
            {
                this.w = w;
            }
        }

        [Serializable]
        internal sealed class ga<Key> : FSharpFunc<Unit, Unit>
        {
            /// <summary>
            /// Captures the parameters and window info together. Nothing is computed when it is
            /// created.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key> pars;

            public InkWindow.InkWindowInfo w;

            [DebuggerNonUserCode]
            internal ga(Intialise.IntialiseEpicPenParams<Key> pars, InkWindow.InkWindowInfo w)
            {
                this.pars = pars;
                this.w = w;
            }
        }

        [Serializable]
        internal sealed class gb : FSharpFunc<System.Reflection.MethodInfo, bool>
        {
            [DebuggerNonUserCode]
            internal gb()
            {
            }

            /// <summary>
            /// Matches methods named exactly "Subscribe". string.Equals is ordinal and
            /// case-sensitive, and every overload with that name passes.
            /// </summary>
            public override bool Invoke(System.Reflection.MethodInfo methodInfo)
            {
                return string.Equals(methodInfo.Name, "Subscribe");
            }
        }

        [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed partial class gc<Key> : IObserver<object>
        {
            /// <summary>
            /// Observer of untyped values. Its fields hold the parameters, view models, system
            /// language, licence cell and toolbar scale subject needed to handle notifications.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Intialise.IntialiseEpicPenParams<Key> pars;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ToolsViewModel toolbarViewModel;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.Lang systemLang;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            /// <summary>
            /// Ref cell that can hold a licence or none. Its contents can be replaced through any
            /// holder of the same cell.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;

            /// <summary>
            /// Scale subject whose current value stays readable and which replays to new
            /// subscribers.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public BehaviorSubject<double> toolbarUIScale;
        }
    }
}

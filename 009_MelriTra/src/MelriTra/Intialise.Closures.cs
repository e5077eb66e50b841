/*
 * Start-up closures that share per-window state through F# ref cells and Rx subjects, so one
 * closure's writes are seen by all the others. Undo history is a list of snapshots, each a map
 * from window index to that window's strokes and text; UndoStateHandler builds a new head from
 * strokeHistoryPlusHead and hands it to PushHistory. Window content is saved and read under names
 * from inkFileName and textFileName, so a secondary screen's files round-trip by index. Crash
 * reporting is two steps: one writes the JSON body, then a bound continuation reads the reply and
 * shows the report number. Other closures wire hotkeys, pen-size steps, update shutdowns and
 * screenshot saving to the view models.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using static MelriTra.InkWindow;
using Stroke = MelriTra.InkCanvas.Stroke;

namespace MelriTra
{
    /// <summary>
    /// Closures of the start-up module that its other files create or call and no file held.
    /// </summary>
    public static partial class Intialise
    {
        internal sealed partial class EventSubscriber<T>
        {
            /// <summary>
            /// Passes the captured func and the observable straight to Utils.robustSubscribe and
            /// returns its IDisposable unchanged, so the caller owns ending the subscription.
            /// </summary>
            public override IDisposable Invoke(IObservable<T> obv)
            {
                return Utils.robustSubscribe<T>(this.func, obv);
            }
        }

        /// <summary>
        /// Empties a window's entry when the current state is pushed as the new, cleared history head.
        /// </summary>
        [Serializable]
        internal sealed class EmptyWindowEntry : OptimizedClosures.FSharpFunc<int, Tuple<Stroke[], TextItem[]>, Tuple<Stroke[], TextItem[]>>
        {
            /// <summary>
            /// Stateless, so one shared instance serves every caller.
            /// </summary>
            internal static readonly EmptyWindowEntry Instance = new EmptyWindowEntry();

            /// <summary>
            /// Both arguments are ignored: any index and entry give a pair of new, empty arrays, so
            /// no two emptied entries share an array.
            /// </summary>
            public override Tuple<Stroke[], TextItem[]> Invoke(int index, Tuple<Stroke[], TextItem[]> entry)
            {
                return new Tuple<Stroke[], TextItem[]>(new Stroke[0], new TextItem[0]);
            }
        }

        /// <summary>
        /// Records one window's change as a new history head: the window's entry in the newest
        /// snapshot is replaced, every other window's entry is carried over. Until the window's
        /// canvas has loaded (its first strokes, the loaded ones), its states are what it loaded
        /// with: they replace the newest snapshot instead of adding undo steps.
        /// </summary>
        [Serializable]
        internal sealed class UndoStateHandler : FSharpFunc<UndoState, Unit>
        {
            /// <summary>
            /// Shared with the other history closures; here it is only passed on to PushHistory.
            /// </summary>
            public FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory;

            /// <summary>
            /// Ref cell whose head is the newest snapshot; it is read to build the next snapshot
            /// and trimmed while the window is still loading.
            /// </summary>
            public FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead;

            /// <summary>
            /// This window's key in every snapshot map; other keys are carried over untouched.
            /// </summary>
            public int index;

            /// <summary>
            /// Not set by the constructor, so it starts false; it turns true at the first Stroke
            /// state and never turns back.
            /// </summary>
            public bool loaded;

            internal UndoStateHandler(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, int index)
            {
                this.strokeHistory = strokeHistory;
                this.strokeHistoryPlusHead = strokeHistoryPlusHead;
                this.index = index;
            }

            public override Unit Invoke(UndoState undoState)
            {
                FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> history = strokeHistoryPlusHead.contents;
                // With no history yet the base is an empty map, so the first state makes a
                // snapshot holding only this window.
                FSharpMap<int, Tuple<Stroke[], TextItem[]>> head = history.IsEmpty ? MapModule.Empty<int, Tuple<Stroke[], TextItem[]>>() : history.Head;
                FSharpOption<Tuple<Stroke[], TextItem[]>> old = MapModule.TryFind(index, head);
                // A window missing from the head gets empty arrays, so a Text or Stroke state,
                // which replaces only one half, still has a base for the other half.
                Stroke[] oldStrokes = old == null ? new Stroke[0] : old.Value.Item1;
                TextItem[] oldText = old == null ? new TextItem[0] : old.Value.Item2;
                Tuple<Stroke[], TextItem[]> entry;
                // Text keeps the old strokes and takes the new text; Composit replaces both; every
                // other tag is cast as Stroke, taking new strokes and keeping the old text.
                switch (undoState.Tag)
                {
                    case UndoState.Tags.Text:
                        entry = new Tuple<Stroke[], TextItem[]>(oldStrokes, ((UndoState.Text)undoState).Item);
                        break;
                    case UndoState.Tags.Composit:
                        UndoState.Composit composit = (UndoState.Composit)undoState;
                        entry = new Tuple<Stroke[], TextItem[]>(composit.Item1, composit.Item2);
                        break;
                    default:
                        entry = new Tuple<Stroke[], TextItem[]>(((UndoState.Stroke)undoState).Item, oldText);
                        break;
                }
                // While not loaded, the old head is removed before the push, so the snapshot built
                // from it takes its place and no undo step is added. Example: history [S1; S0], a
                // Text state arrives; tail [S0] is stored, then S1 with this window's new entry is
                // pushed.
                if (!loaded && !history.IsEmpty)
                {
                    strokeHistoryPlusHead.contents = history.Tail;
                }
                // Computed after the trim, so the first Stroke state also replaces the head; only
                // states after it add undo steps.
                loaded = loaded || undoState.Tag == UndoState.Tags.Stroke;
                // FSharpMap.Add returns a new map, so the old head and older snapshots are left
                // unchanged.
                Intialise.PushHistory(strokeHistory, strokeHistoryPlusHead, head.Add(index, entry));
                // null is the F# unit value.
                return null;
            }
        }

        /// <summary>
        /// One window's strokes and text in a history snapshot; a window the snapshot lacks has
        /// none.
        /// </summary>
        internal static Tuple<Stroke[], TextItem[]> windowEntryInSnapshot(int index, FSharpMap<int, Tuple<Stroke[], TextItem[]>> map)
        {
            FSharpOption<Tuple<Stroke[], TextItem[]>> entry = MapModule.TryFind(index, map);
            // An absent window gets new empty arrays; a present one gets the stored tuple itself,
            // not a copy.
            return entry == null ? new Tuple<Stroke[], TextItem[]>(new Stroke[0], new TextItem[0]) : entry.Value;
        }

        public partial class EPExceptionHandler
        {
            public EPExceptionHandler(FSharpFunc<UnhandledExceptionEventArgs, Unit> handler)
            {
                // Stores the function that receives UnhandledExceptionEventArgs; the constructor
                // does nothing else.
                this.handler = handler;
            }
        }

        /// <summary>
        /// Writes the crash report as the JSON body of the request. A failed write is only
        /// traced; reading the response then reports the failure.
        /// </summary>
        [Serializable]
        internal sealed class WriteCrashReportBody : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Serialized whole with Json.NET as the request body.
            /// </summary>
            public CrashReportInfo crashDumStr;

            public HttpWebRequest webRequest;

            public FSharpAsyncBuilder builder;

            internal WriteCrashReportBody(CrashReportInfo crashDumStr, HttpWebRequest webRequest, FSharpAsyncBuilder builder)
            {
                this.crashDumStr = crashDumStr;
                this.webRequest = webRequest;
                this.builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Serialization and writing share one try, so a failure in either is only traced
                // and the workflow carries on.
                try
                {
                    string json = JsonConvert.SerializeObject(crashDumStr);
                    // The writer is disposed before the stream, so its buffered text is flushed
                    // into the request stream before that stream closes and the body is complete.
                    using (Stream stream = webRequest.GetRequestStream())
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(json);
                    }
                }
                catch (Exception e)
                {
                    // The exception is not rethrown; the step still completes with Zero, so a
                    // bound next step still runs and reading the response surfaces the failure.
                    Utils.trace<string>(e.ToString());
                }
                // Zero completes at once with unit.
                return builder.Zero();
            }
        }

        /// <summary>
        /// Reads the server's reply to a crash report and shows it to the user as the report
        /// number. Any status but OK throws.
        /// </summary>
        [Serializable]
        internal sealed class ShowCrashReportNumber<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public FSharpAsyncBuilder builder;

            public ViewModel.Lang lang;

            public HttpWebRequest webRequest;

            internal ShowCrashReportNumber(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, ViewModel.Lang lang, HttpWebRequest webRequest)
            {
                this.pars = pars;
                this.builder = builder;
                this.lang = lang;
                this.webRequest = webRequest;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The continuation runs once AsyncGetResponse completes; the cast assumes an HTTP
                // response. HttpWebRequest itself throws WebException for error statuses, so this
                // check catches only the other non-OK ones, such as 201 or 204.
                return builder.Bind(WebExtensions.AsyncGetResponse(webRequest), FSharpFunc<WebResponse, FSharpAsync<Unit>>.FromConverter(response =>
                {
                    if (((HttpWebResponse)response).StatusCode != HttpStatusCode.OK)
                    {
                        // Throwing inside the continuation faults the workflow, so no thank-you
                        // message is shown.
                        throw new Exception("Bad Status Code");
                    }
                    string crashReportNumber;
                    // The whole body, untrimmed, becomes the report number; a body of 1234
                    // replaces the placeholder with exactly that text.
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        crashReportNumber = reader.ReadToEnd();
                    }
                    string message = UIStrings.getString(lang, UIStrings.Strings.crash_yourreportwassent).Replace("[[crash_report_number]]", crashReportNumber);
                    // The infoMessageBox async is the continuation's result, so this workflow
                    // finishes only when that async does.
                    return pars.infoMessageBox.Invoke(new Tuple<string, string, bool>(message, UIStrings.getString(lang, UIStrings.Strings.crash_thankyou), false));
                }));
            }
        }

        [Serializable]
        internal sealed class CrashReportBindActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;

            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal CrashReportBindActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Runs computation in the caller's activation context and then passes its unit to
            /// binder; if computation faults, binder never runs.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        internal sealed partial class SendCrashReportClosure<Key, NativeBitmapImage>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public FSharpAsyncBuilder builder;

            public ViewModel.Lang lang;

            public CrashReportInfo crashDumStr;

            /// <summary>
            /// Only stores the values the crash report step needs; building it sends nothing.
            /// </summary>
            internal SendCrashReportClosure(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, ViewModel.Lang lang, CrashReportInfo crashDumStr)
            {
                this.pars = pars;
                this.builder = builder;
                this.lang = lang;
                this.crashDumStr = crashDumStr;
            }
        }

        internal sealed partial class ShowUpdateScreenIfOutdated<Key, NativeBitmapImage>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ViewModel.ToolsViewModel toolbarViewModel;

            public ViewModel.SettingsViewModel<Key> settingsViewModel;

            /// <summary>
            /// A ref cell, so the value read is whatever was written last before the closure runs,
            /// not the value when it was built; the same holds for latestVersionDownload.
            /// </summary>
            public FSharpRef<string> latestVersion;

            public FSharpRef<string> latestVersionDownload;

            public FSharpFunc<string, int[]> versionToArray;

            public FSharpAsyncBuilder builder;

            internal ShowUpdateScreenIfOutdated(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<string> latestVersion, FSharpRef<string> latestVersionDownload, FSharpFunc<string, int[]> versionToArray, FSharpAsyncBuilder builder)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.latestVersion = latestVersion;
                this.latestVersionDownload = latestVersionDownload;
                this.versionToArray = versionToArray;
                this.builder = builder;
            }
        }

        /// <summary>Whether the first version is newer, part by part from index on (IsVersionNewer).</summary>
        [Serializable]
        internal sealed class IsNewerVersion : OptimizedClosures.FSharpFunc<int[], int[], int, bool>
        {
            /// <summary>
            /// Stateless, so one shared instance serves every caller.
            /// </summary>
            internal static readonly IsNewerVersion Instance = new IsNewerVersion();

            public override bool Invoke(int[] ver1, int[] ver2, int index)
            {
                // Arguments go to IsVersionNewer unchanged and in the same order.
                return Intialise.IsVersionNewer(ver1, ver2, index);
            }
        }

        /// <summary>
        /// Stops the program on the update server's word: tells the user why, opens the page it
        /// names, then quits.
        /// </summary>
        [Serializable]
        internal sealed class ShutdownWithNotice<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string>, Unit>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

            public ViewModel.ToolsViewModel toolbarViewModel;

            internal ShutdownWithNotice(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel)
            {
                this.pars = pars;
                this.toolbarViewModel = toolbarViewModel;
            }

            public override Unit Invoke(Tuple<string, string> tupledArg)
            {
                // Item1 is the message text and Item2 the page address; the message is shown
                // before the page opens.
                pars.showMessageBox.Invoke(tupledArg.Item1);
                pars.openURL.Invoke(tupledArg.Item2);
                // Quits through the same QuitClicked subject the toolbar uses, so whatever its
                // subscribers do on quit runs here too.
                toolbarViewModel.QuitClicked.OnNext(null);
                return null;
            }
        }

        /// <summary>Whether a listed build is the running one.</summary>
        [Serializable]
        internal sealed class lt : FSharpFunc<string, bool>
        {
            public string appVersion;

            internal lt(string appVersion)
            {
                this.appVersion = appVersion;
            }

            public override bool Invoke(string build)
            {
                // Ordinal and case-sensitive: only an exact match with appVersion counts.
                return string.Equals(build, appVersion);
            }
        }

        /// <summary>Reads a web response's body as text.</summary>
        [Serializable]
        internal sealed class ReadResponseText : FSharpFunc<Unit, FSharpAsync<string>>
        {
            public WebResponse response;

            public FSharpAsyncBuilder builder;

            internal ReadResponseText(WebResponse response, FSharpAsyncBuilder builder)
            {
                this.response = response;
                this.builder = builder;
            }

            public override FSharpAsync<string> Invoke(Unit unitVar)
            {
                // The body is read synchronously when the delayed computation is invoked;
                // disposing the reader closes the response stream, while the response object
                // itself is not disposed here.
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return builder.Return<string>(reader.ReadToEnd());
                }
            }
        }

        /// <summary>The update loop's guard: it runs for the life of the program.</summary>
        [Serializable]
        internal sealed class UpdateLoopGuard : FSharpFunc<Unit, bool>
        {
            /// <summary>
            /// Stateless, so one shared instance serves every caller.
            /// </summary>
            internal static readonly UpdateLoopGuard Instance = new UpdateLoopGuard();

            public override bool Invoke(Unit unitVar)
            {
                // Ignores its input and returns a constant true, so this guard never ends the
                // loop.
                return true;
            }
        }

        internal sealed partial class el<Key, NativeBitmapImage>
        {
            internal el(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel, string initialSettingsString, ViewModel.SettingsViewModel<Key> settingsViewModel, bool requireToolbarVisible, bool proTool, FSharpFunc<Unit, Unit> downFunc)
            {
                // Only stores the captured values; registration happens in Invoke.
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.toolbarViewModel = toolbarViewModel;
                this.initialSettingsString = initialSettingsString;
                this.settingsViewModel = settingsViewModel;
                this.requireToolbarVisible = requireToolbarVisible;
                this.proTool = proTool;
                this.downFunc = downFunc;
            }

            /// <summary>
            /// Registers the hotkey held by the subject with the host. It fires while hotkeys are
            /// on and, for a pro tool, only while the licence is pro; it is suspended while the
            /// settings panel records a new hotkey.
            /// </summary>
            public override Unit Invoke(System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey)
            {
                // The value is read once, so the trace records the combination in force at
                // registration only.
                Tuple<Key, FSharpList<Key>, bool> current = hotKey.Value;
                // The main key is consed ahead of the rest, so the trace lists it first, then the
                // other keys in list order, joined with a plus sign.
                Intialise.AddToTraceStack(globalTraceStack, initialSettingsString + " hotkey: " + string.Join("+", ListModule.Map(KeyToString<Key>.Instance, FSharpList<Key>.Cons(current.Item1, current.Item2))));
                // combineLatest emits only once isPro and HotkeysEnabled have each produced a
                // value, then again on every change of either; the mapped result passes through
                // DistinctBoolChanges before it becomes the enabled stream.
                IObservable<bool> enabled = DistinctBoolChanges.Instance.Invoke(FSharp.Control.Reactive.ObservableModule.map(new ej(proTool), FSharp.Control.Reactive.ObservableModule.combineLatest(toolbarViewModel.isPro, settingsViewModel.HotkeysEnabled)));
                FSharpFunc<Unit, Unit> keyDown = new RunHotkeyThenShowToolbar<Key>(toolbarViewModel, settingsViewModel, requireToolbarVisible, downFunc);
                // createHotKey is curried: the first call takes key-up, key-down, enabled and the
                // suspension stream; the second takes the hotkey subject.
                return pars.createHotKey.Invoke(new Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>(IgnoreKeyUp.Instance, keyDown, enabled, settingsViewModel.HotkeysTemporailySuspended)).Invoke(hotKey);
            }
        }

        /// <summary>
        /// After a tool's hotkey ran: a tool that needs the toolbar brings a hidden toolbar back.
        /// </summary>
        internal static void showToolbarIfRequired<Key>(ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, bool requireToolbarVisible, Unit unitVar)
        {
            // Pushes true only when the tool needs the toolbar and it is hidden, so a visible
            // toolbar gets no repeat value.
            if (requireToolbarVisible && !toolbarViewModel.Visible.Value)
            {
                toolbarViewModel.Visible.OnNext(true);
            }
        }

        internal sealed partial class StepPenSize<Key>
        {
            internal StepPenSize(ViewModel.ToolsViewModel toolbarViewModel, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpList<ViewModel.PenSize> penSizesList)
            {
                this.toolbarViewModel = toolbarViewModel;
                this.settingsViewModel = settingsViewModel;
                this.penSizesList = penSizesList;
            }

            /// <summary>
            /// One pen-size step up or down, kept within the list: the current tool's own size
            /// when each tool has its own, else the shared one.
            /// </summary>
            public override Unit Invoke(bool increment)
            {
                // EachToolHasOwnSize is read on every step, so switching it takes effect at the
                // next step.
                System.Reactive.Subjects.BehaviorSubject<ViewModel.PenSize> size = settingsViewModel.EachToolHasOwnSize.Value
                    ? ViewModel.Utils.BrushModeToVMSize(toolbarViewModel.BrushMode.Value, toolbarViewModel)
                    : toolbarViewModel.PenSize;
                // List.findIndex throws when nothing matches, so the current size must be one of
                // penSizesList.
                int currentIndex = ListModule.FindIndex(new PenSizeEquals(size.Value), penSizesList);
                // Clamped to the list: with 5 sizes, stepping up from index 4 gives min(4, 5) = 4
                // and stepping down from 0 gives max(0, -1) = 0.
                int newIndex = Math.Max(0, Math.Min(penSizesList.Length - 1, currentIndex + (increment ? 1 : -1)));
                // Pushed even when clamping leaves the index unchanged, so subscribers may see the
                // same size again.
                size.OnNext(ListModule.Item(newIndex, penSizesList));
                return null;
            }
        }

        /// <summary>The file a window's ink is kept in between runs; the primary screen's has no number.</summary>
        internal static string inkFileName(int index, bool primary)
        {
            // Index 2 on a secondary screen gives ink-2.json; on the primary screen the index is
            // ignored.
            return primary ? "ink.json" : "ink-" + index + ".json";
        }

        /// <summary>The file a window's text items are kept in between runs.</summary>
        internal static string textFileName(int index, bool primary)
        {
            // Same naming rule as the ink file, e.g. text-2.json.
            return primary ? "text.json" : "text-" + index + ".json";
        }

        /// <summary>
        /// Reads a JSON array kept by the file system; a missing or unreadable file gives an
        /// empty array.
        /// </summary>
        internal static T[] readSavedArray<Key, NativeBitmapImage, T>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, string fileName)
        {
            try
            {
                // A null option is F# None, so no folder is passed, only the file name.
                // RunSynchronously blocks the calling thread until the open finishes.
                FSharpOption<Stream> stream = FSharpAsync.RunSynchronously(pars.fileSystem.openBinaryFile.Invoke(new Tuple<FSharpOption<string>, string>(null, fileName)), null, null);
                // None means no file, which gives an empty array without a trace entry.
                if (stream == null)
                {
                    return new T[0];
                }
                using (StreamReader reader = new StreamReader(stream.Value))
                {
                    // A file holding the JSON literal null deserializes to null and becomes an
                    // empty array; the reader's disposal closes the opened stream.
                    return JsonConvert.DeserializeObject<T[]>(reader.ReadToEnd()) ?? new T[0];
                }
            }
            catch (Exception e)
            {
                // An open failure, bad JSON or a type mismatch is traced with the file name and
                // gives an empty array, so the window starts blank instead of failing to load.
                Intialise.AddToTraceStack(globalTraceStack, "could not read " + fileName + ": " + e.Message);
                return new T[0];
            }
        }

        /// <summary>The ink and text a secondary screen's window had when the program last closed.</summary>
        internal static Tuple<Stroke[], TextItem[]> readSavedWindowContent<Key, NativeBitmapImage>(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, int index, Unit unitVar)
        {
            // Always uses non-primary names, so index 0 reads ink-0.json. The two files are read
            // separately: a missing text file does not empty the ink.
            return new Tuple<Stroke[], TextItem[]>(
                readSavedArray<Key, NativeBitmapImage, Stroke>(pars, globalTraceStack, inkFileName(index, false)),
                readSavedArray<Key, NativeBitmapImage, TextItem>(pars, globalTraceStack, textFileName(index, false)));
        }

        internal sealed partial class SaveInkWindowContent<Key, NativeBitmapImage>
        {
            /// <summary>
            /// Runs on the window's own thread: writes its ink and text to its files.
            /// </summary>
            public override Unit Invoke(Unit unitVar)
            {
                globalTraceWriteLine.Invoke("Saving screen " + window.index + " ink");
                // getStrokes and getText are called with unit, the current content at the moment
                // of saving.
                byte[] inkBytes = serializeInk.Invoke(window.getStrokes.Invoke(null));
                // Each save is waited for before the next begins; nothing catches a failure, so if
                // the ink save throws, the text is not saved.
                FSharpAsync.RunSynchronously(pars.fileSystem.saveBinaryFile.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(null, inkFileName(window.index, false), inkBytes)), null, null);
                byte[] textBytes = serializeTextItems.Invoke(window.getText.Invoke(null));
                // Uses the same non-primary name as readSavedWindowContent, so the next run reads
                // back what is written here.
                FSharpAsync.RunSynchronously(pars.fileSystem.saveBinaryFile.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(null, textFileName(window.index, false), textBytes)), null, null);
                return null;
            }
        }

        /// <summary>Closes an ink window on its own thread.</summary>
        [Serializable]
        internal sealed class CloseInkWindow : FSharpFunc<Unit, Unit>
        {
            public InkWindowInfo matchValue;

            internal CloseInkWindow(InkWindowInfo matchValue)
            {
                this.matchValue = matchValue;
            }

            public override Unit Invoke(Unit unitVar)
            {
                // Returns the Unit from the window's own close function.
                return matchValue.close.Invoke(null);
            }
        }

        /// <summary>Loads the ink window of the screen at an index of the layout.</summary>
        [Serializable]
        internal sealed class LoadScreenInkWindow<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<int, ScreenInfo, InkWindowInfo>
        {
            public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;
            public List<string> globalTraceStack;
            public ViewModel.PreviewFeatures previewFeatures;
            public ViewModel.ToolsViewModel toolbarViewModel;
            public Settings.EPSettings<Key> initalSettings;
            public FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> log;
            public ViewModel.SettingsViewModel<Key> settingsViewModel;
            public ViewModel.EpicPenUIViewModel epicPenUIViewModel;
            public BehaviorSubject<Stroke[]> inkStrokes;
            public IEnumerable<TextItem> initialTextItems;
            public System.Reactive.Subjects.Subject<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> newUndoStateObv;
            public FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory;
            public FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead;
            public FSharpFunc<int, FSharpFunc<FSharpMap<int, Tuple<Stroke[], TextItem[]>>, Tuple<Stroke[], TextItem[]>>> getUndoStateFromMap;
            public BehaviorSubject<bool> whiteScreen;
            public BehaviorSubject<bool> isShiftKeyDown;
            public bool isFirstLoad;

            internal LoadScreenInkWindow(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ViewModel.PreviewFeatures previewFeatures, ViewModel.ToolsViewModel toolbarViewModel, Settings.EPSettings<Key> initalSettings, FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> log, ViewModel.SettingsViewModel<Key> settingsViewModel, ViewModel.EpicPenUIViewModel epicPenUIViewModel, BehaviorSubject<Stroke[]> inkStrokes, IEnumerable<TextItem> initialTextItems, System.Reactive.Subjects.Subject<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> newUndoStateObv, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, FSharpFunc<int, FSharpFunc<FSharpMap<int, Tuple<Stroke[], TextItem[]>>, Tuple<Stroke[], TextItem[]>>> getUndoStateFromMap, BehaviorSubject<bool> whiteScreen, BehaviorSubject<bool> isShiftKeyDown, bool isFirstLoad)
            {
                this.pars = pars;
                this.globalTraceStack = globalTraceStack;
                this.previewFeatures = previewFeatures;
                this.toolbarViewModel = toolbarViewModel;
                this.initalSettings = initalSettings;
                this.log = log;
                this.settingsViewModel = settingsViewModel;
                this.epicPenUIViewModel = epicPenUIViewModel;
                this.inkStrokes = inkStrokes;
                this.initialTextItems = initialTextItems;
                this.newUndoStateObv = newUndoStateObv;
                this.strokeHistory = strokeHistory;
                this.strokeHistoryPlusHead = strokeHistoryPlusHead;
                this.getUndoStateFromMap = getUndoStateFromMap;
                this.whiteScreen = whiteScreen;
                this.isShiftKeyDown = isShiftKeyDown;
                this.isFirstLoad = isFirstLoad;
            }

            /// <summary>
            /// Only the layout index and screen vary per call; every window loaded through one
            /// instance shares the same history cells, subjects and isFirstLoad flag.
            /// </summary>
            public override InkWindowInfo Invoke(int i, ScreenInfo screenInfo)
            {
                return Intialise.loadInkWindow<Key, NativeBitmapImage>(pars, globalTraceStack, previewFeatures, toolbarViewModel, initalSettings, log, settingsViewModel, epicPenUIViewModel, inkStrokes, initialTextItems, newUndoStateObv, strokeHistory, strokeHistoryPlusHead, getUndoStateFromMap, whiteScreen, isShiftKeyDown, isFirstLoad, i, screenInfo);
            }
        }

        /// <summary>Whether a window is being pressed (dragged on).</summary>
        [Serializable]
        internal sealed class WindowIsPressed : FSharpFunc<InkWindowInfo, IObservable<bool>>
        {
            /// <summary>
            /// Stateless, so one shared instance serves every caller.
            /// </summary>
            internal static readonly WindowIsPressed Instance = new WindowIsPressed();

            public override IObservable<bool> Invoke(InkWindowInfo w)
            {
                return Intialise.inkWindowIsDragging(w);
            }
        }

        /// <summary>Whether any window is pressed.</summary>
        [Serializable]
        internal sealed class AnyWindowPressed : FSharpFunc<IList<bool>, bool>
        {
            internal static readonly AnyWindowPressed Instance = new AnyWindowPressed();

            /// <summary>
            /// Folds the per-window pressed flags into one with anyTrue.
            /// </summary>
            public override bool Invoke(IList<bool> pressed)
            {
                return Intialise.anyTrue(pressed);
            }
        }

        /// <summary>Pushes a value into a subject.</summary>
        [Serializable]
        internal sealed class PushToSubject : FSharpFunc<bool, Unit>
        {
            public BehaviorSubject<bool> subject;

            internal PushToSubject(BehaviorSubject<bool> subject)
            {
                this.subject = subject;
            }

            public override Unit Invoke(bool value)
            {
                // setSubject is applied to the subject on every call before the value is passed
                // in.
                return Intialise.setSubject(subject).Invoke(value);
            }
        }

        internal sealed partial class SaveScreenshotBytes<Key, NativeBitmapImage>
        {
            /// <summary>
            /// Puts a screenshot where the settings say: on the clipboard, into the preset folder
            /// under a free name, or into the file the user picks (the view model asks for it).
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The clipboard choice comes first; when it is set, the save mode is never read.
                if (clipboard)
                {
                    pars.pngBytesToClipboard.Invoke(pngBytes);
                }
                else if (settingsViewModel.SaveScreenShotMode.Value.IsPresetFolder)
                {
                    // The name comes from ScreenshotFileName with the current local time;
                    // Path.Combine joins it to the folder.
                    string path = Path.Combine(settingsViewModel.SaveScreenFolderPath.Value, Intialise.ScreenshotFileName<Key>(settingsViewModel, DateTime.Now, 1));
                    // File.Create replaces any file with that name and throws if the folder is
                    // missing; nothing here catches that, so it faults the async.
                    using (FileStream stream = File.Create(path))
                    {
                        new WritePngBytes(pngBytes).Invoke(stream);
                    }
                }
                else
                {
                    // A writer is sent, not the bytes, so whoever opens the chosen file also
                    // writes it; returning Zero does not wait for that write.
                    toolbarViewModel.getScreenShotSaveStream.OnNext(new WritePngBytes(pngBytes));
                }
                // Completes at once, since every write above is synchronous.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        internal sealed partial class jr
        {
            internal jr(string respStr)
            {
                this.respStr = respStr;
            }

            public override AsyncReturn Invoke(AsyncActivation<string> ctxt)
            {
                // Completes at once, handing respStr to the success continuation with no wait.
                return AsyncActivation<string>.Success(ctxt, respStr);
            }
        }

        internal sealed partial class ReturnDelayedComputation
        {
        }

        /// <summary>
        /// The debug window's licence switch. A licence only ever comes from the licence server,
        /// so the switch changes nothing.
        /// </summary>
        [Serializable]
        internal sealed class gs : FSharpFunc<bool, Unit>
        {
            /// <summary>
            /// Stateless, so one shared instance serves every caller.
            /// </summary>
            internal static readonly gs Instance = new gs();

            public override Unit Invoke(bool isTrial)
            {
                // isTrial is ignored; null is the F# unit value.
                return null;
            }
        }
    }
}

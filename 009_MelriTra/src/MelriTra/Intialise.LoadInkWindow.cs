/*
 * Creates and shows the drawing window for one screen, and supplies small helpers that wrap C#
 * lambdas as F# function values. loadInkWindow picks the starting strokes and text for screen i
 * from the live ink, saved content or the latest undo snapshot. It then wires the shared undo
 * history refs, toolbar subjects, settings observables and a capture callback into a
 * LoadInkWindowParams value and hands it to pars.loadInkWindow. Each window reads and writes only
 * its own keyed entry in that shared history. The wrappers return null, which is how F# represents
 * unit.
 */
using static Settings;
using static ViewModel;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Newtonsoft.Json;
using EpicPenCommonUtils;
using static MelriTra.InkWindow;

namespace MelriTra
{
    public static partial class Intialise
    {
        /// <summary>
        /// Returns an F# unit function that emits on the toolbar's MiniColorPallet4Clicked subject
        /// each time it is invoked, letting F# code raise the click without knowing the view model.
        /// </summary>
        internal static FSharpFunc<Unit, Unit> miniColorPallet4Click(ToolsViewModel toolbarViewModel) =>
            FSharpFunc<Unit, Unit>.FromConverter(_ => {
                toolbarViewModel.MiniColorPallet4Clicked.OnNext(null);
                return null;
            });

        /// <summary>
        /// Same wrapper as above, for the fifth mini palette slot.
        /// </summary>
        internal static FSharpFunc<Unit, Unit> miniColorPallet5Click(ToolsViewModel toolbarViewModel) =>
            FSharpFunc<Unit, Unit>.FromConverter(_ => {
                toolbarViewModel.MiniColorPallet5Clicked.OnNext(null);
                return null;
            });

        /// <summary>
        /// Same wrapper as above, for the sixth mini palette slot.
        /// </summary>
        internal static FSharpFunc<Unit, Unit> miniColorPallet6Click(ToolsViewModel toolbarViewModel) =>
            FSharpFunc<Unit, Unit>.FromConverter(_ => {
                toolbarViewModel.MiniColorPallet6Clicked.OnNext(null);
                return null;
            });

        /// <summary>
        /// Adapts the window's close function to a unit function; the incoming argument is ignored
        /// and null is passed as unit.
        /// </summary>
        internal static FSharpFunc<Unit, Unit> inkWindowClose(InkWindowInfo w) =>
            FSharpFunc<Unit, Unit>.FromConverter(_ => w.close.Invoke(null));

        /// <summary>
        /// True when at least one element is true; an empty list gives false because Exists finds
        /// no match, and [false, true] gives true.
        /// </summary>
        internal static bool anyTrue(IList<bool> o) =>
            SeqModule.Exists(FSharpFunc<bool, bool>.FromConverter(x => x), SeqModule.Cast<bool>(o));

        /// <summary>
        /// Exposes the window's drag-state stream so callers can combine it without touching
        /// InkWindowInfo directly.
        /// </summary>
        internal static IObservable<bool> inkWindowIsDragging(InkWindowInfo a) => a.isDragging;

        /// <summary>
        /// Returns a function that pushes each bool into the subject; as a BehaviorSubject it also
        /// replays the latest value to later subscribers.
        /// </summary>
        internal static FSharpFunc<bool, Unit> setSubject(BehaviorSubject<bool> subject) =>
            FSharpFunc<bool, Unit>.FromConverter(value => {
                subject.OnNext(value);
                return null;
            });

        /// <summary>
        /// Builds the window for the screen at index i, shows it, and returns its handle to the
        /// caller.
        /// </summary>
        internal static InkWindowInfo loadInkWindow<Key, NativeBitmapImage>
        (
            IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            List<string> globalTraceStack,
            PreviewFeatures previewFeatures,
            ToolsViewModel toolbarViewModel,
            EPSettings<Key> initalSettings,
            FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>>, Unit> log,
            SettingsViewModel<Key> settingsViewModel,
            EpicPenUIViewModel epicPenUIViewModel,
            BehaviorSubject<InkCanvas.Stroke[]> inkStrokes,
            IEnumerable<TextItem> initialTextItems,
            System.Reactive.Subjects.Subject<FSharpMap<int, Tuple<InkCanvas.Stroke[], TextItem[]>>> newUndoStateObv,
            FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], TextItem[]>>>> strokeHistory,
            FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], TextItem[]>>>> strokeHistoryPlusHead,
            FSharpFunc<int, FSharpFunc<FSharpMap<int, Tuple<InkCanvas.Stroke[], TextItem[]>>, Tuple<InkCanvas.Stroke[], TextItem[]>>> getUndoStateFromMap,
            BehaviorSubject<bool> whiteScreen,
            BehaviorSubject<bool> isShiftKeyDown,
            bool firstTimeLoad,
            int i,
            ScreenInfo screenInfo
        ) {
            // These four settings are passed unchanged into the window parameters below.
            var showTooltipForCurrentTool = settingsViewModel.showTooltipForCurrentTool;
            var mouseWheelAdjustPenSize = settingsViewModel.mouseWheelAdjustPenSize;
            var EachToolHasOwnSize = settingsViewModel.EachToolHasOwnSize;
            var ScreenshotOfRegion = settingsViewModel.ScreenshotOfRegion;

            // Records the screen index and the JSON form of its ScreenInfo in the trace stack, for
            // diagnosing layout issues.
            AddToTraceStack(globalTraceStack, $"getScreenLayoutInfo() -> {i}, {JsonConvert.SerializeObject(screenInfo)}");

            // When the history list is empty (its TailOrNull is null) an empty map is used, so
            // windowEntryInSnapshot below always receives a map; otherwise the newest snapshot at
            // the head is taken.
            var strokesAndTextItems = strokeHistoryPlusHead.contents.TailOrNull == null
                ? MapModule.OfList(FSharpList<Tuple<int, Tuple<InkCanvas.Stroke[], TextItem[]>>>.Empty)
                : strokeHistoryPlusHead.contents.HeadOrDefault;

            //load preivous inks at boot if setting is enabled at correctwindow
            var tuple = screenInfo.primary
                ? (firstTimeLoad
                    ? new Tuple<InkCanvas.Stroke[], TextItem[]>(inkStrokes.Value, initialTextItems.ToArray())
                    : windowEntryInSnapshot(i + 1, strokesAndTextItems))
                : (firstTimeLoad
                    ? (initalSettings.rememberContentWhenClosed
                        ? readSavedWindowContent(pars, globalTraceStack, i, null)
                        : new Tuple<InkCanvas.Stroke[], TextItem[]>(new InkCanvas.Stroke[0], new TextItem[0]))
                    : windowEntryInSnapshot(i + 1, strokesAndTextItems));

            // Item1 holds the strokes and Item2 the text items; for example, a non-primary screen
            // with i = 0 on a later load gets both from windowEntryInSnapshot(1, map).
            var textItems = tuple.Item2;
            var strokes = tuple.Item1;

            // Window keys into the undo map are i + 1, not i, so the same offset must be used for
            // getUndoStateFromMap, MakeUndoStateHandler and windowEntryInSnapshot or a window would read
            // another window's history.
            InkWindowInfo win = pars.loadInkWindow.Invoke(
                new LoadInkWindowParams<Key, NativeBitmapImage>(
                    screenInfo,
                    toolbarViewModel,
                    showTooltipForCurrentTool,
                    mouseWheelAdjustPenSize,
                    EachToolHasOwnSize,
                    ScreenshotOfRegion,
                    strokes,
                    textItems,
                    ObservableModule.map(getUndoStateFromMap.Invoke(i + 1), newUndoStateObv),
                    false,
                    MakeUndoStateHandler(strokeHistory, strokeHistoryPlusHead, i + 1),
                    FSharpFunc<Unit, Unit>.FromConverter(x => {
                        // Pen-size shortcuts inside the window are forwarded to the same toolbar
                        // subjects the toolbar buttons use.
                        toolbarViewModel.PenSizeDecreaseClick.OnNext(x);
                        return null;
                    }),
                    FSharpFunc<Unit, Unit>.FromConverter(x => {
                        toolbarViewModel.PenSizeIncreasedClick.OnNext(x);
                        return null;
                    }),
                    whiteScreen,
                    FSharpFunc<Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool>, Unit>.FromConverter(tupledArg => {
                        // Item1 is an optional region paired with its screen, and Item2 is a flag;
                        // both go unchanged to CaptureScreen together with the view models.
                        CaptureScreen(pars, tupledArg.Item1, tupledArg.Item2, settingsViewModel, toolbarViewModel);
                        return null;
                    }),
                    isShiftKeyDown,
                    i,
                    screenInfo.primary,
                    pars.debugMode,
                    pars.createWPFInkCanvas,
                    pars.createNativeCutout,
                    pars.initialWindowToNativeWindow,
                    pars.imageFormatConverter,
                    pars.colorTintImage,
                    new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 51, 196, 237)),
                    epicPenUIViewModel.MakeInkWindowsTopMost,
                    pars.OSType,
                    ObservableModule.map(FSharpFunc<bool, bool>.FromConverter(x => x), settingsViewModel.ShowMonitorIdentities),
                    ObservableModule.map(FSharpFunc<Tuple<int, bool>, FSharpOption<int>>.FromConverter(tupledArg => {
                        // Fed by combineLatest of the single-screen index and flag, so it re-emits
                        // whenever either setting changes.
                        int numberOfTheWindowOfTheNominatedScreen = tupledArg.Item1;
                        bool WhiteboardShowsOnSingleScreen = tupledArg.Item2;

                        // Example: (2, true) yields Some 2, while (2, false) yields null, which is
                        // F#'s None, so no screen is nominated.
                        if (WhiteboardShowsOnSingleScreen)
                            return FSharpOption<int>.Some(numberOfTheWindowOfTheNominatedScreen);

                        return null;
                    }), ObservableModule.combineLatest<int, bool>(settingsViewModel.WhiteboardSingleScreenIndex, settingsViewModel.WhiteboardShowsOnSingleScreen)),
                    pars.createInkWindowHook,
                    pars.appVersion,
                    ObservableModule.map(FSharpFunc<Tuple<double, double, string>, FSharpOption<Tuple<double, double>>>.FromConverter(tupledArg => {
                        // Keeps only mouse positions reported for this screen's name: ("x", "y",
                        // own name) gives Some(x, y), and any other name gives None.
                        if (string.Equals(tupledArg.Item3, screenInfo.freindlyName))
                        {
                            return FSharpOption<Tuple<double, double>>.Some(new Tuple<double, double>(tupledArg.Item1, tupledArg.Item2));
                        }
                        return null;
                    }), pars.globalMouseLocation),
                    pars.globalMouseDownState,
                    previewFeatures,
                    log
                )
            );

            // The window is shown only after every parameter has been wired, then returned so the
            // caller can keep the handle.
            win.show.Invoke(null);

            return win;
        }
    }
}

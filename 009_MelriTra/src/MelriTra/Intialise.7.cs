/*
 * Sets up a drawing session in two stages by wiring F# and Rx values between the settings view
 * model, the toolbar view model and the values carried in pars. IntialiseEpicPenSessionUI copies
 * stored hotkeys into the settings subjects. It also keeps a two-slot record of the current and
 * previous color and publishes the monitor count. IntialiseEpicPenSession defines stroke-size
 * stepping and fixes the toolbar visibility functions. It also keeps two mutable references to
 * lists of per-index stroke and text snapshots, which undo events and new drawing read and extend
 * through shared helpers.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Reflection;
using System.Reactive.Subjects;
using MessagePort = CrossPlatformUI.MessagePort;
using EpicPen.CrossPlatform;
using System.Reactive.Linq;
using MelriTra;
using static MelriTra.Utils;
using static MelriTra.LayoutSceletons;
using System.Reactive.Disposables;
using ViewModel;

using System.Windows.Input;
using static CrossPlatformUI.CrossPlatformLibrary;

namespace MelriTra
{
    public static partial class Intialise {

        /// <summary>
        /// Pushes each hotkey held in pars.wf into the matching settingsViewModel subject, so
        /// subscribers receive the stored bindings before any user change.
        /// </summary>
        public static void IntialiseEpicPenSessionUI<Key,NativeBitmapImage>(
            SettingsViewModel<Key> settingsViewModel, 
            ToolsViewModel toolbarViewModel,
            IntialiseEpicPenParams<Key, NativeBitmapImage> pars
        ) {
            settingsViewModel.InkVisibleHotkey.OnNext(pars.wf.InkVisibleHotkey);
            settingsViewModel.CursorHotkey.OnNext(pars.wf.CursorHotkey);
            settingsViewModel.ToggleFadingInkHotkey.OnNext(pars.wf.ToggleFadingInkHotkey);
            settingsViewModel.PencilHotkey.OnNext(pars.wf.PencilHotkey);
            settingsViewModel.TextHotKey.OnNext(pars.wf.TextHotKey);
            settingsViewModel.LineHotKey.OnNext(pars.wf.LineHotKey);
            settingsViewModel.EllipseHotKey.OnNext(pars.wf.EllipseHotKey);
            settingsViewModel.RectangleHotKey.OnNext(pars.wf.RectangleHotKey);
            settingsViewModel.ArrowHotKey.OnNext(pars.wf.ArrowHotKey);
            settingsViewModel.WhiteboardHotKey.OnNext(pars.wf.WhiteboardHotKey);
            settingsViewModel.BlackboardHotKey.OnNext(pars.wf.BlackboardHotKey);
            settingsViewModel.LastColorHotkey.OnNext(pars.wf.LastColorHotkey); 
            settingsViewModel.HighlighterHotkey.OnNext(pars.wf.HighlighterHotkey);
            settingsViewModel.EraserHotkey.OnNext(pars.wf.EraserHotkey);
            settingsViewModel.UndoHotkey.OnNext(pars.wf.UndoHotkey);
            settingsViewModel.ClearScreenHotkey.OnNext(pars.wf.ClearScreenHotkey);
            settingsViewModel.TakeScreenshotHotkey.OnNext(pars.wf.TakeScreenshotHotkey);
            settingsViewModel.StrokeSizeUpHotkey.OnNext(pars.wf.StrokeSizeUpHotkey);
            settingsViewModel.StrokeSizeDownHotkey.OnNext(pars.wf.StrokeSizeDownHotkey);
            settingsViewModel.ToggleToolbarVisibleHotKey.OnNext(pars.wf.ToggleToolbarVisibleHotKey);
            settingsViewModel.MiniColorPallet1HotKey.OnNext(pars.wf.MiniColorPallet1HotKey);
            settingsViewModel.MiniColorPallet2HotKey.OnNext(pars.wf.MiniColorPallet2HotKey);
            settingsViewModel.MiniColorPallet3HotKey.OnNext(pars.wf.MiniColorPallet3HotKey);
            settingsViewModel.MiniColorPallet4HotKey.OnNext(pars.wf.MiniColorPallet4HotKey);
            settingsViewModel.MiniColorPallet5HotKey.OnNext(pars.wf.MiniColorPallet5HotKey);
            settingsViewModel.MiniColorPallet6HotKey.OnNext(pars.wf.MiniColorPallet6HotKey);

            // Each selector reads the current value of one mini palette color, converts it with
            // CPColorToVMColor and pushes it as the toolbar's current color; the Unit argument is
            // ignored.
            void selectMiniColorPallet1(Unit _) {
                toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(toolbarViewModel.MiniColorPallet1Color.Value));
            }

            void selectMiniColorPallet2(Unit _) {
                toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(toolbarViewModel.MiniColorPallet2Color.Value));
            }

            void selectMiniColorPallet3(Unit _) {
                toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(toolbarViewModel.MiniColorPallet3Color.Value));
            }

            void selectMiniColorPallet4(Unit _) {
                toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(toolbarViewModel.MiniColorPallet4Color.Value));
            }

            void selectMiniColorPallet5(Unit _) {
                toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(toolbarViewModel.MiniColorPallet5Color.Value));
            }

            void selectMiniColorPallet6(Unit _) {
                toolbarViewModel.CurrentColor.OnNext(ViewModel.Utils.CPColorToVMColor(toolbarViewModel.MiniColorPallet6Color.Value));
            }


            {
                // holder keeps the previously used color and curCol the color in use, both seeded
                // from pars.wf before the subscription below starts updating them.
                var holder = new FSharpRef<Color>(pars.wf.getLastUsedColor());
                var curCol = new FSharpRef<Color>(pars.wf.getCurrentColor());

                // Shifts the two slots on every new current color; for example, with holder red
                // and curCol blue, receiving green leaves holder blue and curCol green.
                void setLastUsedColor(Color lUC) {
                    holder.Value = curCol.Value;
                    curCol.Value = lUC;
                }              

                // Publishing holder back into CurrentColor re-enters setLastUsedColor, so with
                // holder red and curCol blue the slots become holder blue and curCol red, and
                // repeated calls swap between the two colors.
                void returnToggle(Unit _) {
                    toolbarViewModel.CurrentColor.OnNext(holder.Value);
                }

                // This subscription is what keeps holder and curCol current; without it
                // returnToggle would always publish the color read at setup.
                toolbarViewModel.CurrentColor.Subscribe(setLastUsedColor);
            }

            // Publishes the length of the array returned by pars.wi invoked with null.
            settingsViewModel.NumberOfMonitors.OnNext(pars.wi.Invoke(null).Length);
        }

        /// <summary>
        /// Builds the session's local helpers and undo history; the history references are captured
        /// by the local functions, so they live as long as those closures.
        /// </summary>
        public static void IntialiseEpicPenSession<Key,NativeBitmapImage>(          
            SettingsViewModel<Key> settingsViewModel,
            ToolsViewModel toolbarViewModel,
            IntialiseEpicPenParams<Key,NativeBitmapImage> pars

            ) {

            // Chooses which size subject to step: when EachToolHasOwnSize is set, the brush mode's
            // union tag picks it (3 highlighter, 5 text, 6 line, 7 ellipse, 8 rectangle, 9 arrow,
            // any other tag the pen), and otherwise the pen size is always used.
            void setStrokeSize(bool increment) {
                BehaviorSubject<PenSize> size = settingsViewModel.EachToolHasOwnSize.Value
                    ? toolbarViewModel.BrushMode.Value.Tag switch {
                        3 => toolbarViewModel.HighlighterSize,
                        5 => toolbarViewModel.TextSize,
                        6 => toolbarViewModel.LineSize,
                        7 => toolbarViewModel.EllipseSize,
                        8 => toolbarViewModel.RectangleSize,
                        9 => toolbarViewModel.ArrowSize,
                        _ => toolbarViewModel.PenSize
                    }
                    : toolbarViewModel.PenSize;
                var currentSize = size.Value;
                // ListModule.FindIndex raises KeyNotFoundException when the current size is not in
                // penSizesList, so the stepping relies on sizes being taken from that list.
                var currentSizeIndex = ListModule.FindIndex(FuncConvert.FromFunc<PenSize, bool>(x => currentSize.Equals(x, LanguagePrimitives.GenericEqualityComparer)), penSizesList);
                // The new index is clamped to 0 through Length minus 1; with five sizes,
                // incrementing from index 4 stays at 4 and decrementing from 0 stays at 0.
                size.OnNext(ListModule.Item(Math.Max(0, Math.Min(penSizesList.Length - 1, currentSizeIndex + (increment ? 1 : -1))), penSizesList));
            }

            // Both toolbar visibility functions ignore their argument and return fixed values,
            // true for visible and false for invisible.
            pars.toolbarVisible = FuncConvert.FromFunc<Unit, bool>(_ => true);
            pars.toolbarInvisible = FuncConvert.FromFunc<Unit, bool>(_ => false);


            //Undo
            // history of undostates

            FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>>
                strokeHistory = new FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>>(
                    FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>.Empty);

            // Holds a second history list beside strokeHistory; putUndoState reads its head as the
            // latest snapshot, and both lists are always passed together to the history helpers.
            FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>> strokeHistoryPlusHead = new FSharpRef<FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>>(FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>.Empty);

            // Ignores both arguments and returns an empty stroke array paired with an empty text
            // array, matching the shape of a map entry's key and value.
            Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> clearStrokes(int index, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]> _) {
                return new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(new InkCanvas.Stroke[] { }, new InkWindow.TextItem[] { });
            }

            // On an undo event, publishes the latest snapshot map to pars.wf.newUndoState and then
            // calls resetStrokeHistory with both history references.
            void tryPopUndoState(Unit _) {

                FSharpList<FSharpMap<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>> curState = strokeHistory.Value;
                // An empty F# list has a null tail, so this returns early when there is no history
                // and HeadOrDefault is never read on an empty list.
                if (curState.TailOrNull is null) return;

                var mostRecentStroke = curState.HeadOrDefault;

                if (strokeHistory.Value.Length > 0) {
                    pars.wf.newUndoState.OnNext(mostRecentStroke);

                    resetStrokeHistory(strokeHistory, strokeHistoryPlusHead, null);
                }                
            }
            
            // The returned subscription is kept so the undo handler can be detached by disposing
            // it.
            IDisposable undoEvent = pars.undoEvent.@event.Subscribe(tryPopUndoState) ;
           
            // relevant for setting the last undostate when something is drawn
            void putUndoState(int index, InkWindow.UndoState undoState) {
                // Uses an empty map when the second history list is empty, so the first drawing
                // after a reset starts from no strokes and no text.
                var mostRecentStroke = strokeHistoryPlusHead.Value.TailOrNull == null
                    ? MapModule.Empty<int, Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>()
                    : strokeHistoryPlusHead.Value.HeadOrDefault;
                // Missing indexes fall back to empty arrays, so a first change at a new index
                // keeps nothing from earlier snapshots.
                InkCanvas.Stroke[] oldStroke = mostRecentStroke.ContainsKey(index)
                    ?mostRecentStroke[index].Item1
                    :new InkCanvas.Stroke[] { };
                InkWindow.TextItem[] oldText = mostRecentStroke.ContainsKey(index)
                    ? mostRecentStroke[index].Item2
                    : new InkWindow.TextItem[] { };

                // Text changes keep the old strokes, Stroke changes keep the old text, and
                // Composit replaces both; for example, Text [t2] at index 0 on {0: ([s1],[t1])}
                // yields ([s1],[t2]).
                var newStroke =
                    undoState is InkWindow.UndoState.Text ? oldStroke
                    : undoState is InkWindow.UndoState.Composit composit ? composit.Item1
                    : ((InkWindow.UndoState.Stroke)undoState).Item;
                var newText =
                    undoState is InkWindow.UndoState.Text text ? text.Item
                    : undoState is InkWindow.UndoState.Composit composit2 ? composit2.Item2
                    : oldText;

                // F# Map.Add returns a new map with the entry for index replaced, so earlier
                // snapshots in the lists stay unchanged when the new one is added.
                addStrokeHistory(strokeHistory, strokeHistoryPlusHead, mostRecentStroke.Add(index, new Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>(newStroke, newText)));
            }
        }
    }
}

using System;
using System.IO;
using MelriTra;
using MelriTraCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

namespace MelriTra {
    using Stroke = InkCanvas.Stroke;
    using TextItem = InkWindow.TextItem;
    using UndoState = InkWindow.UndoState;

    public static partial class Intialise
    {
        /// <summary>
        /// ClearAll is run when the state is reset.
        /// This keeps only the current state and clears the undo stack.
        /// </summary>
        internal static Func<Unit, Unit> ClearAll(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory,
                                                  FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead) => _ =>
        {
            //If the stack is empty leave it empty. Otherwise keep only the current state.
            strokeHistoryPlusHead.Value = strokeHistoryPlusHead.Value.TailOrNull is null ? FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty : 
                                                                                            FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Cons(strokeHistoryPlusHead.Value.HeadOrDefault, FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty);
            //Clears the undo stack
            strokeHistory.Value = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty;
            // Returning null stands for the F# unit value.
            return null;
        };

        /// <summary>
        /// AddMapToUndoStack places a new state on top of the history, keeps at most 30 states,
        /// and sets the undo stack to the states before the new one.
        /// </summary>
        internal static Func<FSharpMap<int, Tuple<Stroke[], TextItem[]>>, Unit> AddMapToUndoStack(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory,
                                                                                                  FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead) => map =>
        {
            strokeHistoryPlusHead.Value = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Cons(map, strokeHistoryPlusHead.Value);
            // Length walks the whole list, but the cap keeps it to at most 31 items here.
            if (strokeHistoryPlusHead.Value.Length > 30)
            {
                // Take(30) keeps the newest 30, because new states are added at the head, so the
                // oldest state is the one dropped when a 31st is added.
                strokeHistoryPlusHead.Value = SeqModule.ToList(SeqModule.Take(30, strokeHistoryPlusHead.Value));
            }
            // The undo stack is the history without its head, so it always holds one state fewer
            // than strokeHistoryPlusHead; with a single state the tail is empty and so is the undo
            // stack.
            strokeHistory.Value = strokeHistoryPlusHead.Value.TailOrNull is null ? FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty :
                                                                                    strokeHistoryPlusHead.Value.TailOrNull;
            return null;
        };

        /// <summary>
        /// ClearStrokes empties every index of the current state and adds the result to the undo stack,
        /// so that the clearing can be undone.
        /// </summary>
        internal static Func<Unit, Unit> ClearStrokes(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead,
                                                      Func<FSharpMap<int, Tuple<Stroke[], TextItem[]>>, Unit> addMapToUndoStack) => _ =>
        {
            //Takes the current state.
            var state = strokeHistoryPlusHead.Value.TailOrNull is null ? MapModule.OfList(FSharpList<Tuple<int, Tuple<Stroke[], TextItem[]>>>.Empty) : strokeHistoryPlusHead.Value.HeadOrDefault;
            // The cleared state keeps every existing index with empty strokes and texts, so the
            // set of indices is the same and only their contents are removed.
            var strokesMap = MapModule.Map(FuncConvert.FromFunc((int index, Tuple<Stroke[], TextItem[]> _) => new Tuple<Stroke[], TextItem[]>(Array.Empty<Stroke>(), Array.Empty<TextItem>())), state);
            //Adds the cleared state to the undo stack.
            return addMapToUndoStack(strokesMap);
        };

        /// <summary>
        /// AddUndoAddition makes add strokes to index of the map undoable. In do stack this forms another map as it is different to the current state.
        /// </summary>
        internal static Func<int, UndoState, Unit> AddUndoAddition(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead,
                                                                   Func<FSharpMap<int, Tuple<Stroke[], TextItem[]>>, Unit> addMapToUndoStack) => (index, undoState) =>
        {
            //Takes the current state.
            var state = strokeHistoryPlusHead.Value.TailOrNull is null ? MapModule.OfList(FSharpList<Tuple<int, Tuple<Stroke[], TextItem[]>>>.Empty) : strokeHistoryPlusHead.Value.HeadOrDefault;
            //Creates the new index.
            Stroke[] strokes;
            Stroke[] iExistingStrokes() { if (state.ContainsKey(index)) return state[index].Item1; else return Array.Empty<Stroke>(); };
            {
                // A Stroke undo state changes only the strokes; the texts are taken from the
                // current state below.
                if (undoState is UndoState.Stroke)
                {
                    var data = (UndoState.Stroke)undoState;
                    strokes = data.Item;
                }
                else 
                {
                    // A Composit undo state sets both strokes and texts; any other case keeps the
                    // strokes already stored at index, or empty ones if the index is missing.
                    if (undoState is UndoState.Composit)
                    {
                        var data = (UndoState.Composit)undoState;
                        strokes = data.Item1;
                    }
                    else strokes = iExistingStrokes();
                };
            };
            TextItem[] texts;
            TextItem[] iExistingTexts() { if (state.ContainsKey(index)) return state[index].Item2; else return Array.Empty<TextItem>(); };
            {
                // A Text undo state changes only the texts, with the strokes chosen above.
                if (undoState is UndoState.Text)
                {
                    var data = (UndoState.Text)undoState;
                    texts = data.Item;
                }
                else
                {
                    if (undoState is UndoState.Composit)
                    {
                        var data = (UndoState.Composit)undoState;
                        texts = data.Item2;
                    }
                    else texts = iExistingTexts();
                };
            };
            var newUndoInformation = new Tuple<Stroke[], TextItem[]>(strokes, texts);
            // Add replaces any entry already at index and leaves the other indices as they are in
            // the current state.
            var strokesMap = MapModule.Add(index, newUndoInformation, state);
            //Adds the new state to the undo stack.
            return addMapToUndoStack(strokesMap);
        };
        
        /// <summary>
        /// GetStrokes gets the strokes and texts stored at an index of the map, or empty ones if the index is missing.
        /// </summary>
        internal static Func<int, FSharpMap<int, Tuple<Stroke[], TextItem[]>>, Tuple<Stroke[], TextItem[]>> GetStrokes => (index, map) =>
        {
            // ContainsKey is checked first because indexing an FSharpMap with a missing key
            // throws.
            if (map.ContainsKey(index))
            {
                return map[index];
            }
            return new Tuple<Stroke[], TextItem[]>(Array.Empty<Stroke>(), Array.Empty<TextItem>());
        };

        /// <summary>
        /// saveAsPng - Writes the given png bytes to the designated location.
        /// </summary>
        private static Func<string, Func<byte[], Unit>> SaveAsPngFrom => (path) => (pngBytes) => ApplyFile<byte[]>(stream => stream.Write(pngBytes, 0, pngBytes.Length), path);
        /// <summary>
        /// Generates the file name of the file. Then checks for duplicates names, and adds a new index to the end for the new file name.
        /// </summary>
        public static Func<int, string> NewFileName<Key>(ViewModel.SettingsViewModel<Key> settingsViewModel, DateTime now) => count =>
        {
            // Slashes in the date and colons in the time are replaced because both characters are
            // path separators or not allowed in Windows file names. The date and time formats
            // follow the current culture.
            var name = string
                .Format("Screen Shot {0} at {1}{2}.png",
                        now.ToString("d").Replace("/","-"),
                        now.ToString("t").Replace(":", "."),
                        count == 1 ? "" : $" - {count}");
            // If the name is taken the count goes up by one and the check repeats, so the result
            // is the first free name starting from count; a count of 1 adds no suffix, so the
            // first capture gets the plain name.
            if (File.Exists(Path.Combine(settingsViewModel.SaveScreenFolderPath.Value, name)))
                return NewFileName(settingsViewModel, now)(count+1);
            else
                return name;
        };
    }
}

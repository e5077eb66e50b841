/*
 * Wires the toolbar and settings view models of an inking tool into reactive subscriptions:
 * pen-size stepping, six palette shortcuts that set the current colour, a once-a-second monitor
 * count, and undo history for stroke snapshots. Stroke history lives in two FSharpRef cells that
 * the undo, erase and redo lambdas capture and change in place. Every undo or erase pushes a
 * snapshot through one Subject, whose single subscriber saves it via SaveSnapshots. Subscriptions
 * are never disposed, so each call adds another full set of handlers.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Microsoft.FSharp.Control;
using Newtonsoft.Json;


using READ = EpicPen.READ;

#nullable enable

#pragma warning disable IDE1006
namespace MelriTra {
  public static partial class Intialise {
    public static void IntialiseEpicPen<Key, NativeBitmapImage>(
      IntialiseEpicPenParams<Key, NativeBitmapImage> pars
    ) {
      ViewModel.ToolsViewModel toolbarViewModel =
        pars.vmProvider.ToolbarViewModel;
      ViewModel.SettingsViewModel<Key> settingsViewModel =
        pars.vmProvider.SettingsViewModel;

      // The size list is built once from PenSizeMax, so a later change to PenSizeMax does not
      // resize it.
      ViewModel.PenSize[] penSizes = ViewModel.Utils.CreatePenSizeList(toolbarViewModel.PenSizeMax);
      FSharpList<ViewModel.PenSize> penSizesList = ListModule.OfSeq(penSizes);

      // The event value chooses the direction: true moves one size up and false moves one size
      // down.
      toolbarViewModel.IncreasePenSzieEvent.Subscribe(increment => {
        // When every tool keeps its own size, the size subject for the current brush mode is
        // stepped; otherwise the shared PenSize is.
        var vmSize =
          ((settingsViewModel.EachToolHasOwnSize.Value) ?
             (       ViewModel.Utils.BrushModeToVMSize(
                       toolbarViewModel.BrushMode.Value,
                       toolbarViewModel) )
           : toolbarViewModel.PenSize);
        // ListModule.FindIndex throws if the current size is not in the list, so the current size
        // must be one of the built sizes.
        int currentIndex =
          ListModule.FindIndex(
            FuncConvert.FromFunc<ViewModel.PenSize, bool>(
              size => { return size.Equals(vmSize.Value); }),
            penSizesList);
        // The new index is clamped to the list bounds: with five sizes, index 4 plus one gives
        // Min(4, 5) = 4, and index 0 minus one gives Max(0, -1) = 0.
        int newIndex =
          Math.Max(0, Math.Min(penSizesList.Length - 1,
                               currentIndex + ((increment) ? (+1) : (-1))));
        ViewModel.PenSize newSize = ListModule.Item(newIndex, penSizesList);
        vmSize.OnNext(newSize);
      });

      // Each palette event reads its slot's colour when the event fires, not when the subscription
      // is made, then converts it to the view-model colour type.
      toolbarViewModel.MiniColorPallet1Event.Select(
                     unitVar0 => ViewModel.Utils.CPColorToVMColor(
                                   toolbarViewModel.MiniColorPallet1Color.Value))
        .Subscribe((arg0) => {
        toolbarViewModel.CurrentColor.OnNext(arg0);
      });

      toolbarViewModel.MiniColorPallet2Event.Select(
                     unitVar0 => ViewModel.Utils.CPColorToVMColor(
                                   toolbarViewModel.MiniColorPallet2Color.Value))
        .Subscribe((arg0) => {
        toolbarViewModel.CurrentColor.OnNext(arg0);
      });

      toolbarViewModel.MiniColorPallet3Event.Select(
                     unitVar0 => ViewModel.Utils.CPColorToVMColor(
                                   toolbarViewModel.MiniColorPallet3Color.Value))
        .Subscribe((arg0) => {
        toolbarViewModel.CurrentColor.OnNext(arg0);
      });

      toolbarViewModel.MiniColorPallet4Event.Select(
                     unitVar0 => ViewModel.Utils.CPColorToVMColor(
                                   toolbarViewModel.MiniColorPallet4Color.Value))
        .Subscribe((arg0) => {
        toolbarViewModel.CurrentColor.OnNext(arg0);
      });
      toolbarViewModel.MiniColorPallet5Event.Select(
                     unitVar0 => ViewModel.Utils.CPColorToVMColor(
                                   toolbarViewModel.MiniColorPallet5Color.Value))
        .Subscribe((arg0) => {
        toolbarViewModel.CurrentColor.OnNext(arg0);
      });
      toolbarViewModel.MiniColorPallet6Event.Select(
                     unitVar0 => ViewModel.Utils.CPColorToVMColor(
                                   toolbarViewModel.MiniColorPallet6Color.Value))
        .Subscribe((arg0) => {
        toolbarViewModel.CurrentColor.OnNext(arg0);
      });

      // Registers a JSON deserializer that READ uses to turn a string into a stroke array.
      READ.Deserialiser(
        FuncConvert.FromFunc<string, InkCanvas.Stroke[]>(
          tuple => JsonConvert.DeserializeObject<InkCanvas.Stroke[]>(tuple))
      );

      var eventStream = new Subject<Unit>();

      // Timer fires once after a second and Repeat resubscribes it, so the count is refreshed
      // about once a second.
      Observable
      .Timer(TimeSpan.FromSeconds(1.0))
      .Repeat()
      .Subscribe(i => {
        // Only the Length of the returned array is used, as the monitor count.
        settingsViewModel.NumberOfMonitors.OnNext(pars.wl.Invoke(null!).Length);
      });

      FSharpRef<FSharpList<FSharpMap<int, System.Tuple<InkCanvas.Stroke[]
        , InkWindow.TextItem[]>>>> strokeHistory = null!;
      // The saved history is reversed so its last item becomes the head of the F# list, the state
      // that undo reads first.
      strokeHistory = new FSharpRef<FSharpList<FSharpMap<int,
        System.Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>>(
          ListModule.OfSeq(
            settingsViewModel.StrokeHistory.AsEnumerable().Reverse()));
      FSharpRef<FSharpList<FSharpMap<int, System.Tuple<InkCanvas.Stroke[]
        , InkWindow.TextItem[]>>>> strokeHistoryPlusHead = null!;
      // The redo list has its own FSharpRef cell, separate from the history cell.
      strokeHistoryPlusHead = new FSharpRef<FSharpList<FSharpMap<int,
        System.Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>>(
          ListModule.Empty<FSharpMap<int,
            System.Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>());

      // Every snapshot pushed here is saved through SaveSnapshots by the one subscriber below.
      Subject<FSharpMap<int, System.Tuple<InkCanvas.Stroke[]
        , InkWindow.TextItem[]>>> newUndoStateObv
        = new Subject<FSharpMap<int, System.Tuple<InkCanvas.Stroke[]
          , InkWindow.TextItem[]>>>();
      newUndoStateObv
      .Subscribe(map => {
        settingsViewModel.SaveSnapshots(map);
      });

      // Publishes the loaded history back once, before any undo or erase can change it.
      settingsViewModel.StrokeHistory.OnNext(strokeHistory.contents);

      FSharpFunc<Unit, Unit> undo = FuncConvert.FromAction<Unit>(_arg3 => {
        FSharpFunc<Unit, Unit> popStrokeHistory = FuncConvert.FromAction<Unit>(unitVar0 => {
          // Before popping, the redo cell takes the whole current history list, not just the
          // popped head.
          strokeHistoryPlusHead.contents = strokeHistory.contents;
          strokeHistory.contents =
            (strokeHistory.contents.IsEmpty) ?
              FSharpList<FSharpMap<int, System.Tuple<InkCanvas.Stroke[]
                , InkWindow.TextItem[]>>>.Empty
            : strokeHistory.contents.Tail;
        });
        // With an empty history undo does nothing, so no empty snapshot is saved and the redo cell
        // is left unchanged.
        if (!strokeHistory.contents.IsEmpty) {
          newUndoStateObv.OnNext(strokeHistory.contents.Head);
          popStrokeHistory.Invoke(null!);
        }
      });
      toolbarViewModel.UndoClicked.Subscribe(unitVar0 => {
        undo.Invoke(unitVar0);
      });

      // Erasing replaces the history with an empty list but leaves the redo cell as it was.
      settingsViewModel.EraseCanvasSubject.Subscribe(unitVar0 => {
        FuncConvert.FromAction<Unit>(_arg4 => {
          strokeHistory.contents = ListModule.Empty<FSharpMap<int,
            System.Tuple<InkCanvas.Stroke[], InkWindow.TextItem[]>>>();
        })
        .Invoke(unitVar0);
        settingsViewModel.StrokeHistory.OnNext(strokeHistory.contents);
        newUndoStateObv.OnNext(strokeHistory.contents.HeadOrDefault);
      });

      // The redo lambda moves the head of the redo cell onto the front of the history, or signals
      // NoMoreRedoSubject when the redo cell is empty.
      FuncConvert.FromAction<Unit>(unitVar0 => {
        if (strokeHistoryPlusHead.contents.IsEmpty) {
          settingsViewModel.NoMoreRedoSubject.OnNext(unitVar0);
        } else {
          // Cons puts the restored state in front, so the next undo saves that same state first.
          strokeHistory.contents
            = FSharpList<FSharpMap<int, System.Tuple<InkCanvas.Stroke[]
                , InkWindow.TextItem[]>>>.Cons(strokeHistoryPlusHead.contents.Head,
                                 strokeHistory.contents);
          strokeHistoryPlusHead.contents = strokeHistoryPlusHead.contents.Tail;
          settingsViewModel.StrokeHistory.OnNext(strokeHistory.contents);
        }
      });
    }

  }
}
#pragma warning restore IDE1006

/*
 * Wires up an ink overlay window through small F# function objects, each keeping the values it
 * needs in public fields and doing its work in Invoke. Disposal runs through one shared ref cell:
 * AddToDispList conses subscriptions onto it and DisposeWindow later disposes whatever it holds,
 * so every registering object must be built from the same FSharpRef. The view model's whiteboard,
 * brush and ink-visible subjects are combined into a click-through flag that passes through
 * distinctUntilChanged before it reaches the window. Stroke undo recording is guarded by a shared
 * undoInProgress ref, which RestoreUndoState and ClearSurface set true around setCurrentStrokes so
 * that OnStrokesChanged skips the changes they cause. TrackBrushMode keeps a one-step brush-mode
 * history that OnCaptureRelease and RestoreBrushMode read back.
 */
namespace InkWindow {
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static partial class Initialise {
    /// <summary>
    /// Stateless disposer for an F# list of IDisposable. DisposeWindow uses its one shared
    /// Instance.
    /// </summary>
    [System.Serializable]
    internal sealed class DisposeList : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal DisposeList() {
      }

      /// <summary>
      /// Disposal walks the list from its head. Because AddToDispList conses onto the front,
      /// subscriptions are disposed most recent first.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Collections.FSharpList<System.IDisposable> list) {
        Microsoft.FSharp.Collections.FSharpList<System.IDisposable> current;
        Microsoft.FSharp.Collections.FSharpList<System.IDisposable> tl;
        current = list;
        // The loop ends at the empty-list node, whose TailOrNull is null. Each cons cell's head is
        // therefore disposed exactly once, and an empty list disposes nothing. Example: the list
        // [c; b; a] disposes c, then b, then a.
        tl = current.TailOrNull;
        while (tl != null) {
          // There is no try block, so an exception from one Dispose stops the walk and the later
          // entries are not disposed.
          current.HeadOrDefault.Dispose();
          current = tl;
          tl = current.TailOrNull;
        }
        // Unit is represented by null, so returning null is the normal unit result here and in the
        // other Invoke methods.
        return null;
      }

      /// <summary>
      /// Created once when the type is initialised. The function holds no state, so one instance
      /// serves every call.
      /// </summary>
      internal static readonly DisposeList Instance = new DisposeList();
    }

    /// <summary>
    /// Dispose action for the window. It holds the shared ref cell and, when invoked with unit,
    /// writes a trace and then disposes every disposable registered there at that moment.
    /// </summary>
    [System.Serializable]
    internal sealed class DisposeWindow : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// The same FSharpRef that AddToDispList writes to. The cell is not emptied after disposal,
      /// so a second Invoke would walk and dispose the same entries again.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>> dispList;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal DisposeWindow(Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>> dispList) {
        this.dispList = dispList;
      }

      /// <summary>
      /// Reads the ref cell at dispose time, so it also sees subscriptions added after it was
      /// created.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit _arg1) {
        // The trace is written before any Dispose call, so it appears even if a disposal throws.
        EpicPenCommonUtils.Utils.trace<string>("InkWindow dispose()");
        Microsoft.FSharp.Collections.FSharpList<System.IDisposable> list;
        list = dispList.contents;
        return InkWindow.Initialise.DisposeList.Instance.Invoke(list);
      }
    }

    /// <summary>
    /// Registration function for the window's disposables. Each call adds one disposable to the
    /// shared list that DisposeWindow disposes later.
    /// </summary>
    [System.Serializable]
    internal sealed class AddToDispList : Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Must be the same ref cell that DisposeWindow holds. An AddToDispList built over a
      /// different FSharpRef would register entries that DisposeWindow never reaches.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>> dispList;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal AddToDispList(Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>> dispList) {
        this.dispList = dispList;
      }

      /// <summary>
      /// Duplicates are not checked: adding the same disposable twice stores it twice, so it is
      /// disposed twice. Example: adding a and then b leaves the cell holding [b; a].
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(System.IDisposable disposable) {
        // New entries go to the front of the shared ref cell, so everything registered through any
        // holder of this ref is seen by DisposeWindow.
        dispList.contents = Microsoft.FSharp.Collections.FSharpList<System.IDisposable>.Cons(disposable, dispList.contents);
        return null;
      }
    }

    /// <summary>
    /// Maps a stroke array to the Stroke case of UndoState. Its type fits the first function slot
    /// of NewInkUndoState.
    /// </summary>
    [System.Serializable]
    internal sealed class StrokeUndoState : Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], MelriTra.InkWindow.UndoState> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal StrokeUndoState() {
      }

      public override MelriTra.InkWindow.UndoState Invoke(MelriTra.InkCanvas.Stroke[] arg0) {
        return MelriTra.InkWindow.UndoState.NewStroke(arg0);
      }

      /// <summary>
      /// Shared stateless instance.
      /// </summary>
      internal static readonly StrokeUndoState Instance = new StrokeUndoState();
    }

    /// <summary>
    /// Composition of two functions. The first turns a stroke array into an UndoState and the
    /// second consumes that state. The result has the same type as the newInkUndoState that
    /// OnStrokesChanged and DrawShape hold.
    /// </summary>
    [System.Serializable]
    internal sealed class NewInkUndoState : Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], MelriTra.InkWindow.UndoState> func1;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkWindow.UndoState, Microsoft.FSharp.Core.Unit> func2;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal NewInkUndoState(Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], MelriTra.InkWindow.UndoState> func1, Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkWindow.UndoState, Microsoft.FSharp.Core.Unit> func2) {
        this.func1 = func1;
        this.func2 = func2;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(MelriTra.InkCanvas.Stroke[] x) {
        // Converts strokes to a Stroke undo state, then hands it to the consumer.
        return func2.Invoke(func1.Invoke(x));
      }
    }

    /// <summary>
    /// Resize handler. It turns a physical size and a scale into the window's uiScale and the root
    /// container's logical width and height.
    /// </summary>
    [System.Serializable]
    internal sealed class ResizeWindow<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<double, System.Tuple<double, double>>, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Container whose width and height receive the logical size. Both are pushed as Some values.
      /// </summary>
      public CrossPlatformUI.Container<Keys, NativeBitmapImage> windowContainer;

      /// <summary>
      /// Window whose uiScale subject receives the scale before any size is pushed.
      /// </summary>
      public CrossPlatformUI.Window<Keys> window;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ResizeWindow(CrossPlatformUI.Container<Keys, NativeBitmapImage> windowContainer, CrossPlatformUI.Window<Keys> window) {
        this.windowContainer = windowContainer;
        this.window = window;
      }

      /// <summary>
      /// The tuple is ordered height, then width, then scale.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<double, System.Tuple<double, double>> tupledArg) {
        // The tuple is read by position only. A caller that passes width before height would swap
        // the container's axes without raising any error.
        double height;
        double width;
        double scale;
        height = tupledArg.Item1;
        width = tupledArg.Item2.Item1;
        scale = tupledArg.Item2.Item2;
        // The scale is published before the size, and the size is divided by it to give logical
        // units. Example: a height of 2160, a width of 3840 and a scale of 2.0 give a 1920 x 1080
        // container.
        window.uiScale.OnNext(scale);
        // The division uses double arithmetic, so a scale of 0 gives infinity rather than an
        // exception. A width of 0 with a scale of 0 gives NaN.
        windowContainer.width.OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(width / scale));
        // Height is pushed last, after the scale and the width, so subscribers see the three
        // updates in that order.
        windowContainer.height.OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(height / scale));
        return null;
      }
    }

    /// <summary>
    /// Lookup that narrows a named piece of content to a TextBlock. Its type matches the
    /// getTextBlock that ShowScreenInfo and OnWindowLoaded take.
    /// </summary>
    [System.Serializable]
    internal sealed class GetTextBlock<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.TextBlock> {
      /// <summary>
      /// Name-to-content lookup. The function passed in decides what happens for a name it does not
      /// know.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.Content<Keys, NativeBitmapImage>> getContent;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal GetTextBlock(Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.Content<Keys, NativeBitmapImage>> getContent) {
        this.getContent = getContent;
      }

      public override CrossPlatformUI.TextBlock Invoke(string name) {
        CrossPlatformUI.Content<Keys, NativeBitmapImage> _arg1;
        _arg1 = getContent.Invoke(name);
        // Only the TextBlock content case (tag 3) is accepted. Any other content found under the
        // name throws MatchFailureException.
        if (_arg1.Tag == 3) {
          CrossPlatformUI.Content<Keys, NativeBitmapImage>.TextBlock item;
          CrossPlatformUI.TextBlock textBlock;
          // The cast cannot fail once the tag is known to be 3. The second field of that case
          // holds the TextBlock, and the first field is not read.
          item = ((CrossPlatformUI.Content<Keys, NativeBitmapImage>.TextBlock)_arg1);
          textBlock = item.Item2;
          return textBlock;
        }
        throw new Microsoft.FSharp.Core.MatchFailureException("D:\\a\\1\\s\\EpicPenInkWindow\\InkWindow.fs", 115, 18);
      }
    }

    /// <summary>
    /// Last stage of a curried printf result. It holds the function that still waits for a double
    /// and applies it in Invoke.
    /// </summary>
    [System.Serializable]
    internal sealed class DoubleFormatter : Microsoft.FSharp.Core.FSharpFunc<double, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<double, string>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal DoubleFormatter(Microsoft.FSharp.Core.FSharpFunc<double, string>
        format) {
        this.format = format;
      }

      public override string Invoke(double arg20) {
        // Supplies the double and returns the finished string.
        return this.format.Invoke(arg20);
      }
    }

    /// <summary>
    /// First stage for a format that takes a string and then a double. It applies the string and
    /// wraps what is left in a DoubleFormatter, so FSharpFunc.InvokeFast can pass both arguments in
    /// one call.
    /// </summary>
    [System.Serializable]
    internal sealed class StringDoubleFormatter : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<double, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<double, string>>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal StringDoubleFormatter(Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<double, string>>
        format) {
        this.format = format;
      }

      public override Microsoft.FSharp.Core.FSharpFunc<double, string> Invoke(string arg10) {
        Microsoft.FSharp.Core.FSharpFunc<double, string> rest;
        // Applying the string returns a function that still waits for the double.
        rest = this.format.Invoke(arg10);
        return new Initialise.DoubleFormatter(rest);
      }
    }

    /// <summary>
    /// Updates the window title, the info text and the window position from the screen information
    /// captured at construction. OnWindowLoaded subscribes it to the uiScale subject, so it runs
    /// for each scale value pushed there.
    /// </summary>
    [System.Serializable]
    internal sealed class ShowScreenInfo<Keys> : Microsoft.FSharp.Core.FSharpFunc<double, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Window whose title, left and top subjects are written.
      /// </summary>
      public CrossPlatformUI.Window<Keys> window;

      /// <summary>
      /// Captured when the object is built, so repeated calls show the same name and bounds unless
      /// the field is replaced.
      /// </summary>
      public MelriTra.InkWindow.ScreenInfo screenInfo;

      /// <summary>
      /// Name-to-TextBlock lookup, used to find the text block named titleTextBlock.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.TextBlock> getTextBlock;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ShowScreenInfo(CrossPlatformUI.Window<Keys> window, MelriTra.InkWindow.ScreenInfo screenInfo, Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.TextBlock> getTextBlock) {
        this.window = window;
        this.screenInfo = screenInfo;
        this.getTextBlock = getTextBlock;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(double uiScale) {
        Microsoft.FSharp.Core.FSharpFunc<string, string> titleFormat;
        Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<double, string>> infoFormat;
        // Nothing here caches the formatter, so the format is parsed and a new formatter is built
        // on every call.
        titleFormat = Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
          new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>(
            "Epic Pen Content Surface: %s"));
        // A null friendly name gives an empty title suffix rather than failing in the format.
        window.title.OnNext(titleFormat.Invoke((screenInfo.freindlyName != null) ? (string)screenInfo.freindlyName : (string)""));
        // The format takes a string and then a float printed with two decimals. The \r puts the
        // scale on its own line.
        infoFormat = Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<double, string>>>(
          new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<double, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, double>>(
          "Device Name: %s\rUI Scale: %.2f"));
        // The text block named titleTextBlock receives the info text. InvokeFast passes both
        // format arguments at once through the StringDoubleFormatter chain.
        getTextBlock.Invoke("titleTextBlock").text.OnNext(Microsoft.FSharp.Core.FSharpFunc<string, double>.InvokeFast<string>(
          new InkWindow.Initialise.StringDoubleFormatter(infoFormat), screenInfo.freindlyName, 1.0));
        // The window is moved to the screen's top-left corner, using the screen bounds converted
        // to double.
        window.left.OnNext((double)screenInfo.bounds.x);
        // Top is pushed after left, so the move reaches the window as two separate updates.
        window.top.OnNext((double)screenInfo.bounds.y);
        return null;
      }
    }

    /// <summary>
    /// Subscribes a captured double handler to a BehaviorSubject and returns the subscription, so
    /// the caller can register it for disposal.
    /// </summary>
    [System.Serializable]
    internal sealed class SubscribeUiScale : Microsoft.FSharp.Core.FSharpFunc<System.Reactive.Subjects.BehaviorSubject<double>, System.IDisposable> {
      /// <summary>
      /// Handler run for each value. OnWindowLoaded builds this object with a ShowScreenInfo.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<double, Microsoft.FSharp.Core.Unit>
        func;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SubscribeUiScale(Microsoft.FSharp.Core.FSharpFunc<double, Microsoft.FSharp.Core.Unit>
        func) {
        this.func = func;
      }

      /// <summary>
      /// A BehaviorSubject hands its current value to each new subscriber, so the handler receives
      /// the present scale on subscription and does not wait for a change.
      /// </summary>
      public override System.IDisposable Invoke(System.Reactive.Subjects.BehaviorSubject<double> obv) {
        // subscribeOnThread decides which thread the handler runs on. ShowScreenInfo writes UI
        // subjects, so it is subscribed through this helper.
        return EpicPenCommonUtils.Utils.subscribeOnThread<double>(this.func, obv);
      }
    }

    /// <summary>
    /// Handler run once the window has loaded. It refreshes top-most, hides the border markers and
    /// starts showing screen info for each UI scale value.
    /// </summary>
    [System.Serializable]
    internal sealed class OnWindowLoaded<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Window passed on to ShowScreenInfo and asked to refresh its top-most state.
      /// </summary>
      public CrossPlatformUI.Window<Keys> window;

      /// <summary>
      /// Name-to-container lookup, used here only for BorderMarkersGrid.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.Container<Keys, NativeBitmapImage>> getContainer;

      /// <summary>
      /// Scale subject that ShowScreenInfo is subscribed to.
      /// </summary>
      public System.Reactive.Subjects.BehaviorSubject<double> uiScale;

      /// <summary>
      /// Registration function with the shape of AddToDispList. The new subscription is handed to
      /// it.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> addToDispList;

      /// <summary>
      /// Screen information passed unchanged to ShowScreenInfo.
      /// </summary>
      public MelriTra.InkWindow.ScreenInfo screenInfo;

      public Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.TextBlock> getTextBlock;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal OnWindowLoaded(CrossPlatformUI.Window<Keys> window, Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.Container<Keys, NativeBitmapImage>> getContainer, System.Reactive.Subjects.BehaviorSubject<double> uiScale, Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> addToDispList, MelriTra.InkWindow.ScreenInfo screenInfo, Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.TextBlock> getTextBlock) {
        this.window = window;
        this.getContainer = getContainer;
        this.uiScale = uiScale;
        this.addToDispList = addToDispList;
        this.screenInfo = screenInfo;
        this.getTextBlock = getTextBlock;
      }

      /// <summary>
      /// Top-most is refreshed and the border markers are hidden on load. The uiScale subscription
      /// is registered for disposal together with the window.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0_) {
        System.IDisposable subscription;
        window.updateTopMost.OnNext(null);
        // The markers are hidden by pushing false. Nothing in this handler shows them again.
        getContainer.Invoke("BorderMarkersGrid").visible.OnNext(false);
        // ShowScreenInfo is built at load time, so it captures the screenInfo and getTextBlock
        // held at that moment.
        subscription = new InkWindow.Initialise.SubscribeUiScale(
          new InkWindow.Initialise.ShowScreenInfo<Keys>(window, screenInfo, getTextBlock)).Invoke(uiScale);
        // Nothing else keeps the subscription, so the shared dispose list is the only place where
        // it can be ended.
        return addToDispList.Invoke(subscription);
      }
    }

    /// <summary>
    /// First step of the click-through pipeline. It pairs the whiteboard-mode subject with a
    /// brush-mode subject.
    /// </summary>
    [System.Serializable]
    internal sealed class CombineWhiteboardAndBrush : Microsoft.FSharp.Core.FSharpFunc<System.Reactive.Subjects.BehaviorSubject<ViewModel.BrushMode>, System.IObservable<System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>> {
      /// <summary>
      /// Whiteboard-mode subject. Its value becomes the first item of each pair.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public System.Reactive.Subjects.BehaviorSubject<ViewModel.WhiteboardMode>
        source1;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal CombineWhiteboardAndBrush(System.Reactive.Subjects.BehaviorSubject<ViewModel.WhiteboardMode>
        source1) {
        this.source1 = source1;
      }

      public override System.IObservable<System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>> Invoke(System.Reactive.Subjects.BehaviorSubject<ViewModel.BrushMode> source2) {
        // combineLatest emits only once both subjects have a value. Being BehaviorSubjects, they
        // each emit their current value at once.
        return FSharp.Control.Reactive.ObservableModule.combineLatest<ViewModel.WhiteboardMode, ViewModel.BrushMode>(source1, source2);
      }
    }

    /// <summary>
    /// Second step of the pipeline. It pairs the ink-visible subject with the (whiteboard, brush)
    /// pairs, giving the nested tuple that IsClickThrough unpacks.
    /// </summary>
    [System.Serializable]
    internal sealed class CombineInkVisible : Microsoft.FSharp.Core.FSharpFunc<System.IObservable<System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>, System.IObservable<System.Tuple<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>>> {
      /// <summary>
      /// Ink-visible flag. Its value becomes the first item of each outer pair.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public System.Reactive.Subjects.BehaviorSubject<bool>
        source1;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal CombineInkVisible(System.Reactive.Subjects.BehaviorSubject<bool>
        source1) {
        this.source1 = source1;
      }

      public override System.IObservable<System.Tuple<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>> Invoke(System.IObservable<System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>> source2) {
        // The result emits again whenever any of the three underlying sources emits, even when the
        // new value equals the old one.
        return FSharp.Control.Reactive.ObservableModule.combineLatest<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>(source1, source2);
      }
    }

    /// <summary>
    /// Generic type function. Specialize builds a UnionCaseNameOf for the requested type, which
    /// gives a case-name function for any F# union.
    /// </summary>
    [System.Serializable]
    internal sealed class UnionCaseName : Microsoft.FSharp.Core.FSharpTypeFunc {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal UnionCaseName() {
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public override object Specialize<T>() {
        object result;
        // A fresh object is built on each Specialize call. IsClickThrough specializes twice for
        // every value it checks.
        result = new UnionCaseNameOf<T>(this);
        return result;
      }

      /// <summary>
      /// Shared instance.
      /// </summary>
      internal static readonly UnionCaseName Instance = new UnionCaseName();
    }

    /// <summary>
    /// Returns the case name of an F# union value of type T, such as the brush and whiteboard modes
    /// that IsClickThrough traces.
    /// </summary>
    [System.Serializable]
    internal sealed class UnionCaseNameOf<T> : Microsoft.FSharp.Core.FSharpFunc<T, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public UnionCaseName typeFunc;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal UnionCaseNameOf(UnionCaseName b) {
        this.typeFunc = b;
      }

      public override string Invoke(T x) {
        System.Tuple<Microsoft.FSharp.Reflection.UnionCaseInfo, object[]> uc;
        Microsoft.FSharp.Reflection.UnionCaseInfo arg;
        // Uses F# reflection to get the case name, for tracing only. A null union value cannot be
        // resolved this way.
        uc = Microsoft.FSharp.Reflection.FSharpValue.GetUnionFields(x, typeof (T), null);
        // Item1 describes the case. Item2 holds the case's field values and is not used.
        arg = uc.Item1;
        return arg.Name;
      }
    }

    /// <summary>
    /// Final stage of the three-argument trace formatter. It holds the function that still waits
    /// for the bool.
    /// </summary>
    [System.Serializable]
    internal sealed class BoolFormatter : Microsoft.FSharp.Core.FSharpFunc<bool, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<bool, string>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal BoolFormatter(Microsoft.FSharp.Core.FSharpFunc<bool, string>
        format) {
        this.format = format;
      }

      public override string Invoke(bool arg30) {
        return this.format.Invoke(arg30);
      }
    }

    /// <summary>
    /// Middle stage. It applies the second string and wraps the rest in a BoolFormatter.
    /// </summary>
    [System.Serializable]
    internal sealed class StringBoolFormatter : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal StringBoolFormatter(Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>
        format) {
        this.format = format;
      }

      public override Microsoft.FSharp.Core.FSharpFunc<bool, string> Invoke(string arg20) {
        Microsoft.FSharp.Core.FSharpFunc<bool, string> rest;
        rest = this.format.Invoke(arg20);
        return new Initialise.BoolFormatter(rest);
      }
    }

    /// <summary>
    /// First stage of a string, string, bool formatter, used by the trace in IsClickThrough. Each
    /// stage applies one argument and wraps the rest, so InvokeFast can pass all three arguments.
    /// </summary>
    [System.Serializable]
    internal sealed class StringStringBoolFormatter : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal StringStringBoolFormatter(Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>>
        format) {
        this.format = format;
      }

      public override Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>> Invoke(string arg10) {
        Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>> rest;
        // Applying the first string leaves a function that waits for the second string and the
        // bool.
        rest = this.format.Invoke(arg10);
        return new Initialise.StringBoolFormatter(rest);
      }
    }

    /// <summary>
    /// Decides from (inkVisible, (whiteboard mode, brush mode)) whether the window lets clicks pass
    /// through. It traces both the inputs and the answer.
    /// </summary>
    [System.Serializable]
    internal sealed class IsClickThrough : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal IsClickThrough() {
      }

      public override bool Invoke(System.Tuple<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>> tupledArg) {
        bool inkVisible;
        System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode> matchValue;
        ViewModel.WhiteboardMode whiteboardMode;
        ViewModel.BrushMode brushMode;
        string brushModeName;
        string whiteboardModeName;
        bool isDrawingMode;
        bool clickThrough;
        inkVisible = tupledArg.Item1;
        matchValue = tupledArg.Item2;
        whiteboardMode = matchValue.Item1;
        brushMode = matchValue.Item2;
        // The case names are computed only for the trace message and play no part in the result.
        brushModeName = ((Microsoft.FSharp.Core.FSharpFunc<ViewModel.BrushMode, string>)InkWindow.Initialise.UnionCaseName.Instance.Specialize<ViewModel.BrushMode>()).Invoke(brushMode);
        whiteboardModeName = ((Microsoft.FSharp.Core.FSharpFunc<ViewModel.WhiteboardMode, string>)InkWindow.Initialise.UnionCaseName.Instance.Specialize<ViewModel.WhiteboardMode>()).Invoke(whiteboardMode);
        // InvokeFast feeds the brush name, the whiteboard name and inkVisible in that order,
        // matching the two %s and the %b.
        EpicPenCommonUtils.Utils.trace<string>(Microsoft.FSharp.Core.FSharpFunc<string, string>.InvokeFast<bool, string>(
          new InkWindow.Initialise.StringStringBoolFormatter(Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>>>(
            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, string, bool>>("CLICK THROUGH: brush mode: %s whiteboardMode: %s inkVisible: %b "))),
          brushModeName, whiteboardModeName, inkVisible));
        // Brush modes with tag 0 or 1 count as drawing modes; every other brush mode keeps the
        // window hit-testable whenever ink is visible.
        isDrawingMode = brushMode.Tag == 0 || brushMode.Tag == 1;
        // Click-through is on when ink is hidden, or when drawing over the whiteboard mode with
        // tag 2, which UpdateWhiteboard renders transparent at opacity 0. Example: inkVisible
        // false gives true whatever the modes are.
        clickThrough = !inkVisible || (isDrawingMode && whiteboardMode.Tag == 2);
        EpicPenCommonUtils.Utils.trace<string>(Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<bool, string>>(
          new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<bool, string>, Microsoft.FSharp.Core.Unit, string, string, bool>(
          "CLICK THROUGH: %b")).Invoke(clickThrough));
        // Example: inkVisible true with brush tag 1 and whiteboard tag 2 returns true. The same
        // inputs with whiteboard tag 0 return false. inkVisible true with brush tag 3 returns
        // false for any whiteboard mode.
        return clickThrough;
      }

      /// <summary>
      /// Shared stateless instance.
      /// </summary>
      internal static readonly IsClickThrough Instance = new IsClickThrough();
    }

    /// <summary>
    /// Identity step that traces each click-through value reaching it. It sits after
    /// distinctUntilChanged, so it logs only values that changed.
    /// </summary>
    [System.Serializable]
    internal sealed class TraceClickThroughDistinct : Microsoft.FSharp.Core.FSharpFunc<bool, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal TraceClickThroughDistinct() {
      }

      public override bool Invoke(bool
        vis) {
        EpicPenCommonUtils.Utils.trace<string>(Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<bool, string>>(
          new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<bool, string>, Microsoft.FSharp.Core.Unit, string, string, bool>(
          "CLICK THROUGH distinct: %b")).Invoke(vis));
        // The value passes through unchanged.
        return vis;
      }

      internal static readonly TraceClickThroughDistinct Instance = new TraceClickThroughDistinct();
    }

    /// <summary>
    /// Pushes each value into a captured bool subject. SubscribeClickThrough builds it over the
    /// window's clickThrough subject.
    /// </summary>
    [System.Serializable]
    internal sealed class SetClickThrough : Microsoft.FSharp.Core.FSharpFunc<bool, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public System.Reactive.Subjects.BehaviorSubject<bool>
        objectArg;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SetClickThrough(System.Reactive.Subjects.BehaviorSubject<bool>
        objectArg) {
        this.objectArg = objectArg;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(bool arg00) {
        this.objectArg.OnNext(arg00);
        return null;
      }
    }

    /// <summary>
    /// Builds the click-through pipeline and subscribes it. The pipeline runs from the view model's
    /// whiteboard, brush and ink-visible subjects to the window's clickThrough subject.
    /// </summary>
    [System.Serializable]
    internal sealed class SubscribeClickThrough<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Launch parameters. Only the view model's subjects are read here.
      /// </summary>
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage>
        pars;

      public CrossPlatformUI.Window<Keys> window;

      /// <summary>
      /// Receives the pipeline subscription, so it is disposed together with the window.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> addToDispList;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SubscribeClickThrough(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars, CrossPlatformUI.Window<Keys> window, Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> addToDispList) {
        this.pars = pars;
        this.window = window;
        this.addToDispList = addToDispList;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit _arg4) {
        System.IObservable<System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>> modes;
        System.IObservable<System.Tuple<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>> modesWithInkVisible;
        System.IObservable<bool> clickThrough;
        // Pairs of whiteboard mode and brush mode, built from the two view-model subjects.
        modes = new InkWindow.Initialise.CombineWhiteboardAndBrush(pars.viewModel.WhiteboardMode).Invoke(pars.viewModel.BrushMode);
        // Puts the ink-visible flag in front, giving (inkVisible, (whiteboard, brush)).
        modesWithInkVisible = new InkWindow.Initialise.CombineInkVisible(pars.viewModel.InkVisible).Invoke(modes);
        // distinctUntilChanged sits between the two maps, so the window's clickThrough subject is
        // only pushed when the computed value flips, not on every mode change.
        clickThrough = FSharp.Control.Reactive.ObservableModule.map<bool, bool>(
          InkWindow.Initialise.TraceClickThroughDistinct.Instance,
          FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<bool>(
            FSharp.Control.Reactive.ObservableModule.map<System.Tuple<bool, System.Tuple<ViewModel.WhiteboardMode, ViewModel.BrushMode>>, bool>(
              InkWindow.Initialise.IsClickThrough.Instance, modesWithInkVisible)));
        // All three sources are BehaviorSubjects, so the pipeline can produce a first value as
        // soon as it is subscribed. The window therefore gets a click-through state without
        // waiting for a change.
        return addToDispList.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread<bool>(
          new InkWindow.Initialise.SetClickThrough(window.clickThrough), clickThrough));
      }
    }

    /// <summary>
    /// Applies a whiteboard mode to this window's whiteboard container. The optional screen index
    /// in the input limits the mode to one screen.
    /// </summary>
    [System.Serializable]
    internal sealed class UpdateWhiteboard<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<Microsoft.FSharp.Core.FSharpOption<int>, ViewModel.WhiteboardMode>, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Launch parameters. pars.index is this window's screen index.
      /// </summary>
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars;

      /// <summary>
      /// Lookup for the container named whiteboard. It is called once for the background and once
      /// for the opacity.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.Container<Keys, NativeBitmapImage>> getContainer;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal UpdateWhiteboard(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars, Microsoft.FSharp.Core.FSharpFunc<string, CrossPlatformUI.Container<Keys, NativeBitmapImage>> getContainer) {
        this.pars = pars;
        this.getContainer = getContainer;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<Microsoft.FSharp.Core.FSharpOption<int>, ViewModel.WhiteboardMode> tupledArg) {
        Microsoft.FSharp.Core.FSharpOption<int> index;
        ViewModel.WhiteboardMode wm;
        int tag;
        index = tupledArg.Item1;
        // A window whose index differs from the reported one forces its whiteboard off, so only
        // the selected screen shows a background. A None index applies the mode to every window.
        if (index != null && index.Value != pars.index) {
          // Example: with pars.index 1, the input (Some 0, mode) becomes Off, while (Some 1, mode)
          // and (None, mode) keep the given mode.
          wm = ViewModel.WhiteboardMode.Off;
        } else {
          wm = tupledArg.Item2;
        }
        // Tag 0 is white, tag 1 is black, and any other tag is transparent.
        getContainer.Invoke("whiteboard").background.OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(
          (tag = wm.Tag) == 0 ? CrossPlatformUI.Colors.white : ((tag == 1) ? CrossPlatformUI.Colors.black : CrossPlatformUI.Colors.transparent)));
        // Opacity is 0 only for tag 2, so a transparent whiteboard also draws nothing.
        getContainer.Invoke("whiteboard").opacity.OnNext((wm.Tag == 2) ? 0.0 : 1.0);
        return null;
      }
    }

    /// <summary>
    /// Stroke-change handler. Unless the shared undoInProgress flag is set, it records the whole
    /// current stroke set as a new undo state.
    /// </summary>
    [System.Serializable]
    internal sealed class OnStrokesChanged : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Shared flag cell that RestoreUndoState and ClearSurface set. All three must be built from
      /// the same FSharpRef for the guard to work.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<bool> undoInProgress;

      /// <summary>
      /// Function that takes the current strokes. Its type matches NewInkUndoState.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], Microsoft.FSharp.Core.Unit> newInkUndoState;

      /// <summary>
      /// Controller whose current strokes are read.
      /// </summary>
      public InkSurface.InkSurfaceController inkCanvasController;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal OnStrokesChanged(Microsoft.FSharp.Core.FSharpRef<bool> undoInProgress, Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], Microsoft.FSharp.Core.Unit> newInkUndoState, InkSurface.InkSurfaceController inkCanvasController) {
        this.undoInProgress = undoInProgress;
        this.newInkUndoState = newInkUndoState;
        this.inkCanvasController = inkCanvasController;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0_)
      {
        // Loads made by undo, redo or clear set this flag first, so the stroke change they cause
        // is not recorded as a new undo state.
        if (!undoInProgress.contents)
        {
          EpicPenCommonUtils.Utils.trace<string>("strokes were changed");
          // The whole stroke array is recorded, not just the change, so each undo state is a full
          // snapshot.
          return this.newInkUndoState.Invoke(this.inkCanvasController.getCurrentStrokes.Invoke(null));
        }
        else
        {
          // While the flag is true, the change is dropped and nothing is recorded.
          return null;
        }
      }
    }

    /// <summary>
    /// Applies one entry from the undo history. The strokes go straight to the ink controller, and
    /// the text items are pushed on the text undo subject.
    /// </summary>
    [System.Serializable]
    internal sealed class RestoreUndoState : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<MelriTra.InkCanvas.Stroke[], MelriTra.InkWindow.TextItem[]>, Microsoft.FSharp.Core.Unit> {
      public Microsoft.FSharp.Core.FSharpRef<bool> undoInProgress;

      /// <summary>
      /// Text side of the restore. The items are pushed on this subject rather than set on a
      /// controller.
      /// </summary>
      public System.Reactive.Subjects.Subject<MelriTra.InkWindow.TextItem[]>
        newTextUndoState;

      public InkSurface.InkSurfaceController inkCanvasController;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal RestoreUndoState(Microsoft.FSharp.Core.FSharpRef<bool> undoInProgress, System.Reactive.Subjects.Subject<MelriTra.InkWindow.TextItem[]>
        newTextUndoState, InkSurface.InkSurfaceController inkCanvasController) {
        this.undoInProgress = undoInProgress;
        this.newTextUndoState = newTextUndoState;
        this.inkCanvasController = inkCanvasController;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<MelriTra.InkCanvas.Stroke[], MelriTra.InkWindow.TextItem[]> tupledArg) {
        MelriTra.InkCanvas.Stroke[] curStrokes;
        MelriTra.InkWindow.TextItem[] curTextItems;
        curStrokes = tupledArg.Item1;
        curTextItems = tupledArg.Item2;
        // The flag must be set before loadStroke and cleared after it, or OnStrokesChanged would
        // push the restored strokes back as a fresh undo state and break the undo chain.
        undoInProgress.contents = true;
        // The flag is reset only if setCurrentStrokes returns. If it throws, the flag stays true
        // and later stroke changes are not recorded.
        inkCanvasController.setCurrentStrokes.Invoke(curStrokes);
        undoInProgress.contents = false;
        // Text items are restored after the flag is cleared, so the restore goes through
        // newTextUndoState like any other text change.
        this.newTextUndoState.OnNext(curTextItems);
        return null;
      }
    }

    /// <summary>
    /// Projection that reads from mouse arguments whether the left button is down. It can serve as
    /// a filter predicate.
    /// </summary>
    [System.Serializable]
    internal sealed class LeftButtonIsDown : Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal LeftButtonIsDown() {
      }

      public override bool Invoke(CrossPlatformUI.MouseArgs
        args) {
        bool leftButtonDown;
        leftButtonDown = args.leftButtonDown;
        return leftButtonDown;
      }

      /// <summary>
      /// Shared stateless instance.
      /// </summary>
      internal static readonly LeftButtonIsDown Instance = new LeftButtonIsDown();
    }

    /// <summary>
    /// Projection that reads the pointer position from mouse arguments.
    /// </summary>
    [System.Serializable]
    internal sealed class PositionOf : Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs, CrossPlatformUI.Point> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal PositionOf() {
      }

      public override CrossPlatformUI.Point Invoke(CrossPlatformUI.MouseArgs
        args) {
        CrossPlatformUI.Point point;
        point = args.point;
        return point;
      }

      /// <summary>
      /// Shared stateless instance.
      /// </summary>
      internal static readonly PositionOf Instance = new PositionOf();
    }

    /// <summary>
    /// Turns each text item array into the Text case of UndoState and passes it to the shared
    /// addNewUndoState from the launch parameters.
    /// </summary>
    [System.Serializable]
    internal sealed class NewTextUndoState<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkWindow.TextItem[], Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Parameters whose addNewUndoState records the state.
      /// </summary>
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage>
        pars;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal NewTextUndoState(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars) {
        this.pars = pars;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(MelriTra.InkWindow.TextItem[] tcs) {
        // Text changes become Text undo states through the shared addNewUndoState.
        var v = pars.addNewUndoState.Invoke(MelriTra.InkWindow.UndoState.NewText(tcs));
        return v;
      }
    }

    /// <summary>
    /// Converts an angle in radians into the unit vector pointing that way.
    /// </summary>
    [System.Serializable]
    internal sealed class ConvertAngle : Microsoft.FSharp.Core.FSharpFunc<double, CrossPlatformUI.Point> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal ConvertAngle() {
      }

      public override CrossPlatformUI.Point Invoke(double
        angle) {
        CrossPlatformUI.Point startingPoint;
        double sin;
        double cos;
        // The vector (1,0) is rotated by the angle in radians, which gives (cos a, sin a).
        // Example: pi/2 gives approximately (0,1).
        startingPoint = new CrossPlatformUI.Point(1.0, 0.0);
        // Math.Sin and Math.Cos return NaN for a NaN or infinite angle, so such an input gives a
        // NaN point.
        sin = System.Math.Sin(angle);
        cos = System.Math.Cos(angle);
        // Written as a rotation of startingPoint. With its Y equal to 0, the terms multiplied by Y
        // vanish. Example: an angle of pi gives about (-1, 0).
        return new CrossPlatformUI.Point(startingPoint.X * cos - startingPoint.Y * sin, startingPoint.X * sin + startingPoint.Y * cos);
      }

      internal static readonly ConvertAngle Instance = new ConvertAngle();
    }

    /// <summary>
    /// Turns a drawn shape, with pen colour, width and eraser flag, into one stroke on the ink
    /// controller. The stroke fades or not as the view model says, and the new stroke set is then
    /// recorded for undo.
    /// </summary>
    [System.Serializable]
    internal sealed class DrawShape<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<ShapesSurface.DrawnShape, CrossPlatformUI.Color, double, bool>, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Parameters. Only the view model's FadingInkMode is read.
      /// </summary>
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars;

      /// <summary>
      /// Function that receives the stroke set after the shape is added.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], Microsoft.FSharp.Core.Unit> newInkUndoState;

      /// <summary>
      /// Controller that receives the stroke and is read back for undo.
      /// </summary>
      public InkSurface.InkSurfaceController inkCanvasController;

      /// <summary>
      /// Unit-circle offsets reused for every ellipse. Their count sets each ellipse's point count,
      /// and they are only read.
      /// </summary>
      public CrossPlatformUI.Point[] circlePoints;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal DrawShape(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars, Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], Microsoft.FSharp.Core.Unit> newInkUndoState, InkSurface.InkSurfaceController inkCanvasController, CrossPlatformUI.Point[] circlePoints) {
        this.pars = pars;
        this.newInkUndoState = newInkUndoState;
        this.inkCanvasController = inkCanvasController;
        this.circlePoints = circlePoints;
      }

      /// <summary>
      /// Each shape is flattened into one point list and loaded as a single stroke, then the full
      /// stroke set is recorded as one undo state.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<ShapesSurface.DrawnShape, CrossPlatformUI.Color, double, bool> tupledArg) {
        ShapesSurface.DrawnShape shape;
        CrossPlatformUI.Color penCol;
        double penWidth;
        bool isEraser;
        Microsoft.FSharp.Core.FSharpOption<System.Tuple<System.TimeSpan, System.TimeSpan>> timeSpanOption;
        ViewModel.FadingInkMode fadingInkMode;
        CrossPlatformUI.Point[] points;
        // The tuple order is shape, colour, width, eraser flag.
        shape = tupledArg.Item1;
        penCol = tupledArg.Item2;
        penWidth = tupledArg.Item3;
        isEraser = tupledArg.Item4;
        // The fading mode is read when the shape is drawn, so changing it later does not affect
        // shapes that already exist.
        fadingInkMode = pars.viewModel.FadingInkMode.Value;
        // None turns fading off. Some holds the two time spans passed on to addFadingStroke.
        timeSpanOption = Utils.fadingInkModeToTimeSpans(fadingInkMode);
        // Tag 1 is Rectangle, tag 2 Ellipse and tag 3 Arrow, as the cast in each case shows.
        switch (shape.Tag) {
          case 1: {
            ShapesSurface.DrawnShape.Rectangle rectangle;
            CrossPlatformUI.Point p;
            double w;
            double h;
            rectangle = (ShapesSurface.DrawnShape.Rectangle)shape;
            // p is the first corner, and w and h are added to its X and Y. Negative values draw
            // the box to the left of p or above it.
            p = rectangle.item1;
            w = rectangle.item2;
            h = rectangle.item3;
            // Five points, with the first corner repeated so that the outline closes. Example:
            // p=(0,0), w=10, h=5 gives (0,0) (10,0) (10,5) (0,5) (0,0).
            points = new CrossPlatformUI.Point[] {
                  p,
                  new CrossPlatformUI.Point(p.X + w, p.Y),
                  new CrossPlatformUI.Point(p.X + w, p.Y + h),
                  new CrossPlatformUI.Point(p.X, p.Y + h),
                  p
            };
            break;
          }
          case 2: {
            ShapesSurface.DrawnShape.Ellipse ellipse;
            CrossPlatformUI.Point center;
            double scalarWidth;
            double scalarHeight;
            ellipse = (ShapesSurface.DrawnShape.Ellipse)shape;
            center = ellipse.item1;
            scalarWidth = ellipse.item2;
            scalarHeight = ellipse.item3;
            // Each unit-circle point is scaled per axis and moved to the centre. Example: (1,0)
            // with a width of 20 and a centre at (100,50) gives (120,50).
            points = new CrossPlatformUI.Point[circlePoints.Length];
            for (int i = 0; i < points.Length; i++) {
              // Example: the point (0,1) with a height of 10 and a centre at (100,50) gives
              // (100,60).
              points[i] = new CrossPlatformUI.Point(circlePoints[i].X * scalarWidth + center.X, circlePoints[i].Y * scalarHeight + center.Y);
            }
            break;
          }
          case 3: {
            ShapesSurface.DrawnShape.Arrow arrow;
            CrossPlatformUI.Point start;
            CrossPlatformUI.Point end;
            CrossPlatformUI.Point head1;
            CrossPlatformUI.Point head2;
            arrow = (ShapesSurface.DrawnShape.Arrow)shape;
            // Example: start (0,0), end (10,0), head1 (8,2) and head2 (8,-2) give (0,0) (10,0)
            // (10,0) (8,2) (10,0) (8,-2).
            start = arrow.item1;
            end = arrow.item2;
            head1 = arrow.item3;
            head2 = arrow.item4;
            // end appears three times so that one polyline goes shaft, head1, back to the tip,
            // then head2, with no second stroke.
            points = new CrossPlatformUI.Point[] {
                  start,
                  end,
                  end,
                  head1,
                  end,
                  head2
            };
            break;
          }
          // Any tag other than 1, 2 and 3 is cast to Line. A new shape case would throw
          // InvalidCastException here.
          default: {
            ShapesSurface.DrawnShape.Line line;
            line = (ShapesSurface.DrawnShape.Line)shape;
            // A line becomes a two-point stroke from item1 to item2.
            points = new CrossPlatformUI.Point[] {
                  line.item1,
                  line.item2
            };
            break;
          }
        }
        // A Some value means fading is on, and the two time spans are forwarded in their given
        // order.
        if (timeSpanOption != null) {
          inkCanvasController.addFadingStroke.Invoke(new System.Tuple<CrossPlatformUI.Point[], CrossPlatformUI.Color, double, bool, System.TimeSpan, System.TimeSpan>(
            points, penCol, penWidth, isEraser, timeSpanOption.Value.Item1, timeSpanOption.Value.Item2));
        } else {
          // Without fading, the same four values go to addStroke.
          inkCanvasController.addStroke.Invoke(new System.Tuple<CrossPlatformUI.Point[], CrossPlatformUI.Color, double, bool>(points, penCol, penWidth, isEraser));
        }
        // The undo state is recorded here directly, because drawing a shape does not rely on
        // OnStrokesChanged.
        return this.newInkUndoState.Invoke(this.inkCanvasController.getCurrentStrokes.Invoke(null));
      }
    }

    /// <summary>
    /// Brush-mode observer that keeps the previous and the current mode in two shared ref cells.
    /// </summary>
    [System.Serializable]
    internal sealed class TrackBrushMode : Microsoft.FSharp.Core.FSharpFunc<ViewModel.BrushMode, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Read by OnCaptureRelease and RestoreBrushMode. It must be the same FSharpRef that they
      /// hold.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode>
        previousBrushMode;

      /// <summary>
      /// The mode seen last. It is copied into previousBrushMode before it is replaced.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode> curBrushMode;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal TrackBrushMode(Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode> previousBrushMode, Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode> curBrushMode) {
        this.previousBrushMode = previousBrushMode;
        this.curBrushMode = curBrushMode;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(ViewModel.BrushMode brushMode) {
        // Keeps a one-step history: previous holds the mode before the latest change, which the
        // capture release and RestoreBrushMode use to go back.
        previousBrushMode.contents = curBrushMode.contents;
        // Example: with current A, receiving B leaves previous A and current B. Receiving B again
        // makes previous B, so a repeated value wipes the earlier history.
        curBrushMode.contents = brushMode;
        return null;
      }
    }

    /// <summary>
    /// Final stage of the two-integer trace formatter. It holds the function that still waits for
    /// the second integer.
    /// </summary>
    [System.Serializable]
    internal sealed class IntFormatter : Microsoft.FSharp.Core.FSharpFunc<int, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<int, string>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal IntFormatter(Microsoft.FSharp.Core.FSharpFunc<int, string>
        format) {
        this.format = format;
      }

      public override string Invoke(int arg20) {
        return this.format.Invoke(arg20);
      }
    }

    /// <summary>
    /// First stage. It applies the first integer and wraps the rest in an IntFormatter, so
    /// InvokeFast can pass both integers in one call.
    /// </summary>
    [System.Serializable]
    internal sealed class IntIntFormatter : Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal IntIntFormatter(Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>
        format) {
        this.format = format;
      }

      public override Microsoft.FSharp.Core.FSharpFunc<int, string> Invoke(int arg10) {
        Microsoft.FSharp.Core.FSharpFunc<int, string> rest;
        rest = this.format.Invoke(arg10);
        return new Initialise.IntFormatter(rest);
      }
    }

    /// <summary>
    /// Pairs a screenshot rectangle with this window's screenInfo from the launch parameters.
    /// </summary>
    [System.Serializable]
    internal sealed class WithScreenInfo<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkWindow.Rect, System.Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>> {
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage>
        pars;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal WithScreenInfo(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars) {
        this.pars = pars;
      }

      public override System.Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo> Invoke(MelriTra.InkWindow.Rect
        r) {
        // screenInfo is read from pars on each call, not stored when this object is built.
        return new System.Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>(r, pars.screenInfo);
      }
    }

    /// <summary>
    /// Handler for the end of a screen capture. It restores the earlier brush mode, traces the
    /// window position and requests the screenshot with the optional region and the last-screen
    /// flag.
    /// </summary>
    [System.Serializable]
    internal sealed class OnCaptureRelease<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<Microsoft.FSharp.Core.FSharpOption<MelriTra.InkWindow.Rect>, bool>, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Parameters that supply the view model, takeScreenshot and screenInfo.
      /// </summary>
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars;

      /// <summary>
      /// Window whose left and top are read for the trace.
      /// </summary>
      public CrossPlatformUI.Window<Keys> window;

      /// <summary>
      /// History cell written by TrackBrushMode. It is read once per call.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode> previousBrushMode;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal OnCaptureRelease(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars, CrossPlatformUI.Window<Keys> window, Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode> previousBrushMode) {
        this.pars = pars;
        this.window = window;
        this.previousBrushMode = previousBrushMode;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<Microsoft.FSharp.Core.FSharpOption<MelriTra.InkWindow.Rect>, bool> tupledArg) {
        Microsoft.FSharp.Core.FSharpOption<MelriTra.InkWindow.Rect> screenshotRegionOption;
        bool isLastScreen;
        ViewModel.BrushMode bm2;
        // Capture mode tag 10 is never restored; it becomes Cursor, so releasing a capture cannot
        // put the window straight back into capture.
        bm2 = (this.previousBrushMode.contents.Tag == 10) ? ViewModel.BrushMode.Cursor : this.previousBrushMode.contents;
        // The brush mode is restored before the screenshot is requested, so the overlay leaves
        // capture mode even if takeScreenshot throws.
        pars.viewModel.BrushMode.OnNext(bm2);
        // The tuple holds the optional capture region and whether this is the last screen.
        screenshotRegionOption = tupledArg.Item1;
        isLastScreen = tupledArg.Item2;
        // The window position is cast to int for the trace only, which drops the fraction.
        // Example: a left of 12.9 is shown as 12.
        EpicPenCommonUtils.Utils.trace<string>(Microsoft.FSharp.Core.FSharpFunc<int, int>.InvokeFast<string>(
          new InkWindow.Initialise.IntIntFormatter(Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>>(
            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<int, int>>(
            "Capture release: win.x: %i win.y: %i"))), (int)window.left.Value, (int)window.top.Value));
        {
          Microsoft.FSharp.Core.FSharpOption<MelriTra.InkWindow.Rect> r;
          // r carries the same value as the input option: Some keeps its Rect, and None stays
          // None.
          if (screenshotRegionOption != null) {
            r = Microsoft.FSharp.Core.FSharpOption<MelriTra.InkWindow.Rect>.Some(screenshotRegionOption.Value);
          } else {
            r = null;
          }
          // The region, when present, is paired with this window's screenInfo. None passes through
          // unchanged.
          return pars.takeScreenshot.Invoke(new System.Tuple<Microsoft.FSharp.Core.FSharpOption<System.Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>, bool>(
            Microsoft.FSharp.Core.OptionModule.Map<MelriTra.InkWindow.Rect, System.Tuple<MelriTra.InkWindow.Rect, MelriTra.InkWindow.ScreenInfo>>(new InkWindow.Initialise.WithScreenInfo<Keys, NativeBitmapImage>(pars), r),
            isLastScreen));
        }
      }
    }

    /// <summary>
    /// Puts the brush mode from previousBrushMode back on the view model. Unlike OnCaptureRelease,
    /// it makes no tag 10 check.
    /// </summary>
    [System.Serializable]
    internal sealed class RestoreBrushMode<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage>
        pars;

      /// <summary>
      /// Shared history cell written by TrackBrushMode.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode>
        previousBrushMode;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal RestoreBrushMode(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars, Microsoft.FSharp.Core.FSharpRef<ViewModel.BrushMode> previousBrushMode) {
        this.pars = pars;
        this.previousBrushMode = previousBrushMode;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
        // The cell is read at call time, so the restore uses whatever mode is stored as previous
        // at that moment.
        pars.viewModel.BrushMode.OnNext(previousBrushMode.contents);
        return null;
      }
    }

    /// <summary>
    /// Holds a one-argument bool formatter and applies it.
    /// </summary>
    [System.Serializable]
    internal sealed class SingleBoolFormatter : Microsoft.FSharp.Core.FSharpFunc<bool, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<bool, string>
        format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SingleBoolFormatter(Microsoft.FSharp.Core.FSharpFunc<bool, string>
        format) {
        this.format = format;
      }

      public override string Invoke(bool arg10) {
        return this.format.Invoke(arg10);
      }
    }

    /// <summary>
    /// Sends a string to the shared trace output. It can serve as an observer function.
    /// </summary>
    [System.Serializable]
    internal sealed class TraceString : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal TraceString() {
      }

      public override Microsoft.FSharp.Core.Unit Invoke(string
        str) {
        EpicPenCommonUtils.Utils.trace<string>(str);
        return null;
      }

      internal static readonly TraceString Instance = new TraceString();
    }

    /// <summary>
    /// Mouse-wheel handler. Depending on a setting, it changes the pen size through penSizeUp and
    /// penSizeDown from the launch parameters.
    /// </summary>
    [System.Serializable]
    internal sealed class OnMouseWheel<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<double, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Parameters that supply the setting and the two size functions.
      /// </summary>
      public MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage>
        pars;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal OnMouseWheel(MelriTra.InkWindow.LoadInkWindowParams<Keys, NativeBitmapImage> pars) {
        this.pars = pars;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(double args) {
        bool scrollingChangesPenSize;
        // The setting is read on each wheel event, so a change to it takes effect at the next
        // event.
        scrollingChangesPenSize = pars.mouseWheelChangesSize.Value;
        // Example: a delta of -120 calls penSizeUp once, and a delta of 120 calls penSizeDown
        // once. A delta of exactly 0 is not negative, so it also calls penSizeDown.
        if (scrollingChangesPenSize) {
          // A negative wheel delta enlarges the pen and a positive one shrinks it. Nothing happens
          // while mouseWheelChangesSize is false.
          return (args < 0.0) ? pars.penSizeUp.Invoke(null) : pars.penSizeDown.Invoke(null);
        }
        return null;
      }
    }

    /// <summary>
    /// Predicate that is true for the capture brush modes, including the tag 10 case that
    /// OnCaptureRelease replaces with Cursor.
    /// </summary>
    [System.Serializable]
    internal sealed class IsCaptureMode : Microsoft.FSharp.Core.FSharpFunc<ViewModel.BrushMode, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal IsCaptureMode() {
      }

      public override bool Invoke(ViewModel.BrushMode _arg1) {
        // Tags 10 and 11 are the capture brush modes.
        if ((_arg1.Tag == 10)
             ||
             (_arg1.Tag == 11)) {
          return true;
        }
        // Every other tag gives false.
        return false;
      }

      internal static readonly IsCaptureMode Instance = new IsCaptureMode();
    }

    /// <summary>
    /// Maps a brush-mode subject through the captured predicate into an observable of bool.
    /// </summary>
    [System.Serializable]
    internal sealed class MapBrushMode : Microsoft.FSharp.Core.FSharpFunc<System.Reactive.Subjects.BehaviorSubject<ViewModel.BrushMode>, System.IObservable<bool>> {
      /// <summary>
      /// Predicate applied to each brush mode.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<ViewModel.BrushMode, bool> f;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal MapBrushMode(Microsoft.FSharp.Core.FSharpFunc<ViewModel.BrushMode, bool> f) {
        this.f = f;
      }

      public override System.IObservable<bool> Invoke(System.Reactive.Subjects.BehaviorSubject<ViewModel.BrushMode> source) {
        // The source is a BehaviorSubject, so the mapped observable yields a value for the current
        // mode on subscription.
        return FSharp.Control.Reactive.ObservableModule.map<ViewModel.BrushMode, bool>(f, source);
      }
    }

    /// <summary>
    /// Sets the opacity of the window container and the ink-canvas container from the flags (window
    /// hit-visible, ink hit-visible).
    /// </summary>
    [System.Serializable]
    internal sealed class UpdateHitVisibility<Keys, NativeBitmapImage> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<bool, bool>, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Window container. It stays at opacity 1 while the window is hit-visible.
      /// </summary>
      public CrossPlatformUI.Container<Keys, NativeBitmapImage> windowContainer;

      /// <summary>
      /// Ink-canvas container. It stays at opacity 1 while the window is not hit-visible.
      /// </summary>
      public CrossPlatformUI.Container<Keys, NativeBitmapImage> inkCanvasContainer;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal UpdateHitVisibility(CrossPlatformUI.Container<Keys, NativeBitmapImage> windowContainer, CrossPlatformUI.Container<Keys, NativeBitmapImage> inkCanvasContainer) {
        this.windowContainer = windowContainer;
        this.inkCanvasContainer = inkCanvasContainer;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<bool, bool> tupledArg) {
        bool winHitVisible;
        bool inkHitVisible;
        // Example: (true, false) gives window 1 and canvas 0, and (false, false) gives window 0
        // and canvas 1. With inkHitVisible true, both are 1.
        winHitVisible = tupledArg.Item1;
        inkHitVisible = tupledArg.Item2;
        // When the window is hit-visible it stays opaque and the ink canvas follows inkHitVisible.
        // Otherwise the roles swap: the window follows inkHitVisible and the canvas stays opaque.
        if (winHitVisible) {
          windowContainer.opacity.OnNext(1.0);
          inkCanvasContainer.opacity.OnNext(inkHitVisible ? (double)1 : (double)0);
        } else {
          windowContainer.opacity.OnNext(inkHitVisible ? (double)1 : (double)0);
          inkCanvasContainer.opacity.OnNext(1.0);
        }
        return null;
      }
    }

    /// <summary>
    /// Pushes a unit signal on the window's updateTopMost subject, the same signal that
    /// OnWindowLoaded sends at load.
    /// </summary>
    [System.Serializable]
    internal sealed class UpdateTopMost<Keys> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Window<Keys> window;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal UpdateTopMost(CrossPlatformUI.Window<Keys> window) {
        this.window = window;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit
        unitVar0) {
        window.updateTopMost.OnNext(null);
        return null;
      }
    }

    /// <summary>
    /// Closes the window by pushing unit on its close subject.
    /// </summary>
    [System.Serializable]
    internal sealed class CloseWindow<Keys> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Window<Keys> window;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal CloseWindow(CrossPlatformUI.Window<Keys> window) {
        this.window = window;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit
        unitVar0) {
        try {
          // Any exception raised while pushing on close reaches the catch below, including one
          // from a handler that runs during the push.
          this.window.close.OnNext(null);
        } catch (System.Exception ex) {
          // Close failures are wrapped, with the original exception kept as the inner exception.
          throw new System.Exception("Error occured when trying to close Ink Window", ex);
        }
        // Reached only when the push completes without an exception.
        return null;
      }
    }

    /// <summary>
    /// Forwards unit to a captured subject. It has the same shape as ForwardSecondUnit, and each
    /// holds its own subject field.
    /// </summary>
    [System.Serializable]
    internal sealed class ForwardFirstUnit : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public System.Reactive.Subjects.Subject<Microsoft.FSharp.Core.Unit>
        objectArg;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ForwardFirstUnit(System.Reactive.Subjects.Subject<Microsoft.FSharp.Core.Unit>
        objectArg) {
        this.objectArg = objectArg;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit arg00) {
        this.objectArg.OnNext(arg00);
        return null;
      }
    }

    /// <summary>
    /// Forwarder of the same kind as ForwardFirstUnit, with its own subject field.
    /// </summary>
    [System.Serializable]
    internal sealed class ForwardSecondUnit : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public System.Reactive.Subjects.Subject<Microsoft.FSharp.Core.Unit>
        objectArg;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ForwardSecondUnit(System.Reactive.Subjects.Subject<Microsoft.FSharp.Core.Unit>
        objectArg) {
        this.objectArg = objectArg;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit arg00) {
        this.objectArg.OnNext(arg00);
        return null;
      }
    }

    /// <summary>
    /// Hands a unit function to the window's dispatch subject. When the function runs, and on which
    /// thread, is up to that subject's subscribers.
    /// </summary>
    [System.Serializable]
    internal sealed class Dispatch<Keys> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Window<Keys> window;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal Dispatch(CrossPlatformUI.Window<Keys> window) {
        this.window = window;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        f) {
        // The function is pushed to the window's dispatch subject and not run here.
        window.dispatch.OnNext(f);
        return null;
      }
    }

    /// <summary>
    /// Exposes a stroke array as an IEnumerable of strokes.
    /// </summary>
    [System.Serializable]
    internal sealed class StrokesToSeq : Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], System.Collections.Generic.IEnumerable<MelriTra.InkCanvas.Stroke>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal StrokesToSeq() {
      }

      public override System.Collections.Generic.IEnumerable<MelriTra.InkCanvas.Stroke> Invoke(MelriTra.InkCanvas.Stroke[] array) {
        // Wraps the array as a sequence for callers that expect an IEnumerable.
        return Microsoft.FSharp.Collections.ArrayModule.ToSeq<MelriTra.InkCanvas.Stroke>(array);
      }

      /// <summary>
      /// Shared stateless instance.
      /// </summary>
      internal static readonly StrokesToSeq Instance = new StrokesToSeq();
    }

    /// <summary>
    /// Composition: func1 fetches the current stroke array, and func2 turns it into a sequence.
    /// </summary>
    [System.Serializable]
    internal sealed class GetStrokesSeq : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, System.Collections.Generic.IEnumerable<MelriTra.InkCanvas.Stroke>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, MelriTra.InkCanvas.Stroke[]>
        func1;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], System.Collections.Generic.IEnumerable<MelriTra.InkCanvas.Stroke>>
        func2;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal GetStrokesSeq(Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, MelriTra.InkCanvas.Stroke[]>
        func1, Microsoft.FSharp.Core.FSharpFunc<MelriTra.InkCanvas.Stroke[], System.Collections.Generic.IEnumerable<MelriTra.InkCanvas.Stroke>>
          func2) {
        this.func1 = func1;
        this.func2 = func2;
      }

      public override System.Collections.Generic.IEnumerable<MelriTra.InkCanvas.Stroke> Invoke(Microsoft.FSharp.Core.Unit x) {
        // Nothing is cached, so each call fetches the strokes again.
        return this.func2.Invoke(this.func1.Invoke(x));
      }
    }

    /// <summary>
    /// Clears both the text and the strokes on the surface, without adding a stroke undo state for
    /// the clear.
    /// </summary>
    [System.Serializable]
    internal sealed class ClearSurface : Microsoft.FSharp.Core.FSharpFunc<bool, Microsoft.FSharp.Core.Unit> {
      /// <summary>
      /// Shared undo flag, the same cell that OnStrokesChanged reads.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<bool>
        undoInProgress;

      public InkSurface.InkSurfaceController inkCanvasController;

      /// <summary>
      /// Text-clearing function, run before the strokes are cleared.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        clearText;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ClearSurface(Microsoft.FSharp.Core.FSharpRef<bool> undoInProgress, InkSurface.InkSurfaceController inkCanvasController, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> clearText) {
        this.undoInProgress = undoInProgress;
        this.inkCanvasController = inkCanvasController;
        this.clearText = clearText;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(bool lastScreen) {
        // Text is cleared first. The lastScreen argument is not used here.
        clearText.Invoke(null);
        // Same guard as in RestoreUndoState: clearing the strokes must not add an undo entry.
        undoInProgress.contents = true;
        // An empty array removes every stroke. clearText already ran before the flag was set, so
        // its effects are not covered by the guard.
        inkCanvasController.setCurrentStrokes.Invoke(new MelriTra.InkCanvas.Stroke[] { });
        // As in RestoreUndoState, the flag is reset only when the call returns normally.
        undoInProgress.contents = false;
        return null;
      }
    }

    /// <summary>
    /// Predicate over drag tuples of two points, an optional double and a DragState. Only the
    /// DragState is read.
    /// </summary>
    [System.Serializable]
    internal sealed class IsDragging : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<CrossPlatformUI.Point, CrossPlatformUI.Point, Microsoft.FSharp.Core.FSharpOption<double>, MelriTra.MouseUtils.DragState>, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal IsDragging() {
      }

      public override bool Invoke(System.Tuple<CrossPlatformUI.Point, CrossPlatformUI.Point, Microsoft.FSharp.Core.FSharpOption<double>, MelriTra.MouseUtils.DragState> tupledArg)
      {
        // Every drag state other than tag 2 counts as dragging.
        return tupledArg.Item4.Tag != 2;
      }

      internal static readonly IsDragging Instance = new IsDragging();
    }

    /// <summary>
    /// Pushes each bool into a captured BehaviorSubject.
    /// </summary>
    [System.Serializable]
    internal sealed class ForwardBool : Microsoft.FSharp.Core.FSharpFunc<bool, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public System.Reactive.Subjects.BehaviorSubject<bool>
        objectArg;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ForwardBool(System.Reactive.Subjects.BehaviorSubject<bool>
        objectArg) {
        this.objectArg = objectArg;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(bool arg00) {
        this.objectArg.OnNext(arg00);
        return null;
      }
    }

    /// <summary>
    /// Unit function with no effect, for places that require a handler.
    /// </summary>
    [System.Serializable]
    internal sealed class IgnoreUnit : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal IgnoreUnit() {
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit
        _arg1) {
        return null;
      }

      internal static readonly IgnoreUnit Instance = new IgnoreUnit();
    }
  }
}

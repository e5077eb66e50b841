/*
 * Closures that the settings side window's binding code attaches to reactive streams, each pushing
 * a computed margin, text, colour, visibility or background into a BehaviorSubject-backed property
 * of a CrossPlatformUI element. Vertical layout is built by running totals: OffsetAccumulator,
 * OffsetSumMapper, OffsetCombiner2 and AddSevenAdjuster work out row offsets, and the offset-adder
 * chain (OffsetAdderInvoker, PipelineBuilder, OffsetPipeline) supplies its arguments one stage at
 * a time. FloatRefUpdater writes the latest running offset into a shared FSharpRef, which
 * CheckBoxMouseHandler reads on a click to place the colour picker beside the row. The handler
 * also swaps the picker's shared colour target to the clicked row's subject before showing the
 * picker.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Unit = Microsoft.FSharp.Core.Unit;
using System.Reactive.Subjects;

namespace App.Settings
{
  static internal partial class SettingsBindings
  {
    
    /// <summary>
    /// Sets the header text block's margin from whether the header is shortened and from the text
    /// width carried in the tuple. The first of the four margin values is 6 when shortened,
    /// otherwise 510 - 18 - txtW + 6; for txtW = 100 that is 398. The other three values are always
    /// 0 and the tuple's second width is read but not used.
    /// </summary>
    [System.Serializable]
    internal sealed class HeaderMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<double, double>>, Unit>
    {
        internal HeaderMarginUpdater(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      /// <summary>
      /// Window reference through which the closure reaches the named header container.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override Unit Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
      {
        bool shortened = tupledArg.Item1;
        Tuple<double, double> patternInput = tupledArg.Item2;
        double txtW = patternInput.Item1;
        this.@this.getContainer.Invoke("headerTextBlock").margin.OnNext(Tuple.Create((shortened ? 0 : 510 - 18 - txtW) + 6, 0.0, 0.0, 0.0));
        return null;
      }
    }

    /// <summary>
    /// Looks up the settings menu title through the language-resolving function it receives and
    /// pushes the result into the header text block, so the header is re-rendered each time a new
    /// resolver is emitted.
    /// </summary>
    [System.Serializable]
    internal sealed class HeaderTextUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
    {
        internal HeaderTextUpdater(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
      {
        this.@this.getTextBlock("headerTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.menu_settings));
        return null;
      }
    }

    /// <summary>
    /// Inverts the flag, so the container is visible only when isPro is false.
    /// </summary>
    [System.Serializable]
    internal sealed class ContainerVisibilitySetter<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> container;
      internal ContainerVisibilitySetter(CrossPlatformUI.Container<Key, NativeBitmapImage> container)
      {
        this.container = container;
      }
      public override Unit Invoke(bool isPro)
      {
        container.visible.OnNext(!isPro);
        return null;
      }
    }

    /// <summary>
    /// One step of a running vertical offset. The input is (toAdd, (flag, offset)). When the flag
    /// is true, offset passes through unchanged. Otherwise toAdd is added, so toAdd = 29 and offset
    /// = 100 give 129.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetAccumulator : FSharpFunc<Tuple<double, Tuple<bool, double>>, double>
    {
      internal OffsetAccumulator()
      {
      }
      public override double Invoke(Tuple<double, Tuple<bool, double>> tupledArg)
      {
        double toAdd = tupledArg.Item1;
        Tuple<bool, double> patternInput = tupledArg.Item2;
        double offset = patternInput.Item2;
        if (patternInput.Item1)
        {
          return offset;
        }
        return offset + toAdd;
      }
      internal static readonly OffsetAccumulator Instance = new OffsetAccumulator();
    }

    /// <summary>
    /// Adds the two values of the pair. It is commutative, so the order of the pair does not
    /// matter.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetSumMapper : FSharpFunc<Tuple<double, double>, double>
    {
      internal OffsetSumMapper()
      {
      }
      public override double Invoke(Tuple<double, double> tupledArg)
      {
        double first = tupledArg.Item1;
        double second = tupledArg.Item2;
        return second + first;
      }
      internal static readonly OffsetSumMapper Instance = new OffsetSumMapper();
    }

    /// <summary>
    /// Takes its three arguments together and hands them, along with the window, to
    /// SettingsBindings.ComputeSideOffset. It returns that method's stream unchanged.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetCombiner<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<IObservable<double>, bool, IObservable<double>, IObservable<double>>
    {
        internal OffsetCombiner(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override IObservable<double> Invoke(IObservable<double> toAdd, bool hideIfPro, IObservable<double> offset)
      {
        return SettingsBindings.ComputeSideOffset<NativeBitmapImage, Key>(this.@this, toAdd, hideIfPro, offset);
      }
    }

    /// <summary>
    /// Turns an optional number into a plain one. F# represents None as null, so None gives 0.0 and
    /// Some 12.5 gives 12.5.
    /// </summary>
    [System.Serializable]
    internal sealed class OptionalToDouble : FSharpFunc<FSharpOption<double>, double>
    {
      internal OptionalToDouble()
      {
      }
      public override double Invoke(FSharpOption<double> option)
      {
        if ((object)option == null)
        {
          return 0.0;
        }
        return option.Value;
      }
      internal static readonly OptionalToDouble Instance = new OptionalToDouble();
    }

    /// <summary>
    /// Pushes the received top offset into the container's margin as (12, top, 12, 7). Only the
    /// second value follows the stream.
    /// </summary>
    [System.Serializable]
    internal sealed class ContainerHeightObserver<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;
      internal ContainerHeightObserver(CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer)
      {
        this.textBlockContainer = textBlockContainer;
      }
      public override Unit Invoke(double top)
      {
        textBlockContainer.margin.OnNext(Tuple.Create(12.0, top, 12.0, 7.0));
        return null;
      }
    }

    /// <summary>
    /// Forwards each string emitted by a stream to the captured text block.
    /// </summary>
    [System.Serializable]
    internal sealed class TextBlockValueObserver : FSharpFunc<string, Unit>
    {
      public CrossPlatformUI.TextBlock TextBlock;
      internal TextBlockValueObserver(CrossPlatformUI.TextBlock textBlock)
      {
        this.TextBlock = textBlock;
      }
      public override Unit Invoke(string str)
      {
        this.TextBlock.text.OnNext(str);
        return null;
      }
    }

    /// <summary>
    /// Adds 7 to a height, so 22 becomes 29.
    /// </summary>
    [System.Serializable]
    internal sealed class AddSevenAdjuster : FSharpFunc<double, double>
    {
      internal AddSevenAdjuster()
      {
      }
      public override double Invoke(double h)
      {
        return h + 7.0;
      }
      internal static readonly AddSevenAdjuster Instance = new AddSevenAdjuster();
    }

    /// <summary>
    /// Vertically positions a text block container from the second value of the pair, h, which is
    /// the only one read. The second margin value is half of (18 - h), rounded down: h = 13 gives
    /// 2, and h = 20 gives -1, so rows taller than 18 get a negative margin.
    /// </summary>
    [System.Serializable]
    internal sealed class ScrollOffsetMarginSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;
      internal ScrollOffsetMarginSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
      {
        this.tbContainer = tbContainer;
      }
      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        double h = tupledArg.Item2;
        tbContainer.margin.OnNext(Tuple.Create(36.0, Math.Floor((18.0 - h) / 2.0), 0.0, 0.0));
        return null;
      }
    }

    /// <summary>
    /// Greys out a label only when its setting is pro-only and the user is not pro. In every other
    /// case the text is black.
    /// </summary>
    [System.Serializable]
    internal sealed class BoolTextVisibilityObserver : FSharpFunc<bool, Unit>
    {
      public bool proOnly;
      public CrossPlatformUI.TextBlock tb;
      internal BoolTextVisibilityObserver(bool proOnly, CrossPlatformUI.TextBlock tb)
      {
        this.proOnly = proOnly;
        this.tb = tb;
      }
      public override Unit Invoke(bool isPro)
      {
        tb.color.OnNext(proOnly && !isPro ? CrossPlatformUI.Colors.darkGray : CrossPlatformUI.Colors.black);
        return null;
      }
    }

    /// <summary>
    /// Appends each child it receives to the grid's children subject through
    /// CrossPlatformUI.addChild.
    /// </summary>
    [System.Serializable]
    internal sealed class ChildAdder<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit>
    {
      public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren;
      internal ChildAdder(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren)
      {
        this.gridChildren = gridChildren;
      }
      public override Unit Invoke(CrossPlatformUI.Content<Key, NativeBitmapImage> child)
      {
        CrossPlatformUI.addChild<Key, NativeBitmapImage>(gridChildren, child);
        return null;
      }
    }

    /// <summary>
    /// Holds the per-language variants of a label. Each time a new resolver function arrives, it
    /// resolves that list again and pushes the string, which keeps the label in step with the
    /// current language.
    /// </summary>
    [System.Serializable]
    internal sealed class LanguageTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
    {
      public FSharpList<Tuple<ViewModel.Lang, string>> text;
      public CrossPlatformUI.TextBlock tb;
      internal LanguageTextUpdater(FSharpList<Tuple<ViewModel.Lang, string>> text, CrossPlatformUI.TextBlock tb)
      {
        this.text = text;
        this.tb = tb;
      }
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString)
      {
        tb.text.OnNext(getString.Invoke(text));
        return null;
      }
    }

    /// <summary>
    /// Sets the grid margin to (12, top, 0, 7). It differs from ContainerHeightObserver only in the
    /// third value being 0.
    /// </summary>
    [System.Serializable]
    internal sealed class ContainerOffsetUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
      internal ContainerOffsetUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(double top)
      {
        grid.margin.OnNext(Tuple.Create(12.0, top, 0.0, 7.0));
        return null;
      }
    }

    /// <summary>
    /// Last stage of the curried offset adder. It applies the function that already holds toAdd and
    /// hideIfPro to the offset stream.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetPipeline : FSharpFunc<IObservable<double>, IObservable<double>>
    {
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<IObservable<double>, IObservable<double>> Stage2;
      internal OffsetPipeline(FSharpFunc<IObservable<double>, IObservable<double>> stage2)
      {
        this.Stage2 = stage2;
      }
      public override IObservable<double> Invoke(IObservable<double> offset)
      {
        return Stage2.Invoke(offset);
      }
    }

    /// <summary>
    /// Middle stage of the curried offset adder. It applies the stored function to hideIfPro and
    /// wraps the result, so the offset stream can be supplied later.
    /// </summary>
    [System.Serializable]
    internal sealed class PipelineBuilder : FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>>
    {
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>> Stage1;
      internal PipelineBuilder(FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>> stage1)
      {
        this.Stage1 = stage1;
      }
      public override FSharpFunc<IObservable<double>, IObservable<double>> Invoke(bool hideIfPro)
      {
        FSharpFunc<IObservable<double>, IObservable<double>> stage2 = Stage1.Invoke(hideIfPro);
        return new OffsetPipeline(stage2);
      }
    }

    /// <summary>
    /// First stage of the curried offset adder. It takes a BehaviorSubject, passes it to
    /// offsetAdder as a plain IObservable, and returns the next stage, which waits for hideIfPro.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetAdderInvoker : FSharpFunc<BehaviorSubject<double>, FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>>>
    {
      public FSharpFunc<IObservable<double>, FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>>> offsetAdder;
      internal OffsetAdderInvoker(FSharpFunc<IObservable<double>, FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>>> offsetAdder)
      {
        this.offsetAdder = offsetAdder;
      }
      public override FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>> Invoke(BehaviorSubject<double> toAdd)
      {
        FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>> stage1 = offsetAdder.Invoke((IObservable<double>)toAdd);
        return new PipelineBuilder(stage1);
      }
    }

    /// <summary>
    /// Pushes each colour into the grid background, wrapped as Some, since the background property
    /// holds an optional colour.
    /// </summary>
    [System.Serializable]
    internal sealed class ColorChangeObserver<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Color, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
      internal ColorChangeObserver(CrossPlatformUI.Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(CrossPlatformUI.Color col)
      {
        grid.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(col));
        return null;
      }
    }

    /// <summary>
    /// Feeds each boolean into the captured subject, so that subject follows the source stream it
    /// is subscribed to.
    /// </summary>
    [System.Serializable]
    internal sealed class BoolSubjectSetter : FSharpFunc<bool, Unit>
    {
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public BehaviorSubject<bool> objectArg;
      internal BoolSubjectSetter(BehaviorSubject<bool> objectArg)
      {
        this.objectArg = objectArg;
      }
      public override Unit Invoke(bool value)
      {
        objectArg.OnNext(value);
        return null;
      }
    }

    /// <summary>
    /// Negates the value before forwarding it, so true reaches func2 as false.
    /// </summary>
    [System.Serializable]
    internal sealed class BoolDelegateObserver : FSharpFunc<bool, Unit>
    {
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<bool, Unit> func2;
      internal BoolDelegateObserver(FSharpFunc<bool, Unit> func2)
      {
        this.func2 = func2;
      }
      public override Unit Invoke(bool x)
      {
        return func2.Invoke(!x);
      }
    }

    /// <summary>
    /// Stores the most recent running offset in the shared reference. CheckBoxMouseHandler reads it
    /// when clicked, so the picker position reflects whatever value was written last.
    /// </summary>
    [System.Serializable]
    internal sealed class FloatRefUpdater : FSharpFunc<double, Unit>
    {
      public FSharpRef<double> offsetAcuRef;
      internal FloatRefUpdater(FSharpRef<double> offsetAcuRef)
      {
        this.offsetAcuRef = offsetAcuRef;
      }
      public override Unit Invoke(double o)
      {
        offsetAcuRef.contents = o;
        return null;
      }
    }

    /// <summary>
    /// Uses the same formula as ScrollOffsetMarginSetter: only the second value h is used, and the
    /// second margin value is half of (18 - h), rounded down.
    /// </summary>
    [System.Serializable]
    internal sealed class TextBlockMarginSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;
      internal TextBlockMarginSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
      {
        this.tbContainer = tbContainer;
      }
      public override Unit Invoke(Tuple<double, double> tupledArg)
      {
        double h = tupledArg.Item2;
        tbContainer.margin.OnNext(Tuple.Create(36.0, Math.Floor((18.0 - h) / 2.0), 0.0, 0.0));
        return null;
      }
    }

    /// <summary>
    /// Colours the label black for pro users and dark grey otherwise, with no pro-only check of its
    /// own.
    /// </summary>
    [System.Serializable]
    internal sealed class BoolTextVisibilityBinder : FSharpFunc<bool, Unit>
    {
      public CrossPlatformUI.TextBlock tb;
      internal BoolTextVisibilityBinder(CrossPlatformUI.TextBlock tb)
      {
        this.tb = tb;
      }
      public override Unit Invoke(bool isPro)
      {
        tb.color.OnNext(isPro ? CrossPlatformUI.Colors.black : CrossPlatformUI.Colors.darkGray);
        return null;
      }
    }

    /// <summary>
    /// Becomes the colour picker's current target. Each colour the picker sends through the shared
    /// setter is pushed into this row's colour subject.
    /// </summary>
    [System.Serializable]
    internal sealed class ColorSetter : FSharpFunc<CrossPlatformUI.Color, Unit>
    {
      public BehaviorSubject<CrossPlatformUI.Color> color;
      internal ColorSetter(BehaviorSubject<CrossPlatformUI.Color> color)
      {
        this.color = color;
      }
      public override Unit Invoke(CrossPlatformUI.Color value)
      {
        color.OnNext(value);
        return null;
      }
    }

    /// <summary>
    /// Opens the shared colour picker for one colour row. It places the picker from that row's
    /// running offset and redirects the picker's output to the row's colour subject.
    /// </summary>
    [System.Serializable]
    internal sealed class CheckBoxMouseHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
    {
        internal CheckBoxMouseHandler(BehaviorSubject<double> colorPickerTopMargin, BehaviorSubject<double> colorPickerArrorVerticalOffset, FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPickerColorSetter, ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker, SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<CrossPlatformUI.Color> color, FSharpRef<double> offsetAcuRef)
        {
            this.colorPickerTopMargin = colorPickerTopMargin;
            this.colorPickerArrorVerticalOffset = colorPickerArrorVerticalOffset;
            this.colorPickerColorSetter = colorPickerColorSetter;
            this.picker = picker;
            this.@this = @this;
            this.color = color;
            this.offsetAcuRef = offsetAcuRef;
        }

      public BehaviorSubject<double> colorPickerTopMargin;
      public BehaviorSubject<double> colorPickerArrorVerticalOffset;
      public FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPickerColorSetter;
      public ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker;
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public BehaviorSubject<CrossPlatformUI.Color> color;
      public FSharpRef<double> offsetAcuRef;
      public override Unit Invoke(CrossPlatformUI.MouseArgs args)
      {
        // The content stored under "scrollViewer" must be the ScrollViewer union case. Any other
        // case fails the pattern match and throws MatchFailureException.
        CrossPlatformUI.Content<Key, NativeBitmapImage> content = this.@this.getContent.Invoke("scrollViewer");
        if (!content.IsScrollViewer)
        {
          throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\SettingsWindow.fs", 594, 35);
        }
        CrossPlatformUI.ScrollViewer scrollViewer = ((CrossPlatformUI.Content<Key, NativeBitmapImage>.ScrollViewer)content).Item3;
        // The expected position is the row's running offset, minus the current scroll offset,
        // minus 166.
        double scrollOffset = scrollViewer.scrollOffset.Value;
        double expectedOffset = offsetAcuRef.contents - scrollOffset - 166.0;
        // The shift clamps the picker's top margin, expectedOffset + shift, to the range 37 to
        // 200. For example, an expected offset of 184 gives a shift of 0, 250 gives -50 so the top
        // is 200, and 10 gives +27 so the top is 37.
        double shift = Math.Max(Math.Min(0.0, 200.0 - expectedOffset), 37.0 - expectedOffset);
        colorPickerTopMargin.OnNext(expectedOffset + shift);
        // The arrow moves opposite to the clamping shift, so it stays level with the row: a shift
        // of -50 gives 273 and a shift of 0 gives 223.
        colorPickerArrorVerticalOffset.OnNext(223.0 - shift);
        // Replaces the picker's shared target, so later picks go to this row and no longer to the
        // row clicked before it.
        colorPickerColorSetter.contents = new ColorSetter(color);
        // The picker is hidden and then shown, so it is shown afresh with the new margins and
        // target even if it was already open. The result of the show action is returned as this
        // handler's result.
        picker.hideAction.Invoke(null);
        return picker.showAction.Invoke(null);
      }
    }

    [System.Serializable]
    internal sealed class MouseDownFilterHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, bool>
    {
        internal MouseDownFilterHandler(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override bool Invoke(CrossPlatformUI.MouseArgs args)
      {
        // The result is only the current isPro value, and the mouse arguments are ignored.
        return this.@this.pars.isPro.Value;
      }
    }

    /// <summary>
    /// Appends each child it receives to the grid's children subject, the same way ChildAdder does.
    /// </summary>
    [System.Serializable]
    internal sealed class ChildAdderForContent<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit>
    {
      public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren;
      internal ChildAdderForContent(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren)
      {
        this.gridChildren = gridChildren;
      }
      public override Unit Invoke(CrossPlatformUI.Content<Key, NativeBitmapImage> child)
      {
        CrossPlatformUI.addChild<Key, NativeBitmapImage>(gridChildren, child);
        return null;
      }
    }

    /// <summary>
    /// Re-resolves the stored per-language label for every new resolver function, the same way
    /// LanguageTextUpdater does.
    /// </summary>
    [System.Serializable]
    internal sealed class LanguageTextUpdaterSecond : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
    {
      public FSharpList<Tuple<ViewModel.Lang, string>> text;
      public CrossPlatformUI.TextBlock tb;
      internal LanguageTextUpdaterSecond(FSharpList<Tuple<ViewModel.Lang, string>> text, CrossPlatformUI.TextBlock tb)
      {
        this.text = text;
        this.tb = tb;
      }
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString)
      {
        tb.text.OnNext(getString.Invoke(text));
        return null;
      }
    }

    /// <summary>
    /// Sets the grid margin to (12, top, 0, 7) for every offset emitted.
    /// </summary>
    [System.Serializable]
    internal sealed class ContainerOffsetBinder<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
    {
      public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
      internal ContainerOffsetBinder(CrossPlatformUI.Container<Key, NativeBitmapImage> grid)
      {
        this.grid = grid;
      }
      public override Unit Invoke(double top)
      {
        grid.margin.OnNext(Tuple.Create(12.0, top, 0.0, 7.0));
        return null;
      }
    }

    /// <summary>
    /// Forwards each boolean into the captured subject.
    /// </summary>
    [System.Serializable]
    internal sealed class BoolSubjectSetterAlt : FSharpFunc<bool, Unit>
    {
      [System.Diagnostics.DebuggerBrowsableAttribute(
      System.Diagnostics.DebuggerBrowsableState.Never)]
      public BehaviorSubject<bool> objectArg;
      internal BoolSubjectSetterAlt(BehaviorSubject<bool> objectArg)
      {
        this.objectArg = objectArg;
      }
      public override Unit Invoke(bool value)
      {
        objectArg.OnNext(value);
        return null;
      }
    }

    /// <summary>
    /// Advances the running offset by 22 + 7 = 29 when the row is visible, so 100 becomes 129. When
    /// the row is hidden, the offset is returned unchanged.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetCombiner2 : FSharpFunc<Tuple<bool, double>, double>
    {
      internal OffsetCombiner2()
      {
      }
      public override double Invoke(Tuple<bool, double> tupledArg)
      {
        bool visible = tupledArg.Item1;
        double offset = tupledArg.Item2;
        if (visible)
        {
          return offset + (22.0 + 7.0);
        }
        return offset;
      }
      internal static readonly OffsetCombiner2 Instance = new OffsetCombiner2();
    }

    /// <summary>
    /// Passes the optional width straight through to the text block's maxWidth, so None is
    /// forwarded as None rather than turned into a number.
    /// </summary>
    [System.Serializable]
    internal sealed class MaxWidthSetter : FSharpFunc<FSharpOption<double>, Unit>
    {
      public CrossPlatformUI.TextBlock tb;
      internal MaxWidthSetter(CrossPlatformUI.TextBlock tb)
      {
        this.tb = tb;
      }
      public override Unit Invoke(FSharpOption<double> w)
      {
        tb.maxWidth.OnNext(w);
        return null;
      }
    }

    [System.Serializable]
    internal sealed partial class ContainerSizeObserver<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
    {
      /// <summary>
      /// Container whose layout this observer updates from the emitted pair of sizes.
      /// </summary>
      public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;
    }

  }
}

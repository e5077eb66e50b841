/*
 * Holds the F# closure objects used by the toolbar window for inset arithmetic, scale checks,
 * debug text, window position, visibility and menu margins. Printf format strings yield curried
 * functions, and the InsetsFormat, PositionFormat and CompareFormat chains take one argument per
 * stage until the final string comes out. Inset tuples are read as left, right, top and bottom.
 * The dl closure threads a running vertical offset through named "Parent" containers: it
 * subscribes a MarginSetter to the incoming offset stream and returns a stream that adds that
 * container's height, so the result can feed the next container.
 */
using CrossPlatformUI;
using EpicPenCommonUtils;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using ViewModel;

public static partial class ToolbarWindow
{
    internal sealed partial class cq : FSharpFunc<Tuple<int, int, int, int>, Tuple<int, int, int, int>>
    {
        /// <summary>
        /// Adds fixed offsets to three of the four inset values and keeps the third as it is. For
        /// example, (10, 20, 30, 40) becomes (550, 574, 30, 630).
        /// </summary>
        public override Tuple<int, int, int, int> Invoke(Tuple<int, int, int, int> tupledArg)
        {
            int item = tupledArg.Item1;
            int item2 = tupledArg.Item2;
            int item3 = tupledArg.Item3;
            int num = tupledArg.Item4;
            return new Tuple<int, int, int, int>(item + 540, item2 + 554, item3, num + 590);
        }

        /// <summary>
        /// Single shared instance; the closure captures nothing, so one object serves every caller.
        /// </summary>
        internal static readonly cq anq = new cq();
    }

    [Serializable]
    internal sealed class cr : FSharpFunc<double, bool>
    {
        [DebuggerNonUserCode]
        internal cr()
        {
        }

        /// <summary>
        /// True only when the scale is strictly above 1.0. Exactly 1.0 gives false, and so does
        /// NaN, because comparisons with NaN are false.
        /// </summary>
        public override bool Invoke(double scale)
        {
            return scale > 1.0;
        }

        internal static readonly cr anr = new cr();
    }

    [Serializable]
    internal sealed class InsetsFormat1 : FSharpFunc<double, string>
    {
        /// <summary>
        /// Final stage of the inset format chain; it holds the closure that still waits for the
        /// scale.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<double, string> clo5;

        [DebuggerNonUserCode]
        internal InsetsFormat1(FSharpFunc<double, string> clo5)
        {
            this.clo5 = clo5;
        }

        /// <summary>
        /// Applies the last argument, the scale, and returns the finished text.
        /// </summary>
        public override string Invoke(double arg50)
        {
            return this.clo5.Invoke(arg50);
        }
    }

    [Serializable]
    internal sealed class InsetsFormat2 : FSharpFunc<int, FSharpFunc<double, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<double, string>> clo4;

        [DebuggerNonUserCode]
        internal InsetsFormat2(FSharpFunc<int, FSharpFunc<double, string>> clo4)
        {
            this.clo4 = clo4;
        }

        /// <summary>
        /// Applies the fourth int to the wrapped closure and wraps the result in InsetsFormat1,
        /// which expects the double.
        /// </summary>
        public override FSharpFunc<double, string> Invoke(int arg40)
        {
            FSharpFunc<double, string> clo = this.clo4.Invoke(arg40);
            return new InsetsFormat1(clo);
        }
    }

    [Serializable]
    internal sealed class InsetsFormat3 : FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>> clo3;

        [DebuggerNonUserCode]
        internal InsetsFormat3(FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>> clo3)
        {
            this.clo3 = clo3;
        }

        /// <summary>
        /// Each stage applies one int to the closure it holds and wraps the remaining function in
        /// the next smaller stage. InsetsFormat5 through InsetsFormat1 therefore take four ints and
        /// then a double.
        /// </summary>
        public override FSharpFunc<int, FSharpFunc<double, string>> Invoke(int arg30)
        {
            FSharpFunc<int, FSharpFunc<double, string>> clo = this.clo3.Invoke(arg30);
            return new InsetsFormat2(clo);
        }
    }

    [Serializable]
    internal sealed class InsetsFormat4 : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>> clo2;

        [DebuggerNonUserCode]
        internal InsetsFormat4(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>> clo2)
        {
            this.clo2 = clo2;
        }

        public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>> Invoke(int arg20)
        {
            FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>> clo = this.clo2.Invoke(arg20);
            return new InsetsFormat3(clo);
        }
    }

    [Serializable]
    internal sealed class InsetsFormat5 : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>> clo1;

        [DebuggerNonUserCode]
        internal InsetsFormat5(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>> clo1)
        {
            this.clo1 = clo1;
        }

        public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>> Invoke(int arg10)
        {
            FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>> clo = this.clo1.Invoke(arg10);
            return new InsetsFormat4(clo);
        }
    }

    [Serializable]
    internal sealed class cx : FSharpFunc<Tuple<double, Tuple<int, int, int, int>>, Unit>
    {
        /// <summary>
        /// Curried setter: the first argument names the text block and the second is the text to
        /// show.
        /// </summary>
        public FSharpFunc<string, FSharpFunc<string, Unit>> getTextBlockSetter;

        [DebuggerNonUserCode]
        internal cx(FSharpFunc<string, FSharpFunc<string, Unit>> getTextBlockSetter)
        {
            this.getTextBlockSetter = getTextBlockSetter;
        }

        /// <summary>
        /// Builds one debug string from the UI scale and the inset tuple and writes it to two text
        /// blocks.
        /// </summary>
        public override Unit Invoke(Tuple<double, Tuple<int, int, int, int>> tupledArg)
        {
            double item = tupledArg.Item1;
            Tuple<int, int, int, int> item2 = tupledArg.Item2;
            Tuple<int, int, int, int> tuple = item2;
            // Items are read out of order, but they are passed to the format below as Item1,
            // Item2, Item3 and Item4, which matches the left, right, top and bottom labels.
            int item3 = tuple.Item3;
            int item4 = tuple.Item2;
            int item5 = tuple.Item1;
            int item6 = tuple.Item4;
            // The %i and %f placeholders make the formatter a curried function of four ints and
            // then a double; %f prints six decimals.
            FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>> moveInvoker = PrintfModule.PrintFormatToString<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>>>(new PrintfFormat<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<double, string>>>>>, Unit, string, string, Tuple<int, int, int, int, double>>("left: %i\nright: %i\ntop: %i\nbottom: %i\n\nuiScale: %f"));
            // Applies all five arguments in one call through the wrapper chain. For a scale of 1.5
            // with insets (10, 20, 30, 40), the text is "left: 10\nright: 20\ntop: 30\nbottom:
            // 40\n\nuiScale: 1.500000".
            string arg = FSharpFunc<int, int>.InvokeFast(new InsetsFormat5(moveInvoker), item5, item4, item3, item6, item);
            FSharpFunc<string, string>.InvokeFast(getTextBlockSetter, "debugTextBlock1", arg);
            // The same text goes to both blocks; the second call's Unit result is what Invoke
            // returns.
            return FSharpFunc<string, string>.InvokeFast(getTextBlockSetter, "debugTextBlock2", arg);
        }
    }

    [Serializable]
    internal sealed class cy<Key, NativeBitmapImage> : FSharpFunc<string, Unit>
    {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal cy(CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.winPars = winPars;
            this.getContainer = getContainer;
        }

        /// <summary>
        /// Looks up the container by name and pushes the window parameters' ama value onto its
        /// visible subject, so subscribers see the new visibility.
        /// </summary>
        public override Unit Invoke(string name)
        {
            this.getContainer.Invoke(name).visible.OnNext(this.winPars.ama);
            // null is how F# Unit is represented at run time.
            return null;
        }
    }

    [Serializable]
    internal sealed class cz : FSharpFunc<Tuple<double, double>, Unit>
    {
        public ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal cz(ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Publishes the position to the tools view model as Some. The double-to-int casts truncate
        /// toward zero, so (12.7, -3.9) becomes (12, -3).
        /// </summary>
        public override Unit Invoke(Tuple<double, double> tupledArg)
        {
            double item = tupledArg.Item1;
            double item2 = tupledArg.Item2;
            this.toolsViewModel.WindowPosition.OnNext(FSharpOption<Tuple<int, int>>.Some(new Tuple<int, int>((int)item, (int)item2)));
            return null;
        }
    }

    [Serializable]
    internal sealed class PositionFormat1 : FSharpFunc<int, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, string> clo2;

        [DebuggerNonUserCode]
        internal PositionFormat1(FSharpFunc<int, string> clo2)
        {
            this.clo2 = clo2;
        }

        /// <summary>
        /// Last stage of the position format; it applies the second int and returns the text.
        /// </summary>
        public override string Invoke(int arg20)
        {
            return this.clo2.Invoke(arg20);
        }
    }

    [Serializable]
    internal sealed class PositionFormat2 : FSharpFunc<int, FSharpFunc<int, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, string>> clo1;

        [DebuggerNonUserCode]
        internal PositionFormat2(FSharpFunc<int, FSharpFunc<int, string>> clo1)
        {
            this.clo1 = clo1;
        }

        /// <summary>
        /// Applies the first int and wraps the closure that still needs the second coordinate.
        /// </summary>
        public override FSharpFunc<int, string> Invoke(int arg10)
        {
            FSharpFunc<int, string> clo = this.clo1.Invoke(arg10);
            return new PositionFormat1(clo);
        }
    }

    [Serializable]
    internal sealed class dc : FSharpFunc<FSharpOption<Tuple<int, int>>, Unit>
    {
        [DebuggerNonUserCode]
        internal dc()
        {
        }

        /// <summary>
        /// Writes the current window position to the trace output.
        /// </summary>
        public override Unit Invoke(FSharpOption<Tuple<int, int>> o)
        {
            FSharpOption<Tuple<int, int>> fSharpOption = o;
            // F# represents None as null, so this branch is the None case and only traces a fixed
            // message.
            if (fSharpOption == null)
            {
                Utils.trace(PrintfModule.PrintFormatToString<string>(new PrintfFormat<string, Unit, string, string, Unit>("WINDOW_POSITION: None")));
                return null;
            }
            FSharpOption<Tuple<int, int>> fSharpOption2 = fSharpOption;
            // Item2 is read first but passed second, so the trace prints the tuple in its own
            // order. Some((100, 200)) traces "WINDOW_POSITION: (100, 200)".
            int item = fSharpOption2.Value.Item2;
            int item2 = fSharpOption2.Value.Item1;
            FSharpFunc<int, FSharpFunc<int, string>> moveInvoker = PrintfModule.PrintFormatToString<FSharpFunc<int, FSharpFunc<int, string>>>(new PrintfFormat<FSharpFunc<int, FSharpFunc<int, string>>, Unit, string, string, Tuple<int, int>>("WINDOW_POSITION: (%i, %i)"));

            // Both coordinates are applied in one call through PositionFormat2 and
            // PositionFormat1.
            Utils.trace(FSharpFunc<int, int>.InvokeFast(new PositionFormat2(moveInvoker), item2, item));
            return null;
        }

        internal static readonly dc ans = new dc();
    }

    [Serializable]
    internal sealed class CompareFormat1 : FSharpFunc<bool, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> clo3;

        [DebuggerNonUserCode]
        internal CompareFormat1(FSharpFunc<bool, string> clo3)
        {
            this.clo3 = clo3;
        }

        /// <summary>
        /// Final stage of the comparison format; it applies the bool.
        /// </summary>
        public override string Invoke(bool arg30)
        {
            return this.clo3.Invoke(arg30);
        }
    }

    [Serializable]
    internal sealed class CompareFormat2 : FSharpFunc<double, FSharpFunc<bool, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<double, FSharpFunc<bool, string>> clo2;

        [DebuggerNonUserCode]
        internal CompareFormat2(FSharpFunc<double, FSharpFunc<bool, string>> clo2)
        {
            this.clo2 = clo2;
        }

        /// <summary>
        /// Applies the double and wraps the closure that still waits for the bool.
        /// </summary>
        public override FSharpFunc<bool, string> Invoke(double arg20)
        {
            FSharpFunc<bool, string> clo = this.clo2.Invoke(arg20);
            return new CompareFormat1(clo);
        }
    }

    [Serializable]
    internal sealed class CompareFormat3 : FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>> clo1;

        [DebuggerNonUserCode]
        internal CompareFormat3(FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>> clo1)
        {
            this.clo1 = clo1;
        }

        /// <summary>
        /// Applies the int and wraps the closure that still needs the double and the bool.
        /// </summary>
        public override FSharpFunc<double, FSharpFunc<bool, string>> Invoke(int arg10)
        {
            FSharpFunc<double, FSharpFunc<bool, string>> clo = this.clo1.Invoke(arg10);
            return new CompareFormat2(clo);
        }
    }

    [Serializable]
    internal sealed class dg : FSharpFunc<Tuple<Tuple<int, int, int, int>, double>, Tuple<bool, double>>
    {
        [DebuggerNonUserCode]
        internal dg()
        {
        }

        /// <summary>
        /// Compares only the second inset value with the given double. It traces that value, the
        /// double and whether the value is less than the double, then returns whether the value is
        /// greater, paired with the double unchanged.
        /// </summary>
        public override Tuple<bool, double> Invoke(Tuple<Tuple<int, int, int, int>, double> tupledArg)
        {
            Tuple<int, int, int, int> item = tupledArg.Item1;
            double item2 = tupledArg.Item2;
            Tuple<int, int, int, int> tuple = item;
            int item3 = tuple.Item2;
            FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>> moveInvoker = PrintfModule.PrintFormatToString<FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>>>(new PrintfFormat<FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>>, Unit, string, string, Tuple<int, double, bool>>("%i - %f - %b"));
            // With an inset value of 554 and a double of 500.0, the trace is "554 - 500.000000 -
            // false".
            Utils.trace(FSharpFunc<int, double>.InvokeFast(new CompareFormat3(moveInvoker), item3, item2, (double)item3 < item2));
            // For the same input the result is (true, 500.0). Equal values give false both here
            // and in the trace.
            return new Tuple<bool, double>((double)item3 > item2, item2);
        }

        internal static readonly dg ant = new dg();
    }

    [Serializable]
    internal sealed class MarginSetter<Key, NativeBitmapImage> : FSharpFunc<double, Unit>
    {
        /// <summary>
        /// Fields captured when the closure is built; each Invoke reuses them.
        /// </summary>
        public double menuWidth;
        public bool menuFitsRight;
        public Container<Key, NativeBitmapImage> container;

        [DebuggerNonUserCode]
        internal MarginSetter(double menuWidth, bool menuFitsRight, Container<Key, NativeBitmapImage> container)
        {
            this.menuWidth = menuWidth;
            this.menuFitsRight = menuFitsRight;
            this.container = container;
        }

        /// <summary>
        /// Pushes a new margin onto the container's margin subject, with the incoming value as the
        /// second element and zeros in the last two.
        /// </summary>
        public override Unit Invoke(double verticalMargin)
        {
            BehaviorSubject<Tuple<double, double, double, double>> margin = this.container.margin;
            double num;
            // When the menu fits to the right, no horizontal shift is needed and the first margin
            // is 0.
            if (this.menuFitsRight)
            {
                num = 0.0;
            }
            else
            {
                // Otherwise the menu width plus 32 (12 + 20) minus the container's current width.
                // A menu 200 wide in a container 150 wide gives 82. The width subject must hold
                // Some: reading Value of a None option, which is null, throws.
                num = this.menuWidth + 12.0 + 20.0 - this.container.width.Value.Value;
            }
            Tuple<double, double, double, double> value = new Tuple<double, double, double, double>(num, verticalMargin, 0.0, 0.0);
            margin.OnNext(value);
            return null;
        }
    }

    [Serializable]
    internal sealed class CombineWithHeight : FSharpFunc<IObservable<double>, IObservable<Tuple<FSharpOption<double>, double>>>
    {
        /// <summary>
        /// Subject holding the container height as an option; as a BehaviorSubject it replays its
        /// current value to new subscribers.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BehaviorSubject<FSharpOption<double>> source1;

        [DebuggerNonUserCode]
        internal CombineWithHeight(BehaviorSubject<FSharpOption<double>> source1)
        {
            this.source1 = source1;
        }

        public override IObservable<Tuple<FSharpOption<double>, double>> Invoke(IObservable<double> source2)
        {
            // Emits a pair each time either side changes, once both have a value. Because the
            // BehaviorSubject already holds a value, pairs start with the first item from source2.
            return ObservableModule.combineLatest(this.source1, source2);
        }
    }

    [Serializable]
    internal sealed class AddTo : FSharpFunc<double, double>
    {
        /// <summary>
        /// Captured addend.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public double x;

        [DebuggerNonUserCode]
        internal AddTo(double x)
        {
            this.x = x;
        }

        public override double Invoke(double y)
        {
            return this.x + y;
        }
    }

    [Serializable]
    internal sealed class AddHeight : FSharpFunc<Tuple<FSharpOption<double>, double>, double>
    {
        [DebuggerNonUserCode]
        internal AddHeight()
        {
        }

        /// <summary>
        /// Sums the optional height and the offset, treating None as 0. (Some 40.0, 10.0) gives
        /// 50.0, and (None, 10.0) gives 10.0.
        /// </summary>
        public override double Invoke(Tuple<FSharpOption<double>, double> tupledArg)
        {
            FSharpOption<double> item = tupledArg.Item1;
            double item2 = tupledArg.Item2;
            FSharpOption<double> fSharpOption = item;
            double num = OptionModule.DefaultValue(0.0, fSharpOption);
            double y = item2;
            // Evaluates offset plus height through AddTo.
            return new AddTo(y).Invoke(num);
        }

        /// <summary>
        /// Stateless, so one instance is shared.
        /// </summary>
        internal static readonly AddHeight Instance = new AddHeight();
    }

    [Serializable]
    internal sealed class dl<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<IObservable<double>, string, IObservable<double>>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpFunc<IDisposable, Unit> handleDis;
        public double menuWidth;
        public bool menuFitsRight;

        [DebuggerNonUserCode]
        internal dl(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<IDisposable, Unit> handleDis, double menuWidth, bool menuFitsRight)
        {
            this.getContainer = getContainer;
            this.handleDis = handleDis;
            this.menuWidth = menuWidth;
            this.menuFitsRight = menuFitsRight;
        }

        /// <summary>
        /// For a name such as "pens", works on the container named "pensParent".
        /// </summary>
        public override IObservable<double> Invoke(IObservable<double> state, string name)
        {
            Container<Key, NativeBitmapImage> container = this.getContainer.Invoke(name + "Parent");
            IObservable<double> state2 = state;
            // Every offset that arrives on the state stream becomes this container's vertical
            // margin through MarginSetter.
            IDisposable arg = Utils.robustSubscribe(new MarginSetter<Key, NativeBitmapImage>(this.menuWidth, this.menuFitsRight, container), state2);
            // The subscription is handed to handleDis; the closure keeps no reference to it.
            this.handleDis.Invoke(arg);
            IObservable<double> source = state;
            // Pairs the container's height with each incoming offset.
            IObservable<Tuple<FSharpOption<double>, double>> source2 = new CombineWithHeight(container.height).Invoke(source);
            // The returned stream carries offset plus height. With an incoming 0 and a height of
            // 30, this container's margin top is 0 and the next container receives 30.
            return ObservableModule.map(AddHeight.Instance, source2);
        }
    }

    [Serializable]
    internal sealed partial class dm<Key, NativeBitmapImage> : FSharpFunc<double, Unit>
    {
        /// <summary>
        /// Function from a name to a grid container, captured at construction.
        /// </summary>
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        [DebuggerNonUserCode]
        internal dm(FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.getGridContainer = getGridContainer;
        }
    }
}

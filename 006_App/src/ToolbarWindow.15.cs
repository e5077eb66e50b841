/*
 * Holds the toolbar window's small function objects. Each one derives from FSharpFunc, keeps the
 * state it needs in public fields set by its constructor, and does its work in Invoke. One group
 * routes UI events into shared Rx subjects: hover and press handlers push a MenuButtons value, and
 * the side-menu and visibility handlers push booleans into BehaviorSubjects. Another group reads
 * an optional four-int screen-edge tuple, either to test its second item or to trace all four
 * items; the predicates return false for None. The rest chain two functions, no-op a MenuButtons
 * value, build a curried four-int formatter, set shared ref cells, or dispose every entry of a
 * shared disposable list and then empty it.
 */
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.IO;
using CrossPlatformUI;
using Microsoft.FSharp.Collections;

public static partial class ToolbarWindow
{
    [Serializable]
    internal sealed class ScreenEdgeBeyondLimit : FSharpFunc<FSharpOption<Tuple<int, int, int, int>>, bool>
    {
        [DebuggerNonUserCode]
        internal ScreenEdgeBeyondLimit()
        {
        }

        /// <summary>
        /// Reads only Item2 of the tuple and tests it against the fixed threshold 282. For example,
        /// Some(0, 283, 0, 0) gives true, while Some(0, 282, 0, 0) gives false because the
        /// comparison is strict.
        /// </summary>
        public override bool Invoke(FSharpOption<Tuple<int, int, int, int>> screenEdgeDis)
        {
            FSharpOption<Tuple<int, int, int, int>> arg = screenEdgeDis;
            bool result;
            // None arrives as a null FSharpOption, so this null check is the None branch. An
            // absent measurement counts as not beyond the limit.
            if (arg != null)
            {
                FSharpOption<Tuple<int, int, int, int>> arg2 = arg;
                int num = arg2.Value.Item2;
                result = (num > 282);
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The function captures no state, so one shared instance serves every caller.
        /// </summary>
        internal static readonly ScreenEdgeBeyondLimit Instance = new ScreenEdgeBeyondLimit();
    }

    [Serializable]
    internal sealed class SubjectPulse : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Reactive.Subjects.Subject<Unit> objectArg;

        [DebuggerNonUserCode]
        internal SubjectPulse(System.Reactive.Subjects.Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        /// <summary>
        /// Forwards the unit value to the subject, so each call produces exactly one OnNext for the
        /// subject's subscribers. The null return is F#'s Unit value.
        /// </summary>
        public override Unit Invoke(Unit arg00)
        {
            objectArg.OnNext(arg00);
            return null;
        }
    }

    [Serializable]
    internal sealed class HoverOtherButtonHandler : FSharpFunc<Unit, Unit>
    {
        public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        [DebuggerNonUserCode]
        internal HoverOtherButtonHandler(System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Publishes a fixed OtherButton value, so subscribers cannot tell which call site
            // fired it.
            this.buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
            return null;
        }
    }

    [Serializable]
    internal sealed class MarketingPopUpForwarder<NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit>
    {
        public FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopUp;

        [DebuggerNonUserCode]
        internal MarketingPopUpForwarder(FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopUp)
        {
            this.showMarketingPopUp = showMarketingPopUp;
        }

        /// <summary>
        /// Rebuilds the parameters from p's six fields, in their original order, into a new
        /// ProButtonParams. It then passes that new object, not p itself, to the stored popup
        /// callback and returns the callback's result.
        /// </summary>
        public override Unit Invoke(ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> p)
        {
            ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> d = new ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>(p.arx, p.ary, p.arz, p.asa, p.asb, p.asc);
            FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> arg10_ = this.showMarketingPopUp;
            return arg10_.Invoke(d);
        }
    }

    [Serializable]
    internal sealed class ScreenEdgeBeyondCheck : FSharpFunc<FSharpOption<Tuple<int, int, int, int>>, bool>
    {
        [DebuggerNonUserCode]
        internal ScreenEdgeBeyondCheck()
        {
        }

        /// <summary>
        /// Runs the same test as ScreenEdgeBeyondLimit: Some with Item2 greater than 282 gives
        /// true, and anything else gives false. Any change to the threshold has to be made in both
        /// classes if they are to stay in agreement.
        /// </summary>
        public override bool Invoke(FSharpOption<Tuple<int, int, int, int>> screenEdgeDis)
        {
            FSharpOption<Tuple<int, int, int, int>> arg = screenEdgeDis;
            bool result;
            if (arg != null)
            {
                FSharpOption<Tuple<int, int, int, int>> arg2 = arg;
                int num = arg2.Value.Item2;
                result = (num > 282);
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// A stateless shared instance, like the one in ScreenEdgeBeyondLimit.
        /// </summary>
        internal static readonly ScreenEdgeBeyondCheck Instance = new ScreenEdgeBeyondCheck();
    }

    [Serializable]
    internal sealed class AdvertisingPressHandler : FSharpFunc<Unit, Unit>
    {
        public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;

        [DebuggerNonUserCode]
        internal AdvertisingPressHandler(System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }

        /// <summary>
        /// Each press becomes one Advertising value on the pressed subject. The same subject may
        /// carry other buttons' values, so subscribers tell presses apart by the value.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            this.buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.Advertising);
            return null;
        }
    }

    [Serializable]
    internal sealed class AdvertisingHoverHandler : FSharpFunc<Unit, Unit>
    {
        public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        [DebuggerNonUserCode]
        internal AdvertisingHoverHandler(System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        /// <summary>
        /// The hover counterpart of AdvertisingPressHandler. It writes to the hovered subject
        /// instead of the pressed one.
        /// </summary>
        public override Unit Invoke(Unit unitVar0)
        {
            this.buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.Advertising);
            return null;
        }
    }

    [Serializable]
    internal sealed class StreamImageLoader<Key, NativeBitmapImage> : FSharpFunc<Stream, NativeBitmapImage>
    {
        /// <summary>
        /// Holds the window parameters. Only their alm function is used here, and it is read on
        /// each Invoke rather than copied at construction.
        /// </summary>
        public ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars;

        [DebuggerNonUserCode]
        internal StreamImageLoader(ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars)
        {
            this.winPars = winPars;
        }

        /// <summary>
        /// Pairs the stream with an empty string and passes the pair to alm. Whatever image alm
        /// returns is returned unchanged. The stream is neither read nor closed here.
        /// </summary>
        public override NativeBitmapImage Invoke(Stream s)
        {
            return this.winPars.alm.Invoke(new Tuple<string, Stream>("", s));
        }
    }

    [Serializable]
    internal sealed class MenuButtonEquals : FSharpFunc<ToolbarButtonUtils.MenuButtons, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ToolbarButtonUtils.MenuButtons x;

        [DebuggerNonUserCode]
        internal MenuButtonEquals(ToolbarButtonUtils.MenuButtons x)
        {
            this.x = x;
        }

        /// <summary>
        /// Compares with F# generic equality, so two MenuButtons values match when they are
        /// structurally equal.
        /// </summary>
        public override bool Invoke(ToolbarButtonUtils.MenuButtons y)
        {
            return this.x.Equals(y, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    [Serializable]
    internal sealed class BoolNegation : FSharpFunc<bool, bool>
    {
        [DebuggerNonUserCode]
        internal BoolNegation()
        {
        }

        public override bool Invoke(bool value)
        {
            // A stateless negation step, used as the second function of ComposedPredicate when an
            // inverted test is needed.
            return !value;
        }

        internal static readonly BoolNegation Instance = new BoolNegation();
    }

    [Serializable]
    internal sealed class ComposedPredicate : FSharpFunc<ToolbarButtonUtils.MenuButtons, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> func1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, bool> func2;

        [DebuggerNonUserCode]
        internal ComposedPredicate(FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> func1, FSharpFunc<bool, bool> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        /// <summary>
        /// Applies func1 first and then feeds its bool to func2. With MenuButtonEquals(x) as func1
        /// and BoolNegation.Instance as func2, the result is true for every button except x.
        /// </summary>
        public override bool Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class NoOpMenuButtonHandler : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit>
    {
        [DebuggerNonUserCode]
        internal NoOpMenuButtonHandler()
        {
        }

        /// <summary>
        /// Ignores the button and returns Unit, for places that need a handler that does nothing.
        /// </summary>
        public override Unit Invoke(ToolbarButtonUtils.MenuButtons _arg1)
        {
            return null;
        }

        internal static readonly NoOpMenuButtonHandler Instance = new NoOpMenuButtonHandler();
    }

    [Serializable]
    internal sealed class ComposedMenuButtonAction : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit> func1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;

        [DebuggerNonUserCode]
        internal ComposedMenuButtonAction(FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        /// <summary>
        /// Runs func1 on the button for its side effects, then passes the resulting Unit to func2.
        /// The order is fixed: func2 never runs before func1, and it does not run at all if func1
        /// throws.
        /// </summary>
        public override Unit Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class NoOpMenuButtonAction : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit>
    {
        [DebuggerNonUserCode]
        internal NoOpMenuButtonAction()
        {
        }

        /// <summary>
        /// Has the same behaviour as NoOpMenuButtonHandler: the argument is discarded and Unit is
        /// returned.
        /// </summary>
        public override Unit Invoke(ToolbarButtonUtils.MenuButtons _arg1)
        {
            return null;
        }

        internal static readonly NoOpMenuButtonAction Instance = new NoOpMenuButtonAction();
    }

    [Serializable]
    internal sealed class ChainedMenuButtonAction : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit> func1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;

        [DebuggerNonUserCode]
        internal ChainedMenuButtonAction(FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            // Sequences two actions exactly as ComposedMenuButtonAction does, first func1(x) and
            // then func2 on its Unit result.
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class ShowSideMenuHandler : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// A BehaviorSubject keeps its latest value, so anyone who subscribes after this handler
        /// has run still sees true at once.
        /// </summary>
        public System.Reactive.Subjects.BehaviorSubject<bool> sideMenuVisible;

        [DebuggerNonUserCode]
        internal ShowSideMenuHandler(System.Reactive.Subjects.BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            this.sideMenuVisible.OnNext(true);
            return null;
        }
    }

    [Serializable]
    internal sealed class HideSideMenuHandler : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit>
    {
        public System.Reactive.Subjects.BehaviorSubject<bool> sideMenuVisible;

        [DebuggerNonUserCode]
        internal HideSideMenuHandler(System.Reactive.Subjects.BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }

        /// <summary>
        /// Ignores which button triggered it and always publishes false, closing the side menu for
        /// any MenuButtons value. Together with ShowSideMenuHandler this makes the subject the
        /// single source of the menu's visibility.
        /// </summary>
        public override Unit Invoke(ToolbarButtonUtils.MenuButtons _arg9)
        {
            this.sideMenuVisible.OnNext(false);
            return null;
        }
    }

    [Serializable]
    internal sealed class SlidingMenuVisibilityHandler<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        [DebuggerNonUserCode]
        internal SlidingMenuVisibilityHandler(FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.getGridContainer = getGridContainer;
        }

        /// <summary>
        /// Looks up the container named "slidingMenuGrid" on every call rather than caching it, so
        /// the flag goes to whatever container the lookup returns at that moment. The flag is then
        /// pushed into that container's visible subject.
        /// </summary>
        public override Unit Invoke(bool visible)
        {
            System.Reactive.Subjects.BehaviorSubject<bool> arg20_0 = this.getGridContainer.Invoke("slidingMenuGrid").visible;
            bool objectArg = visible;
            arg20_0.OnNext(objectArg);
            return null;
        }
    }

    [Serializable]
    internal sealed class FormatIntClosure : FSharpFunc<int, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, string> innerFormatter;

        [DebuggerNonUserCode]
        internal FormatIntClosure(FSharpFunc<int, string> _innerFormatter)
        {
            this.innerFormatter = _innerFormatter;
        }

        public override string Invoke(int arg40)
        {
            return this.innerFormatter.Invoke(arg40);
        }
    }

    [Serializable]
    internal sealed class CurriedFormatterTwo : FSharpFunc<int, FSharpFunc<int, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, string>> middleFormatter;

        [DebuggerNonUserCode]
        internal CurriedFormatterTwo(FSharpFunc<int, FSharpFunc<int, string>> _middleFormatter)
        {
            this.middleFormatter = _middleFormatter;
        }

        /// <summary>
        /// Applies the third int, then wraps the remaining one-argument function so that the final
        /// step goes through FormatIntClosure.
        /// </summary>
        public override FSharpFunc<int, string> Invoke(int arg30)
        {
            FSharpFunc<int, string> clo = this.middleFormatter.Invoke(arg30);
            return new ToolbarWindow.FormatIntClosure(clo);
        }
    }

    [Serializable]
    internal sealed class CurriedFormatterThree : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> outerFormatter;

        [DebuggerNonUserCode]
        internal CurriedFormatterThree(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> _outerFormatter)
        {
            this.outerFormatter = _outerFormatter;
        }

        /// <summary>
        /// Applies the second int and wraps the rest in CurriedFormatterTwo.
        /// </summary>
        public override FSharpFunc<int, FSharpFunc<int, string>> Invoke(int arg20)
        {
            FSharpFunc<int, FSharpFunc<int, string>> clo = this.outerFormatter.Invoke(arg20);
            return new ToolbarWindow.CurriedFormatterTwo(clo);
        }
    }

    [Serializable]
    internal sealed class CurriedFormatterFour : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> outermostFormatter;

        [DebuggerNonUserCode]
        internal CurriedFormatterFour(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> _outermostFormatter)
        {
            this.outermostFormatter = _outermostFormatter;
        }

        /// <summary>
        /// Applies the first int and wraps the rest in CurriedFormatterThree. Four calls in a row
        /// therefore reach a string, one int per level.
        /// </summary>
        public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> Invoke(int arg10)
        {
            FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>> clo = this.outermostFormatter.Invoke(arg10);
            return new ToolbarWindow.CurriedFormatterThree(clo);
        }
    }

    [Serializable]
    internal sealed class ScreenEdgeDistanceTracer : FSharpFunc<FSharpOption<Tuple<int, int, int, int>>, Unit>
    {
        [DebuggerNonUserCode]
        internal ScreenEdgeDistanceTracer()
        {
        }

        /// <summary>
        /// Traces the four distances as one line in the order Item1, Item2, Item3, Item4. For
        /// example, Some(10, 20, 30, 40) traces "toolBarWindow.screenEdgeDist 10, 20 - 30, 40".
        /// None traces a fixed NONE message instead.
        /// </summary>
        public override Unit Invoke(FSharpOption<Tuple<int, int, int, int>> screenEdgeDis)
        {
            FSharpOption<Tuple<int, int, int, int>> arg00 = screenEdgeDis;
            Unit result;
            if (arg00 != null)
            {
                FSharpOption<Tuple<int, int, int, int>> arg2 = arg00;
                // The items are read into locals out of order, but the invocation chain below
                // still applies them in the order Item1, Item2, Item3, Item4, which is what puts
                // them into the format's slots.
                int num = arg2.Value.Item3;
                int num2 = arg2.Value.Item2;
                int arg = arg2.Value.Item1;
                int arg2_ = arg2.Value.Item4;
                // The printf format is curried over four ints, so each Invoke call fills the next
                // %i.
                FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>> arg3_ = PrintfModule.PrintFormatToString<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>>(new PrintfFormat<FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, string>>>>, Unit, string, string, Tuple<int, int, int, int>>("toolBarWindow.screenEdgeDist %i, %i - %i, %i"));
                EpicPenCommonUtils.Utils.trace(arg3_.Invoke(arg).Invoke(num2).Invoke(num).Invoke(arg2_));
                result = null;
            }
            else
            {
                EpicPenCommonUtils.Utils.trace(PrintfModule.PrintFormatToString<string>(new PrintfFormat<string, Unit, string, string, Unit>("toolBarWindow.screenEdgeDist NONE")));
                result = null;
            }
            return result;
        }

        internal static readonly ScreenEdgeDistanceTracer Instance = new ScreenEdgeDistanceTracer();
    }

    [Serializable]
    internal sealed class DisposeAllList : FSharpFunc<FSharpList<IDisposable>, Unit>
    {
        [DebuggerNonUserCode]
        internal DisposeAllList()
        {
        }

        /// <summary>
        /// Walks the F# list node by node. The empty list is the only node whose TailOrNull is
        /// null, so the loop stops there after disposing every real element, front to back. For [a;
        /// b], it disposes a, then b, then finds the empty node's null tail and exits. An empty
        /// input disposes nothing.
        /// </summary>
        public override Unit Invoke(FSharpList<IDisposable> list)
        {
            FSharpList<IDisposable> arg = list;
            while (true)
            {
                FSharpList<IDisposable> arg2 = arg.TailOrNull;
                FSharpList<IDisposable> arg3 = arg2;
                if (arg3 == null)
                {
                    break;
                }
                IDisposable arg4 = arg.HeadOrDefault;
                // Each element is disposed exactly once per call. If a Dispose throws, the loop
                // stops and the later elements stay undisposed.
                arg4.Dispose();
                arg = arg2;
            }
            return null;
        }

        internal static readonly DisposeAllList Instance = new DisposeAllList();
    }

    [Serializable]
    internal sealed class DisposablesReset : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// A ref cell shared with the code that adds disposables, so the reset below sees every
        /// entry added so far.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> disposables;

        [DebuggerNonUserCode]
        internal DisposablesReset(FSharpRef<FSharpList<IDisposable>> disposables)
        {
            this.disposables = disposables;
        }

        /// <summary>
        /// Disposes every entry first and only then replaces the cell's contents with the empty
        /// list. A second call therefore finds nothing left to dispose. If a Dispose throws, the
        /// cell is not cleared.
        /// </summary>
        public override Unit Invoke(Unit _arg10)
        {
            FSharpList<IDisposable> list = Operators.op_Dereference<FSharpList<IDisposable>>(this.disposables);
            ToolbarWindow.DisposeAllList.Instance.Invoke(list);
            Operators.op_ColonEquals<FSharpList<IDisposable>>(this.disposables, FSharpList<IDisposable>.Empty);
            return null;
        }
    }

    [Serializable]
    internal sealed class ScaleBelowEdgeTest : FSharpFunc<Tuple<FSharpOption<Tuple<int, int, int, int>>, double>, bool>
    {
        [DebuggerNonUserCode]
        internal ScaleBelowEdgeTest()
        {
        }

        /// <summary>
        /// Takes an optional edge tuple and a double, and returns true only when the double is
        /// strictly less than the tuple's Item2. For example, (Some(0, 300, 0, 0), 250.5) gives
        /// true and (Some(0, 300, 0, 0), 300.0) gives false. None always gives false, whatever the
        /// double is.
        /// </summary>
        public override bool Invoke(Tuple<FSharpOption<Tuple<int, int, int, int>>, double> tupledArg)
        {
            FSharpOption<Tuple<int, int, int, int>> option = tupledArg.Item1;
            double ctx = tupledArg.Item2;
            FSharpOption<Tuple<int, int, int, int>> arg = option;
            bool result;
            if (arg != null)
            {
                FSharpOption<Tuple<int, int, int, int>> arg2 = arg;
                int num = arg2.Value.Item2;
                // The int Item2 is widened to double before the comparison, so fractional values
                // compare exactly against it.
                result = (ctx < num);
            }
            else
            {
                result = false;
            }
            return result;
        }

        internal static readonly ScaleBelowEdgeTest Instance = new ScaleBelowEdgeTest();
    }

    [Serializable]
    internal sealed class VisibilityPublisher : FSharpFunc<bool, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Reactive.Subjects.BehaviorSubject<bool> objectArg;

        [DebuggerNonUserCode]
        internal VisibilityPublisher(System.Reactive.Subjects.BehaviorSubject<bool> objectArg)
        {
            this.objectArg = objectArg;
        }

        /// <summary>
        /// Publishes the given boolean unchanged.
        /// </summary>
        public override Unit Invoke(bool arg00)
        {
            objectArg.OnNext(arg00);
            return null;
        }
    }

    [Serializable]
    internal sealed class CanMenuFitRightSetter : FSharpFunc<bool, Unit>
    {
        /// <summary>
        /// A ref cell shared with the code that later reads whether the menu can fit to the right.
        /// Writing to it here updates what those readers see.
        /// </summary>
        public FSharpRef<bool> canMenuFitRightVal;

        [DebuggerNonUserCode]
        internal CanMenuFitRightSetter(FSharpRef<bool> canMenuFitRightVal)
        {
            this.canMenuFitRightVal = canMenuFitRightVal;
        }

        /// <summary>
        /// Overwrites the shared flag with the latest value. Repeated calls keep only the last
        /// value.
        /// </summary>
        public override Unit Invoke(bool fitRight)
        {
            Operators.op_ColonEquals<bool>(this.canMenuFitRightVal, fitRight);
            return null;
        }
    }

    [Serializable]
    internal sealed partial class GridContainerFlagHandler<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, bool>, Unit>
    {
        /// <summary>
        /// The lookup from a name to a grid container, kept so the handler can find containers by
        /// name when it is invoked.
        /// </summary>
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        [DebuggerNonUserCode]
        internal GridContainerFlagHandler(FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.getGridContainer = getGridContainer;
        }
    }
}

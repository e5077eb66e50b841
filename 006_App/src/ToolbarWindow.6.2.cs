/*
 * Small function objects that the toolbar window wires into its reactive UI. One of them
 * recomputes the toolbar's background height, the top margins of the colors and sliding-menu
 * grids, and the color picker's height, all from a toggle flag, two layout flags and several
 * window options. Others push fixed button values or visibility flags into subjects, test or
 * compose button predicates, and forward values to handlers. Four classes let a four-integer trace
 * format be applied one argument at a time, and the last two dispose every item of a list of
 * disposables.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using ToolbarButtonUtils;
using CrossPlatformUI;
using ColorPickerControl;
using EpicPenCommonUtils;

public static partial class ToolbarWindow
{
    internal sealed partial class fa<Key,NativeBitmapImage> : FSharpFunc<Tuple<bool,Tuple<bool,bool>>,Unit>
    {
        /// <summary>
        /// Applies a new layout: the tuple holds the toggle state plus the compact-layout and
        /// extra-row flags. Each of winPars.amg, amj and ami that is false takes 30 off the
        /// background height and off the sliding menu's top margin. For example, not compact, extra
        /// row on and all three options true gives a height of 344 + 30 + 15 = 389.
        /// </summary>
        public override Unit Invoke(Tuple<bool,Tuple<bool,bool>> tupledArg)
        {
            var toggleState = tupledArg.Item1;
            var tupledArg2 = tupledArg.Item2;
            var x = tupledArg2;
            var compactLayout = x.Item1;
            var extraRow = x.Item2;
            ((System.Reactive.Subjects.SubjectBase<Microsoft.FSharp.Core.FSharpOption<double>>)getGridContainer.Invoke("toolbarBlackBG").height).OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some((!compactLayout ? 344.0 : 284.0) + 30.0 + (!extraRow ? 0.0 : 15.0) + ((!this.winPars.amg ? -30.0 : 0.0) + ((!this.winPars.amj ? -30.0 : 0.0) + ((!this.winPars.ami ? -30.0 : 0.0))))));
            // Reads the current margin so that only the second component changes; the other three
            // are passed back unchanged.
            var x_1 = getGridContainer.Invoke("colorsGrid").margin.Value;
            ((System.Reactive.Subjects.SubjectBase<Tuple<double,double,double,double>>)getGridContainer.Invoke("colorsGrid").margin).OnNext(new Tuple<double,double,double,double>(x_1.Item1, (!compactLayout ? 282.0 + 30.0 : 252.0) + (extraRow ? 0.0 : -15.0), x_1.Item3, x_1.Item4));
            // Same pattern as the colors grid. Not compact, toggle on, extra row on and every
            // option true gives 300 + 30 + 15 + 0 - 20 = 325. Toggle off while winPars.amf is true
            // gives -30 instead of +30. A false winPars.ame adds 30.
            var x_2 = getGridContainer.Invoke("slidingMenuGrid").margin.Value;
            ((System.Reactive.Subjects.SubjectBase<Tuple<double,double,double,double>>)getGridContainer.Invoke("slidingMenuGrid").margin).OnNext(new Tuple<double,double,double,double>(x_2.Item1, ((( !compactLayout ? 300.0 : 240.0) + ((toggleState || !this.winPars.amf) ? 30.0 : -30.0)) + (!extraRow ? 0.0 : 15.0) + (!this.winPars.ame ? 30.0 : 0.0) + (!this.winPars.amg ? -30.0 : 0.0) + (!this.winPars.amj ? -30.0 : 0.0) + (!this.winPars.ami ? -30.0 : 0.0)) + -20.0, x_2.Item3, x_2.Item4));
            // Reads the height back through the subject's Value, so it depends on the OnNext above
            // having been applied first, and the option inside must be Some. With the 389 example
            // this gives 389 - 240 + 74 = 223.
            var tabletHeight = getGridContainer.Invoke("toolbarBlackBG").height.Value.Value - 240 + 74.0;
            // Only the third field of the color picker parameters is replaced; axn and axo are
            // copied over from the current value.
            var currentParams = this.colorPickerParams.Value;
            ((System.Reactive.Subjects.SubjectBase<ColorPickerLayoutParams>)this.colorPickerParams).OnNext(new ColorPickerLayoutParams(currentParams.axn, currentParams.axo, tabletHeight));

            // Unit results are represented as null.
            return null;
        }
    }

    /// <summary>
    /// Predicate over a four-integer tuple that looks only at the second value.
    /// </summary>
    [Serializable]
    internal sealed class fb : FSharpFunc<Tuple<int,int,int,int>,bool>
    {
        public override bool Invoke(Tuple<int, int, int, int> tupledArg)
        {
            var value1 = tupledArg.Item1;
            var value2 = tupledArg.Item2;
            var value3 = tupledArg.Item3;
            var value4 = tupledArg.Item4;
            // True only above 282, so 282 itself gives false and 283 gives true.
            return value2 > 282;
        }

        /// <summary>
        /// Shared instance; the class holds no state.
        /// </summary>
        internal static readonly fb aoi = new fb();


    }

    /// <summary>
    /// Forwards each unit value it receives to the captured subject.
    /// </summary>
    [Serializable]
    internal sealed class fc : FSharpFunc<Unit,Unit>
    {
        public Subject<Unit> objectArg;

        public override Unit Invoke(Unit arg00)
        {
            this.objectArg.OnNext(arg00);
            return null;
        }

        public fc(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }
    }

    /// <summary>
    /// Reports a hover over a button outside the named menu entries by publishing OtherButton.
    /// </summary>
    [Serializable]
    internal sealed class fd : FSharpFunc<Unit,Unit>
    {
        public Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        public override Unit Invoke(Unit unitVar0)
        {
             this.buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
            return null;
        }

        public fd(Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }
    }

    /// <summary>
    /// Passes a rebuilt copy of the pro-button parameters to the marketing pop-up handler.
    /// </summary>
    [Serializable]
    internal sealed class fe<NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>,Unit>
    {
        public FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>,Unit> showMarketingPopUp;

        public override Unit Invoke(ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> p)
        {
            // Builds a new record from the same six fields, asn through ass, in order, so the
            // handler gets its own instance.
            ProButtonParams<NativeBitmapImage> copy = new ProButtonParams<NativeBitmapImage>(p.asn, p.aso, p.asp, p.asq, p.asr, p.ass);
            return showMarketingPopUp.Invoke(copy);
        }

        public fe(FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>,Unit> showMarketingPopUp)
        {
            this.showMarketingPopUp = showMarketingPopUp;
        }
    }

    /// <summary>
    /// Same test as fb, exposed through its own shared instance aoj.
    /// </summary>
    [Serializable]
    internal sealed class ff : FSharpFunc<Tuple<int,int,int,int>,bool>
    {
        public override bool Invoke(Tuple<int, int, int, int> tupledArg)
        {
            var value1 = tupledArg.Item1;
            var value2 = tupledArg.Item2;
            var value3 = tupledArg.Item3;
            var value4 = tupledArg.Item4;
            return value2 > 282;
        }

        internal static readonly ff aoj = new ff();


    }

    /// <summary>
    /// Publishes Advertising as the pressed button whenever it is invoked.
    /// </summary>
    [Serializable]
    internal sealed class fg : FSharpFunc<Unit,Unit>
    {
        public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;

        public override Unit Invoke(Unit unitVar0)
        {
             this.buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.Advertising);
            return null;
        }

        public fg(Subject<ToolbarButtonUtils.MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }
    }

    /// <summary>
    /// Publishes Advertising as the hovered button; fg sends the same value to the pressed subject.
    /// </summary>
    [Serializable]
    internal sealed class fh : FSharpFunc<Unit,Unit>
    {
        public Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        public override Unit Invoke(Unit unitVar0)
        {
            this.buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.Advertising);
            return null;
        }

        public fh(Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }
    }

    /// <summary>
    /// Turns a stream into a native bitmap by calling winPars.alx.
    /// </summary>
    [Serializable]
    internal sealed class fi<Key,NativeBitmapImage> : FSharpFunc<System.IO.Stream,NativeBitmapImage>
    {
        public CreateWindowParams<Key,NativeBitmapImage> winPars;

        public override NativeBitmapImage Invoke(Stream s)
        {
            // Pairs an empty string with the stream, as alx takes a string and stream tuple.
            return this.winPars.alx.Invoke(new Tuple<string,System.IO.Stream>("", s));
        }

        public fi(CreateWindowParams<Key,NativeBitmapImage> winPars)
        {
            this.winPars = winPars;
        }
    }

    /// <summary>
    /// Predicate that is true when a button equals the captured one.
    /// </summary>
    [Serializable]
    internal sealed class fj : FSharpFunc<ToolbarButtonUtils.MenuButtons,bool>
    {
        public ToolbarButtonUtils.MenuButtons x;

        public override bool Invoke(ToolbarButtonUtils.MenuButtons y)
        {
            // Uses F# generic equality on the boxed enum values.
            bool value = global::Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer.Equals((object)x, (object)y);
            return value;
        }

        public fj(ToolbarButtonUtils.MenuButtons x)
        {
            this.x = x;
        }
    }

    /// <summary>
    /// Boolean negation as a function value.
    /// </summary>
    [Serializable]
    internal sealed class fk : FSharpFunc<bool,bool>
    {


        public override bool Invoke(bool value)
        {
            bool
               negated = false == value;

            return negated;
        }

        internal static readonly fk aok = new fk();


    }

    /// <summary>
    /// Composes two functions, applying func1 first and then func2. For example, a button predicate
    /// followed by fk gives its negation.
    /// </summary>
    [Serializable]
    internal sealed class fl : FSharpFunc<ToolbarButtonUtils.MenuButtons,bool>
    {
        public FSharpFunc<ToolbarButtonUtils.MenuButtons,bool> func1;
        public FSharpFunc<bool,bool> func2;

        public override bool Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }

        public fl(FSharpFunc<ToolbarButtonUtils.MenuButtons,bool> func1,FSharpFunc<bool,bool> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }
    }

    /// <summary>
    /// Ignores the button and does nothing.
    /// </summary>
    [Serializable]
    internal sealed class fm : FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit>
    {


        public override Unit Invoke(ToolbarButtonUtils.MenuButtons _arg1)
        {

            return null;
        }

        internal static readonly fm aol = new fm();


    }

    /// <summary>
    /// Runs func1 on the button, then feeds its unit result to func2.
    /// </summary>
    [Serializable]
    internal sealed class fn : FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit>
    {
        public FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit> func1;
        public FSharpFunc<Unit,Unit> func2;

        public override Unit Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }

        public fn(FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit> func1,FSharpFunc<Unit,Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }
    }

    /// <summary>
    /// No-op, like fm, with its own shared instance aom.
    /// </summary>
    [Serializable]
    internal sealed class fo : FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit>
    {


        public override Unit Invoke(ToolbarButtonUtils.MenuButtons _arg1)
        {

            return null;
        }

        internal static readonly fo aom = new fo();


    }

    /// <summary>
    /// Same composition as fn: func1 first, then func2.
    /// </summary>
    [Serializable]
    internal sealed class fp : FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit>
    {
        public FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit> func1;
        public FSharpFunc<Unit,Unit> func2;

        public override Unit Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }

        public fp(FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit> func1,FSharpFunc<Unit,Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }
    }

    /// <summary>
    /// Shows the side menu by publishing true, whatever the input.
    /// </summary>
    [Serializable]
    internal sealed class fq : FSharpFunc<Unit,Unit>
    {
        public BehaviorSubject<bool> sideMenuVisible;

        public override Unit Invoke(Unit unitVar0)
        {
            ((SubjectBase<bool>)this.sideMenuVisible).OnNext(true);
            return null;
        }

        public fq(BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }
    }

    /// <summary>
    /// Hides the side menu by publishing false; the button argument is ignored.
    /// </summary>
    [Serializable]
    internal sealed class fr : FSharpFunc<ToolbarButtonUtils.MenuButtons,Unit>
    {
        public BehaviorSubject<bool> sideMenuVisible;

        public override Unit Invoke(ToolbarButtonUtils.MenuButtons _arg19)
        {
            ((SubjectBase<bool>)this.sideMenuVisible).OnNext(false);
            return null;
        }

        public fr(BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }
    }

    /// <summary>
    /// Shows or hides the sliding menu grid by pushing the flag into that grid's visible subject.
    /// </summary>
    [Serializable]
    internal sealed class fs<Key,NativeBitmapImage> : FSharpFunc<bool,Unit>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key,NativeBitmapImage>> getGridContainer;

        public override Unit Invoke(bool visible)
        {
            ((System.Reactive.Subjects.SubjectBase<bool>)this.getGridContainer.Invoke("slidingMenuGrid").visible).OnNext(visible);
            return null;
        }

        public fs(FSharpFunc<string, CrossPlatformUI.Container<Key,NativeBitmapImage>> getGridContainer)
        {
            this.getGridContainer = getGridContainer;
        }
    }

    /// <summary>
    /// Accepts a four-integer tuple and ignores all four values.
    /// </summary>
    [Serializable]
    internal sealed class ft : FSharpFunc<Tuple<int,int,int,int>,Unit>
    {


        public override Unit Invoke(Tuple<int, int, int, int> tupledArg)
        {
            var value1 = tupledArg.Item1;
            var value2 = tupledArg.Item2;
            var value3 = tupledArg.Item3;
            var value4 = tupledArg.Item4;
            return null;
        }

        internal static readonly ft aon = new ft();


    }

    /// <summary>
    /// Applies the final integer of the curried formatter and returns the string.
    /// </summary>
    [Serializable]
    internal sealed class fu : FSharpFunc<int,string>
    {
        public FSharpFunc<int,string> clo4;

        public override string Invoke(int arg40)
        {
            return this.clo4.Invoke(arg40);
        }

        public fu(FSharpFunc<int,string> clo4)
        {
            this.clo4 = clo4;
        }
    }

    /// <summary>
    /// Applies the third integer and wraps the remaining one-argument function in fu.
    /// </summary>
    [Serializable]
    internal sealed class fv : FSharpFunc<int,FSharpFunc<int,string>>
    {
        public FSharpFunc<int,FSharpFunc<int,string>> clo3;

        public override FSharpFunc<int,string> Invoke(int arg30)
        {
            FSharpFunc<int,string> clo4 = this.clo3.Invoke(arg30);
            return new ToolbarWindow.fu(clo4);
        }

        public fv(FSharpFunc<int,FSharpFunc<int,string>> clo3)
        {
            this.clo3 = clo3;
        }
    }

    /// <summary>
    /// Applies the second integer and wraps the rest in fv.
    /// </summary>
    [Serializable]
    internal sealed class fw : FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>
    {
        public FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> clo2;

        public override FSharpFunc<int,FSharpFunc<int,string>> Invoke(int arg20)
        {
            FSharpFunc<int,FSharpFunc<int,string>> clo3 = this.clo2.Invoke(arg20);
            return new ToolbarWindow.fv(clo3);
        }

        public fw(FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> clo2)
        {
            this.clo2 = clo2;
        }
    }

    /// <summary>
    /// Applies the first integer and wraps the rest in fw, so the chain fx, fw, fv, fu takes four
    /// integers one at a time.
    /// </summary>
    [Serializable]
    internal sealed class fx : FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>>
    {
        public FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>> clo1;

        public override FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> Invoke(int arg10)
        {
            FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> clo2 = this.clo1.Invoke(arg10);
            return new ToolbarWindow.fw(clo2);
        }

        public fx(FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>> clo1)
        {
            this.clo1 = clo1;
        }
    }

    /// <summary>
    /// Writes the four integers of a screen-edge distance tuple to the trace output.
    /// </summary>
    [Serializable]
    internal sealed class fy : FSharpFunc<Tuple<int,int,int,int>,Unit>
    {


        public override Unit Invoke(Tuple<int, int, int, int> tupledArg)
        {
            var value1 = tupledArg.Item1;
            var value2 = tupledArg.Item2;
            var value3 = tupledArg.Item3;
            var value4 = tupledArg.Item4;
            // The format has four %i slots, matched in order by the four curried integer
            // arguments.
            FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>> tmpFormat = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>>>(new PrintfFormat<FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>>,Unit,string,string,Tuple<int,int,int,int>>("toolBarWindow.screenEdgeDist %i, %i - %i, %i"));
            // InvokeFast applies all four values at once. For example, (10, 300, 20, 40) traces
            // "toolBarWindow.screenEdgeDist 10, 300 - 20, 40".
            Utils.trace(FSharpFunc<int,int>.InvokeFast<int,int,string>(new ToolbarWindow.fx(tmpFormat), value1, value2, value3, value4));
            return null;
        }

        internal static readonly fy aoo = new fy();


    }

    /// <summary>
    /// Disposes the one disposable it is given.
    /// </summary>
    [Serializable]
    internal sealed class fz : FSharpFunc<IDisposable,Unit>
    {


        public override Unit Invoke(IDisposable d)
        {
            d.Dispose();
            return null;
        }

        internal static readonly fz aop = new fz();


    }

    /// <summary>
    /// Runs the captured action on every element of an F# list, in list order.
    /// </summary>
    [Serializable]
    internal sealed class ga : FSharpFunc<FSharpList<IDisposable>,Unit>
    {
        public FSharpFunc<IDisposable,Unit> action;

        public override Unit Invoke(FSharpList<IDisposable> list)
        {
            // Only the empty list node has a null TailOrNull, so the loop stops there. An empty
            // list runs the action zero times. If the action throws, the remaining elements are
            // not processed.
            for (FSharpList<IDisposable> current = list; current.TailOrNull != null; current = current.TailOrNull)
                 this.action.Invoke(current.HeadOrDefault);
            return null;
        }

        public ga(FSharpFunc<IDisposable,Unit> action)
        {
            this.action = action;
        }
    }
}

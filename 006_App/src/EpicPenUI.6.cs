/*
 * Small function objects that serve as callbacks in the toolbar's reactive pipelines, mostly built
 * from a captured view model, subject, window or element collection. Several push a BrushMode into
 * toolsViewModel.asf, either the value they receive or a fixed one such as Pencil, Highlighter or
 * Eraser. Others are predicates that test a BrushMode or WhiteboardMode case, or map a bool to a
 * size in pixels that is handed to button creation. The rest forward values to subjects, toggle
 * the side menu, add elements to a panel, or switch the whiteboard mode, but only while
 * toolsViewModel.asw currently holds true.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Core;
using static ViewModel.ahm;

public static partial class EpicPenUI
{
    /// <summary>
    /// Forwards each BrushMode it receives into toolsViewModel.asf, so whoever observes asf sees
    /// the chosen brush.
    /// </summary>
    [Serializable]
    internal sealed class fl : FSharpFunc<BrushMode, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal fl(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(BrushMode b)
        {
            this.toolsViewModel.asf.OnNext(b);
            // F# represents the unit value as null, so returning null is the normal Unit result
            // for every callback in this file.
            return null;
        }
    }

    /// <summary>
    /// Pushes each received BrushMode into the captured BehaviorSubject, which also keeps it as
    /// that subject's current Value for later subscribers.
    /// </summary>
    [Serializable]
    internal sealed class fm : FSharpFunc<BrushMode, Unit>
    {
        public BehaviorSubject<BrushMode> bs;

        [DebuggerNonUserCode]
        internal fm(BehaviorSubject<BrushMode> bs)
        {
            this.bs = bs;
        }

        public override Unit Invoke(BrushMode arg00)
        {
            this.bs.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// True only for the Line, Rectangle, Ellipse and Arrow cases; any other BrushMode gives false.
    /// </summary>
    [Serializable]
    internal sealed class fn : FSharpFunc<BrushMode, bool>
    {
        [DebuggerNonUserCode]
        internal fn()
        {
        }

        public override bool Invoke(BrushMode b)
        {
            // The chained conditionals stop at the first match, and each test uses F# structural
            // equality through GenericEqualityComparer rather than a reference comparison.
            return b.Equals(BrushMode.Line, LanguagePrimitives.GenericEqualityComparer) ? true :
                b.Equals(BrushMode.Rectangle, LanguagePrimitives.GenericEqualityComparer) ? true :
                    b.Equals(BrushMode.Ellipse, LanguagePrimitives.GenericEqualityComparer) ? true :
                        b.Equals(BrushMode.Arrow, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    [Serializable]
    internal sealed class fo : FSharpFunc<BrushMode, bool>
    {
        [DebuggerNonUserCode]
        internal fo()
        {
        }

        /// <summary>
        /// Tests the union case number directly instead of comparing against named cases.
        /// </summary>
        public override bool Invoke(BrushMode _arg4)
        {
            switch (_arg4.Tag)
            {
                // Case numbers 5 through 8 inclusive give true; every other tag falls to the
                // default branch and gives false.
                case 5:
                case 6:
                case 7:
                case 8:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Ignores its unit argument and selects the Highlighter brush by pushing it into
    /// toolsViewModel.asf.
    /// </summary>
    [Serializable]
    internal sealed class fp : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal fp(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            this.toolsViewModel.asf.OnNext(BrushMode.Highlighter);
            return null;
        }
    }

    /// <summary>
    /// Ignores its unit argument and selects the Pencil brush through toolsViewModel.asf.
    /// </summary>
    [Serializable]
    internal sealed class fq : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal fq(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            this.toolsViewModel.asf.OnNext(BrushMode.Pencil);
            return null;
        }
    }

    /// <summary>
    /// Same forwarding as fl: the received BrushMode goes straight into toolsViewModel.asf.
    /// </summary>
    [Serializable]
    internal sealed class fr : FSharpFunc<BrushMode, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal fr(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(BrushMode b)
        {
            this.toolsViewModel.asf.OnNext(b);
            return null;
        }
    }

    [Serializable]
    internal sealed class fs : FSharpFunc<BrushMode, bool>
    {
        [DebuggerNonUserCode]
        internal fs()
        {
        }

        /// <summary>
        /// True only when the union case number is exactly 3.
        /// </summary>
        public override bool Invoke(BrushMode _arg5)
        {
            return _arg5.Tag == 3;
        }
    }

    /// <summary>
    /// Ignores its unit argument and selects the Eraser brush through toolsViewModel.asf.
    /// </summary>
    [Serializable]
    internal sealed class ft : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal ft(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            this.toolsViewModel.asf.OnNext(BrushMode.Eraser);
            return null;
        }
    }

    [Serializable]
    internal sealed class fu : FSharpFunc<bool, double>
    {
        [DebuggerNonUserCode]
        internal fu()
        {
        }

        /// <summary>
        /// Maps the flag to one of two fixed sizes: true gives 88, false gives 118.
        /// </summary>
        public override double Invoke(bool p)
        {
            return p ? 88d : 118d;
        }
    }

    /// <summary>
    /// Relays a unit signal into the captured subject, turning a UI callback into an observable
    /// event.
    /// </summary>
    [Serializable]
    internal sealed class fv : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Subject<Unit> objectArg;

        [DebuggerNonUserCode]
        internal fv(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit arg00)
        {
            this.objectArg.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// Same unit relay as fv, bound to its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class fw : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Subject<Unit> objectArg;

        [DebuggerNonUserCode]
        internal fw(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit arg00)
        {
            this.objectArg.OnNext(arg00);
            return null;
        }
    }

    [Serializable]
    internal sealed class fx : FSharpFunc<bool, double>
    {
        [DebuggerNonUserCode]
        internal fx()
        {
        }

        /// <summary>
        /// Same mapping as fu: true gives 88 and false gives 118.
        /// </summary>
        public override double Invoke(bool p)
        {
            return p ? 88d : 118d;
        }
    }

    /// <summary>
    /// Whatever menu button arrives, the side menu is hidden by pushing false into sideMenuVisible;
    /// the button value itself is not examined.
    /// </summary>
    [Serializable]
    internal sealed class fy : FSharpFunc<ToolbarButtons.MenuButtons, Unit>
    {
        public BehaviorSubject<bool> sideMenuVisible;

        [DebuggerNonUserCode]
        internal fy(BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }

        public override Unit Invoke(ToolbarButtons.MenuButtons _arg26)
        {
            this.sideMenuVisible.OnNext(false);
            return null;
        }
    }

    [Serializable]
    internal sealed class fz : FSharpFunc<bool, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal fz(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        /// <summary>
        /// Applies the side menu visibility flag to slidingMenuGrid.
        /// </summary>
        public override Unit Invoke(bool visible)
        {
            // Hidden, unlike Collapsed, keeps the grid's layout space in WPF, so hiding it does
            // not shift the surrounding elements.
            this.toolBarWindow.slidingMenuGrid.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            return null;
        }
    }

    /// <summary>
    /// Computes a size for the button at position i from whether atf is set.
    /// </summary>
    [Serializable]
    internal sealed class ga : FSharpFunc<bool, double>
    {
        public int i;

        [DebuggerNonUserCode]
        internal ga(int i)
        {
            this.i = i;
        }

        public override double Invoke(bool hidePro)
        {
            // With i = 2 and false this gives 148 + 60 + 30 + 30 = 268, and with true 148 + 60 =
            // 208. With i = 1 and false it gives 148 + 30 + 0 + 30 = 208, because the middle term
            // only adds 30 once i exceeds 1.
            return 148d + 30d * i + (hidePro ? 0d : i > 1 ? 30d : 0d) + (hidePro ? 0d : 30d);
        }
    }

    /// <summary>
    /// Builds the UI element for one normal toolbar button from its index and description, sharing
    /// the hover and press subjects and the high resolution flag across all buttons it builds.
    /// </summary>
    [Serializable]
    internal sealed class gb : OptimizedClosures.FSharpFunc<int, ToolbarButtons.NormalButton, UIElement>
    {
        public ViewModel.ahm.SettingsViewModel settingsViewModel;

        public FSharpFunc<IDisposable, Unit> handleDis;

        public Subject<ToolbarButtons.MenuButtons> buttonPressed;

        public Subject<ToolbarButtons.MenuButtons> buttonHovered;

        public IObservable<bool> useHighRes;

        [DebuggerNonUserCode]
        internal gb(ViewModel.ahm.SettingsViewModel settingsViewModel, Subject<ToolbarButtons.MenuButtons> buttonPressed,
            Subject<ToolbarButtons.MenuButtons> buttonHovered, IObservable<bool> useHighRes,
            FSharpFunc<IDisposable, Unit> handleDis)
        {
            this.settingsViewModel = settingsViewModel;
            this.buttonPressed = buttonPressed;
            this.buttonHovered = buttonHovered;
            this.useHighRes = useHighRes;
            this.handleDis = handleDis;
        }

        public override UIElement Invoke(int i, ToolbarButtons.NormalButton b)
        {
            // The bool stream feeding ga is settingsViewModel.atf; the name showPro is the local
            // name, while ga's parameter is called hidePro.
            var showPro = this.settingsViewModel.atf;
            // The index-specific size stream from ga, the shared subjects, handleDis and
            // useHighRes are passed to createNormalButtonUI, which returns the element.
            return ToolbarButtons.createNormalButtonUI(
                ObservableModule.map(new ga(i), showPro), buttonHovered, buttonPressed, handleDis, useHighRes, b);
        }
    }

    /// <summary>
    /// Another unit relay into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class gc : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Subject<Unit> objectArg;

        [DebuggerNonUserCode]
        internal gc(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit arg00)
        {
            this.objectArg.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// Unit relay identical in shape to gc, fv and fw.
    /// </summary>
    [Serializable]
    internal sealed class gd : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Subject<Unit> objectArg;

        [DebuggerNonUserCode]
        internal gd(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit arg00)
        {
            this.objectArg.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// Adds an element to the captured UIElementCollection and returns the index that Add reports.
    /// </summary>
    [Serializable]
    internal sealed class ge : FSharpFunc<UIElement, int>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public UIElementCollection objectArg;

        [DebuggerNonUserCode]
        internal ge(UIElementCollection objectArg)
        {
            this.objectArg = objectArg;
        }

        public override int Invoke(UIElement arg00)
        {
            return this.objectArg.Add(arg00);
        }
    }

    /// <summary>
    /// Wraps an int-returning function such as ge and discards its result, so an add can be used
    /// where a Unit-returning callback is required.
    /// </summary>
    [Serializable]
    internal sealed class gf : FSharpFunc<UIElement, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<UIElement, int> func1;

        [DebuggerNonUserCode]
        internal gf(FSharpFunc<UIElement, int> func1)
        {
            this.func1 = func1;
        }

        public override Unit Invoke(UIElement x)
        {
            // The int result is stored and then ignored; only the side effect of func1 matters.
            var obj = this.func1.Invoke(x);
            return null;
        }
    }

    [Serializable]
    internal sealed class gg : FSharpFunc<BrushMode, bool>
    {
        [DebuggerNonUserCode]
        internal gg()
        {
        }

        /// <summary>
        /// True only when the union case number is exactly 9.
        /// </summary>
        public override bool Invoke(BrushMode _arg6)
        {
            return _arg6.Tag == 9;
        }
    }

    /// <summary>
    /// Signals toolsViewModel.asm with a null value and ignores its own argument.
    /// </summary>
    [Serializable]
    internal sealed class gh : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal gh(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            this.toolsViewModel.asm.OnNext(null);
            return null;
        }
    }

    [Serializable]
    internal sealed class gi : FSharpFunc<bool, double>
    {
        [DebuggerNonUserCode]
        internal gi()
        {
        }

        /// <summary>
        /// Fixed three-term size: false gives 148 + 60 + 60 = 268, true gives 148 + 60 = 208.
        /// </summary>
        public override double Invoke(bool hidePro)
        {
            return 148d + 30d * 2 + (hidePro ? 0d : 60d);
        }
    }

    /// <summary>
    /// Accepts the flag and does nothing with it; it only returns the unit result.
    /// </summary>
    [Serializable]
    internal sealed class gj : FSharpFunc<bool, Unit>
    {
        [DebuggerNonUserCode]
        internal gj()
        {
        }

        public override Unit Invoke(bool hideProTools)
        {
            return null;
        }
    }

    /// <summary>
    /// Identity function that returns the option unchanged, whether Some or None.
    /// </summary>
    [Serializable]
    internal sealed class gk : FSharpFunc<FSharpOption<ToolbarButtons.SlideMenuButton<BrushMode>>, FSharpOption<ToolbarButtons.SlideMenuButton<BrushMode>>>
    {
        [DebuggerNonUserCode]
        internal gk()
        {
        }

        public override FSharpOption<ToolbarButtons.SlideMenuButton<BrushMode>> Invoke(
            FSharpOption<ToolbarButtons.SlideMenuButton<BrushMode>> x)
        {
            return x;
        }
    }

    /// <summary>
    /// Same forwarding as fl and fr: the received BrushMode is pushed into toolsViewModel.asf.
    /// </summary>
    [Serializable]
    internal sealed class gl : FSharpFunc<BrushMode, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal gl(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(BrushMode b)
        {
            this.toolsViewModel.asf.OnNext(b);
            return null;
        }
    }

    [Serializable]
    internal sealed class gm : FSharpFunc<BrushMode, bool>
    {
        [DebuggerNonUserCode]
        internal gm()
        {
        }

        /// <summary>
        /// True for union case numbers 9 and 10, false for every other case.
        /// </summary>
        public override bool Invoke(BrushMode _arg7)
        {
            switch (_arg7.Tag)
            {
                case 9:
                case 10:
                    return true;
                default:
                    return false;
            }
        }
    }

    [Serializable]
    internal sealed class gn : FSharpFunc<bool, double>
    {
        [DebuggerNonUserCode]
        internal gn()
        {
        }

        /// <summary>
        /// The argument is ignored, so the result is always 178 + 30 + 30 = 238.
        /// </summary>
        public override double Invoke(bool _arg27)
        {
            return 178d + 30d + 30d * 1;
        }
    }

    /// <summary>
    /// Shows the side menu by pushing true into sideMenuVisible, the counterpart of fy which pushes
    /// false.
    /// </summary>
    [Serializable]
    internal sealed class go : FSharpFunc<Unit, Unit>
    {
        public BehaviorSubject<bool> sideMenuVisible;

        [DebuggerNonUserCode]
        internal go(BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }

        public override Unit Invoke(Unit _arg28)
        {
            this.sideMenuVisible.OnNext(true);
            return null;
        }
    }

    [Serializable]
    internal sealed class gp : FSharpFunc<bool, double>
    {
        [DebuggerNonUserCode]
        internal gp()
        {
        }

        /// <summary>
        /// Like gi but with three steps of 30: false gives 148 + 90 + 60 = 298, true gives 238.
        /// </summary>
        public override double Invoke(bool hidePro)
        {
            return 148d + 30d * 3 + (hidePro ? 0d : 60d);
        }
    }

    /// <summary>
    /// Pushes each WhiteboardMode it receives into the captured subject, updating its current
    /// Value.
    /// </summary>
    [Serializable]
    internal sealed class gq : FSharpFunc<ViewModel.ahm.WhiteboardMode, Unit>
    {
        public BehaviorSubject<ViewModel.ahm.WhiteboardMode> bs;

        [DebuggerNonUserCode]
        internal gq(BehaviorSubject<ViewModel.ahm.WhiteboardMode> bs)
        {
            this.bs = bs;
        }

        public override Unit Invoke(ViewModel.ahm.WhiteboardMode arg00)
        {
            this.bs.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// Equality test against the captured mode x, using F# structural equality.
    /// </summary>
    [Serializable]
    internal sealed class gr : FSharpFunc<ViewModel.ahm.WhiteboardMode, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ViewModel.ahm.WhiteboardMode x;

        [DebuggerNonUserCode]
        internal gr(ViewModel.ahm.WhiteboardMode x)
        {
            this.x = x;
        }

        public override bool Invoke(ViewModel.ahm.WhiteboardMode y)
        {
            return this.x.Equals(y, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// Negates the wrapped predicate; wrapping gr(x) in gs gives a test that is true for every mode
    /// except x.
    /// </summary>
    [Serializable]
    internal sealed class gs : FSharpFunc<ViewModel.ahm.WhiteboardMode, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ViewModel.ahm.WhiteboardMode, bool> func1;

        [DebuggerNonUserCode]
        internal gs(FSharpFunc<ViewModel.ahm.WhiteboardMode, bool> func1)
        {
            this.func1 = func1;
        }

        public override bool Invoke(ViewModel.ahm.WhiteboardMode x)
        {
            return !this.func1.Invoke(x);
        }
    }

    /// <summary>
    /// Toggles the whiteboard between Off and the mode stored in value, but only while asw
    /// currently holds true.
    /// </summary>
    [Serializable]
    internal sealed class gt : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        public BehaviorSubject<ViewModel.ahm.WhiteboardMode> value;

        [DebuggerNonUserCode]
        internal gt(ViewModel.ahm.ToolsViewModel toolsViewModel, BehaviorSubject<ViewModel.ahm.WhiteboardMode> value)
        {
            this.toolsViewModel = toolsViewModel;
            this.value = value;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // When asw.Value is false nothing is pushed, and ask keeps its current mode.
            if (toolsViewModel.asw.Value)
            {
                BehaviorSubject<ViewModel.ahm.WhiteboardMode> obj = toolsViewModel.ask;
                // If ask is Off, the mode currently held in value is restored; any other mode
                // switches to Off. For example, Off becomes value.Value, and White becomes Off.
                if (toolsViewModel.ask.Value.Equals(ViewModel.ahm.WhiteboardMode.Off,
                    LanguagePrimitives.GenericEqualityComparer))
                {
                    // value.Value is read at the moment of the toggle, so the restored mode
                    // reflects value's latest contents.
                    obj.OnNext(value.Value);
                }
                else
                {
                    obj.OnNext(ViewModel.ahm.WhiteboardMode.Off);
                }

                return null;
            }

            return null;
        }
    }

    [Serializable]
    internal sealed class gu : FSharpFunc<ViewModel.ahm.WhiteboardMode, bool>
    {
        [DebuggerNonUserCode]
        internal gu()
        {
        }

        /// <summary>
        /// True for union case numbers 0 and 1, false for all other cases.
        /// </summary>
        public override bool Invoke(ViewModel.ahm.WhiteboardMode _arg8)
        {
            switch (_arg8.Tag)
            {
                case 0:
                case 1:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Sets the whiteboard mode to White, but only when asw currently holds true.
    /// </summary>
    [Serializable]
    internal sealed class gv : FSharpFunc<Unit, Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal gv(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            if (this.toolsViewModel.asw.Value)
            {
                // This sets White regardless of the current mode, unlike gt, which toggles.
                this.toolsViewModel.ask.OnNext(ViewModel.ahm.WhiteboardMode.White);
                return null;
            }

            return null;
        }
    }

    [Serializable]
    internal sealed partial class gw : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// The tools view model captured by this function object.
        /// </summary>
        public ViewModel.ahm.ToolsViewModel toolsViewModel;
    }

}

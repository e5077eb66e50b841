/*
 * Small function objects that keep the toolbar window's reactive UI state up to date. They push
 * heights, margins, visibility, backgrounds and images into the subject-backed properties of
 * containers looked up by name, and they forward mouse events into subjects or callbacks. The menu
 * path starts in dn. It moves the sliding menu grid, folds the menu item names into a height
 * stream, and subscribes dm to that stream so both menu panels resize with it. The subscription is
 * handed to handleDis. The other classes are predicates, conversions, compositions that apply
 * func1 then func2, and identity functions; several are kept as shared static instances.
 */
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class ToolbarWindow
{
    internal sealed partial class dm<Key, NativeBitmapImage> : FSharpFunc<double, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// Sizes the two menu containers from one height value. The grid is kept 40 taller than the
        /// stack panel, so 300 gives a panel height of 300 and a grid height of 340. Both values
        /// are pushed as Some, so neither container falls back to an unset height.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(double i)
        {
            getGridContainer.Invoke("menuStackPanel").height.OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(i));
            getGridContainer.Invoke("slidingMenuGrid").height.OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(i + 40.0));
            // F# Unit has no runtime value, so null serves as the unit result here and in the
            // other Unit-returning Invoke methods.
            return null;
        }
    }

    [Serializable]
    internal sealed class dn<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, double>, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// Lookup used only to build the fold step for the menu items; getGridContainer is used for
        /// the grid-level containers.
        /// </summary>
        public readonly FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        /// <summary>
        /// Receives every IDisposable this class creates, so whoever supplies it decides when the
        /// subscriptions end.
        /// </summary>
        public readonly FSharpFunc<IDisposable, Microsoft.FSharp.Core.Unit> handleDis;
        public readonly FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer;
        /// <summary>
        /// The menu item names are folded in list order, so their order decides the order in which
        /// the fold step sees them.
        /// </summary>
        public readonly FSharpList<string> menuItemNames;

        [System.Diagnostics.DebuggerNonUserCode]
        internal dn(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<IDisposable, Microsoft.FSharp.Core.Unit> handleDis, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer, FSharpList<string> menuItemNames)
        {
            this.getContainer = getContainer;
            this.handleDis = handleDis;
            this.getGridContainer = getGridContainer;
            this.menuItemNames = menuItemNames;
        }

        /// <summary>
        /// Repositions the sliding menu grid for the chosen side, then derives the menu height from
        /// the item names and wires it to dm. Each call adds a new subscription, and that
        /// subscription is passed to handleDis.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, double> tupledArg)
        {
            bool showOnRight = tupledArg.Item1;
            double menuWidth = tupledArg.Item2;
            // Reads the current margin only to keep its top value. The new margin replaces left
            // and resets right and bottom to 0.
            Tuple<double, double, double, double> margin = this.getGridContainer.Invoke("slidingMenuGrid").margin.Value;
            double top = margin.Item2;
            // On the right the left margin is fixed at 574. Otherwise it is 574 - 34 - menuWidth -
            // 12 - 20, that is 508 - menuWidth, so a 200-wide menu sits at 308. The left position
            // therefore shrinks as the menu gets wider.
            getGridContainer.Invoke("slidingMenuGrid").margin.OnNext(new Tuple<double, double, double, double>((showOnRight ? 574 : 574 - 34 - menuWidth - 12 - 20), top, 0, 0));
            FSharpList<string> names = this.menuItemNames;
            // Threads an observable through every name, starting from a BehaviorSubject that holds
            // 0. With an empty list the seed itself is the result, so dm sees 0 and sets the
            // heights to 0 and 40.
            IObservable<double> totalHeight = SeqModule.Fold<string, IObservable<double>>(new ToolbarWindow.dl<Key, NativeBitmapImage>(this.getContainer, this.handleDis, menuWidth, showOnRight), new BehaviorSubject<double>(0), names);
            // dm receives each value of the folded stream. The subscription returned is given to
            // handleDis rather than kept here.
            this.handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe<double>(new ToolbarWindow.dm<Key, NativeBitmapImage>(this.getGridContainer), totalHeight));
            EpicPenCommonUtils.Utils.trace(ExtraTopLevelOperators.PrintFormatToString<string>(new PrintfFormat<string, Microsoft.FSharp.Core.Unit, string, string, Microsoft.FSharp.Core.Unit>("setting menu pos")));
            return null;
        }
    }

    [Serializable]
    internal sealed class dp : FSharpFunc<Tuple<bool, Tuple<int, int, int, int>>, bool>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal dp()
        {
        }

        /// <summary>
        /// Tests the second item of the bounds against a threshold that depends on the flag: 100
        /// when extended, 70 otherwise. A value of 85 gives true when not extended and false when
        /// extended. The comparison is strict, so exactly 70 or 100 gives false.
        /// </summary>
        public override bool Invoke(Tuple<bool, Tuple<int, int, int, int>> tupledArg)
        {
            bool extended = tupledArg.Item1;
            Tuple<int, int, int, int> bounds = tupledArg.Item2;
            int y = bounds.Item2;
            return y > (extended ? 100 : 70);
        }

        /// <summary>
        /// A single shared instance, since the predicate holds no state.
        /// </summary>
        internal static readonly dp anv = new dp();
    }

    [Serializable]
    internal sealed class dq<Key, NativeBitmapImage> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer;

        [System.Diagnostics.DebuggerNonUserCode]
        internal dq(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.getGridContainer = getGridContainer;
        }

        /// <summary>
        /// Each call makes the triangle container visible, whatever the argument.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(bool canShowOnRight)
        {
            getGridContainer.Invoke("colorPicketRightTriangle").visible.OnNext(true);
            return null;
        }
    }

    [Serializable]
    internal sealed class dr : FSharpFunc<CrossPlatformUI.Color, ViewModel.Color>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal dr()
        {
        }

        public override ViewModel.Color Invoke(CrossPlatformUI.Color col)
        {
            // Converts a UI color into a view-model color through UIUtils.absColToVMCol.
            return UIUtils.absColToVMCol(col);
        }

        internal static readonly dr anw = new dr();
    }

    [Serializable]
    internal sealed class ds : FSharpFunc<ViewModel.Color, Microsoft.FSharp.Core.Unit>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly BehaviorSubject<ViewModel.Color> objectArg;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ds(BehaviorSubject<ViewModel.Color> objectArg)
        {
            this.objectArg = objectArg;
        }

        /// <summary>
        /// Pushes the color into the subject. Because it is a BehaviorSubject, later subscribers
        /// also start from this latest color.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(ViewModel.Color arg00)
        {
            this.objectArg.OnNext(arg00);
            return null;
        }
    }

    [Serializable]
    internal sealed class dt : FSharpFunc<CrossPlatformUI.Color, Microsoft.FSharp.Core.Unit>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly FSharpFunc<CrossPlatformUI.Color, ViewModel.Color> func1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly FSharpFunc<ViewModel.Color, Microsoft.FSharp.Core.Unit> func2;

        [System.Diagnostics.DebuggerNonUserCode]
        internal dt(FSharpFunc<CrossPlatformUI.Color, ViewModel.Color> func1, FSharpFunc<ViewModel.Color, Microsoft.FSharp.Core.Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        /// <summary>
        /// Applies func1 and feeds its result to func2. Pairing dr with a ds, for example, turns a
        /// UI color into a view-model color and publishes it.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.Color x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class du : FSharpFunc<ToolbarButtonUtils.MenuButtons, bool>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly ToolbarButtonUtils.MenuButtons x;

        [System.Diagnostics.DebuggerNonUserCode]
        internal du(ToolbarButtonUtils.MenuButtons x)
        {
            this.x = x;
        }

        /// <summary>
        /// True when y equals the captured button under F# generic equality, so the comparison is
        /// structural rather than by reference.
        /// </summary>
        public override bool Invoke(ToolbarButtonUtils.MenuButtons y)
        {
            return this.x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    [Serializable]
    internal sealed class dv : FSharpFunc<bool, bool>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal dv()
        {
        }

        public override bool Invoke(bool value)
        {
            // Boolean negation, shared through the static instance anx.
            return !value;
        }

        internal static readonly dv anx = new dv();
    }

    [Serializable]
    internal sealed class dw : FSharpFunc<ToolbarButtonUtils.MenuButtons, bool>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> func1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly FSharpFunc<bool, bool> func2;

        [System.Diagnostics.DebuggerNonUserCode]
        internal dw(FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> func1, FSharpFunc<bool, bool> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        /// <summary>
        /// Maps the button through func1 and then the bool through func2. With a du for button B
        /// and dv.anx, it yields true for every button except B.
        /// </summary>
        public override bool Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class dx : FSharpFunc<ToolbarButtonUtils.MenuButtons, Microsoft.FSharp.Core.Unit>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal dx()
        {
        }

        /// <summary>
        /// Discards the button and returns unit. It can stand in wherever a MenuButtons callback is
        /// required but nothing should happen.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(ToolbarButtonUtils.MenuButtons _arg1)
        {
            return null;
        }

        internal static readonly dx any = new dx();
    }

    [Serializable]
    internal sealed class dy : FSharpFunc<ToolbarButtonUtils.MenuButtons, Microsoft.FSharp.Core.Unit>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly FSharpFunc<ToolbarButtonUtils.MenuButtons, Microsoft.FSharp.Core.Unit> func1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> func2;

        [System.Diagnostics.DebuggerNonUserCode]
        internal dy(FSharpFunc<ToolbarButtonUtils.MenuButtons, Microsoft.FSharp.Core.Unit> func1, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            // Runs func1 on the button, then passes its unit result to func2, so func2 acts as a
            // follow-up step after func1.
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    [Serializable]
    internal sealed class dz : FSharpFunc<CrossPlatformUI.Color, FSharpOption<CrossPlatformUI.Color>>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal dz()
        {
        }

        public override FSharpOption<CrossPlatformUI.Color> Invoke(CrossPlatformUI.Color arg0)
        {
            // Wraps a color in Some so it can be pushed into an option-typed property such as a
            // background.
            return FSharpOption<CrossPlatformUI.Color>.Some(arg0);
        }

        internal static readonly dz anz = new dz();
    }

    [Serializable]
    internal sealed class ea<Key, NativeBitmapImage> : FSharpFunc<ViewModel.Color, Microsoft.FSharp.Core.Unit>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ea(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.getGridContainer = getGridContainer;
        }

        /// <summary>
        /// Picks a triangle background that contrasts with the chosen color: white when the color
        /// equals ViewModel.black, black for any other color.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(ViewModel.Color color)
        {
            BehaviorSubject<FSharpOption<CrossPlatformUI.Color>> background = this.getGridContainer.Invoke("colorPicketRightTriangle").background;
            // The check is equality against ViewModel.black only, so a color close to black still
            // gets a black background.
            CrossPlatformUI.Color some = (color.Equals((object)ViewModel.black, LanguagePrimitives.GenericEqualityComparer) ? CrossPlatformUI.Colors.white : CrossPlatformUI.Colors.black);
            background.OnNext(ToolbarWindow.dz.anz.Invoke(some));
            return null;
        }
    }

    [Serializable]
    internal sealed class eb<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, bool>, Microsoft.FSharp.Core.Unit>
    {
        public readonly ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars;
        public readonly FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer;

        [System.Diagnostics.DebuggerNonUserCode]
        internal eb(ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.winPars = winPars;
            this.getGridContainer = getGridContainer;
        }

        /// <summary>
        /// Sets the middle shadow's height and the bottom shadow's top margin from the same sum, so
        /// the bottom shadow sits at the end of the middle one.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, bool> tupledArg)
        {
            bool extraSpace = tupledArg.Item1;
            bool compact = tupledArg.Item2;
            // The base is 327 when compact and 387 (357 + 30) otherwise. Add 15 for extraSpace and
            // subtract 30 for each of amj, ami and amg that is false. For example, extraSpace
            // true, compact false and only ami false gives 15 - 30 + 387 = 372.
            this.getGridContainer.Invoke("middleShadow").height.OnNext(FSharpOption<double>.Some((extraSpace ? 15 : 0) + (this.winPars.amj ? 0 : -30) + (this.winPars.ami ? 0 : -30) + (this.winPars.amg ? 0 : -30) + (compact ? 327 : 357 + 30)));
            // The same expression is repeated as the top margin with left fixed at 526. A change
            // to one of the two expressions must be made to the other to keep them aligned.
            this.getGridContainer.Invoke("BottomShadow").margin.OnNext(new Tuple<double, double, double, double>(526, (extraSpace ? 15 : 0) + (this.winPars.amj ? 0 : -30) + (this.winPars.ami ? 0 : -30) + (this.winPars.amg ? 0 : -30) + (compact ? 327 : 357 + 30), 0, 0));
            return null;
        }
    }

    [Serializable]
    internal sealed class ec : FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit>
    {
        public readonly FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> stopCentringToolbarWindow;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ec(FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> stopCentringToolbarWindow)
        {
            this.stopCentringToolbarWindow = stopCentringToolbarWindow;
        }

        /// <summary>
        /// Ignores the mouse arguments and passes unit (null) to the callback, so any mouse event
        /// of this kind triggers it.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs _arg8)
        {
            return this.stopCentringToolbarWindow.Invoke(null);
        }
    }

    [Serializable]
    internal sealed class ed : FSharpTypeFunc
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ed()
        {
        }

        /// <summary>
        /// Creates an ee&lt;T&gt; for the requested type, which lets one shared object provide an
        /// identity function at any type. A new ee is allocated on every call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public override object Specialize<T>()
        {
            return new ToolbarWindow.ee<T>(this);
        }

        internal static readonly ed aoa = new ed();
    }

    [Serializable]
    internal sealed class ee<T> : FSharpFunc<T, T>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ToolbarWindow.ed typeFunc;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ee(ToolbarWindow.ed typeFunc)
        {
            this.typeFunc = typeFunc;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public override T Invoke(T x)
        {
            return Microsoft.FSharp.Core.Operators.Identity<T>(x);
        }
    }

    [Serializable]
    internal sealed class ef<NativeBitmapImage> : FSharpFunc<Tuple<UIUtils.ButtonState, bool>, Microsoft.FSharp.Core.Unit>
    {
        public readonly Images.agm<NativeBitmapImage> Images;
        public readonly FSharpFunc<string, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, Microsoft.FSharp.Core.Unit>> getImageSetter;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ef(Images.agm<NativeBitmapImage> Images, FSharpFunc<string, FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, Microsoft.FSharp.Core.Unit>> getImageSetter)
        {
            this.Images = Images;
            this.getImageSetter = getImageSetter;
        }

        /// <summary>
        /// Chooses the eye image from the button state and whether ink is visible, then hands it to
        /// the setter obtained for "eyeImage". The identity wrapper passes images through
        /// unchanged.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<UIUtils.ButtonState, bool> tupledArg)
        {
            UIUtils.ButtonState state = tupledArg.Item1;
            bool inkVisible = tupledArg.Item2;
            FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>> identity = (FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>)ToolbarWindow.ed.aoa.Specialize<CrossPlatformUI.BitmapImage<NativeBitmapImage>>();
            // Tag 1 selects the hover images and tag 2 the click images. Tag 0 and any other tag
            // fall to the normal images, so an unexpected state still shows an image.
            switch (state.Tag)
            {
                case 0:
                default:
                    {
                        // The open-eye image is used when ink is visible and the closed-eye image
                        // when it is hidden. The same choice is made for the hover and click
                        // images below.
                        CrossPlatformUI.BitmapImage<NativeBitmapImage> visibleButton = (inkVisible ? identity.Invoke(this.Images.EyeButton()) : identity.Invoke(this.Images.EyeClosedButton()));
                        return this.getImageSetter.Invoke("eyeImage").Invoke(visibleButton);
                    }
                case 1:
                    {
                        CrossPlatformUI.BitmapImage<NativeBitmapImage> visibleButtonHover = (inkVisible ? identity.Invoke(this.Images.EyeButtonHover()) : identity.Invoke(this.Images.EyeClosedButtonHover()));
                        return this.getImageSetter.Invoke("eyeImage").Invoke(visibleButtonHover);
                    }
                case 2:
                    {
                        CrossPlatformUI.BitmapImage<NativeBitmapImage> visibleButtonClick = (inkVisible ? identity.Invoke(this.Images.EyeButtonClick()) : identity.Invoke(this.Images.EyeClosedButtonClick()));
                        return this.getImageSetter.Invoke("eyeImage").Invoke(visibleButtonClick);
                    }
            }
        }

    }

    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [System.Runtime.CompilerServices.SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class eg
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        public eg(ViewModel.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        /// <summary>
        /// Flips InkVisible by reading its current Value and pushing the opposite, so every click
        /// toggles it. The mouse arguments are ignored.
        /// </summary>
        internal void Invoke(CrossPlatformUI.MouseArgs _arg9)
        {
            this.toolsViewModel.InkVisible.OnNext(!this.toolsViewModel.InkVisible.Value);
        }

    }

    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [System.Runtime.CompilerServices.SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class eh
    {
        public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;

        public eh(Subject<ToolbarButtonUtils.MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }

        /// <summary>
        /// Reports a press of OtherButton for any mouse event, whatever the arguments.
        /// </summary>
        internal void Invoke(CrossPlatformUI.MouseArgs _arg10)
        {
            this.buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
        }

    }

    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [System.Runtime.CompilerServices.SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class ei
    {
        public Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        public ei(Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        /// <summary>
        /// Reports a hover over OtherButton through buttonHovered, in the same way eh reports
        /// presses.
        /// </summary>
        internal void Invoke(CrossPlatformUI.MouseArgs _arg11)
        {
            this.buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
        }

    }

    [Serializable]
    internal sealed class ej<Key> : FSharpFunc<Key, Key>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ej()
        {
        }

        /// <summary>
        /// Returns the key unchanged.
        /// </summary>
        public override Key Invoke(Key m)
        {
            return m;
        }

        /// <summary>
        /// One instance per closed Key type, shared because the function holds no state.
        /// </summary>
        internal static readonly ej<Key> aoc = new ej<Key>();
    }
}

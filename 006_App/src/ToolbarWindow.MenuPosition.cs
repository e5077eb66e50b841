/*
 * Turns screen-edge distances and menu sizes into layout updates for a toolbar's sliding menu and
 * color picker, using F# function objects that are fed into Rx observables. Edge distances and the
 * menu width become a (fits, width) pair; MenuPositionSetter uses that pair to set the sliding
 * grid's left margin. It then folds the menu item names into a chain of combineLatest streams, so
 * each item is placed below the ones before it and the running total drives the panel heights.
 * Every subscription made this way is prepended to a shared FSharpRef list of disposables. The
 * rest are small adapters for debug text, colors and menu-button predicates.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using FSharp.Control.Reactive;
using static ViewModel;

using static EpicPenCommonUtils.Utils;

public static partial class ToolbarWindow
{
    internal sealed partial class DoubleTripleToStringPartial : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>
    {
        /// <summary>
        /// Applies the held curried formatter to one more double and wraps the remaining
        /// three-argument function in DoublePairToStringPartial, so each stage of the curried chain
        /// stays a concrete FSharpFunc.
        /// </summary>
        public override FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> Invoke(double arg20)
        {
            FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> nextStage = EdgeFormatStage.Invoke(arg20);
            return new DoublePairToStringPartial(nextStage);
        }
    }

    /// <summary>
    /// First stage of the five-double curried formatter chain: applying one double passes the rest
    /// of the chain to DoubleTripleToStringPartial.
    /// </summary>
    [Serializable]
    internal sealed class EdgeFormatStage1 : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>>
    {
        /// <summary>
        /// The curried printf function that still needs all five doubles (left, right, top, bottom,
        /// scale).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>> EdgeFormatInput;
        [DebuggerNonUserCode]
        internal EdgeFormatStage1(
            FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>> edgeFormatInput)
        {
            this.EdgeFormatInput = edgeFormatInput;
        }
        /// <summary>
        /// Consumes the first double (the left distance when called from ScreenEdgeDistanceLogger)
        /// and returns a stage that still needs four more.
        /// </summary>
        public override FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> Invoke(double arg10)
        {
            FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> clo2 = EdgeFormatInput.Invoke(arg10);
            return new DoubleTripleToStringPartial(clo2);
        }
    }

    /// <summary>
    /// Formats the current screen-edge distances as debug text and writes the same string into two
    /// text blocks found through getContent.
    /// </summary>
    [Serializable]
    internal sealed class ScreenEdgeDistanceLogger<Key, NativeBitmapImage> : FSharpFunc<System.Tuple<double, FSharpOption<System.Tuple<double, double, double, double>>>, Unit>
    {
        /// <summary>
        /// Looks up UI content by name; it is used here only to bind debugTextBlock1 and
        /// debugTextBlock2.
        /// </summary>
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;
        [DebuggerNonUserCode]
        internal ScreenEdgeDistanceLogger(
            FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
        {
            this.getContent = getContent;
        }

        public override Unit Invoke(Tuple<double, FSharpOption<Tuple<double, double, double, double>>> tupledArg)
        {
            // The first tuple item is printed in the last %f slot, the one labelled uiScale.
            double screenSize = tupledArg.Item1;
            FSharpOption<Tuple<double, double, double, double>> option1 = tupledArg.Item2;
            string debugString;

            // An F# None option is null at runtime, so a null check separates "no distances known"
            // from Some.
            if (option1 != null)
            {
                FSharpOption<Tuple<double, double, double, double>> option2 = option1;

                // The tuple order is (left, right, top, bottom); the format string prints them in
                // that order, so Item3 and Item4 are read out of sequence here only to match the
                // names.
                double tuple2_top = option2.Value.Item3;
                double tuple2_right = option2.Value.Item2;
                double tuple2_left = option2.Value.Item1;
                double tuple2_bottom = option2.Value.Item4;

                FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>> format =
                    PrintfModule.PrintFormatToStringThen(new PrintfFormat<
                        FSharpFunc<double, FSharpFunc<double, FSharpFunc<double
                            , FSharpFunc<double, FSharpFunc<double, string>>>>>, Unit, string, string, System.Tuple<double, double, double, double, double>>(
                        "TOOLBAR_SCREENEDGEDIST: left: %f\nright: %f\ntop: %f\nbottom: %f\n\nuiScale: %f"));

                // InvokeFast applies all five doubles in one call; for example distances (10, 200,
                // 5, 40) with scale 1.5 give "left: 10.000000", "right: 200.000000" and so on,
                // ending with "uiScale: 1.500000".
                debugString = FSharpFunc<double, double>.InvokeFast<double, double, double, string>(
                    new EdgeFormatStage1(format), tuple2_left, tuple2_right, tuple2_top, tuple2_bottom, screenSize);
            }
            else
            {
                // With no distances the text has no placeholders, so the format string is used as
                // it is.
                debugString = PrintfModule.PrintFormatToStringThen(new PrintfFormat<
                    string, Unit, string, string, Unit>(
                        "TOOLBAR_SCREENEDGEDIST: NONE"));
            }

            BindTextBlock<Key, NativeBitmapImage>(getContent, "debugTextBlock1").Invoke(debugString);
            BindTextBlock<Key, NativeBitmapImage>(getContent, "debugTextBlock2").Invoke(debugString);

            // F# represents the unit value as null, so every Unit-returning Invoke in this class
            // returns null.
            return null;
        }
    }

    /// <summary>
    /// Publishes a window position to the tools view model, ignoring the optional string in the
    /// input.
    /// </summary>
    [Serializable]
    internal sealed class ToolsPointPublisher : FSharpFunc<System.Tuple<CrossPlatformUI.Point, FSharpOption<string>>, Unit>
    {
        public ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal ToolsPointPublisher(ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(Tuple<CrossPlatformUI.Point, FSharpOption<string>> tupledArg)
        {
            var point = tupledArg.Item1;

            // The casts truncate toward zero, so a point at (12.7, -3.5) is published as Some(12,
            // -3).
            toolsViewModel.WindowPosition.OnNext(FSharpOption<Tuple<int, int>>.Some(new Tuple<int, int>((int)point.X, (int)point.Y)));
            return null;
        }
    }

    /// <summary>
    /// Sets the stacked menu heights from one total: the item panel gets the total and the sliding
    /// grid gets 40 more.
    /// </summary>
    [Serializable]
    internal sealed class MenuHeightUpdater<Key, NativeBitmapImage>
        : FSharpFunc<double, Unit>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        [DebuggerNonUserCode]
        internal MenuHeightUpdater(
            FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(double i)
        {
            getContainer.Invoke("menuStackPanel").height.OnNext(FSharpOption<double>.Some(i));
            // For example, a total of 300 gives menuStackPanel a height of 300 and slidingMenuGrid
            // a height of 340.
            getContainer.Invoke("slidingMenuGrid").height.OnNext(FSharpOption<double>.Some(i + 40));

            return null;
        }
    }

    /// <summary>
    /// Places one menu item's parent container: the vertical margin comes from the stream, and the
    /// horizontal margin depends on whether the menu fits on the right.
    /// </summary>
    [Serializable]
    internal sealed class MenuMarginUpdater<Key, NativeBitmapImage>
        : FSharpFunc<double, Unit>
    {
        public bool menuFitsRight;
        public double menuWidth;
        public CrossPlatformUI.Container<Key, NativeBitmapImage> container;

        [DebuggerNonUserCode]
        internal MenuMarginUpdater(
            bool menuFitsRight,
            double menuWidth,
            CrossPlatformUI.Container<Key, NativeBitmapImage> container)
        {
            this.menuFitsRight = menuFitsRight;
            this.menuWidth = menuWidth;
            this.container = container;
        }
        /// <summary>
        /// Requires container.width to hold Some value when a margin arrives, because it is read
        /// through .Value.Value without a check.
        /// </summary>
        public override Unit Invoke(double verticalMargin)
        {
            // The tuple is (left, top, right, bottom). When the menu doesn't fit, the left shift
            // is menuWidth + 32 - container width, so a width of 200 and a container 150 wide give
            // 82.
            container.margin
                .OnNext(new Tuple<double, double, double, double>(
                    menuFitsRight ? 0 : (menuWidth + 12 + 20) - container.width.Value.Value,
                    verticalMargin,
                    0, 0));

            return null;
        }
    }

    /// <summary>
    /// Fold step that adds one item's height, treating a missing height as 0, to the running
    /// vertical offset.
    /// </summary>
    [Serializable]
    internal sealed class MenuOffsetAdder
        : FSharpFunc<Tuple<FSharpOption<double>, double>, double>
    {
        [DebuggerNonUserCode]
        internal MenuOffsetAdder() { }
        /// <summary>
        /// Item1 is the item's optional height and Item2 is the offset of the items above it; (Some
        /// 50, 30) gives 80 and (None, 30) gives 30.
        /// </summary>
        public override double Invoke(Tuple<FSharpOption<double>, double> tupledArg)
        {
            FSharpOption<double> option1 = tupledArg.Item1;
            double i2 = tupledArg.Item2;

            double i3 = i2;

            double i4;
            if (option1 != null) {
                i4 = option1.Value;
            }
            else {
                i4 = 0;
            }

            return i3 + i4;
        }

        /// <summary>
        /// Shared stateless instance, so every fold step reuses one object.
        /// </summary>
        internal static readonly MenuOffsetAdder Instance = new MenuOffsetAdder();
    }

    /// <summary>
    /// Fold function that stacks the menu items vertically: each call positions one item at the
    /// incoming offset and returns the offset for the next item.
    /// </summary>
    [Serializable]
    internal sealed class MenuSubscriptionFolder<Key, NativeBitmapImage>
        : OptimizedClosures.FSharpFunc<IObservable<double>, string, IObservable<double>>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        /// <summary>
        /// A mutable list shared with MenuPositionSetter; each subscription made here is prepended
        /// to it so it can be disposed later.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> disposables;
        public bool menuFitsRight;
        public double menuWidth;

        [DebuggerNonUserCode]
        internal MenuSubscriptionFolder(
                FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer,
                FSharpRef<FSharpList<IDisposable>> disposables, bool menuFitsRight, double menuWidth)
        {
            this.getContainer = getContainer;
            this.disposables = disposables;
            this.menuFitsRight = menuFitsRight;
            this.menuWidth = menuWidth;
        }

        /// <summary>
        /// state emits the top offset for the item called name; the fold starts it from a
        /// BehaviorSubject of 0, so the first item sits at 0.
        /// </summary>
        public override IObservable<double> Invoke(IObservable<double> state, string name)
        {
            // The container positioned and measured is the one named with a "Parent" suffix, not
            // the item itself.
            var container2 = getContainer.Invoke(name + "Parent");

            var disp1 = robustSubscribe(
                new MenuMarginUpdater<Key, NativeBitmapImage>(menuFitsRight, menuWidth, container2)
                ,
                state);

            // The reference cell is updated in place, so the caller sees this disposable without
            // any return value.
            disposables.contents = FSharpList<IDisposable>.Cons(disp1, disposables.contents);

            // combineLatest emits only after both the parent's height and the incoming offset have
            // emitted, so the chain stays silent until every earlier item has reported a height.
            // With heights 40 and 60, the offsets are 0, 40 and then 100.
            return ObservableModule.map(MenuOffsetAdder.Instance
                , ObservableModule.combineLatest(container2.height, state));
        }
    }

    /// <summary>
    /// Applies a (fits, width) pair, the shape MenuFitsRightCalculator returns, to the sliding
    /// menu. It first sets the grid's left margin, then subscribes the item-stacking chain that
    /// keeps the margins and heights current.
    /// </summary>
    [Serializable]
    internal sealed class MenuPositionSetter<Key, NativeBitmapImage>
        : FSharpFunc<Tuple<bool, double>, Unit>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<FSharpList<IDisposable>> disposables;
        public FSharpList<string> menuItemNames;

        [DebuggerNonUserCode]
        internal MenuPositionSetter(
                FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer,
                FSharpRef<FSharpList<IDisposable>> disposables,
                FSharpList<string> menuItemNames)
        {
            this.getContainer = getContainer;
            this.disposables = disposables;
            this.menuItemNames = menuItemNames;
        }

        //2 cases: slidingMenuOnLeft and !slidingmenuOnLeft
        public override Unit Invoke(Tuple<bool, double> tupledArg)
        {
            bool slidingMenuOnLeft = tupledArg.Item1;
            double slidingMenuWidth = tupledArg.Item2;
            // The current margin is read so its second item, the top margin, is kept while the
            // left margin is replaced.
            Tuple<double, double, double, double> currentMarg = getContainer.Invoke("slidingMenuGrid").margin.Value;

            double leftM = currentMarg.Item2;
            // On the left the grid's left margin is 574. Otherwise it is 574 - 34 - width - 32, so
            // a width of 200 gives 308.
            getContainer.Invoke("slidingMenuGrid")
                .margin.OnNext(new Tuple<double, double, double, double>(
                        slidingMenuOnLeft ? 398 + 176 : (398+176) - 34 - slidingMenuWidth - 12 - 20,
                        leftM,
                    0, 0));


            //setup listener from height changes throughout..
            var bim = robustSubscribe(
                new MenuHeightUpdater<Key, NativeBitmapImage>(getContainer),
                SeqModule.Fold<string, IObservable<double>>(
                    new MenuSubscriptionFolder<Key, NativeBitmapImage>(getContainer, disposables, slidingMenuOnLeft, slidingMenuWidth),
                    //we need a dummy box/behaviorSubject that is zero
                    new BehaviorSubject<double>(0),
                    menuItemNames)
            );

            // The folded stream emits the sum of all item heights, which MenuHeightUpdater turns
            // into panel and grid heights; its subscription joins the shared disposables as well.
            disposables.contents = FSharpList<IDisposable>.Cons(bim, disposables.contents);

            return null;
        }
    }

    [Serializable]
    internal sealed class BoolFormatStage : FSharpFunc<bool, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> BoolFormatStage2;
        [DebuggerNonUserCode]
        internal BoolFormatStage(
            FSharpFunc<bool, string> boolFormatStage2)
        {
            this.BoolFormatStage2 = boolFormatStage2;
        }
        public override string Invoke(bool arg30)
        {
            return BoolFormatStage2.Invoke(arg30);
        }
    }

    [Serializable]
    internal sealed class ToggleFormatStage2 : FSharpFunc<double, FSharpFunc<bool, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<double, FSharpFunc<bool, string>> ToggleFormatInput;
        [DebuggerNonUserCode]
        internal ToggleFormatStage2(
            FSharpFunc<double, FSharpFunc<bool, string>> toggleFormatInput)
        {
            this.ToggleFormatInput = toggleFormatInput;
        }
        public override FSharpFunc<bool, string> Invoke(double arg20)
        {
            FSharpFunc<bool, string> clo3 = ToggleFormatInput.Invoke(arg20);
            return new BoolFormatStage(clo3);
        }
    }

    [Serializable]
    internal sealed class ToggleFormatStage1 : FSharpFunc<double, FSharpFunc<double, FSharpFunc<bool, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<double, FSharpFunc<double, FSharpFunc<bool, string>>> ToggleFormatStage;
        [DebuggerNonUserCode]
        internal ToggleFormatStage1(
            FSharpFunc<double, FSharpFunc<double, FSharpFunc<bool, string>>> toggleFormatStage)
        {
            this.ToggleFormatStage = toggleFormatStage;
        }
        public override FSharpFunc<double, FSharpFunc<bool, string>> Invoke(double arg10)
        {
            FSharpFunc<double, FSharpFunc<bool, string>> clo2 = ToggleFormatStage.Invoke(arg10);
            return new ToggleFormatStage2(clo2);
        }
    }

    /// <summary>
    /// Decides whether a menu of the given width fits to the right and passes the width along, so
    /// MenuPositionSetter gets both values in one tuple.
    /// </summary>
    [Serializable]
    internal sealed class MenuFitsRightCalculator
        : FSharpFunc<Tuple<FSharpOption<Tuple<double, double, double, double>>, double>, Tuple<bool, double>>
    {
        [DebuggerNonUserCode]
        internal MenuFitsRightCalculator() { }
        public override Tuple<bool, double> Invoke(Tuple<FSharpOption<Tuple<double, double, double, double>>, double> tupledArg)
        {
            FSharpOption<Tuple<double, double, double, double>> screenEdgeDistances = tupledArg.Item1;
            double menuWidth = tupledArg.Item2;

            // Item2 of the distance tuple is the right-edge distance. The test is strict, so a
            // distance of 250 fits a 200-wide menu but a distance of exactly 200 does not.
            if (screenEdgeDistances != null)
            {
                double rightDistance = screenEdgeDistances.Value.Item2;
                return new Tuple<bool, double>(rightDistance > menuWidth, menuWidth);
            }

            // With no known distances the menu is treated as not fitting on the right.
            return new Tuple<bool, double>(false, menuWidth);
        }

        internal static readonly MenuFitsRightCalculator Instance = new MenuFitsRightCalculator();
    }

    /// <summary>
    /// Decides whether the color picker fits to the right of the toolbar, depending on its size.
    /// </summary>
    [Serializable]
    internal sealed class ColorPickerFitsCheck
        : FSharpFunc<Tuple<bool, FSharpOption<Tuple<double, double, double, double>>>, bool>
    {
        [DebuggerNonUserCode]
        internal ColorPickerFitsCheck() { }
        public override bool Invoke(Tuple<bool, FSharpOption<Tuple<double, double, double, double>>> tupledArg)
        {
            bool isLarge = tupledArg.Item1;
            FSharpOption<Tuple<double, double, double, double>> screenEdgeDistances = tupledArg.Item2;

            if (screenEdgeDistances != null)
            {
                double rightDistance = screenEdgeDistances.Value.Item2;
                // A large picker needs more than 100 units on the right and a small one more than
                // 70; a right distance of 80 fits the small picker only.
                double requiredSpace = isLarge ? 100 : 70;
                return rightDistance > requiredSpace;
            }

            // No distances means it doesn't fit, matching MenuFitsRightCalculator.
            return false;
        }

        internal static readonly ColorPickerFitsCheck Instance = new ColorPickerFitsCheck();
    }

    /// <summary>
    /// Makes the right-side color picker triangle visible when called.
    /// </summary>
    [Serializable]
    internal sealed class RightTriangleVisibilitySetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        [DebuggerNonUserCode]
        internal RightTriangleVisibilitySetter(
            FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(bool canShowOnRight)
        {
            // The container key is spelled colorPicketRightTriangle, and the lookup must use that
            // exact string.
            var container1 = getContainer.Invoke("colorPicketRightTriangle");
            container1.visible.OnNext(true);

            return null;
        }
    }

    /// <summary>
    /// Pushes each view-model color into a BehaviorSubject, so later subscribers get the latest
    /// color at once.
    /// </summary>
    [Serializable]
    internal sealed class ColorSubjectForwarder : FSharpFunc<ViewModel.Color, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BehaviorSubject<ViewModel.Color> objectArg;
        [DebuggerNonUserCode]
        internal ColorSubjectForwarder(BehaviorSubject<ViewModel.Color> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(ViewModel.Color value)
        {

            objectArg.OnNext(value);

            return null;
        }
    }

    /// <summary>
    /// Converts a UI color to a view-model color with UIUtils.absColToVMCol before passing it on,
    /// for example to ColorSubjectForwarder.
    /// </summary>
    [Serializable]
    internal sealed class ColorConverterSink : FSharpFunc<CrossPlatformUI.Color, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ViewModel.Color, Unit> func2;
        [DebuggerNonUserCode]
        internal ColorConverterSink(FSharpFunc<ViewModel.Color, Unit> func2)
        {
            this.func2 = func2;
        }

        public override Unit Invoke(CrossPlatformUI.Color x)
        {
            return func2.Invoke(UIUtils.absColToVMCol(x));
        }
    }

    /// <summary>
    /// Adapts a unit callback to a menu-button stream by dropping the button value.
    /// </summary>
    [Serializable]
    internal sealed class MenuButtonsUnitAdapter : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;
        [DebuggerNonUserCode]
        internal MenuButtonsUnitAdapter(
            FSharpFunc<Unit, Unit> func2)
        {
            this.func2 = func2;
        }

        public override Unit Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            // null is the F# unit argument, so func2 runs the same way whichever button arrived.
            return func2.Invoke(null);
        }
    }

    /// <summary>
    /// Predicate that is true when a button equals the captured button x.
    /// </summary>
    [Serializable]
    internal sealed class MenuButtonsEqualityTest : FSharpFunc<ToolbarButtonUtils.MenuButtons, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ToolbarButtonUtils.MenuButtons x;
        [DebuggerNonUserCode]
        internal MenuButtonsEqualityTest(
            ToolbarButtonUtils.MenuButtons x)
        {
            this.x = x;
        }

        public override bool Invoke(ToolbarButtonUtils.MenuButtons y)
        {
            // Uses F# structural equality through GenericEqualityComparer, so union cases with
            // equal fields compare equal, not just identical references.
            return x.Equals(y, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// Inverts another button predicate; wrapped around MenuButtonsEqualityTest, it matches every
    /// button except x.
    /// </summary>
    [Serializable]
    internal sealed class MenuButtonsPredicateNegation : FSharpFunc<ToolbarButtonUtils.MenuButtons, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> func1;
        [DebuggerNonUserCode]
        internal MenuButtonsPredicateNegation(
            FSharpFunc<ToolbarButtonUtils.MenuButtons, bool> func1)
        {
            this.func1 = func1;
        }

        public override bool Invoke(ToolbarButtonUtils.MenuButtons x)
        {
            return !func1.Invoke(x);
        }
    }

    [Serializable]
    internal sealed partial class ColorContainerHandler<Key, NativeBitmapImage> : FSharpFunc<ViewModel.Color, Unit>
    {
        /// <summary>
        /// Container lookup by name that this handler keeps for use with each incoming color.
        /// </summary>
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
        [DebuggerNonUserCode]
        internal ColorContainerHandler(
            FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }
    }
}

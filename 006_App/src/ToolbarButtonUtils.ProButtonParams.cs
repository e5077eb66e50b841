/*
 * Builds the on-screen UI for one toolbar row button, either as a plain button or as a slide menu
 * made of a centre grid plus left and right menu grids. ProButtonParams carries the data handed to
 * the showMarketingPopup callback. createSlideMenuUI creates BehaviorSubjects and a mutable
 * position-mode reference, passes them to handler and factory objects, and returns the three
 * grids. intialiseRowButton chooses a builder by button kind and appends the results to the
 * caller's grid child lists. Subscriptions passed to handleDis are handed to the caller for
 * disposal.
 */
using System;
using System.Threading;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using EpicPenCommonUtils;
using static ViewModel;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
using static EpicPenCommonUtils.Utils;
using FSharp.Control.Reactive;

public static partial class ToolbarButtonUtils
{
    [Serializable]
    public sealed partial class ProButtonParams<NativeBitmapImage> : IEquatable<ProButtonParams<NativeBitmapImage>>, System.Collections.IStructuralEquatable
    {
        /// <summary>
        /// Backing fields for the read-only properties below; in this code they are set only by the
        /// constructor.
        /// </summary>
        internal IObservable<bool> proFlag;
        internal int rowIndex;
        internal string videoPath;
        internal FSharpList<Tuple<Lang, string>> nameLocales;
        internal FSharpList<Tuple<Lang, string>> textLocales;
        internal BitmapImage<NativeBitmapImage> marketingImage;

        public IObservable<bool> isPro => proFlag;
        public int row => rowIndex;
        public string video => videoPath;
        public FSharpList<Tuple<Lang, string>> name => nameLocales;
        public FSharpList<Tuple<Lang, string>> text => textLocales;
        public BitmapImage<NativeBitmapImage> marketingButtonState => marketingImage;

        /// <summary>
        /// Keeps the fields and properties of the open generic type from being trimmed, so
        /// reflection-based code such as the "%+A" printer in ToString can still find them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ProButtonParams<>))]
        public ProButtonParams(IObservable<bool> isPro, int row, string video, FSharpList<Tuple<Lang, string>> name, FSharpList<Tuple<Lang, string>> text, BitmapImage<NativeBitmapImage> marketingButtonState)
        {
            this.proFlag = isPro;
            this.rowIndex = row;
            this.videoPath = video;
            this.nameLocales = name;
            this.textLocales = text;
            this.marketingImage = marketingButtonState;
        }

        /// <summary>
        /// Uses F#'s "%+A" structured format, which prints the object's members through reflection.
        /// </summary>
        public override string ToString() => Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ProButtonParams<NativeBitmapImage>, String>, Unit, String, String, ProButtonParams<NativeBitmapImage>>("%+A")).Invoke(this);
    }

    public static MenuUIElements<Key, NativeBitmapImage> createSlideMenuUI<Key, NativeBitmapImage>(IObservable<double> vertOffset, IObservable<FSharpOption<Tuple<double, double, double, double>>> screenEdgeDist, SubjectBase<MenuButtons> buttonHovered, SubjectBase<MenuButtons> buttonPressed, FSharpFunc<IDisposable, Unit> handleDis, FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup, bool may2019Update, IObservable<bool> useHighRes, SlideMenu<Key, NativeBitmapImage> slideMenu)
    {
        // Each BehaviorSubject replays its current value to new subscribers, so combineLatest
        // below can emit as soon as every other source has a value.
        var openMenu = new BehaviorSubject<bool>(false);
        var displayedButtonIdx = new BehaviorSubject<int>(0);
        // Starts as null, which is F# None.
        var hoveredChildButtonIdx = new BehaviorSubject<FSharpOption<int>>(null);

        var hoveredChild = ObservableModule.map(HasValuePredicate.HasValuePredicateInstance, hoveredChildButtonIdx);

        // This subscription is not passed to handleDis.
        robustSubscribe(new PressedButtonHandler(hoveredChildButtonIdx), buttonPressed);

        // Evaluated once, at build time, over buttonList.
        var menuExists = SeqModule.Exists(ButtonExistsPredicate<Key, NativeBitmapImage>.ButtonIsAssignedPredicateInstance, slideMenu.buttonList);

        var keepMenuOpen = new BehaviorSubject<bool>(false);

        // Computed from the negation of openMenu and keepMenuOpen, combined by the mappers named
        // for logical not and logical and. If those mappers do what their names say, openMenu
        // false and keepMenuOpen true gives true.
        var menuVisibile = ObservableModule.map(BothTrueCombiner.LogicalAndOperatorInstance, ObservableModule.combineLatest(ObservableModule.map(FlagMapper.LogicalNotOperatorInstance, openMenu), keepMenuOpen));

        // DistinctUntilChanged drops repeated positions, so MenuPositionModeSetter and the
        // position handler run only when the mapped position actually changes.
        var pos = ObservableModule.map(new EdgeToPositionMapper<Key, NativeBitmapImage>(slideMenu), screenEdgeDist).DistinctUntilChanged();

        // A mutable cell shared by MenuPositionModeSetter and the handlers below. It holds Centre
        // until pos first emits.
        var curPosMode = new FSharpRef<MenuPositionMode>(MenuPositionMode.Centre);

        handleDis.Invoke(robustSubscribe(new MenuPositionModeSetter(curPosMode), pos));

        // Returns a pair read below as (left, right). Each side is a tuple of grid container,
        // children subject and slide menu.
        var tg2Container = CreateMenuPair<Key, NativeBitmapImage, Key, NativeBitmapImage>(vertOffset, handleDis, buttonHovered, slideMenu, keepMenuOpen, menuVisibile, null);

        var rightMenu = tg2Container.Item2;
        var leftMenu = tg2Container.Item1;

        // The centre container is a 30 by 30 cell anchored top-left. It clips to its bounds, so
        // any wider content shows only inside that cell.
        var output = createNewContainer<Key, NativeBitmapImage>();
        output.verticalAlignment.OnNext(VerticalAlignment.Top);
        output.horizontalAlignment.OnNext(HorizontalAlignment.Left);
        output.height.OnNext(FSharpOption<double>.Some(30.0));
        output.width.OnNext(FSharpOption<double>.Some(30.0));
        output.clipToBounds.OnNext(true);

        // Child list of the centre container. It starts empty and is filled through addChild.
        var index = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(new Content<Key, NativeBitmapImage>[] { });

        handleDis.Invoke(subscribeOnThread(new ToolBarGridOffsetUpdater<Key, NativeBitmapImage>(output), vertOffset));

        var overlayGrid = createNewContainer<Key, NativeBitmapImage>();
        
        var overlayChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(new Content<Key, NativeBitmapImage>[] { });
        overlayGrid.verticalAlignment.OnNext(VerticalAlignment.Top);
        overlayGrid.horizontalAlignment.OnNext(HorizontalAlignment.Left);
        // The overlay is 30 wide per button, so 4 buttons give 120. Inside the clipped 30-wide
        // centre cell, only part of it can show at a time.
        overlayGrid.width.OnNext(FSharpOption<double>.Some(30.0 * slideMenu.buttonList.Length));

        overlayGrid.height.OnNext(FSharpOption<double>.Some(30.0));
        overlayGrid.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(Colors.green));

        var flippedVert = new BehaviorSubject<bool>(false);

        addChild(index, Content<Key, NativeBitmapImage>.NewGrid(overlayGrid, overlayChildren));

        // MapIndexed passes each button's index and the button to the factory. Every button
        // content gets the same shared subjects.
        var children1 = ListModule.MapIndexed<Button<Key, NativeBitmapImage>, Content<Key, NativeBitmapImage>>(
            new ButtonContentFactory<Key, NativeBitmapImage>(buttonHovered, buttonPressed, handleDis, showMarketingPopup, useHighRes, slideMenu, hoveredChildButtonIdx, hoveredChild, keepMenuOpen, flippedVert),
            slideMenu.buttonList);

        foreach (var child in children1) { addChild(overlayChildren, child); }

        var positionChangeHandler = new MenuPositionChangeHandler<Key, NativeBitmapImage>(slideMenu, displayedButtonIdx, hoveredChildButtonIdx, curPosMode, rightMenu, leftMenu, overlayGrid);
        // menuClosed keeps only the menuVisibile values that FilterPredicate accepts.
        var menuClosed = ObservableModule.filter(FilterPredicate.Instance, menuVisibile);
        // Emits false at once, so the combineLatest below can fire as soon as pos has a value
        // rather than waiting for menuClosed.
        var initialTrigger = new BehaviorSubject<bool>(false);
        handleDis.Invoke(robustSubscribe(positionChangeHandler, ObservableModule.combineLatest(Observable.Merge<bool>(menuClosed, initialTrigger), pos)));

        var centreMenuOpenHandler = new CentreMenuOpenHandler<Key, NativeBitmapImage>(slideMenu, displayedButtonIdx, hoveredChildButtonIdx, curPosMode, rightMenu, leftMenu, overlayGrid);
        // SynchronizationContext.Current is read at call time, and Rx's ObserveOn rejects a null
        // context. This method therefore has to run on a thread that has one. DistinctUntilChanged
        // compares the tuples by value.
        robustSubscribe(centreMenuOpenHandler, Observable.ObserveOn(ObservableModule.combineLatest(hoveredChildButtonIdx, slideMenu.valueSubject), SynchronizationContext.Current).DistinctUntilChanged());

        // Both sides pass false as the last factory argument.
        foreach (var menu in new[] { Tuple.Create(false, leftMenu), Tuple.Create(false, rightMenu) })
        {
            // Item3 is the side's slide menu and Item2 its children subject; each factory result
            // is appended to that subject.
            var menuSlideMenu = menu.Item2.Item3;
            var menuChildren = menu.Item2.Item2;
            var rowContents = ListModule.MapIndexed<Button<Key, NativeBitmapImage>, Content<Key, NativeBitmapImage>>(
                new ButtonRowContentFactory<Key, NativeBitmapImage>(buttonHovered, buttonPressed, handleDis, showMarketingPopup, useHighRes, slideMenu, displayedButtonIdx, hoveredChildButtonIdx, menuExists, curPosMode, rightMenu, leftMenu, overlayGrid, menuSlideMenu, menu.Item1),
                menuSlideMenu.buttonList);
            foreach (var child in rowContents) { addChild(menuChildren, child); }
        }

        // openMenu changes are passed to ContainerVisibilityHandler for the centre container.
        subscribeOnThread(new ContainerVisibilityHandler<Key, NativeBitmapImage>(output), openMenu);

        ((SubjectBase<FSharpOption<string>>)leftMenu.Item1.name).OnNext(FSharpOption<string>.Some($"slideLeft{rand.Next()}"));
        ((SubjectBase<FSharpOption<string>>)rightMenu.Item1.name).OnNext(FSharpOption<string>.Some($"slideRight{rand.Next()}"));
        ((SubjectBase<FSharpOption<string>>)output.name).OnNext(FSharpOption<string>.Some($"slideCentre{rand.Next()}"));

        // Returns the centre container with its child list, and each side menu's container paired
        // with its children subject.
        return new MenuUIElements<Key, NativeBitmapImage>(Content<Key, NativeBitmapImage>.NewGrid(output, index), Content<Key, NativeBitmapImage>.NewGrid(leftMenu.Item1, leftMenu.Item2), Content<Key, NativeBitmapImage>.NewGrid(rightMenu.Item1, rightMenu.Item2));
    }


    public static void intialiseRowButton<Key, NativeBitmapImage>(
        BehaviorSubject<Content<Key, NativeBitmapImage>[]> translatingGrid1Children, 
        BehaviorSubject<Content<Key, NativeBitmapImage>[]> leftMenuGrid, 
        BehaviorSubject<Content<Key, NativeBitmapImage>[]> rightMenuGrid, 
        IObservable<FSharpOption<Tuple<double, double, double, double>>> screenEdgeDist, 
        SubjectBase<MenuButtons> buttonHovered, 
        SubjectBase<MenuButtons> buttonPressed, 
        FSharpFunc<IDisposable, Unit> handleDis, 
        FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup, 
        bool may2019Update, 
        IObservable<bool> useHighRes, 
        IObservable<double> verticalOffset,
        RowButton<Key, NativeBitmapImage> rowButton)
    {
        // Only SlideMenu and NormalButton are handled; any other RowButton case adds nothing.
        switch (rowButton)
        {
            case RowButton<Key, NativeBitmapImage>.SlideMenu sm:
                {
                    var slideMenu = sm.item;
                    // The vertical offset goes through SlideOffsetMapper here but through
                    // NormalOffsetMapper for plain buttons. A slide menu adds content to all three
                    // grids, while a plain button adds only to translatingGrid1Children.
                    var menu = createSlideMenuUI(ObservableModule.map(SlideOffsetMapper.Instance, verticalOffset), screenEdgeDist, buttonHovered, buttonPressed, handleDis, showMarketingPopup, may2019Update, useHighRes, slideMenu);
                    addChild(translatingGrid1Children, menu.centre);
                    addChild(leftMenuGrid, menu.left);
                    addChild(rightMenuGrid, menu.right);
                    break;
                }
            case RowButton<Key, NativeBitmapImage>.NormalButton n:
                addChild(translatingGrid1Children, createNormalButtonUI(ObservableModule.map(NormalOffsetMapper.Instance, verticalOffset), buttonHovered, buttonPressed, may2019Update, handleDis, useHighRes, n.item));
                break;
        }
    }
}

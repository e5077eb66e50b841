/*
 * Builds the colour picker as nested, named grids around a palette of swatch rectangles, and
 * returns a controller holding the outermost content, show and hide actions and a query on whether
 * it is showing. Each grid is stored in a dictionary under its name, and every handler reaches its
 * containers through that dictionary, so the whole tree is built before any subscription is made.
 * The show and hide actions and the subscribers share three ref cells: the is-showing subject, the
 * pro flag and the show-on-right flag. A mouse-down on any swatch goes to a subscriber that holds
 * the colorPicked cell and the hide action.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using static EpicPenCommonUtils.Utils;
using static FSharp.Control.Reactive.ObservableModule;

// createColorPicker: the colour picker's content tree and the subscriptions that join its
// closures. The palette is columns of 30 by 30 swatches; the third column shows only in pro
// mode, where every panel is 30 wider (see ProModeLayoutUpdater).
public static partial class ColorPickerControl
{
    /// <summary>
    /// The swatch colours, one array per palette column, top to bottom.
    /// </summary>
    internal static readonly Color[][] paletteColumns =
    {
        new[]
        {
            new Color(255, 0, 0, 0), new Color(255, 255, 255, 255), new Color(255, 237, 51, 51), new Color(255, 255, 140, 0),
            new Color(255, 255, 230, 0), new Color(255, 0, 176, 0), new Color(255, 51, 196, 237), new Color(255, 30, 80, 220),
        },
        new[]
        {
            new Color(255, 106, 106, 106), new Color(255, 200, 200, 200), new Color(255, 150, 20, 20), new Color(255, 255, 11, 136),
            new Color(255, 160, 90, 40), new Color(255, 0, 100, 40), new Color(255, 0, 140, 140), new Color(255, 120, 40, 200),
        },
        new[]
        {
            new Color(255, 40, 40, 40), new Color(255, 250, 235, 215), new Color(255, 255, 160, 160), new Color(255, 255, 200, 120),
            new Color(255, 255, 250, 160), new Color(255, 160, 240, 160), new Color(255, 170, 220, 255), new Color(255, 210, 170, 255),
        },
    };

    /// <summary>
    /// Turns the name dictionary into an F# function for the handlers. It keeps the dictionary
    /// itself, not a copy, so a name added after construction is found too. An unknown name throws
    /// KeyNotFoundException from the indexer.
    /// </summary>
    [Serializable]
    internal sealed class PickerContainerByName<Key, NativeBitmapImage> : FSharpFunc<string, Container<Key, NativeBitmapImage>>
    {
        public Dictionary<string, Container<Key, NativeBitmapImage>> containers;

        internal PickerContainerByName(Dictionary<string, Container<Key, NativeBitmapImage>> containers)
        {
            this.containers = containers;
        }

        public override Container<Key, NativeBitmapImage> Invoke(string name)
        {
            return containers[name];
        }
    }

    /// <summary>
    /// pars supplies the observables the layout follows. colorPicked is a mutable ref cell, and
    /// each swatch subscriber is given the cell itself.
    /// </summary>
    public static ColourPickerController<Key, NativeBitmapImage> createColorPicker<Key, NativeBitmapImage>(CreateColorPickerParams pars, FSharpRef<FSharpFunc<Color, Unit>> colorPicked)
    {
        var containers = new Dictionary<string, Container<Key, NativeBitmapImage>>();
        // Makes a top-left aligned container whose margin places it at (left, top) inside its
        // parent and gives it the given size. It stores the container under name and returns it as
        // a Grid over children.
        Content<Key, NativeBitmapImage> grid(string name, BehaviorSubject<Content<Key, NativeBitmapImage>[]> children, double left, double top, FSharpOption<double> width, FSharpOption<double> height)
        {
            Container<Key, NativeBitmapImage> container = createNewContainer<Key, NativeBitmapImage>();
            container.name.OnNext(FSharpOption<string>.Some(name));
            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            container.verticalAlignment.OnNext(VerticalAlignment.Top);
            container.margin.OnNext(new Tuple<double, double, double, double>(left, top, 0.0, 0.0));
            container.width.OnNext(width);
            container.height.OnNext(height);
            // This is indexer assignment, so a repeated name would replace the earlier entry;
            // every name used below is distinct.
            containers[name] = container;
            return Content<Key, NativeBitmapImage>.NewGrid(container, children);
        }
        // A BehaviorSubject starts out holding the array, so a subscriber sees the children at
        // once.
        BehaviorSubject<Content<Key, NativeBitmapImage>[]> children(params Content<Key, NativeBitmapImage>[] items) => new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(items);
        FSharpOption<double> size(double value) => FSharpOption<double>.Some(value);
        // The panel and both arrows use one colour, so they draw as one shape.
        Color panelColor = UIUtils.UIColors.nearBlack;

        // The palette: each column a grid of swatch rectangles.
        var columns = new Content<Key, NativeBitmapImage>[paletteColumns.Length];
        for (int column = 0; column < paletteColumns.Length; column++)
        {
            var swatches = new Content<Key, NativeBitmapImage>[paletteColumns[column].Length];
            for (int row = 0; row < swatches.Length; row++)
            {
                Container<Key, NativeBitmapImage> swatch = createNewContainer<Key, NativeBitmapImage>();
                swatch.horizontalAlignment.OnNext(HorizontalAlignment.Left);
                swatch.verticalAlignment.OnNext(VerticalAlignment.Top);
                // Each 26 by 26 swatch sits 2 in from its 30 by 30 cell, which leaves a gap of 4
                // between neighbours; row 3, for example, has its top at 3 × 30 + 2 = 92.
                swatch.margin.OnNext(new Tuple<double, double, double, double>(2.0, row * 30.0 + 2.0, 0.0, 0.0));
                swatch.width.OnNext(size(26.0));
                swatch.height.OnNext(size(26.0));
                swatch.background.OnNext(FSharpOption<Color>.Some(paletteColumns[column][row]));
                swatch.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
                swatches[row] = Content<Key, NativeBitmapImage>.NewRectangle(swatch, new BehaviorSubject<double>(2.0));
            }
            // Column grids sit side by side: column 2 starts at left 60, and each column is 8 × 30
            // = 240 high.
            columns[column] = grid("palletColumn" + column, children(swatches), column * 30.0, 0.0, size(30.0), size(swatches.Length * 30.0));
        }
        // The stack is 60 wide while its three columns span 90, so with clipping on, the column at
        // left 60 is cut off until the width is raised.
        Content<Key, NativeBitmapImage> pallet = grid("palletStackPanel", children(columns), 2.0, 2.0, size(60.0), size(240.0));
        containers["palletStackPanel"].clipToBounds.OnNext(true);
        Content<Key, NativeBitmapImage> palletParent = grid("palletStackPanelParent", children(pallet), 4.0, 4.0, size(64.0), size(244.0));
        // Sizes nest outward: the width grows from 60 to 64 to 72 (4 is 2 + 2, 8 is 4 + 4), and
        // the height from 240 to 244 to 252. The left offset of 20 leaves room for the left arrow,
        // which spans 12 to 20.
        Content<Key, NativeBitmapImage> alignment = grid("alignmentGrid", children(palletParent), 20.0, 0.0, size(72.0), size(252.0));
        containers["alignmentGrid"].background.OnNext(FSharpOption<Color>.Some(panelColor));
        Content<Key, NativeBitmapImage> leftArrow = grid("leftArrowPolygon", children(), 12.0, 223.0, size(8.0), size(16.0));
        containers["leftArrowPolygon"].background.OnNext(FSharpOption<Color>.Some(panelColor));
        Content<Key, NativeBitmapImage> rightArrow = grid("rightArrowPolygon", children(), 68.0, 223.0, size(8.0), size(16.0));
        containers["rightArrowPolygon"].background.OnNext(FSharpOption<Color>.Some(panelColor));
        // rootGrid and colorPicker both start at width 0. Because rootGrid clips, nothing of the
        // picker shows until a width is pushed into them.
        Content<Key, NativeBitmapImage> root = grid("rootGrid", children(alignment, leftArrow, rightArrow), 0.0, 0.0, size(0.0), size(252.0));
        containers["rootGrid"].clipToBounds.OnNext(true);
        Content<Key, NativeBitmapImage> colorPickerControl = grid("colorPicker", children(root), 0.0, 0.0, size(0.0), size(252.0));

        // The actions and subscribers below all use this lookup to find containers by name.
        FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer = new PickerContainerByName<Key, NativeBitmapImage>(containers);
        // isShowing starts false. Hide, show and the query are given the cell, but the width
        // subscription takes isShowing.contents as it is now, so swapping the cell's subject later
        // would not reach that subscription.
        var isShowing = new FSharpRef<BehaviorSubject<bool>>(new BehaviorSubject<bool>(false));
        // The show action reads both isProVal and showOnRight. isProVal is also handed to
        // ProModeLayoutUpdater, and showOnRight to ShowOnRightSetter; these follow pars.isPro and
        // pars.showOnRightObv.
        var isProVal = new FSharpRef<bool>(false);
        var showOnRight = new FSharpRef<bool>(true);
        FSharpFunc<Unit, Unit> hide = new HidePickerAction<Key, NativeBitmapImage>(getContainer, isShowing);
        FSharpFunc<Unit, Unit> show = new ShowPickerAction<Key, NativeBitmapImage>(getContainer, isProVal, isShowing, showOnRight);
        robustSubscribe(new ProModeLayoutUpdater<Key, NativeBitmapImage>(getContainer, isProVal), pars.isPro);
        // combineLatest emits only after both sources have a value. isShowing, a BehaviorSubject,
        // always has one, so pars.isPro decides when the first width arrives.
        robustSubscribe(new PickerWidthSetter<Key, NativeBitmapImage>(getContainer, colorPickerControl), combineLatest(pars.isPro, isShowing.contents));
        robustSubscribe(new ArrowOffsetUpdater<Key, NativeBitmapImage>(getContainer), pars.arrowVerticalOffset);
        robustSubscribe(new ShowOnRightSetter(showOnRight), pars.showOnRightObv);
        // The nested combineLatest gives the updater a value shaped (isPro, (showOnRight, params))
        // each time any of the three changes.
        robustSubscribe(new PickerPositionUpdater<Key, NativeBitmapImage>(getContainer, colorPickerControl), combineLatest(pars.isPro, combineLatest(pars.showOnRightObv, pars.paramsObv)));
        // Only the column grids are walked: GridChildContainers yields containers from each
        // column, and Collect flattens them. Each container then gets a MouseDownSubscriber
        // holding the colorPicked cell and hide.
        SeqModule.Iterate(new MouseDownSubscriber<Key, NativeBitmapImage>(colorPicked, hide), SeqModule.Collect<Content<Key, NativeBitmapImage>, IEnumerable<Container<Key, NativeBitmapImage>>, Container<Key, NativeBitmapImage>>(GridChildContainers<Key, NativeBitmapImage>.Instance, columns));
        // The IsShowingQuery reads through the same isShowing cell that show and hide hold.
        return new ColourPickerController<Key, NativeBitmapImage>(colorPickerControl, show, hide, new IsShowingQuery(isShowing));
    }
}

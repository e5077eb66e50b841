/*
 * Tests the toolbar's colour picker and language window by building each control from reactive
 * subjects, then driving its content tree directly. A fixed click value is pushed into containers'
 * mouse subjects, and the test checks the subjects the control writes to. Each test first installs
 * an ImmediateSynchronizationContext on its thread, so anything posted to the current context runs
 * inline before the assertions. The tree helpers flatten nested grids and find containers by their
 * tooltip's current text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using Content = CrossPlatformUI.Content<object, object>;
using Container = CrossPlatformUI.Container<object, object>;
using Unit = Microsoft.FSharp.Core.Unit;

/// <summary>
/// The toolbar's tests run one at a time and apart from the other test classes: the Images
/// module reads one shared zip archive, which does not take readers on several threads.
/// </summary>
[CollectionDefinition("Toolbar", DisableParallelization = true)]
public class ToolbarCollection
{
}

/// <summary>
/// Runs posted work at once, on the calling thread, as the toolbar's UI thread would run it: as
/// that thread's current context, the way the UI thread runs under its own.
/// </summary>
internal sealed class ImmediateSynchronizationContext : SynchronizationContext
{
    /// <summary>
    /// Forwarding to Send makes every posted callback finish before Post returns, so a test can
    /// assert straight after firing an event.
    /// </summary>
    public override void Post(SendOrPostCallback d, object state) => Send(d, state);

    public override void Send(SendOrPostCallback d, object state)
    {
        // The caller's context is saved and this one installed for the callback, so code inside
        // that reads Current posts here again. The finally block restores the saved context even
        // if the callback throws.
        SynchronizationContext previous = Current;
        SetSynchronizationContext(this);
        try
        {
            d(state);
        }
        finally
        {
            SetSynchronizationContext(previous);
        }
    }
}

/// <summary>
/// Helpers shared by the toolbar test classes for searching a content tree and supplying a click.
/// </summary>
internal static class ToolbarTree
{
    /// <summary>
    /// This is a property, so each read builds a new MouseArgs at point (5, 5), with true, a null
    /// argument and a function that does nothing.
    /// </summary>
    public static CrossPlatformUI.MouseArgs Click =>
        new CrossPlatformUI.MouseArgs(new CrossPlatformUI.Point(5, 5), true, null, FuncConvert.FromAction<Unit>(_ => { }));

    /// <summary>
    /// Pre-order, depth-first walk that yields the node and then recurses into each child of a
    /// Grid; every other kind of content is a leaf here. A grid holding two blocks yields the grid,
    /// then the first block, then the second.
    /// </summary>
    public static IEnumerable<Content> Walk(Content content)
    {
        yield return content;
        if (content is Content.Grid grid)
        {
            // Reading .Value takes the children present now, so the walk does not see later
            // changes to the grid.
            foreach (Content child in grid.Item2.Value)
            {
                foreach (Content inner in Walk(child))
                {
                    yield return inner;
                }
            }
        }
    }

    /// <summary>
    /// The containers whose tooltip currently reads the given text (case ignored).
    /// </summary>
    public static List<Container> WithTooltip(IEnumerable<Content> contents, string text)
    {
        var found = new List<Container>();
        foreach (Content content in contents.SelectMany(Walk))
        {
            Container container = CrossPlatformUI.getContentContainer(content);
            // The tooltip is an F# option, and None arrives as null, which the next check skips.
            FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content>> tooltip = container.tooltip.Value;
            if (tooltip == null)
            {
                continue;
            }
            string shown = null;
            // Subscribing and disposing at once reads the current text only if the observable
            // emits during Subscribe. If it does not, shown stays null and this container never
            // matches.
            using (tooltip.Value.Item1.Subscribe(t => shown = t.Item1))
            {
            }
            // The comparison is ordinal and ignores case, and a null shown never equals a non-null
            // text.
            if (string.Equals(shown, text, StringComparison.OrdinalIgnoreCase))
            {
                found.Add(container);
            }
        }
        return found;
    }
}

/// <summary>
/// The colour picker that the toolbar's colour button opens (ColorPickerControl.createColorPicker).
/// </summary>
[Collection("Toolbar")]
public class ToolbarColorPickerTests
{
    [Fact]
    public void SwatchClickPicksItsColourAndClosesThePicker()
    {
        // The context is installed before the picker is built, so work it posts while being
        // created also runs inline.
        SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
        var picked = new List<CrossPlatformUI.Color>();
        var isPro = new BehaviorSubject<bool>(false);
        // isPro starts false, and the ref cell's callback records each picked colour in picked.
        var picker = ColorPickerControl.createColorPicker<object, object>(
            new ColorPickerControl.CreateColorPickerParams(new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(new ColorPickerControl.ColorPickerLayoutParams(576, 590, 150)),
                new BehaviorSubject<FSharpOption<double>>(null), new BehaviorSubject<bool>(true), isPro),
            new FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>>(FuncConvert.FromAction<CrossPlatformUI.Color>(picked.Add)));
        // show and isShowing are F# functions taking unit, and unit is passed as null.
        picker.show.Invoke(null);
        Assert.True(picker.isShowing.Invoke(null));

        // Takes the third rectangle in walk order as the swatch, so this depends on the order of
        // the picker's tree.
        Container swatch = ToolbarTree.Walk(picker.colorPicker).Where(c => c.IsRectangle).Select(c => CrossPlatformUI.getContentContainer(c)).ElementAt(2);
        swatch.mouseDown.OnNext(ToolbarTree.Click);

        // Assert.Single requires exactly one pick, and it must equal the clicked swatch's
        // background colour.
        Assert.Equal(swatch.background.Value.Value, Assert.Single(picked));
        Assert.False(picker.isShowing.Invoke(null));
    }

    [Fact]
    public void ProWidensThePaletteByAColumn()
    {
        SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
        var isPro = new BehaviorSubject<bool>(false);
        var picker = ColorPickerControl.createColorPicker<object, object>(
            new ColorPickerControl.CreateColorPickerParams(new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(new ColorPickerControl.ColorPickerLayoutParams(576, 590, 150)),
                new BehaviorSubject<FSharpOption<double>>(null), new BehaviorSubject<bool>(true), isPro),
            new FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>>(FuncConvert.FromAction<CrossPlatformUI.Color>(_ => { })));
        // name is an F# option, so null means the container has no name.
        Container pallet = ToolbarTree.Walk(picker.colorPicker).Select(c => CrossPlatformUI.getContentContainer(c)).First(c => c.name.Value != null && c.name.Value.Value == "palletStackPanel");
        // Without pro the palette is 60 wide; the check after isPro goes true expects 90, a rise
        // of 30.
        Assert.Equal(60.0, pallet.width.Value.Value);

        isPro.OnNext(true);

        Assert.Equal(90.0, pallet.width.Value.Value);
    }
}

/// <summary>
/// The language window that the start-up module opens (LangWindow.createLangWindow).
/// </summary>
[Collection("Toolbar")]
public class LangWindowTests
{
    [Fact]
    public void LanguageComboSetsTheLanguage()
    {
        SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
        // The language starts as EN, which the combo box must show before it is changed.
        var lang = new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN);
        // Only the language subject is checked. The other arguments are fixed subjects and
        // functions that do nothing or return true.
        var window = LangWindow.createLangWindow<object, object>(lang, new BehaviorSubject<bool>(false), new BehaviorSubject<double>(1.0), new BehaviorSubject<bool>(false),
            new Subject<Unit>(), FuncConvert.FromAction<bool>(_ => { }), FuncConvert.FromAction<Unit>(_ => { }), new BehaviorSubject<bool>(false),
            new BehaviorSubject<string>("no data"), FuncConvert.FromAction<Unit>(_ => { }), new BehaviorSubject<bool>(true), new BehaviorSubject<bool>(false),
            FuncConvert.FromFunc<Unit, bool>(_ => true));
        // The window content's Item2 is a reactive value, and .Value takes the root as it is now.
        var root = ((Content.Window)window.Item1).Item2.Value;
        // The first combo box in walk order is taken to be the language box.
        CrossPlatformUI.ComboBox languages = ToolbarTree.Walk(root).OfType<Content.ComboBox>().First().Item2;
        Assert.Equal("EN", languages.value.Value.Value);

        // Setting the combo's value to "French" must write Lang.French back into the lang subject.
        languages.value.OnNext(FSharpOption<string>.Some("French"));

        Assert.Equal(ViewModel.Lang.French, lang.Value);
    }
}

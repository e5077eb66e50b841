/*
 * Builds the whole toolbar window in the constructor, and xUnit makes a new instance for each
 * test, so every test starts from a fresh window and fresh view models. The window's callbacks
 * record what they get, for example opened collects every string passed to the open function.
 * Tests find a container by name or by tooltip text, push a click into its mouseUp or mouseDown
 * subject, and check the view-model subjects the window writes. Some flows settle later, so those
 * tests poll with SpinWait.SpinUntil up to a timeout before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;
using Content = CrossPlatformUI.Content<object, object>;
using Container = CrossPlatformUI.Container<object, object>;
using Unit = Microsoft.FSharp.Core.Unit;

/// <summary>
/// The whole toolbar window as the host gets it from ToolbarWindow.createWindow: its content
/// tree, and its jobs joined to the view models.
/// </summary>
[Collection("Toolbar")]
public partial class ToolbarWindowTests
{
    /// <summary>
    /// The tools and settings view models are fields so tests can push into and read the same
    /// subjects the window binds to.
    /// </summary>
    readonly ViewModel.ToolsViewModel tools = new ViewModel.ToolsViewModel(false, false);
    readonly ViewModel.SettingsViewModel<object> settings = new ViewModel.SettingsViewModel<object>();
    /// <summary>
    /// Collects every string the window passes to its open function, in order.
    /// </summary>
    readonly List<string> opened = new List<string>();
    readonly CrossPlatformUI.Window<object> window;
    readonly Content root;
    readonly FSharpFunc<Unit, Unit> notifyIconClick;

    public ToolbarWindowTests()
    {
        // Installed before createWindow so work the window posts while being built runs inline on
        // the test thread.
        SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
        // The image loader returns each image's name as the image object. The dot factory wraps
        // its tuple in a BitmapImage. The key translator maps null to an empty string and anything
        // else to its ToString.
        var pars = new ToolbarWindow.CreateWindowParams<object, object>(
            new ViewModel.EpicPenUIViewModel(), tools, settings,
            new ViewModel.AboutViewModel("sha", DateTimeOffset.Now, true, false, EpicPenCommonUtils.ReleaseChannel.Stable, Tuple.Create(1, 0, 0), ViewModel.LicencingStatus.NotLicenced),
            new ViewModel.UpgradeViewModel(), new ViewModel.AdvertisingViewModel(),
            FuncConvert.FromFunc<Tuple<string, Stream>, object>(image => image.Item1), true, true, false,
            FuncConvert.FromFunc<Tuple<int, double, CrossPlatformUI.Color, CrossPlatformUI.Color>, CrossPlatformUI.BitmapImage<object>>(dot => new CrossPlatformUI.BitmapImage<object>(dot, dot)),
            FuncConvert.FromAction<string>(opened.Add), FuncConvert.FromFunc<object, string>(key => key == null ? "" : key.ToString()),
            Path.GetTempPath(), 1.0, false,
            FuncConvert.FromAction<Tuple<string, string>>(_ => { }),
            FuncConvert.FromFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>>(_ => null),
            FuncConvert.FromFunc<Unit, FSharpAsync<FSharpOption<string>>>(_ => FSharpAsync.AwaitTask(System.Threading.Tasks.Task.FromResult<FSharpOption<string>>(null))),
            FSharpList<object>.Empty, ViewModel.OSType.Windows, false,
            FuncConvert.FromAction<Unit>(_ => { }), FuncConvert.FromAction<Unit>(_ => { }),
            false, false, FuncConvert.FromAction<Tuple<string, string>>(_ => { }), true);
        // createWindow returns the window content together with a function that the test stores as
        // notifyIconClick and calls to bring the toolbar back.
        Tuple<Content, FSharpFunc<Unit, Unit>> created = ToolbarWindow.createWindow<object, object>(pars);
        var content = (Content.Window)created.Item1;
        window = content.Item3;
        root = content.Item2.Value;
        notifyIconClick = created.Item2;
        // The window's thread runs what is dispatched to it.
        window.dispatch.Subscribe(f => f.Invoke(null));
    }

    /// <summary>
    /// Walks the tree again on every call, so it sees containers shown after start-up. First throws
    /// when no container has the name, which fails the test.
    /// </summary>
    Container Named(string name) =>
        ToolbarTree.Walk(root).Select(c => CrossPlatformUI.getContentContainer(c)).First(c => c.name.Value != null && c.name.Value.Value == name);

    /// <summary>
    /// Resolves the tooltip in the current tools.Lang before searching, and First throws if no
    /// container shows that text.
    /// </summary>
    Container Button(FSharpList<Tuple<ViewModel.Lang, string>> tooltip) =>
        ToolbarTree.WithTooltip(new[] { root }, UIStrings.getString(tools.Lang.Value, tooltip)).First();

    [Fact]
    public void ToolButtonsSitInTheToolbarAndSetTheTool()
    {
        // Tool buttons react to mouseUp, while palette squares and swatches react to mouseDown.
        Button(UIStrings.Strings.tooltips_eraser).mouseUp.OnNext(ToolbarTree.Click);

        Assert.True(tools.BrushMode.Value.IsEraser);
    }

    [Fact]
    public void CameraButtonAsksTheProgramForAScreenshot()
    {
        int asked = 0;
        // Counts each emission, so a click that fires the request twice fails the equality check.
        tools.TakeScreenshotClicked.Subscribe(_ => asked++);

        Button(UIStrings.Strings.tooltips_screenshot).mouseUp.OnNext(ToolbarTree.Click);

        Assert.Equal(1, asked);
    }

    [Fact]
    public void EyeTogglesInkVisible()
    {
        // Compared with the value before the click, so the test holds whichever way the eye
        // starts.
        bool before = tools.InkVisible.Value;

        Named("eyeImage").mouseUp.OnNext(ToolbarTree.Click);

        Assert.Equal(!before, tools.InkVisible.Value);
    }

    [Fact]
    public void ProToolWhenNotProOpensTheMarketingPopupAndWhenProIsSelected()
    {
        // Not-pro is set first, so the first rectangle click must open the marketing popup and
        // leave the brush mode unchanged.
        tools.isPro.OnNext(false);
        Container popup = Named("proToolMarketingPopup");
        Assert.False(popup.visible.Value);
        ViewModel.BrushMode before = tools.BrushMode.Value;

        Button(UIStrings.Strings.tooltips_rectangle).mouseUp.OnNext(ToolbarTree.Click);

        Assert.True(popup.visible.Value);
        Assert.Equal(before, tools.BrushMode.Value);

        tools.isPro.OnNext(true);
        Button(UIStrings.Strings.tooltips_rectangle).mouseUp.OnNext(ToolbarTree.Click);

        Assert.True(tools.BrushMode.Value.IsRectangle);
    }

    [Fact]
    public void TooltipShowsTheHotkeyOnlyWhileHotkeysAreOn()
    {
        // Binds "E" as the eraser hotkey, with an empty list and true.
        settings.EraserHotkey.OnNext(Tuple.Create<object, FSharpList<object>, bool>("E", FSharpList<object>.Empty, true));
        var shown = new List<Tuple<string, FSharpOption<string>>>();
        // Records every tooltip emission, and Item2 is the optional hotkey part.
        Button(UIStrings.Strings.tooltips_eraser).tooltip.Value.Value.Item1.Subscribe(shown.Add);

        settings.HotkeysEnabled.OnNext(true);
        settings.HotkeysEnabled.OnNext(false);

        // The second-to-last emission comes from turning hotkeys on and must name E. The last
        // comes from turning them off and must have None, which is null. Any extra emissions would
        // shift these indexes.
        Assert.Contains("E", shown[shown.Count - 2].Item2.Value);
        Assert.Null(shown.Last().Item2);
    }

    [Fact]
    public void PaletteSquareClickPicksThatPaletteColour()
    {
        int fifth = 0, others = 0;
        tools.MiniColorPallet5Clicked.Subscribe(_ => fifth++);
        // Subscribing to the other five squares checks that one click reaches only the fifth
        // square.
        foreach (var other in new[] { tools.MiniColorPallet1Clicked, tools.MiniColorPallet2Clicked, tools.MiniColorPallet3Clicked, tools.MiniColorPallet4Clicked, tools.MiniColorPallet6Clicked })
        {
            other.Subscribe(_ => others++);
        }

        // Palette squares are found by their settings tooltip and react to mouseDown.
        Button(UIStrings.Strings.settings_miniColorPallet5).mouseDown.OnNext(ToolbarTree.Click);

        Assert.Equal(1, fifth);
        Assert.Equal(0, others);
    }

    [Fact]
    public void PickedColourBecomesTheCurrentColour()
    {
        // Takes the third rectangle in the whole window tree, the same index the picker test uses
        // on the picker alone.
        Container swatch = ToolbarTree.Walk(root).Where(c => c.IsRectangle).Select(c => CrossPlatformUI.getContentContainer(c)).ElementAt(2);

        swatch.mouseDown.OnNext(ToolbarTree.Click);

        CrossPlatformUI.Color picked = swatch.background.Value.Value;
        // Only R, G and B are compared, through ViewModel.Color.
        Assert.Equal(new ViewModel.Color(picked.R, picked.G, picked.B), tools.CurrentColor.Value);
    }

    [Fact]
    public void QuitMenuEntryHidesTheToolbarAndTheTrayClickBringsItBack()
    {
        Named("menuQuitTextBlockParent").mouseUp.OnNext(ToolbarTree.Click);
        // SpinUntil gives up after 2000 ms without throwing, so the assertions below report a flow
        // that never settled.
        SpinWait.SpinUntil(() => !tools.Visible.Value, 2000);
        Assert.False(tools.Visible.Value);
        Assert.False(Named("rootGrid").visible.Value);

        // Calls the function that createWindow returned, the one a tray click would run.
        notifyIconClick.Invoke(null);
        SpinWait.SpinUntil(() => tools.Visible.Value, 2000);

        Assert.True(tools.Visible.Value);
        Assert.True(Named("rootGrid").visible.Value);
    }

    [Fact]
    public void UpdateNoticeOpensTheDownloadPage()
    {
        // The update notice appears later, so the test polls up to 5000 ms for the grid to become
        // visible.
        tools.ShowUpdateScreen.OnNext(new ViewModel.UpdateScreenInfo("1.0", "2.0", "https://download.example/setup"));
        SpinWait.SpinUntil(() => Named("updateGrid").visible.Value, 5000);
        Assert.True(Named("updateGrid").visible.Value);

        Named("updateGrid").mouseUp.OnNext(ToolbarTree.Click);
        // Waits until the page was opened and the grid is hidden, since the two may settle at
        // different times.
        SpinWait.SpinUntil(() => opened.Count > 0 && !Named("updateGrid").visible.Value, 2000);

        // Exactly one string must be opened, and it must be the address from the update info.
        Assert.Equal("https://download.example/setup", Assert.Single(opened));
        Assert.False(Named("updateGrid").visible.Value);
    }

    [Fact]
    public void HelpMenuEntryOpensTheSideWindow()
    {
        // The side window starts hidden, so becoming visible after the click shows that the help
        // entry opened it.
        Assert.False(Named("windowContainer").visible.Value);

        Named("menuHelpTextBlockParent").mouseUp.OnNext(ToolbarTree.Click);
        SpinWait.SpinUntil(() => Named("windowContainer").visible.Value, 2000);

        Assert.True(Named("windowContainer").visible.Value);
    }

    [Fact]
    public void SettingsMenuEntryOpensTheSettingsPanelOverTheToolbarsSettings()
    {
        Named("menuSettingsTextBlockParent").mouseUp.OnNext(ToolbarTree.Click);
        SpinWait.SpinUntil(() => Named("windowContainer").visible.Value, 5000);
        Assert.True(Named("windowContainer").visible.Value);

        string remember = UIStrings.getString(tools.Lang.Value, UIStrings.Strings.settings_rememberwhenclosed);
        // row searches again on each call, since the settings row may appear only after the panel
        // opens.
        Func<Content.TextBlock> row = () => SidePanelTests.All(root).OfType<Content.TextBlock>().FirstOrDefault(t => t.Item2.text.Value == remember);
        SpinWait.SpinUntil(() => row() != null, 5000);
        // Compared with the value before the click, so the test holds whichever way the setting
        // starts.
        bool before = settings.RememberContentWhenClosed.Value;
        row().Item1.mouseUp.OnNext(ToolbarTree.Click);

        Assert.Equal(!before, settings.RememberContentWhenClosed.Value);
    }
}

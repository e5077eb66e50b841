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
/// The toolbar's buttons as createWindow builds them (ToolbarButtons.createButtons), driven
/// through their own mouse subjects.
/// </summary>
[Collection("Toolbar")]
public class ToolbarButtonsTests
{
    readonly ViewModel.ToolsViewModel tools = new ViewModel.ToolsViewModel(false, false);
    readonly ViewModel.SettingsViewModel<object> settings = new ViewModel.SettingsViewModel<object>();
    readonly BehaviorSubject<Content[]> rowButtons = new BehaviorSubject<Content[]>(new Content[0]);
    readonly BehaviorSubject<Content[]> leftMenus = new BehaviorSubject<Content[]>(new Content[0]);
    readonly BehaviorSubject<Content[]> rightMenus = new BehaviorSubject<Content[]>(new Content[0]);
    readonly List<ToolbarButtonUtils.ProButtonParams<object>> marketingShown = new List<ToolbarButtonUtils.ProButtonParams<object>>();
    readonly List<ToolbarButtonUtils.MenuButtons> pressed = new List<ToolbarButtonUtils.MenuButtons>();

    public ToolbarButtonsTests()
    {
        SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
        var buttonPressed = new Subject<ToolbarButtonUtils.MenuButtons>();
        buttonPressed.Subscribe(pressed.Add);
        var picker = ColorPickerControl.createColorPicker<object, object>(
            new ColorPickerControl.CreateColorPickerParams(new BehaviorSubject<ColorPickerControl.ColorPickerLayoutParams>(new ColorPickerControl.ColorPickerLayoutParams(576, 590, 150)),
                new BehaviorSubject<FSharpOption<double>>(null), new BehaviorSubject<bool>(true), tools.isPro),
            new FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>>(FuncConvert.FromAction<CrossPlatformUI.Color>(_ => { })));
        ToolbarButtons.createButtons<object, object>(rowButtons, leftMenus, rightMenus, tools, settings,
            new BehaviorSubject<FSharpOption<Tuple<double, double, double, double>>>(null),
            new Subject<ToolbarButtonUtils.MenuButtons>(), buttonPressed,
            FuncConvert.FromAction<IDisposable>(_ => { }),
            FuncConvert.FromAction<ToolbarButtonUtils.ProButtonParams<object>>(marketingShown.Add),
            true, new BehaviorSubject<bool>(true), picker, FuncConvert.FromAction<Unit>(_ => { }),
            new Images.ImageLibrary<object>(FuncConvert.FromFunc<Tuple<string, Stream>, object>(image => image.Item1), false),
            FuncConvert.FromFunc<Tuple<int, double, CrossPlatformUI.Color, CrossPlatformUI.Color>, CrossPlatformUI.BitmapImage<object>>(dot => new CrossPlatformUI.BitmapImage<object>(dot, dot)),
            FuncConvert.FromFunc<Tuple<object, FSharpList<object>, bool>, string>(hotkey => "F" + hotkey.Item3),
            tools.previewFeatures);
    }

    Container Button(FSharpList<Tuple<ViewModel.Lang, string>> tooltip) =>
        ToolbarTree.WithTooltip(rowButtons.Value, UIStrings.getString(tools.Lang.Value, tooltip)).First();

    [Fact]
    public void EraserButtonClickSelectsTheEraser()
    {
        Button(UIStrings.Strings.tooltips_eraser).mouseUp.OnNext(ToolbarTree.Click);

        Assert.True(tools.BrushMode.Value.IsEraser);
    }

    [Fact]
    public void HighlighterInThePenMenuSelectsTheHighlighter()
    {
        Button(UIStrings.Strings.tooltips_highlighter).mouseUp.OnNext(ToolbarTree.Click);

        Assert.True(tools.BrushMode.Value.IsHighlighter);
    }

    [Fact]
    public void ProToolWhenNotProShowsTheMarketingPopupInsteadOfTheTool()
    {
        tools.isPro.OnNext(false);
        ViewModel.BrushMode before = tools.BrushMode.Value;

        Button(UIStrings.Strings.tooltips_line).mouseUp.OnNext(ToolbarTree.Click);

        Assert.NotEmpty(marketingShown);
        Assert.All(marketingShown, shown => Assert.Equal("line", shown.videoPath));
        Assert.Equal(before, tools.BrushMode.Value);
        Assert.Contains(ToolbarButtonUtils.MenuButtons.ShapeTypeButton, pressed);
    }

    [Fact]
    public void ProToolWhenProIsSelected()
    {
        tools.isPro.OnNext(true);

        Button(UIStrings.Strings.tooltips_line).mouseUp.OnNext(ToolbarTree.Click);

        Assert.Empty(marketingShown);
        Assert.True(tools.BrushMode.Value.IsLine);
    }

    [Fact]
    public void TooltipShowsTheHotkeyOnlyWhileHotkeysAreOn()
    {
        var hotkey = new BehaviorSubject<Tuple<object, FSharpList<object>, bool>>(Tuple.Create<object, FSharpList<object>, bool>("E", FSharpList<object>.Empty, true));
        var shown = new List<Tuple<string, FSharpOption<string>>>();
        ToolbarButtonUtils.createTooltipObv<object>(tools, settings, FuncConvert.FromFunc<Tuple<object, FSharpList<object>, bool>, string>(k => (string)k.Item1),
            UIStrings.Strings.tooltips_eraser, FSharpOption<BehaviorSubject<Tuple<object, FSharpList<object>, bool>>>.Some(hotkey)).Subscribe(shown.Add);

        settings.HotkeysEnabled.OnNext(true);
        settings.HotkeysEnabled.OnNext(false);

        Assert.Equal("E", shown[shown.Count - 2].Item2.Value);
        Assert.Null(shown.Last().Item2);
        Assert.Equal(UIStrings.getString(tools.Lang.Value, UIStrings.Strings.tooltips_eraser).ToLower(), shown.Last().Item1);
    }

    [Fact]
    public void PaletteSquareClickPicksThatPaletteColour()
    {
        int fifth = 0, others = 0;
        tools.MiniColorPallet5Clicked.Subscribe(_ => fifth++);
        foreach (var other in new[] { tools.MiniColorPallet1Clicked, tools.MiniColorPallet2Clicked, tools.MiniColorPallet3Clicked, tools.MiniColorPallet4Clicked, tools.MiniColorPallet6Clicked })
        {
            other.Subscribe(_ => others++);
        }

        Button(UIStrings.Strings.settings_miniColorPallet5).mouseDown.OnNext(ToolbarTree.Click);

        Assert.Equal(1, fifth);
        Assert.Equal(0, others);
    }
}

/*
 * Builds the settings, upgrade, about and help side panels from their parameter records, with no
 * host. Each test finds elements by name through getContainer or getTextBlock, or by label text
 * through All, fires mouseUp or pushes text, and then checks the view model or the panel's texts.
 * The panels get a Window whose dispatch queue runs each function at once. The settings test
 * installs InlineContext so posted work runs before its asserts, and the upgrade test waits with
 * WaitFor for the activation's async result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;
using Content = CrossPlatformUI.Content<object, object>;

/// <summary>
/// The settings, help, about and upgrade side panels, built by their own constructors and driven
/// through the mouse and text events of their named elements, as the toolbar's window does.
/// </summary>
public class SidePanelTests
{
    /// <summary>
    /// The image loader returns the image's name instead of reading its stream.
    /// </summary>
    static readonly FSharpFunc<Tuple<string, Stream>, object> ImageName = FuncConvert.FromFunc<Tuple<string, Stream>, object>(image => image.Item1);

    /// <summary>
    /// A release with the left button up at (1, 1), for mouseUp events.
    /// </summary>
    static CrossPlatformUI.MouseArgs Click() =>
        new CrossPlatformUI.MouseArgs(new CrossPlatformUI.Point(1.0, 1.0), false, null, FuncConvert.FromAction<Unit>(_ => { }));

    /// <summary>
    /// Waits for a condition that the activation's asynchronous steps bring about.
    /// </summary>
    static bool WaitFor(Func<bool> condition)
    {
        // Polls every 10 ms for at most five seconds, then checks once more.
        DateTime until = DateTime.UtcNow.AddSeconds(5);
        while (!condition() && DateTime.UtcNow < until)
        {
            Thread.Sleep(10);
        }
        return condition();
    }

    /// <summary>
    /// Picks the English text from a string's list of translations.
    /// </summary>
    static string English(FSharpList<Tuple<ViewModel.Lang, string>> text) => UIStrings.getString(ViewModel.Lang.EN, text);

    /// <summary>
    /// Lazily walks the whole tree in pre-order, the root first; unlike the harness's Children it
    /// enters a ScrollViewer, and it does not enter a Window.
    /// </summary>
    internal static IEnumerable<CrossPlatformUI.Content<Key, Image>> All<Key, Image>(CrossPlatformUI.Content<Key, Image> content)
    {
        yield return content;
        IEnumerable<CrossPlatformUI.Content<Key, Image>> children;
        switch (content)
        {
            case CrossPlatformUI.Content<Key, Image>.Grid grid: children = grid.Item2.Value; break;
            case CrossPlatformUI.Content<Key, Image>.Canvas canvas: children = canvas.Item2.Value; break;
            case CrossPlatformUI.Content<Key, Image>.Border border: children = new[] { border.Item2.Value }; break;
            case CrossPlatformUI.Content<Key, Image>.ScrollViewer scroll: children = new[] { scroll.Item2.Value }; break;
            default: children = new CrossPlatformUI.Content<Key, Image>[0]; break;
        }
        foreach (CrossPlatformUI.Content<Key, Image> child in children)
        {
            foreach (CrossPlatformUI.Content<Key, Image> found in All(child))
            {
                yield return found;
            }
        }
    }

    /// <summary>
    /// Single throws unless exactly one TextBlock shows the text, so a label must be unique in the
    /// panel.
    /// </summary>
    static CrossPlatformUI.Container<object, object> LabelOf(Content root, string text) =>
        All(root).OfType<Content.TextBlock>().Single(t => t.Item2.text.Value == text).Item1;

    /// <summary>
    /// Every subject gets a fresh, neutral value, both point transforms are the identity, and
    /// dispatch runs each function at once on the posting thread.
    /// </summary>
    static CrossPlatformUI.Window<Key> Window<Key>()
    {
        var window = new CrossPlatformUI.Window<Key>(new Subject<Unit>(), new BehaviorSubject<CrossPlatformUI.TopMostMode>(CrossPlatformUI.TopMostMode.NotTopMost), new BehaviorSubject<bool>(false),
            new BehaviorSubject<Tuple<CrossPlatformUI.Point, FSharpOption<string>>>(new Tuple<CrossPlatformUI.Point, FSharpOption<string>>(CrossPlatformUI.zeroPoint, null)),
            new BehaviorSubject<double>(0), new BehaviorSubject<double>(0), new BehaviorSubject<bool>(false), new BehaviorSubject<double>(1), new BehaviorSubject<double>(1),
            new BehaviorSubject<FSharpOption<CrossPlatformUI.Rectangle>>(null), new Subject<Unit>(), new Subject<Unit>(), new Subject<FSharpFunc<Unit, Unit>>(),
            new BehaviorSubject<bool>(false), new BehaviorSubject<bool>(false), new BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>>(null),
            new Subject<Unit>(), new Subject<Unit>(), new Subject<Unit>(), new BehaviorSubject<double>(1), new BehaviorSubject<string>(""),
            new BehaviorSubject<CrossPlatformUI.Style>(CrossPlatformUI.Style.Titlebar), new Subject<Unit>(), new Subject<Tuple<Key[], Key>>(), new Subject<Tuple<Key[], Key>>(),
            new BehaviorSubject<Tuple<Key[], Key[]>>(new Tuple<Key[], Key[]>(new Key[0], new Key[0])),
            new BehaviorSubject<FSharpFunc<CrossPlatformUI.Point, CrossPlatformUI.Point>>(FuncConvert.FromFunc<CrossPlatformUI.Point, CrossPlatformUI.Point>(p => p)),
            new BehaviorSubject<FSharpFunc<CrossPlatformUI.Point, CrossPlatformUI.Point>>(FuncConvert.FromFunc<CrossPlatformUI.Point, CrossPlatformUI.Point>(p => p)));
        window.dispatch.Subscribe(action => action.Invoke(null));
        return window;
    }

    /// <summary>
    /// Runs posted work at once, as the UI thread's context would before the next event.
    /// </summary>
    sealed class InlineContext : SynchronizationContext
    {
        /// <summary>
        /// Runs the callback on the posting thread before Post returns.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => d(state);
    }

    /// <summary>
    /// Shared with other test classes; isPro is the fixed value of a BehaviorSubject, the hotkey
    /// and key texts are constant, and the async callback returns None.
    /// </summary>
    internal static SideWindows.SettingsSideWindow<object, Key> Settings<Key>(ViewModel.SettingsViewModel<Key> vm, ViewModel.ToolsViewModel tools, bool isPro)
    {
        var pars = new SideWindows.CreateSettingsSideWindowParam<Key, object>(vm, tools,
            FuncConvert.FromFunc<Tuple<Key, FSharpList<Key>, bool>, string>(hotkey => "none"), FuncConvert.FromFunc<Key, string>(key => "key"),
            new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN), new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN), new BehaviorSubject<bool>(isPro),
            new BehaviorSubject<bool>(true), new BehaviorSubject<double>(1.0), false, ImageName, false, FSharpList<Key>.Empty,
            FuncConvert.FromFunc<Unit, FSharpAsync<FSharpOption<string>>>(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpOption<string>>(null)),
            Window<Key>(), ViewModel.OSType.Windows, false, new ViewModel.PreviewFeatures(), FuncConvert.FromAction<Unit>(_ => { }), false);
        return new SideWindows.SettingsSideWindow<object, Key>(pars);
    }

    [Fact]
    public void ProSettingRowsStayLockedWithoutPro()
    {
        SynchronizationContext previous = SynchronizationContext.Current;
        // With InlineContext, work the panel posts runs before the assert; the previous context is
        // put back in finally so later tests on this thread keep theirs.
        SynchronizationContext.SetSynchronizationContext(new InlineContext());
        try
        {
            var vm = new ViewModel.SettingsViewModel<object>();
            var window = Settings(vm, new ViewModel.ToolsViewModel(false, false), false);

            // "Each tool has its own size" is a pro setting: without pro the click changes nothing.
            LabelOf(window.SideWindow, English(UIStrings.Strings.settings_eachtoolhasownsize)).mouseUp.OnNext(Click());
            // The setting stays false after the click.
            Assert.False(vm.EachToolHasOwnSize.Value);

            var proVm = new ViewModel.SettingsViewModel<object>();
            var proWindow = Settings(proVm, new ViewModel.ToolsViewModel(false, false), true);
            LabelOf(proWindow.SideWindow, English(UIStrings.Strings.settings_eachtoolhasownsize)).mouseUp.OnNext(Click());
            // With pro the same click turns the setting on.
            Assert.True(proVm.EachToolHasOwnSize.Value);
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }

    static SideWindows.UpgradeSideWindow<object, object> Upgrade(ViewModel.UpgradeViewModel vm)
    {
        var pars = new SideWindows.CreateUpgradeSideWindowParam<object, object>(vm, new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN), new BehaviorSubject<bool>(true),
            new BehaviorSubject<double>(1.0), new BehaviorSubject<bool>(false), new Images.ImageLibrary<object>(ImageName, false), false,
            FuncConvert.FromAction<string>(_ => { }), Window<object>(), false, FuncConvert.FromAction<Unit>(_ => { }), FuncConvert.FromAction<Unit>(_ => { }),
            SideWindows.UpgradeSideWindowMode.Normal, new ViewModel.PreviewFeatures(), FuncConvert.FromAction<Unit>(_ => { }), false);
        return new SideWindows.UpgradeSideWindow<object, object>(pars);
    }

    [Fact]
    public void ActivationCodeIsFormattedAsSixGroupsOfFourHexDigitsAndABadCodeNeverReachesTheServer()
    {
        var vm = new ViewModel.UpgradeViewModel();
        // Every code that reached Activate; it stays empty while the panel rejects the input.
        var calls = new List<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>>();
        // Records the request and refuses it, as the licence server stand-in does.
        vm.Activate.contents = FuncConvert.FromFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ViewModel.ActivationResult>>(code =>
        {
            calls.Add(code);
            // The async result is a NetworkError failure.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.NetworkError));
        });
        var window = Upgrade(vm);
        window.Reset(null);
        // Pushing into this text subject acts as typing into the code box.
        var code = ((Content.TextBox)window.getContent.Invoke("activationCodeTextBlock")).Item2.text;

        // Typed text keeps its (lower-case) hex digits only, at most 24, in groups of four.
        code.OnNext("12ab 34cd-zz56ef78aa90bbCCccdd99");
        // Spaces, dashes, "zz" and the upper-case "CC" are dropped, leaving 26 digits; the last
        // two ("99") fall past 24, and the rest are grouped in fours.
        Assert.Equal("12ab-34cd-56ef-78aa-90bb-ccdd", code.Value);

        code.OnNext("12ab-34cd");
        window.getContainer.Invoke("acivateButtonGrid").mouseUp.OnNext(Click());
        // A two-group code is refused before Activate, with the invalid-code message.
        Assert.Empty(calls);
        Assert.Equal(English(UIStrings.Strings.upgrade_activationfailederror_invalidactivationcode), window.getTextBlock("errorTextBlock").text.Value);

        code.OnNext("12ab-34cd-56ef-78aa-90bb-ccdd");
        window.getContainer.Invoke("acivateButtonGrid").mouseUp.OnNext(Click());
        // Each group is read as a 16-bit hex number, so "12ab" becomes 0x12ab.
        Assert.Equal(new[] { Tuple.Create<ushort, ushort, ushort, ushort, ushort, ushort>(0x12ab, 0x34cd, 0x56ef, 0x78aa, 0x90bb, 0xccdd) }, calls);
        // The refusal is shown as its failure's message on the result screen.
        Assert.True(WaitFor(() => window.getTextBlock("activationResultTextBox").text.Value == English(UIStrings.Strings.upgrade_activationfailed)));
        Assert.Equal(English(UIStrings.Strings.upgrade_activationfailederror_networkerror), window.getTextBlock("errorTextBlock2").text.Value);
    }

    [Fact]
    public void AboutTextShowsTheLicenceState()
    {
        // Version 3.2.1 on the preview channel, not licensed.
        var vm = new ViewModel.AboutViewModel("0123456789abcdef", new DateTimeOffset(2020, 5, 1, 0, 0, 0, TimeSpan.Zero), false, false,
            EpicPenCommonUtils.ReleaseChannel.Preview, Tuple.Create(3, 2, 1), ViewModel.LicencingStatus.NotLicenced);
        string opened = null;
        var pars = new SideWindows.CreateAboutSideWindowParam<object>(vm, new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN), new BehaviorSubject<bool>(true),
            new BehaviorSubject<bool>(false), FuncConvert.FromAction<Unit>(_ => { }), ImageName, false, FuncConvert.FromAction<string>(url => opened = url),
            FuncConvert.FromAction<FSharpFunc<Unit, Unit>>(f => f.Invoke(null)), false);
        var window = new SideWindows.AboutSideWindow<object, object>(pars);

        // The label, then the version and channel.
        Assert.Equal(English(UIStrings.Strings.about_version) + " 3.2.1 preview", window.getTextBlock("versionTextBlock").text.Value);
        Assert.Equal("basic", window.getTextBlock("logoTypeTextBlock").text.Value);
        // Without a licence there is no licence type text and no licensee name.
        Assert.Equal("", window.getTextBlock("licenceTypeTextBlock").text.Value);
        Assert.False(window.getContainer.Invoke("LicenceeNameTextBlock").visible.Value);

        // A business licence switches the logo text to "pro" and shows the name.
        vm.LicencingStatus.OnNext(ViewModel.LicencingStatus.NewLicenced(new ViewModel.LicenceInfo(ViewModel.LicenceType.Business, "Ann Example", "", null)));
        Assert.Equal("pro", window.getTextBlock("logoTypeTextBlock").text.Value);
        Assert.Equal(English(UIStrings.Strings.about_businesslicence), window.getTextBlock("licenceTypeTextBlock").text.Value);
        Assert.Equal("Ann Example", window.getTextBlock("LicenceeNameTextBlock").text.Value);
        Assert.True(window.getContainer.Invoke("LicenceeNameTextBlock").visible.Value);

        // A trial counts its days left, rounding part of a day up.
        var trial = new ViewModel.TrialLicenceInfo(DateTimeOffset.UtcNow.AddDays(2.5), false);
        vm.LicencingStatus.OnNext(ViewModel.LicencingStatus.NewLicenced(new ViewModel.LicenceInfo(ViewModel.LicenceType.Personal, "Ann Example", "", FSharpOption<ViewModel.TrialLicenceInfo>.Some(trial))));
        // 2.5 days left is shown as 3: the "%" in the text is replaced by the rounded-up count.
        Assert.Equal(English(UIStrings.Strings.about_daysleftintrial).Replace("%", "3"), window.getTextBlock("licenceTypeTextBlock").text.Value);

        // The social buttons open their page with the about panel's referrer.
        window.getContainer.Invoke("twitterButton").mouseUp.OnNext(Click());
        // The opened address ends with a ref= query.
        Assert.StartsWith("https://twitter.com/sampleapp?ref=", opened);
    }

    [Fact]
    public void HelpButtonsOpenTheirPageAndAreAsWideAsTheWidestLabel()
    {
        // Every address the panel opens, in order.
        var opened = new List<string>();
        var pars = new SideWindows.CreateHelpSideWindowParam(new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN), new BehaviorSubject<bool>(true), false,
            FuncConvert.FromAction<string>(url => opened.Add(url)));
        var window = new SideWindows.HelpSideWindow<object, object>(pars);
        Assert.Equal(English(UIStrings.Strings.help_faq), window.getTextBlock("faqTextBlock").text.Value);

        // The native side measures the labels; every button then takes the widest width.
        window.getTextBlock("tutorialTextBlock").expectedSize.OnNext(Tuple.Create(100.0, 16.0));
        window.getTextBlock("faqTextBlock").expectedSize.OnNext(Tuple.Create(140.0, 16.0));
        window.getTextBlock("contactTextBlock").expectedSize.OnNext(Tuple.Create(120.0, 16.0));
        window.getTextBlock("licenceTextBlock").expectedSize.OnNext(Tuple.Create(90.0, 16.0));
        // The widest label is 140, and the panel's width is 166, 26 more than it.
        Assert.Equal(166.0, window.GetWidth());

        // Reset is called before the button is clicked.
        window.Reset(null);
        // The button is found by its container's name anywhere in the tree.
        var faq = All(window.SideWindow).Single(c => CrossPlatformUI.getContentContainer(c).name.Value?.Value == "faqButton");
        CrossPlatformUI.getContentContainer(faq).mouseUp.OnNext(Click());
        Assert.Equal(new[] { "http://annotator.example/faq" }, opened);
        // The click opens the FAQ page once and hides the panel.
        Assert.False(CrossPlatformUI.getContentContainer(window.SideWindow).visible.Value);
    }
}

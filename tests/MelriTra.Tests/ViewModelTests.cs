using System;
using System.Linq;
using System.Reflection;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using Xunit;

public class ViewModelTests
{
    static ViewModel.Lang[] AllLangs() =>
        FSharpType.GetUnionCases(typeof(ViewModel.Lang), null)
            .Select(c => (ViewModel.Lang)FSharpValue.MakeUnion(c, Array.Empty<object>(), null))
            .ToArray();

    // Settings and adverts list and rebuild languages by F# reflection over the case names.
    [Fact]
    public void LangCasesAreListedAndRebuiltAsSettingsDo()
    {
        UnionCaseInfo[] cases = FSharpType.GetUnionCases(typeof(ViewModel.Lang), null);

        Assert.Equal(new[] { "T0", "EN", "French", "Dutch", "Portuguese", "Spanish", "German", "Russian", "Turkish", "Japanese", "Korean", "Chinese" },
            cases.Select(c => c.Name).ToArray());
        foreach (UnionCaseInfo c in cases)
        {
            var lang = (ViewModel.Lang)FSharpValue.MakeUnion(c, Array.Empty<object>(), null);
            Assert.Equal(c.Tag, lang.Tag);
            Assert.True(lang.Equals(typeof(ViewModel.Lang).GetProperty(c.Name).GetValue(null), LanguagePrimitives.GenericEqualityComparer));
        }
    }

    [Fact]
    public void GetStringFallsBackToEnglishOnlyForTheMarker()
    {
        var list = ListModule.OfArray(new[]
        {
            Tuple.Create(ViewModel.Lang.EN, "Undo"),
            Tuple.Create(ViewModel.Lang.French, "Annuler"),
            Tuple.Create(ViewModel.Lang.German, "---"),
        });

        Assert.Equal("Annuler", UIStrings.getString(ViewModel.Lang.French, list));
        Assert.Equal("Undo", UIStrings.getString(ViewModel.Lang.German, list));
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => UIStrings.getString(ViewModel.Lang.Dutch, list));
    }

    // Every text must resolve in every language a user can pick, or the toolbar throws.
    [Fact]
    public void EveryUITextResolvesInEveryLanguage()
    {
        PropertyInfo[] texts = typeof(UIStrings.Strings).GetProperties(BindingFlags.Public | BindingFlags.Static);
        Assert.Equal(203, texts.Length);
        foreach (PropertyInfo text in texts)
        {
            var list = (FSharpList<Tuple<ViewModel.Lang, string>>)text.GetValue(null);
            string english = UIStrings.getString(ViewModel.Lang.EN, list);
            Assert.False(string.IsNullOrEmpty(english) || english == "---", text.Name);
            foreach (ViewModel.Lang lang in AllLangs())
            {
                Assert.Equal(english, UIStrings.getString(lang, list));
            }
        }
    }

    [Fact]
    public void ToolbarStartsInCursorModeWithoutPro()
    {
        var tools = new ViewModel.ToolsViewModel(false, false);

        Assert.True(tools.BrushMode.Value.IsCursor);
        Assert.True(tools.WhiteboardMode.Value.IsOff);
        Assert.True(tools.InkVisible.Value);
        Assert.False(tools.isPro.Value);
        Assert.True(tools.Lang.Value.IsEN);
    }

    // Pen-size hotkeys step through this list and write to the active tool's own size subject.
    [Fact]
    public void PenSizesStepWithinTheActiveToolsOwnSize()
    {
        var tools = new ViewModel.ToolsViewModel(false, false);

        Assert.Equal(new[] { "VerySmall", "Small", "Medium" },
            ViewModel.Utils.CreatePenSizeList(ViewModel.PenSize.Medium).Select(s => s.ToString()).ToArray());
        Assert.Same(tools.HighlighterSize, ViewModel.Utils.BrushModeToVMSize(ViewModel.BrushMode.Highlighter, tools));
        Assert.Same(tools.ArrowSize, ViewModel.Utils.BrushModeToVMSize(ViewModel.BrushMode.Arrow, tools));
        Assert.Same(tools.PenSize, ViewModel.Utils.BrushModeToVMSize(ViewModel.BrushMode.Eraser, tools));
    }

    [Fact]
    public void InkColourKeepsItsBytesAcrossTheUIColour()
    {
        var red = new ViewModel.Color(237, 51, 51);
        CrossPlatformUI.Color cp = UIUtils.vmColToAbsCol(red);

        Assert.Equal(255, cp.A);
        Assert.Equal(red, UIUtils.absColToVMCol(cp));
        Assert.Equal(red, ViewModel.Utils.CPColorToVMColor(new CrossPlatformUI.Color(10, 237, 51, 51)));
    }

    // No activation code is accepted until the start-up code hands in the licence server call.
    [Fact]
    public void UpgradeViewModelRefusesActivationUntilWired()
    {
        var upgrade = new ViewModel.UpgradeViewModel();
        var code = Tuple.Create((ushort)1, (ushort)2, (ushort)3, (ushort)4, (ushort)5, (ushort)6);

        ViewModel.ActivationResult result = FSharpAsync.RunSynchronously(upgrade.Activate.contents.Invoke(code), null, null);

        Assert.True(result.IsFailure);
        Assert.Equal(ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.NetworkError), result);
    }

    [Fact]
    public void LicencingStatusComparesByCaseThenLicence()
    {
        var info = new ViewModel.LicenceInfo(ViewModel.LicenceType.Personal, "A", "sig", null);
        var same = ViewModel.LicencingStatus.NewLicenced(new ViewModel.LicenceInfo(ViewModel.LicenceType.Personal, "A", "sig", null));
        var other = ViewModel.LicencingStatus.NewLicenced(new ViewModel.LicenceInfo(ViewModel.LicenceType.Business, "A", "sig", null));

        Assert.Equal(ViewModel.LicencingStatus.NewLicenced(info), same);
        Assert.NotEqual(same, other);
        Assert.True(ViewModel.LicencingStatus.NotLicenced.CompareTo(same) < 0);
        Assert.True(ViewModel.LicencingStatus.NotLicenced.IsNotLicenced);
        Assert.Equal(ViewModel.LicencingStatus.NotLicenced, ViewModel.LicencingStatus.NotLicenced);
    }
}

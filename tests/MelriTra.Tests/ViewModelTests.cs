/*
 * Checks the lookup rules for UI text and the pen-size helpers, listing every Lang case through F#
 * reflection instead of a fixed list.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using Xunit;

public class ViewModelTests
{
    /// <summary>
    /// Builds each union case with no field values, which works only while every Lang case is
    /// fieldless.
    /// </summary>
    static ViewModel.Lang[] AllLangs() =>
        FSharpType.GetUnionCases(typeof(ViewModel.Lang), null)
            .Select(c => (ViewModel.Lang)FSharpValue.MakeUnion(c, Array.Empty<object>(), null))
            .ToArray();

    [Fact]
    public void GetStringFallsBackToEnglishOnlyForTheMarker()
    {
        var list = ListModule.OfArray(new[]
        {
            Tuple.Create(ViewModel.Lang.EN, "Undo"),
            Tuple.Create(ViewModel.Lang.French, "Annuler"),
            Tuple.Create(ViewModel.Lang.German, "---"),
        });

        // French is present, so its own text comes back. German's entry is the "---" marker, so
        // English is returned. Dutch has no entry, so getString throws rather than falling back.
        Assert.Equal("Annuler", UIStrings.getString(ViewModel.Lang.French, list));
        Assert.Equal("Undo", UIStrings.getString(ViewModel.Lang.German, list));
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => UIStrings.getString(ViewModel.Lang.Dutch, list));
    }

    // Every text must resolve in every language a user can pick, or the toolbar throws.
    [Fact]
    public void EveryUITextResolvesInEveryLanguage()
    {
        // The count is pinned at 203, so adding or removing a text fails this test until the
        // number is changed.
        PropertyInfo[] texts = typeof(UIStrings.Strings).GetProperties(BindingFlags.Public | BindingFlags.Static);
        Assert.Equal(203, texts.Length);
        foreach (PropertyInfo text in texts)
        {
            var list = (FSharpList<Tuple<ViewModel.Lang, string>>)text.GetValue(null);
            string english = UIStrings.getString(ViewModel.Lang.EN, list);
            Assert.False(string.IsNullOrEmpty(english) || english == "---", text.Name);
            foreach (ViewModel.Lang lang in AllLangs())
            {
                // Every language must resolve to the same text as English for each entry.
                Assert.Equal(english, UIStrings.getString(lang, list));
            }
        }
    }

    // Pen-size hotkeys step through this list and write to the active tool's own size subject.
    [Fact]
    public void PenSizesStepWithinTheActiveToolsOwnSize()
    {
        var tools = new ViewModel.ToolsViewModel(false, false);

        // Medium yields the sizes up to and including Medium, smallest first.
        Assert.Equal(new[] { "VerySmall", "Small", "Medium" },
            ViewModel.Utils.CreatePenSizeList(ViewModel.PenSize.Medium).Select(s => s.ToString()).ToArray());
        Assert.Same(tools.HighlighterSize, ViewModel.Utils.BrushModeToVMSize(ViewModel.BrushMode.Highlighter, tools));
        Assert.Same(tools.ArrowSize, ViewModel.Utils.BrushModeToVMSize(ViewModel.BrushMode.Arrow, tools));
        // The eraser has no size of its own and shares the pen's size subject.
        Assert.Same(tools.PenSize, ViewModel.Utils.BrushModeToVMSize(ViewModel.BrushMode.Eraser, tools));
    }
}

/*
 * Builds the option lists and labels for the language and index settings in a settings side
 * window. Language union cases come in as UnionCaseInfo and are turned into Lang values by
 * reflection. Each Lang is then paired with its key in the window's langStringMap and labelled
 * through caller-supplied string lookups, getStr and getSysStr. Each lookup takes a per-language
 * list of (Lang, string) pairs and returns one string. Index options are built as numbered entries
 * that always include the current selection. A helper also bundles the output subjects with a
 * fresh BehaviorSubject<bool> that starts as false.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using ViewModel;

namespace SettingsBindings
{
  internal static partial class ButtonBindings
  {
    /// <summary>
    /// Predicate over union cases that keeps every case when pars.ajj is set and otherwise drops
    /// the case equal to Lang.T0.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ExcludeDefaultLanguageFilter<NativeBitmapImage, Key> : FSharpFunc<UnionCaseInfo, bool>
    {
      /// <summary>
      /// Window whose pars flags are read on every call, so the filter's result follows later
      /// changes to ajj.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override bool Invoke(UnionCaseInfo info)
      {
        // MakeUnion gets an empty argument array, so info must name a Lang case with no fields.
        Lang langCasePattern = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Lang>(FSharpValue.MakeUnion(info, new object[]
        {
        }, null));
        bool result;
        // The flag is checked first; when it is true, the case value is never compared.
        if (this.@this.pars.ajj)
        {
          result = true;
        }
        else
        {
          result = !langCasePattern.Equals(Lang.T0, LanguagePrimitives.GenericEqualityComparer);
        }
        return result;
      }
    }

    /// <summary>
    /// Maps a field-less Lang union case to a pair of its ToString text and the Lang value itself.
    /// The pair can then serve as an entry in a string-to-Lang lookup.
    /// </summary>
    [global::System.Serializable]
    internal sealed class LanguageEntryFactory : FSharpFunc<UnionCaseInfo, Tuple<string, Lang>>
    {
      public override Tuple<string, Lang> Invoke(UnionCaseInfo info)
      {
        // Same reflective construction as in the filter above; a case that carries fields does not
        // fit the empty argument array.
        Lang langCasePattern = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Lang>(FSharpValue.MakeUnion(info, new object[]
        {
        }, null));
        return new Tuple<string, Lang>(langCasePattern.ToString(), langCasePattern);
      }
      /// <summary>
      /// Holds no state, so one shared instance is reused.
      /// </summary>
      internal static readonly LanguageEntryFactory DefaultInstance = new LanguageEntryFactory();
    }

    /// <summary>
    /// Wraps the partially applied format function after its first string has been given, and
    /// forwards the second string to it.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ComposedStringFunc : FSharpFunc<string, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> Inner;
      internal ComposedStringFunc(FSharpFunc<string, string> inner) => this.Inner = inner;
      public override string Invoke(string text) => this.Inner.Invoke(text);
    }

    /// <summary>
    /// Curried wrapper for a two-argument format. Applying the first string returns a
    /// ComposedStringFunc that waits for the second.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CurriedStringFunc : FSharpFunc<string, FSharpFunc<string, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> Outer;
      internal CurriedStringFunc(FSharpFunc<string, FSharpFunc<string, string>> outer) => this.Outer = outer;
      public override FSharpFunc<string, string> Invoke(string text)
      {
        FSharpFunc<string, string> inner = this.Outer.Invoke(text);
        return new ComposedStringFunc(inner);
      }
    }

    [global::System.Serializable]
    internal sealed partial class LanguageOptionLabeler<NativeBitmapImage, Key> : FSharpFunc<KeyValuePair<string, Lang>, Tuple<string, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      /// <summary>
      /// Both lookups take a per-language string list and pick one string from it; the labeler
      /// calls getStr on every entry and getSysStr only when the suffix is added.
      /// </summary>
      public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getSysStr;
      public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr;
      public override Tuple<string, string> Invoke(KeyValuePair<string, Lang> info)
      {
        Lang langStrCase = info.Value;
        Lang tabCasePattern = langStrCase;
        int tag = tabCasePattern.Tag;
        FSharpList<Tuple<Lang, string>> list;
        // Chooses the name list by the Lang tag. Tags 0 to 10 each have their own list; tag 11 and
        // any other tag fall back to the English list.
        switch (tag)
        {
        case 0:
          list = UIStrings.Strings.settings_languages_English;
          break;
        case 1:
          list = UIStrings.Strings.settings_languages_japanese;
          break;
        case 2:
          list = UIStrings.Strings.settings_languages_korean;
          break;
        case 3:
          list = UIStrings.Strings.settings_languages_portuguese;
          break;
        case 4:
          list = UIStrings.Strings.settings_languages_spanish;
          break;
        case 5:
          list = UIStrings.Strings.settings_languages_russian;
          break;
        case 6:
          list = UIStrings.Strings.settings_languages_turkish;
          break;
        case 7:
          list = UIStrings.Strings.settings_languages_chinese;
          break;
        case 8:
          list = UIStrings.Strings.settings_languages_german;
          break;
        case 9:
          list = UIStrings.Strings.settings_languages_french;
          break;
        case 10:
          list = UIStrings.Strings.settings_languages_dutch;
          break;
        case 11:
          list = UIStrings.Strings.settings_languages_English;
          break;
        default:
          list = UIStrings.Strings.settings_languages_English;
          break;
        }
        FSharpList<Tuple<Lang, string>> itemLookup = list;
        // Builds a curried "%s%s" formatter, so the label is just the item followed by the suffix
        // with nothing in between.
        FSharpFunc<string, FSharpFunc<string, string>> formatter = ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s"));
        CurriedStringFunc concat = new CurriedStringFunc(formatter);
        string item = this.getStr.Invoke(itemLookup);
        string suffix;
        // The suffix is added only for the entry whose Lang equals pars.aiy.Value, and only while
        // pars.aix.Value differs from it. For example, with item "X" and system text "Y", the
        // label becomes "X - (Y)"; otherwise it stays "X".
        if (langStrCase.Equals(this.@this.pars.aiy.Value, LanguagePrimitives.GenericEqualityComparer) && (!this.@this.pars.aix.Value.Equals(this.@this.pars.aiy.Value, LanguagePrimitives.GenericEqualityComparer)))
        {
          suffix = ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>(" - (%s)")).Invoke(this.getSysStr.Invoke(itemLookup));
        }
        else
        {
          suffix = "";
        }
        // InvokeFast applies both curried arguments in one call.
        string label = FSharpFunc<string, string>.InvokeFast<string>(concat, item, suffix);
        return new Tuple<string, string>(label, info.Key);
      }
    }

    /// <summary>
    /// Given a (getStr, getSysStr) pair, labels every entry of the window's langStringMap and
    /// returns the results as a list.
    /// </summary>
    [global::System.Serializable]
    internal sealed class LanguageOptionsBuilder<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, FSharpList<Tuple<string, string>>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override FSharpList<Tuple<string, string>> Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item1;
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getSysStr = tupledArg.Item2;
        FSharpMap<string, Lang> langStringMap = this.@this.langStringMap;
        // The labeler holds the window and both lookups, so every entry is labelled against the
        // same pars state.
        LanguageOptionLabeler<NativeBitmapImage, Key> mapping = new LanguageOptionLabeler<NativeBitmapImage, Key>(this.@this, getStr, getSysStr);
        FSharpMap<string, Lang> source = langStringMap;
        // FSharpMap enumerates its entries in ascending key order, so the output list follows the
        // sorted keys of langStringMap.
        IEnumerable<Tuple<string, string>> source2 = SeqModule.Map<KeyValuePair<string, Lang>, Tuple<string, string>>(mapping, source);
        return SeqModule.ToList<Tuple<string, string>>(source2);
      }
    }

    /// <summary>
    /// Predicate that matches a map entry whose Lang value equals the stored language.
    /// </summary>
    [global::System.Serializable]
    internal sealed class MatchesLanguage : FSharpFunc<KeyValuePair<string, Lang>, bool>
    {
      public Lang Language;
      internal MatchesLanguage(Lang language) => this.Language = language;
      public override bool Invoke(KeyValuePair<string, Lang> info)
      {
        Lang langCasePat = info.Value;
        Lang other = this.Language;
        return langCasePat.Equals(other, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Reverse lookup from a Lang to the first langStringMap key that maps to it, wrapped in Some.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FindLanguageKey<NativeBitmapImage, Key> : FSharpFunc<Lang, FSharpOption<string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override FSharpOption<string> Invoke(Lang la)
      {
        Lang LangCasePat = la;
        FSharpMap<string, Lang> source = this.@this.langStringMap;
        FSharpFunc<KeyValuePair<string, Lang>, bool> predicate = new MatchesLanguage(LangCasePat);
        FSharpMap<string, Lang> source2 = source;
        // Seq.find raises KeyNotFoundException when no entry has this Lang, so the result is never
        // None. When several keys share the Lang, the smallest key wins because the map is scanned
        // in key order.
        KeyValuePair<string, Lang> langPair = SeqModule.Find<KeyValuePair<string, Lang>>(predicate, source2);
        return FSharpOption<string>.Some(langPair.Key);
      }
    }

    [global::System.Serializable]
    internal sealed partial class EmptyLabelFactory : FSharpFunc<int, FSharpOption<string>>
    {
      /// <summary>
      /// Shared instance of a function from an index to an optional label.
      /// </summary>
      internal static readonly EmptyLabelFactory EmptyInstance = new EmptyLabelFactory();
    }

    /// <summary>
    /// Pairs an index with true; it is used to mark the regular entries 0 to m-1 in
    /// LabelListBuilder.
    /// </summary>
    [global::System.Serializable]
    internal sealed class IndexFlagPairer : FSharpFunc<int, Tuple<int, bool>>
    {
      internal static readonly IndexFlagPairer PairInstance = new IndexFlagPairer();
      public override Tuple<int, bool> Invoke(int m) => new Tuple<int, bool>(m, true);
    }

    /// <summary>
    /// Generic factory that creates a list-membership function for any element type T on demand.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ListContainsSpecializer : FSharpTypeFunc
    {
      internal static readonly ListContainsSpecializer SpecializerInstance = new ListContainsSpecializer();
      public override object Specialize<T>() => new ListContainsFunc<T>(this);
    }

    /// <summary>
    /// Reports whether e occurs in an F# list, using F# structural equality.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ListContainsFunc<T> : OptimizedClosures.FSharpFunc<T, FSharpList<T>, bool>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public ListContainsSpecializer Specializer;
      internal ListContainsFunc(ListContainsSpecializer specializer) => this.Specializer = specializer;
      public override bool Invoke(T e, FSharpList<T> xs1)
      {
        // An F# list's empty node has a null tail, so the loop stops before reading the head of
        // the empty node; an empty list returns false at once.
        while (xs1.TailOrNull != null)
        {
          if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<T>(e, xs1.HeadOrDefault))
          {
            return true;
          }
          xs1 = xs1.TailOrNull;
        }
        return false;
      }
    }

    [global::System.Serializable]
    internal sealed partial class IndexToLabel : FSharpFunc<Tuple<int, bool>, Tuple<string, string>>
    {
      public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr;
      internal IndexToLabel(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr) => this.getStr = getStr;
    }

    /// <summary>
    /// Builds (string, string) entries for indexes 0 to m-1 and makes sure the current selection is
    /// present even when it lies outside that range.
    /// </summary>
    [global::System.Serializable]
    internal sealed class LabelListBuilder : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpOption<string>, int>>, FSharpList<Tuple<string, string>>>
    {
      internal static readonly LabelListBuilder ListBuilderInstance = new LabelListBuilder();
      public override FSharpList<Tuple<string, string>> Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpOption<string>, int>> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item1;
        Tuple<FSharpOption<string>, int> selection = tupledArg.Item2;
        int m = selection.Item2;
        FSharpOption<string> option = selection.Item1;
        // A missing selection counts as "0"; int.Parse throws FormatException on text that is not
        // an integer.
        string str = OptionModule.DefaultValue<string>("0", option);
        int selectedIndex = int.Parse(str);
        // Seq.initialize gives (0,true) up to (m-1,true); with m = 0 the list is empty.
        IEnumerable<Tuple<int, bool>> source = SeqModule.Initialize<Tuple<int, bool>>(m, IndexFlagPairer.PairInstance);
        FSharpList<Tuple<int, bool>> list = SeqModule.ToList<Tuple<int, bool>>(source);
        Tuple<int, bool> item1 = new Tuple<int, bool>(selectedIndex, true);
        // The membership function comes from the generic specializer and is cast to its curried
        // form so InvokeFast can apply both arguments at once.
        FSharpFunc<Tuple<int, bool>, FSharpFunc<FSharpList<Tuple<int, bool>>, bool>> contains = (FSharpFunc<Tuple<int, bool>, FSharpFunc<FSharpList<Tuple<int, bool>>, bool>>)ListContainsSpecializer.SpecializerInstance.Specialize<Tuple<int, bool>>();
        FSharpList<Tuple<int, bool>> value;
        // The check looks for (selectedIndex, true), so it succeeds only when 0 <= selectedIndex <
        // m. For example, m = 3 with Some "5" gives [(0,true);(1,true);(2,true);(5,false)], while
        // Some "1" leaves the list unchanged. With m = 0 and None, the result is [(0,false)].
        if (!FSharpFunc<Tuple<int, bool>, FSharpList<Tuple<int, bool>>>.InvokeFast<bool>(contains, item1, list))
        {
          Tuple<int, bool> item2 = new Tuple<int, bool>(selectedIndex, false);
          // The out-of-range selection goes at the end, flagged false, so the regular entries keep
          // their order.
          value = ListModule.Append<Tuple<int, bool>>(list, FSharpList<Tuple<int, bool>>.Cons(item2, FSharpList<Tuple<int, bool>>.Empty));
        }
        else
        {
          value = list;
        }
        FSharpList<Tuple<int, bool>> dx = value;
        // Each (index, flag) pair is mapped to its entry using getStr.
        IndexToLabel mapping = new IndexToLabel(getStr);
        FSharpList<Tuple<int, bool>> source2 = dx;
        IEnumerable<Tuple<string, string>> source3 = SeqModule.Map<Tuple<int, bool>, Tuple<string, string>>(mapping, source2);
        return SeqModule.ToList<Tuple<string, string>>(source3);
      }
    }

    /// <summary>
    /// Passes four values through unchanged and appends a fifth, a new BehaviorSubject&lt;bool&gt;.
    /// That subject starts as false, so subscribers get false right away.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SubjectTupleFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>>, Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>>
    {
      internal static readonly SubjectTupleFactory<Key> SubjectTupleInstance = new SubjectTupleFactory<Key>();
      public override Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>> tupledArg)
      {
        BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> settingsListsOutput = tupledArg.Item1;
        BehaviorSubject<bool> repaintOutput = tupledArg.Item2;
        FSharpList<Tuple<Lang, string>> languagesTabs = tupledArg.Item3;
        FSharpList<Lang> langList = tupledArg.Item4;
        // Each call creates a separate subject, so callers do not share this flag.
        bool available = false;
        return new Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>(settingsListsOutput, repaintOutput, languagesTabs, langList, new BehaviorSubject<bool>(available));
      }
    }

    /// <summary>
    /// Holds the format function after its first string has been applied, and forwards the second
    /// string to it.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SecondaryStringFunc : FSharpFunc<string, string>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> Inner;
      internal SecondaryStringFunc(FSharpFunc<string, string> inner) => this.Inner = inner;
      public override string Invoke(string text) => this.Inner.Invoke(text);
    }

    /// <summary>
    /// Curried wrapper for the "%s - (%s)" formatter used by SelectLanguageLabel. Applying the
    /// first string returns a SecondaryStringFunc for the second.
    /// </summary>
    [global::System.Serializable]
    internal sealed class CurriedLabelFunc : FSharpFunc<string, FSharpFunc<string, string>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> Outer;
      internal CurriedLabelFunc(FSharpFunc<string, FSharpFunc<string, string>> outer) => this.Outer = outer;
      public override FSharpFunc<string, string> Invoke(string text)
      {
        FSharpFunc<string, string> inner = this.Outer.Invoke(text);
        return new SecondaryStringFunc(inner);
      }
    }

    /// <summary>
    /// Builds the heading text for the language setting from getSysStr, getStr, and a (system
    /// language, UI language) pair.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SelectLanguageLabel : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>>>, string>
    {
      internal static readonly SelectLanguageLabel SelectLabelInstance = new SelectLanguageLabel();
      public override string Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>>> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getSysStr = tupledArg.Item1;
        Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>> rest = tupledArg.Item2;
        Lang systemLanguage = rest.Item2.Item1;
        Lang uILanguage = rest.Item2.Item2;
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = rest.Item1;
        // When both languages are the same, only the UI-language text of settings_langugae is
        // returned, because a second copy would add nothing.
        if (uILanguage.Equals(systemLanguage, LanguagePrimitives.GenericEqualityComparer))
        {
          return getStr.Invoke(UIStrings.Strings.settings_langugae);
        }
        // Otherwise the UI text comes first and the system text follows in parentheses. For
        // example, "A" and "B" give "A - (B)".
        FSharpFunc<string, FSharpFunc<string, string>> formatter = ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s - (%s)"));
        return FSharpFunc<string, string>.InvokeFast<string>(new CurriedLabelFunc(formatter), getStr.Invoke(UIStrings.Strings.settings_langugae), getSysStr.Invoke(UIStrings.Strings.settings_langugae));
      }
    }
  }
}

/*
 * Holds the F# function values that a generic settings side window uses to fill and bind its
 * controls. It builds the language list from Lang union cases, the screen list from a count plus
 * the saved screen key, and the rows that hold hotkeys, pushing edited values into Rx
 * BehaviorSubjects. Language items carry string keys that LangToKeyLookup and LangMatcher turn
 * back into Lang values. Screen items carry the index as text: StringOptionFromIndex writes it and
 * IndexToSubjectSetter parses it. Some of these values capture the window as @this and read its
 * pars or langStringMap at call time, not when they are built; the rest are shared static
 * singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reflection;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using SideWindows;
using static UIStrings;
using static ViewModel;
using static Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions;
using Color = CrossPlatformUI.Color;

namespace App.Settings
{
  internal static partial class SettingsBindings
  {
    /// <summary>
    /// Replaces the key part of a hotkey subject's value and leaves its boolean flag alone. It
    /// reads the current tuple only to carry over Item3, then publishes (main, mods, flag). For
    /// example, a value (A, [Ctrl], true) with mods [Shift] and main B becomes (B, [Shift], true).
    /// Subscribers get the new tuple from OnNext.
    /// </summary>
    internal static void PublishHotKeyChange<Key>(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey, FSharpList<Key> mods, Key main)
    {
      Tuple<Key, FSharpList<Key>, bool> tupledArg = hotKey.Value;
      // Only Item3 is kept from the old value, so a call never changes the flag. Item1 and Item2
      // are overwritten by the arguments.
      bool altTap = tupledArg.Item3;
      ((SubjectBase<Tuple<Key, FSharpList<Key>, bool>>) hotKey).OnNext(new Tuple<Key, FSharpList<Key>, bool>(main, mods, altTap));
    }

    /// <summary>
    /// Maps a Lang union case to a pair of its ToString text and the Lang value. The text is the
    /// union's own ToString and not a translated name.
    /// </summary>
    [Serializable]
    internal sealed class LangNameMapper : FSharpFunc<UnionCaseInfo, Tuple<string, Lang>>
    {
      [DebuggerNonUserCode]
      internal LangNameMapper()
      {
      }

      public override Tuple<string, Lang> Invoke(UnionCaseInfo info)
      {
        // The empty argument array fits only cases that carry no fields, so every Lang case passed
        // here must be field-less. UnboxGeneric then casts the built object back to Lang.
        Lang lang = UnboxGeneric<Lang>((object) FSharpValue.MakeUnion(info, new object[0], (FSharpOption<BindingFlags>) null));
        return new Tuple<string, Lang>(lang.ToString(), lang);
      }

      /// <summary>
      /// Captures nothing, so one shared instance serves every caller.
      /// </summary>
      internal static readonly SettingsBindings.LangNameMapper Instance = new SettingsBindings.LangNameMapper();
    }

    /// <summary>
    /// A filter over Lang union cases that decides which languages the list offers. It keeps a
    /// reference to the window, so pars.testMode is read on each call and a later change is picked
    /// up.
    /// </summary>
    [Serializable]
    internal sealed class LangChangeFilter<NativeBitmapImage, Key> : FSharpFunc<UnionCaseInfo, bool>
    {
        internal LangChangeFilter(SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public SettingsSideWindow<NativeBitmapImage, Key> @this;

      public override bool Invoke(UnionCaseInfo info)
      {
        // Builds the Lang value the same way as LangNameMapper, so both see the same case for the
        // same UnionCaseInfo.
        Lang lang = UnboxGeneric<Lang>((object) FSharpValue.MakeUnion(info, new object[0], (FSharpOption<BindingFlags>) null));
        // In test mode every language case is offered. Otherwise only Lang.T0 is hidden from
        // the list.
        if (this.@this.pars.testMode)
          return true;
        Lang t0 = Lang.T0;
        // GenericEqualityComparer compares the union values structurally, so any value of case T0
        // matches, not only one particular instance.
        return !lang.Equals((object) t0, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Holds the partly applied formatter that CurriedStringFuncWrapper returns and passes the
    /// second string to it.
    /// </summary>
    [Serializable]
    internal sealed class StringFuncWrapper : FSharpFunc<string, string>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> Inner;

      [DebuggerNonUserCode]
      internal StringFuncWrapper(FSharpFunc<string, string> Inner)
      {
        this.Inner = Inner;
      }

      /// <summary>
      /// Gives back the text of the inner function unchanged.
      /// </summary>
      public override string Invoke(string arg20)
      {
        return this.Inner.Invoke(arg20);
      }
    }

    /// <summary>
    /// Wraps a curried two-string formatter so that InvokeFast can apply both strings in one call.
    /// The first string goes to First, and the function that results is wrapped in
    /// StringFuncWrapper to take the second.
    /// </summary>
    [Serializable]
    internal sealed class CurriedStringFuncWrapper : FSharpFunc<string, FSharpFunc<string, string>>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> First;

      [DebuggerNonUserCode]
      internal CurriedStringFuncWrapper(FSharpFunc<string, FSharpFunc<string, string>> First)
      {
        this.First = First;
      }

      public override FSharpFunc<string, string> Invoke(string arg10)
      {
        // With the "%s%s" format, applying "A" here and then "B" through the wrapper yields "AB".
        FSharpFunc<string, string> clo2 = this.First.Invoke(arg10);
        return (FSharpFunc<string, string>) new SettingsBindings.StringFuncWrapper(clo2);
      }
    }

    /// <summary>
    /// A language list entry: its settings_languages_ text, plus " - (name)" in the system
    /// language for the system language (brought across from set B, BindingClosures.2.cs).
    /// </summary>
    internal sealed class LanguageEntryLabel<NativeBitmapImage, Key> : FSharpFunc<KeyValuePair<string, ViewModel.Lang>, Tuple<string, string>>
    {
      /// <summary>
      /// The launch parameters, read at each Invoke for the current language and the system
      /// language.
      /// </summary>
      public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;
      /// <summary>
      /// Turns a per-language string list into the text shown inside the " - (...)" suffix.
      /// </summary>
      public FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getSysStr;
      /// <summary>
      /// Turns a per-language string list into the main text of each entry.
      /// </summary>
      public FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr;

      internal LanguageEntryLabel(
        SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars,
        FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getSysStr,
        FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
      {
        this.pars = pars;
        this.getSysStr = getSysStr;
        this.getStr = getStr;
      }

      /// <summary>
      /// Maps a Lang tag to its settings_languages_ string list. Any tag not listed, English
      /// included, gets the English list, so a new Lang case shows as English until a branch is
      /// added here.
      /// </summary>
      private static FSharpList<Tuple<ViewModel.Lang, string>> LanguageNames(ViewModel.Lang lang)
      {
        switch (lang.Tag)
        {
          case ViewModel.Lang.Tags.Japanese: return UIStrings.Strings.settings_languages_japanese;
          case ViewModel.Lang.Tags.Korean: return UIStrings.Strings.settings_languages_korean;
          case ViewModel.Lang.Tags.Portuguese: return UIStrings.Strings.settings_languages_portuguese;
          case ViewModel.Lang.Tags.Spanish: return UIStrings.Strings.settings_languages_spanish;
          case ViewModel.Lang.Tags.Russian: return UIStrings.Strings.settings_languages_russian;
          case ViewModel.Lang.Tags.Turkish: return UIStrings.Strings.settings_languages_turkish;
          case ViewModel.Lang.Tags.Chinese: return UIStrings.Strings.settings_languages_chinese;
          case ViewModel.Lang.Tags.German: return UIStrings.Strings.settings_languages_german;
          case ViewModel.Lang.Tags.French: return UIStrings.Strings.settings_languages_french;
          case ViewModel.Lang.Tags.Dutch: return UIStrings.Strings.settings_languages_dutch;
          default: return UIStrings.Strings.settings_languages_English;
        }
      }

      /// <summary>
      /// Gives the pair (display text, map key) for one language entry. info.Key is passed through
      /// untouched, so the chosen item can be matched back to the same langStringMap entry.
      /// </summary>
      public override Tuple<string, string> Invoke(KeyValuePair<string, ViewModel.Lang> info)
      {
        var lang = info.Value;
        var names = LanguageNames(lang);

        // "%s%s" just joins the label and the suffix, with no separator of its own.
        var format = ExtraTopLevelOperators.PrintFormatToString(
          new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s"));
        // Example: with system language German and current language English, only the German entry
        // gets a suffix, so its text is the label followed by " - (" plus getSysStr's text and
        // ")". Once the current language equals the system language, no entry gets a suffix.
        var label = getStr.Invoke(names);

        // The system-language name is appended only for the entry equal to pars.systemLang.Value,
        // and only when pars.lang.Value differs from it. Every other entry gets an empty suffix.
        var showSystemName =
          lang.Equals(pars.systemLang.Value, LanguagePrimitives.GenericEqualityComparer) &&
          !pars.lang.Value.Equals(pars.systemLang.Value, LanguagePrimitives.GenericEqualityComparer);

        var suffix = showSystemName
          ? ExtraTopLevelOperators.PrintFormatToString(
              new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>(" - (%s)")).Invoke(getSysStr.Invoke(names))
          : "";

        // Applies both strings through the curried wrapper. The result is the same as label +
        // suffix.
        var str = FSharpFunc<string, string>.InvokeFast(new SettingsBindings.CurriedStringFuncWrapper(format), label, suffix);
        return Tuple.Create(str, info.Key);
      }
    }

    /// <summary>
    /// A predicate that is true for a map entry whose Lang value equals the captured lang.
    /// LangToKeyLookup builds a new one for each lookup.
    /// </summary>
    [Serializable]
    internal sealed class LangMatcher : FSharpFunc<KeyValuePair<string, Lang>, bool>
    {
      public Lang lang;

      [DebuggerNonUserCode]
      internal LangMatcher(Lang lang)
      {
        this.lang = lang;
      }

      public override bool Invoke(KeyValuePair<string, Lang> info)
      {
        return info.Value.Equals((object) this.lang, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    [Serializable]
    internal sealed class LangToKeyLookup<NativeBitmapImage, Key> : FSharpFunc<Lang, FSharpOption<string>>
    {
        internal LangToKeyLookup(SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public SettingsSideWindow<NativeBitmapImage, Key> @this;

      /// <summary>
      /// Reverse lookup from a Lang to its key in the window's langStringMap, by a linear scan.
      /// Seq.find throws KeyNotFoundException when no entry matches, so this returns Some or throws
      /// and never gives None. If several keys share one Lang, the first one in the map's key order
      /// wins.
      /// </summary>
      public override FSharpOption<string> Invoke(Lang la)
      {
        FSharpMap<string, Lang> langStringMap = this.@this.langStringMap;
        KeyValuePair<string, Lang> keyValuePair = SeqModule.Find<KeyValuePair<string, Lang>>((FSharpFunc<KeyValuePair<string, Lang>, bool>) new SettingsBindings.LangMatcher(la), (IEnumerable<KeyValuePair<string, Lang>>) langStringMap);
        return FSharpOption<string>.Some(keyValuePair.Key);
      }
    }

    [Serializable]
    internal sealed partial class StringOptionFromIndex : FSharpFunc<int, FSharpOption<string>>
    {
      [DebuggerNonUserCode]
      internal StringOptionFromIndex()
      {
      }

      /// <summary>
      /// The text written here is what IndexToSubjectSetter and MenuItemsBuilder later parse with
      /// int.Parse, so both sides must keep plain decimal text.
      /// </summary>
      public override FSharpOption<string> Invoke(int index)
      {
        // The screen combo box keys its items by the index as text.
        return FSharpOption<string>.Some(index.ToString());
      }

      internal static readonly SettingsBindings.StringOptionFromIndex Instance = new SettingsBindings.StringOptionFromIndex();
    }

    [Serializable]
    internal sealed class IntToTrueTuple : FSharpFunc<int, Tuple<int, bool>>
    {
      [DebuggerNonUserCode]
      internal IntToTrueTuple()
      {
      }

      /// <summary>
      /// Seq.init in MenuItemsBuilder calls this with 0 to count-1, marking every existing screen
      /// as available.
      /// </summary>
      public override Tuple<int, bool> Invoke(int m)
      {
        return new Tuple<int, bool>(m, true);
      }

      internal static readonly SettingsBindings.IntToTrueTuple Instance = new SettingsBindings.IntToTrueTuple();
    }

    [Serializable]
    internal sealed partial class MenuItemsBuilder : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpOption<string>, int>>, FSharpList<Tuple<string, string>>>
    {
      [DebuggerNonUserCode]
      internal MenuItemsBuilder()
      {
      }

      /// <summary>
      /// Input is (getStr, (saved key option, screen count)). Output is the combo box items in
      /// order. Example: count 2 and key Some "3" give items [(0,true),(1,true)], and (3,true) is
      /// missing, so (3,false) is added at the end. The labels are then Screen 1, Screen 2 and
      /// Screen 4 with the unavailable note, keyed "0", "1" and "3". With count 0 and no key, the
      /// only item is (0,false). A key that is not an integer makes int.Parse throw.
      /// </summary>
      public override FSharpList<Tuple<string, string>> Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpOption<string>, int>> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item1;
        // A negative count makes Seq.init throw. Zero gives an empty list of available screens.
        int count = tupledArg.Item2.Item2;
        // No current selection counts as index 0.
        int selected = int.Parse(OptionModule.DefaultValue("0", tupledArg.Item2.Item1));
        // Entries 0 to count-1 are the screens there are; a selected screen beyond them is
        // appended as unavailable, so the setting stays visible.
        FSharpList<Tuple<int, bool>> items = SeqModule.ToList(SeqModule.Initialize(count, SettingsBindings.IntToTrueTuple.Instance));
        // Contains uses structural tuple equality, so an item matches only when the index is equal
        // and the flag is true. The existing items always carry true.
        FSharpList<Tuple<int, bool>> entries = ListModule.Contains(new Tuple<int, bool>(selected, true), items)
          ? items
          : ListModule.Append(items, FSharpList<Tuple<int, bool>>.Cons(new Tuple<int, bool>(selected, false), FSharpList<Tuple<int, bool>>.Empty));
        // Each (index, available) pair becomes its (label, key) item in the same order.
        return ListModule.Map(new SettingsBindings.ScreenIndexLabel(getStr), entries);
      }

      internal static readonly SettingsBindings.MenuItemsBuilder Instance = new SettingsBindings.MenuItemsBuilder();
    }

    [Serializable]
    internal sealed class ScreenIndexLabel : FSharpFunc<Tuple<int, bool>, Tuple<string, string>>
    {
      /// <summary>
      /// Picks the localized text from a per-language string list. It is used here for the
      /// screen-number word and the unavailable note.
      /// </summary>
      public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr;

      internal ScreenIndexLabel(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
      {
        this.getStr = getStr;
      }

      /// <summary>
      /// (index, available) to the combo box item (label, key): (2, true) gives ("Screen 3", "2").
      /// </summary>
      public override Tuple<string, string> Invoke(Tuple<int, bool> tupledArg)
      {
        // The visible number is one-based while the key in Item1 stays zero-based. Mixing the two
        // would store the wrong screen.
        string label = this.getStr.Invoke(UIStrings.Strings.settings_screennum) + " " + (tupledArg.Item1 + 1).ToString();
        if (!tupledArg.Item2)
          label = label + " (" + this.getStr.Invoke(UIStrings.Strings.settings_screenunavailable) + ")";
        // The key is the zero-based index as text, which is the form IndexToSubjectSetter parses.
        return new Tuple<string, string>(label, tupledArg.Item1.ToString());
      }
    }

    [Serializable]
    internal sealed class AppendSubjectTuple<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>>, Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>>
    {
      [DebuggerNonUserCode]
      internal AppendSubjectTuple()
      {
      }

      /// <summary>
      /// Adds a new BehaviorSubject&lt;bool&gt; starting at false as the fifth element and passes
      /// the first four through. Each call makes its own subject, so no two rows share that state.
      /// The output has exactly the shape HotkeyRowFactory takes.
      /// </summary>
      public override Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>> tupledArg)
      {
        BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> item1 = tupledArg.Item1;
        BehaviorSubject<bool> item2 = tupledArg.Item2;
        FSharpList<Tuple<Lang, string>> item3 = tupledArg.Item3;
        FSharpList<Lang> item4 = tupledArg.Item4;
        return new Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>((BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>) item1, (BehaviorSubject<bool>) item2, (FSharpList<Tuple<Lang, string>>) item3, (FSharpList<Lang>) item4, new BehaviorSubject<bool>(false));
      }

      internal static readonly SettingsBindings.AppendSubjectTuple<Key> Instance = new SettingsBindings.AppendSubjectTuple<Key>();
    }

    /// <summary>
    /// Same behavior as StringFuncWrapper. LangChangeMessageBuilder reaches it through
    /// CurriedStringFuncWrapperAlt.
    /// </summary>
    [Serializable]
    internal sealed class StringFuncWrapperAlt : FSharpFunc<string, string>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> Inner;

      [DebuggerNonUserCode]
      internal StringFuncWrapperAlt(FSharpFunc<string, string> Inner)
      {
        this.Inner = Inner;
      }

      public override string Invoke(string arg20)
      {
        return this.Inner.Invoke(arg20);
      }
    }

    /// <summary>
    /// Same currying as CurriedStringFuncWrapper, returning StringFuncWrapperAlt for the second
    /// string.
    /// </summary>
    [Serializable]
    internal sealed class CurriedStringFuncWrapperAlt : FSharpFunc<string, FSharpFunc<string, string>>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> First;

      [DebuggerNonUserCode]
      internal CurriedStringFuncWrapperAlt(FSharpFunc<string, FSharpFunc<string, string>> First)
      {
        this.First = First;
      }

      public override FSharpFunc<string, string> Invoke(string arg10)
      {
        FSharpFunc<string, string> clo2 = this.First.Invoke(arg10);
        return (FSharpFunc<string, string>) new SettingsBindings.StringFuncWrapperAlt(clo2);
      }
    }

    [Serializable]
    internal sealed class LangChangeMessageBuilder : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>>>, string>
    {
      [DebuggerNonUserCode]
      internal LangChangeMessageBuilder()
      {
      }

      /// <summary>
      /// Input is (getCurrLanguage, (getter, (first Lang, second Lang))). When the two Lang values
      /// are equal, the result is only the getter's settings_langugae text. Otherwise
      /// getCurrLanguage's text for that key is added in the form "%s - (%s)". Example: with texts
      /// A and B, equal languages give "A" and differing ones give "A - (B)".
      /// </summary>
      public override string Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>>> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getCurrLanguage = tupledArg.Item1;
        Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>> tuple = tupledArg.Item2;
        Lang item1 = tuple.Item2.Item1;
        Lang item2 = tuple.Item2.Item2;
        FSharpFunc<FSharpList<Tuple<Lang, string>>, string> fsFunc3 = tuple.Item1;
        // The test is by structural union equality, so the same case on both sides counts as
        // equal.
        if (item2.Equals((object) item1, LanguagePrimitives.GenericEqualityComparer))
          return fsFunc3.Invoke(Strings.settings_langugae);
        // The format expects exactly two strings. InvokeFast below fills both at once through the
        // curried wrapper.
        FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s - (%s)"));
        return FSharpFunc<string, string>.InvokeFast<string>((FSharpFunc<string, FSharpFunc<string, string>>) new SettingsBindings.CurriedStringFuncWrapperAlt(format), fsFunc3.Invoke(Strings.settings_langugae), getCurrLanguage.Invoke(Strings.settings_langugae));
      }

      internal static readonly SettingsBindings.LangChangeMessageBuilder Instance = new SettingsBindings.LangChangeMessageBuilder();
    }

    [Serializable]
    internal sealed class LangValueChangedHandler<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, Unit>
    {
        internal LangValueChangedHandler(SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public SettingsSideWindow<NativeBitmapImage, Key> @this;

      /// <summary>
      /// Hands the selected key option, possibly None, to the window's langValueChanged. Unit is
      /// returned as null, the .NET form of F# unit.
      /// </summary>
      public override Unit Invoke(FSharpOption<string> value)
      {
        this.@this.langValueChanged(value);
        return (Unit) null;
      }
    }

    [Serializable]
    internal sealed class BoolIgnoreHandler : FSharpFunc<bool, Unit>
    {
      [DebuggerNonUserCode]
      internal BoolIgnoreHandler()
      {
      }

      /// <summary>
      /// A handler that drops the bool, for bindings that need a callback but must not react.
      /// </summary>
      public override Unit Invoke(bool _arg1)
      {
        return (Unit) null;
      }

      internal static readonly SettingsBindings.BoolIgnoreHandler Instance = new SettingsBindings.BoolIgnoreHandler();
    }

    /// <summary>
    /// Pushes each value into the captured BehaviorSubject&lt;object&gt;. The subject then holds it
    /// as its current value and passes it to its subscribers during this call.
    /// </summary>
    [Serializable]
    internal sealed class ObjectValueForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectValueForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      /// <summary>
      /// No type check is done here, so subscribers must handle whatever object the control
      /// reports.
      /// </summary>
      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Same forwarding as ObjectValueForwarder into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class ObjectEventForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectEventForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Same forwarding as ObjectValueForwarder into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class ObjectStateForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectStateForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Same forwarding as ObjectValueForwarder into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class ObjectSettingForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectSettingForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Same forwarding as ObjectValueForwarder into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class ObjectHotkeyForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectHotkeyForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Same forwarding as ObjectValueForwarder into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class ObjectIndexForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectIndexForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Decides from a (mode, flag) pair whether the option that depends on the mode is shown.
    /// </summary>
    [Serializable]
    internal sealed class BrightModeVisibilityCheck : FSharpFunc<Tuple<RallaTraMode, bool>, bool>
    {
      [DebuggerNonUserCode]
      internal BrightModeVisibilityCheck()
      {
      }

      public override bool Invoke(Tuple<RallaTraMode, bool> _arg5)
      {
        // Tag 2 of RallaTraMode, or a true flag, makes the dependent option visible. The same
        // test is repeated in the enabled and active checks, so all three must be changed together
        // to stay consistent.
        int tag = _arg5.Item1.Tag;
        int num = 2;
        return tag == num || _arg5.Item2;
      }

      internal static readonly SettingsBindings.BrightModeVisibilityCheck Instance = new SettingsBindings.BrightModeVisibilityCheck();
    }

    /// <summary>
    /// Same forwarding as ObjectValueForwarder into its own captured subject.
    /// </summary>
    [Serializable]
    internal sealed class ObjectModeForwarder : FSharpFunc<object, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<object> objectArg;

      [DebuggerNonUserCode]
      internal ObjectModeForwarder(BehaviorSubject<object> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(object value)
      {
        ((SubjectBase<object>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// Decides whether the dependent option is enabled. It is true in the same cases as
    /// BrightModeVisibilityCheck.
    /// </summary>
    [Serializable]
    internal sealed class BrightModeEnabledCheck : FSharpFunc<Tuple<RallaTraMode, bool>, bool>
    {
      [DebuggerNonUserCode]
      internal BrightModeEnabledCheck()
      {
      }

      /// <summary>
      /// Example: a mode whose tag is not 2 with flag false gives false. Changing either one to
      /// match gives true.
      /// </summary>
      public override bool Invoke(Tuple<RallaTraMode, bool> _arg6)
      {
        int tag = _arg6.Item1.Tag;
        int num = 2;
        return tag == num || _arg6.Item2;
      }

      internal static readonly SettingsBindings.BrightModeEnabledCheck Instance = new SettingsBindings.BrightModeEnabledCheck();
    }

    [Serializable]
    internal sealed class IndexToSubjectSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, Unit>
    {
        internal IndexToSubjectSetter(SettingsSideWindow<NativeBitmapImage, Key> @this)
        {
            this.@this = @this;
        }

      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public SettingsSideWindow<NativeBitmapImage, Key> @this;

      public override Unit Invoke(FSharpOption<string> index)
      {
        // None counts as "0", so clearing the choice selects screen index 0. A key that is not an
        // integer makes int.Parse throw before anything is published.
        this.@this.pars.settingsViewModel.WhiteboardSingleScreenIndex.OnNext(int.Parse(index == null ? "0" : index.Value));
        return (Unit) null;
      }
    }

    /// <summary>
    /// Pushes each bool into the captured BehaviorSubject&lt;bool&gt; as its new current value.
    /// </summary>
    [Serializable]
    internal sealed class BoolSubjectForwarder : FSharpFunc<bool, Unit>
    {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      public BehaviorSubject<bool> objectArg;

      [DebuggerNonUserCode]
      internal BoolSubjectForwarder(BehaviorSubject<bool> objectArg)
      {
        this.objectArg = objectArg;
      }

      public override Unit Invoke(bool value)
      {
        ((SubjectBase<bool>) this.objectArg).OnNext(value);
        return (Unit) null;
      }
    }

    /// <summary>
    /// The third copy of the tag-2-or-flag test, used for the active state.
    /// </summary>
    [Serializable]
    internal sealed class BrightModeActiveCheck : FSharpFunc<Tuple<RallaTraMode, bool>, bool>
    {
      [DebuggerNonUserCode]
      internal BrightModeActiveCheck()
      {
      }

      public override bool Invoke(Tuple<RallaTraMode, bool> _arg7)
      {
        int tag = _arg7.Item1.Tag;
        int num = 2;
        return tag == num || _arg7.Item2;
      }

      internal static readonly SettingsBindings.BrightModeActiveCheck Instance = new SettingsBindings.BrightModeActiveCheck();
    }

    [Serializable]
    internal sealed class HotkeyRowFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>, Tuple<SettingsWindowRow<Key>, bool>>
    {
      [DebuggerNonUserCode]
      internal HotkeyRowFactory()
      {
      }

      /// <summary>
      /// Wraps the five parts into a Hotkey settings row and pairs it with false.
      /// </summary>
      public override Tuple<SettingsWindowRow<Key>, bool> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>> o)
      {
        return new Tuple<SettingsWindowRow<Key>, bool>(SettingsWindowRow<Key>.NewHotkey(o.Item1, o.Item2, o.Item3, o.Item4, o.Item5), false);
      }

      internal static readonly SettingsBindings.HotkeyRowFactory<Key> Instance = new SettingsBindings.HotkeyRowFactory<Key>();
    }

    [Serializable]
    internal sealed class ColorIgnoreHandler : FSharpFunc<Color, Unit>
    {
      [DebuggerNonUserCode]
      internal ColorIgnoreHandler()
      {
      }

      /// <summary>
      /// A handler that drops the color, for bindings that need a color callback but must not
      /// react.
      /// </summary>
      public override Unit Invoke(Color _arg1)
      {
        return (Unit) null;
      }

      internal static readonly SettingsBindings.ColorIgnoreHandler Instance = new SettingsBindings.ColorIgnoreHandler();
    }

    [Serializable]
    internal sealed class ColorPickerLayoutFactory : FSharpFunc<double, ColorPickerControl.ColorPickerLayoutParams>
    {
      [DebuggerNonUserCode]
      internal ColorPickerLayoutFactory()
      {
      }

      /// <summary>
      /// Only the top margin comes from the caller. The other two layout values are fixed for every
      /// picker made here.
      /// </summary>
      public override ColorPickerControl.ColorPickerLayoutParams Invoke(double topMargin)
      {
        return new ColorPickerControl.ColorPickerLayoutParams(54.0, 0.0, topMargin);
      }

      internal static readonly SettingsBindings.ColorPickerLayoutFactory Instance = new SettingsBindings.ColorPickerLayoutFactory();
    }

    [Serializable]
    internal sealed class DoubleToOptionConverter : FSharpFunc<double, FSharpOption<double>>
    {
      [DebuggerNonUserCode]
      internal DoubleToOptionConverter()
      {
      }

      /// <summary>
      /// Always wraps the value in Some, NaN included, so this never yields None.
      /// </summary>
      public override FSharpOption<double> Invoke(double Value)
      {
        return FSharpOption<double>.Some(Value);
      }

      internal static readonly SettingsBindings.DoubleToOptionConverter Instance = new SettingsBindings.DoubleToOptionConverter();
    }
  }
}

/*
 * Supplies F# function objects that turn the Lang union and related settings data into the lists
 * and labels used by SettingsSideWindow. Some closures hold the window as @this and read its pars
 * flags and langStringMap each time they are invoked, so the results reflect that state at call
 * time. Union cases are filtered and paired with their names, langStringMap entries become
 * (display text, key) pairs, and a Lang is looked up back to its key. The remaining closures build
 * an index-based choice list, format the language heading, and extend a state tuple with a fresh
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Reflection;
using ViewModel;
using SideWindows;

namespace ButtonBindings
{
    internal static partial class ButtonBindingHelpers
    {
        /// <summary>
        /// Predicate over Lang union cases that keeps every case when pars.ako is set and otherwise
        /// drops Lang.Default.
        /// </summary>
        internal sealed class NonDefaultLanguageFilter<NativeBitmapImage, Key> : FSharpFunc<UnionCaseInfo, bool>
        {
            /// <summary>
            /// The owning window, read on every call so a change to pars.ako affects later
            /// filtering.
            /// </summary>
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override bool Invoke(UnionCaseInfo info)
            {
                // Builds the case value with no fields, which suits only fieldless cases. The
                // value is built before the ako check, so it is built even when every case is
                // accepted.
                Lang lang = (Lang)FSharpValue.MakeUnion(info, Array.Empty<object>(), FSharpOption<BindingFlags>.None);
                if (this.@this.pars.ako)
                {
                    return true;
                }
                // Comparison uses the union's structural equality, so any case other than Default
                // passes.
                return !lang.Equals(Lang.Default);
            }
        }

        /// <summary>
        /// Pairs each fieldless Lang case with its ToString text, giving (name, value) tuples.
        /// </summary>
        internal sealed class LanguageNameTupleMapper : FSharpFunc<UnionCaseInfo, Tuple<string, Lang>>
        {
            internal LanguageNameTupleMapper()
            {
            }

            public override Tuple<string, Lang> Invoke(UnionCaseInfo info)
            {
                Lang lang = (Lang)FSharpValue.MakeUnion(info, Array.Empty<object>(), FSharpOption<BindingFlags>.None);
                return new Tuple<string, Lang>(lang.ToString(), lang);
            }

            /// <summary>
            /// Stateless, so one shared instance serves every caller.
            /// </summary>
            internal static readonly LanguageNameTupleMapper Instance = new LanguageNameTupleMapper();
        }

        /// <summary>
        /// Forwards to the wrapped one-argument string function unchanged.
        /// </summary>
        internal sealed class StringFunctionWrapper : FSharpFunc<string, string>
        {
            public FSharpFunc<string, string> Inner;

            internal StringFunctionWrapper(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string value)
            {
                return Inner.Invoke(value);
            }
        }

        /// <summary>
        /// Wraps a curried two-string function so each partial application also comes back wrapped.
        /// InvokeFast can then feed both arguments through two ordinary Invoke calls.
        /// </summary>
        internal sealed class StringCurryWrapper : FSharpFunc<string, FSharpFunc<string, string>>
        {
            public FSharpFunc<string, FSharpFunc<string, string>> Outer;

            internal StringCurryWrapper(FSharpFunc<string, FSharpFunc<string, string>> outer)
            {
                this.Outer = outer;
            }

            public override FSharpFunc<string, string> Invoke(string value)
            {
                return new StringFunctionWrapper(Outer.Invoke(value));
            }
        }

        internal sealed partial class LanguageLabelMapper<NativeBitmapImage, Key> : FSharpFunc<KeyValuePair<string, Lang>, Tuple<string, string>>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            /// <summary>
            /// Both getters take a list of (Lang, string) pairs and pick one string from it; the
            /// two may pick by different languages.
            /// </summary>
            public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getSysStr;
            public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr;

            /// <summary>
            /// Produces (display text, key) for one langStringMap entry. The display text is the
            /// language's own localized name from getStr, with the getSysStr name appended only for
            /// the highlighted language.
            /// </summary>
            public override Tuple<string, string> Invoke(KeyValuePair<string, Lang> info)
            {
                Lang lang = info.Value;
                FSharpList<Tuple<Lang, string>> names;
                // Chooses the localized name list for the entry's language by union tag.
                switch (lang.Tag)
                {
                    case Lang.Tags.Japanese:
                        names = UIStrings.Strings.settings_languages_japanese;
                        break;
                    case Lang.Tags.Korean:
                        names = UIStrings.Strings.settings_languages_korean;
                        break;
                    case Lang.Tags.Portuguese:
                        names = UIStrings.Strings.settings_languages_portuguese;
                        break;
                    case Lang.Tags.Spanish:
                        names = UIStrings.Strings.settings_languages_spanish;
                        break;
                    case Lang.Tags.Russian:
                        names = UIStrings.Strings.settings_languages_russian;
                        break;
                    case Lang.Tags.Turkish:
                        names = UIStrings.Strings.settings_languages_turkish;
                        break;
                    case Lang.Tags.Chinese:
                        names = UIStrings.Strings.settings_languages_chinese;
                        break;
                    case Lang.Tags.German:
                        names = UIStrings.Strings.settings_languages_german;
                        break;
                    case Lang.Tags.French:
                        names = UIStrings.Strings.settings_languages_french;
                        break;
                    case Lang.Tags.Dutch:
                        names = UIStrings.Strings.settings_languages_dutch;
                        break;
                    // English, Lang.Default and any tag not listed above all fall back to the
                    // English name list.
                    default:
                        names = UIStrings.Strings.settings_languages_English;
                        break;
                }

                // The "%s%s" format yields a curried function that concatenates the label and the
                // suffix.
                FSharpFunc<string, FSharpFunc<string, string>> format =
                    ExtraTopLevelOperators.PrintFormatToString(
                        new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string>("%s%s"));
                string label = getStr.Invoke(names);

                // True only when this entry's language equals pars.akd.Value and pars.akc.Value
                // differs from it. When the two are equal, no language gets the suffix.
                bool showSystemName =
                    lang.Equals(this.@this.pars.akd.Value)
                    && !this.@this.pars.akc.Value.Equals(this.@this.pars.akd.Value);

                // With label "X" and a getSysStr result of "Y", the suffix is " - (Y)" and the
                // text becomes "X - (Y)". Otherwise the suffix is empty and the text is just "X".
                string suffix = showSystemName
                    ? ExtraTopLevelOperators.PrintFormatToString(
                        new PrintfFormat<FSharpFunc<string, string>, Unit, string, string>(" - (%s)")).Invoke(getSysStr.Invoke(names))
                    : "";

                string text = FSharpFunc<string, string>.InvokeFast<string>(new StringCurryWrapper(format), label, suffix);
                // Display text comes first and the langStringMap key second.
                return new Tuple<string, string>(text, info.Key);
            }
        }

        /// <summary>
        /// Builds the full language choice list from the pair of getters (getSysStr, getStr) passed
        /// as one tuple.
        /// </summary>
        internal sealed class LanguageListBuilder<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, FSharpList<Tuple<string, string>>>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override FSharpList<Tuple<string, string>> Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg)
            {
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getSysStr = tupledArg.Item1;
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item2;
                FSharpFunc<KeyValuePair<string, Lang>, Tuple<string, string>> mapper =
                    new LanguageLabelMapper<NativeBitmapImage, Key>(this.@this, getSysStr, getStr);
                // Entries are mapped in langStringMap's enumeration order, so the list keeps that
                // order.
                IEnumerable<Tuple<string, string>> labels = SeqModule.Map(mapper, this.@this.langStringMap);
                // Converting to a list runs the mapper at once, so pars is read at this point
                // rather than later.
                return SeqModule.ToList(labels);
            }
        }

        /// <summary>
        /// Matches a langStringMap entry whose value equals the given language.
        /// </summary>
        internal sealed class LanguageMatchFilter : FSharpFunc<KeyValuePair<string, Lang>, bool>
        {
            public Lang Language;

            internal LanguageMatchFilter(Lang language)
            {
                this.Language = language;
            }

            public override bool Invoke(KeyValuePair<string, Lang> info)
            {
                return info.Value.Equals(Language);
            }
        }

        /// <summary>
        /// Reverse lookup from a Lang to its key in the window's langStringMap.
        /// </summary>
        internal sealed class FindLanguageKey<NativeBitmapImage, Key> : FSharpFunc<Lang, FSharpOption<string>>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override FSharpOption<string> Invoke(Lang language)
            {
                // Takes the first matching entry; SeqModule.Find throws KeyNotFoundException when
                // no entry matches.
                KeyValuePair<string, Lang> entry =
                    SeqModule.Find(new LanguageMatchFilter(language), this.@this.langStringMap);
                // Always Some when it returns, because a missing match has already thrown.
                return FSharpOption<string>.Some(entry.Key);
            }
        }

        internal sealed partial class EmptyOptionMapper : FSharpFunc<int, FSharpOption<string>>
        {
            internal EmptyOptionMapper()
            {
            }

            /// <summary>
            /// Shared stateless instance.
            /// </summary>
            internal static readonly EmptyOptionMapper Instance = new EmptyOptionMapper();
        }

        /// <summary>
        /// Marks each generated index as a regular entry by pairing it with true.
        /// </summary>
        internal sealed class IndexFlagMapper : FSharpFunc<int, Tuple<int, bool>>
        {
            internal IndexFlagMapper()
            {
            }

            public override Tuple<int, bool> Invoke(int index)
            {
                return new Tuple<int, bool>(index, true);
            }

            internal static readonly IndexFlagMapper Instance = new IndexFlagMapper();
        }

        /// <summary>
        /// Type function that yields a list-membership test for any element type on demand.
        /// </summary>
        internal sealed class GenericSpecializer : FSharpTypeFunc
        {
            internal GenericSpecializer()
            {
            }

            /// <summary>
            /// Returns a new closure on each call. Callers cast it to the curried form, which works
            /// because OptimizedClosures.FSharpFunc derives from it.
            /// </summary>
            public override object Specialize<T>()
            {
                return new ContainsListItem<T>(this);
            }

            internal static readonly GenericSpecializer Instance = new GenericSpecializer();
        }

        /// <summary>
        /// Two-argument membership test. Because it is an optimized closure, InvokeFast calls the
        /// two-argument Invoke directly.
        /// </summary>
        internal sealed class ContainsListItem<T> : OptimizedClosures.FSharpFunc<T, FSharpList<T>, bool>
        {
            public GenericSpecializer Specializer;

            internal ContainsListItem(GenericSpecializer specializer)
            {
                Specializer = specializer;
            }

            public override bool Invoke(T item, FSharpList<T> list)
            {
                // An F# list node with a null tail is the empty list, so the loop stops there. An
                // empty list returns false without any comparison.
                while (list.TailOrNull != null)
                {
                    // Uses F# generic structural equality, so tuples compare by their items rather
                    // than by reference.
                    if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(item, list.HeadOrDefault))
                    {
                        return true;
                    }
                    list = list.TailOrNull;
                }
                return false;
            }
        }

        internal sealed partial class IndexLabelMapper : FSharpFunc<Tuple<int, bool>, Tuple<string, string>>
        {
            /// <summary>
            /// Getter for localized strings, kept for mapping each (index, flag) entry to a label
            /// pair.
            /// </summary>
            public FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr;

            internal IndexLabelMapper(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
            {
                this.getStr = getStr;
            }
        }

        /// <summary>
        /// Builds a list of numbered choices, 0 to count minus 1, and ensures the currently
        /// selected index is present even when it lies outside that range.
        /// </summary>
        internal sealed class IndexedLabelListBuilder : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpOption<string>, int>>, FSharpList<Tuple<string, string>>>
        {
            internal IndexedLabelListBuilder()
            {
            }

            public override FSharpList<Tuple<string, string>> Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpOption<string>, int>> tupledArg)
            {
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item1;
                int count = tupledArg.Item2.Item2;
                FSharpOption<string> current = tupledArg.Item2.Item1;
                // A missing current value counts as "0". A value that is not an integer makes
                // int.Parse throw.
                int selected = int.Parse(OptionModule.DefaultValue("0", current));

                // Produces (0,true) through (count-1,true); SeqModule.Initialize throws for a
                // negative count.
                FSharpList<Tuple<int, bool>> items =
                    SeqModule.ToList(SeqModule.Initialize<Tuple<int, bool>>(count, IndexFlagMapper.Instance));

                // Fetches the membership test specialized to (int, bool) tuples.
                FSharpFunc<Tuple<int, bool>, FSharpFunc<FSharpList<Tuple<int, bool>>, bool>> contains =
                    (FSharpFunc<Tuple<int, bool>, FSharpFunc<FSharpList<Tuple<int, bool>>, bool>>)GenericSpecializer.Instance.Specialize<Tuple<int, bool>>();

                // Take count 3 with current Some "5": the items are (0,true), (1,true) and
                // (2,true). Since (5,true) is absent, (5,false) is appended. With current None,
                // selected is 0, which is already present, so the items are used unchanged. With
                // count 0, the result is just (0,false).
                FSharpList<Tuple<int, bool>> entries =
                    FSharpFunc<Tuple<int, bool>, FSharpList<Tuple<int, bool>>>.InvokeFast<bool>(contains, new Tuple<int, bool>(selected, true), items)
                        ? items
                        : ListModule.Append(items, FSharpList<Tuple<int, bool>>.Cons(new Tuple<int, bool>(selected, false), FSharpList<Tuple<int, bool>>.Empty));

                // Entries are labelled in order, so any appended selection comes last.
                IEnumerable<Tuple<string, string>> labels = SeqModule.Map(new IndexLabelMapper(getStr), entries);
                return SeqModule.ToList(labels);
            }

            internal static readonly IndexedLabelListBuilder Instance = new IndexedLabelListBuilder();
        }

        /// <summary>
        /// Extends a four-item state tuple with a new boolean subject as a fifth item.
        /// </summary>
        internal sealed class InitialStateBuilder<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>>, Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>>
        {
            internal InitialStateBuilder()
            {
            }

            public override Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>> tupledArg)
            {
                // The first four items pass through as the same references. Each call creates a
                // separate BehaviorSubject whose current value is false until OnNext is called.
                return new Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>(
                    tupledArg.Item1,
                    tupledArg.Item2,
                    tupledArg.Item3,
                    tupledArg.Item4,
                    new BehaviorSubject<bool>(false));
            }

            /// <summary>
            /// A static field of a generic class, so there is one instance per Key type.
            /// </summary>
            internal static readonly InitialStateBuilder<Key> Instance = new InitialStateBuilder<Key>();
        }

        /// <summary>
        /// Forwards to the wrapped one-argument string function.
        /// </summary>
        internal sealed class StringFunctionAdapter : FSharpFunc<string, string>
        {
            public FSharpFunc<string, string> Inner;

            internal StringFunctionAdapter(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string value)
            {
                return Inner.Invoke(value);
            }
        }

        /// <summary>
        /// Keeps each partial application of a curried two-string function wrapped, for use with
        /// InvokeFast below.
        /// </summary>
        internal sealed class StringCurryAdapter : FSharpFunc<string, FSharpFunc<string, string>>
        {
            public FSharpFunc<string, FSharpFunc<string, string>> Outer;

            internal StringCurryAdapter(FSharpFunc<string, FSharpFunc<string, string>> outer)
            {
                this.Outer = outer;
            }

            public override FSharpFunc<string, string> Invoke(string value)
            {
                return new StringFunctionAdapter(Outer.Invoke(value));
            }
        }

        /// <summary>
        /// Formats the language heading from (getSysStr, (getStr, (first, second))).
        /// </summary>
        internal sealed class LanguageLabelFormatter : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>>>, string>
        {
            internal LanguageLabelFormatter()
            {
            }

            public override string Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Tuple<Lang, Lang>>> tupledArg)
            {
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getSysStr = tupledArg.Item1;
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr = tupledArg.Item2.Item1;
                Lang firstLang = tupledArg.Item2.Item2.Item1;
                Lang secondLang = tupledArg.Item2.Item2.Item2;

                // When the two languages are equal, only the getStr text is shown, with no
                // bracketed part.
                if (secondLang.Equals(firstLang))
                {
                    return getStr.Invoke(UIStrings.Strings.settings_langugae);
                }

                FSharpFunc<string, FSharpFunc<string, string>> format =
                    ExtraTopLevelOperators.PrintFormatToString(
                        new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string>("%s - (%s)"));
                // Otherwise getStr gives "X" and getSysStr gives "Y" from the same string list,
                // and the result is "X - (Y)".
                return FSharpFunc<string, string>.InvokeFast<string>(
                    new StringCurryAdapter(format),
                    getStr.Invoke(UIStrings.Strings.settings_langugae),
                    getSysStr.Invoke(UIStrings.Strings.settings_langugae));
            }

            internal static readonly LanguageLabelFormatter Instance = new LanguageLabelFormatter();
        }
    }
}

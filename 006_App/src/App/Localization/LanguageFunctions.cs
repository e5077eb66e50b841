/*
 * Builds the entries and the title for a language setting, as F# function objects. Language values
 * are made from union case metadata, then filtered or paired with their names. The entries builder
 * walks the settings window's langStringMap and picks a localized name list by each language's
 * tag. It formats a label from that list, adding a second translation in parentheses for one
 * entry. Several closures read shared state from the window they capture in @this, namely its pars
 * values and langStringMap. Other closures find the key for a language, build a flagged index list
 * from optional text, and add a new bool subject to a tuple of initial state.
 */
namespace App.Localization {
    using System;
    using Microsoft.FSharp.Core;
    
    
    internal static partial class LanguageFunctions {
        
        [Serializable()]
        internal sealed partial class SettingsLanguageFilter<NativeBitmapImage, Key> : FSharpFunc<Microsoft.FSharp.Reflection.UnionCaseInfo, bool> {
            /// <summary>
            /// The settings window whose pars.akf flag decides whether every language case passes
            /// the filter.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            /// <summary>
            /// Builds the union value from the case metadata with an empty field array, so it
            /// relies on cases that carry no fields. pars.akf is read on every call, not captured
            /// at construction, so changing it changes later filtering.
            /// </summary>
            public override bool Invoke(Microsoft.FSharp.Reflection.UnionCaseInfo info) {
                ViewModel.Lang lang = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.Lang>(Microsoft.FSharp.Reflection.FSharpValue.MakeUnion(info, new object[] {
                            }, FSharpOption<System.Reflection.BindingFlags>.None));
                // With pars.akf true every case passes, including Lang.T0.
                if (this.@this.pars.akf) {
                    return true;
                }
                else {
                    // Otherwise only Lang.T0 is rejected, compared with F# structural equality;
                    // every other case passes.
                    return !lang.Equals(ViewModel.Lang.T0, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
                }
            }
        }
        
        /// <summary>
        /// Turns a field-less union case into a (name, language) pair, where the name is the
        /// value's ToString text. One shared stateless Instance serves every caller.
        /// </summary>
        [Serializable()]
        internal sealed class LanguageNameMapper : FSharpFunc<Microsoft.FSharp.Reflection.UnionCaseInfo, System.Tuple<string, ViewModel.Lang>> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LanguageNameMapper() {
            }
            
            public override System.Tuple<string, ViewModel.Lang> Invoke(Microsoft.FSharp.Reflection.UnionCaseInfo info) {
                // Same empty-field-array construction as the filter above, so cases with fields
                // don't fit here either.
                ViewModel.Lang lang = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.Lang>(Microsoft.FSharp.Reflection.FSharpValue.MakeUnion(info, new object[] {
                            }, FSharpOption<System.Reflection.BindingFlags>.None));
                return new System.Tuple<string, ViewModel.Lang>(lang.ToString(), lang);
            }
            
            internal static readonly LanguageNameMapper Instance = new LanguageNameMapper();
        }
        
        /// <summary>
        /// Wraps a string-to-string function and passes its argument straight through.
        /// CurriedStringFunc uses it to hand back the second stage of a two-argument formatter.
        /// </summary>
        [Serializable()]
        internal sealed class ForwardingStringFunc : FSharpFunc<string, string> {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Callback;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ForwardingStringFunc(FSharpFunc<string, string> clo2) {
                this.Callback = clo2;
            }
            
            public override string Invoke(string arg20) {
                return this.Callback.Invoke(arg20);
            }
        }
        
        /// <summary>
        /// Adapts a curried two-string function. Applying the first string yields the inner
        /// function, wrapped in ForwardingStringFunc, so InvokeFast with two strings calls the
        /// wrapped formatter with both strings in order.
        /// </summary>
        [Serializable()]
        internal sealed class CurriedStringFunc : FSharpFunc<string, FSharpFunc<string, string>> {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Curried;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CurriedStringFunc(FSharpFunc<string, FSharpFunc<string, string>> clo1) {
                this.Curried = clo1;
            }
            
            public override FSharpFunc<string, string> Invoke(string arg10) {
                FSharpFunc<string, string> clo20 = this.Curried.Invoke(arg10);
                return new ForwardingStringFunc(clo20);
            }
        }
        
        [Serializable()]
        internal sealed partial class LanguageEntryMapper<NativeBitmapImage, Key> : FSharpFunc<System.Collections.Generic.KeyValuePair<string, ViewModel.Lang>, System.Tuple<string, string>> {
            /// <summary>
            /// The window supplying pars.ajt and pars.aju, which decide whether a label gets the
            /// parenthesised suffix, and langStringMap through the builder.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            
            /// <summary>
            /// Gives the text shown in parentheses after a label. It is called only for the entry
            /// whose language equals pars.aju while pars.ajt differs from it.
            /// </summary>
            public FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getSysStr;
            
            /// <summary>
            /// Gives the main label text from the chosen localized name list, and it is called for
            /// every entry.
            /// </summary>
            public FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr;
            
            /// <summary>
            /// Produces a (label, key) pair for one langStringMap pair. The key is returned
            /// unchanged, so a chosen label leads back to its map key.
            /// </summary>
            public override System.Tuple<string, string> Invoke(System.Collections.Generic.KeyValuePair<string, ViewModel.Lang> info) {
                ViewModel.Lang matchValue = info.Value;
                Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>> l;
                // Picks the localized-name list from the union tag. Tags 1 to 10 map to their own
                // lists, while tag 11, tag 0 and any other tag all use the English list. A new
                // language case therefore needs its own branch here, or its label comes from the
                // English list.
                switch (matchValue.Tag) {
                    case 1:
                        l = UIStrings.Strings.settings_languages_japanese;
                        break;
                    case 2:
                        l = UIStrings.Strings.settings_languages_korean;
                        break;
                    case 3:
                        l = UIStrings.Strings.settings_languages_portuguese;
                        break;
                    case 4:
                        l = UIStrings.Strings.settings_languages_spanish;
                        break;
                    case 5:
                        l = UIStrings.Strings.settings_languages_russian;
                        break;
                    case 6:
                        l = UIStrings.Strings.settings_languages_turkish;
                        break;
                    case 7:
                        l = UIStrings.Strings.settings_languages_chinese;
                        break;
                    case 8:
                        l = UIStrings.Strings.settings_languages_german;
                        break;
                    case 9:
                        l = UIStrings.Strings.settings_languages_french;
                        break;
                    case 10:
                        l = UIStrings.Strings.settings_languages_dutch;
                        break;
                    case 11:
                        l = UIStrings.Strings.settings_languages_English;
                        break;
                    default:
                        l = UIStrings.Strings.settings_languages_English;
                        break;
                }
                Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>> systemLanguageStr = l;
                // The "%s%s" formatter joins the main text and the suffix with no separator, so
                // any spacing must be inside the suffix. It is wrapped so it can be called with
                // both strings at once.
                FSharpFunc<string, FSharpFunc<string, string>> clo1 = Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, string>>("%s%s"));
                FSharpFunc<string, FSharpFunc<string, string>> f = new CurriedStringFunc(clo1);
                string s = this.getStr.Invoke(systemLanguageStr);
                // The suffix is " - (x)", with x from getSysStr, only when this entry's language
                // equals pars.aju.Value and pars.ajt.Value differs from pars.aju.Value; otherwise
                // it is empty. Both getStr and getSysStr read the same list. For example, if
                // getStr gives "A" and getSysStr gives "B" for the matching entry, the label is "A
                // - (B)", while every other entry is just its getStr text.
                string l_1 = matchValue.Equals(this.@this.pars.aju.Value, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer) ? (!this.@this.pars.ajt.Value.Equals(this.@this.pars.aju.Value, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer) ? Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>(" - (%s)")).Invoke(this.getSysStr.Invoke(systemLanguageStr)) : "") : "";
                return new System.Tuple<string, string>(Microsoft.FSharp.Core.FSharpFunc<string, string>.InvokeFast(f, s, l_1), info.Key);
            }
        }
        
        [Serializable()]
        internal sealed partial class LanguageEntriesBuilder<NativeBitmapImage, Key> : FSharpFunc<System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<string, string>>> {
            /// <summary>
            /// The window whose langStringMap is enumerated to build the entries.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            
            /// <summary>
            /// Hands both functions from the tuple, together with the window, to a
            /// LanguageEntryMapper. It then maps every langStringMap pair through that mapper,
            /// keeping the map's enumeration order. The lazy sequence is forced into a list here,
            /// so the labels reflect the pars values at the moment of this call.
            /// </summary>
            public override Microsoft.FSharp.Collections.FSharpList<System.Tuple<string, string>> Invoke(System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>> tupledArg) {
                FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> makeOneLanguageStr3 = tupledArg.Item1;
                FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr = tupledArg.Item2;
                return Microsoft.FSharp.Collections.SeqModule.ToList(Microsoft.FSharp.Collections.SeqModule.Map(new LanguageEntryMapper<NativeBitmapImage, Key>(this.@this, makeOneLanguageStr3, getStr), this.@this.langStringMap));
            }
        }
        
        /// <summary>
        /// Tests whether a langStringMap pair holds a given language, using F# structural equality
        /// on the union value.
        /// </summary>
        [Serializable()]
        internal sealed class LanguageMatchPredicate : FSharpFunc<System.Collections.Generic.KeyValuePair<string, ViewModel.Lang>, bool> {
            public ViewModel.Lang Language;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LanguageMatchPredicate(ViewModel.Lang la) {
                this.Language = la;
            }
            
            public override bool Invoke(System.Collections.Generic.KeyValuePair<string, ViewModel.Lang> info) {
                ViewModel.Lang lang = info.Value;
                ViewModel.Lang tget2 = this.Language;
                return lang.Equals(tget2, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable()]
        internal sealed partial class LanguageKeyLookup<NativeBitmapImage, Key> : FSharpFunc<ViewModel.Lang, FSharpOption<string>> {
            /// <summary>
            /// The window whose langStringMap is searched.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            
            /// <summary>
            /// Returns the key of the first langStringMap pair whose value equals la, in
            /// enumeration order. If several keys map to the same language, later ones are never
            /// returned.
            /// </summary>
            public override FSharpOption<string> Invoke(ViewModel.Lang la) {
                // Seq.find raises KeyNotFoundException when no pair matches. The result is
                // therefore always Some, and a language missing from the map ends in an exception
                // instead of None.
                System.Collections.Generic.KeyValuePair<string, ViewModel.Lang> matchValue = Microsoft.FSharp.Collections.SeqModule.Find(new LanguageMatchPredicate(la), this.@this.langStringMap);
                return FSharpOption<string>.Some(matchValue.Key);
            }
        }
        
        [Serializable()]
        internal sealed partial class EmptyKeyOption : FSharpFunc<int, FSharpOption<string>> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EmptyKeyOption() {
            }
            
            internal static readonly EmptyKeyOption Instance = new EmptyKeyOption();
        }
        
        /// <summary>
        /// Maps a position m to (m, true). ParsedIndexListBuilder uses it with Seq.init, so every
        /// position inside the generated range is flagged true.
        /// </summary>
        [Serializable()]
        internal sealed class IndexedPairFactory : FSharpFunc<int, System.Tuple<int, bool>> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IndexedPairFactory() {
            }
            
            public override System.Tuple<int, bool> Invoke(int m) {
                return new System.Tuple<int, bool>(m, true);
            }
            
            internal static readonly IndexedPairFactory Instance = new IndexedPairFactory();
        }
        
        /// <summary>
        /// Type function that provides a list-membership test for any element type T. Specialize
        /// builds a new ContainsPredicate on each call, and that predicate keeps a reference back
        /// to this factory.
        /// </summary>
        [Serializable()]
        internal sealed class ContainsFuncFactory : FSharpTypeFunc {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ContainsFuncFactory() {
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override object Specialize<T>() {
                return new ContainsPredicate<T>(this);
            }
            
            internal static readonly ContainsFuncFactory Instance = new ContainsFuncFactory();
        }
        
        /// <summary>
        /// Two-argument membership test over an F# list, used to check whether the parsed index
        /// already lies in the generated range.
        /// </summary>
        [Serializable()]
        internal sealed class ContainsPredicate<T> : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<T, Microsoft.FSharp.Collections.FSharpList<T>, bool> {
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public ContainsFuncFactory TypeFunc;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ContainsPredicate(ContainsFuncFactory typeFunc) {
                this.TypeFunc = typeFunc;
            }
            
            /// <summary>
            /// Walks the list in a loop instead of recursing, so long lists don't deepen the stack.
            /// A node whose TailOrNull is null is the empty list, so the search ends false there.
            /// Otherwise it compares e with the head using F# generic equality, which compares
            /// tuples member by member, and returns true at the first match. For example, (2, true)
            /// is found in [(0,true);(1,true);(2,true)] on the third step, while (2, false) is
            /// never found.
            /// </summary>
            public override bool Invoke(T e, Microsoft.FSharp.Collections.FSharpList<T> xs1) {
                while (true) {
                    if (xs1.TailOrNull == null) {
                        return false;
                    }
                    Microsoft.FSharp.Collections.FSharpList<T> current = xs1;
                    Microsoft.FSharp.Collections.FSharpList<T> tail = current.TailOrNull;
                    T head = current.HeadOrDefault;
                    if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<T>(e, head)) {
                        return true;
                    }
                    else {
                        xs1 = tail;
                    }
                }
            }
        }
        
        [Serializable()]
        internal sealed partial class LanguageIndexMapper : FSharpFunc<System.Tuple<int, bool>, System.Tuple<string, string>> {
            /// <summary>
            /// Holds the text lookup function for the index mapper. ParsedIndexListBuilder passes
            /// its own getStr here.
            /// </summary>
            public FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LanguageIndexMapper(FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr) {
                this.getStr = getStr;
            }
        }
        
        /// <summary>
        /// Builds entries for the positions 0 to count-1, plus one extra entry when the parsed
        /// position falls outside that range.
        /// </summary>
        [Serializable()]
        internal sealed class ParsedIndexListBuilder : FSharpFunc<System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<FSharpOption<string>, int>>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<string, string>>> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ParsedIndexListBuilder() {
            }
            
            /// <summary>
            /// Input is (getStr, (optional text, count)), with the count held in systemLanguageStr.
            /// getStr is passed on to LanguageIndexMapper unchanged.
            /// </summary>
            public override Microsoft.FSharp.Collections.FSharpList<System.Tuple<string, string>> Invoke(System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<FSharpOption<string>, int>> tupledArg) {
                FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr = tupledArg.Item1;
                System.Tuple<FSharpOption<string>, int> tupledArg_1 = tupledArg.Item2;
                int systemLanguageStr = tupledArg_1.Item2;
                FSharpOption<string> target2 = tupledArg_1.Item1;
                // None defaults to "0", so a missing value selects position 0. int.Parse throws on
                // text that isn't an integer.
                int index = int.Parse(Microsoft.FSharp.Core.OptionModule.DefaultValue("0", target2));
                // Seq.init yields (0,true) to (count-1,true); a count of 0 gives an empty list,
                // and a negative count makes Seq.init throw.
                Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>> indices = Microsoft.FSharp.Collections.SeqModule.ToList(Microsoft.FSharp.Collections.SeqModule.Initialize(systemLanguageStr, IndexedPairFactory.Instance));
                // Specialize returns object, so its result is cast to the curried function type
                // that ContainsPredicate derives from through the optimized-closure base.
                FSharpFunc<System.Tuple<int, bool>, FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>>, bool>> contains = (FSharpFunc<System.Tuple<int, bool>, FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>>, bool>>)ContainsFuncFactory.Instance.Specialize<System.Tuple<int, bool>>();
                // If (index, true) is already present, the range is kept as is; otherwise (index,
                // false) is appended at the end. For example, count 3 with Some "5" gives
                // [(0,true);(1,true);(2,true);(5,false)], Some "1" gives the three range entries
                // only, and count 0 with None gives [(0,false)].
                Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>> entries = FSharpFunc<System.Tuple<int, bool>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>>>.InvokeFast(contains, new System.Tuple<int, bool>(index, true), indices) ? indices : Microsoft.FSharp.Collections.ListModule.Append(indices, Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>>.Cons(new System.Tuple<int, bool>(index, false), Microsoft.FSharp.Collections.FSharpList<System.Tuple<int, bool>>.Empty));
                // Every pair, including any appended false one, is mapped in order through
                // LanguageIndexMapper.
                return Microsoft.FSharp.Collections.SeqModule.ToList(Microsoft.FSharp.Collections.SeqModule.Map(new LanguageIndexMapper(getStr), entries));
            }
            
            internal static readonly ParsedIndexListBuilder Instance = new ParsedIndexListBuilder();
        }
        
        /// <summary>
        /// Passes four state values through unchanged and appends a fresh
        /// BehaviorSubject&lt;bool&gt;, giving a five-item tuple.
        /// </summary>
        [Serializable()]
        internal sealed class InitialSubjectsFactory<Key> : FSharpFunc<System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>>, System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>, System.Reactive.Subjects.BehaviorSubject<bool>>> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InitialSubjectsFactory() {
            }
            
            public override System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>, System.Reactive.Subjects.BehaviorSubject<bool>> Invoke(System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>> tupledArg) {
                System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>> b_21 = tupledArg.Item1;
                System.Reactive.Subjects.BehaviorSubject<bool> b_61 = tupledArg.Item2;
                Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>> b_101 = tupledArg.Item3;
                Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> b_142 = tupledArg.Item4;
                bool d_4 = false;
                bool scrt_f = d_4;
                System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>> b_2 = b_21;
                System.Reactive.Subjects.BehaviorSubject<bool> b_6 = b_61;
                Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>> b_10 = b_101;
                Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> b_14 = b_142;
                // A new subject is made on every call, starting at false. Callers that share the
                // first four values each get their own bool subject, and a subscriber receives
                // false at once because BehaviorSubject replays its current value.
                return new System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>, System.Reactive.Subjects.BehaviorSubject<bool>>(b_2, b_6, b_10, b_14, new System.Reactive.Subjects.BehaviorSubject<bool>(scrt_f));
            }
            
            internal static readonly InitialSubjectsFactory<Key> Instance = new InitialSubjectsFactory<Key>();
        }
        
        /// <summary>
        /// Forwards its string argument to the wrapped function, as the second stage handed out by
        /// CurriedForwarder.
        /// </summary>
        [Serializable()]
        internal sealed class ArgumentForwarder : FSharpFunc<string, string> {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Callback;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ArgumentForwarder(FSharpFunc<string, string> clo2) {
                this.Callback = clo2;
            }
            
            public override string Invoke(string arg20) {
                return this.Callback.Invoke(arg20);
            }
        }
        
        /// <summary>
        /// Adapts the "%s - (%s)" formatter so LanguageTitleFormatter can pass both strings in one
        /// InvokeFast call. The first application returns the inner function wrapped in
        /// ArgumentForwarder.
        /// </summary>
        [Serializable()]
        internal sealed class CurriedForwarder : FSharpFunc<string, FSharpFunc<string, string>> {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Curried;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CurriedForwarder(FSharpFunc<string, FSharpFunc<string, string>> clo1) {
                this.Curried = clo1;
            }
            
            public override FSharpFunc<string, string> Invoke(string arg10) {
                FSharpFunc<string, string> clo20 = this.Curried.Invoke(arg10);
                return new ArgumentForwarder(clo20);
            }
        }
        
        /// <summary>
        /// Builds the title text of the language setting from two lookup functions and two
        /// languages.
        /// </summary>
        [Serializable()]
        internal sealed class LanguageTitleFormatter : FSharpFunc<System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<ViewModel.Lang, ViewModel.Lang>>>, string> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LanguageTitleFormatter() {
            }
            
            /// <summary>
            /// Input is (getStr, (fsFunc, (first language, second language))). Both functions read
            /// UIStrings.Strings.settings_langugae.
            /// </summary>
            public override string Invoke(System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<ViewModel.Lang, ViewModel.Lang>>> tupledArg) {
                FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr = tupledArg.Item1;
                System.Tuple<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, System.Tuple<ViewModel.Lang, ViewModel.Lang>> tupledArg_1 = tupledArg.Item2;
                System.Tuple<ViewModel.Lang, ViewModel.Lang> tupledArg_2 = tupledArg_1.Item2;
                ViewModel.Lang target2_1 = tupledArg_2.Item1;
                ViewModel.Lang systemLanguage_1 = tupledArg_2.Item2;
                FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> fsFunc = tupledArg_1.Item1;
                ViewModel.Lang target2_2 = systemLanguage_1;
                ViewModel.Lang systemLanguage_2 = target2_1;
                // The locals swap the two languages, but the outcome is the same because the
                // equality test is symmetric. Equal languages give only fsFunc's text.
                if (target2_2.Equals(systemLanguage_2, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer)) {
                    return fsFunc.Invoke(UIStrings.Strings.settings_langugae);
                }
                else {
                    FSharpFunc<string, FSharpFunc<string, string>> clo1 = Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, string>>("%s - (%s)"));
                    // Differing languages give "<fsFunc text> - (<getStr text>)". For example,
                    // texts "X" and "Y" give "X - (Y)".
                    return Microsoft.FSharp.Core.FSharpFunc<string, string>.InvokeFast(new CurriedForwarder(clo1), fsFunc.Invoke(UIStrings.Strings.settings_langugae), getStr.Invoke(UIStrings.Strings.settings_langugae));
                }
            }
            
            internal static readonly LanguageTitleFormatter Instance = new LanguageTitleFormatter();
        }
    }
}

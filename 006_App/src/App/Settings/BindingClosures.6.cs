/*
 * Supplies F# function objects that wire a settings side window's hotkey picker to reactive
 * subjects. One group maps a visibility stream to an optional (name, hotkey subject, action)
 * prompt and picks the first present prompt out of a list. Another group reads captured key lists
 * to update the picker's text, colours and hint visibility, and stores a candidate hotkey in a ref
 * cell. A mouse click handler then pushes a ref cell's value into the hotkey subject when allowed.
 * Okay-button styling follows a flag and a hover state, and every closure emits through
 * BehaviorSubject.OnNext and returns null as F# unit.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reactive.Linq;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

using CrossPlatformUI;
using UIUtils;
using EpicPenCommonUtils;

namespace App.Settings
{
    static partial class BindingClosures
    {

        internal sealed partial class ComboObservableFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>, IObservable<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>>
        {
            /// <summary>
            /// Builds the prompt stream by mapping each visibility value through
            /// CreateComboPromptOption, which is constructed with the same visibility subject, name
            /// list and hotkey subject. The result emits one option per visibility value, and
            /// because the source is a BehaviorSubject a new subscriber gets one for the current
            /// value at once.
            /// </summary>
            public override IObservable<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>> tupledArg)
            {
                BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> getHotkey = tupledArg.Item1;
                FSharpOption<BehaviorSubject<bool>> eligibility = tupledArg.Item2;
                FSharpList<Tuple<ViewModel.Lang, string>> name = tupledArg.Item3;
                FSharpList<ViewModel.Lang> lang = tupledArg.Item4;
                BehaviorSubject<bool> visibility = tupledArg.Item5;
                IObservable<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> tmp;

                BehaviorSubject<bool> visibility1 = visibility;

                FSharpFunc<bool, FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> tmp1 = new BindingClosures.CreateComboPromptOption<Key>(visibility, name, getHotkey);
                BehaviorSubject<bool> tmp2 = visibility1;
                tmp = FSharp.Control.Reactive.ObservableModule.map(tmp1, tmp2);

                return tmp;
            }

            /// <summary>
            /// Holds no fields, so one shared instance per closed Key type serves every caller.
            /// </summary>
            internal static readonly BindingClosures.ComboObservableFactory<Key> Instance = new BindingClosures.ComboObservableFactory<Key>();
        }

        /// <summary>
        /// Predicate for FindFirstSome that is true for a present option. The static IsSome
        /// accessor is used because F# represents None as null, so calling an instance member on a
        /// None value would throw.
        /// </summary>
        [Serializable]
        internal sealed class IsSomeOption<Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal IsSomeOption()
            {
            }

            public override bool Invoke(FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o)
            {
                return FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>.get_IsSome(o);
            }

            internal static readonly BindingClosures.IsSomeOption<Key> Instance = new BindingClosures.IsSomeOption<Key>();
        }

        /// <summary>
        /// Extracts the tuple from a present option. Reading Value on None (null) throws, so
        /// FindFirstSome applies it only to an option already matched by IsSomeOption.
        /// </summary>
        [Serializable]
        internal sealed class UnwrapOption<Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal UnwrapOption()
            {
            }

            public override Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>> Invoke(FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o)
            {
                return o.Value;
            }

            internal static readonly BindingClosures.UnwrapOption<Key> Instance = new BindingClosures.UnwrapOption<Key>();
        }

        [Serializable]
        internal sealed class FindFirstSome<Key> : FSharpFunc<IList<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>, FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FindFirstSome()
            {
            }

            public override FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> Invoke(IList<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> o)
            {
                // Flattens a list of options to its first present one: TryFind yields Some(Some x)
                // for the first Some element, and the map strips the outer layer. For [None; Some
                // a; Some b] the result is Some a, while an empty list or a list holding only None
                // gives None.
                FSharpOption<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> found = SeqModule.TryFind(BindingClosures.IsSomeOption<Key>.Instance, o);
                return OptionModule.Map(BindingClosures.UnwrapOption<Key>.Instance, found);
            }

            internal static readonly BindingClosures.FindFirstSome<Key> Instance = new BindingClosures.FindFirstSome<Key>();
        }

        /// <summary>
        /// True when the first key list of the pair is empty, and the second list does not change
        /// the result. For ([], [k]) it returns true; for ([k], []) it returns false.
        /// </summary>
        [Serializable]
        internal sealed class IsEmptyKeyList<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal IsEmptyKeyList()
            {
            }

            public override bool Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> tupledArg)
            {
                FSharpList<Key> x = tupledArg.Item1;
                FSharpList<Key> y = tupledArg.Item2;
                return x.Length == 0;
            }

            internal static readonly BindingClosures.IsEmptyKeyList<Key> Instance = new BindingClosures.IsEmptyKeyList<Key>();
        }

        /// <summary>
        /// Returns a new tuple that keeps the key and key list and sets the flag to false.
        /// </summary>
        [Serializable]
        internal sealed class ClearHotkeyFlag<Key> : FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal ClearHotkeyFlag()
            {
            }

            public override Tuple<Key, FSharpList<Key>, bool> Invoke(Tuple<Key, FSharpList<Key>, bool> tupledArg)
            {
                Key x = tupledArg.Item1;
                FSharpList<Key> y = tupledArg.Item2;
                bool z = tupledArg.Item3;
                return new Tuple<Key, FSharpList<Key>, bool>(x, y, false);
            }

            internal static readonly BindingClosures.ClearHotkeyFlag<Key> Instance = new BindingClosures.ClearHotkeyFlag<Key>();
        }

        /// <summary>
        /// Reacts to a captured (modifier keys, extra keys) pair together with the current hotkey.
        /// It rewrites the hotkey text block and its colour, toggles the two hint blocks, and
        /// stores a candidate hotkey in newHotkey when modifiers are present.
        /// </summary>
        [Serializable]
        internal sealed class HotkeyCommitHandler<NativeBitmapImage, Key> : FSharpFunc<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>, Unit>
        {
            /// <summary>
            /// Supplies the afr and afs functions used to render the button text.
            /// </summary>
            public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            /// <summary>
            /// Enabled flag given to the stored candidate; the incoming tuple's own flag is not
            /// used for it.
            /// </summary>
            public bool hotKeyEnabled;
            /// <summary>
            /// Ref cell that receives the candidate hotkey. Each write replaces its contents, so
            /// any holder of the same cell sees the newest value.
            /// </summary>
            public FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey;

            public override Unit Invoke(Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>> tupledArg)
            {
                Tuple<FSharpList<Key>, FSharpList<Key>> keys = tupledArg.Item1;
                Tuple<Key, FSharpList<Key>, bool> key = tupledArg.Item2;
                Tuple<FSharpList<Key>, FSharpList<Key>> tpl = keys;
                FSharpList<Key> modKeys = tpl.Item1;
                FSharpList<Key> extKeys = tpl.Item2;
                Tuple<Key, FSharpList<Key>, bool> tpl1 = key;
                bool isEnabled = tpl1.Item3;
                FSharpList<Key> keys2 = tpl1.Item2;
                Key regKey = tpl1.Item1;
                // needsMod is true when no modifier is held; needsExt is true when either list is
                // non-empty, so both are true while only extra keys are held. Cases: ([], [])
                // shows afr text in white and stores nothing; ([], [e]) shows yellow partial text
                // with the modifier hint; ([m], any) shows yellow partial text with the
                // combination hint and stores the candidate.
                bool needsMod = modKeys.Length == 0;
                bool needsExt = modKeys.Length > 0 ? true : extKeys.Length > 0;

                BehaviorSubject<string> text = @this.getTextBlock("hotKeyButtonsTextBlock").text;
                string value;
                if (!needsExt) {
                    // With no keys held, the text falls back to afr's rendering of the current key
                    // and key list, with the flag forced to true.
                    Tuple<Key, FSharpList<Key>, bool> tmp = new Tuple<Key, FSharpList<Key>, bool>(regKey, keys2, true);
                    value = pars.afr.Invoke(tmp);
                } else {
                    // Modifiers come first, then extra keys. Each key is turned into a string by
                    // afs, the strings are joined with " + ", and the format appends a trailing "
                    // +". If afs yields "A" and "B" for [A] and [B], the text becomes "A + B +".
                    FSharpList<FSharpList<Key>> modkeysandextKeys = FSharpList<FSharpList<Key>>.Cons(modKeys, FSharpList<FSharpList<Key>>.Cons(extKeys, FSharpList<FSharpList<Key>>.Empty));

                    FSharpList<Key> tmp1;
                    FSharpList<FSharpList<Key>> tmp2 = modkeysandextKeys;
                    tmp1 = ListModule.Concat(tmp2);

                    FSharpList<string> keyStrings = ListModule.Map(pars.afs, tmp1);

                    string tmp4;
                    string sep = " + ";
                    FSharpList<string> list = keyStrings;
                    tmp4 = StringModule.Concat(sep, list);

                    FSharpFunc<string, string> tmp6 = ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s +"));
                    string tmp5 = tmp4;
                    value = tmp6.Invoke(tmp5);
                }
                text.OnNext(value);
                BehaviorSubject<Color> color = @this.getTextBlock("hotKeyButtonsTextBlock").color;

                Color tmp7;
                // Yellow whenever any key is held, white when none is.
                if (needsExt) {
                    tmp7 = UIColors.yellow;
                } else {
                    tmp7 = UIColors.white;
                }
                color.OnNext(tmp7);

                // Exactly one of the two hint blocks is visible: the combination hint while a
                // modifier is held, the modifier hint otherwise.
                @this.getContainer.Invoke("pressKeyCombinationTextBlock").visible.OnNext(!needsMod);
                @this.getContainer.Invoke("pressModKeyTextBlock").visible.OnNext(needsMod);
                Utils.trace(ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<string, Unit, string, string, bool>("needs mod: %P()", new object[1] { needsMod }, null)));
                if (!needsMod)
                {
                    // The candidate takes the captured key and key list but its enabled flag from
                    // hotKeyEnabled. When no modifier is held, the ref keeps its previous value.
                    Operators.op_ColonEquals(newHotkey, new Tuple<Key, FSharpList<Key>, bool>(regKey, keys2, hotKeyEnabled));
                    return null;
                }
                else return null;
            }
        }

        /// <summary>
        /// Click handler that commits a candidate hotkey. It reads both ref cells at click time, so
        /// it acts on whatever was last written to them.
        /// </summary>
        [Serializable]
        internal sealed class MouseClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey;

            public FSharpFunc<Unit, Unit> dismiss;

            public FSharpRef<bool> needsModRef;

            public FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey;

            [System.Diagnostics.DebuggerNonUserCode]
            internal MouseClickHandler(SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey, FSharpFunc<Unit, Unit> dismiss, FSharpRef<bool> needsModRef, FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey)
            {
                this.pars = pars;
                this.hotKey = hotKey;
                this.dismiss = dismiss;
                this.needsModRef = needsModRef;
                this.newHotkey = newHotkey;
            }

            public override Unit Invoke(MouseArgs _arg19)
            {
                // When needsModRef holds true the click does nothing. Otherwise the candidate is
                // pushed to the hotkey subject, hotkey suspension is lifted by emitting false, and
                // dismiss runs last, so subscribers see the new hotkey before dismiss is invoked.
                if (!this.needsModRef.contents) {
                    this.hotKey.OnNext(this.newHotkey.contents);
                    this.pars.afq.HotkeysTemporailySuspended.OnNext(false);

                    return this.dismiss.Invoke(null);
                }
                
                else return null;
            }
        }

        /// <summary>
        /// Sets the picker title by applying the supplied lookup function to the captured name
        /// list; each call re-renders the title.
        /// </summary>
        [Serializable]
        internal sealed class PickerTitleUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public FSharpList<Tuple<ViewModel.Lang, string>> name;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                this.@this.getTextBlock("hotkeyPickerTitleTextBlock").text.OnNext(getStr.Invoke(this.name));
                return null;
            }
        }

        /// <summary>
        /// Styles the okay button from a flag and a ButtonState, emitting the cursor, the
        /// background and the text colour in that order.
        /// </summary>
        [Serializable]
        internal sealed class OkayButtonStyler<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, ButtonState>, Unit>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<bool, ButtonState> tupledArg)
            {
                bool hotkeyIsValid = tupledArg.Item1;
                ButtonState hoverState = tupledArg.Item2;
                BehaviorSubject<FSharpOption<Cursor>> cursor = @this.getContainer.Invoke("setHotkeyOkayButton").cursor;

                FSharpOption<Cursor> tmp;
                // A true flag clears the cursor, since null is None; a false flag requests the
                // hand cursor.
                if (hotkeyIsValid) {
                    tmp = null;
                } else {
                    tmp = FSharpOption<Cursor>.Some(Cursor.Hand);
                }
                cursor.OnNext(tmp);
                BehaviorSubject<FSharpOption<Color>> background = @this.getContainer.Invoke("setHotkeyOkayButton").background;

                Color tmp1;
                // With a true flag the background is dark gray whatever the hover state. With a
                // false flag, tag 0 gives very light gray, tag 2 dark gray, and any other tag
                // cyan.
                if (hotkeyIsValid) {
                    tmp1 = UIColors.darkGray;
                } else {
                    if (hoverState.Tag == 0) {
                        tmp1 = UIColors.veryLightGray;
                    } else if (hoverState.Tag == 2) {
                        tmp1 = UIColors.darkGray;
                    } else {
                        tmp1 = UIColors.cyan;
                    }
                }
                Color item2 = tmp1;
                Color tmp2 = item2;
                background.OnNext(FSharpOption<Color>.Some(tmp2));
                BehaviorSubject<Color> color = @this.getTextBlock("setHotkeyOkayButtonTextblock").color;

                Color tmp3;
                // With a false flag the text colour pairs with the background: tag 0 gives cyan
                // text on very light gray, tag 1 white on cyan, and tag 2 white on dark gray.
                if (hotkeyIsValid) {
                    tmp3 = UIColors.white;
                } else {
                    if (hoverState.Tag == 1) {
                        tmp3 = UIColors.white;
                    } else if (hoverState.Tag == 2) {
                        tmp3 = UIColors.white;
                    } else {
                        tmp3 = UIColors.cyan;
                    }
                }
                color.OnNext(tmp3);

                return null;
            }
        }

        [Serializable]
        internal sealed partial class HotkeyCapture<Key> : FSharpFunc<Tuple<FSharpList<Key>, Key>, Unit>
        {
            /// <summary>
            /// Hotkey subject this closure is bound to, set once through the constructor.
            /// </summary>
            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey;

            [System.Diagnostics.DebuggerNonUserCode]
            internal HotkeyCapture(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey)
            {
                this.hotKey = hotKey;
            }
        }
    }
}

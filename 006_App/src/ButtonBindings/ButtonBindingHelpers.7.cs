/*
 * Function objects for a hotkey settings window, built on Rx subjects and F# lists.
 * HotkeyStateMapper turns a hotkey's suspended flag into a stream of optional (names, hotkey
 * subject, action) tuples. FirstHotkeyFinder picks the first Some out of a batch of such options,
 * using SomeFilter and OptionUnwrapper. HotkeyTextUpdater rewrites the picker caption as keys are
 * held and stores a candidate combination in a ref cell, which DismissClickHandler commits to the
 * hotkey subject before resuming hotkeys and dismissing. The remaining classes set the picker
 * title, style the okay button and swap a hotkey's key and modifiers while keeping its enabled
 * flag.
 */
using System;
using CrossPlatformUI;
using EpicPenCommonUtils;
using Microsoft.FSharp.Core;
using FSharp.Control.Reactive;
using ViewModel;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using System.Reactive.Subjects;
using SideWindows;

namespace ButtonBindings
{
    static partial class ButtonBindingHelpers
    {
        internal sealed partial class HotkeyStateMapper<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>, IObservable<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>>
        {
            /// <summary>
            /// Only Item1, Item3 and Item5 of the argument are used; Item2 and Item4 are ignored.
            /// Each value the suspended subject pushes is mapped through a selector built from the
            /// suspended subject, the names and the hotkey subject.
            /// </summary>
            public override IObservable<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>> tupledArg)
            {
                var hotKey = tupledArg.Item1;
                var langNames = tupledArg.Item3;
                var hotkeysTemporailySuspended = tupledArg.Item5;
                FSharpFunc<bool, FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> selectState =
                    new HotkeyStateSelector<Key>(hotkeysTemporailySuspended, langNames, hotKey);
                // Because the source is a BehaviorSubject, each subscriber gets a mapped value for
                // the current flag at once, then one for every later change.
                return ObservableModule.map(selectState, (IObservable<bool>)hotkeysTemporailySuspended);
            }

            /// <summary>
            /// The mapper holds no state, so one shared instance serves every caller for a given
            /// Key type.
            /// </summary>
            internal static readonly HotkeyStateMapper<Key> SharedMapper = new HotkeyStateMapper<Key>();
        }

        [Serializable]
        internal sealed class SomeFilter<Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, bool>
        {
            /// <summary>
            /// Returns true for Some and false for None, so FirstHotkeyFinder can skip the None
            /// entries.
            /// </summary>
            public override bool Invoke(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o) => OptionModule.IsSome(o);

            internal static readonly SomeFilter<Key> SharedSomeFilter = new SomeFilter<Key>();
        }

        [Serializable]
        internal sealed class OptionUnwrapper<Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>
        {
            /// <summary>
            /// Reads the payload with no None check, so callers must pass only Some values, as
            /// FirstHotkeyFinder does after filtering with SomeFilter.
            /// </summary>
            public override Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>> Invoke(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o) => o.Value;

            internal static readonly OptionUnwrapper<Key> SharedUnwrapper = new OptionUnwrapper<Key>();
        }

        [Serializable]
        internal sealed class FirstHotkeyFinder<Key> : FSharpFunc<IList<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>, FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>
        {
            public override FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> Invoke(IList<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> kcs)
            {
                // TryFind wraps the first Some in a second option. For example, [None; Some a;
                // Some b] gives Some(Some a), while an empty list or an all-None list gives None.
                FSharpOption<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> found =
                    SeqModule.TryFind(SomeFilter<Key>.SharedSomeFilter, kcs);
                // Map removes the extra layer, so Some(Some a) becomes Some a and None stays None.
                return OptionModule.Map(OptionUnwrapper<Key>.SharedUnwrapper, found);
            }

            internal static readonly FirstHotkeyFinder<Key> SharedFirstFinder = new FirstHotkeyFinder<Key>();
        }

        [Serializable]
        internal sealed class FirstListEmptyCheck<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, bool>
        {
            /// <summary>
            /// Item2 is never examined. For example, ([], [k]) gives true and ([m], []) gives
            /// false.
            /// </summary>
            public override bool Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> tupledArg) => tupledArg.Item1.Length == 0;

            internal static readonly FirstListEmptyCheck<Key> SharedEmptyCheck = new FirstListEmptyCheck<Key>();
        }

        [Serializable]
        internal sealed class HotkeyDisabler<Key> : FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>>
        {
            public override Tuple<Key, FSharpList<Key>, bool> Invoke(Tuple<Key, FSharpList<Key>, bool> tuple3)
            {
                // Builds a new tuple that keeps the key and the modifiers but forces the enabled
                // flag to false; the input tuple is left unchanged.
                return new Tuple<Key, FSharpList<Key>, bool>(tuple3.Item1, tuple3.Item2, false);
            }

            internal static readonly HotkeyDisabler<Key> SharedDisabler = new HotkeyDisabler<Key>();
        }

        [Serializable]
        internal sealed class HotkeyTextUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>, Unit>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            /// <summary>
            /// Enabled flag copied into every candidate hotkey this updater stores.
            /// </summary>
            public bool hotKeyEnabled;
            /// <summary>
            /// Written only when at least one modifier is held, so it keeps the last combination
            /// that had a modifier.
            /// </summary>
            public FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey;

            public override Unit Invoke(Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>> tupledArg)
            {
                var heldMods = tupledArg.Item1.Item1;
                var otherKeys = tupledArg.Item1.Item2;
                var f = tupledArg.Item2.Item1;
                var ms = tupledArg.Item2.Item2;
                // With no modifier held the prompt asks for one, and the combination is not
                // stored.
                var needsMod = heldMods.Length == 0;
                var keysHeld = heldMods.Length > 0 || otherKeys.Length > 0;

                string text;
                if (!keysHeld)
                {
                    // With nothing held, the caption shows the current hotkey taken from Item2
                    // through pars.aka, with its flag forced to true for formatting.
                    text = this.@this.pars.aka.Invoke(new Tuple<Key, FSharpList<Key>, bool>(f, ms, true));
                }
                else
                {
                    // Modifiers come before the other keys. If akb gives "X" for a held modifier
                    // and "Y" for another key, the caption becomes "X + Y +", and the trailing
                    // plus hints that more keys may follow.
                    FSharpList<Key> allKeys = ListModule.Concat<Key>(new[] { heldMods, otherKeys });
                    FSharpList<string> keyNames = ListModule.Map(this.@this.pars.akb, allKeys);
                    var start = string.Join(" + ", keyNames);
                    text = start + " +";
                }
                this.@this.getTextBlock("hotKeyButtonsTextBlock").text.OnNext(text);
                // The caption turns yellow while any key is held and goes back to white once all
                // keys are released.
                this.@this.getTextBlock("hotKeyButtonsTextBlock").color.OnNext(keysHeld ? UIUtils.UIColors.yellow : UIUtils.UIColors.white);
                // Exactly one of the two prompt containers is visible: the modifier prompt when
                // none is held, otherwise the combination prompt.
                this.@this.getContainer.Invoke("pressKeyCombinationTextBlock").visible.OnNext(!needsMod);
                this.@this.getContainer.Invoke("pressModKeyTextBlock").visible.OnNext(needsMod);
                Utils.trace($"needs mod: {(needsMod ? "true" : "false")}");

                if (!needsMod)
                {
                    // The stored value uses the key and modifiers from Item2, not the held-key
                    // lists, paired with the enabled flag captured in hotKeyEnabled.
                    newHotkey.Value = new Tuple<Key, FSharpList<Key>, bool>(f, ms, hotKeyEnabled);
                }
                // F# unit is represented as null, so every unit-returning Invoke in this file
                // returns null.
                return null;
            }
        }

        [Serializable]
        internal sealed class DismissClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey;
            public FSharpFunc<Unit, Unit> dismiss;
            public FSharpRef<bool> needsModRef;
            public FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey;

            public override Unit Invoke(MouseArgs _arg29)
            {
                // While the ref says a modifier is still needed, the click does nothing: no hotkey
                // is committed and the picker stays open.
                if (!needsModRef.Value)
                {
                    // The order matters: publish the new hotkey, then push false to lift the
                    // suspension, then run dismiss and return its result.
                    hotKey.OnNext(newHotkey.Value);
                    this.@this.pars.ajy.HotkeysTemporailySuspended.OnNext(false);
                    return dismiss.Invoke(null);
                }
                return null;
            }
        }

        [Serializable]
        internal sealed class PickerTitleUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            public FSharpList<Tuple<Lang, string>> name;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
            {
                // getStr picks the title text from the (Lang, string) pairs captured in name; each
                // call pushes a new title.
                this.@this.getTextBlock("hotkeyPickerTitleTextBlock").text.OnNext(getStr.Invoke(name));
                return null;
            }
        }

        [Serializable]
        internal sealed class OkayButtonStyleUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
            {
                var disabled = tupledArg.Item1;
                var state = tupledArg.Item2;

                // A disabled button shows no special cursor; an enabled one shows the hand.
                this.@this.getContainer.Invoke("setHotkeyOkayButton").cursor.OnNext(disabled ? FSharpOption<Cursor>.None : FSharpOption<Cursor>.Some(Cursor.Hand));

                Color background;
                // Disabled wins over any button state and uses the same dark gray as Pressed.
                if (disabled)
                {
                    background = UIUtils.UIColors.darkGray;
                }
                else
                {
                    // Normal gives very light gray, Pressed gives dark gray, and any other state
                    // gives cyan.
                    switch (state.Tag)
                    {
                        case UIUtils.ButtonState.Tags.Normal:
                            background = UIUtils.UIColors.veryLightGray;
                            break;
                        case UIUtils.ButtonState.Tags.Pressed:
                            background = UIUtils.UIColors.darkGray;
                            break;
                        default:
                            background = UIUtils.UIColors.cyan;
                            break;
                    }
                }
                this.@this.getContainer.Invoke("setHotkeyOkayButton").background.OnNext(FSharpOption<Color>.Some(background));

                Color textColor;
                // Cyan text appears only on an enabled Normal button, so text never matches the
                // cyan background of the other states.
                if (!disabled && state.Tag == UIUtils.ButtonState.Tags.Normal)
                {
                    textColor = UIUtils.UIColors.cyan;
                }
                else
                {
                    textColor = UIUtils.UIColors.white;
                }
                this.@this.getTextBlock("setHotkeyOkayButtonTextblock").color.OnNext(textColor);
                return null;
            }
        }

        [Serializable]
        internal sealed class HotkeyModifierUpdater<Key> : FSharpFunc<Tuple<FSharpList<Key>, Key>, Unit>
        {
            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey;

            internal HotkeyModifierUpdater(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey)
            {
                this.hotKey = hotKey;
            }

            /// <summary>
            /// The argument arrives as (mods, key) and is reordered to the subject's (key, mods,
            /// enabled) layout.
            /// </summary>
            public override Unit Invoke(Tuple<FSharpList<Key>, Key> tupledArg)
            {
                var mods = tupledArg.Item1;
                var f = tupledArg.Item2;
                // The enabled flag is read from the subject's current value at call time, so
                // replacing the combination never turns the hotkey on or off.
                var enabled = hotKey.Value.Item3;
                hotKey.OnNext(new Tuple<Key, FSharpList<Key>, bool>(f, mods, enabled));
                return null;
            }
        }
    }
}

/*
 * Builds the function objects that the settings side window uses for layout heights, hotkey
 * capture and prompt text. Three nested wrappers take rows, then a height subject, then content,
 * and return a height stream paired with content. Other closures push values into Rx subjects:
 * grid heights, a grid's children, prompt strings, and the pressed-key and valid-combo streams.
 * TracePressedKeys filters raw key arrays through the window's isValidHotKey, logs them and
 * publishes a (modifiers, keys) pair. EmitValidKeyCombo turns such a pair into a single combo
 * event. Closures that hold window or subject fields need those fields set before Invoke runs.
 */
namespace App.Settings
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Reactive.Subjects;

    internal static partial class BindingClosures
    {
        /// <summary>
        /// Innermost stage of the curried chain: RowListClosure.Invoke(rows) returns a
        /// HeightSubjectClosure, whose Invoke(subject) returns this closure, whose Invoke(contents)
        /// yields the (height stream, content list) tuple.
        /// </summary>
        [Serializable]
        internal class HeightTupleClosure<NativeBitmapImage, Key> : FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>
        {
            /// <summary>
            /// Fully applied except for the content list; it already holds the rows and the height
            /// subject bound by the outer stages.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>> Mapper;

            [DebuggerNonUserCode]
            internal HeightTupleClosure(FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>> mapper)
            {
                this.Mapper = mapper;
            }

            public override Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>> Invoke(FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> contents)
            {
                // Pure forwarding: the result, and any exception, comes straight from the wrapped
                // mapper.
                return this.Mapper.Invoke(contents);
            }
        }

        /// <summary>
        /// Accepts a BehaviorSubject&lt;double&gt; but feeds it to a mapper typed for
        /// IObservable&lt;double&gt;. BehaviorSubject implements IObservable, so the subject passes
        /// through as its read side.
        /// </summary>
        [Serializable]
        internal class HeightSubjectClosure<NativeBitmapImage, Key> : FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>> Mapper;

            [DebuggerNonUserCode]
            internal HeightSubjectClosure(FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>> mapper)
            {
                this.Mapper = mapper;
            }

            public override FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>> Invoke(BehaviorSubject<double> heightSubject)
            {
                // The subject is passed as IObservable<double>, so the mapper can subscribe to
                // height changes through it.
                FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>> inner = this.Mapper.Invoke(heightSubject);
                // Each call wraps a fresh HeightTupleClosure, so different subjects give
                // independent content stages.
                return new BindingClosures.HeightTupleClosure<NativeBitmapImage, Key>(inner);
            }
        }

        /// <summary>
        /// Outermost stage: binds the settings rows first, then hands back the stage that waits for
        /// the height subject.
        /// </summary>
        [Serializable]
        internal class RowListClosure<NativeBitmapImage, Key> : FSharpFunc<FSharpList<SideWindows.SettingsWindowRow<Key>>, FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpList<SideWindows.SettingsWindowRow<Key>>, FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>>> Mapper;

            [DebuggerNonUserCode]
            internal RowListClosure(FSharpFunc<FSharpList<SideWindows.SettingsWindowRow<Key>>, FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>>> mapper)
            {
                this.Mapper = mapper;
            }

            public override FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>> Invoke(FSharpList<SideWindows.SettingsWindowRow<Key>> rows)
            {
                FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>>> inner = this.Mapper.Invoke(rows);
                // The partial result is wrapped so the next argument can be a BehaviorSubject
                // rather than a plain IObservable.
                return new BindingClosures.HeightSubjectClosure<NativeBitmapImage, Key>(inner);
            }
        }

        /// <summary>
        /// Turns a starting height into a BehaviorSubject. Such a subject replays its latest value
        /// to new subscribers, so anyone subscribing later still sees the initial height at once.
        /// </summary>
        [Serializable]
        internal class HeightSubjectFactory : FSharpFunc<double, BehaviorSubject<double>>
        {
            [DebuggerNonUserCode]
            internal HeightSubjectFactory()
            {
            }

            public override BehaviorSubject<double> Invoke(double initial)
            {
                return new BehaviorSubject<double>(initial);
            }

            /// <summary>
            /// Holds no state, so one shared instance serves every caller.
            /// </summary>
            internal static readonly BindingClosures.HeightSubjectFactory Instance = new BindingClosures.HeightSubjectFactory();
        }

        /// <summary>
        /// Sets the heights of the general grid and its parent container together. The window field
        /// is assigned after construction, because there is no constructor parameter for it. Invoke
        /// dereferences it, so it must be set first.
        /// </summary>
        [Serializable]
        internal class GridHeightSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// Example: h = 100 sends Some(100) to "standardGeneralGrid" and Some(124) to
            /// "standardGeneralGridParent". The parent is always 24 larger. Each height object is
            /// cast to SubjectBase, and the cast throws if it is some other type.
            /// </summary>
            public override Unit Invoke(double h)
            {
                ((SubjectBase<FSharpOption<double>>)this.@this.getContainer.Invoke("standardGeneralGrid").height).OnNext(FSharpOption<double>.Some(h));
                ((SubjectBase<FSharpOption<double>>)this.@this.getContainer.Invoke("standardGeneralGridParent").height).OnNext(FSharpOption<double>.Some(h + 24.0));
                // F# represents unit as null, so null is the normal "no value" return here and in
                // the other Unit-returning closures.
                return null;
            }
        }

        /// <summary>
        /// Appends one element to the children of the "standardGeneralGrid" container each time it
        /// is invoked, for example once per item when iterating a content list.
        /// </summary>
        [Serializable]
        internal class AddChildToGrid<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit>
        {
            /// <summary>
            /// Looks up a container's child-array subject by name. The lookup runs on every Invoke
            /// rather than being cached.
            /// </summary>
            public FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren;

            [DebuggerNonUserCode]
            internal AddChildToGrid(FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren)
            {
                this.getChildren = getChildren;
            }

            public override Unit Invoke(CrossPlatformUI.Content<Key, NativeBitmapImage> elem)
            {
                CrossPlatformUI.Content<Key, NativeBitmapImage> child = elem;
                // CrossPlatformUI.addChild receives the whole children subject, so the new child
                // goes through that subject.
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(this.getChildren.Invoke("standardGeneralGrid"), child);
                return null;
            }
        }

        /// <summary>
        /// Does nothing with a (modifiers, keys) pair and always returns unit. It can stand
        /// wherever a handler is required but no reaction is wanted.
        /// </summary>
        [Serializable]
        internal class IgnoreKeyPairs<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, Unit>
        {
            [DebuggerNonUserCode]
            internal IgnoreKeyPairs()
            {
            }

            public override Unit Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> keys)
            {
                return null;
            }

            /// <summary>
            /// Shared singleton per Key type, since the closure has no fields.
            /// </summary>
            internal static readonly BindingClosures.IgnoreKeyPairs<Key> Instance = new BindingClosures.IgnoreKeyPairs<Key>();
        }

        /// <summary>
        /// Renders a key with its own ToString. A null reference key would throw a
        /// NullReferenceException.
        /// </summary>
        [Serializable]
        internal class KeyToStringConverter<Key> : FSharpFunc<Key, string>
        {
            [DebuggerNonUserCode]
            internal KeyToStringConverter()
            {
            }

            public override string Invoke(Key k)
            {
                Key key = k;
                return key.ToString();
            }

            internal static readonly BindingClosures.KeyToStringConverter<Key> Instance = new BindingClosures.KeyToStringConverter<Key>();
        }

        /// <summary>
        /// Maps a key array to strings lazily: Seq.map runs the mapping only when the result is
        /// enumerated, here when StringModule.Concat joins it.
        /// </summary>
        [Serializable]
        internal class MapKeysToStrings<Key> : FSharpFunc<Key[], System.Collections.Generic.IEnumerable<string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Key, string> mapping;

            [DebuggerNonUserCode]
            internal MapKeysToStrings(FSharpFunc<Key, string> mapping)
            {
                this.mapping = mapping;
            }

            public override System.Collections.Generic.IEnumerable<string> Invoke(Key[] source)
            {
                // The array is used as a sequence directly, without copying. Order is preserved,
                // and an empty array yields an empty sequence.
                return SeqModule.Map<Key, string>(this.mapping, (System.Collections.Generic.IEnumerable<Key>) source);
            }
        }

        /// <summary>
        /// Decides whether a non-modifier key belongs in the trace output, by asking the window's
        /// isValidHotKey.
        /// </summary>
        [Serializable]
        internal class ValidHotKeyPredicate<NativeBitmapImage, Key> : FSharpFunc<Key, bool>
        {
            /// <summary>
            /// The window whose isValidHotKey makes the decision.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> Window;

            [DebuggerNonUserCode]
            internal ValidHotKeyPredicate(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> window)
            {
                this.Window = window;
            }

            public override bool Invoke(Key key)
            {
                return this.Window.isValidHotKey(key);
            }
        }

        /// <summary>
        /// Lazy Seq.filter over a key array. It keeps the original order and calls the predicate
        /// only when the result is enumerated.
        /// </summary>
        [Serializable]
        internal class FilterValidKeys<Key> : FSharpFunc<Key[], System.Collections.Generic.IEnumerable<Key>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Key, bool> predicate;

            [DebuggerNonUserCode]
            internal FilterValidKeys(FSharpFunc<Key, bool> predicate)
            {
                this.predicate = predicate;
            }

            public override System.Collections.Generic.IEnumerable<Key> Invoke(Key[] source)
            {
                return SeqModule.Filter<Key>(this.predicate, (System.Collections.Generic.IEnumerable<Key>) source);
            }
        }

        /// <summary>
        /// Same rendering as KeyToStringConverter. It is used for the filtered non-modifier keys in
        /// the trace text.
        /// </summary>
        [Serializable]
        internal class KeyToStringMapper<Key> : FSharpFunc<Key, string>
        {
            [DebuggerNonUserCode]
            internal KeyToStringMapper()
            {
            }

            public override string Invoke(Key k)
            {
                Key key = k;
                return key.ToString();
            }

            internal static readonly BindingClosures.KeyToStringMapper<Key> Instance = new BindingClosures.KeyToStringMapper<Key>();
        }

        /// <summary>
        /// Applies the same isValidHotKey check as ValidHotKeyPredicate. This one selects the keys
        /// that are published, not the ones traced.
        /// </summary>
        [Serializable]
        internal class ValidNewHotKeyPredicate<NativeBitmapImage, Key> : FSharpFunc<Key, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> Window;

            [DebuggerNonUserCode]
            internal ValidNewHotKeyPredicate(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> window)
            {
                this.Window = window;
            }

            public override bool Invoke(Key key)
            {
                return this.Window.isValidHotKey(key);
            }
        }

        /// <summary>
        /// Lazy filter behind the published key list. Its predicate runs when TracePressedKeys
        /// materialises the list with ToList.
        /// </summary>
        [Serializable]
        internal class FilterValidNewKeys<Key> : FSharpFunc<Key[], System.Collections.Generic.IEnumerable<Key>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Key, bool> predicate;

            [DebuggerNonUserCode]
            internal FilterValidNewKeys(FSharpFunc<Key, bool> predicate)
            {
                this.predicate = predicate;
            }

            public override System.Collections.Generic.IEnumerable<Key> Invoke(Key[] source)
            {
                return SeqModule.Filter<Key>(this.predicate, (System.Collections.Generic.IEnumerable<Key>) source);
            }
        }

        /// <summary>
        /// Handles one (modifier keys, other keys) reading: writes a trace line, then publishes the
        /// cleaned pair to pressedKeys. Both fields are assigned after construction and must be set
        /// before Invoke.
        /// </summary>
        [Serializable]
        internal class TracePressedKeys<NativeBitmapImage, Key> : FSharpFunc<Tuple<Key[], Key[]>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// Receives the published pair. As a BehaviorSubject, it hands the latest pair to late
            /// subscribers.
            /// </summary>
            public BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;

            public override Unit Invoke(Tuple<Key[], Key[]> tupledArg)
            {
                Key[] modifierKeys = tupledArg.Item1;
                Key[] otherKeys = tupledArg.Item2;

                // Modifier keys are not filtered, so every modifier appears in the trace,
                // duplicates included.
                System.Collections.Generic.IEnumerable<string> modifierNames = new BindingClosures.MapKeysToStrings<Key>(BindingClosures.KeyToStringConverter<Key>.Instance).Invoke(modifierKeys);
                // Joins with commas and no spaces: keys rendering as "M1" and "M2" give "M1,M2".
                // An empty array gives an empty string.
                string modifierText = StringModule.Concat(",", modifierNames);

                // Only other keys that pass isValidHotKey reach the trace text. Rejected keys are
                // silently left out.
                System.Collections.Generic.IEnumerable<Key> validKeys = new BindingClosures.FilterValidKeys<Key>(new BindingClosures.ValidHotKeyPredicate<NativeBitmapImage, Key>(this.@this)).Invoke(otherKeys);
                System.Collections.Generic.IEnumerable<string> validNames = SeqModule.Map<Key, string>(BindingClosures.KeyToStringMapper<Key>.Instance, validKeys);
                string otherText = StringModule.Concat(",", validNames);

                // Each %P() placeholder is filled in order from objArray, for example
                // "pars.window.pressedKeys: M1,M2 -- K1".
                string str = "pars.window.pressedKeys: %P() -- %P()";
                object[] objArray = new object[] { modifierText, otherText };
                Type[] typeArray = null;
                PrintfFormat<string, Unit, string, string, Tuple<string, string>> printfFormat = new PrintfFormat<string, Unit, string, string, Tuple<string, string>>(str, objArray, typeArray);
                string message = ExtraTopLevelOperators.PrintFormatToString<string>(printfFormat);
                // Logging happens before publishing, so the trace shows the state just before
                // subscribers react.
                EpicPenCommonUtils.Utils.trace(message);

                // The modifier list keeps the array's order and contents as given.
                FSharpList<Key> modifierList = ListModule.OfArray<Key>(modifierKeys);
                System.Collections.Generic.IEnumerable<Key> validNewKeys = new BindingClosures.FilterValidNewKeys<Key>(new BindingClosures.ValidNewHotKeyPredicate<NativeBitmapImage, Key>(this.@this)).Invoke(otherKeys);
                // Distinct keeps the first occurrence of each key in order, so [K1; K2; K1]
                // becomes [K1; K2].
                System.Collections.Generic.IEnumerable<Key> distinctKeys = SeqModule.Distinct<Key>(validNewKeys);
                // ToList forces the lazy filter and distinct here, so isValidHotKey runs now and
                // subscribers get a finished list. An empty list is published if no key passes.
                Tuple<FSharpList<Key>, FSharpList<Key>> keys = new Tuple<FSharpList<Key>, FSharpList<Key>>(modifierList, SeqModule.ToList<Key>(distinctKeys));
                ((SubjectBase<Tuple<FSharpList<Key>, FSharpList<Key>>>)this.pressedKeys).OnNext(keys);
                return null;
            }
        }

        /// <summary>
        /// Turns a (modifiers, keys) pair into a single combo event, or into nothing.
        /// </summary>
        [Serializable]
        internal class EmitValidKeyCombo<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, Unit>
        {
            /// <summary>
            /// Plain Subject: unlike the BehaviorSubjects in this file, it keeps no last value, so
            /// only current subscribers see a combo.
            /// </summary>
            public Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed;

            [DebuggerNonUserCode]
            internal EmitValidKeyCombo(Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed)
            {
                this.validKeyComboPressed = validKeyComboPressed;
            }

            public override Unit Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> tupledArg)
            {
                FSharpList<Key> modifiers = tupledArg.Item1;
                FSharpList<Key> keys = tupledArg.Item2;
                bool isValid;
                // A combo needs at least one modifier and at least one other key. ([M1], []) and
                // ([], [K1]) emit nothing.
                if (modifiers.Length > 0)
                {
                    isValid = keys.Length > 0;
                }
                else
                {
                    isValid = false;
                }
                // Only the first non-modifier key is sent. ([M1; M2], [K1; K2]) emits (M1; M2, K1)
                // and drops K2.
                if (isValid)
                {
                    ((SubjectBase<Tuple<FSharpList<Key>, Key>>)this.validKeyComboPressed).OnNext(new Tuple<FSharpList<Key>, Key>(modifiers, keys[0]));
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Fills the three hotkey-prompt text blocks with localized strings. getStr picks one
        /// string out of a (language, text) list.
        /// </summary>
        [Serializable]
        internal class SetHotkeyPromptTexts<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// Window creation parameters. Only the age field is read, and only to choose the
            /// modifier-key wording.
            /// </summary>
            public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                BehaviorSubject<string> modKeyText = this.@this.getTextBlock("pressModKeyTextBlock").text;
                // If pars.age's union case tag is 1, the modifier prompt comes from
                // settings_presscontroloptionshift. Any other tag selects
                // settings_pressctrlaltshift.
                FSharpList<Tuple<ViewModel.Lang, string>> modKeyString = this.pars.age.Tag == 1 ? UIStrings.Strings.settings_presscontroloptionshift : UIStrings.Strings.settings_pressctrlaltshift;
                ((SubjectBase<string>)modKeyText).OnNext(getStr.Invoke(modKeyString));
                ((SubjectBase<string>)this.@this.getTextBlock("pressKeyCombinationTextBlock").text).OnNext(getStr.Invoke(UIStrings.Strings.settings_presskeycombination));
                ((SubjectBase<string>)this.@this.getTextBlock("setHotkeyOkayButtonTextblock").text).OnNext(getStr.Invoke(UIStrings.Strings.ok));
                return null;
            }
        }

        /// <summary>
        /// Hides the key-combo prompt by pushing false. Its unit argument is ignored.
        /// </summary>
        [Serializable]
        internal class HidePressKeyCombo : FSharpFunc<Unit, Unit>
        {
            public BehaviorSubject<bool> showPressKeyCombo;

            [DebuggerNonUserCode]
            internal HidePressKeyCombo(BehaviorSubject<bool> showPressKeyCombo)
            {
                this.showPressKeyCombo = showPressKeyCombo;
            }

            /// <summary>
            /// Each call emits false again, even when the subject already holds false.
            /// </summary>
            public override Unit Invoke(Unit unitVar0)
            {
                ((SubjectBase<bool>)this.showPressKeyCombo).OnNext(false);
                return null;
            }
        }

        /// <summary>
        /// Maps a show flag to an optional prompt description: the name strings, the hotkey subject
        /// and a callback that hides the prompt.
        /// </summary>
        [Serializable]
        internal class CreateComboPromptOption<Key> : FSharpFunc<bool, FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>
        {
            /// <summary>
            /// The subject that the hide callback in the Some result writes false to.
            /// </summary>
            public BehaviorSubject<bool> showPressKeyCombo;

            public FSharpList<Tuple<ViewModel.Lang, string>> nameString;

            /// <summary>
            /// Shared, not copied: whoever receives the Some result updates the same hotkey
            /// subject.
            /// </summary>
            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey;

            [DebuggerNonUserCode]
            internal CreateComboPromptOption(
                BehaviorSubject<bool> showPressKeyCombo,
                FSharpList<Tuple<ViewModel.Lang, string>> nameString,
                BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey)
            {
                this.showPressKeyCombo = showPressKeyCombo;
                this.nameString = nameString;
                this.hotkey = hotkey;
            }

            public override FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> Invoke(bool show)
            {
                // true yields Some(nameString, hotkey, hide callback).
                if (show)
                {
                    // Each true value creates a new HidePressKeyCombo, but all of them point at
                    // the same showPressKeyCombo subject.
                    return FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>.Some(new Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>(this.nameString, this.hotkey, new BindingClosures.HidePressKeyCombo(this.showPressKeyCombo)));
                }
                // false yields None, which F# represents as null.
                return null;
            }
        }

        [Serializable]
        internal partial class ComboObservableFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>, IObservable<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>>
        {
            [DebuggerNonUserCode]
            internal ComboObservableFactory()
            {
            }
        }
    }
}

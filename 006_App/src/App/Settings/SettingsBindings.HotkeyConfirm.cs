/*
 * Drives the hotkey picker panel of the settings side window and several checkbox and button
 * bindings, using F# function objects fed by Rx subjects. HotkeyPickerOpener takes an optional
 * picker request. When a request is present it shows the picker grid, suspends hotkeys, and wires
 * subscriptions for the key display, the OK click, the localized title, the OK button styling and
 * valid-combo detection, then returns their disposables. When no request is present it hides the
 * grid and lifts the suspension. FirstSomeSelector and IsSomeFilter pick the first active request
 * from a list. The remaining classes map pro status, toggles and button states onto colors,
 * cursors, visibility and margins.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace App.Settings
{
    internal static partial class SettingsBindings
    {
        internal sealed partial class HotKeyNameHolder<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            /// <summary>
            /// Resolves the held name, a list of (Lang, string) pairs, to a single string through
            /// getStr, and pushes it into the picker title text block. This runs again for every
            /// new lookup function that langMap emits.
            /// </summary>
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                this.@this.getTextBlock("hotkeyPickerTitleTextBlock").text.OnNext(getStr.Invoke(name));
                // Returning null is how an F# unit result is produced from C#.
                return null;
            }
        }

        /// <summary>
        /// Styles the picker's OK button from a (pro, button state) pair. In HotkeyPickerOpener the
        /// pro flag comes from the noModifierKeys stream, so it is true while that stream reports
        /// no modifier keys.
        /// </summary>
        internal sealed class OkayButtonStateUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
        {

            internal OkayButtonStateUpdater(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)

            {

                this.@this = @this;

            }

            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
            {
                bool pro = tupledArg.Item1;
                UIUtils.ButtonState btn = tupledArg.Item2;
                // When pro is true, the cursor is cleared by pushing null, which is F# None.
                // Otherwise the button shows a hand cursor.
                if (pro)
                {
                    this.@this.getContainer.Invoke("setHotkeyOkayButton").cursor.OnNext(null);
                }
                else
                {
                    this.@this.getContainer.Invoke("setHotkeyOkayButton").cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                }

                // Background rules: pro always gives darkGray, whatever the hover state. With pro
                // false, Normal gives veryLightGray, Hover gives cyan, and any other state gives
                // darkGray.
                if (pro)
                {
                    this.@this.getContainer.Invoke("setHotkeyOkayButton").background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(UIUtils.UIColors.darkGray));
                }
                else if (btn.IsNormal)
                {
                    this.@this.getContainer.Invoke("setHotkeyOkayButton").background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(UIUtils.UIColors.veryLightGray));
                }
                else if (btn.IsHover)
                {
                    this.@this.getContainer.Invoke("setHotkeyOkayButton").background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(UIUtils.UIColors.cyan));
                }
                else
                {
                    this.@this.getContainer.Invoke("setHotkeyOkayButton").background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(UIUtils.UIColors.darkGray));
                }

                // Text is cyan only when pro is false and the state is Normal; every other case is
                // white. For example, pro false while hovering gives a cyan background with white
                // text.
                if (pro)
                {
                    this.@this.getTextBlock("setHotkeyOkayButtonTextblock").color.OnNext(UIUtils.UIColors.white);
                }
                else if (btn.IsNormal)
                {
                    this.@this.getTextBlock("setHotkeyOkayButtonTextblock").color.OnNext(UIUtils.UIColors.cyan);
                }
                else if (btn.IsHover)
                {
                    this.@this.getTextBlock("setHotkeyOkayButtonTextblock").color.OnNext(UIUtils.UIColors.white);
                }
                else
                {
                    this.@this.getTextBlock("setHotkeyOkayButtonTextblock").color.OnNext(UIUtils.UIColors.white);
                }
                return null;
            }
        }

        /// <summary>
        /// Handles a valid combination of (modifier keys, main key). It publishes the combination
        /// to the hotkey subject through PublishHotKeyChange, then calls dismiss and returns that
        /// call's result, so the change is published before dismiss is invoked.
        /// </summary>
        internal sealed class ValidKeyComboHandler<Key> : FSharpFunc<Tuple<FSharpList<Key>, Key>, Unit>
        {
            /// <summary>
            /// The hotkey tuple is (key, key list, flag). HotkeyPickerOpener reads the flag as the
            /// initial checkbox state.
            /// </summary>
            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey;
            public FSharpFunc<Unit, Unit> dismiss;

            internal ValidKeyComboHandler(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey, FSharpFunc<Unit, Unit> dismiss)
            {
                this.hotKey = hotKey;
                this.dismiss = dismiss;
            }

            public override Unit Invoke(Tuple<FSharpList<Key>, Key> x)
            {
                PublishHotKeyChange<Key>(hotKey, x.Item1, x.Item2);
                return dismiss.Invoke(null);
            }
        }

        /// <summary>
        /// Invoked with Some(name, hotkey subject, dismiss) to open the picker, or with None, which
        /// is null, to close it. The returned list holds the subscriptions created for the open
        /// picker.
        /// </summary>
        internal sealed class HotkeyPickerOpener<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, FSharpList<IDisposable>>
        {

            internal HotkeyPickerOpener(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys, Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed)

            {

                this.@this = @this;

                this.pressedKeys = pressedKeys;

                this.validKeyComboPressed = validKeyComboPressed;

            }

            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            public BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;
            public Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed;

            public override FSharpList<IDisposable> Invoke(FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> args)
            {
                // Grid visibility follows whether a request is present, so None hides the picker
                // before the suspension is lifted below.
                this.@this.getContainer.Invoke("hotkeyPickerGrid").visible.OnNext(args != null);
                if (args != null)
                {
                    FSharpList<Tuple<ViewModel.Lang, string>> name = args.Value.Item1;
                    BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey = args.Value.Item2;
                    FSharpFunc<Unit, Unit> dismiss = args.Value.Item3;

                    // Sets the suspension flag while the picker is open; only the None branch at
                    // the end of this method sets it back to false.
                    this.@this.pars.settingsViewModel.HotkeysTemporailySuspended.OnNext(true);

                    // Snapshot of the hotkey's flag at open time. Later changes to the subject do
                    // not update this value.
                    bool cbChecked = hotKey.Value.Item3;

                    IObservable<bool> noModifierKeys = FSharp.Control.Reactive.ObservableModule.map<Tuple<FSharpList<Key>, FSharpList<Key>>, bool>(EmptyModifierKeysPredicate<Key>.Instance, pressedKeys);
                    // A mutable cell starting at false, shared by reference with
                    // HotKeyConfirmHandler.
                    FSharpRef<bool> modCheckBoxHasSpinnedOnce = new FSharpRef<bool>(false);
                    // A working copy of the current hotkey, held in a ref cell so that the display
                    // updater and the confirm handler read and write the same value.
                    FSharpRef<Tuple<Key, FSharpList<Key>, bool>> hotKeyRef = new FSharpRef<Tuple<Key, FSharpList<Key>, bool>>(hotKey.Value);
                    HotKeyDisplayUpdater<NativeBitmapImage, Key> displayUpdater = new HotKeyDisplayUpdater<NativeBitmapImage, Key>(this.@this, cbChecked, hotKeyRef);
                    // Every hotkey value is passed through HotKeyDisabler before it is combined
                    // with the pressed keys.
                    IObservable<Tuple<Key, FSharpList<Key>, bool>> disabledHotKey = FSharp.Control.Reactive.ObservableModule.map<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>>(HotKeyDisabler<Key>.Instance, hotKey);

                    // Distinct until changed is really really important. It's how we're able to prevent the hotkey list from going haywire with unnecessary combinations of keypresses and overlapping events.
                    IDisposable subscribeKeyCombos = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>>(
                        displayUpdater,
                        System.Reactive.Linq.Observable.DistinctUntilChanged(FSharp.Control.Reactive.ObservableModule.combineLatest<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>(pressedKeys, disabledHotKey)));
                    // Mouse-up on the OK button is the event that triggers the confirm handler.
                    Subject<CrossPlatformUI.MouseArgs> ok = this.@this.getContainer.Invoke("setHotkeyOkayButton").mouseUp;
                    IDisposable subscribeOk = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new HotKeyConfirmHandler<NativeBitmapImage, Key>(this.@this, hotKey, dismiss, modCheckBoxHasSpinnedOnce, hotKeyRef), ok);

                    FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit> drawLangMap = new HotKeyNameHolder<NativeBitmapImage, Key>(this.@this, name);
                    // langMap emits a lookup function for the current language, and each emission
                    // redraws the title.
                    IDisposable subscribeLangMap = EpicPenCommonUtils.Utils.robustSubscribe<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>>(drawLangMap, UIUtils.langMap(this.@this.pars.lang));

                    OkayButtonStateUpdater<NativeBitmapImage, Key> okayButtonStateUpdater = new OkayButtonStateUpdater<NativeBitmapImage, Key>(this.@this);
                    // The button state of the OK container is combined with noModifierKeys, so the
                    // styling updates when either side changes. combineLatest waits until both
                    // sides have emitted once.
                    BehaviorSubject<UIUtils.ButtonState> btnState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(this.@this.getContainer.Invoke("setHotkeyOkayButton"));
                    IDisposable subscribeOkayButtonState = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(okayButtonStateUpdater, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, UIUtils.ButtonState>(noModifierKeys, btnState));
                    // A valid combination reported on validKeyComboPressed publishes the hotkey
                    // and dismisses the picker without an OK click.
                    IDisposable subscribeValidKeyCombo = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<FSharpList<Key>, Key>>(new ValidKeyComboHandler<Key>(hotKey, dismiss), validKeyComboPressed);

                    // Returns all five subscriptions. Nothing in this method disposes them, so
                    // responsibility for disposing them passes to the caller.
                    return FSharpList<IDisposable>.Cons(subscribeKeyCombos, FSharpList<IDisposable>.Cons(subscribeOk,
                        FSharpList<IDisposable>.Cons(subscribeLangMap, FSharpList<IDisposable>.Cons(subscribeOkayButtonState,
                            FSharpList<IDisposable>.Cons(subscribeValidKeyCombo, FSharpList<IDisposable>.Empty)))));
                }
                // Reached only for None: lifts the hotkey suspension and returns an empty list,
                // because no subscriptions were created.
                this.@this.pars.settingsViewModel.HotkeysTemporailySuspended.OnNext(false);
                return FSharpList<IDisposable>.Empty;
            }
        }

        /// <summary>
        /// Tests an F# option for Some. F# represents None as null, so a non-null value means Some.
        /// A single shared instance is kept in Instance.
        /// </summary>
        internal sealed class IsSomeFilter<Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, bool>
        {
            internal IsSomeFilter()
            {
            }

            public override bool Invoke(FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o)
            {
                return o != null;
            }

            internal static readonly IsSomeFilter<Key> Instance = new IsSomeFilter<Key>();
        }

        /// <summary>
        /// Returns the first Some from a list of optional picker requests, or None (null) if there
        /// is none. For example, [None; Some a; Some b] gives Some a, and an empty list gives None.
        /// </summary>
        internal sealed class FirstSomeSelector<Key> : FSharpFunc<IList<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>, FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>
        {
            internal FirstSomeSelector()
            {
            }

            public override FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> Invoke(IList<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> o)
            {
                FSharpOption<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> found =
                    SeqModule.TryFind<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>(IsSomeFilter<Key>.Instance, o);
                // TryFind returns null when no element matched, which covers both an empty list
                // and a list of only None values.
                if (found == null)
                {
                    return null;
                }
                FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> picker = found.Value;
                // found.Value is itself the matching Some, so this unwraps it and wraps the same
                // tuple in a new Some.
                return FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>.Some(picker.Value);
            }

            internal static readonly FirstSomeSelector<Key> Instance = new FirstSomeSelector<Key>();
        }

        /// <summary>
        /// Sets the settings window content container's margin to (12, 0, 12, 0). The showOnRight
        /// argument is ignored, so the same margin applies either way.
        /// </summary>
        internal sealed class ContentMarginSetter<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {

            internal ContentMarginSetter(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)

            {

                this.@this = @this;

            }

            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(bool showOnRight)
            {
                CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.@this.settingsWindow).margin.OnNext(new Tuple<double, double, double, double>(12d, 0d, 12d, 0d));
                return null;
            }
        }

        /// <summary>
        /// Sets crossVisible to ticked when flipVal is false, and to the inverse of ticked when
        /// flipVal is true. For example, flipVal true with ticked true gives false.
        /// </summary>
        internal sealed class CheckedVisibilityToggle : FSharpFunc<bool, Unit>
        {
            public bool flipVal;
            public BehaviorSubject<bool> crossVisible;

            internal CheckedVisibilityToggle(bool flipVal, BehaviorSubject<bool> crossVisible)
            {
                this.flipVal = flipVal;
                this.crossVisible = crossVisible;
            }

            public override Unit Invoke(bool ticked)
            {
                if (flipVal)
                {
                    crossVisible.OnNext(!ticked);
                }
                else
                {
                    crossVisible.OnNext(ticked);
                }
                return null;
            }
        }

        /// <summary>
        /// Colors a checkbox container from a (pro, button state) pair.
        /// </summary>
        internal sealed class CheckBoxColorUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxContainer;
            public bool proOnly;

            internal CheckBoxColorUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxContainer, bool proOnly)
            {
                this.checkBoxContainer = checkBoxContainer;
                this.proOnly = proOnly;
            }

            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
            {
                bool pro = tupledArg.Item1;
                UIUtils.ButtonState btn = tupledArg.Item2;
                // A pro-only checkbox shown without pro gets darkGray and returns early, so its
                // hover state has no effect.
                if (!pro && proOnly)
                {
                    checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.darkGray));
                    return null;
                }
                // Otherwise the Normal state uses the color (255, 184, 184, 184), and every other
                // state uses (255, 204, 204, 204).
                if (btn.IsNormal)
                {
                    checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 184, 184, 184)));
                }
                else
                {
                    checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
                }
                return null;
            }
        }

        /// <summary>
        /// Flips the subject on each mouse event, ignoring the event arguments.
        /// </summary>
        internal sealed class BoolToggler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
        {
            public BehaviorSubject<bool> boolVal;

            internal BoolToggler(BehaviorSubject<bool> boolVal)
            {
                this.boolVal = boolVal;
            }

            public override Unit Invoke(CrossPlatformUI.MouseArgs _arg4)
            {
                // Reads Value, the subject's latest value, so each call toggles relative to the
                // last published state. Two rapid clicks return the subject to its starting value.
                boolVal.OnNext(!boolVal.Value);
                return null;
            }
        }

        /// <summary>
        /// Filters mouse events. Every event passes unless proOnly is set, in which case an event
        /// passes only while isPro currently holds true.
        /// </summary>
        internal sealed class ProEnabledPredicate<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, bool>
        {

            internal ProEnabledPredicate(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, bool proOnly)

            {

                this.@this = @this;

                this.proOnly = proOnly;

            }

            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            public bool proOnly;

            public override bool Invoke(CrossPlatformUI.MouseArgs _arg3)
            {
                if (proOnly)
                {
                    // isPro is read at click time, so a change in pro status takes effect on the
                    // next click without resubscribing.
                    return this.@this.pars.isPro.Value;
                }
                return true;
            }
        }

        /// <summary>
        /// Pushes each optional double, including None, unchanged into the target subject.
        /// </summary>
        internal sealed class OptionalDoubleSink : FSharpFunc<FSharpOption<double>, Unit>
        {
            public BehaviorSubject<FSharpOption<double>> objectArg;

            internal OptionalDoubleSink(BehaviorSubject<FSharpOption<double>> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(FSharpOption<double> value)
            {
                objectArg.OnNext(value);
                return null;
            }
        }

        /// <summary>
        /// Pushes each optional double, including None, unchanged into its target subject.
        /// </summary>
        internal sealed class OptionalDoubleForwarder : FSharpFunc<FSharpOption<double>, Unit>
        {
            public BehaviorSubject<FSharpOption<double>> objectArg;

            internal OptionalDoubleForwarder(BehaviorSubject<FSharpOption<double>> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(FSharpOption<double> value)
            {
                objectArg.OnNext(value);
                return null;
            }
        }

        internal sealed partial class ProOnlyTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            /// <summary>
            /// The text block that this updater writes to; it is set once in the constructor.
            /// </summary>
            public CrossPlatformUI.TextBlock textBlock;

            internal ProOnlyTextUpdater(CrossPlatformUI.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }
        }
    }
}

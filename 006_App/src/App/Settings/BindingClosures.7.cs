/*
 * Closures for a settings side window, mostly for its hotkey picker. HotkeyPickerSetup runs when
 * the picker's optional request changes. It shows or hides the picker grid and suspends or resumes
 * global hotkeys. While a request is present, it wires pressed keys, the okay button and language
 * changes to handlers, and returns the subscriptions for the caller to dispose. HotkeyCapture and
 * ComposedHandler store a detected key combo into the picked hotkey and then run the cancel
 * callback. The remaining closures drive checkbox visuals, toggles, a fixed content margin and an
 * equality test.
 */
using System;
using Microsoft.FSharp.Core;
using System.Runtime.CompilerServices;
using System.Reactive;
using Microsoft.FSharp.Collections;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using FSharp.Control.Reactive;
using System.Diagnostics;

namespace App.Settings
{
    static partial class BindingClosures
    {
        internal sealed partial class HotkeyCapture<Key> : FSharpFunc<Tuple<FSharpList<Key>, Key>, Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Writes the captured combo into the hotKey subject as (main key, other keys, flag).
            /// The flag is copied from the subject's current value, so a new combo never changes
            /// it. Returning null is how F# unit is represented.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(
              Tuple<FSharpList<Key>, Key> tupledArg)
            {
                FSharpList<Key> keys = tupledArg.Item1;
                Key key = tupledArg.Item2;
                Tuple<Key, FSharpList<Key>, bool> currentGuyInMiddle = this.hotKey.Value;
                bool boolVal = currentGuyInMiddle.Item3;
                hotKey.OnNext(new Tuple<Key, FSharpList<Key>, bool>(key, keys, boolVal));
                return null;
            }
        }

        /// <summary>
        /// Runs func1 on the input, then passes its unit result to func2, giving F# `func1 &gt;&gt;
        /// func2` composition.
        /// </summary>
        [Serializable]
        internal sealed class ComposedHandler<Key> : FSharpFunc<Tuple<FSharpList<Key>, Key>, Microsoft.FSharp.Core.Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Tuple<FSharpList<Key>, Key>, Microsoft.FSharp.Core.Unit> func1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> func2;

            [DebuggerNonUserCode]
            internal ComposedHandler(FSharpFunc<Tuple<FSharpList<Key>, Key>, Microsoft.FSharp.Core.Unit> func1, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> func2)
            {
                this.func1 = func1;
                this.func2 = func2;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<FSharpList<Key>, Key> x)
            {
                return this.func2.Invoke(this.func1.Invoke(x));
            }
        }

        /// <summary>
        /// Handler for the optional picker request: (title texts per language, hotkey subject,
        /// cancel callback). It returns the subscriptions it created, so the caller must dispose
        /// them before the next request.
        /// </summary>
        [Serializable]
        internal sealed class HotkeyPickerSetup<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>, FSharpList<IDisposable>>
        {
            public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
            public BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;
            public Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed;

            public override FSharpList<IDisposable> Invoke(
              FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>> o)
            {
                // The grid is visible exactly when a request is present. This is set before the
                // branch, so it is also hidden on None.
                this.@this.getContainer.Invoke("hotkeyPickerGrid").visible.OnNext(FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>.get_IsSome(o));
                FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>> fsharpOption = o;
                // F# represents None as null. On None, hotkeys are resumed and no subscriptions
                // are created.
                if (fsharpOption == null)
                {
                    this.pars.afq.HotkeysTemporailySuspended.OnNext(false);
                    return FSharpList<IDisposable>.Empty;
                }
                FSharpOption<Tuple<FSharpList<Tuple<ViewModel.Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>> fsharpOption1 = fsharpOption;
                FSharpList<Tuple<ViewModel.Lang, string>> obs = fsharpOption1.Value.Item1;
                BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey = fsharpOption1.Value.Item2;
                FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> onCancel = fsharpOption1.Value.Item3;
                // Global hotkeys stay suspended while the picker is open, so keys pressed to
                // define a new combo don't fire existing bindings.
                this.pars.afq.HotkeysTemporailySuspended.OnNext(true);
                Tuple<Key, FSharpList<Key>, bool> currentGuyInMiddle = hotKey.Value;
                // Read once when the picker opens and handed to HotkeyCommitHandler. Later changes
                // to the subject's flag are not seen by that handler.
                bool boolVal = currentGuyInMiddle.Item3;

                IObservable<bool> noKeysPressed = ObservableModule.map<Tuple<FSharpList<Key>, FSharpList<Key>>, bool>(BindingClosures.IsEmptyKeyList<Key>.Instance, this.pressedKeys);
                // committed and pendingHotKey are mutable cells shared by reference between the
                // handlers below. pendingHotKey is shared by HotkeyCommitHandler and
                // MouseClickHandler, and committed is passed to MouseClickHandler. pendingHotKey
                // starts as the hotkey that was current when the picker opened.
                FSharpRef<bool> committed = Microsoft.FSharp.Core.Operators.Ref<bool>(false);
                FSharpRef<Tuple<Key, FSharpList<Key>, bool>> pendingHotKey = Microsoft.FSharp.Core.Operators.Ref<Tuple<Key, FSharpList<Key>, bool>>(hotKey.Value);
                IObservable<Tuple<Key, FSharpList<Key>, bool>> clearedHotKey = ObservableModule.map<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>>(BindingClosures.ClearHotkeyFlag<Key>.Instance, hotKey);
                IObservable<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>> keysWithHotKey = ObservableModule.combineLatest<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>(this.pressedKeys, clearedHotKey);
                // distinctUntilChanged drops re-emissions whose pressed-keys pair and mapped
                // hotkey are equal to the previous one. It compares with default equality, which
                // is structural for F# lists and tuples.
                IDisposable keysSubscription = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>>(new BindingClosures.HotkeyCommitHandler<NativeBitmapImage, Key>(this.pars, this.@this, boolVal, pendingHotKey), ObservableModule.distinctUntilChanged<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>>(keysWithHotKey));

                IDisposable okaySubscription = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new BindingClosures.MouseClickHandler<NativeBitmapImage, Key>(this.pars, hotKey, onCancel, committed, pendingHotKey), this.@this.getContainer.Invoke("setHotkeyOkayButton").mouseUp);

                IDisposable titleSubscription = UIUtils.langSubscribe(new BindingClosures.PickerTitleUpdater<NativeBitmapImage, Key>(this.@this, obs), this.pars.aft);

                BehaviorSubject<UIUtils.ButtonState> okayButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(this.@this.getContainer.Invoke("setHotkeyOkayButton"));
                // Okay-button styling depends on both whether any keys are held and the button's
                // own interaction state. combineLatest emits only after each source has produced a
                // value.
                IDisposable stylerSubscription = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new BindingClosures.OkayButtonStyler<NativeBitmapImage, Key>(this.@this), ObservableModule.combineLatest<bool, UIUtils.ButtonState>(noKeysPressed, okayButtonState));

                // A valid combo first overwrites hotKey (keeping its flag) and then invokes
                // onCancel.
                FSharpFunc<Tuple<FSharpList<Key>, Key>, Microsoft.FSharp.Core.Unit> onValidCombo = new BindingClosures.ComposedHandler<Key>(new BindingClosures.HotkeyCapture<Key>(hotKey), onCancel);

                // All five subscriptions go into one F# list so the caller can dispose them
                // together when the request changes or closes.
                return FSharpList<IDisposable>.Cons(keysSubscription,
                    FSharpList<IDisposable>.Cons(okaySubscription,
                    FSharpList<IDisposable>.Cons(titleSubscription,
                    FSharpList<IDisposable>.Cons(stylerSubscription,
                    FSharpList<IDisposable>.Cons(EpicPenCommonUtils.Utils.robustSubscribe<Tuple<FSharpList<Key>, Key>>(onValidCombo, this.validKeyComboPressed),
                    FSharpList<IDisposable>.Empty)))));
            }
        }

        [Serializable]
        internal sealed class SettingsMarginSetter<NativeBitmapImage, Key> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// The same margin tuple (12, 0, 12, 0) is pushed whatever showOnRight is.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(bool showOnRight)
            {
                CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.@this.settingsWindow).margin.OnNext(new Tuple<double, double, double, double>(12.0, 0.0, 12.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Forwards a checkbox's ticked state to crossVisible, inverted when flipVal is set.
        /// </summary>
        [Serializable]
        internal sealed class CrossVisibilityToggle : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
        {
            public bool flipVal;
            public BehaviorSubject<bool> crossVisible;

            [DebuggerNonUserCode]
            internal CrossVisibilityToggle(bool flipVal, BehaviorSubject<bool> crossVisible)
            {
                this.flipVal = flipVal;
                this.crossVisible = crossVisible;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(bool ticked)
            {
                // Example: with flipVal true, ticked = true publishes false. With flipVal false,
                // it publishes true.
                bool flag = this.flipVal ? !ticked : ticked;
                crossVisible.OnNext(flag);
                return null;
            }
        }

        [Serializable]
        internal sealed class CheckBoxBackgroundUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Microsoft.FSharp.Core.Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxContainer;

            [DebuggerNonUserCode]
            internal CheckBoxBackgroundUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxContainer)
            {
                this.checkBoxContainer = checkBoxContainer;
            }

            /// <summary>
            /// Maps the button state's union case tag to a background colour. Tags 1 and 2 both get
            /// (255, 204, 204, 204), and every other tag gets the darker (255, 184, 184, 184).
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState _arg2)
            {
                switch (_arg2.Tag)
                {
                    case 1:
                        this.checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
                        return null;
                    case 2:
                        this.checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
                        return null;
                    default:
                        this.checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 184, 184, 184)));
                        return null;
                }
            }
        }

        [Serializable]
        internal sealed class BoolToggler : FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit>
        {
            public BehaviorSubject<bool> boolVal;

            [DebuggerNonUserCode]
            internal BoolToggler(BehaviorSubject<bool> boolVal)
            {
                this.boolVal = boolVal;
            }

            /// <summary>
            /// Each mouse event flips the subject's current value. This relies on
            /// BehaviorSubject.Value, which holds the latest value. Two events in a row restore the
            /// original value.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs _arg2)
            {
                this.boolVal.OnNext(!this.boolVal.Value);
                return null;
            }
        }

        [Serializable]
        internal sealed class EqualityPredicate<Key> : FSharpFunc<Key, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Key Operand;

            [DebuggerNonUserCode]
            internal EqualityPredicate(Key x)
            {
                this.Operand = x;
            }

            /// <summary>
            /// Uses F# generic equality, which compares structurally (for example, lists element by
            /// element) rather than by reference. This makes the closure usable as a curried `(=)
            /// x` predicate.
            /// </summary>
            public override bool Invoke(Key y)
            {
                return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Key>(this.Operand, y);
            }
        }
    }
}

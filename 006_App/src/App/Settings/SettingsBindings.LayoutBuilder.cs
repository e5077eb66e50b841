/*
 * Builds the reactive layout and styling handlers for the settings side window. Each class is an
 * F# closure: it captures containers, text blocks or subjects in fields, and its Invoke pushes new
 * values into their BehaviorSubjects. Those values include heights, margins, colours, cursors,
 * visibility, text and font size. Several mappers turn a flag plus a running offset into the next
 * vertical position, so rows stack one after another. Three classes form a curried chain that
 * feeds a three-argument row builder one argument at a time: PartialSettingsUIBuilder takes the
 * rows, HeightAwareSettingsUI takes the offset subject, and LayoutStepInvoker takes the UI list.
 * SettingsLayoutBuilder forwards everything to BuildRowControls.
 */
using System;
using static CrossPlatformUI;
using static ViewModel;

namespace App.Settings
{
    internal static partial class SettingsBindings
    {
        internal sealed partial class ButtonGridLayout<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<double>, global::System.Tuple<double, double>>, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Five containers are captured. tbContainer and tbContainer0 both receive the same row
            /// height, bgGrid receives a padded height, and buttonGrid receives a margin.
            /// standardGeneralGridContainer is never written to; it is only read for its current
            /// width when a pair arrives.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonGridLayout(CrossPlatformUI.Container<Key, NativeBitmapImage> standardGeneralGridContainer, CrossPlatformUI.Container<Key, NativeBitmapImage> bgGrid, CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer, CrossPlatformUI.Container<Key, NativeBitmapImage> buttonGrid, CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer0)
            {
                this.standardGeneralGridContainer = standardGeneralGridContainer;
                this.bgGrid = bgGrid;
                this.tbContainer = tbContainer;
                this.buttonGrid = buttonGrid;
                // tbContainer0 is sized exactly like tbContainer on every emission, so the two
                // stay the same height whichever of button or text is taller.
                this.tbContainer0 = tbContainer0;
            }

            /// <summary>
            /// This handler is re-run on every new (button height, text size) pair, so the sizes
            /// and margins it pushes always reflect the latest measurements.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<double>, global::System.Tuple<double, double>> tupledArg)
            {
                // Item1 is the button height and Item2 is the measured text size. Only the second
                // element of the text size (its height) is used.
                global::Microsoft.FSharp.Core.FSharpOption<double> buttonHeight = tupledArg.Item1;
                // Nothing from earlier emissions is kept. Each call recomputes from the incoming
                // pair and from the general grid width read at that moment. A width change on its
                // own therefore does not move the button grid until a new (height, text size) pair
                // arrives.
                global::System.Tuple<double, double> textSize = tupledArg.Item2;
                // The background grid gets 21 above and 21 below the row, so a row of 48 makes
                // bgGrid 90 tall. The button grid's left margin is the general grid width minus
                // 209 (12, 17 and 180). A width of 400 gives 191, and a centring offset of 8 gives
                // a top of 29. width.Value.Value needs the width subject to hold Some at call
                // time.
                double textHeight = textSize.Item2;
                // buttonHeight is dereferenced with .Value, so it must be Some here; a None
                // throws. The row takes whichever is taller, the button or the label text. For
                // example, a 32 button beside 48 of wrapped text gives a row height of 48.
                double height = Math.Max(buttonHeight.Value, textHeight);
                ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<double>>)(object)tbContainer.height).OnNext(global::Microsoft.FSharp.Core.FSharpOption<double>.Some(height));
                ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<double>>)(object)tbContainer0.height).OnNext(global::Microsoft.FSharp.Core.FSharpOption<double>.Some(height));
                ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<double>>)(object)bgGrid.height).OnNext(global::Microsoft.FSharp.Core.FSharpOption<double>.Some(height + 21.0 + 21.0));
                // This centres the button vertically inside the taller row. Half of the extra
                // height goes above it, and the result is never negative. For example, height 48
                // and button 32 give an offset of 8. When the button is the taller one, the offset
                // is 0.
                double verticalOffset = Math.Max(0.0, height - buttonHeight.Value) / 2.0;
                ((global::System.Reactive.Subjects.SubjectBase<global::System.Tuple<double, double, double, double>>)(object)buttonGrid.margin).OnNext(new global::System.Tuple<double, double, double, double>(standardGeneralGridContainer.width.Value.Value - 12.0 - 17.0 - 180.0, 21.0 + verticalOffset, 0.0, 0.0));
                // A null return stands for F# unit, as it does in every Invoke in this file.
                return null;
            }
        }

        /// <summary>
        /// Maps a button state to two colours: the fill of buttonInnerGrid and the colour of tb.
        /// Each call pushes both values, fill first, so subscribers of the two subjects always see
        /// a matching pair.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ButtonStateColorUpdater<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<global::UIUtils.ButtonState, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The inner grid whose background subject receives the fill on every state change.
            /// </summary>
            public CrossPlatformUI.Container<Key, NativeBitmapImage> buttonInnerGrid;

            /// <summary>
            /// The caption whose colour subject receives the text colour on every state change.
            /// </summary>
            public CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonStateColorUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> buttonInnerGrid, CrossPlatformUI.TextBlock tb)
            {
                this.buttonInnerGrid = buttonInnerGrid;
                this.tb = tb;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(global::UIUtils.ButtonState state)
            {
                // The fill is always wrapped in Some, so this handler never clears the background,
                // only switches between the two colours.
                global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<global::CrossPlatformUI.Color>> background = buttonInnerGrid.background;
                CrossPlatformUI.Color backgroundColor;
                // Tag 1 is shown inverted: a white fill with cyan text. Every other state gets a
                // cyan fill with white text. The two conditionals must stay paired so that text
                // and fill never end up the same colour.
                if (state.Tag == 1)
                {
                    backgroundColor = global::CrossPlatformUI.Colors.white;
                }
                else
                {
                    backgroundColor = global::CrossPlatformUI.Colors.cyan;
                }

                ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)(object)background).OnNext(global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(backgroundColor));
                // Unlike the background, the text colour subject takes a bare Color rather than an
                // option, so no Some wrapping is needed here.
                global::System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Color> color = tb.color;
                CrossPlatformUI.Color textColor;
                // This mirrors the background choice above: cyan text on white when Tag is 1, and
                // white text otherwise.
                if (state.Tag == 1)
                {
                    textColor = global::CrossPlatformUI.Colors.cyan;
                }
                else
                {
                    textColor = global::CrossPlatformUI.Colors.white;
                }

                ((global::System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)(object)color).OnNext(textColor);
                return null;
            }
        }

        /// <summary>
        /// Holds the localized (language, text) pairs for the call-to-action label. Each time it
        /// receives a language resolver, it writes the resolved string into tb.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CallToActionLabelUpdater : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>>, string>, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// This list is resolved again on every call and the result is never cached, so
            /// whichever entry the current resolver picks is the one shown.
            /// </summary>
            public global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>> descriptinText;

            /// <summary>
            /// The text block whose text subject receives the resolved description.
            /// </summary>
            public CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal CallToActionLabelUpdater(Microsoft.FSharp.Collections.FSharpList<System.Tuple<Lang, string>> descriptinText, CrossPlatformUI.TextBlock tb)
            {
                this.descriptinText = descriptinText;
                this.tb = tb;
            }

            /// <summary>
            /// getString resolves the best string for the current language from the (language,
            /// text) list. The label is re-pushed each time a new resolver arrives, so a language
            /// change updates the text live.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>>, string> getString)
            {
                ((global::System.Reactive.Subjects.SubjectBase<string>)(object)tb.text).OnNext(getString.Invoke(descriptinText));
                return null;
            }
        }

        /// <summary>
        /// Same shape as CallToActionLabelUpdater. The two differ only in which string list and
        /// which text block they hold, here the button caption.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ButtonTextUpdater : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>>, string>, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The localized caption pairs, resolved afresh by each incoming resolver.
            /// </summary>
            public global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>> buttonText;

            public CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonTextUpdater(Microsoft.FSharp.Collections.FSharpList<System.Tuple<Lang, string>> buttonText, CrossPlatformUI.TextBlock tb)
            {
                this.buttonText = buttonText;
                this.tb = tb;
            }

            /// <summary>
            /// Works the same as the call-to-action label, but for the button caption.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>>, string> getString)
            {
                ((global::System.Reactive.Subjects.SubjectBase<string>)(object)tb.text).OnNext(getString.Invoke(buttonText));
                return null;
            }
        }

        /// <summary>
        /// Receives a top offset and applies it as bgGrid's top margin. It replaces the whole
        /// margin tuple on each emission.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CallToActionOffsetUpdater<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<double, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The background grid whose margin subject is written on each offset emission.
            /// </summary>
            public CrossPlatformUI.Container<Key, NativeBitmapImage> bgGrid;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal CallToActionOffsetUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> bgGrid)
            {
                this.bgGrid = bgGrid;
            }

            /// <summary>
            /// Only the top margin varies. Left, right and bottom stay 0, so the banner sits flush
            /// with the side panel.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(double top)
            {
                ((global::System.Reactive.Subjects.SubjectBase<global::System.Tuple<double, double, double, double>>)(object)bgGrid.margin).OnNext(new global::System.Tuple<double, double, double, double>(0.0, top, 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Subscribes a boolean to bgGrid's visibility, inverting it on the way in. Because
        /// BehaviorSubject keeps the last value, the banner's state follows the most recent flag.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CallToActionVisibilityObserver<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<bool, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The same kind of background grid that receives the offset margin; here only its
            /// visible subject is touched.
            /// </summary>
            public CrossPlatformUI.Container<Key, NativeBitmapImage> bgGrid;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal CallToActionVisibilityObserver(CrossPlatformUI.Container<Key, NativeBitmapImage> bgGrid)
            {
                this.bgGrid = bgGrid;
            }

            /// <summary>
            /// The upgrade banner is shown only to users who are not pro. A true value hides it.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(bool isPro)
            {
                ((global::System.Reactive.Subjects.SubjectBase<bool>)(object)bgGrid.visible).OnNext(!isPro);
                return null;
            }
        }

        /// <summary>
        /// Adapts a unit-to-unit action to the mouse-handler signature, so a plain action can be
        /// attached to a clickable element.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ButtonClickHandler : global::Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The action run on every click. Its result is returned straight to the caller of
            /// Invoke.
            /// </summary>
            public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit> buttonAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonClickHandler(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit> buttonAction)
            {
                this.buttonAction = buttonAction;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs x)
            {
                // The mouse arguments are ignored. Every click, whatever its button or position,
                // runs the action with unit.
                return buttonAction.Invoke(null);
            }
        }

        /// <summary>
        /// Pure mapper from (isFirst, (offset so far, element height)) to the next running offset.
        /// It is stateless and depends only on its input.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ButtonStateOffsetMapper : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<bool, global::System.Tuple<double, double>>, double>
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonStateOffsetMapper()
            {
            }

            /// <summary>
            /// This computes the top of the next element in a stacked layout. The first element
            /// starts at its given height. Each later one starts at the previous offset plus its
            /// height plus a 7 gap. For example, offset 40 and height 30 give 77.
            /// </summary>
            public override double Invoke(global::System.Tuple<bool, global::System.Tuple<double, double>> tupledArg)
            {
                // When isFirst is true the incoming offset is ignored completely. For example,
                // (true, (40, 30)) gives 30, not 70.
                bool isFirst = tupledArg.Item1;
                global::System.Tuple<double, double> offsets = tupledArg.Item2;
                // Item2 is the height and Item1 is the offset. Swapping them would not change the
                // non-first sum, but it would change what the first case returns.
                double height = offsets.Item2;
                double offset = offsets.Item1;
                if (isFirst)
                {
                    return height;
                }

                // The gap of 7 is added once per non-first element. A first element of height 30
                // followed by three more of 30 gives 30, 67, 104 and then 141.
                return offset + height + 7.0;
            }

            /// <summary>
            /// The class holds no fields, so this one shared instance serves every caller.
            /// </summary>
            internal static readonly global::App.Settings.SettingsBindings.ButtonStateOffsetMapper Instance = new global::App.Settings.SettingsBindings.ButtonStateOffsetMapper();
        }

        /// <summary>
        /// Unwraps an optional offset to a plain double and returns the contained value unchanged;
        /// nothing multiplies it.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OptionOffsetScaler : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<double>, double>
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal OptionOffsetScaler()
            {
            }

            /// <summary>
            /// A None option counts as zero, so a missing measurement contributes no offset instead
            /// of throwing.
            /// </summary>
            public override double Invoke(global::Microsoft.FSharp.Core.FSharpOption<double> option)
            {
                // F# represents None as null, so this null check is the None test.
                if (option == null)
                {
                    return 0.0;
                }

                // A present value passes through as is, so Some 12.5 yields 12.5.
                return option.Value;
            }

            internal static readonly global::App.Settings.SettingsBindings.OptionOffsetScaler Instance = new global::App.Settings.SettingsBindings.OptionOffsetScaler();
        }

        /// <summary>
        /// Click handler for a hotkey row. It opens the key-combination picker by pushing true into
        /// showPressKeyCombo, but only when hotkeys are enabled.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HotkeyClickHandler<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Captures the settings window, for its view model, and the subject that controls
            /// whether the key-combination picker is shown.
            /// </summary>
            internal HotkeyClickHandler(global::SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, global::System.Reactive.Subjects.BehaviorSubject<bool> showPressKeyCombo)
            {
                this.@this = @this;
                this.showPressKeyCombo = showPressKeyCombo;
            }

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// Shared picker switch. True opens the picker, and the picker's dismiss action pushes
            /// false to close it again.
            /// </summary>
            public global::System.Reactive.Subjects.BehaviorSubject<bool> showPressKeyCombo;

            /// <summary>
            /// HotkeysEnabled is read as its current value at click time, not subscribed to, so a
            /// toggle takes effect from the next click on.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs _arg24)
            {
                // The key-combo prompt opens only when this flag is set. Otherwise the click does
                // nothing.
                if (@this.pars.settingsViewModel.HotkeysEnabled.Value)
                {
                    ((global::System.Reactive.Subjects.SubjectBase<bool>)(object)showPressKeyCombo).OnNext(true);
                    // OnNext on a BehaviorSubject emits even when the value is already true.
                    // Anything mapped from this subject therefore sees a fresh emission on each
                    // qualifying click.
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Writes a hotkey's localized name into tb whenever a new language resolver is received.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HotkeyLabelUpdater : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>>, string>, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The (language, text) pairs for the hotkey name. The resolver chooses one of them on
            /// each call.
            /// </summary>
            public global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>> nameString;

            public CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HotkeyLabelUpdater(Microsoft.FSharp.Collections.FSharpList<System.Tuple<Lang, string>> nameString, CrossPlatformUI.TextBlock tb)
            {
                this.nameString = nameString;
                this.tb = tb;
            }

            /// <summary>
            /// Re-resolves the hotkey's display name whenever the language resolver changes.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                ((global::System.Reactive.Subjects.SubjectBase<string>)(object)tb.text).OnNext(getStr.Invoke(nameString));
                return null;
            }
        }

        /// <summary>
        /// Chooses the label font size from the active language and pushes it to tb's fontSize
        /// subject on every language emission.
        /// </summary>
        [global::System.Serializable]
        internal sealed class FontSizeUpdater : global::Microsoft.FSharp.Core.FSharpFunc<ViewModel.Lang, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Languages in this list get the smaller font. Whether a language counts as a member
            /// is decided by ContainsLanguage.
            /// </summary>
            public global::Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> smallLangs;

            public CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FontSizeUpdater(Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> smallLangs, CrossPlatformUI.TextBlock tb)
            {
                this.smallLangs = smallLangs;
                this.tb = tb;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(ViewModel.Lang lang)
            {
                // The fontSize subject takes a bare double. Exactly one value is pushed per
                // language emission, either 10 or 14.
                global::System.Reactive.Subjects.BehaviorSubject<double> fontSize = tb.fontSize;
                double size;
                // Languages in smallLangs get a 10 font, and all others get 14. Both arguments
                // passed are lang.
                if (global::App.Settings.SettingsBindings.ContainsLanguage<ViewModel.Lang>(lang, lang, smallLangs))
                {
                    size = 10.0;
                }
                else
                {
                    size = 14.0;
                }

                ((global::System.Reactive.Subjects.SubjectBase<double>)(object)fontSize).OnNext(size);
                return null;
            }
        }

        /// <summary>
        /// Renders one hotkey row from the combined state: enabled flag, button state, language,
        /// highlight and text. Every emission pushes background, text colour, cursor and text, in
        /// that order, so no property keeps a stale value from an earlier state.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HotkeyStateCombiner<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<bool, global::System.Tuple<global::UIUtils.ButtonState, global::System.Tuple<ViewModel.Lang, global::System.Tuple<bool, string>>>>, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The row grid whose background and cursor subjects are written on each emission.
            /// </summary>
            public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

            /// <summary>
            /// The row text block whose colour and text subjects are written on each emission.
            /// </summary>
            public CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HotkeyStateCombiner(CrossPlatformUI.Container<Key, NativeBitmapImage> grid, CrossPlatformUI.TextBlock tb)
            {
                this.grid = grid;
                this.tb = tb;
            }

            /// <summary>
            /// Input nesting: enabled, then (button state, (language, (highlighted, text))). The
            /// language is unpacked but not used. Colours, cursor and text are all pushed on each
            /// emission.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::System.Tuple<bool, global::System.Tuple<global::UIUtils.ButtonState, global::System.Tuple<ViewModel.Lang, global::System.Tuple<bool, string>>>> tupledArg)
            {
                // enabled decides the colours and the cursor. Only the text is pushed the same way
                // in every branch.
                bool enabled = tupledArg.Item1;
                global::System.Tuple<global::UIUtils.ButtonState, global::System.Tuple<ViewModel.Lang, global::System.Tuple<bool, string>>> rest = tupledArg.Item2;
                // The text is taken from the innermost pair and pushed last, unchanged, whichever
                // colour branch ran.
                string text = rest.Item2.Item2.Item2;
                global::UIUtils.ButtonState buttonState = rest.Item1;
                // highlighted is only consulted when the row is enabled. A disabled row ignores
                // it.
                bool highlighted = rest.Item2.Item2.Item1;
                // A disabled row always shows dark gray text on very light gray, whatever the
                // highlight or button state.
                if (enabled)
                {
                    // Highlight takes priority over the button state: cyan with white text.
                    if (highlighted)
                    {
                        ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)(object)grid.background).OnNext(global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(global::CrossPlatformUI.Colors.cyan));
                        ((global::System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)(object)tb.color).OnNext(global::UIUtils.UIColors.white);
                    }
                    else
                    {
                        global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>> background = grid.background;
                        global::CrossPlatformUI.Color backgroundColor;
                        // The button state sets the colours when the row is not highlighted. Tag 0
                        // is very light gray with cyan text. Tag 1 is cyan, and Tag 2 is dark
                        // gray, both with white text. Unknown tags fall back to cyan.
                        switch (buttonState.Tag)
                        {
                            case 0:
                                backgroundColor = global::UIUtils.UIColors.veryLightGray;
                                break;
                            case 1:
                                backgroundColor = global::CrossPlatformUI.Colors.cyan;
                                break;
                            case 2:
                                backgroundColor = global::UIUtils.UIColors.darkGray;
                                break;
                            // The default fill is the same as case 1, so any tag above 2 shows a
                            // cyan fill like Tag 1.
                            default:
                                backgroundColor = global::CrossPlatformUI.Colors.cyan;
                                break;
                        }

                        ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)(object)background).OnNext(global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(backgroundColor));
                        global::System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Color> color = tb.color;
                        CrossPlatformUI.Color textColor;
                        // Kept in step with the background switch above, so the text stays
                        // readable against each fill.
                        switch (buttonState.Tag)
                        {
                            case 0:
                                textColor = global::CrossPlatformUI.Colors.cyan;
                                break;
                            case 1:
                                textColor = global::UIUtils.UIColors.white;
                                break;
                            case 2:
                                textColor = global::UIUtils.UIColors.white;
                                break;
                            // The default text colour is white, matching case 1, so an unknown tag
                            // reads as white on cyan.
                            default:
                                textColor = global::UIUtils.UIColors.white;
                                break;
                        }

                        ((global::System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)(object)color).OnNext(textColor);
                    }
                }
                else
                {
                    ((global::System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)(object)tb.color).OnNext(global::CrossPlatformUI.Colors.darkGray);
                    ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)(object)grid.background).OnNext(global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(global::UIUtils.UIColors.veryLightGray));
                }

                // The cursor is set after the colours on every emission, so a row that changes
                // from enabled to disabled loses its hand cursor in the same pass.
                global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>> cursor = grid.cursor;
                global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor> cursorOption;
                // Only enabled rows show the hand cursor. Pushing None clears it instead of
                // leaving the old cursor in place.
                if (enabled)
                {
                    cursorOption = global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>.Some(global::CrossPlatformUI.Cursor.Hand);
                }
                else
                {
                    // null is F# None, which the cursor subject receives to clear the cursor.
                    cursorOption = null;
                }

                ((global::System.Reactive.Subjects.SubjectBase<global::Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>>)(object)cursor).OnNext(cursorOption);
                ((global::System.Reactive.Subjects.SubjectBase<string>)(object)tb.text).OnNext(text);
                // Unit is returned as null once all four properties have been pushed.
                return null;
            }
        }

        /// <summary>
        /// Forwards a boolean straight to parentGrid's visible subject, with no inversion.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HotkeyEnabledSubscriber<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<bool, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The container that holds the whole hotkey row, shown or hidden as a unit.
            /// </summary>
            public CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HotkeyEnabledSubscriber(CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid)
            {
                this.parentGrid = parentGrid;
            }

            /// <summary>
            /// The whole hotkey row follows the enabled flag, hiding the row and not merely greying
            /// it out.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(bool isVisible)
            {
                ((global::System.Reactive.Subjects.SubjectBase<bool>)(object)parentGrid.visible).OnNext(isVisible);
                return null;
            }
        }

        /// <summary>
        /// Places a hotkey row by writing a margin tuple to parentGrid each time a new top offset
        /// arrives.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HotkeyOffsetUpdater<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<double, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// The row container whose margin subject is replaced on each emission.
            /// </summary>
            public CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HotkeyOffsetUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid)
            {
                this.parentGrid = parentGrid;
            }

            /// <summary>
            /// Left indent 12 and bottom 4 are fixed. Only the top follows the accumulated offset
            /// of the rows above.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(double top)
            {
                ((global::System.Reactive.Subjects.SubjectBase<global::System.Tuple<double, double, double, double>>)(object)parentGrid.margin).OnNext(new global::System.Tuple<double, double, double, double>(12.0, top, 0.0, 4.0));
                return null;
            }
        }

        /// <summary>
        /// Pure mapper from (row visible, running offset) to the offset after that row. Chaining it
        /// gives the stacked positions: three visible rows from 0 give 28, 56 and 84, and hiding
        /// the middle one gives 28, 28 and 56.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HotkeyOffsetMapper : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<bool, double>, double>
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HotkeyOffsetMapper()
            {
            }

            /// <summary>
            /// A visible row adds its 24 height plus a 4 gap to the running offset. A hidden row
            /// adds nothing, so the rows below move up to close the gap. For example, 100 becomes
            /// 128 when the row is visible and stays 100 when it is hidden.
            /// </summary>
            public override double Invoke(global::System.Tuple<bool, double> tupledArg)
            {
                // Item1 is the visibility flag and Item2 is the offset accumulated so far.
                bool isVisible = tupledArg.Item1;
                double offset = tupledArg.Item2;
                if (isVisible)
                {
                    // 24 is the row height and 4 is the gap after it, so a visible row advances
                    // the offset by 28.
                    return 24.0 + 4.0 + offset;
                }

                return offset;
            }

            /// <summary>
            /// Stateless, so one shared instance is reused.
            /// </summary>
            internal static readonly global::App.Settings.SettingsBindings.HotkeyOffsetMapper Instance = new global::App.Settings.SettingsBindings.HotkeyOffsetMapper();
        }

        /// <summary>
        /// The OptimizedClosures form lets all three arguments (rows, offset stream, UI list) be
        /// passed in one Invoke call, while still allowing curried application one argument at a
        /// time.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SettingsLayoutBuilder<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<SideWindows.SettingsWindowRow<Key>, bool>>, global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>
        {
            /// <summary>
            /// Captures the window, the colour-picker margin and arrow subjects, the colour setter
            /// cell, the picker controller, the general grid container and offsetAdder. Each is
            /// passed unchanged to BuildRowControls on every call.
            /// </summary>
            internal SettingsLayoutBuilder(global::SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, global::System.Reactive.Subjects.BehaviorSubject<double> colorPickerTopMargin, global::System.Reactive.Subjects.BehaviorSubject<double> colorPickerArrorVerticalOffset, global::Microsoft.FSharp.Core.FSharpRef<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.Color, global::Microsoft.FSharp.Core.Unit>> colorPickerColorSetter, global::ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker, global::CrossPlatformUI.Container<Key, NativeBitmapImage> standardGeneralGridContainer, global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::Microsoft.FSharp.Core.FSharpFunc<bool, global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::System.IObservable<double>>>> offsetAdder)
            {
                this.@this = @this;
                this.colorPickerTopMargin = colorPickerTopMargin;
                this.colorPickerArrorVerticalOffset = colorPickerArrorVerticalOffset;
                // The setter is held as an FSharpRef, so BuildRowControls receives the cell itself
                // and sees whatever function it contains at the time it reads it.
                this.colorPickerColorSetter = colorPickerColorSetter;
                this.picker = picker;
                this.standardGeneralGridContainer = standardGeneralGridContainer;
                // offsetAdder is curried as offset stream, then flag, then offset stream,
                // returning an offset stream. It is only carried here and passed on.
                this.offsetAdder = offsetAdder;
            }

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::System.Reactive.Subjects.BehaviorSubject<double> colorPickerTopMargin;

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::System.Reactive.Subjects.BehaviorSubject<double> colorPickerArrorVerticalOffset;

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpRef<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.Color, global::Microsoft.FSharp.Core.Unit>> colorPickerColorSetter;

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker;

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::CrossPlatformUI.Container<Key, NativeBitmapImage> standardGeneralGridContainer;

            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::Microsoft.FSharp.Core.FSharpFunc<bool, global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::System.IObservable<double>>>> offsetAdder;

            /// <summary>
            /// This forwards to BuildRowControls with the captured picker state. It takes the row
            /// list, the offset so far and the UI built so far, and returns the new offset together
            /// with the extended UI list.
            /// </summary>
            public override global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>> Invoke(Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<SideWindows.SettingsWindowRow<Key>, bool>> rowList, global::System.IObservable<double> offsetAccum, Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>> uiList)
            {
                // The argument order matters: the seven captured values come first, then the row
                // list, the offset accumulator and the UI list. The tuple BuildRowControls returns
                // is passed back as is.
                return global::App.Settings.SettingsBindings.BuildRowControls<NativeBitmapImage, Key>(@this, colorPickerTopMargin, colorPickerArrorVerticalOffset, colorPickerColorSetter, picker, standardGeneralGridContainer, offsetAdder, rowList, offsetAccum, uiList);
            }
        }

        /// <summary>
        /// Last link of the curried chain. It holds a builder that has already been given the rows
        /// and the offset, and waits only for the UI list.
        /// </summary>
        [global::System.Serializable]
        internal sealed class LayoutStepInvoker<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>
        {
            /// <summary>
            /// The partially applied builder, left with the UI list as its only missing argument.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>> inner;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal LayoutStepInvoker(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>> inner)
            {
                this.inner = inner;
            }

            /// <summary>
            /// Only forwards to the partially applied builder.
            /// </summary>
            public override global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>> Invoke(Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>> uiList)
            {
                // Nothing is added or changed; the result of inner is returned directly.
                return inner.Invoke(uiList);
            }
        }

        /// <summary>
        /// Middle link of the chain. It takes a BehaviorSubject&lt;double&gt; and passes it where
        /// the builder expects an IObservable&lt;double&gt;, so the subject the caller keeps
        /// pushing to becomes the offset stream.
        /// </summary>
        [global::System.Serializable]
        internal sealed class HeightAwareSettingsUI<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Reactive.Subjects.BehaviorSubject<double>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>>
        {
            /// <summary>
            /// The builder after the rows have been applied, still waiting for the offset stream
            /// and the UI list.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>> builder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HeightAwareSettingsUI(global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>> builder)
            {
                this.builder = builder;
            }

            /// <summary>
            /// The first argument is applied now, and the returned closure waits for the UI list.
            /// This lets the offset subject be fixed before the rows are built.
            /// </summary>
            public override global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>> Invoke(global::System.Reactive.Subjects.BehaviorSubject<double> offset)
            {
                // Applying the offset here fixes which subject the rows will be positioned against
                // before the UI list is supplied.
                global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>> inner = builder.Invoke(offset);
                // The wrapper adds no behaviour of its own. It only exposes inner as the next
                // curried step.
                return new global::App.Settings.SettingsBindings.LayoutStepInvoker<NativeBitmapImage, Key>(inner);
            }
        }

        [global::System.Serializable]
        internal sealed partial class PartialSettingsUIBuilder<NativeBitmapImage, Key> : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<SideWindows.SettingsWindowRow<Key>, bool>>, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Reactive.Subjects.BehaviorSubject<double>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>>>
        {
            /// <summary>
            /// Curried builder taking rows, then offset stream, then UI list. Invoke applies it to
            /// the rows, and HeightAwareSettingsUI and then LayoutStepInvoker supply the remaining
            /// two arguments.
            /// </summary>
            public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<SideWindows.SettingsWindowRow<Key>, bool>>, global::Microsoft.FSharp.Core.FSharpFunc<global::System.IObservable<double>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>, global::System.Tuple<global::System.IObservable<double>, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, global::System.IObservable<double>>>>>>> buildSettingsUI;
        }
    }
}

/*
 * Builds a button's enabled-and-state pipeline and small UI bindings out of F# function objects
 * that push values into the reactive subjects of containers, text blocks and combo boxes.
 * ButtonStateInitializer pairs each (container, enabled subject, click callback) triple with a
 * button-state observable derived from the container. EnabledStateCombiner merges that observable
 * with the enabled subject through combineLatest. ButtonStateSubscriptionRunner then feeds the
 * result to ButtonStateSubscriber, which wires mouse-up clicks and subscribes the visual updater.
 * The visual updater and the mouse-up handler share one ref cell per button, so clicks only run
 * while the latest enabled flag is true.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using CrossPlatformUI;
using EpicPenCommonUtils;
using ViewModel;
using FSharp.Control.Reactive;
using Unit = Microsoft.FSharp.Core.Unit;

namespace ButtonBindings {
    internal static partial class ButtonBindingHelpers {
        internal sealed partial class ButtonStateInitializer<NativeBitmapImage, Key> : FSharpFunc<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>> {
            /// <summary>
            /// Rebuilds the input triple unchanged and pairs it with the state observable that
            /// UIUtils.UIElementToButtonsStateObv builds from the same container, so later stages
            /// get both.
            /// </summary>
            public override Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> Invoke(Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> x) {
                var button = x.Item1;
                return Tuple.Create(Tuple.Create(button, x.Item2, x.Item3), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button));
            }
            /// <summary>
            /// Holds no state, so one shared instance serves every button of these type arguments.
            /// </summary>
            internal static readonly ButtonStateInitializer<NativeBitmapImage, Key> Instance = new ButtonStateInitializer<NativeBitmapImage, Key>();
        }

        /// <summary>
        /// Turns the initializer's output into (state stream, container, click callback), the shape
        /// ButtonStateSubscriber and ButtonStateSubscriptionRunner take.
        /// </summary>
        [Serializable]
        internal sealed class EnabledStateCombiner<NativeBitmapImage, Key> : FSharpFunc<Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>>, Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>> {
            internal EnabledStateCombiner() {
            }
            public override Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> Invoke(Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<UIUtils.ButtonState>> x) {
                // f1 is the enabled subject, f the click callback, f2 the container and f5 the
                // button-state subject.
                var f1 = x.Item1.Item2;
                var f = x.Item1.Item3;
                var f2 = x.Item1.Item1;
                var f5 = x.Item2;
                // Both inputs are BehaviorSubjects, so a subscriber gets a combined pair at once
                // from their current values, and again whenever either one changes.
                var statechange = ObservableModule.combineLatest<bool, UIUtils.ButtonState>(f1, f5);
                return Tuple.Create(statechange, f2, f);
            }
            internal static readonly EnabledStateCombiner<NativeBitmapImage, Key> Instance = new EnabledStateCombiner<NativeBitmapImage, Key>();
        }

        /// <summary>
        /// Mouse-up handler that runs the click callback only when the shared flag allows it.
        /// </summary>
        [Serializable]
        internal sealed class MouseUpHandler : FSharpFunc<MouseArgs, Unit> {
            public FSharpFunc<Unit, Unit> clk;
            /// <summary>
            /// Ref cell shared with ButtonStateVisualUpdater, which writes it, while this handler
            /// only reads it.
            /// </summary>
            public FSharpRef<bool> stateLocal;
            internal MouseUpHandler(FSharpFunc<Unit, Unit> clk, FSharpRef<bool> stateLocal) {
                this.clk = clk;
                this.stateLocal = stateLocal;
            }
            public override Unit Invoke(MouseArgs args) {
                // The cell starts false in ButtonStateSubscriber, so mouse-ups before the first
                // state emission, or while disabled, do nothing.
                if (stateLocal.Value)
                    return clk.Invoke(null);
                return null;
            }
        }

        /// <summary>
        /// Applies an (enabled, button state) pair to background, text colour and cursor, and
        /// records the enabled flag for the mouse-up handler.
        /// </summary>
        [Serializable]
        internal sealed class ButtonStateVisualUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit> {
            public TextBlock textBlock;
            public Container<Key, NativeBitmapImage> but;
            public FSharpRef<bool> stateLocal;
            internal ButtonStateVisualUpdater(TextBlock textBlock, Container<Key, NativeBitmapImage> but, FSharpRef<bool> stateLocal) {
                this.textBlock = textBlock;
                this.but = but;
                this.stateLocal = stateLocal;
            }
            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> ttt) {
                var state = ttt.Item1;
                var whether = ttt.Item2;
                // Written before any visuals change, so a click during this update already sees
                // the new flag.
                stateLocal.Value = state;
                Color background;
                if (state) {
                    // Only reached when enabled: Tag 1 gives magenta, Tag 2 gray, and any other
                    // tag cyan. When disabled the background is gray whatever the tag.
                    switch (whether.Tag) {
                        case 1:
                            background = Colors.magenta;
                            break;
                        case 2:
                            background = UIUtils.UIColors.gray;
                            break;
                        default:
                            background = Colors.cyan;
                            break;
                    }
                } else {
                    background = UIUtils.UIColors.gray;
                }
                but.background.OnNext(FSharpOption<Color>.Some(background));
                // Example: (true, Tag 1) gives a magenta background, black text and a hand cursor,
                // while (false, any tag) gives gray, dark gray text and no cursor.
                textBlock.color.OnNext(state
                    ? Colors.black
                    : Colors.darkGray);
                // null is the F# None for the option, which clears the cursor instead of setting
                // one.
                but.cursor.OnNext(state
                    ? FSharpOption<Cursor>.Some(Cursor.Hand)
                    : null);
                return null;
            }
        }

        /// <summary>
        /// Connects one button: registers the gated click handler, then subscribes the visual
        /// updater to the state stream.
        /// </summary>
        [Serializable]
        internal sealed class ButtonStateSubscriber<NativeBitmapImage, Key> : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> {
            public TextBlock textBlock;
            internal ButtonStateSubscriber(TextBlock textBlock) {
                this.textBlock = textBlock;
            }
            public override IDisposable Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> x) {
                var statechange = x.Item1;
                var but = x.Item2;
                var clk = x.Item3;
                // A fresh cell for each call keeps each button's enabled flag separate, even
                // though this subscriber instance and its text block are shared.
                var stateLocal = new FSharpRef<bool>(false);
                CommonExtensions.AddToObservable<MouseArgs>(but.mouseUp, new MouseUpHandler(clk, stateLocal));
                // The IDisposable returned here is the state subscription from
                // Utils.subscribeOnThread; the mouse-up registration is not part of it.
                return Utils.subscribeOnThread<Tuple<bool, UIUtils.ButtonState>>(new ButtonStateVisualUpdater<NativeBitmapImage, Key>(textBlock, but, stateLocal), statechange);
            }
        }

        /// <summary>
        /// Accepts the subscription handle and returns unit without calling Dispose on it.
        /// </summary>
        [Serializable]
        internal sealed class ButtonDisposer : FSharpFunc<IDisposable, Unit> {
            internal ButtonDisposer() {
            }
            public override Unit Invoke(IDisposable d) {
                return null;
            }
            internal static readonly ButtonDisposer Instance = new ButtonDisposer();
        }

        [Serializable]
        internal sealed class ButtonStateSubscriptionRunner<NativeBitmapImage, Key> : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, Unit> {
            public FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> func1;
            public FSharpFunc<IDisposable, Unit> func2;
            internal ButtonStateSubscriptionRunner(FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> func1, FSharpFunc<IDisposable, Unit> func2) {
                this.func1 = func1;
                this.func2 = func2;
            }
            /// <summary>
            /// Composes func1 then func2: with ButtonStateSubscriber and ButtonDisposer this
            /// subscribes a button and drops the handle, leaving the subscription active.
            /// </summary>
            public override Unit Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> x)
                => func2.Invoke(func1.Invoke(x));
        }

        /// <summary>
        /// Pushes a height into the subject only when one is given.
        /// </summary>
        [Serializable]
        internal sealed class ButtonHeightSetter : FSharpFunc<FSharpOption<double>, Unit> {
            public BehaviorSubject<double> buttonHeight;
            internal ButtonHeightSetter(BehaviorSubject<double> buttonHeight) {
                this.buttonHeight = buttonHeight;
            }
            public override Unit Invoke(FSharpOption<double> h) {
                // A null option is F# None, so no value is pushed and the subject keeps its last
                // height.
                if (h == null)
                    return null;
                else {
                    buttonHeight.OnNext(h.Value);
                }
                return null;
            }
        }

        [Serializable]
        internal sealed class TextBlockMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit> {
            public Container<Key, NativeBitmapImage> tbContainer;
            internal TextBlockMarginUpdater(Container<Key, NativeBitmapImage> tbContainer) {
                this.tbContainer = tbContainer;
            }
            public override Unit Invoke(Tuple<double, double> size) {
                var height = size.Item2;
                // Uses only the height of the (width, height) pair and centres it in 18 units.
                // Height 14 gives floor(2) = 2 and height 25 gives floor(-3.5) = -4, so taller
                // text gets a negative offset. The first component is fixed at 36.
                tbContainer.margin.OnNext(Tuple.Create(36.0, Math.Floor((18.0 - height) / 2.0), 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Sets the checkbox label from a list of per-language strings, using whatever lookup
        /// function the caller emits.
        /// </summary>
        [Serializable]
        internal sealed class CheckBoxTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit> {
            public FSharpList<Tuple<Lang, string>> text;
            public TextBlock checkBoxTextBox;
            internal CheckBoxTextUpdater(FSharpList<Tuple<Lang, string>> text, TextBlock checkBoxTextBox) {
                this.text = text;
                this.checkBoxTextBox = checkBoxTextBox;
            }
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString) {
                // The lookup chooses the string from the (Lang, string) list, so a change of the
                // lookup function re-renders the label.
                checkBoxTextBox.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        [Serializable]
        internal sealed class GridMarginUpdater2<NativeBitmapImage, Key> : FSharpFunc<double, Unit> {
            public Container<Key, NativeBitmapImage> grid;
            internal GridMarginUpdater2(Container<Key, NativeBitmapImage> grid) {
                this.grid = grid;
            }
            public override Unit Invoke(double top) {
                // Only the second component varies. The first, third and fourth are fixed at 12, 0
                // and 7, the same ones LanguageComboMarginUpdater fixes apart from its added left
                // margin.
                grid.margin.OnNext(Tuple.Create(12.0, top, 0.0, 7.0));
                return null;
            }
        }

        [Serializable]
        internal sealed class CombinedOffsetMapper : FSharpFunc<Tuple<bool, Tuple<double, double>>, double> {
            internal CombinedOffsetMapper() {
            }
            public override double Invoke(Tuple<bool, Tuple<double, double>> arg0) {
                var arg1 = arg0.Item2.Item1;
                var arg3 = arg0.Item2.Item2;
                // When the flag is true both doubles plus a 7-unit gap are summed, otherwise only
                // the second is used. For example (true, (20, 10)) gives 37, while (false, (20,
                // 10)) gives 10.
                return arg0.Item1 ? arg1 + arg3 + 7.0 : arg3;
            }
            internal static readonly CombinedOffsetMapper Instance = new CombinedOffsetMapper();
        }

        [Serializable]
        internal sealed class ComboBoxItemsSubscriber : FSharpFunc<FSharpList<Tuple<string, string>>, Unit> {
            public ComboBox langugaeComboBox;
            internal ComboBoxItemsSubscriber(ComboBox langugaeComboBox) {
                this.langugaeComboBox = langugaeComboBox;
            }
            public override Unit Invoke(FSharpList<Tuple<string, string>> v) {
                // Replaces the combo box item list with each emitted list of string pairs.
                langugaeComboBox.items.OnNext(v);
                return null;
            }
        }

        [Serializable]
        internal sealed class SubjectPusher : FSharpFunc<FSharpOption<string>, Unit> {
            public BehaviorSubject<FSharpOption<string>> objectArg;
            internal SubjectPusher(BehaviorSubject<FSharpOption<string>> objectArg) {
                this.objectArg = objectArg;
            }
            public override Unit Invoke(FSharpOption<string> value) {
                // Forwards every option, None included, so subscribers of the subject also see a
                // cleared selection.
                objectArg.OnNext(value);
                return null;
            }
        }

        [Serializable]
        internal sealed class ValueChangedForwarder : FSharpFunc<FSharpOption<string>, Unit> {
            public FSharpFunc<FSharpOption<string>, Unit> valueChanged;
            internal ValueChangedForwarder(FSharpFunc<FSharpOption<string>, Unit> valueChanged) {
                this.valueChanged = valueChanged;
            }
            /// <summary>
            /// Passes each option on to the captured callback and returns its result.
            /// </summary>
            public override Unit Invoke(FSharpOption<string> value)
                => valueChanged.Invoke(value);
        }

        [Serializable]
        internal sealed class ComboBoxEnabledSubscriber : FSharpFunc<bool, Unit> {
            public bool proOnly;
            public ComboBox langugaeComboBox;
            internal ComboBoxEnabledSubscriber(bool proOnly, ComboBox langugaeComboBox) {
                this.proOnly = proOnly;
                this.langugaeComboBox = langugaeComboBox;
            }
            public override Unit Invoke(bool isPro) {
                // The combo box is disabled only when proOnly is true and isPro is false. In every
                // other combination it is enabled.
                langugaeComboBox.enabled.OnNext(!(proOnly && !isPro));
                return null;
            }
        }

        [Serializable]
        internal sealed class LanguageComboMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit> {
            public double leftMargin;
            public Container<Key, NativeBitmapImage> langugaeComboBoxContainer;
            internal LanguageComboMarginUpdater(double leftMargin, Container<Key, NativeBitmapImage> langugaeComboBoxContainer) {
                this.leftMargin = leftMargin;
                this.langugaeComboBoxContainer = langugaeComboBoxContainer;
            }
            public override Unit Invoke(double top) {
                // The first component is the captured leftMargin plus 12, so leftMargin 0 lines up
                // with the 12 used by GridMarginUpdater2.
                langugaeComboBoxContainer.margin.OnNext(Tuple.Create(leftMargin + 12.0, top, 0.0, 7.0));
                return null;
            }
        }

        [Serializable]
        internal sealed class AddOffset : FSharpFunc<double, double> {
            public double x;
            internal AddOffset(double x) {
                this.x = x;
            }
            /// <summary>
            /// Adds the captured offset to each value, so AddOffset(7) maps 10 to 17.
            /// </summary>
            public override double Invoke(double y) => x + y;
        }

        [Serializable]
        internal sealed class TextBlockLayoutUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit> {
            public Container<Key, NativeBitmapImage> tbContainer;
            internal TextBlockLayoutUpdater(Container<Key, NativeBitmapImage> tbContainer) {
                this.tbContainer = tbContainer;
            }
            public override Unit Invoke(Tuple<double, double> size) {
                var h = size.Item2;
                // Unlike TextBlockMarginUpdater, the offset is a fixed 2, and the container height
                // is set to the measured height, with the width ignored.
                tbContainer.margin.OnNext(Tuple.Create(36.0, 2.0, 0.0, 0.0));
                tbContainer.height.OnNext(FSharpOption<double>.Some(h));
                return null;
            }
        }

        [Serializable]
        internal sealed class TextBlockColorUpdater : FSharpFunc<bool, Unit> {
            public bool proOnly;
            public TextBlock tb;
            internal TextBlockColorUpdater(bool proOnly, TextBlock tb) {
                this.proOnly = proOnly;
                this.tb = tb;
            }
            public override Unit Invoke(bool isPro) {
                // Uses the same rule as ComboBoxEnabledSubscriber: dark gray only when proOnly is
                // true and isPro is false, black otherwise.
                tb.color.OnNext(proOnly && !isPro ? Colors.darkGray : Colors.black);
                return null;
            }
        }

        [Serializable]
        internal sealed class TextBlockTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit> {
            public FSharpList<Tuple<Lang, string>> text;
            public TextBlock textBlock;
            internal TextBlockTextUpdater(FSharpList<Tuple<Lang, string>> text, TextBlock textBlock) {
                this.text = text;
                this.textBlock = textBlock;
            }
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString) {
                // Works the same way as CheckBoxTextUpdater, but targets a general text block.
                textBlock.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        [Serializable]
        internal sealed partial class EllipseProOnlyHandler<NativeBitmapImage, Key> : FSharpFunc<bool, Unit> {
            public bool proOnly;
            public Container<Key, NativeBitmapImage> ellipse;
            internal EllipseProOnlyHandler(bool proOnly, Container<Key, NativeBitmapImage> ellipse) {
                this.proOnly = proOnly;
                this.ellipse = ellipse;
            }
        }
    }
}

/*
 * Pushes styling, layout, text and enabled values for settings buttons, check boxes, circle
 * selectors and a combo box into the BehaviorSubject properties of CrossPlatformUI elements. Each
 * class is a small F# function object whose Invoke receives one value, usually from an observable,
 * and writes the values derived from it. ButtonBinder wires a button. It creates a shared bool
 * cell, attaches a click handler that holds that cell to the container's mouseUp stream, and
 * subscribes a ButtonStateStyler that writes the cell and restyles the button on every state
 * tuple. Several updaters take a proOnly flag and an isPro value, and they switch to darkGray or
 * disabled only when proOnly is true and isPro is false. Each Invoke that returns Unit returns
 * null, which is how F# represents unit in C#.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using CrossPlatformUI;

namespace SettingsBindings
{
    static partial class ButtonBindings
    {
        internal sealed partial class ButtonStateStyler<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
        {
            /// <summary>
            /// Takes an (on, ButtonState) tuple and writes three outputs from it: the button
            /// container's background, the text block's color and the container's cursor. Before
            /// any visual is pushed, it stores the on flag in the ref cell that it shares with the
            /// click handler.
            /// </summary>
            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
            {
                bool item = tupledArg.Item1;
                UIUtils.ButtonState item2 = tupledArg.Item2;
                (stateLocal.contents) = item;
                BehaviorSubject<FSharpOption<Color>> background = buttonContainer.background;
                Color color;
                // For an on button, the background comes from the first state that matches, in the
                // order disabled, display-selected, enabled. Any other state falls back to cyan.
                // For an off button the background is always gray, whatever the state.
                if (item)
                {
                    // IsDisabled is checked first, so a state that is both disabled and
                    // display-selected would still get cyan, not magenta.
                    if (item2.IsDisabled)
                    {
                        color = Colors.cyan;
                    }
                    else
                    {
                        if (item2.IsDisplaySelected)
                        {
                            color = Colors.magenta;
                        }
                        else
                        {
                            if (item2.IsEnabled)
                            {
                                color = UIUtils.UIColors.gray;
                            }
                            else
                            {
                                // Reached only when none of the three state tests matches. It
                                // gives the same color as the disabled case.
                                color = Colors.cyan;
                            }
                        }
                    }
                }
                else
                {
                    color = UIUtils.UIColors.gray;
                }
                // The background subject carries an option, so the chosen color is wrapped in
                // Some. This method never pushes None for the background.
                FSharpOption<Color> value = FSharpOption<Color>.Some(color);
                background.OnNext(value);
                BehaviorSubject<Color> color2 = textBlock.color;
                Color value2;
                // Text is black while on and darkGray while off. The button state does not affect
                // text color.
                if (item)
                {
                    value2 = Colors.black;
                }
                else
                {
                    value2 = Colors.darkGray;
                }
                color2.OnNext(value2);
                BehaviorSubject<FSharpOption<Cursor>> cursor = buttonContainer.cursor;
                FSharpOption<Cursor> value3;
                // An on button shows the hand cursor. An off button pushes null, the F#
                // representation of None for the option.
                if (item)
                {
                    value3 = FSharpOption<Cursor>.Some(Cursor.Hand);
                }
                else
                {
                    value3 = null;
                }
                cursor.OnNext(value3);

                return null;
            }
        }

        /// <summary>
        /// Entry point for binding one button. It takes the state stream, the button's container
        /// and a click callback, and returns the disposable of the state subscription.
        /// </summary>
        [Serializable]
        internal sealed class ButtonBinder<NativeBitmapImage, Key> : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable>
        {
            /// <summary>
            /// This text block is handed to every ButtonStateStyler this binder creates, so one
            /// binder restyles the same text block for every button it is invoked with.
            /// </summary>
            public CrossPlatformUI.TextBlock textBlock;

            [DebuggerNonUserCode]
            internal ButtonBinder(CrossPlatformUI.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            /// <summary>
            /// Unpacks the tuple, creates a fresh state cell for this binding, and then attaches
            /// the click handler before subscribing the styler. Both share that same cell.
            /// </summary>
            public override IDisposable Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> tupledArg)
            {
                IObservable<Tuple<bool, UIUtils.ButtonState>> item = tupledArg.Item1;
                Container<Key, NativeBitmapImage> item2 = tupledArg.Item2;
                FSharpFunc<Unit, Unit> item3 = tupledArg.Item3;
                // The cell starts as false. Until the first state tuple arrives and the styler
                // writes it, the click handler sees the off value.
                FSharpRef<bool> stateLocal2 = Operators.Ref(false);

                // The handler receives the click callback and the shared cell. No disposable is
                // kept for this mouseUp attachment.
                CommonExtensions.AddToObservable<MouseArgs>(item2.mouseUp, new ClickWhenStateOn(item3, stateLocal2));
               
                IObservable<Tuple<bool, UIUtils.ButtonState>> item4 = item;
                // Disposing the returned value ends the styler's subscription to the state stream,
                // as far as subscribeOnThread's result controls it. It does not touch the mouseUp
                // attachment made above.
                return EpicPenCommonUtils.Utils.subscribeOnThread<Tuple<bool, UIUtils.ButtonState>>(new ButtonStateStyler<NativeBitmapImage, Key>(textBlock, item2, stateLocal2), item4);
            }
        }

        /// <summary>
        /// Consumes a disposable and returns unit without calling Dispose on it. A single shared
        /// Instance serves every use.
        /// </summary>
        [Serializable]
        internal sealed class DisposeSink : FSharpFunc<IDisposable, Unit>
        {
            [DebuggerNonUserCode]
            internal DisposeSink()
            {
            }

            /// <summary>
            /// The argument is not read. Invoking this leaves the given resource exactly as it was.
            /// </summary>
            public override Unit Invoke(IDisposable _arg1)
            {
                return null;
            }

            internal static readonly DisposeSink Instance = new DisposeSink();
        }

        /// <summary>
        /// Composes two functions in sequence: func1 maps the binding tuple to an IDisposable, and
        /// func2 consumes that IDisposable. The result is a function from the same tuple to unit.
        /// </summary>
        [Serializable]
        internal sealed class SequencedFunc<NativeBitmapImage, Key> : FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> func1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IDisposable, Unit> func2;

            [DebuggerNonUserCode]
            internal SequencedFunc(FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, IDisposable> func1, FSharpFunc<IDisposable, Unit> func2)
            {
                this.func1 = func1;
                this.func2 = func2;
            }

            public override Unit Invoke(Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> x)
            {
                // func1 runs first, and its result is passed straight to func2. For example, with
                // a ButtonBinder as func1 and DisposeSink as func2, the button is bound and the
                // caller gets unit instead of the subscription handle.
                return func2.Invoke(func1.Invoke(x));
            }
        }

        /// <summary>
        /// Forwards an optional height into a height subject, but only when a value is present.
        /// </summary>
        [Serializable]
        internal sealed class ButtonHeightSetter : FSharpFunc<FSharpOption<double>, Unit>
        {
            public BehaviorSubject<double> buttonHeight;

            [DebuggerNonUserCode]
            internal ButtonHeightSetter(BehaviorSubject<double> buttonHeight)
            {
                this.buttonHeight = buttonHeight;
            }

            public override Unit Invoke(FSharpOption<double> h)
            {
                FSharpOption<double> fSharpOption = h;
                Unit unit;
                // None is null at run time. In that case nothing is pushed, so the subject keeps
                // its previous height.
                if (fSharpOption == null)
                {
                    unit = null;
                }
                else
                {
                    FSharpOption<double> fSharpOption2 = fSharpOption;
                    double value = fSharpOption2.Value;
                    buttonHeight.OnNext(value);
                    unit = null;
                }

                return unit;
            }
        }

        /// <summary>
        /// Sets a text container's margin from a pair of doubles. Only the second component of the
        /// pair is read.
        /// </summary>
        [Serializable]
        internal sealed class ButtonMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public Container<Key, NativeBitmapImage> tbContainer;

            [DebuggerNonUserCode]
            internal ButtonMarginUpdater(Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                double item = tupledArg.Item1;
                double item2 = tupledArg.Item2;
                // The second margin component centers the given height within 18, rounded down.
                // For example, 14 gives Math.Floor((18 - 14) / 2) = 2, so the margin becomes (36,
                // 2, 0, 0). A value above 18 gives a negative component, such as 22 giving -2.
                tbContainer.margin.OnNext(new Tuple<double, double, double, double>(36.0, Math.Floor((18.0 - item2) / 2.0), 0.0, 0.0));

                return null;
            }
        }

        /// <summary>
        /// Resolves a list of (Lang, string) pairs through the supplied lookup function and pushes
        /// the resulting string to a text block.
        /// </summary>
        [Serializable]
        internal sealed class LocalizedTextSetter : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<ViewModel.Lang, string>> text;

            public CrossPlatformUI.TextBlock checkBoxTextBox;

            [DebuggerNonUserCode]
            internal LocalizedTextSetter(FSharpList<Tuple<ViewModel.Lang, string>> text, CrossPlatformUI.TextBlock checkBoxTextBox)
            {
                this.text = text;
                this.checkBoxTextBox = checkBoxTextBox;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString)
            {
                // The lookup function chooses which string from the captured list is used. This
                // class just applies it each time a new lookup function arrives.
                checkBoxTextBox.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        /// <summary>
        /// Positions a grid by its second margin component. The other components stay fixed at 12,
        /// 0 and 7.
        /// </summary>
        [Serializable]
        internal sealed class GridTopMarginSetter2<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> grid;

            [DebuggerNonUserCode]
            internal GridTopMarginSetter2(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(double top)
            {
                // For example, a top of 40 pushes (12, 40, 0, 7).
                grid.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
                return null;
            }
        }

        /// <summary>
        /// Computes a vertical offset from a flag and a pair of doubles. When the flag is set, both
        /// values plus a gap of 7 are summed. Otherwise only the second value is returned.
        /// </summary>
        [Serializable]
        internal sealed class OffsetCalculator : FSharpFunc<Tuple<bool, Tuple<double, double>>, double>
        {
            [DebuggerNonUserCode]
            internal OffsetCalculator()
            {
            }

            public override double Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
            {
                bool item = tupledArg.Item1;
                Tuple<double, double> item2 = tupledArg.Item2;
                // For example, (true, (20, 10)) returns 20 + 10 + 7 = 37, and (false, (20, 10))
                // returns 10. The first value of the pair only counts when the flag is true.
                Tuple<double, double> arg = item2;
                double item3 = arg.Item2;
                double item4 = arg.Item1;
                double result;
                if (item)
                {
                    result = item4 + item3 + 7.0;
                }
                else
                {
                    result = item3;
                }

                return result;
            }

            /// <summary>
            /// The class has no state, so a single shared instance is used instead of new
            /// allocations.
            /// </summary>
            internal static readonly OffsetCalculator Instance = new OffsetCalculator();
        }

        /// <summary>
        /// Replaces the combo box's item list with the given list of string pairs.
        /// </summary>
        [Serializable]
        internal sealed class ComboItemsSetter : FSharpFunc<FSharpList<Tuple<string, string>>, Unit>
        {
            public CrossPlatformUI.ComboBox langugaeComboBox;

            [DebuggerNonUserCode]
            internal ComboItemsSetter(CrossPlatformUI.ComboBox langugaeComboBox)
            {
                this.langugaeComboBox = langugaeComboBox;
            }

            public override Unit Invoke(FSharpList<Tuple<string, string>> v)
            {
                // The whole list is pushed as one value. An empty list is pushed as-is, which
                // replaces any existing items with none.
                langugaeComboBox.items.OnNext(v);

                return null;
            }
        }

        /// <summary>
        /// Writes each optional string directly into the captured subject, None included.
        /// </summary>
        [Serializable]
        internal sealed class OptionValuePusher : FSharpFunc<FSharpOption<string>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public BehaviorSubject<FSharpOption<string>> objectArg;

            [DebuggerNonUserCode]
            internal OptionValuePusher(BehaviorSubject<FSharpOption<string>> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(FSharpOption<string> arg00)
            {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Passes each optional string to the wrapped callback and returns its result unchanged.
        /// </summary>
        [Serializable]
        internal sealed class ValueChangedForwarder : FSharpFunc<FSharpOption<string>, Unit>
        {
            public FSharpFunc<FSharpOption<string>, Unit> valueChanged;

            [DebuggerNonUserCode]
            internal ValueChangedForwarder(FSharpFunc<FSharpOption<string>, Unit> valueChanged)
            {
                this.valueChanged = valueChanged;
            }

            public override Unit Invoke(FSharpOption<string> value)
            {
                return valueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Enables the combo box unless it is marked pro-only and isPro is false.
        /// </summary>
        [Serializable]
        internal sealed class ComboEnabledUpdater : FSharpFunc<bool, Unit>
        {
            public bool proOnly;

            public CrossPlatformUI.ComboBox langugaeComboBox;

            [DebuggerNonUserCode]
            internal ComboEnabledUpdater(bool proOnly, CrossPlatformUI.ComboBox langugaeComboBox)
            {
                this.proOnly = proOnly;
                this.langugaeComboBox = langugaeComboBox;
            }

            public override Unit Invoke(bool isPro)
            {
                BehaviorSubject<bool> enabled = langugaeComboBox.enabled;
                int num;
                // num is 1 only in the case where the control should be locked: proOnly is true
                // and isPro is false.
                if (proOnly)
                {
                    num = (isPro ? 0 : 1);
                }
                else
                {
                    num = 0;
                }

                // num2 inverts num, so enabled is the negation of the locked case. For example,
                // proOnly = true with isPro = false gives num = 1, then num2 = 0, so false is
                // pushed. Every other combination pushes true.
                int num2 = (num != 0) ? 0 : 1;
                enabled.OnNext(num2 != 0);
                return null;
            }
        }

        /// <summary>
        /// Places the combo box container using a fixed left offset plus 12 and a supplied top
        /// value.
        /// </summary>
        [Serializable]
        internal sealed class LeftMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public double leftMargin;

            public Container<Key, NativeBitmapImage> langugaeComboBoxContainer;

            [DebuggerNonUserCode]
            internal LeftMarginUpdater(double leftMargin, Container<Key, NativeBitmapImage> langugaeComboBoxContainer)
            {
                this.leftMargin = leftMargin;
                this.langugaeComboBoxContainer = langugaeComboBoxContainer;
            }

            public override Unit Invoke(double top)
            {
                // For example, a leftMargin of 20 and a top of 5 push (32, 5, 0, 7). The first
                // component moves with leftMargin, while the last two are constant.
                langugaeComboBoxContainer.margin.OnNext(new Tuple<double, double, double, double>(leftMargin + 12.0, top, 0.0, 7.0));

                return null;
            }
        }

        /// <summary>
        /// Adds the captured x to each input. For example, x = 7 maps 10 to 17.
        /// </summary>
        [Serializable]
        internal sealed class OffsetAdder : FSharpFunc<double, double>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double x;

            [DebuggerNonUserCode]
            internal OffsetAdder(double x)
            {
                this.x = x;
            }

            public override double Invoke(double y)
            {
                return x + y;
            }
        }

        /// <summary>
        /// Gives a text container a fixed margin and sets its height from the second value of the
        /// pair. The first value is not read.
        /// </summary>
        [Serializable]
        internal sealed class MarginHeightUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public Container<Key, NativeBitmapImage> tbContainer;

            [DebuggerNonUserCode]
            internal MarginHeightUpdater(Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                double item = tupledArg.Item1;
                double item2 = tupledArg.Item2;
                // Unlike ButtonMarginUpdater, the second margin component here is the constant 2,
                // not one derived from the height.
                tbContainer.margin.OnNext(new Tuple<double, double, double, double>(36.0, 2.0, 0.0, 0.0));

                // Height is always pushed as Some, so this never clears the container's height.
                tbContainer.height.OnNext(FSharpOption<double>.Some(item2));
                return null;
            }
        }

        /// <summary>
        /// Sets text color by the same locking rule as ComboEnabledUpdater: darkGray when proOnly
        /// is true and isPro is false, black otherwise.
        /// </summary>
        [Serializable]
        internal sealed class TextColorByProUpdater : FSharpFunc<bool, Unit>
        {
            public bool proOnly;

            public CrossPlatformUI.TextBlock tb;

            [DebuggerNonUserCode]
            internal TextColorByProUpdater(bool proOnly, CrossPlatformUI.TextBlock tb)
            {
                this.proOnly = proOnly;
                this.tb = tb;
            }

            public override Unit Invoke(bool isPro)
            {
                BehaviorSubject<Color> color = tb.color;
                bool flag;
                // When proOnly is false, isPro is ignored and the text stays black.
                if (proOnly)
                {
                    flag = !isPro;
                }
                else
                {
                    flag = false;
                }

                Color value;
                if (flag)
                {
                    value = Colors.darkGray;
                }
                else
                {
                    value = Colors.black;
                }

                color.OnNext(value);
                return null;
            }
        }

        /// <summary>
        /// Pushes to a text block the string that the supplied lookup function picks from the
        /// captured (Lang, string) list. It matches LocalizedTextSetter except for the field names.
        /// </summary>
        [Serializable]
        internal sealed class TextBlockTextSetter2 : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<ViewModel.Lang, string>> text;

            public CrossPlatformUI.TextBlock textBlock;

            [DebuggerNonUserCode]
            internal TextBlockTextSetter2(FSharpList<Tuple<ViewModel.Lang, string>> text, CrossPlatformUI.TextBlock textBlock)
            {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString)
            {
                textBlock.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        /// <summary>
        /// Fills the ellipse with darkGray in the locked case and black otherwise, always wrapped
        /// in Some.
        /// </summary>
        [Serializable]
        internal sealed class EllipseBackgroundUpdater<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            public bool proOnly;

            public Container<Key, NativeBitmapImage> ellipse;

            [DebuggerNonUserCode]
            internal EllipseBackgroundUpdater(bool proOnly, Container<Key, NativeBitmapImage> ellipse)
            {
                this.proOnly = proOnly;
                this.ellipse = ellipse;
            }

            public override Unit Invoke(bool isPro)
            {
                BehaviorSubject<FSharpOption<Color>> background = ellipse.background;
                int num;
                if (proOnly)
                {
                    num = (isPro ? 0 : 1);
                }
                else
                {
                    num = 0;
                }

                // num is 1 only when proOnly is true and isPro is false. The three copies that
                // follow carry the same color unchanged into the Some.
                Color value = (num != 0) ? Colors.darkGray : Colors.black;
                Color value2 = value;
                Color value3 = value2;
                FSharpOption<Color> value4 = FSharpOption<Color>.Some(value3);
                background.OnNext(value4);
                return null;
            }
        }

        /// <summary>
        /// Captures one object and tests other values against it.
        /// </summary>
        [Serializable]
        internal sealed class ObjectEqualityPredicate : FSharpFunc<object, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public object x;

            [DebuggerNonUserCode]
            internal ObjectEqualityPredicate(object x)
            {
                this.x = x;
            }

            public override bool Invoke(object y)
            {
                // This uses F# generic equality rather than reference equality, so types that
                // define their own equality compare by that definition.
                return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(x, y);
            }
        }

        /// <summary>
        /// Shows or hides the circle container to match the incoming bool, value for value.
        /// </summary>
        [Serializable]
        internal sealed class CircleVisibilityUpdater<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            public Container<Key, NativeBitmapImage> circle;

            [DebuggerNonUserCode]
            internal CircleVisibilityUpdater(Container<Key, NativeBitmapImage> circle)
            {
                this.circle = circle;
            }

            public override Unit Invoke(bool selected)
            {
                circle.visible.OnNext(selected);
                return null;
            }
        }

        /// <summary>
        /// Fills the ellipse with darkGray in the locked case. Otherwise it uses the fixed color
        /// (255, 184, 184, 184), which is also the fallback in BigCircleBackgroundUpdater.
        /// </summary>
        [Serializable]
        internal sealed class EllipseBrushUpdater<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            public bool proOnly;

            public Container<Key, NativeBitmapImage> ellipse;

            [DebuggerNonUserCode]
            internal EllipseBrushUpdater(bool proOnly, Container<Key, NativeBitmapImage> ellipse)
            {
                this.proOnly = proOnly;
                this.ellipse = ellipse;
            }

            public override Unit Invoke(bool isPro)
            {
                BehaviorSubject<FSharpOption<Color>> background = ellipse.background;
                int num;
                if (proOnly)
                {
                    num = (isPro ? 0 : 1);
                }
                else
                {
                    num = 0;
                }

                // The locked test matches EllipseBackgroundUpdater, but the unlocked color here is
                // the fixed 184-component color, not black.
                Color value = (num != 0) ? Colors.darkGray : new Color((byte)255, (byte)184, (byte)184, (byte)184);
                Color value2 = value;
                Color value3 = value2;
                FSharpOption<Color> value4 = FSharpOption<Color>.Some(value3);
                background.OnNext(value4);
                return null;
            }
        }

        /// <summary>
        /// Picks the big circle's background from the pro-only flag together with an (on,
        /// ButtonState) tuple.
        /// </summary>
        [Serializable]
        internal sealed class BigCircleBackgroundUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
        {
            public bool proOnly;

            public Container<Key, NativeBitmapImage> bigCircle;

            [DebuggerNonUserCode]
            internal BigCircleBackgroundUpdater(bool proOnly, Container<Key, NativeBitmapImage> bigCircle)
            {
                this.proOnly = proOnly;
                this.bigCircle = bigCircle;
            }

            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
            {
                bool item = tupledArg.Item1;
                UIUtils.ButtonState item2 = tupledArg.Item2;
                Color color;
                // These cases are tried in order: pro-only and off gives darkGray;
                // display-selected or enabled gives (255, 204, 204, 204); anything else gives
                // (255, 184, 184, 184). If proOnly is false, the on flag is not considered at all.
                if (proOnly && !item)
                {
                    color = Colors.darkGray;
                }
                else if (item2.IsDisplaySelected || item2.IsEnabled)
                {
                    color = new Color((byte)255, (byte)204, (byte)204, (byte)204);
                }
                else
                {
                    color = new Color((byte)255, (byte)184, (byte)184, (byte)184);
                }
                bigCircle.background.OnNext(FSharpOption<Color>.Some(color));

                return null;
            }
        }

        /// <summary>
        /// Click handler that ignores the mouse arguments and applies setVal to the value captured
        /// at construction.
        /// </summary>
        [Serializable]
        internal sealed class ValueSetterHandler : FSharpFunc<MouseArgs, Unit>
        {
            public object value;

            public FSharpFunc<object, Unit> setVal;

            [DebuggerNonUserCode]
            internal ValueSetterHandler(object value, FSharpFunc<object, Unit> setVal)
            {
                this.value = value;
                this.setVal = setVal;
            }

            /// <summary>
            /// The same captured value is passed on every click, so repeated clicks set the same
            /// value again.
            /// </summary>
            public override Unit Invoke(MouseArgs _arg17)
            {
                return setVal.Invoke(value);
            }
        }

        /// <summary>
        /// Sets the grid's height from a text height, with 18 as the lower limit.
        /// </summary>
        [Serializable]
        internal sealed class GridHeightUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
        {
            public Container<Key, NativeBitmapImage> grid;

            [DebuggerNonUserCode]
            internal GridHeightUpdater(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(FSharpOption<double> tbHeight)
            {
                // The argument must be Some, because its Value is read directly. For example, Some
                // 12 pushes 18 and Some 30 pushes 30.
                grid.height.OnNext(FSharpOption<double>.Some(Math.Max(tbHeight.Value, 18.0)));

                return null;
            }
        }
    }
}

/*
 * Closure classes for a settings side window, each one a callable object (FSharpFunc) that is
 * handed to reactive UI code and pushes values into BehaviorSubject or Subject properties of
 * CrossPlatformUI elements. Most take one value and forward it, sometimes after simple arithmetic,
 * to a margin, size, color or text subject. ColorPickerLayoutUpdater handles a mouse event: it
 * reads the scroll offset, places and clamps a colour picker popup, then routes the picker's
 * output into a color subject. ButtonStateBinder and ButtonStateCombiner are meant to be chained;
 * the second takes the first's output shape and yields a combineLatest stream. ClickWhenStateOn
 * and ButtonStateStyler each hold an FSharpRef<bool> named stateLocal.
 */
using FSharp.Control.Reactive;
using System;
using System.Linq;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static global::CrossPlatformUI;

namespace SettingsBindings
{
    internal static partial class ButtonBindings
    {
        /// <summary>
        /// Forwards each Color it receives to the wrapped BehaviorSubject. ColorPickerLayoutUpdater
        /// installs a new instance as the picker's colour setter, so the colours picked afterwards
        /// land in that subject.
        /// </summary>
        [Serializable]
        internal class ColorSubjectForwarder : FSharpFunc<Color, Unit>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public readonly BehaviorSubject<Color> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColorSubjectForwarder(BehaviorSubject<Color> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(Color arg00)
            {
                this.objectArg.OnNext(arg00);
                // F# represents its unit value as null in .NET, so returning null is the normal
                // unit result. The same holds for every Invoke below that returns Unit.
                return null;
            }
        }

        internal sealed partial class ColorPickerMarginSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            /// <summary>
            /// Only the second element of the pair is used. It becomes a top margin that centres a
            /// height within 18 units, rounded down. Height 14 gives Floor(2) = 2 and a margin of
            /// (36, 2, 0, 0). A height above 18 gives a negative top; 21 gives Floor(-1.5) = -2.
            /// </summary>
            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                double item  = tupledArg.Item1;
                double item2 = tupledArg.Item2;
                this.tbContainer.margin.OnNext(new Tuple<double,double,double,double>(36.0, Math.Floor((18.0 - item2) / 2.0), 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Chooses the text colour from a flag: true pushes black and false pushes dark gray into
        /// the text block's color subject.
        /// </summary>
        [Serializable]
        internal class ColorPickerBrushSetter : FSharpFunc<bool, Unit>
        {
            public TextBlock textBlock2;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColorPickerBrushSetter(TextBlock textBlock2)
            {
                this.textBlock2 = textBlock2;
            }

            public override Unit Invoke(bool isPro)
            {
                this.textBlock2.color.OnNext(isPro? Colors.black : Colors.darkGray);
                return null;
            }
        }

        [Serializable]
        internal class SettingsWindowFlagReader<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, bool>
        {

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override bool Invoke(MouseArgs _arg02)
            {
                return this.@this.pars.aiz.Value;
            }
        }

        /// <summary>
        /// Runs on a mouse event to open and place the colour picker next to the item that was
        /// clicked. The result is clamped so the popup stays within a fixed vertical band while its
        /// arrow still points at the item.
        /// </summary>
        [Serializable]
        internal class ColorPickerLayoutUpdater<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {

            public BehaviorSubject<double> colorPickerArrorVerticalOffset;

            /// <summary>
            /// A shared mutable cell holding the function the picker calls with a chosen colour.
            /// Assigning its Value replaces the function for every holder of this same ref.
            /// </summary>
            public FSharpRef<FSharpFunc<Color, Unit>> colorPickerColorSetter;

            public BehaviorSubject<double> colorPickerTopMargin;

            public BehaviorSubject<Color> color;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// Read at event time as the item's vertical position within the scrolled content,
            /// before the scroll offset is subtracted.
            /// </summary>
            public FSharpRef<double> offsetAcuRef;

            public global::ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker;

            public override Unit Invoke(MouseArgs _arg03)
            {
                double item;
                // The "scrollViewer" content must be the ScrollViewer union case (Tag 6). Any
                // other case throws MatchFailureException, so the lookup has to keep returning
                // that case or this handler fails on every click.
                Content<Key, NativeBitmapImage> tag = this.@this.getContent.Invoke("scrollViewer");
                if (tag.Tag == 6)
                {
                    Content<Key, NativeBitmapImage>.ScrollViewer tag2 = (Content<Key, NativeBitmapImage>.ScrollViewer)tag;
                    global::CrossPlatformUI.ScrollViewer item2 = tag2.Item3;
                    global::CrossPlatformUI.ScrollViewer scrollViewer = item2;
                    item = scrollViewer.scrollOffset.Value;
                }
                else
                {
                    throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\SettingsWindow.fs", 0x242, 0x23);
                }
                // Expected popup top, in view coordinates: the item position minus the scroll
                // offset minus 166. For example, 500 - 100 - 166 = 234.
                double num1 = offsetAcuRef.Value - item - 166.0;
                var str = $"colorPickerExpectedVerticalOffset: {num1}";
                global::EpicPenCommonUtils.Utils.trace(str);
                // num3 is the correction that clamps num1 + num3 into [37, 200]. With num1 = 234:
                // Min(0, -34) = -34 and Max(-34, -197) = -34, so the top is 200. With num1 = 20:
                // Max(0, 17) = 17, so the top is 37. With num1 = 100 the correction is 0. This
                // only holds while 37 ≤ 200.
                double num3 = Math.Max(Math.Min(0.0, 200.0 - num1), 37.0 - num1);
                this.colorPickerTopMargin.OnNext(num1 + num3);
                // The arrow moves opposite to the popup's correction, so it keeps pointing at the
                // item. The corrections above give arrow offsets of 257, 206 and 223.
                this.colorPickerArrorVerticalOffset.OnNext(223.0 - num3);
                // A new forwarder is made on every click, so from here on the picker's output goes
                // to this handler's color subject and no longer to any earlier target.
                this.colorPickerColorSetter.Value = new ColorSubjectForwarder(this.color);
                // awz is invoked before awy, and the handler's result is whatever awy returns. The
                // colour setter is swapped in before either call.
                this.picker.awz.Invoke(null);
                return this.picker.awy.Invoke(null);
            }
        }

        /// <summary>
        /// Stateless, so a single shared Instance is reused. When the flag is true it adds 29 (22 +
        /// 7) to the offset; otherwise it returns the offset unchanged. (true, 100) gives 129 and
        /// (false, 100) gives 100.
        /// </summary>
        [Serializable]
        internal class OffsetIfEnabled : FSharpFunc<Tuple<bool, double>, double>
        {

            internal static readonly OffsetIfEnabled Instance = new OffsetIfEnabled();

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OffsetIfEnabled()
            {
            }

            public override double Invoke(Tuple<bool, double> tupledArg)
            {
                bool item = tupledArg.Item1;
                double item2 = tupledArg.Item2;

                if (item)
                {
                    return item2 +
                        (22.0
                        + 7.0);
                }
                return item2;
            }
        }

        /// <summary>
        /// Adds each Content it receives to the children subject through CrossPlatformUI.addChild,
        /// which works on the subject's array of children.
        /// </summary>
        [Serializable]
        internal class ChildAdder<NativeBitmapImage, Key> : FSharpFunc<Content<Key, NativeBitmapImage>, Unit>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public BehaviorSubject<Content<Key, NativeBitmapImage>[]> children;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ChildAdder(BehaviorSubject<Content<Key, NativeBitmapImage>[]> children)
            {
                this.children = children;
            }

            public override Unit Invoke(Content<Key, NativeBitmapImage> child)
            {
                global::CrossPlatformUI.addChild<Key, NativeBitmapImage>(this.children, child);
                return null;
            }
        }

        /// <summary>
        /// Holds per-language text as (Lang, string) pairs. When given a lookup function, it pushes
        /// the string that function picks from the list into the text block's text subject, so text
        /// is refreshed each time a lookup function is supplied. TextLocalizationBinder and
        /// ButtonTextLocalizer behave the same way.
        /// </summary>
        [Serializable]
        internal class TextBlockLocalizer2 : FSharpFunc<FSharpFunc<FSharpList<Tuple<global::ViewModel.Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<global::ViewModel.Lang, string>> text;

            public TextBlock textBlock;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextBlockLocalizer2(FSharpList<Tuple<global::ViewModel.Lang, string>> text, TextBlock textBlock)
            {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<global::ViewModel.Lang, string>>, string> getString)
            {
                this.textBlock.text.OnNext(getString.Invoke(this.text));
                return null;
            }
        }


        /// <summary>
        /// Pushes a margin of (12, top, 0, 7) to the grid. Only the second margin value varies with
        /// the input.
        /// </summary>
        [Serializable]
        internal class GridTopMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> grid;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GridTopMarginSetter(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(double top)
            {
                this.grid.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
                return null;
            }
        }

        /// <summary>
        /// Forwards each bool it receives, unchanged, to the wrapped BehaviorSubject&lt;bool&gt;.
        /// </summary>
        [Serializable]
        internal class BoolSubjectForwarder : FSharpFunc<bool, Unit>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public BehaviorSubject<bool> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BoolSubjectForwarder(BehaviorSubject<bool> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(bool arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Passes the optional width through as is, so None is forwarded as None and is not
        /// replaced by a default.
        /// </summary>
        [Serializable]
        internal class MaxWidthSetter : FSharpFunc<FSharpOption<double>, Unit>
        {
            public TextBlock textBlock;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal MaxWidthSetter(TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpOption<double> w)
            {
                this.textBlock.maxWidth.OnNext(w);
                return null;
            }
        }

        /// <summary>
        /// Only the second element of the pair is used. It is wrapped in Some and pushed as the
        /// container's height, and the first element is ignored.
        /// </summary>
        [Serializable]
        internal class TextBlockHeightSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public Container<Key, NativeBitmapImage> textBlockContainer;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextBlockHeightSetter(Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                double item = tupledArg.Item1;
                double item2 = tupledArg.Item2;

                this.textBlockContainer.height.OnNext(FSharpOption<double>.Some(item2));
                return null;
            }
        }

        /// <summary>
        /// Same behaviour as TextBlockLocalizer2: it looks up this.text with the supplied function
        /// and pushes the result into textBlock.text.
        /// </summary>
        [Serializable]
        internal class TextLocalizationBinder : FSharpFunc<FSharpFunc<FSharpList<Tuple<global::ViewModel.Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<global::ViewModel.Lang, string>> text;

            public TextBlock textBlock;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextLocalizationBinder(FSharpList<Tuple<global::ViewModel.Lang, string>> text, TextBlock textBlock)
            {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<global::ViewModel.Lang, string>>, string> getString)
            {
                this.textBlock.text.OnNext(getString.Invoke(this.text));
                return null;
            }
        }

        /// <summary>
        /// Same margin shape as GridTopMarginSetter, (12, top, 0, 7), applied to a text block
        /// container.
        /// </summary>
        [Serializable]
        internal class TextBlockTopMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> textBlockContainer;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextBlockTopMarginSetter(Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(double top)
            {
                this.textBlockContainer.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
                return null;
            }
        }

        /// <summary>
        /// Unwraps an optional double, using the stored value when the option is None. With value
        /// 10, None gives 10 and Some 4 gives 4.
        /// </summary>
        [Serializable]
        internal class OptionalDefaultValue : FSharpFunc<FSharpOption<double>, double>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public double value;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OptionalDefaultValue(double value)
            {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option)
            {
                return OptionModule.DefaultValue<double>(this.value, option);
            }
        }

        /// <summary>
        /// Stateless, so a single shared Instance is reused. It returns the sum of both elements
        /// plus 7 of padding; (10, 20) gives 37.
        /// </summary>
        [Serializable]
        internal class AddWithPadding : FSharpFunc<Tuple<double, double>, double>
        {
            internal static readonly AddWithPadding Instance = new AddWithPadding();

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AddWithPadding()
            {
            }

            public override double Invoke(Tuple<double, double> tupledArg)
            {
                double item = tupledArg.Item1;
                double item2 = tupledArg.Item2;
                return item + item2 + 7.0;
            }
        }

        /// <summary>
        /// Same behaviour as the other localizers, applied to the button's caption list buttonText.
        /// </summary>
        [Serializable]
        internal class ButtonTextLocalizer : FSharpFunc<FSharpFunc<FSharpList<Tuple<global::ViewModel.Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<global::ViewModel.Lang, string>> buttonText;

            public TextBlock textBlock;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ButtonTextLocalizer(FSharpList<Tuple<global::ViewModel.Lang, string>> buttonText, TextBlock textBlock)
            {
                this.buttonText = buttonText;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<global::ViewModel.Lang, string>>, string> getString)
            {
                this.textBlock.text.OnNext(getString.Invoke(this.buttonText));
                return null;
            }
        }

        /// <summary>
        /// Sizes a button from a measured (width, height) pair. The text container is 2 wider than
        /// the text and is inset 24 from the left, and the grid is 48 wider than the text
        /// container. For (100, 16), the grid becomes 150 × 20 and the text container 102 × 24 at
        /// margin (24, 2, 0, 0).
        /// </summary>
        [Serializable]
        internal class ButtonLayoutUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public Container<Key, NativeBitmapImage> buttonGrid;

            public Container<Key, NativeBitmapImage> textBlockContainer;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ButtonLayoutUpdater(Container<Key, NativeBitmapImage> buttonGrid, Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.buttonGrid = buttonGrid;
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                double item = tupledArg.Item1;
                double item2 = tupledArg.Item2;
                double num = item + 2.0;
                this.textBlockContainer.margin.OnNext(new Tuple<double, double, double, double>(24.0, 2.0, 0.0, 0.0));
                this.buttonGrid.width.OnNext(FSharpOption<double>.Some(num + 48.0));
                this.buttonGrid.height.OnNext(FSharpOption<double>.Some(item2 + 4.0));
                this.textBlockContainer.width.OnNext(FSharpOption<double>.Some(num + 0.0));
                this.textBlockContainer.height.OnNext(FSharpOption<double>.Some(item2 + 8.0));
                return null;
            }
        }

        /// <summary>
        /// Forwards each unit event to the wrapped Subject&lt;Unit&gt;, which has no current value
        /// to replay.
        /// </summary>
        [Serializable]
        internal class UnitSubjectForwarder: FSharpFunc<Unit, Unit>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public Subject<Unit> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal UnitSubjectForwarder(Subject<Unit> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(Unit arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Stateless, so a single shared Instance is reused. It passes the (container, flag
        /// subject, click action) triple through unchanged and pairs it with the ButtonState
        /// subject that UIUtils.UIElementToButtonsStateObv builds for the container. Its output
        /// type is exactly ButtonStateCombiner's input type.
        /// </summary>
        [Serializable]
        internal class ButtonStateBinder<NativeBitmapImage, Key> : FSharpFunc<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<global::UIUtils.ButtonState>>>
        {
            internal static readonly ButtonStateBinder<NativeBitmapImage, Key> Instance = new ButtonStateBinder<NativeBitmapImage, Key>();

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ButtonStateBinder()
            {
            }

            public override Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<global::UIUtils.ButtonState>> Invoke(Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> tupledArg)
            {
                Container<Key, NativeBitmapImage> item = tupledArg.Item1;

                BehaviorSubject<bool> item2 = tupledArg.Item2;
                FSharpFunc<Unit, Unit> item3 = tupledArg.Item3;

                return new Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<global::UIUtils.ButtonState>>(new Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(item, item2, item3), global::UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(item));
            }
        }

        /// <summary>
        /// Unpacks the binder's output and combines the flag subject with the button-state subject
        /// using combineLatest. Both sources are BehaviorSubjects, which replay their current value
        /// to new subscribers, so the combined stream emits as soon as it is subscribed and again
        /// on every change to either source. The container and click action are passed along beside
        /// the stream.
        /// </summary>
        [Serializable]
        internal class ButtonStateCombiner<NativeBitmapImage, Key> : FSharpFunc<Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<global::UIUtils.ButtonState>>, Tuple<IObservable<Tuple<bool, global::UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>>
        {
            internal static readonly ButtonStateCombiner<NativeBitmapImage, Key> Instance = new ButtonStateCombiner<NativeBitmapImage, Key>();

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ButtonStateCombiner()
            {
            }

            public override Tuple<IObservable<Tuple<bool, global::UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>> Invoke(Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>, BehaviorSubject<global::UIUtils.ButtonState>> tupledArg)
            {
                Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> item = tupledArg.Item1;
                BehaviorSubject<global::UIUtils.ButtonState> item2 = tupledArg.Item2;
                Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>> tuple = item;
                BehaviorSubject<bool> item3 = tuple.Item2;
                FSharpFunc<Unit, Unit> item4 = tuple.Item3;
                Container<Key, NativeBitmapImage> item5 = tuple.Item1;
                BehaviorSubject<global::UIUtils.ButtonState> behaviorSubject = item2;
                BehaviorSubject<bool> behaviorSubject2 = item3;
                BehaviorSubject<global::UIUtils.ButtonState> behaviorSubject3 = behaviorSubject;
                return new Tuple<IObservable<Tuple<bool, global::UIUtils.ButtonState>>, Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>(ObservableModule.combineLatest<bool, global::UIUtils.ButtonState>(behaviorSubject2, behaviorSubject3), item5, item4);
            }
        }

        /// <summary>
        /// Calls onClick only when the ref cell is true at the moment of the mouse event; otherwise
        /// the click does nothing. Whatever last wrote stateLocal decides whether clicks get
        /// through.
        /// </summary>
        [Serializable]
        internal class ClickWhenStateOn : FSharpFunc<MouseArgs, Unit>
        {
            public FSharpFunc<Unit, Unit> onClick;

            public FSharpRef<bool> stateLocal;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ClickWhenStateOn(FSharpFunc<Unit, Unit> onClick, FSharpRef<bool> stateLocal)
            {
                this.onClick = onClick;
                this.stateLocal = stateLocal;
            }

            public override Unit Invoke(MouseArgs _arg13)
            {
                if (this.stateLocal.Value)
                {
                    return this.onClick.Invoke(null);
                }
                return null;
            }
        }


        [Serializable]
        internal sealed partial class ButtonStateStyler<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, global::UIUtils.ButtonState>, Unit>
        {
            /// <summary>
            /// Holds the elements and the shared bool cell this styler acts on when given a (flag,
            /// ButtonState) pair.
            /// </summary>
            public Container<Key, NativeBitmapImage> buttonContainer;

            public FSharpRef<bool> stateLocal;

            public TextBlock textBlock;

            /// <summary>
            /// The constructor takes its arguments in the order textBlock, buttonContainer,
            /// stateLocal, which differs from the order the fields are declared in.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ButtonStateStyler(TextBlock textBlock, Container<Key, NativeBitmapImage> buttonContainer, FSharpRef<bool> stateLocal)
            {
                this.textBlock = textBlock;
                this.buttonContainer = buttonContainer;
                this.stateLocal = stateLocal;
            }
        }
    }
}

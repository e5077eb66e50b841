/*
 * Holds small F# function objects that a settings side window uses as callbacks, each overriding
 * Invoke to either push a value into a BehaviorSubject of a UI element or compute a number, flag
 * or row from its input. Many forward values unchanged into subjects such as margins, text,
 * visibility or colour, so the UI reacts to the latest value. Stateless closures share one cached
 * object through their static Instance field. The rest carry their state in public fields, filled
 * either by a constructor or, for the @this fields that no constructor sets, by direct assignment
 * before Invoke runs. Every Unit-returning Invoke returns null, which is how F# represents unit.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Reactive.Subjects;

namespace ButtonBindings {
    internal static partial class ButtonBindingHelpers {
        /// <summary>
        /// Passes the optional language string to SideWindow.langValueChanged unchanged, so a None
        /// reaches that method as None and its handling rests there.
        /// </summary>
        [Serializable]
        internal sealed class LangChangeHandler<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, Unit> {
            /// <summary>
            /// Set once by the constructor; every Invoke calls langValueChanged on this window.
            /// </summary>
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> SideWindow;

            internal LangChangeHandler(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> a) {
                SideWindow = a;
            }

            public override Unit Invoke(FSharpOption<string> value) {
                this.SideWindow.langValueChanged(value);
                return null;
            }
        }

        /// <summary>
        /// Discards its bool argument and does nothing, so it can fill any bool callback slot that
        /// needs no reaction; stateless, so the shared Instance serves every caller.
        /// </summary>
        [Serializable]
        internal sealed class NoOpBoolHandler : FSharpFunc<bool, Unit> {
            internal NoOpBoolHandler() {
            }

            public override Unit Invoke(bool _arg1) {
                return null;
            }

            internal static readonly NoOpBoolHandler Instance = new NoOpBoolHandler();
        }

        /// <summary>
        /// Each Invoke calls OnNext on the captured subject with the argument as given. Because a
        /// BehaviorSubject keeps its latest value, subscribers that join later still receive the
        /// last value forwarded.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectForwarder : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectForwarder(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same behaviour as ObjectSubjectForwarder: Invoke calls OnNext on the captured subject
        /// and returns unit.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectNotifier(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same behaviour as ObjectSubjectForwarder: the argument goes straight into the captured
        /// subject through OnNext.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectRelay : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectRelay(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same behaviour as ObjectSubjectForwarder, pushing each argument into objectArg.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectPublisher : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectPublisher(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same behaviour as ObjectSubjectForwarder, pushing each argument into objectArg.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectSender : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectSender(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same behaviour as ObjectSubjectForwarder, pushing each argument into objectArg.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectEmitter : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectEmitter(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Returns true when the mode is the union case whose Tag is 2, or when the paired bool is
        /// true; it is false only when both fail. Examples: (Tag 0, false) gives false, (Tag 0,
        /// true) gives true, (Tag 2, false) gives true.
        /// </summary>
        [Serializable]
        internal sealed class RallaTraAllowPredicate : FSharpFunc<Tuple<ViewModel.RallaTraMode, bool>, bool> {
            internal RallaTraAllowPredicate() {
            }

            public override bool Invoke(Tuple<ViewModel.RallaTraMode, bool> _arg2) {
                Tuple<ViewModel.RallaTraMode, bool> a = _arg2;

                return a.Item1.Tag == 2 || a.Item2;
            }

            internal static readonly RallaTraAllowPredicate Instance = new RallaTraAllowPredicate();
        }

        /// <summary>
        /// Same behaviour as ObjectSubjectForwarder, pushing each argument into objectArg.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectDispatcher : FSharpFunc<object, Unit> {
            public BehaviorSubject<object> objectArg;

            internal ObjectSubjectDispatcher(BehaviorSubject<object> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(object arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same test as RallaTraAllowPredicate: true for Tag 2 or a true bool, false otherwise.
        /// </summary>
        [Serializable]
        internal sealed class RallaTraVisibilityPredicate : FSharpFunc<Tuple<ViewModel.RallaTraMode, bool>, bool> {
            internal RallaTraVisibilityPredicate() {
            }

            public override bool Invoke(Tuple<ViewModel.RallaTraMode, bool> _arg3) {
                Tuple<ViewModel.RallaTraMode, bool> a = _arg3;

                return a.Item1.Tag == 2 || a.Item2;
            }

            internal static readonly RallaTraVisibilityPredicate Instance = new RallaTraVisibilityPredicate();
        }

        [Serializable]
        internal sealed class SingleScreenIndexSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, Unit> {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(FSharpOption<string> index) {
                // A None index falls back to "0", so None gives 0 and Some "3" gives 3. A string
                // that is not an integer makes int.Parse throw, and then the subject receives
                // nothing.
                int num = int.Parse(OptionModule.DefaultValue<string>("0", index));
                BehaviorSubject<int> whiteboardSingleScreenIndex = @this.pars.ajy.WhiteboardSingleScreenIndex;
                int num1 = num;
                whiteboardSingleScreenIndex.OnNext(num1);
                return null;
            }
        }

        /// <summary>
        /// Bool counterpart of ObjectSubjectForwarder: each value goes into the captured subject
        /// through OnNext.
        /// </summary>
        [Serializable]
        internal sealed class BoolSubjectForwarder : FSharpFunc<bool, Unit> {
            public BehaviorSubject<bool> objectArg;

            internal BoolSubjectForwarder(BehaviorSubject<bool> objectArg) {
                this.objectArg = objectArg;
            }

            public override Unit Invoke(bool arg00) {
                objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same test as RallaTraAllowPredicate: true for Tag 2 or a true bool, false otherwise.
        /// </summary>
        [Serializable]
        internal sealed class RallaTraEnabledPredicate : FSharpFunc<Tuple<ViewModel.RallaTraMode, bool>, bool> {
            internal RallaTraEnabledPredicate() {
            }

            public override bool Invoke(Tuple<ViewModel.RallaTraMode, bool> _arg4) {
                Tuple<ViewModel.RallaTraMode, bool> a = _arg4;

                return a.Item1.Tag == 2 || a.Item2;
            }

            internal static readonly RallaTraEnabledPredicate Instance = new RallaTraEnabledPredicate();
        }

        /// <summary>
        /// Turns a five-part tuple into a Hotkey settings row. The tuple elements are passed to
        /// NewHotkey in the same order, Item1 through Item5.
        /// </summary>
        [Serializable]
        internal sealed class HotkeyRowFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>, Tuple<SideWindows.SettingsWindowRow<Key>, bool>> {
            internal HotkeyRowFactory() {
            }

            public override Tuple<SideWindows.SettingsWindowRow<Key>, bool> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>> o) {
                Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>
                    a = o;

                // The row is always paired with false; no input changes that second element.
                return new Tuple<SideWindows.SettingsWindowRow<Key>, bool>(
                    SideWindows.SettingsWindowRow<Key>.NewHotkey(a.Item1, a.Item2, a.Item3, a.Item4, a.Item5), false);
            }

            internal static readonly HotkeyRowFactory<Key> Instance = new HotkeyRowFactory<Key>();
        }

        /// <summary>
        /// Accepts a colour and ignores it, for colour callbacks that need no reaction.
        /// </summary>
        [Serializable]
        internal sealed class IgnoreColorHandler : FSharpFunc<CrossPlatformUI.Color, Unit> {
            internal IgnoreColorHandler() {
            }

            public override Unit Invoke(CrossPlatformUI.Color _arg1) {
                return null;
            }

            internal static readonly IgnoreColorHandler Instance = new IgnoreColorHandler();
        }

        /// <summary>
        /// Builds layout parameters in which only the third argument varies; topMargin 10 yields
        /// (54.0, 0.0, 10).
        /// </summary>
        [Serializable]
        internal sealed class ColorPickerLayoutFactory : FSharpFunc<double, ColorPickerControl.ColorPickerLayoutParams> {
            internal ColorPickerLayoutFactory() {
            }

            public override ColorPickerControl.ColorPickerLayoutParams Invoke(double topMargin) {
                return new ColorPickerControl.ColorPickerLayoutParams(54.0, 0.0, topMargin);
            }

            internal static readonly ColorPickerLayoutFactory Instance = new ColorPickerLayoutFactory();
        }

        /// <summary>
        /// Wraps every double in Some, including 0 and NaN, so the result is never None.
        /// </summary>
        [Serializable]
        internal sealed class OptionSomeWrapper : FSharpFunc<double, FSharpOption<double>> {
            internal OptionSomeWrapper() {
            }

            public override FSharpOption<double> Invoke(double arg0) {
                return FSharpOption<double>.Some(arg0);
            }

            internal static readonly OptionSomeWrapper Instance = new OptionSomeWrapper();
        }

        [Serializable]
        internal sealed class HeaderMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<double, double>>, Unit> {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<bool, Tuple<double, double>> tupledArg) {
                bool item = tupledArg.Item1;
                Tuple<double, double> item1 = tupledArg.Item2;
                Tuple<double, double>
                    tuple = item1; double item2 = tuple.Item1; BehaviorSubject<Tuple<double, double, double, double>>
                    margin = @this.getContainer.Invoke("headerTextBlock").margin;

                double num;
                // Only the first double of the inner pair enters the calculation. When the flag is
                // true the base is 0; otherwise it is 492 minus that double.
                if (item) {
                    num = 0.0;
                } else {
                    num = 492.0 - item2;
                }

                // The base plus 6 becomes the first margin element, and the other three are 0. For
                // example, flag false with 100 gives 392 + 6 = 398, and flag true gives 6.
                margin.OnNext(new Tuple<double, double, double, double>(num + 6.0, 0.0, 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Receives a function that picks a string from a language-to-text list, applies it to the
        /// menu_settings strings and writes the result into the header text block; each invocation
        /// overwrites the previous text.
        /// </summary>
        [Serializable]
        internal sealed class HeaderTextLocalizer<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>,
                Unit> {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr) {
                @this.getTextBlock("headerTextBlock").text
                    .OnNext(getStr.Invoke(UIStrings.Strings.menu_settings));

                return null;
            }
        }

        /// <summary>
        /// Visibility is the negation of the incoming flag: true hides the container and false
        /// shows it.
        /// </summary>
        [Serializable]
        internal sealed class ContainerVisibilityUpdater<NativeBitmapImage, Key> : FSharpFunc<bool, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> container;

            internal ContainerVisibilityUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> container) {
                this.container = container;
            }

            public override Unit Invoke(bool isPro) {
                container.visible.OnNext(!isPro);
                return null;
            }
        }

        /// <summary>
        /// Each Invoke builds a new ContainerVisibilityUpdater for the given container and hands
        /// it, together with pars.ake, to robustSubscribe, so a container passed twice gets two
        /// updaters.
        /// </summary>
        [Serializable]
        internal sealed class ProSubscriptionBinder<NativeBitmapImage, Key> :
            FSharpFunc<CrossPlatformUI.Container<Key, NativeBitmapImage>, Unit> {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(CrossPlatformUI.Container<Key, NativeBitmapImage> container) {
                MelriTraCommonUtils.Utils.robustSubscribe<bool>(new ContainerVisibilityUpdater<NativeBitmapImage, Key>(container), this.@this.pars.ake);
                return null;
            }
        }

        /// <summary>
        /// Shared by OffsetObservableBuilder when hideIfPro is set. The first element is the amount
        /// to add; the inner pair is the flag from ake and the offset.
        /// </summary>
        [Serializable]
        internal sealed class OffsetAccumulator : FSharpFunc<Tuple<double, Tuple<bool, double>>, double> {
            internal OffsetAccumulator() {
            }

            public override double Invoke(Tuple<double, Tuple<bool, double>> tupledArg) {
                double item = tupledArg.Item1;
                Tuple<bool, double>
                    tuple = tupledArg.Item2; double item1 = tuple.Item2; bool
                    item2 = tuple.Item1;

                // A true flag drops the added amount and returns the offset alone; a false flag
                // adds both. With toAdd 20 and offset 50, true gives 50 and false gives 70.
                if (item2) {
                    return item1;
                }

                return item1 + item;
            }

            internal static readonly OffsetAccumulator Instance = new OffsetAccumulator();
        }

        /// <summary>
        /// Adds the two doubles; with (20, 50) it returns 70.
        /// </summary>
        [Serializable]
        internal sealed class DoubleSumCombiner : FSharpFunc<Tuple<double, double>, double> {
            internal DoubleSumCombiner() {
            }

            public override double Invoke(Tuple<double, double> tupledArg) {
                double item = tupledArg.Item1; double
                    item1 = tupledArg.Item2;

                return item1 + item;
            }

            internal static readonly DoubleSumCombiner Instance = new DoubleSumCombiner();
        }

        /// <summary>
        /// Builds the combined offset stream from three arguments passed at once. combineLatest
        /// emits nothing until every source has produced a value, then re-emits whenever any source
        /// changes.
        /// </summary>
        [Serializable]
        internal sealed class OffsetObservableBuilder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<IObservable<double>, bool,
                IObservable<double>, IObservable<double>> {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override IObservable<double> Invoke(IObservable<double> toAdd, bool hideIfPro, IObservable<double> offset) {
                // With hideIfPro, the pair of ake and offset is combined with toAdd, and
                // OffsetAccumulator leaves out toAdd whenever ake is true.
                if (hideIfPro) {
                    IObservable<double>
                        arg00 = offset; BehaviorSubject<bool> ake = @this.pars.ake; IObservable<double>
                        obj = arg00; IObservable<Tuple<bool, double>>
                        untracked = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, double>(ake, obj); IObservable<Tuple<double, Tuple<bool, double>>>
                        untracked1 = FSharp.Control.Reactive.ObservableModule.combineLatest<double, Tuple<bool, double>>(toAdd, untracked);

                    return FSharp.Control.Reactive.ObservableModule.map<Tuple<double, Tuple<bool, double>>, double>(OffsetAccumulator.Instance, untracked1);
                }

                // Without hideIfPro, ake plays no part: the result is always toAdd plus offset.
                IObservable<double>
                    arg001 = offset; IObservable<Tuple<double, double>>
                    untracked2 = FSharp.Control.Reactive.ObservableModule.combineLatest<double, double>(toAdd, arg001);
                return FSharp.Control.Reactive.ObservableModule.map<Tuple<double, double>, double>(DoubleSumCombiner.Instance, untracked2);
            }
        }

        /// <summary>
        /// Returns the wrapped double, or the captured value when the option is None; with value
        /// 12, None gives 12 and Some 4 gives 4.
        /// </summary>
        [Serializable]
        internal sealed class DefaultDoubleOrValue : FSharpFunc<FSharpOption<double>, double> {
            public double value;

            internal DefaultDoubleOrValue(double value) {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option) {
                return OptionModule.DefaultValue<double>(value, option);
            }
        }

        /// <summary>
        /// Writes the incoming value into the second margin element, with the other three fixed at
        /// 12, 12 and 7; top 30 gives (12, 30, 12, 7).
        /// </summary>
        [Serializable]
        internal sealed class ContainerHeightSubscriber<NativeBitmapImage, Key> : FSharpFunc<double, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;

            internal ContainerHeightSubscriber(CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer) {
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(double top) {
                textBlockContainer.margin.OnNext(new Tuple<double, double, double, double>(
                    12.0, top, 12.0, 7.0));

                return null;
            }
        }

        /// <summary>
        /// Copies each incoming string into the captured text block's text subject.
        /// </summary>
        [Serializable]
        internal sealed class LabelTextSubscriber : FSharpFunc<string, Unit> {
            public CrossPlatformUI.TextBlock textBlock;

            internal LabelTextSubscriber(CrossPlatformUI.TextBlock textBlock) {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(string str) {
                textBlock.text.OnNext(str);
                return null;
            }
        }

        /// <summary>
        /// Returns its input plus 7, so h = 20 gives 27; stateless and shared through Instance.
        /// </summary>
        [Serializable]
        internal sealed class IdentityDoubleMapper : FSharpFunc<double, double> {
            internal IdentityDoubleMapper() {
            }

            public override double Invoke(double h) {
                return h + 7.0;
            }

            internal static readonly IdentityDoubleMapper Instance = new IdentityDoubleMapper();
        }

        /// <summary>
        /// Sets a margin from the second element of the pair: the first element is 36, and the
        /// second is the floor of half of 18 minus that value.
        /// </summary>
        [Serializable]
        internal sealed class ExpectedSizeSubscriber<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;

            internal ExpectedSizeSubscriber(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer) {
                this.tbContainer = tbContainer;
            }

            public override Unit Invoke(Tuple<double, double> tupledArg) {
                double item = tupledArg.Item1;
                double item1 = tupledArg.Item2;

                // For example, 14 gives floor(2) = 2, 15 gives floor(1.5) = 1, and 22 gives -2, so
                // values above 18 produce a negative entry.
                tbContainer.margin.OnNext(new Tuple<double, double, double, double>(
                    36.0, Math.Floor((18.0 - item1) / 2.0), 0.0, 0.0));

                return null;
            }
        }

        /// <summary>
        /// Colours the text block darkGray only when proOnly is true and the incoming flag is
        /// false; in every other case it is black, and with proOnly false it is always black.
        /// </summary>
        [Serializable]
        internal sealed class CheckboxVisibilitySubscriber : FSharpFunc<bool, Unit> {
            public bool proOnly;
            public CrossPlatformUI.TextBlock tb;

            internal CheckboxVisibilitySubscriber(bool proOnly, CrossPlatformUI.TextBlock tb) {
                this.proOnly = proOnly;
                this.tb = tb;
            }

            public override Unit Invoke(bool isPro) {
                tb.color.OnNext(this.proOnly && !isPro ? CrossPlatformUI.Colors.darkGray : CrossPlatformUI.Colors.black);
                return null;
            }
        }

        /// <summary>
        /// Delegates each child to CrossPlatformUI.addChild together with the captured children
        /// subject, which holds the child array.
        /// </summary>
        [Serializable]
        internal sealed class ChildAppender<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit> {
            public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children;

            internal ChildAppender(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children) {
                this.children = children;
            }

            public override Unit Invoke(CrossPlatformUI.Content<Key, NativeBitmapImage> child) {
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(children, child);
                return null;
            }
        }

        /// <summary>
        /// Stores a language-to-text list and, each time a string-picking function arrives, applies
        /// it to that list and writes the result into the text block, so a new function replaces
        /// the label's text.
        /// </summary>
        [Serializable]
        internal sealed class LanguageLabelSubscriber : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit> {
            public FSharpList<Tuple<ViewModel.Lang, string>> text;

            public CrossPlatformUI.TextBlock textBlock;

            internal LanguageLabelSubscriber(FSharpList<Tuple<ViewModel.Lang, string>> text, CrossPlatformUI.TextBlock textBlock) {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString) {
                textBlock.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        /// <summary>
        /// Like ContainerHeightSubscriber but with 0 as the third margin element: top 30 gives (12,
        /// 30, 0, 7).
        /// </summary>
        [Serializable]
        internal sealed class GridMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

            internal GridMarginUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> grid) {
                this.grid = grid;
            }

            public override Unit Invoke(double top) {
                grid.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
                return null;
            }
        }

        [Serializable]
        internal sealed partial class ObservableTransform : FSharpFunc<IObservable<double>, IObservable<double>> {
            /// <summary>
            /// No constructor here takes this function, so it is assigned directly after the object
            /// is created.
            /// </summary>
            public FSharpFunc<IObservable<double>, IObservable<double>> Transform;
        }
    }
}

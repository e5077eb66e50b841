/*
 * Closure classes implementing F# function values for the settings side window's button rows: most
 * push a value into a reactive subject on a UI element (text, font size, colors, cursor,
 * visibility, margin), and a few compute layout offsets or test list membership. Each returns
 * null, which is how F# represents unit, so callers ignore the result. Stateless closures expose a
 * shared Instance, while the others take what they need through their constructor or public
 * fields. ContainsLangPredicate works with GenericContainsFactory and ListContainsSearch: it
 * specializes the factory to Lang and runs the returned search over a list.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using UIUtils;
using CrossPlatformUI;

using ViewModel;

using ColorPickerControl;

using SideWindows;

namespace SettingsBindings {
    internal static partial class ButtonBindings {
        /// <summary>
        /// Ignores the mouse arguments and does nothing. Because it holds no state, one shared
        /// Instance is enough.
        /// </summary>
        [Serializable]
        internal class MouseUpHandler : FSharpFunc<MouseArgs, Unit> {
            internal MouseUpHandler() {
            }

            public override Unit Invoke(MouseArgs _arg1) {
                return null;
            }

            internal static readonly MouseUpHandler Instance = new MouseUpHandler();
        }

        /// <summary>
        /// Runs func1 on the mouse arguments and then passes its unit result to func2, so func2
        /// runs only after func1 returns. If func1 throws, func2 never runs.
        /// </summary>
        [Serializable]
        internal class ComposedMouseHandler : FSharpFunc<MouseArgs, Unit> {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<MouseArgs, Unit> func1;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, Unit> func2;

            internal ComposedMouseHandler(FSharpFunc<MouseArgs, Unit> func1Value, FSharpFunc<Unit, Unit> func2Value) {
                this.func1 = func1Value;
                this.func2 = func2Value;
            }

            public override Unit Invoke(MouseArgs x) {
                return this.func2.Invoke(this.func1.Invoke(x));
            }
        }

        /// <summary>
        /// Unwraps an optional double, falling back to the stored value. With value 0.0, None gives
        /// 0.0 and Some 3.5 gives 3.5.
        /// </summary>
        [Serializable]
        internal class OptionDefaultValue : FSharpFunc<FSharpOption<double>, double> {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public double value;

            internal OptionDefaultValue(double aStaticValue) {
                this.value = aStaticValue;
            }

            public override double Invoke(FSharpOption<double> option) {
                return OptionModule.DefaultValue<double>(this.value, option);
            }
        }

        /// <summary>
        /// Item2.Item1 is read as the original height and Item2.Item2 as the description height.
        /// When hiding is on, only the description height is kept; otherwise a 7.0 gap is added to
        /// both. For example, (false, (20, 30)) gives 57 and (true, (20, 30)) gives 30.
        /// </summary>
        [Serializable]
        internal class SpacingCalculator : FSharpFunc<Tuple<bool, Tuple<double, double>>, double> {
            internal SpacingCalculator() {
            }

            public override double Invoke(Tuple<bool, Tuple<double, double>> tupledArg) {
                bool isHidingExpanded = tupledArg.Item1;
                Tuple<double, double> tuple = tupledArg.Item2;
                Tuple<double, double> tuple2 = tuple;
                double origDescHeight = tuple2.Item2;
                double origHeight = tuple2.Item1;

                if (isHidingExpanded) {
                    return origDescHeight;
                }

                return origHeight + origDescHeight + 7.0;
            }

            internal static readonly SpacingCalculator Instance = new SpacingCalculator();
        }
        
        [Serializable]
        internal class HotkeyMouseObserver<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit> {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<bool> showPressKeyCombo;

            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey;

            public override Unit Invoke(MouseArgs _arg23) {
                // Mouse input does nothing while hotkeys are disabled. When they are enabled, it
                // pushes true to showPressKeyCombo.
                if (this.@this.pars.ait.HotkeysEnabled.Value) {
                    Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>> tuple = 
                        new Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>>(this.hotkey, this.showPressKeyCombo);

                    BehaviorSubject<bool> item = tuple.Item2;
                    BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> item1 = tuple.Item1;
                    ((BehaviorSubject<bool>)item).OnNext(true);

                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// getStr picks one string out of the (Lang, string) pairs. Invoking again with a different
        /// picker pushes a new value, so the text block's text follows whatever picker is supplied.
        /// </summary>
        [Serializable]
        internal class LocalizedNameBinder : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit> {
            public FSharpList<Tuple<Lang, string>> nameString;

            public TextBlock nameTextBlock;

            internal LocalizedNameBinder(FSharpList<Tuple<Lang, string>> nameStringValue, TextBlock nameTextBlockValue) {
                this.nameString = nameStringValue;
                this.nameTextBlock = nameTextBlockValue;
            }

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr) {
                ((SubjectBase<string>)this.nameTextBlock.text).OnNext(getStr.Invoke(this.nameString));

                return null;
            }
        }

        /// <summary>
        /// Being an FSharpTypeFunc, one instance can produce a typed contains-search for any
        /// element type. Each Specialize call creates a new ListContainsSearch.
        /// </summary>
        [Serializable]
        internal class GenericContainsFactory : FSharpTypeFunc {
            internal GenericContainsFactory() {
            }

            public override object Specialize<a>() {
                return new ListContainsSearch<a>(this);
            }

            internal static readonly GenericContainsFactory Instance = new GenericContainsFactory();
        }

        [Serializable]
        internal class ListContainsSearch<a> : OptimizedClosures.FSharpFunc<a, FSharpList<a>, bool> {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public GenericContainsFactory Factory;

            internal ListContainsSearch(GenericContainsFactory factory) {
                this.Factory = factory;
            }

            /// <summary>
            /// Linear membership test using F# generic equality, which is structural rather than
            /// reference-based for F# records and unions.
            /// </summary>
            public override bool Invoke(a e, FSharpList<a> xs1) {
                FSharpList<a> b;
                FSharpList<a> fSharpList;
                a aHeadOrDefault;
                GenericContainsFactory b1 = this.Factory;

                // An F# list's empty node has a null TailOrNull, so the loop stops there and
                // returns false. An empty list returns false at once. For e = B over [A; B], A
                // fails, the list advances, and B matches, giving true. Reassigning e leaves it
                // unchanged; only xs1 moves forward.
                while (true) {

                    if ((object)xs1.TailOrNull != null) {
                        b = xs1;
                        fSharpList = b.TailOrNull;
                        aHeadOrDefault = b.HeadOrDefault;
                        if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<a>(e, aHeadOrDefault)) {
                            return true;
                        }
                        else {
                            a aValue = e;
                            xs1 = fSharpList;
                            e = aValue;
                        }
                    }
                    else {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// True when the list holds the stored Lang. It specializes the shared factory to Lang and
        /// uses InvokeFast so both arguments go in one call instead of through a partial
        /// application.
        /// </summary>
        [Serializable]
        internal class ContainsLangPredicate : FSharpFunc<FSharpList<Lang>, bool> {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public Lang value;

            internal ContainsLangPredicate(Lang aStaticValue) {
                this.value = aStaticValue;
            }

            public override bool Invoke(FSharpList<Lang> source) {
                FSharpTypeFunc aInstance = GenericContainsFactory.Instance;

                FSharpTypeFunc aInstance1 = aInstance;
                Lang lang = this.value;
                FSharpList<Lang> fSharpList = source;
                Lang value = lang;
                return FSharpFunc<Lang, FSharpList<Lang>>.InvokeFast<bool>((FSharpFunc<Lang, FSharpFunc<FSharpList<Lang>, bool>>)aInstance1.Specialize<Lang>(), value, fSharpList);
            }
        }

        [Serializable]
        internal class LangFontSizeSetter : FSharpFunc<Lang, Unit> {
            public FSharpList<Lang> smallLangs;

            public TextBlock nameTextBlock;

            internal LangFontSizeSetter(FSharpList<Lang> smallLangsValue, TextBlock nameTextBlockValue) {
                this.smallLangs = smallLangsValue;
                this.nameTextBlock = nameTextBlockValue;
            }

            /// <summary>
            /// Uses font size 10 for languages listed in smallLangs and 14 for all others. A new
            /// predicate is built on every call.
            /// </summary>
            public override Unit Invoke(Lang lang) {
                ((SubjectBase<double>)this.nameTextBlock.fontSize).OnNext(new ContainsLangPredicate(lang).Invoke(this.smallLangs) ? 10 : 14);

                return null;
            }
        }

        /// <summary>
        /// The argument is nested as (isHotKey, (state, (lang, (isActiveStroke, text)))).
        /// </summary>
        [Serializable]
        internal class HotKeyStateUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<ButtonState, Tuple<Lang, Tuple<bool, string>>>>, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

            public TextBlock hotKeyTextBlock;

            internal HotKeyStateUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> gridValue, TextBlock hotKeyTextBlockValue) {
                this.grid = gridValue;
                this.hotKeyTextBlock = hotKeyTextBlockValue;
            }

            public override Unit Invoke(Tuple<bool, Tuple<ButtonState, Tuple<Lang, Tuple<bool, string>>>> tupledArg) {
                bool isHotKey = tupledArg.Item1;
                Tuple<ButtonState, Tuple<Lang, Tuple<bool, string>>> tuple = tupledArg.Item2;
                Tuple<ButtonState, Tuple<Lang, Tuple<bool, string>>> tuple1 = tuple;
                string item = tuple1.Item2.Item2.Item2;
                ButtonState state = tuple1.Item1;
                bool isActiveStroke = tuple1.Item2.Item2.Item1;
                Lang lang = tuple1.Item2.Item1;
                TextBlock hotKeyTextBlock = this.hotKeyTextBlock;

                // Hotkey rows with an active stroke get a cyan background and white text.
                // Otherwise Normal gives a very light gray background with cyan text, Pressed
                // gives dark gray with white text, and any other tag gives cyan with white text.
                // Rows that are not hotkeys get dark gray text on a very light gray background.
                if (isHotKey) {
                    if (isActiveStroke) {
                        ((SubjectBase<FSharpOption<Color>>)this.grid.background).OnNext(FSharpOption<Color>.Some(Colors.cyan));

                        ((SubjectBase<Color>)hotKeyTextBlock.color).OnNext(UIColors.white);
                    }
                    else {
                        switch (state.Tag) {
                            case ButtonState.Tags.Normal: {
                                this.grid.background.OnNext(FSharpOption<Color>.Some(UIColors.veryLightGray));
                                break;
                            }
                            case ButtonState.Tags.Pressed: {
                                this.grid.background.OnNext(FSharpOption<Color>.Some(UIColors.darkGray));
                                break;
                            }
                            default: {
                                this.grid.background.OnNext(FSharpOption<Color>.Some(Colors.cyan));
                                break;
                            }
                        }

                        ((SubjectBase<Color>)hotKeyTextBlock.color).OnNext((state.Tag == ButtonState.Tags.Normal ? Colors.cyan : UIColors.white));
                    }
                }
                else {
                    ((SubjectBase<Color>)hotKeyTextBlock.color).OnNext(Colors.darkGray);

                    ((SubjectBase<FSharpOption<Color>>)this.grid.background).OnNext(FSharpOption<Color>.Some(UIColors.veryLightGray));
                }

                // Shows a hand cursor only for hotkey rows; null is F# None, which clears the
                // cursor. The text is pushed after colors and cursor on every call, whatever the
                // state.
                this.grid.cursor.OnNext((isHotKey ? FSharpOption<Cursor>.Some(Cursor.Hand) : null));

                ((SubjectBase<string>)hotKeyTextBlock.text).OnNext(item);

                return null;
            }
        }

        /// <summary>
        /// Passes the flag straight to the parent grid's visible subject.
        /// </summary>
        [Serializable]
        internal class VisibilitySetter<NativeBitmapImage, Key> : FSharpFunc<bool, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid;

            internal VisibilitySetter(CrossPlatformUI.Container<Key, NativeBitmapImage> parentGridValue) {
                this.parentGrid = parentGridValue;
            }

            public override Unit Invoke(bool a) {
                ((SubjectBase<bool>)this.parentGrid.visible).OnNext(a);

                return null;
            }
        }

        /// <summary>
        /// Only the second margin component changes, taken from the argument; the other three stay
        /// fixed at 12, 0 and 4.
        /// </summary>
        [Serializable]
        internal class MarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit> {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid;

            internal MarginSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> parentGridValue) {
                this.parentGrid = parentGridValue;
            }

            public override Unit Invoke(double top) {
                ((SubjectBase<Tuple<double, double, double, double>>)this.parentGrid.margin).OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 4.0));

                return null;
            }
        }

        /// <summary>
        /// When hiding is on, 28 (24 + 4) is added to the height. For example, (true, 30) gives 58,
        /// and (false, 30) returns 30 unchanged.
        /// </summary>
        [Serializable]
        internal class HotkeyOffsetMap : FSharpFunc<Tuple<bool, double>, double> {
            internal HotkeyOffsetMap() {
            }

            public override double Invoke(Tuple<bool, double> tupledArg) {
                bool isHidingExpanded = tupledArg.Item1;
                double height = tupledArg.Item2;

                if (isHidingExpanded) {
                    return 24.0 + 4.0 + height;
                }

                return height;
            }

            internal static readonly HotkeyOffsetMap Instance = new HotkeyOffsetMap();
        }

        [Serializable]
        internal partial class RowListFolder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<FSharpList<SettingsWindowRow<Key>>, IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>> {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// Subjects positioning the color picker: its top margin and its arrow's vertical
            /// offset.
            /// </summary>
            public BehaviorSubject<double> colorPickerTopMargin;

            public BehaviorSubject<double> colorPickerArrorVerticalOffset;

            /// <summary>
            /// A ref cell, so the color setter function can be replaced and every holder of this
            /// cell sees the new one.
            /// </summary>
            public FSharpRef<FSharpFunc<Color, Unit>> colorPickerColorSetter;

            public ColourPickerController<Key, NativeBitmapImage> picker;

            /// <summary>
            /// Width reserved for the scrollbar when laying out rows.
            /// </summary>
            public double scrollbarWidth;

            public CrossPlatformUI.Container<Key, NativeBitmapImage> standardGeneralGridContainer;
        }
    }
}

/*
 * Closures that push computed values into the reactive properties of UI containers and text
 * blocks, such as height, margin, background, text color, font size, text, cursor and visibility.
 * Each class derives from FSharpFunc, keeps the controls it writes to in fields, and in Invoke
 * turns its input into one or more OnNext calls. The language-aware setters receive a lookup
 * function and apply it to a captured list of (Lang, string) pairs to produce display text.
 * Stateless closures are exposed as single Shared instances, while the layout closures derive
 * heights and margins from measured sizes and the container width.
 */
using System;
using System.Reactive.Subjects;
using ColorPickerControl;
using CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SideWindows;
using UIUtils;
using ViewModel;

namespace ButtonBindings
{
    internal static partial class ButtonBindingHelpers
    {
        internal sealed partial class ButtonLayoutState<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<double, double>>, Unit>
        {
            /// <summary>
            /// Captures the controls and fixed sizes that Invoke later resizes and repositions;
            /// nothing is computed until Invoke runs.
            /// </summary>
            internal ButtonLayoutState(double scrollbarWidth, Container<Key, NativeBitmapImage> standardGeneralGridContainer, double margin, Container<Key, NativeBitmapImage> bgGrid, Container<Key, NativeBitmapImage> textBlockContainer, Container<Key, NativeBitmapImage> buttonGrid, Container<Key, NativeBitmapImage> buttonTextBlockContainer)
            {
                this.scrollbarWidth = scrollbarWidth;
                this.standardGeneralGridContainer = standardGeneralGridContainer;
                this.margin = margin;
                this.bgGrid = bgGrid;
                this.textBlockContainer = textBlockContainer;
                this.buttonGrid = buttonGrid;
                this.buttonTextBlockContainer = buttonTextBlockContainer;
            }

            /// <summary>
            /// The input pairs an optional minimum height with a size pair whose second item is the
            /// measured text height. The minimum must be Some, because its Value is read directly.
            /// For example, with minHeight 40, textHeight 60 and margin 8, the rows get height 60,
            /// the background 76 and the button top 8 + 10 = 18.
            /// </summary>
            public override Unit Invoke(Tuple<FSharpOption<double>, Tuple<double, double>> tupledArg)
            {
                FSharpOption<double> minHeight = tupledArg.Item1;
                double textHeight = tupledArg.Item2.Item2;
                // The row is never shorter than the minimum: with textHeight 30 and minHeight 40,
                // height stays 40.
                double height = Math.Max(minHeight.Value, textHeight);
                textBlockContainer.height.OnNext(FSharpOption<double>.Some(height));
                buttonTextBlockContainer.height.OnNext(FSharpOption<double>.Some(height));
                // The background spans the row plus one margin above and one below.
                bgGrid.height.OnNext(FSharpOption<double>.Some(height + margin + margin));
                // Half of the extra height centres the button vertically; when the text fits the
                // minimum, the offset is 0.
                double buttonOffset = Math.Max(0d, height - minHeight.Value) / 2d;
                // The left edge is measured back from the container's current width, which must
                // already be set. For example, width 500 and scrollbarWidth 16 give 500 - 12 - 16
                // - 180 = 292.
                buttonGrid.margin.OnNext(new Tuple<double, double, double, double>(standardGeneralGridContainer.width.Value.Value - 12d - scrollbarWidth - 180d, margin + buttonOffset, 0d, 0d));
                // A null result is the F# unit value.
                return null;
            }
        }

        internal sealed class ColorToOption : FSharpFunc<Color, FSharpOption<Color>>
        {
            /// <summary>
            /// Wrapping needs no state, so one shared instance serves every caller.
            /// </summary>
            internal static readonly ColorToOption Shared = new ColorToOption();

            public override FSharpOption<Color> Invoke(Color color)
            {
                return FSharpOption<Color>.Some(color);
            }
        }

        internal sealed class ButtonStateColorizer<NativeBitmapImage, Key> : FSharpFunc<ButtonState, Unit>
        {
            public Container<Key, NativeBitmapImage> buttonInnerGrid;
            public TextBlock buttonTextBlock;

            internal ButtonStateColorizer(Container<Key, NativeBitmapImage> buttonInnerGrid, TextBlock buttonTextBlock)
            {
                this.buttonInnerGrid = buttonInnerGrid;
                this.buttonTextBlock = buttonTextBlock;
            }

            /// <summary>
            /// Hover inverts the normal scheme: a white background with cyan text, instead of a
            /// cyan background with white text.
            /// </summary>
            public override Unit Invoke(ButtonState state)
            {
                Color background = state.IsHover ? Colors.white : Colors.cyan;
                // The background property takes an optional color, so the color is wrapped in Some
                // first.
                buttonInnerGrid.background.OnNext(ColorToOption.Shared.Invoke(background));
                buttonTextBlock.color.OnNext(state.IsHover ? Colors.cyan : Colors.white);
                return null;
            }
        }

        internal sealed class DescriptionTextSetter : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<Lang, string>> descriptinText;
            public TextBlock textBlock;

            internal DescriptionTextSetter(FSharpList<Tuple<Lang, string>> descriptinText, TextBlock textBlock)
            {
                this.descriptinText = descriptinText;
                this.textBlock = textBlock;
            }

            /// <summary>
            /// getString picks one string out of the captured language/text pairs, and that string
            /// becomes the description text.
            /// </summary>
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
            {
                textBlock.text.OnNext(getString.Invoke(descriptinText));
                return null;
            }
        }

        internal sealed class ButtonTextSetter2 : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<Lang, string>> buttonText;
            public TextBlock buttonTextBlock;

            internal ButtonTextSetter2(FSharpList<Tuple<Lang, string>> buttonText, TextBlock buttonTextBlock)
            {
                this.buttonText = buttonText;
                this.buttonTextBlock = buttonTextBlock;
            }

            /// <summary>
            /// Same pattern as the description setter, but it targets the button's own text block.
            /// </summary>
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
            {
                buttonTextBlock.text.OnNext(getString.Invoke(buttonText));
                return null;
            }
        }

        internal sealed class BackgroundMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> bgGrid;

            internal BackgroundMarginSetter(Container<Key, NativeBitmapImage> bgGrid)
            {
                this.bgGrid = bgGrid;
            }

            /// <summary>
            /// Only the top margin varies; the other three sides stay 0.
            /// </summary>
            public override Unit Invoke(double top)
            {
                bgGrid.margin.OnNext(new Tuple<double, double, double, double>(0d, top, 0d, 0d));
                return null;
            }
        }

        internal sealed class BackgroundVisibilitySetter<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            public Container<Key, NativeBitmapImage> bgGrid;

            internal BackgroundVisibilitySetter(Container<Key, NativeBitmapImage> bgGrid)
            {
                this.bgGrid = bgGrid;
            }

            /// <summary>
            /// The background is shown only when the flag is false, so it is hidden for the pro
            /// case.
            /// </summary>
            public override Unit Invoke(bool isPro)
            {
                bgGrid.visible.OnNext(!isPro);
                return null;
            }
        }

        internal sealed class NoOpMouseHandler : FSharpFunc<MouseArgs, Unit>
        {
            /// <summary>
            /// Ignores every mouse event; one shared instance covers all uses.
            /// </summary>
            internal static readonly NoOpMouseHandler Shared = new NoOpMouseHandler();

            public override Unit Invoke(MouseArgs args)
            {
                return null;
            }
        }

        internal sealed class ComposedMouseHandler : FSharpFunc<MouseArgs, Unit>
        {
            public FSharpFunc<MouseArgs, Unit> func1;
            public FSharpFunc<Unit, Unit> func2;

            internal ComposedMouseHandler(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
            {
                this.func1 = func1;
                this.func2 = func2;
            }

            public override Unit Invoke(MouseArgs x)
            {
                // Runs func1 on the mouse arguments, then feeds its unit result to func2, so func2
                // always runs after func1.
                return func2.Invoke(func1.Invoke(x));
            }
        }

        internal sealed class DefaultValueSelector2 : FSharpFunc<FSharpOption<double>, double>
        {
            public double value;

            internal DefaultValueSelector2(double value)
            {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option)
            {
                // Returns the option's value when it is Some, and the captured fallback when it is
                // None. For example, a fallback of 0 with Some 5 gives 5, and with None gives 0.
                return OptionModule.DefaultValue(value, option);
            }
        }

        internal sealed class PickerOffsetCalculator : FSharpFunc<Tuple<bool, Tuple<double, double>>, double>
        {
            internal static readonly PickerOffsetCalculator Shared = new PickerOffsetCalculator();

            /// <summary>
            /// When the flag is true, the second number is returned unchanged. Otherwise both
            /// numbers are summed plus 7, so 100 and 20 give 127.
            /// </summary>
            public override double Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
            {
                bool useSecond = tupledArg.Item1;
                double first = tupledArg.Item2.Item1;
                double second = tupledArg.Item2.Item2;
                if (useSecond)
                {
                    return second;
                }
                return first + second + 7d;
            }
        }

        internal sealed class HotkeyMouseHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            public BehaviorSubject<bool> showPressKeyCombo;
            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey;

            /// <summary>
            /// Opens the "press key combo" prompt only while hotkeys are enabled in the window's
            /// settings; otherwise the click has no effect.
            /// </summary>
            public override Unit Invoke(MouseArgs args)
            {
                if (@this.pars.ajy.HotkeysEnabled.Value)
                {
                    showPressKeyCombo.OnNext(true);
                }
                return null;
            }
        }

        internal sealed class HotkeyLanguageSubscriber : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<Lang, string>> nameString;
            public TextBlock nameTextBlock;

            internal HotkeyLanguageSubscriber(FSharpList<Tuple<Lang, string>> nameString, TextBlock nameTextBlock)
            {
                this.nameString = nameString;
                this.nameTextBlock = nameTextBlock;
            }

            /// <summary>
            /// Applies the language lookup to the captured name pairs and shows the result in the
            /// name text block.
            /// </summary>
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
            {
                nameTextBlock.text.OnNext(getStr.Invoke(nameString));
                return null;
            }
        }

        internal sealed class ContainsSpecializer : FSharpTypeFunc
        {
            internal static readonly ContainsSpecializer Shared = new ContainsSpecializer();

            /// <summary>
            /// Produces a two-argument membership test for type T; the type function lets one
            /// shared object serve any element type.
            /// </summary>
            public override object Specialize<T>()
            {
                return new ContainsPredicate<T>(this);
            }
        }

        internal sealed class ContainsPredicate<T> : OptimizedClosures.FSharpFunc<T, FSharpList<T>, bool>
        {
            public ContainsSpecializer TypeFunc;

            internal ContainsPredicate(ContainsSpecializer typeFunc)
            {
                TypeFunc = typeFunc;
            }

            /// <summary>
            /// Walks the list from head to tail and stops at the first element equal to item under
            /// F# generic equality. An empty list, or one with no match, yields false.
            /// </summary>
            public override bool Invoke(T item, FSharpList<T> list)
            {
                while (!list.IsEmpty)
                {
                    if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(item, list.Head))
                    {
                        return true;
                    }
                    list = list.Tail;
                }
                return false;
            }
        }

        internal sealed class LangContainsChecker : FSharpFunc<FSharpList<Lang>, bool>
        {
            public Lang value;

            internal LangContainsChecker(Lang value)
            {
                this.value = value;
            }

            public override bool Invoke(FSharpList<Lang> source)
            {
                // Specializes the membership test for Lang and views it as a curried function.
                // InvokeFast can then take the two-argument path that ContainsPredicate provides
                // as an OptimizedClosures subclass.
                var contains = (FSharpFunc<Lang, FSharpFunc<FSharpList<Lang>, bool>>)ContainsSpecializer.Shared.Specialize<Lang>();
                return FSharpFunc<Lang, FSharpList<Lang>>.InvokeFast(contains, value, source);
            }
        }

        internal sealed class FontSizeUpdater : FSharpFunc<Lang, Unit>
        {
            public FSharpList<Lang> smallLangs;
            public TextBlock nameTextBlock;

            internal FontSizeUpdater(FSharpList<Lang> smallLangs, TextBlock nameTextBlock)
            {
                this.smallLangs = smallLangs;
                this.nameTextBlock = nameTextBlock;
            }

            public override Unit Invoke(Lang lang)
            {
                // Languages listed in smallLangs get a 10-point name font and all others 14, so a
                // language absent from the list always gets 14.
                nameTextBlock.fontSize.OnNext(new LangContainsChecker(lang).Invoke(smallLangs) ? 10d : 14d);
                return null;
            }
        }

        internal sealed class HotKeyTextUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<ButtonState, Tuple<Lang, Tuple<bool, string>>>>, Unit>
        {
            public Container<Key, NativeBitmapImage> grid;
            public TextBlock hotKeyTextBlock;

            internal HotKeyTextUpdater(Container<Key, NativeBitmapImage> grid, TextBlock hotKeyTextBlock)
            {
                this.grid = grid;
                this.hotKeyTextBlock = hotKeyTextBlock;
            }

            /// <summary>
            /// The input nests an enabled flag, a button state, and a language paired with a
            /// (picking flag, text) pair. Only the enabled flag, state, picking flag and text are
            /// read here.
            /// </summary>
            public override Unit Invoke(Tuple<bool, Tuple<ButtonState, Tuple<Lang, Tuple<bool, string>>>> tupledArg)
            {
                bool isEnabled = tupledArg.Item1;
                ButtonState state = tupledArg.Item2.Item1;
                bool isPicking = tupledArg.Item2.Item2.Item2.Item1;
                string text = tupledArg.Item2.Item2.Item2.Item2;
                if (isEnabled)
                {
                    // While a key combination is being captured, the hotkey box shows a cyan
                    // background with white text, whatever the button state is.
                    if (isPicking)
                    {
                        grid.background.OnNext(FSharpOption<Color>.Some(Colors.cyan));
                        hotKeyTextBlock.color.OnNext(UIColors.white);
                    }
                    else
                    {
                        Color background;
                        // The state is checked as Normal, then Pressed, and any other state falls
                        // through to cyan.
                        if (state.IsNormal)
                        {
                            background = UIColors.veryLightGray;
                        }
                        else if (state.IsPressed)
                        {
                            background = UIColors.darkGray;
                        }
                        else
                        {
                            background = Colors.cyan;
                        }
                        grid.background.OnNext(FSharpOption<Color>.Some(background));
                        // Cyan text appears only in the normal state, on a very light gray
                        // background; the pressed and other states use white text.
                        hotKeyTextBlock.color.OnNext(state.IsNormal ? Colors.cyan : UIColors.white);
                    }
                }
                else
                {
                    // Disabled rows ignore state and picking and always show dark gray text on
                    // very light gray.
                    hotKeyTextBlock.color.OnNext(Colors.darkGray);
                    grid.background.OnNext(FSharpOption<Color>.Some(UIColors.veryLightGray));
                }
                // Null is the F# None, so a disabled row clears the hand cursor instead of setting
                // one.
                grid.cursor.OnNext(isEnabled ? FSharpOption<Cursor>.Some(Cursor.Hand) : null);
                // The text is written in every branch, so the label updates even while disabled.
                hotKeyTextBlock.text.OnNext(text);
                return null;
            }
        }

        internal sealed class HotkeyEnabledSubscriber<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            public Container<Key, NativeBitmapImage> parentGrid;

            internal HotkeyEnabledSubscriber(Container<Key, NativeBitmapImage> parentGrid)
            {
                this.parentGrid = parentGrid;
            }

            public override Unit Invoke(bool visible)
            {
                // Forwards the flag directly to the parent grid's visibility.
                parentGrid.visible.OnNext(visible);
                return null;
            }
        }

        internal sealed class HotkeyOffsetSubscriber<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> parentGrid;

            internal HotkeyOffsetSubscriber(Container<Key, NativeBitmapImage> parentGrid)
            {
                this.parentGrid = parentGrid;
            }

            public override Unit Invoke(double top)
            {
                // The parent grid keeps a fixed 12 left and 4 bottom margin; only the top follows
                // the input.
                parentGrid.margin.OnNext(new Tuple<double, double, double, double>(12d, top, 0d, 4d));
                return null;
            }
        }

        internal sealed class HotkeyOffsetMapper : FSharpFunc<Tuple<bool, double>, double>
        {
            internal static readonly HotkeyOffsetMapper Shared = new HotkeyOffsetMapper();

            public override double Invoke(Tuple<bool, double> tupledArg)
            {
                bool hasHotkey = tupledArg.Item1;
                double offset = tupledArg.Item2;
                if (hasHotkey)
                {
                    // A row with a hotkey pushes later content down by 24 + 4 = 28. For example,
                    // offset 100 becomes 128, while a row without a hotkey keeps 100.
                    return 24d + 4d + offset;
                }
                return offset;
            }
        }

        internal sealed partial class ColorPickerLayoutBuilder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<FSharpList<Tuple<SettingsWindowRow<Key>, bool>>, IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>
        {
            /// <summary>
            /// Holds the state that color picker layout code shares: the owning window, subjects
            /// for the picker's top margin and arrow offset, and the picker controller.
            /// </summary>
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            public BehaviorSubject<double> colorPickerTopMargin;
            public BehaviorSubject<double> colorPickerArrorVerticalOffset;
            /// <summary>
            /// A mutable F# reference cell, so the color setter it holds can be replaced after this
            /// object is built, and later reads see the current one.
            /// </summary>
            public FSharpRef<FSharpFunc<Color, Unit>> colorPickerColorSetter;
            public ColourPickerController<Key, NativeBitmapImage> picker;
            public double scrollbarWidth;
            public Container<Key, NativeBitmapImage> standardGeneralGridContainer;
            /// <summary>
            /// Takes a container and, going by the name, hides it in the pro case; its body is not
            /// in this file.
            /// </summary>
            public FSharpFunc<Container<Key, NativeBitmapImage>, Unit> hideContainerIfPro;
            /// <summary>
            /// A curried function that takes an offset stream, a flag and a second offset stream,
            /// and yields a combined offset stream.
            /// </summary>
            public FSharpFunc<IObservable<double>, FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>>> offsetAdder;
        }
    }
}

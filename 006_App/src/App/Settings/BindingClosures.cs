/*
 * Holds small function objects for the settings UI, each a subclass of FSharpFunc. Most keep a
 * target (a text block, a container, a subject or the side window) in a field, and on Invoke push
 * new text, a margin, a size or a notification into that target's BehaviorSubject or Subject.
 * Classes that hold no state share one static Instance. HotkeyRowStateInitializer and
 * HotkeyRowFactory form a chain: the first adds a fresh flag subject to a hotkey row's inputs, and
 * the second turns the result into a SettingsWindowRow. The mapper classes compute layout numbers
 * such as offsets, sums and centered tops, and the setter classes apply them; methods typed as
 * Unit return null.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using LangStrings = Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>;
using StringGetter = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>;
using Margin = System.Tuple<double, double, double, double>;

namespace App.Settings
{
    internal static partial class BindingClosures
    {
        /// <summary>
        /// Takes a hotkey row's four inputs (hotkey subject, optional paused subject, label
        /// strings, language list) and returns them with a new BehaviorSubject&lt;bool&gt;
        /// appended. Its output tuple is exactly the input type of HotkeyRowFactory.
        /// </summary>
        internal sealed class HotkeyRowStateInitializer<Key> : FSharpFunc<
            Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>>,
            Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>>
        {
            internal HotkeyRowStateInitializer()
            {
            }

            public override Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>> Invoke(
                Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>> args)
            {
                // Each call creates a new subject starting at false, so rows built by separate
                // calls never share that flag. The first four items are passed through as they
                // are.
                return new Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>(
                    args.Item1, args.Item2, args.Item3, args.Item4, new BehaviorSubject<bool>(false));
            }

            /// <summary>
            /// Holds no state, so one shared instance serves every call for a given Key.
            /// </summary>
            internal static readonly HotkeyRowStateInitializer<Key> Instance = new HotkeyRowStateInitializer<Key>();
        }

        /// <summary>
        /// Forwards each Invoke to Inner unchanged. LanguageDisplayFormatter uses it to hold a
        /// format that already has its first argument applied.
        /// </summary>
        internal sealed class BoundStringFunction : FSharpFunc<string, string>
        {
            public FSharpFunc<string, string> Inner;

            internal BoundStringFunction(FSharpFunc<string, string> inner)
            {
                Inner = inner;
            }

            public override string Invoke(string value)
            {
                return Inner.Invoke(value);
            }
        }

        /// <summary>
        /// Adapts a curried two-string formatter. Invoke applies the first string and wraps the
        /// resulting one-string function in BoundStringFunction, so InvokeFast can supply both
        /// arguments through this object.
        /// </summary>
        internal sealed class LanguageDisplayFormatter : FSharpFunc<string, FSharpFunc<string, string>>
        {
            public FSharpFunc<string, FSharpFunc<string, string>> Inner;

            internal LanguageDisplayFormatter(FSharpFunc<string, FSharpFunc<string, string>> inner)
            {
                Inner = inner;
            }

            public override FSharpFunc<string, string> Invoke(string value)
            {
                return new BoundStringFunction(Inner.Invoke(value));
            }
        }

        /// <summary>
        /// Builds the label for the language setting. Its arguments nest as (otherGetString,
        /// (getString, (firstLang, secondLang))).
        /// </summary>
        internal sealed class LanguageDisplayName : FSharpFunc<Tuple<StringGetter, Tuple<StringGetter, Tuple<ViewModel.Lang, ViewModel.Lang>>>, string>
        {
            internal LanguageDisplayName()
            {
            }

            public override string Invoke(Tuple<StringGetter, Tuple<StringGetter, Tuple<ViewModel.Lang, ViewModel.Lang>>> args)
            {
                StringGetter otherGetString = args.Item1;
                StringGetter getString = args.Item2.Item1;
                ViewModel.Lang firstLang = args.Item2.Item2.Item1;
                ViewModel.Lang secondLang = args.Item2.Item2.Item2;
                // Uses F# generic equality, not reference equality. Equal languages show only
                // getString's text for settings_langugae; otherwise both lookups are combined, so
                // labels "A" and "B" give "A - (B)".
                if (secondLang.Equals(firstLang, LanguagePrimitives.GenericEqualityComparer))
                {
                    return getString.Invoke(UIStrings.Strings.settings_langugae);
                }
                FSharpFunc<string, FSharpFunc<string, string>> format =
                    ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<string, string>>>(
                        new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s - (%s)"));
                // InvokeFast applies both strings in one call: getString's result fills the first
                // %s and otherGetString's result fills the one in parentheses.
                return FSharpFunc<string, string>.InvokeFast<string>(
                    new LanguageDisplayFormatter(format),
                    getString.Invoke(UIStrings.Strings.settings_langugae),
                    otherGetString.Invoke(UIStrings.Strings.settings_langugae));
            }

            internal static readonly LanguageDisplayName Instance = new LanguageDisplayName();
        }

        /// <summary>
        /// Turns the five-tuple from HotkeyRowStateInitializer into a hotkey row. Item5, the
        /// subject added there, becomes NewHotkey's changedLang argument.
        /// </summary>
        internal sealed class HotkeyRowFactory<Key> : FSharpFunc<
            Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>,
            SideWindows.SettingsWindowRow<Key>>
        {
            internal HotkeyRowFactory()
            {
            }

            public override SideWindows.SettingsWindowRow<Key> Invoke(
                Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpOption<BehaviorSubject<bool>>, LangStrings, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>> row)
            {
                return SideWindows.SettingsWindowRow<Key>.NewHotkey(row.Item1, row.Item2, row.Item3, row.Item4, row.Item5);
            }

            internal static readonly HotkeyRowFactory<Key> Instance = new HotkeyRowFactory<Key>();
        }

        internal sealed class HeaderMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<double, double>>, Unit>
        {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<bool, Tuple<double, double>> args)
            {
                bool alignLeft = args.Item1;
                double width = args.Item2.Item1;
                BehaviorSubject<Margin> margin = @this.getContainer.Invoke("headerTextBlock").margin;
                // When not left-aligned, the text ends 18 units before 510. For example, width 100
                // gives 392, and after adding 6 the margin's first component is 398; left-aligned
                // text gets 6.
                double left = alignLeft ? 0d : 510d - 18d - width;
                margin.OnNext(new Margin(left + 6d, 0d, 0d, 0d));
                return null;
            }
        }

        /// <summary>
        /// Reads menu_settings through each getter it is given and pushes the result into the
        /// header text block, so the header follows whichever getter was emitted last.
        /// </summary>
        internal sealed class HeaderTextUpdater<NativeBitmapImage, Key> : FSharpFunc<StringGetter, Unit>
        {
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(StringGetter getStr)
            {
                @this.getTextBlock("headerTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.menu_settings));
                return null;
            }
        }

        /// <summary>
        /// Returns the option's content when it is Some and the captured value when it is None; for
        /// example, None with value 12 gives 12.
        /// </summary>
        internal sealed class OffsetFromHeight : FSharpFunc<FSharpOption<double>, double>
        {
            public double value;

            internal OffsetFromHeight(double value)
            {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option)
            {
                return OptionModule.DefaultValue(value, option);
            }
        }

        /// <summary>
        /// Puts the offset into the second component of the captured container's margin, with 12
        /// and 7 fixed in the last two. ContainerOffsetSetter and ContainerOffsetTracker do the
        /// same but use 0 in place of 12.
        /// </summary>
        internal sealed class ContainerOffsetSubscriber<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;

            internal ContainerOffsetSubscriber(CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(double top)
            {
                textBlockContainer.margin.OnNext(new Margin(0d, top, 12d, 7d));
                return null;
            }
        }

        /// <summary>
        /// Forwards each string to the captured text block's text subject.
        /// </summary>
        internal sealed class TextBlockTextSetter : FSharpFunc<string, Unit>
        {
            public CrossPlatformUI.TextBlock textBlock;

            internal TextBlockTextSetter(CrossPlatformUI.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(string str)
            {
                textBlock.text.OnNext(str);
                return null;
            }
        }

        /// <summary>
        /// Adds two offsets plus a fixed gap of 7, so (10, 20) gives 37. OffsetPairCombiner
        /// computes the same sum.
        /// </summary>
        internal sealed class OffsetSumMapper : FSharpFunc<Tuple<double, double>, double>
        {
            internal OffsetSumMapper()
            {
            }

            public override double Invoke(Tuple<double, double> args)
            {
                return args.Item1 + args.Item2 + 7d;
            }

            internal static readonly OffsetSumMapper Instance = new OffsetSumMapper();
        }

        /// <summary>
        /// Centers a text block in a band 18 units high using only the measured height. Height 13
        /// gives floor(2.5) = 2, and heights above 18 give a negative top (20 gives -1); the first
        /// component stays 36.
        /// </summary>
        internal sealed class TextBlockVerticalCentering<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;

            internal TextBlockVerticalCentering(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            public override Unit Invoke(Tuple<double, double> size)
            {
                double height = size.Item2;
                tbContainer.margin.OnNext(new Margin(36d, Math.Floor((18d - height) / 2d), 0d, 0d));
                return null;
            }
        }

        /// <summary>
        /// Passes each child to CrossPlatformUI.addChild together with the captured subject that
        /// holds the child array.
        /// </summary>
        internal sealed class ChildAdder<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit>
        {
            public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children;

            internal ChildAdder(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children)
            {
                this.children = children;
            }

            public override Unit Invoke(CrossPlatformUI.Content<Key, NativeBitmapImage> child)
            {
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(children, child);
                return null;
            }
        }

        /// <summary>
        /// Looks up the captured localized text through each getter it receives and shows the
        /// result, so the label is recomputed whenever a new getter arrives.
        /// </summary>
        internal sealed class LangLabelUpdater : FSharpFunc<StringGetter, Unit>
        {
            public LangStrings text;
            public CrossPlatformUI.TextBlock textBlock;

            internal LangLabelUpdater(LangStrings text, CrossPlatformUI.TextBlock textBlock)
            {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(StringGetter getString)
            {
                textBlock.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        /// <summary>
        /// Sets the captured grid's margin to (0, top, 0, 7) for each emitted top.
        /// </summary>
        internal sealed class ContainerOffsetSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

            internal ContainerOffsetSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(double top)
            {
                grid.margin.OnNext(new Margin(0d, top, 0d, 7d));
                return null;
            }
        }

        /// <summary>
        /// Shifts y by the captured Offset, so Offset 5 and y 30 give 35.
        /// </summary>
        internal sealed class OffsetAdder : FSharpFunc<double, double>
        {
            public double Offset;

            internal OffsetAdder(double offset)
            {
                Offset = offset;
            }

            public override double Invoke(double y)
            {
                return Offset + y;
            }
        }

        /// <summary>
        /// Pushes the optional value into the text block's maxWidth; None is passed through as
        /// None.
        /// </summary>
        internal sealed class HeightLabelSetter : FSharpFunc<FSharpOption<double>, Unit>
        {
            public CrossPlatformUI.TextBlock textBlock;

            internal HeightLabelSetter(CrossPlatformUI.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(FSharpOption<double> w)
            {
                textBlock.maxWidth.OnNext(w);
                return null;
            }
        }

        /// <summary>
        /// Copies only the measured height (Item2) into the container's height as Some and ignores
        /// the width.
        /// </summary>
        internal sealed class HeightSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;

            internal HeightSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(Tuple<double, double> size)
            {
                double height = size.Item2;
                textBlockContainer.height.OnNext(FSharpOption<double>.Some(height));
                return null;
            }
        }

        /// <summary>
        /// Behaves the same as LangLabelUpdater: it localizes the captured text through each getter
        /// it receives.
        /// </summary>
        internal sealed class LangCheckboxLabelUpdater : FSharpFunc<StringGetter, Unit>
        {
            public LangStrings text;
            public CrossPlatformUI.TextBlock textBlock;

            internal LangCheckboxLabelUpdater(LangStrings text, CrossPlatformUI.TextBlock textBlock)
            {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(StringGetter getString)
            {
                textBlock.text.OnNext(getString.Invoke(text));
                return null;
            }
        }

        internal sealed class ContainerOffsetTracker<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;

            internal ContainerOffsetTracker(CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(double top)
            {
                textBlockContainer.margin.OnNext(new Margin(0d, top, 0d, 7d));
                return null;
            }
        }

        /// <summary>
        /// Same fallback as OffsetFromHeight: the option's content if Some, otherwise the captured
        /// value.
        /// </summary>
        internal sealed class HeightOffsetMapper : FSharpFunc<FSharpOption<double>, double>
        {
            public double value;

            internal HeightOffsetMapper(double value)
            {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option)
            {
                return OptionModule.DefaultValue(value, option);
            }
        }

        internal sealed class OffsetPairCombiner : FSharpFunc<Tuple<double, double>, double>
        {
            internal OffsetPairCombiner()
            {
            }

            public override double Invoke(Tuple<double, double> args)
            {
                return args.Item1 + args.Item2 + 7d;
            }

            internal static readonly OffsetPairCombiner Instance = new OffsetPairCombiner();
        }

        /// <summary>
        /// Localizes buttonText through each getter it receives and shows it in the button's text
        /// block.
        /// </summary>
        internal sealed class ButtonLabelSetter : FSharpFunc<StringGetter, Unit>
        {
            public LangStrings buttonText;
            public CrossPlatformUI.TextBlock textBlock;

            internal ButtonLabelSetter(LangStrings buttonText, CrossPlatformUI.TextBlock textBlock)
            {
                this.buttonText = buttonText;
                this.textBlock = textBlock;
            }

            public override Unit Invoke(StringGetter getString)
            {
                textBlock.text.OnNext(getString.Invoke(buttonText));
                return null;
            }
        }

        /// <summary>
        /// Sizes a button and its label container from the label's measured (width, height), width
        /// first.
        /// </summary>
        internal sealed class ButtonLayoutUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> buttonGrid;
            public CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;

            internal ButtonLayoutUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> buttonGrid, CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.buttonGrid = buttonGrid;
                this.textBlockContainer = textBlockContainer;
            }

            public override Unit Invoke(Tuple<double, double> size)
            {
                double width = size.Item1;
                double height = size.Item2;
                // Pads the width by 2. For a (60, 16) label, the grid becomes 110 by 20 and the
                // text container 62 by 24, placed at margin (24, 2, 0, 0).
                double textWidth = width + 2d;
                textBlockContainer.margin.OnNext(new Margin(24d, 2d, 0d, 0d));
                buttonGrid.width.OnNext(FSharpOption<double>.Some(textWidth + 48d));
                buttonGrid.height.OnNext(FSharpOption<double>.Some(height + 4d));
                textBlockContainer.width.OnNext(FSharpOption<double>.Some(textWidth + 0d));
                textBlockContainer.height.OnNext(FSharpOption<double>.Some(height + 8d));
                return null;
            }
        }

        /// <summary>
        /// Turns each call into exactly one OnNext on the captured subject, so subscribers see one
        /// notification per invocation.
        /// </summary>
        internal sealed class ClickHandlerInvoker : FSharpFunc<Unit, Unit>
        {
            public Subject<Unit> subject;

            internal ClickHandlerInvoker(Subject<Unit> subject)
            {
                this.subject = subject;
            }

            public override Unit Invoke(Unit value)
            {
                subject.OnNext(value);
                return null;
            }
        }
    }
}

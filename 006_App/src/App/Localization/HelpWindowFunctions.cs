/*
 * Function objects that wire the help side window to its localized texts, layout streams and
 * button actions. Each class keeps what it needs (the window, a container lookup, a url or a
 * number) in fields and does its work in Invoke, mostly by pushing values into reactive properties
 * with OnNext. ButtonBindingSubscriber handles one (container name, text block name, url) tuple:
 * it binds the text block width, lays out its margin from combined streams, colors the button by
 * press state and opens the url on mouse up. ContentWidthUpdater turns one width into sizes for
 * every button container and the content stack panel.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace App.Localization
{
    internal static partial class HelpWindowFunctions
    {
        internal sealed partial class HelpTextsUpdater<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            /// <summary>
            /// Help window whose text blocks, content and width state every Invoke below reads or
            /// writes.
            /// </summary>
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// getStr maps a list of (language, text) pairs to one string, so each UI string entry
            /// resolves to the active language's text before it is pushed to its text block.
            /// </summary>
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                @this.getTextBlock("headerTextBlock").text.OnNext(
                    getStr.Invoke(UIStrings.Strings.menu_help));
                @this.getTextBlock("tutorialTextBlock").text.OnNext(
                    getStr.Invoke(UIStrings.Strings.help_tutorial));
                @this.getTextBlock("faqTextBlock").text.OnNext(
                    getStr.Invoke(UIStrings.Strings.help_faq));
                @this.getTextBlock("contactTextBlock").text.OnNext(
                    getStr.Invoke(UIStrings.Strings.help_contactsupport));
                @this.getTextBlock("licenceTextBlock").text.OnNext(
                    getStr.Invoke(UIStrings.Strings.help_licenceterms));
                // Null is the Unit value the function type expects.
                return null;
            }
        }

        internal sealed partial class ContentMarginSetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
        {
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// showOnRight is not read, so the margin is the same whichever side the window shows
            /// on.
            /// </summary>
            public override Unit Invoke(bool showOnRight)
            {
                CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(@this.helpWindow).margin.OnNext(
                    new Tuple<double, double, double, double>(12, 0, 12, 0));
                return null;
            }
        }

        internal sealed partial class TextBlockSelector<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string, string>, CrossPlatformUI.TextBlock>
        {
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// The tuple's second item is the text block name, so Item1 and Item3 (container name
            /// and url) are ignored here.
            /// </summary>
            public override CrossPlatformUI.TextBlock Invoke(Tuple<string, string, string> tupledArg)
            {
                var content = @this.getContent.Invoke(tupledArg.Item2);
                // Only content of the TextBlock case yields a result; content of any other case
                // falls through to the MatchFailureException.
                if (content is CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock textBlockContent)
                    return textBlockContent.Item2;
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\HelpWindow.fs", 77, 46);
            }
        }

        internal sealed class ItemOneSelector : FSharpFunc<Tuple<double, double>, double>
        {
            internal ItemOneSelector()
            {
            }

            /// <summary>
            /// Returns the first component of the pair, which is the width when applied to a text
            /// block's expectedSize.
            /// </summary>
            public override double Invoke(Tuple<double, double> tupledArg)
            {
                return tupledArg.Item1;
            }

            internal static readonly ItemOneSelector Instance = new ItemOneSelector();
        }

        internal sealed class ExpectedWidthObservable : FSharpFunc<CrossPlatformUI.TextBlock, IObservable<double>>
        {
            internal ExpectedWidthObservable()
            {
            }

            public override IObservable<double> Invoke(CrossPlatformUI.TextBlock textBlock)
            {
                // Projects the text block's expected size stream to a stream of its widths.
                return FSharp.Control.Reactive.ObservableModule.map<Tuple<double, double>, double>(
                    ItemOneSelector.Instance, textBlock.expectedSize);
            }

            internal static readonly ExpectedWidthObservable Instance = new ExpectedWidthObservable();
        }

        internal sealed partial class ValueMatchPredicate : FSharpFunc<IList<double>, bool>
        {
            /// <summary>
            /// Number stored by the constructor for this predicate's Invoke.
            /// </summary>
            public double value;

            internal ValueMatchPredicate(double value)
            {
                this.value = value;
            }
        }

        internal sealed class BoolNegator : FSharpFunc<bool, bool>
        {
            internal BoolNegator()
            {
            }

            public override bool Invoke(bool value)
            {
                return !value;
            }

            internal static readonly BoolNegator Instance = new BoolNegator();
        }

        /// <summary>
        /// Chains two functions: func1 produces a bool from the list and func2 transforms it, for
        /// example BoolNegator turns func1 into its negation.
        /// </summary>
        internal sealed class ComposedPredicate : FSharpFunc<IList<double>, bool>
        {
            public FSharpFunc<IList<double>, bool> func1;
            public FSharpFunc<bool, bool> func2;

            internal ComposedPredicate(FSharpFunc<IList<double>, bool> func1, FSharpFunc<bool, bool> func2)
            {
                this.func1 = func1;
                this.func2 = func2;
            }

            public override bool Invoke(IList<double> x)
            {
                return func2.Invoke(func1.Invoke(x));
            }
        }

        internal sealed partial class ListFirstValueSelector : FSharpFunc<IList<double>, double>
        {
            internal ListFirstValueSelector()
            {
            }

            internal static readonly ListFirstValueSelector Instance = new ListFirstValueSelector();
        }

        /// <summary>
        /// Places the header text by pushing a margin whose first component is derived from the
        /// side flag, the widest width and the header's own width.
        /// </summary>
        internal sealed class HeaderMarginLayout<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, Tuple<double, double>>>, Unit>
        {
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

            internal HeaderMarginLayout(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
            {
                this.getContainer = getContainer;
            }

            public override Unit Invoke(Tuple<bool, Tuple<double, Tuple<double, double>>> tupledArg)
            {
                bool showOnRight = tupledArg.Item1;
                // The input nests as (showOnRight, (maxWidth, (width, height))); the height is
                // unused.
                double maxWidth = tupledArg.Item2.Item1;
                double textWidth = tupledArg.Item2.Item2.Item1;
                // For the left side the header is shifted right by the gap to the widest text plus
                // 6, for example maxWidth 200 and width 150 give offset 56 and a first margin of
                // 62; on the right side the first margin is just 6.
                double offset = showOnRight ? 0d : maxWidth + 6d - textWidth;
                getContainer.Invoke("headerTextBlock").margin.OnNext(
                    new Tuple<double, double, double, double>(offset + 6d, 0d, 0d, 0d));
                return null;
            }
        }

        /// <summary>
        /// Same layout rule as HeaderMarginLayout but for one button's text block container, with
        /// no extra 6 in the offset and a base of 12.
        /// </summary>
        internal sealed class TextBlockMarginLayout<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, Tuple<double, double>>>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;

            internal TextBlockMarginLayout(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            public override Unit Invoke(Tuple<bool, Tuple<double, Tuple<double, double>>> tupledArg)
            {
                bool showOnRight = tupledArg.Item1;
                double maxWidth = tupledArg.Item2.Item1;
                double textWidth = tupledArg.Item2.Item2.Item1;
                // Example: maxWidth 200 and width 150 on the left side give offset 50 and a first
                // margin of 62; on the right side the first margin is 12.
                double offset = showOnRight ? 0d : maxWidth - textWidth;
                tbContainer.margin.OnNext(
                    new Tuple<double, double, double, double>(offset + 12d, 0d, 0d, 0d));
                return null;
            }
        }

        internal sealed class ButtonBackgroundUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
            public string name;

            internal ButtonBackgroundUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, string name)
            {
                this.getContainer = getContainer;
                this.name = name;
            }

            /// <summary>
            /// Looks the container up by name on each state change rather than caching it.
            /// </summary>
            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var background = getContainer.Invoke(name).background;
                // Pressed buttons turn gray; every other state, including released, shows cyan.
                CrossPlatformUI.Color color = state.IsPressed ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan;
                background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(color));
                return null;
            }
        }

        internal sealed partial class MouseUpHandler<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
        {
            public SideWindows.CreateHelpSideWindowParam pars;
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;
            public string url;

            /// <summary>
            /// Hides the help window's content before handing the url to onShowHelpUrl, whose
            /// result becomes this handler's result.
            /// </summary>
            public override Unit Invoke(CrossPlatformUI.MouseArgs args)
            {
                CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(@this.helpWindow).visible.OnNext(false);
                return pars.onShowHelpUrl.Invoke(url);
            }
        }

        internal sealed partial class ButtonBindingSubscriber<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string, string>, Unit>
        {
            public SideWindows.CreateHelpSideWindowParam pars;
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
            public IObservable<double> maxWidth;

            public override Unit Invoke(Tuple<string, string, string> tupledArg)
            {
                string name = tupledArg.Item1;
                string textBlockName = tupledArg.Item2;
                string url = tupledArg.Item3;

                CrossPlatformUI.TextBlock textBlock = @this.getTextBlock(textBlockName);
                CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer = getContainer.Invoke(textBlockName);
                // Ties the container width to the text block before the margin subscription below
                // starts pushing values.
                CrossPlatformUI.EpicPenUIImplementationUtils.bindTextBlockContainerWidth<Key, NativeBitmapImage>(textBlock, tbContainer);

                // combineLatest emits only after both maxWidth and the text block's expected size
                // have produced a value, and again on every later change of either.
                var sizes = FSharp.Control.Reactive.ObservableModule.combineLatest<double, Tuple<double, double>>(
                    maxWidth, textBlock.expectedSize);
                // Adds the side flag on top, producing the (showOnRight, (maxWidth, size)) shape
                // that TextBlockMarginLayout unpacks.
                var layout = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, Tuple<double, Tuple<double, double>>>(
                    pars.isHelpShownOnRight, sizes);
                EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, Tuple<double, Tuple<double, double>>>>(
                    new TextBlockMarginLayout<Key, NativeBitmapImage>(tbContainer), layout);

                var container = getContainer.Invoke(name);
                // Button state is derived from the outer container named by the first tuple item,
                // not from the text block container.
                var buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container);
                Microsoft.FSharp.Control.ObservableModule.Add<UIUtils.ButtonState>(
                    new ButtonBackgroundUpdater<Key, NativeBitmapImage>(getContainer, name), buttonState);

                // Clicking anywhere in the button container triggers the url handler on mouse up.
                EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(
                    new MouseUpHandler<Key, NativeBitmapImage>(pars, @this, url),
                    getContainer.Invoke(name).mouseUp);
                return null;
            }
        }

        /// <summary>
        /// Maps a button tuple to its outer container via the first item, the container name.
        /// </summary>
        internal sealed class ButtonContainerSelector<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string, string>, CrossPlatformUI.Container<Key, NativeBitmapImage>>
        {
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

            internal ButtonContainerSelector(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
            {
                this.getContainer = getContainer;
            }

            public override CrossPlatformUI.Container<Key, NativeBitmapImage> Invoke(Tuple<string, string, string> tupledArg)
            {
                return getContainer.Invoke(tupledArg.Item1);
            }
        }

        internal sealed partial class ContainerWidthSetter<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Container<Key, NativeBitmapImage>, Unit>
        {
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;
            public double width;

            public override Unit Invoke(CrossPlatformUI.Container<Key, NativeBitmapImage> container)
            {
                // Every button container gets the same width, the text width plus 24, and it is
                // also stored in currentWidth so the window keeps the last width applied.
                @this.currentWidth.Value = width + 24d;
                container.width.OnNext(FSharpOption<double>.Some(@this.currentWidth.Value));
                return null;
            }
        }

        internal sealed partial class ContentWidthUpdater<Key, NativeBitmapImage> : FSharpFunc<double, Unit>
        {
            public SideWindows.HelpSideWindow<Key, NativeBitmapImage> @this;
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
            public FSharpList<Tuple<string, string, string>> buttonData;

            /// <summary>
            /// w is the text width to fit; with w 100, each button container becomes 124 wide and
            /// the content stack panel 126.
            /// </summary>
            public override Unit Invoke(double w)
            {
                // Resolves every button's outer container from buttonData before any width is set.
                FSharpList<CrossPlatformUI.Container<Key, NativeBitmapImage>> tbContainers =
                    ListModule.Map<Tuple<string, string, string>, CrossPlatformUI.Container<Key, NativeBitmapImage>>(
                        new ButtonContainerSelector<Key, NativeBitmapImage>(getContainer), buttonData);
                FSharpFunc<CrossPlatformUI.Container<Key, NativeBitmapImage>, Unit> setWidth =
                    new ContainerWidthSetter<Key, NativeBitmapImage>(@this, w);
                // Pushes the same width to each container and rewrites currentWidth with the
                // identical value each time.
                foreach (var tbContainer in tbContainers)
                    setWidth.Invoke(tbContainer);
                // The stack panel is set 2 wider than the button containers.
                getContainer.Invoke("contentStackPanel").width.OnNext(FSharpOption<double>.Some(w + 26d));
                return null;
            }
        }
    }
}

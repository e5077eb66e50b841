/*
 * Closures for the help side window, each an FSharpFunc whose Invoke does one job on captured
 * state. They push localized strings into named text blocks, set margins on the window and its
 * header and text blocks, pick the widest label width, recolor a button while pressed, hide the
 * window and open a URL on click, and size the buttons and content stack panel. The width helpers
 * chain together: ExpectedWidthSelector turns each text block into a stream of widths,
 * ListNotEmptyTest and DoubleListSelector reduce a list of those widths to one, and
 * ContentWidthUpdater applies the result. ContentWidthUpdater also writes owner.currentWidth, a
 * ref cell held by the window.
 */
using System;
using System.Collections.Generic;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SideWindows;

namespace App.Settings
{
    internal static partial class HelpWindowFunctions
    {
        /// <summary>
        /// Takes a lookup that picks one string from a list of (Lang, string) pairs and fills five
        /// named text blocks of the owner with the chosen strings, so calling it again with another
        /// lookup relabels the window.
        /// </summary>
        internal sealed class HelpTextLocalizer<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            internal HelpTextLocalizer(HelpSideWindow<Key, NativeBitmapImage> owner)
            {
                this.owner = owner;
            }

            public HelpSideWindow<Key, NativeBitmapImage> owner;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                // Each UIStrings entry is a list of per-language pairs, and getStr reduces it to
                // one string for the current language.
                string text = getStr.Invoke(UIStrings.Strings.menu_help);
                owner.getTextBlock("headerTextBlock").text.OnNext(text);
                text = getStr.Invoke(UIStrings.Strings.help_tutorial);
                owner.getTextBlock("tutorialTextBlock").text.OnNext(text);
                text = getStr.Invoke(UIStrings.Strings.help_faq);
                owner.getTextBlock("faqTextBlock").text.OnNext(text);
                text = getStr.Invoke(UIStrings.Strings.help_contactsupport);
                owner.getTextBlock("contactTextBlock").text.OnNext(text);
                text = getStr.Invoke(UIStrings.Strings.help_licenceterms);
                owner.getTextBlock("licenceTextBlock").text.OnNext(text);
                // Null is the Unit value when F# function types are implemented from C#.
                return null;
            }
        }

        internal sealed class HelpWindowMarginSetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
        {

            internal HelpWindowMarginSetter(HelpSideWindow<Key, NativeBitmapImage> owner)

            {

                this.owner = owner;

            }

            public HelpSideWindow<Key, NativeBitmapImage> owner;

            /// <summary>
            /// Pushes the fixed four-value margin (12, 0, 12, 0) to the help window's content
            /// container whatever showOnRight is.
            /// </summary>
            public override Unit Invoke(bool showOnRight)
            {
                CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(owner.helpWindow).
                    margin.OnNext(new Tuple<double, double, double, double>(12, 0, 12, 0));
                return null;
            }
        }

        internal sealed partial class DoubleListSelector : FSharpFunc<IList<double>, double>
        {
            internal DoubleListSelector()
            {
            }

            /// <summary>
            /// SeqModule.Max throws on an empty sequence, so callers run ListNotEmptyTest first.
            /// For example, widths [80, 120, 95] give 120.
            /// </summary>
            public override double Invoke(IList<double> widths)
            {
                // The widest label sets the width of every button.
                return SeqModule.Max(widths);
            }

            internal static readonly DoubleListSelector DoubleListSelectorInstance = new DoubleListSelector();
        }

        internal sealed class ListNotEmptyTest : FSharpFunc<IList<double>, bool>
        {
            internal ListNotEmptyTest()
            {
            }

            public override bool Invoke(IList<double> x)
            {
                // True for any list with at least one width, which guards the Max in
                // DoubleListSelector.
                return !SeqModule.IsEmpty(x);
            }

            internal static readonly ListNotEmptyTest ListNotEmptyTestInstance = new ListNotEmptyTest();
        }

        internal sealed class FirstItemSelector : FSharpFunc<Tuple<double, double>, double>
        {
            internal FirstItemSelector()
            {
            }

            /// <summary>
            /// Keeps Item1 of the pair and drops Item2.
            /// </summary>
            public override double Invoke(Tuple<double, double> tupledArg)
            {
                return tupledArg.Item1;
            }

            internal static readonly FirstItemSelector FirstItemSelectorInstance = new FirstItemSelector();
        }

        internal sealed class ExpectedWidthSelector : FSharpFunc<CrossPlatformUI.TextBlock, IObservable<double>>
        {
            internal ExpectedWidthSelector()
            {
            }

            public override IObservable<double> Invoke(CrossPlatformUI.TextBlock t)
            {
                // Maps every expectedSize pair to its first element, so the result emits one
                // double each time the text block's expected size changes.
                return ObservableModule.map(FirstItemSelector.FirstItemSelectorInstance, t.expectedSize);
            }

            internal static readonly ExpectedWidthSelector ExpectedWidthSelectorInstance = new ExpectedWidthSelector();
        }

        internal sealed class ContentTextBlockSelector<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string, string>, CrossPlatformUI.TextBlock>
        {

            internal ContentTextBlockSelector(HelpSideWindow<Key, NativeBitmapImage> owner)

            {

                this.owner = owner;

            }

            public HelpSideWindow<Key, NativeBitmapImage> owner;

            /// <summary>
            /// Button data tuples hold the container name in Item1 and the content name in Item2;
            /// this looks up Item2 and returns the text block inside it.
            /// </summary>
            public override CrossPlatformUI.TextBlock Invoke(Tuple<string, string, string> tupledArg)
            {
                CrossPlatformUI.Content<Key, NativeBitmapImage> content = owner.getContent.Invoke(tupledArg.Item2);
                if (content.IsTextBlock)
                {
                    var textBlockContent = (CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock)content;
                    return textBlockContent.Item2;
                }
                // Any content case other than a text block raises MatchFailureException.
                throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\HelpWindow.fs", 77, 46);
            }
        }

        internal sealed class HeaderMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, Tuple<double, double>>>, Unit>
        {
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

            internal HeaderMarginUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
            {
                this.getContainer = getContainer;
            }

            /// <summary>
            /// The tuple is (noOffset, (availableWidth, (textWidth, unused))). With noOffset false,
            /// availableWidth 100 and textWidth 80, offset is 100 + 6 - 80 = 26 and the first
            /// margin value is 32. With noOffset true it is 6.
            /// </summary>
            public override Unit Invoke(Tuple<bool, Tuple<double, Tuple<double, double>>> tupledArg)
            {
                bool noOffset = tupledArg.Item1;
                double textWidth = tupledArg.Item2.Item2.Item1;
                double availableWidth = tupledArg.Item2.Item1;
                double offset = noOffset ? 0 : availableWidth + 6 - textWidth;
                getContainer.Invoke("headerTextBlock").margin.OnNext(new Tuple<double, double, double, double>(offset + 6, 0, 0, 0));
                return null;
            }
        }

        internal sealed class TextBlockMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, Tuple<double, double>>>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;

            internal TextBlockMarginUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            /// <summary>
            /// Same tuple layout as HeaderMarginUpdater. With availableWidth 100 and textWidth 80,
            /// offset is 20 and the first margin value is 32, the same as the header. With noOffset
            /// true it is 12 here and 6 for the header.
            /// </summary>
            public override Unit Invoke(Tuple<bool, Tuple<double, Tuple<double, double>>> tupledArg)
            {
                bool noOffset = tupledArg.Item1;
                double textWidth = tupledArg.Item2.Item2.Item1;
                double availableWidth = tupledArg.Item2.Item1;
                double offset = noOffset ? 0 : availableWidth - textWidth;
                // The container is captured at construction, not looked up by name on each call.
                tbContainer.margin.OnNext(new Tuple<double, double, double, double>(offset + 12, 0, 0, 0));
                return null;
            }
        }

        //change button colour on press
        internal sealed class ButtonBackgroundUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
            /// <summary>
            /// Name of the button container whose background this closure sets.
            /// </summary>
            public string name;

            internal ButtonBackgroundUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, string name)
            {
                this.getContainer = getContainer;
                this.name = name;
            }

            /// <summary>
            /// The container is looked up by name on each call. Its background is cyan while
            /// IsMouseDown is true and gray otherwise, so releasing the button restores gray.
            /// </summary>
            public override Unit Invoke(UIUtils.ButtonState state)
            {
                getContainer.Invoke(name).background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(!state.IsMouseDown ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan));
                return null;
            }
        }

        internal sealed class CloseHelpWindowHandler<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
        {

            internal CloseHelpWindowHandler(HelpSideWindow<Key, NativeBitmapImage> owner, CreateHelpSideWindowParam pars, string url)

            {

                this.owner = owner;

                this.pars = pars;

                this.url = url;

            }

            public HelpSideWindow<Key, NativeBitmapImage> owner;
            public CreateHelpSideWindowParam pars;
            public string url;

            /// <summary>
            /// Hides the help window's content container before handing the captured url to
            /// pars.openUrlHandler, and returns that handler's Unit result.
            /// </summary>
            public override Unit Invoke(CrossPlatformUI.MouseArgs _arg5)
            {
                CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(owner.helpWindow).visible.OnNext(false);
                return pars.openUrlHandler.Invoke(url);
            }
        }

        internal sealed class ButtonContainerSelector<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string, string>, CrossPlatformUI.Container<Key, NativeBitmapImage>>
        {
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

            internal ButtonContainerSelector(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
            {
                this.getContainer = getContainer;
            }

            public override CrossPlatformUI.Container<Key, NativeBitmapImage> Invoke(Tuple<string, string, string> tupledArg)
            {
                // Item1 of a button data tuple names the button's container.
                return getContainer.Invoke(tupledArg.Item1);
            }
        }

        internal sealed class ContentWidthUpdater<Key, NativeBitmapImage> : FSharpFunc<double, Unit>
        {

            internal ContentWidthUpdater(HelpSideWindow<Key, NativeBitmapImage> owner, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpList<Tuple<string, string, string>> buttonData)

            {

                this.owner = owner;

                this.getContainer = getContainer;

                this.buttonData = buttonData;

            }

            public HelpSideWindow<Key, NativeBitmapImage> owner;
            public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
            public FSharpList<Tuple<string, string, string>> buttonData;

            /// <summary>
            /// With w = 120, currentWidth becomes 144, each button container gets width 144 and the
            /// content stack panel gets 146. The stack panel is set even when buttonData is empty,
            /// but currentWidth is only written inside the loop, so it keeps its old value in that
            /// case.
            /// </summary>
            public override Unit Invoke(double w)
            {
                // Resolves every button tuple to its container through ButtonContainerSelector
                // before any width is set.
                FSharpList<CrossPlatformUI.Container<Key, NativeBitmapImage>> containers = ListModule.Map(new ButtonContainerSelector<Key, NativeBitmapImage>(getContainer), buttonData);
                foreach (var x in containers)
                {
                    owner.currentWidth.contents = w + 24;
                    x.width.OnNext(FSharpOption<double>.Some(owner.currentWidth.contents));
                }
                getContainer.Invoke("contentStackPanel").width.OnNext(FSharpOption<double>.Some(w + 26));
                return null;
            }
        }
    }
}

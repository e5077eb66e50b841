/*
 * Builds the help side panel as a layout tree and wires it to observables so it stays up to date.
 * The constructor creates a header over a stack of four rows, then subscribes handlers for
 * language, panel side, clicks, hover state, label widths and margins, all found by element name
 * through the layout's lookup functions. The four-entry button list drives every step, so each row
 * gets the same wiring. Close and Reset only toggle the root container's visibility. GetWidth
 * reports the shared width cell plus a fixed border.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using App.Settings;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Utils = EpicPenCommonUtils.Utils;

namespace SideWindows
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class HelpSideWindow<Key, NativeBitmapImage> : SideWindowBase<Key, NativeBitmapImage>
    {
        /// <summary>
        /// Mutable cell shared with subscribers, which receive this instance; it starts at 0 until
        /// one writes to it, and GetWidth reads it on each call.
        /// </summary>
        internal FSharpRef<double> currentWidth;
        /// <summary>
        /// Root of the layout tree; SideWindow returns it, and Close and Reset switch its
        /// container's visibility.
        /// </summary>
        internal CrossPlatformUI.Content<Key, NativeBitmapImage> helpWindow;
        /// <summary>
        /// Name-to-content lookup from the layout; it is assigned before any subscription is made,
        /// because getTextBlock and the handlers given this instance depend on it.
        /// </summary>
        internal FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        /// <summary>
        /// Builds the panel: a header and four buttons (tutorial, FAQ, support, licence terms)
        /// that open their page and hide the panel. Every button is as wide as the widest label.
        /// </summary>
        public HelpSideWindow(CreateHelpSideWindowParam pars)
        {
            SideWindowLayout<Key, NativeBitmapImage> layout = new SideWindowLayout<Key, NativeBitmapImage>();
            // Each tuple holds a grid name, the name of the text block inside it, and the page it
            // opens. One list drives the rows, click handlers, width measurement and margins, so a
            // new entry gets all of that wiring.
            FSharpList<Tuple<string, string, string>> buttonData = ListModule.OfArray(new[]
            {
                new Tuple<string, string, string>("tutorialButton", "tutorialTextBlock", "http://annotator.example/userguide"),
                new Tuple<string, string, string>("faqButton", "faqTextBlock", "http://annotator.example/faq"),
                new Tuple<string, string, string>("supportButton", "contactTextBlock", "http://annotator.example/support"),
                new Tuple<string, string, string>("licenceButton", "licenceTextBlock", "http://annotator.example/eula")
            });
            List<CrossPlatformUI.Content<Key, NativeBitmapImage>> buttons = new List<CrossPlatformUI.Content<Key, NativeBitmapImage>>();
            int row = 0;
            foreach (Tuple<string, string, string> button in buttonData)
            {
                // Rows are 40 high and step 42 apart, so rows 0 to 3 sit at offsets 2, 44, 86 and
                // 128.
                buttons.Add(SideWindowLayout<Key, NativeBitmapImage>.At(layout.Grid(button.Item1, layout.Text(button.Item2, 14.0, UIUtils.UIColors.black)), 0.0, 2.0 + 42.0 * row, 0.0, 40.0));
                row++;
            }
            CrossPlatformUI.Content<Key, NativeBitmapImage> header = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Grid("headerGrid", layout.Text("headerTextBlock", 18.0, UIUtils.UIColors.darkGray)), 0.0, 0.0, 0.0, 48.0);
            // The stack starts below the 48-high header; after the loop, row is 4, so its height
            // is 2 + 42 * 4 = 170.
            CrossPlatformUI.Content<Key, NativeBitmapImage> stack = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Grid("contentStackPanel", buttons.ToArray()), 0.0, 48.0, 0.0, 2.0 + 42.0 * row);
            this.helpWindow = SideWindowLayout<Key, NativeBitmapImage>.Background(layout.Grid("rootGrid", header, stack), UIUtils.UIColors.white);
            this.getContent = layout.getContent;
            // Resolves element names to containers whose cursor, mouseUp and visible streams the
            // code below drives.
            FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = layout.getContainer;
            this.currentWidth = new FSharpRef<double>(0.0);

            // The localizer gets this instance only after getContent is set, so it can look up
            // text blocks by name.
            Utils.robustSubscribe(new HelpWindowFunctions.HelpTextLocalizer<Key, NativeBitmapImage>(this), UIUtils.langMap(pars.lang));
            Utils.robustSubscribe(new HelpWindowFunctions.HelpWindowMarginSetter<Key, NativeBitmapImage>(this), pars.showOnRightObv);
            foreach (Tuple<string, string, string> button in buttonData)
            {
                CrossPlatformUI.Container<Key, NativeBitmapImage> container = getContainer.Invoke(button.Item1);
                container.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                // Every button gets its own close handler bound to its page, taken from the
                // tuple's third item.
                Utils.robustSubscribe(new HelpWindowFunctions.CloseHelpWindowHandler<Key, NativeBitmapImage>(this, pars, button.Item3), container.mouseUp);
                Utils.robustSubscribe(new HelpWindowFunctions.ButtonBackgroundUpdater<Key, NativeBitmapImage>(getContainer, button.Item1), UIUtils.UIElementToButtonsStateObv(container));
            }
            // The widest label, once every label has been measured.
            IEnumerable<IObservable<double>> widths = ListModule.Map(HelpWindowFunctions.ExpectedWidthSelector.ExpectedWidthSelectorInstance, ListModule.Map(new HelpWindowFunctions.ContentTextBlockSelector<Key, NativeBitmapImage>(this), buttonData));
            // CombineLatest waits until every label's width stream has produced a value, then
            // re-emits the whole list whenever any width changes; the filter keeps empty lists
            // away from the selector that reduces the list to one number.
            IObservable<double> maxWidth = ObservableModule.map(HelpWindowFunctions.DoubleListSelector.DoubleListSelectorInstance, ObservableModule.filter(HelpWindowFunctions.ListNotEmptyTest.ListNotEmptyTestInstance, Observable.CombineLatest(widths)));
            Utils.robustSubscribe(new HelpWindowFunctions.ContentWidthUpdater<Key, NativeBitmapImage>(this, getContainer, buttonData), maxWidth);
            foreach (Tuple<string, string, string> button in buttonData)
            {
                // Each label's margin is recomputed whenever the panel side, the shared maximum
                // width or that label's own expected size changes.
                Utils.robustSubscribe(new HelpWindowFunctions.TextBlockMarginUpdater<Key, NativeBitmapImage>(getContainer.Invoke(button.Item2)), ObservableModule.combineLatest(pars.showOnRightObv, ObservableModule.combineLatest(maxWidth, getTextBlock(button.Item2).expectedSize)));
            }
            // The header follows the same rule as the labels, so it lines up with them as widths
            // or the side change.
            Utils.robustSubscribe(new HelpWindowFunctions.HeaderMarginUpdater<Key, NativeBitmapImage>(getContainer), ObservableModule.combineLatest(pars.showOnRightObv, ObservableModule.combineLatest(maxWidth, getTextBlock("headerTextBlock").expectedSize)));
        }

        /// <summary>
        /// Hides the panel without removing any subscription, so Reset can show it again with all
        /// wiring intact.
        /// </summary>
        public override void Close()
        {
            CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(helpWindow).visible.OnNext(false);
        }

        public override void Dispose()
        {
        }

        public override CrossPlatformUI.Content<Key, NativeBitmapImage> SideWindow
        {
            get
            {
                return helpWindow;
            }
        }

        /// <summary>
        /// Adds a fixed 2 to the stored width, so a stored width of 150 is reported as 152; before
        /// any update the result is 2.
        /// </summary>
        public override double GetWidth()
        {
            var arg10 = this;
            return arg10.currentWidth.contents + 2.0;
        }

        /// <summary>
        /// Looks up content by name and unwraps it only when it is a text block; a grid name such
        /// as "headerGrid" falls through to the exception.
        /// </summary>
        internal CrossPlatformUI.TextBlock getTextBlock(string str)
        {
            CrossPlatformUI.Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
            if (content is CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock textBlock)
            {
                return textBlock.Item2;
            }

            throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\HelpWindow.fs", 26, 33);
        }

        /// <summary>
        /// Shows the panel again; the argument is ignored.
        /// </summary>
        public override void Reset(FSharpOption<object> _)
        {
            CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(helpWindow).visible.OnNext(true);
        }
    }
}

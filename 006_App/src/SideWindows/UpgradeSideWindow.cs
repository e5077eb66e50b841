/*
 * Builds a 320-wide upgrade side panel from named layout elements and wires its behaviour to
 * observables. The constructor creates a header and five screens, subscribes handler objects from
 * UpgradeWindowFunctions, and runs a final setup step after every named element exists. Reset runs
 * each time the panel opens: it shows the panel, shifts the enter-code layout for the mode with
 * tag 2, clears the input and slides to the marketing or enter-code screen. The visible and
 * carouselIndex subjects are the shared state that the handlers combine with language and
 * resolution streams, and close and closeAndQuit hide the panel and notify the caller.
 */
using System;
using System.Reactive.Subjects;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using App.Settings;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Utils = EpicPenCommonUtils.Utils;

namespace SideWindows
{
    /// <summary>
    /// The class lists its type parameters as NativeBitmapImage, Key, while the base class takes
    /// them in the order Key, NativeBitmapImage.
    /// </summary>
    public class UpgradeSideWindow<NativeBitmapImage, Key> : SideWindowBase<Key, NativeBitmapImage>
    {
        /// <summary>
        /// Holds the construction parameters. Later code reads modeField.Tag (2 in Reset, 1 in
        /// closeAndQuit), closedField, upgradeViewModelField and the Lang, useHighRes and
        /// showOnRightObv streams.
        /// </summary>
        internal CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars;
        /// <summary>
        /// Root content of the panel, returned by SideWindow. It is built once in the constructor
        /// and never replaced.
        /// </summary>
        internal Content<Key, NativeBitmapImage> upgradeWindow;
        /// <summary>
        /// Resolves a content element by the name it was given during construction; the cast
        /// helpers below depend on it.
        /// </summary>
        internal FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;
        /// <summary>
        /// Resolves the container of a named element, which exposes its margin, opacity, visible,
        /// cursor, animate and mouse streams.
        /// </summary>
        internal FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        /// <summary>
        /// Position in videoItems of the carousel entry being shown. It starts at 0 and Reset sets
        /// it back to 0; the tool-text and video handlers combine it with other streams.
        /// </summary>
        internal BehaviorSubject<int> carouselIndex;
        /// <summary>
        /// Starts false, so the panel is hidden until Reset pushes true; close pushes false again.
        /// </summary>
        internal BehaviorSubject<bool> visible;

        /// <summary>
        /// Builds the panel's five screens (marketing carousel, activation code entry, activating,
        /// the rallaTra offer and the activation result), side by side 320 apart, and subscribes
        /// the closures of UpgradeWindowFunctions. The panel starts hidden.
        /// </summary>
        public UpgradeSideWindow(CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars)
        {
            // The fields are assigned before any subscription because every handler below receives
            // this and reads them.
            this.pars = pars;
            this.carouselIndex = new BehaviorSubject<int>(0);
            this.visible = new BehaviorSubject<bool>(false);
            global::Images.ImageLibrary<NativeBitmapImage> images = pars.images;
            // The order of the nine entries fixes what each carouselIndex value means, for example
            // 5 is the rectangle entry. Its button images come from the "square" set, as
            // carouselItem builds names from the second argument.
            FSharpList<CaroselItem<NativeBitmapImage>> videoItems = ListModule.OfArray(new[]
            {
                carouselItem(images, "highlighted_cursor", "highlighted_cursor", UIStrings.Strings.tooltips_highlightedcursor, UIStrings.Strings.marketing_highlightedcursordescription),
                carouselItem(images, "fading_ink", "fading_ink_1s_disabled", UIStrings.Strings.tooltips_fadingink, UIStrings.Strings.marketing_fadinginkdescription),
                carouselItem(images, "text", "text", UIStrings.Strings.settings_text, UIStrings.Strings.marketing_textdescription),
                carouselItem(images, "line", "line", UIStrings.Strings.settings_line, UIStrings.Strings.marketing_linedescription),
                carouselItem(images, "ellipse", "ellipse", UIStrings.Strings.settings_ellipse, UIStrings.Strings.marketing_ellipsedescription),
                carouselItem(images, "rectangle", "square", UIStrings.Strings.settings_rectangle, UIStrings.Strings.marketing_rectangledescription),
                carouselItem(images, "arrow", "arrow", UIStrings.Strings.settings_arrow, UIStrings.Strings.marketing_arrowdescription),
                carouselItem(images, "whiteboard", "whiteboard", UIStrings.Strings.settings_whiteboard, UIStrings.Strings.marketing_whiteboarddescription),
                carouselItem(images, "blackboard", "blackboard", UIStrings.Strings.settings_blackboard, UIStrings.Strings.marketing_blackboarddescription)
            });

            // The layout helper registers the elements by name as they are created, which is why
            // getContent and getContainer are copied from it.
            SideWindowLayout<Key, NativeBitmapImage> layout = new SideWindowLayout<Key, NativeBitmapImage>();
            this.getContent = layout.getContent;
            this.getContainer = layout.getContainer;
            // Places content at a left/top position with the given width and height inside its
            // parent.
            Content<Key, NativeBitmapImage> at(Content<Key, NativeBitmapImage> content, double left, double top, double width, double height) => SideWindowLayout<Key, NativeBitmapImage>.At(content, left, top, width, height);
            // Text blocks get height 0.0 and word wrap turned on. Several callers also pass width
            // 0.0.
            Content<Key, NativeBitmapImage> text(string name, double left, double top, double width, double size)
            {
                Content<Key, NativeBitmapImage> textBlock = at(layout.Text(name, size, UIUtils.UIColors.darkGray), left, top, width, 0.0);
                ((Content<Key, NativeBitmapImage>.TextBlock)textBlock).Item2.wordWrap.OnNext(true);
                return textBlock;
            }
            // A button is a grid of the given width and fixed height 36 on a gray background,
            // holding one 14-point label centred across the full width.
            Content<Key, NativeBitmapImage> button(string name, string textName, double left, double top, double width)
            {
                Content<Key, NativeBitmapImage> label = text(textName, 0.0, 0.0, width, 14.0);
                ((Content<Key, NativeBitmapImage>.TextBlock)label).Item2.textAlignment.OnNext(TextAlignment.Centre);
                return SideWindowLayout<Key, NativeBitmapImage>.Background(at(layout.Grid(name, label), left, top, width, 36.0), UIUtils.UIColors.gray);
            }
            // Every screen is 320 by 560 at top 48, directly below the 48-high header. Only its
            // left offset changes, set by transitionToScreenIndex.
            Content<Key, NativeBitmapImage> screen(string name, params Content<Key, NativeBitmapImage>[] children) => at(layout.Grid(name, children), 0.0, 48.0, 320.0, 560.0);

            // The close button sits at left 284 with width 28, leaving 8 units to the right edge
            // of the 320-wide header.
            Content<Key, NativeBitmapImage> header = at(layout.Grid("headerDragGrid",
                text("headerTextBlock", 12.0, 12.0, 240.0, 18.0),
                SideWindowLayout<Key, NativeBitmapImage>.Background(at(layout.Grid("closeButtonGrid"), 284.0, 8.0, 28.0, 28.0), UIUtils.UIColors.red)), 0.0, 0.0, 320.0, 48.0);
            // The two carousel rows are built from the same items, once with true at top 228 and
            // once with false at top 260. The button grid at top 400 puts buy-now 40 down and the
            // decline button 134 down; Reset moves the decline button up by 48 in the mode with
            // tag 2.
            Content<Key, NativeBitmapImage> marketing = screen("marketingScreenGrid",
                at(layout.Image("epicPenLogoImage"), 24.0, 0.0, 120.0, 32.0),
                text("expandedToolkitTextBlock", 24.0, 36.0, 0.0, 18.0),
                at(layout.Video("textToolVideo"), 0.0, 64.0, 320.0, 160.0),
                at(layout.Grid(null, UpgradeWindowFunctions.BuildCarouselGrid(this, pars.useHighRes, videoItems, true)), 16.0, 228.0, 288.0, 30.0),
                at(layout.Grid(null, UpgradeWindowFunctions.BuildCarouselGrid(this, pars.useHighRes, videoItems, false)), 16.0, 260.0, 288.0, 30.0),
                text("toolNameTextBlock", 24.0, 296.0, 272.0, 14.0),
                text("toolDescriptionTextBlock", 24.0, 316.0, 272.0, 12.0),
                text("keepUpToDateTextBlock", 24.0, 360.0, 272.0, 12.0),
                text("clickForMoreInfoTextBlock", 24.0, 380.0, 272.0, 12.0),
                text("enterActivationCodeButtonTextBlock", 24.0, 400.0, 0.0, 18.0),
                at(layout.Grid("marketingButtonsGrid",
                    button("buyNowButtonGrid", "buyNowButtonTextBlock", 24.0, 40.0, 272.0),
                    button("iDontWantFreeTrialButtonGrid", "iDontWantFreeTrialnTextBlock", 24.0, 134.0, 272.0)), 0.0, 400.0, 320.0, 160.0));
            // The vertical positions here (48, 100, 186, 224, 272) are the defaults that Reset
            // applies again, adding 48 to four of them in the mode with tag 2. The slider grid is
            // 544 wide so the 272-wide activate and cancel buttons sit side by side, and its
            // margin chooses which one appears in the 272-wide container.
            Content<Key, NativeBitmapImage> enterCode = screen("enterActivationCodeScreenGrid",
                at(layout.Grid("yourMelriTraProTrialHasExpiredGrid", text("yourEpicPenProTrialHasExpiredGridTextBlock", 0.0, 0.0, 272.0, 14.0)), 24.0, 48.0, 272.0, 40.0),
                at(layout.Grid("enterCodeContainerGrid",
                    text("enterYourActivationCodeTextBlock", 0.0, 0.0, 272.0, 18.0),
                    SideWindowLayout<Key, NativeBitmapImage>.Background(at(layout.TextBox("activationCodeTextBlock"), 0.0, 36.0, 272.0, 32.0), UIUtils.UIColors.veryLightGray)), 24.0, 100.0, 272.0, 80.0),
                at(layout.Grid("errorContainerGrid", text("errorTextBlock", 24.0, 0.0, 272.0, 12.0)), 0.0, 186.0, 320.0, 36.0),
                at(layout.Grid("activateButtonContainerGrid",
                    button("acivateButtonGrid", "activateButtonTextBlock", 0.0, 0.0, 272.0),
                    at(layout.Grid("acivateButtonSliderGrid", button("cancelButtonSliderGrid", "cancelButtonTextBlock", 272.0, 0.0, 272.0)), 0.0, 0.0, 544.0, 36.0)), 24.0, 224.0, 272.0, 40.0),
                at(layout.Grid("dontHaveAnActivationCodeGrid",
                    text("dontHaveAnActivationCodeTextBlock", 24.0, 0.0, 272.0, 12.0),
                    button("freeTrialButtonGrid", "freeTrialTextBlock", 24.0, 24.0, 272.0)), 0.0, 272.0, 320.0, 64.0));
            // The activating screen has no children of its own.
            Content<Key, NativeBitmapImage> activating = screen("activatingScreenGrid");
            Content<Key, NativeBitmapImage> rallaTra = screen("rallaTraScreen",
                text("useEpicPenProFeaturesForFreeTextBlock", 24.0, 24.0, 272.0, 18.0),
                text("useEpicPenProFeaturesForFreeTextContentBlock", 24.0, 64.0, 272.0, 12.0),
                button("enableRallaTraButtonGrid", "enableFreeFeaturesTextBlock", 24.0, 200.0, 272.0),
                button("iDontWantRallaTraButtonGrid", "iDontWantRallaTraTextBlock", 24.0, 244.0, 272.0));
            // The result text is created separately so it can be wrapped in the
            // activationResultBorder below.
            Content<Key, NativeBitmapImage> resultText = text("activationResultTextBox", 8.0, 4.0, 256.0, 14.0);
            // The licence text blocks and errorContainerGrid2 share top 72 on this screen; Reset
            // hides the error grid by setting its opacity to 0.
            Content<Key, NativeBitmapImage> success = screen("activationSuccessScreenGrid",
                at(layout.Border("activationResultBorder", resultText), 24.0, 24.0, 272.0, 32.0),
                text("licencedToTextBlock", 24.0, 72.0, 272.0, 12.0),
                text("licenceeNameTextBlock", 24.0, 92.0, 272.0, 14.0),
                text("licenceTypeTextBlock", 24.0, 114.0, 272.0, 12.0),
                at(layout.Grid("errorContainerGrid2", text("errorTextBlock2", 0.0, 0.0, 272.0, 12.0)), 24.0, 72.0, 272.0, 60.0),
                button("tryAgainButtonGrid", "tryAgainButtonGridTextBlock", 24.0, 140.0, 272.0),
                text("resetActivationCodeButtonGridTextBlock", 24.0, 184.0, 272.0, 12.0),
                at(layout.Grid("facebookButtonGrid", at(layout.Image("facebookLogoImage"), 8.0, 4.0, 24.0, 24.0)), 24.0, 220.0, 132.0, 32.0),
                at(layout.Grid("twitterButtonGrid", at(layout.Image("twitterLogoImage"), 8.0, 4.0, 24.0, 24.0)), 164.0, 220.0, 132.0, 32.0));
            // The header and the five screens are all children of one root grid on a white
            // background, and the screens overlap until their left offsets are set.
            this.upgradeWindow = SideWindowLayout<Key, NativeBitmapImage>.Background(layout.Grid("upgradeWindowGrid", header, marketing, enterCode, activating, rallaTra, success), UIUtils.UIColors.white);
            // Clipping keeps the screens moved to ±320 or 640 from showing outside the panel.
            getContentContainer(this.upgradeWindow).clipToBounds.OnNext(true);
            // This width matches GetWidth and the 320 step used in transitionToScreenIndex.
            getContentContainer(this.upgradeWindow).width.OnNext(FSharpOption<double>.Some(320.0));

            // Starts at Success. The same subject goes to ActivationResultUpdater and to
            // UpgradeWindowSetup.
            BehaviorSubject<ActivationResultState> activationBoxState = new BehaviorSubject<ActivationResultState>(ActivationResultState.Success);
            // Maps the language stream to a function that picks the string for the current
            // language from a list of language/text pairs.
            IObservable<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>> getStr = UIUtils.langMap(pars.Lang);
            Utils.robustSubscribe(new UpgradeWindowFunctions.ContentVisibilityHandler<NativeBitmapImage, Key>(this), this.visible);
            Utils.robustSubscribe(new UpgradeWindowFunctions.ContentMarginUpdater<NativeBitmapImage, Key>(this), pars.showOnRightObv);
            Utils.robustSubscribe(new UpgradeWindowFunctions.LocalizedTextUpdater<NativeBitmapImage, Key>(this), getStr);
            Utils.robustSubscribe(new UpgradeWindowFunctions.FontSizeUpdater<NativeBitmapImage, Key>(this), pars.Lang);
            // The tool name and description update whenever either the language or the carousel
            // position changes.
            Utils.robustSubscribe(new UpgradeWindowFunctions.ToolTextUpdater<NativeBitmapImage, Key>(this, videoItems), ObservableModule.combineLatest(pars.Lang, this.carouselIndex));
            // Combines visibility, the high-resolution flag and the carousel position, so the
            // video choice is recomputed when any of the three changes.
            Utils.robustSubscribe(new UpgradeWindowFunctions.VideoSelectionHandler<NativeBitmapImage, Key>(this, videoItems), ObservableModule.combineLatest(this.visible, ObservableModule.combineLatest(pars.useHighRes, this.carouselIndex)));
            // Each time the video finishes, CarouselAdvance gets the event together with the item
            // list.
            Utils.robustSubscribe(new UpgradeWindowFunctions.CarouselAdvance<NativeBitmapImage, Key>(this, videoItems), getVideo("textToolVideo").mediaEnded);
            Utils.robustSubscribe(new UpgradeWindowFunctions.ActivationResultUpdater<NativeBitmapImage, Key>(this), ObservableModule.combineLatest(activationBoxState, getStr));
            Container<Key, NativeBitmapImage> closeButton = getContainer.Invoke("closeButtonGrid");
            // The close button's colour follows its button state stream, and a mouse-up on it goes
            // through closeAndQuit, not plain close.
            Utils.robustSubscribe(new UpgradeWindowFunctions.CloseButtonColorUpdater<NativeBitmapImage, Key>(this), UIUtils.UIElementToButtonsStateObv(closeButton));
            Utils.robustSubscribe(new UpgradeWindowFunctions.CloseAndQuitHandler<NativeBitmapImage, Key>(this), closeButton.mouseUp);
            Container<Key, NativeBitmapImage> buyNow = getContainer.Invoke("buyNowButtonGrid");
            // The buy-now and free-trial grids are wired through ContainerButtonSubscriber by name
            // rather than through a mouse stream.
            new UpgradeWindowFunctions.ContainerButtonSubscriber<NativeBitmapImage, Key>(this).Invoke("buyNowButtonGrid");
            new UpgradeWindowFunctions.ContainerButtonSubscriber<NativeBitmapImage, Key>(this).Invoke("freeTrialButtonGrid");
            // Mouse-up on the buy-now grid is routed to TryForFreeClickHandler.
            Utils.robustSubscribe(new UpgradeWindowFunctions.TryForFreeClickHandler<NativeBitmapImage, Key>(this), buyNow.mouseUp);
            // The "more info" text block gets the same pattern as a button: a colour updater on
            // its state stream and a click handler on mouse-up.
            Container<Key, NativeBitmapImage> moreInfo = getContainer.Invoke("clickForMoreInfoTextBlock");
            Utils.robustSubscribe(new UpgradeWindowFunctions.MoreInfoColorUpdater<NativeBitmapImage, Key>(this), UIUtils.UIElementToButtonsStateObv(moreInfo));
            Utils.robustSubscribe(new UpgradeWindowFunctions.ProMoreInfoClickHandler<NativeBitmapImage, Key>(this), moreInfo.mouseUp);
            // This constructor subscribes only a colour updater for the enter-code text block,
            // with no click handler.
            Utils.robustSubscribe(new UpgradeWindowFunctions.EnterCodeColorUpdater<NativeBitmapImage, Key>(this), UIUtils.UIElementToButtonsStateObv(getContainer.Invoke("enterActivationCodeButtonTextBlock")));
            Utils.robustSubscribe(new UpgradeWindowFunctions.CloseOrActivateClickHandler<NativeBitmapImage, Key>(this), getContainer.Invoke("iDontWantFreeTrialButtonGrid").mouseUp);
            Utils.robustSubscribe(new UpgradeWindowFunctions.CloseOrDismissClickHandler<NativeBitmapImage, Key>(this), getContainer.Invoke("enableRallaTraButtonGrid").mouseUp);
            Utils.robustSubscribe(new UpgradeWindowFunctions.CloseWithAfcHandler<NativeBitmapImage, Key>(this), getContainer.Invoke("iDontWantRallaTraButtonGrid").mouseUp);
            Container<Key, NativeBitmapImage> facebook = getContainer.Invoke("facebookButtonGrid");
            Container<Key, NativeBitmapImage> twitter = getContainer.Invoke("twitterButtonGrid");
            Utils.robustSubscribe(new UpgradeWindowFunctions.FacebookButtonColorUpdater<NativeBitmapImage, Key>(this), UIUtils.UIElementToButtonsStateObv(facebook));
            Utils.robustSubscribe(new UpgradeWindowFunctions.TwitterButtonColorUpdater<NativeBitmapImage, Key>(this), UIUtils.UIElementToButtonsStateObv(twitter));
            Utils.robustSubscribe(new UpgradeWindowFunctions.FacebookClickHandler<NativeBitmapImage, Key>(this), facebook.mouseUp);
            Utils.robustSubscribe(new UpgradeWindowFunctions.TwitterClickHandler<NativeBitmapImage, Key>(this), twitter.mouseUp);
            // Thirteen elements get a hand cursor. The list includes the activate, cancel and
            // try-again grids, whose clicks are not subscribed in this constructor.
            foreach (string name in new[] { "closeButtonGrid", "buyNowButtonGrid", "freeTrialButtonGrid", "clickForMoreInfoTextBlock", "enterActivationCodeButtonTextBlock", "iDontWantFreeTrialButtonGrid", "enableRallaTraButtonGrid", "iDontWantRallaTraButtonGrid", "acivateButtonGrid", "cancelButtonSliderGrid", "tryAgainButtonGrid", "facebookButtonGrid", "twitterButtonGrid" })
            {
                getContainer.Invoke(name).cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
            }
            // Invoked once with null to set the social logo images from the image library.
            new UpgradeWindowFunctions.SocialLogoUpdater<NativeBitmapImage, Key>(this, images).Invoke(null);
            // Setup runs last so that every named element and every subscription above already
            // exists when it runs.
            new UpgradeWindowFunctions.UpgradeWindowSetup<NativeBitmapImage, Key>(this, pars.viewModel, pars.Lang, images, activationBoxState).Invoke(null);
        }

        /// <summary>
        /// A carousel entry: its video file, its title and text, and the toolbar button's images
        /// as its icons.
        /// </summary>
        private static CaroselItem<NativeBitmapImage> carouselItem(global::Images.ImageLibrary<NativeBitmapImage> images, string video, string button, FSharpList<Tuple<ViewModel.Lang, string>> title, FSharpList<Tuple<ViewModel.Lang, string>> text)
        {
            // The four icon names come from the button argument plus a suffix; for "square" they
            // are square_button, square_button_selected, square_button_hover and
            // square_button_click.
            return new CaroselItem<NativeBitmapImage>(video, title, text, images.getImageSource(button + "_button"), images.getImageSource(button + "_button_selected"), images.getImageSource(button + "_button_hover"), images.getImageSource(button + "_button_click"));
        }

        /// <summary>
        /// Called each time the panel is shown, so every change made while it was open is reset
        /// here.
        /// </summary>
        public override void Reset(FSharpOption<object> @params)
        {
            visible.OnNext(true);
            // Only Item1 of an optional pair of bools is read. A missing value or any other type
            // yields false, which opens the marketing screen; true opens the enter-code screen.
            var useWideScreen = @params is FSharpOption<object> && @params.Value is Tuple<bool, bool> && (@params.Value as Tuple<bool, bool>).Item1;
            // Tag 2 of the mode selects the expired-trial layout, in which the expired notice
            // takes the space above the code entry.
            var isTrialExpired = pars.modeField.Tag == 2;
            // In the expired layout the four enter-code blocks move down by 48, so the code
            // container goes from 100 to 148 and the error grid from 186 to 234.
            getContainer.Invoke("enterCodeContainerGrid").margin.OnNext(new Tuple<double, double, double, double>(24.0, isTrialExpired ? 100.0 + 48.0 : 100.0, 24.0, 0.0));
            getContainer.Invoke("activateButtonContainerGrid").margin.OnNext(new Tuple<double, double, double, double>(24.0, isTrialExpired ? 224.0 + 48.0 : 224.0, 24.0, 0.0));
            getContainer.Invoke("errorContainerGrid").margin.OnNext(new Tuple<double, double, double, double>(0.0, isTrialExpired ? 186.0 + 48.0 : 186.0, 0.0, 0.0));
            getContainer.Invoke("dontHaveAnActivationCodeGrid").margin.OnNext(new Tuple<double, double, double, double>(0.0, isTrialExpired ? 272.0 + 48.0 : 272.0, 0.0, 0.0));
            // The decline button moves up by 48, from 134 to 86, in the same case.
            getContainer.Invoke("iDontWantFreeTrialButtonGrid").margin.OnNext(new Tuple<double, double, double, double>(24.0, isTrialExpired ? 134.0 - 48.0 : 134.0, 24.0, 0.0));
            // The free-trial button and the expired notice are shown in opposite cases, so only
            // one of them is visible.
            getContainer.Invoke("freeTrialButtonGrid").visible.OnNext(!isTrialExpired);
            getContainer.Invoke("yourMelriTraProTrialHasExpiredGrid").visible.OnNext(isTrialExpired);
            carouselIndex.OnNext(0);
            // The move is instant so the panel opens already on the chosen screen. carouselIndex
            // was reset just before this call.
            transitionToScreenIndex(useWideScreen ? 1 : 0, false);
            // Clears any code left from an earlier visit. The cast assumes this name resolves to a
            // TextBox.
            var x1 = getContent.Invoke("activationCodeTextBlock");
            ((Content<Key, NativeBitmapImage>.TextBox)x1).Item2.text.OnNext("");
            getContainer.Invoke("enterCodeContainerGrid").opacity.OnNext(1.0);
            getContainer.Invoke("errorContainerGrid").opacity.OnNext(0.0);
            getContainer.Invoke("errorContainerGrid2").opacity.OnNext(0.0);
            // A zero margin puts the slider back to its first half, where the activate button
            // shows instead of cancel.
            getContainer.Invoke("acivateButtonSliderGrid").margin.OnNext(new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 0.0));
            // Pushes null on the focus stream of the code box.
            var x2 = getContent.Invoke("activationCodeTextBlock");
            ((Content<Key, NativeBitmapImage>.TextBox)x2).Item2.focus.OnNext(null);
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Close only hides the panel and calls the closed callback; it does not quit.
        /// </summary>
        public override void Close()
        {
            close();
        }

        /// <summary>
        /// Exposes the root grid built in the constructor.
        /// </summary>
        public override Content<Key, NativeBitmapImage> SideWindow { get => upgradeWindow; }

        /// <summary>
        /// The fixed panel width, matching the root width and the screen slide step.
        /// </summary>
        public override double GetWidth() => 320;

        /// <summary>
        /// Returns the text block data for a name. If the named content is not a TextBlock, it
        /// throws MatchFailureException.
        /// </summary>
        internal TextBlock getTextBlock(string str) => getContent.Invoke(str) is Content<Key, NativeBitmapImage>.TextBlock textBlock ? textBlock.Item2 : throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\UpgradeWindow.fs", 74, 33);

        /// <summary>
        /// Returns the image subject for a named Image content, and throws MatchFailureException
        /// for any other content case.
        /// </summary>
        internal BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> getImage(string str) => getContent.Invoke(str) is Content<Key, NativeBitmapImage>.Image image ? image.Item2 : throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\UpgradeWindow.fs", 75, 29);
        /// <summary>
        /// Returns the video data for a named Video content. The constructor uses it to reach the
        /// mediaEnded stream of textToolVideo.
        /// </summary>
        internal Video getVideo(string str) => getContent.Invoke(str) is Content<Key, NativeBitmapImage>.Video video ? video.Item2 : throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\UpgradeWindow.fs", 78, 29);

        /// <summary>
        /// One list of five animations is pushed through the marketing screen's animate stream, and
        /// each entry names its own target container.
        /// </summary>
        internal void transitionToScreenIndex(int index, bool animate)
        {
            // Each screen sits at 320 × (its slot − index), matching GetWidth, so the requested
            // slot lands at 0. For index 1: marketing −320, enter-code 0, activating and
            // rallaTraScreen both 320, success 640. Duration is 0 when not animating, so the
            // move is instant.
            getContainer.Invoke("marketingScreenGrid").animate.OnNext(ListModule.OfArray<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>(new[] {
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("marketingScreenGrid"), AnimationType.Left, null, 320.0 * ((-index) - 0), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("enterActivationCodeScreenGrid"), AnimationType.Left, null, 320.0 * ((-index) + 1), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("activatingScreenGrid"), AnimationType.Left, null, 320.0 * ((-index) + 2), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("rallaTraScreen"), AnimationType.Left, null, 320.0 * ((-index) + 2), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("activationSuccessScreenGrid"), AnimationType.Left, null, 320.0 * ((-index) + 3), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)) }));
        }

        /// <summary>
        /// The visible flag is set to false before the closed callback runs, so the visibility
        /// handler has already reacted by the time the caller is notified.
        /// </summary>
        internal void close()
        {
            visible.OnNext(false);
            pars.closedField.Invoke(null);
        }

        /// <summary>
        /// After closing, a quit is signalled to the upgrade view model only when the mode tag is
        /// 1. For other modes this behaves like close.
        /// </summary>
        internal void closeAndQuit()
        {
            close();
            if (pars.modeField.Tag == 1)
            {
                pars.upgradeViewModelField.quit.OnNext(null);
            }
        }

        /// <summary>
        /// Slot 1 is the enter-code screen, the same slot Reset chooses when its first flag is
        /// true.
        /// </summary>
        internal void transitionToEnterActivationCodeScreen(bool animate) => transitionToScreenIndex(1, animate);
    }
}

/*
 * Builds the popup's content tree and stores each named piece in one dictionary, which two lookups
 * read: one returns the content and the other its container. The popup starts clipped and hidden.
 * A showMenu subject holding the optional pro button parameters is the popup's state: the
 * controller's show and hide setters write it, and both the button text and the show handler
 * follow it. The show-on-right flow is copied into a ref cell that the show handler is given, and
 * the event binding runs once during creation.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using static EpicPenCommonUtils.Utils;
using static FSharp.Control.Reactive.ObservableModule;

// The pro-tool marketing popup: shown beside the toolbar when a pro tool is pressed by a user who
// is not pro. It plays the tool's clip, names and describes the tool, and offers "more info"
// (the upgrade side window) and a free trial (the trial page). createCreateProToolMarketingPopup
// builds its content tree and joins the closures of ProToolMarketingPopoupCrossPlatform.cs.
public static partial class ProToolMarketingPopoupCrossPlatform
{
    /// <summary>
    /// The text block of a named TextBlock content.
    /// </summary>
    internal static TextBlock getTextBlock<NativeBitmapImage, Key>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string name)
    {
        // A name bound to a different content case throws MatchFailureException. A name that was
        // never stored throws KeyNotFoundException from the lookup.
        if (getContent.Invoke(name) is Content<Key, NativeBitmapImage>.TextBlock textBlock)
        {
            return textBlock.Item2;
        }
        throw new MatchFailureException("ProToolMarketingPopoupCrossPlatform.fs", 0, 0);
    }

    /// <summary>
    /// The video of a named Video content.
    /// </summary>
    internal static Video getVideo<NativeBitmapImage, Key>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string name)
    {
        // Uses the same matching as getTextBlock, for the Video case.
        if (getContent.Invoke(name) is Content<Key, NativeBitmapImage>.Video video)
        {
            return video.Item2;
        }
        throw new MatchFailureException("ProToolMarketingPopoupCrossPlatform.fs", 0, 0);
    }

    /// <summary>
    /// The free-trial button: opens the trial page, tagged with the popup's ref.
    /// </summary>
    internal static Unit openTrialPage<Key>(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, Unit unitVar)
    {
        // The free-trial ref is added to the trial page address before the address goes to
        // openUrlAction, and that call's result is returned.
        string trialPage = EpicPenCommonUtils.Utils.URLs.MelriTraTrialPage;
        string url = EpicPenCommonUtils.Utils.URLs.AddRefToURL(EpicPenCommonUtils.Utils.URLs.Refs.MarketingPopupFreeTrial, trialPage);
        return pars.openUrlAction.Invoke(url);
    }

    /// <summary>
    /// Looks content up in the shared dictionary by name. It holds the dictionary itself, so it
    /// also finds entries added after construction.
    /// </summary>
    [Serializable]
    internal sealed class PopupContentByName<Key, NativeBitmapImage> : FSharpFunc<string, Content<Key, NativeBitmapImage>>
    {
        public Dictionary<string, Content<Key, NativeBitmapImage>> contents;

        internal PopupContentByName(Dictionary<string, Content<Key, NativeBitmapImage>> contents)
        {
            this.contents = contents;
        }

        public override Content<Key, NativeBitmapImage> Invoke(string name)
        {
            return contents[name];
        }
    }

    /// <summary>
    /// Reads the same dictionary as PopupContentByName but returns the content's container.
    /// </summary>
    [Serializable]
    internal sealed class PopupContainerByName<Key, NativeBitmapImage> : FSharpFunc<string, Container<Key, NativeBitmapImage>>
    {
        public Dictionary<string, Content<Key, NativeBitmapImage>> contents;

        internal PopupContainerByName(Dictionary<string, Content<Key, NativeBitmapImage>> contents)
        {
            this.contents = contents;
        }

        public override Container<Key, NativeBitmapImage> Invoke(string name)
        {
            return getContentContainer(contents[name]);
        }
    }

    public static PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage> createCreateProToolMarketingPopup<NativeBitmapImage, Key>(PopupCommon.CreateProToolMarketingPopupParams<Key> pars)
    {
        var contents = new Dictionary<string, Content<Key, NativeBitmapImage>>();
        // Sets up the container that the content already has: its name, top-left alignment and a
        // margin at (left, top). Width and height are set only where positive, so a 0 leaves that
        // size unset. The content is then stored under name, and a repeated name replaces the
        // earlier entry.
        Content<Key, NativeBitmapImage> named(string name, Content<Key, NativeBitmapImage> content, double left, double top, double width, double height)
        {
            Container<Key, NativeBitmapImage> container = getContentContainer(content);
            container.name.OnNext(FSharpOption<string>.Some(name));
            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            container.verticalAlignment.OnNext(VerticalAlignment.Top);
            container.margin.OnNext(new Tuple<double, double, double, double>(left, top, 0.0, 0.0));
            container.width.OnNext(width > 0.0 ? FSharpOption<double>.Some(width) : null);
            container.height.OnNext(height > 0.0 ? FSharpOption<double>.Some(height) : null);
            contents[name] = content;
            return content;
        }
        // Builds a Grid over children with a new container and places it through named.
        Content<Key, NativeBitmapImage> grid(string name, double left, double top, double width, double height, params Content<Key, NativeBitmapImage>[] children) =>
            named(name, Content<Key, NativeBitmapImage>.NewGrid(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(children)), left, top, width, height);
        // Text blocks always pass a height of 0, so their height is left unset; learnMoreTextBlock
        // also passes a width of 0.
        Content<Key, NativeBitmapImage> text(string name, double left, double top, double width, double fontSize, Color color, bool wrap)
        {
            TextBlock textBlock = createNewTextBlock();
            textBlock.fontSize.OnNext(fontSize);
            textBlock.color.OnNext(color);
            textBlock.wordWrap.OnNext(wrap);
            return named(name, Content<Key, NativeBitmapImage>.NewTextBlock(createNewContainer<Key, NativeBitmapImage>(), textBlock), left, top, width, 0.0);
        }
        Color panelColor = UIUtils.UIColors.nearBlack;

        // The video fills the 282-wide border less 6 on each side: 6 + 270 + 6 = 282. Its source
        // starts as None.
        Content<Key, NativeBitmapImage> video = named("marketingVideo", Content<Key, NativeBitmapImage>.NewVideo(createNewContainer<Key, NativeBitmapImage>(), new Video(new BehaviorSubject<FSharpOption<string>>(null), new Subject<Unit>(), new Subject<TimeSpan>())), 6.0, 6.0, 270.0, 152.0);
        // The button spans 10 to 272 across and 282 to 314 down, inside the 324-high border. Its
        // text sits 7 below the top of the 32-high button.
        Content<Key, NativeBitmapImage> buyButton = grid("buyButtonBorder", 10.0, 282.0, 262.0, 32.0,
            text("activateButtonTextBlock", 0.0, 7.0, 262.0, 14.0, UIUtils.UIColors.white, false));
        getContentContainer(buyButton).cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
        // This lookup works only because text has already stored activateButtonTextBlock in
        // contents.
        getTextBlock<NativeBitmapImage, Key>(new PopupContentByName<Key, NativeBitmapImage>(contents), "activateButtonTextBlock").textAlignment.OnNext(TextAlignment.Centre);
        Content<Key, NativeBitmapImage> learnMore = text("learnMoreTextBlock", 10.0, 256.0, 0.0, 12.0, UIUtils.UIColors.cyan, false);
        getContentContainer(learnMore).cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
        // Top to bottom in the border: the video spans 6 to 158, the name starts at 166, the
        // description at 192, learn-more at 256 and the button at 282.
        Content<Key, NativeBitmapImage> border = grid("border", 3.0, 0.0, 282.0, 324.0,
            video,
            text("nameTextBlock", 10.0, 166.0, 262.0, 16.0, UIUtils.UIColors.white, false),
            text("textTextBlock", 10.0, 192.0, 262.0, 12.0, UIUtils.UIColors.gray, true),
            learnMore,
            buyButton);
        getContentContainer(border).background.OnNext(FSharpOption<Color>.Some(panelColor));
        // The arrows are 3 wide at left 0 and left 284, on either side of the border, which spans
        // 3 to 285. The popup is therefore 3 + 282 + 3 = 288 wide.
        Content<Key, NativeBitmapImage> leftArrow = grid("leftArrowPolygon", 0.0, 44.0, 3.0, 16.0);
        getContentContainer(leftArrow).background.OnNext(FSharpOption<Color>.Some(panelColor));
        Content<Key, NativeBitmapImage> rightArrow = grid("rightArrowPolygon", 284.0, 44.0, 3.0, 16.0);
        getContentContainer(rightArrow).background.OnNext(FSharpOption<Color>.Some(panelColor));
        // All the values are zero, so alignmentGrid gets no offset and no set width or height.
        Content<Key, NativeBitmapImage> alignment = grid("alignmentGrid", 0.0, 0.0, 0.0, 0.0, border, leftArrow, rightArrow);
        // The popup is placed at margin (576, 58) and is 288 by 324. It is set to clip and to
        // start invisible just below.
        Content<Key, NativeBitmapImage> proToolMarketingPopup = grid("proToolMarketingPopup", 576.0, 58.0, 288.0, 324.0, alignment);
        Container<Key, NativeBitmapImage> popupContainer = getContentContainer(proToolMarketingPopup);
        popupContainer.clipToBounds.OnNext(true);
        popupContainer.visible.OnNext(false);

        FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent = new PopupContentByName<Key, NativeBitmapImage>(contents);
        FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer = new PopupContainerByName<Key, NativeBitmapImage>(contents);
        // Starts true. CanFitRightSetter updates it from showOnRightObv, and PopupShowHandler is
        // given the cell.
        var canMenuFitRightVal = new FSharpRef<bool>(true);
        // None means no pro button is shown. The controller's ShowMenuSetter and HideMenuSetter
        // write this subject.
        var showMenu = new BehaviorSubject<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>>(null);
        robustSubscribe(new CanFitRightSetter(canMenuFitRightVal), pars.showOnRightObv);
        robustSubscribe(new PopupSideChangeHandler<NativeBitmapImage, Key>(proToolMarketingPopup, getContainer), pars.showOnRightObv);
        // Invoked once now, with the unit value null; it is not subscribed to anything.
        new BindPopupEventsHandler<NativeBitmapImage, Key>(pars, proToolMarketingPopup, getContent, getContainer).Invoke(null);
        // The button text follows both showMenu and the language: once both have values,
        // combineLatest emits on a change to either.
        robustSubscribe(new ButtonTextUpdater<NativeBitmapImage, Key>(getContent), combineLatest(showMenu, pars.lang));
        robustSubscribe(new PopupLabelUpdater<NativeBitmapImage, Key>(getContent), UIUtils.langMap(pars.lang));
        // The clip loops: when it ends it starts again from the beginning.
        robustSubscribe(new VideoSeekHandler<NativeBitmapImage, Key>(getContent), getVideo<NativeBitmapImage, Key>(getContent, "marketingVideo").mediaEnded);
        // Entering the popup calls pars.mouseEnterAction through MouseInvokeHandler.
        robustSubscribe(new MouseInvokeHandler(pars.mouseEnterAction), popupContainer.mouseEnter);
        // Showing follows the UI scale as well as showMenu. The show handler is given the popup,
        // both lookups and the fit-right cell.
        robustSubscribe(new PopupShowHandler<NativeBitmapImage, Key>(pars, proToolMarketingPopup, getContent, getContainer, canMenuFitRightVal), combineLatest(pars.uiScale, showMenu));
        // The show and hide setters are given only showMenu; everything else reacts to that
        // subject.
        return new PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage>(proToolMarketingPopup, new ShowMenuSetter<NativeBitmapImage>(showMenu), new HideMenuSetter<NativeBitmapImage>(showMenu), AlwaysFalseFunc.Instance);
    }
}

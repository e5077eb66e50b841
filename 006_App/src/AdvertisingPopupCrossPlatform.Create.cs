/*
 * Builds the advert popup's content tree by name and wires it to reactive state. The named, grid
 * and text local functions place each element and record it in one shared dictionary.
 * AdContentByName and AdContainerByName look elements up in that dictionary by name when called.
 * The getTextBlock, getImage and getVideo helpers unwrap a looked-up element as one expected kind.
 * Shared subjects and ref cells created at the end carry visibility, the click action, the side
 * and the current advert between the subscribed handlers.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using static EpicPenCommonUtils.Utils;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Lang = ViewModel.Lang;
using Media = ViewModel.Advertising.Media;

// The advert popup: when the advertising view model sends an advert, it slides out beside the
// toolbar with the advert's image or video and its text; a click on the media or the action
// button opens the advert's link, the close button hides it. createAdvertisingPopup builds its
// content tree and joins the closures of AdvertisingPopupCrossPlatform.cs.
public static partial class AdvertisingPopupCrossPlatform
{
    /// <summary>
    /// The text block of a named TextBlock content.
    /// </summary>
    internal static TextBlock getTextBlock<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string name)
    {
        // Throws MatchFailureException when the name resolves to any other kind of content, so a
        // caller that passes the wrong name fails loudly instead of getting null.
        if (getContent.Invoke(name) is Content<Key, NativeBitmapImage>.TextBlock textBlock)
        {
            return textBlock.Item2;
        }
        throw new MatchFailureException("AdvertisingPopupCrossPlatform.fs", 0, 0);
    }

    /// <summary>
    /// The image subject of a named Image content.
    /// </summary>
    internal static BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> getImage<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string name)
    {
        // Same pattern as getTextBlock, but for the Image case: the returned BehaviorSubject is
        // the image's current bitmap, where null means no image.
        if (getContent.Invoke(name) is Content<Key, NativeBitmapImage>.Image image)
        {
            return image.Item2;
        }
        throw new MatchFailureException("AdvertisingPopupCrossPlatform.fs", 0, 0);
    }

    /// <summary>
    /// The video of a named Video content.
    /// </summary>
    internal static Video getVideo<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string name)
    {
        // Same pattern for the Video case; a mismatched kind throws MatchFailureException.
        if (getContent.Invoke(name) is Content<Key, NativeBitmapImage>.Video video)
        {
            return video.Item2;
        }
        throw new MatchFailureException("AdvertisingPopupCrossPlatform.fs", 0, 0);
    }

    /// <summary>
    /// Name lookup over the popup's dictionary. It holds the dictionary itself, so entries added
    /// after construction are still found.
    /// </summary>
    [Serializable]
    internal sealed class AdContentByName<Key, NativeBitmapImage> : FSharpFunc<string, Content<Key, NativeBitmapImage>>
    {
        public Dictionary<string, Content<Key, NativeBitmapImage>> contents;

        internal AdContentByName(Dictionary<string, Content<Key, NativeBitmapImage>> contents)
        {
            this.contents = contents;
        }

        public override Content<Key, NativeBitmapImage> Invoke(string name)
        {
            // The Dictionary indexer throws KeyNotFoundException for a name never passed to named.
            return contents[name];
        }
    }

    /// <summary>
    /// Like AdContentByName, but it returns the layout container of the named element rather than
    /// the element.
    /// </summary>
    [Serializable]
    internal sealed class AdContainerByName<Key, NativeBitmapImage> : FSharpFunc<string, Container<Key, NativeBitmapImage>>
    {
        public Dictionary<string, Content<Key, NativeBitmapImage>> contents;

        internal AdContainerByName(Dictionary<string, Content<Key, NativeBitmapImage>> contents)
        {
            this.contents = contents;
        }

        public override Container<Key, NativeBitmapImage> Invoke(string name)
        {
            return getContentContainer(contents[name]);
        }
    }

    /// <summary>
    /// Builds the whole tree first and subscribes the handlers afterwards, so every lookup by name
    /// succeeds once a subscription starts delivering values.
    /// </summary>
    public static PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage> createAdvertisingPopup<Key, NativeBitmapImage>(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars)
    {
        var contents = new Dictionary<string, Content<Key, NativeBitmapImage>>();
        // Pins the element to the top-left of its parent at (left, top) and gives it a name. It
        // then stores the element under that name, so a reused name replaces the earlier entry.
        Content<Key, NativeBitmapImage> named(string name, Content<Key, NativeBitmapImage> content, double left, double top, double width, double height)
        {
            Container<Key, NativeBitmapImage> container = getContentContainer(content);
            container.name.OnNext(FSharpOption<string>.Some(name));
            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            container.verticalAlignment.OnNext(VerticalAlignment.Top);
            container.margin.OnNext(new Tuple<double, double, double, double>(left, top, 0.0, 0.0));
            // A size of 0 or less becomes None, which leaves the size unset. The text helper
            // passes a height of 0 for this reason, so labels get no fixed height.
            container.width.OnNext(width > 0.0 ? FSharpOption<double>.Some(width) : null);
            container.height.OnNext(height > 0.0 ? FSharpOption<double>.Some(height) : null);
            contents[name] = content;
            return content;
        }
        Content<Key, NativeBitmapImage> grid(string name, double left, double top, double width, double height, params Content<Key, NativeBitmapImage>[] children) =>
            named(name, Content<Key, NativeBitmapImage>.NewGrid(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(children)), left, top, width, height);
        Content<Key, NativeBitmapImage> text(string name, double left, double top, double width, double fontSize)
        {
            TextBlock textBlock = createNewTextBlock();
            textBlock.fontSize.OnNext(fontSize);
            textBlock.color.OnNext(UIUtils.UIColors.white);
            textBlock.textAlignment.OnNext(TextAlignment.Centre);
            return named(name, Content<Key, NativeBitmapImage>.NewTextBlock(createNewContainer<Key, NativeBitmapImage>(), textBlock), left, top, width, 0.0);
        }

        // The image and the video both fill the same 240 x 135 box at the media grid's origin, and
        // both start empty.
        Content<Key, NativeBitmapImage> image = named("advertisingImage", Content<Key, NativeBitmapImage>.NewImage(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null)), 0.0, 0.0, 240.0, 135.0);
        Content<Key, NativeBitmapImage> video = named("advertisingVideo", Content<Key, NativeBitmapImage>.NewVideo(createNewContainer<Key, NativeBitmapImage>(), new Video(new BehaviorSubject<FSharpOption<string>>(null), new Subject<Unit>(), new Subject<TimeSpan>())), 0.0, 0.0, 240.0, 135.0);
        // Layout arithmetic: the media spans 12 to 147 vertically, and the buttons start at 155,
        // leaving an 8-unit gap. The action button spans x 12 to 212 and the close button spans
        // 220 to 252, which leaves 12 units to the 264-wide edge. The buttons end at 185, and 185
        // + 12 = 197 gives the panel height.
        Content<Key, NativeBitmapImage> media = grid("mediaGrid", 12.0, 12.0, 240.0, 135.0, image, video);
        Content<Key, NativeBitmapImage> action = grid("actionButtonGrid", 12.0, 155.0, 200.0, 30.0, text("actionTextBlock", 0.0, 7.0, 200.0, 13.0));
        Content<Key, NativeBitmapImage> close = grid("closeButtonGrid", 220.0, 155.0, 32.0, 30.0, text("closeTextBlock", 0.0, 5.0, 32.0, 14.0));
        // Looks up the close label through a temporary lookup over the same dictionary, which
        // works because closeTextBlock was stored by the text call above.
        getTextBlock<Key, NativeBitmapImage>(new AdContentByName<Key, NativeBitmapImage>(contents), "closeTextBlock").text.OnNext("\u00d7");
        foreach (Content<Key, NativeBitmapImage> button in new[] { media, action, close })
        {
            getContentContainer(button).cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
        }
        Content<Key, NativeBitmapImage> panel = grid("borderGrid", 0.0, 0.0, 264.0, 197.0, media, action, close);
        getContentContainer(panel).background.OnNext(FSharpOption<Color>.Some(UIUtils.UIColors.nearBlack));
        Content<Key, NativeBitmapImage> clipping = grid("clippingGrid", 0.0, 0.0, 264.0, 197.0, panel);
        getContentContainer(clipping).clipToBounds.OnNext(true);
        // The starting left margin is 580 - 264 = 316, which puts the popup's right edge at 580.
        // The popup starts hidden.
        Content<Key, NativeBitmapImage> advertisingPopup = grid("advertisingPopup", 580.0 - 264.0, 80.0, 264.0, 197.0, clipping);
        getContentContainer(advertisingPopup).visible.OnNext(false);

        FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent = new AdContentByName<Key, NativeBitmapImage>(contents);
        FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer = new AdContainerByName<Key, NativeBitmapImage>(contents);
        // This single flag is shared by the visibility setter, the event binder, the media updater
        // and the returned show and hide actions.
        var visible = new BehaviorSubject<bool>(false);
        // The click action starts as a no-op. The same ref cell goes to the event binder and to
        // the advert handler, so an action stored by one is what the other invokes.
        var click = new FSharpRef<FSharpFunc<Unit, Unit>>(NoOpAction.Instance);
        var showOnRightRef = new FSharpRef<bool>(true);
        var currentAdMedia = new BehaviorSubject<FSharpOption<Media>>(null);
        var currentAdText = new BehaviorSubject<FSharpOption<Tuple<Microsoft.FSharp.Collections.FSharpList<Tuple<Lang, string>>, string>>>(null);
        robustSubscribe(new PopupVisibilitySetter<Key, NativeBitmapImage>(advertisingPopup), visible);
        // Invoked once, right away, to attach the container events.
        new PopupEventBinder<Key, NativeBitmapImage>(getContainer, click, visible).Invoke(null);
        robustSubscribe(new PopupMarginUpdater<Key, NativeBitmapImage>(advertisingPopup, showOnRightRef), pars.showOnRightObv);
        // choose with the identity function drops None texts. Combining the result with the
        // language map re-resolves the text when either the advert text or the language changes.
        robustSubscribe(new AdTextUpdater<Key, NativeBitmapImage>(pars, getContent), ObservableModule.combineLatest(ObservableModule.choose(AdTextOptionIdentity.Instance, currentAdText), UIUtils.langMap(pars.lang)));
        // Media updates need all three inputs, so nothing is emitted until visible, uiScale and
        // currentAdMedia have each produced a value.
        robustSubscribe(new AdMediaUpdater<Key, NativeBitmapImage>(pars, getContent, getContainer), ObservableModule.combineLatest(visible, ObservableModule.combineLatest(pars.uiScale, currentAdMedia)));
        robustSubscribe(new MouseUnitHandler(pars.adMouseEnterAction), getContentContainer(advertisingPopup).mouseEnter);
        // Subscribed last, after the handlers above that react to the subjects and refs this
        // handler writes to.
        robustSubscribe(new AdvertisementUpdateHandler<Key, NativeBitmapImage>(pars, getContainer, advertisingPopup, click, visible, showOnRightRef, currentAdMedia, currentAdText), pars.adViewModelRef.Advertisment);
        // The caller gets the root element plus show and hide actions, both of which act only
        // through the visible subject.
        return new PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage>(advertisingPopup, new ShowPopupAction(visible), new HidePopupAction(visible));
    }
}

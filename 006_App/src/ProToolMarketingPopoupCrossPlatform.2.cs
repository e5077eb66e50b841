/*
 * Builds the behaviour of a product marketing popup as F# function objects that look up named
 * popup elements and push values into their reactive subjects. Three getter classes turn one
 * name-to-content lookup into typed lookups for text blocks, image subjects and videos, and the
 * action classes close over those lookups plus the params record. A selection flows into
 * ShowPopupOnSelection, which chooses a video file, places the arrows, shows the popup and
 * animates it in, while a delayed async step makes the video opaque 200 ms later. A shared
 * FSharpRef<bool>, written by SetCanMenuFitRight and read at selection time, decides whether the
 * slide-in animations are added. Click handlers run a step that ignores the mouse args, then hide,
 * then the follow-up action.
 */
using System;
using System.IO;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using FSharp.Control.Reactive;
using static CrossPlatformUI;
using static MelriTraCommonUtils.Utils;
using static PopupCommon;
using static ToolbarButtonUtils;

/// <summary>
/// Each nested class derives from FSharpFunc, so an instance can be passed wherever an F# function
/// value is expected. Those typed to return Unit return null, which is how F# represents the unit
/// value at runtime.
/// </summary>
public static class ProToolMarketingPopoupCrossPlatform
{
    /// <summary>
    /// Narrows the general name-to-Content lookup to text blocks. The result is bound to a
    /// TextBlock reference, so every name passed to it must refer to text-block content.
    /// </summary>
    internal sealed class TextBlockGetter<NativeBitmapImage, Key> : FSharpFunc<string, TextBlock>
    {
        public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

        internal TextBlockGetter(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent)
        {
            this.getContent = getContent;
        }

        /// <summary>
        /// Looks up the name, then unwraps the TextBlock case. Its second item is the element; the
        /// first item is not used here.
        /// </summary>
        public override TextBlock Invoke(string str)
        {
            Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
            if (content.IsTextBlock)
            {
                Content<Key, NativeBitmapImage>.TextBlock tb = (Content<Key, NativeBitmapImage>.TextBlock)content;
                TextBlock tb2 = tb.Item2;
                return tb2;
            }
            // Any other content kind for this name ends in a MatchFailureException rather than a
            // null result, so a wrong name fails as soon as it is looked up.
            throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Popups\\ProToolMarketingPopup.fs", 28, 33);
        }
    }

    /// <summary>
    /// Same narrowing as TextBlockGetter, but for the Image case. It returns the BehaviorSubject
    /// that holds the optional bitmap, so callers can push Some image or None into it.
    /// </summary>
    internal sealed class ImageSubjectGetter<NativeBitmapImage, Key> : FSharpFunc<string, System.Reactive.Subjects.BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>>
    {
        public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

        internal ImageSubjectGetter(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent)
        {
            this.getContent = getContent;
        }

        /// <summary>
        /// Throws MatchFailureException when the named content is not an image.
        /// </summary>
        public override System.Reactive.Subjects.BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> Invoke(string str)
        {
            Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
            if (content.IsImage)
            {
                Content<Key, NativeBitmapImage>.Image tb = (Content<Key, NativeBitmapImage>.Image)content;
                System.Reactive.Subjects.BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> tb2 = tb.Item2;
                return tb2;
            }
            throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Popups\\ProToolMarketingPopup.fs", 29, 29);
        }
    }

    /// <summary>
    /// Narrows the lookup to Video content. ShowPopupOnSelection and PlayVideoFromStart use it to
    /// reach the "marketingVideo" element's source and seek subjects.
    /// </summary>
    internal sealed class VideoGetter<NativeBitmapImage, Key> : FSharpFunc<string, Video>
    {
        public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

        internal VideoGetter(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent)
        {
            this.getContent = getContent;
        }

        /// <summary>
        /// Throws MatchFailureException when the named content is not a video.
        /// </summary>
        public override Video Invoke(string str)
        {
            Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
            if (content.IsVideo)
            {
                Content<Key, NativeBitmapImage>.Video tb = (Content<Key, NativeBitmapImage>.Video)content;
                Video tb2 = tb.Item2;
                return tb2;
            }
            throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Popups\\ProToolMarketingPopup.fs", 32, 29);
        }
    }

    /// <summary>
    /// Hides the whole popup by pushing false into the visible subject of the popup's own content
    /// container. Both click chains use it before they open a page.
    /// </summary>
    internal sealed class HidePopupAction<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
    {
        public Content<Key, NativeBitmapImage> proToolMarketingPopup;

        internal HidePopupAction(Content<Key, NativeBitmapImage> proToolMarketingPopup)
        {
            this.proToolMarketingPopup = proToolMarketingPopup;
        }

        /// <summary>
        /// The unit argument is ignored, so this is safe to chain after any step whose result is
        /// unit.
        /// </summary>
        public override Unit Invoke(Unit _arg1)
        {
            getContentContainer(proToolMarketingPopup).visible.OnNext(false);
            return null;
        }
    }

    /// <summary>
    /// Chooses which side the popup sits on. The argument selects the arrow shown and the popup's
    /// left margin.
    /// </summary>
    internal sealed class ShowArrowsAction<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
    {
        public Content<Key, NativeBitmapImage> proToolMarketingPopup;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal ShowArrowsAction(Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.proToolMarketingPopup = proToolMarketingPopup;
            this.getContainer = getContainer;
        }

        /// <summary>
        /// The two arrows always get opposite values, so exactly one of them is visible after this
        /// runs.
        /// </summary>
        public override Unit Invoke(bool showOnRight)
        {
            getContainer.Invoke("leftArrowPolygon").visible.OnNext(showOnRight);
            getContainer.Invoke("rightArrowPolygon").visible.OnNext(!showOnRight);
            // Margins are (left, top, right, bottom). For example, true gives (576, 58, 0, 0) with
            // the left arrow shown, and false gives (250, 58, 0, 0) with the right arrow shown.
            getContentContainer(proToolMarketingPopup).margin.OnNext(new Tuple<double, double, double, double>(showOnRight ? 576 : 250, 58, 0, 0));
            return null;
        }
    }

    /// <summary>
    /// Maps the buy button's pointer state to its background color. A stateless singleton is enough
    /// because the mapping uses only its argument.
    /// </summary>
    internal sealed class BuyButtonColorMapper : FSharpFunc<UIUtils.ButtonState, Color>
    {
        internal BuyButtonColorMapper()
        {
        }

        /// <summary>
        /// Normal gives green and MouseIsOver gives magenta. Every other state, whatever
        /// ButtonState defines beyond those two, falls through to gray.
        /// </summary>
        public override Color Invoke(UIUtils.ButtonState _arg1)
        {
            if (_arg1.IsNormal)
            {
                return UIUtils.UIColors.green;
            }
            if (_arg1.IsMouseIsOver)
            {
                return UIUtils.UIColors.magenta;
            }
            return UIUtils.UIColors.gray;
        }

        internal static readonly BuyButtonColorMapper BuyColorMapperInstance = new BuyButtonColorMapper();
    }

    /// <summary>
    /// Pushes each color from the buy button's state stream into that button's background subject.
    /// </summary>
    internal sealed class BuyButtonBackgroundSetter<NativeBitmapImage, Key> : FSharpFunc<Color, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal BuyButtonBackgroundSetter(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(Color brush)
        {
            // The background subject takes an option, so the color is wrapped in Some. None is
            // never sent from here, so the background is never cleared by this setter.
            getContainer.Invoke("buyButtonBorder").background.OnNext(FSharpOption<Color>.Some(brush));
            return null;
        }
    }

    /// <summary>
    /// Same pattern as BuyButtonColorMapper, but the resting color is cyan. Hover is still magenta
    /// and any other state is still gray.
    /// </summary>
    internal sealed class LearnMoreColorMapper : FSharpFunc<UIUtils.ButtonState, Color>
    {
        internal LearnMoreColorMapper()
        {
        }

        public override Color Invoke(UIUtils.ButtonState _arg2)
        {
            if (_arg2.IsNormal)
            {
                return UIUtils.UIColors.cyan;
            }
            if (_arg2.IsMouseIsOver)
            {
                return UIUtils.UIColors.magenta;
            }
            return UIUtils.UIColors.gray;
        }

        internal static readonly LearnMoreColorMapper LearnMoreColorMapperInstance = new LearnMoreColorMapper();
    }

    /// <summary>
    /// Applies the learn-more color to the text color of "learnMoreTextBlock". It goes through the
    /// text-block lookup, while its state stream comes from the container lookup of the same name.
    /// </summary>
    internal sealed class LearnMoreColorSetter : FSharpFunc<Color, Unit>
    {
        public FSharpFunc<string, TextBlock> getTextBlock;

        internal LearnMoreColorSetter(FSharpFunc<string, TextBlock> getTextBlock)
        {
            this.getTextBlock = getTextBlock;
        }

        public override Unit Invoke(Color brush)
        {
            getTextBlock.Invoke("learnMoreTextBlock").color.OnNext(brush);
            return null;
        }
    }

    /// <summary>
    /// Discards mouse args and returns unit. This lets the unit-taking hide action follow a mouse
    /// event in a chain.
    /// </summary>
    internal sealed class IgnoreMouseArgs : FSharpFunc<MouseArgs, Unit>
    {
        internal IgnoreMouseArgs()
        {
        }

        public override Unit Invoke(MouseArgs _arg1)
        {
            return null;
        }

        internal static readonly IgnoreMouseArgs IgnoreMouseArgsInstance = new IgnoreMouseArgs();
    }

    /// <summary>
    /// Composes two functions: func1 runs first and its unit result is passed to func2. With
    /// IgnoreMouseArgs as func1, a mouse-up simply triggers func2.
    /// </summary>
    internal sealed class LearnMoreHideChain : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<MouseArgs, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal LearnMoreHideChain(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            // The order matters: func1 is evaluated before func2 is invoked. In a nested chain,
            // the inner hide therefore runs before the outer follow-up action.
            return func2.Invoke(func1.Invoke(x));
        }
    }

    /// <summary>
    /// Same composition shape. In the setup it wraps the learn-more hide chain, so a click hides
    /// the popup first and then calls openMoreInfo.
    /// </summary>
    internal sealed class LearnMoreNextChain : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<MouseArgs, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal LearnMoreNextChain(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            return func2.Invoke(func1.Invoke(x));
        }
    }

    /// <summary>
    /// A separate no-op like IgnoreMouseArgs, used as the first step of the buy-button chain.
    /// </summary>
    internal sealed class IgnoreBuyMouseArgs : FSharpFunc<MouseArgs, Unit>
    {
        internal IgnoreBuyMouseArgs()
        {
        }

        public override Unit Invoke(MouseArgs _arg1)
        {
            return null;
        }

        internal static readonly IgnoreBuyMouseArgs IgnoreBuyMouseArgsInstance = new IgnoreBuyMouseArgs();
    }

    /// <summary>
    /// Composes the ignore step with hide for the buy button. The result is wrapped again by
    /// BuyTrialChain.
    /// </summary>
    internal sealed class BuyHideChain : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<MouseArgs, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal BuyHideChain(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            return func2.Invoke(func1.Invoke(x));
        }
    }

    /// <summary>
    /// Opens the free-trial page through the caller-supplied openUrl function. This class opens no
    /// browser itself.
    /// </summary>
    internal sealed class OpenTrialPage<Key> : FSharpFunc<Unit, Unit>
    {
        public CreateProToolMarketingPopupParams<Key> pars;

        internal OpenTrialPage(CreateProToolMarketingPopupParams<Key> pars)
        {
            this.pars = pars;
        }

        public override Unit Invoke(Unit _arg1)
        {
            string trialPage = URLs.MelriTraTrialPage;
            // The marketing-popup free-trial ref is added to the trial page URL before it is
            // opened. Its result is passed straight through as this function's unit result.
            string url = URLs.AddRefToURL(URLs.Refs.MarketingPopupFreeTrial, trialPage);
            return pars.openUrl.Invoke(url);
        }
    }

    /// <summary>
    /// Outer buy-click chain: the hide chain runs first, then OpenTrialPage. A mouse-up on the buy
    /// button hides the popup and then opens the trial URL.
    /// </summary>
    internal sealed class BuyTrialChain : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<MouseArgs, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal BuyTrialChain(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            return func2.Invoke(func1.Invoke(x));
        }
    }

    /// <summary>
    /// Wires the interactive parts once: hover colors for the buy button and the learn-more text,
    /// and mouse-up handlers for both. Running it again would add a second set of subscriptions on
    /// the same subjects.
    /// </summary>
    internal sealed class ProMarketingPopupSetup<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
    {
        public CreateProToolMarketingPopupParams<Key> pars;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpFunc<string, TextBlock> getTextBlock;
        public FSharpFunc<Unit, Unit> hide;

        internal ProMarketingPopupSetup(CreateProToolMarketingPopupParams<Key> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<string, TextBlock> getTextBlock, FSharpFunc<Unit, Unit> hide)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            this.getTextBlock = getTextBlock;
            this.hide = hide;
        }

        /// <summary>
        /// Every element name used below must exist in the popup's content. The getters throw a
        /// match failure for a name whose content has the wrong kind.
        /// </summary>
        public override Unit Invoke(Unit _arg1)
        {
            Container<Key, NativeBitmapImage> buyButton = getContainer.Invoke("buyButtonBorder");
            // Derives a button-state subject from the container's input. Because it is a
            // BehaviorSubject, the mapped color stream gets a current state as soon as it is
            // subscribed.
            System.Reactive.Subjects.BehaviorSubject<UIUtils.ButtonState> buyButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(buyButton);
            IObservable<Color> buyButtonColor = ObservableModule.map<UIUtils.ButtonState, Color>(BuyButtonColorMapper.BuyColorMapperInstance, buyButtonState);
            // Subscribing applies the buy button's background right away and again on each state
            // change.
            robustSubscribe<Color>(new BuyButtonBackgroundSetter<NativeBitmapImage, Key>(getContainer), buyButtonColor);

            // The learn-more element is reached as a Container here for its input state. Its text
            // color is then set through the TextBlock lookup of the same name.
            Container<Key, NativeBitmapImage> learnMore = getContainer.Invoke("learnMoreTextBlock");
            System.Reactive.Subjects.BehaviorSubject<UIUtils.ButtonState> learnMoreState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(learnMore);
            IObservable<Color> learnMoreColor = ObservableModule.map<UIUtils.ButtonState, Color>(LearnMoreColorMapper.LearnMoreColorMapperInstance, learnMoreState);
            robustSubscribe<Color>(new LearnMoreColorSetter(getTextBlock), learnMoreColor);

            // Inner chain: ignore the mouse args, then hide the popup.
            FSharpFunc<MouseArgs, Unit> learnMoreHide = new LearnMoreHideChain(IgnoreMouseArgs.IgnoreMouseArgsInstance, hide);
            // The outer chain runs the hide chain and then pars.openMoreInfo, so more-info opens
            // only after the popup has been hidden.
            FSharpFunc<MouseArgs, Unit> learnMoreClick = new LearnMoreNextChain(learnMoreHide, pars.openMoreInfo);
            robustSubscribe<MouseArgs>(learnMoreClick, getContainer.Invoke("learnMoreTextBlock").mouseUp);

            // The buy button gets the same hide-then-act shape, with OpenTrialPage as the final
            // step.
            FSharpFunc<MouseArgs, Unit> buyHide = new BuyHideChain(IgnoreBuyMouseArgs.IgnoreBuyMouseArgsInstance, hide);
            FSharpFunc<MouseArgs, Unit> buyClick = new BuyTrialChain(buyHide, new OpenTrialPage<Key>(pars));
            // Handlers react to mouseUp, so a press that is released elsewhere does not count as a
            // click on this element.
            robustSubscribe<MouseArgs>(buyClick, getContainer.Invoke("buyButtonBorder").mouseUp);
            return null;
        }
    }

    /// <summary>
    /// Records whether the menu fits to the right in a reference cell shared with
    /// ShowPopupOnSelection. The cell is read only when a selection arrives, so an update takes
    /// effect on the next selection.
    /// </summary>
    internal sealed class SetCanMenuFitRight : FSharpFunc<bool, Unit>
    {
        public FSharpRef<bool> canMenuFitRightVal;

        internal SetCanMenuFitRight(FSharpRef<bool> canMenuFitRightVal)
        {
            this.canMenuFitRightVal = canMenuFitRightVal;
        }

        public override Unit Invoke(bool s)
        {
            // The value is overwritten with no history kept; only the latest value matters.
            canMenuFitRightVal.Value = s;
            return null;
        }
    }

    /// <summary>
    /// Refreshes the name and description text for the current selection and language. It takes the
    /// two values as one tuple.
    /// </summary>
    internal sealed class SetPopupTexts<NativeBitmapImage> : FSharpFunc<Tuple<FSharpOption<ProButtonParams<NativeBitmapImage>>, ViewModel.Lang>, Unit>
    {
        public FSharpFunc<string, TextBlock> getTextBlock;

        internal SetPopupTexts(FSharpFunc<string, TextBlock> getTextBlock)
        {
            this.getTextBlock = getTextBlock;
        }

        public override Unit Invoke(Tuple<FSharpOption<ProButtonParams<NativeBitmapImage>>, ViewModel.Lang> tupledArg)
        {
            FSharpOption<ProButtonParams<NativeBitmapImage>> selectedSoftwareParams = tupledArg.Item1;
            ViewModel.Lang selectedLanguage = tupledArg.Item2;
            // An F# None option is null at runtime. With no selection the texts are left as they
            // were, because hiding is handled by ShowPopupOnSelection.
            if (selectedSoftwareParams != null)
            {
                ProButtonParams<NativeBitmapImage> p = selectedSoftwareParams.Value;
                // UIStrings.getString picks the string for the selected language from the params'
                // localized value. The same is done for the body text on the next line.
                getTextBlock.Invoke("nameTextBlock").text.OnNext(UIStrings.getString(selectedLanguage, p.name));
                getTextBlock.Invoke("textTextBlock").text.OnNext(UIStrings.getString(selectedLanguage, p.text));
                return null;
            }
            return null;
        }
    }

    /// <summary>
    /// Receives a string-picker function, already tied to a language, and applies it to two fixed
    /// localized string lists.
    /// </summary>
    internal sealed class SetLearnMoreStrings : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
    {
        public FSharpFunc<string, TextBlock> getTextBlock;

        internal SetLearnMoreStrings(FSharpFunc<string, TextBlock> getTextBlock)
        {
            this.getTextBlock = getTextBlock;
        }

        public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
        {
            // The learn-more link and the activate button's label are set together, so both always
            // use the same picker.
            getTextBlock.Invoke("learnMoreTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_clickhereformoreinfo));
            getTextBlock.Invoke("activateButtonTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_tryforfree));
            return null;
        }
    }

    /// <summary>
    /// Restarts the marketing video by asking it to seek and play.
    /// </summary>
    internal sealed class PlayVideoFromStart : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Video> getVideo;

        internal PlayVideoFromStart(FSharpFunc<string, Video> getVideo)
        {
            this.getVideo = getVideo;
        }

        public override Unit Invoke(Unit _arg2)
        {
            // The seek target is 1 ms, not zero, so playback starts from just past the beginning.
            getVideo.Invoke("marketingVideo").seekToAndPlay.OnNext(TimeSpan.FromMilliseconds(1));
            return null;
        }
    }

    /// <summary>
    /// Wraps a string-to-string function and forwards each call to it unchanged.
    /// </summary>
    internal sealed class StringTransform : FSharpFunc<string, string>
    {
        public FSharpFunc<string, string> Transform;

        internal StringTransform(FSharpFunc<string, string> transform)
        {
            Transform = transform;
        }

        public override string Invoke(string arg)
        {
            return Transform.Invoke(arg);
        }
    }

    /// <summary>
    /// Wraps a curried two-argument formatter. Applying the first argument returns a
    /// StringTransform that waits for the second.
    /// </summary>
    internal sealed class PathFormatter : FSharpFunc<string, FSharpFunc<string, string>>
    {
        public FSharpFunc<string, FSharpFunc<string, string>> Formatter;

        internal PathFormatter(FSharpFunc<string, FSharpFunc<string, string>> formatter)
        {
            Formatter = formatter;
        }

        /// <summary>
        /// Partial application: for the "%s%s.mp4" formatter, Invoke("a") returns a function that
        /// maps "b" to "ab.mp4".
        /// </summary>
        public override FSharpFunc<string, string> Invoke(string arg)
        {
            FSharpFunc<string, string> transform = Formatter.Invoke(arg);
            return new StringTransform(transform);
        }
    }

    /// <summary>
    /// Makes the video element fully opaque, undoing the opacity 0 set by ShowPopupOnSelection.
    /// </summary>
    internal sealed class ShowVideoOpaque<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal ShowVideoOpaque(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(Unit _arg3)
        {
            getContainer.Invoke("marketingVideo").opacity.OnNext(1);
            return null;
        }
    }

    /// <summary>
    /// The async continuation of the delayed reveal. It does not touch the element; it passes
    /// ShowVideoOpaque to the dispatch observer and then finishes.
    /// </summary>
    internal sealed class ShowVideoAsync<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public CreateProToolMarketingPopupParams<Key> pars;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpAsyncBuilder Builder;

        internal ShowVideoAsync(CreateProToolMarketingPopupParams<Key> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpAsyncBuilder a)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            Builder = a;
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg3)
        {
            // Only the action is handed to dispatch here, so the opacity change happens wherever
            // that observer runs it, not inside the async step.
            pars.commonParams.dispatch.OnNext(new ShowVideoOpaque<NativeBitmapImage, Key>(getContainer));
            // Zero is the builder's empty unit computation, so the async ends right after
            // dispatching.
            return Builder.Zero();
        }
    }

    /// <summary>
    /// Runs computation and then passes its unit result to binder, inside the activation context
    /// given at start.
    /// </summary>
    internal sealed class AsyncBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
        public FSharpAsync<Unit> computation;
        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        internal AsyncBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
        {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
        }
    }

    /// <summary>
    /// Builds an async that sleeps 200 ms and then runs ShowVideoAsync. The video therefore stays
    /// transparent for about that long after a selection.
    /// </summary>
    internal sealed class DelayedShowVideo<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public CreateProToolMarketingPopupParams<Key> pars;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpAsyncBuilder Builder;

        internal DelayedShowVideo(CreateProToolMarketingPopupParams<Key> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpAsyncBuilder a)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            Builder = a;
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg3)
        {
            // The sleep does not block a thread; the bind below continues when it completes.
            FSharpAsync<Unit> computation1 = FSharpAsync.Sleep(200);
            FSharpFunc<Unit, FSharpAsync<Unit>> binder = new ShowVideoAsync<NativeBitmapImage, Key>(pars, getContainer, Builder);
            return AsyncPrimitives.MakeAsync<Unit>(new AsyncBind(computation1, binder));
        }
    }

    /// <summary>
    /// Identity over one optional animation spec. ListModule.Choose with identity keeps the Some
    /// entries and drops the None ones.
    /// </summary>
    internal sealed class AnimationIdentity<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>
    {
        internal AnimationIdentity()
        {
        }

        public override FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> Invoke(FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> x)
        {
            return Microsoft.FSharp.Core.Operators.Identity(x);
        }

        internal static readonly AnimationIdentity<NativeBitmapImage, Key> IdentityInstance = new AnimationIdentity<NativeBitmapImage, Key>();
    }

    /// <summary>
    /// Reacts to a (scale, selection) pair. With a selection it loads the video, positions the
    /// arrows, shows the popup and animates it in; with no selection it clears the video and hides
    /// the popup.
    /// </summary>
    internal sealed class ShowPopupOnSelection<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, FSharpOption<ProButtonParams<NativeBitmapImage>>>, Unit>
    {
        public CreateProToolMarketingPopupParams<Key> pars;
        public Content<Key, NativeBitmapImage> proToolMarketingPopup;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpFunc<string, Video> getVideo;
        public FSharpRef<bool> canMenuFitRightVal;

        internal ShowPopupOnSelection(CreateProToolMarketingPopupParams<Key> pars, Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<string, Video> getVideo, FSharpRef<bool> canMenuFitRightVal)
        {
            this.pars = pars;
            this.proToolMarketingPopup = proToolMarketingPopup;
            this.getContainer = getContainer;
            this.getVideo = getVideo;
            this.canMenuFitRightVal = canMenuFitRightVal;
        }

        public override Unit Invoke(Tuple<double, FSharpOption<ProButtonParams<NativeBitmapImage>>> tupledArg)
        {
            double scale = tupledArg.Item1;
            FSharpOption<ProButtonParams<NativeBitmapImage>> selectedSoftwareParams = tupledArg.Item2;
            // Strictly greater than 1.0, so a scale of exactly 1.0 uses the normal file. For
            // example, 1.5 or 2.0 both select @x2.
            bool is2X = scale > 1.0;
            if (selectedSoftwareParams != null)
            {
                ProButtonParams<NativeBitmapImage> b = selectedSoftwareParams.Value;
                // Formatter that joins the base path, an optional suffix and the .mp4 extension.
                FSharpFunc<string, FSharpFunc<string, string>> clo1 =
                    ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s.mp4"));
                string fileName = FSharpFunc<string, string>.InvokeFast<string>(new PathFormatter(clo1), b.path, is2X ? "@x2" : "");
                // Video files are looked for in a "video" folder under the application's base
                // directory.
                string videoPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "video", fileName);
                // When the file is missing, the source is set to None instead of a bad path, so
                // the video element is left empty.
                if (File.Exists(videoPath))
                    getVideo.Invoke("marketingVideo").source.OnNext(FSharpOption<string>.Some(videoPath));
                else
                    getVideo.Invoke("marketingVideo").source.OnNext(null);
                // The video is hidden before the delayed async makes it opaque again. Without this
                // step the new source would appear at once.
                getContainer.Invoke("marketingVideo").opacity.OnNext(0);

                FSharpAsyncBuilder a = ExtraTopLevelOperators.DefaultAsyncBuilder;
                FSharpAsync<Unit> computation = a.Delay<Unit>(new DelayedShowVideo<NativeBitmapImage, Key>(pars, getContainer, a));
                // Started without a cancellation token and not awaited, so this method returns
                // before the 200 ms delay ends. Each selection starts its own delayed reveal.
                FSharpAsync.Start(computation, null);

                // Each step in initialPosition moves the arrows 30 down. For example,
                // initialPosition 3 gives posY = 90 − 215 = −125, so both arrows get top margin
                // 259 − 125 = 134.
                double posY = (b.initialPosition * 30) - 215;
                getContainer.Invoke("leftArrowPolygon").margin.OnNext(new Tuple<double, double, double, double>(0, 259 + posY, 0, 13));
                // The right arrow's margin has a negative right value, −30. The left arrow's
                // margin has a bottom value of 13 instead.
                getContainer.Invoke("rightArrowPolygon").margin.OnNext(new Tuple<double, double, double, double>(284, 259 + posY, -30, 0));

                // The popup is made visible before the animation list is sent, so the width
                // animation runs on a shown element.
                getContentContainer(proToolMarketingPopup).visible.OnNext(true);

                var animate = getContainer.Invoke("alignmentGrid").animate;
                // The width always grows from 0 to 288. The two Left animations are added only
                // when the menu cannot fit on the right; otherwise they are None and are dropped
                // below.
                FSharpList<FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> animations = ListModule.OfArray(new[]
                {
                    Animation(getContentContainer(proToolMarketingPopup), AnimationType.Width, 0, 288),
                    canMenuFitRightVal.Value ? null : Animation(getContentContainer(proToolMarketingPopup), AnimationType.Left, 250 + 288, 250),
                    canMenuFitRightVal.Value ? null : Animation(getContainer.Invoke("border"), AnimationType.Left, -285, 3)
                });
                // Choose removes the None entries, so when the menu fits on the right only the
                // width animation is sent.
                animate.OnNext(ListModule.Choose(AnimationIdentity<NativeBitmapImage, Key>.IdentityInstance, animations));
                return null;
            }
            // No selection: the video source is cleared first and then the popup is hidden. Arrows
            // and animations are left alone.
            getVideo.Invoke("marketingVideo").source.OnNext(null);
            getContentContainer(proToolMarketingPopup).visible.OnNext(false);
            return null;
        }

        /// <summary>
        /// Packs one animation spec: target, property, Some start value, end value, and fixed
        /// timing and easing.
        /// </summary>
        private static FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> Animation(Container<Key, NativeBitmapImage> target, AnimationType type, double from, double to)
        {
            // Every spec lasts 120 ms with the NewExpodential(3) ease. The optional TimeSpan and
            // the trailing optional callback are both None.
            return FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(
                Tuple.Create(target, type, FSharpOption<double>.Some(from), to, (FSharpOption<TimeSpan>)null, new TimeSpan(0, 0, 0, 0, 120), AnimationEase.NewExpodential(3), (FSharpOption<FSharpFunc<Unit, Unit>>)null));
        }
    }

    /// <summary>
    /// A third no-op mouse handler, the same as IgnoreMouseArgs. It is a first step for
    /// ClosePopupChain.
    /// </summary>
    internal sealed class IgnoreVideoMouseArgs : FSharpFunc<MouseArgs, Unit>
    {
        internal IgnoreVideoMouseArgs()
        {
        }

        public override Unit Invoke(MouseArgs _arg1)
        {
            return null;
        }

        internal static readonly IgnoreVideoMouseArgs IgnoreVideoMouseArgsInstance = new IgnoreVideoMouseArgs();
    }

    /// <summary>
    /// Same func1-then-func2 composition as the other chains. Its result is unit.
    /// </summary>
    internal sealed class ClosePopupChain : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<MouseArgs, Unit> func1;
        public FSharpFunc<Unit, Unit> func2;

        internal ClosePopupChain(FSharpFunc<MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            return func2.Invoke(func1.Invoke(x));
        }
    }

    /// <summary>
    /// Selects a menu item by pushing Some(item) into the shared showMenu subject. Subscribers,
    /// including later ones through the BehaviorSubject, see the new selection.
    /// </summary>
    internal sealed class SetMenuSelection<NativeBitmapImage> : FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit>
    {
        public System.Reactive.Subjects.BehaviorSubject<FSharpOption<ProButtonParams<NativeBitmapImage>>> showMenu;

        internal SetMenuSelection(System.Reactive.Subjects.BehaviorSubject<FSharpOption<ProButtonParams<NativeBitmapImage>>> showMenu)
        {
            this.showMenu = showMenu;
        }

        public override Unit Invoke(ProButtonParams<NativeBitmapImage> a)
        {
            showMenu.OnNext(FSharpOption<ProButtonParams<NativeBitmapImage>>.Some(a));
            return null;
        }
    }

    /// <summary>
    /// Clears the selection by pushing None, which is null at runtime. Downstream,
    /// ShowPopupOnSelection treats this as hide.
    /// </summary>
    internal sealed class ClearMenuSelection<NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public System.Reactive.Subjects.BehaviorSubject<FSharpOption<ProButtonParams<NativeBitmapImage>>> showMenu;

        internal ClearMenuSelection(System.Reactive.Subjects.BehaviorSubject<FSharpOption<ProButtonParams<NativeBitmapImage>>> showMenu)
        {
            this.showMenu = showMenu;
        }

        public override Unit Invoke(Unit _arg1)
        {
            showMenu.OnNext(null);
            return null;
        }
    }

    /// <summary>
    /// A constant predicate: it always returns false, whatever its unit argument. A single shared
    /// instance is used.
    /// </summary>
    internal sealed class FalseProvider : FSharpFunc<Unit, bool>
    {
        internal FalseProvider()
        {
        }

        public override bool Invoke(Unit _arg1)
        {
            return false;
        }

        internal static readonly FalseProvider FalseInstance = new FalseProvider();
    }
}

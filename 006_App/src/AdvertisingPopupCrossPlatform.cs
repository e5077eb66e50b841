/*
 * Drives an advertising popup through reactive subjects and small function objects that share a
 * few pieces of state: a visible BehaviorSubject, a mutable click reference, a showOnRight flag,
 * and subjects holding the current ad's media and text. When an advertisement arrives,
 * AdvertisementUpdateHandler stores its media, collapses the clipping grid at once, re-points the
 * click reference at that ad, and starts a one-second async delay. The delay then posts
 * PopupShowAnimator to the window's dispatcher, which makes the popup visible and animates it
 * open. Button handlers read the click reference when the click happens, so they always act on the
 * most recent ad. Text and media updaters fill the text block, image and video elements as their
 * input streams emit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using static UIUtils;
using static UIUtils.UIColors;
using static CrossPlatformUI;

using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using static Microsoft.FSharp.Collections.ListModule;
using Microsoft.FSharp.Reflection;
using FSharp.Control.Reactive;

using Lang = ViewModel.Lang;
using Media = ViewModel.Advertising.Media;
using Advertisment = ViewModel.Advertising.Advertisment;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class AdvertisingPopupCrossPlatform
{
    /// <summary>
    /// Walks the list one node at a time and returns true at the first element equal to value under
    /// F# generic equality, or false once it reaches the empty list. For example, value En with
    /// list [De; En] fails on De, moves to the tail, and returns true on En. An empty list returns
    /// false at once.
    /// </summary>
    internal static bool ContainsLang<T>(Lang value, T e, FSharpList<Lang> xs1)
    {
        while (true)
        {
            // Only the empty list has a null TailOrNull, so this branch runs only while an element
            // remains.
            if (xs1.TailOrNull != null)
            {
                var list = xs1;

                var tail = list.TailOrNull;

                var head = list.HeadOrDefault;

                // The generic equality comparer compares union values by structure, so two
                // separately built equal Lang values still match.
                if (value.Equals(head, LanguagePrimitives.GenericEqualityComparer))
                {
                    return true;
                }

                // Reassigning the parameter and looping takes the place of recursion, so long
                // lists do not grow the stack.
                xs1 = tail;
            }

            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Does nothing when invoked; the single shared Instance serves wherever a unit-to-unit action
    /// is required.
    /// </summary>
    [Serializable]
    internal sealed class NoOpAction : FSharpFunc<Unit, Unit>
    {
        internal static readonly NoOpAction Instance = new NoOpAction();

        [DebuggerNonUserCode]
        internal NoOpAction()
        {
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Null is how the F# unit value appears here, so this is the normal empty result.
            return null;
        }
    }

    /// <summary>
    /// Pushes true into the shared visible subject, so anything subscribed to that subject receives
    /// the change.
    /// </summary>
    [Serializable]
    internal sealed class ShowPopupAction : FSharpFunc<Unit, Unit>
    {
        public BehaviorSubject<bool> visible;

        [DebuggerNonUserCode]
        internal ShowPopupAction(BehaviorSubject<bool> visible)
        {
            this.visible = visible;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            ((SubjectBase<bool>)visible).OnNext(true);

            return null;
        }
    }

    /// <summary>
    /// The counterpart of ShowPopupAction, pushing false into the same kind of visible subject.
    /// </summary>
    [Serializable]
    internal sealed class HidePopupAction : FSharpFunc<Unit, Unit>
    {
        public BehaviorSubject<bool> visible;

        [DebuggerNonUserCode]
        internal HidePopupAction(BehaviorSubject<bool> visible)
        {
            this.visible = visible;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            ((SubjectBase<bool>)visible).OnNext(false);

            return null;
        }
    }

    /// <summary>
    /// Forwards each visibility value to the visible subject of the popup's content container,
    /// which turns the shared bool stream into a change on the actual UI element.
    /// </summary>
    [Serializable]
    internal sealed class PopupVisibilitySetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public Content<Key, NativeBitmapImage> advertisingPopup;

        [DebuggerNonUserCode]
        internal PopupVisibilitySetter(Content<Key, NativeBitmapImage> advertisingPopup)
        {
            this.advertisingPopup = advertisingPopup;
        }

        public override Unit Invoke(bool visible)
        {
            // The container is fetched again on every call instead of being cached in a field.
            var v = getContentContainer<Key, NativeBitmapImage>(advertisingPopup).visible;
            v.OnNext(visible);
            return null;
        }
    }

    /// <summary>
    /// Recolours the action button's background whenever its button state changes. State Tag 1
    /// gives darkGray and any other tag gives cyan.
    /// </summary>
    [Serializable]
    internal sealed class ActionButtonColorUpdater<Key, NativeBitmapImage> : FSharpFunc<ButtonState, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal ActionButtonColorUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(ButtonState state)
        {
            // The grid is looked up by name through getContainer on each state change, so this
            // depends on the name "actionButtonGrid" resolving to the same container the state
            // stream came from.
            var v = getContainer.Invoke("actionButtonGrid").background;


            // For example, a state whose Tag is 1 sets darkGray; a state with Tag 0 or 2 sets
            // cyan.
            Color col = state.Tag == 1 ? darkGray : cyan;

            // Background is an option, so the colour is wrapped in Some; None would mean no
            // explicit background.
            v.OnNext(FSharpOption<Color>.Some(col));

            return null;
        }
    }

    /// <summary>
    /// Reads click.contents only when the mouse-up fires, not when it subscribes. Later assignments
    /// to the reference, such as the one in AdvertisementUpdateHandler, change what a click does
    /// without any resubscription.
    /// </summary>
    [Serializable]
    internal sealed class ActionButtonClickHandler : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        [DebuggerNonUserCode]
        internal ActionButtonClickHandler(FSharpRef<FSharpFunc<Unit, Unit>> click)
        {
            this.click = click;
        }

        public override Unit Invoke(MouseArgs _arg1)
        {
            // If nothing has been assigned to the reference yet, this runs whatever value the
            // reference was created with.
            return click.contents.Invoke(null);
        }
    }

    /// <summary>
    /// Behaves the same as ActionButtonClickHandler and is given the same reference, so a mouse-up
    /// on the media area does exactly what the action button does.
    /// </summary>
    [Serializable]
    internal sealed class MediaButtonClickHandler : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        [DebuggerNonUserCode]
        internal MediaButtonClickHandler(FSharpRef<FSharpFunc<Unit, Unit>> click)
        {
            this.click = click;
        }

        public override Unit Invoke(MouseArgs _arg2)
        {
            return click.contents.Invoke(null);
        }
    }

    /// <summary>
    /// Same colour mapping as the action button (Tag 1 gives darkGray, otherwise cyan), applied to
    /// the grid named "closeButtonGrid".
    /// </summary>
    [Serializable]
    internal sealed class CloseButtonColorUpdater<Key, NativeBitmapImage> : FSharpFunc<ButtonState, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal CloseButtonColorUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(ButtonState state)
        {
            var v = getContainer.Invoke("closeButtonGrid").background;
            Color col = state.Tag == 1 ? darkGray : cyan;
            v.OnNext(FSharpOption<Color>.Some(col));
            return null;
        }
    }

    /// <summary>
    /// Hides the popup on a mouse-up by pushing false into visible; the mouse arguments are
    /// ignored.
    /// </summary>
    [Serializable]
    internal sealed class PopupHideOnMouseHandler : FSharpFunc<MouseArgs, Unit>
    {
        public BehaviorSubject<bool> visible;

        [DebuggerNonUserCode]
        internal PopupHideOnMouseHandler(BehaviorSubject<bool> visible)
        {
            this.visible = visible;
        }

        public override Unit Invoke(MouseArgs x)
        {
            visible.OnNext(false);
            return null;
        }
    }

    /// <summary>
    /// Wires every button of the popup when invoked once with unit. The action and close grids
    /// receive hover/press colouring from their state streams. Mouse-ups on the action grid and the
    /// media grid run the current click action, and a mouse-up on the close grid only hides the
    /// popup.
    /// </summary>
    [Serializable]
    internal sealed class PopupEventBinder<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<FSharpFunc<Unit, Unit>> click;
        public BehaviorSubject<bool> visible;

        [DebuggerNonUserCode]
        internal PopupEventBinder(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<FSharpFunc<Unit, Unit>> click, BehaviorSubject<bool> visible)
        {
            this.getContainer = getContainer;
            this.click = click;
            this.visible = visible;
        }

        public override Unit Invoke(Unit _arg3)
        {
            // The state observable comes from the container itself, and the colour updater then
            // writes back to that same container's background.
            var sstate_action = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer.Invoke("actionButtonGrid"));
            var cc = new ActionButtonColorUpdater<Key, NativeBitmapImage>(getContainer);
            CommonExtensions.AddToObservable<ButtonState>(sstate_action, cc);
            var o1 = getContainer.Invoke("actionButtonGrid").mouseUp;
            // robustSubscribe attaches the handler to the mouse-up stream; the handler
            // dereferences the shared click reference on each event.
            var d3 = EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new ActionButtonClickHandler(click), o1);
            var o11 = getContainer.Invoke("mediaGrid").mouseUp;
            var d31 = EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new MediaButtonClickHandler(click), o11);

            var sstate_close = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer.Invoke("closeButtonGrid"));
            var cc1 = new CloseButtonColorUpdater<Key, NativeBitmapImage>(getContainer);
            CommonExtensions.AddToObservable<ButtonState>(sstate_close, cc1);
            var o2 = getContainer.Invoke("closeButtonGrid").mouseUp;
            // The close button only hides the popup; it does not run the click action, so the ad's
            // click and URL callbacks are not triggered.
            var d32 = EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new PopupHideOnMouseHandler(visible), o2);
            return null;
        }
    }


    /// <summary>
    /// Moves the popup sideways by replacing only the left margin and keeps the other three sides.
    /// For example, true sets left to 580 − 264 = 316 and false sets it to 0.
    /// </summary>
    [Serializable]
    internal sealed class PopupMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpRef<bool> showOnRightRef;

        [DebuggerNonUserCode]
        internal PopupMarginUpdater(Content<Key, NativeBitmapImage> advertisingPopup, FSharpRef<bool> showOnRightRef)
        {
            this.advertisingPopup = advertisingPopup;
            this.showOnRightRef = showOnRightRef;
        }

        public override Unit Invoke(bool showOnRight)
        {
            // Reading the current margin value is what allows top, right and bottom to be kept
            // while left alone changes.
            var gm = getContentContainer<Key, NativeBitmapImage>(advertisingPopup).margin.Value;
            double top = gm.Item2;
            double right = gm.Item3;
            double bottom = gm.Item4;

            getContentContainer<Key, NativeBitmapImage>(advertisingPopup).margin.OnNext(new Tuple<double, double, double, double>(showOnRight ? 580.0 - 264.0 : 0, top, right, bottom));
            // The flag is stored so PopupShowAnimator, which runs later, can skip its
            // left-position animations when the popup is shown on the right.
            showOnRightRef.contents = showOnRight;
            return null;
        }
    }

    /// <summary>
    /// Projects a (language, string) pair to its language; AdTextUpdater uses it to obtain the list
    /// of languages an ad provides.
    /// </summary>
    [Serializable]
    internal sealed class FirstLangSelector : FSharpFunc<Tuple<Lang, string>, Lang>
    {
        internal static readonly FirstLangSelector Instance = new FirstLangSelector();

        [DebuggerNonUserCode]
        internal FirstLangSelector()
        {
        }

        public override Lang Invoke(Tuple<Lang, string> tupledArg)
        {
            return tupledArg.Item1;
        }
    }

    /// <summary>
    /// Chooses the text for the action text block. It receives the ad's (language, string) pairs
    /// with a fallback text, together with a function that builds text from those pairs.
    /// </summary>
    [Serializable]
    internal sealed class AdTextUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<Tuple<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, Unit>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

        [DebuggerNonUserCode]
        internal AdTextUpdater(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent)
        {
            this.pars = pars;
            this.getContent = getContent;
        }


        public override Unit Invoke(Tuple<Tuple<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg)
        {
            Tuple<FSharpList<Tuple<Lang, string>>, string> item = tupledArg.Item1;

            FSharpFunc<FSharpList<Tuple<Lang, string>>, string> create_ttext = tupledArg.Item2;

            FSharpList<Tuple<Lang, string>> item_langs = item.Item1;

            string new_text = item.Item2;

            var op = getTextBlock<Key, NativeBitmapImage>(getContent, "actionTextBlock").text;

            // Drops the strings and keeps the languages in their original order, so the membership
            // test compares only languages.
            var map = ListModule.Map<Tuple<Lang, string>, Lang>(FirstLangSelector.Instance, item_langs);

            // The current ad language is read once per call, so a later language change has an
            // effect only when this updater runs again.
            var current_lang = pars.adLangSubject.Value;

            // For example, with current language De and pairs [(En, a); (De, b)], De is found and
            // the text comes from create_ttext. With current language Fr, the fallback text is
            // kept unchanged.
            if (ContainsLang<Lang>(current_lang, current_lang, map))
            {
                new_text = create_ttext.Invoke(item_langs);
            }

            // Exactly one value is pushed per call, whichever branch chose it.
            op.OnNext(new_text);
            return null;
        }
    }

    /// <summary>
    /// Returns its option argument unchanged; it serves where a mapping function is required but no
    /// change is wanted.
    /// </summary>
    [Serializable]
    internal sealed class AdTextOptionIdentity : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>, FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>>
    {
        internal static readonly AdTextOptionIdentity Instance = new AdTextOptionIdentity();

        [DebuggerNonUserCode]
        internal AdTextOptionIdentity()
        {
        }

        public override FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>> Invoke(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>> x)
        {
            return x;
        }
    }

    /// <summary>
    /// Updates the image and video elements from a flag plus a (number, optional media) pair. When
    /// the flag is false, both elements are cleared. When it is true and media is present, the
    /// element for that media kind is shown and filled and the other is hidden and emptied.
    /// </summary>
    [Serializable]
    internal sealed class AdMediaUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, FSharpOption<Media>>>, Unit>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal AdMediaUpdater(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.pars = pars;
            this.getContent = getContent;
            this.getContainer = getContainer;
        }
        public override Unit Invoke(Tuple<bool, Tuple<double, FSharpOption<Media>>> tupledArg)
        {
            var item_five = tupledArg.Item1;

            var item_time_frame = tupledArg.Item2;

            double next_time_frame_time = item_time_frame.Item1;

            FSharpOption<Media> advertising_media_option = item_time_frame.Item2;

            // This flag is the only switch between filling and clearing.
            if (item_five)
            {
                // With the flag true but no media, nothing is changed and the elements keep their
                // previous content.
                if (advertising_media_option != null)
                {
                    var advertising_media = advertising_media_option.Value;

                    // Image case: the image is shown and the video hidden, and the video source is
                    // cleared before the new bitmap is set.
                    if (advertising_media is Media.Image)
                    {
                        var advertising_media_image = (Media.Image)advertising_media;

                        var thumb = advertising_media_image.item2;

                        var normal = advertising_media_image.item1;
                        var v = getContainer.Invoke("advertisingImage").visible;
                        v.OnNext(true);
                        var v1 = getContainer.Invoke("advertisingVideo").visible;
                        v1.OnNext(false);
                        var vid = getVideo<Key, NativeBitmapImage>(getContent, "advertisingVideo").source;
                        vid.OnNext(null);
                        var v2 = getImage<Key, NativeBitmapImage>(getContent, "advertisingImage");
                        // Both byte arrays are wrapped in memory streams and passed to
                        // pars.imageConverter, full-size image first and thumbnail second, to
                        // build one BitmapImage.
                        var stream = new MemoryStream(normal);
                        var stream_thumb = new MemoryStream(thumb);
                        v2.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(new BitmapImage<NativeBitmapImage>(pars.imageConverter.Invoke(stream), pars.imageConverter.Invoke(stream_thumb))));
                        return null;
                    }

                    else
                    {
                        var advertising_media_video = (Media.Video)advertising_media;

                        var thumb = advertising_media_video.item2;

                        var normal = advertising_media_video.item1;
                        var v = getContainer.Invoke("advertisingImage").visible;
                        v.OnNext(false);
                        var v1 = getContainer.Invoke("advertisingVideo").visible;
                        v1.OnNext(true);
                        var vid = getVideo<Key, NativeBitmapImage>(getContent, "advertisingVideo").source;

                        // For example, a value of 1.5 selects the second item and a value of 1.0
                        // or 0.3 selects the first; the comparison is strictly greater than 1.0.
                        var fileToCreate = next_time_frame_time > 1.0 ? thumb : normal;

                        // The chosen name is combined with adContentDirPath, so it is treated as a
                        // path relative to the ad content directory unless it is already rooted.
                        var filePath = System.IO.Path.Combine(pars.adContentDirPath, fileToCreate);
                        vid.OnNext(FSharpOption<string>.Some(filePath));
                        var v2 = getImage<Key, NativeBitmapImage>(getContent, "advertisingImage");
                        // Pushing null sets the image to None, which clears any image left from an
                        // earlier ad.
                        v2.OnNext(null);
                        return null;
                    }
                }

                return null;
            }

            else
            {
                // Clears the video source and the image, but unlike the media branches it does not
                // change either element's visibility.
                var vid = getVideo<Key, NativeBitmapImage>(getContent, "advertisingVideo").source;
                vid.OnNext(null);
                var v2 = getImage<Key, NativeBitmapImage>(getContent, "advertisingImage");
                v2.OnNext(null);
                return null;
            }
        }
    }

    /// <summary>
    /// Returns its argument unchanged. Passed to ListModule.Choose, it keeps the contents of Some
    /// entries and drops None placeholders from the animation list.
    /// </summary>
    [Serializable]
    internal sealed class AnimationListIdentity<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>
    {
        internal static readonly AnimationListIdentity<Key, NativeBitmapImage> Instance = new AnimationListIdentity<Key, NativeBitmapImage>();

        [DebuggerNonUserCode]
        internal AnimationListIdentity()
        {
        }
        public override FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> Invoke(FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> x)
        {
            return x;
        }
    }

    /// <summary>
    /// Opens the popup for a given ad. It marks the popup visible, publishes the ad's languages and
    /// text, sends one batch of animations to the clipping grid, and then runs pars.popoutAction.
    /// </summary>
    [Serializable]
    internal sealed class PopupShowAnimator<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Content<Key, NativeBitmapImage> advertisingPopup;

        public BehaviorSubject<bool> visible;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        public Advertisment advertisment;

        [DebuggerNonUserCode]
        internal PopupShowAnimator(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> advertisingPopup, BehaviorSubject<bool> visible, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText, Advertisment advertisment)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.visible = visible;
            this.showOnRightRef = showOnRightRef;
            this.currentAdText = currentAdText;
            this.advertisment = advertisment;
        }
        public override Unit Invoke(Unit _arg7)
        {
            // The collector appends in order, so the animation list keeps the order in which the
            // entries are added below.
            var array = default(ListCollector<FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>);

            visible.OnNext(true);

            // Publishing the ad's languages and text lets text subscribers update at the same
            // moment the popup appears.
            currentAdText.OnNext(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>.Some(new Tuple<FSharpList<Tuple<Lang, string>>, string>(advertisment.langs, advertisment.text)));

            var animouch = getContainer.Invoke("clippingGrid").animate;

            var cs_anim = AnimationListIdentity<Key, NativeBitmapImage>.Instance;


            // This width animation of clippingGrid is always included: no option value, value 274,
            // 120 ms, exponential ease with factor 3, and no completion callback.
            array.Add(FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("clippingGrid"), AnimationType.Width, null, 274.0, null, new TimeSpan(0, 0, 0, 0, 120), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null))));

            // When showing on the right, a null (None) placeholder takes the slot of the left
            // animation and is removed later by Choose, so only the width animation is sent.
            if (showOnRightRef.contents)
            {
                array.Add(null);
            }

            else
            {
                // Otherwise the popup's content container receives a Left animation with option
                // value 274 and value 0, using the same 120 ms timing and ease.
                array.Add(FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContentContainer<Key, NativeBitmapImage>(advertisingPopup), AnimationType.Left, FSharpOption<double>.Some(274.0), 0.0, null, new TimeSpan(0, 0, 0, 0, 120), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null))));
            }

            // The same flag is tested again, so the border animation is added or skipped together
            // with the popup animation.
            if (showOnRightRef.contents)
            {
                array.Add(null);
            }

            else
            {
                // The borderGrid receives a Left animation with option value −270 and value 4,
                // using the same timing, so it moves in step with the popup.
                array.Add(FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("borderGrid"), AnimationType.Left, FSharpOption<double>.Some(-270.0), 4.0, null, new TimeSpan(0, 0, 0, 0, 120), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null))));
            }

            // Choose removes the None entries. The list sent is either [clippingGrid width] or
            // [clippingGrid width, popup left, border left], in that order.
            animouch.OnNext(Microsoft.FSharp.Collections.ListModule.Choose<FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>((FSharpFunc<FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, FSharpOption<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>)cs_anim, array.Close()));
            // popoutAction runs only after the animations have been requested, and its result
            // becomes this method's result.
            return pars.popoutAction.Invoke(null);
        }
    }

    /// <summary>
    /// The step that runs after the delay. Instead of touching the UI itself, it posts a
    /// PopupShowAnimator to pars.adWindowRef.dispatch and returns an async that completes at once
    /// with no further work.
    /// </summary>
    [Serializable]
    internal sealed class PopupShowAsyncStep<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Content<Key, NativeBitmapImage> advertisingPopup;

        public BehaviorSubject<bool> visible;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        public Advertisment advertisment;

        [DebuggerNonUserCode]
        internal PopupShowAsyncStep(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> advertisingPopup, BehaviorSubject<bool> visible, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText, Advertisment advertisment)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.visible = visible;
            this.showOnRightRef = showOnRightRef;
            this.currentAdText = currentAdText;
            this.advertisment = advertisment;
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg1)
        {
            pars.adWindowRef.dispatch.OnNext(new PopupShowAnimator<Key, NativeBitmapImage>(pars, getContainer, advertisingPopup, visible, showOnRightRef, currentAdText, advertisment));
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    /// <summary>
    /// Runs computation and passes its unit result to binder, continuing in the same async context;
    /// this is the sequencing an async let! performs.
    /// </summary>
    [Serializable]
    internal sealed class AsyncBindActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        [DebuggerNonUserCode]
        internal AsyncBindActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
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
    /// Builds an async that sleeps 1000 ms and then runs PopupShowAsyncStep. Because the builder's
    /// Delay wraps it, a fresh sleep is created each time the computation starts.
    /// </summary>
    [Serializable]
    internal sealed class DelayedPopupShowAsync<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Content<Key, NativeBitmapImage> advertisingPopup;

        public BehaviorSubject<bool> visible;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        public Advertisment advertisment;

        [DebuggerNonUserCode]
        internal DelayedPopupShowAsync(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> advertisingPopup, BehaviorSubject<bool> visible, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText, Advertisment advertisment)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.visible = visible;
            this.showOnRightRef = showOnRightRef;
            this.currentAdText = currentAdText;
            this.advertisment = advertisment;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {

            var c = FSharpAsync.Sleep(1000);
            var cs = new PopupShowAsyncStep<Key, NativeBitmapImage>(pars, getContainer, advertisingPopup, visible, showOnRightRef, currentAdText, advertisment);

            // Binding the sleep to the step makes the show happen only after the sleep has
            // completed.
            return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindActivation(c, cs));
        }
    }

    /// <summary>
    /// Action run by a click on an ad. It hides the popup, calls the ad's own click callback, and
    /// then opens the ad URL through pars.adOpenUrlAction, returning that action's result.
    /// </summary>
    [Serializable]
    internal sealed class PopupCloseHandler<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public BehaviorSubject<bool> visible;

        public Advertisment advertisment;

        [DebuggerNonUserCode]
        internal PopupCloseHandler(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, BehaviorSubject<bool> visible, Advertisment advertisment)
        {
            this.pars = pars;
            this.visible = visible;
            this.advertisment = advertisment;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Hiding comes first, so the popup is already gone when the URL opener runs.
            visible.OnNext(false);

            advertisment.click.Invoke(null);

            return pars.adOpenUrlAction.Invoke(advertisment.url);
        }
    }

    /// <summary>
    /// Handles each new advertisement: it publishes the ad's media, collapses the clipping grid,
    /// starts the delayed show, records an impression, and points the shared click reference at
    /// this ad.
    /// </summary>
    [Serializable]
    internal sealed class AdvertisementUpdateHandler<Key, NativeBitmapImage> : FSharpFunc<Advertisment, Unit>
    {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        public BehaviorSubject<bool> visible;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Media>> currentAdMedia;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        [DebuggerNonUserCode]
        internal AdvertisementUpdateHandler(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> advertisingPopup, FSharpRef<FSharpFunc<Unit, Unit>> click, BehaviorSubject<bool> visible, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Media>> currentAdMedia, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText)
        {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.click = click;
            this.visible = visible;
            this.showOnRightRef = showOnRightRef;
            this.currentAdMedia = currentAdMedia;
            this.currentAdText = currentAdText;
        }

        public override Unit Invoke(Advertisment advertisment)
        {
            // Media is wrapped in Some, so subscribers to currentAdMedia receive every ad's media,
            // including an ad whose media equals the previous one's.
            currentAdMedia.OnNext(FSharpOption<Media>.Some(advertisment.media));

            var op = getContainer.Invoke("clippingGrid").animate;

            // A width animation to 0 with zero duration and linear ease collapses the grid at
            // once, so the later open animation grows it from 0 to 274.
            op.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("clippingGrid"), AnimationType.Width, null, 0.0, null, new TimeSpan(0, 0, 0, 0, 0), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));

            // Delay wraps the computation, so the one-second sleep starts only when it is started
            // on the next line.
            var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new DelayedPopupShowAsync<Key, NativeBitmapImage>(pars, getContainer, advertisingPopup, visible, showOnRightRef, currentAdText, advertisment));

            // Start is given no cancellation token, so the default token applies, and this handler
            // returns before the popup opens. If another ad arrives within the second, each
            // started computation dispatches its own animator for its own ad.
            FSharpAsync.Start(computation, null);

            // The impression is recorded when the ad is received, before the one-second delay and
            // the open animation.
            advertisment.impression.Invoke(null);

            // After this assignment, every action-grid or media-grid mouse-up runs
            // PopupCloseHandler for this ad until the next ad replaces it.
            click.contents = new PopupCloseHandler<Key, NativeBitmapImage>(pars, visible, advertisment);
            return null;
        }
    }

    /// <summary>
    /// Adapts a unit action to a mouse event handler by ignoring the mouse arguments and invoking
    /// func2.
    /// </summary>
    [Serializable]
    internal sealed class MouseUnitHandler : FSharpFunc<MouseArgs, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;

        [DebuggerNonUserCode]
        internal MouseUnitHandler(FSharpFunc<Unit, Unit> func2)
        {
            this.func2 = func2;
        }

        public override Unit Invoke(MouseArgs x)
        {
            return func2.Invoke(null);
        }
    }
}

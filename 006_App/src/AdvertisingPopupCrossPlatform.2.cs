/*
 * Wires an advertising popup's controls, text, media and show animation together as F# function
 * objects that close over shared reactive subjects and mutable references. Setup subscribes hover
 * colouring and mouse-up handlers on the action, media and close grids. The action and media grids
 * call whatever function the shared click reference holds at the moment of the click, while the
 * close grid calls the hide function. When an advertisement arrives, its media is pushed out, the
 * clipping grid collapses to zero width, and an async workflow waits one second before posting a
 * show action to a dispatcher, which reveals and animates the popup. The received handler also
 * replaces the click reference, so a later click hides the popup and reports the advertisement.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using EpicPenCommonUtils;
using ViewModel.Advertising;
using static CrossPlatformUI;
using static UIUtils;
using Lang = ViewModel.Lang;

/// <summary>
/// Holds only nested function objects; each one's fields are the values it captured, and those
/// fields are what connect one object to another.
/// </summary>
public static class AdvertisingPopupCrossPlatform
{
    /// <summary>
    /// Looks up a content element by name and returns its text block, for callers that know the
    /// name refers to a text block.
    /// </summary>
    [Serializable]
    internal sealed class ContentTextBlockGetter<Key, NativeBitmapImage> : FSharpFunc<string, CrossPlatformUI.TextBlock> {
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        [DebuggerNonUserCode]
        internal ContentTextBlockGetter(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent) {
            this.getContent = getContent;
        }

        /// <summary>
        /// The lookup result is a union value; only the TextBlock case is accepted, and its second
        /// item is the text block itself.
        /// </summary>
        public override CrossPlatformUI.TextBlock Invoke(string str) {
            CrossPlatformUI.Content<Key, NativeBitmapImage> contentTextBlock = this.getContent.Invoke(str);
            if (contentTextBlock.IsTextBlock) {
                CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock contentTextBlock_1 = (CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock)contentTextBlock;
                return contentTextBlock_1.Item2;
            } else {
                // Any other content case for this name is treated as a broken layout and fails
                // with MatchFailureException instead of returning a default.
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Popups\\AdvertisingPopup.fs", 32, 33);
            }
        }
    }

    /// <summary>
    /// Looks up a content element by name and returns the behaviour subject that feeds its optional
    /// bitmap, so updaters can push or clear an image.
    /// </summary>
    [Serializable]
    internal sealed class ContentImageSubjectGetter<Key, NativeBitmapImage> : FSharpFunc<string, BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>> {
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        [DebuggerNonUserCode]
        internal ContentImageSubjectGetter(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent) {
            this.getContent = getContent;
        }

        /// <summary>
        /// Accepts only the Image case and returns its second item; a name bound to any other case
        /// throws MatchFailureException.
        /// </summary>
        public override BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> Invoke(string str) {
            CrossPlatformUI.Content<Key, NativeBitmapImage> contentImage = this.getContent.Invoke(str);
            if (contentImage.IsImage) {
                CrossPlatformUI.Content<Key, NativeBitmapImage>.Image contentImage_1 = (CrossPlatformUI.Content<Key, NativeBitmapImage>.Image)contentImage;
                return contentImage_1.Item2;
            } else {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Popups\\AdvertisingPopup.fs", 33, 29);
            }
        }
    }

    /// <summary>
    /// Looks up a content element by name and returns its video element, whose source subject the
    /// media updater drives.
    /// </summary>
    [Serializable]
    internal sealed class ContentVideoGetter<Key, NativeBitmapImage> : FSharpFunc<string, CrossPlatformUI.Video> {
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        [DebuggerNonUserCode]
        internal ContentVideoGetter(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent) {
            this.getContent = getContent;
        }

        /// <summary>
        /// Accepts only the Video case; the second item is the video element and any other case
        /// throws MatchFailureException.
        /// </summary>
        public override CrossPlatformUI.Video Invoke(string str) {
            CrossPlatformUI.Content<Key, NativeBitmapImage> contentVideo = this.getContent.Invoke(str);
            if (contentVideo.IsVideo) {
                CrossPlatformUI.Content<Key, NativeBitmapImage>.Video contentVideo_1 = (CrossPlatformUI.Content<Key, NativeBitmapImage>.Video)contentVideo;
                return contentVideo_1.Item2;
            } else {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Popups\\AdvertisingPopup.fs", 34, 29);
            }
        }
    }

    /// <summary>
    /// A function that takes unit and does nothing; the shared Instance avoids allocating a new
    /// no-op each time one is needed.
    /// </summary>
    [Serializable]
    internal sealed class NoOpUnitFunction : FSharpFunc<Unit, Unit> {
        internal static readonly NoOpUnitFunction Instance = new NoOpUnitFunction();

        [DebuggerNonUserCode]
        internal NoOpUnitFunction() {
        }

        /// <summary>
        /// Returning null is how F# unit is represented when called from C#.
        /// </summary>
        public override Unit Invoke(Unit unitVar0) {
            return null;
        }
    }

    /// <summary>
    /// Shows the popup by pushing true into the captured visibility subject; it shares that subject
    /// with the hide action.
    /// </summary>
    [Serializable]
    internal sealed class ShowPopupAction : FSharpFunc<Unit, Unit> {
        public BehaviorSubject<bool> visible;

        [DebuggerNonUserCode]
        internal ShowPopupAction(BehaviorSubject<bool> visible) {
            this.visible = visible;
        }

        public override Unit Invoke(Unit unitVar0) {
            this.visible.OnNext(true);
            return null;
        }
    }

    /// <summary>
    /// Counterpart of the show action: pushes false into the same kind of visibility subject so the
    /// popup becomes hidden.
    /// </summary>
    [Serializable]
    internal sealed class HidePopupAction : FSharpFunc<Unit, Unit> {
        public BehaviorSubject<bool> visible;

        [DebuggerNonUserCode]
        internal HidePopupAction(BehaviorSubject<bool> visible) {
            this.visible = visible;
        }

        public override Unit Invoke(Unit unitVar0) {
            this.visible.OnNext(false);
            return null;
        }
    }

    /// <summary>
    /// Sets the visibility of the popup's own content container from a boolean, unlike the show and
    /// hide actions, which write to a separate captured subject.
    /// </summary>
    [Serializable]
    internal sealed class PopupVisibilitySetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit> {
        public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup;

        [DebuggerNonUserCode]
        internal PopupVisibilitySetter(CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup) {
            this.advertisingPopup = advertisingPopup;
        }

        /// <summary>
        /// The container is fetched from the popup content on every call, so whatever container the
        /// content holds at that moment receives the value.
        /// </summary>
        public override Unit Invoke(bool visible) {
            CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.advertisingPopup).visible.OnNext(visible);
            return null;
        }
    }

    /// <summary>
    /// Wraps a colour in Some so it can be pushed to a background subject that expects an optional
    /// colour.
    /// </summary>
    [Serializable]
    internal sealed class SomeColorWrapper : FSharpFunc<CrossPlatformUI.Color, FSharpOption<CrossPlatformUI.Color>> {
        internal static readonly SomeColorWrapper Instance = new SomeColorWrapper();

        [DebuggerNonUserCode]
        internal SomeColorWrapper() {
        }

        public override FSharpOption<CrossPlatformUI.Color> Invoke(CrossPlatformUI.Color arg0) {
            return FSharpOption<CrossPlatformUI.Color>.Some(arg0);
        }
    }

    /// <summary>
    /// Recolours the action button grid when its hover state changes; the grid is looked up by name
    /// on every call.
    /// </summary>
    [Serializable]
    internal sealed class ActionButtonColorUpdater<Key, NativeBitmapImage> : FSharpFunc<ButtonState, Unit> {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal ActionButtonColorUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer) {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(ButtonState state) {
            // The background is an optional-colour subject, so None would mean no background and
            // Some sets one.
            BehaviorSubject<FSharpOption<CrossPlatformUI.Color>> backgroundB = this.getContainer.Invoke("actionButtonGrid").background;
            CrossPlatformUI.Color arg0;

            // Hovering gives dark gray and anything else gives cyan, so leaving the button
            // restores cyan on the next state change.
            if (state.IsHovering) {
                arg0 = UIUtils.UIColors.darkGray;
            } else {
                arg0 = UIUtils.UIColors.cyan;
            }

            backgroundB.OnNext(AdvertisingPopupCrossPlatform.SomeColorWrapper.Instance.Invoke(arg0));
            return null;
        }
    }

    /// <summary>
    /// Attaches the captured callback to a button-state subject for good; the F# Observable.add
    /// call returns no handle, so the subscription cannot be removed here.
    /// </summary>
    [Serializable]
    internal sealed class ActionButtonStateSubscriber : FSharpFunc<BehaviorSubject<ButtonState>, Unit> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ButtonState, Unit> callback;

        [DebuggerNonUserCode]
        internal ActionButtonStateSubscriber(FSharpFunc<ButtonState, Unit> callback) {
            this.callback = callback;
        }

        public override Unit Invoke(BehaviorSubject<ButtonState> source) {
            ObservableModule.Add<ButtonState>(this.callback, source);
            return null;
        }
    }

    /// <summary>
    /// Turns a mouse-up on the action grid into a call to whatever function the shared click
    /// reference holds; the mouse arguments are ignored.
    /// </summary>
    [Serializable]
    internal sealed class ActionGridClickHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        [DebuggerNonUserCode]
        internal ActionGridClickHandler(FSharpRef<FSharpFunc<Unit, Unit>> click) {
            this.click = click;
        }

        public override Unit Invoke(CrossPlatformUI.MouseArgs _arg1) {
            // The reference is read at click time, not at subscription time, which lets the
            // advertisement handler swap the behaviour later without resubscribing.
            return Operators.op_Dereference<FSharpFunc<Unit, Unit>>(this.click).Invoke(null);
        }
    }

    /// <summary>
    /// Subscribes a mouse handler to the action grid's mouse-up subject through
    /// Utils.robustSubscribe and returns the subscription handle.
    /// </summary>
    [Serializable]
    internal sealed class ActionGridMouseUpSubscriber : FSharpFunc<Subject<CrossPlatformUI.MouseArgs>, IDisposable> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func;

        [DebuggerNonUserCode]
        internal ActionGridMouseUpSubscriber(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func) {
            this.func = func;
        }

        public override IDisposable Invoke(Subject<CrossPlatformUI.MouseArgs> obv) {
            return Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(this.func, obv);
        }
    }

    /// <summary>
    /// Takes a subscription handle and does nothing with it, so the subscription stays in place for
    /// as long as its source keeps it.
    /// </summary>
    [Serializable]
    internal sealed class DisposableIgnorer : FSharpFunc<IDisposable, Unit> {
        internal static readonly DisposableIgnorer Instance = new DisposableIgnorer();

        [DebuggerNonUserCode]
        internal DisposableIgnorer() {
        }

        public override Unit Invoke(IDisposable _arg1) {
            return null;
        }
    }

    /// <summary>
    /// Same behaviour as the action grid handler, but for clicks on the media area: both read the
    /// same click reference, so both areas act as one button.
    /// </summary>
    [Serializable]
    internal sealed class MediaGridClickHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        [DebuggerNonUserCode]
        internal MediaGridClickHandler(FSharpRef<FSharpFunc<Unit, Unit>> click) {
            this.click = click;
        }

        public override Unit Invoke(CrossPlatformUI.MouseArgs _arg2) {
            return Operators.op_Dereference<FSharpFunc<Unit, Unit>>(this.click).Invoke(null);
        }
    }

    /// <summary>
    /// Subscribes the media grid handler to the media grid's mouse-up subject and hands back the
    /// subscription handle.
    /// </summary>
    [Serializable]
    internal sealed class MediaGridMouseUpSubscriber : FSharpFunc<Subject<CrossPlatformUI.MouseArgs>, IDisposable> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func;

        [DebuggerNonUserCode]
        internal MediaGridMouseUpSubscriber(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func) {
            this.func = func;
        }

        public override IDisposable Invoke(Subject<CrossPlatformUI.MouseArgs> obv) {
            return Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(this.func, obv);
        }
    }

    /// <summary>
    /// Ignores the media grid's subscription handle, leaving that subscription active.
    /// </summary>
    [Serializable]
    internal sealed class DisposableSink : FSharpFunc<IDisposable, Unit> {
        internal static readonly DisposableSink Instance = new DisposableSink();

        [DebuggerNonUserCode]
        internal DisposableSink() {
        }

        public override Unit Invoke(IDisposable _arg1) {
            return null;
        }
    }

    /// <summary>
    /// Wraps a colour in Some for the close button's background subject; it behaves like the action
    /// button's wrapper.
    /// </summary>
    [Serializable]
    internal sealed class ColorOptionWrapper : FSharpFunc<CrossPlatformUI.Color, FSharpOption<CrossPlatformUI.Color>> {
        internal static readonly ColorOptionWrapper Instance = new ColorOptionWrapper();

        [DebuggerNonUserCode]
        internal ColorOptionWrapper() {
        }

        public override FSharpOption<CrossPlatformUI.Color> Invoke(CrossPlatformUI.Color arg0) {
            return FSharpOption<CrossPlatformUI.Color>.Some(arg0);
        }
    }

    /// <summary>
    /// Recolours the close button grid on hover changes, using the same dark gray and cyan pair as
    /// the action button.
    /// </summary>
    [Serializable]
    internal sealed class CloseButtonColorUpdater<Key, NativeBitmapImage> : FSharpFunc<ButtonState, Unit> {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal CloseButtonColorUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer) {
            this.getContainer = getContainer;
        }

        /// <summary>
        /// The grid is looked up by name on each state change rather than being captured once.
        /// </summary>
        public override Unit Invoke(ButtonState state) {
            BehaviorSubject<FSharpOption<CrossPlatformUI.Color>> backgroundB = this.getContainer.Invoke("closeButtonGrid").background;
            CrossPlatformUI.Color arg0;

            if (state.IsHovering) {
                arg0 = UIUtils.UIColors.darkGray;
            } else {
                arg0 = UIUtils.UIColors.cyan;
            }

            backgroundB.OnNext(AdvertisingPopupCrossPlatform.ColorOptionWrapper.Instance.Invoke(arg0));
            return null;
        }
    }

    /// <summary>
    /// Attaches the close button's colour callback to its button-state subject with no way to
    /// remove it later.
    /// </summary>
    [Serializable]
    internal sealed class CloseButtonStateSubscriber : FSharpFunc<BehaviorSubject<ButtonState>, Unit> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<ButtonState, Unit> callback;

        [DebuggerNonUserCode]
        internal CloseButtonStateSubscriber(FSharpFunc<ButtonState, Unit> callback) {
            this.callback = callback;
        }

        public override Unit Invoke(BehaviorSubject<ButtonState> source) {
            ObservableModule.Add<ButtonState>(this.callback, source);
            return null;
        }
    }

    /// <summary>
    /// Discards the mouse arguments so that a unit-taking function can be chained after it.
    /// </summary>
    [Serializable]
    internal sealed class NoOpMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        internal static readonly NoOpMouseHandler Instance = new NoOpMouseHandler();

        [DebuggerNonUserCode]
        internal NoOpMouseHandler() {
        }

        public override Unit Invoke(CrossPlatformUI.MouseArgs _arg1) {
            return null;
        }
    }

    /// <summary>
    /// Runs the first function on the mouse arguments and feeds its unit result to the second
    /// function.
    /// </summary>
    [Serializable]
    internal sealed class MouseThenUnitHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;

        [DebuggerNonUserCode]
        internal MouseThenUnitHandler(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2) {
            this.func1 = func1;
            this.func2 = func2;
        }

        /// <summary>
        /// With the no-op mouse handler as first function, a mouse-up simply runs the second
        /// function; setup uses this to make the close grid call hide.
        /// </summary>
        public override Unit Invoke(CrossPlatformUI.MouseArgs x) {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }

    /// <summary>
    /// Subscribes the close grid's composed handler to its mouse-up subject and returns the
    /// subscription handle.
    /// </summary>
    [Serializable]
    internal sealed class CloseGridMouseUpSubscriber : FSharpFunc<Subject<CrossPlatformUI.MouseArgs>, IDisposable> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func;

        [DebuggerNonUserCode]
        internal CloseGridMouseUpSubscriber(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func) {
            this.func = func;
        }

        public override IDisposable Invoke(Subject<CrossPlatformUI.MouseArgs> obv) {
            return Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(this.func, obv);
        }
    }

    /// <summary>
    /// Ignores the close grid's subscription handle so that subscription also stays active.
    /// </summary>
    [Serializable]
    internal sealed class DisposableSinkIgnorer : FSharpFunc<IDisposable, Unit> {
        internal static readonly DisposableSinkIgnorer Instance = new DisposableSinkIgnorer();

        [DebuggerNonUserCode]
        internal DisposableSinkIgnorer() {
        }

        public override Unit Invoke(IDisposable _arg1) {
            return null;
        }
    }

    /// <summary>
    /// One-time setup of the popup's interactive parts; it captures the container lookup, the
    /// shared click reference and the hide function.
    /// </summary>
    [Serializable]
    internal sealed class PopupSetupAction<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        public FSharpFunc<Unit, Unit> hide;

        [DebuggerNonUserCode]
        internal PopupSetupAction(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<FSharpFunc<Unit, Unit>> click, FSharpFunc<Unit, Unit> hide) {
            this.getContainer = getContainer;
            this.click = click;
            this.hide = hide;
        }

        /// <summary>
        /// Action button first: its container is turned into a button-state subject, and hover
        /// changes recolour it.
        /// </summary>
        public override Unit Invoke(Unit _arg3) {
            CrossPlatformUI.Container<Key, NativeBitmapImage> getContainer = this.getContainer.Invoke("actionButtonGrid");
            BehaviorSubject<ButtonState> source = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer);
            FSharpFunc<ButtonState, Unit> callback = new AdvertisingPopupCrossPlatform.ActionButtonColorUpdater<Key, NativeBitmapImage>(this.getContainer);
            new AdvertisingPopupCrossPlatform.ActionButtonStateSubscriber(callback).Invoke(source);
            // Mouse-up on the action grid is routed through the click reference, so clicks do
            // nothing useful until that reference holds a real handler.
            Subject<CrossPlatformUI.MouseArgs> obv = this.getContainer.Invoke("actionButtonGrid").mouseUp;
            IDisposable arg00;
            FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func = new AdvertisingPopupCrossPlatform.ActionGridClickHandler(this.click);
            arg00 = new AdvertisingPopupCrossPlatform.ActionGridMouseUpSubscriber(func).Invoke(obv);
            AdvertisingPopupCrossPlatform.DisposableIgnorer.Instance.Invoke(arg00);
            // The media grid also forwards to the click reference, so clicking the advertisement
            // media behaves like clicking the action button.
            Subject<CrossPlatformUI.MouseArgs> obv_1 = this.getContainer.Invoke("mediaGrid").mouseUp;
            IDisposable arg00_1;
            FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func_1 = new AdvertisingPopupCrossPlatform.MediaGridClickHandler(this.click);
            arg00_1 = new AdvertisingPopupCrossPlatform.MediaGridMouseUpSubscriber(func_1).Invoke(obv_1);
            AdvertisingPopupCrossPlatform.DisposableSink.Instance.Invoke(arg00_1);
            // Close button gets the same hover colouring as the action button, but its own
            // button-state subject.
            CrossPlatformUI.Container<Key, NativeBitmapImage> getContainer_1 = this.getContainer.Invoke("closeButtonGrid");
            BehaviorSubject<ButtonState> source_1 = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer_1);
            FSharpFunc<ButtonState, Unit> callback_1 = new AdvertisingPopupCrossPlatform.CloseButtonColorUpdater<Key, NativeBitmapImage>(this.getContainer);
            new AdvertisingPopupCrossPlatform.CloseButtonStateSubscriber(callback_1).Invoke(source_1);
            Subject<CrossPlatformUI.MouseArgs> obv_2 = this.getContainer.Invoke("closeButtonGrid").mouseUp;
            IDisposable arg00_2;
            FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func_2;
            // Close clicks ignore the mouse arguments and call hide directly, not the click
            // reference, so closing never reports the advertisement.
            FSharpFunc<CrossPlatformUI.MouseArgs, Unit> arg12 = AdvertisingPopupCrossPlatform.NoOpMouseHandler.Instance;
            FSharpFunc<Unit, Unit> arg21 = this.hide;

            func_2 = new AdvertisingPopupCrossPlatform.MouseThenUnitHandler(arg12, arg21);
            arg00_2 = new AdvertisingPopupCrossPlatform.CloseGridMouseUpSubscriber(func_2).Invoke(obv_2);
            // The result is unit, because the final handle is only ignored.
            return AdvertisingPopupCrossPlatform.DisposableSinkIgnorer.Instance.Invoke(arg00_2);
        }
    }

    /// <summary>
    /// Moves the popup horizontally for right-side placement and records the choice in the
    /// reference that the show animation reads.
    /// </summary>
    [Serializable]
    internal sealed class ShowOnRightMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Unit> {
        public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpRef<bool> showOnRightRef;

        [DebuggerNonUserCode]
        internal ShowOnRightMarginUpdater(CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup, FSharpRef<bool> showOnRightRef) {
            this.advertisingPopup = advertisingPopup;
            this.showOnRightRef = showOnRightRef;
        }

        public override Unit Invoke(bool showOnRight) {
            // The margin tuple's first item is replaced, and the other three items are kept as
            // they were.
            Tuple<double, double, double, double> topRightBottomMargin_ = CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.advertisingPopup).margin.Value;
            double topMargin = topRightBottomMargin_.Item2;
            double rightMargin = topRightBottomMargin_.Item3;
            double bottomMargin = topRightBottomMargin_.Item4;

            double arg00;

            // Example: for the right side the first margin becomes 580 - 264 = 316; for the left
            // side it becomes 0.
            if (showOnRight) {
                arg00 = 580d - 264d;
            } else {
                arg00 = 0d;
            }

            // The margin is pushed before the reference is updated, so a subscriber reacting to
            // the margin still sees the old placement in the reference.
            CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.advertisingPopup).margin.OnNext(new Tuple<double, double, double, double>(arg00, topMargin, rightMargin, bottomMargin));
            // Sharing this reference is what lets the show action skip the slide-in animations
            // when the popup sits on the right.
            Operators.op_ColonEquals<bool>(this.showOnRightRef, showOnRight);
            return null;
        }
    }

    /// <summary>
    /// Returns its optional text argument unchanged.
    /// </summary>
    [Serializable]
    internal sealed class OptionIdentity : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>, FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> {
        internal static readonly OptionIdentity Instance = new OptionIdentity();

        [DebuggerNonUserCode]
        internal OptionIdentity() {
        }

        public override FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>> Invoke(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>> x) {
            return Operators.Identity<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>>(x);
        }
    }

    /// <summary>
    /// Takes the language out of a language and text pair, so the text list can be reduced to its
    /// list of languages.
    /// </summary>
    [Serializable]
    internal sealed class LangOfPairSelector : FSharpFunc<Tuple<Lang, string>, Lang> {
        internal static readonly LangOfPairSelector Instance = new LangOfPairSelector();

        [DebuggerNonUserCode]
        internal LangOfPairSelector() {
        }

        public override Lang Invoke(Tuple<Lang, string> tupledArg) {
            Lang lang = tupledArg.Item1;
            return lang;
        }
    }

    /// <summary>
    /// A generic F# type function: each Specialize call with a type argument gives a fresh
    /// list-membership checker for that type.
    /// </summary>
    [Serializable]
    internal sealed class FSharpTypeFunctionSpecializer : FSharpTypeFunc {
        internal static readonly FSharpTypeFunctionSpecializer Instance = new FSharpTypeFunctionSpecializer();

        [DebuggerNonUserCode]
        internal FSharpTypeFunctionSpecializer() {
        }

        /// <summary>
        /// The checker keeps a reference back to this specializer, although its Invoke never uses
        /// it.
        /// </summary>
        [DebuggerNonUserCode]
        public override object Specialize<T>() {
            return new AdvertisingPopupCrossPlatform.ListContainsCheck<T>(this);
        }
    }

    /// <summary>
    /// Tells whether a value occurs in an F# list; the two-argument base class lets callers use
    /// InvokeFast instead of applying one argument at a time.
    /// </summary>
    [Serializable]
    internal sealed class ListContainsCheck<T> : OptimizedClosures.FSharpFunc<T, FSharpList<T>, bool> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public AdvertisingPopupCrossPlatform.FSharpTypeFunctionSpecializer Specializer;

        [DebuggerNonUserCode]
        internal ListContainsCheck(AdvertisingPopupCrossPlatform.FSharpTypeFunctionSpecializer b) {
            Specializer = b;
        }

        /// <summary>
        /// Walks the list iteratively, so long lists do not deepen the call stack.
        /// </summary>
        public override bool Invoke(T e, FSharpList<T> xs1) {
            FSharpList<T> tail;
            T de;
            while (true) {
                // An F# list node with a null tail is the empty list, so reaching it means no
                // match; an empty list returns false at once.
                if (xs1.TailOrNull == null) {
                    return false;
                }

                tail = xs1.TailOrNull;
                de = xs1.HeadOrDefault;
                // Uses F# generic equality, so structural equality applies. Example: looking for a
                // language in a two-item list where only the second item matches, the first item
                // fails, the loop moves to the tail, and the second returns true.
                if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<T>(e, de)) {
                    return true;
                }
                xs1 = tail;
            }
        }
    }

    /// <summary>
    /// Writes the action text for the current language into the action text block, falling back to
    /// a default string.
    /// </summary>
    [Serializable]
    internal sealed class AdTextUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<Tuple<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, Unit> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, CrossPlatformUI.TextBlock> getTextBlock;

        [DebuggerNonUserCode]
        internal AdTextUpdater(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, CrossPlatformUI.TextBlock> getTextBlock) {
            this.pars = pars;
            this.getTextBlock = getTextBlock;
        }

        /// <summary>
        /// Input is the language and text pairs together with the default, plus a function that
        /// picks a text from those pairs.
        /// </summary>
        public override Unit Invoke(Tuple<Tuple<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg) {
            Tuple<FSharpList<Tuple<Lang, string>>, string> matchValue = tupledArg.Item1;
            FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getTextDef = tupledArg.Item2;
            FSharpList<Tuple<Lang, string>> strings = matchValue.Item1;
            string def = matchValue.Item2;
            BehaviorSubject<string> arg00 = getTextBlock.Invoke("actionTextBlock").text;
            // Only the languages matter for the membership test, so the pairs are mapped to their
            // first items.
            FSharpList<Lang> allLangs = ListModule.Map<Tuple<Lang, string>, Lang>(AdvertisingPopupCrossPlatform.LangOfPairSelector.Instance, strings);
            Lang currentLang = pars.asf.Value;
            // The specializer returns an untyped object; the cast to a curried function from
            // language to list to bool matches what InvokeFast expects.
            FSharpFunc<Lang, FSharpFunc<FSharpList<Lang>, bool>> contains =
                (FSharpFunc<Lang, FSharpFunc<FSharpList<Lang>, bool>>)AdvertisingPopupCrossPlatform.FSharpTypeFunctionSpecializer.Instance.Specialize<Lang>();

            string arg10_3;

            // Example: with pairs for two languages and the current language among them, the
            // picking function chooses the text; if the current language is missing, the default
            // string is shown instead.
            if (FSharpFunc<Lang, FSharpList<Lang>>.InvokeFast<bool>(contains, currentLang, allLangs)) {
                arg10_3 = getTextDef.Invoke(strings);
            } else {
                arg10_3 = def;
            }

            arg00.OnNext(arg10_3);
            return null;
        }
    }

    /// <summary>
    /// Loads a native bitmap from a stream by handing the stream to pars.asl; the string in the
    /// tuple is ignored.
    /// </summary>
    [Serializable]
    internal sealed class StreamImageLoader<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        [DebuggerNonUserCode]
        internal StreamImageLoader(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars) {
            this.pars = pars;
        }

        public override NativeBitmapImage Invoke(Tuple<string, Stream> tupledArg) {
            Stream stream = tupledArg.Item2;
            return this.pars.asl.Invoke(stream);
        }
    }

    /// <summary>
    /// Shows or clears the advertisement's media according to a visibility flag, a height ratio and
    /// the optional media value.
    /// </summary>
    [Serializable]
    internal sealed class AdMediaUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, FSharpOption<Media>>>, Unit> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        public FSharpFunc<string, BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>> getImage;

        public FSharpFunc<string, CrossPlatformUI.Video> getVideo;

        [DebuggerNonUserCode]
        internal AdMediaUpdater(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpFunc<string, BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>> getImage, FSharpFunc<string, CrossPlatformUI.Video> getVideo) {
            this.pars = pars;
            this.getContainer = getContainer;
            this.getImage = getImage;
            this.getVideo = getVideo;
        }

        /// <summary>
        /// The outer flag decides whether anything is shown; the inner pair holds the height ratio
        /// and the media option.
        /// </summary>
        public override Unit Invoke(Tuple<bool, Tuple<double, FSharpOption<Media>>> tupledArg) {
            bool showAdvertising = tupledArg.Item1;
            Tuple<double, FSharpOption<Media>> tupledArg_1 = tupledArg.Item2;

            double adHeightRatio = tupledArg_1.Item1;
            FSharpOption<Media> boa = tupledArg_1.Item2;

            if (showAdvertising) {

                // A null option is None: with visibility on but no media, nothing is changed and
                // the previous media stays.
                if (boa != null) {
                    Media media = boa.Value;

                    // Video case: the image element is hidden and the video element shown before a
                    // source is chosen.
                    if (media is Media.Video) {
                        Media.Video video = (Media.Video)media;
                        string src = video.Item2;
                        string _lowResSource = video.Item1;

                        getContainer.Invoke("advertisingImage").visible.OnNext(false);
                        getContainer.Invoke("advertisingVideo").visible.OnNext(true);

                        // Example: a ratio of 1.5 picks the second item, while a ratio of exactly
                        // 1.0 picks the first item, because the test is strictly greater than 1;
                        // either file path is combined with pars.asi.
                        string videoPath = Path.Combine(pars.asi, adHeightRatio > 1d ? src : _lowResSource);
                        getVideo.Invoke("advertisingVideo").source.OnNext(FSharpOption<string>.Some(videoPath));

                        // Pushing null (None) clears any image left from an earlier advertisement.
                        getImage.Invoke("advertisingImage").OnNext(null);
                    } else {
                        // Image case: the two byte arrays are wrapped in memory streams and the
                        // second array is passed as the second stream.
                        Media.Image image = (Media.Image)media;
                        byte[] bytes_ = image.Item2;
                        byte[] bytes = image.Item1;

                        // The video source is set to None so a hidden player does not keep playing
                        // an earlier video.
                        getContainer.Invoke("advertisingImage").visible.OnNext(true);
                        getContainer.Invoke("advertisingVideo").visible.OnNext(false);
                        getVideo.Invoke("advertisingVideo").source.OnNext(FSharpOption<string>.None);

                        BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> imageSubject = getImage.Invoke("advertisingImage");
                        // The loader gets pars, so decoding goes through pars.asl for each stream
                        // that Images.getImageSourceFromStreams reads.
                        CrossPlatformUI.BitmapImage<NativeBitmapImage> bitmap = Images.getImageSourceFromStreams<NativeBitmapImage>(new AdvertisingPopupCrossPlatform.StreamImageLoader<Key, NativeBitmapImage>(pars), new MemoryStream(bytes), new MemoryStream(bytes_));
                        imageSubject.OnNext(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(bitmap));
                    }
                }

            } else {

                // Visibility off: the video source and the image are both cleared, while element
                // visibility is left as it was.
                getVideo.Invoke("advertisingVideo").source.OnNext(FSharpOption<string>.None);

                getImage.Invoke("advertisingImage").OnNext(null);
            }

            return null;
        }
    }

    /// <summary>
    /// Identity over optional animation tuples; used with List.choose to keep the Some entries and
    /// drop the None placeholders.
    /// </summary>
    [Serializable]
    internal sealed class OptionIdentityFunction<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> {
        internal static readonly OptionIdentityFunction<Key, NativeBitmapImage> Instance = new OptionIdentityFunction<Key, NativeBitmapImage>();

        [DebuggerNonUserCode]
        internal OptionIdentityFunction() {
        }

        public override FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> Invoke(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> x) {
            return Operators.Identity<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>(x);
        }
    }

    /// <summary>
    /// Shows the popup and plays its opening animation; it is posted to the dispatcher, so it runs
    /// wherever that dispatcher runs callbacks.
    /// </summary>
    [Serializable]
    internal sealed class AdShowAction<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpFunc<Unit, Unit> show;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        public Advertisment advertisment;

        [DebuggerNonUserCode]
        internal AdShowAction(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup, FSharpFunc<Unit, Unit> show, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText, Advertisment advertisment) {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.show = show;
            this.showOnRightRef = showOnRightRef;
            this.currentAdText = currentAdText;
            this.advertisment = advertisment;
        }

        /// <summary>
        /// Order matters: the popup is made visible and its text is set before the animation
        /// starts, so the animation runs on content that is already in place.
        /// </summary>
        public override Unit Invoke(Unit _arg7) {
            Utils.trace<string>("SHOWING AD");
            this.show.Invoke(null);
            // Text comes from advertisment.bod as language and text pairs and advertisment.boc as
            // the default, in the shape the text updater expects.
            this.currentAdText.OnNext(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>.Some(new Tuple<FSharpList<Tuple<Lang, string>>, string>(advertisment.bod, advertisment.boc)));
            Subject<FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> animate = this.getContainer.Invoke("clippingGrid").animate;
            FSharpList<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> containers;
            // The list always gets three entries, real or None, which List.choose then filters.
            ListCollector<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> listCollector = default(ListCollector<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>);
            // The clipping grid widens to 274 over 120 ms with an exponential ease of 3, with no
            // start value, so it grows from its current width, which the received handler set to
            // 0.
            listCollector.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(this.getContainer.Invoke("clippingGrid"), CrossPlatformUI.AnimationType.Width, FSharpOption<double>.None, 274d, FSharpOption<TimeSpan>.None, new TimeSpan(0, 0, 0, 0, 120), CrossPlatformUI.AnimationEase.NewExpodential(3d), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None))));
            // For left placement the whole popup slides from a left of 274 to 0 with the same
            // timing.
            if (!showOnRightRef.Value) {
                listCollector.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.advertisingPopup), CrossPlatformUI.AnimationType.Left, FSharpOption<double>.Some(274d), 0d, FSharpOption<TimeSpan>.None, new TimeSpan(0, 0, 0, 0, 120), CrossPlatformUI.AnimationEase.NewExpodential(3d), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None))));
            }
            else {
                // Right placement adds None here, so the popup does not slide.
                listCollector.Add(null);
            }
            // The border grid slides from -270 to 4 only for left placement; this reads the same
            // reference as the check above.
            if (!showOnRightRef.Value) {
                listCollector.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(this.getContainer.Invoke("borderGrid"), CrossPlatformUI.AnimationType.Left, FSharpOption<double>.Some(-270d), 4d, FSharpOption<TimeSpan>.None, new TimeSpan(0, 0, 0, 0, 120), CrossPlatformUI.AnimationEase.NewExpodential(3d), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None))));
            }
            else {
                listCollector.Add(null);
            }
            containers = listCollector.Close();
            // Example: with right placement the list is the width animation plus two None entries,
            // so only one animation is sent.
            animate.OnNext(ListModule.Choose<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>(AdvertisingPopupCrossPlatform.OptionIdentityFunction<Key, NativeBitmapImage>.Instance, containers));
            // After the animation request, pars.asj is called, and its unit result becomes this
            // action's result.
            return this.pars.asj.Invoke(null);
        }
    }

    /// <summary>
    /// The step that runs after the one-second delay: it builds the show action and posts it to the
    /// dispatcher instead of running it on the async thread.
    /// </summary>
    [Serializable]
    internal sealed class AdDispatchAsync<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpFunc<Unit, Unit> show;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        public Advertisment advertisment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsyncBuilder AsyncBuilder;

        [DebuggerNonUserCode]
        internal AdDispatchAsync(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup, FSharpFunc<Unit, Unit> show, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText, Advertisment advertisment, FSharpAsyncBuilder a) {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.show = show;
            this.showOnRightRef = showOnRightRef;
            this.currentAdText = currentAdText;
            this.advertisment = advertisment;
            this.AsyncBuilder = a;
        }

        /// <summary>
        /// A new show action is made on every call from the captured values, so the advertisement
        /// it shows is the one captured when the workflow was built.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit _arg1) {
            FSharpFunc<Unit, Unit> callback = new AdvertisingPopupCrossPlatform.AdShowAction<Key, NativeBitmapImage>(this.pars, this.getContainer, this.advertisingPopup, this.show, this.showOnRightRef, this.currentAdText, this.advertisment);
            this.pars.asn.dispatch.OnNext(callback);
            // Zero ends the async step with unit once the callback is queued; whether the show has
            // finished is not awaited.
            return this.AsyncBuilder.Zero();
        }
    }

    /// <summary>
    /// Async continuation that runs the captured computation and then the binder with its result;
    /// it is the bind behind "sleep then dispatch".
    /// </summary>
    [Serializable]
    internal sealed class AsyncBindContinuation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        [DebuggerNonUserCode]
        internal AsyncBindContinuation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
        }
    }

    /// <summary>
    /// The body of the delayed workflow for one advertisement: sleep 1000 ms, then dispatch the
    /// show action.
    /// </summary>
    [Serializable]
    internal sealed class AsyncDelayWorkflow<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpFunc<Unit, Unit> show;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        public Advertisment advertisment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsyncBuilder AsyncBuilder;

        [DebuggerNonUserCode]
        internal AsyncDelayWorkflow(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup, FSharpFunc<Unit, Unit> show, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText, Advertisment advertisment, FSharpAsyncBuilder a) {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.show = show;
            this.showOnRightRef = showOnRightRef;
            this.currentAdText = currentAdText;
            this.advertisment = advertisment;
            this.AsyncBuilder = a;
        }

        /// <summary>
        /// Built lazily through Delay, so the sleep starts only when the workflow itself starts.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            FSharpAsync<Unit> computation = FSharpAsync.Sleep(1000);

            FSharpFunc<Unit, FSharpAsync<Unit>> binder = new AdvertisingPopupCrossPlatform.AdDispatchAsync<Key, NativeBitmapImage>(this.pars, this.getContainer, this.advertisingPopup, this.show, this.showOnRightRef, this.currentAdText, this.advertisment, this.AsyncBuilder);

            // MakeAsync wraps the bind so the whole sequence is a single async value that can be
            // started.
            return AsyncPrimitives.MakeAsync<Unit>(new AdvertisingPopupCrossPlatform.AsyncBindContinuation(computation, binder));
        }
    }

    /// <summary>
    /// Starts an async workflow without waiting for it; the null argument is F# None, so no
    /// cancellation token is supplied.
    /// </summary>
    [Serializable]
    internal sealed class AsyncStarter : FSharpFunc<FSharpAsync<Unit>, Unit> {
        internal static readonly AsyncStarter Instance = new AsyncStarter();

        [DebuggerNonUserCode]
        internal AsyncStarter() {
        }

        public override Unit Invoke(FSharpAsync<Unit> arg00) {
            FSharpAsync.Start(arg00, null);
            return null;
        }
    }

    /// <summary>
    /// The click behaviour installed once an advertisement is shown: hide the popup, run the
    /// advertisement's bof function, then pass advertisment.bob to pars.asm.
    /// </summary>
    [Serializable]
    internal sealed class AdCompletionHandler<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<Unit, Unit> hide;

        public Advertisment advertisment;

        [DebuggerNonUserCode]
        internal AdCompletionHandler(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<Unit, Unit> hide, Advertisment advertisment) {
            this.pars = pars;
            this.hide = hide;
            this.advertisment = advertisment;
        }

        /// <summary>
        /// Hiding comes first, so the popup disappears even if a later call throws.
        /// </summary>
        public override Unit Invoke(Unit unitVar0) {
            this.hide.Invoke(null);
            this.advertisment.bof.Invoke(null);
            return this.pars.asm.Invoke(this.advertisment.bob);
        }
    }

    /// <summary>
    /// Handles an incoming advertisement: sets up media, collapses the popup, schedules the delayed
    /// show and arms the click handler.
    /// </summary>
    [Serializable]
    internal sealed class AdReceivedHandler<Key, NativeBitmapImage> : FSharpFunc<Advertisment, Unit> {
        public PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars;

        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup;

        public FSharpRef<FSharpFunc<Unit, Unit>> click;

        public FSharpFunc<Unit, Unit> show;

        public FSharpFunc<Unit, Unit> hide;

        public FSharpRef<bool> showOnRightRef;

        public BehaviorSubject<FSharpOption<Media>> currentAdMedia;

        public BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText;

        [DebuggerNonUserCode]
        internal AdReceivedHandler(PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup, FSharpRef<FSharpFunc<Unit, Unit>> click, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> hide, FSharpRef<bool> showOnRightRef, BehaviorSubject<FSharpOption<Media>> currentAdMedia, BehaviorSubject<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, string>>> currentAdText) {
            this.pars = pars;
            this.getContainer = getContainer;
            this.advertisingPopup = advertisingPopup;
            this.click = click;
            this.show = show;
            this.hide = hide;
            this.showOnRightRef = showOnRightRef;
            this.currentAdMedia = currentAdMedia;
            this.currentAdText = currentAdText;
        }

        /// <summary>
        /// The media goes out first, so subscribers such as the media updater can load it during
        /// the one-second wait.
        /// </summary>
        public override Unit Invoke(Advertisment advertisment) {
            this.currentAdMedia.OnNext(FSharpOption<Media>.Some(advertisment.boa));
            // A zero-duration linear width animation to 0 collapses the clipping grid at once,
            // giving the later 274 animation a starting width of 0.
            this.getContainer.Invoke("clippingGrid").animate.OnNext(FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(this.getContainer.Invoke("clippingGrid"), CrossPlatformUI.AnimationType.Width, FSharpOption<double>.None, 0d, FSharpOption<TimeSpan>.None, new TimeSpan(0, 0, 0, 0, 0), CrossPlatformUI.AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None)), FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // The delayed workflow captures this advertisement and the shared references;
            // showOnRightRef is read only when the show action runs, so placement changes during
            // the wait still count.
            FSharpAsync<Unit> arg10 = builder.Delay<Unit>(new AdvertisingPopupCrossPlatform.AsyncDelayWorkflow<Key, NativeBitmapImage>(this.pars, this.getContainer, this.advertisingPopup, this.show, this.showOnRightRef, this.currentAdText, advertisment, builder));
            // Started without waiting, so this handler returns before the advertisement is shown.
            AdvertisingPopupCrossPlatform.AsyncStarter.Instance.Invoke(arg10);
            // advertisment.boe runs as soon as the show is scheduled, about a second before the
            // popup appears.
            advertisment.boe.Invoke(null);
            // Replacing the click reference's value changes what the already subscribed action and
            // media grid handlers do on the next click; a later advertisement replaces it again.
            Operators.op_ColonEquals<FSharpFunc<Unit, Unit>>(this.click, new AdvertisingPopupCrossPlatform.AdCompletionHandler<Key, NativeBitmapImage>(this.pars, this.hide, advertisment));
            return null;
        }
    }

    /// <summary>
    /// Ignores mouse arguments so that a unit function can be chained after it; it has the same
    /// behaviour as the other no-op mouse handler.
    /// </summary>
    [Serializable]
    internal sealed class NoOpMouseArgsHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        internal static readonly NoOpMouseArgsHandler Instance = new NoOpMouseArgsHandler();

        [DebuggerNonUserCode]
        internal NoOpMouseArgsHandler() {
        }

        public override Unit Invoke(CrossPlatformUI.MouseArgs _arg1) {
            return null;
        }
    }

    /// <summary>
    /// Runs a mouse handler and then a unit function on its result, in the same way as the close
    /// grid's composed handler.
    /// </summary>
    [Serializable]
    internal sealed class MouseThenUnitComposer : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;

        [DebuggerNonUserCode]
        internal MouseThenUnitComposer(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2) {
            this.func1 = func1;
            this.func2 = func2;
        }

        /// <summary>
        /// The second function runs only after the first returns, so an exception in the first
        /// skips the second.
        /// </summary>
        public override Unit Invoke(CrossPlatformUI.MouseArgs x) {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }
}

/*
 * Shows a marketing popup for a selected "pro" toolbar button and wires its colours, text, clicks
 * and video to reactive subjects on named UI elements. PopupShowHandler receives a scale and an
 * optional button: None clears the video and hides the popup, and Some calls
 * ShowProToolMarketingPopup. That method picks a video file, starts a 200 ms delayed fade-in of
 * the video through the window's dispatch subject, places the arrow polygons from the button's
 * row, and queues width and slide animations. A mutable FSharpRef<bool> is shared between
 * CanFitRightSetter, which writes it, and the show path, which reads it when each animation list
 * is built. The remaining function objects push values into subjects: hover colours, localized
 * labels, purchase and info clicks, menu selection, and a video seek.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

using Tuple9 = System.Tuple<double, double, double, double>;

public static partial class ProToolMarketingPopoupCrossPlatform
{
  internal static void ShowProToolMarketingPopup<NativeBitmapImage, Key>(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> canMenuFitRightVal, FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>> proButton, bool useHDVideo, Unit unitVar)
  {
    // Collects optional animation descriptors. Each tuple holds, in order: target container,
    // animation type, optional start value, end value, an optional TimeSpan, duration, easing, and
    // an optional completion callback.
    var animations = new ListCollector<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>();

    FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>> selected = proButton;
    // Throws if proButton is None, so callers must filter out the empty case first.
    ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> button = selected.Value;
    string fileName;
    FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s.mp4"));
    // Wraps the curried formatter so that giving it the prefix returns a PartialStringFunction
    // that still waits for the suffix.
    FSharpFunc<string, FSharpFunc<string, string>> formatPath = new PathFormatClosure(format);
    string videoName = button.videoPath;
    string suffix;
    // HD is chosen by PopupShowHandler when scale > 1. A scale of 2 gives the "@x2" file, and a
    // scale of exactly 1 gives the plain name.
    if (useHDVideo)
    {
      suffix = "@x2";
    }
    else
    {
      suffix = "";
    }
    // InvokeFast supplies the prefix and the suffix in one call, so the result here is videoPath +
    // suffix + ".mp4".
    fileName = FSharpFunc<string, string>.InvokeFast(formatPath, videoName, suffix);
    string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "video", fileName);
    // A missing file yields None instead of a path. When the HD file is absent, the code does not
    // fall back to the plain file.
    FSharpOption<string> videoPath = File.Exists(fullPath) ? FSharpOption<string>.Some(fullPath) : FSharpOption<string>.None;
    // Pushes the chosen source, or None, to the "marketingVideo" element before it is revealed.
    getVideo<NativeBitmapImage, Key>(getContent, "marketingVideo").source.OnNext(videoPath);
    // Hides the video immediately. It becomes visible again only when the delayed workflow started
    // below sets opacity back to 1.
    getContainer.Invoke("marketingVideo").opacity.OnNext(0);
    // Starts, without waiting, an async workflow that sleeps 200 ms and then posts
    // VideoFadeInHandler to pars.windowRef.dispatch. This method therefore returns before the
    // fade-in happens.
    FSharpAsync.Start(
        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(
            new DelayedVideoRevealAsync<NativeBitmapImage, Key>(
                pars,
                getContainer
            )
        ),
        null
    );
    // Converts the button's row into a vertical offset of 30 per row. For example, rowIndex 2
    // gives 60 - 215 = -155.
    double offset = ((double)button.rowIndex) * 30 - 215;
    // Both arrows share the same second margin value, 259 + offset. With rowIndex 2 that is 104,
    // so the arrow tracks the row of the button that opened the popup.
    getContainer.Invoke("leftArrowPolygon").margin.OnNext(new Tuple9(0, 259 + offset, 0, 13));
    getContainer.Invoke("rightArrowPolygon").margin.OnNext(new Tuple9(284, 259 + offset, -30, 0));
    // Makes the popup visible before the animations are queued, so the width animation starts on a
    // shown element.
    CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup).visible.OnNext(true);
    // Every animation in the list, including those whose targets are other containers, is pushed
    // through the alignment grid's single animate subject.
    var animate = getContainer.Invoke("alignmentGrid").animate;
    AnimationIdentity<NativeBitmapImage, Key> identity = AnimationIdentity<NativeBitmapImage, Key>.Instance;
    // Always added: grows the popup's width from 0 to 288 over 120 ms with exponential easing of
    // 3.
    animations.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup), CrossPlatformUI.AnimationType.Width, FSharpOption<double>.Some(0), 288, FSharpOption<TimeSpan>.None, TimeSpan.FromMilliseconds(120), CrossPlatformUI.AnimationEase.NewExpodential(3), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None))));
    // When the menu cannot fit on the right, the popup also slides its Left from 250 + 288 = 538
    // to 250, while its width grows from 0 to 288.
    if (!canMenuFitRightVal.contents)
    {
      animations.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup), CrossPlatformUI.AnimationType.Left, FSharpOption<double>.Some(250 + 288), 250, FSharpOption<TimeSpan>.None, TimeSpan.FromMilliseconds(120), CrossPlatformUI.AnimationEase.NewExpodential(3), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None))));
    }
    else
    {
      // None keeps the list position but is removed by the Choose call at the end, so the
      // right-fitting case gets only the width animation.
      animations.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.None);
    }
    // Same condition as above, read from the same ref. The border slides from Left -285 to 3 only
    // when the menu cannot fit on the right.
    if (!canMenuFitRightVal.contents)
    {
      animations.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Some(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("border"), CrossPlatformUI.AnimationType.Left, FSharpOption<double>.Some(-285), 3, FSharpOption<TimeSpan>.None, TimeSpan.FromMilliseconds(120), CrossPlatformUI.AnimationEase.NewExpodential(3), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None))));
    }
    else
    {
      animations.Add(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.None);
    }
    // Choose with the identity function unwraps each Some and drops each None. The result is one
    // animation (right fits) or three (right does not fit), sent as a single list.
    animate.OnNext(ListModule.Choose(identity, animations.Close()));
  }

  /// <summary>
  /// Reacts to a side flag by toggling which arrow is shown and moving the popup horizontally. It
  /// holds the popup and the element lookup it needs for that.
  /// </summary>
  internal sealed class PopupSideChangeHandler<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
  {
    public CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup;

    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PopupSideChangeHandler(CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
    {
      this.proToolMarketingPopup = proToolMarketingPopup;
      this.getContainer = getContainer;
    }

    /// <summary>
    /// Exactly one arrow is visible at a time, because the right arrow always receives the negation
    /// of the left arrow's value.
    /// </summary>
    public override Unit Invoke(bool showOnRight)
    {
      getContainer.Invoke("leftArrowPolygon").visible.OnNext(showOnRight);
      getContainer.Invoke("rightArrowPolygon").visible.OnNext(!showOnRight);
      BehaviorSubject<Tuple9> margin = CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup).margin;
      double left;
      // true places the popup at 576, false at 250. In both cases the second value is 58 and the
      // last two are 0.
      if (showOnRight)
      {
        left = 576;
      }
      else
      {
        left = 250;
      }

      margin.OnNext(new Tuple9(left, 58, 0, 0));
      // Returning null is how these function objects return F# Unit.
      return null;
    }
  }

  /// <summary>
  /// Applies a colour to the background of the "buyButtonBorder" element. It is subscribed to the
  /// buy button's mapped state stream in BindPopupEventsHandler.
  /// </summary>
  internal sealed class BuyButtonBrushHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Color, Unit>
  {
    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal BuyButtonBrushHandler(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
    {
      this.getContainer = getContainer;
    }

    /// <summary>
    /// Wraps the colour in Some because the background subject takes an optional colour.
    /// </summary>
    public override Unit Invoke(CrossPlatformUI.Color brush)
    {
      getContainer.Invoke("buyButtonBorder").background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(brush));
      return null;
    }
  }

  /// <summary>
  /// Maps button state to the buy button's background colour. A single shared Instance is used
  /// because the selector holds no state.
  /// </summary>
  internal sealed class BuyButtonColorSelector : FSharpFunc<UIUtils.ButtonState, CrossPlatformUI.Color>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal BuyButtonColorSelector()
    {
    }

    /// <summary>
    /// Hover gives magenta and MouseDown gives gray. Every other state falls to the default and
    /// gives green.
    /// </summary>
    public override CrossPlatformUI.Color Invoke(UIUtils.ButtonState state)
    {
      switch (state.Tag) {
      case UIUtils.ButtonState.Tags.Hover:
        return UIUtils.UIColors.magenta;
      case UIUtils.ButtonState.Tags.MouseDown:
        return UIUtils.UIColors.gray;
      default:
        return UIUtils.UIColors.green;
      }
    }

    internal static readonly BuyButtonColorSelector Instance = new BuyButtonColorSelector();
  }

  /// <summary>
  /// Sets the text colour of "learnMoreTextBlock". It resolves the element through getContent and
  /// getTextBlock rather than through the container lookup.
  /// </summary>
  internal sealed class LearnMoreColorHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.Color, Unit>
  {
    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal LearnMoreColorHandler(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
    {
      this.getContent = getContent;
    }

    public override Unit Invoke(CrossPlatformUI.Color brush)
    {
      getTextBlock<NativeBitmapImage, Key>(getContent, "learnMoreTextBlock").color.OnNext(brush);
      return null;
    }
  }

  /// <summary>
  /// Same state mapping as BuyButtonColorSelector, except that the resting colour is cyan instead
  /// of green.
  /// </summary>
  internal sealed class LearnMoreColorSelector : FSharpFunc<UIUtils.ButtonState, CrossPlatformUI.Color>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal LearnMoreColorSelector()
    {
    }

    /// <summary>
    /// Hover gives magenta and MouseDown gives gray. All other states give cyan.
    /// </summary>
    public override CrossPlatformUI.Color Invoke(UIUtils.ButtonState state)
    {
      switch (state.Tag) {
      case UIUtils.ButtonState.Tags.Hover:
        return UIUtils.UIColors.magenta;
      case UIUtils.ButtonState.Tags.MouseDown:
        return UIUtils.UIColors.gray;
      default:
        return UIUtils.UIColors.cyan;
      }
    }

    internal static readonly LearnMoreColorSelector Instance = new LearnMoreColorSelector();
  }

  /// <summary>
  /// Mouse handler that hides the popup and then runs a stored action. BindPopupEventsHandler
  /// attaches it to the mouse-up of "learnMoreTextBlock", with pars.buyClickAction as the action.
  /// </summary>
  internal sealed class PopupDismissHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
  {
    public CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<Unit, Unit> onClick;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PopupDismissHandler(CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<Unit, Unit> onClick)
    {
      this.proToolMarketingPopup = proToolMarketingPopup;
      this.onClick = onClick;
    }

    /// <summary>
    /// The mouse arguments are ignored. The popup is hidden first, then the action runs, and its
    /// Unit result is returned.
    /// </summary>
    public override Unit Invoke(CrossPlatformUI.MouseArgs x)
    {
      FSharpFunc<Unit, Unit> action = onClick;
      CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup).visible.OnNext(false);
      return action.Invoke(null);
    }
  }

  /// <summary>
  /// Mouse handler for the buy button's mouse-up. It hides the popup and then calls openTrialPage
  /// with the popup parameters.
  /// </summary>
  internal sealed class PurchaseClickHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
  {
    public PopupCommon.CreateProToolMarketingPopupParams<Key> pars;

    public CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PurchaseClickHandler(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup)
    {
      this.pars = pars;
      this.proToolMarketingPopup = proToolMarketingPopup;
    }

    /// <summary>
    /// Hiding comes before openTrialPage, so the popup is already hidden by the time that call
    /// runs.
    /// </summary>
    public override Unit Invoke(CrossPlatformUI.MouseArgs x)
    {
      PopupCommon.CreateProToolMarketingPopupParams<Key> parameters = pars;
      CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup).visible.OnNext(false);
      ProToolMarketingPopoupCrossPlatform.openTrialPage<Key>(parameters, null);
      return null;
    }
  }

  /// <summary>
  /// One-shot setup that binds hover colours and click handlers to the buy button and the info
  /// text. It captures the parameters, the popup and both element lookups.
  /// </summary>
  internal sealed class BindPopupEventsHandler<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
  {
    public PopupCommon.CreateProToolMarketingPopupParams<Key> pars;

    public CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup;

    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal BindPopupEventsHandler(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
    {
      this.pars = pars;
      this.proToolMarketingPopup = proToolMarketingPopup;
      this.getContent = getContent;
      this.getContainer = getContainer;
    }

    /// <summary>
    /// Runs each subscription in order. Each is assigned to the same local, so after the method
    /// returns only the subscription objects themselves remain.
    /// </summary>
    public override Unit Invoke(Unit unit)
    {
      BuyButtonBrushHandler<NativeBitmapImage, Key> buyBrushHandler = new BuyButtonBrushHandler<NativeBitmapImage, Key>(getContainer);
      IDisposable subscription;
      // Derives a button-state subject from the buy button element. Its states feed
      // BuyButtonColorSelector below.
      BehaviorSubject<UIUtils.ButtonState> buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer.Invoke("buyButtonBorder"));
      // State → colour → background: each state change is mapped to a colour, which
      // BuyButtonBrushHandler applies to the same element.
      subscription = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.Color>(buyBrushHandler, FSharp.Control.Reactive.ObservableModule.map<UIUtils.ButtonState, CrossPlatformUI.Color>(BuyButtonColorSelector.Instance, buttonState));
      LearnMoreColorHandler<NativeBitmapImage, Key> learnMoreHandler = new LearnMoreColorHandler<NativeBitmapImage, Key>(getContent);
      // Reuses the local for the info text element's own state subject, so the two elements' hover
      // colours are independent.
      buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(getContainer.Invoke("learnMoreTextBlock"));
      subscription = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.Color>(learnMoreHandler, FSharp.Control.Reactive.ObservableModule.map<UIUtils.ButtonState, CrossPlatformUI.Color>(LearnMoreColorSelector.Instance, buttonState));
      // Click handling uses mouse-up, not mouse-down, for both elements.
      var mouseUp = getContainer.Invoke("learnMoreTextBlock").mouseUp;
      FSharpFunc<Unit, Unit> buyClick = pars.buyClickAction;
      // Mouse-up on the info text hides the popup and then invokes pars.buyClickAction.
      subscription = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new PopupDismissHandler<NativeBitmapImage, Key>(proToolMarketingPopup, buyClick), mouseUp);
      mouseUp = getContainer.Invoke("buyButtonBorder").mouseUp;
      // Mouse-up on the buy button border hides the popup and then opens the trial page via
      // PurchaseClickHandler.
      subscription = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new PurchaseClickHandler<NativeBitmapImage, Key>(pars, proToolMarketingPopup), mouseUp);
      return null;
    }
  }

  /// <summary>
  /// Writes into the shared ref that ShowProToolMarketingPopup reads. A new value affects only
  /// popups shown after it is written, not animations already queued.
  /// </summary>
  internal sealed class CanFitRightSetter : FSharpFunc<bool, Unit>
  {
    public FSharpRef<bool> canMenuFitRightVal;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal CanFitRightSetter(FSharpRef<bool> canMenuFitRightVal)
    {
      this.canMenuFitRightVal = canMenuFitRightVal;
    }

    public override Unit Invoke(bool s)
    {
      canMenuFitRightVal.contents = s;
      return null;
    }
  }

  /// <summary>
  /// Updates the popup's title and body text from the selected button and the current language.
  /// </summary>
  internal sealed class ButtonTextUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>, ViewModel.Lang>, Unit>
  {
    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal ButtonTextUpdater(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
    {
      this.getContent = getContent;
    }

    /// <summary>
    /// Takes a tuple of (optional button, language). The two are read separately and looked up
    /// together.
    /// </summary>
    public override Unit Invoke(Tuple<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>, ViewModel.Lang> tupledArg)
    {
      FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>> proButton = tupledArg.Item1;
      ViewModel.Lang lang = tupledArg.Item2;
      // An F# None option is null at run time, so with no selected button this returns without
      // touching the text blocks and the previous text stays.
      if (proButton == null)
      {
        return null;
      }
      else
      {
        FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>> selected = proButton;
        ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> button = selected.Value;
        getTextBlock<NativeBitmapImage, Key>(getContent, "nameTextBlock").text.OnNext(UIStrings.getString(lang, button.nameLocales));
        getTextBlock<NativeBitmapImage, Key>(getContent, "textTextBlock").text.OnNext(UIStrings.getString(lang, button.textLocales));
        return null;
      }
    }
  }

  /// <summary>
  /// Fills the two fixed labels using a lookup function that picks a string for the current
  /// language from a list of (language, text) pairs.
  /// </summary>
  internal sealed class PopupLabelUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
  {
    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PopupLabelUpdater(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
    {
      this.getContent = getContent;
    }

    /// <summary>
    /// getStr is applied once per label, so the lookup function decides which entry of each table
    /// is shown.
    /// </summary>
    public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
    {
      getTextBlock<NativeBitmapImage, Key>(getContent, "learnMoreTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_clickhereformoreinfo));
      getTextBlock<NativeBitmapImage, Key>(getContent, "activateButtonTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_tryforfree));
      return null;
    }
  }

  /// <summary>
  /// Restarts the marketing video by asking it to seek and play.
  /// </summary>
  internal sealed class VideoSeekHandler<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
  {
    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal VideoSeekHandler(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
    {
      this.getContent = getContent;
    }

    public override Unit Invoke(Unit unit)
    {
      // The seek target is 1 ms, not zero. This is the value the video element's seekToAndPlay
      // subject receives.
      getVideo<NativeBitmapImage, Key>(getContent, "marketingVideo").seekToAndPlay.OnNext(TimeSpan.FromMilliseconds(1));
      return null;
    }
  }

  internal sealed class PartialStringFunction : FSharpFunc<string, string>
  {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<string, string> Inner;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PartialStringFunction(FSharpFunc<string, string> inner)
    {
      this.Inner = inner;
    }

    /// <summary>
    /// Delegates straight to the inner function, so the result is the full formatted file name.
    /// </summary>
    public override string Invoke(string suffix)
    {
      return this.Inner.Invoke(suffix);
    }
  }

  /// <summary>
  /// First stage of the curried path formatter. It applies the prefix and returns a
  /// PartialStringFunction that waits for the suffix.
  /// </summary>
  internal sealed class PathFormatClosure : FSharpFunc<string, FSharpFunc<string, string>>
  {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<string, FSharpFunc<string, string>> Inner;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PathFormatClosure(FSharpFunc<string, FSharpFunc<string, string>> inner)
    {
      this.Inner = inner;
    }

    public override FSharpFunc<string, string> Invoke(string prefix)
    {
      FSharpFunc<string, string> partial = this.Inner.Invoke(prefix);
      return new PartialStringFunction(partial);
    }
  }

  /// <summary>
  /// Sets the video's opacity to 1, undoing the 0 that ShowProToolMarketingPopup sets when the
  /// popup opens.
  /// </summary>
  internal sealed class VideoFadeInHandler<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
  {
    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal VideoFadeInHandler(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
    {
      this.getContainer = getContainer;
    }

    public override Unit Invoke(Unit unit)
    {
      getContainer.Invoke("marketingVideo").opacity.OnNext(1);
      return null;
    }
  }

  /// <summary>
  /// Continuation of the delayed reveal. After the sleep, it hands the fade-in to the window's
  /// dispatch subject rather than calling it directly.
  /// </summary>
  internal sealed class VideoRevealWorkflow<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
  {
    public PopupCommon.CreateProToolMarketingPopupParams<Key> pars;

    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal VideoRevealWorkflow(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
    {
      this.pars = pars;
      this.getContainer = getContainer;
    }

    /// <summary>
    /// Posts VideoFadeInHandler to pars.windowRef.dispatch, where the receiver of that subject
    /// decides when and where the opacity change runs.
    /// </summary>
    public override FSharpAsync<Unit> Invoke(Unit unit)
    {
      pars.windowRef.dispatch.OnNext(new VideoFadeInHandler<NativeBitmapImage, Key>(getContainer));
      // Completes the async step with no further work once the fade-in has been posted.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  /// <summary>
  /// Async step that runs a computation and then continues with a binder. Here it chains the 200 ms
  /// sleep to VideoRevealWorkflow.
  /// </summary>
  internal sealed class AsyncBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
  {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpAsync<Unit> computation;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal AsyncBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
    {
      this.computation = computation;
      this.binder = binder;
    }

    /// <summary>
    /// AsyncPrimitives.Bind runs the computation in the given activation and passes its Unit result
    /// to the binder.
    /// </summary>
    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
    {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
    }
  }

  /// <summary>
  /// Builds the delayed reveal workflow each time the delayed computation is started by
  /// FSharpAsync.Start.
  /// </summary>
  internal sealed class DelayedVideoRevealAsync<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
  {
    public PopupCommon.CreateProToolMarketingPopupParams<Key> pars;

    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal DelayedVideoRevealAsync(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
    {
      this.pars = pars;
      this.getContainer = getContainer;
    }

    /// <summary>
    /// A new sleep and a new binder are created on each invocation, so each popup open gets its own
    /// 200 ms timer.
    /// </summary>
    public override FSharpAsync<Unit> Invoke(Unit unitVar)
    {
      // 200 ms is the wait between hiding the video and posting its fade-in.
      FSharpAsync<Unit> sleep = FSharpAsync.Sleep(200);
      FSharpFunc<Unit, FSharpAsync<Unit>> binder = new VideoRevealWorkflow<NativeBitmapImage, Key>(pars, getContainer);
      return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindStep(sleep, binder));
    }
  }

  /// <summary>
  /// Identity function over optional animation tuples, used as the chooser so Choose only filters
  /// out None entries.
  /// </summary>
  internal sealed class AnimationIdentity<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>, FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal AnimationIdentity()
    {
    }

    /// <summary>
    /// Returns its input unchanged. Choose keeps the value inside each Some and discards each None.
    /// </summary>
    public override FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> Invoke(FSharpOption<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> x)
    {
      return x;
    }

    internal static readonly AnimationIdentity<NativeBitmapImage, Key> Instance = new AnimationIdentity<NativeBitmapImage, Key>();
  }

  /// <summary>
  /// Entry point for showing or hiding the popup. It receives a scale and the optional selected
  /// button, and carries everything ShowProToolMarketingPopup needs, including the shared fit-right
  /// ref.
  /// </summary>
  internal sealed class PopupShowHandler<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>>, Unit>
  {
    public PopupCommon.CreateProToolMarketingPopupParams<Key> pars;

    public CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup;

    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

    public FSharpRef<bool> canMenuFitRightVal;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal PopupShowHandler(PopupCommon.CreateProToolMarketingPopupParams<Key> pars, CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> canMenuFitRightVal)
    {
      this.pars = pars;
      this.proToolMarketingPopup = proToolMarketingPopup;
      this.getContent = getContent;
      this.getContainer = getContainer;
      this.canMenuFitRightVal = canMenuFitRightVal;
    }

    /// <summary>
    /// Item1 is the scale and Item2 is the optional button. Both arrive together in one tuple.
    /// </summary>
    public override Unit Invoke(Tuple<double, FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>> tupledArg)
    {
      double scale = tupledArg.Item1;
      FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>> proButton = tupledArg.Item2;
      // Strictly greater than 1 selects HD. For example, 1.25 selects "@x2" and 1.0 does not.
      bool useHDVideo = scale > 1;
      // With no button (None, null at run time), the video source is cleared first and the popup
      // is hidden, so no video is left loaded while hidden.
      if (proButton == null)
      {
        getVideo<NativeBitmapImage, Key>(getContent, "marketingVideo").source.OnNext(FSharpOption<string>.None);
        CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(proToolMarketingPopup).visible.OnNext(false);
        return null;
      }
      else
      {
        // Passes proButton through still wrapped in its option. The show method unwraps it, which
        // is safe here because the null case was handled above.
        ProToolMarketingPopoupCrossPlatform.ShowProToolMarketingPopup<NativeBitmapImage, Key>(pars, proToolMarketingPopup, getContent, getContainer, canMenuFitRightVal, proButton, useHDVideo, null);
        return null;
      }
    }
  }

  /// <summary>
  /// Adapts a Unit action to a mouse handler by ignoring the mouse arguments.
  /// </summary>
  internal sealed class MouseInvokeHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
  {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<Unit, Unit> action;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal MouseInvokeHandler(FSharpFunc<Unit, Unit> action)
    {
      this.action = action;
    }

    public override Unit Invoke(CrossPlatformUI.MouseArgs x)
    {
      return this.action.Invoke(null);
    }
  }

  /// <summary>
  /// Selects a button by pushing Some(button) into the showMenu subject.
  /// </summary>
  internal sealed class ShowMenuSetter<NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit>
  {
    public BehaviorSubject<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>> showMenu;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal ShowMenuSetter(BehaviorSubject<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>> showMenu)
    {
      this.showMenu = showMenu;
    }

    public override Unit Invoke(ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> button)
    {
      showMenu.OnNext(FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>.Some(button));
      return null;
    }
  }

  /// <summary>
  /// Clears the selection by pushing None into the same showMenu subject that ShowMenuSetter writes
  /// to.
  /// </summary>
  internal sealed class HideMenuSetter<NativeBitmapImage> : FSharpFunc<Unit, Unit>
  {
    public BehaviorSubject<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>> showMenu;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal HideMenuSetter(BehaviorSubject<FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>> showMenu)
    {
      this.showMenu = showMenu;
    }

    public override Unit Invoke(Unit unit)
    {
      showMenu.OnNext(FSharpOption<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>>.None);
      return null;
    }
  }

  /// <summary>
  /// Predicate that returns false for any input. A single shared Instance is used.
  /// </summary>
  internal sealed class AlwaysFalseFunc : FSharpFunc<Unit, bool>
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal AlwaysFalseFunc()
    {
    }

    public override bool Invoke(Unit unit)
    {
      return false;
    }

    internal static readonly AlwaysFalseFunc Instance = new AlwaysFalseFunc();
  }
}

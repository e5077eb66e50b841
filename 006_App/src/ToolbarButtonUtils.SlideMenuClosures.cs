/*
 * Builds the toolbar's slide menus out of F#-style closure objects that share Rx subjects and F#
 * ref cells. SlideMenuFactory creates a menu grid 30 units high and 30 per button wide, ties its
 * margin and visibility to observables, and hands every subscription's IDisposable to handleDis.
 * ButtonHoverHandler publishes the hovered menu type and then shows the menu, while the factory's
 * filtered subscription hides the menu whenever a different menu type is hovered.
 * ButtonPressHandler decides per press between the ordinary path and the marketing path, using the
 * pro flag that ButtonIsProSetter writes into a shared ref cell.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;

public static partial class ToolbarButtonUtils
{
  /// <summary>
  /// Stores each pushed mode in a shared ref cell, so whoever holds the same FSharpRef reads the
  /// latest mode without subscribing.
  /// </summary>
  [Serializable]
  internal sealed class MenuPositionModeSetter : FSharpFunc<MenuPositionMode, Unit>
  {
    public FSharpRef<MenuPositionMode> menuPosModeVar;

    internal MenuPositionModeSetter(FSharpRef<MenuPositionMode> menuPosModeVar)
    {
      this.menuPosModeVar = menuPosModeVar;
    }

    public override Unit Invoke(MenuPositionMode value)
    {
      menuPosModeVar.contents = value;
      // F# represents unit as null, so null is the unit result expected by FSharpFunc<_, Unit>;
      // the other setters here return it the same way.
      return null;
    }
  }

  [Serializable]
  internal sealed class MenuGridOffsetUpdater<A, B> : FSharpFunc<double, Unit>
  {
    public Container<A, B> menuGrid;

    internal MenuGridOffsetUpdater(Container<A, B> menuGrid)
    {
      this.menuGrid = menuGrid;
    }

    /// <summary>
    /// The offset becomes the top margin only, with left, right and bottom fixed at 0, so the grid
    /// moves vertically and never horizontally.
    /// </summary>
    public override Unit Invoke(double vertOffset)
    {
      menuGrid.margin.OnNext(new Tuple<double, double, double, double>(0, vertOffset, 0, 0));
      return null;
    }
  }

  [Serializable]
  internal sealed class MenuGridVisibilityUpdater<A, B> : FSharpFunc<bool, Unit>
  {
    public Container<A, B> menuGrid;

    internal MenuGridVisibilityUpdater(Container<A, B> menuGrid)
    {
      this.menuGrid = menuGrid;
    }

    /// <summary>
    /// Before setting visibility, pushes a single opacity animation to 1 with a zero TimeSpan,
    /// linear ease and no completion callback, so the grid is back at full opacity whichever way
    /// visibility changes.
    /// </summary>
    public override Unit Invoke(bool visible)
    {
      menuGrid.animate.OnNext(ListModule.OfArray(new Tuple<Container<A, B>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>[] { new Tuple<Container<A, B>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(menuGrid, AnimationType.Opacity, null, 1, null, TimeSpan.FromSeconds(0), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)) }));
      menuGrid.visible.OnNext(visible);
      return null;
    }
  }

  /// <summary>
  /// The hovered button is ignored; any value reaching Invoke hides the menu, so the filtering
  /// happens upstream in SlideMenuFactory.
  /// </summary>
  [Serializable]
  internal sealed class MenuVisibilityHider : FSharpFunc<MenuButtons, Unit>
  {
    public BehaviorSubject<bool> menuVisible;

    internal MenuVisibilityHider(BehaviorSubject<bool> menuVisible)
    {
      this.menuVisible = menuVisible;
    }

    public override Unit Invoke(MenuButtons hoveredButton)
    {
      menuVisible.OnNext(false);
      return null;
    }
  }

  [Serializable]
  internal sealed class MenuButtonEquality : FSharpFunc<MenuButtons, bool>
  {
    public MenuButtons x;

    internal MenuButtonEquality(MenuButtons x)
    {
      this.x = x;
    }

    /// <summary>
    /// Uses F# generic structural equality rather than reference equality, so two separately built
    /// MenuButtons values that are structurally equal count as the same menu.
    /// </summary>
    public override bool Invoke(MenuButtons y)
    {
      return x.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
    }
  }

  [Serializable]
  internal sealed class MenuButtonNegatedPredicate : FSharpFunc<MenuButtons, bool>
  {
    public FSharpFunc<MenuButtons, bool> func1;

    internal MenuButtonNegatedPredicate(FSharpFunc<MenuButtons, bool> func1)
    {
      this.func1 = func1;
    }

    /// <summary>
    /// Inverts the wrapped predicate, so wrapping MenuButtonEquality passes every menu type except
    /// the captured one.
    /// </summary>
    public override bool Invoke(MenuButtons x)
    {
      return !func1.Invoke(x);
    }
  }

  [Serializable]
  internal sealed class SlideMenuFactory<Key, NativeBitmapImage, A, B> : FSharpFunc<Unit, Tuple<Container<A, B>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>>>
  {
    public IObservable<double> vertOffset;
    public FSharpFunc<IDisposable, Unit> handleDis;
    public SubjectBase<MenuButtons> buttonHovered;
    public SlideMenu<Key, NativeBitmapImage> slideMenu;
    public BehaviorSubject<bool> menuVisible;
    public IObservable<bool> isMenuVisible;

    internal SlideMenuFactory(
    IObservable<double> vertOffset,
    FSharpFunc<IDisposable, Unit> handleDis,
    SubjectBase<MenuButtons> buttonHovered,
    SlideMenu<Key, NativeBitmapImage> slideMenu,
    BehaviorSubject<bool> menuVisible,
    IObservable<bool> isMenuVisible
    )
    {
      this.vertOffset = vertOffset;
      this.handleDis = handleDis;
      this.buttonHovered = buttonHovered;
      this.slideMenu = slideMenu;
      this.menuVisible = menuVisible;
      this.isMenuVisible = isMenuVisible;
    }

    /// <summary>
    /// Each call creates a fresh grid and three subscriptions, so calling it twice gives two
    /// independent grids that both stay subscribed until handleDis disposes them.
    /// </summary>
    public override Tuple<Container<A, B>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>> Invoke(Unit unitVar0)
    {
      var menuGrid = CrossPlatformUI.createNewContainer<A, B>();

      // Values
      menuGrid.height.OnNext(FSharpOption<double>.Some(30));
      // Width scales with the button count at 30 per button, e.g. 4 buttons give 120; an empty
      // buttonList gives a width of 0.
      menuGrid.width.OnNext(FSharpOption<double>.Some(30 * slideMenu.buttonList.Length));
      menuGrid.background.OnNext(FSharpOption<Color>.Some(Colors.transparent));
      menuGrid.verticalAlignment.OnNext(VerticalAlignment.Top);
      menuGrid.horizontalAlignment.OnNext(HorizontalAlignment.Left);

      // Subscriptions
      handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread<double>(new MenuGridOffsetUpdater<A, B>(menuGrid), vertOffset));
      // Ownership of each subscription passes to handleDis; the grid keeps reacting to vertOffset
      // and isMenuVisible until that disposable is released.
      handleDis.Invoke(EpicPenCommonUtils.Utils.subscribeOnThread<bool>(new MenuGridVisibilityUpdater<A, B>(menuGrid), isMenuVisible));
      FSharpFunc<MenuButtons, bool> isThisMenu = new MenuButtonEquality(slideMenu.menuType);
      // Hovering this menu's own type is filtered out, so only a hover on another menu type
      // reaches MenuVisibilityHider and sets menuVisible to false.
      handleDis.Invoke(EpicPenCommonUtils.Utils.robustSubscribe<MenuButtons>(new MenuVisibilityHider(menuVisible), FSharp.Control.Reactive.ObservableModule.filter<MenuButtons>(new MenuButtonNegatedPredicate(isThisMenu), buttonHovered)));
      // The content subject starts with an empty array, so subscribers receive [] immediately
      // rather than waiting for the first real content.
      return new Tuple<Container<A, B>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>>(menuGrid, new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(new Content<Key, NativeBitmapImage>[] { }), slideMenu);
    }
  }

  [Serializable]
  internal sealed class ToolBarGridOffsetUpdater<Key, NativeBitmapImage> : FSharpFunc<double, Unit>
  {
    public Container<Key, NativeBitmapImage> toolBarButtonGrid;

    internal ToolBarGridOffsetUpdater(Container<Key, NativeBitmapImage> toolBarButtonGrid)
    {
      this.toolBarButtonGrid = toolBarButtonGrid;
    }

    /// <summary>
    /// Unlike the menu grid, the button grid sits 14 below the offset, e.g. an offset of 20 gives a
    /// top margin of 34.
    /// </summary>
    public override Unit Invoke(double vertOffset)
    {
      toolBarButtonGrid.margin.OnNext(new Tuple<double, double, double, double>(0, vertOffset + 14, 0, 0));
      return null;
    }
  }

  [Serializable]
  internal sealed class ButtonIsProSetter : FSharpFunc<bool, Unit>
  {
    public FSharpRef<FSharpOption<bool>> buttonIsProRef;

    internal ButtonIsProSetter(FSharpRef<FSharpOption<bool>> buttonIsProRef)
    {
      this.buttonIsProRef = buttonIsProRef;
    }

    /// <summary>
    /// Once any value arrives the cell holds Some, so later reads can tell "not pro" (Some false)
    /// from "never reported" only until the first push.
    /// </summary>
    public override Unit Invoke(bool p)
    {
      buttonIsProRef.contents = FSharpOption<bool>.Some(p);
      return null;
    }
  }

  [Serializable]
  internal sealed class BoolNegation : FSharpFunc<bool, bool>
  {
    /// <summary>
    /// Stateless, so the single shared Instance can be reused wherever a negation function is
    /// needed.
    /// </summary>
    internal static readonly BoolNegation Instance = new BoolNegation();

    internal BoolNegation()
    {
    }

    public override bool Invoke(bool value)
    {
      return !value;
    }
  }

  [Serializable]
  internal sealed class ButtonPressHandler<Key, NativeBitmapImage>
  {
    public SubjectBase<MenuButtons> buttonPressed;
    public FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup;
    public SlideMenu<Key, NativeBitmapImage> slideMenu;
    public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;
    public Button<Key, NativeBitmapImage> button;
    public FSharpRef<FSharpOption<bool>> buttonIsProRef;

    public ButtonPressHandler(
    SubjectBase<MenuButtons> buttonPressed,
    FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup,
    SlideMenu<Key, NativeBitmapImage> slideMenu,
    BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue,
    Button<Key, NativeBitmapImage> button,
    FSharpRef<FSharpOption<bool>> buttonIsProRef)
    {
      this.buttonPressed = buttonPressed;
      this.showMarketingPopup = showMarketingPopup;
      this.slideMenu = slideMenu;
      this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
      this.button = button;
      this.buttonIsProRef = buttonIsProRef;
    }

    internal void Invoke(MouseArgs args)
    {
      // The selection is compared before any of the calls below run, so the toggle decision
      // reflects the selection as it was when the press arrived; a button with no valueOption, or
      // an empty selection, is never the current press.
      bool buttonIsCurrentPress = false;
      FSharpOption<object> buttonValue = button.valueOption;
      if (buttonValue != null)
      {
        FSharpOption<object> selectedValue = slideMenu.valueSubject.Value;
        buttonIsCurrentPress = selectedValue != null && LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(selectedValue.Value, buttonValue.Value);
      }

      // A button without proParams always takes the ordinary path; one with proParams takes it
      // only when the ref cell holds Some(true), and both None and Some(false) route to alm.
      if (button.proParams == null)
      {
        alp<Key, NativeBitmapImage>(slideMenu, button, null);
      }
      else
      {
        ProButtonParams<NativeBitmapImage> pbp = button.proParams.Value;
        FSharpOption<bool> isPro = buttonIsProRef.contents;
        if (isPro != null && isPro.Value)
        {
          // If we are pro, then the presses are as normal.
          alp<Key, NativeBitmapImage>(slideMenu, button, null);
        }
        else
        {
          alm<Key, NativeBitmapImage>(showMarketingPopup, buttonPressed, slideMenu, showProToolMarketingIndexValue, button, pbp);
        }
      }

      // The toggle runs only when the pressed button matches the current selection and the menu
      // supplies a toggleAction; otherwise pressing it has no toggle effect.
      if (buttonIsCurrentPress)
      {
        if (slideMenu.toggleAction != null)
        {
          slideMenu.toggleAction.Value.Invoke(null);
        }
      }

      // The same pro check runs again after the toggle step, so a gated press reaches alm here as
      // well as in the first check.
      if (button.proParams == null)
      {
        alq<Key, NativeBitmapImage>(button, null);
      }
      else
      {
        ProButtonParams<NativeBitmapImage> pbp = button.proParams.Value;
        FSharpOption<bool> isPro = buttonIsProRef.contents;
        if (isPro != null && isPro.Value)
        {
          // If we are pro, then the presses are as normal.
          alq<Key, NativeBitmapImage>(button, null);
        }
        else
        {
          alm<Key, NativeBitmapImage>(showMarketingPopup, buttonPressed, slideMenu, showProToolMarketingIndexValue, button, pbp);
        }
      }
    }
  }

  [Serializable]
  internal sealed class ButtonPressForwarder<Key, NativeBitmapImage>
  {
    public SubjectBase<MenuButtons> buttonPressed;
    public SlideMenu<Key, NativeBitmapImage> slideMenu;

    public ButtonPressForwarder(SubjectBase<MenuButtons> buttonPressed, SlideMenu<Key, NativeBitmapImage> slideMenu)
    {
      this.buttonPressed = buttonPressed;
      this.slideMenu = slideMenu;
    }

    /// <summary>
    /// The mouse arguments are unused; every press publishes this menu's type, whichever button
    /// inside it was pressed.
    /// </summary>
    internal void Invoke(MouseArgs args)
    {
      buttonPressed.OnNext(slideMenu.menuType);
    }
  }

  [Serializable]
  internal sealed class ButtonHoverHandler<Key, NativeBitmapImage>
  {
    public SubjectBase<MenuButtons> buttonHovered;
    public SlideMenu<Key, NativeBitmapImage> slideMenu;
    public BehaviorSubject<bool> menuVisible;

    public ButtonHoverHandler(SubjectBase<MenuButtons> buttonHovered, SlideMenu<Key, NativeBitmapImage> slideMenu, BehaviorSubject<bool> menuVisible)
    {
      this.buttonHovered = buttonHovered;
      this.slideMenu = slideMenu;
      this.menuVisible = menuVisible;
    }

    /// <summary>
    /// The hover is published before menuVisible goes true, so hiders built by SlideMenuFactory for
    /// other menu types react to this hover, while this menu's own filter lets the hover pass
    /// without hiding it.
    /// </summary>
    internal void Invoke(MouseArgs args)
    {
      buttonHovered.OnNext(slideMenu.menuType);
      menuVisible.OnNext(true);
    }
  }

  [Serializable]
  internal sealed class MouseWheelHandler
  {
    public FSharpFunc<Unit, Unit> scrollUp;
    public FSharpFunc<Unit, Unit> scrollDown;

    public MouseWheelHandler(FSharpFunc<Unit, Unit> scrollUp, FSharpFunc<Unit, Unit> scrollDown)
    {
      this.scrollUp = scrollUp;
      this.scrollDown = scrollDown;
    }

    /// <summary>
    /// The sign alone picks the direction: a negative delta such as -120 calls scrollUp, and zero
    /// or any positive delta calls scrollDown.
    /// </summary>
    internal void Invoke(double delta)
    {
      if (delta < 0)
      {
        scrollUp.Invoke(null);
      }
      else
      {
        scrollDown.Invoke(null);
      }
    }
  }

  [Serializable]
  internal sealed partial class ButtonContentFactory<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<int, Button<Key, NativeBitmapImage>, Content<Key, NativeBitmapImage>>
  {
    /// <summary>
    /// These fields capture the shared subjects and callbacks that each generated button content
    /// needs, taking an index and a Button; menuVisible and isHovering are BehaviorSubjects, so
    /// their current values can be read as well as observed.
    /// </summary>
    public SubjectBase<MenuButtons> buttonHovered;
    public SubjectBase<MenuButtons> buttonPressed;
    public FSharpFunc<IDisposable, Unit> handleDis;
    public FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup;
    public IObservable<bool> useHighRes;
    public SlideMenu<Key, NativeBitmapImage> slideMenu;
    public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;
    public IObservable<bool> showingProMarketing;
    public BehaviorSubject<bool> menuVisible;
    public BehaviorSubject<bool> isHovering;

    internal ButtonContentFactory(
    SubjectBase<MenuButtons> buttonHovered,
    SubjectBase<MenuButtons> buttonPressed,
    FSharpFunc<IDisposable, Unit> handleDis,
    FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup,
    IObservable<bool> useHighRes,
    SlideMenu<Key, NativeBitmapImage> slideMenu,
    BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue,
    IObservable<bool> showingProMarketing,
    BehaviorSubject<bool> menuVisible,
    BehaviorSubject<bool> isHovering)
    {
      this.buttonHovered = buttonHovered;
      this.buttonPressed = buttonPressed;
      this.handleDis = handleDis;
      this.showMarketingPopup = showMarketingPopup;
      this.useHighRes = useHighRes;
      this.slideMenu = slideMenu;
      this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
      this.showingProMarketing = showingProMarketing;
      this.menuVisible = menuVisible;
      this.isHovering = isHovering;
    }
  }
}

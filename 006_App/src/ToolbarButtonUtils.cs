/*
 * Builds the reactive pieces of toolbar buttons on a cross-platform UI layer: tooltip text streams
 * that follow the current language and optional hotkey, a fixed-width button grid wired to mouse
 * events, slide-menu position and fade animations, and a pair of slide menus. Tooltip streams from
 * createTooltipObv are the kind of stream a button's tooltipStream carries when
 * createNormalButtonUI attaches it to the grid. AnimateSlideMenu and createNormalButtonUI share a
 * 30-pixel slot width, so a menu index times 30 gives a horizontal offset. Mouse subscriptions and
 * other disposables are handed to the caller's handleDis callback, which owns their lifetime.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using System;
using System.Reactive.Subjects;
using static CrossPlatformUI;

[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
public static partial class ToolbarButtonUtils
{
  /// <summary>
  /// Reads the generator held by the shared settings random state on every access, so all callers
  /// draw from one shared sequence rather than separate instances.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
  public static global::System.Random rand
  {
    get
    {
      return global::App.Settings.SharedRandomState.Generator;
    }
  }

  /// <summary>
  /// Produces a stream of (text, optional extra) tuples for a tooltip. The text is chosen from str
  /// by the current language and lower-cased. If a hotkey subject is given, its value is turned
  /// into a string and combined with the hotkeys-enabled flag and the text; otherwise only the text
  /// is wrapped.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] {
        1, 
        1, 
        1, 
        1, 
        1})]
  public static global::System.IObservable<global::System.Tuple<string, global::Microsoft.FSharp.Core.FSharpOption<string>>> createTooltipObv<Key>(global::ViewModel.ToolsViewModel toolsViewModel, global::ViewModel.SettingsViewModel<Key> settingsViewModel, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<Key, global::Microsoft.FSharp.Collections.FSharpList<Key>, bool>, string> hotKeyToStr, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<global::ViewModel.Lang, string>> str, global::Microsoft.FSharp.Core.FSharpOption<global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<Key, global::Microsoft.FSharp.Collections.FSharpList<Key>, bool>>> hotkey)
  {
    global::ToolbarButtonUtils.LowerCaseConverter lowerCase = ToolbarButtonUtils.LowerCaseConverter.LowerCaseInstance;
    BehaviorSubject<global::ViewModel.Lang> language = toolsViewModel.Lang;
    // The language BehaviorSubject replays its current value on subscribe, so the lower-cased
    // localized text is available at once and again each time the language changes.
    global::System.IObservable<string> localizedText = FSharp.Control.Reactive.ObservableModule.map<string, string>(lowerCase, FSharp.Control.Reactive.ObservableModule.map<global::ViewModel.Lang, string>(new global::ToolbarButtonUtils.LocalizedTextSelector(str), language));
    // A null FSharpOption is the F# None case, so this branch runs only when a hotkey subject was
    // supplied.
    if (hotkey != null)
    {
      BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkeySubject = hotkey.Value;
      global::ToolbarButtonUtils.TextWithOptionalSelector selector = ToolbarButtonUtils.TextWithOptionalSelector.TextWithOptionalSelectorInstance;
      BehaviorSubject<bool> hotkeysEnabled = settingsViewModel.HotkeysEnabled;
      // combineLatest waits until both sources have emitted. Both here trace back to
      // BehaviorSubjects, so the pair is ready as soon as it is subscribed and updates whenever
      // the flag or the language changes.
      global::System.IObservable<Tuple<bool, string>> enabledAndText = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, string>(hotkeysEnabled, localizedText);
      // The hotkey string is combined with the (enabled, text) pair, giving (hotkeyString,
      // (enabled, text)), which the selector reduces to the final (string, optional string) tuple.
      return FSharp.Control.Reactive.ObservableModule.map<Tuple<string, Tuple<bool, string>>, Tuple<string, FSharpOption<string>>>(selector, FSharp.Control.Reactive.ObservableModule.combineLatest<string, Tuple<bool, string>>(FSharp.Control.Reactive.ObservableModule.map<Tuple<Key, FSharpList<Key>, bool>, string>(hotKeyToStr, hotkeySubject), enabledAndText));
    }
    // Without a hotkey the stream follows only the language, and each localized string is wrapped
    // into the same tuple shape that the hotkey branch produces.
    return FSharp.Control.Reactive.ObservableModule.map<string, Tuple<string, FSharpOption<string>>>(ToolbarButtonUtils.TextWithoutOptionWrapper.TextWithoutOptionWrapperInstance, localizedText);
  }

  /// <summary>
  /// Builds one 30-pixel-wide toolbar button as a grid with a child-content subject. The button is
  /// drawn either by a custom renderer or from four state bitmaps. It also gets a tooltip, an
  /// optional click handler, and press and hover notifications pushed to the shared subjects.
  /// Subscriptions on mouse events are passed to handleDis.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] {
        6, 
        1})]
  public static global::CrossPlatformUI.Content<Key, NativeBitmapImage> createNormalButtonUI<Key, NativeBitmapImage>(global::System.IObservable<double> offset, global::System.Reactive.Subjects.SubjectBase<global::ToolbarButtonUtils.MenuButtons> buttonHovered, global::System.Reactive.Subjects.SubjectBase<global::ToolbarButtonUtils.MenuButtons> buttonPressed, bool may2019Update, global::Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> handleDis, global::System.IObservable<bool> useHighRes, global::ToolbarButtonUtils.Button < Key, NativeBitmapImage > normalButton)
  {
    // The visibility subject starts at false and is the only source the grid's visibility setter
    // listens to below, so the grid begins hidden.
    global::Microsoft.FSharp.Core.FSharpOption<BehaviorSubject<bool>> visibleOption = Microsoft.FSharp.Core.FSharpOption<BehaviorSubject<bool>>.Some(new BehaviorSubject<bool>(false));
    global::System.IObservable<bool> selected;
    // When the button has no selected stream, a constant false subject is used, so the image
    // button always renders as not selected.
    FSharpOption<global::System.IObservable<bool>> selectedOption = normalButton.selectedStream;
    if (selectedOption != null)
    {
      selected = selectedOption.Value;
    }
    else
    {
      selected = new BehaviorSubject<bool>(false);
    }
    // The container and its children subject are created empty. The renderer branch below fills
    // the children, and the same pair is returned wrapped as grid content at the end.
    global::CrossPlatformUI.Container<Key, NativeBitmapImage> grid = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
    BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children = new BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(global::System.Array.Empty<global::CrossPlatformUI.Content<Key, NativeBitmapImage>>());
    (grid.width).OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(30.0));
    // The grid's height follows the button's height stream, while its width was fixed at 30 just
    // above, matching the 30-pixel slot step used when positioning menus.
    global::System.IDisposable subscription = EpicPenCommonUtils.Utils.robustSubscribe<double>(new ToolbarButtonUtils.GridHeightSetter<Key, NativeBitmapImage>(grid), normalButton.heightStream);
    (grid.horizontalAlignment).OnNext(global::CrossPlatformUI.HorizontalAlignment.Left);
    (grid.verticalAlignment).OnNext(global::CrossPlatformUI.VerticalAlignment.Top);
    (grid.cursor).OnNext(Microsoft.FSharp.Core.FSharpOption<global::CrossPlatformUI.Cursor>.Some(global::CrossPlatformUI.Cursor.Hand));
    global::ToolbarButtonUtils.ButtonRenderInfo<Key, NativeBitmapImage> renderInfo = normalButton.renderInfo;
    // A Custom renderer gets the grid, the children subject and false and draws the button itself.
    // Any other render info is treated as the ButtonBitmaps case.
    if (renderInfo is ToolbarButtonUtils.ButtonRenderInfo<Key, NativeBitmapImage>.Custom custom)
    {
      custom.item.Invoke(new Tuple<global::CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, bool>(grid, children, false));
    }
    else
    {
      // This cast assumes ButtonBitmaps is the only other render-info case. A different case would
      // throw InvalidCastException here.
      global::ToolbarButtonUtils.ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps bitmaps = (ToolbarButtonUtils.ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps)renderInfo;
      Tuple<global::CrossPlatformUI.BitmapImage<NativeBitmapImage>, global::CrossPlatformUI.BitmapImage<NativeBitmapImage>, global::CrossPlatformUI.BitmapImage<NativeBitmapImage>, global::CrossPlatformUI.BitmapImage<NativeBitmapImage>> states = bitmaps._buttonStates;
      // The four state bitmaps, the selected stream, handleDis and the high-resolution flag go to
      // imageToButton, which builds the image button into the same grid and children.
      global::CrossPlatformUI.Container<Key, NativeBitmapImage> button = UIUtils.imageToButton<Key, NativeBitmapImage>(states.Item1, states.Item2, states.Item3, states.Item4, null, selected, null, handleDis, useHighRes, grid, children);
    }
    BehaviorSubject<bool> visible = visibleOption.Value;
    // Visibility and margin updates are applied through subscribeOnThread, and the margin follows
    // the offset stream, so the button shifts whenever the offset emits.
    subscription = EpicPenCommonUtils.Utils.subscribeOnThread<bool>(new ToolbarButtonUtils.GridVisibilitySetter<Key, NativeBitmapImage>(grid), visible);
    subscription = EpicPenCommonUtils.Utils.subscribeOnThread<double>(new ToolbarButtonUtils.GridMarginSetter<Key, NativeBitmapImage>(grid), offset);
    // The tooltip element and the raw tooltip stream are both stored on the grid as one Some pair,
    // so the UI layer gets both the content to show and the text source.
    global::CrossPlatformUI.Content<Key, NativeBitmapImage> tooltipElement = EpicPenUIImplementationUtils.createTooltipElement<Key, NativeBitmapImage>(normalButton.tooltipStream);
    (grid.tooltip).OnNext(Microsoft.FSharp.Core.FSharpOption<global::System.Tuple<global::System.IObservable<global::System.Tuple<string, global::Microsoft.FSharp.Core.FSharpOption<string>>>, global::CrossPlatformUI.Content<Key, NativeBitmapImage>>>.Some(Tuple.Create<global::System.IObservable<global::System.Tuple<string, global::Microsoft.FSharp.Core.FSharpOption<string>>>, global::CrossPlatformUI.Content<Key, NativeBitmapImage>>(normalButton.tooltipStream, tooltipElement)));
    // The click handler is optional and is bound to mouseUp, not mouseDown, so it fires when the
    // mouse button is released over the grid.
    global::Microsoft.FSharp.Core.FSharpOption<global::Microsoft.FSharp.Core.FSharpFunc<Unit, Unit>> clickOption = normalButton.clickHandler;
    if (clickOption != null)
    {
      global::Microsoft.FSharp.Core.FSharpFunc<Unit, Unit> onClick = clickOption.Value;
      handleDis.Invoke(System.ObservableExtensions.Subscribe<global::CrossPlatformUI.MouseArgs>(grid.mouseUp, new ToolbarButtonUtils.ClickHandlerSubscriber(onClick).Invoke));
    }
    // Two separate mouseDown subscriptions report to the same buttonPressed subject, one through
    // each notifier. Each subscription is registered with handleDis so it can be disposed with the
    // button.
    handleDis.Invoke(System.ObservableExtensions.Subscribe<global::CrossPlatformUI.MouseArgs>(grid.mouseDown, new ToolbarButtonUtils.ButtonPressedNotifier< Key, NativeBitmapImage > (buttonPressed, normalButton).Invoke));
    handleDis.Invoke(System.ObservableExtensions.Subscribe<global::CrossPlatformUI.MouseArgs>(grid.mouseDown, new ToolbarButtonUtils.SecondButtonPressedNotifier< Key, NativeBitmapImage > (buttonPressed, normalButton).Invoke));
    // Hovering is reported on mouseEnter only; nothing here reports when the pointer leaves.
    handleDis.Invoke(System.ObservableExtensions.Subscribe<global::CrossPlatformUI.MouseArgs>(grid.mouseEnter, new ToolbarButtonUtils.ButtonHoveredNotifier< Key, NativeBitmapImage > (buttonHovered, normalButton).Invoke));
    return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(grid, children);
  }

  /// <summary>
  /// Returns the position in the slide menu's button list of the first button the value matcher
  /// accepts for value. List.findIndex throws instead of returning -1 when no button matches.
  /// </summary>
  internal static int FindButtonIndex<Key, NativeBitmapImage>(global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage> slideMenu, object value)
  {
    return ListModule.FindIndex<global::ToolbarButtonUtils.Button<Key, NativeBitmapImage>>(new global::ToolbarButtonUtils.ButtonValueMatcher< Key, NativeBitmapImage > (value), slideMenu.buttonList);
  }

  /// <summary>
  /// Moves the button strip, and when needed the left and right menus, by animating their Left
  /// offset to match the selected index, and can also fade the menus out. Nothing is returned and
  /// menuPosModeVar is only read. All animations are pushed to each grid's animate subject.
  /// </summary>
  internal static void AnimateSlideMenu<Key, NativeBitmapImage>(global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage> slideMenu, global::System.Reactive.Subjects.BehaviorSubject<global::System.Int32> currentValueIndex, global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<global::System.Int32>> showProToolMarketingIndexValue, global::Microsoft.FSharp.Core.FSharpRef<global::ToolbarButtonUtils.MenuPositionMode> menuPosModeVar, bool animate, bool fullAnimation, global::ToolbarButtonUtils.MenuPositionMode positionMode, bool opacityOnly, global::CrossPlatformUI.Container<Key, NativeBitmapImage> menuLeft, global::CrossPlatformUI.Container<Key, NativeBitmapImage> menuRight, global::CrossPlatformUI.Container<Key, NativeBitmapImage> buttonGrid)
  {
    int selectedIndex;
    // The selected index is picked by priority: a pending marketing index first, then the index of
    // the menu's current value, and finally the stored current index.
    global::Microsoft.FSharp.Core.FSharpOption<global::System.Int32> marketingIndex = showProToolMarketingIndexValue.Value;
    if (marketingIndex != null)
    {
      selectedIndex = marketingIndex.Value;
    }
    else
    {
      global::Microsoft.FSharp.Core.FSharpOption<object> menuValue = slideMenu.valueSubject.Value;
      if (menuValue != null)
      {
        selectedIndex = ToolbarButtonUtils.FindButtonIndex<Key, NativeBitmapImage>(slideMenu, menuValue.Value);
      }
      else
      {
        selectedIndex = currentValueIndex.Value;
      }
    }
    // isCentred comes from the stored position mode in menuPosModeVar, not from the positionMode
    // argument. The argument only chooses menuIndex below, while the stored mode sets the menu
    // durations.
    bool isCentred = menuPosModeVar.contents.IsCentre;
    int menuIndex;
    // Right places the menus one slot past the last button (index = list length), Left places them
    // one slot before the first (-1), and Centre follows the selected index. For example, a
    // 5-button list in Right mode gives menuIndex 5.
    if (positionMode.IsRight)
    {
      menuIndex = slideMenu.buttonList.Length;
    }
    else if (positionMode.IsLeft)
    {
      menuIndex = -1;
    }
    else
    {
      menuIndex = selectedIndex;
    }
    global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>> grids;
    global::ToolbarButtonUtils.MenuPositionMode currentMode = menuPosModeVar.contents;
    global::ToolbarButtonUtils.MenuPositionMode centre = ToolbarButtonUtils.MenuPositionMode.Centre;
    // All three grids are moved when the stored mode is Centre or a full animation is requested.
    // Otherwise only the button strip moves and the menus stay where they are.
    if (currentMode.Equals(centre, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer) || fullAnimation)
    {
      grids = FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>>.Cons(Tuple.Create<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>(ToolbarButtonUtils.MenuGridTypes.LeftMenu, menuLeft), FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>>.Cons(Tuple.Create<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>(ToolbarButtonUtils.MenuGridTypes.RightMenu, menuRight), FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>>.Cons(Tuple.Create<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>(ToolbarButtonUtils.MenuGridTypes.Button, buttonGrid), FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>>.Empty)));
    }
    else
    {
      grids = FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>>.Cons(Tuple.Create<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>(ToolbarButtonUtils.MenuGridTypes.Button, buttonGrid), FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>>.Empty);
    }
    FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>> current = grids;
    FSharpList<global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>>> next = current.TailOrNull;
    // Walks the F# list through its tail pointers. The empty list's tail is null, so the last real
    // element is still processed when next is the empty list, and the loop ends once current
    // becomes the empty list.
    while (next != null)
    {
      global::System.Tuple<global::ToolbarButtonUtils.MenuGridTypes, global::CrossPlatformUI.Container<Key, NativeBitmapImage>> entry = current.HeadOrDefault;
      global::CrossPlatformUI.Container<Key, NativeBitmapImage> grid = entry.Item2;
      global::ToolbarButtonUtils.MenuGridTypes gridType = entry.Item1;
      int index;
      // The button strip tracks selectedIndex, while both menus track menuIndex.
      if (gridType.IsButton)
      {
        index = selectedIndex;
      }
      else
      {
        index = menuIndex;
      }
      int duration;
      // The button strip always slides over 128 ms. The menus slide over 128 ms only when the
      // stored mode is centred and jump instantly otherwise.
      if (gridType.IsButton)
      {
        duration = 128;
      }
      else
      {
        if (isCentred)
        {
          duration = 128;
        }
        else
        {
          duration = 0;
        }
      }
      // opacityOnly skips the slide, so only the fade further down can run.
      if (!opacityOnly)
      {
        double left;
        if (gridType.IsButton)
        {
          // Offsets in 30-pixel slots. For example, with selectedIndex 2 in Centre mode, so
          // menuIndex 2, the button strip moves to -60, the left menu to (11 * 30) + 150 = 480 and
          // the right menu to (-3 * 30) = -90.
          left = -index * 30.0;
        }
        else if (gridType.IsLeftMenu)
        {
          left = (-index + 13) * 30.0 + 150.0;
        }
        else
        {
          left = (-index - 1) * 30.0;
        }
        int slideMilliseconds;
        // With animate false the slide duration is zero, so the grid jumps straight to its target
        // offset with the same exponential ease settings.
        if (animate)
        {
          slideMilliseconds = duration;
        }
        else
        {
          slideMilliseconds = 0;
        }
        grid.animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(grid, AnimationType.Left, null, left, null, new TimeSpan(0, 0, 0, 0, slideMilliseconds), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
      }
      // The fade applies only to menu grids, and only when both animate and fullAnimation are
      // true. Those grids are in the list only in the centred or full-animation case.
      if (animate)
      {
        if (!gridType.IsButton)
        {
          if (fullAnimation)
          {
            // Here animate is already true, so the fade lasts 128 ms when centred and is instant
            // otherwise, the same rule as the menu slide.
            int fadeMilliseconds;
            if (animate)
            {
              if (isCentred)
              {
                fadeMilliseconds = 128;
              }
              else
              {
                fadeMilliseconds = 0;
              }
            }
            else
            {
              fadeMilliseconds = 0;
            }
            // Fades the menu from opacity 1.0 to 0.0 with a linear ease and no completion
            // callback.
            grid.animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(grid, AnimationType.Opacity, Microsoft.FSharp.Core.FSharpOption<double>.Some(1.0), 0.0, null, new TimeSpan(0, 0, 0, 0, fadeMilliseconds), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
          }
        }
      }
      // Advances by one node; next becomes null only after the empty list is reached.
      current = next;
      next = current.TailOrNull;
    }
  }

  /// <summary>
  /// Creates two slide menus from the same arguments by running the menu factory once per element
  /// of a two-element unit list. It returns them as a pair of (container, children subject, slide
  /// menu) tuples.
  /// </summary>
  internal static Tuple<Tuple<Container<MenuKey, MenuNativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>>, Tuple<Container<MenuKey, MenuNativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, SlideMenu<Key, NativeBitmapImage>>> CreateMenuPair<Key, NativeBitmapImage, MenuKey, MenuNativeBitmapImage>(global::System.IObservable<global::System.Double> vertOffset, Microsoft.FSharp.Core.FSharpFunc<System.IDisposable, Microsoft.FSharp.Core.Unit> handleDis, global::System.Reactive.Subjects.SubjectBase<global::ToolbarButtonUtils.MenuButtons> buttonHovered, global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage> slideMenu, global::System.Reactive.Subjects.BehaviorSubject<global::System.Boolean> menuVisible, global::System.IObservable<global::System.Boolean> isMenuVisible, Microsoft.FSharp.Core.Unit unitVar0)
  {
    // The two unit elements only set the count, so the factory is invoked twice and yields two
    // independently built menus.
    FSharpList<global::System.Tuple<global::CrossPlatformUI.Container<MenuKey, MenuNativeBitmapImage>, global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage>>> menus = ListModule.Map<Unit, Tuple<global::CrossPlatformUI.Container<MenuKey, MenuNativeBitmapImage>, global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage>>>(new ToolbarButtonUtils.SlideMenuFactory< Key, NativeBitmapImage, MenuKey, MenuNativeBitmapImage> (vertOffset, handleDis, buttonHovered, slideMenu, menuVisible, isMenuVisible), FSharpList<Unit>.Cons(null, FSharpList<Unit>.Cons(null, FSharpList<Unit>.Empty)));
    // Indexing elements 0 and 1 relies on the mapped list having exactly two entries, which the
    // two-element input list guarantees.
    return Tuple.Create<Tuple<global::CrossPlatformUI.Container<MenuKey, MenuNativeBitmapImage>, global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage>>, global::System.Tuple<global::CrossPlatformUI.Container<MenuKey, MenuNativeBitmapImage>, global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]>, global::ToolbarButtonUtils.SlideMenu<Key, NativeBitmapImage>>>(menus[0], menus[1]);
  }
}

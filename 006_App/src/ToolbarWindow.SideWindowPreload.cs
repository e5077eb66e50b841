/*
 * Builds and runs the toolbar's side-window preload as F# async workflows, plus small handlers for
 * the side menu and side windows. DelayedWindowSetup captures the caller's SynchronizationContext,
 * sleeps 1000 ms, and then binds into AsyncWindowSetup. AsyncWindowSetup switches back to that
 * context and binds into AttachSideWindows, which forces the four lazy side windows, adds them
 * under "windowContainerInner" and closes them. HidePreviousWindow, SideMenuSubscriber and the
 * button-colour and width updaters work on containers and BehaviorSubjects shared with the rest of
 * the toolbar. SideMenuSubscriber also records mouse-up subscriptions in a shared disposables ref
 * list.
 */
using System;
using System.Threading;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;

public static partial class ToolbarWindow {
  internal sealed partial class AttachSideWindows<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    /// <summary>
    /// Runs on the context AsyncWindowSetup switched to, so the windows are created and attached
    /// there. All four are added before any is closed, so every window is already in the container
    /// when its Close runs. It returns Zero, an already finished async yielding unit.
    /// </summary>
    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      //preload
      var localSettingsWindowController = settingsWindowController.Value;
      var localHelpWindow = helpWindow.Value;
      var localAboutWindow = aboutWindow.Value;
      var localUpgradeWindow = upgradeWindow.Value;

      CrossPlatformUI.addChild(getChildren.Invoke("windowContainerInner"), localSettingsWindowController.SideWindow);
      CrossPlatformUI.addChild(getChildren.Invoke("windowContainerInner"), localHelpWindow.SideWindow);
      CrossPlatformUI.addChild(getChildren.Invoke("windowContainerInner"), localAboutWindow.SideWindow);
      CrossPlatformUI.addChild(getChildren.Invoke("windowContainerInner"), localUpgradeWindow.SideWindow);

      localSettingsWindowController.Close();
      localHelpWindow.Close();
      localAboutWindow.Close();
      localUpgradeWindow.Close();

      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  /// <summary>
  /// Async body that runs computation and then passes its unit result to binder. MakeAsync turns it
  /// into an FSharpAsync, and nothing runs until that async is started.
  /// </summary>
  internal sealed class BindAsyncStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<Unit> computation;
    public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

    internal BindAsyncStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
      this.computation = computation;
      this.binder = binder;
    }

    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
    }
  }

  /// <summary>
  /// Second stage of the preload: moves execution back to the captured context before the side
  /// windows are touched.
  /// </summary>
  internal sealed class AsyncWindowSetup<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren;
    public Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController;
    public Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpWindow;
    public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
    public Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow;
    /// <summary>
    /// Context captured by DelayedWindowSetup before its sleep; it is null when the starting thread
    /// had none.
    /// </summary>
    public SynchronizationContext context;

    internal AsyncWindowSetup(FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren, Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController, Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpWindow, Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow, Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow, SynchronizationContext context) {
      this.getChildren = getChildren;
      this.settingsWindowController = settingsWindowController;
      this.helpWindow = helpWindow;
      this.upgradeWindow = upgradeWindow;
      this.aboutWindow = aboutWindow;
      this.context = context;
    }

    /// <summary>
    /// Composes "switch to context, then attach windows" without running it. The returned async
    /// does the work only when started.
    /// </summary>
    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      var switchToContext = FSharpAsync.SwitchToContext(context);
      var attach = new AttachSideWindows<Key, NativeBitmapImage>(getChildren, settingsWindowController, helpWindow, upgradeWindow, aboutWindow);
      return AsyncPrimitives.MakeAsync<Unit>(new BindAsyncStep(switchToContext, attach));
    }
  }

  /// <summary>
  /// Same bind shape as BindAsyncStep; DelayedWindowSetup uses it to chain the one-second sleep
  /// into AsyncWindowSetup.
  /// </summary>
  internal sealed class SleepThenBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
    public FSharpAsync<Unit> computation;
    public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

    internal SleepThenBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
      this.computation = computation;
      this.binder = binder;
    }

    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
      return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
    }
  }

  internal sealed class DelayedWindowSetup<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
    public FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren;
    public Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController;
    public Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpWindow;
    public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
    public Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow;

    internal DelayedWindowSetup(FSharpFunc<string, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren, Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController, Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpWindow, Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow, Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow) {
      this.getChildren = getChildren;
      this.settingsWindowController = settingsWindowController;
      this.helpWindow = helpWindow;
      this.upgradeWindow = upgradeWindow;
      this.aboutWindow = aboutWindow;
    }

    /// <summary>
    /// SynchronizationContext.Current is read when this function is invoked, before the sleep. The
    /// later switch therefore returns to the thread that built the setup, whatever thread the sleep
    /// resumes on.
    /// </summary>
    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      var context = SynchronizationContext.Current;
      // Delay of 1000 milliseconds, one second, before the windows are created and attached.
      var sleep = FSharpAsync.Sleep(1000);
      var setup = new AsyncWindowSetup<Key, NativeBitmapImage>(getChildren, settingsWindowController, helpWindow, upgradeWindow, aboutWindow, context);
      return AsyncPrimitives.MakeAsync<Unit>(new SleepThenBindStep(sleep, setup));
    }
  }

  /// <summary>
  /// Closes the side window last recorded in previousWindow and then hides the outer
  /// "windowContainer".
  /// </summary>
  internal sealed class HidePreviousWindow<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
    public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

    internal HidePreviousWindow(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow) {
      this.getContainer = getContainer;
      this.previousWindow = previousWindow;
    }

    /// <summary>
    /// The ref cell is left unchanged, so previousWindow still names the window just closed after
    /// this returns.
    /// </summary>
    public override Unit Invoke(Unit unitVar0) {
      var prev = previousWindow.contents;
      // F# represents None as null, so a null contents means no window was recorded and only the
      // hide step runs.
      if (prev != null) {
        prev.Value.Close();
      }
      // The container is hidden whether or not a previous window existed.
      getContainer.Invoke("windowContainer").visible.OnNext(false);
      return null;
    }
  }

  /// <summary>
  /// Menu-button handler that ignores the pressed button; Instance is a single shared object
  /// because it holds no state.
  /// </summary>
  internal sealed class NoOpMenuButtonHandler : FSharpFunc<ToolbarButtonUtils.MenuButtons, Unit> {
    internal NoOpMenuButtonHandler() {
    }

    public override Unit Invoke(ToolbarButtonUtils.MenuButtons button) {
      return null;
    }

    /// <summary>
    /// Created once when the class is first used and reused by every caller of Instance.
    /// </summary>
    internal static readonly NoOpMenuButtonHandler Instance = new NoOpMenuButtonHandler();
  }

  /// <summary>
  /// Recolours one side-menu entry from its button state. The for* fields are text colours and the
  /// back* fields are background colours.
  /// </summary>
  internal sealed class ButtonStateColorUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit> {
    public BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren;
    public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
    public CrossPlatformUI.Color forNorm;
    public CrossPlatformUI.Color forHover;
    public CrossPlatformUI.Color forDown;
    public CrossPlatformUI.Color backNorm;
    public CrossPlatformUI.Color backHover;
    public CrossPlatformUI.Color backDown;

    internal ButtonStateColorUpdater(BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren, CrossPlatformUI.Container<Key, NativeBitmapImage> grid, CrossPlatformUI.Color forNorm, CrossPlatformUI.Color forHover, CrossPlatformUI.Color forDown, CrossPlatformUI.Color backNorm, CrossPlatformUI.Color backHover, CrossPlatformUI.Color backDown) {
      this.gridChildren = gridChildren;
      this.grid = grid;
      this.forNorm = forNorm;
      this.forHover = forHover;
      this.forDown = forDown;
      this.backNorm = backNorm;
      this.backHover = backHover;
      this.backDown = backDown;
    }

    /// <summary>
    /// Both switches map Tag 1 to hover and Tag 2 to down, and any other tag to normal. For
    /// example, Tag 2 sets the background to backDown and the text to forDown.
    /// </summary>
    public override Unit Invoke(UIUtils.ButtonState state) {
      CrossPlatformUI.Color background;
      switch (state.Tag) {
        case 1:
          background = backHover;
          break;
        case 2:
          background = backDown;
          break;
        default:
          background = backNorm;
          break;
      }
      // The background is pushed before the child is checked, so a non-TextBlock first child still
      // gets its background changed before the exception.
      grid.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(background));

      CrossPlatformUI.Color foreground;
      switch (state.Tag) {
        case 1:
          foreground = forHover;
          break;
        case 2:
          foreground = forDown;
          break;
        default:
          foreground = forNorm;
          break;
      }

      // The entry must have a TextBlock as its first child, and only that child's colour is
      // updated. An empty child array fails on the index before this check.
      if (gridChildren.Value[0] is CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock textBlock) {
        textBlock.Item2.color.OnNext(foreground);
        return null;
      }
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 1241, 22);
    }
  }

  /// <summary>
  /// Keeps an entry's width equal to its text's measured size plus horizontal margins.
  /// </summary>
  internal sealed class WidthUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, Unit> {
    public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;
    public double right;
    public double left;

    internal WidthUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> grid, double right, double left) {
      this.grid = grid;
      this.right = right;
      this.left = left;
    }

    /// <summary>
    /// Uses the first component of the expected size. For example, a measured 80 with left 10 and
    /// right 12 gives a grid width of 102.
    /// </summary>
    public override Unit Invoke(Tuple<double, double> size) {
      grid.width.OnNext(FSharpOption<double>.Some(size.Item1 + left + right));
      return null;
    }
  }

  /// <summary>
  /// Mouse-up action for one side-menu entry: runs the entry's click and then hides the side menu.
  /// </summary>
  internal sealed class MouseUpHandler {
    public BehaviorSubject<bool> sideMenuVisible;
    public FSharpFunc<Unit, Unit> click;

    public MouseUpHandler(BehaviorSubject<bool> sideMenuVisible, FSharpFunc<Unit, Unit> click) {
      this.sideMenuVisible = sideMenuVisible;
      this.click = click;
    }

    /// <summary>
    /// The click runs before false is pushed, so the click handler still sees the menu as visible.
    /// </summary>
    internal void Invoke(CrossPlatformUI.MouseArgs args) {
      click.Invoke(null);
      sideMenuVisible.OnNext(false);
    }
  }

  /// <summary>
  /// Wires one side-menu entry. The input is ((grid, children), ((text normal, hover, down),
  /// (background normal, hover, down), click)).
  /// </summary>
  internal sealed class SideMenuSubscriber<Key, NativeBitmapImage> : FSharpFunc<Tuple<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>>, Unit> {
    public FSharpRef<FSharpList<IDisposable>> disposables;
    public BehaviorSubject<bool> sideMenuVisible;

    internal SideMenuSubscriber(FSharpRef<FSharpList<IDisposable>> disposables, BehaviorSubject<bool> sideMenuVisible) {
      this.disposables = disposables;
      this.sideMenuVisible = sideMenuVisible;
    }

    public override Unit Invoke(Tuple<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>>, Tuple<Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, Tuple<CrossPlatformUI.Color, CrossPlatformUI.Color, CrossPlatformUI.Color>, FSharpFunc<Unit, Unit>>> tupledArg) {
      var grid = tupledArg.Item1.Item1;
      var gridChildren = tupledArg.Item1.Item2;
      var foregroundColors = tupledArg.Item2.Item1;
      var backgroundColors = tupledArg.Item2.Item2;
      var click = tupledArg.Item2.Item3;

      // Observable of the grid's normal, hover and pressed state, which drives the colour updater
      // below.
      var buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(grid);
      EpicPenCommonUtils.Utils.robustSubscribe<UIUtils.ButtonState>(
        new ButtonStateColorUpdater<Key, NativeBitmapImage>(gridChildren, grid, foregroundColors.Item1, foregroundColors.Item2, foregroundColors.Item3, backgroundColors.Item1, backgroundColors.Item2, backgroundColors.Item3),
        buttonState);

      // The same TextBlock-first rule as ButtonStateColorUpdater applies here. The margin is read
      // once at this point, so later margin changes do not reach the width updater.
      if (gridChildren.Value[0] is CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock textBlock) {
        var margin = textBlock.Item1.margin.Value;
        // Margin Item1 is passed as left and Item3 as right. Width is recomputed each time
        // expectedSize emits.
        EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(
          new WidthUpdater<Key, NativeBitmapImage>(grid, margin.Item3, margin.Item1),
          textBlock.Item2.expectedSize);
      } else {
        throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 1248, 18);
      }

      // The MouseUpHandler instance carries sideMenuVisible and click into the plain Action
      // delegate that Subscribe takes.
      var subscription = grid.mouseUp.Subscribe(new Action<CrossPlatformUI.MouseArgs>(new MouseUpHandler(sideMenuVisible, click).Invoke));
      // Prepends the mouse-up subscription to the shared list in the ref cell, so it is kept with
      // the other subscriptions collected there.
      disposables.contents = FSharpList<IDisposable>.Cons(subscription, disposables.contents);
      return null;
    }
  }

  /// <summary>
  /// Wraps another FSharpFunc and forwards its optional argument and result unchanged.
  /// </summary>
  internal sealed class OptionalArgAdapter : FSharpFunc<FSharpOption<object>, Unit> {
    public FSharpFunc<FSharpOption<object>, Unit> InnerHandler;

    internal OptionalArgAdapter(FSharpFunc<FSharpOption<object>, Unit> innerHandler) {
      this.InnerHandler = innerHandler;
    }

    public override Unit Invoke(FSharpOption<object> arg) {
      return InnerHandler.Invoke(arg);
    }
  }

  /// <summary>
  /// Turns an about window into its open handler, using CreateSideWindowHandler with the shared
  /// container lookup, button subject, width, fit flag and previousWindow cell.
  /// </summary>
  internal sealed class AboutWindowHandlerFactory<Key, NativeBitmapImage> : FSharpFunc<SideWindows.AboutSideWindow<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>> {
    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
    public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;
    public BehaviorSubject<double> sideWindowWidth;
    public BehaviorSubject<bool> canMenuFitRight;
    public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

    internal AboutWindowHandlerFactory(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, Subject<ToolbarButtonUtils.MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow) {
      this.getContainer = getContainer;
      this.buttonPressed = buttonPressed;
      this.sideWindowWidth = sideWindowWidth;
      this.canMenuFitRight = canMenuFitRight;
      this.previousWindow = previousWindow;
    }

    /// <summary>
    /// A new handler is built on each Invoke, so every call gets its own OptionalArgAdapter around
    /// it.
    /// </summary>
    public override FSharpFunc<FSharpOption<object>, Unit> Invoke(SideWindows.AboutSideWindow<Key, NativeBitmapImage> aboutWindow) {
      var handler = CreateSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, aboutWindow);
      return new OptionalArgAdapter(handler);
    }
  }

  internal sealed partial class AboutWindowCallback<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;
    public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;
    public BehaviorSubject<double> sideWindowWidth;
    public BehaviorSubject<bool> canMenuFitRight;
    public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow;
    /// <summary>
    /// The window stays unbuilt until Value is first read.
    /// </summary>
    public Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow;
  }
}

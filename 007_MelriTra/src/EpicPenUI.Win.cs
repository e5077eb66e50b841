/*
 * Builds the tray icon and, for the EpicPen product, the main toolbar window, then connects them
 * to the shared view models through small F# function objects. initialiseUI picks a display name
 * and a light or dark tray icon from the registry theme flag, and builds the tray context menu
 * whose exit item feeds QuitClicked. It then hands the icon to CreateToolbarWindow, which asks
 * ToolbarWindow.createWindow for the toolbar content, converts it to a WPF window, and wires tray
 * clicks and quit handling to it. Once the toolbar container reports loaded, mouse state and
 * screen edge distances are combined so that AdjustWindowToWorkArea nudges the window back while
 * the mouse button is not held.
 */
using System;
using static ViewModel;
using System.Windows.Forms;
using Hardcodet.Wpf.TaskbarNotification;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using EpicPenCommonUtils;
using Utils = EpicPenCommonUtils.Utils;
using static CrossPlatformUI;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

public static partial class EpicPenUI
{
  /// <summary>
  /// Moves the WPF window by the amount its safe region lies past a screen edge, using four side
  /// distances and the safe region rectangle in window coordinates. Top is checked before bottom
  /// and left before right, so if both sides of one axis are negative only the first is corrected.
  /// </summary>
  internal static void AdjustWindowToWorkArea(global::System.Windows.Window mainToolbarWindowWPF, global::System.Windows.Controls.Grid rootGrid, double up, global::CrossPlatformUI.Rectangle safeRegion, double right, double left, double down, Unit unitVar)
  {
    // Each safe value adds the gap between the window edge and the matching safe region edge to
    // that side's distance. For the right side the gap is Width minus x minus width, e.g. Width
    // 300, x 10, width 250 gives 40.
    double safeLeft = left + safeRegion.x;
    double safeRight = right + mainToolbarWindowWPF.Width - safeRegion.x - safeRegion.width;
    double safeTop = up + safeRegion.y;
    double safeBottom = down + mainToolbarWindowWPF.Height - safeRegion.y - safeRegion.height;
    double horizontalOverflow;
    // A negative safeTop moves the window down by its size; otherwise a negative safeBottom, added
    // as is, moves it up. Example: up -10 with y 4 gives safeTop -6 and Top grows by 6; down -20,
    // Height 100, y 4, height 80 gives safeBottom -4 and Top shrinks by 4.
    if (safeTop < 0.0)
      horizontalOverflow = -safeTop;
    else if (safeBottom < 0.0)
      horizontalOverflow = safeBottom;
    else
      horizontalOverflow = 0.0;

    double num2 = horizontalOverflow;
    double verticalOverflow;
    // Same rule on the other axis: safeLeft -5 moves Left by +5, safeRight -7 moves it by -7, and
    // zero or positive values leave it unchanged.
    if (safeLeft < 0.0)
      verticalOverflow = -safeLeft;
    else if (safeRight < 0.0)
      verticalOverflow = safeRight;
    else
      verticalOverflow = 0.0;

    double num3 = verticalOverflow;
    // The top/bottom value goes to Top and the left/right value to Left. Both are relative moves,
    // so a second call with the same distances shifts the window again.
    mainToolbarWindowWPF.Top = mainToolbarWindowWPF.Top + num2;
    mainToolbarWindowWPF.Left = mainToolbarWindowWPF.Left + num3;
  }

  /// <summary>
  /// Creates the toolbar window for the given tray icon, shows it, and returns the abstract
  /// window's uiScale subject so callers can follow the toolbar scale.
  /// </summary>
  internal static BehaviorSubject<double> CreateToolbarWindow(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars, Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon, Unit unitVar)
  {
    // Hides the tray icon when the tools view model signals AboutToQuit.
    IDisposable disposable = Utils.robustSubscribe<Unit>(new TrayIconHider(taskbarIcon), pars.toolsViewModel.AboutToQuit);
    // Gives createWindow a way to turn (int, double, color, color) tuples into dot images; see
    // BitmapImageFactory.
    FSharpFunc<Tuple<int, double, CrossPlatformUI.Color, CrossPlatformUI.Color>, BitmapImage<System.Windows.Media.Imaging.BitmapImage>> icon = new BitmapImageFactory(pars);
    FSharpFunc<Keys, string> keystr = KeyToStringConverter.Instance;
    // Keys offered for shortcut binding, passed in this order: letters, number pad digits, five
    // OEM sign and bracket keys, top row digits, then Tab and three punctuation keys.
    FSharpList<Keys> shortcutKeys = ListModule.OfArray(new[]
    {
      Keys.A, Keys.B, Keys.C, Keys.D, Keys.E, Keys.F, Keys.G, Keys.H, Keys.I, Keys.J, Keys.K, Keys.L, Keys.M,
      Keys.N, Keys.O, Keys.P, Keys.Q, Keys.R, Keys.S, Keys.T, Keys.U, Keys.V, Keys.W, Keys.X, Keys.Y, Keys.Z,
      Keys.NumPad0, Keys.NumPad1, Keys.NumPad2, Keys.NumPad3, Keys.NumPad4, Keys.NumPad5, Keys.NumPad6, Keys.NumPad7, Keys.NumPad8, Keys.NumPad9,
      Keys.OemMinus, Keys.Oemplus, Keys.OemCloseBrackets, Keys.OemOpenBrackets, Keys.OemBackslash,
      Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9,
      Keys.Tab, Keys.OemPeriod, Keys.Oemcomma, Keys.OemSemicolon
    });
    // createWindow returns the toolbar content plus a function that is later called on each tray
    // left press by MakeInkTopMostHandler.
    Tuple<Content<Keys, System.Windows.Media.Imaging.BitmapImage>, FSharpFunc<Unit, Unit>> tupledArg = ToolbarWindow.createWindow<Keys, System.Windows.Media.Imaging.BitmapImage>(new ToolbarWindow.CreateWindowParams<Keys, System.Windows.Media.Imaging.BitmapImage>(pars.epicPenUIViewModel, pars.toolsViewModel, pars.settingsViewModel, pars.aboutViewModel, pars.upgradeViewModel, pars.advertisingViewModel, pars.imageFormatConverter, true, true, false, icon, OpenURLInBrowser.Instance, keystr, pars.localStorageDir, pars.initialToolbarUIScaleHint, false, MessageBoxShower.Instance, ScreenshotSaveDialog.Instance, DelayedFolderPickerAsync.Instance, shortcutKeys, ViewModel.OSType.Windows, pars.rallaTraEnabled, pars.rallaTraRequestPeer, pars.rallaTraRequestNoPeer, pars.installerMode, pars.showTrialExpiredUI, new BalloonTipShower(taskbarIcon), pars.testMode));
    FSharpFunc<Unit, Unit> notifyIconClick = tupledArg.Item2;
    Content<Keys, System.Windows.Media.Imaging.BitmapImage> content = tupledArg.Item1;
    Tuple<CrossPlatformUI.Window<Keys>, Container<Keys, System.Windows.Media.Imaging.BitmapImage>> tupledArg_3;
    // Only the Window case of Content is expected; any other case throws MatchFailureException.
    // Item3 is the abstract window and Item1 its container.
    if (content.IsWindow)
    {
      var content_Window = (Content<Keys, System.Windows.Media.Imaging.BitmapImage>.Window)content;
      tupledArg_3 = new Tuple<CrossPlatformUI.Window<Keys>, Container<Keys, System.Windows.Media.Imaging.BitmapImage>>(content_Window.Item3, content_Window.Item1);
    }
    else
    {
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPen.Win\\EpicPenUI.Win.fs", 289, 50);
    }
    var container = tupledArg_3.Item2;
    var absWindow = tupledArg_3.Item1;
    // abstractToWPF turns the same content into a WPF window; only its first tuple item is used.
    var tupledArg_4 = CrossPlatformUIWin.CPtoWPF.abstractToWPF<System.Windows.Window>(content);
    var mainToolbarWindowWPF = tupledArg_4.Item1;
    // Edge tracking is set up in MouseTrackingSubscriber once the container raises loaded, not
    // here.
    var disposable_2 = Utils.robustSubscribe<Unit>(new MouseTrackingSubscriber(container, absWindow, mainToolbarWindowWPF), container.loaded);
    // Wraps TrayLeftMouseDown as an F# event through the add and remove pair and the handler
    // factory, and runs MakeInkTopMostHandler on each left press.
    Microsoft.FSharp.Control.CommonExtensions.AddToObservable<global::System.Windows.RoutedEventArgs>(
      global::Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<global::System.Windows.RoutedEventHandler, global::System.Windows.RoutedEventArgs>(new TrayLeftDownSubscriber(taskbarIcon), new TrayLeftDownUnsubscriber(taskbarIcon), TrayHandlerFactory.Instance),
      new MakeInkTopMostHandler(pars, notifyIconClick));
    // Shown last, after every subscription above is attached.
    mainToolbarWindowWPF.Show();
    return absWindow.uiScale;
  }

  /// <summary>
  /// Entry point: sets up the tray icon and its menu for pars.product, then either builds the
  /// toolbar (EpicPen) or returns a fixed scale of 1.0 (Tokyo).
  /// </summary>
  public static BehaviorSubject<double> initialiseUI(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars)
  {
    string productFriendlyName;
    // Display name used for the tooltip and the crash item. Any product other than EpicPen and
    // Tokyo throws MatchFailureException before any UI is created.
    switch (pars.product)
    {
      case EpicPenCommonUtils.Product.EpicPen:
        productFriendlyName = "Epic Pen";
        break;
      case EpicPenCommonUtils.Product.Tokyo:
        productFriendlyName = "Tokyo";
        break;
      default:
        throw new MatchFailureException("D:\\a\\1\\s\\EpicPen.Win\\EpicPenUI.Win.fs", 20, 36);
    }
    string str = productFriendlyName;
    bool flag;
    try
    {
      // A value of 1 means the system uses a light theme. GetValue returns the empty default
      // string when the value is missing and null when the key is missing; the int cast throws in
      // both cases, and the catch then treats the theme as light.
      flag = (int)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "SystemUsesLightTheme", "") == 1;
    }
    catch (Exception)
    {
      flag = true;
    }

    System.Windows.Controls.ContextMenu context = new global::System.Windows.Controls.ContextMenu();
    System.Windows.Controls.MenuItem exitEpicPenMenuItem = new global::System.Windows.Controls.MenuItem();
    System.Windows.Controls.MenuItem crashMenuItem = new global::System.Windows.Controls.MenuItem();
    // Exposes the exit item's Click as an F# event. The subscriber and unsubscriber add and remove
    // the handler, and ExitHandlerFactory turns the F# callback into a RoutedEventHandler.
    IEvent<System.Windows.RoutedEventHandler, System.Windows.RoutedEventArgs> exitMenuItemEvt = global::Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.RoutedEventHandler, global::System.Windows.RoutedEventArgs>(new ExitClickSubscriber(exitEpicPenMenuItem), new ExitClickUnsubscriber(exitEpicPenMenuItem), ExitHandlerFactory.Instance);
    Subject<Unit> clicked = pars.toolsViewModel.QuitClicked;
    FSharpFunc<Unit, Unit> forwardQuit = new SubjectUnitForwarder(clicked);
    // Each exit click pushes a unit value into toolsViewModel.QuitClicked; the event args are
    // dropped.
    Microsoft.FSharp.Control.CommonExtensions.AddToObservable<System.Windows.RoutedEventArgs>(exitMenuItemEvt, new UnitFuncInvoker(forwardQuit));
    IEvent<System.Windows.RoutedEventHandler, System.Windows.RoutedEventArgs> evt = global::Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.RoutedEventHandler, global::System.Windows.RoutedEventArgs>(new CrashClickSubscriber(crashMenuItem), new CrashClickUnsubscriber(crashMenuItem), CrashHandlerFactory.Instance);
    // The crash item throws from its click handler, with the display name in the message.
    Microsoft.FSharp.Control.CommonExtensions.AddToObservable<System.Windows.RoutedEventArgs>(evt, new CrashActionThrower(str));
    // The exit item is always in the menu. The crash item is created and wired in every case, but
    // only added in debug mode.
    int num_ = context.Items.Add(exitEpicPenMenuItem);
    if (pars.debugMode)
      num_ = context.Items.Add(crashMenuItem);

    TaskbarIcon taskbarIcon2 = new TaskbarIcon();
    string str1 = "systemTrayIcon_";
    EpicPenCommonUtils.Product product1 = pars.product;
    // Resource names are systemTrayIcon_ plus the lowercased enum name plus _light or _dark, e.g.
    // Product.EpicPen gives systemTrayIcon_epicpen_light.
    string str2 = product1.ToString().ToLowerInvariant() + "_light";
    System.Drawing.Icon icon1 = EpicPenUI.loadTrayIcon(pars, str1 + str2);
    string str3 = "systemTrayIcon_";
    product1 = pars.product;
    string str4 = product1.ToString().ToLowerInvariant() + "_dark";
    System.Drawing.Icon icon2 = EpicPenUI.loadTrayIcon(pars, str3 + str4);
    System.Drawing.Icon icon3;
    // A light theme selects the _dark icon and a dark theme the _light one, so an unreadable
    // setting also ends with the _dark icon.
    if (flag)
      icon3 = icon2;
    else
      icon3 = icon1;
    taskbarIcon2.Icon = icon3;
    taskbarIcon2.ContextMenu = context;
    taskbarIcon2.ToolTipText = str;
    // Resets the exit item's header each time the language map emits; see ExitMenuHeaderUpdater.
    IDisposable disposable = Utils.robustSubscribe<FSharpFunc<FSharpList<global::System.Tuple<Lang, string>>, string>>(new ExitMenuHeaderUpdater(pars, exitEpicPenMenuItem), global::UIUtils.langMap(pars.toolsViewModel.Lang));
    // The crash header is fixed English text and is not changed on language switches.
    crashMenuItem.Header = "[!] Crash " + str + " [debug mode only]";
    taskbarIcon2.Visibility = global::System.Windows.Visibility.Visible;
    TaskbarIcon taskbarIcon3 = taskbarIcon2;
    // Only EpicPen gets a toolbar window. For Tokyo the tray icon stands alone, and callers get a
    // scale subject fixed at 1.0 that nothing here updates.
    if (pars.product == EpicPenCommonUtils.Product.EpicPen)
    {
      return EpicPenUI.CreateToolbarWindow(pars, taskbarIcon3, null);
    }
    else
    {
      BehaviorSubject<double> result = new global::System.Reactive.Subjects.BehaviorSubject<System.Double>(1.0);
      return result;
    }
  }

  /// <summary>
  /// Add half of the exit item's Click event wrapper.
  /// </summary>
  internal sealed class ExitClickSubscriber : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Controls.MenuItem exitEpicPenMenuItem;

    internal ExitClickSubscriber(System.Windows.Controls.MenuItem exitEpicPenMenuItem)
    {
      this.exitEpicPenMenuItem = exitEpicPenMenuItem;
    }

    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      exitEpicPenMenuItem.Click += eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Remove half of that wrapper, detaching a handler added by ExitClickSubscriber.
  /// </summary>
  internal sealed class ExitClickUnsubscriber : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Controls.MenuItem exitEpicPenMenuItem;

    internal ExitClickUnsubscriber(System.Windows.Controls.MenuItem exitEpicPenMenuItem)
    {
      this.exitEpicPenMenuItem = exitEpicPenMenuItem;
    }

    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      exitEpicPenMenuItem.Click -= eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Adapts a curried F# callback, taking sender then event args, to the two-argument shape of
  /// RoutedEventHandler; InvokeFast applies both arguments in one call.
  /// </summary>
  internal sealed class MenuEventCallbackInvoker
  {
    public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

    public MenuEventCallbackInvoker(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1)
    {
      FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Shared factory for the exit event; each call wraps the callback in a new
  /// MenuEventCallbackInvoker.
  /// </summary>
  internal sealed class ExitHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
  {
    internal static readonly ExitHandlerFactory Instance = new ExitHandlerFactory();

    internal ExitHandlerFactory()
    {
    }

    public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      return new System.Windows.RoutedEventHandler(new MenuEventCallbackInvoker(callback).Invoke);
    }
  }

  /// <summary>
  /// Forwards each call to OnNext on the held subject.
  /// </summary>
  internal sealed class SubjectUnitForwarder : FSharpFunc<Unit, Unit>
  {
    public Subject<Unit> objectArg;

    internal SubjectUnitForwarder(Subject<Unit> objectArg)
    {
      this.objectArg = objectArg;
    }

    public override Unit Invoke(Unit value)
    {
      objectArg.OnNext(value);
      return null;
    }
  }

  /// <summary>
  /// Drops the event args and calls the held unit function with unit.
  /// </summary>
  internal sealed class UnitFuncInvoker : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
  {
    public FSharpFunc<Unit, Unit> func2;

    internal UnitFuncInvoker(FSharpFunc<Unit, Unit> func2)
    {
      this.func2 = func2;
    }

    public override Unit Invoke(System.Windows.RoutedEventArgs x)
    {
      return func2.Invoke(null);
    }
  }

  /// <summary>
  /// Crash item counterparts of the exit item's subscriber, unsubscriber, invoker and factory,
  /// working the same way.
  /// </summary>
  internal sealed class CrashClickSubscriber : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Controls.MenuItem crashMenuItem;

    internal CrashClickSubscriber(System.Windows.Controls.MenuItem crashMenuItem)
    {
      this.crashMenuItem = crashMenuItem;
    }

    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      crashMenuItem.Click += eventDelegate;
      return null;
    }
  }

  internal sealed class CrashClickUnsubscriber : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public System.Windows.Controls.MenuItem crashMenuItem;

    internal CrashClickUnsubscriber(System.Windows.Controls.MenuItem crashMenuItem)
    {
      this.crashMenuItem = crashMenuItem;
    }

    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      crashMenuItem.Click -= eventDelegate;
      return null;
    }
  }

  internal sealed class CrashMenuEventCallbackInvoker
  {
    public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

    public CrashMenuEventCallbackInvoker(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1)
    {
      FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }

  internal sealed class CrashHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
  {
    internal static readonly CrashHandlerFactory Instance = new CrashHandlerFactory();

    internal CrashHandlerFactory()
    {
    }

    public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      return new System.Windows.RoutedEventHandler(new CrashMenuEventCallbackInvoker(callback).Invoke);
    }
  }

  /// <summary>
  /// Handler whose only effect is to throw an Exception naming the product.
  /// </summary>
  internal sealed class CrashActionThrower : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
  {
    public string productFriendlyName;

    internal CrashActionThrower(string productFriendlyName)
    {
      this.productFriendlyName = productFriendlyName;
    }

    public override Unit Invoke(System.Windows.RoutedEventArgs _arg1)
    {
      throw new Exception("User involked 'Crash " + productFriendlyName + "' action");
    }
  }

  /// <summary>
  /// Receives the current string lookup function from langMap. For EpicPen the header comes from
  /// looking up the exitepicpen string list. For Tokyo it is always the fixed text Exit Tokyo, and
  /// any other product throws MatchFailureException.
  /// </summary>
  internal sealed class ExitMenuHeaderUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
  {
    public ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars;
    public System.Windows.Controls.MenuItem exitEpicPenMenuItem;

    internal ExitMenuHeaderUpdater(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars, System.Windows.Controls.MenuItem exitEpicPenMenuItem)
    {
      this.pars = pars;
      this.exitEpicPenMenuItem = exitEpicPenMenuItem;
    }

    public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
    {
      string header;
      switch (pars.product)
      {
        case EpicPenCommonUtils.Product.EpicPen:
          header = getStr.Invoke(UIStrings.Strings.exitepicpen);
          break;
        case EpicPenCommonUtils.Product.Tokyo:
          header = "Exit Tokyo";
          break;
        default:
          throw new MatchFailureException("D:\\a\\1\\s\\EpicPen.Win\\EpicPenUI.Win.fs", 67, 22);
      }
      exitEpicPenMenuItem.Header = header;
      return null;
    }
  }

  /// <summary>
  /// Collapses the tray icon; subscribed to AboutToQuit in CreateToolbarWindow.
  /// </summary>
  internal sealed class TrayIconHider : FSharpFunc<Unit, Unit>
  {
    public Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon;

    internal TrayIconHider(Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon)
    {
      this.taskbarIcon = taskbarIcon;
    }

    public override Unit Invoke(Unit _arg2)
    {
      taskbarIcon.Visibility = global::System.Windows.Visibility.Collapsed;
      return null;
    }
  }

  /// <summary>
  /// Draws each dot image twice, with a last argument of 1 and then 2, and stores both in one
  /// BitmapImage. The tuple's fourth item is passed to drawDotImage before its third.
  /// </summary>
  internal sealed class BitmapImageFactory : FSharpFunc<Tuple<int, double, CrossPlatformUI.Color, CrossPlatformUI.Color>, BitmapImage<System.Windows.Media.Imaging.BitmapImage>>
  {
    public ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars;

    internal BitmapImageFactory(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars)
    {
      this.pars = pars;
    }

    public override BitmapImage<System.Windows.Media.Imaging.BitmapImage> Invoke(Tuple<int, double, CrossPlatformUI.Color, CrossPlatformUI.Color> t)
    {
      return new BitmapImage<System.Windows.Media.Imaging.BitmapImage>(EpicPenUI.drawDotImage(pars, t.Item1, t.Item2, t.Item4, t.Item3, 1), EpicPenUI.drawDotImage(pars, t.Item1, t.Item2, t.Item4, t.Item3, 2));
    }
  }

  internal sealed partial class KeyToStringConverter : FSharpFunc<Keys, string>
  {
    /// <summary>
    /// Shared instance passed to createWindow as keystr.
    /// </summary>
    internal static readonly KeyToStringConverter Instance = new KeyToStringConverter();

    internal KeyToStringConverter()
    {
    }
  }

  internal sealed partial class OpenURLInBrowser : FSharpFunc<string, Unit>
  {
    internal static readonly OpenURLInBrowser Instance = new OpenURLInBrowser();

    internal OpenURLInBrowser()
    {
    }
  }

  /// <summary>
  /// The tuple is (caption, message): Item1 becomes the MessageBox caption and Item2 the text, and
  /// the dialog result is ignored.
  /// </summary>
  internal sealed class MessageBoxShower : FSharpFunc<Tuple<string, string>, Unit>
  {
    internal static readonly MessageBoxShower Instance = new MessageBoxShower();

    internal MessageBoxShower()
    {
    }

    public override Unit Invoke(Tuple<string, string> t)
    {
      string item = t.Item1;
      string msg = t.Item2;
      DialogResult dialogResult = global::System.Windows.Forms.MessageBox.Show(msg, item);
      return null;
    }
  }

  internal sealed partial class ScreenshotSaveDialog : FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<System.IO.FileStream, string>>>
  {
    internal static readonly ScreenshotSaveDialog Instance = new ScreenshotSaveDialog();

    internal ScreenshotSaveDialog()
    {
    }
  }

  /// <summary>
  /// Shows the dialog modally on the calling thread and wraps the outcome in an already complete
  /// async. It gives Some path on OK and None (null) for any other result, such as Cancel.
  /// </summary>
  internal sealed class FolderBrowserPicker : FSharpFunc<FolderBrowserDialog, FSharpAsync<FSharpOption<string>>>
  {
    internal static readonly FolderBrowserPicker Instance = new FolderBrowserPicker();

    internal FolderBrowserPicker()
    {
    }

    public override FSharpAsync<FSharpOption<string>> Invoke(FolderBrowserDialog fbd)
    {
      DialogResult result = fbd.ShowDialog();
      if (result == DialogResult.OK)
      {
        string s = fbd.SelectedPath;
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpOption<string>>(FSharpOption<string>.Some(s));
      }
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpOption<string>>(null);
    }
  }

  /// <summary>
  /// Using disposes the FolderBrowserDialog once the inner async completes.
  /// </summary>
  internal sealed class FolderPickerAsync : FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>>
  {
    internal static readonly FolderPickerAsync Instance = new FolderPickerAsync();

    internal FolderPickerAsync()
    {
    }

    public override FSharpAsync<FSharpOption<string>> Invoke(Unit unitVar)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<FolderBrowserDialog, FSharpOption<string>>(new FolderBrowserDialog(), FolderBrowserPicker.Instance);
    }
  }

  /// <summary>
  /// Delay defers FolderPickerAsync until the async is run. Each run therefore builds and disposes
  /// a fresh dialog, and calling Invoke alone opens nothing.
  /// </summary>
  internal sealed class DelayedFolderPickerAsync : FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>>
  {
    internal static readonly DelayedFolderPickerAsync Instance = new DelayedFolderPickerAsync();

    internal DelayedFolderPickerAsync()
    {
    }

    public override FSharpAsync<FSharpOption<string>> Invoke(Unit unitVar0)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<string>>(FolderPickerAsync.Instance);
    }
  }

  /// <summary>
  /// The tuple is (title, message), shown as a balloon on the tray icon with no icon.
  /// </summary>
  internal sealed class BalloonTipShower : FSharpFunc<Tuple<string, string>, Unit>
  {
    public Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon;

    internal BalloonTipShower(Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon)
    {
      this.taskbarIcon = taskbarIcon;
    }

    public override Unit Invoke(Tuple<string, string> e)
    {
      taskbarIcon.ShowBalloonTip(e.Item1, e.Item2, BalloonIcon.None);
      return null;
    }
  }

  /// <summary>
  /// Sets the shared isMouseDown subject to true on each mouse down; MouseUpStateSetter sets it
  /// back to false.
  /// </summary>
  internal sealed class MouseDownStateSetter : FSharpFunc<MouseArgs, Unit>
  {
    public BehaviorSubject<bool> isMouseDown;

    internal MouseDownStateSetter(BehaviorSubject<bool> isMouseDown)
    {
      this.isMouseDown = isMouseDown;
    }

    public override Unit Invoke(MouseArgs _arg3)
    {
      isMouseDown.OnNext(true);
      return null;
    }
  }

  internal sealed class MouseUpStateSetter : FSharpFunc<MouseArgs, Unit>
  {
    public BehaviorSubject<bool> isMouseDown;

    internal MouseUpStateSetter(BehaviorSubject<bool> isMouseDown)
    {
      this.isMouseDown = isMouseDown;
    }

    public override Unit Invoke(MouseArgs _arg4)
    {
      isMouseDown.OnNext(false);
      return null;
    }
  }

  /// <summary>
  /// Applies a screen edge distance update to the window. Nothing happens when the distance is None
  /// or the abstract window has no safe region yet.
  /// </summary>
  internal sealed class ScreenEdgeWindowPositioner : FSharpFunc<FSharpOption<Tuple<double, double, double, double, string>>, Unit>
  {
    public CrossPlatformUI.Window<Keys> absWindow;
    public System.Windows.Window mainToolbarWindowWPF;
    public System.Windows.Controls.Grid rootGrid;

    internal ScreenEdgeWindowPositioner(CrossPlatformUI.Window<Keys> absWindow, System.Windows.Window mainToolbarWindowWPF, System.Windows.Controls.Grid rootGrid)
    {
      this.absWindow = absWindow;
      this.mainToolbarWindowWPF = mainToolbarWindowWPF;
      this.rootGrid = rootGrid;
    }

    public override Unit Invoke(FSharpOption<Tuple<double, double, double, double, string>> distance)
    {
      FSharpOption<CrossPlatformUI.Rectangle> absWindow_safeRegion_Value_ = absWindow.safeRegion.Value;
      if (distance != null && absWindow_safeRegion_Value_ != null)
      {
        // The tuple order is left, right, up, down: Item3 goes to up, Item2 to right, Item1 to
        // left and Item4 to down.
        var distance_Value_3_ = distance.Value.Item3;
        var absWindow_safeRegion_Value_2__value = absWindow_safeRegion_Value_.Value;
        var distance_Value_2_ = distance.Value.Item2;
        var distance_Value_ = distance.Value.Item1;
        var distance_Value_4_ = distance.Value.Item4;
        EpicPenUI.AdjustWindowToWorkArea(mainToolbarWindowWPF, rootGrid, distance_Value_3_, absWindow_safeRegion_Value_2__value, distance_Value_2_, distance_Value_, distance_Value_4_, null);
      }
      return null;
    }
  }

  /// <summary>
  /// Used with choose. While the mouse is down it returns None, so the update is dropped. Otherwise
  /// it returns Some of the distance option, which may itself be None and is then skipped by
  /// ScreenEdgeWindowPositioner.
  /// </summary>
  internal sealed class EdgeDistanceFilter : FSharpFunc<Tuple<bool, FSharpOption<Tuple<double, double, double, double, string>>>, FSharpOption<FSharpOption<Tuple<double, double, double, double, string>>>>
  {
    internal static readonly EdgeDistanceFilter Instance = new EdgeDistanceFilter();

    internal EdgeDistanceFilter()
    {
    }

    public override FSharpOption<FSharpOption<Tuple<double, double, double, double, string>>> Invoke(Tuple<bool, FSharpOption<Tuple<double, double, double, double, string>>> _3)
    {
      return _3.Item1 ? null : FSharpOption<FSharpOption<Tuple<double, double, double, double, string>>>.Some(_3.Item2);
    }
  }

  /// <summary>
  /// Runs once the toolbar container is loaded and sets up mouse state and edge tracking for the
  /// window.
  /// </summary>
  internal sealed class MouseTrackingSubscriber : FSharpFunc<Unit, Unit>
  {
    public Container<Keys, System.Windows.Media.Imaging.BitmapImage> absWindowContainer;
    public CrossPlatformUI.Window<Keys> absWindow;
    public System.Windows.Window mainToolbarWindowWPF;

    internal MouseTrackingSubscriber(Container<Keys, System.Windows.Media.Imaging.BitmapImage> absWindowContainer, CrossPlatformUI.Window<Keys> absWindow, System.Windows.Window mainToolbarWindowWPF)
    {
      this.absWindowContainer = absWindowContainer;
      this.absWindow = absWindow;
      this.mainToolbarWindowWPF = mainToolbarWindowWPF;
    }

    public override Unit Invoke(Unit _arg5)
    {
      // The window's Content must be a Grid here, or the cast throws InvalidCastException.
      global::System.Windows.Controls.Grid rootGrid = (global::System.Windows.Controls.Grid)mainToolbarWindowWPF.Content;
      // Starts false, so combineLatest can emit as soon as screenEdgeDist has a value.
      BehaviorSubject<bool> isMouseDown = new BehaviorSubject<bool>(false);
      Subject<MouseArgs> _ = absWindowContainer.mouseDown;
      IDisposable disposable_3 = global::FSharp.Control.Reactive.ObservableModule.subscribe<MouseArgs>(new MouseDownStateSetter(isMouseDown), _);
      _ = absWindowContainer.mouseUp;
      disposable_3 = global::FSharp.Control.Reactive.ObservableModule.subscribe<MouseArgs>(new MouseUpStateSetter(isMouseDown), _);
      ScreenEdgeWindowPositioner subId = new ScreenEdgeWindowPositioner(absWindow, mainToolbarWindowWPF, rootGrid);
      EdgeDistanceFilter _func_ = EdgeDistanceFilter.Instance;
      BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>> screenEdgeDist = absWindow.screenEdgeDist;
      // combineLatest emits on every change to either subject, and EdgeDistanceFilter drops every
      // update while the mouse is pressed. Releasing the mouse re-emits (false, latest distance),
      // so the window is corrected after a drag. Example: with the button held past an edge
      // nothing moves; on release AdjustWindowToWorkArea runs with the last distances.
      disposable_3 = Utils.subscribeOnThread<FSharpOption<Tuple<double, double, double, double, string>>>(subId, global::FSharp.Control.Reactive.ObservableModule.choose<Tuple<bool, FSharpOption<Tuple<double, double, double, double, string>>>, FSharpOption<Tuple<double, double, double, double, string>>>(_func_, global::FSharp.Control.Reactive.ObservableModule.combineLatest<bool, FSharpOption<Tuple<double, double, double, double, string>>>(isMouseDown, screenEdgeDist)));
      return null;
    }
  }

  /// <summary>
  /// Add half of the tray icon's TrayLeftMouseDown wrapper; TrayLeftDownUnsubscriber is the remove
  /// half.
  /// </summary>
  internal sealed class TrayLeftDownSubscriber : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon;

    internal TrayLeftDownSubscriber(Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon)
    {
      this.taskbarIcon = taskbarIcon;
    }

    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      taskbarIcon.TrayLeftMouseDown += eventDelegate;
      return null;
    }
  }

  internal sealed class TrayLeftDownUnsubscriber : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
  {
    public Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon;

    internal TrayLeftDownUnsubscriber(Hardcodet.Wpf.TaskbarNotification.TaskbarIcon taskbarIcon)
    {
      this.taskbarIcon = taskbarIcon;
    }

    public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
    {
      taskbarIcon.TrayLeftMouseDown -= eventDelegate;
      return null;
    }
  }

  /// <summary>
  /// Same curried-callback adapter as MenuEventCallbackInvoker, used for tray events.
  /// </summary>
  internal sealed class TrayEventCallbackInvoker
  {
    public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

    public TrayEventCallbackInvoker(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, System.Windows.RoutedEventArgs delegateArg1)
    {
      FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }

  internal sealed class TrayHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
  {
    internal static readonly TrayHandlerFactory Instance = new TrayHandlerFactory();

    internal TrayHandlerFactory()
    {
    }

    public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
    {
      return new System.Windows.RoutedEventHandler(new TrayEventCallbackInvoker(callback).Invoke);
    }
  }

  /// <summary>
  /// On a tray left press, signals MakeInkWindowsTopMost first, then calls the click function
  /// returned by createWindow and returns its result.
  /// </summary>
  internal sealed class MakeInkTopMostHandler : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
  {
    public ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars;
    public FSharpFunc<Unit, Unit> notifyIconClick;

    internal MakeInkTopMostHandler(ToolbarWindow.EpicPenUI.IntialiseEpicPenUIParams<Keys, System.Windows.Media.Imaging.BitmapImage> pars, FSharpFunc<Unit, Unit> notifyIconClick)
    {
      this.pars = pars;
      this.notifyIconClick = notifyIconClick;
    }

    public override Unit Invoke(System.Windows.RoutedEventArgs _arg6)
    {
      pars.epicPenUIViewModel.MakeInkWindowsTopMost.OnNext(null);
      return notifyIconClick.Invoke(null);
    }
  }
}

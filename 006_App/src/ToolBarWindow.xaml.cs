/*
 * Closure objects deriving from FSharpFunc carry captured toolbar state into callbacks for the
 * toolbar window, and each Invoke returns null as the F# Unit value. Some defer setting up the
 * settings and upgrade side windows through UIUtils.delayFunc. HideToolBarFunc hides the toolbar,
 * then disposes a global mouse hook and signals toolsViewModel.toolbarHidden. Add/remove pairs and
 * factories let WPF events be subscribed with curried F# callbacks. The rest drive the update
 * notice: localised text, left or right placement, the download link and the ignore text colour.
 */
using Gma.System.MouseKeyHook;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ViewModel.Models;
using Visibility = System.Windows.Visibility;

public static partial class EpicPenUI
{
    /// <summary>
    /// Defers settings side-window setup by calling UIUtils.delayFunc with a delay argument of 20
    /// and a SetupSettingsWindowFunc built from the same four captured values.
    /// </summary>
    [Serializable]
    internal sealed class DelayedSetupSettingsWindowFunc : FSharpFunc<Unit, Unit>
    {
        public ToolBarWindow toolBarWindow;
        public Subject<ToolbarButtons.MenuButtons> buttonPressed;
        public FSharpFunc<Unit, Unit> revealMenu;
        /// <summary>
        /// Passed on as the Lazy wrapper itself, so this object never reads Value.
        /// </summary>
        public Lazy<SideWindows.SettingsSideWindow> settingsWindowController;

        [DebuggerNonUserCode]
        internal DelayedSetupSettingsWindowFunc(ToolBarWindow toolBarWindow, Subject<ToolbarButtons.MenuButtons> buttonPressed, FSharpFunc<Unit, Unit> revealMenu, Lazy<SideWindows.SettingsSideWindow> settingsWindowController)
        {
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
            this.revealMenu = revealMenu;
            this.settingsWindowController = settingsWindowController;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            UIUtils.delayFunc(20, new SetupSettingsWindowFunc(toolBarWindow, buttonPressed, revealMenu, settingsWindowController));
            // Unit is represented by null, so returning null is the normal result of every
            // Unit-returning Invoke here.
            return null;
        }
    }

    /// <summary>
    /// Creates the upgrade side window on demand and hands it, with the toolbar, button subject and
    /// reveal callback, to setupUpgradeWindow.
    /// </summary>
    [Serializable]
    internal sealed class SetupUpgradeWindowFunc : FSharpFunc<Unit, Unit>
    {
        public ToolBarWindow toolBarWindow;
        public Subject<ToolbarButtons.MenuButtons> buttonPressed;
        public FSharpFunc<Unit, Unit> revealMenu;
        public Lazy<SideWindows.UpgradeSideWindow> upgradeWindow;

        [DebuggerNonUserCode]
        internal SetupUpgradeWindowFunc(ToolBarWindow toolBarWindow, Subject<ToolbarButtons.MenuButtons> buttonPressed, FSharpFunc<Unit, Unit> revealMenu, Lazy<SideWindows.UpgradeSideWindow> upgradeWindow)
        {
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
            this.revealMenu = revealMenu;
            this.upgradeWindow = upgradeWindow;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Reading Value builds the window on the first call only; later calls get the same
            // instance back from the Lazy.
            SideWindows.UpgradeSideWindow window = upgradeWindow.Value;
            setupUpgradeWindow(toolBarWindow, buttonPressed, revealMenu, window);
            return null;
        }
    }

    /// <summary>
    /// Upgrade counterpart of DelayedSetupSettingsWindowFunc: it schedules SetupUpgradeWindowFunc
    /// with a delay argument of 20, so the Lazy window is only forced when the delayed call runs.
    /// </summary>
    [Serializable]
    internal sealed class DelayedSetupUpgradeWindowFunc : FSharpFunc<Unit, Unit>
    {
        public ToolBarWindow toolBarWindow;
        public Subject<ToolbarButtons.MenuButtons> buttonPressed;
        public FSharpFunc<Unit, Unit> revealMenu;
        public Lazy<SideWindows.UpgradeSideWindow> upgradeWindow;

        [DebuggerNonUserCode]
        internal DelayedSetupUpgradeWindowFunc(ToolBarWindow toolBarWindow, Subject<ToolbarButtons.MenuButtons> buttonPressed, FSharpFunc<Unit, Unit> revealMenu, Lazy<SideWindows.UpgradeSideWindow> upgradeWindow)
        {
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
            this.revealMenu = revealMenu;
            this.upgradeWindow = upgradeWindow;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            UIUtils.delayFunc(20, new SetupUpgradeWindowFunc(toolBarWindow, buttonPressed, revealMenu, upgradeWindow));
            return null;
        }
    }

    /// <summary>
    /// Adapts a Subject&lt;Unit&gt; to an F# function, so calling it publishes the Unit argument to
    /// every current subscriber.
    /// </summary>
    [Serializable]
    internal sealed class SubjectOnNextFunc : FSharpFunc<Unit, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Subject<Unit> subject;

        [DebuggerNonUserCode]
        internal SubjectOnNextFunc(Subject<Unit> subject)
        {
            this.subject = subject;
        }

        public override Unit Invoke(Unit arg00)
        {
            subject.OnNext(arg00);
            return null;
        }
    }

    /// <summary>
    /// Runs one step of cleanup before a follow-up action: it disposes the keyboard/mouse listener,
    /// then invokes the continuation with Unit and returns its result.
    /// </summary>
    [Serializable]
    internal sealed class DisposeListenerThenFunc : FSharpFunc<Unit, Unit>
    {
        public IKeyboardMouseEvents mouseListener;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> continuation;

        [DebuggerNonUserCode]
        internal DisposeListenerThenFunc(IKeyboardMouseEvents mouseListener, FSharpFunc<Unit, Unit> continuation)
        {
            this.mouseListener = mouseListener;
            this.continuation = continuation;
        }

        public override Unit Invoke(Unit x)
        {
            FSharpFunc<Unit, Unit> next = continuation;
            // Disposal comes first, so the global hook is already released when the continuation
            // runs. If Dispose throws, the continuation is never invoked.
            mouseListener.Dispose();
            return next.Invoke(null);
        }
    }

    /// <summary>
    /// Hides the toolbar in two stages. The window is made transparent at once, and after a delay
    /// the mouse listener is disposed and toolbarHidden is signalled.
    /// </summary>
    [Serializable]
    internal sealed class HideToolBarFunc : FSharpFunc<Unit, Unit>
    {
        public ToolsViewModel toolsViewModel;
        public ToolBarWindow toolBarWindow;
        public IKeyboardMouseEvents mouseListener;

        [DebuggerNonUserCode]
        internal HideToolBarFunc(ToolsViewModel toolsViewModel, ToolBarWindow toolBarWindow, IKeyboardMouseEvents mouseListener)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.mouseListener = mouseListener;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Opacity 0 makes the window invisible without changing its Visibility, so it stays
            // laid out in the same position.
            toolBarWindow.Opacity = 0d;
            int delay = 20;
            FSharpFunc<Unit, Unit> notifyHidden = new SubjectOnNextFunc(toolsViewModel.toolbarHidden);
            // Composes the delayed work: after the delay argument of 20, DisposeListenerThenFunc
            // disposes mouseListener, then SubjectOnNextFunc pushes Unit into
            // toolsViewModel.toolbarHidden. Subscribers therefore never see the hidden signal
            // while the listener is still live.
            UIUtils.delayFunc(delay, new DisposeListenerThenFunc(mouseListener, notifyHidden));
            return null;
        }
    }

    /// <summary>
    /// The argument means "hide". For example, true collapses the parent Grids of both the upgrade
    /// menu text and its background, and false makes both visible again, so the two always share
    /// one state.
    /// </summary>
    [Serializable]
    internal sealed class SetMenuUpgradeVisibilityFunc : FSharpFunc<bool, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal SetMenuUpgradeVisibilityFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(bool hide)
        {
            // The casts assume both parents are Grid elements; any other parent type raises
            // InvalidCastException here before anything is changed.
            Grid textParent = (Grid)toolBarWindow.menuUpgradeTextBlock.Parent;
            textParent.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
            Grid backgroundParent = (Grid)toolBarWindow.menuUpgradeTextBlockBG.Parent;
            backgroundParent.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
            return null;
        }
    }

    /// <summary>
    /// Subscribes a handler to the toolbar window's Deactivated event. It pairs with
    /// RemoveDeactivatedFunc.
    /// </summary>
    [Serializable]
    internal sealed class AddDeactivatedFunc : FSharpFunc<EventHandler, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal AddDeactivatedFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(EventHandler eventDelegate)
        {
            toolBarWindow.Deactivated += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Removal only takes effect for a delegate equal to the one added. Each MakeEventHandlerFunc
    /// call wraps a new EventHandlerInvoker, so the same EventHandler instance must be kept and
    /// passed here.
    /// </summary>
    [Serializable]
    internal sealed class RemoveDeactivatedFunc : FSharpFunc<EventHandler, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal RemoveDeactivatedFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(EventHandler eventDelegate)
        {
            toolBarWindow.Deactivated -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Holds a curried F# callback (sender, then args) and exposes it with the two-argument shape
    /// that EventHandler requires.
    /// </summary>
    [Serializable]
    internal sealed class EventHandlerInvoker
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

        public EventHandlerInvoker(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, EventArgs args)
        {
            // InvokeFast applies sender and args to the curried callback in one step and discards
            // the Unit result.
            FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Turns a curried F# callback into a .NET EventHandler by binding a new EventHandlerInvoker's
    /// Invoke method. Each call yields a delegate that is not equal to earlier ones.
    /// </summary>
    [Serializable]
    internal sealed class MakeEventHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeEventHandlerFunc()
        {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
        {
            return new EventHandler(new EventHandlerInvoker(callback).Invoke);
        }
    }

    /// <summary>
    /// Handler for the "other" menu button. Hovering is always reported, but a press is only
    /// reported when the menu is not pinned.
    /// </summary>
    [Serializable]
    internal sealed class OtherButtonFunc : FSharpFunc<EventArgs, Unit>
    {
        public ToolsViewModel toolsViewModel;
        public Subject<ToolbarButtons.MenuButtons> buttonPressed;
        public Subject<ToolbarButtons.MenuButtons> buttonHovered;

        [DebuggerNonUserCode]
        internal OtherButtonFunc(ToolsViewModel toolsViewModel, Subject<ToolbarButtons.MenuButtons> buttonPressed, Subject<ToolbarButtons.MenuButtons> buttonHovered)
        {
            this.toolsViewModel = toolsViewModel;
            this.buttonPressed = buttonPressed;
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(EventArgs args)
        {
            buttonHovered.OnNext(ToolbarButtons.MenuButtons.OtherButton);
            // While the menu is pinned, the press is dropped, so subscribers to buttonPressed see
            // only the hover.
            if (!toolsViewModel.menuPinned)
            {
                buttonPressed.OnNext(ToolbarButtons.MenuButtons.OtherButton);
            }
            return null;
        }
    }

    /// <summary>
    /// Fills the three update-notice text blocks through getStr, which turns a list of (Lang,
    /// string) pairs into the string to display.
    /// </summary>
    [Serializable]
    internal sealed class UpdateStringsFunc : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal UpdateStringsFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
        {
            toolBarWindow.updateAvailableTextBlock.Text = getStr.Invoke(UIStrings.Strings.update_updateavailable);
            toolBarWindow.clickToDownloadTextBlock.Text = getStr.Invoke(UIStrings.Strings.update_clickheretodownload);
            toolBarWindow.ignoreTextBlock.Text = getStr.Invoke(UIStrings.Strings.update_ignore);
            return null;
        }
    }

    /// <summary>
    /// Places the update notice beside the toolbar and records the choice in a shared ref cell. For
    /// true, the left arrow shows, the right arrow collapses and Canvas.Left is 580. For false, the
    /// arrows swap and Canvas.Left is 264.
    /// </summary>
    [Serializable]
    internal sealed class PlaceUpdateGridFunc : FSharpFunc<bool, Unit>
    {
        public ToolBarWindow toolBarWindow;
        public FSharpRef<bool> fitsOnRightVar;

        [DebuggerNonUserCode]
        internal PlaceUpdateGridFunc(ToolBarWindow toolBarWindow, FSharpRef<bool> fitsOnRightVar)
        {
            this.toolBarWindow = toolBarWindow;
            this.fitsOnRightVar = fitsOnRightVar;
        }

        public override Unit Invoke(bool fitsOnRight)
        {
            // Stored before the visuals change, so other closures holding fitsOnRightVar read the
            // side that is currently shown.
            fitsOnRightVar.contents = fitsOnRight;
            toolBarWindow.updateLeftArrowPolygon.Visibility = fitsOnRight ? Visibility.Visible : Visibility.Collapsed;
            toolBarWindow.updateRightArrowPolygon.Visibility = fitsOnRight ? Visibility.Collapsed : Visibility.Visible;
            toolBarWindow.updateGrid.SetValue(Canvas.LeftProperty, fitsOnRight ? 580d : 264d);
            return null;
        }
    }

    /// <summary>
    /// Decides the notice side from a four-int tuple, where only Item2 matters. For example, an
    /// Item2 of 300 gives true, and 272 or below gives false.
    /// </summary>
    [Serializable]
    internal sealed class FitsOnRightFunc : FSharpFunc<Tuple<int, int, int, int>, bool>
    {
        [DebuggerNonUserCode]
        internal FitsOnRightFunc()
        {
        }

        public override bool Invoke(Tuple<int, int, int, int> tupledArg)
        {
            return tupledArg.Item2 > 272;
        }
    }

    /// <summary>
    /// Handles a click on the download link. A valid http(s) URL is opened and the update notice
    /// closed; otherwise an exception is raised.
    /// </summary>
    [Serializable]
    internal sealed class OpenDownloadFunc : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ToolBarWindow toolBarWindow;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpRef<FSharpOption<IDisposable>> clickDisp;
        public string downloadURL;

        [DebuggerNonUserCode]
        internal OpenDownloadFunc(ToolBarWindow toolBarWindow, FSharpRef<FSharpOption<IDisposable>> clickDisp, string downloadURL)
        {
            this.toolBarWindow = toolBarWindow;
            this.clickDisp = clickDisp;
            this.downloadURL = downloadURL;
        }

        public override Unit Invoke(MouseButtonEventArgs args)
        {
            // The Uri constructor itself throws for a null, relative or malformed string, before
            // the check below runs.
            Uri uri = new Uri(downloadURL);
            // StartsWith("http") accepts both http and https, and it also accepts any other scheme
            // whose text begins with those letters.
            if (uri.IsWellFormedOriginalString() && uri.OriginalString.StartsWith("http"))
            {
                Process.Start(downloadURL);
                // The notice is closed only after Process.Start returns. If starting the process
                // throws, the notice stays open and clickDisp is left untouched.
                closeUpdateNotice(toolBarWindow, clickDisp, null);
                return null;
            }

            // Reached when the string parses as a Uri but is not well formed as given or does not
            // start with "http"; nothing is opened or closed.
            throw new Exception("Download url was not well formed");
        }
    }

    /// <summary>
    /// Subscribes a handler to a Grid's MouseLeftButtonUp event. It pairs with
    /// RemoveGridMouseUpFunc.
    /// </summary>
    [Serializable]
    internal sealed class AddGridMouseUpFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Grid eventTarget;

        [DebuggerNonUserCode]
        internal AddGridMouseUpFunc(Grid eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseLeftButtonUp += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Unsubscribes from the Grid's MouseLeftButtonUp. The delegate must be the same instance that
    /// was added, or the handler stays attached.
    /// </summary>
    [Serializable]
    internal sealed class RemoveGridMouseUpFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Grid eventTarget;

        [DebuggerNonUserCode]
        internal RemoveGridMouseUpFunc(Grid eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseLeftButtonUp -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Adapts a curried F# mouse callback to the (sender, MouseButtonEventArgs) signature used by
    /// the Grid events above.
    /// </summary>
    [Serializable]
    internal sealed class MouseButtonHandlerInvoker
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

        public MouseButtonHandlerInvoker(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, MouseButtonEventArgs args)
        {
            FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Wraps a curried callback in a new MouseButtonHandlerInvoker delegate for the Grid add/remove
    /// pair.
    /// </summary>
    [Serializable]
    internal sealed class MakeMouseButtonHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeMouseButtonHandlerFunc()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseButtonEventHandler(new MouseButtonHandlerInvoker(callback).Invoke);
        }
    }

    /// <summary>
    /// Recolours the ignore text from the button state. A Tag of 1 gives dark gray, and every other
    /// tag gives cyan.
    /// </summary>
    [Serializable]
    internal sealed class IgnoreButtonStateFunc : FSharpFunc<UIUtils.ButtonState, Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal IgnoreButtonStateFunc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(UIUtils.ButtonState state)
        {
            // The choice depends only on the union case tag, so any data carried by a case is
            // ignored.
            System.Drawing.Color color = state.Tag == 1 ? UIUtils.UIColors.darkGray : UIUtils.UIColors.cyan;
            toolBarWindow.ignoreTextBlock.Foreground = UIUtils.colToBrush.Invoke(color);
            return null;
        }
    }

    /// <summary>
    /// Subscribes a handler to a TextBlock's MouseLeftButtonUp. It pairs with
    /// RemoveTextBlockMouseUpFunc.
    /// </summary>
    [Serializable]
    internal sealed class AddTextBlockMouseUpFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public TextBlock eventTarget;

        [DebuggerNonUserCode]
        internal AddTextBlockMouseUpFunc(TextBlock eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseLeftButtonUp += eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Unsubscribes from the TextBlock's MouseLeftButtonUp. This only works with the same delegate
    /// instance that was subscribed.
    /// </summary>
    [Serializable]
    internal sealed class RemoveTextBlockMouseUpFunc : FSharpFunc<MouseButtonEventHandler, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public TextBlock eventTarget;

        [DebuggerNonUserCode]
        internal RemoveTextBlockMouseUpFunc(TextBlock eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Unit Invoke(MouseButtonEventHandler eventDelegate)
        {
            eventTarget.MouseLeftButtonUp -= eventDelegate;
            return null;
        }
    }

    /// <summary>
    /// Same adaptation as MouseButtonHandlerInvoker, used for handlers created for TextBlock
    /// targets.
    /// </summary>
    [Serializable]
    internal sealed class TextBlockMouseButtonHandlerInvoker
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

        public TextBlockMouseButtonHandlerInvoker(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object sender, MouseButtonEventArgs args)
        {
            FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, sender, args);
        }
    }

    /// <summary>
    /// Wraps a curried callback in a new TextBlockMouseButtonHandlerInvoker delegate for the
    /// TextBlock add/remove pair.
    /// </summary>
    [Serializable]
    internal sealed class MakeTextBlockMouseButtonHandlerFunc : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
    {
        [DebuggerNonUserCode]
        internal MakeTextBlockMouseButtonHandlerFunc()
        {
        }

        public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
        {
            return new MouseButtonEventHandler(new TextBlockMouseButtonHandlerInvoker(callback).Invoke);
        }
    }

    [Serializable]
    internal sealed partial class IgnoreUpdateClickFunc : FSharpFunc<MouseButtonEventArgs, Unit>
    {
        /// <summary>
        /// Toolbar whose update notice this click handler acts on.
        /// </summary>
        public ToolBarWindow toolBarWindow;
        /// <summary>
        /// Ref cell holding an optional disposable. It is the same kind of cell that
        /// OpenDownloadFunc passes to closeUpdateNotice, so both handlers can share one
        /// subscription slot.
        /// </summary>
        public FSharpRef<FSharpOption<IDisposable>> clickDisp;

        [DebuggerNonUserCode]
        internal IgnoreUpdateClickFunc(ToolBarWindow toolBarWindow, FSharpRef<FSharpOption<IDisposable>> clickDisp)
        {
            this.toolBarWindow = toolBarWindow;
            this.clickDisp = clickDisp;
        }
    }
}

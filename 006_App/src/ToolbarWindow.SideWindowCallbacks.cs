/*
 * Builds deferred openers for the about, help, settings and upgrade side windows as chains of F#
 * function objects that all carry one captured set of toolbar state. A Delayed object runs first
 * and only hands its Callback to UIUtils.delayFunc. When the Callback runs, it forces the side
 * window's Lazy, passes the window to a factory, and invokes the returned handler at once with
 * null, which is F#'s None. Each factory builds the real handler with
 * ToolbarWindow.CreateSideWindowHandler and wraps it in a thin pass-through handler class. The
 * container lookup, button subject, width and fit subjects and previous-window ref cell pass
 * unchanged down each chain.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.FSharp.Quotations;
using System.Reactive.Threading.Tasks;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using MenuButtons = ToolbarButtonUtils.MenuButtons;
using SideWindows;

public static partial class ToolbarWindow
{
    internal sealed partial class AboutWindowCallback<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// Takes the same six values that AboutWindowDelayed holds, so the scheduled callback can
        /// rebuild the handler on its own without keeping a reference back to the Delayed object.
        /// </summary>
        [DebuggerNonUserCode]
        internal AboutWindowCallback(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<AboutSideWindow<Key, NativeBitmapImage>> aboutWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.aboutWindow = aboutWindow;
        }

        /// <summary>
        /// Reading aboutWindow.Value creates the about window only on first access and reuses the
        /// cached instance on every later run. The factory turns that window into a handler, which
        /// is invoked at once with null (None) as its optional argument.
        /// </summary>
        public override Unit Invoke(Unit unitVar0) {
            return new AboutWindowHandlerFactory<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow).Invoke(aboutWindow.Value).Invoke(null);
        }
    }

    /// <summary>
    /// Entry point that a toolbar action invokes. It does no UI work itself and only schedules
    /// AboutWindowCallback, so constructing the about window is deferred until that callback runs.
    /// </summary>
    [Serializable]
    internal sealed class AboutWindowDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// Looks up a Container by string. It is passed down to the handler factory untouched.
        /// </summary>
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        /// <summary>
        /// Mutable F# ref cell, passed as the cell rather than its contents. Every handler built
        /// from the same cell therefore reads and writes one shared previous-window slot.
        /// </summary>
        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        /// <summary>
        /// Lazy, so the about window is not constructed when this object is built or invoked, only
        /// when the scheduled callback reads Value.
        /// </summary>
        public Lazy<AboutSideWindow<Key, NativeBitmapImage>> aboutWindow;
        [DebuggerNonUserCode]
        internal AboutWindowDelayed(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<AboutSideWindow<Key, NativeBitmapImage>> aboutWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.aboutWindow = aboutWindow;
        }

        /// <summary>
        /// Returns null, F#'s unit, right after scheduling, so the caller never waits for the
        /// window to be created or shown.
        /// </summary>
        public override Unit Invoke(Unit unitVar0) {
            // A fresh callback is built on every invocation, but it shares the same Lazy. Repeated
            // clicks therefore still resolve to a single about window instance.
            UIUtils.delayFunc(20, new AboutWindowCallback<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, aboutWindow));
            return null;
        }
    }

    /// <summary>
    /// Pass-through wrapper that gives the about handler its own named type. It adds no behaviour.
    /// </summary>
    [Serializable]
    internal sealed class AboutWindowHandler : FSharpFunc<FSharpOption<object>, Unit>
    {
        /// <summary>
        /// Hidden from debugger variable views. When stepping, callers go straight to the wrapped
        /// function.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<FSharpOption<object>, Unit> Inner;
        [DebuggerNonUserCode]
        internal AboutWindowHandler(FSharpFunc<FSharpOption<object>, Unit> inner) {
            this.Inner = inner;
        }

        /// <summary>
        /// Forwards the optional argument unchanged. A null (None) argument, as the callbacks pass,
        /// reaches the inner handler as None.
        /// </summary>
        public override Unit Invoke(FSharpOption<object> arg10) {
            return Inner.Invoke(arg10);
        }
    }

    /// <summary>
    /// Second stage of the help chain. It holds the shared state without the Lazy, so it can be
    /// applied to an already created help window.
    /// </summary>
    [Serializable]
    internal sealed class HelpWindowFactory<Key, NativeBitmapImage> : FSharpFunc<HelpSideWindow<Key, NativeBitmapImage>, FSharpFunc<FSharpOption<object>, Unit>>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        /// <summary>
        /// Forwarded as the same ref cell to CreateSideWindowHandler, which keeps previous-window
        /// tracking shared with the other side-window kinds built from this cell.
        /// </summary>
        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;
        [DebuggerNonUserCode]
        internal HelpWindowFactory(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
        }

        /// <summary>
        /// Curried application: given the window, it returns a function still waiting for the
        /// optional argument. HelpWindowCallback supplies that argument immediately.
        /// </summary>
        public override FSharpFunc<FSharpOption<object>, Unit> Invoke(HelpSideWindow<Key, NativeBitmapImage> arg00) {
            // The actual show/hide behaviour comes from CreateSideWindowHandler. This factory only
            // supplies the captured state plus the concrete window.
            FSharpFunc<FSharpOption<object>, Unit> a = ToolbarWindow.CreateSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, arg00);
            return new HelpWindowHandler(a);
        }
    }

    /// <summary>
    /// Third stage, run by delayFunc. It links the lazy window to the factory and fires the
    /// resulting handler.
    /// </summary>
    [Serializable]
    internal sealed class HelpWindowCallback<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        /// <summary>
        /// The only field that differs from HelpWindowFactory. Resolving it here, rather than in
        /// HelpWindowDelayed, keeps construction out of the click path.
        /// </summary>
        public Lazy<HelpSideWindow<Key, NativeBitmapImage>> helpWindow;
        [DebuggerNonUserCode]
        internal HelpWindowCallback(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<HelpSideWindow<Key, NativeBitmapImage>> helpWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.helpWindow = helpWindow;
        }

        public override Unit Invoke(Unit unitVar0) {
            // Forcing helpWindow.Value happens inside the deferred call. If construction throws,
            // the exception surfaces there and not at the point of the click.
            return new HelpWindowFactory<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow).Invoke(helpWindow.Value).Invoke(null);
        }
    }

    /// <summary>
    /// Entry object for the help window, mirroring AboutWindowDelayed field for field.
    /// </summary>
    [Serializable]
    internal sealed class HelpWindowDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        public Lazy<HelpSideWindow<Key, NativeBitmapImage>> helpWindow;
        [DebuggerNonUserCode]
        internal HelpWindowDelayed(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<HelpSideWindow<Key, NativeBitmapImage>> helpWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.helpWindow = helpWindow;
        }

        public override Unit Invoke(Unit unitVar0) {
            // Passes the same six captured references through, so the callback sees the same
            // subjects and ref cell even if they change between scheduling and running.
            UIUtils.delayFunc(20, new HelpWindowCallback<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, helpWindow));
            // Null is the F# unit value expected by the FSharpFunc<Unit, Unit> signature.
            return null;
        }
    }

    /// <summary>
    /// Named wrapper for the help handler. Its Inner field holds the function that
    /// CreateSideWindowHandler built.
    /// </summary>
    [Serializable]
    internal sealed class HelpWindowHandler : FSharpFunc<FSharpOption<object>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<FSharpOption<object>, Unit> Inner;
        [DebuggerNonUserCode]
        internal HelpWindowHandler(FSharpFunc<FSharpOption<object>, Unit> inner) {
            this.Inner = inner;
        }

        public override Unit Invoke(FSharpOption<object> arg10) {
            return Inner.Invoke(arg10);
        }
    }

    /// <summary>
    /// The window type takes its parameters as &lt;NativeBitmapImage, Key&gt;, the reverse of this
    /// class's own &lt;Key, NativeBitmapImage&gt;. Keep that order when changing the generic
    /// arguments.
    /// </summary>
    [Serializable]
    internal sealed class SettingsWindowFactory<Key, NativeBitmapImage> : FSharpFunc<SettingsSideWindow<NativeBitmapImage, Key>, FSharpFunc<FSharpOption<object>, Unit>>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;
        [DebuggerNonUserCode]
        internal SettingsWindowFactory(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
        }

        public override FSharpFunc<FSharpOption<object>, Unit> Invoke(SettingsSideWindow<NativeBitmapImage, Key> arg00) {
            // Same call as the help factory. CreateSideWindowHandler accepts the settings window
            // here, so the shared handler logic is reused for every side-window kind.
            FSharpFunc<FSharpOption<object>, Unit> a = ToolbarWindow.CreateSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, arg00);
            return new SettingsWindowHandler(a);
        }
    }

    /// <summary>
    /// Run by delayFunc for the settings chain. It forces the Lazy and opens the resulting handler
    /// with None.
    /// </summary>
    [Serializable]
    internal sealed class SettingsWindowCallback<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        /// <summary>
        /// Typed with the reversed generic order. It is forced only inside Invoke, so the settings
        /// window is built on first open and then reused.
        /// </summary>
        public Lazy<SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController;
        [DebuggerNonUserCode]
        internal SettingsWindowCallback(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.settingsWindowController = settingsWindowController;
        }

        public override Unit Invoke(Unit unitVar0) {
            // The same three steps as the other callbacks: force the Lazy, build the handler, then
            // invoke it with null as None. The Lazy must be read before the factory call because
            // the factory needs the concrete window.
            return new SettingsWindowFactory<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow).Invoke(settingsWindowController.Value).Invoke(null);
        }
    }

    /// <summary>
    /// Entry object for the settings window. It captures what SettingsWindowCallback needs so that
    /// nothing is resolved until the scheduled call runs.
    /// </summary>
    [Serializable]
    internal sealed class SettingsWindowDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        public Lazy<SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController;
        [DebuggerNonUserCode]
        internal SettingsWindowDelayed(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.settingsWindowController = settingsWindowController;
        }

        public override Unit Invoke(Unit unitVar0) {
            // Schedules rather than invokes, so the settings window is created outside the toolbar
            // action that triggered it.
            UIUtils.delayFunc(20, new SettingsWindowCallback<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, settingsWindowController));
            return null;
        }
    }

    /// <summary>
    /// Wrapper whose Invoke just delegates to Inner. Both SettingsWindowFactory and
    /// UpgradeWindowFactory return it.
    /// </summary>
    [Serializable]
    internal sealed class SettingsWindowHandler : FSharpFunc<FSharpOption<object>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<FSharpOption<object>, Unit> Inner;
        [DebuggerNonUserCode]
        internal SettingsWindowHandler(FSharpFunc<FSharpOption<object>, Unit> inner) {
            this.Inner = inner;
        }

        public override Unit Invoke(FSharpOption<object> arg10) {
            // No filtering or state of its own: the wrapped handler decides what None or Some
            // means.
            return Inner.Invoke(arg10);
        }
    }

    /// <summary>
    /// Factory stage for the upgrade window. Like the settings window, its window type takes
    /// &lt;NativeBitmapImage, Key&gt; in reversed order.
    /// </summary>
    [Serializable]
    internal sealed class UpgradeWindowFactory<Key, NativeBitmapImage> : FSharpFunc<UpgradeSideWindow<NativeBitmapImage, Key>, FSharpFunc<FSharpOption<object>, Unit>>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;
        [DebuggerNonUserCode]
        internal UpgradeWindowFactory(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
        }

        public override FSharpFunc<FSharpOption<object>, Unit> Invoke(UpgradeSideWindow<NativeBitmapImage, Key> arg00) {
            // Builds the upgrade handler from the same shared subjects and ref cell, so opening
            // this window goes through the same previous-window bookkeeping as the others.
            FSharpFunc<FSharpOption<object>, Unit> a = ToolbarWindow.CreateSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, arg00);
            return new SettingsWindowHandler(a);
        }
    }

    /// <summary>
    /// Run by delayFunc for the upgrade chain. It resolves the lazy upgrade window and triggers its
    /// handler.
    /// </summary>
    [Serializable]
    internal sealed class UpgradeWindowCallback<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        /// <summary>
        /// Constructed only when Invoke first reads Value. Later runs reuse the same upgrade
        /// window.
        /// </summary>
        public Lazy<UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
        [DebuggerNonUserCode]
        internal UpgradeWindowCallback(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.upgradeWindow = upgradeWindow;
        }

        public override Unit Invoke(Unit unitVar0) {
            // The factory is created anew on each run, but it is built from the same captured
            // references, so each run produces an equivalent handler for the one cached window.
            return new UpgradeWindowFactory<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow).Invoke(upgradeWindow.Value).Invoke(null);
        }
    }

    /// <summary>
    /// Entry object for the upgrade window and the last of the four Delayed types. Its shape
    /// matches the others, so the four must be kept in step when the shared state changes.
    /// </summary>
    [Serializable]
    internal sealed class UpgradeWindowDelayed<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        public Subject<MenuButtons> buttonPressed;

        public BehaviorSubject<double> sideWindowWidth;

        public BehaviorSubject<bool> canMenuFitRight;

        public FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

        public Lazy<UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
        [DebuggerNonUserCode]
        internal UpgradeWindowDelayed(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow) {
            this.getContainer = getContainer;
            this.buttonPressed = buttonPressed;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
            this.upgradeWindow = upgradeWindow;
        }

        public override Unit Invoke(Unit unitVar0) {
            // Like the other Delayed types, it passes the value 20 and a newly built callback to
            // UIUtils.delayFunc, and does not run the callback itself.
            UIUtils.delayFunc(20, new UpgradeWindowCallback<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, upgradeWindow));
            // Returns unit as null immediately; any work happens later inside
            // UpgradeWindowCallback.
            return null;
        }
    }
}

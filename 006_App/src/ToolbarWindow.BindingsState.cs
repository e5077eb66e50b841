/*
 * Holds the toolbar window's shared bindings and a set of small F# function objects that the
 * toolbar wiring uses as callbacks, each storing its captured values in constructor-set fields and
 * doing its work in Invoke. DelayedUpgradeAction waits through UIUtils.delayFunc and then runs
 * ShowUpgradeWindowAction, which builds a handler through UpgradeWindowFactory2 and
 * CreateSideWindowHandler and calls it with Some((true, false)). Other handlers push values into
 * named containers and contents obtained through getContainer or getContent: menu row visibility,
 * update-banner text, margins, arrows and colours. Ref cells such as previousWindow,
 * fitsOnRightVar and updateDispList are shared by reference, so a write in one handler, like
 * ArrowVisibilityUpdater setting fitsOnRightVar, is seen by another, like UpdateInfoHandler. Every
 * Invoke that returns Unit returns null, the .NET value of F# unit.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;


public static partial class ToolbarWindow
{
	[Serializable]
	internal sealed partial class ToolbarBindings<Key, NativeBitmapImage>
	{
	    /// <summary>
	    /// Bundles the toolbar's window parameters, view model, UI lookups and subjects in one
	    /// object, so later steps can reach them through a single reference. Every field starts as
	    /// null and must be assigned before use.
	    /// </summary>
	    public CreateWindowParams<Key, NativeBitmapImage> winPars = null;
	    public Images.ImageLibrary<NativeBitmapImage> Images = null;
	    public System.Reactive.Subjects.BehaviorSubject<bool> isDocked = null;
	    public ViewModel.ToolsViewModel toolsViewModel = null;
	    public IObservable<bool> isWindowVisible = null;
	    public CrossPlatformUI.Container<Key, NativeBitmapImage> toolBarWindowContainer = null;
	    public CrossPlatformUI.Window<Key> toolBarWindow = null;
	    /// <summary>
	    /// Lookup functions that take an element name and return that content, container or
	    /// child-list subject; the handlers below use the same kind of lookup with fixed names such
	    /// as "updateGrid".
	    /// </summary>
	    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent = null;
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    public FSharpFunc<string, System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>> getChildren = null;
	    public ToolbarContent<Key, NativeBitmapImage> toolbarContent = null;
	    public System.Reactive.Subjects.Subject<Microsoft.FSharp.Core.Unit> mouseUpExt = null;
	    /// <summary>
	    /// A ref cell rather than a plain int, so every holder of this bindings object reads and
	    /// writes the same counter.
	    /// </summary>
	    public FSharpRef<int> notifyIconClicksSinceDock = null;
	    /// <summary>
	    /// Ref cell holding the subscriptions list; replacing its contents is seen by all code that
	    /// shares the cell.
	    /// </summary>
	    public FSharpRef<FSharpList<IDisposable>> disposables = null;
	    /// <summary>
	    /// The function sits in a ref cell, so the action can be swapped after construction while
	    /// callers keep the same reference.
	    /// </summary>
	    public FSharpRef<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>> showRunningBackgroundNotification = null;
	    public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> hideToolbar = null;
	    /// <summary>
	    /// buttonPressed and buttonHovered are the same subjects that ToolbarHoverHandler and the
	    /// upgrade side-window handlers push MenuButtons values into.
	    /// </summary>
	    public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed = null;
	    public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered = null;
	}

	/// <summary>
	/// Wraps a callback and forwards each call to it unchanged, giving UpgradeWindowFactory2 a
	/// concrete function object to return.
	/// </summary>
	[Serializable]
	internal sealed class OptionHandler : FSharpFunc<FSharpOption<object>, Microsoft.FSharp.Core.Unit>
	{
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    public FSharpFunc<FSharpOption<object>, Microsoft.FSharp.Core.Unit> Callback;
	    [DebuggerNonUserCode]
	    internal OptionHandler(FSharpFunc<FSharpOption<object>, Microsoft.FSharp.Core.Unit> callback)
	      {
	        this.Callback = callback;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(FSharpOption<object> value)
	      {
	        return this.Callback.Invoke(value);
	      }
	}
	/// <summary>
	/// Given an upgrade side window, builds its option handler through CreateSideWindowHandler with
	/// the captured container lookup, button subject, width and fit subjects and the shared
	/// previousWindow cell. Two calls with the same window yield two separate handlers sharing that
	/// state.
	/// </summary>
	[Serializable]
	internal sealed class UpgradeWindowFactory2<Key, NativeBitmapImage> : FSharpFunc<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>, FSharpFunc<FSharpOption<object>, Microsoft.FSharp.Core.Unit>>
	{
	      public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	      public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed = null;
	      public System.Reactive.Subjects.BehaviorSubject<double> sideWindowWidth = null;
	      public System.Reactive.Subjects.BehaviorSubject<bool> canMenuFitRight = null;
	      /// <summary>
	      /// Shared ref cell; the side-window handler it is passed to works on it by reference, so
	      /// every factory built from the same cell sees the same value.
	      /// </summary>
	      public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow = null;
	      [DebuggerNonUserCode]
	      internal UpgradeWindowFactory2(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed, System.Reactive.Subjects.BehaviorSubject<double> sideWindowWidth, System.Reactive.Subjects.BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow)
	      {
	        this.getContainer = getContainer;
	        this.buttonPressed = buttonPressed;
	        this.sideWindowWidth = sideWindowWidth;
	        this.canMenuFitRight = canMenuFitRight;
	        this.previousWindow = previousWindow;
	      }
	      /// <summary>
	      /// Builds a fresh handler on each call and wraps it in OptionHandler; the argument
	      /// chooses which side window the handler manages.
	      /// </summary>
	      public override FSharpFunc<FSharpOption<object>, Microsoft.FSharp.Core.Unit> Invoke(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> upgradeSideWindow)
	      {
	        FSharpFunc<FSharpOption<object>, Microsoft.FSharp.Core.Unit> callback = ToolbarWindow.CreateSideWindowHandler<Key, NativeBitmapImage>(this.getContainer, this.buttonPressed, this.sideWindowWidth, this.canMenuFitRight, this.previousWindow, upgradeSideWindow);
	        return new ToolbarWindow.OptionHandler(callback);
	      }
	}
	/// <summary>
	/// Shows the upgrade side window: it forces the lazy window, builds its handler and calls it
	/// straight away.
	/// </summary>
	[Serializable]
	internal sealed class ShowUpgradeWindowAction<Key, NativeBitmapImage> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed = null;
	    public System.Reactive.Subjects.BehaviorSubject<double> sideWindowWidth = null;
	    public System.Reactive.Subjects.BehaviorSubject<bool> canMenuFitRight = null;
	    public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow = null;
	    /// <summary>
	    /// Lazy, so the upgrade window is created on the first Invoke and the same instance is
	    /// reused by every later Invoke.
	    /// </summary>
	    public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow = null;
	    [DebuggerNonUserCode]
	    internal ShowUpgradeWindowAction(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed, System.Reactive.Subjects.BehaviorSubject<double> sideWindowWidth, System.Reactive.Subjects.BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow)
	      {
	        this.getContainer = getContainer;
	        this.buttonPressed = buttonPressed;
	        this.sideWindowWidth = sideWindowWidth;
	        this.canMenuFitRight = canMenuFitRight;
	        this.previousWindow = previousWindow;
	        this.upgradeWindow = upgradeWindow;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unit)
	      {
	        // Reading upgradeWindow.Value is the point where the window is first built. The fixed
	        // Some((true, false)) argument is read by the handler from CreateSideWindowHandler,
	        // which decides what the two flags mean.
	        return new ToolbarWindow.UpgradeWindowFactory2<Key, NativeBitmapImage>(this.getContainer, this.buttonPressed, this.sideWindowWidth, this.canMenuFitRight, this.previousWindow).Invoke(this.upgradeWindow.Value).Invoke(FSharpOption<object>.Some(new Tuple<bool, bool>(true, false)));
	      }
	}
	/// <summary>
	/// Same captured values as ShowUpgradeWindowAction, but the show happens later through
	/// UIUtils.delayFunc rather than at once.
	/// </summary>
	[Serializable]
	internal sealed class DelayedUpgradeAction<Key, NativeBitmapImage> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed = null;
	    public System.Reactive.Subjects.BehaviorSubject<double> sideWindowWidth = null;
	    public System.Reactive.Subjects.BehaviorSubject<bool> canMenuFitRight = null;
	    public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow = null;
	    public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow = null;
	    [DebuggerNonUserCode]
	    internal DelayedUpgradeAction(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed, System.Reactive.Subjects.BehaviorSubject<double> sideWindowWidth, System.Reactive.Subjects.BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow, Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow)
	      {
	        this.getContainer = getContainer;
	        this.buttonPressed = buttonPressed;
	        this.sideWindowWidth = sideWindowWidth;
	        this.canMenuFitRight = canMenuFitRight;
	        this.previousWindow = previousWindow;
	        this.upgradeWindow = upgradeWindow;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unit)
	      {
	        // A new ShowUpgradeWindowAction is built per call, yet all of them share the same Lazy
	        // window and previousWindow cell, so repeated calls do not build separate windows.
	        FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> fSharpFunc = new ToolbarWindow.ShowUpgradeWindowAction<Key, NativeBitmapImage>(this.getContainer, this.buttonPressed, this.sideWindowWidth, this.canMenuFitRight, this.previousWindow, this.upgradeWindow);
	        // Schedules the show with a delay argument of 20 and returns at once; the side window
	        // appears only when delayFunc runs the action.
	        UIUtils.delayFunc(20, fSharpFunc);
	        return null;
	      }
	}
	/// <summary>
	/// Defers the captured hideToolbar function by the same delay argument of 20 that
	/// DelayedUpgradeAction uses.
	/// </summary>
	[Serializable]
	internal sealed class DelayedHideAction : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> hideToolbar = null;
	    [DebuggerNonUserCode]
	    internal DelayedHideAction(FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> hideToolbar)
	      {
	        this.hideToolbar = hideToolbar;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unit)
	      {
	        UIUtils.delayFunc(20, this.hideToolbar);
	        return null;
	      }
	}
	/// <summary>
	/// Sets the visibility and height of the upgrade, activate-pro and settings menu rows from a
	/// (hasPenCoupon, checkCoupon) pair.
	/// </summary>
	[Serializable]
	internal sealed class UpdateUpgradeTextAction<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, bool>, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    [DebuggerNonUserCode]
	    internal UpdateUpgradeTextAction(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
	      {
	        this.getContainer = getContainer;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, bool> tupledArg)
	      {
	        bool hasPenCoupon = tupledArg.Item1;
	        bool checkCoupon = tupledArg.Item2;
	        // When checkCoupon is false the upgrade rows always show; when true they follow
	        // hasPenCoupon. For example (false, true) hides them and (true, true) or (false,
	        // false) shows them.
	        bool flag;
	        if (checkCoupon)
	          flag = hasPenCoupon;
	        else
	          flag = true;
	        bool showSettings = flag;
	        double heightValue;
	        // A hidden row also gets height 0, so it takes no room in the menu; a shown row gets
	        // 30.
	        if (showSettings)
	          heightValue = 30d;
	        else
	          heightValue = 0d;
	        double height = heightValue;
	        FSharpOption<double> heightOption = FSharpOption<double>.Some(height);
	        // Visibility and height are set on both upgrade rows so the two always agree; for
	        // (false, true) both get visible false and height Some 0.
	        this.getContainer.Invoke("menuUpgradeTextBlockParent").visible.OnNext(showSettings);
	        this.getContainer.Invoke("menuActivateProTextBlockParent").visible.OnNext(showSettings);
	        this.getContainer.Invoke("menuUpgradeTextBlockParent").height.OnNext(heightOption);
	        this.getContainer.Invoke("menuActivateProTextBlockParent").height.OnNext(heightOption);
	        // The settings row does not depend on the pair: it is always visible with height 30.
	        this.getContainer.Invoke("menuSettingsTextBlockParent").visible.OnNext(true);
	        this.getContainer.Invoke("menuSettingsTextBlockParent").height.OnNext(FSharpOption<double>.Some(30d));
	        return null;
	      }
	}
	/// <summary>
	/// Runs when the toolbar hover value changes; the bool itself is not read, so both true and
	/// false take the same path.
	/// </summary>
	[Serializable]
	internal sealed class ToolbarHoverHandler : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
	{
	    public ViewModel.ToolsViewModel toolsViewModel = null;
	    public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed = null;
	    public System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered = null;
	    [DebuggerNonUserCode]
	    internal ToolbarHoverHandler(ViewModel.ToolsViewModel toolsViewModel, System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonPressed, System.Reactive.Subjects.Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
	      {
	        this.toolsViewModel = toolsViewModel;
	        this.buttonPressed = buttonPressed;
	        this.buttonHovered = buttonHovered;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(bool value)
	      {
	        // Each call reports OtherButton as hovered.
	        this.buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
	        // Also reports OtherButton as pressed, but only while the view model's hasPenCoupon is
	        // false.
	        if (!this.toolsViewModel.hasPenCoupon)
	          this.buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
	        return null;
	      }
	}
	/// <summary>
	/// Negates a bool; it has no state, so the one shared Instance serves every caller.
	/// </summary>
	[Serializable]
	internal sealed class NotPredicate : FSharpFunc<bool, bool>
	{
	    internal static readonly NotPredicate Instance = new ToolbarWindow.NotPredicate();

		[DebuggerNonUserCode]
	    internal NotPredicate()
	      {
	      }
	    public override bool Invoke(bool value)
	      {
	        return !value;
	      }
	}
	/// <summary>
	/// Given a string lookup for the current language, writes the localized update-available,
	/// click-to-download and ignore texts into their text blocks.
	/// </summary>
	[Serializable]
	internal sealed class UpdateTextLocalizer<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent = null;
	    [DebuggerNonUserCode]
	    internal UpdateTextLocalizer(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
	      {
	        this.getContent = getContent;
	      }
	    /// <summary>
	    /// getStr picks one string from a list of (Lang, string) pairs, so passing a different
	    /// lookup re-renders all three texts in another language.
	    /// </summary>
	    public override Microsoft.FSharp.Core.Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
	      {
	        string textI = getStr.Invoke(UIStrings.Strings.update_updateavailable);
	        ToolbarWindow.BindTextBlock<Key, NativeBitmapImage>(this.getContent, "updateAvailableTextBlock").Invoke(textI);
	        textI = getStr.Invoke(UIStrings.Strings.update_clickheretodownload);
	        ToolbarWindow.BindTextBlock<Key, NativeBitmapImage>(this.getContent, "clickToDownloadTextBlock").Invoke(textI);
	        textI = getStr.Invoke(UIStrings.Strings.update_ignore);
	        // The three text blocks are written in order, and the result of the last BindTextBlock
	        // call is returned as this call's result.
	        return ToolbarWindow.BindTextBlock<Key, NativeBitmapImage>(this.getContent, "ignoreTextBlock").Invoke(textI);
	      }
	}
	/// <summary>
	/// Places the ignore text block so that its right side sits 11 from the right of a 300-wide
	/// area, using the width given in the first tuple item.
	/// </summary>
	[Serializable]
	internal sealed class IgnoreMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    [DebuggerNonUserCode]
	    internal IgnoreMarginUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer)
	      {
	        this.getContainer = getContainer;
	      }
	     public override Microsoft.FSharp.Core.Unit Invoke(Tuple<double, double> tupledArg)
	      {
	        double ignoreWidth = tupledArg.Item1;
	        // Left margin is 300 - 11 - ignoreWidth; for a width of 40 the margin becomes (249,
	        // 25, 11, 0), so a wider text moves further left and keeps its right edge fixed.
	        this.getContainer.Invoke("ignoreTextBlock").margin.OnNext(new Tuple<double, double, double, double>(300d - 11d - ignoreWidth, 25d, 11d, 0d));
	        return null;
	      }
	}
	/// <summary>
	/// Reports a screenshot-saving failure through the window parameters' showError callback.
	/// </summary>
	[Serializable]
	internal sealed class ScreenshotErrorReporter<Key, NativeBitmapImage> : FSharpFunc<string, Microsoft.FSharp.Core.Unit>
	{
	    public ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars = null;
	    public ViewModel.ToolsViewModel toolsViewModel = null;
	    [DebuggerNonUserCode]
	    internal ScreenshotErrorReporter(ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars, ViewModel.ToolsViewModel toolsViewModel)
	      {
	        this.winPars = winPars;
	        this.toolsViewModel = toolsViewModel;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(string message)
	      {
	        // The language is read from the view model at call time, so the localized text follows
	        // the current language. The tuple's first item is that localized string and its second
	        // the raw message passed in.
	        return this.winPars.showError.Invoke(new Tuple<string, string>(UIStrings.getString(this.toolsViewModel.Lang.Value, UIStrings.Strings.screenshot_errorsavingscreenshot), message));
	      }
	}
	/// <summary>
	/// Switches the update banner between its two layouts: it records the fit result, shows one
	/// arrow polygon and hides the other, and moves the update grid.
	/// </summary>
	[Serializable]
	internal sealed class ArrowVisibilityUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    public FSharpRef<bool> fitsOnRightVar = null;
	    [DebuggerNonUserCode]
	    internal ArrowVisibilityUpdater(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> fitsOnRightVar)
	      {
	        this.getContainer = getContainer;
	        this.fitsOnRightVar = fitsOnRightVar;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(bool fitsOnRight)
	      {
	        // Written into the shared ref cell before anything else so that UpdateInfoHandler,
	        // which holds the same cell, passes on the latest value.
	        this.fitsOnRightVar.contents = fitsOnRight;
	        this.getContainer.Invoke("updateLeftArrowPolygon").visible.OnNext(fitsOnRight);
	        this.getContainer.Invoke("updateRightArrowPolygon").visible.OnNext(!fitsOnRight);
	        // Reads the grid's current margin from the BehaviorSubject and keeps top, right and
	        // bottom, so only the left margin changes.
	        Tuple<double, double, double, double> marginTemp = this.getContainer.Invoke("updateGrid").margin.Value;
	        double top = marginTemp.Item2;
	        double right = marginTemp.Item3;
	        double bottom = marginTemp.Item4;
	        System.Reactive.Subjects.BehaviorSubject<Tuple<double, double, double, double>> behaviorSubject = this.getContainer.Invoke("updateGrid").margin;
	        double left;
	        // For example, with the margin at (222, 10, 0, 0) and fitsOnRight true, the left arrow
	        // shows, the right arrow hides and the new margin is (572, 10, 0, 0); with false the
	        // left goes back to 222.
	        if (fitsOnRight)
	          left = 572d;
	        else
	          left = 222d;
	        behaviorSubject.OnNext(new Tuple<double, double, double, double>(left, top, right, bottom));
	        return null;
	      }
	}
	/// <summary>
	/// Tests whether an optional (four-value) edge distance has its second item above 272.
	/// </summary>
	[Serializable]
	internal sealed class IsFarFromEdge : FSharpFunc<FSharpOption<Tuple<double, double, double, double>>, bool>
	{
	    internal static readonly IsFarFromEdge Instance = new ToolbarWindow.IsFarFromEdge();

		[DebuggerNonUserCode]
	    internal IsFarFromEdge()
	      {
	      }
	    public override bool Invoke(FSharpOption<Tuple<double, double, double, double>> screenEdgeDis)
	      {
	        // A null option is F# None, which gives false. Some((0, 300, 0, 0)) gives true, while
	        // a second item of exactly 272 gives false.
	        if (screenEdgeDis != null)
	          return screenEdgeDis.Value.Item2 > 272;
	        else
	          return false;
	      }
	}
	/// <summary>
	/// Opens the update download address in response to a click and then hides the update screen.
	/// </summary>
	[Serializable]
	internal sealed class DownloadClickHandler<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit>
	{
	      public ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars = null;
	      public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	      public FSharpRef<FSharpList<IDisposable>> updateDispList = null;
	      /// <summary>
	      /// The address is captured when the handler is built, and it is checked only when a click
	      /// arrives.
	      /// </summary>
	      public string downloadURL = null;
	      [DebuggerNonUserCode]
	      internal DownloadClickHandler(ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<FSharpList<IDisposable>> updateDispList, string downloadURL)
	      {
	        this.winPars = winPars;
	        this.getContainer = getContainer;
	        this.updateDispList = updateDispList;
	        this.downloadURL = downloadURL;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs args)
	      {
	        // The Uri constructor throws for a relative or unparsable string, so such an address
	        // fails here before the check below runs.
	        Uri uriResult = new Uri(this.downloadURL);
	        // The address must be well formed and begin with "http", which lets both http and
	        // https through; anything else reaches the throw below.
	        if (uriResult.IsWellFormedOriginalString() && uriResult.OriginalString.StartsWith("http"))
	        {
	          this.winPars.openURL.Invoke(this.downloadURL);
	          // Hiding runs only after openURL returns, so an exception from openURL leaves the
	          // update screen showing.
	          ToolbarWindow.HideUpdateScreen<Key, NativeBitmapImage>(this.getContainer, this.updateDispList, null);
	          return null;
	        }
	        // The exception goes to whatever raised the click event, and no URL is opened.
	        throw new Exception("Download url was not well formed");
	      }
	}

	/// <summary>
	/// Hides the update screen on click without opening anything, going through the same
	/// HideUpdateScreen call as DownloadClickHandler.
	/// </summary>
	[Serializable]
	internal sealed class ClearDispListClickHandler<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    public FSharpRef<FSharpList<IDisposable>> updateDispList = null;
	    [DebuggerNonUserCode]
	    internal ClearDispListClickHandler(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<FSharpList<IDisposable>> updateDispList)
	      {
	        this.getContainer = getContainer;
	        this.updateDispList = updateDispList;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs args)
	      {
	        ToolbarWindow.HideUpdateScreen<Key, NativeBitmapImage>(this.getContainer, this.updateDispList, null);
	        return null;
	      }
	}
	/// <summary>
	/// Recolours the ignore text block whenever the button state changes.
	/// </summary>
	[Serializable]
	internal sealed class IgnoreButtonColorUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Microsoft.FSharp.Core.Unit>
	{
	    public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent = null;
	    [DebuggerNonUserCode]
	    internal IgnoreButtonColorUpdater(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent)
	      {
	        this.getContent = getContent;
	      }
	      public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState state)
	      {
	        // A state whose Tag is 1 gives dark gray; any other tag gives cyan.
	        ToolbarWindow.FindContent<Key, NativeBitmapImage>(this.getContent, "ignoreTextBlock").color.OnNext(state.Tag == 1 ? UIUtils.UIColors.darkGray : UIUtils.UIColors.cyan);
	        return null;
	      }
	}
	/// <summary>
	/// Runs when new update-screen info arrives and rebuilds the toolbar's update subscriptions for
	/// that info's download address.
	/// </summary>
	[Serializable]
	internal sealed class UpdateInfoHandler<Key, NativeBitmapImage> : FSharpFunc<ViewModel.UpdateScreenInfo, Microsoft.FSharp.Core.Unit>
	{
	    public ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars = null;
	    public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer = null;
	    public FSharpRef<bool> fitsOnRightVar = null;
	    public FSharpRef<FSharpList<IDisposable>> updateDispList = null;
	    [DebuggerNonUserCode]
	    internal UpdateInfoHandler(ToolbarWindow.CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> fitsOnRightVar, FSharpRef<FSharpList<IDisposable>> updateDispList)
	      {
	        this.winPars = winPars;
	        this.getContainer = getContainer;
	        this.fitsOnRightVar = fitsOnRightVar;
	        this.updateDispList = updateDispList;
	      }
	    public override Microsoft.FSharp.Core.Unit Invoke(ViewModel.UpdateScreenInfo updateInfo)
	      {
	        // fitsOnRightVar and updateDispList are passed as the shared cells, so the rebuilt
	        // subscriptions see the latest fit value and the current disposables list.
	        ToolbarWindow.RefreshToolbarSubscriptions<Key, NativeBitmapImage>(this.winPars, this.getContainer, this.fitsOnRightVar, this.updateDispList, updateInfo.downloadURL);
	        return null;
	      }
	}
	/// <summary>
	/// Asks the toolbar window to re-apply its top-most state; the incoming bool is ignored, so any
	/// change in it triggers a refresh.
	/// </summary>
	[Serializable]
	internal sealed class TopMostRefresher<Key> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
	{
	      public CrossPlatformUI.Window<Key> toolBarWindow = null;
	      [DebuggerNonUserCode]
	      internal TopMostRefresher(CrossPlatformUI.Window<Key> toolBarWindow)
	      {
	        this.toolBarWindow = toolBarWindow;
	      }
	      public override Microsoft.FSharp.Core.Unit Invoke(bool x)
	      {
	        // Pushes null, F# unit, because the subject only carries the signal and no value.
	        this.toolBarWindow.updateTopMost.OnNext(null);
	        return null;
	      }
	}
	/// <summary>
	/// Forwards each click-through flag to the toolbar window's clickThrough subject unchanged.
	/// </summary>
	[Serializable]
	internal sealed class ClickThroughUpdater<Key> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
	{
	      public CrossPlatformUI.Window<Key> toolBarWindow = null;
	      [DebuggerNonUserCode]
	      internal ClickThroughUpdater(CrossPlatformUI.Window<Key> toolBarWindow)
	      {
	        this.toolBarWindow = toolBarWindow;
	      }
	      public override Microsoft.FSharp.Core.Unit Invoke(bool clickThrough)
	      {
	        this.toolBarWindow.clickThrough.OnNext(clickThrough);
	        return null;
	      }
	}
}

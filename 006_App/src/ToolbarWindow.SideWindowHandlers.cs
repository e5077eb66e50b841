/*
 * Function objects that the toolbar's F# code uses to create, open and animate side windows, and
 * to push user actions onto reactive subjects. Window factories build a new side window on each
 * call, and Lazy fields delay that until a window is first needed. Opening goes through
 * ShowSideWindowHandler. It closes the window stored in a shared previousWindow reference cell
 * before recording and revealing the new one, so handlers built over the same cell keep at most
 * one side window recorded as open. UpgradeWindowInvoker chains these pieces: it forces the lazy
 * upgrade window, gets an opening handler for it and runs that handler with no parameters. Every
 * Unit result is returned as null, which is the F# unit value.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;

public static partial class ToolbarWindow {
	internal sealed partial class UpgradeSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> {
		/// <summary>
		/// Builds a new upgrade window from pars on every call, so a caller that wants a single
		/// instance must keep the result itself.
		/// </summary>
		public override SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> Invoke(Unit unitVar) {
			return new SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>(pars);
		}
	}

	/// <summary>
	/// Turns a subject into an F# callback: each call sends one notification on showBuyScreen to
	/// whichever subscribers the subject has at that moment, and later subscribers do not receive
	/// it.
	/// </summary>
	internal sealed class ShowBuyScreenHandler : FSharpFunc<Unit, Unit> {
		public Subject<Unit> showBuyScreen;

		internal ShowBuyScreenHandler(Subject<Unit> showBuyScreen) {
			this.showBuyScreen = showBuyScreen;
		}

		public override Unit Invoke(Unit value) {
			showBuyScreen.OnNext(value);
			return null;
		}
	}

	/// <summary>
	/// Publishes the callback function itself onto target, not its result. The function is not run
	/// here, so subscribers decide when to call it.
	/// </summary>
	internal sealed class FunctionPublisher : FSharpFunc<FSharpFunc<Unit, Unit>, Unit> {
		public Subject<FSharpFunc<Unit, Unit>> target;

		internal FunctionPublisher(Subject<FSharpFunc<Unit, Unit>> target) {
			this.target = target;
		}

		public override Unit Invoke(FSharpFunc<Unit, Unit> value) {
			target.OnNext(value);
			return null;
		}
	}

	internal sealed class AboutWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, SideWindows.AboutSideWindow<Key, NativeBitmapImage>> {
		public SideWindows.CreateAboutSideWindowParam<NativeBitmapImage> pars;

		internal AboutWindowFactory(SideWindows.CreateAboutSideWindowParam<NativeBitmapImage> pars) {
			this.pars = pars;
		}

		/// <summary>
		/// Creates a new about window each time, and every instance receives the same pars object.
		/// </summary>
		public override SideWindows.AboutSideWindow<Key, NativeBitmapImage> Invoke(Unit unitVar) {
			return new SideWindows.AboutSideWindow<Key, NativeBitmapImage>(pars);
		}
	}

	/// <summary>
	/// Does nothing. The shared Instance can be used wherever a callback is required but no action
	/// is wanted, without allocating a new object each time.
	/// </summary>
	internal sealed class NoOpHandler : FSharpFunc<Unit, Unit> {
		internal static readonly NoOpHandler Instance = new NoOpHandler();

		internal NoOpHandler() {
		}

		public override Unit Invoke(Unit _arg1) {
			return null;
		}
	}

	internal sealed class ShowDownGridHandler<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
		public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

		internal ShowDownGridHandler(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer) {
			this.getContainer = getContainer;
		}

		/// <summary>
		/// Looks up the container by its fixed key on every call instead of caching it, then makes
		/// it visible. This handler never hides it again.
		/// </summary>
		public override Unit Invoke(Unit unitVar0) {
			getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(true);
			return null;
		}
	}

	internal sealed class ShowSideWindowHandler<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<object>, Unit> {
		public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
		public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;
		public BehaviorSubject<double> sideWindowWidth;
		public BehaviorSubject<bool> canMenuFitRight;
		/// <summary>
		/// Reference cell shared with the other handlers; null contents, the F# None, means no side
		/// window is currently recorded as open.
		/// </summary>
		public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow;
		public SideWindows.SideWindowBase<Key, NativeBitmapImage> win;

		internal ShowSideWindowHandler(
			FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer,
			Subject<ToolbarButtonUtils.MenuButtons> buttonPressed,
			BehaviorSubject<double> sideWindowWidth,
			BehaviorSubject<bool> canMenuFitRight,
			FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow,
			SideWindows.SideWindowBase<Key, NativeBitmapImage> win
		) {
			this.getContainer = getContainer;
			this.buttonPressed = buttonPressed;
			this.sideWindowWidth = sideWindowWidth;
			this.canMenuFitRight = canMenuFitRight;
			this.previousWindow = previousWindow;
			this.win = win;
		}

		/// <summary>
		/// Order matters: the previous window is closed before win is recorded. If win is the
		/// window already open, it is closed and then reset and shown again.
		/// </summary>
		public override Unit Invoke(FSharpOption<object> @params) {
			buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
			var context = SynchronizationContext.Current;
			// A null option is F#'s None, so Close is called only when a window has been recorded.
			if (previousWindow.contents != null) {
				previousWindow.contents.Value.Close();
			}
			previousWindow.contents = FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>.Some(win);
			// Width is published before Reset and before the container becomes visible, so
			// subscribers already hold the new window's width when it appears.
			sideWindowWidth.OnNext(win.GetWidth());
			win.Reset(@params);
			Container<Key, NativeBitmapImage> windowContainer = getContainer.Invoke("windowContainer");
			Container<Key, NativeBitmapImage> windowContainerInner = getContainer.Invoke("windowContainerInner");
			windowContainer.visible.OnNext(true);
			// Only the current value of canMenuFitRight is read, so later changes do not affect an
			// animation that has already started.
			bool canFitRight = canMenuFitRight.Value;
			// Item1 of the container's current margin is used as the toolbar offset and as the
			// resting Left position.
			double toolbarWidthForWindowContainer = windowContainer.margin.Value.Item1;
			double windowWidth = win.GetWidth();
			// Concatenates either one or three animations, each lasting 280 ms with the shared
			// ease. The width always grows from 0 to windowWidth + 24. When the menu cannot fit on
			// the right, the container's Left also moves from windowWidth + 24 + offset to offset,
			// while the inner container moves from -(windowWidth + 24) to 0. For example, a width
			// of 300 and an offset of 50 give width 0 to 324, container Left 374 to 50, and inner
			// Left -324 to 0. The null options leave those optional settings unset.
			windowContainer.animate.OnNext(ListModule.Concat(ListModule.OfArray(
				new[] {
					ListModule.OfArray(
						new[] {
							new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(
								windowContainer, AnimationType.Width, FSharpOption<double>.Some(0d), windowWidth + 24d,
								null, TimeSpan.FromMilliseconds(280d), UIUtils.animationEase, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)
							)
						}
					),
					canFitRight ? FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty : ListModule.OfArray(
						new[] {
							new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(
								windowContainer, AnimationType.Left, FSharpOption<double>.Some(windowWidth + 24d + toolbarWidthForWindowContainer), toolbarWidthForWindowContainer,
								null, TimeSpan.FromMilliseconds(280d), UIUtils.animationEase, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)
							),
							new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(
								windowContainerInner, AnimationType.Left, FSharpOption<double>.Some(-windowWidth - 24d), 0d, null,
								TimeSpan.FromMilliseconds(280d), UIUtils.animationEase, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)
							)
						}
					)
				}
			)));
			return null;
		}
	}

	/// <summary>
	/// Passes each call unchanged to Inner and returns its result.
	/// </summary>
	internal sealed class ForwardingHandler : FSharpFunc<FSharpOption<object>, Unit> {
		public FSharpFunc<FSharpOption<object>, Unit> Inner;

		internal ForwardingHandler(FSharpFunc<FSharpOption<object>, Unit> inner) {
			this.Inner = inner;
		}

		public override Unit Invoke(FSharpOption<object> arg10) {
			return Inner.Invoke(arg10);
		}
	}

	/// <summary>
	/// Given an upgrade window, wraps the handler that CreateSideWindowHandler returns for it and
	/// the shared toolbar state in a ForwardingHandler. Each call produces a new handler.
	/// </summary>
	internal sealed class UpgradeHandlerFactory<Key, NativeBitmapImage> : FSharpFunc<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>, FSharpFunc<FSharpOption<object>, Unit>> {
		public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
		public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;
		public BehaviorSubject<double> sideWindowWidth;
		public BehaviorSubject<bool> canMenuFitRight;
		public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow;

		internal UpgradeHandlerFactory(
			FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer,
			Subject<ToolbarButtonUtils.MenuButtons> buttonPressed,
			BehaviorSubject<double> sideWindowWidth,
			BehaviorSubject<bool> canMenuFitRight,
			FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow
		) {
			this.getContainer = getContainer;
			this.buttonPressed = buttonPressed;
			this.sideWindowWidth = sideWindowWidth;
			this.canMenuFitRight = canMenuFitRight;
			this.previousWindow = previousWindow;
		}

		public override FSharpFunc<FSharpOption<object>, Unit> Invoke(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> arg00) {
			FSharpFunc<FSharpOption<object>, Unit> handler = CreateSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, arg00);
			return new ForwardingHandler(handler);
		}
	}

	internal sealed class UpgradeWindowInvoker<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
		public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
		public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;
		public BehaviorSubject<double> sideWindowWidth;
		public BehaviorSubject<bool> canMenuFitRight;
		public FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow;
		/// <summary>
		/// Reading Value creates the upgrade window on first use, and later calls reuse that same
		/// instance.
		/// </summary>
		public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;

		internal UpgradeWindowInvoker(
			FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer,
			Subject<ToolbarButtonUtils.MenuButtons> buttonPressed,
			BehaviorSubject<double> sideWindowWidth,
			BehaviorSubject<bool> canMenuFitRight,
			FSharpRef<FSharpOption<SideWindows.SideWindowBase<Key, NativeBitmapImage>>> previousWindow,
			Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow
		) {
			this.getContainer = getContainer;
			this.buttonPressed = buttonPressed;
			this.sideWindowWidth = sideWindowWidth;
			this.canMenuFitRight = canMenuFitRight;
			this.previousWindow = previousWindow;
			this.upgradeWindow = upgradeWindow;
		}

		/// <summary>
		/// Builds a new factory on every call, then opens the upgrade window with null, the F#
		/// None, as its parameters.
		/// </summary>
		public override Unit Invoke(Unit unitVar0) {
			var factory = new UpgradeHandlerFactory<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow);
			return factory.Invoke(upgradeWindow.Value).Invoke(null);
		}
	}

	internal sealed partial class AttachSideWindows<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
		public FSharpFunc<string, BehaviorSubject<Content<Key, NativeBitmapImage>[]>> getChildren;
		/// <summary>
		/// Each side window is held in a Lazy, so none is built until its Value is first read.
		/// </summary>
		public Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController;
		public Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpWindow;
		public Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow;
		public Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow;

		internal AttachSideWindows(
			FSharpFunc<string, BehaviorSubject<Content<Key, NativeBitmapImage>[]>> getChildren,
			Lazy<SideWindows.SettingsSideWindow<NativeBitmapImage, Key>> settingsWindowController,
			Lazy<SideWindows.HelpSideWindow<Key, NativeBitmapImage>> helpWindow,
			Lazy<SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>> upgradeWindow,
			Lazy<SideWindows.AboutSideWindow<Key, NativeBitmapImage>> aboutWindow
		) {
			this.getChildren = getChildren;
			this.settingsWindowController = settingsWindowController;
			this.helpWindow = helpWindow;
			this.upgradeWindow = upgradeWindow;
			this.aboutWindow = aboutWindow;
		}
	}
}

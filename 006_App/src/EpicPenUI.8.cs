/*
 * Wraps toolbar-window behaviour in FSharpFunc objects that capture the state they need: handlers
 * for mouse clicks, screen-info updates, DPI changes, scaling, topmost refresh and click-through.
 * DpiWindowHook turns a window message into a (scale, rectangle) pair pushed into a Subject, and
 * DpiChangedHandler accepts pairs of that same type and forwards them, with the shared uiScale
 * subject and currentScale cell, to aiv. Several handlers hold the same ToolBarWindow and
 * FSharpRef cells, so a value written through a cell by one handler is seen by every other holder
 * of it. Each Invoke returns null, the Unit value, after its side effect.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static ViewModel.ahm;
using static ToolbarButtons;

public static partial class EpicPenUI
{
	internal sealed partial class kx : FSharpFunc<MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>
	{
		/// <summary>
		/// The event arguments are ignored; only the window and the shared clickDisp cell reach
		/// ait.
		/// </summary>
		public override Microsoft.FSharp.Core.Unit Invoke(MouseButtonEventArgs x)
		{
			ait(this.toolBarWindow, this.clickDisp, (Microsoft.FSharp.Core.Unit) null);
			return (Microsoft.FSharp.Core.Unit) null;
		}
	}

	/// <summary>
	/// Holds the cells themselves rather than their values, so aiu can read and replace
	/// fitsOnRightVar and clickDisp and every other holder of those cells sees the change.
	/// </summary>
	[Serializable]
	internal sealed class ScreenInfoUpdatedHandler : FSharpFunc<UpdateScreenInfo, Microsoft.FSharp.Core.Unit>
	{
		public ToolBarWindow toolBarWindow;
		public FSharpRef<bool> fitsOnRightVar;
		public FSharpRef<FSharpOption<IDisposable>> clickDisp;
		public TranslateTransform transform;

		[DebuggerNonUserCode]
		internal ScreenInfoUpdatedHandler(ToolBarWindow toolBarWindow, FSharpRef<bool> fitsOnRightVar, FSharpRef<FSharpOption<IDisposable>> clickDisp, TranslateTransform transform)
		{
			this.toolBarWindow = toolBarWindow;
			this.fitsOnRightVar = fitsOnRightVar;
			this.clickDisp = clickDisp;
			this.transform = transform;
		}

		public override Microsoft.FSharp.Core.Unit Invoke(UpdateScreenInfo updateInfo)
		{
			// Only the arz part of the update is passed on.
			aiu(this.toolBarWindow, this.fitsOnRightVar, this.clickDisp, this.transform, updateInfo.arz);
			return (Microsoft.FSharp.Core.Unit) null;
		}
	}

	[Serializable]
	internal sealed class TopmostRefresher : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
	{
		public ToolBarWindow toolBarWindow;

		[DebuggerNonUserCode]
		internal TopmostRefresher(ToolBarWindow toolBarWindow)
		{
			this.toolBarWindow = toolBarWindow;
		}

		/// <summary>
		/// The pressed flag is ignored; every call re-asserts topmost.
		/// </summary>
		public override Microsoft.FSharp.Core.Unit Invoke(bool pressed)
		{
			// Writing false first makes the next write a real change, so WPF applies topmost again
			// even when the window already was topmost.
			this.toolBarWindow.Topmost = false;
			this.toolBarWindow.Topmost = true;
			return (Microsoft.FSharp.Core.Unit) null;
		}
	}

	[Serializable]
	internal sealed class ClickThroughSetter : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
	{
		/// <summary>
		/// The window handle passed to the setWindowLong function on each call.
		/// </summary>
		public nint hwnd;

		[DebuggerNonUserCode]
		internal ClickThroughSetter(nint hwnd)
		{
			this.hwnd = hwnd;
		}

		public override Microsoft.FSharp.Core.Unit Invoke(bool enabled)
		{
			// Enabled sets bit 32 on the stored extendedStyle value; disabled writes the stored
			// value back unchanged.
			if (enabled)
			{
				FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>> value = setWindowLong.contents;
				// F# represents None as null, so when no setWindowLong function has been stored
				// the call does nothing.
				if (null == value)
				{
					return (Microsoft.FSharp.Core.Unit) null;
				}
				FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>> fsharpOption = value;
				FSharpFunc<Tuple<nint, int, int>, int> fsharpFunc = fsharpOption.Value;
				// The returned int is not used; the write is made with index -20.
				int num = fsharpFunc.Invoke(new Tuple<nint, int, int>(this.hwnd, -20, extendedStyle.contents.Value | 32));
				return (Microsoft.FSharp.Core.Unit) null;
			}
			FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>> value1 = setWindowLong.contents;
			if (null == value1)
			{
				return (Microsoft.FSharp.Core.Unit) null;
			}
			FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>> fsharpOption1 = value1;
			FSharpFunc<Tuple<nint, int, int>, int> fsharpFunc1 = fsharpOption1.Value;
			// OR with 0 leaves the stored style as it is, so bit 32 is set only when it is part of
			// extendedStyle itself.
			int num1 = fsharpFunc1.Invoke(new Tuple<nint, int, int>(this.hwnd, -20, extendedStyle.contents.Value | 0));
			return (Microsoft.FSharp.Core.Unit) null;
		}
	}

	[Serializable]
	internal sealed class DpiChangedHandler : FSharpFunc<Tuple<double, FSharpOption<_RECT>>, Microsoft.FSharp.Core.Unit>
	{
		public BehaviorSubject<double> uiScale;
		public ToolBarWindow toolBarWindow;
		public FSharpRef<double> currentScale;

		[DebuggerNonUserCode]
		internal DpiChangedHandler(BehaviorSubject<double> uiScale, ToolBarWindow toolBarWindow, FSharpRef<double> currentScale)
		{
			this.uiScale = uiScale;
			this.toolBarWindow = toolBarWindow;
			this.currentScale = currentScale;
		}

		/// <summary>
		/// aiv receives the scale and the optional rectangle unchanged, together with the shared
		/// uiScale subject and currentScale cell.
		/// </summary>
		public override Microsoft.FSharp.Core.Unit Invoke(Tuple<double, FSharpOption<_RECT>> tupledArg)
		{
			aiv(this.uiScale, this.toolBarWindow, this.currentScale, tupledArg);
			return (Microsoft.FSharp.Core.Unit) null;
		}
	}

	[Serializable]
	internal sealed class ScaleApplier : FSharpFunc<double, Microsoft.FSharp.Core.Unit>
	{
		public ToolBarWindow toolBarWindow;

		[DebuggerNonUserCode]
		internal ScaleApplier(ToolBarWindow toolBarWindow)
		{
			this.toolBarWindow = toolBarWindow;
		}

		public override Microsoft.FSharp.Core.Unit Invoke(double scale)
		{
			// The layout scale and the window size change together; for scale 1.5 the window
			// becomes 1692 by 1027.5.
			this.toolBarWindow.rootGrid.LayoutTransform = (Transform) new ScaleTransform(scale, scale);
			this.toolBarWindow.Width = 1128.0 * scale;
			this.toolBarWindow.Height = 685.0 * scale;
			return (Microsoft.FSharp.Core.Unit) null;
		}
	}

	/// <summary>
	/// Holds the Subject into which window-message handling publishes (scale, rectangle) pairs;
	/// Invoke has the shape of a window message hook.
	/// </summary>
	[CompilationMapping((Microsoft.FSharp.Core.SourceConstructFlags) 6)]
	[Serializable]
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[SpecialName]
	internal sealed class DpiWindowHook
	{
		public Subject<Tuple<double, FSharpOption<_RECT>>> onStartAndDPIChangeSubject;

		public DpiWindowHook(Subject<Tuple<double, FSharpOption<_RECT>>> onStartAndDPIChangeSubject)
		{
			this.onStartAndDPIChangeSubject = onStartAndDPIChangeSubject;
		}

		internal nint Invoke(nint hwnd, int msg, IntPtr wParam, nint lParam, ref bool handled)
		{
			// Every other message is left unhandled and still returns zero.
			if (msg == 736)
			{
				// The high 16 bits of wParam are divided by 96; a high word of 144 gives a scale
				// of 1.5.
				double num = (double) (wParam.ToInt64() >> 16) / 96.0;
				_RECT structure = (_RECT) Marshal.PtrToStructure(lParam, typeof (_RECT));
				((SubjectBase<Tuple<double, FSharpOption<_RECT>>>) this.onStartAndDPIChangeSubject).OnNext(new Tuple<double, FSharpOption<_RECT>>(num, FSharpOption<_RECT>.Some(structure)));
				// Marks the message as handled so later hooks in the chain do not process it.
				handled = true;
			}
			return IntPtr.Zero;
		}
	}

	[Serializable]
	internal sealed partial class le : FSharpFunc<RoutedEventArgs, Microsoft.FSharp.Core.Unit>
	{
		public ToolsViewModel toolsViewModel;
		public SettingsViewModel settingsViewModel;
		public AboutViewModel aboutViewModel;
		public UpgradeViewModel upgradeViewModel;
		public FSharpRef<FSharpList<IDisposable>> disposables;
		public BehaviorSubject<double> uiScale;
		public ToolBarWindow toolBarWindow;
		public Subject<MenuButtons> buttonPressed;
		public Subject<MenuButtons> buttonHovered;

		/// <summary>
		/// Only stores the view models, the shared disposables list cell, the scale subject, the
		/// window and the menu button subjects; nothing is subscribed or started here.
		/// </summary>
		[DebuggerNonUserCode]
		internal le(ToolsViewModel toolsViewModel, SettingsViewModel settingsViewModel, AboutViewModel aboutViewModel, UpgradeViewModel upgradeViewModel, FSharpRef<FSharpList<IDisposable>> disposables, BehaviorSubject<double> uiScale, ToolBarWindow toolBarWindow, Subject<MenuButtons> buttonPressed, Subject<MenuButtons> buttonHovered)
		{
			this.toolsViewModel = toolsViewModel;
			this.settingsViewModel = settingsViewModel;
			this.aboutViewModel = aboutViewModel;
			this.upgradeViewModel = upgradeViewModel;
			this.disposables = disposables;
			this.uiScale = uiScale;
			this.toolBarWindow = toolBarWindow;
			this.buttonPressed = buttonPressed;
			this.buttonHovered = buttonHovered;
		}
	}
}

/*
 * Closure objects for a settings side window, each an F# function invoked by Rx subscriptions. The
 * hotkey picker subscriber receives an optional picker request. On Some it shows the picker grid,
 * suspends the app's hotkeys and wires five subscriptions that share ref cells and return their
 * disposables. On None it hides the grid, resumes hotkeys and returns no subscriptions. The
 * remaining classes are small handlers for checkbox colours, visibility flags, layout widths and
 * margins, value relays, key equality and chaining two functions.
 */
namespace ButtonBindings
{
	using EpicPenCommonUtils;
	using Microsoft.FSharp.Collections;
	using Microsoft.FSharp.Control;
	using Microsoft.FSharp.Core;
	using System;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using System.Reactive.Subjects;
	using UIStrings = UIStrings.Strings;
	using ViewModel;

	internal static partial class ButtonBindingHelpers
	{
		/// <summary>
		/// Turns an optional picker request into the list of subscriptions that drive the picker
		/// while it is open. The request holds localized title strings, the key source and an
		/// action to run after a change. On None it returns an empty list.
		/// </summary>
		[Serializable]
		internal sealed class HotkeyPickerSubscriber<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>, FSharpList<IDisposable>>
		{
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			/// <summary>
			/// Supplies the pair of key lists currently held down; the picker maps it to
			/// keysChanged and also combines it with the disabled-key stream.
			/// </summary>
			public BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;

			/// <summary>
			/// Emits a key list together with a key when a valid combination is pressed; each
			/// emission is routed through the modifier updater and then the update action.
			/// </summary>
			public Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed;

			public override FSharpList<IDisposable> Invoke(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o)
			{
				// Set layout onto True value -> visible
				@this.getContainer.Invoke("hotkeyPickerGrid").visible.OnNext(FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>.get_IsSome(o));
				{
					// Initialize subscriptions
					FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> o2 = o;
					// F# represents None as null, so this null test is the Some case.
					if (o2 != null)
					{
						FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> _arg1 = o2;
						FSharpList<Tuple<Lang, string>> strings = _arg1.Value.Item1;
						BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> keySource = _arg1.Value.Item2;
						FSharpFunc<Unit, Unit> updateAction = _arg1.Value.Item3;

						// don't allow any other hotkeys to be pressed while this window is open
						@this.pars.AppHotkeyObj.HotkeysTemporailySuspended.OnNext(true);

						// Read once when the picker opens, so animate keeps this snapshot's flag
						// even if keySource later emits a different third item.
						Tuple<Key, FSharpList<Key>, bool> _arg3 = keySource.Value;

						bool animate = _arg3.Item3;

						IObservable<bool> keysChanged = FSharp.Control.Reactive.ObservableModule.map(FirstListEmptyCheck<Key>.SharedEmptyCheck, pressedKeys);

						// Starts false and is shared by reference with the dismiss handler, which
						// may change it across clicks.
						FSharpRef<bool> isFirst = Operators.Ref(false);

						// Mutable cell seeded with the key source's current value; the text
						// updater and the dismiss handler hold the same cell, so a write by one is
						// seen by the other.
						FSharpRef<Tuple<Key, FSharpList<Key>, bool>> setKeys = Operators.Ref(keySource.Value);

						IObservable<Tuple<Key, FSharpList<Key>, bool>> disabledKeys = FSharp.Control.Reactive.ObservableModule.map(HotkeyDisabler<Key>.SharedDisabler, keySource);

						// combineLatest only emits once both inputs have a value; both derive from
						// BehaviorSubjects, so the first pair arrives as soon as it is subscribed.
						IObservable<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>> combinedKeys = FSharp.Control.Reactive.ObservableModule.combineLatest(pressedKeys, disabledKeys);

						// distinctUntilChanged drops a combined value equal to the previous one,
						// so the text updater runs only when the pressed or disabled keys actually
						// change.
						IDisposable c = Utils.robustSubscribe<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>>>(new HotkeyTextUpdater<NativeBitmapImage, Key>(@this, animate, setKeys), FSharp.Control.Reactive.ObservableModule.distinctUntilChanged(combinedKeys));

						// Releasing the mouse on the OK button runs the dismiss handler with the
						// key source, update action and both shared cells.
						IDisposable I = Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new DismissClickHandler<NativeBitmapImage, Key>(@this, keySource, updateAction, isFirst, setKeys), @this.getContainer.Invoke("setHotkeyOkayButton").mouseUp);

						IDisposable J = UIUtils.langSubscribe(new PickerTitleUpdater<NativeBitmapImage, Key>(@this, strings), @this.pars.CurrentLang);

						// The OK button style depends on both whether keys have changed and the
						// button's hover or press state, so it restyles when either changes.
						IDisposable K = Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new OkayButtonStyleUpdater<NativeBitmapImage, Key>(@this), FSharp.Control.Reactive.ObservableModule.combineLatest<bool, UIUtils.ButtonState>(keysChanged, UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(@this.getContainer.Invoke("setHotkeyOkayButton"))));

						// Each valid combination first updates keySource, then runs updateAction.
						IDisposable L = Utils.robustSubscribe<Tuple<FSharpList<Key>, Key>>(new ComposedKeyComboHandler<Key>(new HotkeyModifierUpdater<Key>(keySource), updateAction), validKeyComboPressed);
						// Returned in the order text, dismiss, title, button style, combo handler.
						return FSharpList<IDisposable>.Cons(c, FSharpList<IDisposable>.Cons(I, FSharpList<IDisposable>.Cons(J, FSharpList<IDisposable>.Cons(K, FSharpList<IDisposable>.Cons(L, FSharpList<IDisposable>.Empty)))));
					}

					// picker is closed -> resume hotkeys
					@this.pars.AppHotkeyObj.HotkeysTemporailySuspended.OnNext(false);

					// This branch runs on every None, so hotkeys are resumed even if no picker was
					// open before.
					return FSharpList<IDisposable>.Empty;
				}
			}
		}


		[Serializable]
		internal sealed class ContentMarginSetter<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
		{
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			/// <summary>
			/// The showOnRight argument is not read; the margin is the same either way.
			/// </summary>
			public override Unit Invoke(bool showOnRight)
			{
				// The first and third margin entries are 12 and the others 0.
				CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(@this.settingsWindow).margin.OnNext(new Tuple<double, double, double, double>(12.0, 0.0, 12.0, 0.0));
				return null;
			}
		}

		[Serializable]
		internal sealed class CrossVisibilityToggle : FSharpFunc<bool, Unit>
		{
			public bool flipVal;

			public BehaviorSubject<bool> crossVisible;

			internal CrossVisibilityToggle(bool flipVal, BehaviorSubject<bool> crossVisible)
			{
				this.flipVal = flipVal;
				this.crossVisible = crossVisible;
			}

			public override Unit Invoke(bool ticked)
			{
				// flipVal inverts the checkbox state; e.g. flipVal true with ticked true sends
				// false.
				bool val = flipVal ? (!ticked) : ticked;
				crossVisible.OnNext(val);
				return null;
			}
		}

		[Serializable]
		internal sealed class CheckBoxBackgroundUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
		{
			public bool proOnly;

			public CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxContainer;

			internal CheckBoxBackgroundUpdater(bool proOnly, CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxContainer)
			{
				this.proOnly = proOnly;
				this.checkBoxContainer = checkBoxContainer;
			}

			/// <summary>
			/// Picks the checkbox background from ticked state, proOnly and button state. Ticked
			/// boxes, and unticked boxes that are not proOnly, are grey 184 when idle and 204 when
			/// hovered or in any other state. An unticked proOnly box is dark grey whatever its
			/// button state.
			/// </summary>
			public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
			{
				var th = tupledArg.Item1;
				var bs = tupledArg.Item2;
				var isTick = new Tuple<bool, bool, UIUtils.ButtonState>(th, proOnly, bs);

				if (isTick.Item1)
				{
					if (isTick.Item3.IsIdle)
					{
						checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 184, 184, 184)));
						return null;
					}
					else if (isTick.Item3.IsHovered)
					{
						checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
						return null;
					}
					else
					{
						checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
						return null;
					}
				}
				else
				{
					// Reached only when not ticked; proOnly then decides between the state-based
					// greys and the fixed dark grey.
					if (!isTick.Item2)
					{
						if (isTick.Item3.IsIdle)
						{
							checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 184, 184, 184)));
							return null;
						}
						else if (isTick.Item3.IsHovered)
						{
							checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
							return null;
						}
						else
						{
							checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 204, 204, 204)));
							return null;
						}
					}
					else
					{
						checkBoxContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.darkGray));
						return null;
					}
				}
			}
		}

		[Serializable]
		internal sealed class ProOnlyEnabledFilter<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, bool>
		{
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			public bool proOnly;

			/// <summary>
			/// Lets a click through when the option is not proOnly, or when IsPro's current value
			/// is true at the time of the click.
			/// </summary>
			public override bool Invoke(CrossPlatformUI.MouseArgs _arg3)
			{
				if (proOnly)
				{
					return @this.pars.IsPro.Value;
				}

				return true;
			}
		}

		[Serializable]
		internal sealed class BoolValueToggler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
		{
			public BehaviorSubject<bool> boolVal;

			internal BoolValueToggler(BehaviorSubject<bool> boolVal)
			{
				this.boolVal = boolVal;
			}

			public override Unit Invoke(CrossPlatformUI.MouseArgs _arg4)
			{
				// Sends the negation of the value held now; e.g. true becomes false.
				boolVal.OnNext((!boolVal.Value));
				return null;
			}
		}

		[Serializable]
		internal sealed class OptionalDoubleSender : FSharpFunc<FSharpOption<double>, Unit>
		{
			public BehaviorSubject<FSharpOption<double>> objectArg;

			internal OptionalDoubleSender(BehaviorSubject<FSharpOption<double>> objectArg)
			{
				this.objectArg = objectArg;
			}

			/// <summary>
			/// Forwards the optional value unchanged into the subject, None included.
			/// </summary>
			public override Unit Invoke(FSharpOption<double> arg00)
			{
				objectArg.OnNext(arg00);
				return null;
			}
		}

		[Serializable]
		internal sealed class OptionalDoubleRelay : FSharpFunc<FSharpOption<double>, Unit>
		{
			public BehaviorSubject<FSharpOption<double>> objectArg;

			internal OptionalDoubleRelay(BehaviorSubject<FSharpOption<double>> objectArg)
			{
				this.objectArg = objectArg;
			}

			/// <summary>
			/// Same forwarding as OptionalDoubleSender, to the subject given to this instance.
			/// </summary>
			public override Unit Invoke(FSharpOption<double> arg00)
			{
				objectArg.OnNext(arg00);
				return null;
			}
		}

		[Serializable]
		internal sealed class LocalizedTextBlockUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
		{
			public CrossPlatformUI.TextBlock textBlock;

			internal LocalizedTextBlockUpdater(CrossPlatformUI.TextBlock textBlock)
			{
				this.textBlock = textBlock;
			}

			public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
			{
				// Always shows the settings_proonly strings; getStr chooses the text from that
				// list of language and string pairs.
				textBlock.text.OnNext(getStr.Invoke(UIStrings.settings_proonly));
				return null;
			}
		}

		[Serializable]
		internal sealed class GridVisibilityInverter<c, d> : FSharpFunc<bool, Unit>
		{
			public CrossPlatformUI.Container<c, d> grid;

			internal GridVisibilityInverter(CrossPlatformUI.Container<c, d> grid)
			{
				this.grid = grid;
			}

			public override Unit Invoke(bool isPro)
			{
				// The grid is shown only when isPro is false.
				grid.visible.OnNext((!(isPro)));
				return null;
			}
		}

		[Serializable]
		internal sealed class GridLayoutUpdater<c, d> : FSharpFunc<Tuple<double, double>, Unit>
		{
			public double topMargin;

			public CrossPlatformUI.Container<c, d> grid;

			public CrossPlatformUI.Container<c, d> textBlockGrid;

			internal GridLayoutUpdater(double topMargin, CrossPlatformUI.Container<c, d> grid, CrossPlatformUI.Container<c, d> textBlockGrid)
			{
				this.topMargin = topMargin;
				this.grid = grid;
				this.textBlockGrid = textBlockGrid;
			}

			/// <summary>
			/// Both grids are 16 wider than the measured width. The left margin is 260 - width - 32
			/// + 225; e.g. width 100 gives width 116 and left margin 353, with topMargin as the
			/// second entry.
			/// </summary>
			public override Unit Invoke(Tuple<double, double> tupledArg)
			{
				double width = tupledArg.Item1;
				double height = tupledArg.Item2;
				grid.width.OnNext(FSharpOption<double>.Some(width + 16.0));
				textBlockGrid.width.OnNext(FSharpOption<double>.Some(width + 16.0));
				grid.margin.OnNext(new Tuple<double, double, double, double>(260.0 - width - 32.0 + 225.0, topMargin, 0.0, 0.0));
				return null;
			}
		}

		[Serializable]
		internal sealed class KeyEqualityPredicate<Key> : FSharpFunc<Key, bool>
		{
			public Key x;

			internal KeyEqualityPredicate(Key x)
			{
				this.x = x;
			}

			public override bool Invoke(Key y)
			{
				// Uses F# generic equality, so structural types compare by value rather than by
				// reference.
				return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(x, y);
			}
		}

		[Serializable]
		internal sealed class ComposedKeyComboHandler<Key> : FSharpFunc<Tuple<FSharpList<Key>, Key>, Unit>
		{
			public FSharpFunc<Tuple<FSharpList<Key>, Key>, Unit> func1;

			public FSharpFunc<Unit, Unit> func2;

			internal ComposedKeyComboHandler(FSharpFunc<Tuple<FSharpList<Key>, Key>, Unit> func1, FSharpFunc<Unit, Unit> func2)
			{
				this.func1 = func1;
				this.func2 = func2;
			}

			public override Unit Invoke(Tuple<FSharpList<Key>, Key> x)
			{
				// func1 runs first and its unit result is passed to func2, so the keySource update
				// happens before the update action.
				return func2.Invoke(func1.Invoke(x));
			}
		}
	}
}

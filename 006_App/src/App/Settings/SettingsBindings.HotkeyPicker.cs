/*
 * Function objects for a settings window's hotkey picker. Key events arrive as arrays of modifier
 * and normal keys, and PressedKeysUpdater filters them into a BehaviorSubject of two lists. From
 * there ValidKeyComboEmitter forwards complete combinations, and HotKeyDisplayUpdater redraws the
 * prompt and stores a candidate hotkey in a shared ref cell. HotKeyConfirmHandler reads that cell
 * on click, commits it to the hotkey subject, clears the suspension flag and dismisses the picker.
 * PressKeyComboObservableFactory turns the show flag into optional picker data, and the other
 * classes set grid heights, margins and localized texts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
using static UIUtils;
using Strs = UIStrings.Strings;
using Lang = ViewModel.Lang;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;

namespace App.Settings
{
	internal static partial class SettingsBindings
	{
		internal sealed partial class PartialSettingsUIBuilder<NativeBitmapImage, Key> : FSharpFunc <FSharpList<Tuple<SideWindows.SettingsWindowRow<Key>, bool>>
					 , FSharpFunc<BehaviorSubject<double>
					 , FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>
					 , Tuple<IObservable<double>
					 , FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>>>
		{
			/// <summary>
			/// Holds a curried builder whose second argument is typed IObservable&lt;double&gt;,
			/// while this class's own second argument is a BehaviorSubject&lt;double&gt;.
			/// </summary>
			[DebuggerNonUserCode]
			internal PartialSettingsUIBuilder (FSharpFunc<FSharpList<Tuple<SideWindows.SettingsWindowRow<Key>, bool>>, FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>>> buildSettingsUI) 
			{
				this.buildSettingsUI = buildSettingsUI;
			}

			public override FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> Invoke(FSharpList<Tuple<SideWindows.SettingsWindowRow<Key>, bool>> arg00)
			{
				// Applies only the row list; the remaining curried arguments are supplied later
				// through the wrapper.
				FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> clo1 = this.buildSettingsUI.Invoke(arg00);

				// The partially applied builder is wrapped rather than returned directly, so the
				// caller's next argument goes to HeightAwareSettingsUI.
				return new HeightAwareSettingsUI<NativeBitmapImage, Key>(clo1);
			}
		}

		[Serializable]
		internal sealed class GeneralGridHeightSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
		{
		    internal GeneralGridHeightSetter(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
		    {
		        this.@this = @this;
		    }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			public override Unit Invoke(double h)
			{
				// The grid gets exactly h, wrapped in Some; the container lookup is by string key.
				this.@this.getContainer.Invoke("standardGeneralGrid").height.OnNext(FSharpOption<double>.Some(h));
				// The parent is kept 24 units taller than the grid, e.g. h = 300 gives the parent
				// 324.
				this.@this.getContainer.Invoke("standardGeneralGridParent").height.OnNext(FSharpOption<double>.Some(h + 24.0));

				// Null is the value of F# unit, so returning it means the side effects are the
				// whole result.
				return null;
			}
		}

		[Serializable]
		internal sealed class ContainerMarginSetter : FSharpFunc<double, Unit>
		{
			public Container<object, object> container;

			[DebuggerNonUserCode]
			internal ContainerMarginSetter (Container<object, object> container) 
			{
				this.container = container;
			}

			public override Unit Invoke(double off)
			{
				// Only the second of the four margin components varies; the other three are always
				// zero.
				container.margin.OnNext(new Tuple<double, double, double, double>(0.0, off, 0.0, 0.0));

				return null;
			}
		}

		[Serializable]
		internal sealed class EmptyKeyListPairHandler<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, Unit>
		{
			[DebuggerNonUserCode]
			internal EmptyKeyListPairHandler () 
			{
			}

			public override Unit Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> keys)
			{
				// Ignores the keys; the subscription only keeps the key listener running.
				return null;
			}

			/// <summary>
			/// Stateless, so one shared instance per Key type serves every subscription.
			/// </summary>
			internal static readonly EmptyKeyListPairHandler<Key> Instance = new EmptyKeyListPairHandler<Key>();
		}

		[Serializable]
		internal sealed class KeyToStringConverter<Key> : FSharpFunc<Key, string>
		{
			[DebuggerNonUserCode]
			internal KeyToStringConverter () 
			{
			}

			public override string Invoke(Key k)
			{
				Key          k1 = k;

						// Converts with the key's own ToString, so the result depends entirely on
						// Key's override.
						return k1.ToString();
			}
			internal static readonly KeyToStringConverter<Key> Instance = new KeyToStringConverter<Key>();
		}

		[Serializable]
		internal sealed class KeyNameConverter<Key> : FSharpFunc<Key, string>
		{
			[DebuggerNonUserCode]
			internal KeyNameConverter () 
			{
			}

			public override string Invoke(Key k)
			{
				Key          k1 = k;

						// Same conversion as KeyToStringConverter; it is kept as a separate
						// singleton with its own name.
						return k1.ToString();
			}
			internal static readonly KeyNameConverter<Key> Instance = new KeyNameConverter<Key>();
		}

		[Serializable]
		internal sealed class ValidHotKeyPredicate<NativeBitmapImage, Key> : FSharpFunc<Key, bool>
		{
		    internal ValidHotKeyPredicate(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
		    {
		        this.@this = @this;
		    }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			/// <summary>
			/// Used to filter normal keys for the text of the pressed-keys message.
			/// </summary>
			public override bool Invoke(Key key)
			{
				return this.@this.isValidHotKey(key);
			}
		}

		[Serializable]
		internal sealed class ValidHotKeyComboPredicate<NativeBitmapImage, Key> : FSharpFunc<Key, bool>
		{
		    internal ValidHotKeyComboPredicate(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
		    {
		        this.@this = @this;
		    }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			/// <summary>
			/// Applies the same isValidHotKey check as ValidHotKeyPredicate, but to the list that
			/// is published.
			/// </summary>
			public override bool Invoke(Key key)
			{
				return this.@this.isValidHotKey(key);
			}
		}

		[Serializable]
		internal sealed class PressedKeysUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<Key[], Key[]>, Unit>
		{
		    internal PressedKeysUpdater(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys)
		    {
		        this.@this = @this;
		        this.pressedKeys = pressedKeys;
		    }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			public BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;

			/// <summary>
			/// Takes modifiers and normal keys as arrays and republishes them as F# lists on
			/// pressedKeys.
			/// </summary>
			public override Unit Invoke(Tuple<Key[], Key[]> tupledArg)
			{
				Key[]          mods = tupledArg.Item1;
				Key[]          norms = tupledArg.Item2;
				// Modifiers are all stringified without filtering.
				string         s1 = string.Join(",", mods.Select<Key, string>(KeyToStringConverter<Key>.Instance.Invoke));
				// Normal keys that fail isValidHotKey are left out of this text.
				string         s2 = string.Join(",", norms.Where<Key>(new ValidHotKeyPredicate<NativeBitmapImage, Key>(this.@this).Invoke).Select<Key, string>(KeyNameConverter<Key>.Instance.Invoke));
				PrintfFormat<string
								 , Unit
								 , string
								 , string
								 , Tuple<string, string>> fsFormat6 = new PrintfFormat<string
								 , Unit
								 , string
								 , string
								 , Tuple<string, string>>("pars.window.pressedKeys: %P() -- %P()", new object[] {s1, s2}, null);
				string         lhs = PrintfModule.PrintFormatToStringThen<string>(fsFormat6);

				// Modifiers pass through unchanged and in order, while normal keys are filtered by
				// isValidHotKey and deduplicated, keeping first occurrences. For example, valid
				// norms [K, K, J] become [K, J].
				pressedKeys.OnNext(new Tuple<FSharpList<Key>, FSharpList<Key>>(ListModule.OfArray<Key>(mods), ListModule.OfSeq<Key>(((IEnumerable<Key>) norms).Where<Key>(new ValidHotKeyComboPredicate<NativeBitmapImage, Key>(this.@this).Invoke).Distinct<Key>())));

				return null;
			}
		}

		[Serializable]
		internal sealed class ValidKeyComboEmitter<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, Unit>
		{
			public Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed;

			[DebuggerNonUserCode]
			internal ValidKeyComboEmitter (Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed) 
			{
				this.validKeyComboPressed = validKeyComboPressed;
			}

			public override Unit Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> tupledArg)
			{
				FSharpList<Key>          mods = tupledArg.Item1;
				FSharpList<Key>          norms = tupledArg.Item2;
				// Emits only when at least one modifier and one normal key are held. A lone
				// modifier or a lone normal key produces nothing.
				if ((mods.Length > 0) && (norms.Length > 0))
				{
					// Only the first normal key is sent, e.g. mods [M] with norms [K, J] emits (M,
					// K).
					validKeyComboPressed.OnNext(new Tuple<FSharpList<Key>, Key>(mods, norms[0]));
					return null;
				}
				return null;
			}
		}

		[Serializable]
		internal sealed class PressModKeyTextUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>
						 , Unit>
		{
		    internal PressModKeyTextUpdater(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this)
		    {
		        this.@this = @this;
		    }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			/// <summary>
			/// getStr resolves a list of language/string pairs to one string, and each of the three
			/// text blocks gets its own lookup.
			/// </summary>
			public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
			{
				// The prompt text is chosen by the osType union tag: tag 1 selects the
				// control/option/shift string and every other tag selects the ctrl/alt/shift
				// string.
				this.@this.getTextBlock("pressModKeyTextBlock").
							text.OnNext(getStr.Invoke(this.@this.pars.osType.Tag == 1 ? Strs.settings_presscontroloptionshift :
 Strs.settings_pressctrlaltshift));
				this.@this.getTextBlock("pressKeyCombinationTextBlock").
							text.OnNext(getStr.Invoke(Strs.settings_presskeycombination));
				this.@this.getTextBlock("setHotkeyOkayButtonTextblock").
							text.OnNext(getStr.Invoke(Strs.ok));

				return null;
			}
		}

		[Serializable]
		internal sealed class HidePressKeyComboAction : FSharpFunc<Unit, Unit>
		{
			public BehaviorSubject<bool> showPressKeyCombo;

			[DebuggerNonUserCode]
			internal HidePressKeyComboAction (BehaviorSubject<bool> showPressKeyCombo) 
			{
				this.showPressKeyCombo = showPressKeyCombo;
			}

			public override Unit Invoke(Unit unitVar0)
			{
				// Pushing false closes the picker, because the observable built by
				// PressKeyComboObservableFactory maps false to None.
				showPressKeyCombo.OnNext(false);

				return null;
			}
		}

		[Serializable]
		internal sealed class PressKeyComboSelector<Key> : FSharpFunc<bool, FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
						 , FSharpFunc<Unit, Unit>>>>
		{
			public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey;

			public FSharpList<Tuple<Lang, string>> nameString;

			public BehaviorSubject<bool> showPressKeyCombo;

			[DebuggerNonUserCode]
			internal PressKeyComboSelector (BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey, FSharpList<Tuple<Lang, string>> nameString, BehaviorSubject<bool> showPressKeyCombo) 
			{
				this.hotkey = hotkey;
				this.nameString = nameString;
				this.showPressKeyCombo = showPressKeyCombo;
			}

			public override FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
								 , FSharpFunc<Unit, Unit>>> Invoke(bool _arg9)
			{
				// True yields Some(name strings, hotkey subject, hide action), and false yields
				// null, which F# reads as None.
				if (_arg9)
				{
					return FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
								 , FSharpFunc<Unit, Unit>>>.Some(new Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
								 ,
					FSharpFunc<Unit, Unit>>(this.nameString, this.hotkey, new HidePressKeyComboAction(this.showPressKeyCombo)));
				}

				return null;
			}
		}

		[Serializable]
		internal sealed class PressKeyComboObservableFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
						 , BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>
						 , IObservable<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
								 , FSharpFunc<Unit, Unit>>>>>
		{
			[DebuggerNonUserCode]
			internal PressKeyComboObservableFactory () 
			{
			}

			public override IObservable<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>
								 , BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>
					 Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>
					 , FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>> tupledArg)
			{
				// Of the five tuple items only the first, third and fifth are read; the second and
				// fourth are ignored.
				BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> origHotkey = tupledArg.Item1;
				FSharpList<Tuple<Lang, string>> nameString05 = tupledArg.Item3;
				BehaviorSubject<bool> showPressKeyCombo = tupledArg.Item5;

				// The source is a BehaviorSubject, so a new subscriber gets an option for the
				// current show flag right away and then one per change.
				return ObservableModule.map<bool
								 , FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>
								 , FSharpFunc<Unit, Unit>>>>(new PressKeyComboSelector<Key>(origHotkey, nameString05, showPressKeyCombo), showPressKeyCombo);
			}
			internal static readonly PressKeyComboObservableFactory<Key> Instance = new PressKeyComboObservableFactory<Key>();
		}

		[Serializable]
		internal sealed class EmptyModifierKeysPredicate<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, bool>
		{
			[DebuggerNonUserCode]
			internal EmptyModifierKeysPredicate () 
			{
			}

			public override bool Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> tupledArg)
			{
				FSharpList<Key>          mods = tupledArg.Item1;

						// True only when no modifier is held, regardless of how many normal keys
						// are present.
						return mods.Length == 0;
			}
			internal static readonly EmptyModifierKeysPredicate<Key> Instance = new EmptyModifierKeysPredicate<Key>();
		}

		[Serializable]
		internal sealed class HotKeyDisplayUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>
						 , Tuple<Key, FSharpList<Key>, bool>>, Unit>
		{
		    internal HotKeyDisplayUpdater(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, bool hotKeyEnabled, FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey)
		    {
		        this.@this = @this;
		        this.newHotkey = newHotkey;
		        this.hotKeyEnabled = hotKeyEnabled;
		    }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			public FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey;

			public bool hotKeyEnabled;

			/// <summary>
			/// Receives the current pressed-key lists paired with the existing hotkey tuple.
			/// </summary>
			public override Unit Invoke(Tuple<Tuple<FSharpList<Key>, FSharpList<Key>>, Tuple<Key, FSharpList<Key>, bool>> tupledArg)
			{
				Tuple<FSharpList<Key>, FSharpList<Key>> tuple02 = tupledArg.Item1;
				Tuple<Key, FSharpList<Key>, bool> tuple03 = tupledArg.Item2;
				FSharpList<Key> mods = tuple02.Item1; 
				FSharpList<Key> normals = tuple02.Item2; 
				FSharpList<Key> hs = tuple03.Item2; 
				Key key = tuple03.Item1; 

				// Despite its name, noKeys tests modifiers only, so normal keys held without a
				// modifier still count as noKeys.
				bool noKeys = mods.Length == 0; 
				// True whenever any key at all is held, modifier or normal.
				bool needsMod = mods.Length > 0 ? true : normals.Length > 0; 

				// While keys are held, the text joins modifiers then normals through keyToStr and
				// appends " +". For example, mods [M] and normals [K] give "M + K +"; with nothing
				// held, the existing hotkey is shown through hotkeyToStr with its enabled flag
				// forced to true.
				this.@this.getTextBlock("hotKeyButtonsTextBlock").
							text.OnNext(needsMod ? PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>
							(
								new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>
								("%s +")).Invoke(string.Join(" + ", FSharpList<FSharpList<Key>>.Cons(mods, FSharpList<FSharpList<Key>>.Cons(normals, FSharpList<FSharpList<Key>>.Empty)).
								SelectMany<FSharpList<Key>, Key>(keys => keys).Select<Key, string>(this.@this.pars.keyToStr.Invoke))) : this.@this.pars.hotkeyToStr.Invoke
								(new Tuple<Key, FSharpList<Key>, bool>(key, hs, true)));

				// Yellow marks an in-progress key press and white marks the stored hotkey.
				this.@this.getTextBlock("hotKeyButtonsTextBlock").
							color.OnNext(needsMod ? UIColors.yellow : UIColors.white);

				// Exactly one of the two prompts is visible: the combination prompt while a
				// modifier is held, and the modifier prompt otherwise.
				this.@this.getContainer.Invoke("pressKeyCombinationTextBlock").visible.OnNext(!noKeys);
				this.@this.getContainer.Invoke("pressModKeyTextBlock").visible.OnNext(noKeys);

				string nd = PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, bool>("needs mod: %P()", new object[]
							{
								noKeys
							}, null));

				// Without modifiers the candidate in newHotkey is left as it was.
				if (noKeys)
				{
					return null;
				}
				else
				{
					// The candidate is built from the key and list of the hotkey tuple passed in,
					// not from the pressed-key lists, and uses the enabled flag captured at
					// construction. HotKeyConfirmHandler later reads this cell.
					newHotkey.contents = new Tuple<Key, FSharpList<Key>, bool>(key, hs, this.hotKeyEnabled);

					return null;
				}
			}
		}

		[Serializable]
		internal sealed class HotKeyDisabler<Key> : FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>>
		{
			[DebuggerNonUserCode]
			internal HotKeyDisabler () 
			{
			}

			public override Tuple<Key, FSharpList<Key>, bool> Invoke(Tuple<Key, FSharpList<Key>, bool> tupledArg)
			{
				Key          key = tupledArg.Item1;
				FSharpList<Key>          hs = tupledArg.Item2;
				bool          hotkeyEnabled = tupledArg.Item3;

				// Keeps the key and the key list but always sets the enabled flag to false,
				// whatever flag came in.
				return new Tuple<Key, FSharpList<Key>, bool>(key, hs, false);
			}
			internal static readonly HotKeyDisabler<Key> Instance = new HotKeyDisabler<Key>();
		}

		[Serializable]
		internal sealed class HotKeyConfirmHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
		{
		    internal HotKeyConfirmHandler(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey, FSharpFunc<Unit, Unit> dismiss, FSharpRef<bool> needsModRef, FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey)
		    {
		        this.needsModRef = needsModRef;
		        this.@this = @this;
		        this.newHotkey = newHotkey;
		        this.hotKey = hotKey;
		        this.dismiss = dismiss;
		    }

			/// <summary>
			/// Shared ref cell, read at click time, so changes made after construction are seen.
			/// </summary>
			public FSharpRef<bool> needsModRef;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

			/// <summary>
			/// Same ref cell HotKeyDisplayUpdater writes; a click commits whatever it holds at that
			/// moment.
			/// </summary>
			public FSharpRef<Tuple<Key, FSharpList<Key>, bool>> newHotkey;

			public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotKey;

			public FSharpFunc<Unit, Unit> dismiss;

			public override Unit Invoke(MouseArgs _arg29)
			{
				// Confirming does nothing while needsModRef is true; otherwise the candidate is
				// saved, the flag on pars.settingsViewModel.HotkeysTemporailySuspended is cleared and the picker is closed, in that
				// order.
				if (!this.needsModRef.contents)
				{
					this.hotKey.OnNext(this.newHotkey.contents);
					this.@this.pars.settingsViewModel.HotkeysTemporailySuspended.OnNext(false);

					// The dismiss function is called with null as its unit argument, and its
					// result is returned.
					return this.dismiss.Invoke(null);
				}
				else
				{
					return null;
				}
			}
		}

		[Serializable]
		internal sealed partial class HotKeyNameHolder<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
		{
		    /// <summary>
		    /// Keeps the owning window and the localized name pairs.
		    /// </summary>
		    internal HotKeyNameHolder(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, FSharpList<Tuple<Lang, string>> name)
		    {
		        this.name = name;
		        this.@this = @this;
		    }

			public FSharpList<Tuple<Lang, string>> name;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;
		}
	}
}

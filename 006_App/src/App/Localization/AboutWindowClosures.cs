/*
 * Holds the callback objects that keep the about side window's elements in step with incoming
 * values. Each one turns a pushed value into new values for observable element properties. These
 * values include side placement, version and licence data, and button state, and the properties
 * include text, color, margin, visibility, cursor and image. The window-bound callbacks keep the
 * AboutSideWindow in a field named @this and reach elements by name through getContainer,
 * getTextBlock and getContent. HoverCursorBinder adds its subscriptions to that window's dispList.
 * The small wrapper classes let a printf-style formatter be applied one argument at a time.
 * OptionIdentity drops absent lines from the version text.
 */
using System;
using System.Diagnostics;
using System.Linq;
using EpicPenCommonUtils;
using System.Reactive.Subjects;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static EpicPenCommonUtils.Utils;

namespace App.Localization
{
	/// <summary>
	/// Each nested class derives from FSharpFunc, so an instance can be passed wherever an F#
	/// function is expected, and its Invoke override is the function body.
	/// </summary>
	internal static class AboutWindowClosures
	{
		/// <summary>
		/// Places the header text horizontally from a (showOnRight, (aboutBtnWid, _)) tuple; the
		/// second double of the inner pair is read but never used.
		/// </summary>
		[Serializable]
		internal sealed class HeaderMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, double>>, Unit>
		{
			/// <summary>
			/// Window whose elements are updated; it has to be assigned before Invoke runs, or the
			/// member access throws NullReferenceException.
			/// </summary>
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public override Unit Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
			{
				bool showOnRight = tupledArg.Item1;
				Tuple<double, double> patternInput = tupledArg.Item2;
				var aboutBtnWid = patternInput.Item1;
				// The left margin is 6 when showOnRight is true, otherwise 256 - 18 - aboutBtnWid
				// + 6; for example aboutBtnWid = 40 gives 198 + 6 = 204.
				this.@this.getContainer.Invoke("headerTextBlock").margin.OnNext(new Tuple<double, double, double, double>((showOnRight ? 0.0 : (256.0 - 18.0 - aboutBtnWid)) + 6.0, 0.0, 0.0, 0.0));
				// F# represents the unit value as null, so returning null is the normal result for
				// these Unit-returning callbacks.
				return null;
			}
		}

		/// <summary>
		/// Last link of the curried formatter chain: takes the final string argument and returns
		/// the formatted text from the wrapped function.
		/// </summary>
		[Serializable]
		internal sealed class StringFuncPartial : FSharpFunc<string, string>
		{
			public FSharpFunc<string, string> inner;

			[DebuggerNonUserCode]
			internal StringFuncPartial(FSharpFunc<string, string> inner)
			{
				this.inner = inner;
			}

			public override string Invoke(string value)
			{
				return this.inner.Invoke(value);
			}
		}

		/// <summary>
		/// Wraps the stage that takes the build number and rewraps the remaining string stage in a
		/// StringFuncPartial.
		/// </summary>
		[Serializable]
		internal sealed class IntFuncPartialOne : FSharpFunc<int, FSharpFunc<string, string>>
		{
			public FSharpFunc<int, FSharpFunc<string, string>> inner;

			[DebuggerNonUserCode]
			internal IntFuncPartialOne(FSharpFunc<int, FSharpFunc<string, string>> inner)
			{
				this.inner = inner;
			}

			public override FSharpFunc<string, string> Invoke(int value)
			{
				FSharpFunc<string, string> next = this.inner.Invoke(value);
				return new AboutWindowClosures.StringFuncPartial(next);
			}
		}

		/// <summary>
		/// Wraps the stage that takes the minor number and hands the next stage to
		/// IntFuncPartialOne.
		/// </summary>
		[Serializable]
		internal sealed class IntFuncPartialTwo : FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>
		{
			public FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> inner;

			[DebuggerNonUserCode]
			internal IntFuncPartialTwo(FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> inner)
			{
				this.inner = inner;
			}

			public override FSharpFunc<int, FSharpFunc<string, string>> Invoke(int value)
			{
				FSharpFunc<int, FSharpFunc<string, string>> next = this.inner.Invoke(value);
				return new AboutWindowClosures.IntFuncPartialOne(next);
			}
		}

		/// <summary>
		/// Wraps the stage that takes the major number and hands the next stage to
		/// IntFuncPartialTwo.
		/// </summary>
		[Serializable]
		internal sealed class IntFuncPartialThree : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>
		{
			public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>> inner;

			[DebuggerNonUserCode]
			internal IntFuncPartialThree(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>> inner)
			{
				this.inner = inner;
			}

			public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> Invoke(int value)
			{
				FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> next = this.inner.Invoke(value);
				return new AboutWindowClosures.IntFuncPartialTwo(next);
			}
		}

		/// <summary>
		/// Entry of the chain string → int → int → int → string; each Invoke applies one argument
		/// and wraps the result in the next wrapper, so five applications yield the final text.
		/// </summary>
		[Serializable]
		internal sealed class StringFormatPartial : FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>
		{
			public FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>> inner;

			[DebuggerNonUserCode]
			internal StringFormatPartial(FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>> inner)
			{
				this.inner = inner;
			}

			public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>> Invoke(string value)
			{
				FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>> next = this.inner.Invoke(value);
				return new AboutWindowClosures.IntFuncPartialThree(next);
			}
		}

		/// <summary>
		/// Identity on string options; given to ListModule.Choose, it keeps the contents of Some
		/// values and drops None entries. The single shared Instance is created by the static
		/// constructor.
		/// </summary>
		[Serializable]
		internal sealed class OptionIdentity : FSharpFunc<FSharpOption<string>, FSharpOption<string>>
		{
			internal static readonly OptionIdentity Instance;

			[DebuggerNonUserCode]
			internal OptionIdentity()
			{
			}

			public override FSharpOption<string> Invoke(FSharpOption<string> x)
			{
				return Operators.Identity<FSharpOption<string>>(x);
			}

			[DebuggerNonUserCode]
			static OptionIdentity()
			{
				OptionIdentity.Instance = new AboutWindowClosures.OptionIdentity();
			}
		}

		[Serializable]
		internal sealed class AboutTextUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<bool, Tuple<bool, Tuple<ViewModel.LicencingStatus, Tuple<Tuple<int, int, int>, FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>>>>>>, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public override Unit Invoke(Tuple<bool, Tuple<bool, Tuple<bool, Tuple<ViewModel.LicencingStatus, Tuple<Tuple<int, int, int>, FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>>>>>> tupledArg)
			{
				bool isBeta = tupledArg.Item1;
				Tuple<bool, Tuple<bool, Tuple<ViewModel.LicencingStatus, Tuple<Tuple<int, int, int>, FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>>>>> patternInput = tupledArg.Item2;
				Tuple<int, int, int> version = patternInput.Item2.Item2.Item2.Item1;
				int major = version.Item1;
				int minor = version.Item2;
				int build = version.Item3;
				bool isTestMode = patternInput.Item2.Item1;
				ViewModel.LicencingStatus status = patternInput.Item2.Item2.Item1;
				FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> strs = patternInput.Item2.Item2.Item2.Item2;
				bool isDebugMode = patternInput.Item1;
				// Each UIStrings entry is such a pair list, and strs picks the text shown for the
				// current language.
				this.@this.getTextBlock("headerTextBlock").text.OnNext(strs.Invoke(UIStrings.Strings.menu_about));
				// Builds a curried formatter for "%s %i.%i.%i%s": localized label, major, minor,
				// build, then a suffix.
				var str = ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>, Unit, string, string, Tuple<string, int, int, int, string>>("%s %i.%i.%i%s"));
				FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>> clo = new AboutWindowClosures.StringFormatPartial(str);
				var formatStr = strs.Invoke(UIStrings.Strings.about_version);
				var arg = isBeta ? " beta" : "";
				// InvokeFast applies all five arguments in one call; with label "Version", 3, 1, 4
				// and isBeta true the result is "Version 3.1.4 beta".
				FSharpOption<string> versionLine = FSharpOption<string>.Some(FSharpFunc<string, int>.InvokeFast<int, int, string, string>(clo, formatStr, major, minor, build, arg));
				FSharpOption<string> shaLine;
				if (isTestMode)
				{
					// Only the first seven characters of pars.akj.GitSHA are shown; Substring
					// throws ArgumentOutOfRangeException if that string is shorter than 7.
					shaLine = FSharpOption<string>.Some(this.@this.pars.akj.GitSHA.Substring(0, 7));
				}
				else
				{
					// A null FSharpOption is None, so this line is dropped by the Choose step
					// below.
					shaLine = null;
				}
				FSharpOption<string> testModeLine;
				if (isTestMode)
				{
					testModeLine = FSharpOption<string>.Some("TEST MODE");
				}
				else
				{
					testModeLine = null;
				}
				FSharpOption<string> debugModeLine;
				if (isDebugMode)
				{
					debugModeLine = FSharpOption<string>.Some("DEBUG MODE");
				}
				else
				{
					debugModeLine = null;
				}
				// Order in the list fixes the display order: version, SHA, test-mode marker,
				// debug-mode marker.
				FSharpList<FSharpOption<string>> source = FSharpList<FSharpOption<string>>.Cons(versionLine, FSharpList<FSharpOption<string>>.Cons(shaLine, FSharpList<FSharpOption<string>>.Cons(testModeLine, FSharpList<FSharpOption<string>>.Cons(debugModeLine, FSharpList<FSharpOption<string>>.Empty))));
				// Choose removes every None; with test mode off and debug mode on, only the
				// version line and "DEBUG MODE" remain.
				FSharpList<string> lines = ListModule.Choose<FSharpOption<string>, string>(AboutWindowClosures.OptionIdentity.Instance, source);
				string separator = "\r\n";
				// Remaining lines are joined with CRLF, so the example above becomes two lines;
				// the version line is always present.
				this.@this.getTextBlock("versionTextBlock").text.OnNext(StringModule.Concat(separator, lines));
				FSharpOption<DateTime> buildDate = this.@this.pars.akj.BuildDate;
				this.@this.getTextBlock("copyrightTextBlock").text.OnNext(ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<int, string>>(new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("\u00a9%i Fabrikam Software ltd")).Invoke(buildDate != null ? buildDate.Value.Year : 2019));
				this.@this.getTextBlock("licencedToTextBlock").text.OnNext(strs.Invoke(UIStrings.Strings.about_licencedto));
				this.@this.getTextBlock("upgradeTextBlock").text.OnNext(strs.Invoke(UIStrings.Strings.about_formoretools));
				// The cast is null for any status other than the Licenced case, which selects the
				// empty licence-type text and empty licensee name below.
				ViewModel.LicencingStatus.Licenced licenced = status as ViewModel.LicencingStatus.Licenced;
				string licenceTypeText;
				if (licenced == null)
				{
					licenceTypeText = "";
				}
				else if (licenced.Item.bmk != null)
				{
					// Rounds the time left up to whole days: 2.3 days gives 3, and 0.4 days gives
					// 1. A time already past gives 0 or less.
					int daysLeft = (int)Math.Ceiling((licenced.Item.bmk.Value.bmf - DateTimeOffset.UtcNow).TotalDays);
					// Only a count of exactly 1 uses the singular string; every other count,
					// including 0 and negatives, uses the plural one, and each "%" is replaced by
					// the number.
					licenceTypeText = strs.Invoke(daysLeft == 1 ? UIStrings.Strings.about_onedayleftintrial : UIStrings.Strings.about_daysleftintrial).Replace("%", daysLeft.ToString());
				}
				else if (licenced.Item.bmh.IsStudent)
				{
					licenceTypeText = strs.Invoke(UIStrings.Strings.about_acedemiclicence);
				}
				else if (licenced.Item.bmh.IsBusiness)
				{
					licenceTypeText = strs.Invoke(UIStrings.Strings.about_businesslicence);
				}
				else
				{
					licenceTypeText = strs.Invoke(UIStrings.Strings.about_personallicence);
				}
				this.@this.getTextBlock("licenceTypeTextBlock").text.OnNext(licenceTypeText);
				// The licensee name is read from Item.bmi and is empty when the status is not
				// Licenced.
				this.@this.getTextBlock("LicenceeNameTextBlock").text.OnNext(licenced != null ? licenced.Item.bmi : "");
				return null;
			}
		}

		/// <summary>
		/// Sets the logo label, its color and the visibility and position of the licence and
		/// upgrade lines from the licencing status.
		/// </summary>
		[Serializable]
		internal sealed class LogoTypeUpdater<Key, NativeBitmapImage> : FSharpFunc<ViewModel.LicencingStatus, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public override Unit Invoke(ViewModel.LicencingStatus status)
			{
				ViewModel.LicencingStatus.Licenced licenced = status as ViewModel.LicencingStatus.Licenced;
				// Not licenced shows "basic", a personal or business licence shows "pro", and any
				// other licence kind shows "edu".
				this.@this.getTextBlock("logoTypeTextBlock").text.OnNext(licenced == null ? "basic" : (licenced.Item.bmh.IsPersonal || licenced.Item.bmh.IsBusiness ? "pro" : "edu"));
				// Colors follow the same three cases: a fixed color built from byte constants for
				// basic, cyan for pro and magenta for edu.
				this.@this.getTextBlock("logoTypeTextBlock").color.OnNext(licenced == null ? new CrossPlatformUI.Color((byte)255, (byte)162, (byte)170, (byte)175) : (licenced.Item.bmh.IsPersonal || licenced.Item.bmh.IsBusiness ? UIUtils.UIColors.cyan : UIUtils.UIColors.magenta));
				if (licenced != null)
				{
					// When licenced, the licensed-to lines are shown unless pars.aks is true, and
					// the upgrade line is hidden.
					this.@this.getContainer.Invoke("licencedToTextBlock").visible.OnNext(!this.@this.pars.aks);
					this.@this.getContainer.Invoke("LicenceeNameTextBlock").visible.OnNext(!this.@this.pars.aks);
					this.@this.getContainer.Invoke("upgradeTextBlock").visible.OnNext(false);
					// The upgrade block sits at top margin 190 here and 220 in the unlicensed
					// branch below.
					this.@this.getContainer.Invoke("upgradeTextBlock").margin.OnNext(new Tuple<double, double, double, double>(12.0, 190.0, 12.0, 0.0));
					return null;
				}
				this.@this.getContainer.Invoke("licencedToTextBlock").visible.OnNext(false);
				this.@this.getContainer.Invoke("LicenceeNameTextBlock").visible.OnNext(false);
				// When unlicensed the licensed-to lines are hidden, and the upgrade line is shown
				// unless pars.aks is true.
				this.@this.getContainer.Invoke("upgradeTextBlock").visible.OnNext(!this.@this.pars.aks);
				this.@this.getContainer.Invoke("upgradeTextBlock").margin.OnNext(new Tuple<double, double, double, double>(12.0, 220.0, 12.0, 0.0));
				return null;
			}
		}

		/// <summary>
		/// Colors the upgrade text by button state; mouse-over is tested first, so it wins over
		/// mouse-down, and gray is used otherwise.
		/// </summary>
		[Serializable]
		internal sealed class UpgradeColorUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public override Unit Invoke(UIUtils.ButtonState state)
			{
				this.@this.getTextBlock("upgradeTextBlock").color.OnNext(state.IsMouseOver ? UIUtils.UIColors.cyan : (state.IsMouseDown ? UIUtils.UIColors.magenta : UIUtils.UIColors.gray));
				return null;
			}
		}

		/// <summary>
		/// Mouse handler that ignores its argument; one shared Instance is created in the static
		/// constructor.
		/// </summary>
		[Serializable]
		internal sealed class NoOpMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
		{
			internal static readonly NoOpMouseHandler Instance;

			[DebuggerNonUserCode]
			internal NoOpMouseHandler()
			{
			}

			public override Unit Invoke(CrossPlatformUI.MouseArgs args)
			{
				return null;
			}

			[DebuggerNonUserCode]
			static NoOpMouseHandler()
			{
				NoOpMouseHandler.Instance = new AboutWindowClosures.NoOpMouseHandler();
			}
		}

		/// <summary>
		/// Runs func1 on the mouse arguments and passes its Unit result to func2, so func2 always
		/// runs after func1 returns.
		/// </summary>
		[Serializable]
		internal sealed class ComposedMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
		{
			public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1;

			public FSharpFunc<Unit, Unit> func2;

			[DebuggerNonUserCode]
			internal ComposedMouseHandler(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2)
			{
				this.func1 = func1;
				this.func2 = func2;
			}

			public override Unit Invoke(CrossPlatformUI.MouseArgs x)
			{
				return this.func2.Invoke(this.func1.Invoke(x));
			}
		}

		/// <summary>
		/// Sets the content container's margin to 12 on the left and right and 0 above and below.
		/// The showOnRight argument does not change the result.
		/// </summary>
		[Serializable]
		internal sealed class ContentMarginSetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public override Unit Invoke(bool showOnRight)
			{
				CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.@this.aboutWindow).margin.OnNext(new Tuple<double, double, double, double>(12.0, 0.0, 12.0, 0.0));
				return null;
			}
		}

		/// <summary>
		/// On each mouse event, passes the stored url to pars.akq.
		/// </summary>
		[Serializable]
		internal sealed class OpenUrlHandler<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.MouseArgs, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public string url;

			public override Unit Invoke(CrossPlatformUI.MouseArgs args)
			{
				this.@this.pars.akq.Invoke(this.url);
				return null;
			}
		}

		/// <summary>
		/// Swaps an image element between its normal and pressed bitmap; the bool in the incoming
		/// tuple is ignored and only the button state decides.
		/// </summary>
		[Serializable]
		internal sealed class ButtonImageUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public CrossPlatformUI.BitmapImage<NativeBitmapImage> normalImage;

			public CrossPlatformUI.BitmapImage<NativeBitmapImage> pressedImage;

			public string elemName;

			public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
			{
				UIUtils.ButtonState state = tupledArg.Item2;
				CrossPlatformUI.Content<Key, NativeBitmapImage> content = this.@this.getContent.Invoke(elemName);
				// Only Image content is handled; any other content case throws
				// MatchFailureException.
				if (content is CrossPlatformUI.Content<Key, NativeBitmapImage>.Image image)
				{
					BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> item = image.Item2;
					CrossPlatformUI.BitmapImage<NativeBitmapImage> obj;
					if (state.IsMouseDown)
					{
						obj = this.pressedImage;
					}
					else
					{
						obj = this.normalImage;
					}
					item.OnNext(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(obj));
					return null;
				}
				throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\AboutWindow.fs", 238, 23);
			}
		}

		/// <summary>
		/// Makes a named element act as a link from (elemName, url, normalImage, pressedImage):
		/// hand cursor, opening the url on mouse-up, and a pressed image while the button is held.
		/// </summary>
		[Serializable]
		internal sealed class HoverCursorBinder<Key, NativeBitmapImage> : FSharpFunc<Tuple<string, string, CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>>, Unit>
		{
			public SideWindows.AboutSideWindow<Key, NativeBitmapImage> @this;

			public override Unit Invoke(Tuple<string, string, CrossPlatformUI.BitmapImage<NativeBitmapImage>, CrossPlatformUI.BitmapImage<NativeBitmapImage>> tupledArg)
			{
				string elemName = tupledArg.Item1;
				string url = tupledArg.Item2;
				CrossPlatformUI.BitmapImage<NativeBitmapImage> normalImage = tupledArg.Item3;
				CrossPlatformUI.BitmapImage<NativeBitmapImage> pressedImage = tupledArg.Item4;
				CrossPlatformUI.Container<Key, NativeBitmapImage> elem = this.@this.getContainer.Invoke(elemName);
				elem.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
				FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1 = new AboutWindowClosures.OpenUrlHandler<Key, NativeBitmapImage>(this.@this, url);
				// The subscription is prepended to the window's dispList so it can be disposed
				// together with the others; the same is done for the image subscription below.
				IDisposable item = EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(func1, elem.mouseUp);
				this.@this.dispList.Value = FSharpList<IDisposable>.Cons(item, this.@this.dispList.Value);
				// combineLatest emits only after both pars.akm and the element's button-state
				// stream have produced a value, then again on each change of either.
				IObservable<Tuple<bool, UIUtils.ButtonState>> source = ObservableModule.combineLatest<bool, UIUtils.ButtonState>(this.@this.pars.akm, UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(elem));
				IDisposable item2 = EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new AboutWindowClosures.ButtonImageUpdater<Key, NativeBitmapImage>(this.@this, normalImage, pressedImage, elemName), source);
				this.@this.dispList.Value = FSharpList<IDisposable>.Cons(item2, this.@this.dispList.Value);
				return null;
			}
		}

		/// <summary>
		/// Sets an element's opacity to 0; being generic, it has one Instance per closed
		/// Key/NativeBitmapImage pair, created in the static constructor.
		/// </summary>
		[Serializable]
		internal sealed class OpacityResetter<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Container<Key, NativeBitmapImage>, Unit>
		{
			internal static readonly OpacityResetter<Key, NativeBitmapImage> Instance;

			[DebuggerNonUserCode]
			internal OpacityResetter()
			{
			}

			public override Unit Invoke(CrossPlatformUI.Container<Key, NativeBitmapImage> elem)
			{
				elem.opacity.OnNext(0.0);
				return null;
			}

			[DebuggerNonUserCode]
			static OpacityResetter()
			{
				OpacityResetter<Key, NativeBitmapImage>.Instance = new AboutWindowClosures.OpacityResetter<Key, NativeBitmapImage>();
			}
		}

		/// <summary>
		/// Builds the parameters of a linear fade-in from opacity 0 to 1 for an element, with delay
		/// and duration scaled by animScale.
		/// </summary>
		[Serializable]
		internal sealed class FadeInAnimationBuilder<Key, NativeBitmapImage> : FSharpFunc<CrossPlatformUI.Container<Key, NativeBitmapImage>, Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>
		{
			public int initDelay;

			public int animScale;

			[DebuggerNonUserCode]
			internal FadeInAnimationBuilder(int initDelay, int animScale)
			{
				this.initDelay = initDelay;
				this.animScale = animScale;
			}

			public override Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> Invoke(CrossPlatformUI.Container<Key, NativeBitmapImage> elem)
			{
				// Delay is (initDelay + 800) * animScale ms and duration 1000 * animScale ms, with
				// no completion callback. For initDelay 200 and animScale 1 this gives 1000 ms and
				// 1000 ms, and animScale 0 gives zero for both.
				return new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(elem, CrossPlatformUI.AnimationType.Opacity, FSharpOption<double>.Some(0.0), 1.0, FSharpOption<TimeSpan>.Some(TimeSpan.FromMilliseconds((double) (this.initDelay + 800) * (double) this.animScale)), new TimeSpan(0, 0, 0, 0, 1000 * this.animScale), CrossPlatformUI.AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(FSharpOption<FSharpFunc<Unit, Unit>>.None));
			}
		}
	}
}

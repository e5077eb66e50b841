/*
 * Small F# function objects that the toolbar window's wiring can hand to F# code for its popups,
 * side menu and menu buttons. Most of them push a fixed or forwarded value into an Rx subject:
 * pressed or hovered buttons, side-menu visibility, the buy screen, or a container's visibility
 * and margin. Others test screen-edge distances, build a log message, dispose a list of
 * subscriptions, or build side windows on request. State is shared only through the subjects and
 * FSharpRef cells passed to constructors, so every object built around the same subject or ref
 * reads and writes the same value. Each Unit-returning Invoke returns null, which is how compiled
 * F# represents the unit value.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using MenuButtons = ToolbarButtonUtils.MenuButtons;

public static partial class ToolbarWindow
{
    internal sealed partial class MarketingPopUpAdapter<NativeBitmapImage> : FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit>
    {
        /// <summary>
        /// Keeps the wrapped pop-up function so Invoke can forward to it.
        /// </summary>
        internal MarketingPopUpAdapter(FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopUp)
        {
            this.showMarketingPopUp = showMarketingPopUp;
        }

        public override Unit Invoke(ToolbarButtonUtils.ProButtonParams<NativeBitmapImage> p)
        {
            // Builds a new ProButtonParams from the same six values, in the same order, and
            // returns whatever the wrapped function returns.
            return showMarketingPopUp.Invoke(new ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>(
                p.proFlag,
                p.rowIndex,
                p.videoPath,
                p.nameLocales,
                p.textLocales,
                p.marketingImage
            ));
        }
    }

    internal sealed class ScreenEdgeWidthPredicate : FSharpFunc<FSharpOption<Tuple<double, double, double, double>>, bool>
    {
        /// <summary>
        /// Holds no state, so one shared instance serves every caller.
        /// </summary>
        internal static readonly ScreenEdgeWidthPredicate Instance = new ScreenEdgeWidthPredicate();

        internal ScreenEdgeWidthPredicate()
        {
        }

        public override bool Invoke(FSharpOption<Tuple<double, double, double, double>> screenEdgeDis)
        {
            // An F# None option arrives here as null, so a missing distance gives false instead of
            // throwing.
            if (screenEdgeDis == null)
            {
                return false;
            }
            // Only the second of the four distances is tested, and the test is strict. For
            // example, Some(0, 300, 0, 0) gives true, while Some(0, 282, 0, 0) gives false.
            return screenEdgeDis.Value.Item2 > 282;
        }
    }

    internal sealed class AdvertisingPressedAction : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// Subject shared with the code that owns it. Every Invoke adds one Advertising item to its
        /// stream.
        /// </summary>
        public Subject<MenuButtons> buttonPressed;

        internal AdvertisingPressedAction(Subject<MenuButtons> buttonPressed)
        {
            this.buttonPressed = buttonPressed;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Sends the same button value that AdvertisingHoveredAction sends. Subscribers tell a
            // press from a hover only by which subject the value arrives on.
            buttonPressed.OnNext(MenuButtons.Advertising);
            return null;
        }
    }

    internal sealed class AdvertisingHoveredAction : FSharpFunc<Unit, Unit>
    {
        public Subject<MenuButtons> buttonHovered;

        internal AdvertisingHoveredAction(Subject<MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Reports a hover on the Advertising button; the unit argument is ignored.
            buttonHovered.OnNext(MenuButtons.Advertising);
            return null;
        }
    }

    internal sealed class ImageLoader<Key, NativeBitmapImage> : FSharpFunc<Stream, NativeBitmapImage>
    {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        internal ImageLoader(CreateWindowParams<Key, NativeBitmapImage> winPars)
        {
            this.winPars = winPars;
        }

        public override NativeBitmapImage Invoke(Stream s)
        {
            // Hands the stream to the converter from the window parameters, paired with a fixed
            // empty string as the tuple's first element, and returns the converted image
            // unchanged.
            return winPars.imageFormatConverter.Invoke(new Tuple<string, Stream>("", s));
        }
    }

    internal sealed class ButtonToUnitAdapter : FSharpFunc<MenuButtons, Unit>
    {
        public FSharpFunc<Unit, Unit> func2;

        internal ButtonToUnitAdapter(FSharpFunc<Unit, Unit> func2)
        {
            this.func2 = func2;
        }

        /// <summary>
        /// Ignores which button was given and calls the wrapped unit function, passing null as F#'s
        /// unit value.
        /// </summary>
        public override Unit Invoke(MenuButtons x)
        {
            return func2.Invoke(null);
        }
    }

    internal sealed class ButtonEqualityPredicate : FSharpFunc<MenuButtons, bool>
    {
        public MenuButtons Button;

        internal ButtonEqualityPredicate(MenuButtons button)
        {
            this.Button = button;
        }

        public override bool Invoke(MenuButtons y)
        {
            // Compares using F#'s generic equality comparer, so structural equality applies to
            // MenuButtons values.
            return Button.Equals((object)y, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    internal sealed class NegatedButtonPredicate : FSharpFunc<MenuButtons, bool>
    {
        public FSharpFunc<MenuButtons, bool> func1;

        internal NegatedButtonPredicate(FSharpFunc<MenuButtons, bool> func1)
        {
            this.func1 = func1;
        }

        public override bool Invoke(MenuButtons x)
        {
            // Inverts the wrapped predicate. Wrapping a ButtonEqualityPredicate this way matches
            // every button except the stored one.
            return !func1.Invoke(x);
        }
    }

    internal sealed class HideMarketingPopupAction : FSharpFunc<MenuButtons, Unit>
    {
        public FSharpFunc<Unit, Unit> hideMarketingPopoup;

        internal HideMarketingPopupAction(FSharpFunc<Unit, Unit> hideMarketingPopoup)
        {
            this.hideMarketingPopoup = hideMarketingPopoup;
        }

        public override Unit Invoke(MenuButtons x)
        {
            // Hides the marketing popup whichever button arrives; the argument serves only to fit
            // a MenuButtons-to-unit slot.
            return hideMarketingPopoup.Invoke(null);
        }
    }

    internal sealed class ShowSideMenuAction : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// Being a BehaviorSubject, it keeps the last visibility, and new subscribers receive it
        /// straight away.
        /// </summary>
        public BehaviorSubject<bool> sideMenuVisible;

        internal ShowSideMenuAction(BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            // Always publishes true. HideSideMenuAction writes false to the same kind of subject.
            sideMenuVisible.OnNext(true);
            return null;
        }
    }

    internal sealed class HideSideMenuAction : FSharpFunc<MenuButtons, Unit>
    {
        public BehaviorSubject<bool> sideMenuVisible;

        internal HideSideMenuAction(BehaviorSubject<bool> sideMenuVisible)
        {
            this.sideMenuVisible = sideMenuVisible;
        }

        public override Unit Invoke(MenuButtons _arg11)
        {
            // Publishes false whatever button triggered it.
            sideMenuVisible.OnNext(false);
            return null;
        }
    }

    internal sealed class SlidingMenuVisibilityAction<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal SlidingMenuVisibilityAction(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(bool visible)
        {
            // Looks up the container by name on every call rather than caching it. Any lookup
            // failure therefore happens at call time, not at construction.
            getContainer.Invoke("slidingMenuGrid").visible.OnNext(visible);
            return null;
        }
    }

    internal sealed class DistanceFormatter1 : FSharpFunc<double, string>
    {
        public FSharpFunc<double, string> Format;

        internal DistanceFormatter1(FSharpFunc<double, string> format)
        {
            this.Format = format;
        }

        /// <summary>
        /// Applies the last of the four doubles and returns the finished string.
        /// </summary>
        public override string Invoke(double arg40)
        {
            return Format.Invoke(arg40);
        }
    }

    internal sealed class DistanceFormatter2 : FSharpFunc<double, FSharpFunc<double, string>>
    {
        public FSharpFunc<double, FSharpFunc<double, string>> Format;

        internal DistanceFormatter2(FSharpFunc<double, FSharpFunc<double, string>> format)
        {
            this.Format = format;
        }

        /// <summary>
        /// Applies the third double and wraps the resulting function so that one more argument
        /// finishes the chain.
        /// </summary>
        public override FSharpFunc<double, string> Invoke(double arg30)
        {
            return new DistanceFormatter1(Format.Invoke(arg30));
        }
    }

    internal sealed class DistanceFormatter3 : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>
    {
        public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> Format;

        internal DistanceFormatter3(FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> format)
        {
            this.Format = format;
        }

        /// <summary>
        /// Applies the second double and passes the remaining function to DistanceFormatter2.
        /// </summary>
        public override FSharpFunc<double, FSharpFunc<double, string>> Invoke(double arg20)
        {
            return new DistanceFormatter2(Format.Invoke(arg20));
        }
    }

    internal sealed class DistanceFormatter4 : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>
    {
        public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> Format;

        internal DistanceFormatter4(FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> format)
        {
            this.Format = format;
        }

        /// <summary>
        /// Entry point of the curried chain. Each level applies one double and wraps what is left
        /// in the next smaller formatter, so four calls in turn yield the string.
        /// </summary>
        public override FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> Invoke(double arg10)
        {
            return new DistanceFormatter3(Format.Invoke(arg10));
        }
    }

    internal sealed class ScreenEdgeLogger : FSharpFunc<FSharpOption<Tuple<double, double, double, double, string>>, Unit>
    {
        internal static readonly ScreenEdgeLogger Instance = new ScreenEdgeLogger();

        internal ScreenEdgeLogger()
        {
        }

        public override Unit Invoke(FSharpOption<Tuple<double, double, double, double, string>> screenEdgeDis)
        {
            string message;
            // A None option arrives as null and takes the else branch.
            if (screenEdgeDis != null)
            {
                var dist = screenEdgeDis.Value;
                // The format string has four %f holes. Its curried result type takes four doubles
                // one at a time before returning a string.
                FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> format =
                    PrintfModule.PrintFormatToStringThen<FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>>(
                        new PrintfFormat<FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>>, Unit, string, string, Tuple<double, double, double, double>>(
                            "toolBarWindow.screenEdgeDist %f, %f - %f, %f"));
                // InvokeFast applies all four distances in one call through the DistanceFormatter4
                // chain. For example, (1, 2, 3, 4) runs through formatters 4, 3, 2 and 1 in that
                // order.
                message = FSharpFunc<double, double>.InvokeFast<double, double, string>(
                    new DistanceFormatter4(format), dist.Item1, dist.Item2, dist.Item3, dist.Item4);
            }
            else
            {
                // Without distances, the message is the fixed NONE text.
                message = PrintfModule.PrintFormatToStringThen<string>(
                    new PrintfFormat<string, Unit, string, string, Unit>("toolBarWindow.screenEdgeDist NONE"));
            }
            return null;
        }
    }

    internal sealed class DisposeAllAction : FSharpFunc<Unit, Unit>
    {
        /// <summary>
        /// A ref cell, so the list can be swapped out; other holders of the same cell see the
        /// emptied list afterwards.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> disposables;

        internal DisposeAllAction(FSharpRef<FSharpList<IDisposable>> disposables)
        {
            this.disposables = disposables;
        }

        public override Unit Invoke(Unit _arg12)
        {
            // Disposes items in list order. If one Dispose throws, the remaining items stay
            // undisposed and the list is not cleared.
            foreach (var d in disposables.contents)
            {
                d.Dispose();
            }
            // Emptying the list means a second call finds nothing to dispose, so no item is
            // disposed twice.
            disposables.contents = FSharpList<IDisposable>.Empty;
            return null;
        }
    }

    internal sealed class ValueForwardAction : FSharpFunc<bool, Unit>
    {
        public BehaviorSubject<bool> ValueSubject;

        internal ValueForwardAction(BehaviorSubject<bool> valueSubject)
        {
            this.ValueSubject = valueSubject;
        }

        public override Unit Invoke(bool value)
        {
            // Forwards the value unchanged, so subscribers see every value passed in, repeats
            // included.
            ValueSubject.OnNext(value);
            return null;
        }
    }

    internal sealed class ScreenEdgeLessThanTest : FSharpFunc<Tuple<FSharpOption<Tuple<double, double, double, double>>, double>, bool>
    {
        internal static readonly ScreenEdgeLessThanTest Instance = new ScreenEdgeLessThanTest();

        internal ScreenEdgeLessThanTest()
        {
        }

        public override bool Invoke(Tuple<FSharpOption<Tuple<double, double, double, double>>, double> tupledArg)
        {
            var screenEdgeDis = tupledArg.Item1;
            var width = tupledArg.Item2;
            // Without distances, the test fails closed and returns false.
            if (screenEdgeDis == null)
            {
                return false;
            }
            // Strict comparison against the second distance. With width 500 and a second distance
            // of 600 the result is true; with width 600 it is false.
            return width < screenEdgeDis.Value.Item2;
        }
    }

    internal sealed class SetCanFitRightAction : FSharpFunc<bool, Unit>
    {
        /// <summary>
        /// Ref cell shared with the code that later reads whether the menu fits on the right.
        /// </summary>
        public FSharpRef<bool> canMenuFitRightVal;

        internal SetCanFitRightAction(FSharpRef<bool> canMenuFitRightVal)
        {
            this.canMenuFitRightVal = canMenuFitRightVal;
        }

        public override Unit Invoke(bool fitRight)
        {
            // Overwrites the stored flag; only the most recent call's value is kept.
            canMenuFitRightVal.contents = fitRight;
            return null;
        }
    }

    internal sealed class MenuMarginUpdater2<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, bool>, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal MenuMarginUpdater2(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(Tuple<double, bool> tupledArg)
        {
            var offset = tupledArg.Item1;
            var fitRight = tupledArg.Item2;
            // Fetches the margin subject of the container named windowContainer on each call.
            var margin = getContainer.Invoke("windowContainer").margin;
            // The conditional binds as fitRight ? 570 : (520 - offset), so offset matters only
            // when fitRight is false. For example, offset 30 gives 490 when fitRight is false, and
            // 570 whatever the offset when it is true.
            var left = fitRight ? 570.0 : 520.0 - offset;
            // Only the first value changes; the other three are fixed at 28, 0 and 0 on every
            // call.
            margin.OnNext(new Tuple<double, double, double, double>(left, 28, 0, 0));
            return null;
        }
    }

    internal sealed class BoolToStringAdapter : FSharpFunc<bool, string>
    {
        public FSharpFunc<bool, string> Format;

        internal BoolToStringAdapter(FSharpFunc<bool, string> format)
        {
            this.Format = format;
        }

        public override string Invoke(bool arg10)
        {
            // Passes the bool straight to the wrapped formatter and returns its string.
            return Format.Invoke(arg10);
        }
    }

    internal sealed class DiscardStringAction : FSharpFunc<bool, Unit>
    {
        public FSharpFunc<bool, string> func1;

        internal DiscardStringAction(FSharpFunc<bool, string> func1)
        {
            this.func1 = func1;
        }

        public override Unit Invoke(bool x)
        {
            // Calls the wrapped function for its effects and drops the string, so it fits a
            // bool-to-unit slot.
            func1.Invoke(x);
            return null;
        }
    }

    internal sealed class MouseOverOtherButtonAction : FSharpFunc<MouseArgs, Unit>
    {
        public Subject<MenuButtons> buttonHovered;

        internal MouseOverOtherButtonAction(Subject<MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(MouseArgs _arg13)
        {
            // Any mouse event reported here counts as a hover over OtherButton; the mouse
            // arguments are never read.
            buttonHovered.OnNext(MenuButtons.OtherButton);
            return null;
        }
    }

    internal sealed class MouseEnterOtherButtonAction : FSharpFunc<MouseArgs, Unit>
    {
        public Subject<MenuButtons> buttonHovered;

        internal MouseEnterOtherButtonAction(Subject<MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(MouseArgs _arg14)
        {
            // Publishes the same OtherButton value as MouseOverOtherButtonAction. Subscribers
            // cannot tell enter from over.
            buttonHovered.OnNext(MenuButtons.OtherButton);
            return null;
        }
    }

    internal sealed class ShowBuyScreenAction : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> showBuyScreen;

        internal ShowBuyScreenAction(Subject<Unit> showBuyScreen)
        {
            this.showBuyScreen = showBuyScreen;
        }

        public override Unit Invoke(Unit value)
        {
            // Forwards the unit value it receives to the subject.
            showBuyScreen.OnNext(value);
            return null;
        }
    }

    internal sealed class SettingsSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, SideWindows.SettingsSideWindow<NativeBitmapImage, Key>>
    {
        public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

        internal SettingsSideWindowFactory(SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars)
        {
            this.pars = pars;
        }

        /// <summary>
        /// Builds a new window from the same stored parameters on every call. Note that the window
        /// type takes its type parameters in the reverse order to this factory's.
        /// </summary>
        public override SideWindows.SettingsSideWindow<NativeBitmapImage, Key> Invoke(Unit unitVar)
        {
            return new SideWindows.SettingsSideWindow<NativeBitmapImage, Key>(pars);
        }
    }

    internal sealed class HelpSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, SideWindows.HelpSideWindow<Key, NativeBitmapImage>>
    {
        public SideWindows.CreateHelpSideWindowParam pars;

        internal HelpSideWindowFactory(SideWindows.CreateHelpSideWindowParam pars)
        {
            this.pars = pars;
        }

        /// <summary>
        /// Each call creates a separate help window from the one stored parameter object.
        /// </summary>
        public override SideWindows.HelpSideWindow<Key, NativeBitmapImage> Invoke(Unit unitVar)
        {
            return new SideWindows.HelpSideWindow<Key, NativeBitmapImage>(pars);
        }
    }

    internal sealed class NoOpAction : FSharpFunc<Unit, Unit>
    {
        internal static readonly NoOpAction Instance = new NoOpAction();

        internal NoOpAction()
        {
        }

        /// <summary>
        /// Does nothing. It fills a unit-to-unit slot where no action is wanted, and one shared
        /// instance is reused.
        /// </summary>
        public override Unit Invoke(Unit _arg1)
        {
            return null;
        }
    }

    internal sealed partial class UpgradeSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, SideWindows.UpgradeSideWindow<NativeBitmapImage, Key>>
    {
        /// <summary>
        /// Parameters kept for building upgrade side windows; the same object is reused for every
        /// window built.
        /// </summary>
        public SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars;

        internal UpgradeSideWindowFactory(SideWindows.CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars)
        {
            this.pars = pars;
        }
    }
}

/*
 * Wires a toolbar window to reactive streams that bring it forward, lay it out and dispose its
 * subscriptions. ToolBarWindowFSBS merges activation, focus-loss and input-mode signals to re-show
 * the window, and on Closing it disposes everything it collected. It also computes whether the
 * side menu fits below or to the right, caches the right-fit flag, and passes that flag to
 * menuButtonSetup. menuButtonSetup creates the side windows lazily, builds the slide-in animation
 * and connects the menu buttons. The caller gets back an action that disposes the hover
 * subscription.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MelriTra;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using SideWindows;
using ViewModel.ahm;
using Application = System.Windows.Application;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using FileMenu = System.Windows.Controls.ContextMenu;
using FileMenuItem = System.Windows.Controls.MenuItem;
using MessageBox  = System.Windows.MessageBox;

// ReSharper disable InconsistentNaming

namespace EpicPenUI
{
    public static partial class EpicPenUI
    {
        /// <summary>
        /// Returns the action that menuButtonSetup produces, so the caller decides when to drop the
        /// hover subscription.
        /// </summary>
        static Action ToolBarWindowFSBS(ToolBarWindow toolBarWindow,
            Subject<string> possibleLaunchLoad, System.Action penoff, ApplicationViewModel application)
        {
            var toolMenus = ToolMenus(toolBarWindow);
            var drawingTools = DrawingTools(toolBarWindow);
            var menus = ListModule.Append(toolMenus, drawingTools);
            // Activation requests are ignored while the application is in input mode, and each
            // accepted one shows the window first.
            var toolbarActions = toolBarWindow.ActivateToolbarObservable(
                    possibleLaunchLoad).Where(_ => !application.InputMode())
                .Do(_ => toolBarWindow.Show());
            // Skip(1) drops the first input-mode value so the window is not shown at setup. After
            // that it is re-shown only when input mode is off and the window is not already
            // active.
            var inputModeActions = application.InputModeObs()
                .Skip(1)
                .Where(_ => !application.InputMode() && !toolBarWindow.IsActive)
                .Do(_ => toolBarWindow.Show());
            // Every merged event, including a plain focus loss, ends in a call that brings the
            // toolbar to the foreground.
            var fSharpActions = toolbarActions.Merge(toolBarWindow.LoseFocusObservable())
                .Merge(inputModeActions);
            // The list holds the foreground subscription, the close button's disposable and every
            // menu disposable, so one Closing pass releases them all.
            var cons = FSharpList<IDisposable>.Cons(
                fSharpActions.Subscribe(_ => setForegroundWindow(toolBarWindow)),
                FSharpList<IDisposable>.Cons(Controls.CloseButton(toolBarWindow), menus));
            // The list is kept in a mutable ref so the Closing handler can empty it after
            // disposing.
            var disposables = new FSharpRef<FSharpList<IDisposable>>(cons);
            toolBarWindow.Closing +=
                (_, e) =>
                {
                    ListModule.Iterate(FuncConvert.FromAction<IDisposable>(x => x.Dispose()), disposables.contents);
                    // Resetting to the empty list means a second Closing event disposes nothing
                    // twice.
                    disposables.contents = FSharpList<IDisposable>.Empty;
                };
            void penoffs()
            {
                // Acts only while the window is visible and has no parent; otherwise neither
                // penoff nor Close runs.
                if (!(toolBarWindow.IsVisible && toolBarWindow.Parent == null)) return;
                penoff();
                toolBarWindow.Close();
            }

            // Any of these events triggers a fresh check of whether the menu fits below the
            // toolbar. The first two sources are mapped to a unit value so every source has the
            // same type.
            var toolWindows = Observable.Merge(application.HighResObservable().Select(_ => (Unit) null))
                .Merge(application.AcceleratedObservable().Select(_ => (Unit) null))
                .Merge(LanguageSelection.CurrentCultureObs())
                .Merge(toolBarWindow.SizeChangedObs())
                .Merge(toolBarWindow.LoseFocusObservable());

            toolBarWindow.Closed += (_, __) => penoffs();

            // Publish().RefCount() lets every subscriber share one evaluation per event instead of
            // re-running CanMenuFitBelow for each one.
            var canMenuFitBelow = toolWindows
                .Select(_ => toolBarWindow.CanMenuFitBelow())
                .Publish().RefCount();
            var canMenuFitRightObs = canMenuFitRight(toolBarWindow);
            // Starts as true until canMenuFitRightObs emits. revealMenu reads this cached value
            // rather than subscribing itself.
            var canMenuFitRightVal = new FSharpRef<bool>(true);
            // canMenuFitRightObs is subscribed three times here: once to cache the flag, once to
            // place the container and once to log it.
            canMenuFitRightObs
                .Subscribe(fitRight => { canMenuFitRightVal.contents = fitRight; });
            canMenuFitRightObs
                .Subscribe(menuFitsRight =>
                {
                    toolBarWindow.windowContainer.HorizontalAlignment = menuFitsRight
                        ? System.Windows.HorizontalAlignment.Left
                        : System.Windows.HorizontalAlignment.Right;
                    // If it fits right, the margin is left 570, top 58, right 0. Otherwise it is
                    // left 0, top 58, right 584, mirroring the container to the other side.
                    toolBarWindow.windowContainer.Margin =
                        new Thickness(menuFitsRight ? 570 : 0, 58, menuFitsRight ? 0 : 584, 0);
                });
            canMenuFitRightObs
                .Subscribe(fitRight => Trace.TraceInformation(fitRight.ToString()));

            X.ToolbarPositionUI(toolBarWindow, canMenuFitBelow);
            toolbarHiding(toolBarWindow, canMenuFitRightObs, application);

            return menuButtonSetup(toolBarWindow, application, canMenuFitRightVal, canMenuFitRightObs);
        }

        static Action menuButtonSetup(ToolBarWindow toolBarWindow,
            ApplicationViewModel application,
            FSharpRef<bool> canMenuFitRightVal,
            IObservable<bool> canMenuFitRight)
        {
            // The as cast gives null if DataContext is not a ToolBarViewModel, and that null is
            // passed on to ToolsViewModel.
            var toolBarController = toolBarWindow.DataContext as ToolBarViewModel;
            var toolsViewModel = new ToolsViewModel(application, toolBarController);
            var settingsViewModel = new SettingsViewModel(application);
            var upgradeViewModel = application.Upgrade();
            var aboutViewModel = application.About();
            var useHighRes = application.UseHighRes();

            // Lazy delays building each side window until its Value is first read.
            var settingsWindowController = new Lazy<SettingsSideWindow>(() => new SettingsSideWindow(
                settingsViewModel,
                toolsViewModel.CloseView,
                toolsViewModel.ReportBug,
                toolsViewModel.WebsiteLinks,
                canMenuFitRight));

            var helpWindow = new Lazy<HelpSideWindow>(() =>
                new HelpSideWindow(toolsViewModel.CloseView, canMenuFitRight));

            var upgradeWindow = new Lazy<UpgradeSideWindow>(() =>
                new UpgradeSideWindow(
                    upgradeViewModel,
                    toolsViewModel.CloseView,
                    canMenuFitRight,
                    useHighRes));

            var showBuyScreen = new Subject<Unit>();

            // The About window's callback forwards its unit argument into showBuyScreen and
            // returns null as the F# unit.
            var aboutWindow = new Lazy<AboutSideWindow>(() =>
                new AboutSideWindow(
                    aboutViewModel,
                    toolsViewModel.CloseView,
                    canMenuFitRight,
                    useHighRes,
                    FSharpFunc<Unit, Unit>.FromConverter(arg =>
                    {
                        showBuyScreen.OnNext(arg);
                        return null;
                    })));


            var buttonPressed = new Subject<ToolbarButtons.MenuButtons>();
            var buttonHovered = new Subject<ToolbarButtons.MenuButtons>();
            // Each time the mouse enters the container, OtherButton is pushed into buttonHovered.
            // This subscription is what the returned action disposes.
            var hoverSubscription =
                Observable.FromEventPattern<System.Windows.Input.MouseEventHandler, System.Windows.Input.MouseEventArgs>(
                        h => toolBarWindow.windowContainer.MouseEnter += h,
                        h => toolBarWindow.windowContainer.MouseEnter -= h)
                    .Subscribe(_ => buttonHovered.OnNext(ToolbarButtons.MenuButtons.OtherButton));

            var transform = new TranslateTransform();
            toolBarWindow.sideMenu.RenderTransform = transform;
            var revealMenu =
                FuncConvert.FromAction(() =>
                {
                    // Passing null clears any running animation, so the X value assigned next
                    // takes effect.
                    transform.BeginAnimation(TranslateTransform.XProperty, null);
                    // The menu starts one container width off to the side it will appear on. For
                    // example, with width 300 and right-fit true, X starts at -300 and slides to
                    // 0.
                    transform.X = canMenuFitRightVal.contents
                        ? -toolBarWindow.windowContainer.ActualWidth
                        : toolBarWindow.windowContainer.ActualWidth;
                    // The animation lasts 200 ms with a cubic exponential ease, ending at X = 0.
                    transform.BeginAnimation(TranslateTransform.XProperty,
                        new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(200)))
                        {
                            EasingFunction = new ExponentialEase {Exponent = 3}
                        });
                });

            // Reading upgradeWindow.Value here creates the upgrade window as soon as the buttons
            // are set up, unlike the other lazy windows.
            var setupMenuButtons = FuncConvert.FromAction(() =>
                ais(toolBarWindow, buttonPressed, revealMenu, upgradeWindow.Value));
            // Invoked at once with null as the unit argument, so the buttons are wired before the
            // method returns.
            setupMenuButtons.Invoke(null);

            toolBarWindow.arrowHeadMenu.SetArrowheadMenuClickActions(application.ArrowHeadsViewModel());
            toolBarWindow.analysisMenu.SetClickActions(application);
            toolBarWindow.shapeMenu.SetClickActions(application);

            return () => hoverSubscription.Dispose();
        }
    }
}

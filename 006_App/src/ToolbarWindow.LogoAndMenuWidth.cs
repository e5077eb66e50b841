/*
 * Holds the small function objects that the toolbar window uses as callbacks for the logo, the
 * menu, button state, screenshots, widths, screen bounds and curried number formatting. Classes
 * that need outside state keep it in public fields set by their constructor, and their Invoke does
 * the work. Classes with a parameterless constructor share one static Instance.
 * DelayedToolbarUpdate builds an async that waits about a millisecond and then runs
 * ToolbarUpdateDispatcher. That dispatcher posts an OpacityResetter onto the window's dispatch
 * subject, so the opacity change runs wherever that subject's subscriber runs it. Methods typed to
 * return F# unit return null, which is how F# represents unit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;

public static partial class ToolbarWindow {

    /// <summary>
    /// Sets the toolbar grid fully opaque. It is not called directly: ToolbarUpdateDispatcher hands
    /// it to the window's dispatch subject to run later.
    /// </summary>
    internal sealed class OpacityResetter<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;

        internal OpacityResetter(ToolbarContent<Key, NativeBitmapImage> toolbarContent) {
            this.toolbarContent = toolbarContent;
        }

        public override Unit Invoke(Unit _arg2) {
            // Pushes 1.0 to every subscriber of the grid container's opacity subject.
            toolbarContent.gridContainer.opacity.OnNext(1.0);
            return null;
        }
    }

    /// <summary>
    /// Second step of the delayed update: it runs after the sleep in DelayedToolbarUpdate has
    /// finished.
    /// </summary>
    internal sealed class ToolbarUpdateDispatcher<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
        public CrossPlatformUI.Window<Key> toolBarWindow;
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;

        internal ToolbarUpdateDispatcher(CrossPlatformUI.Window<Key> toolBarWindow, ToolbarContent<Key, NativeBitmapImage> toolbarContent) {
            this.toolBarWindow = toolBarWindow;
            this.toolbarContent = toolbarContent;
        }

        /// <summary>
        /// Only queues the reset and returns the async builder's Zero, which completes at once with
        /// unit, so the async chain does not wait for the opacity change to run.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit _arg1) {
            toolBarWindow.dispatch.OnNext(new OpacityResetter<Key, NativeBitmapImage>(toolbarContent));
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    /// <summary>
    /// Async body that runs computation on the given activation context and then feeds its unit
    /// result to binder, like a `let!` followed by the rest of a workflow.
    /// </summary>
    internal sealed class AsyncBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
        public FSharpAsync<Unit> computation;
        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        internal AsyncBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
        }
    }

    /// <summary>
    /// Produces the async that briefly delays the opacity reset. Calling Invoke only builds the
    /// workflow; nothing sleeps or dispatches until the caller starts it.
    /// </summary>
    internal sealed class DelayedToolbarUpdate<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
        public CrossPlatformUI.Window<Key> toolBarWindow;
        public ToolbarContent<Key, NativeBitmapImage> toolbarContent;

        internal DelayedToolbarUpdate(CrossPlatformUI.Window<Key> toolBarWindow, ToolbarContent<Key, NativeBitmapImage> toolbarContent) {
            this.toolBarWindow = toolBarWindow;
            this.toolbarContent = toolbarContent;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            // Sleep takes milliseconds, so the wait is 1 ms, and this line only describes the wait
            // without starting it.
            var sleep = FSharpAsync.Sleep(1);
            FSharpFunc<Unit, FSharpAsync<Unit>> dispatchStep = new ToolbarUpdateDispatcher<Key, NativeBitmapImage>(toolBarWindow, toolbarContent);
            // MakeAsync wraps the bind step so the order is fixed: the sleep finishes first, then
            // dispatchStep posts the reset.
            return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindStep(sleep, dispatchStep));
        }
    }

    /// <summary>
    /// Pushes a loaded image into the logo image subject as Some, so subscribers see a present
    /// image rather than None.
    /// </summary>
    internal sealed class BitmapImageBinding<NativeBitmapImage> : FSharpFunc<CrossPlatformUI.BitmapImage<NativeBitmapImage>, Unit> {
        public BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> LogoImage;

        internal BitmapImageBinding(BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> LogoImage) {
            this.LogoImage = LogoImage;
        }

        public override Unit Invoke(CrossPlatformUI.BitmapImage<NativeBitmapImage> im) {
            LogoImage.OnNext(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(im));
            return null;
        }
    }

    /// <summary>
    /// Switches the logo between its light and dark variants. It sets the image and the ellipse
    /// background together so the two stay matched.
    /// </summary>
    internal sealed class LogoUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Unit> {
        public Images.ImageLibrary<NativeBitmapImage> Images;
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        internal LogoUpdater(Images.ImageLibrary<NativeBitmapImage> Images,
                             FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent,
                             FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer) {
            this.Images = Images;
            this.getContent = getContent;
            this.getContainer = getContainer;
        }

        /// <summary>
        /// For example, true gives the "toolbar_logo_dark" image on a white ellipse, and false
        /// gives "toolbar_logo" on a black ellipse.
        /// </summary>
        public override Unit Invoke(bool flipLogoEllipseColor) {
                  var bmp = flipLogoEllipseColor
                            ? Images.getImageSource("toolbar_logo_dark")
                            : Images.getImageSource("toolbar_logo");

                  // BindImage returns a setter for the content named "logoEllipseImage", and the
                  // setter is applied to the chosen bitmap at once.
                  BindImage<Key, NativeBitmapImage>(getContent, "logoEllipseImage").Invoke(bmp);
                  var rgb = flipLogoEllipseColor
                            ? CrossPlatformUI.Colors.white
                            : CrossPlatformUI.Colors.black;
                  var color = FSharpOption<CrossPlatformUI.Color>.Some(rgb);
                  
                  // The container is looked up by name on every call. Its background subject takes
                  // an option, so the color is wrapped in Some.
                  getContainer.Invoke("logoEllipse").background.OnNext(color);
                  return null;
        }
    }

    /// <summary>
    /// Stateless predicate over a (flag, whiteboard mode) pair, shared through Instance.
    /// </summary>
    internal sealed class ActiveWhiteboardPredicate : FSharpFunc<Tuple<bool, ViewModel.WhiteboardMode>, bool> {
        internal ActiveWhiteboardPredicate() {
        }

        public override bool Invoke(Tuple<bool, ViewModel.WhiteboardMode> _arg2) {
            // Matches only when the flag is true and the whiteboard is off. Any other
            // combination gives false.
            if (_arg2.Item1 && _arg2.Item2.IsOff) {
                return true;
            }
            return false;
        }

        internal static readonly ActiveWhiteboardPredicate Instance = new ActiveWhiteboardPredicate();
    }

    /// <summary>
    /// Clears the menu buttons' hover and pressed highlight by sending OtherButton to both
    /// subjects.
    /// </summary>
    internal sealed class ButtonStateResetter<Key> : FSharpFunc<Unit, Unit> {
        public ViewModel.ToolsViewModel toolsViewModel;
        public CrossPlatformUI.Window<Key> toolBarWindow;
        public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;
        public Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        internal ButtonStateResetter(ViewModel.ToolsViewModel toolsViewModel, CrossPlatformUI.Window<Key> toolBarWindow,
                                     Subject<ToolbarButtonUtils.MenuButtons> buttonPressed,
                                     Subject<ToolbarButtonUtils.MenuButtons> buttonHovered) {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(Unit unitVar0) {
            // The reset happens only when batch mode is off and the window is inactive. For
            // example, with batchMode false and active false both subjects get OtherButton, and in
            // any other case nothing is sent.
            if (!toolsViewModel.batchMode && !toolBarWindow.active.Value) {
              buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
              buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);
              return null;
            }
            return null;
        }
    }

    /// <summary>
    /// Runs when the toolbar is docked. It hides the panels, shows the background notification and
    /// restarts the click count.
    /// </summary>
    internal sealed class DockNotificationShown : FSharpFunc<Unit, Unit> {
        public ViewModel.ToolsViewModel toolsViewModel;
        /// <summary>
        /// Ref cell shared with the code that created it, so resetting contents here is visible to
        /// every other holder of the same cell.
        /// </summary>
        public FSharpRef<int> notifyIconClicksSinceDock;
        public FSharpRef<FSharpFunc<Unit, Unit>> showRunningBackgroundNotification;

        internal DockNotificationShown(ViewModel.ToolsViewModel toolsViewModel, FSharpRef<int> notifyIconClicksSinceDock,
                                       FSharpRef<FSharpFunc<Unit, Unit>> showRunningBackgroundNotification) {
            this.toolsViewModel = toolsViewModel;
            this.notifyIconClicksSinceDock = notifyIconClicksSinceDock;
            this.showRunningBackgroundNotification = showRunningBackgroundNotification;
        }

        public override Unit Invoke(Unit x) {
            toolsViewModel.panelsVisible.OnNext(false);
            // The notification function is read from its ref cell at call time, so whatever
            // function was stored last is the one that runs.
            showRunningBackgroundNotification.contents.Invoke(null);
            notifyIconClicksSinceDock.contents = 0;
            return null;
        }
    }

    /// <summary>
    /// Asks the host for a file stream to save a screenshot into, passes the stream to a callback
    /// that writes to it, then disposes of it.
    /// </summary>
    internal sealed class SaveScreenshotHandler<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FileStream, Unit>, Unit> {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;
        public ViewModel.ToolsViewModel toolsViewModel;
        public CrossPlatformUI.Window<Key> toolBarWindow;

        internal SaveScreenshotHandler(CreateWindowParams<Key, NativeBitmapImage> winPars, ViewModel.ToolsViewModel toolsViewModel,
                                       CrossPlatformUI.Window<Key> toolBarWindow) {
            this.winPars = winPars;
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(FSharpFunc<FileStream, Unit> callback) {
            // The dialog title and file filter are localized with the current language value at
            // the moment of the call.
            var title = UIStrings.getString(toolsViewModel.Lang.Value, UIStrings.Strings.screenshot_savefiledialog_savescreenshot);
            var filter = UIStrings.getString(toolsViewModel.Lang.Value, UIStrings.Strings.screenshot_savefiledialog_pngfile);
            var res = winPars.getScreenShotSaveStream.Invoke(Tuple.Create(title, filter));
            // F# represents None as null, so a null result means no stream was offered. In that
            // case nothing is written and no error is reported.
            if (res != null) {
                    FSharpResult<FileStream, string> v = res.Value;
                    if (v.IsOk) {
                      var s = v.ResultValue;
                      callback.Invoke(s);
                      // The stream is disposed of here, after the callback returns, so the
                      // callback must not keep it for later use.
                      s.Dispose();
                    }
                    else {
                      // The file could not be opened. The error text goes to the view model's
                      // screenshot error subject and is not thrown.
                      toolsViewModel.ScreenShotError.OnNext(v.ErrorValue);
                    }

            }
            // Sent on every path (success, error or no stream), so the window's topmost state is
            // updated after the dialog whatever happened.
            toolBarWindow.updateTopMost.OnNext(null);
            return null;
        }
    }

    /// <summary>
    /// Asks the toolbar window to activate itself by sending unit (null) to its activate subject.
    /// </summary>
    internal sealed class ToolbarActivator<Key> : FSharpFunc<Unit, Unit> {
        public CrossPlatformUI.Window<Key> toolBarWindow;

        internal ToolbarActivator(CrossPlatformUI.Window<Key> toolBarWindow) {
            this.toolBarWindow = toolBarWindow;
        }

        public override Unit Invoke(Unit _arg3) {
            toolBarWindow.activate.OnNext(null);
            return null;
        }
    }

    internal sealed class StringPusher : FSharpFunc<string, Unit> {
        /// <summary>
        /// BehaviorSubject keeps the last value pushed, so late subscribers receive the most recent
        /// string straight away.
        /// </summary>
        public BehaviorSubject<string> objectArg;

        internal StringPusher(BehaviorSubject<string> objectArg) {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(string value) {
            objectArg.OnNext(value); 
            return null;
        }
    }

    internal sealed partial class ListValueSelector : FSharpFunc<IList<double>, double> {
        internal ListValueSelector() {
        }

        /// <summary>
        /// Shared stateless instance, so callers do not allocate a new function object each time.
        /// </summary>
        internal static readonly ListValueSelector Instance = new ListValueSelector();
    }

    /// <summary>
    /// Converts an optional width to a plain number, counting a missing width as zero.
    /// </summary>
    internal sealed class OptionalWidthOrZero : FSharpFunc<FSharpOption<double>, double> {
        internal OptionalWidthOrZero() {
        }

        public override double Invoke(FSharpOption<double> option) {
            // F# None is null, so a null option yields 0.0 and Some(w) yields w. For example,
            // Some(85.0) gives 85.0 and None gives 0.0.
            if (option != null) {
                return option.Value;
            }
            return 0.0;
        }

        internal static readonly OptionalWidthOrZero Instance = new OptionalWidthOrZero();
    }

    /// <summary>
    /// Turns a container name into an observable of its width as plain doubles.
    /// </summary>
    internal sealed class WidthObservableSelector<Key, NativeBitmapImage> : FSharpFunc<string, IObservable<double>> {
        public FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer;

        internal WidthObservableSelector(FSharpFunc<string, CrossPlatformUI.Container<Key, NativeBitmapImage>> getContainer) {
            this.getContainer = getContainer;
        }

        public override IObservable<double> Invoke(string name) {
            // The container is looked up on each Invoke. The mapped observable then emits once for
            // each width change, with None mapped to 0.0.
            var w = getContainer.Invoke(name).width;
            return FSharp.Control.Reactive.ObservableModule.map<FSharpOption<double>, double>(
                OptionalWidthOrZero.Instance, w);
        }
    }

    internal sealed class OptionalDoublePusher : FSharpFunc<FSharpOption<double>, Unit> {
        /// <summary>
        /// As with StringPusher, the BehaviorSubject holds the most recent optional width for late
        /// subscribers.
        /// </summary>
        public BehaviorSubject<FSharpOption<double>> objectArg;

        internal OptionalDoublePusher(BehaviorSubject<FSharpOption<double>> objectArg) {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(FSharpOption<double> value) {
            objectArg.OnNext(value); 
            return null;
        }
    }

    /// <summary>
    /// Adds fixed spacing to a measured width and forwards the result as an optional value.
    /// </summary>
    internal sealed class ToolbarOffsetCalculator : FSharpFunc<double, Unit> {
        public FSharpFunc<FSharpOption<double>, Unit> func2;

        internal ToolbarOffsetCalculator(FSharpFunc<FSharpOption<double>, Unit> func2) {
            this.func2 = func2;
        }

        public override Unit Invoke(double x) {
            // Adds 12.0 and then 20.0 to the width. For example, x = 100.0 sends Some(132.0) to
            // func2.
            return func2.Invoke(FSharpOption<double>.Some(20.0 + (12.0 + x)));
        }
    }

    /// <summary>
    /// Sets the text of the six menu entries from one lookup function, which maps a table of
    /// language/text pairs to the string to show.
    /// </summary>
    internal sealed class MenuTextUpdater<Key, NativeBitmapImage> : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit> {
        public FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        internal MenuTextUpdater(FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent) {
            this.getContent = getContent;
        }

        /// <summary>
        /// Each string is looked up and bound in turn: about, help, settings, upgrade, activate
        /// pro, then close toolbar. The result of the last bind is returned as the unit result.
        /// </summary>
        public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr) {
             var str = getStr.Invoke(UIStrings.Strings.menu_about);
             BindTextBlock<Key, NativeBitmapImage>(getContent, "menuAboutTextBlock").Invoke(str);
             str = getStr.Invoke(UIStrings.Strings.menu_help);
             BindTextBlock<Key, NativeBitmapImage>(getContent, "menuHelpTextBlock").Invoke(str);
             str = getStr.Invoke(UIStrings.Strings.menu_settings);
             BindTextBlock<Key, NativeBitmapImage>(getContent, "menuSettingsTextBlock").Invoke(str);
             str = getStr.Invoke(UIStrings.Strings.menu_upgrade);
             BindTextBlock<Key, NativeBitmapImage>(getContent, "menuUpgradeTextBlock").Invoke(str);
             str = getStr.Invoke(UIStrings.Strings.menu_activatepro);
             BindTextBlock<Key, NativeBitmapImage>(getContent, "menuActivateProTextBlock").Invoke(str);
             str = getStr.Invoke(UIStrings.Strings.menu_closetoolbar);
             return BindTextBlock<Key, NativeBitmapImage>(getContent, "menuQuitTextBlock").Invoke(str);
        }
    }

    /// <summary>
    /// Shifts an optional screen rectangle by fixed amounts and drops its trailing string.
    /// </summary>
    internal sealed class ScreenBoundsOffset : FSharpFunc<FSharpOption<Tuple<double, double, double, double, string>>, FSharpOption<Tuple<double, double, double, double>>> {
        internal ScreenBoundsOffset() {
        }

        public override FSharpOption<Tuple<double, double, double, double>> Invoke(FSharpOption<Tuple<double, double, double, double, string>> screenDist) {
            // None (null) maps to None without any arithmetic.
            if (screenDist == null)
              return null;
            var value = screenDist.Value;
            var x1 = value.Item1;
            var y1 = value.Item2;
            var x2 = value.Item3;
            var y2 = value.Item4; 
            // Item3 passes through unchanged while the other three fields are shifted. For
            // example, (10, 20, 300, 40, "s") becomes (550, 574, 300, 630).
            return FSharpOption<Tuple<double, double, double, double>>.Some(
                Tuple.Create(x1 + 540.0, y1 + 554.0, x2, y2 + 590.0));
        }

        internal static readonly ScreenBoundsOffset Instance = new ScreenBoundsOffset();
    }

    internal sealed class HighDpiScaleChecker : FSharpFunc<double, bool> {
        internal HighDpiScaleChecker() {
        }

        public override bool Invoke(double scale) {
            // The comparison is strict, so a scale of exactly 1.0 gives false and 1.25 gives true.
            return scale > 1.0;
        }

        internal static readonly HighDpiScaleChecker Instance = new HighDpiScaleChecker();
    }

    /// <summary>
    /// Last stage of a curried formatter chain: it applies the final double and returns the
    /// formatted string.
    /// </summary>
    internal sealed class DoubleToStringFormatter : FSharpFunc<double, string> {
        public FSharpFunc<double, string> Formatter;

        internal DoubleToStringFormatter(FSharpFunc<double, string> Formatter) {
            this.Formatter = Formatter;
        }

        public override string Invoke(double value) {
            return Formatter.Invoke(value);
        }
    }

    /// <summary>
    /// Applies one double to a two-argument curried formatter and wraps the resulting one-argument
    /// function in DoubleToStringFormatter.
    /// </summary>
    internal sealed class DoubleToStringPartial : FSharpFunc<double, FSharpFunc<double, string>> {
        public FSharpFunc<double, FSharpFunc<double, string>> Formatter;

        internal DoubleToStringPartial(FSharpFunc<double, FSharpFunc<double, string>> Formatter) {
            this.Formatter = Formatter;
        }

        public override FSharpFunc<double, string> Invoke(double value) {
            var next = Formatter.Invoke(value);
            return new DoubleToStringFormatter(next);
        }
    }

    /// <summary>
    /// Applies one double to a three-argument curried formatter and wraps the rest in
    /// DoubleToStringPartial. Together these classes apply a formatter one double at a time, and
    /// the string appears only after the last argument.
    /// </summary>
    internal sealed class DoublePairToStringPartial : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> {
        public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> Formatter;

        internal DoublePairToStringPartial(FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>> Formatter) {
            this.Formatter = Formatter;
        }

        public override FSharpFunc<double, FSharpFunc<double, string>> Invoke(double value) {
            var next = Formatter.Invoke(value);
            return new DoubleToStringPartial(next);
        }
    }

    internal sealed partial class DoubleTripleToStringPartial : FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> {
        public FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> EdgeFormatStage;

        internal DoubleTripleToStringPartial(FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, FSharpFunc<double, string>>>> EdgeFormatStage) {
            this.EdgeFormatStage = EdgeFormatStage;
        }
    }
}

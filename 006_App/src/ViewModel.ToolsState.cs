/*
 * Holds the toolbar's state as Rx subjects that callers both push into and subscribe to, plus a
 * few flags fixed at construction. Each BehaviorSubject keeps a current value and hands it to
 * every new subscriber at once, so a late subscriber still sees the present state. Each plain
 * Subject<Unit> only forwards events raised after a subscriber attached, so it carries clicks and
 * signals, not state. The constructor builds every subject with its starting value, and each
 * property returns that same instance, so a value pushed through one property reaches every
 * subscriber of it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;

public static partial class ViewModel
{
    /// <summary>
    /// The toolbar's state. From previewFeatures to UIScale the fields are in F# declaration order,
    /// the order in which the obfuscated names some callers use were given (bba is previewFeatures,
    /// bbd Lang, bcs isPro, bdf UIScale).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class ToolsViewModel
    {
        /// <summary>
        /// State fields: BehaviorSubject&lt;T&gt;.Value reads the latest pushed value, and OnNext
        /// replaces it and notifies current subscribers.
        /// </summary>
        internal BehaviorSubject<bool> hideProToolsSubject;
        internal BehaviorSubject<bool> showBrightToolbarSubject;
        internal BehaviorSubject<bool> isExpandedSubject;
        internal BehaviorSubject<bool> isCompactSubject;
        internal BehaviorSubject<bool> panelsVisibleSubject;
        internal BehaviorSubject<bool> currentlyVisibleWindowSubject;
        internal BehaviorSubject<bool> isExtraButtonVisibleSubject;
        /// <summary>
        /// Signal fields such as this one store no value; a subscriber that attaches after an
        /// OnNext never sees that event.
        /// </summary>
        internal Subject<Unit> refreshToolsSubject;
        /// <summary>
        /// The readonly fields are set once in the constructor and cannot be reassigned afterwards,
        /// unlike the subject fields, which are mutable references.
        /// </summary>
        internal readonly bool batchModeField;
        internal readonly bool hasPenCouponField;
        internal readonly bool testModeField;
        internal readonly bool debugField;
        /// <summary>
        /// readonly fixes only the reference; the PreviewFeatures object it points to may still
        /// change its own state.
        /// </summary>
        internal readonly PreviewFeatures previewFeaturesField;
        internal Subject<Unit> screenLayoutChangedSubject;
        internal BehaviorSubject<ViewModel.Lang> systemLangSubject;
        internal BehaviorSubject<ViewModel.Lang> langSubject;
        internal BehaviorSubject<bool> visibleSubject;
        internal BehaviorSubject<bool> inkVisibleSubject;
        internal Subject<Unit> inkVisibleDownSubject;
        internal BehaviorSubject<ViewModel.BrushMode> brushModeSubject;
        internal BehaviorSubject<ViewModel.FadingInkMode> fadingInkModeSubject;
        internal BehaviorSubject<ViewModel.PenSize> penSizeSubject;
        internal BehaviorSubject<ViewModel.PenSize> highlighterSizeSubject;
        internal BehaviorSubject<ViewModel.PenSize> textSizeSubject;
        internal BehaviorSubject<ViewModel.PenSize> lineSizeSubject;
        internal BehaviorSubject<ViewModel.PenSize> ellipseSizeSubject;
        internal BehaviorSubject<ViewModel.PenSize> rectangleSizeSubject;
        internal BehaviorSubject<ViewModel.PenSize> arrowSizeSubject;
        internal BehaviorSubject<ViewModel.Color> currentColorSubject;
        /// <summary>
        /// The four palette colours travel as one tuple value, so changing a single entry means
        /// pushing a whole new tuple with the other three copied over.
        /// </summary>
        internal BehaviorSubject<Tuple<ViewModel.Color, ViewModel.Color, ViewModel.Color, ViewModel.Color>> colorPalletSubject;
        internal Subject<Unit> undoClickedSubject;
        internal BehaviorSubject<ViewModel.WhiteboardMode> whiteboardModeSubject;
        internal Subject<Unit> clearClickedSubject;
        internal Subject<Unit> takeScreenshotClickedSubject;
        internal Subject<string> screenShotErrorSubject;
        internal Subject<Unit> quitClickedSubject;
        internal Subject<Unit> pickColorClickedSubject;
        internal Subject<Unit> penStrokeCompletedSubject;
        internal Subject<Unit> miniColorPallet1ClickedSubject;
        internal Subject<Unit> miniColorPallet2ClickedSubject;
        internal Subject<Unit> miniColorPallet3ClickedSubject;
        internal Subject<Unit> miniColorPallet4ClickedSubject;
        internal Subject<Unit> miniColorPallet5ClickedSubject;
        internal Subject<Unit> miniColorPallet6ClickedSubject;
        /// <summary>
        /// These six subjects hold CrossPlatformUI.Color, a different type from the ViewModel.Color
        /// used by CurrentColor and the palette tuple.
        /// </summary>
        internal BehaviorSubject<CrossPlatformUI.Color> miniColorPallet1ColorSubject;
        internal BehaviorSubject<CrossPlatformUI.Color> miniColorPallet2ColorSubject;
        internal BehaviorSubject<CrossPlatformUI.Color> miniColorPallet3ColorSubject;
        internal BehaviorSubject<CrossPlatformUI.Color> miniColorPallet4ColorSubject;
        internal BehaviorSubject<CrossPlatformUI.Color> miniColorPallet5ColorSubject;
        internal BehaviorSubject<CrossPlatformUI.Color> miniColorPallet6ColorSubject;
        internal Subject<Unit> penSizeIncreasedClickSubject;
        internal Subject<Unit> penSizeDecreaseClickSubject;
        /// <summary>
        /// Subscribers receive an F# function that takes a FileStream rather than data; what gets
        /// written depends on the function pushed.
        /// </summary>
        internal Subject<FSharpFunc<FileStream, Unit>> screenShotSaveStreamSubject;
        /// <summary>
        /// A ReplaySubject created with no buffer size keeps every value ever pushed and replays
        /// them all, in order, to each new subscriber.
        /// </summary>
        internal ReplaySubject<ViewModel.UpdateScreenInfo> showUpdateScreenSubject;
        /// <summary>
        /// Both position subjects hold an optional (int, int) pair; an F# None is represented as
        /// null in C#.
        /// </summary>
        internal BehaviorSubject<FSharpOption<Tuple<int, int>>> startUpPositionSubject;
        internal BehaviorSubject<FSharpOption<Tuple<int, int>>> windowPositionSubject;
        internal BehaviorSubject<bool> isProSubject;
        internal BehaviorSubject<bool> isTrialSubject;
        internal BehaviorSubject<bool> expandedColorsSubject;
        internal BehaviorSubject<bool> lineToolTipShownSubject;
        internal BehaviorSubject<bool> ellipseToolTipShownSubject;
        internal BehaviorSubject<bool> rectangleToolTipShownSubject;
        internal BehaviorSubject<bool> arrowToolTipShownSubject;
        internal BehaviorSubject<bool> inkWindowPressedSubject;
        internal BehaviorSubject<bool> runningInBackgroundNotificationSubject;
        internal Subject<Unit> aboutToQuitSubject;
        internal Subject<Unit> quittingSubject;
        internal Subject<Unit> toolbarClickedSubject;
        internal Subject<Unit> focusSubject;
        /// <summary>
        /// A double scale factor; 1.0 is the starting value.
        /// </summary>
        internal BehaviorSubject<double> uiScaleSubject;

        /// <summary>
        /// Every subject starts at its default: cursor mode, English, medium sizes, ink visible,
        /// no whiteboard, not pro.
        /// </summary>
        public ToolsViewModel(bool testMode, bool debug)
        {
            // Starting values: a BehaviorSubject needs one here because subscribers receive it
            // immediately on subscribing.
            this.hideProToolsSubject = new BehaviorSubject<bool>(false);
            this.showBrightToolbarSubject = new BehaviorSubject<bool>(false);
            this.isExpandedSubject = new BehaviorSubject<bool>(true);
            this.isCompactSubject = new BehaviorSubject<bool>(false);
            this.panelsVisibleSubject = new BehaviorSubject<bool>(true);
            this.currentlyVisibleWindowSubject = new BehaviorSubject<bool>(true);
            this.isExtraButtonVisibleSubject = new BehaviorSubject<bool>(false);
            this.refreshToolsSubject = new Subject<Unit>();
            // Both flags are set to false and, being readonly, keep that value for the object's
            // lifetime.
            this.batchModeField = false;
            this.hasPenCouponField = false;
            // testMode and debug are the only values taken from the caller; all others are fixed
            // defaults.
            this.testModeField = testMode;
            this.debugField = debug;
            this.previewFeaturesField = new PreviewFeatures();
            this.screenLayoutChangedSubject = new Subject<Unit>();
            this.systemLangSubject = new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN);
            this.langSubject = new BehaviorSubject<ViewModel.Lang>(ViewModel.Lang.EN);
            this.visibleSubject = new BehaviorSubject<bool>(true);
            this.inkVisibleSubject = new BehaviorSubject<bool>(true);
            this.inkVisibleDownSubject = new Subject<Unit>();
            this.brushModeSubject = new BehaviorSubject<ViewModel.BrushMode>(ViewModel.BrushMode.Cursor);
            this.fadingInkModeSubject = new BehaviorSubject<ViewModel.FadingInkMode>(ViewModel.FadingInkMode.Off);
            this.penSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            this.highlighterSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            this.textSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            this.lineSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            this.ellipseSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            this.rectangleSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            this.arrowSizeSubject = new BehaviorSubject<ViewModel.PenSize>(ViewModel.PenSize.Medium);
            // Uses the same three numbers as the palette's third entry on the next line, so the
            // current colour starts equal to that palette entry; changing one default without the
            // other breaks that match.
            this.currentColorSubject = new BehaviorSubject<ViewModel.Color>(new ViewModel.Color(237, 51, 51));
            // The tuple order is the slot order: black, white, then the two colours built from
            // numbers.
            this.colorPalletSubject = new BehaviorSubject<Tuple<ViewModel.Color, ViewModel.Color, ViewModel.Color, ViewModel.Color>>(Tuple.Create(ViewModel.black, ViewModel.white, new ViewModel.Color(237, 51, 51), new ViewModel.Color(254, 242, 0)));
            this.undoClickedSubject = new Subject<Unit>();
            this.whiteboardModeSubject = new BehaviorSubject<ViewModel.WhiteboardMode>(ViewModel.WhiteboardMode.Off);
            this.clearClickedSubject = new Subject<Unit>();
            this.takeScreenshotClickedSubject = new Subject<Unit>();
            this.screenShotErrorSubject = new Subject<string>();
            this.quitClickedSubject = new Subject<Unit>();
            this.pickColorClickedSubject = new Subject<Unit>();
            this.penStrokeCompletedSubject = new Subject<Unit>();
            this.miniColorPallet1ClickedSubject = new Subject<Unit>();
            this.miniColorPallet2ClickedSubject = new Subject<Unit>();
            this.miniColorPallet3ClickedSubject = new Subject<Unit>();
            this.miniColorPallet4ClickedSubject = new Subject<Unit>();
            this.miniColorPallet5ClickedSubject = new Subject<Unit>();
            this.miniColorPallet6ClickedSubject = new Subject<Unit>();
            // The last three numbers of slots 3 and 4 equal those of the palette's third and
            // fourth entries, so the mini slots start in step with the palette.
            this.miniColorPallet1ColorSubject = new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 0, 0, 0));
            this.miniColorPallet2ColorSubject = new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 255, 255, 255));
            this.miniColorPallet3ColorSubject = new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 237, 51, 51));
            this.miniColorPallet4ColorSubject = new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 254, 242, 0));
            this.miniColorPallet5ColorSubject = new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 0, 176, 0));
            this.miniColorPallet6ColorSubject = new BehaviorSubject<CrossPlatformUI.Color>(new CrossPlatformUI.Color(255, 51, 196, 237));
            this.penSizeIncreasedClickSubject = new Subject<Unit>();
            this.penSizeDecreaseClickSubject = new Subject<Unit>();
            this.screenShotSaveStreamSubject = new Subject<FSharpFunc<FileStream, Unit>>();
            // Unbounded replay: every update-screen value pushed here stays in memory for late
            // subscribers.
            this.showUpdateScreenSubject = new ReplaySubject<ViewModel.UpdateScreenInfo>();
            // null is F# None, so both positions start unset and subscribers first receive None.
            this.startUpPositionSubject = new BehaviorSubject<FSharpOption<Tuple<int, int>>>(null);
            this.windowPositionSubject = new BehaviorSubject<FSharpOption<Tuple<int, int>>>(null);
            // isPro and isTrial are separate subjects; nothing in this file derives one from the
            // other.
            this.isProSubject = new BehaviorSubject<bool>(false);
            this.isTrialSubject = new BehaviorSubject<bool>(false);
            this.expandedColorsSubject = new BehaviorSubject<bool>(false);
            this.lineToolTipShownSubject = new BehaviorSubject<bool>(false);
            this.ellipseToolTipShownSubject = new BehaviorSubject<bool>(false);
            this.rectangleToolTipShownSubject = new BehaviorSubject<bool>(false);
            this.arrowToolTipShownSubject = new BehaviorSubject<bool>(false);
            this.inkWindowPressedSubject = new BehaviorSubject<bool>(false);
            this.runningInBackgroundNotificationSubject = new BehaviorSubject<bool>(false);
            this.aboutToQuitSubject = new Subject<Unit>();
            this.quittingSubject = new Subject<Unit>();
            this.toolbarClickedSubject = new Subject<Unit>();
            this.focusSubject = new Subject<Unit>();
            // The scale starts at 1.0, so subscribers get that factor until a new one is pushed.
            this.uiScaleSubject = new BehaviorSubject<double>(1.0);
        }

        /// <summary>
        /// Set from the settings: hides the buttons of the pro tools.
        /// </summary>
        public BehaviorSubject<bool> HideProTools
        { [DebuggerNonUserCode]
          get { return this.hideProToolsSubject; } }

        /// <summary>
        /// Shows the pro buttons bright (usable) rather than greyed.
        /// </summary>
        public BehaviorSubject<bool> ShowBrightToolbarProp
        { [DebuggerNonUserCode]
          get { return this.showBrightToolbarSubject; } }

        /// <summary>
        /// Whether the toolbar's tool panel is open.
        /// </summary>
        public BehaviorSubject<bool> isExpanded
        { [DebuggerNonUserCode]
          get { return this.isExpandedSubject; } }

        /// <summary>
        /// Starts false; it is a separate subject from isExpanded, and nothing here ties the two
        /// together.
        /// </summary>
        public BehaviorSubject<bool> isCompact
        { [DebuggerNonUserCode]
          get { return this.isCompactSubject; } }

        /// <summary>
        /// Whether the side panels may show; they close when the toolbar goes to the background.
        /// </summary>
        public BehaviorSubject<bool> panelsVisible
        { [DebuggerNonUserCode]
          get { return this.panelsVisibleSubject; } }

        /// <summary>
        /// Whether the toolbar window is shown; the toolbar animates only then.
        /// </summary>
        public BehaviorSubject<bool> CurrentlyVisibleWindow
        { [DebuggerNonUserCode]
          get { return this.currentlyVisibleWindowSubject; } }

        /// <summary>
        /// Starts false; hands the current visibility to each new subscriber.
        /// </summary>
        public BehaviorSubject<bool> IsExtraButtonVisible
        { [DebuggerNonUserCode]
          get { return this.isExtraButtonVisibleSubject; } }

        /// <summary>
        /// Asks the tool buttons to redraw.
        /// </summary>
        public Subject<Unit> refreshTools
        { [DebuggerNonUserCode]
          get { return this.refreshToolsSubject; } }

        /// <summary>
        /// Returns the readonly field, which this constructor sets to false.
        /// </summary>
        public bool batchMode
        { [DebuggerNonUserCode]
          get { return this.batchModeField; } }

        /// <summary>
        /// Returns the readonly field, which this constructor sets to false, so it cannot change
        /// for the instance's life.
        /// </summary>
        public bool hasPenCoupon
        { [DebuggerNonUserCode]
          get { return this.hasPenCouponField; } }

        /// <summary>
        /// Returns the testMode argument given to the constructor, unchanged.
        /// </summary>
        public bool testMode
        { [DebuggerNonUserCode]
          get { return this.testModeField; } }

        /// <summary>
        /// Returns the debug argument given to the constructor, unchanged.
        /// </summary>
        public bool debug
        { [DebuggerNonUserCode]
          get { return this.debugField; } }

        /// <summary>
        /// Returns the same PreviewFeatures object on every call, so changes made through one
        /// caller are seen by all.
        /// </summary>
        public PreviewFeatures previewFeatures
        { [DebuggerNonUserCode]
          get { return this.previewFeaturesField; } }

        /// <summary>
        /// Raised when a screen is added or removed or its layout changes.
        /// </summary>
        public Subject<Unit> ScreenLayoutChanged
        { [DebuggerNonUserCode]
          get { return this.screenLayoutChangedSubject; } }

        /// <summary>
        /// The language of the operating system, shown beside the chosen one in the settings.
        /// </summary>
        public BehaviorSubject<ViewModel.Lang> SystemLang
        { [DebuggerNonUserCode]
          get { return this.systemLangSubject; } }

        /// <summary>
        /// The interface language every text is looked up in.
        /// </summary>
        public BehaviorSubject<ViewModel.Lang> Lang
        { [DebuggerNonUserCode]
          get { return this.langSubject; } }

        /// <summary>
        /// Starts true; it is a separate subject from CurrentlyVisibleWindow, and nothing here
        /// links the two.
        /// </summary>
        public BehaviorSubject<bool> Visible
        { [DebuggerNonUserCode]
          get { return this.visibleSubject; } }

        /// <summary>
        /// Holds the ink's visible state, starting true; InkVisibleDown carries presses without a
        /// value, and nothing in this file turns a press into a change here.
        /// </summary>
        public BehaviorSubject<bool> InkVisible
        { [DebuggerNonUserCode]
          get { return this.inkVisibleSubject; } }

        /// <summary>
        /// A press on the ink-visible (eye) button.
        /// </summary>
        public Subject<Unit> InkVisibleDown
        { [DebuggerNonUserCode]
          get { return this.inkVisibleDownSubject; } }

        /// <summary>
        /// Starts in Cursor, so the desktop stays usable until a tool is chosen.
        /// </summary>
        public BehaviorSubject<ViewModel.BrushMode> BrushMode
        { [DebuggerNonUserCode]
          get { return this.brushModeSubject; } }

        /// <summary>
        /// Starts at FadingInkMode.Off; new subscribers receive the current mode at once.
        /// </summary>
        public BehaviorSubject<ViewModel.FadingInkMode> FadingInkMode
        { [DebuggerNonUserCode]
          get { return this.fadingInkModeSubject; } }

        /// <summary>
        /// The shared size, and the pen's own when each tool keeps its size.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> PenSize
        { [DebuggerNonUserCode]
          get { return this.penSizeSubject; } }

        /// <summary>
        /// Each tool size is its own subject, all starting at Medium; pushing a size into one
        /// leaves the other tools' sizes as they were.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> HighlighterSize
        { [DebuggerNonUserCode]
          get { return this.highlighterSizeSubject; } }

        /// <summary>
        /// Text size, independent of the pen and shape sizes, starting at Medium.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> TextSize
        { [DebuggerNonUserCode]
          get { return this.textSizeSubject; } }

        /// <summary>
        /// Line tool size, separate from the other shapes' sizes, starting at Medium.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> LineSize
        { [DebuggerNonUserCode]
          get { return this.lineSizeSubject; } }

        /// <summary>
        /// Ellipse tool size, separate from the other shapes' sizes, starting at Medium.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> EllipseSize
        { [DebuggerNonUserCode]
          get { return this.ellipseSizeSubject; } }

        /// <summary>
        /// Rectangle tool size, separate from the other shapes' sizes, starting at Medium.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> RectangleSize
        { [DebuggerNonUserCode]
          get { return this.rectangleSizeSubject; } }

        /// <summary>
        /// Arrow tool size, starting at Medium like every other size subject in this class.
        /// </summary>
        public BehaviorSubject<ViewModel.PenSize> ArrowSize
        { [DebuggerNonUserCode]
          get { return this.arrowSizeSubject; } }

        /// <summary>
        /// The ink colour; it starts as the third quick colour, red.
        /// </summary>
        public BehaviorSubject<ViewModel.Color> CurrentColor
        { [DebuggerNonUserCode]
          get { return this.currentColorSubject; } }
    }
}

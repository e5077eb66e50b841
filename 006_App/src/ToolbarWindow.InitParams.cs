/*
 * Holds the startup parameters for the toolbar UI and the small function objects that refresh the
 * toolbar window. IntialiseEpicPenUIParams is an F# record: its constructor stores nineteen
 * values, read-only properties hand them back, and ToString prints them all. ToolbarRefreshAction
 * runs after a Task and posts a ToolbarRefreshFunc to the window's dispatch subject. When that
 * function later runs, it pushes true into the tools view model's Visible subject and then fires
 * the window's updateTopMost subject. The two Schedule classes capture a view model, a window and
 * a button subject, then forward them to ToolbarWindow.ScheduleToolbarRefresh. One passes its own
 * unit argument as the fourth argument, and the other passes null.
 */
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
using Color = CrossPlatformUI.Color;
using EpicPenCommonUtils;
using System;
using System.Threading.Tasks;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using static ViewModel;
using MenuButtons = ToolbarButtonUtils.MenuButtons;
using System.Diagnostics.CodeAnalysis;

public static partial class ToolbarWindow
{
    /// <summary>
    /// Flag 7 in SourceConstructFlags marks EpicPenUI as an F# module, so F# callers see a module
    /// that holds the record type rather than a static class.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)7)]
    public static class EpicPenUI
    {
        /// <summary>
        /// Flag 2 marks the class as an F# record type, so F# code can build it with record syntax
        /// and match on its fields. The Key and NativeBitmapImage type parameters are only carried
        /// through: Key goes to the settings view model, and NativeBitmapImage is what the image
        /// converter returns.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)2)]
        [Serializable]
        public sealed class IntialiseEpicPenUIParams<Key, NativeBitmapImage>
        {
            /// <summary>
            /// These internal fields back the read-only properties below, and the constructor is
            /// the only code shown that writes them.
            /// </summary>
            internal Product _product;
            internal EpicPenUIViewModel _epicPenUIViewModel;
            internal ToolsViewModel _toolsViewModel;
            internal SettingsViewModel<Key> _settingsViewModel;
            internal AboutViewModel _aboutViewModel;
            internal UpgradeViewModel _upgradeViewModel;
            internal AdvertisingViewModel _advertisingViewModel;
            /// <summary>
            /// Stored as object, so this class sets no rule on which window type is passed.
            /// </summary>
            internal object _parentWindow;
            /// <summary>
            /// The directory is kept as a plain string, and nothing here checks that it exists, is
            /// absolute or is non-empty.
            /// </summary>
            internal string _localStorageDir;
            /// <summary>
            /// Stored as given. Nothing here checks its range or whether it is zero or negative.
            /// </summary>
            internal double _initialToolbarUIScaleHint;
            /// <summary>
            /// This callback takes one line of trace text and returns F# Unit, so a C# caller gets
            /// back null rather than a result.
            /// </summary>
            internal FSharpFunc<string, Microsoft.FSharp.Core.Unit> _globalTraceWriteLine;
            /// <summary>
            /// The debug, installer, trial-expired and test flags are plain booleans with no rule
            /// tying them together, so any combination can be stored.
            /// </summary>
            internal bool _debugMode;
            /// <summary>
            /// Builds a NativeBitmapImage from a name and a stream. This class never reads the
            /// stream and never disposes it.
            /// </summary>
            internal FSharpFunc<Tuple<string, System.IO.Stream>, NativeBitmapImage> _imageFormatConverter;
            /// <summary>
            /// This record does not tie this flag to the two callbacks that follow, so the flag can
            /// be false while the callbacks are set, or the reverse.
            /// </summary>
            internal bool _rallaTraEnabled;
            /// <summary>
            /// This callback takes and returns F# Unit, so from C# it is called as Invoke(null) and
            /// is used only for its side effects.
            /// </summary>
            internal FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> _rallaTraRequestPeer;
            internal FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> _rallaTraRequestNoPeer;
            internal bool _installerMode;
            internal bool _showTrialExpiredUI;
            internal bool _testMode;
            /// <summary>
            /// The second argument of each CompilationMapping attribute is the field's position in
            /// the record. It matches the constructor's parameter order, 0 through 18. Reordering
            /// fields or parameters without updating these numbers breaks F# record views of this
            /// type.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 0)]
            public Product product
            {
                // DebuggerNonUserCode makes the debugger step over these getters, and each
                // property simply returns its backing field with no extra logic.
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _product;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 1)]
            public EpicPenUIViewModel epicPenUIViewModel
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _epicPenUIViewModel;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 2)]
            public ToolsViewModel toolsViewModel
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _toolsViewModel;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 3)]
            public SettingsViewModel<Key> settingsViewModel
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _settingsViewModel;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 4)]
            public AboutViewModel aboutViewModel
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _aboutViewModel;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 5)]
            public UpgradeViewModel upgradeViewModel
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _upgradeViewModel;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 6)]
            public AdvertisingViewModel advertisingViewModel
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _advertisingViewModel;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 7)]
            public object parentWindow
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _parentWindow;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 8)]
            public string localStorageDir
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _localStorageDir;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 9)]
            public double initialToolbarUIScaleHint
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _initialToolbarUIScaleHint;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 10)]
            public FSharpFunc<string, Microsoft.FSharp.Core.Unit> globalTraceWriteLine
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _globalTraceWriteLine;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 11)]
            public bool debugMode
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _debugMode;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 12)]
            public FSharpFunc<Tuple<string, System.IO.Stream>, NativeBitmapImage> imageFormatConverter
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _imageFormatConverter;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 13)]
            public bool rallaTraEnabled
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _rallaTraEnabled;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 14)]
            public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> rallaTraRequestPeer
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _rallaTraRequestPeer;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 15)]
            public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> rallaTraRequestNoPeer
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _rallaTraRequestNoPeer;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 16)]
            public bool installerMode
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _installerMode;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 17)]
            public bool showTrialExpiredUI
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _showTrialExpiredUI;
                }
            }
            [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)4, 18)]
            public bool testMode
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _testMode;
                }
            }
            /// <summary>
            /// Every argument is stored as passed, with no null checks or copies. A null view model
            /// or callback shows up only later, when something uses it.
            /// </summary>
            public IntialiseEpicPenUIParams(Product product, EpicPenUIViewModel epicPenUIViewModel, ToolsViewModel toolsViewModel, SettingsViewModel<Key> settingsViewModel, AboutViewModel aboutViewModel, UpgradeViewModel upgradeViewModel, AdvertisingViewModel advertisingViewModel, object parentWindow, string localStorageDir, double initialToolbarUIScaleHint, FSharpFunc<string, Microsoft.FSharp.Core.Unit> globalTraceWriteLine, bool debugMode, FSharpFunc<Tuple<string, System.IO.Stream>, NativeBitmapImage> imageFormatConverter, bool rallaTraEnabled, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> rallaTraRequestPeer, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> rallaTraRequestNoPeer, bool installerMode, bool showTrialExpiredUI, bool testMode)
            {
                this._product = product;
                this._epicPenUIViewModel = epicPenUIViewModel;
                this._toolsViewModel = toolsViewModel;
                this._settingsViewModel = settingsViewModel;
                this._aboutViewModel = aboutViewModel;
                this._upgradeViewModel = upgradeViewModel;
                this._advertisingViewModel = advertisingViewModel;
                this._parentWindow = parentWindow;
                this._localStorageDir = localStorageDir;
                this._initialToolbarUIScaleHint = initialToolbarUIScaleHint;
                this._globalTraceWriteLine = globalTraceWriteLine;
                this._debugMode = debugMode;
                this._imageFormatConverter = imageFormatConverter;
                this._rallaTraEnabled = rallaTraEnabled;
                this._rallaTraRequestPeer = rallaTraRequestPeer;
                this._rallaTraRequestNoPeer = rallaTraRequestNoPeer;
                this._installerMode = installerMode;
                this._showTrialExpiredUI = showTrialExpiredUI;
                this._testMode = testMode;
            }
            /// <summary>
            /// Overriding object.ToString means string formatting, logging and the debugger's
            /// default display all show the record's field values instead of just the type name.
            /// </summary>
            public override string ToString()
            {
                // Formats the whole record with F#'s "%+A" pattern, so the text lists every field
                // by name, including view models and callbacks. The text can be long, and it
                // depends on how each field's own type prints.
                return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<IntialiseEpicPenUIParams<Key, NativeBitmapImage>, string>>(new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<IntialiseEpicPenUIParams<Key, NativeBitmapImage>, string>, Microsoft.FSharp.Core.Unit, string, string, IntialiseEpicPenUIParams<Key, NativeBitmapImage>>("%+A")).Invoke(this);
            }
        }
    }

    /// <summary>
    /// Flag 6 marks this as an F# closure class: the two public fields are the values it captured,
    /// and Invoke is its body.
    /// </summary>
    [Serializable]
    [System.Runtime.CompilerServices.SpecialName]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [Microsoft.FSharp.Core.CompilationMappingAttribute((Microsoft.FSharp.Core.SourceConstructFlags)6)]
    internal sealed class ToolbarRefreshAction<Key>
    {
        /// <summary>
        /// The captured values are public, non-readonly fields, and the constructor does not check
        /// them for null. A null window fails only when Invoke reaches dispatch.
        /// </summary>
        public ToolsViewModel toolsViewModel;
        public Window<Key> toolBarWindow;
        public ToolbarRefreshAction(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
        }
        /// <summary>
        /// Written as a continuation that takes a Task. The task's outcome never changes what
        /// happens next.
        /// </summary>
        internal void Invoke(Task task)
        {
            // Does not refresh directly. It posts a ToolbarRefreshFunc to the window's dispatch
            // subject, so the refresh runs wherever that subject's subscriber runs it. The task
            // argument is ignored, so a faulted or cancelled task still triggers the same refresh.
            toolBarWindow.dispatch.OnNext(new ToolbarRefreshFunc<Key>(toolsViewModel, toolBarWindow));
        }
    }

    /// <summary>
    /// Because this is an F# unit-to-unit function, ToolbarRefreshAction can send it through the
    /// window's dispatch subject, and whatever consumes that subject runs it later.
    /// </summary>
    [Serializable]
    internal sealed class ToolbarRefreshFunc<Key> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// Invoke reads these fields when it runs, not when the object is built, so a field changed
        /// in between changes which view model and window get refreshed.
        /// </summary>
        public ToolsViewModel toolsViewModel;
        public Window<Key> toolBarWindow;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ToolbarRefreshFunc(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
        }

        /// <summary>
        /// Both pushes happen on whatever thread calls Invoke, which by way of ToolbarRefreshAction
        /// is the dispatch subject's subscriber. Rx subjects call their observers synchronously, so
        /// every Visible subscriber finishes before updateTopMost fires.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar)
        {
            // Pushes true into the tools view model's bbe subject before the topmost refresh. The
            // order may matter to subscribers that react to both, so keep bbe first.
            toolsViewModel.Visible.OnNext(true);
            // Emits null as a bare trigger. Subscribers must treat the value as a signal only and
            // not read it, since nothing else is ever sent here.
            toolBarWindow.updateTopMost.OnNext(null);
            // F# Unit is represented as null when seen from C#, so returning null here is the
            // normal unit result.
            return null;
        }
    }

    /// <summary>
    /// Turns ToolbarWindow.ScheduleToolbarRefresh into an F# unit-to-unit function by capturing its
    /// first three arguments, so it can be handed to code that expects such a function.
    /// </summary>
    [Serializable]
    internal sealed class ScheduleToolbarRefreshFunc<Key> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// The view model and window are captured here the same way as in ToolbarRefreshFunc, and
        /// Invoke passes them unchanged to ScheduleToolbarRefresh.
        /// </summary>
        public ToolsViewModel toolsViewModel;

        public Window<Key> toolBarWindow;

        /// <summary>
        /// The menu-button subject handed on to ScheduleToolbarRefresh. This class only stores it
        /// and never subscribes to it or completes it.
        /// </summary>
        public Subject<MenuButtons> buttonPressed;

        /// <summary>
        /// The constructor is internal, so instances are built only inside the assembly, and it
        /// stores the three values as passed with no null checks.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal ScheduleToolbarRefreshFunc(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, Subject<MenuButtons> buttonPressed)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
        }

        /// <summary>
        /// Invoke forwards its own unit argument as ScheduleToolbarRefresh's fourth parameter.
        /// Since F# unit is null when seen from C#, this is normally the same call the ignoring
        /// variant makes.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
        {
            ToolbarWindow.ScheduleToolbarRefresh(this.toolsViewModel, this.toolBarWindow, this.buttonPressed, unitVar0);
            // Returns null, the C# form of F# unit; nothing from ScheduleToolbarRefresh is passed
            // back to the caller.
            return null;
        }
    }

    /// <summary>
    /// Captures the same values as ScheduleToolbarRefreshFunc, but Invoke drops its argument and
    /// always passes null, so the caller's unit value never reaches ScheduleToolbarRefresh.
    /// </summary>
    [Serializable]
    internal sealed class ScheduleToolbarRefreshIgnoringArgFunc<Key> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// These three fields are public and mutable, and Invoke reads them at call time. Changing
        /// one after construction therefore changes what the next Invoke schedules.
        /// </summary>
        public ToolsViewModel toolsViewModel;
        public Window<Key> toolBarWindow;
        public Subject<MenuButtons> buttonPressed;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ScheduleToolbarRefreshIgnoringArgFunc(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, Subject<MenuButtons> buttonPressed)
        {
            this.toolsViewModel = toolsViewModel;
            this.toolBarWindow = toolBarWindow;
            this.buttonPressed = buttonPressed;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
        {
            // The literal null fixes the fourth argument to F# unit whatever the caller supplied
            // in unitVar0.
            ToolbarWindow.ScheduleToolbarRefresh(this.toolsViewModel, this.toolBarWindow, this.buttonPressed, null);
            return null;
        }
    }
}

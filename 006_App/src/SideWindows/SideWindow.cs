/*
 * Three record types bundle everything needed to build the help, settings and about side windows,
 * so a caller assembles one value and hands it over instead of passing many separate arguments.
 * Each constructor copies its arguments, in parameter order, into internal fields, and read-only
 * properties return those fields under the original argument names. Several inputs recur across
 * the types, such as the language subject, the show-on-right stream, the shadow flag and the
 * upgrade or URL callbacks, so one set of subjects and functions can feed all three windows.
 * ToString renders any instance through F# structured formatting.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static ViewModel;

namespace SideWindows
{
    /// <summary>The arguments to construct a help side window.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CreateHelpSideWindowParam
    {
        
        /// <summary>
        /// A BehaviorSubject rather than a plain observable lets the window read the current
        /// language at once and also publish a new one; a late subscriber still receives the latest
        /// value first.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Lang> langSubject;
        
        /// <summary>
        /// Only an IObservable, so the consumer can subscribe to placement changes but cannot read
        /// a current value or push one; it sees nothing until the source emits.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<bool> showOnRightSource;
        
        /// <summary>
        /// Plain bool captured at construction, so a later change of the setting does not reach an
        /// instance already built.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool shadowEnabled;
        
        /// <summary>
        /// Takes a string and returns unit, so the help window can ask for text to be opened as a
        /// URL without knowing how the platform does it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<string, Unit> openUrlHandler;
        
        /// <summary>
        /// DynamicDependency tells the trimmer that keeping this constructor requires keeping all
        /// public and non-public fields and properties of the type, which reflective formatting in
        /// ToString reads.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(CreateHelpSideWindowParam))]
        public CreateHelpSideWindowParam(BehaviorSubject<Lang> lang, IObservable<bool> showOnRightObv, bool renderShadow, FSharpFunc<string, Unit> openURL)
        {
            // Arguments are stored without null checks, so a null passed here surfaces only when a
            // consumer later uses the matching property.
            this.langSubject = lang;
            this.showOnRightSource = showOnRightObv;
            this.shadowEnabled = renderShadow;
            this.openUrlHandler = openURL;
        }
        
        /// <summary>
        /// The Field index gives this property's position in the record; F# reflection orders
        /// record fields by these indices, so index 0 must line up with the first constructor
        /// argument.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public BehaviorSubject<Lang> lang
        {
            // DebuggerNonUserCode lets the debugger step over this trivial getter; the backing
            // fields above are hidden so only these properties appear.
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.langSubject;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public IObservable<bool> showOnRightObv
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.showOnRightSource;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
        public bool renderShadow
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.shadowEnabled;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
        public FSharpFunc<string, Unit> openURL
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.openUrlHandler;
            }
        }
        
        /// <summary>
        /// Builds a printer from the "%+A" format, whose function type takes this record and yields
        /// a string, then invokes it on this instance; "%A" prints the record structurally and the
        /// "+" flag is passed through to F#'s structured printer.
        /// </summary>
        public override string ToString()
        {
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CreateHelpSideWindowParam, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<SideWindows.CreateHelpSideWindowParam,string>,Microsoft.FSharp.Core.Unit,string,string,SideWindows.CreateHelpSideWindowParam>("%+A")).Invoke(this);
        }
    }
    
    /// <summary>The arguments to construct a settings side window.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CreateSettingsSideWindowParam<Key, NativeBitmapImage>
    {
        
        /// <summary>
        /// The record is generic over Key so the same settings arguments fit whatever key type the
        /// platform layer uses; settingsViewModel, hotkeyToStr, keyToStr, validHotKeys and window
        /// all share that Key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SettingsViewModel<Key> settingsVm;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ToolsViewModel toolsVm;
        
        /// <summary>
        /// Turns a tuple of a Key, an F# list of Keys and a bool into display text; for example a
        /// key k with modifiers [m1; m2] and a flag yields one string whose layout is decided by
        /// the supplied function.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotkeyFormatter;
        
        /// <summary>
        /// Formats a single Key, as opposed to the whole hotkey tuple handled by the formatter
        /// above.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Key, string> keyFormatter;
        
        /// <summary>
        /// The selected language and the system language are separate subjects, so publishing to
        /// one leaves the other unchanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Lang> langSubject;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Lang> systemLangSubject;
        
        /// <summary>
        /// As a BehaviorSubject the current pro state can be read synchronously as well as observed
        /// for changes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> isProSubject;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<bool> showOnRightSource;
        
        /// <summary>
        /// A double scale factor held in a BehaviorSubject, so a new subscriber gets the current
        /// scale immediately instead of waiting for the next change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> uiScaleSubject;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool may2019UpdateFlag;
        
        /// <summary>
        /// Converts a string and Stream pair into NativeBitmapImage, which keeps the platform image
        /// type out of this record except as a type parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageConverter;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool shadowEnabled;
        
        /// <summary>
        /// F# list of keys handed to the settings window; an empty list is stored as-is with no
        /// validation here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<Key> hotKeyList;
        
        /// <summary>
        /// Calling with unit yields an FSharpAsync that does nothing until it is started or
        /// awaited; its FSharpOption&lt;string&gt; result lets the call finish with no path chosen.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> chooseFolderFunc;
        
        /// <summary>
        /// The window shares the record's Key type parameter, so its key type matches validHotKeys
        /// and the formatters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Window<Key> windowHandle;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal OSType osKind;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool testModeFlag;
        
        /// <summary>
        /// PreviewFeatures is stored as given and exposed unchanged through previewFeatures.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PreviewFeatures previewFlags;
        
        /// <summary>
        /// Invoked with unit and returns unit, so opening the upgrade window gives the caller no
        /// result to inspect.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> upgradeWindowAction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool rallaTraFlag;
        
        /// <summary>
        /// The open generic typeof(CreateSettingsSideWindowParam&lt;,&gt;) makes the dependency
        /// cover every closed instantiation of Key and NativeBitmapImage.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(CreateSettingsSideWindowParam<,>))]
        public CreateSettingsSideWindowParam(SettingsViewModel<Key> settingsViewModel, ToolsViewModel toolsViewModel, FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotkeyToStr, FSharpFunc<Key, string> keyToStr, BehaviorSubject<Lang> lang, BehaviorSubject<Lang> systemLang, BehaviorSubject<bool> isPro, IObservable<bool> showOnRightObv, BehaviorSubject<double> uiScale, bool may2019Update, FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter, bool renderShadow, FSharpList<Key> validHotKeys, FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> userChooseFolderPath, Window<Key> window, OSType osType, bool testMode, PreviewFeatures previewFeatures, FSharpFunc<Unit, Unit> openUpgradeWindow, bool rallaTraEnabled)
        {
            // Twenty arguments map one-to-one onto fields in parameter order; several share a
            // type, such as the bool flags, so swapping two at a call site still compiles and
            // silently mixes up their meaning.
            this.settingsVm = settingsViewModel;
            this.toolsVm = toolsViewModel;
            this.hotkeyFormatter = hotkeyToStr;
            this.keyFormatter = keyToStr;
            this.langSubject = lang;
            this.systemLangSubject = systemLang;
            this.isProSubject = isPro;
            this.showOnRightSource = showOnRightObv;
            this.uiScaleSubject = uiScale;
            this.may2019UpdateFlag = may2019Update;
            this.imageConverter = imageFormatConverter;
            this.shadowEnabled = renderShadow;
            this.hotKeyList = validHotKeys;
            this.chooseFolderFunc = userChooseFolderPath;
            this.windowHandle = window;
            this.osKind = osType;
            this.testModeFlag = testMode;
            this.previewFlags = previewFeatures;
            this.upgradeWindowAction = openUpgradeWindow;
            this.rallaTraFlag = rallaTraEnabled;
        }
        
        /// <summary>
        /// Index 0, matching the first constructor argument; the indices here run from 0 to 19
        /// across the twenty fields.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public SettingsViewModel<Key> settingsViewModel
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.settingsVm;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public ToolsViewModel toolsViewModel
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.toolsVm;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
        public FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, string> hotkeyToStr
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.hotkeyFormatter;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
        public FSharpFunc<Key, string> keyToStr
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.keyFormatter;
            }
        }
        
        /// <summary>
        /// Index 4 is lang, the fifth constructor argument, because the indices count from 0.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
        public BehaviorSubject<Lang> lang
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.langSubject;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
        public BehaviorSubject<Lang> systemLang
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.systemLangSubject;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 6)]
        public BehaviorSubject<bool> isPro
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.isProSubject;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 7)]
        public IObservable<bool> showOnRightObv
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.showOnRightSource;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 8)]
        public BehaviorSubject<double> uiScale
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.uiScaleSubject;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 9)]
        public bool may2019Update
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.may2019UpdateFlag;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 10)]
        public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.imageConverter;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 11)]
        public bool renderShadow
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.shadowEnabled;
            }
        }
        
        /// <summary>
        /// Index 12 is validHotKeys, the thirteenth constructor argument; inserting a new field
        /// earlier would require shifting every later index.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 12)]
        public FSharpList<Key> validHotKeys
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.hotKeyList;
            }
        }
        
        /// <summary>
        /// Each call of this function produces a new async computation, so holders can ask for a
        /// folder more than once.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 13)]
        public FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> userChooseFolderPath
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.chooseFolderFunc;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 14)]
        public Window<Key> window
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.windowHandle;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 15)]
        public OSType osType
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.osKind;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 16)]
        public bool testMode
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.testModeFlag;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 17)]
        public PreviewFeatures previewFeatures
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.previewFlags;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 18)]
        public FSharpFunc<Unit, Unit> openUpgradeWindow
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.upgradeWindowAction;
            }
        }
        
        /// <summary>
        /// Index 19 is the last field, matching the final constructor argument.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 19)]
        public bool rallaTraEnabled
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.rallaTraFlag;
            }
        }
        
        public override string ToString()
        {
            // Same formatting as the help record, but the printer's function type is closed over
            // both Key and NativeBitmapImage, so each instantiation builds its own format.
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CreateSettingsSideWindowParam<Key, NativeBitmapImage>, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage>,string>,Microsoft.FSharp.Core.Unit,string,string,SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage>>("%+A")).Invoke(this);
        }
    }
    
    /// <summary>The arguments to construct an about side window.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CreateAboutSideWindowParam<NativeBitmapImage>
    {
        
        /// <summary>
        /// The about record is generic only over NativeBitmapImage, since it takes no key-related
        /// inputs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AboutViewModel aboutVm;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Lang> langSubject;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<bool> showOnRightSource;
        
        /// <summary>
        /// Like showOnRightObv this is only an IObservable, so there is no current high-resolution
        /// value until the source emits.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<bool> highResSource;
        
        /// <summary>
        /// Same unit-to-unit shape as openUpgradeWindow in the settings record, so one function can
        /// be passed to both windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> upgradeWindowAction;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageConverter;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool shadowEnabled;
        
        /// <summary>
        /// Same string-to-unit shape as openURL in the help record, so a single URL handler can
        /// serve both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<string, Unit> openUrlHandler;
        
        /// <summary>
        /// Accepts a unit-to-unit callback and returns unit; the record only stores it, and how and
        /// where the callback runs is up to the supplied function.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<FSharpFunc<Unit, Unit>, Unit> uiThreadRunner;

        /// <summary>
        /// Fixed at construction, unlike isPro in the settings record, which is a subject that can
        /// change while the window is alive.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool hideProFlag;
        
        /// <summary>
        /// The open generic typeof(CreateAboutSideWindowParam&lt;&gt;) makes the dependency cover
        /// every NativeBitmapImage instantiation.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(CreateAboutSideWindowParam<>))]
        public CreateAboutSideWindowParam(AboutViewModel viewModel, BehaviorSubject<Lang> lang, IObservable<bool> showOnRightObv, IObservable<bool> useHighRes, FSharpFunc<Unit, Unit> openUpgradeWindow, FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter, bool renderShadow, FSharpFunc<string, Unit> openURL, FSharpFunc<FSharpFunc<Unit, Unit>, Unit> runOnUIThread, bool hideProRelatedUI)
        {
            // Ten arguments map onto fields in parameter order; renderShadow and hideProRelatedUI
            // are both bool, so their order at call sites must be kept.
            this.aboutVm = viewModel;
            this.langSubject = lang;
            this.showOnRightSource = showOnRightObv;
            this.highResSource = useHighRes;
            this.upgradeWindowAction = openUpgradeWindow;
            this.imageConverter = imageFormatConverter;
            this.shadowEnabled = renderShadow;
            this.openUrlHandler = openURL;
            this.uiThreadRunner = runOnUIThread;
            this.hideProFlag = hideProRelatedUI;
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public AboutViewModel viewModel
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.aboutVm;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public BehaviorSubject<Lang> lang
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.langSubject;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
        public IObservable<bool> showOnRightObv
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.showOnRightSource;
            }
        }
        
        /// <summary>
        /// Index 3, the fourth constructor argument useHighRes, stored in highResSource.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
        public IObservable<bool> useHighRes
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.highResSource;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
        public FSharpFunc<Unit, Unit> openUpgradeWindow
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.upgradeWindowAction;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
        public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.imageConverter;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 6)]
        public bool renderShadow
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.shadowEnabled;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 7)]
        public FSharpFunc<string, Unit> openURL
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.openUrlHandler;
            }
        }
        
        /// <summary>
        /// Index 8 is runOnUIThread, the ninth constructor argument.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 8)]
        public FSharpFunc<FSharpFunc<Unit, Unit>, Unit> runOnUIThread
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.uiThreadRunner;
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 9)]
        public bool hideProRelatedUI
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this.hideProFlag;
            }
        }
        
        public override string ToString()
        {
            // Closes the printer over NativeBitmapImage and invokes it on this instance, giving
            // the same structured "%+A" output as the other two records.
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CreateAboutSideWindowParam<NativeBitmapImage>, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<SideWindows.CreateAboutSideWindowParam<NativeBitmapImage>,string>,Microsoft.FSharp.Core.Unit,string,string,SideWindows.CreateAboutSideWindowParam<NativeBitmapImage>>("%+A")).Invoke(this);
        }
    }
}

/*
 * Defines immutable record types that carry the inputs for building a toolbar window and its
 * content. MiniToolbarParameters pairs a subject that accepts unit signals with an observable of
 * booleans, and it compares and hashes by those two fields. CreateWindowParams gathers view
 * models, host callbacks and flags into one value. That value is built in a single constructor
 * call and then only read through properties. ToolbarContent holds a root container together with
 * a behavior subject whose current value is an array of child content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reactive;
using System.Reactive.Subjects;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using static CrossPlatformUI;
using static ViewModel;
using Color = CrossPlatformUI.Color;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using EpicPenCommonUtils;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class ToolbarWindow
{
    /// <summary>
    /// Record of two observable inputs: a subject that values can be pushed into and a source of
    /// booleans. Both fields are set once in the constructor and never reassigned, so equality and
    /// hashing always look at the same two references for the life of the object.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class MiniToolbarParameters : IEquatable<ToolbarWindow.MiniToolbarParameters>, IStructuralEquatable
    {
        /// <summary>
        /// Backing field for toolbarShouldAppear. Because it is a Subject, holders of this record
        /// can both push values into it and subscribe to it through the same reference.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly Subject<Unit> shouldAppearSubject;

        /// <summary>
        /// Backing field for toolbarShouldBeVisibleConstantly. Only the observable side is typed
        /// here, so this record can subscribe to the source but cannot push values into it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly IObservable<bool> visibleConstantlySource;

        [CompilationMapping(SourceConstructFlags.Field, 0)] // Property
        public Subject<Unit> toolbarShouldAppear => shouldAppearSubject;

        [CompilationMapping(SourceConstructFlags.Field, 1)] // Property
        public IObservable<bool> toolbarShouldBeVisibleConstantly => visibleConstantlySource;

        // Constructor
        public MiniToolbarParameters(Subject<Unit> toolbarShouldAppear, IObservable<bool> toolbarShouldBeVisibleConstantly)
        {
            shouldAppearSubject = toolbarShouldAppear;
            visibleConstantlySource = toolbarShouldBeVisibleConstantly;
        }

        // Methods
        public override string ToString()
        {
            // Formats the record with the F# %+A pattern, which prints field names alongside their
            // values rather than only the type name.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MiniToolbarParameters, string>, Unit, string, string, MiniToolbarParameters>("%+A")).Invoke(this);
        }

        [DebuggerNonUserCode]
        public int GetHashCode(IEqualityComparer comp)
        {
            if ((object)this != null)
            {
                int a = 0;
                // Mixes the field hashes in reverse declaration order: visibleConstantlySource
                // first, then shouldAppearSubject. Each step adds the field's hash, a shifted copy
                // of the running value ((a << 6) + (a >> 2)) and a fixed constant. Starting from a
                // = 0, the shifts contribute 0, so the first step is just the constant plus the
                // first field's hash. Overflow wraps, since C# integer arithmetic is unchecked by
                // default.
                a = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, visibleConstantlySource) + ((a << 6) + (a >> 2)));
                a = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, shouldAppearSubject) + ((a << 6) + (a >> 2)));
                return a;
            }
            return 0;
        }

        /// <summary>
        /// Hashes through the generic F# equality comparer, so the parameterless hash and the
        /// comparer-taking overload give the same result for the default comparer.
        /// </summary>
        [DebuggerNonUserCode]
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Comparer-based equality used by structural comparisons. It returns false for null or for
        /// any object that is not a MiniToolbarParameters. Otherwise it compares
        /// shouldAppearSubject first and checks visibleConstantlySource only when the first pair is
        /// equal.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if ((object)this != null)
            {
                MiniToolbarParameters a = obj as MiniToolbarParameters;
                if (a != null)
                {
                    MiniToolbarParameters b = a;
                    if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, shouldAppearSubject, b.shouldAppearSubject))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, visibleConstantlySource, b.visibleConstantlySource);
                    }
                    return false;
                }
                return false;
            }
            return !(obj != null);
        }

        /// <summary>
        /// Typed equality with the same field order and short-circuit as the comparer overload. It
        /// uses F# equivalence-relation equality instead of a caller-supplied comparer, and a null
        /// argument yields false.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(MiniToolbarParameters obj)
        {
            if ((object)this != null)
            {
                if (obj != null)
                {
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(shouldAppearSubject, obj.shouldAppearSubject))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(visibleConstantlySource, obj.visibleConstantlySource);
                    }
                    return false;
                }
                return false;
            }
            return !(obj != null);
        }

        /// <summary>
        /// Routes object equality through the typed overload, so Equals(object) and the IEquatable
        /// method agree. A null or a value of another type gives false.
        /// </summary>
        [DebuggerNonUserCode]
        public sealed override bool Equals(object obj)
        {
            MiniToolbarParameters a = obj as MiniToolbarParameters;
            if (a != null)
            {
                return Equals(a);
            }
            return false;
        }
    }

    /// <summary>
    /// Immutable bundle of everything window creation takes from its host: view models, conversion
    /// and factory functions, host callbacks, platform information and flags. Key is the element
    /// type of validHotKeys and the input of keyToStr. NativeBitmapImage is the output of
    /// imageFormatConverter and the type wrapped by createDotImage's result. Unlike the other
    /// records here, it declares no equality members.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CreateWindowParams<Key, NativeBitmapImage>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly EpicPenUIViewModel uiViewModel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly ToolsViewModel toolsModel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly SettingsViewModel<Key> settingsModel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly AboutViewModel aboutModel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly UpgradeViewModel upgradeModel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly AdvertisingViewModel advertisingModel;

        /// <summary>
        /// Turns a pair of a string and a stream into a native bitmap. What the string carries is
        /// decided by whoever supplies the function.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageConverter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool dropShadowEnabled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool menuDropShadowEnabled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool debugTextVisible;

        /// <summary>
        /// Takes a tuple of an int, a double and two colors and returns a BitmapImage wrapping the
        /// native type. Callers must build the tuple in exactly that order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> dotImageFactory;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<string, Unit> urlOpener;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Key, string> keyFormatter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly string storageDirectory;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly double windowScaleHint;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool proUiHidden;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Tuple<string, string>, Unit> errorPresenter;

        /// <summary>
        /// Takes two strings and returns an option of a result. This is None, Some holding an open
        /// FileStream, or Some holding an error string. The code that receives the FileStream is
        /// left holding an open stream to close.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> screenShotStreamProvider;

        /// <summary>
        /// Returns an F# async rather than a value, so no work happens until the async is started.
        /// It then completes with None or with Some path string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> folderPathChooser;

        /// <summary>
        /// Immutable F# list stored without checks, so an empty list is accepted as a valid value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpList<Key> hotKeyList;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly OSType platformType;

        /// <summary>
        /// rallaTraRequestPeer and rallaTraRequestNoPeer are plain unit-to-unit callbacks stored
        /// next to this flag. Nothing in this record ties calling them to the flag's value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool rallaTraFlag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Unit, Unit> rallaTraPeerRequest;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Unit, Unit> rallaTraNoPeerRequest;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool installerFlag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool trialExpiredVisible;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly FSharpFunc<Tuple<string, string>, Unit> balloonTipPresenter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly bool testFlag;

        /// <summary>
        /// Each public property returns its backing field. The index in its CompilationMapping
        /// attribute (0 to 27) records the field's position in the record, which matches the
        /// constructor's parameter order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)] // Property
        public EpicPenUIViewModel epicPenUIViewModel => uiViewModel;

        [CompilationMapping(SourceConstructFlags.Field, 1)] // Property
        public ToolsViewModel toolsViewModel => toolsModel;

        [CompilationMapping(SourceConstructFlags.Field, 2)] // Property
        public SettingsViewModel<Key> settingsViewModel => settingsModel;

        [CompilationMapping(SourceConstructFlags.Field, 3)] // Property
        public AboutViewModel aboutViewModel => aboutModel;

        [CompilationMapping(SourceConstructFlags.Field, 4)] // Property
        public UpgradeViewModel upgradeViewModel => upgradeModel;

        [CompilationMapping(SourceConstructFlags.Field, 5)] // Property
        public AdvertisingViewModel advertisingViewModel => advertisingModel;

        [CompilationMapping(SourceConstructFlags.Field, 6)] // Property
        public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter => imageConverter;

        [CompilationMapping(SourceConstructFlags.Field, 7)] // Property
        public bool renderDropShadow => dropShadowEnabled;

        [CompilationMapping(SourceConstructFlags.Field, 8)] // Property
        public bool renderMenuDropShadow => menuDropShadowEnabled;

        [CompilationMapping(SourceConstructFlags.Field, 9)] // Property
        public bool debugTextBlockVisible => debugTextVisible;

        [CompilationMapping(SourceConstructFlags.Field, 10)] // Property
        public FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> createDotImage => dotImageFactory;

        [CompilationMapping(SourceConstructFlags.Field, 11)] // Property
        public FSharpFunc<string, Unit> openURL => urlOpener;

        [CompilationMapping(SourceConstructFlags.Field, 12)] // Property
        public FSharpFunc<Key, string> keyToStr => keyFormatter;

        [CompilationMapping(SourceConstructFlags.Field, 13)] // Property
        public string localStorageDir => storageDirectory;

        [CompilationMapping(SourceConstructFlags.Field, 14)] // Property
        public double initialWindowScaleHint => windowScaleHint;

        [CompilationMapping(SourceConstructFlags.Field, 15)] // Property
        public bool hideProRelatedUI => proUiHidden;

        [CompilationMapping(SourceConstructFlags.Field, 16)] // Property
        public FSharpFunc<Tuple<string, string>, Unit> showError => errorPresenter;

        [CompilationMapping(SourceConstructFlags.Field, 17)] // Property
        public FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> getScreenShotSaveStream => screenShotStreamProvider;

        [CompilationMapping(SourceConstructFlags.Field, 18)] // Property
        public FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> userChooseFolderPath => folderPathChooser;

        [CompilationMapping(SourceConstructFlags.Field, 19)] // Property
        public FSharpList<Key> validHotKeys => hotKeyList;

        [CompilationMapping(SourceConstructFlags.Field, 20)] // Property
        public OSType osType => platformType;

        [CompilationMapping(SourceConstructFlags.Field, 21)] // Property
        public bool rallaTraEnabled => rallaTraFlag;

        [CompilationMapping(SourceConstructFlags.Field, 22)] // Property
        public FSharpFunc<Unit, Unit> rallaTraRequestPeer => rallaTraPeerRequest;

        [CompilationMapping(SourceConstructFlags.Field, 23)] // Property
        public FSharpFunc<Unit, Unit> rallaTraRequestNoPeer => rallaTraNoPeerRequest;

        [CompilationMapping(SourceConstructFlags.Field, 24)] // Property
        public bool installerMode => installerFlag;

        [CompilationMapping(SourceConstructFlags.Field, 25)] // Property
        public bool showTrialExpiredUI => trialExpiredVisible;

        [CompilationMapping(SourceConstructFlags.Field, 26)] // Property
        public FSharpFunc<Tuple<string, string>, Unit> showBalloonTip => balloonTipPresenter;

        [CompilationMapping(SourceConstructFlags.Field, 27)] // Property
        public bool testMode => testFlag;

        // Constructor
        public CreateWindowParams(EpicPenUIViewModel epicPenUIViewModel, ToolsViewModel toolsViewModel, SettingsViewModel<Key> settingsViewModel, AboutViewModel aboutViewModel, UpgradeViewModel upgradeViewModel, AdvertisingViewModel advertisingViewModel, FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter, bool renderDropShadow, bool renderMenuDropShadow, bool debugTextBlockVisible, FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> createDotImage, FSharpFunc<string, Unit> openURL, FSharpFunc<Key, string> keyToStr, string localStorageDir, double initialWindowScaleHint, bool hideProRelatedUI, FSharpFunc<Tuple<string, string>, Unit> showError, FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> getScreenShotSaveStream, FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> userChooseFolderPath, FSharpList<Key> validHotKeys, OSType osType, bool rallaTraEnabled, FSharpFunc<Unit, Unit> rallaTraRequestPeer, FSharpFunc<Unit, Unit> rallaTraRequestNoPeer, bool installerMode, bool showTrialExpiredUI, FSharpFunc<Tuple<string, string>, Unit> showBalloonTip, bool testMode)
        {
            // Stores every argument as given, with no null or range checks. A null view model or
            // callback therefore surfaces only when code later reads or invokes it.
            uiViewModel = epicPenUIViewModel;
            toolsModel = toolsViewModel;
            settingsModel = settingsViewModel;
            aboutModel = aboutViewModel;
            upgradeModel = upgradeViewModel;
            advertisingModel = advertisingViewModel;
            imageConverter = imageFormatConverter;
            dropShadowEnabled = renderDropShadow;
            menuDropShadowEnabled = renderMenuDropShadow;
            debugTextVisible = debugTextBlockVisible;
            dotImageFactory = createDotImage;
            urlOpener = openURL;
            keyFormatter = keyToStr;
            storageDirectory = localStorageDir;
            windowScaleHint = initialWindowScaleHint;
            proUiHidden = hideProRelatedUI;
            errorPresenter = showError;
            screenShotStreamProvider = getScreenShotSaveStream;
            folderPathChooser = userChooseFolderPath;
            hotKeyList = validHotKeys;
            platformType = osType;
            rallaTraFlag = rallaTraEnabled;
            rallaTraPeerRequest = rallaTraRequestPeer;
            rallaTraNoPeerRequest = rallaTraRequestNoPeer;
            installerFlag = installerMode;
            trialExpiredVisible = showTrialExpiredUI;
            balloonTipPresenter = showBalloonTip;
            testFlag = testMode;
        }

        // Methods
        public override string ToString()
        {
            // Printing with %+A walks every field, so the output also includes the function values
            // and view models as the F# formatter renders them.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CreateWindowParams<Key, NativeBitmapImage>, string>, Unit, string, string, CreateWindowParams<Key, NativeBitmapImage>>("%+A")).Invoke(this);
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed partial class ToolbarContent<Key, NativeBitmapImage> : IEquatable<ToolbarWindow.ToolbarContent<Key, NativeBitmapImage>>, IStructuralEquatable
    {
        /// <summary>
        /// Readonly reference to the root container. Only the reference is fixed, and the
        /// container's own state can still change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly Container<Key, NativeBitmapImage> rootContainer;

        /// <summary>
        /// A BehaviorSubject keeps its latest array and hands it to each new subscriber at once, so
        /// late subscribers still see the current children. The array itself is the published
        /// value, so changing it in place is not announced. Subscribers learn of a change only when
        /// a new array is pushed through OnNext.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Field
        internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>[]> rootChildren;

        [CompilationMapping(SourceConstructFlags.Field, 0)] // Property
        public Container<Key, NativeBitmapImage> rootGridContainer => rootContainer;

        [CompilationMapping(SourceConstructFlags.Field, 1)] // Property
        public BehaviorSubject<Content<Key, NativeBitmapImage>[]> rootGridChildren => rootChildren;
    }
}

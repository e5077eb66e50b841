/*
 * Defines the immutable parameter and content types that a toolbar window is built from, plus two
 * small F# function objects. MiniToolbarParameters pairs a Subject<Unit>, which carries events
 * with no data, with an IObservable<bool> stream. CreateWindowParams gathers the view models,
 * platform callbacks and feature flags handed in at creation. ToolbarContent couples a root grid
 * container with a BehaviorSubject holding that grid's current child array. Each type sets
 * readonly fields once in its constructor and exposes them through getter properties;
 * MiniToolbarParameters and ToolbarContent also get field-by-field equality and hashing through F#
 * LanguagePrimitives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace EpicPenUI
{
    public static partial class ToolbarWindow
    {
        /// <summary>
        /// Immutable pair of reactive sources, with F# structural equality so two instances match
        /// when both fields match under the chosen comparer.
        /// </summary>
        [Serializable]
        public sealed class MiniToolbarParameters : IEquatable<MiniToolbarParameters>, IStructuralEquatable
        {
            /// <summary>
            /// A Subject is both observer and observable, so any holder of these parameters can
            /// call OnNext(Unit) and every subscriber receives the event.
            /// </summary>
            internal readonly Subject<Unit> _toolbarShouldAppear;
            /// <summary>
            /// Exposed only as IObservable, so consumers can subscribe but cannot push values; what
            /// it emits depends entirely on the source the creator supplied.
            /// </summary>
            internal readonly IObservable<bool> _toolbarShouldBeVisibleConstantly;

            public MiniToolbarParameters(Subject<Unit> toolbarShouldAppear, IObservable<bool> toolbarShouldBeVisibleConstantly)
            {
                _toolbarShouldAppear = toolbarShouldAppear;
                _toolbarShouldBeVisibleConstantly = toolbarShouldBeVisibleConstantly;
            }

            public Subject<Unit> toolbarShouldAppear => _toolbarShouldAppear;

            public IObservable<bool> toolbarShouldBeVisibleConstantly => _toolbarShouldBeVisibleConstantly;

            public override string ToString()
            {
                // Builds an F# formatter for the %+A pattern and applies it to this instance,
                // giving a structured dump of the fields rather than the type name.
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MiniToolbarParameters, string>, Unit, string, string, MiniToolbarParameters>("%+A")).Invoke(this);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                if ((object)this != null)
                {
                    int num = 0;
                    // Hash-combine step: the new value is the field hash plus the previous value
                    // mixed by shifts, offset by a fixed constant; arithmetic wraps silently. With
                    // num at 0 the shifts add nothing, so a field hash of 10 gives 10 -
                    // 1640531527.
                    num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<bool>>(comp, _toolbarShouldBeVisibleConstantly) + ((num << 6) + (num >> 2)));
                    // The second field is folded in on top of the first result, so the outcome
                    // depends on field order; the hash walks fields in reverse of their
                    // declaration, while Equals walks them forward.
                    num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Subject<Unit>>(comp, _toolbarShouldAppear) + ((num << 6) + (num >> 2)));
                    return num;
                }
                return 0;
            }

            public sealed override int GetHashCode()
            {
                // Delegates to the comparer-taking overload with F#'s generic equality comparer,
                // so both hash entry points give the same value for the same instance.
                return GetHashCode((IEqualityComparer)LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                if ((object)this != null)
                {
                    // The as cast yields null for a null argument or another type, and that path
                    // returns false.
                    MiniToolbarParameters miniToolbarParameters = obj as MiniToolbarParameters;
                    if (miniToolbarParameters != null)
                    {
                        MiniToolbarParameters miniToolbarParameters2 = miniToolbarParameters;
                        // Fields are compared in declaration order and the check short-circuits:
                        // if the subjects differ, the observables are never compared.
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Subject<Unit>>(comp, _toolbarShouldAppear, miniToolbarParameters2._toolbarShouldAppear))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<bool>>(comp, _toolbarShouldBeVisibleConstantly, miniToolbarParameters2._toolbarShouldBeVisibleConstantly);
                        }
                        return false;
                    }
                    return false;
                }
                return (object)obj == null;
            }

            public bool Equals(MiniToolbarParameters obj)
            {
                if ((object)this != null)
                {
                    if ((object)obj != null)
                    {
                        // ER equality follows F#'s equivalence-relation semantics; for these
                        // reference-typed fields it defers to each object's own Equals, so the
                        // outcome rests on how the subject and observable define equality.
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_toolbarShouldAppear, obj._toolbarShouldAppear))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_toolbarShouldBeVisibleConstantly, obj._toolbarShouldBeVisibleConstantly);
                        }
                        return false;
                    }
                    return false;
                }
                return (object)obj == null;
            }

            public sealed override bool Equals(object obj)
            {
                // Routes any object to the typed Equals; a null argument or another type gives
                // false.
                MiniToolbarParameters miniToolbarParameters = obj as MiniToolbarParameters;
                if (miniToolbarParameters != null)
                {
                    return Equals(miniToolbarParameters);
                }
                return false;
            }
        }

        /// <summary>
        /// Bundle of every input a toolbar window is created from. It overrides only ToString, so
        /// two instances are equal only when they are the same object.
        /// </summary>
        [Serializable]
        public sealed class CreateWindowParams<Key, NativeBitmapImage>
        {
            internal readonly ViewModel.EpicPenUIViewModel _epicPenUIViewModel;
            internal readonly ViewModel.ToolsViewModel _toolsViewModel;
            internal readonly ViewModel.SettingsViewModel<Key> _settingsViewModel;
            internal readonly ViewModel.AboutViewModel _aboutViewModel;
            internal readonly ViewModel.UpgradeViewModel _upgradeViewModel;
            internal readonly ViewModel.AdvertisingViewModel _advertisingViewModel;
            /// <summary>
            /// Turns a string and a Stream into the platform's native bitmap type; which image
            /// format that produces is up to the supplied function.
            /// </summary>
            internal readonly FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> _imageFormatConverter;
            internal readonly bool _renderDropShadow;
            internal readonly bool _renderMenuDropShadow;
            internal readonly bool _debugTextBlockVisible;
            /// <summary>
            /// Takes an int, a double and two Colors as one tuple and returns a BitmapImage
            /// wrapping the native bitmap type.
            /// </summary>
            internal readonly FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> _createDotImage;
            internal readonly FSharpFunc<string, Unit> _openURL;
            /// <summary>
            /// Renders a hotkey of the generic Key type as text; Key is whatever the platform layer
            /// uses.
            /// </summary>
            internal readonly FSharpFunc<Key, string> _keyToStr;
            internal readonly bool _enableSettingsWindow;
            internal readonly bool _enableUpgradeAndActivateProWindow;
            internal readonly bool _enableShapeTools;
            internal readonly bool _enableTextTool;
            internal readonly bool _enableScreenshotTool;
            internal readonly bool _enableWhiteboardTool;
            internal readonly string _localStorageDir;
            internal readonly double _initialWindowScaleHint;
            internal readonly bool _hideProRelatedUI;
            internal readonly FSharpFunc<Tuple<string, string>, Unit> _showError;
            /// <summary>
            /// The result has three outcomes: None, Some(Ok stream) with a FileStream the caller
            /// then holds, or Some(Error message) carrying a string.
            /// </summary>
            internal readonly FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> _getScreenShotSaveStream;
            /// <summary>
            /// Returns an F# async rather than a value, so nothing happens until the async is
            /// started; a None result means no folder path was produced.
            /// </summary>
            internal readonly FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> _userChooseFolderPath;
            /// <summary>
            /// F# lists are immutable, so the set of allowed keys cannot change after the
            /// parameters are built.
            /// </summary>
            internal readonly FSharpList<Key> _validHotKeys;
            internal readonly ViewModel.OSType _osType;
            internal readonly bool _rallaTraEnabled;
            /// <summary>
            /// Unit-to-Unit callbacks are invoked only for their side effects; they take and return
            /// nothing.
            /// </summary>
            internal readonly FSharpFunc<Unit, Unit> _rallaTraRequestPeer;
            internal readonly FSharpFunc<Unit, Unit> _rallaTraRequestNoPeer;
            internal readonly bool _installerMode;
            internal readonly bool _trialModel;
            internal readonly bool _testMode;

            /// <summary>
            /// Stores all 33 arguments exactly as given, with no validation or defaulting.
            /// Arguments are positional, so exchanging two of the many bool flags still compiles
            /// and simply changes behaviour.
            /// </summary>
            public CreateWindowParams(
                ViewModel.EpicPenUIViewModel epicPenUIViewModel,
                ViewModel.ToolsViewModel toolsViewModel,
                ViewModel.SettingsViewModel<Key> settingsViewModel,
                ViewModel.AboutViewModel aboutViewModel,
                ViewModel.UpgradeViewModel upgradeViewModel,
                ViewModel.AdvertisingViewModel advertisingViewModel,
                FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter,
                bool renderDropShadow,
                bool renderMenuDropShadow,
                bool debugTextBlockVisible,
                FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> createDotImage,
                FSharpFunc<string, Unit> openURL,
                FSharpFunc<Key, string> keyToStr,
                bool enableSettingsWindow,
                bool enableUpgradeAndActivateProWindow,
                bool enableShapeTools,
                bool enableTextTool,
                bool enableScreenshotTool,
                bool enableWhiteboardTool,
                string localStorageDir,
                double initialWindowScaleHint,
                bool hideProRelatedUI,
                FSharpFunc<Tuple<string, string>, Unit> showError,
                FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> getScreenShotSaveStream,
                FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> userChooseFolderPath,
                FSharpList<Key> validHotKeys,
                ViewModel.OSType osType,
                bool rallaTraEnabled,
                FSharpFunc<Unit, Unit> rallaTraRequestPeer,
                FSharpFunc<Unit, Unit> rallaTraRequestNoPeer,
                bool installerMode,
                bool trialModel,
                bool testMode)
            {
                _epicPenUIViewModel = epicPenUIViewModel;
                _toolsViewModel = toolsViewModel;
                _settingsViewModel = settingsViewModel;
                _aboutViewModel = aboutViewModel;
                _upgradeViewModel = upgradeViewModel;
                _advertisingViewModel = advertisingViewModel;
                _imageFormatConverter = imageFormatConverter;
                _renderDropShadow = renderDropShadow;
                _renderMenuDropShadow = renderMenuDropShadow;
                _debugTextBlockVisible = debugTextBlockVisible;
                _createDotImage = createDotImage;
                _openURL = openURL;
                _keyToStr = keyToStr;
                _enableSettingsWindow = enableSettingsWindow;
                _enableUpgradeAndActivateProWindow = enableUpgradeAndActivateProWindow;
                _enableShapeTools = enableShapeTools;
                _enableTextTool = enableTextTool;
                _enableScreenshotTool = enableScreenshotTool;
                _enableWhiteboardTool = enableWhiteboardTool;
                _localStorageDir = localStorageDir;
                _initialWindowScaleHint = initialWindowScaleHint;
                _hideProRelatedUI = hideProRelatedUI;
                _showError = showError;
                _getScreenShotSaveStream = getScreenShotSaveStream;
                _userChooseFolderPath = userChooseFolderPath;
                _validHotKeys = validHotKeys;
                _osType = osType;
                _rallaTraEnabled = rallaTraEnabled;
                _rallaTraRequestPeer = rallaTraRequestPeer;
                _rallaTraRequestNoPeer = rallaTraRequestNoPeer;
                _installerMode = installerMode;
                _trialModel = trialModel;
                _testMode = testMode;
            }

            public ViewModel.EpicPenUIViewModel epicPenUIViewModel => _epicPenUIViewModel;

            public ViewModel.ToolsViewModel toolsViewModel => _toolsViewModel;

            public ViewModel.SettingsViewModel<Key> settingsViewModel => _settingsViewModel;

            public ViewModel.AboutViewModel aboutViewModel => _aboutViewModel;

            public ViewModel.UpgradeViewModel upgradeViewModel => _upgradeViewModel;

            public ViewModel.AdvertisingViewModel advertisingViewModel => _advertisingViewModel;

            public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter => _imageFormatConverter;

            public bool renderDropShadow => _renderDropShadow;

            public bool renderMenuDropShadow => _renderMenuDropShadow;

            public bool debugTextBlockVisible => _debugTextBlockVisible;

            public FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> createDotImage => _createDotImage;

            public FSharpFunc<string, Unit> openURL => _openURL;

            public FSharpFunc<Key, string> keyToStr => _keyToStr;

            public bool enableSettingsWindow => _enableSettingsWindow;

            public bool enableUpgradeAndActivateProWindow => _enableUpgradeAndActivateProWindow;

            public bool enableShapeTools => _enableShapeTools;

            public bool enableTextTool => _enableTextTool;

            public bool enableScreenshotTool => _enableScreenshotTool;

            public bool enableWhiteboardTool => _enableWhiteboardTool;

            public string localStorageDir => _localStorageDir;

            public double initialWindowScaleHint => _initialWindowScaleHint;

            public bool hideProRelatedUI => _hideProRelatedUI;

            public FSharpFunc<Tuple<string, string>, Unit> showError => _showError;

            public FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> getScreenShotSaveStream => _getScreenShotSaveStream;

            public FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> userChooseFolderPath => _userChooseFolderPath;

            public FSharpList<Key> validHotKeys => _validHotKeys;

            public ViewModel.OSType osType => _osType;

            public bool rallaTraEnabled => _rallaTraEnabled;

            public FSharpFunc<Unit, Unit> rallaTraRequestPeer => _rallaTraRequestPeer;

            public FSharpFunc<Unit, Unit> rallaTraRequestNoPeer => _rallaTraRequestNoPeer;

            public bool installerMode => _installerMode;

            public bool trialModel => _trialModel;

            public bool testMode => _testMode;

            public override string ToString()
            {
                // Same %+A structured formatting as the other types, specialised to this generic
                // instantiation.
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CreateWindowParams<Key, NativeBitmapImage>, string>, Unit, string, string, CreateWindowParams<Key, NativeBitmapImage>>("%+A")).Invoke(this);
            }
        }

        /// <summary>
        /// Couples the root grid container with a live stream of its children, with F# structural
        /// equality over both fields.
        /// </summary>
        [Serializable]
        public sealed class ToolbarContent<Key, NativeBitmapImage> : IEquatable<ToolbarContent<Key, NativeBitmapImage>>, IStructuralEquatable
        {
            internal readonly Container<Key, NativeBitmapImage> _rootGridContainer;
            /// <summary>
            /// A BehaviorSubject always holds a latest value and hands it to each new subscriber at
            /// once. The array inside is not copied, so changes arrive by calling OnNext with a new
            /// array.
            /// </summary>
            internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>[]> _rootGridChildren;

            public ToolbarContent(
                Container<Key, NativeBitmapImage> rootGridContainer,
                BehaviorSubject<Content<Key, NativeBitmapImage>[]> rootGridChildren)
            {
                _rootGridContainer = rootGridContainer;
                _rootGridChildren = rootGridChildren;
            }

            public Container<Key, NativeBitmapImage> rootGridContainer => _rootGridContainer;

            public BehaviorSubject<Content<Key, NativeBitmapImage>[]> rootGridChildren => _rootGridChildren;

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ToolbarContent<Key, NativeBitmapImage>, string>, Unit, string, string, ToolbarContent<Key, NativeBitmapImage>>("%+A")).Invoke(this);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                if ((object)this != null)
                {
                    int num = 0;
                    // Children are hashed first through the generic comparer-aware helper,
                    // starting from 0 so the shifts add nothing on this step.
                    num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>[]>>(comp, _rootGridChildren) + ((num << 6) + (num >> 2)));
                    // The container contributes through its own comparer-aware GetHashCode rather
                    // than the generic helper, folded in on top of the children's result.
                    num = -1640531527 + (_rootGridContainer.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                    return num;
                }
                return 0;
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode((IEqualityComparer)LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                if ((object)this != null)
                {
                    ToolbarContent<Key, NativeBitmapImage> toolbarContent = obj as ToolbarContent<Key, NativeBitmapImage>;
                    if (toolbarContent != null)
                    {
                        ToolbarContent<Key, NativeBitmapImage> toolbarContent2 = toolbarContent;
                        IEqualityComparer comp2 = comp;
                        Container<Key, NativeBitmapImage> container = _rootGridContainer;
                        Container<Key, NativeBitmapImage> other = toolbarContent2._rootGridContainer;
                        // The container is compared first with the same comparer; the children are
                        // compared only when that passes.
                        if (container.Equals((object)other, comp2))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>[]>>(comp, _rootGridChildren, toolbarContent2._rootGridChildren);
                        }
                        return false;
                    }
                    return false;
                }
                return (object)obj == null;
            }

            public bool Equals(ToolbarContent<Key, NativeBitmapImage> obj)
            {
                if ((object)this != null)
                {
                    if ((object)obj != null)
                    {
                        // Uses Container's typed Equals, without a comparer, so this path can
                        // behave differently from the comparer-taking Equals above.
                        if (_rootGridContainer.Equals(obj._rootGridContainer))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_rootGridChildren, obj._rootGridChildren);
                        }
                        return false;
                    }
                    return false;
                }
                return (object)obj == null;
            }

            public sealed override bool Equals(object obj)
            {
                ToolbarContent<Key, NativeBitmapImage> toolbarContent = obj as ToolbarContent<Key, NativeBitmapImage>;
                if (toolbarContent != null)
                {
                    // Non-matching types and null both end at false; a matching instance goes
                    // through the typed Equals.
                    return Equals(toolbarContent);
                }
                return false;
            }
        }

        /// <summary>
        /// F# function object taking a pair of bools and returning their logical AND, usable
        /// wherever an FSharpFunc over a tuple is expected.
        /// </summary>
        [Serializable]
        internal sealed class BothTrueFunc : FSharpFunc<Tuple<bool, bool>, bool>
        {
            internal BothTrueFunc()
            {
            }

            public override bool Invoke(Tuple<bool, bool> tupledArg)
            {
                bool first = tupledArg.Item1;
                bool second = tupledArg.Item2;
                if (first)
                {
                    // The first value is already true here, so the result is just the second:
                    // (true, false) gives false and (true, true) gives true.
                    return second;
                }
                // A false first value settles the result without looking at the second, so (false,
                // true) gives false.
                return false;
            }

            /// <summary>
            /// The function holds no state, so one shared instance serves every caller and no new
            /// allocation is needed per use.
            /// </summary>
            internal static readonly BothTrueFunc Instance = new BothTrueFunc();
        }

        [Serializable]
        internal sealed partial class WindowScaleHandler<Key> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<FSharpOption<double>, double>>, Unit>
        {
            /// <summary>
            /// Public and mutable, so code holding the handler can replace the window it refers to
            /// after construction.
            /// </summary>
            public Window<Key> toolBarWindow;

            /// <summary>
            /// Keeps the window reference it is given, without checking for null; the handler keeps
            /// that window reachable for as long as the handler lives.
            /// </summary>
            internal WindowScaleHandler(Window<Key> toolBarWindow)
            {
                this.toolBarWindow = toolBarWindow;
            }
        }
    }
}

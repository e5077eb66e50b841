/*
 * Holds the view models, host window, storage path, callbacks and mode flags that are handed to
 * the toolbar UI in one immutable, serializable object. The constructor copies each of its
 * eighteen arguments into a private field of the same name. Read-only properties return those
 * fields unchanged, and nothing in this class writes them again after construction. ToString
 * renders the whole object through F# structured printf formatting.
 */
using CrossPlatformUI;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using Microsoft.FSharp.Core;
using Async = Microsoft.FSharp.Control.FSharpAsync;

public static partial class ToolbarWindow
{
    public static class EpicPenUI
    {
        /// <summary>
        /// Runtime serialization of an instance walks every private field below, including the view
        /// models and the F# function values.
        /// </summary>
        [Serializable]
        public sealed class IntialiseEpicPenUIParams<Key, NativeBitmapImage>
        {
            ViewModel.EpicPenUIViewModel _epicPenUIViewModel;
            ViewModel.ToolsViewModel _toolsViewModel;
            ViewModel.SettingsViewModel<Key> _settingsViewModel;
            ViewModel.AboutViewModel _aboutViewModel;
            ViewModel.UpgradeViewModel _upgradeViewModel;
            ViewModel.AdvertisingViewModel _advertisingViewModel;
            /// <summary>
            /// The parent window is typed as object, so consumers must cast it to the host's own
            /// window type before use.
            /// </summary>
            object _parentWindow;
            string _localStorageDir;
            /// <summary>
            /// This is only a starting hint, and it is stored exactly as given with no range check.
            /// </summary>
            double _initialToolbarUIScaleHint;
            /// <summary>
            /// The trace writer is an F# function from string to unit, so callers run it with
            /// Invoke and discard the Unit result.
            /// </summary>
            FSharpFunc<string, Unit> _globalTraceWriteLine;
            bool _debugMode;
            /// <summary>
            /// The converter turns a pair of a string and an open stream into the native bitmap
            /// type.
            /// </summary>
            FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> _imageFormatConverter;
            bool _rallaTraEnabled;
            /// <summary>
            /// These two callbacks take and return unit, so they are run only for their side
            /// effects.
            /// </summary>
            FSharpFunc<Unit, Unit> _rallaTraRequestPeer;
            FSharpFunc<Unit, Unit> _rallaTraRequestNoPeer;
            bool _trialModel;
            bool _installerMode;
            bool _testMode;

            public IntialiseEpicPenUIParams(ViewModel.EpicPenUIViewModel epicPenUIViewModel,
                ViewModel.ToolsViewModel toolsViewModel,
                ViewModel.SettingsViewModel<Key> settingsViewModel,
                ViewModel.AboutViewModel aboutViewModel,
                ViewModel.UpgradeViewModel upgradeViewModel,
                ViewModel.AdvertisingViewModel advertisingViewModel,
                object parentWindow,
                string localStorageDir,
                double initialToolbarUIScaleHint,
                FSharpFunc<string, Unit> globalTraceWriteLine,
                bool debugMode,
                FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter,
                bool rallaTraEnabled,
                FSharpFunc<Unit, Unit> rallaTraRequestPeer,
                FSharpFunc<Unit, Unit> rallaTraRequestNoPeer,
                bool trialModel,
                bool installerMode,
                bool testMode)
            {
                // No argument is checked, so a null view model or callback is accepted here and
                // only fails later, when a consumer uses it.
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
                this._trialModel = trialModel;
                this._installerMode = installerMode;
                this._testMode = testMode;
            }

            /// <summary>
            /// Each property only returns its backing field, so every reader gets the exact
            /// reference passed to the constructor.
            /// </summary>
            public ViewModel.EpicPenUIViewModel epicPenUIViewModel { get { return _epicPenUIViewModel; } }
            public ViewModel.ToolsViewModel toolsViewModel { get { return _toolsViewModel; } }
            public ViewModel.SettingsViewModel<Key> settingsViewModel { get { return _settingsViewModel; } }
            public ViewModel.AboutViewModel aboutViewModel { get { return _aboutViewModel; } }
            public ViewModel.UpgradeViewModel upgradeViewModel { get { return _upgradeViewModel; } }
            public ViewModel.AdvertisingViewModel advertisingViewModel { get { return _advertisingViewModel; } }
            public object parentWindow { get { return _parentWindow; } }
            public string localStorageDir { get { return _localStorageDir; } }
            public double initialToolbarUIScaleHint { get { return _initialToolbarUIScaleHint; } }
            public FSharpFunc<string, Unit> globalTraceWriteLine { get { return _globalTraceWriteLine; } }
            public bool debugMode { get { return _debugMode; } }
            public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter { get { return _imageFormatConverter; } }
            public bool rallaTraEnabled { get { return _rallaTraEnabled; } }
            public FSharpFunc<Unit, Unit> rallaTraRequestPeer { get { return _rallaTraRequestPeer; } }
            public FSharpFunc<Unit, Unit> rallaTraRequestNoPeer { get { return _rallaTraRequestNoPeer; } }
            public bool trialModel { get { return _trialModel; } }
            public bool installerMode { get { return _installerMode; } }
            public bool testMode { get { return _testMode; } }

            public override string ToString()
            {
                // The format object is typed for a function from this class to string, and Invoke
                // applies that function to this instance to produce the text.
                return ExtraTopLevelOperators.PrintFormatToString(
                    new PrintfFormat<FSharpFunc<IntialiseEpicPenUIParams<Key, NativeBitmapImage>, string>, Unit, string, string, IntialiseEpicPenUIParams<Key, NativeBitmapImage>>("%+A"))
                    .Invoke(this);
            }
        }
    }
}

/*
 * Bundles everything needed to create an upgrade side window into one serializable object: a view
 * model, reactive streams for language, placement, UI scale and resolution, an image library,
 * F#-style callbacks, the target window, a mode, preview features and three flags. The constructor
 * copies each argument into an internal field, and a read-only property with no setter returns
 * each one unchanged. No argument is checked or transformed. ToString renders the whole object
 * with F# structured formatting.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using static ViewModel;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using static CrossPlatformUI;

namespace SideWindows
{
    [Serializable]
    public sealed class CreateUpgradeSideWindowParam<Key, NativeBitmapImage>
    {
        /// <summary>
        /// These fields are internal and not readonly, but in the shown code only the constructor
        /// assigns them.
        /// </summary>
        internal ViewModel.UpgradeViewModel upgradeViewModelField;
        /// <summary>
        /// A BehaviorSubject keeps its latest value, so a new subscriber gets the current language
        /// straight away. The same holds for the UI scale subject below.
        /// </summary>
        internal BehaviorSubject<ViewModel.Lang> langSubject;
        /// <summary>
        /// Plain observables, unlike the subjects, give no current value until they emit.
        /// </summary>
        internal IObservable<bool> showOnRightObservable;
        internal BehaviorSubject<double> uiScaleSubject;
        internal IObservable<bool> useHighResObservable;
        internal Images.ImageLibrary<NativeBitmapImage> imagesField;
        internal bool renderShadowField;
        /// <summary>
        /// F# functions are called through Invoke; Unit is their void-like return.
        /// </summary>
        internal FSharpFunc<string, Unit> openUrlField;
        internal CrossPlatformUI.Window<Key> windowField;
        internal bool rallaTraEnabledField;
        internal FSharpFunc<Unit, Unit> rallaTraRequestPeerField;
        internal FSharpFunc<Unit, Unit> rallaTraRequestNoPeerField;
        internal UpgradeSideWindowMode modeField;
        internal ViewModel.PreviewFeatures previewFeaturesField;
        internal FSharpFunc<Unit, Unit> closedField;
        internal bool testModeField;

        public ViewModel.UpgradeViewModel viewModel => upgradeViewModelField;
        public BehaviorSubject<ViewModel.Lang> Lang => langSubject;
        public IObservable<bool> showOnRightObv => showOnRightObservable;
        public BehaviorSubject<double> uiScale => uiScaleSubject;
        public IObservable<bool> useHighRes => useHighResObservable;
        public Images.ImageLibrary<NativeBitmapImage> images => imagesField;
        public bool renderShadow => renderShadowField;
        public FSharpFunc<string, Unit> openURL => openUrlField;
        public CrossPlatformUI.Window<Key> window => windowField;
        public bool rallaTraEnabled => rallaTraEnabledField;
        public FSharpFunc<Unit, Unit> rallaTraRequestPeer => rallaTraRequestPeerField;
        public FSharpFunc<Unit, Unit> rallaTraRequestNoPeer => rallaTraRequestNoPeerField;
        public UpgradeSideWindowMode Mode => modeField;
        public ViewModel.PreviewFeatures previewFeatures => previewFeaturesField;
        public FSharpFunc<Unit, Unit> closed => closedField;
        public bool testMode => testModeField;

        /// <summary>
        /// Keeps every public and non-public field and property of the open generic type from being
        /// trimmed. Reflection-based formatting, such as the one ToString uses, can then still read
        /// them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(CreateUpgradeSideWindowParam<,>))]
        public CreateUpgradeSideWindowParam(ViewModel.UpgradeViewModel viewModel, BehaviorSubject<ViewModel.Lang> lang, IObservable<bool> showOnRightObv, BehaviorSubject<double> uiScale, IObservable<bool> useHighRes, Images.ImageLibrary<NativeBitmapImage> images, bool renderShadow, FSharpFunc<string, Unit> openURL, CrossPlatformUI.Window<Key> window, bool rallaTraEnabled, FSharpFunc<Unit, Unit> rallaTraRequestPeer, FSharpFunc<Unit, Unit> rallaTraRequestNoPeer, UpgradeSideWindowMode mode, ViewModel.PreviewFeatures previewFeatures, FSharpFunc<Unit, Unit> closed, bool testMode)
        {
            // Null arguments are stored as given and fail only when a consumer uses them.
            this.upgradeViewModelField = viewModel;
            this.langSubject = lang;
            this.showOnRightObservable = showOnRightObv;
            this.uiScaleSubject = uiScale;
            this.useHighResObservable = useHighRes;
            this.imagesField = images;
            this.renderShadowField = renderShadow;
            this.openUrlField = openURL;
            this.windowField = window;
            this.rallaTraEnabledField = rallaTraEnabled;
            this.rallaTraRequestPeerField = rallaTraRequestPeer;
            this.rallaTraRequestNoPeerField = rallaTraRequestNoPeer;
            this.modeField = mode;
            this.previewFeaturesField = previewFeatures;
            this.closedField = closed;
            this.testModeField = testMode;
        }

        public override string ToString()
        {
            // The "%+A" format prints the object structurally, with the '+' flag including
            // non-public members. The format is built on each call and applied to this instance.
            return PrintFormatToString(new PrintfFormat<FSharpFunc<CreateUpgradeSideWindowParam<Key, NativeBitmapImage>, string>, Unit, string, string, CreateUpgradeSideWindowParam<Key, NativeBitmapImage>>("%+A")).Invoke(this);
        }
    }
}

/*
 * Defines four immutable records that carry popup setup and popup handles across the UI code: two
 * parameter records bundle the inputs for a pro-tool marketing popup and an advertising popup, and
 * two controller records pair built popup content with the functions that drive it. Each
 * constructor fills every backing field once, and the public properties only read those fields
 * back, so a record never changes after it is built. The parameter records deliver live state as
 * observables and BehaviorSubjects, plus callbacks for clicks, hover and opening URLs. The
 * controllers give callers the content to place in the window plus show and hide functions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;

/// <summary>
/// The FSharp.Core Module mapping marks this static class as an F# module, so the nested records
/// are reached as PopupCommon members from F# and from C#.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class PopupCommon
{
  /// <summary>
  /// Handle for a built pro-tool marketing popup: its content plus show, hide and isShowing
  /// functions that act on that popup. Key and NativeBitmapImage pass through to the content type,
  /// so one controller shape serves any window key and any platform bitmap type.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class ProToolMarketingPopupController<Key, NativeBitmapImage>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CrossPlatformUI.Content<Key, NativeBitmapImage> popupContent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> hideAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, bool> isShowingCheck;

    /// <summary>
    /// The Field index gives this property's place in the record's field order, 0 to 3 here, which
    /// F# reflection and %+A printing follow.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup
    {
      get
      {
        return this.popupContent;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> show
    {
      get
      {
        return this.showAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpFunc<Unit, Unit> hide
    {
      get
      {
        return this.hideAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public FSharpFunc<Unit, bool> isShowing
    {
      get
      {
        return this.isShowingCheck;
      }
    }

    /// <summary>
    /// Stores each argument unchanged with no checks, so a null argument is kept and only fails
    /// later when a caller reads or invokes that member.
    /// </summary>
    public ProToolMarketingPopupController(CrossPlatformUI.Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> show, FSharpFunc<Unit, Unit> hide, FSharpFunc<Unit, bool> isShowing)
    {
      ProToolMarketingPopupController<Key, NativeBitmapImage> proToolMarketingPopupController = this;
      proToolMarketingPopupController.popupContent = proToolMarketingPopup;
      proToolMarketingPopupController.showAction = show;
      proToolMarketingPopupController.hideAction = hide;
      proToolMarketingPopupController.isShowingCheck = isShowing;
    }

    /// <summary>
    /// Formats the record with the F# %+A structured printer, which lists each field by name; the
    /// function fields print as function values, not their results.
    /// </summary>
    [CompilerGenerated]
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage>, string>, Unit, string, string, PopupCommon.ProToolMarketingPopupController<Key, NativeBitmapImage>>("%+A")).Invoke(this);
  }

  /// <summary>
  /// Inputs for creating a pro-tool marketing popup. The bool, language and scale inputs are
  /// BehaviorSubjects, so a subscriber gets the current value at once and then each later change.
  /// showOnRightObv is a plain IObservable, which need not replay a value to new subscribers.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class CreateProToolMarketingPopupParams<Key>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IObservable<bool> showOnRightSource;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<bool> isProSubject;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<ViewModel.Lang> langSubject;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> buyClickAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<double> uiScaleSubject;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> mouseEnterAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<string, Unit> openUrlAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CrossPlatformUI.Window<Key> windowRef;

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public IObservable<bool> showOnRightObv
    {
      get
      {
        return this.showOnRightSource;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public BehaviorSubject<bool> isPro
    {
      get
      {
        return this.isProSubject;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public BehaviorSubject<ViewModel.Lang> lang
    {
      get
      {
        return this.langSubject;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public FSharpFunc<Unit, Unit> buyClicked
    {
      get
      {
        return this.buyClickAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 4)]
    public BehaviorSubject<double> uiScale
    {
      get
      {
        return this.uiScaleSubject;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 5)]
    public FSharpFunc<Unit, Unit> mouseEnter
    {
      get
      {
        return this.mouseEnterAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public FSharpFunc<string, Unit> openURL
    {
      get
      {
        return this.openUrlAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public CrossPlatformUI.Window<Key> win
    {
      get
      {
        return this.windowRef;
      }
    }

    /// <summary>
    /// Argument order matches the Field indices 0 to 7; each value is stored as given, with no
    /// copying or validation.
    /// </summary>
    public CreateProToolMarketingPopupParams(IObservable<bool> showOnRightObv, BehaviorSubject<bool> isPro, BehaviorSubject<ViewModel.Lang> lang, FSharpFunc<Unit, Unit> buyClicked, BehaviorSubject<double> uiScale, FSharpFunc<Unit, Unit> mouseEnter, FSharpFunc<string, Unit> openURL, CrossPlatformUI.Window<Key> win)
    {
      PopupCommon.CreateProToolMarketingPopupParams<Key> toolMarketingPopupParams = this;
      toolMarketingPopupParams.showOnRightSource = showOnRightObv;
      toolMarketingPopupParams.isProSubject = isPro;
      toolMarketingPopupParams.langSubject = lang;
      toolMarketingPopupParams.buyClickAction = buyClicked;
      toolMarketingPopupParams.uiScaleSubject = uiScale;
      toolMarketingPopupParams.mouseEnterAction = mouseEnter;
      toolMarketingPopupParams.openUrlAction = openURL;
      toolMarketingPopupParams.windowRef = win;
    }

    /// <summary>
    /// Same %+A formatting as the controller; the subjects print as objects, not as their current
    /// values.
    /// </summary>
    [CompilerGenerated]
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PopupCommon.CreateProToolMarketingPopupParams<Key>, string>>(new PrintfFormat<FSharpFunc<PopupCommon.CreateProToolMarketingPopupParams<Key>, string>, Unit, string, string, PopupCommon.CreateProToolMarketingPopupParams<Key>>("%+A")).Invoke(this);
  }

  /// <summary>
  /// Handle for a built advertising popup: its content plus show and hide functions that take no
  /// arguments. Unlike the marketing controller it has no isShowing check, so callers must track
  /// visibility themselves if they need it.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class AdvertisingPopupController<Key, NativeBitmapImage>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CrossPlatformUI.Content<Key, NativeBitmapImage> adPopupContent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> showAdAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> hideAdAction;

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup
    {
      get
      {
        return this.adPopupContent;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpFunc<Unit, Unit> show
    {
      get
      {
        return this.showAdAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpFunc<Unit, Unit> hide
    {
      get
      {
        return this.hideAdAction;
      }
    }

    /// <summary>
    /// Fills the three backing fields in Field order 0 to 2, storing each argument as given.
    /// </summary>
    public AdvertisingPopupController(CrossPlatformUI.Content<Key, NativeBitmapImage> advertisingPopup, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> hide)
    {
      PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage> popupController = this;
      popupController.adPopupContent = advertisingPopup;
      popupController.showAdAction = show;
      popupController.hideAdAction = hide;
    }

    [CompilerGenerated]
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage>, string>, Unit, string, string, PopupCommon.AdvertisingPopupController<Key, NativeBitmapImage>>("%+A")).Invoke(this);
  }

  /// <summary>
  /// Inputs for creating an advertising popup. It shares the placement, pro, language, scale,
  /// hover, URL and window inputs with the marketing parameters, and adds a view model, a content
  /// directory, a popout callback and an image converter. The extra NativeBitmapImage parameter
  /// exists only for the converter.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class CreateAdvertisingPopupParams<Key, NativeBitmapImage>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IObservable<bool> adShowOnRightSource;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<bool> adIsProSubject;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<ViewModel.Lang> adLangSubject;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ViewModel.AdvertisingViewModel adViewModelRef;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<double> adUiScaleSubject;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string adContentDirPath;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> popoutAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> adMouseEnterAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Stream, NativeBitmapImage> imageConverter;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<string, Unit> adOpenUrlAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CrossPlatformUI.Window<Key> adWindowRef;

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public IObservable<bool> showOnRightObv
    {
      get
      {
        return this.adShowOnRightSource;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public BehaviorSubject<bool> isPro
    {
      get
      {
        return this.adIsProSubject;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public BehaviorSubject<ViewModel.Lang> lang
    {
      get
      {
        return this.adLangSubject;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public ViewModel.AdvertisingViewModel viewModel
    {
      get
      {
        return this.adViewModelRef;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 4)]
    public BehaviorSubject<double> uiScale
    {
      get
      {
        return this.adUiScaleSubject;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 5)]
    public string adContentDir
    {
      get
      {
        return this.adContentDirPath;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public FSharpFunc<Unit, Unit> popoutCallback
    {
      get
      {
        return this.popoutAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public FSharpFunc<Unit, Unit> mouseEnter
    {
      get
      {
        return this.adMouseEnterAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public FSharpFunc<Stream, NativeBitmapImage> imageFormatConverter
    {
      get
      {
        return this.imageConverter;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 9)]
    public FSharpFunc<string, Unit> openURL
    {
      get
      {
        return this.adOpenUrlAction;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 10)]
    public CrossPlatformUI.Window<Key> win
    {
      get
      {
        return this.adWindowRef;
      }
    }

    /// <summary>
    /// Eleven arguments, stored in Field order 0 to 10 without checks; a null or empty adContentDir
    /// is kept as is.
    /// </summary>
    public CreateAdvertisingPopupParams(IObservable<bool> showOnRightObv, BehaviorSubject<bool> isPro, BehaviorSubject<ViewModel.Lang> lang, ViewModel.AdvertisingViewModel viewModel, BehaviorSubject<double> uiScale, string adContentDir, FSharpFunc<Unit, Unit> popoutCallback, FSharpFunc<Unit, Unit> mouseEnter, FSharpFunc<Stream, NativeBitmapImage> imageFormatConverter, FSharpFunc<string, Unit> openURL, CrossPlatformUI.Window<Key> win)
    {
      PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage> popupParams = this;
      popupParams.adShowOnRightSource = showOnRightObv;
      popupParams.adIsProSubject = isPro;
      popupParams.adLangSubject = lang;
      popupParams.adViewModelRef = viewModel;
      popupParams.adUiScaleSubject = uiScale;
      popupParams.adContentDirPath = adContentDir;
      popupParams.popoutAction = popoutCallback;
      popupParams.adMouseEnterAction = mouseEnter;
      popupParams.imageConverter = imageFormatConverter;
      popupParams.adOpenUrlAction = openURL;
      popupParams.adWindowRef = win;
    }

    /// <summary>
    /// Prints all eleven fields with %+A, including the directory string and the view model object.
    /// </summary>
    [CompilerGenerated]
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>, string>, Unit, string, string, PopupCommon.CreateAdvertisingPopupParams<Key, NativeBitmapImage>>("%+A")).Invoke(this);
  }
}

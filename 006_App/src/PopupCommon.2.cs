/*
 * Defines four immutable F# record types for two popups, a pro tool marketing popup and an
 * advertising popup, and contains no behaviour beyond storing and returning values. The two
 * Create...Params records bundle observable state (side placement, pro status, language, UI
 * scale), callbacks and a window reference. The two ...Controller records pair a Content value
 * with functions that show or hide it. Each constructor copies its arguments unchanged into
 * readonly fields, and a read-only property exposes each field, so an instance never changes after
 * construction. Each ToString delegates to F# structured printing.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using CrossPlatformUI;
using Microsoft.FSharp.Core;

/// <summary>
/// The static class is marked as an F# module, so F# code sees the nested record types as members
/// of PopupCommon.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class PopupCommon
{
  /// <summary>
  /// Pairs a Content value with three functions that act on it: show, hide and isShowing. Key and
  /// NativeBitmapImage are passed through to Content and ProButtonParams without any constraint.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.RecordType)]
  [Serializable]
  public sealed class ProToolMarketingPopupController<Key, NativeBitmapImage>
  {
    /// <summary>
    /// DebuggerBrowsable Never hides this backing field so the debugger lists only the matching
    /// property, not both; the same holds for every field in this file.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Content<Key, NativeBitmapImage> popupContent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> showHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> hideHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, bool> isShowingQuery;

    /// <summary>
    /// The Field index (0 to 3 here) fixes this property's position in the record, which F#
    /// reflection and %A printing use to order fields.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public Content<Key, NativeBitmapImage> proToolMarketingPopup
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
        return this.showHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpFunc<Unit, Unit> hide
    {
      get
      {
        return this.hideHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public FSharpFunc<Unit, bool> isShowing
    {
      get
      {
        return this.isShowingQuery;
      }
    }

    /// <summary>
    /// Stores all four arguments as given, with no null checks, so a null function only fails when
    /// it is later invoked. Parameter order matches the Field indexes.
    /// </summary>
    public ProToolMarketingPopupController(Content<Key, NativeBitmapImage> proToolMarketingPopup, FSharpFunc<ToolbarButtonUtils.ProButtonParams<NativeBitmapImage>, Unit> show, FSharpFunc<Unit, Unit> hide, FSharpFunc<Unit, bool> isShowing)
    {
      this.popupContent = proToolMarketingPopup;
      this.showHandler = show;
      this.hideHandler = hide;
      this.isShowingQuery = isShowing;
    }

    public override string ToString()
    {
      // %+A prints the record with its field names. The format object is built on every call, so
      // this is meant for diagnostics rather than hot paths.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ProToolMarketingPopupController<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<ProToolMarketingPopupController<Key, NativeBitmapImage>, string>, Unit, string, string, ProToolMarketingPopupController<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }
  }

  /// <summary>
  /// Bundles eight inputs, in the positional order of the constructor: side observable, pro flag,
  /// language, buy callback, scale, hover callback, URL opener and window.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.RecordType)]
  [Serializable]
  public sealed class CreateProToolMarketingPopupParams<Key>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly IObservable<bool> showOnRightSource;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly BehaviorSubject<bool> isProSubject;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly BehaviorSubject<ViewModel.Lang> langSubject;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> buyClickHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly BehaviorSubject<double> uiScaleSubject;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> mouseEnterHandler;

    /// <summary>
    /// Takes the URL as a string; this record performs no validation of it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<string, Unit> openUrlHandler;

    /// <summary>
    /// Window&lt;Key&gt; is the only member that uses Key, so this record needs just one type
    /// parameter.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Window<Key> windowRef;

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
        return this.buyClickHandler;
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
        return this.mouseEnterHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public FSharpFunc<string, Unit> openURL
    {
      get
      {
        return this.openUrlHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public Window<Key> win
    {
      get
      {
        return this.windowRef;
      }
    }

    /// <summary>
    /// Assigns all eight arguments without checks. Because buyClicked and mouseEnter share the type
    /// FSharpFunc&lt;Unit, Unit&gt;, swapping them still compiles.
    /// </summary>
    public CreateProToolMarketingPopupParams(IObservable<bool> showOnRightObv, BehaviorSubject<bool> isPro, BehaviorSubject<ViewModel.Lang> lang, FSharpFunc<Unit, Unit> buyClicked, BehaviorSubject<double> uiScale, FSharpFunc<Unit, Unit> mouseEnter, FSharpFunc<string, Unit> openURL, Window<Key> win)
    {
      this.showOnRightSource = showOnRightObv;
      this.isProSubject = isPro;
      this.langSubject = lang;
      this.buyClickHandler = buyClicked;
      this.uiScaleSubject = uiScale;
      this.mouseEnterHandler = mouseEnter;
      this.openUrlHandler = openURL;
      this.windowRef = win;
    }

    public override string ToString()
    {
      // Same structured %+A printing as the other records; function-valued fields appear only as
      // opaque values.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CreateProToolMarketingPopupParams<Key>, string>>(new PrintfFormat<FSharpFunc<CreateProToolMarketingPopupParams<Key>, string>, Unit, string, string, CreateProToolMarketingPopupParams<Key>>("%+A")).Invoke(this);
    }
  }

  /// <summary>
  /// Like ProToolMarketingPopupController, but it has no isShowing query, and its show takes unit
  /// instead of button parameters.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.RecordType)]
  [Serializable]
  public sealed class AdvertisingPopupController<Key, NativeBitmapImage>
  {
    /// <summary>
    /// Holds the advertising Content that show and hide act on; the reference is fixed for the
    /// lifetime of the record.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Content<Key, NativeBitmapImage> popupContent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> showHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> hideHandler;

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public Content<Key, NativeBitmapImage> advertisingPopup
    {
      get
      {
        return this.popupContent;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpFunc<Unit, Unit> show
    {
      get
      {
        return this.showHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpFunc<Unit, Unit> hide
    {
      get
      {
        return this.hideHandler;
      }
    }

    /// <summary>
    /// Stores the three arguments unchanged, in Field index order 0 to 2.
    /// </summary>
    public AdvertisingPopupController(Content<Key, NativeBitmapImage> advertisingPopup, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> hide)
    {
      this.popupContent = advertisingPopup;
      this.showHandler = show;
      this.hideHandler = hide;
    }

    public override string ToString()
    {
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AdvertisingPopupController<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<AdvertisingPopupController<Key, NativeBitmapImage>, string>, Unit, string, string, AdvertisingPopupController<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }
  }

  /// <summary>
  /// Extends the marketing params with an AdvertisingViewModel, a content directory, a popout
  /// callback and an image decoder. The decoder is why this record also needs NativeBitmapImage.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.RecordType)]
  [Serializable]
  public sealed class CreateAdvertisingPopupParams<Key, NativeBitmapImage>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly IObservable<bool> showOnRightSource;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly BehaviorSubject<bool> isProSubject;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly BehaviorSubject<ViewModel.Lang> langSubject;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly ViewModel.AdvertisingViewModel viewModelRef;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly BehaviorSubject<double> uiScaleSubject;

    /// <summary>
    /// The directory path is stored as given; an empty or nonexistent path is not rejected here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly string adContentDirPath;

    /// <summary>
    /// A third FSharpFunc&lt;Unit, Unit&gt; alongside mouseEnter, so a positional argument mix-up
    /// between them would go unnoticed by the type checker.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> popoutHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<Unit, Unit> mouseEnterHandler;

    /// <summary>
    /// Turns a Stream into a platform bitmap. It is the only member that uses NativeBitmapImage,
    /// and this record does not set who opens or disposes the stream.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<System.IO.Stream, NativeBitmapImage> imageDecoder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpFunc<string, Unit> openUrlHandler;

    /// <summary>
    /// The same Window&lt;Key&gt; role as in the marketing params record.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Window<Key> windowRef;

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
    public ViewModel.AdvertisingViewModel viewModel
    {
      get
      {
        return this.viewModelRef;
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
        return this.popoutHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public FSharpFunc<Unit, Unit> mouseEnter
    {
      get
      {
        return this.mouseEnterHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public FSharpFunc<System.IO.Stream, NativeBitmapImage> imageFormatConverter
    {
      get
      {
        return this.imageDecoder;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 9)]
    public FSharpFunc<string, Unit> openURL
    {
      get
      {
        return this.openUrlHandler;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 10)]
    public Window<Key> win
    {
      get
      {
        return this.windowRef;
      }
    }

    /// <summary>
    /// Takes eleven positional arguments that map one to one onto Field indexes 0 to 10. Several
    /// share a type (three unit callbacks, two bool streams), so argument order must be checked by
    /// hand.
    /// </summary>
    public CreateAdvertisingPopupParams(IObservable<bool> showOnRightObv, BehaviorSubject<bool> isPro, BehaviorSubject<ViewModel.Lang> lang, ViewModel.AdvertisingViewModel viewModel, BehaviorSubject<double> uiScale, string adContentDir, FSharpFunc<Unit, Unit> popoutCallback, FSharpFunc<Unit, Unit> mouseEnter, FSharpFunc<System.IO.Stream, NativeBitmapImage> imageFormatConverter, FSharpFunc<string, Unit> openURL, Window<Key> win)
    {
      this.showOnRightSource = showOnRightObv;
      this.isProSubject = isPro;
      this.langSubject = lang;
      this.viewModelRef = viewModel;
      this.uiScaleSubject = uiScale;
      this.adContentDirPath = adContentDir;
      this.popoutHandler = popoutCallback;
      this.mouseEnterHandler = mouseEnter;
      this.imageDecoder = imageFormatConverter;
      this.openUrlHandler = openURL;
      this.windowRef = win;
    }

    public override string ToString()
    {
      // Structured %+A printing of all eleven fields; the nested view model and window are printed
      // through their own formatting.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CreateAdvertisingPopupParams<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<CreateAdvertisingPopupParams<Key, NativeBitmapImage>, string>, Unit, string, string, CreateAdvertisingPopupParams<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }
  }
}

/*
 * Holds the platform-supplied functions, streams and flags that EpicPen start-up is given, defines
 * the crash-report record, and provides the small function objects that connect the crash handler
 * to AppDomain.UnhandledException and feed a shared trace list. q turns a curried callback
 * (sender, then event args) into an UnhandledExceptionEventHandler through the m closure, and k
 * and l attach and detach such a delegate on the AppDomain they captured. v<Key> is that kind of
 * callback: for each sender it builds an EPExceptionHandler around an r<Key> and returns a u that
 * forwards the event args to it. r<Key> passes the captured parameters, trace list and toolbar
 * view model to onUnhandledException. h hands out j<a> instances, which add values to the same
 * List<string> that r, v and z carry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Reflection;
using Microsoft.FSharp.Linq;
using static Microsoft.FSharp.Core.ByRefKinds;
using static Microsoft.FSharp.Core.LanguagePrimitives;
using static Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicOperators;
using static Microsoft.FSharp.Collections.SeqModule;
using static Microsoft.FSharp.Collections.HashIdentity;
using static Microsoft.FSharp.Core.Operators;
using static Microsoft.FSharp.Core.Operators.Checked;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using ex = System.Exception;
namespace DraleRel{
public static partial class Intialise{
  public sealed partial class IntialiseEpicPenParams<Key>{
    /// <summary>
    /// Takes four arguments: two unit-to-unit actions and two boolean streams. The result is unit,
    /// so unlike createHotKey it returns no setter for a key binding.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 23)]
    public FSharpFunc<Tuple<FSharpFunc<Unit,Unit>,FSharpFunc<Unit,Unit>,IObservable<bool>,IObservable<bool>>,Unit> createShiftHotKey{
      get{
        return _createShiftHotKey;
      }
    }
    
    /// <summary>
    /// Built by the host platform. Maps the load parameters for an ink window to the InkWindowInfo
    /// describing that window.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 24)]
    public FSharpFunc<InkWindow.LoadWindowParams,InkWindow.InkWindowInfo> loadInkWindow{
      get{
        return _loadInkWindow;
      }
    }
    
    /// <summary>
    /// Takes a hot key triple of a Key, a list of Keys and a bool and returns a triple of the same
    /// shape. nativeHotKeyToVMHotKey below has the same signature and converts in the opposite
    /// direction.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 25)]
    public FSharpFunc<Tuple<Key,FSharpList<Key>,bool>,Tuple<Key,FSharpList<Key>,bool>> vmHotKeyToNative{
      get{
        return _vmHotKeyToNative;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 26)]
    public FSharpFunc<Tuple<Key,FSharpList<Key>,bool>,Tuple<Key,FSharpList<Key>,bool>> nativeHotKeyToVMHotKey{
      get{
        return _nativeHotKeyToVMHotKey;
      }
    }
    
    /// <summary>
    /// Returns None when no activation code is found, so callers must handle the empty case.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 27)]
    public FSharpFunc<Unit,FSharpOption<string>> tryGetInstallerActivationCode{
      get{
        return _tryGetInstallerActivationCode;
      }
    }
    
    /// <summary>
    /// The UI initialiser returns a BehaviorSubject&lt;double&gt;, so the caller gets both the
    /// current value and any later changes.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 28)]
    public FSharpFunc<ToolbarWindowCrossPlatform.EpicPenUI.IntialiseEpicPenUIParams<Key>,BehaviorSubject<double>> initialiseUI{
      get{
        return _initialiseUI;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 29)]
    public string localStorageDir{
      get{
        return _localStorageDir;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 30)]
    public string machineId{
      get{
        return _machineId;
      }
    }
    
    /// <summary>
    /// None means no proxy. Some carries a (string, int) pair, the proxy's host text and port
    /// number.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 31)]
    public FSharpOption<Tuple<string,int>> webProxy{
      get{
        return _webProxy;
      }
    }
    
    /// <summary>
    /// A fallback Key value of the platform's own key type.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 32)]
    public Key defaultKey{
      get{
        return _defaultKey;
      }
    }
    
    /// <summary>
    /// Maps a key from the shared CommonKeys set to the platform's Key type.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 33)]
    public FSharpFunc<CommonKeys,Key> commonKeysToNative{
      get{
        return _commonKeysToNative;
      }
    }
    
    /// <summary>
    /// Called with unit and returns two integers, the virtual desktop's width and height.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 34)]
    public FSharpFunc<Unit,Tuple<int,int>> getVirtualDesktopSize{
      get{
        return _getVirtualDesktopSize;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 35)]
    public bool appStoreBuild{
      get{
        return _appStoreBuild;
      }
    }
    
    /// <summary>
    /// Unit streams that only signal that an event happened. sessionEnding below works the same
    /// way.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 36)]
    public IObservable<Unit> displaySettingsChanged{
      get{
        return _displaySettingsChanged;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 37)]
    public FSharpFunc<string,Unit> openURL{
      get{
        return _openURL;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 38)]
    public FSharpFunc<string,Unit> showMessageBox{
      get{
        return _showMessageBox;
      }
    }
    
    /// <summary>
    /// Builds an ink canvas on a window from a colour subject, a double subject and two plain
    /// doubles. It returns the canvas together with the container and content that hold it.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 39)]
    public FSharpFunc<Tuple<CrossPlatformUI.Window,BehaviorSubject<ViewModel.Color>,BehaviorSubject<double>,double,double>,Tuple<InkWindow.StandardInkCanvas,CrossPlatformUI.Container,CrossPlatformUI.Content>> createWPFInkCanvas{
      get{
        return _createWPFInkCanvas;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 40)]
    public FSharpFunc<CrossPlatformUI.Content,Unit> initialWindowToNativeWindow{
      get{
        return _initialWindowToNativeWindow;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 41)]
    public bool forcePro{
      get{
        return _forcePro;
      }
    }
    
    /// <summary>
    /// The CompilationMapping indices on these properties run from 23 to 42. Each one equals the
    /// zero-based position of its value in the 43-parameter constructor below, for example
    /// createShiftHotKey is parameter 23.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 42)]
    public IObservable<Unit> sessionEnding{
      get{
        return _sessionEnding;
      }
    }

    /// <summary>
    /// The constructor only copies each argument into its backing field. It does no validation, so
    /// null functions or streams are stored as given and fail only when used.
    /// </summary>
    public IntialiseEpicPenParams(string appVersion, string gitSHA, bool isBeta, bool testMode, bool debugMode, bool visualStudioDebugMode, DateTime buildDate, bool axiom, Common.EPFileSystem<Key> fileSystem, Settings.EPSettings<Key> defaultSettings, OSType oSType, object oSBuildInfo, FSharpFunc<Unit,FSharpList<InkWindow.ScreenInfo>> getScreenLayoutInfo, FSharpFunc<Tuple<string,string>,bool> crashMessageBox, FSharpFunc<Tuple<string,string,bool>,Unit> infoMessageBox, string installId, bool runOnLoginMode, Subject<Unit> showMainToolbar, FSharpFunc<Stream,InkCanvas.Stroke[]> parseInkFile, FSharpFunc<IEnumerable<InkCanvas.Stroke>,byte[]> serialiseInk, FSharpFunc<IEnumerable<InkWindow.TextItem>,byte[]> serialiseTextItem, FSharpFunc<Tuple<FSharpOption<InkWindow.Rect>,bool,ViewModel.SettingsViewModel<Key>,ViewModel.ToolsViewModel>,FSharpAsync<FSharpResult<Unit,string>>> takeScreenshot, FSharpFunc<Tuple<FSharpFunc<Unit,Unit>,FSharpFunc<Unit,Unit>,IObservable<bool>,IObservable<bool>>,FSharpFunc<BehaviorSubject<Tuple<Key,FSharpList<Key>,bool>>,Unit>> createHotKey, FSharpFunc<Tuple<FSharpFunc<Unit,Unit>,FSharpFunc<Unit,Unit>,IObservable<bool>,IObservable<bool>>,Unit> createShiftHotKey, FSharpFunc<InkWindow.LoadWindowParams,InkWindow.InkWindowInfo> loadInkWindow, FSharpFunc<Tuple<Key,FSharpList<Key>,bool>,Tuple<Key,FSharpList<Key>,bool>> vmHotKeyToNative, FSharpFunc<Tuple<Key,FSharpList<Key>,bool>,Tuple<Key,FSharpList<Key>,bool>> nativeHotKeyToVMHotKey, FSharpFunc<Unit,FSharpOption<string>> tryGetInstallerActivationCode, FSharpFunc<ToolbarWindowCrossPlatform.EpicPenUI.IntialiseEpicPenUIParams<Key>,BehaviorSubject<double>> initialiseUI, string localStorageDir, string machineId, FSharpOption<Tuple<string,int>> webProxy, Key defaultKey, FSharpFunc<CommonKeys,Key> commonKeysToNative, FSharpFunc<Unit,Tuple<int,int>> getVirtualDesktopSize, bool appStoreBuild, IObservable<Unit> displaySettingsChanged, FSharpFunc<string,Unit> openURL, FSharpFunc<string,Unit> showMessageBox, FSharpFunc<Tuple<CrossPlatformUI.Window,BehaviorSubject<ViewModel.Color>,BehaviorSubject<double>,double,double>,Tuple<InkWindow.StandardInkCanvas,CrossPlatformUI.Container,CrossPlatformUI.Content>> createWPFInkCanvas, FSharpFunc<CrossPlatformUI.Content,Unit> initialWindowToNativeWindow, bool forcePro, IObservable<Unit> sessionEnding)
    {
      this._appVersion = appVersion;
      this._gitSHA = gitSHA;
      this._isBeta = isBeta;
      this._testMode = testMode;
      this._debugMode = debugMode;
      this._visualStudioDebugMode = visualStudioDebugMode;
      this._buildDate = buildDate;
      this._axiom = axiom;
      this._fileSystem = fileSystem;
      this._defaultSettings = defaultSettings;
      this._oSType = oSType;
      this._oSBuildInfo = oSBuildInfo;
      this._getScreenLayoutInfo = getScreenLayoutInfo;
      this._crashMessageBox = crashMessageBox;
      this._infoMessageBox = infoMessageBox;
      this._installId = installId;
      this._runOnLoginMode = runOnLoginMode;
      this._showMainToolbar = showMainToolbar;
      this._parseInkFile = parseInkFile;
      this._serialiseInk = serialiseInk;
      this._serialiseTextItem = serialiseTextItem;
      this._takeScreenshot = takeScreenshot;
      this._createHotKey = createHotKey;
      this._createShiftHotKey = createShiftHotKey;
      this._loadInkWindow = loadInkWindow;
      this._vmHotKeyToNative = vmHotKeyToNative;
      this._nativeHotKeyToVMHotKey = nativeHotKeyToVMHotKey;
      this._tryGetInstallerActivationCode = tryGetInstallerActivationCode;
      this._initialiseUI = initialiseUI;
      this._localStorageDir = localStorageDir;
      this._machineId = machineId;
      this._webProxy = webProxy;
      this._defaultKey = defaultKey;
      this._commonKeysToNative = commonKeysToNative;
      this._getVirtualDesktopSize = getVirtualDesktopSize;
      this._appStoreBuild = appStoreBuild;
      this._displaySettingsChanged = displaySettingsChanged;
      this._openURL = openURL;
      this._showMessageBox = showMessageBox;
      this._createWPFInkCanvas = createWPFInkCanvas;
      this._initialWindowToNativeWindow = initialWindowToNativeWindow;
      this._forcePro = forcePro;
      this._sessionEnding = sessionEnding;
    }

    /// <summary>
    /// Formats the record through F#'s sprintf with the "%+A" structured pattern instead of listing
    /// fields by hand.
    /// </summary>
    public override string ToString()
    {
      return PrintFormatToString<FSharpFunc<IntialiseEpicPenParams<Key>,string>>(new PrintfFormat<FSharpFunc<IntialiseEpicPenParams<Key>,string>,Unit,string,string,IntialiseEpicPenParams<Key>>("%+A")).Invoke(this);
    }
  }

  /// <summary>
  /// An immutable F# record describing one crash. Its eleven fields map, in CompilationMapping
  /// order 0 to 10, to the constructor parameters.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class CrashReportInfo : IEquatable<CrashReportInfo>, IStructuralEquatable
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string _timestamp;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string _gitsha;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string _version;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string _oSType;

    /// <summary>
    /// Typed as object, so whatever build description the platform supplies is stored without
    /// conversion.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal object _oSBuildInfo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool _Is64BitOS;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool _beta;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool _axiom;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpList<InkWindow.ScreenInfo> _screens;

    /// <summary>
    /// Held as object rather than Exception, so any thrown value can be recorded as it is.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal object _ex;

    /// <summary>
    /// An F# list of trace entries attached to the report.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpList<string> _traceStack;

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public string timestamp{
      get{
        return _timestamp;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public string gitsha{
      get{
        return _gitsha;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public string version{
      get{
        return _version;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public string OSType{
      get{
        return _oSType;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 4)]
    public object OSBuildInfo{
      get{
        return _oSBuildInfo;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 5)]
    public bool Is64BitOS{
      get{
        return _Is64BitOS;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public bool beta{
      get{
        return _beta;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public bool axiom{
      get{
        return _axiom;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public FSharpList<InkWindow.ScreenInfo> screens{
      get{
        return _screens;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 9)]
    public object ex{
      get{
        return _ex;
      }
    }
    
    [CompilationMapping(SourceConstructFlags.Field, 10)]
    public FSharpList<string> traceStack{
      get{
        return _traceStack;
      }
    }

    /// <summary>
    /// Field order here sets the CompilationMapping index order. The parameter is64BitOS is stored
    /// in _Is64BitOS, which matches the public property's capitalisation.
    /// </summary>
    public CrashReportInfo(string timestamp, string gitsha, string version, string oSType, object oSBuildInfo, bool is64BitOS, bool beta, bool axiom, FSharpList<InkWindow.ScreenInfo> screens, object ex, FSharpList<string> traceStack)
    {
      this._timestamp = timestamp;
      this._gitsha = gitsha;
      this._version = version;
      this._oSType = oSType;
      this._oSBuildInfo = oSBuildInfo;
      this._Is64BitOS = is64BitOS;
      this._beta = beta;
      this._axiom = axiom;
      this._screens = screens;
      this._ex = ex;
      this._traceStack = traceStack;
    }

    /// <summary>
    /// Uses the same "%+A" structured formatting as the parameters type, so the text shows every
    /// record field by name.
    /// </summary>
    public override string ToString()
    {
      return PrintFormatToString<FSharpFunc<CrashReportInfo,string>>((PrintfFormat<FSharpFunc<CrashReportInfo,string>,Unit,string,string>)new PrintfFormat<FSharpFunc<CrashReportInfo,string>,Unit,string,string,CrashReportInfo>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Hashing is left to Intialise.hash with the comparer supplied by the caller. The zero branch
    /// applies only when the instance reference is null.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this != null)
      {
        return Intialise.hash(comp, this, null);
      }
      else
      {
        return (int)0;
      }
    }
    
    /// <summary>
    /// Passes F#'s generic equality comparer, so the parameterless overload and the comparer
    /// overload follow one hashing path.
    /// </summary>
    public sealed override int GetHashCode()
    {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Structural equality under a supplied comparer. An argument that is not a CrashReportInfo,
    /// including null, gives false.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this != null)
      {
        CrashReportInfo _obj = obj as CrashReportInfo;
        if (_obj != null)
        {
          // timestamp, gitsha and version are compared first with ordinal string.Equals, and the
          // first mismatch returns false. For example, reports with timestamps "a" and "b" never
          // reach Intialise.equals.
          if (string.Equals(_timestamp, _obj._timestamp))
          {
            if (string.Equals(_gitsha, _obj._gitsha))
            {
              if (string.Equals(_version, _obj._version))
              {
                // Only when the three leading strings match does comparison of the rest pass to
                // Intialise.equals with the caller's comparer.
                return Intialise.equals(this, _obj, comp, null);
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      else
      {
        // This branch applies only when the instance reference is null. It reports equality just
        // when obj is null too.
        return !(obj != null);
      }
    }

    /// <summary>
    /// The typed overload short-circuits on timestamp alone. It then uses Intialise.equalsStrict,
    /// with no comparer, for all further checks.
    /// </summary>
    public bool Equals(CrashReportInfo obj)
    {
      if (this != null)
      {
        if (obj != null)
        {
          if (string.Equals(_timestamp, obj._timestamp))
          {
            return Intialise.equalsStrict(this, obj, null);
          }
          else
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      else
      {
        return !(obj != null);
      }
    }
    
    /// <summary>
    /// Casts with "as", so null or any other type gives false. Otherwise the typed Equals overload
    /// decides.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      CrashReportInfo _obj = obj as CrashReportInfo;
      if (_obj != null)
      {
        return Equals(_obj);
      }
      else
      {
        return false;
      }
    }
  }

  /// <summary>
  /// A generic F# type function that holds the shared trace list. Specialize creates a new
  /// j&lt;a&gt; for whatever element type is asked for.
  /// </summary>
  [Serializable]
  internal sealed class h : FSharpTypeFunc
  {
    public List<string> globalTraceStack;

    [DebuggerNonUserCode]
    internal h(List<string> globalTraceStack)
    {
      this.globalTraceStack = globalTraceStack;
    }

    /// <summary>
    /// Each call allocates a fresh j&lt;a&gt;. It receives both the list and a reference back to
    /// this h.
    /// </summary>
    [DebuggerNonUserCode]
    public override object Specialize<a>()
    {
      return new j<a>(globalTraceStack, this);
    }
  }

  /// <summary>
  /// A typed function that takes one value of type a and records it in the trace list.
  /// </summary>
  [Serializable]
  internal sealed class j<a> : FSharpFunc<a,Unit>
  {
    public List<string> globalTraceStack;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public h _h;

    [DebuggerNonUserCode]
    internal j(List<string> globalTraceStack, h e)
    {
      this.globalTraceStack = globalTraceStack;
      _h = e;
    }

    /// <summary>
    /// Reads the list through the parent h rather than its own field. Both refer to the list h
    /// passed in, so entries land in the same place either way.
    /// </summary>
    public override Unit Invoke(a ln)
    {
      h _e = _h;
      addToTraceStack<a>(_e.globalTraceStack, ln);
      // F# represents unit as null, so returning null here is the normal unit result. The same
      // holds for the other Invoke methods below.
      return null;
    }
  }

  /// <summary>
  /// The "add" half of an F# event subscription. It attaches the delegate to the UnhandledException
  /// event of the AppDomain given at construction.
  /// </summary>
  [Serializable]
  internal sealed class k : FSharpFunc<UnhandledExceptionEventHandler,Unit>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public AppDomain eventTarget;

    [DebuggerNonUserCode]
    internal k(AppDomain eventTarget)
    {
      this.eventTarget = eventTarget;
    }

    public override Unit Invoke(UnhandledExceptionEventHandler eventDelegate)
    {
      eventTarget.UnhandledException += eventDelegate;
return null;
    }
  }

  /// <summary>
  /// The matching "remove" half. It must be given the same delegate instance that k attached, or
  /// the handler stays subscribed.
  /// </summary>
  [Serializable]
  internal sealed class l : FSharpFunc<UnhandledExceptionEventHandler,Unit>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public AppDomain eventTarget;

    [DebuggerNonUserCode]
    internal l(AppDomain eventTarget)
    {
      this.eventTarget = eventTarget;
    }

    public override Unit Invoke(UnhandledExceptionEventHandler eventDelegate)
    {
      eventTarget.UnhandledException -= eventDelegate;
return null;
    }
  }

  /// <summary>
  /// A closure that adapts a curried F# callback to the two-argument delegate signature that .NET
  /// event handlers expect.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [SpecialName]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class m
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback;

    public m(FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    /// <summary>
    /// InvokeFast passes the sender and the event args in one call. The curried callback first gets
    /// the sender, then the args.
    /// </summary>
    internal void Invoke(object delegateArg0, UnhandledExceptionEventArgs delegateArg1)
    {
      FSharpFunc<object, UnhandledExceptionEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Converts a curried F# callback into an UnhandledExceptionEventHandler. q itself holds no
  /// state.
  /// </summary>
  [Serializable]
  internal sealed class q : FSharpFunc<FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>>,UnhandledExceptionEventHandler>
  {
    [DebuggerNonUserCode]
    internal q()
    {
    }

    /// <summary>
    /// A new m closure wraps the callback. Its Invoke method becomes the delegate's target, which
    /// is the kind of delegate k and l attach and detach.
    /// </summary>
    public override UnhandledExceptionEventHandler Invoke(FSharpFunc<object, FSharpFunc<UnhandledExceptionEventArgs, Unit>> callback)
    {
      return new UnhandledExceptionEventHandler(new m(callback).Invoke);
    }
  }

  /// <summary>
  /// The function that finally runs on an unhandled exception. It captures the start-up parameters,
  /// the shared trace list and the toolbar view model.
  /// </summary>
  [Serializable]
  internal sealed class r<Key> : FSharpFunc<UnhandledExceptionEventArgs,Unit>
  {
    public IntialiseEpicPenParams<Key> pars;

    public List<string> globalTraceStack;

    public ViewModel.ToolsViewModel toolbarViewModel;

    [DebuggerNonUserCode]
    internal r(IntialiseEpicPenParams<Key> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel)
    {
      this.pars = pars;
      this.globalTraceStack = globalTraceStack;
      this.toolbarViewModel = toolbarViewModel;
    }

    /// <summary>
    /// Everything captured at construction goes to onUnhandledException along with the event args.
    /// </summary>
    public override Unit Invoke(UnhandledExceptionEventArgs arg00)
    {
      onUnhandledException<Key>(pars, globalTraceStack, toolbarViewModel, arg00);
return null;
    }
  }

  /// <summary>
  /// Forwards event args to an EPExceptionHandler instance.
  /// </summary>
  [Serializable]
  internal sealed class u : FSharpFunc<UnhandledExceptionEventArgs,Unit>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public EPExceptionHandler objectArg;

    [DebuggerNonUserCode]
    internal u(EPExceptionHandler objectArg)
    {
      this.objectArg = objectArg;
    }

    /// <summary>
    /// Calls the handler field of the wrapped EPExceptionHandler and returns its unit result.
    /// </summary>
    public override Unit Invoke(UnhandledExceptionEventArgs arg00)
    {
      return objectArg.handler.Invoke(arg00);
    }
  }

  /// <summary>
  /// The curried callback given to q. It takes the sender first and returns the function that will
  /// receive the event args.
  /// </summary>
  [Serializable]
  internal sealed class v<Key> : FSharpFunc<object,FSharpFunc<UnhandledExceptionEventArgs,Unit>>
  {
    public IntialiseEpicPenParams<Key> pars;

    public List<string> globalTraceStack;

    public ViewModel.ToolsViewModel toolbarViewModel;

    [DebuggerNonUserCode]
    internal v(IntialiseEpicPenParams<Key> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel)
    {
      this.pars = pars;
      this.globalTraceStack = globalTraceStack;
      this.toolbarViewModel = toolbarViewModel;
    }

    /// <summary>
    /// The sender argument is ignored. Each call builds a new EPExceptionHandler and u pair, so
    /// every raised exception event goes through freshly built objects.
    /// </summary>
    public override FSharpFunc<UnhandledExceptionEventArgs,Unit> Invoke(object _arg1)
    {
      // The EPExceptionHandler is built around an r<Key>, which is how the args u passes on reach
      // onUnhandledException.
      EPExceptionHandler a = new EPExceptionHandler(new r<Key>(pars, globalTraceStack, toolbarViewModel));
return new u(a);
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.Closure)]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [SpecialName]
  internal sealed partial class z<Key>
  {
    /// <summary>
    /// Holds the same three values that r&lt;Key&gt; and v&lt;Key&gt; capture, so one instance
    /// keeps the parameters, the shared trace list and the toolbar view model together.
    /// </summary>
    public IntialiseEpicPenParams<Key> pars;

    public List<string> globalTraceStack;

    public ViewModel.ToolsViewModel toolbarViewModel;
    
    public z(IntialiseEpicPenParams<Key> pars, List<string> globalTraceStack, ViewModel.ToolsViewModel toolbarViewModel)
    {
      this.pars = pars;
      this.globalTraceStack = globalTraceStack;
      this.toolbarViewModel = toolbarViewModel;
    }
  }
}
}

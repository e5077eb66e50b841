using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using static MelriTra.InkWindow;
namespace MelriTra {
  public static partial class Intialise {

    /// <summary>
    /// Immutable crash report record. Equality and hashing cover every field, and both Equals
    /// overloads compare fields in the same order as the hash mixes them in reverse.
    /// </summary>
    [Serializable]
    public sealed class CrashReportInfo : IEquatable<CrashReportInfo>, System.Collections.IStructuralEquatable {
      internal string _timestamp;
      internal string _gitsha;
      internal string _version;
      internal string _osType;
      internal object _osBuildInfo;
      internal bool _is64BitOS;
      internal bool _beta;
      internal bool _axiom;
      internal FSharpList<ScreenInfo> _screens;
      internal object _ex;
      internal FSharpList<string> _traceStack;

      public string timestamp {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _timestamp;
        }
      }

      public string gitsha {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _gitsha;
        }
      }

      public string version {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _version;
        }
      }

      public string OSType {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _osType;
        }
      }

      public object OSBuildInfo {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _osBuildInfo;
        }
      }

      public bool Is64BitOS {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _is64BitOS;
        }
      }

      public bool beta {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _beta;
        }
      }

      public bool axiom {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _axiom;
        }
      }

      public FSharpList<ScreenInfo> screens {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _screens;
        }
      }

      public object ex {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _ex;
        }
      }

      public FSharpList<string> traceStack {
        [System.Diagnostics.DebuggerNonUserCode()]
        get {
          return _traceStack;
        }
      }

      public CrashReportInfo(string timestamp, string gitsha, string version, string oSType, object oSBuildInfo, bool is64BitOS, bool beta, bool axiom, FSharpList<ScreenInfo> screens, object ex, FSharpList<string> traceStack) {
        this._timestamp = timestamp;
        this._gitsha = gitsha;
        this._version = version;
        this._osType = oSType;
        this._osBuildInfo = oSBuildInfo;
        this._is64BitOS = is64BitOS;
        this._beta = beta;
        this._axiom = axiom;
        this._screens = screens;
        this._ex = ex;
        this._traceStack = traceStack;
      }

      public override string ToString() {
        // %+A prints every field with its name, including the screen and trace lists, so the
        // output can grow long.
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CrashReportInfo, string>>(new PrintfFormat<FSharpFunc<CrashReportInfo, string>, Unit, string, string, CrashReportInfo>("%+A")).Invoke(this);
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public int GetHashCode(System.Collections.IEqualityComparer comp) {
        if (this != null) {
          int num = 0;
          // Fields are folded from last to first. Each step is num = C + (h + (num << 6) + (num >>
          // 2)), with int overflow wrapping silently. Records whose fields are equal under comp
          // produce the same value, so adding a field means adding it to this method and to both
          // Equals overloads.
          num = -1640531527 + (_traceStack.GetHashCode(comp) + ((num << 6) + (num >> 2)));
          // Null _ex or _osBuildInfo is hashed by the F# generic hasher rather than dereferenced
          // here.
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<object>(comp, _ex) + ((num << 6) + (num >> 2)));
          num = -1640531527 + (_screens.GetHashCode(comp) + ((num << 6) + (num >> 2)));
          int num2 = -1640531527;
          // Each bool contributes 1 or 0, so flipping one flag changes the result.
          num = num2 + ((_axiom ? 1 : 0) + ((num << 6) + (num >> 2)));
          int num3 = -1640531527;
          num = num3 + ((_beta ? 1 : 0) + ((num << 6) + (num >> 2)));
          int num4 = -1640531527;
          num = num4 + ((_is64BitOS ? 1 : 0) + ((num << 6) + (num >> 2)));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<object>(comp, _osBuildInfo) + ((num << 6) + (num >> 2)));
          int num5 = -1640531527;
          string text = _osType;
          // A null string contributes 0 rather than throwing.
          int num6 = ((text == null) ? 0 : text.GetHashCode());
          num = num5 + (num6 + ((num << 6) + (num >> 2)));
          int num7 = -1640531527;
          string text3 = _version;
          int num8 = ((text3 == null) ? 0 : text3.GetHashCode());
          num = num7 + (num8 + ((num << 6) + (num >> 2)));
          int num9 = -1640531527;
          string text5 = _gitsha;
          int num10 = ((text5 == null) ? 0 : text5.GetHashCode());
          num = num9 + (num10 + ((num << 6) + (num >> 2)));
          int num11 = -1640531527;
          string text7 = _timestamp;
          int num12 = ((text7 == null) ? 0 : text7.GetHashCode());
          return num11 + (num12 + ((num << 6) + (num >> 2)));
        }

        return 0;
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public sealed override int GetHashCode() {
        // Uses the F# generic comparer so that it agrees with Equals(object) and the structural
        // overloads.
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public bool Equals(object obj, System.Collections.IEqualityComparer comp) {
        if (this != null) {
          // Any object of another type, including null, is unequal.
          if (!(obj is CrashReportInfo)) {
            return false;
          }

          CrashReportInfo crashReportInfo = (CrashReportInfo)obj;
          // Checks stop at the first field that differs. Strings use ordinal comparison, and two
          // nulls count as equal.
          if (string.Equals(_timestamp, crashReportInfo._timestamp)) {
            if (string.Equals(_gitsha, crashReportInfo._gitsha)) {
              if (string.Equals(_version, crashReportInfo._version)) {
                if (string.Equals(_osType, crashReportInfo._osType)) {
                  // The boxed fields go through comp, so structural values such as arrays or
                  // tuples compare by content.
                  if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<object>(comp, _osBuildInfo, crashReportInfo._osBuildInfo)) {
                    if (_is64BitOS == crashReportInfo._is64BitOS) {
                      if (_beta == crashReportInfo._beta) {
                        if (_axiom == crashReportInfo._axiom) {
                          System.Collections.IEqualityComparer equalityComparer8 = comp;
                          FSharpList<ScreenInfo> fSharpList = _screens;
                          FSharpList<ScreenInfo> other = crashReportInfo._screens;
                          // Both lists compare element by element through comp, so order matters:
                          // the same screens in a different order are unequal.
                          if (fSharpList.Equals((object)other, equalityComparer8)) {
                            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<object>(comp, _ex, crashReportInfo._ex)) {
                              System.Collections.IEqualityComparer equalityComparer9 = comp;
                              FSharpList<string> fSharpList2 = _traceStack;
                              FSharpList<string> other2 = crashReportInfo._traceStack;
                              return fSharpList2.Equals((object)other2, equalityComparer9);
                            }

                            return false;
                          }

                          return false;
                        }

                        return false;
                      }

                      return false;
                    }

                    return false;
                  }

                  return false;
                }

                return false;
              }

              return false;
            }

            return false;
          }

          return false;
        }

        return obj == null;
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public bool Equals(CrashReportInfo obj) {
        if (this != null) {
          if (obj != null) {
            CrashReportInfo obj2 = obj;
            if (string.Equals(_timestamp, obj2._timestamp)) {
              if (string.Equals(_gitsha, obj2._gitsha)) {
                if (string.Equals(_version, obj2._version)) {
                  if (string.Equals(_osType, obj2._osType)) {
                    // This overload uses F# ER equality, not a caller-supplied comparer, and
                    // nested F# values compare structurally.
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<object>(_osBuildInfo, obj2._osBuildInfo)) {
                      if (_is64BitOS == obj2._is64BitOS) {
                        if (_beta == obj2._beta) {
                          if (_axiom == obj2._axiom) {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<ScreenInfo>>(_screens, obj2._screens)) {
                              if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<object>(_ex, obj2._ex)) {
                                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<string>>(_traceStack, obj2._traceStack);
                              }

                              return false;
                            }

                            return false;
                          }

                          return false;
                        }

                        return false;
                      }

                      return false;
                    }

                    return false;
                  }

                  return false;
                }

                return false;
              }

              return false;
            }

            return false;
          }

          return false;
        }

        return obj == null;
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public sealed override bool Equals(object obj) {
        // A null or a differently typed argument gives false without a field comparison.
        CrashReportInfo crashReportInfo = obj as CrashReportInfo;
        if (crashReportInfo != null) {
          return Equals(crashReportInfo);
        }

        return false;
      }
    }

    [Serializable]
    internal sealed class SecondArgFormatter : FSharpFunc<string, string> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> formatWithFirst;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SecondArgFormatter(FSharpFunc<string, string> formatWithFirst) {
        this.formatWithFirst = formatWithFirst;
      }

      /// <summary>
      /// Second stage of a curried two-argument formatter; it applies the already-captured first
      /// argument.
      /// </summary>
      public override string Invoke(string arg20) {
        return formatWithFirst.Invoke(arg20);
      }
    }

    [Serializable]
    internal sealed class TwoArgFormatter : FSharpFunc<string, FSharpFunc<string, string>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> format;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal TwoArgFormatter(FSharpFunc<string, FSharpFunc<string, string>> format) {
        this.format = format;
      }

      /// <summary>
      /// Feeding the first string returns a function that is still waiting for the second.
      /// </summary>
      public override FSharpFunc<string, string> Invoke(string arg10) {
        return new SecondArgFormatter(format.Invoke(arg10));
      }
    }

    /// <summary>
    /// Appends each trace line with a UTC timestamp to the shared in-memory list that crash reports
    /// read from.
    /// </summary>
    [Serializable]
    internal sealed class TraceStackAppender : FSharpFunc<string, Unit> {
      public List<string> globalTraceStack;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal TraceStackAppender(List<string> globalTraceStack) {
        this.globalTraceStack = globalTraceStack;
      }

      public override Unit Invoke(string ln) {
        // The round-trip "o" format keeps full precision and the offset, so entries sort as text
        // in time order.
        string strTimeStamp = DateTime.UtcNow.ToString("o");
        // The line is echoed to the debug trace first, before it is stored.
        EpicPenCommonUtils.Utils.trace<string>(ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("globalTraceStack: %s")).Invoke(ln));
        // The stored entry takes the form "<timestamp>: <line>".
        globalTraceStack.Add(FSharpFunc<string, string>.InvokeFast<string>(new TwoArgFormatter(ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s: %s"))), strTimeStamp, ln));
        return null;
      }
    }

    [Serializable]
    internal sealed class LogWriterTypeFunc<Key, NativeBitmapImage> : FSharpTypeFunc {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal LogWriterTypeFunc(IntialiseEpicPenParams<Key, NativeBitmapImage> pars) {
        this.pars = pars;
      }

      [System.Diagnostics.DebuggerNonUserCode()]
      public override object Specialize<T>() {
        return new LogWriter<Key, NativeBitmapImage, T>(pars, this);
      }
    }

    [Serializable]
    internal sealed class LogWriter<Key, NativeBitmapImage, T> : FSharpFunc<T, Unit> {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public LogWriterTypeFunc<Key, NativeBitmapImage> owner;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal LogWriter(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, LogWriterTypeFunc<Key, NativeBitmapImage> owner) {
        this.pars = pars;
        this.owner = owner;
      }

      /// <summary>
      /// Writes one line to today's log file in the "logs" folder and blocks until the host
      /// callback finishes.
      /// </summary>
      public override Unit Invoke(T str) {
        FSharpOption<string> fSharpOption = FSharpOption<string>.Some("logs");
        // The year, month and day fill the three %P placeholders in array order. Numbers are not
        // zero-padded, so month 3 and day 9 end the name with "-3-9.txt".
        string format = "%P()-%P()-%P().txt";
        object[] obj = new object[3] {
          default(object),
          default(object),
          default(object)
        };
        // Local time, not UTC, so the file rolls over at local midnight.
        DateTime now = DateTime.Now;
        obj[0] = now.Year;
        object[] obj2 = obj;
        DateTime now2 = DateTime.Now;
        obj2[1] = now2.Month;
        object[] obj3 = obj;
        DateTime now3 = DateTime.Now;
        obj3[2] = now3.Day;
        // The callback receives the folder, the file name and an array of lines. Exactly one line
        // is sent, built as "<pars.gitSHA> - <value>".
        FSharpAsync<Unit> arg = owner.pars.fileSystem.log.Invoke(new Tuple<FSharpOption<string>, string, string[]>(fSharpOption, ExtraTopLevelOperators.PrintFormatToString<string>(new PrintfFormat<string, Unit, string, string, Tuple<int, int, int>>(format, obj, null)), new string[1] {
          ExtraTopLevelOperators.PrintFormatToString<string>(new PrintfFormat<string, Unit, string, string, Tuple<string, T>>("%P() - %P()", new object[2] {
            owner.pars.gitSHA,
            str
          }, null))
        }));
        // Runs the host's async write on the calling thread. Any exception from the callback
        // reaches the caller of Invoke.
        return FSharpAsync.RunSynchronously<Unit>(arg, null, null);
      }
    }

    [Serializable]
    internal sealed class CrashDumpWriter<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsyncBuilder builder;

      public DateTime timeStamp;

      public CrashReportInfo crashDumStr;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal CrashDumpWriter(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpAsyncBuilder builder, DateTime timeStamp, CrashReportInfo crashDumStr) {
        this.pars = pars;
        this.builder = builder;
        this.timeStamp = timeStamp;
        this.crashDumStr = crashDumStr;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // Colons become hyphens in the name, and T stays literal. For example, time 13:05:07.042
        // ends the name with "T13-05-07-042Z.txt". The Z is literal text, and this code does not
        // convert timeStamp.
        FSharpAsync<Unit> arg = pars.fileSystem.saveFile.Invoke(new Tuple<FSharpOption<string>, string, object>(FSharpOption<string>.Some("crash dump"), ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s.txt")).Invoke(timeStamp.ToString("yyyy'-'MM'-'ddTHH'-'mm'-'ss'-'fff'Z'")), crashDumStr));
        // The write finishes synchronously before Invoke returns, and a failure throws from this
        // point.
        FSharpAsync.RunSynchronously<Unit>(arg, null, null);

        // Once the save has completed, the returned async does nothing more.
        return builder.Zero();
      }
    }

#if OTHER_COPY // other copy of IgnoreExceptionHandler (Intialise.UpdateCheckLoop.cs)
    [Serializable]
    internal sealed class IgnoreExceptionHandler : FSharpFunc<Exception, FSharpAsync<Unit>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsyncBuilder builder;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal IgnoreExceptionHandler(FSharpAsyncBuilder a) {
        builder = a;
      }

      public override FSharpAsync<Unit> Invoke(Exception _arg1) {
        return builder.Zero();
      }
    }
#endif

    [Serializable]
    internal sealed class CatchHandlerWrapper : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal CatchHandlerWrapper(FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler) {
        this.catchHandler = catchHandler;
      }

      /// <summary>
      /// Always wraps the handler result in Some, meaning every exception type is treated as
      /// handled and none is rethrown.
      /// </summary>
      public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception exn) {
        return FSharpOption<FSharpAsync<Unit>>.Some(catchHandler.Invoke(exn));
      }
    }

#if OTHER_COPY // other copy of TryWithActivation (Intialise.UpdateCheckLoop.cs)
    [Serializable]
    internal sealed class TryWithActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal TryWithActivation(FSharpAsync<Unit> computation, FSharpFunc<Exception, FSharpAsync<Unit>> catchHandler) {
        this.computation = computation;
        this.catchHandler = catchHandler;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        // Runs computation and routes any exception it raises to catchHandler, continuing with
        // that handler's async result.
        return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new CatchHandlerWrapper(catchHandler));
      }
    }
#endif
  }
}

/*
 * Startup helpers for the ink window: ordering and hashing of installer-mode and crash-report
 * records, trace and telemetry logging, an undo history of per-window stroke and text snapshots,
 * screenshot naming and capture, shortcut handler creation and version parsing. The history
 * functions share two refs: strokeHistoryPlusHead holds the current snapshot followed by older
 * ones, and strokeHistory holds the same list without its head. PushHistory, Undo and ClearHistory
 * all rewrite both refs together to keep that relation. WriteLog wraps a value as a Trace event
 * and hands it to LogTelemetry, which sends only when the crash-data setting is on. Screenshot
 * capture runs as started async work, while LogUnhandledException blocks until its handler
 * finishes.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System.Threading.Tasks;
using EpicPenCommonUtils;
using static ViewModel;
using static MelriTra.InkWindow;
using static Settings;
using Stroke = MelriTra.InkCanvas.Stroke;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using static Microsoft.FSharp.Core.Operators;
using static Microsoft.FSharp.Core.PrintfModule;

namespace MelriTra
{
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class Intialise
  {
    internal static int CompareInstallerMode(Intialise.InstallerMode @this, Intialise.InstallerMode obj, Unit unitVar)
    {
      // Orders by silentMode, then runOnStartup, then telemetry (false before true), then hwnd as
      // an unsigned number, and finally exePath with an ordinal, culture-independent string compare.
      int num1 = ((@this._silentMode ? 1 : 0) - (obj._silentMode ? 1 : 0));
      // Each flag difference is -1, 0 or 1, and only a nonzero value ends the comparison, so a
      // later field is consulted only when all earlier fields tie.
      if (num1 < 0)
        return num1;
      if (num1 > 0)
        return num1;
      int num2 = ((@this._runOnStartup ? 1 : 0) - (obj._runOnStartup ? 1 : 0));
      if (num2 < 0)
        return num2;
      if (num2 > 0)
        return num2;
      int num3 = ((@this._telemetry ? 1 : 0) - (obj._telemetry ? 1 : 0));
      if (num3 < 0)
        return num3;
      if (num3 > 0)
        return num3;
      ulong hwnd = @this._hwnd;
      ulong num4 = obj._hwnd;
      // Computing (a > b) - (a < b) yields -1, 0 or 1 without subtracting the ulongs, which could
      // overflow when cast to int; for example, hwnd 5 against 3 gives 1 - 0 = 1.
      int num5 = ((hwnd > num4 ? 1 : 0) - (hwnd < num4 ? 1 : 0));
      if (num5 < 0)
        return num5;
      // The last tie-breaker is CompareOrdinal, whose result may be any magnitude, not just ±1; a
      // null exePath sorts before a non-null one.
      return num5 > 0 ? num5 : string.CompareOrdinal(@this._exePath, obj._exePath);
    }

    /// <summary>
    /// Uses the same field order and tie-breaking as CompareInstallerMode, so both give the same
    /// result for the same pair.
    /// </summary>
    internal static int CompareInstallerModeObject(Intialise.InstallerMode @this, Intialise.InstallerMode objTemp, Unit unitVar)
    {
      int num1 = ((@this._silentMode ? 1 : 0) - (objTemp._silentMode ? 1 : 0));
      if (num1 < 0)
        return num1;
      if (num1 > 0)
        return num1;
      int num2 = ((@this._runOnStartup ? 1 : 0) - (objTemp._runOnStartup ? 1 : 0));
      if (num2 < 0)
        return num2;
      if (num2 > 0)
        return num2;
      int num3 = ((@this._telemetry ? 1 : 0) - (objTemp._telemetry ? 1 : 0));
      if (num3 < 0)
        return num3;
      if (num3 > 0)
        return num3;
      ulong hwnd = @this._hwnd;
      ulong num4 = objTemp._hwnd;
      int num5 = ((hwnd > num4 ? 1 : 0) - (hwnd < num4 ? 1 : 0));
      if (num5 < 0)
        return num5;
      return num5 > 0 ? num5 : string.CompareOrdinal(@this._exePath, objTemp._exePath);
    }

    /// <summary>
    /// Folds the fields into one hash in a fixed order: traceStack, ex, screens, the three flags,
    /// OSBuildInfo, OSType, version, gitsha, timestamp. Each step adds a fixed constant, the
    /// field's hash, and the previous value shifted left 6 and right 2, so reordering the steps
    /// changes every hash.
    /// </summary>
    internal static int HashCrashReportInfo(IEqualityComparer comp, Intialise.CrashReportInfo @this, Unit unitVar)
    {
      // With a seed of 0, the first step reduces to the constant plus the traceStack hash; int
      // arithmetic wraps on overflow rather than throwing.
      int num1 = 0;
      int num2 = -1640531527 + (@this.traceStack.GetHashCode(comp) + (num1 << 6) + (num1 >> 2));
      int num3 = -1640531527 + ((int) LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<object>(comp, @this.ex) + (num2 << 6) + (num2 >> 2));
      int num4 = -1640531527 + (@this.screens.GetHashCode(comp) + (num3 << 6) + (num3 >> 2));
      int num5 = -1640531527 + ((@this.axiom ? 1 : 0) + (num4 << 6) + (num4 >> 2));
      int num6 = -1640531527 + ((@this.beta ? 1 : 0) + (num5 << 6) + (num5 >> 2));
      int num7 = -1640531527 + ((@this.Is64BitOS ? 1 : 0) + (num6 << 6) + (num6 >> 2));
      int num8 = -1640531527 + ((int) LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<object>(comp, @this.OSBuildInfo) + (num7 << 6) + (num7 >> 2));
      int num9 = -1640531527;
      string str = @this.OSType;
      // A null string contributes 0 to the hash instead of throwing.
      int num10 = (object) str != null ? ((object) str).GetHashCode() : 0;
      int num11 = num9 + (num10 + (num8 << 6) + (num8 >> 2));
      int num12 = -1640531527;
      string ya = @this.version;
      int num13 = (object) ya != null ? ((object) ya).GetHashCode() : 0;
      int num14 = num12 + (num13 + (num11 << 6) + (num11 >> 2));
      int num15 = -1640531527;
      string xz = @this.gitsha;
      int num16 = (object) xz != null ? ((object) xz).GetHashCode() : 0;
      int num17 = num15 + (num16 + (num14 << 6) + (num14 >> 2));
      int num18 = -1640531527;
      string xy = @this.timestamp;
      int num19 = (object) xy != null ? ((object) xy).GetHashCode() : 0;
      int num20 = num18 + (num19 + (num17 << 6) + (num17 >> 2));
      return num20;
    }

    /// <summary>
    /// Equality that routes the nested values (OSBuildInfo, screens, ex, traceStack) through the
    /// supplied comparer. Plain fields are compared directly.
    /// </summary>
    internal static bool CrashReportInfoEqualsWithComparer(Intialise.CrashReportInfo @this, Intialise.CrashReportInfo that, IEqualityComparer comp, Unit unitVar)
    {
      // The string and bool tests run first, so a mismatch there returns before the list and
      // object comparisons are done.
      if (!string.Equals(@this.OSType, that.OSType) || !LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<object>(comp, @this.OSBuildInfo, that.OSBuildInfo) || @this.Is64BitOS != that.Is64BitOS || @this.beta != that.beta || @this.axiom != that.axiom)
        return false;
      FSharpList<ScreenInfo> yg1 = @this.screens;
      FSharpList<ScreenInfo> yg2 = that.screens;
      return yg1.Equals((object) yg2, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<object>(comp, @this.ex, that.ex) && @this.traceStack.Equals((object) that.traceStack, comp);
    }

    /// <summary>
    /// Structural equality using F#'s ER (equivalence-relation) semantics for the object and list
    /// fields, with strings compared by value. The &amp;&amp; chain stops at the first differing
    /// field.
    /// </summary>
    internal static bool CrashReportInfoEquals(Intialise.CrashReportInfo @this, Intialise.CrashReportInfo obj, Unit unitVar)
    {
      return string.Equals(@this.gitsha, obj.gitsha) && string.Equals(@this.version, obj.version) && string.Equals(@this.OSType, obj.OSType) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<object>(@this.OSBuildInfo, obj.OSBuildInfo) && @this.Is64BitOS == obj.Is64BitOS && @this.beta == obj.beta && @this.axiom == obj.axiom && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<ScreenInfo>>(@this.screens, obj.screens) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<object>(@this.ex, obj.ex) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<string>>(@this.traceStack, obj.traceStack);
    }

    /// <summary>
    /// Runs the handler on a thread-pool task and blocks on Result until it finishes. Any exception
    /// it throws reaches the caller wrapped in an AggregateException.
    /// </summary>
    internal static void LogUnhandledException<Key, NativeBitmapImage>(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, ToolsViewModel toolbarViewModel, FSharpRef<FSharpOption<FSharpFunc<object, Unit>>> logUnhandledException, object args)
    {
      _ = Task.Run<Unit>(new Func<Unit>(new Intialise.RunHandlerSynchronously<Key, NativeBitmapImage>(pars, globalTraceStack, logger, toolbarViewModel, logUnhandledException, args).Invoke)).Result;
    }

    internal static void LogTelemetry<Key, NativeBitmapImage>(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, EPSettings<Key> initalSettings, Guid sessionId, Tuple<TelemetryEventType, string, FSharpMap<string, object>> tupledArg)
    {
      TelemetryEventType eventType = tupledArg.Item1;
      string message = tupledArg.Item2;
      FSharpMap<string, object> state = tupledArg.Item3;
      // Nothing is sent unless sendCrashDataToTANK is true. The tuple adds installId and
      // sessionId, and its last flag negates the same setting, so on this path it is false unless
      // the value changes between the two reads.
      if (initalSettings.sendCrashDataToTANK.Value)
        logger.log.Invoke(new Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>(eventType, message, state, pars.installId, sessionId, !initalSettings.sendCrashDataToTANK.Value));
    }

    /// <summary>
    /// Appends one entry of the form "&lt;UTC time&gt;: &lt;ln&gt;", with the time in the
    /// round-trip "o" format, so entries carry a sortable timestamp.
    /// </summary>
    internal static void AddToTraceStack(List<string> globalTraceStack, string ln)
    {
      string str = DateTime.UtcNow.ToString("o");
      FSharpFunc<string, FSharpFunc<string, string>> format = PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s: %s"));
      globalTraceStack.Add(FSharpFunc<string, string>.InvokeFast<string>(new Intialise.TwoArgFormatter(format), str, ln));
    }

    /// <summary>
    /// Wraps str in a one-entry map under the key "log" and sends it as a Trace event named
    /// "writeLog". Whether it is sent is decided by LogTelemetry's setting check.
    /// </summary>
    internal static void WriteLog<Key, NativeBitmapImage>(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, TelemetryLoggerRecord<FSharpFunc<Tuple<TelemetryEventType, string, FSharpMap<string, object>, string, Guid, bool>, Unit>, FSharpFunc<Unit, FSharpAsync<Unit>>> logger, EPSettings<Key> initalSettings, Guid sessionId, object str)
    {
      Intialise.LogTelemetry<Key, NativeBitmapImage>(pars, logger, initalSettings, sessionId, new Tuple<TelemetryEventType, string, FSharpMap<string, object>>(TelemetryEventType.Trace, "writeLog", new FSharpMap<string, object>((IEnumerable<Tuple<string, object>>) FSharpList<Tuple<string, object>>.Cons(new Tuple<string, object>("log", str), FSharpList<Tuple<string, object>>.Empty))));
    }

    /// <summary>
    /// Returns an EventSubscriber built from func, typed as a function from an observable to the
    /// IDisposable of the subscription.
    /// </summary>
    internal static FSharpFunc<IObservable<T>, IDisposable> SubscribeWith<T>(FSharpFunc<T, Unit> func)
    {
      return new Intialise.EventSubscriber<T>(func);
    }

    /// <summary>
    /// Union tags 0, 1 and 2 map to the three modes, and any other tag falls back to Disabled.
    /// </summary>
    internal static RallaTraMode ToRallaTraMode(PrefferedRallaTraMode mode)
    {
      switch (mode.Tag)
      {
        case 0:
          return RallaTraMode.Disabled;
        case 1:
          return RallaTraMode.EnabledForTextTool;
        case 2:
          return RallaTraMode.EnabledForWhiteboard;
        default:
          return RallaTraMode.Disabled;
      }
    }

    /// <summary>
    /// Steps back one snapshot: plus-head takes the old history, and history drops its own head.
    /// For example, plus-head [C;B;A] with history [B;A] becomes plus-head [B;A] with history [A].
    /// </summary>
    internal static void Undo(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, Unit unitVar0)
    {
      strokeHistoryPlusHead.contents = strokeHistory.contents;
      FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> fsharpRef = strokeHistory;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> strokeHistory1 = strokeHistory.contents;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> fsharpList;
      // A null TailOrNull marks an empty list, so undoing with no history leaves history empty
      // instead of failing.
      if (strokeHistory1.TailOrNull == null)
        fsharpList = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty;
      else
        fsharpList = strokeHistory1.TailOrNull;
      fsharpRef.contents = fsharpList;
    }

    /// <summary>
    /// Keeps only the current snapshot and drops everything older. For example, plus-head [C;B;A]
    /// becomes [C] and history becomes []; an empty plus-head stays empty.
    /// </summary>
    internal static void ClearHistory(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, Unit unitVar0)
    {
      FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> fsharpRef = strokeHistoryPlusHead;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> strokeHistoryPlusHead1 = strokeHistoryPlusHead.contents;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> fsharpList1;
      if (strokeHistoryPlusHead1.TailOrNull != null)
        fsharpList1 = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Cons(strokeHistoryPlusHead1.HeadOrDefault, FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty);
      else
        fsharpList1 = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty;
      fsharpRef.contents = fsharpList1;
      strokeHistory.contents = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty;
    }

    /// <summary>
    /// Prepends map as the new current snapshot and then rebuilds history from the result, so
    /// history always equals plus-head without its head.
    /// </summary>
    internal static void PushHistory(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, FSharpMap<int, Tuple<Stroke[], TextItem[]>> map)
    {
      strokeHistoryPlusHead.contents = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Cons(map, strokeHistoryPlusHead.contents);
      FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> fsharpRef = strokeHistoryPlusHead;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> strokeHistoryPlusHead1;
      // At most 31 entries can be present here. Take 30 keeps the newest ones, so pushing onto 30
      // entries drops the oldest.
      if (strokeHistoryPlusHead.contents.Length > 30)
      {
        FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> strokeHistoryPlusHead2 = strokeHistoryPlusHead.contents;
        strokeHistoryPlusHead1 = SeqModule.ToList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>((IEnumerable<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>) SeqModule.Take<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>(30, (IEnumerable<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>) strokeHistoryPlusHead2));
      }
      else
        strokeHistoryPlusHead1 = strokeHistoryPlusHead.contents;
      fsharpRef.contents = strokeHistoryPlusHead1;
      FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> fsharpRef1 = strokeHistory;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> strokeHistoryPlusHead3 = strokeHistoryPlusHead.contents;
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> fsharpList;
      // When plus-head has a single entry, its tail is empty, so history becomes [] and there is
      // nothing to undo.
      if (strokeHistoryPlusHead3.TailOrNull == null)
        fsharpList = FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>.Empty;
      else
        fsharpList = strokeHistoryPlusHead3.TailOrNull;
      fsharpRef1.contents = fsharpList;
    }

    /// <summary>
    /// Pushes a new snapshot derived from the current head (or from an empty map), so the previous
    /// head becomes the target of the next Undo.
    /// </summary>
    internal static void PushCurrentState(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, Unit unitVar0)
    {
      FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>> fsharpList = strokeHistoryPlusHead.contents;
      FSharpMap<int, Tuple<Stroke[], TextItem[]>> fsharpMap;
      // With no entries an empty map is pushed. Otherwise the current head is mapped through EmptyWindowEntry,
      // which empties every window's entry, and pushed as a new entry.
      if (fsharpList.TailOrNull == null)
        fsharpMap = MapModule.OfList<int, Tuple<Stroke[], TextItem[]>>(FSharpList<Tuple<int, Tuple<Stroke[], TextItem[]>>>.Empty);
      else
        fsharpMap = fsharpList.HeadOrDefault;
      FSharpMap<int, Tuple<Stroke[], TextItem[]>> map = fsharpMap;
      // After this push, strokeHistory holds the previous plus-head, so one Undo returns to the
      // state that existed before the call.
      Intialise.PushHistory(strokeHistory, strokeHistoryPlusHead, MapModule.Map<int, Tuple<Stroke[], TextItem[]>, Tuple<Stroke[], TextItem[]>>(Intialise.EmptyWindowEntry.Instance, map));
    }

    /// <summary>
    /// Captures both history refs and index in an UndoStateHandler, so every handler made from the
    /// same refs works on one shared history.
    /// </summary>
    internal static FSharpFunc<UndoState, Unit> MakeUndoStateHandler(FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistory, FSharpRef<FSharpList<FSharpMap<int, Tuple<Stroke[], TextItem[]>>>> strokeHistoryPlusHead, int index)
    {
      return new Intialise.UndoStateHandler(strokeHistory, strokeHistoryPlusHead, index);
    }

    /// <summary>
    /// Builds "Screen Shot &lt;date&gt; at &lt;time&gt;&lt;suffix&gt;.png" and retries with a
    /// higher count until no file of that name exists in SaveScreenFolderPath. For example, with
    /// count 1 and the plain name taken, the next try ends in " - 2".
    /// </summary>
    internal static string ScreenshotFileName<Key>(SettingsViewModel<Key> settingsViewModel, DateTime now, int count)
    {
      string str;
      do
      {
        FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> format = PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>, Unit, string, string, Tuple<string, string, string>>("Screen Shot %s at %s%s.png"));
        // Date and time use the current culture's short patterns, with "/" replaced by "-" and ":"
        // by ".", since those characters are not allowed in Windows file names. A count of 1 adds
        // no suffix.
        str = FSharpFunc<string, string>.InvokeFast<string, string>(new Intialise.ScreenshotNameDateArg(format), now.ToString("d").Replace("/", "-"), now.ToString("t").Replace(":", "."), count == 1 ? "" : Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<int, string>>(new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>(" - %i")).Invoke(count));
        // The count is incremented after the name is built, so a retry uses the next number.
        ++count;
      }
      while (File.Exists(Path.Combine(settingsViewModel.SaveScreenFolderPath.Value, str)));
      return str;
    }

    /// <summary>
    /// Wraps the screenshot work in a delayed async and starts it on the thread pool with the
    /// default cancellation token, then returns without waiting for it.
    /// </summary>
    internal static void CaptureScreen<Key, NativeBitmapImage>(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpOption<Tuple<Rect, ScreenInfo>> rect, bool clipboard, SettingsViewModel<Key> settingsViewModel, ToolsViewModel toolbarViewModel)
    {
      FSharpAsync<Unit> asyncLogoCaptureScreenAsZK = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Intialise.TakeAndSaveScreenshot<Key, NativeBitmapImage>(pars, rect, clipboard, settingsViewModel, toolbarViewModel));
      FSharpAsync.Start(asyncLogoCaptureScreenAsZK, (FSharpOption<CancellationToken>) null);
    }

    /// <summary>
    /// Returns a new el built from the given parameters, typed as a handler for a shortcut
    /// BehaviorSubject.
    /// </summary>
    internal static FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit> MakeShortcutHandler<Key, NativeBitmapImage, a>(Intialise.IntialiseEpicPenParams<Key, NativeBitmapImage> pars, List<string> globalTraceStack, ToolsViewModel toolbarViewModel, string initialSettingsString, SettingsViewModel<Key> settingsViewModel, bool requireToolbarVisible, bool proTool, FSharpFunc<Unit, Unit> downFunc, a downFuncOld)
    {
      return new Intialise.el<Key, NativeBitmapImage>(pars, globalTraceStack, toolbarViewModel, initialSettingsString, settingsViewModel, requireToolbarVisible, proTool, downFunc);
    }

    /// <summary>
    /// Splits on '.', parses each part as an int and right-pads with zeros to four parts. For
    /// example, "1.2" gives [1;2;0;0].
    /// </summary>
    internal static int[] ParseVersion(string version)
    {
      string[] array = version.Split('.');
      int[] zeroCreate = ArrayModule.ZeroCreate<int>(array.Length);
      int index = 0;
      while (index < zeroCreate.Length)
      {
        // A part that is not a valid int, such as the empty part produced by "1..2" or by an empty
        // string, makes the parse throw.
        zeroCreate[index] = LanguagePrimitives.ParseInt32(array[index]);
        ++index;
      }
      int[] parts = zeroCreate;
      // With more than four parts, 4 - Length is negative and creating the padding array fails.
      // With exactly four parts, the padding is empty.
      int[][] arrays = new int[2][]{ parts, ArrayModule.ZeroCreate<int>(4 - parts.Length) };
      return ArrayModule.Concat<int>((IEnumerable<int[]>) arrays);
    }
  }
}

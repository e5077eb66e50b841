/*
 * F# closure classes that back the toolbar actions: the screenshot pipeline, visibility and
 * brush-mode handlers, Shift-key tracking and hotkey wrappers. Screenshots start in
 * StartScreenshot, which either switches to Screenshot brush mode or calls CaptureScreen.
 * TakeAndSaveScreenshot calls pars.takeScreenshot and binds the result to OnScreenshotResult. On
 * error, OnScreenshotResult reports to ScreenShotError; on success it checks the preset folder,
 * then chains a delayed SaveScreenshotBytes step through BindFolderCheckThenSave. Shift state
 * lives in one shared BehaviorSubject that the three Shift closures write to, and Unit results are
 * returned as null, the F# unit value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using static MelriTra.InkWindow;
using static ViewModel;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using static Microsoft.FSharp.Control.AsyncPrimitives;
using static FSharp.Control.Reactive.ObservableModule;

namespace MelriTra;

public static partial class Intialise {
    internal sealed partial class GetUndoStateFromMap : OptimizedClosures.FSharpFunc<int, FSharpMap<int, Tuple<InkCanvas.Stroke[], TextItem[]>>, Tuple<InkCanvas.Stroke[], TextItem[]>> {
        /// <summary>
        /// Passes the index and the stroke/text map straight to windowEntryInSnapshot; Instance is the
        /// single shared instance.
        /// </summary>
        public override Tuple<InkCanvas.Stroke[], TextItem[]> Invoke(int index, FSharpMap<int, Tuple<InkCanvas.Stroke[], TextItem[]>> map) {
            // Deriving from OptimizedClosures lets callers that hold both arguments call this
            // two-argument Invoke directly, skipping the curried one-argument-at-a-time path.
            return windowEntryInSnapshot(index, map);
        }

        internal static readonly GetUndoStateFromMap Instance = new GetUndoStateFromMap();
    }
    [Serializable]
    internal sealed class WritePngBytes : FSharpFunc<FileStream, Unit> {
        /// <summary>
        /// The whole array is written, starting at offset 0; a null array would throw on Length
        /// before anything is written.
        /// </summary>
        public byte[] pngBytes;

        [System.Diagnostics.DebuggerNonUserCode]
        internal WritePngBytes(byte[] pngBytes) {
            this.pngBytes = pngBytes;
        }

        /// <summary>
        /// The stream is not flushed or disposed here, so whoever opened it keeps ownership of it.
        /// </summary>
        public override Unit Invoke(FileStream arg00) {
            arg00.Write(pngBytes, 0, pngBytes.Length);
            return null;
        }
    }
    /// <summary>
    /// Innermost stage of a curried four-string adapter: it forwards the last string to clo3, so
    /// its result is exactly what the wrapped function returns.
    /// </summary>
    [Serializable]
    internal sealed class ScreenshotNameSuffixArg : FSharpFunc<string, string> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> clo3;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ScreenshotNameSuffixArg(FSharpFunc<string, string> clo3) {
            this.clo3 = clo3;
        }

        /// <summary>
        /// Example: after the date, time and earlier stages have been applied, Invoke("x") returns
        /// clo3.Invoke("x") unchanged.
        /// </summary>
        public override string Invoke(string arg30) {
            return clo3.Invoke(arg30);
        }
    }
    [Serializable]
    internal sealed class ScreenshotNameTimeArg : FSharpFunc<string, FSharpFunc<string, string>> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> clo2;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ScreenshotNameTimeArg(FSharpFunc<string, FSharpFunc<string, string>> clo2) {
            this.clo2 = clo2;
        }

        /// <summary>
        /// Applies one more string to the wrapped function, then wraps the partial result so the
        /// final string is passed through ScreenshotNameSuffixArg.
        /// </summary>
        public override FSharpFunc<string, string> Invoke(string arg20) {
            FSharpFunc<string, string> func = clo2.Invoke(arg20);
            return new ScreenshotNameSuffixArg(func);
        }
    }
    [Serializable]
    internal sealed class ScreenshotNameDateArg : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> clo1;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ScreenshotNameDateArg(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> clo1) {
            this.clo1 = clo1;
        }

        /// <summary>
        /// Outermost stage: applying strings a, b, c, d in turn through DateArg, TimeArg and
        /// SuffixArg gives the same string as clo1 a b c d.
        /// </summary>
        public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string arg10) {
            FSharpFunc<string, FSharpFunc<string, string>> func = clo1.Invoke(arg10);
            return new ScreenshotNameTimeArg(func);
        }
    }

    [Serializable]
    internal sealed partial class SaveScreenshotBytes<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
        /// <summary>
        /// Captured state for the delayed save step. OnScreenshotResult passes it to
        /// DefaultAsyncBuilder.Delay, so its body runs only when the async is started, after the
        /// folder check.
        /// </summary>
        public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

        public bool clipboard;

        public SettingsViewModel<Key> settingsViewModel;

        public ToolsViewModel toolbarViewModel;

        /// <summary>
        /// PNG data taken from a successful screenshot result.
        /// </summary>
        public byte[] pngBytes;

        [System.Diagnostics.DebuggerNonUserCode]
        internal SaveScreenshotBytes(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, bool clipboard,
            SettingsViewModel<Key> settingsViewModel, ToolsViewModel toolbarViewModel, byte[] pngBytes) {
            this.pars = pars;
            this.clipboard = clipboard;
            this.settingsViewModel = settingsViewModel;
            this.toolbarViewModel = toolbarViewModel;
            this.pngBytes = pngBytes;
        }
    }

    [Serializable]
    internal sealed class ThenSaveScreenshot : FSharpFunc<Unit, FSharpAsync<Unit>> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation2;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ThenSaveScreenshot(FSharpAsync<Unit> computation2) {
            this.computation2 = computation2;
        }

        /// <summary>
        /// Ignores its unit argument and returns the same pre-built computation on every call, so
        /// the save computation is built once per screenshot result.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar0) {
            return computation2;
        }
    }

    [Serializable]
    internal sealed class BindFolderCheckThenSave : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

        [System.Diagnostics.DebuggerNonUserCode]
        internal BindFolderCheckThenSave(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2) {
            this.computation1 = computation1;
            this.part2 = part2;
        }

        /// <summary>
        /// Bind runs computation1 (the folder check) first and passes its unit result to part2,
        /// which yields the save computation; the save therefore starts only after the folder check
        /// finishes.
        /// </summary>
        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return Bind(ctxt, computation1, part2);
        }
    }

    [Serializable]
    internal sealed class OnScreenshotResult<Key, NativeBitmapImage> : FSharpFunc<FSharpResult<byte[], string>, FSharpAsync<Unit>> {
        public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

        public bool clipboard;

        public SettingsViewModel<Key> settingsViewModel;

        public ToolsViewModel toolbarViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal OnScreenshotResult(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, bool clipboard,
            SettingsViewModel<Key> settingsViewModel, ToolsViewModel toolbarViewModel) {
            this.pars = pars;
            this.clipboard = clipboard;
            this.settingsViewModel = settingsViewModel;
            this.toolbarViewModel = toolbarViewModel;
        }

        /// <summary>
        /// This is the continuation for the screenshot async, so it runs once per capture with
        /// either the PNG bytes or an error string.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(FSharpResult<byte[], string> result) {
            if (result.IsError) {
                string error = result.ErrorValue;
                // An error is only reported; returning Zero ends the async without saving
                // anything.
                toolbarViewModel.ScreenShotError.OnNext(error);
                return DefaultAsyncBuilder.Zero();
            } else {
                byte[] pngBytes = result.ResultValue;

                FSharpAsync<Unit> checkFolder;
                // Every branch sets checkFolder to Zero. The only effect is the mode switch, which
                // happens right away inside this Invoke, not when the returned async runs.
                if (settingsViewModel.SaveScreenShotMode.Value.IsPresetFolder) {
                    // Directory.Exists returns false for a null, empty or unreachable path, so any
                    // such preset path also leads to Ask mode.
                    if (Directory.Exists(settingsViewModel.SaveScreenFolderPath.Value))
                        checkFolder = DefaultAsyncBuilder.Zero();
                    else {
                        // Switching to Ask before the save step is built means the save step later
                        // reads Ask instead of a folder that is not there. The change also stays
                        // in the settings for later screenshots.
                        settingsViewModel.SaveScreenShotMode.OnNext(SaveScreenShotMode.Ask);
                        checkFolder = DefaultAsyncBuilder.Zero();
                    }
                } else
                    checkFolder = DefaultAsyncBuilder.Zero();

                FSharpAsync<Unit> computation1 = checkFolder;

                // Delay defers building the save work until the bound async reaches it, so it
                // reads settings as they are after the folder check.
                FSharpAsync<Unit> computation2 = DefaultAsyncBuilder.Delay(
                    new SaveScreenshotBytes<Key, NativeBitmapImage>(pars, clipboard, settingsViewModel, toolbarViewModel, pngBytes));

                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new ThenSaveScreenshot(computation2);
                // MakeAsync wraps the bind closure as an FSharpAsync; nothing runs until the
                // caller starts or binds it.
                return MakeAsync(new BindFolderCheckThenSave(computation1, part2));
            }
        }
    }

    [Serializable]
    internal sealed class BindScreenshotResult : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpAsync<FSharpResult<byte[], string>> computation;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<FSharpResult<byte[], string>, FSharpAsync<Unit>> binder;

        [System.Diagnostics.DebuggerNonUserCode]
        internal BindScreenshotResult(FSharpAsync<FSharpResult<byte[], string>> computation,
            FSharpFunc<FSharpResult<byte[], string>, FSharpAsync<Unit>> binder) {
            this.computation = computation;
            this.binder = binder;
        }

        /// <summary>
        /// Runs the screenshot computation and passes its Result to binder (OnScreenshotResult)
        /// within the same async context.
        /// </summary>
        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return Bind(ctxt, computation, binder);
        }
    }

    [Serializable]
    internal sealed class TakeAndSaveScreenshot<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>> {
        public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

        /// <summary>
        /// An F# option; null here means None, which StartScreenshot passes when no region is
        /// chosen.
        /// </summary>
        public FSharpOption<Tuple<Rect, ScreenInfo>> rect;

        public bool clipboard;

        public SettingsViewModel<Key> settingsViewModel;

        public ToolsViewModel toolbarViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal TakeAndSaveScreenshot(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, FSharpOption<Tuple<Rect, ScreenInfo>> rect,
            bool clipboard, SettingsViewModel<Key> settingsViewModel, ToolsViewModel toolbarViewModel) {
            this.pars = pars;
            this.rect = rect;
            this.clipboard = clipboard;
            this.settingsViewModel = settingsViewModel;
            this.toolbarViewModel = toolbarViewModel;
        }

        /// <summary>
        /// pars.takeScreenshot is called as soon as Invoke runs, with all four values in one tuple.
        /// The async it returns is what Bind later runs, and its result flows to
        /// OnScreenshotResult.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            FSharpAsync<FSharpResult<byte[], string>> screenShot =
                pars.takeScreenshot.Invoke(
                    new Tuple<FSharpOption<Tuple<Rect, ScreenInfo>>, bool, SettingsViewModel<Key>, ToolsViewModel>(rect,
                        clipboard, settingsViewModel, toolbarViewModel));

            // The continuation gets the same pars, clipboard flag and view models as the capture,
            // so the save step sees the same settings objects.
            FSharpFunc<FSharpResult<byte[], string>, FSharpAsync<Unit>> binder =
                new OnScreenshotResult<Key, NativeBitmapImage>(pars, clipboard, settingsViewModel, toolbarViewModel);
            return MakeAsync(new BindScreenshotResult(screenShot, binder));
        }
    }

    [Serializable]
    internal sealed class StartScreenshot<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

        public ToolsViewModel toolbarViewModel;

        public SettingsViewModel<Key> settingsViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal StartScreenshot(IntialiseEpicPenParams<Key, NativeBitmapImage> pars, ToolsViewModel toolbarViewModel,
            SettingsViewModel<Key> settingsViewModel) {
            this.pars = pars;
            this.toolbarViewModel = toolbarViewModel;
            this.settingsViewModel = settingsViewModel;
        }

        /// <summary>
        /// With region screenshots enabled in pars and in settings, switching to Screenshot brush
        /// mode lets the user drag a region instead of capturing at once. With the setting off,
        /// CaptureScreen is called with a null rect and clipboard false. Without screenShotRegion, region
        /// selection is left to pars.selectScreenShotRegion.
        /// </summary>
        public override Unit Invoke(Unit unitVar0) {
            // The host draws the region selection itself through the Screenshot brush mode.
            if (settingsViewModel.ScreenshotOfRegion.Value) {
                // Only the brush mode changes here; no capture starts on this path.
                toolbarViewModel.BrushMode.OnNext(BrushMode.Screenshot);
                return null;
            } else {
                // The null passed as the rect is the F# None option, meaning no region. Each call
                // starts a full capture that is not copied to the clipboard.
                CaptureScreen<Key, NativeBitmapImage>(pars, null, false, settingsViewModel, toolbarViewModel);
                return null;
            }
        }
    }

    [Serializable]
    internal sealed class dw : FSharpFunc<Tuple<bool, bool>, Unit> {
        public ToolsViewModel toolbarViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal dw(ToolsViewModel toolbarViewModel) {
            this.toolbarViewModel = toolbarViewModel;
        }

        public override Unit Invoke(Tuple<bool, bool> tupledArg) {
            bool screenShotPro = tupledArg.Item1;
            bool screenShotButtonVisible = tupledArg.Item2;
            // Worked cases: (true, false) pushes false, (false, true) pushes true, (false, false)
            // pushes nothing. False is only ever pushed when the first value is true.
            if (screenShotPro) {
                toolbarViewModel.InkVisible.OnNext(screenShotButtonVisible);
                return null;
            } else if (screenShotButtonVisible) {
                toolbarViewModel.InkVisible.OnNext(screenShotButtonVisible);
                return null;
            } else {
                return null;
            }
        }
    }

    [Serializable]
    internal sealed class IgnoreInkVisible : FSharpFunc<bool, Unit> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal IgnoreInkVisible() { }

        /// <summary>
        /// A no-op handler for ink visibility changes; the single shared instance is Instance.
        /// </summary>
        public override Unit Invoke(bool inkVisible) {
            return null;
        }

        internal static readonly IgnoreInkVisible Instance = new IgnoreInkVisible();
    }

    [Serializable]
    internal sealed class ShowToolbarWithScreenshotButton : FSharpFunc<Tuple<bool, bool>, Unit> {
        public ToolsViewModel toolbarViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ShowToolbarWithScreenshotButton(ToolsViewModel toolbarViewModel) {
            this.toolbarViewModel = toolbarViewModel;
        }

        /// <summary>
        /// Pushes true only when both values are true, and never pushes false, so hiding the
        /// toolbar has to happen through some other path.
        /// </summary>
        public override Unit Invoke(Tuple<bool, bool> tupledArg) {
            bool visible = tupledArg.Item1;
            bool screenShotButtonVisible = tupledArg.Item2;
            if (visible && screenShotButtonVisible) {
                toolbarViewModel.Visible.OnNext(true);
                return null;
            } else {
                return null;
            }
        }
    }

    [Serializable]
    internal sealed class SwitchToCursorMode : FSharpFunc<Unit, Unit> {
        public ToolsViewModel toolbarViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal SwitchToCursorMode(ToolsViewModel toolbarViewModel) {
            this.toolbarViewModel = toolbarViewModel;
        }

        /// <summary>
        /// Ignores its argument and always resets the brush mode to Cursor, whatever the current
        /// mode.
        /// </summary>
        public override Unit Invoke(Unit unitVar0) {
            toolbarViewModel.BrushMode.OnNext(BrushMode.Cursor);
            return null;
        }
    }

    [Serializable]
    internal sealed class ea : FSharpFunc<Unit, Unit> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ea() { }

        public override Unit Invoke(Unit _arg1) {
            return null;
        }

        internal static readonly ea za = new ea();
    }

    [Serializable]
    internal sealed class UndoUnlessCursorMode : FSharpFunc<Unit, Unit> {
        public ToolsViewModel toolbarViewModel;

        [System.Diagnostics.DebuggerNonUserCode]
        internal UndoUnlessCursorMode(ToolsViewModel toolbarViewModel) {
            this.toolbarViewModel = toolbarViewModel;
        }

        public override Unit Invoke(Unit unitVar0) {
            // Reads the current mode at call time instead of subscribing, so only the mode active
            // when the call arrives counts.
            BrushMode brushMode = toolbarViewModel.BrushMode.Value;
            // In Cursor mode the call is dropped, so undo requests go out only while a
            // drawing-type mode is active.
            if (brushMode.IsCursor) {
                return null;
            } else {
                toolbarViewModel.UndoClicked.OnNext(null);
                return null;
            }
        }
    }

    [Serializable]
    internal sealed class ec : FSharpFunc<Unit, Unit> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ec() { }

        public override Unit Invoke(Unit _arg1) {
            return null;
        }

        internal static readonly ec zb = new ec();
    }

    [Serializable]
    internal sealed class ShiftKeyReleased : FSharpFunc<Unit, Unit> {
        /// <summary>
        /// Shared with ShiftKeyPressed and ClearShiftOnBrushModeChange, so all three write to the
        /// same Shift state.
        /// </summary>
        public BehaviorSubject<bool> isShiftKeyDown;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ShiftKeyReleased(BehaviorSubject<bool> isShiftKeyDown) {
            this.isShiftKeyDown = isShiftKeyDown;
        }

        public override Unit Invoke(Unit unitVar0) {
            isShiftKeyDown.OnNext(false);
            return null;
        }
    }

    [Serializable]
    internal sealed class ShiftKeyPressed : FSharpFunc<Unit, Unit> {
        public BehaviorSubject<bool> isShiftKeyDown;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ShiftKeyPressed(BehaviorSubject<bool> isShiftKeyDown) {
            this.isShiftKeyDown = isShiftKeyDown;
        }

        public override Unit Invoke(Unit unitVar0) {
            // BehaviorSubject keeps this latest value, so subscribers that join later still see
            // that Shift is down.
            isShiftKeyDown.OnNext(true);
            return null;
        }
    }

    [Serializable]
    internal sealed class ClearShiftOnBrushModeChange : FSharpFunc<BrushMode, Unit> {
        public BehaviorSubject<bool> isShiftKeyDown;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ClearShiftOnBrushModeChange(BehaviorSubject<bool> isShiftKeyDown) {
            this.isShiftKeyDown = isShiftKeyDown;
        }

        /// <summary>
        /// Every brush-mode change resets the flag to false, whatever the new mode is, so a Shift
        /// held across a mode change reads as released until it is pressed again.
        /// </summary>
        public override Unit Invoke(BrushMode _arg4) {
            isShiftKeyDown.OnNext(false);
            return null;
        }
    }

    [Serializable]
    internal sealed class RunHotkeyThenShowToolbar<Key> : FSharpFunc<Unit, Unit> {
        public ToolsViewModel toolbarViewModel;

        public SettingsViewModel<Key> settingsViewModel;

        public bool requireToolbarVisible;

        /// <summary>
        /// The wrapped hotkey-down action; requireToolbarVisible is passed through unchanged to
        /// showToolbarIfRequired.
        /// </summary>
        public FSharpFunc<Unit, Unit> downFunc;

        [System.Diagnostics.DebuggerNonUserCode]
        internal RunHotkeyThenShowToolbar(ToolsViewModel toolbarViewModel, SettingsViewModel<Key> settingsViewModel,
            bool requireToolbarVisible, FSharpFunc<Unit, Unit> downFunc) {
            this.toolbarViewModel = toolbarViewModel;
            this.settingsViewModel = settingsViewModel;
            this.requireToolbarVisible = requireToolbarVisible;
            this.downFunc = downFunc;
        }

        /// <summary>
        /// downFunc runs first, and its result is what showToolbarIfRequired receives.
        /// </summary>
        public override Unit Invoke(Unit x) {
            showToolbarIfRequired<Key>(toolbarViewModel, settingsViewModel, requireToolbarVisible, downFunc.Invoke(x));
            return null;
        }
    }

    [Serializable]
    internal sealed class KeyToString<Key> : FSharpFunc<Key, string> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal KeyToString() { }

        /// <summary>
        /// Uses the key's own ToString; if Key is a reference type and a null key arrives, this
        /// throws NullReferenceException.
        /// </summary>
        public override string Invoke(Key a) {
            Key key = a;
            return key.ToString();
        }

        /// <summary>
        /// One instance per Key type, because static fields of a generic class are separate for
        /// each type argument.
        /// </summary>
        internal static readonly KeyToString<Key> Instance = new KeyToString<Key>();
    }

    [Serializable]
    internal sealed class IgnoreKeyUp : FSharpFunc<Unit, Unit> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal IgnoreKeyUp() { }

        /// <summary>
        /// A no-op key-up handler for hotkeys; the single shared instance is Instance.
        /// </summary>
        public override Unit Invoke(Unit _arg1) {
            return null;
        }

        internal static readonly IgnoreKeyUp Instance = new IgnoreKeyUp();
    }

    [Serializable]
    internal sealed class ej : FSharpFunc<Tuple<bool, bool>, bool> {
        public bool proTool;


        [System.Diagnostics.DebuggerNonUserCode]
        internal ej(bool proTool) {
            this.proTool = proTool;
        }

        /// <summary>
        /// Truth table: if x is true, the result is y. If x is false, the result is false when
        /// proTool is set and y otherwise. Example: proTool true with (false, true) gives false;
        /// proTool false with (false, true) gives true.
        /// </summary>
        public override bool Invoke(Tuple<bool, bool> tupledArg) {
            bool x = tupledArg.Item1;
            bool y = tupledArg.Item2;

            if (x)
                return y;
            else if (proTool)
                return false;
            else
                return y;
        }
    }

    [Serializable]
    internal sealed class DistinctBoolChanges : FSharpFunc<IObservable<bool>, IObservable<bool>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal DistinctBoolChanges() { }

        /// <summary>
        /// Drops consecutive repeats: true, true, false, false, true comes out as true, false,
        /// true, so subscribers only react to real changes.
        /// </summary>
        public override IObservable<bool> Invoke(IObservable<bool> source) {
            return distinctUntilChanged(source);
        }

        internal static readonly DistinctBoolChanges Instance = new DistinctBoolChanges();
    }

    [Serializable]
    internal sealed partial class el<Key, NativeBitmapImage> : FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>,
        Unit> {
        /// <summary>
        /// Fields hold the values this closure carries into its Invoke, which receives a
        /// BehaviorSubject of a key, a key list and a flag; none of the fields is readonly.
        /// </summary>
        public IntialiseEpicPenParams<Key, NativeBitmapImage> pars;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public List<string> globalTraceStack;

        public ToolsViewModel toolbarViewModel;

        public string initialSettingsString;

        public SettingsViewModel<Key> settingsViewModel;

        public bool requireToolbarVisible;

        public bool proTool;

        public FSharpFunc<Unit, Unit> downFunc;
    }
}

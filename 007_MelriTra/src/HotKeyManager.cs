/*
 * Turns a global keyboard hook into hotkey callbacks. A background STA thread starts the
 * interceptor, forwards its KeyUp and KeyDown events into two subjects and then runs a dispatcher
 * loop. The static constructor merges those subjects, turns each event into a sorted array of keys
 * and looks that array up in hotKeyList. createHotKey registers an entry whose keys, enabled flag
 * and handlers sit in shared refs that later observable values rewrite, and whose handlers run on
 * the caller's Dispatcher.
 */
using EpicPenCommonUtils;

using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

using Open.WinKeyboardHook;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;

using HotKeyValue = System.Tuple<System.Windows.Forms.Keys, Microsoft.FSharp.Collections.FSharpList<System.Windows.Forms.Keys>, bool>;
using UnitFunc = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>;

public static class HotKeyManager
{
    /// <summary>
    /// Holds refs rather than values so the subscription made in createHotKey can update a
    /// registered entry in place, while HotKeyDispatcher reads KeysArrayState and EnabledState at
    /// each key event.
    /// </summary>
    [Serializable]
    public sealed class HotKey
    {
        internal FSharpRef<HotKeyValue> HotKeyState;
        internal FSharpRef<Keys> KeysState;
        internal FSharpRef<Keys[]> KeysArrayState;
        internal FSharpRef<bool> EnabledState;
        internal UnitFunc UpHandlerState;
        internal UnitFunc DownHandlerState;

        public FSharpRef<HotKeyValue> hotKey => HotKeyState;
        public FSharpRef<Keys> keys => KeysState;
        public FSharpRef<Keys[]> keysArray => KeysArrayState;
        public FSharpRef<bool> enabled => EnabledState;
        public UnitFunc upHandler => UpHandlerState;
        public UnitFunc downHandler => DownHandlerState;

        public HotKey(
            FSharpRef<HotKeyValue> hotKey,
            FSharpRef<Keys> keys,
            FSharpRef<Keys[]> keysArray,
            FSharpRef<bool> enabled,
            UnitFunc upHandler,
            UnitFunc downHandler)
        {
            HotKeyState = hotKey;
            KeysState = keys;
            KeysArrayState = keysArray;
            EnabledState = enabled;
            UpHandlerState = upHandler;
            DownHandlerState = downHandler;
        }

        public override string ToString() =>
            $"{{ hotKey = {HotKeyState.contents}\n  keys = {KeysState.contents}\n  keysArray = [{string.Join("; ", KeysArrayState.contents)}]\n  enabled = {EnabledState.contents}\n  upHandler = {UpHandlerState}\n  downHandler = {DownHandlerState} }}";
    }

    /// <summary>
    /// Each registration replaces this with a new array rather than editing it, so an array already
    /// handed to Array.Find keeps its contents.
    /// </summary>
    public static FSharpRef<HotKey[]> hotKeyList { get; } = new FSharpRef<HotKey[]>(Array.Empty<HotKey>());

    /// <summary>
    /// Maps a raw KeyData value to its sorted component keys, so the string split and parse in
    /// KeyDataParser run once per distinct combination.
    /// </summary>
    public static Dictionary<Keys, Keys[]> keyDataCache { get; } = new Dictionary<Keys, Keys[]>();

    public static Subject<KeyEventArgs> keyUp { get; } = new Subject<KeyEventArgs>();
    public static Subject<KeyEventArgs> keyDown { get; } = new Subject<KeyEventArgs>();

    public static KeyboardInterceptor interceptor { get; } = new KeyboardInterceptor();

    internal static Thread KeyHookThread { get; }

    internal static IDisposable HotKeySubscription { get; }

    /// <summary>
    /// Used in place of a real handler while a hotkey is disabled or suspended, or before all its
    /// sources have produced a value.
    /// </summary>
    private static readonly UnitFunc NoOpHandler = FuncConvert.FromAction(() => { });

    static HotKeyManager()
    {
        KeyHookThread = new Thread(KeyHookStarter);
        // Dispatcher.Run in KeyHookStarter gives this thread a message loop, and IsBackground
        // keeps the thread from holding the process open.
        KeyHookThread.SetApartmentState(ApartmentState.STA);
        KeyHookThread.IsBackground = true;
        KeyHookThread.Start();

        // Key-up events are tagged true and key-down false; that flag travels through
        // KeyDataParser as the third tuple item and picks the up or down handler in
        // HotKeyDispatcher.
        HotKeySubscription =
            Utils.robustSubscribe(
                FuncConvert.FromAction<Tuple<Keys, Keys[], bool, Action>>(HotKeyDispatcher),
                Observable.Merge(
                        keyUp.Select(args => Tuple.Create(args, true)),
                        keyDown.Select(args => Tuple.Create(args, false)))
                    .Select(KeyDataParser));
    }

    private static IObservable<KeyEventArgs> getKeyEvent(string eventName) =>
        Observable.FromEventPattern(interceptor, eventName)
            .Select(o => (KeyEventArgs)o.EventArgs);

    private static void KeyHookStarter()
    {
        interceptor.StartCapturing();

        Utils.robustSubscribe(FuncConvert.FromAction<KeyEventArgs>(keyUp.OnNext), getKeyEvent("KeyUp"));
        Utils.robustSubscribe(FuncConvert.FromAction<KeyEventArgs>(keyDown.OnNext), getKeyEvent("KeyDown"));

        Dispatcher.Run();
    }

    public static void createHotKey(
        UnitFunc upHandler,
        UnitFunc downHanlder,
        Dispatcher dispacter,
        nint window,
        IObservable<bool> hotKeysEnabled,
        IObservable<bool> hotKeySuspended,
        BehaviorSubject<HotKeyValue> hotKey)
    {
        var hotKeyValue = new FSharpRef<HotKeyValue>(hotKey.Value);
        var keys = new FSharpRef<Keys>(Keys.None);
        var keysArray = new FSharpRef<Keys[]>(Array.Empty<Keys>());
        var enabled = new FSharpRef<bool>(true);
        var upHandlerValue = new FSharpRef<UnitFunc>(NoOpHandler);
        var downHanlderValue = new FSharpRef<UnitFunc>(NoOpHandler);

        // CombineLatest emits only after all three sources have produced a value. Until then
        // keysArray stays empty, which never equals a parsed array (a split always yields at least
        // one name), and both handlers stay no-ops.
        var subscription =
            Utils.robustSubscribe(
                FuncConvert.FromAction<Tuple<bool, Tuple<bool, HotKeyValue>>>(value =>
                {
                    var suspend = value.Item1;
                    var isEnabled = value.Item2.Item1;
                    var hotKeys = value.Item2.Item2;

                    hotKeyValue.contents = hotKeys;
                    var key = hotKeys.Item1;
                    var keyList = hotKeys.Item2;
                    var status = hotKeys.Item3;
                    keys.contents = keyList.Aggregate(key, (acc, next) => acc & next);

                    // Sorting by the enum's numeric value matches the order KeyDataParser
                    // produces, so key C with list [Control] becomes [C, Control] and the order of
                    // keys in a definition does not matter.
                    var sortedKeys = new[] { key }.Concat(keyList).ToArray();
                    Array.Sort(sortedKeys);
                    keysArray.contents = sortedKeys;

                    // A false Item3 stops the entry matching at all. A disabled or suspended state
                    // instead leaves it matchable but running a no-op, which still hides any later
                    // entry with the same keys.
                    enabled.contents = status;

                    upHandlerValue.contents =
                        isEnabled && !suspend
                            ? upHandler
                            : NoOpHandler;

                    downHanlderValue.contents =
                        isEnabled && !suspend
                            ? downHanlder
                            : NoOpHandler;
                }),
                Observable.CombineLatest(
                    hotKeySuspended,
                    Observable.CombineLatest(hotKeysEnabled, hotKey, (isEnabled, value) => Tuple.Create(isEnabled, value)),
                    (suspend, value) => Tuple.Create(suspend, value)));

        // The stored handlers read upHandlerValue and downHanlderValue when the dispatcher runs
        // them, not when they are created, so the latest enabled or suspended state applies.
        var newHotKey =
            new HotKey(
                hotKeyValue,
                keys,
                keysArray,
                enabled,
                FuncConvert.FromAction(() => dispacter.InvokeAsync(() => { upHandlerValue.contents.Invoke(null); })),
                FuncConvert.FromAction(() => dispacter.InvokeAsync(() => { downHanlderValue.contents.Invoke(null); })));

        hotKeyList.contents = hotKeyList.contents.Concat(new[] { newHotKey }).ToArray();
    }

    /// <summary>
    /// Keys is a flags enum, so Ctrl+C has KeyData C | Control, whose ToString is "C, Control".
    /// That splits to [C, Control] and sorts by value (C is 67, Control is 0x20000). The returned
    /// action sets SuppressKeyPress on the original event args.
    /// </summary>
    private static Tuple<Keys, Keys[], bool, Action> KeyDataParser(Tuple<KeyEventArgs, bool> value)
    {
        var args = value.Item1;
        var pressed = value.Item2;

        Keys[] keys;
        if (keyDataCache.ContainsKey(args.KeyData))
        {
            keys = keyDataCache[args.KeyData];
        }
        else
        {
            keys =
                args.KeyData.ToString().Split(new[] { ", " }, StringSplitOptions.None)
                    .Select(name => (Keys)Enum.Parse(typeof(Keys), name))
                    .ToArray();
            Array.Sort(keys);

            keyDataCache.Add(args.KeyData, keys);
        }

        return Tuple.Create<Keys, Keys[], bool, Action>(args.KeyData, keys, pressed, () => args.SuppressKeyPress = true);
    }

    /// <summary>
    /// Both arrays are sorted by the same rule, so equal combinations compare equal position by
    /// position. A length mismatch fails at once, and a false EnabledState fails even when the keys
    /// agree.
    /// </summary>
    private static bool KeysMatchPredicate(HotKey hotKey, Keys[] keysArray)
    {
        var matches = true;
        var current = hotKey.KeysArrayState.contents;
        if (current.Length == keysArray.Length)
        {
            for (var i = 0; i < current.Length; i++)
            {
                if (current[i] != keysArray[i])
                {
                    matches = false;
                }
            }
        }
        else
        {
            matches = false;
        }

        return matches && hotKey.EnabledState.contents;
    }

    private static void HotKeyDispatcher(Tuple<Keys, Keys[], bool, Action> value)
    {
        var keysArray = value.Item2;
        var isUp = value.Item3;

        // Array.Find returns only the first match, so among entries with identical keys the
        // earliest registered one wins.
        var hotKey = Array.Find(hotKeyList.contents, candidate => KeysMatchPredicate(candidate, keysArray));
        if (hotKey == null)
        {
            return;
        }

        // isUp is true for events that came through the keyUp subject.
        if (isUp)
        {
            hotKey.UpHandlerState.Invoke(null);
        }
        else
        {
            hotKey.DownHandlerState.Invoke(null);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;

// The host's global hot keys (007 HotKeyManager): key events from the keyboard hook are matched
// against the registered combinations, and the first match runs its handler. Each test uses its
// own keys, because the registered hot keys are process-wide. (Mono's WPF dispatcher cannot run
// the handlers that createHotKey wraps, so the matching is driven with hot keys built here.)
public class HostHotKeyTests
{
    private static HotKeyManager.HotKey AddHotKey(List<string> log, string name, Keys[] keys, bool enabled)
    {
        Keys[] sorted = keys.OrderBy(k => k).ToArray();
        var hotKey = new HotKeyManager.HotKey(
            new FSharpRef<Tuple<Keys, FSharpList<Keys>, bool>>(Tuple.Create(keys[0], ListModule.OfArray(keys.Skip(1).ToArray()), enabled)),
            new FSharpRef<Keys>(keys[0]),
            new FSharpRef<Keys[]>(sorted),
            new FSharpRef<bool>(enabled),
            FuncConvert.FromAction(() => log.Add(name + " up")),
            FuncConvert.FromAction(() => log.Add(name + " down")));
        HotKeyManager.hotKeyList.contents = HotKeyManager.hotKeyList.contents.Concat(new[] { hotKey }).ToArray();
        return hotKey;
    }

    [Fact]
    public void AKeyEventRunsTheFirstEnabledHotKeyOfExactlyItsKeys()
    {
        var log = new List<string>();
        AddHotKey(log, "off", new[] { Keys.F7, Keys.Control }, false);
        AddHotKey(log, "first", new[] { Keys.F7, Keys.Control }, true);
        AddHotKey(log, "second", new[] { Keys.F7, Keys.Control }, true);

        HotKeyManager.keyDown.OnNext(new KeyEventArgs(Keys.F7));
        HotKeyManager.keyDown.OnNext(new KeyEventArgs(Keys.F7 | Keys.Control | Keys.Shift));
        Assert.Empty(log);

        HotKeyManager.keyDown.OnNext(new KeyEventArgs(Keys.F7 | Keys.Control));
        HotKeyManager.keyUp.OnNext(new KeyEventArgs(Keys.F7 | Keys.Control));
        Assert.Equal(new[] { "first down", "first up" }, log);
    }

    private static IEnumerable<int> Sorted(params Keys[] keys) => keys.Select(k => (int)k).OrderBy(k => k);

    [Fact]
    public void ARegisteredHotKeyFollowsItsRebindingAndEnabledFlag()
    {
        var hotKey = new BehaviorSubject<Tuple<Keys, FSharpList<Keys>, bool>>(Tuple.Create(Keys.F8, ListModule.OfArray(new[] { Keys.Control, Keys.Alt }), true));
        HotKeyManager.createHotKey(FuncConvert.FromAction(() => { }), FuncConvert.FromAction(() => { }), System.Windows.Threading.Dispatcher.CurrentDispatcher, IntPtr.Zero, new BehaviorSubject<bool>(true), new BehaviorSubject<bool>(false), hotKey);
        HotKeyManager.HotKey registered = HotKeyManager.hotKeyList.contents.Last();

        Assert.Equal(Sorted(Keys.F8, Keys.Control, Keys.Alt), registered.keysArray.contents.Select(k => (int)k));
        Assert.True(registered.enabled.contents);

        hotKey.OnNext(Tuple.Create(Keys.F9, ListModule.OfArray(new[] { Keys.Shift }), false));
        Assert.Equal(Sorted(Keys.F9, Keys.Shift), registered.keysArray.contents.Select(k => (int)k));
        Assert.False(registered.enabled.contents);
    }
}

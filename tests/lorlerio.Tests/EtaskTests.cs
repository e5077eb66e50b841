using System;
using System.Threading;
using System.Threading.Tasks;
using util;
using Xunit;

namespace lorlerio.Tests;

public class EtaskTests
{
    [Fact]
    public async Task cancel_ends_the_tree_and_runs_each_finally()
    {
        var finals = "";
        var parent = Etask.spawn(null, Etask.empty, "parent");
        parent.efinally = () => finals += "p";
        var started = new TaskCompletionSource<bool>();
        var child = parent.spawn_call(async sp => {
            sp.efinally = () => finals += "c";
            started.SetResult(true);
            await Task.Delay(Timeout.Infinite, sp.token);
        }, "child");
        await started.Task;

        parent.cancel();

        Assert.True(child.is_canceled);
        Assert.True(child.token.IsCancellationRequested);
        Assert.Equal("cp", finals);
        await Assert.ThrowsAnyAsync<OperationCanceledException>(async () => await child);
        await Assert.ThrowsAnyAsync<OperationCanceledException>(async () => await parent);
        // a task ends once: its finally does not run again
        parent.ereturn();
        Assert.Equal("cp", finals);
    }

    [Fact]
    public async Task a_child_spawned_under_an_ended_task_is_cancelled()
    {
        var parent = Etask.spawn(null, Etask.empty, "parent");
        parent.ereturn();
        var child = parent.spawn("late");
        Assert.True(child.is_canceled);
    }

    [Fact]
    public async Task call_gives_the_body_result_or_its_exception()
    {
        var sp = Etask.spawn(null, Etask.empty, "test");
        Assert.Equal(7, await sp.call<int>(async _sp => { await Task.Yield(); return 7; }, "ok"));
        var e = await Assert.ThrowsAsync<InvalidOperationException>(async () =>
            await sp.call<int>(async _sp => {
                await Task.Yield();
                throw new InvalidOperationException("bad");
            }, "bad"));
        Assert.Equal("bad", e.Message);
        sp.cancel();
    }

    [Fact]
    public async Task alarm_ethrow_ends_a_waiting_task_and_unwinds_its_body()
    {
        var sp = Etask.spawn(null, Etask.empty, "test");
        var unwound = new TaskCompletionSource<bool>();
        var t = sp.call<int>(async _sp => {
            _sp.alarm_(100, () => _sp.ethrow(new TimeoutException("late")), "timeout");
            try { return await _sp.wait<int>(); }
            finally { unwound.SetResult(true); }
        }, "waiting");
        await Assert.ThrowsAsync<TimeoutException>(async () => await t);
        Assert.True(await unwound.Task);
        sp.cancel();
    }

    [Fact]
    public async Task econtinue_wakes_sleep_and_keeps_the_value_for_wait()
    {
        var sp = Etask.spawn(null, Etask.empty, "test");
        var sleeping = new TaskCompletionSource<bool>();
        var t = sp.call<string>(async _sp => {
            var sleep = _sp.sleep(60000);
            sleeping.SetResult(true);
            await sleep;
            return await _sp.wait<string>();
        }, "sleeper");
        await sleeping.Task;
        t.econtinue("value");
        Assert.Equal("value", await t.task.WaitAsync_(5000));
        sp.cancel();
    }

    [Fact]
    public async Task alarm_does_not_fire_after_the_task_ended()
    {
        var sp = Etask.spawn(null, Etask.empty, "test");
        var fired = false;
        sp.alarm_(50, () => fired = true, "alarm");
        sp.ereturn();
        await Task.Delay(200);
        Assert.False(fired);
    }
}

static class TaskExt
{
    public static async Task<T> WaitAsync_<T>(this Task<T> t, int ms)
    {
        if (await Task.WhenAny(t, Task.Delay(ms)) != t)
            throw new TimeoutException();
        return await t;
    }
}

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
    public async Task an_ended_task_starts_no_child_and_fires_no_alarm()
    {
        var parent = Etask.spawn(null, Etask.empty, "parent");
        var fired = false;
        parent.alarm_(50, () => fired = true, "alarm");
        parent.ereturn();
        var child = parent.spawn("late");
        Assert.True(child.is_canceled);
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

/*
 * Exercises util helpers, one per test: a window rate limit, a leaky bucket, an event emitter, a
 * lock file and a file logger. Each test builds its own instance, and the file tests use a fresh
 * temp path so that runs don't collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using util;
using Xunit;

namespace lorlerio.Tests;

public class UtilTests
{
    [Fact]
    public void rate_limit_refuses_past_the_limit_within_the_window()
    {
        // Three calls pass and the fourth is refused; after a 400 ms sleep, calls pass again.
        var rl = new rate_limit(300, 3);
        Assert.True(rl.update());
        Assert.True(rl.update());
        Assert.True(rl.update());
        Assert.False(rl.update());
        Thread.Sleep(400);
        Assert.True(rl.update());
        Assert.True(rl.update());
    }

    [Fact]
    public void leaky_bucket_refuses_an_overflow_and_drains()
    {
        // With 8 held, adding 5 is refused; after 300 ms enough has drained that 5 fits.
        var b = new rate_limit.leaky_bucket(10, 0.1);
        Assert.True(b.inc(8));
        Assert.False(b.inc(5));
        Assert.True(b.inc_would_exceed(5));
        Thread.Sleep(300);
        Assert.True(b.inc(5));
    }

    [Fact]
    public async Task event_emitter_once_remove_and_failing_listener()
    {
        var ee = new EventEmitter<int>();
        var got = new List<string>();
        void on_a(int v) => got.Add("a" + v);
        // This listener throws first, yet the later listeners still run; the once listener fires
        // only on the first emit, and on_a is gone by the third.
        ee.on("x", _ => throw new Exception("listener fails"));
        ee.on("x", on_a);
        ee.once("x", v => got.Add("once" + v));
        ee.emit("x", 1);
        ee.emit("x", 2);
        ee.removeListener("x", on_a);
        ee.emit("x", 3);
        Assert.Equal(new[] {"a1", "once1", "a2"}, got);
        Assert.True(ee.hasListeners("x"));
        ee.removeAllListener("x");
        Assert.False(ee.hasListeners("x"));
        ee.on("y", v => got.Add("y" + v));
        await ee.emitAsync("y", 4);
        Assert.Equal("y4", got[got.Count-1]);
    }

    [Fact]
    public void lock_file_excludes_a_second_lock_until_unlocked()
    {
        var path = Path.Combine(Path.GetTempPath(), "lorlerio_flock_" + Guid.NewGuid());
        using var a = new Flock(path);
        using var b = new Flock(path);
        Assert.True(a.Lock());
        // A second Flock on the same path fails while the first holds it and succeeds after
        // Unlock.
        Assert.False(b.Lock());
        a.Unlock();
        Assert.True(b.Lock());
    }

    [Fact]
    public void file_logger_writes_its_header_and_lines()
    {
        var dir = Path.Combine(Path.GetTempPath(), "lorlerio_log_" + Guid.NewGuid());
        Directory.CreateDirectory(dir);
        var log = new FileLogger(dir);
        log.Init("test", new FileLogger.LogProps {BuildVersion = "1.2.3", Timezone = "UTC"});
        log.Write("a line");
        log.Close();
        var text = System.IO.File.ReadAllText(Path.Combine(dir, "contoso_sdk_test.log"));
        Assert.Contains("Build version: 1.2.3", text);
        Assert.Contains("a line", text);
        Assert.Contains("a line", string.Join("\n", log.GetMemLog()));
    }
}

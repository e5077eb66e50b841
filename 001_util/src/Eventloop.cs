using System;
using System.Collections.Concurrent;
using System.Threading;

namespace util;

/// <summary>
/// One thread that runs posted callbacks in order, as the library's tasks (Etask) and connection
/// events (WS) expect: code on the loop never runs beside other code on the loop. It is also the
/// SynchronizationContext of that thread, so an await there comes back to the loop. now is the
/// time of the last callback started; a tick every second keeps it moving while idle, so it stands
/// still only while a callback blocks the loop (which Peer's stuck monitor watches).
/// </summary>
public class Eventloop : SynchronizationContext
{
    static Eventloop _current;
    static readonly object mtx = new();

    public static Eventloop current
    {
        get
        {
            lock (mtx)
                return _current ??= new Eventloop();
        }
    }

    /// <summary>
    /// Ends the current loop once what it holds has run; the next use of current starts a new one.
    /// </summary>
    public static void stop()
    {
        lock (mtx)
        {
            _current?.end();
            _current = null;
        }
    }

    readonly BlockingCollection<(SendOrPostCallback, object)> queue = new();
    readonly Thread thread;
    readonly Timer tick;
    string running;
    long running_since;

    public long now { get; private set; }

    /// <summary>
    /// What the loop runs now and since when, for a report on a stuck loop.
    /// </summary>
    public string stacktrace => running == null ? "eventloop idle" :
        $"eventloop running {running} for {util.time_monotonic_ms() - running_since}ms";

    Eventloop()
    {
        now = util.time_monotonic_ms();
        thread = new Thread(run) {IsBackground = true, Name = "eventloop"};
        thread.Start();
        tick = new Timer(_ => post(() => {}), null, 1000, 1000);
    }

    void run()
    {
        SetSynchronizationContext(this);
        foreach (var (cb, state) in queue.GetConsumingEnumerable())
        {
            now = running_since = util.time_monotonic_ms();
            running = cb.Method.DeclaringType?.Name + "." + cb.Method.Name;
            try { cb(state); }
            catch (Exception e) { zerr.err("eventloop: " + zerr.e2s(e, true)); }
            running = null;
        }
    }

    void end()
    {
        tick.Dispose();
        queue.CompleteAdding();
    }

    public bool is_current => Thread.CurrentThread == thread;

    public override void Post(SendOrPostCallback d, object state)
    {
        try { queue.Add((d, state)); }
        catch (InvalidOperationException)
        {
            // this loop was stopped: what is posted still runs, on the current loop
            if (this != current)
                current.Post(d, state);
        }
    }

    public override void Send(SendOrPostCallback d, object state)
    {
        if (is_current)
        {
            d(state);
            return;
        }
        using var done = new ManualResetEventSlim();
        Exception err = null;
        Post(_ => { try { d(state); } catch (Exception e) { err = e; } finally { done.Set(); } },
            null);
        done.Wait();
        if (err != null)
            throw err;
    }

    public override SynchronizationContext CreateCopy() => this;

    public void post(Action fn) => Post(_ => fn(), null);
}

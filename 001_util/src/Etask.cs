using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace util;

/// <summary>
/// A task in a tree of tasks. A task ends once, by ereturn (success), ethrow (failure) or cancel;
/// then its children are cancelled, its token is cancelled, a pending wait or sleep ends with
/// OperationCanceledException, its alarm is cleared and efinally runs. Awaiting a task gives its
/// result, its exception, or TaskCanceledException when it was cancelled. Bodies given to
/// spawn_call and call run on Eventloop.current, starting at once: spawn_call and call return when
/// the body has run up to its first await. The task ends when the body does, unless it has ended
/// before.
/// </summary>
public class Etask
{
    static readonly HashSet<Etask> roots = new();

    protected readonly TaskCompletionSource<object> tcs =
        new(TaskCreationOptions.RunContinuationsAsynchronously);
    readonly object mtx = new();
    readonly HashSet<Etask> children = new();
    readonly CancellationTokenSource cts = new();
    readonly Queue<object> values = new();
    TaskCompletionSource<object> waiter;
    TaskCompletionSource<bool> sleeper;
    Timer alarm;
    bool ended;

    public string name { get; private set; }
    public Etask parent { get; private set; }
    public Action efinally { get; set; }
    public CancellationToken token => cts.Token;
    public bool is_canceled { get; private set; }
    public bool is_ended { get { lock (mtx) return ended; } }
    public Task task => tcs.Task;

    public Etask(string name = null) { this.name = name; }

    /// <summary>
    /// A new task with no body: it runs until it is returned, thrown or cancelled.
    /// </summary>
    public static Etask empty => new Etask("empty");

    public override string ToString() => name ?? "etask";

    public System.Runtime.CompilerServices.TaskAwaiter GetAwaiter() =>
        ((Task)tcs.Task).GetAwaiter();

    /// <summary>
    /// Puts child under parent (or among the roots when parent is null), named name.
    /// </summary>
    public static Etask spawn(Etask parent, Etask child, string name)
    {
        child.name = name ?? child.name;
        child.parent = parent;
        if (parent == null)
        {
            lock (roots)
                roots.Add(child);
            return child;
        }
        bool parent_ended;
        lock (parent.mtx)
        {
            parent_ended = parent.ended;
            if (!parent_ended)
                parent.children.Add(child);
        }
        if (parent_ended)
            child.cancel();
        return child;
    }

    public Etask spawn(string name) => spawn(this, new Etask(), name);

    public Etask spawn(Etask child, string name) => spawn(this, child, name);

    public static Etask spawn_call(Etask parent, Func<Etask, Task> fn, string name)
    {
        var sp = spawn(parent, new Etask(), name);
        sp.run(async () => {
            var t = fn(sp);
            // a body started with Task.Factory.StartNew(async ...) ends when its inner task does
            if (t is Task<Task> tt)
                t = tt.Unwrap();
            await t;
            return null;
        });
        return sp;
    }

    public Etask spawn_call(Func<Etask, Task> fn, string name) => spawn_call(this, fn, name);

    public Etask<T> call<T>(Func<Etask<T>, Task<T>> fn, string name) =>
        Etask<T>.call(this, fn, name);

    public static Etask<T> completed<T>(T value)
    {
        var sp = new Etask<T>("completed");
        sp.end(t => t.TrySetResult(value), false);
        return sp;
    }

    protected void run(Func<Task<object>> body)
    {
        Eventloop.current.Send(async _ => {
            if (is_ended)
                return;
            try
            {
                var v = await body();
                end(t => t.TrySetResult(v), false);
            }
            catch (Exception e)
            {
                if (!is_ended)
                    zerr.info($"{this}: {zerr.e2s(e)}");
                ethrow(e);
            }
        }, null);
    }

    bool end(Action<TaskCompletionSource<object>> complete, bool canceled)
    {
        Etask[] kids;
        TaskCompletionSource<object> w;
        TaskCompletionSource<bool> s;
        lock (mtx)
        {
            if (ended)
                return false;
            ended = true;
            is_canceled = canceled;
            kids = children.ToArray();
            children.Clear();
            w = waiter;
            s = sleeper;
            waiter = null;
            sleeper = null;
            alarm?.Dispose();
            alarm = null;
        }
        foreach (var k in kids)
            k.cancel();
        try { cts.Cancel(); }
        catch (AggregateException e) { zerr.err($"{this}: {zerr.e2s(e)}"); }
        w?.TrySetCanceled();
        s?.TrySetCanceled();
        try { efinally?.Invoke(); }
        catch (Exception e) { zerr.err($"{this}: efinally: {zerr.e2s(e, true)}"); }
        if (parent != null)
        {
            lock (parent.mtx)
                parent.children.Remove(this);
        }
        else
        {
            lock (roots)
                roots.Remove(this);
        }
        complete(tcs);
        return true;
    }

    public void cancel() => end(t => t.TrySetCanceled(), true);

    public void ereturn() => end(t => t.TrySetResult(null), false);

    public void ethrow(Exception e) => end(t => t.TrySetException(e), false);

    /// <summary>
    /// Runs fn on the loop ms from now, unless the task has ended by then. A task has one alarm: a
    /// new one replaces the one before.
    /// </summary>
    public void alarm_(int ms, Action fn, string name)
    {
        lock (mtx)
        {
            if (ended)
                return;
            alarm?.Dispose();
            Timer t = null;
            t = alarm = new Timer(_ => Eventloop.current.post(() => {
                lock (mtx)
                {
                    if (ended || alarm != t)
                        return;
                    alarm.Dispose();
                    alarm = null;
                }
                fn();
            }), null, ms, Timeout.Infinite);
        }
    }

    /// <summary>
    /// Ends after ms, or sooner when econtinue hands the task a value (kept for the next wait).
    /// </summary>
    public async Task sleep(int ms)
    {
        var s = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        lock (mtx)
        {
            if (ended)
                throw new OperationCanceledException();
            if (values.Count > 0)
                return;
            sleeper = s;
        }
        using (new Timer(_ => s.TrySetResult(true), null, ms, Timeout.Infinite))
            await s.Task;
    }

    /// <summary>
    /// The next value handed to the task by econtinue.
    /// </summary>
    public async Task<T> wait<T>()
    {
        TaskCompletionSource<object> w;
        lock (mtx)
        {
            if (ended)
                throw new OperationCanceledException();
            if (values.Count > 0)
                return (T)values.Dequeue();
            waiter = w = new(TaskCreationOptions.RunContinuationsAsynchronously);
        }
        return (T)await w.Task;
    }

    public void econtinue(object value)
    {
        TaskCompletionSource<object> w;
        TaskCompletionSource<bool> s;
        lock (mtx)
        {
            if (ended)
                return;
            w = waiter;
            s = sleeper;
            waiter = null;
            sleeper = null;
            if (w == null)
                values.Enqueue(value);
        }
        w?.TrySetResult(value);
        s?.TrySetResult(true);
    }

    /// <summary>
    /// The tree of tasks still running.
    /// </summary>
    public static string ps()
    {
        var sb = new StringBuilder();
        Etask[] top;
        lock (roots)
            top = roots.ToArray();
        foreach (var sp in top)
            sp.ps(sb, 0);
        return sb.ToString();
    }

    void ps(StringBuilder sb, int depth)
    {
        sb.Append(' ', depth*2).AppendLine(ToString());
        Etask[] kids;
        lock (mtx)
            kids = children.ToArray();
        foreach (var k in kids)
            k.ps(sb, depth+1);
    }
}

public class Etask<T> : Etask
{
    Task<T> _task;

    public Etask(string name = null) : base(name) {}

    public new Task<T> task => _task ??= result();

    async Task<T> result()
    {
        var v = await tcs.Task;
        return v is T t ? t : default;
    }

    public new System.Runtime.CompilerServices.TaskAwaiter<T> GetAwaiter() => task.GetAwaiter();

    public static Etask<T> call(Etask parent, Func<Etask<T>, Task<T>> fn, string name)
    {
        var sp = (Etask<T>)spawn(parent, new Etask<T>(), name);
        sp.run(async () => (object)await fn(sp));
        return sp;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace util;

/// <summary>
/// Named events with listeners, as EStream, WS, conf.events, Consent and sys_event use them.
/// </summary>
public interface IEventEmitter<T>
{
    void on(string eventName, Action<T> listener);
    void once(string eventName, Action<T> listener);
    void emit(string eventName, T data);
    Task emitAsync(string eventName, T data);
    void removeListener(string eventName, Action<T> listener);
    void removeAllListener(string eventName);
    bool hasListeners(string eventName);
}

/// <summary>
/// Listeners run in the order they were added. A listener added or removed while an event is being
/// emitted takes effect from the next emit. A listener that throws is logged and the others still
/// run.
/// </summary>
public class EventEmitter<T> : IEventEmitter<T>
{
    class listener_t
    {
        public Action<T> fn;
        public bool once;
    }

    readonly Dictionary<string, List<listener_t>> listeners = new();

    public void on(string eventName, Action<T> listener) => add(eventName, listener, false);

    public void once(string eventName, Action<T> listener) => add(eventName, listener, true);

    void add(string eventName, Action<T> listener, bool once)
    {
        lock (listeners)
        {
            if (!listeners.TryGetValue(eventName, out var list))
                listeners[eventName] = list = new List<listener_t>();
            list.Add(new listener_t{fn = listener, once = once});
        }
    }

    public void emit(string eventName, T data)
    {
        listener_t[] list;
        lock (listeners)
        {
            if (!listeners.TryGetValue(eventName, out var l))
                return;
            list = l.ToArray();
            l.RemoveAll(x => x.once);
        }
        foreach (var l in list)
        {
            try { l.fn(data); }
            catch (Exception e)
            {
                zerr.err($"{this}: {eventName} listener failed: {zerr.e2s(e, true)}");
            }
        }
    }

    /// <summary>
    /// Runs the listeners on the thread pool; the task ends when they all have run.
    /// </summary>
    public Task emitAsync(string eventName, T data) =>
        Task.Run(() => emit(eventName, data));

    /// <summary>
    /// Removes the last registration of the listener (delegates compare by target and method).
    /// </summary>
    public void removeListener(string eventName, Action<T> listener)
    {
        lock (listeners)
        {
            if (!listeners.TryGetValue(eventName, out var list))
                return;
            var i = list.FindLastIndex(x => x.fn == listener);
            if (i >= 0)
                list.RemoveAt(i);
        }
    }

    public void removeAllListener(string eventName)
    {
        lock (listeners)
            listeners.Remove(eventName);
    }

    public bool hasListeners(string eventName)
    {
        lock (listeners)
            return listeners.TryGetValue(eventName, out var list) && list.Count > 0;
    }
}

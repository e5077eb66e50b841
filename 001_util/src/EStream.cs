/*
 * An abstract Stream that is also an event emitter. Every listener, removal and emit call is
 * forwarded to a private EventEmitter, so subclasses get stream behavior and event handling from
 * one object.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace util;

internal abstract class EStream : Stream, IEventEmitter<object>
{
    EventEmitter<object> ee;
    public EStream()
    {
        // Created here so the forwarding methods below always have an emitter to call.
        ee = new EventEmitter<object>();
    }
    public void on(string eventName, Action<object> listener) { ee.on(eventName, listener); }
    public void once(string eventName, Action<object> listener) { ee.once(eventName, listener); }
    public void emit(string eventName, object data) { ee.emit(eventName, data); }
    public Task emitAsync(string eventName, object data) { return ee.emitAsync(eventName, data); }
    public void removeListener(string eventName, Action<object> listener) { ee.removeListener(eventName, listener); }
    public void removeAllListener(string eventName) { ee.removeAllListener(eventName); }
    public bool hasListeners(string eventName) { return ee.hasListeners(eventName); }
}

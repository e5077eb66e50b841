/*
 * Keeps a map of devices in step with the operating system's network interfaces, and runs the peer
 * as one static instance whose life follows the peer setting and the user's consent. Dev_mon
 * rescans on every address or availability change event and folds overlapping requests into one
 * extra pass. Peer.start subscribes to the setting and consent events, creates the instance when
 * both allow it and tears it down otherwise. Teardown cancels the root task, closes the device and
 * idle monitors and stops the event loop. A background watchdog ends the process when the event
 * loop's timestamp stops advancing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Windows;

using util;

namespace lorlerio {
class Dev_mon {
    /// <summary>
    /// Keyed by NetworkInterface.Id. close sets it to null, and a pass already queued sees that and
    /// does nothing.
    /// </summary>
    public Dictionary<string, Device> devs { get; private set; }

    public Dev_mon(Etask sp)
    {
        this.sp = sp.spawn("devices");
        // close is also the task's finally handler; the closed flag makes the later direct call
        // from peer_stop return at once.
        this.sp.efinally = close;
        devs = new Dictionary<string, Device>();
        NetworkChange.NetworkAddressChanged += on_network_change;
        NetworkChange.NetworkAvailabilityChanged += on_network_avail_change;

        // Initial scan; later scans come only from the two NetworkChange handlers.
        update_devs();
    }

    public void close()
    {
        if (closed)
            return;
        closed = true;
        NetworkChange.NetworkAddressChanged -= on_network_change;
        NetworkChange.NetworkAvailabilityChanged -= on_network_avail_change;

        foreach (var (id, dev) in this.devs)
        {
            dev.close();
        }
        this.devs = null;
    }

    private void update_devs()
    {
        NetworkInterface[] nics = null;

        if (closed)
            return;
        // A request that arrives while a pass is running only sets sched, so any number of events
        // during one pass lead to exactly one more pass.
        if (running)
        {
            sched = true;
            return;
        }

        running = true;
        
        try
        {
            // The interface list is read before spawning, so the async pass works on a fixed
            // snapshot.
            nics = NetworkInterface.GetAllNetworkInterfaces();
        }
        catch (Exception e)
        {
            zerr.err("failed update_devs " + zerr.e2s(e));
            // running is cleared on this path, so a later update_devs call can start a new pass.
            running = false;
            return;
        }

        Etask.spawn_call(this.sp, async (sp) =>
        {
            // Clears running whether the pass ends normally or fails, then starts the one queued
            // pass if an event came in meanwhile.
            sp.efinally = () =>
            {
                this.running = false;
                if (this.sched)
                {
                    this.sched = false;
                    this.update_devs();
                }
            };
            if (devs == null)
                return;
            // add new nics
            foreach (var nic in nics)
            {
                var id = nic.Id;
                Device dev = null;
                devs.TryGetValue(id, out dev);
                if (dev == null)
                {
                    // Non-IPv4 and loopback interfaces are tracked with the third argument false;
                    // every other interface gets true.
                    if (!nic.Supports(NetworkInterfaceComponent.IPv4))
                    {
                        dev = new Device(this.sp, nic, false);
                        zerr.notice($"{dev} adding non ipv4 dev {nic.NetworkInterfaceType}");
                    }
                    else if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        dev = new Device(this.sp, nic, false);
                        zerr.notice($"{dev} adding loopback dev");
                    }
                    else
                    {
                        dev = new Device(this.sp, nic, true);
                        zerr.notice($"{dev} adding dev {dev.type} {nic.OperationalStatus}");
                    }
                    devs[id] = dev;
                }
                else
                {
                    dev.update(nic);
                }
            }
            // find missing devs
            foreach (var (id, dev) in devs)
            {
                // Devices whose Id is missing from the snapshot are disabled but kept in devs, so
                // if the interface returns, the first loop finds the entry and calls update on it.
                if (nics.FirstOrDefault(nic => nic.Id == id) == null)
                    dev.disable();
            }
        }, "update_devs");
    }

    private void on_network_change(object sender, EventArgs e)
    {
        zerr.notice("Network addresses changed");
        update_devs();
    }

    private void on_network_avail_change(object sender, NetworkAvailabilityEventArgs e)
    {
        zerr.notice($"Network availability changed {e.IsAvailable}");
        update_devs();
    }

    private Etask sp;
    private bool running;
    private bool sched;
    private bool closed;
}

class Peer {
    #region static
    public static Peer current;
    #endregion

    public Etask sp { get; private set; }
    public Dev_mon dev_mon { get; private set; }
    public Idle idle { get; private set; }
    public BW bw { get; private set; }
    public zerr.Funnel_mon funnel_mon { get; private set; }
    private long monitor_ts;

    private Peer()
    {
        var evloop = Eventloop.current;
        current = this; // to allow peer_stop if we are failed to init
        sp = Etask.spawn(null, Etask.empty, "peer");
        funnel_mon = new zerr.Funnel_mon(sp, "peer", 60000);
        zerr.perr("15_peer_start", null, null, null, false, false, false, false, true, null, true, funnel_mon: funnel_mon);
        dev_mon = new Dev_mon(sp);
        idle = new Idle(sp);
        bw = new BW(sp);
        // Under a debugger the watchdog is skipped; paused breakpoints would otherwise look like a
        // stalled event loop and end the process.
        if (!Debugger.IsAttached)
            stuck_monitor();
        conf.events.on("update", on_update);
        conf.update();
    }
    
    private void on_update(dynamic o)
    {
        // Through stop this also removes the static listeners, so later peer or consent events
        // will not recreate the peer until start is called again.
        if (!conf.peer)
            stop();
    }
    
    private static void peer_stop()
    {
        if (current == null)
           return;
        // If a close step throws, the error is reported, current is still cleared and the event
        // loop is still stopped.
        try
        {
            conf.events.removeListener("update", current.on_update);
            current.sp.cancel();
            current.dev_mon.close();
            current.dev_mon = null;
            current.idle.close();
            current.idle = null;
            current.bw = null;
        }
        catch (Exception e)
        {
            zerr.perr("peer_stop_failed", zerr.e2s(e));
        }finally
        {
            current = null;
        }

        Eventloop.stop();
    }

    private static void peer_update(dynamic o)
    {
        // Creation happens only when current is null, so repeated events while running leave the
        // existing instance alone.
        if (conf.peer && Consent.shared.choice == Consent.CHOICE.AGREE)
        {
            if (current == null)
                current = new Peer();
        }
        else
        {
            peer_stop();
        }
    }

    /// <summary>
    /// Gives a listener that takes an int, used for the consent subscription, and forwards the
    /// value boxed to the dynamic overload.
    /// </summary>
    private static void peer_update(int o)
    {
        peer_update((object)o);
    }

    public static void start()
    {
        conf.events.on("peer", peer_update);
        Consent.shared.on("choice_change", peer_update);
        // Acts on the current setting and consent once at start, without waiting for an event.
        peer_update(o: null);
    }
    
    public static void stop()
    {
        conf.events.removeListener("peer", peer_update);
        Consent.shared.removeListener("choice_change", peer_update);
        peer_stop();
    }

    private void stuck_monitor()
    {
        Etask.spawn_call(this.sp, (sp) =>
        {
            monitor_ts = util.util.time_monotonic_ms();
            // LongRunning gives the watchdog its own thread, so it keeps ticking while the event
            // loop is blocked.
            return Task.Factory.StartNew(async () =>
            {
                long last = 0;
                bool first = true;
                for(;;)
                {
                    // ContinueWith absorbs the cancellation fault from Delay; cancellation is
                    // detected by the check below instead.
                    await Task.Delay(60000, sp.token).ContinueWith((t) => {});
                    if (sp.is_canceled)
                        break;
                    var evloop_ts = Eventloop.current.now;
                    // Each 60 s tick compares the event loop's now with the previous tick's value,
                    // and any change resets the state. The first unchanged tick only logs. A
                    // second unchanged tick in a row, about 120 s without progress, records the
                    // stuck flag and count and exits with code 1.
                    if (evloop_ts != last)
                    {
                        last = evloop_ts;
                        first = true;
                        continue;
                    }
                    var ts = util.util.time_monotonic_ms();

                    if (first)
                    {
                        zerr.notice($"stuck monitor: no progress first chance {last}");
                        first = false;
                        continue;
                    }
                    
                    zerr.err($"stuck monitor: no progress eventloop stuck for {ts - last}ms (last {last})");
                    zerr.err(Eventloop.current.stacktrace);
                    zerr.err(Etask.ps());
                    conf.Persistent.shared.set("stuck", true, true);
                    conf.Persistent.shared.inc("stuck_count");
                    log.perr_no_send = true;

                    zerr.perr("stuck", null, null, null, false, true);
                    Environment.Exit(1);
                }
            }, sp.token,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
        }, "stuck_monitor");
    }
}

/// <summary>
/// Value type, so each assignment copies all five properties, including the reference to cdn_list.
/// </summary>
struct sdk_update_t
{
    public string version { get; set; }
    public bool is_newver { get; set; }
    public string new_cid { get; set; }
    public string[] cdn_list { get; set; }
    public bool force_ver { get; set; }
}

class Sdk_update_exception : Exception
{
    public string id;

    /// <summary>
    /// The message joins both parts, e.g. id "a" and err "b" give "a: b", while id stays on its own
    /// for callers.
    /// </summary>
    public Sdk_update_exception(string id, string err)
        : base(id + ": " + err)
    {
        this.id = id;
    }
}

}

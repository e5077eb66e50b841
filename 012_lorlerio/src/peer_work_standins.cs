// Stand-ins, not the product's code: Idle, BW and Device are the peer's resource-sharing work with
// a remote network (idle detection, bandwidth sharing, per-interface work), which is not in this
// repository and is not rebuilt. They only let Peer and Dev_mon run: they hold what they are given
// and do no work.
using System.Net.NetworkInformation;

using util;

namespace lorlerio {

class Idle {
    readonly Etask sp;
    public Idle(Etask sp) { this.sp = sp.spawn("idle"); }
    public void close() { sp.ereturn(); }
}

class BW {
    readonly Etask sp;
    public BW(Etask sp) { this.sp = sp.spawn("bw"); }
}

class Device {
    readonly Etask sp;
    NetworkInterface nic;
    public bool enabled { get; private set; }
    public NetworkInterfaceType type => nic.NetworkInterfaceType;

    public Device(Etask sp, NetworkInterface nic, bool enabled) {
        this.sp = sp.spawn("dev " + nic.Name);
        this.nic = nic;
        this.enabled = enabled;
    }

    public void update(NetworkInterface nic) { this.nic = nic; }
    public void disable() { enabled = false; }
    public void close() { sp.ereturn(); }
    public override string ToString() => "dev " + nic.Name;
}

}

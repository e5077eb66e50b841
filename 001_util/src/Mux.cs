/*
 * Multiplexes several streams, each keyed by an integer vfd, over one WS instance, subscribing to
 * its bin, json and disconnected events at construction. Binary frames carry a stream's payload
 * behind a VFD_SZ-byte header. JSON messages carry flow-control signals (ack, window size, fin)
 * for a vfd. A disconnect closes every stream with an error and empties the table. A vfd must be
 * registered with open before its traffic arrives, or its frames are logged and dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using uint32 = System.UInt32;
using Timer = System.Timers.Timer;

namespace util {
internal class Mux
{
    public static readonly int VFD_SZ = 8;
    public static readonly int DEFAULT_WIN_SIZE = 1024*1024;
    public static readonly int DEFAULT_BUF_SIZE = 512*1024;

    public class stream_opt
    {
        public int? throttle_ack;
        public int? readableHighWaterMark;
        public int? win_size;
        public int? fin_timeout;
    }
    private WS ws;
    private Dictionary<int, Mux_stream> streams;
    private Mux.stream_opt opt;

    public Mux(WS ws)
    {
        this.ws = ws;
        streams = new Dictionary<int, Mux_stream>();
        this.ws.on("bin", o=>_on_bin((byte[])o));
        this.ws.on("json", o=>_on_json((JObject)o));
        this.ws.on("disconnected", _on_disconnected);
    }

    /// <summary>
    /// Idempotent: a vfd that is already open returns the existing stream, and the opt argument is
    /// ignored.
    /// </summary>
    public Mux_stream open(int vfd, Mux.stream_opt opt)
    {
        Mux_stream stream = null;
        if (streams.TryGetValue(vfd, out stream))
            return stream;
        stream = new Mux_stream(vfd, opt, ws);
        streams.Add(vfd, stream);
        zerr.info($"{ws}: vfd {vfd} open");
        return stream;
    }

    public void set_socket(int vfd, Stream socket)
    {
        streams[vfd].pipe(socket);
    }

    /// <summary>
    /// The stream stays in the table until it raises close, so get can still return it while it is
    /// closing; an unknown vfd is a no-op.
    /// </summary>
    public void close(int vfd)
    {
        Mux_stream stream = null;
        if (!streams.TryGetValue(vfd, out stream))
            return;
        stream.on("close", o=>{
            streams.Remove(vfd);
            zerr.info($"{ws}: vfd {vfd} closed");
        });
        stream.close(null);
    }

    public Mux_stream get(int vfd)
    {
        Mux_stream stream = null;
        streams.TryGetValue(vfd, out stream);
        return stream;
    }

    private async Task _on_bin(byte[] buf)
    {
        long len = buf.Length;
        // Frames shorter than the header are rejected; otherwise the vfd is the big-endian 32-bit
        // value at offset 0 and the payload is everything after VFD_SZ bytes, e.g. a 20-byte frame
        // yields 12 payload bytes.
        if (len<VFD_SZ) { zerr.err($"{ws}: malformed binary message"); return; }
        int vfd = buf.read32be(0);
        Mux_stream stream = null;
        if (!streams.TryGetValue(vfd, out stream))
        {
            zerr.err($"{ws}: unexpected bin stream vfd {vfd}");
            return;
        }
        stream.send_win_size();
        stream.push(buf, VFD_SZ, (int)(len-VFD_SZ));
    }

    private async Task _on_json(JObject o)
    {
        if (o==null||o["vfd"]==null)
            return;
        int vfd = (int)o["vfd"];
        Mux_stream stream = null;
        if (!streams.TryGetValue(vfd, out stream))
        {
            zerr.err($"{ws}: unexpected json stream vfd {vfd}");
            return;
        }
        if (o["ack"]!=null)
            stream.on_ack((int)o["ack"]);
        else if (o["win_size"]!=null)
            stream.on_win_size((int)o["win_size"]);
        else if (o["fin"]!=null)
            stream.on_fin();
    }

    private void _on_disconnected(object o)
    {
        var e = new Exception(ws.reason??"disconnected");
        foreach (var (vfd, stream) in streams)
            stream.close(e);
        streams.Clear();
    }
}

} // namespace util

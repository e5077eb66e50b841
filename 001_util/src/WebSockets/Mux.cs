    /*
     * Multiplexes several streams, each keyed by an integer vfd, over one ISendAndReceive
     * connection. Binary frames are routed to a stream's data path, and JSON messages with a vfd
     * go to its ack, window and fin handlers. A disconnect closes all streams with an error and
     * empties the table. A vfd must be opened before its traffic arrives; otherwise incoming
     * frames are logged and dropped.
     */
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    namespace util
    {
        namespace WebSockets
        {
            internal class Mux
            {
                private ISendAndReceive ws;
                private Dictionary<int, Mux_stream> streams;
                /// <summary>
                /// The header is 8 bytes (two 32-bit ints); the window default is 1&lt;&lt;20 =
                /// 1,048,576 and the buffer default is 1&lt;&lt;19 = 524,288.
                /// </summary>
                public static readonly int VFD_SZ = sizeof(int) * 2;
                public static readonly int DEFAULT_WIN_SIZE = 1 << 20;
                public static readonly int DEFAULT_BUF_SIZE = 1 << 19;

                public Mux(ISendAndReceive ws)
                {
                    this.ws = ws;
                    streams = new Dictionary<int, Mux_stream>();
                    this.ws.on("bin", (o) => _on_bin((byte[])o));
                    this.ws.on("json", (o) => _on_json((JObject)o));
                    this.ws.on("disconnected", _on_disconnected);
                }

                /// <summary>
                /// Returns the existing stream if vfd is already open, ignoring opt in that case.
                /// </summary>
                public Mux_stream open(int vfd, Mux_stream_opt opt = null)
                {
                    Mux_stream stream;
                    if (streams.TryGetValue(vfd, out stream))
                        return stream;
                    stream = new Mux_stream(vfd, ws, opt);
                    streams.Add(vfd, stream);
                    zerr.info(ws + $": vfd {vfd} open");
                    return stream;
                }

                public void close(int vfd)
                {
                    Mux_stream stream = null;
                    if (!streams.TryGetValue(vfd, out stream))
                        return;
                    // Removal waits for the stream's close event, so the vfd remains reachable
                    // through get until the close completes.
                    stream.on("close",
                    (o) =>
                    {
                        streams.Remove(vfd);
                        zerr.info(ws + $": vfd {vfd} closed");
                    });
                    stream.close(null);
                }

                public Mux_stream get(int vfd)
                {
                    Mux_stream stream;
                    streams.TryGetValue(vfd, out stream);
                    return stream;
                }

                private void _on_bin(byte[] buf)
                {
                    long len = buf.Length;
                    if (len < VFD_SZ)
                    {
                        zerr.err(ws + ": malformed binary message");
                        return;
                    }
                    // The vfd is the big-endian int at offset 0, and the payload starts after the
                    // full header, e.g. a 20-byte frame pushes 12 bytes.
                    Int32 vfd = buf.read32be(0);
                    Mux_stream stream;
                    if (!streams.TryGetValue(vfd, out stream))
                    {
                        zerr.err(ws + $": unexpected bin stream vfd {vfd}");
                        return;
                    }
                    stream.send_win_size();
                    stream.push(buf, VFD_SZ, (int)(len - VFD_SZ));
                }

                private void _on_json(JObject o)
                {
                    if (o == null || o["vfd"] == null)
                        return;
                    int vfd = (int)o["vfd"];
                    Mux_stream stream;
                    if (!streams.TryGetValue(vfd, out stream))
                    {
                        zerr.err(ws + $": unexpected json stream vfd {vfd}");
                        return;
                    }
                    // Only the first key present is handled, checked in the order ack, win_size,
                    // fin.
                    if (o["ack"] != null)
                        stream.on_ack((int)o["ack"]);
                    else if (o["win_size"] != null)
                        stream.on_win_size((int)o["win_size"]);
                    else if (o["fin"] != null)
                        stream.on_fin();
                }

                private void _on_disconnected(object o)
                {
                    // The disconnect payload, when it is a string, becomes the error message
                    // passed to each stream's close.
                    var err = new Exception((o as string) ?? "disconnected");
                    foreach (var (_, v) in streams)
                        v.close(err);
                    streams.Clear();
                }
            }
        }
    }

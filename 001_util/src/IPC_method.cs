/*
 * Holds configuration data only: Mux_opt bundles stream options, a nullable start_vfd and dec_vfd
 * (default true), and IPC_method carries optional post, call and mux handler delegates.
 */
using System;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using uint32 = System.UInt32;

namespace util {
internal class Mux_opt
{
    public Mux.stream_opt stream_opt { get; set; } = new Mux.stream_opt();
    public int? start_vfd { get; set; }
    public bool dec_vfd { get; set; } = true;
}

internal class IPC_method
{
    public Action<Etask, JToken> post { get; set; }
    public Func<Etask, JToken, Etask<JObject>> call { get; set; }
    public Func<Etask, Mux_stream, Action, JToken,
        Etask<(Mux_stream, Action)>> mux { get; set; }
}

} // namespace util

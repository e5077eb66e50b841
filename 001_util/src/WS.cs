using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WSS = WebSocketSharp;

namespace util;

/// <summary>
/// A websocket connection that carries json objects (text messages) and binary messages, the
/// transport of IPC_server/IPC_client and Mux (both families). Its events, emitted on
/// Eventloop.current: "json" (JObject), "bin" (byte[]), "status" ("connecting", "connected",
/// "disconnected", "destroyed"), "disconnected" (the reason) and "destroyed". A client connection
/// made with reconnect_ms connects again that long after each disconnect, until destroy().
/// sp is the connection's task: the work done for it runs under it and ends with it.
/// </summary>
internal class WS : EventEmitter<object>, WebSockets.ISendAndReceive
{
    readonly string url;
    readonly string label;
    readonly int reconnect_ms;
    WSS.WebSocket sock;

    public Etask sp { get; }
    public Mux mux { get; }
    /// <summary>
    /// The family B mux (util.WebSockets.Mux) is not carried: its client expects the stream id in
    /// the server's reply, which its server never sends.
    /// </summary>
    WebSockets.Mux WebSockets.ISendAndReceive.mux => null;
    public string status { get; private set; }
    public Timer reconnect_timer { get; private set; }
    public string reason { get; private set; }

    /// <summary>
    /// A client connection to url (ws://host:port/path), connecting at once.
    /// </summary>
    public WS(string url, bool mux = false, int reconnect_ms = 0)
        : this(mux, url)
    {
        this.url = url;
        this.reconnect_ms = reconnect_ms;
        connect();
    }

    WS(bool mux, string label)
    {
        this.label = label;
        sp = Etask.spawn(null, Etask.empty, label);
        if (mux)
            this.mux = new Mux(this);
    }

    /// <summary>
    /// The serving end of a connection that WS_server accepted.
    /// </summary>
    internal static WS accepted(WSS.WebSocket sock, string label, bool mux)
    {
        var ws = new WS(mux, label);
        ws.attach(sock);
        ws.change_status("connected");
        return ws;
    }

    public override string ToString() => label;

    void post(Action fn) => Eventloop.current.post(fn);

    void change_status(string s)
    {
        status = s;
        emit("status", s);
    }

    void connect()
    {
        reconnect_timer = null;
        if (status == "destroyed")
            return;
        change_status("connecting");
        var s = new WSS.WebSocket(url);
        s.Log.Output = (data, file) => zerr.info($"{this}: {data.Message}");
        s.OnOpen += (o, e) => post(() => {
            if (sock == s && status == "connecting")
                change_status("connected");
        });
        attach(s);
        s.ConnectAsync();
    }

    void attach(WSS.WebSocket s)
    {
        sock = s;
        s.OnMessage += (o, e) => post(() => {
            if (sock != s)
                return;
            if (e.IsBinary)
            {
                emit("bin", e.RawData);
                return;
            }
            JObject json;
            try { json = JObject.Parse(e.Data); }
            catch (Exception err)
            {
                zerr.err($"{this}: bad json: {zerr.e2s(err)}");
                return;
            }
            emit("json", json);
        });
        s.OnError += (o, e) => zerr.info($"{this}: {e.Message}");
        s.OnClose += (o, e) => post(() => on_close(s, e.Reason));
    }

    void on_close(WSS.WebSocket s, string why)
    {
        if (sock != s || status == "destroyed" || status == "disconnected")
            return;
        reason = string.IsNullOrEmpty(why) ? "Connection closed" : why;
        if (url != null && reconnect_ms > 0)
            reconnect_timer = new Timer(_ => post(connect), null, reconnect_ms, Timeout.Infinite);
        change_status("disconnected");
        emit("disconnected", reason);
    }

    /// <summary>
    /// Closes the connection for good and ends sp.
    /// </summary>
    public void destroy(string why = null)
    {
        post(() => {
            if (status == "destroyed")
                return;
            var was_connected = status == "connected";
            reason = why ?? reason ?? "destroyed";
            reconnect_timer?.Dispose();
            reconnect_timer = null;
            sock?.CloseAsync();
            if (was_connected)
                emit("disconnected", reason);
            change_status("destroyed");
            emit("destroyed", reason);
            sp.cancel();
        });
    }

    bool send_now(Action<WSS.WebSocket> fn)
    {
        var s = sock;
        if (status != "connected" || s == null || s.ReadyState != WSS.WebSocketState.Open)
            return false;
        try
        {
            fn(s);
            return true;
        }
        catch (Exception e)
        {
            zerr.info($"{this}: send failed: {zerr.e2s(e)}");
            return false;
        }
    }

    public Task<bool> send(JObject json) =>
        Task.FromResult(send_now(s => s.Send(json.ToString(Formatting.None))));

    public Task<bool> send(byte[] buf) => Task.FromResult(send_now(s => s.Send(buf)));
}

/// <summary>
/// Accepts websocket connections on 127.0.0.1:port at path and hands each, as a WS, to
/// on_connection (on the loop).
/// </summary>
internal class WS_server : IDisposable
{
    readonly WSS.Server.WebSocketServer srv;

    public WS_server(int port, string path, Action<WS> on_connection, bool mux = false)
    {
        srv = new WSS.Server.WebSocketServer(IPAddress.Loopback, port);
        srv.Log.Output = (data, file) => zerr.info($"ws server: {data.Message}");
        srv.AddWebSocketService<session>(path, s => {
            s.on_connection = on_connection;
            s.mux = mux;
        });
        srv.Start();
    }

    public int port => srv.Port;

    public void Dispose() => srv.Stop();

    class session : WSS.Server.WebSocketBehavior
    {
        public Action<WS> on_connection;
        public bool mux;

        protected override void OnOpen()
        {
            var ws = WS.accepted(Context.WebSocket, $"ws server {ID}", mux);
            Eventloop.current.post(() => on_connection(ws));
        }
    }
}

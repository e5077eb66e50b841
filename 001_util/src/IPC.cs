/*
 * Carries a JSON request/reply protocol over a WS connection: IPC_client builds ipc_call, ipc_post
 * and ipc_mux requests, and IPC_server hands them to registered IPC_method handlers. The client
 * tags each call and mux with a cookie from a counter that all clients share. It parks the waiting
 * task in a pending table, and on_resp resumes that task when an ipc_result or ipc_error with the
 * same cookie arrives. Connection status events go to the same waiting tasks, which resend, fail
 * or keep waiting. A mux request also opens a multiplexed stream on both sides, keyed by a virtual
 * descriptor sent as the first argument.
 */
namespace util {
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

class IPC_server
{

WS ws;
Dictionary<string, IPC_method> methods;
bool call_zerr;
Mux_opt mux_opt;
/// <summary>
/// Tasks running post and mux handlers, so on_disconnected can end them; call handlers are not
/// tracked here.
/// </summary>
HashSet<Etask> pending;

public IPC_server(WS ws, Dictionary<string, IPC_method> methods,
    bool call_zerr=false, Mux_opt mux_opt=null)
{
    this.ws = ws;
    this.methods = methods;
    this.call_zerr = call_zerr;
    this.mux_opt = mux_opt;
    pending = new HashSet<Etask>();
    this.ws.on("json", o=>on_call((JObject)o));
    this.ws.on("disconnected", o=>on_disconnected());
}

void send_resp(string type, string cmd, JToken cookie, JToken msg, string
    err_code=null)
{
    ws.send(JObject.FromObject(new {
        type = type,
        cmd = cmd,
        cookie = cookie,
        msg = msg,
        err_code = err_code,
    }));
}

async Task on_call(JObject msg)
{
    if (msg == null || msg["cmd"]==null)
        return;
    // A message with no type is treated as a call, and any type other than the three below is
    // dropped without a reply.
    string type = msg["type"]?.ToString()??"ipc_call";
    string cmd = (string)msg["cmd"];
    if (type!="ipc_call" && type!="ipc_post" && type!="ipc_mux")
        return;
    IPC_method method;
    methods.TryGetValue(cmd, out method);
    JToken arg = null;
    // The client puts a single argument in "msg" and several in an "arg" array; "arg" wins when
    // both are present, and an empty array becomes an empty object.
    if (msg["arg"]!=null)
    {
        var arr = msg["arg"] as JArray;
        if (arr!=null)
            arg = arr.Count==0 ? new JObject() : msg["arg"];
        else
            arg = msg["arg"];
    }
    else if (msg["msg"]!=null)
        arg = msg["msg"];
    string err_msg = null;
    if (method==null)
        err_msg = "Method "+cmd+" not defined";
    else if (type=="ipc_post" && method.post==null)
        err_msg = "Method "+cmd+" type isn't post";
    else if (type=="ipc_call" && method.call==null)
        err_msg = "Method "+cmd+" type isn't call";
    else if (type=="ipc_mux" && method.mux==null)
        err_msg = "Method "+cmd+" type isn't mux";
    else if (type=="ipc_mux" && mux_opt==null)
        err_msg = "Mux is not defined";
    // A post carries no cookie and expects no reply, so its errors are only logged; call and mux
    // errors go back as ipc_error with the request's cookie.
    if (err_msg!=null)
    {
        if (type=="ipc_post")
        {
            zerr.notice(string.Format("{0}: {1}", ws, err_msg));
            return;
        }
        else
        {
            send_resp("ipc_error", cmd, msg["cookie"], err_msg);
            return;
        }
    }
    // With no spawner on the connection, the request is dropped and no reply is sent.
    if (ws.sp==null)
        return;
    await ws.sp.spawn_call(async sp=>{
        bool _pending = type=="ipc_post" || type=="ipc_mux";
        if (_pending)
            pending.Add(sp);
        try {
            switch (type)
            {
            case "ipc_post":
                // No reply is sent for a post, on success or on failure.
                method.post(sp, arg);
                return;
            case "ipc_call": {
                var res = await method.call(sp, arg);
                send_resp("ipc_result", cmd, msg["cookie"], res);
                return; }
            case "ipc_mux":
                // The descriptor is the first element when several arguments came in "arg", or the
                // whole argument when only the vfd came in "msg"; for example, arg [7,"x"] gives
                // 7.
                int vfd = (arg is JArray ? arg[0] :
                    arg).ToObject<int>();
                var stream = ws.mux.open(vfd, mux_opt.stream_opt);
                // The handler gets on_sent to close the stream, and the empty ipc_result goes out
                // only after its task completes.
                Action on_sent = ()=>ws.mux.close(vfd);
                await method.mux(sp, stream, on_sent, arg);
                send_resp("ipc_result", cmd, msg["cookie"],
                    new JObject());
                return;
            }
        }
        catch (Exception e)
        {
            // && binds tighter than ||, so post and mux failures are always logged and call
            // failures only when call_zerr is set.
            if (type=="ipc_post" || type=="ipc_mux" || type=="ipc_call" &&
                call_zerr)
            {
                zerr.notice(string.Format("{0}: {1}: {2}", this.ws, cmd,
                    zerr.e2s(e, true)));
            }
            if (type=="ipc_post")
                return;
            // The exception's Data["code"] becomes err_code, which is null when the exception has
            // no code.
            send_resp("ipc_error", cmd, msg["cookie"], e.Message,
                (string)e.Data["code"]);
        }
        finally {
            if (_pending)
                this.pending.Remove(sp);
        }
    }, "on_call");
}

void on_disconnected()
{
    // Ends every tracked post and mux handler task once the socket drops.
    foreach (var sp in pending)
        sp.ereturn();
}

} // IPC_server

class IPC_client
{

/// <summary>
/// Static, so it is shared by every client; call and mux increment it, and _call reads it as the
/// pending key.
/// </summary>
static int cookie;
WS ws;
Dictionary<string, string> names;
Dictionary<int, Etask<IPC_res>> pending;
int timeout;
// retry - retry if can't connect
bool retry;
Mux_opt mux_opt;
/// <summary>
/// mux steps this before each use, so start_vfd itself is never handed out.
/// </summary>
int vfd;

public IPC_client(WS ws, Dictionary<string, string> names, int timeout = 0,
    bool retry=false, Mux_opt mux_opt=null)
{
    this.ws = ws;
    this.names = names;
    this.timeout = timeout;
    // A timeout of 0 selects the default of 300000.
    if (this.timeout==0)
        this.timeout = 300*1000;
    this.retry = retry;
    this.mux_opt = mux_opt;
    vfd = mux_opt==null || !mux_opt.start_vfd.HasValue ? int.MaxValue :
        mux_opt.start_vfd.Value;
    pending = new Dictionary<int, Etask<IPC_res>>();
    ws.on("status", o=>on_status((string)o));
    ws.on("json", o=>on_resp((JObject)o));
    ws.on("destroyed", o=>on_status("destroyed"));
}

class IPC_res
{
    public string status {get;set;}
    public JToken value {get;set;}
}

async Task<JToken> _call(Etask sp, JObject req, int timeout, bool retry,
    int retry_timeout)
{
    // The loop acts on connection states until a reply arrives; replies from on_resp carry a null
    // status, which ends the loop.
    Func<Etask<IPC_res>, Task<IPC_res>> _call = async _sp=>{
        int _cookie = cookie;
        try {
            pending.Add(_cookie, _sp);
            var res = new IPC_res{status = ws.status};
            while (res.status!=null) {
                switch (res.status) {
                case "disconnected":
                    // While disconnected, with retry on and a reconnect timer present, the call
                    // waits for the next status instead of failing.
                    if (!retry || ws.reconnect_timer==null)
                    {
                        throw new Exception(ws.reason ??
                            "Connection closed");
                    }
                    break;
                case "connecting":
                    if (!retry)
                        throw new Exception("Connection not ready");
                    break;
                case "destroyed":
                    throw new Exception(ws.reason ?? "Connection closed");
                case "connected":
                    // The request is sent on each transition to connected; when send reports
                    // success, the task sleeps retry_timeout (3000 from both callers) before
                    // waiting again.
                    if (await ws.send(req))
                        await _sp.sleep(retry_timeout);
                    break;
                }
                string prev;
                // Repeats of the same status are skipped; for example, connected then connected is
                // ignored, while connected then disconnected goes back through the switch.
                do {
                    prev = res.status;
                    res = await _sp.wait<IPC_res>();
                } while (prev==res.status);
            }
            return res;
        } finally {
            // Removes the entry whether the call ends by reply, by exception or by the timeout
            // alarm.
            pending.Remove(_cookie);
        }
    };

    return (await Etask<IPC_res>.call(sp, _call, "_call")).value;
}

public Etask<JToken> call(Etask sp, string cmd, params object[] args)
{
    // names maps each command to its kind, and an unknown cmd makes the indexer throw
    // KeyNotFoundException.
    if (names[cmd]!="call")
        throw new InvalidOperationException(cmd+" is not a call ipc");
    var send_retry_timeout = 3000;

    Func<Etask<JToken>, Task<JToken>> _call_fn = async _sp=>{
        int _cookie = ++cookie;
        JObject req = new JObject();
        req["type"] = "ipc_call";
        req["cmd"] = cmd;
        req["cookie"] = _cookie;
        if (args.Length==1)
            req["msg"] = JToken.FromObject(args[0]);
        else if (args.Length>1)
            req["arg"] = JArray.FromObject(args);
        // If no reply comes within timeout, the alarm throws TimeoutException into the task.
        _sp.alarm_(timeout, ()=>_sp.ethrow(
            new TimeoutException(cmd+" timeout")), "call");

        return await _call(_sp, req, timeout, retry, send_retry_timeout);
    };

    return sp.call(_call_fn, "call");
}

public void post(string cmd, params object[] args)
{
    if (names[cmd]!="post")
        throw new InvalidOperationException(cmd+" is not a post ipc");
    JObject req = new JObject();
    req["type"] = "ipc_post";
    req["cmd"] = cmd;
    if (args.Length==1)
        req["msg"] = JToken.FromObject(args[0]);
    else if (args.Length>1)
        req["arg"] = JArray.FromObject(args);
    // A post gets no cookie, no pending entry and no timeout, and the result of send is ignored.
    ws.send(req);
}

public Etask<(Mux_stream, Action)> mux(Etask sp, string cmd, params object[]
    args)
{
    if (ws.mux==null)
        throw new InvalidOperationException("Mux is not defined");
    if (names[cmd]!="mux")
        throw new InvalidOperationException(cmd+" is not a mux ipc");
    // The descriptor is taken before the task runs, so each mux request gets its own value even if
    // it later fails.
    int vfd = mux_opt.dec_vfd ? --this.vfd : ++this.vfd;

    var send_retry_timeout = 3000;

    async Task<(Mux_stream, Action)> _m(Etask<(Mux_stream, Action)> _sp)
    {
        // The stream opens before the request is sent, and the caller closes it with the returned
        // action.
        var _stream = ws.mux.open(vfd, mux_opt.stream_opt);
        Action _on_abort = ()=>ws.mux.close(vfd);
        JObject req = new JObject();
        req["type"] = "ipc_mux";
        req["cmd"] = cmd;
        req["cookie"] = ++cookie;
        // The vfd always leads: alone in "msg" when there are no arguments, otherwise as arg[0].
        if (args.Length==0)
            req["msg"] = JToken.FromObject(vfd);
        else
        {
            var _args = new object[args.Length+1];
            _args[0] = vfd;
            args.CopyTo(_args, 1);
            req["arg"] = JArray.FromObject(_args);
        }
        _sp.alarm_(timeout, ()=>_sp.ethrow(
            new TimeoutException(cmd+" timeout")), "mux");
        await _call(_sp, req, timeout, retry, send_retry_timeout);
        return (_stream, _on_abort);
    };

    return sp.call<(Mux_stream, Action)>(_m, "mux");
}

void on_resp(JObject msg)
{
    if (msg == null || msg["type"]==null)
        return;
    var type = msg["type"].ToString();
    if (type!="ipc_result" && type!="ipc_error")
        return;
    // A reply with no cookie is looked up as -1.
    int _cookie = (int)(msg["cookie"]??"-1");
    Etask<IPC_res> ec = null;
    if (!pending.TryGetValue(_cookie, out ec))
    {
        zerr.info(string.Format("{0}: unexpected IPC cookie {1}", ws,
            msg["cookie"]));
        return;
    }
    if (type=="ipc_result")
        ec.econtinue(new IPC_res{value = msg["msg"]});
    else
    {
        // The server's message surfaces as a FormatException in the waiting call, and err_code is
        // not passed on.
        ec.ethrow(new FormatException(msg["msg"].ToString()));
    }
}

void on_status(string status)
{
    // Each status change goes to every pending call, and each call decides on its own to resend,
    // wait or fail.
    foreach (var kv in pending)
        kv.Value.econtinue(new IPC_res{status = status});
}

} // IPC_client

} // namespace util

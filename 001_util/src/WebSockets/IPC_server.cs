    /*
     * Serves IPC requests arriving as JSON on an ISendAndReceive socket by dispatching them to the
     * handlers in methods. on_call validates the message type and the named method, then extracts
     * the argument. It runs the matching delegate inside a child Etask spawned from ws.sp and
     * replies with ipc_result or ipc_error, keyed by the request's cookie. Post and mux handlers
     * are tracked in pending so that a disconnect can end them.
     */
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;

    namespace util
    {
        namespace WebSockets
        {
            internal class IPC_server
            {
                private ISendAndReceive ws;
                private Dictionary<string, IPC_method> methods;
                /// <summary>
                /// When true, exceptions thrown by call handlers are logged too; post and mux
                /// failures are always logged.
                /// </summary>
                private bool call_zerr;
                private HashSet<Etask> pending;

                public IPC_server(ISendAndReceive ws, Dictionary<string, IPC_method> methods, bool call_zerr = false)
                {
                    this.ws = ws;
                    this.methods = methods;
                    this.call_zerr = call_zerr;
                    pending = new HashSet<Etask>();
                    this.ws.on("json", (o) => on_call((JObject)o));
                    this.ws.on("disconnected", (o) => on_disconnected());
                }

                private void send_resp(string type, string cmd, JToken cookie, JToken msg, string err_code = null)
                {
                    ws.send(JObject.FromObject(
                        new { type = type, cmd = cmd, cookie = cookie, msg = msg, err_code = err_code }));
                }

                private async Task on_call(JObject msg)
                {
                    if (msg == null || msg["cmd"] == null)
                        return;
                    // A message without type is treated as a call; types other than ipc_call,
                    // ipc_post and ipc_mux are ignored.
                    string type = msg["type"]?.ToString() ?? "ipc_call";
                    string cmd = (string)msg["cmd"];
                    switch (type)
                    {
                    case "ipc_call": break;
                    case "ipc_post": break;
                    case "ipc_mux": break;
                    default:
                        return;
                    }
                    IPC_method method;
                    methods.TryGetValue(cmd, out method);
                    // arg takes priority over msg; an empty arg array becomes an empty JObject and
                    // any other arg value passes through unchanged, e.g. arg [] gives {} while arg
                    // [1] stays [1].
                    JToken arg = null;
                    if (msg["arg"] != null)
                    {
                        var jarr = msg["arg"] as JArray;
                        if (jarr != null)
                            arg = jarr.Count == 0 ? new JObject() : msg["arg"];
                        else
                            arg = msg["arg"];
                    }
                    else if (msg["msg"] != null)
                        arg = msg["msg"];
                    string errmsg = null;
                    if (method == null)
                        errmsg = "Method " + cmd + " not defined";
                    else if (type == "ipc_post" && method.post == null)
                        errmsg = "Method " + cmd + " type isn't post";
                    else if (type == "ipc_call" && method.call == null)
                        errmsg = "Method " + cmd + " type isn't call";
                    else if (type == "ipc_mux" && method.mux == null)
                        errmsg = "Method " + cmd + " type isn't mux";
                    // Posts expect no reply, so a bad post is only logged; call and mux requests
                    // get an ipc_error echoing their cookie.
                    if (errmsg != null)
                    {
                        if (type == "ipc_post")
                        {
                            zerr.notice(ws + ": " + errmsg);
                            return;
                        }
                        send_resp("ipc_error", cmd, msg["cookie"], errmsg);
                        return;
                    }

                    // Without a spawn parent the request is dropped with no reply.
                    if (ws.sp == null)
                        return;
                    await ws.sp.spawn_call(async (sp) =>
                    {
                        bool is_pending = type == "ipc_post" || type == "ipc_mux";
                        if (is_pending)
                            pending.Add(sp);
                        try
                        {
                            // Only call forwards the handler's result; mux replies with an empty
                            // object once its handler finishes, and post sends nothing.
                            switch (type)
                            {
                            case "ipc_post":
                                method.post.Invoke(sp, arg);
                                break;
                            case "ipc_call":
                                JObject r = await method.call.Invoke(sp, arg);
                                send_resp("ipc_result", cmd, msg["cookie"], r);
                                break;
                            case "ipc_mux":
                                await method.mux.Invoke(sp, arg);
                                send_resp("ipc_result", cmd, msg["cookie"],
                                    new JObject());
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            if (type == "ipc_post" || type == "ipc_mux" ||
                                (type == "ipc_call" && call_zerr))
                                zerr.notice(ws + ": " + cmd + ": " + zerr.e2s(e, true));
                            // A failed post still sends nothing; calls and mux requests get
                            // e.Message plus any code stored in e.Data as err_code.
                            if (type == "ipc_post")
                                return;
                            send_resp("ipc_error", cmd, msg["cookie"], e.Message,
                                (string)e.Data["code"]);
                        }
                        finally
                        {
                            // Removing in finally keeps pending limited to handlers still running,
                            // whether they returned or threw.
                            if (is_pending)
                                pending.Remove(sp);
                        }
                    }, "on_call");
                }

                /// <summary>
                /// Ends each still-running post or mux handler by calling ereturn on its Etask.
                /// </summary>
                private void on_disconnected()
                {
                    foreach (var sp in pending)
                        sp.ereturn();
                }
            }
        }
    }

    /*
     * Client side of a JSON IPC protocol over an ISendAndReceive socket. Each command name must be
     * declared in names with its kind (post, call or mux), and each public method refuses commands
     * of another kind. post sends without waiting for a reply. Call and Mux go through Request,
     * which tags the message with a fresh cookie and parks a completion source in pending. The
     * source is resolved when OnResp matches an ipc_result or ipc_error carrying that cookie, when
     * the timeout fires, or when a disconnect cancels every waiter.
     */
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;

    namespace util
    {
        namespace WebSockets
        {

            internal class IPC_client
            {
                private ISendAndReceive ws;
                /// <summary>
                /// Maps each command name to its kind; looking up an undeclared name through the
                /// indexer throws KeyNotFoundException.
                /// </summary>
                private Dictionary<string, string> names;
                private int _cookie;
                private ConcurrentDictionary<int, AwaitableRequest> pending = new ConcurrentDictionary<int, AwaitableRequest>();

                private struct AwaitableRequest
                {
                    public int cookie;
                    public TaskCompletionSource<JObject> tcs;
                    public CancellationTokenSource cts;
                }

                public IPC_client(ISendAndReceive ws, Dictionary<string, string> names)
                {
                    this.ws = ws;
                    this.names = names;
                    this.ws.on("json", (o) => OnResp((JObject)o));
                    this.ws.on("disconnected", (o) => OnDisconnected());
                }

                /// <summary>
                /// Zero args send neither msg nor arg, one arg goes out as msg, and two or more go
                /// out as an arg array, e.g. post("x", 1, 2) sends arg [1,2].
                /// </summary>
                public async Task post(string cmd, params object[] args)
                {
                    if (names[cmd] != "post")
                        throw new InvalidOperationException(cmd + " is not a post ipc");
                    JObject json = new JObject();
                    json["type"] = "ipc_post";
                    json["cmd"] = cmd;
                    if (args.Length == 1)
                        json["msg"] = JToken.FromObject(args[0]);
                    else if (args.Length > 1)
                        json["arg"] = JArray.FromObject(args);
                    await ws.send(json);
                }

                /// <summary>
                /// timeout is in seconds because Request multiplies it by 1000; the default waits
                /// 300 s.
                /// </summary>
                public async Task<JObject> Call(string cmd, object message, Int32 timeout = 300)
                {
                    if (names[cmd] != "call")
                        throw new InvalidOperationException(cmd + " is not a call ipc");
                    JObject json = new JObject();
                    json["type"] = "ipc_call";
                    json["msg"] = JToken.FromObject(message);
                    json["cmd"] = cmd;
                    return await Request(json, timeout);
                }

                /// <summary>
                /// Asks the peer for a vfd, opens the matching local stream on ws.mux, and returns
                /// it with a cleanup action that closes that vfd; the response must contain an
                /// integer vfd field.
                /// </summary>
                public async Task<(Mux_stream, Action)> Mux(string cmd)
                {
                    if (ws.mux == null)
                        throw new InvalidOperationException("Mux is not defined");
                    if (names[cmd] != "mux")
                        throw new InvalidOperationException(cmd + " is not a mux ipc");
                    JObject json = new JObject();
                    json["type"] = "ipc_mux";
                    json["cmd"] = cmd;
                    JObject rsp = await Request(json);
                    Int32 vfd = rsp["vfd"].Value<Int32>();
                    Mux_stream mux_stream = ws.mux.open(vfd);
                    Action cleanup = () => ws.mux.close(vfd);
                    return (mux_stream, cleanup);
                }

                private async Task<JObject> Request(JObject json, Int32 timeout = 300)
                {
                    // Cookies come from an atomic counter, so concurrent requests get distinct
                    // ids, starting at 1.
                    int cookie = Interlocked.Increment(ref _cookie);
                    json["cookie"] = cookie;
                    var tcs = new TaskCompletionSource<JObject>();
                    var cts = new CancellationTokenSource(timeout * 1000);
                    CancellationToken ct = cts.Token;
                    // When the timer elapses the waiting task is cancelled, so the caller's await
                    // throws TaskCanceledException.
                    ct.Register(() =>
                    {
                        zerr.warn(ws + ": call cancelled by timout " +
                                    $"({cookie}): {json}");
                        if (!tcs.TrySetCanceled())
                            zerr.err(ws + ": failed to set cancelled by timout " +
                                        $"({cookie}): {json}");
                    }, false);
                    var item = new AwaitableRequest { cookie = cookie, tcs = tcs, cts = cts };
                    if (!pending.TryAdd(cookie, item))
                        zerr.err(ws + ": failed to add task to pending " +
                                    $"({cookie}): {json}");
                    // The entry is added to pending before sending, so a fast reply can find it.
                    await ws.send(json);
                    return await tcs.Task;
                }

                private void OnResp(JObject msg)
                {
                    string type = msg["type"]?.ToString();
                    Int32 cookie;
                    if ((type != "ipc_result" && type != "ipc_error") ||
                        !Int32.TryParse(msg["cookie"]?.ToString(), out cookie))
                        return;

                    AwaitableRequest value;
                    if (!pending.TryRemove(cookie, out value))
                    {
                        zerr.info(ws + ": unexpected IPC cookie " + cookie);
                        return;
                    }

                    // Disposing the timer source stops the timeout callback from cancelling a task
                    // that now has an answer.
                    value.cts?.Dispose();

                    if (type == "ipc_result")
                    {
                        // A msg that is not a JSON object yields a null result rather than an
                        // error.
                        if (!value.tcs.TrySetResult(msg["msg"] as JObject))
                            zerr.err(ws + ": failed to set rsp result " +
                                    $"({cookie}): {msg}");
                    }
                    else
                    {
                        zerr.warn(ws + ": ipc_error " +
                                $"({cookie}): {msg}");
                        if (!value.tcs.TrySetException(new Exception(msg["msg"].ToString())))
                            zerr.err(ws + ": failed to set exception " +
                                    $"({cookie}): {msg}");
                    }
                }

                /// <summary>
                /// Cancels every outstanding request, so callers stop waiting once the connection
                /// is gone.
                /// </summary>
                private void OnDisconnected()
                {
                    foreach (var item in pending)
                    {
                        item.Value.cts?.Dispose();
                        if (item.Value.tcs?.TrySetCanceled() == false)
                            zerr.err(ws + ": failed to cancel on disconnect " +
                                    $"({item.Key})");
                    }
                }
            }
        }
    }

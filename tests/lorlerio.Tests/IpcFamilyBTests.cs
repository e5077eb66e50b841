using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using util;
using Xunit;
using B = util.WebSockets;

namespace lorlerio.Tests;

/// <summary>
/// The Task-based IPC pair (util.WebSockets: WebSockets/IPC_server.cs, IPC_client.cs) over the same
/// websocket connection.
/// </summary>
public class IpcFamilyBTests
{
    [Fact]
    public async Task call_returns_the_servers_result_and_a_post_arrives()
    {
        var posted = new TaskCompletionSource<JToken>();
        var methods = new Dictionary<string, B.IPC_method> {
            ["echo"] = new B.IPC_method {
                call = (sp, arg) => Etask.completed(new JObject {["echo"] = arg["text"]}),
            },
            ["note"] = new B.IPC_method {post = (sp, arg) => posted.TrySetResult(arg)},
        };
        var port = IpcTests.free_port();
        using var srv = new WS_server(port, "/ipc", w => new B.IPC_server(w, methods));
        var ws = new WS($"ws://127.0.0.1:{port}/ipc");
        for (var i = 0; i < 100 && ws.status != "connected"; i++)
            System.Threading.Thread.Sleep(50);
        try
        {
            var client = new B.IPC_client(ws,
                new Dictionary<string, string> {["echo"] = "call", ["note"] = "post"});
            var res = await client.Call("echo", new {text = "hi"}).WaitAsync_(5000);
            Assert.Equal("hi", (string)res["echo"]);
            // Several object arguments go as one array.
            await client.post("note", new {text = "a"}, new {text = "b"});
            var arg = await posted.Task.WaitAsync_(5000);
            Assert.Equal("b", (string)arg[1]["text"]);
        }
        finally
        {
            ws.destroy();
        }
    }
}

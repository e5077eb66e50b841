/*
 * Demonstrates the lorlerio library by running an IPC server and client over a local websocket,
 * using a call, a post and a mux method, then encrypting and decrypting strings. Main returns 0 on
 * success; after any exception it prints the exception and returns 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using lorlerio;
using util;

/// <summary>
/// An IPC server and client talking over a websocket on 127.0.0.1, then the string cipher.
/// </summary>
static class Program
{
    static int Main()
    {
        // Sets the logging threshold to WARN so the output holds mainly the demo's own lines.
        zerr.level = zerr.severity.WARN;
        try
        {
            // Main is synchronous, so it blocks on the async part; its exceptions reach the catch
            // below.
            ipc().GetAwaiter().GetResult();
            cipher();
            return 0;
        }
        catch (Exception e)
        {
            Console.WriteLine("failed: " + e);
            return 1;
        }
    }

    static async Task ipc()
    {
        // A post gets no reply, so the server's handler completes this task to show the message
        // arrived.
        var posted = new TaskCompletionSource<string>();
        var methods = new Dictionary<string, IPC_method> {
            ["hello"] = new IPC_method {
                call = (sp, arg) => Etask.completed(new JObject {
                    ["greeting"] = "hello, " + arg.Value<string>()}),
            },
            ["log"] = new IPC_method {
                post = (sp, arg) => posted.TrySetResult(arg.Value<string>()),
            },
            ["lines"] = new IPC_method {
                // the server writes some lines on the stream, then ends it
                mux = (sp, stream, on_sent, arg) => sp.call<(Mux_stream, Action)>(async _sp => {
                    var n = arg[1].Value<int>();
                    for (var i = 1; i <= n; i++)
                    {
                        var line = Encoding.UTF8.GetBytes($"line {i} of {n}\n");
                        await stream.WriteAsync(line, 0, line.Length);
                    }
                    // Called only after the last write has finished.
                    on_sent();
                    return (stream, on_sent);
                }, "lines"),
            },
        };

        // Binding port 0 makes the system pick a free port; the port is read and released for the
        // websocket server to take.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using var server = new WS_server(port, "/ipc",
            ws => new IPC_server(ws, methods, true, new Mux_opt()), mux: true);

        var conn = new WS($"ws://127.0.0.1:{port}/ipc", mux: true);
        var connected = new TaskCompletionSource<bool>();
        // The handler is attached before the status is checked, so a connection that completes in
        // between is not missed.
        conn.on("status", s => { if ((string)s == "connected") connected.TrySetResult(true); });
        if (conn.status != "connected")
            await connected.Task;
        Console.WriteLine($"connected to 127.0.0.1:{port}");

        // Each method name is mapped to the kind of request the client makes; the names and kinds
        // match the server's table above.
        var client = new IPC_client(conn, new Dictionary<string, string> {
            ["hello"] = "call", ["log"] = "post", ["lines"] = "mux"}, 5000, false, new Mux_opt());
        var sp = Etask.spawn(null, Etask.empty, "example");

        var res = await client.call(sp, "hello", "example");
        Console.WriteLine("call hello: " + res["greeting"]);

        client.post("log", "a posted message");
        Console.WriteLine("post log: the server got \"" + await posted.Task + "\"");

        // Returns the stream and a close action; the stream is read to its end before close is
        // called.
        var (stream, close) = await client.mux(sp, "lines", 3);
        using (var reader = new StreamReader(stream))
            Console.Write("mux lines:\n" + await reader.ReadToEndAsync());
        close();

        // Cancels the demo's task and ends the connection; the server is disposed by its using
        // declaration when the method returns.
        sp.cancel();
        conn.destroy();
    }

    static void cipher()
    {
        var password = Encoding.UTF8.GetBytes("example password");
        var block = str_cipher.Block_encrypt("a string to hide", password);
        Console.WriteLine($"block cipher: {block.Length} bytes, back: " +
            str_cipher.Block_decrypt(block, password));
        try
        {
            // A wrong password is expected to throw InvalidDataException; if it does not, nothing
            // is printed.
            str_cipher.Block_decrypt(block, Encoding.UTF8.GetBytes("wrong"));
        }
        catch (InvalidDataException)
        {
            Console.WriteLine("block cipher: another password is refused");
        }
        var enc = str_cipher.Encrypt("another string", "passphrase");
        // Substring(0, 16) throws if the encrypted text is shorter than 16 characters, and Main's
        // catch reports the exception.
        Console.WriteLine("string cipher: " + enc.Substring(0, 16) + "..., back: " +
            str_cipher.Decrypt(enc, "passphrase"));
    }
}

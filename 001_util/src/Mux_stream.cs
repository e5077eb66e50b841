using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace util;

/// <summary>
/// The options of a stream of util.WebSockets.Mux, as Mux.stream_opt is for util.Mux.
/// </summary>
internal class Mux_stream_opt
{
    public int? throttle_ack;
    public int? readableHighWaterMark;
    public int? win_size;
    public int? fin_timeout;
}

/// <summary>
/// One stream of a Mux, vfd, over a websocket. Written data goes out in binary frames of a header
/// (the vfd in big-endian order and 4 zero bytes) and a payload; the peer's json messages {vfd,
/// ack}, {vfd, win_size} and {vfd, fin} come in through on_ack, on_win_size and on_fin. A writer
/// keeps at most the peer's window (win_size) of bytes unacknowledged, and a reader acknowledges
/// what it has read once more than throttle_ack bytes have gathered. close ends the stream. Read ends (returns 0) after the peer's fin or a close, once the received data
/// is read. Reading or writing waits for the loop, so it must not block the loop thread: on the
/// loop use ReadAsync/WriteAsync.
/// </summary>
internal class Mux_stream : EStream
{
    public const int DEFAULT_FIN_TIMEOUT = 10000;
    readonly int vfd;
    readonly Func<JObject, Task<bool>> send_json;
    readonly Func<byte[], Task<bool>> send_bin;
    readonly string label;
    readonly int win_size;
    readonly int throttle_ack;
    readonly object mtx = new();
    readonly LinkedList<ArraySegment<byte>> chunks = new();
    TaskCompletionSource<bool> changed = new(TaskCreationOptions.RunContinuationsAsynchronously);
    int remote_win_size;
    int in_flight;
    int unacked;
    bool win_size_sent;
    bool fin_received;
    bool closed;
    bool close_emitted;
    Timer fin_timer;
    readonly int fin_timeout;

    public Mux_stream(int vfd, Mux.stream_opt opt, WS ws)
        : this(vfd, ws.send, ws.send, ws.ToString(), opt?.win_size, opt?.throttle_ack, opt?.fin_timeout) {}

    public Mux_stream(int vfd, WebSockets.ISendAndReceive ws, Mux_stream_opt opt)
        : this(vfd, ws.send, ws.send, ws.ToString(), opt?.win_size, opt?.throttle_ack, opt?.fin_timeout) {}

    Mux_stream(int vfd, Func<JObject, Task<bool>> send_json, Func<byte[], Task<bool>> send_bin,
        string label, int? win_size, int? throttle_ack, int? fin_timeout)
    {
        this.vfd = vfd;
        this.send_json = send_json;
        this.send_bin = send_bin;
        this.label = label;
        this.win_size = win_size ?? Mux.DEFAULT_WIN_SIZE;
        this.throttle_ack = throttle_ack ?? 0;
        this.fin_timeout = fin_timeout ?? DEFAULT_FIN_TIMEOUT;
        remote_win_size = Mux.DEFAULT_WIN_SIZE;
    }

    public override string ToString() => $"{label}: vfd {vfd}";

    void signal()
    {
        TaskCompletionSource<bool> c;
        lock (mtx)
        {
            c = changed;
            changed = new(TaskCreationOptions.RunContinuationsAsynchronously);
        }
        c.TrySetResult(true);
    }

    /// <summary>
    /// Tells the peer this side's window, once, when its first data arrives.
    /// </summary>
    public void send_win_size()
    {
        lock (mtx)
        {
            if (win_size_sent || closed)
                return;
            win_size_sent = true;
        }
        send_json(new JObject{["vfd"] = vfd, ["win_size"] = win_size});
    }

    public void push(byte[] buf, int offset, int count)
    {
        lock (mtx)
        {
            if (closed || fin_received)
                return;
            var copy = new byte[count];
            Array.Copy(buf, offset, copy, 0, count);
            chunks.AddLast(new ArraySegment<byte>(copy));
        }
        signal();
        emit("data", count);
    }

    public void on_ack(int n)
    {
        lock (mtx)
            in_flight = Math.Max(0, in_flight - n);
        signal();
    }

    public void on_win_size(int n)
    {
        lock (mtx)
            remote_win_size = n;
        signal();
    }

    public void on_fin()
    {
        bool closing;
        lock (mtx)
        {
            fin_received = true;
            closing = closed;
        }
        signal();
        emit("end", null);
        if (closing)
            emit_close(null);
    }

    /// <summary>
    /// Ends the stream. With no error the peer is sent fin, and "close" follows the peer's fin, or
    /// fin_timeout ms; meanwhile the peer's acks are still taken. With an error the stream emits
    /// "error" and then "close" without waiting. Reading and writing end at once either way.
    /// </summary>
    public void close(Exception err)
    {
        bool now;
        lock (mtx)
        {
            if (closed && (err == null || close_emitted))
                return;
            var first = !closed;
            closed = true;
            now = err != null || fin_received;
            if (err == null && first)
                send_json(new JObject{["vfd"] = vfd, ["fin"] = 1});
            if (!now && first)
                fin_timer = new Timer(_ => Eventloop.current.post(() => emit_close(null)), null,
                    fin_timeout, Timeout.Infinite);
        }
        signal();
        if (now)
            emit_close(err);
    }

    void emit_close(Exception err)
    {
        lock (mtx)
        {
            if (close_emitted)
                return;
            close_emitted = true;
            fin_timer?.Dispose();
        }
        // emitted from the loop, after what runs now, as a caller walking its streams expects
        Eventloop.current.post(() => {
            if (err != null)
                emit("error", err);
            emit("close", err);
        });
    }

    /// <summary>
    /// Copies what this stream reads into dst until the stream ends, and returns dst.
    /// </summary>
    public Stream pipe(Stream dst)
    {
        Task.Run(async () => {
            var buf = new byte[64*1024];
            int n;
            try
            {
                while ((n = await ReadAsync(buf, 0, buf.Length)) > 0)
                    await dst.WriteAsync(buf, 0, n);
                await dst.FlushAsync();
            }
            catch (Exception e)
            {
                zerr.info($"{this}: pipe: {zerr.e2s(e)}");
            }
        });
        return dst;
    }

    public override async Task<int> ReadAsync(byte[] buffer, int offset, int count,
        CancellationToken ct)
    {
        for (;;)
        {
            Task wait;
            int ack = 0;
            int n = 0;
            lock (mtx)
            {
                if (chunks.Count > 0)
                {
                    var c = chunks.First.Value;
                    n = Math.Min(count, c.Count);
                    Array.Copy(c.Array, c.Offset, buffer, offset, n);
                    if (n < c.Count)
                        chunks.First.Value = new ArraySegment<byte>(c.Array, c.Offset+n, c.Count-n);
                    else
                        chunks.RemoveFirst();
                    unacked += n;
                    if (unacked > throttle_ack)
                    {
                        ack = unacked;
                        unacked = 0;
                    }
                }
                else if (fin_received || closed)
                    return 0;
                wait = changed.Task;
            }
            if (n > 0)
            {
                if (ack > 0)
                    await send_json(new JObject{["vfd"] = vfd, ["ack"] = ack});
                return n;
            }
            using (ct.Register(() => signal()))
                await wait;
            ct.ThrowIfCancellationRequested();
        }
    }

    public override async Task WriteAsync(byte[] buffer, int offset, int count,
        CancellationToken ct)
    {
        while (count > 0)
        {
            Task wait;
            int n;
            lock (mtx)
            {
                if (closed)
                    throw new IOException($"{this}: stream closed");
                n = Math.Min(Math.Min(count, remote_win_size - in_flight), Mux.DEFAULT_BUF_SIZE);
                if (n > 0)
                    in_flight += n;
                wait = changed.Task;
            }
            if (n <= 0)
            {
                using (ct.Register(() => signal()))
                    await wait;
                ct.ThrowIfCancellationRequested();
                continue;
            }
            var frame = new byte[Mux.VFD_SZ + n];
            frame.write32be(0, (uint)vfd);
            Array.Copy(buffer, offset, frame, Mux.VFD_SZ, n);
            if (!await send_bin(frame))
                throw new IOException($"{this}: send failed");
            offset += n;
            count -= n;
        }
    }

    public override int Read(byte[] buffer, int offset, int count) =>
        ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();

    public override void Write(byte[] buffer, int offset, int count) =>
        WriteAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            close(null);
        base.Dispose(disposing);
    }

    public override bool CanRead => true;
    public override bool CanSeek => false;
    public override bool CanWrite => true;
    public override long Length => throw new NotSupportedException();
    public override long Position
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }
    public override void Flush() {}
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();
}

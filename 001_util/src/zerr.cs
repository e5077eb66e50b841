using System;
using System.Collections.Generic;
using System.Linq;

namespace util;

/// <summary>
/// The library's logger: lines go to stderr when their severity is within level, and to the
/// handler in log_cb (FileLogger.Write, for one). perr reports a problem under an id; the report
/// server they were sent to is not part of this repository, so reports are logged, counted in
/// perr_counts and handed to perr_cb (unless log.perr_no_send is set).
/// </summary>
public static class zerr
{
    public enum severity { ALLWAYS, ERROR, WARN, NOTICE, INFO, DEBUG }

    public static severity level = severity.NOTICE;
    public static Action<string> log_cb;
    public static Action<string, object> perr_cb;
    public static readonly Dictionary<string, int> perr_counts = new();

    static void write(severity sev, string msg)
    {
        if (sev > level)
            return;
        var line = $"{DateTime.UtcNow.to_sql_date()} {sev} {msg}";
        Console.Error.WriteLine(line);
        log_cb?.Invoke(line);
    }

    public static void err(string msg) => write(severity.ERROR, msg);
    public static void err(string msg, Exception e) => write(severity.ERROR, msg + ": " + e2s(e));
    public static void warn(string msg) => write(severity.WARN, msg);
    public static void notice(string msg) => write(severity.NOTICE, msg);
    public static void info(string msg) => write(severity.INFO, msg);

    /// <summary>
    /// The exception's type and message, and with bt its stack trace too.
    /// </summary>
    public static string e2s(Exception e, bool bt = false)
    {
        if (e == null)
            return "null";
        return bt ? e.ToString() : e.GetType().Name + ": " + e.Message;
    }

    /// <summary>
    /// Reports problem id with info (an Exception, a string or string[]). The positional flags are
    /// the sending options of the report server, which is not part of this repository: they are
    /// accepted as the callers pass them and play no part here. funnel_mon records the id as a step
    /// of its funnel.
    /// </summary>
    public static void perr(string id, object info = null, object opt1 = null,
        object opt2 = null, bool opt3 = false, bool opt4 = false, bool opt5 = false,
        bool opt6 = false, bool opt7 = false, object opt8 = null, bool opt9 = false,
        Funnel_mon funnel_mon = null)
    {
        var s = info switch {
            null => "",
            Exception e => e2s(e, true),
            IEnumerable<string> a => string.Join(" ", a),
            _ => info.ToString(),
        };
        lock (perr_counts)
            perr_counts[id] = perr_counts.TryGetValue(id, out var n) ? n+1 : 1;
        funnel_mon?.step(id);
        write(severity.ERROR, $"perr {id} {s}");
        if (!log.perr_no_send)
            perr_cb?.Invoke(id, info);
    }

    /// <summary>
    /// Follows the steps of a funnel (the perr ids reported with it) under sp; ms after its start
    /// it logs the steps reached, unless sp has ended by then.
    /// </summary>
    public class Funnel_mon
    {
        public readonly string name;
        public readonly List<string> steps = new();

        public Funnel_mon(Etask sp, string name, int ms)
        {
            this.name = name;
            sp.alarm_(ms, () => notice($"funnel {name}: reached {string.Join(",", steps)}"),
                "funnel_mon");
        }

        public void step(string id)
        {
            lock (steps)
                steps.Add(id);
        }
    }
}

/// <summary>
/// perr_no_send: reports are still logged but no longer handed on (set before the process exits).
/// </summary>
public static class log
{
    public static bool perr_no_send;
}

/*
 * Pairs an exception that reports its message as an error code when built, unless silent, with a
 * browser manager whose calls return Etask handles and whose logging goes to a caller-supplied
 * callback.
 */
using Newtonsoft.Json.Linq;
using util;
using Sys = System;

namespace lorlerio
{
public class DCA_infra_exception: Sys.Exception
{
    public DCA_infra_exception( string msg): base( msg)
    {
        send( msg);
    }

    public DCA_infra_exception( string msg, bool silent = false): base( msg)
    {
        if( silent)
            return;
        send( msg);
    }

    public DCA_infra_exception( Sys.Exception ex, bool silent = false): base( ex.Message, ex)
    {
        if( silent)
            return;
        send( ex.Message);
    }

    protected void send( string msg)
    {
        // Each run of characters other than letters and digits becomes one underscore, then all is
        // lowercased: "Page load failed!" yields ddca_error_page_load_failed_.
        var code = Sys.Text.RegularExpressions.Regex.Replace( msg,
            "[^a-z0-9]+", "_", Sys.Text.RegularExpressions.RegexOptions.IgnoreCase).ToLower();

        zerr.perr( $"ddca_error_{code}");
    }
}

public class Browser_manager
{
    protected Etask sp;
    protected Sys.Action<string> log_cb;

    public Browser_manager( Etask sp, Sys.Action<string> log_cb)
    {
        // Keeps a named child of the given task rather than the task itself.
        this.sp = sp.spawn( Etask.empty, "browser_manager");
        this.log_cb = log_cb;
    }

    protected void log( string msg) { log_cb( msg); }

    public Etask launch( string exe, (int width, int height) screen_size, string user_data_dir)
    {
        return Etask.spawn( null, Etask.empty, "launch");
    }

    public Etask<Browser_vm> new_page()
    {
        return Etask.completed( new Browser_vm());
    }

    public Etask close_page()
    {
        return Etask.spawn( null, Etask.empty, "close_page");
    }
}
}

using System;
using System.Diagnostics;
using System.Security.Principal;

namespace util;

/// <summary>
/// Process and time helpers.
/// </summary>
public static class util
{
    /// <summary>
    /// Whether the user is in the Administrators group, elevated or not (on Windows, through the
    /// elevated token's group list; elsewhere, whether the process runs as root).
    /// </summary>
    public static bool is_user_admin()
    {
        try
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return Environment.UserName == "root";
            using var id = WindowsIdentity.GetCurrent();
            var admins = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            return id.Groups != null && id.Groups.Contains(admins) ||
                new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator);
        }
        catch { return false; }
    }

    /// <summary>
    /// Whether this process runs with administrator rights now.
    /// </summary>
    public static bool is_elevated_proc()
    {
        try
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return Environment.UserName == "root";
            using var id = WindowsIdentity.GetCurrent();
            return new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator);
        }
        catch { return false; }
    }

    static readonly Stopwatch clock = Stopwatch.StartNew();

    /// <summary>
    /// Milliseconds from a fixed point, never going back with the wall clock.
    /// </summary>
    public static long time_monotonic_ms() => clock.ElapsedMilliseconds;
}

/*
 * Declares the Win32 structures, constants, power-setting GUIDs and P/Invoke entry points for
 * window and monitor geometry, process information, service configuration, and power and session
 * notifications. It also keeps the error code of the latest call on each thread. A caller wraps a
 * call's result in one of the win32_err overloads, which store that call's error code. The caller
 * then reads errmsg on the same thread to get the message and the number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace util;

/// <summary>
/// The documented Win32 declarations that Tray, Extensions, service and sys_event call.
/// </summary>
public static class winapi
{
    /// <summary>
    /// Edges in screen pixels as GetWindowRect reports them; right and bottom lie just past the
    /// window, so its width is right - left.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Marshalled as six pointer-sized fields, so the length passed to NtQueryInformationProcess
    /// must be this struct's size in the running process: 24 bytes at 32 bits, 48 at 64 bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESS_BASIC_INFORMATION
    {
        public IntPtr ExitStatus;
        public IntPtr PebBaseAddress;
        public IntPtr AffinityMask;
        public IntPtr BasePriority;
        public IntPtr UniqueProcessId;
        public IntPtr InheritedFromUniqueProcessId;
    }

    public enum PROCESSINFOCLASS : int
    {
        /// <summary>
        /// Zero asks NtQueryInformationProcess to fill a PROCESS_BASIC_INFORMATION.
        /// </summary>
        ProcessBasicInformation = 0,
    }

    /// <summary>
    /// The header of the data of a PBT_POWERSETTINGCHANGE; the setting's value follows it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct POWERBROADCAST_SETTING
    {
        /// <summary>
        /// A 16-byte GUID followed by the 4-byte DataLength; with Pack = 4 the header takes 20
        /// bytes, so the setting's DataLength bytes start at offset 20 of the broadcast's data.
        /// </summary>
        public Guid PowerSetting;
        public uint DataLength;
    }

    public enum POWER_SOURCE : int { AC = 0, DC = 1, HOT = 2 }
    public enum MONITOR_POWER : int { OFF = 0, ON = 1, DIMMED = 2 }
    /// <summary>
    /// There is no member for 1, so casting any other reported value gives an unnamed enum value
    /// that a switch must handle by default.
    /// </summary>
    public enum USER_PRESENCE : int { PRESENT = 0, INACTIVE = 2 }

    public const int WM_POWERBROADCAST = 0x0218;
    public const int PBT_POWERSETTINGCHANGE = 0x8013;
    public const int WM_WTSSESSION_CHANGE = 0x02B1;
    public const int NOTIFY_FOR_THIS_SESSION = 0;
    public const uint SERVICE_QUERY_CONFIG = 0x0001;
    public const uint SERVICE_CHANGE_CONFIG = 0x0002;
    /// <summary>
    /// Passed as a service type, start type or error control to ChangeServiceConfig,
    /// SERVICE_NO_CHANGE leaves that setting as it is, as a null string leaves a string setting.
    /// </summary>
    public const uint SERVICE_NO_CHANGE = 0xffffffff;

    /// <summary>
    /// Each GUID is passed by ref to RegisterPowerSettingNotification and comes back as
    /// PowerSetting in a POWERBROADCAST_SETTING, so a handler tells the settings apart by comparing
    /// against these fields.
    /// </summary>
    public static readonly Guid GUID_ACDC_POWER_SOURCE =
        new("5d3e9a59-e9d5-4b00-a6bd-ff34ff516548");
    public static readonly Guid GUID_BATTERY_PERCENTAGE_REMAINING =
        new("a7ad8041-b45a-4cae-87a3-eecbb468a9e1");
    public static readonly Guid GUID_MONITOR_POWER_ON =
        new("02731015-4510-4526-99e6-e5a17ebd1aea");
    public static readonly Guid GUID_CONSOLE_DISPLAY_STATE =
        new("6fe69556-704a-47a0-8f24-c28d936fda47");
    public static readonly Guid GUID_GLOBAL_USER_PRESENCE =
        new("786e8a1d-b427-4344-9207-09e70bdcbea9");

    /// <summary>
    /// SetLastError = true makes the marshaller save the thread's last error right after the call,
    /// which is what win32_err(IntPtr) and win32_err(bool) read through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter,
        string lpszClass, string lpszWindow);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll")]
    public static extern IntPtr MonitorFromPoint(Point pt, uint dwFlags);

    [DllImport("shcore.dll")]
    public static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX,
        out uint dpiY);

    /// <summary>
    /// Returns an NTSTATUS instead of setting the last error, so its result goes through
    /// win32_err(int).
    /// </summary>
    [DllImport("ntdll.dll")]
    public static extern int NtQueryInformationProcess(IntPtr processHandle,
        PROCESSINFOCLASS processInformationClass, ref PROCESS_BASIC_INFORMATION processInformation,
        int processInformationLength, out int returnLength);

    [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr OpenSCManager(string machineName, string databaseName,
        uint dwAccess);

    [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName,
        uint dwDesiredAccess);

    [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool ChangeServiceConfig(IntPtr hService, uint nServiceType,
        uint nStartType, uint nErrorControl, string lpBinaryPathName, string lpLoadOrderGroup,
        IntPtr lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword,
        string lpDisplayName);

    [DllImport("advapi32.dll", SetLastError = true)]
    public static extern bool CloseServiceHandle(IntPtr hSCObject);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient,
        ref Guid PowerSettingGuid, int Flags);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool UnregisterPowerSettingNotification(IntPtr handle);

    [DllImport("wtsapi32.dll", SetLastError = true)]
    public static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

    [DllImport("wtsapi32.dll", SetLastError = true)]
    public static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

    /// <summary>
    /// One slot per thread: errmsg shows the code that the last win32_err stored on the calling
    /// thread, so it must run on that thread before another win32_err replaces it.
    /// </summary>
    [ThreadStatic] static int last_err;

    /// <summary>
    /// The win32_err overloads hand back the result of a call and keep its error code (the
    /// thread's last Win32 error, or an NTSTATUS itself) for errmsg.
    /// </summary>
    public static int win32_err(int status)
    {
        // Zero is success and clears the stored code; any other status is turned into a Win32
        // error code, and this overload returns that code rather than the status.
        last_err = status == 0 ? 0 : RtlNtStatusToDosError_(status);
        return last_err;
    }

    public static IntPtr win32_err(IntPtr handle)
    {
        // A zero handle marks failure; any other handle clears the stored code.
        last_err = handle == IntPtr.Zero ? Marshal.GetLastWin32Error() : 0;
        return handle;
    }

    public static bool win32_err(bool ok)
    {
        last_err = ok ? 0 : Marshal.GetLastWin32Error();
        return ok;
    }

    [DllImport("ntdll.dll", EntryPoint = "RtlNtStatusToDosError")]
    static extern int RtlNtStatusToDosError(int status);

    static int RtlNtStatusToDosError_(int status)
    {
        // If ntdll.dll or its entry point cannot be loaded the call throws, and the raw status is
        // kept instead of a Win32 code.
        try { return RtlNtStatusToDosError(status); }
        catch (Exception) { return status; }
    }

    /// <summary>
    /// The text of the error the last win32_err kept.
    /// </summary>
    public static string errmsg() => $"{new Win32Exception(last_err).Message} ({last_err})";
}

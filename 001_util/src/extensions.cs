/*
 * Extension helpers for collections, randomness, durations, byte-order reads and writes, process,
 * pipe, string and JSON handling. Slice supports Python-style negative indexes and always returns
 * a new list. Several helpers build on one another: RandSubset copies through Slice, dur_to_str
 * trims its parts with Slice, and the big- and little-endian readers share one routine that
 * reverses bytes depending on the host order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;
#nullable enable

namespace util {

internal static class Extensions {
	// Win32
	public static T ToStructure<T>(this IntPtr ptr) =>
		(T)Marshal.PtrToStructure(ptr, typeof(T));

	public static void InvokeIfRequired(this ISynchronizeInvoke obj, MethodInvoker action) {
		if (obj.InvokeRequired) {
			obj.Invoke(action, new object[0]);
		} else {
			action();
		}
	}

	// Collections
	// slice
	static void fix_idx<T>(IList<T> list, ref int start, ref int end) {
		if (start < 0)
			start = Math.Max(list.Count + start, 0);
        if (end < 0)
			end = Math.Max(list.Count + end, 0);
        if (end > list.Count)
	        end = list.Count;
	}

	static IEnumerable<T> _Slice<T>(this IList<T> list, int start, int end) {
		fix_idx(list, ref start, ref end);
        for (var i=start; i<end; i++)
	        yield return list[i];
	}

	public static List<T> Slice<T>(this IList<T> list, int start, int end) =>
		new(_Slice(list, start, end));

	public static List<T> Slice<T>(this IList<T> list, int start) =>
		Slice(list, start, list.Count);

	public static List<T> Slice<T>(this IList<T> list) =>
		Slice(list, 0, list.Count);

	// random
	public static T RandElm<T>(this T[] arr, int from, int to)
	{
		// A new Random is created on each call.
		var random = new Random();
		return arr[random.Next(from, to)];
	}

	public static T RandElm<T>(this T[] arr) =>
		arr.RandElm(0, arr.Length);

	public static T RandElm<T>(this IEnumerable<T> e)
	{
		var random = new Random();
		return e.ElementAt(random.Next(0, e.Count()));
	}

	public static IEnumerable<T> Randomize<T>(this IEnumerable<T> sequence)
	{
		var rnd = new Random();
		return sequence.OrderBy(x => rnd.Next());
	}

	/// <summary>
	/// Partial Fisher-Yates shuffle on a copy: each slot i below sz swaps with a random slot from i
	/// onward, so the first sz items are distinct picks. sz must not exceed the array length.
	/// </summary>
	public static T[] RandSubset<T>(this T[] arr, int sz)
	{
		var random = new Random();
		var list = arr.Slice();
		for (var i = 0; i < sz; i++)
		{
			var j = random.Next(i, list.Count);
			var t = list[j]; 
            list[j] = list[i];
			list[i] = t;
		}
		return list.Slice(0, sz).ToArray();
	}
	
	// misc
	public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> kvp, out TKey key, out TValue value)
	{
		key = kvp.Key;
		value = kvp.Value;
	}

	// time
	public static string dur_to_str(this long dur, bool week=false, int units=0, string sep="")
	{
		var parts = new List<string>();
		Action<long, string> add_part = (long period, string name) =>
		{
			if (dur < period)
				return;
			var num = (long)Math.Floor(dur / (double)period);
			parts.Add(num + name);
			dur -= num * period;
		};
		
		add_part(31536000000, "y");
		add_part(2592000000, "mo");
		if (week)
			add_part(604800000, "w");
		add_part(86400000, "d");
		add_part(3600000, "h");
		add_part(60000, "min");
		add_part(1000, "s");
		if (dur > 0)
			parts.Add(dur + "ms");

		return parts.Count == 0? "0s" :
			string.Join(sep, parts.Slice(0, units != 0? units : parts.Count));
	}
	
	// enum
	public static string enum_str<T>(this int v) where T : struct, IConvertible
	{
	    if (!typeof(T).IsEnum)
	        throw new ArgumentException("T must be an enumerated type");

	    // Enum.GetName returns null when v matches no member.
	    return Enum.GetName(typeof(T), v);
	}

	// hex
	public static string to_hex(this int v) =>
		"0x" + v.ToString("X");

	// bytes
	static int read32(byte[] buf, int offset, bool reverse)
	{
        var bytes = new byte[4];
        bytes[0] = buf[offset];
        bytes[1] = buf[offset+1];
        bytes[2] = buf[offset+2];
        bytes[3] = buf[offset+3];
        if (reverse)
	        Array.Reverse(bytes);
        return BitConverter.ToInt32(bytes, 0);
	}
	
	/// <summary>
	/// Reads the bytes most significant first on any host, so bytes 00 00 01 02 give 258. The le
	/// variants read them the other way round.
	/// </summary>
	public static int read32be(this byte[] buf, int offset=0) =>
		read32(buf, offset, BitConverter.IsLittleEndian);

	public static int read32le(this byte[] buf, int offset=0) =>
		read32(buf, offset, !BitConverter.IsLittleEndian);

    static UInt16 read16(byte[] buf, int offset, bool reverse)
    {
        var bytes = new byte[2];
        bytes[0] = buf[offset];
        bytes[1] = buf[offset + 1];
        if (reverse)
	        Array.Reverse(bytes);
        return BitConverter.ToUInt16(bytes, 0);
    }

    public static UInt16 read16be(this byte[] buf, int offset=0) =>
    	read16(buf, offset, BitConverter.IsLittleEndian);

    public static UInt16 read16le(this byte[] buf, int offset=0) =>
        read16(buf, offset, !BitConverter.IsLittleEndian);

	/// <summary>
	/// Stores the value most significant byte first whichever branch runs, and returns the same
	/// buffer so calls can be chained.
	/// </summary>
	public static byte[] write32be(this byte[] buf, int offset, UInt32 value)
    {
    	if (BitConverter.IsLittleEndian) {
    		buf[offset] = (byte)(value >> 24);
		    buf[offset+1] = (byte)(value >> 16);
		    buf[offset+2] = (byte)(value >> 8);
		    buf[offset+3] = (byte)(value >> 0);

    	} else {
    		buf[offset+3] = (byte)(value >> 0);
		    buf[offset+2] = (byte)(value >> 8);
		    buf[offset+1] = (byte)(value >> 16);
		    buf[offset] = (byte)(value >> 24);
    	}
		return buf;
    }

    public static byte[] write16be(this byte[] buf, int offset, UInt16 value)
    {
    	if (BitConverter.IsLittleEndian) {
		    buf[offset] = (byte)(value >> 8);
		    buf[offset+1] = (byte)(value >> 0);
    	} else {
		    buf[offset+1] = (byte)(value >> 0);
		    buf[offset] = (byte)(value >> 8);
    	}
		return buf;
    }

	// process
	public static Process? Parent(this Process process)
	{
		// Reads the parent id from the process basic information. It throws on a query error and
		// returns null when that id no longer names a running process.
		var basic = new winapi.PROCESS_BASIC_INFORMATION();
		var rc = winapi.NtQueryInformationProcess(
			process.Handle, winapi.PROCESSINFOCLASS.ProcessBasicInformation, ref basic,
			Marshal.SizeOf(basic), out var _);
        var err = winapi.win32_err(rc);
		if (err != 0)
			throw new Win32Exception(err);
		try {
			return Process.GetProcessById(basic.InheritedFromUniqueProcessId.ToInt32());
		} catch {}
		return null;
	}

	// encoding
	public static string GetString(this byte[] buf) =>
		Encoding.UTF8.GetString(buf);

	// pipes
	public static async Task WaitForConnectionAsync(this NamedPipeServerStream pipe, CancellationToken token)
    {
        var promise = new TaskCompletionSource<bool>();
    	if (token.IsCancellationRequested)
    		return;
        // Cancelling closes the pipe, so the pending wait ends with ObjectDisposedException and
        // the task becomes cancelled.
        using var ctr = token.Register(pipe.Close);
        pipe.BeginWaitForConnection((ar) =>
        {
            try {
                pipe.EndWaitForConnection(ar);
                promise.TrySetResult(true);
            } catch (ObjectDisposedException) {
                promise.TrySetCanceled();
            } catch (Exception e) {
                promise.TrySetException(e);
            }
        }, null);
        await promise.Task;
    }

    // date & time
    public static string to_string(this DateTime dt, string format) =>
    	dt.ToString(format, CultureInfo.InvariantCulture);

	public static string to_sql_date(this DateTime dt) =>
    	dt.to_string("yyyy.MM.dd HH:mm:ss.fff");

	public static long toMilliseconds(this TimeSpan ts) =>
		(long)Math.Round(ts.TotalMilliseconds);

	// strings
	public static string encode(this string s)
	{
		var b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        var idx = b64.IndexOf('=');
        var len = b64.Length;
        return idx == -1? b64.Substring(3)+b64.Substring(0, 3) :
        	b64.Substring(3, idx-3) + b64.Substring(0, 3) + b64.Substring(idx);
	}

	/// <summary>
	/// Undoes encode by moving the 3 characters before the padding back to the front, and returns
	/// null when the result is not valid Base64.
	/// </summary>
	public static string? decode(this string s)
	{
		var idx = s.IndexOf('=');
        var len = s.Length;
        var enc = idx == -1? s.Substring(len-3) + s.Substring(0, len-3) :
        	s.Substring(idx-3, 3) + s.Substring(0, idx-3) + s.Substring(idx);
	    try {
	    	return Encoding.UTF8.GetString(Convert.FromBase64String(enc));
	    } catch {}
	    return null;
	}

	// json
	public static bool IsNullOrZero(this int? num) => num is null or 0;

	public static bool IsDefault<T>(this T value) where T : struct
	{
	    return value.Equals(default(T));
	}

	/// <summary>
	/// Walks all nested containers and removes matching properties at every level. Removal happens
	/// after the loop because the children are being enumerated, and the same token is changed in
	/// place and returned.
	/// </summary>
	public static JToken? RemoveFields(this JToken? token, params string[] fields)
	{
	  	if (token is not JContainer container)
	  		return token;

	  	var remove = new List<JToken>();
		foreach (var el in container.Children())
		{
			if (el is JProperty {Name: var name} && fields.Contains(name))
				remove.Add(el);
			el.RemoveFields(fields);
		}

		foreach (var t in remove)
			t.Remove();
		return token;
	}

	// bool
	public static int AsInt(this bool val) =>
		val ? 1 : 0;
	
	// strings
	public static bool IsNullOrEmpty(this string? s) =>
		string.IsNullOrEmpty(s);

	// WMI
	public static bool HasProperty(this ManagementBaseObject obj, string propertyName) =>
		obj.Properties.Cast<PropertyData>().Any(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
}

}

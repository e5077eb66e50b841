/*
 * Small wrappers over Marshal for unmanaged HGlobal memory; Alloc(IntPtr) takes the pointer value
 * as the byte count.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.InteropServices;

namespace util {
internal static class MarshalExt
{
    public static int SizeOf<T>() =>
        Marshal.SizeOf(typeof(T));

    public static IntPtr Alloc<T>() =>
        Marshal.AllocHGlobal(SizeOf<T>());

    public static IntPtr Alloc(IntPtr ptr) =>
        Marshal.AllocHGlobal(ptr);

    public static IntPtr Alloc(object o) =>
        Marshal.AllocHGlobal(Marshal.SizeOf(o));

    /// <summary>
    /// Nulls the caller's pointer, so a second Free on the same variable does nothing.
    /// </summary>
    public static void Free(ref IntPtr ptr) {
        if (ptr != IntPtr.Zero)
            Marshal.FreeHGlobal(ptr);
        ptr = IntPtr.Zero;
    }
}

}

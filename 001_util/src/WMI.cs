/*
 * Runs a WMI query and hands each result object to a callback. Each item is disposed even if the
 * callback throws.
 */
using System;
using System.Management;

namespace util;

internal class WMI
{
    public static void Query(string query, Action<ManagementBaseObject> itemCb)
    {
        using var searcher = new ManagementObjectSearcher(new ObjectQuery(query));
        foreach (ManagementBaseObject item in searcher.Get())
        {
            try
            {
                itemCb(item);
            }
            finally
            {
                // Disposal sits in finally so an exception from the callback cannot leave the item
                // undisposed.
                item.Dispose();
            }
        }
    }
}

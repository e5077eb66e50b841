/*
 * Reads hardware details through WMI queries. Memory, CPU and GPU data are each read by one method
 * and packed into records. Each method logs a failure and rethrows it, so callers still see the
 * exception. A method also fails when its query returns no rows. GetMachineInfo runs the three
 * queries in turn, CPU, then memory, then GPU. If any of them throws, no MachineInfo is returned.
 */
using System;
using System.Collections.Generic;
using System.Management;
using static util.Exceptions;

namespace util;

internal class Machine
{
    const string NotAvailable = "";

    public static MachineInfo.MemoryInfo GetMemoryInfo()
    {
        try
        {
            MachineInfo.MemoryInfo info = null;
#pragma warning disable CA1416
            // The callback runs once per returned row and replaces info each time, so with several
            // rows the last one wins.
            WMI.Query($"SELECT * FROM CIM_OperatingSystem", delegate (ManagementBaseObject item)
            {
                info = new MachineInfo.MemoryInfo()
                {
                    AvailableMemory = (ulong)item["FreePhysicalMemory"],
                    TotalMemory = (ulong)item["TotalVisibleMemorySize"],
                };
            });
#pragma warning restore CA1416

            // Info is still null only when the query returned no rows.
            if (info == null)
                throw new EmptyResultException();

            return info;
        }
        catch (Exception e)
        {
            // The error is logged before rethrowing, so logging does not swallow it.
            zerr.err("Failed to query Memory Info", e);
            throw;
        }
    }
    /// <summary>
    /// Reads one property and converts it to T. It returns defaultValue when the property is null,
    /// absent, or not convertible, so a single bad field never fails a whole query.
    /// </summary>
    public static T GetManagementBaseObjectValue<T>(ManagementBaseObject item, string propertyName, T defaultValue = default)
    {
        try
        {
            var val = item[propertyName];

            if (val == null)
                return defaultValue;

            // Convert.ChangeType handles WMI's numeric types. For example, a ushort property read
            // as uint widens instead of failing the way an unboxing cast would.
            return (T)Convert.ChangeType(val, typeof(T));
        }
        catch
        {
            return defaultValue;
        }
    }

    public static MachineInfo.CPUInfo GetCPUInfo()
    {
        try
        {
            MachineInfo.CPUInfo info = null;

#pragma warning disable CA1416
            // As with memory, each processor row overwrites info, so on a multi-socket machine
            // only the last processor's values are returned.
            WMI.Query($"SELECT * FROM Win32_Processor", delegate (ManagementBaseObject item)
            {
                info = new MachineInfo.CPUInfo()
                {
                    CurrentClockSpeed = GetManagementBaseObjectValue<uint>(item, "CurrentClockSpeed"),
                    MaxClockSpeed = GetManagementBaseObjectValue<uint>(item, "MaxClockSpeed"),
                    Manufacturer = GetManagementBaseObjectValue<string>(item, "Manufacturer"),
                    Name = GetManagementBaseObjectValue<string>(item, "Name"),
                    ThreadCount = GetManagementBaseObjectValue<uint>(item, "ThreadCount"),
                    NumberOfCores = GetManagementBaseObjectValue<uint>(item, "NumberOfCores"),
                    NumberOfEnabledCores = GetManagementBaseObjectValue<uint>(item, "NumberOfEnabledCore"),
                    NumberOfLogicalProcessors = GetManagementBaseObjectValue<uint>(item, "NumberOfLogicalProcessors"),
                    LoadPercentage = GetManagementBaseObjectValue<ushort>(item, "LoadPercentage"),
                };
            });
#pragma warning restore CA1416

            if (info == null)
                throw new EmptyResultException("Empty result");

            return info;
        }
        catch (Exception e)
        {
            zerr.err("Failed to query CPU Info", e);
            throw;
        }
    }

    public static List<MachineInfo.GPUInfo> GetGPUInfo()
    {
        try
        {
            List<MachineInfo.GPUInfo> info = new List<MachineInfo.GPUInfo>();

#pragma warning disable CA1416
            // Unlike the CPU query, every video controller row is kept, one GPUInfo per adapter.
            WMI.Query($"SELECT * FROM Win32_VideoController", delegate (ManagementBaseObject item) {
                var gpu = new MachineInfo.GPUInfo();

                // String fields are set only when the property exists. Otherwise they stay null.
                if (item.HasProperty("AdapterCompatibility"))
                    gpu.AdapterCompatibility = (string)item["AdapterCompatibility"];

                if (item.HasProperty("Description"))
                    gpu.Description = (string)item["Description"];

                if (item.HasProperty("Name"))
                    gpu.Name = (string)item["Name"];

                // AdapterRAM is also skipped when its value is null, which leaves it at 0.
                // Convert.ToUInt64 accepts whatever integer type WMI returns.
                if (item.HasProperty("AdapterRAM") && item["AdapterRAM"] != null)
                    gpu.AdapterRAM = Convert.ToUInt64(item["AdapterRAM"]);

                info.Add(gpu);
            });
#pragma warning restore CA1416

            // An empty list is treated as a failure, the same as a null result in the other
            // queries.
            if (info.Count == 0)
                throw new EmptyResultException("Empty result");

            return info;
        }
        catch (Exception e)
        {
            zerr.err("Failed to query GPU Info", e);
            throw;
        }
    }

    public static MachineInfo GetMachineInfo()
    {
        // The initializers run in order, CPU, then Memory, then GPU. An exception in any of them
        // propagates out of this method unchanged.
        return new MachineInfo()
        {
            CPU = GetCPUInfo(),
            Memory = GetMemoryInfo(),
            GPU = GetGPUInfo(),
        };
    }

    public record MachineInfo
    {
        public record CPUInfo
        {
            public string Name;
            public string Manufacturer;
            // The maximum frequency of the processor, in MHz
            public uint MaxClockSpeed;
            // The current frequency of the processor, in MHz
            public uint CurrentClockSpeed;
            public uint NumberOfCores;
            public uint NumberOfEnabledCores;
            // The number of logical processors for the current instance of the processor
            public uint NumberOfLogicalProcessors;
            // Number of active threads of the current instance of the processor
            public uint ThreadCount;
            // Percentage of the CPU currently operating
            public ushort LoadPercentage;
        }
        public record MemoryInfo
        {
            public UInt64 TotalMemory;
            public UInt64 AvailableMemory;
        }
        public record GPUInfo
        {
            public string Name;
            public string AdapterCompatibility;
            public string Description;
            public UInt64 AdapterRAM;
        }

        public CPUInfo CPU;
        public MemoryInfo Memory;
        public List<GPUInfo> GPU;
    }
}

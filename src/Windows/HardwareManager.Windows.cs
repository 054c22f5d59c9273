/*
 * Supplies Windows hardware strings by querying WMI through ManagementObjectInfo: MAC addresses of
 * physical network adapters, the baseboard model plus serial number, and a processor identifier
 * with a descriptive fallback. Each query's wrapper is disposed by a using block before its method
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Lanlafen.SDKLicense.Windows
{
    internal class HardwareManagerWindows : HardwareManager
    {
        protected override string GetNetworkId()
        {
            var macAddresses = new List<string>();

            using (var managementObjectInfo = ManagementObjectInfo.ByName("Win32_NetworkAdapter")) {
                foreach (ManagementBaseObject managementObject in managementObjectInfo) {
                    var physicalAdapter = managementObject["PhysicalAdapter"];
                    // A missing or non-boolean PhysicalAdapter value counts as not physical, so
                    // that adapter is skipped.
                    if (physicalAdapter is bool isPhysical && isPhysical) {
                        var macAddress = managementObject["MacAddress"];
                        if (macAddress != null) {
                            var addr = macAddress.ToString();
                            if (!string.IsNullOrEmpty(addr)) {
                                macAddresses.Add(addr);
                            }
                        }
                    }
                }
            }
            switch (macAddresses.Count) {
                case 0:
                    return string.Empty;
                case 1:
                    return macAddresses[0];
                default:
                    // Sorting makes the result independent of WMI enumeration order: adapters
                    // reported as "B" then "A" give "A;B".
                    macAddresses.Sort();
                    return string.Join(";", macAddresses);
            }
        }

        protected override string GetMotherboardId()
        {
            using (var managementObjectInfo = ManagementObjectInfo.ByName("Win32_BaseBoard")) {
                return managementObjectInfo.Get("Model", "SerialNumber");
            }
        }

        protected override string GetCpuId()
        {
            using (var managementObjectInfo = ManagementObjectInfo.ByName("Win32_Processor")) {
                // UniqueId wins when any instance has it, otherwise ProcessorId. Only if both are
                // empty does the first of Name or Manufacturer, followed by MaxClockSpeed, get
                // used, e.g. "CPU X" plus "3000" gives "CPU X3000".
                var value = managementObjectInfo.GetFirst("UniqueId", "ProcessorId");
                if (string.IsNullOrEmpty(value)) {
                    value = managementObjectInfo.GetFirst("Name","Manufacturer") +
                            managementObjectInfo.Get("MaxClockSpeed");
                }
                return value;
            }
        }


    }
}

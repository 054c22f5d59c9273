/*
 * Supplies Linux hardware strings from system files: CPU identity lines from /proc/cpuinfo,
 * /etc/machine-id and the eth0 MAC address; a missing file throws and aborts the whole hardware
 * ID.
 */
using System.Text;
using System.IO;

namespace Lanlafen.SDKLicense.Windows
{
    internal class HardwareManagerLinux : HardwareManager
    {
        protected override string GetCpuId()
        {
            var ret = new StringBuilder();
            var lines = File.ReadAllLines("/proc/cpuinfo");
            foreach (var line in lines) {
                // The prefix "model" also matches "model name" lines, and matching lines from
                // every processor block are joined without separators.
                if (line.StartsWith("vendor_id")||
                    line.StartsWith("cpu family")||
                    line.StartsWith("model")||
                    line.StartsWith("stepping")
                    ) {
                    ret.Append(line);
                }
            }
            return ret.ToString();
        }

        protected override string GetMotherboardId()
        {
            return File.ReadAllText("/etc/machine-id");
        }

        protected override string GetNetworkId()
        {
            return File.ReadAllText("/sys/class/net/eth0/address");
        }
    }
}

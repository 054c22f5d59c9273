/*
 * Builds a platform-specific hardware fingerprint: GetHardwareId picks the Windows or Linux
 * subclass at run time, collects its CPU, motherboard and network strings as three labeled lines,
 * and returns the MD5 hash of that text as Base64. Subclasses supply only the three getters.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Lanlafen.SDKLicense.Windows
{
    internal abstract class HardwareManager
    {
        /// <summary>
        /// Возвращает Id CPU
        /// </summary>
        /// <returns></returns>
        protected abstract string GetCpuId();

        /// <summary>
        /// Возвращает Id материнской платы
        /// </summary>
        /// <returns></returns>
        protected abstract string GetMotherboardId();
        
        /// <summary>
        /// Возвращает Id сетевой карты
        /// </summary>
        /// <returns></returns>
        protected abstract string GetNetworkId();

        /// <summary>
        /// The labels, their order and the line endings all feed the hash, so changing any of them
        /// changes every machine's ID.
        /// </summary>
        private string GetHardwareIdInternal()
        {
            var ret = new StringBuilder();
            ret.AppendLine($"CPU:{GetCpuId()}");
            ret.AppendLine($"MotherBoard:{GetMotherboardId()}");
            ret.AppendLine($"Network:{GetNetworkId()}");
            return ret.ToString();
        }

        internal static string GetHardwareId()
        {
            HardwareManager hwManager;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) {
                hwManager = new HardwareManagerWindows();
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) {
                hwManager = new HardwareManagerLinux();
            }
            else {
                throw new PlatformNotSupportedException();
            }
            var hwStrings = hwManager.GetHardwareIdInternal();
            var md5 = MD5.Create();
            // The text is hashed as UTF-16 little-endian bytes; the 16-byte digest always encodes
            // to 24 Base64 characters ending in "==".
            return Convert.ToBase64String(md5.ComputeHash(Encoding.Unicode.GetBytes(hwStrings)));
        }
    }
}

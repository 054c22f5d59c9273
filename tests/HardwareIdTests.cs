/*
 * Checks that the hardware ID is 24 Base64 characters decoding to 16 bytes, and that repeated
 * calls return it unchanged.
 */
using System;
using Xunit;

namespace Lanlafen.SDKLicense.Tests
{
    public class HardwareIdTests
    {
        [Fact]
        public void IdIsStableBase64OfAnMd5Digest()
        {
            var id = LicenseManager.GetHardwareID();

            Assert.Equal(24, id.Length);
            Assert.Equal(16, Convert.FromBase64String(id).Length);
            Assert.Equal(id, LicenseManager.GetHardwareID());
        }
    }
}

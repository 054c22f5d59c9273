/*
 * Tests signature checks and Validate on licenses signed by TestLicense: a signed license passes
 * with its own public key and fails with another key, after an edit, or unsigned. Validate must
 * accept a current period and a license with no dates, and reject an expired, not-yet-active or
 * wrongly signed license with the matching message.
 */
using System;
using System.Security.Cryptography;
using Xunit;

namespace Lanlafen.SDKLicense.Tests
{
    public class SignatureTests
    {
        /// <summary>
        /// A second key made at run time, whose public half cannot verify signatures made with
        /// TestLicense.Key.
        /// </summary>
        private static readonly string OtherKey = RSA.Create(2048).ToXmlString(false);

        [Fact]
        public void SignedLicensePassesWithItsKey()
        {
            var license = LicenseManager.GetLicenseInfo(TestLicense.Signed());

            Assert.True(license.IsSignatureCorrect(TestLicense.PublicKey));
        }

        [Fact]
        public void SignatureFailsWithOtherKeyChangedContentOrNoSignature()
        {
            var signed = TestLicense.Signed();
            // Changing Seats after signing alters the digested content, so verification with the
            // right key must fail.
            var changed = LicenseManager.GetLicenseInfo(signed.Replace("Seats=\"5\"", "Seats=\"50\""));

            Assert.False(LicenseManager.GetLicenseInfo(signed).IsSignatureCorrect(OtherKey));
            Assert.False(changed.IsSignatureCorrect(TestLicense.PublicKey));
            Assert.False(LicenseManager.GetLicenseInfo(TestLicense.Unsigned()).IsSignatureCorrect(TestLicense.PublicKey));
        }

        [Fact]
        public void ValidLicensePasses()
        {
            LicenseManager.GetLicenseInfo(TestLicense.Signed()).Validate(TestLicense.PublicKey);
            // An empty period removes the Period element, so the license has no dates and must
            // still pass.
            LicenseManager.GetLicenseInfo(TestLicense.Signed("")).Validate(TestLicense.PublicKey);
        }

        [Theory]
        [InlineData("<Period ExpirationDate=\"2020-01-01T00:00:00Z\" />", false, "Срок действия лицензии истек")]
        [InlineData("<Period ActivationDate=\"2120-01-01T00:00:00Z\" />", false, "Срок действия лицензии еще не начался")]
        [InlineData("<Period ExpirationDate=\"2020-01-01T00:00:00Z\" />", true, "Неверная подпись лицензии")]
        public void InvalidLicenseThrowsItsMessage(string period, bool otherKey, string message)
        {
            var license = LicenseManager.GetLicenseInfo(TestLicense.Signed(period));

            var error = Assert.Throws<Exception>(() => license.Validate(otherKey ? OtherKey : TestLicense.PublicKey));
            Assert.Equal(message, error.Message);
        }
    }
}

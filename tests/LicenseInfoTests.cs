/*
 * Tests that license XML becomes a LicenseInfo: every field from text, matching results from the
 * XDocument, XElement and stream overloads, errors when a required part is missing or the root is
 * wrong, and parameter lookup in any case. Input comes from TestLicense.Unsigned, sometimes with
 * one fragment cut out by string replacement, so these tests depend on that text's exact spelling.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Lanlafen.SDKLicense.Tests
{
    public class LicenseInfoTests
    {
        /// <summary>
        /// Packs the six compared values into a value tuple, which compares element by element, so
        /// one Assert.Equal checks all of them for each overload.
        /// </summary>
        private static object Fields(LicenseInfo license)
        {
            return (license.LicenseType, license.ProductName, license.ActivationDate, license.ExpirationDate,
                    license.SerialNumber, license["Seats"]);
        }

        [Fact]
        public void ReadsEveryFieldFromText()
        {
            var license = LicenseManager.GetLicenseInfo(TestLicense.Unsigned());

            Assert.Equal("Pro", license.LicenseType);
            Assert.Equal("Editor", license.ProductName);
            Assert.Equal(new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero), license.ActivationDate);
            // DateTimeOffset equality compares instants, so this holds for 2119-12-31T21:00Z
            // whatever offset the parsed value carries.
            Assert.Equal(new DateTimeOffset(2120, 1, 1, 0, 0, 0, TimeSpan.FromHours(3)), license.ExpirationDate);
            Assert.Equal(Guid.Parse(TestLicense.Serial), license.SerialNumber);
            Assert.Equal("5", license["Seats"]);
        }

        [Fact]
        public void OtherOverloadsReadTheSame()
        {
            var text = TestLicense.Unsigned();
            var expected = Fields(LicenseManager.GetLicenseInfo(text));

            Assert.Equal(expected, Fields(LicenseManager.GetLicenseInfo(XDocument.Parse(text))));
            Assert.Equal(expected, Fields(LicenseManager.GetLicenseInfo(XElement.Parse(text))));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text))) {
                Assert.Equal(expected, Fields(LicenseManager.GetLicenseInfo(stream)));
            }
        }

        [Theory]
        [InlineData(" Type=\"Pro\"")]
        [InlineData(" Product=\"Editor\"")]
        [InlineData("<SerialNumber>" + TestLicense.Serial + "</SerialNumber>")]
        public void MissingRequiredPartThrows(string part)
        {
            // Replace with an empty string removes the one attribute or element, leaving the rest
            // of the license well formed.
            var text = TestLicense.Unsigned().Replace(part, "");

            Assert.Throws<ArgumentException>(() => LicenseManager.GetLicenseInfo(text));
        }

        [Fact]
        public void DocumentWithOtherRootThrows()
        {
            // Replace changes both the opening and the closing tag, so the XML still parses but
            // its root is License instead of LicenseKey.
            var document = XDocument.Parse(TestLicense.Unsigned().Replace("LicenseKey", "License"));

            // Assert.Throws matches the exact type, so this pins ArgumentNullException, unlike the
            // ArgumentException expected from the text overload.
            Assert.Throws<ArgumentNullException>(() => LicenseManager.GetLicenseInfo(document));
        }

        [Fact]
        public void ParameterIsFoundInAnyCase()
        {
            var license = LicenseManager.GetLicenseInfo(TestLicense.Unsigned());

            Assert.True(license.Has("seats"));
            Assert.Equal("5", license["sEaTs"]);
        }

        [Fact]
        public void MissingParameterThrowsNamingIt()
        {
            var license = LicenseManager.GetLicenseInfo(TestLicense.Unsigned());

            Assert.False(license.Has("Users"));
            // Assert.Throws<Exception> accepts only the base Exception type itself, not a
            // subclass, and the message is compared in full.
            var error = Assert.Throws<Exception>(() => license["Users"]);
            Assert.Equal("Параметр Users не найден", error.Message);
        }
    }
}

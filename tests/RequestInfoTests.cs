/*
 * Tests the license request from RequestLicense: its root name, Type attribute, SerialNumber
 * element and Parameters attributes, the absence of optional elements when nothing is set, and
 * that saving to a file or a stream writes the same XML that ToString returns.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Lanlafen.SDKLicense.Tests
{
    public class RequestInfoTests
    {
        [Fact]
        public void RequestCarriesTypeSerialNumberAndParameters()
        {
            var request = LicenseManager.RequestLicense("Pro");
            request.SerialNumber = Guid.Parse(TestLicense.Serial);
            request.Parameters["HardwareID"] = "abc";

            // Parsing the ToString text back checks that it is well-formed XML as well as checking
            // its contents.
            var xml = XElement.Parse(request.ToString());

            Assert.Equal("LicenseRequest", xml.Name.LocalName);
            Assert.Equal("Pro", xml.Attribute("Type").Value);
            Assert.Equal(TestLicense.Serial, xml.Element("SerialNumber").Value);
            Assert.Equal("abc", xml.Element("Parameters").Attribute("HardwareID").Value);
        }

        [Fact]
        public void EmptyRequestHasNoSerialNumberOrParameters()
        {
            // With no serial number or parameters set, both elements are left out rather than
            // written empty.
            var xml = LicenseManager.RequestLicense("Pro").GetXElement();

            Assert.Null(xml.Element("SerialNumber"));
            Assert.Null(xml.Element("Parameters"));
        }

        [Fact]
        public void SavedRequestReadsBackTheSame()
        {
            var request = LicenseManager.RequestLicense("Pro");
            // An int value is accepted here; the round trip compares serialized text, so only its
            // string form matters.
            request.Parameters["Seats"] = 5;
            var file = Path.GetTempFileName();
            try {
                request.Save(file);
                using (var stream = new MemoryStream()) {
                    request.Save(stream);
                    stream.Position = 0;
                    // Reloading and re-serializing makes the comparison independent of the
                    // declaration and whitespace that Save writes.
                    Assert.Equal(request.ToString(), XElement.Load(stream).ToString());
                }
                Assert.Equal(request.ToString(), XElement.Load(file).ToString());
            }
            finally {
                // GetTempFileName creates the file on disk, so it is deleted here even when an
                // assertion fails.
                File.Delete(file);
            }
        }
    }
}

/*
 * Produces the license XML used by the tests, either unsigned or carrying an enveloped XML-DSig
 * signature made with one RSA key shared by the whole test run.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Lanlafen.SDKLicense.Tests
{
    /// <summary>
    /// Builds license texts and signs them as a licence issuer does, with a key pair made at run time.
    /// </summary>
    internal static class TestLicense
    {
        public const string Serial = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
        /// <summary>
        /// ExpirationDate carries a +03:00 offset so that the tests cover an offset other than
        /// zero.
        /// </summary>
        public const string CurrentPeriod =
            "<Period ActivationDate=\"2020-01-01T00:00:00+00:00\" ExpirationDate=\"2120-01-01T00:00:00+03:00\" />";

        public static readonly RSA Key = RSA.Create(2048);
        /// <summary>
        /// Exports only the public parameters as RSA key XML, the form that IsSignatureCorrect and
        /// Validate take.
        /// </summary>
        public static string PublicKey => Key.ToXmlString(false);

        public static string Unsigned(string period = CurrentPeriod)
        {
            return "<LicenseKey Type=\"Pro\" Product=\"Editor\">" + period +
                   "<SerialNumber>" + Serial + "</SerialNumber><Parameters Seats=\"5\" /></LicenseKey>";
        }

        public static string Signed(string period = CurrentPeriod)
        {
            var document = new XmlDocument();
            document.LoadXml(Unsigned(period));
            var signedXml = new SignedXml(document) { SigningKey = Key };
            // An empty URI references the whole document, and the enveloped transform leaves the
            // Signature element out of the digest, so the signature can then sit inside the
            // content it signs.
            var reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            // ImportNode brings the signature into this document so it can become the last child
            // of LicenseKey.
            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            return document.OuterXml;
        }
    }
}

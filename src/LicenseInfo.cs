/*
 * Turns a license XML element into typed properties and a case-insensitive parameter map, and
 * checks it before use. The internal constructor, reached through LicenseManager, reads the
 * required Type and Product attributes and SerialNumber element, the optional Period dates and the
 * Parameters attributes, and keeps the element's text. IsSignatureCorrect reloads that text and
 * verifies its signature with an RSA public key. Validate calls IsSignatureCorrect first and then
 * checks the activation and expiration window against the current time.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Lanlafen.SDKLicense
{
    /// <summary>
    /// Содержит данные лицензии
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// Keys are stored upper-cased with the invariant culture, so the indexer and Has find
        /// "maxUsers" and "MAXUSERS" alike.
        /// </summary>
        private readonly Dictionary<string, string> parameters;
        /// <summary>
        /// Serialized form of the source element, parsed again on each signature check instead of
        /// being kept as a tree.
        /// </summary>
        private readonly string licenseText;

        /// <summary>
        /// Тип лицензии
        /// </summary>
        public string LicenseType { get; private set; }

        /// <summary>
        /// Название лицензируемого продукта
        /// </summary>
        public string ProductName { get; private set; }

        /// <summary>
        /// Дата активации
        /// </summary>
        public DateTimeOffset? ActivationDate { get; private set; }

        /// <summary>
        /// Дата окончания действия
        /// </summary>
        public DateTimeOffset? ExpirationDate { get; private set; }

        /// <summary>
        /// Серийный номер
        /// </summary>
        public Guid SerialNumber { get; private set; }

        /// <summary>
        /// Доступ к параметрам лицензии
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string this[string name] {
            get {
                // Upper-casing here matches how the constructor stored keys; a missing name throws
                // instead of returning null, so callers that may lack a parameter should test with
                // Has first.
                var key = name.ToUpperInvariant();
                if (parameters.TryGetValue(key, out var value)) {
                    return value;
                }
                else {
                    throw new Exception(string.Format(Properties.Resources.Parameter0IsNotFound, name));
                }
            }
        }

        /// <summary>
        /// Наличие параметра в лицензии
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Has(string name)
        {
            return parameters.ContainsKey(name.ToUpperInvariant());
        }

        /// <summary>
        /// Проверка ЭП
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public bool IsSignatureCorrect(string publicKey)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(licenseText);

            var rsaKey = new System.Security.Cryptography.RSACryptoServiceProvider(2048); // создаем ключ
            // FromXmlString replaces the key created above with the RSAKeyValue XML in publicKey,
            // so the key actually used is the imported one and not the 2048-bit one.
            rsaKey.FromXmlString(publicKey);

            var signedXml = new System.Security.Cryptography.Xml.SignedXml(xmlDocument);
            var nodeList = xmlDocument.GetElementsByTagName("Signature");

            if (nodeList.Count != 1)
                return false;

            signedXml.LoadXml((XmlElement)nodeList[0]); // загружаем узел подписи в объект SignedXml

            // подпись должна охватывать весь документ лицензии
            var references = signedXml.SignedInfo.References;
            if (references.Count == 0)
                return false;
            foreach (System.Security.Cryptography.Xml.Reference reference in references) {
                // An empty URI means the reference covers the whole containing document; a null
                // URI or a fragment such as "#data" would cover only part of it, so any such
                // reference rejects the license.
                if (reference.Uri == null || reference.Uri.Length != 0)
                    return false;
            }

            // This is reached only when every reference points at the whole document; the result
            // depends on both the reference digests and the RSA signature value.
            return signedXml.CheckSignature(rsaKey); // проверяем ключом подпись
        }

        /// <summary>
        /// Полная проверка корректности лицензии для использования
        /// </summary>
        /// <param name="publicKey"></param>
        /// <exception cref="Exception"></exception>
        public void Validate(string publicKey)
        {
            if (!IsSignatureCorrect(publicKey))
                throw new Exception(Properties.Resources.IncorrectSignature);
            // Both bounds use this one instant, and only a strictly later activation or a strictly
            // earlier expiration throws, so a bound equal to now passes.
            var now = DateTimeOffset.Now;
            if (ActivationDate.HasValue) {
                if (ActivationDate.Value > now) {
                    throw new Exception(Properties.Resources.LicensePeriodIsNotStartedYet);
                }
            }
            if (ExpirationDate.HasValue) {
                if (ExpirationDate.Value < now) {
                    throw new Exception(Properties.Resources.LicenseIsExpired);
                }
            }
        }

        internal LicenseInfo(XElement license) {
            if (license == null)
                throw new ArgumentNullException(nameof(license));

            licenseText = license.ToString();

            var licenseType = license.Attribute("Type")?.Value;
            if(licenseType==null)
                throw new ArgumentException("Attribute Type must be present");

            LicenseType = licenseType; 

            var productName = license.Attribute("Product")?.Value;
            if (productName == null)
                throw new ArgumentException("Attribute Product must be present");
            ProductName = productName;
            ActivationDate = null;
            ExpirationDate = null;

            var xPeriod = license.Element("Period");
            if (xPeriod != null) {
                var xActivationDate=xPeriod.Attribute("ActivationDate");
                if (xActivationDate != null) {
                    // DateTimeOffset.Parse uses the current culture and throws FormatException on
                    // bad text; a value without an offset is taken in the local time zone.
                    ActivationDate=DateTimeOffset.Parse(xActivationDate.Value);
                }
                var xExpirationDate = xPeriod.Attribute("ExpirationDate");
                if (xExpirationDate != null) {
                    ExpirationDate=DateTimeOffset.Parse(xExpirationDate.Value);
                }
            }


            var serialNumberAsString = license.Element("SerialNumber")?.Value;
            if (serialNumberAsString == null)
                throw new ArgumentException("Attribute SerialNumber must be present");
            // A SerialNumber that is present but malformed throws FormatException from Guid.Parse
            // rather than the ArgumentException above.
            SerialNumber = Guid.Parse(serialNumberAsString);

            parameters = new Dictionary<string, string>();

            var xParameters = license.Element("Parameters");
            if (xParameters != null) {
                foreach (var attr in xParameters.Attributes()) {
                    // Attribute names that differ only in case, such as a="1" and A="2", collide
                    // after upper-casing and make Add throw ArgumentException.
                    parameters.Add(attr.Name.ToString().ToUpperInvariant(), attr.Value);
                }
            }
        }
    }
}

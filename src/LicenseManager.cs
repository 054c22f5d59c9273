using System.IO;
using Lanlafen.SDKLicense.Windows;
using System.Xml.Linq;

namespace Lanlafen.SDKLicense
{
    /// <summary>
    /// Главный класс расширения
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// Возвращает  <see cref="LicenseInfo"/> по данным лицензии
        /// </summary>
        /// <param name="licenseXml">Данные лицензии</param>
        /// <returns></returns>
        public static LicenseInfo GetLicenseInfo(string licenseXml)
        {
            // XElement.Parse throws XmlException on malformed text; a license without the required
            // attributes throws ArgumentException from the constructor.
            return new LicenseInfo(XElement.Parse(licenseXml));
        }

        /// <summary>
        /// Возвращает  <see cref="LicenseInfo"/> по данным <see cref="XElement"/>
        /// </summary>
        /// <param name="xElement"></param>
        /// <returns></returns>
        public static LicenseInfo GetLicenseInfo(XElement xElement)
        {
            return new LicenseInfo(xElement);
        }

        /// <summary>
        /// Вводит данные из потока
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static LicenseInfo GetLicenseInfo(Stream stream)
        {
            return new LicenseInfo(XElement.Load(stream));
        }

        /// <summary>
        /// Вводит данные из <see cref="XDocument"/>
        /// </summary>
        /// <param name="xDocument"></param>
        /// <returns></returns>
        public static LicenseInfo GetLicenseInfo(XDocument xDocument)
        {
            // Only a root named LicenseKey is looked up; any other root name gives null, and the
            // constructor throws ArgumentNullException.
            return new LicenseInfo(xDocument.Element("LicenseKey"));
        }

        /// <summary>
        /// Возвращает уникальный идентификатор оборудования
        /// </summary>
        /// <returns></returns>
        public static string GetHardwareID()
        {
            // The result depends on the current platform and throws PlatformNotSupportedException
            // outside Windows and Linux.
            return HardwareManager.GetHardwareId();
        }

        /// <summary>
        /// Создает класс <see cref="RequestInfo"/> используемый для запроса лицензии на сервере
        /// </summary>
        /// <param name="licenseType"></param>
        /// <returns></returns>
        public static RequestInfo RequestLicense(string licenseType )
        {
            // The request starts with an empty serial number and no parameters; the caller fills
            // these in before saving the request.
            return new RequestInfo(licenseType);
        }
    }
}

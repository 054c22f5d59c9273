using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Lanlafen.SDKLicense
{
    /// <summary>
    /// Содержит данные необходимые для запроса лицензии
    /// </summary>
    public class RequestInfo
    {
        /// <summary>
        /// Тип лицензии
        /// </summary>
        public string LicenseType { get; private set; }
        
        /// <summary>
        /// Серийный номер
        /// </summary>
        public Guid SerialNumber { get; set; }

        /// <summary>
        /// Параметры
        /// </summary>
        public Dictionary<string, object> Parameters { get; private set; }


        /// <summary>
        /// Получить данные в формате  <see cref="XElement"/>
        /// </summary>
        /// <returns></returns>
        public XElement GetXElement()
        {
            XElement ret= new XElement("LicenseRequest",
                new XAttribute("Type", LicenseType));

            // An empty serial number means none was set, so the element is left out instead of
            // writing zeros.
            if (Guid.Empty != SerialNumber) {
                ret.Add(new XElement("SerialNumber", SerialNumber.ToString()));
            }
            // The Parameters element is written only when at least one parameter exists; each key
            // becomes an attribute name and must be a valid XML name.
            if (Parameters.Count > 0) {
                var xParameters = new XElement("Parameters");
                ret.Add(xParameters);
                foreach (var parameter in Parameters) {
                    xParameters.Add(new XAttribute(parameter.Key, parameter.Value));
                }
            }
            return ret;
        }

        /// <summary>
        /// Данные в формате <see cref="XDocument"/>
        /// </summary>
        /// <returns></returns>
        public XDocument GetXDocument()
        {
            var ret= new XDocument();
            ret.Add(GetXElement());
            return ret;
        }

        /// <summary>
        /// Данные в формате <see cref="XmlDocument"/>
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetXmlDocument()
        {
            var ret = new XmlDocument();
            // The XDocument is passed through a reader so the XmlDocument is built without
            // serializing it to text first.
            using (var xmlReader=GetXDocument().CreateReader()) {
                ret.Load(xmlReader);
            }
            return ret;
        }

        /// <summary>
        /// Сохраняет данные в поток в формате <see cref="XDocument"/>
        /// </summary>
        public void Save(Stream stream)
        {
            // Saves the bare element; XElement.Save still writes an XML declaration.
            GetXElement().Save(stream);
        }

        /// <summary>
        /// Сохраняет данные в формате <see cref="XDocument"/> в файл
        /// </summary>
        public void Save(string fileName)
        {
            GetXElement().Save(fileName);
        }

        /// <summary>
        /// Текст запроса
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return GetXElement().ToString();
        }

        internal RequestInfo( string licenseType)
        {
            LicenseType = licenseType;
            SerialNumber = Guid.Empty;
            Parameters=new Dictionary<string, object>();

        }
    }
}

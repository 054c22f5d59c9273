/*
 * Wraps one WMI class and the instance collection fetched from it at construction, and turns
 * instance properties into single strings. Get concatenates the requested properties per instance,
 * drops empty results and joins the rest. GetFirst tries names one at a time through Get, and
 * non-generic enumeration hands out the raw instances. Callers create it through ByName inside a
 * using block, so Dispose releases both WMI objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Lanlafen.SDKLicense.Windows
{
    /// <summary>
    /// Обертка для работы с ManagementObject
    /// </summary>
    internal class ManagementObjectInfo : IDisposable, IEnumerable
    {
        private readonly ManagementClass managementClass;
        private readonly ManagementObjectCollection managementObjectCollection;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="wmiClass">имя WMI-класса</param>
        private ManagementObjectInfo(string wmiClass)
        {
            managementClass = new ManagementClass(wmiClass);
            // GetInstances runs once here; Get, GetFirst and enumeration all read this same
            // collection.
            managementObjectCollection = managementClass.GetInstances();
        }

        /// <summary>
        /// Возвращает значения свойств
        /// </summary>
        /// <param name="names">имена свойств managementClass</param>
        /// <returns></returns>
        public string Get(params string[] names)
        {
            // For each instance, null properties are skipped and the rest are concatenated in
            // argument order: Model "M1" with a null SerialNumber gives "M1"; if both are null the
            // instance yields "" and is dropped.
            var results = managementObjectCollection
                            .Cast<ManagementBaseObject>()
                            .Select(
                                managementObject => (from wmiProperty in names
                                    where managementObject[wmiProperty] != null
                                    select managementObject[wmiProperty].ToString()).Aggregate(string.Empty, (current, value) => current + value))
                            .Where(result => !string.IsNullOrEmpty(result))
                            .ToList();
            switch (results.Count) {
                case 0:
                    return string.Empty;
                case 1:
                    return results[0];
                default:
                    // Sorting before joining with ";" keeps the result stable across enumeration
                    // order, e.g. "Z1" and "A2" give "A2;Z1".
                    results.Sort();
                    return string.Join(";", results);
            }
        }

        /// <summary>
        /// Возвращает первое не пустое свойства из списка
        /// </summary>
        /// <param name="names">имена свойств managementClass</param>
        /// <returns></returns>
        public string GetFirst(params string[] names)
        {
            // Unlike Get with several names, this stops at the first name whose combined value
            // across instances is non-empty.
            foreach (var name in names) {
                var result = Get(name);
                if (!string.IsNullOrEmpty(result)) {
                    return result;
                }
            }
            return string.Empty;
        }

        public void Dispose()
        {
            managementObjectCollection.Dispose();
            managementClass.Dispose();
        }

        public static ManagementObjectInfo ByName(string wmiClass)
        {
            return  new ManagementObjectInfo(wmiClass);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return managementObjectCollection.GetEnumerator();
        }
    }
}

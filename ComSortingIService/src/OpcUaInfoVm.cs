/*
 * Holds one OPC UA connection's settings, all strings marked with XmlFiledAttribute;
 * ISysParamService reads and updates it.
 */
using Com.Common;

namespace Com.Sorting.IService
{
    public class OpcUaInfoVM
    {
        [Com.Common.XmlFiledAttribute]
        public string ID { get; set; }
        /// <summary>
        /// Stored as text, unlike the int PLC index that IDeviceService takes.
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string PlcIndex { get; set; }
        [Com.Common.XmlFiledAttribute]
        public string OpcUaUri { get; set; }
        [Com.Common.XmlFiledAttribute]
        public string Name { get; set; }
        [Com.Common.XmlFiledAttribute]
        public string Password { get; set; }

    }
}

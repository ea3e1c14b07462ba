/*
 * OPC UA connection settings that ISysParamRepo reads and writes back; every property, the
 * password included, is a string tagged with XmlFiledAttribute.
 */
using Com.Common;
namespace Com.Sorting.Domain
{
    /// <summary>
    /// OpcUA参数信息
    /// </summary>
    public class OpcUaInfo
    {
        [XmlFiledAttribute]
        public string ID { set; get; }

        [XmlFiledAttribute]
        public string PlcIndex { set; get; }

        [XmlFiledAttribute]
        public string OpcUaUri { set; get; }
        [XmlFiledAttribute]
        public string Name { set; get; }
        [XmlFiledAttribute]
        public string Password { set; get; }
    }
}

/*
 * Holds the settings read from the XML configuration file, each kept as plain text. Every property
 * carries XmlFiledAttribute from Com.Common, which ties it to the XML mapping. SystemParam nests
 * this class as an XmlObjFiled property, and ISysParamRepo.GetFileParam returns it.
 */
using Com.Common;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// XML配置文件类
    /// </summary>
    public class FileParam
    {
        [XmlFiledAttribute]
        public string ID { set; get; }
        [XmlFiledAttribute]
        public string Title { set; get; }
        [XmlFiledAttribute]
        public string SkinFile { set; get; }
        [XmlFiledAttribute]
        public string BackImag { set; get; }
        [XmlFiledAttribute]
        public string DeviceConfigBus { set; get; }
        [XmlFiledAttribute]
        public string DrawConfigBus { set; get; }
        /// <summary>
        /// All values, including this one, are strings, so any parsing or loading they imply
        /// happens outside this class.
        /// </summary>
        [XmlFiledAttribute]
        public string EventHandlerDllName { set; get; }
        [XmlFiledAttribute]
        public string TaskQueryViewnNavMeun { set; get; }
        [XmlFiledAttribute]
        public string DgvConfigBus { set; get; }
        [XmlFiledAttribute]
        public string LogControlType { set; get; }
        [XmlFiledAttribute]
        public string MonitorControlType { set; get; }
        [XmlFiledAttribute]
        public string DeviceOpreatConfigBus { set; get; }
        [XmlFiledAttribute]
        public string OpcUaConfig { set; get; }  
        [XmlFiledAttribute]
        public string StripedLedConfig { set; get; }

    }
}

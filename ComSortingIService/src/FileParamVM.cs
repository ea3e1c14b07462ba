/*
 * Holds file-level settings for the sorting client: the window title, skin and background image,
 * and the names of configuration files and assemblies for devices, drawing, event handling, task
 * navigation, grids, logging, monitoring, OPC UA and LED displays. Every property is a string
 * marked with XmlFiledAttribute from Com.Common. ISysParamService.GetFileParam returns one, and
 * SystemParamVM carries one as FileParam.
 */
using Com.Common;

namespace Com.Sorting.IService
{
    public class FileParamVM
    {
        /// <summary>
        /// ID has no description, and like every property here it is a string, so numeric-looking
        /// values stay as text.
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string ID { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string Title { get; set; }
        /// <summary>
        /// 换肤文件
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string SkinFile { get; set; }
        /// <summary>
        /// 背景图片
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string BackImag { get; set; }
        /// <summary>
        /// 设备总线DLL\m_Config\DeviceConfig.XML
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string DeviceConfigBus { get; set; }
        /// <summary>
        /// 图形展示总线
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string DrawConfigBus { get; set; }
        /// <summary>
        /// 消息事件处理DLL
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string EventHandlerDllName { get; set; }
        /// <summary>
        /// 任务查看导航配置
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string TaskQueryViewnNavMeun { get; set; }
        /// <summary>
        /// 表格配置文件
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string DgvConfigBus { get; set; }
        /// <summary>
        /// 日志控件
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string LogControlType { get; set; }
        /// <summary>
        /// 监控控件类型
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string MonitorControlType { get; set; }
        /// <summary>
        /// 设备操作参数,DeviceConfig.xml
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string DeviceOpreatConfigBus { get; set; }

        /// <summary>
        /// The OPC UA connection fields themselves live in OpcUaInfoVM, which
        /// ISysParamService.GetOpcUaParam returns and UpdateOpcUaParam takes.
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string OpcUaConfig { get; set; }
        [Com.Common.XmlFiledAttribute]
        public string LV_LedConfig { get; set; }//立式LEDConfig.xml
        [Com.Common.XmlFiledAttribute]
        public string StripedLedConfig { get; set; }//条形LED配置文件
    }
}

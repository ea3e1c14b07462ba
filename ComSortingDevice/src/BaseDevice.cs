/*
 * Holds the configuration shared by every logical device: identity fields plus lists that describe
 * status bits, PLC fields, PLC data blocks and database fields, marked with XmlFiled and
 * XmlListFiled attributes. DoDeviceQuery is an empty virtual hook that PLC devices override to run
 * one query pass. SetDbFiledData finds one of the device's own properties by reflection for each
 * DbFiledDescribe.Name and copies its value, as text, into that descriptor's Value, where database
 * code can read it from DbFiledInfos.
 */
using Com.Common;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 设备基类
    /// </summary>
    public class BaseDevice
    {
        /// <summary>
        /// 设备号
        /// </summary>
        [XmlFiled]
        public String Code { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [XmlFiled]
        public String Name { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [XmlFiled]
        public String Type { get; set; }

        /// <summary>
        /// plc连接索引
        /// </summary>
        [XmlFiled]
        public Int32 PlcIndex { get; set; }

        /// <summary>
        /// 数据状态
        /// </summary>
        [XmlListFiled]
        public List<StatusDescribe> StatusInfos { get; set; }

        /// <summary>
        /// 数据字段
        /// </summary>
        [XmlListFiled]
        public List<PlcFiledDescribe> FiledInfos { get; set; }

        /// <summary>
        /// PlcDatas
        /// </summary>
        [XmlListFiled]
        public List<PlcDataDescribe> PlcDatas { get; set; }

        /// <summary>
        /// 数据库字段配置
        /// </summary>
        [XmlListFiled]
        public List<DbFiledDescribe> DbFiledInfos { get; set; }
        

        /// <summary>
        /// 查询设备方法
        /// </summary>
        public virtual void DoDeviceQuery() { }

        #region 公共方法

        /// <summary>
        /// 设置数据库字段
        /// </summary>
        public void SetDbFiledData()
        {
            // A null or empty list leaves everything unchanged.
            if (this.DbFiledInfos != null && this.DbFiledInfos.Count > 0)
            {
                foreach (var item in this.DbFiledInfos)
                {
                    // The descriptor's Name must match a public property name of the runtime type
                    // exactly. When nothing matches, the entry is skipped and keeps its previous
                    // Value.
                    var pi = this.GetType().GetProperty(item.Name);
                    if (pi != null)
                    {
                        // A null property value is skipped, so Value keeps what it held before
                        // rather than being cleared.
                        if (pi.GetValue(this) != null)
                        {
                            try
                            {
                                // ToString gives the text form; for example, an Int32 property
                                // holding 12 yields "12".
                                item.Value = pi.GetValue(this).ToString();
                            }
                            catch (Exception ex)
                            {
                                // A failure on one entry is logged, and the loop continues with
                                // the next entry.
                                Trace.Write($"执行{ MethodBase.GetCurrentMethod().DeclaringType.ToString()}方法，设置数据库字段值，{this.Name}字段‘{item.Name}’赋值异常，原因：{ex.Message}", "error");
                            }
                        }
                    }
                }
            }
        }

        #endregion

    }
}

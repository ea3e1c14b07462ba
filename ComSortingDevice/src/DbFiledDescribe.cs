using Com.Common;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 数据库字段描述
    /// </summary>
    public class DbFiledDescribe
    {
        /// <summary>
        /// 编码
        /// </summary>
        [XmlFiled]
        public String Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [XmlFiled]
        public String Name { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public String Value { get; set; }

        /// <summary>
        /// 是否有值
        /// </summary>
        public Boolean Status
        {
            get
            {
                // True once any non-empty text has been assigned. SetDbFiledData never clears
                // Value, so this stays true after the first write.
                return !String.IsNullOrEmpty(Value);
            }
        }
    }
}

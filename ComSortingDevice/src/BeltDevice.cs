/*
 * Describes a belt device whose configured ContainSubLineStr, a comma-separated list of integers,
 * is parsed into a new sorted SubLines list each time the property is read.
 */
using Com.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Com.Sorting.Device
{
    public class BeltDevice:PlcDevice
    {
        #region 公共属性

        /// <summary>
        /// 包含的子线
        /// </summary>
        [XmlFiled]
        public String ContainSubLineStr { get; set; }

        /// <summary>
        /// 子线列表
        /// </summary>
        public List<Int32> SubLines
        {
            get
            {
                List<Int32> retlist = new List<Int32>();
                try
                {
                    if(!String.IsNullOrEmpty(this.ContainSubLineStr))
                    {
                        foreach(String line in this.ContainSubLineStr.Split(','))
                        {
                            // Empty pieces from doubled or trailing commas are skipped, so "3,,1,"
                            // yields 3 and 1.
                            if(!String.IsNullOrEmpty(line))
                            {
                                retlist.Add(int.Parse(line));
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A piece that does not parse ends the loop, but numbers parsed before it are
                    // still returned; "2,x,3" gives [2].
                    Trace.Write($"执行{ MethodBase.GetCurrentMethod().DeclaringType.ToString()}方法，皮带机设备类，{this.Name}子线获取失败，原因：{ex.Message}", "error");
                }
                // The list is sorted ascending, so "3,1,2" becomes [1, 2, 3]; duplicates are kept.
                return retlist.OrderBy(x => x).ToList();
            }
        }



        #endregion
    }
}

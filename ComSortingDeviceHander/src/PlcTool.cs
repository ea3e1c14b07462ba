/*
 * Gives PLC access through the shared PlcManager.Instance, with plcIndex choosing the PLC. Most
 * methods pass straight through. The slicing GetPlcData overload reads a whole item through the
 * ref overload and copies a window of it into a new array sized by the caller.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Toolkit.SiemensS7;
using Com.Toolkit.ThreadEx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// IPlcTool实现类
    /// </summary>
    public class PlcTool : IPlcTool
    {
        /// <summary>
        /// 重新连接并刷新数据
        /// </summary>
        /// <param name="plcIndex"></param>
        public void ReConnectOpcUa(int plcIndex)
        {
            // Reconnecting and refreshing are left entirely to PlcManager for the given index.
            PlcManager.Instance.ReConnect(plcIndex);
        }

        /// <summary>
        /// 判断是否连接成功
        /// </summary>
        /// <param name="plcIndex"></param>
        /// <returns></returns>
        public bool GetPlcConnection(int plcIndex)
        {
            return PlcManager.Instance.GetOpcConnect(plcIndex);
        }

        /// <summary>
        /// 读取指定Plc下位置所有的值(键:值名,值：值序列)
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, int[]> GetAllPlcData()
        {
            // Returns PlcManager's values keyed by item name; this call takes no plcIndex.
            return PlcManager.Instance.ReadAllValues();
        }

        /// <summary>
        /// 读取指定地方的地址
        /// </summary>
        /// <param name="plcIndex"></param>
        /// <param name="itemName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool GetPlcData(int plcIndex, string itemName, ref int[] data)
        {
            return PlcManager.Instance.ReadValue(plcIndex, itemName, ref data);
        }

        /// <summary>
        /// 读取指定地方的地址
        /// </summary>
        /// <param name="plcIndex">plc的下标</param>
        /// <param name="itemName">信息值的字段编码</param>
        /// <param name="beginIndex">读取值的开始索引</param>
        /// <param name="dataLength">读取值的长度</param>
        /// <returns></returns>
        public int[] GetPlcData(int plcIndex, string itemName, int beginIndex, int dataLength)
        {
            // The result is allocated before the try. A negative dataLength therefore throws to
            // the caller, while a failed read returns dataLength zeros.
            int[] result = new int[dataLength];
            try
            {

                int[] data = null;
                if (this.GetPlcData(plcIndex, itemName, ref data))
                {
                    // Copies data from beginIndex into result starting at 0: beginIndex 2 and
                    // dataLength 3 give data[2], data[3] and data[4].
                    for (int i = beginIndex; i < beginIndex + dataLength; i++)
                    {
                        result[i - beginIndex] = data[i];
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a window running past the end of data, is traced in the
                // "error" category, and the partly filled result is still returned.
                Trace.Write($"{MethodBase.GetCurrentMethod().DeclaringType.ToString()}，plcindex:{plcIndex} 数据项:{itemName} 开始索引:{beginIndex} 长度:{dataLength},原因：{ex.Message}", "error");
            }
            return result;
        }

        /// <summary>
        /// 写入Plc数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="plcIndex"></param>
        /// <param name="itemName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SetPlcData<T>(int plcIndex, string itemName, T[] data)
        {
            // The element type T is handed to PlcManager unchanged along with the item name.
            return PlcManager.Instance.WriteValue<T>(plcIndex, itemName, data);
        }
    }
}

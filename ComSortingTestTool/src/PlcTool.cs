/*
 * Simulates a PLC for the test tool by reading and writing the in-memory item table of the
 * TestOpcManager singleton, without contacting any device. The ref overload of GetPlcData returns
 * each item's stored Data. The exception is the three write-permission flags, which it always
 * reports as all ones, so callers see the PLC ready for a new task. Writes go to
 * TestOpcManager.SetItemAnalysis, which may copy task numbers into feedback items that later reads
 * return. Connection checks and reconnects do no device work.
 */
using Com.Sorting.Device;
using Com.Toolkit.SiemensS7;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Com.Sorting.TestTool
{
    /// <summary>
    /// PLC工具类
    /// </summary>
    public class PlcTool : IPlcTool
    {
        /// <summary>
        /// OpcUA重连
        /// </summary>
        /// <param name="plcIndex"></param>
        public void ReConnectOpcUa(int plcIndex)
        {
        }

        /// <summary>
        /// 获取Plc数据
        /// </summary>
        public Dictionary<string, int[]> GetAllPlcData()
        {
            // Keyed by item name, so Dictionary.Add throws if two read items share a name, even on
            // different PLC indexes.
            Dictionary<string, int[]> items = new Dictionary<string, int[]>();

            // Only items whose OperateType contains "read", in any letter case, are included.
            foreach (var item in TestOpcManager.Instance.OpcItems.Where(x => x.OperateType.ToLower().Contains("read")))
            {
                int[] data = new int[item.Length];
                // The ref overload replaces this array with a new one sized from the matching
                // item.
                this.GetPlcData(item.PlcIndex, item.ItemName, ref data);

                items.Add(item.ItemName, data);
            }

            return items;
        }

        /// <summary>
        /// 获取Plc连接
        /// </summary>
        /// <returns></returns>
        public bool GetPlcConnection(int plcIndex)
        {
            // plcIndex is ignored, and reading Instance builds the manager on first use, so this
            // returns true once the manager exists.
            return TestOpcManager.Instance != null;
        }

        /// <summary>
        /// 获取plc数据
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="data"></param>
        public bool GetPlcData(int plcIndex, string itemName, ref int[] data)
        {
            bool bSuccess = false;

            // Both the PLC index and the name must match, and the first match in the configured
            // order wins.
            PlcItemParam itemParam = TestOpcManager.Instance.OpcItems.FirstOrDefault(x => x.PlcIndex == plcIndex && x.ItemName == itemName);
            if (itemParam != null)
            {
                // Replaces the caller's array, so the length the caller passed in does not matter.
                data = new int[itemParam.Length];

                switch (itemParam.ItemName)
                {
                    // The three write-permission flags ignore stored Data and are forced to 1 in
                    // every element, so the caller always sees permission to write a new task.
                    case "AbnormalCanWriteFlag"://异常任务写入标识
                        for (int i = 0; i < itemParam.Length; i++)
                        {
                            data[i] = 1;
                        }
                        break;
                    case "SpAbnormalCanWriteFlag"://特殊异常任务
                        for (int i = 0; i < itemParam.Length; i++)
                        {
                            data[i] = 1;
                        }
                        break;
                    case "PackageCanWriteFlag"://集包入库写入标识
                        for (int i = 0; i < itemParam.Length; i++)
                        {
                            data[i] = 1;
                        }
                        break;
                    default:
                        // Other items copy stored Data, which the manager's constructor sized to
                        // Length.
                        for (int i = 0; i < data.Length; i++)
                        {
                            data[i] = itemParam.Data[i];
                        }
                        break;
                }

                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// 获取Plc数据
        /// </summary>
        /// <param name="itemName">数据项</param>
        /// <param name="beginIndex">起始下标</param>
        /// <param name="dataLength">待获取数据长度</param>
        /// <returns>数据</returns>
        public int[] GetPlcData(int plcIndex, string itemName, int beginIndex, int dataLength)
        {
            // Stays zero-filled when no item matches; if the copy throws part way, the elements
            // already copied keep their values.
            int[] dataArray = new int[dataLength];

            try
            {
                PlcItemParam itemParam = TestOpcManager.Instance.OpcItems.FirstOrDefault(x => x.PlcIndex == plcIndex && x.ItemName == itemName);
                if (itemParam != null)
                {
                    // Example: beginIndex 2 and dataLength 3 copy Data[2], Data[3] and Data[4]
                    // into dataArray[0..2]. A range past Data's end throws, and the catch logs
                    // that as an error.
                    for (int i = beginIndex; i < beginIndex + dataLength; i++)
                    {
                        dataArray[i - beginIndex] = itemParam.Data[i];                      
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write(String.Format("{0}，plcindex:{1} 数据项名称:{2} 开始索引:{3} 长度：{4} 查询异常：{5}", MethodBase.GetCurrentMethod().DeclaringType.ToString(), plcIndex, itemName, beginIndex, dataLength, ex.Message), "error");
            }

            return dataArray;
        }

        /// <summary>
        /// 设置plc数据
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="data"></param>
        public bool SetPlcData<T>(int plcIndex, string itemName, T[] data)
        {
            bool bSuccess = false;

            PlcItemParam itemParam = TestOpcManager.Instance.OpcItems.FirstOrDefault(x => x.PlcIndex == plcIndex && x.ItemName == itemName);
            if (itemParam != null)
            {
                // The written values are not stored in this item's own Data. Later reads only
                // change through the side effects SetItemAnalysis has on other items.
                TestOpcManager.Instance.SetItemAnalysis<T>(itemName, data);

                bSuccess = true;

                // Logged at debug level with the values joined by '|'.
                Trace.Write(String.Format("{0}，plcindex:{1} 数据项名称:{2} 数据写入成功,数据内容：{3}", MethodBase.GetCurrentMethod().DeclaringType.ToString(), plcIndex, itemName, this.IntToString(data)), "debug");
            }

            return bSuccess;
        }

        /// <summary>
        /// int转化为String
        /// </summary>
        internal string IntToString(object data)
        {
            string str = string.Empty;
            if (data == null)
            {
                return str;
            }

            object[] dataArray = null;
            // Values whose base type is Array are split into their elements, and any other value
            // becomes a single element.
            if (data.GetType().BaseType == typeof(Array))
            {
                Array tempArray = (Array)data;
                if (tempArray != null)
                {
                    dataArray = new object[tempArray.Length];
                    tempArray.CopyTo(dataArray, 0);
                }
            }
            else
            {
                dataArray = new object[1];
                dataArray[0] = data;
            }

            foreach (object obj in dataArray)
            {
                // Example: new int[] { 5, 7 } builds "5|7|", and the trailing separator is removed
                // below to give "5|7".
                str += (obj.ToString() + "|");
            }
            // The string is empty only for an empty array, which returns string.Empty.
            if (!string.IsNullOrEmpty(str))
            {
                return str.Substring(0, str.Length - 1);
            }
            return string.Empty;
        }
    }
}

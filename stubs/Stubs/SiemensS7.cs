// Plain stand-in for the maker's Com.Toolkit.SiemensS7 PLC client (no OPC UA stack is served): the
// PLCs and their items come from the OpcUaConfig XML, each item's words are kept in memory, writes
// are stored and reads are answered from them. A PLC counts as connected once it is added.
using Com.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Toolkit.SiemensS7
{
    public class PlcItemParam
    {
        [XmlFiled]
        public int PlcIndex { get; set; }

        [XmlFiled]
        public string ItemName { get; set; }

        [XmlFiled]
        public int Length { get; set; }

        [XmlFiled]
        public string OperateType { get; set; }

        public int[] Data { get; set; }
    }

    public class PlcInfo
    {
        [XmlFiled]
        public int PlcIndex { get; set; }

        [XmlListFiled]
        public List<PlcItemParam> PlcItems { get; set; }
    }

    public class PlcManager
    {
        public static PlcManager Instance { get; } = new PlcManager();

        private readonly Dictionary<int, PlcInfo> plcs = new Dictionary<int, PlcInfo>();

        /// <summary>
        /// False when a PLC with that index is already there.
        /// </summary>
        public bool AddClinet(PlcInfo info)
        {
            lock (plcs)
            {
                if (plcs.ContainsKey(info.PlcIndex))
                {
                    return false;
                }
                foreach (var item in info.PlcItems)
                {
                    item.PlcIndex = info.PlcIndex;
                    item.Data = new int[item.Length];
                }
                plcs.Add(info.PlcIndex, info);
                return true;
            }
        }

        public void ReConnect(int plcIndex)
        {
            LogHelper.Info($"PLC{plcIndex}重新连接：{GetOpcConnect(plcIndex)}");
        }

        public bool GetOpcConnect(int plcIndex)
        {
            lock (plcs)
            {
                return plcs.ContainsKey(plcIndex);
            }
        }

        /// <summary>
        /// Every item of every PLC, by item name.
        /// </summary>
        public Dictionary<string, int[]> ReadAllValues()
        {
            lock (plcs)
            {
                return plcs.Values.SelectMany(p => p.PlcItems).ToDictionary(i => i.ItemName, i => (int[])i.Data.Clone());
            }
        }

        public bool ReadValue(int plcIndex, string itemName, ref int[] data)
        {
            lock (plcs)
            {
                var item = Find(plcIndex, itemName);
                if (item == null)
                {
                    return false;
                }
                data = (int[])item.Data.Clone();
                return true;
            }
        }

        /// <summary>
        /// Stores the values from the item's first word on; false for an unknown item.
        /// </summary>
        public bool WriteValue<T>(int plcIndex, string itemName, T[] data)
        {
            lock (plcs)
            {
                var item = Find(plcIndex, itemName);
                if (item == null || data.Length > item.Data.Length)
                {
                    return false;
                }
                for (int i = 0; i < data.Length; i++)
                {
                    item.Data[i] = Convert.ToInt32(data[i]);
                }
                return true;
            }
        }

        private PlcItemParam Find(int plcIndex, string itemName)
        {
            return plcs.TryGetValue(plcIndex, out var plc) ? plc.PlcItems.FirstOrDefault(i => i.ItemName == itemName) : null;
        }
    }
}

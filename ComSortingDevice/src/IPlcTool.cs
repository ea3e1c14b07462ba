/*
 * Defines an order-or-package enum and a PLC access contract indexed by PLC number. The contract
 * covers OPC UA reconnection, named-item reads (whole, by range or all), typed array writes, and a
 * connection check.
 */
using System.Collections.Generic;

namespace Com.Sorting.Device
{
    public enum OnePerOrderTypeEm
    {
        Order = 1,
        Package = 2
    }

    public interface IPlcTool
    {
        void ReConnectOpcUa(int plcIndex);

        Dictionary<string, int[]> GetAllPlcData();

        int[] GetPlcData(int plcIndex, string itemName, int beginIndex, int dataLength);

        bool GetPlcData(int plcIndex, string itemName, ref int[] data);

        bool SetPlcData<T>(int plcIndex, string itemName, T[] data);

        bool GetPlcConnection(int plcIndex);
    }
}

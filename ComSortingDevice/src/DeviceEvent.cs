/*
 * Base event that carries the PLC index, the device code and the line code, which is read from
 * SysParam when the event is created.
 */
using Com.Common;
using Com.Sorting.Param;
using System;

namespace Com.Sorting.Device
{
    public class DeviceEvent : ThreadEvent
    {
        public Int32 PlcIndex { get; set; }

        public String DeviceCode { get;set; }

        public String LineCode { get; set; } = SysParam.LineCode.ToString();
    }
}

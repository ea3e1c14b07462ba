/*
 * A PLC device with a public request-completed flag that starts true, and an empty ResetRequest
 * hook that subclasses can override.
 */
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 可请求设备
    /// </summary>
    public class RequestPlcDevice : PlcDevice
    {
        public Boolean IsCompleteRequest = true;     //是否完成请求

        public virtual void ResetRequest()
        { }
    }
}

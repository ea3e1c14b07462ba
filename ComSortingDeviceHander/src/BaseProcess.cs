/*
 * Shared base for the down-task, efficiency, fault, print and package processes: it adds a PLC
 * write that reports success as a bool, and a helper that syncs a request device with an event's
 * completion flag.
 */
using Com.Sorting.Device;
using Com.Toolkit.ThreadEx;
using System;
using System.Linq;

namespace Com.Sorting.DeviceHander
{
    public abstract class BaseProcess<T> : SyncSimpleProcess<T>
    {
        protected void ResetRequest(DeviceEvent evt)
        {
            // Looks the device up by its code. An unknown code or any other kind of device changes
            // nothing. An incomplete event resets the device's request before the flag is copied.
            var device = SortDevice.Instance.AllDevices.Where(x => x.Code.Equals(evt.DeviceCode)).FirstOrDefault();
            if (device != null && device is RequestPlcDevice)
            {
                var requestDevice = device as RequestPlcDevice;
                if (!evt.IsComplete)
                {
                    requestDevice.ResetRequest();
                }
                requestDevice.IsCompleteRequest = evt.IsComplete;
            }
        }

        protected override bool WritePlcData<TD>(int plcIndex, string itemName, TD[] data)
        {
            // Resolves an IPlcTool on each call; the returned flag lets callers chain writes with
            // && so later writes are skipped after a failure.
            return Common.AutofacHelper.Create<IPlcTool>().SetPlcData(plcIndex, itemName, data);
        }
    }
}

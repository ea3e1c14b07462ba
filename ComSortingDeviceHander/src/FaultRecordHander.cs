/*
 * Passes each DeviceStatusEvent to ProcessManager's fault-record process; Handle is an explicit
 * interface member, so it is callable only through IEventHandler.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class FaultRecordHander : IEventHandler<DeviceStatusEvent>
    {
        void IEventHandler<DeviceStatusEvent>.Handle(DeviceStatusEvent evt)
        {
            ProcessManager.Instance.FaultRecord.ChangeState(evt);
        }
    }
}

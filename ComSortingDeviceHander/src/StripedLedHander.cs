/*
 * Passes each ModbusLedEvent to ProcessManager's LED screen process through ChangeState.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class StripedLedHander : IEventHandler<ModbusLedEvent>
    {
        public void Handle(ModbusLedEvent evt)
        {
            ProcessManager.Instance.StripedLed.ChangeState(evt);
        }
    }
}

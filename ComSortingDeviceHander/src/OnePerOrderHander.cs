/*
 * Passes each OnePerOrderEvent to ProcessManager's print process through ChangeState.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class OnePerOrderHander : IEventHandler<OnePerOrderEvent>
    {
        public void Handle(OnePerOrderEvent evt)
        {
            ProcessManager.Instance.OnePerOrder.ChangeState(evt);
        }
    }
}

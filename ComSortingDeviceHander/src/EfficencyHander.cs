/*
 * Passes each EfficencyEvent to ProcessManager's efficiency process through ChangeState.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class EfficencyHander : IEventHandler<EfficencyEvent>
    {
        public void Handle(EfficencyEvent evt)
        {
            ProcessManager.Instance.Efficency.ChangeState(evt);
        }
    }
}

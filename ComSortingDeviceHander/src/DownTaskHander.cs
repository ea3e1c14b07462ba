/*
 * Passes each DownTaskEvent to ProcessManager's down-task process through ChangeState, where all
 * the work happens.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class DownTaskHander : IEventHandler<DownTaskEvent>
    {
        public void Handle(DownTaskEvent evt)
        {
            ProcessManager.Instance.DownTask.ChangeState(evt);
        }
    }
}

/*
 * Passes each PackageEvent to ProcessManager's package process; Handle is an explicit interface
 * member, so it is callable only through IEventHandler.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class PackageHander : IEventHandler<PackageEvent>
    {
        void IEventHandler<PackageEvent>.Handle(PackageEvent evt)
        {
            ProcessManager.Instance.Package.ChangeState(evt);
        }
    }
}

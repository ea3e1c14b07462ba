/*
 * Passes each UploadImsEvent to ProcessManager.Instance.UploadIms through ChangeState and does no
 * work itself.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 上传IMS信息的事件处理类
    /// </summary>
    public class UploadImsHander : IEventHandler<UploadImsEvent>
    {
        public void Handle(UploadImsEvent evt)
        {
            ProcessManager.Instance.UploadIms.ChangeState(evt);
        }
    }
}

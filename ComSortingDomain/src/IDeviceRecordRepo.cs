using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 设备告警记录
    /// </summary>
    public interface IDeviceRecordRepo
    {
        /// <summary>
        /// 获取故障记录列表
        /// </summary>
        /// <returns></returns>
        List<deviceRecord> GetFaultRecord();

        /// <summary>
        /// 获取暂停记录列表
        /// </summary>
        /// <returns></returns>
        List<deviceRecord> GetPauseRecord();

        /// <summary>
        /// 获取待人工补料记录列表
        /// </summary>
        /// <returns></returns>
        List<deviceRecord> GetDyjWaitRecord();

        /// <summary>
        /// 获取是否存在状态的记录
        /// </summary>
        /// <returns></returns>
        deviceRecord GetExistFaultRecord(string deviceName,string statusCode);

        /// <summary>
        /// 设置故障为已经恢复
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool UpdateFaultRecord(string id);

        /// <summary>
        /// 添加故障记录
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        bool AddFaultRecord(deviceRecord record);

        /// <summary>
        /// 系统初始化恢复当前告警列表
        /// </summary>
        /// <returns></returns>
        bool ClearAllFaultRecord();

    }
}

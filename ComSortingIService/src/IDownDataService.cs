using System.Collections.Generic;

namespace Com.Sorting.IService
{
    /// <summary>
    /// Lists upstream batches and pushes one batch, by id, to the devices. DownData reports its
    /// outcome as a bool.
    /// </summary>
    public interface IDownDataService
    {
        /// <summary>
        /// 获取上位系统任务数据
        /// </summary>
        /// <returns></returns>
        List<BatchVm> GetBatchData();
        /// <summary>
        /// 下载数据到设备
        /// </summary>
        /// <returns></returns>
        bool DownData(string batchId);
    }
}

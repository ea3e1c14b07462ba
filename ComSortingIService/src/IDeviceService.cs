using Com.Common;

namespace Com.Sorting.IService
{
    /// <summary>
    /// Controls the sorting equipment. Devices are addressed by a string code in GetDescribeValue
    /// and GetOrderInfo, and by an int PLC index in GetPlcData and OtherDeviceOperate.
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// 获取状态描述值
        /// </summary>
        /// <param name="devicecode"></param>
        /// <param name="filedcode"></param>
        /// <param name="isShow"></param>
        /// <returns></returns>
        object GetDescribeValue(string devicecode, string filedcode, ref bool isShow);
        /// <summary>
        /// 获取状态描述值
        /// </summary>
        /// <param name="devicecode"></param>
        /// <param name="filedcode"></param>
        /// <returns></returns>
        object GetDescribeValue(string devicecode, string filedcode);
        /// <summary>
        /// 设置分拣状态,1,分拣中，2：分拣已完成，3：分拣暂停
        /// </summary>
        void SetSortStatus();
        /// <summary>
        /// 建包道口信息
        /// </summary>
        void CheckChannelInfo(bool isHaveStock = false);
        /// <summary>
        /// 清空sled信息
        /// </summary>
        void ClearStripedLedInfo();
        /// <summary>
        /// 开始分拣,分拣按钮下行
        /// </summary>
        void StartSort();
        /// <summary>
        /// 恢复分拣
        /// </summary>
        void ResumeStartSort();
        /// <summary>
        /// 完成设备初始化，启动设备线程,isSetDb是否置分拣批次信息表
        /// </summary>
        void CompleteSort(bool isSetDb = true);
        /// <summary>
        /// Resume counterpart of CompleteSort. isSetDb defaults to true, so pass false to leave the
        /// batch table untouched.
        /// </summary>
        void ResumeCompleteSort(bool isSetDb = true);
        /// <summary>
        /// Device-side step with the same name as IResumeSortService.ResumeFinishSort, but it takes
        /// no line number.
        /// </summary>
        void ResumeFinishSort();
        /// <summary>
        /// 分拣暂停
        /// </summary>
        void PauseSort();
        /// <summary>
        /// Counterpart of PauseSort, separate from ResumeStartSort.
        /// </summary>
        void ResumeSort();
        /// <summary>
        /// 清空设备分拣
        /// </summary>
        void ClearSort();
        /// <summary>
        /// 其他设备操作
        /// </summary>
        /// <param name="plcIndex"></param>
        /// <param name="itemName"></param>
        /// <param name="data"></param>
        void OtherDeviceOperate(int plcIndex, string itemName, int[] data);
        /// <summary>
        /// 读取Plc数据
        /// </summary>
        /// <param name="plcindex"></param>
        /// <param name="itemName"></param>
        /// <returns></returns>
        int[] GetPlcData(int plcindex, string itemName);
        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="devicecode"></param>
        /// <param name="taskNo"></param>
        /// <returns></returns>
        string GetOrderInfo(string devicecode,string taskNo);
        /// <summary>
        /// 设置可以完成状态
        /// </summary>
        void SetCanFinishSort();
    }
}

using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 下发数据仓储接口
    /// </summary>
    public interface IDownRepo
    {
        /// <summary>
        /// 获取未下发的批次
        /// </summary>
        /// <returns></returns>
        List<string> GetSortBatchIds();

        /// <summary>
        /// 添加批次
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        bool AddBatch(string jsonStr);
        
        /// <summary>
        /// Like AddBatch, each Add method takes one JSON string and returns a bool; the caller
        /// decides what a false means for the rest of the load.
        /// </summary>
        bool AddChannel(string jsonStr);

        bool AddProduct(string jsonStr);

        bool AddCust(string jsonStr);
        
        bool AddPath(string jsonStr);

        /// <summary>
        /// 添加订单数据
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        bool AddOrderMas(string jsonStr);

        /// <summary>
        /// 添加订单明细数据
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        bool AddOrderDet(string jsonStr);

        /// <summary>
        /// AddTag, AddPackageMas and AddPackageDet follow the same JSON string and bool result form
        /// as the methods above.
        /// </summary>
        bool AddTag(string jsonStr);

        bool AddPackageMas(string jsonStr);

        bool AddPackageDet(string jsonStr);

        /// <summary>
        /// 删除分拣数据
        /// </summary>
        /// <returns></returns>
        bool DeleteSortData(string id);
    }
}

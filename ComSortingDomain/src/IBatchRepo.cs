namespace Com.Sorting.Domain
{
    /// <summary>
    /// 批次仓储接口
    /// </summary>
    public interface IBatchRepo
    {
        /// <summary>
        /// 测试数据库连接
        /// </summary>
        /// <returns></returns>
        bool GetDbConnect();
        /// <summary>
        /// 获取当前批次（未完成的批次）
        /// </summary>
        /// <returns></returns>
        batch Get();
        /// <summary>
        /// 获取已分拣件数
        /// </summary>
        /// <returns></returns>
        int GetSortedQty();

        /// <summary>
        /// 分拣开始更新分拣批次开始时间
        /// </summary>
        /// <param name="batchId"></param>
        /// <returns></returns>
        bool UpdateBeginSort(string batchId);

        /// <summary>
        /// 分拣完成更新分拣批次
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        bool UpdateEndSort(batch entity);
    }
}

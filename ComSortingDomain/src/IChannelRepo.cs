using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 货道仓储接口
    /// </summary>
    public interface IChannelRepo
    {
        /// <summary>
        /// There are two list methods: GetListWithProductName is documented as returning every
        /// channel, while GetList makes no such promise.
        /// </summary>
        List<channel> GetList();

        /// <summary>
        /// 获取所有货道信息
        /// </summary>
        /// <returns></returns>
        List<channel> GetListWithProductName();

        /// <summary>
        /// 根据货道获取当前总件数
        /// </summary>
        /// <param name="channelCode"></param>
        /// <returns></returns>
        int GetNoSortQty(string channelCode);

        /// <summary>
        /// 根据货道获取已分拣件数
        /// </summary>
        /// <param name="channelCode"></param>
        /// <returns></returns>
        int GetSortedQty(string channelCode);

    }
}

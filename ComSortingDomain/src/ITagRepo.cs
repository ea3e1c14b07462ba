using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 码单明细（标签）仓储接口
    /// </summary>
    public interface ITagRepo
    {
        /// <summary>
        /// 根据序号获取标签
        /// </summary>
        /// <param name="serialNo"></param>
        /// <returns></returns>
        List<tag> GetTagListBySerialNo(int serialNo);

        /// <summary>
        /// 更新标签状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        bool UpdateTag(string id, int state);

        /// <summary>
        /// Changes every tag of one serialNo at once, unlike UpdateTag, which changes a single tag
        /// by id. It takes a state int in the same way.
        /// </summary>
        bool UpdateTagPrint(int serialNo, int state);

        /// <summary>
        /// 打印齐全
        /// </summary>
        /// <param name="serialNo"></param>
        /// <returns></returns>
        bool UpdateTagOutFinish(int serialNo);

    }
}

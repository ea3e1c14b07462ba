/*
 * Route repository; when no argument is given, getCurPathInfo receives -1 as its serialNo, and
 * progress is recorded through addSortProgress.
 */
using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    public interface IPathRepo
    {
        List<path> GetList();
        
        /// <summary>
        /// 获取当前分拣中的线路（可能同时有多条）
        /// </summary>
        /// <returns></returns>
        path getCurPathInfo(int serialNo =-1);

        int getSortedQty(string pathCode);

        bool addSortProgress(sortProgress progress);

    }
}

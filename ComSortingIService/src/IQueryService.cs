using Com.Common;
using System.Collections.Generic;
using System.Data;

namespace Com.Sorting.IService
{
    /// <summary>
    /// Runs SQL text passed in as a string, and writes sort results back upstream. Each Update
    /// method returns a bool.
    /// </summary>
    public interface IQueryService
    {
        /// <summary>
        /// 公用查询方法，返回是DataTable类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        DataTable CommonQuery<T>(string sql, T t) where T : class;
        /// <summary>
        /// 公用查询语句，根据SQL返回DataTable类型
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        DataTable CommonQuery(string sql);
        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        object CommonQueryScalar(string sql);
        /// <summary>
        /// Maps each row into a new T, which is why T must be a class with a parameterless
        /// constructor.
        /// </summary>
        List<T> CommonQueryList<T>(string sql)where T:class,new();

        /// <summary>
        /// 更新分拣结果到订单上位
        /// </summary>
        /// <param name="vms"></param>
        bool UpdateTaskMas(List<TaskMasVM> vms);
        /// <summary>
        /// 更新分拣结果到订单上位
        /// </summary>
        /// <param name="vms"></param>
        bool UpdateTagInfo(List<TagInfoVM> vms);
        /// <summary>
        /// 更新分拣结果到订单上位
        /// </summary>
        /// <param name="vms"></param>
        bool UpdatePackageMas(List<PackageVm> vms);
        /// <summary>
        /// Writes product rows and returns a bool, like the other update methods.
        /// </summary>
        bool UpdateProduct(List<ProductVM> vms);
    }
}

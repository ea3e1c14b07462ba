/*
 * Gives cached access to the current batch's product list and lets a caller change a product's
 * dimensions. GetList reads through BasicDataCache keyed by the batch id, and QueryFromDb loads a
 * batch's sort_product rows. UpdateProduct writes the sizes and then invalidates that batch's
 * cache entry.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System.Linq;

namespace Com.Sorting.Repository
{
    public class ProductRepo : BasicDataCache<product>, IProductRepo
    {
        #region CommonQuery

        public List<product> GetList()
        {
            return base.GetList(IdHelper.BatchId);
        }

        protected override List<product> QueryFromDb(string batchId)
        {
            string sql = string.Format(@"SELECT id,productcode,productname,ledproductname,
                        productwidth,productheight,productlength,qty,prepareqty,stockqty,jqty,stackqty,batchid
                        FROM sort_product WHERE batchid = '{0}'", batchId);
            return SqlHelperFactory.GetHelper().GetList<product>(sql).ToList();
        }

        #endregion

        #region DML

        /// <summary>
        /// Arguments come as width, height, length while the format lists length before height, and
        /// each value still lands in its own column. The cache is invalidated only when a row
        /// changed, so the next GetList reloads the new sizes.
        /// </summary>
        public bool UpdateProduct(string id, int width, int height, int length)
        {
            var sql = string.Format(@"update sort_product set productWidth={0},productLength={1},productHeight={2}
                where id = @id ", width, length, height);

            var result = SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@id", id ?? string.Empty)) > 0;
            if (result)
                Invalidate(IdHelper.BatchId);

            return result;
        }

        #endregion
    }
}

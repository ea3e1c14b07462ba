/*
 * Reads and updates the current batch's package records through the shared SqlHelper. The batch is
 * IdHelper.BatchId, masters are in sort_packagemas and detail lines in sort_packagedet.
 * GetNextPackageNo finds the lowest later package whose state is still below PackageFinish, and
 * GetListByPackageNo loads that number's master rows. GetPackageDet loads a master's lines by its
 * id, and UpdateState writes a new state with the current time.
 */
using System.Collections.Generic;
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System.Linq;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

namespace Com.Sorting.Repository
{
    public class PackageRepo : IPackageRepo
    {
        /// <summary>
        /// Returns 0 when no package qualifies, because MIN over no rows yields a database null,
        /// which the check below maps to 0. Example: with open packages 3, 5 and 8 and finishNo 4,
        /// the result is 5.
        /// </summary>
        public int GetNextPackageNo(int finishNo)
        {
            var sql = string.Format(@"select min(packageNo) from sort_packagemas 
                        where batchId = '{0}' and packageNo > {1} and state < {2}", IdHelper.BatchId, finishNo, (int)EmPackageState.PackageFinish);

            var packageNo = SqlHelperFactory.GetHelper().ExecuteScalar(sql);

            if (packageNo == null || string.IsNullOrEmpty(packageNo.ToString()))
                return 0;
            else
                return Convert.ToInt32(packageNo);
        }

        public List<PackageMas> GetListByPackageNo(int packageNo)
        {
            var sql = string.Format(@"select id,packageNo,station,state from sort_packagemas 
                        where batchId = '{0}' and packageNo = {1} ", IdHelper.BatchId, packageNo);

            return SqlHelperFactory.GetHelper().GetList<PackageMas>(sql).ToList();
        }

        public List<packageDet> GetPackageDet(string packageMasId)
        {
            var sql = @"select packagestationno,productCode,layerNo,qty from sort_packagedet where masid = @masId";
            return SqlHelperFactory.GetHelper().GetList<packageDet>(sql,
                new SqlParameter("@masId", packageMasId ?? string.Empty)).ToList();
        }

        /// <summary>
        /// Stamps sortTm with IdHelper.DateTimeNow and returns true only if a row with that id was
        /// updated.
        /// </summary>
        public bool UpdateState(PackageMas entity)
        {
            var sql = string.Format(@"update sort_packagemas
                     set state = {0},sortTm = '{1}' where id = @id", entity.state, IdHelper.DateTimeNow);

            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@id", entity.id ?? string.Empty)) > 0;
        }
    }
}

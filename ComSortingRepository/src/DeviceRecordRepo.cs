/*
 * Keeps device status records in sort_record, scoped to the current IdHelper.BatchId.
 * AddFaultRecord opens a record with a start time and no end time. GetExistFaultRecord finds an
 * open record for a device and status code, UpdateFaultRecord closes one record by id, and
 * ClearAllFaultRecord closes every open record of the batch. The three list methods read the
 * batch's records with different filters, each ordered by happentm.
 */
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace Com.Sorting.Repository
{
    public class DeviceRecordRepo : IDeviceRecordRepo
    {
        public List<deviceRecord> GetFaultRecord()
        {
            // Only records with statustype 1 and isaffectint 1 are returned, whether they are
            // still open or already closed.
            var strSql = @"SELECT r.devicename,r.devicetype,r.statuscode,r.statusname,
                                   r.statustype,r.isaffectint,r.happentm,r.endtm
                           FROM sort_record r
                           WHERE r.batchid = @batchId AND r.statustype = 1 AND r.isaffectint = 1
                           ORDER BY r.happentm";
            return SqlHelperFactory.GetHelper().GetList<deviceRecord>(strSql,
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty)).ToList();
        }

        public List<deviceRecord> GetPauseRecord()
        {
            // Filters on status code '9002' alone, regardless of statustype or isaffectint.
            var strSql = @"SELECT r.devicename,r.devicetype,r.statuscode,r.statusname,
                               r.statustype,r.isaffectint,r.happentm,r.endtm
                       FROM sort_record r
                       WHERE r.batchid = @batchId AND r.statuscode = '9002'
                       ORDER BY r.happentm";
            return SqlHelperFactory.GetHelper().GetList<deviceRecord>(strSql,
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty)).ToList();
        }


        /// <summary>
        /// 获取待上游记录
        /// </summary>
        public List<deviceRecord> GetDyjWaitRecord()
        {
            // Same filter as GetPauseRecord plus status code 'S5006', so every row GetPauseRecord
            // returns also appears here.
            string strSql = @"SELECT r.devicename,r.devicetype,r.statuscode,r.statusname,
                               r.statustype,r.isaffectint,r.happentm,r.endtm
                        FROM sort_record r
                        WHERE r.batchid = @batchId AND r.statuscode in ('9002','S5006')
                        ORDER BY r.happentm";
            return SqlHelperFactory.GetHelper().GetList<deviceRecord>(strSql,
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty)).ToList();
        }


        /// <summary>
        /// 获取已存在故障数据
        /// </summary>
        /// <param name="deviceName">设备名称</param>
        /// <param name="statusCode">状态编码，已发生未结束</param>
        public deviceRecord GetExistFaultRecord(string deviceName, string statusCode)
        {
            deviceRecord record = null;
            // A record counts as existing only while happentm is set and endtm is null. Once
            // UpdateFaultRecord or ClearAllFaultRecord closes it, this returns null. Unlike the
            // list queries, this one selects id, so the result can be passed straight to
            // UpdateFaultRecord.
            string strSql = @"SELECT TOP 1 r.id,r.devicename,r.devicetype,r.statuscode,r.statusname,
                               r.statustype,r.isaffectint,r.happentm,r.endtm
                        FROM sort_record r
                        WHERE r.batchId = @batchId AND r.devicename = @deviceName AND r.statuscode = @statusCode
                        AND r.happentm IS NOT NULL AND r.endtm IS NULL
                        ";
            var records = SqlHelperFactory.GetHelper().GetList<deviceRecord>(strSql,
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty),
                new SqlParameter("@deviceName", deviceName ?? string.Empty),
                new SqlParameter("@statusCode", statusCode ?? string.Empty));
            if (records != null && records.Count() > 0)
            {
                record = records.First();
            }
            return record;
        }

        public bool UpdateFaultRecord(string id)
        {
            // Overwrites endtm with the current time even if it was already set. Returns false
            // when no row has this id.
            string strSql = @"update sort_record set endtm = @endTm where id = @id";
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(strSql,
                new SqlParameter("@id", id ?? string.Empty),
                new SqlParameter("@endTm", IdHelper.DateTimeNow)) > 0;
        }

        public bool AddFaultRecord(deviceRecord record)
        {
            string strSql = @"INSERT INTO sort_record
                (id,batchId,deviceName,deviceType,statusCode,statusName,isaffectInt,statustype,happentm)
                VALUES
                (@id,@batchId,@deviceName,@deviceType,
                @statusCode,@statusName,@isAffectInt,@statusType,@happenTm)";
            // endtm is left unset, so the record starts open. happentm is the insert time, not a
            // field of record. batchId comes from record, so GetExistFaultRecord finds it only when
            // it equals the current IdHelper.BatchId.
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(strSql,
                new SqlParameter("@id", record.id ?? string.Empty),
                new SqlParameter("@batchId", record.batchId ?? string.Empty),
                new SqlParameter("@deviceName", record.deviceName ?? string.Empty),
                new SqlParameter("@deviceType", record.deviceType ?? string.Empty),
                new SqlParameter("@statusCode", record.statusCode ?? string.Empty),
                new SqlParameter("@statusName", record.statusName ?? string.Empty),
                new SqlParameter("@isAffectInt", record.isAffectInt),
                new SqlParameter("@statusType", record.statusType),
                new SqlParameter("@happenTm", IdHelper.DateTimeNow)) > 0;
        }

        /// <summary>
        /// 结束本批次全部未结束的设备记录
        /// </summary>
        public bool ClearAllFaultRecord()
        {
            // Closes open records of the current batch only. It returns false when nothing was
            // open, so false does not by itself mean the update failed.
            var sql = @"UPDATE sort_record 
                        SET endtm = @endTm
                        WHERE endtm IS NULL AND batchId = @batchId";
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@endTm", IdHelper.DateTimeNow),
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty)) > 0;
        }

    }
}

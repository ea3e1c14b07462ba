/*
 * Loads downloaded sorting data into the database and removes it again per batch. Each public Add
 * method takes a JSON array and deserializes it with Newtonsoft.Json into the matching D_ class.
 * It then turns every element into an INSERT statement, passing the string arguments through
 * SqlText so single quotes are doubled. Apart from AddBatch, the loaders send their statements in
 * chunks of size rows through the helper from SqlHelperFactory. The channel, product and path
 * loaders then invalidate BasicDataCache for the first row's batchId. DeleteSortData clears every
 * table of one batch in a single command, and GetSortBatchIds lists batch ids for the current
 * IdHelper.LineCode.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Com.Sorting.Repository
{
    /// <summary>
    /// Implements IDownRepo; the only field is the chunk size, and every method asks
    /// SqlHelperFactory for a helper when it runs.
    /// </summary>
    public class DownRepo:IDownRepo
    {
        /// <summary>
        /// Reads the id column of sort_batch for IdHelper.LineCode. It returns null when the helper
        /// gives no data set or no table, and an empty list when the table has no rows.
        /// </summary>
        public List<string> GetSortBatchIds()
        {
            string sql = string.Format("select id from sort_batch where linecode = '{0}' ", IdHelper.LineCode);
            var set = SqlHelperFactory.GetHelper().ExecuteDataSet(sql);
            if (set == null || set.Tables.Count == 0)
            { return null; }
            var tb = set.Tables[0];
            var idlist = new List<string>(tb.Rows.Count);
            foreach (System.Data.DataRow item in tb.Rows)
            {
                // Column 0 is the selected id; ToString turns a numeric id into its text form, so
                // callers always receive strings.
                idlist.Add(item[0].ToString());
            }
            return idlist;
        }
        /// <summary>
        /// Number of rows per INSERT command in the chunked loaders: 250 rows give Math.Ceiling(250
        /// / 100.0) = 3 commands holding 100, 100 and 50 statements.
        /// </summary>
        private int size = 100;
        /// <summary>
        /// Inserts all sort_batch rows in one command with no chunking. Unlike the other loaders,
        /// it returns false for a null or empty array, and true only when the helper reports a
        /// positive affected count.
        /// </summary>
        public bool AddBatch(string jsonStr)
        {
            var list = JsonConvert.DeserializeObject<List<D_Batch>>(jsonStr);
            if (list == null || list.Count == 0)
                return false;

            StringBuilder sb = new StringBuilder();
            foreach (var item in list)
            {
            // SqlText.Args doubles quotes in the string fields, while int fields are formatted as
            // numbers inside the quotes. A null string is written by AppendFormat as empty text,
            // giving '' in the SQL.
            sb.AppendFormat(
                @"INSERT INTO sort_batch
                (id,orderdate,linecode,batchcode,qty,custnum,custavgqty,ordernum,orderavgqty,pickdate)
                values
                ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}');",
                SqlText.Args(item.id, item.orderDate,item.lineCode,item.batchCode,item.qty,item.custNum,item.custAvgQty,
                item.orderNum,item.orderAvgQty,item.pickDate)
                );
            }
            // All statements are joined with semicolons and sent as one batch, so the result
            // depends on the count the helper returns for the whole text.
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sb.ToString())>0;
        }

        /// <summary>
        /// Inserts channels in chunks of size rows. A null or empty array counts as success: it
        /// returns true without touching the database or the cache. The flag is reassigned for
        /// every chunk, so the returned value reflects only the last chunk's affected count.
        /// </summary>
        public bool AddChannel(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_Channel>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            // Casting to double keeps the division fractional so Ceiling rounds a partial chunk
            // up: 101 rows give 2 chunks, 100 rows give 1.
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                // Skip and Take select chunk i: with i = 1 that is elements 100 through 199, or
                // fewer on the last chunk.
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_channel
                        (id,channelcode,productcode,entryqty,stockqty,batchid,qty,channelname,linecode,sublinecode,
		                mcsdownno,carcode,isdynamic)
                        values
                        ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}');",
                        SqlText.Args(item.id, item.channelCode, item.productCode, item.entryQty, item.stockQty, item.batchId, item.qty, item.channelName, item.lineCode, item.subLineCode,
                        item.mcsDownNo, item.carCode, item.isDynamic)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                // Clearing the builder keeps each command to one chunk; without it every later
                // command would resend all earlier statements and insert them again.
                sb.Clear();
            }
            // Empty input has already returned, so this runs whenever rows were inserted; it
            // clears cached channels only for the first element's batchId, even if the array holds
            // several batches.
            if(list.Count>0)
            BasicDataCache<channel>.Invalidate(list[0].batchId);
            return result;
        }

        /// <summary>
        /// Inserts products in chunks of size rows with the same empty-input and last-chunk result
        /// rules as AddChannel, then invalidates cached products for the first element's batchId.
        /// Prices arrive and are stored as strings.
        /// </summary>
        public bool AddProduct(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_Product>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_product
                        (id,productcode,qty,prepareqty,batchid,stockqty,ledproductname,productname,
		                productheight,productlength,productwidth,buyprice,costprice,tradeprice,stackqty,
                        jqty,barcode,jbarcode)
                        values
                        ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}',
                        '{13}','{14}','{15}','{16}','{17}');",
                        SqlText.Args(item.id, item.productCode, item.qty, item.prepareQty, item.batchId, item.stockQty, item.ledProductName, item.productName,
                        item.productHeight, item.productLength, item.productWidth, item.buyPrice, item.costPrice, item.tradePrice, item.stackQty,
                        item.jqty, item.barCode, item.jBarCode)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            if (list.Count > 0)
                BasicDataCache<product>.Invalidate(list[0].batchId);
            return result;
        }

        /// <summary>
        /// Inserts customers after numbering them within their route. Ordering by pathCode and then
        /// custSequence makes each route's customers consecutive, so sortIndex counts them in
        /// sequence order. Unlike the channel, product and path loaders, it invalidates no cache.
        /// </summary>
        public bool AddCust(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_Cust>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = 0;
            string referPath = string.Empty;
            // The sort must come before chunking. The numbering below only restarts when pathCode
            // changes, so an unsorted list would restart a route's count each time that route
            // reappeared.
            list = list.OrderBy(x => x.pathCode).ThenBy(x => x.custSequence).ToList();
            num = (int)Math.Ceiling((double)list.Count / size);
            // sortIndex and referPath live outside the chunk loop, so numbering carries across
            // chunk boundaries: a route covering elements 98 to 101 gets 1, 2, 3, 4, not a restart
            // at element 100.
            int sortIndex = 0;
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    // A change of pathCode restarts the per-route numbering at 1, and a repeated
                    // pathCode increments it. Customers without a pathCode leave referPath null.
                    if (!string.Equals(referPath, item.pathCode))
                    {
                        sortIndex = 1;
                        referPath = item.pathCode;
                    }
                    else
                    { 
                        sortIndex++;
                    }
                    // Example: pathCodes A, A, B after sorting give sortIndex 1, 2, 1, which is
                    // written to the sortIndex column in the last position.
                    sb.AppendFormat(
                        @"INSERT INTO sort_cust
                    (id,custcode,serialnumber,pathcode,qty,batchid,custname,custsequence,driver,licensecode,
                        manager,phone,address,sortIndex)
                    values
                        ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}');",
                        SqlText.Args(item.id, item.custCode, item.serialNumber, item.pathCode, item.qty, item.batchId, item.custName, item.custSequence, item.driver, item.licenseCode,
                        item.manager, item.phone, item.address, sortIndex)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }

            return result;
        }

        /// <summary>
        /// Inserts route rows in chunks of size rows, copying sortIndex from the input as given
        /// rather than computing it as AddCust does. Afterwards cached paths for the first
        /// element's batchId are invalidated.
        /// </summary>
        public bool AddPath(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_Path>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_path
                    (id,pathcode,qty,batchid,pathname,pathsequence,sortindex,areacode,areaname,areasequence)
                    values
                    ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}');",
                        SqlText.Args(item.id, item.pathCode, item.qty, item.batchId, item.pathName, item.pathSequence, item.sortIndex,
                        item.areaCode, item.areaName, item.areaSequence)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            if (list.Count > 0)
                BasicDataCache<path>.Invalidate(list[0].batchId);
            return result;
        }

        /// <summary>
        /// Inserts order headers in chunks of size rows, with customer and route names copied onto
        /// each row; no cache is invalidated and the state column is not written.
        /// </summary>
        public bool AddOrderMas(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_OrderMas>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_ordermas
                    (id,ordercode,serialno,sublinecode,sublineqty,totalqty,exportno,custcode,batchid,
                     sortSequence,mergeflag,pickindex,orderDate,lineCode,batchCode,custName,custSequence,pathCode,
                    pathName,pathsequence
                    )
                    values
                    ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}',
                    '{13}','{14}','{15}','{16}','{17}','{18}','{19}');",
                        SqlText.Args(item.id, item.orderCode, item.serialNo, item.subLineCode, item.subLineQty, item.totalQty, item.exportNo, item.custCode,
                        item.batchId, item.sortSequence, item.mergeFlag, item.pickIndex, item.orderDate, item.lineCode, item.batchCode,
                        item.custName, item.custSequence, item.pathCode, item.pathName, item.pathSequence)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            return result;
        }

        /// <summary>
        /// Inserts order detail lines in chunks. Each row keeps its header's id in ordermasid, the
        /// column OrderRepo.GetDetailListById filters on.
        /// </summary>
        public bool AddOrderDet(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_OrderDet>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_orderdet
                    (id,channelcode,productcode,qty,ordermasid,batchid,channelName,productName)
                    values
                    ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}');",
                        SqlText.Args(item.id, item.channelCode, item.productCode, item.qty, item.orderMasId, item.batchId,
                        item.channelName, item.productName)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            return result;
        }

        /// <summary>
        /// Inserts tag rows in chunks of size rows with the same empty-input and last-chunk result
        /// rules; no cache is invalidated.
        /// </summary>
        public bool AddTag(string jsonStr)
        {
            bool result = false;
            var list = JsonConvert.DeserializeObject<List<D_Tag>>(jsonStr);
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @" INSERT INTO sort_tag
                    (id,batchid,serialno,packageno,sublinecode,custserialnumber,productcode,channelcode,sequence)
                    values
                    ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}');",
                        SqlText.Args(item.id, item.batchId, item.serialNo, item.packageNo, item.subLineCode, item.custSerialNumber, item.productCode,
                        item.channelCode, item.sequence)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            return result;
        }

        /// <summary>
        /// Only deserializes; the private overload performs the insert, so a null or empty array
        /// ends up returning true.
        /// </summary>
        public bool AddPackageMas(string jsonStr)
        {
            var list = JsonConvert.DeserializeObject<List<D_PackageMas>>(jsonStr);
            return AddPackageMas(list);
        }
        /// <summary>
        /// Only deserializes and delegates to the private list overload, which applies the
        /// empty-input and chunking rules.
        /// </summary>
        public bool AddPackageDet(string jsonStr)
        {

            var list = JsonConvert.DeserializeObject<List<D_PackageDet>>(jsonStr);
            return AddPackageDet(list);
        }
        /// <summary>
        /// Inserts package headers in chunks of size rows; the returned flag reflects the last
        /// chunk only.
        /// </summary>
        private bool AddPackageMas(List<D_PackageMas> list)
        {
            bool result = false;
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_packagemas
                    (id,batchId,pathcode,packageno,exportno,qty,station,mergeFlag,finishFlag,
                    orderDate,lineCode,batchCode,pathName,pathsequence)
                    values
                    ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}');",
                        SqlText.Args(item.id, item.batchId, item.pathCode, item.packageNo, item.exportNo, item.qty, item.station,
                        item.mergeFlag, item.finishFlag,
                        item.orderDate, item.lineCode, item.batchCode, item.pathName, item.pathSequence)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            return result;
        }

        /// <summary>
        /// Inserts package detail rows in chunks of size rows, each carrying its header's id in the
        /// masid column.
        /// </summary>
        private bool AddPackageDet(List< D_PackageDet> list)
        {
            bool result = false;
            if (list == null || list.Count == 0)
                return true;

            StringBuilder sb = new StringBuilder();
            var helper = SqlHelperFactory.GetHelper();
            int num = (int)Math.Ceiling((double)list.Count / size);
            for (int i = 0; i < num; i++)
            {
                foreach (var item in list.Skip(i * size).Take(size).ToList())
                {
                    sb.AppendFormat(
                        @"INSERT INTO sort_packagedet
                    (id,masid,serialno,custcode,productcode,channelcode,sequence,
                    layerNo,packageStationNo,orderCode,qty,batchId,pickIndex,custName,custSequence,
                    channelName,productName)
                    values
                    ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}','{14}','{15}','{16}');",
                        SqlText.Args(item.id, item.masId, item.serialNo, item.custCode, item.productCode, item.channelCode, item.sequence, item.layerNo,
                        item.packageStationNo, item.orderCode, item.qty, item.batchId, item.pickIndex,
                        item.custName, item.custSequence, item.channelName, item.productName)
                        );
                }
                result = helper.ExecuteNonQuery(sb.ToString()) > 0;
                sb.Clear();
            }
            return result;
        }

        /// <summary>
        /// Deletes one batch from every sort table in a single command. The ten tables keyed by
        /// batchid are cleared first, and the sort_batch row, matched by id, comes last. The id is
        /// escaped once and reused in all eleven statements. The method returns true when the
        /// helper reports a positive count.
        /// </summary>
        public bool DeleteSortData(string id)
        {
            id = SqlText.Escape(id);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DELETE FROM sort_orderdet WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_ordermas WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_channel WHERE batchid = '{0}';",id);
            sb.AppendFormat("DELETE FROM sort_cust WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_path WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_product WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_tag WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_packagedet WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_packagemas WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_record WHERE batchid = '{0}';", id);
            sb.AppendFormat("DELETE FROM sort_batch WHERE id = '{0}';", id);
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sb.ToString()) > 0;
        }
    }

    /// <summary>
    /// Escapes values that are embedded in single-quoted SQL literals by the repository methods.
    /// </summary>
    internal static class SqlText
    {
        /// <summary>
        /// Doubles each single quote, so it's becomes it''s inside '...'; null passes through as
        /// null.
        /// </summary>
        public static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Replaces every string element of the array in place with its escaped form and returns
        /// the same array, which AppendFormat then uses as its argument list. Ints and other
        /// non-string values are left unchanged for AppendFormat to format.
        /// </summary>
        public static object[] Args(params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                var text = values[i] as string;
                if (text != null)
                    values[i] = Escape(text);
            }
            return values;
        }
    }

    /// <summary>
    /// One element of the JSON array read by AddBatch; Newtonsoft.Json matches these property names
    /// to the JSON keys without regard to case.
    /// </summary>
    public class D_Batch
    {
        public string id { get; set; }
        public string orderDate { get; set; }
        public int lineCode { get; set; }
        public string batchCode { get; set; }
        public int custNum { get; set; }
        public int custAvgQty { get; set; }
        public int orderNum { get; set; }
        public int orderAvgQty { get; set; }
        public string pickDate { get; set; }
        public int qty { get; set; }
    }

    /// <summary>
    /// One element of the AddChannel array; its int fields such as isDynamic and carCode are
    /// written as quoted numbers.
    /// </summary>
    public class D_Channel
    {
        public string id { get; set; }
        public string channelCode { get; set; }
        public string productCode { get; set; }
        public int entryQty { get; set; }
        public int stockQty { get; set; }
        public string batchId { get; set; }
        public int qty { get; set; }
        public string channelName { get; set; }
        public int mcsDownNo { get; set; }
        public int subLineCode { get; set; }
        public int lineCode { get; set; }
        public int carCode { get; set; }
        public int isDynamic { get; set; }
    }

    /// <summary>
    /// One element of the AddCust array; it has no sortIndex, since AddCust computes that column
    /// from pathCode and custSequence.
    /// </summary>
    public class D_Cust
    {
        public string id { get; set; }
        public string custCode { get; set; }
        public int serialNumber { get; set; }
        public string pathCode { get; set; }
        public string batchId { get; set; }
        public int qty { get; set; }
        public string custName { get; set; }
        public int custSequence { get; set; }
        public string manager { get; set; }
        public string address { get; set; }
        public string licenseCode { get; set; }
        public string phone { get; set; }
        public string driver { get; set; }
    }

    /// <summary>
    /// One element of the AddOrderDet array, linked to its header through orderMasId.
    /// </summary>
    public class D_OrderDet
    {
        public string id { get; set; }
        public string channelCode { get; set; }
        public string productCode { get; set; }
        public int qty { get; set; }
        public string orderMasId { get; set; }
        public string batchId { get; set; }
        public string channelName { get; set; }
        public string productName { get; set; }
    }

    /// <summary>
    /// One element of the AddOrderMas array, carrying batch, customer and route fields that are
    /// copied onto each header row.
    /// </summary>
    public class D_OrderMas
    {
        public string id { get; set; }
        public string orderCode { get; set; }
        public int serialNo { get; set; }
        public int subLineCode { get; set; }
        public int subLineQty { get; set; }
        public int totalQty { get; set; }
        public int exportNo { get; set; }
        public string custCode { get; set; }
        public string batchId { get; set; }
        public int sortSequence { get; set; }
        public int mergeFlag { get; set; }
        public int pickIndex { get; set; }
        public int finishFlag { get; set; }
        public string orderDate { get; set; }
        public int lineCode { get; set; }
        public string batchCode { get; set; }
        public string custName { get; set; }
        public int custSequence { get; set; }
        public string pathName { get; set; }
        public string pathCode { get; set; }
        public int pathSequence { get; set; }
    }

    /// <summary>
    /// One element of the AddPackageDet array, linked to its header through masId.
    /// </summary>
    public class D_PackageDet
    {
        public string id { get; set; }
        public string masId { get; set; }
        public string batchId { get; set; }
        public int serialNo { get; set; }
        public string channelCode { get; set; }
        public string custCode { get; set; }
        public string productCode { get; set; }
        public int sequence { get; set; }
        public int layerNo { get; set; }
        public int packageStationNo { get; set; }
        public string orderCode { get; set; }
        public int qty { get; set; }
        public int pickIndex { get; set; }
        public string custName { get; set; }
        public int custSequence { get; set; }
        public string channelName { get; set; }
        public string productName { get; set; }
    }

    /// <summary>
    /// One element of the AddPackageMas array.
    /// </summary>
    public class D_PackageMas
    {
        public string id { get; set; }
        public string batchId { get; set; }
        public string pathCode { get; set; }
        public int packageNo { get; set; }
        public int exportNo { get; set; }
        public int qty { get; set; }
        public int sequence { get; set; }
        public int station { get; set; }
        public int mergeFlag { get; set; }
        public int finishFlag { get; set; }
        public int pickIndex { get; set; }
        public string orderDate { get; set; }
        public int lineCode { get; set; }
        public string batchCode { get; set; }
        public string pathName { get; set; }
        public int pathSequence { get; set; }
    }

    /// <summary>
    /// One element of the AddPath array.
    /// </summary>
    public class D_Path
    {
        public string id { get; set; }
        public string pathCode { get; set; }
        public int qty { get; set; }
        public string batchId { get; set; }
        public int state { get; set; }
        public string pathName { get; set; }
        public int pathSequence { get; set; }
        public int sortIndex { get; set; }
        public string areaCode { get; set; }
        public string areaName { get; set; }
        public int areaSequence { get; set; }
    }

    /// <summary>
    /// One element of the AddProduct array; prices are strings and the size and count fields are
    /// ints.
    /// </summary>
    public class D_Product
    {
        public string id { get; set; }
        public string productCode { get; set; }
        public int qty { get; set; }
        public int prepareQty { get; set; }
        public string batchId { get; set; }
        public int stockQty { get; set; }
        public int productWidth { get; set; }
        public int productHeight { get; set; }
        public int productLength { get; set; }
        public int jqty { get; set; }
        public int stackQty { get; set; }
        public string buyPrice { get; set; }
        public string tradePrice { get; set; }
        public string costPrice { get; set; }
        public string ledProductName { get; set; }
        public string barCode { get; set; }
        public string jBarCode { get; set; }
        public string productName { get; set; }
    }

    /// <summary>
    /// One element of the AddTag array.
    /// </summary>
    public class D_Tag
    {
        public string id { get; set; }
        public string batchId { get; set; }
        public int serialNo { get; set; }
        public int subLineCode { get; set; }
        public int packageNo { get; set; }
        public int custSerialNumber { get; set; }
        public string productCode { get; set; }
        public string channelCode { get; set; }
        public int sequence { get; set; }
        public int qty { get; set; }
    }
}

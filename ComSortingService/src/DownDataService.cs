/*
 * Downloads one batch of sorting data from the remote service and stores it through an IDownRepo.
 * DownData first deletes every batch the repo reports, then runs three groups of downloads as
 * parallel tasks. Each helper fetches one endpoint by batchId, logs and returns false on a non-200
 * code, and otherwise passes the response data as a string to the matching Add method. If any
 * group fails or anything throws, the batch's rows are deleted and an exception reaches the
 * caller. GetBatchData lists the batches offered for this line.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Toolkit.WebHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Com.Sorting.IService;

namespace Com.Sorting.Service
{
    /// <summary>
    /// 数据下载服务
    /// </summary>
    public class DownDataService : IDownDataService
    {
        /// <summary>
        /// Resolved on the first DownData call and kept afterwards. The helpers use it without a
        /// null check, so they rely on DownData having set it.
        /// </summary>
        private IDownRepo repo;

        public List<BatchVm> GetBatchData()
        {
            // Any code other than 200 throws with the service's message. On success, data is
            // turned back into a string and parsed as a JSON list of BatchVm.
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/getBatchId?lineCode={0}", IdHelper.LineCode));
            if (strResult.code == 200)
            {
                return JsonConvert.DeserializeObject<List<BatchVm>>(strResult.data.ToString());
            }
            throw new Exception(strResult.message);
        }


        /// <summary>
        /// 下载订单批次数据
        /// </summary> 
        public bool DownData(string batchId)
        {
            try
            {
                if (repo == null)
                {
                    repo = AutofacHelper.Create<IDownRepo>();
                }
                // Every batch the repo reports is deleted before downloading, so stored data from
                // earlier batches is removed before the new one is added.
                var batchIds = repo.GetSortBatchIds();
                foreach (var id in batchIds)
                {
                    repo.DeleteSortData(id);
                }
                // The three groups run in parallel and share one repo. Steps inside a group run
                // one after another in the order listed, and a group reports true only when every
                // step did.
                var tasks = new[]
                {
                    //批次、通道、烟条基础信息下载
                    Task.Run<bool>(() => {
                        // The single & evaluates every operand, so a failed step does not skip the
                        // later ones. They still run, and the group returns false.
                        return downBatch(batchId)
                            & downChannel(batchId)
                            & downProduct(batchId)
                            & downCust(batchId)
                            & downPath(batchId);
                    }),
                    //整件、托盘主数据网络获取
                    Task.Run<bool>(() => {
                        return downOrderMas(batchId)
                            & downOrderDet(batchId)
                            & downTag(batchId);
                    }),

                    //小单细目网络获取
                    Task.Run<bool>(()=> {
                        return downPackageMas(batchId)
                            & downPackageDet(batchId);
                    })
                };
                // For example, results true, false, true make flag false, so the batch's rows are
                // deleted and an exception is thrown.
                var result = new bool[tasks.Length];
                // Task.WaitAll waits for all three and throws an AggregateException if a task
                // faulted. The catch below rethrows it, so callers see the wrapped exception
                // rather than the inner one.
                Task.WaitAll(tasks);
                result[0] = tasks[0].Result;
                result[1] = tasks[1].Result;
                result[2] = tasks[2].Result;
                var flag = result.All(x => x);
                if (!flag)
                {
                    // The exception thrown here is caught below, so the batch's rows are deleted a
                    // second time before it propagates.
                    repo.DeleteSortData(batchId);
                    throw new Exception("数据下载失败，详情请看日志信息");
                }
                return flag;
            }
            catch (Exception e)
            {
                // A step that throws leaves no rows of the batch either.
                repo?.DeleteSortData(batchId);
                throw e;
            }
        }


        private bool downBatch(string batchId)
        {
            // Shared pattern of every helper: a non-200 code writes the message to Trace as error
            // and returns false without touching the repo. Otherwise data is converted with
            // ToString and the repo's bool result is returned.
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/batch?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddBatch(data);

        }

        private bool downCust(string batchId)
        {
            // Same pattern against the cust endpoint, stored with AddCust.
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/cust?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddCust(data);
        }

        private bool downPath(string batchId)
        {
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/path?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddPath(data);

        }

        private bool downProduct(string batchId)
        {
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/product?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddProduct(data);
        }

        private bool downChannel(string batchId)
        {
            // Same pattern against the channel endpoint, stored with AddChannel.
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/channel?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddChannel(data);
        }

        private bool downOrderMas(string batchId)
        {
            // Same pattern against the orderMas endpoint, run first in the second parallel group.
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/orderMas?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddOrderMas(data);
        }

        private bool downOrderDet(string batchId)
        {
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/orderDet?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddOrderDet(data);
        }

        private bool downTag(string batchId)
        {
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/tag?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddTag(data);
        }

        private bool downPackageMas(string batchId)
        {
            // Same pattern against the packageMas endpoint, run first in the third parallel group
            // before packageDet.
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/packageMas?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddPackageMas(data);
        }


        private bool downPackageDet(string batchId)
        {
            var strResult = ServiceFactory.Get<object>(string.Format("sort/downData/packageDet?batchId={0}", batchId));
            if (strResult.code != 200)
            {
                System.Diagnostics.Trace.Write(strResult.message, "error");
                return false;
            }
            var data = strResult.data.ToString();
            return repo.AddPackageDet(data);
        }
    }
}

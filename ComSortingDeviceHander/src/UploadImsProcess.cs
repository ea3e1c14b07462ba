/*
 * Sends sorting events to IMS over HTTP. Each UploadImsEvent is first checked against the sort
 * state, then dispatched by UploadType to one of seven upload methods. Each method builds a
 * relative GET path with query parameters taken from its payload and calls
 * ServiceFactory.Get<object>. When the response code is not 200, it traces the response message.
 * Every upload method catches and traces its own exceptions, so a failed request neither stops
 * this worker nor is retried.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Param;
using Com.Toolkit.ThreadEx;
using Com.Toolkit.WebHelper;
using System;
using System.Diagnostics;
using System.Text;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 上传IMS信息的线程处理类
    /// </summary>
    public class UploadImsProcess : BaseProcess<UploadImsEvent>
    {
        protected override void OnStateChanged(TransferValueEvent<UploadImsEvent> eventArgs)
        {
            var evt = eventArgs.Obj;
            try
            {
                // While sorting has not started, only events flagged IsFirst get through; the
                // others are dropped, not held back.
                if (!SortStatusParam.IsStartSort && !evt.IsFirst) return;
                this.OnStateChanged(evt);
            }
            catch (Exception ex)
            {
                Trace.Write($"上传IMS信息线程处理异常，原因：{ex.Message}","error");
            }
            finally
            {
                // Completion is set in finally, so skipped, failed and successful events are all
                // marked complete.
                eventArgs.IsComplete = true;
            }
        }

        private void OnStateChanged(UploadImsEvent evt)
        {
            // Each case reads only its own payload property; an UploadType with no case does
            // nothing.
            switch (evt.UploadType)
            {
                case UploadImsEventEm.BeginSort:
                    this.UploadBeginProcess(evt.BeginSort);
                    break;
                case UploadImsEventEm.FinishSort:
                    this.UploadFinishProcess(evt.FinishSort);
                    break;
                case UploadImsEventEm.Order:
                    this.UploadOrderProcess(evt.Order);
                    break;
                case UploadImsEventEm.Print:
                    this.UploadPrintProcess(evt.Print);
                    break;
                case UploadImsEventEm.Package:
                    this.UploadPackageProcess(evt.Package);
                    break;
                case UploadImsEventEm.Fault:
                    this.UploadFaultProcess(evt.Fault);
                    break;
                case UploadImsEventEm.SortProcess:
                    this.UploadSortProcess(evt.SortProcess);
                    break;
            }
        }
        /// <summary>
        /// 开始分拣的web请求
        /// </summary>
        /// <param name="evt"></param>
        private void UploadBeginProcess(BeginSortEvent evt)
        {
            try
            {
                // Only batchId is sent. A non-200 code is traced but not thrown, so the caller
                // sees no failure.
                var response = ServiceFactory.Get<object>($"sort/upload/beginSort?batchId={evt.batchId}");
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                // The batch id goes into the trace so a failed call can be matched to its batch.
                Trace.Write($"向IMS上传开始分拣信息异常,ID:{evt.batchId} 原因：{ex.Message}", "error");
            }
        }

        /// <summary>
        /// 完成分拣的web请求
        /// </summary>
        /// <param name="evt"></param>
        private void UploadFinishProcess(FinishSortEvent evt)
        {
            try
            {
                // Four finish fields form the query, inserted as text by string interpolation.
                var response = ServiceFactory.Get<object>($"sort/upload/finishSort?batchId={evt.batchId}&lineCode={evt.lineCode}&avgEfficiency={evt.avgEfficiency}&sortTm={evt.sortTm}");
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                Trace.Write($"向IMS上传完成分拣信息异常,ID:{evt.batchId} 原因：{ex.Message}", "error");
            }
        }

        /// <summary>
        /// 订单分拣完成的方法
        /// </summary>
        /// <param name="evt"></param>
        private void UploadOrderProcess(OrderEvent evt)
        {
            try
            {
                // Order completion sends the order id and its sort time.
                var response = ServiceFactory.Get<object>($"sort/upload/order?id={evt.id}&sortTm={evt.sortTm}");
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                Trace.Write($"向IMS上传订单分拣时间异常,ID:{evt.id} 原因：{ex.Message}", "error");
            }
        }

        /// <summary>
        /// 订单打码的方法
        /// </summary>
        /// <param name="evt"></param>
        private void UploadPrintProcess(PrintEvent evt)
        {
            try
            {
                var sb = new StringBuilder();
                // Sub line codes are written as a comma list. Each code is followed by a comma,
                // and the last comma is removed below, so [1, 2] becomes "1,2" and [] stays empty.
                sb.AppendFormat("sort/upload/print?batchId={0}&serialNo={1}&printTm={2}&subLineCodes=", evt.batchId, evt.serialNo, evt.printTm);
                foreach (int item in evt.subLineCodes)
                {
                    sb.AppendFormat("{0},", item);
                }
                if (evt.subLineCodes.Count > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                var response = ServiceFactory.Get<object>(sb.ToString());
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                // Print failures are traced with the serial number rather than a batch or order
                // id.
                Trace.Write($"向IMS上传订单打码时间异常,订单号：{evt.serialNo} 原因：{ex.Message}", "error");
            }
        }

        /// <summary>
        /// 订单打包的方法
        /// </summary>
        /// <param name="evt"></param>
        private void UploadPackageProcess(PackEvent evt)
        {
            try
            {
                // Uses the same id and sortTm parameter names as the order upload, on the package
                // path.
                var response = ServiceFactory.Get<object>($"sort/upload/package?id={evt.id}&sortTm={evt.sortTm}");
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                Trace.Write($"向IMS上传包装分拣时间异常,ID:{evt.id} 原因：{ex.Message}", "error");
            }
        }

        /// <summary>
        /// 设备告警发送的方法
        /// </summary>
        /// <param name="evt"></param>
        private void UploadFaultProcess(FaultEvent evt)
        {
            try
            {
                var builder = new StringBuilder();
                builder.Append("sort/upload/fault");
                // Ten fault fields are passed by position, so placeholders {0} to {9} must stay in
                // the same order as the argument list.
                builder.AppendFormat("?id={0}&batchId={1}&deviceName={2}&deviceType={3}&statusCode={4}&statusName={5}&statusType={6}&isAffectInt={7}&happenTm={8}&endTm={9} ",
                         evt.id, evt.batchId, evt.deviceName, evt.deviceType, evt.statusCode, evt.statusName, evt.statusType, evt.isAffectInt, evt.happenTm, evt.endTm);
                var response = ServiceFactory.Get<object>(builder.ToString());
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                // The fault trace carries only the exception message, with no event identifier.
                Trace.Write($"向IMS上传设备告警记录异常,原因：{ex.Message}", "error");
            }
        }

        /// <summary>
        /// 分拣进度上传
        /// </summary>
        /// <param name="evt"></param>
        private void UploadSortProcess(SortProcessEvent evt)
        {
            try
            {
                var builder = new StringBuilder();
                builder.Append("sort/upload/sortProcess");
                // Five progress fields are passed by position, with {0} to {4} matching the
                // argument order.
                builder.AppendFormat("?batchId={0}&sortedQty={1}&sortedTime={2}&avgEfficiency={3}&sortedProcess={4} ",
                         evt.batchId, evt.sortedQty, evt.sortedTime, evt.avgEfficiency, evt.sortedProcess);
                var response = ServiceFactory.Get<object>(builder.ToString());
                if (response.code != 200)
                {
                    Trace.Write(response.message, "error");
                }
            }
            catch (Exception ex)
            {
                // As with faults, only the exception message is traced for progress uploads.
                Trace.Write($"向IMS上传分拣进度异常,原因：{ex.Message}", "error");
            }
        }


    }
}

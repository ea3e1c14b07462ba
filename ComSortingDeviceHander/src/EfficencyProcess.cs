/*
 * Keeps the SortStatusDevice's batch figures current. For each efficiency event, while sorting has
 * started or when the event is the first, it reads the batch, the sorted count and the fault,
 * pause and wait records. From these it writes counts, elapsed minutes, down times and hourly
 * rates onto the device, while a finished batch shows its stored figures instead. When the sorted
 * count reaches the batch quantity on a non-first event, the batch is closed, fault records are
 * cleared and the end is saved. Each pass over a started, unfinished batch also stores a progress
 * row and publishes a SortProcess upload.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using Com.Toolkit.ThreadEx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Com.Sorting.DeviceHander
{
    public class EfficencyProcess : BaseProcess<EfficencyEvent>
    {
        protected override void OnStateChanged(TransferValueEvent<EfficencyEvent> eventArgs)
        {
            var evt = eventArgs.Obj;
            try
            {
                // A first event is processed even before sorting starts, which fills in the device
                // without closing the batch (see the IsFirst check below).
                if (SortStatusParam.IsStartSort || evt.IsFirst)
                {
                    OnStateChanged(evt);
                }
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("效率计算处理线程异常，原因：{0}", exp.Message), "error");
            }
            finally
            {
                eventArgs.IsComplete = true;
            }
        }

        /// <summary>
        /// Private overload; the override above passes the unwrapped event here.
        /// </summary>
        private void OnStateChanged(EfficencyEvent evt)
        {
            try
            {
                // First throws when no device has this code, and the catch below logs it.
                var device = SortDevice.Instance.AllDevices.Where(x => x.Code == evt.DeviceCode).First() as SortStatusDevice;
                IBatchRepo batchRepo = AutofacHelper.Create<IBatchRepo>();
                var batch = batchRepo.Get();
                if (batch == null)
                {
                    return;
                }
                device.OrderDate = batch.orderDate;
                device.BatchCode = batch.batchCode;
                device.SortQty = batch.qty;
                device.SortedQty = batchRepo.GetSortedQty();
                // For example, 5000 in the batch with 3200 sorted leaves 1800.
                device.NoSortQty = device.SortQty - device.SortedQty;

                /***效率***/
                if (batch.state == (int)EmBatchState.Finish)//已完成
                {
                    device.AvgEfficency = batch.avgEfficency;
                    device.SortEfficency = batch.sortEfficency;
                    device.FaultTm = batch.faultTm;
                    device.SortTm = batch.sortTm;
                }
                else
                {
                    IDeviceRecordRepo repo = AutofacHelper.Create<IDeviceRecordRepo>();
                    // Without a begin time, all timing figures are zeroed in the else branch.
                    if (batch.beginTm.HasValue)
                    {
                        // Elapsed minutes since beginTm: rounding to two places and then
                        // converting to int yields whole minutes.
                        device.SortTm = Convert.ToInt32(Math.Round(DateTime.Now.Subtract(Convert.ToDateTime(batch.beginTm)).TotalMinutes, 2));
                        // Under one minute, the down times and rates keep their previous device
                        // values.
                        if (device.SortTm >= 1)
                        {
                            var faultRecords = repo.GetFaultRecord();
                            device.FaultTm = Convert.ToInt32(CalculateFaultTm(faultRecords));

                            var pauseRecords = repo.GetPauseRecord();
                            device.PauseTm = Convert.ToInt32(CalculateFaultTm(pauseRecords));

                            var dyjWaitRecords = repo.GetDyjWaitRecord();
                            // Minutes, from the same overlap-merging sum.
                            var outWaitTm = Convert.ToInt32(CalculateFaultTm(dyjWaitRecords));

                            // Rates are per hour. For example, 3000 sorted over 130 minutes with
                            // 10 paused gives 3000 / (120 / 60.0) = 1500. The > 1 check also keeps
                            // the divisor from reaching zero.
                            if (device.SortTm - device.PauseTm>1)
                            {
                                device.AvgEfficency = Convert.ToInt32(device.SortedQty / ((device.SortTm - device.PauseTm) / 60.0));
                            }
                            // The sort rate subtracts wait time instead of pause time.
                            if (device.SortTm - outWaitTm > 1)
                            {
                                device.SortEfficency = Convert.ToInt32(device.SortedQty / ((device.SortTm - outWaitTm) / 60.0));
                            }
                        }
                        // A first event never closes a batch; a later event closes it once the
                        // sorted count equals the batch quantity.
                        if (!evt.IsFirst && device.SortedQty == device.SortQty)
                        {
                            SortStatusParam.IsCanCompleteSort = true;
                            batch.state = 1;
                            batch.avgEfficency = device.AvgEfficency;
                            batch.sortEfficency = device.SortEfficency;
                            batch.endTm = DateTime.Now;
                            batch.sortTm = device.SortTm;
                            batch.pauseTm = device.PauseTm;
                            batch.faultTm = device.FaultTm;

                            // Fault records are cleared before the batch end is saved.
                            ClearDeviceStatus();
                            batchRepo.UpdateEndSort(batch);
                        }
                        // Progress is written on every pass over a started batch, including the
                        // pass that closes it.
                        addProgress(batch, device.SortedQty);
                        EventBus.Instance.Publish(new UploadImsEvent()
                        {
                            UploadType = UploadImsEventEm.SortProcess,
                            SortProcess = new SortProcessEvent
                            {
                                batchId = batch.id,
                                sortedQty = device.SortedQty,
                                sortedTime = device.SortTm,
                                avgEfficiency = device.AvgEfficency,
                                sortedProcess = device.SortProgress
                            }
                        });
                    }
                    else
                    {
                        device.AvgEfficency = 0;
                        device.SortEfficency = 0;
                        device.FaultTm = 0;
                        device.PauseTm = 0;
                        device.SortTm = 0;
                    }
                }
                // Every path that gets past the batch check ends here, pushing the device fields
                // through SetDbFiledData; a missing batch returns before this.
                device.SetDbFiledData();
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("效率统计异常,原因：{0}", exp.Message), "error");
            }
        }

        /// <summary>
        /// 添加进度 ,结束时需要调用进度结束
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="sortedQty"></param>
        private void addProgress(batch batch, int sortedQty)
        {
            // Both branches fill in the batch totals. Path fields come from getCurPathInfo(-1),
            // and in the unfinished branch they stay unset when no path is returned.
            IPathRepo pathRepo = AutofacHelper.Create<IPathRepo>();
            var progress = new sortProgress();
            if (batch.state == (int)EmBatchState.Finish)//已完成
            {
                progress.batchId = batch.id;
                progress.qty = batch.qty;
                progress.sortedQty = sortedQty;
                var path = pathRepo.getCurPathInfo(-1);
                progress.pathCode = path.pathCode;
                progress.pathQty = path.qty;
                progress.pathSortedQty = pathRepo.getSortedQty(path.pathCode);
            }
            else
            {
                progress.batchId = batch.id;
                progress.qty = batch.qty;
                progress.sortedQty = sortedQty;
                var path = pathRepo.getCurPathInfo(-1);
                if (path != null)
                {
                    progress.pathCode = path.pathCode;
                    progress.pathQty = path.qty;
                    progress.pathSortedQty = pathRepo.getSortedQty(path.pathCode);
                }
            }
            pathRepo.addSortProgress(progress);
        }

        /// <summary>
        /// Sums record durations in minutes and cuts each record's overlap with the one before: a
        /// start or end at or before the previous end moves up to it. For example, 10:00-10:10,
        /// then 10:05-10:20, then 10:12-10:15 give 10 + 10 + 0 = 20. A missing time counts as now,
        /// so an open record runs to the present. Each record is compared only with the one before
        /// it, and an empty list gives 0.
        /// </summary>
        private double CalculateFaultTm(List<deviceRecord> statusRecords)
        {
            double faultTm = 0;
            if (statusRecords.Any())
            {
                DateTime lastEnd = DateTime.Now;  //记录状态表中上一笔设备故障结束时间。
                DateTime curStart = DateTime.Now; //状态表记录的开始时间，如果<=上一笔的结束时间，则以上一笔结束时间为准。
                DateTime curEnd = DateTime.Now; //状态表记录的结束时间，如果<=上一笔的结束时间，则以上一笔结束时间为准。
                var first = true;  //状态表第一笔，开始时间以及结束时间都取状态表中的时间
                foreach (var record in statusRecords)
                {
                    curStart = record.happenTm == null ? DateTime.Now : Convert.ToDateTime(record.happenTm);
                    curEnd = record.endTm == null ? DateTime.Now : Convert.ToDateTime(record.endTm);
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        //时间重叠部分需要去掉。
                        if (curStart <= lastEnd)
                        {
                            curStart = lastEnd;
                            if (curEnd <= lastEnd)
                            {
                                curEnd = lastEnd;
                            }
                        }
                    }
                    lastEnd = curEnd;
                    faultTm += (curEnd - curStart).TotalMinutes;
                }
            }
            // Rounded to two places; the callers convert the result to whole minutes.
            return Math.Round(faultTm,2);
        }

        /// <summary>
        /// 清除所有告警
        /// </summary>
        private void ClearDeviceStatus()
        {
            try
            {
                // A failure here is logged and does not stop the batch from closing.
                IDeviceRecordRepo repo = AutofacHelper.Create<IDeviceRecordRepo>();
                repo.ClearAllFaultRecord();
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("{0}，清除告警信息异常，原因：{1}", MethodBase.GetCurrentMethod().DeclaringType.ToString(), exp.Message), "error");
            }
        }
    }
}

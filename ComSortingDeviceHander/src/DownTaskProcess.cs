/*
 * Handles down-task replies from the PLC. Each reply's finish numbers are recorded first. Then,
 * while sorting runs and is not paused, the next task for the reply's sub lines is loaded and
 * written to PLC 1. Tag-line tasks go to the Sp* items once every item has been scanned, and other
 * tasks go as per-channel quantity arrays plus merged totals. Only after every write in a chain
 * succeeds is the task marked written and each detail published as an order upload.
 * _lastDownFinishNoMap keeps the last finish number per device, so a repeated reply does not apply
 * the same finish twice.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using Com.Toolkit.ThreadEx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Com.Sorting.DeviceHander
{
    public class DownTaskProcess : BaseProcess<DownTaskEvent>
    {
        /// <summary>
        /// PLC item names for the normal-line write chain; the Sp* names below serve the tag line.
        /// </summary>
        private const string AbnormalWriteTaskNo = "AbnormalWriteTaskNo";
        private const string AbnormalWritePackageNo = "AbnormalWritePackageNo";
        private const string AbnormalWriteQty1 = "AbnormalWriteQty1";
        private const string AbnormalWriteQty2 = "AbnormalWriteQty2";
        private const string AbnormalWriteMergerQty = "AbnormalWriteMergerQty";
        private const string AbnormalWriteExitNo = "AbnormalWriteExitNo";
        private const string AbnormalWriteFinishFlag = "AbnormalWriteFinishFlag";
        private const string SpAbnormalWriteTaskNo = "SpAbnormalWriteTaskNo";
        private const string SpAbnormalWritePackageNo = "SpAbnormalWritePackageNo";
        private const string SpAbnormalWriteQty = "SpAbnormalWriteQty";
        private const string SpAbnormalWriteToatalQty = "SpAbnormalWriteToatalQty";
        private const string SpAbnormalWriteFinishFlag = "SpAbnormalWriteFinishFlag";

        private readonly DownTaskRepo _repo;

        /// <summary>
        /// Last down-finish number applied for each device code, where 0 means none yet; a device's
        /// entry is added on its first event.
        /// </summary>
        private Dictionary<string, int> _lastDownFinishNoMap = new Dictionary<string, int>();

        public DownTaskProcess()
        {
            _repo = new DownTaskRepo();
        }

        /// <summary>
        /// Runs both steps for every reply and marks the event complete in finally, so a reply that
        /// throws is logged and then completed.
        /// </summary>
        protected override void OnStateChanged(TransferValueEvent<DownTaskEvent> eventArgs)
        {
            var info = eventArgs.Obj;
            try
            {
                // Seeding 0 here keeps the indexer in DownFinishProcess from throwing for a device
                // seen for the first time.
                if (!_lastDownFinishNoMap.ContainsKey(info.DeviceCode))
                {
                    _lastDownFinishNoMap.Add(info.DeviceCode, 0);
                }
                DoPickTagBeltFinish(info.PickTagBeltFinishNo);
                DownFinishProcess(info);
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("执行{0}方法异常，任务号：{1} 原因：{2}", MethodBase.GetCurrentMethod().DeclaringType.ToString(), info.DownFinishNo, exp.Message), "error");
            }
            finally
            {
                eventArgs.IsComplete = true;
            }
        }

        /// <summary>
        /// 特异性烟标识带出烟完成单号处理
        /// </summary>
        /// <param name="pickTagFinishNo"></param>
        private void DoPickTagBeltFinish(int pickTagFinishNo)
        {
            try
            {
                if (!SortStatusParam.IsStartSort)
                {
                    return;
                }
                // Zero carries no finish number, so no tag row is updated.
                if (pickTagFinishNo == 0)
                {
                    return;
                }
                _repo.UpdateTagOutFinish(pickTagFinishNo);
            }
            catch (Exception exp)
            {
                LogHelper.Error(string.Format("特异性烟出烟完成单号处理异常,完成单号：{0}  原因：{1}", pickTagFinishNo, exp.Message));
            }
        }

        /// <summary>
        /// 下单完成返回信息处理
        /// </summary>
        /// <param name="task"></param>
        private void DownFinishProcess(DownTaskEvent task)
        {
            try
            {
                if (!SortStatusParam.IsStartSort)
                {
                    return;
                }
                // Applies a finish number only when it is nonzero and has changed: with 12 stored,
                // a reply of 12 does nothing, while a reply of 13 updates task 13 and stores 13.
                if (_lastDownFinishNoMap[task.DeviceCode] != task.DownFinishNo && task.DownFinishNo != 0)
                {
                    _lastDownFinishNoMap[task.DeviceCode] = task.DownFinishNo;
                    _repo.UpdateTaskDownFinish(task.DownFinishNo,task.SubLineList);
                }
                // Finish numbers are still recorded while paused; only new writes are held back.
                if (SortStatusParam.IsPauseSort)
                {
                    return;
                }
                if (!task.IsCanDownTask)
                {
                    return;
                }
                // A null result means no task is waiting for these sub lines.
                var vm = _repo.GetCurDownTaskVm(task.DownFinishNo, task.SubLineList);
                if (vm == null)
                {
                    return;
                }
                var plcModel = new DownTaskWritePlcVm { TaskNo = vm.TaskNo, PackageNo = vm.TaskNo };
                // Each write is made only after the one before it succeeded. A failed write leaves
                // the task unmarked and not uploaded, so the next reply writes it again.
                bool isWritten;
                if (task.IsTagLine)
                {
                    // The tag-line write waits until the scanned count reaches TotalQty. Returning
                    // leaves the task pending, so a later reply checks it again.
                    var countqty = _repo.GetTagScanedQty(vm.TaskNo);
                    if (countqty < vm.TotalQty)
                    {
                        LogHelper.Info(string.Format("特异型线，流水号：{0} 未全部扫码完毕。分拣总量：{1} 已扫码数量：{2}", vm.TaskNo, vm.TotalQty, countqty));
                        return;
                    }
                    // TotalQty is narrowed to short for both quantity items.
                    plcModel.TotalQty = vm.TotalQty;
                    isWritten = WritePlcData(1, SpAbnormalWriteTaskNo, new int[] { plcModel.TaskNo })
                        && WritePlcData(1, SpAbnormalWritePackageNo, new int[] { plcModel.PackageNo })
                        && WritePlcData(1, SpAbnormalWriteQty, new short[] { (short)plcModel.TotalQty })
                        && WritePlcData(1, SpAbnormalWriteToatalQty, new short[] { (short)plcModel.TotalQty })
                        && WritePlcData(1, SpAbnormalWriteFinishFlag, new short[] { 1 });

                }
                else
                {
                    plcModel.SubLine1QtyArray = new short[30];
                    plcModel.SubLine2QtyArray = new short[66];
                    plcModel.MergerQtyArray = new short[3];
                    vm.SetChannelQtyArrayBySubLine(1, plcModel.SubLine1QtyArray);
                    vm.SetChannelQtyArrayBySubLine(2, plcModel.SubLine2QtyArray);

                    for (int i = 0; i < plcModel.SubLine2QtyArray.Length; i++)
                    {
                        if (plcModel.SubLine2QtyArray[i] != 0)
                        {
                            if (i <= 59)
                            {
                                plcModel.MergerQtyArray[0] += plcModel.SubLine2QtyArray[i];
                            }
                            else
                            {
                                plcModel.MergerQtyArray[1] += plcModel.SubLine2QtyArray[i];
                            }
                        }
                    }
                    for (int i = 0; i < plcModel.SubLine1QtyArray.Length; i++)
                    {
                        plcModel.MergerQtyArray[2] += plcModel.SubLine1QtyArray[i];
                    }
                    // The finish flag goes last, after every data item; ExitNo is written as a
                    // single zero.
                    isWritten = WritePlcData(1, AbnormalWriteTaskNo, new int[] { plcModel.TaskNo })
                        && WritePlcData(1, AbnormalWritePackageNo, new int[] { plcModel.PackageNo })
                        && WritePlcData(1, AbnormalWriteQty1, plcModel.SubLine1QtyArray)
                        && WritePlcData(1, AbnormalWriteQty2, plcModel.SubLine2QtyArray)
                        && WritePlcData(1, AbnormalWriteMergerQty, plcModel.MergerQtyArray)
                        && WritePlcData(1, AbnormalWriteExitNo, new short[1])
                        && WritePlcData(1, AbnormalWriteFinishFlag, new short[] { 1 });
                }
                if (!isWritten)
                {
                    return;
                }
                //更新下单已下单
                _repo.UpdateTaskWritePlc(vm.DetailList);

                //上传IMS信息
                foreach (var item in vm.DetailList)
                {
                    // One order upload per detail, stamped with the current time from IdHelper.
                    UploadImsData(item.MasId);
                }
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("下单返回任务单号处理异常,已完成单号：{0} 是否特异型烟线：{1} 原因：{2}", task.DownFinishNo, task.IsTagLine, exp.Message), "error");
            }
        }

        private void UploadImsData(string id)
        {
            // Publishes the upload as an event on the EventBus instead of sending it from this
            // process.
            EventBus.Instance.Publish(new UploadImsEvent()
            {
                UploadType = UploadImsEventEm.Order,
                Order = new OrderEvent()
                {
                    id = id,
                    sortTm = IdHelper.DateTimeNow
                }
            });
        }
    }
}

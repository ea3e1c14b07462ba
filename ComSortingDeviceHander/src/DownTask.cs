/*
 * Moves down-shelf tasks through their order states, using repositories resolved through
 * AutofacHelper on each call. GetCurDownTaskVm builds the task for the serial number after a
 * finished row and groups each order master's detail quantities by the channel's mcsDownNo.
 * UpdateTaskWritePlc then marks those masters WritePlc. UpdateTaskDownFinish moves only masters
 * already in WritePlc to DownFinish, so it changes nothing unless the first update ran.
 * GetTagScanedQty counts the tags of a serial number according to SysParam.TagModel.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using Com.Toolkit.SiemensS7;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 下架任务数据库操作类
    /// </summary>
    class DownTaskRepo
    {
        /// <summary>
        /// 更新射频标签库为已分拣时数据
        /// </summary>
        /// <param name="serialNo">订单号</param>
        public void UpdateTagOutFinish(int serialNo)
        {
            // Delegates straight to the tag repository and passes the serial number unchanged.
            AutofacHelper.Create<ITagRepo>().UpdateTagOutFinish(serialNo);
        }
        /// <summary>
        /// 获取当前完成行的下架任务Vm
        /// </summary>
        /// <param name="finishNo">完成行</param>
        /// <returns>下架任务Vm</returns>
        public DownTaskVm GetCurDownTaskVm(int finishNo, List<int> subLineList)
        {
            IOrderRepo repo = AutofacHelper.Create<IOrderRepo>();

            // A serial number of 0 means there is no current task, so no view model is built.
            int taskNo = repo.GetCurSerialNo(finishNo, subLineList);
            if (taskNo == 0) { return null; }
            List<orderMas> masList = repo.GetListBySerialNo(taskNo).FindAll(x => subLineList.Contains(x.subLineCode));
            // The task is returned only when every master on the selected sub lines is still below
            // DownFinish. With three masters and one already at DownFinish, 2 differs from 3 and
            // null is returned.
            List<orderMas> masSplitList = masList.FindAll(x => x.state < (int)EmOrderMasState.DownFinish);
            if (masSplitList.Count == 0 || masList.Count != masSplitList.Count)
            {
                return null;
            }

            var vm = new DownTaskVm
            {
                TaskNo = taskNo,
                DetailList = new List<DownTaskDetailVm>(subLineList.Count)
            };
            // Channels are loaded once per task and then searched in memory for each detail row.
            var childList = AutofacHelper.Create<IChannelRepo>().GetList(); //通道信息列表
            //订单明细
            foreach (orderMas mas in masList)
            {
                DownTaskDetailVm detailVm = new DownTaskDetailVm
                {
                    MasId = mas.id,
                    SubLineCode = mas.subLineCode,
                    ChannelQtyMap = new Dictionary<int, int>()
                };
                var detailList = repo.GetDetailListById(mas.id);
                foreach (orderDet det in detailList)
                {
                    // Details are merged by the channel's mcsDownNo, not by channel code. Two
                    // details of qty 2 and 5 whose channels share down number 3 give
                    // ChannelQtyMap[3] = 7.
                    var child = childList.Find(x => x.channelCode.Equals(det.channelCode));
                    if (detailVm.ChannelQtyMap.ContainsKey(child.mcsDownNo))
                    {
                        detailVm.ChannelQtyMap[child.mcsDownNo] += det.qty;
                    }
                    else
                    {
                        detailVm.ChannelQtyMap.Add(child.mcsDownNo, det.qty);
                    }
                }
                vm.DetailList.Add(detailVm);
            }
            return vm;
        }

        /// <summary>
        /// 更新任务下架完成
        /// </summary>
        /// <param name="taskNo">任务号</param>
        public void UpdateTaskDownFinish(int taskNo,List<int> subLineList)
        {
            IOrderRepo repo = AutofacHelper.Create<IOrderRepo>();
            var masList = repo.GetListBySerialNo(taskNo);
            // Only masters on the given sub lines that are currently in WritePlc move on; rows in
            // other states keep their state.
            masList = masList.FindAll(x => subLineList.Contains(x.subLineCode)&&x.state==(int)EmOrderMasState.WritePlc);
            if (masList.Count == 0) return;
            foreach (var mas in masList)
            {
                repo.UpdateOrder(mas.id, (int)EmOrderMasState.DownFinish);
            }
        }

        /// <summary>
        /// 更新任务已经写入
        /// </summary>
        /// <param name="detailVms">写入的详细对象</param>
        public void UpdateTaskWritePlc(List<DownTaskDetailVm> detailVms)
        {
            IOrderRepo repo = AutofacHelper.Create<IOrderRepo>();
            foreach (DownTaskDetailVm vm in detailVms)
            {
                // Every passed detail is marked WritePlc, with no check of the stored row's state.
                repo.UpdateOrder(vm.MasId, (int)EmOrderMasState.WritePlc);
            }
        }

        /// <summary>
        /// 获取当前任务序列号下射频标签以分拣的数量
        /// 分拣模式,0为工作台完成模式,1为称重模式
        /// </summary>
        /// <param name="taskNo"></param>
        public int GetTagScanedQty(int taskNo)
        {
            // All tags of the serial number are loaded and then counted in memory.
            var tagList = AutofacHelper.Create<ITagRepo>().GetTagListBySerialNo(taskNo);
            // SortFinish counts only tags in Sorted (tag out) state. WeightSorting counts every tag under
            // the serial number. Any other mode reports 0.
            if (SysParam.TagModel == EmTagModel.SortFinish)
            {
                return tagList.Where(x => x.EmState == EmTagState.Sorted).Count();
            }
            else if (SysParam.TagModel == EmTagModel.WeightSorting)
            {
                return tagList.Count();
            }
            return 0;
        }
    }

    /// <summary>
    /// 一个一单数据库操作类
    /// </summary>
    public class OnePerOrderRepo
    {

    }

}

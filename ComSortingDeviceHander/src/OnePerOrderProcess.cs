/*
 * Handles print events for a serial number while sorting runs. It marks the matching down-finished
 * orders as printed, and also the tag rows when the event says so. It then refreshes the path
 * figures on the sort status device and publishes a Print upload for the serial number and its sub
 * lines.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Toolkit.ThreadEx;
using System;
using System.Diagnostics;
using System.Linq;

namespace Com.Sorting.DeviceHander
{
    public class OnePerOrderProcess : BaseProcess<OnePerOrderEvent>
    {
        protected override void OnStateChanged(TransferValueEvent<OnePerOrderEvent> eventArgs)
        {
            var evt = eventArgs.Obj;
            try
            {
                // Events that arrive before sorting starts are dropped, but the event is still
                // marked complete.
                if (Param.SortStatusParam.IsStartSort)
                {
                    OnStateChanged(evt);
                }
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("打码处理线程异常，原因：{0}", exp.Message), "error");
            }
            finally
            {
                eventArgs.IsComplete = true;
            }
        }

        private void OnStateChanged(OnePerOrderEvent evt)
        {
            try
            {
                IOrderRepo orderRepo = AutofacHelper.Create<IOrderRepo>();
                // Only orders in DownFinish state for this serial number whose sub line is in the
                // event's list are marked.
                var orderMas = orderRepo.GetListByState(evt.OnePerOrder, (int)EmOrderMasState.DownFinish).FindAll(x => evt.Sublines.Contains(x.subLineCode));
                foreach (var item in orderMas)
                {
                    //更新已打码状态
                    orderRepo.UpdateOrderPrint(item.id);
                }
                //如果包含特异性烟，则更新特异性烟标识已打码
                if (evt.IsContainTagLine)
                {
                    ITagRepo tagRepo = AutofacHelper.Create<ITagRepo>();
                    // The tag rows for this serial number move to EmTagState.Print.
                    tagRepo.UpdateTagPrint(evt.OnePerOrder, (int)EmTagState.Print);//一号工程打标
                }
                // Takes the first SortStatusDevice. First throws if there is none, and the catch
                // logs it, so the upload is skipped.
                var device = SortDevice.Instance.AllDevices.Where(x => x is SortStatusDevice).First() as SortStatusDevice;

                IPathRepo pathRepo = AutofacHelper.Create<IPathRepo>();
                var pathInfo = pathRepo.getCurPathInfo(evt.OnePerOrder);
                // Without a path for this serial number, the device keeps its previous path
                // figures.
                if (pathInfo != null)
                {
                    device.PathName = pathInfo.pathName;
                    device.PathSortQty = pathInfo.qty;
                    device.PathSortedQty = pathRepo.getSortedQty(pathInfo.pathCode);
                }
                // batchId comes from IdHelper, not from a repository read.
                EventBus.Instance.Publish(new UploadImsEvent()
                {
                    UploadType = UploadImsEventEm.Print,
                    Print = new PrintEvent
                    {
                        batchId = IdHelper.BatchId,
                        serialNo = evt.OnePerOrder,
                        subLineCodes = evt.Sublines,
                        printTm = IdHelper.DateTimeNow
                    }
                });
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("{0}打码处订单{1}信息处理异常,原因：{2}", evt.DeviceCode, evt.OnePerOrder, exp.Message), "error");
            }
        }
    }
}

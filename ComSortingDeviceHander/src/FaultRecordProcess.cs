/*
 * Turns device status events into fault rows while sorting has started and a batch exists. A
 * status that turns on opens a row for that device and status code unless one is already open. A
 * status that turns off closes the open row and publishes a Fault upload carrying the row's start
 * time and the current time as its end.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Toolkit.ThreadEx;
using System;
using System.Diagnostics;
using Yitter.IdGenerator;

namespace Com.Sorting.DeviceHander
{
    public class FaultRecordProcess : BaseProcess<DeviceStatusEvent>
    {
        /// <summary>
        /// The event is marked complete whether it was recorded, skipped or threw.
        /// </summary>
        protected override void OnStateChanged(TransferValueEvent<DeviceStatusEvent> eventArgs)
        {
            var evt = eventArgs.Obj;
            try
            {
                // Unwraps the event for the private overload.
                OnStateChanged(evt);
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("设备状态记录线程处理异常，原因：{0}", exp.Message), "error");
            }
            finally
            {
                eventArgs.IsComplete = true;
            }
        }

        private void OnStateChanged(DeviceStatusEvent fault)
        {
            try
            {
                /** 开始分拣时才记录故障 **/
                 
                if (!Param.SortStatusParam.IsStartSort)
                {
                    return;
                }
                IBatchRepo batchRepo = AutofacHelper.Create<IBatchRepo>();
                IDeviceRecordRepo repo = AutofacHelper.Create<IDeviceRecordRepo>();
                var batchModel = batchRepo.Get();
                if (batchModel != null)
                {
                    // Looks for an open row by device name and status code. This is why repeated
                    // on signals add only one row, and an off signal with no open row does
                    // nothing.
                    var recordInfo = repo.GetExistFaultRecord(fault.DeviceName, fault.StatusCode);
                    //状态打开
                    if (fault.Status)
                    {
                        /* 发生故障时，记录到状态表。*/
                        //只有不存在才新增
                        if (recordInfo==null)
                        {
                            // The row gets a new id from YitIdHelper and the current batch id; no
                            // times are set here.
                            repo.AddFaultRecord(new deviceRecord
                            {
                                batchId = batchModel.id,
                                id = YitIdHelper.NextId().ToString(),
                                deviceType = fault.DeviceType,
                                deviceName = fault.DeviceName,
                                statusCode = fault.StatusCode,
                                statusName = fault.StatusName,
                                statusType = fault.StatusTypeInt,
                                isAffectInt = fault.IsAffectInt
                            });
                        }
                    }
                    else
                    {
                        /* 故障恢复时，更新结束时间，表示该条记录已经返回正常。 **/
                        //只有存在则更新
                        if (recordInfo != null)
                        {
                            // The row is ended first, and the upload then carries the same id,
                            // with endTm taken as now rather than read back from the row.
                            repo.UpdateFaultRecord(recordInfo.id);

                            // 上传IMS故障恢复信息
                            EventBus.Instance.Publish(new UploadImsEvent()
                            {
                                UploadType = UploadImsEventEm.Fault,
                                Fault = new FaultEvent()
                                {
                                    id = recordInfo.id,
                                    batchId = batchModel.id,
                                    deviceName = recordInfo.deviceName,
                                    deviceType = recordInfo.deviceType,
                                    statusCode = recordInfo.statusCode,
                                    statusName = recordInfo.statusName,
                                    statusType = recordInfo.statusType,
                                    isAffectInt = recordInfo.isAffectInt,
                                    happenTm = recordInfo.happenTm.ToString(),
                                    endTm = System.DateTime.Now.ToString()
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("故障记录异常,原因：{0}", exp.Message), "error");
            }
        }
    }
}

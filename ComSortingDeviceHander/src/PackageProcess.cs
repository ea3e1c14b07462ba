/*
 * Handles package replies from the PLC. A new package finish number is applied once. Then, while
 * sorting runs unpaused and the reply allows packaging, the next package is loaded and written to
 * the reply's PLC as one block of shorts. The package is then marked written and a Package upload
 * is published for each order id. _lastPackageFinishNo stops a repeated reply from applying the
 * same finish number twice.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Toolkit.ThreadEx;
using System;
using System.Diagnostics;

namespace Com.Sorting.DeviceHander
{
    public class PackageProcess : BaseProcess<PackageEvent>
    {
        private const string PackageWriteInfo = "PackageWriteInfo";
        private readonly PackageTaskRepo _repo = new PackageTaskRepo();
         
        /// <summary>
        /// One value shared by all PLCs, unlike the per-device map in DownTaskProcess; 0 means none
        /// has been applied yet.
        /// </summary>
        private int _lastPackageFinishNo = 0;
        protected override void OnStateChanged(TransferValueEvent<PackageEvent> eventArgs)
        {
            var info = eventArgs.Obj;
            try
            {
                DoPackageProcess(info);
            }
            catch (Exception exp)
            {
                Trace.Write(string.Format("包装信息处理异常,原因：{0}", exp.Message), "error");
            }
            finally
            {
                // Completion comes from the event's own flag instead of being forced to true, and
                // it is set even after an exception.
                eventArgs.IsComplete = info.IsComplete;
            }
        }

        /// <summary>
        /// 包装信息处理
        /// </summary>
        /// <param name="info"></param>
        private void DoPackageProcess(PackageEvent info)
        {
            if (!Param.SortStatusParam.IsStartSort)
            {
                return;
            }
            // Same rule as for down tasks: with 7 stored, a reply of 7 does nothing, while a reply
            // of 8 marks package 8 packaged.
            if (_lastPackageFinishNo != info.PackageFinishNo && info.PackageFinishNo != 0)
            {
                _repo.UpdatePackaged(info.PackageFinishNo);
                _lastPackageFinishNo = info.PackageFinishNo;
            }
            if (Param.SortStatusParam.IsPauseSort)
            {
                return;
            }
            if (!info.IsCanPackage)
            {
                return;
            }
            //获取可包装信息
            var currentPackage = _repo.GetCurPackageVm(info.PackageFinishNo);
            if (currentPackage == null)//没有可包装的信息
            {
                return;
            }
            //转换成写入PLC
            var plcModel = currentPackage.ConvertToWritePlc();
            //写入通知PLC可包装信息
            if (!WritePlcData(info.PlcIndex, PackageWriteInfo, new short[]
            {
                plcModel.PackageNo,
                plcModel.HeightTotalQty,
                plcModel.HeightLayer1Width,
                plcModel.HeightLayer2Width,
                plcModel.HeightLayer3Width,
                plcModel.HeightLayer4Width,
                plcModel.HeightLayer5Width,
                plcModel.HeightLayer6Width,
                plcModel.HeightLayer1Height,
                plcModel.HeightLayer2Height,
                plcModel.HeightLayer3Height,
                plcModel.HeightLayer4Height,
                plcModel.HeightLayer5Height,
                plcModel.HeightLayer6Height,
                0,
                0,
                0,
                0,
                0,
                plcModel.PackageNo,
                plcModel.LowTotalQty,
                plcModel.LowWidth,
                plcModel.LowHeight,
                0,
                1
    }))
            {
                // Left unmarked, the package is written again on the next reply.
                return;
            }

            // The package is marked written only after the PLC write succeeded.
            _repo.UpdateWritePlc(currentPackage);

            // Uploads are published only after the package is marked written.
            foreach (var item in currentPackage.MasIdList)
            {
                UploadImsData(item);
            }
        }

        private void UploadImsData(string id)
        {
            EventBus.Instance.Publish(new UploadImsEvent()
            {
                UploadType = UploadImsEventEm.Package,
                Package = new PackEvent()
                {
                    id = id,
                    sortTm = IdHelper.DateTimeNow
                }
            });
        }
    }
}

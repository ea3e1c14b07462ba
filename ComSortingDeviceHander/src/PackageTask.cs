/*
 * Prepares packaging tasks for the PLC and tracks their state. PackageTaskRepo.GetCurPackageVm
 * picks the package number after a finished one, collects its masters and details, and copies each
 * product's width and height onto the details. UpdateWritePlc marks the masters WritePlc, and
 * UpdatePackaged then moves only WritePlc masters to PackageFinish.
 * PackageTaskVm.ConvertToWritePlc reduces the details to the flat PackageWritePlcVm. Station 1
 * gets a total plus a width sum and a maximum height for each of layers 1 to 6. Station 2 gets the
 * same figures taken across all its layers.
 */
using Com.Common;
using Com.Sorting.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 包装任务数据库操作类
    /// </summary>
    class PackageTaskRepo
    {
        /// <summary>
        /// 获取当前包装完成的序列号
        /// </summary>
        /// <param name="finishNo"></param>
        /// <returns></returns>
        public PackageTaskVm GetCurPackageVm(int finishNo)
        {
            var repo = AutofacHelper.Create<IPackageRepo>();
            // A package number of 0 means nothing follows finishNo, so null is returned.
            var nextPackageNo = repo.GetNextPackageNo(finishNo);
            if (nextPackageNo == 0) { return null; }
            var masList = repo.GetListByPackageNo(nextPackageNo);
            // Returns null unless every master of the package is still below PackageFinish; one
            // finished master among several is enough to skip the whole package.
            var masSplit = masList.FindAll(x => x.state < (int)EmPackageState.PackageFinish);
            if (masSplit.Count == 0 || masList.Count != masSplit.Count)
            {
                return null;
            }
            var productRepo = AutofacHelper.Create<IProductRepo>();
            // The full product list is loaded once and searched in memory for each detail.
            var productList = productRepo.GetList();

            PackageTaskVm vm = new PackageTaskVm();
            vm.PackageNo = nextPackageNo;
            vm.MasIdList = new List<string>(masList.Count);
            vm.DetailList = new List<PackageDetVm>();

            foreach (PackageMas mas in masList)
            {
                // Master ids are kept so UpdateWritePlc can later mark the same rows.
                vm.MasIdList.Add(mas.id);
                var detailList = repo.GetPackageDet(mas.id);
                foreach (packageDet det in detailList)
                {
                    // Width and height come from the product matched by productCode and are copied
                    // onto each detail for the size calculations.
                    var product = productList.Find(x => x.productCode.Equals(det.productCode));
                    vm.DetailList.Add(new PackageDetVm
                    {
                        ProductCode=det.productCode,
                        StationNo=det.packageStationNo,
                        LayerNo=det.layerNo,
                        Qty=det.qty,
                        ProductHeight=product.productHeight,
                        ProductWidth=product.productWidth
                    });
                }
            }
            return vm;
        }

        public void UpdatePackaged(int packageNo)
        {
            IPackageRepo repo = AutofacHelper.Create<IPackageRepo>();
            var masList = repo.GetListByPackageNo(packageNo);
            // Only masters in WritePlc change; masters not yet written or already finished keep
            // their state.
            foreach (var mas in masList.FindAll(x => x.state == (int)EmPackageState.WritePlc))
            {
                mas.state = (int)EmPackageState.PackageFinish;
                repo.UpdateState(mas);
            }
        }
        /// <summary>
        /// 更新已经写入PLC
        /// </summary>
        /// <param name="vm"></param>
        public void UpdateWritePlc(PackageTaskVm vm)
        {
            IPackageRepo repo = AutofacHelper.Create<IPackageRepo>();
            foreach (var item in vm.MasIdList)
            {
                // A new PackageMas carrying only the id and the WritePlc state is passed, instead
                // of a row loaded from the repository.
                repo.UpdateState(new PackageMas { id = item, state = (int)EmPackageState.WritePlc });
            }
        }
    }


    /// <summary>
    /// 包装任务ViewModel
    /// </summary>
    class PackageTaskVm
    {
        /// <summary>
        /// 获取或设置包装号
        /// </summary>
        public int PackageNo { get; set; }

        /// <summary>
        /// 包装主表ID列表(状态要更改为已下发,状态 0未写入设备,1已写入plc,2已包装)
        /// </summary>
        public List<string> MasIdList { get; set; }

        /// <summary>
        /// 获取或设置货物明细列表
        /// </summary>
        public List<PackageDetVm> DetailList { get; set; }

        /// <summary>
        /// 将PackageTask对象转换为PackageWritePlcVm对象
        /// </summary>
        /// <returns></returns>
        public PackageWritePlcVm ConvertToWritePlc()
        {
            // Station 1 feeds the Height fields of PackageWritePlcVm and station 2 feeds the Low
            // fields.
            const int HeightStationNo = 1;
            const int LowStationNo = 2;

            // High-station fields are computed for each of layers 1 to 6. The low station passes
            // no layer number, so the default -1 takes all its details whatever their layer. Every
            // figure, including PackageNo, is narrowed to short.
            return new PackageWritePlcVm
            {
                PackageNo = (short)this.PackageNo,

                //高台写入对象
                HeightTotalQty = GetStationTotalQty(stationNo: HeightStationNo),
                HeightLayer1Width = GetLayerWidth(stationNo: HeightStationNo, layerNo: 1),
                HeightLayer2Width = GetLayerWidth(stationNo: HeightStationNo, layerNo: 2),
                HeightLayer3Width = GetLayerWidth(stationNo: HeightStationNo, layerNo: 3),
                HeightLayer4Width = GetLayerWidth(stationNo: HeightStationNo, layerNo: 4),
                HeightLayer5Width = GetLayerWidth(stationNo: HeightStationNo, layerNo: 5),
                HeightLayer6Width = GetLayerWidth(stationNo: HeightStationNo, layerNo: 6),

                HeightLayer1Height = GetLayerHeight(stationNo: HeightStationNo, layerNo: 1),
                HeightLayer2Height = GetLayerHeight(stationNo: HeightStationNo, layerNo: 2),
                HeightLayer3Height = GetLayerHeight(stationNo: HeightStationNo, layerNo: 3),
                HeightLayer4Height = GetLayerHeight(stationNo: HeightStationNo, layerNo: 4),
                HeightLayer5Height = GetLayerHeight(stationNo: HeightStationNo, layerNo: 5),
                HeightLayer6Height = GetLayerHeight(stationNo: HeightStationNo, layerNo: 6),

                //低台写入对象
                LowTotalQty = GetStationTotalQty(stationNo: LowStationNo),
                LowWidth = GetLayerWidth(stationNo: LowStationNo),
                LowHeight = GetLayerHeight(stationNo: LowStationNo)
            };
        }

        /// <summary>
        /// 获取指定工位的合计数量
        /// </summary>
        /// <param name="stationNo">工位号</param>
        /// <returns></returns>
        private short GetStationTotalQty(int stationNo)
        {
            if (this.DetailList == null || this.DetailList.Count == 0) { return 0; }
            // Sums Qty over the station's details; a station with no details gives 0.
            return (short)this.DetailList.Where(x => x.StationNo == stationNo).Select(x => x.Qty).Sum();
        }

        /// <summary>
        /// 获取指定工位的指定层的宽度总和(如果层数为-1则求指定工位不走层的宽度总和)
        /// </summary>
        /// <param name="stationNo">工位号</param>
        /// <param name="layerNo">层号</param>
        /// <returns></returns>
        private short GetLayerWidth(int stationNo, int layerNo = -1)
        {
            if (this.DetailList == null || this.DetailList.Count == 0) { return 0; }
            List<PackageDetVm> listVm = null;
            // A layer of -1 selects every detail of the station; any other value selects that one
            // layer.
            if (layerNo == -1)
            {
                listVm = this.DetailList.FindAll(x => x.StationNo == stationNo);
            }
            else
            {
                listVm = this.DetailList.FindAll(x => x.StationNo == stationNo && x.LayerNo == layerNo);
            }
            // Width is quantity times product width, summed. Two items of width 30 and one of
            // width 50 give 110, and an empty selection sums to 0.
            return (short)listVm.Select(x => x.Qty * x.ProductWidth).Sum();
        }
        /// <summary>
        /// 获取指定工位的指定层的最大高度(如果层数为-1则求指定工位不走层的最大高度)
        /// </summary>
        /// <param name="stationNo">工位号</param>
        /// <param name="layerNo">层号</param>
        /// <returns></returns>
        private short GetLayerHeight(int stationNo, int layerNo = -1)
        {
            if (this.DetailList == null || this.DetailList.Count == 0) { return 0; }
            List<PackageDetVm> listVm = null;
            if (layerNo == -1)
            {
                listVm = this.DetailList.FindAll(x => x.StationNo == stationNo);
            }
            else
            {
                listVm = this.DetailList.FindAll(x => x.StationNo == stationNo && x.LayerNo == layerNo);
            }
            // Max throws on an empty sequence, so a station or layer with no details returns 0
            // first.
            if (listVm.Count == 0)
            {
                return 0;
            }
            else
            {
                // Height is the tallest product in the selection, not a sum: heights 20, 35 and 20
                // give 35.
                return (short)listVm.Select(x => x.ProductHeight).Max();
            }
        }
    }

    /// <summary>
    /// 包装任务明细ViewModel
    /// </summary>
    class PackageDetVm
    {
        /// <summary>
        /// 获取或设置包装工位号
        /// </summary>
        public int StationNo { get; set; }

        /// <summary>
        /// 获取或设置层号
        /// </summary>
        public int LayerNo { get; set; }

        /// <summary>
        /// 获取或设置商品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 获取或设置数量
        /// </summary>
        public int Qty { get; set; }

        /// <summary>
        /// 获取或设置宽度
        /// </summary>
        public int ProductWidth { get; set; }

        /// <summary>
        /// 获取或设置高度
        /// </summary>
        public int ProductHeight { get; set; }

    }
}

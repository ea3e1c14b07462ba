/*
 * Turns the raw PLC data blocks already copied into PlcDatas into device state on each query pass.
 * DoDeviceQuery runs the common steps in order: status bits, then PLC fields, then database field
 * text. Only after those does it call the DoDeviceSpecialQuery hook, so subclasses see this pass's
 * values. For statuses marked for recording, a change publishes a DeviceStatusEvent and calls
 * DoStatusSpecial. Values are matched to blocks by item name and written to same-named properties
 * through reflection.
 */
using Com.Common;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Com.Sorting.Device
{
    /// <summary>
    /// PLC逻辑设备
    /// </summary>
    public class PlcDevice : BaseDevice
    {
        #region 公共方法

        public override void DoDeviceQuery()
        {
            // Errors inside the common steps are caught and logged there, so the special hook
            // still runs even when reading failed.
            CommonDeviceQuery();

            DoDeviceSpecialQuery();
        }

        /// <summary>
        /// 最后执行入口
        /// </summary>
        protected virtual void DoDeviceSpecialQuery()
        {}


        /// <summary>
        /// Called once per change of a recorded status, after its event is published and before the
        /// special query of the same pass.
        /// </summary>
        protected virtual void DoStatusSpecial(StatusDescribe s) 
        {  }

        #endregion

        #region 私有方法

        /// <summary>
        /// 通用查询方法
        /// </summary>
        protected void CommonDeviceQuery()
        {
            // Order matters here: the database step reads properties that the PLC field step has
            // just set. A null FiledInfos throws out of the field step, and the database step is
            // then skipped for that pass.
            try
            {
                //状态数据
                DeviceStatusQuery();

                //plc字段数据
                PlcFiledDataQuery();

                //数据库字段数据
                this.SetDbFiledData();
            }
            catch (Exception ex)
            {
                Trace.Write($"{MethodBase.GetCurrentMethod().DeclaringType.ToString()}，{Name}PlcDatas查询异常,原因：{Name}{ex.Message}", "error");
            }
        }

        /// <summary>
        /// Plc字段数据查询
        /// </summary>
        private void PlcFiledDataQuery()
        {
            foreach (var filed in FiledInfos)
            {
                try
                {
                    // A field whose item name matches no block is skipped silently. When several
                    // blocks share a name, the first one is used.
                    if (this.PlcDatas.Where(x => x.ItemName == filed.PlcItemName).Any())
                    {
                        // Data stays null until SortDevice has filled the block. Indexing it then
                        // throws, which is logged for this field only.
                        Int32[] data = this.PlcDatas.Where(x => x.ItemName.Equals(filed.PlcItemName)).First().Data;
                        //计算字段值
                        filed.Value = data[filed.Index];

                        // The property type must accept an Int32. A field named after a property
                        // that does not exist still gets its descriptor Value but sets nothing on
                        // the device.
                        var pi = this.GetType().GetProperty(filed.Name);
                        if (pi != null)
                        {
                            //批量字段赋值
                            pi.SetValue(this, data[filed.Index]);
                        }
                    }

                }
                catch (Exception ex)
                {
                    Trace.Write($"{MethodBase.GetCurrentMethod().DeclaringType.ToString()}，{this.Name}字段'{filed.Name}'赋值错误,原因：{ex.Message}", "error");
                }
            }
        }

        /// <summary>
        /// 状态查询
        /// </summary>
        private void DeviceStatusQuery()
        {
            // With a null StatusInfos, the status step does nothing.
            if (StatusInfos != null)
            {
                // One try wraps the whole loop, so a failing status, such as one with an index out
                // of range or null data, stops the remaining statuses for this pass.
                try
                {
                    foreach (var s in StatusInfos)
                    {
                        //判断状态数据包含的数据类型是否包含在PLC数据中
                        if (PlcDatas.Select(x => x.ItemName).Contains(s.PlcItemName))
                        {
                            Int32[] data = PlcDatas.Where(x => x.ItemName.Equals(s.PlcItemName)).First().Data;

                            //计算字段值
                            s.Value = data[s.Index];

                            // Only statuses with IsNeedRecord are compared with their last value.
                            // LastStatus starts false, so a status that is already true on the
                            // first pass counts as a change and publishes.
                            if (s.IsNeedRecord && s.Status != s.LastStatus)
                            {
                                // Updated before publishing, so the same level does not publish
                                // again on the next pass.
                                s.LastStatus = s.Status;

                                //触发状态更改事件
                                EventBus.Instance.Publish(new DeviceStatusEvent() 
                                {
                                    DeviceCode = this.Code,
                                    DeviceName = this.Name,
                                    StatusCode = s.Code,
                                    StatusName = s.Name,
                                    Status = s.Status,
                                    DeviceType = Type,
                                    StatusTypeInt = s.StatusTypeInt,
                                    IsAffectInt = s.IsAffectInt,
                                });

                                //库口数据状态特殊逻辑
                                DoStatusSpecial(s);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.Write($"{MethodBase.GetCurrentMethod().DeclaringType.ToString()}，{Name}状态查询错误,原因：{ex.Message}", "error");
                }
            }
        }

        #endregion
    }
}

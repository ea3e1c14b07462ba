/*
 * Two devices that report on every query pass whether a bill can be sent down and which chute last
 * finished. Each publishes a DownTaskEvent after the common PLC read. Both inherit the PLC-filled
 * DownFinishNo and CanDownBillFlag, and the configured IsTagLineInt, from the abstract base. The
 * Sp variant also forwards PickTagBeltFinishNo.
 */
using Com.Common;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 格口业务状态
    /// </summary>
    public abstract class BaseDownBillDevice : RequestPlcDevice
    {
        /// <summary>
        /// 下单完成格口号
        /// </summary>
        [PlcFiled]
        public Int32 DownFinishNo { get; set; }

        /// <summary>
        /// 可下发标记
        /// </summary>
        [PlcFiled]
        public Int32 CanDownBillFlag { get; set; }

        /// <summary>
        /// 是否异性格口
        ///  0. 异常格口  1.正常格口
        /// </summary>
        [XmlFiled]
        public Int32 IsTagLineInt { get; set; } = 0;
    }


    /// <summary>
    /// 异常格口业务状态
    /// </summary>
    public class AbnormalDownBillDevice: BaseDownBillDevice
    {
        /// <summary>
        /// Sp业务执行
        /// </summary>
        protected override void DoDeviceSpecialQuery()
        {
            // The event is published on every pass, not only on change, so subscribers see the
            // current flag each cycle. Only a flag of exactly 1 counts as can-send. An
            // IsTagLineInt of 1 makes the event's sub-line list [3]; any other value gives [1, 2].
            EventBus.Instance.Publish(new DownTaskEvent()
            {
                DeviceCode = this.Code,

                IsCanDownTask = CanDownBillFlag == 1,

                DownFinishNo = DownFinishNo,

                IsTagLine = IsTagLineInt == 1
            });
        }
    }

    /// <summary>
    /// Sp异常格口业务状态
    /// </summary>
    public class SpAbnormalDownBillDevice: BaseDownBillDevice
    {
        /// <summary>
        /// 拣货皮带完成格口
        /// </summary>
        [PlcFiled]
        public Int32 PickTagBeltFinishNo { get; set; }

        /// <summary>
        /// Sp业务执行
        /// </summary>
        protected override void DoDeviceSpecialQuery()
        {
            // Same as the plain variant, plus PickTagBeltFinishNo, which the plain variant leaves
            // at zero in its event.
            EventBus.Instance.Publish(new DownTaskEvent()
            {
                DeviceCode = this.Code,

                IsCanDownTask = CanDownBillFlag == 1,

                DownFinishNo = DownFinishNo,

                IsTagLine = IsTagLineInt == 1,

                PickTagBeltFinishNo = PickTagBeltFinishNo
            });
        }
    }
}

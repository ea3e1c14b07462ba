/*
 * Handles queued LED strip events by unwrapping each one and sending it through ModbusLedManager.
 * When the system runs in Test mode, the event is only logged.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Param;
using Com.Toolkit.ThreadEx;
using System;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 向当前通道发送条屏信息的处理方法
    /// </summary>
    public class StripedLedProcess : BaseProcess<ModbusLedEvent>
    {
        protected override void OnStateChanged(TransferValueEvent<ModbusLedEvent> eventArgs)
        {
            try
            {
                var obj = eventArgs.Obj;
                this.OnStateChanged(obj);
                // IsComplete is set only after the send returns; an exception is logged and leaves
                // it unset.
                eventArgs.IsComplete = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"发送条屏处理线程异常，原因：{ex.Message}");
            }
        }

        private void OnStateChanged(ModbusLedEvent info)
        {
            // Test mode logs the target IP and data as sent without contacting the device.
            if (SysParam.RunMode == EmSysRunModel.Test)
            {
                LogHelper.Info("Modbus:" + info.Ip + ",数据：" + info.ToString() + "，发送成功");
                return;
            }
            ModbusLedManager.Instance.SendChannelLedInfo(info);
        }
    }
}

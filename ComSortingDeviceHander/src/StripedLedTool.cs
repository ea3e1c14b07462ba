/*
 * Pushes per-channel product names and quantities to LED displays by publishing ModbusLedEvent
 * messages on the event bus. CheckSend reads channel rows from IChannelRepo, takes stock or entry
 * quantities depending on isHaveStock, reads PLC out-counts unless SysParam.RunMode is 离线演示, and
 * publishes one event per channel device whose IsNeedSend is set. ClearSend publishes blank events
 * to the same devices.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System.Linq;

namespace Com.Sorting.DeviceHander
{
    public class StripedLedTool : IStripedLedTool
    {
        public void CheckSend(bool isHaveStock = false)
        {
            var repo = AutofacHelper.Create<IChannelRepo>();
            // TotalQty and NoSortQty come from stock figures when isHaveStock is true, otherwise
            // from entry quantities minus sorted quantities; each row makes one more repo call.
            var channels = repo.GetListWithProductName().Select(x => new
            {
                ChannelCode = x.channelCode,
                ProductCode = x.productCode,
                ProductName = x.productName,
                LedProductName = x.ledProductName,
                TotalQty = isHaveStock ? x.qty : x.entryQty,
                NoSortQty = isHaveStock ? repo.GetNoSortQty(x.channelCode) : x.entryQty - repo.GetSortedQty(x.channelCode)
            }).OrderBy(x => x.ChannelCode).ToList();

            // With no channel rows nothing is published at all, not even blank events.
            if (!channels.Any()) return;

            // In 离线演示 mode this array stays all zero, so channel.NoSortQty ends up equal to
            // TotalQty.
            var plcChannelOutQty = new int[90];
            if (SysParam.RunMode != EmSysRunModel.离线演示)
            {
                var plcTool = AutofacHelper.Create<IPlcTool>();
                plcTool.GetPlcData(SysParam.PlcIndex, "ChannelOutQty", ref plcChannelOutQty);
            }

            foreach (var device in SortDevice.Instance.AllDevices.Where(x => x is ChannelDevice).OrderBy(x => x.Code))
            {
                var channel = device as ChannelDevice;
                if (channel.IsNeedSend) 
                {
                    ModbusLedEvent evt = null;
                    if (channels.Any(x => x.ChannelCode == device.Code))
                    {
                        var ch = channels.First(x => x.ChannelCode == device.Code);
                        // The PLC array is indexed by LedPingNo - 1, so LedPingNo must be 1 to 90;
                        // e.g. TotalQty 50 with 12 at index 2 (LedPingNo 3) gives 38.
                        channel.NoSortQty = ch.TotalQty - plcChannelOutQty[channel.LedPingNo - 1];
                        // Quantities are cast to short for the Modbus event.
                        evt = new ModbusLedEvent
                        {
                            Ip = channel.IP,
                            ChannelNo = (short)channel.LedPingNo,
                            Pos = channel.Pos,
                            ProductName = ch.LedProductName,
                            NoSortQty = (short)ch.NoSortQty,
                            TotalQty = (short)ch.TotalQty
                        };
                    }
                    else
                    {
                        // Devices with no matching channel row get a blank event, clearing their
                        // display.
                        evt = new ModbusLedEvent
                        {
                            Ip = channel.IP,
                            ChannelNo = (short)channel.LedPingNo,
                            Pos = channel.Pos,
                            ProductName = "",
                            NoSortQty = 0,
                            TotalQty = 0
                        };
                    }

                    EventBus.Instance.Publish(evt);
                }
            }
        }
    
        /// <summary>
        /// Sends the blank event to every IsNeedSend channel device without reading the repo or
        /// PLC.
        /// </summary>
        public void ClearSend()
        {
            foreach (var device in SortDevice.Instance.AllDevices.Where(x => x is ChannelDevice))
            {
                var channel = device as ChannelDevice;
                if (channel.IsNeedSend)
                {
                    ModbusLedEvent evt = new ModbusLedEvent
                    {
                        Ip = channel.IP,
                        ChannelNo = (short)channel.LedPingNo,
                        Pos = channel.Pos,
                        ProductName = "",
                        NoSortQty = 0,
                        TotalQty = 0
                    };

                    EventBus.Instance.Publish(evt);
                }
            }
        }
    }
}

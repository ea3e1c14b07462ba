using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.IService;
using Com.Sorting.Param;
using System.Linq;
using Xunit;

namespace Com.Sorting.Tests
{
    /// <summary>
    /// Channel LED displays over Modbus TCP (the LED display stand-in on port 3001), and the
    /// production PLC adapter.
    /// </summary>
    public class LedTests
    {
        public LedTests()
        {
            Line.Reset();
        }

        [Fact]
        public void ChannelInfoGoesToTheLeftOrRightRegistersAndNegativeQuantitiesAreSkipped()
        {
            var manager = ModbusLedManager.Instance;
            manager.Connect("127.0.0.151");
            manager.SendChannelLedInfo(new ModbusLedEvent { Ip = "127.0.0.151", Pos = 1, ProductName = "红塔山软", ChannelNo = 1, TotalQty = 10, NoSortQty = -1 });
            manager.SendChannelLedInfo(new ModbusLedEvent { Ip = "127.0.0.151", Pos = 0, ProductName = "中华硬", ChannelNo = 2, TotalQty = 8, NoSortQty = 7 });

            Assert.Equal("红塔山软 中华硬", Line.Led.ReadText("127.0.0.151", 99) + " " + Line.Led.ReadText("127.0.0.151", 199));
            Assert.Equal(new ushort[] { 1, 10, 2, 8, 7 }, new[] { 0, 1, 3, 4, 5 }.Select(x => Line.Led.Registers["127.0.0.151"][x]));
            Assert.False(Line.Led.Registers["127.0.0.151"].ContainsKey(2));
        }

        [Fact]
        public void StockSendAndClearGoToEachDisplay()
        {
            var device = Line.Device;
            Line.Execute("UPDATE sort_ordermas SET state = 1 WHERE id = 'M01'");
            device.CheckChannelInfo();
            device.ClearStripedLedInfo();
            Assert.Equal(12, Line.Log.Lines("Modbus:").Count);

            SysParam.RunMode = EmSysRunModel.Normal;
            AutofacHelper.Create<IInitService>().InitModbusDevice();
            // C01 holds 8 + 2 in stock, 2 of them sorted (M01) and 1 not (M03); C02 holds 6 + 2, 1 sorted.
            device.CheckChannelInfo();
            Assert.Equal(new ushort[] { 1, 10, 8, 2, 8, 7 }, Enumerable.Range(0, 6).Select(x => Line.Led.Registers["127.0.0.151"][x]));
            Assert.Equal("红塔山软", Line.Led.ReadText("127.0.0.151", 99));
            Assert.Equal("芙蓉王硬", Line.Led.ReadText("127.0.0.153", 199));
            device.CheckChannelInfo(true);
            Assert.Equal(new ushort[] { 1, 3, 1, 2, 1, 0 }, Enumerable.Range(0, 6).Select(x => Line.Led.Registers["127.0.0.151"][x]));

            device.ClearStripedLedInfo();
            Assert.Equal(new ushort[] { 1, 0, 0, 2, 0, 0 }, Enumerable.Range(0, 6).Select(x => Line.Led.Registers["127.0.0.151"][x]));
            Assert.Equal("", Line.Led.ReadText("127.0.0.151", 99));
        }

        [Fact]
        public void ChannelFaultShowsTheFaultNameThenTheProductAgain()
        {
            SysParam.RunMode = EmSysRunModel.Normal;
            AutofacHelper.Create<IInitService>().InitModbusDevice();
            var channel = SortDevice.Instance.AllDevices.Single(x => x.Code == "C01");

            channel.PlcDatas.Single().Data = new[] { 1, 0, 0, 0, 0, 0 };
            channel.DoDeviceQuery();
            Assert.Equal("C01卡烟故障", Line.Led.ReadText("127.0.0.151", 99));
            Assert.Equal(new[] { 0 }, Line.Led.Registers["127.0.0.151"].Keys.Where(x => x < 99));

            channel.PlcDatas.Single().Data = new int[6];
            channel.DoDeviceQuery();
            Assert.Equal("红塔山软", Line.Led.ReadText("127.0.0.151", 99));
        }

        [Fact]
        public void ProductionPlcAdapterUsesThePlcsOfOpcUaConfig()
        {
            SysParam.RunMode = EmSysRunModel.Normal;
            AutofacHelper.Create<IInitService>().InitSystem();
            var plc = new DeviceHander.PlcTool();

            Assert.True(plc.GetPlcConnection(1) && plc.GetPlcConnection(2));
            Assert.True(plc.SetPlcData(2, "PackageWriteInfo", new short[] { 3, 4 }));
            Assert.Equal(new[] { 4, 0 }, plc.GetPlcData(2, "PackageWriteInfo", 1, 2));
            Assert.Equal(3, plc.GetAllPlcData()["PackageWriteInfo"][0]);
            Assert.False(plc.SetPlcData(1, "PackageWriteInfo", new short[] { 1 }));
        }
    }
}

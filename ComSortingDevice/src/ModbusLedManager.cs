/*
 * Keeps one Modbus TCP client per LED display IP and writes a sorting channel's product name,
 * channel number, total quantity and unsorted quantity to it. Connect must run for an IP before
 * SendChannelLedInfo, which finds the client by the event's IP and picks the left or right
 * register set from Pos. Both methods catch and log errors instead of throwing.
 */
using Com.Common;
using HslCommunication;
using HslCommunication.ModBus;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Com.Sorting.Device
{
    public class ModbusLedManager
    {

        /// <summary>
        /// 左边分拣道产品名
        /// </summary>
        private const string LeftProductAddress  = "100";
        /// <summary>
        /// 左边分拣道序号
        /// </summary>
        private const string LeftChannelNoAddress = "1";
        /// <summary>
        /// 左边分拣道总数量
        /// </summary>
        private const string LeftTotalQtyAddress = "2";
        /// <summary>
        /// 左边分拣道剩余数量
        /// </summary>
        private const string LeftNoSortQtyAddress = "3";
        /// <summary>
        /// 右边分拣道产品名
        /// </summary>
        private const string RightProductAddress = "200";
        /// <summary>
        /// 右边分拣道序号
        /// </summary>
        private const string RightChannelNoAddress = "4";
        /// <summary>
        /// 右边分拣道总数量
        /// </summary>
        private const string RightTotalQtyAddress = "5";
        /// <summary>
        /// 右边分拣道剩余数量
        /// </summary>
        private const string RightNoSortQtyAddress = "6";


        /// <summary>
        /// Keyed by the exact IP string given to Connect; SendChannelLedInfo looks clients up by
        /// ModbusLedEvent.Ip.
        /// </summary>
        private Dictionary<string,ModbusTcpNet> _clientMap;

        private static ModbusLedManager _instance = null;
        public static ModbusLedManager Instance
        {
            get
            {
                // The instance is created on first read. The constructor is public, so a
                // separately built manager has its own empty client map.
                if (_instance == null) _instance = new ModbusLedManager();
                return _instance;
            }
        }

        public ModbusLedManager()
        {
            this._clientMap = new Dictionary<string, ModbusTcpNet>();
        }
        public void Connect(string ip)
        {
            try
            {
                // Reconnecting closes and drops the old client so Add below does not hit a
                // duplicate key. If ConnectClose throws, Remove is skipped, Add throws, and the
                // outer catch logs it while the old client stays mapped.
                if (_clientMap.ContainsKey(ip))
                {
                    try
                    {
                        _clientMap[ip].ConnectClose();
                        _clientMap.Remove(ip);
                    }
                    catch
                    {

                    }

                }
                // The port is fixed at 3001. AddressStartWithZero false makes the string addresses
                // one-based, and ABCD sets big-endian order for multi-register values.
                ModbusTcpNet client = new ModbusTcpNet(ip, 3001);
                client.AddressStartWithZero = false;
                client.DataFormat = HslCommunication.Core.DataFormat.ABCD;
                client.IsStringReverse = false;

                OperateResult connTolocal = client.ConnectServer();
                if (connTolocal.IsSuccess)
                {
                    LogHelper.Info($"Modbus:{ip},连接成功");
                }
                else
                {
                    LogHelper.Error($"Modbus:{ip},连接失败，{connTolocal.Message}");
                }
                // The client is stored even when ConnectServer failed, so later sends find it and
                // attempt their writes.
                this._clientMap.Add(ip, client);

            }
            catch (Exception ex)
            {
                LogHelper.Error($"Modbus:{ip},连接异常，{ex.Message}");
            }

            
        }

        public void SendChannelLedInfo(ModbusLedEvent info)
        {
            try
            {
                // This only checks that Connect was called for the IP, not whether the link is up.
                if (!_clientMap.ContainsKey(info.Ip))
                {
                    LogHelper.Error($"Modbus:{info.Ip},数据：{info.ToString()}，发送失败，未建立连接");
                    return;
                }

                // A negative quantity skips its write, and its slot starts true. The other slots
                // start false, so a Pos other than 0 or 1 writes nothing and is logged as failed.
                bool[] allisSuccess = new bool[] { false, false, info.TotalQty < 0, info.NoSortQty < 0 };
                var client = _clientMap[info.Ip];
                // Pos 1 writes the product name to address 100, the channel number to 1, the total
                // to 2 and the unsorted quantity to 3.
                if (info.Pos == (int)EmChannelPos.Left)
                {
                    allisSuccess[0] = this.SendWrite(client, LeftProductAddress, info.ProductName);
                    allisSuccess[1] = this.SendWrite(client, LeftChannelNoAddress, info.ChannelNo);
                    if (info.TotalQty >= 0)
                    {
                        allisSuccess[2] = this.SendWrite(client, LeftTotalQtyAddress, info.TotalQty);
                    }

                    if (info.NoSortQty >= 0)
                    {
                        allisSuccess[3] = this.SendWrite(client, LeftNoSortQtyAddress, info.NoSortQty);
                    }
                }

                // Pos 0 mirrors the left layout at addresses 200, 4, 5 and 6.
                if (info.Pos == (int)EmChannelPos.Right)
                {
                    allisSuccess[0] = this.SendWrite(client, RightProductAddress, info.ProductName);
                    allisSuccess[1] = this.SendWrite(client, RightChannelNoAddress, info.ChannelNo);
                    if (info.TotalQty >= 0)
                    {
                        allisSuccess[2] = this.SendWrite(client, RightTotalQtyAddress, info.TotalQty);
                    }

                    if (info.NoSortQty >= 0)
                    {
                        allisSuccess[3] = this.SendWrite(client, RightNoSortQtyAddress, info.NoSortQty);
                    }
                }
                // Success needs all four slots true. For example, Pos 0 with TotalQty 12 and
                // NoSortQty -1 writes 200, 4 and 5; slot 3 starts true, so success depends on
                // those three writes.
                if (allisSuccess.All(x => x))
                {
                    LogHelper.Info($"Modbus:{info.Ip}, 数据：{info.ToString()}，发送成功");
                }
                else
                {
                    LogHelper.Error($"Modbus:{info.Ip},数据：{info.ToString()}，发送失败");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Modbus:{info.Ip},数据：{info.ToString()}，发送异常，{ex.Message}");
            }
        }

        

        /// <summary>
        /// Writes one 16-bit register. It logs any failure with its address and returns the result
        /// for the caller's tally.
        /// </summary>
        private bool SendWrite(ModbusTcpNet client, string address, short data)
        {
            var write = client.Write(address, data);
            if (!write.IsSuccess)
            {
                LogHelper.Error($"Modbus:{client.IpAddress},地址：{address} 数据：{data}，发送失败：{write.Message}");
            }
            return write.IsSuccess;
        }

        /// <summary>
        /// Encoding.Default is the ANSI code page on .NET Framework and UTF-8 on .NET Core. The
        /// bytes fill consecutive registers, two per register, so a left name over 200 bytes
        /// reaches the right name's registers.
        /// </summary>
        private bool SendWrite(ModbusTcpNet client, string address, string data)
        {
            var write = client.Write(address, data, Encoding.Default);
            if (!write.IsSuccess)
            {
                LogHelper.Error($"Modbus:{client.IpAddress},地址：{address} 数据：{data}，发送失败：{write.Message}");
            }
            return write.IsSuccess;
        }
    }

}

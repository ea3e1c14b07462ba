// Stand-in for the HslCommunication package, which no registry serves: a Modbus TCP client with the
// members ModbusLedManager calls. It writes one register (function 6) or a string as registers
// (function 16, two bytes a register, high byte first) and checks the server's answer.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace HslCommunication
{
    public class OperateResult
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }
    }
}

namespace HslCommunication.Core
{
    public enum DataFormat
    {
        ABCD = 0
    }
}

namespace HslCommunication.ModBus
{
    public class ModbusTcpNet
    {
        private readonly int port;
        private TcpClient tcp;
        private ushort transactionId;

        public ModbusTcpNet(string ipAddress, int port)
        {
            IpAddress = ipAddress;
            this.port = port;
        }

        public string IpAddress { get; }

        /// <summary>
        /// False: address "1" is register 0.
        /// </summary>
        public bool AddressStartWithZero { get; set; } = true;

        /// <summary>
        /// Word order of values longer than one register; registers themselves are big-endian.
        /// </summary>
        public Core.DataFormat DataFormat { get; set; }

        /// <summary>
        /// True swaps the two bytes of each register of a string.
        /// </summary>
        public bool IsStringReverse { get; set; }

        public OperateResult ConnectServer()
        {
            try
            {
                ConnectClose();
                tcp = new TcpClient();
                tcp.Connect(IpAddress, port);
                return new OperateResult { IsSuccess = true };
            }
            catch (Exception ex)
            {
                return new OperateResult { Message = ex.Message };
            }
        }

        public OperateResult ConnectClose()
        {
            tcp?.Close();
            tcp = null;
            return new OperateResult { IsSuccess = true };
        }

        public OperateResult Write(string address, short value)
        {
            var pdu = new byte[] { 6, 0, 0, (byte)(value >> 8), (byte)value };
            return Send(address, pdu);
        }

        /// <summary>
        /// The encoded text padded with a zero byte to whole registers; an empty text is one zero
        /// register.
        /// </summary>
        public OperateResult Write(string address, string value, Encoding encoding)
        {
            var text = encoding.GetBytes(value ?? string.Empty);
            var bytes = new byte[Math.Max(2, text.Length + text.Length % 2)];
            Array.Copy(text, bytes, text.Length);
            if (IsStringReverse)
            {
                for (int i = 0; i < bytes.Length; i += 2)
                {
                    var b = bytes[i]; bytes[i] = bytes[i + 1]; bytes[i + 1] = b;
                }
            }
            var pdu = new byte[6 + bytes.Length];
            pdu[0] = 16;
            pdu[3] = (byte)((bytes.Length / 2) >> 8);
            pdu[4] = (byte)(bytes.Length / 2);
            pdu[5] = (byte)bytes.Length;
            Array.Copy(bytes, 0, pdu, 6, bytes.Length);
            return Send(address, pdu);
        }

        /// <summary>
        /// Puts the register address into the request, sends it in an MBAP frame to unit 1 and
        /// reads the answer; an exception answer or a lost connection is a failure.
        /// </summary>
        private OperateResult Send(string address, byte[] pdu)
        {
            try
            {
                int register = int.Parse(address) - (AddressStartWithZero ? 0 : 1);
                pdu[1] = (byte)(register >> 8);
                pdu[2] = (byte)register;
                if (tcp == null || !tcp.Connected)
                {
                    var conn = ConnectServer();
                    if (!conn.IsSuccess)
                    {
                        return conn;
                    }
                }
                var stream = tcp.GetStream();
                transactionId++;
                var frame = new byte[7 + pdu.Length];
                frame[0] = (byte)(transactionId >> 8);
                frame[1] = (byte)transactionId;
                frame[4] = (byte)((pdu.Length + 1) >> 8);
                frame[5] = (byte)(pdu.Length + 1);
                frame[6] = 1;
                Array.Copy(pdu, 0, frame, 7, pdu.Length);
                stream.Write(frame, 0, frame.Length);

                var header = ReadExactly(stream, 7);
                var answer = ReadExactly(stream, ((header[4] << 8) | header[5]) - 1);
                if ((answer[0] & 0x80) != 0)
                {
                    return new OperateResult { Message = $"Modbus异常码：{answer[1]}" };
                }
                return new OperateResult { IsSuccess = true };
            }
            catch (Exception ex)
            {
                ConnectClose();
                return new OperateResult { Message = ex.Message };
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new IOException("连接已断开");
                }
                read += n;
            }
            return buffer;
        }
    }
}

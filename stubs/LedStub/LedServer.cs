// Stand-in for the channel LED displays, devices that can't be had: a Modbus TCP server taking
// connections on every loopback address (each display has its own address). It keeps the holding
// registers written to each display (functions 6 and 16) and prints them; a string written as
// registers is printed decoded, two bytes a register, high byte first, in the machine's default
// encoding, as the client on this machine encodes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Com.Sorting.LedStub
{
    public class LedServer
    {
        private TcpListener listener;

        /// <summary>
        /// Registers written, by display address and register number (as on the wire, from 0).
        /// </summary>
        public Dictionary<string, Dictionary<int, ushort>> Registers { get; } = new Dictionary<string, Dictionary<int, ushort>>();

        private readonly Dictionary<string, Dictionary<int, string>> texts = new Dictionary<string, Dictionary<int, string>>();

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The text of the last string written from that register, by display address.
        /// </summary>
        public string ReadText(string ip, int register)
        {
            lock (Registers)
            {
                return texts[ip][register];
            }
        }

        private void Accept()
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var local = ((IPEndPoint)client.Client.LocalEndPoint).Address;
                if (!IPAddress.IsLoopback(local))
                {
                    client.Close();
                    continue;
                }
                new Thread(() => Serve(client, local.ToString())) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client, string ip)
        {
            using (client)
            {
                var stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        var header = ReadExactly(stream, 7);
                        var pdu = ReadExactly(stream, ((header[4] << 8) | header[5]) - 1);
                        var answer = Handle(ip, pdu);
                        var frame = header.Take(4).Concat(new[] { (byte)((answer.Length + 1) >> 8), (byte)(answer.Length + 1), header[6] }).Concat(answer).ToArray();
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (IOException)
                {
                    // The display's client closed the connection.
                }
            }
        }

        private byte[] Handle(string ip, byte[] pdu)
        {
            int function = pdu[0];
            int address = (pdu[1] << 8) | pdu[2];
            lock (Registers)
            {
                if (!Registers.ContainsKey(ip))
                {
                    Registers[ip] = new Dictionary<int, ushort>();
                    texts[ip] = new Dictionary<int, string>();
                }
                if (function == 6)
                {
                    Registers[ip][address] = (ushort)((pdu[3] << 8) | pdu[4]);
                    Console.WriteLine($"LED {ip} 寄存器{address}：{(short)Registers[ip][address]}");
                    return pdu;
                }
                if (function == 16)
                {
                    int count = (pdu[3] << 8) | pdu[4];
                    for (int i = 0; i < count; i++)
                    {
                        Registers[ip][address + i] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                    }
                    texts[ip][address] = Encoding.Default.GetString(pdu.Skip(6).Take(2 * count).TakeWhile(b => b != 0).ToArray());
                    Console.WriteLine($"LED {ip} 寄存器{address}起{count}个：“{texts[ip][address]}”");
                    return pdu.Take(5).ToArray();
                }
            }
            // Illegal function
            return new[] { (byte)(function | 0x80), (byte)1 };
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

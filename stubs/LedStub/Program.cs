// LED display stand-in host: the Modbus TCP server on port 3001, the port ModbusLedManager uses.
using System;
using System.Threading;

namespace Com.Sorting.LedStub
{
    internal static class Program
    {
        public static void Main()
        {
            new LedServer().Start(3001);
            Console.WriteLine("LED display stand-in listening on port 3001 of the loopback addresses");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

// IMS stand-in host: serves the sample batch at the address given as its argument (ImsUrl).
using System;
using System.IO;
using System.Threading;

namespace Com.Sorting.ImsStub
{
    internal static class Program
    {
        public static void Main(string[] args)
        {
            var server = new ImsServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-batch.json"));
            server.Start(args[0]);
            Console.WriteLine("IMS stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

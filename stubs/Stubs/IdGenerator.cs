// Stand-in for the Yitter.IdGenerator package, which no registry serves: unique, increasing ids.
using System;

namespace Yitter.IdGenerator
{
    public static class YitIdHelper
    {
        private static readonly object lockObj = new object();
        private static long last;

        public static long NextId()
        {
            lock (lockObj)
            {
                last = Math.Max(last + 1, DateTime.UtcNow.Ticks);
                return last;
            }
        }
    }
}

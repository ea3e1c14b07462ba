// Stand-in for the maker's Com.Common library: logging through Trace, single instances, copying
// same-named properties between objects, and a plain stand-in for the speech device.
using System.Diagnostics;
using System.Linq;

namespace Com.Common
{
    public static class LogHelper
    {
        public static void Info(string msg)
        {
            Trace.WriteLine(msg, "info");
        }

        public static void Error(string msg)
        {
            Trace.WriteLine(msg, "error");
        }
    }

    public static class CommonHelper
    {
        public static T CreateSingleInstance<T>() where T : new()
        {
            return Single<T>.Instance;
        }

        /// <summary>
        /// A new T with every property that obj has under the same name copied over.
        /// </summary>
        public static T ConvertSingleObject<T>(object obj) where T : new()
        {
            var t = new T();
            foreach (var pi in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var source = obj.GetType().GetProperty(pi.Name);
                if (source != null)
                {
                    pi.SetValue(t, source.GetValue(obj));
                }
            }
            return t;
        }

        private static class Single<T> where T : new()
        {
            public static readonly T Instance = new T();
        }
    }

    /// <summary>
    /// Plain stand-in for the speech device: it keeps the settings it is given.
    /// </summary>
    public static class SpecchHelper
    {
        public static Speech Specch { get; } = new Speech();
    }

    public class Speech
    {
        public int Rate { get; set; }

        public int Volume { get; set; }

        public string Voice { get; private set; }

        public void SelectVoice(string name)
        {
            Voice = name;
        }
    }
}

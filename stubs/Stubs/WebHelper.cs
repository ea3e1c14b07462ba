// Stand-in for the maker's Com.Toolkit.WebHelper library: GET requests to the upstream system (IMS),
// whose answers are JSON of the form { code, message, data }.
using Newtonsoft.Json;
using System.Net;
using System.Text;

namespace Com.Toolkit.WebHelper
{
    public class ServiceResponse<T>
    {
        public int code { get; set; }

        public string message { get; set; }

        public T data { get; set; }
    }

    public static class ServiceFactory
    {
        /// <summary>
        /// Base address that the relative urls are appended to.
        /// </summary>
        public static string EndPoint { get; set; }

        public static ServiceResponse<T> Get<T>(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return JsonConvert.DeserializeObject<ServiceResponse<T>>(client.DownloadString(EndPoint + url));
            }
        }
    }
}

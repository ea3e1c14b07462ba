// Stand-in for the upstream system (IMS), a server that can't be had: HTTP on the ImsUrl address.
// sort/downData/getBatchId?lineCode= answers the batches of that line and sort/downData/{kind}?batchId=
// the rows of that batch, both from the sample batch file, as { code, message, data }; an unknown
// batch gets code 500. Each sort/upload/* call is recorded and printed with its query.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Com.Sorting.ImsStub
{
    public class ImsServer
    {
        private const string DownData = "sort/downData/";
        private readonly JObject data;
        private readonly HttpListener listener = new HttpListener();

        public ImsServer(string dataFile)
        {
            data = JObject.Parse(File.ReadAllText(dataFile));
        }

        /// <summary>
        /// Path and decoded query of each upload call, in the order received.
        /// </summary>
        public List<string> Uploads { get; } = new List<string>();

        public void Start(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                var context = listener.GetContext();
                var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answer(context.Request)));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private object Answer(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            var query = request.QueryString;
            if (path.StartsWith("sort/upload/"))
            {
                var call = path + "?" + string.Join("&", query.AllKeys.Select(k => k + "=" + query[k]));
                lock (Uploads)
                {
                    Uploads.Add(call);
                }
                Console.WriteLine("IMS收到上传：" + call);
                return new { code = 200, message = "成功" };
            }
            if (path == DownData + "getBatchId")
            {
                return Rows(data["batch"].Where(b => (string)b["lineCode"] == query["lineCode"]));
            }
            var rows = path.StartsWith(DownData) ? data[path.Substring(DownData.Length)] : null;
            if (rows == null)
            {
                return new { code = 404, message = "未知接口：" + path };
            }
            var batchId = query["batchId"];
            if (!data["batch"].Any(b => (string)b["id"] == batchId))
            {
                return new { code = 500, message = $"批次{batchId}不存在" };
            }
            return Rows(rows.Where(r => (string)(r["batchId"] ?? r["id"]) == batchId));
        }

        private static object Rows(IEnumerable<JToken> rows)
        {
            return new { code = 200, message = "成功", data = new JArray(rows) };
        }
    }
}

/*
 * Reports whether the database can be reached by asking the batch repository resolved through
 * AutofacHelper; any exception, including a failed resolution, yields false.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// IDbTool的实现类
    /// </summary>
    public class DbTool : IDbTool
    {
        public bool GetDbConnection()
        {
            bool isConnect = false;
            try
            {
                isConnect = AutofacHelper.Create<IBatchRepo>().GetDbConnect();
            }
            catch
            {
                isConnect = false;
            }
            return isConnect;
        }
    }
}

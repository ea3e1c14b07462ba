/*
 * Base for a device that runs its own background query loop. The constructor resolves a PLC tool
 * and a database tool through AutofacHelper. It also creates a Task that runs the virtual DoQuery
 * but does not start it; StartDeviceQuery starts it. Subclasses implement DoQuery using
 * queryInterval and isQueryFinish, and GetPlcData copies a slice out of a raw PLC array.
 */
using Com.Common;
using System;
using System.Threading.Tasks;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 综合性设备
    /// </summary>
    public class IntegrateDevice
    {
        /// <summary>
        /// plcTool对象
        /// </summary>
        protected IPlcTool plcTool { get; set; } = null;

        /// <summary>
        /// 数据库驱动
        /// </summary>
        protected IDbTool dbTool { get; set; } = null;

        /// <summary>
        /// 设备查询线程
        /// </summary>
        protected Task queryTask = null;

        /// <summary>
        /// 查询间隔时间（单位:毫秒）
        /// </summary>
        protected Int32 queryInterval = 200;

        /// <summary>
        /// 是否允许查询
        /// </summary>
        public Boolean IsCanQuery { get; set; }

        /// <summary>
        /// 查询执行完成标志
        /// </summary>
        protected Boolean isQueryFinish = true;
        /// <summary>
        /// 执行完成
        /// </summary>
        public bool QueryFinish
        {
            get { return isQueryFinish; }
        }

        /// <summary>
        /// 查询间隔时间（单位:毫秒）
        /// </summary>
        public Int32 QueryInterval
        {
            set
            {
                queryInterval = value;
            }
        }

        public IntegrateDevice()
        {
            plcTool = AutofacHelper.Create<IPlcTool>();
            dbTool = AutofacHelper.Create<IDbTool>();
             
            // The task is created unstarted, so the overridden DoQuery runs only after
            // StartDeviceQuery is called.
            queryTask = new Task(DoQuery);
        }

        /// <summary>
        /// 启动设备查询任务线程
        /// </summary>
        public void StartDeviceQuery()
        {
            // Only a task still in the Created state is started, so calls after the first do
            // nothing instead of throwing.
            if(queryTask.Status == TaskStatus.Created)
            {
                queryTask.Start();
            }
        }

        /// <summary>
        /// 执行查询任务
        /// </summary>
        protected virtual void DoQuery() { }

        /// <summary>
        /// 执行业务
        /// </summary>
        protected virtual void DoBusiness() { }


        /// <summary>
        /// 获取plc数据
        /// </summary>
        /// <param name="beginIndex">起始位</param>
        /// <param name="dataLength">长度</param>
        /// <returns></returns>
        protected Int32[] GetPlcData(Int32[] plcdata,Int32 beginIndex,Int32 dataLength)
        {
            // The result always has dataLength elements; a null source returns all zeros.
            Int32[] data = new Int32[dataLength];
            try
            {
                if (plcdata != null)
                {
                    // Copies plcdata from beginIndex onward into positions 0 onward. For example,
                    // beginIndex 10 with dataLength 3 copies elements 10, 11 and 12. An index past
                    // the end of the source throws to the caller.
                    for (int i = beginIndex; i < beginIndex + dataLength; i++)
                    {
                        data[i - beginIndex] = plcdata[i];
                    }
                        
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
    }
}

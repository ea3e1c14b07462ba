using Com.Common;
using System.Collections.Generic;

namespace Com.Sorting.Device
{
    /// <summary>
    /// Values start at 1, so default(UploadImsEventEm) is 0 and matches no member. Each name
    /// matches a payload property on UploadImsEvent.
    /// </summary>
    public enum UploadImsEventEm
    {
        BeginSort=1, //开始分拣
        FinishSort=2, //分拣完成
        Order=3,// 订单
        Print=4,//唛头
        Package=5,//包装
        /// <summary>
        /// The matching FaultEvent carries statusType as a plain int holding a StatusType value
        /// from 0 to 3.
        /// </summary>
        Fault=6,//故障
        SortProcess=7,//分拣进度

    }
    /// <summary>
    /// One upload record has a slot for every report kind. Slots not filled by the sender stay
    /// null, so readers should use the one named by UploadType.
    /// </summary>
    public class UploadImsEvent : ThreadEvent
    {
        /// <summary>
        /// 是否第一次打印唛头
        /// </summary>
        public bool IsFirst { get; set; }
        /// <summary>
        /// 上报类型
        /// </summary>
        public UploadImsEventEm UploadType { get; set; }
        /// <summary>
        /// 开始分区参数
        /// </summary>
        public BeginSortEvent BeginSort { get; set; }
        /// <summary>
        /// 分拣完成参数
        /// </summary>
        public FinishSortEvent FinishSort { get; set; }
       /// <summary>
       /// 订单参数
       /// </summary>
        public OrderEvent Order { get; set; }
        /// <summary>
        /// 打印唛头参数
        /// </summary>
        public PrintEvent Print { get; set; }
        /// <summary>
        /// 包装参数
        /// </summary>
        public PackEvent Package { get; set; }
        /// <summary>
        /// 故障参数
        /// </summary>
        public FaultEvent Fault { get; set; }
        /// <summary>
        /// 分拣进度
        /// </summary>
        public SortProcessEvent SortProcess { get; set; }
    }
    /// <summary>
    /// 开始分拣
    /// </summary>
    public class BeginSortEvent
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        public string batchId { get; set; }
    }
    /// <summary>
    /// 分拣完成
    /// </summary>
    public class FinishSortEvent : BeginSortEvent
    {
        /// <summary>
        /// 分拣线体
        /// </summary>
        public int lineCode { get; set; }
        /// <summary>
        /// 分拣时长
        /// </summary>
        public int sortTm { get; set; }
        /// <summary>
        /// 平均效率
        /// </summary>
        public int avgEfficiency { get; set; }
    }

    /// <summary>
    /// 订单
    /// </summary>
    public class OrderEvent
    {
        /// <summary>
        /// 任务订单H主键
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 接收订单时间
        /// </summary>
        public string sortTm { get; set; }
    }

    /// <summary>
    /// 唛头
    /// </summary>
    public class PrintEvent
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        public string batchId { get; set; }
        /// <summary>
        /// 打印序号
        /// </summary>
        public int serialNo { get; set; }
        /// <summary>
        /// 唛头对应分拣子格口
        /// </summary>
        public List<int> subLineCodes { get; set; }
        /// <summary>
        /// 打印时间
        /// </summary>
        public string printTm { get; set; }
    }


    /// <summary>
    /// 包装
    /// </summary>
    public class PackEvent
    {
        /// <summary>
        /// 订单H表主键
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 用户最后一次修改的时间yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string sortTm { get; set; }
    }


    /// <summary>
    /// 设备状态
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// 正常
        /// </summary>
        Nomal = 0,
        /// <summary>
        /// 设备故障，包括供件系统故障
        /// </summary>
        DeviceFault = 1,
        /// <summary>
        /// 开机
        /// </summary>
        StartSort = 2,
        /// <summary>
        /// 暂停
        /// </summary>
        PasueSort = 3,
    }

    
    /// <summary>
    /// 故障事件
    /// </summary>
    public class FaultEvent
    {
        /// <summary>
        /// 故障主键，UUID自动生成
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 任务批次号
        /// </summary>
        public string batchId { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string deviceName { get; set; }
        /// <summary>
        /// 设备类型：供件系统1、设备2、机器人3、分拣线体4、NDCA5、MCMS6
        /// </summary>
        public string deviceType { get; set; }
        /// <summary>
        /// 故障代码
        /// </summary>
        public string statusCode { get; set; }
        /// <summary>
        /// 故障描述
        /// </summary>
        public string statusName { get; set; }
        /// <summary>
        /// 设备状态类型：正常0、设备异常1、开机2、暂停3
        /// </summary>
        public int statusType { get; set; }
        /// <summary>
        /// 是否影响线体正常运行 0 无 1 有
        /// </summary>
        public int isAffectInt { get; set; }
        /// <summary>
        /// 发生故障时间
        /// </summary>
        public string happenTm { get; set; }
        /// <summary>
        /// 故障结束时间
        /// </summary>
        public string endTm { get; set; }
    }

    /// <summary>
    /// 分拣进度
    /// </summary>
    public class SortProcessEvent
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        public string batchId { get; set; }
        /// <summary>
        /// 已分拣数量
        /// </summary>
        public int sortedQty { get; set; }
        /// <summary>
        /// 已分拣时间
        /// </summary>
        public int sortedTime { get; set; }
        /// <summary>
        /// 平均效率
        /// </summary>
        public int avgEfficiency { get; set; }
        /// <summary>
        /// 已分拣进度
        /// </summary>
        public double sortedProcess { get; set; }
    }
    /// <summary>
    /// Base for queued events. IsComplete is a plain flag with no locking or signalling.
    /// </summary>
    public class ThreadEvent:IEvent
    {
        public bool IsComplete
        {
            get { return isComplete; }
            set { isComplete = value; }
        }
        /// <summary>
        /// Because of the true initializer, a new event counts as complete until someone sets it
        /// false. Subclasses can also write the field directly.
        /// </summary>
        protected bool isComplete = true;
    }

   
}

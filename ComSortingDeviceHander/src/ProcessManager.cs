/*
 * Single access point for the event processes; each handler reaches its process through one of
 * these properties. The manager and each process are created lazily on first access. Each process
 * is registered under its own name once, right after it is built, so the same process object
 * serves every later event of its kind.
 */
using Com.Common;
using Com.Sorting.Device;

namespace Com.Sorting.DeviceHander
{
    public class ProcessManager
    {
        /// <summary>
        /// Set by the Instance getter the first time it is read.
        /// </summary>
        private static ProcessManager _instance;

        /// <summary>
        /// 效率计算处理线程
        /// </summary>
        private EfficencyProcess efficency;
         
        /// <summary>
        /// 上传Ims处理线程
        /// </summary>
        private UploadImsProcess uploadIms;
         
        /// <summary>
        /// 报警记录处理线程
        /// </summary>
        private FaultRecordProcess faultRecord;
         
        /// <summary>
        /// 打码处理线程
        /// </summary>
        private OnePerOrderProcess onePerOrder;
         
        /// <summary>
        /// 包装处理线程
        /// </summary>
        private PackageProcess package;
         
        /// <summary>
        /// The LED screen and down-task processes are created the same way as the others.
        /// </summary>
        private StripedLedProcess stripedLed;

        private DownTaskProcess downTask;

        /// <summary>
        /// Creates the manager on first read and returns that same object afterwards.
        /// </summary>
        public static ProcessManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProcessManager();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Private, so Instance is the only way to obtain the manager.
        /// </summary>
        private ProcessManager() { }

        /// <summary>
        /// 下单回复线程
        /// </summary>
        public DownTaskProcess DownTask
        {
            get
            {
                if (downTask == null)
                {
                    downTask = new DownTaskProcess();
                    // Register runs only in the branch that builds the process, so each process is
                    // registered once, under the name passed here.
                    downTask.Register("下单处理线程");
                }
                return downTask;
            }
        }

        /// <summary>
        /// 效率计算处理线程
        /// </summary>
        public EfficencyProcess Efficency
        {
            get
            {
                if (efficency == null)
                {
                    efficency = new EfficencyProcess();
                    efficency.Register("效率计算处理线程");
                }
                return efficency;
            }
        }

        /// <summary>
        /// 上传Ims处理线程
        /// </summary>
        public UploadImsProcess UploadIms
        {
            get
            {
                if (uploadIms == null)
                {
                    uploadIms = new UploadImsProcess();
                    uploadIms.Register("上传IMS信息处理线程");
                }
                return uploadIms;
            }
        }
         
        /// <summary>
        /// 报警记录处理线程
        /// </summary>
        public FaultRecordProcess FaultRecord
        {
            get
            {
                if (faultRecord == null)
                {
                    faultRecord = new FaultRecordProcess();
                    faultRecord.Register("设备状态记录线程");
                }
                return faultRecord;
            }
        }
         
        /// <summary>
        /// 打码处理线程
        /// </summary>
        public OnePerOrderProcess OnePerOrder
        {
            get
            {
                if (onePerOrder == null)
                {
                    onePerOrder = new OnePerOrderProcess();
                    onePerOrder.Register("一号工程打码处理线程");
                }
                return onePerOrder;
            }
        }
         
        /// <summary>
        /// 包装处理线程
        /// </summary>
        public PackageProcess Package
        {
            get
            {
                if (package == null)
                {
                    package = new PackageProcess();
                    package.Register("包装处理线程");
                }
                return package;
            }
        }
         
        /// <summary>
        /// 条屏发送线程
        /// </summary>
        public StripedLedProcess StripedLed
        {
            get
            {
                if (stripedLed == null)
                {
                    stripedLed = new StripedLedProcess();
                    stripedLed.Register("条屏发送线程");
                }
                return stripedLed;
            }
        }

        /// <summary>
        /// The same PLC write as BaseProcess.WritePlcData, limited to int arrays.
        /// </summary>
        private bool OnWritePlc(int plcIndex, string itemName, int[] data)
        {
            return AutofacHelper.Create<IPlcTool>().SetPlcData(plcIndex, itemName, data);
        }
    }
}

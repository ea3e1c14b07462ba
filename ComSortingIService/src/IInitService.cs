using Com.Common;

namespace Com.Sorting.IService
{
    /// <summary>
    /// Startup steps covering system settings, sort parameters, sorting devices and Modbus devices.
    /// </summary>
    public interface IInitService
    {
        /// <summary>
        /// 初始化系统信息
        /// </summary>
        void InitSystem();
        /// <summary>
        /// 初始化分拣信息
        /// </summary>
        void InitSortParam();
        /// <summary>
        /// 初始化分拣设备
        /// </summary>
        void InitSortDevice();
        /// <summary>
        /// 初始化Modbus设备(主要是拆垛设备)
        /// </summary>
        void InitModbusDevice();
    }
}

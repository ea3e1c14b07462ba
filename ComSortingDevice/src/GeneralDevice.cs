namespace Com.Sorting.Device
{
    /// <summary>
    /// 通用设备
    /// </summary>
    public class GeneralDevice : PlcDevice
    {
    }
}

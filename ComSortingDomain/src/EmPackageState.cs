namespace Com.Sorting.Domain
{
    /// <summary>
    /// 打包状态
    /// 0：初始化，1：已下发PLC，2：已打包完成
    /// </summary>
    public enum EmPackageState
    {
        /// <summary>
        /// WritePlc is 1, as in EmOrderMasState; 2 means something different.
        /// </summary>
        Init = 0,
        WritePlc=1,
        PackageFinish=2
    }
}

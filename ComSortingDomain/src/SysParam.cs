/*
 * Holds run-wide settings that are read from appSettings the first time any member of SysParam is
 * used. Each initializer reads its key through AppConfigHelper and converts it. The integer keys
 * come through Convert.ToInt32, so a missing key gives 0 rather than an error. The two enum keys
 * come through Enum.Parse, which throws on a missing or unknown value, and that failure surfaces
 * as a TypeInitializationException on first use. The public setters let code replace a value at
 * run time.
 */
using Com.Common;
using System;

namespace Com.Sorting.Param
{
    /// <summary>
    /// 系统运行参数，启动时从app.config的appSettings读取
    /// </summary>
    public static class SysParam
    {
        /// <summary>
        /// 线路号
        /// </summary>
        public static int LineCode { get; set; } = Convert.ToInt32(AppConfigHelper.GetValueByKey("LineCode"));

        /// <summary>
        /// 运行模式
        /// </summary>
        public static EmSysRunModel RunMode { get; set; } = (EmSysRunModel)Enum.Parse(typeof(EmSysRunModel), AppConfigHelper.GetValueByKey("RunMode"));

        /// <summary>
        /// 特异型线标签计数模式
        /// </summary>
        public static EmTagModel TagModel { get; set; } = (EmTagModel)Enum.Parse(typeof(EmTagModel), AppConfigHelper.GetValueByKey("TagModel"));

        /// <summary>
        /// 分拣主机plc索引
        /// </summary>
        public static int PlcIndex { get; set; } = Convert.ToInt32(AppConfigHelper.GetValueByKey("PlcIndex"));

        /// <summary>
        /// 分包机plc索引
        /// </summary>
        public static int PlcIndex_Package { get; set; } = Convert.ToInt32(AppConfigHelper.GetValueByKey("PlcIndex_Package"));

        /// <summary>
        /// plc查询间隔（单位:毫秒）
        /// </summary>
        public static int PlcQueryInterval { get; set; } = Convert.ToInt32(AppConfigHelper.GetValueByKey("PlcQueryInterval"));

        /// <summary>
        /// IMS接口地址
        /// </summary>
        public static string ImsUrl { get; set; } = AppConfigHelper.GetValueByKey("ImsUrl");

        /// <summary>
        /// 条屏起始IP（不含最后一段）
        /// </summary>
        public static string LedStartIp { get; set; } = AppConfigHelper.GetValueByKey("LedStartIp");
    }

    /// <summary>
    /// 系统运行模式
    /// </summary>
    public enum EmSysRunModel
    {
        /// <summary>
        /// Enum.Parse accepts the member name or its number, so RunMode may be written as "Normal"
        /// or "0". A number with no member, such as "7", still parses to an undefined value.
        /// </summary>
        Normal = 0,
        Test = 1,
        离线演示 = 2
    }

    /// <summary>
    /// 分拣模式,0为工作台完成模式,1为称重模式
    /// </summary>
    public enum EmTagModel
    {
        /// <summary>
        /// TagModel "0" or "SortFinish" selects this member, and "1" or "WeightSorting" selects the
        /// weighing member.
        /// </summary>
        SortFinish = 0,
        WeightSorting = 1
    }
}

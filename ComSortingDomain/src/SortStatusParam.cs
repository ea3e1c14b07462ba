namespace Com.Sorting.Param
{
    /// <summary>
    /// 分拣运行状态
    /// </summary>
    public static class SortStatusParam
    {
        /// <summary>
        /// 数据库连接状态
        /// </summary>
        public static bool DbConnection { get; set; }

        /// <summary>
        /// 分拣主机plc连接状态
        /// </summary>
        public static bool PlcConnection { get; set; }

        /// <summary>
        /// 分包机plc连接状态
        /// </summary>
        public static bool PlcConnection_Package { get; set; }

        /// <summary>
        /// 是否分拣中
        /// </summary>
        public static bool IsStartSort { get; set; }

        /// <summary>
        /// 是否暂停分拣
        /// </summary>
        public static bool IsPauseSort { get; set; }

        /// <summary>
        /// 是否可以完成分拣
        /// </summary>
        public static bool IsCanCompleteSort { get; set; }
    }
}

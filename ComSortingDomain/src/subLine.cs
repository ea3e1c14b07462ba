namespace Com.Sorting.Domain
{
    /// <summary>
    /// 子母件编号的说明
    /// 0：正常整件
    /// 1：第1个子母件以下
    /// 2：第2个子母件以下
    /// 3:：第3个子母件以下
    /// 4：第4个子母件以下
    /// 5：混合件
    /// 6：多行1件
    /// 7：第5个子母件以下
    /// 8：第6个子母件以下
    /// 9：第7个子母件以下
    /// </summary>
    public class subLine
    {
        /// <summary>
        /// Codes 7 to 9 continue the parts after 4; 5 and 6 are other kinds.
        /// </summary>
        public int subLineCode { get; set; }
        public int subLineType { get; set; }
        public int exportNo { get; set; }
        public int sortSequence { get; set; }
    }
}

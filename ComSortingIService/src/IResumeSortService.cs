namespace Com.Sorting.IService
{
    /// <summary>
    /// Resumes interrupted sorting, either by customer code or by line number. Both calls report
    /// back through ServiceResult.
    /// </summary>
    public interface IResumeSortService
    {
        /// <summary>
        /// 恢复整合件建包（整件建包恢复分拣）
        /// </summary>
        /// <param name="custCode"></param>
        ServiceResult ResumeSort(string custCode);
        /// <summary>
        /// 恢复紧急建包的件分拣
        /// </summary>
        /// <param name="serialNo">行号</param>
        ServiceResult ResumeFinishSort(string serialNo);
    }
}

/*
 * Tag states 0 to 3; EmDomainHelper maps any other integer to Init.
 */
namespace Com.Sorting.Domain
{
    /// <summary>
    /// 标签状态枚举值
    /// </summary>
    public enum EmTagState
    {
        Init = 0,
        Scaned = 1,
        Sorted = 2,
        Print = 3,
    }
}

/*
 * Product code, name and quantity used when checking a radio-frequency tag.
 */
namespace Com.Sorting.Domain
{
    /// <summary>
    /// 验证射频标签对象
    /// </summary>
    public class checkTag
    {
        public string productCode { get; set; }
        public string productName { get; set; }
        public int qty { get; set; }
    }
}

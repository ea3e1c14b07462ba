/*
 * Plain data holder for one area's item counts, with its begin and end times kept as strings.
 */
namespace Com.Sorting.IService
{
    public class AreaInfoVM
    {
        public string areaCode { get; set; }
        public string areaName { get; set; }
        public int totalQty { get; set; }
        public int sortedQty { get; set; }
        public int noSortQty { get; set; }
        public string beginTm {get;set;}
        public string endTm { get; set; }

    }
}

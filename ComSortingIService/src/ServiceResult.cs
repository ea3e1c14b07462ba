/*
 * Outcome returned by IResumeSortService calls: a success flag, an optional payload and a message.
 */
namespace Com.Sorting.IService
{
    public class ServiceResult
    {
        public bool IsSuccess { get; set; }
        public object Data { get; set; }
        public string Msg { get; set; }
    }
}

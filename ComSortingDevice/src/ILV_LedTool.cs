/*
 * Declares two parameterless LED send operations: a check send and a sort send.
 */
namespace Com.Sorting.Device
{
    public interface ILV_LedTool
    {
        void CheckSend();
        void SortSend();
    }
}

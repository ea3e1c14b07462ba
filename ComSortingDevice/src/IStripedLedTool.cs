/*
 * Declares a check send with an optional stock flag, and a clear send.
 */
using Com.Common;
using Com.Sorting.Param;

namespace Com.Sorting.Device
{
    public interface IStripedLedTool
    {
        void CheckSend(bool isHaveStock = false);
        void ClearSend();
    }
}

/*
 * Numbers the two sorting-channel sides: Left is 1 and Right is 0.
 */
using Com.Common;
using Com.Sorting.Param;
using System.Collections.Concurrent;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 分拣道位置
    /// </summary>
    public enum EmChannelPos
    {
        Left = 1,
        Right = 0,
    }


    
}

/*
 * Order progress states, numbered 0 to 3 and kept as plain integers.
 */
namespace Com.Sorting.Domain {
    /// <summary>
    /// 订单状态
    /// </summary>
    public enum EmOrderMasState {
        Init = 0,
        WritePlc = 1,
        DownFinish = 2,
        Print = 3
    }
}

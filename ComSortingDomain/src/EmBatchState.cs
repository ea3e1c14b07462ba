/*
 * Batch lifecycle states, stored with the non-consecutive values 0, 1, 3 and 9.
 */
namespace Com.Sorting.Domain {
    public enum EmBatchState {
        Init = 0,
        WaitSort = 1,
        Sorting = 3,
        Finish = 9
    }
}

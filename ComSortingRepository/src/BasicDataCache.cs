using System;
using System.Collections.Generic;

namespace Com.Sorting.Repository
{
    /// <summary>
    /// 基础数据缓存：按批次维度持久同一批次下的基础数据（订单、烟盘、烟仓等）。
    /// 当批次号变化或发生重启时执行一次数据库查询，之后在内存中复用。
    /// 
    /// 补充：
    /// - 线程安全：通过锁控制读写的并发；
    /// - 可失效：支持按批次清除缓存，确保批次切换时数据准确。
    /// </summary>
    public abstract class BasicDataCache<T>
    {
        /// <summary>
        /// 线程同步锁对象，用于缓存字典的线程安全访问。
        /// </summary>
        private static readonly object _lockObj = new object();

        /// <summary>
        /// 缓存映射：以批次号为键，存储基础数据列表。
        /// </summary>
        private static Dictionary<string, List<T>> _cacheMap = new Dictionary<string, List<T>>();

        /// <summary>
        /// 读取缓存数据。批次号为空或查询结果为 null 时，返回空列表，避免上游空引用异常。
        /// </summary>
        public List<T> GetList(string batchId)
        {
            // 批次号为空时安全返回空集合
            if (string.IsNullOrEmpty(batchId))
            {
                // 返回新实例，调用方可安全地使用 .Count
                return new List<T>();
            }

            // 线程锁：保证在多线程环境下缓存一致性（避免并发写导致数据错乱）
            lock (_lockObj)
            {
                // 命中缓存，直接返回（避免重复查询数据库）
                if (_cacheMap.ContainsKey(batchId))
                {
                    // This is the cached list itself, not a copy, so changes a caller makes are
                    // seen by every later reader of the same batch.
                    return _cacheMap[batchId];
                }

                // 未命中缓存：调用查询方法从数据库获取数据（具体查询由重写方法实现）
                var list = QueryFromDb(batchId);

                // 校验查询结果，为 null 时返回空集合，避免上游抛 NullReferenceException
                if (list == null)
                {
                    // 当查询结果为 null 时，返回空列表
                    list = new List<T>();
                }

                // 将查询结果写入缓存，后续访问直接命中缓存
                _cacheMap[batchId] = list;

                // 返回已缓存的数据
                return list;
            }
        }

        /// <summary>
        /// 清除特定批次缓存（批次切换或强制刷新场景调用）。
        /// 补充：当需要手动刷新数据或批次切换时，清除对应批次缓存，确保后续读取重新从 DB 加载。
        /// </summary>
        public static void Invalidate(string batchId)
        {
            // Static fields are per closed type, so each T has one cache and lock shared by all
            // instances. Invalidate waits while any QueryFromDb for that T runs, since queries
            // execute inside the lock.
            lock (_lockObj)
            {
                // 仅当缓存包含对应批次时才清除，避免无意义操作
                if (!string.IsNullOrEmpty(batchId) && _cacheMap.ContainsKey(batchId))
                {
                    // Entries leave the map only here. An empty or null query result is cached
                    // too, so rows added after the first read stay hidden until this runs.
                    _cacheMap.Remove(batchId);
                }
            }
        }

        /// <summary>
        /// 子类重写：根据批次号从数据库查询数据。
        /// 由派生类（如 ChannelRepo）实现具体的查询逻辑。
        /// </summary>
        /// <param name="batchId">批次号</param>
        /// <returns>查询结果列表</returns>
        protected abstract List<T> QueryFromDb(string batchId);
    }
}

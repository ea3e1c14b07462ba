// Stand-in for the maker's Com.Toolkit.ThreadEx library: a named worker thread per process.
// ChangeState hands an object to the worker and returns once the worker has handled it, so the
// objects of one worker are handled one at a time, in the order they were handed over.
using Com.Common;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Com.Toolkit.ThreadEx
{
    public class TransferValueEvent<T>
    {
        public T Obj { get; set; }

        public bool IsComplete { get; set; }

        internal readonly ManualResetEventSlim Handled = new ManualResetEventSlim();
    }

    public abstract class SyncSimpleProcess<T>
    {
        private readonly BlockingCollection<TransferValueEvent<T>> queue = new BlockingCollection<TransferValueEvent<T>>();

        /// <summary>
        /// Starts the background worker under this name.
        /// </summary>
        public void Register(string name)
        {
            new Thread(Work) { Name = name, IsBackground = true }.Start();
        }

        public void ChangeState(T obj)
        {
            var args = new TransferValueEvent<T> { Obj = obj };
            queue.Add(args);
            args.Handled.Wait();
        }

        protected abstract void OnStateChanged(TransferValueEvent<T> eventArgs);

        /// <summary>
        /// A process without a PLC writes nothing.
        /// </summary>
        protected virtual bool WritePlcData<TD>(int plcIndex, string itemName, TD[] data)
        {
            return false;
        }

        private void Work()
        {
            foreach (var args in queue.GetConsumingEnumerable())
            {
                try
                {
                    OnStateChanged(args);
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"{Thread.CurrentThread.Name}异常，原因：{ex.Message}");
                }
                finally
                {
                    args.Handled.Set();
                }
            }
        }
    }
}

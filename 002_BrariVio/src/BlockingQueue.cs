/*
 * Hands items between threads through a lock on the inner queue. Dequeue blocks until Enqueue
 * supplies an item.
 */
using System.Collections.Generic;
using System.Threading;

namespace BrariVio
{
    /// <summary>
    /// Queue shared by threads: Dequeue waits until an item is there.
    /// </summary>
    public class BlockingQueue<T>
    {
        private readonly Queue<T> queue = new Queue<T>();

        public void Enqueue(T item)
        {
            lock (queue)
            {
                queue.Enqueue(item);
                // Each item wakes one waiting consumer.
                Monitor.Pulse(queue);
            }
        }

        public T Dequeue()
        {
            lock (queue)
            {
                // The count is rechecked after waking because another consumer may already have
                // taken the item.
                while (queue.Count == 0)
                    Monitor.Wait(queue);
                return queue.Dequeue();
            }
        }

        /// <summary>
        /// Waiting consumers are not woken here and keep waiting for the next Enqueue.
        /// </summary>
        public void Clear()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }
    }
}

/*
 * A process-wide FIFO of delegates paired with their argument arrays, shared through static
 * members; every operation takes the same lock so threads can enqueue, dequeue or clear without
 * interleaving.
 */
using System;
using System.Collections.Generic;

namespace LaserHeadMonitor
{
    internal class BackgroundQueue
    {
        //第一个参数 委托
        //第二个参数 委托的参数
        static readonly object lockObject = new object();

        private static Queue<Tuple<Delegate, object[]>> DelegateTuples = new Queue<Tuple<Delegate, object[]>>();

        public static void Enqueue(Tuple<Delegate, object[]> tuple)
        {
            lock (lockObject)
            {
                DelegateTuples.Enqueue(tuple);
            }
        }
        public static Tuple<Delegate, object[]> Dequeue()
        {
            lock (lockObject)
            {
                // Returns null on an empty queue rather than throwing, so pollers must check for
                // null.
                if (DelegateTuples.Count == 0)
                    return null;
                return DelegateTuples.Dequeue();
            }
        }
        public static void ClearQueue()
        {
            lock (lockObject)
            {
                DelegateTuples.Clear();
            }
        }
    }
}

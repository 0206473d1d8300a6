/*
 * Checks BackgroundQueue: delegates come back first in, first out, Dequeue gives null once the
 * queue is empty, ClearQueue drops what is pending, and two threads racing for the last item get
 * it only once. The race test holds the queue's private lock by reflection, so both threads are
 * blocked at it before either can take the item.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

namespace LaserHeadMonitor.Tests
{
    public class BackgroundQueueTests
    {
        [Fact]
        public void HandsBackQueuedDelegatesFirstInFirstOutAndClears()
        {
            var ran = new List<string>();
            Action<string> run = ran.Add;
            // The queue is static and shared with every other test, so it is emptied before items
            // are counted.
            BackgroundQueue.ClearQueue();
            BackgroundQueue.Enqueue(Tuple.Create<Delegate, object[]>(run, new object[] { "first" }));
            BackgroundQueue.Enqueue(Tuple.Create<Delegate, object[]>(run, new object[] { "second" }));

            for (var task = BackgroundQueue.Dequeue(); task != null; task = BackgroundQueue.Dequeue())
            {
                task.Item1.DynamicInvoke(task.Item2);
            }
            Assert.Equal(new[] { "first", "second" }, ran);
            Assert.Null(BackgroundQueue.Dequeue());

            BackgroundQueue.Enqueue(Tuple.Create<Delegate, object[]>(run, new object[] { "dropped" }));
            BackgroundQueue.ClearQueue();
            Assert.Null(BackgroundQueue.Dequeue());
        }

        [Fact]
        public void TwoThreadsTakingTheLastItemGetItAndNull()
        {
            Action run = () => { };
            BackgroundQueue.ClearQueue();
            BackgroundQueue.Enqueue(Tuple.Create<Delegate, object[]>(run, new object[0]));
            // This depends on BackgroundQueue having a private static field named lockObject; if
            // it is renamed, GetField returns null and GetValue throws NullReferenceException.
            object queueLock = typeof(BackgroundQueue).GetField("lockObject", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var taken = new object[2];
            var threads = new Thread[2];

            // Both threads wait at the lock together, so each has seen the one item before either takes it.
            lock (queueLock)
            {
                for (int i = 0; i < 2; i++)
                {
                    int index = i;
                    threads[i] = new Thread(() =>
                    {
                        try { taken[index] = BackgroundQueue.Dequeue(); }
                        catch (Exception ex) { taken[index] = ex; }
                    });
                    threads[i].Start();
                }
                // A thread that has not started yet lacks the WaitSleepJoin bit too, so this loop
                // also waits out thread start-up before the lock is released.
                while (Array.Exists(threads, t => (t.ThreadState & ThreadState.WaitSleepJoin) == 0))
                {
                    Thread.Sleep(10);
                }
            }
            Array.ForEach(threads, t => t.Join());

            // Exactly one thread got the tuple, and Contains(null) shows the other got null, not
            // an exception.
            Assert.Single(taken, t => t is Tuple<Delegate, object[]>);
            Assert.Contains(null, taken);
        }
    }
}

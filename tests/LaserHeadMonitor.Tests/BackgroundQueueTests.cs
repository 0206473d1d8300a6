using System;
using System.Collections.Generic;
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
    }
}

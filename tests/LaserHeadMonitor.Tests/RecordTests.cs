/*
 * Tests RecordQueue's bounded size, its XML round trip and UpTrigger's rising-edge output. The
 * capacity is the duration divided by the interval. Written files are found by comparing the
 * directory listing before and after the write.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace LaserHeadMonitor.Tests
{
    public class RecordTests
    {
        [Fact]
        public void QueueKeepsOnlyTheNewestRecords()
        {
            // 1 s at 0.2 s: five records.
            var queue = new RecordQueue(1, 0.2);
            // Eight records into five slots: the three oldest (1, 2, 3) are dropped and 4 to 8
            // stay in insertion order.
            for (int i = 1; i <= 8; i++)
            {
                queue.Enqueue(i, 0, 0, 0);
            }

            Assert.Equal(new double[] { 4, 5, 6, 7, 8 }, queue.ListRecord.Select(r => r.Record_UpTmp));
        }

        [Fact]
        public void WrittenHistoryReadsBackWithItsTimeAndRecordsInOrder()
        {
            // 75 minutes at 0.2 s gives 22500 slots, so the two records here drop nothing.
            var queue = new RecordQueue(75 * 60, 0.2);
            queue.Enqueue(21.5, 22.25, 23, 1.5);
            queue.Enqueue(-3, 40.75, 41, 0.2);
            // This listing is taken before the write so the new file can be found by difference;
            // Single fails if none or several appeared.
            string[] before = Directory.GetFiles(RecordQueue.Directory);

            // Negative and fractional values check that they survive the write and read unchanged.
            Assert.True(queue.WriteXMLFile());
            string written = Directory.GetFiles(RecordQueue.Directory).Except(before).Single();
            RecordQueue read = new RecordQueue().ReadXMLFile(written);
            File.Delete(written);

            Assert.Equal(queue.Time, read.Time);
            Assert.Equal(2, read.ListRecord.Count);
            Assert.Equal(new double[] { 21.5, 22.25, 23, 1.5 }, new[] { read.ListRecord[0].Record_UpTmp, read.ListRecord[0].Record_DownTmp, read.ListRecord[0].Record_FcsTmp, read.ListRecord[0].Record_CutPreTmp });
            Assert.Equal(new double[] { -3, 40.75, 41, 0.2 }, new[] { read.ListRecord[1].Record_UpTmp, read.ListRecord[1].Record_DownTmp, read.ListRecord[1].Record_FcsTmp, read.ListRecord[1].Record_CutPreTmp });
        }

        [Fact]
        public void UpTriggerFiresOnlyOnEachRise()
        {
            var trigger = new UpTrigger();
            // Output is true only on a false-to-true change: index 2 stays true and gives false,
            // and index 4 rises again and fires.
            bool[] samples = { false, true, true, false, true };
            bool[] expected = { false, true, false, false, true };

            for (int i = 0; i < samples.Length; i++)
            {
                trigger.Now = samples[i];
                Assert.Equal(expected[i], trigger.OutPut);
            }
        }
    }
}

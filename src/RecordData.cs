/*
 * Holds the four values of one history sample, which RecordQueue.Enqueue creates and the record
 * chart plots as one series each.
 */
namespace LaserHeadMonitor
{
    /// <summary>
    /// One history sample.
    /// </summary>
    public class RecordData
    {
        public double Record_UpTmp { get; set; }

        public double Record_DownTmp { get; set; }

        public double Record_FcsTmp { get; set; }

        public double Record_CutPreTmp { get; set; }
    }
}

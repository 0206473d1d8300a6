namespace LaserHeadMonitor
{
    /// <summary>
    /// Rising-edge detector: OutPut is true only for the sample on which Now turned from false to
    /// true.
    /// </summary>
    class UpTrigger
    {
        private bool now;

        public bool OutPut { get; private set; }

        public bool Now
        {
            get => now;
            set
            {
                OutPut = value && !now;
                now = value;
            }
        }
    }
}

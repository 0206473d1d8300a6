namespace LaserHeadMonitor
{
    /// <summary>
    /// Which window the program starts with.
    /// </summary>
    public enum StartType
    {
        Normal,
        Overflow
    }

    /// <summary>
    /// How the head is read; the order matches ConnectTypeToVisibilityConverter's parameters.
    /// </summary>
    public enum ConnectType
    {
        Wifi,
        ModBus,
        PLC
    }
}

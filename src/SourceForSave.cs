/*
 * Holds the connection and language settings kept in the XML parameter file; each initializer is
 * the value used when the file does not set that property.
 */
namespace LaserHeadMonitor
{
    /// <summary>
    /// The settings saved to LaserHeadMonitorParam\Prameter.xml.
    /// </summary>
    public class SourceForSave
    {
        public ConnectType MonitorConnectType { get; set; } = ConnectType.Wifi;

        public string Language { get; set; } = "zh-CN";

        public string IP { get; set; } = "127.0.0.1";

        public int Port { get; set; } = 8080;

        public string COM { get; set; } = "COM1";
    }
}

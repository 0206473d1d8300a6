using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LaserHeadMonitor
{
    /// <summary>
    /// The newest samples of the history, saved to and read from files in the Record folder.
    /// </summary>
    public class RecordQueue
    {
        private static readonly string directory = AppDomain.CurrentDomain.BaseDirectory + "Record" + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// The folder Record beside the program, ending in a separator; created when missing.
        /// </summary>
        public static string Directory
        {
            get
            {
                System.IO.Directory.CreateDirectory(directory);
                return directory;
            }
        }

        private readonly int capacity = int.MaxValue;

        /// <summary>
        /// For reading a file.
        /// </summary>
        public RecordQueue()
        {
        }

        /// <summary>
        /// Keeps at most duration / interval of the newest records (both in seconds).
        /// </summary>
        public RecordQueue(double duration, double interval)
        {
            capacity = (int)Math.Round(duration / interval);
        }

        /// <summary>
        /// When the records were written to their file.
        /// </summary>
        public string Time { get; set; }

        public List<RecordData> ListRecord { get; set; } = new List<RecordData>();

        [XmlIgnore]
        public RecordQueue QueueForFile { get; set; }

        public void Enqueue(double upTmp, double downTmp, double fcsTmp, double cutPre)
        {
            ListRecord.Add(new RecordData { Record_UpTmp = upTmp, Record_DownTmp = downTmp, Record_FcsTmp = fcsTmp, Record_CutPreTmp = cutPre });
            if (ListRecord.Count > capacity)
            {
                ListRecord.RemoveRange(0, ListRecord.Count - capacity);
            }
        }

        public void Clear()
        {
            ListRecord.Clear();
        }

        /// <summary>
        /// Writes the records, stamped with the time of writing, to a new file in Directory.
        /// </summary>
        public bool WriteXMLFile()
        {
            DateTime now = DateTime.Now;
            Time = now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            return EMXMLConfig.WriteXMLFile(Directory + now.ToString("yyyyMMdd_HHmmss_fff") + ".xml", this);
        }

        public RecordQueue ReadXMLFile(string path)
        {
            return EMXMLConfig.ReadXMLFile<RecordQueue>(path);
        }
    }
}

/*
 * Loads the saved settings once, on first use of the class, and exposes them alongside a fresh
 * live data object as shared static state.
 */
using EMParameter;
using System.IO;
using System.Windows;

namespace LaserHeadMonitor
{
    internal class CommunicationData
    {
        static CommunicationData()
        {
            prameterDirectoryPath = App.Path + @"\LaserHeadMonitorParam\";
            prameterFilePath = prameterDirectoryPath + "Prameter.xml";
            // Create the folder up front so it exists even when no settings file has been written
            // yet.
            if (!Directory.Exists(prameterDirectoryPath))
            {
                Directory.CreateDirectory(prameterDirectoryPath);
            }
            // Without an existing file, defaults come from a new SourceForSave instead.
            if (File.Exists(prameterFilePath))
            {
                SaveSource = EMXMLConfig.ReadXMLFile<SourceForSave>(prameterFilePath);
            }
            else
            {
                SaveSource = new SourceForSave();
            }
            Source = new DataSource();
        
        }
        public static string prameterDirectoryPath;
        public static string prameterFilePath;

        public static SourceForSave SaveSource;

        public static DataSource Source;
        
       
    }
}

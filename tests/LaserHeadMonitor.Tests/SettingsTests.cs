/*
 * Round-trips SourceForSave through EMXMLConfig's generic writer and reader and checks each field.
 * It also checks that a missing path reads as null instead of throwing, and that writing into a
 * missing folder returns false.
 */
using System;
using System.IO;
using Xunit;

namespace LaserHeadMonitor.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsReadBackEqual()
        {
            // A GUID file name keeps separate runs from colliding in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var saved = new SourceForSave { MonitorConnectType = ConnectType.PLC, Language = "en-US", IP = "192.168.4.1", Port = 81, COM = "COM7" };

            Assert.True(EMXMLConfig.WriteXMLFile(path, saved));
            SourceForSave read = EMXMLConfig.ReadXMLFile<SourceForSave>(path);
            File.Delete(path);

            Assert.Equal(ConnectType.PLC, read.MonitorConnectType);
            Assert.Equal("en-US", read.Language);
            Assert.Equal("192.168.4.1", read.IP);
            Assert.Equal(81, read.Port);
            Assert.Equal("COM7", read.COM);
        }

        [Fact]
        public void MissingFileReadsNullAndMissingFolderRefusesWrite()
        {
            // This folder is never created, so both calls meet a path that does not exist.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            Assert.Null(EMXMLConfig.ReadXMLFile<SourceForSave>(Path.Combine(folder, "Prameter.xml")));
            Assert.False(EMXMLConfig.WriteXMLFile(Path.Combine(folder, "Prameter.xml"), new SourceForSave()));
        }
    }
}

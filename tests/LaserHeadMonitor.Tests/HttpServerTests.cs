/*
 * Checks that EMHttpServer serves byte-exact files from the directory given to SetRootDir, answers
 * 404 for names it does not have and for an escaped slash into a subfolder, and serves again after
 * Stop then Start.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LaserHeadMonitor.Http;
using Xunit;

namespace LaserHeadMonitor.Tests
{
    public class HttpServerTests
    {
        [Fact]
        public async Task ServesFilesOfItsRootAfterARestartAndRefusesOthers()
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            byte[] firmware = new byte[70000];
            // A fixed seed makes the firmware bytes the same on every run.
            new Random(1).NextBytes(firmware);
            File.WriteAllBytes(Path.Combine(root, "head.bin"), firmware);
            // The subfolder holds a real file, so the 404 for the escaped path comes from how the
            // name is handled, not from a missing file.
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "sub")).FullName, "inner.bin"), firmware);
            var server = new EMHttpServer("127.0.0.1");
            server.SetRootDir(root);
            using var client = new HttpClient();
            // The URL uses the server's own IP and Port, so no port is fixed here.
            string url = $"http://{server.IP}:{server.Port}/";

            Assert.Equal(firmware, await client.GetByteArrayAsync(url + "head.bin"));
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(url + "other.bin")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(url + "sub%2Finner.bin")).StatusCode);

            // After the restart the same root directory must still be served.
            server.Stop();
            server.Start();
            Assert.Equal(firmware, await client.GetByteArrayAsync(url + "head.bin"));
            server.Stop();
            Directory.Delete(root, true);
        }
    }
}

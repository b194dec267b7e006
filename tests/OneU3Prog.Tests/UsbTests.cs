using System.IO;
using System.Linq;
using USBCS;
using Xunit;

namespace OneU3Prog.Tests
{
    public class UsbTests
    {
        [Fact]
        public void ClientOpensTheDeviceBySerialAndItsStreamWritesAndReads()
        {
            var device = new FTDIWrapper.Device("FT0001", "NW");
            lock (FTDIWrapper.AttachedDevices) FTDIWrapper.AttachedDevices.Add(device);
            try
            {
                using (var client = new FtdiUsbSerialClient("NW", "FT0001"))
                {
                    Assert.True(client.Open(115200, 8, 1, 0));
                    Stream stream = client.GetStream();

                    stream.Write(new byte[] { 0, (byte)':', (byte)'0', (byte)'\n' }, 1, 3);
                    Assert.Equal(new[] { (byte)':', (byte)'0', (byte)'\n' }, device.Received);

                    device.Send(0x06, 0x15);
                    var buffer = new byte[8];
                    Assert.Equal(2, stream.Read(buffer, 0, buffer.Length));
                    Assert.Equal(new byte[] { 0x06, 0x15 }, buffer.Take(2));
                    stream.Close();
                }
            }
            finally
            {
                lock (FTDIWrapper.AttachedDevices) FTDIWrapper.AttachedDevices.Remove(device);
            }
        }

        [Fact]
        public void OpeningASerialThatIsNotAttachedFails()
        {
            using (var client = new FtdiUsbSerialClient("NW", "FT9999"))
            {
                Assert.False(client.Open(115200, 8, 1, 0));
                Assert.False(client.IsOpen);
            }
        }
    }
}

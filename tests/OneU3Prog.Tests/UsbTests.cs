/*
 * Tests FtdiUsbSerialClient against fake devices placed in the static FTDIWrapper.AttachedDevices
 * list. Each test adds its device under a lock and removes it in a finally block, so the list is
 * back as before for later tests. A client opens a device by serial, by description, or with
 * neither, and its stream writes bytes to the device and reads what the device sends.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using USBCS;
using Xunit;

namespace OneU3Prog.Tests
{
    /// <summary>
    /// The Usb collection stops these tests from running in parallel with other tests in that
    /// collection that share the attached-device list.
    /// </summary>
    [Collection("Usb")]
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

                    // Offset 1 and count 3 skip the leading zero, so only the three bytes after it
                    // may reach the device.
                    stream.Write(new byte[] { 0, (byte)':', (byte)'0', (byte)'\n' }, 1, 3);
                    Assert.Equal(new[] { (byte)':', (byte)'0', (byte)'\n' }, device.Received);

                    device.Send(0x06, 0x15);
                    var buffer = new byte[8];
                    // Read returns the two bytes already queued instead of waiting until all eight
                    // are filled.
                    Assert.Equal(2, stream.Read(buffer, 0, buffer.Length));
                    Assert.Equal(new byte[] { 0x06, 0x15 }, buffer.Take(2));

                    // What a short read leaves queued is read next, without waiting for more.
                    device.Send(1, 2, 3);
                    Assert.Equal(1, stream.Read(buffer, 0, 1));
                    // The second read runs on a task, so a read that blocks fails the test after
                    // one second instead of hanging it. Sending one more byte then lets the
                    // blocked read return.
                    var rest = Task.Run(() => stream.Read(buffer, 0, buffer.Length));
                    bool read = rest.Wait(1000);
                    if (!read) device.Send(0);
                    Assert.True(read);
                    Assert.Equal(2, rest.Result);
                    Assert.Equal(new byte[] { 2, 3 }, buffer.Take(2));
                    stream.Close();
                }
            }
            finally
            {
                lock (FTDIWrapper.AttachedDevices) FTDIWrapper.AttachedDevices.Remove(device);
            }
        }

        [Fact]
        public void ClientWithoutASerialOpensTheDeviceOfItsDescriptionOrTheFirst()
        {
            var device = new FTDIWrapper.Device("FT0003", "BASIS");
            lock (FTDIWrapper.AttachedDevices) FTDIWrapper.AttachedDevices.Add(device);
            try
            {
                using (var client = new FtdiUsbSerialClient("BASIS"))
                    Assert.True(client.Open(115200, 8, 1, 0));
                // With no description and no serial, the client is expected to open the first
                // attached device.
                using (var client = new FtdiUsbSerialClient())
                    Assert.True(client.Open(115200, 8, 1, 0));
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

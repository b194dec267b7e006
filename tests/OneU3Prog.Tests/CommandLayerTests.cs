/*
 * Drives IhexCommandLayer over an FtdiUsbSerialClient stream opened on an FTDIWrapper.Device that
 * each test adds to the static AttachedDevices list and removes afterwards. The codecs are made
 * with GetUninitializedObject and either hand frames through unchanged or take a 0x06 byte as the
 * acknowledge, so device.Received shows the raw record and device.Send drives the unit's answer.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using IntelHexCodec;
using USBCS;
using Xunit;

namespace OneU3Prog.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so they never use the shared
    /// AttachedDevices list at the same time.
    /// </summary>
    [Collection("Usb")]
    public class CommandLayerTests
    {
        // Hands what the layer gives it back as the frame to write. It is made without running
        // IhexCodec's constructor, whose buffer sizes are hidden values.
        private class PassThroughCodec : IhexCodec
        {
            /// <summary>
            /// The tests create these codecs with GetUninitializedObject, which runs no
            /// constructor, so these null arguments are never passed.
            /// </summary>
            public PassThroughCodec() : base(null, null) { }
            public override void Reset() { }
            public override void Encode(int _job, byte[] _data) { callFrameEncoded(_job, _data); }
        }

        // Takes the byte 0x06 from the unit as its acknowledge.
        private class AckCodec : PassThroughCodec
        {
            public override bool Decode(byte[] _input, int _size)
            {
                // Only the first _size bytes belong to this read; the rest of _input is not
                // searched.
                if (Array.IndexOf(_input, (byte)0x06, 0, _size) < 0) return false;
                callFrameAck(0);
                return true;
            }
        }

        private static void OnDevice(Action<FTDIWrapper.Device, Stream> _test)
        {
            OnOpenDevice((device, client) => _test(device, client.GetStream()));
        }

        private static void OnOpenDevice(Action<FTDIWrapper.Device, FtdiUsbSerialClient> _test)
        {
            // The same two strings are given to the client below, so opening finds this device.
            var device = new FTDIWrapper.Device("FT0002", "NW");
            lock (FTDIWrapper.AttachedDevices) FTDIWrapper.AttachedDevices.Add(device);
            try
            {
                using (var client = new FtdiUsbSerialClient("NW", "FT0002"))
                {
                    Assert.True(client.Open(115200, 8, 1, 0));
                    _test(device, client);
                }
            }
            finally
            {
                // Removed in finally so that a failing test does not leave the device listed for
                // the next one.
                lock (FTDIWrapper.AttachedDevices) FTDIWrapper.AttachedDevices.Remove(device);
            }
        }

        [Fact]
        public void CommandGoesToTheCodecAsCountAddressTypeAndData()
        {
            OnDevice((device, stream) =>
            {
                // GetUninitializedObject creates the codec without running any constructor,
                // leaving all its fields at their defaults.
                var codec = (IhexCodec)FormatterServices.GetUninitializedObject(typeof(PassThroughCodec));
                var layer = new IhexCommandLayer(codec, stream);
                Assert.True(layer.SendCommandWithoutAck(new IhexCommandFactory().CreateSOCCommand()));
                // The record reaches the device unchanged: count 1, address 0 1, type SOC, and one
                // data byte 0.
                Assert.Equal(new byte[] { 1, 0, 1, (byte)CommandCode.SOC, 0 }, device.Received);
            });
        }

        [Fact]
        public void CommandThatDoesNotReachTheUnitIsReportedAsNotSent()
        {
            OnOpenDevice((device, client) =>
            {
                var codec = (IhexCodec)FormatterServices.GetUninitializedObject(typeof(PassThroughCodec));
                var layer = new IhexCommandLayer(codec, client.GetStream());
                // With the client closed before the send, the write cannot reach the device, and
                // the layer must return false rather than throw.
                client.Close();
                Assert.False(layer.SendCommandWithoutAck(new IhexCommandFactory().CreateSOCCommand()));
            });
        }

        [Fact]
        public void AnswerLaterThanTheReadWaitIsTakenByTheNextRead()
        {
            OnDevice((device, stream) =>
            {
                var codec = (IhexCodec)FormatterServices.GetUninitializedObject(typeof(AckCodec));
                var layer = new IhexCommandLayer(codec, stream);
                // The unit answers only after the layer's first read has stopped waiting.
                Task.Run(() =>
                {
                    // Polls until the layer's command has arrived; the lock matches the one
                    // FTDIWrapper.Write takes on the device while it appends to Received.
                    while (true) { lock (device) if (device.Received.Count > 0) break; Thread.Sleep(5); }
                    Thread.Sleep(450);
                    device.Send(0x06);
                });
                // Runs on its own task so that a layer that never returns fails the 5000 ms Wait
                // instead of hanging the test run.
                var sent = Task.Run(() => layer.SendCommandReceiveAck(new IhexCommandFactory().CreateSOCCommand(), false));
                Assert.True(sent.Wait(5000));
                Assert.True(sent.Result);
            });
        }

        [Fact]
        public void FlushDropsWhatIsQueuedAndLeavesNoReadWaiting()
        {
            OnDevice((device, stream) =>
            {
                var layer = new IhexCommandLayer(null, stream);
                device.Send(1, 2, 3);
                layer.FlushReceiveBuffer();
                // The test reads stream.Length as the count of bytes still queued; 0 means the
                // flush took all three.
                Assert.Equal(0, stream.Length);

                // A read left waiting would take the next byte the unit sends.
                device.Send(9);
                // Gives a read that the flush might have left pending 200 ms to take the byte;
                // Length 1 shows that the byte is still queued.
                Thread.Sleep(200);
                Assert.Equal(1, stream.Length);
            });
        }

        [Fact]
        public void ReadPiecesHaveALengthAndStepTheAddressByIt()
        {
            Assert.True(AlneZo.Transfer.Constants.RECEIVE_DATA_PIECES_LENGTH > 0);
            // The piece length must equal 1 << ADDR_BIT_SHIFT_BYTES, a power of two; a shift of 8,
            // for example, would mean 256-byte pieces.
            Assert.Equal(AlneZo.Transfer.Constants.RECEIVE_DATA_PIECES_LENGTH, 1 << AlneZo.Transfer.Constants.ADDR_BIT_SHIFT_BYTES);
        }
    }
}

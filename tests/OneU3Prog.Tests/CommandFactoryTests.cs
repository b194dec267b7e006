/*
 * Checks the byte layout of records built by IhexCommandFactory: a count byte, two address bytes,
 * the command type, then the data, comparing only the first 4 + count bytes of each buffer.
 */
using System.Linq;
using IntelHexCodec;
using Xunit;

namespace OneU3Prog.Tests
{
    public class CommandFactoryTests
    {
        private readonly IhexCommandFactory factory = new IhexCommandFactory();

        [Fact]
        public void ReadCommandCarriesDeviceAndSelectorAsAddressAndStartAndLengthLowByteFirst()
        {
            byte[] buffer = factory.CreateReadCommand(0x03, 0x00012345, 0x0120, (byte)MemSelector.FLASH).ToBuffer();
            // Expected trace: count 8; address 0x03 (the device) and 0x05 (the selector); type
            // READ32; data 0, 0, then start 0x00012345 as 45 23 01 00 and length 0x0120 as 20 01.
            Assert.Equal(new byte[] { 8, 0x03, 0x05, (byte)CommandCode.READ32, 0, 0, 0x45, 0x23, 0x01, 0x00, 0x20, 0x01 }, buffer.Take(4 + buffer[0]));
        }

        [Fact]
        public void BaseAddressCommandCarriesTheHighHalfLowByteFirst()
        {
            byte[] buffer = factory.CreateBaseAddressCommand(DeviceCode.STD, 0x0102).ToBuffer();
            // 0x0102 becomes 02 01, after count 2 and a zero address.
            Assert.Equal(new byte[] { 2, 0, 0, (byte)CommandCode.BADR, 0x02, 0x01 }, buffer.Take(4 + buffer[0]));
        }

        [Fact]
        public void RecordFromABufferShorterThanTheHeaderIsNull()
        {
            Assert.Null(new IhexRecord().FromBuffer(new byte[] { 1, 0, 0, 0 }));
        }
    }
}

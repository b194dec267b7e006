/*
 * Writes a ushort and a uint through EndianBinaryWriter with each converter, checks the exact
 * bytes written, and reads both values back with EndianBinaryReader.
 */
using System.IO;
using SYLELIA;
using Xunit;

namespace OneU3Prog.Tests
{
    public class EndianTests
    {
        [Theory]
        [InlineData(true, new byte[] { 0x12, 0x34, 0xDE, 0xAD, 0xBE, 0xEF })]
        [InlineData(false, new byte[] { 0x34, 0x12, 0xEF, 0xBE, 0xAD, 0xDE })]
        public void WriterAndReaderKeepTheByteOrder(bool big, byte[] expected)
        {
            // Big puts the high byte first, so 0x1234 becomes 12 34; Little gives 34 12, and
            // 0xDEADBEEF likewise becomes EF BE AD DE.
            var converter = big ? EndianBitConverter.Big : EndianBitConverter.Little;
            var ms = new MemoryStream();
            using (var writer = new EndianBinaryWriter(converter, ms))
            {
                writer.Write((ushort)0x1234);
                writer.Write(0xDEADBEEFu);
            }
            Assert.Equal(expected, ms.ToArray());

            var reader = new EndianBinaryReader(converter, new MemoryStream(expected));
            Assert.Equal(0x1234, reader.ReadUInt16());
            Assert.Equal(0xDEADBEEFu, reader.ReadUInt32());
        }
    }
}

/*
 * Checks the hex codec's two halves and the record buffer: Encoder turns each fed byte into two
 * upper-case hex characters read one per Next call, Decoder collects two characters before it
 * reports a byte, and an IhexRecord keeps its fields through ToBuffer and FromBuffer.
 */
using IntelHexCodec;
using Xunit;

namespace OneU3Prog.Tests
{
    public class CodecTests
    {
        [Fact]
        public void EncoderAndDecoderTurnAByteIntoTwoHexCharactersAndBack()
        {
            var encoder = new Encoder();
            // 0x3F gives '3' for the high nibble first, then 'F' for the low one.
            encoder.Feed(0x3F);
            byte hi = encoder.Next(), lo = encoder.Next();
            Assert.Equal(new[] { (byte)'3', (byte)'F' }, new[] { hi, lo });

            var decoder = new Decoder();
            // Feed returns true only once the second digit completes a byte.
            Assert.False(decoder.Feed(hi));
            Assert.True(decoder.Feed(lo));
            Assert.Equal(0x3F, decoder.Next());
        }

        [Fact]
        public void DecoderDropsAHalfCollectedDigitAtColonOrLineBreak()
        {
            var decoder = new Decoder();
            foreach (byte separator in new[] { (byte)':', (byte)'\n' })
            {
                // A lone '7' followed by ':' or a line break is dropped, so the next pair 'a', '5'
                // decodes to 0xA5, which also shows that lower-case digits are read.
                decoder.Feed((byte)'7');
                decoder.Feed(separator);
                Assert.False(decoder.Feed((byte)'a'));
                Assert.True(decoder.Feed((byte)'5'));
                Assert.Equal(0xA5, decoder.Next());
            }
        }

        [Fact]
        public void IhexRecordKeepsAddressTypeAndDataThroughItsBuffer()
        {
            var record = new IhexRecord(0x1234, CommandCode.WRITE, new byte[] { 1, 2, 3 });
            var back = (IhexRecord)new IhexRecord().FromBuffer(record.ToBuffer());
            Assert.Equal(0x1234, back.Address);
            Assert.Equal((byte)CommandCode.WRITE, back.Type);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.Data);
        }
    }
}

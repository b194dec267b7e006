/*
 * Turns one byte into its two uppercase ASCII hex characters. Feed converts the byte into the
 * _iData buffer and rewinds the read index; each Next call returns the following character, then 0
 * once scoSize characters have been read.
 */
using System;
using System.Text;

namespace IntelHexCodec
{

    public partial class Encoder : IEncoder
    {
        private byte _iStatus;
        private Byte[] _iData;  //2 ASCII 'hex' engraved chars for each byte!

        public Encoder()
        {
            this._iData = new Byte[scoSize];
            this.reset();
        }

        public static void bintohex(byte _b, byte[] _hexstr)
        {
            byte b = (byte)((_b >> 4) & 0xF);
            if (b > 9)
            {
                // Adding 7 ('A' - '0' - 10) moves nibble values 10-15 past the punctuation between
                // '9' and 'A', so 0x3C encodes as '3','C'.
                b += (byte)('A' - '0' - 10);
            }
            _hexstr[0] = (byte)(b + '0');
            b = (byte)(_b & 0xF);
            if (b > 9)
            {
                b += (byte)('A' - '0' - 10);
            }
            _hexstr[1] = (byte)(b + '0');
        }

        public bool Feed(byte _b)
        {
            Encoder.bintohex(_b, _iData);
            this._iStatus = (byte)(0);
            return true;
        }

        public byte Next()
        {
            byte iret = (byte)(0);
            if (this._iStatus < scoSize && _iData != null)
            {
                iret = this._iData[this._iStatus];
                ++this._iStatus;
            }
            return iret;
        }

        public void reset()
        {
            this._iStatus = (byte)(0);
            this._iData[0] = (byte)(0);
            this._iData[1] = (byte)(0);
        }
    }
}

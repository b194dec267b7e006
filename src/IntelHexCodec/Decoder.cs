/*
 * Turns a stream of ASCII characters into bytes, one byte at a time. Feed shifts each hex digit's
 * value into a one-byte accumulator and counts the digits in _iStatus, returning true once the
 * count equals scoSize. Next then hands over the byte and restarts the count. Separator characters
 * also restart assembly, and any other non-hex character sets the idle status.
 */
using System.Text;

namespace IntelHexCodec
{
    public partial class Decoder : IDecoder
    {
        private byte _iStatus;
        private byte _iData;

        public Decoder()
        {
            this.reset();
        }

        public static byte hextobin(byte _ch)
        {
            // Setting bit 0x20 folds 'A'-'F' to 'a'-'f' and leaves digits unchanged, e.g. 'B'
            // (0x42) becomes 'b' (0x62) and yields 11; a character outside both ranges yields 0.
            _ch |= (byte)(0x20);
            if (_ch >= '0' && _ch <= '9')
            {
                return (byte)(_ch - '0');
            }

            if (_ch >= 'a' && _ch <= 'f')
            {
                return (byte)(_ch - 'a' + 10);
            }

            return 0;
        }

        public static bool ishex(byte _ch)
        {
            _ch |= (byte)(0x20);
            if (_ch >= '0' && _ch <= '9')
            {
                return true;
            }

            if (_ch >= 'a' && _ch <= 'f')
            {
                return true;
            }

            return false;
        }

        public bool Feed(byte _b)
        {
            switch ((char)_b)
            {
                case ':':
                case '\n':
                case '\r':
                case ' ':
                    //just store them temporarily for another time down there use
                    _iData = _b;
                    _iStatus = (byte)(Status.START);
                    break;
                default:
                    if (ishex(_b))
                    {
                        _b = hextobin(_b);
                        // Once the count reaches scoSize, further digits are dropped until Next or
                        // a separator restarts it.
                        if (_iStatus < scoSize)
                        {
                            // The byte holds only the latest two digits, e.g. '3' then 'F' gives
                            // 0x3F.
                            _iData <<= 4;
                            _iData |= (byte)(_b & 0xF);
                            ++_iStatus;
                        }
                    }
                    else
                    {
                        _iStatus = (byte)(Status.IDLE);
                    }
                    break;
            }

            return _iStatus == scoSize;
        }

        public byte Next()
        {
            if (_iStatus == scoSize)
            {
                _iStatus = (byte)(Status.START); //get assembled packet on demand to start the next round
            }
            return _iData;
        }

        public void reset()
        {
            _iStatus = (byte)(Status.START);
            _iData = (byte)(Status.START);
        }
    }
}

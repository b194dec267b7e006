namespace IntelHexCodec
{
    /// <summary>
    /// Byte packing for the command factory: get gives the high byte first, getSwap reverses the
    /// byte order of a value.
    /// </summary>
    public static class ByteArrayUtils
    {
        public static ushort get(byte _hi, byte _lo)
        {
            return (ushort)((_hi << 8) | _lo);
        }

        public static byte[] get(uint _value)
        {
            return new byte[] { (byte)(_value >> 24), (byte)(_value >> 16), (byte)(_value >> 8), (byte)_value };
        }

        public static byte[] get(ushort _value)
        {
            return new byte[] { (byte)(_value >> 8), (byte)_value };
        }

        public static uint getSwap(uint _value)
        {
            return (_value >> 24) | ((_value >> 8) & 0xff00) | ((_value << 8) & 0xff0000) | (_value << 24);
        }

        public static ushort getSwap(ushort _value)
        {
            return (ushort)((_value >> 8) | (_value << 8));
        }
    }
}

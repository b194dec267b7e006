namespace IntelHexCodec
{
    public partial class Encoder
    {
        /// <summary>
        /// Two hex characters a byte.
        /// </summary>
        private const byte scoSize = 2;
    }

    public partial class Decoder
    {
        /// <summary>
        /// Two hex characters a byte.
        /// </summary>
        private const byte scoSize = 2;

        /// <summary>
        /// START begins a new byte; IDLE marks a character that is neither hex nor separator.
        /// </summary>
        private enum Status : byte
        {
            START = 0,
            IDLE = 1,
        }
    }
}

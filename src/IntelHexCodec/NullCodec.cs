/*
 * Passes data through unchanged on both sides of the codec interface. Encode raises FrameEncoded
 * with the caller's own array and job number, while Decode copies the first _size bytes into a new
 * array and raises FrameDecoded with job 0.
 */
using System;

namespace IntelHexCodec
{
    /// <summary>
    /// Fake codec that directly passes through the original data.
    /// </summary>
    public class NullCodec : ICodec
    {
        public NullCodec()
        {
        }

        public void Encode(int _job, byte[] _data)
        {
            FrameEncoded?.Invoke(_job, _data);
        }

        public bool Decode(byte[] _input, int _size)
        {
            if (FrameDecoded != null)
            {
                byte[] temp = new byte[_size];

                // Subscribers get their own array rather than the caller's buffer; Array.Copy
                // throws if _size exceeds the length of _input.
                Array.Copy(_input, temp, _size);

                FrameDecoded(0, temp);
            }

            return false;
        }

        #region ICodec Members

        public event FrameCallback FrameDecoded;
        public event FrameCallback FrameEncoded;
        #endregion
    }
}

using System;
using System.Runtime.InteropServices;

namespace OneU3Prog.BASIS
{
    /// <summary>
    /// Helpers for the BASIS KDF image. This part holds the start of the header, read with
    /// Sylelia.Utils.buffer_to_struct by ReadKDF and by the KDF file reader.
    /// </summary>
    public partial class HelpClass_BASIS
    {
        /// <summary>
        /// Start of the BASIS KDF header. Only its length is taken here; the rest is read by
        /// TableSerializer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TKDHeader_BASIS
        {
            /// <summary>
            /// Header length in bytes, the checksum byte at its end included.
            /// </summary>
            public Int16 Len;

            /// <summary>
            /// Checks the header checksum of _data as for the NW header. On failure _errorMsg holds
            /// a resource key, not a finished text.
            /// </summary>
            public bool CalcCRC(byte[] _data, out string _errorMsg)
            {
                return NW.HelpClass_NW.CheckHeaderSum(_data, Len, out _errorMsg);
            }
        }
    }
}

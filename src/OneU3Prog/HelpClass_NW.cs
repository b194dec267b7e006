using System;
using System.Runtime.InteropServices;

namespace OneU3Prog.NW
{
    /// <summary>
    /// Helpers for the NW KDF image. This part holds the header as the unit stores it, read with
    /// Sylelia.Utils.buffer_to_struct by ReadKDF and by the KDF file reader.
    /// </summary>
    public partial class HelpClass_NW
    {
        /// <summary>
        /// Length of the KDF text in the header: the limit the SYLELIA.NW.FixHeaderClass.KDF setter
        /// checks. The header reader (HeaderFixer.WriteHeaderFields) takes its count from a hidden
        /// value, so the code does not settle it beyond that limit.
        /// </summary>
        public const int KDF_LEN = 30;

        /// <summary>
        /// Number of field references in the header. The header checksum covers bytes 0 to 0x15E
        /// (comment on SYLELIA.NW.FixHeaderClass.HeaderCheckSum), so the references fill the space
        /// between the fixed part and the checksum byte at 0x15F: (0x15F - 39) / 12 = 26.
        /// </summary>
        public const int DATAFIELD_COUNT = (0x15F - (2 + KDF_LEN + 7)) / 12;

        /// <summary>
        /// One field reference of the header, in the order HeaderFixer reads it: ident, number of
        /// records, record length, address. Address 0 marks an unused reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Datafield
        {
            public UInt16 Ident;
            public UInt16 FieldNum;
            public UInt32 Len;
            public UInt32 Adr;
        }

        /// <summary>
        /// The KDF header: its length, the KDF text, the version bytes, the number of fields, two
        /// reserve bytes, then the field references. Byte-exact (Pack = 1).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TKDHeader_NW
        {
            /// <summary>
            /// Header length in bytes, the checksum byte at its end included.
            /// </summary>
            public Int16 Len;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = KDF_LEN)]
            public byte[] KDF;
            public byte VersionX;
            public byte VersionY;
            public byte VersionZ;
            public byte VersionR;
            public byte FieldNum;
            public byte Reserve_1;
            public byte Reserve_2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DATAFIELD_COUNT)]
            public Datafield[] df;

            /// <summary>
            /// Checks the header checksum of _data. On failure _errorMsg holds a resource key, not
            /// a finished text.
            /// </summary>
            public bool CalcCRC(byte[] _data, out string _errorMsg)
            {
                return CheckHeaderSum(_data, Len, out _errorMsg);
            }
        }

        /// <summary>
        /// The image writers (FixHeaderSerializer, ConfigSerializer) end the header with the
        /// negated byte sum of the bytes before it, so the first _len bytes, checksum included, sum
        /// to zero as a byte. A length that does not fit in _data fails as well. The error is the key
        /// of the resource Properties.Resources.ChecksumErrorHeader.
        /// </summary>
        internal static bool CheckHeaderSum(byte[] _data, int _len, out string _errorMsg)
        {
            _errorMsg = null;
            if (_len <= 0 || _len > _data.Length)
            {
                _errorMsg = "ChecksumErrorHeader";
                return false;
            }
            byte sum = 0;
            for (int i = 0; i < _len; i++)
            {
                sum += _data[i];
            }
            if (sum != 0)
            {
                _errorMsg = "ChecksumErrorHeader";
                return false;
            }
            return true;
        }
    }
}

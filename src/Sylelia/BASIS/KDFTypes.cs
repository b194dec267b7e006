/*
 * Holds the software version as four byte constants, all zero, and the byte-identifier form of the
 * Collective contract, which joins export and import with length, identity, field number, checksum
 * and raw-byte accessors.
 */
using System.Collections.Generic;

namespace SYLELIA.BASIS
{
    /// <summary>
    /// VersionsNumber of the Software
    /// </summary>
    public static class Versionsnumber
    {
        /// <summary>
        /// Being const, each of these values is copied into any assembly that reads it at build
        /// time.
        /// </summary>
        public const byte VersionX = 0;
        public const byte VersionY = 0;
        public const byte VersionZ = 0;
        public const byte VersionR = 0;
    }

    /// <summary>
    /// KDF as Interface for importing and exporting data
    /// </summary>
    public interface Collective : KDFExport, KDFImport
    {
        int GetLenght();

        /// <summary>
        /// Returns a byte here, unlike the ushort identifier in the NW form.
        /// </summary>
        byte GetIdent();

        ushort GetFieldNum();
        void SetFieldNum(ushort fieldNum);

        void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian);

        void SetInternNumberOfInstance(int i);

        int GetInternNumberOfInstance();


        List<byte> GetUnknownBytes();
        void SetUnknownBytes(List<byte> elementBytes);

    }
}

/*
 * Defines the contract for KDF elements that can be both exported and imported, covering length,
 * identifier, field number, checksum, instance number and unknown bytes.
 */
using System.Collections.Generic;

namespace SYLELIA.NW
{
    /// <summary>
    /// KDF as Interface for importing and exporting data
    /// </summary>
    public interface Collective : KDFExport, KDFImport
    {
        int GetLenght();

        /// <summary>
        /// The identifier is a ushort here, whereas the BASIS form returns a byte.
        /// </summary>
        ushort GetIdent();

        ushort GetFieldNum();
        void SetFieldNum(ushort fieldNum);

        void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian);

        void SetInternNumberOfInstance(int i);

        int GetInternNumberOfInstance();


        List<byte> GetUnknownBytes();
        void SetUnknownBytes(List<byte> elementBytes);
    }
}

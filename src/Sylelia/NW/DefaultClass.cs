/*
 * Wraps a raw byte array as an exportable record, together with ident, field and instance numbers
 * that are exposed both as properties and through matching Get and Set methods. Only the export
 * direction works: Export writes a strided selection of the array, while Import, GetCheckSum and
 * the unknown-byte methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SYLELIA.NW
{
    [Serializable]
    public class DefaultClass : Collective, KDFExport, KDFImport
    {
        private byte[] _default;

        public DefaultClass()
            : base()
        {
        }

        /// <summary>
        /// Shown read-only in a property grid under the category "unidentified"; the setter stays
        /// public in code.
        /// </summary>
        [ReadOnly(true),
        Category("unidentified")]
        public byte[] unidentified
        {
            get { return _default; }
            set { _default = value; }
        }

        /// <summary>
        /// Plain auto-properties; the Get and Set methods below only read and write them.
        /// </summary>
        public UInt16 Ident { get; set; }
        public UInt16 FieldNum { get; set; }
        public int InternNumberOfInstance { get; set; }

        /// <summary>
        /// Export
        /// </summary>
        /// <param name="binaryWriter"></param>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            byte b;
            // The starting index is 14 and the step is 4, so a 24-byte array writes the bytes at
            // 14, 18 and 22, three in all. An array of 14 bytes or fewer writes nothing, and a
            // null array makes Count throw ArgumentNullException.
            byte[] bb = this.unidentified;
            //achtung eigenes Flaggenfeld wird nicht berücksichtigt
            for (int i = 16 - 1 - 3 + 2; i < bb.Count(); i += 4)
            {
                b = bb[i];
                binaryWriter.Write(b);
            }
        }
        /// <summary>
        /// Import
        /// </summary>
        /// <param name="binaryReader"></param>
        /// <param name="lenght"></param>
        public void Import(EndianBinaryReader binaryReader, ref uint lenght)
        { throw new NotSupportedException(); }

        /// <summary>
        /// GetLenght
        /// </summary>
        /// <returns></returns>
        public Int32 GetLenght()
        {
            // Reports the full array length, not the number of bytes that Export writes.
            return this.unidentified.Count();
        }
        /// <summary>
        /// GetIdent
        /// </summary>
        /// <returns></returns>
        public UInt16 GetIdent()
        {
            return this.Ident;
        }
        /// <summary>
        /// GetFieldNum
        /// </summary>
        /// <returns></returns>
        public UInt16 GetFieldNum()
        {
            return this.FieldNum;
        }
        /// <summary>
        /// SetFieldNum
        /// </summary>
        /// <param name="fieldNum"></param>
        public void SetFieldNum(UInt16 fieldNum)
        {
            this.FieldNum = fieldNum;
        }
        /// <summary>
        /// GetCheckSum
        /// </summary>
        /// <param name="binaryWriter"></param>
        /// <param name="_endian"></param>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// SetInternNumberOfInstance
        /// </summary>
        /// <param name="i"></param>
        public void SetInternNumberOfInstance(int i)
        {
            this.InternNumberOfInstance = i;
        }
        /// <summary>
        /// GetInternNumberOfInstance
        /// </summary>
        /// <returns></returns>
        public int GetInternNumberOfInstance()
        {
            return this.InternNumberOfInstance;
        }

        public List<byte> GetUnknownBytes()
        {
            throw new NotSupportedException();
        }

        public void SetUnknownBytes(List<byte> elementBytes)
        {
            throw new NotSupportedException();
        }

    }
}

/*
 * Stands in for a record element whose type is not recognized, keeping its raw bytes so they can
 * be written back unchanged. The bytes are supplied through the unidentified property; Export
 * writes them in order and GetLenght reports their count. Import, GetCheckSum, GetUnknownBytes and
 * SetUnknownBytes all throw NotBekanntesElementException, so this type is filled by assignment,
 * not read from a stream.
 */
namespace SYLELIA.BASIS {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Defaultklasse als NotBekanntesElement
    /// </summary>
    [Serializable]
    public class DefaultClass : Collective, KDFExport, KDFImport {
        private byte[] _default;

        [Category("unidentified")]
        [ReadOnly(true)]
        public byte[] unidentified {
            get {
                return this._default;
            }
            set {
                this._default = value;
            }
        }

        #region KDFExport Members

        /// <summary>
        /// Writes the bytes in stored order with no prefix or checksum, and throws if unidentified
        /// was never assigned.
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter) {
            byte _byte;
            byte[] bytes = unidentified;
            for (int i = 0; i < bytes.Count(); i++) {
                _byte = bytes[i];
                binaryWriter.Write(_byte);
            }
        }

        #endregion KDFExport Members

        #region KDFImport Members

        /// <summary>
        /// Throws even for a zero length, before the reader or lenght is touched.
        /// </summary>
        public void Import(EndianBinaryReader binaryReader, ref uint lenght) {
            throw new NotBekanntesElementException();
        }

        #endregion KDFImport Members

        #region Collective Members
        public Byte Ident {
            get;
            set;
        }

        public UInt16 FieldNum {
            get;
            set;
        }

        /// <summary>
        /// InternNumberOfInstance beinhaltet die Zahl, das wievielte Element einer Liste dieses Typs ist. Bsp: 2. Element im "Daten"-Paket => 2.
        /// </summary>
        public int InternNumberOfInstance {
            get;
            set;
        }

        /// <summary>
        /// The length is the raw byte count, which matches what Export writes.
        /// </summary>
        public int GetLenght() {
            return unidentified.Count();
        }

        public Byte GetIdent() {
            return Ident;
        }

        public UInt16 GetFieldNum() {
            return FieldNum;
        }

        public void SetFieldNum(UInt16 fieldNum) {
            FieldNum = fieldNum;
        }

        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian) {
            throw new NotBekanntesElementException();
        }

        public void SetInternNumberOfInstance(int i) {
            this.InternNumberOfInstance = i;
        }

        public int GetInternNumberOfInstance() {
            return InternNumberOfInstance;
        }

        public List<Byte> GetUnknownBytes() {
            throw new NotBekanntesElementException();
        }

        public void SetUnknownBytes(List<Byte> elementBytes) {
            throw new NotBekanntesElementException();
        }
        #endregion Collective Members
    }
}

/*
 * Holds one fixed-layout binary record made of an ident byte, a 16-bit field number, eight 16-bit
 * thresholds, a five-byte message and an 8-bit checksum, and shows these fields in a property grid
 * through ComponentModel attributes and INotifyPropertyChanged. Import fills the fields from an
 * EndianBinaryReader and keeps any surplus bytes before the checksum in unknownBytes. Export
 * writes the same fields back, followed by those bytes, but writes no checksum. The FieldNum,
 * Schwelle, Message and CheckSum setters call UpdateCheckSum before raising PropertyChanged, and
 * UpdateCheckSum exports the record into a scratch stream to derive the checksum. A static
 * metadata table, filled by the constructor, supplies ranges, visibility and offsets to
 * checkMember and the lookup helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SYLELIA.BASIS;
using System.IO;
using System.Drawing;

namespace SYLELIA.BASIS
{
    [Serializable()]
    public class TKDADChannel3 : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        /// <summary>
        /// An instance index set and read through SetInternNumberOfInstance and
        /// GetInternNumberOfInstance. It is not part of the exported bytes.
        /// </summary>
        public int iInternNumberOfInstance = 0;
        private byte _ident;
        private ushort _fieldNum;
        /// <summary>
        /// Eight thresholds, which take 16 bytes on export. The setter keeps the array at this
        /// length.
        /// </summary>
        private ushort[] _Schwelle;
        private byte[] _Message;
        private byte _checkSum;
        /// <summary>
        /// Bytes found between Message and the checksum on Import. Export writes them back
        /// unchanged after Message, and GetLenght counts them.
        /// </summary>
        public List<byte> unknownBytes;
        private Object tag1;
        private Object tag2;

        public enum MemberKey
        {
            ident,
            fieldNum,
            Schwelle,
            Message,
            checkSum,
        }

        /// <summary>
        /// Shared by all instances but rebuilt by every constructor call, so the static getters
        /// below throw NullReferenceException until at least one instance has been created.
        /// </summary>
        static Dictionary<MemberKey, MemberMetaData> MemberMetaDatas;

        /// <summary>
        /// The Adress values are byte offsets in the exported layout: ident 0, fieldNum 1, Schwelle
        /// 1 + 2 = 3, Message 3 + 16 = 19 and checkSum 19 + 5 = 24. _checkSum stays 0 until a
        /// setter or Import sets it.
        /// </summary>
        public TKDADChannel3()
        {
            // Only Import changes this value afterwards, because the Ident property has no setter.
            _ident = (byte)17;
            _Schwelle = new ushort[8];
            _Message = new byte[5];
            unknownBytes = new List<byte>();

            // run-time initialization of a Dictinary
            MemberMetaDatas = new Dictionary<MemberKey, MemberMetaData>(); MemberMetaDatas.Add(MemberKey.ident, new MemberMetaData { Min = 0, Max = 0, Visible = false, Adress = "0 / 0x00", DenominationalNumberSystem = "Dezimal"}); MemberMetaDatas.Add(MemberKey.fieldNum, new MemberMetaData { Min = 0, Max = 0xffff, Visible = true, Adress = "1 / 0x01", DenominationalNumberSystem = "Dezimal"}); MemberMetaDatas.Add(MemberKey.Schwelle, new MemberMetaData { Min = 0, Max = 0xffff, Visible = true, Adress = "3 / 0x03", DenominationalNumberSystem = "Dezimal"}); MemberMetaDatas.Add(MemberKey.Message, new MemberMetaData { Min = 0, Max = 0xff, Visible = true, Adress = "19 / 0x13", DenominationalNumberSystem = "Dezimal"}); MemberMetaDatas.Add(MemberKey.checkSum, new MemberMetaData { Min = 0, Max = 0xff, Visible = true, Adress = "24 / 0x18", DenominationalNumberSystem = "Dezimal"});
        }
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
        /// <summary>
        /// Raises the static info-box event only if a handler is attached. Import raises the same
        /// event directly.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            if (UpdateInfoBoxEvent != null)
                UpdateInfoBoxEvent(_text, _linecolor, _newlinesaftertext, _linetyp);
        }
        /// <summary>
        /// NonSerialized on the backing field keeps the subscribers out of serialized data.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Hidden from the property grid. Tag1 and Tag2 are free slots that take no part in the
        /// checksum or in Export.
        /// </summary>
        [Browsable(false)]
        public Object Tag1
        {
            get { return this.tag1; }
            set
            {
                this.tag1 = value;
                ///- raise PropertyChanged event
                this.OnPropertyChanged("Tag1");
            }
        }
        [Browsable(false)]
        public Object Tag2
        {
            get { return this.tag2; }
            set
            {
                this.tag2 = value;
                ///- raise PropertyChanged event
                this.OnPropertyChanged("Tag2");
            }
        }

        /// <summary>
        /// Read-only in the grid and without a setter.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("Struktur \"TKDADChannel3\"")]
        [Description(
              "Typ:                  unsigned 8-Bit\n"
            + "Beschreibung:  ")]
        public Byte Ident
        {
            get
            {
                return _ident;
            }
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Struktur \"TKDADChannel3\"")]
        [Description(
              "Typ:                  unsigned 16-Bit\n"
            + "Stellenwert:       Basis16\n"
            + "Min-Max Wert:   0 , 65535\n"
            + "Beschreibung:  ")]
        public string FieldNum
        {
            get
            {
                return ((UInt16)_fieldNum).ToHexString();
            }
            set
            {
                // The value is parsed as hex, as the getter shows it. A value that is not hex or is
                // outside 0–FFFF makes Convert throw.
                if (Convert.ToUInt16(value, 16) == _fieldNum)
                    return;
                _fieldNum = Convert.ToUInt16(value, 16);
                // Recomputed before PropertyChanged, so handlers already see the matching
                // CheckSum.
                UpdateCheckSum();
                ///- raise PropertyChanged event
                this.OnPropertyChanged("FieldNum");
            }
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Struktur \"TKDADChannel3\"")]
        [Description(
              "Typ:                  unsigned 16-Bit[4]\n"
            + "Stellenwert:       Basis16\n"
            + "Min-Max Wert:   0 , 65535\n"
            + "Beschreibung:  ")]
        public ushort[] Schwelle
        {
            get
            {
                // Returns the internal array itself, so element edits made through it skip
                // UpdateCheckSum and PropertyChanged.
                return (ushort[])_Schwelle;
            }
            set
            {
                if (Enumerable.SequenceEqual(value, _Schwelle))
                    return;
                if (value != null)
                {
                    // A shorter array is accepted and padded with zeros, so
                    // the record keeps its length.
                    if ((value).Length > _Schwelle.Length) throw new Exception("Size of Array \"Schwelle[]\" overflowed: uint16[4].");
                    if ((value).Length < 0           ) throw new Exception("Size of Array \"Schwelle[]\" overflowed: uint16[4].");
                    // Example: a three-element value is concatenated with 8 - 3 = 5 zeros, which
                    // gives eight elements again.
                    _Schwelle = value.Concat(new UInt16[_Schwelle.Length - value.Length]).ToArray();
                }
                UpdateCheckSum();
                ///- raise PropertyChanged event
                this.OnPropertyChanged("Schwelle");
            }
        }
        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Struktur \"TKDADChannel3\"")]
        [Description(
              "Typ:                  unsigned 8-Bit[5]\n"
            + "Stellenwert:       Basis16\n"
            + "Min-Max Wert:   0 , 255\n"
            + "Beschreibung:  ")]
        public Byte[] Message
        {
            get
            {
                // Also returns the internal array, so element edits bypass the setter.
                return (Byte[])_Message;
            }
            set
            {
                if (Enumerable.SequenceEqual(value, _Message))
                    return;
                if (value != null)
                {
                    // A shorter array is accepted and padded with zeros.
                    if ((value).Length > _Message.Length) throw new Exception("Size of Array \"Message[]\" overflowed: uint8[5].");
                    if ((value).Length < 0           ) throw new Exception("Size of Array \"Message[]\" overflowed: uint8[5].");
                    // Example: two bytes {b0, b1} become {b0, b1, 0, 0, 0}.
                    _Message = value.Concat(new byte[_Message.Length - value.Length]).ToArray();
                }
                UpdateCheckSum();
                ///- raise PropertyChanged event
                this.OnPropertyChanged("Message");
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Category("Struktur \"TKDADChannel3\"")]
        [Description(
              "Typ:                  unsigned 8-Bit\n"
            + "Stellenwert:       Basis16\n"
            + "Beschreibung:   ")]
        public string CheckSum
        {
            get
            {
                return ((Byte)_checkSum).ToHexString();
            }
            set
            {
                // Parsed as decimal, unlike the hex getter. UpdateCheckSum then replaces the
                // stored value with the sum computed from the other fields.
                if (Convert.ToByte(value) == _checkSum)
                    return;
                _checkSum = Convert.ToByte(value);
                UpdateCheckSum();
                ///- raise PropertyChanged event
                this.OnPropertyChanged("CheckSum");
            }
        }
        /// <summary>
        /// Writes the 24 fixed bytes and then unknownBytes, in the order Import reads them. No
        /// checksum byte is written here; GetCheckSum supplies it separately.
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            binaryWriter.Write((byte)(_ident & 0xff));

            binaryWriter.Write(_fieldNum);

            // The thresholds are written one by one, so they follow the writer's configured
            // endianness like _fieldNum.
            foreach (ushort schwelle in _Schwelle)
                binaryWriter.Write(schwelle);

            // Single bytes are written as a block, so the writer's endianness has no effect on
            // them.
            binaryWriter.Write((byte[])_Message.Select((b) => (byte)(b & 0xff)).ToArray());

            if (unknownBytes.Count > 0)
                binaryWriter.Write((byte[])unknownBytes.Select((b) => (byte)(b & 0xff)).ToArray());
        }

        /// <summary>
        /// The 25 fixed bytes include the checksum byte, which Export does not write. With two
        /// unknown bytes the result is 27.
        /// </summary>
        public int GetLenght()
        {
            return 1 + 2 + 16 + 5 + 1 + unknownBytes.Count;

        }
        public byte GetIdent()
        {
            return _ident;
        }
        public ushort GetFieldNum()
        {
            return _fieldNum;
        }
        /// <summary>
        /// Unlike the FieldNum setter, this neither recomputes the checksum nor raises
        /// PropertyChanged.
        /// </summary>
        public void SetFieldNum(ushort fieldNum)
        {
            _fieldNum = fieldNum;
        }

        public void SetInternNumberOfInstance(int i)
        {
            iInternNumberOfInstance = i;
        }
        public int GetInternNumberOfInstance()
        {
            return iInternNumberOfInstance;
        }

        /// <summary>
        /// Returns the live list. SetUnknownBytes instead stores a copy, so later changes to the
        /// caller's list do not reach the record.
        /// </summary>
        public List<byte> GetUnknownBytes()
        {
            return this.unknownBytes;
        }
        public void SetUnknownBytes(List<byte> elementBytes)
        {
            this.unknownBytes = elementBytes.ToList();
        }

        /// <summary>
        /// writes a byte containing the neccessary bits to make a 8-bit checkSum.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            // Exports into a scratch stream in the given byte order and sums every byte from
            // offset 2 to the end. It then writes the two's complement of the low byte, so those
            // bytes plus the checksum sum to 0 modulo 256.
            using (MemoryStream MS = new MemoryStream())
            using (EndianBinaryWriter testbinaryWriter = new EndianBinaryWriter(_endian, MS))
            {
                this.Export(testbinaryWriter);
                Int32 testLength = (Int32)testbinaryWriter.BaseStream.Length;
                // Offset 2 skips the ident and the byte at offset 1. Which byte of _fieldNum sits
                // at offset 2 depends on the byte order.
                testbinaryWriter.BaseStream.Position = 2;
                int sum = 0;
                for (int i = 2; i < testLength; i += 1)
                    sum += testbinaryWriter.BaseStream.ReadByte();
                // Example: a sum of 308 (0x134) gives 512 - 308 = 204 (0xCC), and 308 + 204 = 512,
                // which is 0 modulo 256.
                byte retSum = (byte)((-sum) & 255);

                binaryWriter.Write(retSum);
            }
        }
        /// <summary>
        /// Computes the same sum as GetCheckSum but stores it in _checkSum instead of writing it.
        /// </summary>
        public void UpdateCheckSum()
        {
            using (MemoryStream MS = new MemoryStream())
            using (EndianBinaryWriter testbinaryWriter = new EndianBinaryWriter(EndianBitConverter.Little, MS))
            {
                this.Export(testbinaryWriter);
                Int32 testLength = (Int32)testbinaryWriter.BaseStream.Length;
                testbinaryWriter.BaseStream.Position = 2;
                int sum = 0;
                for (int i = 2; i < testLength; i += 1)
                    sum += testbinaryWriter.BaseStream.ReadByte();
                _checkSum = (byte)((-sum) & 255);
            }
        }

        /// <summary>
        /// lenght is the record's byte count including the checksum and is passed by ref into each
        /// ReadValue call. The surplus loop relies on those calls reducing it.
        /// </summary>
        public void Import(EndianBinaryReader br, ref UInt32 lenght)
        {
            // A record of 24 bytes or fewer is ignored, and all fields keep their current values.
            if (lenght > 24)
            {
                // The known fields take 1 + 2 + 16 + 5 = 24 bytes, so a 25-byte record leaves
                // lenght at 1, just the checksum.
                _ident = DataClasses_Help.ReadValue<Byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
                for (int i = 0; i < _Schwelle.Length; i += 1)
                {
                    this._Schwelle[i] = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
                }
                for (int i = 0; i < _Message.Length; i += 1)
                {
                    this._Message[i] = DataClasses_Help.ReadValue<Byte>(br, ref lenght);
                }
                // Example: lenght 27 leaves 3 after the known fields, so two bytes go to
                // unknownBytes and the last one is the checksum.
                if (lenght != 1)
                {
                    // Every byte left after the known fields but the last, the checksum, is kept
                    // unchanged, so Export can write it back.
                    unknownBytes.Clear();
                    while (lenght > 1)
                        unknownBytes.Add(DataClasses_Help.ReadValue<Byte>(br, ref lenght));
                    // Reports the surplus to the info box, formatted with the ident as a character
                    // and the FieldNum text.
                    if (UpdateInfoBoxEvent != null)
                        UpdateInfoBoxEvent(string.Format("TKDADChannel3 {0}{1} gelesen mit Bytes zuviel. Werden beim exportieren unveraendert mitgeschrieben", (char)this.Ident, this.FieldNum), System.Drawing.Color.Chocolate, 0, CreateEvents.InformationsTyp.INFO);
                }
                else
                    this.unknownBytes.Clear();
                // Read with br directly rather than through ReadValue and stored as is. It is not
                // compared with a computed sum here.
                _checkSum = br.ReadByte();
            }
        }
        /// <summary>
        /// Bounds-Check
        /// </summary>
        /// <param name="value">object-value to check</param>
        /// <param name="MemberKey">MemberKey</param>
        /// boundsValid = true if value is valid
        /// boundsValid = false if value is invalid
        public bool checkMember(string value, MemberKey MemberKey)
        {
            // Parses value as a decimal Int64 and accepts it only inside the member's Min and Max
            // from the metadata table. Text that does not parse returns false. Example: "70000"
            // for fieldNum fails 70000 <= 65535, and only "0" passes for ident, whose Min and Max
            // are both 0.
            long ret;
            if (Int64.TryParse(value, out ret))
                if (ret >= long.Parse(getMinOfMember(MemberKey)))
                    if (ret <= long.Parse(getMaxOfMember(MemberKey)))
                        return true;
            return false;
        }
        /// <summary>
        /// Static, yet it depends on the dictionary that only the constructor fills.
        /// </summary>
        public static string getMinOfMember(MemberKey MemberKey)
        {
            return MemberMetaDatas[MemberKey].Min.ToString();
        }
        public static string getMaxOfMember(MemberKey MemberKey)
        {
            return MemberMetaDatas[MemberKey].Max.ToString();
        }
        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return MemberMetaDatas[MemberKey].Visible;
        }
        public string getAdressOfMember(MemberKey MemberKey)
        {
            return MemberMetaDatas[MemberKey].Adress;
        }
        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return MemberMetaDatas[MemberKey].DenominationalNumberSystem;
        }


        /// <summary>
        /// Called after the field has changed, so handlers read the new value.
        /// </summary>
        void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// MemberwiseClone copies the value fields and iInternNumberOfInstance. The arrays and list
        /// are then copied so that edits to the clone do not reach the original, while Tag1 and
        /// Tag2 stay shared references.
        /// </summary>
        public TKDADChannel3 DeepClone()
        {
            TKDADChannel3 clone = (TKDADChannel3)this.MemberwiseClone();
            // Cleared so that handlers subscribed to the original are not called for changes on
            // the clone.
            clone.PropertyChanged = null;
            clone._Schwelle = _Schwelle != null ? (ushort[])_Schwelle.Clone() : null;
            clone._Message = _Message != null ? (byte[])_Message.Clone() : null;
            clone.unknownBytes = unknownBytes != null ? new List<byte>(unknownBytes) : null;
            return clone;
        }
    }
}

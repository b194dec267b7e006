/*
 * Models one fixed-layout binary record: an ident byte (0x1E), a 16-bit field number, a 21-byte
 * text block and a one-byte checksum, 25 bytes in all, with any extra bytes found between text and
 * checksum kept in unknownBytes. Import fills the fields from a reader, and Export writes them
 * back in the same order without the checksum. The checksum is computed by exporting the record
 * into a scratch stream and summing the result. The FieldNum, Text and CheckSum setters recompute
 * the checksum on each real change and raise PropertyChanged for a property grid. A static table
 * of member metadata gives each field's limits and byte address, and checkMember validates input
 * against it.
 */
using System;
using System.Linq;
using System.ComponentModel;// für Browsable (PropertyGrid)
using System.Collections.Generic;
using System.IO; // für MemoryStream

namespace SYLELIA.BASIS
{
    [Serializable()]
    public class TKDSysText : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        #region Structure description
        public enum MemberKey
        {
            ident,
            fieldNum,
            Text,
            checkSum
        }

        /// <summary>
        /// Equals the 25 fixed bytes that GetLenght counts.
        /// </summary>
        private const int _countOfMembers = 25;
        #endregion

        /// <summary>
        /// Export and Import neither write nor read this number, so it is not part of the record
        /// bytes.
        /// </summary>
        public int iInternNumberOfInstance = 0;

        #region Property change declaration event
        // Änderung an einer Eigenschaft durchgeführt.
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Ändert einen Wert einer Eigenschaft
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }/* OnPropertyChanged */
        #endregion

        #region Declaration for informing the host an important event
        /// <summary>
        /// für das informieren des Hoster - wird aus unterliegender Klasse abgeriegelt und vom Host ein verwendet 
        /// </summary>		
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
        /// <summary>
        /// The event is static, so one set of handlers serves every instance; Import raises it with
        /// a red ERROR line when a record carries unknown bytes.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            if (UpdateInfoBoxEvent != null)
                UpdateInfoBoxEvent(_text, _linecolor, _newlinesaftertext, _linetyp);
        }/* InvokeUpdateInfoBoxEvent */		
        #endregion

        #region Unknown Bytes
        /// <summary>
        /// Holds bytes read between the Text block and the checksum; Export writes them back after
        /// Text, so they also enter the checksum sum, and GetLenght adds their count.
        /// </summary>
        public List<byte> unknownBytes = new List<byte>();
        #endregion


        #region Dynamically added Tags. (Nicht für Strukturarbeiten / API Funktionalitäten je Programm angepasst.)
		/// <summary>
		/// Free slots for the host program; they are neither exported nor imported, and DeepClone
		/// copies only their references.
		/// </summary>
		object tag1, tag2 = null;

		[Browsable(false)]
        public object Tag1
        {
            get { return tag1; }
            set
            {
                tag1 = value;
                OnPropertyChanged("Tag1");
            }
        }
		
		[Browsable(false)]
        public object Tag2
        {
            get { return tag2; }
            set
            {
                tag2 = value;
                OnPropertyChanged("Tag2");
            }
        }
		#endregion

		#region Variables
        /// <summary>
        /// Starts at 0x1E; inside this class only Import replaces it, with the first byte of the
        /// record.
        /// </summary>
        private byte _ident = 0x1E;

		[Browsable(true)]
		[Category("Struktur \"TKDSysText\"")]
		[Description(@"Typ:                  unsigned 8-Bit
Beschreibung:  ")]
		[ReadOnly(true)]
		public byte Ident
		{
			get { return _ident; }
		}
		

		private UInt16 _fieldNum = 0;

		[Browsable(true)]
		[Category("Struktur \"TKDSysText\"")]
		[Description(@"Typ:                  unsigned 16-Bit
Stellenwert:       Basis16
Min-Max Wert:   0 , 65535
Beschreibung:  ")]
		[ReadOnly(false)]
        public string FieldNum
		{
			get { return _fieldNum.ToString(); }
            set
            {
                // Parse throws on text that is not a number from 0 to 65535. An unchanged value
                // returns early, so UpdateCheckSum and the change event run only on a real
                // change.
                if (UInt16.Parse(value) == _fieldNum) return;
                _fieldNum = UInt16.Parse(value);
                UpdateCheckSum();
                OnPropertyChanged("FieldNum");
            }
		}

        /// <summary>
        /// Stays 21 bytes long, because the Text setter pads shorter arrays and Import writes into
        /// it in place; this matches the addresses 0x000003 to 0x000017.
        /// </summary>
        private byte[] _Text = new byte[21];

		[Browsable(true)]
		[Category("Struktur \"TKDSysText\"")]
		[Description(@"Typ:                  unsigned 8-Bit[21]
Stellenwert:       Basis16
Min-Max Wert:   0 , 255
Beschreibung:  ")]
		[ReadOnly(false)]
        public byte[] Text
		{
			get { return _Text; }
            set
            {
                // An array equal to the stored 21 bytes changes nothing; a shorter array never
                // compares equal here, so it is padded and stored even when the padding reproduces
                // the current bytes.
                if (value.SequenceEqual(_Text)) return;
                if (value != null)
                {
                    // Only arrays of at most 21 bytes are accepted. A shorter array is padded with
                    // zeros, so Export writes the bytes that the addresses in Members assume.
                    if (value.Length > _Text.Length || value.Length < 0)
                        throw new Exception("Wertebereich versucht zu überschreiben.");
                    // Example: a 5-byte value gets 16 zero bytes appended, giving 21.
                    _Text = value.Concat(new byte[_Text.Length - value.Length]).ToArray();
                }
                UpdateCheckSum();
                OnPropertyChanged("Text");
            }
		}

        private byte _checkSum = 0;

		[Browsable(true)]
		[Category("Struktur \"TKDSysText\"")]
		[Description(@"Typ:                  unsigned 8-Bit
Stellenwert:       Basis16
Beschreibung:   ")]
		[ReadOnly(true)]
        public string CheckSum
		{
			get { return _checkSum.ToString(); }
            set
            {
                if (Byte.Parse(value) == _checkSum) return;
                _checkSum = Byte.Parse(value);
                // UpdateCheckSum overwrites the parsed value with the sum computed from the
                // current bytes, so the property ends up holding the computed checksum, not the
                // typed one.
                UpdateCheckSum();
                OnPropertyChanged("CheckSum");
            }
		}

        #endregion

        #region Serialize / Deserialize

        public void Export(EndianBinaryWriter binaryWriter)
        {
            // Write order: byte 0 ident, bytes 1-2 field number in the writer's byte order, bytes
            // 3-23 Text, then any unknown bytes; the checksum byte is not written here,
            // GetCheckSum produces it.
            binaryWriter.Write((byte)(_ident & 0xFF));
            binaryWriter.Write(_fieldNum);
            binaryWriter.Write(_Text.Select(s => (byte)(s & 0xFF)).ToArray());
            if (unknownBytes.Count > 0)
                binaryWriter.Write(unknownBytes.Select(s => (byte)(s & 0xFF)).ToArray());
        }/* Export */

        /// <summary>
        /// 1 ident byte + 2 field-number bytes + 21 Text bytes + 1 checksum byte = 25, plus any
        /// unknown bytes.
        /// </summary>
        public int GetLenght()
        {
            return (25 + unknownBytes.Count);
        }/* GetLenght */

        public byte GetIdent()
        {
        	return _ident;
        }/* GetIdent */

        public UInt16 GetFieldNum()
        {
        	return _fieldNum;
        }/* GetFieldNum */
		
		/// <summary>
		/// Sets the value without the parse check, UpdateCheckSum or a change event that the
		/// FieldNum property uses.
		/// </summary>
		public void SetFieldNum(UInt16 fieldNum)
		{
			_fieldNum = fieldNum;
		}/* SetFieldNum */

		public void SetInternNumberOfInstance(int i)
        {
            iInternNumberOfInstance = i;
        }/* SetInternNumberOfInstance */

        public int GetInternNumberOfInstance()
        {
            return iInternNumberOfInstance;
        }/* GetInternNumberOfInstance */

        public List<byte> GetUnknownBytes()
        {
            // Returns the live list, so changes made through it alter what Export writes and what
            // the checksum covers.
            return unknownBytes;
        }

        public void SetUnknownBytes(List<byte> elementBytes)
        {
            // ToList stores a copy, so later changes to the caller's list do not reach this
            // record; a null list throws.
            unknownBytes = elementBytes.ToList();
        }
        /// <summary>
        /// Exports this record into a scratch stream with the given byte order, sums every byte
        /// from offset 2 to the end and writes the negated low 8 bits. Example: bytes summing to
        /// 0x105 give -0x105 &amp; 0xFF = 0xFB, so the summed bytes plus the checksum are 0 modulo
        /// 256. Offset 2 is the second byte of the field number, so the byte order decides which
        /// half of it is counted.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            MemoryStream temp_stream = new MemoryStream();
            EndianBinaryWriter temp_writer = new EndianBinaryWriter(_endian, temp_stream);
            // This is the same object, not a copy, so Export sees the current field values.
            TKDSysText temp_inst = this;
            temp_inst.Export(temp_writer);
            temp_writer.BaseStream.Position = 2;
            int Sum = 0;
            for (int byteadd = 2; byteadd < temp_writer.BaseStream.Length; byteadd += 1)
                Sum += temp_writer.BaseStream.ReadByte();
            binaryWriter.Write((byte)((-Sum) & 0xFF));
        }

        /// <summary>
        /// Uses the same sum as GetCheckSum, fixed to little-endian, and stores the result in
        /// _checkSum instead of writing it.
        /// </summary>
        public void UpdateCheckSum()
        {
            MemoryStream temp_stream = new MemoryStream();
            EndianBinaryWriter temp_writer = new EndianBinaryWriter(EndianBitConverter.Little, temp_stream);
            TKDSysText temp_inst = this;
            temp_inst.Export(temp_writer);
            temp_writer.BaseStream.Position = 2;
            int Sum = 0;
            for (int byteadd = 2; byteadd < temp_writer.BaseStream.Length; byteadd += 1)
                Sum += temp_writer.BaseStream.ReadByte();
            _checkSum = (byte)((-Sum) & 0xFF);
        }

        /// <summary>
        /// Reads nothing when lenght is 24 or less, leaving all fields as they were. Otherwise it
        /// reads the ident, the field number and 21 Text bytes through DataClasses_Help, collects
        /// extra bytes as unknown, and takes the last byte as the checksum.
        /// </summary>
        public void Import(EndianBinaryReader br, ref UInt32 lenght)
        {
            if (lenght > 24)
            {
                _ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
                for (int i = 0; i < _Text.Length; i += 1)
                    _Text[i] = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                // A remaining count of exactly 1 means only the checksum is left; any other count
                // clears the list, gathers bytes while the count stays above 1 and reports the
                // record, even when the count is 0 and no byte is added.
                if (lenght != 1)
                {
                    unknownBytes.Clear();
                    while (lenght > 1)
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    InvokeUpdateInfoBoxEvent($"{"Unbekannte Bytes " + (FieldNum.ToString() + " in " + this.GetType())}", System.Drawing.Color.Red, 0, CreateEvents.InformationsTyp.ERROR);
                }
                else unknownBytes.Clear();
                // The checksum is read straight from the reader rather than through ReadValue, and
                // it is stored as read, without recomputation.
                _checkSum = br.ReadByte();
            }
        }
        #endregion

        #region Member
        /// <summary>
        /// Addresses are byte offsets in the record: ident at 0, field number at 1, Text at 3,
        /// checksum at 0x18 = 24. Min and Max are both 0 for ident and checksum, so checkMember
        /// accepts only 0 for them; the Text range of 0 to 255 applies to each byte.
        /// </summary>
        static private Dictionary<MemberKey, MemberMetaData> Members = new Dictionary<MemberKey, MemberMetaData>
        {
            { MemberKey.ident, new MemberMetaData { Min=0, Max=0, Visible=true, Adress="0x000000", DenominationalNumberSystem="hex" } },
            { MemberKey.fieldNum, new MemberMetaData { Min=0, Max=65535, Visible=true, Adress="0x000001", DenominationalNumberSystem="hex" } },
            { MemberKey.Text, new MemberMetaData { Min=0, Max=255, Visible=true, Adress="0x000003", DenominationalNumberSystem="hex" } },
            { MemberKey.checkSum, new MemberMetaData { Min=0, Max=0, Visible=true, Adress="0x000018", DenominationalNumberSystem="hex" } }
        };
        #endregion

        #region Functions
        public static string getMinOfMember(MemberKey MemberKey)
        {
            MemberMetaData memberMetaData = Members[MemberKey];
            return memberMetaData.Min.ToString();
        }/* getMinOfMember */

        public static string getMaxOfMember(MemberKey MemberKey)
        {
            MemberMetaData memberMetaData = Members[MemberKey];
            return memberMetaData.Max.ToString();
        }/* getMaxOfMember */

        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            MemberMetaData memberMetaData = Members[MemberKey];
            return memberMetaData.Visible;
        }/* getVisibleOfMember */

        public string getAdressOfMember(MemberKey MemberKey)
        {
            MemberMetaData memberMetaData = Members[MemberKey];
            return memberMetaData.Adress;
        }/* getAdressOfMember */

        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            MemberMetaData memberMetaData = Members[MemberKey];
            return memberMetaData.DenominationalNumberSystem;
        }/* getDenominationalNumberSystemOfMember */

        /// <summary>
        /// Parses the text as a long and checks it against Min and Max from Members; text that is
        /// not a number returns false. Example: "300" for fieldNum gives true, and "70000" gives
        /// false because it exceeds 65535.
        /// </summary>
        public bool checkMember(string value, MemberKey MemberKey)
        {
            long tryParseHelp;

            if (long.TryParse(value, out tryParseHelp))
                if (tryParseHelp >= long.Parse(TKDSysText.getMinOfMember(MemberKey)))
                    return tryParseHelp <= long.Parse(TKDSysText.getMaxOfMember(MemberKey));

            return false;
        }/* checkMember */

        #endregion

        #region Deep-Copy
        /// <summary>
        /// MemberwiseClone copies field values, so the Text array and the unknown-bytes list are
        /// replaced with copies to keep edits to the clone away from the original. Clearing
        /// PropertyChanged keeps the original's handlers from hearing the clone's changes.
        /// </summary>
        public TKDSysText DeepClone()
        {
            TKDSysText clone = (TKDSysText)this.MemberwiseClone();
            clone.PropertyChanged = null;
            clone._Text = (byte[])_Text.Clone();
            clone.unknownBytes = new List<byte>(unknownBytes);
            return clone;
        }/* DeepClone */

        #endregion )
    }
}

/*
 * Holds one fixed record (an ident byte, a 16-bit field number, a code byte, an 8-byte Bild array
 * and a checksum) plus any trailing extra bytes, reads it from and writes it to binary streams,
 * and exposes it to a property grid. Each editable setter stores its value, then calls
 * UpdateCheckSum, which runs Export into a big-endian memory stream and keeps the negated byte
 * sum, then raises PropertyChanged. Import fills the fields while counting down a caller-owned
 * length, and reports surplus bytes through the static info-box event. MemberDic supplies
 * per-field limits and labels to the lookup methods. DeepClone copies through binary
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;

namespace SYLELIA.BASIS{
    [Serializable]
    public class TKDChar : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        public int iInternNumberOfInstance;
        /// <summary>
        /// 13 counts the 12 bytes Export writes for the fixed fields plus the checksum byte; Import
        /// compares against 12 (Length - 1).
        /// </summary>
        private const int Length = 13;

        private byte _ident;
        private UInt16 _fieldNum;
        private byte _Code;
        private byte[] _Bild;
        private byte _checkSum;
        /// <summary>
        /// Bytes beyond the fixed fields. Export writes them after Bild, so they take part in the
        /// checksum, and GetLenght counts them.
        /// </summary>
        public List<Byte> unknownBytes;

        private object tag1;
        private object tag2;

        public enum MemberKey { ident, fieldNum, Code, Bild, checkSum }
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
        /// <summary>
        /// The event is static, so every subscriber hears from all instances.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            // Copy to a temporary variable to be thread-safe.
            CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxCopy = UpdateInfoBoxEvent;
            if (UpdateInfoBoxCopy != null)
                UpdateInfoBoxCopy(_text,_linecolor,_newlinesaftertext,_linetyp);
        }
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared by all instances; the limits for Bild apply to each element, not to the array as
        /// a whole.
        /// </summary>
        private static Dictionary <MemberKey,MemberMetaData> MemberDic = new Dictionary<MemberKey,MemberMetaData>() {
				{MemberKey.ident, new MemberMetaData(){ Min=0, Max=0xFF, Visible=true, Adress="Ident (10h)", DenominationalNumberSystem="Basis16"} },
				{MemberKey.fieldNum, new MemberMetaData(){ Min=0, Max=0xFFFF, Visible=true, Adress="FieldNum (14h)", DenominationalNumberSystem="Basis16"} },
				{MemberKey.Code, new MemberMetaData(){ Min=0, Max=0xFF, Visible=true, Adress="Code (16h)", DenominationalNumberSystem="Basis16"} },
				{MemberKey.Bild, new MemberMetaData(){ Min=0, Max=0xFF, Visible=true, Adress="Bild (17h)", DenominationalNumberSystem="Basis16"} },
				{MemberKey.checkSum, new MemberMetaData(){ Min=0, Max=0xFF, Visible=true, Adress="CheckSum (1Fh)", DenominationalNumberSystem="Basis16"} },
		};

        /// <summary>
        /// The checksum stays 0 here, because no setter or UpdateCheckSum runs during construction.
        /// </summary>
        public TKDChar()
        {
            // Default ident.
            _ident	 = (byte)0xA;
            _Bild = new byte[8];
            unknownBytes = new List<Byte>();
        }

        [Browsable(false)]
        public object Tag1
        {
            get { return tag1; }
            set { tag1 = value;  RaisePropertyChanged("Tag1"); }
        }
        [Browsable(false)]
        public object Tag2
        {
            get { return tag2; }
            set { tag2 = value; RaisePropertyChanged("Tag2"); }
        }

        [Category("Struktur \"TKDChar\""),
        ReadOnly(true),
        Browsable(true),
        Description("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
        public byte Ident
        {
            get { return _ident; }
        }

        [Category("Struktur \"TKDChar\""),
        ReadOnly(false),
        Browsable(true),
        Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        public String FieldNum
        {
            // X2 gives at least two hex digits, so 0x5 reads as "05" and 0x1234 as "1234".
            get { return _fieldNum.ToString("X2"); }
            set
            {
                // The text is parsed as hex; bad digits or values above FFFF throw before anything
                // changes.
                if (Convert.ToUInt16(value, 16)==_fieldNum ) return;
                _fieldNum	 = Convert.ToUInt16(value, 16);
                UpdateCheckSum();
                RaisePropertyChanged("FieldNum");
            }
        }

        [Category("Struktur \"TKDChar\""),
        Browsable(true),
        ReadOnly(false),
        Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  ")]
        public String Code
        {
            get { return _Code.ToString("X2"); }
            set
            {
                byte dummy;
                // The first branch parses the text as hex. The later branches handle other text
                // shapes, and the final else parses it as decimal.
                if (InputCheck.InputCheckType("",value, false, InputType.uInt8))  dummy = Convert.ToByte(Convert.ToUInt16(value, 16));
                else if(InputCheck.hasAny(value, InputCheck.AllowedHexChars))
                {
                    if(InputCheck.hasNotLength(value, InputCheck.AllowedHexChars))
                    {
                        // Takes a one-byte slice from the hex bytes parsed from the text without
                        // its last two characters.
                        byte[] bytes = Help.SubArray(Help.HexStringToByteArray(Help.SubString(value, 0, value.Count() - 2)), value.Length / 2 - 2, 1);

                        if (bytes.Count() <= 1)
                            dummy = Convert.ToByte(bytes.First());
                        else
                            throw new Exception("Eingabefehler! Zu viele Bytes angegeben.");
                    }
                    else dummy = Convert.ToByte(value, 16);
                }
                else dummy = Convert.ToByte(value);

                // An unchanged value returns early, so neither the checksum update nor a notification
                // fires.
                if (dummy==_Code ) return;
                _Code	 = dummy;
                UpdateCheckSum();
                RaisePropertyChanged("Code");
            }
        }

        [Category("Struktur \"TKDChar\""),
        ReadOnly(false),
        Browsable(true),
        Description("Typ:                  unsigned 8-Bit[8]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  ")]
        public byte[] Bild
        {
            get { return _Bild; }
            set
            {
                if (value != null && value.SequenceEqual(_Bild)) return;
                if (value != null)
                {
                    // Arrays longer than 8 bytes are rejected. Shorter ones are padded with zeros
                    // to 8 bytes, so Export keeps the fixed layout.
                    if (value.Count() > _Bild.Count() || value.Count() < 0)
                        throw new Exception("Eingabefehler! Zu viele Elemente im Array angegeben.");
                    if (value.Count() < _Bild.Count())
                    {
                        byte[] padded = new byte[_Bild.Count()];
                        Array.Copy(value, padded, value.Count());
                        value = padded;
                    }
                    // A full-length array is kept by reference, so later changes to it alter this
                    // record without a notification.
                    _Bild = value;
                }
                // A null value skips assignment but still recomputes the checksum and notifies.
                UpdateCheckSum();
                RaisePropertyChanged("Bild");
            }
        }

        [Category("Struktur \"TKDChar\""),
        Browsable(true),
        ReadOnly(true),
        Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   ")]
        public String CheckSum
        {
            get { return _checkSum.ToString("X2"); }
            set
            {
                // The text is parsed as decimal, and the UpdateCheckSum call that follows
                // overwrites the stored byte with the computed sum, so the assigned value does not
                // persist.
                if (Convert.ToByte(value) == _checkSum) return;
                _checkSum	 = Convert.ToByte(value);
                UpdateCheckSum();
                RaisePropertyChanged("CheckSum");
            }
        }

        /// <summary>
        /// Writes 12 fixed bytes in field order, then any extra bytes. No checksum is written,
        /// which is what lets UpdateCheckSum sum this output.
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            // The full ident byte reaches the file, as Import reads it.
            binaryWriter.Write(_ident);
            binaryWriter.Write(_fieldNum);
            binaryWriter.Write((byte)(_Code & 0xFF));
            binaryWriter.Write(_Bild.Select(e => (byte)(e & 0xFF)).ToArray());
                 

            if (unknownBytes.Count() > 0)
            {
                binaryWriter.Write(unknownBytes.Select(e => (byte)(e & 0xFF)).ToArray());
            }
        }

        /// <summary>
        /// Counts the checksum byte as well, even though Export does not write it.
        /// </summary>
        public int GetLenght()
        {
            return Length + unknownBytes.Count();
        }
        public byte GetIdent()
        {
            return _ident;
        }

        public UInt16 GetFieldNum()
        {
            return _fieldNum;
        }
        /// <summary>
        /// Unlike the FieldNum property, this neither recomputes the checksum nor raises
        /// PropertyChanged.
        /// </summary>
        public void SetFieldNum(UInt16 fieldNum)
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
        /// Returns the live list, so callers' edits change Export output without a checksum update.
        /// </summary>
        public List<Byte> GetUnknownBytes()
        {
            return this.unknownBytes;
        }
        public void SetUnknownBytes(List<Byte> elementBytes)
        {
            // Stores a copy, so later changes to the caller's list do not reach this record. The
            // checksum is not recomputed.
            this.unknownBytes = elementBytes.ToList();
        }

        /// <summary>
        /// Writes the checksum of the current content to the given writer without storing it. The
        /// sum does not depend on byte order, so _endian does not change the result.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            MemoryStream stream = new MemoryStream();
            EndianBinaryWriter endian = new EndianBinaryWriter(_endian, stream);

            this.Export(endian);

            endian.BaseStream.Position = 0;
            int dummy1 = 0;
            int dummy2 = 0;
            for (; dummy2 < endian.BaseStream.Length; )
            {
                dummy1 += endian.BaseStream.ReadByte();
                dummy2 += 1;
            }

            
            // For example, bytes summing to 0x112 give (-0x112) & 0xFF = 0xEE, and 0x112 + 0xEE is
            // a multiple of 256.
            binaryWriter.Write((byte)((-dummy1) & 0xFF));
        }
        /// <summary>
        /// Called by every property setter; the result goes only into _checkSum.
        /// </summary>
        public void UpdateCheckSum()
        {
            MemoryStream stream = new MemoryStream();
            EndianBinaryWriter endian = new EndianBinaryWriter(EndianBitConverter.Big, stream);

            this.Export(endian);

            endian.BaseStream.Position = 0;
            int dummy1 = 0;
            int dummy2 = 0;
            for (; dummy2 < endian.BaseStream.Length; )
            {
                dummy1 += endian.BaseStream.ReadByte();
                dummy2 += 1;
            }

            // Adding this byte to the exported bytes gives a total that is 0 modulo 256.
            this._checkSum = (byte)((-dummy1) & 0xFF);
        }

        /// <summary>
        /// Reads nothing unless lenght is at least 12. The 12 field bytes are counted down from lenght,
        /// every remaining counted byte but the last, the checksum, becomes an extra byte, and the
        /// checksum is read without touching lenght.
        /// </summary>
        public void Import(EndianBinaryReader br, ref uint lenght)
        {
            // Below 12 nothing is read and the existing field values stay as they were.
            if (lenght >= Length - 1)
            {
                _ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
                _Code = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                for (int i=0; i<_Bild.Length; i++)
                {
                    // The elements are overwritten in place, so anyone holding the array from the
                    // Bild getter sees the new bytes. No PropertyChanged is raised anywhere in
                    // Import.
                    _Bild[i] = DataClasses_Help.ReadValue <byte>(br, ref lenght);
                }
                    
                // Extra bytes replace whatever unknownBytes already holds.
                if ((int)lenght > 1)
                {
                    unknownBytes.Clear();
                    // Stops at 1 so that the last counted byte is left for the checksum. With
                    // lenght 15, three bytes remain after the fields, two become extras and one is
                    // the checksum.
                    while ((int)lenght > 1)
                    {
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    }

                    if (UpdateInfoBoxEvent!=null) UpdateInfoBoxEvent("TKDChar ~ Die Zeichenlänge ist für diese Struktur ungewöhnlich! Möglicher Speicherbefehl!\nZeichenlänge: " + unknownBytes.Count.ToString() + "\nStartadresse: " + ((UInt64)br.BaseStream.Position - (UInt64)(5 + unknownBytes.Count)).ToString("X2"), System.Drawing.Color.Black, 1, CreateEvents.InformationsTyp.ERROR);
                }
                else
                {
                    unknownBytes.Clear();
                }
                // The checksum is stored as read and is not compared with the computed sum.
                _checkSum = br.ReadByte();
            }
        }

        /// <summary>
        /// Accepts only decimal text within the inclusive MemberDic limits. "300" for Code fails
        /// because 300 &gt; 255, and hex text such as "FF" fails to parse and returns false.
        /// </summary>
        public bool checkMember(string value, MemberKey MemberKey)
        {
            long dummy;
            if (long.TryParse(value, out dummy))
            {
                if (dummy >= Convert.ToInt64(TKDChar.getMinOfMember(MemberKey)))
                {
                    return dummy <= Convert.ToInt64(TKDChar.getMaxOfMember(MemberKey));
                }
            }
            return false;
        }
        public static string getMinOfMember(MemberKey MemberKey)
        {
            return TKDChar.MemberDic[MemberKey].Min.ToString();
        }
        public static string getMaxOfMember(MemberKey MemberKey)
        {
            return TKDChar.MemberDic[MemberKey].Max.ToString();
        }
        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return MemberDic[MemberKey].Visible;
        }
        public string getAdressOfMember(MemberKey MemberKey)
        {
            return MemberDic[MemberKey].Adress;
        }
        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return MemberDic[MemberKey].DenominationalNumberSystem;
        }
        private void RaisePropertyChanged(String nameofProperty)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(nameofProperty));
        }

        /// <summary>
        /// PropertyChanged is not serialized, so the clone starts with no subscribers. Tag1 and
        /// Tag2 must hold serializable objects, or Serialize throws.
        /// </summary>
        public TKDChar DeepClone()
        {
            using(MemoryStream memoryStream = new MemoryStream())     
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                    = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(memoryStream, this);
                memoryStream.Position = 0;
                return (TKDChar)formatter.Deserialize(memoryStream);
            }
        }
    }
}

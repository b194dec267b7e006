/*
 * Models a channel record with the fixed channel number 17: an ident byte, a 16-bit field number,
 * four 16-bit thresholds, five message bytes and a trailing checksum. Import fills the fields from
 * an EndianBinaryReader and keeps any surplus bytes in unknownBytes. Export writes everything
 * except the checksum, and GetCheckSum appends the checksum to a writer afterwards. Setters of the
 * four data properties recompute the checksum through UpdateCheckSum and raise PropertyChanged for
 * bound views. A static metadata table, rebuilt by each constructor, supplies min, max and
 * visibility values for checkMember and the getter methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;

namespace SYLELIA.BASIS
{
    [Serializable]
    public class TKDADChannel2 : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        public enum MemberKey { ident,  fieldNum,  Schwelle,  Message,  checkSum }

        //solange nur ein Channel pro Klasse: fester Wert
        private const int channelNo = 17;
        public int iInternNumberOfInstance;

        /// <summary>
        /// Shared by all instances; Import raises it when a record carries more bytes than the
        /// fixed layout.
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;

        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            // Copying the delegate to a local keeps a concurrent unsubscribe between the null
            // check and the call from causing a null invocation.
            CreateEvents.UpdateInfoBoxEventHandler handler = UpdateInfoBoxEvent;
            if (handler != null)
            {
                handler(_text, _linecolor, _newlinesaftertext, _linetyp);
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Der Konstruktor stellt den initialisierten Zustand dar</summary>
        public TKDADChannel2()
        {
            _ident = (Byte)channelNo;
            // The array sizes fix the layout: 1 ident + 2 field number + 4×2 thresholds + 5
            // message bytes = 16 bytes, plus 1 checksum byte.
            _Schwelle = new UInt16[4];
            _Message = new Byte[5];
            unknownBytes = new List<byte>();
            // Assigns a new dictionary to the static field on every construction, replacing the
            // previous one, so the static getMinOfMember and getMaxOfMember need at least one
            // constructed instance.
            s_metaData = new Dictionary<MemberKey, MemberMetaData>();
            // `false != false` evaluates to false, so ident is the only member marked hidden; the
            // other four evaluate to true.
            s_metaData.Add(MemberKey.ident, new MemberMetaData { Min = 0, Max = (UInt64)(255 /* 255 */), Visible = false != false, Adress = "33216", DenominationalNumberSystem = "33215" });
            s_metaData.Add(MemberKey.fieldNum, new MemberMetaData { Min = 0, Max = (UInt64)(65535 /* 65535 */), Visible = true != false, Adress = "33233", DenominationalNumberSystem = "33215" });
            s_metaData.Add(MemberKey.Schwelle, new MemberMetaData { Min = 0, Max = (UInt64)(65535 /* 65535 */), Visible = true != false, Adress = "33250", DenominationalNumberSystem = "33215" });
            s_metaData.Add(MemberKey.Message, new MemberMetaData { Min = 0, Max = (UInt64)(255 /* 255 */), Visible = true != false, Adress = "33267", DenominationalNumberSystem = "33215" });
            s_metaData.Add(MemberKey.checkSum, new MemberMetaData { Min = 0, Max = (UInt64)(255 /* 255 */), Visible = true != false, Adress = "33284", DenominationalNumberSystem = "33215" });

        }

        #region properties

        [DescriptionAttribute("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
        [Browsable(true), CategoryAttribute("Struktur \"TKDADChannel2\""), ReadOnly(true)]
        public byte Ident
        {
            // There is no setter; the value changes only in the constructor and in Import.
            get { return _ident; }
        }
        private byte _ident;


        [DescriptionAttribute("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [Browsable(true), CategoryAttribute("Struktur \"TKDADChannel2\""), ReadOnly(false)]
        public string FieldNum
        {
            get { return _fieldNum.ToHexString(); }
            set
            {
                // Recomputing and notifying happen only when the parsed value differs from the
                // stored one.
                if (value.HexToUInt16() != _fieldNum)
                {
                    _fieldNum = value.HexToUInt16();
                    UpdateCheckSum();
                    NotifyPropertyChanged("FieldNum");
                }
            }
        }
        private UInt16 _fieldNum;


        [DescriptionAttribute("Typ:                  unsigned 16-Bit[4]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [Browsable(true), CategoryAttribute("Struktur \"TKDADChannel2\""), ReadOnly(false)]
        public UInt16[] Schwelle
        {
            get { return _Schwelle; }
            set
            {
                // An equal sequence leaves the checksum and listeners untouched.
                if (value.SequenceEqual(_Schwelle)) { return; }
                if (value != null)
                {
                    // Shorter arrays are accepted and padded with zeros. The field keeps its four
                    // elements, so the record size stays 17.
                    if (value.Length > _Schwelle.Length || value.Length < 0) { throw new ArgumentException("Elementanzahl muss zwischen 0 und 4 liegen"); }
                    // Example: {1, 2} concatenated with two zeros gives {1, 2, 0, 0}.
                    _Schwelle = value.Concat(new UInt16[_Schwelle.Length - value.Length]).ToArray();
                }
                // This also runs when value is null, in which case the array itself stays
                // unchanged.
                UpdateCheckSum();
                NotifyPropertyChanged("Schwelle");
            }
        }
        private UInt16[] _Schwelle;


        [DescriptionAttribute("Typ:                  unsigned 8-Bit[5]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  ")]
        [Browsable(true), CategoryAttribute("Struktur \"TKDADChannel2\""), ReadOnly(false)]
        public byte[] Message
        {
            get { return _Message; }
            set
            {
                if (value.SequenceEqual(_Message)) { return; }
                if (value != null)
                {
                    // As with Schwelle, a shorter array is padded with zeros.
                    if (value.Length > _Message.Length || value.Length < 0) { throw new ArgumentException("Elementanzahl muss zwischen 0 und 5 liegen"); }
                    // Example: {0x41} becomes {0x41, 0, 0, 0, 0}.
                    _Message = value.Concat(new byte[_Message.Length - value.Length]).ToArray();
                }
                UpdateCheckSum();
                NotifyPropertyChanged("Message");
            }
        }
        private byte[] _Message;


        [DescriptionAttribute("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   ")]
        [Browsable(true), CategoryAttribute("Struktur \"TKDADChannel2\""), ReadOnly(true)]
        public string CheckSum
        {
            get { return _checkSum.ToHexString(); }
            set
            {
                if (value.HexToUInt8() != _checkSum)
                {
                    // The value just stored is overwritten by UpdateCheckSum, so the property
                    // always ends up holding the computed checksum rather than the entered one.
                    _checkSum = value.HexToUInt8();
                    UpdateCheckSum();
                    NotifyPropertyChanged("CheckSum");
                }
            }
        }
        private byte _checkSum;
#endregion
        #region export, import



        /// <summary>
        /// Writes the fields in record order without the checksum, which GetCheckSum supplies so
        /// that it can be computed over exactly these bytes.
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            binaryWriter.Write((byte)(_ident & 0xFF));
            binaryWriter.Write(_fieldNum);
            // The thresholds are written one by one, so they follow the writer's byte order like
            // the field number.
            foreach (UInt16 s in _Schwelle) { binaryWriter.Write(s); }
            binaryWriter.Write(_Message.Select(i => (byte)(i & 0xFF)).ToArray());
            // Surplus bytes kept from Import are written after the message, so they are covered by
            // the checksum too.
            if (unknownBytes.Count > 0)
                binaryWriter.Write(unknownBytes.Select(i => (byte)(i & 0xFF)).ToArray());
        }

        public Int32 GetLenght()
        {
            // 16 fixed data bytes plus the checksum byte, plus any surplus bytes.
            return 17 + unknownBytes.Count;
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
        /// Unlike the FieldNum property, this neither recomputes the checksum nor notifies; callers
        /// must call UpdateCheckSum themselves.
        /// </summary>
        public void SetFieldNum(UInt16 fieldNum)
        {
            _fieldNum = fieldNum;
        }

        public void SetInternNumberOfInstance(Int32 i)
        {
            iInternNumberOfInstance = i;
        }

        public Int32 GetInternNumberOfInstance()
        {
            return iInternNumberOfInstance;
        }

        /// <summary>
        /// Returns the live list, so changes made through it affect Export and GetLenght.
        /// </summary>
        public List<byte> GetUnknownBytes() { return unknownBytes; }
        /// <summary>
        /// Stores a copy, so later changes to the caller's list do not reach this record.
        /// </summary>
        public void SetUnknownBytes(List<byte> elementBytes) { unknownBytes = elementBytes.ToList<byte>(); }

        /// <summary>
        /// Exports into a scratch stream with the given byte order and writes the resulting
        /// checksum byte to binaryWriter, after whatever was written there before.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            MemoryStream ms = new System.IO.MemoryStream();
            EndianBinaryWriter bw = new EndianBinaryWriter(_endian, ms);
            Export(bw);
            bw.BaseStream.Position = 0;

            Int32 sum = 0;
            Int32 k = 0;
            while (k < bw.BaseStream.Length)

            {
                // Sums the exported bytes as unsigned values from 0 to 255.
                sum += bw.BaseStream.ReadByte();
                k += 1;
            }

            // The two's complement of the sum makes all bytes plus the checksum add up to 0 mod
            // 256; for example, a sum of 17 gives 239, and 17 + 239 = 256.
            binaryWriter.Write((byte)(-sum & 0xFF));
        }

        public void UpdateCheckSum()
        {
            MemoryStream ms = new System.IO.MemoryStream();
            // Big-endian is fixed here, but a plain byte sum does not depend on byte order, so the
            // result matches GetCheckSum with any converter.
            EndianBinaryWriter bw = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            Export(bw);
            bw.BaseStream.Position = 0;

            Int32 sum = 0;
            Int32 k = 0;
            while (k < bw.BaseStream.Length)

            {
                sum += bw.BaseStream.ReadByte();
                k += 1;
            }

            // Only the in-memory field is updated; nothing is written out.
            _checkSum = (byte)(-sum & 0xFF);
        }


        public void Import(EndianBinaryReader br, ref uint lenght)
        {
            // At least 17 bytes must remain, meaning the 16 fixed bytes and the checksum; with
            // fewer, nothing is read and all fields keep their earlier values.
            if (lenght > 16)
            {
                _ident = (byte)DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                for (Int32 i = 0; i < _Schwelle.Length; i += 1) { _Schwelle[i] = DataClasses_Help.ReadValue<ushort>(br, ref lenght); }
                for (Int32 i = 0; i < _Message.Length; i += 1) { _Message[i] = DataClasses_Help.ReadValue<byte>(br, ref lenght); }
                // After the fixed fields, a remaining count of 1 means only the checksum is left;
                // otherwise the extra bytes are collected until one byte remains.
                if (lenght != 1)
                {
                    unknownBytes.Clear();
                    while (lenght != 1)
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    if (UpdateInfoBoxEvent != null) UpdateInfoBoxEvent("Channel " + channelNo + " nicht importiert, da die Elementanzahl(49) nicht mit der eigentlichen Bytezahl(" + this + ") übereinstimmt.", System.Drawing.Color.Red, 1, CreateEvents.InformationsTyp.ERROR);
                }
                else
                { unknownBytes.Clear(); }

                // Read directly from br rather than through the helper, and stored as read without
                // being checked against the data.
                _checkSum = (byte)br.ReadByte();
            }
        }
        #endregion
        #region checks

        /// <summary>überprüft, ob die Eigenschaft (oder ein private Initialisiereung des Konstruktors einen Wert entsprechend des Metadatas hat.</summary>
        public bool checkMember(string value, MemberKey MemberKey)
        {
            // Max,Min hier nur testen, wenn es kein Array ist, ansonsten müssen die einzelnen Elemente getestet werden, was Aufwand verursacht und in den vorhandenen Datenklassen keine Verwendung scheint  
            Int64 v;
            // Int64.TryParse reads decimal text, so text containing hex letters such as "FF"
            // returns false. For fieldNum, "70000" passes the minimum of 0 but exceeds 65535, so
            // the result is false.
            if (Int64.TryParse(value, out v))
            {
                // Test auf Sollmin
                if (v >= Int64.Parse(getMinOfMember(MemberKey)))
                {
                    return (v > Int64.Parse(getMaxOfMember(MemberKey))) == false;
                }
            }
            return false;
        }

        public static string getMinOfMember(MemberKey MemberKey)
        {
            // Min and Max are returned as decimal strings, which checkMember parses back to Int64.
            return s_metaData[MemberKey].Min.ToString();

        }
        public static string getMaxOfMember(MemberKey MemberKey)
        {
            return s_metaData[MemberKey].Max.ToString();
        }
        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return s_metaData[MemberKey].Visible;
        }
        public string getAdressOfMember(MemberKey MemberKey)
        {
            return s_metaData[MemberKey].Adress;
        }
        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return s_metaData[MemberKey].DenominationalNumberSystem;
        }

        #endregion

        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Round-trips through BinaryFormatter, which copies the arrays and unknownBytes;
        /// PropertyChanged is NonSerialized, so the clone starts without subscribers, and the
        /// static event and metadata are not part of the copy.
        /// </summary>
        public TKDADChannel2 DeepClone()
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, this);
                ms.Position = 0;
                return (TKDADChannel2)formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// Holds the bytes found between the message and the checksum on import; they are exported
        /// again and counted by GetLenght.
        /// </summary>
        public List<byte> unknownBytes;

        /// <summary>
        /// Arbitrary caller data hidden from the property grid; since DeepClone serializes the
        /// instance, the objects stored here must be serializable or cloning throws.
        /// </summary>
        [Browsable(false)]
        public object Tag1
        {
            get { return tag1; }
            set { tag1 = value; NotifyPropertyChanged("Tag1"); }
        }
        private object tag1;
        [Browsable(false)]
        public object Tag2
        {
            get { return tag2; }
            set { tag2 = value; NotifyPropertyChanged("Tag2"); }
        }
        private object tag2;
        private static Dictionary<MemberKey, MemberMetaData> s_metaData;
    }
}

/*
 * Holds one fixed-layout calibration record of unsigned and signed 16-bit fields, exposes them to
 * a property grid as editable strings, and converts the record to and from a binary stream. Every
 * property setter that changes a value recomputes the checksum from the exported bytes and then
 * raises PropertyChanged, so the stored checksum follows the current field values. Import reads
 * the fields in the same order that Export writes them, keeps any trailing bytes in unknownBytes,
 * and reads the checksum byte last. Range, visibility and address metadata for each member is held
 * in a static dictionary that the constructor fills.
 */
using App2;
namespace SYLELIA.BASIS
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.ComponentModel;
    using System.Windows.Forms.Design;
    using System.Globalization;

    /// <summary>
    /// Serializable so that DeepClone can copy it with BinaryFormatter; every field that is not
    /// marked NonSerialized, including the tag objects, must be serializable too.
    /// </summary>
    [Serializable]
    public class TKDCalibration : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        /// <summary>
        /// Instance counter set from outside through SetInternNumberOfInstance; Import uses it only
        /// in the message it reports for unknown bytes.
        /// </summary>
        public int iInternNumberOfInstance;

        private Byte _ident;
        private UInt16 _fieldNum;
        private UInt16 _BatteryVoltage;
        private Int16 _Temperature;
        private Int16 _LuftSensOffset;
        private UInt16 _LuftSensFactor;
        private Byte _checkSum;

        /// <summary>
        /// Bytes found after the known fields during Import; Export writes them back after those
        /// fields, and GetLenght counts them.
        /// </summary>
        public List<Byte> unknownBytes;

        private object tag1;
        private object tag2;

        /// <summary>
        /// Static and shared by all instances, yet rebuilt by each constructor call. The static
        /// getters below therefore throw until at least one instance has been constructed.
        /// </summary>
        private static Dictionary<MemberKey, MemberMetaData> memberMetaData;

        /// <summary>
        /// NonSerialized, so subscribers are neither serialized nor carried into a DeepClone copy.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
        /// <summary>
        /// Copies the static event into a local first, so a subscriber that leaves between the null
        /// check and the call cannot cause a NullReferenceException.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            CreateEvents.UpdateInfoBoxEventHandler handler = UpdateInfoBoxEvent;
            if (handler != null)
            {
                handler(_text, _linecolor, _newlinesaftertext, _linetyp);
            }
        }



        /// <summary>
        /// Sets the ident and an empty unknownBytes list, then repopulates the shared metadata
        /// table with one entry per member, all read from the resource tables. Because Add is used,
        /// duplicate keys coming from the resources would throw ArgumentException.
        /// </summary>
        public TKDCalibration()
        {
            _ident = (byte)BinaryResources.ReadInt32(11528);
            unknownBytes = new List<byte>();
            memberMetaData = new Dictionary<MemberKey, MemberMetaData>();
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11532), new MemberMetaData() { Min = BinaryResources.ReadInt32(11536), Max = (ulong)BinaryResources.ReadInt32(11540), Visible = BinaryResources.ReadInt32(11544) != 0, Adress = StringResources.ReadString(34470), DenominationalNumberSystem = StringResources.ReadString(33215) });
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11548), new MemberMetaData() { Min = BinaryResources.ReadInt32(11552), Max = (ulong)BinaryResources.ReadInt32(11556), Visible = BinaryResources.ReadInt32(11560) != 0, Adress = StringResources.ReadString(34487), DenominationalNumberSystem = StringResources.ReadString(33215) });
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11564), new MemberMetaData() { Min = BinaryResources.ReadInt32(11568), Max = (ulong)BinaryResources.ReadInt32(11572), Visible = BinaryResources.ReadInt32(11576) != 0, Adress = StringResources.ReadString(34504), DenominationalNumberSystem = StringResources.ReadString(33215) });
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11580), new MemberMetaData() { Min = BinaryResources.ReadInt32(11584), Max = (ulong)BinaryResources.ReadInt32(11588), Visible = BinaryResources.ReadInt32(11592) != 0, Adress = StringResources.ReadString(34521), DenominationalNumberSystem = StringResources.ReadString(33215) });
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11596), new MemberMetaData() { Min = BinaryResources.ReadInt32(11600), Max = (ulong)BinaryResources.ReadInt32(11604), Visible = BinaryResources.ReadInt32(11608) != 0, Adress = StringResources.ReadString(34538), DenominationalNumberSystem = StringResources.ReadString(33215) });
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11612), new MemberMetaData() { Min = BinaryResources.ReadInt32(11616), Max = (ulong)BinaryResources.ReadInt32(11620), Visible = BinaryResources.ReadInt32(11624) != 0, Adress = StringResources.ReadString(34555), DenominationalNumberSystem = StringResources.ReadString(33215) });
            memberMetaData.Add((MemberKey)BinaryResources.ReadInt32(11628), new MemberMetaData() { Min = BinaryResources.ReadInt32(11632), Max = (ulong)BinaryResources.ReadInt32(11636), Visible = BinaryResources.ReadInt32(11640) != 0, Adress = StringResources.ReadString(34572), DenominationalNumberSystem = StringResources.ReadString(33215) });
        }




        /// <summary>
        /// A free slot for caller data, hidden from the property grid; setting it raises a change
        /// notification but leaves the checksum alone.
        /// </summary>
        [Browsable(false)]
        public object Tag1
        {
            get
            {
                return tag1;
            }
            set
            {
                tag1 = value;
                OnMemberChanged(StringResources.ReadString(32420));
            }
        }

        [Browsable(false)]
        public object Tag2
        {
            get
            {
                return tag2;
            }
            set
            {
                tag2 = value;
                OnMemberChanged(StringResources.ReadString(32429));
            }
        }

        /// <summary>
        /// Read-only; only the constructor and Import assign the ident.
        /// </summary>
        [Category("Struktur \"TKDCalibration\""), Browsable(true), ReadOnly(true), Description("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
        public byte Ident
        {
            get
            {
                return _ident;
            }
        }

        /// <summary>
        /// Exposed as a string so the grid can edit it. Convert.ToUInt16 accepts only decimal text:
        /// "300" stores 300, while "70000" throws OverflowException before anything changes. An
        /// unchanged value returns early, so neither the checksum nor the event fires.
        /// </summary>
        [ReadOnly(false), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  "), Category("Struktur \"TKDCalibration\""), Browsable(true)]
        public String FieldNum
        {
            get
            {
                return Convert.ToString(this._fieldNum);
            }
            set
            {
                if (Convert.ToUInt16(value) == this._fieldNum)
                    return;
                this._fieldNum = Convert.ToUInt16(value);
                this.UpdateCheckSum();
                this.OnMemberChanged("FieldNum");
            }
        }

        /// <summary>
        /// Accepts three input forms. Text that begins with a prefix from the string resources is
        /// parsed as hex after the prefix characters are removed. Text wrapped on both sides in a
        /// delimiter string yields the ASCII code of its single inner character, and more bytes
        /// than the allowed count throw. Anything else is parsed as decimal.
        /// </summary>
        [ReadOnly(false), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  "), Category("Struktur \"TKDCalibration\""), Browsable(true)]
        public String BatteryVoltage
        {
            get
            {
                return Convert.ToString(this._BatteryVoltage);
            }
            set
            {
                UInt16 to_copy;
                if (value.StartsWith(StringResources.ReadString(32455), BinaryResources.ReadInt32(11368) != 0, CultureInfo.InvariantCulture))
                    to_copy = UInt16.Parse(value.Remove(BinaryResources.ReadInt32(11372), BinaryResources.ReadInt32(11376)), NumberStyles.HexNumber);
                else
                {
                    if (value.StartsWith(StringResources.ReadString(32460)) && value.EndsWith(StringResources.ReadString(32460)))
                    {
                        // Strips the leading delimiter and then the trailing one. The trailing
                        // index is computed from the original string's length, so the offsets must
                        // match the length of the delimiter.
                        byte[] bytes = Encoding.ASCII.GetBytes(value.Remove(BinaryResources.ReadInt32(11384), BinaryResources.ReadInt32(11388)).Remove(value.Length - BinaryResources.ReadInt32(11392), BinaryResources.ReadInt32(11396)));
                        if (bytes.Count() > BinaryResources.ReadInt32(11400))
                            throw new Exception(StringResources.ReadString(32463));
                        // Only the first byte is used; empty content would make First throw
                        // InvalidOperationException.
                        to_copy = Convert.ToUInt16(bytes.First());
                    }
                    else
                        to_copy = Convert.ToUInt16(value);
                }

                if (to_copy == _BatteryVoltage) return;
                _BatteryVoltage = to_copy;
                this.UpdateCheckSum();
                OnMemberChanged("BatteryVoltage");
            }
        }

        /// <summary>
        /// Signed: Convert.ToInt16 accepts "-40" and throws OverflowException for values outside
        /// -32768..32767.
        /// </summary>
        [ReadOnly(false), Description("Typ:                  signed 16-Bit\nStellenwert:       Basis16\nBeschreibung:  "), Category("Struktur \"TKDCalibration\""), Browsable(true)]
        public String Temperature
        {
            get
            {
                return Convert.ToString(this._Temperature);
            }
            set
            {
                if (Convert.ToInt16(value) == this._Temperature)
                    return;
                this._Temperature = Convert.ToInt16(value);
                this.UpdateCheckSum();
                OnMemberChanged("Temperature");
            }
        }

        [ReadOnly(false), Description("Typ:                  signed 16-Bit\nStellenwert:       Basis16\nBeschreibung:  "), Category("Struktur \"TKDCalibration\""), Browsable(true)]
        public String LuftSensOffset
        {
            get
            {
                return Convert.ToString(this._LuftSensOffset);
            }
            set
            {
                if (Convert.ToInt16(value) == this._LuftSensOffset)
                    return;
                this._LuftSensOffset = Convert.ToInt16(value);
                this.UpdateCheckSum();
                OnMemberChanged("LuftSensOffset");
            }
        }

        /// <summary>
        /// Uses the same three input forms as BatteryVoltage: prefixed hex, a single delimited
        /// character, or decimal.
        /// </summary>
        [ReadOnly(false), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  "), Category("Struktur \"TKDCalibration\""), Browsable(true)]
        public String LuftSensFactor
        {
            get
            {
                return Convert.ToString(this._LuftSensFactor);
            }
            set
            {
                UInt16 to_copy;
                if (value.StartsWith(StringResources.ReadString(32455), BinaryResources.ReadInt32(11404) != 0, CultureInfo.InvariantCulture))
                    to_copy = UInt16.Parse(value.Remove(BinaryResources.ReadInt32(11408), BinaryResources.ReadInt32(11412)), NumberStyles.HexNumber);
                else
                {
                    if (value.StartsWith(StringResources.ReadString(32460)) && value.EndsWith(StringResources.ReadString(32460)))
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(value.Remove(BinaryResources.ReadInt32(11420), BinaryResources.ReadInt32(11424)).Remove(value.Length - BinaryResources.ReadInt32(11428), BinaryResources.ReadInt32(11432)));
                        if (bytes.Count() > BinaryResources.ReadInt32(11436))
                            throw new Exception(StringResources.ReadString(32463));
                        to_copy = Convert.ToUInt16(bytes.First());
                    }
                    else
                        to_copy = Convert.ToUInt16(value);
                }

                if (to_copy == _LuftSensFactor) return;
                _LuftSensFactor = to_copy;
                this.UpdateCheckSum();
                OnMemberChanged("LuftSensFactor");
            }
        }

        /// <summary>
        /// Shown read-only in the grid. The setter stores the byte and then calls UpdateCheckSum,
        /// which recomputes _checkSum from the exported fields.
        /// </summary>
        [ReadOnly(true), Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   "), Category("Struktur \"TKDCalibration\""), Browsable(true)]
        public String CheckSum
        {
            get
            {
                return Convert.ToString(this._checkSum);
            }
            set
            {
                if (Convert.ToByte(value) == this._checkSum)
                    return;
                this._checkSum = Convert.ToByte(value);
                this.UpdateCheckSum();
                OnMemberChanged("CheckSum");
            }
        }



        public void Export(EndianBinaryWriter binaryWriter)
        {
            binaryWriter.Write((byte)(_ident & (byte)BinaryResources.ReadInt32(11440)));
            binaryWriter.Write(_fieldNum);
            binaryWriter.Write(_BatteryVoltage);
            binaryWriter.Write(_Temperature);
            binaryWriter.Write(_LuftSensOffset);
            binaryWriter.Write(_LuftSensFactor);

            // Trailing bytes are written only when their count exceeds a resource threshold, and
            // each byte is masked before it is written.
            if (unknownBytes.Count > BinaryResources.ReadInt32(11444))
                binaryWriter.Write((unknownBytes.Select(b => (byte)(b & (byte)BinaryResources.ReadInt32(11524))).ToArray<byte>()));
        }
        /// <summary>
        /// A fixed length from the resources plus one for each unknown byte.
        /// </summary>
        public int GetLenght()
        {
            return BinaryResources.ReadInt32(11448) + unknownBytes.Count;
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
        /// Unlike the FieldNum property, this neither recomputes the checksum nor raises
        /// PropertyChanged.
        /// </summary>
        public void SetFieldNum(ushort fieldNum)
        {
            this._fieldNum = fieldNum;
        }
        public void SetInternNumberOfInstance(int i)
        {
            this.iInternNumberOfInstance = i;
        }
        public int GetInternNumberOfInstance()
        {

            return this.iInternNumberOfInstance;

        }


        /// <summary>
        /// Returns the live list, so changes made by the caller affect later Export output and
        /// GetLenght.
        /// </summary>
        public List<Byte> GetUnknownBytes()
        {
            return unknownBytes;
        }

        /// <summary>
        /// ToList stores a copy, so later changes to the caller's list do not reach this object; a
        /// null argument throws ArgumentNullException.
        /// </summary>
        public void SetUnknownBytes(List<byte> elementBytes)
        {
            unknownBytes = elementBytes.ToList<byte>();

        }



        /// <summary>
        /// Exports into a scratch stream using the caller's byte order, sums the bytes from a start
        /// position, and writes the negated, masked sum to the caller's writer. A byte sum does not
        /// depend on byte order, since each 16-bit value adds the same two bytes in either order,
        /// so the result matches UpdateCheckSum for the same field values.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            MemoryStream _targetStream = new MemoryStream();
            EndianBinaryWriter _binaryWriter = new EndianBinaryWriter(_endian, _targetStream);
            this.Export(_binaryWriter);
            // Export leaves the stream positioned at its end, so the position must be reset before
            // the bytes can be read back.
            _binaryWriter.BaseStream.Position = BinaryResources.ReadInt32(11452);
            int _value = BinaryResources.ReadInt32(11456);
            // The counter only bounds the loop; each pass reads the next byte in the stream.
            for (int i = BinaryResources.ReadInt32(11460); i < _binaryWriter.BaseStream.Length; i += BinaryResources.ReadInt32(11464))
            {
                _value += _binaryWriter.BaseStream.ReadByte();
            }

            binaryWriter.Write((byte)(-_value & BinaryResources.ReadInt32(11468)));
        }


        /// <summary>
        /// Performs the same computation as GetCheckSum but in little-endian order, and stores the
        /// result in _checkSum instead of writing it. The setters call it after changing their
        /// field so the checksum reflects the new value.
        /// </summary>
        public void UpdateCheckSum()
        {
            MemoryStream _targetStream = new MemoryStream();
            EndianBinaryWriter _binaryWriter = new EndianBinaryWriter(EndianBitConverter.Little, _targetStream);
            this.Export(_binaryWriter);
            _binaryWriter.BaseStream.Position = BinaryResources.ReadInt32(11472);
            int _value = BinaryResources.ReadInt32(11476);
            for (int i = BinaryResources.ReadInt32(11480); i < _binaryWriter.BaseStream.Length; i += BinaryResources.ReadInt32(11484))
            {
                _value += _binaryWriter.BaseStream.ReadByte();
            }
            _checkSum = (Byte)(-_value & BinaryResources.ReadInt32(11488));
        }
        /// <summary>
        /// Reads only when the remaining length exceeds a resource threshold. Each ReadValue call
        /// receives lenght by reference, and the field order must mirror Export.
        /// </summary>
        public void Import(EndianBinaryReader br, ref uint lenght)
        {
            if (lenght > (UInt32)BinaryResources.ReadInt32(11492))
            {
                _ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                _BatteryVoltage = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                _Temperature = DataClasses_Help.ReadValue<short>(br, ref lenght);
                _LuftSensOffset = DataClasses_Help.ReadValue<short>(br, ref lenght);
                _LuftSensFactor = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                if (lenght != BinaryResources.ReadInt32(11496))
                {
                    // Keeps reading single bytes until lenght reaches a resource value, so the
                    // loop ends only if each ReadValue call changes lenght. The bytes are appended
                    // to the existing list.
                    while (lenght != BinaryResources.ReadInt32(11500))
                    {
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    }

                    // Reports the unknown object and its instance number to any info box listener.
                    if (UpdateInfoBoxEvent != null)
                        UpdateInfoBoxEvent($"Es wurde das unbekannte Objekt ({this.GetType().ToString()}) Instanz: {this.GetInternNumberOfInstance()} mit den Bytes",
                                           System.Drawing.Color.DarkOrange, (byte)BinaryResources.ReadInt32(11504), CreateEvents.InformationsTyp.INFO);
                }
                else
                {
                    unknownBytes.Clear();
                }
                // Read directly from the reader, so lenght does not account for this byte.
                _checkSum = br.ReadByte();
            }

        }






        /// <summary>
        /// Parses value as an invariant integer and checks it against the member's Min and Max,
        /// which are read back from their string form. With bounds 10 and 20, "15" returns true,
        /// "25" returns false, and "abc" fails the parse and returns false. A key missing from the
        /// table throws KeyNotFoundException.
        /// </summary>
        public bool checkMember(String value, MemberKey MemberKey)
        {
            long to_checkValue;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out to_checkValue))
            {
                if (to_checkValue >= Convert.ToInt64(getMinOfMember(MemberKey)))
                    if (to_checkValue <= Convert.ToInt64(getMaxOfMember(MemberKey)))
                        return true;
                return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Static, so it reads the table that the most recently constructed instance built.
        /// </summary>
        public static String getMinOfMember(MemberKey MemberKey)
        {
            return memberMetaData[MemberKey].Min.ToString();
        }


        public static String getMaxOfMember(MemberKey MemberKey)
        {
            return memberMetaData[MemberKey].Max.ToString();
        }


        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return memberMetaData[MemberKey].Visible;
        }


        public String getAdressOfMember(MemberKey MemberKey)
        {
            return memberMetaData[MemberKey].Adress;
        }


        public String getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return memberMetaData[MemberKey].DenominationalNumberSystem;
        }

        /// <summary>
        /// The order of the members matches the field order in Export and Import; the keys
        /// themselves come from the resources when the table is built.
        /// </summary>
        public enum MemberKey { ident, fieldNum, BatteryVoltage, Temperature, LuftSensOffset, LuftSensFactor, checkSum }


        /// <summary>
        /// Used by the setters after they store their value and update the checksum, so listeners
        /// see the new checksum as well.
        /// </summary>
        private void OnMemberChanged(String propertyName)
        {

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }

        /// <summary>
        /// Makes a full copy through a BinaryFormatter round trip in memory. Event subscribers are
        /// not copied, and the stream is disposed even if serialization throws.
        /// </summary>
        public TKDCalibration DeepClone()
        {
            MemoryStream stream = null;
            try
            {
                // Initialize the stream.
                stream = new MemoryStream();
                // Initialize the formatter.
                BinaryFormatter formatter = new BinaryFormatter();
                // Serialize the object into the stream.
                formatter.Serialize(stream, this);
                // The stream is seeked back to a resource-defined position before deserializing,
                // because Serialize leaves it at the end.
                stream.Seek((long)BinaryResources.ReadInt32(11520), SeekOrigin.Begin);
                // Deserialize from the stream and return the deep clone.
                return (TKDCalibration)formatter.Deserialize(stream);
            }
            finally
            {
                // Tidy up.
                if (stream != null)
                    stream.Dispose();
            }
        }

    }
}

using System.Linq;
using System.Text;
using System.ComponentModel;
using System;
using System.Resources;
using System.Xml.Serialization;
using System.Windows;
using System.IO;
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Globalization;

using SYLELIA.NW;
namespace SYLELIA.NW
{
    #region Classes
    #region TKD_CAN_DICT_ENTRY
    /***********************************************************************************
    ***********************************************************************************/
    /// <summary>
    /// Eintrag im Dictionary
    /// </summary>
    [System.SerializableAttribute()]
    public class TKD_CAN_DICT_ENTRY : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        #region Variable
        /// <summary>
        /// definierte DataClass-Länge
        /// </summary>
        public const int LENGHT = 60;

        /// <summary>
        /// <seealso cref="UpdateInfoBoxEventHandler"/>
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;

        /// <summary>
        /// <seealso cref="UpdateInfoBoxEventHandler"/>
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            // Sending is skipped when no handler is attached.
            if (UpdateInfoBoxEvent != null)
                UpdateInfoBoxEvent(_text, _linecolor, _newlinesaftertext, _linetyp);
        }

        /// <summary>
        /// <seealso cref="PropertyChangedEventHandler"/>
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set and read through SetInternNumberOfInstance and GetInternNumberOfInstance, and copied
        /// by DeepClone. It does not take part in Export or the checksum.
        /// </summary>
        public int iInternNumberOfInstance;
        /// <summary>
        /// Tag1, welche auf die Objekte gelegt werden kann, hauptsächlich benutzt zur Unterscheidungen der Zugriffe 
        /// bei der Menüleiste "Elemente von Environment mit dem Ziel nach TKD verwalten"
        /// </summary>
        private object tag1;
        /// <summary>
        /// Tag2, welche auf die Objekte gelegt werden kann
        /// </summary>
        private object tag2;

        /// <summary>
        /// Identnummer des Eintrages
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "Ident".
        /// </summary>
        private ushort _ident;

        /// <summary>
        /// Reihenfolge des Eintrages 
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "FieldNum".
        /// </summary>
        private ushort _fieldNum;

        /// <summary>
        /// Index des Eintrages
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "Idx".
        /// </summary>
        private ushort _idx;

        /// <summary>
        /// Subindex des Eintrages
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "SubIdx".
        /// </summary>
        private byte _subIdx;

        /// <summary>
        /// für die Zukunft bestimmt
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "Len".
        /// </summary>
        private byte _len;

        /// <summary>
        /// Code-Daten
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "Data".
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// reserviert
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "ReserveByte_1".
        /// </summary>
        private byte _reserveByte_1;

        /// <summary>
        /// Prüfsumme
        /// deklariert als private Variable, die öffentliche Deklaration erfolgt über die Property "CheckSum".
        /// </summary>
        private byte _checkSum;

        /// <summary>
        /// diese Bytes können beim lesen aus einem Byte-Array in diese Variable gelangen.
        /// Grund? : Somit das nicht bekannte Bytes die im Byte-Array enthalten sind verloren gehen.<br/>
        /// <para>
        /// (Manchmal ist mehr im Byte-Array als in die Struktur bzw. DataClass hereinpasst ) 
        /// Über die Nicht verwendeten Bytes kann ich nichts weiß sagen. ( ich vermute mal das man Zukünftig vllt. gebraucht)
        /// </para>
        /// </summary>
        public List<Byte> unknownBytes;

        /// <summary>
        /// Meta-Daten der Member
        /// </summary>
        private static Dictionary<MemberKey, MemberMetaData> _Dict_Of_Member_MetaData;
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public TKD_CAN_DICT_ENTRY()
        {
            // New entries start with ident 99; Ident is read-only in the grid, so only Import
            // changes it.
            _ident = 99;
            // Import and Export rely on this fixed size of 50 data bytes.
            _data = new byte[50];
            unknownBytes = new List<byte>();

            ///
            /// setzt die Meta-Data, beim erstellen des Objektes
            /// 
            _Dict_Of_Member_MetaData = new Dictionary<MemberKey, MemberMetaData>();
            // The dictionary is static but rebuilt by every constructor call. The static
            // getMinOfMember and getMaxOfMember therefore need at least one instance to have been
            // created.
            _Dict_Of_Member_MetaData.Add(MemberKey.ident, new MemberMetaData() { Min = 0x0000, Max = 0xFFFF, Visible = false, Adress = Resources.ref_Ident, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            _Dict_Of_Member_MetaData.Add(MemberKey.fieldNum, new MemberMetaData() { Min = 0x0000, Max = 0xFFFF, Visible = true, Adress = Resources.ref_FieldNum, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            _Dict_Of_Member_MetaData.Add(MemberKey.idx, new MemberMetaData() { Min = 0x0000, Max = 0xFFFF, Visible = true, Adress = Resources.ref_Idx1, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            _Dict_Of_Member_MetaData.Add(MemberKey.subIdx, new MemberMetaData() { Min = 0x00, Max = 0xFF, Visible = true, Adress = Resources.ref_SubIdx1, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            _Dict_Of_Member_MetaData.Add(MemberKey.len, new MemberMetaData() { Min = 0x00, Max = 0xFF, Visible = true, Adress = Resources.ref_Len1, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            _Dict_Of_Member_MetaData.Add(MemberKey.data, new MemberMetaData() { Min = 0x00, Max = 0xFF, Visible = true, Adress = Resources.ref_Data1, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            // The reserve byte is limited to 0..0, so checkMember accepts only zero for it.
            _Dict_Of_Member_MetaData.Add(MemberKey.reserveByte_1, new MemberMetaData() { Min = 0x00, Max = 0x00, Visible = true, Adress = Resources.ref_ReserveByte_12, DenominationalNumberSystem = Resources.Systeme_Basis16 });
            // The checksum has no Min or Max, since it is computed and not entered.
            _Dict_Of_Member_MetaData.Add(MemberKey.checkSum, new MemberMetaData() { Min = null, Max = null, Visible = true, Adress = Resources.ref_CheckSum1, DenominationalNumberSystem = Resources.Systeme_Basis16 });

        }
        #endregion

        #region Tags
        #region Tag1
        /// <summary>
        /// Varaibale tag zugriff<br/>
        /// &lt;remarks>Der PropertyChangedEventHandler beinhaltet ein Namen (welche Property verändert wurde und via XAML abonniert werden kann.)&lt;/remarks>
        /// &lt;see cref="PropertyChangedEventHandler(),PropertyChanged()"/>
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
                // The tags are outside the checksum, so only a change notification follows.
                NotifyPropertyChanged("Tag1");
            }
        }
        #endregion

        #region Tag2
        /// <summary>
        /// Varaibale tag zugriff<br/>
        /// &lt;remarks>Der PropertyChangedEventHandler beinhaltet ein Namen (welche Property verändert wurde und via XAML abonniert werden kann.)&lt;/remarks>
        /// &lt;see cref="PropertyChangedEventHandler(),PropertyChanged()"/>
        /// </summary>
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
                NotifyPropertyChanged("Tag2");
            }
        }
        #endregion
        #endregion

        #region Properties
        #region Ident
        /// <summary>
        /// Property
        /// </summary>
		[Browsable(true),
        ReadOnly(true), 
		Description("Typ:                  unsigned 16-Bit\nBeschreibung:  "), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")]
            public UInt16 Ident
        {
            get
            {
                return _ident;
            }
        }
        #endregion
        #region FieldNum
        /// <summary>
        /// Property
        /// </summary>
		[Browsable(true),
        ReadOnly(false), 
		Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  "), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")]
            public String FieldNum
        {
            get
            {
                return _fieldNum.ToString();
            }
            set
            {
                // Only decimal input is parsed here, with no hex or character prefix as in Idx;
                // values above 65535 throw.
                if (Convert.ToUInt16(value) == _fieldNum)
                    return;
                _fieldNum = Convert.ToUInt16(value);
                this.UpdateCheckSum();
                NotifyPropertyChanged("FieldNum");
            }
        }
        #endregion
        #region Idx
        /// <summary>
        /// Property
        /// </summary>
		[Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  "), 
        Browsable(true), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")
        , ReadOnly(false)]
            public String Idx
        {
            get
            {
                return _idx.ToString();
            }
            set
            {
                UInt16 result;
                // The hex prefix is matched ignoring case, and Remove(0, 2) assumes it is two
                // characters long. Values outside 0..FFFF throw from ushort.Parse.
                if (value.StartsWith(Resources.ElTyp_Hex, true, CultureInfo.InvariantCulture))
                    result = ushort.Parse(value.Remove(0, 2), NumberStyles.AllowHexSpecifier);
                else if (value.Contains(Resources.ElTyp_Dec))
                {
                    if (value.EndsWith(Resources.ElTyp_Dec))
                    {
                        // First two characters are dropped. After that the string is Length-2
                        // long, so index Length-3 is its last character, which is also dropped.
                        // What remains is turned into ASCII codes, and the code of its first
                        // character becomes the value.
                        byte[] newConvert = Encoding.ASCII.GetBytes(value.Remove(0, 2).Remove(value.Length - 3, 1));
                        // One or two characters are accepted, but only the first one's ASCII code
                        // is used; longer input throws.
                        if (newConvert.Count() <= 2)
                            result = Convert.ToUInt16(newConvert.First());
                        else
                            throw new Exception(Resources.Error_Input_Dialog03);
                    }
                    else
                        result = Convert.ToUInt16(value);
                }
                else
                    result = Convert.ToUInt16(value);

                // An unchanged value returns early, so neither the checksum update nor the change
                // notification happens.
                if (result == _idx)
                    return;
                _idx = result;
                this.UpdateCheckSum();
                NotifyPropertyChanged("Idx");
            }
        }
        #endregion
        #region SubIdx
        /// <summary>
        /// Property
        /// </summary>
		[Browsable(true),
        ReadOnly(false), 
		Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  "), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")]
            public String SubIdx
        {
            get
            {
                return _subIdx.ToString();
            }
            set
            {
                byte result;
                if (value.StartsWith(Resources.ElTyp_Hex, true, CultureInfo.InvariantCulture))
                    result = byte.Parse(value.Remove(0, 2), NumberStyles.AllowHexSpecifier);
                else if (value.Contains(Resources.ElTyp_Dec))
                {
                    if (value.EndsWith(Resources.ElTyp_Dec))
                    {
                        // Same stripping as in Idx: two leading characters and the last one are
                        // removed, and the ASCII code of the first remaining character is used.
                        byte[] newConvert = Encoding.ASCII.GetBytes(value.Remove(0, 2).Remove(value.Length - 3, 1));
                        if (newConvert.Count() <= 2)
                            result = Convert.ToByte(newConvert.First());
                        else
                            throw new Exception(Resources.Error_Input_Dialog03);
                    }
                    else
                        result = Convert.ToByte(value);
                }
                else
                    result = Convert.ToByte(value);

                if (result == _subIdx)
                    return;
                _subIdx = result;
                this.UpdateCheckSum();
                NotifyPropertyChanged("SubIdx");
            }
        }
        #endregion
        #region Len
        /// <summary>
        /// Property
        /// </summary>
		[Browsable(true),
        ReadOnly(false), 
		Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  "), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")]
            public String Len
        {
            get
            {
                return _len.ToString();
            }
            set
            {
                byte result;
                if (value.StartsWith(Resources.ElTyp_Hex, true, CultureInfo.InvariantCulture))
                    result = byte.Parse(value.Remove(0, 2), NumberStyles.AllowHexSpecifier);
                else if (value.Contains(Resources.ElTyp_Dec))
                {
                    if (value.EndsWith(Resources.ElTyp_Dec))
                    {
                        // Same stripping as in Idx: two leading characters and the last one are
                        // removed, and the ASCII code of the first remaining character is used.
                        byte[] newConvert = Encoding.ASCII.GetBytes(value.Remove(0, 2).Remove(value.Length - 3, 1));
                        if (newConvert.Count() <= 2)
                            result = Convert.ToByte(newConvert.First());
                        else
                            throw new Exception(Resources.Error_Input_Dialog03);
                    }
                    else
                        result = Convert.ToByte(value);
                }
                else
                    result = Convert.ToByte(value);

                if (result == _len)
                    return;
                _len = result;
                this.UpdateCheckSum();
                NotifyPropertyChanged("Len");
            }
        }
        #endregion
        #region Data
        /// <summary>
        /// Property
        /// </summary>
		[Browsable(true),
        ReadOnly(false), 
		Description("Typ:                  unsigned 8-Bit[50]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  "), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")]
        public Byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                // A null value skips the comparison and leaves _data unchanged, but the checksum
                // is still recomputed and the change still notified.
                if (value != null && value.SequenceEqual(_data))
                    return;
                if (value != null)
                {
                    // Arrays longer than the current one are rejected. Shorter ones are accepted
                    // and padded with zeros to the current length, so the record layout stays fixed.
                    if (value.Count() > _data.Count() || value.Count() < 0)
                        throw new Exception(Resources.TKD_CAN_DICT_ENTRY_Data_OverCount);
                    if (value.Count() < _data.Count())
                    {
                        byte[] padded = new byte[_data.Count()];
                        Array.Copy(value, padded, value.Count());
                        value = padded;
                    }
                    // A full-length array from the caller is stored, not copied, so later changes
                    // to it bypass the checksum update.
                    _data = value;
                }
                this.UpdateCheckSum();
                NotifyPropertyChanged("Data");
            }
        }
        #endregion
        #region ReserveByte_1
        /// <summary>
        /// Property
        /// </summary>
		[Browsable(true),
        ReadOnly(false), 
		Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 0\nBeschreibung:  "), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")]
            public String ReserveByte_1
        {
            get
            {
                return _reserveByte_1.ToString();
            }
            set
            {
                byte result;
                if (value.StartsWith(Resources.ElTyp_Hex, true, CultureInfo.InvariantCulture))
                    result = byte.Parse(value.Remove(0, 2), NumberStyles.AllowHexSpecifier);
                else if (value.Contains(Resources.ElTyp_Dec))
                {
                    if (value.EndsWith(Resources.ElTyp_Dec))
                    {
                        // Same stripping as in Idx: two leading characters and the last one are
                        // removed, and the ASCII code of the first remaining character is used.
                        byte[] newConvert = Encoding.ASCII.GetBytes(value.Remove(0, 2).Remove(value.Length - 3, 1));
                        if (newConvert.Count() <= 2)
                            result = Convert.ToByte(newConvert.First());
                        else
                            throw new Exception(Resources.Error_Input_Dialog03);
                    }
                    else
                        result = Convert.ToByte(value);
                }
                else
                    result = Convert.ToByte(value);

                if (result == _reserveByte_1)
                    return;
                _reserveByte_1 = result;
                this.UpdateCheckSum();
                NotifyPropertyChanged("ReserveByte_1");
            }
        }
        #endregion
        #region CheckSum
        /// <summary>
        /// Property
        /// </summary>
        [Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   "), 
        Browsable(true), 
        Category("Struktur " + "\"TKD_CAN_DICT_ENTRY\"")
        , ReadOnly(true)]
            public String CheckSum
        {
            get
            {
                return _checkSum.ToString();
            }
            set
            {
                byte result;

                // Whatever value is assigned, UpdateCheckSum below replaces it with the sum
                // computed from the other fields.
                result = Convert.ToByte(value);

                if (result == _checkSum)
                    return;
                _checkSum = result;
                this.UpdateCheckSum();
                NotifyPropertyChanged("CheckSum");
            }
        }
        #endregion
        #endregion

        #region Methods
        #region Export
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            binaryWriter.Write(_ident);
            binaryWriter.Write(_fieldNum);
            binaryWriter.Write(_idx);
            binaryWriter.Write(_subIdx);
            binaryWriter.Write(_len);
            // The mask keeps each byte unchanged; the whole array is written as it is, without a
            // length prefix.
            binaryWriter.Write(_data.Select(data => (byte)(data & 0xff)).ToArray());
            binaryWriter.Write(_reserveByte_1);
            // Unknown bytes from import are written back after the reserve byte, so they survive a
            // read-write cycle.
            if (unknownBytes.Count() > 0)
                binaryWriter.Write(unknownBytes.Select(unknownBytes => (byte)(unknownBytes & 0xff)).ToArray());
        }
        #endregion
        #region GetLenght
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        public int GetLenght()
        {
            // The 60 bytes are the 59 bytes written by Export plus the checksum byte, matching
            // LENGHT. Any bytes kept from import are added on top.
            return 60 + unknownBytes.Count();
        }
        #endregion
        #region GetIdent
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        /// <returns></returns>
        public ushort GetIdent()
        {
            return _ident;
        }
        #endregion
        #region GetFieldNum
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        /// <returns></returns>
        public ushort GetFieldNum()
        {
            return _fieldNum;
        }
        #endregion
        #region SetFieldNum
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        public void SetFieldNum(UInt16 fieldNum)
        {
            // The field is set directly, without a checksum update or change notification; callers
            // must call UpdateCheckSum if needed.
            _fieldNum = fieldNum;
        }
        #endregion
        #region SetInternNumberOfInstance
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        public void SetInternNumberOfInstance(int i)
        {
            iInternNumberOfInstance = i;
        }
        #endregion
        #region GetInternNumberOfInstance
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        /// <returns></returns>
        public int GetInternNumberOfInstance()
        {
            return iInternNumberOfInstance;
        }
        #endregion
        #region GetUnknownBytes
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        /// <returns></returns>
        public List<byte> GetUnknownBytes()
        {
            // The live list is returned, so changes by the caller alter what Export writes.
            return unknownBytes;
        }
        #endregion
        #region SetUnknownBytes
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        public void SetUnknownBytes(List<Byte> elementBytes)
        {
            // A copy is stored, so later changes to the caller's list do not affect this entry.
            unknownBytes = elementBytes.ToList();
        }
        #endregion
        #region GetCheckSum
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        /// <param name="binaryWriter"></param>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            MemoryStream CRCMem = new MemoryStream();
            EndianBinaryWriter writer = new EndianBinaryWriter(_endian, CRCMem);
            // Export writes the fields and any unknown bytes, but never the checksum itself, so
            // the checksum is not part of its own sum.
            this.Export(writer);
            writer.BaseStream.Position = 0;

            // The sum starts at 0x14 rather than 0, so the checksum covers this fixed offset plus
            // every exported byte. The result is the two's complement of the low byte, so 0x14 +
            // all bytes + checksum ≡ 0 (mod 256). Example: if the exported bytes add up to 0x30,
            // then sum = 0x44 and the checksum is 0xBC, because 0x44 + 0xBC = 0x100.
            int sum = 0x14;
            for (int i = 0; i < writer.BaseStream.Length; i += 0x01)
                sum += writer.BaseStream.ReadByte();
            // Only the checksum byte goes to the caller's writer; the temporary stream serves just
            // for summing.
            binaryWriter.Write((byte)((-(sum)) & 0xFF));
        }
        #endregion
        #region UpdateCheckSum
        /// <summary>
        /// <see cref="KDFExport()"/>
        /// </summary>
        public void UpdateCheckSum()
        {
            MemoryStream CRCMem = new MemoryStream();
            // The byte order here is fixed to big endian, while GetCheckSum takes it from the
            // caller. A byte sum does not depend on byte order, because the same bytes are only
            // rearranged, so both give the same checksum.
            EndianBinaryWriter writer = new EndianBinaryWriter(EndianBitConverter.Big, CRCMem);
            this.Export(writer);
            writer.BaseStream.Position = 0;
            int sum = 0x14;
            for (int i = 0x00; i < writer.BaseStream.Length; i += 0x01)
                sum += writer.BaseStream.ReadByte();
            // Every property setter calls this after changing its field, so the stored checksum
            // follows the current field values. Import and SetFieldNum do not call it.
            _checkSum = (byte)(-(sum) & 0xFF);
        }
        #endregion
        #region Import
        /// <summary>
        /// <see cref="KDFImport()"/>
        /// </summary>
        public void Import(EndianBinaryReader br, ref UInt32 lenght)
        {
            // With a length of zero nothing is read, and all fields keep their previous values.
            if (lenght > 0)
            {
                // Fields are read in the same order Export writes them. ReadValue reduces lenght
                // by the size of each value read.
                _ident = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                _idx = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                _subIdx = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _len = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                // Exactly _data.Count() bytes are read, 50 for a new entry, whatever value _len
                // holds.
                for (int i = 0; i < _data.Count(); i += 0x01)
                    _data[i] = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _reserveByte_1 = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                // After the reserve byte, exactly one counted byte is expected to remain, and it
                // is taken as the checksum. If any other count remains, every counted byte before
                // the last one goes into unknownBytes. The checksum is then read after them and is
                // not counted against lenght.
                if (lenght != 0x01)
                {
                    unknownBytes.Clear();
                    while (lenght > 0x01)
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    if (UpdateInfoBoxEvent != null)
                        UpdateInfoBoxEvent("Einige Byte wurde ohne verwenung gelesen: " + unknownBytes.PrintCollectiveToString(), System.Drawing.Color.Black, (byte)0x02, CreateEvents.InformationsTyp.INFO);
                }
                else
                    unknownBytes.Clear();
                // The stored checksum is kept as read and is not recomputed here, so a mismatch
                // with the imported fields is preserved.
                _checkSum = br.ReadByte();
            }
        }
        #endregion
        #region checkMember
        /// <summary>
        /// überprüft, ob die Eingabe im Member in der korrekt Range liegt. 
        /// </summary>
        /// <param name="value">Value zum überprüfen</param>
        /// <param name="MemberKey">Member der überprüft wird.</param>
        /// <returns>false = Member außerhalb, true = Member innerhalb</returns>
        public bool checkMember(String value, MemberKey MemberKey)
        {
            Int64 result;
            // Only plain decimal text is checked here. Hex- or character-prefixed input, as the
            // setters accept it, fails TryParse and counts as out of range.
            if (Int64.TryParse(value, out result))
                if (result >= Convert.ToInt64(getMinOfMember(MemberKey)))
                    if ((result > Convert.ToInt64(getMaxOfMember(MemberKey))) == false)
                        return true;
            return false;
        }
        #endregion
        #region getMinOfMember
        /// <summary>
        /// liefert den Min-Wert eines Members zurück
        /// </summary>
        /// <param name="MemberKey"></param>
        /// <returns></returns>
        public static string getMinOfMember(MemberKey MemberKey)
        {
            return _Dict_Of_Member_MetaData[MemberKey].Min.ToString();
        }
        #endregion
        #region getMaxOfMember
        /// <summary>
        /// liefert den Max-Wert eines Members zurück
        /// </summary>
        /// <param name="MemberKey"></param>
        /// <returns></returns>
        public static string getMaxOfMember(MemberKey MemberKey)
        {
            return _Dict_Of_Member_MetaData[MemberKey].Max.ToString();
        }
        #endregion
        #region getVisibleOfMember
        /// <summary>
        /// liefert den Sichtbar-Flag eines Members zurück
        /// </summary>
        /// <param name="MemberKey"></param>
        /// <returns></returns>
        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return _Dict_Of_Member_MetaData[MemberKey].Visible;
        }
        #endregion
        #region getAdressOfMember
        /// <summary>
        /// liefert die Adresse eines Members zurück
        /// </summary>
        /// <param name="MemberKey"></param>
        /// <returns></returns>
        public String getAdressOfMember(MemberKey MemberKey)
        {
            return _Dict_Of_Member_MetaData[MemberKey].Adress;
        }

        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return _Dict_Of_Member_MetaData[MemberKey].DenominationalNumberSystem;
        }
        #endregion
        #region NotifyPropertyChanged
        /// <summary>
        /// Property Changed
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            // Sending is skipped when no handler is attached; this field is not serialized.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion
        #region DeepClone/Deep Copy
        /// <summary>
        /// Deep Copy
        /// </summary>
        /// <returns></returns>
        public TKD_CAN_DICT_ENTRY DeepClone()
        {
            // Tags are shared by reference, while data and unknown bytes are copied. The clone
            // starts without PropertyChanged subscribers, and the checksum is copied as it is, not
            // recomputed.
            TKD_CAN_DICT_ENTRY clone = new TKD_CAN_DICT_ENTRY();
            clone.iInternNumberOfInstance = iInternNumberOfInstance;
            clone.tag1 = tag1;
            clone.tag2 = tag2;
            clone._ident = _ident;
            clone._fieldNum = _fieldNum;
            clone._idx = _idx;
            clone._subIdx = _subIdx;
            clone._len = _len;
            // Cloning the array keeps edits on the clone from reaching the source entry's data.
            clone._data = _data != null ? (byte[])_data.Clone() : null;
            clone._reserveByte_1 = _reserveByte_1;
            clone._checkSum = _checkSum;
            clone.unknownBytes = unknownBytes != null ? new List<byte>(unknownBytes) : null;
            return clone;
        }
        #endregion
        #region Enum Memberkeys
        /// <summary>
        /// enumerates all members
        /// </summary>
        public enum MemberKey
        {
            ident,
            fieldNum,
            idx,
            subIdx,
            len,
            data,
            reserveByte_1,
            checkSum,
        }
        #endregion 
        #endregion
    } 
    #endregion
    #endregion
}

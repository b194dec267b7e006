/*
 * Holds one binary record made of a one-byte ident, a 16-bit field number, a 64-unit UTF-16 text
 * and a trailing checksum byte, plus any surplus bytes found on import, with attributes describing
 * each member for a property display. Export writes every part except the checksum. GetCheckSum
 * and UpdateCheckSum each run Export into a memory stream and derive the checksum from those
 * bytes, so the checksum follows the current contents. Import reads the same layout back from a
 * length-counted stream. Setters recompute the checksum and raise PropertyChanged, and a static
 * table of member limits, rebuilt by each constructor, backs the range checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace SYLELIA.BASIS
{
    [Serializable()]
    public class TKDDescription : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so one set of subscribers serves every instance; Import raises it directly when
        /// surplus bytes are found.
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent = null;
        /// <summary>
        /// Lets other code raise the shared event; with no subscribers nothing happens.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            if (UpdateInfoBoxEvent != null) UpdateInfoBoxEvent(_text, _linecolor, _newlinesaftertext, _linetyp);
        }
        /// <summary>
        /// NonSerialized keeps subscribers out of binary serialization, so a DeepClone copy starts
        /// with no listeners; the public event's accessors forward to this field.
        /// </summary>
        [field: NonSerialized]
        [Browsable(false)]
        private event PropertyChangedEventHandler _PropertyChanged = null;
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }
        public int iInternNumberOfInstance = 0;
        private object tag1;
        private object tag2;
        [Browsable(false)]
        public object Tag1 { get { return tag1; } set { tag1 = value; NotifyPropertyChanged("Tag1"); } }
        [Browsable(false)]
        public object Tag2 { get { return tag2; } set { tag2 = value; NotifyPropertyChanged("Tag2"); } }
        //Daten Content*//
        private const int structureConst = 404;
        [Description("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
        [Browsable(true)]
        [Category("Struktur \"TKDDescription\"")]
        [ReadOnly(true)]
        public byte Ident { get { return _ident; } }
        private byte _ident;
        [Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [Browsable(true)]
        [Category("Struktur \"TKDDescription\"")]
        [ReadOnly(false)]
        public string FieldNum
        {
            get { return _fieldNum.ToString(); }
            // Convert.ToUInt16 throws on text that is not a number or lies outside 0 to 65535, so
            // an invalid edit leaves the field unchanged; an equal value returns early without a
            // checksum update or event.
            set { if (Convert.ToUInt16(value) == this._fieldNum) return; this._fieldNum = Convert.ToUInt16(value); UpdateCheckSum(); NotifyPropertyChanged("FieldNum"); }
        }
        private UInt16 _fieldNum;
        [Description("Typ:                  unsigned 16-Bit\nBeschreibung:  ")]
        [Browsable(true)]
        [Category("Struktur \"TKDDescription\"")]
        public string Description
        {
            get
            {
                // Takes as many leading units as there are non-zero units; for example, "Hi"
                // followed by 62 zero units gives 2, so 4 bytes are copied and decoded as "Hi",
                // and an all-zero array gives an empty string.
                byte[] descriptionBytes = new byte[_Description.Where(x => x != 0).Count() * sizeof(System.UInt16)];
                System.Buffer.BlockCopy(_Description, 0, descriptionBytes, 0, descriptionBytes.Length);
                return System.Text.Encoding.Unicode.GetString(descriptionBytes);
            }
            set
            {
                // At most 64 characters are accepted; the text goes into a fresh zero-padded
                // 64-unit array, so a shorter value also clears any earlier tail and an empty
                // string leaves all zeros.
                if (value.Length > _Description.Length) throw new ArgumentOutOfRangeException("Description");
                UInt16[] _new_Value = new UInt16[_Description.Length];
                System.UInt16[] convertValue = Array.ConvertAll(value.ToArray<char>(), x => (System.UInt16)x);
                Array.Copy(convertValue, _new_Value, convertValue.Length);
                this._Description = _new_Value;
                UpdateCheckSum();
                NotifyPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Sized to 64 by the constructor and kept at that size by the Description setter, which
        /// GetLenght and Import rely on.
        /// </summary>
        private ushort[] _Description;
        [ReadOnly(true)]
        [Browsable(true)]
        [Category("Struktur \"TKDDescription\"")]
        [Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   ")]
        public string CheckSum { get { return _checkSum.ToString(); } set { if (Convert.ToByte(value) == _checkSum) return; else _checkSum = Convert.ToByte(value); UpdateCheckSum(); NotifyPropertyChanged("CheckSum"); } }
        /// <summary>
        /// Import reads it from the stream and UpdateCheckSum computes it; Export never writes it.
        /// Assigning through CheckSum is followed by UpdateCheckSum, so the computed value is what
        /// stays.
        /// </summary>
        private byte _checkSum;
        /// <summary>
        /// Bytes that came after the text on import; Export writes them back in the same place, so
        /// they count toward the checksum.
        /// </summary>
        public List<byte> unknownBytes = new List<byte>();
        /// <summary>
        /// Shared by all instances and replaced by every constructor, so its contents come from the
        /// latest construction.
        /// </summary>
        private static Dictionary<MemberKey, MemberMetaData> checkMemberDict;
        #region NotifyEvent
        private void NotifyPropertyChanged(String info)
        {
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region Export/Import/Update/Get from Struktur
        /// <summary>
        /// Import expects the checksum after the unknown bytes, so a full record is written by
        /// calling Export and then GetCheckSum on the same writer.
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            binaryWriter.Write((Byte)(_ident & 0xff));
            binaryWriter.Write(_fieldNum);
            // The text is always written as all 64 code units, zeros included, so the record
            // length stays fixed apart from unknown bytes. Each one follows the writer's byte
            // order, as Import reads it.
            foreach (UInt16 c in _Description) binaryWriter.Write(c);
            if (unknownBytes.Count > 0)
            {
                binaryWriter.Write(unknownBytes.Select(x => (Byte)(x & 0xff)).ToArray());
            }
        }
        public int GetLenght()
        {
            // 1 byte ident + 2 bytes field number + 128 bytes text + 1 byte checksum + unknown
            // bytes.
            return (sizeof(byte) + sizeof(UInt16) + sizeof(char) * _Description.Length + sizeof(byte) + unknownBytes.Count());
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
        #region Internal use for TreeView
        public void SetInternNumberOfInstance(Int32 i)
        {
            this.iInternNumberOfInstance = i;
        }
        public Int32 GetInternNumberOfInstance()
        {
            return iInternNumberOfInstance;
        }
        /// <summary>
        /// Returns the live list, so changes to it alter what Export writes without updating the
        /// checksum.
        /// </summary>
        public List<byte> GetUnknownBytes()
        {
            return this.unknownBytes;
        }
        /// <summary>
        /// Stores a copy, so later changes to the caller's list do not reach this record.
        /// </summary>
        public void SetUnknownBytes(List<byte> elementBytes)
        {
            this.unknownBytes = elementBytes.ToList();
        }
        #endregion Internal use for TreeView
        /// <summary>
        /// The checksum stays 0 until a setter, UpdateCheckSum or Import sets it.
        /// </summary>
        public TKDDescription()
        {
            _ident = (0xA4);
            _Description = new UInt16[64];
            unknownBytes = new List<byte>();
            checkMemberDict = new Dictionary<MemberKey, MemberMetaData>();
            checkMemberDict.Add(MemberKey.ident, new MemberMetaData
            {
                Min = 0x0,
                Max = 4294967295,//0xffffffff,
                Visible = true,
                Adress = ConstHelper._identString,
                DenominationalNumberSystem = ConstHelper._NonString,
            });
            checkMemberDict.Add(MemberKey.fieldNum, new MemberMetaData
            {
                Min = 0x0,
                Max = 65535,//0xffff,
                Visible = true,
                Adress = ConstHelper._fieldNumString,
                DenominationalNumberSystem = ConstHelper._NonString,
            });
            checkMemberDict.Add(MemberKey.Description, new MemberMetaData
            {
                Min = 0x0,
                Max = 4294967295,//0xffffffff,
                Visible = true,
                Adress = ConstHelper._DescriptionString,
                DenominationalNumberSystem = ConstHelper._NonString,
            });
            checkMemberDict.Add(MemberKey.checkSum, new MemberMetaData
            {
                Min = 0x0,
                Max = 4294967295,//0xffffffff,
                Visible = true,
                Adress = ConstHelper._checkSumString,
                DenominationalNumberSystem = ConstHelper._NonString,
            });
        }
        /// <summary>
        /// Sums every exported byte and writes the negated low byte, so all bytes plus the checksum
        /// add to 0 modulo 256; for example, a sum of 0x1234 gives 0xCC, and 0x34 + 0xCC = 0x100.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            //caculate the checksum
            MemoryStream tmpstream = new MemoryStream();
            EndianBinaryWriter tmpWriter = new EndianBinaryWriter(_endian, tmpstream);
            this.Export(tmpWriter);
            //read checksum
            tmpWriter.BaseStream.Position = 0;
            int checkSum = 0;
            int fileIdx = 0;
            while (fileIdx < tmpWriter.BaseStream.Length)
            {
                checkSum += tmpWriter.BaseStream.ReadByte();
                fileIdx += sizeof(byte);
            }
            binaryWriter.Write((byte)((-checkSum) & 0xff));
        }
        /// <summary>
        /// Uses little-endian order regardless of the file's order; a byte sum does not depend on
        /// byte order, so the result matches GetCheckSum.
        /// </summary>
        public void UpdateCheckSum()
        {
            //caculate the checksum
            MemoryStream tmpstream = new MemoryStream();
            EndianBinaryWriter tmpWriter = new EndianBinaryWriter(EndianBitConverter.Little, tmpstream);
            this.Export(tmpWriter);
            //read checksum
            tmpWriter.BaseStream.Position = 0;
            int checkSum = 0;
            int fileIdx = 0;
            while (fileIdx < tmpWriter.BaseStream.Length)
            {
                checkSum += tmpWriter.BaseStream.ReadByte();
                fileIdx += sizeof(byte);
            }
            _checkSum = (byte)((-checkSum) & 0xff);
        }
        /// <summary>
        /// lenght is passed by reference to each read, and the checks below treat what it holds
        /// afterward as the bytes still left in the record; with zero nothing is read and the
        /// current values stay.
        /// </summary>
        public void Import(EndianBinaryReader br, ref UInt32 lenght)
        {
            if (lenght > 0)
            {
                _ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                for (int idx = 0; idx < _Description.Length; idx += 1)
                {
                    _Description[idx] = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
                }
                // One byte left means only the checksum remains; otherwise every byte before it is
                // kept as unknown and an error line is raised, even when nothing was collected.
                if (lenght != sizeof(byte))
                {
                    unknownBytes.Clear();
                    while (lenght > sizeof(byte))
                    {
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    }
                    if (UpdateInfoBoxEvent != null) UpdateInfoBoxEvent(String.Format(ConstHelper._UnknownStructureVersion, (char)this.Ident, this.FieldNum), System.Drawing.Color.Orange, 1, CreateEvents.InformationsTyp.ERROR);
                }
                else
                {
                    unknownBytes.Clear();
                }
                // Read straight from the reader and stored as is, without comparing it to a
                // computed sum.
                _checkSum = br.ReadByte();
            }
        }
        #endregion
        #region Check Member of this Struktur TKDDescription
        public enum MemberKey
        {
            ident,
            fieldNum,
            Description,
            checkSum
        }
        /// <summary>
        /// Text that does not parse as Int64 is accepted; a number is checked against the member's
        /// limits, so "70000" fails for fieldNum while "abc" passes.
        /// </summary>
        public bool checkMember(string value, MemberKey MemberKey)
        {
            long lVal;
            if (Int64.TryParse(value, out lVal) == true)
            {
                if (lVal < Convert.ToInt64(checkMemberDict[MemberKey].Min) || lVal > Convert.ToInt64(checkMemberDict[MemberKey].Max)) return false; else return true;
            }
            return true;
        }
        /// <summary>
        /// Static, but the table exists only after some instance has been constructed.
        /// </summary>
        public static string getMinOfMember(MemberKey MemberKey)
        {
            return checkMemberDict[MemberKey].Min.ToString();
        }
        public static string getMaxOfMember(MemberKey MemberKey)
        {
            return checkMemberDict[MemberKey].Max.ToString();
        }
        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return checkMemberDict[MemberKey].Visible;
        }
        public string getAdressOfMember(MemberKey MemberKey)
        {
            return checkMemberDict[MemberKey].Adress;
        }
        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return checkMemberDict[MemberKey].DenominationalNumberSystem;
        }
        #endregion
        /// <summary>
        /// Copies through BinaryFormatter, so Tag1 and Tag2 must hold serializable objects; event
        /// subscribers and static members are not carried over.
        /// </summary>
        public TKDDescription DeepClone()
        {
            TKDDescription newTKDDescription;
            using (MemoryStream ms = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, this);
                ms.Position = 0;
                newTKDDescription = (TKDDescription)(formatter.Deserialize(ms));
            }
            return newTKDDescription;
        }
    }
}

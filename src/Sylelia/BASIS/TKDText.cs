/*
 * Defines one fixed-layout binary record with a byte ident, a 16-bit field number, a byte code, 32
 * nested T_objekt entries, six text bytes, any trailing bytes it does not know, and a one-byte
 * checksum. Import reads these fields in order from an EndianBinaryReader, and Export writes them
 * back in the same order without the checksum. The checksum is computed by exporting into a
 * scratch stream and negating the byte sum, so every property setter that changes data recomputes
 * it. A static metadata table gives each member's limits, visibility, address text and number
 * system for editing and checks. DeepClone copies the whole record through binary serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace SYLELIA.BASIS
{
    /// <summary>
    /// Serializable so that DeepClone can run it through BinaryFormatter; every instance field that
    /// is not marked NonSerialized, including whatever Tag1 and Tag2 hold, must be serializable
    /// too.
    /// </summary>
    [Serializable()]
    public class TKDText : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        /// <summary>
        /// Keys into the static metadata table, one per stored member of the record.
        /// </summary>
        public enum MemberKey
        {
            ident,
            fieldNum,
            Code,
            objekt,
            Text,
            checkSum
        };

        //---unknownbytes-Schluessel des Datensatztyp--------
        const int TypeKey = 34;

        //------------Events------------ 
        private static CreateEvents.UpdateInfoBoxEventHandler updateInfoBoxEvent;

        /// <summary>
        /// A static event, so one subscriber list is shared by every TKDText instance. Both
        /// accessors use a compare-and-swap loop: they build the new delegate from a snapshot and
        /// retry if another thread changed the field in the meantime, so concurrent adds or removes
        /// are not lost.
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent
        {
            add
            {
                CreateEvents.UpdateInfoBoxEventHandler handler = updateInfoBoxEvent;
                CreateEvents.UpdateInfoBoxEventHandler handler2;
                do
                {
                    handler2 = handler;
                    CreateEvents.UpdateInfoBoxEventHandler value2 = (CreateEvents.UpdateInfoBoxEventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<CreateEvents.UpdateInfoBoxEventHandler>(ref updateInfoBoxEvent, value2, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                CreateEvents.UpdateInfoBoxEventHandler handler = updateInfoBoxEvent;
                CreateEvents.UpdateInfoBoxEventHandler handler2;
                do
                {
                    handler2 = handler;
                    CreateEvents.UpdateInfoBoxEventHandler value2 = (CreateEvents.UpdateInfoBoxEventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<CreateEvents.UpdateInfoBoxEventHandler>(ref updateInfoBoxEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Copies the delegate into a local first, so the null check and the call use the same list
        /// even if a handler is removed in between.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            var handler = updateInfoBoxEvent;
            if (handler != null) handler(_text, _linecolor, _newlinesaftertext, _linetyp);
        }

        //-------------------------
        //------------Internstehende Variablen----------------------

        // Vorbereitung für Binding

        [field: NonSerialized()]
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        /// <summary>
        /// Same lock-free add and remove pattern as UpdateInfoBoxEvent, but per instance. The
        /// backing field is NonSerialized, so a clone starts with no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = PropertyChangedEvent;
                PropertyChangedEventHandler head;
                do
                {
                    head = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(handler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, value2, head);
                }
                while (handler != head);
            }
            remove
            {
                PropertyChangedEventHandler handler = PropertyChangedEvent;
                PropertyChangedEventHandler head;
                do
                {
                    head = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(handler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, value2, head);
                }
                while (handler != head);
            }
        }
        //-------------------------
        public int iInternNumberOfInstance;  // interer wert für die automatische nummerisierung des datensatzes innerhalb der Datei

        #region Generated Structure Strings

        #region Generated fields

        private Byte _ident;
        private UInt16 _fieldNum;
        private Byte _Code;
        private T_objekt[] _objekt;
        private Byte[] _Text;
        private Byte _checkSum;


        /// <summary>
        /// Bytes found after the known fields on import. Export writes them back, and GetLenght
        /// counts them.
        /// </summary>
        public List<Byte> unknownBytes;

        private object tag1;
        private object tag2;

        /// <summary>
        /// Static but rebuilt by every constructor call, so the static getters below need at least
        /// one instance to have been constructed. Before that the field is null.
        /// </summary>
        private static Dictionary<MemberKey, MemberMetaData> dataTypeLimits;

        #endregion

        #region Generated CTors

        /// <summary>
        /// Ident starts at 10 and has no setter, so only Import can change it. All 32 T_objekt
        /// slots are filled here, which lets Import call into each slot without a null check.
        /// </summary>
        public TKDText()
        {

            _ident = 10; // initialize

            _objekt = new T_objekt[32];// initialize {

            _Text = new Byte[6];// initialize

            unknownBytes = new List<Byte>();

            dataTypeLimits = new Dictionary<MemberKey, MemberMetaData>();


            dataTypeLimits.Add(MemberKey.ident, new MemberMetaData { Min = 0, Max = 0xFF, Visible = true, Adress = "10", DenominationalNumberSystem = "Dez"});

            dataTypeLimits.Add(MemberKey.fieldNum, new MemberMetaData { Min = 0, Max = 0xFFFF, Visible = false, Adress = "11", DenominationalNumberSystem = "Dez"});

            dataTypeLimits.Add(MemberKey.Code, new MemberMetaData { Min = 0, Max = 0xFF, Visible = true, Adress = "13", DenominationalNumberSystem = "Dez"});

            dataTypeLimits.Add(MemberKey.objekt, new MemberMetaData { Min = 0, Max = 0xFF, Visible = false, Adress = "15 - 74", DenominationalNumberSystem = "Dez"});

            dataTypeLimits.Add(MemberKey.Text, new MemberMetaData { Min = 0, Max = 0xFF, Visible = true, Adress = "75 - 80", DenominationalNumberSystem = "Text"});

            dataTypeLimits.Add(MemberKey.checkSum, new MemberMetaData { Min = 0, Max = 0xFF, Visible = true, Adress = "81", DenominationalNumberSystem = "Dez"});


            for (int i = 0; i < 32; i += 1)
            {
                _objekt[i] = new T_objekt();
            }

        }

        #endregion

        #region Generated Properties

        /// <summary>
        /// Free slots for the caller's own data. They are not part of the binary record and do not
        /// affect the checksum.
        /// </summary>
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

        [Category("Struktur \"TKDText\""),
        Description(@"Typ:                  unsigned 8-Bit
Beschreibung:  "), Browsable(true), ReadOnly(true)]
        public Byte Ident
        {
            get { return _ident; }

        }


        /// <summary>
        /// UInt16.Parse throws on text that is not a number or lies outside 0 to 65535, for example
        /// "70000". An unchanged value returns early, so no checksum recomputation and no
        /// PropertyChanged.
        /// </summary>
        [Category("Struktur \"TKDText\""),
        Description(@"Typ:                  unsigned 16-Bit
Stellenwert:       Basis16
Min-Max Wert:   0 , 65535
Beschreibung:  "), Browsable(true), ReadOnly(false)]
        public string FieldNum
        {
            get
            {
                return _fieldNum.ToString();
            }
            set
            {
                if (UInt16.Parse(value) == _fieldNum) return;
                _fieldNum = UInt16.Parse(value);
                UpdateCheckSum();
                OnPropertyChanged("FieldNum");
            }
        }

        /// <summary>
        /// Text that does not start with "Dez" goes to Convert.ToByte, which throws above 255. As
        /// with the other setters, an equal value returns before the checksum and notification.
        /// </summary>
        [Description(@"Typ:                  unsigned 8-Bit
Stellenwert:       Basis16
Min-Max Wert:   0 , 255
Beschreibung:  "), Category("Struktur \"TKDText\""), Browsable(true), ReadOnly(false)]
        public string Code
        {
            get
            {
                return _Code.ToString();
            }
            set
            {
                byte tempCode;
                if (value.StartsWith(@"Dez", false, CultureInfo.CurrentCulture))
                {
                    tempCode = byte.Parse(value.Remove(0, 2), NumberStyles.HexNumber);
                }
                else
                {
                    if (value.StartsWith(@"Dez") && value.EndsWith(@"Dez"))
                    {
                        byte[] result = Encoding.ASCII.GetBytes(value.Remove(0, 1).Remove(value.Length - 2, 1));
                        if (result.Count() <= 1)
                        {
                            tempCode = result.First<byte>();
                        }
                        else
                        {
                            throw new ApplicationException("Unzulässiger Wert des Ziel Datentyp.");
                        }
                    }
                    else
                    {
                        tempCode = Convert.ToByte(value);
                    }
                }


                if (tempCode == _Code) return;
                _Code = tempCode;
                UpdateCheckSum();
                OnPropertyChanged("Code");
            }
        }


        /// <summary>
        /// The setter needs exactly 32 elements and keeps the caller's array itself. The getter
        /// hands out the live array, so editing its elements directly does not recompute the
        /// checksum.
        /// </summary>
        [Category("Struktur \"TKDText\""),
        Description(@"Typ:                  struct T_objekt
Beschreibung:  "), Browsable(true)]
        public T_objekt[] Objekt
        {
            get { return _objekt; }
            set
            {
                if (value.Length != 32)
                    throw new ApplicationException("Unzulässiger Wert.");

                _objekt = value;
                UpdateCheckSum();
                OnPropertyChanged("Objekt");
            }
        }


        /// <summary>
        /// With the text field at six bytes, the length check accepts only arrays of exactly six
        /// bytes. The array is stored as given, not copied.
        /// </summary>
        [Description(@"Typ:                  unsigned 8-Bit[20]
Stellenwert:       Basis16
Min-Max Wert:   0 , 255
Beschreibung:  "), Category("Struktur \"TKDText\""), Browsable(true), ReadOnly(false)]
        public Byte[] Text
        {
            get { return _Text; }
            set
            {
                if (value.SequenceEqual(_Text)) return;
                if (null != value)
                {
                    if (value.Length > _Text.Length || value.Length < 6) throw new ApplicationException("Unzulässiger Wert.");
                    _Text = value;
                }
                UpdateCheckSum();
                OnPropertyChanged("Text");
            }
        }


        /// <summary>
        /// Whatever value is assigned, UpdateCheckSum immediately overwrites it with the computed
        /// sum, so the getter always reports the computed checksum.
        /// </summary>
        [Description(@"Typ:                  unsigned 8-Bit
Stellenwert:       Basis16
Beschreibung:   "), Category("Struktur \"TKDText\""), Browsable(true), ReadOnly(true)]
        public string CheckSum
        {
            get { return _checkSum.ToString(); }
            set
            {
                if (Convert.ToByte(value) == _checkSum) return;
                _checkSum = Convert.ToByte(value);
                UpdateCheckSum();
                OnPropertyChanged("CheckSum");
            }
        }

        #endregion



        #region Generated Methoden

        // schreibe die Daten in die Datei

        public void Export(EndianBinaryWriter binaryWriter)
        {
            //Byte
            binaryWriter.Write((byte)(_ident & 0xFF));

            //UInt16
            binaryWriter.Write(_fieldNum);

            //Byte
            binaryWriter.Write((byte)(_Code & 0xFF));

            //T_objekt[]
            foreach (T_objekt tempValue in _objekt)
            {
                // Each nested entry writes its own bytes in turn, in the same order Import reads
                // them.
                tempValue.Export(binaryWriter);
            }

            //Byte[]
            binaryWriter.Write(_Text.Select(byte0 => (byte)(byte0 & 0xFF)).ToArray());


            // Only bytes captured by Import or SetUnknownBytes are written, so a record that never
            // had extra bytes exports only its known fields. The checksum is not written here;
            // GetCheckSum appends it separately.
            if (unknownBytes.Count > 0)
            {
                binaryWriter.Write(unknownBytes.Select(byte0 => (byte)(byte0 & 0xFF)).ToArray());
            }


        }

        //größe des Datensatz
        public int GetLenght()
        {
            // Fixed size of the known part plus however many unknown bytes are held.
            return 80 + unknownBytes.Count;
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

        public List<Byte> GetUnknownBytes()
        {
            return unknownBytes;
        }

        /// <summary>
        /// Stores a copy, so later changes to the caller's list do not reach the record.
        /// GetUnknownBytes, by contrast, returns the live list.
        /// </summary>
        public void SetUnknownBytes(List<Byte> elementBytes)
        {
            unknownBytes = elementBytes.ToList();
        }

        /// <summary>
        /// Exports the record into a scratch stream in the given byte order, sums every byte, and
        /// writes the two's-complement of that sum as one byte. For example, a byte sum of 300
        /// gives -300 &amp; 0xFF = 212, and 300 + 212 = 512, which is 0 modulo 256.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            MemoryStream ms2 = new MemoryStream();
            EndianBinaryWriter binaryWriter2 = new EndianBinaryWriter(_endian, ms2);

            Export(binaryWriter2);

            binaryWriter2.BaseStream.Position = 0;
            int value = 0;

            for (int j = 0; j < binaryWriter2.BaseStream.Length; j += 1)
            {
                value += binaryWriter2.BaseStream.ReadByte();
            }

            // Only the low eight bits are kept, so the record bytes plus this byte always sum to a
            // multiple of 256.
            binaryWriter.Write((byte)(-value & 0xFF));
        }

        /// <summary>
        /// Same sum as GetCheckSum, but always little-endian, and the result is stored in _checkSum
        /// rather than written out. Every data setter calls it after changing a field.
        /// </summary>
        public void UpdateCheckSum()
        {
            MemoryStream ms2 = new MemoryStream();
            EndianBinaryWriter binaryWriter2 = new EndianBinaryWriter(EndianBitConverter.Little, ms2);

            Export(binaryWriter2);

            binaryWriter2.BaseStream.Position = 0;
            int value = 0;

            for (int j = 0; j < binaryWriter2.BaseStream.Length; j += 1)
            {
                value += binaryWriter2.BaseStream.ReadByte();
            }

            _checkSum = (byte)(-value & 0xFF);
        }

        /// <summary>
        /// With lenght at zero nothing is read, and the record keeps its earlier values. Otherwise
        /// fields are read in Export order through DataClasses_Help.ReadValue, which gets lenght by
        /// reference. The loop over unknown bytes ends only when lenght reaches zero.
        /// </summary>
        public void Import(EndianBinaryReader br, ref UInt32 lenght)
        {
            if (lenght > 0)
            {
                // Overwrites the default ident of 10 with the value found in the data.
                _ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                _fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                _Code = DataClasses_Help.ReadValue<byte>(br, ref lenght);

                for (int i = 0; i < _objekt.Length; i += 1)
                {
                    _objekt[i].Import(br, ref lenght);
                }

                for (int i = 0; i < _Text.Length; i += 1)
                {
                    _Text[i] = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                }

                // Whatever is left of lenght after the known fields is kept byte for byte, so
                // Export can write it back unchanged. The bytes replace those of an earlier
                // import.
                if (lenght > 0)
                {
                    unknownBytes.Clear();
                    while (lenght > 0)
                    {
                        unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    }
                    if (updateInfoBoxEvent != null)
                        updateInfoBoxEvent("Bemerkung:  unbekannter Nutzdatenblock!  \r\n          " + "Datensatz: " + (char)GetIdent() + GetFieldNum(), Color.Red, 0, CreateEvents.InformationsTyp.DEFAULT);
                }
                else
                {
                    unknownBytes.Clear();
                }

                // The checksum byte is read straight from the reader, outside the lenght count,
                // and stored without being compared with a freshly computed sum.
                _checkSum = br.ReadByte();
            }
        }

        #endregion

        #region Plausibilité

        /// <summary>
        /// Called by the setters after the stored value and checksum are updated, so subscribers
        /// see the new state.
        /// </summary>
        private void OnPropertyChanged(string fieldname)
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(this, new System.ComponentModel.PropertyChangedEventArgs(fieldname));
            }
        }

        #endregion

        #region Plausibilität


        // überprüfen der ausserhalb der Struktur liegenden Variablen
        // jede tabelle hat eine eigene überprüfung 
        public bool checkMember(string value, MemberKey MemberKey)
        {
            long result;
            // The text must parse as a whole number and lie within the member's Min and Max, both
            // limits included. For example, "300" checked against Code fails because 300 > 255.
            if (value.ToLong(out result))
            {
                if (result >= Convert.ToInt64(getMinOfMember(MemberKey)))
                {
                    return result <= Convert.ToInt64(getMaxOfMember(MemberKey));
                }
                return false;
            }
            else
                return false;

        }

        /// <summary>
        /// Limits are stored numerically and come back as strings; checkMember turns them back into
        /// Int64 for comparison.
        /// </summary>
        public static string getMinOfMember(MemberKey MemberKey)
        {
            return dataTypeLimits[MemberKey].Min.ToString();
        }

        public static string getMaxOfMember(MemberKey MemberKey)
        {
            return dataTypeLimits[MemberKey].Max.ToString();
        }

        public bool getVisibleOfMember(MemberKey MemberKey)
        {
            return dataTypeLimits[MemberKey].Visible;
        }

        public string getAdressOfMember(MemberKey MemberKey)
        {
            return dataTypeLimits[MemberKey].Adress;
        }

        public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
        {
            return dataTypeLimits[MemberKey].DenominationalNumberSystem;
        }

        #endregion

        /// <summary>
        /// Serializes the record into memory and reads it back, giving an independent copy of the
        /// arrays, unknown bytes and tags. Static members such as the metadata table and
        /// UpdateInfoBoxEvent are not part of the copy.
        /// </summary>
        public TKDText DeepClone()
        {
            using (var ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, this);
                ms.Position = 0;
                return (TKDText)formatter.Deserialize(ms);
            }
        }
    }
    #endregion
}

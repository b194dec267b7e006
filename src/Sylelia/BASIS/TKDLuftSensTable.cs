/*
 * Holds one fixed-layout binary record and shows it in a property grid: an identifier byte, two
 * 16-bit values, two 13-element 16-bit arrays, a checksum byte and any extra bytes found after
 * them. Import fills the fields from an EndianBinaryReader in record order, and Export writes the
 * same order back to an EndianBinaryWriter, minus the checksum. The editable properties parse
 * their input, then recompute the checksum by exporting the record to a memory stream, then raise
 * PropertyChanged. Per-member limits and display data sit in a static dictionary that the
 * constructor fills and that checkMember and the getOf… methods read.
 */
namespace SYLELIA.BASIS
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    
    [Serializable()]
    public class TKDLuftSensTable : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
        private const int _lenght = 58;
        
        /// <summary>
        /// Static, so it is shared by every instance. Import raises it when extra bytes follow the
        /// known fields, and other code can raise it through InvokeUpdateInfoBoxEvent.
        /// </summary>
        public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
        
        /// <summary>
        /// Marked NonSerialized so subscribers are not serialized with the record. DeepClone also
        /// clears it on the copy.
        /// </summary>
        [NonSerialized()]
        private PropertyChangedEventHandler PropertyChangedEvent;
        
        /// <summary>
        /// Only read and written through SetInternNumberOfInstance and GetInternNumberOfInstance.
        /// It is not exported and not part of the checksum.
        /// </summary>
        public int iInternNumberOfInstance;
        
        /// <summary>
        /// Set by the constructor and replaced by Import. Export writes it as the first byte,
        /// masked. The property grid shows it read-only.
        /// </summary>
        private byte _ident;
        
        /// <summary>
        /// Written second as a 16-bit value. The FieldNum setter updates the checksum and raises
        /// the event, but SetFieldNum does neither.
        /// </summary>
        private UInt16 _fieldNum;
        
        private UInt16 _LuftSens;
        
        /// <summary>
        /// Has 13 entries after construction. Import fills it in place and never changes its
        /// length, so the record's read size depends on that length.
        /// </summary>
        private UInt16[] _ADWert;
        
        private UInt16[] _NormVolStromMitFaktor;
        
        /// <summary>
        /// Import reads it as the record's last byte, and UpdateCheckSum replaces it. Export never
        /// writes it; GetCheckSum writes its own computed byte.
        /// </summary>
        private byte _checkSum;
        
        /// <summary>
        /// Holds any bytes found between the known fields and the record's end. Export writes them
        /// back after the arrays, and GetLenght adds their count.
        /// </summary>
        public List<byte> unknownBytes;
        
        private object tag1;
        
        private object tag2;
        
        /// <summary>
        /// Copies the static event to the parameter list and does nothing when there are no
        /// subscribers.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            if ((UpdateInfoBoxEvent != null))
            {
                UpdateInfoBoxEvent(_text, _linecolor, _newlinesaftertext, _linetyp);
            }
        }
        
        /// <summary>
        /// Keys of metaDataCollection, one for each record field in record order.
        /// </summary>
        public enum MemberKey
        {
            
            ident = 0,
            
            fieldNum = 1,
            
            LuftSens = 2,
            
            ADWert = 3,
            
            NormVolStromMitFaktor = 4,
            
            checkSum = 5,
        }
        
        /// <summary>
        /// Static and shared by all instances, but each constructor call replaces it with a new
        /// dictionary. Until the first instance is built it is null, so the static getMinOfMember
        /// and getMaxOfMember throw NullReferenceException.
        /// </summary>
        private static System.Collections.Generic.Dictionary<TKDLuftSensTable.MemberKey, MemberMetaData> metaDataCollection;
        
        public TKDLuftSensTable()
        {
            this._ident = 11;
            this._ADWert = new UInt16[13];
            this._NormVolStromMitFaktor = new UInt16[13];
            this.unknownBytes = new List<byte>();
            metaDataCollection = new Dictionary<TKDLuftSensTable.MemberKey, MemberMetaData>();
            // Each entry's key, Min, Max, Visible flag and strings come from resource tables. Max
            // is cast to ulong. If two entries read the same key, Dictionary.Add throws
            // ArgumentException.
            metaDataCollection.Add(((TKDLuftSensTable.MemberKey)(App2.BinaryResources.ReadInt32(11272))), new MemberMetaData { Min = App2.BinaryResources.ReadInt32(11276), Max = ((ulong)(App2.BinaryResources.ReadInt32(11280))), Visible = (App2.BinaryResources.ReadInt32(11284) != 0), Adress = App2.StringResources.ReadString(34258), DenominationalNumberSystem = App2.StringResources.ReadString(33215) });
            metaDataCollection.Add(((TKDLuftSensTable.MemberKey)(App2.BinaryResources.ReadInt32(11288))), new MemberMetaData { Min = App2.BinaryResources.ReadInt32(11292), Max = ((ulong)(App2.BinaryResources.ReadInt32(11296))), Visible = (App2.BinaryResources.ReadInt32(11300) != 0), Adress = App2.StringResources.ReadString(34275), DenominationalNumberSystem = App2.StringResources.ReadString(33215) });
            metaDataCollection.Add(((TKDLuftSensTable.MemberKey)(App2.BinaryResources.ReadInt32(11304))), new MemberMetaData { Min = App2.BinaryResources.ReadInt32(11308), Max = ((ulong)(App2.BinaryResources.ReadInt32(11312))), Visible = (App2.BinaryResources.ReadInt32(11316) != 0), Adress = App2.StringResources.ReadString(34292), DenominationalNumberSystem = App2.StringResources.ReadString(33215) });
            metaDataCollection.Add(((TKDLuftSensTable.MemberKey)(App2.BinaryResources.ReadInt32(11320))), new MemberMetaData { Min = App2.BinaryResources.ReadInt32(11324), Max = ((ulong)(App2.BinaryResources.ReadInt32(11328))), Visible = (App2.BinaryResources.ReadInt32(11332) != 0), Adress = App2.StringResources.ReadString(34309), DenominationalNumberSystem = App2.StringResources.ReadString(33215) });
            metaDataCollection.Add(((TKDLuftSensTable.MemberKey)(App2.BinaryResources.ReadInt32(11336))), new MemberMetaData { Min = App2.BinaryResources.ReadInt32(11340), Max = ((ulong)(App2.BinaryResources.ReadInt32(11344))), Visible = (App2.BinaryResources.ReadInt32(11348) != 0), Adress = App2.StringResources.ReadString(34326), DenominationalNumberSystem = App2.StringResources.ReadString(33215) });
            metaDataCollection.Add(((TKDLuftSensTable.MemberKey)(App2.BinaryResources.ReadInt32(11352))), new MemberMetaData { Min = App2.BinaryResources.ReadInt32(11356), Max = ((ulong)(App2.BinaryResources.ReadInt32(11360))), Visible = (App2.BinaryResources.ReadInt32(11364) != 0), Adress = App2.StringResources.ReadString(34343), DenominationalNumberSystem = App2.StringResources.ReadString(33215) });
        }
        
        /// <summary>
        /// Takes the handler as a parameter, so the null check and the call use the same snapshot
        /// even if another thread unsubscribes in between.
        /// </summary>
        private void PropertyEvent(string _mememb, PropertyChangedEventHandler _event)
        {
            if ((_event != null))
            {
                _event(this, new PropertyChangedEventArgs(_mememb));
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscription: it builds the combined delegate from a snapshot and installs
            // it only if the field still holds that snapshot. If not, it retries, so concurrent
            // adds are not lost.
            add
            {
                PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                PropertyChangedEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    PropertyChangedEventHandler newHandler = ((PropertyChangedEventHandler)(Delegate.Combine(prevHandler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, newHandler, prevHandler);
                }
                while ((handler != prevHandler));
            }
            // Same compare-and-retry loop as add, using Delegate.Remove.
            remove
            {
                PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                PropertyChangedEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    PropertyChangedEventHandler newHandler = ((PropertyChangedEventHandler)(Delegate.Remove(prevHandler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, newHandler, prevHandler);
                }
                while ((handler != prevHandler));
            }
        }
        
        /// <summary>
        /// A free slot for caller data. It is neither exported nor part of the checksum, and
        /// setting it always raises PropertyChanged, even when the value is the same.
        /// </summary>
        [Browsable(false)]
        public object Tag1
        {
            get
            {
                return this.tag1;
            }
            set
            {
                this.tag1 = value;
                this.PropertyEvent(App2.StringResources.ReadString(32420), this.PropertyChangedEvent);
            }
        }
        
        /// <summary>
        /// Same as Tag1: a free slot that is not exported and raises PropertyChanged on every set.
        /// </summary>
        [Browsable(false)]
        public object Tag2
        {
            get
            {
                return this.tag2;
            }
            set
            {
                this.tag2 = value;
                this.PropertyEvent(App2.StringResources.ReadString(32429), this.PropertyChangedEvent);
            }
        }
        
        [Category("Struktur \"TKDLuftSensTable\"")]
        [ReadOnly(true)]
        [Description("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
        [Browsable(true)]
        public byte Ident
        {
            get
            {
                return this._ident;
            }
        }
        
        [Category("Struktur \"TKDLuftSensTable\"")]
        [Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [ReadOnly(false)]
        [Browsable(true)]
        public string FieldNum
        {
            get
            {
                return this._fieldNum.ToString();
            }
            // UInt16.Parse throws FormatException on non-numeric text and OverflowException for
            // values outside 0 to 65535. An equal value returns early, with no checksum update and
            // no event. For example, "300" stores 300 and then recomputes the checksum.
            set
            {
                UInt16 num = UInt16.Parse(value);
                if ((num == this._fieldNum))
                {
                    return;
                }
                this._fieldNum = num;
                this.UpdateCheckSum();
                this.PropertyEvent(App2.StringResources.ReadString(32438), this.PropertyChangedEvent);
            }
        }
        
        [Category("Struktur \"TKDLuftSensTable\"")]
        [Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [ReadOnly(false)]
        [Browsable(false)]
        public string LuftSens
        {
            get
            {
                return this._LuftSens.ToString();
            }
            // Accepts three input forms. Text starting with a resource-defined prefix has part of
            // it removed and is parsed with a resource-defined NumberStyles. Text that starts and
            // ends with a second resource string takes the first ASCII byte of its trimmed inner
            // text. Anything else is parsed as a decimal.
            set
            {
                UInt16 num;
                if (value.StartsWith(App2.StringResources.ReadString(32455), (App2.BinaryResources.ReadInt32(11088) != 0), CultureInfo.InvariantCulture))
                {
                    num = UInt16.Parse(value.Remove(App2.BinaryResources.ReadInt32(11092), App2.BinaryResources.ReadInt32(11096)), ((System.Globalization.NumberStyles)(App2.BinaryResources.ReadInt32(11100))));
                }
                else
                {
                    if ((value.StartsWith(App2.StringResources.ReadString(32460))
                                && value.EndsWith(App2.StringResources.ReadString(32460))))
                    {
                        // Encoding.ASCII turns non-ASCII characters into '?', so such characters
                        // yield the byte for '?'.
                        byte[] conv = System.Text.Encoding.ASCII.GetBytes(value.Remove(App2.BinaryResources.ReadInt32(11104), App2.BinaryResources.ReadInt32(11108)).Remove((value.Length - App2.BinaryResources.ReadInt32(11112)), App2.BinaryResources.ReadInt32(11116)));
                        if ((conv.Count() <= App2.BinaryResources.ReadInt32(11120)))
                        {
                            // First throws InvalidOperationException when the inner text is empty.
                            num = conv.First();
                        }
                        else
                        {
                            throw new System.ArgumentException(App2.StringResources.ReadString(32463));
                        }
                    }
                    else
                    {
                        num = UInt16.Parse(value);
                    }
                }
                if ((num == this._LuftSens))
                {
                    return;
                }
                this._LuftSens = num;
                this.UpdateCheckSum();
                this.PropertyEvent(App2.StringResources.ReadString(34110), this.PropertyChangedEvent);
            }
        }
        
        [Category("Struktur \"TKDLuftSensTable\"")]
        [ReadOnly(false)]
        [Description("Typ:                  unsigned 16-Bit[13]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [Browsable(true)]
        public UInt16[] ADWert
        {
            get
            {
                // Returns the live internal array. Writing its elements directly skips the setter,
                // so the checksum and the event are not updated until something calls
                // UpdateCheckSum.
                return this._ADWert;
            }
            set
            {
                // An equal sequence returns early, with no checksum update and no event.
                if (value.SequenceEqual(this._ADWert))
                {
                    return;
                }
                if ((value != null))
                {
                    // An array longer than the current one is rejected, and the current one has 13
                    // entries after construction. A shorter array is padded with zeros, so Export
                    // and Import keep the record's length.
                    if (((value.Length > this._ADWert.Length) 
                                || (value.Length < App2.BinaryResources.ReadInt32(11124))))
                    {
                        throw new System.ArgumentException(App2.StringResources.ReadString(34127));
                    }
                    // Builds a new array, so the caller's array is not kept. For example, 10
                    // values get 3 zeros appended, giving 13 entries.
                    this._ADWert = value.Concat(new UInt16[this._ADWert.Length - value.Length]).ToArray();
                }
                // Recomputed after the array is replaced, because the checksum covers the exported
                // bytes of both arrays.
                this.UpdateCheckSum();
                this.PropertyEvent(App2.StringResources.ReadString(34202), this.PropertyChangedEvent);
            }
        }
        
        [Description("Typ:                  unsigned 16-Bit[13]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
        [Category("Struktur \"TKDLuftSensTable\"")]
        [ReadOnly(false)]
        [Browsable(true)]
        public UInt16[] NormVolStromMitFaktor
        {
            get
            {
                return this._NormVolStromMitFaktor;
            }
            set
            {
                // An equal sequence returns early, as in ADWert.
                if (value.SequenceEqual(this._NormVolStromMitFaktor))
                {
                    return;
                }
                if ((value != null))
                {
                    if (((value.Length > this._NormVolStromMitFaktor.Length) 
                                || (value.Length < App2.BinaryResources.ReadInt32(11128))))
                    {
                        throw new System.ArgumentException(App2.StringResources.ReadString(34127));
                    }
                    // Pads with zeros up to the current length in a new array. It uses the same
                    // length rule and error text as ADWert.
                    this._NormVolStromMitFaktor = value.Concat(new UInt16[this._NormVolStromMitFaktor.Length - value.Length]).ToArray();
                }
                this.UpdateCheckSum();
                this.PropertyEvent(App2.StringResources.ReadString(34215), this.PropertyChangedEvent);
            }
        }
        
        [Browsable(true)]
        [Category("Struktur \"TKDLuftSensTable\"")]
        [ReadOnly(true)]
        [Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   ")]
        public string CheckSum
        {
            get
            {
                // Returns the stored byte as a decimal string.
                return this._checkSum.ToString();
            }
            set
            {
                byte num = byte.Parse(value);
                if ((num == this._checkSum))
                {
                    return;
                }
                this._checkSum = num;
                this.UpdateCheckSum();
                this.PropertyEvent(App2.StringResources.ReadString(32867), this.PropertyChangedEvent);
            }
        }
        
        /// <summary>
        /// The record order is ident, fieldNum, LuftSens, ADWert, NormVolStromMitFaktor, then any
        /// extra bytes. Import reads in this same order, so the two must change together.
        /// </summary>
        public void Export(EndianBinaryWriter binaryWriter)
        {
            // The two scalars go through the writer, so they follow the writer's byte order.
            binaryWriter.Write(((byte)((this._ident & App2.BinaryResources.ReadInt32(11132)))));
            binaryWriter.Write(this._fieldNum);
            binaryWriter.Write(this._LuftSens);
            // Buffer.BlockCopy counts bytes, not elements, so the buffer length is also the byte
            // count to copy. It copies raw memory, so each element keeps the machine's byte order
            // whatever the writer's converter is.
            byte[] _tmpADWert = new byte[((this._ADWert.Length * App2.BinaryResources.ReadInt32(11136)))];
            System.Buffer.BlockCopy(this._ADWert, App2.BinaryResources.ReadInt32(11140), _tmpADWert, App2.BinaryResources.ReadInt32(11144), _tmpADWert.Length);
            binaryWriter.Write(_tmpADWert);
            byte[] _tmpNormVolStromMitFaktor = new byte[((this._NormVolStromMitFaktor.Length * App2.BinaryResources.ReadInt32(11148)))];
            System.Buffer.BlockCopy(this._NormVolStromMitFaktor, App2.BinaryResources.ReadInt32(11152), _tmpNormVolStromMitFaktor, App2.BinaryResources.ReadInt32(11156), _tmpNormVolStromMitFaktor.Length);
            binaryWriter.Write(_tmpNormVolStromMitFaktor);
            // The extra bytes are written only when their count exceeds a resource-defined
            // threshold, each masked first.
            if ((this.unknownBytes.Count > App2.BinaryResources.ReadInt32(11160)))
            {
                binaryWriter.Write(this.unknownBytes.Select((b) => ((byte)((b & App2.BinaryResources.ReadInt32(11256)))))
                            .ToArray());
            }
        }
        
        /// <summary>
        /// A resource-defined base count plus the number of extra bytes, so the length grows with
        /// each byte Import kept.
        /// </summary>
        public int GetLenght()
        {
            return (App2.BinaryResources.ReadInt32(11164) + this.unknownBytes.Count);
        }
        
        public byte GetIdent()
        {
            return this._ident;
        }
        
        public ushort GetFieldNum()
        {
            return this._fieldNum;
        }
        
        /// <summary>
        /// Changes the field without recomputing the checksum or raising PropertyChanged.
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
        /// Returns the live list, so changes made through it show up in later exports.
        /// </summary>
        public List<byte> GetUnknownBytes()
        {
            return this.unknownBytes;
        }
        
        /// <summary>
        /// Stores a copy, so later changes to the caller's list do not reach this record. A null
        /// argument throws ArgumentNullException from ToList.
        /// </summary>
        public void SetUnknownBytes(List<byte> elementBytes)
        {
            this.unknownBytes = elementBytes.ToList();
        }
        
        /// <summary>
        /// Exports into a temporary stream with the given byte order, rewinds to a resource-defined
        /// offset and adds up the bytes it reads. It then writes the negated, masked sum as one
        /// byte to binaryWriter and leaves _checkSum as it is.
        /// </summary>
        public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
        {
            System.IO.MemoryStream _ms = new System.IO.MemoryStream();
            EndianBinaryWriter _tmpbw = new EndianBinaryWriter(_endian, _ms);
            this.Export(_tmpbw);
            _tmpbw.BaseStream.Position = App2.BinaryResources.ReadInt32(11168);
            int _checkSum = App2.BinaryResources.ReadInt32(11172);
            int _temp = App2.BinaryResources.ReadInt32(11176);
            while ((_temp < _tmpbw.BaseStream.Length))
            {
                // The loop counter moves on its own while ReadByte moves the stream, and the loop
                // stops once the counter reaches the stream's length.
                _checkSum = (_checkSum + _tmpbw.BaseStream.ReadByte());
                _temp = (_temp + App2.BinaryResources.ReadInt32(11180));
            }
            binaryWriter.Write(((byte)(((-_checkSum) 
                            & App2.BinaryResources.ReadInt32(11184)))));
        }
        
        /// <summary>
        /// Same calculation as GetCheckSum, but always little-endian, and it stores the result in
        /// _checkSum. Because the sum adds single bytes, swapping the two bytes of a 16-bit value
        /// does not change it.
        /// </summary>
        public void UpdateCheckSum()
        {
            System.IO.MemoryStream _ms = new System.IO.MemoryStream();
            EndianBinaryWriter _tmpbw = new EndianBinaryWriter(EndianBitConverter.Little, _ms);
            this.Export(_tmpbw);
            _tmpbw.BaseStream.Position = App2.BinaryResources.ReadInt32(11188);
            int _checkSum = App2.BinaryResources.ReadInt32(11192);
            int _temp = App2.BinaryResources.ReadInt32(11196);
            while ((_temp < _tmpbw.BaseStream.Length))
            {
                _checkSum = (_checkSum + _tmpbw.BaseStream.ReadByte());
                _temp = (_temp + App2.BinaryResources.ReadInt32(11200));
            }
            this._checkSum = ((byte)(((-_checkSum) 
                            & App2.BinaryResources.ReadInt32(11204))));
        }
        
        /// <summary>
        /// Does nothing unless lenght is above a resource-defined threshold; fields keep their
        /// earlier values in that case. Every field read except the last passes lenght by reference
        /// to DataClasses_Help.ReadValue.
        /// </summary>
        public void Import(EndianBinaryReader br, ref uint lenght)
        {
            if ((lenght > App2.BinaryResources.ReadInt32(11208)))
            {
                this._ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
                this._fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                this._LuftSens = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                int i = App2.BinaryResources.ReadInt32(11212);
                // Fills the existing arrays in place, so each array reads exactly as many values
                // as its current length.
                while ((i < this._ADWert.Length))
                {
                    this._ADWert[i] = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                    i = (i + App2.BinaryResources.ReadInt32(11216));
                }

                int j = App2.BinaryResources.ReadInt32(11220);
                while ((j < this._NormVolStromMitFaktor.Length))
                {
                    this._NormVolStromMitFaktor[j] = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
                    j = (j + App2.BinaryResources.ReadInt32(11224));
                }

                // This loop depends on ReadValue changing lenght through its ref parameter;
                // otherwise it would never end. The event text gets the ident shown as a char and
                // the runtime type.
                if ((lenght != App2.BinaryResources.ReadInt32(11228)))
                {
                    this.unknownBytes.Clear();
                    while ((lenght != App2.BinaryResources.ReadInt32(11232)))
                    {
                        this.unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
                    }
                    if ((UpdateInfoBoxEvent != null))
                    {
                        UpdateInfoBoxEvent(string.Format(App2.StringResources.ReadString(32884), ((char)(this.GetIdent())), this.GetType()), Color.Orange, ((byte)(App2.BinaryResources.ReadInt32(11236))), ((CreateEvents.InformationsTyp)(App2.BinaryResources.ReadInt32(11240))));
                    }
                }
                else
                {
                    // Cleared so that bytes kept from an earlier import are not exported again.
                    this.unknownBytes.Clear();
                }
                // Read straight from br, not through ReadValue, so lenght is not changed for this
                // byte.
                this._checkSum = br.ReadByte();
            }
        }
        
        public bool checkMember(string value, TKDLuftSensTable.MemberKey MemberKey)
        {
            long test;
            // Text that does not parse as a long, or that falls outside the limits, gets the
            // resource-defined default result. For example, with Min 0 and Max 65535, "70000"
            // parses but fails the upper test.
            if (long.TryParse(value, out test))
            {
                if ((test 
                            >= long.Parse(getMinOfMember(MemberKey))))
                {
                    // Max is stored as ulong, so a value above long.MaxValue would make long.Parse
                    // throw OverflowException.
                    return (test <= long.Parse(getMaxOfMember(MemberKey)));
                }
            }
            return (App2.BinaryResources.ReadInt32(11248) != 0);
        }
        
        public static string getMinOfMember(TKDLuftSensTable.MemberKey MemberKey)
        {
            return metaDataCollection[MemberKey].Min.ToString();
        }
        
        public static string getMaxOfMember(TKDLuftSensTable.MemberKey MemberKey)
        {
            return metaDataCollection[MemberKey].Max.ToString();
        }
        
        public bool getVisibleOfMember(TKDLuftSensTable.MemberKey MemberKey)
        {
            return metaDataCollection[MemberKey].Visible;
        }
        
        public string getAdressOfMember(TKDLuftSensTable.MemberKey MemberKey)
        {
            return metaDataCollection[MemberKey].Adress;
        }
        
        public string getDenominationalNumberSystemOfMember(TKDLuftSensTable.MemberKey MemberKey)
        {
            return metaDataCollection[MemberKey].DenominationalNumberSystem;
        }
        
        /// <summary>
        /// klont die Klasse
        /// </summary>
        public TKDLuftSensTable DeepClone()
        {
            // MemberwiseClone copies references, so the arrays and the list are replaced next and
            // edits to the clone leave the original alone. Tag1 and Tag2 still point to the same
            // objects.
            TKDLuftSensTable clone = ((TKDLuftSensTable)(this.MemberwiseClone()));
            // Cleared so that subscribers of the original get no events from the clone.
            clone.PropertyChangedEvent = null;
            clone._ADWert = ((UInt16[])(this._ADWert.Clone()));
            clone._NormVolStromMitFaktor = ((UInt16[])(this._NormVolStromMitFaktor.Clone()));
            clone.unknownBytes = new List<byte>(this.unknownBytes);
            return clone;
        }
    }
}

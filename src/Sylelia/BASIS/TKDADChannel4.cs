/*
 * Holds one fixed-layout binary record (an 8-bit ident, a 16-bit field number, four 16-bit
 * thresholds, five message bytes and an 8-bit checksum) and converts it to and from a stream.
 * Import fills the fields from an EndianBinaryReader and keeps any bytes between the message and
 * the checksum in unknownBytes. Export writes the fields back in the same order, without the
 * checksum. The checksum is the two's complement of the byte sum after the ident: the FieldNum,
 * Schwelle and Message setters recompute it, and GetCheckSum writes it out. Per-member limits and
 * offsets sit in a static table that every constructor rebuilds and that checkMember and the
 * getters read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace SYLELIA.BASIS
{
    [Serializable]
    public class TKDADChannel4 : Collective, KDFExport, KDFImport, INotifyPropertyChanged
    {
    /// <summary>
    /// Matches the ident metadata below, where Min and Max are both 17 (0x11).
    /// </summary>
    private const int DefaultIdent = 0x11;
    public enum MemberKey 
    {
      ident,
      fieldNum,
      Schwelle,
      Message,
      checkSum
    }
    /// <summary>
    /// Static, so one subscriber list serves every instance; Import posts its surplus-byte notice
    /// through it.
    /// </summary>
    public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
    public int iInternNumberOfInstance;
    private byte  _ident;
    private ushort  _fieldNum;
    private ushort []  _Schwelle;
    private byte []  _Message;
    private byte  _checkSum;
    /// <summary>
    /// Bytes found between Message and the checksum on import; Export writes them back, and
    /// GetLenght and the checksum both include them.
    /// </summary>
    public List<byte> unknownBytes;
    private object tag1;
    private object tag2;
    /// <summary>
    /// Static and reassigned by every constructor, so all instances share the table built by the
    /// last one; the static getMinOfMember and getMaxOfMember need at least one instance to have
    /// been created first.
    /// </summary>
    private static Dictionary <MemberKey, MemberMetaData> 
     ___Metadata;

    public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
    {
      if (UpdateInfoBoxEvent != null)
        UpdateInfoBoxEvent(_text, _linecolor, _newlinesaftertext, _linetyp);
    }
    /// <summary>
    /// NonSerialized, so DeepClone does not carry subscribers over and a clone starts with none.
    /// </summary>
    [field: NonSerialized()]
    public event PropertyChangedEventHandler PropertyChanged;
    [Browsable(false)]
    public object Tag1
    {
      get
      {
        return tag1;
      }
      set
      {
        // Tags are not part of the exported record, so they leave the checksum alone.
        tag1 = value;
        NotifyPropertyChanged(nameof(Tag1));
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
        NotifyPropertyChanged(nameof(Tag2));
      }
    }
    [Description("Typ:                  unsigned 8-Bit\n" +
                "Beschreibung:  ")]
    [Category("Struktur \"TKDADChannel4\"")]
    [ReadOnly(true)]
    [Browsable(true)]
    public byte Ident
    {
      get
      {
        return _ident;
      }
    }
     [Browsable(true)]
     [ReadOnly(false)]
    [Category("Struktur \"TKDADChannel4\"")]
    [Description("Typ:                  unsigned 16-Bit\n" +
                "Stellenwert:       Basis16\n" +
                "Min-Max Wert:   0 , 65535\n" +
                "Beschreibung:  ")]
    public string FieldNum
    {
      get
      {
        return _fieldNum.ToString();
      }
      set
      {
        // Convert.ToUInt16 throws for non-numeric text or values outside 0 to 65535, which leaves
        // the field unchanged; an equal value returns early without notifying.
        if (System.Convert.ToUInt16(value) == _fieldNum)
          return;
        _fieldNum = System.Convert.ToUInt16(value);
        UpdateCheckSum();
        NotifyPropertyChanged(nameof(FieldNum));
      }
    }
    [Description("Typ:                  unsigned 16-Bit[4]\n" +
     "Stellenwert:       Basis16\n" +
     "Min-Max Wert:   0 , 65535\n" +
     "Beschreibung:  ")]
    [Category("Struktur \"TKDADChannel4\"")]
    [ReadOnly(false)]
    [Browsable(true)]
    public ushort  [] Schwelle
    {
      get
      {
        return _Schwelle;
      }
      set
      {
        // SequenceEqual compares element by element, so a new array holding the same four values
        // raises no notification.
        if (value.SequenceEqual(_Schwelle))
          return;
        if (value != null)
        {
          // _Schwelle always has 4 elements, so the two tests together accept only length 4;
          // length 3 or 5 throws.
          if (value.Length > _Schwelle.Length ||
                      value.Length < 4)
            throw new System.InvalidOperationException ("Property 'Schwelle' muss Laenge '4' aufweisen.");
          
          // The caller's array is kept by reference, so later writes into it, or into the array
          // the getter returns, change the record without refreshing the checksum.
          _Schwelle = value;
        }

        UpdateCheckSum();
        NotifyPropertyChanged(nameof(Schwelle));
      }
    }
    [Description("Typ:                  unsigned 8-Bit[5]\n" +
     "Stellenwert:       Basis16\n" +
     "Min-Max Wert:   0 , 255\n" +
     "Beschreibung:  ")]
    [ReadOnly(false)]
    [Browsable(true)]
    [Category("Struktur \"TKDADChannel4\"")]
    public byte  [] Message
    {
      get
      {
        return _Message;
      }
      set
      {
        if (value.SequenceEqual(_Message))
          return;
        if (value != null)
        {
          // _Message always has 5 elements, so only an array of exactly 5 passes these tests.
          if (value.Length > _Message.Length ||
                      value.Length < 5)
            throw new System.InvalidOperationException ("Property 'Message' muss Laenge '5' aufweisen.");
          
          _Message = value;
        }

        UpdateCheckSum();
        NotifyPropertyChanged(nameof(Message));
      }
    }
    [Browsable(true)]
    [ReadOnly(true)]
    [Description("Typ:                  unsigned 8-Bit\n" +
     "Stellenwert:       Basis16\n" +
     "Beschreibung:   ")]
    [Category("Struktur \"TKDADChannel4\"")]
    public String CheckSum
    {
      get
      {
        return _checkSum.ToString();
      }
      set
      {
        if (System.Convert.ToByte(value) == _checkSum)
          return;
        _checkSum = System.Convert.ToByte(value);
        UpdateCheckSum();
        NotifyPropertyChanged(nameof(CheckSum));
      }
    }

    public TKDADChannel4 () 
    {
      _ident = DefaultIdent;
      _Schwelle = new ushort  [4];
      _Message = new byte  [5];
      unknownBytes = new List<byte>();
      ___Metadata = new Dictionary<MemberKey, MemberMetaData>();
      ___Metadata.Add(MemberKey.ident, new MemberMetaData()
              {
                Min = 17,
                Max = 17,
                Visible = false,
                Adress = "nicht existierend",
                DenominationalNumberSystem = "unsigned 8-Bit"
      });
      // Adress values are byte offsets in the exported layout: ident at 0, fieldNum at 1 to 2, the
      // four thresholds at 3 to 0xA, the five message bytes at 0xB to 0xF and the checksum at
      // 0x10.
      ___Metadata.Add(MemberKey.fieldNum, new MemberMetaData()
              {
                Min = 0,
                Max = 65535,
                Visible = true,
                Adress = "0x1",
                DenominationalNumberSystem = "unsigned 8-Bit"
      });
      ___Metadata.Add(MemberKey.Schwelle, new MemberMetaData()
              {
                Min = 0,
                Max = 65535,
                Visible = true,
                Adress = "0x3",
                DenominationalNumberSystem = "unsigned 8-Bit"
      });
      ___Metadata.Add(MemberKey.Message, new MemberMetaData()
              {
                Min = 0,
                Max = 255,
                Visible = true,
                Adress = "0xB",
                DenominationalNumberSystem = "unsigned 8-Bit"
      });
      ___Metadata.Add(MemberKey.checkSum, new MemberMetaData()
              {
                Min = 0,
                Max = 255,
                Visible = true,
                Adress = "0x10",
                DenominationalNumberSystem = "unsigned 8-Bit"
      });
    }
    /// <summary>
    /// Writes the ident, fieldNum, thresholds and message (16 bytes), then any unknownBytes, but
    /// not the checksum. GetCheckSum and UpdateCheckSum reuse this output to compute the checksum,
    /// and GetCheckSum is what writes that final byte to a caller's writer.
    /// </summary>
    public void Export(EndianBinaryWriter binaryWriter)
    {
      binaryWriter.Write((byte) (_ident & 0xFF));

      binaryWriter.Write((ushort) _fieldNum);
      
      // The thresholds are written one by one, so like _fieldNum they follow the writer's
      // configured endianness.
      foreach (ushort schwelle in _Schwelle)
        binaryWriter.Write((ushort) schwelle);
      binaryWriter.Write(_Message.Select(c => (byte) (c & 0xFF)).ToArray());

      if (unknownBytes.Count != 0)
        binaryWriter.Write(unknownBytes.Select(c => (byte) (c & 0xFF)).ToArray());
    }
    public int GetLenght()
    {
      // 16 record bytes and the checksum, as the member addresses show (checksum at 0x10).
      return 17 + unknownBytes.Count;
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
    /// Unlike the FieldNum setter, this neither recomputes the checksum nor raises PropertyChanged.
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
    /// Returns the live list, so changes made through it affect Export, GetLenght and the checksum.
    /// </summary>
    public List<byte >  GetUnknownBytes()
    {
      return unknownBytes;
    }
    public void SetUnknownBytes(List<byte>  elementBytes)
    {
      // ToList copies, so later changes to the caller's list do not reach this record.
      unknownBytes = elementBytes.ToList();
    }
    /// <summary>
    /// Exports into a scratch stream, sums every byte from offset 1 on (skipping the ident) and
    /// writes the low byte of the negated sum. Byte order does not change a byte sum, so the result
    /// equals UpdateCheckSum's. Example: fieldNum 1 and everything else 0 gives a sum of 1 and a
    /// checksum of 0xFF, and 1 + 0xFF = 0x100 wraps to 0.
    /// </summary>
    public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
    {
      MemoryStream MemStreamTmp = new MemoryStream ();
      EndianBinaryWriter binWriterTmp = new EndianBinaryWriter (_endian, MemStreamTmp);
      
      this.Export(binWriterTmp);

      MemStreamTmp.Position = 1;
      int cs = 0;
      // cnt starts at 1 because the stream already sits past the ident, so Length minus 1 bytes
      // are summed; with no unknownBytes that is 15 bytes.
      int cnt = 1;
      if (cnt < MemStreamTmp.Length)
  do 
        { 
          cs += MemStreamTmp.ReadByte();
          cnt++;
        }
        while (cnt < MemStreamTmp.Length);
      
      binaryWriter.Write((byte) (-cs & 0xFF));
      
    }
    /// <summary>
    /// Computes the same sum as GetCheckSum but stores it in _checkSum; little endian is fixed here
    /// because byte order does not affect the sum.
    /// </summary>
    public void UpdateCheckSum()
    {
      MemoryStream MemStreamTmp = new MemoryStream ();
      EndianBinaryWriter binWriterTmp = new EndianBinaryWriter (EndianBitConverter.Little, MemStreamTmp);
      
      this.Export(binWriterTmp);

      MemStreamTmp.Position = 1;
      int cs = 0;
      int cnt = 1;
      if (cnt < MemStreamTmp.Length)
  do 
        { 
          cs += MemStreamTmp.ReadByte();
          cnt++;
        }
        while (cnt < MemStreamTmp.Length);

      _checkSum = (byte) (-cs & 0xFF);
   }  
    /// <summary>
    /// Reads the fields in Export's order when lenght is positive, passing lenght by reference to
    /// each ReadValue call. The checksum is read directly from br at the end, so at the surplus
    /// check lenght still counts that byte. No PropertyChanged is raised, and the stored checksum
    /// is not compared with a recomputed one.
    /// </summary>
    public void Import(EndianBinaryReader br, ref uint lenght)
    {

      if (lenght > 0)
      {
         _ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);

        _fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);

        int cnt = 0;
        if (cnt < _Schwelle.Length)
  do 
          { 
            _Schwelle[cnt] = DataClasses_Help.ReadValue<ushort>(br, ref lenght);

            cnt++;
          }
          while (cnt < _Schwelle.Length);

        int cnt1 = 0;
        if (cnt1 < _Message.Length)
  do 
          { 
            _Message[cnt1] = DataClasses_Help.ReadValue<byte>(br, ref lenght);

            cnt1++;
          }
          while (cnt1 < _Message.Length);

        // When the remaining count is not 1, every remaining byte before the checksum is kept in
        // unknownBytes and listeners are told how many were found. Otherwise earlier leftovers are cleared.
        if (lenght != 1)
        {
           unknownBytes.Clear();
           // The loop ends once ReadValue has brought lenght down to 1, the checksum byte; for
           // example, lenght 4 here collects 3 bytes. If lenght is already 0, nothing is read but
           // the notice still reports 0 bytes.
           while (lenght > 1)
            unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
           if  (UpdateInfoBoxEvent != null) 
            TKDADChannel4.InvokeUpdateInfoBoxEvent("Hinweis: Im " + this.ToString() + " mit der internen Instanznr: " + this.iInternNumberOfInstance + " wurden " + unknownBytes.Count + " überzählige Bytes gefunden, die nicht von der Struktur erfasst werden!!!", System.Drawing.Color.Fuchsia, 1, CreateEvents.InformationsTyp.DEFAULT);

        }
        else
          unknownBytes.Clear();

        // Read through br itself, outside the lenght bookkeeping that ReadValue performs.
        _checkSum = br.ReadByte();

      }
    }
    /// <summary>
    /// Accepts only text that parses as a long within the member's Min and Max. For example,
    /// "70000" for fieldNum exceeds 65535 and "abc" fails to parse, and both give false; ident
    /// passes only for 17.
    /// </summary>
    public bool checkMember(String value, MemberKey MemberKey)
    { 
      long memberValue;  

      if (long.TryParse(value, out memberValue))
      {
        if (memberValue < ___Metadata[MemberKey].Min)
          return false;
        if (memberValue > (long)___Metadata[MemberKey].Max)
          return false;
      }
      else
        return false;
      return true;

    }
    public static string getMinOfMember(MemberKey MemberKey)
    {
      return ___Metadata[MemberKey].Min.ToString();
    }
    public static string getMaxOfMember(MemberKey MemberKey)
    {
      return ___Metadata[MemberKey].Max.ToString();
    }
    public bool getVisibleOfMember(MemberKey MemberKey)
    {
      return ___Metadata[MemberKey].Visible;
    }
    public string getAdressOfMember(MemberKey MemberKey)
    {
      return ___Metadata[MemberKey].Adress;
    }
    public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
    {
      return ___Metadata[MemberKey].DenominationalNumberSystem;
    }
    private void NotifyPropertyChanged(string info)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(info));
    }
    /// <summary>
    /// Round-trips through BinaryFormatter, so the arrays and unknownBytes in the clone are new
    /// copies. Tag1 and Tag2 values must be serializable or Serialize throws, and the static
    /// metadata and static event are not part of the copy.
    /// </summary>
    public TKDADChannel4 DeepClone()
    {
      using (var ms = new MemoryStream())
      {
        var formatter = new BinaryFormatter();
        formatter.Serialize(ms, this);
        ms.Position = 0;

        return (TKDADChannel4)formatter.Deserialize(ms);
      }
    }
  }
}

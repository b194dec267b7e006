/*
 * Models one fixed-layout binary record and keeps its checksum in step with its fields. The record
 * is one ident byte, a 16-bit field number, four 16-bit thresholds and five message bytes,
 * followed by any surplus bytes and then a one-byte checksum. Import fills the fields from a
 * length-counted reader and Export writes them back, so the field order in both must match. Each
 * editable setter recomputes the checksum and raises PropertyChanged, and a shared static table
 * supplies min/max and display metadata per member.
 */
#pragma warning disable RCS1036
#pragma warning disable RCS1110
namespace SYLELIA.BASIS
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using static SYLELIA.BASIS.CreateEvents;
	using static System.Convert;
	using static System.Text.Encoding;

	[Serializable]
	public class TKDADChannel1 : Collective, KDFExport, KDFImport, INotifyPropertyChanged
	{
		/// <summary>
		/// Sum of the layout: 1 ident + 2 fieldNum + 4×2 thresholds + 5 message bytes + 1 checksum
		/// = 17.
		/// </summary>
		private const int ElementLength = 17;
		/// <summary>
		/// Static, so one subscriber list serves every instance; Import raises it when a record
		/// carries surplus bytes.
		/// </summary>
		public static event UpdateInfoBoxEventHandler UpdateInfoBoxEvent;

		public static void InvokeUpdateInfoBoxEvent(string _text, Color _linecolor, byte _newlinesaftertext, InformationsTyp _linetyp)
		{
			UpdateInfoBoxEvent?.Invoke(_text, _linecolor, _newlinesaftertext, _linetyp);
		}

		/// <summary>
		/// Marked NonSerialized so the serialized record does not carry its UI subscribers with it.
		/// </summary>
		[field: NonSerialized()]
		public event PropertyChangedEventHandler PropertyChanged;

		public enum MemberKey { ident, fieldNum, Schwelle, Message, checkSum };

		public int iInternNumberOfInstance;

		private object tag1;
		[Browsable(false)]
		public object Tag1
		{
			get { return tag1; }
			set { tag1 = value; RaisePropertyChanged("Tag1"); }
		}

		private object tag2;
		[Browsable(false)]
		public object Tag2
		{
			get { return tag2; }
			set { tag2 = value; RaisePropertyChanged("Tag2"); }
		}

		public TKDADChannel1()
		{
			_ident = 0x40;
			// These array sizes fix the record layout; the setters pad shorter input back to these
			// lengths.
			_Schwelle = new ushort[4];
			_Message = new byte[5];
			unknownBytes = new List<byte>();

			// The table is static, so every construction replaces it with a table holding the same
			// entries.
			ElementInfoDictionary = new Dictionary<MemberKey, MemberMetaData>();
			ElementInfoDictionary.Add(MemberKey.ident, new MemberMetaData { Min = 0, Max = 255, Visible = true, Adress = 1.ToString(), DenominationalNumberSystem = "Hex" });
			ElementInfoDictionary.Add(MemberKey.fieldNum, new MemberMetaData { Min = 0, Max = ushort.MaxValue, Visible = true, Adress = 2.ToString(), DenominationalNumberSystem = "Hex" });
			ElementInfoDictionary.Add(MemberKey.Schwelle, new MemberMetaData { Min = 0, Max = ushort.MaxValue, Visible = true, Adress = 3.ToString(), DenominationalNumberSystem = "Hex" });
			ElementInfoDictionary.Add(MemberKey.Message, new MemberMetaData { Min = 0, Max = byte.MaxValue, Visible = true, Adress = 21.ToString(), DenominationalNumberSystem = "Hex" });
			ElementInfoDictionary.Add(MemberKey.checkSum, new MemberMetaData { Min = 0, Max = byte.MaxValue, Visible = true, Adress = 26.ToString(), DenominationalNumberSystem = "Hex" });
		}

		private void RaisePropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		private byte _ident;
		[Category("Struktur \"TKDADChannel1\"")]
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("Typ:                  unsigned 8-Bit" + "\n" +
			   "Beschreibung:  ")]
		public byte Ident
		{
			get { return _ident; }
		}

		private ushort _fieldNum;
		[Category("Struktur \"TKDADChannel1\"")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Typ:                  unsigned 16-Bit" + "\n" +
					 "Stellenwert:       Basis16" + "\n" +
					 "Min-Max Wert:   0 , 65535" + "\n" +
					 "Beschreibung:  ")]
		public string FieldNum
		{
			get { return _fieldNum.ToHexString(); }
			set
			{
				// An unchanged value returns early, so no checksum work and no change notification
				// happen.
				if (value.HexToLong() == _fieldNum)
				{
					return;
				}

				// The cast keeps only the low 16 bits of the parsed value.
				_fieldNum = (ushort)value.HexToLong();
				UpdateCheckSum();
				RaisePropertyChanged("FieldNum");
			}
		}
		private ushort[] _Schwelle;
		[Category("Struktur \"TKDADChannel1\"")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Typ:                  unsigned 16-Bit[4]" + "\n" +
					 "Stellenwert:       Basis16" + "\n" +
					 "Min-Max Wert:   0 , 65535" + "\n" +
					 "Beschreibung:  ")]
		public ushort[] Schwelle
		{
			get { return (_Schwelle); }
			set
			{
				// A null value skips the equality check and the copy, but still recomputes the
				// checksum and notifies.
				if (value != null && value.SequenceEqual(_Schwelle))
				{
					return;
				}

				if (value != null)
				{
					// A shorter array is accepted and padded with zeros, so
					// the record keeps its fixed 17-byte length.
					if (value.Length > _Schwelle.Length || value.Length < 1)
					{
						throw new ArgumentOutOfRangeException("Array-Size");
					}
					// For example, {5, 6} is stored as {5, 6, 0, 0}.
					_Schwelle = value.Concat(new UInt16[_Schwelle.Length - value.Length]).ToArray();
				}
				UpdateCheckSum();
				RaisePropertyChanged("Schwelle");
			}
		}
		private byte[] _Message;
		[Category("Struktur \"TKDADChannel1\"")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Typ:                  unsigned 8-Bit[5]" + "\n" +
					 "Stellenwert:       Basis16" + "\n" +
					 "Min-Max Wert:   0 , 255" + "\n" +
					 "Beschreibung:  ")]
		public byte[] Message
		{
			get { return (_Message); }
			set
			{
				if (value != null && value.SequenceEqual(_Message))
				{
					return;
				}

				if (value != null)
				{
					// Same rule as the thresholds: one to five bytes, so {0x41} is stored as
					// {0x41, 0, 0, 0, 0}.
					if (value.Length > _Message.Length || value.Length < 1)
					{
						throw new ArgumentOutOfRangeException("Array-Size");
					}
					_Message = value.Concat(new byte[_Message.Length - value.Length]).ToArray();
				}
				UpdateCheckSum();
				RaisePropertyChanged("Message");
			}
		}

		private byte _checkSum;
		[Category("Struktur \"TKDADChannel1\"")]
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("Typ:                  unsigned 8-Bit" + "\n" +
					 "Stellenwert:       Basis16" + "\n" +
					 "Beschreibung:   ")]
		public string CheckSum
		{
			get { return _checkSum.ToHexString(); }
			set
			{
				if (value.HexToLong() == _checkSum)
				{
					return;
				}

				_checkSum = (byte)value.HexToLong();
				UpdateCheckSum();
				RaisePropertyChanged("CheckSum");
			}
		}

		#region INTERFACE-METHODEN


		public void Export(EndianBinaryWriter binaryWriter)
		{
			// Export writes the 16 field bytes and any surplus bytes, but never the checksum byte.
			binaryWriter.Write((byte)(_ident & (byte)0xFF));
			binaryWriter.Write(_fieldNum);
			// The thresholds are written one by one, so they follow the writer's byte order like
			// _fieldNum above.
			foreach (UInt16 s in _Schwelle) { binaryWriter.Write(s); }
			binaryWriter.Write(_Message.Select((byte Message) => (byte)(Message & 255)).ToArray());
			// Surplus bytes from Import are written back unchanged, so they also count toward the
			// checksum sum.
			if (unknownBytes.Count > 0)
			{
				binaryWriter.Write(unknownBytes.Select((byte _unknowByte) => (byte)(_unknowByte & 255)).ToArray());
			}
		}

		public int GetLenght()
		{
			// The 17 includes the checksum byte, which Export leaves for GetCheckSum to write.
			return (ElementLength + unknownBytes.Count);
		}

		public byte GetIdent()
		{
			return _ident;
		}

		public ushort GetFieldNum()
		{
			return _fieldNum;
		}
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

		public List<byte> unknownBytes;
		public List<byte> GetUnknownBytes()
		{
			return unknownBytes;
		}

		public void SetUnknownBytes(List<byte> elementBytes)
		{
			// Stores a copy, so later changes to the caller's list do not reach this record.
			unknownBytes = elementBytes.ToList();
		}

		/// <summary>
		/// Exports into a scratch stream, sums every byte and writes the complement to the caller's
		/// writer. Calling it right after Export on the same writer completes the record.
		/// </summary>
		public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
		{
			MemoryStream streamWrite = new MemoryStream();
			EndianBinaryWriter binaryWriterWrite = new EndianBinaryWriter(_endian, streamWrite);
			Export(binaryWriterWrite);
			binaryWriterWrite.BaseStream.Position = 0;
			int num = 0;
			int j = 0;
			while (j < binaryWriterWrite.BaseStream.Length)
			{
				num += binaryWriterWrite.BaseStream.ReadByte();
				j += 1;
			}
			// Negating and masking makes the data bytes plus the checksum sum to zero mod 256; a
			// sum of 0x1A3 gives 0x5D, and 0xA3 + 0x5D = 0x100.
			binaryWriter.Write((byte)(-num & byte.MaxValue));
		}

		public void UpdateCheckSum()
		{
			MemoryStream streamWrite = new MemoryStream();
			// Little-endian is fixed here, but a plain byte sum does not depend on byte order, so
			// this matches GetCheckSum for any converter.
			EndianBinaryWriter binaryWriterWrite = new EndianBinaryWriter(EndianBitConverter.Little, streamWrite);
			Export(binaryWriterWrite);
			binaryWriterWrite.BaseStream.Position = 0;
			int num = 0;
			int j = 0;
			while (j < binaryWriterWrite.BaseStream.Length)
			{
				num += binaryWriterWrite.BaseStream.ReadByte();
				j += 1;
			}
			_checkSum = (byte)(-num & byte.MaxValue);
		}


		public void Import(EndianBinaryReader br, ref uint lenght)
		{
			// A shorter length reads nothing, and the object keeps its previous field values.
			if (lenght >= ElementLength)
			{
				_ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				_fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
				int i = 0;
				while (i < _Schwelle.Length)
				{
					_Schwelle[i] = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
					i += 1;
				}
				int j = 0;
				while (j < _Message.Length)
				{
					_Message[j] = DataClasses_Help.ReadValue<byte>(br, ref lenght);
					j += 1;
				}
				// After the 16 field bytes, a remaining length of exactly one means only the
				// checksum is left; anything more is surplus data.
				if ((int)lenght != 1)
				{
					unknownBytes.Clear();
					// Surplus bytes are collected until one byte of the length remains for the
					// checksum.
					while ((int)lenght != 1)
					{
						unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
					}
					if (UpdateInfoBoxEvent != null)
					{
						UpdateInfoBoxEvent(string.Format("TKDADChannel1 {0}{1} gelesen mit Bytes zuviel. Werden beim exportieren unveraendert mitgeschrieben", (char)GetIdent(), GetFieldNum()), Color.Red, (byte)1, InformationsTyp.ERROR);
					}
				}
				else
				{
					unknownBytes.Clear();
				}
				// The stored checksum is taken as read, not recomputed from the imported fields.
				_checkSum = br.ReadByte();
			}
		}


		#endregion

		/// <summary>
		/// Prüft ob der Wert kleiner als das Maximum und größer als das Minimum ist.
		/// </summary>
		/// <param name="value">Wert als Hexstring mit 0x, 0 oder 0d davor oder dezimal.</param>
		/// <param name="MemberKey">Index des Variablen-Dictionarys.</param>
		public bool checkMember(string value, MemberKey MemberKey)
		{
			long lValue;
			// Text that cannot be parsed fails the check.
			if (value.ToLong(out lValue))
			{
				// The limits travel through strings from the static table and are parsed back to
				// long, so the check is inclusive at both ends; for fieldNum, 70000 exceeds 65535
				// and returns false.
				if (lValue >= ToInt64(getMinOfMember(MemberKey)))
				{
					return (lValue <= ToInt64(getMaxOfMember(MemberKey)));
				}
			}
			return false;
		}

		/// <summary>
		/// Kontrolle des variablen Dictionarys.
		/// </summary>
		/// <param name="MemberKey">Index des Variablen-Dictionarys.</param> 
		public static string getMinOfMember(MemberKey MemberKey)
		{
			MemberMetaData settings;
			settings = ElementInfoDictionary[MemberKey];
			return settings.Min.ToString();
		}

		public static string getMaxOfMember(MemberKey MemberKey)
		{
			MemberMetaData settings;
			settings = ElementInfoDictionary[MemberKey];
			return settings.Max.ToString();
		}

		public bool getVisibleOfMember(MemberKey MemberKey)
		{
			return ElementInfoDictionary[MemberKey].Visible;
		}

		public string getAdressOfMember(MemberKey MemberKey)
		{
			return ElementInfoDictionary[MemberKey].Adress;
		}

		public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
		{
			return ElementInfoDictionary[MemberKey].DenominationalNumberSystem;
		}

		private static Dictionary<MemberKey, MemberMetaData> ElementInfoDictionary;

		/// <summary>
		/// Erstellt einen DeepClone des Objektes.
		/// </summary>
		public TKDADChannel1 DeepClone()
		{
			// MemberwiseClone shares the arrays and the list, so each is replaced by a copy below;
			// Tag1 and Tag2 stay shared references.
			TKDADChannel1 clone = (TKDADChannel1)MemberwiseClone();
			// Clearing the event keeps the clone from notifying the original's subscribers.
			clone.PropertyChanged = null;
			clone._Schwelle = (ushort[])_Schwelle.Clone();
			clone._Message = (byte[])_Message.Clone();
			clone.unknownBytes = unknownBytes == null ? null : new List<byte>(unknownBytes);
			return clone;
		}
	}
}

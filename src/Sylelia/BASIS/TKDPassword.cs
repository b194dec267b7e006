/*
 * Models one fixed-layout binary record (an identifier byte, a 16-bit field number, a password
 * byte array and a one-byte checksum) and exposes it for editing in a property grid, with numbers
 * shown as hex strings. Import fills the fields from a reader and keeps any bytes past the fixed
 * part in unknownBytes. Export writes everything except the checksum, and GetCheckSum writes the
 * checksum after it. Setters that change a value recompute the checksum through UpdateCheckSum,
 * then raise PropertyChanged. Per-member limits and addresses sit in a static dictionary that the
 * constructor builds.
 */
namespace SYLELIA.BASIS
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using System.Xml.Serialization;
	using System.IO;
	using System.ComponentModel;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Drawing;

	[Serializable]
	
	public class TKDPassword : Collective, KDFExport, KDFImport
	, INotifyPropertyChanged
	{
		private const int lenghtOfStruct = 11;

		public enum MemberKey
		{
			 ident
			,fieldNum
			,Password
			,checkSum
		}
		/// <summary>
		/// The metadata dictionary is static but rebuilt on every construction, so all instances
		/// share the last one built. The static getMinOfMember and getMaxOfMember need at least one
		/// instance to exist first, or they index a null dictionary.
		/// </summary>
		public TKDPassword()
		{
			_ident = (byte)Constants.ushortUFA32_53;
			_Password = new byte[Constants.byteUFA8_7];
			unknownBytes = new List<byte>();
			metaDataDictionary = new Dictionary<MemberKey, MemberMetaData>();
			// The Adress values follow the export order, each one stepping by the previous
			// member's byte width.
			metaDataDictionary.Add(MemberKey.ident, new MemberMetaData() { Min = 0, Max = 255, Visible = true, Adress = "0x0001", DenominationalNumberSystem = "Basis16"});
			metaDataDictionary.Add(MemberKey.fieldNum, new MemberMetaData() { Min = 0, Max = 65535, Visible = true, Adress = "0x0002", DenominationalNumberSystem = "Basis16" });
			metaDataDictionary.Add(MemberKey.Password, new MemberMetaData() { Min = 0, Max = 255, Visible = true, Adress = "0x0004", DenominationalNumberSystem = "Basis16" });
			metaDataDictionary.Add(MemberKey.checkSum, new MemberMetaData() { Min = 0, Max = 255, Visible = true, Adress = "0x000B", DenominationalNumberSystem = "Basis16" });
		}

		#region Events

		public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;

		public static void InvokeUpdateInfoBoxEvent(string _text, Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
		{
			// Copying the handler to a local keeps a concurrent unsubscribe between the null check
			// and the call from causing a null invocation.
			var handler = UpdateInfoBoxEvent;
			if (handler != null)
				handler(_text, _linecolor, _newlinesaftertext, _linetyp);
		}

		#endregion

		#region PropertyChangedImplementation
		[field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Tags
		private object tag1;
		[Browsable(false)]
		public object Tag1
		{ get { return tag1; } set { tag1=value; notifyPropertyChanged("Tag1"); } }
		private object tag2;
		[Browsable(false)]
		public object Tag2
		{ get { return tag2; } set { tag2=value; notifyPropertyChanged("Tag2"); } }
		#endregion

		#region Members
		private byte _ident;
		[Category("Struktur \"TKDPassword\"")]
		[Description("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
		[ReadOnly(true)]
		[Browsable(true)]
		public byte Ident
		{
			get { return _ident; }
		}
		private ushort _fieldNum;
		[Category("Struktur \"TKDPassword\"")]
		[Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
		[Browsable(true)]
		[ReadOnly(false)]
		public string FieldNum
		{
			get { return _fieldNum.ToHexString(); }
			set
			{
				// Only a changed value is stored, so equal input leaves the checksum alone and
				// raises no event.
				if (value.HexToUInt16() != this._fieldNum)
				{
					this._fieldNum = value.HexToUInt16();
					this.UpdateCheckSum();
					notifyPropertyChanged("FieldNum");
				}
				else return;
			}
		}
		private byte[] _Password;
		[Category("Struktur \"TKDPassword\"")]
		[Description("Typ:                  unsigned 8-Bit[7]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  ")]
		[Browsable(true)]
		[ReadOnly(false)]
		public byte[] Password
		{
			get { return _Password; }
			set
			{
				// SequenceEqual throws on a null value before any other check runs.
				if (value.SequenceEqual(this._Password) == true)
				{
					return;
				}
				else
				{
					// Accepts arrays no longer than the current one and pads them with zeros, so the
					// record keeps its length.
					if(value != null) if (value.Length > this._Password.Length || value.Length < Constants.uintUI32_0) throw new ArgumentOutOfRangeException(Resources.R.OutOfRange);
					// For example, with a current length of 7, a 3-byte value gets 4 zero bytes
					// appended.
					this._Password = value.Concat(new byte[this._Password.Length - value.Length]).ToArray();
				}
				this.UpdateCheckSum();
				notifyPropertyChanged("Password");
			}

		}
		private byte _checkSum;
		[Category("Struktur \"TKDPassword\"")]
		[Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   ")]
		[ReadOnly(true)]
		[Browsable(true)]
		public string CheckSum
		{
			get { return _checkSum.ToHexString(); }
			set
			{
				// Whatever value is stored here, UpdateCheckSum then replaces it with the sum
				// computed from the other fields.
				if (value.HexToUInt8() != this._checkSum)
				{
					this._checkSum = value.HexToUInt8();
					this.UpdateCheckSum();
					notifyPropertyChanged("CheckSum");
				}
				else return;
			}
		}
		public List<byte> unknownBytes;
		#endregion

		#region Wrapper for Set Methods
		private void notifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		#endregion



		#region Helper methods

		/// <summary>
		/// The checksum is not written here, so a full record needs Export followed by GetCheckSum
		/// on the same writer. The field number follows the writer's byte order.
		/// </summary>
		public void Export(EndianBinaryWriter binaryWriter)
		{
			binaryWriter.Write((byte)(this._ident & 0xFF));
			binaryWriter.Write(this._fieldNum);
			binaryWriter.Write(this._Password.Select(e => (byte)(e & 0xFF)).ToArray());
			// at the Ends on unknown then write it back
			if (unknownBytes.Count > Constants.intSI32_0)
				binaryWriter.Write(unknownBytes.Select(e => (byte)(e & 0xFF)).ToArray());
		}
		public int GetLenght()
		{
			// Three bytes, the seven password bytes and the checksum byte, then unknownBytes.
			return lenghtOfStruct + unknownBytes.Count;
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
		/// Unlike the FieldNum setter, this neither recomputes the checksum nor raises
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
		/// Returns the live list, so changes by the caller alter what Export writes.
		/// </summary>
		public List<byte> GetUnknownBytes()
		{
			return this.unknownBytes;
		}
		public void SetUnknownBytes(List<byte> elementBytes)
		{
			// Stores a copy, so later changes to the caller's list have no effect; a null list
			// throws.
			this.unknownBytes = elementBytes.ToList();
		}

		public int iInternNumberOfInstance;

		/// <summary>
		/// Writes the byte that makes 0x80, the exported bytes and the checksum add up to a
		/// multiple of 256. For example, exported bytes summing to 0x10 give 0x90, and -0x90 &amp;
		/// 0xFF is 0x70, since 0x90 + 0x70 = 0x100.
		/// </summary>
		public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
		{
			MemoryStream ms = new MemoryStream();
			EndianBinaryWriter ebw = new EndianBinaryWriter(_endian, ms);
			this.Export(ebw);
			ebw.BaseStream.Position = 0;
			// The sum starts at 0x80 and adds every exported byte.
			int _checkSum = 0x80;
			int i = 0x0;
			while (i < ebw.BaseStream.Length)
			{
				_checkSum += ebw.BaseStream.ReadByte();
				i += 1;
			}
			binaryWriter.Write((byte)(-_checkSum & 0xFF));
		}
		public void UpdateCheckSum()
		{
			MemoryStream ms = new MemoryStream();
			EndianBinaryWriter ebw = new EndianBinaryWriter(EndianBitConverter.Big, ms);
			this.Export(ebw);
			ebw.BaseStream.Position = 0;
			int _checkSum = 0x80;
			int i = 0x0;
			while (i < ebw.BaseStream.Length)
			{
				_checkSum += ebw.BaseStream.ReadByte();
				i += 1;
			}
			// Mirrors GetCheckSum but always uses big-endian order; the byte sum is the same for
			// either order.
			this._checkSum = (byte)(-_checkSum & 0xFF);
		}
		/// <summary>
		/// lenght is the record size still to be read, and it is passed by reference to each
		/// ReadValue call. A zero length reads nothing and leaves every field unchanged.
		/// </summary>
		public void Import(EndianBinaryReader br, ref uint lenght)
		{
			if(lenght > 0)
			{
				this._ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				this._fieldNum = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
				{
					var i = 0;
					while (i < this._Password.Length)
					{
						this._Password[i] = DataClasses_Help.ReadValue<byte>(br, ref lenght);
						i += 1;
					}
				}
				// After the fixed fields, exactly one byte (the checksum) should remain. Any
				// surplus bytes are kept in unknownBytes until one is left, and an error line is
				// sent to the info box.
				if (lenght != Constants.intSI32_1)
				{
					this.unknownBytes.Clear();
					while (lenght > Constants.intSI32_1)
					{
						this.unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
					}
					if(UpdateInfoBoxEvent != null) UpdateInfoBoxEvent("+NHTKDPassword.Lenght>NLenght:" + this.GetLenght().ToString() + "NByteMissmatch DataClasses_Help.BytesToRead:" + (lenght + 1).ToString() + "NCheckSum: " + CheckSum + "N", Color.Fuchsia, Constants.byteUFA8_1, CreateEvents.InformationsTyp.ERROR);
				}
				else
				{
					unknownBytes.Clear();
				}
				// The checksum is read straight from the reader, not through ReadValue, and is
				// taken as stored rather than recomputed.
				this._checkSum = br.ReadByte();
			}
		}

		/// <summary>
		/// Returns true only when the value parses and lies within Min to Max inclusive. For
		/// example, "70000" for fieldNum exceeds 65535 and fails.
		/// </summary>
		public bool checkMember(string value, MemberKey MemberKey)
		{
			long valueLong;
			if (value.ToLong(out valueLong))
			{
				// The Min and Max values are decimal numbers and are parsed here as decimal.
				if (valueLong >= long.Parse(getMinOfMember(MemberKey)))
				{
					return !(valueLong > long.Parse(getMaxOfMember(MemberKey)));
				}
			}
			return false;
		}

		public static string getMinOfMember(MemberKey MemberKey)
		{
			return metaDataDictionary[MemberKey].Min.ToString();
		}
		public static string getMaxOfMember(MemberKey MemberKey)
		{
			return metaDataDictionary[MemberKey].Max.ToString();
		}
		public bool getVisibleOfMember(MemberKey MemberKey)
		{
			return metaDataDictionary[MemberKey].Visible;
		}
		public string getAdressOfMember(MemberKey MemberKey)
		{
			return metaDataDictionary[MemberKey].Adress;
		}
		public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
		{
			return metaDataDictionary[MemberKey].DenominationalNumberSystem;
		}

		private static Dictionary<MemberKey, MemberMetaData> metaDataDictionary;
		#endregion
		/// <summary>
		/// The clone is made by a binary serialization round trip. PropertyChanged is marked
		/// NonSerialized, so the copy starts with no subscribers, and the Tag objects must be
		/// serializable or Serialize throws.
		/// </summary>
		public TKDPassword DeepClone()
		{
			var ms = new MemoryStream();
			try
			{
				var bf = new BinaryFormatter();
				bf.Serialize(ms, this);
				ms.Position = 0;
				return (TKDPassword)bf.Deserialize(ms);
			}
			finally
			{
				if(ms != null) ms.Dispose();
			}
		}
	}
}

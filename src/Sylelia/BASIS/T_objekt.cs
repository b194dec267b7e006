/*
 * Holds one record of nine fixed bytes (an 8-bit, a 32-bit and two 16-bit fields) plus any
 * trailing bytes kept unparsed, and shows the four fields to a property grid as hex strings.
 * Import reads the fields in order from a reader; Export writes them back in the same order,
 * followed by the trailing bytes. GetCheckSum runs Export into a scratch stream to compute the
 * checksum byte. Per-field metadata lives in a static dictionary that is rebuilt by every
 * constructor call, so the static getters need at least one instance to have been created first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using SYLELIA;
using System.Globalization;
using static Sylelia.Utils;

namespace SYLELIA.BASIS
{
	[Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))] 
    public class T_objekt : KDFExport, KDFImport
	{
		/// <summary>
		/// 9 = 1 + 4 + 2 + 2, the sizes of the four fields.
		/// </summary>
		private const int FixedLength = 9;
		
		public enum MemberKey
		{
			typ = 0,
			gruppe = 1,
			melder = 2,
			zentrale = 3,
		}
		
		public int iInternNumberOfInstance;
		private byte _typ;
		private uint _gruppe;
		private ushort _melder;
		private ushort _zentrale;
		public List<byte> unknownBytes;
		private object tag1;
		private object tag2;
		/// <summary>
		/// Shared by all instances; each new T_objekt replaces it with an identical fresh
		/// dictionary.
		/// </summary>
		private static Dictionary<MemberKey, MemberMetaData> memberMetaData;

		public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;

		public static void InvokeUpdateInfoBoxEvent(string _text, Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
		{
			// The handler is copied to a local first, so a subscriber leaving between the null
			// check and the call cannot cause a null invocation.
			CreateEvents.UpdateInfoBoxEventHandler updateInfoBoxEventHandler = UpdateInfoBoxEvent;
			if (updateInfoBoxEventHandler != null)
			{
				updateInfoBoxEventHandler(_text, _linecolor, _newlinesaftertext, _linetyp);
			}
		}

		/// <summary>
		/// Keeps subscribers out of binary serialization of this [Serializable] class.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public T_objekt()
		{
			unknownBytes = new List<byte>();
			memberMetaData = new Dictionary<MemberKey, MemberMetaData>();
			memberMetaData.Add(MemberKey.typ, new MemberMetaData
			{
				Min = 0,
				Max = 255uL,
				Visible = true,
				Adress = "0x20800C3D",
				DenominationalNumberSystem = NumberStyles.Any.ToString()
			});
			memberMetaData.Add(MemberKey.gruppe, new MemberMetaData
			{
				Min = 0,
				Max = 4294967295u,
				Visible = true,
				Adress = "0x20800C4E",
				DenominationalNumberSystem = NumberStyles.Any.ToString()
			});
			memberMetaData.Add(MemberKey.melder, new MemberMetaData
			{
				Min = 0,
				Max = 65535uL,
				Visible = true,
				Adress = "0x20800C6A",
				DenominationalNumberSystem = NumberStyles.Any.ToString()
			});
			memberMetaData.Add(MemberKey.zentrale, new MemberMetaData
			{
				Min = 0,
				Max = 65535uL,
				Visible = true,
				Adress = "0x20800C88",
				DenominationalNumberSystem = NumberStyles.Any.ToString()
			});
		}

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
				// Listeners receive the lowercase field name "tag1", not the property name.
				OnPropertyChanged("tag1");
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
				OnPropertyChanged("tag2");
			}
		}

		[Category("Struktur \"T_objekt\"")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  ")]
		public string Typ
		{
			get
			{
				return _typ.ToString("X");
			}
			set
			{
				// Accepted input forms: "0x1F" or "0X1F" is read as hex after the prefix, "1Fx" as
				// hex without the trailing x, and "1F,x" as a comma list of hex bytes that must
				// hold exactly one entry. Anything else is read as decimal, so "31" gives 0x1F and
				// the getter shows "1F". Convert throws on a bad format or on overflow, and a null
				// value fails at ToLower.
				byte b;
				if (value.ToLower().StartsWith("0x"))
				{
					b = Convert.ToByte(value.Remove(0, "0x".Length), 16);
				}
				else
				{
					if (value.ToLower().EndsWith("x"))
					{
						if (value.ToLower().Contains(","))
						{
							byte[] source = value.Remove(value.Length - 1, 1).Split(
								new[]
								{
									","
								}, value.Remove(value.Length - 1, 1).Length, StringSplitOptions.RemoveEmptyEntries).Select(
									(string s) => Convert.ToByte(s, 16)).ToArray<byte>();
							// "1,2x" splits into two entries and is rejected. ",x" leaves no
							// entries, so First throws InvalidOperationException.
							if (source.Count<byte>() > 1)
							{
								throw new WartungsprogrammFehler(Resource1.Fehler__zumViele);
							}
							b = source.First<byte>();
						}
						else
						{
							b = Convert.ToByte(value.Remove(value.Length - 1, 1), 16);
						}
					}
					else
					{
						b = Convert.ToByte(value);
					}
				}
				// Storing an equal value returns early. These four setters never raise
				// PropertyChanged.
				if (b == _typ)
				{
					return;
				}
				_typ = b;
			}
		}

		[ReadOnly(false)]
		[Description("Typ:                  unsigned 32-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 4294967295\nBeschreibung:  ")]
		[Category("Struktur \"T_objekt\"")]
		[Browsable(true)]
		public string Gruppe
		{
			get
			{
				return _gruppe.ToString("X");
			}
			set
			{
				// Uses the same parsing as Typ. In the comma form, each entry is parsed with
				// Convert.ToByte, so "1FF,x" overflows even though 0x1FF fits in a uint.
				uint uint32;
				if (value.ToLower().StartsWith("0x"))
				{
					uint32 = Convert.ToUInt32(value.Remove(0, "0x".Length), 16);
				}
				else
				{
					if (value.ToLower().EndsWith("x"))
					{
						if (value.ToLower().Contains(","))
						{
							byte[] source2 = value.Remove(value.Length - 1, 1).Split(
								new[]
								{
									","
								}, value.Remove(value.Length - 1, 1).Length, StringSplitOptions.RemoveEmptyEntries).Select(
									(string s) => Convert.ToByte(s, 16)).ToArray<byte>();
							if (source2.Count<byte>() > 1)
							{
								throw new WartungsprogrammFehler(Resource1.Fehler__zumViele);
							}
							uint32 = Convert.ToUInt32(source2.First<byte>());
						}
						else
						{
							uint32 = Convert.ToUInt32(value.Remove(value.Length - 1, 1), 16);
						}
					}
					else
					{
						uint32 = Convert.ToUInt32(value);
					}
				}
				if (uint32 == _gruppe)
				{
					return;
				}
				_gruppe = uint32;
			}
		}

		[ReadOnly(false)]
		[Browsable(true)]
		[Category("Struktur \"T_objekt\"")]
		[Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
		public string Melder
		{
			get
			{
				return _melder.ToString("X");
			}
			set
			{
				// Uses the same parsing as Typ. The comma form is limited to one byte value, while
				// the other forms accept up to FFFF.
				ushort uint16;
				if (value.ToLower().StartsWith("0x"))
				{
					uint16 = Convert.ToUInt16(value.Remove(0, "0x".Length), 16);
				}
				else
				{
					if (value.ToLower().EndsWith("x"))
					{
						if (value.ToLower().Contains(","))
						{
							byte[] source3 = value.Remove(value.Length - 1, 1).Split(
								new[]
								{
									","
								}, value.Remove(value.Length - 1, 1).Length, StringSplitOptions.RemoveEmptyEntries).Select(
									(string s) => Convert.ToByte(s, 16)).ToArray<byte>();
							if (source3.Count<byte>() > 1)
							{
								throw new WartungsprogrammFehler(Resource1.Fehler__zumViele);
							}
							uint16 = Convert.ToUInt16(source3.First<byte>());
						}
						else
						{
							uint16 = Convert.ToUInt16(value.Remove(value.Length - 1, 1), 16);
						}
					}
					else
					{
						uint16 = Convert.ToUInt16(value);
					}
				}
				if (uint16 == _melder)
				{
					return;
				}
				_melder = uint16;
			}
		}

		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
		[Category("Struktur \"T_objekt\"")]
		public string Zentrale
		{
			get
			{
				return _zentrale.ToString("X");
			}
			set
			{
				// Uses the same parsing as Melder.
				ushort uint16;
				if (value.ToLower().StartsWith("0x"))
				{
					uint16 = Convert.ToUInt16(value.Remove(0, "0x".Length), 16);
				}
				else
				{
					if (value.ToLower().EndsWith("x"))
					{
						if (value.ToLower().Contains(","))
						{
							byte[] source4 = value.Remove(value.Length - 1, 1).Split(
								new[]
								{
									","
								}, value.Remove(value.Length - 1, 1).Length, StringSplitOptions.RemoveEmptyEntries).Select(
									(string s) => Convert.ToByte(s, 16)).ToArray<byte>();
							if (source4.Count<byte>() > 1)
							{
								throw new WartungsprogrammFehler(Resource1.Fehler__zumViele);
							}
							uint16 = Convert.ToUInt16(source4.First<byte>());
						}
						else
						{
							uint16 = Convert.ToUInt16(value.Remove(value.Length - 1, 1), 16);
						}
					}
					else
					{
						uint16 = Convert.ToUInt16(value);
					}
				}
				if (uint16 == _zentrale)
				{
					return;
				}
				_zentrale = uint16;
			}
		}

		public void Export(EndianBinaryWriter binaryWriter)
		{
			// The write order must match Import. Byte order comes from the writer's
			// EndianBitConverter.
			binaryWriter.Write((byte)(_typ & 255));
			binaryWriter.Write(_gruppe);
			binaryWriter.Write(_melder);
			binaryWriter.Write(_zentrale);
			// Trailing bytes are appended unchanged after the nine fixed bytes.
			if (unknownBytes.Count > 0)
			{
				byte[] value = unknownBytes.Select((byte b) => (byte)(b & 255)).ToArray<byte>();
				binaryWriter.Write(value);
			}
		}

		public int GetLenght()
		{
			// For example, three unknown bytes give 12. The checksum byte is not counted.
			return 9 + unknownBytes.Count;
		}

		public void SetInternNumberOfInstance(int i)
		{
			iInternNumberOfInstance = i;
		}

		public int GetInternNumberOfInstance()
		{
			return iInternNumberOfInstance;
		}

		public List<byte> GetUnknownBytes()
		{
			// Returns the live list, so changes to it alter later Export and checksum output.
			return unknownBytes;
		}

		public void SetUnknownBytes(List<byte> elementBytes)
		{
			// Stores a copy, so later changes to the caller's list have no effect here.
			unknownBytes = elementBytes.ToList<byte>();
		}

		public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
		{
			// The record is serialized with the requested endianness into memory, so the sum
			// covers exactly the bytes Export would write.
			MemoryStream memoryStream = new MemoryStream();
			EndianBinaryWriter endianBinaryWriter = new EndianBinaryWriter(_endian, memoryStream);
			Export(endianBinaryWriter);
			endianBinaryWriter.BaseStream.Seek(0L, SeekOrigin.Begin);
			int sum = 0;
			int index = 0;
			while ((long)index < endianBinaryWriter.BaseStream.Length)
			{
				sum += endianBinaryWriter.BaseStream.ReadByte();
				index++;
			}
			// Two's complement of the byte sum. For example, a sum of 499 (0x1F3) gives 13 (0x0D),
			// and 0xF3 + 0x0D = 0x100, so the record plus this byte sums to 0 mod 256. Only this
			// byte is written to binaryWriter.
			byte value = (byte)(-sum & 255);
			binaryWriter.Write(value);
		}

		public void Import(EndianBinaryReader br, ref uint lenght)
		{
			// When the remaining length is zero, nothing is read and the fields keep their
			// previous values. Each ReadValue call receives the remaining length by reference.
			// unknownBytes is not filled here.
			if (lenght > 0u)
			{
				_typ = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				_gruppe = DataClasses_Help.ReadValue<uint>(br, ref lenght);
				_melder = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
				_zentrale = DataClasses_Help.ReadValue<ushort>(br, ref lenght);
			}
		}

		public bool checkMember(string value, MemberKey MemberKey)
		{
			long num = 0;
			// A string that ToLong cannot parse counts as valid here, and any format error only
			// appears later in the setters. Otherwise the number must lie within the metadata
			// range, for example "300" for Typ fails because it is above 255. The bounds pass
			// through strings and are converted back to long.
			return !value.ToLong(out num) || (num >= Extensions.ToLong(T_objekt.getMinOfMember(MemberKey)) && num <= Extensions.ToLong(T_objekt.getMaxOfMember(MemberKey)));
		}

		public static string getMinOfMember(MemberKey MemberKey)
		{
			// Throws if no T_objekt has been constructed yet, because the dictionary is only
			// created in the constructor.
			return memberMetaData[MemberKey].Min.ToString();
		}

		public static string getMaxOfMember(MemberKey MemberKey)
		{
			return memberMetaData[MemberKey].Max.ToString();
		}

		public bool getVisibleOfMember(MemberKey MemberKey)
		{
			return memberMetaData[MemberKey].Visible;
		}

		public string getAdressOfMember(MemberKey MemberKey)
		{
			return memberMetaData[MemberKey].Adress;
		}

		public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
		{
			return memberMetaData[MemberKey].DenominationalNumberSystem;
		}

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public T_objekt DeepClone()
		{
			// MemberwiseClone copies the field values and shares the references, so the tag
			// objects stay shared with the original.
			T_objekt result = (T_objekt)MemberwiseClone();
			// The clone gets its own byte list, so editing one copy's trailing bytes does not
			// affect the other.
			result.unknownBytes = unknownBytes != null ? unknownBytes.ToList<byte>() : null;
			// Clears the copied subscribers so that listeners on the original are not tied to the
			// clone.
			result.PropertyChanged = null;
			return result;
		}
	}
}

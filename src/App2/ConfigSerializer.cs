using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using SYLELIA;
using SYLELIA.BASIS;

namespace App2
{
	internal class ConfigSerializer
	{
		public const int Version = 9;

		private int headerLength;

		private static ConfigSerializer instance;

		private ConfigSerializer()
		{
		}

		/// <summary>
		/// This lazy singleton has no locking, so two threads calling it for the first time may
		/// each create an instance. headerLength is shared per instance and is overwritten by every
		/// Serialize call.
		/// </summary>
		public static ConfigSerializer Instance()
		{
			if (instance == null)
			{
				instance = new ConfigSerializer();
			}
			return instance;
		}

		/// <summary>
		/// Returns the complete image: a header with a size field, the identifier, fixed fields,
		/// the table directory and a one-byte checksum, followed by every table body. The converter
		/// sets the byte order for the multi-byte fields. Calling this also updates headerLength
		/// and the _kdf array on header.
		/// </summary>
		public byte[] Serialize(FixHeaderClass header, EndianBitConverter converter)
		{
			MemoryStream memoryStream = new MemoryStream();
			EndianBinaryWriter endianBinaryWriter = new EndianBinaryWriter(converter, memoryStream);
			// This fills _kdf from the KDF string one character at a time. _kdf must already be at
			// least as long as KDF, or the indexer throws.
			for (int i = BinaryResources.ReadInt32(16176); i < header.KDF.Length; i += BinaryResources.ReadInt32(16184))
			{
				header._kdf[i] = Convert.ToChar(header.KDF.Substring(i, BinaryResources.ReadInt32(16180)));
			}
			byte b = header.Reserve_1;
			int num = BinaryResources.ReadInt32(16188) + header.DefaultClassList.Count;
			// num2 starts as the header size: one directory entry per table (num entries, each of
			// a fixed size), plus the identifier text, plus the fixed header fields. It then
			// serves as the offset of the first table body, so changing any header field means
			// changing this sum.
			int num2 = num * BinaryResources.ReadInt32(16192) + (int)header._kdf.Length + BinaryResources.ReadInt32(16196) + BinaryResources.ReadInt32(16200) + BinaryResources.ReadInt32(16204) + BinaryResources.ReadInt32(16208) + BinaryResources.ReadInt32(16212) + BinaryResources.ReadInt32(16216);
			// The header size is written as a ushort. A header larger than 65535 bytes would be
			// truncated here.
			endianBinaryWriter.Write((ushort)num2);
			char[] _kdf = header._kdf;
			int k = BinaryResources.ReadInt32(16220);
			while (k < _kdf.Length)
			{
				char c = _kdf[k];
				endianBinaryWriter.Write((byte)c);
				k += BinaryResources.ReadInt32(16224);
			}
			endianBinaryWriter.Write((byte)BinaryResources.ReadInt32(16228));
			endianBinaryWriter.Write((byte)BinaryResources.ReadInt32(16232));
			// The table count is masked to one byte. With a very large number of default tables
			// the written count wraps, while num above does not.
			endianBinaryWriter.Write(Convert.ToByte(BinaryResources.ReadInt32(16236) + header.DefaultClassList.Count & BinaryResources.ReadInt32(16240)));
			endianBinaryWriter.Write(b);
			// Each table gets exactly one directory entry: group id, entry count, per-entry length
			// and absolute body offset. Only the first entry is read, because the loop breaks
			// after it, so every entry in a table is assumed to share its group id and length.
			if (header.TKDAllgemeinList.ToList().Count != 0)
			{
				using (IEnumerator<TKDAllgemein> enumerator = header.TKDAllgemeinList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDAllgemein current = enumerator.Current;
						endianBinaryWriter.Write(current.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDAllgemeinList.ToList().Count);
						endianBinaryWriter.Write((ushort)current.GetLenght());
						// The offset is written before num2 advances, so this entry points at the
						// start of its own body. The next table then begins length × count bytes
						// later.
						endianBinaryWriter.Write(num2);
						// For example, with a length of 20 and 3 entries, the next table's offset
						// is 60 bytes further on.
						num2 += current.GetLenght() * header.TKDAllgemeinList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				// An empty table still gets a directory entry, built from a default instance with
				// a count of 0 and a fixed offset. This keeps the directory's entry count equal to
				// num.
				TKDAllgemein allgemein = new TKDAllgemein();
				endianBinaryWriter.Write(allgemein.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDAllgemeinList.ToList().Count);
				endianBinaryWriter.Write((ushort)allgemein.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16244));
			}
			if (header.TKDTextList.ToList().Count != 0)
			{
				using (IEnumerator<TKDText> enumerator = header.TKDTextList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDText current2 = enumerator.Current;
						endianBinaryWriter.Write(current2.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDTextList.ToList().Count);
						endianBinaryWriter.Write((ushort)current2.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current2.GetLenght() * header.TKDTextList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDText text = new TKDText();
				endianBinaryWriter.Write(text.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDTextList.ToList().Count);
				endianBinaryWriter.Write((ushort)text.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16248));
			}
			if (header.TKDCharList.ToList().Count != 0)
			{
				using (IEnumerator<TKDChar> enumerator = header.TKDCharList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDChar current3 = enumerator.Current;
						endianBinaryWriter.Write(current3.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDCharList.ToList().Count);
						endianBinaryWriter.Write((ushort)current3.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current3.GetLenght() * header.TKDCharList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDChar tkdChar = new TKDChar();
				endianBinaryWriter.Write(tkdChar.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDCharList.ToList().Count);
				endianBinaryWriter.Write((ushort)tkdChar.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16252));
			}
			if (header.TKDSysTextList.ToList().Count != 0)
			{
				using (IEnumerator<TKDSysText> enumerator = header.TKDSysTextList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDSysText current4 = enumerator.Current;
						endianBinaryWriter.Write(current4.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDSysTextList.ToList().Count);
						endianBinaryWriter.Write((ushort)current4.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current4.GetLenght() * header.TKDSysTextList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDSysText sysText = new TKDSysText();
				endianBinaryWriter.Write(sysText.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDSysTextList.ToList().Count);
				endianBinaryWriter.Write((ushort)sysText.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16256));
			}
			if (header.TKDLuftSensTableList.ToList().Count != 0)
			{
				using (IEnumerator<TKDLuftSensTable> enumerator = header.TKDLuftSensTableList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDLuftSensTable current5 = enumerator.Current;
						endianBinaryWriter.Write(current5.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDLuftSensTableList.ToList().Count);
						endianBinaryWriter.Write((ushort)current5.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current5.GetLenght() * header.TKDLuftSensTableList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDLuftSensTable luftSensTable = new TKDLuftSensTable();
				endianBinaryWriter.Write(luftSensTable.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDLuftSensTableList.ToList().Count);
				endianBinaryWriter.Write((ushort)luftSensTable.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16260));
			}
			if (header.TKDCalibrationList.ToList().Count != 0)
			{
				using (IEnumerator<TKDCalibration> enumerator = header.TKDCalibrationList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDCalibration current6 = enumerator.Current;
						endianBinaryWriter.Write(current6.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDCalibrationList.ToList().Count);
						endianBinaryWriter.Write((ushort)current6.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current6.GetLenght() * header.TKDCalibrationList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDCalibration calibration = new TKDCalibration();
				endianBinaryWriter.Write(calibration.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDCalibrationList.ToList().Count);
				endianBinaryWriter.Write((ushort)calibration.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16264));
			}
			if (header.TKDDescriptionList.ToList().Count != 0)
			{
				using (IEnumerator<TKDDescription> enumerator = header.TKDDescriptionList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDDescription current7 = enumerator.Current;
						endianBinaryWriter.Write(current7.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDDescriptionList.ToList().Count);
						endianBinaryWriter.Write((ushort)current7.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current7.GetLenght() * header.TKDDescriptionList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDDescription description = new TKDDescription();
				endianBinaryWriter.Write(description.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDDescriptionList.ToList().Count);
				endianBinaryWriter.Write((ushort)description.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16268));
			}
			if (header.TKDADChannel1List.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel1> enumerator = header.TKDADChannel1List.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel1 current8 = enumerator.Current;
						endianBinaryWriter.Write(current8.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel1List.ToList().Count);
						endianBinaryWriter.Write((ushort)current8.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current8.GetLenght() * header.TKDADChannel1List.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel1 adChannel1 = new TKDADChannel1();
				endianBinaryWriter.Write(adChannel1.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDADChannel1List.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel1.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16272));
			}
			if (header.TKDADChannel2List.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel2> enumerator = header.TKDADChannel2List.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel2 current9 = enumerator.Current;
						endianBinaryWriter.Write(current9.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel2List.ToList().Count);
						endianBinaryWriter.Write((ushort)current9.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current9.GetLenght() * header.TKDADChannel2List.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel2 adChannel2 = new TKDADChannel2();
				endianBinaryWriter.Write(adChannel2.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDADChannel2List.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel2.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16276));
			}
			if (header.TKDADChannel3List.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel3> enumerator = header.TKDADChannel3List.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel3 current10 = enumerator.Current;
						endianBinaryWriter.Write(current10.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel3List.ToList().Count);
						endianBinaryWriter.Write((ushort)current10.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current10.GetLenght() * header.TKDADChannel3List.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel3 adChannel3 = new TKDADChannel3();
				endianBinaryWriter.Write(adChannel3.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDADChannel3List.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel3.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16280));
			}
			if (header.TKDADChannel4List.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel4> enumerator = header.TKDADChannel4List.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel4 current11 = enumerator.Current;
						endianBinaryWriter.Write(current11.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel4List.ToList().Count);
						endianBinaryWriter.Write((ushort)current11.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current11.GetLenght() * header.TKDADChannel4List.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel4 adChannel4 = new TKDADChannel4();
				endianBinaryWriter.Write(adChannel4.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDADChannel4List.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel4.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16284));
			}
			if (header.TKDPasswordList.ToList().Count != 0)
			{
				using (IEnumerator<TKDPassword> enumerator = header.TKDPasswordList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDPassword current12 = enumerator.Current;
						endianBinaryWriter.Write(current12.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDPasswordList.ToList().Count);
						endianBinaryWriter.Write((ushort)current12.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current12.GetLenght() * header.TKDPasswordList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDPassword password = new TKDPassword();
				endianBinaryWriter.Write(password.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDPasswordList.ToList().Count);
				endianBinaryWriter.Write((ushort)password.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16288));
			}
			if (header.TKDTimeoutsList.ToList().Count != 0)
			{
				using (IEnumerator<TKDTimeouts> enumerator = header.TKDTimeoutsList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDTimeouts current13 = enumerator.Current;
						endianBinaryWriter.Write(current13.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDTimeoutsList.ToList().Count);
						endianBinaryWriter.Write((ushort)current13.GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current13.GetLenght() * header.TKDTimeoutsList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDTimeouts timeouts = new TKDTimeouts();
				endianBinaryWriter.Write(timeouts.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDTimeoutsList.ToList().Count);
				endianBinaryWriter.Write((ushort)timeouts.GetLenght());
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16292));
			}
			// Default tables follow the fixed tables in both the directory and the body, in the
			// same order. Each must be non-empty, because First() throws on an empty collection.
			if (header.DefaultClassList.Count != 0)
			{
				using (IEnumerator<ObservableCollection<DefaultClass>> enumerator = header.DefaultClassList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ObservableCollection<DefaultClass> current14 = enumerator.Current;
						// Like the fixed tables, default tables write ident first, element count
						// second and element length third. Readers must follow this layout.
						endianBinaryWriter.Write(current14.First().GetIdent());
						endianBinaryWriter.Write((ushort)current14.ToList().Count);
						endianBinaryWriter.Write((ushort)current14.First().GetLenght());
						endianBinaryWriter.Write(num2);
						num2 += current14.First().GetLenght() * current14.ToList().Count;
					}
				}
			}
			// The stream is rewound to sum the bytes already written. The loop below reads until
			// the end of the stream, so the checksum byte is appended at the end rather than
			// overwriting earlier data.
			endianBinaryWriter.BaseStream.Position = BinaryResources.ReadInt32(16296);
			// num2 switches from being the running body offset to being the checksum accumulator.
			// Every offset has already been written by this point.
			num2 = BinaryResources.ReadInt32(16300);
			int num3 = BinaryResources.ReadInt32(16304);
			while (num3 < endianBinaryWriter.BaseStream.Length)
			{
				num2 += endianBinaryWriter.BaseStream.ReadByte();
				num3 += BinaryResources.ReadInt32(16308);
			}
			// The directory sum is negated and masked to one byte, so a reader that adds every
			// header byte including this one gets a masked total of zero. It must be written after
			// the directory and before any table body, because its position marks where the header
			// ends.
			endianBinaryWriter.Write((byte)(-num2 & BinaryResources.ReadInt32(16312)));
			// The header length is recorded after the checksum byte, so it includes that byte.
			// GetChecksum returns this value.
			headerLength = Convert.ToInt32(endianBinaryWriter.BaseStream.Length);
			// The bodies are written in the same table order as the directory entries. Reordering
			// either block without the other makes the offsets point at the wrong data.
			int num4 = BinaryResources.ReadInt32(16316);
			using (IEnumerator<TKDAllgemein> enumerator = header.TKDAllgemeinList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDAllgemein current = enumerator.Current;
					// SetInternNumberOfInstance receives a counter that restarts for each table and advances for
					// each entry, so each entry is given its position within its own table.
					current.SetInternNumberOfInstance(num4);
					// Export is called with the writer before GetCheckSum, while the stream
					// position is still at the start of this entry's body.
					current.Export(endianBinaryWriter);
					current.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16320);
				}
			}
			num4 = BinaryResources.ReadInt32(16324);
			using (IEnumerator<TKDText> enumerator = header.TKDTextList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDText current2 = enumerator.Current;
					current2.SetInternNumberOfInstance(num4);
					current2.Export(endianBinaryWriter);
					current2.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16328);
				}
			}
			num4 = BinaryResources.ReadInt32(16332);
			using (IEnumerator<TKDChar> enumerator = header.TKDCharList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDChar current3 = enumerator.Current;
					current3.SetInternNumberOfInstance(num4);
					current3.Export(endianBinaryWriter);
					current3.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16336);
				}
			}
			num4 = BinaryResources.ReadInt32(16340);
			using (IEnumerator<TKDSysText> enumerator = header.TKDSysTextList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDSysText current4 = enumerator.Current;
					current4.SetInternNumberOfInstance(num4);
					current4.Export(endianBinaryWriter);
					current4.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16344);
				}
			}
			num4 = BinaryResources.ReadInt32(16348);
			using (IEnumerator<TKDLuftSensTable> enumerator = header.TKDLuftSensTableList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDLuftSensTable current5 = enumerator.Current;
					current5.SetInternNumberOfInstance(num4);
					current5.Export(endianBinaryWriter);
					current5.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16352);
				}
			}
			num4 = BinaryResources.ReadInt32(16356);
			using (IEnumerator<TKDCalibration> enumerator = header.TKDCalibrationList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDCalibration current6 = enumerator.Current;
					current6.SetInternNumberOfInstance(num4);
					current6.Export(endianBinaryWriter);
					current6.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16360);
				}
			}
			num4 = BinaryResources.ReadInt32(16364);
			using (IEnumerator<TKDDescription> enumerator = header.TKDDescriptionList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDDescription current7 = enumerator.Current;
					current7.SetInternNumberOfInstance(num4);
					current7.Export(endianBinaryWriter);
					current7.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16368);
				}
			}
			num4 = BinaryResources.ReadInt32(16372);
			using (IEnumerator<TKDADChannel1> enumerator = header.TKDADChannel1List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel1 current8 = enumerator.Current;
					current8.SetInternNumberOfInstance(num4);
					current8.Export(endianBinaryWriter);
					current8.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16376);
				}
			}
			num4 = BinaryResources.ReadInt32(16380);
			using (IEnumerator<TKDADChannel2> enumerator = header.TKDADChannel2List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel2 current9 = enumerator.Current;
					current9.SetInternNumberOfInstance(num4);
					current9.Export(endianBinaryWriter);
					current9.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16384);
				}
			}
			num4 = BinaryResources.ReadInt32(16388);
			using (IEnumerator<TKDADChannel3> enumerator = header.TKDADChannel3List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel3 current10 = enumerator.Current;
					current10.SetInternNumberOfInstance(num4);
					current10.Export(endianBinaryWriter);
					current10.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16392);
				}
			}
			num4 = BinaryResources.ReadInt32(16396);
			using (IEnumerator<TKDADChannel4> enumerator = header.TKDADChannel4List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel4 current11 = enumerator.Current;
					current11.SetInternNumberOfInstance(num4);
					current11.Export(endianBinaryWriter);
					current11.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16400);
				}
			}
			num4 = BinaryResources.ReadInt32(16404);
			using (IEnumerator<TKDPassword> enumerator = header.TKDPasswordList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDPassword current12 = enumerator.Current;
					current12.SetInternNumberOfInstance(num4);
					current12.Export(endianBinaryWriter);
					current12.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16408);
				}
			}
			num4 = BinaryResources.ReadInt32(16412);
			using (IEnumerator<TKDTimeouts> enumerator = header.TKDTimeoutsList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDTimeouts current13 = enumerator.Current;
					current13.SetInternNumberOfInstance(num4);
					current13.Export(endianBinaryWriter);
					current13.GetCheckSum(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16416);
				}
			}
			// Default table elements are written with no counter and no converter, and in the same
			// order as their directory entries.
			using (IEnumerator<ObservableCollection<DefaultClass>> enumerator = header.DefaultClassList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ObservableCollection<DefaultClass> current14 = enumerator.Current;
					using (IEnumerator<DefaultClass> enumerator2 = current14.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							DefaultClass current15 = enumerator2.Current;
							current15.Export(endianBinaryWriter);
						}
					}
				}
			}
			// The stream is rewound so the whole image, including header, checksum and bodies, is
			// copied out. The array size comes from Length, not from num2.
			endianBinaryWriter.BaseStream.Position = BinaryResources.ReadInt32(16424);
			byte[] array = new byte[endianBinaryWriter.BaseStream.Length];
			endianBinaryWriter.BaseStream.Read(array, BinaryResources.ReadInt32(16428), Convert.ToInt32(endianBinaryWriter.BaseStream.Length));
			return array;
		}

		/// <summary>
		/// Replaces each of the thirteen fixed tables on target with an independent copy, so later
		/// edits to either configuration do not affect the other. DefaultClassList and header fields
		/// are not copied.
		/// </summary>
		public static void CopyTables(FixHeaderClass source, FixHeaderClass target)
		{
			target.TKDAllgemeinList = DeepClone<TKDAllgemein>(source.TKDAllgemeinList);
			target.TKDTextList = DeepClone<TKDText>(source.TKDTextList);
			target.TKDCharList = DeepClone<TKDChar>(source.TKDCharList);
			target.TKDSysTextList = DeepClone<TKDSysText>(source.TKDSysTextList);
			target.TKDLuftSensTableList = DeepClone<TKDLuftSensTable>(source.TKDLuftSensTableList);
			target.TKDCalibrationList = DeepClone<TKDCalibration>(source.TKDCalibrationList);
			target.TKDDescriptionList = DeepClone<TKDDescription>(source.TKDDescriptionList);
			target.TKDADChannel1List = DeepClone<TKDADChannel1>(source.TKDADChannel1List);
			target.TKDADChannel2List = DeepClone<TKDADChannel2>(source.TKDADChannel2List);
			target.TKDADChannel3List = DeepClone<TKDADChannel3>(source.TKDADChannel3List);
			target.TKDADChannel4List = DeepClone<TKDADChannel4>(source.TKDADChannel4List);
			target.TKDPasswordList = DeepClone<TKDPassword>(source.TKDPasswordList);
			target.TKDTimeoutsList = DeepClone<TKDTimeouts>(source.TKDTimeoutsList);
		}

		/// <summary>
		/// Round-trips the collection through BinaryFormatter to get a copy with no shared
		/// references. T and everything it references must be marked serializable, or Serialize
		/// throws.
		/// </summary>
		public static ObservableCollection<T> DeepClone<T>(ObservableCollection<T> collection)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(memoryStream, collection);
				// The stream is rewound before deserializing, because after Serialize it is
				// positioned at the end.
				memoryStream.Position = BinaryResources.ReadInt32(16432);
				return (ObservableCollection<T>)binaryFormatter.Deserialize(memoryStream);
			}
		}

		/// <summary>
		/// Returns the header length recorded by the most recent Serialize call, or 0 if Serialize
		/// has not yet been called on this instance.
		/// </summary>
		public int GetChecksum()
		{
			return headerLength;
		}
	}
}

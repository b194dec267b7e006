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
			byte b = header.btVersion;
			int num = BinaryResources.ReadInt32(16188) + header.DefaultTables.Count;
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
			endianBinaryWriter.Write(Convert.ToByte(BinaryResources.ReadInt32(16236) + header.DefaultTables.Count & BinaryResources.ReadInt32(16240)));
			endianBinaryWriter.Write(b);
			// Each table gets exactly one directory entry: group id, entry count, per-entry length
			// and absolute body offset. Only the first entry is read, because the loop breaks
			// after it, so every entry in a table is assumed to share its group id and length.
			if (header.AA.ToList().Count != 0)
			{
				using (IEnumerator<TKDAllgemein> enumerator = header.AA.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDAllgemein current = enumerator.Current;
						endianBinaryWriter.Write(current.btGroupID);
						endianBinaryWriter.Write((ushort)header.AA.ToList().Count);
						endianBinaryWriter.Write((ushort)current.kdfstartadresse);
						// The offset is written before num2 advances, so this entry points at the
						// start of its own body. The next table then begins length × count bytes
						// later.
						endianBinaryWriter.Write(num2);
						// For example, with a length of 20 and 3 entries, the next table's offset
						// is 60 bytes further on.
						num2 += current.kdfstartadresse * header.AA.ToList().Count;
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
				endianBinaryWriter.Write(allgemein.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.AA.ToList().Count);
				endianBinaryWriter.Write((ushort)allgemein.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16244));
			}
			if (header.DD.ToList().Count != 0)
			{
				using (IEnumerator<TKDText> enumerator = header.DD.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDText current2 = enumerator.Current;
						endianBinaryWriter.Write(current2.btGroupID);
						endianBinaryWriter.Write((ushort)header.DD.ToList().Count);
						endianBinaryWriter.Write((ushort)current2.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current2.kdfstartadresse * header.DD.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDText text = new TKDText();
				endianBinaryWriter.Write(text.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.DD.ToList().Count);
				endianBinaryWriter.Write((ushort)text.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16248));
			}
			if (header.CC.ToList().Count != 0)
			{
				using (IEnumerator<TKDChar> enumerator = header.CC.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDChar current3 = enumerator.Current;
						endianBinaryWriter.Write(current3.btGroupID);
						endianBinaryWriter.Write((ushort)header.CC.ToList().Count);
						endianBinaryWriter.Write((ushort)current3.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current3.kdfstartadresse * header.CC.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDChar tkdChar = new TKDChar();
				endianBinaryWriter.Write(tkdChar.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.CC.ToList().Count);
				endianBinaryWriter.Write((ushort)tkdChar.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16252));
			}
			if (header.GG.ToList().Count != 0)
			{
				using (IEnumerator<TKDSysText> enumerator = header.GG.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDSysText current4 = enumerator.Current;
						endianBinaryWriter.Write(current4.btGroupID);
						endianBinaryWriter.Write((ushort)header.GG.ToList().Count);
						endianBinaryWriter.Write((ushort)current4.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current4.kdfstartadresse * header.GG.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDSysText sysText = new TKDSysText();
				endianBinaryWriter.Write(sysText.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.GG.ToList().Count);
				endianBinaryWriter.Write((ushort)sysText.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16256));
			}
			if (header.LL.ToList().Count != 0)
			{
				using (IEnumerator<TKDLuftSensTable> enumerator = header.LL.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDLuftSensTable current5 = enumerator.Current;
						endianBinaryWriter.Write(current5.btGroupID);
						endianBinaryWriter.Write((ushort)header.LL.ToList().Count);
						endianBinaryWriter.Write((ushort)current5.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current5.kdfstartadresse * header.LL.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDLuftSensTable luftSensTable = new TKDLuftSensTable();
				endianBinaryWriter.Write(luftSensTable.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.LL.ToList().Count);
				endianBinaryWriter.Write((ushort)luftSensTable.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16260));
			}
			if (header.MM.ToList().Count != 0)
			{
				using (IEnumerator<TKDCalibration> enumerator = header.MM.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDCalibration current6 = enumerator.Current;
						endianBinaryWriter.Write(current6.btGroupID);
						endianBinaryWriter.Write((ushort)header.MM.ToList().Count);
						endianBinaryWriter.Write((ushort)current6.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current6.kdfstartadresse * header.MM.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDCalibration calibration = new TKDCalibration();
				endianBinaryWriter.Write(calibration.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.MM.ToList().Count);
				endianBinaryWriter.Write((ushort)calibration.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16264));
			}
			if (header.NN.ToList().Count != 0)
			{
				using (IEnumerator<TKDDescription> enumerator = header.NN.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDDescription current7 = enumerator.Current;
						endianBinaryWriter.Write(current7.btGroupID);
						endianBinaryWriter.Write((ushort)header.NN.ToList().Count);
						endianBinaryWriter.Write((ushort)current7.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current7.kdfstartadresse * header.NN.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDDescription description = new TKDDescription();
				endianBinaryWriter.Write(description.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.NN.ToList().Count);
				endianBinaryWriter.Write((ushort)description.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16268));
			}
			if (header.OO.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel1> enumerator = header.OO.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel1 current8 = enumerator.Current;
						endianBinaryWriter.Write(current8.btGroupID);
						endianBinaryWriter.Write((ushort)header.OO.ToList().Count);
						endianBinaryWriter.Write((ushort)current8.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current8.kdfstartadresse * header.OO.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel1 adChannel1 = new TKDADChannel1();
				endianBinaryWriter.Write(adChannel1.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.OO.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel1.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16272));
			}
			if (header.PP.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel2> enumerator = header.PP.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel2 current9 = enumerator.Current;
						endianBinaryWriter.Write(current9.btGroupID);
						endianBinaryWriter.Write((ushort)header.PP.ToList().Count);
						endianBinaryWriter.Write((ushort)current9.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current9.kdfstartadresse * header.PP.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel2 adChannel2 = new TKDADChannel2();
				endianBinaryWriter.Write(adChannel2.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.PP.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel2.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16276));
			}
			if (header.QQ.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel3> enumerator = header.QQ.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel3 current10 = enumerator.Current;
						endianBinaryWriter.Write(current10.btGroupID);
						endianBinaryWriter.Write((ushort)header.QQ.ToList().Count);
						endianBinaryWriter.Write((ushort)current10.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current10.kdfstartadresse * header.QQ.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel3 adChannel3 = new TKDADChannel3();
				endianBinaryWriter.Write(adChannel3.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.QQ.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel3.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16280));
			}
			if (header.RR.ToList().Count != 0)
			{
				using (IEnumerator<TKDADChannel4> enumerator = header.RR.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDADChannel4 current11 = enumerator.Current;
						endianBinaryWriter.Write(current11.btGroupID);
						endianBinaryWriter.Write((ushort)header.RR.ToList().Count);
						endianBinaryWriter.Write((ushort)current11.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current11.kdfstartadresse * header.RR.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDADChannel4 adChannel4 = new TKDADChannel4();
				endianBinaryWriter.Write(adChannel4.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.RR.ToList().Count);
				endianBinaryWriter.Write((ushort)adChannel4.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16284));
			}
			if (header.SS.ToList().Count != 0)
			{
				using (IEnumerator<TKDPassword> enumerator = header.SS.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDPassword current12 = enumerator.Current;
						endianBinaryWriter.Write(current12.btGroupID);
						endianBinaryWriter.Write((ushort)header.SS.ToList().Count);
						endianBinaryWriter.Write((ushort)current12.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current12.kdfstartadresse * header.SS.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDPassword password = new TKDPassword();
				endianBinaryWriter.Write(password.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.SS.ToList().Count);
				endianBinaryWriter.Write((ushort)password.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16288));
			}
			if (header.TT.ToList().Count != 0)
			{
				using (IEnumerator<TKDTimeouts> enumerator = header.TT.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDTimeouts current13 = enumerator.Current;
						endianBinaryWriter.Write(current13.btGroupID);
						endianBinaryWriter.Write((ushort)header.TT.ToList().Count);
						endianBinaryWriter.Write((ushort)current13.kdfstartadresse);
						endianBinaryWriter.Write(num2);
						num2 += current13.kdfstartadresse * header.TT.ToList().Count;
						break;
					}
				}
			}
			else
			{
				TKDTimeouts timeouts = new TKDTimeouts();
				endianBinaryWriter.Write(timeouts.tkdGroupID);
				endianBinaryWriter.Write((ushort)header.TT.ToList().Count);
				endianBinaryWriter.Write((ushort)timeouts.kdfstartadresse);
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16292));
			}
			// Default tables follow the fixed tables in both the directory and the body, in the
			// same order. Each must be non-empty, because First() throws on an empty collection.
			if (header.DefaultTables.Count != 0)
			{
				using (IEnumerator<ObservableCollection<DefaultClass>> enumerator = header.DefaultTables.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ObservableCollection<DefaultClass> current14 = enumerator.Current;
						// Unlike the fixed tables, which write group id first, default tables
						// write element length first and element count third. Readers must follow
						// this layout.
						endianBinaryWriter.Write(current14.First().getElementLength);
						endianBinaryWriter.Write((ushort)current14.ToList().Count);
						endianBinaryWriter.Write((ushort)current14.First().getNumberOfElements);
						endianBinaryWriter.Write(num2);
						num2 += current14.First().getNumberOfElements * current14.ToList().Count;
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
			using (IEnumerator<TKDAllgemein> enumerator = header.AA.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDAllgemein current = enumerator.Current;
					// SetLength receives a counter that restarts for each table and advances for
					// each entry, so each entry is given its position within its own table.
					current.SetLength(num4);
					// setKDFref is called with the writer before SaveBinary, while the stream
					// position is still at the start of this entry's body.
					current.setKDFref(endianBinaryWriter);
					current.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16320);
				}
			}
			num4 = BinaryResources.ReadInt32(16324);
			using (IEnumerator<TKDText> enumerator = header.DD.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDText current2 = enumerator.Current;
					current2.SetLength(num4);
					current2.setKDFref(endianBinaryWriter);
					current2.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16328);
				}
			}
			num4 = BinaryResources.ReadInt32(16332);
			using (IEnumerator<TKDChar> enumerator = header.CC.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDChar current3 = enumerator.Current;
					current3.SetLength(num4);
					current3.setKDFref(endianBinaryWriter);
					current3.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16336);
				}
			}
			num4 = BinaryResources.ReadInt32(16340);
			using (IEnumerator<TKDSysText> enumerator = header.GG.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDSysText current4 = enumerator.Current;
					current4.SetLength(num4);
					current4.setKDFref(endianBinaryWriter);
					current4.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16344);
				}
			}
			num4 = BinaryResources.ReadInt32(16348);
			using (IEnumerator<TKDLuftSensTable> enumerator = header.LL.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDLuftSensTable current5 = enumerator.Current;
					current5.SetLength(num4);
					current5.setKDFref(endianBinaryWriter);
					current5.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16352);
				}
			}
			num4 = BinaryResources.ReadInt32(16356);
			using (IEnumerator<TKDCalibration> enumerator = header.MM.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDCalibration current6 = enumerator.Current;
					current6.SetLength(num4);
					current6.setKDFref(endianBinaryWriter);
					current6.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16360);
				}
			}
			num4 = BinaryResources.ReadInt32(16364);
			using (IEnumerator<TKDDescription> enumerator = header.NN.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDDescription current7 = enumerator.Current;
					current7.SetLength(num4);
					current7.setKDFref(endianBinaryWriter);
					current7.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16368);
				}
			}
			num4 = BinaryResources.ReadInt32(16372);
			using (IEnumerator<TKDADChannel1> enumerator = header.OO.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel1 current8 = enumerator.Current;
					current8.SetLength(num4);
					current8.setKDFref(endianBinaryWriter);
					current8.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16376);
				}
			}
			num4 = BinaryResources.ReadInt32(16380);
			using (IEnumerator<TKDADChannel2> enumerator = header.PP.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel2 current9 = enumerator.Current;
					current9.SetLength(num4);
					current9.setKDFref(endianBinaryWriter);
					current9.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16384);
				}
			}
			num4 = BinaryResources.ReadInt32(16388);
			using (IEnumerator<TKDADChannel3> enumerator = header.QQ.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel3 current10 = enumerator.Current;
					current10.SetLength(num4);
					current10.setKDFref(endianBinaryWriter);
					current10.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16392);
				}
			}
			num4 = BinaryResources.ReadInt32(16396);
			using (IEnumerator<TKDADChannel4> enumerator = header.RR.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel4 current11 = enumerator.Current;
					current11.SetLength(num4);
					current11.setKDFref(endianBinaryWriter);
					current11.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16400);
				}
			}
			num4 = BinaryResources.ReadInt32(16404);
			using (IEnumerator<TKDPassword> enumerator = header.SS.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDPassword current12 = enumerator.Current;
					current12.SetLength(num4);
					current12.setKDFref(endianBinaryWriter);
					current12.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16408);
				}
			}
			num4 = BinaryResources.ReadInt32(16412);
			using (IEnumerator<TKDTimeouts> enumerator = header.TT.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDTimeouts current13 = enumerator.Current;
					current13.SetLength(num4);
					current13.setKDFref(endianBinaryWriter);
					current13.SaveBinary(endianBinaryWriter, converter);
					num4 += BinaryResources.ReadInt32(16416);
				}
			}
			// Default table elements are written with no counter and no converter, and in the same
			// order as their directory entries.
			using (IEnumerator<ObservableCollection<DefaultClass>> enumerator = header.DefaultTables.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ObservableCollection<DefaultClass> current14 = enumerator.Current;
					using (IEnumerator<DefaultClass> enumerator2 = current14.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							DefaultClass current15 = enumerator2.Current;
							current15.SaveBinary(endianBinaryWriter);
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
		/// edits to either configuration do not affect the other. DefaultTables and header fields
		/// are not copied.
		/// </summary>
		public static void CopyTables(FixHeaderClass source, FixHeaderClass target)
		{
			target.AA = DeepClone<TKDAllgemein>(source.AA);
			target.DD = DeepClone<TKDText>(source.DD);
			target.CC = DeepClone<TKDChar>(source.CC);
			target.GG = DeepClone<TKDSysText>(source.GG);
			target.LL = DeepClone<TKDLuftSensTable>(source.LL);
			target.MM = DeepClone<TKDCalibration>(source.MM);
			target.NN = DeepClone<TKDDescription>(source.NN);
			target.OO = DeepClone<TKDADChannel1>(source.OO);
			target.PP = DeepClone<TKDADChannel2>(source.PP);
			target.QQ = DeepClone<TKDADChannel3>(source.QQ);
			target.RR = DeepClone<TKDADChannel4>(source.RR);
			target.SS = DeepClone<TKDPassword>(source.SS);
			target.TT = DeepClone<TKDTimeouts>(source.TT);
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

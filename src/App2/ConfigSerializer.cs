/*
 * Turns a FixHeaderClass configuration into one byte image, and clones its tables. Serialize makes
 * two passes over one memory stream. First it writes a header holding a directory entry for each
 * of thirteen fixed tables and for each default table, carrying a running offset that says where
 * each table body will start. Then it appends a checksum byte over the header and exports every
 * record in the same table order, so the bodies follow in directory order. The singleton keeps the
 * header length of the last run for GetChecksum. CopyTables uses DeepClone, a BinaryFormatter
 * round trip, to give another configuration its own copies of the fixed tables.
 */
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
	/// <summary>
	/// One instance is reached through Instance(). Its headerLength field is overwritten by every
	/// Serialize call, so all callers share the value from whichever call ran last.
	/// </summary>
	internal class ConfigSerializer
	{
		public const int Version = 9;

		/// <summary>
		/// Byte length of the header and directory from the most recent Serialize call, checksum
		/// byte included. It stays 0 until Serialize has run once.
		/// </summary>
		private int headerLength;

		/// <summary>
		/// Created lazily by Instance() and kept for the life of the process.
		/// </summary>
		private static ConfigSerializer instance;

		private ConfigSerializer()
		{
		}

		/// <summary>
		/// Creates the object on the first call and returns that same object on every later call.
		/// The constructor is private, so this is the only way to get one.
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
		/// Writes the whole configuration image and returns it as a new array. It also changes its
		/// inputs: header._kdf is overwritten from KDF, each fixed-table record is given its
		/// per-table instance number, and headerLength is replaced. The converter decides the byte
		/// order of every multi-byte field written through the writer.
		/// </summary>
		public byte[] Serialize(FixHeaderClass header, EndianBitConverter converter)
		{
			MemoryStream memoryStream = new MemoryStream();
			EndianBinaryWriter endianBinaryWriter = new EndianBinaryWriter(converter, memoryStream);
			// Copies KDF into the _kdf char array piece by piece. Convert.ToChar(string) throws
			// FormatException unless each Substring is exactly one character, and _kdf must be at
			// least as long as KDF or the index throws. The loop is bounded by KDF.Length, while
			// the size sum and the bytes written below use _kdf.Length, so any slots past KDF keep
			// their earlier content.
			for (int i = BinaryResources.ReadInt32(16176); i < header.KDF.Length; i += BinaryResources.ReadInt32(16184))
			{
				header._kdf[i] = Convert.ToChar(header.KDF.Substring(i, BinaryResources.ReadInt32(16180)));
			}
			// Reserve_1 is read before anything is written and is emitted as the byte after the
			// table count.
			byte b = header.Reserve_1;
			// Number of directory entries: a base value from resources plus one entry for each
			// default table in DefaultClassList.
			int tableCount = BinaryResources.ReadInt32(16188) + header.DefaultClassList.Count;
			// offset starts as the header size: one directory entry per table (tableCount entries,
			// each of a fixed size), plus the identifier text, plus the fixed header fields. It then
			// serves as the offset of the first table body, so changing any header field means
			// changing this sum.
			int offset = tableCount * BinaryResources.ReadInt32(16192) + (int)header._kdf.Length + BinaryResources.ReadInt32(16196) + BinaryResources.ReadInt32(16200) + BinaryResources.ReadInt32(16204) + BinaryResources.ReadInt32(16208) + BinaryResources.ReadInt32(16212) + BinaryResources.ReadInt32(16216);
			// The int is cast to ushort, so only the low 16 bits of the header size are stored.
			endianBinaryWriter.Write((ushort)offset);
			char[] _kdf = header._kdf;
			int k = BinaryResources.ReadInt32(16220);
			while (k < _kdf.Length)
			{
				char c = _kdf[k];
				// Each char is cast to byte, so only its low 8 bits reach the file. The header
				// size above counts _kdf.Length bytes for this text.
				endianBinaryWriter.Write((byte)c);
				k += BinaryResources.ReadInt32(16224);
			}
			// Two fixed bytes from resources, written between the identifier text and the table
			// count.
			endianBinaryWriter.Write((byte)BinaryResources.ReadInt32(16228));
			endianBinaryWriter.Write((byte)BinaryResources.ReadInt32(16232));
			// The table count is masked to one byte. With a very large number of default tables
			// the written count wraps, while tableCount above does not.
			endianBinaryWriter.Write(Convert.ToByte(BinaryResources.ReadInt32(16236) + header.DefaultClassList.Count & BinaryResources.ReadInt32(16240)));
			endianBinaryWriter.Write(b);
			// Each fixed-table directory entry holds the ident, the element count as ushort, the
			// element length as ushort, and then the int body offset. The while loop breaks after
			// its first pass, so only the first element's ident and length are used, and the
			// offset advance treats every element of the table as having that length.
			if (header.TKDAllgemeinList.ToList().Count != 0)
			{
				using (IEnumerator<TKDAllgemein> enumerator = header.TKDAllgemeinList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDAllgemein first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						// ToList() makes a fresh copy of the collection each time it is called;
						// here it only supplies the count.
						endianBinaryWriter.Write((ushort)header.TKDAllgemeinList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						// The offset is written before it advances, so this entry points at the
						// start of its own body. The next table then begins length × count bytes
						// later.
						endianBinaryWriter.Write(offset);
						// With the running offset at 200, a first-element length of 12 and 5
						// elements, this entry records 200 and the next table's body starts at
						// 260.
						offset += first.GetLenght() * header.TKDAllgemeinList.ToList().Count;
						break;
					}
				}
			}
			else
			{
				// An empty table still gets a directory entry, built from a default instance with
				// a count of 0 and a fixed offset. This keeps the directory's entry count equal to
				// tableCount.
				TKDAllgemein allgemein = new TKDAllgemein();
				endianBinaryWriter.Write(allgemein.GetIdent());
				endianBinaryWriter.Write((ushort)header.TKDAllgemeinList.ToList().Count);
				endianBinaryWriter.Write((ushort)allgemein.GetLenght());
				// An empty table stores an offset taken from resources, not the running offset,
				// and the running offset does not advance. The next table's body therefore starts
				// where this one's would have.
				endianBinaryWriter.Write(BinaryResources.ReadInt32(16244));
			}
			// The same entry layout is repeated for each fixed table. The order of these blocks
			// sets the order of the directory, and the export loops below must follow the same
			// order.
			if (header.TKDTextList.ToList().Count != 0)
			{
				using (IEnumerator<TKDText> enumerator = header.TKDTextList.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TKDText first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDTextList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDTextList.ToList().Count;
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
						TKDChar first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDCharList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDCharList.ToList().Count;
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
						TKDSysText first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDSysTextList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDSysTextList.ToList().Count;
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
						TKDLuftSensTable first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDLuftSensTableList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDLuftSensTableList.ToList().Count;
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
						TKDCalibration first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDCalibrationList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDCalibrationList.ToList().Count;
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
						TKDDescription first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDDescriptionList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDDescriptionList.ToList().Count;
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
						TKDADChannel1 first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel1List.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDADChannel1List.ToList().Count;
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
						TKDADChannel2 first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel2List.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDADChannel2List.ToList().Count;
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
						TKDADChannel3 first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel3List.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDADChannel3List.ToList().Count;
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
						TKDADChannel4 first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDADChannel4List.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDADChannel4List.ToList().Count;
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
						TKDPassword first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDPasswordList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDPasswordList.ToList().Count;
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
						TKDTimeouts first = enumerator.Current;
						endianBinaryWriter.Write(first.GetIdent());
						endianBinaryWriter.Write((ushort)header.TKDTimeoutsList.ToList().Count);
						endianBinaryWriter.Write((ushort)first.GetLenght());
						endianBinaryWriter.Write(offset);
						offset += first.GetLenght() * header.TKDTimeoutsList.ToList().Count;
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
			// Each default table gets one entry from its inner collection. table.First() throws
			// InvalidOperationException on an empty inner collection, so every default table needs
			// at least one record. Unlike the fixed tables, there is no placeholder entry here.
			if (header.DefaultClassList.Count != 0)
			{
				using (IEnumerator<ObservableCollection<DefaultClass>> enumerator = header.DefaultClassList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ObservableCollection<DefaultClass> table = enumerator.Current;
						// Like the fixed tables, default tables write ident first, element count
						// second and element length third. Readers must follow this layout.
						endianBinaryWriter.Write(table.First().GetIdent());
						endianBinaryWriter.Write((ushort)table.ToList().Count);
						endianBinaryWriter.Write((ushort)table.First().GetLenght());
						endianBinaryWriter.Write(offset);
						offset += table.First().GetLenght() * table.ToList().Count;
					}
				}
			}
			// No bodies have been written yet, so the stream ends at the last directory entry. The
			// checksum therefore covers only header bytes, from this position to the end.
			endianBinaryWriter.BaseStream.Position = BinaryResources.ReadInt32(16296);
			// offset switches from being the running body offset to being the checksum accumulator.
			// Every offset has already been written by this point.
			offset = BinaryResources.ReadInt32(16300);
			int position = BinaryResources.ReadInt32(16304);
			// ReadByte advances the stream, so when the loop ends the stream is at its end and the
			// checksum byte below is appended there. The loop counts with its own position
			// variable, not with the stream's Position.
			while (position < endianBinaryWriter.BaseStream.Length)
			{
				offset += endianBinaryWriter.BaseStream.ReadByte();
				position += BinaryResources.ReadInt32(16308);
			}
			// The byte sum is negated and masked with a value from resources before it is stored
			// as a single byte.
			endianBinaryWriter.Write((byte)(-offset & BinaryResources.ReadInt32(16312)));
			// The length is taken after the checksum byte is written, so it includes that byte.
			// GetChecksum returns this value.
			headerLength = Convert.ToInt32(endianBinaryWriter.BaseStream.Length);
			// Local counter, separate from the static singleton field of the same name. It is
			// reset from resources before each table.
			int instance = BinaryResources.ReadInt32(16316);
			using (IEnumerator<TKDAllgemein> enumerator = header.TKDAllgemeinList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDAllgemein record = enumerator.Current;
					// SetInternNumberOfInstance receives a counter that restarts for each table and advances for
					// each entry, so each entry is given its position within its own table.
					record.SetInternNumberOfInstance(instance);
					// Export is called with the writer before GetCheckSum, while the stream
					// position is still at the start of this entry's body.
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16320);
				}
			}
			// Every fixed table repeats the same sequence of set number, export and checksum, in
			// directory order. The offsets written in the directory hold only if the bytes each
			// record writes here equal its GetLenght() value.
			instance = BinaryResources.ReadInt32(16324);
			using (IEnumerator<TKDText> enumerator = header.TKDTextList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDText record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16328);
				}
			}
			instance = BinaryResources.ReadInt32(16332);
			using (IEnumerator<TKDChar> enumerator = header.TKDCharList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDChar record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16336);
				}
			}
			instance = BinaryResources.ReadInt32(16340);
			using (IEnumerator<TKDSysText> enumerator = header.TKDSysTextList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDSysText record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16344);
				}
			}
			instance = BinaryResources.ReadInt32(16348);
			using (IEnumerator<TKDLuftSensTable> enumerator = header.TKDLuftSensTableList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDLuftSensTable record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16352);
				}
			}
			// Tables are exported even when they are empty; an empty list writes nothing, which
			// matches the placeholder entry that did not advance the offset.
			instance = BinaryResources.ReadInt32(16356);
			using (IEnumerator<TKDCalibration> enumerator = header.TKDCalibrationList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDCalibration record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16360);
				}
			}
			instance = BinaryResources.ReadInt32(16364);
			using (IEnumerator<TKDDescription> enumerator = header.TKDDescriptionList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDDescription record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16368);
				}
			}
			instance = BinaryResources.ReadInt32(16372);
			using (IEnumerator<TKDADChannel1> enumerator = header.TKDADChannel1List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel1 record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16376);
				}
			}
			instance = BinaryResources.ReadInt32(16380);
			using (IEnumerator<TKDADChannel2> enumerator = header.TKDADChannel2List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel2 record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16384);
				}
			}
			instance = BinaryResources.ReadInt32(16388);
			using (IEnumerator<TKDADChannel3> enumerator = header.TKDADChannel3List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel3 record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16392);
				}
			}
			instance = BinaryResources.ReadInt32(16396);
			using (IEnumerator<TKDADChannel4> enumerator = header.TKDADChannel4List.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDADChannel4 record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16400);
				}
			}
			instance = BinaryResources.ReadInt32(16404);
			using (IEnumerator<TKDPassword> enumerator = header.TKDPasswordList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDPassword record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16408);
				}
			}
			instance = BinaryResources.ReadInt32(16412);
			using (IEnumerator<TKDTimeouts> enumerator = header.TKDTimeoutsList.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TKDTimeouts record = enumerator.Current;
					record.SetInternNumberOfInstance(instance);
					record.Export(endianBinaryWriter);
					record.GetCheckSum(endianBinaryWriter, converter);
					instance += BinaryResources.ReadInt32(16416);
				}
			}
			// Default-table records are only exported. No instance number is set for them and
			// GetCheckSum is not called, so their bodies carry whatever Export alone writes.
			using (IEnumerator<ObservableCollection<DefaultClass>> enumerator = header.DefaultClassList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ObservableCollection<DefaultClass> table = enumerator.Current;
					using (IEnumerator<DefaultClass> enumerator2 = table.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							DefaultClass record = enumerator2.Current;
							record.Export(endianBinaryWriter);
						}
					}
				}
			}
			// The stream is rewound so the whole image, including header, checksum and bodies, is
			// copied out. The array size comes from Length, not from offset.
			endianBinaryWriter.BaseStream.Position = BinaryResources.ReadInt32(16424);
			byte[] array = new byte[endianBinaryWriter.BaseStream.Length];
			// The count passed to Read is the whole Length as an int. MemoryStream hands back all
			// remaining buffered bytes in one call, so the array is filled completely.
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
			// The tables are replaced one at a time. If a clone throws, the tables assigned before
			// it are already replaced on target and the later ones are not.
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
		/// Round-trips the collection through BinaryFormatter in memory, so the returned collection
		/// and its elements are new objects that share no references with the source. The
		/// collection and everything reachable from it must be serializable, or Serialize throws
		/// SerializationException.
		/// </summary>
		public static ObservableCollection<T> DeepClone<T>(ObservableCollection<T> collection)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(memoryStream, collection);
				// The stream is rewound to a position from resources before it is read back, and
				// Deserialize reads the object graph from there.
				memoryStream.Position = BinaryResources.ReadInt32(16432);
				return (ObservableCollection<T>)binaryFormatter.Deserialize(memoryStream);
			}
		}

		/// <summary>
		/// Returns headerLength, not a computed checksum. That is the header length saved by the
		/// most recent Serialize call, checksum byte included, or 0 if Serialize has not run yet.
		/// </summary>
		public int GetChecksum()
		{
			return headerLength;
		}
	}
}

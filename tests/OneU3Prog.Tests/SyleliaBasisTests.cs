/*
 * Checks the SYLELIA.BASIS records by writing each through a little-endian EndianBinaryWriter,
 * with its checksum byte appended, then importing the bytes into a fresh record. The tests compare
 * fields, record length and checksum, and the bytes of a second export. They also cover the
 * unknown bytes of newer record versions, which must survive repeated imports once. Further checks
 * cover shorter arrays, a pasted character code and the display names of an enum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using SYLELIA;
using SYLELIA.BASIS;
using Xunit;

namespace OneU3Prog.Tests
{
    public class SyleliaBasisTests
    {
        // A record as the KDF image holds it: the exported fields, then the checksum byte.
        private static byte[] RecordBytes(Collective record)
        {
            var ms = new MemoryStream();
            using (var writer = new EndianBinaryWriter(EndianBitConverter.Little, ms))
            {
                record.Export(writer);
                // The checksum goes after the exported fields, so it is always the last byte; the
                // tests below read it with Last().
                record.GetCheckSum(writer, EndianBitConverter.Little);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// The values are set as decimal text, including a negative Slave, and must come back as
        /// the same text after a round trip.
        /// </summary>
        private static TKDAllgemein SampleRecord()
        {
            var record = new TKDAllgemein();
            record.FieldNum = "5";
            record.Address = "4660";
            record.SIObaud = "9600";
            record.Tank = TANK.EXTERN;
            record.Slave = "-3";
            record.ProgramDate = "305419896";
            return record;
        }

        [Fact]
        public void RecordExportedAndImportedKeepsItsFieldsAndChecksum()
        {
            var original = SampleRecord();
            byte[] bytes = RecordBytes(original);
            Assert.Equal(original.GetLenght(), bytes.Length);

            var imported = new TKDAllgemein();
            // Here Import gets the length without the checksum byte, while ImportFromImage passes
            // the full byte count.
            uint lenght = (uint)bytes.Length - 1;
            imported.Import(new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(bytes)), ref lenght);

            Assert.Equal("4660", imported.Address);
            Assert.Equal("9600", imported.SIObaud);
            Assert.Equal(TANK.EXTERN, imported.Tank);
            Assert.Equal("-3", imported.Slave);
            Assert.Equal("305419896", imported.ProgramDate);
            Assert.Equal(original.CheckSum, imported.CheckSum);
            // A second export of the imported record must match the first byte for byte, checksum
            // included.
            Assert.Equal(bytes, RecordBytes(imported));
        }

        // TableSerializer hands Import the record's length from the directory, which
        // ConfigSerializer wrote as GetLenght, and steps to the next record by it.
        private static void ImportFromImage(Collective record, byte[] bytes)
        {
            uint lenght = (uint)bytes.Length;
            // In a KDF image the next record follows.
            var image = bytes.Concat(new byte[bytes.Length]).ToArray();
            record.Import(new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(image)), ref lenght);
        }

        [Theory]
        [InlineData(typeof(TKDADChannel1))]
        [InlineData(typeof(TKDADChannel2))]
        [InlineData(typeof(TKDADChannel3))]
        [InlineData(typeof(TKDADChannel4))]
        [InlineData(typeof(TKDAllgemein))]
        [InlineData(typeof(TKDChar))]
        [InlineData(typeof(TKDDescription))]
        [InlineData(typeof(TKDPassword))]
        [InlineData(typeof(TKDSysText))]
        [InlineData(typeof(TKDTimeouts))]
        public void RecordLengthCoversItsBytesAndAnImportGivesThemBack(Type type)
        {
            // TKDTimeouts' constructor reads hidden values; its export and import do not.
            Func<Collective> create = () => type == typeof(TKDTimeouts)
                ? (Collective)FormatterServices.GetUninitializedObject(type)
                : (Collective)Activator.CreateInstance(type);
            var original = create();
            // An empty unknown-byte list keeps the export down to the known fields.
            original.SetUnknownBytes(new List<byte>());
            // A nonzero field number makes the field number's bytes differ from the zero padding.
            original.SetFieldNum(0x1234);
            byte[] bytes = RecordBytes(original);
            Assert.Equal(original.GetLenght(), bytes.Length);

            var imported = create();
            imported.SetUnknownBytes(new List<byte>());
            ImportFromImage(imported, bytes);
            // When the length covers only the known fields, nothing is held back as unknown.
            Assert.Empty(imported.GetUnknownBytes());
            Assert.Equal(original.GetIdent(), imported.GetIdent());
            Assert.Equal(bytes, RecordBytes(imported));

            // A newer record version carries bytes this program does not know; they are kept
            // once, however often the record is read.
            original.SetUnknownBytes(new List<byte> { 7, 8 });
            byte[] longer = RecordBytes(original);
            // The two extra bytes count in GetLenght, so the length grows by exactly two.
            Assert.Equal(original.GetLenght(), longer.Length);
            ImportFromImage(imported, longer);
            // A second import replaces the unknown bytes rather than adding to them, so the result
            // is {7, 8}, not {7, 8, 7, 8}.
            ImportFromImage(imported, longer);
            Assert.Equal(new byte[] { 7, 8 }, imported.GetUnknownBytes());
            Assert.Equal(longer, RecordBytes(imported));
        }

        private static byte StoredCheckSum(Collective record)
        {
            // UpdateCheckSum and _checkSum are found by name at run time, so renaming either fails
            // only when this runs.
            record.GetType().GetMethod("UpdateCheckSum").Invoke(record, null);
            return (byte)record.GetType().GetField("_checkSum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(record);
        }

        [Theory]
        [InlineData(typeof(TKDPassword))]
        [InlineData(typeof(TKDSysText))]
        [InlineData(typeof(TKDDescription))]
        public void ChecksumCoversEveryByteOfTheRecordAndIsTheOneShown(Type type)
        {
            var original = (Collective)Activator.CreateInstance(type);
            byte[] bytes = RecordBytes(original);
            // Each byte from index 3 up to, but not including, the checksum is raised by one in
            // turn; 255 wraps to 0.
            for (int k = 3; k < bytes.Length - 1; k++)
            {
                var changed = (byte[])bytes.Clone();
                changed[k]++;
                var imported = (Collective)Activator.CreateInstance(type);
                ImportFromImage(imported, changed);
                byte written = RecordBytes(imported).Last();
                // A change to any one of these bytes must change the checksum that is written.
                Assert.NotEqual(bytes.Last(), written);
                // The checksum the record holds must be the same one its export writes.
                Assert.Equal(written, StoredCheckSum(imported));
            }
        }

        [Fact]
        public void TimeoutsShowTheChecksumThatIsWritten()
        {
            var record = (TKDTimeouts)FormatterServices.GetUninitializedObject(typeof(TKDTimeouts));
            record.SetUnknownBytes(new List<byte>());
            // The content bytes count up from 1, so each byte up to 255 is nonzero and differs
            // from its neighbours.
            ImportFromImage(record, Enumerable.Range(1, record.GetLenght()).Select(i => (byte)i).ToArray());
            Assert.Equal(RecordBytes(record).Last(), StoredCheckSum(record));
        }

        [Fact]
        public void TextReadAgainKeepsItsUnknownBytesOnce()
        {
            var original = new TKDText();
            original.SetUnknownBytes(new List<byte> { 7, 8 });
            byte[] bytes = RecordBytes(original);
            var imported = new TKDText();
            for (int i = 0; i < 2; i++)
            {
                // The text record's length leaves out its checksum byte.
                uint lenght = (uint)bytes.Length - 1;
                imported.Import(new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(bytes)), ref lenght);
            }
            // Two imports of the same bytes must leave the unknown bytes once.
            Assert.Equal(new byte[] { 7, 8 }, imported.GetUnknownBytes());
        }

        [Fact]
        public void ShorterArrayKeepsTheRecordLength()
        {
            var channel = new TKDADChannel2();
            channel.Schwelle = new ushort[] { 9 };
            // An array shorter than the record's field must not make the export shorter than
            // GetLenght.
            Assert.Equal(channel.GetLenght(), RecordBytes(channel).Length);

            var record = SampleRecord();
            record.Dummy = new byte[] { 1, 2 };
            Assert.Equal(record.GetLenght(), RecordBytes(record).Length);
        }

        [Fact]
        public void CharCodePastedWithItsLineBreakIsTheHexByteBeforeIt()
        {
            var record = new TKDChar();
            // The Code setter drops the trailing line break, so "41\r\n" reads back as "41".
            record.Code = "41\r\n";
            Assert.Equal("41", record.Code);
        }

        [Fact]
        public void EnumDisplayerListsTheDisplayNames()
        {
            // The display names come in the enum's declaration order.
            Assert.Equal(new[] { "NON_EXISTET", "INTERNAL", "EXTERN" }, new EnumDisplayer(typeof(TANK)).DisplayNames);

            // GetResString is only called after InitialGetResString has run; value 2 then maps to
            // the third name, "EXTERN".
            DataClasses_Help.InitialGetResString();
            Assert.Equal("EXTERN", DataClasses_Help.GetResString<TANK>(2));
        }
    }
}

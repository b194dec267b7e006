/*
 * Writes a dictionary entry big-endian with its checksum, reads it back, and checks that its
 * fields, data and checksum survive the round trip. The other tests fix how hex blocks are parsed,
 * how enum display names are listed and how resource text is looked up.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLELIA;
using SYLELIA.NW;
using Xunit;

namespace OneU3Prog.Tests
{
    public class SyleliaNwTests
    {
        /// <summary>
        /// Export writes the fields and GetCheckSum then appends the checksum through the same
        /// writer, so the bytes returned form one whole record of LENGHT bytes.
        /// </summary>
        private static byte[] ExportEntry()
        {
            var entry = new TKD_CAN_DICT_ENTRY();
            entry.FieldNum = "21";
            entry.Idx = "0x1A2B";
            entry.SubIdx = "5";
            entry.Len = "50";
            entry.Data = Enumerable.Range(1, 50).Select(i => (byte)i).ToArray();
            var ms = new MemoryStream();
            var writer = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            entry.Export(writer);
            entry.GetCheckSum(writer, EndianBitConverter.Big);
            return ms.ToArray();
        }

        private static TKD_CAN_DICT_ENTRY ImportEntry(byte[] record)
        {
            var entry = new TKD_CAN_DICT_ENTRY();
            // Import gets the remaining length by reference, starting here at the size of the
            // single record.
            uint length = (uint)record.Length;
            // In a KDF image the next record follows.
            var image = record.Concat(new byte[TKD_CAN_DICT_ENTRY.LENGHT]).ToArray();
            entry.Import(new EndianBinaryReader(EndianBitConverter.Big, new MemoryStream(image)), ref length);
            return entry;
        }

        [Fact]
        public void DictEntryExportedAndImportedKeepsFieldsAndAcceptsItsChecksum()
        {
            var record = ExportEntry();
            Assert.Equal(TKD_CAN_DICT_ENTRY.LENGHT, record.Length);

            var entry = ImportEntry(record);
            // Idx is written as the hex text "0x1A2B" and read back as its decimal value 6699,
            // while Ident reads back as 99 although the test never sets it.
            Assert.Equal(new[] { "99", "21", "6699", "5", "50" }, new[] { entry.Ident.ToString(), entry.FieldNum, entry.Idx, entry.SubIdx, entry.Len });
            Assert.Equal(Enumerable.Range(1, 50).Select(i => (byte)i), entry.Data);
            Assert.Empty(entry.unknownBytes);
            var stored = entry.CheckSum;
            // Recomputing the checksum from the imported fields must give the value that was read
            // from the record.
            entry.UpdateCheckSum();
            Assert.Equal(stored, entry.CheckSum);
        }

        [Fact]
        public void DashSeparatedHexIsRightAlignedInTheBlock()
        {
            // The two hex bytes fill the last two places of the four-byte block, and the leading
            // places stay zero.
            Assert.Equal(new byte[] { 0, 0, 0x0A, 0x1B }, DataClasses_Help.GetBytesArray("0A-1B", new byte[4]));
        }

        [Fact]
        public void EnumDisplayerListsDisplayNamesInDeclarationOrder()
        {
            var displayer = new EnumDisplayer(typeof(DEVICESTATE_TYPE));
            Assert.Equal(
                new[] { "DEVTYP_MELDER", "DEVTYP_RELAIS", "DEVTYP_BMZ", "DEVTYP_LOEOUT", "DEVTYP_LOESTOER", "DEVTYP_HAND", "DEVTYP_BLOCK", "DEVTYP_" },
                (IList<string>)displayer.DisplayNames);
        }

        [Fact]
        public void ResStringOfARepeatedValueIsTheFirstMembersText()
        {
            // The lookup table is filled before the lookup, which is expected to return the text
            // of the first GRNR member whose value is 2.
            DataClasses_Help.InitialGetResString();
            Assert.Equal("GRNR_TUER", DataClasses_Help.GetResString<GRNR>(2));
        }
    }
}

using System.IO;
using SYLELIA;
using SYLELIA.BASIS;
using Xunit;

namespace OneU3Prog.Tests
{
    public class SyleliaBasisTests
    {
        // A record as the KDF image holds it: the exported fields, then the checksum byte.
        private static byte[] RecordBytes(TKDAllgemein record)
        {
            var ms = new MemoryStream();
            using (var writer = new EndianBinaryWriter(EndianBitConverter.Little, ms))
            {
                record.Export(writer);
                record.GetCheckSum(writer, EndianBitConverter.Little);
            }
            return ms.ToArray();
        }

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
            uint lenght = (uint)bytes.Length - 1;
            imported.Import(new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(bytes)), ref lenght);

            Assert.Equal("4660", imported.Address);
            Assert.Equal("9600", imported.SIObaud);
            Assert.Equal(TANK.EXTERN, imported.Tank);
            Assert.Equal("-3", imported.Slave);
            Assert.Equal("305419896", imported.ProgramDate);
            Assert.Equal(original.CheckSum, imported.CheckSum);
            Assert.Equal(bytes, RecordBytes(imported));
        }

        [Fact]
        public void EnumDisplayerListsTheDisplayNames()
        {
            Assert.Equal(new[] { "NON_EXISTET", "INTERNAL", "EXTERN" }, new EnumDisplayer(typeof(TANK)).DisplayNames);

            DataClasses_Help.InitialGetResString();
            Assert.Equal("EXTERN", DataClasses_Help.GetResString<TANK>(2));
        }
    }
}

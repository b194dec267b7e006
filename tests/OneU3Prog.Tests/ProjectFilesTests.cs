using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using IntelHexComm.Structures;
using SYLELIA.NW;
using Xunit;

namespace OneU3Prog.Tests
{
    /// <summary>
    /// The project part files hold their records as XML lists (SaveBmzState/LoadBmzState,
    /// SaveZusDat/LoadZusDat in MainWindow); what is written to a file must come back from it
    /// unchanged.
    /// </summary>
    public class ProjectFilesTests
    {
        private static T WriteAndReadBack<T>(T _data)
        {
            string file = Path.GetTempFileName();
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var stream = new FileStream(file, FileMode.Create))
                    serializer.Serialize(stream, _data);
                using (var reader = new StreamReader(file))
                    return (T)serializer.Deserialize(reader);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BmzStateFileGivesBackTheTextOfBothBoxes()
        {
            // SaveBmzState parses the text of the two boxes, LoadBmzState shows the records' text.
            string primary = "6E-6F-5A-00-FF";
            string secondary = "01-02";
            var states = new List<BMZState> { BMZState.ParseStateFromString(primary), BMZState.ParseStateFromString(secondary) };

            var read = WriteAndReadBack(states);

            Assert.Equal(primary, read[0].ToString());
            Assert.Equal(secondary, read[1].ToString());
        }

        [Fact]
        public void ZusatzDatFileGivesBackTheStoredValuesNotTheShownOnes()
        {
            var records = new List<ZusatzDat> { new ZusatzDat { _lastWartung = 123456789, _aDLoeschmittelFilterZeit = 299 } };

            var read = WriteAndReadBack(records);

            Assert.Equal(123456789u, read[0]._lastWartung);
            Assert.Equal(299, read[0]._aDLoeschmittelFilterZeit);
        }

        [Fact]
        public void ZusatzDatServiceAndBatteryDatesAreShownAsTheyWereSet()
        {
            // The dates are kept as the panel's seconds count from its time origin.
            System.DateTime origin;
            GLOBAL_ZEIT.init(out origin);
            string date = origin.AddDays(1000).ToShortDateString();
            var record = new ZusatzDat { _LastWartung = date, _LastWartung2 = date, _LastAkku = date, _LastAkku2 = date };

            Assert.Equal(1000u * 86400, record._lastWartung);
            Assert.Equal(new[] { date, date, date, date }, new[] { record._LastWartung, record._LastWartung2, record._LastAkku, record._LastAkku2 });
        }

        [Fact]
        public void ZusatzDatThresholdTextIsReadAsItIsShownWhateverTheCulture()
        {
            // The threshold texts are shown with a decimal point; a comma-decimal culture must
            // not read that point as a group separator.
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var record = new ZusatzDat { _ADDruckSchwelle1 = "20.5", _ADDruckSchwelle0 = "12.5" };
                Assert.Equal(20, record._aDDruckSchwelle1);
                Assert.Equal(12, record._aDDruckSchwelle0);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

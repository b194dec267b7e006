using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using IntelHexComm.Structures;
using Xunit;

namespace OneU3Prog.Tests
{
    /// <summary>
    /// The project part files hold their records as XML lists (SaveDevState/LoadDevState,
    /// SaveBmzState/LoadBmzState, SaveStateOrg/LoadStateOrg in MainWindow); what is written to a
    /// file must come back from it unchanged.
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
        public void DeviceStateFileGivesBackItsDevices()
        {
            var devices = new List<DeviceState_Master>
            {
                new DeviceState_Master { DevIdx = DEVIDX.DEVIDX_TUER, DeviceState = new DeviceState { Flag = DEVICESTATE_FLAG.DEV_USED0, State = DEVICESTATE_STATE.DEV_STOERUNG } },
                new DeviceState_Master { DevIdx = DEVIDX.DEVIDX_PANEL_2, DeviceState = new DeviceState { Flag = DEVICESTATE_FLAG.DEV_OUTPUT, State = DEVICESTATE_STATE.DEV_RUHE } }
            };

            var read = WriteAndReadBack(devices);

            Assert.Equal(devices.Select(d => d.DevIdx), read.Select(d => d.DevIdx));
            Assert.Equal(devices.Select(d => d.DeviceState), read.Select(d => d.DeviceState));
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
        public void StateOrgFileGivesBackItsConfigPage()
        {
            var stateOrgs = new List<StateOrg> { new StateOrg { ConfigPage = new byte[] { 0xA5 } } };

            var read = WriteAndReadBack(stateOrgs);

            Assert.Equal(new byte[] { 0xA5 }, read.Single().ConfigPage);
        }

        [Fact]
        public void ZusatzDatFileGivesBackTheStoredValuesNotTheShownOnes()
        {
            var records = new List<ZusatzDat> { new ZusatzDat { _lastWartung = 123456789, _aDLoeschmittelFilterZeit = 299 } };

            var read = WriteAndReadBack(records);

            Assert.Equal(123456789u, read[0]._lastWartung);
            Assert.Equal(299, read[0]._aDLoeschmittelFilterZeit);
        }
    }
}

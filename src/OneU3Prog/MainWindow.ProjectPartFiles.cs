/*
 * Loads and saves the parts of a project for the main window: a State Org record and a list of
 * ZusatzDat values as XML files, plus the tail bytes of the current data as a comma-separated text
 * file. Each load or save returns an MD5 string through an out parameter. CalculateMD5 computes it
 * from the file text read back from the stream, and the string is left empty on failure. Loading a
 * State Org binds its first record to StateGrid and fills HexDumpListBox with one line per byte of
 * its ConfigPage. Saving or loading ZusatzDat passes the first entry's checksum to
 * writeProjektFile, which only writes when m_configLines[3] holds a project folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using IntelHexComm.Structures;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace OneU3Prog
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow, INotifyPropertyChanged
    {
        #region private functions
        // loads the State Org list from an xml file and shows it
        private bool LoadStateOrg(string _fileName, out string _md5)
        {
            // Cleared first so that every return path, the catch included, leaves an empty string
            // when nothing was hashed.
            _md5 = "";
            try
            {
                if (!String.IsNullOrEmpty(_fileName))
                {
                    if (File.Exists(_fileName))
                    {
                        XmlSerializer i4 = new XmlSerializer(typeof(List<StateOrg>));
                        StreamReader hndl5 = new StreamReader(_fileName);
                        var stateOrgs = (List<StateOrg>)i4.Deserialize(hndl5);

                        // set the values
                        if (stateOrgs.Any())
                        { 
                            // Only the first record is shown and any further records in the file
                            // are ignored. An empty list leaves the grid and the hex dump as they
                            // were, yet the method still hashes the file and returns true.
                            StateGrid.DataContext = stateOrgs.First();
                            // The packed StateOrg record is its ConfigPage.
                            var stateOrgAsByte = stateOrgs[0].ConfigPage;
                            // Each byte of the packed StateOrg becomes one hex dump line through
                            // FormatByteEntry.
                            var numberAsString = stateOrgAsByte.Select<byte, string>(FormatByteEntry).ToList();
                            HexDumpListBox.ItemsSource = numberAsString;
                        }
                        
                        // The underlying stream is rewound so the text passed to CalculateMD5 is
                        // read from the start of the file, not from where deserialization stopped.
                        hndl5.BaseStream.Position = 0;

                        _md5 = CalculateMD5(hndl5.ReadToEnd());
                        hndl5.Close();
                        
                        PostToDispatcher(Properties.Resources.OpenStateOrgFileAndImportData_OK + _fileName);
                        
                        return true;
                    }
                }
                // Reached for an empty name or a missing file; a failure message is posted and the
                // grid is not touched.
                PostToDispatcher(Properties.Resources.OpenStateOrgFileAndImportData_Error + _fileName);

                return false;
            }
            catch (Exception) {
                // Any exception from opening, deserializing or hashing ends up here with a generic
                // load error.
                PostToDispatcher(Properties.Resources.LoadFileError + _fileName);
                return false;
            }
        }
        
        // Saves the shown State Org as xml file and the extra bytes as csv file
        public bool SaveStateOrg(string _fileName, string _fileNameOfZusData, out string _md5)
        {
            _md5 = "";
            // Without a StateOrg bound to the grid, neither file is created and the MD5 stays
            // empty.
            if ((StateGrid.DataContext as StateOrg) == null)
            {
                return false;
            }
            XmlSerializer _ser = new XmlSerializer(typeof(List<StateOrg>));
            FileStream thefile = new FileStream(_fileName, FileMode.Create);

            // The single record is wrapped in a list so the file has the same List<StateOrg> shape
            // that LoadStateOrg deserializes.
            List<StateOrg> checktest = new List<StateOrg> { };
            checktest.Add(StateGrid.DataContext as StateOrg);
            _ser.Serialize(thefile, checktest);

            if (currentData != null)
            {
                // The tail file is written only when currentData has State Orgs and a non-empty
                // TailBytes list; otherwise _fileNameOfZusData is left alone.
                if (currentData.StateOrgs.Any() && currentData.TailBytes != null)
                {
                    if (currentData.TailBytes.Any())
                    {
                        var theWriter = new StreamWriter(_fileNameOfZusData);
                        // The header carries the start address as eight hex digits, e.g. 0x1A20
                        // gives "DatPos 00001A20".
                        theWriter.WriteLine("DatPos " + currentData.SpezialZusStartAdress.ToString("X8"));
                        int count = 0;
                        while (count < currentData.TailBytes.Count)
                        {
                            // Each line is the index and one byte in two hex digits. With 10 tail
                            // bytes, indices 0, 4 and 8 are written, so only the first byte of
                            // each group of four appears.
                            theWriter.WriteLine(string.Format("{0},{1}", count, currentData.TailBytes[count].ToString("X2")));
                            count += 4; // only every 4 byte
                        }
                        theWriter.Dispose();
                    }
                }
            }
            
            // The stream is rewound after writing so the MD5 covers exactly the XML just
            // serialized into the file.
            thefile.Position = 0;

            StreamReader hndl = new StreamReader(thefile);
            _md5 = CalculateMD5(hndl.ReadToEnd());
            hndl.Dispose();
            thefile.Close();

            return true;
        }

        // saves the parameters file of zusatz dat values
        public bool SaveZusDat(string _fileName, out string _md5)
        {
            _md5 = "";
            // A null or empty list returns false before any file is created, and the project file
            // is not updated.
            if (ZusatzDatListAct == null || ZusatzDatListAct.Count <= 0)
            {
                return false;
            }

            XmlSerializer _ser = new XmlSerializer(typeof(ObservableCollection<ZusatzDat>));
            FileStream thefile = new FileStream(_fileName, FileMode.Create);

            _ser.Serialize(thefile, ZusatzDatListAct);
            thefile.Position = 0;

            StreamReader hndl = new StreamReader(thefile);
            _md5 = CalculateMD5(hndl.ReadToEnd());
            hndl.Dispose();
            thefile.Close();

            // Only the first entry's checksum goes into the project file, even when the list holds
            // more entries.
            this.writeProjektFile(this.ZusatzDatListAct.First().makeCheckSum());

            return true;
        }
        
        // Loads the zusatz dat values from an xml file
        private bool LoadZusDat(string _fileName, out string _md5)
        {
            _md5 = "";
            try
            {
                if (!String.IsNullOrEmpty(_fileName))
                {
                    if (File.Exists(_fileName))
                    {
                        XmlSerializer _ser = new XmlSerializer(typeof(ObservableCollection<ZusatzDat>));
                        StreamReader r5 = new StreamReader(_fileName);
                        
                        var _zusatzDat = (ObservableCollection<ZusatzDat>)_ser.Deserialize(r5);
                        
                        // The list is cleared before the count check, so a file with no entries
                        // leaves ZusatzDatListAct empty and writes no checksum.
                        this.ZusatzDatListAct.Clear();

                        if (_zusatzDat.Count > 0)
                        {
                            // Only the first entry of the file is kept, and it is always marked
                            // with checkMember set to true.
                            _zusatzDat.First().checkMember = true; // default is it has a watch
                            this.ZusatzDatListAct.Add(_zusatzDat.First());
                            this.writeProjektFile(this.ZusatzDatListAct.First().makeCheckSum());
                        }

                        // The stream is rewound so the hash is taken over the file text from its
                        // start.
                        r5.BaseStream.Position = 0;

                        _md5 = CalculateMD5(r5.ReadToEnd());
                        r5.Close();

                        PostToDispatcher(Properties.Resources.OpenZusDatFileAndImportData_OK + _fileName);

                        return true;
                    }
                }
                PostToDispatcher(Properties.Resources.OpenZusDatFileAndImportData_Error + _fileName);
                return false;
            }
            catch (Exception)
            {
                PostToDispatcher(Properties.Resources.LoadFileError + _fileName);
                return false;
            }
        }

        // Writes the checksum line of the extra data into the main project file
        /// <summary>
        /// The line is LogCheckSumIdent followed by the checksum as two hex digits and replaces an
        /// earlier checksum line; the other lines of the file stay. The file is the main project
        /// file in the project folder kept in slot 3 of m_configLines; without a project folder
        /// nothing is written.
        /// </summary>
        private void writeProjektFile(byte _checkSum)
        {
            if (String.IsNullOrEmpty(m_configLines[3]))
            {
                return;
            }
            string projektFile = Path.Combine(m_configLines[3], FileName_MAINPROJEKT);
            // Old checksum lines are filtered out and the new one is appended, so it always ends
            // up as the last line. A missing file starts from an empty list and is then created; a
            // checksum of 0x0A gives LogCheckSumIdent followed by "0A".
            List<string> lines = File.Exists(projektFile) ? File.ReadAllLines(projektFile).Where(line => !line.StartsWith(LogCheckSumIdent)).ToList() : new List<string>();
            lines.Add(LogCheckSumIdent + _checkSum.ToString("X2"));
            File.WriteAllLines(projektFile, lines);
        }

        // Computes the checksum of a file
        private bool ComputeFileMd5(string _fileName, out string _md5)
        {
            _md5 = "";
            try
            {
                if (!String.IsNullOrEmpty(_fileName))
                {
                    if (File.Exists(_fileName))
                    {
                        // The file is opened read-only, and the hash is computed from the text
                        // that StreamReader decodes, since CalculateMD5 takes a string.
                        FileStream thefile = new FileStream(_fileName, FileMode.Open, FileAccess.Read);
                        StreamReader hndl = new StreamReader(thefile);

                        _md5 = CalculateMD5(hndl.ReadToEnd());
                        thefile.Close();
                        hndl.Close();

                        PostToDispatcher(Properties.Resources.Md5Computed + _fileName);

                        return true;
                    }
                }
                // Unlike the other messages, this one is a fixed text instead of a resource
                // string.
                PostToDispatcher("Keine oder falsche Datei: " + _fileName);

                return false;
            }
            catch (Exception)
            {
                PostToDispatcher(Properties.Resources.LoadFileError + _fileName);
                return false;
            }
        }
        #endregion
        
        #region public functions / properties
        /// <summary>
        /// LoadZusDat clears and refills this collection in place, and SaveZusDat serializes it, so
        /// any binding to it sees the loaded entries.
        /// </summary>
        public ObservableCollection<ZusatzDat> ZusatzDatListAct
        {
            get { return zusatzDatItems; }
            set { zusatzDatItems = value; }
        }
        
        /// <summary>
        /// Plain wrapper around the projektName field with no checks and no change notification.
        /// </summary>
        public string m_ProjektName
        {
            get { return projektName; }
            set { projektName = value; }
        }
        #endregion
    }
}

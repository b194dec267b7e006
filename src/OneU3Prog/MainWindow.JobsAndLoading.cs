using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneZo.Transfer;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace OneU3Prog
{
    /// <summary>
    /// The text lookup and parameters of the transfer jobs, the bindable status texts, the start
    /// after loading, the project loader and the command handlers that RegisterCommands binds.
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        #region Called by the transfer jobs
        /// <summary>
        /// The text lookup of the transfer jobs: the resource of that name, or the key itself when
        /// there is none (the jobs also pass finished texts).
        /// </summary>
        public string Translate(string _key)
        {
            return Properties.Resources.ResourceManager.GetString(_key, Properties.Resources.Culture) ?? _key;
        }

        /// <summary>
        /// The number HexTransferWorker stores as OrderNo in the extra data it writes: the device
        /// clock in seconds, read by GetTimeSeconds (same arguments).
        /// </summary>
        public bool ReadOrderNo(TransferHelper _transfer, bool _updateTime, out uint _orderNo)
        {
            return GetTimeSeconds(_transfer, _updateTime, out _orderNo);
        }

        /// <summary>
        /// KM version formats WriteKDF asks for; nothing sets them, so both start false.
        /// </summary>
        public static bool m_sixDigitKMVersion = false;
        public static bool m_eightDigitKMVersion = false;

        /// <summary>
        /// Program parameters the transfer jobs read.
        /// </summary>
        public static class Parameter
        {
            /// <summary>
            /// Test and log files go to the working folder, as the KDF write (StartWriteKdf) writes
            /// its test file there.
            /// </summary>
            public static string GetLogFolder()
            {
                return Environment.CurrentDirectory;
            }
        }
        #endregion

        #region Bindable properties
        string pathInfoText = "";
        string statusBarText = "";
        string selftestLabel = "";
        string openButtonText = "";

        /// <summary>
        /// The status line; PostToDispatcher writes it.
        /// </summary>
        public string _PathInfoText
        {
            get { return this.pathInfoText; }
            set
            {
                if (value == this.pathInfoText) return;
                this.pathInfoText = value;
                this.OnPropertyChanged("_PathInfoText");
            }
        }

        /// <summary>
        /// The device line of the status bar; UpdateDeviceInfo writes it.
        /// </summary>
        public string StatusBarText
        {
            get { return this.statusBarText; }
            set
            {
                if (value == this.statusBarText) return;
                this.statusBarText = value;
                this.OnPropertyChanged("StatusBarText");
            }
        }

        /// <summary>
        /// The hex file line of the status bar; UpdateDeviceInfo writes it.
        /// </summary>
        public string SelftestLabel
        {
            get { return this.selftestLabel; }
            set
            {
                if (value == this.selftestLabel) return;
                this.selftestLabel = value;
                this.OnPropertyChanged("SelftestLabel");
            }
        }

        /// <summary>
        /// The warning text of the status bar; SetWarningText writes it.
        /// </summary>
        public string OpenButtonText
        {
            get { return this.openButtonText; }
            set
            {
                if (value == this.openButtonText) return;
                this.openButtonText = value;
                this.OnPropertyChanged("OpenButtonText");
            }
        }

        /// <summary>
        /// The title of the program's message boxes: the title of the main window.
        /// </summary>
        public string ProgramTitle
        {
            get { return Properties.Resources.MainMetroWindow_Title; }
        }

        /// <summary>
        /// The merge state of the editor (m_EditorMergeState).
        /// </summary>
        public EDITOR_MERGE_STATE SelectedEditorMergeState
        {
            get { return this.m_EditorMergeState; }
            set { this.m_EditorMergeState = value; }
        }

        /// <summary>
        /// Whether the main switch (the operating mode) can be used; read all turns it off.
        /// </summary>
        public bool Activate_Main_SwitchButton { get; set; } = true;
        #endregion

        #region State the window parts read
        /// <summary>
        /// System time check and EMEM/DMEM checksum check; the command line can turn them off.
        /// </summary>
        bool m_CheckSysTime = true;
        bool m_EMEM_DMEM_CheckSum = true;

        /// <summary>
        /// True while the read all or write all sequence (or the KDF write on kdfWorker) runs:
        /// closing is refused and cancelling allowed.
        /// </summary>
        bool m_programmingIsRunning
        {
            get { return (readOneU3AllWorker != null && readOneU3AllWorker.IsBusy) || (kdfWorker != null && kdfWorker.IsBusy); }
        }

        /// <summary>
        /// The FTDI devices attached; the FTDI choice and the buttons of the read all question
        /// depend on it.
        /// </summary>
        int NumberOfInstances
        {
            get { return usbConnection.AllFtdiDeviceList.Count; }
        }
        #endregion

        /// <summary>
        /// Runs once the window is loaded (MetroWindow_Loaded): fills LuftSensorList, which
        /// comboBoxG shows, from the sensor table files.
        /// </summary>
        private void InitializeAfterLoad()
        {
            List<LuftSensTableObjekt> tableObjekts;
            GetLuftSensTable(null, out tableObjekts, true);
        }

        /// <summary>
        /// Shows the first entry of the NW header's CAN dictionary in the text boxes of the sensor
        /// group, in the order of the entry's fields: the two plain boxes take ident and field
        /// number, the four hex boxes index, sub index, length and reserve byte, the hex-and-dot
        /// box the data bytes.
        /// </summary>
        private void FillDictionaryTextBoxes()
        {
            if (KDFContent_NW == null || !KDFContent_NW.TKD_CAN_DICT_ENTRYList.Any())
                return;
            SYLELIA.NW.TKD_CAN_DICT_ENTRY entry = KDFContent_NW.TKD_CAN_DICT_ENTRYList.First();
            textBoxA.Text = entry.Ident.ToString();
            textBoxB.Text = entry.FieldNum;
            textBoxC.Text = entry.Idx;
            textBoxD.Text = entry.SubIdx;
            textBoxE.Text = entry.Len;
            textBoxF.Text = entry.ReserveByte_1;
            textBoxG.Text = BitConverter.ToString(entry.Data).Replace('-', '.');
        }

        /// <summary>
        /// Looks up, among the air sensor table files, the table of the sensor the BASIS KDF names
        /// (LuftSens of its first sensor table; of several, the one the user chooses) and keeps
        /// it in luftSensTable. _sensorFound tells whether there is one; the result tells whether
        /// its values equal those of the KDF.
        /// </summary>
        private bool FindLuftSensTable(out bool _sensorFound)
        {
            SYLELIA.BASIS.TKDLuftSensTable kdfTable = KDFContent_BASIS.TKDLuftSensTableList.First();
            ushort sensorType = Convert.ToUInt16(kdfTable.LuftSens);
            List<LuftSensTableObjekt> tableObjekts;
            GetLuftSensTable(null, out tableObjekts, true);
            List<LuftSensTableObjekt> fittingTables = tableObjekts.Where(t => t.SensorObject != null && t.SensorObject.Key == sensorType).Distinct().ToList();
            luftSensTable = fittingTables.FirstOrDefault();
            // Where several tables fit the sensor, the one chosen in SensorTableWindow is taken
            // (the first when the window is closed without Fertig).
            if (fittingTables.Count > 1)
            {
                SensorTableWindow sensorTableWindow = new SensorTableWindow(fittingTables);
                if (sensorTableWindow.ShowDialog() == true)
                    luftSensTable = sensorTableWindow.GetSelectetLuftSensTableObjekt();
            }
            _sensorFound = luftSensTable != null;
            return _sensorFound && luftSensTable.Table != null
                && luftSensTable.Table.ADWert.SequenceEqual(kdfTable.ADWert)
                && luftSensTable.Table.NormVolStromMitFaktor.SequenceEqual(kdfTable.NormVolStromMitFaktor);
        }

        /// <summary>
        /// The default record a BASIS AD channel table gets when it is empty (SaveSettings).
        /// </summary>
        private void AddDefaultEntriesA() { KDFContent_BASIS.TKDADChannel1List.Add(new SYLELIA.BASIS.TKDADChannel1()); }
        private void AddDefaultEntriesB() { KDFContent_BASIS.TKDADChannel2List.Add(new SYLELIA.BASIS.TKDADChannel2()); }
        private void AddDefaultEntriesC() { KDFContent_BASIS.TKDADChannel3List.Add(new SYLELIA.BASIS.TKDADChannel3()); }
        private void AddDefaultEntriesD() { KDFContent_BASIS.TKDADChannel4List.Add(new SYLELIA.BASIS.TKDADChannel4()); }

        /// <summary>
        /// The question before write all, as read all asks it: OK writes.
        /// </summary>
        private MetroMessageBox.METROMESSAGEBOX_RESULT VerifyProject()
        {
            return ShowMessageBox(true, true, false, false, m_ProjektName + Properties.Resources.OverwritingAllData, Properties.Resources.Warning);
        }

        /// <summary>
        /// True while the extra data shown still equals the bytes last read from the unit, the
        /// comparison the KDF write worker makes before it writes.
        /// </summary>
        private bool PruefeZusDatGleichKdf()
        {
            return ZusatzDatListAct != null && ZusatzDatListAct.Any() && ZusatzDatListAct_Shadow != null
                && ReadZusatzDat.GetZusDatArray(ZusatzDatListAct.First()).SequenceEqual(ZusatzDatListAct_Shadow);
        }

        /// <summary>
        /// Loads a saved project: the project folder is chosen, the shown parts are emptied, then
        /// each part file that Save_SaveAs_OneU3Project writes there is loaded by its loader (a
        /// missing part is reported by it and stays empty). The folder becomes the project folder
        /// before the parts are loaded (LoadZusDat writes into its project file), its name the
        /// project name.
        /// </summary>
        private void View_LoadProjektWindow()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = m_configLines[3];
            if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            string folder = folderBrowserDialog.SelectedPath;
            m_configLines[3] = folder;
            setNewControlValues();
            string md5;
            ReadKdfFile(Path.Combine(folder, FileName_KDF_NW), Device.NW, out md5);
            ReadKdfFile(Path.Combine(folder, FileName_KDF_BASIS), Device.BASIS, out md5);
            LoadAmem(Path.Combine(folder, FileName_AMEM), out md5);
            LoadEmem(Path.Combine(folder, FileName_EMEM), out md5);
            LoadDmem(Path.Combine(folder, FileName_DMEM), out md5);
            LoadStateOrg(Path.Combine(folder, FileName_STATEORG), out md5);
            LoadDevState(Path.Combine(folder, FileName_DEVSTATE), out md5);
            LoadBmzState(Path.Combine(folder, FileName_BMZSTATE), out md5);
            LoadZusDat(Path.Combine(folder, FileName_ZUSDAT), out md5);
            m_ProjektName = Path.GetFileName(folder);
            Properties.Settings.Default.LastPrjFile = Path.Combine(folder, FileName_MAINPROJEKT);
            Properties.Settings.Default.Save();
        }

        #region Command handlers RegisterCommands binds
        private void WriteOneU3All_Command_Enabled(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanCloseWindow(); }

        private void WriteZusatzDat_Command_Enabled(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanCloseWindow(); }

        private void Revision_Command_Enabled(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanCloseWindow(); }

        private void Akkutausch_Command_Enabled(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanCloseWindow(); }

        /// <summary>
        /// Opens the choice of the attached FTDI devices and connects the one chosen.
        /// </summary>
        private void ConfigFTDI_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            FtdiDeviceWindow ftdiDeviceWindow = new FtdiDeviceWindow(new List<USBCS.UsbDeviceInfo>(usbConnection.AllFtdiDeviceList));
            if (ftdiDeviceWindow.ShowDialog() == true && ftdiDeviceWindow.GetSelectetFtdiDevicesObjekt() != null)
            {
                usbConnection.ConnectDevice(ftdiDeviceWindow.GetSelectetFtdiDevicesObjekt());
            }
        }

        private void SaveAMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e) { RunPartFileJob(new SaveFileDialog(), FileName_AMEM, SaveAMEM); }

        private void SaveEMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e) { RunPartFileJob(new SaveFileDialog(), FileName_EMEM, SaveEMEM); }

        private void LoadEMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e) { RunPartFileJob(new OpenFileDialog(), FileName_EMEM, LoadEmem); }

        private void SaveDMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e) { RunPartFileJob(new SaveFileDialog(), FileName_DMEM, SaveDMEM); }

        private void LoadDMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e) { RunPartFileJob(new OpenFileDialog(), FileName_DMEM, LoadDmem); }

        /// <summary>
        /// A save or load helper of one project part (SaveAMEM, LoadEmem, ...).
        /// </summary>
        private delegate bool PartFileJob(string _fileName, out string _md5);

        /// <summary>
        /// Runs a part's save or load helper on the file chosen in _dialog, which starts at the
        /// part's file name; a cancelled dialog runs nothing.
        /// </summary>
        private void RunPartFileJob(FileDialog _dialog, string _fileName, PartFileJob _job)
        {
            _dialog.FileName = _fileName;
            if (_dialog.ShowDialog(this) == true)
            {
                string md5;
                _job(_dialog.FileName, out md5);
            }
        }
        #endregion
    }
}

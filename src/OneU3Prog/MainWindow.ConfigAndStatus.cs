using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using IntelHexComm;
using IntelHexComm.Structures;
using USBCS;
using MahApps.Metro.Controls;

namespace OneU3Prog
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs after the background write and resumes whatever action asked for it, as recorded in
        /// m_CheckKdfState. A state not handled below throws rather than being ignored.
        /// </summary>
        private void writeKdfAndZusDatWorker_RunWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
            switch (this.m_CheckKdfState)
            {
                case CHECK_KDF_STATE.CLOSE_WINDOW:
                    base.Close();
                    return;
                case CHECK_KDF_STATE.LOAD_PROJECT:
                    this.View_LoadProjektWindow();
                    return;
                case CHECK_KDF_STATE.NEW_PROJECT:
                    this.InitializeNewProject();
                    return;
                case CHECK_KDF_STATE.SAVE_PROJECT:
                    this.Save_SaveAs_OneU3Project(m_configLines[3], m_ProjektName, false);
                    return;
                case CHECK_KDF_STATE.NONE:
                    return;
            }
            throw new InvalidOperationException();
        }

        private void InitializeNewProject()
        {
            this.SelectedEditorMergeState = MainWindow.EDITOR_MERGE_STATE.NONE;
            this.setNewControlValues();
            // Open: the project flags AnwenderDVW, IstKodierungsDatei, ModBahnwinkelFile and A9LFile
            // are not members of this window (PROJECT_FILE_FLAGS).
#if PROJECT_FILE_FLAGS
            this.AnwenderDVW = false;
            this.IstKodierungsDatei = false;
            this.ModBahnwinkelFile = "";
            this.A9LFile = "";
#endif
            // A new project has no name yet, so plain Save stays off until Save As names it.
            this.m_ProjektName = null;
            // The path text points at the root of the drive that holds My Documents, joined with
            // the not-set marker, until a project path is chosen.
            this.PostToDispatcher(Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)), Properties.Resources.ResourceManager.GetString("String_PathInfo_not_set", CultureInfo.InstalledUICulture)));
        }

        /// <summary>
        /// Empties what the window shows of a project: the event lists, the device and BMZ
        /// states, the state org and the extra data, with the extra data bytes last read (which
        /// IsKDFsModified compares with the first shown entry).
        /// </summary>
        private void setNewControlValues()
        {
            this.AmemListView.ItemsSource = null;
            this.EmemListView.ItemsSource = null;
            this.DmemListView.ItemsSource = null;
            this.deviceStateView.ItemsSource = null;
            this.bmzPrimaryBox.Text = "";
            this.bmzSecondaryBox.Text = "";
            this.StateGrid.DataContext = null;
            this.HexDumpListBox.ItemsSource = null;
            this.ZusatzDatListAct.Clear();
            this.ZusatzDatListAct_Shadow = null;
        }

        public static void UpdateConfigFile()
        {
            // Overwrites the whole file with the current lines, in the order that LoadConfigLines
            // and RestoreWindowPlacement read them.
            File.WriteAllLines(MainWindow.configFilePath, MainWindow.m_configLines);
        }

        private void ResolveConfigPath()
        {

            // The settings folder under ApplicationData is created when missing, so the later
            // write has somewhere to go.
            string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Properties.Resources.ResourceManager.GetString("String_Application_ConfigDir", CultureInfo.InstalledUICulture));
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            MainWindow.configFilePath = Path.Combine(text, Properties.Resources.ResourceManager.GetString("String_Application_ConfigFile", CultureInfo.InstalledUICulture));
        }

        private void LoadConfigLines()
        {
            // If the file does not exist yet, m_configLines stays as it is; nothing is created
            // here.
            if (File.Exists(MainWindow.configFilePath))
            {
                string[] array = File.ReadAllLines(MainWindow.configFilePath);
                for (int i = 0; i < array.Count<string>(); i++)
                {
                    // Lines beyond the current length of m_configLines are dropped and missing
                    // lines keep their defaults, so the number of settings is fixed by
                    // m_configLines, not by the file.
                    if (MainWindow.m_configLines.Count<string>() > i)
                    {
                        MainWindow.m_configLines[i] = array[i];
                    }
                }
            }
        }

        private void RestoreWindowPlacement()
        {
            double num = 1024.0;
            double num2;
            // Line 0 holds the width and line 1 the height. A value that does not parse falls back
            // to 1024 by 600, and m_configLines needs at least two entries or the indexing throws.
            if (double.TryParse(MainWindow.m_configLines[0], out num2))
            {
                num = num2;
            }
            double num3 = 600.0;
            double num4;
            if (double.TryParse(MainWindow.m_configLines[1], out num4))
            {
                num3 = num4;
            }
            // Both sides must be at least 300, so a saved size of 1024 by 250 maximizes the window
            // instead of restoring it.
            if (num >= 300.0 && num3 >= 300.0)
            {
                // The state is set to Normal before the size, so Width and Height are applied to a
                // restored window.
                base.WindowState = System.Windows.WindowState.Normal;
                base.Width = num;
                base.Height = num3;
                return;
            }
            base.WindowState = System.Windows.WindowState.Maximized;
        }

        private bool CanCloseWindow()
        {
            // Device work can start only while a device is connected.
            if (this.usbConnection.IsConnected())
            {
                // m_currentTransfer may be null or some other transfer type; either case gives
                // null here.
                BaseTransfer baseTransfer = this.m_currentTransfer as BaseTransfer;
                if (baseTransfer != null)
                {
                    // The warning text is cleared when the worker is idle, so a warning from
                    // an earlier check does not linger.
                    this.SetWarningText(baseTransfer.m_worker.IsBusy ? Properties.Resources.ResourceManager.GetString("String_Trans_Check_4_Kdf", CultureInfo.CurrentUICulture) : "");
                    // Returns true while the transfer worker is idle. A current transfer that
                    // is not a BaseTransfer never blocks.
                    return !baseTransfer.m_worker.IsBusy;
                }
                return true;
            }
            return false;
        }

        private void UpdateDeviceInfo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            StringBuilder stringBuilder2 = new StringBuilder();
            // Without a connection or a selected device, the status bar shows only the no-device
            // text and the self-test label is cleared.
            if (this.usbConnection == null || this.usbConnection.ConnectedDevice == null)
            {
                stringBuilder.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_NoDeviceFound", CultureInfo.CurrentUICulture));
                stringBuilder2.Append("");
            }
            else
            {
                UsbDeviceInfo selectedUsbDevice = this.usbConnection.ConnectedDevice;
                PointerList_NW hexFile = this.deviceVersionHelper.PointerList_NW;
                stringBuilder.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_File", CultureInfo.CurrentUICulture) + " ");
                // The serial number is shown only when the USB device reports one and the helper
                // also holds a value that is not empty.
                if (selectedUsbDevice.Serial.Length > 0)
                {
                    if (!string.IsNullOrEmpty(this.deviceVersionHelper.DeviceSerial))
                    {
                        stringBuilder.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_SerNr", CultureInfo.CurrentUICulture) + " ");
                        stringBuilder.Append(this.deviceVersionHelper.DeviceSerial + ", ");
                    }
                }
                // The hardware and file part is built only when the hex file has a version.
                // AVersion must have at least four entries, one per format argument.
                if (hexFile.AVersion != null)
                {
                    string hardwareFormat = Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_Hardware", CultureInfo.CurrentUICulture);
                    object[] versionArgs = new object[4];
                    versionArgs[0] = hexFile.AVersion[0];
                    versionArgs[1] = hexFile.AVersion[1];
                    versionArgs[2] = hexFile.AVersion[2];
                    versionArgs[3] = hexFile.AVersion[3];
                    stringBuilder.Append(", " + string.Format(hardwareFormat, versionArgs));
                    stringBuilder.Append(this.deviceVersionHelper.BASIS_Connected ? string.Format(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_File_Control_Unit", CultureInfo.CurrentUICulture), new object[0]) : string.Format(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_SelectedHardware", CultureInfo.CurrentUICulture), new object[0]));
                    // With no firmware version received, only the not-set marker is shown, whatever
                    // version string or device name the helper holds.
                    if (!this.deviceVersionHelper.ReceivedFirmwareVersion)
                    {
                        stringBuilder2.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_Hexfile", CultureInfo.CurrentUICulture) + Properties.Resources.ResourceManager.GetString("String_PathInfo_not_set", CultureInfo.CurrentUICulture));
                    }
                    else
                    {
                        if (this.deviceVersionHelper.DeviceVersionString.Length > 0)
                        {
                            stringBuilder2.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_Hexfile", CultureInfo.CurrentUICulture) + " ");
                            stringBuilder2.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_FilePath", CultureInfo.CurrentUICulture));
                            stringBuilder2.Append(this.deviceVersionHelper.DeviceVersionString);
                        }
                        if (this.deviceVersionHelper.DeviceNameString.Length > 0)
                        {
                            stringBuilder2.Append(" (");
                            stringBuilder2.Append(this.deviceVersionHelper.DeviceNameString);
                            stringBuilder2.Append(")");
                        }
                        if (this.deviceVersionHelper.NW_At_Bootloader)
                        {
                            stringBuilder2.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_Hexfile", CultureInfo.CurrentUICulture) + " ");
                            stringBuilder2.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_Software_Bahnwinkel", CultureInfo.CurrentUICulture));
                        }
                        else
                        {
                            stringBuilder2.Append(Properties.Resources.ResourceManager.GetString("String_GUI_PathInfo_Software", CultureInfo.CurrentUICulture));
                        }
                    }
                }
            }
            this.StatusBarText = stringBuilder.ToString();
            this.SelftestLabel = stringBuilder2.ToString();
        }

        public string Report(string key)
        {
            return key;
        }

        private void ShowLocalizedStatus()
        {
            this.PostToDispatcher("");
        }

        private void PostToDispatcher(string text)
        {
            System.Action thread_action = delegate()
            {
                this._PathInfoText = text;
            };
            // Invoke blocks until the UI thread has run the assignment, so this can be called from
            // a worker thread.
            System.Windows.Application.Current.Dispatcher.Invoke(thread_action, DispatcherPriority.Normal, new object[0]);
        }

        private void SetProgressBarValue(int _value)
        {
            this.ProgressValue = _value;
        }

        private void LogMessage(string text)
        {
            // The read and write sequences call this from their worker thread; the title is set
            // on the window's thread.
            base.Dispatcher.Invoke(new System.Action(() => this.Title = text));
        }

        private void SetWarningText(string text)
        {
            this.OpenButtonText = text;
        }

        private void ApplyFirstSetting()
        {
            if (this.dgLuftsens != null)
            {
                // A column is added only when the grid has none, so calling this again does not
                // add more.
                if (this.dgLuftsens.Columns.Count == 0)
                {
                    this.dgLuftsens.Columns.Add(new DataGridTextColumn());
                }
            }
        }

        private void ApplySecondSetting()
        {
            if (this.dgLuftsens != null)
            {
                // A placeholder row is added only to an empty grid, giving it one row to show.
                if (this.dgLuftsens.Items.Count == 0)
                {
                    this.dgLuftsens.Items.Add(new MainWindow.LuftSensTableObjekt());
                }
            }
        }

        private void AddAdditionalDataEntry()
        {
            ObservableCollection<ZusatzDat> clusterSets = this.ZusatzDatListAct;
            ZusatzDat item = new ZusatzDat();
            // A new entry starts with zeroed numbers and empty texts, unwatched, and is added at
            // the end of ZusatzDatListAct.
            item.ZusatzDatVersion = 0u;
            item.DiagAddresses = 0;
            item.checkMember = false;
            item.Role = "";
            item.Description = "";
            clusterSets.Add(item);
        }

        public static MetroMessageBox.METROMESSAGEBOX_RESULT ShowMessageBox(bool _showOKButton, bool _showCancelButton, bool _showNoButton, bool _showYesButton, string _infoText, string _windowText)
        {
            MetroMessageBox messageBox = new MetroMessageBox
            {
                ShowOKButton = _showOKButton,
                ShowCancelButton = _showCancelButton,
                ShowNoButton = _showNoButton,
                ShowYesButton = _showYesButton,
                InfoText = _infoText,
                WindowText = _windowText
            };
            // ShowDialog blocks until the box closes, so Result is final when it is read.
            messageBox.ShowDialog();
            return messageBox.ResultValue;
        }

        public void UpdateLuftSensTable(MainWindow.LuftSensTableObjekt _newObjekt)
        {
            // Only the AD values of _newObjekt's table are used, and only while the grid exists.
            if (this.dgLuftsens != null)
            {
                this.dgLuftsens.ItemsSource = _newObjekt.Table.ADWert;
            }
        }
    }
}

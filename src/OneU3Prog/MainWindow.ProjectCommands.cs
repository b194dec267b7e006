using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media.Animation;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Resources;
using System.IO;

using IntelHexComm;

using USBCS;
using MahApps.Metro.Controls;

using System.Windows.Forms;

using App2;

namespace OneU3Prog
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        #region VOID Projekt
        // Commands
        private void NewOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool save;
            if (CheckSaveAndWriteKDFs(out save, true, CHECK_KDF_STATE.NEW_PROJECT))
            {
                InitializeNewProject();
            }
        }

        /// <summary>
        /// Loading and Save As both need a connected device.
        /// </summary>
        private void LoadOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = usbConnection.IsConnected();
        }

        private void LoadOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool save;
            if (CheckSaveAndWriteKDFs(out save, true, CHECK_KDF_STATE.LOAD_PROJECT))
            {
                View_LoadProjektWindow();
            }
        }
        private void SaveOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Plain Save needs both a project name and a stored folder. Until one is set, only
            // Save As is available.
            e.CanExecute = (!string.IsNullOrEmpty(m_ProjektName) && !string.IsNullOrEmpty(m_configLines[3]));
        }
        private void SaveOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool j;
            bool save = CheckSaveAndWriteKDFs(out j, true, CHECK_KDF_STATE.SAVE_PROJECT);
            // j comes back true when a write to the unit was started; its completion saves the
            // project (SAVE_PROJECT), so the handler saves only otherwise.
            if (!j)
            {
                Save_SaveAs_OneU3Project(m_configLines[3], m_ProjektName, false);
            }
        }
        private void SaveAsOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = usbConnection.IsConnected();
        }
        private void SaveAsOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveAsProjektWindow saveAsProjektWindow = new SaveAsProjektWindow(m_configLines, this);
            bool? resust = saveAsProjektWindow.ShowDialog();
        }

        /// <summary>
        /// Writes every project part into _projektFolder and then a main project file that lists
        /// the parts. The existing-project prompt is only shown when _saveAs is true; a plain save
        /// overwrites without asking.
        /// </summary>
        public void Save_SaveAs_OneU3Project(string _projektFolder, string _projektName, bool _saveAs)
        {
            bool save = false;
            List<string> list = new List<string>();

            String oeProjektXMLFile = "";

            // A folder that does not exist stops the save with a message and writes nothing; the
            // folder is never created here.
            if (Directory.Exists(_projektFolder))
            {
                string projectPathAndFileURL = Path.Combine(_projektFolder, FileName_MAINPROJEKT);

                // The main project file's existence is the only sign that a project is already in
                // the folder.
                if (File.Exists(projectPathAndFileURL) == true)
                {
                    if (_saveAs == true)
                    {
                        String message = Properties.Resources.SaveProjektWindow_SaveProjCommandExecuted_MessageboxText1 + _projektFolder;
                        MetroMessageBox.METROMESSAGEBOX_RESULT result = ShowMessageBox(false, true, false, true, message, Properties.Resources.SaveProjektWindow_SaveProjCommandExecuted_MessageboxText2);
                        if (result == MetroMessageBox.METROMESSAGEBOX_RESULT.YES)
                        {
                            save = true;
                        }
                    }
                    else
                    {
                        save = true;
                    }
                }
                else
                {
                    save = true;
                }

                if (save == true)
                {
                    // The posted text depends on the radio button state at save time, so change
                    // the button before saving if the other variant is needed.
                    if (m_OptronicRadioButton.IsChecked == true)
                    {
                        PostToDispatcher(Properties.Resources.OPTRONIC_WERFERFUNKTION);
                    }
                    else
                    {
                        PostToDispatcher(Properties.Resources.OPTRONIC_WERFERFUNKTION_MCM);
                    }
                    PostToDispatcher(Properties.Resources.SaveProjektWindow_SaveProjCommandExecuted_Info + projectPathAndFileURL);
                    // Slot 3 of the config lines stores the last project folder. It is set before
                    // UpdateConfigFile so the folder is remembered even if a later part fails.
                    m_configLines[3] = _projektFolder;
                    UpdateConfigFile();
                    // The first list entry is always the full path of the main project file; the
                    // part entries follow.
                    list.Add(projectPathAndFileURL);

                    // Each part is listed only when its save helper reports success. A failed or
                    // empty part is left out of the project file and the save still goes on. Each
                    // entry is the part's file name joined directly to the checksum the helper
                    // returns.
                    if (SaveKDF(Path.Combine(_projektFolder, FileName_KDF_NW), _projektName, Device.NW, out oeProjektXMLFile))
                    {
                        list.Add(FileName_KDF_NW + oeProjektXMLFile);
                    }

                    if (SaveKDF(Path.Combine(_projektFolder, FileName_KDF_BASIS), _projektName, Device.BASIS, out oeProjektXMLFile))
                    {
                        list.Add(FileName_KDF_BASIS + oeProjektXMLFile);
                    }

                    if (SaveAMEM(Path.Combine(_projektFolder, FileName_AMEM), out oeProjektXMLFile))
                    {
                        list.Add(FileName_AMEM + oeProjektXMLFile);
                    }

                    if (SaveEMEM(Path.Combine(_projektFolder, FileName_EMEM), out oeProjektXMLFile))
                    {
                        list.Add(FileName_EMEM + oeProjektXMLFile);
                    }

                    if (SaveDMEM(Path.Combine(_projektFolder, FileName_DMEM), out oeProjektXMLFile))
                    {
                        list.Add(FileName_DMEM + oeProjektXMLFile);
                    }

                    if (SaveStateOrg(Path.Combine(_projektFolder, FileName_STATEORG), Path.Combine(_projektFolder, FileName_STATEORG_ZUSDATA), out oeProjektXMLFile))
                    {
                        list.Add(FileName_STATEORG + oeProjektXMLFile);
                    }

                    // Any one of the three saves below succeeding sets isCheckRunning.
                    if (SaveDevState(Path.Combine(_projektFolder, FileName_DEVSTATE), out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(FileName_DEVSTATE + oeProjektXMLFile);
                    }

                    if (SaveBmzState(Path.Combine(_projektFolder, FileName_BMZSTATE), out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(FileName_BMZSTATE + oeProjektXMLFile);
                    }

                    if (SaveZusDat(Path.Combine(_projektFolder, FileName_ZUSDAT), out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(FileName_ZUSDAT + oeProjektXMLFile);
                    }

                    // KDF.csv is not written here. It is listed only if it lies in the project
                    // folder.
                    String kdfCsvFile = Path.Combine(_projektFolder, FileName_KDF_CSV);
                    if (File.Exists(kdfCsvFile) == true)
                    {
                        list.Add(FileName_KDF_CSV + kdfCsvFile);
                    }

                    // The whole list is written in one call and replaces any earlier project file
                    // of the same name.
                    File.WriteAllLines(projectPathAndFileURL, list);
                    // The extra data's checksum line, which SaveZusDat wrote into the file just
                    // replaced, is written again.
                    if (ZusatzDatListAct.Count > 0)
                    {
                        this.writeProjektFile(this.ZusatzDatListAct[0].makeCheckSum());
                    }
                    Properties.Settings.Default.LastPrjFile = projectPathAndFileURL;
                    Properties.Settings.Default.Save();
                    // The project name is updated only after the project file has been written.
                    m_ProjektName = _projektName;
                    this.PostToDispatcher(Properties.Resources.MainWindowFinished_Fertig);

                    MetroMessageBox.METROMESSAGEBOX_RESULT mess = ShowMessageBox(false, true, false, false, Properties.Resources.STR_SAVE_PROJECT_SUCCESS, Properties.Resources.Info);
                }
            }
            else
            {
                MetroMessageBox.METROMESSAGEBOX_RESULT mess = ShowMessageBox(false, true, false, false, "Falsches Pfad Format!", Properties.Resources.Info);
            }
        }
        private void CloseProgramm_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // The program cannot be closed while programming is running; cancelling is enabled
            // only then.
            e.CanExecute = !m_programmingIsRunning;
        }
        private void CloseProgramm_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }
        #endregion
        #region VOID PROGRAMMING
        private void ChancelReadOneU3All_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_programmingIsRunning;
        }
        private void ChancelReadOneU3All_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The read all and write all sequences stop at their next check; the transfer running
            // now is aborted, so its step ends and releases the waiting sequence.
            if (readOneU3AllWorker != null)
                readOneU3AllWorker.CancelAsync();
            if (kdfWorker != null)
                kdfWorker.CancelAsync();
            if (m_currentTransfer != null)
                m_currentTransfer.CancelTransfer();
        }
        #endregion
        #region VOID TEST
        private void ShowDevState_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }
        private void ShowDevState_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The lockTaken pattern releases syncRoot only if Monitor.Enter actually took it, even
            // when Enter throws.
            bool lockTaken = false;
            try
            {
                Monitor.Enter(syncRoot, ref lockTaken);
                // m_currentTransfer is set under syncRoot. Without a device nothing new is
                // started; as in the other device handlers, a worker still finishing does not
                // block it, so the read-all sequence can call this right after its previous step.
                if (usbConnection.IsConnected())
                {

                    devStateReader = new DeviceStateTransfer(this, usbConnection.UsbStream, this);
                    devStateReader.TransferSuccess += m_readDevState_TransferSuccess;
                    devStateReader.TransferFailed += TransferFailed;
                    devStateReader.TransferProgress += TransferProgress;
                    m_currentTransfer = devStateReader;
                    m_currentTransfer.Transfer();
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(syncRoot);
            }
        }
        private void ShowBMZState_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }
        private void ShowBMZState_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(syncRoot, ref lockTaken);
                // This follows the same connection rule as the device state read, but uses
                // ReadBMZState for the control panel.
                if (usbConnection.IsConnected())
                {
                    bmzStateTransfer = new ReadBMZState(this, usbConnection.UsbStream, this);
                    bmzStateTransfer.TransferSuccess += m_readBMZState_TransferSuccess;
                    bmzStateTransfer.TransferFailed += TransferFailed;
                    bmzStateTransfer.TransferProgress += TransferProgress;
                    m_currentTransfer = bmzStateTransfer;
                    m_currentTransfer.Transfer();
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(syncRoot);
            }
        }
        private void ShowState_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }
        #endregion
    }
}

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
using Wartungsprogramm.Properties;

using System.Windows.Forms;

using SWS;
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
            if (SaveOerJustAskDialog(out save, true, CHECK_KDF_STATE.NEW_PROJECT))
            {
                InitializeNewProject();
            }
        }

        /// <summary>
        /// Loading and Save As both need a connected device.
        /// </summary>
        private void LoadOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsConnected();
        }

        private void LoadOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool save;
            if (SaveOerJustAskDialog(out save, true, CHECK_KDF_STATE.LOAD_PROJECT))
            {
                View_LoadProjektWindow();
            }
        }
        private void SaveOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Plain Save needs both a project name and a stored folder. Until one is set, only
            // Save As is available.
            e.CanExecute = (!string.IsNullOrEmpty(m_projektName) && !string.IsNullOrEmpty(m_configLines[3]));
        }
        private void SaveOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool j;
            bool save = SaveOerJustAskDialog(out j, true, CHECK_KDF_STATE.SAVE_PROJECT);
            // Saving goes on only when j comes back false from the dialog; the method's return
            // value does not control it.
            if (!j)
            {
                Save_SaveAs_OneU3Project(m_configLines[3], m_projektName, false);
            }
        }
        private void SaveAsOneU3Project_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsConnected();
        }
        private void SaveAsOneU3Project_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveAsProjektWindow saveAsProjektWindow = new SaveAsProjektWindow(m_configLines, this);
            bool? resust = saveAsProjektWindow.ShowDialog();
        }

        /// <summary>
        /// Writes every project part into _projektFolder/OEXML_URL and then a main project file
        /// that lists the parts. The existing-project prompt is only shown when _saveAs is true; a
        /// plain save overwrites without asking.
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
                string projectPathAndFileURL = Path.Combine(_projektFolder, OEXML_URL, _projektName + ".xml");

                // The main project file's existence is the only sign that a project of this name
                // is already in the folder.
                if (File.Exists(projectPathAndFileURL) == true)
                {
                    if (_saveAs == true)
                    {
                        String message = Properties.Resources.STR_WARNING_PROJECT_EXIST_DIALOG + _projektFolder;
                        MetroMessageBox.METROMESSAGEBOX_RESULT result = ShowMetroMessageBox(false, true, false, false, message, Properties.Resources.STR_QUESTION);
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
                    PostToDispatcher(Properties.Resources.ADD_PROJEKT_NAME + projectPathAndFileURL);
                    // Slot 3 of the config lines stores the last project folder. It is set before
                    // Config.Save so the folder is remembered even if a later part export fails.
                    m_configLines[3] = _projektFolder;
                    Config.Save();
                    // The first list entry is always the full path of the main project file; the
                    // part entries follow.
                    list.Add(Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.XML));

                    string xmlFileOEOER = Path.Combine(_projektFolder, OEXML_URL, _projektName + "_OE" + Constants.XML);
                    // Each part is listed only when its manager reports success. A failed part is
                    // left out of the project file and the save still goes on. Each entry is the
                    // part's file name joined directly to the string the manager returns.
                    if (m_var_OE_OER_XML_Manager.SaveProjekt(this, xmlFileOEOER, out oeProjektXMLFile))
                    {
                        list.Add(_projektName + "_OE" + Constants.XML + oeProjektXMLFile);
                    }

                    string xmlFileKDF = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.KDF_PATH_SUFFIX);
                    if (m_var_KDF_XML_Manager.SaveProjekt(this, xmlFileKDF, out oeProjektXMLFile))
                    {
                        list.Add(_projektName + Constants.KDF_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string xmlFileEEP_eng = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.EEP_ENG_PATH_SUFFIX);
                    if (m_var_EEP_ENG_XML_Manager.SaveProjekt(this, xmlFileEEP_eng, out oeProjektXMLFile))
                    {
                        list.Add(_projektName + Constants.EEP_ENG_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string xmlFileEEP_ger = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.EEP_GER_PATH_SUFFIX);
                    if (m_var_EEP_GER_XML_Manager.SaveProjekt(this, xmlFileEEP_ger, out oeProjektXMLFile))
                    {
                        list.Add(_projektName + Constants.EEP_GER_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string xmlFileEEP_mcm = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.EEP_PATH_SUFFIX);
                    if (m_var_EEP_XML_Manager.SaveProjekt(this, xmlFileEEP_mcm, out oeProjektXMLFile))
                    {
                        list.Add(_projektName + Constants.EEP_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string csv_oer_path = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.BMK_PATH_SUFFIX);

                    if (m_var_OER_XML_Manager.ExportProjekt(this, csv_oer_path, out oeProjektXMLFile))
                    {
                        list.Add(_projektName + Constants.BMK_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string funktionsklassenPfad = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.FUNKTIONSKLASSEN_PATH_SUFFIX);
                    // The four exports below also receive the project name and a device selector.
                    // Any one of them succeeding sets isCheckRunning.
                    if (m_var_FKL_XML_Manager.ExportProjekt(this, funktionsklassenPfad, _projektName, m_Device.eOU3ALL, out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(_projektName + Constants.FUNKTIONSKLASSEN_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string eepFunktionsklassenPfad = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.EEP_FUNKTIONSKLASSEN_PATH_SUFFIX);
                    if (m_var_OU3CC_XML_Manager.ExportProjekt(this, eepFunktionsklassenPfad, _projektName, m_Device.eOU3CC, out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(_projektName + Constants.EEP_FUNKTIONSKLASSEN_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    string kennlinienAutomatikPfad = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.KENNLINIEN_AUTOMATIK_PATH_SUFFIX);
                    if (m_var_OU3CL_XML_Manager.ExportProjekt(this, kennlinienAutomatikPfad, _projektName, m_Device.eOU3CL, out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(_projektName + Constants.KENNLINIEN_AUTOMATIK_PATH_SUFFIX + oeProjektXMLFile);
                    }
                    string eepkennlinienAutomatikPfad = Path.Combine(_projektFolder, OEXML_URL, _projektName + Constants.EEP_KENNLINIEN_AUTOMATIK_PATH_SUFFIX);
                    if (m_var_OU3LL_XML_Manager.ExportProjekt(this, eepkennlinienAutomatikPfad, _projektName, m_Device.eOU3LL, out oeProjektXMLFile))
                    {
                        isCheckRunning = true;
                        list.Add(_projektName + Constants.EEP_KENNLINIEN_AUTOMATIK_PATH_SUFFIX + oeProjektXMLFile);
                    }

                    // IsoTP.csv is not written here. It is listed only if it already lies in the
                    // project folder.
                    String isoTPFile = "IsoTP.csv";
                    String isoTPXMLFile = Path.Combine(_projektFolder, OEXML_URL, isoTPFile);
                    if (File.Exists(isoTPXMLFile) == true)
                    {
                        list.Add(_projektName + isoTPFile + isoTPXMLFile);
                    }

                    // The whole list is written in one call and replaces any earlier project file
                    // of the same name.
                    File.WriteAllLines(projectPathAndFileURL, list);
                    // The project name is updated only after the project file has been written.
                    m_CreateOEProperties.UpdateProjektName(this, _projektName);
                    this.Show_FinishProgress(IsConnected());

                    MetroMessageBox.METROMESSAGEBOX_RESULT mess = ShowMetroMessageBox(false, true, false, false, Properties.Resources.STR_SAVE_PROJECT_SUCCESS, Properties.Resources.STR_INFORMTAION);
                }
            }
            else
            {
                MetroMessageBox.METROMESSAGEBOX_RESULT mess = ShowMetroMessageBox(false, true, false, false, "Falsches Pfad Format!", Properties.Resources.STR_INFORMTAION);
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
            CloseOU3Programm(this);
        }
        #endregion
        #region VOID PROGRAMMING
        private void ChancelReadOneU3All_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_programmingIsRunning;
        }
        private void ChancelReadOneU3All_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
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
                // Testing and setting m_currentTransfer under syncRoot allows only one USB
                // transfer at a time. Without a device, or while a transfer is set, nothing new is
                // started.
                if (usbConnection.IsDeviceConnected() && m_currentTransfer == null)
                {

                    devStateReader = new DeviceStateTransfer(this, usbConnection.getDevice(), this);
                    m_currentTransfer = devStateReader;
                    m_currentTransfer.ReadWindow();
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(syncRoot);
            }
            // The handlers are attached outside the lock. When no new reader was made, any earlier
            // devStateReader still gets them.
            if (devStateReader != null)
            {
                devStateReader.TransferSuccess += m_readDevState_TransferSuccess;
                devStateReader.TransferFailed += TransferFailed;
                devStateReader.TransferProgress += TransferProgress;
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
                // This follows the same single-transfer rule as the device state read, but uses
                // ReadBMZState for the control panel.
                if (usbConnection.IsDeviceConnected() && m_currentTransfer == null)
                {
                    bmzStateTransfer = new ReadBMZState(this, usbConnection.getDevice(), this);
                    m_currentTransfer = bmzStateTransfer;
                    m_currentTransfer.ReadWindow();
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(syncRoot);
            }
            // As with the device state, any existing bmzStateTransfer gets the handlers, even if
            // none was created just now.
            if (bmzStateTransfer != null)
            {
                bmzStateTransfer.TransferSuccess += m_readBMZState_TransferSuccess;
                bmzStateTransfer.TransferFailed += TransferFailed;
                bmzStateTransfer.TransferProgress += TransferProgress;
            }
        }
        private void ShowState_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }
        #endregion
    }
}

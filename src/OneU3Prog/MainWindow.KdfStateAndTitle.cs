/*
 * Handles the main window's device-read result, editor/merge view switching, window title, loading
 * of the Region.nwa and Basis.nwa files, and the check for unsaved changes. LoadKdfFile fills
 * KDFContent_NW and KDFContent_BASIS. IsKDFsModified serializes those two and compares them byte
 * for byte with their shadow arrays and the ZusatzDat shadow. CheckSaveAndWriteKDFs uses that
 * comparison to ask about saving the project and then about writing to the device, and may start a
 * background write. The isCheckRunning field carries state from one call of that method to the
 * next.
 */
using App2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace OneU3Prog
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs after a state read has been transferred. It shows the status, binds the first
        /// StateOrg, lists sampled config bytes, resets the progress bar and signals
        /// m_ReadOneU3All_ARE.
        /// </summary>
        private void m_readState_TransferSuccess(object sender, IntelHexComm.TransferSuccessEventArgs e)
        {
            // writeStateInfos
            ShowLocalizedStatus();

            // write OneU3 Data in generic Tables
            if (currentData != null &&
                currentData.StateOrgs.Any())
            {
                // Only the first StateOrg is shown; any further entries are ignored here.
                StateGrid.DataContext = currentData.StateOrgs.First();
                List<string> rows = new List<string>();
                int startAddrKdf = (int)SYLELIA.NW.SYLELIA_REGION_IDS.SYLELIA2_TESTCLASS_ID;
                // Samples every 36th byte from the start index given by the SYLELIA2_TESTCLASS_ID
                // value. With start S and a ConfigPage of length S+80, rows are built for S, S+36
                // and S+72. If the page is no longer than S, the list stays empty.
                for (int i = startAddrKdf; i <
                        currentData.StateOrgs.First().ConfigPage.Length;
                        i+= 36)
                {
                    // Each row is the decimal index, a space and the byte as two uppercase hex
                    // digits, so index 100 holding 10 gives "100 0A".
                    rows.Add(string.Concat("", i, " ",
                        currentData.StateOrgs.First().ConfigPage[i].ToString("X2")));
                }
                // A fresh list is assigned, so the ListBox takes the new rows instead of adding to
                // the old ones.
                HexDumpListBox.ItemsSource = rows;
            }

            SetProgressBarValue(0);

            // Signalled on every path, including when currentData is null or has no StateOrgs.
            m_ReadOneU3All_ARE.Set();
        }

        public void SetEditorMergeState(EDITOR_MERGE_STATE _state)
        {
            // Choosing the current state again returns early, so the same message is not posted
            // twice.
            if (_state == m_EditorMergeState)
                return;
            switch (_state)
            {
                case EDITOR_MERGE_STATE.EDITORVIEW:
                    m_EditorMergeState = EDITOR_MERGE_STATE.EDITORVIEW;
                    PostToDispatcher(Properties.Resources.MergeKdfDataOff);
                    break;
                case EDITOR_MERGE_STATE.MERGEVIEW:
                    m_EditorMergeState = EDITOR_MERGE_STATE.MERGEVIEW;
                    PostToDispatcher(Properties.Resources.MergeKdfDataOn);
                    break;
                default:
                    // Only the two known view states are accepted; any other value throws and
                    // leaves the state unchanged.
                    throw new ApplicationException("SetEditorMergeState");
            }
        }

        public void SetMainWindowTitle(string _titel)
        {
            // The title always starts with the assembly version. With version text V and _titel
            // "Plant", Title becomes "V Plant"; a null or empty _titel leaves just V.
            Title = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (!string.IsNullOrEmpty(_titel))
                Title += " " + _titel;
        }

        /// <summary>
        /// loads the region files from the program directory
        /// </summary>
        private void LoadKdfFile()
        {
            // Both files are looked up in the Regions folder under the application base directory,
            // not the working directory.
            string _file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Regions");
            _file = System.IO.Path.Combine(_file, "Region.nwa");

            if (!string.IsNullOrEmpty(_file))
            {
                if (System.IO.File.Exists(_file))
                {
                    // The file is read into memory and closed before parsing, so the parser works
                    // on a MemoryStream rather than on the open file.
                    System.IO.FileStream _state = System.IO.File.Open(_file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    byte[] _b = new byte[_state.Length];
                    int _lenghtRead = _state.Read(_b, 0, _b.Length);
                    _state.Close();
                    // The bytes are parsed as little-endian through a MemoryStream that cannot be
                    // written.
                    SYLELIA.EndianBinaryReader _reader = new SYLELIA.EndianBinaryReader(SYLELIA.EndianBitConverter.Little, new System.IO.MemoryStream(_b, false));

                    // The header list is reset and the fresh header registered before parsing; if
                    // parsing fails, the list still holds that new header while KDFContent_NW
                    // keeps the previous one.
                    SYLELIA.NW.Root.getInstance().HeaderList.Clear();
                    SYLELIA.NW.FixHeaderClass _freshhFixHeader = new SYLELIA.NW.FixHeaderClass();
                    SYLELIA.NW.Root.getInstance().HeaderList.Add(_freshhFixHeader);

                    if (HeaderFixer.GetInstance().FixHeader(_reader,
                        _freshhFixHeader))
                    {
                        // KDFContent_NW is replaced only when FixHeader reports success; on
                        // failure the previous content stays.
                        KDFContent_NW = _freshhFixHeader;
                    }
                }
                else
                {
                    // A missing region file shows an error but does not stop the method, which
                    // goes on to the basis file.
                    ShowMessageBox(false, true, true, true,
                        Properties.Resources.KdfNWImport_Error,
                        Properties.Resources.main_window_UnChangedConfiguration);
                }
            }
            else
            {
                ShowMessageBox(false, true, true, true,
                    Properties.Resources.KdfNWImport_Error,
                    Properties.Resources.main_window_UnChangedConfiguration);
            }

            string _basisFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Regions");
            _basisFile = System.IO.Path.Combine(_basisFile, "Basis.nwa");

            if (!string.IsNullOrEmpty(_basisFile))
            {
                if (System.IO.File.Exists(_basisFile))
                {
                    System.IO.FileStream _basisState = System.IO.File.Open(_basisFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    byte[] _basisBytes = new byte[_basisState.Length];
                    int _basisLengthRead = _basisState.Read(_basisBytes, 0, _basisBytes.Length);
                    _basisState.Close();
                    SYLELIA.EndianBinaryReader _basisReader = new SYLELIA.EndianBinaryReader(SYLELIA.EndianBitConverter.Little, new System.IO.MemoryStream(_basisBytes, false));

                    // The BASIS root gets the same clear-then-add order as the NW root above,
                    // before ReadTables runs.
                    SYLELIA.BASIS.Root.getInstance().HeaderList.Clear();
                    SYLELIA.BASIS.FixHeaderClass _basisFixHeader = new SYLELIA.BASIS.FixHeaderClass();
                    SYLELIA.BASIS.Root.getInstance().HeaderList.Add(_basisFixHeader);

                    if (TableSerializer.GetInstance().ReadTables(_basisReader, _basisFixHeader))
                    {
                        KDFContent_BASIS = _basisFixHeader;
                        // MainGrid is rebound only on a successful read, so a failed basis read
                        // keeps the old binding.
                        MainGrid.DataContext = KDFContent_BASIS;
                    }
                }
                else
                {
                    ShowMessageBox(false, true, true, true,
                        Properties.Resources.KdfBasisImport_Error,
                        Properties.Resources.main_window_UnChangedConfiguration);
                }
            }
            else
            {
                ShowMessageBox(false, true, true, true,
                    Properties.Resources.KdfBasisImport_Error,
                    Properties.Resources.main_window_UnChangedConfiguration);
            }
        }

        /// <summary>
        /// Returns true unless all three comparisons match. It also returns true when any shadow
        /// array is null, so a missing snapshot counts as modified.
        /// </summary>
        public bool IsKDFsModified()
        {
            if (KDFContent_NW_Shadow != null &&
                KDFContent_BASIS_Shadow != null)
            {
                // The current contents are serialized little-endian, the same byte order used when
                // loading, so they can be compared byte for byte with the shadows.
                byte[] _nwBytes = FixHeaderSerializer.GetInstance().Serialize(KDFContent_NW, SYLELIA.EndianBitConverter.Little);
                byte[] _basisBytes = ConfigSerializer.Instance().Serialize(KDFContent_BASIS, SYLELIA.EndianBitConverter.Little);

                // An empty ZusatzDatListAct makes First() throw here, so the list must hold at
                // least one entry whenever both header snapshots are set.
                if (_nwBytes.SequenceEqual(KDFContent_NW_Shadow) &&
                    _basisBytes.SequenceEqual(KDFContent_BASIS_Shadow) &&
                    ZusatzDatListAct_Shadow != null &&
                    ReadZusatzDat.GetZusDatArray(ZusatzDatListAct.First()).SequenceEqual(ZusatzDatListAct_Shadow))
                {
                    return false;
                }
            }
            return true;
        }

        public bool CheckSaveAndWriteKDFs(out bool _saveAfterLoad, bool _askforSave, MainWindow.CHECK_KDF_STATE _state)
        {
            bool _new_project_created = false;
            _saveAfterLoad = false;
            // The requested action is stored on every call, even when no question is asked.
            this.m_CheckKdfState = _state;

            bool _IsKDFsMod = IsKDFsModified();
            // isCheckRunning is only set here, never cleared here; it is cleared only after a save
            // is started below.
            if (_IsKDFsMod)
                isCheckRunning = true;

            // The question is asked only when _askforSave is true and either nothing is modified
            // while no check is running, or the contents are modified. Example: unmodified,
            // isCheckRunning false, _askforSave true still asks.
            if ((!isCheckRunning && _askforSave) || (_IsKDFsMod && _askforSave))
            {

                MetroMessageBox.METROMESSAGEBOX_RESULT _msgBoxResult =
                              ShowMessageBox(false, true, true, true,
                                  Properties.Resources.SaveModification2,
                                  Properties.Resources.main_window_UnChangedConfiguration);

                // With SAVE_PROJECT the question only asks: the save command's handler does the
                // one save.
                if (_msgBoxResult == MetroMessageBox.METROMESSAGEBOX_RESULT.YES && _state != CHECK_KDF_STATE.SAVE_PROJECT)
                {
                    // A last project file must be named in the settings, and the project folder
                    // kept in slot 3 of m_configLines must exist; otherwise the Save As dialog
                    // is shown instead.
                    if (!string.IsNullOrEmpty(Properties.Settings.Default.LastPrjFile) && (System.IO.Directory.Exists(m_configLines[3])))
                    {
                        // Saves to the stored project folder under m_ProjektName without showing a
                        // dialog.
                        Save_SaveAs_OneU3Project(m_configLines[3], m_ProjektName, false);
                        isCheckRunning = false;
                    }
                    else
                    {
                        SaveAsProjektWindow _dia = new SaveAsProjektWindow(m_configLines, this);
                        bool? _result = _dia.ShowDialog();
                        // isCheckRunning is cleared whatever the dialog returns.
                        isCheckRunning = false;
                    }
                }
            }

            if (_IsKDFsMod &&
                    _askforSave)
            {
                // The second question comes after any save question and is asked only for modified
                // contents with _askforSave set, whatever the first answer was.
                MetroMessageBox.METROMESSAGEBOX_RESULT _msgBoxResult =
                       ShowMessageBox(false, true, true, true,
                           Properties.Resources.main_window_WriteKDFBevorContinue,
                           Properties.Resources.main_window_UnChangedConfiguration);

                if (_msgBoxResult == MetroMessageBox.METROMESSAGEBOX_RESULT.YES)
                {
                    // The write is started only when CanCloseWindow returns true; otherwise a
                    // warning is shown instead.
                    if (CanCloseWindow())
                    {
                        switch (_state)
                        {
                            // NONE and IGNORE only record the state and start no write, so the
                            // method then returns true and leaves _saveAfterLoad false.
                            case CHECK_KDF_STATE.NONE:
                            case CHECK_KDF_STATE.IGNORE:

                                break;
                            case CHECK_KDF_STATE.LOAD_PROJECT:
                            case CHECK_KDF_STATE.NEW_PROJECT:
                            case CHECK_KDF_STATE.SAVE_PROJECT:
                            case CHECK_KDF_STATE.CLOSE_WINDOW:
                                {
                                    BackgroundWorker _writeWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                                    _writeWorker.WorkerReportsProgress = true;

                                    // The worker is kept in kdfWorker, and that field is what
                                    // StartWriteWorker receives.
                                    this.kdfWorker = _writeWorker;

                                    // The completion handler is attached before the worker starts,
                                    // so it cannot miss completion.
                                    _writeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(writeKdfAndZusDatWorker_RunWorkerCompleted2);

                                    _new_project_created = true;
                                    // _saveAfterLoad tells the caller that a write is running for
                                    // its action.
                                    _saveAfterLoad = true;

                                    StartWriteWorker(kdfWorker);
                                }
                                break;
                            default:
                                // Any state not listed above throws; NONE and IGNORE fall through
                                // without writing.
                                throw new ApplicationException("CHECK_KDF_STATE");
                        }
                    }
                    else
                    {
                        // The answer to this warning is stored but nothing else depends on it, and
                        // no write is started.
                        _msgBoxResult = ShowMessageBox(false, true, true, true,
                                    Properties.Resources.main_properties_temperature_warning,
                                    Properties.Resources.main_window_UnChangedConfiguration);
                    }
                }
            }

            // True means the caller may go on now; after a started write the action is resumed
            // by writeKdfAndZusDatWorker_RunWorkerCompleted2 instead.
            return !_new_project_created;
        }
    }
}

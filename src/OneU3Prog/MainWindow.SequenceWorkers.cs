/*
 * Runs the main window's multi-step device transfers. Background workers issue read or write
 * commands one after another. Each step resets the shared AutoResetEvent m_ReadOneU3All_ARE,
 * starts a command and blocks in WaitOne until a transfer-success handler, or the message-box
 * branch of TransferFailed, calls Set. Cancellation is checked only between steps, so a step
 * already started keeps waiting for its release. The same partial class also saves and restores
 * expander row heights in gridLengths and handles the timer ticks and transfer progress events.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App2;
using IntelHexComm;
using MahApps.Metro.Controls;

namespace OneU3Prog
{
    public partial class MainWindow : MetroWindow, System.ComponentModel.INotifyPropertyChanged
    {
        // Edit-Tab Expander Aktivitäten überwachen
        private void UpdateExpanderRow(Expander expander)
        {
            // The expander's grid row doubles as the index into gridLengths, so gridLengths needs
            // an entry for every row that holds an expander, or the access below throws.
            var nIdx = Grid.GetRow(expander);
            var rd = this.MainGrid2.RowDefinitions[nIdx];

            if (expander.IsExpanded)
            {
                // Öffnen, ehemaligen Zustand wiederherstellen
                rd.Height = this.gridLengths[nIdx];

                // Only rows 0 and 2 get a fresh MinHeight on opening; any other row keeps the
                // MinHeight it already had.
                switch (nIdx)
                {
                    case 0:
                        rd.MinHeight = BinaryResources.ReadDouble(4160);
                        break;
                    case 2:
                        rd.MinHeight = BinaryResources.ReadDouble(4168);
                        break;
                }
            }
            else
            {
                // Schließen, aktuellen Zustand speichern, Expanderhöhe setzen
                this.gridLengths[nIdx] = rd.Height;
                // Auto lets the row shrink to the collapsed expander. The height saved in the
                // previous line is what the open branch puts back, e.g. a row-2 height stored here
                // returns on the next expand.
                rd.Height = GridLength.Auto;

                // The MinHeight is replaced only for the one row index read from the resources;
                // other collapsed rows keep their previous MinHeight, which may stop them from
                // shrinking fully.
                if (nIdx == BinaryResources.ReadInt32(4176))
                {
                    rd.MinHeight = BinaryResources.ReadDouble(4180);
                }
            }

            // Splitter-Sichtbarkeit nach dem Details-Expander
            var expanded = this.DetailsExpander.IsExpanded;
            // Visibility follows DetailsExpander alone, whichever expander raised the update.
            this.ExpanderSplitter.Visibility = expanded ? (Visibility)BinaryResources.ReadInt32(4192) : (Visibility)BinaryResources.ReadInt32(4188);
        }

        // Read proto-typ
        private void readOneU3AllWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Before each of the nine steps, CancellationPending is checked. Once TransferFailed
            // cancels the worker, every remaining step is skipped and only the final empty log
            // message is written.
            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3369));
                // The Reset comes before the command starts. A Set left over from an earlier
                // transfer could otherwise release WaitOne at once, and a Set arriving while the
                // command runs is not wiped out.
                m_ReadOneU3All_ARE.Reset();
                this.ReadDMEM_Command_Executed(this, null);
                // This wait has no timeout. The step ends only when a success handler or
                // TransferFailed's message-box branch calls Set.
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3376));
                m_ReadOneU3All_ARE.Reset();
                this.ReadEMEM_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3383));
                m_ReadOneU3All_ARE.Reset();
                this.ReadAMEM_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3390));
                m_ReadOneU3All_ARE.Reset();
                this.ShowDevState_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3397));
                m_ReadOneU3All_ARE.Reset();
                this.ShowBMZState_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3404));
                m_ReadOneU3All_ARE.Reset();
                this.ShowState_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3411));
                m_ReadOneU3All_ARE.Reset();
                // The flag is set before the call so that ShowZusatzDat_Command_Executed already
                // hands it to the new ReadZusatzDat.
                m_RedZusDataNoImport = BinaryResources.ReadInt32(4196) != 0;
                this.ShowZusatzDat_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3418));
                m_ReadOneU3All_ARE.Reset();
                // The device and the boolean argument come from the stored resources, not from
                // this.device as in the write sequence.
                this.StartReadKdf((Device)BinaryResources.ReadInt32(4200), BinaryResources.ReadInt32(4204) != 0);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readOneU3AllWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3425));
                m_ReadOneU3All_ARE.Reset();
                // This second ZusatzDat read does not assign m_RedZusDataNoImport, so it uses
                // whatever value the field holds at this point.
                this.ShowZusatzDat_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            // Logs an empty message once the steps have run or been skipped, including after a
            // cancellation.
            this.LogMessage("");
        }

        private void readOneU3AllWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted also fires after a cancelled sequence, so the merge state and
            // IsKDFLoad are set even when steps were skipped.
            this.SetEditorMergeState((EDITOR_MERGE_STATE)BinaryResources.ReadInt32(4208));
            this.IsKDFLoad = BinaryResources.ReadInt32(4212) != 0;
        }

        private void readKdfAndZusDatWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Same step pattern as the full read, limited to the KDF and the ZusatzDat.
            if (!(readKdfAndZusDatWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3432));
                m_ReadOneU3All_ARE.Reset();
                this.StartReadKdf((Device)BinaryResources.ReadInt32(4216), BinaryResources.ReadInt32(4220) != 0);
                m_ReadOneU3All_ARE.WaitOne();
            }

            if (!(readKdfAndZusDatWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(3439));
                m_ReadOneU3All_ARE.Reset();
                m_RedZusDataNoImport = BinaryResources.ReadInt32(4224) != 0;
                this.ShowZusatzDat_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }

            this.LogMessage("");
        }

        private void readKdfAndZusDatWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.SetEditorMergeState((EDITOR_MERGE_STATE)BinaryResources.ReadInt32(4228));
            this.IsKDFLoad = BinaryResources.ReadInt32(4232) != 0;
        }

        // Write proto-typ
        private void writeKdfAndZusDatWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // writeMME starts from a stored value and is replaced only if all three comparisons
            // below find the content unchanged from its shadow copies.
            bool writeMME = (byte)BinaryResources.ReadInt32(4236) != 0;
            // Both parts are serialized little-endian, and the shadow byte arrays must use the
            // same layout, or SequenceEqual reports a difference even when nothing was edited.
            byte[] fileHeader = FixHeaderSerializer.GetInstance().Serialize(this.KDFContent_NW, SYLELIA.EndianBitConverter.Little);
            byte[] fileHeader_1 = ConfigSerializer.Instance().Serialize(this.KDFContent_BASIS, SYLELIA.EndianBitConverter.Little);

            if (fileHeader.SequenceEqual(this.KDFContent_NW_Shadow))
            {
                if (fileHeader_1.SequenceEqual(this.KDFContent_BASIS_Shadow))
                {
                    if (this.ZusatzDatListAct_Shadow != null)
                    {
                        // First throws if ZusatzDatListAct is empty; only ZusatzDatListAct_Shadow
                        // is checked for null before this line.
                        if (ReadZusatzDat.GetZusDatArray(this.ZusatzDatListAct.First()).SequenceEqual(this.ZusatzDatListAct_Shadow))
                        {
                            // Reached only when the NW header, the BASIS configuration and the
                            // first ZusatzDat entry all equal their shadow bytes; a change in any
                            // one of them leaves the starting value.
                            writeMME = (byte)BinaryResources.ReadInt32(4240) != 0;
                        }
                    }
                }
            }
            // isCheckRunning is assigned only in this case; when writeMME is false its previous
            // value stays.
            if (writeMME)
                isCheckRunning = BinaryResources.ReadInt32(4244) != 0;

            // The steps here test kdfWorker's CancellationPending, which TransferFailed sets
            // through CancelAsync.
            if (!(kdfWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(1353));
                m_ReadOneU3All_ARE.Reset();
                this.StartWriteKdf((Device)BinaryResources.ReadInt32(4248), BinaryResources.ReadInt32(4252) != 0);
                m_ReadOneU3All_ARE.WaitOne();
            }
            if (!(kdfWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(1360));
                m_ReadOneU3All_ARE.Reset();
                m_RedZusDataNoImport = BinaryResources.ReadInt32(4256) != 0;
                this.ShowZusatzDat_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }
            if (!(kdfWorker.CancellationPending == true))
            {
                this.LogMessage(StringResources.ReadString(1367));
                m_ReadOneU3All_ARE.Reset();
                // The read-back uses the current this.device and false, unlike the stored
                // arguments of the write step above.
                this.StartReadKdf((Device)this.device, false);
                m_ReadOneU3All_ARE.WaitOne();
            }

            this.LogMessage("");
        }

        /// <summary>
        /// No work follows the write sequence, unlike the two read sequences, which set the merge
        /// state and IsKDFLoad.
        /// </summary>
        private void writeKdfAndZusDatWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

        }

        // Hook zum AutoRefreshRequery
        private void InvalidateRequerySuggested_Timer_Tick(object sender, EventArgs e)
        {
            // Makes WPF re-query CanExecute on every command, so buttons follow state changes even
            // when no user input would trigger the check.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        // Hook zum AutoSetTimefromPC
        private void m_ClockTimer_Tick(object sender, EventArgs e)
        {
            TimeSpan timespan = this.ClockTimePicker.SelectedTime;
            // Each tick adds a stored number of seconds to the picker's current time, so the shown
            // clock advances from whatever value is selected.
            this.ClockTimePicker.SelectedTime = timespan.Add(TimeSpan.FromSeconds(BinaryResources.ReadDouble(4260)));
        }

        // Event für Progessbar-Fortschritt
        private void TransferProgress(object sender, TransferProgressEventArgs e)
        {
            // An empty description leaves the status text as it is.
            if (e.Description != "")
            {
                this.PostToDispatcher(e.Description);
            }

            // A progress of 0 is ignored here, so a zero update never resets the bar; the success
            // and failure handlers reset it by calling SetProgressBarValue directly.
            if (e.Progress != 0)
            {
                this.SetProgressBarValue(e.Progress);
            }
 
        }

        // Event für Statusbar
        private void TransferFailed(object sender, TransferFailedEventArgs e)
        {
            this.PostToDispatcher(e.Reason);

            // Only when ShowInMessageBox is true are the running workers cancelled and the
            // error box shown; otherwise only the message goes to the status line.
            if (e.ShowInMessageBox == true)
            {

                // Vermutlichen Fehler
                if (readOneU3AllWorker != null)
                {
                    // CancelAsync only sets CancellationPending; the step in progress still blocks
                    // until the Set at the end of this branch.
                    readOneU3AllWorker.CancelAsync();
                }
                if (kdfWorker != null)
                {
                    kdfWorker.CancelAsync();
                }
                if (memoryWorker != null)
                {
                    memoryWorker.CancelAsync();
                }

                // Resets the progress bar and clears the log and warning texts before the error
                // box is shown.
                this.SetProgressBarValue(BinaryResources.ReadInt32(4268));
                this.LogMessage("");
                this.SetWarningText("");

                MetroMessageBox.METROMESSAGEBOX_RESULT result = ShowMessageBox(BinaryResources.ReadInt32(4272) != 0, BinaryResources.ReadInt32(4276) != 0, BinaryResources.ReadInt32(4280) != 0, BinaryResources.ReadInt32(4284) != 0, e.Reason, ProgramTitle);

                // Releases the cancelled sequence waiting on this step, so it stops at its next
                // check. Without the box the release is left to the TransferSuccess a sequence
                // job fires at the end of its DoWork, also after a failure; a job whose DoWork
                // throws comes here with the box from its RunWorkerCompleted. A second Set
                // here would release the wait of the next step early.
                m_ReadOneU3All_ARE.Set();
            }
        }

        // AMEM Events
        private void m_ReadAmemTransferSuccess(object sender, TransferSuccessEventArgs e)
        {
            this.ShowLocalizedStatus();

            // If there is no result or no event list, the list view keeps its previous items.
            if (amemReadResult != null)
            {
                if (amemReadResult.EventList != null)
                {
                    this.AmemListView.ItemsSource = amemReadResult.EventList;
                }
            }
            this.SetProgressBarValue(BinaryResources.ReadInt32(4288));
            // Releases the sequence step waiting for this AMEM read; without it,
            // readOneU3AllWorker would block forever.
            m_ReadOneU3All_ARE.Set();
            
        }

        // EMEM Events
        private void m_ReadEmemTransferSuccess(object sender, TransferSuccessEventArgs e)
        {
            this.ShowLocalizedStatus();
            if (ememReadResult != null)
                this.EmemListView.ItemsSource = ememReadResult.EventList;
            this.SetProgressBarValue(BinaryResources.ReadInt32(4292));
            m_ReadOneU3All_ARE.Set();
        }

        /// <summary>
        /// Unlike the read handlers, this one does not call Set, so a delete never releases a
        /// waiting sequence step.
        /// </summary>
        private void m_deleteEMEM_TransferSuccess(object sender, TransferSuccessEventArgs e)
        {
            this.ShowLocalizedStatus();
            this.SetProgressBarValue(BinaryResources.ReadInt32(4296));
        }

        private void m_readDMEM_TransferSuccess(object sender, TransferSuccessEventArgs e)
        {
            this.ShowLocalizedStatus();
            if (amemStore != null)
                this.DmemListView.ItemsSource = amemStore.EventList;
            this.SetProgressBarValue(BinaryResources.ReadInt32(4300));
            m_ReadOneU3All_ARE.Set();
        }

        // DMEM Events
        private void m_deleteDMEM_TransferSuccess(object sender, TransferSuccessEventArgs e)
        {
            this.ShowLocalizedStatus();
            this.SetProgressBarValue(BinaryResources.ReadInt32(4304));
        }
    }
}

/*
 * Starts device reads and writes over the USB connection from window commands and decides when
 * those commands are enabled. Each Executed handler takes syncRoot and checks the connection. It
 * then builds a transfer object on the USB stream, wires its success, failure and progress events,
 * stores it in m_currentTransfer and calls Transfer, so each new transfer replaces the one tracked
 * there. ReadAllStats runs three of these handlers in turn on a BackgroundWorker, waiting on
 * m_ReadOneU3All_ARE between them. Most CanExecute handlers defer to CanCloseWindow; Save is
 * enabled only when the matching list has rows, and Load is always enabled.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;
using System.Windows.Markup;
using App2;
using USBCS;
using IntelHexComm;
using System.Windows.Threading;


namespace OneU3Prog
{
    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads the device state. When the USB connection is down, no transfer is created and no
        /// transfer event is raised. The args parameter is never read, so readAllStateWorker_DoWork
        /// can pass null.
        /// </summary>
        private void ShowState_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // syncRoot keeps the handlers in this file from building and starting transfers at the
            // same time, since each of them overwrites the shared m_currentTransfer.
            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    currentData = new DeviceTransfer(this, usbConnection.UsbStream, this);
                    // Handlers are attached before Transfer is called, so events raised while
                    // Transfer runs still reach them.
                    currentData.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_readState_TransferSuccess);
                    currentData.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                    currentData.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                    m_currentTransfer = currentData;
                    m_currentTransfer.Transfer();
                }
            }
        }

        #region Zusatzdaten - EMEM

        private void ShowZusatzDat_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // This command is enabled under exactly the same condition as closing the window.
            e.CanExecute = CanCloseWindow();
        }

        private void ShowZusatzDat_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {


            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    // A fresh, empty ObservableCollection is passed in for the extra-data entries,
                    // and m_RedZusDataNoImport is handed through unchanged.
                    m_ReadZusatzDat = new ReadZusatzDat(this, usbConnection.UsbStream, this, new System.Collections.ObjectModel.ObservableCollection<IntelHexComm.Structures.ZusatzDat>(), m_RedZusDataNoImport);
                    m_ReadZusatzDat.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_ReadZusatzDat_TransferSuccess);
                    m_ReadZusatzDat.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                    m_ReadZusatzDat.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                    m_currentTransfer = m_ReadZusatzDat;
                    m_currentTransfer.Transfer();
                }
            }

            


        }



        private void WriteZusatzDat_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {


            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    // An empty list creates no writer.
                    if (writeZusatzDatListView.Items.Count > 0)
                    {
                        // The collection the list view shows is handed to the writer, which takes the
                        // entries to write from it.
                        kdfStore = new HexTransferWorker(this, usbConnection.UsbStream, this, ZusatzDatListAct);
                        kdfStore.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_WriteZusatzDat_TransferSuccess);
                        kdfStore.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                        kdfStore.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                        m_currentTransfer = kdfStore;
                        m_currentTransfer.Transfer();

                    }
                }
            }


            

        }




        #endregion





        #region ReadAllStats
        private void ReadAllStats_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }

        /// <summary>
        /// Starts the combined read on a new BackgroundWorker and returns at once, so the three
        /// reads in readAllStateWorker_DoWork run off the UI thread.
        /// </summary>
        private void ReadAllStats_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e != null)
            {
                if (e.Source != null)
                {
                    // Object.ToString returns the full type name unless a type overrides it, so
                    // this matches when the command source is an instance of that window type. The
                    // marker is posted on the calling thread before the worker starts.
                    if (e.Source.ToString() == "COP.StandardWindows.MetroWindow") //automatisches Auslesen: ignorieren wenn schreiben
                    {
                        PostToDispatcher("schreiben");
                    }
                }
            }
            // memoryWorker is replaced on every run, and DoWork reads CancellationPending through
            // this field, so cancellation reaches only the newest worker.
            memoryWorker = new BackgroundWorker();
            memoryWorker.WorkerReportsProgress = true;
            // TransferFailed cancels this worker; CancelAsync throws unless it supports that.
            memoryWorker.WorkerSupportsCancellation = true;

            memoryWorker.DoWork += new DoWorkEventHandler(readAllStateWorker_DoWork);
            memoryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(readAllStateWorker_RunWorkerCompleted);
            memoryWorker.RunWorkerAsync();
        }

        private void readAllStateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }


        /// <summary>
        /// Runs the three reads one after another on the worker thread. Each step resets the wait
        /// handle, starts the read and blocks until a handler sets it, so the order is states,
        /// extra data, then a step logged as labels ("Beschriftungen") that runs the device state read;
        /// which read that step is meant to run is not settled by the code.
        /// </summary>
        private void readAllStateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only between steps. Once a read has been started, the worker
            // waits on the handle whether or not cancellation is requested meanwhile.
            if (!memoryWorker.CancellationPending)
            {
                LogMessage("Zustände");
                m_ReadOneU3All_ARE.Reset();
                // The command handler is called directly from the worker thread with null args.
                // ShowState_Command_Executed never reads them, and its lock on syncRoot still
                // guards the shared transfer field.
                ShowState_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }
            if (!memoryWorker.CancellationPending)
            {
                LogMessage("Zusatzdaten");
                m_ReadOneU3All_ARE.Reset();
                ShowZusatzDat_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }
            if (!memoryWorker.CancellationPending)
            {
                LogMessage("Beschriftungen");
                m_ReadOneU3All_ARE.Reset();
                ShowDevState_Command_Executed(this, null);
                m_ReadOneU3All_ARE.WaitOne();
            }
            // An empty message is logged after the steps, even when cancellation skipped all of
            // them.
            LogMessage("");
        }

        #endregion

        #region AMEM

        private void ReadAMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }

        /// <summary>
        /// Reads AMEM from the device. When the command came from the window type checked below, it
        /// also posts the marker string to the dispatcher.
        /// </summary>
        private void ReadAMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    // The window is the event target, as for the other reads.
                    amemReadResult = new ReadAMEM(this, usbConnection.UsbStream, this);
                    amemReadResult.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_ReadAmemTransferSuccess);
                    amemReadResult.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                    amemReadResult.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                    m_currentTransfer = amemReadResult;
                    m_currentTransfer.Transfer();
                }
            }
            


            // amemReadResult is a field that keeps its reader between calls, so this check depends
            // on any earlier AMEM read, not only on this call.
            if (amemReadResult != null)
            {
                // e is null when the handler is invoked from code rather than by a command, and
                // the source check is then skipped.
                if (e != null)
                {
                    if (e.Source != null)
                    {
                        if (e.Source.ToString() == "COP.StandardWindows.MetroWindow") //automatisches Auslesen: ignorieren wenn schreiben
                        {
                            PostToDispatcher("schreiben");
                        }
                    }
                }
            }
        }
        private void SaveAMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Saving needs data: an empty AmemListView disables the command.
            e.CanExecute = (AmemListView.Items.Count > 0);
        }
        #endregion

        #region EMEM

        private void ReadEMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }

        /// <summary>
        /// Works like the AMEM read: it builds a reader on the USB stream, stores it in
        /// ememReadResult, and may post the marker afterwards.
        /// </summary>
        private void ReadEMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    ememReadResult = new ReadEMEM(this, usbConnection.UsbStream, this);
                    ememReadResult.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_ReadEmemTransferSuccess);
                    ememReadResult.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                    ememReadResult.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                    m_currentTransfer = ememReadResult;
                    m_currentTransfer.Transfer();
                }
            }
            
      

           
            // As in the AMEM read, ememReadResult keeps its value between calls, so this check
            // does not depend only on this call.
            if (ememReadResult != null)
            {
                if (e != null)
                {
                    if (e.Source != null)
                    {
                        if (e.Source.ToString() == "COP.StandardWindows.MetroWindow") //automatisches Auslesen: ignorieren wenn schreiben
                        {
                            PostToDispatcher("schreiben");
                        }
                    }
                }
            }
        }
        private void SaveEMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when EmemListView shows at least one row.
            e.CanExecute = (EmemListView.Items.Count > 0);
        }

        private void LoadEMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Loading needs neither a connection nor existing rows, so this command is always
            // enabled.
            e.CanExecute = true;
        }


        #region DeleteEMem_Command_Executed
        private void DeleteEMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }

        private void DeleteEMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The transfer is held in a local and in m_currentTransfer rather than in its own
            // field. tx stays null when there is no connection.
            EmemTransfer tx = null;


            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    tx = new EmemTransfer(this, usbConnection.UsbStream, this);
                    tx.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_deleteEMEM_TransferSuccess);
                    tx.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                    tx.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                    m_currentTransfer = tx;
                    m_currentTransfer.Transfer();
                }
            }
          
        }

        #endregion

        #endregion

        #region DMEM

        #region ReadDMem_Command_Enabled
        private void ReadDMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCloseWindow();
        }

        #endregion

        private void ReadDMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {


            lock (syncRoot)
            {
                if (usbConnection.IsConnected())
                {
                    // The DMEM reader is stored in amemStore, and the source check below reads
                    // that same field.
                    amemStore = new DmemReadWorker(this, usbConnection.UsbStream, this);
                    amemStore.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_readDMEM_TransferSuccess);
                    amemStore.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
                    amemStore.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
                    m_currentTransfer = amemStore;
                    m_currentTransfer.Transfer();
                }
            }
            

            // amemStore keeps its value between calls, so this check passes whenever a reader has
            // been stored there before.
            if (amemStore != null)
            {
                if (e != null)
                {
                    if (e.Source != null)
                    {
                        if (e.Source.ToString() == "COP.StandardWindows.MetroWindow") //automatisches Auslesen: ignorieren wenn schreiben
                        {
                            PostToDispatcher("schreiben");
                        }
                    }
                }
            }
        }
        private void LoadDMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Loading DMEM is always enabled, independent of the connection.
            e.CanExecute = true;
        }

        private void SaveDMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when DmemListView has rows; an empty list disables saving.
            e.CanExecute = (DmemListView.Items.Count > 0);
        }
        #endregion
    }
}

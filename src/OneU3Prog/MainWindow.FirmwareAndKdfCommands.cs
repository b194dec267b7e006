/*
 * Command handlers for the window's device operations: clearing DMEM, flashing firmware from an
 * Intel hex file, writing the KDF and loading KDF files. Each CanExecute handler gates its command
 * on CanCloseWindow, and the KDF write also needs PruefeZusDatGleichKdf. Both transfer commands
 * follow one pattern: try to take syncRoot without waiting, check the USB connection, build a
 * transfer object on the USB stream, attach the success, failure and progress handlers, store it
 * in m_currentTransfer and call Transfer(). The KDF write runs on a fresh BackgroundWorker, and
 * the KDF load hands each file to RunPartFileJob.
 */
using System;

using System.Windows;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using USBCS;
using IntelHexComm;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO;
using OneU3Prog.Properties;
using System.Linq.Expressions;
using MahApps.Metro.Controls;
using App2;





namespace OneU3Prog
{
	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	public partial class MainWindow : MetroWindow, INotifyPropertyChanged
	{
		#region Constructor
		#endregion
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		#region Delete DMEM
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		private void DeleteDMEM_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			// The command is available exactly when CanCloseWindow returns true.
			e.CanExecute = CanCloseWindow();
		}

		/// <summary>
		/// Handlers are attached before Transfer() starts the transfer, so every event it raises
		/// reaches them.
		/// </summary>
		private void DeleteDMEM_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DmemTransfer memWriter = null;
			bool lockWasTaken = false;
			try
			{
				// This TryEnter overload has no timeout and returns at once; lockWasTaken records
				// whether the lock was acquired, so the finally block releases only a lock that is
				// held.
				Monitor.TryEnter(syncRoot, ref lockWasTaken);
				if (usbConnection.IsConnected())
				{
					memWriter = new DmemTransfer(this, usbConnection.UsbStream, this);
					memWriter.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(m_deleteDMEM_TransferSuccess);
					memWriter.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
					memWriter.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
					// The transfer is stored in m_currentTransfer before Transfer() is called, so
					// the field already refers to it while the transfer runs.
					m_currentTransfer = memWriter;
					m_currentTransfer.Transfer();
				}
			}
			finally
			{
				if (lockWasTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
		#endregion

		#region WriteFirmware
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		private void WriteFirmware_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanCloseWindow();
		}




		private void WriteFirmware_Command_Executed(object sender,	ExecutedRoutedEventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			// The dialog is pre-filled with the window title resource as its file name.
			openFileDialog.FileName = Properties.Resources.MainMetroWindow_Title;
			openFileDialog.Filter = "Ihex files (.hex)|*.hex";

		
			bool? result = openFileDialog.ShowDialog();

			
			// ShowDialog returns null or false when no file was confirmed; the method then returns
			// without showing any message.
			if (!result.HasValue || result.Value == false)
				
				return;
			
			Stream inputStream = null;
			try
			{
				// Only the first selected name is used. An IOException here leaves inputStream
				// null, which skips the transfer and leads to the load error message below.
				inputStream = File.Open(openFileDialog.FileNames[0], FileMode.Open, FileAccess.Read);
			}
			catch (IOException)
			{
			}


			if (inputStream != null)
			{
				WriteFirmware firmwareSender = null;
				bool lockWasTaken = false;
				try
				{
					Monitor.TryEnter(syncRoot, ref lockWasTaken);
					if (usbConnection.IsConnected())
					{
						// The open stream is passed to WriteFirmware, which reads the firmware
						// from it.
						firmwareSender = new WriteFirmware(inputStream, this, usbConnection.UsbStream, this);
						firmwareSender.TransferSuccess += new EventHandler<TransferSuccessEventArgs>(firmwareSender_TransferSuccess);
						firmwareSender.TransferFailed += new EventHandler<TransferFailedEventArgs>(TransferFailed);
						firmwareSender.TransferProgress += new EventHandler<TransferProgressEventArgs>(TransferProgress);
						m_currentTransfer = firmwareSender;
						m_currentTransfer.Transfer();
					}
				}
				finally
				{
					if (lockWasTaken)
					{
						Monitor.Exit(syncRoot);
					}
				}
			

				// A non-null firmwareSender means the transfer was started. If the device was not
				// connected, or the file could not be opened, control falls through to the same
				// load-file error message.
				if (firmwareSender != null)
				{
					return;
				}
			}

			ShowMessageBox(true, false, false, false, Properties.Resources.LoadFileError, Properties.Resources.Error);
		}
		#endregion
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		#region Write KDF
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		private void WriteKDF_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			// Both conditions must hold. For example, CanCloseWindow true but
			// PruefeZusDatGleichKdf false leaves the command disabled.
			if (CanCloseWindow() && PruefeZusDatGleichKdf())
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		private void WriteKDF_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The write proceeds only when the confirmation box returns YES; any other result does
			// nothing.
			if (ShowMessageBox(false, false, true, true, Properties.Resources.ConfirmKdfWriteViaZusDatMessage, Properties.Resources.ConfirmKdfWriteViaZusDatTitle) == MetroMessageBox.METROMESSAGEBOX_RESULT.YES)
			{
				// A new worker is created on each run and replaces the one held in kdfWorker.
				kdfWorker = new BackgroundWorker();
				kdfWorker.WorkerReportsProgress = true;
				// TransferFailed and the cancel command cancel kdfWorker; CancelAsync throws unless
				// it supports that.
				kdfWorker.WorkerSupportsCancellation = true;
				kdfWorker.DoWork += new DoWorkEventHandler(writeKdfAndZusDatWorker_DoWork);
				kdfWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(writeKdfAndZusDatWorker_RunWorkerCompleted);
				// RunWorkerAsync runs DoWork on a thread-pool thread. Because it is started from
				// the UI thread, RunWorkerCompleted is raised back on the UI thread.
				kdfWorker.RunWorkerAsync();
			}
		}
		



		#endregion
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
	
		#region Load KDF
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		private void LoadKDF_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanCloseWindow();
		}

		/// <summary>
		/// Loads the NW and then the BASIS configuration, each from the file chosen in its own
		/// dialog (starting at its project file name), as SaveKDF writes them.
		/// </summary>
		private void LoadKDF_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The lambda adapts ReadKdfFile to RunPartFileJob's delegate by fixing the Device
			// argument. Its parameters are typed explicitly because a lambda with an out parameter
			// needs explicit types.
			RunPartFileJob(new OpenFileDialog(), FileName_KDF_NW, (string _fileName, out string _md5) => ReadKdfFile(_fileName, Device.NW, out _md5));
			RunPartFileJob(new OpenFileDialog(), FileName_KDF_BASIS, (string _fileName, out string _md5) => ReadKdfFile(_fileName, Device.BASIS, out _md5));
		}

		#endregion
	}
}

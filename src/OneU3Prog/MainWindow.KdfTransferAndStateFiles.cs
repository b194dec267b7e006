/*
 * Starts read and write transfers of the unit's KDF data over the USB connection and saves or
 * loads two kinds of state files as XML. The read and write starters pick the port and `device`
 * from the requested `Device`, build a `ReadKDF` or `WriteKDF`, and hook it to the window's shared
 * success, failure and progress handlers. They store it in `m_currentTransfer` and start it under
 * `syncRoot`. The state file methods move `DeviceState_Master` lists (the `deviceStateView` grid)
 * and two `BMZState` entries (the primary and secondary boxes) to and from disk, and each returns
 * an MD5 of the file's text through `_md5`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using SYLELIA.BASIS;
using IntelHexComm;
using IntelHexComm.Structures;
using MahApps.Metro.Controls;
using OneU3Prog.Properties;
using USBCS;

namespace OneU3Prog
{
	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	public partial class MainWindow : MetroWindow, System.ComponentModel.INotifyPropertyChanged
	{
		#region 1U3 / 1U4_ AC1C Files

		private void StartReadKdf(Device _device, bool _readStored)
		{
			// Cleared first so the check after the lock can tell whether a reader was created by
			// this call.
			readKdf = null;

			// Set before the transfer starts, so the success handler can read it when the transfer
			// completes.
			importPending = _readStored;

			lock (syncRoot)
			{
				// Only a connected unit can start a read. Checking the connection and starting
				// the transfer happen under one lock, so the connection can't change in
				// between.
				if (usbConnection.IsConnected())
				{
					// A _device other than NW or BASIS keeps its own number as port, and the reader
					// is still created with it.
					var port = (byte)_device;

					switch (_device)
					{
						//1U4_AC
						case Device.NW:
							port = (byte)Device.NW;
							device = Device.NW;
							break;
						//1U3
						case Device.BASIS:
							port = (byte)Device.BASIS;
							device = Device.BASIS;
							break;
					}

					// The handlers are attached before `Transfer` is called, so no event the
					// transfer raises after it starts goes unhandled.
					readKdf = new ReadKDF(this, usbConnection.UsbStream, this, port);
					readKdf.TransferSuccess += readKdf_TransferSuccess;
					readKdf.TransferFailed += TransferFailed;
					readKdf.TransferProgress += TransferProgress;

					// `m_currentTransfer` is also set by `StartWriteKdf`, so it always holds the
					// transfer most recently started from either method.
					m_currentTransfer = readKdf;

					m_currentTransfer.Transfer();
				}
			}

			// A null reader here means no unit was connected inside the lock. The message box
			// flags are all derived from `_readStored`. The fourth flag is also true for a stored
			// read when the connection is still down at this point.
			if (readKdf == null)
				ShowMessageBox(_readStored == true,
					_readStored == false,
					_readStored == false,
					(_readStored == false || (_readStored == true && !usbConnection.IsConnected())),
					Properties.Resources.NoDiveConnected,
					device.ToString());
		}

		/// <summary>
		/// Only `NW` and `BASIS` do anything. Any other `Device` falls through the switch without
		/// logging or transferring. Unlike the read path, no message box is shown here when no unit
		/// is connected.
		/// </summary>
		private void StartWriteKdf(Device _device, bool _writeStored)
		{
			writeKdf = null;

			// The shadow content is used only for the test file written below. The transfer itself
			// sends `KDFContent_BASIS` or `KDFContent_NW`.
			var writtenHexRawData = KDFContent_BASIS_Shadow;
			// The write sequences run this on their worker thread; the title (the step shown by
			// LogMessage) is read on the window's thread for the log lines below.
			string title = Dispatcher.Invoke(() => this.Title);

			importPending = _writeStored;

			lock (syncRoot)
			{
				var port = (byte)_device;

				switch (_device)
				{
					//1U4_AC
					case Device.NW:
						device = Device.NW;
						port = (byte)Device.NW;
						// Logged before the connection check, so a log entry is written even when
						// no unit is attached.
						App2.FileLogger.GetInstance().WriteLog(title + " " + Settings.Default.NW1U4Identifier);
						if (usbConnection.IsConnected())
						{
							writeKdf = new WriteKDF(this.KDFContent_NW, this, usbConnection.UsbStream, this, port);
							writeKdf.TransferSuccess += m_writeKDF_TransferSuccess;
							writeKdf.TransferFailed += TransferFailed;
							writeKdf.TransferProgress += TransferProgress;
							m_currentTransfer = writeKdf;
							m_currentTransfer.Transfer();
						}
						break;

					//1U3
					case Device.BASIS:
						// With no TKDAllgemein entry, isAE stays false and the "new" identifier is
						// logged. Only the first entry's AE is looked at.
						var isAE = false;
						if (KDFContent_BASIS.TKDAllgemeinList.Any())
						{
							var tkd = KDFContent_BASIS.TKDAllgemeinList.First();
							isAE = tkd.AE == AE.EXISTET;
						}
						App2.FileLogger.GetInstance().WriteLog(title + " " + (isAE ? Settings.Default.BASIS1U3IdentifierAE : Settings.Default.BASIS1U3IdentifierNew));
						// The test dump goes to the working directory. Its name is the current
						// time formatted as `yyyyMMdd_hhmmss`, followed by the configured test
						// extension.
						if (WRITE_TEST_AND_LOG_FILES)
						{
							var path = System.IO.Path.Combine(Environment.CurrentDirectory, DateTime.Now.ToString("yyyyMMdd_hhmmss", System.Globalization.CultureInfo.InvariantCulture));
							File.WriteAllBytes(path + Settings.Default.BASIS1U3IdentifierNewTestHexFileExtension, writtenHexRawData);
						}
						port = (byte)Device.BASIS;
						device = Device.BASIS;

						if (usbConnection.IsConnected())
						{
							writeKdf = new WriteKDF(this.KDFContent_BASIS, this, usbConnection.UsbStream, this, port);
							writeKdf.TransferSuccess += m_writeKDF_TransferSuccess;
							writeKdf.TransferFailed += TransferFailed;
							writeKdf.TransferProgress += TransferProgress;
							m_currentTransfer = writeKdf;
							m_currentTransfer.Transfer();
						}
						break;
				}
			}
		}

		#endregion 1U3 / 1U4_AC Files

		#region Loading / Saving

		/// <summary>
		/// Returns false and leaves `_md5` empty when the grid has no source or no
		/// `DeviceState_Master` rows. Exceptions from creating or writing the file are not caught
		/// here.
		/// </summary>
		public bool SaveDevState(string _fileName, out string _md5)
		{
			_md5 = "";

			if (deviceStateView.ItemsSource == null || !deviceStateView.ItemsSource.OfType<DeviceState_Master>().Any())
				return false;

			var xml = new XmlSerializer(typeof(List<DeviceState_Master>));
			var stream = new FileStream(_fileName, FileMode.Create);

			xml.Serialize(stream, deviceStateView.ItemsSource.OfType<DeviceState_Master>().ToList());
			stream.Seek(0, SeekOrigin.Begin);

			var sr = new StreamReader(stream);
			// The written XML is read back from the start and hashed as UTF-8.
			// `BitConverter.ToString` formats the hash as hyphen-separated hex pairs such as
			// `0A-1B-...`.
			_md5 = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(sr.ReadToEnd())));
			sr.Close();
			stream.Close();

			return true;
		}

		private bool LoadDevState(string _fileName, out string _md5)
		{
			_md5 = "";

			try
			{
				if (string.IsNullOrWhiteSpace(_fileName))
					return false;

				// Files whose extension is not in `LogFileExtensions` are refused with an error
				// box before any reading.
				if (!Settings.Default.LogFileExtensions.Contains(Path.GetExtension(_fileName)))
				{
					ShowMessageBox(true, false, false, false, Properties.Resources.LoadFileError, Properties.Resources.Error);
					return false;
				}

				var xmlInverse = new XmlSerializer(typeof(List<DeviceState_Master>));
				var streamI = new StreamReader(_fileName);
				var list = ((List<DeviceState_Master>)xmlInverse.Deserialize(streamI));
				// The grid source is replaced before hashing. An exception after this line still
				// returns false but leaves the new list shown.
				deviceStateView.ItemsSource = list;
				streamI.BaseStream.Seek(0, SeekOrigin.Begin);

				_md5 = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(streamI.ReadToEnd())));
				streamI.Close();

				PostToDispatcher(Properties.Resources.OpenDevStateFileAndImportData_OK + _fileName);

				return true;
			}
			catch (Exception)
			{
				PostToDispatcher(Properties.Resources.OpenDevStateFileAndImportData_Error);
				return false;
			}
		}

		/// <summary>
		/// Any failure while reading or parsing is caught, posted as an error, and reported as
		/// false.
		/// </summary>
		private bool LoadBmzState(string _fileName, out string _md5)
		{
			_md5 = "";

			try
			{
				if (string.IsNullOrWhiteSpace(_fileName))
					return false;

				if (!Settings.Default.LogFileExtensions.Contains(Path.GetExtension(_fileName)))
				{
					ShowMessageBox(true, false, false, false, Properties.Resources.LoadFileError, Properties.Resources.Error);
					return false;
				}

				var xmlInverse = new XmlSerializer(typeof(List<BMZState>));
				var streamI = new StreamReader(_fileName);
				var list = ((List<BMZState>)xmlInverse.Deserialize(streamI));

				// With fewer than two entries the boxes keep their text, yet the method still
				// hashes and returns true. Entries past the second are ignored.
				if (list.Count >= 2)
				{
					this.bmzPrimaryBox.Text = list[0].ToString();
					this.bmzSecondaryBox.Text = list[1].ToString();
				}

				streamI.BaseStream.Seek(0, SeekOrigin.Begin);

				_md5 = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(streamI.ReadToEnd())));
				streamI.Close();

				PostToDispatcher(Properties.Resources.OpenBmzStateFileAndImportData_OK + _fileName);

				return true;
			}
			catch (Exception)
			{
				PostToDispatcher(Properties.Resources.OpenBmzStateFileAndImportData_Error);
				return false;
			}
		}

		/// <summary>
		/// Both boxes are parsed with `BMZState.ParseStateFromString`. Parse or file errors are not
		/// caught here.
		/// </summary>
		public bool SaveBmzState(string _fileName, out string _md5)
		{
			_md5 = "";

			if (this.bmzPrimaryBox.Text == null || this.bmzSecondaryBox.Text == null)
				return false;

			var list = new List<BMZState>();
			// The primary entry is stored first and the secondary second, the same order
			// `LoadBmzState` reads them back in.
			list.Add(BMZState.ParseStateFromString(this.bmzPrimaryBox.Text));
			list.Add(BMZState.ParseStateFromString(this.bmzSecondaryBox.Text));

			var xml = new XmlSerializer(typeof(List<BMZState>));
			var stream = new FileStream(_fileName, FileMode.Create);

			xml.Serialize(stream, list);
			stream.Seek(0, SeekOrigin.Begin);

			var sr = new StreamReader(stream);
			_md5 = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(sr.ReadToEnd())));
			sr.Close();
			stream.Close();

			return true;
		}

		#endregion Loading / Saving
	}
}

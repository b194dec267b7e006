/*
 * Loads a KDF configuration file into the window and wires up the read and save commands.
 * ReadKdfFile checks that the file exists and has an extension, then copies it into memory and
 * fills its out parameter with a hash from CalculateMD5. It then parses the bytes for the NW or
 * BASIS device after a header CRC check. A parsed header replaces the contents of that device's
 * shared Root HeaderList and becomes the window's data context. Reading runs on a new
 * BackgroundWorker, while saving runs one file job per device.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using App2;
using SYLELIA;
using MahApps.Metro.Controls;

namespace OneU3Prog
{
	public partial class MainWindow : MetroWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// Reports every outcome through PostToDispatcher, and the bool it returns on each path
		/// comes from a resource flag. fileText stays empty unless the file was found and hashed.
		/// </summary>
		private bool ReadKdfFile(string filePath, Device device, out string fileText)
		{
			fileText = "";
			try
			{
				if (File.Exists(filePath))
				{
					if (Path.HasExtension(filePath))
					{
						// The checked cast throws OverflowException for files longer than
						// int.MaxValue bytes, and the catch block turns that into a LoadError
						// message.
						FileStream fileStream = File.Open(filePath, (FileMode)BinaryResources.ReadInt32(1472), (FileAccess)BinaryResources.ReadInt32(1476));
						byte[] array = new byte[checked((int)fileStream.Length)];
						_ = fileStream.Read(array, BinaryResources.ReadInt32(1480), array.Length);
						// The first read left the stream at its end, so it is rewound before the
						// same file is hashed again from its bytes.
						fileStream.Seek(BinaryResources.ReadInt32(1484), SeekOrigin.Begin);
						fileText = CalculateMD5(fileStream);
						fileStream.Close();
						// The reader sits on a MemoryStream over the copied bytes, so parsing goes
						// on after the file stream has been closed.
						EndianBinaryReader endianBinaryReader = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(array, BinaryResources.ReadInt32(1488) != 0));
						switch (device)
						{
						case Device.NW:
						{
							// The header struct is taken from the start of the buffer, and CalcCRC
							// checks it against the whole array before anything shared is touched.
							OneU3Prog.NW.HelpClass_NW.TKDHeader_NW tKDHeader_NW = Sylelia.Utils.buffer_to_struct<OneU3Prog.NW.HelpClass_NW.TKDHeader_NW>(array);
							if (tKDHeader_NW.CalcCRC(array, out var errorMsg))
							{
								// The shared list is cleared and the new header added before
								// parsing. If FixHeader then fails, the list still holds that
								// header while KDFContent_NW stays unchanged.
								SYLELIA.NW.Root.getInstance().HeaderList.Clear();
								SYLELIA.NW.FixHeaderClass fixHeader = new SYLELIA.NW.FixHeaderClass();
								SYLELIA.NW.Root.getInstance().HeaderList.Add(fixHeader);
								if (HeaderFixer.GetInstance().FixHeader(endianBinaryReader, fixHeader))
								{
									KDFContent_NW = fixHeader;
									// The shadow is a serialized snapshot of the header taken
									// right after loading.
									KDFContent_NW_Shadow = FixHeaderSerializer.GetInstance().Serialize(fixHeader, EndianBitConverter.Little);
									SensorGroupBox.DataContext = KDFContent_NW;
									FillDictionaryTextBoxes();
									PostToDispatcher(string.Format(Properties.Resources.KdfNWImportBytes, array.Length));
									break;
								}
								PostToDispatcher(string.Format(Properties.Resources.KdfNWImport_Error, new object[BinaryResources.ReadInt32(1492)]));
								return BinaryResources.ReadInt32(1496) != 0;
							}
							PostToDispatcher(string.Format(Properties.Resources.KdfNWImport_Error, new object[BinaryResources.ReadInt32(1500)]));
							return BinaryResources.ReadInt32(1504) != 0;
						}
						case Device.BASIS:
						{
							// Follows the NW path, but a failed CRC here reports LoadFileError
							// with the path instead of the BASIS import error.
							OneU3Prog.BASIS.HelpClass_BASIS.TKDHeader_BASIS tKDHeader_BASIS = Sylelia.Utils.buffer_to_struct<OneU3Prog.BASIS.HelpClass_BASIS.TKDHeader_BASIS>(array);
							if (tKDHeader_BASIS.CalcCRC(array, out var errorMsg2))
							{
								SYLELIA.BASIS.Root.getInstance().HeaderList.Clear();
								SYLELIA.BASIS.FixHeaderClass basisFixHeader = new SYLELIA.BASIS.FixHeaderClass();
								SYLELIA.BASIS.Root.getInstance().HeaderList.Add(basisFixHeader);
								if (TableSerializer.GetInstance().ReadTables(endianBinaryReader, basisFixHeader))
								{
									KDFContent_BASIS = basisFixHeader;
									KDFContent_BASIS_Shadow = ConfigSerializer.Instance().Serialize(basisFixHeader, EndianBitConverter.Little);
									MainGrid.DataContext = KDFContent_BASIS;
									// Settings are saved and both settings applied before the air
									// sensor table is looked up, so that lookup sees the state
									// they leave.
									SaveSettings();
									ApplyFirstSetting();
									ApplySecondSetting();
									IsKDFLoad = BinaryResources.ReadInt32(1508) != 0;
									bool transferInitialized;
									// sameTable is true when the result of FindLuftSensTable matches
									// the configured flag, and transferInitialized comes from the
									// same call.
									bool sameTable = (FindLuftSensTable(out transferInitialized) ? 1 : 0) == BinaryResources.ReadInt32(1512);
									if (transferInitialized)
									{
										// LuftSensor becomes the first list entry whose Key and
										// _Value both match the table's sensor object. If none
										// matches, LuftSensor keeps its earlier value.
										foreach (Sensor item in LuftSensorList)
										{
											if (luftSensTable.SensorObject.Key != item.Key || !string.Equals(luftSensTable.SensorObject._Value, item._Value))
											{
												continue;
											}
											LuftSensor = item;
											break;
										}
										if (sameTable)
										{
											// The loaded table list is reduced to the single table
											// from luftSensTable.
											KDFContent_BASIS.TKDLuftSensTableList.Clear();
											KDFContent_BASIS.TKDLuftSensTableList.Add(luftSensTable.Table);
											PostToDispatcher(string.Format(Properties.Resources.MainWindowUpdateLuftSensTable, luftSensTable.SensorObject._Value, luftSensTable.FilePath));
										}
										else
										{
											// The shadow is taken again from basisFixHeader after
											// the settings and sensor steps have run.
											KDFContent_BASIS_Shadow = ConfigSerializer.Instance().Serialize(basisFixHeader, EndianBitConverter.Little);
										}
									}
									else
									{
										// First() throws InvalidOperationException on an empty
										// table list, which ends in the catch block's LoadError
										// message.
										ushort akgIndex = Convert.ToUInt16(KDFContent_BASIS.TKDLuftSensTableList.First().LuftSens);
										ShowMessageBox(BinaryResources.ReadInt32(1516) != 0, BinaryResources.ReadInt32(1520) != 0, BinaryResources.ReadInt32(1524) != 0, BinaryResources.ReadInt32(1528) != 0, string.Concat(StringResources.ReadString(1564), akgIndex, StringResources.ReadString(1651)), Properties.Resources.LuftSensTableLoad_Error);
										LuftSensor = null;
									}
									PostToDispatcher(string.Format(Properties.Resources.KdfBasisImportBytes, array.Length));
									break;
								}
								PostToDispatcher(string.Format(Properties.Resources.KdfBasisImport_Error, new object[BinaryResources.ReadInt32(1532)]));
								return BinaryResources.ReadInt32(1536) != 0;
							}
							PostToDispatcher(string.Format(Properties.Resources.LoadFileError, filePath));
							return BinaryResources.ReadInt32(1540) != 0;
						}
						}
						// Reached after either successful break, and for any device value other
						// than NW or BASIS.
						return BinaryResources.ReadInt32(1544) != 0;
					}
				}
				// Reached when the file is missing or its path has no extension.
				PostToDispatcher(string.Format(Properties.Resources.LoadFileError, filePath));
				return BinaryResources.ReadInt32(1548) != 0;
			}
			catch (Exception)
			{
				PostToDispatcher(string.Format(Properties.Resources.LoadError, filePath));
				return BinaryResources.ReadInt32(1552) != 0;
			}
		}

		private void ReadKDF_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanCloseWindow();
		}

		private void ReadKDF_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The parameter only picks the start message. Both branches go on to start the same
			// worker.
			if (e != null && e.Parameter != null && string.Equals(e.Parameter.ToString(), StringResources.ReadString(1340)))
			{
				PostToDispatcher(Properties.Resources.Separates_einlesen_gestartet);
			}
			else
			{
				PostToDispatcher(Properties.Resources.Einlesen_bei_USB_Verbindung_gestartet);
			}
			BackgroundWorker backgroundWorker2 = new BackgroundWorker();
			// A new worker replaces the field on every run. Its handlers are attached before
			// RunWorkerAsync, so both are in place when the work starts.
			backgroundWorker2.WorkerSupportsCancellation = BinaryResources.ReadInt32(1556) != 0;
			readKdfAndZusDatWorker = backgroundWorker2;
			readKdfAndZusDatWorker.DoWork += readKdfAndZusDatWorker_DoWork;
			readKdfAndZusDatWorker.RunWorkerCompleted += readKdfAndZusDatWorker_RunWorkerCompleted;
			readKdfAndZusDatWorker.RunWorkerAsync();
		}

		private void SaveKDF_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			// Saving is allowed as soon as either device's configuration has been loaded.
			e.CanExecute = (KDFContent_NW != null || KDFContent_BASIS != null);
		}

		/// <summary>
		/// Saves the NW and then the BASIS configuration, each to the file chosen in its own
		/// dialog (starting at its project file name); LoadKDF reads them back.
		/// </summary>
		private void SaveKDF_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The two jobs run one after the other. Each lambda passes the chosen file name, the
			// project name and its device to SaveKDF, which returns the MD5 through _md5.
			RunPartFileJob(new Microsoft.Win32.SaveFileDialog(), FileName_KDF_NW, (string _fileName, out string _md5) => SaveKDF(_fileName, m_ProjektName, Device.NW, out _md5));
			RunPartFileJob(new Microsoft.Win32.SaveFileDialog(), FileName_KDF_BASIS, (string _fileName, out string _md5) => SaveKDF(_fileName, m_ProjektName, Device.BASIS, out _md5));
		}
	}
}

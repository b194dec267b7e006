using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SYLELIA.BASIS;
using IntelHexComm;
using MahApps.Metro.Controls;
using OneU3Prog.Properties;
using USBCS;


namespace OneU3Prog
{
	public partial class MainWindow : MetroWindow, INotifyPropertyChanged
	{
		public ObservableCollection<Sensor> LuftSensorList
		{
			get
			{
				return luftSensorList;
			}
			set
			{
				if (value == luftSensorList)
				{
					return;
				}
				luftSensorList = value;
				PropertyChangedEventHandler propertyChanged = PropertyChanged;
				if (propertyChanged == null)
				{
					return;
				}
				propertyChanged(this, new PropertyChangedEventArgs("LuftSensorList"));
			}
		}
		/// <summary>
		/// Builds table objects for files in the ECU part's OBJEKT_LISTE folder whose names contain
		/// both "Table" and "Sensor", except SensorTableEUValues.txt. With _init set, the sensor
		/// list is rebuilt from every file's SensorTypeWrite row. Returns true only if at least one
		/// table object was produced.
		/// </summary>
		public bool GetLuftSensTable(Sensor _sensor, out List<LuftSensTableObjekt> _tableObjekts, bool _init)
		{
			if (_init)
			{
				LuftSensorList.Clear();
			}
			// Set again for every file; a file of another sensor than _sensor clears it, so that
			// file adds no entry to _tableObjekts.
			bool isMatch = true;
			_tableObjekts = new List<LuftSensTableObjekt>();
			LuftSensTableObjekt luftSensTableObjekt = new LuftSensTableObjekt { Table = new TKDLuftSensTable() };
			string luSeFaFileFolder = AppDomain.CurrentDomain.BaseDirectory;
			string path = Path.Combine(luSeFaFileFolder, "OBJEKT_LISTE");
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			if (directoryInfo.Exists)
			{
				FileInfo[] files = directoryInfo.GetFiles();
				for (int i = 0; i < files.Length; i++)
				{
					FileInfo fileInfo = files[i];
					isMatch = true;
					string sensorName = Path.GetFileNameWithoutExtension(fileInfo.Name);
					if (!fileInfo.Name.Equals("SensorTableEUValues.txt"))
					{
						if (fileInfo.Name.Contains("Table"))
						{
							if (fileInfo.Name.Contains("Sensor"))
							{
								// Files are read as Windows-1252, and each line is split on ';'
								// with every field trimmed.
								IEnumerable<string[]> items = from string line in File.ReadAllLines(fileInfo.FullName, Encoding.GetEncoding(1252))
								select line.Split(new char[]
								{
									';'
								});
								string[][] rows = (from parts in items
								select (from string part in parts
								select part.Trim()).ToArray<string>()).ToArray<string[]>();
								int index = 0;
								string[][] rowArray = rows;
								for (int j = 0; j < rowArray.Length; j++)
								{
									string[] row = rowArray[j];
									// A line with no ';' is a single-field row, and row[0] still
									// exists for this check.
									if (row[0] == "SensorTypeWrite")
									{
										string typeText = row[1];
										int sensorType;
										// The sensor type is parsed as hex. The table object later
										// writes it back as four hex digits, so for example type
										// 26 becomes "001A".
										if (int.TryParse(typeText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out sensorType))
										{
											Sensor sensor = new Sensor();
											sensor.Key = sensorType;
											sensor._Value = sensorName;
											Sensor item = sensor;
											if (_init)
											{
												LuftSensorList.Add(item);
											}
											if (_sensor != null && item.Key != _sensor.Key)
											{
												// A file whose sensor type is not that of _sensor
												// stops its row loop here (without _sensor every file
												// counts) and adds nothing.
												isMatch = false;
												break;
											}
											if (DataContext != null)
											{
												isMatch = true;
												LuftSensTableObjekt newObjekt = new LuftSensTableObjekt();
												LuftSensTableObjekt targetObjekt = newObjekt;
												TKDLuftSensTable sensTable = new TKDLuftSensTable();
												TKDLuftSensTable targetTable = sensTable;
												int sensorNumber = item.Key;
												targetTable.LuftSens = sensorNumber.ToString("X4");
												targetObjekt.Table = sensTable;
												newObjekt.FilePath = fileInfo.FullName;
												newObjekt.SensorObject = item;
												luftSensTableObjekt = newObjekt;
											}
										}
									}
									if (isMatch)
									{
										// Reference (AD) and actual (norm flow) values are taken
										// from rows with a non-empty second field whose two fields
										// read as 16-bit hex; other rows, such as SensorTypeWrite,
										// add no values.
										ushort reference;
										ushort actual;
										if (row.Count<string>() >= 2 && row[1] != "")
										{
											if (index < luftSensTableObjekt.Table.ADWert.Count<ushort>() && ushort.TryParse(row[0], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out reference) && ushort.TryParse(row[1], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out actual))
											{
												luftSensTableObjekt.Table.ADWert[index] = reference;
												luftSensTableObjekt.Table.NormVolStromMitFaktor[index] = actual;
												// The bounds check above stops the loop at the
												// array length.
												index += 1;
											}
										}
									}
								}
								if (isMatch)
								{
									_tableObjekts.Add(luftSensTableObjekt);
								}
							}
						}
					}
				}
			}
			if (_tableObjekts.Any<LuftSensTableObjekt>())
			{
				return true;
			}
			return false;
		}
		private void ApplyConfigEntry(string[] fields, string key)
		{
			// Open: the device type checks (Functions) are not part of this program; without
			// DEVICE_TYPE_CHECKS no row is held back by the device type.
#if DEVICE_TYPE_CHECKS
			if (Functions.CheckType())
			{
#endif
				// Only rows with exactly 20 fields are applied. The key is matched in field 15,
				// and the value is taken from field 1.
				if (fields.Count<string>() == 20)
				{
					if (fields[15] == key)
					{
						PostToDispatcher(fields[1]);
					}
				}
#if DEVICE_TYPE_CHECKS
			}
#endif
		}
		private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			InitializeAfterLoad();
		}
		private void MetroWindow_Closing(object sender, CancelEventArgs e)
		{
			// Guards against re-entry while the close checks below are still running.
			if (isClosing)
			{
				return;
			}
			isClosing = true;
			// The window size is written into the config lines (line 0 width, line 1 height, as
			// RestoreWindowPlacement reads them) and the config file before settings are saved, so
			// it is kept even if the close is later cancelled.
			m_configLines[0] = Width.ToString();
			m_configLines[1] = Height.ToString();
			UpdateConfigFile();
			Settings.Default.Save();
			bool checkResult;

			// If a write to the device was started, closing is cancelled; the write's completion
			// closes the window (CLOSE_WINDOW). Otherwise the flag is reset, so a later close
			// attempt runs the checks again.
			if (CheckSaveAndWriteKDFs(out checkResult, true, CHECK_KDF_STATE.CLOSE_WINDOW))
			{
				if (isClosing)
				{
					isClosing = false;
					return;
				}
			}
			else
			{
				e.Cancel = true;
			}
		}
		private void MetroWindow_Closed(object sender, EventArgs e)
		{
			// Errors while closing the USB connection or cancelling the current transfer are
			// ignored.
			try
			{
				if (usbConnection != null)
				{
					usbConnection.Close();
				}
				if (m_currentTransfer != null)
				{
					m_currentTransfer.CancelTransfer();
				}
			}
			catch (Exception)
			{
			}
		}
		private void tbKDFBasisDescription_TextChanged(object sender, TextChangedEventArgs e)
		{
			// A non-empty text creates or updates the first description entry. Empty text removes
			// all entries. Nothing changes while basisFixHeader is null.
			if (tbKDFBasisDescription.Text.Length > 0)
			{
				if (basisFixHeader != null)
				{
					if (!KDFContent_BASIS.TKDDescriptionList.Any<TKDDescription>())
					{
						KDFContent_BASIS.TKDDescriptionList.Add(new TKDDescription
						{
							Description = tbKDFBasisDescription.Text
						});
						return;
					}
					KDFContent_BASIS.TKDDescriptionList.First<TKDDescription>().Description = tbKDFBasisDescription.Text;
					return;
				}
			}
			else if (basisFixHeader != null)
			{
				if (KDFContent_BASIS.TKDDescriptionList.Any<TKDDescription>())
				{
					KDFContent_BASIS.TKDDescriptionList.Clear();
				}
			}
		}
		private void tbReport_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Auto-scrolls the report only once it is longer than 50 lines.
			if (expanderTextBox.LineCount > 50)
			{
				expanderTextBox.ScrollToEnd();
			}
		}
		private void timePicker_GotFocus(object sender, RoutedEventArgs e)
		{
			// The refresh timer is paused while the time picker has focus, so that editing is not
			// disturbed, and restarted on focus loss.
			refreshTimer.Stop();
		}

		private void timePicker_LostFocus(object sender, RoutedEventArgs e)
		{
			refreshTimer.Start();
		}

		private void cbNW_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			if (comboBox != null)
			{
				if (comboBox.SelectedItem != null)
				{
					IDictionaryEnumerator enumerator = enumDisplayer_NW.Items.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
							// Finds the enum key by matching the selected display text against the
							// displayer's values.
							if (comboBox.SelectedItem.ToString().Equals(entry.Value.ToString()))
							{
								object key = entry.Key;
								SYLELIA.BASIS.NW nw;
								if (Enum.TryParse<SYLELIA.BASIS.NW>(key.ToString(), out nw))
								{
									if (Enum.IsDefined(typeof(SYLELIA.BASIS.NW), nw))
									{
										// Open: the device type checks (Functions) are not part of this program;
										// without DEVICE_TYPE_CHECKS the network alone sets the sensor group.
#if DEVICE_TYPE_CHECKS
										if (Functions.CheckTalesMux() || Functions.CheckType())
										{
#endif
										// An existing network (_01, value 1) collapses the sensor group;
										// otherwise it is shown.
										SensorGroupBox.Visibility = ((nw == SYLELIA.BASIS.NW.EXISTET) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
#if DEVICE_TYPE_CHECKS
										}
										else
										{
											SensorGroupBox.Visibility = System.Windows.Visibility.Hidden;
										}
#endif
									}
								}
							}
						}
					}
					finally
					{
						System.IDisposable disposable;
						if ((disposable = (enumerator as System.IDisposable)) != null)
						{
							disposable.Dispose();
						}
					}
				}
			}
		}
	}
}

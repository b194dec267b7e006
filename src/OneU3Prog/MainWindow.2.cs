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
		/// Loads a device configuration file for the given device kind into the window and returns
		/// whether it succeeded. On every path fileText is set, and a failure is reported to the
		/// user through the dispatcher rather than thrown.
		/// </summary>
		private bool ReadKdfFile(string filePath, Device device, out string fileText)
		{
			// Assigned first so the out parameter holds a value even when the file is missing or
			// an exception is caught.
			fileText = "";
			try
			{
				if (File.Exists(filePath))
				{
					if (KelpCanyon.Invoke(filePath))
					{
						FileStream fileStream = File.Open(filePath, (FileMode)BinaryResources.ReadInt32(1472), (FileAccess)BinaryResources.ReadInt32(1476));
						// The whole file is buffered so the header struct and the table reader
						// both work from the same bytes. The checked cast throws for a file longer
						// than int.MaxValue, and the catch block turns that into the read-error
						// message.
						byte[] array = new byte[checked((int)fileStream.Length)];
						_ = fileStream.Read(array, BinaryResources.ReadInt32(1480), array.Length);
						// The first read left the stream at its end, so it is rewound before the
						// StreamReader reads the same file again as text.
						fileStream.Seek(BinaryResources.ReadInt32(1484), SeekOrigin.Begin);
						StreamReader streamReader = new StreamReader(fileStream);
						fileText = Holder030.Invoke(streamReader.ReadToEnd());
						streamReader.Close();
						fileStream.Close();
						// Tables are read from an in-memory copy of the buffer, so the file is
						// already closed before parsing starts.
						EndianBinaryReader endianBinaryReader = new EndianBinaryReader(EndianProvider.Invoke(), new MemoryStream(array, BinaryResources.ReadInt32(1488) != 0));
						switch (device)
						{
						case Device.NW:
						{
							OneU3Prog.NW.HelpClass_NW.TKDHeader_NW tKDHeader_NW = Sylelia.Utils.buffer_to_struct<OneU3Prog.NW.HelpClass_NW.TKDHeader_NW>(array);
							// The header is validated against the raw buffer before anything on
							// screen is replaced, so a bad file leaves the current state
							// untouched.
							if (CobaltIsle.Invoke(tKDHeader_NW, array, out var errorMsg))
							{
								GorgeHolder.Invoke(StaticHolder082.Invoke().HeaderList);
								SYLELIA.NW.FixHeaderClass fixHeader = Holder0364.Invoke();
								BasilHolder.Invoke(StaticHolder082.Invoke().HeaderList, fixHeader);
								// The screens are only filled and the success message only posted
								// once the header has parsed. Any earlier step failing ends in an
								// error message and an early return.
								if (HeaderFixer.GetInstance().FixHeader(endianBinaryReader, fixHeader))
								{
									InstanceHolder792.Invoke(this, fixHeader);
									Holder0983.Invoke(this, FixHeaderSerializer.GetInstance().Serialize(fixHeader, EndianProvider.Invoke()));
									Holder0212.Invoke(SensorGroupBox, Holder0553.Invoke(this));
									FillDictionaryTextBoxes();
									PostToDispatcher(HexLineWriter.Invoke(Spool.Invoke(), array.Length));
									break;
								}
								PostToDispatcher(MessageFormatter.Invoke(StaticHolder108.Invoke(), new object[BinaryResources.ReadInt32(1492)]));
								return BinaryResources.ReadInt32(1496) != 0;
							}
							PostToDispatcher(MessageFormatter.Invoke(StaticHolder108.Invoke(), new object[BinaryResources.ReadInt32(1500)]));
							return BinaryResources.ReadInt32(1504) != 0;
						}
						case Device.BASIS:
						{
							OneU3Prog.BASIS.HelpClass_BASIS.TKDHeader_BASIS tKDHeader_BASIS = Sylelia.Utils.buffer_to_struct<OneU3Prog.BASIS.HelpClass_BASIS.TKDHeader_BASIS>(array);
							if (BasisHeaderValidatorNw.Invoke(tKDHeader_BASIS, array, out var errorMsg2))
							{
								CoralDomeHolder.Invoke(QuartersHolder.Invoke().HeaderList);
								SYLELIA.BASIS.FixHeaderClass basisFixHeader = Holder1224.Invoke();
								StaticHolder017.Invoke(QuartersHolder.Invoke().HeaderList, basisFixHeader);
								if (TableSerializer.GetInstance().ReadTables(endianBinaryReader, basisFixHeader))
								{
									BasisHeaderApplier.Invoke(this, basisFixHeader);
									InstanceHolder872.Invoke(this, ConfigSerializer.Instance().Serialize(basisFixHeader, EndianProvider.Invoke()));
									Holder0212.Invoke(MainGrid, InstanceHolder1110.Invoke(this));
									SaveSettings();
									ApplyFirstSetting();
									ApplySecondSetting();
									InstanceHolder92.Invoke(this, BinaryResources.ReadInt32(1508) != 0);
									bool transferInitialized;
									// sameTable is true when the result of Holder0014 matches the
									// configured flag, and transferInitialized comes from the same
									// call.
									bool sameTable = (Holder0014.Invoke(this, out transferInitialized) ? 1 : 0) == BinaryResources.ReadInt32(1512);
									if (transferInitialized)
									{
										// Looks for the first sensor that matches the stored
										// sensor on both key and name, and selects it.
										foreach (Sensor item in AmberSpireHolder.Invoke(this))
										{
											if (AmberWedgeHolder.Invoke(Sentinel25.Invoke(luftSensTable)) != AmberWedgeHolder.Invoke(item) || !Holder0432.Invoke(SensorNameGetter.Invoke(Sentinel25.Invoke(luftSensTable)), SensorNameGetter.Invoke(item)))
											{
												continue;
											}
											InstanceHolder50.Invoke(this, item);
											break;
										}
										if (sameTable)
										{
											Holder1362.Invoke(Sentinel23.Invoke(InstanceHolder1110.Invoke(this)));
											GlacierHolder.Invoke(Sentinel23.Invoke(InstanceHolder1110.Invoke(this)), Holder1214.Invoke(luftSensTable));
											PostToDispatcher(InstanceHolder262.Invoke(CobaltDiscHolder.Invoke(), SensorNameGetter.Invoke(Sentinel25.Invoke(luftSensTable)), HarborHolder2.Invoke(luftSensTable)));
										}
										else
										{
											// When the table differs, the configuration is
											// serialized again after the changes above, so the
											// stored copy reflects them.
											InstanceHolder872.Invoke(this, ConfigSerializer.Instance().Serialize(basisFixHeader, EndianProvider.Invoke()));
										}
									}
									else
									{
										// First() throws if the list is empty, and that lands in
										// the catch block as a read error.
										ushort akgIndex = IrisForge.Invoke(Sentinel18.Invoke(Sentinel23.Invoke(InstanceHolder1110.Invoke(this)).First()));
										BoolArrayCombiner.Invoke(BinaryResources.ReadInt32(1516) != 0, BinaryResources.ReadInt32(1520) != 0, BinaryResources.ReadInt32(1524) != 0, BinaryResources.ReadInt32(1528) != 0, InstanceHolder743.Invoke(StringResources.ReadString(1564), akgIndex, StringResources.ReadString(1651)), IndigoHolder.Invoke());
										InstanceHolder50.Invoke(this, null);
									}
									PostToDispatcher(HexLineWriter.Invoke(MacroRecorder.Invoke(), array.Length));
									break;
								}
								PostToDispatcher(MessageFormatter.Invoke(FjordForge.Invoke(), new object[BinaryResources.ReadInt32(1532)]));
								return BinaryResources.ReadInt32(1536) != 0;
							}
							PostToDispatcher(HexLineWriter.Invoke(WeirHolder2.Invoke(), filePath));
							return BinaryResources.ReadInt32(1540) != 0;
						}
						}
						return BinaryResources.ReadInt32(1544) != 0;
					}
				}
				PostToDispatcher(HexLineWriter.Invoke(WeirHolder2.Invoke(), filePath));
				return BinaryResources.ReadInt32(1548) != 0;
			}
			catch (Exception)
			{
				PostToDispatcher(HexLineWriter.Invoke(Holder1042.Invoke(), filePath));
				return BinaryResources.ReadInt32(1552) != 0;
			}
		}

		private void ReadKDF_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanCloseWindow();
		}

		/// <summary>
		/// Posts a status message chosen by the command parameter, then does the read on a new
		/// BackgroundWorker so the UI thread is not blocked. The field is replaced on every run.
		/// </summary>
		private void ReadKDF_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e != null && e.Parameter != null && Holder0432.Invoke(e.Parameter.ToString(), StringResources.ReadString(1340)))
			{
				PostToDispatcher(ZephyrHolder.Invoke());
			}
			else
			{
				PostToDispatcher(ReadingMessageHolder.Invoke());
			}
			BackgroundWorker backgroundWorker2 = new BackgroundWorker();
			StatusBarModel.Invoke(backgroundWorker2, BinaryResources.ReadInt32(1556) != 0);
			readKdfAndZusDatWorker = backgroundWorker2;
			readKdfAndZusDatWorker.DoWork += readKdfAndZusDatWorker_DoWork;
			readKdfAndZusDatWorker.RunWorkerCompleted += readKdfAndZusDatWorker_RunWorkerCompleted;
			readKdfAndZusDatWorker.RunWorkerAsync();
		}

		private void SaveKDF_Command_Enabled(object sender, CanExecuteRoutedEventArgs e)
		{
		}

		private void SaveKDF_Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
	}
}

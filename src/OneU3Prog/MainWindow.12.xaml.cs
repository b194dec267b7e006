using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using App2;
using AlneZo;
using AlneZo.Transfer;
using SYLELIA;
using IntelHexComm;
using IntelHexComm.Structures;
using MahApps.Metro;
using MahApps.Metro.Controls;
using OneU3Prog.Properties;
using USBCS;

namespace OneU3Prog
{
	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	public partial class MainWindow : MetroWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// Handles completion of a firmware transfer. It refreshes the version data over the
		/// current USB connection before the device info and status text are updated, so the window
		/// shows the state after the new firmware.
		/// </summary>
		private void firmwareSender_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			TransferHelper transferHelper;
			Holder1284.Call(this.deviceVersionHelper, Holder0283.Call(this.usbConnection), this, out transferHelper);
			this.UpdateDeviceInfo();
			this.ShowLocalizedStatus();
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4308));
		}

		/// <summary>
		/// Handles completion of a configuration read. It parses the received bytes per device
		/// type, then either releases the waiting reader or chains the next read when an import is
		/// pending.
		/// </summary>
		private void readKdf_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.readKdf != null)
			{
				// Parsing runs only for a successful read. Otherwise the method skips straight to
				// the import check and the final dispatch.
				if (ReadSuccessHolder.Call(this.readKdf))
				{
					byte[] measuremenByte = Trellis.Call(this.readKdf);
					// One reader over the received bytes serves both device branches. Each branch
					// then fills its own header type from it.
					EndianBinaryReader headerReader = ReaderFactoryHolder.Invoke(EndianProvider.Invoke(), Oriel.Invoke(measuremenByte, BinaryResources.ReadInt32(4312) != 0));
					switch (this.device)
					{
					case MainWindow.Device.NW:
					{
						// The header list is cleared before the fresh header is added, so it holds
						// only the header from this read.
						GorgeHolder.Call(StaticHolder082.Invoke().HeaderList);
						SYLELIA.NW.FixHeaderClass headerFromReader = Holder0364.Invoke();
						BasilHolder.Call(StaticHolder082.Invoke().HeaderList, headerFromReader);
						// The byte count is reported and the text boxes are filled only when the
						// header could be fixed from the reader. The header is still serialized
						// and stored when this fails.
						if (HeaderFixer.GetInstance().FixHeader(headerReader, headerFromReader))
						{
							this.PostToDispatcher(HexLineWriter.Invoke(NwFormatHolder.Invoke(), (int)ByteLengthReader.GetLength(measuremenByte)));
							InstanceHolder792.Invoke(this, headerFromReader);
							this.FillDictionaryTextBoxes();
						}
						Holder0983.Invoke(this, FixHeaderSerializer.GetInstance().Serialize(headerFromReader, EndianProvider.Invoke()));
						Ballot.Invoke(this, BinaryResources.ReadInt32(4316) != 0);
						break;
					}
					case MainWindow.Device.BASIS:
						CoralDomeHolder.Call(QuartersHolder.Invoke().HeaderList);
						SYLELIA.BASIS.FixHeaderClass basisHeader = Holder1224.Invoke();
						StaticHolder017.Call(QuartersHolder.Invoke().HeaderList, basisHeader);
						// A copy of the raw received bytes is written only when test and log files
						// are enabled.
						if (MainWindow.WRITE_TEST_AND_LOG_FILES)
						{
							string directory = DirectoryHolder.Call(HarborCanyon.Invoke());
							BasaltForge.Invoke(InstanceHolder582.Invoke(directory, StringResources.ReadString(3446)), measuremenByte);
						}
						if (TableSerializer.GetInstance().ReadTables(headerReader, basisHeader))
						{
							BasisHeaderHolder.Invoke(this, basisHeader);
							Holder0212.Call(this.MainGrid, basisHeader);
							InstanceHolder872.Invoke(this, ConfigSerializer.Instance().Serialize(basisHeader, EndianProvider.Invoke()));
							EnableStateHolder.Invoke(this, BinaryResources.ReadInt32(4320) != 0);
							InstanceHolder92.Invoke(this, BinaryResources.ReadInt32(4324) != 0);
							bool sensorFound;
							// sensorFound is set through the out argument. flag compares the
							// call's result, as 0 or 1, with a stored number.
							bool flag = (Holder0014.Invoke(this, out sensorFound) ? 1 : 0) == BinaryResources.ReadInt32(4328);
							if (sensorFound)
							{
								// Picks the first sensor whose two key values match the current
								// air sensor table entry. If none matches, the selection stays as
								// it was.
								foreach (MainWindow.Sensor sensor in AmberSpireHolder.Invoke(this))
								{
									if (AmberWedgeHolder.Call(Sentinel25.Call(this.luftSensTable)) == AmberWedgeHolder.Call(sensor) && Holder0432.Invoke(SensorTypeHolder.Call(Sentinel25.Call(this.luftSensTable)), SensorTypeHolder.Call(sensor)))
									{
										InstanceHolder50.Invoke(this, sensor);
										break;
									}
								}
								if (flag)
								{
									Holder1362.Call(Sentinel23.Call(InstanceHolder1110.Invoke(this)));
									GlacierHolder.Call(Sentinel23.Call(InstanceHolder1110.Invoke(this)), Holder1214.Call(this.luftSensTable));
									this.PostToDispatcher(ReportBuilder.Invoke());
								}
								else
								{
									// When flag is false, the configuration is serialized again
									// after the sensor search, so the stored copy follows the
									// current header.
									InstanceHolder872.Invoke(this, ConfigSerializer.Instance().Serialize(basisHeader, EndianProvider.Invoke()));
								}
							}
							else
							{
								// Takes the first table entry. This throws if the sensor table is
								// empty.
								ushort sensorNumber = IrisForge.Invoke(Sentinel18.Call(Sentinel23.Call(InstanceHolder1110.Invoke(this)).First<SYLELIA.BASIS.TKDLuftSensTable>()));
								BoolArrayCombiner.Invoke(BinaryResources.ReadInt32(4332) != 0, BinaryResources.ReadInt32(4336) != 0, BinaryResources.ReadInt32(4340) != 0, BinaryResources.ReadInt32(4344) != 0, InstanceHolder743.Invoke(StringResources.ReadString(1564), sensorNumber, StringResources.ReadString(1651)), IndigoHolder.Invoke());
								// With no sensor found, the selection is cleared after the message
								// is shown.
								InstanceHolder50.Invoke(this, null);
							}
							this.PostToDispatcher(HexLineWriter.Invoke(EmeraldTileHolder.Invoke(), (int)ByteLengthReader.GetLength(measuremenByte)));
							this.SaveSettings();
							this.ApplyFirstSetting();
							this.ApplySecondSetting();
						}
						break;
					// Only NW and BASIS can be parsed. Any other device value throws before the
					// waiting reader is released.
					default:
						throw Holder0833.Invoke();
					}
				}
			}
			// Without a pending import, the waiting reader is released. With one, the flag is
			// reset first and another read starts with the new flag value.
			if (!this.importPending)
			{
				TorHolder.Call(MainWindow.m_ReadOneU3All_ARE);
			}
			else
			{
				this.importPending = BinaryResources.ReadInt32(4348) != 0;
				this.StartReadKdf((MainWindow.Device)BinaryResources.ReadInt32(4352), this.importPending);
			}
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4356));
		}

		/// <summary>
		/// Handles completion of a configuration write. While an import is pending, the flag is
		/// reset, the current header is stored again and a further write is chained. Otherwise the
		/// state is restored and the waiting reader is released.
		/// </summary>
		private void m_writeKDF_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.writeKdf != null)
			{
				if (EmbassyHolder.Call(this.writeKdf))
				{
					this.PostToDispatcher(MessageFormatter.Invoke(ExchangeHolder.Invoke(), ObjectArrayFactory.CreateObjectArray(BinaryResources.ReadInt32(4360))));
				}
			}
			if (this.importPending)
			{
				Ballot.Invoke(this, BinaryResources.ReadInt32(4364) != 0);
				this.importPending = BinaryResources.ReadInt32(4368) != 0;
				Holder0983.Invoke(this, FixHeaderSerializer.GetInstance().Serialize(Holder0553.Invoke(this), EndianProvider.Invoke()));
				this.StartWriteKdf((MainWindow.Device)BinaryResources.ReadInt32(4372), this.importPending);
			}
			else
			{
				EnableStateHolder.Invoke(this, BinaryResources.ReadInt32(4376) != 0);
				InstanceHolder872.Invoke(this, ConfigSerializer.Instance().Serialize(this.basisFixHeader, EndianProvider.Invoke()));
				TorHolder.Call(MainWindow.m_ReadOneU3All_ARE);
			}
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4380));
		}

		/// <summary>
		/// Shows the master states only when the reader exists. The waiting reader is released
		/// either way, so it does not block.
		/// </summary>
		private void m_readDevState_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.devStateReader != null)
			{
				CobaltCubeHolder.Call(this.deviceStateView, this.devStateReader.MasterStates);
			}
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4384));
			TorHolder.Call(MainWindow.m_ReadOneU3All_ARE);
		}

		private void m_ReadZusatzDat_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.m_ReadZusatzDat != null && ZusatzDataHolder.Invoke(this) != null)
			{
				// Takes the first entry only when the count is above the stored threshold and
				// importing was not turned off.
				if (InstanceHolder533.Call(ZusatzDataHolder.Invoke(this)) > BinaryResources.ReadInt32(4388) && !this.m_RedZusDataNoImport)
				{
					HeathHolder.Invoke(this, Holder064.Invoke(ZusatzDataHolder.Invoke(this).First<ZusatzDat>()));
					Holder067.Invoke(this, BinaryResources.ReadInt32(4392) != 0);
				}
			}
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4396));
			TorHolder.Call(MainWindow.m_ReadOneU3All_ARE);
		}

		private void m_WriteZusatzDat_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4400));
			Holder067.Invoke(this, BinaryResources.ReadInt32(4404) != 0);
			// First() throws if there is no data, so this handler expects at least one entry to be
			// present.
			HeathHolder.Invoke(this, Holder064.Invoke(ZusatzDataHolder.Invoke(this).First<ZusatzDat>()));
			TorHolder.Call(MainWindow.m_ReadOneU3All_ARE);
		}

		/// <summary>
		/// Handles completion of the panel state read. The two boxes show different entries of the
		/// same table, and the message depends on the two result flags.
		/// </summary>
		private void m_readBMZState_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			if (this.bmzStateTransfer != null)
			{
				if (!InstanceHolder213.Call(this.bmzStateTransfer))
				{
					if (!Sentinel67.Call(this.bmzStateTransfer))
					{
						BoolArrayCombiner.Invoke(BinaryResources.ReadInt32(4408) != 0, BinaryResources.ReadInt32(4412) != 0, BinaryResources.ReadInt32(4416) != 0, BinaryResources.ReadInt32(4420) != 0, StaticHolder107.Invoke(), IndigoHolder.Invoke());
					}
					else
					{
						Holder0212.Call(this.bmzPrimaryBox, Holder1134.Call(ChecksumTable.Call(this.bmzStateTransfer), BinaryResources.ReadInt32(4424)));
						Holder0212.Call(this.bmzSecondaryBox, Holder1134.Call(ChecksumTable.Call(this.bmzStateTransfer), BinaryResources.ReadInt32(4428)));
						BoolArrayCombiner.Invoke(BinaryResources.ReadInt32(4432) != 0, BinaryResources.ReadInt32(4436) != 0, BinaryResources.ReadInt32(4440) != 0, BinaryResources.ReadInt32(4444) != 0, StaticHolder90.Invoke(), MessageStyleHolder.Invoke());
					}
				}
				else
				{
					Holder0212.Call(this.bmzPrimaryBox, Holder1134.Call(ChecksumTable.Call(this.bmzStateTransfer), BinaryResources.ReadInt32(4448)));
					Holder0212.Call(this.bmzSecondaryBox, Holder1134.Call(ChecksumTable.Call(this.bmzStateTransfer), BinaryResources.ReadInt32(4452)));
				}
			}
			this.ShowLocalizedStatus();
			Dispatch.Invoke(this, BinaryResources.ReadInt32(4456));
			TorHolder.Call(MainWindow.m_ReadOneU3All_ARE);
		}
	}
}

/*
 * Handles the success events of the device transfers: firmware send, configuration (KDF) read and
 * write, device state, additional data (ZusatzDat) read and write, and BMZ state. Each handler
 * copies the transfer object's result into the window's fields, text boxes or list bindings, then
 * refreshes the status text and the progress bar. All but the firmware handler can set the shared
 * m_ReadOneU3All_ARE event, which releases whatever is waiting for the current step to finish. The
 * KDF handlers also keep serialized "shadow" copies of the parsed headers, and they use
 * importPending to start one further read or write from the success handler itself.
 */
using System;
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
		/// After a firmware send, the device version is read again over the same USB stream, and
		/// the device info is then refreshed from it; the transfer helper handed back is not used.
		/// This handler never sets m_ReadOneU3All_ARE.
		/// </summary>
		private void firmwareSender_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			TransferHelper transferHelper;
			this.deviceVersionHelper.ReadDeviceVersion(this.usbConnection.UsbStream, this, out transferHelper);
			this.UpdateDeviceInfo();
			this.ShowLocalizedStatus();
			this.SetProgressBarValue(BinaryResources.ReadInt32(4308));
		}

		private void readKdf_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.readKdf != null)
			{
				if (this.readKdf.Result)
				{
					byte[] measuremenByte = this.readKdf.KdfData;
					// Wraps the received bytes in a little-endian reader; the MemoryStream's
					// writable flag comes from the resource table.
					EndianBinaryReader headerReader = new EndianBinaryReader(EndianBitConverter.Little, new System.IO.MemoryStream(measuremenByte, BinaryResources.ReadInt32(4312) != 0));
					switch (this.device)
					{
					case MainWindow.Device.NW:
					{
						// The NW root's header list is cleared and the new, still empty header is
						// added before parsing, so the list holds just this object whether or not
						// FixHeader succeeds.
						SYLELIA.NW.Root.getInstance().HeaderList.Clear();
						SYLELIA.NW.FixHeaderClass headerFromReader = new SYLELIA.NW.FixHeaderClass();
						SYLELIA.NW.Root.getInstance().HeaderList.Add(headerFromReader);
						if (HeaderFixer.GetInstance().FixHeader(headerReader, headerFromReader))
						{
							this.PostToDispatcher(string.Format(Properties.Resources.KdfNWImportBytes, measuremenByte.Length));
							this.KDFContent_NW = headerFromReader;
							this.FillDictionaryTextBoxes();
						}
						// The shadow is serialized whatever FixHeader returned, so after a failed
						// parse it reflects the partly filled header.
						this.KDFContent_NW_Shadow = FixHeaderSerializer.GetInstance().Serialize(headerFromReader, EndianBitConverter.Little);
						this.IsKDFWriteToDevice_NW = BinaryResources.ReadInt32(4316) != 0;
						break;
					}
					case MainWindow.Device.BASIS:
						SYLELIA.BASIS.Root.getInstance().HeaderList.Clear();
						SYLELIA.BASIS.FixHeaderClass basisHeader = new SYLELIA.BASIS.FixHeaderClass();
						SYLELIA.BASIS.Root.getInstance().HeaderList.Add(basisHeader);
						// Test mode only: the raw bytes are dumped to a file next to the executing
						// assembly.
						if (MainWindow.WRITE_TEST_AND_LOG_FILES)
						{
							string directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
							System.IO.File.WriteAllBytes(string.Concat(directory, StringResources.ReadString(3446)), measuremenByte);
						}
						// Window state is updated only when the tables parse; otherwise the new
						// header stays in the BASIS root list but is not shown.
						if (TableSerializer.GetInstance().ReadTables(headerReader, basisHeader))
						{
							this.KDFContent_BASIS = basisHeader;
							this.MainGrid.DataContext = basisHeader;
							this.KDFContent_BASIS_Shadow = ConfigSerializer.Instance().Serialize(basisHeader, EndianBitConverter.Little);
							this.IsKDFWriteToDevice_BASIS = BinaryResources.ReadInt32(4320) != 0;
							this.IsKDFLoad = BinaryResources.ReadInt32(4324) != 0;
							bool sensorFound;
							// flag is true when the found/not-found result, taken as 1 or 0,
							// equals the integer read from the resource table; sensorFound
							// separately picks the branch below.
							bool flag = (this.FindLuftSensTable(out sensorFound) ? 1 : 0) == BinaryResources.ReadInt32(4328);
							if (sensorFound)
							{
								// Picks the first list entry whose key and value both match the
								// found table's sensor; if none matches, LuftSensor keeps its
								// previous value.
								foreach (MainWindow.Sensor sensor in this.LuftSensorList)
								{
									if (this.luftSensTable.SensorObject.Key == sensor.Key && string.Equals(this.luftSensTable.SensorObject._Value, sensor._Value))
									{
										this.LuftSensor = sensor;
										break;
									}
								}
								// With flag set, the table list is replaced by the found table;
								// otherwise only the shadow is taken again from the header.
								if (flag)
								{
									this.KDFContent_BASIS.TKDLuftSensTableList.Clear();
									this.KDFContent_BASIS.TKDLuftSensTableList.Add(this.luftSensTable.Table);
									this.PostToDispatcher(Properties.Resources.MainWindowUpdateLuftSensTable);
								}
								else
								{
									this.KDFContent_BASIS_Shadow = ConfigSerializer.Instance().Serialize(basisHeader, EndianBitConverter.Little);
								}
							}
							else
							{
								// First throws InvalidOperationException on an empty table list;
								// the sensor number read here is placed in the error message.
								ushort sensorNumber = Convert.ToUInt16(this.KDFContent_BASIS.TKDLuftSensTableList.First<SYLELIA.BASIS.TKDLuftSensTable>().LuftSens);
								ShowMessageBox(BinaryResources.ReadInt32(4332) != 0, BinaryResources.ReadInt32(4336) != 0, BinaryResources.ReadInt32(4340) != 0, BinaryResources.ReadInt32(4344) != 0, string.Concat(StringResources.ReadString(1564), sensorNumber, StringResources.ReadString(1651)), Properties.Resources.LuftSensTableLoad_Error);
								this.LuftSensor = null;
							}
							this.PostToDispatcher(string.Format(Properties.Resources.KdfBasisImportBytes, measuremenByte.Length));
							// Settings are saved first, then the first and the second setting are
							// applied, in that order.
							this.SaveSettings();
							this.ApplyFirstSetting();
							this.ApplySecondSetting();
						}
						break;
					default:
						// Any other device throws, after the byte reader has been built.
						throw new InvalidOperationException();
					}
				}
			}
			// With no import pending, the waiting sequence is released; otherwise importPending is
			// reloaded and a further read starts for the device value from the resource table, so
			// reads chain through this handler.
			if (!this.importPending)
			{
				MainWindow.m_ReadOneU3All_ARE.Set();
			}
			else
			{
				this.importPending = BinaryResources.ReadInt32(4348) != 0;
				this.StartReadKdf((MainWindow.Device)BinaryResources.ReadInt32(4352), this.importPending);
			}
			this.SetProgressBarValue(BinaryResources.ReadInt32(4356));
		}

		/// <summary>
		/// Mirrors the read handler: while an import is pending, the NW shadow is rebuilt from
		/// KDFContent_NW before the next write starts; otherwise the BASIS shadow is built from
		/// basisFixHeader, not KDFContent_BASIS, and the sequence is released.
		/// </summary>
		private void m_writeKDF_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.writeKdf != null)
			{
				if (this.writeKdf.Result)
				{
					this.PostToDispatcher(string.Format(Properties.Resources.MainWindowWriteKDFTransferSuccess, new object[BinaryResources.ReadInt32(4360)]));
				}
			}
			if (this.importPending)
			{
				this.IsKDFWriteToDevice_NW = BinaryResources.ReadInt32(4364) != 0;
				this.importPending = BinaryResources.ReadInt32(4368) != 0;
				this.KDFContent_NW_Shadow = FixHeaderSerializer.GetInstance().Serialize(this.KDFContent_NW, EndianBitConverter.Little);
				this.StartWriteKdf((MainWindow.Device)BinaryResources.ReadInt32(4372), this.importPending);
			}
			else
			{
				this.IsKDFWriteToDevice_BASIS = BinaryResources.ReadInt32(4376) != 0;
				this.KDFContent_BASIS_Shadow = ConfigSerializer.Instance().Serialize(this.basisFixHeader, EndianBitConverter.Little);
				MainWindow.m_ReadOneU3All_ARE.Set();
			}
			this.SetProgressBarValue(BinaryResources.ReadInt32(4380));
		}

		private void m_readDevState_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.devStateReader != null)
			{
				// Binds the reader's MasterStates to the state view.
				this.deviceStateView.ItemsSource = this.devStateReader.MasterStates;
			}
			this.SetProgressBarValue(BinaryResources.ReadInt32(4384));
			MainWindow.m_ReadOneU3All_ARE.Set();
		}

		private void m_ReadZusatzDat_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			if (this.m_ReadZusatzDat != null && this.ZusatzDatListAct != null)
			{
				// The reader fills its own list on its worker thread; its records replace the shown ones
				// here, on the window's thread (none when importing was turned off).
				if (this.m_ReadZusatzDat.ZusatzDatList != null)
				{
					this.ZusatzDatListAct.Clear();
					foreach (ZusatzDat zd in this.m_ReadZusatzDat.ZusatzDatList)
						this.ZusatzDatListAct.Add(zd);
				}
				// A shadow is taken only when the list holds more records than the resource
				// threshold and importing is not suppressed; only the first record is converted.
				if (this.ZusatzDatListAct.Count > BinaryResources.ReadInt32(4388) && !this.m_RedZusDataNoImport)
				{
					this.ZusatzDatListAct_Shadow = ReadZusatzDat.GetZusDatArray(this.ZusatzDatListAct.First<ZusatzDat>());
					this.IsKDFWriteToDevice_ZUSDATA = BinaryResources.ReadInt32(4392) != 0;
				}
			}
			this.SetProgressBarValue(BinaryResources.ReadInt32(4396));
			MainWindow.m_ReadOneU3All_ARE.Set();
		}

		private void m_WriteZusatzDat_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			this.ShowLocalizedStatus();
			this.SetProgressBarValue(BinaryResources.ReadInt32(4400));
			this.IsKDFWriteToDevice_ZUSDATA = BinaryResources.ReadInt32(4404) != 0;
			// Expects ZusatzDatListAct to hold at least one record, since First throws on an empty
			// list.
			this.ZusatzDatListAct_Shadow = ReadZusatzDat.GetZusDatArray(this.ZusatzDatListAct.First<ZusatzDat>());
			MainWindow.m_ReadOneU3All_ARE.Set();
		}

		/// <summary>
		/// Three outcomes: a valid main state fills both boxes silently; when only the Z state is
		/// valid, the boxes are filled and an info box is shown; when neither is valid, an error
		/// box is shown and the boxes keep their text. List indices come from the resource table.
		/// </summary>
		private void m_readBMZState_TransferSuccess(object sender, TransferSuccessEventArgs e)
		{
			if (this.bmzStateTransfer != null)
			{
				if (!this.bmzStateTransfer.BMZStateValid)
				{
					if (!this.bmzStateTransfer.BMZStateZValid)
					{
						ShowMessageBox(BinaryResources.ReadInt32(4408) != 0, BinaryResources.ReadInt32(4412) != 0, BinaryResources.ReadInt32(4416) != 0, BinaryResources.ReadInt32(4420) != 0, Properties.Resources.MainWindowReadBMZStateTransferSuccess1, Properties.Resources.LuftSensTableLoad_Error);
					}
					else
					{
						this.bmzPrimaryBox.Text = this.bmzStateTransfer.BMZStateList[BinaryResources.ReadInt32(4424)].ToString();
						this.bmzSecondaryBox.Text = this.bmzStateTransfer.BMZStateList[BinaryResources.ReadInt32(4428)].ToString();
						ShowMessageBox(BinaryResources.ReadInt32(4432) != 0, BinaryResources.ReadInt32(4436) != 0, BinaryResources.ReadInt32(4440) != 0, BinaryResources.ReadInt32(4444) != 0, Properties.Resources.MainWindowReadBMZStateTransferSuccess3, Properties.Resources.Info);
					}
				}
				else
				{
					this.bmzPrimaryBox.Text = this.bmzStateTransfer.BMZStateList[BinaryResources.ReadInt32(4448)].ToString();
					this.bmzSecondaryBox.Text = this.bmzStateTransfer.BMZStateList[BinaryResources.ReadInt32(4452)].ToString();
				}
			}
			// Here the status refresh comes after the result is shown, not before as in the other
			// handlers.
			this.ShowLocalizedStatus();
			this.SetProgressBarValue(BinaryResources.ReadInt32(4456));
			MainWindow.m_ReadOneU3All_ARE.Set();
		}
	}
}

/*
 * Reads the extra-data records from the basis device and sends each one back to the device for
 * confirmation before keeping it. DoWork is run by BaseTransfer. It switches to the basis device,
 * reads the pointer lists, reads a header block that gives the record count and slot length, and
 * then reads each record in turn. GetZusDatClass parses each record. The record is checked against
 * IdentifierCode, echoed to the device in two commands, and added to the caller's collection or to
 * a private one, depending on noImport. GetZusDatArray turns a record back into a byte sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;

using IntelHexComm;
using AlneZo.Transfer;

using Sylelia;

using System.ComponentModel;
using IntelHexComm.Structures;

using IntelHexCodec;
namespace OneU3Prog
{
	/* Zusatz EE Daten
	 */
	public class ReadZusatzDat : BaseTransfer {
		/// <summary>
		/// DoWork accepts a parsed record only if its ApsMinMaxA6 equals this value; any other
		/// value is reported as a transmission error.
		/// </summary>
		public const uint IdentifierCode = 0x73A150CF;

		public ReadZusatzDat(DispatcherObject _eventTarget, Stream _communicationStream, MainWindow _window, ObservableCollection<IntelHexComm.Structures.ZusatzDat> _zusatzDatList, bool noImport)
			: base(new IhexCodec(new Encoder(), new Decoder()), _eventTarget, _communicationStream, _window)
		{
			this.noImport = noImport;
			// With noImport false, records go straight into the caller's collection. With noImport
			// true, the caller's collection is ignored and a fresh one is filled, so ZusatzDatList
			// stays null.
			if(!this.noImport) {
			this.ZusatzDatList = _zusatzDatList;
        	} else {
            this.ZusatzDatListNoImport = new ObservableCollection<ZusatzDat>();
        	}
		}

		private bool noImport;

		#region Properties
		private ObservableCollection<ZusatzDat> _ZusatzDatList;
		public ObservableCollection<ZusatzDat> ZusatzDatList { get { return _ZusatzDatList; } set { this._ZusatzDatList = value; } }

        private ObservableCollection<ZusatzDat> _ZusatzDatListNoImport;
		public ObservableCollection<ZusatzDat> ZusatzDatListNoImport { get { return _ZusatzDatListNoImport; } set { this._ZusatzDatListNoImport = value; } }


		/// <summary>
		/// Each DoWork run appends the raw header bytes here, and FireTransferSuccess reports their
		/// count; the list is never cleared, so a second run on the same object adds to it.
		/// </summary>
		public List<byte> HeaderBytesList = new List<byte>();

		#endregion

		#region Transfer


		protected override void DoWork(DoWorkEventArgs e)
		{
			#region Check Type
			TransferHelper th = this.TransferHelper;

			FireTransferProgress(0, Properties.Resources.StartCommunicationReadZusData);
			bool verifyCancel;
			PointerList_Basis PtrList = default(PointerList_Basis);
			PtrList.Init();
			// Each step runs only if the one before it succeeded; any failure here is reported as
			// fatal and skips all reading.
			if (!th.SwitchToDevice((byte)MainWindow.Device.BASIS))
				FireTransferFailed(Properties.Resources.ReadZusData_Error, true);
			else if (!th.StartupCommunication())
				FireTransferFailed(Properties.Resources.ReadZusData_Error, true);
			else if (!th.ReadPtrList_Basis(out PtrList, out verifyCancel))
				FireTransferFailed(Properties.Resources.TransmissionError, true);
			else
			{
				FireTransferProgress(0, Properties.Resources.ReadZusData);
				
				PointerList_Basis_FLASH Flashpointer;
				// The flash pointer list is read at the address taken from the basis pointer list,
				// and its OffsetZusatzDat locates the header.
				if (!(th.ReadPtrList_Basis_FLASH(out Flashpointer, (int)PtrList.ZDReadAdr)))
					FireTransferFailed(Properties.Resources.TransmissionError, true);
				else
				{
					
					FireTransferProgress(0, Properties.Resources.ReadZusData);
					// The header length is the marshalled size of ExtraDataBlock, so the header
					// read returns exactly the bytes that buffer_to_struct converts.
					uint datainheader = (uint)Marshal.SizeOf(typeof(ExtraDataBlock));
					byte[] read;
					int length;
					if (th.ReceiveData(PtrList.ZDReadAdr + Flashpointer.OffsetZusatzDat, datainheader, PtrList.ZDReadSel, out read, out length))
					{
						HeaderBytesList.AddRange(read);
						ExtraDataBlock zusatzdat = Utils.buffer_to_struct<ExtraDataBlock>(read);
						

						
						FireTransferProgress(0, Properties.Resources.ReadZusData);
						
						// The index advances by one, so with Count = 6 the records read are at i =
						// 0 through 5. A failed record is
						// reported and the loop goes on to the next one.
						for (int i = 0; i < zusatzdat.Count; i++)
						{
							byte[] bytes;
							// Record i starts after the header plus i slot lengths and is a
							// header's worth shorter than a slot; with an 8-byte header and Länge
							// 64, record 1 is read from offset 72 for 56 bytes.
							if (th.ReceiveData((uint)(PtrList.ZDReadAdr + Flashpointer.OffsetZusatzDat + datainheader + i * zusatzdat.Länge),
								zusatzdat.Länge - datainheader, PtrList.ZDReadSel, out bytes, out length))
							{
								if (MainWindow.WRITE_TEST_AND_LOG_FILES)
								{
									string d = th.IhexCommandLayer.m_logFileFolder;
									// Every record uses the same file name, so the file holds the
									// last record read.
									File.WriteAllBytes(Path.Combine(d, MainWindow.FileName_ZUSDAT), bytes);
								}
								ZusatzDat zd = GetZusDatClass(bytes);
								// Only the first record gets checkMember set.
								zd.checkMember = (i == 0);
								// The header bytes followed by the record bytes; command 36 sends
								// this back to the device.
								byte[] combinedbytes = read.Concat(bytes).ToArray<byte>();
								if (zd.ApsMinMaxA6 == IdentifierCode)
								{
									// The payload is the identifier, twice the record's Länge as a
									// 16-bit value, and the iHintKenn byte, sent with ZDReadSel as
									// the command code.
									List<byte> sendlist = new List<byte>();
									sendlist.AddRange(BitConverter.GetBytes(zd.ApsMinMaxA6));
									// The cast keeps only the low 16 bits; a Länge of 64 gives
									// 128.
									ushort address = (ushort)(zd.Länge * 2);
									sendlist.AddRange(BitConverter.GetBytes(address));
									sendlist.Add(zd.iHintKenn);
									// The record is added only if both commands succeed; a failure
									// on the first record is fatal, while failures on later
									// records are not.
									if (th.DoCmdWithComCheck((uint)PtrList.ZDReadSel, (uint)sendlist.Count, sendlist.ToArray()))
									{
										if (th.DoCmdWithComCheck(36, (uint)combinedbytes.Count(), combinedbytes))
										{
											if (!noImport)
											{
												this.ZusatzDatList.Add(zd);
											}
											else
											{
												this.ZusatzDatListNoImport.Add(zd);
											}
										}
										else
											FireTransferFailed(Properties.Resources.ReadZusDataChecksum_Error, (i == 0) ? true : false);
									}
									else
										FireTransferFailed(Properties.Resources.ReadZusData_Error, (i == 0) ? true : false);

								}
								else
									FireTransferFailed(Properties.Resources.TransmissionError, (i == 0) ? true : false);
							}
							else
								FireTransferFailed(Properties.Resources.ReadOut_Error, (i == 0) ? true : false);
						}
					}
					else
						FireTransferFailed(Properties.Resources.ReadZusData_Error, false);

				}

			}
			
			#endregion
			
			// This is reached on every path, including after the failures reported above, and
			// success is fired with the header byte count, which is zero if the header read
			// failed.
			FireTransferProgress(100, Properties.Resources.EndCommunicationReadZusData);
			FireTransferSuccess(HeaderBytesList.Count);
		}

		#endregion
        /// <summary>
        /// Writes the fields in this fixed order in BitConverter's machine byte order, with
        /// iHintKenn and Crc as single bytes and DynamikBytes copied raw before the trailing Crc.
        /// The order and fields are not the offsets GetZusDatClass reads.
        /// </summary>
        public static byte[] GetZusDatArray(ZusatzDat _data)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(_data._aDSwitchTime));
            bytes.AddRange(BitConverter.GetBytes(_data._aDThreshold));
            bytes.AddRange(BitConverter.GetBytes(_data._aDDruckFilterZeit));
            bytes.AddRange(BitConverter.GetBytes(_data._aDLineDrive));
            bytes.AddRange(BitConverter.GetBytes(_data._dPTSLowNormal));
            bytes.AddRange(BitConverter.GetBytes(_data._dPTSHighNormal));
            bytes.AddRange(BitConverter.GetBytes(_data._ptsNWA));
            bytes.AddRange(BitConverter.GetBytes(_data._dPBSHighNormal));
            bytes.AddRange(BitConverter.GetBytes(_data._dPBSHighNWA));
            bytes.AddRange(BitConverter.GetBytes(_data.ApsMinMaxA6));
            bytes.AddRange(BitConverter.GetBytes(_data._pkwIncrease));
            bytes.Add(_data.iHintKenn);
            bytes.AddRange(BitConverter.GetBytes(_data.Length));
            bytes.AddRange(BitConverter.GetBytes(_data.CorrectionEventTime));
            bytes.AddRange(BitConverter.GetBytes(_data._aDextTankSchwelle0));
            bytes.AddRange(BitConverter.GetBytes(_data._aDextTankSchwelle1));
            bytes.AddRange(_data.DynamikBytes);
            bytes.Add(_data.Crc);
            return bytes.ToArray();
        }

        /// <summary>
        /// Reads fields at fixed byte offsets and skips bytes 4-5, 38-39 and 41-47. The buffer
        /// needs at least 55 bytes, or BitConverter or GetRange throws.
        /// </summary>
        public static IntelHexComm.Structures.ZusatzDat GetZusDatClass(byte[] _data)
        {
            ZusatzDat zd = new ZusatzDat();
            zd.uiAnzeigeLaenge = (ushort)BitConverter.ToUInt16(_data, 0);
            zd.uiCrc = (ushort)BitConverter.ToUInt16(_data, 2);
            zd._aDDruckFilterZeit = (ushort)BitConverter.ToUInt16(_data, 6);
            zd._aDOUTSpannung = (uint)BitConverter.ToUInt32(_data, 8);
            zd._aDOUTHysterese = (uint)BitConverter.ToUInt32(_data, 12);
            zd.pPTSMNPMax = (uint)BitConverter.ToUInt32(_data, 16);
            zd.pPTSMNPMin = (uint)BitConverter.ToUInt32(_data, 20);
            zd.pPBSMNPMin = (ushort)BitConverter.ToUInt16(_data, 24);
            zd.pPBSMNPMax = (ushort)BitConverter.ToUInt16(_data, 28);
            zd.pPTSMANAmpl = (uint)BitConverter.ToUInt32(_data, 32);
            zd.pPTSMANCntr = (ushort)BitConverter.ToUInt16(_data, 36);
            zd.pMoTDefValue = _data[40];
            zd.Length = (byte)_data[48];
            // From offset 49 the fields are unaligned; CorrectionEventTime spans bytes 49-50.
            zd.CorrectionEventTime = (ushort)BitConverter.ToUInt16(_data, 49);
            zd._aDextTankSchwelle0= (ushort)BitConverter.ToUInt16(_data, 51);
            zd._aDextTankSchwelle1 = (ushort)BitConverter.ToUInt16(_data, 53);
            // The range from 55 runs to the end, so it includes the last byte, which also becomes
            // Crc; a 60-byte buffer gives five DynamikBytes, the last equal to Crc.
            zd.DynamikBytes.AddRange(_data.ToList().GetRange(55, _data.Count()-55));

            zd.Crc = _data.Last();
            return zd;
        }

	}

}

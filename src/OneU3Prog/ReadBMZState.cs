/*
 * Reads a block of alarm-state records from the connected controller and keeps each record both
 * parsed and as raw bytes. The background work switches to device 24, starts communication, and
 * reads the basic pointer list. It then reads the flash pointer list found at that list's read
 * address, and uses both lists to locate the state block. A header structure is read first, and
 * its Count sets how many fixed-size records follow it. Each record is accepted only if one of two
 * marker patterns and its checksum match, and comparing the raw bytes of two records sets one of
 * the two validity flags.
 */
namespace OneU3Prog
{
	public class ReadBMZState : IntelHexComm.BaseTransfer
	{
		/// <summary>
		/// Several of these values match literals used in DoWork: 79 is the second layout's first
		/// marker index, and 110, 111 and 90 are the three marker bytes that both layouts check.
		/// </summary>
		private const byte CC_KENN_INDEX = 79;
		private const byte CC_KENN_INDEX_US = 110;
		private const byte CC_KENN_INDEX_SWAP = 85;
		private const byte CC_KENN_INDEX_KA = 111;
		private const byte CC_KENN_INDEX_KA_SWAP = 78;
		private const byte CC_KENN_INDEX_KA_US = 90;

		// Eigenschaft Liste BmzState
		private System.Collections.Generic.List<IntelHexComm.Structures.BMZState> m_L_BMZState;

		/// <summary>
		/// DoWork assigns a new list here each time the header read succeeds, so a caller holding
		/// the old list keeps the previous results.
		/// </summary>
		public System.Collections.Generic.List<IntelHexComm.Structures.BMZState> BMZStateList
		{
			get
			{
				return m_L_BMZState;
			}
			set
			{
				m_L_BMZState = value;
			}
		} // BMZStateList

		// Eigenschaft BmzState Buffer
		private System.Collections.Generic.List<byte[]> m_L_BMZStateBuffer;

		/// <summary>
		/// Holds the raw bytes of each accepted record at the same index as its parsed copy, so two
		/// records can be compared byte for byte.
		/// </summary>
		private System.Collections.Generic.List<byte[]> BMZStateBuffer
		{
			get
			{
				return m_L_BMZStateBuffer;
			}
			set
			{
				m_L_BMZStateBuffer = value;
			}
		} // BMZStateBuffer

		// Eigenschaft Gültigkeit BmzState
		private bool m_b_BMZStateValid;

		/// <summary>
		/// Set to true only when record 1 of the first layout equals record 0 byte for byte; DoWork
		/// never sets it back to false.
		/// </summary>
		public bool BMZStateValid
		{
			get
			{
				return m_b_BMZStateValid;
			}
			set
			{
				m_b_BMZStateValid = value;
			}
		} // BMZStateValid

		// Eigenschaft Gültigkeit BmzStateZ
		private bool m_b_BMZStateZValid;

		/// <summary>
		/// Works like BMZStateValid for the second layout, comparing record 2 with record 0; DoWork
		/// also never sets it back to false.
		/// </summary>
		public bool BMZStateZValid
		{
			get
			{
				return m_b_BMZStateZValid;
			}
			set
			{
				m_b_BMZStateZValid = value;
			}
		} // BMZStateZValid

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ReadBMZState(System.Windows.Threading.DispatcherObject _eventTarget, System.IO.Stream _communicationStream, MainWindow _window)
			: base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), _eventTarget, _communicationStream, _window)
		{
		}

		/// <summary>
		/// Methode die im Hintergrund Ausgeführt werden soll
		/// Warnung: Dieser Code läuft in einem anderen Thread!
		/// </summary>
		/// <param name="e">Methodenaufrufinformationen</param>
		protected override void DoWork(System.ComponentModel.DoWorkEventArgs e)
		{
			// Hilfsobjekt zur Transfer der Daten
			var transfer = TransferHelper;

			// Statuszeile
			FireTransferProgress(20, "BMZ-Status auslesen...");

			// Pointerliste anfordern
			if (transfer.SwitchToDevice(24))
			{
				// Validitätstest für Kenndaten
				if (transfer.StartupCommunication())
				{
					// Pointerliste aus der Steuerung lesen
					IntelHexComm.Structures.PointerList_Basis oPointerLister;
					bool bPointerValid;
					// Only a true result continues; on false the pointer-list error is reported as
					// a failure of this stage.
					bool pointerRes = transfer.ReadPtrList_Basis(out oPointerLister, out bPointerValid);
					if (pointerRes)
					{
						// Statuszeile
						FireTransferProgress(21, m_mainWindow.Translate("DistributorBlock anfordern..."));

						// Pointerliste für Flash-Adressen anfordern
						IntelHexComm.Structures.PointerList_Basis_FLASH flashList;
						// The flash list is read from the same ZDReadAdr that later serves as the
						// base of the state block address.
						bool flashListRes = transfer.ReadPtrList_Basis_FLASH(out flashList, (int)oPointerLister.ZDReadAdr);
						if (flashListRes)
						{
							// Statuszeile
							FireTransferProgress(22, m_mainWindow.Translate("BMZ-Status anfordern..."));

							// Lesen der Daten aus der Steuerung
							int actRxLen;
							byte[] pData;
							// Gives the header size in bytes, which is also the distance from the
							// block start to record 0.
							uint iByteCnt = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntelHexComm.Structures.AlarmStateBlock));
							if (transfer.ReceiveData(oPointerLister.ZDReadAdr + flashList.OffsetBMZState, iByteCnt, 23, out pData, out actRxLen))
							{
								// Copy to structure
								IntelHexComm.Structures.AlarmStateBlock oBMZSTATE = Sylelia.Utils.buffer_to_struct<IntelHexComm.Structures.AlarmStateBlock>(pData);

								// Datensatz Boxen
								var stateList = new System.Collections.Generic.List<IntelHexComm.Structures.BMZState>();
								// Four empty placeholders are present before any record is read,
								// and four empty buffers are added the same way below.
								stateList.Add(new IntelHexComm.Structures.BMZState());
								stateList.Add(new IntelHexComm.Structures.BMZState());
								stateList.Add(new IntelHexComm.Structures.BMZState());
								stateList.Add(new IntelHexComm.Structures.BMZState());

								BMZStateList = stateList;

								var stateBuffer = new System.Collections.Generic.List<byte[]>();
								stateBuffer.Add(new byte[0]);
								stateBuffer.Add(new byte[0]);
								stateBuffer.Add(new byte[0]);
								stateBuffer.Add(new byte[0]);

								BMZStateBuffer = stateBuffer;

								// Each record is read with exactly this many bytes, so the
								// unmanaged copy below fits the structure size.
								uint iBoxByteCnt = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntelHexComm.Structures.BMZState));

								FireTransferProgress(23, m_mainWindow.Translate(Sylelia.Utils.Resource1.SID_READ_V16_BMZ_US));
								// Record i starts at ZDReadAdr + OffsetBMZState + header size + i
								// times record size. For example, with a 10-byte header and
								// 200-byte records, record 2 starts 410 bytes after
								// OffsetBMZState. A failed read skips that record without a
								// message and the loop moves on.
								for (int i = 0; i < oBMZSTATE.Count; i++)
								{
									// Hole Datensatz Box
									if (transfer.ReceiveData(oPointerLister.ZDReadAdr + flashList.OffsetBMZState + iByteCnt + (uint)i * iBoxByteCnt, iBoxByteCnt, 64, out pData, out actRxLen))
									{
										// The received bytes are copied into unmanaged memory so
										// that PtrToStructure can build the structure with its
										// marshaling layout; the memory is freed right after.
										System.IntPtr dst = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)iBoxByteCnt);
										System.Runtime.InteropServices.Marshal.Copy(pData, 0, dst, (int)iBoxByteCnt);
										IntelHexComm.Structures.BMZState bmzState = (IntelHexComm.Structures.BMZState)System.Runtime.InteropServices.Marshal.PtrToStructure(dst, typeof(IntelHexComm.Structures.BMZState));

										System.Runtime.InteropServices.Marshal.FreeHGlobal(dst);

										// The first layout carries its markers at indices 13 to 15
										// and the second at 79 to 81; a record that matches
										// neither gets a per-record error.
										if (bmzState.kenn[13] == 110 && bmzState.kenn[14] == 111 && bmzState.kenn[15] == 90)
										{
											if (Sylelia.Utils.CheckChecksumCC(16, iBoxByteCnt, pData))
											{
												// Insert places the record at index i and shifts
												// later entries, including the placeholders, one
												// place back. List and buffer keep matching indices
												// as long as both inserts happen together.
												BMZStateList.Insert(i, bmzState);
												this.BMZStateBuffer.Insert(i, pData);
												// The record number shown is i + 37, so record 0
												// shows as 37.
												FireTransferProgress(23, m_mainWindow.Translate(string.Format(Sylelia.Utils.Resource1.SID_READ_V16_BMZ_US, i + 37)));

												// Once record 1 is read it is compared with record 0,
												// and the result decides the read-only or writeable
												// message.
												if (i == 1)
												{
													string text;
													if (System.Linq.Enumerable.SequenceEqual(this.BMZStateBuffer[0], this.BMZStateBuffer[1]))
													{
														text = Sylelia.Utils.Resource1.SID_BMZREADONLY_STR;
														this.BMZStateValid = true;
													}
													else
													{
														text = Sylelia.Utils.Resource1.SID_BMZ_WRITEABLE;
													}
													// Statuszeile
													FireTransferProgress(23, text);
												}
											}
											else
											{
												// The number passed is 100 + i + 8, so record 0
												// reports 108. False is passed here, while the stage
												// failures below pass true.
												FireTransferFailed(m_mainWindow.Translate(string.Format(Sylelia.Utils.Resource1.SID_WRONG_CHECKSUM_BOX, 100 + i + 8)), false);
											}
										}
										else if (bmzState.kenn[79] == 110 && bmzState.kenn[80] == 111 && bmzState.kenn[81] == 90)
										{
											if (Sylelia.Utils.CheckChecksumCC(80, iBoxByteCnt, pData))
											{
												BMZStateList.Insert(i, bmzState);
												this.BMZStateBuffer.Insert(i, pData);
												FireTransferProgress(23, m_mainWindow.Translate(string.Format(Sylelia.Utils.Resource1.SID_V211_BMZ_US, i + 37)));

												// For this layout the comparison runs only when i
												// reaches 2, so with fewer than three records
												// neither message nor flag is set.
												if (i == 2)
												{
													string text;
													// The second layout compares record 2, once it is
													// read, with record 0 and sets BMZStateZValid
													// instead of BMZStateValid.
													if (System.Linq.Enumerable.SequenceEqual(this.BMZStateBuffer[0], this.BMZStateBuffer[2]))
													{
														text = Sylelia.Utils.Resource1.SID_BMZREADONLY_NEW_STR;
														this.BMZStateZValid = true;
													}
													else
													{
														text = Sylelia.Utils.Resource1.SID_BMZ_WRITEABLE_NEW;
													}

													// Statuszeile
													FireTransferProgress(23, text);
												}
											}
											else
											{
												FireTransferFailed(m_mainWindow.Translate(string.Format(Sylelia.Utils.Resource1.SID_WRONG_CHECKSUM_BOX_NEW, 100 + i + 8)), false);
											}
										}
										else
										{
											FireTransferFailed(m_mainWindow.Translate(string.Format(Sylelia.Utils.Resource1.SID_ERROR_KA_BMZ_STATE_BOX, 100 + i + 8)), false);
										}
									}
								}//for
							}
							else
							{
								// A failure at this stage or any earlier one passes true, and the
								// record loop does not run.
								FireTransferFailed(m_mainWindow.Translate(Sylelia.Utils.Resource1.SID_READ_BMZ_STATE_ERROR), true);
							}
						}
						else
						{
							FireTransferFailed(m_mainWindow.Translate(Sylelia.Utils.Resource1.SID_ERROR_POINTER_FLASH), true);
						}
					}
					else
					{
						FireTransferFailed(m_mainWindow.Translate(Sylelia.Utils.Resource1.SID_POINTERERROR), true);
					}
				}
				else
				{
					FireTransferFailed(m_mainWindow.Translate(Sylelia.Utils.Resource1.SID_KA_UNGULTIG), true);
				}
			}
			else
			{
				FireTransferFailed(m_mainWindow.Translate(Sylelia.Utils.Resource1.SID_DOWNLOAD_POINTERLIST_ERROR), true);
			}

			// Statuszeile
			FireTransferProgress(0, "");
			// Reached on every path, so success is always signalled once DoWork returns normally.
			this.FireTransferSuccess(33);
		} // DoWork
	} // class ReadBMZState
} // namespace OneU3Prog

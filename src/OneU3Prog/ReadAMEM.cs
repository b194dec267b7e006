/*
 * Reads the device's event memory over an Intel HEX link and turns it into a list of Ereignis
 * records for display. DoWork runs a fixed sequence: select the device at rack 0x20, start
 * communication, read the base pointer list, then the flash pointer list at its read address, then
 * a MemPrt status block and an AMEM header whose CountEvent gives the number of events.
 * readFramWithID then fetches the events that follow the header in blocks of ten, numbers them
 * from 1 and appends them to EventList. Finally the list is either rebuilt as an adjusted chain
 * that starts at the index derived from MemStatus, or simply reversed. A failed step reports a
 * translated error through FireTransferFailed and skips the remaining reads.
 */
using IntelHexComm;
using IntelHexComm.Structures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

using System.Windows.Threading;

namespace OneU3Prog
{
    public class ReadAMEM : BaseTransfer
    {
        /// <summary>
        /// Rack address passed to SwitchToDevice and to every ReceiveData.
        /// </summary>
        private const byte Rack = 0x20;
        /// <summary>
        /// Counts failed block reads; it is only reported when readFramWithID is asked to inform
        /// the user, and is reset by DoWork before each read.
        /// </summary>
        private int GlobalEventActual = 0;
        /// <summary>
        /// Failed block reads across the whole read, not per block; once it reaches 3, the next
        /// failure aborts readFramWithID.
        /// </summary>
        private int GlobalCountEvent = 0;

        /// <summary>
        /// Stays null until the AMEM header has been read, so DoWork skips post-processing when an
        /// earlier step failed.
        /// </summary>
        private List<Ereignis> _selectedItems;

        /// <summary>
        /// Number of the last decoded event, starting at 1; it is written into each Ereignis as its
        /// event number and drives the progress value.
        /// </summary>
        private int _AMEMIndexAct;
        /// <summary>
        /// Total number of events taken from the AMEM header's CountEvent.
        /// </summary>
        private int _AMEMIndexMax;

        /// <summary>
        /// Hands the base transfer an Intel HEX codec built from a fresh encoder and decoder.
        /// </summary>
        public ReadAMEM(DispatcherObject _eventTarget, Stream _communicationStream, MainWindow _window)
            : base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), _eventTarget, _communicationStream, _window)
        {
            //Argumente kommen aus dem GUI Thread		
        }

        public List<Ereignis> EventList
        {
            get
            {
                return _selectedItems;
            }
            private set
            {
                _selectedItems = value;
            }
        }

        private int AMEMIndexAct
        {
            get
            {
                return _AMEMIndexAct;
            }
            set
            {
                _AMEMIndexAct = value;
            }
        }

        private int AMEMIndexMax
        {
            get
            {
                return _AMEMIndexMax;
            }
            set
            {
                _AMEMIndexMax = value;
            }
        }

        protected override void DoWork(DoWorkEventArgs e)
        {
            AMEMIndexAct = 0;
            AlneZo.Transfer.TransferHelper Helper = TransferHelper;
            FireTransferProgress(0, Properties.Resources.StartCommunicationReadAMEM);
            PointerList_Basis PointerListHeader = new PointerList_Basis();

            MemPrt MemStatus = null;
            if (Helper.SwitchToDevice(Rack))
            {
                if (Helper.StartupCommunication())
                {
                    if (Helper.ReadPtrList_Basis(out PointerListHeader, out _))
                    {
                        FireTransferProgress(10, m_mainWindow.Translate(Properties.Resources.ReadBasisDeviceInfo));
                        PointerList_Basis_FLASH PtrFLASH;
                        if (Helper.ReadPtrList_Basis_FLASH(out PtrFLASH, (int)PointerListHeader.ZDReadAdr))
                        {
                            FireTransferProgress(20, m_mainWindow.Translate(Properties.Resources.ReadBasisFlashDeviceInfo));
									
							byte[] Buffer;		
							//read MemPrt and store it in buffer	
							UInt32 size = (uint)Marshal.SizeOf(typeof(MemPrt));
							int ErrorCode;
							// Reads exactly sizeof(MemPrt) bytes at ZDReadAdr + OffsetMemPtr; the
							// copy below needs Buffer to hold at least that many bytes.
							if (Helper.ReceiveData(PointerListHeader.ZDReadAdr + PtrFLASH.OffsetMemPtr, size, Rack, out Buffer, out ErrorCode))
                            {							
								//Speicher anlegen und Buffer hineinkopieren
								IntPtr pDummy1 = Marshal.AllocHGlobal((int)size);
								Marshal.Copy(Buffer, 0, pDummy1, (int)size);

                                // MemStatus is only set here, so if this read fails it stays null
                                // and the event adjustment below is skipped.
                                MemStatus = (MemPrt)Marshal.PtrToStructure(pDummy1, typeof(MemPrt));

								//loesche den pointer
								Marshal.FreeHGlobal(pDummy1);

								//---------------------------------------------------
								//hole AMEM
								//---------------------------------------------------
								UInt32 sizeAMEM = (uint)Marshal.SizeOf(typeof(AMEM));
								// The AMEM header sits at ZDReadAdr + OffsetAMEM, and the event
								// records follow it directly.
								if (Helper.ReceiveData(PointerListHeader.ZDReadAdr + PtrFLASH.OffsetAMEM, sizeAMEM, Rack, out Buffer, out ErrorCode))
								{									
									//Buffer in AMEM kopieren
									AMEM amem1 = Sylelia.Utils.buffer_to_struct<AMEM>(Buffer);
									EventList = new List<Ereignis>();
									
									// Full marshalled size of one Ereignis, including its 4-byte
									// event number; readFramWithID subtracts those 4 bytes to get
									// the stored size.
									uint offsetEvents = (uint)Marshal.SizeOf(typeof(Ereignis));
									FireTransferProgress(30, m_mainWindow.Translate(Properties.Resources.ReadAMEMDoWorkRead));
									
									AMEMIndexMax = amem1.CountEvent;
									GlobalEventActual = 0;
									GlobalCountEvent = 0;
									// Passing sizeAMEM as the read offset starts the event reads
									// just past the header; false suppresses the final error
									// summary.
									if (!readFramWithID(Helper, sizeAMEM, offsetEvents, PointerListHeader, PtrFLASH, 0, 
										AMEMIndexMax, false ))
									{
										FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadOneEvent_Error), true);
									}
								}		
                                else
							   {
									FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadOut_Error), true);
								}								
                            }
							else
							{
								FireTransferFailed(m_mainWindow.Translate(Properties.Resources.TransmissionError), true);
							}
                        }						
						else				
                        {
							FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadBasisFlashDeviceInfo_Error), true);
                        }						
                    }
					else				
                    {
						FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadBasisDeviceInfo_Error), true);
                    }
                }								
				else
                {
					FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ErrorSendSOC), true);
                }				
            }					
            else
            {
				FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SwitchTo_Error), true);
            }			
			// Progress 90 is reported on success and failure alike, before the list is
			// post-processed.
			FireTransferProgress(90, Properties.Resources.EndCommunicationReadAMEM);
            
			//set event list to parent class for display in the UI
            if (EventList != null)
            {
                bool eventsAdjusted = false;
                //set adjusted amem values if something was read
                if (amemAdjust.GetAMEMActiveAdjustCount(EventList) > 0 && MemStatus != null)
                {
                    // The value 2 marks that no chain start exists, just as it ends the chain
                    // below; the range checks keep the indexing within EventList.
                    int startIndex = amemManage.GetAMEMState(MemStatus);
                    if (startIndex != 2 && startIndex >= 0 && startIndex < EventList.Count)
                    {
                        bool chainValid = true;
                        // The first event of the chain gets counter 0, and each following one gets
                        // ADJUST_Inc_Max more; for example, with an increment of 5 the chain gets
                        // 0, 5, 10.
                        uint next_event_cycle_counter = (uint)0;
                        List<Ereignis> events_adjusted = new List<Ereignis>();
                        amemAdjust.CalculateNewValues(EventList[amemManage.GetAMEMState(MemStatus)], next_event_cycle_counter);
                        events_adjusted.Add(EventList[amemManage.GetAMEMState(MemStatus)]);
                        bool repeat = true;
                        // GetCountOfMiscEvents of one event gives the index of the next event in
                        // the chain. The value 2 ends the chain; a link out of range or a chain
                        // longer than the list stops the loop without re-chaining.
                        int anz_misc = amemAdjust.GetCountOfMiscEvents(EventList[amemManage.GetAMEMState(MemStatus)]);
                        if (anz_misc == 2)
                        {
                            repeat = false;
                        }
                        while (repeat)
                        {
                            if (anz_misc < 0 || anz_misc >= EventList.Count || events_adjusted.Count >= EventList.Count)
                            {
                                chainValid = false;
                                break;
                            }
                            next_event_cycle_counter = next_event_cycle_counter + (uint)amemAdjust.ADJUST_Inc_Max;
                            amemAdjust.CalculateNewValues(EventList[anz_misc], next_event_cycle_counter);
                            events_adjusted.Add(EventList[anz_misc]);
                            anz_misc = amemAdjust.GetCountOfMiscEvents(EventList[anz_misc]);

                            if (anz_misc == 2)
                            {
                                repeat = false;
                            }
                        }
                        // The adjusted list replaces EventList in chain order only if the whole
                        // chain was walked without leaving the list.
                        if (chainValid)
                        {
                            amemManage.ApplyChanges(events_adjusted);
                            EventList = events_adjusted;
                            eventsAdjusted = true;
                        }
                    }
                }
                if (!eventsAdjusted)
                {
                    // Without an adjustment, including when the chain was invalid, the read order
                    // is reversed.
                    EventList.Reverse();
                }
            }
			FireTransferSuccess(100);
        }

		/*--------------------------------------------------------------------------
			readFramWithID:
			Lese Array mit allen FRAM Ereignissen blockweise aus
			
		--------------------------------------------------------------------------*/
		private bool readFramWithID(AlneZo.Transfer.TransferHelper helper, uint frame_Read_Addr, uint offsetEvents, PointerList_Basis PointerListHeader, PointerList_Basis_FLASH PtrFLASH,
            int progress, int progressOut, bool InformUserAboutFinishedTask)
        {
            //Ereignisse im Speicher ohne die vorangestellte Ereignisnummer
            int rawEventSize = (int)offsetEvents - 4;
            // Walks the event range in steps of ten; for CountEvent 25, eventIndex is 0, 10 and
            // 20, and the last block holds 5 events.
            for (int eventIndex = progress; eventIndex < progressOut; eventIndex += 10)
            {
                bool repeat = true;				//if = true: block is read again
                do
                {
                    byte[] TempBuffer;
                    int ErrorCode;

                    // Events decoded from this block, capped so the last block does not go past
                    // progressOut.
                    int AMEM_Frame_Event_Anzahl = 10;

                    if (eventIndex + 10 > progressOut)			//check not to exceed max. number events of AMEM structure
                    {
                        AMEM_Frame_Event_Anzahl = progressOut - eventIndex;
                    }

                    // AMEMIndexMax is nonzero here because the loop runs only when progressOut is
                    // above 0; halfway, e.g. event 15 of 30, this yields half of NORMALIZATION.
                    FireTransferProgress(AMEMIndexAct * (int)TransferStepOfProgress.NORMALIZATION / AMEMIndexMax, m_mainWindow.Translate(string.Format(Properties.Resources.ReadEventOfEvents, AMEMIndexAct, AMEM_Frame_Event_Anzahl)));

                    //hole alle Ereignisse des Blocks
                    if (helper.ReceiveData((uint)(PointerListHeader.ZDReadAdr + PtrFLASH.OffsetAMEM + frame_Read_Addr + eventIndex * (long)rawEventSize),
                        (uint)(rawEventSize * 10), Rack, out TempBuffer, out ErrorCode))
                    {
                        //Block in einzelne Ereignisse zerlegen
                        List<byte[]> blocks = new List<byte[]>();
                        // The request above always asks for ten events' bytes at header end +
                        // eventIndex * rawEventSize, but only the first AMEM_Frame_Event_Anzahl
                        // slices are decoded.
                        for (int i = 0; i < AMEM_Frame_Event_Anzahl; i++)
                        {
                            blocks.Add(TempBuffer.Skip(i * rawEventSize).Take(rawEventSize).ToArray());
                        }

                        foreach (byte[] block in blocks)
                        {
                            AMEMIndexAct = AMEMIndexAct + 1;

                            //Ereignisnummer vor die Daten setzen
                            List<byte> msgHead = block.ToList();
                            // Putting the 4-byte event number in front restores the layout
                            // Ereignis expects, so eventBuffer is exactly offsetEvents bytes long.
                            msgHead.InsertRange(0, BitConverter.GetBytes(AMEMIndexAct));
                            byte[] eventBuffer = msgHead.ToArray();

                            IntPtr pDummy1 = Marshal.AllocHGlobal((int)offsetEvents);
                            Marshal.Copy(eventBuffer, 0, pDummy1, (int)offsetEvents);

                            //copy buffer to struct
                            Ereignis ereignis = (Ereignis)Marshal.PtrToStructure(pDummy1, typeof(Ereignis));

                            //loesche den pointer
                            Marshal.FreeHGlobal(pDummy1);

                            // A decoded block ends the retry loop; AMEMIndexAct only advances on
                            // success, so a retried block keeps the same numbers.
                            repeat = false;
                            EventList.Add(ereignis);
                        }
                    }
                    else
                    {
                        FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadOneEvent_Error), true);

                        repeat = true;
                        // The first three failures are counted and the block is retried; the
                        // fourth failure returns false, and DoWork then reports a read error.
                        if (GlobalCountEvent == 3)
                        {
                            //Abbruch
                            return false;
                        }
                        GlobalEventActual += 1;
                        GlobalCountEvent += 1;
                    }

                } while (repeat);
            }
            // Reports how many block reads failed, then clears both counters so the next read
            // starts from zero.
            if (InformUserAboutFinishedTask == true && GlobalEventActual > 0)
            {
                FireTransferFailed(m_mainWindow.Translate(string.Format(Properties.Resources.ReadEventsToManyErrors_Error, GlobalEventActual)), true);
                GlobalEventActual = 0;
                GlobalCountEvent = 0;
            }
            return true;
		}//END function
    }
}

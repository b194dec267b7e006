/*
 * Reads an event log out of a connected device over a stream and builds it into a list of Ereignis
 * records. DoWork runs a fixed chain in which each step must succeed before the next starts:
 * switch to the device, start communication, read the base pointer list, read the flash pointer
 * list at its read address, read a MemPrt block, read the DMEM header, then fetch the events
 * through GetEvents. A failed step reports a translated message through FireTransferFailed and
 * skips the rest of the chain. DoWork seeds the index and counter fields before each GetEvents
 * call, and GetEvents advances and checks them.
 */
namespace App2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Threading;
    using AlneZo.Transfer;
    using IntelHexCodec;
    using IntelHexComm;
    using IntelHexComm.Structures;
    using OneU3Prog;

    /// <summary>
    /// BaseTransfer supplies TransferHelper, the progress and failure events and m_mainWindow for
    /// translations, and DoWork is the override it runs.
    /// </summary>
    internal class DmemReadWorker : BaseTransfer
    {
        private const byte m_MaxEventDataLength = 32;

        /// <summary>
        /// Counts failed block reads in GetEvents; once bCheckLastCounter is set and a range is
        /// done, a value above a threshold is reported and the counter is reset.
        /// </summary>
        private int m_LastValidCounterDMEM;
        /// <summary>
        /// Retry budget for failed reads: when it equals a limit at the moment a read fails,
        /// GetEvents returns at once instead of retrying.
        /// </summary>
        private int m_UsedCounterDMEM;

        /// <summary>
        /// DoWork replaces this with a new list before any GetEvents call, so results from an
        /// earlier run are dropped.
        /// </summary>
        private List<Ereignis> m_EventList;

        /// <summary>
        /// Running count of accepted events, used for progress and written into each stored event;
        /// DoWork resets it at the start of every run.
        /// </summary>
        private int mDMEMIndexAct;
        /// <summary>
        /// Number of events expected across all ranges; GetEvents divides by it for progress, so
        /// DoWork must set it to a nonzero value first.
        /// </summary>
        private int mDMEMIndexMax;

        private int DMEMIndexAct { get { return mDMEMIndexAct; } set { mDMEMIndexAct = value; } }
        private int DMEMIndexMax { get { return mDMEMIndexMax; } set { mDMEMIndexMax = value; } } 

        public List<Ereignis> EventList 
        {
            get
            {
                return m_EventList;
            }
            set
            {
                m_EventList = value;
            }
        }

        /// <summary>
        /// Builds an Intel HEX codec from a fresh encoder and decoder and hands it, with the
        /// dispatcher owner, stream and main window, to the base class.
        /// </summary>
        public DmemReadWorker(DispatcherObject owner, System.IO.Stream stream, MainWindow mainWindow)
            : base(new IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), owner, stream, mainWindow)
        {

        }

        protected override void DoWork(DoWorkEventArgs e)
        {
            DMEMIndexAct = BinaryResources.ReadInt32(8316);

            var transferHelper = TransferHelper;

            FireTransferProgress(BinaryResources.ReadInt32(8320), "DoDataExchange");

            bool bIsKs;
            PointerList_Basis pList = default(PointerList_Basis);
            pList.Init();

            if (transferHelper.SwitchToDevice((byte)BinaryResources.ReadInt32(8324)))
            {
                if (transferHelper.StartupCommunication())
                {
                    if (transferHelper.ReadPtrList_Basis(out pList, out bIsKs))
                    {
                        FireTransferProgress(BinaryResources.ReadInt32(8328), m_mainWindow.Translate("ReceiveMeasureValues"));

                        PointerList_Basis_FLASH pListFlash;
                        if (transferHelper.ReadPtrList_Basis_FLASH(out pListFlash, (int)pList.ZDReadAdr))
                        {
                            FireTransferProgress(BinaryResources.ReadInt32(8332), m_mainWindow.Translate("GetMemPtrForFLASH"));

                            byte[] memPtrBuf;

                            // The read length is the marshaled size of MemPrt, so the device block
                            // must match that struct's layout byte for byte.
                            uint CountMemPtr = (uint)Marshal.SizeOf(typeof(MemPrt));
                            int CountRead;

                            if (transferHelper.ReceiveData(
                                pList.ZDReadAdr + pListFlash.OffsetMemPtr, CountMemPtr,
                                (byte)BinaryResources.ReadInt32(8336), out memPtrBuf, out CountRead))
                            {
                                // Pins the received bytes into unmanaged memory so PtrToStructure
                                // can map them onto MemPrt; memPtrBuf must hold CountMemPtr bytes
                                // past the copy offset or Marshal.Copy throws.
                                IntPtr ptrMemPtr = Marshal.AllocHGlobal((int)CountMemPtr);
                                Marshal.Copy(memPtrBuf, BinaryResources.ReadInt32(8340), ptrMemPtr, (int)CountMemPtr);
                                MemPrt memPtr = (MemPrt)Marshal.PtrToStructure(ptrMemPtr, typeof(MemPrt));
                                Marshal.FreeHGlobal(ptrMemPtr);

                                byte[] buf;

                                // Size of the DMEM header; the event area starts right after it,
                                // which is why GetEvents adds CountFlash to the base address.
                                uint CountFlash = (uint)Convert.ToInt32(Marshal.SizeOf(typeof(DMEM)));

                                if (transferHelper.ReceiveData(
                                    pList.ZDReadAdr + pListFlash.OffsetDMEM, CountFlash,
                                    (byte)BinaryResources.ReadInt32(8344), out buf, out CountRead))
                                {
                                    // From this header only CountEvent is used, and only in the
                                    // wrap-around case below.
                                    DMEM DMEM = Sylelia.Utils.buffer_to_struct<DMEM>(buf);

                                    EventList = new List<Ereignis>();

                                    uint sizeEvent = (uint)Convert.ToInt32(Marshal.SizeOf(typeof(Ereignis)));

                                    FireTransferProgress(BinaryResources.ReadInt32(8348), m_mainWindow.Translate("GetDMEM_Object"));

                                    // Picks the read plan from the two positions. Example:
                                    // CountEventAct 10, CountEvent 50 gives DMEMIndexMax 40 and
                                    // one range 10 to 50. Equal values mean no events and end in
                                    // ErrorEventsEmpty.
                                    if (memPtr.CountEventAct < memPtr.CountEvent)
                                    {
                                        DMEMIndexMax = memPtr.CountEvent - memPtr.CountEventAct;

                                        // The failure and retry counters are reset before each
                                        // plan so that earlier runs do not count.
                                        m_LastValidCounterDMEM = BinaryResources.ReadInt32(8352);
                                        m_UsedCounterDMEM = BinaryResources.ReadInt32(8356);

                                        if (!GetEvents(transferHelper, CountFlash, sizeEvent, 
                                            pList, pListFlash, 
                                            memPtr.CountEventAct, 
                                            memPtr.CountEvent,
                                            BinaryResources.ReadInt32(8360) != 0))
                                        {
                                            FireTransferFailed(m_mainWindow.Translate("ReadErrorGetEvent"), BinaryResources.ReadInt32(8364) != 0);
                                        }
                                    }
                                    else if (memPtr.CountEventAct > memPtr.CountEvent)
                                    {
                                        // Wrap-around case. Example: CountEventAct 90, CountEvent
                                        // 20, DMEM.CountEvent 100 gives DMEMIndexMax 100 - 90 + 20
                                        // = 30, read first from 90 to 100 and then from the start
                                        // up to 20.
                                        DMEMIndexMax = DMEM.CountEvent - memPtr.CountEventAct + memPtr.CountEvent;

                                        m_LastValidCounterDMEM = BinaryResources.ReadInt32(8368);
                                        m_UsedCounterDMEM = BinaryResources.ReadInt32(8372);

                                        // The first call covers the tail of the log, from
                                        // CountEventAct to the header's CountEvent.
                                        if (!GetEvents(transferHelper, CountFlash, sizeEvent, 
                                            pList, pListFlash, 
                                            memPtr.CountEventAct, 
                                            DMEM.CountEvent,
                                            BinaryResources.ReadInt32(8376) != 0))
                                        {
                                            FireTransferFailed(m_mainWindow.Translate("ReadErrorGetEvent"), BinaryResources.ReadInt32(8380) != 0);
                                        }
                                        else if (!GetEvents(transferHelper, CountFlash, sizeEvent, 
                                            pList, pListFlash, 
                                            BinaryResources.ReadInt32(8384), 
                                            memPtr.CountEvent + BinaryResources.ReadInt32(8388),
                                            BinaryResources.ReadInt32(8392) != 0))
                                        {
                                            FireTransferFailed(m_mainWindow.Translate("ReadErrorGetEvent"), BinaryResources.ReadInt32(8396) != 0);
                                        }
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate("ErrorEventsEmpty"), BinaryResources.ReadInt32(8400) != 0);
                                    }
                                }
                                else
                                {
                                    FireTransferFailed(m_mainWindow.Translate("ErrorMemDMEM"), BinaryResources.ReadInt32(8404) != 0);
                                }
                            }
                            else
                            {
                                FireTransferFailed(m_mainWindow.Translate("ErrorMemPtr"), BinaryResources.ReadInt32(8408) != 0);
                            }
                        }
                        else
                        {
                            FireTransferFailed(m_mainWindow.Translate("ErrorMemFLASH"), BinaryResources.ReadInt32(8412) != 0);
                        }
                    }
                    else
                    {
                        FireTransferFailed(m_mainWindow.Translate("ErrorMemPointer"), BinaryResources.ReadInt32(8416) != 0);
                    }
                }
                else
                {
                    FireTransferFailed(m_mainWindow.Translate("ErrorWrongDeviceType"), BinaryResources.ReadInt32(8420) != 0);
                }
            }
            else
            {
                FireTransferFailed(m_mainWindow.Translate("ErrorIntMemCommunication"), BinaryResources.ReadInt32(8424) != 0);
            }

            // The closing progress and success calls follow the whole if chain.
            FireTransferProgress(BinaryResources.ReadInt32(8428), "DoneWithDataExchange");

            FireTransferSuccess(BinaryResources.ReadInt32(8432));
        }

        /// <summary>
        /// Reads events from startIndexEvent up to stopIndexEvent in blocks, validates each stored
        /// record, widens it to the marshaled Ereignis layout, stamps it with the running index and
        /// adds it to EventList. A block whose read fails is retried until the retry budget in
        /// m_UsedCounterDMEM runs out.
        /// </summary>
        private bool GetEvents(TransferHelper transferHelper, 
                               uint CountFlash,
                               uint sizeEvent, 
                               PointerList_Basis pList, 
                               PointerList_Basis_FLASH pListFlash, 
                               int startIndexEvent, 
                               int stopIndexEvent, 
                               bool bCheckLastCounter
            )
        {
            // Outer loop over block starts; the inner do-while repeats the same block as long as
            // bMemNotRead stays set.
            for (int IndexStep = startIndexEvent; IndexStep < stopIndexEvent; IndexStep += BinaryResources.ReadInt32(8568))
            {
                bool bMemNotRead = (byte)BinaryResources.ReadInt32(8436) != 0;

                do
                {
                    byte[] arrEvent;
                    int CountRead;

                    int read = BinaryResources.ReadInt32(8440);

                    // Shortens the last block so it does not pass stopIndexEvent; for example
                    // IndexStep 48 with stopIndexEvent 50 gives read = 2 when a full block would
                    // overrun.
                    if (IndexStep + BinaryResources.ReadInt32(8444) > stopIndexEvent)
                    {
                        read = stopIndexEvent - IndexStep;
                    }

                    // Integer progress scaled by DMEMIndexAct over DMEMIndexMax; the text is
                    // formatted before translation, so the key includes the numbers.
                    FireTransferProgress(DMEMIndexAct * BinaryResources.ReadInt32(8448) / DMEMIndexMax,
                        m_mainWindow.Translate(string.Format("ReadEvents {0} {1}", DMEMIndexAct, read)));

                    // Address = ZDReadAdr + OffsetDMEM + CountFlash, skipping the header, plus
                    // IndexStep times the stored record size, which is sizeEvent minus a resource
                    // value. The request length is fixed, even for a shortened last block, and
                    // only the first read entries are used.
                    if (transferHelper.ReceiveData(
                        (uint)((pList.ZDReadAdr 
                        + pListFlash.OffsetDMEM + CountFlash)
                        + IndexStep * (uint)((int)sizeEvent - BinaryResources.ReadInt32(8452))), 
                        (sizeEvent - (uint)BinaryResources.ReadInt32(8456)) * (uint)BinaryResources.ReadInt32(8460), 
                        (byte)BinaryResources.ReadInt32(8464), 
                        out arrEvent, out CountRead))
                    {
                        List<byte[]> CarEvent = new List<byte[]>();

                        // Cuts the received buffer into stored-size records; Skip and Take give a
                        // shorter array if arrEvent ends early.
                        for (int readIndex = BinaryResources.ReadInt32(8468); readIndex < read; readIndex += BinaryResources.ReadInt32(8480))
                        {
                            CarEvent.Add(arrEvent.Skip((int)(readIndex * (uint)((int)sizeEvent - BinaryResources.ReadInt32(8472)))).Take((int)sizeEvent - BinaryResources.ReadInt32(8476)).ToArray());
                        }

                        foreach (byte[] EventArr in CarEvent)
                        {
                            byte[] buf = EventArr;

                            // A record that fails the checksum is reported and skipped, and the
                            // loop goes on with the next record.
                            if (Sylelia.Utils.CheckChecksumCC(BinaryResources.ReadInt32(8484), (uint)(Marshal.SizeOf(typeof(Ereignis)) - BinaryResources.ReadInt32(8488)), buf))
                            {
                                List<byte> Car = buf.ToList();

                                // Inserts one byte so the stored record grows to sizeEvent;
                                // without it Marshal.Copy below would lack bytes for the full
                                // Ereignis.
                                Car.Insert(BinaryResources.ReadInt32(8492), Convert.ToByte(BinaryResources.ReadInt32(8496)));

                                buf = Car.ToArray();
                                IntPtr ptrBuffer = Marshal.AllocHGlobal((int)sizeEvent);

                                Marshal.Copy(buf, BinaryResources.ReadInt32(8500), ptrBuffer, (int)sizeEvent);

                                Ereignis E = (Ereignis)Marshal.PtrToStructure(ptrBuffer, typeof(Ereignis));

                                Marshal.FreeHGlobal(ptrBuffer);

                                // Only records whose flag has the checked bit are accepted; others
                                // are reported as lacking the end signal and dropped.
                                if (OneU3Prog.FunctionLibrary.IsSet<SYLELIA.NW.EREIGNIS_FLAG>(E.Flag, (SYLELIA.NW.EREIGNIS_FLAG)(byte)BinaryResources.ReadInt32(8504)))
                                {
                                    // Sets bMemNotRead from a resource value on the first accepted
                                    // record, which decides whether the do-while fetches this
                                    // block again.
                                    if (bMemNotRead)
                                    {
                                        bMemNotRead = (byte)BinaryResources.ReadInt32(8508) != 0;
                                    }

                                    // Advances the running index before it is written into the
                                    // record, so the first accepted event carries the seed value
                                    // plus the step.
                                    DMEMIndexAct = DMEMIndexAct + BinaryResources.ReadInt32(8512);

                                    Car = buf.ToList();
                                    Car.RemoveRange(BinaryResources.ReadInt32(8516), BinaryResources.ReadInt32(8520));
                                    // Replaces the stored byte at this position with the low
                                    // byte of the running index.
                                    Car.Insert(BinaryResources.ReadInt32(8524), (byte)DMEMIndexAct);

                                    // Because of the byte cast, an index of 300 is stored as 44.
                                    buf = Car.ToArray();
                                    IntPtr ptrBuffer1 = Marshal.AllocHGlobal((int)sizeEvent);
                                    Marshal.Copy(buf, BinaryResources.ReadInt32(8528), ptrBuffer1, (int)sizeEvent);

                                    Ereignis E1 = (Ereignis)Marshal.PtrToStructure(ptrBuffer1, typeof(Ereignis));
                                    Marshal.FreeHGlobal(ptrBuffer1);

                                    // Every accepted event goes in at the same position read from
                                    // resources, so that position decides the list order.
                                    EventList.Insert(BinaryResources.ReadInt32(8532), E1);
                                }
                                else
                                {
                                    FireTransferFailed(string.Concat(m_mainWindow.Translate(String.Format("EreignisNotWriteEndSignal {0}", DMEMIndexAct)), "EventIndexCounter"),
                                        BinaryResources.ReadInt32(8536) != 0);
                                }
                            }
                            else
                            {
                                FireTransferFailed(
                                    m_mainWindow.Translate(String.Format("CRCCheck {0}", DMEMIndexAct)),
                                    BinaryResources.ReadInt32(8540) != 0);
                            }
                        }
                    }
                    else
                    {
                        // On a failed block read, the failure is reported and bMemNotRead is reset
                        // for a retry. The budget check comes before the increments, so a counter
                        // that reached the limit on an earlier failure ends the method here.
                        FireTransferFailed(m_mainWindow.Translate("EventReadError"),
                            BinaryResources.ReadInt32(8544) != 0);

                        bMemNotRead = (byte)BinaryResources.ReadInt32(8548) != 0;

                        if (m_UsedCounterDMEM == BinaryResources.ReadInt32(8552))
                        {
                            return BinaryResources.ReadInt32(8556) != 0;
                        }

                        m_LastValidCounterDMEM += BinaryResources.ReadInt32(8560);
                        m_UsedCounterDMEM += BinaryResources.ReadInt32(8564);
                    }
                }

                while (bMemNotRead);
            }

            // Checked only after every block in the range is done; after a report, both counters
            // are reset so the next range starts fresh.
            if (bCheckLastCounter && m_LastValidCounterDMEM > BinaryResources.ReadInt32(8572))
            {
                FireTransferFailed(
                    m_mainWindow.Translate(string.Format("EventWrongCounting {0}", (object)m_LastValidCounterDMEM)),
                    BinaryResources.ReadInt32(8576) != 0);

                m_LastValidCounterDMEM = BinaryResources.ReadInt32(8580);
                m_UsedCounterDMEM = BinaryResources.ReadInt32(8584);
            }

            // Normal return after the range; the early return inside the loop is the only other
            // exit.
            return BinaryResources.ReadInt32(8588) != 0;
        }
    }
}

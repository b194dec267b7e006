/*
 * Reads a device's event memory over an Intel HEX transfer link and turns each valid stored record
 * into an Ereignis in EventList. DoWork follows a chain of reads: the base pointer list, its FLASH
 * block, the memory pointer block and the EMEM header. It then passes one or two index ranges of
 * the circular event store to ReadAsm. ReadAsm fetches records 32 at a time, checks each checksum
 * and entry flag, and numbers accepted records through the shared EMEMIndexAct counter. A block
 * that yields no entry is read again, under a retry limit kept in fields that DoWork resets before
 * reading and that ReadAsm's closing summary clears.
 */
namespace OneU3Prog
{
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using AlneZo.Transfer;
using SYLELIA;
using SYLELIA.NW;
using IntelHexCodec;
using IntelHexComm;
using IntelHexComm.Structures;

public class ReadEMEM : BaseTransfer
{
    /// <summary>
    /// Records requested per device read; ReadAsm always asks for this many records' worth of
    /// bytes, even for a shorter last block.
    /// </summary>
    private const byte EventsPerRead = 32;
    /// <summary>
    /// Counts blocks that had to be re-read; if it is non-zero at the end of ReadAsm, a summary
    /// message reports how many events were accepted.
    /// </summary>
    private int _readErrorCount = 0;
    /// <summary>
    /// Retries used so far. It is not reset per block, so the limit covers all blocks of one
    /// ReadAsm call: after three retries, the next failing block makes ReadAsm return false.
    /// </summary>
    private int _readRetryCount = 0;
    private List<Ereignis> _eventList;
    /// <summary>
    /// Running count of accepted events; it drives progress and is written into the first four
    /// bytes of each stored event as its number.
    /// </summary>
    private int _ememIndexAct = 0;
    /// <summary>
    /// Number of events expected in the range; it is the divisor of the progress percentage, so it
    /// must be set before ReadAsm runs.
    /// </summary>
    private int _ememIndexMax = 0;

    /// <summary>
    /// Builds an Intel HEX codec from a new encoder and decoder and passes it, with the event
    /// target, stream and window, to the base transfer.
    /// </summary>
    public ReadEMEM(DispatcherObject _eventTarget, Stream _communicationStream, MainWindow _window)
        : base(new IhexCodec(new Encoder(), new Decoder()), _eventTarget, _communicationStream, _window)
    {
    }

    /// <summary>
    /// Filled by DoWork; each accepted event is inserted at index 0, so the list holds events in
    /// reverse reading order.
    /// </summary>
    public List<Ereignis> EventList { get => _eventList; set => _eventList = value; }
    private int EMEMIndexAct { get => _ememIndexAct; set => _ememIndexAct = value; }
    private int EMEMIndexMax { get => _ememIndexMax; set => _ememIndexMax = value; }

    protected override void DoWork(DoWorkEventArgs e)
    {
        // Event numbering restarts at zero for every run.
        this.EMEMIndexAct = 0;
        TransferHelper helper = this.TransferHelper;
        this.FireTransferProgress(10, "Warten auf Gerät...");
        bool flag;
        IntelHexComm.Structures.PointerList_Basis pl_ba = default;
        pl_ba.Init();
        // Each step depends on the one before: device 0x70 must be selected and the link started
        // before any pointer list can be read.
        if (!helper.SwitchToDevice(0x70))
        {
            this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
        }
        else if (!helper.StartupCommunication())
        {
            this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
        }
        else if (!helper.ReadPtrList_Basis(out pl_ba, out flag))
        {
            this.FireTransferFailed(m_mainWindow.Translate("Basisdaten können nicht gelesen werden."), true);
        }
        else
        {
            this.FireTransferProgress(20, m_mainWindow.Translate("Basisdatendaten geladen."));
            IntelHexComm.Structures.PointerList_Basis_FLASH basis;
            // The FLASH pointer list is read at the address ZDReadAdr taken from the base list;
            // the offsets it holds are added to that address below.
            if (!helper.ReadPtrList_Basis_FLASH(out basis, (int) pl_ba.ZDReadAdr))
            {
                this.FireTransferFailed(m_mainWindow.Translate("Basisdaten können nicht gelesen werden (1)."), true);
            }
            else
            {
                this.FireTransferProgress(30, m_mainWindow.Translate("Basisdatendaten geladen (1)."));
                byte[] memPtrArr;
                // Only the marshalled size of MemPrt is read, so the buffer maps exactly onto that
                // structure.
                uint toRead_MemPtr = (uint) Marshal.SizeOf(typeof(IntelHexComm.Structures.MemPrt));
                int iPos;
                if (!helper.ReceiveData(
                    pl_ba.ZDReadAdr + basis.OffsetMemPtr,
                    toRead_MemPtr, 0x70,
                    out memPtrArr,
                    out iPos))
                {
                    this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
                }
                else
                {
                    // The raw bytes are copied into unmanaged memory so PtrToStructure can lay
                    // them out as a MemPrt; the memory is freed right after.
                    IntPtr ptr = Marshal.AllocCoTaskMem((int) toRead_MemPtr);
                    Marshal.Copy(memPtrArr, 0, ptr, (int) toRead_MemPtr);
                    IntelHexComm.Structures.MemPrt mptrFlashMem =
                        (IntelHexComm.Structures.MemPrt) Marshal.PtrToStructure(ptr, typeof(IntelHexComm.Structures.MemPrt));
                    Marshal.FreeCoTaskMem(ptr);
                    byte[] chunk;
                    // The EMEM header sits at ZDReadAdr + OffsetEMEM. ReadAsm adds this header
                    // size to every record address, so the records are taken to follow it
                    // directly.
                    uint toRead_EMEM = (uint) Marshal.SizeOf(typeof(IntelHexComm.Structures.EMEM));
                    if (!helper.ReceiveData(
                        pl_ba.ZDReadAdr + basis.OffsetEMEM,
                        toRead_EMEM, 0x70,
                        out chunk,
                        out iPos))
                    {
                        this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
                    }
                    else
                    {
                        IntelHexComm.Structures.EMEM ememsStruct = Sylelia.Utils.buffer_to_struct<IntelHexComm.Structures.EMEM>(chunk);
                        this.EventList = new List<Ereignis>();
                        // The device stores each event four bytes shorter than this structure;
                        // ReadAsm reads ereignisSize - 4 bytes per record and supplies the missing
                        // leading four bytes itself.
                        uint ereignisSize = (uint) Marshal.SizeOf(typeof(IntelHexComm.Structures.Ereignis));
                        this.FireTransferProgress(40, m_mainWindow.Translate("Datensätze lesen..."));
                        // The write and read pointers bound the occupied part of a circular store.
                        // With write below read the events form one run: write 5 and read 40 gives
                        // 35 events, indices 5 to 39.
                        if (mptrFlashMem.EventWritePtr < mptrFlashMem.EventReadPtr)
                        {
                            this.EMEMIndexMax = mptrFlashMem.EventReadPtr - mptrFlashMem.EventWritePtr;
                            this._readErrorCount = 0;
                            this._readRetryCount = 0;
                            if (!this.ReadAsm(helper, toRead_EMEM, ereignisSize, pl_ba, basis, mptrFlashMem.EventWritePtr, mptrFlashMem.EventReadPtr, true))
                            {
                                this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
                            }
                        }
                        else if (mptrFlashMem.EventWritePtr > mptrFlashMem.EventReadPtr)
                        {
                            // Wrapped case: the range runs from the write pointer to the end of
                            // the store, then from 0 to the read pointer. With CountEvent 100,
                            // write 90 and read 10 this gives 100 - 90 + 10 = 20 events, read as
                            // 90..99 and then 0..9.
                            this.EMEMIndexMax = ememsStruct.CountEvent - mptrFlashMem.EventWritePtr + mptrFlashMem.EventReadPtr;
                            this._readErrorCount = 0;
                            this._readRetryCount = 0;
                            // The second range is read only if the first one returned true.
                            if (!this.ReadAsm(helper, toRead_EMEM, ereignisSize, pl_ba, basis, mptrFlashMem.EventWritePtr, ememsStruct.CountEvent, true))
                            {
                                this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
                            }
                            else if (!this.ReadAsm(helper, toRead_EMEM, ereignisSize, pl_ba, basis, 0, mptrFlashMem.EventReadPtr, true))
                            {
                                this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
                            }
                        }
                        else
                        {
                            // Equal pointers mean the store holds no events.
                            this.FireTransferFailed(m_mainWindow.Translate("Keine Ereignisse vorhanden."), true);
                        }
                    }
                }
            }
        }
        this.FireTransferProgress(100, "Fertig");
        this.FireTransferSuccess(100);
    }

    /// <summary>
    /// Reads events with indices from event_wr_ptr up to, but not including, event_rd_ptr and
    /// inserts each flagged, checksum-valid record into EventList. It returns false only when the
    /// retry limit is exceeded; other errors are reported through FireTransferFailed and reading
    /// continues. bToHeader enables the closing summary.
    /// </summary>
    private bool ReadAsm(
        TransferHelper helper,
        uint ememSize,
        uint ereignisSize,
        IntelHexComm.Structures.PointerList_Basis pl_ba,
        IntelHexComm.Structures.PointerList_Basis_FLASH basis,
        int event_wr_ptr,
        int event_rd_ptr,
        bool bToHeader)
    {
        // Steps through one block of up to 32 records at a time; the do loop re-reads the same
        // block while readMore stays true.
        for (int i = event_wr_ptr; i < event_rd_ptr; i += EventsPerRead)
        {
            bool readMore = true;
            do
            {
                byte[] chunk;
                int iPos;
                int peek = EventsPerRead;
                // The last block may be shorter: for range 0..70 the third block starts at 64, so
                // peek becomes 6.
                if ((i + EventsPerRead) > event_rd_ptr)
                {
                    peek = event_rd_ptr - i;
                }
                // Percentage of expected events accepted so far; for example, 15 of 20 gives 75.
                this.FireTransferProgress(
                    (this.EMEMIndexAct * 100) / this.EMEMIndexMax,
                    m_mainWindow.Translate(string.Format("Ereignis wird geladen...: {0}/{1}", this.EMEMIndexAct, peek)));
                // Record i starts after the EMEM header plus i stored records of ereignisSize - 4
                // bytes each. A full block of 32 records is requested even when peek is smaller.
                if (helper.ReceiveData(
                    (uint) (pl_ba.ZDReadAdr + basis.OffsetEMEM + ememSize + (i * (long) (ereignisSize - 4))),
                    (ereignisSize - 4) * EventsPerRead,
                    0x70,
                    out chunk,
                    out iPos))
                {
                    List<byte[]> eventsArrs = new List<byte[]>();
                    // Only the first peek records are sliced out; any extra bytes in the block are
                    // ignored.
                    for (int j = 0; j < peek; j++)
                    {
                        eventsArrs.Add(Enumerable.ToArray<byte>(Enumerable.Take<byte>(
                            Enumerable.Skip<byte>(chunk, j * (((int) ereignisSize) - 4)),
                            ((int) ereignisSize) - 4)));
                    }
                    foreach (byte[] dataArr in eventsArrs)
                    {
                        byte[] eventData = dataArr;
                        // The checksum covers the stored record's ereignisSize - 4 bytes, starting
                        // at offset 0.
                        if (Sylelia.Utils.CheckChecksumCC(0, (uint) (Marshal.SizeOf(typeof(IntelHexComm.Structures.Ereignis)) - 4), eventData))
                        {
                            IntelHexComm.Structures.Ereignis ereignis;
                            List<byte> dataList = Enumerable.ToList<byte>(eventData);
                            // Four zero bytes are prepended to restore the full structure size, so
                            // the record can be marshalled and its flag read.
                            dataList.InsertRange(0, BitConverter.GetBytes(0));
                            eventData = dataList.ToArray();
                            IntPtr ptr = Marshal.AllocCoTaskMem((int) ereignisSize);
                            Marshal.Copy(eventData, 0, ptr, (int) ereignisSize);
                            ereignis = (IntelHexComm.Structures.Ereignis) Marshal.PtrToStructure(ptr, typeof(IntelHexComm.Structures.Ereignis));
                            Marshal.FreeCoTaskMem(ptr);
                            // Only records flagged as an entry are kept; a single such record ends
                            // the retry loop for this block.
                            if (FunctionLibrary.IsSet<SYLELIA.NW.EREIGNIS_FLAG>(ereignis.Flag, SYLELIA.NW.EREIGNIS_FLAG.EREIGNIS_EINTRAG))
                            {
                                if (readMore)
                                {
                                    readMore = false;
                                }
                                // The four leading placeholder bytes are replaced by the new
                                // running number, and the structure is marshalled again so the
                                // stored event carries that number.
                                this.EMEMIndexAct = this.EMEMIndexAct + 1;
                                dataList = Enumerable.ToList<byte>(eventData);
                                dataList.RemoveRange(0, 4);
                                dataList.InsertRange(0, BitConverter.GetBytes(this.EMEMIndexAct));
                                eventData = dataList.ToArray();
                                ptr = Marshal.AllocCoTaskMem((int) ereignisSize);
                                Marshal.Copy(eventData, 0, ptr, (int) ereignisSize);
                                ereignis = (IntelHexComm.Structures.Ereignis) Marshal.PtrToStructure(ptr, typeof(IntelHexComm.Structures.Ereignis));
                                Marshal.FreeCoTaskMem(ptr);
                                // Inserting at index 0 places events read later before those read
                                // earlier.
                                this.EventList.Insert(0, ereignis);
                            }
                            else
                            {
                                this.FireTransferFailed(
                                    m_mainWindow.Translate(string.Format("Fehler beim Laden der Ereignis-Datei ({0}", this.EMEMIndexAct)) + ")",
                                    true);
                            }
                        }
                        else
                        {
                            this.FireTransferFailed(
                                m_mainWindow.Translate(string.Format("Prüfsummenfehler bei Ereignis {0}", this.EMEMIndexAct)),
                                true);
                        }
                    }
                    // No record in the block was accepted: count a retry and read the same block
                    // again, or give up once three retries have been used.
                    if (readMore)
                    {
                        if (this._readRetryCount == 3)
                        {
                            return false;
                        }
                        this._readErrorCount += 1;
                        this._readRetryCount += 1;
                    }
                }
                else
                {
                    // A failed device read is reported and then retried under the same shared
                    // limit as a block without entries.
                    this.FireTransferFailed(m_mainWindow.Translate("Datei ist kein gültiger Datensatz."), true);
                    readMore = true;
                    if (this._readRetryCount == 3)
                    {
                        return false;
                    }
                    this._readErrorCount += 1;
                    this._readRetryCount += 1;
                }
            }
            while (readMore);
        }
        // Both counters grow together, so any retry during the call triggers this summary;
        // clearing them lets the next ReadAsm call start with a full retry allowance.
        if (bToHeader && (this._readErrorCount > 0))
        {
            this.FireTransferFailed(
                m_mainWindow.Translate(string.Format("Fehlerhaftes Ereignis gefunden. Aktuelle Anzahl gültiger Ereignisse: {0}", this.EMEMIndexAct)),
                true);
            this._readErrorCount = 0;
            this._readRetryCount = 0;
        }
        return true;
    }
}
}

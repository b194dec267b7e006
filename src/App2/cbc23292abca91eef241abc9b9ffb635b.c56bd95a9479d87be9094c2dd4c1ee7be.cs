using IntelHexCodec;
using IntelHexComm;
using AlneZo.Transfer;
using IntelHexComm.Structures;
using System.Windows.Threading;
using System.IO;
using Sylelia;
using OneU3Prog;
namespace App2
{
    /// <summary>
    /// Background job that reads the diagnostic memory area: pointer table, flash pointer block,
    /// area header, then the event records the header describes.
    /// </summary>
    class DmemTransfer : IntelHexComm.BaseTransfer
    {
        public DmemTransfer(DispatcherObject sender, Stream stream, MainWindow mainWindow)
            : base(new IhexCodec(new Encoder(), new Decoder()), sender, stream, mainWindow) { }

        /// <summary>
        /// Each step runs only if the one before succeeded; the first failure is reported and no
        /// later step runs. The two calls after the if-chain always run, on success or failure.
        /// </summary>
        protected override void DoWork(System.ComponentModel.DoWorkEventArgs e)
        {
            TransferHelper transferHelper = Holder033.Invoke(this);

            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5832), InstanceHolder58.Invoke());

            bool intelHexLoadOK;
            PointerList_Basis ReadPointer = default(PointerList_Basis);
            // ReadPointer is reset first so it holds a defined state even though AmberIsle
            // overwrites it through its out parameter.
            PointerListResetter.ResetPointerList(ref ReadPointer);

            if ((Journal.Execute(transferHelper, (byte)BinaryResources.ReadInt32(5836))))
            {
                if ((Sentinel4.Execute(transferHelper)))
                {
                    // Lese Pointer-Struktur
                    if ((AmberIsle.Execute(transferHelper, out ReadPointer, out intelHexLoadOK)))
                    {
                        InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5840), LumenDelta.Execute(this.m_mainWindow, StaticHolder46.Invoke()));

                        // Lese ZDRead FLASH
                        PointerList_Basis_FLASH flashPtrZDRead;
                        // The flash pointer block is read at ZDReadAdr, so the pointer table must
                        // be read first.
                        if ((FlashPointerReader.Execute(transferHelper, out flashPtrZDRead, (int)ReadPointer.ZDReadAdr)))
                        {
                            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5844), LumenDelta.Execute(this.m_mainWindow, Holder140.Invoke()));

                            int readBytes;
                            byte[] byCorrBufferComplete;
                            // Only enough bytes for the DMEM header are read here; its size comes
                            // from the DMEM type, not from the device.
                            uint readByteCount = (uint)LumenHolder.Invoke(Sentinel29.Invoke(DMEMTypeHandleProvider.GetDMEMTypeHandle()));

                            // Lese DM Bereich im ZDRead
                            if ((CobaltRodHolder.Execute(transferHelper, ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetDMEM, readByteCount, (byte)BinaryResources.ReadInt32(5848), out byCorrBufferComplete, out readBytes)))
                            {
                                // The header tells how many event records follow and how large
                                // each one is.
                                DMEM dmemHeader = Sylelia.Utils.buffer_to_struct<DMEM>(byCorrBufferComplete);
                                // Event area size is record size times record count, e.g. 16 bytes
                                // per event and 20 events give 320 bytes. A count of zero gives an
                                // empty buffer.
                                int eventBytes = dmemHeader.ByteProEvent * dmemHeader.CountEvent;
                                byte[] additionalBuffer = ByteArrayAllocCache.NewByteArray(eventBytes);

                                // Events are read from the same start address as the header, so
                                // the buffer size comes from the header just parsed.
                                if ((Holder1183.Execute(transferHelper, ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetDMEM, ReadPointer.KDWriteSel, additionalBuffer, out readBytes)))
                                {
                                    bool ExcludeDiagnostic = EmberBeacon.Execute(transferHelper);
                                    Holder0783.Invoke(BinaryResources.ReadInt32(5852));
                                }
                                else
                                {
                                    // Each failure branch reports its own message text, so the
                                    // main window can tell which step failed.
                                    Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, Sentinel130.Invoke()), BinaryResources.ReadInt32(5856) != 0);
                                }
                            }
                            else
                            {
                                Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, NoDataTextKey.Invoke()), BinaryResources.ReadInt32(5860) != 0);
                            }
                        }
                        else
                        {
                            Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, StatusReporter.Invoke()), BinaryResources.ReadInt32(5864) != 0);
                        }
                    }
                    else
                    {
                        Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, JuryHolder.Invoke()), BinaryResources.ReadInt32(5868) != 0);
                    }
                }
                else
                {
                    Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, Sentinel142.Invoke()), BinaryResources.ReadInt32(5872) != 0);
                }
            }
            else
            {
                Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, Holder1194.Invoke()), BinaryResources.ReadInt32(5876) != 0);
            }

            // Runs after every branch, so the final progress report is sent even when a step
            // failed.
            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5880), PrairieHolder.Invoke());

            // Completion is signalled last, after the final progress report.
            Sentinel90.Invoke(this, BinaryResources.ReadInt32(5884));
        }
    }
}

using System.IO;
using System.Windows.Threading;
using IntelHexCodec;
using IntelHexComm;
using AlneZo.Transfer;
using IntelHexComm.Structures;
using Sylelia;
using OneU3Prog;
namespace App2
{
    /// <summary>
    /// Background job for the event memory area; it follows the same steps as the diagnostic job
    /// but uses the EMEM offset and header type.
    /// </summary>
    class EmemTransfer : IntelHexComm.BaseTransfer
    {
        public EmemTransfer(DispatcherObject sender, Stream stream, MainWindow mainWindow)
            : base(new IhexCodec(new Encoder(), new Decoder()), sender, stream, mainWindow) { }

        /// <summary>
        /// Steps are nested so that one failure stops every later read; the final progress call and
        /// the completion signal run on every path.
        /// </summary>
        protected override void DoWork(System.ComponentModel.DoWorkEventArgs e)
        {
            TransferHelper transferHelper = Holder033.Invoke(this);

            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5888), InstanceHolder06.Invoke());

            bool intelHexLoadOK;
            PointerList_Basis ReadPointer = default(PointerList_Basis);
            // Resetting gives ReadPointer a defined state before the out call fills it.
            PointerListResetter.ResetPointerList(ref ReadPointer);

            if ((Journal.Execute(transferHelper, (byte)BinaryResources.ReadInt32(5892))))
            {
                if ((Sentinel4.Execute(transferHelper)))
                {
                    // Lese Pointer-Struktur
                    if ((AmberIsle.Execute(transferHelper, out ReadPointer, out intelHexLoadOK)))
                    {
                        InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5896), LumenDelta.Execute(this.m_mainWindow, StaticHolder46.Invoke()));

                        // Lese ZDRead FLASH
                        PointerList_Basis_FLASH flashPtrZDRead;
                        // Needs ZDReadAdr from the pointer table, so this must follow the pointer
                        // read.
                        if ((FlashPointerReader.Execute(transferHelper, out flashPtrZDRead, (int)ReadPointer.ZDReadAdr)))
                        {
                            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5900), LumenDelta.Execute(this.m_mainWindow, Holder140.Invoke()));

                            int readBytes;
                            byte[] byCorrBufferComplete;
                            // Reads only the size of the EMEM header struct; the number of event
                            // records is not known until this header is parsed.
                            uint readByteCount = (uint)LumenHolder.Invoke(Sentinel29.Invoke(EMEMTypeHandleProvider.GetEMEMTypeHandle()));

                            // Lese EM Bereich im ZDRead (associated event memory)
                            if ((CobaltRodHolder.Execute(transferHelper, ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetEMEM, readByteCount, (byte)BinaryResources.ReadInt32(5904), out byCorrBufferComplete, out readBytes)))
                            {
                                // The parsed header gives the record size and record count used to
                                // size the event read.
                                EMEM ememHeader = Sylelia.Utils.buffer_to_struct<EMEM>(byCorrBufferComplete);
                                // For example, 8 bytes per event and 50 events need a 400-byte
                                // buffer; a count of zero yields an empty buffer.
                                int eventBytes = ememHeader.ByteProEvent * ememHeader.CountEvent;
                                byte[] additionalBuffer = ByteArrayAllocCache.NewByteArray(eventBytes);

                                // Uses the same address as the header read together with
                                // KDWriteSel from the pointer table.
                                if ((Holder1183.Execute(transferHelper, ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetEMEM, ReadPointer.KDWriteSel, additionalBuffer, out readBytes)))
                                {
                                    bool ExcludeDiagnostic = EmberBeacon.Execute(transferHelper);
                                    Holder0783.Invoke(BinaryResources.ReadInt32(5908));
                                }
                                else
                                {
                                    // Failure messages differ per step so the user can see where
                                    // the transfer stopped.
                                    Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, Sentinel130.Invoke()), BinaryResources.ReadInt32(5912) != 0);
                                }
                            }
                            else
                            {
                                Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, NoDataTextKey.Invoke()), BinaryResources.ReadInt32(5916) != 0);
                            }
                        }
                        else
                        {
                            Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, StatusReporter.Invoke()), BinaryResources.ReadInt32(5920) != 0);
                        }
                    }
                    else
                    {
                        Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, JuryHolder.Invoke()), BinaryResources.ReadInt32(5924) != 0);
                    }
                }
                else
                {
                    Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, Sentinel142.Invoke()), BinaryResources.ReadInt32(5928) != 0);
                }
            }
            else
            {
                Holder0274.Invoke(this, LumenDelta.Execute(this.m_mainWindow, Holder1194.Invoke()), BinaryResources.ReadInt32(5932) != 0);
            }

            // Unlike the diagnostic job, this job's final progress text comes from StaticHolder63;
            // it is sent on every path.
            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(5936), StaticHolder63.Invoke());

            // The completion signal is sent last, after the final progress report.
            Sentinel90.Invoke(this, BinaryResources.ReadInt32(5940));
        }
    }
}

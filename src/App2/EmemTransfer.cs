/*
 * Empties the EMEM event-record area of the device using the same step chain as the DMEM job, on
 * the background worker that the base transfer drives. The job selects the device, starts
 * communication, reads the basis pointer list and then the flash pointer list at ZDReadAdr, reads
 * the EMEM header at ZDReadAdr plus OffsetEMEM, and overwrites the records that header describes
 * with zeros. User-facing texts after the first one go through MainWindow.Translate.
 */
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
    /// Has no fields of its own and gets all its device access through the TransferHelper supplied
    /// by the base class.
    /// </summary>
    class EmemTransfer : IntelHexComm.BaseTransfer
    {
        /// <summary>
        /// Each instance builds a separate codec, so two jobs do not share encoder or decoder
        /// state.
        /// </summary>
        public EmemTransfer(DispatcherObject sender, Stream stream, MainWindow mainWindow)
            : base(new IhexCodec(new Encoder(), new Decoder()), sender, stream, mainWindow) { }

        protected override void DoWork(System.ComponentModel.DoWorkEventArgs e)
        {
            TransferHelper transferHelper = this.TransferHelper;

            FireTransferProgress(BinaryResources.ReadInt32(5888), OneU3Prog.Properties.Resources.StartCommunicationDeleteEMEM);

            bool intelHexLoadOK;
            PointerList_Basis ReadPointer = default(PointerList_Basis);
            // Init sets a defined value before the out call replaces it, so ReadPointer is never
            // read uninitialised.
            ReadPointer.Init();

            if ((transferHelper.SwitchToDevice((byte)BinaryResources.ReadInt32(5892))))
            {
                // Open: StartupCommunication is taken as the start command.
                if ((transferHelper.StartupCommunication()))
                {
                    // Lese Pointer-Struktur
                    if ((transferHelper.ReadPtrList_Basis(out ReadPointer, out intelHexLoadOK)))
                    {
                        FireTransferProgress(BinaryResources.ReadInt32(5896), this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo));

                        // Lese ZDRead FLASH
                        PointerList_Basis_FLASH flashPtrZDRead;
                        // OffsetEMEM comes from this flash list and is added to ZDReadAdr below,
                        // so this read must succeed before any EMEM address can be formed.
                        if ((transferHelper.ReadPtrList_Basis_FLASH(out flashPtrZDRead, (int)ReadPointer.ZDReadAdr)))
                        {
                            FireTransferProgress(BinaryResources.ReadInt32(5900), this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo));

                            int readBytes;
                            byte[] byCorrBufferComplete;
                            // The request size is the marshalled EMEM header size, which covers
                            // the header fields but not the records.
                            uint readByteCount = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(EMEM));

                            // Lese EM Bereich im ZDRead (associated event memory)
                            if ((transferHelper.ReceiveData(ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetEMEM, readByteCount, (byte)BinaryResources.ReadInt32(5904), out byCorrBufferComplete, out readBytes)))
                            {
                                EMEM ememHeader = Sylelia.Utils.buffer_to_struct<EMEM>(byCorrBufferComplete);
                                // For example, ByteProEvent 8 and CountEvent 250 give 2000 bytes.
                                // The new array is zero-filled, and those zeros are the data
                                // written to the device.
                                int eventBytes = ememHeader.ByteProEvent * ememHeader.CountEvent;
                                byte[] additionalBuffer = new byte[eventBytes];

                                // The zeros go to the same address the header was read from, and
                                // KDWriteSel from the basis pointer list is passed with the write.
                                if ((transferHelper.SendData(ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetEMEM, ReadPointer.KDWriteSel, additionalBuffer, out readBytes)))
                                {
                                    // Open: SendApplicationCommand_Basis is taken as the switch back to the application.
                                    bool ExcludeDiagnostic = transferHelper.SendApplicationCommand_Basis();
                                    // The delay value comes from a separate resource offset and is
                                    // not shared with the DMEM job.
                                    System.Threading.Thread.Sleep(BinaryResources.ReadInt32(5908));
                                }
                                else
                                {
                                    // A failed write skips the application command and the delay,
                                    // so control goes straight to the end progress report.
                                    FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.Send_Error), BinaryResources.ReadInt32(5912) != 0);
                                }
                            }
                            else
                            {
                                FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadOut_Error), BinaryResources.ReadInt32(5916) != 0);
                            }
                        }
                        else
                        {
                            FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo_Error), BinaryResources.ReadInt32(5920) != 0);
                        }
                    }
                    else
                    {
                        FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo_Error), BinaryResources.ReadInt32(5924) != 0);
                    }
                }
                else
                {
                    FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ErrorSendSOC), BinaryResources.ReadInt32(5928) != 0);
                }
            }
            else
            {
                FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.SwitchTo_Error), BinaryResources.ReadInt32(5932) != 0);
            }

            // Unlike the diagnostic job, this job's final progress text is the EMEM-delete one;
            // it is sent on every path.
            FireTransferProgress(BinaryResources.ReadInt32(5936), OneU3Prog.Properties.Resources.EndCommunicationDeleteEMEM);

            // The value passed here is read from its own resource offset, like every other
            // progress and failure value in this job.
            FireTransferSuccess(BinaryResources.ReadInt32(5940));
        }
    }
}

/*
 * Clears one memory area of the connected device over an Intel-HEX link as a chain of blocking
 * steps on the base transfer's background worker. Each step is a TransferHelper call that returns
 * a bool, and the next step runs only when it is true: select the device, start communication,
 * read the basis pointer list, read the flash pointer list at ZDReadAdr, read the DMEM header,
 * write zeros, then send the application command and wait. The first false result reports its own
 * translated error and skips the remaining steps. The end progress call after the chain runs
 * whichever way the chain ends.
 */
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
    /// Background job that clears the diagnostic memory area: pointer table, flash pointer block,
    /// area header, then zeros written over the event records the header describes.
    /// </summary>
    class DmemTransfer : IntelHexComm.BaseTransfer
    {
        /// <summary>
        /// A new IhexCodec with its own Encoder and Decoder is built for every instance and passed
        /// to the base class along with the dispatcher sender, the stream and the window used for
        /// translation.
        /// </summary>
        public DmemTransfer(DispatcherObject sender, Stream stream, MainWindow mainWindow)
            : base(new IhexCodec(new Encoder(), new Decoder()), sender, stream, mainWindow) { }

        /// <summary>
        /// Runs on the worker thread and reports only through the Fire methods. Progress numbers
        /// and the boolean passed with each failure come from BinaryResources at fixed offsets, and
        /// the failure boolean is true for any nonzero value.
        /// </summary>
        protected override void DoWork(System.ComponentModel.DoWorkEventArgs e)
        {
            TransferHelper transferHelper = this.TransferHelper;

            FireTransferProgress(BinaryResources.ReadInt32(5832), OneU3Prog.Properties.Resources.StartCommunicationDMEM);

            bool intelHexLoadOK;
            PointerList_Basis ReadPointer = default(PointerList_Basis);
            // ReadPointer is reset first so it holds a defined state even though ReadPtrList_Basis
            // overwrites it through its out parameter.
            ReadPointer.Init();

            if ((transferHelper.SwitchToDevice((byte)BinaryResources.ReadInt32(5836))))
            {
                // Open: StartupCommunication is taken as the start command.
                if ((transferHelper.StartupCommunication()))
                {
                    // Lese Pointer-Struktur
                    if ((transferHelper.ReadPtrList_Basis(out ReadPointer, out intelHexLoadOK)))
                    {
                        FireTransferProgress(BinaryResources.ReadInt32(5840), this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo));

                        // Lese ZDRead FLASH
                        PointerList_Basis_FLASH flashPtrZDRead;
                        // ZDReadAdr from the basis pointer list is the base address here, and the
                        // flash list read at that address supplies OffsetDMEM, which is relative
                        // to it.
                        if ((transferHelper.ReadPtrList_Basis_FLASH(out flashPtrZDRead, (int)ReadPointer.ZDReadAdr)))
                        {
                            FireTransferProgress(BinaryResources.ReadInt32(5844), this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo));

                            int readBytes;
                            byte[] byCorrBufferComplete;
                            // Only the marshalled size of DMEM is requested, so this read fetches
                            // the header alone and not the event records behind it.
                            uint readByteCount = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(DMEM));

                            // Lese DM Bereich im ZDRead
                            if ((transferHelper.ReceiveData(ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetDMEM, readByteCount, (byte)BinaryResources.ReadInt32(5848), out byCorrBufferComplete, out readBytes)))
                            {
                                // The received bytes are mapped onto DMEM, so the header layout
                                // must match the device's byte order and field packing.
                                DMEM dmemHeader = Sylelia.Utils.buffer_to_struct<DMEM>(byCorrBufferComplete);
                                // The record area size is the product of the two header fields.
                                // For example, 16 bytes per event and 100 events give 1600 zero
                                // bytes, and a count of 0 gives an empty buffer.
                                int eventBytes = dmemHeader.ByteProEvent * dmemHeader.CountEvent;
                                byte[] additionalBuffer = new byte[eventBytes];

                                // Zeros are written from the same start address as the header, so
                                // the buffer size comes from the header just parsed.
                                if ((transferHelper.SendData(ReadPointer.ZDReadAdr + flashPtrZDRead.OffsetDMEM, ReadPointer.KDWriteSel, additionalBuffer, out readBytes)))
                                {
                                    // Open: SendApplicationCommand_Basis is taken as the switch back to the application.
                                    bool ExcludeDiagnostic = transferHelper.SendApplicationCommand_Basis();
                                    // Thread.Sleep takes milliseconds. This blocks only the worker
                                    // thread, so the end progress report is delayed until the
                                    // device has had this time after the application command.
                                    System.Threading.Thread.Sleep(BinaryResources.ReadInt32(5852));
                                }
                                else
                                {
                                    // Every else branch in this chain reports one failure with its
                                    // own message text and does not run any later device step.
                                    FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.Send_Error), BinaryResources.ReadInt32(5856) != 0);
                                }
                            }
                            else
                            {
                                FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadOut_Error), BinaryResources.ReadInt32(5860) != 0);
                            }
                        }
                        else
                        {
                            FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo_Error), BinaryResources.ReadInt32(5864) != 0);
                        }
                    }
                    else
                    {
                        FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo_Error), BinaryResources.ReadInt32(5868) != 0);
                    }
                }
                else
                {
                    FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.ErrorSendSOC), BinaryResources.ReadInt32(5872) != 0);
                }
            }
            else
            {
                FireTransferFailed(this.m_mainWindow.Translate(OneU3Prog.Properties.Resources.SwitchTo_Error), BinaryResources.ReadInt32(5876) != 0);
            }

            // Reached on every path, both after a completed write and after any of the failures
            // above.
            FireTransferProgress(BinaryResources.ReadInt32(5880), OneU3Prog.Properties.Resources.EndCommunicationDMEM);

            FireTransferSuccess(BinaryResources.ReadInt32(5884));
        }
    }
}

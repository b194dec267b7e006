/*
 * Reads a device's state block over a stream through an Intel HEX codec and stores one record per
 * device in two lists. DoWork runs a fixed chain: switch to the target device, start
 * communication, read the base pointer list, read the flash pointer list at the address it gives,
 * read a DEVSTATE header, then read one record per device counted by that header. Each step runs
 * only if the one before returned true, and the first step that returns false reports its own
 * failure message. Progress events are raised between the steps, and the closing progress and
 * success events follow the whole chain.
 */
using AlneZo;
using AlneZo.Transfer;
using IntelHexComm;
using IntelHexComm.Structures;
using Sylelia;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace App2
{
    class DeviceStateTransfer : BaseTransfer //Zielgeraet_auslesen
    {
        /// <summary>
        /// Each construction builds a new IhexCodec from a new encoder and decoder; the other
        /// arguments go to BaseTransfer unchanged.
        /// </summary>
        public DeviceStateTransfer // Konstruktor
            (DispatcherObject dispatcher,
            Stream stream,
            OneU3Prog.MainWindow mainWindow)
            : base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), dispatcher, stream, mainWindow)
        {
        }

        #region List

        /// <summary>
        /// Stays null until DoWork has read a DEVSTATE header, and is replaced by a new list at
        /// each such read, so callers see only the records from the latest read.
        /// </summary>
        private List<DeviceState> deviceStates;
        /// <summary>
        /// Dataliste
        /// </summary>
        public List<DeviceState> DeviceStates
        {
            get { return deviceStates; }
            set { deviceStates = value; }
        }

        /// <summary>
        /// Holds the same records as deviceStates, in the same order, each paired with its loop
        /// index converted to DEVIDX.
        /// </summary>
        private List<DeviceState_Master> masterStates;
        /// <summary>
        /// Dataliste
        /// </summary>
        public List<DeviceState_Master> MasterStates
        {
            get { return masterStates; }
            set { masterStates = value; }
        }

        #endregion

        protected override void DoWork(DoWorkEventArgs e)
        {
            var transferHelper = this.TransferHelper;

            FireTransferProgress(BinaryResources.ReadInt32(8240), OneU3Prog.Properties.Resources.StartCommunicationReadDevState);
            bool pointerValid;
            PointerList_Basis pointerList = default(PointerList_Basis);
            pointerList.Init();
            if (transferHelper.SwitchToDevice((byte)BinaryResources.ReadInt32(8244)))
            {
                // Open: StartupCommunication is taken as the start command.
                if (transferHelper.StartupCommunication())
                {
                    if (transferHelper.ReadPtrList_Basis(out pointerList, out pointerValid))
                    {
                        FireTransferProgress(BinaryResources.ReadInt32(8248), m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo));
                        PointerList_Basis_FLASH flashPointers;
                        if (transferHelper.ReadPtrList_Basis_FLASH(out flashPointers, (int)pointerList.ZDReadAdr))
                        {
                            FireTransferProgress(BinaryResources.ReadInt32(8252), m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo));
                            byte[] stateBuffer;
                            // Marshalled size of the header, used both as the length to read and
                            // as the gap before the first device record, so it must match the
                            // layout stored on the device.
                            uint devstateSize = (uint)Marshal.SizeOf(typeof(DEVSTATE));
                            int bytesRead;
                            // The header sits at ZDReadAdr plus OffsetDeviceState, both taken from
                            // the two pointer lists read above.
                            if (transferHelper.ReceiveData(pointerList.ZDReadAdr + flashPointers.OffsetDeviceState, devstateSize, (byte)BinaryResources.ReadInt32(8256), out stateBuffer, out bytesRead))
                            {
                                DEVSTATE devState = Sylelia.Utils.buffer_to_struct<IntelHexComm.Structures.DEVSTATE>(stateBuffer);
                                // Both lists are created only after the header has been read, so a
                                // failure in any earlier step leaves them as they were before the
                                // call.
                                DeviceStates = new List<DeviceState>();
                                MasterStates = new List<DeviceState_Master>();
                                uint deviceStateSize = (uint)Marshal.SizeOf(typeof(DeviceState));
                                FireTransferProgress(BinaryResources.ReadInt32(8260), m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadDevState));
                                for (int deviceIndex = BinaryResources.ReadInt32(8264); deviceIndex < devState.Devices; deviceIndex += BinaryResources.ReadInt32(8284))
                                {
                                    byte[] deviceBuffer;
                                    // Records follow the header back to back, ByteProDevice bytes
                                    // each; for example, with the header at 0x1000, a header size
                                    // of 8 and 16 bytes per device, index 2 is read from 0x1000 +
                                    // 8 + 32 = 0x1028.
                                    if (transferHelper.ReceiveData(pointerList.ZDReadAdr + flashPointers.OffsetDeviceState + devstateSize + (uint)(deviceIndex * (int)devState.ByteProDevice), devState.ByteProDevice, (byte)BinaryResources.ReadInt32(8268), out deviceBuffer, out bytesRead))
                                    {
                                        IntPtr nativeBuffer = Marshal.AllocHGlobal((int)deviceStateSize);
                                        // deviceBuffer must hold at least the offset plus
                                        // deviceStateSize bytes, or Marshal.Copy throws; when
                                        // ByteProDevice is larger than DeviceState, the extra
                                        // bytes are not used.
                                        Marshal.Copy(deviceBuffer, BinaryResources.ReadInt32(8272), nativeBuffer, (int)deviceStateSize);
                                        DeviceState deviceState = (DeviceState)Marshal.PtrToStructure(nativeBuffer, typeof(DeviceState));
                                        Marshal.FreeHGlobal(nativeBuffer);
                                        DeviceStates.Add(deviceState);
                                        List<DeviceState_Master> masterList = MasterStates;
                                        DeviceState_Master master = new DeviceState_Master();
                                        master.DeviceState = deviceState;
                                        // Enum.Parse accepts the numeric string and returns that
                                        // value even when DEVIDX has no name defined for it.
                                        master.DevIdx = (DEVIDX)Enum.Parse(typeof(DEVIDX), deviceIndex.ToString());
                                        masterList.Add(master);
                                        // The progress text is the resource string with a number
                                        // appended, and the joined string is then passed to
                                        // Translate as a whole.
                                        FireTransferProgress(BinaryResources.ReadInt32(8276), m_mainWindow.Translate(string.Concat(OneU3Prog.Properties.Resources.ReadDevStateItem, deviceIndex + BinaryResources.ReadInt32(8280))));
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadOut_Error), BinaryResources.ReadInt32(8288) != 0);
                                        // Stops at the first record that fails to arrive; records
                                        // read before it stay in both lists.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadOut_Error), BinaryResources.ReadInt32(8288) != 0);
                            }
                        }
                        else
                        {
                            FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo_Error), BinaryResources.ReadInt32(8292) != 0);
                        }
                    }
                    else
                    {
                        FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo_Error), BinaryResources.ReadInt32(8296) != 0);
                    }
                }
                else
                {
                    FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ErrorSendSOC), BinaryResources.ReadInt32(8300) != 0);
                }
            }
            else
            {
                FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.SwitchTo_Error), BinaryResources.ReadInt32(8304) != 0);
            }

            #region SendComFinished()
            // Runs once the nested chain has finished, whichever branch it took.
            FireTransferProgress(BinaryResources.ReadInt32(8308), OneU3Prog.Properties.Resources.EndCommunicationReadDevState);
            FireTransferSuccess(BinaryResources.ReadInt32(8312));
            #endregion
        }        
    }
}

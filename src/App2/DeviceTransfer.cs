/*
 * Reads one state organisation record from a connected device through a stream whose frames go
 * through an Intel HEX codec. DoWork runs a chain of steps: switch to the device, start
 * communication, read the base pointer list, read the flash pointer list at its ZDReadAdr, read a
 * STATE header at ZDReadAdr plus OffsetState, then reread ByteProDevice bytes there. The leading
 * StateOrg-sized part becomes a StateOrg; any extra bytes go to TailBytes with their device
 * address in SpezialZusStartAdress. A failed step reports through FireTransferFailed and skips
 * every later step.
 */
using AlneZo.Transfer;
using IntelHexComm;
using IntelHexComm.Structures;
using Sylelia;
using IntelHexCodec;
using OneU3Prog;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;

namespace App2
{
    class DeviceTransfer : BaseTransfer
    {
        /// <summary>
        /// Backing field for StateOrgs; null until the STATE header read succeeds, and DoWork adds
        /// at most one entry.
        /// </summary>
        List<IntelHexComm.Structures.StateOrg> stateOrgs;
        /// <summary>
        /// Stays null unless ByteProDevice exceeds the StateOrg size. With ByteProDevice 40 and a
        /// 32-byte StateOrg, it holds the last 8 bytes.
        /// </summary>
        public List<byte> TailBytes;
        /// <summary>
        /// Device address of the first TailBytes entry; stays 0 when no tail was read.
        /// </summary>
        uint spezialZusStartAdress = 0;

        /// <summary>
        /// The base class gets an IhexCodec built from a new Encoder and Decoder, so all stream
        /// traffic is encoded and decoded through it.
        /// </summary>
        public DeviceTransfer(DispatcherObject dispatcherObject, Stream stream, MainWindow mainWindow)
            : base(new IhexCodec(new Encoder(), new Decoder()),
                         dispatcherObject,
                         stream,
                         mainWindow)
        {
        }

        //Liste mit allen Zustandsorganisationen (evtl mehr als eine gefunden
        public List<IntelHexComm.Structures.StateOrg> StateOrgs
        {
            get
            {
                return stateOrgs;
            }

            set
            {
                stateOrgs = value;
            }
        }

        public uint SpezialZusStartAdress
        {
            get
            {
                return spezialZusStartAdress;
            }

            set
            {
                spezialZusStartAdress = value;
            }
        }

        /// <summary>
        /// Each step runs only if the one before it succeeded, so one failure report ends the read.
        /// </summary>
        protected override void DoWork(System.ComponentModel.DoWorkEventArgs e)
        {
            TransferHelper transferHelper = this.TransferHelper;
            FireTransferProgress(BinaryResources.ReadInt32(9180), string.Empty);
            PointerList_Basis pointerList;
            StateOrg stateOrg = new StateOrg();
            if (transferHelper.SwitchToDevice((byte)BinaryResources.ReadInt32(9184)))
            {
                if (transferHelper.StartupCommunication())
                {
                    bool haseAlreadySearched;
                    // ZDReadAdr from this list is the base address for every later read.
                    if (transferHelper.ReadPtrList_Basis(out pointerList, out haseAlreadySearched))
                    {
                        FireTransferProgress(BinaryResources.ReadInt32(9188), m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo));
                        PointerList_Basis_FLASH points_FLASH;
                        if (transferHelper.ReadPtrList_Basis_FLASH(out points_FLASH, (int)pointerList.ZDReadAdr))
                        {
                            FireTransferProgress(BinaryResources.ReadInt32(9192), m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo));
                            byte[] stateOrgArr;
                            // Only the STATE header's marshaled size is fetched first, to learn
                            // ByteProDevice before the full read.
                            uint size_frame = (uint)Marshal.SizeOf(typeof(STATE));
                            int errorNummer;
                            
                            // Address example: ZDReadAdr 0x1000 and OffsetState 0x20 give 0x1020.
                            if (transferHelper.ReceiveData(pointerList.ZDReadAdr + points_FLASH.OffsetState, size_frame, (byte)BinaryResources.ReadInt32(9196), out stateOrgArr, out errorNummer))
                            {
                                STATE state = Utils.buffer_to_struct<IntelHexComm.Structures.STATE>(stateOrgArr);
                                // anzahl is the marshaled byte size of StateOrg, used for both the
                                // copy length and the tail split.
                                uint anzahl = (uint)Marshal.SizeOf(typeof(StateOrg));
                                FireTransferProgress(BinaryResources.ReadInt32(9200), m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadState));
                                // Replaces any list from an earlier run before the new record is
                                // read.
                                StateOrgs = new List<StateOrg>();

                                byte[] stateOrg2Block;
                                // Rereads from the same address, so the block starts where the
                                // STATE header did.
                                if (transferHelper.ReceiveData(pointerList.ZDReadAdr + points_FLASH.OffsetState, state.ByteProDevice,
                                                        (byte)BinaryResources.ReadInt32(9204), out stateOrg2Block, out errorNummer))
                                {
                                    //2 Bock ----
                                    //erzeugte neuer künstlicher Block, er wird später freigegeben
                                    IntPtr ptrState = Marshal.AllocHGlobal((int)anzahl);
                                    // The block must hold the start offset plus anzahl bytes, or
                                    // Marshal.Copy throws ArgumentOutOfRangeException.
                                    Marshal.Copy(stateOrg2Block, BinaryResources.ReadInt32(9208), ptrState, (int)anzahl);
                                    // PtrToStructure builds a managed copy, so freeing the buffer
                                    // right after does not affect stateOrg.
                                    stateOrg = (StateOrg)Marshal.PtrToStructure(ptrState, typeof(StateOrg));

                                    // Without this free, every run would leak anzahl bytes of
                                    // unmanaged memory.
                                    Marshal.FreeHGlobal(ptrState);
                                    if (state.ByteProDevice > anzahl)
                                    {
                                        TailBytes = new List<byte>();
                                        TailBytes = stateOrg2Block.ToList().Skip((int)anzahl).ToList();
                                        // Example: 0x1000 + 0x20 + 0x30 gives 0x1050, the device
                                        // address of TailBytes[0].
                                        SpezialZusStartAdress = pointerList.ZDReadAdr + points_FLASH.OffsetState + anzahl;
                                    }
                                    StateOrgs.Add(stateOrg);
                                }
                                else
                                    FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadOut_Error), BinaryResources.ReadInt32(9212) != 0);
                            }
                            else
                                FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadOut_Error), BinaryResources.ReadInt32(9212) != 0);
                        }
                        else
                            FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo_Error), BinaryResources.ReadInt32(9216) != 0);
                    }
                    else
                        FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo_Error), BinaryResources.ReadInt32(9220) != 0);
                }
                else
                    FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.ErrorSendSOC), BinaryResources.ReadInt32(9224) != 0);
            }
            else
                FireTransferFailed(m_mainWindow.Translate(OneU3Prog.Properties.Resources.SwitchTo_Error), BinaryResources.ReadInt32(9228) != 0);
            // Reached on every path, including after FireTransferFailed.
            FireTransferProgress(BinaryResources.ReadInt32(9232), OneU3Prog.Properties.Resources.EndCommunicationReadState);
            FireTransferSuccess(BinaryResources.ReadInt32(9236));
        }
    }
}

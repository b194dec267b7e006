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

namespace App2
{
    class DeviceStateTransfer : BaseTransfer //Zielgeraet_auslesen
    {
        public DeviceStateTransfer // Konstruktor
            (DispatcherObject dispatcher,
            Stream stream,
            OneU3Prog.MainWindow mainWindow)
            : base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), dispatcher, stream, mainWindow)
        {
        }

        #region List

        private List<DeviceState> deviceStates;
        /// <summary>
        /// Dataliste
        /// </summary>
        public List<DeviceState> DeviceStates
        {
            get { return deviceStates; }
            set { deviceStates = value; }
        }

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
            var transferHelper = Holder033.Invoke(this);

            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(8240), StaticHolder122.Invoke());
            bool pointerValid;
            PointerList_Basis pointerList = default(PointerList_Basis);
            PointerListResetter.ResetPointerList(ref pointerList);
            // Each step runs only if the one before it succeeded, and a failure shows the message
            // for that step alone. No later step is attempted after a failure.
            if (Journal.Execute(transferHelper, (byte)BinaryResources.ReadInt32(8244)))
            {
                if (Sentinel4.Execute(transferHelper))
                {
                    if (AmberIsle.Execute(transferHelper, out pointerList, out pointerValid))
                    {
                        InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(8248), LumenDelta.Execute(m_mainWindow, StaticHolder46.Invoke()));
                        PointerList_Basis_FLASH flashPointers;
                        // Flash offsets are looked up from ZDReadAdr of the pointer list, so this
                        // step depends on the list filled by the previous read.
                        if (FlashPointerReader.Execute(transferHelper, out flashPointers, (int)pointerList.ZDReadAdr))
                        {
                            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(8252), LumenDelta.Execute(m_mainWindow, Holder140.Invoke()));
                            byte[] stateBuffer;
                            uint devstateSize = (uint)LumenHolder.Invoke(Sentinel29.Invoke(DevstateTypeCache.HandleOfDevstate()));
                            int bytesRead;
                            if (CobaltRodHolder.Execute(transferHelper, pointerList.ZDReadAdr + flashPointers.OffsetDeviceState, devstateSize, (byte)BinaryResources.ReadInt32(8256), out stateBuffer, out bytesRead))
                            {
                                DEVSTATE devState = Sylelia.Utils.buffer_to_struct<IntelHexComm.Structures.DEVSTATE>(stateBuffer);
                                // Both lists are replaced only once the header has been read, so
                                // after an earlier failure they keep whatever they held before.
                                DeviceStates = InstanceHolder642.Invoke();
                                MasterStates = Bobbin.Invoke();
                                uint deviceStateSize = (uint)LumenHolder.Invoke(Sentinel29.Invoke(DeviceStateTypeCache.HandleOfDeviceState()));
                                InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(8260), LumenDelta.Execute(m_mainWindow, StaticHolder64.Invoke()));
                                // The loop bound comes from the Devices count in the header just
                                // read, so a header with Devices of zero yields empty lists and no
                                // further reads.
                                for (int deviceIndex = BinaryResources.ReadInt32(8264); deviceIndex < devState.Devices; deviceIndex += BinaryResources.ReadInt32(8284))
                                {
                                    byte[] deviceBuffer;
                                    // Record i is read from base + OffsetDeviceState +
                                    // devstateSize + i * ByteProDevice, so the device records
                                    // start directly behind the DEVSTATE header. Example: with a
                                    // header size of 16 and ByteProDevice 40, index 2 starts 96
                                    // bytes past OffsetDeviceState.
                                    if (CobaltRodHolder.Execute(transferHelper, pointerList.ZDReadAdr + flashPointers.OffsetDeviceState + devstateSize + (uint)(deviceIndex * (int)devState.ByteProDevice), devState.ByteProDevice, (byte)BinaryResources.ReadInt32(8268), out deviceBuffer, out bytesRead))
                                    {
                                        // The record is copied into unmanaged memory only long
                                        // enough to marshal it into a DeviceState, so
                                        // deviceStateSize must not exceed the length of
                                        // deviceBuffer.
                                        IntPtr nativeBuffer = Holder0784.Invoke((int)deviceStateSize);
                                        Lantern.Invoke(deviceBuffer, BinaryResources.ReadInt32(8272), nativeBuffer, (int)deviceStateSize);
                                        DeviceState deviceState = DeviceStateCache.CastToDeviceState(Sentinel76.Invoke(nativeBuffer, Sentinel29.Invoke(DeviceStateTypeCache.HandleOfDeviceState())));
                                        // The native buffer is released right after marshalling
                                        // and before the lists are touched, so it is not kept
                                        // across iterations.
                                        Tapestry.Invoke(nativeBuffer);
                                        InstanceHolder453.Execute(DeviceStates, deviceState);
                                        List<DeviceState_Master> masterList = MasterStates;
                                        DeviceState_Master master = TimberHolder.Invoke();
                                        Holder1273.Execute(master, deviceState);
                                        // The master entry carries the loop index as its device
                                        // index, which keeps it paired with the DeviceState added
                                        // just before it.
                                        MasterDevidxSetter.Execute(master, DevIdxCaster.UnboxDevIdx(StaticHolder84.Invoke(Sentinel29.Invoke(DevidxTypeCache.HandleOfDevidx()), Holder0604.Invoke(ref deviceIndex))));
                                        Sentinel119.Execute(masterList, master);
                                        InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(8276), LumenDelta.Execute(m_mainWindow, Sentinel87.Invoke(XenonHolder.Invoke(), deviceIndex + BinaryResources.ReadInt32(8280))));
                                    }
                                }
                            }
                            else
                            {
                                Holder0274.Invoke(this, LumenDelta.Execute(m_mainWindow, NoDataTextKey.Invoke()), BinaryResources.ReadInt32(8288) != 0);
                            }
                        }
                        else
                        {
                            Holder0274.Invoke(this, LumenDelta.Execute(m_mainWindow, StatusReporter.Invoke()), BinaryResources.ReadInt32(8292) != 0);
                        }
                    }
                    else
                    {
                        Holder0274.Invoke(this, LumenDelta.Execute(m_mainWindow, JuryHolder.Invoke()), BinaryResources.ReadInt32(8296) != 0);
                    }
                }
                else
                {
                    Holder0274.Invoke(this, LumenDelta.Execute(m_mainWindow, Sentinel142.Invoke()), BinaryResources.ReadInt32(8300) != 0);
                }
            }
            else
            {
                Holder0274.Invoke(this, LumenDelta.Execute(m_mainWindow, Holder1194.Invoke()), BinaryResources.ReadInt32(8304) != 0);
            }

            #region SendComFinished()
            // These closing calls run on every path, whether a step failed or all succeeded.
            InstanceHolder473.Invoke(this, BinaryResources.ReadInt32(8308), WoldHolder.Invoke());
            Sentinel90.Invoke(this, BinaryResources.ReadInt32(8312));
            #endregion
        }        
    }
}

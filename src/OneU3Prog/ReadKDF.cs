using AlneZo.Transfer;
using Ihex.Utils;
using Sylelia;
using IntelHexCodec;
using IntelHexComm.Structures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Threading;

namespace OneU3Prog
{
    /// <summary>
    /// Reads the KDF block of one device over the given stream in a background worker. The result
    /// goes to KdfData, and progress and errors go to the main window through Invoke.
    /// </summary>
    public class ReadKDF : IntelHexComm.BaseTransfer
    {
        private byte[] m_kdfData;
        private readonly byte m_deviceID;
        private bool m_result;

        /// <summary>
        /// The device ID chooses the read path. 0 is the Nw controller and 1 is Basis. Any other
        /// value only opens and closes the link.
        /// </summary>
        public ReadKDF(DispatcherObject _eventTarget, Stream _communicationStream, MainWindow _window, byte _deviceID)
            : base(new IhexCodec(new Encoder(), new Decoder()), _eventTarget, _communicationStream, _window)
        {
            m_deviceID = _deviceID;
        }

        public byte[] KdfData
        {
            get { return m_kdfData; }
        }

        public bool Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        /// <summary> 
        /// Function that performs the transfer within a thread
        /// </summary> 
        /// <param name="e">Arguments to this function have to be passed via e.Argument</param>
        protected override void DoWork(DoWorkEventArgs e)
        {
            TransferHelper transferHelper = new TransferHelper(this);

            // Stays CONTROL unless a ReadMemory call replaces it. The last value is reported at
            // the end of DoWork.
            int priority = Priorities.CONTROL;
            // Passes whether CONTROL equals DATA0. Every failure path below sets it back to false.
            setNoneedForComm(priority == Priorities.DATA0);

            // Only ID 0 gets the controller text. Every other ID, including unsupported ones, gets
            // the X10.U3 text.
            Invoke(this, 0, m_deviceID == 0 ? StringTableManager.KDF_AUSLESEN_IN_REGLER() : StringTableManager.KDF_AUSLESEN_10U3());

            if (!transferHelper.OpenLowLevelComm(m_deviceID))
            {
                Invoke(this, m_mainWindow.loadResourceString("ERROR_OPEN_COMM_PORT"), false);

                setNoneedForComm(false);
            }
            else if (!transferHelper.CheckAndSetUSBConnectionMode())
            {
                Invoke(this, m_mainWindow.loadResourceString(IntelHexComm.StringTableManager.LOGICAL_WRONG_DEVICE_TYPE), false);

                setNoneedForComm(false);
            }
            else
            {
                switch (m_deviceID)
                {
                    case (byte)KdfVariant.Nw: // Laden Regler
                        {
                            Invoke(this, (int)IntelHexComm.States.STATE_SET_BOOTMODE_NW, m_mainWindow.loadResourceString("STATUS_SET_BOOTMODE_IN_REGLER"));

                            PointerList_NW pointerList;
                            // The pointer list gives the address, header length and selector used
                            // by both reads below.
                            if (!transferHelper.GetPointerList_NW(out pointerList))
                            {
                                Invoke(this, m_mainWindow.loadResourceString("ERROR_GET_POINTER_LIST"), false);

                                setNoneedForComm(false);
                                break;
                            }

                            Invoke(this, (int)IntelHexComm.States.STATE_READ_KDF_IN_REGLER, m_mainWindow.loadResourceString("STATUS_READ_KDF_IN_REGLER"));

                            // The first read covers only the header. The checks run in order, so a
                            // null buffer is caught before All is called. An empty array also
                            // fails here, because All returns true for an empty sequence. A block
                            // where every byte is the empty-KDF byte is treated as unread.
                            if (!transferHelper.ReadMemory(pointerList.KDReadAdr, pointerList.KDHeaderLen, pointerList.KDReadSel, out m_kdfData, out priority)
                                || m_kdfData == null
                                || m_kdfData.All(b => b == IntelHexComm.Consts.EMPTY_KDF_DATA_BYTE)
                                || m_kdfData.Count() == 0)
                            {
                                Invoke(this, m_mainWindow.loadResourceString("ERROR_READ_KDF_IN_REGLER"), false);

                                setNoneedForComm(false);
                                break;
                            }

                            // The header struct is built from the start of the buffer. Its CRC
                            // must pass before any version field is trusted.
                            NW.HelpClass_NW.TKDHeader_NW icheader = Utils.buffer_to_struct<NW.HelpClass_NW.TKDHeader_NW>(m_kdfData);

                            string errorMsg;
                            // On failure, errorMsg holds a resource key, not a finished text.
                            if (!icheader.CalcCRC(m_kdfData, out errorMsg))
                            {
                                Invoke(this, m_mainWindow.loadResourceString(errorMsg), false);

                                setNoneedForComm(false);
                                break;
                            }

                            // The reference buffer holds only the rate value at the rate index,
                            // with every other byte zero. Its checksum is the value the header
                            // version is compared against.
                            byte[] bytes = TransferHelper.allocate_buffer(IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN);
                            bytes[IntelHexComm.Sizes.CHECK_VERSION_RATE] = (byte)IntelHexComm.Sizes.CHECK_VERSION_RATE_VALUE;
                            int calcChecksumRate = (int)TransferHelper.calculateChecksum(bytes, IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN);
                            // This buffer holds the header's R, X, Y and Z version bytes at their
                            // fixed positions. It is checksummed the same way as the reference
                            // buffer.
                            byte[] bytes2 = TransferHelper.allocate_buffer(IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN);
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_R] = icheader.VersionR;
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_X] = icheader.VersionX;
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_Y] = icheader.VersionY;
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_Z] = icheader.VersionZ;
                            int calcChecksum = (int)TransferHelper.calculateChecksum(bytes2, IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN);

                            // Das muss erst nach dem CheckCrc kommen
                            Invoke(this, (int)IntelHexComm.States.STATE_GET_KDF_RATE_VERSION, m_mainWindow.loadResourceString(string.Format(StringTableManager.STATUS_GET_KDF_RATE_VERSION(), bytes[IntelHexComm.Sizes.CHECK_VERSION_X], bytes[IntelHexComm.Sizes.CHECK_VERSION_Y], bytes[IntelHexComm.Sizes.CHECK_VERSION_Z], bytes[IntelHexComm.Sizes.CHECK_VERSION_R], StringTableManager.MAJOR_VERSION_USED())));
                            Invoke(this, (int)IntelHexComm.States.STATE_GET_KDF_RATE_VERSION, m_mainWindow.loadResourceString(string.Format(StringTableManager.STATUS_GET_KDF_RATE_VERSION(), icheader.VersionX, icheader.VersionY, icheader.VersionZ, icheader.VersionR, StringTableManager.MAJOR_VERSION_USED())));

                            // Higher, lower and equal each give their own state. None of them
                            // stops the full read below.
                            if (calcChecksum > calcChecksumRate)
                            {
                                Invoke(this, (int)IntelHexComm.States.STATE_READ_KDF_VERSION_INCORRECT_RATE, m_mainWindow.loadResourceString("ERROR_READ_KDF_VERSION_INCORRECT_RATE", StringTableManager.MAJOR_VERSION_USED()));
                            }
                            else if (calcChecksum < calcChecksumRate)
                            {
                                Invoke(this, (int)IntelHexComm.Errors.ERR_READ_KDF_VERSION_LOW_RATE, m_mainWindow.loadResourceString("ERROR_READ_KDF_VERSION_LOW_RATE", StringTableManager.MAJOR_VERSION_USED()));
                            }
                            else
                            {
                                Invoke(this, (int)IntelHexComm.States.STATE_READ_KDF_VERSION_CORRECT_RATE, m_mainWindow.loadResourceString("ERROR_READ_KDF_VERSION_CORRECT_RATE", StringTableManager.MAJOR_VERSION_USED()));
                            }

                            SortedList<uint, NW.HelpClass_NW.Datafield> dictAddrToField = new SortedList<uint, NW.HelpClass_NW.Datafield>();
                            // The header must be longer than the KDF data offset to carry a field
                            // table. Otherwise the data is cleared to an empty array.
                            if (icheader.Len > IntelHexComm.Sizes.BOOT_KDF_DATA_OFFSET)
                            {
                                NW.HelpClass_NW.Datafield[] fields = icheader.df;
                                // Entries with address 0 are skipped. Two entries with the same
                                // address would make SortedList.Add throw.
                                foreach (NW.HelpClass_NW.Datafield df in fields.Where(d => d.Adr != 0))
                                {
                                    dictAddrToField.Add(df.Adr, df);
                                }
                                // If every entry has address 0, there is nothing to size the full
                                // read with, so a version error is reported.
                                if (dictAddrToField.Any())
                                {
                                    // SortedList keeps its keys in ascending order, so Last is the
                                    // field with the highest address. Its end marks the end of the
                                    // block. For example, Adr 0x100 with FieldNum 4 and Len 8
                                    // gives 0x100 + 32 = 0x120.
                                    uint addr = dictAddrToField.Last().Value.Adr;
                                    ushort fieldCount = dictAddrToField.Last().Value.FieldNum;
                                    ushort numOfFieldElems = dictAddrToField.Last().Value.Len;
                                    uint endAddr = addr + (uint)(fieldCount * numOfFieldElems);
                                    // endAddr is passed where the first read passed a length.
                                    // Field addresses therefore count from KDReadAdr. This read
                                    // overwrites m_kdfData with the whole block.
                                    if (transferHelper.ReadMemory(pointerList.KDReadAdr, endAddr, pointerList.KDReadSel, out m_kdfData, out priority))
                                    {
                                        // The CRC is checked again on the full buffer. A failure
                                        // here leaves the full buffer in KdfData.
                                        NW.HelpClass_NW.TKDHeader_NW icheader2 = Utils.buffer_to_struct<NW.HelpClass_NW.TKDHeader_NW>(m_kdfData);

                                        string errorMsgCrc;
                                        if (!icheader2.CalcCRC(m_kdfData, out errorMsgCrc))
                                        {
                                            Invoke(this, m_mainWindow.loadResourceString(errorMsgCrc), false);

                                            setNoneedForComm(false);
                                        }
                                    }
                                    else
                                    {
                                        Invoke(this, m_mainWindow.loadResourceString("ERROR_READ_KDF_IN_REGLER"), false);

                                        setNoneedForComm(false);
                                    }
                                }
                                else
                                {
                                    Invoke(this, (int)IntelHexComm.Errors.ERR_READ_KDF_VERSION, m_mainWindow.loadResourceString("ERROR_READ_KDF_VERSION"));

                                    setNoneedForComm(false);
                                }
                            }
                            else
                            {
                                Invoke(this, m_mainWindow.loadResourceString(IntelHexComm.StringTableManager.ERROR_WRONG_IDENT_ARRAY), false);

                                // Set to an empty array, not null, so callers can read Length.
                                m_kdfData = new byte[0];
                                setNoneedForComm(false);
                            }
                        }
                        break;
                    case (byte)KdfVariant.Basis: // Laden X10.U3
                        {
                            Invoke(this, (int)IntelHexComm.States.STATE_SET_BOOTMODE_NW, m_mainWindow.loadResourceString("STATUS_SET_BOOTMODE_IN_REGLER"));

                            PointerList_Basis pointerList;
                            bool isUsb;
                            if (!transferHelper.GetPointerList_Basis(out pointerList, out isUsb))
                            {
                                Invoke(this, m_mainWindow.loadResourceString("ERROR_GET_POINTER_LIST"), false);

                                setNoneedForComm(false);
                                break;
                            }

                            // The KDF length must exceed the ident length. A shorter block cannot
                            // hold a header, so it is rejected before any read.
                            if (pointerList.KDFLen <= (uint)(IntelHexComm.Sizes.BOOT_KDF_IDENT_LEN_NW))
                            {
                                Invoke(this, m_mainWindow.loadResourceString("ERROR_KDF_ADDRESS_INVALID"), false);

                                m_kdfData = new byte[0];
                                setNoneedForComm(false);
                                break;
                            }

                            // Basis reads the whole block in one step, sized by KDFLen from the
                            // pointer list. There is no header-only first read.
                            if (!transferHelper.ReadMemory(pointerList.KDReadAdr, pointerList.KDFLen, pointerList.KDReadSel, out m_kdfData, out priority))
                            {
                                Invoke(this, m_mainWindow.loadResourceString("ERROR_READ_KDF_IN_REGLER"), false);

                                setNoneedForComm(false);
                                break;
                            }

                            // These are the same emptiness checks as on the Nw path. Here a
                            // rejected buffer is also replaced by an empty array.
                            if (m_kdfData == null || m_kdfData.All(b => b == IntelHexComm.Consts.EMPTY_KDF_DATA_BYTE) || m_kdfData.Count() == 0)
                            {
                                Invoke(this, m_mainWindow.loadResourceString("ERROR_READ_KDF_IN_REGLER"), false);

                                m_kdfData = new byte[0];
                                setNoneedForComm(false);
                                break;
                            }

                            BASIS.HelpClass_BASIS.TKDHeader_BASIS icheader = Utils.buffer_to_struct<BASIS.HelpClass_BASIS.TKDHeader_BASIS>(m_kdfData);

                            string errorMsg;
                            // On a CRC failure, the Basis path keeps the read data in m_kdfData.
                            if (!icheader.CalcCRC(m_kdfData, out errorMsg))
                            {
                                Invoke(this, m_mainWindow.loadResourceString(errorMsg), false);

                                setNoneedForComm(false);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            // This runs on every path, including failures and unknown IDs. Progress always ends at
            // 100 and the link is always closed.
            Invoke(this, 100, (m_deviceID == 0 ? StringTableManager.FINISHED_KDF_READING_REGLER() : StringTableManager.FINISHED_KDF_READING_10U3()));
            transferHelper.CloseLowLevelComm();

            // Reports the priority from the last successful ReadMemory, or CONTROL if no read
            // happened.
            Invoke(this, priority);
        }

        /// <summary>
        /// The values match the device ID bytes tested in the switch. Unsupported has no case and
        /// ends in default.
        /// </summary>
        private enum KdfVariant
        {
            Nw = 0,
            Basis = 1,
            Unsupported = 2,
        }
    }
}

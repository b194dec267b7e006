/*
 * Reads a KDF data block from a device over a communication stream, inside the worker thread of
 * the base transfer. DoWork switches to the device and starts communication, then branches on the
 * device ID. For ID 0 it reads a pointer list and the header region, checks the CRC and reports
 * version status, then reads again up to the end of the highest-addressed data field and checks
 * the CRC once more. For ID 1 it reads the whole length given by the pointer list and checks the
 * CRC once. Failures are reported and clear Result, and every path ends with 100% progress,
 * FinishCommunication and FireTransferSuccess.
 */
using AlneZo.Transfer;
using Sylelia;
using IntelHexCodec;
using IntelHexComm;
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
    /// Transfer job whose output is read through KdfData and Result once the worker has finished.
    /// </summary>
    public class ReadKDF : IntelHexComm.BaseTransfer
    {
        /// <summary>
        /// Filled through the out parameter of ReceiveData, so for ID 0 the second read replaces
        /// the header-only buffer. Some failure paths set it to an empty array, and it stays null
        /// when no read happens, for example when switching to the device fails.
        /// </summary>
        private byte[] m_kdfData;
        /// <summary>
        /// Chooses the switch branch and the progress texts. 0 matches KdfVariant.Nw and 1 matches
        /// Basis; any other value only switches to the device, starts and finishes communication.
        /// </summary>
        private readonly byte m_deviceID;
        /// <summary>
        /// Only ever set false after the initial assignment in DoWork, so callers must check it
        /// rather than rely on the success event.
        /// </summary>
        private bool m_result;

        /// <summary>
        /// The base class gets an Intel HEX codec built from a new Encoder and Decoder, together
        /// with the event target, the stream and the window.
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
            TransferHelper transferHelper = this.TransferHelper;

            // Stays CONTROL unless a ReceiveData call overwrites it, and is the value passed to
            // FireTransferSuccess at the end.
            int priority = Priorities.CONTROL;
            // The starting Result is the comparison of two constants, so it depends only on their
            // values. Later code only lowers it to false.
            Result = priority == Priorities.DATA0;

            // ID 0 selects the controller text; any other ID selects the other device's text.
            FireTransferProgress(0, m_deviceID == 0 ? StringTableManager.KDF_AUSLESEN_IN_REGLER() : StringTableManager.KDF_AUSLESEN_10U3());

            // If switching or startup fails, the switch is skipped, but the finishing steps at the
            // end still run.
            if (!transferHelper.SwitchToDevice(m_deviceID))
            {
                FireTransferFailed(m_mainWindow.Translate("ERROR_OPEN_COMM_PORT"), false);

                Result = false;
            }
            else if (!transferHelper.StartupCommunication())
            {
                FireTransferFailed(m_mainWindow.Translate(IntelHexComm.StringTableManager.LOGICAL_WRONG_DEVICE_TYPE), false);

                Result = false;
            }
            else
            {
                switch (m_deviceID)
                {
                    case (byte)KdfVariant.Nw: // Laden Regler
                        {
                            FireTransferProgress((int)IntelHexComm.States.STATE_SET_BOOTMODE_NW, m_mainWindow.Translate("STATUS_SET_BOOTMODE_IN_REGLER"));

                            PointerList_NW pointerList;
                            // The pointer list supplies the read address, the header length and
                            // the selector used by both reads below.
                            if (!transferHelper.ReadPtrList_NW(out pointerList))
                            {
                                FireTransferFailed(m_mainWindow.Translate("ERROR_GET_POINTER_LIST"), false);

                                Result = false;
                                break;
                            }

                            FireTransferProgress((int)IntelHexComm.States.STATE_READ_KDF_IN_REGLER, m_mainWindow.Translate("STATUS_READ_KDF_IN_REGLER"));

                            // The first read fetches only the header length. Short-circuit
                            // evaluation checks null before All, and a buffer that is empty or
                            // made only of filler bytes also counts as a failed read.
                            if (!transferHelper.ReceiveData(pointerList.KDReadAdr, pointerList.KDHeaderLen, pointerList.KDReadSel, out m_kdfData, out priority)
                                || m_kdfData == null
                                || m_kdfData.All(b => b == IntelHexComm.Consts.EMPTY_KDF_DATA_BYTE)
                                || m_kdfData.Count() == 0)
                            {
                                FireTransferFailed(m_mainWindow.Translate("ERROR_READ_KDF_IN_REGLER"), false);

                                Result = false;
                                break;
                            }

                            // Maps the start of the buffer onto the header struct; the CRC check
                            // then uses that header together with the full buffer.
                            NW.HelpClass_NW.TKDHeader_NW icheader = Utils.buffer_to_struct<NW.HelpClass_NW.TKDHeader_NW>(m_kdfData);

                            string errorMsg;
                            // On failure errorMsg holds a key that is passed through Translate.
                            if (!icheader.CalcCRC(m_kdfData, out errorMsg))
                            {
                                FireTransferFailed(m_mainWindow.Translate(errorMsg), false);

                                Result = false;
                                break;
                            }

                            // The reference buffer is all zeros except the rate slot, and its CRC
                            // is the comparison value for the header's version CRC below.
                            byte[] bytes = new byte[IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN];
                            bytes[IntelHexComm.Sizes.CHECK_VERSION_RATE] = (byte)IntelHexComm.Sizes.CHECK_VERSION_RATE_VALUE;
                            int calcChecksumRate = (int)Utils.crc16(bytes, IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN);
                            // Places the four version bytes from the header into their slots of an
                            // otherwise zeroed buffer of the same length, so both CRCs cover
                            // equal-sized input.
                            byte[] bytes2 = new byte[IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN];
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_R] = icheader.VersionR;
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_X] = icheader.VersionX;
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_Y] = icheader.VersionY;
                            bytes2[IntelHexComm.Sizes.CHECK_VERSION_Z] = icheader.VersionZ;
                            int calcChecksum = (int)Utils.crc16(bytes2, IntelHexComm.Sizes.CHECK_VERSION_DATA_LEN);

                            // Das muss erst nach dem CheckCrc kommen
                            FireTransferProgress((int)IntelHexComm.States.STATE_GET_KDF_RATE_VERSION, m_mainWindow.Translate(string.Format(StringTableManager.STATUS_GET_KDF_RATE_VERSION(), bytes[IntelHexComm.Sizes.CHECK_VERSION_X], bytes[IntelHexComm.Sizes.CHECK_VERSION_Y], bytes[IntelHexComm.Sizes.CHECK_VERSION_Z], bytes[IntelHexComm.Sizes.CHECK_VERSION_R], StringTableManager.MAJOR_VERSION_USED())));
                            FireTransferProgress((int)IntelHexComm.States.STATE_GET_KDF_RATE_VERSION, m_mainWindow.Translate(string.Format(StringTableManager.STATUS_GET_KDF_RATE_VERSION(), icheader.VersionX, icheader.VersionY, icheader.VersionZ, icheader.VersionR, StringTableManager.MAJOR_VERSION_USED())));

                            // The three-way comparison only selects which progress state and
                            // message to report. None of these branches stops the read or changes
                            // Result.
                            if (calcChecksum > calcChecksumRate)
                            {
                                FireTransferProgress((int)IntelHexComm.States.STATE_READ_KDF_VERSION_INCORRECT_RATE, string.Format(m_mainWindow.Translate("ERROR_READ_KDF_VERSION_INCORRECT_RATE"), StringTableManager.MAJOR_VERSION_USED()));
                            }
                            else if (calcChecksum < calcChecksumRate)
                            {
                                FireTransferProgress((int)IntelHexComm.Errors.ERR_READ_KDF_VERSION_LOW_RATE, string.Format(m_mainWindow.Translate("ERROR_READ_KDF_VERSION_LOW_RATE"), StringTableManager.MAJOR_VERSION_USED()));
                            }
                            else
                            {
                                FireTransferProgress((int)IntelHexComm.States.STATE_READ_KDF_VERSION_CORRECT_RATE, string.Format(m_mainWindow.Translate("ERROR_READ_KDF_VERSION_CORRECT_RATE"), StringTableManager.MAJOR_VERSION_USED()));
                            }

                            // A sorted list keyed by address makes Last() return the field with
                            // the highest address. Two fields sharing a nonzero address would make
                            // Add throw.
                            SortedList<uint, NW.HelpClass_NW.Datafield> dictAddrToField = new SortedList<uint, NW.HelpClass_NW.Datafield>();
                            // Fields are only evaluated when the header length extends past the
                            // data offset; otherwise the header is treated as a wrong ident array.
                            if (icheader.Len > IntelHexComm.Sizes.BOOT_KDF_DATA_OFFSET)
                            {
                                NW.HelpClass_NW.Datafield[] fields = icheader.df;
                                // Fields with address 0 are skipped and never reach the list.
                                foreach (NW.HelpClass_NW.Datafield df in fields.Where(d => d.Adr != 0))
                                {
                                    dictAddrToField.Add(df.Adr, df);
                                }
                                if (dictAddrToField.Any())
                                {
                                    uint addr = dictAddrToField.Last().Value.Adr;
                                    ushort fieldCount = dictAddrToField.Last().Value.FieldNum;
                                    uint numOfFieldElems = dictAddrToField.Last().Value.Len;
                                    // End of the last field: for Adr 512, FieldNum 4 and Len 16,
                                    // endAddr is 512 + 4 × 16 = 576.
                                    uint endAddr = addr + (uint)(fieldCount * numOfFieldElems);
                                    // endAddr takes the place of the header length used in the
                                    // first read, so the read runs from KDReadAdr up to the end of
                                    // the last field. The new buffer replaces m_kdfData.
                                    if (transferHelper.ReceiveData(pointerList.KDReadAdr, endAddr, pointerList.KDReadSel, out m_kdfData, out priority))
                                    {
                                        // The header is parsed again from the larger buffer, and
                                        // its CRC is checked against all of the data now read.
                                        NW.HelpClass_NW.TKDHeader_NW icheader2 = Utils.buffer_to_struct<NW.HelpClass_NW.TKDHeader_NW>(m_kdfData);

                                        string errorMsgCrc;
                                        if (!icheader2.CalcCRC(m_kdfData, out errorMsgCrc))
                                        {
                                            FireTransferFailed(m_mainWindow.Translate(errorMsgCrc), false);

                                            Result = false;
                                        }
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate("ERROR_READ_KDF_IN_REGLER"), false);

                                        Result = false;
                                    }
                                }
                                else
                                {
                                    // Having no field with a nonzero address is reported as a
                                    // progress error rather than a transfer failure, but it still
                                    // clears Result.
                                    FireTransferProgress((int)IntelHexComm.Errors.ERR_READ_KDF_VERSION, m_mainWindow.Translate("ERROR_READ_KDF_VERSION"));

                                    Result = false;
                                }
                            }
                            else
                            {
                                FireTransferFailed(m_mainWindow.Translate(IntelHexComm.StringTableManager.ERROR_WRONG_IDENT_ARRAY), false);

                                // Clears the header bytes already read, so KdfData returns an
                                // empty array.
                                m_kdfData = new byte[0];
                                Result = false;
                            }
                        }
                        break;
                    case (byte)KdfVariant.Basis: // Laden X10.U3
                        {
                            FireTransferProgress((int)IntelHexComm.States.STATE_SET_BOOTMODE_NW, m_mainWindow.Translate("STATUS_SET_BOOTMODE_IN_REGLER"));

                            PointerList_Basis pointerList;
                            bool isUsb;
                            // Reads the pointer list for the Basis variant.
                            if (!transferHelper.ReadPtrList_Basis(out pointerList, out isUsb))
                            {
                                FireTransferFailed(m_mainWindow.Translate("ERROR_GET_POINTER_LIST"), false);

                                Result = false;
                                break;
                            }

                            // The declared KDF length must exceed the Nw ident length, otherwise
                            // the address is rejected and no read is made.
                            if (pointerList.KDFLen <= (uint)(IntelHexComm.Sizes.BOOT_KDF_IDENT_LEN_NW))
                            {
                                FireTransferFailed(m_mainWindow.Translate("ERROR_KDF_ADDRESS_INVALID"), false);

                                m_kdfData = new byte[0];
                                Result = false;
                                break;
                            }

                            // A single read covers the whole KDF length, so no second pass is
                            // needed for this variant.
                            if (!transferHelper.ReceiveData(pointerList.KDReadAdr, pointerList.KDFLen, pointerList.KDReadSel, out m_kdfData, out priority))
                            {
                                FireTransferFailed(m_mainWindow.Translate("ERROR_READ_KDF_IN_REGLER"), false);

                                Result = false;
                                break;
                            }

                            // Same emptiness and filler check as for Nw, but here the buffer is
                            // also cleared to an empty array.
                            if (m_kdfData == null || m_kdfData.All(b => b == IntelHexComm.Consts.EMPTY_KDF_DATA_BYTE) || m_kdfData.Count() == 0)
                            {
                                FireTransferFailed(m_mainWindow.Translate("ERROR_READ_KDF_IN_REGLER"), false);

                                m_kdfData = new byte[0];
                                Result = false;
                                break;
                            }

                            BASIS.HelpClass_BASIS.TKDHeader_BASIS icheader = Utils.buffer_to_struct<BASIS.HelpClass_BASIS.TKDHeader_BASIS>(m_kdfData);

                            string errorMsg;
                            // The only validation of the Basis data is this CRC check; no version
                            // or field check follows.
                            if (!icheader.CalcCRC(m_kdfData, out errorMsg))
                            {
                                FireTransferFailed(m_mainWindow.Translate(errorMsg), false);

                                Result = false;
                            }
                        }
                        break;
                    // IDs with no matching variant, including Unsupported, read nothing, so
                    // KdfData stays null.
                    default:
                        break;
                }
            }
            FireTransferProgress(100, (m_deviceID == 0 ? StringTableManager.FINISHED_KDF_READING_REGLER() : StringTableManager.FINISHED_KDF_READING_10U3()));
            // Runs on every path, including a failed device switch or startup.
            transferHelper.FinishCommunication();

            // Fired after failures too, carrying the last priority from ReceiveData or CONTROL, so
            // consumers must read Result to tell success from failure.
            FireTransferSuccess(priority);
        }

        /// <summary>
        /// The values are compared against the device ID byte; Unsupported has no case and falls to
        /// default.
        /// </summary>
        private enum KdfVariant
        {
            Nw = 0,
            Basis = 1,
            Unsupported = 2,
        }
    }
}

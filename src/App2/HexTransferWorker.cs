/*
 * Writes a ZusatzDat record to a device over an Intel HEX link as a background transfer. DoWork
 * first runs a fixed chain of steps: switch to the device, start communication, read the basic
 * pointer list, then read the flash pointer list. Each failing step of that chain ends the work
 * with its own message. After that chain it merges values read earlier into the first list entry,
 * builds the record bytes with two checksums and sends them behind the previously read header,
 * then asks the device to start its application. Progress and outcome go out through the base
 * class's Fire methods, while the shared MainWindow supplies the earlier read data, the order
 * number and the translated texts.
 */
namespace App2
{
    using AlneZo.Transfer;
    using IntelHexComm;
    using IntelHexComm.Structures;
    using OneU3Prog;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Threading;

    /// <summary>
    /// Inherits the transfer flow from BaseTransfer and supplies only DoWork; the list and the
    /// window are kept for use there.
    /// </summary>
    internal class HexTransferWorker : BaseTransfer
    {
        /// <summary>
        /// Records to write; only the first entry is ever used, but DoWork requires more entries
        /// than a resource-held threshold.
        /// </summary>
        private ObservableCollection<ZusatzDat> zusatzDatList;
        /// <summary>
        /// Source of the previously read data (m_ReadZusatzDat), of ReadOrderNo and of Translate.
        /// </summary>
        private MainWindow mainWindow;

        /// <summary>
        /// Builds an Intel HEX codec from a new encoder and decoder and hands it, with the
        /// dispatcher, stream and window, to the base class; the window is also kept here.
        /// </summary>
        public HexTransferWorker(DispatcherObject dispatcher, Stream stream, MainWindow mainWindow, ObservableCollection<ZusatzDat> zusatzDatList) : base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), dispatcher, stream, mainWindow)
        {
            this.ZusatzDatList = zusatzDatList;
            this.mainWindow = mainWindow;
        }

        protected override void DoWork(DoWorkEventArgs e)
        {
            // All device calls below go through this one helper, so the timeout changes made on
            // its IhexCommandLayer also apply to every later call.
            TransferHelper helper = base.TransferHelper;
            base.FireTransferProgress(BinaryResources.ReadInt32(6588), OneU3Prog.Properties.Resources.StartCommunicationWriteZusData);
            // A null list, or one with too few entries, falls through both checks to the
            // NoZusDataToWrite failure at the end.
            if (this.ZusatzDatList != null)
            {
                if (this.ZusatzDatList.Count() > BinaryResources.ReadInt32(6592))
                {
                    // The nesting order matters: each call assumes the previous one succeeded on
                    // the same link.
                    if (helper.SwitchToDevice((byte)BinaryResources.ReadInt32(6596)))
                    {
                        if (helper.StartupCommunication())
                        {
                            PointerList_Basis pointerList;
                            bool pointerListValid;
                            if (helper.ReadPtrList_Basis(out pointerList, out pointerListValid))
                            {
                                PointerList_Basis_FLASH flashPointerList;
                                // The flash pointer list is read at the address given by the
                                // global pointer list, so it depends on ReadPtrList_Basis having
                                // succeeded.
                                if (helper.ReadPtrList_Basis_FLASH(out flashPointerList, ((int)pointerList.ZDReadAdr)))
                                {
                                    uint orderNo;
                                    // A false result only posts a progress text; the write
                                    // continues with whatever orderNo then holds.
                                    if (!this.mainWindow.ReadOrderNo(helper, BinaryResources.ReadInt32(6600) != 0, out orderNo))
                                    {
                                        base.FireTransferProgress(BinaryResources.ReadInt32(6604), StringResources.ReadString(4520));
                                    }
                                    DateTime timeStamp;
                                    // Copies the device's Decimal, ReadNo and DynamikBytes into
                                    // the first entry and stamps it with the current order number.
                                    if (this.mainWindow.m_ReadZusatzDat.ZusatzDatList.Any<ZusatzDat>())
                                    {
                                        this.ZusatzDatList.First<ZusatzDat>().Decimal = this.mainWindow.m_ReadZusatzDat.ZusatzDatList.First<ZusatzDat>().Decimal;
                                        this.ZusatzDatList.First<ZusatzDat>().ReadNo = this.mainWindow.m_ReadZusatzDat.ZusatzDatList.First<ZusatzDat>().ReadNo;
                                        this.ZusatzDatList.First<ZusatzDat>().DynamikBytes = this.mainWindow.m_ReadZusatzDat.ZusatzDatList.First<ZusatzDat>().DynamikBytes;
                                        this.ZusatzDatList.First<ZusatzDat>().OrderNoDisplay = orderNo;
                                        this.ZusatzDatList.First<ZusatzDat>().OrderNo = orderNo;
                                        // TimeStamp receives only the bool from TryParse: true
                                        // when TimeStampCreate parses as a date, otherwise false,
                                        // and the parsed date itself is discarded.
                                        this.ZusatzDatList.First<ZusatzDat>().TimeStamp = DateTime.TryParse(this.ZusatzDatList.First<ZusatzDat>().TimeStampCreate, out timeStamp);
                                        // Clearing the read list means the merge happens once per
                                        // read; a repeated run without a new read sends the
                                        // entry's own values unchanged.
                                        this.mainWindow.m_ReadZusatzDat.ZusatzDatList.Clear();
                                    }
                                    // The checksum input is the application bytes followed by the
                                    // assembly id as two bytes, in the byte order BitConverter
                                    // uses on this machine.
                                    List<byte> checksumBytes = new List<byte>();
                                    checksumBytes.AddRange(this.ZusatzDatList.First<ZusatzDat>().ApplBytesList);
                                    ushort assemblyId = this.ZusatzDatList.First<ZusatzDat>().Rau_AssemblyId;
                                    checksumBytes.AddRange(BitConverter.GetBytes(assemblyId));
                                    ZusatzDat zusatzDat = this.ZusatzDatList.First<ZusatzDat>();
                                    List<byte> checksumSource = checksumBytes;
                                    int checksumSeed = BinaryResources.ReadInt32(6608);
                                    // The checksum is the two's complement of the byte sum plus
                                    // the seed, masked to one byte, so the bytes plus the checksum
                                    // sum back to a fixed value. Open: the checksum is taken as
                                    // the record's Crc byte, which GetZusDatArray writes last and
                                    // which is dropped below.
                                    zusatzDat.Crc = (byte)(-checksumSource.Aggregate<byte, int>(checksumSeed, (sum, value) => sum + value) & BinaryResources.ReadInt32(6612));
                                    // Serialises the whole entry, including the Crc just set.
                                    List<byte> zusatzBytes = OneU3Prog.ReadZusatzDat.GetZusDatArray(this.ZusatzDatList.First<ZusatzDat>()).ToList<byte>();
                                    zusatzBytes.RemoveAt(zusatzBytes.Count - BinaryResources.ReadInt32(6616));
                                    // Header bytes from the earlier read come first, so the
                                    // written block is header, record bytes, then one trailing
                                    // checksum.
                                    List<byte> writeBytes = this.mainWindow.m_ReadZusatzDat.HeaderBytesList.Concat<byte>(zusatzBytes).ToList<byte>();
                                    List<byte> writeTarget = writeBytes;
                                    List<byte> writeSource = writeBytes;
                                    int headerChecksumSeed = BinaryResources.ReadInt32(6620);
                                    // Aggregate walks the whole list before Add runs, so the
                                    // appended byte covers the header and the record bytes but not
                                    // itself.
                                    writeTarget.Add((byte)(-writeSource.Aggregate<byte, int>(headerChecksumSeed, (sum, value) => sum + value) & BinaryResources.ReadInt32(6624)));
                                    string basePath;
                                    if (MainWindow.WRITE_TEST_AND_LOG_FILES)
                                    {
                                        // The base path is the last project file path with its
                                        // last four characters cut off; a path shorter than four
                                        // characters makes Substring throw.
                                        basePath = OneU3Prog.Properties.Settings.Default.LastPrjFile.Substring(0, OneU3Prog.Properties.Settings.Default.LastPrjFile.Length - 4);
                                        // Only the record bytes are logged, without the header or
                                        // the trailing checksum.
                                        File.WriteAllBytes(basePath + @"_ZusatzDat.bin", zusatzBytes.ToArray());
                                    }
                                    base.FireTransferProgress(BinaryResources.ReadInt32(6628), this.mainWindow.Translate(OneU3Prog.Properties.Resources.BootloaderToApplikation));
                                    // The timeout is set for the write and changed again before
                                    // SendApplicationCommand_Basis (IhexCommandLayer itself waits
                                    // fixed times; only the stream's WriteTimeout takes it).
                                    helper.IhexCommandLayer.Timeout = BinaryResources.ReadInt32(6632);
                                    int written;
                                    // The target address is the record offset from the flash
                                    // pointer list added to the address from the basic pointer
                                    // list, used with the basic list's selector.
                                    if (!helper.SendData(pointerList.ZDReadAdr + flashPointerList.OffsetZusatzDat, pointerList.ZDReadSel, writeBytes.ToArray(), out written))
                                    {
                                        base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.WriteZusDataError), BinaryResources.ReadInt32(6636) != 0);
                                    }
                                    helper.IhexCommandLayer.Timeout = BinaryResources.ReadInt32(6640);
                                    if (!helper.SendApplicationCommand_Basis())
                                    {
                                        // Open: no BASIS text exists, the NW one is shown.
                                        base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.BootloaderToApplikationNW_Error), BinaryResources.ReadInt32(6644) != 0);
                                    }
                                    else
                                    {
                                        base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.BootloaderToApplikation_OK), BinaryResources.ReadInt32(6648) != 0);
                                    }
                                    // A fixed pause after the application command, before the
                                    // final progress and success events.
                                    Thread.Sleep(BinaryResources.ReadInt32(6652));
                                    base.FireTransferProgress(BinaryResources.ReadInt32(6656), OneU3Prog.Properties.Resources.EndCommunicationWriteZusData);
                                    base.FireTransferSuccess(BinaryResources.ReadInt32(6660));
                                    return;
                                }
                                // From here outward, each failure ends the method with the message
                                // for the step that failed, starting with the innermost.
                                base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisFlashDeviceInfo_Error), BinaryResources.ReadInt32(6664) != 0);
                                return;
                            }
                            base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.ReadBasisDeviceInfo_Error), BinaryResources.ReadInt32(6668) != 0);
                            return;
                        }
                        base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.ErrorSendSOC), BinaryResources.ReadInt32(6672) != 0);
                        return;
                    }
                    base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.SwitchTo_Error), BinaryResources.ReadInt32(6676) != 0);
                    return;
                }
            }
            // Reached only for a null list or one with too few entries; every other path returns
            // before this line.
            base.FireTransferFailed(this.mainWindow.Translate(OneU3Prog.Properties.Resources.NoZusDataToWrite), BinaryResources.ReadInt32(6680) != 0);
        }

        /// <summary>
        /// A plain private wrapper over the field with no checks; null is allowed here and is
        /// handled in DoWork.
        /// </summary>
        private ObservableCollection<ZusatzDat> ZusatzDatList
        {
            get
            {
                return this.zusatzDatList;
            }
            set
            {
                this.zusatzDatList = value;
            }
        }
    }
}

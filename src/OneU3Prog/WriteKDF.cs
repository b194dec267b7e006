using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using App2;
using SYLELIA.NW;
using IntelHexComm;
using IntelHexComm.Structures;
using AlneZo.Transfer;
using SYLELIA;

namespace OneU3Prog
{
    /// <summary>
    /// Writes a calibration set to one control unit. Both unit families keep the constants the unit
    /// already holds when the new set lacks them, check the size, write and log each
    /// step.
    /// </summary>
    public class WriteKDF : BaseTransfer
    {
        private readonly byte devSel;

        private FixHeaderClass nwFixHeaderClass;
        private SYLELIA.BASIS.FixHeaderClass basisFixHeaderClass;

        /// <summary>
        /// Sets only the NW header. BasisFixHeaderClass stays null, so _deviceID must select the
        /// NW path.
        /// </summary>
        public WriteKDF(FixHeaderClass _nwFixHeaderClass,
                        System.Windows.Threading.DispatcherObject _eventTarget,
                        System.IO.Stream _communicationStream,
                        MainWindow _window,
                        byte _deviceID)
            : base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), _eventTarget, _communicationStream, _window)
        {
            NWFixHeaderClass = _nwFixHeaderClass;
            devSel = _deviceID;
        }

        /// <summary>
        /// Sets only the BASIS header. NWFixHeaderClass stays null, so _deviceID must select the BASIS
        /// path.
        /// </summary>
        public WriteKDF(SYLELIA.BASIS.FixHeaderClass _basisFixHeaderClass,
            System.Windows.Threading.DispatcherObject _eventTarget,
            System.IO.Stream _communicationStream,
            MainWindow _window,
            byte _deviceID) : base(new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder()), _eventTarget, _communicationStream, _window)
        {
            BasisFixHeaderClass = _basisFixHeaderClass;
            devSel = _deviceID;
        }

        public SYLELIA.NW.FixHeaderClass NWFixHeaderClass
        {
            get { return nwFixHeaderClass; }
            set { nwFixHeaderClass = value; }
        }
        public SYLELIA.BASIS.FixHeaderClass BasisFixHeaderClass
        {
            get { return basisFixHeaderClass; }
            set { basisFixHeaderClass = value; }
        }

        private bool result = false;
        public bool Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// Result starts true and each failing step clears it. The closing success event carries
        /// the byte count of the last read or write that set returnValue.
        /// </summary>
        protected override void DoWork(DoWorkEventArgs e)
        {
            TransferHelper target = this.TransferHelper;
            int returnValue = Errors.ERR_COM_KEINE_FEHLER;
            Result = true;
            switch(devSel)
            {
                case (byte)MainWindow.Device.NW:
                    FireTransferProgress(0, "> Keine Daten bei DSP löschen?");
                    break;
                case (byte)MainWindow.Device.BASIS:
                    FireTransferProgress(0, "> Sollen die KD-Version und das Merkmal ins EEProm geschrieben werden?");
                    break;
            }

            // Nothing is read or written unless the unit answers this opening message.
            if (target.SwitchToDevice(devSel))
            {
                if (target.StartupCommunication())
                {
                    switch (devSel)
                    {
                        case (byte)MainWindow.Device.NW:
                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ReadDeviceInfo));
                            bool bTransfer = false;
                            IntelHexComm.Structures.PointerList_NW p;
                            bool doWriteBootloader = false;
                            int maxAdr;
                            uint sReceived;
                            byte[] dataReceived, headerReceived;

                            if (target.ReadPtrList_NW(out p))
                            {
                                // The serialized set is compared with this limit before any write,
                                // so a set larger than KDMaxSize is never sent.
                                maxAdr = (int)p.KDMaxSize;
                                doWriteBootloader = false;
                                // Stays a zero-filled buffer of maxAdr (KDMaxSize) bytes unless the
                                // second read below replaces it.
                                dataReceived = new byte[maxAdr];
                                // The first read fetches only KDHeaderLen bytes, enough to list
                                // the unit's data fields before the full block is read.
                                if (target.ReceiveData(p.KDReadAdr, p.KDHeaderLen, p.KDReadSel, out headerReceived, out returnValue))
                                {
                                    if (headerReceived.Length > 0)
                                    {
                                        FixHeaderClass receivedDeviceFixHeaderClass = new FixHeaderClass();
                                        var binaryReader = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(headerReceived, false));
                                        HeaderFixer.WriteHeaderFields(binaryReader, receivedDeviceFixHeaderClass);
                                        // Except is deferred, so this runs when Any() is called
                                        // below. It yields the unit's fields with no match in the
                                        // new set by name and size, and repeats within the unit's
                                        // list count once.
                                        IEnumerable<DataFieldClass> dataFieldsToKeep = receivedDeviceFixHeaderClass.DataFieldClassList.Except(NWFixHeaderClass.DataFieldClassList, new ProductComparerNW());
                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ReadKDFHeader));
                                        SortedList<UInt32, DataFieldClass> dataFieldsToPreserve = new SortedList<uint, DataFieldClass>();
                                        if (receivedDeviceFixHeaderClass.DataFieldClassList.Count > 0)
                                        {
                                            // Fields at index 0 or with zero length are left out,
                                            // so they never set the read length below. Add throws
                                            // if two fields share an index.
                                            foreach (var t in receivedDeviceFixHeaderClass.DataFieldClassList.Where(t => t.Adr != 0 && t.FieldNum != 0))
                                            {
                                                dataFieldsToPreserve.Add(t.Adr, t);
                                            }
                                            if (dataFieldsToPreserve.Any())
                                            {
                                                // Read length runs to the end of the field with the
                                                // highest index: index + length * size. Example: a
                                                // last field at index 200 with length 4 and size 2
                                                // gives 200 + 8 = 208 bytes.
                                                sReceived = dataFieldsToPreserve[dataFieldsToPreserve.Keys.Last()].Adr + dataFieldsToPreserve[dataFieldsToPreserve.Keys.Last()].FieldNum * dataFieldsToPreserve[dataFieldsToPreserve.Keys.Last()].Len;
                                                // The full block is read only when the unit holds a
                                                // field the new set lacks. Otherwise the new set is
                                                // written as it is.
                                                if (dataFieldsToKeep.Any())
                                                {
                                                    if (receivedDeviceFixHeaderClass.DataFieldClassList.Count > 0)
                                                    {
                                                        if (dataFieldsToPreserve.Any())
                                                        {
                                                            doWriteBootloader = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadKdfHeader_Error), true);
                                                        Result = false;
                                                    }
                                                }
                                                else
                                                {
                                                    FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.MergeKdfDataOff));
                                                }
                                                if (doWriteBootloader)
                                                {
                                                    // This reads from the same KDReadAdr as the header,
                                                    // but sReceived bytes long, so the header is read
                                                    // again as part of the block.
                                                    if (!target.ReceiveData(p.KDReadAdr, sReceived, p.KDReadSel, out dataReceived, out returnValue))
                                                    {
                                                        FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SendKDFDataError), true);
                                                        Result = false;
                                                    }
                                                }
                                            }
                                        }
                                        if (doWriteBootloader)
                                        {
                                            // The shared data set is emptied and then holds only
                                            // the header parsed from the unit. UI code reading
                                            // HeaderList sees the unit's data from here on.
                                            SYLELIA.NW.Root.getInstance().HeaderList.Clear();
                                            binaryReader = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(dataReceived, false));
                                            FixHeaderClass returningBSKDinOne = new FixHeaderClass();
                                            SYLELIA.NW.Root.getInstance().HeaderList.Add(returningBSKDinOne);
                                            if (HeaderFixer.GetInstance().FixHeader(binaryReader, returningBSKDinOne))
                                            {
                                                // The unit's constants are merged into the set that
                                                // is about to be written, so they are kept on the
                                                // unit.
                                                returningBSKDinOne.MergeConstantsInto(NWFixHeaderClass);
                                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.MergeKdfDataOn));
                                            }
                                        }
                                    }
                                }
                                // A transfer happens when constants were merged, when the editor
                                // data is valid, or when both version-digit flags are set. The
                                // six-digit flag alone is not enough.
                                if (doWriteBootloader)
                                {
                                    bTransfer = true;
                                }
                                else if (m_mainWindow.m_EditorMergeState == MainWindow.EDITOR_MERGE_STATE.EDITORVIEW)
                                {
                                    bTransfer = true;
                                }
                                else if (MainWindow.m_sixDigitKMVersion)
                                {
                                    if (MainWindow.m_eightDigitKMVersion)
                                    {
                                        bTransfer = true;
                                    }
                                }
                                if (bTransfer)
                                {
                                    // Serialized after the merge, so dataToWrite already holds the
                                    // constants kept from the unit.
                                    byte[] dataToWrite = FixHeaderSerializer.GetInstance().Serialize(NWFixHeaderClass, EndianBitConverter.Little);
                                    if (MainWindow.WRITE_TEST_AND_LOG_FILES)
                                    {
                                        string folder = MainWindow.Parameter.GetLogFolder();
                                        // Keeps a copy of the exact bytes sent when test and log
                                        // files are enabled.
                                        System.IO.File.WriteAllBytes(folder + "\\" + "KM_NWspacked.bin", dataToWrite);
                                    }
                                    if (maxAdr >= dataToWrite.Length)
                                    {
                                        // The address and the maximum size are set first. The
                                        // write below runs only if this succeeds.
                                        if (target.ClearFlashPages(p.KDWriteAdr, maxAdr, MainWindow.Device.NW))
                                        {
                                            // The progress markers placed around the write show
                                            // its start and end, whether or not the write
                                            // passes.
                                            FireTransferProgress(0, Properties.Resources.SendAllKDFData);
                                            // A failed write is logged as a transfer error and
                                            // clears Result.
                                            if (!target.SendData(p.KDWriteAdr, p.KDWriteSel, dataToWrite, out returnValue))
                                            {
                                                FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SendKDFDataError), true);
                                                Result = false;
                                            }
                                            FireTransferProgress(100, Properties.Resources.Finish);
                                        }
                                        else
                                        {
                                            FireTransferFailed(m_mainWindow.Translate(Properties.Resources.DeleteFlashPage_Error), true);
                                            Result = false;
                                        }
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate(Properties.Resources.WriteKDF_Error), true);
                                        Result = false;
                                    }
                                }
                                else
                                {
                                    FireTransferProgress(0, m_mainWindow.Translate("> Daten sind nicht aktuell."));
                                }
                            }
                            else
                            {
                                FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadDeviceInfo_Error), true);
                                Result = false;
                            }
                            // The unit is restarted only if a transfer was tried, even one that
                            // failed. If nothing was sent, the unit is left running and Result is
                            // false.
                            if (bTransfer)
                            {
                                if (!target.SendKaltstartCommand())
                                {
                                    FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SendKaltstartError), true);
                                    Result = false;
                                }
                                else
                                {
                                    FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.SendKaltstartOK));
                                }
                                FireTransferProgress(100, Properties.Resources.Finish);
                            }
                            else
                            {
                                Result = false;
                            }
                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.EndCommunicationWriteKdfNW));
                            break;
                        case (byte)MainWindow.Device.BASIS:
                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ReadDeviceInfo));
                            IntelHexComm.Structures.PointerList_Basis pBasis;
                            bool doWriteBootloaderBasis;
                            int maxAdrBasis;
                            byte[] dataReceivedBasis, headerReceivedBasis;
                            if (target.ReadPtrList_Basis(out pBasis, out doWriteBootloaderBasis))
                            {
                                // With KDMaxLenType 0 the length is doubled before it is compared
                                // with the byte count. Example: KDMaxLen 1024 gives 2048 bytes.
                                // Any other type uses the value as it is.
                                if (pBasis.KDMaxLenType == 0)
                                {
                                    maxAdrBasis = pBasis.KDMaxLen * 2;
                                }
                                else
                                {
                                    maxAdrBasis = pBasis.KDMaxLen;
                                }
                                dataReceivedBasis = new byte[maxAdrBasis];
                                // The header is read first, as on the NW path, to list the unit's
                                // fields.
                                if (target.ReceiveData(pBasis.KDReadAdr, pBasis.KDHeaderLen, pBasis.KDReadSel, out headerReceivedBasis, out returnValue))
                                {
                                    if (headerReceivedBasis.Length > 0)
                                    {
                                        // A header made only of 255 bytes is not parsed. In that
                                        // case no constants are read and dataReceivedBasis keeps
                                        // its zero-filled buffer.
                                        if (!headerReceivedBasis.All(item => item == 255))
                                        {
                                            SYLELIA.BASIS.FixHeaderClass receivedBasisDeviceFixHeaderClass = new SYLELIA.BASIS.FixHeaderClass();
                                            var binaryReaderBasis = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(headerReceivedBasis, false));
                                            TableSerializer.WriteHeader(binaryReaderBasis, receivedBasisDeviceFixHeaderClass);
                                            // This is also deferred and matches fields by name and
                                            // size through ProductComparerBASIS.
                                            IEnumerable<SYLELIA.BASIS.DataFieldClass> dataFieldsToKeepBasis = receivedBasisDeviceFixHeaderClass.DataFieldClassList.Except(BasisFixHeaderClass.DataFieldClassList, new ProductComparerBASIS());
                                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ReadKDFHeader));
                                            // Unlike the NW path, the full KDFLen block is always
                                            // read once the header is readable. It is needed for
                                            // the merge and for mergeVersions below.
                                            if (!target.ReceiveData(pBasis.KDReadAdr, pBasis.KDFLen, pBasis.KDReadSel, out dataReceivedBasis, out returnValue))
                                            {
                                                FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SendKDFDataError), true);
                                                Result = false;
                                            }
                                            if (dataFieldsToKeepBasis.Any())
                                            {
                                                if (receivedBasisDeviceFixHeaderClass.DataFieldClassList.Count > 0)
                                                {
                                                    // The shared BASIS data set now holds the header
                                                    // parsed from the unit's block.
                                                    SYLELIA.BASIS.Root.getInstance().HeaderList.Clear();
                                                    var binaryReaderTCM = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(dataReceivedBasis, false));
                                                    SYLELIA.BASIS.FixHeaderClass fixHeaderTCMExceptConstants = new SYLELIA.BASIS.FixHeaderClass();
                                                    SYLELIA.BASIS.Root.getInstance().HeaderList.Add(fixHeaderTCMExceptConstants);
                                                    if (TableSerializer.GetInstance().ReadTables(binaryReaderTCM, fixHeaderTCMExceptConstants))
                                                    {
                                                        fixHeaderTCMExceptConstants.MergeConstantsInto(BasisFixHeaderClass);
                                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.MergeKdfDataOn));
                                                    }
                                                }
                                                else
                                                {
                                                    FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadKdfHeader_Error), true);
                                                    Result = false;
                                                }
                                            }
                                            else
                                            {
                                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.MergeKdfDataOff));
                                            }
                                        }
                                    }
                                }
                                // This is the default payload. It is replaced only when the
                                // version merge below succeeds.
                                byte[] dataToWriteBasis = ConfigSerializer.Instance().Serialize(BasisFixHeaderClass, EndianBitConverter.Little);
                                // The condition holds whenever the eight-digit flag is not set,
                                // whatever the six-digit flag is.
                                if (!MainWindow.m_sixDigitKMVersion && !MainWindow.m_eightDigitKMVersion ||
                                    MainWindow.m_sixDigitKMVersion && !MainWindow.m_eightDigitKMVersion)
                                {
                                    // Valid editor data is written as it is, with no version
                                    // merge.
                                    if (m_mainWindow.m_EditorMergeState != MainWindow.EDITOR_MERGE_STATE.EDITORVIEW)
                                    {
                                        // Parses the block read from the unit. If the header was
                                        // skipped, this parses the zero-filled buffer.
                                        EndianBinaryReader binaryReader = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(dataReceivedBasis, false));
                                        SYLELIA.BASIS.Root.getInstance().HeaderList.Clear();
                                        SYLELIA.BASIS.FixHeaderClass receivedBasisFromTCM = new SYLELIA.BASIS.FixHeaderClass();
                                        SYLELIA.BASIS.Root.getInstance().HeaderList.Add(receivedBasisFromTCM);
                                        if (TableSerializer.GetInstance().ReadTables(binaryReader, receivedBasisFromTCM))
                                        {
                                            // The card set is serialized and parsed again, so the
                                            // merge works on a separate object.
                                            // BasisFixHeaderClass itself is not changed by
                                            // mergeVersions.
                                            byte[] memoryCardData = ConfigSerializer.Instance().Serialize(BasisFixHeaderClass, EndianBitConverter.Little);
                                            binaryReader = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(memoryCardData, false));
                                            SYLELIA.BASIS.Root.getInstance().HeaderList.Clear();
                                            SYLELIA.BASIS.FixHeaderClass receivedBasisMemoryCard = new SYLELIA.BASIS.FixHeaderClass();
                                            SYLELIA.BASIS.Root.getInstance().HeaderList.Add(receivedBasisMemoryCard);
                                            if (TableSerializer.GetInstance().ReadTables(binaryReader, receivedBasisMemoryCard))
                                            {
                                                // This takes the unit's channel tables, sensor table
                                                // and version counters, and the card's values for
                                                // everything else.
                                                dataToWriteBasis = mergeVersions(receivedBasisMemoryCard, receivedBasisFromTCM);
                                            }
                                        }
                                    }
                                }
                                if (MainWindow.WRITE_TEST_AND_LOG_FILES)
                                {
                                    string folder = MainWindow.Parameter.GetLogFolder();
                                    System.IO.File.WriteAllBytes(folder + "\\" + "KM_T3spacked.bin", dataToWriteBasis);
                                }
                                // The size is checked after any merge, so the merged bytes are
                                // what must fit.
                                if (maxAdrBasis >= dataToWriteBasis.Length)
                                {
                                    // The unit can refuse to drop its KDF pointer, and so the write. In that case an error is
                                    // logged, Result is cleared, and nothing is written.
                                    if (target.SendDeleteKdfPointerCommand())
                                    {
                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.SendAllKDFData));
                                        if (target.ClearFlashPages(pBasis.KDWriteAdr, maxAdrBasis, MainWindow.Device.BASIS))
                                        {
                                            FireTransferProgress(0, Properties.Resources.SendAllKDFData);
                                            if (!target.SendData(pBasis.KDWriteAdr, pBasis.KDWriteSel, dataToWriteBasis, out returnValue))
                                            {
                                                FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SendKDFDataError), true);
                                                Result = false;
                                            }
                                            FireTransferProgress(100, Properties.Resources.Finish);
                                        }
                                        else
                                        {
                                            FireTransferFailed(m_mainWindow.Translate(Properties.Resources.DeleteFlashPage_Error), true);
                                            Result = false;
                                        }
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate(Properties.Resources.WriteKDF_Error), true);
                                        Result = false;
                                    }
                                }
                                else
                                {
                                    FireTransferFailed(m_mainWindow.Translate(Properties.Resources.WriteKDF_Error), true);
                                    Result = false;
                                }
                            }
                            else
                            {
                                FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ReadDeviceInfo_Error), true);
                                Result = false;
                            }
                            FireTransferProgress(100, Properties.Resources.Finish);
                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.EndCommunicationWriteKdfBasis));
                            break;

                    }
                }
                else
                {
                    FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ErrorSendSOC), true);
                    Result = false;
                }
            }
            else
            {
                FireTransferFailed(m_mainWindow.Translate(Properties.Resources.SwitchToDeviceItem_Error), true);
                Result = false;
            }
            FireTransferSuccess(returnValue);
        }

        /// <summary>
        /// Copies the unit's per-unit data into the card set and returns the card set serialized.
        /// The card set is changed in place.
        /// </summary>
        private byte[] mergeVersions(SYLELIA.BASIS.FixHeaderClass receivedBasisMemoryCard, SYLELIA.BASIS.FixHeaderClass receivedBasisFromTCM)
        {
            // The unit's tables replace the card's tables completely. If the unit has no entries,
            // the card ends with no entries.
            receivedBasisMemoryCard.TKDADChannel1List.Clear();
            foreach (var item in receivedBasisFromTCM.TKDADChannel1List)
            {
                receivedBasisMemoryCard.TKDADChannel1List.Add(item);
            }

            receivedBasisMemoryCard.TKDADChannel2List.Clear();
            foreach (var item in receivedBasisFromTCM.TKDADChannel2List)
            {
                receivedBasisMemoryCard.TKDADChannel2List.Add(item);
            }

            receivedBasisMemoryCard.TKDADChannel3List.Clear();
            foreach (var item in receivedBasisFromTCM.TKDADChannel3List)
            {
                receivedBasisMemoryCard.TKDADChannel3List.Add(item);
            }

            receivedBasisMemoryCard.TKDADChannel4List.Clear();
            foreach (var item in receivedBasisFromTCM.TKDADChannel4List)
            {
                receivedBasisMemoryCard.TKDADChannel4List.Add(item);
            }

            // Open: the general record of this KDF model has no version or reset counter fields, so
            // the card keeps its own (KM_VERSION_FIELDS).
#if KM_VERSION_FIELDS
            // If the unit has no general record, all card version fields stay as they are. If the
            // card has none, First() throws.
            if (receivedBasisFromTCM.allgemeinKD.Any())
            {
                SYLELIA.BASIS.TKDAllgemein versionAddon = receivedBasisFromTCM.allgemeinKD.First();
                // The version number and addon come from the unit only when neither version-digit
                // flag is set. With either flag set, the card's version is written.
                if (!MainWindow.m_sixDigitKMVersion)
                {
                    if (!MainWindow.m_eightDigitKMVersion)
                    {
                        receivedBasisMemoryCard.allgemeinKD.First().kmVersion = versionAddon.kmVersion;
                        receivedBasisMemoryCard.allgemeinKD.First().kmVersionAddon = versionAddon.kmVersionAddon;
                    }
                }
                // Sensor firmware version and the reset counters always come from the unit, so a
                // new calibration does not reset them.
                receivedBasisMemoryCard.allgemeinKD.First().versionLuftSensFwV = versionAddon.versionLuftSensFwV;
                receivedBasisMemoryCard.allgemeinKD.First().versionResetCounterRollLong = versionAddon.versionResetCounterRollLong;
                receivedBasisMemoryCard.allgemeinKD.First().versionResetCounterKM = versionAddon.versionResetCounterKM;
                receivedBasisMemoryCard.allgemeinKD.First().versionResetCounterHours = versionAddon.versionResetCounterHours;
            }
#endif

            receivedBasisMemoryCard.TKDLuftSensTableList.Clear();
            foreach (var item in receivedBasisFromTCM.TKDLuftSensTableList)
            {
                receivedBasisMemoryCard.TKDLuftSensTableList.Add(item);
            }
            return ConfigSerializer.Instance().Serialize(receivedBasisMemoryCard, EndianBitConverter.Little);
        }

        /// <summary>
        /// Two fields count as the same when both name and size match. A field with the same name
        /// but a different size counts as a different field.
        /// </summary>
        public class ProductComparerBASIS : IEqualityComparer<SYLELIA.BASIS.DataFieldClass>
        {
            public bool Equals(SYLELIA.BASIS.DataFieldClass x, SYLELIA.BASIS.DataFieldClass y)
            {
                if (x.Name == y.Name)
                {
                    if (x.Len == y.Len)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Every field returns the same hash, so Except always falls through to Equals for each
            /// pair.
            /// </summary>
            public int GetHashCode(SYLELIA.BASIS.DataFieldClass obj)
            {
                return 0;
            }
        }

        /// <summary>
        /// Same rule as the BASIS comparer: name and size must both match.
        /// </summary>
        public class ProductComparerNW : IEqualityComparer<SYLELIA.NW.DataFieldClass>
        {
            public bool Equals(SYLELIA.NW.DataFieldClass x, SYLELIA.NW.DataFieldClass y)
            {
                if (x.Name == y.Name)
                {
                    if (x.Len == y.Len)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// A constant hash makes Equals alone decide whether two NW fields match.
            /// </summary>
            public int GetHashCode(SYLELIA.NW.DataFieldClass obj)
            {
                return 0;
            }
        }
    }
}

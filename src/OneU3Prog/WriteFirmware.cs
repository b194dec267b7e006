/*
 * Plays a firmware script to a device through a TransferHelper on the BaseTransfer worker, and
 * reports progress and failure through its Fire methods. DoWork reads the source stream as text
 * lines. Some prefixed lines carry waits or messages, some ask for a target device address and a
 * boot or application mode, one marks the next record, and every other line is sent as an Intel
 * HEX record. Mode requests query the device through GetDeviceInfo, which sorts it by the
 * identification strings in its pointer lists, and then send switch commands until the reported
 * address and status match or the run fails. The helper's IhexCodec is swapped between the two
 * codec fields: the status codec while records are sent, and the receive codec while the device is
 * queried and after a complete run.
 */
using App2;
using AlneZo.Transfer;
using IntelHexComm;
using IntelHexComm.Structures;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Threading;

namespace OneU3Prog
{
    /// <summary>
    /// The source stream is consumed by one run, because DoWork disposes it in its finally block
    /// whether the run succeeds, fails or throws.
    /// </summary>
    public class WriteFirmware : BaseTransfer
    {
        /// <summary>
        /// Firmwaredatei.
        /// </summary>
        private Stream m_sourceStream;

        private readonly byte m_mainAddress;

        /// <summary>
        /// Der Codec-Decoder der eingehenden HEX-Daten.
        /// </summary>
        private IntelHexCodec.IhexCodec m_codecReceive = new IntelHexCodec.IhexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder());
        /// <summary>
        /// Der CoDec, der zur unterstützung des Staus benötigt wird.
        /// </summary>
        private ChunkingHexCodec m_codecStatus = new ChunkingHexCodec(new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder());

        /// <summary>
        /// Passes null as the base class's first argument and keeps the firmware stream for DoWork.
        /// That stream must be readable and seekable, because DoWork reads its Length and Position.
        /// </summary>
        public WriteFirmware(Stream _sourceStream, DispatcherObject _eventTarget, Stream _communicationStream, MainWindow _window)
            : base(null, _eventTarget, _communicationStream, _window)
        {
            m_sourceStream = _sourceStream;
            m_mainAddress = 0;
        }

        /// <summary>
        /// Holt die Geräte-Informationen des IhexComm ab.
        /// </summary>
        public void GetDeviceInfo(TransferHelper _transfer, out byte _device_Ist, out Status _statusIst)
        {
            // statusErkannt records that the NW pointer list identified the device well enough to
            // skip the Basis pointer list fallback further down.
            bool statusErkannt = false;
            _device_Ist = (byte)0;
            _statusIst = Status.NONE;
            PointerList_NW pl_nw;

            // The outputs start as address 0 and NONE. If this read fails they stay that way until
            // the Basis fallback decides.
            if (_transfer.ReadPtrList_NW(out pl_nw))
            {
                // The identifier is formatted through a resource pattern and trimmed of spaces and
                // NUL characters at both ends. All prefix tests in this method ignore case and use
                // the current culture.
                string sourceNw = String.Format(Properties.Resources.TextModulBasisKennung, pl_nw.DeviceID).Trim(new char[] { ' ', '\0' });

                // Test auf NW-Kennung
                if (sourceNw.StartsWith(StringResources.ReadString(44249), true, CultureInfo.CurrentCulture))
                {
                    _device_Ist = (byte)0;
                    statusErkannt = true;

                    // If the software identifier matches neither the boot prefix nor the
                    // application prefix, the status stays NONE.
                    string sourceSw = String.Format(Properties.Resources.TextModulBasisKennung, pl_nw.SwKennung).Trim(new char[] { ' ', '\0' });

                    // Test auf Boot-Kennung
                    if (sourceSw.StartsWith(StringResources.ReadString(42601), true, CultureInfo.CurrentCulture))
                    {
                        _statusIst = Status.BOOT;
                    }
                    // Test auf Appl-Kennung
                    else if (sourceSw.StartsWith(StringResources.ReadString(44256), true, CultureInfo.CurrentCulture))
                    {
                        _statusIst = Status.APPL;
                    }
                }
                else if (sourceNw.StartsWith(StringResources.ReadString(42640), true, CultureInfo.CurrentCulture))
                {
                    // This prefix gives address 1 but leaves statusErkannt false, so the Basis
                    // pointer list must supply the status below. If that read fails, the address
                    // is reset to 0.
                    _device_Ist = (byte)1;
                }
                else
                {
                    // Any identifier that matches neither prefix is handled like the first one:
                    // address 0, with the status taken from the software identifier.
                    statusErkannt = true;
                    _device_Ist = (byte)0;

                    string sourceSw = String.Format(Properties.Resources.TextModulBasisKennung, pl_nw.SwKennung).Trim(new char[] { ' ', '\0' });

                    // Test auf Boot-Kennung
                    if (sourceSw.StartsWith(StringResources.ReadString(42601), true, CultureInfo.CurrentCulture))
                    {
                        _statusIst = Status.BOOT;
                    }
                    // Test auf Appl-Kennung
                    else if (sourceSw.StartsWith(StringResources.ReadString(44256), true, CultureInfo.CurrentCulture))
                    {
                        _statusIst = Status.APPL;
                    }
                }
            }

            // Reached when the NW list could not be read or when it named address 1.
            if (statusErkannt == false)
            {
                PointerList_Basis pl;
                bool neuePointerList;

                if (_transfer.ReadPtrList_Basis(out pl, out neuePointerList))
                {
                    string sourceDevice = String.Format(Properties.Resources.TextModulBasisKennung, pl.Device).Trim(new char[] { ' ', '\0' });
                    // A match on the first prefix returns with the status still unchanged, while a
                    // match on the second prefix sets APPL. If neither matches, the values set so
                    // far remain, for example address 1 with NONE from the NW branch.
                    if (sourceDevice.StartsWith(StringResources.ReadString(44249), true, CultureInfo.CurrentCulture))
                    {
                        _device_Ist = (byte)0;
                        return;
                    }
                    if (sourceDevice.StartsWith(StringResources.ReadString(42640), true, CultureInfo.CurrentCulture))
                    {
                        _device_Ist = (byte)1;
                        _statusIst = Status.APPL;
                        return;
                    }
                }
                else
                {
                    _device_Ist = (byte)0;
                    _statusIst = Status.NONE;
                }
            }
        }

        /// <summary>
        /// Startet den Download der Datei.
        /// </summary>
        protected override void DoWork(DoWorkEventArgs e)
        {
            // timeout is declared outside the try block because TryParse writes into it for each
            // wait line.
            TransferHelper wsTransfer = this.TransferHelper;
            int timeout = 0;

            try
            {
                // Angeben, dass wir beginnen ...
                FireTransferProgress(0, Properties.Resources.StartCommunicationWriteFirmware);

                // Only the underlying stream is disposed, in the finally block. The reader
                // wrapping it is left to go out of scope.
                StreamReader streamReader = new StreamReader(m_sourceStream);

                // Wenn die Datei leer ist, dann brauchen wir nicht weiter zu machen.
                if (streamReader.BaseStream.Length <= 0L)
                {
                    FireTransferFailed(m_mainWindow.Translate(Properties.Resources.FileNoData_Error), false);
                    return;
                }
                // Records are sent with the status codec. The mode-switch branch swaps codecs and
                // sets this one back when it finishes without failing.
                wsTransfer.IhexCodec = m_codecStatus;

                bool verifyScript = true;
                int idxCode = 0;
                int percent = 0;
                bool ohneEchoPruefung = false;

                string line = null;
                // Peek returns a negative value at the end of the stream, which ends the script.
                while (streamReader.Peek() >= 0)
                {
                    line = streamReader.ReadLine();
                    // An empty line is skipped; the lines after it are still sent.
                    if (line == null || line.Length <= 0)
                    {
                        continue;
                    }

                    // Zeile mit // steht für Kommentar.
                    if (line.StartsWith(StringResources.ReadString(44293)))
                    {
                        line = line.Remove(0, 2);

                        if (int.TryParse(line, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out timeout))
                        {
                            FireTransferProgress(0, m_mainWindow.Translate(String.Format(Properties.Resources.WaitXSec, timeout)));
                            System.Threading.Thread.Sleep(timeout);
                        }
                        else
                        {
                            FireTransferProgress(0, m_mainWindow.Translate(String.Format(StringResources.ReadString(44304), line)));
                        }
                    }

                    // Boot-Meldung, sollte die Boot-Datei laufen.
                    else if (line.StartsWith(StringResources.ReadString(44401)) || (line.StartsWith(StringResources.ReadString(44416))) || (line.StartsWith(StringResources.ReadString(44431))) || (line.StartsWith(StringResources.ReadString(44446))))
                    {
                        byte bAdrSoll = (byte)0;
                        byte bAdrIst = (byte)0;

                        Status statusSoll = Status.NONE;
                        Status statusIst = Status.NONE;
                        bool test = false;
                        PointerList_NW pl_nw;
                        PointerList_Basis pl;
                        bool neuePointerList;

                        if (line.StartsWith(StringResources.ReadString(44401)) || line.StartsWith(StringResources.ReadString(44431)))
                        {
                            bAdrSoll = (byte)0;
                            statusSoll = line.StartsWith(StringResources.ReadString(44401)) ? Status.BOOT : Status.APPL;
                            string meldung = line.StartsWith(StringResources.ReadString(44401)) ? StringResources.ReadString(44484) : StringResources.ReadString(44461);
                            FireTransferProgress(0, m_mainWindow.Translate(String.Format(Properties.Resources.SwitchNWTo, meldung)));
                        }
                        else if (line.StartsWith(StringResources.ReadString(44416)) || line.StartsWith(StringResources.ReadString(44446)))
                        {
                            bAdrSoll = (byte)1;
                            statusSoll = line.StartsWith(StringResources.ReadString(44416)) ? Status.BOOT : Status.APPL;
                            string meldung = line.StartsWith(StringResources.ReadString(44416)) ? StringResources.ReadString(44484) : StringResources.ReadString(44461);
                            FireTransferProgress(0, m_mainWindow.Translate(String.Format(Properties.Resources.SwitchBasisTo, meldung)));
                        }

                        // Device queries use the receive codec from here until this branch
                        // restores the status codec.
                        wsTransfer.IhexCodec = m_codecReceive;

                        GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                        // The checks run in stages. First comes an exact match, then the handling
                        // of an unidentified device, then switching the address, and last
                        // switching the mode. Each stage queries the device again.
                        if ((statusIst == statusSoll) && (bAdrIst == bAdrSoll))
                        {
                            test = true;
                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.DeviceModus_OK));
                        }
                        else if ((statusIst == Status.NONE) && (bAdrIst == 0))
                        {
                            // An unidentified device at address 0 is accepted as already being in
                            // boot mode when that is the target.
                            if ((statusSoll == Status.BOOT) && (bAdrSoll == 0))
                            {
                                test = true;
                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.DeviceModus_OK));
                            }
                            else if (wsTransfer.ReadPtrList_NW(out pl_nw))
                            {
                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.NWSwitchStatus));
                                if (wsTransfer.SendApplicationCommand_NW(pl_nw.ApplStartAdr))
                                {
                                    GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                    if ((statusIst == Status.BOOT) && (bAdrIst == 0))
                                    {
                                        // If the device still reports BOOT after the start command
                                        // while APPL at address 0 was wanted, the run fails here.
                                        if ((statusSoll == Status.APPL) && (bAdrSoll == 0))
                                        {
                                            FireTransferFailed(m_mainWindow.Translate(Properties.Resources.NWAtBootloader_Error), false);
                                            return;
                                        }
                                    }
                                    else if ((statusIst == Status.APPL) && (bAdrIst == 0))
                                    {
                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.StartNW_OK));
                                    }
                                }
                            }
                        }

                        // Falsches Gerät, dann auf das gewünschte Gerät umschalten
                        if (test == false)
                        {
                            GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                            if (bAdrIst != bAdrSoll)
                            {
                                // If SwitchToDevice returns false, no failure is raised. The next
                                // stage then finds the address unchanged and skips the mode
                                // change, and the script goes on.
                                if (wsTransfer.SwitchToDevice(bAdrSoll))
                                {
                                    GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                    if (bAdrIst == bAdrSoll)
                                    {
                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.SwitchDevice_OK));
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate(String.Format(Properties.Resources.SwitchTo_Error, (object)bAdrSoll)), false);
                                        return;
                                    }
                                }
                            }
                        }

                        // The mode stage acts only when the address now matches. Otherwise it does
                        // nothing and the script continues.
                        if (test == false)
                        {
                            GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                            if (bAdrIst == bAdrSoll)
                            {
                                if (statusIst == statusSoll)
                                {
                                    FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.OK));
                                }
                                else
                                {
                                    // Address 0 takes its direction from statusSoll, using start
                                    // addresses read from the NW pointer list. If that list cannot
                                    // be read, no command is sent, but the wait and the final
                                    // check still run.
                                    switch (bAdrSoll)
                                    {
                                        case 0:
                                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.NWSwitchStatus));
                                            if (wsTransfer.ReadPtrList_NW(out pl_nw))
                                            {
                                                switch (statusSoll)
                                                {
                                                    case Status.BOOT:
                                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ApplikationToBootloader));
                                                        if (!wsTransfer.SendBootloaderCommand_NW(pl_nw.BootStartAdr))
                                                        {
                                                            FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ApplikationToBootloaderNW_Error), false);
                                                            return;
                                                        }
                                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ApplikationToBootloader_OK));
                                                        break;

                                                    case Status.APPL:
                                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.BootloaderToApplikation));
                                                        if (!wsTransfer.SendApplicationCommand_NW(pl_nw.ApplStartAdr))
                                                        {
                                                            FireTransferFailed(m_mainWindow.Translate(Properties.Resources.BootloaderToApplikationNW_Error), false);
                                                            return;
                                                        }
                                                        GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.BootloaderToApplikation_OK));
                                                        break;
                                                }
                                            }
                                            break;

                                        // For address 1 the direction depends on whether the Basis
                                        // pointer list can be read, not on statusSoll. A readable
                                        // list leads to the bootloader command. Otherwise the
                                        // application command is sent and its result is ignored.
                                        case 1:
                                            FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.BasisSwitchStatus));
                                            if (wsTransfer.ReadPtrList_Basis(out pl, out neuePointerList))
                                            {
                                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ApplikationToBootloader));
                                                if (!wsTransfer.SendBootloaderCommand_Basis())
                                                {
                                                    FireTransferFailed(m_mainWindow.Translate(Properties.Resources.ApplikationToBootloaderBasis_Error), false);
                                                    return;
                                                }
                                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.ApplikationToBootloader_OK));
                                            }
                                            else
                                            {
                                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.BootloaderToApplikation));
                                                wsTransfer.SendApplicationCommand_Basis();
                                                FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.BootloaderToApplikation_OK));
                                            }
                                            break;
                                    }
                                    FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.WaitPlease));
                                    // Waits one second before the last query, which must report
                                    // exactly the requested address and status, or the whole
                                    // script fails naming this line.
                                    System.Threading.Thread.Sleep(1000);
                                    GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                    if ((statusIst == statusSoll) && (bAdrIst == bAdrSoll))
                                    {
                                        FireTransferProgress(0, m_mainWindow.Translate(Properties.Resources.OK));
                                    }
                                    else
                                    {
                                        FireTransferFailed(m_mainWindow.Translate(String.Format(Properties.Resources.WriteFirmwareKommando_Error, line)), false);
                                        return;
                                    }
                                }
                            }
                        }
                        // Only reached when the branch does not fail. A failing return leaves the
                        // receive codec in place.
                        wsTransfer.IhexCodec = m_codecStatus;
                    }
                    else if (line.StartsWith(StringResources.ReadString(44505)))
                    {
                        // This flag applies only to the next record. It is passed as
                        // SendHexString's second argument, and the record branch clears it after
                        // that send.
                        ohneEchoPruefung = true;
                    }
                    else
                    {
                        // Position belongs to the underlying stream, which StreamReader advances
                        // in buffered blocks, so the value moves in steps of the buffer rather
                        // than per line. For example, a position of 512 in a 2048-byte file gives
                        // 25.
                        percent = (int)(streamReader.BaseStream.Position * 100 / streamReader.BaseStream.Length);
                        // Substring(3, 4) takes the four characters after the colon and the two
                        // byte-count digits, which are the load address field of an Intel HEX
                        // record. A line shorter than seven characters makes Substring throw.
                        FireTransferProgress(percent, String.Format(String.Concat(m_mainWindow.Translate(Properties.Resources.WriteFirmwareWriteAdress), StringResources.ReadString(44522)), line.Substring(3, 4)));
                        // Adds half the length of the text after its first character. For a
                        // 43-character record this adds 21. The total is reported on success.
                        idxCode += (line.Length - 1) / 2;
                        // A resource string is appended to each line before sending. A false
                        // result fails the transfer and stops the script.
                        if (!wsTransfer.SendHexString(String.Concat(line, StringResources.ReadString(44533)), ohneEchoPruefung))
                        {
                            FireTransferFailed(m_mainWindow.Translate(Properties.Resources.WriteFirmwareSendData_Error), false);
                            return;
                        }
                        // The communication stream is flushed only after the first record.
                        // verifyScript then stays false for the rest of the run.
                        if (verifyScript)
                        {
                            wsTransfer.CommStream.Flush();
                            verifyScript = false;
                        }
                        ohneEchoPruefung = false;
                    }
                }

                // Leaves the helper on the receive codec for whatever uses it after the transfer.
                wsTransfer.IhexCodec = m_codecReceive;
                FireTransferProgress(100, m_mainWindow.Translate(Properties.Resources.EndCommunicationWriteFirmware));
                // Reports success with the accumulated idxCode count.
                FireTransferSuccess(idxCode);
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the caller
                // must not reuse the stream afterwards.
                m_sourceStream.Dispose();
            }
        }

        /// <summary>
        /// The mode GetDeviceInfo reports and DoWork compares against. NONE means the identifier
        /// matched no known prefix, or no pointer list could be read.
        /// </summary>
        public enum Status : int
        {
            NONE = 0,
            BOOT = 1,
            APPL = 2,
        }
    }
}

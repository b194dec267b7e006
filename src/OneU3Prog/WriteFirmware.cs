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
            // Stays false when the NW query fails or reports module 1. Only then is the basis
            // pointer list read.
            bool statusErkannt = false;
            _device_Ist = (byte)0;
            _statusIst = Status.NONE;
            PointerList_NW pl_nw;

            if (_transfer.GetPointerList_NW(out pl_nw))
            {
                // Identifiers are formatted and trimmed of spaces and NUL padding before the
                // prefix checks. The checks ignore case.
                string sourceNw = String.Format(Properties.Resources.TextModulBasisKennung, pl_nw.DeviceID).Trim(new char[] { ' ', '\0' });

                // Test auf NW-Kennung
                if (sourceNw.StartsWith(StringResources.ReadString(44249), true, CultureInfo.CurrentCulture))
                {
                    _device_Ist = (byte)0;
                    statusErkannt = true;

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
                    // On this path the mode stays NONE. The basis branch below then sets module 1
                    // to APPL.
                    _device_Ist = (byte)1;
                }
                else
                {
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

            if (statusErkannt == false)
            {
                PointerList_Basis pl;
                bool neuePointerList;

                if (_transfer.GetPointerList(out pl, out neuePointerList))
                {
                    string sourceDevice = String.Format(Properties.Resources.TextModulBasisKennung, pl.Device).Trim(new char[] { ' ', '\0' });
                    if (sourceDevice.StartsWith(StringResources.ReadString(44249), true, CultureInfo.CurrentCulture))
                    {
                        // The mode stays as set before this point, which is NONE on this path.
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
                    // If the basis list cannot be read, the result is module 0 with mode NONE. The
                    // caller cannot tell this apart from a module 0 that gave no mode.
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
            TransferHelper wsTransfer = new TransferHelper(this);
            int timeout = 0;

            try
            {
                // Angeben, dass wir beginnen ...
                CommUpdateEvents.StatusChanged(this, 0, Properties.Resources.TextStatusFirmwareUpdatingStart);

                StreamReader streamReader = new StreamReader(m_sourceStream);

                // Wenn die Datei leer ist, dann brauchen wir nicht weiter zu machen.
                if (streamReader.BaseStream.Length <= 0L)
                {
                    CommUpdateEvents.Abort(this, m_mainWindow.Translate(Properties.Resources.TextErrorFileEmpty), false);
                    return;
                }
                // Data lines are sent with the status codec. Device queries switch to the receive
                // codec temporarily.
                wsTransfer.SetCodec(m_codecStatus);

                bool verifyScript = true;
                int idxCode = 0;
                int percent = 0;
                bool ohneEchoPruefung = false;

                string line = null;
                while (streamReader.Peek() >= 0)
                {
                    line = streamReader.ReadLine();
                    // An empty line ends the script, even if more lines follow it. The loop stops
                    // and the run reports success with whatever was sent up to that point.
                    if (line == null || line.Length <= 0)
                    {
                        break;
                    }

                    // Zeile mit // steht für Kommentar.
                    if (line.StartsWith(StringResources.ReadString(44293)))
                    {
                        // Removes the two-character comment marker. The rest of the line is either
                        // a wait time in milliseconds or text to show.
                        line = line.Remove(0, 2);

                        // A comment holding only an integer is a pause. For example, "//500"
                        // sleeps 500 ms on this worker thread. A negative value other than -1
                        // makes Thread.Sleep throw.
                        if (int.TryParse(line, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out timeout))
                        {
                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(String.Format(Properties.Resources.TextStatusFirmwareWait, timeout)));
                            System.Threading.Thread.Sleep(timeout);
                        }
                        else
                        {
                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(String.Format(StringResources.ReadString(44304), line)));
                        }
                    }

                    // Boot-Meldung, sollte die Boot-Datei laufen.
                    else if (line.StartsWith(StringResources.ReadString(44401)) || (line.StartsWith(StringResources.ReadString(44416))) || (line.StartsWith(StringResources.ReadString(44431))) || (line.StartsWith(StringResources.ReadString(44446))))
                    {
                        // A module/mode line asks for a target module (0 or 1) and mode (BOOT or
                        // APPL). The steps below first check the device state, then switch module,
                        // then switch mode, and finally read the state again to confirm it.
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
                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(String.Format(Properties.Resources.TextStatusFirmwareModuleNw, meldung)));
                        }
                        else if (line.StartsWith(StringResources.ReadString(44416)) || line.StartsWith(StringResources.ReadString(44446)))
                        {
                            bAdrSoll = (byte)1;
                            statusSoll = line.StartsWith(StringResources.ReadString(44416)) ? Status.BOOT : Status.APPL;
                            string meldung = line.StartsWith(StringResources.ReadString(44416)) ? StringResources.ReadString(44484) : StringResources.ReadString(44461);
                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(String.Format(Properties.Resources.TextStatusFirmwareModuleBasis, meldung)));
                        }

                        // Device queries use the receive codec. The status codec is restored after
                        // this block, before any data lines are sent.
                        wsTransfer.SetCodec(m_codecReceive);

                        GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                        if ((statusIst == statusSoll) && (bAdrIst == bAdrSoll))
                        {
                            test = true;
                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFileStart));
                        }
                        else if ((statusIst == Status.NONE) && (bAdrIst == 0))
                        {
                            if ((statusSoll == Status.BOOT) && (bAdrSoll == 0))
                            {
                                test = true;
                                CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFileStart));
                            }
                            else if (wsTransfer.GetPointerList_NW(out pl_nw))
                            {
                                CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFileMatchEcho));
                                if (wsTransfer.StartAppl(pl_nw.ApplStartAdr))
                                {
                                    GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                    if ((statusIst == Status.BOOT) && (bAdrIst == 0))
                                    {
                                        // When application mode on module 0 is wanted but starting
                                        // the application leaves the device in boot, the run is
                                        // aborted instead of continuing to retry.
                                        if ((statusSoll == Status.APPL) && (bAdrSoll == 0))
                                        {
                                            CommUpdateEvents.Abort(this, m_mainWindow.Translate(Properties.Resources.TextMsgErrorFirmwareDevice), false);
                                            return;
                                        }
                                    }
                                    else if ((statusIst == Status.APPL) && (bAdrIst == 0))
                                    {
                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextMsgProgrammerStartAppl));
                                    }
                                }
                            }
                        }

                        // Falsches Gerät, dann auf das gewünschte Gerät umschalten
                        if (test == false)
                        {
                            // The device is read again because the probe above may have changed
                            // its state.
                            GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                            if (bAdrIst != bAdrSoll)
                            {
                                // If SelectDevice fails, nothing is aborted here. The mode check
                                // below reads the device again and only acts when the address
                                // matches.
                                if (wsTransfer.SelectDevice(bAdrSoll))
                                {
                                    GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                    if (bAdrIst == bAdrSoll)
                                    {
                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusDeviceSelected));
                                    }
                                    else
                                    {
                                        CommUpdateEvents.Abort(this, m_mainWindow.Translate(String.Format(Properties.Resources.TextMsgErrorFirmwareProgrammer, (object)bAdrSoll)), false);
                                        return;
                                    }
                                }
                            }
                        }

                        if (test == false)
                        {
                            GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                            if (bAdrIst == bAdrSoll)
                            {
                                if (statusIst == statusSoll)
                                {
                                    CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusOk));
                                }
                                else
                                {
                                    // Module 0 changes mode through the start addresses in its NW
                                    // pointer list. Module 1 uses the basis commands instead.
                                    switch (bAdrSoll)
                                    {
                                        case 0:
                                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFileMatchEcho));
                                            if (wsTransfer.GetPointerList_NW(out pl_nw))
                                            {
                                                switch (statusSoll)
                                                {
                                                    case Status.BOOT:
                                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareModuleBootMessage));
                                                        if (!wsTransfer.StartBoot(pl_nw.BootStartAdr))
                                                        {
                                                            CommUpdateEvents.Abort(this, m_mainWindow.Translate(Properties.Resources.TextMsgErrorFirmwareToBoot), false);
                                                            return;
                                                        }
                                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextMsgFirmwareRestartBoot));
                                                        break;

                                                    case Status.APPL:
                                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareModuleApplMessage));
                                                        if (!wsTransfer.StartAppl(pl_nw.ApplStartAdr))
                                                        {
                                                            CommUpdateEvents.Abort(this, m_mainWindow.Translate(Properties.Resources.TextMsgErrorFirmwareToAppl), false);
                                                            return;
                                                        }
                                                        GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextMsgFirmwareRestartAppl));
                                                        break;
                                                }
                                            }
                                            break;

                                        case 1:
                                            CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareOldModule));
                                            if (wsTransfer.GetPointerList(out pl, out neuePointerList))
                                            {
                                                CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareModuleBootMessage));
                                                if (!wsTransfer.StartBootBasis())
                                                {
                                                    CommUpdateEvents.Abort(this, m_mainWindow.Translate(Properties.Resources.TextMsgErrorFirmwareOldToBoot), false);
                                                    return;
                                                }
                                                CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextMsgFirmwareRestartBoot));
                                            }
                                            else
                                            {
                                                CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareModuleApplMessage));
                                                wsTransfer.StartApplBasis();
                                                CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextMsgFirmwareRestartAppl));
                                            }
                                            break;
                                    }
                                    CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareWaitRestart));
                                    // Gives the device one second to restart before its state is
                                    // read again. If the state still differs from the requested
                                    // one, the whole run is aborted with the script line.
                                    System.Threading.Thread.Sleep(1000);
                                    GetDeviceInfo(wsTransfer, out bAdrIst, out statusIst);
                                    if ((statusIst == statusSoll) && (bAdrIst == bAdrSoll))
                                    {
                                        CommUpdateEvents.StatusChanged(this, 0, m_mainWindow.Translate(Properties.Resources.TextStatusOk));
                                    }
                                    else
                                    {
                                        CommUpdateEvents.Abort(this, m_mainWindow.Translate(String.Format(Properties.Resources.TextMsgErrorFirmwareStatus, line)), false);
                                        return;
                                    }
                                }
                            }
                        }
                        wsTransfer.SetCodec(m_codecStatus);
                    }
                    else if (line.StartsWith(StringResources.ReadString(44505)))
                    {
                        // Tells the next data line to be sent without an echo check.
                        ohneEchoPruefung = true;
                    }
                    else
                    {
                        // Progress is how far the stream has been read, not how many lines have
                        // been sent. StreamReader reads ahead into its buffer, so Position can run
                        // ahead of the current line. It can reach 100 before the last lines are
                        // sent.
                        percent = (int)(streamReader.BaseStream.Position * 100 / streamReader.BaseStream.Length);
                        // Substring(3, 4) needs every data line to have at least 7 characters. A
                        // shorter line throws here before anything is sent. In Intel HEX these
                        // four characters are the record address, shown as the progress position.
                        CommUpdateEvents.StatusChanged(this, percent, String.Format(String.Concat(m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareUpdatingPercent), StringResources.ReadString(44522)), line.Substring(3, 4)));
                        // Counts bytes by taking the line length minus one leading character and
                        // halving it. For example, a 43-character line adds 21. The total is
                        // reported by FinishPercentage at the end.
                        idxCode += (line.Length - 1) / 2;
                        if (!wsTransfer.TransferAnwServi(String.Concat(line, StringResources.ReadString(44533)), ohneEchoPruefung))
                        {
                            CommUpdateEvents.Abort(this, m_mainWindow.Translate(Properties.Resources.TextMsgErrorFirmwareTransfer), false);
                            return;
                        }
                        // Refills the transmit FIFO only once, after the first data line has been
                        // sent successfully. Later lines do not repeat this.
                        if (verifyScript)
                        {
                            wsTransfer.TransferRefillTxFifo((byte)0);
                            verifyScript = false;
                        }
                        // The no-echo flag set by a marker line applies only to the next data line
                        // and is cleared after it is sent.
                        ohneEchoPruefung = false;
                    }
                }

                wsTransfer.SetCodec(m_codecReceive);
                CommUpdateEvents.StatusChanged(this, 100, m_mainWindow.Translate(Properties.Resources.TextStatusFirmwareUpdatingOk));
                CommUpdateEvents.FinishPercentage(this, idxCode);
            }
            finally
            {
                // The source stream is disposed on every exit, including early returns and aborts.
                // Callers must not use it after this.
                m_sourceStream.Dispose();
            }
        }

        /// <summary>
        /// NONE means the mode could not be determined from the identifiers.
        /// </summary>
        public enum Status : int
        {
            NONE = 0,
            BOOT = 1,
            APPL = 2,
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;


namespace USBCS
{
    /// \brief      Client Serial Stream wrapper around FTDI USB UART.
    /// 
    /// Tries to open one particular FTDI device, or the first one that it finds.
    ///
    public class FtdiUsbSerialClient : IDisposable
    {
        /// Private members
        private string m_sDeviceDescription;
        private string m_sDeviceSerial;
        private FTDIWrapper m_ftdi;

        /// <summary>
        /// Switches the trace log of the streams GetStream makes. MainWindow's static constructor
        /// copies its WRITE_LOG_FILES here, so USBCS does not need the window.
        /// </summary>
        public static bool WRITE_LOG_FILES = false;

        /// <summary>
        /// Create a FTDI Connection object on the given device description. 
        /// </summary>
        /// <param name="_description">Text description of the device to find</param>
        /// <param name="_serial">Serial number of the device to find</param>
        public FtdiUsbSerialClient(string _description, string _serial)
        {
            m_sDeviceDescription = _description;
            m_sDeviceSerial = _serial;
            m_ftdi = new FTDIWrapper();
        }

        /// <summary>
        /// Create a FTDI Connection object on the given device description. 
        /// </summary>
        /// <param name="_description">Text description of the device to find</param>
        public FtdiUsbSerialClient(string _description)
            : this(_description, "")
        { }

        /// <summary>
        /// Create a FTDI Connection object on the first available device. 
        /// </summary>
        public FtdiUsbSerialClient()
            : this("", "")
        { }

        /// <summary>
        /// Get/Set the defined device description.
        /// </summary>
        public String DeviceDescription
        {
            get { return m_sDeviceDescription; }
            set { m_sDeviceDescription = value; }
        }

        /// <summary>
        /// Get/Set the defined device serial number.
        /// </summary>
        public String DeviceSerial
        {
            get { return m_sDeviceSerial; }
            set { m_sDeviceSerial = value; }
        }

        /// <summary>
        /// Scan for attached FTDI devices & return the description.
        /// </summary>
        public List<UsbDeviceInfo> DeviceInformation
        {
            get 
            {
                // Each access scans again into a new list. It is empty after Close.
                List<UsbDeviceInfo> infoList = new List<UsbDeviceInfo>();
                if (m_ftdi != null)
                {
                    m_ftdi.GetDeviceInfoList(infoList);
                }
                return infoList;
            } 
        }

        /// <summary>
        /// Check if the device is currently open & connected
        /// </summary>
        public bool IsOpen
        {
            get { return (m_ftdi == null) ? false : m_ftdi.IsOpen(); }
        }

        /// <summary>
        /// Open the connection and configure it.
        /// </summary>
        /// <param name="_baudrate">Baudrate - 300, 2400, 4800, 9600, 57600, 115200</param>
        /// <param name="_databits">Number of data bits - (5=5 bits, 6=6 bits, 7=7 bits, 8=8 bits)</param>
        /// <param name="_stopbits">Number of stop bits - (0=1 bit, 1=1 5 bit, 2=2 bits)</param>
        /// <param name="_parity">Parity - (0=None, 1=Odd, 2=Even, 3=Mark, 4=Space)</param>
        /// <returns>Returns true it success, or false if something broken.</returns>
        public bool Open(int _baudrate, byte _databits, byte _stopbits, byte _parity)
        {
            if (m_ftdi == null)
                return false;

            bool bOpenGood = false;
            try
            {
                // A serial longer than ftNoSerialNumberSearchLength opens that device; otherwise
                // the device of the description is opened, or the first one where the description
                // is empty. A null serial throws here, is caught below and gives false.
                if (m_sDeviceSerial.Length > FTDIWrapper.Constants.ftNoSerialNumberSearchLength)
                {
                    bOpenGood = m_ftdi.OpenByStrings(m_sDeviceSerial, "");
                }
                else
                {
                    bOpenGood = m_ftdi.OpenByStrings("", m_sDeviceDescription);
                }

                if (bOpenGood)
                {
                    // The order is reset, set USB transfer sizes, reset again, then the line
                    // settings. DTR and RTS are raised last, once the line parameters are in
                    // place.
                    m_ftdi.ResetDevice();
                    m_ftdi.SetUSBParameters(64, 64);
                    m_ftdi.ResetDevice();
                    m_ftdi.SetBaudRate((uint)_baudrate);
                    m_ftdi.SetDataCharacteristics(_databits, _stopbits, _parity);
                    // Flow control is off, so the XON/XOFF characters 0x11 and 0x13 are passed but
                    // have no effect.
                    m_ftdi.SetFlowControl(FTDIWrapper.Constants.ftFlowOff, 0x11, 0x13);
                    m_ftdi.SetDtr();
                    m_ftdi.SetRts();
                }
            }
            catch (Exception)
            {
                // Close only a device this call opened, so a failed configuration step never
                // leaves the handle open.
                if (bOpenGood)
                {
                    m_ftdi.Close();
                }
                bOpenGood = false;
            }
            return bOpenGood;
        }

        /// <summary>
        /// Close the device - if its open.
        /// </summary>
        public void Close()
        {            
            if (m_ftdi != null)
            {
                bool flag = m_ftdi.Close();
                // The wrapper is dropped, so after Close this object cannot be opened again,
                // IsOpen stays false and GetStream returns null.
                m_ftdi = null;
            }
        }

        /// <summary>
        /// Get the Communications Data stream for the FTDI Usb To Serial.
        /// </summary>
        /// <returns>The Stream object used for communications</returns>
        public Stream GetStream()
        {
            if (m_ftdi != null)
            {
                // Each call makes a new stream on the same wrapper. Closing any returned stream
                // closes the shared device.
                return new FtdiUsbStream(m_ftdi, WRITE_LOG_FILES);
            }
            return null;
        }

        /// <summary>
        /// Close the device if it was left open.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }

    public class FtdiUsbStream : Stream
    {
        FTDIWrapper m_ftdi;
        EventWaitHandle m_hReadReady;
        int m_nReadTimeout;
        int m_nWriteTimeout;
        bool m_bLogToFile;

        FileStream m_logfile;
        StreamWriter m_logwriter;

        public FtdiUsbStream(FTDIWrapper _openedFtdi, bool _logToFile)
        {
            m_ftdi = _openedFtdi;
            m_bLogToFile = _logToFile;

            // Auto-reset event, signalled by the driver when characters arrive. Read waits on it.
            m_hReadReady = new EventWaitHandle(false, EventResetMode.AutoReset);
            if (!m_ftdi.SetEventNotification(FTDIWrapper.Constants.ftEventRxChar, m_hReadReady.SafeWaitHandle))
            {
                throw new Exception("Failed to enable event notification");
            }

            // Open the trace log
            try
            {
                if (m_bLogToFile)
                {
                    bool doLog = true;
                    string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    string logpath = Path.Combine(desktop, "FTDI_USBSERIAL-C#.log");
                    // Any IOException while creating the log turns logging off instead of failing
                    // the stream.
                    if (!Directory.Exists(logpath))
                    {
                        doLog = true;
                    }
                    else
                    {
                        logpath = Path.GetDirectoryName(logpath);
                        if (logpath != null)
                        {
                            if (Directory.Exists(logpath))
                            {
                                doLog = true;
                            }
                        }
                    }
                    if (doLog)
                    {
                        string filePath = Path.Combine(logpath, "FTDI_USBSERIAL-C#.log");
                        m_logfile = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                        m_logwriter = new StreamWriter(m_logfile);
                        m_logwriter.AutoFlush = true;
                        m_logwriter.Write(string.Format("Log File: {0}\r\n", DateTime.Now));
                    }
                }
            }
            catch (IOException)
            {
                m_bLogToFile = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the log writer is released here. The device is released by Close.
            if (m_bLogToFile)
            {
                m_logwriter.Close();
            }
            GC.SuppressFinalize(this);
            base.Dispose(disposing);
        }
        
        public override void Close()
        {
            if (m_ftdi != null)
            {
                bool close = m_ftdi.Close();
                m_ftdi = null;

                if (m_bLogToFile)
                {
                    // Logged after the device is closed. This still works because the log writer
                    // is separate from the device.
                    log("Close()");
                }

                GC.SuppressFinalize(this);
            }
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override bool CanTimeout { get { return true; } }
        public override int ReadTimeout { get { return m_nReadTimeout; } set { m_nReadTimeout = value; } }
        public override int WriteTimeout { get { return m_nWriteTimeout; } set { m_nWriteTimeout = value; } }

        public override void Flush()
        {
        }

        public override long Length
        {
            get
            {
                // Bytes waiting in the receive queue. It is 0 when closed or when the query fails.
                uint len = 0;
                if (m_ftdi != null)
                {
                    if (m_ftdi.GetRxBytesAvailable(out len))
                    {
                        return len;
                    }
                }
                return 0;
            }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            uint read = 0;
            try
            {
                if (m_ftdi != null)
                {
                    do
                    {
                        // The first wait has no timeout, so with nothing queued Read blocks until
                        // the first receive event; with data queued it only takes the event. ReadTimeout
                        // only limits the later waits, when an event came but
                        // no data was queued. With the default ReadTimeout of 0, those later waits
                        // only test the event and do not wait.
                        m_hReadReady.WaitOne(Length > 0 ? 0 : Timeout.Infinite);    // Wait forever unless data is queued

                        // If there is data waiting, go for it
                        long rxbytes = Length;
                        if (rxbytes > 0)
                        {
                            // Never asks for more than is queued, so a call may return fewer bytes
                            // than requested. For example, with 3 bytes queued and count 10, only
                            // 3 are read.
                            count = (int)Math.Min(rxbytes, count);
                            byte[] data = new byte[count];
                            if (!m_ftdi.Read(data, out read))
                            {
                                break;
                            }
                            Array.Copy(data, 0, buffer, offset, (int)read);
                            log("Receive", data, read);
                            break;
                        }
                        else
                        {
                            // No data ready, but we got an event.  Check for timeout
                        }
                    } while (m_hReadReady.WaitOne(ReadTimeout, false));

                    // A timeout, a failed driver read or a closed device all return 0, which
                    // callers see the same as end of stream.
                    if (read == 0)
                    {
                        log("Read timeout!");
                    }                  
                }
            }
            catch (FTDIWrapper.Exception ex)
            {
                log("Exception in Read() command: " + ex.ToString());
                // Driver exceptions are logged and turned into a 0-byte read rather than passed
                // on.
                read = 0;
            }
            return (int)read;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return;
            }

            if (m_ftdi != null)
            {
                try
                {
                    // The slice is copied into its own array because the wrapper writes a whole
                    // array. The count actually written is logged and checked.
                    byte[] data = new byte[count];
                    Array.Copy(buffer, offset, data, 0, count);
                    uint written;
                    bool flag = m_ftdi.Write(data, out written);
                    log("Send", data, written);
                    if (!flag || written != count)
                    {
                        throw new IOException("Write to device failed");
                    }
                }
                catch (FTDIWrapper.Exception ex)
                {
                    log("Exception in Read() command: " + ex.ToString());
                    throw new IOException(ex.Message, ex);
                }
            }
        }

        private void log(string eventString, byte[] data, uint length)
        {
            if (m_bLogToFile)
            {
                // Decoded with the system ANSI code page. Leading and trailing CR/LF are trimmed
                // so each entry stays on one line.
                string dataString = Encoding.Default.GetString(data);
                log(eventString + dataString.Trim(new char[] { '\r', '\n' }));
            }
        }

        public void log(string _text)
        {
            if (m_bLogToFile)
            {
                DateTime now = DateTime.Now;
                // The entry is stamped as date, short time, then seconds and milliseconds. For
                // example, 5 s and 7 ms give ":05.007".
                m_logwriter.Write(string.Format("[{0} {1}:{2:00}.{3:000}] {4} \r\n",
                    now.ToShortDateString(),
                    now.ToShortTimeString(),
                    now.Second,
                    now.Millisecond,
                    _text));
            }
        }
    }
}

/*
 * Sends commands over a stream as framed records and reads back the replies, using a codec that
 * encodes and decodes frames and reports each frame through callbacks. Each send method resets the
 * shared CommandState field and the codec, calls Encode, and checks that field right after to see
 * whether a frame came out to write. Reads allow one pending BeginRead at a time;
 * ReadReadyCallback finishes it and signals an event, so a read that outlasts one wait is taken up
 * by the next call. A data command gathers records until one of EOF type, sorts them by address
 * and copies their payloads into the caller's buffer. Abort stops waits through a flag and an
 * event, and traffic and retries are appended to a log file under Documents.
 */
namespace IntelHexCodec
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class IhexCommandLayer
    {
        /// <summary>
        /// The send and read methods check this right after Encode or Decode returns. It is a
        /// struct held in a field, so ResetState and the callbacks change it in place, and a local
        /// copy would not see later updates.
        /// </summary>
        private CommandState receiveResults;
        private int _timeout;
        private int _retries;
        /// <summary>
        /// Set by Abort and cleared at the start of each send method. A wait that ends before its
        /// read or write finishes returns failure only while this is true.
        /// </summary>
        private bool _userCancel = false;

        /// <summary>
        /// Folder holding Log.txt, set to Documents\Log by SetupLogFolder; AddDataLog writes
        /// nothing while the folder does not exist.
        /// </summary>
        public string m_logFileFolder;
        /// <summary>
        /// Signalled by Abort and passed as the first handle to the waits in viewAckOK, so setting
        /// it ends a pending wait early. It stays signalled until it is reset through CancelEvent;
        /// this class clears only the flag.
        /// </summary>
        private ManualResetEvent _cancelEvent;

        private IhexCodec _codec = null;

        /// <summary>
        /// Swapping the codec moves the five frame callbacks from the old codec to the new one and
        /// clears the exchange state. The new value must not be null, because Reset is called on
        /// it.
        /// </summary>
        public IhexCodec Codec
        {
            get { return this._codec; }
            set
            {
                // Unsubscribing with freshly built delegates works because delegates compare equal
                // by target and method; a null old codec is skipped.
                this.UnregisterCodecCallbacks(this._codec);
                this._codec = value;
                this.RegisterCodecCallbacks(this._codec);
                this.receiveResults.ResetState();
                this._codec.Reset();
            }
        }

        private Stream commStream = null;

        public Stream CommStream
        {
            get { return this.commStream; }
            set { this.commStream = value; }
        }

        /// <summary>
        /// Stores the value and applies it as WriteTimeout on the current stream; a stream assigned
        /// later through CommStream keeps its own setting.
        /// </summary>
        public int Timeout
        {
            get { return this._timeout; }
            set
            {
                this._timeout = value;
                this._timeout = value;

                if (commStream != null)
                {
                    commStream.WriteTimeout = value;
                }
            }
        }

        public int MaxRetry
        {
            get { return this._retries; }
            set { this._retries = value; }
        }

        public bool UserCancel
        {
            get { return this._userCancel; }
            set { this._userCancel = value; }
        }

        public ManualResetEvent CancelEvent
        {
            get { return this._cancelEvent; }
            set { this._cancelEvent = value; }
        }

        /// <summary>
        /// State the transfer helper puts the layer in after a read.
        /// </summary>
        public enum CommLayerState
        {
            WAIT_UNTIL_REC_END,
        }

        public CommLayerState CommandLayerState { get; set; }

        /// <summary>
        /// At most one BeginRead is outstanding, tracked by pendingRead and its target array
        /// pendingReadBuffer. ReadReadyCallback stores the byte count in numOfByteRead and then
        /// sets this event.
        /// </summary>
        private ManualResetEvent DataReceivedEvent;
        private int numOfByteRead = 0;
        private bool firstRead = false;
        private IAsyncResult pendingRead = null;
        private byte[] pendingReadBuffer = null;

        /// <summary>
        /// The stream must be non-null, since its WriteTimeout is set at once. The defaults are a
        /// 300 ms timeout, 3 retries and an unsignalled cancel event, and exceptions from
        /// SetupLogFolder are not caught here.
        /// </summary>
        public IhexCommandLayer(IhexCodec _codec, Stream _commStream)
        {
            this.m_logFileFolder = "";
            DataReceivedEvent = new ManualResetEvent(false);
            this._codec = _codec;
            this.commStream = _commStream;

            commStream.WriteTimeout = 300;

            this.RegisterCodecCallbacks(this._codec);

            _cancelEvent = new ManualResetEvent(false);

            // default leaves every flag false and every array null, the same as ResetState.
            this.receiveResults = default(CommandState);
            this._timeout = 300;
            this._retries = 3;
            this._userCancel = false;

            this.m_logFileFolder = "";

            SetupLogFolder();
        }

        private EventHandler<DataReceiveStatusEventArgs> DataReceiveStatusEvent = null;

        /// <summary>
        /// Raised through SendProgressReport once for each record that GetReceivedRecord reads.
        /// </summary>
        public event EventHandler<DataReceiveStatusEventArgs> DataReceiveStatus
        {
            add
            {
                // Add and remove build the new delegate and swap it in with CompareExchange,
                // looping until no other thread changed the field in between, so concurrent
                // subscribers are not lost.
                EventHandler<DataReceiveStatusEventArgs> statusEvent = this.DataReceiveStatusEvent;
                EventHandler<DataReceiveStatusEventArgs> statusEventAfter;
                do
                {
                    statusEventAfter = statusEvent;
                    EventHandler<DataReceiveStatusEventArgs> statusEventBefore
                        = (EventHandler<DataReceiveStatusEventArgs>)Delegate.Combine(statusEventAfter, value);
                    statusEvent = System.Threading.Interlocked.CompareExchange<EventHandler<DataReceiveStatusEventArgs>>(
                        ref this.DataReceiveStatusEvent, statusEventBefore, statusEventAfter);
                }
                while (statusEvent != statusEventAfter);
            }
            remove
            {
                EventHandler<DataReceiveStatusEventArgs> statusEvent = this.DataReceiveStatusEvent;
                EventHandler<DataReceiveStatusEventArgs> statusEventAfter;
                do
                {
                    statusEventAfter = statusEvent;
                    EventHandler<DataReceiveStatusEventArgs> statusEventBefore
                        = (EventHandler<DataReceiveStatusEventArgs>)Delegate.Remove(statusEventAfter, value);
                    statusEvent = System.Threading.Interlocked.CompareExchange<EventHandler<DataReceiveStatusEventArgs>>(
                        ref this.DataReceiveStatusEvent, statusEventBefore, statusEventAfter);
                }
                while (statusEvent != statusEventAfter);
            }
        }

        /// <summary>
        /// Maps codec events to the handlers that fill receiveResults: the decoded frame goes to
        /// ResponseData, the encoded frame to ReceivedData, ACK and NAK to their flags, and the
        /// error event to StatusReceived.
        /// </summary>
        private void RegisterCodecCallbacks(IhexCodec c)
        {
            if (c != null)
            {
                c.FrameDecoded += new FrameCallback(this.ByteArrayVersionFeedback);
                c.FrameEncoded += new FrameCallback(this.ByteArrayCapabilitiesFeedback);
                c.FrameAck += new AckCallback(this.CmdTrue);
                c.FrameNak += new NakCallback(this.ByteCmdFalse);
                c.FrameError += new FrameCallback(this.OirProgressReceived);
            }
        }

        private void UnregisterCodecCallbacks(IhexCodec c)
        {
            if (c != null)
            {
                c.FrameDecoded -= new FrameCallback(this.ByteArrayVersionFeedback);
                c.FrameEncoded -= new FrameCallback(this.ByteArrayCapabilitiesFeedback);
                c.FrameAck -= new AckCallback(this.CmdTrue);
                c.FrameNak -= new NakCallback(this.ByteCmdFalse);
                c.FrameError -= new FrameCallback(this.OirProgressReceived);
            }
        }

        /// <summary>
        /// The event wakes any current wait, and the flag makes the waiting read or write report
        /// failure instead of carrying on.
        /// </summary>
        public void Abort()
        {
            this._userCancel = true;
            bool isDone = this._cancelEvent.Set();
        }

        /// <summary>
        /// Results of one exchange. Each field is set by one codec callback and cleared by
        /// ResetState; NakCode keeps the byte that came with the NAK.
        /// </summary>
        private struct CommandState
        {
            public byte[] ResponseData;
            public bool HasResponse;

            public byte[] ReceivedData;
            public bool DataReceived;

            public bool AckReceived;
            public bool NakReceived;

            public byte NakCode;
            public bool StatusReceived;

            public void ResetState()
            {
                AckReceived = false;
                NakReceived = false;
                StatusReceived = false;

                NakCode = 0;
                DataReceived = false;
                ReceivedData = null;

                HasResponse = false;
                ResponseData = null;
            }
        }

        /// <summary>
        /// Sends a command and collects the returned records into _receiveBuffer. A try is repeated
        /// if no frame was encoded, the command was not acknowledged or a record read failed; after
        /// the third failure the method returns false and _bytesReceived stays 0.
        /// </summary>
        public bool SendCommandReceiveData(ICommand _command, byte[] _receiveBuffer, out int _bytesReceived)
        {
            _bytesReceived = 0;
            this.receiveResults.ResetState();
            this._codec.Reset();
            this._userCancel = false;

            bool _failed = false;
            // Fixed at three whatever MaxRetry is; MaxRetry sets the retries inside each try.
            int numOfTries = 3;

            do
            {
                this._codec.Encode(
                    300,
                    CmdToByteArray(_command));
                // Encode only encodes; the frame to write arrives through
                // ByteArrayCapabilitiesFeedback. If it did not arrive, this try is skipped.
                if (this.receiveResults.DataReceived)
                {
                    // Keyed by address, so records come out in ascending address order whatever
                    // order they arrived in. A second record with the same address makes Add throw
                    // ArgumentException.
                    SortedDictionary<ushort, IhexRecord> _receivedRecords = new SortedDictionary<ushort, IhexRecord>();
                    IhexRecord _receivedRecord = new IhexRecord();

                    if (this.WaitForCmdTrueOrResend(this.receiveResults.ReceivedData, _cancelEvent, false))
                    {
                        // A record may have been decoded from the same chunk that carried the ACK.
                        // It is kept, and an ACK frame is encoded and written for it before the
                        // other records are read.
                        if (this.receiveResults.HasResponse)
                        {
                            _receivedRecord = (IhexRecord)_receivedRecord.FromBuffer(
                                this.receiveResults.ResponseData);

                            _receivedRecords.Add(_receivedRecord.Address, _receivedRecord);

                            // Clearing first means the DataReceived check below sees only the
                            // frame that SendACK produced.
                            this.receiveResults.ResetState();
                            this._codec.Reset();
                            this._codec.SendACK();
                            if (this.receiveResults.DataReceived)
                            {
                                // The result of this write is not checked; the record loop runs
                                // either way.
                                bool isDone = this.WaitForACK(
                                    this.receiveResults.ReceivedData,
                                    _cancelEvent, 300);
                            }
                        }

                        // Reads records until one has the EOF type, which is not stored. A failed
                        // read fails this try and drops the records gathered so far, since the
                        // dictionary is rebuilt on each try.
                        while (true)
                        {
                            if (!this.GetReceivedRecord(_cancelEvent, out _receivedRecord))
                            {
                                _failed = true;
                                break;
                            }
                            if (_receivedRecord.Type == (byte)CommandCode.EOF)
                            {
                                _failed = false;
                                break;
                            }

                            _receivedRecords.Add(_receivedRecord.Address, _receivedRecord);
                        }

                        if (!_failed)
                        {
                            int _totalReceivedBytes = 0;

                            foreach (IhexRecord rec in _receivedRecords.Values)
                            {
                                // Each payload is clipped to the space left. For example, a
                                // 40-byte buffer and three 16-byte records copy 16, 16 and 8
                                // bytes, so _bytesReceived is 40, and any later record copies 0
                                // bytes.
                                int _restRFIDBytes = _receiveBuffer.Length - _totalReceivedBytes;
                                int _numOfBytesToRead = Math.Min(_restRFIDBytes, rec.Length);

                                // The first 4 bytes of the record buffer (count, address,
                                // type) are skipped; only the payload after them is copied.
                                Buffer.BlockCopy(
                                    rec.ToBuffer(),
                                    4,
                                    _receiveBuffer,
                                    _totalReceivedBytes,
                                    _numOfBytesToRead);
                                _totalReceivedBytes += _numOfBytesToRead;
                            }

                            _bytesReceived = _totalReceivedBytes;

                            return true;
                        }
                    }
                }
                numOfTries--;
            } while (numOfTries > 0);

            return false;
        }

        /// <summary>
        /// Sends one command and waits for its ACK, with NAK and timeout retries done in
        /// WaitForCmdTrueOrResend. With _ignoriereAntwort it returns as soon as the frame is
        /// written, and if Encode gives no frame it returns false without writing.
        /// </summary>
        public bool SendCommandReceiveAck(ICommand _command, bool _ignoriereAntwort)
        {
            this.receiveResults.ResetState();
            this._codec.Reset();
            this._userCancel = false;

            this._codec.Encode(
                300,
                CmdToByteArray(_command));
            if (this.receiveResults.DataReceived)
            {
                return this.WaitForCmdTrueOrResend(
                    this.receiveResults.ReceivedData,
                    _cancelEvent, _ignoriereAntwort);
            }

            return false;
        }

        /// <summary>
        /// Only writes the encoded frame and waits up to 300 ms for the write; no reply is read, so
        /// the result reflects the write alone.
        /// </summary>
        public bool SendCommandWithoutAck(ICommand _command)
        {
            this.receiveResults.ResetState();
            this._codec.Reset();
            this._userCancel = false;

            this._codec.Encode(
                300,
                CmdToByteArray(_command));
            if (this.receiveResults.DataReceived)
            {
                return this.WaitForACK(
                    this.receiveResults.ReceivedData,
                    _cancelEvent, 300);
            }

            return false;
        }

        /// <summary>
        /// The bytes the codec frames for a command. A record hands over its count, address, type
        /// and data only: ToBuffer's last byte is spare, and the codec appends its own checksum.
        /// </summary>
        private static byte[] CmdToByteArray(ICommand _command)
        {
            byte[] buffer = _command.ToBuffer();
            IhexRecord record = _command as IhexRecord;
            if (record != null)
            {
                // For example, a record with Length 16 gives 20 bytes: count, two address bytes,
                // type and 16 data bytes. Commands that are not records pass their buffer
                // unchanged.
                Array.Resize(ref buffer, 4 + record.Length);
            }
            return buffer;
        }

        /// <summary>
        /// The bytes stored here are the frame that the send methods write to the stream.
        /// </summary>
        private void ByteArrayCapabilitiesFeedback(int numberOfBytes, byte[] byteArray)
        {
            this.receiveResults.ReceivedData = byteArray;
            this.receiveResults.DataReceived = true;
        }


        /// <summary>
        /// A NAK ends the read loop in WaitForCmdTrueOrResend, which then starts its next attempt.
        /// </summary>
        private void ByteCmdFalse(int numberOfBytes, byte cmd)
        {
            this.receiveResults.NakCode = cmd;
            this.receiveResults.NakReceived = true;
        }


        /// <summary>
        /// WaitForCmdTrueOrResend returns true when this flag is set after a Decode.
        /// </summary>
        private void CmdTrue(int numberOfBytes)
        {
            this.receiveResults.AckReceived = true;
        }


        private void ByteArrayVersionFeedback(int numberOfBytes, byte[] byteArray)
        {
            // The codec swapped the address bytes for its marshalling; swap them back so that
            // FromBuffer (high byte first, as ToBuffer writes it) reads the record's address.
            Array.Reverse(byteArray, 1, 2);
            this.receiveResults.ResponseData = byteArray;
            this.receiveResults.HasResponse = true;
        }

        /// <summary>
        /// Error frames set only StatusReceived; their bytes are not kept.
        /// </summary>
        private void OirProgressReceived(int numberOfBytes, byte[] byteArray)
        {
            this.receiveResults.StatusReceived = true;
        }

        /// <summary>
        /// Writes sendCmd and reads until the codec reports an ACK, allowing _retries + 1 attempts;
        /// with MaxRetry 3 that is four sends. A NAK, a read error or a read that brings no data
        /// starts the next attempt, while a failed or cancelled write returns false at once.
        /// </summary>
        private bool WaitForCmdTrueOrResend(byte[] sendCmd, EventWaitHandle receiveDataEvent, bool _ignoriereAntwort)
        {
            byte[] buffer = new byte[4096];
            int numOfTrys = this._retries + 1;
            // Goes 0, 60, 120 and so on with each attempt; it only labels retries in the log and
            // brings in the 2 ms pause.
            int progessBarViewport = 0;

            do
            {
                if (progessBarViewport > 0)
                {
                    this.AddDataLog("Sending try:", progessBarViewport.ToString());
                    Thread.Sleep(2);
                }
                // firstRead is set only after an ack-less send (_ignoriereAntwort), so leftover
                // bytes from that exchange are drained with short 10 ms reads before the next
                // send, as long as the stream holds any (a read of an empty line would stay
                // pending and hold up the next write).
                if (this.firstRead)
                {
                    this.firstRead = false;
                    int numRead;
                    do
                    {
                        numRead = this.commStream.Length > 0 ? this.ReadFromComPort(buffer, receiveDataEvent, 10) : 0;
                    } while (numRead > 0);
                }
                // A timeout of -1 makes the write wait without limit, until it completes or the
                // cancel event is set.
                if (!this.WaitForACK(sendCmd, receiveDataEvent, -1))
                {
                    this.AddDataLog("No ACK received, try:", progessBarViewport.ToString());
                    break;
                }

                if (_ignoriereAntwort)
                {
                    this.firstRead = true;
                    return true;
                }
                // Keeps reading chunks while no NAK has been decoded; an ACK returns at once.
                do
                {
                    int rtrn = this.ReadFromComPort(buffer, receiveDataEvent, 300);
                    if (rtrn < 0)
                    {
                        this.AddDataLog("Timeout, try:", progessBarViewport.ToString());
                        break;
                    }
                    else if (rtrn == 0)
                        break;

                    // Cleared before each chunk, so the flags describe only this chunk. sendCmd is
                    // held as a parameter, so clearing ReceivedData does not lose the frame to
                    // resend.
                    this.receiveResults.ResetState();
                    bool isDone = this._codec.Decode(buffer, rtrn);

                    if (this.receiveResults.AckReceived)
                    {
                        return true;
                    }
                } while (!this.receiveResults.NakReceived);

                progessBarViewport += 60;
                numOfTrys--;
            } while (numOfTrys > 0);
            return false;
        }

        /// <summary>
        /// Reads chunks until the codec decodes one record, then parses it, reports progress and
        /// writes any frame the codec produced during that Decode. It returns false on a read error
        /// or cancel, or after _retries + 1 attempts that each ended with a read bringing no data.
        /// </summary>
        private bool GetReceivedRecord(EventWaitHandle receiveDataEvent, out IhexRecord _receivedRecord)
        {
            _receivedRecord = new IhexRecord();

            byte[] buffer = new byte[4096];
            int numOfTrys = this._retries + 1;
            int progessBarViewport = 0;

            do
            {
                if (progessBarViewport > 0)
                {
                    this.AddDataLog("Receive try:", progessBarViewport.ToString());
                    Thread.Sleep(2);
                }

                bool timedOut = false;
                do
                {
                    // A negative result ends the method at once, unlike in WaitForCmdTrueOrResend,
                    // where it only starts the next attempt.
                    int rtrn = this.ReadFromComPort(buffer, receiveDataEvent, 300);
                    if (rtrn < 0)
                        return false;
                    else if (rtrn == 0)
                    {
                        timedOut = true;
                        break;
                    }

                    this.receiveResults.ResetState();
                    bool isDone = this._codec.Decode(buffer, rtrn);
                } while (!this.receiveResults.HasResponse);

                if (!timedOut)
                {
                    _receivedRecord = (IhexRecord)_receivedRecord.FromBuffer(this.receiveResults.ResponseData);
                    this.SendProgressReport(_receivedRecord.Address, _receivedRecord.Length);

                    // DataReceived is true only if the last Decode produced a frame to send, and
                    // the result of that write becomes the result here.
                    if (this.receiveResults.DataReceived)
                        return this.WaitForACK(
                            this.receiveResults.ReceivedData,
                            receiveDataEvent, 300);
                    return true;
                }

                progessBarViewport += 60;
                numOfTrys--;
            } while (numOfTrys > 0);
            return false;
        }

        /// <summary>
        /// Returns the number of bytes read into buffer, 0 when no read finished within the waits,
        /// or -1 on a cancel, an IOException or a failed EndRead.
        /// </summary>
        private int ReadFromComPort(byte[] buffer, EventWaitHandle receiveDataEvent, int timeout)
        {
            try
            {
                IAsyncResult ar = this.pendingRead;
                // A read still pending from an earlier call is waited on instead of starting a
                // second one; its data may be in that call's array and is copied over below.
                if (ar == null)
                {
                    this.numOfByteRead = 0;
                    // Reset before BeginRead so that a signal left by the previous read is not
                    // taken for this one.
                    bool isDone = this.DataReceivedEvent.Reset();

                    this.pendingReadBuffer = buffer;
                    ar = this.commStream.BeginRead(
                        buffer, 0, buffer.Length, new AsyncCallback(this.ReadReadyCallback), null);
                    this.pendingRead = ar;
                }

                // A timeout here does not abort the read: the BeginRead stays pending, the next call
                // waits on it instead of starting another, and only a user cancel returns -1.
                // Otherwise the buffer is logged and the 100 ms wait below decides the result.
                if (!this.viewAckOK(ar, receiveDataEvent, timeout))
                {
                    if (this._userCancel)
                        return -1;
                }
                // Logs the whole buffer, including bytes beyond this read's count that are left
                // from earlier reads, with four fixed substrings removed.
                this.AddDataLog("R1 receive Data from COM[ ",
                    Encoding.ASCII.GetString(buffer)
                        .Replace("<STRIP1>", string.Empty)
                        .Replace("<STRIP2>", string.Empty)
                        .Replace("<STRIP3>", string.Empty)
                        .Replace("<STRIP4>", string.Empty));

                // The result is taken only here. If the callback does not signal within 100 ms, 0
                // is returned and the read stays pending for the next call.
                if (this.DataReceivedEvent.WaitOne(100))
                {
                    this.pendingRead = null;
                    int n = this.numOfByteRead;
                    // When an earlier call started the read with another array, its bytes are
                    // copied in, clipped to this buffer's length; for example, 50 bytes read into
                    // a 4096-byte array are all copied.
                    if (n > 0 && this.pendingReadBuffer != buffer)
                    {
                        n = Math.Min(n, buffer.Length);
                        Buffer.BlockCopy(this.pendingReadBuffer, 0, buffer, 0, n);
                    }
                    return n;
                }
                return 0;
            }
            catch (IOException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads with short 10 ms waits while the stream holds received bytes, dropping what was
        /// read. No read is started on an empty line, so none is left pending to hold up the next
        /// command's write.
        /// </summary>
        public void FlushReceiveBuffer()
        {
            byte[] buffer = new byte[4096];
            int numRead;
            do
            {
                numRead = this.commStream.Length > 0 ? this.ReadFromComPort(buffer, _cancelEvent, 10) : 0;
            } while (numRead > 0);
        }

        /// <summary>
        /// Creates Documents\Log if it is missing and points m_logFileFolder at it.
        /// </summary>
        private void SetupLogFolder()
        {
            string strLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Log");

            if (!Directory.Exists(strLogPath))
            {
                DirectoryInfo logDir = Directory.CreateDirectory(strLogPath);
            }
            this.m_logFileFolder = strLogPath;
        }

        /// <summary>
        /// Appends one timestamped line with the id padded to 25 characters. Once Log.txt passes
        /// 500 bytes it is emptied, so it holds only the latest lines.
        /// </summary>
        private void AddDataLog(string strId, string strMessage)
        {
            // Every exception is swallowed, so a logging failure does not interrupt an exchange.
            try
            {
                if (Directory.Exists(this.m_logFileFolder))
                {
                    StreamWriter sWriter = new StreamWriter(Path.Combine(this.m_logFileFolder, "Log.txt"), true);

                    sWriter.Write(
                        DateTime.Now.ToString() + " " + strId.PadRight(25) + strMessage + Environment.NewLine);
                    sWriter.Close();

                    FileInfo logFile = new FileInfo(Path.Combine(this.m_logFileFolder, "Log.txt"));

                    if (logFile.Length > 500)
                    {
                        File.WriteAllText(Path.Combine(this.m_logFileFolder, "Log.txt"), string.Empty);
                    }
                }
            }
            catch (Exception err) { }
        }

        /// <summary>
        /// Runs when BeginRead completes: stores the byte count, or -1 if EndRead throws, then
        /// signals DataReceivedEvent for ReadFromComPort.
        /// </summary>
        private void ReadReadyCallback(IAsyncResult ar)
        {
            try
            {
                this.numOfByteRead = this.commStream.EndRead(ar);
            }
            catch (Exception)
            {
                this.numOfByteRead = -1;
            }

            bool isDone = this.DataReceivedEvent.Set();
        }

        /// <summary>
        /// Writes cmd and waits for the write to finish, up to timeout ms or without limit for -1,
        /// ending early on the cancel handle; no ACK is read here.
        /// </summary>
        private bool WaitForACK(byte[] cmd, EventWaitHandle waitHandle, int timeout)
        {
            IAsyncResult ar = this.commStream.BeginWrite(
                cmd,
                0, cmd.Length,
                null, null);

            // If the wait ends without completion and no cancel was requested, EndWrite below
            // blocks until the write finishes or fails.
            if (!this.viewAckOK(ar, waitHandle, timeout))
            {
                if (this._userCancel)
                    return false;
            }

            try
            {
                this.commStream.EndWrite(ar);
            }
            catch (IOException)
            {
                return false;
            }

            this.AddDataLog("R2 send Data via COM[ ",
                Encoding.ASCII.GetString(cmd)
                    .Replace("<STRIP1>", string.Empty)
                    .Replace("<STRIP2>", string.Empty)
                    .Replace("<STRIP3>", string.Empty)
                    .Replace("<STRIP4>", string.Empty));

            // EndWrite has already returned by this point, so the result is true unless a cancel
            // or a failed write returned false earlier.
            return ar.IsCompleted;
        }

        /// <summary>
        /// Returns true if the operation had already finished or finishes first. It returns false
        /// when the cancel handle at index 0 wins or the wait times out, in which case WaitAny
        /// returns WaitHandle.WaitTimeout.
        /// </summary>
        private bool viewAckOK(IAsyncResult ar, EventWaitHandle _waitHandle, int _timoutMs)
        {
            if (!ar.IsCompleted)
            {
                WaitHandle[] handles = { _waitHandle, ar.AsyncWaitHandle };

                int rtrn = System.Threading.WaitHandle.WaitAny(handles, _timoutMs, false);

                return rtrn == 1;
            }
            return true;
        }

        /// <summary>
        /// Passes the record's address and payload length to subscribers; nothing is raised when
        /// there are none.
        /// </summary>
        private void SendProgressReport(ushort _addr, int _bytes)
        {
            if (this.DataReceiveStatusEvent != null)
            {
                this.DataReceiveStatusEvent(this,
                    new DataReceiveStatusEventArgs(_addr, _bytes));
            }
        }
    }
}

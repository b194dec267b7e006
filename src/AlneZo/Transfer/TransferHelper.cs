using System;
using System.Linq;
using System.Text;
using IntelHexCodec;
using IntelHexComm;
using IntelHexComm.Structures;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using OneU3Prog;
using Sylelia;


namespace AlneZo.Transfer
{
	public class TransferHelper
	{
        /// <summary>
        /// Delegate type for the DataReceiveStatus event.
        /// Use this event to monitor the data reception.
        /// </summary>
        /// <param name="sender">The data receiver object.</param>
        /// <param name="e">Event arguments which contain the information about the bytes sent, the bytes received and transmit success.</param>
        private delegate void DataReceiveStatusHandler( object sender, DataReceiveStatusEventArgs e );

		/// <summary>
		/// Builds a default codec from a fresh encoder and decoder and passes it to the main
		/// constructor. Both constructors set window, so it is set again here.
		/// </summary>
		public TransferHelper( Stream _communicationStream, MainWindow _window ) 
				: this( new IhexCodec( new IntelHexCodec.Encoder(), new IntelHexCodec.Decoder() ), _communicationStream, _window )
		{
            window = _window;
		}

        /// <summary>
        /// The command layer is built on the same codec and stream given here. Replacing CommStream
        /// later does not change the stream the command layer already holds.
        /// </summary>
        public TransferHelper( IhexCodec _ihexCodec, Stream _communicationStream, MainWindow _window )
		{
            window = _window;
			m_communicationStream = _communicationStream;
			// instatiate codec
            m_ihexCodec = _ihexCodec;

            // instantiate command factory
            m_ihexCommandFactory = new IhexCommandFactory();

            // instantiate command layer
            m_iHexCommandLayer = new IhexCommandLayer( _ihexCodec, _communicationStream );
		}

        #region Properties
        
		public IhexCommandLayer IhexCommandLayer
		{
			get { return m_iHexCommandLayer; }
			set { this.m_iHexCommandLayer = value; }
		}

        public IhexCommandFactory CommandFactory
        {
            get { return m_ihexCommandFactory; }
            set { m_ihexCommandFactory = value; }
        }
        
		public IhexCodec IhexCodec
		{
			// The new codec is injected into the existing command layer as well, so encoding and
			// decoding stay in line with it.
			set
			{
				m_ihexCodec = value;
				m_iHexCommandLayer.Codec = m_ihexCodec;
			}
			get
			{
				return m_ihexCodec;
			}
		}
		
		public Stream CommStream
		{
			get { return m_communicationStream; }
            set { m_communicationStream = value; }
		}
        #endregion

        #region Events
        public event EventHandler<TransferProgressEventArgs> TransferProgress;

        protected virtual void OnTransferProgress(int _progress, string _description)
        {
            if (TransferProgress != null)
            {
                TransferProgress(this, new TransferProgressEventArgs(_progress, _description));
            }
        }


        public event EventHandler<TransferFailedEventArgs> TransferFailed;

        protected virtual void OnTransferFailed(string _reason, bool _showInMessageBox)
        {
            if (TransferFailed != null)
            {
                TransferFailed(this, new TransferFailedEventArgs(_reason, _showInMessageBox));
            }
        }


        public event EventHandler<TransferSuccessEventArgs> TransferSuccess;

        /// <summary>
        /// _ptrList is accepted but not passed on to the event arguments.
        /// </summary>
        protected virtual void OnTransferSuccess(int _bytesTransfered, PointerList_Basis? _ptrList)
        {
            if (TransferSuccess != null)
            {
                TransferSuccess(this, new TransferSuccessEventArgs(_bytesTransfered));
            }
        }
        #endregion

        #region Public Methodes


        /// <summary>
        /// Cancels the communication transfer.
        /// </summary>
        public void CancelTransfer()
        {
            m_iHexCommandLayer.Abort();
        }

        /// <summary>
        /// True once the communication transfer was cancelled (the command layer's cancel event is
        /// set).
        /// </summary>
        public bool IsCanceled
        {
            get { return !WaitOrCancel(0); }
        }
        public void Close()
        {
        }

        #region Commands

        /// <summary>
        /// Establishes new communication with a device (ohne Rücksetzung)
        /// </summary>
        /// <param name="_devAdr">address of the device</param>
        /// <returns>true if adress switched successfully, otherwise false</returns>
        public bool SwitchToDevice(byte _devAdr)
        {
            Trace.trace(this, (int)Trace.info.ENTER);

            ICommand cmd = m_ihexCommandFactory.CreateSWITCHDEVICECommand(_devAdr);
            // The address switch expects no query byte back, so success depends only on the send
            // itself.
            bool ret = m_iHexCommandLayer.SendCommandWithoutAck(cmd);
            
            Trace.trace(this, (int)Trace.info.LEAVE);
            return ret;
        }

        /// <summary>
        /// Establishes new communication with a device. (Rücksetzung)
        /// </summary>
        public bool StartupCommunication()
        {
            Trace.trace(this, (int)Trace.info.ENTER);

            ICommand cmd = m_ihexCommandFactory.CreateSOCCommand();
            // Unlike the address switch, the startup command waits for a query byte (with the
            // command layer's own fixed wait times).
            bool ret = m_iHexCommandLayer.SendCommandReceiveAck(cmd, false);
            
            Trace.trace(this, (int)Trace.info.LEAVE);
            return ret;
        }

        /// <summary>
        /// Finishes the established communication with a device. (kein Rücksetzung)
        /// </summary>
        public void FinishCommunication()
        {
            Trace.trace(this, (int)Trace.info.ENTER);
            
            ICommand cmd = m_ihexCommandFactory.CreateEOCCommand();
            // The result of the finish command is not passed on to the caller.
            bool ret = m_iHexCommandLayer.SendCommandWithoutAck( cmd);

            Trace.trace(this, (int)Trace.info.LEAVE);
        }

        /// <summary>
        /// Reads the first 13 addresses form END0, END1 and ZD.
        /// </summary>
        /// <param name="_buffer">Stream to write the adresses to.</param>
        /// <returns>'true' if the adresses are read successfully, 'false' otherwise.</returns>
        public bool ReadREADSERIAL_NW( out byte[] _buffer )
        {
            Trace.trace(this, (int)Trace.info.ENTER);
            
            ICommand cmd = m_ihexCommandFactory.CreateREADSERIALCommand((byte)MemSelector.NORID);
            // The caller always gets a buffer of READSERIAL_NW_SIZE, even when the read fails. In
            // that case its contents are whatever was received, if anything.
            _buffer = new byte[Constants.READSERIAL_NW_SIZE];
            int _bytesTransfered = 0;
            bool ret = m_iHexCommandLayer.SendCommandReceiveData( cmd, _buffer, out _bytesTransfered );
            
            Trace.trace(this, (int)Trace.info.LEAVE, ret);
            return ret;
        }

        /// <summary>
        /// Reads a Basic Pointerlist from the device.
        /// </summary>
        /// <param name="_ptrList">The pointerlist object containing the data.</param>
        /// <param name="_sendCommandReceiveDataError">'true' if the SendCommand returned 'false', 'false' otherwise.</param>
        /// <returns>'true' if the address is read successfully, 'false' otherwise.</returns>
        public bool ReadPtrList_Basis(out PointerList_Basis _ptrList, out bool _sendCommandReceiveDataError)
        {
            Trace.trace( this, (int)Trace.info.ENTER );
            
            _sendCommandReceiveDataError = false;
            ICommand cmd = m_ihexCommandFactory.CreateReadPtrListCommand();
            byte[] buffer = new byte[Constants.PTR_LIST_BASIS_LENGTH];
            int _bytesTransfered = 0;
            if ( m_iHexCommandLayer.SendCommandReceiveData( cmd, buffer, out _bytesTransfered ) == false )
            {
                _sendCommandReceiveDataError = true;
                _ptrList = new PointerList_Basis(); 
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }
            // A reply shorter than the struct cannot be marshalled, so an empty list is returned
            // along with false. Unlike a send failure, this case leaves
            // _sendCommandReceiveDataError false.
            if ( _bytesTransfered < Marshal.SizeOf( typeof( PointerList_Basis ) ) )
            {
                _ptrList = new PointerList_Basis(); 
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }

            // Marshals the raw reply bytes into the struct, using its sequential layout as
            // defined.
            _ptrList = Sylelia.Utils.buffer_to_struct<PointerList_Basis>(buffer);

            Trace.trace(this, (int)Trace.info.LEAVE, true);
            return true;
        }

        /// <summary>
        /// Reads the Pointerlist for the NW Device.
        /// </summary>
        /// <param name="_ptrList">The pointerlist object containing the data.</param>
        /// <returns>'true' if reading was succesfull, false otherwise.</returns>
        public bool ReadPtrList_NW(out PointerList_NW _ptrList)
        {
            Trace.trace(this, (int)Trace.info.ENTER);
            
            ICommand cmd = m_ihexCommandFactory.CreateReadPtrListCommand();
            byte[] buffer = new byte[Constants.PTR_LIST_NW_LENGTH];
            int bytesTransfered;
            if ( m_iHexCommandLayer.SendCommandReceiveData( cmd, buffer, out bytesTransfered ) == false )
            {
                _ptrList = new PointerList_NW(); ;
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }

            // Same length check as the basic list: fewer received bytes than the struct size means
            // the data is treated as unusable.
            if ( bytesTransfered < Marshal.SizeOf( typeof( PointerList_NW ) ) )
            {
                _ptrList = new PointerList_NW(); ;
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }
            _ptrList = Sylelia.Utils.buffer_to_struct<PointerList_NW>(buffer);

            Trace.trace(this, (int)Trace.info.LEAVE, true);
            return true;
        }

        /// <summary>
        /// Reads the Pointerlist for the BASIS Device.
        /// </summary>
        /// <param name="_ptrList">The pointerlist object containing the data. Attention: if bits are written to the flash, the cast is not working!</param>
        /// <param name="_ZDReadAdr">Adress where ZD is stored (new Bootloader feature) or 0xFFFF.</param>
        /// <returns>'true' if reading was succesfull, false otherwise.</returns>
        public bool ReadPtrList_Basis_FLASH(out PointerList_Basis_FLASH _ptrList, int _ZDReadAdr)
        {
            Trace.trace( this, (int)Trace.info.ENTER );

            // Asks to read exactly the size of PointerList_Basis_FLASH from the flash base
            // address, into a buffer of FLASH_PTR_LIST_KDF_BLOCK_LENGTH. The _ZDReadAdr parameter
            // is not used in building the request.
            ICommand cmd = m_ihexCommandFactory.CreateReadCommand( (byte)MemSelector.NORID,  (uint)Constants.FLASH_BASE_ADDRESS,  (uint)Marshal.SizeOf(typeof(PointerList_Basis_FLASH)), (byte)Constants.TIM1_VALUE);

            byte[] buffer = new byte[Constants.FLASH_PTR_LIST_KDF_BLOCK_LENGTH];
            int bytesTransfered;
            
            if ( m_iHexCommandLayer.SendCommandReceiveData( cmd, buffer, out bytesTransfered ) == false )
            {
                _ptrList = new PointerList_Basis_FLASH(); 
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }
            if ( bytesTransfered < Marshal.SizeOf( typeof( PointerList_Basis_FLASH ) ) )
            {
                _ptrList = new PointerList_Basis_FLASH(); ;
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }
            

            _ptrList = Sylelia.Utils.buffer_to_struct<PointerList_Basis_FLASH>(buffer);

            // check if some device information are available
            string str_IGL3_hex = System.Text.Encoding.ASCII.GetString(_ptrList.Kennung);
            // A list that parses but does not start with "IGOR" in its Kennung field counts as no
            // device data. The user is told through TransferFailed with a message box, and false
            // is returned.
            if (str_IGL3_hex.StartsWith("IGOR") == false)
            {
                this.OnTransferFailed("Keine Gerätedaten gelesen ! \n\nEVTL. STECKCODE PRÜFEN !\n\n_s0x100=0x", true);
                Trace.trace(this, (int)Trace.info.LEAVE, false);
                return false;
            }
            Trace.trace(this, (int)Trace.info.LEAVE, true);
            return true;
        }

        /// <summary>
        /// Clears the FLASH pages at the memory range from <paramref name="_kdfAddress"/> to <paramref name="_kdfAddress"/> + <paramref name="_kdfLength"/>.
        /// </summary>
        /// <param name="_kdfAddress">Flashaddress to start the erase process.</param>
        /// <param name="_kdfLength">Length of the structures on the flash.</param>
        /// <returns>'true' if Pages are deleted successfully, 'false' otherwise.</returns>
        public bool ClearFlashPages(uint _kdfAddress, int _kdfLength, MainWindow.Device _device)
        {
            // The device has to be switched into flash mode before it accepts any erase-page
            // command. If that switch is not acknowledged, nothing is erased.
            ICommand cmd = m_ihexCommandFactory.CreateMemSelectorCommand((DeviceCode)(byte)DevAdrBCodes.ADR_ID3,(MemSelector)(byte)MemSelector.NORID);

            if ( m_iHexCommandLayer.SendCommandReceiveAck( cmd, false ) == false )
                return false;
            byte EraseByte = (byte)Constants.BASIS_EXPLD;

            // Gives the device time after the switch to flash before the first erase command. A
            // second pause after the last erase gives it time to finish before the caller goes on.
            Thread.Sleep(1000);
            switch (_device)
            {
                case MainWindow.Device.NW:
                    EraseByte = (byte)Constants.NW_EXPLD;
                    break;

                case MainWindow.Device.BASIS:
                    EraseByte = (byte)Constants.BASIS_EXPLD;
                    break;
            }

            // A zero or negative length erases nothing and counts as success. The switch to flash
            // and the pause before it have already happened.
            if (_kdfLength <= 0)
                return true;
            // The last byte of the range, inclusive. Example: address 0x1000 with length 0x400
            // gives 0x13FF.
            uint endAdress = (uint)Convert.ToUInt64( (_kdfAddress+_kdfLength)-1 );
            // The start and end addresses become page indices by shifting right by the erase shift
            // chosen per device. Example: with a shift of 9, the range 0x1000..0x13FF becomes
            // pages 8..9, and each page is erased once at its base address (i << shift).
            endAdress = endAdress >> ((int)EraseByte);
            _kdfAddress = _kdfAddress >> ((int)EraseByte);
            for (uint i = _kdfAddress; i <= endAdress; i++)
            {
                // The progress value is the page position scaled to 0..100 over the span between
                // the first and the last page.
                this.OnTransferProgress((int)((float)100 / ((uint)(endAdress - _kdfAddress)) * ((uint)(i - _kdfAddress))) , String.Format("Lade Erase-Kommando für Page an Adresse: 0x{0:X4}", (uint)(i << ((int)EraseByte)) ) );
                
                cmd = m_ihexCommandFactory.CreateClearFlashCommand((DeviceCode)(byte)DevAdrBCodes.ADR_ID3, (MemSelector)(byte)MemSelector.NORID, (uint)(i << ((int)EraseByte) ) );
                if ( m_iHexCommandLayer.SendCommandReceiveAck( cmd, false ) == false )
                    return false;
            }

            Thread.Sleep(1000);
            
            return true;
        }

        /// <summary>
        /// Sends the data from <paramref name="_data"/> to the device.
        /// </summary>
        /// <param name="_address">Flashaddress where to place the data.</param>
        /// <param name="_data">The flash data to write to the device.</param>
        /// <param name="_bytesTransfered">Number of bytes successfully sent to the device.</param>
        /// <returns>'true' if the data is send without error, 'false' otherwise.</returns>
            public bool SendData(uint _address, byte _memSelector, byte[] _data, out int _bytesTransfered)
        {
            _bytesTransfered = 0;

            // The selector passed in picks the memory for the switch to flash. The address and
            // store commands that follow carry no selector.
            ICommand ICommandSelectFLASH = m_ihexCommandFactory.CreateMemSelectorCommand((DeviceCode)(byte)DevAdrBCodes.ADR_ID3,(MemSelector)_memSelector);

            // Sendet das Flash Kommando zur Bootloader Applikation um die Adresse für das Senden zu bekommen
            if ( m_iHexCommandLayer.SendCommandReceiveAck( ICommandSelectFLASH, false ) == false )
                return false;
  
            int lengthToTransfer = _data.Length;
            
            int progress = 0;
            bool sendAdress = true; // true:Senden der Adresse erforderlich
            
            // _bytesTransfered is both the loop counter and the out value, so after a failure it
            // tells how many bytes were acknowledged.
            for ( _bytesTransfered = 0; _bytesTransfered < lengthToTransfer; )
            {
                progress = _bytesTransfered * 100 / _data.Length;
                
                if (sendAdress)
                {
                    uint adress1 = (uint)(_address + _bytesTransfered);
                    this.OnTransferProgress(progress, String.Format("Lade Programmieradresse: 0x{0:X4}", adress1));
                    
                    ICommand cmd = m_ihexCommandFactory.CreateBaseAddressCommand((DeviceCode)(byte)DevAdrBCodes.ADR_ID3, (ushort)(adress1 >> 16));

                    if (m_iHexCommandLayer.SendCommandWithoutAck(cmd) == false)
                        return false;

                    if ((adress1 >= 0x1f800)&&(adress1 < 0x1ffff))
                    {
                        // Below 0x1F800 the device presumably advances its write address by
                        // itself, so the address is sent only once. From 0x1F800 up to 0x1FFFE it
                        // is sent again before every chunk. This only changes what the next
                        // iteration does.
                        sendAdress = true;
                    }
                    else
                        sendAdress = false;
                    
                }

                int lengthBackup = Math.Min( lengthToTransfer - _bytesTransfered, Constants.SEND_DATA_PIECES_LENGTH );

                // Keeps a chunk from crossing a 64 KiB boundary, because the store command carries
                // only a 16-bit address. Example: at 0xFFF0 with a 32-byte piece, 0xFFF0 + 32 =
                // 0x10010 is past 0xFFFF. The chunk is cut to 0xFFFF + 1 - 0xFFF0 = 16 bytes,
                // and the address is re-sent before the next chunk. A chunk whose end lies exactly
                // on 0xFFFF (its last byte at 0xFFFE) stays as it is.
                if ( (( _address + _bytesTransfered ) + lengthBackup) > (( _address + _bytesTransfered ) | 0xffff) )
                {
                    lengthBackup = (int)( ( ( _address + _bytesTransfered ) | 0xffff ) + 1 - ( _address + _bytesTransfered ) );
                    sendAdress = true;
                }

                // Stops the loop if a chunk length ever comes out as zero or negative, so it
                // cannot spin without making progress.
                if ( lengthBackup <= 0 )
                    break;

                byte[] tmpData = new byte[lengthBackup];

                Array.Copy( _data, _bytesTransfered, tmpData, 0, lengthBackup );

                // The 16-bit value combines the lower half of _address (the base address command
                // carries the upper half) with the running byte offset. It appears in progress and
                // failure messages, and the store command builds the same value itself.
                ushort lowAdress = (ushort)(ushort)( ((uint)_address & 0xffff) + _bytesTransfered);

                String msgBytesTransfered = "";
                if ( _bytesTransfered > 0 )
                    msgBytesTransfered = String.Format( "{0,7:D}", _bytesTransfered );

                this.OnTransferProgress(progress, String.Format("(0x{0:X4}) Sende Paket an Adresse: 0x{1:X4}({2})", 0xffff & _address, lowAdress, msgBytesTransfered));
                
                for ( int j = 0; j < lengthBackup; j++ )
                {
                    ICommand cmd = m_ihexCommandFactory.CreateWriteCommand((ushort)((ushort)((uint)_address & 0xffff) + _bytesTransfered), tmpData);

                    if ( m_iHexCommandLayer.SendCommandReceiveAck( cmd, false ) == false )
                    {
                        _bytesTransfered += j;
                        this.OnTransferFailed(String.Format("Der Bootloader bestätigt Programmierbytes zwischen Adresse {0} - {1} nicht." + "\n\n" + "               => Bootloadersendevorgang unterbrochen !",
                          "0x" + ((uint)((uint)lowAdress + (uint)_bytesTransfered)).ToString("X4"), "0x" + ((uint)((uint)lowAdress + (uint)_bytesTransfered + 0x1f)).ToString("X4")), true);
                        return false;
                    }
                    // for the case of "=" records (every address needs a new pointerlist record) 
                    // send all needed commands and leave the loop
                    if (_memSelector == (byte)MemSelector.NORID)
                    {
                        j = lengthBackup;
                        break;
                    }
                }

                // The counter moves on by the whole chunk only after every command for it was
                // acknowledged. A failed chunk adds only the bytes already confirmed (j) before
                // returning.
                _bytesTransfered += lengthBackup;
            }

            //Alle Datenbytes geschrieben und bestätigt.

            ICommand irec = m_ihexCommandFactory.CreateEOFCommand();

            // Schicke das Komando und erhalte eine Bestätigung.
            if (m_iHexCommandLayer.SendCommandReceiveAck(irec, false) == false)
                 return false;

            return true;
        }

        /// <summary>
        /// Receives data form the device.
        /// </summary>
        /// <param name="_address">Address to read data from.</param>
        /// <param name="_dataSize">Count of bytes to read from the device.</param>
        /// <param name="_data">The read data from the device.</param>
        /// <param name="_bytesReceived">Number of bytes read form the device.</param>
        /// <returns>'true' if the data is received without error, 'false' otherwise.</returns>
        public bool ReceiveData(uint _address, uint _dataSize, byte _memSelector, out byte[] _data, out int _bytesReceived)
        {
            _data = new byte[_dataSize];
            _bytesReceived = 0;
            Thread.Sleep(50);
            Thread.Sleep(50);

            // Clears any bytes still waiting on the line, so that stale replies are not read as
            // the answer to the first read request.
            m_iHexCommandLayer.FlushReceiveBuffer();

            uint adress1 = 0;
            
            ICommand cmd = this.CommandFactory.CreateMemSelectorCommand((DeviceCode)(byte)DevAdrBCodes.ADR_ID3,(MemSelector)_memSelector);
            if ( m_iHexCommandLayer.SendCommandWithoutAck( cmd ) == false )
            {
                // Only the format text is shown. The address arguments given here do not appear in
                // it, because the format has no placeholders.
                this.OnTransferFailed(String.Format("Der Bootloader antwortet nicht RESETZEIT ?\n\nEVTL. Neustart des Prüfgerätes & Verbindung kurz unterbrechen", "0x" + ((uint)((uint)_address + (uint)_bytesReceived)).ToString("X4"), "0x" + ((uint)((uint)_address + (uint)_bytesReceived + _dataSize)).ToString("X4")), true);
                return false;
            }
            int lengthRest = 0;
            // The number of packets is the read size divided by the piece length, rounded up.
            // Example: 100 bytes with 32-byte pieces gives 3 full packets plus 1, so 4 packets,
            // and the last one asks for 4 bytes.
            long lengthTransfer = (long)_dataSize / (uint)Constants.RECEIVE_DATA_PIECES_LENGTH;
            if (_dataSize % (uint)Constants.RECEIVE_DATA_PIECES_LENGTH == 0)
                lengthRest = 0;
            else
                lengthRest = 1;

            int loop_packets = (int)((long)lengthTransfer + lengthRest);

            // One byte more than a piece: each reply carries a first byte ahead of its data.
            byte[] tmpData = new byte[Constants.RECEIVE_DATA_PIECES_LENGTH + 1];

            int count = 0;
            for ( int i = 0; i < loop_packets; i++ )
            {
                // The address of each packet comes from shifting the packet index by
                // ADDR_BIT_SHIFT_BYTES. This lines up with the data offset only while that shift
                // equals log2 of RECEIVE_DATA_PIECES_LENGTH.
                adress1 = _address + (uint)(i << (int)Constants.ADDR_BIT_SHIFT_BYTES);
                
                // The last packet asks only for the bytes that remain, never more than one piece.
                uint tmpAdresslength = (uint)Math.Min(_dataSize - (i * Constants.RECEIVE_DATA_PIECES_LENGTH), Constants.RECEIVE_DATA_PIECES_LENGTH);
                
                
                ICommand cmdSelectAdress = CommandFactory.CreateReadCommand(
                    (byte)MemSelector.NORID,
                    adress1,
                    tmpAdresslength,
                    _memSelector );

                int bytesReceived;
                
                if ( this.m_iHexCommandLayer.SendCommandReceiveData( cmdSelectAdress, tmpData, out bytesReceived ) == false )
                {
                    return false;
                }

                // The copy is capped to the space left in _data, so a long reply cannot overrun
                // the output buffer. The skipped first byte is not counted as data.
                int tmpBytesReceived = (int)Math.Min(Math.Max(bytesReceived - 1, 0), _data.Length - count);
                bytesReceived = tmpBytesReceived;

                // The copy starts at index 1: the first byte of each reply is skipped and only
                // what follows is taken as data.
                Array.Copy( tmpData, 1, _data, count, bytesReceived );

                count += bytesReceived;
                _bytesReceived += bytesReceived;
                Thread.Sleep(50);
            }
            Thread.Sleep(50);
            // Leftover bytes are cleared again. The command layer is then put into its
            // wait-until-record-end state before returning.
            m_iHexCommandLayer.FlushReceiveBuffer();

            this.m_iHexCommandLayer.CommandLayerState = IhexCommandLayer.CommLayerState.WAIT_UNTIL_REC_END;

            return true;
        }
        #endregion
        #region BootloaderCommands
        
        /// <summary>
        /// Switches the device into bootloaderstate.
        /// </summary>
        /// <returns>'true' if switching is successfull, 'false' otherwise.</returns>
        public bool SendBootloaderCommand_Basis()
        {
            // The record is built directly, not by the injected factory instance, with 'B' as
            // its command code.
            IhexRecord irec = new IhexRecord((ushort)MCHAR.ALPHA_B, (CommandCode)(byte)'B', new byte[] { 0 });
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        public bool SendApplicationCommand_Basis()
        {
            IhexRecord irec = new IhexRecord((ushort)MCHAR.ALPHA_A, (CommandCode)(byte)'A', new byte[] { 0 });
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sends the command to switch the device in bootlaoder state.
        /// </summary>
        /// <param name="_bootloaderAdress">Startaddress of the bootloader.</param>
        /// <returns>'true' if switching is successful, 'false' otherwise.</returns>
        public bool SendBootloaderCommand_NW( uint _bootloaderAdress )
        {
            ICommand irec = m_ihexCommandFactory.CreateJumpCommand( _bootloaderAdress );
            // A one-byte buffer is enough, because only whether the device answers is checked
            // here, not what it answers.
            if (this.m_iHexCommandLayer.SendCommandReceiveData( irec, new byte[1], out _ ) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the application startaddress where to jump to.
        /// </summary>
        /// <param name="_applicationAdress">New application startaddress.</param>
        /// <returns>'true' if adress is send successfully, 'false' otherwise.</returns>
        public bool SendApplicationCommand_NW( uint _applicationAdress )
        {
            ICommand irec = m_ihexCommandFactory.CreateJumpCommand( _applicationAdress );
            if (this.m_iHexCommandLayer.SendCommandReceiveData( irec, new byte[1], out _ ) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sends the reset command to the device.
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendResetCommand()
        {
            ICommand irec = m_ihexCommandFactory.CreateSOCCommand();
            return this.m_iHexCommandLayer.SendCommandWithoutAck( irec );
        }

        /// <summary>
        /// Sends the console command to delete the whole flash.
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendF2Command()
        {
            IhexRecord irec = new IhexRecord((ushort)MCHAR.WRITE_OPERATION, (CommandCode)(byte)'F', new byte[] { 0 });
            // Erasing the whole flash may take longer; the command layer waits for the
            // acknowledgement with its own fixed times.
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sends a command with the first _length bytes of _data and waits for the unit's
        /// acknowledgement. Open: the record address WRITE_OPERATION follows the other custom
        /// commands (SendF2Command); the code does not settle it.
        /// </summary>
        /// <returns>'true' if the unit acknowledged the command, 'false' otherwise.</returns>
        public bool DoCmdWithComCheck(uint _command, uint _length, byte[] _data)
        {
            byte[] data = new byte[_length];
            Array.Copy(_data, data, _length);
            IhexRecord irec = new IhexRecord((ushort)MCHAR.WRITE_OPERATION, (CommandCode)_command, data);

            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sendet den Befehl <see cref="IhexCommandFactory.CreateCommandDeleteKDFPtr"/>
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendDeleteKdfPointerCommand()
        {
            ICommand irec = CommandFactory.CreateDeleteKdPointerCommand();

            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sends the console command to reset the igor controller
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendKaltstartCommand()
        {
            IhexRecord irec = new IhexRecord((ushort)MCHAR.WRITE_OPERATION, (CommandCode)(byte)'R', new byte[] { 0 });
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sends the console command to start lamp test on the device
        /// </summary>
        /// <param name="_data">On: 0xfe, Off: 0xff</param>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendLampentestCommand(byte _data)
        {
            ICommand irec = CommandFactory.CreateLampentestCommand(new byte[1] { _data });

            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sends the console command to get the version info
        /// </summary>
        /// <param name="_data">'\0': BASIS Programm; '\1': NW/XT Programm; '\2': Silverline Programm; '\4': BLS Programm</param>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendRevisionCommand(byte _data)
        {
            ICommand irec = CommandFactory.CreateRevisionCommand(new byte[1] { _data });

            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false ); 
        }

        /// <summary>
        /// Sends the console command to simulate an Akkuchange on the device
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendAkkutauschCommand()
        {
            IhexRecord irec = new IhexRecord((ushort)MCHAR.WRITE_OPERATION, (CommandCode)(byte)'N', new byte[] { 0 });
            
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false ); 
        }

        /// <summary>
        /// Sends the console command to start the maintenance mode on the device
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendWartungCommand()
        {
            IhexRecord irec = new IhexRecord((ushort)MCHAR.WRITE_OPERATION, (CommandCode)(byte)'W', new byte[] { 0 });
            
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false ); 
        }

        public bool SendLevel4Command()
        {
            IhexRecord irec = new IhexRecord((ushort)MCHAR.WRITE_OPERATION, (CommandCode)(byte)'*', new byte[] { 0 });

            return this.m_iHexCommandLayer.SendCommandReceiveAck(irec, false);
        }

        /// <summary>
        /// Sends the console command to set the clock to the device
        /// </summary>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendClockTimeCommand(uint _data)
        {
            ICommand irec = CommandFactory.CreateSendClockTimeCommand(_data);
            
            return this.m_iHexCommandLayer.SendCommandReceiveAck( irec, false );
        }

        /// <summary>
        /// Sends the console command to switch to Alarm_Insp of the device
        /// </summary>
        /// <returns>'false' because this function do nothing, because this command does not exist anymore.</returns>
        public bool SendRedADKanalCommand()
        {
            // Always returns false without sending anything.
            return false;
        }
        #endregion BootloaderCommands

        /// <summary>
        /// Send an IHex - String built from a command Factory method with igone anwort respond from device
        /// </summary>
        /// <param name="_recordAsString">IHex - String</param>
        /// <param name="_igoriereAnwort">Should command responce oversleep</param>
        /// <returns>'true' if the command is send without error, 'false' otherwise.</returns>
        public bool SendHexString( string _recordAsString, bool _igoriereAnwort )
        {
            Trace.trace(this, (int)Trace.info.ENTER);
            
            ICommand irec = CommandFactory.CreateHexLineCommand( _recordAsString );
            // The flag is passed to the command layer, which decides whether the device's answer
            // is awaited or ignored.
            bool ret = this.m_iHexCommandLayer.SendCommandReceiveAck( irec, _igoriereAnwort );

            Trace.trace(this, (int)Trace.info.LEAVE);
            return ret;
        }
        #endregion //Public Methodes

        #region Internal Methodes
        /// <summary>
        /// Waits until the delay timeout elpses or the comunication transfer was canceled by the user.
        /// </summary>
        /// <param name="_delay">Time in milliseconds to wait.</param>
        /// <returns>'true' if the wait time elapsed, 'false' if the comunication transfer was canceled by the user.</returns>
        public bool WaitOrCancel( int _delay )
        {
            // The only handle is the command layer's cancel event, so the wait ends early only on
            // cancellation.
            WaitHandle[] waitHandles = new WaitHandle[] { m_iHexCommandLayer.CancelEvent };
            // WaitAny returns WaitTimeout when the delay passes with no cancel, so true means the
            // time ran out and false means cancelled. With a delay of 0 it only checks whether
            // cancellation has already been signalled.
            return WaitHandle.WaitAny( waitHandles, _delay, false ) == WaitHandle.WaitTimeout;
        }
        
        #endregion //Internal Methodes
        //---------------------------------------------------------------------
        #region Internal Fileds
        const String MSG_TRANSFERFAILURE = "sptrOnU3";
        IhexCommandLayer m_iHexCommandLayer;
        IhexCommandFactory m_ihexCommandFactory;
        IhexCodec m_ihexCodec;
        Stream m_communicationStream;
        private MainWindow window = null;
        #endregion
    }
}

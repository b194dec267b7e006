/*
 * Converts a stream of hex-character bytes into frames and back, reporting each result through
 * events. Decode passes every raw byte to decodeImpl, where the IDecoder pairs characters into
 * bytes and a ParseState machine buffers the header and data. That machine keeps a running byte
 * sum and, at the terminator, raises FrameDecoded or FrameError. Input is written into one of two
 * buffers, which swap after each good frame. Encode builds a frame in the shared output buffer
 * through encodeImpl and hands a trimmed copy to FrameEncoded, while SendACK and SendNAK raise
 * FrameEncoded directly with short fixed frames.
 */
using System;
using App2;

namespace IntelHexCodec
{
	public class IhexCodec : ICodec
	{
		private const byte FIRST_BUFFER= 0;
		private const byte SECOND_BUFFER= 1;

		/// <summary>
		/// Two input buffers, with indexBuf selecting the one being filled; a good frame flips it
		/// so the array passed to FrameDecoded is not written by the very next frame.
		/// </summary>
		private byte[][] buf;
		private byte indexBuf;
		private byte[] outbuf;
		private IDecoder decoder;
		private IEncoder encoder;
		/// <summary>
		/// Number of bytes stored in the current input buffer, which is also the next write index.
		/// </summary>
		private int processedCnt;
		/// <summary>
		/// Running 8-bit sum of every byte stored since the last reset; a frame is valid when this
		/// sum plus the received checksum byte wraps to zero.
		/// </summary>
		private byte checksum;
		private byte checksumCalc;
		private byte frameStart;
		private ParseState decodeState;
		/// <summary>
		/// Number of bytes still expected in the current parse state.
		/// </summary>
		private int recCnt;
		private byte memorySelector;
		private ushort baseAddress;
		private int encodedLength;

		public event FrameCallback FrameDecoded;

		public event FrameCallback FrameEncoded;

		public event FrameCallback FrameError;

		public event NakCallback FrameNak;

		public event AckCallback FrameAck;

		/// <summary>
		/// Each call helper raises its event only when a handler is subscribed.
		/// </summary>
		protected void callFrameDecoded(int _job, byte[] _data) {
			if(FrameDecoded != null) {
				FrameDecoded(_job, _data);
			}
		}

		protected void callFrameEncoded(int _job, byte[] _data) {
			if(FrameEncoded != null) {
				FrameEncoded(_job, _data);
			}
		}

		protected void callFrameError(int _job, byte[] _data) {
			if(FrameError != null) {
				FrameError(_job, _data);
			}
		}

		protected void callFrameNak(int _job, byte _code) {
			if(FrameNak != null) {
				FrameNak(_job, _code);
			}
		}

		protected void callFrameAck(int _job) {
			if(FrameAck != null) {
				FrameAck(_job);
			}
		}

		public IhexCodec(IEncoder _encoder, IDecoder _decoder) {
			indexBuf= FIRST_BUFFER;

			buf= new byte[2][];
			buf[FIRST_BUFFER]= new byte[BinaryResources.ReadInt32(7076)];
			buf[SECOND_BUFFER]= new byte[BinaryResources.ReadInt32(7084)];
			outbuf= new byte[BinaryResources.ReadInt32(7088)];

			// The decoder is checked before resetInputBuf runs, because that method calls
			// decoder.reset().
			decoder= _decoder ?? throw new ArgumentNullException("_decoder");
			encoder= _encoder ?? throw new ArgumentNullException("_encoder");

			resetInputBuf();
		}

		public virtual void Reset() {
			resetInputBuf();
		}
		
		public virtual void SetBaseAddress(ushort _baseadr) {
			baseAddress= _baseadr;
		}
		
		public virtual ushort GetBaseAddress() {
			return baseAddress;
		}
		
		public virtual void SetMemorySelector(byte _memsel) {
			memorySelector= _memsel;
		}
		
		public virtual byte GetMemorySelector() {
			return memorySelector;
		}

		/* send ACK frame */
		public virtual void SendACK() {
			var data=	new byte[]{ 6, 0, (byte)BinaryResources.ReadInt32(6700) };
			callFrameEncoded(BinaryResources.ReadInt32(6704), data);
		}

		/* send NAK frame */
		public virtual void SendNAK(byte _nakcode) {
			// Unlike Encode, these short frames skip encodeImpl and go to FrameEncoded exactly as
			// built.
			var data=	new byte[]{ 21, 0, _nakcode, (byte)BinaryResources.ReadInt32(6728) };
			callFrameEncoded(BinaryResources.ReadInt32(6732), data);
		}

		/* encode binary data block and send (callback) */
		public virtual void Encode(int _job, byte[] _data) {
			var buffer= getOutputBuf();
			encodedLength= 0;
			int bufLen= encodeImpl(_job, buffer, _data);
			// encodeImpl returns its length as a byte, which wraps past 255, but encodedLength
			// keeps the full count; for example, 130 data bytes give 264 positions, returned as 8
			// and restored to 264 here.
			if(encodedLength > bufLen) {
				bufLen= encodedLength;
			}

			if(bufLen > BinaryResources.ReadInt32(6736)) {
				// Only the used prefix of the shared output buffer is copied, so listeners get
				// their own array.
				var data= new byte[bufLen];
				Array.Copy(buffer, data, bufLen);

				callFrameEncoded(BinaryResources.ReadInt32(6740), data);
			}
		}

		/* decode data block and call callback, if any frame has recognized */
		public virtual bool Decode(byte[] _input, int _size) {
			bool decoded= false;

			// Results are ORed, so true means at least one byte completed an ack, a nak, an error
			// or a decoded frame.
			for(int i= 0; i < _size; i+= sizeof(byte)) {
				decoded|= decodeImpl(_input[i]);
			}

			return decoded;
		}

		protected virtual bool decodeImpl(byte _input) {
			bool decoded= false;
			bool endCheck= false;

			// data keeps the raw character for checkInFrame, and _input becomes the decoder's
			// output once Feed reports a byte is ready; otherwise the character changes nothing
			// else.
			byte data= _input;

			if(decoder.Feed(_input) == true) {
				_input= decoder.Next();
			}
			else {
				return decoded;
			}

			switch(decodeState) {
			case ParseState.Start :
				if(_input == BinaryResources.ReadInt32(6768)) {
					if(putToInputBuf(_input)==true) {
						decodeState= ParseState.EndOfLine;
					}
				}
				else if(_input == BinaryResources.ReadInt32(6772)) {
					if(putToInputBuf(_input)==true) {
						decodeState= ParseState.Ignored;
						recCnt= BinaryResources.ReadInt32(6792);
					}
					else {
						resetInputBuf();
					}
				}
				else if((_input == BinaryResources.ReadInt32(6776)) || (_input == BinaryResources.ReadInt32(6780))) {
					// The start byte is remembered but not buffered, so the buffer begins with the
					// byte count.
					frameStart= _input;
					decodeState= ParseState.ByteCount;
					recCnt= 1;
				}
				break;

			case ParseState.ByteCount :
				if(checkInFrame(data) == true) {
					if(putToInputBuf(_input) == false) {
						resetInputBuf();
					}
					if(--recCnt == 0) {
						decodeState= ParseState.Address;
						recCnt= 2;
					}
				}
				break;

			case ParseState.Address :
				if(checkInFrame(data) == true) {
					if(putToInputBuf(_input) == false) {
						resetInputBuf();
					}
					if(--recCnt == 0) {
						var pimp= getInputBuf();
						// The two address bytes arrive high first and are swapped in place, so the
						// buffer holds them low first.
						byte high= pimp[processedCnt-2];
						byte low= pimp[processedCnt-1];
						pimp[processedCnt-1]= high;
						pimp[processedCnt-2]= low;

						decodeState= ParseState.RecordType;
						recCnt= 1;
					}
				}
				break;

			case ParseState.RecordType :
				if(checkInFrame(data) == true) {
					if(putToInputBuf(_input) == false) {
						resetInputBuf();
					}
					if(--recCnt == 0) {
						// The header now in the buffer is parsed to learn how many data bytes
						// follow; a length of zero goes straight to the checksum step.
						var record= (IhexRecord)new IhexRecord().FromBuffer(getInputBuf());

						if(record.Length > 0) {
							decodeState= ParseState.Data;
							recCnt= record.Length;
						}
						else {
							decodeState= ParseState.Idle;
							recCnt= BinaryResources.ReadInt32(6860);
						}
					}
				}
				break;

			case ParseState.Data :
				if(checkInFrame(data) == true) {
					if(putToInputBuf(_input) == false) {
						resetInputBuf();
					}
					if(--recCnt == 0) {
						decodeState= ParseState.Idle;
						recCnt= BinaryResources.ReadInt32(6872);
					}
				}
				break;

			case ParseState.Idle :
				// The decoded checksum byte is added to the running sum without being stored; for
				// example, stored bytes summing to 0x10 plus a checksum of 0xF0 give 0x100, which
				// wraps to 0.
				checksumCalc= (byte)(checksum+_input);
				decodeState= ParseState.Checksum;
				recCnt= BinaryResources.ReadInt32(6880);

				if(frameStart == BinaryResources.ReadInt32(6884)) {
					checksumCalc= (byte)BinaryResources.ReadInt32(6888);
					endCheck= true;
				}
				break;

			case ParseState.Checksum :
				endCheck= true;
				break;

			case ParseState.EndOfLine :
				if(putToInputBuf(_input)==true) {
					decodeState= ParseState.Failed;
				}
				break;

			// After EndOfLine has buffered one more byte, the next decoded byte raises FrameAck
			// and restarts parsing; Ignored does the same with FrameNak, passing that byte as the
			// code.
			case ParseState.Failed : 
				callFrameAck(BinaryResources.ReadInt32(6920));
				decoded= true;
				resetInputBuf();
				break;

			case ParseState.Ignored :
				callFrameNak(BinaryResources.ReadInt32(6928), _input);
				decoded= true;
				resetInputBuf();
				break;

			default :
				resetInputBuf();
				break;
			}

			// A frame ends only when endCheck is set and the current byte matches the terminator;
			// a zero sum raises FrameDecoded, and any other sum raises FrameError and sends a NAK.
			if((endCheck == true) && (_input == BinaryResources.ReadInt32(6892))) {
				if(checksumCalc == 0) {
					this.callFrameDecoded(BinaryResources.ReadInt32(6896), getInputBuf());
					switchInputBuf();
					decoded= true;
				}
				else {
					this.callFrameError(BinaryResources.ReadInt32(6904), getInputBuf());
					SendNAK((byte)BinaryResources.ReadInt32(6908));
					decoded= true;
				}
				resetInputBuf();
			}

			return decoded;
		}

		protected virtual byte[] getInputBuf() {
			return buf[(indexBuf == FIRST_BUFFER ? FIRST_BUFFER : SECOND_BUFFER)];
		}

		protected virtual void switchInputBuf() {
/* switch input buffer */
			indexBuf= (byte)(indexBuf ^ 1);
			resetInputBuf();
		}

		protected virtual bool putToInputBuf(byte _b) {
			var pimp= getInputBuf();

			// Bytes past the buffer limit are refused, and callers then reset, so the frame is
			// lost.
			if(processedCnt < BinaryResources.ReadInt32(6952)) {
				pimp[processedCnt]= _b;
				checksum+= _b;
				processedCnt+= 1;
				return true;
			}
			return false;
		}

		protected virtual void resetInputBuf() {
			processedCnt= 0;
			checksum= 0;
			checksumCalc= (byte)BinaryResources.ReadInt32(6976);
			decodeState= ParseState.Start;
			recCnt= BinaryResources.ReadInt32(6984);
			// Resetting the decoder drops any half-received character pair.
			decoder.reset();
		}

		protected virtual bool checkInFrame(byte _input) {
			// Open: a frame byte is taken as valid when it is a hex digit (Decoder.ishex).
			var accepted= Decoder.ishex(_input);

			// A rejected byte reports an error, sends a NAK and restarts parsing, and returning
			// false tells the caller not to buffer it.
			if(accepted == false) {
				callFrameError(BinaryResources.ReadInt32(6988), getInputBuf());

				SendNAK((byte)BinaryResources.ReadInt32(6992));

				resetInputBuf();

				return false;
			}

			return true;
		}

		protected virtual byte[] getOutputBuf() {
			return outbuf;
		}

		protected virtual void switchOutputBuf() {
/* do nothing, for now! */
		}

		protected virtual byte getChecksum(byte[] _data, int _size) {
			byte cs= 0x00;

			for(int i= 0; i < _size; i+= sizeof(byte)) {
				cs+= _data[i];
			}

			// The negated sum makes the data plus the checksum total zero mod 256; for example, a
			// sum of 0x10 gives 0xF0.
			return (byte)(-cs);
		}

		protected virtual byte encodeImpl(int _job, byte[] _buffer, byte[] _data) {

			byte cs= 0x00;
			int idx= 0;

			cs= this.getChecksum(_data, _data.Length);

			encoder.reset();
			// The layout is a colon, two encoder characters per data byte, two for the checksum,
			// then a newline, so n bytes take 2n+4 positions; for example, 3 bytes give 10.
			_buffer[idx++]= (byte)(':');
			{
				int i;
				for(i= 0; i < _data.Length; i+= sizeof(byte)) {
					encoder.Feed(_data[i]);
					_buffer[idx++]= encoder.Next();
					_buffer[idx++]= encoder.Next();
				}
			}
			{
				encoder.Feed(cs);
				_buffer[idx++]= encoder.Next();
				_buffer[idx++]= encoder.Next();
			}
			_buffer[idx++]= (byte)'\n';

			encodedLength= idx;
			return (byte)idx;
		}

		/// <summary>
		/// From Start, parsing runs either through ByteCount, Address, RecordType, Data, Idle and
		/// Checksum, or through EndOfLine to Failed, or to Ignored.
		/// </summary>
		private enum ParseState : int {
			Start = 0,
			ByteCount = 1,
			Address = 2,
			RecordType = 3,
			Data = 4,
			Idle = 5,
			EndOfLine = 6,
			Checksum = 7,
			Failed = 8,
			Ignored = 9,
		}
	}
}

/*
 * A codec contract: Encode takes a job with bytes, Decode takes an input buffer with a size, and
 * two FrameCallback events are raised.
 */
namespace IntelHexCodec {
	public interface ICodec 
    {
		void Encode(int _job, byte[] _data);

		bool Decode(byte[] _input,int _size);

        event FrameCallback FrameDecoded;
		event FrameCallback FrameEncoded;
	}
}

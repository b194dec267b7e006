/*
 * Declares negative job error codes and a byte-at-a-time encoder contract with the same members as
 * the decoder.
 */
namespace IntelHexCodec {

	public enum JobError : int
	{
		NoJob = -1,
		MsgToSmall = -2,
		CrcFailure = -3,
		WrongLength = -4,
	};

	public interface IEncoder
	{
		bool Feed(byte _b);
		byte Next();
		void reset();
	} ;
}

/*
 * A byte-at-a-time decoder contract: Feed takes one byte, Next returns one byte, and reset clears
 * it.
 */
namespace IntelHexCodec {
	
	public interface IDecoder
	{
		bool Feed(byte _b);
		byte Next();
		void reset();
	} ;
}

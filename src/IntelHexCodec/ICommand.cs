/*
 * A command contract that converts a command to a byte array and builds one from a byte array.
 */
namespace IntelHexCodec {
	public interface ICommand
	{
		byte[] ToBuffer();
		ICommand FromBuffer(byte[] _data);
	} ;
}

/*
 * Declares a callback signature taking an integer job number and a single byte code.
 */
namespace IntelHexCodec
{
  public delegate void NakCallback(int _job,byte _code);
}

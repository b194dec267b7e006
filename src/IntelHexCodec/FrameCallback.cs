/*
 * Declares a callback signature taking an integer job number and a byte array.
 */
namespace IntelHexCodec {
  public delegate void FrameCallback(int _job,byte[] _data);
}

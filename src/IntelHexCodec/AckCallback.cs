/*
 * Declares a callback signature that takes only an integer job number.
 */
namespace IntelHexCodec {
  public delegate void AckCallback(int _job);
}

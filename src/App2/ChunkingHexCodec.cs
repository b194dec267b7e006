/*
 * Overrides encoding so only payloads longer than a stored threshold are copied into a new buffer
 * and passed to callFrameEncoded; shorter payloads trigger no call at all.
 */
namespace App2 {
  internal class ChunkingHexCodec : IntelHexCodec.IhexCodec {
    public ChunkingHexCodec(IntelHexCodec.IEncoder encoder, IntelHexCodec.IDecoder decoder) : base(encoder, decoder) {
    }

    public override void Encode(int _job, byte[] _data) {
      int length = _data.Length;

      if (length > BinaryResources.ReadInt32(7092)) {
        byte[] buffer = new byte[length];

        System.Array.Copy(_data, BinaryResources.ReadInt32(7096), buffer, BinaryResources.ReadInt32(7100), length);

        callFrameEncoded(BinaryResources.ReadInt32(7104), buffer);
      }
    }
  }
}

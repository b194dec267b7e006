// Stand-in for the decoder of the embedded resource that holds the program's hidden values and
// strings. That resource is not in the repository, and its values are not decoded here: this
// stand-in decodes nothing. It hands back the stream's bytes as they are, and an empty array where
// there is no stream, so every path that reads a hidden value stops there at run time.
namespace App2
{
    internal static class StreamDecoder
    {
        internal static byte[] DecodeWithFallback(int key, System.IO.Stream stream)
        {
            if (stream == null)
            {
                return new byte[0];
            }
            using (var copy = new System.IO.MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}

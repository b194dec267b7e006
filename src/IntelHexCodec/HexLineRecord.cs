/*
 * Wraps one text line as an ICommand and converts it to and from ASCII bytes; ToBuffer may append
 * a character first, and FromBuffer trims the decoded text into a new record.
 */
namespace IntelHexCodec {
  public class HexLineRecord : ICommand {
    private string line;

    public HexLineRecord(string _line) {
      line = _line;
    }

    public HexLineRecord() : this("") {
    }

    public string Line {
      get { return line; }
      set { line = value; }
    }

    public byte[] ToBuffer() {
      // The appended character is written back into line, so Line shows it after ToBuffer.
      if (line.IndexOf((char)App2.BinaryResources.ReadInt32(7108)) == App2.BinaryResources.ReadInt32(7112)) {
        line = string.Concat(line, (char)App2.BinaryResources.ReadInt32(7116));
      }

      return System.Text.Encoding.ASCII.GetBytes(line);
    }

    public ICommand FromBuffer(byte[] _data) {
      string text = System.Text.Encoding.ASCII.GetString(_data);
      string original = text;

      // A new char array holds only '\0' elements, so Trim strips those from both ends; a
      // zero-length array would make Trim remove whitespace instead.
      text = original.Trim(new char[App2.BinaryResources.ReadInt32(7120)]);
      HexLineRecord record = new HexLineRecord(text);

      return record;
    }
  }
}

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
      // ToBuffer may rewrite the stored line, so reading Line after this call can return a
      // different string.
      if (App2.Holder0204.Invoke(line, (char)App2.BinaryResources.ReadInt32(7108)) == App2.BinaryResources.ReadInt32(7112)) {
        line = App2.Sentinel87.Call(line, (char)App2.BinaryResources.ReadInt32(7116));
      }

      return App2.Mooring.Invoke(App2.Holder0353.Call(), line);
    }

    /// <summary>
    /// This record is left unchanged; the decoded text goes into the new record that is returned.
    /// </summary>
    public ICommand FromBuffer(byte[] _data) {
      string text = App2.InstanceHolder902.Invoke(App2.Holder0353.Call(), _data);
      string original = text;

      // The decoded text is trimmed of the listed characters before it is turned into a record.
      text = App2.NectarHolder.Invoke(original, App2.CharArrayAllocCache.NewCharArray(App2.BinaryResources.ReadInt32(7120)));
      HexLineRecord record = App2.StaticHolder032.Call(text);

      return record;
    }
  }
}

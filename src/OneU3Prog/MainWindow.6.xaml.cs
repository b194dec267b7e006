namespace OneU3Prog
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Windows;
    using MahApps.Metro.Controls;
    using System.IO;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using IntelHexComm.Structures;
    using System.Linq;
    using System.Windows.Forms;
    using SYLELIA.BASIS;
    using SYLELIA.NW;
    using System.Security.Cryptography;
    using App2;

    public partial class MainWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Saves the current configuration for the given device type and reports a checksum of the
        /// written file in _md5. Returns false only when the chosen unit has no header; otherwise
        /// true, including for any device value not handled by the switch, in which case nothing is
        /// written and _md5 stays empty.
        /// </summary>
        public bool SaveKDF(string _fileName, string _projectName, Device _device, out string _md5)
        {
            // Out parameters must be assigned on every path, so the empty checksum is the result
            // whenever no file is written.
            _md5 = "";
            switch( _device )
                {
                case Device.NW:
                    {
                        // Without a header there is nothing to serialize, so the method reports
                        // failure before creating or truncating the target file.
                        if(KDFContent_NW != null)
                        {
                            byte[] array = FixHeaderSerializer.GetInstance().Serialize(KDFContent_NW, SYLELIA.EndianBitConverter.Little);
                            // FileMode.Create truncates an existing file, so an earlier
                            // configuration at this path is replaced, not appended to. ReadWrite
                            // access is needed because the same stream is read back for the
                            // checksum.
                            FileStream fs = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);

                            fs.Write(array, 0, (int)array.Length);

                            // Rewind to the start after writing; otherwise the reader would begin
                            // at the end of the stream and hash an empty string.
                            fs.Position = 0;

                            // The checksum is computed from the bytes as decoded into text by the
                            // StreamReader's default UTF-8 detection, not from the raw byte array,
                            // so the result depends on that decoding.
                            StreamReader file_reader = new StreamReader(fs);
                            _md5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(file_reader.ReadToEnd())));
                            // Closing the reader also closes the underlying FileStream, so the
                            // later fs.Close is a second close on an already closed stream, which
                            // FileStream tolerates.
                            file_reader.Close();

                            fs.Close();
                            // The byte copy is taken from exactly the bytes that were written, so
                            // what the window keeps afterwards matches the saved file.
                            KDFContent_NW_Shadow = array;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
                // Writes the binary image of the BASIS configuration.
                case Device.BASIS:
                    {
                        // As in the NW branch, without a configuration nothing is written.
                        if (KDFContent_BASIS == null)
                        {
                            return false;
                        }
                        // The binary file holds the serialized BASIS configuration.
                        byte[] array = ConfigSerializer.Instance().Serialize(KDFContent_BASIS, SYLELIA.EndianBitConverter.Little);

                        // This truncates and replaces any existing file at this path, as in the NW
                        // branch.
                        FileStream fs = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);
                        fs.Write(array, 0, (int)array.Length);

                        // Rewind so that the checksum covers the whole file that was just written.
                        fs.Position = 0;

                        StreamReader file_reader = new StreamReader(fs);

                        // As in the NW branch, the checksum is taken over the bytes as decoded
                        // into text by the StreamReader, not over the raw array.
                        _md5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(file_reader.ReadToEnd())));
                        file_reader.Close();

                        fs.Close();
                    }
                    break;
                }
            return true;
        }
    }
}

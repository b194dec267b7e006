/*
 * Two static byte tables are each loaded once from an embedded resource of the executing assembly.
 * The resource name is stored Base64-encoded and decoded as UTF-8, and the resource stream goes
 * through StreamDecoder.DecodeWithFallback before it is kept in data. Callers then read values at
 * byte positions: BinaryResources returns fixed-size numbers or copies length-prefixed byte runs,
 * and StringResources returns length-prefixed UTF-16 strings. Both use the same length prefix of
 * one, two or four bytes, chosen by the top two bits of its first byte.
 */
namespace App2 {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    
    
    internal class BinaryResources {
        
        internal static readonly byte[] data;

        static BinaryResources() {
            if ((data == null)) {
                string resourceName = @"V2FydHVuZ3Nwcm9ncmFtbSU=";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = StreamDecoder.DecodeWithFallback(97, resourceStream);
            }
        }

        internal readonly int offset;

        /// <summary>
        /// position is a byte offset into data, and the value is read in the machine's byte order.
        /// BitConverter throws when fewer bytes remain than the type needs: four here and for
        /// ReadSingle, eight for ReadInt64 and ReadDouble.
        /// </summary>
        internal static int ReadInt32(int position) {
            return System.BitConverter.ToInt32(data, position);
        }
        
        internal static long ReadInt64(int position) {
            return System.BitConverter.ToInt64(data, position);
        }
        
        internal static float ReadSingle(int position) {
            return System.BitConverter.ToSingle(data, position);
        }
        
        internal static double ReadDouble(int position) {
            return System.BitConverter.ToDouble(data, position);
        }
        
        /// <summary>
        /// Reads a length prefix at position, then copies that many bytes into destination starting
        /// at its index 0. Buffer.BlockCopy counts in bytes and needs a primitive-typed array with
        /// room for them.
        /// </summary>
        internal static void ReadBytes(System.Array destination, int position) {
            int length = 0;
            // Top bit clear means a one-byte length of 0 to 127; for example, 0x05 gives 5, and
            // the run starts at position + 1.
            if (((data[position] & 128) 
                        == 0)) {
                length = data[position];
                position = (position + 1);
            }
            else {
                // Top bits 10 mean a two-byte length; & -129 clears the top bit, so 0x81 0x05
                // gives (0x01 << 8) | 0x05 = 261, starting at position + 2.
                if (((data[position] & 64) 
                            == 0)) {
                    length = ((data[position] & -129) 
                                << 8);
                    length = (length 
                                | data[(position + 1)]);
                    position = (position + 2);
                }
                else {
                    // Top bits 11 mean a four-byte length; & -193 clears both flag bits before the
                    // first byte becomes the highest of the four.
                    length = ((data[position] & -193) 
                                << 24);
                    length = (length 
                                | (data[(position + 1)] 
                                << 16));
                    length = (length 
                                | (data[(position + 2)] 
                                << 8));
                    length = (length 
                                | data[(position + 3)]);
                    position = (position + 4);
                }
            }
            // A zero length copies nothing and leaves destination unchanged.
            if ((length < 1)) {
                return;
            }
            System.Buffer.BlockCopy(data, position, destination, 0, length);
        }
    }
}

namespace App2 {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    
    
    internal class StringResources {
        
        internal static readonly byte[] data;

        static StringResources() {
            if ((data == null)) {
                string resourceName = @"V2FydHVuZ3Nwcm9ncmFtbSQ=";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = StreamDecoder.DecodeWithFallback(97, resourceStream);
            }
        }
        
        /// <summary>
        /// Uses the same prefix as ReadBytes, but the length counts bytes of UTF-16 text, so a
        /// length of 10 gives five characters. Zero gives string.Empty, and the result is interned
        /// so equal strings share one instance.
        /// </summary>
        internal static string ReadString(int position) {
            int length = 0;
            if (((data[position] & 128) 
                        == 0)) {
                length = data[position];
                position = (position + 1);
            }
            else {
                if (((data[position] & 64) 
                            == 0)) {
                    length = ((data[position] & -129) 
                                << 8);
                    length = (length 
                                | data[(position + 1)]);
                    position = (position + 2);
                }
                else {
                    length = ((data[position] & -193) 
                                << 24);
                    length = (length 
                                | (data[(position + 1)] 
                                << 16));
                    length = (length 
                                | (data[(position + 2)] 
                                << 8));
                    length = (length 
                                | data[(position + 3)]);
                    position = (position + 4);
                }
            }
            if ((length < 1)) {
                return string.Empty;
            }
            return string.Intern(System.Text.Encoding.Unicode.GetString(data, position, length));
        }
    }
}

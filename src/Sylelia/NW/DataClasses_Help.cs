/*
 * Reads fixed-size values from an endian-aware binary reader under a remaining-length budget,
 * turns dash-separated hex text into a right-aligned byte array, and maps enum values to display
 * strings. The display lookup uses shared static state: InitialGetResString fills six static
 * EnumDisplayer fields, one per enum type, and GetResString picks the field for its type and
 * searches it by member name. If GetResString runs before that setup, the field is null and the
 * plain member name comes back. MemberMetaData is a separate serializable holder of bounds,
 * visibility and text settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace SYLELIA.NW
{
    [Serializable]
    internal class MemberMetaData
    {
        /// <summary>
        /// Min is signed and Max unsigned, so a bound below zero and a bound above long.MaxValue
        /// can both be held; null leaves a bound unset.
        /// </summary>
        public long? Min;

        public ulong? Max;

        public bool Visible;

        public String Adress;

        public String DenominationalNumberSystem;
    }

    [Serializable]
    public class DataClasses_Help
    {
        #region InitialInvokeGetResString
        /// <summary>
        /// Setezen von invoked variablen
        /// </summary>
        public static EnumDisplayer EREIGNIS_FLAGEnumDisplayer;
        public static EnumDisplayer LEN_TYPEEnumDisplayer;
        public static EnumDisplayer GRNREnumDisplayer;
        public static EnumDisplayer DEVICESTATE_TYPEEnumDisplayer;
        public static EnumDisplayer OBJTYPEnumDisplayer;
        public static EnumDisplayer CODEEnumDisplayer;
        /// <summary>
        /// Builds a T byte by byte: the default value is boxed and pinned, bytes are written into
        /// that pinned copy, and Target reads the result back. Each written byte lowers lenght by
        /// one. If lenght reaches zero before all Marshal.SizeOf(T) bytes are set, default(T) is
        /// returned and the bytes already read from the stream stay consumed. Example: a UInt16
        /// with lenght 1 writes one byte, lenght becomes 0, and the second pass returns 0.
        /// </summary>
        public static T ReadValue<T>(EndianBinaryReader br, ref uint lenght)
        {
            if (br == null) return default(T);

            T _obj = default(T);

            GCHandle gcHandle = GCHandle.Alloc(_obj, GCHandleType.Pinned);

            EndianBitConverter _endian = br.BitConverter;

            switch (_endian.Endianness)
            {
                case Endianness.LittleEndian:
                    #region LittleEndian
                    for (Int32 i = 0; i < Marshal.SizeOf(typeof(T)); i++)
                    {
                        IntPtr p = gcHandle.AddrOfPinnedObject();
                        IntPtr p2 = p;
                        IntPtr p3 = IntPtr.Add(p2, i);
                        if (lenght != 0)
                        {
                            // When lenght is at least the stream's total length, a zero byte is
                            // written and nothing is read from the stream.
                            Marshal.WriteByte(p3, lenght >= br.BaseStream.Length ? (byte)0x00 : br.ReadByte());
                            lenght = lenght - 1;
                        }
                        else
                        {
                            gcHandle.Free();
                            return default(T);
                        }
                    }
                    break;
                #endregion
                case Endianness.BigEndian:
                    #region BigEndian
                    // All Marshal.SizeOf(T) bytes are read before lenght is checked, then reversed
                    // and written from offset 0 upward. On a little-endian host this makes the
                    // first stream byte the most significant, so 0x12, 0x34 gives the UInt16
                    // 0x1234.
                    List<byte> bytes = new List<byte>();
                    for (Int32 i = 0; i < Marshal.SizeOf(typeof(T)); i++)
                    {
                        bytes.Add(br.ReadByte());
                    }
                    bytes.Reverse();
                    for (Int32 i = 0; i < Marshal.SizeOf(typeof(T)); i++)
                    {
                        IntPtr p = gcHandle.AddrOfPinnedObject();
                        IntPtr p2 = p;
                        IntPtr p3 = IntPtr.Add(p2, i);
                        if (lenght != 0)
                        {
                            Marshal.WriteByte(p3, lenght >= br.BaseStream.Length ? (byte)0x00 : bytes.ElementAt(i));
                            lenght = lenght - 1;
                        }
                        else
                        {
                            gcHandle.Free();
                            return default(T);
                        }
                    }
                    #endregion
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            _obj = (T)gcHandle.Target;

            gcHandle.Free();

            return _obj;
        }


        /// <summary>
        /// Only the length of _destBytes is used, and a new array is returned. Pairs of hex digits
        /// at positions 0, 3, 6 and so on are parsed, and the list is cut to the destination length
        /// by keeping its first bytes. The result is then copied to the end of the new array with
        /// zeros in front, so "0A-1B" with a 4-byte destination gives 00 00 0A 1B.
        /// </summary>
        public static byte[] GetBytesArray(string _wert, byte[] _destBytes)
        {
            byte[] bytes;

            String s = _wert.Replace(" ", "");
            // Two-digit groups joined by dashes are 3n-1 characters long; otherwise the last
            // character is removed first, so a trailing dash or a trailing single hex digit is lost.
            if (((s.Count() + 1) % 3) != 0)
            {
                s = s.Remove(s.Length - 1);
            }
            // Text without a dash, including a single pair such as "0A", is rejected with
            // ArgumentException.
            if (s.Contains("-"))
            {
                IEnumerable<Int32> ints = Enumerable.Range(0, s.Count());
                bytes = ints.Where(i => (i % 3 == 0))
                    .Select(i => Convert.ToByte(s.Substring(i, 2), 16)).ToArray();
                if (bytes.Length > _destBytes.Length)
                {
                    bytes = bytes.Take(_destBytes.Length).ToArray();
                }
                byte[] _byteTuple = new byte[_destBytes.Length];
                Buffer.BlockCopy(bytes, 0, _byteTuple, _byteTuple.Length - bytes.Length, bytes.Length);
                return _byteTuple;
            }
            else throw (new ArgumentException("Using getBytes()"));
        }



        #endregion InitialInvokeGetResString

        #region getResString
        /// <summary>
        /// Must run before GetResString for the display strings to be used; each call replaces all
        /// six static displayers.
        /// </summary>
        public static void InitialGetResString()
        {
            #region EREIGNIS_FLAG
            EREIGNIS_FLAGEnumDisplayer = new EnumDisplayer(typeof(EREIGNIS_FLAG));
            var x = EREIGNIS_FLAGEnumDisplayer.Values;
            #endregion
            #region LEN_TYPE
            LEN_TYPEEnumDisplayer = new EnumDisplayer(typeof(LEN_TYPE));
            var d = LEN_TYPEEnumDisplayer.Values;
            #endregion
            #region GRNR
            GRNREnumDisplayer = new EnumDisplayer(typeof(GRNR));
            var g = GRNREnumDisplayer.Values;
            #endregion
            #region DEVICESTATE_TYPE
            DEVICESTATE_TYPEEnumDisplayer = new EnumDisplayer(typeof(DEVICESTATE_TYPE));
            var h = DEVICESTATE_TYPEEnumDisplayer.Values;
            #endregion
            #region OBJTYP
            OBJTYPEnumDisplayer = new EnumDisplayer(typeof(OBJTYP));
            var c = OBJTYPEnumDisplayer.Values;
            #endregion
            #region CODE
            CODEEnumDisplayer = new EnumDisplayer(typeof(CODE));
            var v = CODEEnumDisplayer.Values;
            #endregion
        }

        /// <summary>
        /// Converts enumAsInt to a T member and throws InvalidEnumArgumentException when that value
        /// is not a declared member, so a combined flag value that is not itself declared is
        /// rejected. For the six known enum types, the displayer entries are scanned for a key
        /// whose text equals the member name, and that entry's value is returned. For any other
        /// type, or when no key matches, the member name itself is returned.
        /// </summary>
        public static String GetResString<T>(Int32 enumAsInt)
        {
            Type type = typeof(T);
            Enum value = (Enum)Enum.ToObject(type, enumAsInt);
            String retVal = value.ToString();
            if (!type.IsEnumDefined(value)) { throw new InvalidEnumArgumentException(string.Format("Gegebener Wert ist nicht definiert für {0}", type)); }
            EnumDisplayer Enumdisplayer = null;

            #region Preset Enumdisplayer
            if (type == typeof(EREIGNIS_FLAG))
            {
                Enumdisplayer = EREIGNIS_FLAGEnumDisplayer;
            }
            else if (type == typeof(LEN_TYPE))
            {
                Enumdisplayer = LEN_TYPEEnumDisplayer;
            }
            else if (type == typeof(GRNR))
            {
                Enumdisplayer = GRNREnumDisplayer;
            }
            else if (type == typeof(DEVICESTATE_TYPE))
            {
                Enumdisplayer = DEVICESTATE_TYPEEnumDisplayer;
            }
            else if (type == typeof(OBJTYP))
            {
                Enumdisplayer = OBJTYPEnumDisplayer;
            }
            else if (type == typeof(CODE))
            {
                Enumdisplayer = CODEEnumDisplayer;
            }
            #endregion

            if (Enumdisplayer != null)
            {
                foreach (DictionaryEntry kvp in Enumdisplayer)
                {
                    if (kvp.Key.ToString() == retVal)
                    {
                        retVal = (String)kvp.Value;
                        break;
                    }
                }
            }
            return retVal;
        }
        #endregion getResString
    }
}

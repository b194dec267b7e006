/*
 * Static helpers that turn raw input into values. ReadValue fills a blittable struct from a reader
 * in either byte order and counts down a remaining-length budget shared with the caller.
 * GetBytesArray and BinaryFormatter turn hex or binary digit strings into byte arrays.
 * GetResString maps enum values to display text, but only after InitialGetResString has filled the
 * static displayers; before that, or for other enum types, it returns the enum name.
 */
namespace SYLELIA.BASIS {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Linq;
    using System.Reflection;

    [Serializable]
    public class DataClasses_Help {
        #region Methods (3)

        #region --Methods-- (3)

        /// <summary>
        /// Writes Marshal.SizeOf(T) bytes into a boxed default(T) and returns it. lenght drops by
        /// one per byte written, so the caller sees what remains. If lenght hits zero before the
        /// value is complete, default(T) is returned, as it is for a null reader.
        /// </summary>
        public static T ReadValue<T>(EndianBinaryReader br, ref UInt32 lenght) {
            if (br != null) {
                T obj = default(T);
                // Pinning needs T to be blittable, or Alloc throws; the pinned box is what Target
                // reads back at the end.
                GCHandle pinnedPacket = GCHandle.Alloc(obj, GCHandleType.Pinned);
                switch (br.BitConverter.Endianness) {
                case Endianness.BigEndian:
                    // Array of C# Byte for the new Struct
                    List<Byte> tempObj = new List<Byte>();
                    for (int i = 0; i < Marshal.SizeOf(typeof(T)); i++) {
                        tempObj.Add(br.ReadByte());
                    }
                    // All bytes are read before any lenght check, so the stream advances by the
                    // full size even when default(T) is returned. Reversing puts big-endian input
                    // in host order on a little-endian machine: UInt16 bytes 12 34 are stored as
                    // 34 12, which reads as 0x1234.
                    tempObj.Reverse();
                    // Value in Objekt schreiben
                    for (int i = 0; i < Marshal.SizeOf(typeof(T)); i++) {
                        IntPtr pByte = pinnedPacket.AddrOfPinnedObject();
                        Int64 pOb = pByte.ToInt64();
                        IntPtr pointer = new IntPtr(pOb + i);
                        // While lenght is at least the stream's total length, zero is written
                        // instead. For a UInt32 with lenght 1, one byte is written, lenght becomes
                        // 0 and the next pass returns default(T).
                        if (lenght != 0)
                            Marshal.WriteByte(pointer, lenght >= br.BaseStream.Length ? (byte)0 : tempObj.ElementAt(i));
                        else {
                            pinnedPacket.Free();
                            return default(T);
                        }
                        lenght -= 1;
                    }
                    break;
                case Endianness.LittleEndian:
                    for (int i = 0; i < Marshal.SizeOf(typeof(T)); i++) {
                        IntPtr pByte = pinnedPacket.AddrOfPinnedObject();
                        Int64 pOb = pByte.ToInt64();
                        IntPtr pointer = new IntPtr(pOb + i);
                        // Here ReadByte runs only when the ternary picks it, so writing a zero
                        // byte consumes nothing from the stream.
                        if (lenght != 0)
                            Marshal.WriteByte(pointer, lenght >= br.BaseStream.Length ? (byte)0 : br.ReadByte());
                        else {
                            pinnedPacket.Free();
                            return default(T);
                        }
                        lenght -= 1;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                }
                // Unboxing copies the filled value out before the handle is freed.
                obj = (T)pinnedPacket.Target;
                pinnedPacket.Free();
                return obj;
            }
            return default(T);
        }

        #region "Stringmanipulation"
        /*
         * http://stackoverflow.com/questions/2944926/convert-string-of-hex-octets-to-binary-data
         */

        public static Byte[] GetBytesArray(String _wert, byte[] _destBytes) {
            // Removes NUL characters and left-pads an odd digit count with '0', so "ABC" becomes
            // "0ABC".
            var _Billed = _wert.Replace("\0", "");
            if (_Billed.Count() % 2 != 0)
                _Billed = _Billed.PadLeft(_Billed.Count() + 1, '0');
            // The pattern needs at least one hex digit, so an empty or NUL-only input also throws.
            if (!System.Text.RegularExpressions.Regex.IsMatch(_Billed, @"\A\b[0-9a-fA-F]+\b\Z"))
                throw new Exception("Input is not an Hex String");
            Byte[] result;
            // Each even index starts a two-digit pair that becomes one byte, so "0ABC" gives 0A
            // BC.
            var query = Enumerable.Range(0, _Billed.Count()).Where(x => x % 2 == 0).Select(x => Convert.ToByte(_Billed.Substring(x, 2), 16));
            result = query.ToArray<Byte>();
            // Only the length of _destBytes is used, and extra bytes are cut from the end:
            // "112233" into two bytes keeps 11 22.
            if (result.Count() > _destBytes.Count())
                result = result.Take(_destBytes.Count()).ToArray<byte>();
            Byte[] newArray = new Byte[_destBytes.Count()];
            // Shorter results are right-aligned behind zeros: 0A BC into four bytes gives 00 00 0A
            // BC.
            Array.Copy(result, 0, newArray, _destBytes.Count() - result.Count(), result.Count());

            return newArray;
        }

        /// <summary>
        /// Reads a string of binary digits into bytes, most significant byte first; the digits are
        /// padded with zeros on the left to whole bytes, so "1" and "00000001" both give 01.
        /// </summary>
        public static Byte[] BinaryFormatter(String _wert) {
            // A character other than 0 or 1 makes Convert.ToByte throw a FormatException; an empty
            // string gives an empty array.
            if (_wert.Length % 8 != 0)
                _wert = _wert.PadLeft(_wert.Length + 8 - _wert.Length % 8, '0');
            return Enumerable.Range(0, _wert.Length / 8).Select(x => Convert.ToByte(_wert.Substring(x * 8, 8), 2)).ToArray();
        }
        #endregion

        #region "GetResString"

        /// <summary>
        /// These are filled only by InitialGetResString; while one is null, GetResString returns
        /// the plain enum name.
        /// </summary>
        public static EnumDisplayer CONTROL_UNITEnumDisplayer;
        public static EnumDisplayer DETEKTOREnumDisplayer;
        public static EnumDisplayer POWER_SUPPLYEnumDisplayer;
        public static EnumDisplayer TANKEnumDisplayer;
        public static EnumDisplayer AEEnumDisplayer;
        public static EnumDisplayer NWEnumDisplayer;
        /// <summary>
        /// Init
        /// </summary>
        public static void InitialGetResString() {
            CONTROL_UNITEnumDisplayer = new EnumDisplayer(typeof(CONTROL_UNIT));
            var items_CONTROL_UNITEnumDisplayer = CONTROL_UNITEnumDisplayer.Items.Values;
            DETEKTOREnumDisplayer = new EnumDisplayer(typeof(DETEKTOR));
            var items_DETEKTOREnumDisplayer = DETEKTOREnumDisplayer.Items.Values;
            POWER_SUPPLYEnumDisplayer = new EnumDisplayer(typeof(POWER_SUPPLY));
            var items_POWER_SUPPLYEnumDisplayer = POWER_SUPPLYEnumDisplayer.Items.Values;
            TANKEnumDisplayer = new EnumDisplayer(typeof(TANK));
            var items_TANKEnumDisplayer = TANKEnumDisplayer.Items.Values;
            AEEnumDisplayer = new EnumDisplayer(typeof(AE));
            var items_AEEnumDisplayer = AEEnumDisplayer.Items.Values;
            NWEnumDisplayer = new EnumDisplayer(typeof(NW));
            var items_NWEnumDisplayer = NWEnumDisplayer.Items.Values;
        }

        /// <summary>
        /// GetResString
        /// </summary>
        /// <typeparam name="T">Type of Enum</typeparam> 
        /// <param name="enumAsInt">Int of Enum</param> 
        /// <returns>Display string of the enum value</returns>
        /// <exception cref="System.ArgumentException">enumAsInt is not defined in T</exception> 
        public static String GetResString<T>(int enumAsInt) {
            Type enumType = typeof(T);
            // Enum.ToObject throws when T is not an enum. The defined check then rejects values
            // with no member, for example 99.
            var enumValue = (Enum)Enum.ToObject(enumType, enumAsInt);

            var enumString = enumValue.ToString();
            if (Enum.IsDefined(enumType, enumValue) == false)
                throw new ArgumentException(String.Format("{0} is not a defined enum value for enum {1}", enumAsInt, enumType));
            EnumDisplayer enumDisplayer = null;
            if (enumType == typeof(CONTROL_UNIT))
                enumDisplayer = CONTROL_UNITEnumDisplayer;
            else if (enumType == typeof(DETEKTOR))
                enumDisplayer = DETEKTOREnumDisplayer;
            else if (enumType == typeof(POWER_SUPPLY))
                enumDisplayer = POWER_SUPPLYEnumDisplayer;
            else if (enumType == typeof(TANK))
                enumDisplayer = TANKEnumDisplayer;
            else if (enumType == typeof(AE))
                enumDisplayer = AEEnumDisplayer;
            else if (enumType == typeof(NW))
                enumDisplayer = NWEnumDisplayer;
            if (enumDisplayer != null) {
                // Items pairs display text (Key) with enum values. The first entry whose value
                // prints as the enum name supplies the text; otherwise the name is returned
                // unchanged.
                foreach (DictionaryEntry item in (enumDisplayer.Items)) {
                    if (String.Equals(item.Value.ToString(), enumString)) {
                        enumString = (string)item.Key;
                        break;
                    }
                }
            }
            return enumString;
        }
        #endregion
        #endregion Methods
        #endregion Methods
    }
}

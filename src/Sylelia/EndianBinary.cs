/*
 * Reads and writes fixed-width integers over a stream in a chosen byte order. EndianBitConverter
 * holds the order and turns values into byte arrays and back; its constructor is private, so
 * Little and Big are its only instances. The reader and writer each pair one converter with one
 * stream and send every multi-byte value through GetBytes or ToValue. Data written with one
 * converter therefore reads back equal with the same converter.
 */
using System;
using System.IO;

namespace SYLELIA
{
    /// <summary>
    /// Byte order of the multi-byte values that the KDF images hold.
    /// </summary>
    public sealed class EndianBitConverter
    {
        public static readonly EndianBitConverter Little = new EndianBitConverter(Endianness.LittleEndian);
        public static readonly EndianBitConverter Big = new EndianBitConverter(Endianness.BigEndian);

        private EndianBitConverter(Endianness endianness)
        {
            Endianness = endianness;
        }

        public Endianness Endianness { get; }

        /// <summary>
        /// Puts the lowest byte of the value first (little endian) or last (big endian).
        /// </summary>
        internal byte[] GetBytes(ulong value, int size)
        {
            byte[] bytes = new byte[size];
            for (int i = 0; i < size; i++)
            {
                // Byte i of the value is bits 8i to 8i+7, and bits beyond size bytes are dropped.
                // Example: 0x1234 with size 2 gives 34 12 in little endian and 12 34 in big
                // endian.
                bytes[Endianness == Endianness.LittleEndian ? i : size - 1 - i] = (byte)(value >> (8 * i));
            }
            return bytes;
        }

        internal ulong ToValue(byte[] bytes)
        {
            ulong value = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Inverse of GetBytes: the bytes 34 12 give 0x1234 when read little endian and
                // 0x3412 when read big endian.
                value |= (ulong)bytes[Endianness == Endianness.LittleEndian ? i : bytes.Length - 1 - i] << (8 * i);
            }
            return value;
        }
    }

    /// <summary>
    /// Reads values from a stream in the byte order of its converter.
    /// </summary>
    public class EndianBinaryReader
    {
        public EndianBinaryReader(EndianBitConverter bitConverter, Stream stream)
        {
            BitConverter = bitConverter;
            BaseStream = stream;
        }

        public EndianBitConverter BitConverter { get; }

        public Stream BaseStream { get; }

        public byte ReadByte()
        {
            int b = BaseStream.ReadByte();
            // The stream's ReadByte returns -1 at the end, which would otherwise be cast to 255.
            if (b < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)b;
        }

        public byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            // Stream.Read may return fewer bytes than asked for, so this loops until count bytes
            // have arrived or a read returns 0 at the end.
            while (read < count)
            {
                int n = BaseStream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    // At the end of the stream the result is shortened to what was read instead of
                    // being padded with zeros, so callers must check its length.
                    Array.Resize(ref buffer, read);
                    break;
                }
                read += n;
            }
            return buffer;
        }

        private ulong ReadValue(int size)
        {
            byte[] bytes = ReadBytes(size);
            // A short read would otherwise be converted as a smaller number, so it throws instead.
            if (bytes.Length < size)
            {
                throw new EndOfStreamException();
            }
            return BitConverter.ToValue(bytes);
        }

        /// <summary>
        /// The cast keeps the low 16 bits, so 0xFFFF reads as -1.
        /// </summary>
        public short ReadInt16() { return (short)ReadValue(2); }

        public ushort ReadUInt16() { return (ushort)ReadValue(2); }

        public uint ReadUInt32() { return (uint)ReadValue(4); }
    }

    /// <summary>
    /// Writes values to a stream in the byte order of its converter.
    /// </summary>
    public class EndianBinaryWriter : IDisposable
    {
        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream)
        {
            BitConverter = bitConverter;
            BaseStream = stream;
        }

        public EndianBitConverter BitConverter { get; }

        public Stream BaseStream { get; }

        public void Write(byte value) { BaseStream.WriteByte(value); }

        public void Write(byte[] value) { BaseStream.Write(value, 0, value.Length); }

        /// <summary>
        /// The cast keeps the two's-complement bits, so -1 is written as FF FF.
        /// </summary>
        public void Write(short value) { Write(BitConverter.GetBytes((ushort)value, 2)); }

        public void Write(ushort value) { Write(BitConverter.GetBytes(value, 2)); }

        public void Write(int value) { Write(BitConverter.GetBytes((uint)value, 4)); }

        public void Write(uint value) { Write(BitConverter.GetBytes(value, 4)); }

        /// <summary>
        /// Flushes; the stream stays open, since callers read their MemoryStream afterwards.
        /// </summary>
        public void Dispose()
        {
            BaseStream.Flush();
        }
    }
}

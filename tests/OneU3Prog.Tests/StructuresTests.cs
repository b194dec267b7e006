/*
 * Checks the binary layout of two records read from the unit: PointerList_Basis fields are taken
 * from fixed byte offsets of a 36-byte buffer, and a stored event is accepted by its byte-sum
 * checksum and then mapped onto Ereignis behind a 4-byte number.
 */
using System;
using System.Runtime.InteropServices;
using IntelHexComm.Structures;
using Xunit;

namespace OneU3Prog.Tests
{
    public class StructuresTests
    {
        [Fact]
        public void PointerListBasisReadsItsPackedFields()
        {
            byte[] bytes = new byte[36];
            // The offsets 12, 20, 24, 25 and 32 leave no padding: ZDReadAdr starts at 25, straight
            // after the one-byte ZDReadSel.
            bytes[12] = 0x40;                                   // KDHeaderLen
            // BitConverter writes in the machine's byte order, which is little-endian on x86 and
            // x64.
            BitConverter.GetBytes(0x00012345u).CopyTo(bytes, 20); // KDReadAdr
            bytes[24] = 5;                                      // ZDReadSel
            BitConverter.GetBytes(0x0001F800u).CopyTo(bytes, 25); // ZDReadAdr
            BitConverter.GetBytes(0x00000400u).CopyTo(bytes, 32); // KDFLen

            var list = Sylelia.Utils.buffer_to_struct<PointerList_Basis>(bytes);

            Assert.Equal(36, Marshal.SizeOf(typeof(PointerList_Basis)));
            Assert.Equal(0x40, list.KDHeaderLen);
            Assert.Equal(0x00012345u, list.KDReadAdr);
            Assert.Equal(5, list.ZDReadSel);
            Assert.Equal(0x0001F800u, list.ZDReadAdr);
            Assert.Equal(0x400u, list.KDFLen);
        }

        [Fact]
        public void StoredEventWithItsChecksumIsAcceptedAndDecoded()
        {
            // The 21 stored bytes of an event (the record less its 4-byte number), as ReadEMEM reads them.
            byte[] stored = new byte[Marshal.SizeOf(typeof(Ereignis)) - 4];
            stored[0] = (byte)SYLELIA.NW.EREIGNIS_FLAG.USED;
            BitConverter.GetBytes((ushort)0x1234).CopyTo(stored, 14); // melder
            BitConverter.GetBytes((ushort)7).CopyTo(stored, 18);      // next
            // Every byte but the last is summed, and the last is set to the negated low byte, so
            // the whole sum is a multiple of 256; for a sum of 0x1A3 the last byte is 0x5D and the
            // total is 0x200.
            int sum = 0;
            for (int i = 0; i < stored.Length - 1; i++) sum += stored[i];
            stored[stored.Length - 1] = (byte)-sum;

            Assert.True(Sylelia.Utils.CheckChecksumCC(0, (uint)stored.Length, stored));
            // Flipping one bit changes the sum, so the check must fail; the second flip restores
            // the byte for the decode below.
            stored[3] ^= 1;
            Assert.False(Sylelia.Utils.CheckChecksumCC(0, (uint)stored.Length, stored));
            stored[3] ^= 1;

            // The first four bytes are left zero in place of the event's number, so stored offsets
            // 14 and 18 become record offsets 18 and 22.
            byte[] record = new byte[4 + stored.Length];
            stored.CopyTo(record, 4);
            // PtrToStructure reads from unmanaged memory, so the record is copied into a CoTaskMem
            // block that is freed right after.
            IntPtr ptr = Marshal.AllocCoTaskMem(record.Length);
            Marshal.Copy(record, 0, ptr, record.Length);
            var ereignis = (Ereignis)Marshal.PtrToStructure(ptr, typeof(Ereignis));
            Marshal.FreeCoTaskMem(ptr);

            Assert.Equal(SYLELIA.NW.EREIGNIS_FLAG.USED, ereignis.Flag);
            Assert.Equal(0x1234, ereignis.melder);
            Assert.Equal(7, ereignis.next);
        }
    }
}

/*
 * Packed layouts of three pointer lists that are marshalled byte for byte. Pack = 1 removes all
 * padding, so PointerList_Basis spans 36 bytes, PointerList_Basis_FLASH 44 and PointerList_NW 74.
 * Each ByValArray field must hold exactly its SizeConst length when a struct is marshalled out, or
 * the marshaller rejects it.
 */
using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {
    #region PointerList_Basis

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PointerList_Basis
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] PVersion;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Device;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] AVersion;
		/// <summary>
		/// KDHeaderLen sits at offset 12, right after the three four-byte arrays. With no padding,
		/// KDWriteAdr then starts at the odd offset 15.
		/// </summary>
		public UInt16 KDHeaderLen;
		public byte KDWriteSel;
		public UInt32 KDWriteAdr;
		public byte KDReadSel;
		public UInt32 KDReadAdr;
		public byte ZDReadSel;
		public UInt32 ZDReadAdr;
		/// <summary>
		/// Offsets are KDMaxLenType 29, KDMaxLen 30–31 and KDFLen 32–35, giving 36 bytes in all.
		/// </summary>
		public byte KDMaxLenType;
		public UInt16 KDMaxLen;
		public UInt32 KDFLen;

		/// <summary>
		/// Gives the arrays their marshalled lengths, so a default list can be marshalled.
		/// </summary>
		public void Init()
		{
			PVersion = new byte[4];
			Device = new byte[4];
			AVersion = new byte[4];
		}
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PointerList_Basis_FLASH
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Kennung;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Version;
        /// <summary>
        /// The eight UInt32 offsets follow the 12 bytes of Kennung and Version, at offsets 12, 16
        /// and so on up to 40.
        /// </summary>
        public UInt32 OffsetDeviceState;
        public UInt32 OffsetBMZState;
        public UInt32 OffsetZusatzDat;
        public UInt32 OffsetMemPtr;
        public UInt32 OffsetAMEM;
        public UInt32 OffsetEMEM;
        public UInt32 OffsetDMEM;
        public UInt32 OffsetState;
    };
    #endregion PointerList_Basis

    #region PointerList_NW

    /// <summary>
    /// Up to ZDReadAdr (offsets 25–28), this list has the same layout as PointerList_Basis. The two
    /// lists differ after that point.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PointerList_NW
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] PVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DeviceID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AVersion;
        public UInt16 KDHeaderLen;
        public byte KDWriteSel;
        public UInt32 KDWriteAdr;
        public byte KDReadSel;
        public UInt32 KDReadAdr;
        public byte ZDReadSel;
        public UInt32 ZDReadAdr;
        /// <summary>
        /// KDMaxSize is a four-byte field at offsets 29–32, where PointerList_Basis has the
        /// one-byte KDMaxLenType and two-byte KDMaxLen.
        /// </summary>
        public UInt32 KDMaxSize;
        public byte HWVariant;
        public byte HWIndex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] BVersion;
        /// <summary>
        /// SwKennung spans offsets 39–58. The remaining fields end with CoOdEntryCnt at offset 73.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] SwKennung;
        public byte BootMemSel;
        public UInt32 BootStartAdr;
        public byte ApplMemSel;
        public UInt32 ApplStartAdr;
        public UInt32 CoOdStartAdr;
        public byte CoOdEntryCnt;
    };

    #endregion PointerList_NW

}

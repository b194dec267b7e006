using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

	#region STATE

	/// <summary>
	/// Packed 4-byte header of entry size and a second 16-bit field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct STATE
	{
		public UInt16 ByteProDevice;
		public UInt16 unbekannt;
	}

	#endregion STATE

	#region StateOrg

	/// <summary>
	/// State organisation record at the start of the per-device block behind STATE. The length of
	/// ConfigPage is not shown in the code (open); CONFIG_PAGE_LENGTH holds one byte until it is
	/// known, the rest of the block stays in the reader's tail bytes. A class: the window tests a
	/// shown record with 'as'.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class StateOrg
	{
		public const int CONFIG_PAGE_LENGTH = 1;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = CONFIG_PAGE_LENGTH)]
		public byte[] ConfigPage;
	}

	#endregion StateOrg

	#region StoerSumState

	/// <summary>
	/// Bit mask of system faults; ERR_ is zero and so shows no fault.
	/// </summary>
	[Flags]
	public enum StoerSumState : ushort
	{
		ERR_SYS 		= 0x0001,
		ERR_COM_DISPLAY	= 0x0002,
		ERR_KEIN_KDF	= 0x0004,
		ERR_TASKCOUNT	= 0x0008,
		ERR_TASKSCHUBS	= 0x0010,
		ERR_ROMCS		= 0x0020,
		ERR_BIOSCS		= 0x0040,
		ERR_STACK		= 0x0080,
		ERR_FALSCHE_APPL= 0x0100,
		ERR_KDFCS		= 0x0200,
		/// <summary>
		/// Zero member: HasFlag(ERR_) is true for every value.
		/// </summary>
		ERR_			= 0x0000
	}

	#endregion StoerSumState

}

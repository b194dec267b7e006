/*
 * A version record of a four-byte nummer, 21-byte name and date arrays, and one trailing byte, 47
 * bytes when marshalled.
 */
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {
	#region T_Version

	public struct T_Version {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] nummer;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
		public byte[] name;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
		public byte[] date;
		public byte tmp;
	}
	#endregion T_Version

}

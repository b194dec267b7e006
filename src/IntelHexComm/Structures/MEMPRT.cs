using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

	#region MEMPRT

	/// <summary>
	/// Exactly one 32-bit offset, 4 bytes packed.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MEMPRT
	{
		public UInt32 Offset;
	}

	#endregion MEMPRT

}

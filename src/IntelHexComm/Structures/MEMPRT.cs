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

	#region MemPrt

	/// <summary>
	/// Ring pointers of the event memories, read at OffsetMemPtr: write and read position of the
	/// EMEM ring, current and end position of the DMEM ring. A class, so a caller can hold null
	/// until it is read. Widths follow the 16-bit counts of the EMEM/DMEM headers they are compared
	/// with; the order and widths of the device block are not shown in the code (open).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MemPrt
	{
		public UInt16 EventWritePtr;
		public UInt16 EventReadPtr;
		public UInt16 CountEventAct;
		public UInt16 CountEvent;
	}

	#endregion MemPrt

}

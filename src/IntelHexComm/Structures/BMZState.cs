using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

	#region BMZState

	/// <summary>
	/// One record of the alarm state table. kenn holds the record from its first byte; the marker
	/// bytes sit at 13..15 or 79..81. The record size is not shown in the code (open): kenn holds
	/// the 82 bytes up to the last marker byte.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BMZState
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 82)]
		public byte[] kenn;

		/// <summary>
		/// The record bytes as hex pairs joined by '-', e.g. "6E-6F-5A"; empty without bytes.
		/// </summary>
		public override string ToString()
		{
			return kenn == null ? "" : BitConverter.ToString(kenn);
		}

		/// <summary>
		/// Reads the text ToString gives back into a record.
		/// </summary>
		public static BMZState ParseStateFromString(string _text)
		{
			BMZState state = new BMZState();
			state.kenn = _text.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => Convert.ToByte(pair.Trim(), 16)).ToArray();
			return state;
		}
	}

	#endregion BMZState

}

using System.Runtime.InteropServices;
using IntelHexComm.Structures;

namespace AlneZo.Transfer
{
	/// <summary>
	/// Sizes and values of the transfer helper's commands. Members without a value are not shown
	/// anywhere in the code and are left open (they read as 0 until they are known).
	/// </summary>
	public static class Constants
	{
		// Reply buffers of the pointer list reads, the size of the list each one reads.
		public static readonly int PTR_LIST_BASIS_LENGTH = Marshal.SizeOf(typeof(PointerList_Basis));
		public static readonly int PTR_LIST_NW_LENGTH = Marshal.SizeOf(typeof(PointerList_NW));
		public static readonly int FLASH_PTR_LIST_KDF_BLOCK_LENGTH = Marshal.SizeOf(typeof(PointerList_Basis_FLASH));

		// Bytes per store command: the failure message of SendData spans a piece as address to
		// address + 0x1f.
		public const int SEND_DATA_PIECES_LENGTH = 32;

		// Open: reply size of the READSERIAL command.
		public static readonly int READSERIAL_NW_SIZE;
		// Open: flash address of the flash pointer list and the selector byte sent with its read.
		public static readonly uint FLASH_BASE_ADDRESS;
		public static readonly int TIM1_VALUE;
		// Open: erase page shift (log2 of the page size) of the BASIS and the NW flash.
		public static readonly int BASIS_EXPLD;
		public static readonly int NW_EXPLD;
		// Bytes per read command (ReceiveData reads 100 bytes as 4 pieces); ADDR_BIT_SHIFT_BYTES is
		// its log2, the shift from a piece's index to its address offset.
		public static readonly int RECEIVE_DATA_PIECES_LENGTH = 32;
		public static readonly int ADDR_BIT_SHIFT_BYTES = 5;
	}
}

/*
 * Types for a device state table. DEVIDX numbers 24 slots, and the two flag enums type the flag
 * byte and the 32-bit state. DEVSTATE is a packed header of two 16-bit fields. DeviceState pairs
 * one flag with one state, and DeviceState_Master adds the slot index it came from.
 */
using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

	#region DEVIDX

	/// <summary>
	/// Values run consecutively from 0 to 23. RESERVE keeps slot 17, so the PANEL entries start at
	/// 18.
	/// </summary>
	public enum DEVIDX
	{
		DEVIDX_MELDER1 = 0,
		DEVIDX_MELDER2 = 1,
		DEVIDX_HANDALARM = 2,
		DEVIDX_TUER = 3,
		DEVIDX_LOESCHMITTEL = 4,
		DEVIDX_RELAIS1 = 5,
		DEVIDX_RELAIS2 = 6,
		DEVIDX_RELAIS3 = 7,
		DEVIDX_RELAIS4 = 8,
		DEVIDX_LOESCHEN = 9,
		DEVIDX_DRUCK = 10,
		DEVIDX_AKKU = 11,
		DEVIDX_NETZ = 12,
		DEVIDX_ZUEND = 13,
		DEVIDX_UEXT = 14,
		DEVIDX_EXTAE = 15,
		DEVIDX_TEMP = 16,
		RESERVE = 17,
		DEVIDX_PANEL_0 = 18,
		DEVIDX_PANEL_1 = 19,
		DEVIDX_PANEL_2 = 20,
		DEVIDX_PANEL_3 = 21,
		DEVIDX_PANEL_4 = 22,
		DEVIDX_PANEL_5 = 23,
    }
	#endregion DEVIDX

	#region DEVICESTATE_FLAG

	/// <summary>
	/// NICHT_DEFINIERT is zero, and HasFlag with a zero flag is true for any value, so test it with
	/// == instead.
	/// </summary>
	[Flags]
	public enum DEVICESTATE_FLAG : byte
	{
		NICHT_DEFINIERT =	0x00,
		/// <summary>
		/// DEV_USED0 is the top bit, apart from the six low bits 0x01 to 0x40. For example, a flag
		/// byte of 0x82 reads as DEV_USED0 | DEV_1.
		/// </summary>
		DEV_USED0=			0x80,
		DEV_EXT=			0x01,
		DEV_1=				0x02,
		DEV_2=				0x04,
		DEV_3=				0x08,
		DEV_4=				0x10,
		DEV_5=				0x20,
		DEV_OUTPUT=			0x40,
	}

	#endregion DEVICESTATE_FLAG

	#region DEVICESTATE_STATE

	[Flags]
	public enum DEVICESTATE_STATE : int
	{
		/// <summary>
		/// DEV_RUHE is zero, meaning no state bit is set, so it must be compared with == and not
		/// with HasFlag.
		/// </summary>
		DEV_RUHE=			0x00000000,
		DEV_FEUER2=			0x00000001,
		DEV_AUSGELOEST=		0x00000002,
		DEV_ANGESTEUERT=	0x00000004,
		DEV_ABGESCHALTET=	0x00000008,
		DEV_STOERUNG=		0x00000010,
		DEV_FEUER1=			0x00000020,
		DEV_COMERROR=		0x00000040,
		DEV_LOCKED=			0x00000080,
		DEV_AUTOABSCHALTUNG=0x00000100,
		DEV_TAL=			0x00000200,
		DEV_LOEOK=			0x00000400,
		DEV_OUTAKTIV=		0x00000800,
		DEV_OUTPULSE=		0x00001000,
		DEV_TEST=			0x00002000,
		DEV_TESTALARM=		0x00004000,
		DEV_CHANGE=			0x00008000,
		DEV_LOEERROR=		0x00010000,
		DEV_WAITING_ALARM=	0x00020000,
		DEV_WAITING_STOER=	0x00040000,
		DEV_KURZSCHLUSS=	0x00080000,
		DEV_WAITFORRUHE=	0x00100000,
		DEV_NOFAULTLOCK=	0x00200000,
	}
	
	#endregion DEVICESTATE_STATE

	#region DEVSTATE

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DEVSTATE
	{
		public UInt16 ByteProDevice;
		public UInt16 Devices;
	}

	#endregion DEVSTATE

	#region DeviceState

	/// <summary>
	/// One device entry of the device state table, typed by the two enums above; the order and
	/// widths of the device record are not shown in the code (open).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DeviceState
	{
		/// <summary>
		/// With Pack = 1, the four-byte State follows the one-byte Flag with no gap, so the struct
		/// marshals to five bytes.
		/// </summary>
		public DEVICESTATE_FLAG Flag;
		public DEVICESTATE_STATE State;
	}

	/// <summary>
	/// A device entry together with the slot index it was read from.
	/// </summary>
	public class DeviceState_Master
	{
		public DEVIDX DevIdx { get; set; }
		public DeviceState DeviceState { get; set; }
	}

	#endregion DeviceState

}

/*
 * Defines a packed four-byte header and a 32-bit set of BMZ state bits. Each named state takes a
 * single bit, except NONE and three combined members.
 */
using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

    #region AlarmStateBlock

    /// <summary>
    /// Pack = 1 places Count directly after Länge, so the struct marshals to four bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AlarmStateBlock
    {
        public UInt16 Länge;
        public UInt16 Count;
    }

    #endregion AlarmStateBlock

    #region BMZState_State

    /// <summary>
    /// The UInt32 base lets BMZ_NETERROR use the top bit 0x80000000, a value too large for a signed
    /// int enum.
    /// </summary>
    public enum BMZState_State : UInt32
    {
        NONE =								0x00000000,
        BMZ_WAITFOR_PREALARM =              0x00000001,
        BMZ_WAITFOR_ALARM =					0x00000002,
        BMZ_PREALARM =						0x00000004,
        BMZ_ALARM =							0x00000008,
        BMZ_RUECKSETZEN =					0x00000010,
        BMZ_MELDERAUS =						0x00000020,
        BMZ_LOESCHEN_START =				0x00000040,
        BMZ_LOESCHEN_AKTIV =				0x00000080,
        BMZ_LOESCHEN_ENDE =					0x00000100,
        /// <summary>
        /// 0x1C0 is 0x40 | 0x80 | 0x100, the three LOESCHEN_START, AKTIV and ENDE bits.
        /// BMZ_HIGHPRIORITY below has the same value, so ToString of 0x1C0 yields only one of the
        /// two names.
        /// </summary>
        BMZ_ALLELOESCHBITS =				0x000001C0,
        BMZ_HIGHPRIORITY =                  0x000001C0,
        BMZ_KALTSTART =						0x00000200,
        BMZ_NETZERROR =						0x00000400,
        BMZ_FEUER1 =						0x00000800,
        BMZ_FEUER2 =						0x00001000,
        BMZ_LOESCHEN =                      0x00002000,
        BMZ_LADEERROR =						0x00004000,
        BMZ_BLOCKIERT =						0x00008000,
        BMZ_AKKUERROR =						0x00010000,
        BMZ_WAITFOR_LOESCHEN =              0x00020000,
        BMZ_LOESCHERROR =					0x00040000,
        BMZ_REVISION =						0x00080000,
        BMZ_SOFTERROR =						0x00100000,
        BMZ_FLASH_SCHREIBEN =				0x00200000,
        BMZ_AKKULEER =						0x00400000,
        BMZ_LOESCHENOK =					0x00800000,
        BMZ_WAITFOR_ALARM1 =				0x01000000,
        BMZ_WAITFOR_ALARM2 =				0x02000000,
        BMZ_ALARM1 =						0x04000000,
        BMZ_ALARM2 =						0x08000000,
        BMZ_WARTUNG =						0x10000000,
        BMZ_AKKUTAUSCH =					0x20000000,
        BMZ_SPRACHERROR =                   0x40000000,
        BMZ_NETERROR =                      0x80000000,

        /// <summary>
        /// The combined mask is 0x0F8639CF. For example, a state of BMZ_ALARM | BMZ_KALTSTART
        /// (0x208) ANDed with it gives 0x8, because KALTSTART is not in the mask.
        /// </summary>
        BMZ_MASK_RESET =                    BMZ_WAITFOR_PREALARM | BMZ_WAITFOR_ALARM | BMZ_PREALARM | BMZ_ALARM |
                                            BMZ_LOESCHEN_START | BMZ_LOESCHEN_AKTIV | BMZ_LOESCHEN_ENDE |
                                            BMZ_FEUER1 | BMZ_FEUER2 | BMZ_LOESCHEN | BMZ_WAITFOR_LOESCHEN |
                                            BMZ_LOESCHERROR | BMZ_LOESCHENOK | BMZ_WAITFOR_ALARM1 |
                                            BMZ_WAITFOR_ALARM2 | BMZ_ALARM1 | BMZ_ALARM2,
    }
    #endregion BMZState_State

}

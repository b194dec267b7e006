/*
 * A packed header of two 16-bit counts that marshals to exactly four bytes with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

    #region AMEM

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AMEM
    {
        public UInt16 ByteProEvent;
        public UInt16 CountEvent;
    }

    #endregion AMEM

}

/*
 * A packed header of two 16-bit counts, which marshals to exactly four bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

    #region EMEM

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EMEM
    {
        public UInt16 ByteProEvent;
        public UInt16 CountEvent;
    }

    #endregion EMEM

}

/*
 * A packed four-byte header: a 16-bit Länge followed directly by a 16-bit Count.
 */
using System;
using System.Runtime.InteropServices;

namespace IntelHexComm.Structures {

    #region ExtraDataBlock

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ExtraDataBlock
    {
        public UInt16 Länge;
        public UInt16 Count;
    }

#endregion ExtraDataBlock

}

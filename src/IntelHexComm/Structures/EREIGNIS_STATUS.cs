/*
 * A byte flag set with one bit each from 0x01 to 0x80. NICHT_DEFINIERT is zero, and DONT_KNOW_PREV
 * is 0xFF, with all eight bits set.
 */
using System;

namespace IntelHexComm.Structures {
    #region EREIGNIS

    [Flags]
    public enum EREIGNIS_STATUS : byte
    {
        NICHT_DEFINIERT     =   0x00,
        EVSTATUS_NEW        =   0x01,
        EVSTATUS_VALID      =   0x02,
        EVSTATUS_GOING      =   0x04,
        EVSTATUS_VALID2     =   0x08,
        EVSTATUS_VALID_DUAL =   0x10,
        EVSTATUS_VALID_DUAL_GOING = 0x20,
        EVSTATUS_INTERN     =   0x40,
        EVSTATUS_NEW_ESPA   =   0x80,
        DONT_KNOW_PREV      =   0xFF,
    }

    #endregion EREIGNIS

}

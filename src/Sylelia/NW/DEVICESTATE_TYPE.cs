/*
 * Names device state types as byte values 1 to 7, with DEVTYP_ as 0 listed last.
 */
namespace SYLELIA.NW
{
    public enum DEVICESTATE_TYPE : byte
    {
        [DisplayString("DEVTYP_MELDER")]
        DEVTYP_MELDER = 1,
        [DisplayString("DEVTYP_RELAIS")]
        DEVTYP_RELAIS = 2,
        [DisplayString("DEVTYP_BMZ")]
        DEVTYP_BMZ = 3,
        [DisplayString("DEVTYP_LOEOUT")]
        DEVTYP_LOEOUT = 4,
        [DisplayString("DEVTYP_LOESTOER")]
        DEVTYP_LOESTOER = 5,
        [DisplayString("DEVTYP_HAND")]
        DEVTYP_HAND = 6,
        [DisplayString("DEVTYP_BLOCK")]
        DEVTYP_BLOCK = 7,

        /// <summary>
        /// Every member has an explicit value, so DEVTYP_ stays 0 despite its position, and a
        /// default or zero-filled field reads as DEVTYP_.
        /// </summary>
        [DisplayString("DEVTYP_")]
        DEVTYP_ = 0,

    }
}

using System;

namespace SYLELIA.NW
{
    /// <summary>
    /// Flags enum over one byte; GOING is the low bit, so COMMING (zero) means that bit is clear
    /// and never shows up as a set flag on its own.
    /// </summary>
    [Flags]
    public enum EREIGNIS_FLAG : byte
    {
        [DisplayString("USED")]
        USED = 0x80,
        [DisplayString("GOING")]
        GOING = 1,
        [DisplayString("COMMING")]
        COMMING = 0,
        [DisplayString("SUMMER_AN")]
        SUMMER_AN = 2,
        [DisplayString("SUMMER_BLINK")]
        SUMMER_BLINK = 4,
        [DisplayString("EIGENE_BMZ")]
        EIGENE_BMZ = 8,
        /// <summary>
        /// Marks a behaviour step (Ereignis.FlagString). The code does not show its bit (open); it
        /// takes the next bit no other flag uses.
        /// </summary>
        [DisplayString("EREIGNIS_FLAG_DOT")]
        EREIGNIS_FLAG_DOT = 0x10,
        /// <summary>
        /// A record in use is an event entry (ReadEMEM keeps only these).
        /// </summary>
        EREIGNIS_EINTRAG = USED
    }

    public enum GRNR
    {
        [DisplayString("GRNR_UNKNOWN")]
        GRNR_UNKNOWN = 0,
        [DisplayString("GRNR_MELDER")]
        GRNR_MELDER = 1,    
        [DisplayString("GRNR_TUER")]
        GRNR_TUER = 2,      
        [DisplayString("GRNR_HANDALARM")]
        GRNR_HANDALARM = 3, 
        [DisplayString("GRNR_LOESCHMITTEL")]
        GRNR_LOESCHMITTEL=4,
        [DisplayString("GRNR_VENTIL")]
        GRNR_VENTIL = 5,    
        [DisplayString("GRNR_EXTAE")]
        GRNR_EXTAE = 6,     
        /// <summary>
        /// These three reuse the values 0 to 2 of the entries above, so parsing or naming such a
        /// value returns whichever member the runtime picks, not necessarily the battery one.
        /// </summary>
        GRNR_AKKU_ALLG = 0, 
        GRNR_AKKU_LADUNG = 1, 
        GRNR_AKKU_RI = 2,   
        /// <summary>
        /// Groups that Ereignis names. The code does not show their values (open); they take the
        /// numbers after GRNR_EXTAE, so they share none with the groups above.
        /// </summary>
        [DisplayString("NAC")]
        NAC = 7,
        [DisplayString("BMA")]
        BMA = 8,
        [DisplayString("BSK")]
        BSK = 9,
    }

    public enum LEN_TYPE : byte
    {
        [DisplayString("UNUSED")]
        UNUSED = 0x00,
        [DisplayString("KBYTE")]
        KBYTE = 0x01,
    }

    public enum OBJTYP : byte
    {
        [DisplayString("OBJTYP_UNKNOWN")]
        OBJTYP_UNKNOWN = 0,
        [DisplayString("OBJTYP_MELDER")]
        OBJTYP_MELDER = 1,
        [DisplayString("OBJTYP_GRUPPE")]
        OBJTYP_GRUPPE = 2,
        [DisplayString("OBJTYP_AKKU")]
        OBJTYP_AKKU = 3,
        [DisplayString("OBJTYP_NETZTEIL")]
        OBJTYP_NETZTEIL = 4,
        [DisplayString("OBJTYP_BEDIENTEIL")]
        OBJTYP_BEDIENTEIL=5,
        [DisplayString("OBJTYP_ZENTRALE")]
        OBJTYP_ZENTRALE=6,
        [DisplayString("OBJTYP_RELAIS")]
        OBJTYP_RELAIS=7,
        [DisplayString("OBJTYP_UHRZEIT")]
        OBJTYP_UHRZEIT=8,
        [DisplayString("OBJTYP_DRUCK")]
        OBJTYP_DRUCK=9,
        [DisplayString("OBJTYP_UEXT")]
        OBJTYP_UEXT=10,
        [DisplayString("OBJTYP_KONDENSATOR")]
        OBJTYP_KONDENSATOR = 11,
        [DisplayString("OBJTYP_TEMP")]
        OBJTYP_TEMP=12,
        /// <summary>
        /// Object types that Ereignis names. The code does not show their values; they follow on
        /// from OBJTYP_TEMP without one.
        /// </summary>
        [DisplayString("OBJTYP_S")]
        OBJTYP_S,
        [DisplayString("OBJTYP_Z")]
        OBJTYP_Z,
        [DisplayString("OBJTYP_CPU")]
        OBJTYP_CPU,
        [DisplayString("OBJTYP_N")]
        OBJTYP_N,
        [DisplayString("OBJTYP_B")]
        OBJTYP_B,
        [DisplayString("OBJTYP_A")]
        OBJTYP_A,
        [DisplayString("OBJTYP_E")]
        OBJTYP_E,
        [DisplayString("OBJTYP_T")]
        OBJTYP_T,
        [DisplayString("OBJTYP_K")]
        OBJTYP_K,
        [DisplayString("OBJTYP_L")]
        OBJTYP_L,
    }

    /// <summary>
    /// Four byte-sized version parts, each limited to 0 to 255.
    /// </summary>
    public static class Versionsnumber
    {
        public const byte VersionX = 0;
        public const byte VersionY = 0;
        public const byte VersionZ = 0;

        public const byte VersionR = 5;
    }
}

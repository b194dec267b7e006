/*
 * Lists the ushort event codes, each with a DisplayString label that matches its member name.
 * Values rise by one from EC_UNKNOWN, apart from a single explicit jump at EC_CSTOER, so a
 * member's position fixes its number.
 */
namespace SYLELIA.NW
{
    /// <summary>
    /// No member equals 0, so a default or zero-filled CODE matches no named member and
    /// Enum.IsDefined returns false for it. Casting a raw ushort of 0 to CODE still succeeds and
    /// gives an unnamed value.
    /// </summary>
    public enum CODE : ushort
    {
        /// <summary>
        /// Sets the start at 1. Each following member without an initialiser takes the previous
        /// value plus one, so EC_STOERUNG_SYS is 2 and EC_FEUER1 is 4.
        /// </summary>
        [DisplayString("EC_UNKNOWN")]
        EC_UNKNOWN = 0x0001,
        [DisplayString("EC_STOERUNG_SYS")]
        EC_STOERUNG_SYS,
        [DisplayString("EC_STOERUNG")]
        EC_STOERUNG,
        [DisplayString("EC_FEUER1")]
        EC_FEUER1,
        [DisplayString("EC_STOERUNG1")]
        EC_STOERUNG1,
        /// <summary>
        /// EC_ takes 6, and its label is the bare prefix.
        /// </summary>
        [DisplayString("EC_")]
        EC_,
        [DisplayString("EC_STOERUNG2")]
        EC_STOERUNG2,
        [DisplayString("EC_COMERROR_DISPLAY")]
        EC_COMERROR_DISPLAY,
        [DisplayString("EC_LOE_ANSTEUERN")]
        EC_LOE_ANSTEUERN,
        [DisplayString("EC_RESET")]
        EC_RESET,
        [DisplayString("EC_STOERUNG_AKKU_VOR")]
        EC_STOERUNG_AKKU_VOR,
        [DisplayString("EC_STOERUNG_NETZ_VOR")]
        EC_STOERUNG_NETZ_VOR,
        /// <summary>
        /// EC_UNUSED still holds 13 (0x0D), which keeps EC_UHR_STELLEN at 14. Removing it would
        /// shift every later implicit code in this first run down by one.
        /// </summary>
        [DisplayString("EC_UNUSED")]
        EC_UNUSED,
        [DisplayString("EC_UHR_STELLEN")]
        EC_UHR_STELLEN,
        [DisplayString("EC_KEIN_KDF")]
        EC_KEIN_KDF,
        [DisplayString("EC_ERROR_TASKCOUNT")]
        EC_ERROR_TASKCOUNT,
        [DisplayString("EC_ERROR_TASKSCHUBS")]
        EC_ERROR_TASKSCHUBS,
        [DisplayString("EC_ERROR_ROMCS")]
        EC_ERROR_ROMCS,
        [DisplayString("EC_ERROR_BIOSCS")]
        EC_ERROR_BIOSCS,
        [DisplayString("EC_ERROR_STACK")]
        EC_ERROR_STACK,
        [DisplayString("EC_ERROR_KDFCS")]
        EC_ERROR_KDFCS,
        [DisplayString("EC_ERROR_FALSCHE_APPL")]
        EC_ERROR_FALSCHE_APPL,
        [DisplayString("EC_ERROR_FALSCHE_COPROFIRMWARE")]
        EC_ERROR_FALSCHE_COPROFIRMWARE,
        [DisplayString("EC_NEUSTART")]
        EC_NEUSTART,
        [DisplayString("EC_KALTSTART")]
        EC_KALTSTART,
        [DisplayString("EC_LOESCHEN")]
        EC_LOESCHEN,
        [DisplayString("EC_AE_STOER")]
        EC_AE_STOER,
        [DisplayString("EC_FEUER2")]
        EC_FEUER2,
        [DisplayString("EC_HAND_ALARM")]
        EC_HAND_ALARM,
        [DisplayString("EC_HAND_STOER")]
        EC_HAND_STOER,
        [DisplayString("EC_EXT_BLOCK")]
        EC_EXT_BLOCK,
        [DisplayString("EC_SENS1_ALARM")]
        EC_SENS1_ALARM,
        [DisplayString("EC_SENS2_ALARM")]
        EC_SENS2_ALARM,
        [DisplayString("EC_BLOCK_ALARM")]
        EC_BLOCK_ALARM,
        [DisplayString("EC_BLOCK_STOER")]
        EC_BLOCK_STOER,
        /// <summary>
        /// EC_NETZAUSFALL falls on 36 (0x24).
        /// </summary>
        [DisplayString("EC_NETZAUSFALL")]
        EC_NETZAUSFALL,
        [DisplayString("EC_AKKUSTOER")]
        EC_AKKUSTOER,
        [DisplayString("EC_LADESTOER")]
        EC_LADESTOER,
        [DisplayString("EC_LUFT_HIGH")]
        EC_LUFT_HIGH,
        [DisplayString("EC_LUFT_LOW")]
        EC_LUFT_LOW,
        [DisplayString("EC_SENS1_STOER")]
        EC_SENS1_STOER,
        [DisplayString("EC_SENS2_STOER")]
        EC_SENS2_STOER,
        [DisplayString("EC_COM_ERROR")]
        EC_COM_ERROR,
        [DisplayString("EC_VENTIL_STOER")]
        EC_VENTIL_STOER,
        [DisplayString("EC_LOESCH_LEER")]
        EC_LOESCH_LEER,
        [DisplayString("EC_LOESCH_STOER")]
        EC_LOESCH_STOER,
        [DisplayString("EC_WARTUNG")]
        EC_WARTUNG,
        [DisplayString("EC_AKKUTAUSCH")]
        EC_AKKUTAUSCH,
        [DisplayString("EC_SYSERROR")]
        EC_SYSERROR,
        [DisplayString("EC_EBENE1")]
        EC_EBENE1,
        [DisplayString("EC_EBENE2")]
        EC_EBENE2,
        [DisplayString("EC_EBENE3")]
        EC_EBENE3,
        [DisplayString("EC_EBENE4")]
        EC_EBENE4,
        [DisplayString("EC_LOESCHERROR")]
        EC_LOESCHERROR,
        [DisplayString("EC_LOESCHOK")]
        EC_LOESCHOK,
        [DisplayString("EC_OBJRUHE")]
        EC_OBJRUHE,
        [DisplayString("EC_LUFT_SCHWELLEN")]
        EC_LUFT_SCHWELLEN,
        [DisplayString("EC_LUFT_FILTERZEIT")]
        EC_LUFT_FILTERZEIT,
        /// <summary>
        /// EC_AKKUGETAUSCHT ends the first run at 59 (0x3B).
        /// </summary>
        [DisplayString("EC_AKKUGETAUSCHT")]
        EC_AKKUGETAUSCHT,
        /// <summary>
        /// The explicit 0x003E restarts counting at 62, so 0x3C and 0x3D have no member. Adding or
        /// removing members above this line changes no value from here on. Members below it still
        /// take their numbers from their order after this one.
        /// </summary>
        [DisplayString("EC_CSTOER")]
        EC_CSTOER = 0x003E,
        [DisplayString("EC_UEXTSTOER")]
        EC_UEXTSTOER,
        [DisplayString("EC_AKKULEER")]
        EC_AKKULEER,
        [DisplayString("EC_LOESCHMITTEL_FILTERZEIT")]
        EC_LOESCHMITTEL_FILTERZEIT,
        [DisplayString("EC_AKKU_RISTOER")]
        EC_AKKU_RISTOER,
        [DisplayString("EC_AE_SCHWELLEN")]
        EC_AE_SCHWELLEN,
        [DisplayString("EC_REVISION")]
        EC_REVISION,
        [DisplayString("EC_NETERROR_FLAG")]
        EC_NETERROR_FLAG,
        [DisplayString("EC_TEMP_ZU_HOCH")]
        EC_TEMP_ZU_HOCH,
        [DisplayString("EC_TEMP_ZU_NIEDRIG")]
        EC_TEMP_ZU_NIEDRIG,
        [DisplayString("EC_ERROR_ZDATA")]
        EC_ERROR_ZDATA,
        /// <summary>
        /// EC_REMOTE_START resolves to 73 (0x49), eleven steps after EC_CSTOER at 0x3E.
        /// </summary>
        [DisplayString("EC_REMOTE_START")]
        EC_REMOTE_START,
        /// <summary>
        /// Codes that Ereignis names. The code does not show their values; they follow on from
        /// EC_REMOTE_START without one.
        /// </summary>
        [DisplayString("CODE_P_AL_EIN")]
        CODE_P_AL_EIN,
        /// <summary>
        /// Counting on from EC_REMOTE_START, CODE_P_AL_EIN is 74 (0x4A) and this member is 75
        /// (0x4B).
        /// </summary>
        [DisplayString("CODE_P_AL_EIN1")]
        CODE_P_AL_EIN1,
        [DisplayString("CODE_P_AL_AUS")]
        CODE_P_AL_AUS,
        [DisplayString("CODE_P_AL_AUS1")]
        CODE_P_AL_AUS1,
        [DisplayString("CODE_P_UB_EIN")]
        CODE_P_UB_EIN,
        [DisplayString("CODE_P_UB_EIN1")]
        CODE_P_UB_EIN1,
        [DisplayString("CODE_P_UB_AUS")]
        CODE_P_UB_AUS,
        [DisplayString("CODE_P_UB_AUS1")]
        CODE_P_UB_AUS1,
        /// <summary>
        /// The non-ASCII letters in these names and labels are legal in C# identifiers and strings.
        /// The source file needs an encoding that keeps them, or the names and labels change.
        /// </summary>
        [DisplayString("CODE_P_AUÜ_TU")]
        CODE_P_AUÜ_TU,
        [DisplayString("CODE_P_AUÜ_TU1")]
        CODE_P_AUÜ_TU1,
        [DisplayString("CODE_P_AUÜ_LÜ")]
        CODE_P_AUÜ_LÜ,
        [DisplayString("CODE_P_AUÜ_LÜ1")]
        CODE_P_AUÜ_LÜ1,
        [DisplayString("CODE_P_VARIA_U")]
        CODE_P_VARIA_U,
        [DisplayString("CODE_P_VARIA_O")]
        CODE_P_VARIA_O,
        [DisplayString("CODE_P_BW")]
        CODE_P_BW,
        [DisplayString("CODE_P_HV")]
        CODE_P_HV,
        [DisplayString("CODE_P_SV")]
        CODE_P_SV,
        [DisplayString("CODE_ALARM")]
        CODE_ALARM,
        [DisplayString("CODE_VORALARM")]
        CODE_VORALARM,
        [DisplayString("CODE_ABSCHALTUNG")]
        CODE_ABSCHALTUNG,
        [DisplayString("CODE_EINSCHALTUNG")]
        CODE_EINSCHALTUNG,
        [DisplayString("CODE_DRAHTBRUCH")]
        CODE_DRAHTBRUCH,
        [DisplayString("CODE_KURZSCHLUSS")]
        CODE_KURZSCHLUSS,
        [DisplayString("CODE_VERSCHMUTZUNG")]
        CODE_VERSCHMUTZUNG,
        [DisplayString("CODE_SABOTAGE")]
        CODE_SABOTAGE,
        [DisplayString("CODE_ERDSCHLUSS")]
        CODE_ERDSCHLUSS,
        /// <summary>
        /// CODE_QUITTIERUNG falls on 100 (0x64).
        /// </summary>
        [DisplayString("CODE_QUITTIERUNG")]
        CODE_QUITTIERUNG,
        [DisplayString("CODE_P_VARIA")]
        CODE_P_VARIA,
        [DisplayString("CODE_P_TGL")]
        CODE_P_TGL,
        [DisplayString("CODE_P_TGL1")]
        CODE_P_TGL1,
        [DisplayString("CODE_S_24V")]
        CODE_S_24V,
        [DisplayString("CODE_EMPTY")]
        CODE_EMPTY,
        /// <summary>
        /// CODE_START is the last member at 106 (0x6A). A member appended after it takes 107 unless
        /// it is given a value.
        /// </summary>
        [DisplayString("CODE_START")]
        CODE_START,
    }
}

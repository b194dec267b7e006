namespace SYLELIA.NW
{
    /// <summary>
    /// Texts of TKD_CAN_DICT_ENTRY: member references and number system of its metadata, the
    /// input prefixes its setters look for, and its error messages.
    /// </summary>
    internal static class Resources
    {
        internal const string ref_Ident = "Ident";
        internal const string ref_FieldNum = "FieldNum";
        internal const string ref_Idx1 = "Idx";
        internal const string ref_SubIdx1 = "SubIdx";
        internal const string ref_Len1 = "Len";
        internal const string ref_Data1 = "Data";
        internal const string ref_ReserveByte_12 = "ReserveByte_1";
        internal const string ref_CheckSum1 = "CheckSum";

        internal const string Systeme_Basis16 = "Basis16";

        /// <summary>
        /// Two characters: the setters remove two characters after finding it.
        /// </summary>
        internal const string ElTyp_Hex = "0x";
        /// <summary>
        /// One character, since the setters drop one trailing character after finding it; which
        /// one the code does not show (open).
        /// </summary>
        internal const string ElTyp_Dec = "'";

        internal const string Error_Input_Dialog03 = "Fehlerhafte Eingabe";
        internal const string TKD_CAN_DICT_ENTRY_Data_OverCount = "TKD_CAN_DICT_ENTRY: zu viele Datenbytes";
    }
}

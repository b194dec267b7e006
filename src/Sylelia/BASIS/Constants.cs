namespace SYLELIA.BASIS
{
    /// <summary>
    /// Fixed values of the data classes; each number is the one its name carries
    /// (ushortUFA32_53 = 53, byteUFA8_7 = 7, ...).
    /// </summary>
    internal static class Constants
    {
        public const string NO_VALID_DATA = "Keine gültigen Daten";
        public const string ERR_EXPECTED_COUNT = "Erwartete Anzahl: {0}";

        public const ushort ushortUFA32_53 = 53;
        public const byte byteUFA8_7 = 7;
        public const byte byteUFA8_1 = 1;
        public const uint uintUI32_0 = 0;
        public const int intSI32_0 = 0;
        public const int intSI32_1 = 1;
        public const int intSI32_3 = 3;
    }

    /// <summary>
    /// Address and number-system texts of TKDDescription's members, and its message for a
    /// record longer than its known fields.
    /// </summary>
    internal static class ConstHelper
    {
        public const string _identString = "ident";
        public const string _fieldNumString = "fieldNum";
        public const string _DescriptionString = "Description";
        public const string _checkSumString = "checkSum";
        public const string _NonString = "Non";
        public const string _UnknownStructureVersion = "Unbekannte Strukturversion bei \"{0}__{1}\". Die zusätzlichen Bytes werden unverändert mitgeschrieben.";
    }

    /// <summary>
    /// Number of entries above field number 1 from which FixHeaderClass gives the entries without
    /// one the next field number. The BASIS code does not show the value (open); it is the limit
    /// the NW header uses for the same move (NW_RootHandling).
    /// </summary>
    internal enum eHeaderBlockLenght
    {
        CUST_HEADER_BU = 2144,
    }

    /// <summary>
    /// Character lengths of the fixed string fields of the header. KDF_LEN is the limit the NW
    /// header sets on its KDF text (30 characters); the BASIS code does not show its own.
    /// </summary>
    internal enum eStandardStringFieldLenght
    {
        KDF_LEN = 30,
    }
}

namespace SYLELIA.BASIS.Resources
{
    internal static class R
    {
        public const string OutOfRange = "Wert außerhalb des gültigen Bereichs";
    }
}

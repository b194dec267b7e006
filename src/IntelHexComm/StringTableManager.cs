namespace IntelHexComm
{
    /// <summary>
    /// Keys of the KDF read's texts. The texts themselves are not in the repository: each member
    /// gives its own name, the key the window's text lookup is called with.
    /// </summary>
    public static class StringTableManager
    {
        public const string LOGICAL_WRONG_DEVICE_TYPE = "LOGICAL_WRONG_DEVICE_TYPE";
        public const string ERROR_WRONG_IDENT_ARRAY = "ERROR_WRONG_IDENT_ARRAY";

        public static string KDF_AUSLESEN_IN_REGLER() { return "KDF_AUSLESEN_IN_REGLER"; }
        public static string KDF_AUSLESEN_10U3() { return "KDF_AUSLESEN_10U3"; }
        public static string FINISHED_KDF_READING_REGLER() { return "FINISHED_KDF_READING_REGLER"; }
        public static string FINISHED_KDF_READING_10U3() { return "FINISHED_KDF_READING_10U3"; }
        public static string STATUS_GET_KDF_RATE_VERSION() { return "STATUS_GET_KDF_RATE_VERSION"; }
        public static string MAJOR_VERSION_USED() { return "MAJOR_VERSION_USED"; }
    }
}

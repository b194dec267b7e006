namespace IntelHexComm
{
    /// <summary>
    /// Keys of the KDF read's texts. Regler is NW (device 0), 10U3 is BASIS: the start and end
    /// texts are the resources of those names; the others give their own name (texts open).
    /// </summary>
    public static class StringTableManager
    {
        public const string LOGICAL_WRONG_DEVICE_TYPE = "LOGICAL_WRONG_DEVICE_TYPE";
        public const string ERROR_WRONG_IDENT_ARRAY = "ERROR_WRONG_IDENT_ARRAY";

        public static string KDF_AUSLESEN_IN_REGLER() { return OneU3Prog.Properties.Resources.StartCommunicationReadKdfNW; }
        public static string KDF_AUSLESEN_10U3() { return OneU3Prog.Properties.Resources.StartCommunicationReadKdfBasis; }
        public static string FINISHED_KDF_READING_REGLER() { return OneU3Prog.Properties.Resources.EndCommunicationReadKdfNW; }
        public static string FINISHED_KDF_READING_10U3() { return OneU3Prog.Properties.Resources.EndCommunicationReadKdfBasis; }
        // Open: no resource of this meaning exists, so this and MAJOR_VERSION_USED give their key.
        public static string STATUS_GET_KDF_RATE_VERSION() { return "STATUS_GET_KDF_RATE_VERSION"; }
        public static string MAJOR_VERSION_USED() { return "MAJOR_VERSION_USED"; }
    }
}

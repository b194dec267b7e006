namespace IntelHexComm
{
    // Values of the KDF read and write jobs. None of them shows in the code (open): they have no
    // initializer and read as 0 until they are known.

    /// <summary>
    /// Lengths and offsets of the KDF header checks.
    /// </summary>
    public static class Sizes
    {
        public static readonly int CHECK_VERSION_DATA_LEN;
        public static readonly int CHECK_VERSION_RATE;
        public static readonly int CHECK_VERSION_RATE_VALUE;
        public static readonly int CHECK_VERSION_R;
        public static readonly int CHECK_VERSION_X;
        public static readonly int CHECK_VERSION_Y;
        public static readonly int CHECK_VERSION_Z;
        public static readonly int BOOT_KDF_DATA_OFFSET;
        public static readonly int BOOT_KDF_IDENT_LEN_NW;
    }

    /// <summary>
    /// Progress values the KDF read reports with its steps.
    /// </summary>
    public static class States
    {
        public static readonly int STATE_SET_BOOTMODE_NW;
        public static readonly int STATE_READ_KDF_IN_REGLER;
        public static readonly int STATE_GET_KDF_RATE_VERSION;
        public static readonly int STATE_READ_KDF_VERSION_INCORRECT_RATE;
        public static readonly int STATE_READ_KDF_VERSION_CORRECT_RATE;
    }

    /// <summary>
    /// Error codes of the KDF read and write.
    /// </summary>
    public static class Errors
    {
        public static readonly int ERR_COM_KEINE_FEHLER;
        public static readonly int ERR_READ_KDF_VERSION;
        public static readonly int ERR_READ_KDF_VERSION_LOW_RATE;
    }

    public static class Consts
    {
        /// <summary>
        /// Byte of an empty (unwritten) KDF area.
        /// </summary>
        public static readonly byte EMPTY_KDF_DATA_BYTE;
    }
}

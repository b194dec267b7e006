namespace OneU3Prog
{
    /// <summary>
    /// Data of the program's ini file.
    /// </summary>
    public static class IniData_RW
    {
        /// <summary>
        /// Version of the ini file; empty while none was read.
        /// </summary>
        public static string inifileversion = string.Empty;
    }
}

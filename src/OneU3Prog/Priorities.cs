namespace OneU3Prog
{
    /// <summary>
    /// Start values of ReadKDF's byte count. ReadKDF starts with CONTROL, sets Result to whether
    /// CONTROL equals DATA0 (true, each failure sets it back to false) and reports CONTROL as the
    /// byte count when no read replaced it, so CONTROL is 0 bytes and DATA0 the same.
    /// </summary>
    internal static class Priorities
    {
        public const int CONTROL = 0;
        public const int DATA0 = CONTROL;
    }
}

namespace OneU3Prog
{
    /// <summary>
    /// Scale of the progress values of the transfer jobs: progress is given in percent
    /// (ReadEMEM scales its event counter by the same 100).
    /// </summary>
    public enum TransferStepOfProgress
    {
        NORMALIZATION = 100,
    }
}

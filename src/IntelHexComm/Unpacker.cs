namespace IntelHexComm.Unpacker
{
    // Scales and conversions of the ZusatzDat display texts. The code does not show their values
    // or formulas (open): until they are known, each scale is 1 and each conversion passes the
    // value through, so the texts show the raw values and read back unchanged.

    public static class PressureSwitchMeterData
    {
        public const float SC_P_EBM = 1;

        public static float TS_READ(float _value)
        {
            return _value;
        }

        public static float TS_WRITE(float _value)
        {
            return _value;
        }
    }

    public static class Temperature
    {
        public static double temperaturconvertAI2Deg(double _value)
        {
            return _value;
        }

        public static float temperaturconvertDeg2AI(float _value)
        {
            return _value;
        }
    }

    public static class MeasurementValue
    {
        public const float SC_T = 1;
    }
}

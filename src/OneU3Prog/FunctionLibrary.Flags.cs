using System;

namespace OneU3Prog
{
    public static partial class FunctionLibrary
    {
        /// <summary>
        /// True when every bit of flag is set in value.
        /// </summary>
        public static bool IsSet<T>(T value, T flag) where T : struct, Enum
        {
            return value.HasFlag(flag);
        }
    }
}

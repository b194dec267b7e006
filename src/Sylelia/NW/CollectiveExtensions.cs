using System.Collections.Generic;

namespace SYLELIA.NW
{
    public static class CollectiveExtensions
    {
        /// <summary>
        /// Dash-separated hex, e.g. "0A-1B", the form DataClasses_Help.GetBytesArray reads.
        /// </summary>
        public static string PrintCollectiveToString(this List<byte> bytes)
        {
            return System.BitConverter.ToString(bytes.ToArray());
        }
    }
}

using System;
using System.Globalization;

namespace SYLELIA.NW
{
    /// <summary>
    /// The panel counts its times in seconds from the origin that init gives.
    /// </summary>
    public static class GLOBAL_ZEIT
    {
        /// <summary>
        /// The code does not show the panel's time origin; until it is known the seconds count
        /// from DateTime's zero point.
        /// </summary>
        public static void init(out DateTime origin)
        {
            origin = default(DateTime);
        }
    }

    /// <summary>
    /// Text form of the panel's times, and its conversion to and from the seconds count.
    /// </summary>
    public static class SyleliaDateTime
    {
        private const string Format = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// Reads text in the form secondsToTimeString writes; other text (or null) gives false and
        /// DateTime.MinValue.
        /// </summary>
        public static bool TryParse(string text, out DateTime time)
        {
            return DateTime.TryParseExact(text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        public static string secondsToTimeString(this uint seconds, out DateTime time)
        {
            GLOBAL_ZEIT.init(out time);
            time = time.AddSeconds(seconds);
            return time.ToString(Format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The seconds from the panel's time origin to time.
        /// </summary>
        public static uint ToSeconds(this DateTime time)
        {
            DateTime origin;
            GLOBAL_ZEIT.init(out origin);
            return (uint)(time - origin).TotalSeconds;
        }

        /// <summary>
        /// Text that TryParse does not read gives 0.
        /// </summary>
        public static uint timeStringToSeconds(this string text)
        {
            DateTime time;
            if (!TryParse(text, out time))
                return 0;
            return time.ToSeconds();
        }
    }
}

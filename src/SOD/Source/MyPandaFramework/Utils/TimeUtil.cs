/*
 * Formats milliseconds as mm:ss or hh:mm:ss, plus decimals digits of the fraction, truncated
 * rather than rounded. For example, 3723456 with 2 gives "01:02:03.45" with hours, and "62:03.45"
 * without hours, since minutes are then not wrapped.
 */
namespace IceEngine.Utils
{
    public static class TimeUtil
    {
        public static string FormatMilliSecondsToString(int milliSeconds, int decimals, bool showHours)
        {
            int s = milliSeconds / 1000;
            string text = showHours
                ? string.Format("{0:00}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60)
                : string.Format("{0:00}:{1:00}", s / 60, s % 60);
            if (decimals > 0)
            {
                text += "." + (milliSeconds % 1000).ToString("000").Substring(0, decimals);
            }
            return text;
        }
    }
}

using System;

namespace Zaltanix.Zombies.Utils
{
    /// <summary>
    /// Times in seconds written for the player.
    /// </summary>
    public static class TimeExtensions
    {
        /// <summary>
        /// Seconds as h:mm:ss, or m:ss under an hour: 3725 gives "1:02:05", 65 gives "1:05";
        /// a negative time reads as 0:00.
        /// </summary>
        public static string ToReadableTime(this int seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
            return time.TotalHours >= 1
                ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)
                : string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
        }
    }
}

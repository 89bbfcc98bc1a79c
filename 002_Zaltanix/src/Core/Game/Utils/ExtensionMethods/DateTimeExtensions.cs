using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class DateTimeExtensions
    {
        public static DateTime startDate = new DateTime(1970, 1, 1);

        /// <summary>
        /// Whole seconds since startDate, truncated toward zero. DateTime.Kind is not considered.
        /// </summary>
        public static int ToTimestamp(this DateTime date)
        {
            return (int) (date - startDate).TotalSeconds;
        }

        /// <summary>
        /// The date that many seconds after startDate; the inverse of ToTimestamp.
        /// </summary>
        public static DateTime ToDate(this int timestamp)
        {
            return startDate.AddSeconds(timestamp);
        }
    }
}

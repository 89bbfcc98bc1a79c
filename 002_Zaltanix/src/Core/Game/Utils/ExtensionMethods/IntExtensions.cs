/*
 * Formats integers with dots between thousand groups, whatever the device's culture.
 */
using System.Globalization;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class IntExtensions
    {
        /// <summary>
        /// Dots group the thousands and a comma marks decimals, so "N2" turns 1234 into "1.234,00".
        /// </summary>
        static readonly NumberFormatInfo dotSeparated = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

        /// <summary>
        /// Thousands separated by dots: 1234567 gives "1.234.567".
        /// </summary>
        public static string ToDotSeparated(this int value, string format = "N0")
        {
            return value.ToString(format, dotSeparated);
        }
    }
}

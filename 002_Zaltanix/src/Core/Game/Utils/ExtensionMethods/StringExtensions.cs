using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum member with this name, ignoring case; defaultValue when the text is null or
        /// names no member.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            if (value == null || !Enum.TryParse(value.Trim(), true, out result))
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Joins the words with dashes: "PVP_ATTACK" and "PVP ATTACK" give "PVP-ATTACK".
        /// </summary>
        public static string ToDashSeparated(this string value)
        {
            return value.Replace('_', '-').Replace(' ', '-');
        }
    }
}

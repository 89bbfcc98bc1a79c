using System;
using System.Text;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum value of the given name, or defaultValue when the string is null or names none.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, out result))
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Words joined by dashes: underscores and spaces become '-', and a dash goes between a
        /// lower-case letter and the upper-case one after it ("PVP_ATTACK" gives "PVP-ATTACK").
        /// </summary>
        public static string ToDashSeparated(this string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '_' || c == ' ')
                {
                    sb.Append('-');
                }
                else
                {
                    if (i > 0 && char.IsUpper(c) && char.IsLower(s[i - 1]))
                    {
                        sb.Append('-');
                    }
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}

/*
 * A named statistic holding both an int and a string value.
 */
namespace Zaltanix.Core.Game.Base.Model.Statistics
{
    public class StatisticsDynamicModel
    {
        public string id;
        public int int_value;
        public string string_value;

        public int GetIntValue()
        {
            return int_value;
        }

        public string GetStringValue()
        {
            // An empty string_value falls back to the int, so int_value 7 gives "7"; a null
            // string_value is not equal to string.Empty and is returned as null.
            return string_value == string.Empty ? int_value.ToString() : string_value;
        }
    }
}

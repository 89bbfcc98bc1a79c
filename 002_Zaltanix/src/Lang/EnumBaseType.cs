/*
 * Base for class-based enumerations. Each instance takes the next number from one counter shared
 * by all subclasses as its Value, and keeps its name in upper case. Equality and == compare Value
 * only. Parse looks a name up as a public static field of a type, ignoring case, and returns that
 * field's value, or throws EnumBaseParseException when no such field exists.
 */
using System;
using System.Reflection;
using Zaltanix.Core.Game.Utils.ExtensionMethods;


namespace Zaltanix.Lang
{
    public class EnumBaseParseException: Exception
    {
        public EnumBaseParseException(string msg): base (msg)
        {            
        }
    }

    public abstract class EnumBaseType: IComparable<EnumBaseType>, IEquatable<EnumBaseType>
    {
        /// <summary>
        /// Shared by every subclass, so values run on across types in construction order: the first
        /// instance built gets 0, the next 1.
        /// </summary>
        static int id = 0;

        public int Value { get; protected set; }
        public String Name { get; protected set; }

        public EnumBaseType(string name)
        {
            Value = id++;
            Name = name.ToUpper();
        }

        #region Comparison
       
        /// <summary>
        /// Returns other.Value minus this.Value, so this at 2 and other at 5 gives 3; returns -1
        /// when IsNull holds for other.
        /// </summary>
        public int CompareTo(EnumBaseType other)
        {
            if(other.IsNull())
            {
                return -1;
            }

            return other.Value - this.Value;
        }

        public bool Equals(EnumBaseType other)
        {
            if(other.IsNull())
            {
                return false;
            }
            return this.Value == other.Value;
        }

        /// <summary>
        /// When IsNull holds for left, the result is true only if it also holds for other;
        /// otherwise Equals decides.
        /// </summary>
        public static bool operator ==(EnumBaseType left, EnumBaseType other)
        {
            if(left.IsNull())
            {
                if (other.IsNull())
                {
                    return true;
                }
                return false;
            }

            return left.Equals(other);
        }

        public static bool operator !=(EnumBaseType left, EnumBaseType other)
        {
            return !(left == other);
        }

        #endregion

        #region Parse Methods

        public static TRet Parse<TRet>(string name)
        {
            return Parse<TRet, TRet>(name);
        }

        public static TRet[] Parse<TRet>(string[] names)
        {
            return Parse<TRet, TRet>(names);
        }

        /// <summary>
        /// Names are parsed in order, and the first undefined name throws, so no partial array is
        /// returned.
        /// </summary>
        public static TRet[] Parse<TRet, TVal>(string[] names)
        {
            TRet[] values = new TRet[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                values[i] = Parse<TRet, TVal>(names[i]);
            }
            return values;
        }

        /// <summary>
        /// TVal is the type searched and TRet the type returned. FlattenHierarchy lets public
        /// static fields of base types match as well. The final cast throws InvalidCastException
        /// when the field's value is not a TRet.
        /// </summary>
        public static TRet Parse<TRet, TVal>(string name)
        {
            // Trimming lets padded input such as " red " still match a field.
            name = name.Trim();

            var enumType = typeof(TVal);
            var field = enumType.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy);

            if (field == null)
                throw new EnumBaseParseException(name + " is not defined for type " + enumType.ToString());

            var result = field.GetValue(null);

            return (TRet) result;
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}

/*
 * Null test by reference identity, which ignores overloaded == such as Unity's destroyed-object
 * equality.
 */
namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this object obj)
        {
            return object.ReferenceEquals(obj, null);
        }
    }
}

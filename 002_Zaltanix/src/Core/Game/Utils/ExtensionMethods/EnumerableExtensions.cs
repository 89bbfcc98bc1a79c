/*
 * Extension that disposes every element of a sequence of disposables, in iteration order.
 */
using System;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class EnumerableExtensions
    {
        public static void Dispose<T>(this IEnumerable<T> enumerables) where T : IDisposable
        {
            foreach (var item in enumerables)
            {
                item.Dispose();
            }
        }
    }
}

/*
 * Builds a text id from "ID", the current UTC timestamp, a dash and a random integer from 100000
 * up to, but not including, Int32.MaxValue.
 */
using System;
using UnityEngine;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Core.Game.Utils
{
    public class RandomIdGenerator : MonoBehaviour
    {
        public static string GenerateNewId()
    {
        var id = "ID" + DateTime.UtcNow.ToTimestamp() + "-" + UnityEngine.Random.Range(100000, System.Int32.MaxValue);
        return id;
    }
}
}

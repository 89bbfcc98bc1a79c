/*
 * JSON operations behind an interface: deserializing to a type, populating existing objects or
 * dictionaries, and serializing back to text.
 */
using System.Collections.Generic;

namespace zaltanix.json
{
  public interface IJsonSystem
  {
    T DeserializeObject<T> (string rawData);

    object DeserializeObject (System.Type type, string rawData);

    void PopulateObject (string rawData, object target);

    string SerializeObject (object data);

    void PopulateDictionary<K,V> (Dictionary<K,V> _data, Dictionary<K, V> _deserialized);
  }
}

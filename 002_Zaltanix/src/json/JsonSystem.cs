/*
 * Wraps JSON.NET behind IJsonSystem with one settings object that carries seven converters, for
 * haxe arrays, Unix dates, obscured values, vectors and reactive properties. Each serialize,
 * deserialize and populate call passes these settings, so project types convert the same way in
 * both directions.
 */
using System.Collections.Generic;
using zaltanix.json;
using haxe.root;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Assertions.Must;
using UniRx;
using Zenject;

namespace zaltanix.json
{
  public class JsonSystem : IJsonSystem
  {
    HaxeConverter haxeConverter;
    UnixDateTimeConverter dateTimeConverter;
    ACTJsonConverter actConverter;
    Vector2Converter vector2Converter;
    Vector3Converter vector3Converter;
    IntReactivePropertyConverter intReactiveConverter;
    StringReactivePropertyConverter stringReactivePropertyConverter;

    JsonConverter[] converters;

    JsonSerializerSettings settings;

    private JsonSystem ()
    {
      this.haxeConverter = new HaxeConverter ();
      this.dateTimeConverter = new UnixDateTimeConverter ();
      this.actConverter = new ACTJsonConverter ();
      this.vector2Converter = new Vector2Converter();
      this.vector3Converter = new Vector3Converter ();
      this.intReactiveConverter = new IntReactivePropertyConverter();
      this.stringReactivePropertyConverter = new StringReactivePropertyConverter();

      // For each type, JSON.NET uses the first converter in this array whose CanConvert accepts
      // it.
      converters = new JsonConverter[]
      {
        this.haxeConverter,
        this.dateTimeConverter,
        this.actConverter,
        this.vector2Converter,
        this.vector3Converter,
        this.intReactiveConverter,
        this.stringReactivePropertyConverter
      };

      this.settings = new JsonSerializerSettings ()
      {
        Converters = converters
      };
    }

    public T DeserializeObject<T> (string rawData)
    {
      return JsonConvert.DeserializeObject<T> (rawData, this.settings);
    }


    public object DeserializeObject (System.Type type, string rawData)
    {
      return JsonConvert.DeserializeObject (rawData, type, this.settings);
    }

    public void PopulateObject (string rawData, object target)
    {
      JsonConvert.PopulateObject (rawData, target, this.settings);
    }

    public string SerializeObject (object data)
    {
      return JsonConvert.SerializeObject (data, this.settings);
    }

    /// <summary>
    /// A key missing from _data is added with the incoming value itself, by reference. For a key
    /// that is already present, the incoming value is written to JSON and poured into the existing
    /// value, which stays the same object. For example, if _data["a"] has x = 1 and y = 2 and the
    /// incoming "a" has x = 5 and y = null, the old object is kept, now with x = 5 and y = 2.
    /// </summary>
    public void PopulateDictionary<K,V> (Dictionary<K,V> _data, Dictionary<K, V> _deserialized)
    {
      foreach (KeyValuePair<K,V> kvp in _deserialized)
      {
        if (!_data.ContainsKey (kvp.Key))
        {
          _data[kvp.Key] = kvp.Value;
        } else
        {
          // Nulls are dropped so that an unset member in the incoming value cannot wipe a field
          // the existing object already holds. The converters write it as PopulateObject reads it.
          var dataStr = JsonConvert.SerializeObject (kvp.Value, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore, Converters = converters });
          this.PopulateObject (dataStr, _data[kvp.Key]);
        }
      }
    }
  }
}

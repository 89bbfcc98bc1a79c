/*
 * Stores a UniRx ReactiveProperty<string> as its bare string, so a property holding "gold" is
 * written as "gold". Reading puts the string back into the existing property when there is one,
 * and otherwise into a new property.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UniRx;

namespace zaltanix.json
{
  public class StringReactivePropertyConverter : JsonConverter
  {
    public StringReactivePropertyConverter ()
    {
    }
    
    public override bool CanConvert (Type objectType)
    {
      if (objectType == typeof( ReactiveProperty<string> ) )
      {
        return true;
      }
      
      return false;
    }
    
    public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
    {
      ReactiveProperty<string> model = (ReactiveProperty<string>) value;
      writer.WriteValue (model.Value);
    }
    
    public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      object t = null;
      
      // Reusing the given instance keeps anything subscribed to it attached, so subscribers see
      // the loaded text.
      if (existingValue != null)
      {
        ReactiveProperty<string> model = (ReactiveProperty<string>)existingValue;
        model.Value = serializer.Deserialize<string>(reader);
        t = model;
      } else
      {
        ReactiveProperty<string> property = new ReactiveProperty<string>()
        {
          Value = serializer.Deserialize<string>(reader)
        };
        
        t = property;
      }
      
      return t;
    }
  }
}

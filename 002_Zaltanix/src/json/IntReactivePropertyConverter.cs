/*
 * Stores a UniRx ReactiveProperty<int> as its bare integer, so a property holding 7 is written as
 * 7. Reading puts that integer back into the existing property when there is one, and otherwise
 * into a new property.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UniRx;

namespace zaltanix.json
{
	public class IntReactivePropertyConverter : JsonConverter
	{
		public IntReactivePropertyConverter ()
		{
		}

        public override bool CanConvert (Type objectType)
        {
            if (objectType == typeof( ReactiveProperty<int> ) )
            {
                return true;
            }

            return false;
        }

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
            ReactiveProperty<int> model = (ReactiveProperty<int>) value;
			writer.WriteValue (model.Value);
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
            object t = null;

            // Updating the existing instance in place keeps its subscribers attached, and they are
            // notified when the loaded value differs; a new object would leave them on the old
            // one.
            if (existingValue != null)
            {
                ReactiveProperty<int> model = (ReactiveProperty<int>)existingValue;
                model.Value = serializer.Deserialize<int>(reader);
                t = model;
            } else
            {
                ReactiveProperty<int> property = new ReactiveProperty<int>()
                {
                    Value = serializer.Deserialize<int>(reader)
                };

                t = property;
            }

            return t;
		}
	}
}

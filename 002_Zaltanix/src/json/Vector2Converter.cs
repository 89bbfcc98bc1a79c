/*
 * Writes a Vector2 as a JSON object with only its x and y fields, so (1, 2) becomes
 * {"x":1.0,"y":2.0}. Computed properties such as normalized and magnitude stay out of the output.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace zaltanix.json
{
	public class Vector2Converter : JsonConverter
	{
		public Vector2Converter ()
		{
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			Vector2 v = (Vector2)value;
			writer.WriteStartObject ();
			writer.WritePropertyName ("x");
			writer.WriteValue (v.x);
			writer.WritePropertyName ("y");
			writer.WriteValue (v.y);
			writer.WriteEndObject ();
		}

		public override bool CanConvert (Type objectType)
		{
			return (objectType == typeof(Vector2));
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotImplementedException ("Unnecessary because CanRead is false. The type will skip the converter.");
		}

		/// <summary>
		/// Because this returns false, JSON.NET reads Vector2 with its default member handling and
		/// never calls ReadJson.
		/// </summary>
		public override bool CanRead {
			get {
				return false;
			}
		}
	}
}

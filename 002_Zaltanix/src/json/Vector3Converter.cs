/*
 * Writes a Vector3 as a JSON object with only its x, y and z fields, so (1, 2, 3) becomes
 * {"x":1.0,"y":2.0,"z":3.0}. Computed properties such as normalized and magnitude stay out of the
 * output.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace zaltanix.json
{
	public class Vector3Converter : JsonConverter
	{
		public Vector3Converter ()
		{
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			Vector3 v = (Vector3)value;
			writer.WriteStartObject ();
			writer.WritePropertyName ("x");
			writer.WriteValue (v.x);
			writer.WritePropertyName ("y");
			writer.WriteValue (v.y);
			writer.WritePropertyName ("z");
			writer.WriteValue (v.z);
			writer.WriteEndObject ();
		}

		public override bool CanConvert (Type objectType)
		{
			return (objectType == typeof(Vector3));
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotImplementedException ("Unnecessary because CanRead is false. The type will skip the converter.");
		}

		/// <summary>
		/// Because this returns false, JSON.NET reads Vector3 with its default member handling and
		/// never calls ReadJson.
		/// </summary>
		public override bool CanRead {
			get {
				return false;
			}
		}

	}
}

/*
 * Lets JSON.NET write a haxe.root.Array as a JSON array by copying each element, by index, into a
 * JValue. It reads a JSON array back by deserializing it to object[] and wrapping that in a new
 * Array.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using haxe.root;
using Array = haxe.root.Array;

namespace zaltanix.json
{
	public class HaxeConverter : JsonConverter
	{
		public HaxeConverter ()
		{
		}

        public override bool CanConvert (Type objectType)
        {
            if (objectType == typeof( Array ) ) {
                return true;
            }

            return false;
        }

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			if(value is Array) {
				JArray jsonArray = new JArray();

				Array arr = (Array) value;
				for( int i = 0; i < arr.length; i++ ) {
					var obj = arr[i];
					JValue val = new JValue( obj );
					jsonArray.Add( val );
				}

				jsonArray.WriteTo( writer );
			} else {
				throw new System.Exception ("Unexpected value when converting object. Expected haxe.root.Array");
			}
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (objectType == typeof( Array ) ) {
				// Elements come back as JSON.NET builds them for object, so a JSON 3 becomes a
				// long, not an int.
				object[] data = serializer.Deserialize<object[]>(reader);

				Array val = new Array( data );

				return val;
			}

			return null;
		}
	}
}

/*
 * Converts anti-cheat obscured int, float, bool and string values to and from plain JSON values,
 * so stored data holds readable values while in-memory fields stay obscured. Writing uses each
 * value's ToString. Reading parses the token's text back into the plain type and casts it into the
 * obscured one. JsonSystem registers it with its other converters.
 */
using System;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using haxe.root;

namespace zaltanix.json
{
	public class ACTJsonConverter : JsonConverter
	{
		public ACTJsonConverter ()
		{
		}

        public override bool CanConvert (Type objectType)
        {
          // The Nullable forms are accepted here, and ReadJson reads them as their plain type.
          if (objectType == typeof (ObscuredInt) || objectType == typeof(Nullable<ObscuredInt>)) {
            return true;
          }

          if (objectType == typeof (ObscuredFloat) || objectType == typeof(Nullable<ObscuredFloat>)) {
            return true;
          }

          if (objectType == typeof (ObscuredBool) || objectType == typeof(Nullable<ObscuredBool>)) {
            return true;
          }

          if (objectType == typeof(ObscuredString)) {
            return true;
          }

          return false;
        }

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
            string data;

            // Every supported type is written as a JSON string, numbers and bools included, so an
            // ObscuredInt holding 42 becomes "42" rather than 42.
            if (value is ObscuredInt || value is ObscuredFloat || value is ObscuredBool || value is ObscuredString) {
                data = value.ToString();
            } else {
                throw new System.Exception ("Unexpected value when converting object. Expected ObscuredType");
            }

            writer.WriteValue (data);
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
            // A nullable form reads as its plain type, and a JSON null stays null for it.
            if (Nullable.GetUnderlyingType(objectType) != null) {
                if (reader.Value == null) {
                    return null;
                }
                objectType = Nullable.GetUnderlyingType(objectType);
            }

            if (objectType == typeof( ObscuredInt ) ) {
                // Parsing the token's text accepts both a JSON string and a raw number, so "42"
                // and 42 both read as 42.
                ObscuredInt obscure = (ObscuredInt) int.Parse( reader.Value.ToString() );
                return obscure;
            }

            if (objectType == typeof( ObscuredFloat ) ) {
                ObscuredFloat obscure = (ObscuredFloat) float.Parse( reader.Value.ToString() );
                return obscure;
            }

            if (objectType == typeof( ObscuredBool ) ) {
                ObscuredBool obscure = (ObscuredBool) bool.Parse( reader.Value.ToString() );
                return obscure;
            }

            if (objectType == typeof( ObscuredString ) ) {
                // A JSON null gives a null ObscuredString.
                ObscuredString obscure = null;

                if ( reader.Value != null ) {
                    obscure = (ObscuredString) reader.Value.ToString();
                }

                return obscure;
            }
            // Reached only for a type that CanConvert would have rejected.
            return null;
		}
	}
}

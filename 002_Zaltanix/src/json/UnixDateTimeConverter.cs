/*
 * A Json.NET converter that stores a DateTime as whole Unix seconds and reads them back as UTC.
 */
using System;
using Newtonsoft.Json;

namespace zaltanix.json
{
  /// <summary>
  /// Stores a DateTime as a Unix timestamp in seconds, UTC.
  /// </summary>
  public class UnixDateTimeConverter : JsonConverter
  {
    private static readonly DateTime Epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public override bool CanConvert (Type objectType)
    {
      return objectType == typeof (DateTime);
    }

    public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
    {
      // The value is converted to UTC first and then truncated, so 90.7 seconds past the epoch is
      // written as 90.
      writer.WriteValue ((long)(((DateTime)value).ToUniversalTime () - Epoch).TotalSeconds);
    }

    public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // AddSeconds keeps the UTC kind of Epoch.
      return Epoch.AddSeconds (Convert.ToDouble (reader.Value));
    }
  }
}

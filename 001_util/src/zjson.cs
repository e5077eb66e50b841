/*
 * A Newtonsoft.Json converter that writes DateTime as an object holding a round-trip "o" string
 * under "__ISODate__", and Regex as an object holding its pattern under "__RegExp__". It turns
 * such objects back into those types when reading. The constructor flags decide which of the two
 * types it claims.
 */
#nullable enable
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace util
{
    class ZJSON : JsonConverter
	{
        private bool date;
        private bool re;
        public ZJSON() : this(true, true) { }
		public ZJSON(bool date = true, bool re = true)
        {
            this.date = date;
            this.re = re;
        }

        private readonly System.Type[] types;
        public override bool CanConvert(Type objectType)
        {
            if (date && objectType == typeof(DateTime)) return true;
            if (re && objectType == typeof(Regex)) return true;
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null!;
			}
			JObject token = JObject.Load(reader);

			// If the reader has already parsed the value as a date it is cast directly. Otherwise
			// the string is parsed with the invariant culture and RoundtripKind, so the kind or
			// offset written by "o" is restored.
			if (token["__ISODate__"] != null)
			{
				if (token["__ISODate__"]!.Type == JTokenType.Date)
				{
					return (DateTime)token["__ISODate__"]!;
				}
				return DateTime.Parse((string)token["__ISODate__"]!, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
			}
			if (token["__RegExp__"] != null)
			{
				// Only the pattern is stored, so regex options do not survive a round trip.
				return new Regex((string)token["__RegExp__"]!);
			}

			// fallback to default deserialization
			return token;
		}

		/// <summary>
		/// Values that are neither DateTime nor Regex produce no output here.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
		{
            if (value is DateTime dt)
			{
				serializer.Serialize(writer, new JObject()
				{
					["__ISODate__"] = dt.ToString("o")
				});
			}
			else if (value is Regex re)
			{
				serializer.Serialize(writer, new JObject()
				{
					["__RegExp__"] = re.ToString()
				});
			}
		}
	}
}

// Stand-in for LitJson's JsonMapper (the LitJson library the Unity game shipped as source/DLL).
// The game only calls JsonMapper.ToObject<T>(string): JSON objects onto the public fields (and
// writable public properties) of plain model classes, arrays, List<T>, Dictionary<string|int,T>,
// nested classes. The parsing is handed to Newtonsoft.Json; unknown members are ignored,
// private fields are not touched, JSON null leaves the field's default, numbers convert
// to int/long/float/double (and to string) leniently.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message, Exception inner) : base(message, inner) { }
	}

	public static class JsonMapper
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = true },
			MissingMemberHandling = MissingMemberHandling.Ignore,
			NullValueHandling = NullValueHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			TypeNameHandling = TypeNameHandling.None,
		};

		public static T ToObject<T>(string json)
		{
			try
			{
				return JsonConvert.DeserializeObject<T>(json, settings);
			}
			catch (JsonReaderException e)
			{
				throw new JsonException("Invalid JSON: " + e.Message, e);
			}
			catch (JsonSerializationException e)
			{
				throw new JsonException("Can't map JSON onto " + typeof(T).FullName + ": " + e.Message, e);
			}
		}
	}
}

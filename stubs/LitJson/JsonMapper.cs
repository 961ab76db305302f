// Stand-in for LitJson's JsonMapper (the LitJson library the Unity game shipped as source/DLL).
// The game only calls JsonMapper.ToObject<T>(string): JSON objects onto the public fields (and
// writable public properties) of plain model classes, arrays, List<T>, Dictionary<string|int,T>,
// nested classes. The parsing is handed to Newtonsoft.Json; unknown members are ignored,
// private fields are not touched, JSON null leaves the field's default, numbers convert
// to int/long/float/double (and to string) leniently. As LitJson: a whole number in an object
// slot is an int when it fits, and a JSON object onto a class that derives from a list fills
// that class's fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = true },
			NullValueHandling = NullValueHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			DateParseHandling = DateParseHandling.None,
			Converters = { new ObjectConverter(), new ListSubclassConverter() },
		};

		// whole numbers as int when they fit, else long; arrays and objects as lists and dictionaries
		class ObjectConverter : JsonConverter
		{
			public override bool CanConvert(Type type) => type == typeof(object);
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
			public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) => Read(JToken.Load(reader));

			static object Read(JToken token)
			{
				switch (token.Type)
				{
					case JTokenType.Integer:
						var l = token.Value<long>();
						return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
					case JTokenType.Array:
						var list = new List<object>();
						foreach (var item in token) list.Add(Read(item));
						return list;
					case JTokenType.Object:
						var dict = new Dictionary<string, object>();
						foreach (var property in ((JObject)token).Properties()) dict[property.Name] = Read(property.Value);
						return dict;
					default:
						return ((JValue)token).Value;
				}
			}
		}

		// a class deriving from List<T>: a JSON array fills the list, a JSON object fills the class's fields
		class ListSubclassConverter : JsonConverter
		{
			public override bool CanConvert(Type type)
			{
				if (type.IsGenericType) return false;
				for (var t = type.BaseType; t != null; t = t.BaseType)
					if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
				return false;
			}
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
			public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
			{
				var token = JToken.Load(reader);
				if (token.Type == JTokenType.Null) return null;
				var instance = Activator.CreateInstance(type);
				if (token is JArray array)
				{
					var listType = type.BaseType;
					while (!(listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(List<>))) listType = listType.BaseType;
					var itemType = listType.GetGenericArguments()[0];
					foreach (var item in array) ((IList)instance).Add(item.ToObject(itemType, serializer));
				}
				else if (token is JObject obj)
				{
					foreach (var property in obj.Properties())
					{
						var field = type.GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
						if (field != null) field.SetValue(instance, property.Value.ToObject(field.FieldType, serializer));
					}
				}
				return instance;
			}
		}

		public static T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
	}
}

// Replacement for LitJson's JsonMapper (handed on to System.Text.Json: public fields and properties by name, unknown members skipped).
using System.Text.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static T ToObject<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj?.GetType() ?? typeof(object), Options);
	}
}

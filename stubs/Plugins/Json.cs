// Stand-in for the Prime31 JSON helper: hands on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string encode(object obj)
		{
			return JsonSerializer.Serialize(obj, options);
		}
	}
}

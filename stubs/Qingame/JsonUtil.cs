// Stand-in for the studio library Qingame's JsonUtil: decodes JSON text into Hashtable (objects),
// ArrayList (arrays), string, long or double (numbers), bool and null.
using System.Collections;
using System.Text.Json;

namespace Qingame.Utils
{
	public static class JsonUtil
	{
		/// <summary>Decodes the JSON text; null when it is not valid JSON.</summary>
		public static object jsonDecode(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						table[p.Name] = Convert(p.Value);
					}
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(Convert(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}

namespace Dalnoro.Defined
{
	using System.Collections.Generic;
	using System.IO;
	using System.Text.Json;

	/// <summary>Reads the configuration tables: one JSON file a table, an array of records.</summary>
	public static class ConfigLoader
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>The folder that holds the tables; the game's start sets it.</summary>
		public static string folder = "Config";

		public static List<T> Load<T>(string table)
		{
			return JsonSerializer.Deserialize<List<T>>(File.ReadAllText(Path.Combine(folder, table + ".json")), Options);
		}
	}
}

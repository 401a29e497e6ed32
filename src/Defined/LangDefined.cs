namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The text table: the shown text for each key of the code and the other tables.</summary>
	public class LangDefined
	{
		public class LangRecord
		{
			public string key;
			public string text;
		}

		static LangDefined _instance;
		readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		public static LangDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new LangDefined();
				foreach (LangRecord record in ConfigLoader.Load<LangRecord>("Lang"))
				{
					_instance._texts[record.key] = record.text;
				}
			}
			return _instance;
		}

		/// <summary>The text for the key; a key with no entry is shown as it is.</summary>
		public static string GetText(string key)
		{
			string text;
			return key != null && GetInstance()._texts.TryGetValue(key, out text) ? text : key;
		}
	}
}

// Stand-in for the game server: in-process, it keeps the player's state from its JSON data file,
// answers each request with the reply that the client reads and pushes the changes it makes.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Qingame.Sproto;
using Qingame.Utils;

namespace Server
{
	public partial class GameServer
	{
		readonly Hashtable _state;

		/// <summary>Raised with the push's name and message when the state changes.</summary>
		public event Action<string, SpObject> Push;

		public GameServer(string dataFile)
		{
			_state = JsonUtil.jsonDecode(File.ReadAllText(dataFile)) as Hashtable;
			if (_state == null)
			{
				throw new InvalidDataException("server data file is not a JSON object: " + dataFile);
			}
		}

		/// <summary>
		/// Answers a request with the handler of its name ("login" is answered by Login); an unknown
		/// request gets a reply with an error code.
		/// </summary>
		public SpObject Request(string name, SpObject args)
		{
			MethodInfo handler = GetType().GetMethod(char.ToUpperInvariant(name[0]) + name.Substring(1), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SpObject) }, null);
			if (handler == null || handler.ReturnType != typeof(SpObject))
			{
				SpObject error = new SpObject();
				error.Insert("errorCode", 1);
				return error;
			}
			return (SpObject)handler.Invoke(this, new object[] { args ?? new SpObject() });
		}

		void SendPush(string name, SpObject message)
		{
			if (Push != null)
			{
				Push(name, message);
			}
		}

		// The login reply is the whole player state.
		SpObject Login(SpObject args)
		{
			return ToSp(_state);
		}

		/// <summary>Turns decoded JSON (Hashtable, ArrayList, values) into a message.</summary>
		static SpObject ToSp(object json)
		{
			Hashtable table = json as Hashtable;
			if (table != null)
			{
				SpObject sp = new SpObject();
				foreach (DictionaryEntry e in table)
				{
					sp[(string)e.Key] = ToSp(e.Value);
				}
				return sp;
			}
			ArrayList list = json as ArrayList;
			if (list != null)
			{
				SpObject sp = new SpObject();
				foreach (object item in list)
				{
					sp.Append(ToSp(item));
				}
				return sp;
			}
			return new SpObject(json);
		}
	}
}

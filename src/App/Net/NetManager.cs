namespace Dalnoro.App.Net
{
	using System;
	using System.Collections.Generic;
	using Qingame.Sproto;
	using Server;

	/// <summary>The connection to the game server: requests with their replies, and the server's pushes.</summary>
	public static class NetManager
	{
		static GameServer _server;
		static readonly Dictionary<string, Action<SpObject>> _pushListeners = new Dictionary<string, Action<SpObject>>();

		public static void Connect(GameServer server)
		{
			_server = server;
			_pushListeners.Clear();
			server.Push += OnPush;
		}

		/// <summary>Sends the request; the reply is handed to onReply.</summary>
		public static void Send(string name, SpObject args, Action<SpObject> onReply)
		{
			SpObject reply = _server.Request(name, args);
			if (onReply != null)
			{
				onReply(reply);
			}
		}

		public static void AddPushListener(string name, Action<SpObject> listener)
		{
			Action<SpObject> current;
			_pushListeners.TryGetValue(name, out current);
			_pushListeners[name] = current + listener;
		}

		static void OnPush(string name, SpObject message)
		{
			Action<SpObject> listener;
			if (_pushListeners.TryGetValue(name, out listener) && listener != null)
			{
				listener(message);
			}
		}
	}
}

// Stand-in for the game server: the gem formation requests (saving the shared team).
using Qingame.Sproto;

namespace Server
{
	public partial class GameServer
	{
		// Stores the shared team of the gem formation.
		SpObject SaveGearShare(SpObject args)
		{
			_state["gearShareType"] = args["shareType"].AsLong();
			SpObject reply = new SpObject();
			reply.Insert("errorCode", 0);
			return reply;
		}
	}
}

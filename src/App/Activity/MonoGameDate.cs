namespace Dalnoro.App.Activity
{
	/// <summary>The player's game in a monopoly activity: whether a crossroads card is to be picked, and the event of the last pick.</summary>
	public class MonoGameDate
	{
		public ActivityInfo info;

		public MonoGameDate(ActivityInfo info)
		{
			this.info = info;
		}

		/// <summary>The player stands on a crossroads and has a card to pick.</summary>
		public bool isSelect
		{
			get { return info.data["isSelect"] != null && info.data["isSelect"].AsBool(); }
		}

		/// <summary>The crossroads event of the last pick (0: none).</summary>
		public uint lastForkingId
		{
			get { return info.data["lastForkingId"] == null ? 0 : info.data["lastForkingId"].AsUInt(); }
		}
	}
}

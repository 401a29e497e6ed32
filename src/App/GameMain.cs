namespace Dalnoro.App
{
	using Dalnoro.App.Activity;
	using Dalnoro.App.FairArena;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Gear;
	using Dalnoro.App.HeroPathPVE;
	using Dalnoro.App.Net;
	using Dalnoro.App.Popup;
	using Dalnoro.App.Property;
	using Dalnoro.App.SnowZone;
	using Dalnoro.App.User;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using Qingame.Sproto;
	using Server;
	using UnityEngine;

	/// <summary>
	/// The game's start: loads the configuration tables, logs in, takes the player's state from the
	/// reply, installs the hotfix and makes the UI root.
	/// </summary>
	public class GameMain : MonoBehaviour
	{
		/// <summary>The folder of the configuration tables.</summary>
		public string configFolder = "Config";

		/// <summary>The data file of the server that the game logs in to.</summary>
		public string serverDataFile = "PlayerData.json";

		void Start()
		{
			ConfigLoader.folder = configFolder;
			LangDefined.GetInstance();
			PetUpgradeDefined.GetInstance();
			NetManager.Connect(new GameServer(serverDataFile));
			NetManager.Send("login", null, OnLogin);
			wxb.Hotfix.Install(typeof(GameMain).Assembly);
			UIManager.Init();
			PopupManager.AutoShowNotify();
		}

		static void OnLogin(SpObject reply)
		{
			UserManager.OnLogin(reply);
			PetNewManager.OnLogin(reply);
			HotfixHeroManager.OnLogin(reply);
			FightManager.OnLogin(reply);
			SnowZoneManager.OnLogin(reply);
			SandGreenManager.OnLogin(reply);
			FairArenaManager.OnLogin(reply);
			HeroPathManager.OnLogin(reply);
			HeroPathPVEManager.OnLogin(reply);
			NewMysteryAppendManager.OnLogin(reply);
			HeroLegendManager.OnLogin(reply);
			HotfixActivityManager.activityTimeLimitBossHandler.OnLogin(reply);
			ItemManager.OnLogin(reply);
			ActivityManager.OnLogin(reply);
			GearManager.OnLogin(reply);
		}
	}
}
